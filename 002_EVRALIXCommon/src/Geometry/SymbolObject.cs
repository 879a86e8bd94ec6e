/*
 * Describes a point symbol by its style, size, fill color, outline pen and three flags, and passes
 * these to SymbolShape to paint it with GDI or OpenGL or to render it as a bitmap or texture. The
 * drawn size is m_size multiplied by Scale, and SetScale recomputes Scale from the viewer before
 * drawing. The settings are stored to BSON through Write and Read, which SymbolSerializer is
 * attached to handle, and to INI text through WriteIniFile and ReadIniFile. Clone and
 * GetProperties copy settings between instances but leave Scale out.
 */
using EVRALIX.Common.Graphics.Serializers;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization.Attributes;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Vector3 = OpenTK.Mathematics.Vector3;

namespace EVRALIX.Common.Geometry
{
  [BsonSerializer(typeof(SymbolSerializer))]
  public class SymbolObject
  {
    private bool m_isoutline = true;
    private bool m_isPixel = true;
    private bool m_nostyle = false;
    private Color m_fillcolor = Color.Red;
    /// <summary>
    /// Each instance owns its own Pen; Clone and GetProperties copy only its color and width, so
    /// two symbols never share one Pen object.
    /// </summary>
    private Pen m_outline = new Pen(Color.Black, 1);
    private SymbolStyle m_style = SymbolStyle.Circle;
    private float m_size = 8f;
    /// <summary>
    /// Multiplier applied to m_size by the drawing calls, but not by Bitmap or SymbolTexture.
    /// </summary>
    public float Scale = 0.5f;

    #region --- Contructor(s) ---

    public SymbolObject()
    {
    }

    public SymbolObject(SymbolStyle style, Color color)
    {
      m_style = style;
      m_fillcolor = color;
    }

    #endregion

    #region --- Methods ---

    public SymbolObject Clone()
    {
      SymbolObject sym = new SymbolObject();
      sym.Style = Style;
      sym.Outline.Color = Outline.Color;
      sym.Outline.Width = Outline.Width;
      sym.FillColor = FillColor;
      sym.Size = Size;
      sym.IsOutline = IsOutline;
      sym.IsPixels = IsPixels;
      sym.NoStyle = NoStyle;

      return sym;
    }

    /// <summary>
    /// Sets the scale of the symbol object
    /// </summary>
    /// <param name="viewer"></param>
    /// <param name="trans"></param>
    public void SetScale(Viewer viewer, ICoordinateTransformation trans, Point3D pt, bool NoSymStyle = true)
    {
      // With the default NoSymStyle of true the call does nothing and Scale keeps its previous
      // value.
      if (!NoSymStyle)
      {
        if (!IsPixels)
        {
          // Tells Radius whether the source system is geographic, so it can convert the size at pt
          // accordingly.
          var iscg = trans.SourceCS is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
          var rad = viewer.Radius(new Point3D(pt.X, pt.Y, pt.Z), Size, iscg);
          // For example, if Radius returns 4 for a Size of 8, Scale is 4 / 8 * 0.5 = 0.25, and a
          // later draw uses 8 * 0.25 = 2. A Size of 0 yields an infinite or NaN Scale rather than
          // an exception, because this is float division.
          Scale = (float)rad / Size * 0.5f;
        }
        else
        {
          // Distance takes the inverse transform, and its result is scaled by the same Size and
          // 0.5 factor as the other branch.
          var invTrans = Cartography.GetInvCoordTrans(trans);
          Scale = (float)viewer.Distance(Size, invTrans) / Size * 0.5f;
        }
      }
    }

    /// <summary>
    /// Overwrites this instance's settings in place rather than replacing its pen, so anyone
    /// holding Outline still sees the update; Scale is not copied.
    /// </summary>
    public void GetProperties(SymbolObject sym)
    {
      m_fillcolor = sym.FillColor;
      m_nostyle = sym.NoStyle;
      m_outline.Color = sym.Outline.Color;
      m_outline.Width = sym.Outline.Width;
      m_size = sym.Size;
      m_style = sym.Style;
      m_isPixel = sym.IsPixels;
      m_nostyle = sym.NoStyle;
      m_isoutline = sym.IsOutline;
    }

