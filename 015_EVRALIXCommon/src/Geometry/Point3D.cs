using MongoDB.Bson.Serialization.Attributes;
using EVRALIX.Common.Geometry.Serializers;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MongoDB.Bson.IO;
using EVRALIX.Common.Mapping;

namespace EVRALIX.Common.Geometry;

[Serializable]
[BsonSerializer(typeof(Point3DSerializer))]
public class Point3D
{
	/// <summary>
	/// Always three entries in X, Y, Z order. Write, Read and the INI code depend on that order.
	/// </summary>
	protected double[] m_values;
	protected object m_object;
	/// <summary>
	/// Shared by every instance. With 1e-6, the points (1.0000005, 0, 0) and (1, 0, 0) compare
	/// equal.
	/// </summary>
	static protected double m_epsilon = 1e-6; // Epsilon for the Equals operator

    public double X { get { return m_values[0]; } set { m_values[0] = value; } }
	public double Y { get { return m_values[1]; } set { m_values[1] = value; } }
	public double Z { get { return m_values[2]; } set { m_values[2] = value; } }

    public object Tag { get { return m_object; } set { m_object = value; } }

    public event EventHandler Changed;

    /// <summary>
    /// All three coordinates start at zero.
    /// </summary>
    public Point3D()
	{
		m_values = new double[3];
	}

	public Point3D(double ptX, double ptY, double ptZ = 0)
	{
        m_values = new double[3]
        {
            ptX,
            ptY,
            ptZ
        };
    }

    public void ConvertCoordSys(ICoordinateTransformation trans )
    {
        // A null transformation leaves the point as it is. The transform works on the backing
        // array in place, so Changed is not raised.
        if (trans != null)
        {
            Cartography.Transform(trans, ref m_values[0], ref m_values[1]); // Doesn't change z!
        }
    }

    public void SetCoordinates(double ptX, double ptY, double ptZ)
    {
        X = ptX;
        Y = ptY;
        Z = ptZ;
    }

    public void Assign(double ptX, double ptY, double ptZ)
    {
        X = ptX;
        Y = ptY;
        Z = ptZ;
    }

    /// <summary>
    /// Within this class, only this overload raises Changed. Pass false to copy without notifying
    /// listeners.
    /// </summary>
    public void Assign(Point3D pt, bool updateFlag = true)
	{
		X = pt.X;
		Y = pt.Y;
		Z = pt.Z;

		OnChanged(updateFlag);
	}

	/// <summary>
	/// Offset the x, y and z coordinates
	/// </summary>
	/// <param name="dX">X offset</param>
	/// <param name="dY">Y offset</param>
	/// <param name="dZ">Z offset</param>
	public void Offset(double dX, double dY, double dZ = 0)
	{
		X += dX;
		Y += dY;
		Z += dZ;
	}

    /// <summary>
    /// Adds to the x, y and z coordinates
    /// </summary>
    /// <param name="x">X offset</param>
    /// <param name="y">Y offset</param>
    /// <param name="z">Z offset</param>
    public void Add(double x, double y, double z = 0)
	{
		X += x;
		Y += y;
		Z += z;
	}

	/// <summary>
	/// Adds a point to the current point
	/// </summary>
	/// <param name="pt">The point to add</param>
	public void Add(Point3D pt)
	{
		X += pt.X;
		Y += pt.Y;
		Z += pt.Z;
	}

	/// <summary>
	/// Gets the minimum coordinates of the two points
	/// </summary>
	/// <param name="pt1">First point</param>
	/// <param name="pt2">Second point</param>
	public void MinCoords(Point3D pt1, Point3D pt2)
	{
		X = pt1.X > pt2.X ? pt2.X : pt1.X;
		Y = pt1.Y > pt2.Y ? pt2.Y : pt1.Y;
		Z = pt1.Z > pt2.Z ? pt2.Z : pt1.Z;
	}

	/// <summary>
	/// Gets the maximum coordinates of the two points
	/// </summary>
	/// <param name="pt1">First point</param>
	/// <param name="pt2">Second point</param>
	public void MaxCoords(Point3D pt1, Point3D pt2)
	{
		X = pt1.X < pt2.X ? pt2.X : pt1.X;
		Y = pt1.Y < pt2.Y ? pt2.Y : pt1.Y;
		Z = pt1.Z < pt2.Z ? pt2.Z : pt1.Z;
	}

