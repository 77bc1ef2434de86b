/*
 * Shows a dialog for creating or editing one category, with name, comment and sharing tabs. The
 * module framework calls the NewCategory or LoadCategory actions registered in RegisterHandlers;
 * these set m_mode and m_categoryLong, and SaveCategory later reads both. Each child control
 * raises Modified, which sets m_isModified, enables Apply and refreshes the title. OK, Apply and
 * the close prompt all save through SaveCategory, which validates, inserts or updates, and then
 * rereads the record. Entity events raised elsewhere are moved onto the UI thread and reload or
 * close the form when they concern the loaded category; Dispose removes the subscriptions that
 * InitEvents and RegisterHandlers add.
 */
#region Using Directives

using System;
using System.Reflection;

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraTab;
using DevExpress.XtraEditors;

using log4net;
using PELDEBEX.Library.BaseTabControl;

using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;

using PELDEBEX.Client.Config;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;

using PELDEBEX.Library.FormLibrary;
using LibraryEntity = PELDEBEX.Library.ClientLibrary.Entity;

#endregion

namespace PELDEBEX.Client.Entity.CategoryDetail
{
    /// <summary>
    /// Class: FrmCategory
    /// </summary>
    [ModuleAttribute("Entity.CategoryDetail.Modules.frmCategory",
        AllowMultipleInstances = true)]
    public sealed class FrmCategory : BaseForm
    {
        #region Members

        /// <summary>
        /// One logger is shared by every instance, named after this class.
        /// </summary>
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Used only by the external-update handler to reread the category; the other reads go
        /// through CategoryDB.
        /// </summary>
        private IClientImpl m_server = ServerProvider.Server;

        /// <summary>
        /// Set to New by NewCategory or Load by LoadCategory; it picks insert or update when
        /// saving, and only Load lets external update and remove events act on the form.
        /// </summary>
        private Mode m_mode;
        /// <summary>
        /// Working copy that the tabs read from and write into; it is replaced by a fresh read from
        /// the database after each successful save.
        /// </summary>
        private CategoryLong m_categoryLong;
        /// <summary>
        /// Set by any tab's Modified event and cleared after a successful save or an external
        /// removal; it decides whether OK and Apply save, whether closing prompts, and which title
        /// format is shown.
        /// </summary>
        private bool m_isModified;

        /// <summary>
        /// Delegates for updated category on cross thread.
        /// </summary>
        private UpdateEntityItemEventHandler m_updateCategory;
        /// <summary>
        /// Delegates for removed link on cross thread.
        /// </summary>
        private RemoveEntityItemEventHandler m_removeLink;

        #endregion

        /// <summary>
        /// Order matters: the designer controls must exist before InitControls adds tabs to
        /// m_tclMain, and the tab controls created there must exist before InitEvents subscribes to
        /// their Modified events.
        /// </summary>
        public FrmCategory()
        {
            InitializeComponent();

            InitControls();
            InitEvents();
            RegisterHandlers();
        }

        /// <summary>
        /// The static event subscriptions would otherwise keep the disposed form alive and still
        /// call its handlers. Removing with a new delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EntityItemEvents.UpdateEntityItem -= new UpdateEntityItemEventHandler(CategoryEvents_UpdateCategory);
                EntityItemEvents.RemoveEntityItem -= new RemoveEntityItemEventHandler(EntityItemEvents_RemoveEntityItem);

                // Undoes the AddSupportedEvent made in RegisterHandlers.
                ModuleInfoCollection.DefaultModule.RemoveSupportedEvent("Default.EventKeys.EntityNameChanged", new EventModuleHandler(OnEntityNameChanged));

                LanguageService.LanguageChanged -= LanguageService_OnLanguageChanged;

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Init

