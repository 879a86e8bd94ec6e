using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.Common
{
    /// <summary>Small helpers for controls the settings forms share.</summary>
    public static class ControlsHelper
    {
        /// <summary>Shows a font in a text box: the box's own text is drawn in that font.</summary>
        public static void GetTextboxFont(TextBox txt, Font font)
        {
            if (txt == null || font == null) return;
            txt.Font = font;
        }

        /// <summary>The MDI children of a form, topmost first.</summary>
        public static List<Form> GetChildrenSortedByZOrder(Form parent)
        {
            var children = parent.MdiChildren.ToList();
            Control client = parent.Controls.OfType<MdiClient>().FirstOrDefault();
            if (client != null)
                children = children.OrderBy(f => client.Controls.GetChildIndex(f, false)).ToList();
            return children;
        }
    }
}
