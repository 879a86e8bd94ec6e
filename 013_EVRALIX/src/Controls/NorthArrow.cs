using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;

namespace EVRALIX.Controls
{
  /// <summary>
  /// A user control drawing an image of a compass, with the
  /// viewer's north direction.
  /// </summary>
  public class NorthArrow : EvralixControl
  {
    /// <summary>
    /// Simple accessibility representation for the NorthArrow control.
    /// </summary>
    public class NorthArrowAccessibleObject : EVRALIX.Common.SystemHelpers.Controls.EvralixControl.EvralixControlAccessibleObject
    {
      private readonly NorthArrow _owner;

      /// <summary>
      /// Initializes a new accessibility object for the compass image viewer.
      /// </summary>
      /// <param name="owner">NorthArrow instance this accessibility wrapper describes.</param>
      public NorthArrowAccessibleObject(NorthArrow owner) : base(owner)
      {
        _owner = owner;
      }

      /// <summary>
      /// Gets or sets the accessible name announced by assistive technologies.
      /// Defaults to "North Arrow" when no explicit name is provided.
      /// </summary>
      public override string Name
      {
        get
        {
          // The owner's AccessibleName wins when set. Otherwise the name is "North Arrow".
          return !string.IsNullOrEmpty(_owner.AccessibleName) ? _owner.AccessibleName : "North Arrow";
        }
        set => base.Name = value;
      }

      /// <summary>
      /// Gets the current value describing the rotation of the compass.
      /// </summary>
      public override string Value => $"Rotation {_owner.m_angle:0.#}°";

      /// <summary>
      /// Provides an accessible description for the compass widget.
      /// </summary>
      public override string Description
      {
        get
        {
          // The style number is m_idx + 1, matching the "Style N" menu text. Example: m_idx 0
          // reads "style 1".
          return !string.IsNullOrEmpty(_owner.AccessibleDescription)
            ? _owner.AccessibleDescription
            : $"Compass north indicator, style {_owner.m_idx + 1}";
        }
      }
    }

    /// <summary>
    /// Shared base graphics objects for the compass.
    /// </summary>
    protected Font m_font;
    protected SolidBrush m_brush;
    protected Pen m_pen;

    private float   m_drawnAngle;
    private int     m_drawnIdx;
    private Size    m_drawnSize;

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// the viewer that has the "north" direction.
    /// </summary>
    protected Viewer      m_viewer;
    /// <summary>
    /// The index of compass to display.
    /// </summary>
    protected int         m_idx;

    public int Index
    {
      get { return m_idx; }
      set
      {
        if (value >= 0 && value <= 8 && m_idx != value)
        {
          m_idx = value;
          UpdateCompass(this.ClientRectangle);
        }
      }
    }

    /// <summary>
    /// The current angle.
    /// </summary>
    protected float       m_angle;
    public float Angle
    {
      get { return m_angle; }
      set
      {
        m_angle = value;
      }
    }

    /// <summary>
    /// the bitmap.
    /// </summary>
    protected Bitmap      m_bitmap;

    #region Construction / Destruction
    /// <summary>
    /// an image representing the north arrow.
    /// </summary>
    public NorthArrow(Control parent, Viewer viewer)
    {
      m_font   = new Font(StringConstants.FontName, 10);
      m_brush  = new SolidBrush(Color.Black);
      m_pen    = new Pen(Color.Black);

      // NaN and -1 match no real angle or style, so nothing counts as already drawn until the
      // first bitmap is made.
      m_drawnAngle = float.NaN;
      m_drawnIdx = -1;
      m_drawnSize = Size.Empty;

      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      m_viewer  = viewer;

      // This runs after InitializeComponent, so this name and the 80x100 size below replace the
      // designer's values.
      this.Name = "North Arrow";
      AccessibleName = Name;

      this.Width     = 80;
      this.Height    = 100;
      
      // Menu
      InitContextMenu();

      // Events.
      this.Paint               += new PaintEventHandler(this.NorthArrow_Paint);
      this.Resize              += new EventHandler(this.NorthArrow_Resize);
      this.MouseDown           += new MouseEventHandler(this.NorthArrow_MouseDown);
      this.MouseMove           += new MouseEventHandler(this.DoingChange);
      this.MouseUp             += new MouseEventHandler(this.EndChange);
      // Setting BackColor to Transparent throws unless this style is set first.
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      // Together with the empty OnPaintBackground, this means no background is painted, so only
      // the bitmap's pixels are drawn.
      this.SetStyle(ControlStyles.Opaque, true);
      this.BackColor = Color.Transparent;

      // The first bitmap is built here, before the control is added to its parent.
      UpdateCompass(this.ClientRectangle);
      AddToParent(parent, true);
    }

