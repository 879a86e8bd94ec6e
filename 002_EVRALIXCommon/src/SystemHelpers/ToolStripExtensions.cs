/*
 * Unchecks every ToolStripButton whose Tag converts to a positive integer, either on one strip or
 * on each strip of a sequence. The sequence overload delegates to the single-strip overload for
 * each strip. Other item types are skipped.
 */
using System.Windows.Forms;

namespace EVRALIX.Common.SystemHelpers
{
    public static class ToolStripExtensions
    {
        public static void ResetCheckedButtons(this ToolStrip strip)
        {
            foreach (object toolstripitem in strip.Items)
            {
                ToolStripButton toolStripButton = toolstripitem as ToolStripButton;
                if (toolStripButton != null)
                {
                    // A null Tag converts to 0, so the button keeps its state. A non-numeric
                    // string Tag makes Convert throw.
                    int num = System.Convert.ToInt32(toolStripButton.Tag);

                    if (num > 0)
                    {
                        toolStripButton.Checked = false;
                    }
                }
            }
        }

        public static void ResetCheckedButtons(this System.Collections.Generic.IEnumerable<ToolStrip> strips)
        {
            foreach (ToolStrip strip in strips)
            {
                strip.ResetCheckedButtons();
            }
        }
    }
}
