/*
 * Draws a rotatable compass rose as a child WinForms control over an OpenGL view. UpdateCompass
 * renders the rose through the static DrawCompass into a cached ARGB bitmap, and redraws it only
 * when the style index, client size or angle has changed; the angle comes from the viewer when one
 * is given. Paint first draws the parent GLControl's pixels that lie under this control, taken
 * from the copy held by CaptureBackground or read just for that paint, and then draws the cached
 * rose on top. Resize drops the held background and redraws the rose, the context menu switches
 * among thirteen styles, and the INI methods save and restore style, angle, position and
 * visibility.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;

namespace EVRALIX.Controls
{
    public class NorthArrow: EvralixControl
    {
        /// <summary>
        /// Source of the rotation; when not null, its Angle replaces m_angle on every
        /// UpdateCompass.
        /// </summary>
        protected Viewer m_viewer;
        /// <summary>
        /// Style index passed to DrawCompass; cases 0 to 12 draw something, and any other value
        /// leaves the bitmap blank.
        /// </summary>
        protected int m_idx;
        /// <summary>
        /// Rotation in degrees, counterclockwise on screen.
        /// </summary>
        protected float m_angle;
        /// <summary>
        /// Cached rendering of the rose at the client size; a new bitmap replaces it whenever the
        /// cache key below changes.
        /// </summary>
        protected Bitmap m_bitmap;        
        /// <summary>
        /// DrawCompass takes only the family and style from this font and builds its own sized
        /// copy; m_pen outlines the shapes and m_brush fills their dark halves.
        /// </summary>
        protected Font m_font = new Font(StringConstants.FontName, 10);
        protected SolidBrush m_brush = new SolidBrush(Color.Black);
        protected Pen m_pen = new Pen(Color.Black);
        /// <summary>
        /// Cache key for m_bitmap. NaN makes the first angle comparison in UpdateCompass fail,
        /// because NaN equals nothing, so the first call always draws.
        /// </summary>
        float m_drawnAngle = float.NaN;
        int m_drawnIdx = -1;
        Size m_drawnSize = Size.Empty;
        /// <summary>
        /// Copy of the GL pixels under the control, set by CaptureBackground and dropped on resize;
        /// while it is null, Paint reads a fresh copy on every paint.
        /// </summary>
        Bitmap m_background = null;

        /// <summary>
        /// The designer layout sets the size to 50 by 50, and the size is then changed to 80 by 100
        /// before the first bitmap is drawn, so the cache starts at that size.
        /// </summary>
        public NorthArrow(Control parent, Viewer viewer)
        {
            InitializeComponent();
            m_viewer = viewer;
            Name = "North Arrow";
            AccessibleName = Name;
            Width = 80;
            Height = 100;            
            InitContextMenu();
            Paint += NorthArrow_Paint;
            Resize += NorthArrow_Resize;
            MouseDown += NorthArrow_MouseDown;
            // Move and up events go to base-class handlers, paired with the StartChange call in
            // NorthArrow_MouseDown.
            MouseMove += new MouseEventHandler(DoingChange);
            MouseUp += new MouseEventHandler(EndChange);
            // Lets the control take focus and do its own mouse processing.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);
            BackColor = Color.Transparent;
            UpdateCompass(ClientRectangle);
            AddToParent(parent, true);
        }
        /// <summary>
        /// The setter accepts only 0 to 8 and ignores other values. It skips the redraw when the
        /// value is unchanged, and it rebuilds the bitmap without calling Invalidate.
        /// </summary>
        public int Index
        {
            get { return m_idx; }
            set
            {
                if (value >= 0 && value <= 8 && m_idx != value)
                {
                    m_idx = value; UpdateCompass(ClientRectangle);
                }
            }
        }
        /// <summary>
        /// Stores the angle only and triggers no redraw; when a viewer is attached, the next
        /// UpdateCompass replaces this value with the viewer's angle.
        /// </summary>
        public float Angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }
        /// <summary>
        /// Each style item's tag is one more than its zero-based style index, and
        /// NorthArrow_MenuClick subtracts the one again; Hide is added after the thirteen styles.
        /// </summary>
        public void InitContextMenu()
        {
            m_menu = new ContextMenuStrip();
            for (var i = 0; i <= 12; i++) AddMenuItem(i + 1, $"Style {i + 1}");
            m_menu.Items.Add("Hide", null, new EventHandler(NorthArrow_Hide));
        }
        void AddMenuItem(int tag, string text)
        {
            var item = new ToolStripMenuItem(text, null, new EventHandler(NorthArrow_MenuClick));
            item.Tag = tag;
            m_menu.Items.Add(item);
        }
        /// <summary>
        /// Draws the background first and the rose second, so the rose's transparent pixels let the
        /// GL scene show through. A held background stays alive for later paints, while one read
        /// here is disposed as soon as it is drawn.
        /// </summary>
        private void NorthArrow_Paint(object sender, PaintEventArgs e)
        {
            var bg = m_background;
            var owned = bg == null;
            if (owned)
            {
                (Parent as OpenTK.WinForms.GLControl)?.MakeCurrent();
                // Reading GL pixels needs the parent's context to be current, which the line above
                // ensures. When the parent is not a GLControl, both steps do nothing and bg stays
                // null, so only the rose is drawn.
                bg = ReadBackground();
            }
            if (bg != null) e.Graphics.DrawImage(bg, 0, 0);
            if (m_bitmap != null) e.Graphics.DrawImage(m_bitmap, 0, 0);
            // Only the copy read for this paint is disposed; m_background belongs to the control
            // and is freed on resize, on recapture or in Dispose.
            if (owned) bg?.Dispose();
        }
        /// <summary>
        /// Captures the OpenGL-rendered scene under this control as the background.
        /// </summary>
        public void CaptureBackground()
        {
            // Nothing is captured while the control is hidden or has no area.
            if (!Visible || Width <= 0 || Height <= 0) return;
            var fresh = ReadBackground();
            // When the read fails, the previous background is kept rather than cleared.
            if (fresh == null) return;
            // The old bitmap is disposed only after the new one exists, so m_background never
            // refers to a disposed image.
            m_background?.Dispose();
            m_background = fresh;
        }
        /// <summary>
        /// Left, Top, Width and Height are this control's bounds in the parent's client
        /// coordinates, so the copy covers exactly the GL pixels behind the control. Returns null
        /// when the parent is not a GLControl.
        /// </summary>
        private Bitmap ReadBackground()
        {
            if (!(Parent is OpenTK.WinForms.GLControl glc)) return null;
            return WinCapture.OpenGL2Bitmap(glc, new Rectangle(Left, Top, Width, Height));
        }
        public void UpdateCompass(Rectangle rect)
        {
            // A hidden or zero-size control keeps its old bitmap; the next visible call compares
            // the size and angle key and redraws if they differ.
            if (!Visible || rect.Height == 0 || rect.Width == 0) return;

            // For example, with a viewer whose Angle is 30 and m_angle at 0, the rose is drawn at
            // 30 degrees and m_angle becomes 30.
            float angle = m_viewer != null ? m_viewer.Angle : m_angle;
            // The angle comparison is exact, so any change in the float value, however small,
            // causes a full redraw.
            if (m_bitmap != null && m_drawnIdx == m_idx &&
                m_drawnSize == rect.Size && m_drawnAngle == angle)
                return;

            m_angle = angle;
            // A new 32bpp ARGB bitmap starts fully transparent, which lets Paint show the
            // background through every pixel the rose does not cover.
            m_bitmap?.Dispose();            
            m_bitmap = new Bitmap(rect.Width, rect.Height, 
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(m_bitmap))
                DrawCompass(g, rect, m_pen, m_brush, m_font, m_idx, angle);

            // The cache key is recorded only after the draw has completed.
            m_drawnIdx = m_idx;
            m_drawnSize = rect.Size;
            m_drawnAngle = angle;
        }
        /// <summary>
        /// Shapes are defined in unit coordinates with y pointing up, the center at the origin, the
        /// main tip at (0,1) and the label at (0,1.3); Transform rotates, scales and flips them
        /// into pixels, and angle is given in degrees. For an 80 by 100 rect the center is (40,50)
        /// and scale is 40/1.5 ≈ 26.7, so the label sits about 34.7 px above the center, inside the
        /// 40 px half-width.
        /// </summary>
        public static void DrawCompass(Graphics g, Rectangle rect, Pen pen, Brush brush, Font font,
            int iStyle = 0, float angle = 0)
        {
            // The letter is picked by direction index: Transform turns counterclockwise, so at
            // angle 0 the indexes 0, 1, 2 and 3 land at the top, left, bottom and right, matching
            // N, W, S and E. By default flag labels only index 0; styles 0 to 3 turn on all four
            // letters, and styles 9 to 12 draw no letters.
            string txt = "NWSE";
            bool[] flag = { true, false, false, false };
            // Light fill for the unshaded half of each shape; Brushes members are shared system
            // objects and are not disposed.
            Brush brush1 = Brushes.White;
            // Degrees-to-radians factor, equal to pi/180.
            const float  f0 = 0.017453292f; //2*PI/360;            
            PointF p0 = new PointF(0.5f*rect.Width, 0.5f*rect.Height);
            PointF p1 = new PointF(0, 0f);
            PointF p2 = new PointF(0, 1f);
            PointF p3 = new PointF(0, 1.3f);
            // scale is the pixel length of one unit: the smaller half-extent divided by 1.5, which
            // leaves room for labels at radius 1.3.
            float scale = (p0.X < p0.Y ? p0.X : p0.Y) / 1.5f;
            g.Clip = new Region(rect);
            // GraphicsUnit.World makes the label size follow scale in pixels, and Math.Max keeps
            // it at least 1 on tiny controls. This font is disposed at the end of the method.
            Font font1 = new Font(font.FontFamily, Math.Max(1, 0.5f * scale), font.Style, GraphicsUnit.World);            

            switch (iStyle)
            {
                // Draws four kites, one per direction, each made of the center, a right shoulder
                // at (d1,d1), the tip at (0,1) and a left shoulder. Each kite is filled light, its
                // right half from the center through the right shoulder to the tip is filled with
                // brush, and then it is outlined.
                case 0:
                    float d1 = 0.211325f;
                    flag = new bool[] { true, true, true, true };
                    PointF[] p0Arr = new PointF[] { p3, p1, new PointF(d1, d1), p2, new PointF(-d1, d1) };
                    // The same kite is rotated by angle plus 0, 90, 180 and 270 degrees;
                    // points1[0] is the label position and is not part of the polygon.
                    for (int i = 0; i < 4; i++)
                    {
                        PointF[] points1 = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] points2 = new PointF[] {points1[1], points1[2], points1[3],points1[4]};                    
                        g.FillPolygon(brush1, points2);
                        g.FillPolygon(brush, new PointF[] { points1[1], points1[2], points1[3] });
                        g.DrawPolygon(pen, points2);
                        if (flag[i]) DrawText(g, points1[0], font1, txt, i, angle);
                    }
                    break;
                // Style 3 is style 0 with two rings of radius 0.5 and 0.45 drawn over the center,
                // which hide the inner part of the kites.
                case 3:
                    d1 = 0.211325f;
                    flag = new bool[] { true, true, true, true };
                    p0Arr = new PointF[] { p3, p1, new PointF(d1, d1), p2, new PointF(-d1, d1) };
                    for (int i = 0; i < 4; i++)
                    {
                        PointF[] points1 = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] points2 = new PointF[] { points1[1], points1[2], points1[3], points1[4] };
                        g.FillPolygon(brush1, points2);
                        g.FillPolygon(brush, new PointF[] { points1[1], points1[2], points1[3] });
                        g.DrawPolygon(pen, points2);
                        if (flag[i]) DrawText(g, points1[0], font1, txt, i, angle);
                    }
                    g.FillEllipse(brush1, p0.X - 0.5f * scale, p0.Y - 0.5f * scale, scale, scale);
                    g.DrawEllipse(pen, p0.X - 0.5f * scale, p0.Y - 0.5f * scale, scale, scale);
                    g.DrawEllipse(pen, p0.X - 0.45f * scale, p0.Y - 0.45f * scale, 0.9f * scale, 0.9f * scale);
                    break;
                // Draws a silver disc of radius 0.55 with a light disc of radius 0.45 inside it.
                // Then, for each direction, it draws a main kite and a smaller kite to its left
                // that reaches out to (-d4,d4), 0.4 from the center on the diagonal, giving an
                // eight-pointed star. flag keeps its default here, so only N is lettered.
                case 4:
                    d1 = 0.116337f;
                    float d2 = 0.104224f;
                    float d3 = 0.208337f;
                    float d4 = 0.282843f;
                    p0Arr = new PointF[] { p3, p1, new PointF(d1, d1), p2, 
                        new PointF(-d1, d1), new PointF(-d2, d3), 
                        new PointF(-d4, d4), new PointF(-d3, d2)  };
                    g.FillEllipse(Brushes.Silver, p0.X - 0.55f * scale, p0.Y - 0.55f * scale,1.1f * scale, 1.1f * scale);
                    g.FillEllipse(brush1, p0.X - 0.45f * scale, p0.Y - 0.45f * scale, 0.9f * scale, 0.9f * scale);
                    for (int i = 0; i < 4; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        PointF[] pointsS = new PointF[] { points[4], points[5], points[6], points[7] };
                        g.FillPolygon(brush1, pointsN);
                        g.FillPolygon(brush, new PointF[] { points[1], points[2], points[3] });
                        g.DrawPolygon(pen, pointsN);
                        g.FillPolygon(brush1, pointsS);
                        g.FillPolygon(brush, new PointF[] { points[4], points[5], points[6] });
                        g.DrawPolygon(pen, pointsS);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;
                // For each direction, draws a main kite plus a quad running from the center
                // through (-d2,d3), the diagonal point (-d1,d1), about 0.65 from the center, and
                // (-d3,d2). The two shapes share the edge from the center to (-d2,d3), and each
                // has one triangular half filled with brush.
                case 1:
                    d1 = 0.459619f;
                    d2 = 0.186973f;
                    d3 = 0.302207f;
                    flag = new bool[] { true, true, true, true };
                    p0Arr = new PointF[] { p3, p1, 
                        new PointF(d2, d3), 
                        p2, 
                        new PointF(-d2, d3),  
                        new PointF(-d1, d1), 
                        new PointF(-d3, d2)  
                    };
                    for (int i = 0; i < 4; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4]};
                        PointF[] pointsW = new PointF[] { points[1], points[4], points[5], points[6] };                        
                        g.FillPolygon(brush1, pointsN);
                        g.FillPolygon(brush, new PointF[] { points[1], points[2], points[3] });
                        g.DrawPolygon(pen, pointsN);
                        g.FillPolygon(brush1, pointsW);
                        g.FillPolygon(brush, new PointF[] { points[1], points[4], points[5] });
                        g.DrawPolygon(pen, pointsW);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;
                // Uses the same construction as style 1 with smaller constants, so the diagonal
                // point (-d1,d1) lies about 0.55 from the center instead of 0.65.
                case 2:
                    d1 = 0.38908f;
                    d2 = 0.100907f;
                    d3 = 0.233535f;
                    flag = new bool[] { true, true, true, true };
                    p0Arr = new PointF[] { p3, p1, 
                        new PointF(d2, d3), 
                        p2, 
                        new PointF(-d2, d3),  
                        new PointF(-d1, d1),                         
                        new PointF(-d3, d2),
                    };
                    for (int i = 0; i < 4; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        PointF[] pointsW = new PointF[] { points[1], points[4], points[5], points[6] };
                        g.FillPolygon(brush1, pointsN);
                        g.FillPolygon(brush, new PointF[] { points[1], points[2], points[3] });
                        g.DrawPolygon(pen, pointsN);
                        g.FillPolygon(brush1, pointsW);
                        g.FillPolygon(brush, new PointF[] { points[1], points[4], points[5] });
                        g.DrawPolygon(pen, pointsW);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;
                // Draws a single concave arrowhead once, since the loop runs for i = 0 only. Its
                // tip is at (0,1), its back corners at (±0.5,-sin 60) lie on the unit circle, and
                // its notch is at (0,-tan 30). The N label sits at (0,-0.25), inside the arrow,
                // rather than above the tip.
                case 5:
                    d2 = 0.5f;
                    d3 = (float)(0.5*Math.Sqrt(3.0)); //sin(60)
                    d1 = (float)Math.Sqrt(3.0) / 3f; //tan(30)
                    p0Arr = new PointF[] { 
                        new PointF(0,-0.25f), p2, 
                        new PointF(d2,-d3),  
                        new PointF(0,-d1), 
                        new PointF(-d2,-d3) 
                    };
                    for (int i = 0; i < 1; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        g.FillPolygon(brush1, pointsN);
                        g.DrawPolygon(pen, pointsN);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;                
                // Draws the same arrowhead outline with the label above the tip, plus a separately
                // defined triangle, filled with brush, on the right of the line x = 0.
                case 6:
                    d1 = 0.5f;
                    d2 = (float)(0.5 * Math.Sqrt(3.0)); //sin(60)
                    d3 = (float)Math.Sqrt(3.0) / 3f; //tan(30)
                    float d5 = 0.806815f;
                    float d6 = 0.420461f;
                    float d7 = 0.762369f;
                    float d8 = 0.519615f;
                    p0Arr = new PointF[] { p3, p2,
                        new PointF(d1,-d2),  
                        new PointF(0,-d3),
                        new PointF(-d1,-d2),  
                        new PointF(0,d5),
                        new PointF(d6,-d7),  
                        new PointF(0,-d8)  
                    };
                    for (int i = 0; i < 1; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        g.FillPolygon(brush1, pointsN);
                        g.DrawPolygon(pen, pointsN);
                        g.FillPolygon(brush, new PointF[] { points[5], points[6], points[7] });                        
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;
                // Draws a light disc of radius 1 with an outline, then the arrowhead filled solid
                // with brush on top of it, and N at 1.3, just outside the disc.
                case 7:
                    d1 = 0.5f;
                    d2 = (float)(0.5 * Math.Sqrt(3.0)); //sin(60)
                    d3 = (float)Math.Sqrt(3.0) / 3f; //tan(30)
                    p0Arr = new PointF[] { p3, p2,
                        new PointF(d1,-d2),  
                        new PointF(0,-d3),
                        new PointF(-d1,-d2) 
                    };                    
                    g.FillEllipse(brush1,p0.X - scale, p0.Y - scale, 2f*scale, 2f*scale);
                    g.DrawEllipse(pen,p0.X - scale, p0.Y - scale, 2f * scale, 2f*scale);
                    for (int i = 0; i < 1; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        g.FillPolygon(brush, pointsN);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    break;
                // Draws a needle made of a north kite from the tip (0,1) to (0,0.3) and a south
                // kite from (0,-0.3) to (0,-1). The line joining them is drawn first, so the kites
                // cover its ends. The north kite's left half and the south kite's right half are
                // shaded, and the hub of radius r1 is drawn last over the middle.
                case 8:
                    float r1 = 0.1f;
                    d2 = 0.094152f;
                    d3 = 0.3f;
                    d1 = 0.284843f;
                    d4 = 1.015157f;
                    p0Arr = new PointF[] { p3, p2,
                        new PointF(d2, d1),
                        new PointF(0,d3),
                        new PointF(-d2, d1),
                        new PointF(0,-d3), 
                        new PointF(d2,-d4),  
                        new PointF(0,-1f),  
                        new PointF(-d2,-d4)     
                    };
                    for (int i = 0; i < 1; i++)
                    {
                        PointF[] points = Transform(scale, (angle + i * 90) * f0, p0, p0Arr);
                        g.DrawLine(pen, points[3], points[5]);
                        PointF[] pointsN = new PointF[] { points[1], points[2], points[3], points[4] };
                        g.FillPolygon(brush1, pointsN);
                        g.FillPolygon(brush, new PointF[] { points[1], points[3], points[4] });
                        g.DrawPolygon(pen, pointsN);
                        PointF[] pointsS = new PointF[] { points[5], points[6], points[7], points[8] };
                        g.FillPolygon(brush1, pointsS);
                        g.FillPolygon(brush, new PointF[] { points[5], points[6], points[7] });
                        g.DrawPolygon(pen, pointsS);
                        if (flag[i]) DrawText(g, points[0], font1, txt, i, angle);
                    }
                    g.FillEllipse(brush1, p0.X - r1*scale, p0.Y - r1 * scale, 2f*r1*scale, 2f * r1 * scale);
                    // Pie start angles are screen degrees measured clockwise from the positive x
                    // axis and are not offset by angle. For i = 0 and 2 they fill the quadrants
                    // from 0 to 90 and from 180 to 270, so the hub is quartered in alternating
                    // colors.
                    for (int i = 0; i < 4; i++)
                        if (i % 2 == 0)
                            g.FillPie(brush, p0.X - r1 * scale, p0.Y - r1 * scale, 
                                2f*r1*scale, 2f * r1 * scale, i*90, 90);
                    g.DrawEllipse(pen, p0.X - r1 * scale, p0.Y - r1 * scale, 2f*r1 * scale, 2f * r1 * scale);
                    break;
                // Fills two polygons solid with brush, with no outline and no letters. W is a
                // notched arrowhead with its tip at (0,1), and E is a ten-vertex shape lying
                // between y = -0.87 and y = -0.37, below the center.
                case 9:
                    float h1 = 0.866025f;
                    float h2 = 0.266025f;
                    float h3 = 0.366025f;

                    float dx1 = 0.166675f;
                    float dx2 = 0.065813f;
                    float dx3 = 0.245667f;
                    float dx4 = 0.179841f;
                    float dx5 = 0.078978f;
                    float dx6 = 0.144804f;

                    PointF[] W = new PointF[] { new PointF(-dx1, -h2), p2, new PointF(dx1, -h2), 
                        new PointF(dx2, -h2), 
                        new PointF(0, 0.23387f), 
                        new PointF(-dx2, -h2) };

                    PointF[] E = new PointF[] { 
                        new PointF(-dx3, -h1),
                        new PointF(-dx4, -h3),
                        new PointF(-dx5, -h3), 
                        new PointF(0.118474f, -0.666025f), 
                        new PointF(dx5, -h3), 
                        new PointF(dx4, -h3),                         
                        new PointF(dx3, -h1),                         
                        new PointF(dx6, -h1),
                        new PointF(-0.09653f, -0.499351f),
                        new PointF(-dx6, -h1),                         
                    };

                    // These are rotated by angle alone, with no 90-degree steps.
                    W = Transform(scale, angle * f0, p0, W);
                    E = Transform(scale, angle * f0, p0, E);

                    g.FillPolygon(brush, W);
                    g.FillPolygon(brush, E); 
                    break;
                // W is an arrow with barbs at y = dy1 and a shaft 0.1 wide reaching down to y =
                // -1. E is a ten-vertex shape spanning x from -0.25 to 0.25 and y from -0.58 to
                // 0.02, filled after W and so drawn over the shaft.
                case 10:
                    float dy1 = 0.440192f;
                    float dy2 = 0.581298f;
                    float dy3 = 0.021491f;

                    W = new PointF[]{ p2, 
                        new PointF(0.15f, dy1), 
                        new PointF(0.05f, dy1), 
                        new PointF(0.05f, -1f), 
                        new PointF(-0.05f, -1f),
                        new PointF(-0.05f, dy1),
                        new PointF(-0.15f, dy1)};

                    E = new PointF[]{ 
                        new PointF(-0.25f, -dy2),  
                        new PointF(-0.25f, dy3),  
                        new PointF(-0.15f, dy3), 
                        new PointF(0.15f, -0.406954f),  
                        new PointF(0.15f, dy3), 
                        new PointF(0.25f, dy3), 
                        new PointF(0.25f, -dy2), 
                        new PointF(0.15f, -dy2),
                        new PointF(-0.15f, -0.152854f), 
                        new PointF(-0.15f, -dy2)
                    };

                    W = Transform(scale, angle * f0, p0, W);
                    E = Transform(scale, angle * f0, p0, E);

                    g.FillPolygon(brush, W);
                    g.FillPolygon(brush, E);
                    break;
                // Draws an outlined light disc of radius 0.5 and a horizontal line, both placed in
                // screen pixels centered 0.1·scale below p0, so they do not turn with angle.
                // Arrowhead W is filled after them so it lies on top, and E is filled light and
                // outlined last.
                case 11:
                    dx1 = 0.245667f;
                    h1 = 0.866025f;
                    dy2 = 0.401395f;
                    dy3 = 0.201395f;

                    W = new PointF[]{ p2, 
                        new PointF(dx1, -h1), 
                        new PointF(0.0f, -0.57735f),
                        new PointF(-dx1, -h1)};

                    E = new PointF[]{ 
                        new PointF(-0.25f, -dy2),  
                        new PointF(-0.25f, dy3),  
                        new PointF(-0.15f, dy3), 
                        new PointF(0.15f, -0.22705f),  
                        new PointF(0.15f, dy3), 
                        new PointF(0.25f, dy3), 
                        new PointF(0.25f, -dy2), 
                        new PointF(0.15f, -dy2),
                        new PointF(-0.15f, 0.02705f), 
                        new PointF(-0.15f, -dy2)
                    };

                    W = Transform(scale, angle * f0, p0, W);
                    E = Transform(scale, angle * f0, p0, E);

                    g.FillEllipse(brush1, p0.X - 0.5f * scale, p0.Y - 0.4f * scale, scale, scale);
                    g.DrawEllipse(pen, p0.X - 0.5f * scale, p0.Y - 0.4f * scale, scale, scale);
                    g.DrawLine(pen, p0.X - 0.5f * scale, p0.Y + 0.1f * scale, p0.X + 0.5f * scale, p0.Y + 0.1f * scale);
                    g.FillPolygon(brush, W);
                    g.FillPolygon(brush1, E); g.DrawPolygon(pen, E);
                    break;
                // Line drawing made of arcs and straight segments. angle is converted to radians
                // once here because every Transform call below takes radians. The start and sweep
                // values are screen degrees passed straight to DrawArc, measured clockwise from
                // the positive x axis.
                case 12:                    
                    float R1 = 0.2943f;
                    float D1 = 0.092841f;
                    float D2 = 0.029273f;
                    float D3 = 0.143394f;
                    float D4 = 0.204788f;
                    float D5 = 0.084045f;
                    float D6 = 0.545811f;
                    angle *= f0;

                    // The radius overload returns the square that bounds a circle of radius·scale
                    // pixels around the transformed center, which is the rectangle DrawArc
                    // expects.
                    g.DrawArc(pen, Transform(scale, angle, p0, 0.1f, 0.5f, 0.1f), 180, 81);
                    g.DrawArc(pen, Transform(scale, angle, p0, 1f, 1f, 1f), 156, 24);
                    g.DrawLine(pen, Transform(scale, angle, p0, 0, 1), 
                        Transform(scale, angle, p0, 0, 0.25f));
                    g.DrawArc(pen, Transform(scale, angle, p0, -D1, -D2, R1), -72, 109);
                    g.DrawLine(pen, Transform(scale, angle, p0, D3, -D4),
                        Transform(scale, angle, p0, -D3, D4));
                    g.DrawArc(pen, Transform(scale, angle, p0, D1, D2, R1), 108, 108);
                    g.DrawLine(pen, Transform(scale, angle, p0, 0, -0.25f),
                        Transform(scale, angle, p0, 0, -1));
                    g.DrawArc(pen, Transform(scale, angle, p0, 0, -1.1f, 0.1f), 213, 57);
                    g.DrawLine(pen, Transform(scale, angle, p0, -D5, -D6 - 0.5f), Transform(scale, angle, p0, -D5, -D6));
                    g.DrawArc(pen, Transform(scale, angle, p0, 0, -0.6f, 0.1f), 213, 57);
                    break;
            }
            // The label font is created on each call and freed here; the pen, brush and font
            // passed in stay owned by the caller.
            font1?.Dispose();
        }
        /// <summary>
        /// Maps unit points to pixels: each point is rotated counterclockwise by angle radians,
        /// scaled, and added to p0 with y negated, because screen y grows downward. With scale 10
        /// and p0 at (40,50), the point (0,1) maps to (40,40) at angle 0; at pi/2, where sin is 1
        /// and cos is 0, it maps to (30,50), left of the center.
        /// </summary>
        public static PointF[] Transform(float scale, float angle, PointF p0, PointF[] points)
        {
            var sin = (float)Math.Sin(angle);
            var cos = (float)Math.Cos(angle);
            var trans = new PointF[points.Length];
            for (var i = 0; i < points.Length; i++)
            {
                var x = p0.X + scale*(points[i].X*cos - points[i].Y*sin);
                var y = p0.Y - scale*(points[i].X*sin + points[i].Y*cos);
                trans[i] = new PointF(x, y);
            }
            return trans;
        }
        /// <summary>
        /// Single-point form of the same mapping, used by style 12 for line ends.
        /// </summary>
        public static PointF Transform(float scale, float angle, PointF p0, float x, float y)
        {
            var sin = (float)Math.Sin(angle);
            var cos = (float)Math.Cos(angle);
            var x1 = p0.X + scale*(x*cos - y*sin);
            var y1 = p0.Y - scale*(x*sin + y*cos);
            return new PointF(x1, y1);
        }
        /// <summary>
        /// Maps a circle's center in the same way and returns the square that bounds it; the radius
        /// is only scaled, since a circle needs no rotation.
        /// </summary>
        public static RectangleF Transform(float scale, float angle, PointF p0, float x, float y, float radius)
        {
            var sin = (float)Math.Sin(angle);
            var cos = (float)Math.Cos(angle);
            var x1 = p0.X + scale*(x*cos - y*sin);
            var y1 = p0.Y - scale*(x*sin + y*cos);
            var r1 = scale*radius;
            return new RectangleF(x1 - r1, y1 - r1, 2*r1, 2*r1);
        }
        /// <summary>
        /// Draws character i of text centered on pt and turned to match the rose. GDI+
        /// RotateTransform turns clockwise on screen, so 360 - angle turns the letter
        /// counterclockwise by angle degrees, the same sense as Transform. ResetTransform then
        /// clears the whole transform, including any the caller had set.
        /// </summary>
        static void DrawText(Graphics g, PointF pt, Font font, string text, int i,  float angle)
        {
            var s = text.Substring(i, 1);
            g.TranslateTransform(pt.X, pt.Y);
            g.RotateTransform(360-angle);
            // GenericTypographic measures without extra padding, so offsetting by half the
            // measured size centers the glyph on pt.
            StringFormat sf = StringFormat.GenericTypographic;
            var sz = g.MeasureString(s, font, PointF.Empty, sf);
            g.DrawString(s, font, Brushes.Black, -sz.Width / 2, -sz.Height / 2, sf);
            g.ResetTransform();
        }
        /// <summary>
        /// The held background no longer matches the new bounds, so it is dropped and Paint reads
        /// fresh pixels until CaptureBackground runs again. A hidden control skips this whole step.
        /// </summary>
        private void NorthArrow_Resize(object sender, EventArgs e)
        {
            if (!Visible) return;
            m_background?.Dispose();
            m_background = null;
            UpdateCompass(ClientRectangle);
            Invalidate();
        }
        /// <summary>
        /// Resets the base-class mode before calling StartChange; a right click also opens the
        /// style menu at the click point.
        /// </summary>
        private void NorthArrow_MouseDown(object sender, MouseEventArgs e)
        {
            m_mode = (int)EnumMouseMode.None;
            StartChange(sender, e);
            if (e.Button == MouseButtons.Right) m_menu.Show(this, e.Location);
        }
        /// <summary>
        /// Tags 1 to 13 map to styles 0 to 12, so this path also reaches styles 9 to 12, which the
        /// Index setter does not accept. Invalidate is needed because UpdateCompass only rebuilds
        /// the bitmap.
        /// </summary>
        private void NorthArrow_MenuClick(object sender, EventArgs e)
        {
            var i = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            if (i > 0 && i <= 13)
            {
                m_idx = i - 1; UpdateCompass(ClientRectangle); Invalidate();
            }
        }
        /// <summary>
        /// The cached bitmap is kept, and UpdateCompass does nothing until the control is visible
        /// again.
        /// </summary>
        private void NorthArrow_Hide(object sender, EventArgs e)
        {
            Visible = false;
        }
        private void NorthArrow_Settings(object sender, EventArgs e)
        {
            DialogService.Show("Not yet implemented!");
        }
        /// <summary>
        /// Left empty so nothing is erased or painted before the Paint handler, which draws the
        /// captured GL pixels itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        /// <summary>
        /// Text form of the settings: writes a [Section] header, then key=value lines for Style,
        /// Angle in degrees, Left, Top and Visible, in that order.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("Style={0}", m_idx);
            fo.WriteLine("Angle={0}", m_angle);            
            fo.WriteLine("Left={0}", Left);
            fo.WriteLine("Top={0}", Top);
            fo.WriteLine("Visible={0}", Visible.ToString());
        }
        /// <summary>
        /// Writes the same five keys through the IniFile API, with Left and Top stored as doubles.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section, string Prefix = "")
        {
            fi.WriteInteger(Section, "Style", m_idx);
            fi.WriteDouble(Section, "Angle", m_angle);
            fi.WriteDouble(Section, "Left", Left);
            fi.WriteDouble(Section, "Top", Top);
            fi.WriteBoolean(Section, "Visible", Visible);
        }
        /// <summary>
        /// Restores the saved keys with the defaults style 0, angle 0, position 0,0 and visible.
        /// Style is used as read, so a value outside 0 to 12 draws an empty rose, and with a viewer
        /// attached UpdateCompass replaces the restored angle with the viewer's.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section, string Prefix = "")
        {
            m_idx = fi.ReadInteger(Section, "Style", 0);            
            m_angle = (float)fi.ReadDouble(Section, "Angle", 0);
            Left = fi.ReadInteger(Section, "Left", 0);
            Top = fi.ReadInteger(Section, "Top", 0);
            Visible = fi.ReadBoolean(Section, "Visible", true);
            UpdateCompass(ClientRectangle);
        }
        /// <summary>
        /// Releases the GDI objects this control created; the shared Brushes members used in
        /// DrawCompass are not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                m_bitmap?.Dispose();
                m_background?.Dispose();
                m_font?.Dispose();
                m_pen?.Dispose();
                m_brush?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer layout; the constructor replaces its 50 by 50 size.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // NorthArrow
            // 
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NorthArrow";
            this.Size = new System.Drawing.Size(50, 50);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