	/// <summary>
	/// Retourne la distance entre ce point et le point x,y
	/// </summary>
	/// <param name="x">Coordonnée X du point</param>
	/// <param name="y">Coordonnée Y du point</param>
	/// <returns></returns>
	public double Distance(double x, double y)
	{
		// Planar distance that ignores Z. For example, (0,0) to (3,4) gives 5.
		var dX = X - x;
		var dY = Y - y;
		return Math.Sqrt(dX * dX + dY * dY);
	}

	/// <summary>
	/// Retourne la distance entre ce point et le point pt
	/// </summary>
	/// <param name="pt">Le point</param>
	/// <returns></returns>
	public double Distance(Point3D pt)
	{
		return Distance(pt.X, pt.Y);
	}

	/// <summary>
	/// Retourne l'angle en degrés entre ce point et le point pt
	/// </summary>
	/// <param name="pt">Le point</param>
	/// <returns></returns>
	public double Angle(Point3D pt)
	{
		var dX = X - pt.X;
		var dY = Y - pt.Y;
		// Direction from pt to this point, in degrees between -180 and 180. This point at (1,1)
		// and pt at (0,0) give 45.
		return (Math.Atan2(dY, dX) * 180 / Math.PI);

	}

	/// <summary>
	/// Determine si pt est près de ce point
	/// </summary>
	/// <param name="pt">Le point</param>
	/// <param name="eps">1/(Tolérance d'accrochage en mètres ou autres)</param>
	/// <returns></returns>
	public bool NearPoint(Point3D pt, double eps)
	{
		// eps is an inverse tolerance scaled by 10. With eps = 100, points count as near when
		// closer than 0.1.
		if (Distance(pt) * eps < 10)
			return true;
		return false;
	}

	/// <summary>
	/// Gets the distance of this point to a segment
	/// </summary>
	/// <param name="pt1">x,y of the segment first point</param>
	/// <param name="pt2">x,y of the segment second point</param>
	/// <returns>Distance from this <see cref="EVRALIX.Common.Geometry.Point3D"/> to the segement</returns>
	public double DistanceToSegment(Point3D pt1, Point3D pt2)
	{
		var length = pt1.Distance(pt2);
		// A segment shorter than 1e-6 has no usable direction, so the distance to its first end is
		// returned.
		if (length < 0.000001) return Distance(pt1);
		double result;

		// Unit vector
		var xu = (pt2.X - pt1.X) / length;
		// Negating yu rotates the frame onto the segment. The u values below are positions along
		// it and the p values are offsets across it.
		var yu = (pt1.Y - pt2.Y) / length;

		// Projections
		var u00 = xu * pt1.X - yu * pt1.Y;
		var u11 = xu * pt2.X - yu * pt2.Y;
		var u01 = xu * X - yu * Y;
		var   p00 = yu * pt1.X + xu * pt1.Y;
		var   p11 = yu * pt2.X + xu * pt2.Y;
		var   p01 = yu * X + xu * Y;

		// The product is zero or negative when the projection lies between the ends. Then the
		// perpendicular offset is the distance; otherwise the nearer end wins.
		if ((u01 - u00) * (u01 - u11) <= 0)
		{
			result = Math.Abs(p01 - p00);
		}
		else
		{
			result = Math.Min(Hypot(u01 - u00, p01 - p00), Hypot(u01 - u11, p01 - p11));
		}

		return (result);
	}

	private static double Hypot(double x, double y) { return Math.Sqrt(x * x + y * y); }

	/// <summary>
	/// Determine si pt est près de ce segment défini par pt1 et pt2
	/// </summary>
	/// <param name="pt1">Point de début du segment</param>
	/// <param name="pt2">Point de fin du segment</param>
	/// <param name="eps">1/(Tolérance d'accrochage en mètres ou autres)</param>
	/// <returns></returns>
	public bool NearSegment(Point3D pt1, Point3D pt2, double eps)
	{
		// The scale here is 5, against 10 in NearPoint. With eps = 100, the point is near within
		// 0.05 of the segment.
		if (DistanceToSegment(pt1, pt2) * eps < 5)
			return true;
		return false;
	}

	/// <summary>
	/// Check si proche à tolérance près, en mètre
	/// </summary>
	/// <param name="point">Le point à comparer</param>
	/// <param name="tol">Tolérance en mètre</param>
	/// <returns></returns>
	public bool IsClose(Point3D point, float tol)
	{
		// This is a square test per axis, not a circle, so an offset of (tol, tol) still counts as
		// close. Z is ignored.
		if (Math.Abs(X - point.X) <= tol && Math.Abs(Y - point.Y) <= tol) return true;
		return false;
	}

