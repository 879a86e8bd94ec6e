/*
 * Draws and drives a custom-painted scrollbar whose value lies between Minimum and Maximum. Mouse
 * clicks, drags, the wheel, the keyboard and the auto-repeat timer all turn input into a proposed
 * value and pass it through DoScroll, which clamps it, stores it through SetValueCore (raising
 * ValueChanged) and then raises Scroll, letting handlers overwrite NewValue. The arrow, track and
 * thumb rectangles are computed fresh from the current size and value on every access, so painting
 * and hit testing use the same layout. Hover and press state in m_hotPart, m_pressedPart and
 * m_dragging is written by the input handlers and read by OnPaint to choose colors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace EVRALIX.Controls
{
    /// <summary>
    /// A flat scrollbar: square edges, thin outline and configurable track,
    /// thumb and arrow colors - a modern replacement for the sunken chiseled
    /// look of the standard ScrollBar.
    /// </summary>
    [DefaultEvent("Scroll")]  // designer default-event (shows Scroll event in the Events tab)
    [DefaultProperty("Value")]
    public class FlatScrollBar : Control
    {
        private enum ArrowDir { Left, Right, Up, Down }
        /// <summary>
        /// DecTrack and IncTrack are the track areas before and after the thumb; HitTest chooses
        /// between them by comparing the point with the thumb's leading edge.
        /// </summary>
        private enum Part { None, DecArrow, IncArrow, DecTrack, IncTrack, Thumb }

        private int m_maximum = 100;
        private int m_minimum = 0;
        private int m_largeChange = 10;
        private int m_smallChange = 1;
        private int m_value = 0;
        private Orientation m_orientation = Orientation.Horizontal;

        private Color m_trackColor      = Color.FromArgb(230, 232, 235);
        private Color m_borderColor     = Color.FromArgb(188, 192, 198);
        private Color m_thumbColor      = Color.FromArgb(170, 181, 196);
        private Color m_thumbHotColor   = Color.FromArgb(128, 165, 208);
        private Color m_thumbPressedColor = Color.FromArgb(101, 143, 194);
        private Color m_arrowColor      = Color.FromArgb(108, 113, 121);
        private Color m_disabledColor   = Color.FromArgb(206, 208, 212);
        private Color m_highlightColor  = Color.FromArgb(250, 251, 252);

        /// <summary>
        /// ThumbLength applies this after capping the proportional length at the track length, so
        /// the thumb is at least 16 pixels even when the track itself is shorter.
        /// </summary>
        private const int MinThumbSize = 16;
        private Part m_hotPart = Part.None;
        /// <summary>
        /// Remembered from mouse down until mouse up; the repeat timer reads it to know which
        /// action to repeat, and painting reads it for the pressed colors.
        /// </summary>
        private Part m_pressedPart = Part.None;
        private bool m_dragging = false;
        /// <summary>
        /// Distance from the thumb's leading edge to the point where the drag began, so MoveThumbTo
        /// keeps the thumb under the same spot of the cursor instead of snapping its edge to the
        /// pointer.
        /// </summary>
        private int m_dragOffset = 0;
        /// <summary>
        /// Drives auto-repeat while an arrow or track area is held: StartRepeat arms it with a 300
        /// ms first delay, the first tick drops it to 60 ms, and OnMouseUp stops it.
        /// </summary>
        private readonly Timer m_repeatTimer;

        public FlatScrollBar()
        {
            // All rectangles depend on the control's size, so ResizeRedraw repaints on resize;
            // double buffering with painting in WM_PAINT avoids flicker, and Selectable with
            // TabStop lets the bar take focus for keyboard scrolling.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable, true);
            TabStop = true;

            m_repeatTimer = new Timer();
            m_repeatTimer.Interval = 300;
            m_repeatTimer.Tick += RepeatTimer_Tick;
        }

        #region Events

        [Category("Action")]
        [Description("Occurs when the scroll box is moved through user interaction.")]
        public event ScrollEventHandler Scroll;

        [Category("Property Changed")]
        [Description("Occurs when the Value property changes, either programmatically or by the user.")]
        public event EventHandler ValueChanged;

        #endregion

        #region Properties

        [DefaultValue(Orientation.Horizontal)]
        [Category("Behavior")]
        public Orientation Orientation
        {
            get { return m_orientation; }
            set
            {
                if (m_orientation == value) return;
                m_orientation = value;
                Invalidate();
            }
        }

        [DefaultValue(0)]
        [Category("Behavior")]
        public int Minimum
        {
            get { return m_minimum; }
            set
            {
                if (m_minimum == value) return;
                m_minimum = value;
                // Raising Minimum above Maximum drags Maximum along (Minimum 150 with Maximum 100
                // gives Maximum 150), and the current value is re-clamped to the new range,
                // raising ValueChanged only if it moved.
                if (m_maximum < m_minimum) m_maximum = m_minimum;   // keep Min <= Max
                SetValueCore(ClampValue(m_value), true);
                Invalidate();
            }
        }

        [DefaultValue(100)]
        [Category("Behavior")]
        public int Maximum
        {
            get { return m_maximum; }
            set
            {
                if (m_maximum == value) return;
                m_maximum = value;
                // Mirror of the Minimum setter: lowering Maximum below Minimum pulls Minimum down
                // so the range never inverts.
                if (m_minimum > m_maximum) m_minimum = m_maximum;   // keep Min <= Max
                SetValueCore(ClampValue(m_value), true);
                Invalidate();
            }
        }

        [DefaultValue(0)]
        [Category("Behavior")]
        public int Value
        {
            get { return m_value; }
            // Out-of-range values are clamped rather than rejected; setting Value raises
            // ValueChanged but never Scroll, which only DoScroll and the end of a thumb drag
            // raise.
            set { SetValueCore(ClampValue(value), true); }
        }

        [DefaultValue(10)]
        [Category("Behavior")]
        public int LargeChange
        {
            get { return m_largeChange; }
            set
            {
                // Negative values become 0; LargeChange sets both the thumb length and the last
                // value the thumb can reach, so a change repaints.
                value = Math.Max(0, value);
                if (m_largeChange == value) return;
                m_largeChange = value;
                Invalidate();
            }
        }

        [DefaultValue(1)]
        [Category("Behavior")]
        public int SmallChange
        {
            get { return m_smallChange; }
            // SmallChange affects no geometry, so no repaint is needed here.
            set { m_smallChange = Math.Max(0, value); }
        }

        [Category("Appearance")]
        public Color TrackColor
        {
            get { return m_trackColor; }
            set { m_trackColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color ThumbColor
        {
            get { return m_thumbColor; }
            set { m_thumbColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color ThumbHotColor
        {
            get { return m_thumbHotColor; }
            set { m_thumbHotColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color ThumbPressedColor
        {
            get { return m_thumbPressedColor; }
            set { m_thumbPressedColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color ArrowColor
        {
            get { return m_arrowColor; }
            set { m_arrowColor = value; Invalidate(); }
        }

        [Category("Appearance"), Description("Color of the thin highlight lines drawn along the top and left edges (3D bevel).")]
        public Color HighlightColor
        {
            get { return m_highlightColor; }
            set { m_highlightColor = value; Invalidate(); }
        }

        #endregion

        #region Logic

        private bool IsHorizontal { get { return m_orientation == Orientation.Horizontal; } }

        // Value at which the thumb reaches the end of the track - thumb bottom aligned with Maximum
        private int ScrollableMax { get { return Math.Max(m_minimum, m_maximum - m_largeChange + 1); } }

        /// <summary>
        /// Clamps to the full Minimum..Maximum range, not to the thumb's end value, so Value can
        /// sit above the point where the thumb reaches the track end; ThumbOffset pins the drawing
        /// there.
        /// </summary>
        private int ClampValue(int v)
        {
            if (v < m_minimum) return m_minimum;
            if (v > m_maximum) return m_maximum;
            return v;
        }

        private void SetValueCore(int newValue, bool raiseValueChanged)
        {
            // An unchanged value still repaints but raises no ValueChanged, so repeated clicks at
            // a limit fire no duplicate change events.
            if (m_value == newValue) { Invalidate(); return; }
            m_value = newValue;
            Invalidate();
            if (raiseValueChanged) OnValueChanged(EventArgs.Empty);
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot turn the call into a null invocation.
            EventHandler handler = ValueChanged;
            if (handler != null) handler(this, e);
        }

        protected virtual void OnScroll(ScrollEventArgs e)
        {
            ScrollEventHandler handler = Scroll;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Every user-driven change runs through here: the value is stored before Scroll fires, so
        /// handlers already see the new Value, while oldVal keeps the previous one for OldValue.
        /// Example: Value 95, Maximum 100, a page increment of 10 proposes 105, which clamps to
        /// 100, raises ValueChanged, then Scroll with old 95 and new 100.
        /// </summary>
        private void DoScroll(ScrollEventType type, int proposed, bool withEndScroll)
        {
            int oldVal = m_value;
            proposed = ClampValue(proposed);

            SetValueCore(proposed, true);

            ScrollOrientation so = IsHorizontal ? ScrollOrientation.HorizontalScroll : ScrollOrientation.VerticalScroll;
            ScrollEventArgs se = new ScrollEventArgs(type, oldVal, proposed, so);
            OnScroll(se);

            // A Scroll handler may overwrite NewValue; the replacement is re-clamped and applied,
            // which raises ValueChanged a second time.
            if (se.NewValue != proposed)
                SetValueCore(ClampValue(se.NewValue), true);

            // Clicks, keys, the wheel and mouse-down on arrows or track pass true; thumb tracking
            // and timer repeats pass false, and a thumb drag gets its EndScroll from OnMouseUp
            // instead.
            if (withEndScroll)
            {
                ScrollEventArgs end = new ScrollEventArgs(ScrollEventType.EndScroll, m_value, m_value, so);
                OnScroll(end);
                if (end.NewValue != m_value) SetValueCore(ClampValue(end.NewValue), true);
            }
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Arrow buttons are square at the bar's thickness but shrink to half the length when the
        /// bar is short, e.g. a horizontal bar 30 wide and 17 high gets min(17, 15) = 15, leaving
        /// no track at all.
        /// </summary>
        private int ArrowSize { get { return IsHorizontal ? Math.Min(Height, Width / 2) : Math.Min(Width, Height / 2); } }

        private Rectangle DecArrowRect
        {
            get
            {
                if (IsHorizontal) return new Rectangle(0, 0, ArrowSize, Height);
                else return new Rectangle(0, 0, Width, ArrowSize);
            }
        }

        private Rectangle IncArrowRect
        {
            get
            {
                if (IsHorizontal) return new Rectangle(Width - ArrowSize, 0, ArrowSize, Height);
                else return new Rectangle(0, Height - ArrowSize, Width, ArrowSize);
            }
        }

        private Rectangle TrackRect
        {
            get
            {
                int a = ArrowSize;
                if (IsHorizontal) return new Rectangle(a, 0, Math.Max(0, Width - 2 * a), Height);
                else return new Rectangle(0, a, Width, Math.Max(0, Height - 2 * a));
            }
        }

        private int TrackLength { get { return IsHorizontal ? TrackRect.Width : TrackRect.Height; } }

        private int ThumbLength
        {
            get
            {
                // The thumb is sized by the fraction of the range one page covers: a 200 px track,
                // Minimum 0, Maximum 99 (range 100) and LargeChange 10 give 200 * 10 / 100 = 20
                // px. The long cast keeps the product from overflowing; a non-positive range or a
                // LargeChange of 0 makes the thumb fill the track.
                int range = m_maximum - m_minimum + 1;
                if (range <= 0 || m_largeChange <= 0) return TrackLength;
                int len = (int)((long)TrackLength * m_largeChange / range);
                return Math.Max(MinThumbSize, Math.Min(TrackLength, len));
            }
        }

        private int ThumbOffset
        {
            get
            {
                // Maps Value within Minimum..ScrollableMax linearly onto 0..(track minus thumb)
                // pixels, where ScrollableMax is Maximum - LargeChange + 1 but not below Minimum.
                // With Minimum 0, Maximum 100 and LargeChange 10 that is 91; with 180 free pixels,
                // Value 45 gives 180 * 45 / 91 = 89 px. Values above ScrollableMax pin the thumb
                // at the end, and no scrollable span or no free pixels puts it at 0.
                int smax = ScrollableMax - m_minimum;
                int avail = TrackLength - ThumbLength;
                if (smax <= 0 || avail <= 0) return 0;
                int cur = Math.Min(m_value, ScrollableMax) - m_minimum;
                return (int)((long)avail * cur / smax);
            }
        }

        private Rectangle ThumbRect
        {
            get
            {
                Rectangle t = TrackRect;
                if (IsHorizontal) return new Rectangle(t.X + ThumbOffset, t.Y, ThumbLength, t.Height);
                else return new Rectangle(t.X, t.Y + ThumbOffset, t.Width, ThumbLength);
            }
        }

        /// <summary>
        /// Order matters: the arrows are tested first, and the thumb before the track that contains
        /// it, so a point over the thumb is never reported as a track area.
        /// </summary>
        private Part HitTest(Point p)
        {
            if (DecArrowRect.Contains(p)) return Part.DecArrow;
            if (IncArrowRect.Contains(p)) return Part.IncArrow;
            if (ThumbRect.Contains(p)) return Part.Thumb;
            if (TrackRect.Contains(p))
            {
                int pos = IsHorizontal ? p.X : p.Y;
                int thumbPos = IsHorizontal ? ThumbRect.X : ThumbRect.Y;
                return (pos < thumbPos) ? Part.DecTrack : Part.IncTrack;
            }
            return Part.None;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.None;

            // The bar is drawn as disabled both when Enabled is false and when the range is too
            // small to scroll (ScrollableMax equals Minimum); then the thumb is not drawn and the
            // arrows use the disabled color.
            bool enabled = (Enabled && ScrollableMax > m_minimum);

            Rectangle track = TrackRect;
            using (Brush tb = new SolidBrush(m_trackColor)) g.FillRectangle(tb, track);

            // Arrows
            DrawArrow(g, DecArrowRect, IsHorizontal ? ArrowDir.Left : ArrowDir.Up,
                      m_pressedPart == Part.DecArrow, m_hotPart == Part.DecArrow, enabled);
            DrawArrow(g, IncArrowRect, IsHorizontal ? ArrowDir.Right : ArrowDir.Down,
                      m_pressedPart == Part.IncArrow, m_hotPart == Part.IncArrow, enabled);

            // Thumb
            if (enabled)
            {
                Rectangle thumb = ThumbRect;
                // Shrinking by one pixel on each side keeps the outline, which DrawRectangle draws
                // one pixel past the right and bottom edges, within the thumb's own area and
                // leaves a gap to the track edges.
                thumb.Inflate(-1, -1);

                Color fill;
                // m_dragging keeps the pressed color while the cursor wanders off the thumb during
                // a drag.
                if (m_pressedPart == Part.Thumb || m_dragging) fill = m_thumbPressedColor;
                else if (m_hotPart == Part.Thumb) fill = m_thumbHotColor;
                else fill = m_thumbColor;

                using (Brush b = new SolidBrush(fill)) g.FillRectangle(b, thumb);
                using (Pen p = new Pen(m_borderColor)) g.DrawRectangle(p, thumb);
            }

            // Outer border
            int w = Width - 1, h = Height - 1;
            // Only the right and bottom edges get the border color; the top and left edges get the
            // highlight color below. w and h are Width - 1 and Height - 1 because lines are drawn
            // on the last pixel inside the client area.
            using (Pen p = new Pen(m_borderColor))
            {
                g.DrawLine(p, w, 0, w, h);
                g.DrawLine(p, 0, h, w, h);
            }

            // Highlight lines along top and left edges for a 3D bevel look
            using (Pen p = new Pen(m_highlightColor))
            {
                g.DrawLine(p, 0, 0, w, 0);
                g.DrawLine(p, 0, 0, 0, h);
            }
        }

        private void DrawArrow(Graphics g, Rectangle r, ArrowDir dir, bool pressed, bool hot, bool enabled)
        {
            // Arrow buttons reuse the thumb's hot and pressed colors and otherwise the track
            // color; the outline is drawn one pixel smaller because DrawRectangle covers width + 1
            // pixels.
            Color fill = pressed ? m_thumbPressedColor : (hot ? m_thumbHotColor : m_trackColor);
            using (Brush b = new SolidBrush(fill)) g.FillRectangle(b, r);
            using (Pen p = new Pen(m_borderColor)) g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);

            Color triColor = enabled ? (pressed || hot ? Color.White : m_arrowColor) : m_disabledColor;

            int cx = r.X + r.Width / 2;
            int cy = r.Y + r.Height / 2;
            // s is a quarter of the button's smaller side, at least 2: a 17 x 17 button gives s =
            // 4, so a Left triangle runs from cx + 2 to cx - 4 horizontally and from cy - 4 to cy
            // + 4 vertically.
            int s = Math.Max(2, Math.Min(r.Width, r.Height) / 4);
            Point[] tri;
            switch (dir)
            {
                case ArrowDir.Left:
                    tri = new Point[] { new Point(cx + s / 2, cy - s), new Point(cx + s / 2, cy + s), new Point(cx - s, cy) };
                    break;
                case ArrowDir.Right:
                    tri = new Point[] { new Point(cx - s / 2, cy - s), new Point(cx - s / 2, cy + s), new Point(cx + s, cy) };
                    break;
                case ArrowDir.Up:
                    tri = new Point[] { new Point(cx - s, cy + s / 2), new Point(cx + s, cy + s / 2), new Point(cx, cy - s) };
                    break;
                default:
                    tri = new Point[] { new Point(cx - s, cy - s / 2), new Point(cx + s, cy - s / 2), new Point(cx, cy + s) };
                    break;
            }

            // Antialiasing is enabled only for the triangle and the previous mode restored, so the
            // rectangles drawn later in OnPaint stay crisp.
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Brush b = new SolidBrush(triColor)) g.FillPolygon(b, tri);
            g.SmoothingMode = old;
        }

        #endregion

        #region Input

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // While dragging, hover tracking is frozen and every move maps the cursor position to
            // a value.
            if (m_dragging)
            {
                MoveThumbTo(IsHorizontal ? e.X : e.Y);
                return;
            }

            Part old = m_hotPart;
            m_hotPart = HitTest(e.Location);
            if (old != m_hotPart) Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (m_hotPart != Part.None) { m_hotPart = Part.None; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;

            // Taking focus on click lets the arrow, paging and Home/End keys act on this bar
            // afterwards.
            Focus();
            m_pressedPart = HitTest(e.Location);

            switch (m_pressedPart)
            {
                case Part.Thumb:
                    {
                        m_dragging = true;
                        int thumbPos = IsHorizontal ? ThumbRect.X : ThumbRect.Y;
                        // Measured from the thumb's current position, so grabbing the thumb does
                        // not move it.
                        m_dragOffset = (IsHorizontal ? e.X : e.Y) - thumbPos;
                        break;
                    }
                case Part.DecArrow:
                    DoScroll(ScrollEventType.SmallDecrement, m_value - m_smallChange, true);
                    StartRepeat();
                    break;
                case Part.IncArrow:
                    DoScroll(ScrollEventType.SmallIncrement, m_value + m_smallChange, true);
                    StartRepeat();
                    break;
                case Part.DecTrack:
                    // Math.Max(1, ...) keeps paging by at least one unit when LargeChange is 0.
                    DoScroll(ScrollEventType.LargeDecrement, m_value - Math.Max(1, m_largeChange), true);
                    StartRepeat();
                    break;
                case Part.IncTrack:
                    DoScroll(ScrollEventType.LargeIncrement, m_value + Math.Max(1, m_largeChange), true);
                    StartRepeat();
                    break;
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Stopped for any button, so releasing ends auto-repeat no matter which part was
            // pressed.
            m_repeatTimer.Stop();

            if (m_dragging)
            {
                m_dragging = false;
                // Raise EndScroll once the thumb drag is finished
                ScrollOrientation so = IsHorizontal ? ScrollOrientation.HorizontalScroll : ScrollOrientation.VerticalScroll;
                ScrollEventArgs end = new ScrollEventArgs(ScrollEventType.EndScroll, m_value, m_value, so);
                OnScroll(end);
                if (end.NewValue != m_value) SetValueCore(ClampValue(end.NewValue), true);
            }
            // Clearing the pressed part also makes a tick that arrives afterwards stop the timer
            // through its default branch.
            m_pressedPart = Part.None;
            Invalidate();
        }

        private void MoveThumbTo(int mousePos)
        {
            // Inverse of ThumbOffset: the thumb's pixel offset along the track, clamped to
            // 0..avail, is scaled back to Minimum..ScrollableMax. With avail 180, ScrollableMax 91
            // and the thumb edge 90 px in, round(90 * 91 / 180) = round(45.5) = 46, since
            // Math.Round rounds halves to the even number.
            int avail = TrackLength - ThumbLength;
            // With no free pixels the thumb cannot move, and returning here also avoids dividing
            // by zero below.
            if (avail <= 0) return;

            int trackStart = IsHorizontal ? TrackRect.X : TrackRect.Y;
            int newPos = mousePos - m_dragOffset - trackStart;
            newPos = Math.Max(0, Math.Min(avail, newPos));

            int smax = ScrollableMax - m_minimum;
            int newVal = m_minimum + (int)Math.Round((double)newPos * smax / avail);

            if (newVal != m_value) DoScroll(ScrollEventType.ThumbTrack, newVal, false);
        }

        private void StartRepeat()
        {
            // Resetting to 300 ms gives each new press the longer first delay, since an earlier
            // repeat left the interval at 60 ms.
            m_repeatTimer.Interval = 300;
            m_repeatTimer.Start();
        }

        private void RepeatTimer_Tick(object sender, EventArgs e)
        {
            m_repeatTimer.Interval = 60;
            switch (m_pressedPart)
            {
                case Part.DecArrow: DoScroll(ScrollEventType.SmallDecrement, m_value - m_smallChange, false); break;
                case Part.IncArrow: DoScroll(ScrollEventType.SmallIncrement, m_value + m_smallChange, false); break;
                case Part.DecTrack: DoScroll(ScrollEventType.LargeDecrement, m_value - Math.Max(1, m_largeChange), false); break;
                case Part.IncTrack: DoScroll(ScrollEventType.LargeIncrement, m_value + Math.Max(1, m_largeChange), false); break;
                // With no repeatable part pressed, the timer stops itself.
                default: m_repeatTimer.Stop(); break;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Converts the raw delta into whole notches; partial notches from high-resolution
            // wheels truncate to 0 and are ignored. Rolling forward gives a positive delta and so
            // negative steps, moving toward Minimum by SmallChange (at least 1) per notch.
            int delta = e.Delta / System.Windows.Forms.SystemInformation.MouseWheelScrollDelta;
            if (delta == 0) return;
            int steps = -delta * Math.Max(1, m_smallChange);
            DoScroll(steps < 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement, m_value + steps, true);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming the arrows, paging keys and Home/End as input keys keeps the form from
            // using them for focus navigation, so OnKeyDown receives them.
            switch (keyData)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down:
                case Keys.PageUp: case Keys.PageDown:
                case Keys.Home: case Keys.End:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                    DoScroll(ScrollEventType.SmallDecrement, m_value - m_smallChange, true); break;
                case Keys.Right:
                case Keys.Down:
                    DoScroll(ScrollEventType.SmallIncrement, m_value + m_smallChange, true); break;
                case Keys.PageUp:
                    DoScroll(ScrollEventType.LargeDecrement, m_value - Math.Max(1, m_largeChange), true); break;
                case Keys.PageDown:
                    DoScroll(ScrollEventType.LargeIncrement, m_value + Math.Max(1, m_largeChange), true); break;
                case Keys.Home:
                    DoScroll(ScrollEventType.First, m_minimum, true); break;
                // End goes to ScrollableMax rather than Maximum, so the thumb lands exactly at the
                // track end.
                case Keys.End:
                    DoScroll(ScrollEventType.Last, ScrollableMax, true); break;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The timer is owned by this control and disposed with it.
            if (disposing) { if (m_repeatTimer != null) m_repeatTimer.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
