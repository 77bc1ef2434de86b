// Stand-in for DevExpress.XtraEditors.Controls, which no registry here serves: the list rows and
// the check event of CheckedListBoxControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class ListBoxItem
    {
        public ListBoxItem(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public class CheckedListBoxItem : ListBoxItem
    {
        public CheckedListBoxItem(object value, string description, CheckState checkState)
            : base(value)
        {
            Description = description;
            CheckState = checkState;
        }

        public string Description { get; }

        public CheckState CheckState { get; internal set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    /// <summary>
    /// Empty in this stub, unlike DevExpress, whose ItemCheckEventArgs gives the index and new
    /// state.
    /// </summary>
    public class ItemCheckEventArgs : System.EventArgs
    {
    }
}
