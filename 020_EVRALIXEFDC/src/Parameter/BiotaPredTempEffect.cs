using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// This class holds the Predator Biota Temperature effect
    /// </summary>
    public class BiotaPredTempEffect : WaterQuality
    {
        /// <summary>
        /// Initializer of a Predation Effect Temperature class
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        /// <param name="parId">A Parameter ID of this layer</param>
        public BiotaPredTempEffect(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Predation Temp. Effect";
            Desc = "Predation Temperature Effect";
            Abbr = "Biota";
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            // One value set per algal class, the same as the metabolism effect.
            m_NC = m_model.NALGAE;
        }

        /// <summary>
        /// Initializer of an Animal Biota Predation Effect Temperature class (default Parameter ID = Parameters.WQ_Bio_PredTempEff)
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        public BiotaPredTempEffect(Model model) : this(model, Parameters.WQ_Bio_PredTempEff) { }

        /// <summary>
        /// Build a 2D Horizontal layer for this parameter for a given model.
        /// This method also checks whether the layer option is given or not.
        /// </summary>
        /// <param name="layer">The layer to be built on sur et simple for other parameters</param>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series (-1 for using the given time to compute the time index)</param>
        /// <param name="lyrOpts">A layer option for 2D Horizontal layers (LayerOption = WC kay index if 1 or greater for currents)</param>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // The base class builds first. The name is then replaced only if the user has not
            // renamed the layer.
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            if (layer != null && !layer.IsUserChanged)
            {
                layer.Name = GetLyrName(m_model, lyrOpts, true);
            }
        }

        /// <summary>
        /// A static method for constructing a layer name from a Parameter and a layer Option 
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="lyrOpts">A layer option for 2D Horizontal layers (LayerOption = WC kay index if 1 or greater for currents)</param>
        /// <param name="uselyr">A boolean value that indicates whether to append the layer index or not. (true: add layer name to the parameter name, false: add nothing at the end) </param>
        /// <returns>A layer name</returns>
        public static string GetLyrName(Model model, LayerOptions lyrOpts, bool uselyr = false)
        {
            string name = "Predation Temp. Effect";
            // ClassOption counts from 1, and values of 0 or below use the first class. An index
            // above the class count throws.
            int k = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
            string ClassStr = $", Biota: {model.PhytoModule.Classes[k].Name}";

            // The layer suffix is added only when uselyr is true.
            string str = uselyr ? VerticalAggregation.LayerName(lyrOpts.LayerOption, model.Grid.KC, lyrOpts.Level) : "";
            return name + ClassStr + str;
        }
        /// <summary>
        /// Return a portion of values corresponding to the grid cells of a model 
        /// </summary>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series (-1 for using the given time to compute the time index)</param>
        /// <param name="cellList">A list of inner cell indices</param>
        /// <returns>
        /// A multi-dimensional array of values if the number of dimensions = 3 [KC][LC][NC],
        /// </returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] values = null;

            try
            {
                // The time index is resolved before the temperature read, so both refer to the
                // same output record.
                timeIdx = GetTimeIdx(time, timeIdx);
                var temp = new Temperature(m_model);
                var tempV = temp.GetValues(time, timeIdx, cellList);
                float[][] temperature = null;

                // Missing temperature gives null. There is no fallback to a constant.
                if (tempV != null && tempV.Length > 0 && tempV[0] != null)
                    temperature = tempV[0];
                else return null;

                // Position i refers to cellList[i] when a list is given, and to cell i otherwise.
                // Temperature rows use the same positions.
                int maxcell = cellList == null ? m_model.Grid.LC : cellList.Length;

                // Shaped [class][cell position][layer]. Layers below KL-1 stay at their default.
                values = ArrayResize.New<float>(m_NC, maxcell, m_NK);

                //The Predation effect on one algal class
                for (int k = 0; k < m_NC; k++)
                {
                    for (int i = 0; i < maxcell; i++)
                    {
                        int c = cellList == null ? i : cellList[i];
                        for (int j = m_model.Grid.Cells[c].KL - 1; j < m_NK; j++)
                        {
                            PhytoplanktonClass cls = m_model.PhytoModule.Classes[k];
                            // Classes with winter_bloom_flag 1 use an optimum band. All other
                            // classes use the same exponential as the metabolism effect.
                            if (cls.winter_bloom_flag == 1)
                            {
                                // Below or at the lower bound the value falls off as exp(-dT²·c).
                                // For example, 2 degrees under with c = 0.1 gives exp(-0.4), about
                                // 0.67.
                                if (temperature[i][j] <= cls.predation.optimal_predation.lower_temperature)
                                    values[k][i][j] = (float) Math.Exp(-Math.Pow((temperature[i][j] - cls.predation.optimal_predation.lower_temperature), 2) * cls.predation.optimal_predation.lower_coefficient);
                                else if (temperature[i][j] > cls.predation.optimal_predation.lower_temperature && temperature[i][j] < cls.predation.optimal_predation.upper_temperature)
                                    values[k][i][j] = 1;
                                else if (temperature[i][j] >= cls.predation.optimal_predation.upper_temperature)
                                    values[k][i][j] = (float) Math.Exp(-Math.Pow((temperature[i][j] - cls.predation.optimal_predation.upper_temperature), 2) * cls.predation.optimal_predation.upper_coefficient);
                            }
                            else
                                values[k][i][j] = (float) Math.Exp((temperature[i][j] - cls.metabolism.reference_temperature) * cls.metabolism.effect_of_temperature);

                            // NaN from a missing temperature or coefficient is stored as 0 so that
                            // aggregation stays numeric. If no band branch matches, for example
                            // for a NaN temperature, the value keeps its default.
                            if (float.IsNaN(values[k][i][j]))
                                values[k][i][j] = 0;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // The error is reported and whatever was computed so far is returned, which may be
                // null.
                Sentry.SentrySdk.CaptureException(e);
            }

            return values;
        }

        /// <summary>
        /// Build a 2D Horizontal layer for this parameter for a given model.
        /// This method also checks whether the layer option is given or not.
        /// </summary>
        /// <param name="layer">The layer to be built</param>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series (-1 for using the given time to compute the time index)</param>
        /// <param name="lyrOpts">A layer option for 2D Horizontal layers (LayerOption = WC kay index if 1 or greater for currents)</param>
        /// <param name="cellList">A list of inner cell indices</param>
        public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList)
        {
            // The class option is stored before the base build so it uses the requested class.
            m_clsOpt = lyrOpts.ClassOption;
            float[][] vList = base.BuildLayer2DV(ref layer, time, timeIdx, lyrOpts, cellList);

            // Applied after the base build so the layer carries the class, level and water-quality
            // settings.
            UpdateLayer2DV(lyrOpts.ClassOption, lyrOpts.Level, layer.WQOption, layer.DOCutoff, ref layer, false);

            return vList;
        }

        /// <summary>
        /// Return a time series of layered values corresponding to the grid cells of a model 
        /// </summary>
        /// <param name="timeIdxBegin">Inclusive Start time Index </param>
        /// <param name="timeIdxEnd">Inclusive End time Index </param>
        /// <param name="lyrOpts">Reference to a Layer Option</param>
        /// <param name="cellList">Cell</param>
        /// <param name="m_diag">An IODiagnostic object</param>
        /// <returns>An array of values size = { cellList.Length, timeIdxEnd - timeIdxStart } or null if no values are extracted</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts,
            int[] cellList, IODiagnostic m_diag = null)
        {
            float[][][] listOftimeseries = null;

            try
            {
                double[] Tdimension_in_secs = m_model.GetTimes(ID, false);

                // The end index is clamped to the stored times and written back through ref for
                // the caller.
                timeIdxEnd = Tdimension_in_secs != null ? Math.Min(timeIdxEnd, Tdimension_in_secs.Length - 1) : timeIdxEnd;
                // Both ends are inclusive, so begin 0 and end 9 give 10 steps.
                int nTimes = timeIdxEnd - timeIdxBegin + 1;
                // A null cellList throws here, and the catch returns null.
                int cellc = cellList.Length;

                int idx, t_idx;
                float[][][] v_list = new float[1][][];
                float[] TotalDepth = null;
                float[] bottomElevList = null;

                // Three slots per cell and step. Slot 0 holds the withdrawal value when the option
                // is -4.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref listOftimeseries, cellc, nTimes, 3);

                float depth, belv;

                //------To speed up performance, opening all files that will be used in the for loop, then close them at the end--------
                bool pFlag = m_out != null ? m_out.IsOpened : false;
                // Only files opened here are closed after the loop. Files that were already open
                // stay open.
                if (m_out != null && !pFlag) m_out.Open(false);

                OutputWS ows = m_model.Results.OutputWS;
                bool wsFlag = ows != null && ows.IsOpened;
                if (ows != null && !wsFlag) ows.Open(false);

                OutputWC wc = null;
                bool wcFlag = false;
                m_clsOpt = lyrOpts.ClassOption;
                m_lyrOpt = lyrOpts.LayerOption;
                if (m_model.Results.IsOutputWCReady)
                {
                    wc = m_model.Results.OutputWC;
                    wcFlag = wc.IsOpened;
                    if (!wcFlag) wc.Open(false);
                }

                //--------------------- Set & Show Progress Bar --------------//
                EVRALIX.Common.Utilities.isEscape = false;
                if (m_diag != null)
                    m_diag.Reset(nTimes);


                // This repeats the clamp above.
                if (Tdimension_in_secs != null) timeIdxEnd = timeIdxEnd >= Tdimension_in_secs.Length ? Tdimension_in_secs.Length - 1 : timeIdxEnd;


                // jtime is the progress bar's end value. It is TEND when there is no time list.
                double time = 0, jtime = Tdimension_in_secs == null ? m_model.Timing.TEND : Tdimension_in_secs[timeIdxEnd];

                for (int i = 0; i < nTimes; i++)
                {
                    t_idx = timeIdxBegin + i;

                    //-------------------- Escape options where you can escape with what you've read so far---------//
                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                    {
                        // On escape, the counts are cut back so the caller knows how many steps
                        // are valid. The array is not resized.
                        nTimes = i;
                        timeIdxEnd = t_idx - 1;
                        break;
                    }

                    // Without a time list, every step reads at TBEGIN.
                    time = Tdimension_in_secs == null ? m_model.Timing.TBEGIN : Tdimension_in_secs[t_idx];

                    TotalDepth = m_model.Results.GetWaterDepth(time, t_idx, cellList, false, false);

                    if (lyrOpts.LayerOption == -3)
                    {
                        // Per-step bottom elevation is read only for option -3.
                        bottomElevList = m_model.Results.GetBottomElevation(time, t_idx, cellList, false);
                    }

                    if (lyrOpts.LayerOption == -4)
                    {
                        // Option -4 combines the boundary-group cells into one withdrawal value,
                        // which is used for every requested cell.
                        int[] Lcells = GetBCCells(m_model, BCGroup);
                        var ts_withdrawal = GetLayeredValues(-1, t_idx, lyrOpts, Lcells);

                        float WD_BC = GetValue_Withdrawal(m_model, time, BCGroup, t_idx, ts_withdrawal);

                        // This check runs after GetValue_Withdrawal has already received the
                        // result. A null result ends the series at the previous step.
                        if (ts_withdrawal == null) { nTimes = i; timeIdxEnd = t_idx - 1; break; }

                        for (int i1 = 0; i1 < cellc; ++i1)
                        {
                            idx = cellList == null ? i1 : cellList[i1];
                            Cell c = m_model.Grid.Cells[idx];
                            depth = TotalDepth != null ? TotalDepth[i1] : c.Depth;

                            listOftimeseries[i1][i][0] = WD_BC;


                            for (int k = 0; k < listOftimeseries[i1][i].Length; ++k)
                            {
                                // Dry cells, with depth at or below HOFF, are set to NaN in all
                                // slots.
                                if (depth <= m_model.HOFF)
                                    listOftimeseries[i1][i][k] = float.NaN;
                            }
                        }
                    }
                    else
                    {
                        v_list[0] = GetLayeredValues(time, t_idx, lyrOpts, cellList);

                        // A failed read ends the series at the last good step.
                        if (v_list[0] == null) { nTimes = i; timeIdxEnd = t_idx - 1; break; }

                        for (int i1 = 0; i1 < cellc; ++i1)
                        {
                            idx = cellList == null ? i1 : cellList[i1];
                            Cell c = m_model.Grid.Cells[idx];
                            depth = TotalDepth != null ? TotalDepth[i1] : c.Depth;
                            belv = bottomElevList != null ? bottomElevList[i1] : c.BELV;

                            // The layer column is reduced according to the layer option, and this
                            // replaces the preallocated three-slot row.
                            listOftimeseries[i1][i] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, c,
                                lyrOpts.LayerOption, v_list[0][i1], depth, belv, lyrOpts.Level);

                            for (int k = 0; k < listOftimeseries[i1][i].Length; ++k)
                            {
                                if (depth <= m_model.HOFF)
                                    listOftimeseries[i1][i][k] = float.NaN;
                            }
                        }

                    }

                    if (m_diag != null)
                        m_diag.UpdateText(nTimes, i, time, jtime);
                }

                //-----Close all files that were opened in this method-------//
                if (m_out != null && !pFlag) m_out.Close();
                // Skipped when an exception is thrown, so files opened here can stay open.
                if (wc != null && !wcFlag) wc.Close();
                if (ows != null && !wsFlag) ows.Close();

            }
            catch (Exception e)
            {
                Sentry.SentrySdk.CaptureException(e);
            }

            return listOftimeseries;
        }

        /// <summary>
        /// Return a 2D layered values corresponding to the grid cells of a model.
        /// If the class option is invalid, then it returns a null value
        /// </summary>
        /// <param name="time">Simulation time in seconds (time since the model start time)</param>
        /// <param name="timeIdx">Time index in a time series (-1 for using the given time to compute the time index)</param>
        /// <param name="lyrOpts">Reference to a Layer Option</param>
        /// <param name="cellList">A list of inner cell indices</param>
        /// <returns>
        /// A 2D array of values if the number of dimensions = 3 [KC][LC][NC], 
        /// </returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            // Stored so that GetValues and GetClassValues see the requested class.
            m_clsOpt = lyrOpts.ClassOption;
            float[][][] values = GetValues(time, timeIdx, cellList);
            if (values == null) return null;

            // With one class, ClassOption is ignored.
            if (m_NC == 1)
                return values[0];

            // ClassOption values from 0 to m_NC pass. Anything else returns null.
            if (values == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
                return null;

            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }
    }
}
