/*
 * Shows and edits one category in a window with name, comment and sharing pages. It either starts
 * a fresh category through the New action or loads an existing one through the Browse action; both
 * are registered as action handlers on the base form. The child controls raise Modified, which
 * sets a dirty flag, enables Save and marks the caption. OK, Save and closing with unsaved changes
 * all lead to GetData, which copies the controls into the shared _categoryLong, validates the
 * name, inserts or updates the category, rereads it and asks the refresh module to redraw it.
 * Global cache events keep a loaded form in step, reloading it on updates and closing it on
 * removal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Icon;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Utils.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Client.Entity
{
    /// <summary>
    /// Registered under this module key; more than one of these windows may be open at once, each
    /// holding its own category.
    /// </summary>
    [global::PELDEBEX.Client.Framework.Attributes.ModuleAttribute("Entity.CategoryDetail.Modules.FrmCategory", AllowMultipleInstances = true)]
    public sealed class FrmCategory : global::PELDEBEX.Client.Framework.BaseForm
    {
        /// <summary>
        /// One logger shared by all instances, named after the declaring type found through
        /// reflection.
        /// </summary>
        private static readonly ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        private DevExpress.XtraEditors.LabelControl _lblExplain;

        private PictureBox _picIcon;

        private System.ComponentModel.IContainer components;

        private GroupBox _gbHeadingDivider;

        private global::PELDEBEX.Library.BaseTabControl.ctrlBaseTabControl _tcCategory;

        private DevExpress.XtraTab.XtraTabPage _tpName;

        private DevExpress.XtraTab.XtraTabPage _tpComment;

        private DevExpress.XtraTab.XtraTabPage _tpSharing;

        private DevExpress.XtraEditors.SimpleButton _btnApply;

        private DevExpress.XtraEditors.SimpleButton _btnCancel;

        private DevExpress.XtraEditors.SimpleButton _btnOK;

        private DevExpress.XtraEditors.CheckEdit _chkShowTopmost;

        /// <summary>
        /// Server proxy captured in the constructor; it is used only to reread the category when an
        /// update event arrives for it.
        /// </summary>
        private readonly global::PELDEBEX.Client.Access.Proxy.IClientImpl _server;

        private CtrlName _ctrlName;

        private CtrlComment _ctrlComment;

        private CtrlSharing _ctrlSharing;

        /// <summary>
        /// GetData picks Insert or Update from this value, and the cache event handlers ignore
        /// events unless it is Load; a successful save of a new category switches it to Load.
        /// </summary>
        private Mode _mode;

        /// <summary>
        /// The category being edited, with its sharing and linked business entities; GetData writes
        /// the controls into it and then replaces it with a fresh read from the server.
        /// </summary>
        private CategoryLong _categoryLong;

        /// <summary>
        /// Dirty flag set by any child control's Modified event and cleared after a successful save
        /// or when the category is removed elsewhere; it gates saving on OK and Save and the prompt
        /// on close.
        /// </summary>
        private bool _modified = false;

        /// <summary>
        /// Category list settings: their TopMost value seeds the checkbox at startup and receives
        /// the window's current TopMost when it closes.
        /// </summary>
        private readonly EntityListConfig _entityListConfig;

        /// <summary>
        /// The cache and language events are reached through their types rather than an instance,
        /// so they outlive this form; detaching the handlers here stops them from calling into a
        /// disposed form and from keeping it reachable.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                global::PELDEBEX.Client.Access.Cache.EntityItemEvents.UpdateEntityItem -= new global::PELDEBEX.Client.Access.Cache.UpdateEntityItemEventHandler(this.CategoryBase_UpdateEntityItem);
                global::PELDEBEX.Client.Access.Cache.EntityItemEvents.RemoveEntityItem -= new global::PELDEBEX.Client.Access.Cache.RemoveEntityItemEventHandler(this.CategoryBase_RemoveEntityItem);
                global::PELDEBEX.Client.Language.LanguageService.LanguageChanged -= new global::PELDEBEX.Client.Language.LanguageChangedDlg(this.LanguageService_LanguageChanged);
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: InitializeAdvanced adds pages to _tcCategory created by
        /// InitializeComponent, and RegisterEvents hooks child controls that exist only after
        /// InitializeAdvanced.
        /// </summary>
        public FrmCategory()
        {
            _server = global::PELDEBEX.Client.Access.Proxy.ServerProvider.Server;

            _entityListConfig = global::PELDEBEX.Client.Config.EntityList.Category;

            InitializeComponent();

            InitializeAdvanced();

            RegisterEvents();

            RegisterHandlers();
        }

        /// <summary>
        /// Builds the three tab pages in code, each hosting one child control that fills it, with
        /// empty captions that LanguageService_LanguageChanged fills at the end.
        /// </summary>
        private void InitializeAdvanced()
        {
            _ctrlName = new CtrlName { Dock = DockStyle.Fill };
            _tpName = new DevExpress.XtraTab.XtraTabPage { Text = string.Empty, ImageIndex = ControlIconList.Category };
            _tpName.Controls.Add(_ctrlName);
            _tcCategory.TabPages.Add(_tpName);

            _ctrlComment = new CtrlComment { Dock = DockStyle.Fill };
            _tpComment = new DevExpress.XtraTab.XtraTabPage { Text = string.Empty, ImageIndex = ControlIconList.Comment };
            _tpComment.Controls.Add(_ctrlComment);
            _tcCategory.TabPages.Add(_tpComment);

            _ctrlSharing = new CtrlSharing { Dock = DockStyle.Fill };
            _tpSharing = new DevExpress.XtraTab.XtraTabPage { Text = string.Empty, ImageIndex = ControlIconList.CategorySharing };
            _tpSharing.Controls.Add(_ctrlSharing);
            _tcCategory.TabPages.Add(_tpSharing);

            // Makes the name page, the first one added, the current page.
            if (_tcCategory.TabPages.Count != 0)
            {
                _tcCategory.SelectedTabPageIndex = 0;
            }

            // Save starts disabled; only Modified_Event enables it.
            _btnApply.Enabled = false;
            _chkShowTopmost.Checked = _entityListConfig.TopMost;
            // Called directly because RegisterEvents has not yet hooked CheckedChanged, so setting
            // Checked above does not apply TopMost by itself.
            ChkShowTopmost_CheckedChanged(this, null);

            _picIcon.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];
            // Builds the window icon from the small category image through a bitmap handle.
            base.Icon = System.Drawing.Icon.FromHandle(new Bitmap(ControlIconList.ImageList.Images[ControlIconList.Category]).GetHicon());

            // Applies the localized texts now; later language changes arrive through the
            // LanguageChanged event.
            LanguageService_LanguageChanged();
        }

        /// <summary>
        /// Sets Enabled on each direct child of the page; here that is the single hosted control,
        /// so its inner controls follow it.
        /// </summary>
        private static void EnableTabPage(DevExpress.XtraTab.XtraTabPage tabPage, bool enabled)
        {
            EnableControls(tabPage.Controls, enabled);
        }

        private static void EnableControls(Control.ControlCollection controls, bool enabled)
        {
            foreach (Control control in controls)
            {
                control.Enabled = enabled;
            }
        }

        /// <summary>
        /// OK, Cancel and Save share one click handler that tells them apart by sender.
        /// </summary>
        private void RegisterEvents()
        {
            Activated += new EventHandler(FrmCategory_Activated);
            _tcCategory.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tcCategory_SelectedPageChanged);
            Closing += new CancelEventHandler(FrmCategory_Closing);

            _chkShowTopmost.CheckedChanged += new EventHandler(ChkShowTopmost_CheckedChanged);

            _btnOK.Click += new EventHandler(BtnOK_Click);
            _btnCancel.Click += new EventHandler(BtnOK_Click);
            _btnApply.Click += new EventHandler(BtnOK_Click);

            _ctrlName.Modified += new EventHandler(Modified_Event);
            _ctrlComment.Modified += new EventHandler(Modified_Event);
            _ctrlSharing.Modified += new EventHandler(Modified_Event);

            // Like activation and page changes, losing focus calls SetFocus to put the caret back
            // into the current page's input.
            LostFocus += new EventHandler(FrmCategory_LostFocus);

            global::PELDEBEX.Client.Access.Cache.EntityItemEvents.UpdateEntityItem += new global::PELDEBEX.Client.Access.Cache.UpdateEntityItemEventHandler(this.CategoryBase_UpdateEntityItem);
            global::PELDEBEX.Client.Access.Cache.EntityItemEvents.RemoveEntityItem += new global::PELDEBEX.Client.Access.Cache.RemoveEntityItemEventHandler(this.CategoryBase_RemoveEntityItem);
            global::PELDEBEX.Client.Language.LanguageService.LanguageChanged += new global::PELDEBEX.Client.Language.LanguageChangedDlg(this.LanguageService_LanguageChanged);
        }

        /// <summary>
        /// Maps the Browse action to loading an existing category and the New action to starting an
        /// empty one.
        /// </summary>
        public override void RegisterHandlers()
        {
            base.RegisterHandlers();
            base.AddSupportedAction(Actions.Browse, new ActionModuleHandler(this.HandleLoadForm), false);
            base.AddSupportedAction(Actions.New, new ActionModuleHandler(this.HandleNewForm), false);
        }

        /// <summary>
        /// Starts an unsaved category whose parent depends on where New came from. A category
        /// source becomes the parent. A user source, or any other type, puts it under the category
        /// root. Other types that are not system entities also get the new category linked to them.
        /// For example, a non-system business entity gives parent = root and one linked entity. The
        /// logged-in user becomes the owner.
        /// </summary>
        private EventArgs HandleNewForm(object sender, object data, EventArgs e)
        {
            _mode = Mode.New;
            // An EventArgs of another type here throws InvalidCastException.
            var newFormArgs = (NewFormArgs)e;

            _categoryLong = new CategoryLong { Category = new Category() };
            if (newFormArgs.ParentEntity.EntityType == EntityType.Category)
            {
                _categoryLong.Category.ParentId = newFormArgs.ParentEntity.Id;
            }
            else if (newFormArgs.ParentEntity.EntityType == EntityType.User)
            {
                _categoryLong.Category.ParentId = CategoryDB.GetCategoryRoot().CategoryId;
            }
            else
            {
                _categoryLong.Category.ParentId = CategoryDB.GetCategoryRoot().CategoryId;
                if (!newFormArgs.ParentEntity.IfSystem)
                {
                    _categoryLong.BusinessEntities = [new(newFormArgs.ParentEntity.EntityType, newFormArgs.ParentEntity.Id)];
                }
            }

            _categoryLong.Category.OwnerId = Global.Global.LoginUserId;
            _categoryLong.OwnerEntity = new PELDEBEX.ServerCluster.Object.Entity(EntityType.User, Global.Global.LoginUserId);

            _picIcon.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];
            UpdateFormText();

            // Sharing stays editable only when the user has delete right on the new category.
            if (!PermissionDB.IsAuthorized(_categoryLong.Category, AccessRight.Delete))
            {
                EnableTabPage(_tpSharing, false);
            }

            // The name and comment controls keep their initial empty state; only sharing is
            // prepared from the new object.
            _ctrlSharing.NewSharing(_categoryLong);
            // Returns null, whereas a successful HandleLoadForm returns EventArgs.Empty.
            return null;
        }

        private EventArgs HandleLoadForm(object sender, object data, EventArgs e)
        {
            _mode = Mode.Load;
            var categoryId = ((LoadFormArgs)e).Entity.Id;
            // A failed read is logged and shown, the controls stay unfilled and null is returned
            // instead of EventArgs.Empty.
            try
            {
                _categoryLong = CategoryDB.Read(categoryId);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "FrmCategory_LoadCommand: Fail to read the categories' properties!");
                PELDEBEXMessageBox.Show(LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ErrorFailToLoadDetail, PELDEBEX.Client.Config.EntityName.Category.ToLower()),
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return null;
            }

            ReadCallback(_categoryLong);
            return EventArgs.Empty;
        }

        /// <summary>
        /// Fills every page from a category read from the server; it is used on first load and
        /// again when an update event arrives for the same category.
        /// </summary>
        private void ReadCallback(CategoryLong categoryLong)
        {
            _categoryLong = categoryLong;

            _picIcon.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];

            _ctrlName.LoadName(categoryLong.Category);

            _ctrlComment.LoadComment(categoryLong.Category.Comment);

            // Delete right controls the sharing page, separately from the update-right check
            // below.
            if (!PermissionDB.IsAuthorized(_categoryLong.Category, AccessRight.Delete))
            {
                EnableTabPage(_tpSharing, false);
            }

            _ctrlSharing.LoadSharing(categoryLong);

            UpdateFormText();

            // Without update right all three pages are disabled, leaving the form effectively
            // read-only.
            if (!PermissionDB.IsAuthorized(categoryLong.Category, AccessRight.Update))
            {
                _ctrlName.Enabled = false;
                _ctrlComment.Enabled = false;
                _ctrlSharing.Enabled = false;
            }
        }

        /// <summary>
        /// Saves the form and returns true only after a successful save. It rejects a blank name, a
        /// name containing '@' or a backslash, and a name already used by another category under
        /// the same parent. It then inserts or updates, rereads the stored copy and requests a
        /// refresh. Any rejection or server failure shows a message, returns false and leaves the
        /// dirty flag set.
        /// </summary>
        private bool GetData()
        {
            // The user's TopMost choice is kept so each finally block below can restore it after
            // the window is forced on top.
            var userTopMost = this.TopMost;

            _ctrlName.GetName(_categoryLong.Category);
            _ctrlComment.GetComment(_categoryLong.Category);
            _ctrlSharing.GetSharing(_categoryLong);

            // Trim makes a name of only spaces count as empty, so "   " is rejected here.
            if (_categoryLong.Category.Name.Trim() == string.Empty)
            {
                PELDEBEXMessageBox.Show(this,
                    LanguageService.GetString(Framework.Language.Name.ErrorInputEntity, PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(EntityType.Category, true, false)),
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            if (_categoryLong.Category.Name.Contains("@") || _categoryLong.Category.Name.Contains("\\"))
            {
                PELDEBEXMessageBox.Show(this,
                    LanguageService.GetString(Framework.Language.Name.ErrorNameIllegal),
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            // Guid.Empty means no match. When editing category X without renaming it, the lookup
            // returns X's own Id, which is allowed. A different Id means another category under
            // this parent already has the name.
            var categoryId = CategoryDB.GetCategoryId(_categoryLong.Category.Name, _categoryLong.Category.ParentId);
            if (categoryId != Guid.Empty && categoryId != _categoryLong.Category.Id)
            {
                PELDEBEXMessageBox.Show(this,
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ErrorCategoryExist,
                    PELDEBEX.Client.Config.EntityName.Category.ToLower(), _categoryLong.Category.Name),
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }

            // isNew tells the catch block which message fits; in the update case it falls back to
            // checking _mode.
            var isNew = false;
            try
            {
                this.TopMost = true;
                if (_mode == Mode.New)
                {
                    isNew = true;
                    CategoryDB.Insert(this, _categoryLong);
                }
                else if (_mode == Mode.Load)
                {
                    CategoryDB.Update(this, _categoryLong);
                }
                // Rereading replaces the local object with the server's stored copy; a failure in
                // this read is reported the same way as a failed insert or update.
                _categoryLong = CategoryDB.Read(_categoryLong.Category.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "GetData: Fail to update data for category!");
                if (isNew)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ErrorFailToCreateNew,
                        LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Category).ToLower()),
                        LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                else if (_mode == Mode.Load)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ErrorFailToUpdate,
                        LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Category).ToLower()),
                        LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
                return false;
            }
            finally
            {
                this.TopMost = userTopMost;
            }

            // Reached only after a successful save, so the form becomes clean, and a saved new
            // category is updated rather than inserted from now on.
            this._modified = false;
            this._btnApply.Enabled = false;
            _mode = Mode.Load;

            UpdateFormText();

            // Looks up the cached item for the saved category; if the cache has none, no refresh
            // is requested.
            var itemBase = CategoryDB.CategoryFromCategoryId(_categoryLong.Category.Id);
            if (itemBase != null)
            {
                try
                {
                    this.TopMost = true;
                    // Asks the primary Refresh module to redraw just this category with this form
                    // as sender; HandleUpdateEntityItem ignores update events whose sender is this
                    // form.
                    ModuleInfoCollection.InstanceOf()[Actions.Refresh].PrimaryModule.PerformAction(Actions.Refresh, this, new SelectItemsArgs(EntityType.Category, new IEntityItem[] { itemBase }));
                }
                finally
                {
                    this.TopMost = userTopMost;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the caption from the name currently typed in the name control rather than from
        /// _categoryLong, so it follows unsaved edits; a throwaway Category receives that name. For
        /// example, a dirty form named Reports gets the formatted category-and-name text plus the
        /// modified mark.
        /// </summary>
        private void UpdateFormText()
        {
            var category = new Category();
            _ctrlName.GetName(category);
            var object_name = category.Name;

            // An empty name, as on a new category, leaves the name out of the caption.
            if (object_name == "")
            {
                if (this._modified)
                {
                    this.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.AttributeOfObject, EntityName.Category) + global::PELDEBEX.Client.Language.Name.ModifiedIndication;
                }
                else
                {
                    this.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.AttributeOfObject, EntityName.Category);
                }
            }
            else
            {
                if (this._modified)
                {
                    this.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.AttributeOfObjectValue, EntityName.Category, object_name) + global::PELDEBEX.Client.Language.Name.ModifiedIndication;
                }
                else
                {
                    this.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.AttributeOfObjectValue, EntityName.Category, object_name);
                }
            }
        }

        /// <summary>
        /// Only the name and comment pages have an input to focus; the sharing page is left as it
        /// is.
        /// </summary>
        private void SetFocus()
        {
            if (this._tcCategory.SelectedTabPage == this._tpName)
            {
                _ctrlName.FocusInput();
            }
            else if (this._tcCategory.SelectedTabPage == this._tpComment)
            {
                _ctrlComment.FocusInput();
            }
        }

        /// <summary>
        /// Designer layout: the fixed English texts set here are replaced by
        /// LanguageService_LanguageChanged, and the tab pages are added later by
        /// InitializeAdvanced.
        /// </summary>
        private void InitializeComponent()
        {
            this._gbHeadingDivider = new GroupBox();
            this._lblExplain = new DevExpress.XtraEditors.LabelControl();
            this._picIcon = new PictureBox();
            this._tcCategory = new global::PELDEBEX.Library.BaseTabControl.ctrlBaseTabControl();
            this._btnApply = new DevExpress.XtraEditors.SimpleButton();
            this._btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this._btnOK = new DevExpress.XtraEditors.SimpleButton();
            this._chkShowTopmost = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tcCategory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkShowTopmost.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _gbHeadingDivider
            // 
            this._gbHeadingDivider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._gbHeadingDivider.Location = new System.Drawing.Point(12, 54);
            this._gbHeadingDivider.Name = "_gbHeadingDivider";
            this._gbHeadingDivider.Size = new System.Drawing.Size(672, 4);
            this._gbHeadingDivider.TabIndex = 24;
            this._gbHeadingDivider.TabStop = false;
            // 
            // _lblExplain
            // 
            this._lblExplain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lblExplain.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._lblExplain.Location = new System.Drawing.Point(63, 19);
            this._lblExplain.Name = "_lblExplain";
            this._lblExplain.Size = new System.Drawing.Size(452, 13);
            this._lblExplain.TabIndex = 22;
            this._lblExplain.Text = "The basic attributes of the category are listed below.";
            // 
            // _picIcon
            // 
            this._picIcon.Location = new System.Drawing.Point(15, 11);
            this._picIcon.Name = "_picIcon";
            this._picIcon.Size = new System.Drawing.Size(32, 32);
            this._picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._picIcon.TabIndex = 23;
            this._picIcon.TabStop = false;
            // 
            // _tcCategory
            // 
            this._tcCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tcCategory.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this._tcCategory.Location = new System.Drawing.Point(12, 79);
            this._tcCategory.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this._tcCategory.Name = "_tcCategory";
            this._tcCategory.Size = new System.Drawing.Size(672, 490);
            this._tcCategory.TabIndex = 35;
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnApply.Location = new System.Drawing.Point(607, 571);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 26);
            this._btnApply.TabIndex = 41;
            this._btnApply.Text = "Save";
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(526, 571);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 26);
            this._btnCancel.TabIndex = 40;
            this._btnCancel.Text = "Cancel";
            // 
            // _btnOK
            // 
            this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOK.Location = new System.Drawing.Point(445, 571);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 26);
            this._btnOK.TabIndex = 39;
            this._btnOK.Text = "OK";
            // 
            // _chkShowTopmost
            // 
            this._chkShowTopmost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._chkShowTopmost.Location = new System.Drawing.Point(593, 8);
            this._chkShowTopmost.Name = "_chkShowTopmost";
            this._chkShowTopmost.Properties.AutoWidth = true;
            this._chkShowTopmost.Properties.Caption = "Show on Top";
            this._chkShowTopmost.Size = new System.Drawing.Size(91, 20);
            this._chkShowTopmost.TabIndex = 43;
            // 
            // FrmCategory
            // 
            this.AcceptButton = this._btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(694, 608);
            this.Controls.Add(this._chkShowTopmost);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._tcCategory);
            this.Controls.Add(this._gbHeadingDivider);
            this.Controls.Add(this._lblExplain);
            this.Controls.Add(this._picIcon);
            this.Name = "FrmCategory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Category Information";
            ((System.ComponentModel.ISupportInitialize)(this._picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tcCategory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkShowTopmost.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// OK saves only when dirty and closes only if that save succeeded; a successful save
        /// clears _modified, so the close then skips the prompt. Cancel just closes and leaves any
        /// prompt to the Closing handler. Save stores without closing and ignores the result,
        /// because GetData has already shown any failure. The cursor is reset in finally even if a
        /// step throws.
        /// </summary>
        private void BtnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (sender == this._btnOK)
                {
                    if ((_modified && !GetData()))
                    {
                        return;
                    }

                    this.Close();
                }
                else if (sender == this._btnCancel)
                {
                    this.Close();
                }
                else if (sender == this._btnApply)
                {
                    if (_modified)
                    {
                        this.GetData();
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Activation, tab changes and lost focus all move the caret into the current page's input.
        /// </summary>
        private void FrmCategory_Activated(object sender, EventArgs e)
        {
            this.SetFocus();
        }

        private void tcCategory_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            this.SetFocus();
        }

        /// <summary>
        /// With unsaved changes, Yes saves and keeps the window open if the save fails, No discards
        /// the changes, and Cancel keeps the window open. Only when the close goes ahead is the
        /// current TopMost written to the list settings and saved, so the next window opens with
        /// the same choice.
        /// </summary>
        private void FrmCategory_Closing(object sender, CancelEventArgs e)
        {
            if (this._modified)
            {
                var enResult = PELDEBEXMessageBox.Show(this, LanguageService.GetString(Framework.Language.Name.PromptSavingData,
                    PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(EntityType.Category, true, false)),
                    LanguageService.GetString(Framework.Language.Name.Save),
                    System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);

                if (enResult == DialogResult.Yes)
                {
                    if (!GetData())
                    {
                        e.Cancel = true;
                    }
                }
                else if (enResult == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }

            if (!e.Cancel)
            {
                _entityListConfig.TopMost = this.TopMost;
                global::PELDEBEX.Client.Config.EntityList.InstanceOf().SaveConfig();
            }
        }

        /// <summary>
        /// Also called directly from InitializeAdvanced with null arguments, which this handler
        /// does not use.
        /// </summary>
        private void ChkShowTopmost_CheckedChanged(object sender, System.EventArgs e)
        {
            this.TopMost = _chkShowTopmost.Checked;
        }

        /// <summary>
        /// Shared by all three child controls; recalculating the caption here adds the modified
        /// mark and follows changes to the typed name.
        /// </summary>
        private void Modified_Event(object sender, System.EventArgs e)
        {
            this._modified = true;
            this._btnApply.Enabled = true;
            this.UpdateFormText();
        }

        private void FrmCategory_LostFocus(object sender, System.EventArgs e)
        {
            this.SetFocus();
        }

        /// <summary>
        /// Cache events may be raised on another thread; Invoke runs the handler on the UI thread
        /// and waits for it, because it touches controls.
        /// </summary>
        private void CategoryBase_UpdateEntityItem(object sender, IEntityItem itemBase)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateEntityItemEventHandler(HandleUpdateEntityItem), [sender, itemBase]);
            }
            else
            {
                HandleUpdateEntityItem(sender, itemBase);
            }
        }

        /// <summary>
        /// Reloads only when a source other than this form updated the category this loaded form
        /// shows; a new, unsaved form ignores the event. The controls are refilled through
        /// ReadCallback, as on first load.
        /// </summary>
        private void HandleUpdateEntityItem(object sender, IEntityItem itemBase)
        {
            if (sender == this) { return; }
            if (itemBase.EntityType != EntityType.Category) { return; }
            if (_mode != Mode.Load) { return; }
            if (this._categoryLong.Category.Id != itemBase.Id) { return; }

            CategoryLong category;
            try
            {
                // Reads through the server proxy captured in the constructor rather than through
                // CategoryDB, which the rest of the form uses.
                category = _server.CategoryDB.Read(itemBase.Id);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "CategoryBase_UpdateEntityItem: Fail to read the category's properties!");
                PELDEBEXMessageBox.Show(LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ErrorFailToLoadDetail,
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Category).ToLower()),
                    LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Error),
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                return;
            }
            ReadCallback(category);
        }

        /// <summary>
        /// Moves the removal onto the UI thread with Invoke, like the update handler.
        /// </summary>
        private void CategoryBase_RemoveEntityItem(object sender, IEntityItem itemBase, IEntityItem parentItemBase)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RemoveEntityItemEventHandler(HandleRemoveEntityItem), [sender, itemBase, parentItemBase]);
            }
            else
            {
                HandleRemoveEntityItem(sender, itemBase, parentItemBase);
            }
        }

        /// <summary>
        /// Closes the form when its loaded category is deleted elsewhere; clearing _modified first
        /// stops the Closing handler from offering to save a category that no longer exists.
        /// </summary>
        private void HandleRemoveEntityItem(object sender, IEntityItem itemBase, IEntityItem parentItemBase)
        {
            if (_mode != Mode.Load) { return; }

            if ((itemBase.EntityType == EntityType.Category) && (itemBase.Id == this._categoryLong.Category.Id))
            {
                this._modified = false;
                this.Close();
            }
        }

        /// <summary>
        /// BeginInvoke queues the relabelling on the UI thread without waiting, unlike the cache
        /// handlers; sender and language are not needed because texts come from the current
        /// language.
        /// </summary>
        private void LanguageService_LanguageChanged(object sender, string language)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(LanguageService_LanguageChanged));
            }
            else
            {
                LanguageService_LanguageChanged();
            }
        }

        /// <summary>
        /// Relabels every visible text from the current language; InitializeAdvanced also calls it
        /// once to replace the designer's texts.
        /// </summary>
        private void LanguageService_LanguageChanged()
        {
            UpdateFormText();

            _lblExplain.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.ExplainEntityAttribute, PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(EntityType.Category, true, false));
            _tpName.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.GeneralLabel);
            _tpComment.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.CommentLabel);
            _tpSharing.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.Sharing);
            _btnApply.Text = LanguageService.GetString(Framework.Language.Name.Save);
            _btnCancel.Text = LanguageService.GetString(Framework.Language.Name.Cancel);
            _btnOK.Text = LanguageService.GetString(global::PELDEBEX.Client.Language.Name.OK);
            _chkShowTopmost.Text = LanguageService.GetString(Framework.Language.Name.ShowOnTop);
        }
    }
}
