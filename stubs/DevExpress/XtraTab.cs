// Stand-in for DevExpress.XtraTab and DevExpress.Utils, which no registry here serves: the tab
// control is a Windows Forms TabControl, with only the members that the client calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public event TabPageChangedEventHandler SelectedPageChanged;

        public XtraTabPage SelectedTabPage
        {
            get { return (XtraTabPage)SelectedTab; }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public ImageList Images
        {
            get { return ImageList; }
            set { ImageList = value; }
        }

        /// <summary>
        /// Only stored here; DevExpress lays out tab headers by it.
        /// </summary>
        public DefaultBoolean HeaderAutoFill { get; set; }

        public DefaultBoolean MultiLine { get; set; }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // The event args are empty here; DevExpress passes the previous and the new page.
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class XtraTabPage : TabPage
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
    }
}
