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
	/// <summary>
	/// Editor panel for a category's comment. Loading through LoadComment does not raise Modified;
	/// only user edits do.
	/// </summary>
	public class CtrlComment : XtraUserControl
	{
		private LabelControl labelComment;

		private MemoEdit memoComment;

		private readonly Container components = null;

		private EventHandler modifiedHandler;

		private bool isLoading = false;

		/// <summary>
		/// The add and remove accessors retry the compare-exchange until no other thread has
		/// replaced the delegate in between, so concurrent subscriptions are not lost.
		/// </summary>
		public event EventHandler Modified
		{
			add
			{
				EventHandler eventHandler = modifiedHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(value: value2, location1: ref modifiedHandler, comparand: eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = modifiedHandler;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(value: value2, location1: ref modifiedHandler, comparand: eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		public CtrlComment()
		{
			// Startup runs before InitializeComponent because the resource strings used there are
			// read in that step.
			Startup.Bootstrapper.Initialize();
			InitializeComponent();
			InitializeControls();
			AttachEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribes from the static language event, which would otherwise keep this
				// control alive and call into a disposed control.
				PELDEBEX.Client.Language.LanguageService.LanguageChanged -= (PELDEBEX.Client.Language.LanguageChangedDlg)LanguageService_LanguageChanged;
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeControls()
		{
			((Control)memoComment).Text = "";
			ApplyLanguage();
		}

		private void AttachEvents()
		{
			((Control)memoComment).TextChanged += Comment_TextChanged;
			PELDEBEX.Client.Language.LanguageService.LanguageChanged += (PELDEBEX.Client.Language.LanguageChangedDlg)LanguageService_LanguageChanged;
		}

		/// <summary>
		/// Sets isLoading around the assignment so the TextChanged handler does not report this
		/// text as a user edit.
		/// </summary>
		public void LoadComment(string comment)
		{
			isLoading = true;
			((Control)memoComment).Text = comment;
			isLoading = false;
		}

		public void GetComment(Category category)
		{
			// Copies the text as it stands, without trimming, unlike the name panel.
			category.Comment = ((Control)memoComment).Text;
		}

		public void FocusInput()
		{
			((Control)memoComment).Focus();
			((TextEdit)memoComment).SelectionLength = 0;
		}

		private void InitializeComponent()
		{
			labelComment = new LabelControl();
			memoComment = new MemoEdit();
			((System.ComponentModel.ISupportInitialize)memoComment.Properties).BeginInit();
			((Control)this).SuspendLayout();
			((Control)labelComment).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelComment.AutoSizeMode = LabelAutoSizeMode.None;
			((Control)labelComment).Location = new Point(24, 24);
			((Control)labelComment).Name = Resources.Strings.IIrqw6aUab(0);
			((Control)labelComment).Size = new Size(388, 13);
			((Control)labelComment).TabIndex = 8;
			((Control)labelComment).Text = Resources.Strings.IIrqw6aUab(28);
			((Control)memoComment).Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			((BaseEdit)memoComment).EditValue = (object)"";
			((Control)memoComment).Location = new Point(24, 43);
			((Control)memoComment).Name = Resources.Strings.IIrqw6aUab(78);
			((Control)memoComment).Size = new Size(416, 160);
			((Control)memoComment).TabIndex = 19;
			((XtraUserControl)this).Appearance.Font = new Font(Resources.Strings.IIrqw6aUab(106), 8f);
			((XtraUserControl)this).Appearance.Options.UseFont = true;
			((Control)this).Controls.Add((Control)(object)memoComment);
			((Control)this).Controls.Add((Control)(object)labelComment);
			((Control)this).Name = Resources.Strings.IIrqw6aUab(122);
			((Control)this).Size = new Size(464, 225);
			((System.ComponentModel.ISupportInitialize)memoComment.Properties).EndInit();
			((Control)this).ResumeLayout(false);
		}

		/// <summary>
		/// Passes null as the event arguments, so subscribers must not rely on them.
		/// </summary>
		private void Comment_TextChanged(object sender, EventArgs e)
		{
			if (!isLoading)
			{
				modifiedHandler?.Invoke(this, null);
			}
		}

		private void LanguageService_LanguageChanged(object sender, string language)
		{
			// The language event can fire off the UI thread; BeginInvoke queues the relabel
			// without blocking the caller.
			if (((Control)this).InvokeRequired)
			{
				((Control)this).BeginInvoke((Delegate)(Action)ApplyLanguage);
			}
			else
			{
				ApplyLanguage();
			}
		}

		private void ApplyLanguage()
		{
			((Control)labelComment).Text = PELDEBEX.Client.Language.LanguageService.GetString(Resources.Strings.IIrqw6aUab(148));
		}
	}
}
