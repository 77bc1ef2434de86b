/*
 * Hosts a labelled single-line text box that edits a Category's name and raises Modified when the
 * user changes it. LoadName fills the box with isLoading set, so that fill is not reported.
 * GetName writes the trimmed text back, and the label text follows the language service.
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
	public class CtrlName : XtraUserControl
	{
		private Container components = null;

		private LabelControl labelName;

		private TextEdit textName;

		private EventHandler modifiedHandler;

		private bool isLoading = false;

		public event EventHandler Modified
		{
			add
			{
				EventHandler current = modifiedHandler;
				EventHandler expected;
				do
				{
					expected = current;
					EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
					// CompareExchange stores the combined list only if no other thread changed the
					// field since it was read; otherwise the loop retries with the newer value.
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
					EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
					current = System.Threading.Interlocked.CompareExchange(ref modifiedHandler, remaining, expected);
				}
				while ((object)current != expected);
			}
		}

		public CtrlName()
		{
			Startup.Bootstrapper.Initialize();
			InitializeComponent();
			// Runs before AttachEvents, so clearing the box here does not raise Modified;
			// ApplyLanguage then replaces the label text set in InitializeComponent.
			InitializeControls();
			AttachEvents();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhooks the static language event before disposal so the service stops calling
				// into this control.
				PELDEBEX.Client.Language.LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeControls()
		{
			textName.Text = "";
			ApplyLanguage();
		}

		private void AttachEvents()
		{
			textName.TextChanged += Name_TextChanged;
			PELDEBEX.Client.Language.LanguageService.LanguageChanged += LanguageService_LanguageChanged;
		}

		public void LoadName(Category category)
		{
			isLoading = true;
			textName.Text = category.Name;
			// Re-enables the box on every load, whatever its earlier state.
			textName.Enabled = true;
			isLoading = false;
		}

		public void GetName(Category category)
		{
			// Surrounding whitespace is dropped, so " A " is stored as "A", and an all-space entry
			// becomes empty; CtrlComment.GetComment does not trim.
			category.Name = textName.Text.Trim();
		}

		public void FocusInput()
		{
			textName.Focus();
			textName.SelectionLength = 0;
		}

		private void InitializeComponent()
		{
			labelName = new LabelControl();
			textName = new TextEdit();
			((System.ComponentModel.ISupportInitialize)textName.Properties).BeginInit();
			SuspendLayout();
			labelName.AutoSizeMode = LabelAutoSizeMode.None;
			labelName.Location = new Point(24, 24);
			labelName.Name = Resources.Strings.IIrqw6aUab(192);
			labelName.Size = new Size(69, 13);
			labelName.TabIndex = 0;
			labelName.Text = Resources.Strings.IIrqw6aUab(230);
			textName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			textName.EditValue = "";
			textName.Location = new Point(109, 21);
			textName.Name = Resources.Strings.IIrqw6aUab(244);
			textName.Size = new Size(230, 20);
			textName.TabIndex = 8;
			Controls.Add(textName);
			Controls.Add(labelName);
			Name = Resources.Strings.IIrqw6aUab(282);
			Size = new Size(464, 225);
			((System.ComponentModel.ISupportInitialize)textName.Properties).EndInit();
			ResumeLayout(false);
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
			if (InvokeRequired)
			{
				// BeginInvoke runs the relabel on the control's own thread when the event comes
				// from another thread.
				BeginInvoke((Action)ApplyLanguage);
			}
			else
			{
				ApplyLanguage();
			}
		}

		private void ApplyLanguage()
		{
			labelName.Text = PELDEBEX.Client.Language.LanguageService.GetString(Resources.Strings.IIrqw6aUab(302));
		}
	}
}
