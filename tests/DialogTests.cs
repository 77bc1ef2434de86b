using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Entity;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTabControl;
using PELDEBEX.ServerCluster.Common;
using Xunit;

namespace PELDEBEX.Client.Tests
{
    public class DialogTests : ClientTest
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewCategory_IsStoredUnderItsParent_AndASecondSaveUpdatesIt(bool underCategory)
        {
            var form = underCategory ? NewUnder(EntityType.Category, Projects) : NewUnder(EntityType.User, Alice);
            // A category made under the user Alice is expected to land under Root, so Root is the
            // parent to search by name.
            var parentId = underCategory ? Projects : Root;
            One<TextEdit>(form).Text = "Books";
            One<MemoEdit>(form).Text = "To read";
            // Row 0 is Bob in both cases: under Alice the rows are Bob, Carol and Dave, and under
            // Projects they are Bob alone, so Bob is the only share expected.
            One<CheckedListBoxControl>(form).SetItemChecked(0, true);
            Click(form, "_btnApply");

            var categoryId = CategoryDB.GetCategoryId("Books", parentId);
            var stored = CategoryDB.Read(categoryId);
            Assert.Equal(("Books", "To read", Alice), (stored.Category.Name, stored.Category.Comment, stored.Category.OwnerId));
            Assert.Equal(new[] { Bob }, stored.SharedToUsers);
            // Apply saves but keeps the dialog open, unlike OK, which disposes it.
            Assert.False(form.IsDisposed);

            One<TextEdit>(form).Text = "Novels";
            Click(form, "_btnApply");
            // The same id under the new name, with the old name gone, shows that the second Apply
            // updated the stored category and did not insert another.
            Assert.Equal(categoryId, CategoryDB.GetCategoryId("Novels", parentId));
            Assert.Equal(Guid.Empty, CategoryDB.GetCategoryId("Books", parentId));
        }

        [Fact]
        public void OpenedCategory_ShowsItsFields_MarksAnEdit_AndOkSavesAndCloses()
        {
            var form = Browse(Projects);
            Assert.Equal(("Projects", "Work in hand"), (One<TextEdit>(form).Text, One<MemoEdit>(form).Text));
            Assert.Equal("Projects - Category Properties", form.Text);
            // An unchanged dialog has nothing to save, so Apply starts disabled.
            Assert.False(Named<Button>(form, "_btnApply").Enabled);

            One<MemoEdit>(form).Text = "Done";
            // An edit adds " *" to the title and enables Apply; a save or a reload drops the mark
            // again.
            Assert.Equal("Projects - Category Properties *", form.Text);
            Assert.True(Named<Button>(form, "_btnApply").Enabled);

            Click(form, "_btnOK");
            Assert.True(form.IsDisposed);
            Assert.Equal("Done", CategoryDB.Read(Projects).Category.Comment);
        }

        [Fact]
        public void MissingCategory_IsReported_AndTheActionReturnsNull()
        {
            // The form is created but never shown, so only the error box can appear.
            var form = Create<FrmCategory>();
            // Starting from EventArgs.Empty rather than null lets the null assertion prove that
            // PerformAction really returned null.
            EventArgs result = EventArgs.Empty;
            var captions = Answering(DialogResult.OK,
                () => result = form.PerformAction(Actions.Browse, null, new LoadFormArgs(new EntityBase(EntityType.Category, Guid.NewGuid()))));
            // Exactly one box, captioned "Error", is expected; answering OK closes it so
            // PerformAction can return.
            Assert.Equal(new[] { "Error" }, captions);
            Assert.Null(result);
        }

        [Fact]
        public void CategoryOfAnotherOwner_OpensReadOnly()
        {
            var form = Browse(Recipes);
            Assert.Equal("Recipes", One<TextEdit>(form).Text);
            // Recipes belongs to another owner, and PermissionDB grants no right on it, so all
            // three editors are expected to be disabled.
            Assert.False(One<CtrlName>(form).Enabled);
            Assert.False(One<CtrlComment>(form).Enabled);
            Assert.False(One<CtrlSharing>(form).Enabled);
        }

