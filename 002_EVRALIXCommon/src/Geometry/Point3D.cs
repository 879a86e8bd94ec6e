/*
 * Represents a 3D point stored in a three-element array behind X, Y and Z. It gathers the
 * operations other geometry types build on: in-place arithmetic, planar distance and hit tests,
 * OpenGL point drawing, a property-grid editor, and BSON, INI and GeoJSON serialization.
 * Distances, angles and proximity checks use only X and Y. Equality compares each axis within
 * m_epsilon. The Changed event fires only through OnChanged, which Assign(Point3D) calls; the
 * other setters change coordinates silently.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using OpenTK.Graphics.OpenGL;

using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry.Serializers;
using EVRALIX.Common.OpenGL;

using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization.Attributes;

using ProjNet.CoordinateSystems.Transformations;

using System.Text.RegularExpressions;

namespace EVRALIX.Common.Geometry
{
    [BsonSerializer(typeof(Point3DSerializer))]
    [Serializable]
    public class Point3D
    {
        /// <summary>
        /// Per-axis tolerance used by Equals: points differing by up to 0.000001 on every axis
        /// compare equal.
        /// </summary>
        protected static double m_epsilon = 0.000001;
        /// <summary>
        /// Shared backing store for Tag, also exposed by Annotation.Data.
        /// </summary>
        protected object m_object;

        public double X
        {
            get { return m_values[0]; }
            set { m_values[0] = value; }
        }
        public double Y
        {
            get { return m_values[1]; }
            set { m_values[1] = value; }
        }
        public double Z
        {
            get { return m_values[2]; }
            set { m_values[2] = value; }
        }
        public object Tag
        {
            get { return m_object; }
            set { m_object = value; }
        }

        public event EventHandler Changed = null;

        /// <summary>
        /// ReadIniFile and ConvertCoordSys write these elements directly by reference rather than
        /// through the X, Y and Z properties.
        /// </summary>
        protected double[] m_values = new double[3];

        public Point3D()
        {
        }
        public Point3D(double ptX, double ptY, double ptZ = 0)
        {
            X = ptX;
            Y = ptY;
            Z = ptZ;
        }

        /// <summary>
        /// Reprojects X and Y in place through Cartography.Transform. Z is left as it is, and a
        /// null transformation does nothing.
        /// </summary>
        public void ConvertCoordSys(ICoordinateTransformation trans)
        {
            if (trans != null)
            {
                Cartography.Transform(trans, ref m_values[0], ref m_values[1]);
            }
        }

        public void SetCoordinates(double ptX, double ptY, double ptZ)
        {
            X = ptX;
            Y = ptY;
            Z = ptZ;
        }
        public void Assign(double ptX, double ptY)
        {
            X = ptX;
            Y = ptY;
        }
        public void Assign(double ptX, double ptY, double ptZ)
        {
            X = ptX;
            Y = ptY;
            Z = ptZ;
        }
        /// <summary>
        /// Unlike the other setters, this one raises Changed after copying all three coordinates,
        /// unless updateFlag is false.
        /// </summary>
        public void Assign(Point3D pt, bool updateFlag = true)
        {
            X = pt.X;
            Y = pt.Y;
            Z = pt.Z;
            OnChanged(updateFlag);
        }
        public void Offset(double dX, double dY, double dZ = 0)
        {
            X += dX;
            Y += dY;
            Z += dZ;
        }
        public void Add(double x, double y, double z = 0)
        {
            X += x;
            Y += y;
            Z += z;
        }
        public void Add(Point3D pt)
        {
            X += pt.X;
            Y += pt.Y;
            Z += pt.Z;
        }
        /// <summary>
        /// Picks the smaller value on each axis independently, so the result may match neither
        /// input: (1,5,0) and (3,2,4) give (1,2,0). MaxCoords works the same way with the larger
        /// value.
        /// </summary>
        public void MinCoords(Point3D pt1, Point3D pt2)
        {
            X = (pt1.X > pt2.X) ? pt2.X : pt1.X;
            Y = (pt1.Y > pt2.Y) ? pt2.Y : pt1.Y;
            Z = (pt1.Z > pt2.Z) ? pt2.Z : pt1.Z;
        }
        public void MaxCoords(Point3D pt1, Point3D pt2)
        {
            X = (pt1.X < pt2.X) ? pt2.X : pt1.X;
            Y = (pt1.Y < pt2.Y) ? pt2.Y : pt1.Y;
            Z = (pt1.Z < pt2.Z) ? pt2.Z : pt1.Z;
        }
        /// <summary>
        /// The length is computed as a float, so the scaled coordinates carry single-precision
        /// error. A zero vector is left unchanged.
        /// </summary>
        public void Normalize()
        {
            float len = (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
            if (len > 0)
            {
                len = 1 / len;
                X *= len;
                Y *= len;
                Z *= len;
            }
        }

        /// <summary>
        /// Planar distance: Z is ignored here and in every method built on this one.
        /// </summary>
        public double Distance(double x, double y)
        {
            double dx = X - x;
            double dy = Y - y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public double Distance(Point3D pt)
        {
            return Distance(pt.X, pt.Y);
        }

        /// <summary>
        /// Returns the direction from pt to this point in degrees, in the range -180 to 180. With
        /// pt at (0,0) and this point at (0,1), the result is 90.
        /// </summary>
        public double Angle(Point3D pt)
        {
            double dx = X - pt.X;
            double dy = Y - pt.Y;
            return Math.Atan2(dy, dx) * 180.0 / Math.PI;
        }

        /// <summary>
        /// eps acts as a scale factor: the point counts as near when the distance times eps is
        /// under 10. With eps 4, a distance of 2 (product 8) passes and a distance of 3 (product
        /// 12) fails.
        /// </summary>
        public bool NearPoint(Point3D pt, double eps)
        {
            if ((Distance(pt) * eps) < 10)
                return true;
            return false;
        }

        // Do not specify Z for this function
        public double DistanceToSegment(Point3D pt1, Point3D pt2)
        {
            // A segment shorter than 0.000001 is treated as the single point pt1.
            double mag = pt1.Distance(pt2);
            if (mag < 0.000001)
                return Distance(pt1);
            // Rotates the frame so the segment lies along one axis: x, d and e are positions along
            // the segment, while w, y and z are positions across it.
            double A = (pt2.X - pt1.X) / mag;
            double B = (pt1.Y - pt2.Y) / mag;
            double d = A * pt1.X - B * pt1.Y;
            double e = A * pt2.X - B * pt2.Y;
            double x = A * X - B * Y;
            double y = B * pt1.X + A * pt1.Y;
            double z = B * pt2.X + A * pt2.Y;
            double w = B * X + A * Y;
            double dist;
            // If the projection falls between the endpoints, the perpendicular offset is the
            // answer; otherwise the distance to the nearer endpoint is used. With pt1 (0,0) and
            // pt2 (10,0), point (5,3) gives 3, and point (13,4) gives min(hypot(13,4), hypot(3,4))
            // = 5.
            if ((x - d) * (x - e) <= 0)
                dist = Math.Abs(w - y);
            else
                dist = Math.Min(Utilities.HYPOT(x - d, w - y),
                        Utilities.HYPOT(x - e, w - z));
            return dist;
        }
        public bool NearSegment(Point3D pt1, Point3D pt2, double eps)
        {
            // Same scaled test as NearPoint, but with a threshold of 5 instead of 10.
            if ((DistanceToSegment(pt1, pt2) * eps) < 5)
                return true;
            return false;
        }
        // Test whether a given screen point is close to this projected point
        public bool IsClose(PointF point, Graph2D viewer, int tol = 4)
        {
            // Compares in screen space, so tol is in the units viewer.ToScreen returns, and the
            // tolerance region is a square, not a circle.
            PointF pt = viewer.ToScreen(this);
            return (Math.Abs(pt.X - point.X) <= tol && Math.Abs(pt.Y - point.Y) <= tol);
        }
        public bool IsClose(Point3D point, float tol)
        {
            // A square box test on X and Y, unlike IsCloseTo(Point3D, float), which uses round
            // distance.
            return (Math.Abs(X - point.X) <= tol && Math.Abs(Y - point.Y) <= tol);
        }
        public bool IsCloseTo(double x, double y, float tol)
        {
            return (Math.Abs(x - X) <= tol && Math.Abs(y - Y) <= tol);
        }
        public bool IsCloseTo(Point3D pt, float tolerance)
        {
            double d = Distance(pt);
            return d <= tolerance;
        }

        // Test if point falls within the box bounded by the two
        // other points
        public bool IsInside(Point3D pt1, Point3D pt2)
        {
            // Edges count as inside, and the two corners may be given in either order.
            double xmin, ymin, xmax, ymax;
            if (pt1.X < pt2.X)
            {
                xmin = pt1.X;
                xmax = pt2.X;
            }
            else
            {
                xmin = pt2.X;
                xmax = pt1.X;
            }
            if (pt1.Y < pt2.Y)
            {
                ymin = pt1.Y;
                ymax = pt2.Y;
            }
            else
            {
                ymin = pt2.Y;
                ymax = pt1.Y;
            }
            return (X >= xmin && X <= xmax && Y >= ymin && Y <= ymax);
        }

        //Determine if this point is near the point given
        // Tolerance is in map units
        public virtual bool PickObjectAt(Point3D pt, float tolerance)
        {
            if (IsCloseTo(pt, tolerance))
                return true;
            return false;
        }
        public virtual void OnChanged(bool updateFlag)
        {
            // Sends empty event arguments, and only when updateFlag is set and a handler is
            // attached.
            if (updateFlag && Changed != null)
                Changed(this, new System.EventArgs());
        }
        // OpenGL Functions =================================================================
        public void Draw(Viewer viewer, SymbolObject symbol, ICoordinateTransformation trans)
        {
            // Draws the marker as two stacked points. The first is enlarged by the outline width
            // and drawn in the outline color; the second, at symbol.Size in the fill color, is
            // drawn on top, leaving a ring of outline visible. A size of zero or less draws
            // nothing.
            double x = 0;
            double y = 0;
            double z = 0;

            if (symbol.Size <= 0)
                return;

            // Alpha blending lets smoothed point edges and translucent colors mix with what lies
            // behind; blending is switched off again at the end.
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactor.SrcAlpha, BlendingFactor.OneMinusSrcAlpha);
            GL.Enable(EnableCap.PointSmooth);

            GL.PointSize(symbol.Size + symbol.Outline.Width);
            GL.Begin(PrimitiveType.Points);
            GL.Color4(symbol.Outline.Color);
            viewer.Vertex(X, Y, Z, trans);
            GL.End();

            GL.Enable(EnableCap.PointSmooth);
            GL.PointSize(symbol.Size);
            GL.Begin(PrimitiveType.Points);
            GL.Color4(symbol.FillColor);
            viewer.Vertex(X, Y, Z, trans);
            GL.End();

            GL.Disable(EnableCap.Blend);
        }
        public void Draw(View2D viewer, Color color, float size, ICoordinateTransformation trans)
        {
            // Draws one plain point of the given size and color, with no outline and without
            // enabling blending.
            GL.PointSize(size);
            GL.Color4(color);
            GL.Begin(PrimitiveType.Points);
            viewer.Vertex(X, Y, Z, trans);
            GL.End();
        }

        // Display the Properties Form =====================================================
        public virtual void Properties(SystemHelpers.Controls.EvralixControl control, object obj)
        {
            // Needs a control and a Point3D source. Fills the control's DataGridView with X, Y and
            // Z rows (Z to three decimals), shows the grid's parent, stores obj as Source, and
            // attaches KeyPressed and PropertiesUpdate, which read Z back.
            if ((control == null) || !(obj is Point3D))
                return;
            Point3D pt = (Point3D)obj;
            Color bkcolor = Color.FromArgb(0xF0F0F0);

            // control.Data must hold a DataGridView with at least two columns for the cast and
            // styling to succeed.
            DataGridView grid = (DataGridView)control.Data;
            grid.Columns[0].HeaderCell.Style.BackColor = bkcolor;
            grid.Columns[1].HeaderCell.Style.BackColor = bkcolor;
            grid.Columns[0].DefaultCellStyle.BackColor = bkcolor;

            grid.Rows.Clear();
            grid.Rows.Add(new object[] { "X (m)", pt.X.ToString("F2") });
            grid.Rows.Add(new object[] { "Y (m)", pt.Y.ToString("F2") });
            grid.Rows.Add(new object[] { "Z (m)", pt.Z.ToString("F3") });

            for (int i = 0; i < grid.RowCount; i++)
                grid.Rows[i].HeaderCell.Value = String.Format("{0}", i + 1);
            grid.Parent.Visible = true;
            control.Source = obj;
            control.KeyDown += KeyPressed;
            control.Update += PropertiesUpdate;
            control.Button.Enabled = true;
        }
        public void KeyPressed(object sender, KeyEventArgs e)
        {
            if (sender is SystemHelpers.Controls.EvralixControl)
            {
                DataGridView grid = (DataGridView)((SystemHelpers.Controls.EvralixControl)sender).Data;
                // Only Enter in the value cell of row 2, the Z row, is applied; X and Y are never
                // written back. Enter is marked handled in any cell.
                if (e.KeyData == Keys.Enter)
                {
                    int row = grid.CurrentCell.RowIndex;
                    int col = grid.CurrentCell.ColumnIndex;
                    if (row == 2 && col == 1)
                    {
                        Point3D pt = (Point3D)((SystemHelpers.Controls.EvralixControl)sender).Source;
                        // A value that fails to convert is ignored, leaving Z unchanged.
                        try
                        {
                            pt.Z = Convert.ToDouble(grid.Rows[2].Cells[1].Value);
                        }
                        catch { }
                    }
                    e.Handled = true;
                }
            }
        }
        public virtual void PropertiesUpdate(object sender, EventArgs e)
        {
            if (sender is SystemHelpers.Controls.EvralixControl)
            {
                DataGridView grid = (DataGridView)((SystemHelpers.Controls.EvralixControl)sender).Data;
                // Reads Z from row 2 whenever the grid has at least three rows; bad input is
                // ignored, as in KeyPressed.
                if (grid.RowCount > 2)
                {
                    Point3D pt = (Point3D)((SystemHelpers.Controls.EvralixControl)sender).Source;
                    try
                    {
                        pt.Z = Convert.ToDouble(grid.Rows[2].Cells[1].Value);
                    }
                    catch { }
                }
            }
        }
        // Serialization to File System ====================================================
        // BSON Format
        public void Write(IBsonWriter writer, string name)
        {
            // Writes an array of three doubles in X, Y, Z order, the layout Read expects. An empty
            // name writes the array without an element name.
            if (String.IsNullOrEmpty(name))
                writer.WriteStartArray();
            else
                writer.WriteStartArray(name);
            writer.WriteDouble(X);
            writer.WriteDouble(Y);
            writer.WriteDouble(Z);
            writer.WriteEndArray();
        }

        public void Read(IBsonReader reader)
        {
            // Reads back the three-double array Write produces, in the same order.
            reader.ReadStartArray();
            X = reader.ReadDouble();
            Y = reader.ReadDouble();
            Z = reader.ReadDouble();
            reader.ReadEndArray();
        }
        public virtual void WriteIniFile(StreamWriter fo, string Section)
        {
            // Invariant culture keeps "." as the decimal mark, so commas only separate fields and
            // ReadIniFile can split them back.
            fo.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0}={1},{2},{3}", Section, X, Y, Z));
        }
        public virtual void WriteIniFile(SystemHelpers.IniFile fi, string Section, string Key)
        {
            fi.WriteString(Section, Key, String.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z));
        }

        public virtual void ReadIniFile(SystemHelpers.IniFile fi, string Section, string Key, string strPt = "")
        {
            // Needs at least two comma-separated fields; with fewer, the point is left unchanged.
            // A field that fails to parse sets its coordinate to 0, since TryParse writes 0 on
            // failure. A missing third field keeps the current Z, so "1.5,2" gives X 1.5 and Y 2.
            string cfgString = fi.ReadString(Section, Key, strPt);
            if (cfgString == null)
                return;
            cfgString = cfgString.Trim();
            if (!String.IsNullOrEmpty(cfgString))
            {
                string[] TempStr = Regex.Split(cfgString, ",");
                if (TempStr.Length > 1)
                {
                    Double.TryParse(TempStr[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[0]);
                    Double.TryParse(TempStr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[1]);
                    if (TempStr.Length > 2)
                        Double.TryParse(TempStr[2], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[2]);
                }
            }
        }
        public override bool Equals(object point)
        {
            if (point == null)
                return false;
            if (point is not Point3D)
                return false;
            Point3D pt = (Point3D)point;
            // Per-axis tolerance makes this equality non-transitive. List.IndexOf relies on it, so
            // PointCollection.Remove can match a nearby point rather than the same instance.
            return (Math.Abs(X - pt.X) <= m_epsilon && Math.Abs(Y - pt.Y) <= m_epsilon && Math.Abs(Z - pt.Z) <= m_epsilon);

        }
        public override int GetHashCode()
        {
            // Equality is tolerance based, so all points share one hash code.
            return 0;
        }

        public override string ToString()
        {
            // Returns only the Z value, formatted with the current culture.
            return String.Format("{0}", Z);
        }
        public string ToJSON()
        {
            // Double braces emit literal braces; the result is a GeoJSON Point with three
            // coordinates written with "." decimals.
            return String.Format(CultureInfo.InvariantCulture, "{{\"type\":\"Point\",\"coordinates\":[{0},{1},{2}]}}",X,Y,Z);
        }
    }
}
