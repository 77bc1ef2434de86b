using System;
using System.Collections.Generic;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The server the client talks to.
    /// </summary>
    public interface IClientImpl
    {
        ICategoryDB CategoryDB { get; }

        IList<UserItem> ReadUsers();

        (Guid UserId, Guid ContactId) SignIn(string userName);
    }

    /// <summary>
    /// The categories on the server; each call hands out new copies.
    /// </summary>
    public interface ICategoryDB
    {
        CategoryLong Read(Guid categoryId);

        IList<Category> ReadAll();

        Guid Insert(CategoryLong categoryLong);

        void Update(CategoryLong categoryLong);
    }

    public static class ServerProvider
    {
        public static IClientImpl Server { get; set; }
    }
}