        [Theory]
        [InlineData(" ")]
        [InlineData("A@B")]
        [InlineData("A\\B")]
        [InlineData("projects")]
        public void RefusedName_IsReported_NothingIsStored_AndTheDialogStaysOpen(string name)
        {
            var form = NewUnder(EntityType.User, Alice);
            var before = File.ReadAllText(DataFile);
            One<TextEdit>(form).Text = name;

            Assert.Equal(new[] { "Error" }, Answering(DialogResult.OK, () => Click(form, "_btnOK")));
            Assert.Equal(before, File.ReadAllText(DataFile));
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void Sharing_OffersTheUsersThatTheParentAllows()
        {
            // Under a user every other user is offered unticked; under a category only that
            // category's shared users are offered, already ticked. A browsed Projects lists
            // everyone with its own share ticked.
            Assert.Equal("-Bob -Carol -Dave", Rows(NewUnder(EntityType.User, Alice)));
            Assert.Equal("+Bob", Rows(NewUnder(EntityType.Category, Projects)));
            Assert.Equal("+Bob -Carol -Dave", Rows(Browse(Projects)));

            var underUnshared = NewUnder(EntityType.Category, Private);
            Assert.Equal(string.Empty, Rows(underUnshared));
            // A parent shared with nobody leaves no users to offer, so the list is empty and the
            // label says why.
            Assert.Equal("The parent category 'Private' is shared with nobody.", Named<LabelControl>(underUnshared, "lblSharing").Text);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Sharing_SkipsUsersMissingFromTheUserList_AndAReloadShowsTheListOnceTheParentIsShared(bool older)
        {
            var gone = Guid.NewGuid();
            // Calling Share with no users makes Projects shared with nobody, so its child Q1
            // starts with an empty, hidden list.
            Share(Projects);
            var form = older
                ? Open<Entity.CategoryDetail.FrmCategory>("Entity.CategoryDetail.SupportedKeys.LoadCategory", new LoadFormArgs(new EntityBase(EntityType.Category, Q1)))
                : (Form)Browse(Q1);
            // Tab 2 holds the sharing list.
            One<ctrlBaseTabControl>(form).SelectedTabPageIndex = 2;
            Assert.False(One<CheckedListBoxControl>(form).Visible);

            // gone is in no user list, so it must be skipped and only Bob shown.
            Share(Projects, Bob, gone);
            Share(Q1, Bob, gone);
            // Storing the same shares a second time must still leave a single +Bob row, so a
            // reload must not add rows again.
            Share(Q1, Bob, gone);
            Assert.True(One<CheckedListBoxControl>(form).Visible);
            Assert.Equal("+Bob", Rows(form));
            Assert.Equal(older ? "Choose users to share with" : "Share with other users:", Named<LabelControl>(form, older ? "m_lbSharingTitle" : "lblSharing").Text);

            // A new category under the now shared Projects gets the same filtered list.
            Assert.Equal("+Bob", Rows(older
                ? Open<Entity.CategoryDetail.FrmCategory>("Entity.CategoryDetail.SupportedKeys.NewCategory", new NewFormArgs(new ServerCluster.Object.Entity(EntityType.Category, Projects)))
                : NewUnder(EntityType.Category, Projects)));
        }

        [Fact]
        public void TickingAndCheckAllAndUncheckAll_MarkTheDialog_AndTheTicksAreSaved()
        {
            var form = Browse(Projects);
            One<ctrlBaseTabControl>(form).SelectedTabPageIndex = 2;
            // Row 1 is Carol, unticked on Projects, so ticking it is an edit that marks the title.
            One<CheckedListBoxControl>(form).SetItemChecked(1, true);
            Assert.Equal("Projects - Category Properties *", form.Text);
            Click(form, "btnCheckAll");
            Assert.Equal("+Bob +Carol +Dave", Rows(form));
            Click(form, "_btnApply");
            Assert.Equal(new[] { Bob, Carol, Dave }, CategoryDB.Read(Projects).SharedToUsers);

            Click(form, "btnUncheckAll");
            Click(form, "_btnApply");
            // UncheckAll followed by Apply stores an empty share list.
            Assert.Empty(CategoryDB.Read(Projects).SharedToUsers);
        }

        [Theory]
        [InlineData(DialogResult.Yes, "Done", true)]
        [InlineData(DialogResult.No, "Work in hand", true)]
        [InlineData(DialogResult.Cancel, "Work in hand", false)]
        public void ClosingWithUnsavedChanges_AsksAndDoesWhatTheAnswerSays(DialogResult answer, string storedComment, bool closed)
        {
            var form = Browse(Projects);
            One<MemoEdit>(form).Text = "Done";

            // Cancel with an unsaved edit raises a single "Save" question. Yes saves and closes,
            // No discards and closes, and Cancel keeps the dialog open with nothing stored.
            Assert.Equal(new[] { "Save" }, Answering(answer, () => Click(form, "_btnCancel")));
            Assert.Equal(closed, form.IsDisposed);
            Assert.Equal(storedComment, CategoryDB.Read(Projects).Category.Comment);
        }

        [Fact]
        public void ShowOnTop_IsSavedOnClose_AndUsedByTheNextDialog()
        {
            var form = Browse(Projects);
            One<CheckEdit>(form).Checked = true;
            Click(form, "_btnCancel");
            // The show-on-top tick is written to EntityList.xml in the program's folder when the
            // dialog closes.
            Assert.Contains("<TopMost>true</TopMost>", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EntityList.xml")));

            var next = Browse(Projects);
            Assert.True(next.TopMost && One<CheckEdit>(next).Checked);
            // The tick is cleared and saved again because EntityList.xml lasts across tests; it is
            // deleted only once per run, so a left-over true would make later dialogs open on top.
            One<CheckEdit>(next).Checked = false;
            Click(next, "_btnCancel");
        }

        [Fact]
        public void SaveInOneDialog_ReloadsAnotherOpenDialogOfTheSameCategory()
        {
            var first = Browse(Projects);
            var second = Browse(Projects);
            One<TextEdit>(first).Text = "Plans";
            Click(first, "_btnApply");

            // A save in the first dialog must reload the second one's name and title; the title
            // carries no " *", since the reload is not an edit.
            Assert.Equal("Plans", One<TextEdit>(second).Text);
            Assert.Equal("Plans - Category Properties", second.Text);
        }

        [Fact]
        public void LoadingAnotherLanguage_RelabelsTheOpenDialog()
        {
            var form = Browse(Projects);
            var file = Path.Combine(Path.GetTempPath(), "Deutsch.txt");
            // Each line is key=text, and the keys are the ones the dialog's tab, Apply button and
            // CheckAll button are labelled from.
            File.WriteAllLines(file, new[] { "Name.GeneralLabel=Allgemein", "Framework.Name.Save=Speichern", "CommonString.CheckAll=Alle" });
            try
            {
                LanguageService.LoadLanguage(file);
                Assert.Equal("Allgemein", One<ctrlBaseTabControl>(form).TabPages[0].Text);
                Assert.Equal("Speichern", Named<Button>(form, "_btnApply").Text);
                Assert.Equal("Alle", Named<Button>(form, "btnCheckAll").Text);
            }
            finally
            {
                // English is loaded again even when an assertion fails, so that later tests still
                // see the English texts.
                LanguageService.LoadLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "English.txt"));
                File.Delete(file);
            }
        }

        /// <summary>
        /// Stores the category shared with just these users, as a save in another dialog does.
        /// </summary>
        private void Share(Guid categoryId, params Guid[] users)
        {
            var category = CategoryDB.Read(categoryId);
            category.SharedToUsers = users.ToList();
            // Update is given the test as its sender and raises UpdateEntityItem, the notification
            // that open dialogs reload from.
            CategoryDB.Update(this, category);
        }

        /// <summary>
        /// The users in the sharing list, "+" before those ticked.
        /// </summary>
        private static string Rows(Control form)
        {
            var list = One<CheckedListBoxControl>(form);
            // Rows are joined in list order, for example "+Bob -Carol -Dave"; an empty list gives
            // an empty string.
            return string.Join(" ", list.Items.Select(item => (list.CheckedItems.Contains(item) ? "+" : "-") + item.Description));
        }
    }
}