        /// <summary>
        /// Builds the three tab pages in code rather than in the designer, applies the sharing
        /// permission, then sets the initial title, top-most state, images and localized texts.
        /// </summary>
        private void InitControls()
        {
            //Create name tab page
            m_ctrlName = new ctrlName();
            m_ctrlName.Dock = DockStyle.Fill;
            m_tpgName = new XtraTabPage();
            m_tpgName.Text = "Name";
            m_tpgName.ImageIndex = ControlIconList.Category;
            m_tpgName.Controls.Add(m_ctrlName);
            m_tclMain.TabPages.Add(m_tpgName);
            

            //Create comment tab page
            m_ctrlComment = new ctrlComment();
            m_ctrlComment.Dock = DockStyle.Fill;
            m_tpgComment = new XtraTabPage();
            m_tpgComment.Text = "Comment";
            m_tpgComment.ImageIndex = ControlIconList.Comment;
            m_tpgComment.Controls.Add(m_ctrlComment);
            m_tclMain.TabPages.Add(m_tpgComment);

            // Create Sharing tab page
            m_ctrlSharing = new ctrlSharing();
            m_ctrlSharing.Dock = DockStyle.Fill;
            m_tpgSharing = new XtraTabPage();
            m_tpgSharing.Text = "Sharing";
            m_tpgSharing.ImageIndex = ControlIconList.CategorySharing;
            m_tpgSharing.Controls.Add(m_ctrlSharing);
            m_tclMain.TabPages.Add(m_tpgSharing);
            // Without the share permission only the page's child controls are disabled; the tab
            // itself can still be selected and viewed.
            if (!Administration.IsAllowed(Permission.AllowShareCategory))
                enableTab(m_tpgSharing, false);

            // Select the first tabpage as active tab.
            if (m_tclMain.TabPages.Count != 0)
                m_tclMain.SelectedTabPageIndex = 0;


            m_cmdApply.Enabled = false;

            // Called directly with null arguments so the title and header label are set before any
            // name-change event arrives.
            OnEntityNameChanged(null, this, null);

            m_chkTopMost.Checked = true;
            // The handler is called by hand because InitEvents has not yet subscribed it, so
            // setting Checked alone would not change TopMost.
            m_chkTopMost_CheckedChanged(this, null);

            m_imgCategory.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];
            // The window icon is made from the small category image through a GDI icon handle.
            this.Icon = System.Drawing.Icon.FromHandle(new Bitmap(ControlIconList.ImageList.Images[ControlIconList.Category]).GetHicon());

            // Runs last so that localized strings replace the English texts set above when the
            // language service is enabled.
            ChangeUILanguage();
        }

        private static void enableTab(XtraTabPage page, bool enable)
        {
            enableControls(page.Controls, enable);
        }

        /// <summary>
        /// Only direct children are touched; in WinForms a disabled container also disables
        /// everything inside it.
        /// </summary>
        private static void enableControls(Control.ControlCollection ctls, bool enable)
        {
            foreach (Control ctl in ctls)
            {
                ctl.Enabled = enable;
            }
        }

        /// <summary>
        /// Needs InitControls to have run first, because it subscribes to the tab controls created
        /// there.
        /// </summary>
        private void InitEvents()
        {
            this.Activated += new EventHandler(frmCategory_Activated);
            m_tclMain.SelectedPageChanged += new TabPageChangedEventHandler(m_tclMain_SelectedPageChanged);

            // Form
            this.Closing += new System.ComponentModel.CancelEventHandler(frmCategory_Closing);

            // Control
            m_chkTopMost.CheckedChanged += new EventHandler(m_chkTopMost_CheckedChanged);
            // OK, Cancel and Apply share one handler that branches on the sender.
            m_cmdOK.Click += new EventHandler(menu_Click);
            m_cmdCancel.Click += new EventHandler(menu_Click);
            m_cmdApply.Click += new EventHandler(menu_Click);
            m_ctrlName.Modified += new EventHandler(content_Modified);
            m_ctrlComment.Modified += new EventHandler(content_Modified);
            m_ctrlSharing.Modified += new EventHandler(content_Modified);            
        
            // Others
            this.LostFocus += new EventHandler(frmCategory_LostFocus);
            // These are static events, so Dispose must remove them again.
            EntityItemEvents.UpdateEntityItem += new UpdateEntityItemEventHandler(CategoryEvents_UpdateCategory);
            EntityItemEvents.RemoveEntityItem += new RemoveEntityItemEventHandler(EntityItemEvents_RemoveEntityItem);
            LanguageService.LanguageChanged += LanguageService_OnLanguageChanged;
        }

        /// <summary>
        /// The two action keys let the module framework open this form for a new or an existing
        /// category.
        /// </summary>
        public override void RegisterHandlers()
        {
            base.RegisterHandlers();

            AddSupportedAction("Entity.CategoryDetail.SupportedKeys.LoadCategory", new ActionModuleHandler(LoadCategory));
            AddSupportedAction("Entity.CategoryDetail.SupportedKeys.NewCategory", new ActionModuleHandler(NewCategory));

            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.EntityNameChanged", new EventModuleHandler(OnEntityNameChanged));
        }

