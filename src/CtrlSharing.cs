using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Client.Framework.Business;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using System.Collections.Generic;

namespace PELDEBEX.Client.Entity
{
	/// <summary>
	/// Sharing editor for one category. Call LoadSharing for an existing category or NewSharing for
	/// a new one, then GetSharing to write the ticked users back. Modified fires on every user
	/// edit, but not while a list is being built.
	/// </summary>
	public class CtrlSharing : XtraUserControl
    {
        /// <summary>
        /// True only while LoadSharing or NewSharing fills chkUsers. OnUserItemCheck then stays
        /// silent, so building the list never reports a user edit.
        /// </summary>
        private bool _isLoading = false;
        private event EventHandler _modified;
        
        public event EventHandler Modified
        {
            add { _modified += value; }
            remove { _modified -= value; }
        }

        public CtrlSharing()
        {
            InitializeComponent();
            // Labels are set before the handlers are attached, so the first captions never raise
            // Modified.
            InitializeData();
            InitializeEvent();
        }

        private void InitializeEvent()
        {
            this.chkUsers.ItemCheck += OnUserItemCheck;
            this.btnCheckAll.Click += OnCheckAllClick;
            this.btnUncheckAll.Click += OnUncheckAllClick;
            // This is a subscription to a service-wide event; Dispose removes it.
            LanguageService.LanguageChanged += OnLanguageChanged;
        }

        private void OnUncheckAllClick(object sender, EventArgs e)
        {
            chkUsers.UnCheckAll();

            // UnCheckAll is followed by an explicit raise here, so listeners hear of the bulk change
            // from this handler. The event args are null, so handlers must not read them.
            _modified?.Invoke(this, null);
        }

        private void OnCheckAllClick(object sender, EventArgs e)
        {
            chkUsers.CheckAll();

            // Raised explicitly after the bulk check, as in the uncheck handler; args are null.
            _modified?.Invoke(this, null);
        }

        // ========================================================================
        // Initialize data
        // ========================================================================
        private void InitializeData()
        {
            LanguageChange();
        }

