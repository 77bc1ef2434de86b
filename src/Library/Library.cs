/*
 * Thin helpers for the client: message boxes that pass their arguments unchanged to the Windows
 * Forms MessageBox, and the display name of an entity type, which only categories have.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.ServerCluster.Common;

namespace PELDEBEX.Library.FormLibrary
{
    public static class PELDEBEXMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// With an owner, the box is modal to that window rather than to whichever window is
        /// active.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}

namespace PELDEBEX.Library.ClientLibrary
{
    public static class Entity
    {
        /// <summary>
        /// The display name of the entity type: plural unless singular, lower-cased unless
        /// capitalised.
        /// </summary>
        public static string GetEntityName(EntityType entityType, bool singular, bool capitalised)
        {
            // Any other type, such as User, throws before a name is picked.
            if (entityType != EntityType.Category)
            {
                throw new ArgumentOutOfRangeException(nameof(entityType), entityType, "No display name is kept for this entity type.");
            }
            var name = singular ? PELDEBEX.Client.Config.EntityName.Category : PELDEBEX.Client.Config.EntityName.CategoryPlural;
            // For example, singular false and capitalised false give "categories"; ToLower follows
            // the current culture.
            return capitalised ? name : name.ToLower();
        }
    }
}

namespace PELDEBEX.Library.BaseTabControl
{
    /// <summary>
    /// The tab control of the client's forms.
    /// </summary>
    public class ctrlBaseTabControl : DevExpress.XtraTab.XtraTabControl
    {
    }
}
