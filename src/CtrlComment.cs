/*
 * Hosts a labelled multi-line memo that edits a Category's comment and raises Modified when the
 * user changes it. The constructor clears the memo and localises the label before it hooks any
 * events, so that first clear raises no Modified. LoadComment sets the text with isLoading on, so
 * a programmatic fill is not reported. GetComment writes the memo text back unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity
{
	public class CtrlComment : XtraUserControl
	{
		private LabelControl labelComment;

		private MemoEdit memoComment;

		private readonly Container components = null;

		private EventHandler modifiedHandler;

		private bool isLoading = false;

		public event EventHandler Modified
		{
			add
			{
				// Lock-free subscribe: combine with the snapshot and store the result only if the
				// field still holds that snapshot; if another thread changed it meanwhile, retry
				// against the value CompareExchange returned.
				EventHandler current = modifiedHandler;
				EventHandler expected;
				do
				{
					expected = current;
					EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref modifiedHandler, combined, expected);
				}
				while ((object)current != expected);
			}
			remove
			{
				EventHandler current = modifiedHandler;
				EventHandler expected;
				do
				{
					expected = current;
					// Delegate.Remove returns the list unchanged when the handler is not in it, so
					// removing an unknown handler does nothing.
					EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref modifiedHandler, remaining, expected);
				}
				while ((object)current != expected);
			}
		}

		public CtrlComment()
		{
			Startup.Bootstrapper.Initialize();
			InitializeComponent();
			InitializeControls();
			AttachEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The language event is static and holds a reference to this control, so unhooking
				// it here keeps the service from calling into a disposed control.
				PELDEBEX.Client.Language.LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeControls()
		{
			memoComment.Text = "";
			ApplyLanguage();
		}

		private void AttachEvents()
		{
			memoComment.TextChanged += Comment_TextChanged;
			PELDEBEX.Client.Language.LanguageService.LanguageChanged += LanguageService_LanguageChanged;
		}

		public void LoadComment(string comment)
		{
			// The flag stays set only while the text is assigned, so later typing is reported
			// again.
			isLoading = true;
			memoComment.Text = comment;
			isLoading = false;
		}

		public void GetComment(Category category)
		{
			category.Comment = memoComment.Text;
		}

		public void FocusInput()
		{
			memoComment.Focus();
			memoComment.SelectionLength = 0;
		}

		private void InitializeComponent()
		{
			labelComment = new LabelControl();
			memoComment = new MemoEdit();
			((System.ComponentModel.ISupportInitialize)memoComment.Properties).BeginInit();
			SuspendLayout();
			labelComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelComment.AutoSizeMode = LabelAutoSizeMode.None;
			labelComment.Location = new Point(24, 24);
			labelComment.Name = Resources.Strings.IIrqw6aUab(0);
			labelComment.Size = new Size(388, 13);
			labelComment.TabIndex = 8;
			labelComment.Text = Resources.Strings.IIrqw6aUab(28);
			memoComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			memoComment.EditValue = "";
			memoComment.Location = new Point(24, 43);
			memoComment.Name = Resources.Strings.IIrqw6aUab(78);
			memoComment.Size = new Size(416, 160);
			memoComment.TabIndex = 19;
			Appearance.Font = new Font(Resources.Strings.IIrqw6aUab(106), 8f);
			Appearance.Options.UseFont = true;
			Controls.Add(memoComment);
			Controls.Add(labelComment);
			Name = Resources.Strings.IIrqw6aUab(122);
			Size = new Size(464, 225);
			((System.ComponentModel.ISupportInitialize)memoComment.Properties).EndInit();
			ResumeLayout(false);
		}

		private void Comment_TextChanged(object sender, EventArgs e)
		{
			if (!isLoading)
			{
				modifiedHandler?.Invoke(this, null);
			}
		}

		private void LanguageService_LanguageChanged(object sender, string language)
		{
			// The language event may arrive on a non-UI thread; BeginInvoke queues ApplyLanguage
			// onto the control's thread without waiting.
			if (InvokeRequired)
			{
				BeginInvoke((Action)ApplyLanguage);
			}
			else
			{
				ApplyLanguage();
			}
		}

		private void ApplyLanguage()
		{
			labelComment.Text = PELDEBEX.Client.Language.LanguageService.GetString(Resources.Strings.IIrqw6aUab(148));
		}
	}
}
