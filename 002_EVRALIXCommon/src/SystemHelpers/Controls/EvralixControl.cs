/*
 * A base user control that the user can drag to move or resize inside its parent, and that records
 * which parent edges it sits nearest so it can be placed back against them. A drag is StartChange
 * on mouse down, which picks the mode and records the press point, then DoingChange on each move,
 * then EndChange, which resets the mode and calls LocateAnchor. These three are public handlers
 * that an owner or derived class must attach to mouse events. They share m_mode and m_last, and
 * AdjustAnchor reads the distances that LocateAnchor stores. The control also re-raises update,
 * key and cell-value events and supplies its own accessibility object.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;

namespace EVRALIX.Common.SystemHelpers.Controls
{
    public class EvralixControl : UserControl
    {
        #region Public Properties

        /// <summary>
        /// Width in pixels of the band along the right and bottom edges where a press resizes
        /// instead of moving. OnMouseMove and StartChange both test against it.
        /// </summary>
        protected int m_delta = 5;
        protected object m_source;
        protected object m_object;
        protected Label m_label;
        protected Button m_button;
        /// <summary>
        /// DoingChange also compares this with StretchMode.controlheight, where only the height
        /// follows the mouse.
        /// </summary>
        protected int m_mode; //0-none, 1-move, 2-resize
        /// <summary>
        /// When m_top_anchor is true this is the gap to the parent's top edge, otherwise the gap to
        /// its bottom edge. LocateAnchor writes it and AdjustAnchor reads it.
        /// </summary>
        protected int m_vert_dist = 10;  // Closest distance from anchor
        protected int m_horz_dist = 10;
        protected bool m_resizable = true; // True if resizable, false if only movable
        protected bool m_top_anchor;
        protected bool m_left_anchor;
        /// <summary>
        /// Mouse point of the last press, or of the last resize step.
        /// </summary>
        protected Point m_last;

        protected ContextMenuStrip m_menu;

        public object Source
        {
            get { return m_source; }
            set { m_source = value; }
        }

        public object Data
        {
            get { return m_object; }
            set { m_object = value; }
        }


        public Label Caption
        {
            get { return m_label; }
            set { m_label = value; }
        }


        public Button Button
        {
            get { return m_button; }
            set { m_button = value; }
        }


        public int ChangeMode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }


        // Events
        public virtual event EventHandler Update;
        /// <summary>
        /// A separate event raised only through OnKeyDown, not by the base control's own key
        /// handling.
        /// </summary>
        public virtual event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<DataGridViewCellEventArgs> ValueChanged;



        // Database variables
        protected int m_sourceid;
        protected int m_sourcetype;

        public int SourceID
        {
            get { return m_sourceid; }
        }


        public int SourceType
        {
            get { return m_sourcetype; }
        }


        public bool Resizable
        {
            get { return m_resizable; }
            set { m_resizable = value; }
        }

        #endregion Public Properties

        #region Constructor

        public EvralixControl()
        {
            //double buffering can be done using SetStyle
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            //set this style to enable new default painting mechanism
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        #endregion

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new EvralixControlAccessibleObject(this);
        }

        protected virtual AccessibleRole DefaultAccessibleRole => AccessibleRole.Pane;

        /// <summary>
        /// Invalidate runs only when there is a subscriber, so with no handlers the control is not
        /// repainted here.
        /// </summary>
        public virtual void OnUpdate(object sender, EventArgs e)
        {
            if (Update != null)
            {
                Update(sender, e);
                Invalidate();
            }
        }

        public virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(sender, e);
        }

        public virtual void OnValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1, so edits there are not forwarded.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (ValueChanged != null)
                ValueChanged(sender, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // With Height 100 and m_delta 5, any Y of 95 or more shows the vertical resize cursor.
            // The top and left bands of width m_delta show the move cursor.
            if ((e.Y >= (Height - m_delta) || (e.X >= (Width - m_delta))) && m_resizable)
            {
                Cursor = e.Y >= (Height - m_delta) ? Cursors.SizeNS : Cursors.SizeWE;
                if (MathHelpers.IsClose(e.Y, Height, m_delta) && MathHelpers.IsClose(e.X, Width, m_delta))
                    Cursor = Cursors.SizeNWSE;
            }
            else
            {
                if (e.Y > m_delta && e.X > m_delta)
                    Cursor = Cursors.Default;
                else
                    Cursor = Cursors.SizeAll;
            }
            base.OnMouseMove(e);
        }


        /// <summary>
        /// With anchor true, a control that has never called LocateAnchor uses the default fields
        /// (both anchors false, both gaps 10). It is therefore placed 10 pixels from the parent's
        /// bottom and right edges.
        /// </summary>
        public void AddToParent(Control parent, bool anchor = true)
        {
            parent.Controls.Add(this);
            Parent = parent;
            if (anchor)
                AdjustAnchor();
            Visible = true;
        }


        /// <summary>
        /// ydist2 holds the horizontal gap to the right edge and xdist2 the vertical gap to the
        /// bottom. Example: client 400x300, control at Left 20, Top 250, size 100x30. Top gap 250
        /// against bottom gap 20 gives a bottom anchor at 20. Left gap 20 against right gap 280
        /// gives a left anchor at 20.
        /// </summary>
        public void LocateAnchor()
        {
            int ydist, xdist, ydist2, xdist2;
            if (Parent == null)
            {
                ydist = Top;
                xdist = Left;
                ydist2 = Right;
                xdist2 = Bottom;
            }
            else
            {
                var rect = Parent.ClientRectangle;
                ydist = Top - rect.Top;
                xdist = Left - rect.Left;
                ydist2 = rect.Right - Right;
                xdist2 = rect.Bottom - Bottom;
            }

            m_top_anchor = Math.Abs(ydist) < Math.Abs(xdist2);
            m_left_anchor = Math.Abs(xdist) < Math.Abs(ydist2);
            m_vert_dist = m_top_anchor ? ydist : xdist2;
            m_horz_dist = m_left_anchor ? xdist : ydist2;
        }


        /// <summary>
        /// Parent must be set. The result depends on the anchor fields from LocateAnchor.
        /// </summary>
        public void AdjustAnchor()
        {
            var rect = Parent.ClientRectangle;

            if (rect.Height < 1 || rect.Width < 1) return; // Not viewable

            // Continuing the example, if the parent grows to height 500, Top becomes 500 - 30 - 20
            // = 450, keeping the 20 pixel bottom gap.
            Top = m_top_anchor ? (rect.Top + m_vert_dist) : (rect.Bottom - Height - m_vert_dist);
            Left = m_left_anchor ? (rect.Left + m_horz_dist) : (rect.Right - Width - m_horz_dist);
        }


        /// <summary>
        ///     Ensure that this control is currently within the parent,
        ///     otherwise relocate to top left corner of the parent
        /// </summary>
        public void AdjustLocation(Control parent)
        {
            var rect = parent.ClientRectangle;

            if (rect.Height < 1 || rect.Width < 1) return; // Not viewable

            // Each edge that lies outside is pulled back with a 4 pixel margin. Left and top are
            // checked first, so right and bottom win when both apply.
            if (Left < rect.Left) Left = rect.Left + 4;
            if (Top < rect.Top) Top = rect.Top + 4;

            if (Right > rect.Right)
                Left = rect.Right - Width - 4;
            if (Bottom > rect.Bottom)
                Top = rect.Bottom - Height - 4;
        }

        public void CenterLocation(Control parent)
        {
            // Uses the parent's full Width and Height, not its client rectangle. Integer division
            // rounds the offset down.
            var x = (parent.Width - Width) / 2;
            var y = (parent.Height - Height) / 2;
            Location = new Point(x, y);
        }


        /// <summary>
        /// Only Update subscribers are removed; KeyDown and ValueChanged keep theirs.
        /// </summary>
        public virtual void ClearHandler()
        {
            Update = null;
        }


        /// <summary>
        /// m_last is stored before the button check, so a right press still moves the reference
        /// point. A press in the edge band of a non-resizable control falls through to move mode.
        /// </summary>
        public virtual void StartChange(object sender, MouseEventArgs e)
        {
            m_last = e.Location;

            if (e.Button != MouseButtons.Left)
                return; // only the left button starts a change

            // Depending upon settings, change to move or resize
            if (e.Y >= (Height - m_delta) || (e.X >= (Width - m_delta)))
            {
                if (m_resizable)
                {
                    m_mode = 2;
                    return;
                }
            }

            m_mode = 1;
            Cursor = Cursors.SizeAll;
        }


        public virtual void DoingChange(object sender, MouseEventArgs e)
        {
            // In move mode m_last is not advanced. Mouse coordinates relative to the control stay
            // at the same grab offset once the control has shifted.
            if (m_mode == 1)
            {
                // shift the object
                var nx = Left + (e.X - m_last.X);
                var ny = Top + (e.Y - m_last.Y);
                // A step that would push the control fully outside the parent's bounds is dropped
                // entirely, not clamped.
                if (nx + Width > 0 && ny + Height > 0 && nx < Parent.Width && ny < Parent.Height)
                {
                    Left = nx;
                    Top = ny;
                }
            }
            else if (m_mode == 2)
            {
                // resize the object
                var nw = Width + e.X - m_last.X;
                var nh = Height + e.Y - m_last.Y;
                // Each axis is checked alone, so the size never drops below 100 by 50 through
                // dragging, while the other axis can still change.
                if (nw >= 100) Width = nw;
                if (nh >= 50) Height = nh;
                // The control's origin does not move while resizing, so the reference point must
                // follow the mouse to keep each step incremental.
                m_last = e.Location;
            }
            else if (m_mode == StretchMode.controlheight)
            {
                var nh = Height + e.Y - m_last.Y;
                if (nh >= 50) Height = nh;
                m_last = e.Location;
            }
        }


        public virtual void EndChange(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Default;
            m_mode = 0;
            // Recording the anchor here lets a later AdjustAnchor keep the spot the user dropped
            // the control at.
            LocateAnchor();
            Invalidate();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PropertiesControl
            // 
            Name = "PropertiesControl";
            Size = new Size(150, 100);
            ResumeLayout(false);
        }

        #region External Files I/O

        /// <summary>
        ///     Write all the values to a file
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="Prefix"></param>
        public virtual void WriteIniFile(StreamWriter fo, string Prefix)
        {
        }


        public virtual void WriteIniFile(IniFile fi, string Section, string Prefix)
        {
        }


        public virtual void ReadIniFile(IniFile fi, string Section, string Prefix)
        {
        }

        #endregion

        #region EvralixControlAccessibleObject

        /// <summary>
        /// Reports role, name and state for EvralixControl from its own properties.
        /// </summary>
        public class EvralixControlAccessibleObject : ControlAccessibleObject
        {
            private readonly EvralixControl _owner;

            public EvralixControlAccessibleObject(EvralixControl owner) : base(owner)
            {
                _owner = owner;
            }

            public override AccessibleRole Role
            {
                get
                {
                    // An explicitly set AccessibleRole wins. Otherwise DefaultAccessibleRole is
                    // used, which is Pane unless a subclass overrides it.
                    if (_owner.AccessibleRole != AccessibleRole.Default) return _owner.AccessibleRole;

                    return _owner.DefaultAccessibleRole;
                }
            }

            /// <summary>
            /// The name is chosen in this order: AccessibleName, then the Caption label's text,
            /// then the control's Name, then the base name.
            /// </summary>
            public override string Name
            {
                get
                {
                    // If the control was given a name, return that...
                    if (!string.IsNullOrEmpty(_owner.AccessibleName))
                        return _owner.AccessibleName;

                    // Else if the control is labeled we can return that information as part of the Name...
                    if (_owner.Caption != null && !string.IsNullOrEmpty(_owner.Caption.Text))
                        return _owner.Caption.Text;

                    // Else if the owner has a name just return that...
                    if (string.IsNullOrEmpty(_owner.Name))
                        return base.Name;

                    return _owner.Name;
                }
                set => base.Name = value;
            }

            public override AccessibleStates State
            {
                get
                {
                    var accState = base.State;

                    if (_owner.Resizable)
                        accState |= AccessibleStates.Sizeable;

                    // Moveable is reported only while a move or resize drag is in progress,
                    // whereas Sizeable follows Resizable at all times.
                    if (_owner.m_mode == 1 || _owner.m_mode == 2)
                        accState |= AccessibleStates.Moveable;


                    return accState;
                }
            }
        }

        #endregion
    }
}
