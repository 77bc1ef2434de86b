// Stand-in for DevExpress.XtraEditors, which no registry here serves. Each control is a thin
// subclass of the Windows Forms control that does the same work, with only the members that the
// client calls.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode
    {
        None,
        Vertical,
    }

    /// <summary>
    /// The look of a control; its Font is the control's own.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control _owner;

        internal AppearanceObject(Control owner)
        {
            _owner = owner;
        }

        public Font Font
        {
            get { return _owner.Font; }
            set { _owner.Font = value; }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        /// <summary>
        /// Ignored in this stub: setting Font changes the control at once, unlike DevExpress, where
        /// the appearance font takes effect only when UseFont is true.
        /// </summary>
        public bool UseFont { get; set; }
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; }
    }

    /// <summary>
    /// Sized to its text, so that no line is cut off.
    /// </summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// Stored but ignored in this stub, where the label always grows to fit its text, unlike
        /// DevExpress, where Vertical wraps words to the width and grows only in height.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode { get; set; }
    }

    /// <summary>
    /// The settings object of an editor, initialised by the designer code.
    /// </summary>
    public class EditProperties : ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BaseEdit : TextBox
    {
        public object EditValue
        {
            get { return Text; }
            set { Text = value?.ToString(); }
        }
    }

    public class TextEdit : BaseEdit
    {
        public EditProperties Properties { get; } = new EditProperties();
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    public class CheckEditProperties : EditProperties
    {
        private readonly CheckEdit _owner;

        internal CheckEditProperties(CheckEdit owner)
        {
            _owner = owner;
        }

        public string Caption
        {
            get { return _owner.Text; }
            set { _owner.Text = value; }
        }

        public bool AutoWidth { get; set; }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new CheckEditProperties(this);
        }

        public CheckEditProperties Properties { get; }
    }

    public class SimpleButton : Button
    {
        /// <summary>
        /// Ignored in this stub: the button still takes focus, unlike DevExpress, where false keeps
        /// it from taking focus.
        /// </summary>
        public bool AllowFocus { get; set; }
    }

    /// <summary>
    /// A checked list of CheckedListBoxItem rows, shown by their descriptions.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        public CheckedListBoxControl()
        {
            Items = new CheckedListBoxItemCollection(base.Items);
        }

        public new CheckedListBoxItemCollection Items { get; }

        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        public SortOrder SortOrder
        {
            get { return Sorted ? SortOrder.Ascending : SortOrder.None; }
            // Descending turns sorting off in this stub, unlike DevExpress, which sorts the items
            // downwards.
            set { Sorted = value == SortOrder.Ascending; }
        }

        public void CheckAll()
        {
            SetAllItems(CheckState.Checked);
        }

        public void UnCheckAll()
        {
            SetAllItems(CheckState.Unchecked);
        }

        private void SetAllItems(CheckState checkState)
        {
            for (var index = 0; index < base.Items.Count; index++)
            {
                SetItemCheckState(index, checkState);
            }
        }

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            ((CheckedListBoxItem)base.Items[ice.Index]).CheckState = ice.NewValue;
            ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class CheckedListBoxItemCollection : IEnumerable<CheckedListBoxItem>
    {
        private readonly CheckedListBox.ObjectCollection _items;

        internal CheckedListBoxItemCollection(CheckedListBox.ObjectCollection items)
        {
            _items = items;
        }

        /// <summary>
        /// Every row can be ticked; enabled is taken for the callers' sake only.
        /// </summary>
        public void Add(object value, string description, CheckState checkState, bool enabled)
        {
            Add(new CheckedListBoxItem(value, description, checkState));
        }

        public void AddRange(CheckedListBoxItem[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        private void Add(CheckedListBoxItem item)
        {
            _items.Add(item, item.CheckState);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator<CheckedListBoxItem> GetEnumerator()
        {
            return _items.Cast<CheckedListBoxItem>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
