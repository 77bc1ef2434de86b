/*
 * A user control with a label and a single-line text box for a category's name. loadName fills the
 * box without raising Modified, typing raises Modified, and getName writes the trimmed text back
 * into a Category. The control subscribes to the static LanguageService.LanguageChanged event in
 * its constructor and unsubscribes in Dispose. It retranslates the label on the control's thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Entity.CategoryDetail
{
	/// <summary>
	/// Summary description for ctrlName.
	/// </summary>
	public class ctrlName : DevExpress.XtraEditors.XtraUserControl
	{
		#region UI Component
		private DevExpress.XtraEditors.LabelControl m_lblCategoryName;
		private DevExpress.XtraEditors.TextEdit		m_txtCategoryName;
		#endregion
		#region Event
		public event EventHandler Modified;
		#endregion
		/// <summary>
		/// Starts false by default, and is true only while loadName sets the text, so that change
		/// is not reported as a user edit.
		/// </summary>
		private bool m_isLoading;
		private System.ComponentModel.Container components = null;

		public ctrlName()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.initControls();
			this.initEvents();
		}
		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removes this control from the static event, which would otherwise keep calling
				// it after disposal.
				PELDEBEX.Client.Language.LanguageService.LanguageChanged -= new PELDEBEX.Client.Language.LanguageChangedDlg(LanguageService_OnLanguageChanged);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Init Control & Events

		private void initControls()
		{
			this.m_txtCategoryName.Text = "";
			changeUILanguage();
		}

		private void initEvents()
		{
			this.m_txtCategoryName.TextChanged += new EventHandler(this.name_TextChanged);
			LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageService_OnLanguageChanged);
		}
		#endregion
		#region Load & Get Data
		/// <summary>
		/// Each load also enables the text box, whatever its earlier state.
		/// </summary>
		public void loadName(PELDEBEX.ServerCluster.Entity.Category category)
		{
            m_isLoading = true;
			this.m_txtCategoryName.Text = category.Name;
			this.m_txtCategoryName.Enabled = true;
            m_isLoading = false;

		}

		public void getName(PELDEBEX.ServerCluster.Entity.Category category)
		{
			// Leading and trailing spaces are dropped, so "  Books " is stored as "Books", and an
			// all-space entry becomes "".
			category.Name = this.m_txtCategoryName.Text.Trim();
		}
		#endregion
		#region UI Event Process
		public void focusInput()
		{
			this.m_txtCategoryName.Focus();
			this.m_txtCategoryName.SelectionLength = 0;

		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_lblCategoryName = new DevExpress.XtraEditors.LabelControl();
            this.m_txtCategoryName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtCategoryName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblCategoryName
            // 
            this.m_lblCategoryName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_lblCategoryName.Location = new System.Drawing.Point(24, 24);
            this.m_lblCategoryName.Name = "m_lblCategoryName";
            this.m_lblCategoryName.Size = new System.Drawing.Size(69, 13);
            this.m_lblCategoryName.TabIndex = 0;
            this.m_lblCategoryName.Text = "Name:";
            // 
            // m_txtCategoryName
            // 
            this.m_txtCategoryName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtCategoryName.EditValue = "";
            this.m_txtCategoryName.Location = new System.Drawing.Point(109, 21);
            this.m_txtCategoryName.Name = "m_txtCategoryName";
            this.m_txtCategoryName.Size = new System.Drawing.Size(230, 20);
            this.m_txtCategoryName.TabIndex = 8;
            // 
            // ctrlName
            // 
            this.Controls.Add(this.m_txtCategoryName);
            this.Controls.Add(this.m_lblCategoryName);
            this.Name = "ctrlName";
            this.Size = new System.Drawing.Size(464, 225);
            ((System.ComponentModel.ISupportInitialize)(this.m_txtCategoryName.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion	

		#region Event Handler of Value CHanged
		private void name_TextChanged(object sender, EventArgs e)
		{
			if (m_isLoading) return;
			// Raised for every keystroke that changes the text, with null as the arguments.
			if (Modified != null) Modified(this, null);
		}
		#endregion

		#region Language Changed
		private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
		{
			// BeginInvoke moves a call from another thread onto the UI thread without waiting for
			// it.
			if (this.InvokeRequired)
				this.BeginInvoke(new changeUILanguageDlg(changeUILanguage));
			else
				this.changeUILanguage();
		}
		private delegate void changeUILanguageDlg();
		private void changeUILanguage()
		{
			// Unlike the comment control, this does not check LanguageService.Enabled, so it
			// always asks the service for the string.
			this.m_lblCategoryName.Text = PELDEBEX.Client.Language.LanguageService.GetString("Common.Label.Name");
		}
		#endregion
	}
}
