using System;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Access.Cache
{
    public interface IEntityItem
    {
        EntityType EntityType { get; }

        Guid Id { get; }
    }

    public delegate void UpdateEntityItemEventHandler(object sender, IEntityItem itemBase);

    public delegate void RemoveEntityItemEventHandler(object sender, IEntityItem itemBase, IEntityItem parentItemBase);

    /// <summary>
    /// Client-wide notices of changed entities, so that every open view of one can follow it.
    /// </summary>
    public static class EntityItemEvents
    {
        public static event UpdateEntityItemEventHandler UpdateEntityItem;

        public static event RemoveEntityItemEventHandler RemoveEntityItem;

        internal static void OnUpdateEntityItem(object sender, IEntityItem itemBase)
        {
            UpdateEntityItem?.Invoke(sender, itemBase);
        }
    }
}
