/*
 * Holds an axis-aligned box as a Min and a Max point, plus a flag that records whether any extent
 * has been set. Callers grow the box point by point through Add and the Check overloads. They move
 * or clip it with Offset and the SetLim methods, and query it with Intersect, Contains and the
 * size properties. Transform maps the box's XY footprint through a ProjNet coordinate
 * transformation. The box is saved as a six-double BSON array, as INI keys written through
 * Point3D, or as a four-number XY string shared by ToString and FromString.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.IO;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using OpenTK.Mathematics;
using EVRALIX.Common.Geometry.Serializers;

namespace EVRALIX;

[BsonSerializer(typeof(BoundsSerializer))]
public class Bounds
{
    /// <summary>
    /// Tells Add and Check(Point3D) whether the next point is the first one; only Reset clears it.
    /// </summary>
    bool m_hasvalue;

    /// <summary>
    /// Until something is set, the box spans -1 to 1 on each axis with HasValue false. The
    /// comparison-based Check overloads would grow from that unit box rather than from nothing.
    /// </summary>
    public Point3D Min = new(-1, -1, -1);
    public Point3D Max = new(1, 1, 1);
    public Bounds()
    {
    }

    /// <summary>
    /// Arguments are used as given, with no sorting: x1 goes to Min.X and x2 to Max.X. Z defaults
    /// to the range -100 to 100.
    /// </summary>
    public Bounds(double x1, double x2, double y1, double y2, double z1 = -100.0, double z2 = 100.0)
    {
        m_hasvalue = true;
        Min.Assign(x1, y1, z1);
        Max.Assign(x2, y2, z2);
    }

    public Bounds(Point3D minValue, Point3D maxValue)
    {
        Min.MinCoords(minValue, maxValue);
        Max.MaxCoords(minValue, maxValue);
        m_hasvalue = true;
    }
    public Bounds(Vector3 min, Vector3 max)
    {
        m_hasvalue = true;
        Min.Assign(min.X, min.Y, min.Z);
        Max.Assign(max.X, max.Y, max.Z);
    }

    public bool HasValue
    {
        get { return m_hasvalue; }
    }

    /// <summary>
    /// Copies the other box's corners. With a null argument the defaults stay, but HasValue still
    /// becomes true.
    /// </summary>
    public Bounds(Bounds bound)
    {
        Assign(bound);
        m_hasvalue = true;
    }

    public Point3D Center
    {
        get { return new Point3D(0.5 * (Min.X + Max.X), 0.5 * (Min.Y + Max.Y), 0.5 * (Min.Z + Max.Z)); }
    }

    public Vector3 Centroid
    {
        get { return new Vector3(0.5f * (float)(Min.X + Max.X), 0.5f * (float)(Min.Y + Max.Y), 0.5f * (float)(Min.Z + Max.Z)); }
    }

    public Vector3 Size
    {
        get { return new Vector3((float)(Max.X - Min.X), (float)(Max.Y - Min.Y), (float)(Max.Z - Min.Z)); }
    }

    public double SizeX { get { return Max.X - Min.X; } }
    public double SizeY { get { return Max.Y - Min.Y; } }
    public double SizeZ { get { return Max.Z - Min.Z; } }

    /// <summary>
    /// Diagonal of the XY footprint only, so a 3 by 4 box has diameter 5 whatever its height.
    /// </summary>
    public double Diameter { get { return Math.Sqrt(SizeX * SizeX + SizeY * SizeY); } }

    /// <summary>
    /// Projects the four XY corners and returns the box around the results, since a projected
    /// rectangle need not stay axis-aligned. Min.Z and Max.Z carry over unchanged. A null
    /// transformation yields a copy.
    /// </summary>
    public Bounds Transform(ICoordinateTransformation trans)
    {
        if (trans is null)
            return new Bounds(this);

        // The two mixed corners get Z 0, but only X and Y reach the transformation.
        var pts = new Point3D[4] {
                Min, new Point3D(Min.X, Max.Y, 0),
                new Point3D(Max.X, Min.Y, 0), Max };
        double minLon = double.MaxValue;
        double minLat = double.MaxValue;
        double maxLon = double.MinValue;
        double maxLat = double.MinValue;
        foreach (var pt in pts)
        {
            var (Lon, Lat) = Cartography.Transform(trans, pt.X, pt.Y);
            minLon = Math.Min(minLon, Lon);
            minLat = Math.Min(minLat, Lat);
            maxLon = Math.Max(maxLon, Lon);
            maxLat = Math.Max(maxLat, Lat);
        }
        return new Bounds(new Point3D(minLon, minLat, Min.Z), new Point3D(maxLon, maxLat, Max.Z));
    }

    /// <summary>
    /// Sets each minimum to double.MaxValue and each maximum to double.MinValue, so the first
    /// comparison in a Check overload replaces them. Call it before Check(x, y, z) or
    /// Check(Point3D, Point3D) so the unit-box defaults do not leak into the result.
    /// </summary>
    public void Reset()
    {
        m_hasvalue = false;
        Min.X = double.MaxValue;
        Max.X = double.MinValue;
        Min.Y = double.MaxValue;
        Max.Y = double.MinValue;
        Min.Z = double.MaxValue;
        Max.Z = double.MinValue;
    }

    /// <summary>
    /// The first point on a fresh or Reset box sets both corners to it; later points only widen the
    /// box. Example: Add(2,5,0) then Add(1,7,3) gives Min (1,5,0) and Max (2,7,3).
    /// </summary>
    public void Add(double ptX, double ptY, double ptZ)
    {
        Min.X = m_hasvalue ? Math.Min(Min.X, ptX) : ptX;
        Max.X = m_hasvalue ? Math.Max(Max.X, ptX) : ptX;
        Min.Y = m_hasvalue ? Math.Min(Min.Y, ptY) : ptY;
        Max.Y = m_hasvalue ? Math.Max(Max.Y, ptY) : ptY;
        Min.Z = m_hasvalue ? Math.Min(Min.Z, ptZ) : ptZ;
        Max.Z = m_hasvalue ? Math.Max(Max.Z, ptZ) : ptZ;
        m_hasvalue = true;
    }

    /// <summary>
    /// Argument order does not matter: SetLimX(5, 2) gives Min.X 2 and Max.X 5. HasValue is not
    /// changed.
    /// </summary>
    public void SetLimX(double X1, double X2)
    {
        Min.X = Math.Min(X1, X2);
        Max.X = Math.Max(X1, X2);
    }

    public void SetLimY(double Y1, double Y2)
    {
        Min.Y = Math.Min(Y1, Y2);
        Max.Y = Math.Max(Y1, Y2);
    }

    public void SetLimZ(double Z1, double Z2)
    {
        Min.Z = Math.Min(Z1, Z2);
        Max.Z = Math.Max(Z1, Z2);
    }

    public void Offset(double dX, double dY, double dZ)
    {
        Min.X += dX;
        Min.Y += dY;
        Min.Z += dZ;
        Max.X += dX;
        Max.Y += dY;
        Max.Z += dZ;
    }

    /// <summary>
    /// Widens the box by comparing with the current Min and Max, ignoring HasValue. With forced
    /// set, both corners are overwritten outright.
    /// </summary>
    public void Check(Point3D ptMin, Point3D ptMax, bool forced = false)
    {
        if (Min.X > ptMin.X | forced)
            Min.X = ptMin.X;
        if (Min.Y > ptMin.Y | forced)
            Min.Y = ptMin.Y;
        if (Min.Z > ptMin.Z | forced)
            Min.Z = ptMin.Z;

        if (Max.X < ptMax.X | forced)
            Max.X = ptMax.X;
        if (Max.Y < ptMax.Y | forced)
            Max.Y = ptMax.Y;
        if (Max.Z < ptMax.Z | forced)
            Max.Z = ptMax.Z;
        m_hasvalue = true;
    }

    public void Check(Bounds bounds, bool forced = false)
    {
        Check(bounds.Min, bounds.Max, forced);
    }

    /// <summary>
    /// Comparison-based, like the corner overload. With forced set, each non-NaN coordinate
    /// overwrites both Min and Max, collapsing that axis to the point; a NaN coordinate leaves its
    /// axis alone.
    /// </summary>
    public void Check(double x, double y, double z, bool forced = false)
    {
        if (Min.X > x || (forced && !double.IsNaN(x)))
            Min.X = x;
        if (Min.Y > y || (forced && !double.IsNaN(y)))
            Min.Y = y;
        if (Min.Z > z || (forced && !double.IsNaN(z)))
            Min.Z = z;

        if (Max.X < x || (forced && !double.IsNaN(x)))
            Max.X = x;
        if (Max.Y < y || (forced && !double.IsNaN(y)))
            Max.Y = y;
        if (Max.Z < z || (forced && !double.IsNaN(z)))
            Max.Z = z;
        m_hasvalue = true;
    }

    public void Check(Point3D pt, bool forced = false)
    {
        Check(pt.X, pt.Y, pt.Z, forced);
    }

    /// <summary>
    /// A call that passes only a point binds here, not to the overload with the optional flag. So
    /// it follows HasValue: the first point sets both corners instead of merging with the defaults.
    /// </summary>
    public void Check(Point3D pt)
    {
        Min.X = m_hasvalue ? Math.Min(Min.X, pt.X) : pt.X;
        Min.Y = m_hasvalue ? Math.Min(Min.Y, pt.Y) : pt.Y;
        Min.Z = m_hasvalue ? Math.Min(Min.Z, pt.Z) : pt.Z;

        Max.X = m_hasvalue ? Math.Max(Max.X, pt.X) : pt.X;
        Max.Y = m_hasvalue ? Math.Max(Max.Y, pt.Y) : pt.Y;
        Max.Z = m_hasvalue ? Math.Max(Max.Z, pt.Z) : pt.Z;
        m_hasvalue = true;
    }

    /// <summary>
    /// An empty list leaves the box and HasValue unchanged.
    /// </summary>
    public void Check(List<Point3D> pts)
    {
        foreach (Point3D pt in pts)
            Check(pt);
    }

    /// <summary>
    /// A call without the flag binds here rather than to Check(Bounds, bool), so merging into a
    /// fresh instance replaces the defaults.
    /// </summary>
    public void Check(Bounds bnd)
    {
        Check(bnd.Min);
        Check(bnd.Max);
        m_hasvalue = true;
    }

    /// <summary>
    /// A null argument is ignored and HasValue stays as it was.
    /// </summary>
    public void Assign(Bounds bound)
    {
        if (bound is not null)
        {
            Min.Assign(bound.Min, true);
            Max.Assign(bound.Max, true);
            m_hasvalue = true;
        }
    }

    public void Assign(Point3D ptMin, Point3D ptMax)
    {
        Min.Assign(ptMin, true);
        Max.Assign(ptMax, true);
        m_hasvalue = true;
    }

    /// <summary>
    /// Tests XY overlap only. Edges that merely touch count as no overlap, so boxes spanning 0..1
    /// and 1..2 in X do not intersect.
    /// </summary>
    public bool Intersect(Bounds bound)
    {
        if (bound.Max.X <= Min.X)
            return false;

        if (bound.Min.X >= Max.X)
            return false;

        if (bound.Max.Y <= Min.Y)
            return false;

        if (bound.Min.Y >= Max.Y)
            return false;

        return true;
    }
    /// <summary>
    /// Inclusive on all four edges and ignores Z, unlike the strict Intersect.
    /// </summary>
    public bool Contains(double x, double y)
    {
        return x >= Min.X && x <= Max.X && y >= Min.Y && y <= Max.Y;
    }
    #region IO

    /// <summary>
    /// Writes Min.X, Max.X, Min.Y, Max.Y, Min.Z, Max.Z in that order; ReadData relies on the same
    /// order.
    /// </summary>
    public void WriteData(IBsonWriter writer)
    {
        writer.WriteStartArray();
        writer.WriteDouble(Min.X);
        writer.WriteDouble(Max.X);
        writer.WriteDouble(Min.Y);
        writer.WriteDouble(Max.Y);
        writer.WriteDouble(Min.Z);
        writer.WriteDouble(Max.Z);
        writer.WriteEndArray();
    }

    /// <summary>
    /// Overwrites all six coordinates but leaves HasValue as it was.
    /// </summary>
    public void ReadData(IBsonReader reader)
    {
        reader.ReadStartArray();
        Min.X = reader.ReadDouble();
        Max.X = reader.ReadDouble();
        Min.Y = reader.ReadDouble();
        Max.Y = reader.ReadDouble();
        Min.Z = reader.ReadDouble();
        Max.Z = reader.ReadDouble();
        reader.ReadEndArray();
    }

    /// <summary>
    /// Key names are fixed as Bounds.Min and Bounds.Max.
    /// </summary>
    public virtual void WriteIniFile(StreamWriter fo, string Section)
    {
        Min.WriteIniFile(fo, "Bounds.Min");
        Max.WriteIniFile(fo, "Bounds.Max");
    }

    /// <summary>
    /// The prefix is joined directly to Bounds, so a prefix of Map gives keys MapBounds.Min and
    /// MapBounds.Max. ReadIniFile builds the same names.
    /// </summary>
    public virtual void WriteIniFile(IniFile fi, string Section, string Prefix)
    {
        Prefix += "Bounds";
        Min.WriteIniFile(fi, Section, Prefix + ".Min");
        Max.WriteIniFile(fi, Section, Prefix + ".Max");
    }

    public virtual void ReadIniFile(IniFile fi, string Section, string Prefix)
    {
        Prefix += "Bounds";
        Min.ReadIniFile(fi, Section, Prefix + ".Min", "");
        Max.ReadIniFile(fi, Section, Prefix + ".Max", "");
    }

    /// <summary>
    /// Parses the XY form written by ToString. Brackets and parentheses are stripped and the rest
    /// is split on commas, so [(1,2),(3,4)] gives Min (1,2) and Max (3,4). Input that does not
    /// split into exactly four parts is ignored. A part that fails to parse leaves its coordinate
    /// unchanged, and Z and HasValue are never touched.
    /// </summary>
    public void FromString(string value)
    {
        value = value.Replace("[", "")
            .Replace("]", "")
            .Replace("(", "")
            .Replace(")", "");

        string[] parts = value.Split(',');
        if (parts.Length == 4)
        {
            double L0 = Min.X;
            double L1 = Min.Y;
            double L2 = Max.X;
            double L3 = Max.Y;
            if (double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out L0))
                Min.X = L0;
            if (double.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out L1))
                Min.Y = L1;
            if (double.TryParse(parts[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out L2))
                Max.X = L2;
            if (double.TryParse(parts[3], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out L3))
                Max.Y = L3;
        }
    }

    /// <summary>
    /// Invariant formatting keeps a dot as the decimal separator, so the commas stay unambiguous
    /// for FromString. Z is not written.
    /// </summary>
    public override string ToString()
    {
        return FormattableString.Invariant($"[({Min.X},{Min.Y}),({Max.X},{Max.Y})]");
    }
    #endregion
}
