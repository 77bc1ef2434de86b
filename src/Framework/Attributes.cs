/*
 * Names client modules by attribute, with a flag allowing several instances, and lists the access
 * rights passed to PermissionDB.IsAuthorized, which grants them by category ownership.
 */
using System;

namespace PELDEBEX.Client.Framework.Attributes
{
    /// <summary>
    /// Names a module of the client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ModuleAttribute : Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool AllowMultipleInstances { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Business
{
    public enum AccessRight
    {
        Create,
        Update,
        Delete,
    }
}
