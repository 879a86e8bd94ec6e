using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace EVRALIX
{
    /// <summary>
    /// Anchors a control based upon the distance of the
    /// control from the parent window.
    /// </summary>
    public class ControlAnchor
    {
        //Private Members
        //Forms control attributes
        /// <summary>
        /// The actual control we want to display
        /// </summary>
        private Control ctl;
        /// <summary>
        /// The distance from the bottom (or top)
        /// </summary>
        private int m_vert_dist = 10;
        /// <summary>
        /// The distance from the left (or  right)
        /// </summary>
        private int m_horz_dist = 10;
        /// <summary>
        /// True if the control is anchored at the top. False for the bottom.
        /// </summary>
        private bool m_top_anchor = true;
        /// <summary>
        /// True of the control is anchored on the left. False for the right.
        /// </summary>
        private bool m_left_anchor = true;

        /// <summary>
        /// Anchors the position of a control based upon 
        /// the nearest anchor.
        /// </summary>
        public void LocateAnchor()
        {
            //Retrieve client rect
            Rectangle rcParent = ctl.Parent.ClientRectangle;
            //Get distance from the parent's sides
            int nTopDist = ctl.Top - rcParent.Top;
            // Positive distances mean the control sits inside the parent's client area.
            int nLeftDist = ctl.Left - rcParent.Left;
            int nRightDist = rcParent.Right - ctl.Right;
            int nBottomDist = rcParent.Bottom - ctl.Bottom;
            //Determine if we need to anchor from a side
            m_top_anchor = (Math.Abs(nTopDist) < Math.Abs(nBottomDist));
            m_left_anchor = (Math.Abs(nLeftDist) < Math.Abs(nRightDist));
            //The anchor is distance from the current side
            m_vert_dist = (m_top_anchor) ? nTopDist : nBottomDist;
            m_horz_dist = (m_left_anchor) ? nLeftDist : nRightDist;
        }
        /// <summary>
        /// Adjusts the control's position relative to the
        /// anchor positions.
        /// </summary>
        public void AdjustAnchor()
        {
            //Get the client rect
            Rectangle rcParent = ctl.Parent.ClientRectangle;
            //Set the vertical position
            ctl.Top = (m_top_anchor) ? 
                (rcParent.Top + m_vert_dist) : 
                (rcParent.Bottom - ctl.Height - m_vert_dist);
            //Set the horizontal position
            ctl.Left = (m_left_anchor) ? 
                (rcParent.Left + m_horz_dist) : 
                (rcParent.Right - ctl.Width - m_horz_dist);
        }
        /// <summary>
        /// initializes a new instance of the class
        /// </summary>
        /// <param name="obj">The control to attach to</param>
        public ControlAnchor(Control obj)
        {
            // The control must have a parent before LocateAnchor or AdjustAnchor is called, or
            // they throw.
            ctl = obj;
        }
        /// <summary>
        /// Wraps the visibility of the control
        /// </summary>
        public bool Visible
        {
            get
            {
                return ctl.Visible;
            }
        }
    }
}