	/// <summary>
	/// Check si proche à tolérance près, en mètre
	/// </summary>
	/// <param name="x">Coordonnée X du point à comparer</param>
	/// <param name="y">Coordonnée Y du point à comparer</param>
	/// <param name="tol">Tolérance en mètre</param>
	/// <returns></returns>
	public bool IsCloseTo(double x, double y, float tol)
	{
		if (Math.Abs(x - X) <= tol && Math.Abs(y - Y) <= tol) return true;
		return false;
	}

    public bool IsCloseTo(Point3D pt, float tolerance)
    {
        // This overload uses planar Euclidean distance, unlike the per-axis overloads. An offset
        // of (tol, tol) is not close here.
        return this.Distance(pt) <= tolerance;
    }

	/// <summary>
	/// Corners may come in any order. The box includes its edges and ignores Z.
	/// </summary>
	public bool IsInside(Point3D pt1, Point3D pt2)
	{
		double xmin;
		double xmax;
		double ymin;
		double ymax;

		if (pt1.X < pt2.X)
		{ xmin = pt1.X; xmax = pt2.X; }
		else
		{ xmin = pt2.X; xmax = pt1.X; }

		if (pt1.Y < pt2.Y)
		{ ymin = pt1.Y; ymax = pt2.Y; }
		else
		{ ymin = pt2.Y; ymax = pt1.Y; }

		return (X >= xmin && X <= xmax && Y >= ymin && Y <= ymax);
	}

	public virtual bool PickObjectAt(Point3D pt, float tolerance)
	{
		if (IsCloseTo(pt, tolerance))
			return true;
		return false;
	}

	public virtual void OnChanged(bool updateFlag)
	{
		if (updateFlag && Changed != null)
			Changed(this, new EventArgs());
	}

	/// <summary>
	/// Writes a bare [X, Y, Z] array with no field names. A null or empty name writes an unnamed
	/// value, which is how the serializer calls it.
	/// </summary>
	public void Write(IBsonWriter writer, string name)
	{
		if (string.IsNullOrEmpty(name)) writer.WriteStartArray();
		else writer.WriteStartArray(name);

		writer.WriteDouble(X);
		writer.WriteDouble(Y);
        writer.WriteDouble(Z);
        writer.WriteEndArray();
    }

    /// <summary>
    /// Expects exactly the three doubles written by Write, in the same order.
    /// </summary>
    public void Read(IBsonReader reader )
    {
        reader.ReadStartArray();
        X = reader.ReadDouble();
        Y = reader.ReadDouble();
        Z = reader.ReadDouble();
        reader.ReadEndArray();
    }

    public virtual void WriteIniFile(StreamWriter fo, string Section)
    {
        fo.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}={1},{2},{3}", Section, X, Y, Z));
    }
    public virtual void WriteIniFile(IniFile fi, string Section, string Key)
    {
        fi.WriteString(Section, Key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z));
    }

    /// <summary>
    /// strPt is the fallback text when the key is absent. Fewer than two comma-separated values
    /// leave the point untouched, and a missing third value keeps Z. A value that fails to parse
    /// sets that coordinate to 0.
    /// </summary>
    public virtual void ReadIniFile(IniFile fi, string Section, string Key, string strPt = "")
    {
        string str = fi.ReadString(Section, Key, strPt);
        if(str == null) return;
        str = str.Trim();

        if (!string.IsNullOrEmpty(str))
        {
            var v = Regex.Split(str, ",");

            if (v.Length > 1)
            {
                double.TryParse(v[0], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[0]);
                double.TryParse(v[1], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[1]);
                if (v.Length > 2) double.TryParse(v[2], NumberStyles.Float, CultureInfo.InvariantCulture, out m_values[2]);
            }
        }
    }

    /// <summary>
    /// Equality holds when each coordinate differs by no more than m_epsilon. Null or a non-Point3D
    /// is never equal.
    /// </summary>
    public override bool Equals(object point)
    {
        if (point == null) return false;
        if(!(point is Point3D)) return false;
        return Math.Abs(X - ((point as Point3D).X)) <= m_epsilon && Math.Abs(Y - ((point as Point3D).Y)) <= m_epsilon && Math.Abs(Z - ((point as Point3D).Z)) <= m_epsilon;
    }

    public override int GetHashCode()
    {
        // Equality is tolerance based, so all points share one hash code.
        return 0;

    }

    public override string ToString()
    {
        return string.Format("{0}", this.Z);
    }

    /// <summary>
    /// Emits a GeoJSON Point geometry whose coordinate array is X, Y, Z.
    /// </summary>
    public string ToJSON()
    {
        return string.Format(CultureInfo.InvariantCulture, "{{\"type\":\"Point\",\"coordinates\":[{0},{1},{2}]}}", X, Y, Z);
    }

}
