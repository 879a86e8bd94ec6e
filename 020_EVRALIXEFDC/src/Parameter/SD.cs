/*
 * Exposes sediment diagenesis state variables as parameters that read and write rows of the shared
 * jagged array m_model.WQModule.SD.SD, indexed as [row][cell][0]. Each subclass fixes its starting
 * row m_posIC, its class count m_NC and its layer count m_NK, and GetIC and UpdateCellIC reach
 * rows from m_posIC onward by a class or layer offset. GetValues returns initial conditions when
 * the resolved time index is not positive or sediment output is not ready, and otherwise reads a
 * snapshot from the sediment diagenesis output. GetVerticallyAggregatedValues reduces classes or
 * layers to one row per cell and, as a side effect, sets m_layername, which BuildLayer2DH applies
 * as the layer name. GetTimeSeriesValues repeats that reduction for each time index.
 */
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SedimentDiagenesis : Parameter
    {
        #region Members
        #region Public
        /// <summary>
        /// A subclass with m_NC classes owns rows m_posIC through m_posIC+m_NC-1; for example
        /// SD_SMPOP, with m_posIC 3 and m_NC 3, owns rows 3, 4 and 5.
        /// </summary>
        protected int m_posIC; // starting ix in the array of SD.SD
        public int PosIC
        {
            get { return m_posIC; }
        }

        /// <summary>
        /// Display name built by the most recent GetLayerName call; each call overwrites it, and
        /// BuildLayer2DH uses whatever it holds at that moment.
        /// </summary>
        protected string m_layername = string.Empty;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Sets defaults of three classes and one layer, which subclass constructors then overwrite
        /// after this body runs.
        /// </summary>
        public SedimentDiagenesis(Model model, Parameters parId)
            : base(model, parId)
        {
            m_posIC = 0;
            Group = Group.SedimentDiagenesis;
            m_editable = true;
            m_NC = 3;
            m_NK = 1;
            // Two unit entries; subclasses swap in other pairs, such as flux, day, or Celsius with
            // Fahrenheit.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitDensityGramPerCubicMeter(), new Common.UnitConversion.UnitDensityGramPerCubicMeter() };
            m_out = model.Results.OutputSD;
            // With a minimum of 0, UpdateCellIC stores a negative edit as 0.
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
        /// <summary>
        /// Variant with no parameter id that is inactive and offers no views.
        /// </summary>
        public SedimentDiagenesis(Model model)
            : this(model, Parameters.None)
        {
            Active = false;
            ViewOpt = 0;
        }
        #endregion

        #region Overrides
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Out-of-range cells are ignored; unlike the RPEM parameters, this method does not
            // test WQModule for null.
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            if (value < m_ValidMin) value = m_ValidMin;
            // One class and one layer: the value goes to the single row m_posIC.
            if (m_NC == 1 && m_NK == 1)
            {
                m_model.WQModule.SD.SD[m_posIC][cellIdx][0] = value;
            }
            else if (m_NC == 1 && m_NK > 1)
            {
                // Layered parameter: lyrOpt 1 writes row m_posIC and lyrOpt 2 writes m_posIC+1,
                // while lyrOpt 0 writes m_posIC+2 only when m_NK is 3. For SD_SM_SI that is row
                // 28, the row SD_SMPSI reads.
                if (lyrOpt == 1)
                    m_model.WQModule.SD.SD[m_posIC][cellIdx][0] = value;
                else if (lyrOpt == 2)
                    m_model.WQModule.SD.SD[m_posIC + 1][cellIdx][0] = value;
                else if (lyrOpt == 0 && m_NK == 3)
                    m_model.WQModule.SD.SD[m_posIC + 2][cellIdx][0] = value;
                else
                {
                    // Any other layer option, such as lyrOpt 0 on a two-layer parameter, writes
                    // the same value into both layers; for SD_SM_NH4 that means rows 18 and 19.
                    m_model.WQModule.SD.SD[m_posIC][cellIdx][0] = value;
                    m_model.WQModule.SD.SD[m_posIC + 1][cellIdx][0] = value;
                }
            }
            else if (m_NC == 3)
            {
                // Classes are 1-based: on SD_SMPOC (m_posIC 6), clsOpt 2 writes row 7. An
                // out-of-range option shows a dialog and writes nothing.
                if (clsOpt > 0 && clsOpt <= m_NC)
                    m_model.WQModule.SD.SD[m_posIC + clsOpt - 1][cellIdx][0] = value;
                else Common.SystemHelpers.DialogService.Show("Invalied class option!");
            }

        }

        /// <summary>
        /// Reads m_NC consecutive rows straight from the SD array into a class-by-cell result; a
        /// cellIdx subset maps result positions to grid cells. For parameters with one class and
        /// several layers, only row m_posIC is read.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = Common.SystemHelpers.ArrayResize.New<float>(m_NC, LC, 1);
            float[][][] sd = m_model.WQModule.SD.SD;
            for (int j = 0; j < m_NC; j++)
            {
                for (int cellIdxIdx = 0; cellIdxIdx < LC; cellIdxIdx++)
                {
                    int idx = cellIdx == null ? cellIdxIdx : cellIdx[cellIdxIdx];
                    values[j][cellIdxIdx][0] = sd[m_posIC + j][idx][0];
                }
            }

            return values;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            // The time index is resolved first; 0 or below means the initial state.
            timeIdx = GetTimeIdx(time, timeIdx);

            // A positive index with output ready reads a snapshot; otherwise the initial
            // conditions stand in.
            if (timeIdx > 0 && m_model.Results.IsOutputSDReady)
            {
                if (timeIdx > m_out.SnapShots)
                {
                    // time is taken as days after DateBase, so 10.5 reports a moment twelve hours
                    // into the eleventh day.
                    DateTime dt = m_model.Timing.DateBase.AddDays(time);
                    string err = string.Format("The model result of Sediment Diagenesis is not avaiable at {0}", dt.ToString("yyyy-MM-dd HH:mm"));
                    Common.SystemHelpers.DialogService.Show(err);
                    // Returning null tells callers to stop; GetTimeSeriesValues ends its loop on
                    // it.
                    return null;
                }
                values = m_out.ReadData(ID, timeIdx, cellIdx);
            }
            else values = GetIC(cellIdx);

            return values;
        }

        /// <summary>
        /// Despite the name, for class-based parameters this reduces across classes: ClassOption 0
        /// sums them and any other value picks one class. Class values of 2, 3 and 5 give a total
        /// of 10.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = GetValues(time, timeIdx, cellIdx);

            if (values == null) return null;
            float[] avgValue = new float[LC];

            // Called for its side effect on m_layername, which BuildLayer2DH reads later.
            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.ClassOption == 0)
            {
                for (int clscellIdx = 0; clscellIdx < LC; clscellIdx++)
                {
                    for (int clsIdx = 0; clsIdx < m_NC; clsIdx++)
                        avgValue[clscellIdx] += values[clsIdx][clscellIdx][0];
                }
            }
            else
            {
                // ClassOption is 1-based here; negative values fall back to the first class.
                int idx = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
                for (int clscellIdx = 0; clscellIdx < LC; clscellIdx++)
                {
                    avgValue[clscellIdx] = values[idx][clscellIdx][0];
                }
            }
            // The result always has one row, indexed by position in cellIdx.
            return new float[][] { avgValue };
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // After the base layer is built, its name is replaced by m_layername unless the user
            // has renamed the layer or no name has been built yet.
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
                if (!string.IsNullOrEmpty(m_layername))
                    layer.Name = m_layername;
        }

        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            // Accepts class options 0 through m_NC, which matches the range
            // GetVerticallyAggregatedValues can index.
            if (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC) return null;

            float[][][] values = null;
            double[] times = m_model.GetTimes(ID);
            // The end index is capped at the last output time, so a request for index 50 with 20
            // stored times loads indices begin through 19.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);

            int snaps = timeIdxEnd - timeIdxBegin + 1;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][] rst = null;

            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);

            // These times only feed the progress text; without output times the model's start and
            // end are used.
            double tBegin = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double tEnd = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            // Unlike GetValues, the result is cell-major: values[cell][snapshot][0].
            Common.SystemHelpers.ArrayResize.Resize3D(ref values, LC, snaps, 1);

            // Records whether the output was already open so that only a file opened here is
            // closed at the end.
            bool isOpen = (m_out != null && m_out.IsOpened);
            if (m_out != null && !isOpen) m_out.Open(false);
            if (m_diag != null) m_diag.Reset(snaps);
            // Clears any earlier escape request before loading starts.
            Common.Utilities.isEscape = false;

            for (int snpIdx = 0; snpIdx < snaps; snpIdx++)
            {
                timeIdx = timeIdxBegin + snpIdx;
                // On escape, timeIdxEnd is pulled back to the last loaded index, so the ref
                // argument tells the caller how far data reaches. The array keeps its full size,
                // and later snapshots are left unfilled.
                if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                {
                    snaps = snpIdx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                rst = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                // A null result, for example a snapshot past the stored output, ends loading early
                // in the same way as an escape.
                if (rst == null)
                {
                    snaps = snpIdx;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // Moves the single aggregated row into column snpIdx of each cell.
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    values[clsIdx][snpIdx][0] = rst[0][clsIdx];
                }

                if (m_diag != null) m_diag.UpdateText(snaps, snpIdx, tBegin, tEnd);
            }
            // Closed only when this method opened it, leaving a caller's open file as it was.
            if (m_out != null && !isOpen) m_out.Close();

            return values;
        }

        /// <summary>
        /// Builds the display name from the options: with m_NC 3, clsOpt 0 gives "Name
        /// (G-Class:Total)", clsOpt 2 gives "Name (G-Class:2)" and a negative option gives the
        /// plain name. Layered parameters then append "(Layer: Average)", "(Layer: 1)" or "(Layer:
        /// 2)" for layer options 0, 1 and 2, and nothing for any other value.
        /// </summary>
        public void GetLayerName(int clsOpt, int lyrOpt)
        {
            if (clsOpt == 0)
                m_layername = m_NC > 1 ? string.Format("{0} (G-Class:Total)", Name) : Name;
            else m_layername = clsOpt > 0 ? string.Format("{0} (G-Class:{1})", Name, clsOpt) : Name;

            if (m_NK > 1)
            {
                if (lyrOpt == 0) m_layername = string.Format("{0} (Layer: Average)", m_layername);
                else if (lyrOpt == 1) m_layername = string.Format("{0} (Layer: 1)", m_layername);
                else if (lyrOpt == 2) m_layername = string.Format("{0} (Layer: 2)", m_layername);
            }
        }

        /// <summary>
        /// Returns the name and also leaves it in m_layername, which changes what the next
        /// BuildLayer2DH applies.
        /// </summary>
        public string NameWithLayer(int clsOpt, int lyrOpt)
        {
            GetLayerName(clsOpt, lyrOpt);
            return m_layername;
        }
        #endregion

    }
    /// <summary>
    /// Subclasses divide the SD rows into blocks: PON 0-2, POP 3-5, POC 6-8, the three fluxes 9-17,
    /// NH4 18-19, NO3 20-21, PO4 22-23, H2S 24-25, dissolved silica 26-27, particulate silica 28,
    /// benthic stress 29 and temperature 30.
    /// </summary>
    public class SD_SMPON : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMPON(Model model)
            : base(model, Parameters.SD_SMPON)
        {
            Name = "Particulate Organic Nitrogen";
            // Only this subclass seeds m_layername; the others start empty, so BuildLayer2DH keeps
            // the base name until GetLayerName has run.
            m_layername = Name;
            Desc = "Particulate Organic Nitrogen in G-class 1, 2 & 3";
            Abbr = "SMPON";

            m_posIC = 0;
            m_NC = 3;
        }
        #endregion
    }
    public class SD_SMPOP : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMPOP(Model model)
            : base(model, Parameters.SD_SMPOP)
        {
            Name = "Particulate Organic Phosphorus";
            Desc = "Particulate Organic Phosphorus in G-class 1, 2 & 3";
            Abbr = "SMPOP";
            m_posIC = 3;
            m_NC = 3;
        }
        #endregion
    }
    public class SD_SMPOC : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMPOC(Model model)
            : base(model, Parameters.SD_SMPOC)
        {
            Name = "Particulate Organic Carbon";
            Desc = "Particulate Organic Carbon in G-class 1, 2 & 3";
            Abbr = "SMPOC";
            m_posIC = 6;
            m_NC = 3;
        }
        #endregion
    }
    public class SD_SMDFN : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMDFN(Model model)
            : base(model, Parameters.SD_SMDFN)
        {
            Name = "PON Sediment Flux";
            Desc = "Flux to Sediment Bed from PON into G1, G2, & G3";
            Abbr = "SMDFN";

            m_posIC = 9;
            // The flux parameters replace the density units with flux units but keep the
            // three-class layout.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay(), new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay() };

            m_NC = 3;
        }
        #endregion
    }
    public class SD_SMDFP : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMDFP(Model model)
            : base(model, Parameters.SD_SMDFP)
        {
            Name = "POP Sediment Flux";
            Desc = "Flux to Sediment Bed from POP into G1, G2, & G3";
            Abbr = "SMDFP";
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay(), new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay() };

            m_posIC = 12;
            m_NC = 3;
        }
        #endregion
    }
    public class SD_SMDFC : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMDFC(Model model)
            : base(model, Parameters.SD_SMDFC)
        {
            Name = "POC Sediment Flux";
            Desc = "Flux to Sediment Bed from POC into G1, G2, & G3";
            Abbr = "SMDFC";
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay(), new Common.UnitConversion.UnitFluxGramPerSqMeterPerDay() };

            m_posIC = 15;
            m_NC = 3;
        }
        #endregion
    }
    /// <summary>
    /// Layer 1 ammonium occupies the single row 18; m_NK stays at the base value of 1.
    /// </summary>
    public class SD_SM1NH4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM1NH4(Model model)
            : base(model, Parameters.SD_SM1NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration in Layer 1";
            Abbr = "SMNH4";

            m_posIC = 18;
            m_NC = 1;
        }
        #endregion
    }
    public class SD_SM2NH4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM2NH4(Model model)
            : base(model, Parameters.SD_SM2NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration in Layer 2";
            Abbr = "SMNH4";
            m_posIC = 19;
            Group = Group.SedimentDiagenesis;
            m_NC = 1;
        }
        #endregion
    }
    /// <summary>
    /// Two-layer view over rows 18 and 19. Edits are routed by layer through UpdateCellIC, while
    /// values come from the separate layer 1 and layer 2 parameters.
    /// </summary>
    public class SD_SM_NH4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM_NH4(Model model)
            : base(model, Parameters.SD_SM_NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration";
            Abbr = "SMNH4";

            m_posIC = 18;
            m_NC = 1;
            m_NK = 2;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Fetches the per-layer parameters from the model and reads them through GetValues, so
        /// each uses its own row or output. Layer option 0 averages them: 1.2 and 0.8 give 1.0.
        /// Options 1 and 2 copy one layer, and any other option returns zeros. ClassOption only
        /// affects the name.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] avgValue = Common.SystemHelpers.ArrayResize.New<float>(1, LC);

            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.LayerOption == 0)
            {
                // The casts require the model to have these exact parameter types registered under
                // these ids.
                SD_SM1NH4 param1 = (SD_SM1NH4)m_model.GetParameter(Parameters.SD_SM1NH4);
                SD_SM2NH4 param2 = (SD_SM2NH4)m_model.GetParameter(Parameters.SD_SM2NH4);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                // If either layer is unavailable the whole result is null rather than half filled.
                if (ret1 == null || ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = (ret1[0][clsIdx][0] + ret2[0][clsIdx][0]) / 2;
                }
            }
            else if (lyrOpts.LayerOption == 1)
            {
                SD_SM1NH4 param1 = (SD_SM1NH4)m_model.GetParameter(Parameters.SD_SM1NH4);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret1[0][clsIdx][0];
                }
            }
            else if (lyrOpts.LayerOption == 2)
            {
                SD_SM2NH4 param2 = (SD_SM2NH4)m_model.GetParameter(Parameters.SD_SM2NH4);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret2[0][clsIdx][0];
                }
            }
            return avgValue;
        }
        #endregion
    }
    public class SD_SM1NO3 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM1NO3(Model model)
            : base(model, Parameters.SD_SM1NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 1";
            Abbr = "SMNO3";

            m_posIC = 20;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    public class SD_SM2NO3 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM2NO3(Model model)
            : base(model, Parameters.SD_SM2NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 2";
            Abbr = "SMNO3";
            m_posIC = 21;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    /// <summary>
    /// Two-layer nitrate view over rows 20 and 21, built in the same way as the ammonium view.
    /// </summary>
    public class SD_SM_NO3 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM_NO3(Model model)
                : base(model, Parameters.SD_SM_NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 2";
            Abbr = "SMNO3";

            m_posIC = 20;
            m_NC = 1;
            m_NK = 2;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Same pattern as ammonium, with the nitrate layer parameters: option 0 averages the two
        /// layers, options 1 and 2 copy one layer, and other options return zeros.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] avgValue = Common.SystemHelpers.ArrayResize.New<float>(1, LC);

            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.LayerOption == 0)
            {
                SD_SM1NO3 param1 = (SD_SM1NO3)m_model.GetParameter(Parameters.SD_SM1NO3);
                SD_SM2NO3 param2 = (SD_SM2NO3)m_model.GetParameter(Parameters.SD_SM2NO3);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null || ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = (ret1[0][clsIdx][0] + ret2[0][clsIdx][0]) / 2;
                }
            }
            else if (lyrOpts.LayerOption == 1)
            {
                SD_SM1NO3 param1 = (SD_SM1NO3)m_model.GetParameter(Parameters.SD_SM1NO3);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret1[0][clsIdx][0];
                }
            }
            else if (lyrOpts.LayerOption == 2)
            {
                SD_SM2NO3 param2 = (SD_SM2NO3)m_model.GetParameter(Parameters.SD_SM2NO3);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret2[0][clsIdx][0];
                }
            }
            return avgValue;
        }
        #endregion
    }
    public class SD_SM1PO4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM1PO4(Model model)
            : base(model, Parameters.SD_SM1PO4)
        {

            Name = "PO₄-P";
            Desc = "PO₄-P Concentration in Layer 1";
            Abbr = "SMPO4";
            m_posIC = 22;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    public class SD_SM2PO4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM2PO4(Model model)
            : base(model, Parameters.SD_SM2PO4)
        {
            Name = "PO₄-P";
            Desc = "PO₄-P Concentration in Layer 2";

            Abbr = "SMPO4";
            m_posIC = 23;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    /// <summary>
    /// Two-layer phosphate view over rows 22 and 23.
    /// </summary>
    public class SD_SM_PO4 : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM_PO4(Model model)
            : base(model, Parameters.SD_SM_PO4)
        {
            Name = "PO₄-P";
            Desc = "PO₄-P Concentration";

            Abbr = "SMPO4";

            m_posIC = 22;
            m_NC = 1;
            m_NK = 2;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Same layer handling as the other two-layer views, using the phosphate layer parameters.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] avgValue = Common.SystemHelpers.ArrayResize.New<float>(1, LC);

            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.LayerOption == 0)
            {
                SD_SM1PO4 param1 = (SD_SM1PO4)m_model.GetParameter(Parameters.SD_SM1PO4);
                SD_SM2PO4 param2 = (SD_SM2PO4)m_model.GetParameter(Parameters.SD_SM2PO4);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null || ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = (ret1[0][clsIdx][0] + ret2[0][clsIdx][0]) / 2;
                }
            }
            else if (lyrOpts.LayerOption == 1)
            {
                SD_SM1PO4 param1 = (SD_SM1PO4)m_model.GetParameter(Parameters.SD_SM1PO4);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret1[0][clsIdx][0];
                }
            }
            else if (lyrOpts.LayerOption == 2)
            {
                SD_SM2PO4 param2 = (SD_SM2PO4)m_model.GetParameter(Parameters.SD_SM2PO4);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret2[0][clsIdx][0];
                }
            }
            return avgValue;
        }
        #endregion
    }
    public class SD_SM1H2S : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM1H2S(Model model)
            : base(model, Parameters.SD_SM1H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration in Layer 1";
            Abbr = "SM1H2S";
            m_posIC = 24;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    public class SD_SM2H2S : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM2H2S(Model model)
            : base(model, Parameters.SD_SM2H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration in Layer 2";

            Abbr = "SM2H2S";
            m_posIC = 25;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    /// <summary>
    /// Two-layer sulfide view over rows 24 and 25.
    /// </summary>
    public class SD_SM_H2S : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM_H2S(Model model)
            : base(model, Parameters.SD_SM_H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration";
            Abbr = "SMH2S";

            m_posIC = 24;
            m_NC = 1;
            m_NK = 2;
        }
        #endregion

        /// <summary>
        /// Same layer handling, using the sulfide layer parameters; option 0 gives the plain mean
        /// of the two layers.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] avgValue = Common.SystemHelpers.ArrayResize.New<float>(1, LC);

            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.LayerOption == 0)
            {
                SD_SM1H2S param1 = (SD_SM1H2S)m_model.GetParameter(Parameters.SD_SM1H2S);
                SD_SM2H2S param2 = (SD_SM2H2S)m_model.GetParameter(Parameters.SD_SM2H2S);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null || ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = (ret1[0][clsIdx][0] + ret2[0][clsIdx][0]) / 2;
                }
            }
            else if (lyrOpts.LayerOption == 1)
            {
                SD_SM1H2S param1 = (SD_SM1H2S)m_model.GetParameter(Parameters.SD_SM1H2S);
                float[][][] ret1 = param1.GetValues(time, timeIdx, cellIdx);
                if (ret1 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret1[0][clsIdx][0];
                }
            }
            else if (lyrOpts.LayerOption == 2)
            {
                SD_SM2H2S param2 = (SD_SM2H2S)m_model.GetParameter(Parameters.SD_SM2H2S);
                float[][][] ret2 = param2.GetValues(time, timeIdx, cellIdx);
                if (ret2 == null) return null;
                for (int clsIdx = 0; clsIdx < LC; clsIdx++)
                {
                    avgValue[0][clsIdx] = ret2[0][clsIdx][0];
                }
            }
            return avgValue;
        }

    }
    public class SD_SM1SI : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM1SI(Model model)
            : base(model, Parameters.SD_SM1SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica in Layer 1";
            Abbr = "SM1SI";

            m_posIC = 26;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    public class SD_SM2SI : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM2SI(Model model)
            : base(model, Parameters.SD_SM2SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica in Layer 2";

            Abbr = "SM2SI";
            m_posIC = 27;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    /// <summary>
    /// Particulate silica sits in row 28, directly after the two dissolved silica rows, which lets
    /// SD_SM_SI treat it as a third layer.
    /// </summary>
    public class SD_SMPSI : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMPSI(Model model)
            : base(model, Parameters.SD_SMPSI)
        {
            Name = "Particulate Silica";
            Desc = "Biogenic Particulate Silica";

            Abbr = "SMPSI";
            m_posIC = 28;
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    /// <summary>
    /// Three-row view over rows 26 to 28. Layer option 0 here means particulate silica rather than
    /// an average, and UpdateCellIC writes that option to row 28 because m_NK is 3.
    /// </summary>
    public class SD_SM_SI : SedimentDiagenesis
    {
        #region Constructor
        public SD_SM_SI(Model model)
            : base(model, Parameters.SD_SM_SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica";

            Abbr = "SMSI";
            m_posIC = 26;
            m_NC = 1;
            m_NK = 3;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Each layer option selects one source parameter: 0 gives particulate silica, 1 gives
        /// layer 1 and 2 gives layer 2. The first row of the selected source is copied to every
        /// cell.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] ret = null;
            float[][] avgValue = Common.SystemHelpers.ArrayResize.New<float>(1, LC);

            // Because this call is made on SD_SM_SI, it binds to the hiding method below and
            // produces the silica labels.
            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);
            if (lyrOpts.LayerOption == 0)
            {
                SD_SMPSI param = (SD_SMPSI)m_model.GetParameter(Parameters.SD_SMPSI);
                ret = param.GetValues(time, timeIdx, cellIdx);
                if (ret == null) return null;
            }
            else if (lyrOpts.LayerOption == 1)
            {
                SD_SM1SI param = (SD_SM1SI)m_model.GetParameter(Parameters.SD_SM1SI);
                ret = param.GetValues(time, timeIdx, cellIdx);
                if (ret == null) return null;
            }
            else if (lyrOpts.LayerOption == 2)
            {
                SD_SM2SI param = (SD_SM2SI)m_model.GetParameter(Parameters.SD_SM2SI);
                ret = param.GetValues(time, timeIdx, cellIdx);
                if (ret == null) return null;
            }

            for (int clsIdx = 0; clsIdx < LC; clsIdx++)
            {
                avgValue[0][clsIdx] = ret[0][clsIdx][0];
            }
            return avgValue;
        }

        /// <summary>
        /// Hides the base method with new, so calls made through the base type, including
        /// NameWithLayer, still use the base format; clsOpt is ignored, and an unmatched layer
        /// option leaves m_layername unchanged.
        /// </summary>
        public new void GetLayerName(int clsOpt, int lyrOpt)
        {
            if (lyrOpt == 0) m_layername = string.Format("{0} (P Bio Si)", Name);
            else if (lyrOpt == 1) m_layername = string.Format("{0} (Layer: 1)", Name);
            else if (lyrOpt == 2) m_layername = string.Format("{0} (Layer: 2)", Name);
        }
        #endregion
    }
    public class SD_SMBST : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMBST(Model model)
            : base(model, Parameters.SD_SMBST)
        {
            Name = "Accumulated Benthic Stress";
            Desc = "Accumulated Benthic Stress";
            Abbr = "SMBST";
            m_posIC = 29;
            // Benthic stress is reported in days in both unit slots.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay() };
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
    public class SD_SMT : SedimentDiagenesis
    {
        #region Constructor
        public SD_SMT(Model model)
            : base(model, Parameters.SD_SMT)
        {
            Name = "Sediment Temperature";
            Desc = "Sediment Temperature";
            Abbr = "SMT";
            m_posIC = 30;
            // Temperature uses a Celsius and a Fahrenheit unit instead of the density pair.
            m_units = new Common.UnitConversion.Units[] { new Common.UnitConversion.UnitTemperatureCelsius(), new Common.UnitConversion.UnitTemperatureFahrenheit() };
            m_NC = 1;
            m_NK = 1;
        }
        #endregion
    }
}