        #endregion

        #region Event(Supported Actions)

        /// <summary>
        /// Prepares an empty category in New mode. The parent comes from the opening entity: a
        /// category becomes the parent itself; a user, or any other type, puts the new category
        /// under the root. Any other type is also linked through BusinessEntities; for example,
        /// opening from a non-category, non-user entity gives ParentId set to the root id and one
        /// linked entity of that type and id. The args must be NewFormArgs, or the cast throws.
        /// </summary>
        private System.EventArgs NewCategory(object key, object sender, System.EventArgs e)
        {
            m_mode = Mode.New;

            NewFormArgs newFormArgs = (NewFormArgs)e;
            m_categoryLong = new CategoryLong();
            m_categoryLong.Category = new PELDEBEX.ServerCluster.Entity.Category();

            if (newFormArgs.ParentEntity.EntityType == PELDEBEX.ServerCluster.Common.EntityType.Category)
                m_categoryLong.Category.ParentId = newFormArgs.ParentEntity.Id;
            else if (newFormArgs.ParentEntity.EntityType == PELDEBEX.ServerCluster.Common.EntityType.User)
            {
                m_categoryLong.Category.ParentId = CategoryDB.GetCategoryRoot().CategoryId;
            }
            else
            {
                m_categoryLong.Category.ParentId = CategoryDB.GetCategoryRoot().CategoryId;
                m_categoryLong.BusinessEntities = new System.Collections.Generic.List<PELDEBEX.ServerCluster.Common.EntityBase>
                {
                    new PELDEBEX.ServerCluster.Common.EntityBase(newFormArgs.ParentEntity.EntityType, newFormArgs.ParentEntity.Id)
                };
            }
            
            // A new category is owned by the logged-in user, so the read-only check in
            // LoadCategory never applies to it.
            m_categoryLong.Category.OwnerId = Global.Global.LoginUserId;
            m_categoryLong.OwnerEntity = new EntityBase(EntityType.User, Global.Global.LoginUserId);

            m_imgCategory.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];

            SetFormTitle();

            m_ctrlSharing.newSharing(m_categoryLong);

