using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bottom elevation
    /// </summary>
    public class BottomElevation : Parameter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model for the parameter</param>
        public BottomElevation(Model model)
            : base(model, Parameters.Bottom_Elevation)
        {
            // Bottom elevation per cell; one class, one layer, in meters or feet.
            Name = "Bottom Elevation";
            Desc = "Bottom Elevation";
            Abbr = "ZBOT";
            Group = Group.Bottom;
            m_editable = true;
            // dimensions
            m_NC = 1; m_NK = 1;
            // units
            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            // the output type
            m_out = model.Results.OutputWC;
            // Prefix used for the high-frequency result names of this parameter.
            m_prefixNameHF = "HFRE_HYD_";
            // params
            m_ValidMin = -11000;
            // The valid range of -11000 to 8850 meters spans the lowest and highest points on
            // Earth's surface.
            m_ValidMax = 8850;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Gets the values
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Agreegated values for ags times and cells (time, cell)</returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Wraps the [cell][1] layered result as a single class slice.
            float[][] val = GetLayeredValues(time, timeIdx, new LayerOptions(), cellIdx);
            return new float[][][] { val };
        }

        /// <summary>
        /// Gets the specified time step for layered results
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (aggregation)</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Values of all cells for given time and layers (cell x layer)</returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Turns the flat per-cell vector into [cell][1] so each cell has one layer.
            float[] vals = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)?[0];
            if (vals == null) return null;
            int K = vals.Length;
            float[][] layer = new float[K][];
            for (int i = 0; i < K; i++)
            {
                layer[i] = new float[1];
                layer[i][0] = vals[i];
            }
            return layer;
        }

        /// <summary>
        /// Gets the aggregated values
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (aggregation)</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Agreegated values for ags times and cells (time, cell)</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Elevation comes from the results service for the resolved index.
            float[] val = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx, false);
            if (val == null) return null;         
            return new float[][] { val };
        }

        /// <summary>
        /// Gets a series of data
        /// </summary>
        /// <param name="timeIdxBegin">Beginning time index</param>
        /// <param name="timeIdxEnd">End time index</param>
        /// <param name="lyrOpts">Layer oprions</param>
        /// <param name="m_diag">Diagnostic with progress indicator</param>
        /// <returns>[Cell][Time][Layer] grid of cells at given times and layers</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] TS = null;
            float[] val = null;
            double Time = 0;
            double m_MainTEND = m_model.Timing.TEND;
            double[] times = m_model.Results.GetTimes(m_out);
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int NT = timeIdxEnd - timeIdxBegin + 1; // Number of time entries available
            int C, t;   // counter index, time index
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Only one layer slot is needed, since elevation has no vertical layers.
            ArrayResize.Resize3D<float>(ref TS, LC, NT, 1); // [Grid1D][Time][Layer]

            if (m_diag != null) m_diag.Reset(NT);
            bool isOpened = false;
            if (m_out != null)
            {
                isOpened = m_out.IsOpened;
                if (!isOpened)
                    m_out.Open(false);
            }

            for (int n = 0; n < NT; n++)
            {
                t = timeIdxBegin + n;
                Time = times == null ? m_model.Timing.TBEGIN : times[t];
                // Time -1 makes the read use index t.
                val = m_model.Results.GetBottomElevation(-1, t, cellIdx, false);
                // This return skips the Close below, so an output opened here stays open.
                if (val == null) return null;
                for (int c = 0; c < LC; c++)
                {
                    C = cellIdx == null ? c : cellIdx[c];
                    TS[c][n][0] = val[c];
                }
                if (m_diag != null) m_diag.UpdateText(NT, n, Time, m_MainTEND);
            }
            if (m_out != null && !isOpened) m_out.Close();
            return TS;
        }

        public override float GetVerticallyAggregatedValuesForHF(double time, int timeIdx, LayerOptions lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            // Returns NaN when the high-frequency record is missing, so callers can tell it apart
            // from a zero elevation.
            float[][] val = outputHF.ReadDataHF(Parameters.Bottom_Elevation, timeIdx, nPts, iPt, cell);
            if (val == null) return float.NaN;
            return val[0][0];
        }

        /// <summary>
        /// Updates cell layer specific parameter values for a given time to an input value
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="clsOpt">Class option</param>
        /// <param name="cellIdx">Cell index</param>
        /// <param name="lyrOpt">Layer option</param>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Out-of-range cell indices are ignored without any error.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
            Cell cell = m_model.Grid.Cells[cellIdx];
            // The water surface is kept fixed: depth is recomputed from the old surface level,
            // then held at HMIN or above. For example, surface 10, new bed 9.5 gives depth 0.5.
            float WSEL = cell.BELV + cell.Depth;
            cell.BELV = value;
            cell.Depth = WSEL - cell.BELV;
            if (cell.Depth < m_model.HydroModule.HMIN)
                cell.Depth = (float)m_model.HydroModule.HMIN;
        }

        /// <summary>
        /// Builds layer for 3D viewing; the argument allows tha tthe viewer to be re-used.
        /// </summary>
        /// <param name="viewer">View 3D used for viewing the parameters and data</param>
        /// <param name="layer">EFDC_Layer to retrieve; </param>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (extra specify layer, etc)</param>
        /// <param name="cellIdx">Index of cells to load for this</param>
        public override void BuildLayer3D(View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Nothing is built when the 3D view is switched off for this parameter.
            if ((ViewOpt & Parameter.VIEW_3D) == 0) return;
            // Elevation is read for every cell; cellIdx only restricts the surface update below.
            float[] val = m_model.Results.GetBottomElevation(time, timeIdx, null, false);
            if (val != null)
            {
                int C = val.Length;
                float[] vals = new float[C];
                for (int i = 0; i < C; i++)
                {
                    vals[i] = val != null ? val[i] : m_model.Grid.Cells[i].BELV;
                }
                if (layer == null)
                {
                    // A surface is created only on the first call; later calls reuse the layer
                    // passed in.
                    layer = new EE_Surface(0, m_model, this, null, true, View3DType.BottomGradient);
                    layer.IsView3D = true;
                }
                ((EE_Surface)layer).UpdateData3D(val, layer.ColorRamp, cellIdx);
                ((EE_Surface)layer).Update3D(viewer, time, timeIdx, null, cellIdx);
                // A user-renamed layer keeps its name.
                if (!layer.IsUserChanged) layer.Name = this.Name;
                layer.Parameter = this;
                layer.FixedLayer = true;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.ClassOption = lyrOpts.ClassOption;
                layer.Group = Group;
                layer.Level = lyrOpts.Level;
                layer.TimeIdx = timeIdx;
                layer.Time = time;
            }
        }



    }
}