    /// <summary>
    /// Initializes the context menu.
    /// </summary>
    public void InitContextMenu()
    {
      m_menu       = new ContextMenuStrip();
      // Creates thirteen items, tagged 1 to 13, for styles 0 to 12. The Hide item has no tag.
      for (int i = 0; i <= 12; ++i)
      {
        this.AddMenuItem(i + 1, string.Format("Style {0}", i + 1));
      }
      m_menu.Items.Add("Hide", null, new EventHandler(NorthArrow_Hide));
    }

    private void AddMenuItem(int tag, string text)
    {
      ToolStripMenuItem mnu  = new ToolStripMenuItem(text, null, new EventHandler(NorthArrow_MenuClick));
      mnu.Tag = tag;
      m_menu.Items.Add(mnu);
    }
    #endregion

    #region Events
    private void NorthArrow_Paint(object sender, PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      // The whole look comes from the cached bitmap. Paint never draws the compass directly.
      g.DrawImage(m_bitmap, 0, 0);
    }
    #endregion
    
    #region Compass rendering

    /// <summary>
    /// Updates the compass bitmap when the visible size or orientation changes.
    /// </summary>
    /// <param name="rect">Rectangle describing the drawing area available.</param>
    public void UpdateCompass(Rectangle rect)
    {
      // A zero-sized Bitmap cannot be created, and a hidden control needs no image. In either case
      // the previous bitmap stays as it is.
      if (!Visible || rect.Height == 0 || rect.Width == 0)
      {
        return;
      }

      // When a viewer is attached, its angle wins over any stored m_angle, including one read from
      // a file.
      float angle = (m_viewer != null) ? m_viewer.Angle : m_angle;
      // Redraw only when the style, size or angle differs from the last one drawn. Because
      // m_drawnAngle starts as NaN and NaN never equals anything, the first call always draws.
      if (m_bitmap != null && m_drawnIdx == m_idx && m_drawnSize == rect.Size && m_drawnAngle == angle)
      {
        return;
      }
      m_angle = angle;

      // The old bitmap is released before it is replaced. Only this method and Dispose free it.
      m_bitmap?.Dispose();
      m_bitmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      using (Graphics g = Graphics.FromImage(m_bitmap))
      {
        DrawCompass(g, rect, m_pen, m_brush, m_font, m_idx, m_angle);
      }
      m_drawnIdx = m_idx;
      m_drawnSize = rect.Size;
      m_drawnAngle = angle;
    } // UpdateCompass