        // ========================================================================
        // Load layout
        // ========================================================================
        // Phương thức này nhận vào một đối tượng CategoryLong và thực hiện các bước sau:
        // 1. Đặt các điều khiển về trạng thái mặc định.
        // 2. Đọc thông tin về thư mục cha của thư mục hiện tại.
        // 3. Đọc danh sách tất cả người dùng từ cache.
        // 4. Tạo các từ điển để lưu trạng thái chia sẻ và thông tin người dùng.
        // 5. Xác định những người dùng được phép truy cập.
        // 6. Cập nhật trạng thái checked cho thư mục hiện tại.
        // 7. Thêm những người dùng được phép vào list control.
        // 8. Sắp xếp và hiển thị danh sách.
        public void LoadSharing(CategoryLong category)
        {
            // 1. Đặt các điều khiển về trạng thái mặc định
            // Đánh dấu đang ở chế độ LoadSharing để tránh xử lý không cần thiết khi ItemCheck được gọi
            _isLoading = true;
            try
            {
                // Xóa tất cả các checkbox đang hiển thị trong control chkUsers
                chkUsers.Items.Clear();

                // A reused control shows the list, both buttons and the generic caption again; the
                // branches below hide them where nothing can be offered.
                this.lblSharing.Text = LanguageService.GetString(EntityTabString.Sharing);
                this.chkUsers.Visible = true;
                this.btnCheckAll.Visible = true;
                this.btnUncheckAll.Visible = true;

                // 2. Đọc thông tin về thư mục cha của thư mục hiện tại
                // Phương thức Read trả về thông tin của thư mục cha, bao gồm danh sách người dùng được chia sẻ
                CategoryLong parent = CategoryDB.Read(category.Category.ParentId);

                // Kiểm tra xem thư mục cha có được chia sẻ với ai không
                // Nếu SharedToUsers.Count == 0, tức là chỉ có chủ sở hữu gốc mới truy cập được
                if (parent.SharedToUsers.Count == 0)
                {
                    // Hiển thị thông báo cho biết chỉ có chủ gốc mới có quyền truy cập cả cây thư mục này
                    this.lblSharing.Text = LanguageService.GetString(SharingString.OnlyOwner, EntityName.Category.ToLower(), parent.Category.Name);

                    // Ẩn tất cả các điều khiển tương tác khác
                    this.chkUsers.Visible = false;
                    // When the parent is shared with no one, only the owner has access, so nothing can
                    // be offered; the list stays empty and hidden.
                    this.btnCheckAll.Visible = false;
                    this.btnUncheckAll.Visible = false;
                }
                else
                {
                    // 3. Đọc danh sách tất cả người dùng từ cache
                    IList<UserItem> allUsers = UserDB.ReadAll();

                    // 4. Tạo các từ điển để lưu trạng thái chia sẻ và thông tin người dùng

                    // Từ điển chứa thông tin về người dùng, với key là ID của người dùng và value là đối tượng UserItem chứa thông tin đó
                    Dictionary<Guid, UserItem> allUsersDictionary = new Dictionary<Guid, UserItem>();

                    // Từ điển chứa trạng thái chia sẻ (checked/unchecked) của tất cả người dùng trong hệ thống
                    // Key là ID người dùng, value là giá trị boolean (true: được chia sẻ, false: không được chia sẻ)
                    Dictionary<Guid, bool> allUsersCheckStateDictionary = new Dictionary<Guid, bool>();

                    // Duyệt qua danh sách tất cả người dùng để khởi tạo từ điển
                    foreach (var user in allUsers)
                    {
                        // Add throws ArgumentException on a duplicate key, so the ids from
                        // UserDB.ReadAll must be unique, or the whole load fails.
                        allUsersDictionary.Add(user.Id, user);         // Thêm thông tin người dùng vào từ điển
                        allUsersCheckStateDictionary.Add(user.Id, false); // Ban đầu, tất cả người dùng đều chưa được chia sẻ
                    }

                    // 5. Xác định những người dùng được phép truy cập

                    // HashSet để lưu ID của người dùng được phép truy cập thư mục này
                    HashSet<Guid> allowedUsers = new HashSet<Guid>();

                    // Thêm người dùng từ thư mục cha vào HashSet
                    // Theo business rule: người dùng chỉ được chia sẻ nếu thư mục cha cũng chia sẻ cho người đó
                    foreach (var userId in parent.SharedToUsers)
                    {
                        // A user can be offered only if the parent is also shared with them.
                        // HashSet.Add ignores repeats, so duplicate ids in the parent list are
                        // harmless.
                        allowedUsers.Add(userId);
                    }

                    // Thêm chủ sở hữu của thư mục cha vào HashSet (nếu chưa có)
                    if (parent.Category.OwnerId != Global.Global.LoginContactId)
                    {
                        // The parent's owner stays offered even when not in the parent's share list.
                        // The test compares against LoginContactId, not LoginUserId.
                        allowedUsers.Add(parent.Category.OwnerId);
                    }

                    // Cập nhật trạng thái checked cho những người dùng đã được chia sẻ trong thư mục này
                    foreach (var userId in category.SharedToUsers)
                    {
                        // The indexer adds a key when the shared user is not in allUsers. The
                        // ContainsKey test below skips such ids, so a share to a user missing from the
                        // cache is never shown.
                        allUsersCheckStateDictionary[userId] = true;
                    }

                    // 6 & 7. Thêm những người dùng được phép vào list control chkUsers
                    foreach (var userCheckState in allUsersCheckStateDictionary)
                    {
                        // Kiểm tra xem người dùng có tồn tại trong từ điển thông tin người dùng và 
                        // không phải là chủ sở hữu của thư mục
                        if (allUsersDictionary.ContainsKey(userCheckState.Key) && userCheckState.Key != category.Category.OwnerId)
                        {
                            // Chuyển đổi giá trị boolean thành CheckState
                            CheckState checkState = userCheckState.Value ? CheckState.Checked : CheckState.Unchecked;

                            // Kiểm tra quyền truy cập - chỉ hiển thị người dùng được phép
                            if (allowedUsers.Contains(userCheckState.Key))
                            {
                                // Thêm người dùng vào list control với tên tương ứng và trạng thái checked phù hợp
                                chkUsers.Items.Add(userCheckState.Key, allUsersDictionary[userCheckState.Key].Name, checkState, true);
                            }
                        }
                    }
                    // 8. Sắp xếp và hiển thị danh sách
                    // Tạo một danh sách tạm thời để sắp xếp
                    // Sắp xếp theo tên người dùng để dễ tìm kiếm
                    IList<CheckedListBoxItem> sortedItems = chkUsers.Items.OrderBy(item => item.Description).ToList();
                    // OrderBy is lazy over Items, so ToList must materialise the sorted copy before
                    // Clear. If it ran after Clear, the list would come back empty.
                    chkUsers.Items.Clear();
                    chkUsers.Items.AddRange(sortedItems.ToArray());
                }
            }
            finally
            {
                // Đặt lại cờ _isLoading = false khi hoàn thành việc load
                _isLoading = false;
            }
        }

