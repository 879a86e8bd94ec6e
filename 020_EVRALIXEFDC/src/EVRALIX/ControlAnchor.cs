/*
 * Keeps a WinForms control at a fixed gap from the nearer edges of its parent's client area:
 * LocateAnchor records which vertical and horizontal edges are nearer and the gaps, and
 * AdjustAnchor places the control at those gaps again after the parent resizes. Both need the
 * control to have a parent; before LocateAnchor runs it anchors top-left at 10 pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    public class ControlAnchor
    {
        Control ctl;
        int m_vert_dist = 10;
        int m_horz_dist = 10;
        bool m_top_anchor = true;
        bool m_left_anchor = true;

        public ControlAnchor(Control obj)
        {
            ctl = obj;
        }

        public bool Visible
        {
            get
            {
                return ctl.Visible;
            }
        }

        public void LocateAnchor()
        {
            Rectangle rc = ctl.Parent.ClientRectangle;

            int rval = ctl.Top - rc.Top;            // Vertical distance relative to client rectangle top
            int lval = ctl.Left - rc.Left;          // Horizontal distance relative to client rectangle left
            int bval = rc.Right - ctl.Right;        // Horizontal distance relative to client rectangle right
            int tval = rc.Bottom - ctl.Bottom;      // Vertical distance relative to client rectangle bottom

            // Ties go to the bottom or right edge. Example: a 30-high control at 350 to 380 in a
            // 400-high area is 20 from the bottom, so at height 600 AdjustAnchor sets Top to 600 −
            // 30 − 20 = 550.
            m_top_anchor = (Math.Abs(rval) < Math.Abs(tval));
            m_left_anchor = (Math.Abs(lval) < Math.Abs(bval));
            m_vert_dist = m_top_anchor ? rval : tval;
            m_horz_dist = m_left_anchor ? lval : bval;
        }

        public void AdjustAnchor()
        {
            Rectangle rc = ctl.Parent.ClientRectangle;
            ctl.Top = m_top_anchor ? rc.Top + m_vert_dist : rc.Bottom - ctl.Height - m_vert_dist;
            ctl.Left = m_left_anchor ? rc.Left + m_horz_dist : rc.Right - ctl.Width - m_horz_dist;
        }
    }
}
