// Stand-in for the client's server, which cannot be had here. It keeps the users and the
// categories, with their owners, shares and business links, in one XML data file: loaded when it
// starts and written back on every change. Every read hands out new objects, never its own.
// Sign-in is a plain stand-in: the user is found by name alone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.ServerCluster
{
    public sealed class StandInServer : IClientImpl, ICategoryDB
    {
        private readonly string _file;

        private readonly XElement _data;

        public StandInServer(string file)
        {
            _file = file;
            // Read once: later changes to the file by anything else are not seen, and the next
            // write overwrites them.
            _data = XElement.Load(file);
        }

        public ICategoryDB CategoryDB => this;

        public IList<UserItem> ReadUsers()
        {
            return _data.Elements("user")
                .Select(user => new UserItem { Id = (Guid)user.Attribute("id"), Name = (string)user.Attribute("name") })
                .ToList();
        }

        public (Guid UserId, Guid ContactId) SignIn(string userName)
        {
            // Names are compared exactly, case included; two users of one name make
            // SingleOrDefault throw.
            var user = _data.Elements("user").SingleOrDefault(element => (string)element.Attribute("name") == userName)
                ?? throw new ArgumentException("No user is named " + userName, nameof(userName));
            return ((Guid)user.Attribute("id"), (Guid)user.Attribute("contact"));
        }

        /// <summary>
        /// The owner is always reported as a User entity. Link types must be EntityType names, or
        /// Enum.Parse throws.
        /// </summary>
        public CategoryLong Read(Guid categoryId)
        {
            var element = Find(categoryId);
            var category = ToCategory(element);
            return new CategoryLong
            {
                Category = category,
                SharedToUsers = element.Elements("share").Select(share => (Guid)share.Attribute("user")).ToList(),
                BusinessEntities = element.Elements("link")
                    .Select(link => new EntityBase((EntityType)Enum.Parse(typeof(EntityType), (string)link.Attribute("type")), (Guid)link.Attribute("id")))
                    .ToList(),
                OwnerEntity = new EntityBase(EntityType.User, category.OwnerId),
            };
        }

        public IList<Category> ReadAll()
        {
            return _data.Elements("category").Select(ToCategory).ToList();
        }

        /// <summary>
        /// A new id is always made; any id on the given category is ignored. The element is added
        /// before Write fills it, so Write's save already includes it.
        /// </summary>
        public Guid Insert(CategoryLong categoryLong)
        {
            var categoryId = Guid.NewGuid();
            var element = new XElement("category");
            _data.Add(element);
            Write(element, categoryId, categoryLong);
            return categoryId;
        }

        public void Update(CategoryLong categoryLong)
        {
            // An unknown id throws KeyNotFoundException before anything is written.
            Write(Find(categoryLong.Category.Id), categoryLong.Category.Id, categoryLong);
        }

        private XElement Find(Guid categoryId)
        {
            return _data.Elements("category").SingleOrDefault(element => (Guid)element.Attribute("id") == categoryId)
                ?? throw new KeyNotFoundException("No category has the id " + categoryId);
        }

        /// <summary>
        /// Every category element needs id, parent and owner: casting a missing attribute to Guid
        /// throws. A missing comment gives null.
        /// </summary>
        private static Category ToCategory(XElement element)
        {
            return new Category
            {
                Id = (Guid)element.Attribute("id"),
                Name = (string)element.Attribute("name"),
                Comment = (string)element.Attribute("comment"),
                ParentId = (Guid)element.Attribute("parent"),
                OwnerId = (Guid)element.Attribute("owner"),
            };
        }

        private void Write(XElement element, Guid categoryId, CategoryLong categoryLong)
        {
            var category = categoryLong.Category;
            // ReplaceAll drops the old shares and links, so the given lists replace them rather
            // than add. Duplicate user ids are written as given. A null name throws in XAttribute;
            // a null comment is stored, and reads back, as an empty string.
            element.ReplaceAll(
                new XAttribute("id", categoryId),
                new XAttribute("name", category.Name),
                new XAttribute("comment", category.Comment ?? string.Empty),
                new XAttribute("parent", category.ParentId),
                new XAttribute("owner", category.OwnerId),
                categoryLong.SharedToUsers.Select(userId => new XElement("share", new XAttribute("user", userId))),
                categoryLong.BusinessEntities.Select(entity => new XElement("link", new XAttribute("type", entity.EntityType), new XAttribute("id", entity.Id))));
            // The whole file is saved on every insert and update.
            _data.Save(_file);
        }
    }
}
