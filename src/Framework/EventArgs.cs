using PELDEBEX.Client.Access.Cache;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs
{
    /// <summary>
    /// Opens a detail form on a new entity under the parent entity.
    /// </summary>
    public class NewFormArgs : System.EventArgs
    {
        public NewFormArgs(PELDEBEX.ServerCluster.Object.Entity parentEntity)
        {
            ParentEntity = parentEntity;
        }

        public PELDEBEX.ServerCluster.Object.Entity ParentEntity { get; }
    }

    /// <summary>
    /// Opens a detail form on a stored entity.
    /// </summary>
    public class LoadFormArgs : System.EventArgs
    {
        public LoadFormArgs(EntityBase entity)
        {
            Entity = entity;
        }

        public EntityBase Entity { get; }
    }
}

namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Selects the items in the business panel.
    /// </summary>
    public class SelectItemsArgs : System.EventArgs
    {
        public SelectItemsArgs(EntityType entityType, IEntityItem[] items)
        {
            EntityType = entityType;
            Items = items;
        }

        public EntityType EntityType { get; }

        public IEntityItem[] Items { get; }
    }
}
