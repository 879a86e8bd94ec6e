/*
 * Derives per-cell plan-view fields from the stored water depth: total head (bottom elevation plus
 * depth plus velocity head), overtopping head (depth plus velocity head), overtopping flow (depth
 * times speed), and two flood-extent masks. Each class derives from WaterDepth and sets its
 * display name, order and units in the constructor. Each overrides GetVerticallyAggregatedValues
 * to return a single array with one value per cell, for the cells in cellIdx or for the whole grid
 * when it is null. The head and flow classes take speed from the model's UV parameter and use zero
 * when it is missing. Cells whose depth is at or below m_model.HOFF come out NaN. The two extent
 * masks walk the depth at every stored step from 0 to timeIdx instead of reading a single step.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.UnitConversion;
using System.Runtime.CompilerServices;

namespace EVRALIX.EFDC.Parameter {
    /// <summary>
    /// Total head (also known as stagnation pressure head) from Bernoulli equation
    /// </summary>
    public class TotalHead : WaterDepth {
        public TotalHead(Model model)
            : base(model, Parameters.TH) {
            Name = "Total Head";
            Desc = "Total Water Head";
            Abbr = "";
            m_Order = 3;
            m_units = new Units[2] {
                new UnitLengthMeter(), new UnitLengthFoot()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            // The requested time is resolved to a stored step first, so the depth, bottom
            // elevation and UV reads below all refer to the same step.
            timeIdx = GetTimeIdx(time, timeIdx);
            var h = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            var b = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var p = m_model.GetParameter(Parameters.UV);
            // Without a UV parameter the speed array stays all zero, so the result reduces to b +
            // h. With UV, the first row of its aggregated values gives one speed per cell, in the
            // same cell order as h.
            var v = (p == null) ? new float[LC] : p.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            var data = new float[LC];
            for (int i = 0; i < LC; i++) {
                // Bernoulli sum: bottom elevation + depth + v²/(2·Model.GSI). Example with v = 0:
                // b = 10 and h = 2 give 12. Dry cells (h <= HOFF) become NaN rather than showing
                // the bottom elevation.
                data[i] = (h[i] <= m_model.HOFF) ? float.NaN : (float)(b[i] + h[i] + v[i] * v[i]/(2 * Model.GSI));
            }
            return new[] { data };
        }
    }

    /// <summary>
    /// Overtopping head express as compression over a weir equation
    /// </summary>
    public class OvertoppingHead : WaterDepth {
        public OvertoppingHead(Model model)
            : base(model, Parameters.OVH) {
            Name = "Overtopping Head";
            Desc = "Overtopping Head";
            Abbr = ""; ;
            m_Order = 4;
            m_units = new Units[2] {
                new UnitLengthMeter(), new UnitLengthFoot()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            timeIdx = GetTimeIdx(time, timeIdx);
            var h = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var p = m_model.GetParameter(Parameters.UV);
            var v = (p == null) ? new float[LC] : p.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            var data = new float[LC];
            for (int i = 0; i < LC; i++) {
                // Same sum as TotalHead without the bottom elevation, so the head is measured from
                // the local bed. Example with v = 0: h = 2 gives 2.
                data[i] = (h[i] <= m_model.HOFF) ? float.NaN : (float)(h[i] + v[i] * v[i] / (2 * Model.GSI));
            }
            return new[] { data };
        }
    }

    /// <summary>
    /// Overtopping flow per a weir equation
    /// </summary>
    public class OvertoppingFlow : WaterDepth {
        public OvertoppingFlow(Model model)
            : base(model, Parameters.OVF) {
            Name = "Overtopping Flow";
            Desc = "Overtopping Flow";
            Abbr = "";
            m_Order = 5;
            m_units = new Units[2] {
                new UnitSquareMeterPerSecond(), new UnitSquareFootPerSecond()
            };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            timeIdx = GetTimeIdx(time, timeIdx);
            var h = m_model.Results.GetWaterDepth(-1, timeIdx, cellIdx);
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var p = m_model.GetParameter(Parameters.UV);
            var v = (p == null) ? new float[LC] : p.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            var data = new float[LC];
            for (int i = 0; i < LC; i++) {
                // Unit discharge is depth times speed, matching the per-width units set above; for
                // example h = 2 and v = 1.5 give 3. With no UV parameter every wet cell reads 0.
                data[i] = (h[i] <= m_model.HOFF) ? float.NaN : (float)(h[i] * v[i]);
            }
            return new[] { data };
        }
    }

    /// <summary>
    /// Area extents of all areas that were ever flooded
    /// </summary>
    public class HazardAreaExtents : WaterDepth {
        public HazardAreaExtents(Model model)
            : base(model, Parameters.EHZ) {
            Name = "Hazard Area Extents";
            Desc = "Hazard Area Extents";
            Abbr = "HAE";
            Group = Group.Hydrodynamic;
            m_Order = 7;
            m_units = new Units[2] {
                new UnitLengthMeter(), new UnitLengthFoot()
            };
            m_3D = View3DType.SurfaceShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            // Unlike the head classes, timeIdx is used as given and is not resolved from time; a
            // negative index yields no data.
            if (timeIdx < 0) return null;
            // Step times come from the HP parameter. When none are stored, a single step at the
            // run start time is used so that step 0 can still be read.
            var time1 = m_model.GetTimes(Parameters.HP);
            if (time1 == null) {
                time1 = new double[1];
                time1[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            }
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            var data = new float[LC];
            // NaN marks cells that were never flooded. Cells are only ever switched to 1 and never
            // back.
            for (int i = 0; i < LC; i++) data[i] = float.NaN;
            // The loop stops at timeIdx or at the last known time, whichever comes first. A cell
            // ends up 1 if its depth exceeded HOFF at any step up to the requested one.
            for (int i = 0; i <= timeIdx && i < time1.Length; i++) {
                float[] depth = m_model.Results.GetWaterDepth(time1[i], i, cellIdx);
                for (int ic1 = 0; ic1 < LC; ic1++) {
                    if (depth[ic1] > m_model.HOFF) data[ic1] = 1;
                }
            }
            return new[] { data };
        }
    }

    /// <summary>
    /// Area extents of flooded areas
    /// </summary>
    public class AreaExtents : WaterDepth {
        public AreaExtents(Model model)
            : base(model, Parameters.AE) {
            Name = "Area Extents";
            Desc = "Area Extents";
            Abbr = "AE";
            m_Order = 6;
            m_3D = View3DType.SurfaceShade;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx,
            FieldRequest lyrOpts, int[] cellIdx = null) {

            if (timeIdx < 0) return null;
            int LC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            var time1 = m_model.GetTimes(Parameters.HP);
            if (time1 == null) {
                time1 = new double[1];
                time1[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            }
            // Every step from 0 to timeIdx is loaded up front, which requires time1 to hold at
            // least timeIdx + 1 entries.
            var depth = new float[timeIdx + 1][];
            for (int i = 0; i <= timeIdx; i++) depth[i] = m_model.Results.GetWaterDepth(time1[i], i, cellIdx);

            // now find water depth at each cell at this point in calculations
            var data = new float[LC];
            for (int i = 0; i < LC; i++) {
                // Takes the minimum depth over all loaded steps. NaN depths never pass the
                // comparison, so they do not lower the minimum.
                double d = double.MaxValue;
                for (int i2 = 0; i2 <= timeIdx; i2++)
                    if (d > depth[i2][i]) d = depth[i2][i];
                // The cell is 1 only when it stayed above HOFF at every step, and a single dry
                // step makes it NaN. HazardAreaExtents works the other way round and needs just
                // one wet step.
                data[i] = (d <= m_model.HOFF) ? float.NaN : 1;
            }
            return new[] { data };
        }
    }
}
