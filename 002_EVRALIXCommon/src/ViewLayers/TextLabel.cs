using System.Drawing;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Serializers;
using EVRALIX.Common.SystemHelpers;
using MongoDB.Bson.IO;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Labels are drawn on view layers and are attached to objects on the layer.
    /// </summary>
    [Serializable]
    [MongoDB.Bson.Serialization.Attributes.BsonSerializer(typeof(Common.Graphics.Serializers.TextLabelSerialier))]
    public class TextLabel
    {
        /// <summary>
        /// The text together with the style has to fit into the bounds
        /// </summary>
        protected List<string> m_lines = new List<string>();
        /// <summary>
        /// The Measure string may overestimate the actual value. The GetBounds should be one pixel bigger,
        /// so that the gap is 1 pixel.
        /// </summary>
        protected float m_gap = 2.0f;
        /// <summary>
        /// Shared by reference when assigned through Style, so editing it in place affects every
        /// label holding the same instance.
        /// </summary>
        protected LabelStyle m_style;
        protected float m_angle;
        protected SizeF m_size = new SizeF(0.0f, 0.0f);

        #region properties
        /// <summary>
        /// Angle in radians
        /// </summary>
        public float Angle
        {
            get { return m_angle; }
            set { m_angle = value; }
        }

        /// <summary>
        /// Lines are joined and split on '\n' only, so "a\nb" gives two lines, and a "\r" from
        /// "\r\n" input stays at the end of a line.
        /// </summary>
        public string Text
        {
            get { return string.Join("\n", m_lines); }
            // Setting Text re-measures the box, so Style must already be non-null here; every
            // constructor sets it before Text.
            set
            {
                m_lines.Clear();
                m_lines.AddRange(value.Split('\n'));
                UpdateSize();
            }
        }

        /// <summary>
        /// Assigning a style re-measures the text. Changing the properties of the current style in
        /// place does not, so Size can go stale until Text, Style or Gap is set again.
        /// </summary>
        public LabelStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
                UpdateSize();
            }
        }

        public SizeF Size => m_size;

        /// <summary>
        /// The gap is used above, below and between lines and on both sides horizontally, so
        /// changing it resizes the box.
        /// </summary>
        public float Gap
        {
            get { return m_gap; }
            set
            {
                m_gap = value;
                UpdateSize();
            }
        }
        #endregion

        /// <summary>
        /// This is used when an individual label has to be toggled, e.g. for GIS
        /// features, which can be added to a text layer in the TriangleNet GIS viewer
        /// The text label belongs to exactly one layer. Layer and text label should have
        /// the same visibility. Visible should be set to false when the layer switches
        /// off the visibility of the text labels.
        /// </summary>
        public bool Visible = true;

        /// <summary>
        /// Used when features are edited.
        /// </summary>
        public bool ShowText = true;
        public bool ShowSymbol = true;

        /// <summary>
        /// Symbol to be drawn with text label
        /// </summary>
        public SymbolObject Symbol = new SymbolObject();

        /// <summary>
        /// Marker used when current label to show feature location, e.g.when
        /// layout of text in editboxes changes
        /// </summary>
        public Graphics.Controls.MarkerSettings MarkerSymbol;
        /// <summary>
        /// Offset of text relative to feature point location
        /// </summary>
        public PointF Offset;

        /// <summary>
        /// Set externally - one can use the label position, which is the center of the
        /// text box to check if the mouse position is inside or use the bounds.
        /// Bounds have to be build dynamically and be deep copied with mongodb write/read
        /// </summary>
        public List<Point3D> Bounds;
        /// <summary>The label's quad in pixels where the label layer last placed it; null before.</summary>
        [MongoDB.Bson.Serialization.Attributes.BsonIgnore]
        public EVRALIX.Visualization.Text.TextQuad? PlacedQuadPx;

        /// <summary>
        /// Position of the label: label is drawn on a view, in case of OpenGL onto a
        /// model view (text labels in view space).
        /// </summary>
        public Point3D Position;

        public int ID;

        /// <summary>
        /// Parent is usually the ownber layer
        /// </summary>
        public object Parent;

        /// <summary>
        /// Create an empty label
        /// </summary>
        public TextLabel() { m_style = new LabelStyle(); }

        /// <summary>
        /// Chains to the parameterless constructor so that the default style exists before Text
        /// triggers measuring.
        /// </summary>
        public TextLabel(double x, double y, double z, string text) : this()
        {
            Text = text;
            Position = new Point3D(x, y, z);
        }

        /// <summary>
        /// Does not chain to this(); the style is set first because the Text setter measures with
        /// it.
        /// </summary>
        public TextLabel(Point3D pt, string text, LabelStyle style)
        {
            // A null style falls back to a new default so that measuring and drawing never see
            // null.
            m_style = style ?? new LabelStyle();
            Text = text;
            Position = pt;
        }

        /// <summary>
        ///  Alternative Constructor
        /// </summary>
        /// <param name="text"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="id"></param>
        /// <param name="angle"></param>
        public TextLabel(string text, double x, double y, double z, int id, float angle = 0) : this()
        {
            ID = id;
            Position = new Point3D(x, y, z);
            Text = text;
            Angle = angle;
        }

        /// <summary>
        /// Only X and Y are transformed; Z is kept. A null transformation leaves the position
        /// unchanged.
        /// </summary>
        public void ChangeCoordSys(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            if (trans != null)
            {
                (double x, double y) = Cartography.Transform(trans, Position.X, Position.Y);
                Position.X = x;
                Position.Y = y;
            }
        }

        public void ToggleVisibility() => Visible = !Visible;
        /// <summary>
        /// Only Left and Right swap; Center is kept as it is.
        /// </summary>
        public void FlipHorizontalAlignment()
        {
            if (m_style != null)
            {
                m_style.HAlign = m_style.HAlign switch
                {
                    System.Windows.Forms.HorizontalAlignment.Left => System.Windows.Forms.HorizontalAlignment.Right,
                    System.Windows.Forms.HorizontalAlignment.Right => System.Windows.Forms.HorizontalAlignment.Left,
                    _ => m_style.HAlign
                };
            }
        }
        /// <summary>
        /// With Top = 0, Center = 1 and Bottom = 2, subtracting from Bottom swaps Top and Bottom
        /// and keeps Center.
        /// </summary>
        public void FlipVerticalAlignment()
        {
            if (m_style != null)
            {
                m_style.VAlign = (System.Windows.Forms.VisualStyles.VerticalAlignment)System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom - (int)m_style.VAlign;
            }
        }

        /// <summary>
        /// When layer labels are changed there are two update options:
        /// 1) the complete layout is used (and the text may change)
        /// 2) the label layout is changed individually, but the text in the 
        /// text box editboxes remains same
        /// 
        /// In case of 2) just update the following props which are shown in the editboxes:
        /// Angle, Style, Gap, Offset, ShowText, MarkerSymbol, Symbol, Visibility
        /// </summary>
        /// <param name="lbl"></param>
        /// <param name="layout"></param>
        public void UpdateProperties(TextLabel lbl, bool layout = true)
        {
            if (!layout)
            {
                ID = lbl.ID;
                // A new point is built so that moving this label later does not move lbl.
                Position = new Point3D(lbl.Position.X, lbl.Position.Y, lbl.Position.Z);
                Text = lbl.Text;
                // Bounds are deep cloned so the two labels never share one polygon list.
                Bounds = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(lbl.Bounds);
            }

            Angle = lbl.Angle;
            // The style goes through GetStyle, and the Style setter re-measures the box with it.
            Style = lbl.Style.GetStyle();
            Gap = lbl.Gap;
            Offset = new PointF(lbl.Offset.X, lbl.Offset.Y);
            ShowText = lbl.ShowText;
            ShowSymbol = lbl.ShowSymbol;
            // MarkerSymbol, Symbol and Parent are assigned by reference and stay shared with lbl.
            MarkerSymbol = lbl.MarkerSymbol;
            Symbol = lbl.Symbol;
            Visible = lbl.Visible;
            Parent = lbl.Parent;
        }

        /// <summary>
        /// This procedure recalculates the size of the text box
        /// </summary>
        private void UpdateSize()
        {
            float w = 0, h = m_gap;
            // A 1x1 bitmap only supplies a Graphics object for MeasureString; nothing is drawn on
            // it.
            using (Image txt = new Bitmap(1, 1))
            {
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(txt);
                foreach (string line in m_lines)
                {
                    SizeF size = g.MeasureString(line, m_style.Font);
                    h += size.Height + m_gap;
                    if (w < size.Width) w = size.Width;
                }
            }
            m_size = new SizeF(w + 2 * m_gap, h);
        }

        /// <summary>
		/// This procedure draws the text lines at the given position
		/// </summary>
		/// <param name="g"></param>
		/// <param name="pt"></param>
		public void Draw(System.Drawing.Graphics g, PointF pt)
        {
            int count = m_lines.Count;
            if (count < 1) return;

            Brush color = new SolidBrush(m_style.TextColor);

            float wBase = pt.X;
            float hBase = pt.Y;
            // This is the height slot of each line, with the outer gaps removed. Example: height
            // 36, gap 2 and two lines give 16 per line.
            float gap = (m_size.Height - 2 * m_gap) / count;
            if (m_style.VAlign == System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom)
            {
                hBase -= m_size.Height;
            }
            else if (m_style.VAlign == System.Windows.Forms.VisualStyles.VerticalAlignment.Center)
            {
                hBase -= m_size.Height / 2f;
            }

            for (int i = 0; i < count; i++)
            {
                SizeF intasize = g.MeasureString(m_lines[i], m_style.Font);

                if (m_style.HAlign == System.Windows.Forms.HorizontalAlignment.Right)
                {
                    wBase = pt.X - intasize.Width;
                }
                else if (m_style.HAlign == System.Windows.Forms.HorizontalAlignment.Center)
                {
                    wBase = pt.X - intasize.Width / 2f;
                }

                // Each line is centred vertically in its slot. Example: slot 16, line 15 high, so
                // line 0 is drawn at hBase + 2 + 8 - 7.5.
                g.DrawString(m_lines[i], m_style.Font, color, wBase + m_gap, hBase + m_gap + (i + 0.5f) * gap - 0.5f * intasize.Height);
            }
        }

        /// <summary>
        /// Emits only two vertices, a segment of half-length length through Position and
        /// perpendicular to Angle. The caller has to be inside a GL.Begin/GL.End pair.
        /// </summary>
        public void DrawTick(double length)
        {
            OpenTK.Graphics.OpenGL.GL.Vertex2(Position.X - length * Math.Sin(Angle), Position.Y + length * Math.Cos(Angle));
            OpenTK.Graphics.OpenGL.GL.Vertex2(Position.X + length * Math.Sin(Angle), Position.Y - length * Math.Cos(Angle));
        }

        /// <summary>
        /// A hit inside the bounds polygon wins. Otherwise the point must lie within tolerance of
        /// Position in both X and Y, which is a square test and not a circle.
        /// </summary>
        public bool IsPointInBounds(Point3D point, float tolerance)
        {
            if (Bounds != null && Geometry.PointInPolygon.CrossingsTest(point, Bounds))
                return true;

            // in case labels has no bounds we test for point location:
            if (Math.Abs(point.X - Position.X) <= tolerance && Math.Abs(point.Y - Position.Y) <= tolerance)
                return true;
            return false;
        }

        /// <summary>
        /// Labels with the same ID count as equal regardless of their text or position, and
        /// GetHashCode agrees with this.
        /// </summary>
        public bool Equals(TextLabel obj)
        {
            if (obj == null || obj == null) return false;
            return ID.Equals(obj.ID);
        }
        public override int GetHashCode() => ID.GetHashCode();
        public override string ToString() => Text;

        #region serialization

        /// <summary>
        /// The field names written here must match the names Read switches on. Lines are stored as
        /// an array so that line breaks survive.
        /// </summary>
        public void Write(MongoDB.Bson.IO.IBsonWriter writer)
        {
            writer.WriteStartDocument();
            writer.WriteStartArray("text");
            foreach (string txt in m_lines)
                writer.WriteString(txt);
            writer.WriteEndArray();
            Position.Write(writer, "position");
            Offset.WritePointF(writer, "offset");
            m_size.WriteSizeF(writer, "size");
            m_style.Write(writer, "style");
            writer.WriteDouble("angle", m_angle);
            writer.WriteDouble("gap", m_gap);
            writer.WriteBoolean("visible", Visible);
            writer.WriteBoolean("showSymbol", ShowSymbol);
            Symbol.Write(writer, "symbol");
            writer.WriteBoolean("showText", ShowText);
            writer.WriteEndDocument();
        }

        public void Read(MongoDB.Bson.IO.IBsonReader reader)
        {
            reader.ReadStartDocument();
            // Fields are matched by name and BSON type, so their order does not matter. Unknown
            // fields, or known names with an unexpected type, are skipped below.
            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
            {
                string name = reader.ReadName();

                switch (reader.GetCurrentBsonType())
                {
                    case MongoDB.Bson.BsonType.Array:
                        // Lines are replaced directly without re-measuring; the size is taken from
                        // the stored "size" field instead.
                        if (name == "text")
                        {
                            reader.ReadStartArray();
                            m_lines.Clear();
                            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                            {
                                m_lines.Add(reader.ReadString());
                            }
                            reader.ReadEndArray();
                        }
                        else if (name == "position")
                        {
                            Position = MongoDB.Bson.Serialization.BsonSerializer.Deserialize<Point3D>(reader);
                        }
                        else if (name == "offset")
                        {
                            Offset.ReadPointF(reader);
                        }
                        else if (name == "size")
                        {
                            m_size.ReadSizeF(reader);
                        }
                        break;
                    case MongoDB.Bson.BsonType.Document:
                        if (name == "symbol")
                        {
                            Symbol.Read(reader);
                        }
                        else if (name == "style")
                        {
                            // Reads into the existing style object, so any label sharing that
                            // instance sees the loaded values.
                            m_style.Read(reader);
                        }
                        break;
                    case MongoDB.Bson.BsonType.Double:
                        if (name == "angle") m_angle = (float)reader.ReadDouble();
                        else if (name == "gap") m_gap = (float)reader.ReadDouble();
                        break;
                    case MongoDB.Bson.BsonType.Boolean:
                        if (name == "visible") Visible = reader.ReadBoolean();
                        else if (name == "showSymbol") ShowSymbol = reader.ReadBoolean();
                        else if (name == "showText") ShowText = reader.ReadBoolean();
                        break;
                    case MongoDB.Bson.BsonType.String:
                        break;
                    default:
                        break;
                }
                // Any element that no case consumed is skipped here, so the loop always advances
                // to the next element.
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Name)
                    reader.SkipName();
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Value)
                    reader.SkipValue();
            }
            reader.ReadEndDocument();
        }
        #endregion

        #region settings code

        /// <summary>
        /// The prefix gets a trailing dot, so "Label" gives keys such as "Label.Caption"; an empty
        /// prefix gives bare keys.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string section, string prefix)
        {
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }
            fo.WriteLine(prefix + "Caption={0}", Text);
            fo.WriteLine(prefix + "Visible={0}", Visible);
            fo.WriteLine(prefix + "ShowSymbol={0}", ShowSymbol);
            fo.WriteLine(prefix + "ShowText={0}", ShowText);

            IniWriter.WritePoint3D(fo, prefix + "Position", Position);
            IniWriter.WritePointF(fo, prefix + "Offset", Offset);

            fo.WriteLine(prefix + "Angle={0}", m_angle);
            m_style?.WriteIniFile(fo, section, prefix + "Style");
            Symbol?.WriteIniFile(fo, section, prefix + "Symbol");
            MarkerSymbol?.Symbol.WriteIniFile(fo, section, prefix + "MarkerSymbol");
        }

        public void WriteIniFile(SystemHelpers.IniFile fi, string section, string prefix)
        {
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }
            fi.WriteString(section, prefix + "Caption", Text);
            fi.WriteBoolean(section, prefix + "Visible", Visible);
            fi.WriteBoolean(section, prefix + "ShowSymbol", ShowSymbol);
            fi.WriteBoolean(section, prefix + "ShowText", ShowText);

            fi.WritePoint3D(section, prefix + "Position", Position);
            fi.WritePointF(section, prefix + "Offset", Offset);
            fi.WriteDouble(section, prefix + "Angle", Angle);
            // The style is written with prefix + "Style", matching the keys ReadIniFile reads the
            // style from.
            Style?.WriteIniFile(fi, section, prefix + "Style");
        }

        /// <summary>
        /// loadText can be set to false when the text label is modified, i.e. label can
        /// be moved (e.g. Offset property)
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="section"></param>
        /// <param name="prefix"></param>
        /// <param name="loadText"></param>
        public void ReadIniFile(SystemHelpers.IniFile fi, string section, string prefix, bool loadText = true)
        {
            if (!string.IsNullOrWhiteSpace(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }

            // With loadText false the current text and size are kept and only the layout is read.
            if (loadText) Text = fi.ReadString(section, prefix + "Caption", string.Empty);
            Visible = fi.ReadBoolean(section, prefix + "Visible", true);
            ShowSymbol = fi.ReadBoolean(section, prefix + "ShowSymbol", true);
            ShowText = fi.ReadBoolean(section, prefix + "ShowText", true);

            Position = fi.ReadPoint3D(section, prefix + "Position", string.Empty);
            Offset = fi.ReadPointF(section, prefix + "Offset", string.Empty);
            m_angle = (float)fi.ReadDouble(section, prefix + "Angle", 0.0);
            // Missing style and symbol objects are created before reading so the reads always have
            // a target.
            m_style ??= new LabelStyle();
            m_style.ReadIniFile(fi, section, prefix + "Style");
            Symbol ??= new SymbolObject();
            Symbol.ReadIniFile(fi, section, prefix + "Symbol");

            MarkerSymbol ??= new Graphics.Controls.MarkerSettings();
            // A fresh symbol is always read and assigned, so any earlier marker symbol is replaced
            // even when the file has no entries for it.
            var symbol = new SymbolObject();
            symbol.ReadIniFile(fi, section, prefix + "MarkerSymbol");
            MarkerSymbol.Symbol = symbol;
        }
        #endregion
    }
}
