using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Access.Cache.Shared
{
    public class UserItem
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }

    public class CategoryItem : IEntityItem
    {
        public CategoryItem(Guid categoryId)
        {
            CategoryId = categoryId;
        }

        public Guid CategoryId { get; }

        public EntityType EntityType => EntityType.Category;

        public Guid Id => CategoryId;
    }

    /// <summary>
    /// The client's access to the categories on the server.
    /// </summary>
    public static class CategoryDB
    {
        private static ICategoryDB Server => ServerProvider.Server.CategoryDB;

        public static CategoryLong Read(Guid categoryId)
        {
            return Server.Read(categoryId);
        }

        public static CategoryItem GetCategoryRoot()
        {
            return new CategoryItem(Server.ReadAll().Single(category => category.ParentId == Guid.Empty).Id);
        }

        /// <summary>
        /// Names are compared without regard to case. Guid.Empty when the parent has no such child.
        /// </summary>
        public static Guid GetCategoryId(string name, Guid parentId)
        {
            var found = Server.ReadAll().FirstOrDefault(category => category.ParentId == parentId
                && string.Equals(category.Name, name, StringComparison.OrdinalIgnoreCase));
            return found?.Id ?? Guid.Empty;
        }

        public static void Insert(object sender, CategoryLong categoryLong)
        {
            categoryLong.Category.Id = Server.Insert(categoryLong);
        }

        /// <summary>
        /// Every open view of the category hears of the change; the sender tells them who made it.
        /// </summary>
        public static void Update(object sender, CategoryLong categoryLong)
        {
            Server.Update(categoryLong);
            EntityItemEvents.OnUpdateEntityItem(sender, new CategoryItem(categoryLong.Category.Id));
        }

        public static CategoryItem CategoryFromCategoryId(Guid categoryId)
        {
            return Server.ReadAll().Any(category => category.Id == categoryId) ? new CategoryItem(categoryId) : null;
        }
    }

    public static class UserDB
    {
        public static IList<UserItem> ReadAll()
        {
            return ServerProvider.Server.ReadUsers();
        }
    }

    public static class PermissionDB
    {
        /// <summary>
        /// The signed-in user has every right on their own categories and none on the others.
        /// </summary>
        public static bool IsAuthorized(Category category, AccessRight accessRight)
        {
            return category.OwnerId == Global.Global.LoginUserId;
        }
    }
}