    /// <summary>
    /// Paints a symbol in the given world coordinates
    /// </summary>
    /// <param name="g"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void DrawGDI(System.Drawing.Graphics g, float x, float y)
    {
      var brush = new SolidBrush(m_fillcolor);
      // With the defaults the symbol is drawn at 8 * 0.5 = 4 units.
      SymbolShape.DrawGDI(g, m_outline, brush, m_style, x, y, m_size * Scale);
    }

    /// <summary>
    /// Paints a symbol in the given world coordinates
    /// </summary>
    /// <param name="viewer"></param>
    /// <param name="trans"></param>
    /// <param name="pt"></param>
    public void DrawOpenGL(Viewer viewer, ICoordinateTransformation trans, Vector3 pt)
    {
      var brush = new SolidBrush(m_fillcolor);
      SymbolShape.DrawOpenGL(viewer, trans, m_outline, brush, m_style, pt.X, pt.Y, pt.Z, Scale * m_size);
    }

    public void DrawOpenGL(Viewer viewer, ICoordinateTransformation trans, Point3D pt)
    {
      var brush = new SolidBrush(m_fillcolor);
      SymbolShape.DrawOpenGL(viewer, trans, m_outline, brush, m_style, pt.X, pt.Y, pt.Z, Scale * m_size);
    }

    /// <summary>
    /// Gets a symbol as a bitmap
    /// </summary>
    /// <returns></returns>
    public Bitmap Bitmap()
    {
      var brush = new SolidBrush(m_fillcolor);
      // Uses the unscaled m_size, so the bitmap does not depend on the current Scale.
      return SymbolShape.Bitmap(m_outline, brush, m_style, m_size);
    }

    public int SymbolTexture()
    {
      var brush = new SolidBrush(m_fillcolor);
      return SymbolShape.GenerateSymbolTexture(m_outline, brush, m_style, m_size);
    }

    #region --- Bson ---

    /// <summary>
    /// Writes the object into the bson stream
    /// </summary>
    public void Write(IBsonWriter writer, string name)
    {
      // An empty name writes an unnamed document, as needed when the symbol is a top-level value
      // or an array element.
      if (string.IsNullOrEmpty(name))
        writer.WriteStartDocument();
      else
        writer.WriteStartDocument(name);
      writer.WriteInt32("style", (int)m_style);
      writer.WriteDouble("size", m_size);
      // The color is stored as its packed ARGB integer, and Read restores it with Color.FromArgb.
      writer.WriteInt32("fill", m_fillcolor.ToArgb());
      writer.WriteDouble("scale", Scale);
      writer.WriteBoolean("noStyle", m_nostyle);
      writer.WriteBoolean("isPixel", m_isPixel);
      writer.WriteBoolean("isOutline", m_isoutline);
      // When the pen is null no outline document is written, and Read then keeps whatever pen the
      // target already has.
      if (m_outline != null)
        m_outline.WritePen(writer, "outline");
      writer.WriteEndDocument();
    }

    /// <summary>
    /// Read the object from the bson stream
    /// </summary>
    public void Read(IBsonReader reader)
    {
      reader.ReadStartDocument();

      // Fields are matched by both name and BSON type, so a known name stored with a different
      // type falls through to the skip below.
      while (reader.ReadBsonType() != BsonType.EndOfDocument)
      {
        string name = reader.ReadName();

        switch (reader.GetCurrentBsonType())
        {
          case BsonType.Int32:
            if (name == "style")
              m_style = (SymbolStyle)reader.ReadInt32();
            else if (name == "fill")
              m_fillcolor = Color.FromArgb(reader.ReadInt32());
            break;
          case BsonType.Double:
            if (name == "size")
              m_size = (float)reader.ReadDouble();
            else if (name == "scale")
              Scale = (float)reader.ReadDouble();
            break;
          case BsonType.Boolean:
            if (name == "noStyle")
              m_nostyle = reader.ReadBoolean();
            else if (name == "isPixel")
              m_isPixel = reader.ReadBoolean();
            else if (name == "isOutline")
              m_isoutline = reader.ReadBoolean();
            break;
          case BsonType.Document:
            if (name == "outline")
            {
              // A pen is created only when it is missing, which can happen after ReadIniFile set
              // it to null.
              if (m_outline == null) m_outline = new Pen(Color.Black);
              m_outline.ReadPen(reader);
            }
            break;
        }

        // Any element the switch did not consume, whether unknown or of an unexpected type, is
        // skipped here so that the next ReadBsonType starts at the following element.
        if (reader.State == BsonReaderState.Name)
          reader.SkipName();

        if (reader.State == BsonReaderState.Value)
          reader.SkipValue();
      }
      reader.ReadEndDocument();
    }
    #endregion

