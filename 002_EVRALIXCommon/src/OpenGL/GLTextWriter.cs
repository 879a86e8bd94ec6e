/*
 * Draws text, labels, symbols, images and axis marks with GDI+ onto one large ARGB bitmap, then
 * shows that bitmap in OpenGL as a grid of Texture tiles of up to 256 pixels a side. The
 * constructor sizes the bitmap and builds the tiles. Drawing then builds up on the bitmap until
 * ClearScreen, and only DrawTexture copies it into the tiles and puts it on screen. DeleteTextures
 * empties the tile list, after which most methods do nothing, and Dispose frees the bitmap and the
 * GL textures.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using OpenTK.Graphics.OpenGL;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.OpenGL
{
  using Graphics = System.Drawing.Graphics;

  public class GLTextWriter : IDisposable
  {
    #region Local Vars
    private Viewer m_viewer;
    private List<Texture> m_textures;
    /// <summary>
    /// GL texture names of the tiles, kept in their own list so DeleteTextures can free them after
    /// the tile list is emptied.
    /// </summary>
    private List<int> m_texId;
    /// <summary>
    /// Shared GDI+ surface that every Draw method paints on, in pixels with y pointing down.
    /// </summary>
    private Bitmap m_bitmap;
    private bool m_disposed;
    /// <summary>
    /// 1024 is a floor: the constructor can only raise width and height, and does so to the largest
    /// screen's size when the GL version is 1100 or more.
    /// </summary>
    private int m_width = 1024;
    private int m_height = 1024;
    /// <summary>
    /// Used only by DrawTest.
    /// </summary>
    private Font m_font = new Font("Arial", 10);
    private Color m_color = Color.Black;
    #endregion //Local Vars


    public GLTextWriter(Viewer viewer, int width, int height)
    {
      int d = 256;
      m_viewer = viewer;
      int x, y, w, h;
      if (m_viewer.VersionGL >= 1100) // after OpenGL 1.0
      {
        for (int n = 0; n < Screen.AllScreens.Length; n++)
        {
          Screen screen = Screen.AllScreens[n];
          m_height = Math.Max(m_height, screen.Bounds.Height);
          m_width = Math.Max(m_width, screen.Bounds.Width);
        }
      }

      m_textures = [];
      m_texId = [];

      // Rows and columns are d pixels, and edge tiles take the remainder: a height of 1080 gives
      // rows at 0, 256, 512, 768 and 1024, the last 56 high. A zero or odd size is raised to an
      // even one, so a 1-pixel remainder becomes 2 and that tile reaches one pixel past the
      // bitmap.
      for (y = 0; y < m_height; y += d)
      {
        h = d;
        if (y + h > m_height) h = m_height - y;
        while (h == 0 || (h % 2 > 0)) h++;
        for (x = 0; x < m_width; x += d)
        {
          w = d;
          if (x + w > m_width) w = m_width - x;
          if (w == 0 || (w % 2 > 0)) w++;
          Rectangle rect = new Rectangle(x, y, w, h);
          Texture txtr = new Texture(rect);
          m_textures.Add(txtr);
          m_texId.Add(txtr.ID);

        }
      }

      m_bitmap = new Bitmap(m_width, m_height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      m_bitmap.MakeTransparent();

    }
    /// <summary>
    /// Fills the bitmap with transparent pixels; the screen changes only on the next DrawTexture.
    /// Returns at once after DeleteTextures, and any exception is swallowed.
    /// </summary>
    public void ClearScreen()
    {
      try
      {
        if (m_textures.Count < 1) return;
        using (Graphics g = Graphics.FromImage(m_bitmap))
        {
          g.TextRenderingHint = TextRenderingHint.AntiAlias;
          g.Clear(Color.Transparent);
        }
        m_bitmap.MakeTransparent();
      }
      catch
      {
      }

    }
    /// <summary>
    /// Diagnostic frame inset by one pixel, with both diagonals and the text centred in red when
    /// text is given.
    /// </summary>
    private void DrawTest(Graphics g, RectangleF r, string text)
    {
      r.Inflate(-1, -1);
      g.DrawRectangle(Pens.Red, r.Left, r.Top,
        r.Width, r.Height);
      if (!string.IsNullOrEmpty(text))
      {
        g.DrawLine(Pens.Yellow, r.Left, r.Bottom, r.Right, r.Top);
        g.DrawLine(Pens.Cyan, r.Left, r.Top, r.Right, r.Bottom);
        SizeF size = g.MeasureString(text, m_font);
        PointF loc = new PointF(r.Left + (r.Width - size.Width) / 2,
          r.Top + (r.Height - size.Height) / 2);
        g.DrawString(text, m_font, Brushes.Red, loc);
      }
    }
    /// <summary>
    /// Draws text at a pixel anchor and returns the four corners of its rotated bounding box, or
    /// null if drawing throws. align picks which of nine reference points of the measured box sits
    /// on the anchor, offX and offY then shift it in the text's rotated frame, and angle turns it
    /// in degrees about its centre. A null brush or font becomes black or a 10-point
    /// StringConstants.FontName face.
    /// </summary>
    public PointF[] DrawString(string text, Font font, Brush brush, PointF point, TextAlign align,
      float offX = 0, float offY = 0, float angle = 0,
      bool fillBackground = false, SolidBrush fillBrush = null,
      bool drawBox = false, Pen boxStyle = null,
      bool outlineText = false, SolidBrush outlinedBrush = null)
    {
      if (brush == null) brush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
      if (font == null) font = new Font(StringConstants.FontName, 10);
      float x;
      float y;

      using (Graphics gr = Graphics.FromImage(m_bitmap))
      {
        gr.TextRenderingHint = TextRenderingHint.AntiAlias;
        SizeF fontMetric = gr.MeasureString(text, font);
        PointF[] xy = new PointF[4];
        x = point.X;
        // The bitmap is created with m_height rows, so this adds zero.
        y = point.Y + m_height - m_bitmap.Height;
        // align is read as a 3×3 grid, with column align % 3 and row align / 3, each giving a
        // factor of +1, 0 or −1. Example: 0 gives (+1, +1), moving the centre right and down by
        // half the text so the anchor becomes the top-left corner; 4 gives (0, 0) and centres the
        // text; 8 puts the anchor at the bottom-right.
        int iAlignX = 2 - (int)align % 3 - 1;
        int iAlignY = 2 - (int)align / 3 - 1;
        float sin_a = (float)Math.Sin(angle * Math.PI / 180);
        float cos_a = (float)Math.Cos(angle * Math.PI / 180);
        float dx = fontMetric.Width / 2.0F;
        float dy = fontMetric.Height / 2.0F;
        x = x + iAlignX * (dx) * cos_a - iAlignY * (dy) * sin_a;
        y = y + iAlignX * (dx) * sin_a + iAlignY * (dy) * cos_a;
        // Offsets turn with the text; at angle 0 a positive offY lowers y, so offY = 5 moves the
        // text 5 pixels up.
        x = x + offX * cos_a + offY * sin_a;
        y = y + offX * sin_a - offY * cos_a;
        // Corners of the centred box after rotation, ordered top-left, top-right, bottom-right,
        // bottom-left as at angle 0; the same box is drawn below.
        xy[0] = new PointF(x - dx * cos_a + dy * sin_a, y - dx * sin_a - dy * cos_a);
        xy[1] = new PointF(x + dx * cos_a + dy * sin_a, y + dx * sin_a - dy * cos_a);
        xy[2] = new PointF(x + dx * cos_a - dy * sin_a, y + dx * sin_a + dy * cos_a);
        xy[3] = new PointF(x - dx * cos_a - dy * sin_a, y - dx * sin_a + dy * cos_a);
        try
        {
          // Translating to the box centre before rotating turns the text about its own centre.
          gr.TranslateTransform(x, y);
          if (angle != 0) gr.RotateTransform(angle);

          PointF t = new PointF(-dx, -dy);
          RectangleF rect = new RectangleF(t.X, t.Y - 1, fontMetric.Width, fontMetric.Height + 1);
            if (fillBackground && fillBrush != null && fillBrush.Color != Color.Transparent)
          {
            gr.FillRectangle(fillBrush, rect);
          }
          if (drawBox && boxStyle != null && boxStyle.DashStyle != DashStyle.Custom
            && boxStyle.Width > 0 && boxStyle.Color != Color.Transparent)
          {
            gr.DrawRectangle(boxStyle ?? Pens.Black, rect.X, rect.Y, rect.Width , rect.Height);
          }

          if (outlineText && outlinedBrush != null)
          {
            // Outline mode requires brush to be a SolidBrush; any other brush type throws here and
            // the method returns null.
            Color c = ((SolidBrush)(brush)).Color;
            CustomDraw.DrawOutlinedText(gr, text, font, 0, 0, new Pen(c), new Pen(outlinedBrush.Color));
          }
          else
          {
            gr.DrawString(text, font, brush, t);
          }

          gr.ResetTransform();
          return xy;
        }
        catch(Exception ex) 
        {
          string msg = ex.Message;
        }
      }
      return null;

    }
    /// <summary>
    /// Works like DrawString but places the text differently: offsets are added to the half sizes
    /// and scaled by the alignment factors, so at align 4 offX and offY have no effect, and the row
    /// factor enters x with the opposite sign.
    /// </summary>
    public PointF[] DrawString_bak(string text, Font font, Brush brush, PointF point, TextAlign align,
      float offX = 0, float offY = 0, float angle = 0,
      bool fillBackground = false, SolidBrush fillBrush = null,
      bool drawBox = false, Pen boxStyle = null,
      bool outlineText = false, SolidBrush outlinedBrush = null)
    {
      if (brush == null) brush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
      if (font == null) font = new Font(StringConstants.FontName, 10);
      float x;
      float y;

      using (Graphics gr = Graphics.FromImage(m_bitmap))
      {
        gr.TextRenderingHint = TextRenderingHint.AntiAlias;
        SizeF fontMetric = gr.MeasureString(text, font);
        PointF[] xy = new PointF[4];
        x = point.X;
        y = point.Y + m_height - m_bitmap.Height;
        int iAlignX = 2 - (int)align % 3 - 1;
        int iAlignY = 2 - (int)align / 3 - 1;
        float sin_a = (float)Math.Sin(angle * Math.PI / 180);
        float cos_a = (float)Math.Cos(angle * Math.PI / 180);
        float extX = fontMetric.Width / 2.0F;
        float extY = fontMetric.Height / 2.0F;
        x = x + iAlignX * (extX + offX) * cos_a + iAlignY * (extY + offY) * sin_a;
        y = y + iAlignX * (extX + offX) * sin_a + iAlignY * (extY + offY) * cos_a;
        xy[0] = new PointF(x - extX * cos_a + extY * sin_a, y - extX * sin_a - extY * cos_a);
        xy[1] = new PointF(x + extX * cos_a + extY * sin_a, y + extX * sin_a - extY * cos_a);
        xy[2] = new PointF(x + extX * cos_a - extY * sin_a, y + extX * sin_a + extY * cos_a);
        xy[3] = new PointF(x - extX * cos_a - extY * sin_a, y - extX * sin_a + extY * cos_a);
        try
        {
          gr.TranslateTransform(x, y);
          if (angle != 0) gr.RotateTransform(angle);

          PointF t = new PointF(-extX, -extY);
          RectangleF rect = new RectangleF(t.X, t.Y - 1, fontMetric.Width, fontMetric.Height + 1);
          if (fillBackground && fillBrush != null && fillBrush.Color != Color.Transparent)
          {
            gr.FillRectangle(fillBrush, rect);
          }
          if (drawBox && boxStyle != null && boxStyle.DashStyle != DashStyle.Custom
            && boxStyle.Width > 0 && boxStyle.Color != Color.Transparent)
          {
            gr.DrawRectangle(boxStyle ?? Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
          }

          if (outlineText && outlinedBrush != null)
          {
            Color c = ((SolidBrush)(brush)).Color;
            CustomDraw.DrawOutlinedText(gr, text, font, 0, 0, new Pen(c), new Pen(outlinedBrush.Color));
          }
          else
          {
            gr.DrawString(text, font, brush, t);
          }

          gr.ResetTransform();
          return xy;
        }
        catch (Exception ex)
        {
          string msg = ex.Message;
        }
      }
      return null;

    }
    /// <summary>
    /// Turns a TextLabel and its LabelStyle into DrawString arguments and returns its corners, or
    /// null for a null label or a failed draw. Without a style the text is centred (align 4) in
    /// black in the default font, with no fill, box or outline. A transparent fill or outline
    /// colour yields a null brush, which DrawString skips.
    /// </summary>
    public PointF[] DrawLabel(TextLabel label, PointF point)
    {
      if (label == null) return null;
      string text = label.Text;
      LabelStyle style = label.Style;
      Font font = (style != null && style.Font != null)
          ? style.Font
          : new Font(StringConstants.FontName, 10);
      Brush brush = style != null ? style.Brush : new SolidBrush(Color.Black);
      SolidBrush fillBrush = (style != null && style.FillColor != Color.Transparent)
          ? new SolidBrush(style.FillColor) : null;
      Pen boxStyle = style != null ? style.BoxOutline : null;
      EVRALIX.Common.Geometry.TextAlign align = (EVRALIX.Common.Geometry.TextAlign)(style != null ? style.Align : 4);
      SolidBrush outlinedBrush = (style != null && style.TextOutline != Color.Transparent)
          ? new SolidBrush(style.TextOutline) : null;
      bool fillBackground = style != null ? style.IsBgFilled : false;
      bool drawBox = style != null ? style.IsBoxVisible : false;
      bool outlineText = style != null ? style.IsOutlined : false;

      return DrawString(
          text, font, brush,
          point,
          align,
          label.Offset.X, label.Offset.Y,
          label.Angle,
          fillBackground, fillBrush,
          drawBox, boxStyle,
          outlineText, outlinedBrush
      );
    }
    /// <summary>
    /// The symbol draws itself at the point; exactly (0, 0) equals PointF.Empty and draws nothing.
    /// </summary>
    public void DrawSymbol(SymbolObject symbol, PointF point)
    {
      if (symbol == null || point == PointF.Empty) return;
      using (Graphics gr = Graphics.FromImage(m_bitmap))
      {
        float x = point.X;
        float y = point.Y + m_height - m_bitmap.Height;
        symbol.DrawGDI(gr, x, y);
      }

    }

    public int Width
    {
      get { return m_bitmap.Width; }
    }
    /// <summary>
    /// Returns 0 once the tile list is empty; otherwise returns the bitmap height, logging and
    /// rethrowing if the bitmap is missing or has no area.
    /// </summary>
    public int Height
    {
      get
      {
        if (m_textures.Count < 1) return 0;
        try
        {
          if (m_bitmap == null)
            throw new InvalidOperationException("Bitmap is not initialized.");
          if (m_bitmap.Width <= 0 || m_bitmap.Height <= 0)
            throw new InvalidOperationException("Bitmap dimensions are invalid.");

          return m_bitmap.Height;
        }
        catch (InvalidOperationException ex)
        {
          Console.WriteLine("Invalid operation: " + ex.Message);
          throw;
        }
        catch (Exception ex)
        {
          Console.WriteLine("Unexpected error: " + ex.Message);
          throw;
        }
      }
    }
    /// <summary>
    /// Each tile is refreshed from the whole bitmap and drawn with m_height passed to Draw; the
    /// current colour is left white afterwards for later geometry.
    /// </summary>
    public void DrawTexture(bool is3D)
    {
      GL.Color3(Color.Transparent);
      GL.PolygonMode(MaterialFace.FrontAndBack, PolygonMode.Fill);
      foreach (Texture txtr in m_textures)
      {
        txtr.UpdateTexture(m_bitmap);
        txtr.Draw(m_height);
      }
      GL.Color3(Color.White);

    }
    /// <summary>
    /// With the list empty, DrawTexture draws nothing and ClearScreen, DrawAxes and Height return
    /// early.
    /// </summary>
    public void DeleteTextures()
    {
      // Clear all textures from the list
      m_textures.Clear();
      // The GL textures are deleted by their stored IDs before the ID list is emptied.
      foreach (int id in m_texId) GL.DeleteTexture(id);
      m_texId.Clear();
    }
    public void DrawImage(Bitmap bmp, Rectangle rect)
    {
      using (Graphics gr = Graphics.FromImage(m_bitmap))
      {
        gr.DrawImage(bmp, rect);
      }
    }
    /// <summary>
    /// points[0] is the origin and points[1] to points[3] are the ends of the X, Y and Z axes; each
    /// end is joined to the origin and labelled with its letter. Fewer than four points draw
    /// nothing.
    /// </summary>
    public void DrawAxes(Rectangle rect, PointF[] points)
    {
      if (points == null || points.Length < 4 || m_textures.Count < 1) return;
      using (Graphics gr = Graphics.FromImage(m_bitmap))
      {
        Pen p = Pens.Black;
        Brush b = Brushes.Black;
        Font font = new Font("Arial", 10);
        string label = "XYZ";
        for (int i = 0; i < 3; i++)
        {
          gr.DrawLine(p, points[0], points[i + 1]);
          gr.DrawString(label.Substring(i, 1), font, b, points[i + 1]);
        }

      }

    }
    #region Destructor and dispose
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The flag is set on every path, so later calls release nothing.
    /// </summary>
    private void Dispose(bool manual)
    {
      // Check to see if Dispose has already been called
      if (!this.m_disposed)
      {
        // If this is a call to Dispose,
        // dispose all managed resources.
        if (manual)
        {
          if (m_bitmap != null) m_bitmap.Dispose();
          DeleteTextures();
        }
      }
      m_disposed = true;
    }
    ~GLTextWriter()
    {
      Dispose();
    }
    #endregion Destructor and dispose

  }
}
