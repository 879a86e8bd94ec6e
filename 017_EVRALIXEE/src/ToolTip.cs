/*
 * Subclasses the WinForms tooltip so that a control's tip is shown again each time the mouse
 * enters that control.
 */
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    // For the use of tooltips by the entire form
    public class ToolTip : System.Windows.Forms.ToolTip
    {
        public ToolTip()
        {

        }
        public ToolTip(System.ComponentModel.IContainer components) : base(components)
        {

        }

        public new void SetToolTip(Control ctl, string caption)
        {
            // Unhooking first stops repeated calls from stacking handlers on the same control;
            // removing a handler that was never attached does nothing.
            ctl.MouseEnter -= new EventHandler(toolTip_MouseEnter);
            base.SetToolTip(ctl, caption);

            if (caption != string.Empty)
                ctl.MouseEnter += new EventHandler(toolTip_MouseEnter);
        }

        /// <summary>
        /// Setting Active false and then true again resets the tooltip for each new hover over the
        /// control.
        /// </summary>
        private void toolTip_MouseEnter(object sender, EventArgs e)
        {
            Active = false;
            Active = true;
        }
    }
}