    #region --- input/output ---

    public void WriteIniFile(StreamWriter fo, string section, string prefix)
    {
      // Normalizes the prefix so that "sym" produces keys such as "sym.nostyle", while an empty
      // prefix produces bare keys.
      if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
        prefix = prefix + ".";
      fo.WriteLine(prefix + "nostyle={0}", NoStyle);
      fo.WriteLine(prefix + "isoutline={0}", IsOutline);
      fo.WriteLine(prefix + "isPixel={0}", IsPixels);
      IniWriter.WriteColor(fo, prefix + "fillcolor", m_fillcolor);
      fo.WriteLine(prefix + "style={0}", (int)m_style);
      fo.WriteLine(prefix + "size={0}", m_size);
      fo.WriteLine(prefix + "Scale={0}", Scale);
      IniWriter.WritePen(fo, prefix + "Outline", Outline);
    }

    public void ReadIniFile(IniFile fi, string section, string prefix)
    {
      if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
        prefix = prefix + ".";
      m_nostyle = fi.ReadBoolean(section, prefix + "nostyle", false);
      m_isoutline = fi.ReadBoolean(section, prefix + "isoutline", true);
      m_isPixel = fi.ReadBoolean(section, prefix + "isPixel", true);
      m_fillcolor = fi.ReadColor(section, prefix + "fillcolor", "ff000000");
      // When a key is missing, the defaults used here (style 1, size 10, black fill) differ from
      // the field initializers (Circle, 8, red).
      m_style = (SymbolStyle)fi.ReadInteger(section, prefix + "style", 1);
      m_size = (float)fi.ReadDouble(section, prefix + "size", 10.0);
      Scale = (float)fi.ReadDouble(section, prefix + "Scale", 0.5);
      // A missing Outline key leaves the pen null, and Write then omits the outline document.
      m_outline = fi.ReadPen(section, prefix + "Outline", null);
    }

    #endregion

    public override string ToString()
    {
      // Produces ten comma-separated values: style, size, fill as eight hex digits, outline flag
      // as 1 or 0, dash style, pen width, pen color in hex, nostyle flag, pixel flag and scale. A
      // default symbol gives its style number followed by 8,ffff0000,1,0,1,ff000000,0,1,0.5.
      return string.Format("{0},{1},{2:x8},{3},{4},{5},{6:x8},{7},{8},{9}", (int)m_style, m_size, m_fillcolor.ToArgb(),
                m_isoutline ? 1 : 0, (int)m_outline.DashStyle, m_outline.Width, m_outline.Color.ToArgb(), m_nostyle ? 1 : 0,
                m_isPixel ? 1 : 0, Scale);
    }

    #endregion

    #region --- Properties ---

    /// <summary>
    /// Gets or sets the style
    /// </summary>
    public SymbolStyle Style { get { return m_style; } set { m_style = value; } }

    /// <summary>
    /// Gets or Sets the outline of the symbol
    /// </summary>
    public Pen Outline { get { return m_outline; } set { m_outline = value; } }

    /// <summary>
    /// Gets or sets the fill color of the symbol
    /// </summary>
    public Color FillColor { get { return m_fillcolor; } set { m_fillcolor = value; } }

    /// <summary>
    /// Gets or sets the size
    /// </summary>
    public float Size { get { return m_size; } set { m_size = value; } }

    public bool IsOutline { get { return m_isoutline; } set { m_isoutline = value; } }

    /// <summary>
    /// Selects the branch in SetScale: true scales through Distance with the inverse transform,
    /// false through Radius at the given point.
    /// </summary>
    public bool IsPixels { get { return m_isPixel; } set { m_isPixel = value; } }

    public bool NoStyle { get { return m_nostyle; } set { m_nostyle = value; } }

    #endregion
  }
}