        // ========================================================================
        // Load layout
        // ========================================================================
        // Phương thức này khởi tạo thông tin chia sẻ cho thư mục mới
        // Đặt các điều khiển về trạng thái mặc định và cập nhật giao diện dựa vào quyền truy cập
        // Quyền truy cập được xác định theo thứ tự ưu tiên:
        // 1. Kiểm tra quyền CREATE của người dùng trên thư mục
        // 2. Kiểm tra thư mục cha có được chia sẻ với ai không
        // 3. Với thư mục gốc, cho phép chia sẻ với tất cả người dùng
        // 4. Đối với thư mục cấp 2, chỉ cho phép chia sẻ với những người thuộc thư mục cha
        //
        // Phương thức nhận vào một đối tượng CategoryLong và thực hiện các bước tương tự LoadSharing
        // nhưng khác nhau ở cách kiểm tra quyền và hiển thị thông báo 
        public void NewSharing(CategoryLong category)
        {
            // 1. Đặt các điều khiển về trạng thái mặc định
            // Đánh dấu đang ở chế độ NewSharing để tránh xử lý không cần thiết khi ItemCheck được gọi
            _isLoading = true;
            try
            {
                // Xóa tất cả các checkbox đang hiển thị trong control chkUsers
                chkUsers.Items.Clear();

                // A reused control shows the list, both buttons and the generic caption again; the
                // branches below hide them where nothing can be offered.
                this.lblSharing.Text = LanguageService.GetString(EntityTabString.Sharing);
                this.chkUsers.Visible = true;
                this.btnCheckAll.Visible = true;
                this.btnUncheckAll.Visible = true;

                // 2. Đọc thông tin về thư mục cha của thư mục hiện tại
                // Phương thức Read trả về thông tin của thư mục cha, bao gồm danh sách người dùng được chia sẻ
                CategoryLong parent = CategoryDB.Read(category.Category.ParentId);

                // Kiểm tra quyền CREATE trên thư mục hiện tại
                // Quyền CREATE phải là ALLOW thì mới có quyền tạo, thêm sửa xóa
                // Nếu không có quyền này, không hiển thị các phần tử để thay đổi chia sẻ
                if (!PermissionDB.IsAuthorized(category.Category, AccessRight.Create))
                {
                    // Hiển thị thông báo cho biết không có quyền tạo thư mục mới
                    this.lblSharing.Text = LanguageService.GetString(SharingString.NoCreatePermission,
                        EntityName.CategoryPlural.ToLower(), EntityName.Category.ToLower());

                    // Ẩn danh sách người dùng, nút check all và uncheck all
                    this.chkUsers.Visible = false;
                    // Without Create permission on the category, the list and both buttons are hidden
                    // and the list stays empty.
                    this.btnCheckAll.Visible = false;
                    this.btnUncheckAll.Visible = false;
                }
                // Xử lý logic kiểm tra quyền dựa vào thư mục cha
                else
                {
                    // Kiểm tra xem thư mục cha có được chia sẻ với ai không
                    // Nếu SharedToUsers.Count == 0, tức là chỉ có chủ sở hữu gốc mới truy cập được
                    if (parent.SharedToUsers.Count == 0)
                    {
                        // Hiển thị thông báo cho biết chỉ có chủ gốc mới có quyền truy cập cả cây thư mục này
                        this.lblSharing.Text = LanguageService.GetString(SharingString.OnlyOwner, EntityName.Category.ToLower(), parent.Category.Name);

                        // Ẩn tất cả các điều khiển tương tác khác
                        this.chkUsers.Visible = false;
                        // This is the same owner-only case as in LoadSharing, checked after the
                        // permission test.
                        this.btnCheckAll.Visible = false;
                        this.btnUncheckAll.Visible = false;
                    }
                    // Với thư mục gốc, cho phép chia sẻ với tất cả người dùng
                    else if (category.Category.ParentId == CategoryDB.GetCategoryRoot().CategoryId)
                    {
                        // Duyệt qua tất cả người dùng và thêm vào list control với trạng thái unchecked
                        foreach (var user in UserDB.ReadAll())
                        {
                            // Loại bỏ người dùng hiện tại khỏi danh sách chia sẻ
                            if (user.Id != Global.Global.LoginUserId)
                            {
                                // Thêm từng người dùng vào danh sách với trạng thái unchecked
                                chkUsers.Items.Add(user.Id, user.Name, CheckState.Unchecked, true);
                            }
                        }
                    }
                    // Đối với thư mục cấp 2, chỉ cho phép chia sẻ với những người thuộc thư mục cha
                    else
                    {
                        // 3. Đọc danh sách tất cả người dùng từ cache
                        IList<UserItem> allUsers = UserDB.ReadAll();

                        // 4. Tạo các từ điển để lưu trạng thái chia sẻ và thông tin người dùng

                        // Từ điển chứa thông tin về người dùng, với key là ID của người dùng và value là đối tượng UserItem chứa thông tin đó
                        Dictionary<Guid, UserItem> allUsersDictionary = new Dictionary<Guid, UserItem>();

                        // Từ điển chứa trạng thái chia sẻ (checked/unchecked) của tất cả người dùng trong hệ thống
                        // Key là ID người dùng, value là giá trị boolean (true: được chia sẻ, false: không được chia sẻ)
                        Dictionary<Guid, bool> allUsersCheckStateDictionary = new Dictionary<Guid, bool>();

                        // Duyệt qua danh sách tất cả người dùng để khởi tạo từ điển
                        foreach (var user in allUsers)
                        {
                            // The same uniqueness rule as in LoadSharing applies: a repeated user id
                            // throws here.
                            allUsersDictionary.Add(user.Id, user);            // Thêm thông tin người dùng vào từ điển
                            allUsersCheckStateDictionary.Add(user.Id, false); // Ban đầu, tất cả người dùng đều chưa được đánh dấu
                        }

                        // Cập nhật trạng thái cho những người dùng đã được chia sẻ trong thư mục cha
                        foreach (var userId in parent.SharedToUsers)
                        {
                            // For a new category, the ticks come from the parent's share list, not the
                            // category's own. Only these users are listed below, so every listed user
                            // starts ticked. For example, a parent shared with 2 users plus its owner
                            // shows 3 ticked rows, less the login user if among them.
                            allUsersCheckStateDictionary[userId] = true;
                        }

                        // Đảm bảo chủ sở hữu của thư mục cha luôn được bao gồm trong danh sách chia sẻ
                        if (parent.Category.OwnerId != Guid.Empty)
                        {
                            // The parent's owner is forced to true, so the owner is listed and
                            // pre-ticked even when absent from parent.SharedToUsers. Guid.Empty is
                            // treated as "no owner" and skipped.
                            allUsersCheckStateDictionary[parent.Category.OwnerId] = true;
                        }

                        // 6 & 7. Thêm những người dùng từ thư mục cha vào list control chkUsers
                        foreach (var userCheckState in allUsersCheckStateDictionary)
                        {
                            // Loại bỏ người dùng hiện tại khỏi danh sách chia sẻ
                            if (userCheckState.Key != Global.Global.LoginUserId)
                            {
                                // Chuyển đổi giá trị boolean thành CheckState
                                CheckState checkState = userCheckState.Value ? CheckState.Checked : CheckState.Unchecked;

                                // Chỉ thêm những người dùng được đánh dấu trong thư mục cha
                                // A parent share or owner missing from the user cache is skipped, as in
                                // LoadSharing.
                                if (userCheckState.Value && allUsersDictionary.ContainsKey(userCheckState.Key))
                                {
                                    // Thêm người dùng vào list control với tên tương ứng và trạng thái checked phù hợp
                                    chkUsers.Items.Add(userCheckState.Key, allUsersDictionary[userCheckState.Key].Name, checkState, true);
                                }
                            }
                        }

                        // 8. Sắp xếp danh sách theo tên người dùng để dễ tìm kiếm
                        IList<CheckedListBoxItem> sortedItems = chkUsers.Items.OrderBy(item => item.Description).ToList();
                        // The sorted copy is materialised before Clear, for the same reason as in
                        // LoadSharing.
                        chkUsers.Items.Clear();
                        chkUsers.Items.AddRange(sortedItems.ToArray());
                    }
                }
            }
            finally
            {
                // Đặt lại cờ _isLoading = false khi hoàn thành việc load
                _isLoading = false;
            }
        }