    /// <summary>
    /// Rasterizes a compass style to the supplied graphics surface.
    /// </summary>
    /// <param name="g">Target graphics context (caller owns lifetime).</param>
    /// <param name="rect">Rectangle that defines the drawing bounds.</param>
    /// <param name="pen">Pen used for outlines. Caller owns lifetime.</param>
    /// <param name="brush">Fill brush used for arrow interiors. Caller owns lifetime.</param>
    /// <param name="font">Text font used for cardinal labels. Caller owns lifetime.</param>
    /// <param name="code">Compass style index.</param>
    /// <param name="angle">Rotation angle in degrees.</param>
    public static void DrawCompass(Graphics g, Rectangle rect, Pen pen, Brush brush, Font font, int code = 0, float angle = 0)
    {
      const float    c_d2r    = (float)(Math.PI / 180);
      // All shapes rotate about the centre of rect.
      PointF   p0       = new PointF(0.5f * rect.Width, 0.5f * rect.Height);
      PointF   p_0      = new PointF(0, 0);
      PointF   p_1      = new PointF(0, 1);
      PointF   p_2      = new PointF(0, 1.3f);

      // The letters are in counterclockwise order because arm i is turned by i·90°
      // counterclockwise: 0 = N, 90 = W, 180 = S, 270 = E.
      string   ch       = "NWSE";
      // By default only the N arm gets a label. Styles 0–3 replace this to label all four arms.
      bool[]   b        = new bool[] { true, false, false, false };
      Brush    bw      = Brushes.White;

      PointF[] p;
      PointF[] p1;
      PointF[] p2;

      // L is the size of one compass unit in pixels. It leaves room for labels placed 1.3 units
      // from the centre. Example: an 80x100 client area gives p0 = (40, 50) and L = 40 / 1.5 ≈
      // 26.7, so labels sit about 34.7 px from the centre.
      float    L        = Math.Min(p0.X, p0.Y) / (float)1.5;
      g.Clip = new Region(rect);
      // The font is sized in pixels at half a unit, so text scales with the control. The floor of
      // 1 keeps the size positive when L reaches 0 in a very small rectangle, because Font rejects
      // sizes of zero or less.
      using (var fontLocal = new Font(font.FontFamily, Math.Max(1.0f, (float)(0.5 * L)), font.Style, GraphicsUnit.Pixel))
      {
        float    xA;
        float    xB;
        float    a1;
        float    b1;
        float    x;
        float    x1;
        float    y1;
        float    y2;
        float    y3;
        float    y4;

        // A style outside 0–12 falls through to default, which draws nothing and leaves the bitmap
        // transparent.
        switch (code)
        {
          default:
            break;

          case 0:
            a1 = 0.211325f;
            b = new bool[] { true, true, true, true };

            // Outline
            p = new PointF[]{p_2,p_0,
                             new PointF( a1,  a1),
                             p_1,
                             new PointF(-a1,  a1)};
            // Each pass draws one arm turned a further 90°. Point 0 is the label anchor beyond the
            // tip. Points 1–4 are the centre, the right flank, the tip and the left flank.
            for (var i = 0; i < 4; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(bw, p2);
              // The triangle centre, right flank, tip fills only the right half of the arm dark.
              // The white fill before it forms the other half.
              g.FillPolygon(brush, new PointF[] { p1[1], p1[2], p1[3] });
              g.DrawPolygon(pen, p2);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 3:
            a1 = 0.211325f;
            b = new bool[] { true, true, true, true };

            // Outline
            p = new PointF[]{p_2,p_0,
                             new PointF( a1,  a1),
                             p_1,
                             new PointF(-a1,  a1)};
            // The arms are drawn first so the circle painted after the loop covers their inner
            // ends.
            for (var i = 0; i < 4; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(bw, p2);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[2], p1[3] });
              g.DrawPolygon(pen, p2);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }

            // Circle
            g.FillEllipse(bw, p0.X - (float)(0.5 * L), p0.Y - (float)(0.5 * L), L, L);
            g.DrawEllipse(pen, p0.X - (float)(0.5 * L), p0.Y - (float)(0.5 * L), L, L);
            g.DrawEllipse(pen, p0.X - 0.45f * L, p0.Y - 0.45f * L, 0.9f * L, 0.9f * L);
            break;

          case 4:
            xA = 0.116337f;
            xB = 0.104224f;
            x = 0.208337f;
            x1 = 0.282843f;

            // Outline
            p = new PointF[]{p_2,p_0,
                             new PointF(xA,  xA),
                             p_1,
                             new PointF(-xA,  xA),
                             new PointF(-xB,  x),
                             new PointF(-x1,  x1),
                             new PointF(-x,  xB)};
            // The silver and white discs go under the arms, so they are painted before the loop.
            g.FillEllipse(Brushes.Silver, p0.X - 0.55f * L, p0.Y - 0.55f * L, 1.1f * L, 1.1f * L);
            g.FillEllipse(bw, p0.X - 0.45f * L, p0.Y - 0.45f * L, 0.9f * L, 0.9f * L);
            for (var i = 0; i < 4; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              // Points 4–7 form a smaller diagonal arm between this arm and the next one, sharing
              // the left flank point.
              var p3 = new PointF[] { p1[4], p1[5], p1[6], p1[7] };
              g.FillPolygon(bw, p2);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[2], p1[3] });
              g.DrawPolygon(pen, p2);
              g.FillPolygon(bw, p3);
              g.FillPolygon(brush, new PointF[] { p1[4], p1[5], p1[6] });
              g.DrawPolygon(pen, p3);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 1:
            xA = 0.302207f;
            xB = 0.186973f;
            a1 = 0.459619f;
            b = new bool[] { true, true, true, true };

            // Outline
            p = new PointF[]{p_2,p_0,
                             new PointF(xB,  xA),
                             p_1,
                             new PointF(-xB,  xA),
                             new PointF(-a1,  a1),
                             new PointF(-xA,  xB)};
            for (var i = 0; i < 4; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              // The diagonal arm shares the centre point and the left flank of the main arm.
              var p3 = new PointF[] { p1[1], p1[4], p1[5], p1[6] };
              g.FillPolygon(bw, p2);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[2], p1[3] });
              g.DrawPolygon(pen, p2);
              g.FillPolygon(bw, p3);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[4], p1[5] });
              g.DrawPolygon(pen, p3);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 2:
            xA = 0.233535f;
            xB = 0.100907f;
            a1 = 0.38908f;
            b = new bool[] { true, true, true, true };

            // Outline
            p = new PointF[]{p_2,p_0,
                             new PointF(xB,  xA),
                             p_1,
                             new PointF(-xB,  xA),
                             new PointF(-a1,  a1),
                             new PointF(-xA,  xB)};
            for (var i = 0; i < 4; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              var p3 = new PointF[] { p1[1], p1[4], p1[5], p1[6] };
              g.FillPolygon(bw, p2);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[2], p1[3] });
              g.DrawPolygon(pen, p2);
              g.FillPolygon(bw, p3);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[4], p1[5] });
              g.DrawPolygon(pen, p3);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 5:
            xA = 0.5f;
            xB = 0.866025f;
            a1 = 0.57735f;
            // The label anchor sits 0.25 units below the centre, inside the arrow, rather than
            // beyond the tip.
            p = new PointF[]{new PointF(0, -0.25f),p_1,
                             new PointF(xA,  -xB),
                             new PointF(0,  -a1),
                             new PointF(-xA,  -xB)};
            // The loop runs once, so only the north arrow is drawn, and i = 0 selects "N".
            for (var i = 0; i < 1; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(bw, p2);
              g.DrawPolygon(pen, p2);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 6:
            xA = 0.5f;
            xB = 0.866025f;
            a1 = 0.57735f;
            y1 = 0.806815f;
            y2 = 0.420461f;
            y3 = 0.762369f;
            y4 = 0.519615f;
            p = new PointF[]{p_2,p_1,
                             new PointF(xA,  -xB),
                             new PointF(0,  -a1),
                             new PointF(-xA,  -xB),
                             new PointF(0,  y1),
                             new PointF(y2,  -y3),
                             new PointF(0,  -y4) };
            for (var i = 0; i < 1; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(bw, p2);
              g.DrawPolygon(pen, p2);
              // The dark triangle is filled after the outline so it stays on top.
              g.FillPolygon(brush, new PointF[] { p1[5], p1[6], p1[7] });
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 7:
            xA = 0.5f;
            xB = 0.866025f;
            a1 = 0.57735f;
            p = new PointF[]{p_2,p_1,
                             new PointF(xA,  -xB),
                             new PointF(0,  -a1),
                             new PointF(-xA,  -xB)};
            // The full-radius disc is painted first so the arrow shows over it.
            g.FillEllipse(bw, p0.X - (float)(L), p0.Y - (float)(L), 2 * L, 2 * L);
            g.DrawEllipse(pen, p0.X - (float)(L), p0.Y - (float)(L), 2 * L, 2 * L);
            for (var i = 0; i < 1; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              p2 = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(brush, p2);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            break;

          case 8:
            var a = (float)(0.1);
            b1 = 0.094152f;
            a1 = 0.284843f;
            y1 = 0.3f;
            y2 = 1.015157f;
            p = new PointF[]{p_2,p_1,
                             new PointF(b1,  a1),
                             new PointF(0,  y1),
                             new PointF(-b1,  a1),
                             new PointF(0,  -y1),
                             new PointF(b1,  -y2),
                             new PointF(0,  -1),
                             new PointF(-b1,  -y2)};
            for (var i = 0; i < 1; i++)
            {
              // Arrow
              p1 = Transform(L, (angle + i * 90) * c_d2r, p0, p);
              // The shaft is drawn before the two heads so their fills cover its ends.
              g.DrawLine(pen, p1[3], p1[5]);
              p = new PointF[] { p1[1], p1[2], p1[3], p1[4] };
              g.FillPolygon(bw, p);
              g.FillPolygon(brush, new PointF[] { p1[1], p1[3], p1[4] });
              g.DrawPolygon(pen, p);
              p2 = new PointF[] { p1[5], p1[6], p1[7], p1[8] };
              g.FillPolygon(bw, p2);
              g.FillPolygon(brush, new PointF[] { p1[5], p1[6], p1[7] });
              g.DrawPolygon(pen, p2);
              // Label
              if (b[i])
              {
                DrawText(g, p1[0], fontLocal, ch, i, angle);
              }
            }
            // Circle
            g.FillEllipse(bw, p0.X - a * L, p0.Y - a * L, 2 * a * L, 2 * a * L);
            // GDI+ pie angles run clockwise from the +x axis and are not rotated. Filling the
            // quadrants that start at 0° and 180° shades two opposite quarters.
            for (var i = 0; i < 4; i++)
            {
              if (i % 2 == 0)
              {
                g.FillPie(brush, p0.X - a * L, p0.Y - a * L, 2 * a * L, 2 * a * L, i * 90f, 90f);
              }
            }
            g.DrawEllipse(pen, p0.X - a * L, p0.Y - a * L, 2 * a * L, 2 * a * L);
            break;

          case 9:
            a1 = 0.144804f;
            b1 = 0.166675f;
            xA = 0.266025f;
            x = 0.065813f;
            x1 = 0.245667f;
            xB = 0.866025f;
            y1 = 0.179841f;
            y2 = 0.366025f;
            y3 = 0.078978f;

            p1 = new PointF[] { new PointF(-b1,  -xA),p_1,new PointF(b1,  -xA),new PointF(x,  -xA),
                                new PointF(0,  0.23387f),new PointF(-x,  -xA) };

            p2 = new PointF[] { new PointF(-x1,  -xB),new PointF(-y1,  -y2),new PointF(-y3,  -y2),
                                new PointF(0.118474f,  -0.666025f),new PointF(y3,  -y2),new PointF(y1,  -y2),
                                new PointF(x1,  -xB),new PointF(a1,  -xB),new PointF(-0.09653f,  -0.499351f),
                                new PointF(-a1,  -xB) };

            // Styles 9 and 10 are two filled shapes with no letter labels. p1 and p2 are reused as
            // input and then as the transformed output.
            p1 = Transform(L, angle * c_d2r, p0, p1);
            p2 = Transform(L, angle * c_d2r, p0, p2);

            g.FillPolygon(brush, p1);
            g.FillPolygon(brush, p2);
            break;

          case 10:
            x = 0.15f;
            x1 = 0.05f;
            y1 = 0.440192f;
            y2 = 0.581298f;
            y3 = 0.021491f;
            y4 = 0.25f;

            p1 = new PointF[] { p_1,new PointF(x,  y1),new PointF(x1,  y1),new PointF(x1,  -1),
                                new PointF(-x1,  -1),new PointF(-x1,  y1),new PointF(-x,  y1)};
    
            p2 = new PointF[] { new PointF(-y4,  -y2),new PointF(-y4,  y3),new PointF(-x,  y3),
                                new PointF(x,  -0.406954f),new PointF(x,  y3),new PointF(y4,  y3),
                                new PointF(y4,  -y2),new PointF(x,  -y2),new PointF(-x,  -0.152854f),
                                new PointF(-x,  -y2) };

            p1 = Transform(L, angle * c_d2r, p0, p1);
            p2 = Transform(L, angle * c_d2r, p0, p2);

            g.FillPolygon(brush, p1);
            g.FillPolygon(brush, p2);
            break;

          case 11:
            xA = 0.245667f;
            xB = 0.866025f;
            y1 = 0.401395f;
            y2 = 0.201395f;
            x = 0.15f;
            y4 = 0.25f;

            p1 = new PointF[] { p_1,new PointF(xA,  -xB),new PointF(0,  -0.57735f),new PointF(-xA,  -xB) };
            p2 = new PointF[] { new PointF(-y4,  -y1),new PointF(-y4,  y2),new PointF(-x,  y2),
                                new PointF(x,  -0.22705f),new PointF(x, y2),new PointF(y4, y2),
                                new PointF(y4,  -y1),new PointF(x,  -y1),new PointF(-x,  0.02705f),
                                new PointF(-x,  -y1)};

            p1 = Transform(L, angle * c_d2r, p0, p1);
            p2 = Transform(L, angle * c_d2r, p0, p2);

            // The circle and the line through it are fixed and do not rotate. Only the polygons
            // follow the angle.
            g.FillEllipse(bw, p0.X - (float)(0.5 * L), p0.Y - 0.4f * L, L, L);
            g.DrawEllipse(pen, p0.X - (float)(0.5 * L), p0.Y - 0.4f * L, L, L);
            g.DrawLine(pen, p0.X - (float)(0.5 * L), p0.Y + 0.1f * L, p0.X + (float)(0.5 * L), p0.Y + 0.1f * L);
            g.FillPolygon(brush, p1);
            g.FillPolygon(bw, p2);
            g.DrawPolygon(pen, p2);
            break;

          case 12:
            a1 = 0.2943f;
            xA = 0.092841f;
            xB = 0.029273f;
            x = 0.143394f;
            y1 = 0.204788f;
            x1 = 0.084045f;
            y2 = 0.545811f;
            angle *= c_d2r;

            g.DrawArc(pen, Transform(L, angle, p0, 0.1f, 0.5f, 0.1f), 180, 81);
            g.DrawArc(pen, Transform(L, angle, p0, 1, 1, 1), 156, 24);

            g.DrawLine(pen, Transform(L, angle, p0, 0, 1), Transform(L, angle, p0, 0, 0.25f));

            g.DrawArc(pen, Transform(L, angle, p0, -xA, -xB, a1), -72, 109);
            g.DrawLine(pen, Transform(L, angle, p0, x, -y1), Transform(L, angle, p0, -x, y1));
            g.DrawArc(pen, Transform(L, angle, p0, xA, xB, a1), 108, 108);

            g.DrawLine(pen, Transform(L, angle, p0, 0, -0.25f), Transform(L, angle, p0, 0, -1));

            g.DrawArc(pen, Transform(L, angle, p0, 0, -1.1f, 0.1f), 213, 57);
            g.DrawLine(pen, Transform(L, angle, p0, -x1, -y2 - 0.5f), Transform(L, angle, p0, -x1, -y2));
            g.DrawArc(pen, Transform(L, angle, p0, 0f, -0.6f, 0.1f), 213, 57);
            break;
        }
      }
    }

    #endregion

    #region Utility

    /// <summary>
    /// Rotates a collection of 2D points around a pivot.
    /// </summary>
    /// <param name="scale">Pixels per compass unit.</param>
    /// <param name="angle">Rotation angle in radians.</param>
    /// <param name="p0">Pivot point used for rotation.</param>
    /// <param name="points">Input points describing the shape.</param>
    /// <returns>Array of transformed points.</returns>
    public static PointF[] Transform(float scale, float angle, PointF p0, PointF[] points)
    {
      // The angle is in radians. Callers convert from degrees with c_d2r.
      float sinAngle = (float)Math.Sin(angle);
      float cosAngle = (float)Math.Cos(angle);
      int count = points.Length;
      PointF[] Array = new PointF[count];
      for (int i = 0; i < count; ++i)
      {
        float x = p0.X + scale * (points[i].X * cosAngle - points[i].Y * sinAngle);
        // The y term is subtracted because screen y grows downward. Compass +y therefore points
        // up, and a positive angle turns shapes counterclockwise on screen. Example: scale 20, p0
        // (40, 50), point (0, 1): at angle 0 it maps to (40, 30); at π/2 it maps to (20, 50).
        float y = p0.Y - scale * (points[i].X * sinAngle + points[i].Y * cosAngle);
        Array[i] = new PointF(x, y);
      } // for
      return Array;
    } // Transform

    /// <summary>
    /// Rotates and scales a single 2D point around a pivot.
    /// </summary>
    /// <param name="scale">Pixels per compass unit.</param>
    /// <param name="angle">Rotation angle in radians.</param>
    /// <param name="p0">Pivot point used for rotation.</param>
    /// <param name="x">X coordinate of the source point.</param>
    /// <param name="y">Y coordinate of the source point.</param>
    /// <returns>Rotated point.</returns>
    public static PointF Transform(float scale, float angle, PointF p0, float x, float y)
    {
      float sinAngle = (float)Math.Sin(angle);
      float cosAngle = (float)Math.Cos(angle);
      float x1 = p0.X + scale * (x * cosAngle - y * sinAngle);
      float y1 = p0.Y - scale * (x * sinAngle + y * cosAngle);
      return new PointF(x1, y1);
    } // Transform
    
    /// <summary>
    /// Rotates and scales a 2D rectangle around a pivot.
    /// </summary>
    /// <param name="scale">Pixels per compass unit.</param>
    /// <param name="angle">Rotation angle in radians.</param>
    /// <param name="p0">Pivot point used for rotation.</param>
    /// <param name="x">X coordinate of the source point.</param>
    /// <param name="y">Y coordinate of the source point.</param>
    /// <param name="radius">Half-width and half-height of the rectangle.</param>
    /// <returns>Rotated rectangle.</returns>
    public static RectangleF Transform(float scale, float angle, PointF p0, float x, float y, float radius)
    {
      float sinAngle = (float)Math.Sin(angle);
      float cosAngle = (float)Math.Cos(angle);
      float x1 = p0.X + scale * (x * cosAngle - y * sinAngle);
      float y1 = p0.Y - scale * (x * sinAngle + y * cosAngle);
      float r1 = scale * radius;
      return new RectangleF(x1 - r1, y1 - r1, 2 * r1, 2 * r1);
    } // Transform
    
    /// <summary>
    /// Draws a rotated string on a Graphics object.
    /// </summary>
    /// <param name="g">Graphics context. The caller retains ownership.</param>
    /// <param name="pt">Anchor point for the text.</param>
    /// <param name="font">Font to use when rendering. Caller owns lifetime.</param>
    /// <param name="text">Text to draw.</param>
    /// <param name="i">Character index to render from the string.</param>
    /// <param name="angle">Rotation angle of the label in degrees.</param>
    private static void DrawText(Graphics g, PointF pt, Font font, string text, int i, float angle)
    {
      // i must be between 0 and 3 to pick a letter from "NWSE".
      string sub = text.Substring(i, 1);
      g.TranslateTransform(pt.X, pt.Y);
      // RotateTransform turns clockwise, so 360 − angle turns the letter counterclockwise by the
      // same angle as its arm.
      g.RotateTransform(360.0f - angle);
      StringFormat format = StringFormat.GenericTypographic;
      SizeF size = g.MeasureString(sub, font, PointF.Empty, format);
      g.DrawString(sub, font, Brushes.Black, -size.Width / 2, -size.Height / 2, format);
      // This clears the whole transform rather than restoring an earlier one, so each label starts
      // again from identity.
      g.ResetTransform();
    } // DrawText

    #endregion

    #region Events

    private void NorthArrow_Resize(object sender, System.EventArgs e)
    {
      if (!this.Visible)
      {
        return;
      }
      // The bitmap matches the client size, so every resize needs a new one before repainting.
      UpdateCompass(this.ClientRectangle);
      Invalidate();
    }

    private void NorthArrow_MouseDown(object sender, MouseEventArgs e)
    {
      m_mode         =  0;
      StartChange(sender, e);
      // The right button also starts a change before the menu opens.
      if (e.Button == MouseButtons.Right)
      {
        m_menu.Show(this, e.Location);
      }
    }

    private void NorthArrow_MenuClick(object sender, EventArgs e)
    {
      ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
      int tag = Convert.ToInt32(mnu.Tag);
      // A tag from 1 to 13 maps to style tag − 1, from 0 to 12. Any other tag is ignored.
      if (tag > 0 && tag <= 13)
      {
        m_idx = tag - 1;
        UpdateCompass(this.ClientRectangle);
        // UpdateCompass only rebuilds the bitmap, so Invalidate is needed to show it.
        Invalidate();
      }
    }

    private void NorthArrow_Hide(object sender, EventArgs e)
    {
      this.Visible = false;
    }

    private void NorthArrow_Settings(object sender, EventArgs e)
    {
      MessageBox.Show("Not yet implemented!");
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Left empty on purpose; the base background painting would otherwise paint over the
    /// transparent areas of the compass.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // Do not call the base class implementation because we paint the entire background.
    }
    #endregion

    #region Script Save / Restore

    /// <summary>
    /// Writes this UserControl to a stream writer in INI file format.
    /// </summary>
    /// <param name="fo">Stream writer for the file being written to.</param>
    /// <param name="Section">Section prefix, e.g. "Page 2 Shape 1"</param>
    public override void WriteIniFile(StreamWriter fo, string Section)
    {
      fo.WriteLine("[{0}]", Section);
      fo.WriteLine("Style={0}", m_idx);
      fo.WriteLine("Angle={0}", m_angle);
      fo.WriteLine("Left={0}", this.Left);
      fo.WriteLine("Top={0}", this.Top);
      // Visible is written as "True" or "False".
      fo.WriteLine("Visible={0}", this.Visible.ToString());
    }

    /// <summary>
    /// Writes this userControl to an INI file.
    /// </summary>
    /// 
    /// <param name="fi">An INI file object for writing to an INI file.</param>
    /// <param name="Section">Section name in the INI file</param>
    /// <param name="Prefix">Keyword prefix within this Section.</param>
    public override void WriteIniFile(IniFile fi, string Section, string Prefix = "")
    {
      fi.WriteInteger(Section, "Style", m_idx);
      fi.WriteDouble(Section, "Angle", m_angle);
      fi.WriteDouble(Section, "Left", this.Left);
      fi.WriteDouble(Section, "Top", this.Top);
      fi.WriteBoolean(Section, "Visible", this.Visible);
    } // WriteIniFile

    /// <summary>
    /// Reads this userControl from an INI file.
    /// </summary>
    /// 
    /// <param name="fi">An INI file object for reading an INI file.</param>
    /// <param name="Section">Section name in the INI file</param>
    /// <param name="Prefix">Keyword prefix within this Section.</param>
    public override void ReadIniFile(IniFile fi, string Section, string Prefix = "")
    {
      m_idx = fi.ReadInteger(Section, "Style", 0);
      // If a viewer is attached, the next UpdateCompass replaces this restored angle with the
      // viewer's.
      m_angle = (float)fi.ReadDouble(Section, "Angle", 0);
      this.Left = fi.ReadInteger(Section, "Left", 0);
      this.Top = fi.ReadInteger(Section, "Top", 0);
      // Visible is set before the redraw, so a control restored as hidden skips building its
      // bitmap.
      this.Visible = fi.ReadBoolean(Section, "Visible", true);
      UpdateCompass(this.ClientRectangle);
    } // ReadIniFile

    #endregion

    protected override AccessibleRole DefaultAccessibleRole => AccessibleRole.Graphic;

    protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
    {
      return new NorthArrowAccessibleObject(this);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        components?.Dispose();
        // The control owns the bitmap, font, pen and brush. DrawCompass only borrows them.
        m_bitmap?.Dispose();
        m_font?.Dispose();
        m_pen?.Dispose();
        m_brush?.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      //
      // NorthArrow
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "NorthArrow";
      this.Size = new System.Drawing.Size(50, 50);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
