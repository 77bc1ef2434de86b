using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using PELDEBEX.ServerCluster.Client;
using PELDEBEX.Client.Framework.Business;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Access.Cache.Shared;

namespace PELDEBEX.Client.Entity
{
    public partial class ctrlSharing : DevExpress.XtraEditors.XtraUserControl
    {
        bool m_isLoading = false;
        /// <summary>
        /// Fires when the user loaded its sharing options and made changes
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Control constructor
        /// </summary>
        public ctrlSharing()
        {
            InitializeComponent();
            InitControls();
            InitEvents();
        }

        /// <summary>
        /// Initialized events and attaches them to their appropriate event handlers
        /// </summary>
        private void InitEvents()
        {
            m_chkUsersList.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.chkUsersList_ItemCheck);
            m_cmdCheckAll.Click += new System.EventHandler(this.m_cmdCheckAll_Click);
            m_cmdUncheckAll.Click += new System.EventHandler(this.m_cmdUncheckAll_Click);
        }

        /// <summary>
        /// Uncheck all event handler, fires up when 'Uncheck All' button is clicked
        /// </summary>
        private void m_cmdUncheckAll_Click(object sender, EventArgs e)
        {
            m_chkUsersList.UnCheckAll();
            // Raised even if nothing was checked beforehand.
            if (Modified != null) Modified(this, null);
        }

        /// <summary>
        /// Check all event handler, fires up when 'Check All' button is clicked
        /// </summary>
        private void m_cmdCheckAll_Click(object sender, EventArgs e)
        {
            m_chkUsersList.CheckAll();
            // Raised even if everything was already checked.
            if (Modified != null) Modified(this, null);
        }

        /// <summary>
        /// Initializes the control UI
        /// </summary>
        private void InitControls()
        {
        }

        /// <summary>
        /// Loads sharing users based on a CategoryLong object
        /// this method is used when loading an existant category.
        /// </summary>
        /// <param name="category">the Category</param>
        public void loadSharing(CategoryLong category)
        {
            // Suppresses Modified while items are added; every early return must reset it, or
            // later user checks would never be reported.
            m_isLoading = true;
            // A reload starts from an empty, shown list and the default title.
            m_chkUsersList.Items.Clear();
            m_lbSharingTitle.Text = "Choose users to share with";
            this.m_chkUsersList.Visible = true;
            this.m_cmdCheckAll.Visible = true;
            this.m_cmdUncheckAll.Visible = true;
            CategoryLong parentLong = CategoryDB.Read(category.Category.ParentId);

            if (parentLong.SharedToUsers.Count == 0)
            {
                // Parent is not shared
                m_lbSharingTitle.Text = string.Format("The parent category '{0}' is not shared. In order to share this category please make sure that its parent category is shared.", parentLong.Category.Name);
                this.m_chkUsersList.Visible = false;
                this.m_cmdCheckAll.Visible = false;
                this.m_cmdUncheckAll.Visible = false;
                m_isLoading = false;
                return;
            }

            IList<UserItem> allUsers = UserDB.ReadAll();
            Dictionary<Guid, UserItem> usersMap = new Dictionary<Guid, UserItem>();
            Dictionary<Guid, bool> allUsersMap = new Dictionary<Guid, bool>();
            foreach (UserItem user in allUsers)
            {
                // Dictionary.Add throws ArgumentException if ReadAll returns the same user id
                // twice.
                usersMap.Add(user.Id, user);
                allUsersMap.Add(user.Id, false);
            }

            Dictionary<Guid, Guid> parentUsersMap = new Dictionary<Guid, Guid>();
            foreach (Guid userId in parentLong.SharedToUsers)
            {
                // Add throws if the parent's SharedToUsers holds a duplicate id.
                parentUsersMap.Add(userId, userId);
            }

            foreach (Guid userId in category.SharedToUsers)
            {
                // Indexer assignment adds the key if the user is not in UserDB.ReadAll; such a
                // user is skipped below.
                allUsersMap[userId] = true;
            }

            foreach (KeyValuePair<Guid, bool> pair in allUsersMap)
            {
                // The owner is never listed, so GetSharing never returns the owner among the
                // shared users.
                if (pair.Key == category.Category.OwnerId || !usersMap.ContainsKey(pair.Key)) continue;

                CheckState check = pair.Value ? CheckState.Checked : CheckState.Unchecked;
                // Users already shared with stay listed even if the parent no longer shares with
                // them; unchecked users appear only when the parent shares with them.
                if (!pair.Value && !parentUsersMap.ContainsKey(pair.Key)) continue;
                m_chkUsersList.Items.Add(pair.Key, usersMap[pair.Key].Name, check, true);
            }

            m_isLoading = false;
        }

