/*
 * Builds per-cell summaries of recorded ship tracks. Every straight segment between consecutive
 * track points is intersected with the four edges of each grid cell, and at each crossing a
 * quantity is interpolated along the segment and folded into a mean or maximum for that cell.
 * Options 0 and 1 use point speed, 2 and 3 the course change between points, and 4 and 5 the
 * percentage speed change. GetVerticallyAggregatedValues runs one helper, which fills the shared
 * m_values array, and returns that array as the only row. Cells that no segment crosses get NaN.
 */
using System;
using System.Linq;

using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class PropWash_TrackDataSummary : Parameter
    {
        #region fields
        /// <summary>
        /// Holds the result of the last helper run, one entry per requested cell. Each helper
        /// replaces it with a fresh array, so rows returned earlier are not overwritten.
        /// </summary>
        protected float[] m_values;
        #endregion

        #region constructors
        /// <summary>
        /// Unlike the other propeller wash parameters, no units are set here; ApplyRequest chooses
        /// them from the layer option.
        /// </summary>
        public PropWash_TrackDataSummary(Model model) : base(model, Parameters.PROPWASH_TRACKDATASUMMARY)
        {
            Name = "Track Data Summary";
            Desc = "Track Data Summary";
            Abbr = "";
            m_NC = 1;
            m_NK = 1;
            Group = Group.PROPELLER_WASH;
            m_3D = View3DType.SurfaceShade;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }
        #endregion

        #region methods
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var req = base.ApplyRequest(request);

            // Options pair up by quantity: 0 and 1 are speeds, 2 and 3 angles, and 4 and 5
            // percentages. Any other option keeps the current m_units.
            switch(request.LegacyLayerOption())
            {
                case 0:
                case 1:
                    m_units = new EVRALIX.Common.UnitConversion.Units[] { new UnitSpeedMeterPerSecond(), new UnitSpeedKnot() };
                    break;
                case 2:
                case 3:
                    m_units = new Units[] { new UnitArcDegree(), new UnitArcDegree() };
                    break;
                case 4:
                case 5:
                    m_units = new Units[] { new UnitPercent(), new UnitPercent() };
                    break;
            }

            return req;
        }
        public override FieldDescription Describe(FieldRequest request)
        {
            var desc = base.Describe(request);

            string name;
            // The names follow the same option order as the dispatch in
            // GetVerticallyAggregatedValues, and an unknown option keeps the base description's
            // name.
            switch(request.LegacyLayerOption())
            {
                case 0:
                    name = "Avg. Ship Speed";
                    break;
                case 1:
                    name = "Max. Ship Speed";
                    break;
                case 2:
                    name = "Avg. Course Difference";
                    break;
                case 3:
                    name = "Max. Course Difference";
                    break;
                case 4:
                    name = "Avg. Speed Difference Fraction";
                    break;
                case 5:
                    name = "Max. Speed Difference Fraction";
                    break;
                default:
                    name = desc.Name;
                    break;
            }
            var units = DisplayUnits;
            // The base description is copied with a with expression, so only the name and units
            // change. Units becomes the abbreviation of DisplayUnits, or null when DisplayUnits is
            // null.
            return desc with
            {
                Name = name,
                Units = units?.Abbr,
                DisplayUnits = units,
            };
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (m_model.PropWash.Ships != null)
            {
                // An option outside 0 to 5 runs no helper, so m_values is whatever the last run
                // left, or null if none has run.
                switch (lyrOpts.LegacyLayerOption())
                {
                    case 0:
                        GetMeanSpeed(cellIdx);
                        break;
                    case 1:
                        GetMaxSpeed(cellIdx);
                        break;
                    case 2:
                        GetMeanCourseDiff(cellIdx);
                        break;
                    case 3:
                        GetMaxCourseDiff(cellIdx);
                        break;
                    case 4:
                        GetMeanSpeedDiffFraction(cellIdx);
                        break;
                    case 5:
                        GetMaxSpeedDiff(cellIdx);
                        break;
                }

                // Returns one row, in the same cell order as cellIdx when a subset was passed.
                return new float[][] { m_values };
            }

            return null;
        }
        /// <summary>
        /// Averages ship speed over all crossings of track segments with a cell's edges. A segment
        /// passing through a cell usually crosses two of its edges and so counts twice. With a.s =
        /// 4, b.s = 6 and crossings at rx = 0.25 and 0.75, the speeds 4.5 and 5.5 give a mean of 5.
        /// </summary>
        private void GetMeanSpeed(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ss;
            int cIdx;
            // LC is the number of cells to fill, either the whole grid or the cellIdx subset.
            // m_values[i] and avgIncrement[i] refer to the i-th requested cell, not to cell number
            // i.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            // The work grows as ships × tracks × segments × cells × 4 edges, since every segment
            // is tested against every requested cell with no spatial filter.
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    // A track needs two points to form a segment, so shorter tracks add nothing.
                    if (p < 2)
                        continue;

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];

                            for (int k = 0; k < 4; k++)
                            {
                                // Edge k runs from node k to node (k + 1) % 4, so edge 3 closes
                                // the quadrilateral back to node 0.
                                int l = (k + 1) % 4;

                                // The segment a to b and the edge from node k to node l are passed
                                // as coordinate pairs, with Item1 and Item2 of each node as x and
                                // y.
                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                // A crossing counts only when both rx and ry lie within 0 to 1.
                                // The code then uses rx as the fraction of the way from a to b.
                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    // Equals a.s at rx = 0 and b.s at rx = 1.
                                    ss = a.s + rx * (b.s - a.s);
                                    m_values[i] += (float)ss;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            // Cells with no crossing become NaN, not 0, so a zero average speed is not confused
            // with no data.
            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] / avgIncrement[i] : float.NaN;
        }
        /// <summary>
        /// Runs the same crossing search as GetMeanSpeed but keeps the largest interpolated speed.
        /// In the example there, crossings of 4.5 and 5.5 give 5.5.
        /// </summary>
        private void GetMaxSpeed(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ss;
            int cIdx;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    if (p < 2)
                        continue;

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];
                            for (int k = 0; k < 4; k++)
                            {
                                int l = (k + 1) % 4;

                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    ss = a.s + rx * (b.s - a.s);
                                    // m_values starts at 0, so the maximum never drops below 0 for
                                    // a cell with a crossing.
                                    if (m_values[i] < ss)
                                        m_values[i] = (float)ss;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            // Here avgIncrement only marks whether any crossing occurred, and cells with none
            // become NaN.
            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] : float.NaN;
        }

        /// <summary>
        /// Averages the change in heading along tracks. For each segment j, diff[j] is the heading
        /// change from point j to j + 1. The value at a crossing blends diff[j] toward diff[j + 1]
        /// by rx.
        /// </summary>
        private void GetMeanCourseDiff(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ds;
            int cIdx;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    if (p < 2)
                        continue;

                    // diff has one slot per point so that diff[j + 1] exists for the last segment.
                    float[] diff = new float[p];
                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        diff[j] = Math.Abs(b.c - a.c);
                        // Folds the change into the 0 to 180 range. Headings 350 and 10 give |10 -
                        // 350| = 340, which becomes 360 - 340 = 20.
                        if (diff[j] > 180)
                            diff[j] = Math.Abs(360 - diff[j]);
                    }
                    // The last point repeats the final segment's change, so the last segment
                    // interpolates toward a constant.
                    diff[p -1] = diff[p - 2];

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];

                            for (int k = 0; k < 4; k++)
                            {
                                int l = (k + 1) % 4;

                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    // With diff[j] = 20, diff[j + 1] = 40 and rx = 0.5, the
                                    // crossing gets 30.
                                    ds = diff[j] + rx * (diff[j + 1] - diff[j]);
                                    m_values[i] += (float)ds;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] / avgIncrement[i] : float.NaN;
        }
        /// <summary>
        /// Uses the same heading changes and interpolation as GetMeanCourseDiff but keeps the
        /// largest value per cell. Because the changes are folded into 0 to 180, results stay
        /// within that range.
        /// </summary>
        private void GetMaxCourseDiff(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ds;
            int cIdx;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    if (p < 2)
                        continue;

                    float[] diff = new float[p];
                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        diff[j] = Math.Abs(b.c - a.c);
                        if (diff[j] > 180)
                            diff[j] = Math.Abs(360 - diff[j]);
                    }
                    diff[p - 1] = diff[p - 2];

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];
                            for (int k = 0; k < 4; k++)
                            {
                                int l = (k + 1) % 4;

                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    ds = diff[j] + rx * (diff[j + 1] - diff[j]);
                                    if (m_values[i] < ds)
                                        m_values[i] = (float)ds;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] : float.NaN;
        }

        /// <summary>
        /// Averages the percentage speed change between consecutive points, interpolated across
        /// crossings as in the course-difference helpers. Values are negative where the ship slows,
        /// so a cell's mean can be negative.
        /// </summary>
        private void GetMeanSpeedDiffFraction(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ds;
            int cIdx;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    if (p < 2)
                        continue;

                    float[] diff = new float[p];
                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        // For example, a.s = 4 and b.s = 5 give 100 × 1 / 4 = 25. When a.s is 0,
                        // the value is set to 100 instead of dividing by zero, or 0 when b.s is 0 too.
                        diff[j] = a.s == 0 ? (b.s == 0 ? 0 : 100) : 100 * ((b.s - a.s) / a.s);
                    }
                    // Copies the last segment's percentage to the final point, as the
                    // course-difference helpers do.
                    diff[p - 1] = diff[p - 2];

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];

                            for (int k = 0; k < 4; k++)
                            {
                                int l = (k + 1) % 4;

                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    // With diff[j] = 25, diff[j + 1] = -10 and rx = 0.4, the
                                    // crossing gets 25 + 0.4 × (-35) = 11.
                                    ds = diff[j] + rx * (diff[j + 1] - diff[j]);
                                    m_values[i] += (float)ds;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] / avgIncrement[i] : float.NaN;
        }
        /// <summary>
        /// Finds the largest percentage speed change per cell, built like GetMeanSpeedDiffFraction.
        /// </summary>
        private void GetMaxSpeedDiff(int[] cellIdx = null)
        {
            double px = 0, py = 0, rx = 0, ry = 0;
            double ds;
            int cIdx;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_values = new float[LC];
            Array.Clear(m_values, 0, LC);
            int[] avgIncrement = new int[LC];
            Array.Clear(avgIncrement, 0, LC);
            foreach (var ship in m_model.PropWash.Ships)
            {
                foreach (ShipTrack track in ship.Tracks)
                {
                    int p = track.track.Count;
                    if (p < 2)
                        continue;

                    float[] diff = new float[p];
                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        // Uses the same percentage rule as GetMeanSpeedDiffFraction, including 100
                        // when a.s is 0 (0 when b.s is 0 too).
                        diff[j] = a.s == 0 ? (b.s == 0 ? 0 : 100) : 100 * ((b.s - a.s) / a.s);
                    }
                    diff[p - 1] = diff[p - 2];

                    for (int j = 0; j < p - 1; j++)
                    {
                        ShipTrackPoint a = track.track[j];
                        ShipTrackPoint b = track.track[j + 1];
                        for (int i = 0; i < LC; i++)
                        {
                            cIdx = cellIdx == null ? i : cellIdx[i];
                            Cell r = m_model.Grid.Cells[cIdx];

                            for (int k = 0; k < 4; k++)
                            {
                                int l = (k + 1) % 4;

                                Geometry.Intersect(a.x, a.y, b.x, b.y,
                                    r.Nodes[k].Item1, r.Nodes[k].Item2,
                                    r.Nodes[l].Item1, r.Nodes[l].Item2,
                                    out px, out py, out rx, out ry);

                                if (rx >= 0 && rx <= 1 && ry >= 0 && ry <= 1)
                                {
                                    ds = diff[j] + rx * (diff[j + 1] - diff[j]);
                                    // Because m_values starts at 0, a cell whose crossings are all
                                    // slowdowns reports 0, not a negative value or NaN.
                                    if (m_values[i] < ds)
                                        m_values[i] = (float)ds;
                                    avgIncrement[i]++;
                                }
                            }
                        }
                    }
                }
            }

            // Only cells that no segment crosses become NaN; a crossing that starts from zero
            // speed still contributes its value of 100 or 0.
            for (int i = 0; i < LC; i++)
                m_values[i] = avgIncrement[i] > 0 ? m_values[i] : float.NaN;
        }
        #endregion
    }
}
