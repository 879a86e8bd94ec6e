using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// This class holds the Biota Basal Metabolism Temperature data and also provides basic properties and methods
    /// </summary>
    public class BiotaMetaTempEffect : WaterQuality
    {
        /// <summary>
        /// Initializer of a Basal Metabolism Effect Temperature class
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        /// <param name="parId">A Parameter ID of this layer</param>
        public BiotaMetaTempEffect(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Metabolism Temp. Effect";
            Desc = "Basal Metabolism Temperature Effect";
            Abbr = "Biota";
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            // Holds one value set per algal class, so the class count comes from the model and is
            // fixed when the object is built.
            m_NC = m_model.NALGAE;
        }

        /// <summary>
        /// Initializer of an Biota Basal Metabolism Effect Temperature class (default Parameter ID = Parameters.WQ_Bio_MetaTempEff)
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        public BiotaMetaTempEffect(Model model) : this(model, Parameters.WQ_Bio_MetaTempEff) { }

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
            // The base class builds the layer first. The name is set afterwards so that a name the
            // user typed is kept.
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
            string name = "Metabolism Temp. Effect";
            // ClassOption counts from 1, and 0 or below falls back to the first class. For
            // example, ClassOption 3 reads Classes[2].
            int k = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
            // This indexes the class list directly, so a ClassOption above the class count throws
            // here.
            string ClassStr = $", Biota: {model.PhytoModule.Classes[k].Name}";

            // The layer suffix is added only when uselyr is true. Otherwise the name ends with the
            // class.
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
                // This resolves the time index before the temperature read, so both use the same
                // output record.
                timeIdx = GetTimeIdx(time, timeIdx);
                Temperature temp = new Temperature(m_model);
                float[][][] tempV = temp.GetValues(time, timeIdx, cellList);
                float[][] temperature = null;

                // There is no fallback without temperature. A missing or empty temperature result
                // makes the whole call return null.
                if (tempV != null && tempV.Length > 0 && tempV[0] != null)
                    temperature = tempV[0];
                else
                    return null;

                // With no cell list, positions run over every grid cell 0..LC-1. With a list,
                // position i maps to cell cellList[i], and the temperature rows use the same
                // positions.
                int maxcell = cellList == null ? m_model.Grid.LC : cellList.Length;
                // The array is shaped [class][cell position][layer]. Entries below a cell's bottom
                // layer (KL-1) are never written and keep their default.
                values = ArrayResize.New<float>(m_NC, maxcell, m_NK);

                //The Basal Metabolism effect on one algal class
                for (int k = 0; k < m_NC; k++)
                {
                    for (int i = 0; i < maxcell; i++)
                    {
                        int c = cellList == null ? i : cellList[i];
                        // KL is one-based, so the loop starts at the cell's lowest active layer
                        // and runs to the top layer m_NK-1.
                        for (int j = m_model.Grid.Cells[c].KL - 1; j < m_NK; j++)
                        {
                            PhytoplanktonClass cls = m_model.PhytoModule.Classes[k];
                            // Exponential temperature factor. It is 1 at the reference
                            // temperature. For example, with a coefficient of 0.069 and 10 degrees
                            // above the reference, the factor is exp(0.69), about 2.0.
                            values[k][i][j] = (float)Math.Exp((temperature[i][j] - cls.metabolism.reference_temperature) * cls.metabolism.effect_of_temperature);
                            // A NaN temperature or coefficient gives NaN. It is stored as 0 so
                            // that later aggregation does not carry NaN.
                            if (float.IsNaN(values[k][i][j]))
                                values[k][i][j] = 0;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure is reported and the partly filled array, or null, is returned.
                // Callers must handle both.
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
            // The class option is stored before the base build, so any class lookup during the
            // build uses the requested class.
            m_clsOpt = lyrOpts.ClassOption;
            float[][] vList = base.BuildLayer2DV(ref layer, time, timeIdx, lyrOpts, cellList);

            // Runs after the base build so the layer receives the class, level and water-quality
            // settings. The final false is passed as given.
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

                // The end index is clamped to the last stored time. The change is written back
                // through ref, so the caller sees how many steps were read.
                timeIdxEnd = Tdimension_in_secs != null ? Math.Min(timeIdxEnd, Tdimension_in_secs.Length - 1) : timeIdxEnd;
                // Both ends are inclusive. For example, begin 2 and end 5 give 4 time steps.
                int nTimes = timeIdxEnd - timeIdxBegin + 1;
                // This reads cellList.Length, so a null cellList throws here and the catch returns
                // null, even though later lines test for null.
                int cellc = cellList.Length;

                int idx, t_idx;
                float[][][] v_list = new float[1][][];
                float[] TotalDepth = null;
                float[] bottomElevList = null;

                // Each cell and step gets three slots. Slot 0 is the value returned for the
                // withdrawal option.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref listOftimeseries, cellc, nTimes, 3);

                float depth, belv;

                //------To speed up performance, opening all files that will be used in the for loop, then close them at the end--------
                bool pFlag = m_out != null ? m_out.IsOpened : false;
                // Files that were already open are left open. Only files opened here are closed at
                // the end, after the loop.
                if (m_out != null && !pFlag) m_out.Open(false);

                OutputWS ows = m_model.Results.OutputWS;
                bool wsFlag = ows != null && ows.IsOpened;
                if (ows != null && !wsFlag) ows.Open(false);

                OutputWC wc = null;
                bool wcFlag = false;
                // The class and layer options are stored before the loop, so the GetLayeredValues
                // calls inside it use them.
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


                // This repeats the earlier clamp, so it changes nothing when the time list is
                // present.
                if (Tdimension_in_secs != null) timeIdxEnd = timeIdxEnd >= Tdimension_in_secs.Length ? Tdimension_in_secs.Length - 1 : timeIdxEnd;


                // jtime is the last time to be read, used only as the progress bar's end value. It
                // is TEND when there is no time list.
                double time = 0, jtime = Tdimension_in_secs == null ? m_model.Timing.TEND : Tdimension_in_secs[timeIdxEnd];

                for (int i = 0; i < nTimes; i++)
                {
                    t_idx = timeIdxBegin + i;

                    //-------------------- Escape options where you can escape with what you've read so far---------//
                    if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                    {
                        // On escape, the steps already read are kept. nTimes and timeIdxEnd are
                        // cut back so the caller sees the shorter range, but the array keeps its
                        // full size.
                        nTimes = i;
                        timeIdxEnd = t_idx - 1;
                        break;
                    }

                    // With no time list, every step uses TBEGIN.
                    time = Tdimension_in_secs == null ? m_model.Timing.TBEGIN : Tdimension_in_secs[t_idx];

                    TotalDepth = m_model.Results.GetWaterDepth(time, t_idx, cellList, false, false);

                    if (lyrOpts.LayerOption == -3)
                    {
                        // Bottom elevation is read only for layer option -3. Otherwise the cell's
                        // static BELV is used.
                        bottomElevList = m_model.Results.GetBottomElevation(time, t_idx, cellList, false);
                    }

                    if (lyrOpts.LayerOption == -4)
                    {
                        // Option -4 reduces the values at the boundary cells of BCGroup to one
                        // withdrawal value, and that value is stored for every requested cell.
                        int[] Lcells = GetBCCells(m_model, BCGroup);
                        // Time is passed as -1, so the step is found from the index t_idx alone.
                        var ts_withdrawal = GetLayeredValues(-1, t_idx, lyrOpts, Lcells);

                        float WD_BC = GetValue_Withdrawal(m_model, time, BCGroup, t_idx, ts_withdrawal);

                        // This test comes after GetValue_Withdrawal has already received the
                        // possibly null result. If it is null, reading stops here the same way an
                        // escape does.
                        if (ts_withdrawal == null) { nTimes = i; timeIdxEnd = t_idx - 1; break; }

                        for (int i1 = 0; i1 < cellc; ++i1)
                        {
                            idx = cellList == null ? i1 : cellList[i1];
                            Cell c = m_model.Grid.Cells[idx];
                            depth = TotalDepth != null ? TotalDepth[i1] : c.Depth;

                            listOftimeseries[i1][i][0] = WD_BC;


                            for (int k = 0; k < listOftimeseries[i1][i].Length; ++k)
                            {
                                // Cells at or below the dry-depth threshold HOFF are marked NaN in
                                // every slot, so dry cells show no value.
                                if (depth <= m_model.HOFF)
                                    listOftimeseries[i1][i][k] = float.NaN;
                            }
                        }
                    }
                    else
                    {
                        v_list[0] = GetLayeredValues(time, t_idx, lyrOpts, cellList);

                        // A failed read ends the series at the last good step, like an escape.
                        if (v_list[0] == null) { nTimes = i; timeIdxEnd = t_idx - 1; break; }

                        for (int i1 = 0; i1 < cellc; ++i1)
                        {
                            idx = cellList == null ? i1 : cellList[i1];
                            Cell c = m_model.Grid.Cells[idx];
                            depth = TotalDepth != null ? TotalDepth[i1] : c.Depth;
                            belv = bottomElevList != null ? bottomElevList[i1] : c.BELV;

                            // The per-layer column is reduced to the requested layer, depth or
                            // elevation, and this replaces the three-slot array for this step.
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
                // The files are closed only on normal exit. An exception skips these lines, and
                // files opened here stay open.
                if (wc != null && !wcFlag) wc.Close();
                if (ows != null && !wsFlag) ows.Close();

            }
            catch (Exception e)
            {
                Sentry.SentrySdk.CaptureException(e);
            }

            // This may be null, or partly filled after an escape or an exception.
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
            // Stored before GetValues so that any class-dependent logic sees the requested option.
            m_clsOpt = lyrOpts.ClassOption;
            float[][][] values = GetValues(time, timeIdx, cellList);
            if (values == null) return null;

            // With one class, that class is returned whatever ClassOption holds.
            if (m_NC == 1)
                return values[0];

            // ClassOption is accepted from 0 to m_NC, and anything outside that range returns
            // null. The values null test here repeats the return above.
            if (values == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
                return null;

            // The array is narrowed to the chosen class and returned as [cell][layer].
            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }


    }
}
