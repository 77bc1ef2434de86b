using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.ServerCluster.Entity
{
    public class Category
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Guid.Empty for the root category.
        /// </summary>
        public Guid ParentId { get; set; }

        public Guid OwnerId { get; set; }
    }
}

namespace PELDEBEX.ServerCluster.Client
{
    using PELDEBEX.ServerCluster.Entity;

    /// <summary>
    /// A category with the users it is shared with and the entities linked to it.
    /// </summary>
    public class CategoryLong
    {
        public Category Category { get; set; }

        public List<Guid> SharedToUsers { get; set; } = new List<Guid>();

        public List<EntityBase> BusinessEntities { get; set; } = new List<EntityBase>();

        public EntityBase OwnerEntity { get; set; }
    }
}