        /// <summary>
        /// Loads sharing users based on a CategoryLong object,
        /// this method is used when loading a new category.
        /// </summary>
        /// <param name="category">the category</param>
        public void newSharing(CategoryLong category)
        {
            m_isLoading = true;
            CategoryLong parentLong = CategoryDB.Read(category.Category.ParentId);

            if (!PELDEBEX.Client.Config.Administration.IsAllowed(PELDEBEX.Client.Config.Permission.AllowShareCategory))
            {
                m_lbSharingTitle.Text = string.Format("You do not have permission to share categories. In order to share this category please contact your manager.", parentLong.Category.Name);
                this.m_chkUsersList.Visible = false;
                this.m_cmdCheckAll.Visible = false;
                this.m_cmdUncheckAll.Visible = false;
                m_isLoading = false;
                return;
            }

            // Checked after the permission test, so a user without permission sees the permission
            // message even when the parent is unshared.
            if (parentLong.SharedToUsers.Count == 0)
            {
                // Parent is not shared
                m_lbSharingTitle.Text = string.Format("The parent category '{0}' is not shared. In order to share this category please make sure that its parent category is shared.", parentLong.Category.Name);
                this.m_chkUsersList.Visible = false;
                this.m_cmdCheckAll.Visible = false;
                this.m_cmdUncheckAll.Visible = false;
                m_isLoading = false;
                return;
            }


            // if this is the root, let the user choose from any shared user.
            if (category.Category.ParentId == CategoryDB.GetCategoryRoot().CategoryId)
            {
                IList<UserItem> allUsersList = UserDB.ReadAll();
                foreach (UserItem user in allUsersList)
                {
                    if (user.Id == Global.Global.LoginUserId) continue;
                    this.m_chkUsersList.Items.Add(user.Id, user.Name, CheckState.Unchecked, true);
                }
            }
            else//the user should be able to share only with users the parent category is shared with
            {
                IList<UserItem> allUsers = UserDB.ReadAll();
                Dictionary<Guid, UserItem> usersMap = new Dictionary<Guid, UserItem>();
                Dictionary<Guid, bool> parentUsersMap = new Dictionary<Guid, bool>();
                foreach (UserItem user in allUsers)
                {
                    usersMap.Add(user.Id, user);
                    parentUsersMap.Add(user.Id, false);
                }

                foreach (Guid userId in parentLong.SharedToUsers)
                {
                    parentUsersMap[userId] = true;
                }
                // Guid.Empty means no owner, so it is skipped rather than added as a sharable
                // user.
                if (parentLong.Category.OwnerId != Guid.Empty)
                    parentUsersMap[parentLong.Category.OwnerId] = true; // the owner is always shared.

                foreach (KeyValuePair<Guid, bool> pair in parentUsersMap)
                {
                    // The logged-in user is excluded here, whereas loadSharing excludes the
                    // category owner instead.
                    if (pair.Key == Global.Global.LoginUserId) continue; // user is the owner.

                    CheckState check = pair.Value ? CheckState.Checked : CheckState.Unchecked;
                    // Only users the parent is shared with, plus the parent owner, are offered if
                    // the user list holds them, and they start checked.
                    if (!pair.Value || !usersMap.ContainsKey(pair.Key)) continue;
                    m_chkUsersList.Items.Add(pair.Key, usersMap[pair.Key].Name, check, true);
                }
            }

            m_isLoading = false;
        }

        /// <summary>
        /// Retrieves sharing information from the 
        /// control and saves it into a CategoryLong object.
        /// </summary>
        /// <param name="categoryLong">the category to save the information to</param>
        public void GetSharing(CategoryLong categoryLong)
        {   
            List<Guid> sharedUsers = new List<Guid>();
            // Only checked items count; hidden lists yield an empty list, which clears any
            // previous sharing.
            foreach (CheckedListBoxItem item in this.m_chkUsersList.CheckedItems)
            {
                sharedUsers.Add((Guid)item.Value);
            }
            // Replaces the whole list rather than merging with existing entries.
            categoryLong.SharedToUsers = sharedUsers;
        }

        /// <summary>
        /// Item check event handler
        /// </summary>
        private void chkUsersList_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            // Item checks during loadSharing or newSharing are not user changes.
            if (m_isLoading) return;
            if (Modified != null) Modified(this, null);
        }
    }
}
