/*
 * Holds one vessel's list of track points and draws it with immediate-mode OpenGL, either as line
 * strips or as single points, optionally limited to a window of days around a given time. A track
 * is active only between the times of its first and last points. WriteBinary stores the point
 * count and then each point's fields, and ReadBinary expects exactly that layout.
 */
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.EFDC
{
    public class ShipTrack
    {
        public List<ShipTrackPoint> track { get; set; }
        public ShipTrack() { track = new List<ShipTrackPoint>(); }

        public bool IsActive(DateTime time)
        {
            // With fewer than two points there is no time span, so the track is never active.
            if (track.Count < 2) { return false; }
            return track[0].UTC <= time && time <= track[track.Count - 1].UTC;
        }

        public void DrawLine(EVRALIX.Common.OpenGL.Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, System.Drawing.Color color, System.DateTime time, float gap, float pastdays, float futuredays)
        {
            bool invalid = false;
            ShipTrackPoint prev = null;

            GL.Color4(color);
            GL.Begin(PrimitiveType.LineStrip);
            foreach (ShipTrackPoint pt in track)
            {
                invalid = pt.IsInvalid();
                // A new strip starts at an invalid point, or when more than gap minutes have
                // passed since the previous point; for example, points 90 minutes apart with gap
                // 60 are not joined.
                if(invalid || (prev != null && pt.UTC.Subtract(prev.UTC).TotalMinutes > gap))
                {
                    GL.End();
                    GL.Begin(PrimitiveType.LineStrip);
                }

                if (!invalid)
                {
                    // A time of DateTime.MinValue means no current time, so every valid point is
                    // drawn.
                    if (time > DateTime.MinValue)
                    {
                        // d is positive for points before time and negative for points after it;
                        // with futuredays -2 and pastdays 3, a point one day ahead (d = -1) is
                        // drawn.
                        double d = time.Subtract(pt.UTC).TotalDays;
                        if (d >= futuredays && d <= pastdays) { viewer.Vertex(pt.x, pt.y, 0, trans); }
                    }
                    else { viewer.Vertex(pt.x, pt.y, 0, trans); }
                }
                // prev moves on even past invalid points, so the gap is measured from the last
                // point seen.
                prev = pt;
            }
            GL.End();
        }

        public void DrawPoints(EVRALIX.Common.OpenGL.Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, System.DateTime time, float pastdays, float futuredays)
        {
            GL.Begin(PrimitiveType.Points);
            foreach (ShipTrackPoint pt in track)
            {
                if (pt.IsInvalid()) { continue; }
                if (time > DateTime.MinValue)
                {
                    double d = time.Subtract(pt.UTC).TotalDays;
                    if (d >= futuredays && d <= pastdays) { viewer.Vertex(pt.x, pt.y, 0, trans); }
                }
                else { viewer.Vertex(pt.x, pt.y, 0, trans); }
            }
            GL.End();
        }

        public void WriteBinary(BinaryWriter writer)
        {
            // The count comes first so that ReadBinary knows how many points follow.
            writer.Write(track.Count);
            for (int i = 0; i < track.Count; i++)
            {
                track[i].WriteBinary(writer);
            }
        }

        public void ReadBinary(BinaryReader reader)
        {
            int i, n;
            n = reader.ReadInt32();
            // Any existing points are discarded, so the track holds only what was read.
            track.Clear();
            for (i = 0; i < n; i++)
            {
                ShipTrackPoint pt = new ShipTrackPoint();
                pt.ReadBinary(reader);
                track.Add(pt);
            }
        }

        /// <summary>
        /// Uses the t of the first point, or 0 for an empty or null list.
        /// </summary>
        public int GetHashCode(ShipTrack trk) { return (trk.track != null && trk.track.Count > 0 ? trk.track[0].t : 0).GetHashCode(); }
    }
}
