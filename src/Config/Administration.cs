using System.Configuration;
using System.Linq;

namespace PELDEBEX.Client.Config
{
    public enum Permission
    {
        AllowShareCategory,
    }

    public static class Administration
    {
        /// <summary>
        /// The GrantedPermissions setting lists the permissions granted, separated by commas.
        /// </summary>
        public static bool IsAllowed(Permission permission)
        {
            var granted = (ConfigurationManager.AppSettings["GrantedPermissions"] ?? string.Empty).Split(',');
            return granted.Select(name => name.Trim()).Contains(permission.ToString());
        }
    }

    /// <summary>
    /// The display names of the entities.
    /// </summary>
    public static class EntityName
    {
        public const string Category = "Category";

        public const string CategoryPlural = "Categories";
    }
}
