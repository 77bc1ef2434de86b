/*
 * A user control with a label and a multi-line memo for a category's comment. LoadComment fills
 * the memo without reporting an edit, typing in the memo raises Modified, and GetComment writes
 * the memo text into a Category. The constructor subscribes to the static
 * LanguageService.LanguageChanged event, and Dispose unsubscribes. On each change the label is
 * retranslated on the control's own thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Entity.CategoryDetail
{
	/// <summary>
	/// Summary description for ctrlComment.
	/// </summary>
	public class ctrlComment : DevExpress.XtraEditors.XtraUserControl
	{
		#region UI Conponent
		private DevExpress.XtraEditors.LabelControl m_lblComment;
		private DevExpress.XtraEditors.MemoEdit m_txtComment;
		#endregion
		#region Event
		public event EventHandler				Modified;
		#endregion

		/// <summary>
		/// True only while LoadComment sets the text, so TextChanged can tell a load from an edit.
		/// </summary>
		private bool m_isLoading = false;
		private System.ComponentModel.Container components = null;

		public ctrlComment()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These must run after InitializeComponent, because they use the controls it creates.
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
				// The static event holds a reference to this control, so without this it would
				// still call into the control after disposal.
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
			this.m_txtComment.Text = "";
			changeUILanguage();
		}

		private void initEvents()
		{
			this.m_txtComment.TextChanged        += new EventHandler(this.m_txtComment_TextChanged);
			LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageService_OnLanguageChanged);
		}
		#endregion
		#region Load & Get Data
		public void LoadComment(string comment)
		{
            // Setting Text raises TextChanged at once, inside this window, so Modified stays
            // silent.
            m_isLoading = true;
			this.m_txtComment.Text		= comment;
            m_isLoading = false;
		}

		public void GetComment(PELDEBEX.ServerCluster.Entity.Category category)
		{
			// The text is copied as typed, with no trimming, so blank lines and spaces are kept.
			category.Comment				= this.m_txtComment.Text;
		}
		#endregion
		#region UI Event Process
		public void FocusInput()
		{
			this.m_txtComment.Focus();
			this.m_txtComment.SelectionLength = 0;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_lblComment = new DevExpress.XtraEditors.LabelControl();
            this.m_txtComment = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtComment.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblComment
            // 
            this.m_lblComment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblComment.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.m_lblComment.Location = new System.Drawing.Point(24, 24);
            this.m_lblComment.Name = "m_lblComment";
            this.m_lblComment.Size = new System.Drawing.Size(388, 13);
            this.m_lblComment.TabIndex = 8;
            this.m_lblComment.Text = "Additional information:";
            // 
            // m_txtComment
            // 
            this.m_txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtComment.EditValue = "";
            this.m_txtComment.Location = new System.Drawing.Point(24, 43);
            this.m_txtComment.Name = "m_txtComment";
            this.m_txtComment.Size = new System.Drawing.Size(388, 160);
            this.m_txtComment.TabIndex = 19;
            // 
            // ctrlComment
            // 
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.Appearance.Options.UseFont = true;
            this.Controls.Add(this.m_txtComment);
            this.Controls.Add(this.m_lblComment);
            this.Name = "ctrlComment";
            this.Size = new System.Drawing.Size(464, 225);
            ((System.ComponentModel.ISupportInitialize)(this.m_txtComment.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#region Event Handler of Value CHanged
		private void m_txtComment_TextChanged(object sender, EventArgs e)
		{
			if (m_isLoading) return;
			// Subscribers receive this control as the sender and null, not EventArgs.Empty, as the
			// arguments.
			if (Modified != null) Modified(this, null);
		}
		#endregion

		#region Language Changed
		private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
		{
			// The event may be raised off the UI thread, so BeginInvoke queues the relabel on the
			// control's thread without blocking the caller.
			if (this.InvokeRequired)
				this.BeginInvoke(new changeUILanguageDlg(changeUILanguage));
			else
				this.changeUILanguage();
		}
		private delegate void changeUILanguageDlg();
		private void changeUILanguage()
		{
			// While the service is disabled, the label keeps its designer text "Additional
			// information:".
			if (!PELDEBEX.Client.Language.LanguageService.Enabled) return;
			this.m_lblComment.Text = PELDEBEX.Client.Language.LanguageService.GetString("Common.Label.Comment");
		}
		#endregion
	}
}