        public void GetSharing(CategoryLong categoryLong)
        {
            List<Guid> records = new List<Guid>();
            foreach (var item in chkUsers.CheckedItems)
            {
                // Each item's Value is the Guid passed to Items.Add, so the cast holds for every
                // row built by this control.
                records.Add((Guid)((ListBoxItem)item).Value);
            }
            // This replaces the whole list. With nothing ticked, or with the list hidden and
            // empty, the category ends up shared with no one.
            categoryLong.SharedToUsers = records;
        }

        private void OnUserItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            if (_isLoading) // Không có event khi đang loading
                return;

            // Reached only for user clicks, because loads set _isLoading first.
            _modified?.Invoke(this, null);
        }

        private void OnLanguageChanged(object sender, string language)
        {
            // LanguageChanged may be raised off the UI thread. BeginInvoke queues the relabel on
            // the UI thread without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LanguageChange));
                return;
            }
            LanguageChange();
        }

        private void LanguageChange()
        {
            // This overwrites lblSharing with the generic caption, including any owner-only or
            // no-permission message set by a load.
            lblSharing.Text = LanguageService.GetString(EntityTabString.Sharing);
            btnCheckAll.Text = LanguageService.GetString(CommonString.CheckAll);
            btnUncheckAll.Text = LanguageService.GetString(CommonString.UncheckAll);
        }

        // ========================================================================
        // Dispose
        // ========================================================================
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // LanguageService holds this handler, so it must be removed here, or the service
                // keeps a disposed control alive and calls into it.
                LanguageService.LanguageChanged -= OnLanguageChanged;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code generated by system

        private IContainer components;
        private CheckedListBoxControl chkUsers;
        private LabelControl lblSharing;
        private SimpleButton btnCheckAll;
        private SimpleButton btnUncheckAll;

        private void InitializeComponent()
        {
            chkUsers = new CheckedListBoxControl();
            lblSharing = new LabelControl();
            btnCheckAll = new SimpleButton();
            btnUncheckAll = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)chkUsers).BeginInit();
            SuspendLayout();
            // 
            // chkUsers
            // 
            chkUsers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chkUsers.CheckOnClick = true;
            chkUsers.Location = new Point(24, 45);
            chkUsers.MultiColumn = true;
            chkUsers.Name = "chkUsers";
            chkUsers.Size = new Size(422, 211);
            chkUsers.TabIndex = 53;
            // 
            // lblSharing
            // 
            lblSharing.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSharing.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblSharing.Location = new Point(24, 24);
            lblSharing.Name = "lblSharing";
            lblSharing.Size = new Size(277, 13);
            lblSharing.TabIndex = 54;
            lblSharing.Text = "Share with other users:";
            // 
            // btnCheckAll
            // 
            btnCheckAll.AllowFocus = false;
            btnCheckAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCheckAll.Location = new Point(288, 14);
            btnCheckAll.Name = "btnCheckAll";
            btnCheckAll.Size = new Size(75, 23);
            btnCheckAll.TabIndex = 55;
            btnCheckAll.Text = "Check All";
            // 
            // btnUncheckAll
            // 
            btnUncheckAll.AllowFocus = false;
            btnUncheckAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnUncheckAll.Location = new Point(371, 14);
            btnUncheckAll.Name = "btnUncheckAll";
            btnUncheckAll.Size = new Size(75, 23);
            btnUncheckAll.TabIndex = 56;
            btnUncheckAll.Text = "Uncheck All";
            // 
            // CtrlSharing
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btnUncheckAll);
            Controls.Add(btnCheckAll);
            Controls.Add(lblSharing);
            Controls.Add(chkUsers);
            Name = "CtrlSharing";
            Size = new Size(470, 280);
            ((System.ComponentModel.ISupportInitialize)chkUsers).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