            return null;
        }

        /// <summary>
        /// Reads the category named by the LoadFormArgs entity and fills the form. It returns
        /// EventArgs.Empty on success and null on a failed read; after a failure m_mode is already
        /// Load but m_categoryLong keeps its earlier value.
        /// </summary>
        private System.EventArgs LoadCategory(object key, object sender, System.EventArgs e)
        {
            m_mode = Mode.Load;

            LoadFormArgs loadFormArgs = (LoadFormArgs)e;

            Guid categoryId = loadFormArgs.Entity.Id;

            try
            {
                m_categoryLong = CategoryDB.Read(categoryId);
            }
            catch (Exception ex)
            {
                m_logger.Error("Failed to read a category item from database!", ex);
                string caption = LanguageService.GetString("Common.Dialog.17");
                PELDEBEXMessageBox.Show(ex.Message
                    , caption);

                return null;
            }

            LoadCategory(m_categoryLong);

            return System.EventArgs.Empty;
        }

        /// <summary>
        /// Shared by the initial load and by the reload after an external update; it fills all
        /// three tabs and refreshes the title.
        /// </summary>
        private void LoadCategory(CategoryLong categoryLong)
        {
            m_categoryLong = categoryLong;

            m_imgCategory.Image = Control32IconList.ImageList.Images[Control32IconList.CategoryRoot];
            
            m_ctrlName.loadName(categoryLong.Category);
            m_ctrlComment.LoadComment(categoryLong.Category.Comment);
            m_ctrlSharing.loadSharing(categoryLong);
            
            SetFormTitle();

            // Categories owned by someone else are shown read-only by disabling the three tab
            // controls; the buttons stay enabled. Nothing in this method enables them again.
            if (categoryLong.Category.OwnerId != Global.Global.LoginUserId) // Readonly
            {
                m_ctrlName.Enabled = false;
                m_ctrlComment.Enabled = false;
                m_ctrlSharing.Enabled = false;
            }
        }

        /// <summary>
        /// Matches the framework event signature but ignores its arguments; it rebuilds the title
        /// and header label from the current display name of the category entity type.
        /// </summary>
        private EventArgs OnEntityNameChanged(object key, object sender, EventArgs e)
        {
            SetFormTitle();

            m_lblTitle.Text = string.Format("Enter name and other information about this {0} here.", LibraryEntity.GetEntityName(PELDEBEX.ServerCluster.Common.EntityType.Category, true, false));

            return null;
        }

        #endregion

        #region Bussiness Logic

        /// <summary>
        /// Copies the tab contents into m_categoryLong, validates, writes, and rereads. It returns
        /// false and leaves the form open if the name is blank, if a sibling already uses the name,
        /// or if the write or reread throws; on success it clears the modified state.
        /// </summary>
        private Boolean SaveCategory()
        {
            m_ctrlName.getName(m_categoryLong.Category);
            m_ctrlComment.GetComment(m_categoryLong.Category);
            m_ctrlSharing.GetSharing(m_categoryLong);

            // A name made only of spaces counts as empty.
            if (m_categoryLong.Category.Name.Trim() == string.Empty)
            {
                PELDEBEXMessageBox.Show(this
                    , string.Format(LanguageService.GetString("Common.Message.31"), LibraryEntity.GetEntityName(EntityType.Category, true, false))
                    , LanguageService.GetString("Common.Message.32")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Warning);
                return false;
            }

            // Uniqueness is checked among categories with the same ParentId. A hit on the
            // category's own Id is allowed: renaming "Reports" to "Reports" finds its own Id and
            // passes, while a different sibling called "Reports" returns another Id and blocks the
            // save.
            Guid existingId = CategoryDB.GetCategoryId(m_categoryLong.Category.Name
                , m_categoryLong.Category.ParentId);
            if (existingId != Guid.Empty && existingId != m_categoryLong.Category.Id)
            {
                PELDEBEXMessageBox.Show(this
                    , string.Format(LanguageService.GetString("Message.Category.2"), m_categoryLong.Category.Name)
                    , LanguageService.GetString("Common.Message.1")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Warning);
                return false;
            }

            try
            {
                // Kept on top while the save runs and any dialogs it raises; the finally then
                // restores what "Always on top" says.
                this.TopMost = true;
                // The form itself is passed as the sender, and the external-update handler ignores
                // events whose sender is this form.
                if (m_mode == Mode.New)
                    CategoryDB.Insert(this, m_categoryLong);
                else if (m_mode == Mode.Load)
                    CategoryDB.Update(this, m_categoryLong);

                // Must read category from DB
                m_categoryLong = CategoryDB.Read(m_categoryLong.Category.Id);
            }
            catch (Exception ex)
            {
                // Returning false keeps the form open, so OK and the close prompt do not discard
                // the edits.
                m_logger.Error("Failed to update or insert an category item!", ex);
                string caption = LanguageService.GetString("Common.Dialog.7");
                PELDEBEXMessageBox.Show(ex.Message
                    , caption);

                return false;
            }
            finally
            {
                // Pending window messages are processed before TopMost is set back.
                Application.DoEvents();
                this.TopMost = m_chkTopMost.Checked;
            }

            // Cleared only after a successful write, so a later close does not prompt again.
            m_isModified = false;
            m_cmdApply.Enabled = false;

            SetFormTitle();

            return true;
        }

        #endregion

        #region Other Utility Function

        /// <summary>
        /// Reads the name straight from the name tab into a scratch Category, so the title follows
        /// unsaved typing. An empty name shows the untitled format with the entity type name;
        /// otherwise the name is used, for example "Reports" with the Modified format while there
        /// are unsaved edits.
        /// </summary>
        private void SetFormTitle()
        {
            // Name
            Category category = new Category();
            m_ctrlName.getName(category);
            string name = category.Name;
            // Title
            if (name == "")
            {
                if (m_isModified == true)
                    this.Text = string.Format(LanguageService.GetString("Common.Form.Detail.Title.Modified"), LibraryEntity.GetEntityName(EntityType.Category, true, true));
                else
                    this.Text = string.Format(LanguageService.GetString("Common.Form.Detail.Title.Untitled"), LibraryEntity.GetEntityName(EntityType.Category, true, true));
            }
            else
            {
                if (m_isModified == true)
                    this.Text = string.Format(LanguageService.GetString("Common.Form.Detail.Title.Modified"), name);
                else
                    this.Text = string.Format(LanguageService.GetString("Common.Form.Detail.Title"), name);                
            }
        }

        /// <summary>
        /// Only the name and comment tabs receive input focus; the sharing tab is left alone.
        /// </summary>
        private void FocusInput()
        {
            if (m_tclMain.SelectedTabPage == m_tpgName)
                m_ctrlName.focusInput();
            else if (m_tclMain.SelectedTabPage == m_tpgComment)
                m_ctrlComment.FocusInput();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox m_grpLine;
        private DevExpress.XtraEditors.LabelControl m_lblTitle;
        private System.Windows.Forms.PictureBox m_imgCategory;
        /// <summary>
        /// Tab pages are added to this control in InitControls, not in the designer code.
        /// </summary>
        private ctrlBaseTabControl m_tclMain;
        private XtraTabPage m_tpgName;
        private XtraTabPage m_tpgComment;
        private XtraTabPage m_tpgSharing;
        private DevExpress.XtraEditors.SimpleButton m_cmdApply;
        private DevExpress.XtraEditors.SimpleButton m_cmdCancel;
        private DevExpress.XtraEditors.SimpleButton m_cmdOK;
        private DevExpress.XtraEditors.CheckEdit m_chkTopMost;
        /// <summary>
        /// The three tab controls are created in InitControls, not in InitializeComponent.
        /// </summary>
        private ctrlName m_ctrlName;
        private ctrlComment m_ctrlComment;
        private ctrlSharing m_ctrlSharing;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCategory));
            this.m_grpLine = new System.Windows.Forms.GroupBox();
            this.m_lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.m_imgCategory = new System.Windows.Forms.PictureBox();
            this.m_tclMain = new PELDEBEX.Library.BaseTabControl.ctrlBaseTabControl();
            this.m_cmdApply = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdOK = new DevExpress.XtraEditors.SimpleButton();
            this.m_chkTopMost = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_imgCategory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_tclMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkTopMost.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grpLine
            // 
            this.m_grpLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpLine.Location = new System.Drawing.Point(14, 62);
            this.m_grpLine.Name = "m_grpLine";
            this.m_grpLine.Size = new System.Drawing.Size(468, 4);
            this.m_grpLine.TabIndex = 24;
            this.m_grpLine.TabStop = false;
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblTitle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_lblTitle.Location = new System.Drawing.Point(76, 22);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new System.Drawing.Size(403, 16);
            this.m_lblTitle.TabIndex = 22;
            this.m_lblTitle.Text = "Enter name and other information about this category here.";
            // 
            // m_imgCategory
            // 
            this.m_imgCategory.Location = new System.Drawing.Point(18, 13);
            this.m_imgCategory.Name = "m_imgCategory";
            this.m_imgCategory.Size = new System.Drawing.Size(38, 36);
            this.m_imgCategory.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_imgCategory.TabIndex = 23;
            this.m_imgCategory.TabStop = false;
            // 
            // m_tclMain
            // 
            this.m_tclMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tclMain.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
            this.m_tclMain.Location = new System.Drawing.Point(14, 90);
            this.m_tclMain.MultiLine = DevExpress.Utils.DefaultBoolean.True;
            this.m_tclMain.Name = "m_tclMain";
            this.m_tclMain.Size = new System.Drawing.Size(468, 273);
            this.m_tclMain.TabIndex = 35;
            this.m_tclMain.Images = PELDEBEX.Client.Icon.ControlIconList.ImageList;
            // 
            // m_cmdApply
            // 
            this.m_cmdApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdApply.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cmdApply.Location = new System.Drawing.Point(389, 366);
            this.m_cmdApply.Name = "m_cmdApply";
            this.m_cmdApply.Size = new System.Drawing.Size(90, 29);
            this.m_cmdApply.TabIndex = 41;
            this.m_cmdApply.Text = "&Apply";
            // 
            // m_cmdCancel
            // 
            this.m_cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cmdCancel.Location = new System.Drawing.Point(292, 366);
            this.m_cmdCancel.Name = "m_cmdCancel";
            this.m_cmdCancel.Size = new System.Drawing.Size(90, 29);
            this.m_cmdCancel.TabIndex = 40;
            this.m_cmdCancel.Text = "&Cancel";
            // 
            // m_cmdOK
            // 
            this.m_cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdOK.Location = new System.Drawing.Point(195, 366);
            this.m_cmdOK.Name = "m_cmdOK";
            this.m_cmdOK.Size = new System.Drawing.Size(90, 29);
            this.m_cmdOK.TabIndex = 39;
            this.m_cmdOK.Text = "&OK";
            // 
            // m_chkTopMost
            // 
            this.m_chkTopMost.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkTopMost.Location = new System.Drawing.Point(12, 374);
            this.m_chkTopMost.Name = "m_chkTopMost";
            this.m_chkTopMost.Properties.Caption = "Always on &top";
            this.m_chkTopMost.Size = new System.Drawing.Size(120, 21);
            this.m_chkTopMost.TabIndex = 43;
            // 
            // FrmCategory
            // 
            this.AcceptButton = this.m_cmdOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 16);
            this.CancelButton = this.m_cmdCancel;
            this.ClientSize = new System.Drawing.Size(494, 408);
            this.Controls.Add(this.m_chkTopMost);
            this.Controls.Add(this.m_cmdApply);
            this.Controls.Add(this.m_cmdCancel);
            this.Controls.Add(this.m_cmdOK);
            this.Controls.Add(this.m_tclMain);
            this.Controls.Add(this.m_grpLine);
            this.Controls.Add(this.m_lblTitle);
            this.Controls.Add(this.m_imgCategory);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCategory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Category Properties";
            ((System.ComponentModel.ISupportInitialize)(this.m_imgCategory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_tclMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_chkTopMost.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Events Handler

        /// <summary>
        /// OK saves only when modified and stays open if the save fails; otherwise it closes.
        /// Cancel just closes, leaving the unsaved-changes prompt to the Closing handler. Apply
        /// saves when modified and closes only after a successful save in New mode; in Load mode
        /// the form stays open.
        /// </summary>
        private void menu_Click(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the cursor on every path, including the early return
                // after a failed save.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                if (sender == m_cmdOK)
                {
                    if (m_isModified)
                    {
                        if (SaveCategory() == false)
                            return;
                    }

                    this.Close();
                }
                else if (sender == m_cmdCancel)
                {
                    this.Close();
                }
                else if (sender == m_cmdApply)
                {
                    if (m_isModified)
                    {
                        if ((SaveCategory()) && m_mode == Mode.New)
                            this.Close();
                    }
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Each activation moves focus back into the input on the current tab.
        /// </summary>
        private void frmCategory_Activated(object sender, EventArgs e)
        {
            FocusInput();
        }

        /// <summary>
        /// Switching tabs moves focus to that tab's input.
        /// </summary>
        private void m_tclMain_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            FocusInput();
        }

        /// <summary>
        /// When there are unsaved edits: Yes saves and cancels the close if the save fails, No
        /// closes and discards the edits, and Cancel keeps the form open.
        /// </summary>
        private void frmCategory_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_isModified)
            {
                DialogResult dr;
                dr = PELDEBEXMessageBox.Show(this
                    , string.Format(LanguageService.GetString("Common.Message.3"), LibraryEntity.GetEntityName(EntityType.Category, true, false))
                    , LanguageService.GetString("Common.Message.4")
                    , MessageBoxButtons.YesNoCancel
                    , MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    if (SaveCategory() == false)
                        e.Cancel = true;
                }
                else if (dr == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// TopMost follows the checkbox; SaveCategory also restores it from here after saving.
        /// </summary>
        private void m_chkTopMost_CheckedChanged(object sender, System.EventArgs e)
        {
            this.TopMost = m_chkTopMost.Checked;
        }

        /// <summary>
        /// Any change in any tab marks the form dirty, enables Apply and adds the modified marker
        /// to the title.
        /// </summary>
        private void content_Modified(object sender, System.EventArgs e)
        {
            m_isModified = true;
            m_cmdApply.Enabled = true;
            SetFormTitle();
        }

        /// <summary>
        /// Losing focus pulls focus back to the current tab's input.
        /// </summary>
        private void frmCategory_LostFocus(object sender, EventArgs e)
        {
            FocusInput();
        }

        /// <summary>
        /// If the current category is changed elsewhere,
        /// we shoud refresh the detail form(here).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="entityItem"></param>
        private void CategoryEvents_UpdateCategory(object sender, IEntityItem entityItem)
        {
            // The event can arrive on another thread, so it is marshalled to the UI thread with a
            // synchronous Invoke. The delegate is created once and reused.
            if (this.InvokeRequired)
            {
                if (m_updateCategory == null)
                    m_updateCategory = new UpdateEntityItemEventHandler(_CategoryEvents_UpdateCategory);
                this.Invoke(m_updateCategory, new object[] { sender, entityItem });
            }
            else
                _CategoryEvents_UpdateCategory(sender, entityItem);
        }

        /// <summary>
        /// Acts only on updates from other senders, for a category, while in Load mode, and for the
        /// same Id. It then rereads the category and refills the tabs, which replaces any unsaved
        /// edits in them; m_isModified is left unchanged. A failed read shows the error and keeps
        /// the current contents.
        /// </summary>
        private void _CategoryEvents_UpdateCategory(object sender, IEntityItem entityItem)
        {
            if (sender == this) // from me
                return;

            if (entityItem.EntityType != EntityType.Category)
                return;

            if (m_mode != Mode.Load)
                return;

            // not same category
            if (m_categoryLong.Category.Id != entityItem.Id)
            {
            }
            else
            {
                CategoryLong categoryLong;

                try
                {
                    categoryLong = m_server.CategoryDB.Read(entityItem.Id);
                }
                catch (Exception ex)
                {
                    m_logger.Error("Failed to read a category from database!", ex);
                    string caption = LanguageService.GetString("Common.Dialog.16");
                    PELDEBEXMessageBox.Show(ex.Message
                        , caption);
                    
                    return;
                }

                // set value
                LoadCategory(categoryLong);
            }
        }

        /// <summary>
        /// Close this form if the item has been removed from its parent item by others.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="entityItem"></param>
        /// <param name="parentItem"></param>
        private void EntityItemEvents_RemoveEntityItem(object sender, IEntityItem entityItem, IEntityItem parentItem)
        {
            // Same marshalling pattern as the update handler, with its own cached delegate.
            if (this.InvokeRequired)
            {
                if (m_removeLink == null)
                    m_removeLink = new RemoveEntityItemEventHandler(_EntityItemEvents_RemoveEntityItem);
                this.Invoke(m_removeLink, new object[] { sender, entityItem, parentItem });
            }
            else
                _EntityItemEvents_RemoveEntityItem(sender, entityItem, parentItem);
        }

        /// <summary>
        /// Closes the form only when the removed entity is the category loaded here; parentItem is
        /// not used.
        /// </summary>
        private void _EntityItemEvents_RemoveEntityItem(object sender, IEntityItem entityItem, IEntityItem parentItem)
        {
            if (m_mode != Mode.Load)
                return;

            if (entityItem.EntityType != EntityType.Category || entityItem.Id != m_categoryLong.Category.Id)
            {
                return;
            }
            else
            {
                // Cleared first so the Closing handler does not offer to save a category that no
                // longer exists.
                m_isModified = false;
                this.Close();
            }
        }

        /// <summary>
        /// Unlike the entity handlers, this one queues the update with BeginInvoke and does not
        /// wait for it.
        /// </summary>
        private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(ChangeUILanguage));
            else
                ChangeUILanguage();
        }

        /// <summary>
        /// Does nothing while the language service is disabled, so the English texts from the
        /// designer and InitControls remain.
        /// </summary>
        private void ChangeUILanguage()
        {
            if (!LanguageService.Enabled)
                return;

            m_lblTitle.Text = string.Format(LanguageService.GetString("Form.Entity.CategoryDetail.frmCategory.m_lblTitle"), LibraryEntity.GetEntityName(EntityType.Category, true, false));

            SetFormTitle();

            m_tpgName.Text = LanguageService.GetString("Common.Form.Detail.Name");
            m_tpgComment.Text = LanguageService.GetString("Common.Form.Detail.Comment");

            m_cmdApply.Text = LanguageService.GetString("Common.Button.Apply");
            m_cmdCancel.Text = LanguageService.GetString("Common.Button.Cancel");
            m_cmdOK.Text = LanguageService.GetString("Common.Button.Ok");
            m_chkTopMost.Properties.Caption = LanguageService.GetString("Common.CheckBox.TopMost");
        }

        #endregion
    }
}
