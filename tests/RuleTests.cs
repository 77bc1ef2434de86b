using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class RuleTests : ClientTest
    {
        [Fact]
        public void GetCategoryId_FindsTheNameUnderThatParentOnly_WhateverItsCase()
        {
            // The lookup ignores case, matches only children of the given parent, and gives
            // Guid.Empty when none match.
            Assert.Equal(Projects, CategoryDB.GetCategoryId("PROJECTS", Root));
            Assert.Equal(Guid.Empty, CategoryDB.GetCategoryId("Projects", Projects));
            Assert.Equal(Guid.Empty, CategoryDB.GetCategoryId("Nothing", Root));
        }

        [Fact]
        public void Insert_GivesTheNewId_AndUpdate_TellsOpenViewsWhoChangedWhat()
        {
            var categoryLong = new CategoryLong { Category = new Category { Name = "Books", ParentId = Root, OwnerId = Alice } };
            CategoryDB.Insert(this, categoryLong);
            // Category.Id was never set, so this expects Insert to write the new id back into the
            // object it was given.
            Assert.Equal(categoryLong.Category.Id, CategoryDB.GetCategoryId("Books", Root));

            object heardSender = null;
            IEntityItem heardItem = null;
            // The tuple assignment records the sender and the item of the last notification heard.
            UpdateEntityItemEventHandler handler = (sender, item) => (heardSender, heardItem) = (sender, item);
            EntityItemEvents.UpdateEntityItem += handler;
            try
            {
                categoryLong.Category.Comment = "To read";
                CategoryDB.Update(this, categoryLong);
            }
            finally
            {
                // UpdateEntityItem is reached through the type, so the handler is removed in
                // finally; otherwise later tests would keep writing into these locals.
                EntityItemEvents.UpdateEntityItem -= handler;
            }
            // The sender is the object passed to Update, which lets a dialog tell its own saves
            // from those of others.
            Assert.Same(this, heardSender);
            Assert.Equal(categoryLong.Category.Id, heardItem.Id);
            Assert.Equal("To read", CategoryDB.Read(categoryLong.Category.Id).Category.Comment);
        }

        [Fact]
        public void PermissionDB_GrantsEveryRightOnOwnCategoriesOnly()
        {
            var own = CategoryDB.Read(Projects).Category;
            var others = CategoryDB.Read(Recipes).Category;
            // Projects belongs to the signed-in owner and Recipes to another, so each right is
            // expected to be granted on the first and refused on the second.
            Assert.All(new[] { AccessRight.Create, AccessRight.Update, AccessRight.Delete }, right =>
            {
                Assert.True(PermissionDB.IsAuthorized(own, right));
                Assert.False(PermissionDB.IsAuthorized(others, right));
            });
        }

        [Fact]
        public void GetString_FormatsOnlyWithArgs_AndGivesTheKeyWhenTheLanguageHasNone()
        {
            Assert.Equal("A category named 'Q1' already exists here.", LanguageService.GetString(Name.ErrorCategoryExist, "category", "Q1"));
            // With no arguments the text comes back unformatted, "{0}" included.
            Assert.Equal("Please enter the name of the {0}.", LanguageService.GetString("Common.Message.31"));
            // An unknown key comes back as itself, and its arguments are ignored.
            Assert.Equal("No.Such.Key", LanguageService.GetString("No.Such.Key", "category"));
        }

        [Theory]
        [InlineData]
        [InlineData("Open")]
        [InlineData("Browse")]
        [InlineData("New", "Projects/Nothing")]
        public void Start_WithoutAKnownActionOrCategory_PrintsUsageAndFails(params string[] args)
        {
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                Assert.Equal(1, RunMain(args));
            }
            finally
            {
                // The real error stream is restored even when the assertion fails.
                Console.SetError(standardError);
            }
            Assert.StartsWith("usage: ", error.ToString());
            // After Trim, a single line is left, so the usage text is printed once and nothing
            // else is written.
            Assert.Single(error.ToString().Trim().Split('\n'));
        }

        [Fact]
        public void Start_BrowsesTheCategoryAtThePath()
        {
            string title = null;
            using (var timer = new Timer { Interval = 100 })
            {
                // The entry point does not return while the dialog is open, so the timer reads its
                // title and closes it from inside the message loop.
                timer.Tick += (sender, e) =>
                {
                    var form = Application.OpenForms.OfType<FrmCategory>().SingleOrDefault();
                    title = form?.Text;
                    form?.Close();
                };
                timer.Start();
                Assert.Equal(0, RunMain(new[] { "Browse", "Projects/Q1" }));
            }
            // The title shows that the path was followed from Projects down to Q1.
            Assert.Equal("Q1 - Category Properties", title);
        }

        private static int RunMain(string[] args)
        {
            // The argument array is wrapped in an object array because Main takes one parameter.
            // The cast needs Main to return int, and an exception thrown inside arrives wrapped in
            // a TargetInvocationException.
            return (int)typeof(FrmCategory).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }
    }
}
