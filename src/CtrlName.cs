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
	/// Editor panel for a category's name. Loading through LoadName does not raise Modified; only
	/// user edits do.
	/// </summary>
	public class CtrlName : XtraUserControl
	{
		private Container components = null;

		private LabelControl labelName;

		private TextEdit textName;

		private EventHandler modifiedHandler;

		private bool isLoading = false;

		/// <summary>
		/// Lock-free subscription: the compare-exchange is retried until it wins, so racing add or
		/// remove calls do not drop handlers.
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

		public CtrlName()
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
				// The static event holds a reference to this control, so it must be detached here
				// or the control is never collected.
				PELDEBEX.Client.Language.LanguageService.LanguageChanged -= (PELDEBEX.Client.Language.LanguageChangedDlg)LanguageService_LanguageChanged;
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeControls()
		{
			((Control)textName).Text = "";
			ApplyLanguage();
		}

		private void AttachEvents()
		{
			((Control)textName).TextChanged += Name_TextChanged;
			PELDEBEX.Client.Language.LanguageService.LanguageChanged += (PELDEBEX.Client.Language.LanguageChangedDlg)LanguageService_LanguageChanged;
		}

		/// <summary>
		/// isLoading suppresses Modified for the programmatic assignment. The name field is
		/// re-enabled on every load.
		/// </summary>
		public void LoadName(Category category)
		{
			isLoading = true;
			((Control)textName).Text = category.Name;
			((Control)textName).Enabled = true;
			isLoading = false;
		}

		public void GetName(Category category)
		{
			// Leading and trailing spaces are trimmed, so "  Books " is stored as "Books".
			category.Name = ((Control)textName).Text.Trim();
		}

		public void FocusInput()
		{
			((Control)textName).Focus();
			((TextEdit)textName).SelectionLength = 0;
		}

		private void InitializeComponent()
		{
			labelName = new LabelControl();
			textName = new TextEdit();
			((System.ComponentModel.ISupportInitialize)textName.Properties).BeginInit();
			((Control)this).SuspendLayout();
			labelName.AutoSizeMode = LabelAutoSizeMode.None;
			((Control)labelName).Location = new Point(24, 24);
			((Control)labelName).Name = Resources.Strings.IIrqw6aUab(192);
			((Control)labelName).Size = new Size(69, 13);
			((Control)labelName).TabIndex = 0;
			((Control)labelName).Text = Resources.Strings.IIrqw6aUab(230);
			((Control)textName).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			((BaseEdit)textName).EditValue = (object)"";
			((Control)textName).Location = new Point(109, 21);
			((Control)textName).Name = Resources.Strings.IIrqw6aUab(244);
			((Control)textName).Size = new Size(230, 20);
			((Control)textName).TabIndex = 8;
			((Control)this).Controls.Add((Control)(object)textName);
			((Control)this).Controls.Add((Control)(object)labelName);
			((Control)this).Name = Resources.Strings.IIrqw6aUab(282);
			((Control)this).Size = new Size(464, 225);
			((System.ComponentModel.ISupportInitialize)textName.Properties).EndInit();
			((Control)this).ResumeLayout(false);
		}

		private void Name_TextChanged(object sender, EventArgs e)
		{
			if (!isLoading)
			{
				modifiedHandler?.Invoke(this, null);
			}
		}

		private void LanguageService_LanguageChanged(object sender, string language)
		{
			// Marshals to the UI thread when needed, because labels may only be changed on the
			// thread that created them.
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
			((Control)labelName).Text = PELDEBEX.Client.Language.LanguageService.GetString(Resources.Strings.IIrqw6aUab(302));
		}
	}
}
