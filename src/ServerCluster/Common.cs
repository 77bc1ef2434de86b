using System;

namespace PELDEBEX.ServerCluster.Common
{
    public enum EntityType
    {
        Category,
        User,
    }

    /// <summary>
    /// A reference to an entity of any type by its id.
    /// </summary>
    public class EntityBase
    {
        public EntityBase(EntityType entityType, Guid id)
        {
            EntityType = entityType;
            Id = id;
        }

        public EntityType EntityType { get; }

        public Guid Id { get; }
    }
}

namespace PELDEBEX.ServerCluster.Object
{
    using PELDEBEX.ServerCluster.Common;

    /// <summary>
    /// An entity reference that also tells whether the entity is a system item.
    /// </summary>
    public class Entity : EntityBase
    {
        public Entity(EntityType entityType, Guid id)
            : base(entityType, id)
        {
        }

        public bool IfSystem { get; set; }
    }
}
