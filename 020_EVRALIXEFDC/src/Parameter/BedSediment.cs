/*
 * Serves sediment-bed quantities for display and analysis: a base parameter picks which results
 * file holds bed data (the ZLJ bed file, OutputBedORG or the water-column file) and reads
 * per-class, per-cell, per-layer values from it or from stored initial conditions, while
 * subclasses specialise it for the top-layer index, layer thickness, bed elevation change and that
 * change divided by cell depth. Every read path turns a time into an index and falls back to
 * initial data at index 0 or when no output file is set. It passes values through CheckValue,
 * which sets layers outside the active bed and hard-bottom cells to NaN. Layer masking uses the
 * top-layer index from the LAYERT parameter, and aggregation and masking also pull the BEDTHICK
 * and MASSBED parameters, cast to the subclasses here, from the model. Time-series reads open the
 * output files they need and close only those they opened themselves.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Parameter for Sediment Bed
    /// </summary>
    public class BedSediment : Parameter
    {
        /// <summary>
        /// Number of cohesive classes this parameter carries; it is zero unless SedZLJ or cohesive
        /// sediment is enabled, so those classes then add nothing to m_NC.
        /// </summary>
        protected int m_NSED;
        /// <summary>
        /// Number of non-cohesive classes; it is zero unless non-cohesives are enabled.
        /// </summary>
        protected int m_NSND;

        /// <summary>
        /// Bed Parameter
        /// </summary>
        /// <param name="model"></param>
        /// <param name="id"></param>
        public BedSediment(Model model, Parameters id) : base(model, id)
        {
            // The constructor chooses the results file and the layer count. It starts from the WC
            // file with KB layers, then prefers a ready ZLJ output, then the bed file, then the WC
            // file. Subclasses change m_NC, m_NK and m_out after this runs, so their values win.
            Abbr = "";
            this.Group = Group.Bed;

            this.m_NSED = (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled) ? model.NSED : 0;
            this.m_NSND = (m_model.SedimentModule.SedOrg.NonCohesives.Enabled) ? model.NSND : 0;
            // The class count is the cohesive count plus the non-cohesive count. For example, NSED
            // 2 with cohesives on and NSND 3 with non-cohesives off gives 2 + 0 = 2 classes.
            m_NC = m_NSED + m_NSND;
            // This starts at the model's KB bed layers. The branches that fall back to the WC file
            // reduce it to 1, because that file has no bed layers.
            m_NK = model.KB;

            m_vertical = VerticalKind.BedLayerNumber;

            m_out = model.Results.OutputWC;  // the file to be used for nondefault settings
            m_prefixNameHF = "HFRE_WC_";

            // In the ZLJ branch, an AQ model, a missing ZLJ bed file or a version-102 one uses the
            // bed/WC choice below. Any other version reads the ZLJ bed file. The null test comes
            // before .Version and short-circuits, so no version is read from a missing file. If
            // neither the bed file nor the WC file is ready here, m_out keeps the WC default set
            // above.
            if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                if (this.m_model.isAQModel == true || this.m_model.Results.OutputBedZLJ == null || this.m_model.Results.OutputBedZLJ.Version == 102)
                {
                    // this is the old code for ZLJ

                    if (m_model.Results.IsOutputBedReady) m_out = m_model.Results.OutputBedORG;
                    else if (m_model.Results.IsOutputWCReady)
                    {
                        m_NK = 1;   // the WC out file have no layer for bed
                        m_out = m_model.Results.OutputWC;
                    }
                }
                else if (m_model.Results.OutputBedZLJ != null)  // new ver 103 bed
                {
                    m_out = m_model.Results.OutputBedZLJ;
                    // The layer count is 1 for a version-102 file and the model's KB otherwise.
                    m_NK = m_out.Version == 102 ? 1 : m_model.KB;
                }

                // A negative void ratio in the shared control data is filled from bed porosity
                // with e = n / (1 - n), but only when porosity is positive. For example, porosity
                // 0.4 gives 0.4 / 0.6 ≈ 0.667. The value is written into the module's control
                // data, so every later reader of that data sees it.
                EVRALIX.Data.InputDataModels.Sediment.Sediments conSedInput = m_model.SedimentModule.ControlData;
                EVRALIX.Data.InputDataModels.Sediment.SedOrg sedOrg = conSedInput.SedOrg;

                // check consolidation inputs - void ratio
                if ((sedOrg.BedConsolidation.VoidRatio < 0) 
                    && conSedInput.BedPorosity>0)
                    sedOrg.BedConsolidation.VoidRatio = conSedInput.BedPorosity / (1 - conSedInput.BedPorosity);
            }
            else if (m_model.Results.IsOutputBedReady) m_out = m_model.Results.OutputBedORG;
            else if (m_model.Results.IsOutputWCReady)
            {
                m_NK = 1;   // the WC out file have no layer for bed
                m_out = m_model.Results.OutputWC;
            }

            m_ValidMin = 0;
            // The 3D view kind follows the sediment model: the ZLJ volume when ZLJ is active,
            // otherwise the bed volume.
            m_3D = m_model.SedimentModule.IsSedZLJ? View3DType.VolumeZLJ : View3DType.VolumeBed;


            // All six view flags are enabled for the base parameter. The single-layer subclasses
            // below reset this to a smaller set.
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Get Initial Condition (Null for Variables that allow no Initial Conditions)
        /// OutWC File can act like a IC. <br/>
        /// Use GetCellValues();
        /// </summary>
        /// <returns>double Array [nCell][nLayer]</returns>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // The base bed parameter keeps no initial condition. As a result, GetValues and
            // GetCellValues return null at time index 0 unless a subclass overrides this method.
            return null;
        }

        /// <summary>
        /// Set Initial Condition [numLayer][nCell][numClasses]
        /// </summary>
        /// <param name="values"></param>
        public override void SetIC(float[][][] values)
        {
        }

        /// <summary>
        /// Returns val, or NaN when the value lies outside the active bed or on a hard-bottom cell.
        /// layeroption is a 1-based layer number, and zero or a negative number skips both layer
        /// tests. Without ZLJ, layers numbered higher than toplayer are masked: with toplayer 3,
        /// layer 4 is NaN. L is the grid index used for the hard-bottom lookup.
        /// </summary>
        protected float CheckValue(float val, int layeroption, int toplayer, int L)
        {
            // check skip layer
            if (m_model.SedimentModule.IsSedZLJ == false &&
                layeroption > 0 && layeroption > toplayer) return float.NaN;

            // With ZLJ the test is reversed: layers numbered lower than toplayer are masked, so
            // with toplayer 3, layer 2 is NaN and layers 3 and up pass.
            if (m_model.SedimentModule.IsSedZLJ == true &&
                layeroption > 0 && layeroption < toplayer) return float.NaN;

            // check skip hard bottem
            if (m_model.SedimentModule.ControlData.HardBottomOption > 0 && m_model.SedimentBed.BedMap[L] <= 0) return float.NaN;

            // Reached only when neither layer test fired and the cell is not hard-bottom; a cell
            // is hard-bottom when HardBottomOption > 0 and its BedMap entry is zero or less.
            return val;
        }
        /// <summary>
        /// Returns the top bed layer per requested cell (all LC cells when cellIdx is null), in the
        /// same 1-based numbering CheckValue compares against. A non-negative time is converted to
        /// an index through m_out and replaces the caller's timeIdx. A negative time keeps the
        /// caller's timeIdx.
        /// </summary>
        public int[] GetBedTop(double time, int timeIdx, int[] cellIdx = null)
        {
            int LL; 
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // With no output file the index becomes -1, which selects the initial-condition branch
            // below.
            if (time >= 0) timeIdx = m_out == null ? -1: m_out.TimeIndex(time, timeIdx);

            int[] buffer = new int[num];

            // Index 0 or below, or no output file, uses TopLayerIC. This array is indexed by grid
            // cell, while buffer follows the order of the request.
            if (timeIdx <= 0 || m_out == null)   // initial
            {
                for (int ii = 0; ii < num; ii++)
                {
                    LL = cellIdx == null ? ii : cellIdx[ii];
                    buffer[ii] =  m_model.SedimentModule.TopLayerIC[LL];
                }
            }
            else if (timeIdx > 0)
            {
                float[][][] val = null;
            // LAYERT is read from the first ready source, in this order: the ZLJ bed file,
            // OutputBedORG, then the WC file.
            if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null) // read ZLJ
             val = m_model.Results.OutputBedZLJ.ReadData(Parameters.LAYERT, timeIdx, cellIdx);
            else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)  // read bed file
                            val = m_model.Results.OutputBedORG.ReadData(Parameters.LAYERT, timeIdx, cellIdx);
            else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null) // read WC file (without layers for bed)
                            val = m_model.Results.OutputWC.ReadData(Parameters.LAYERT, timeIdx, cellIdx);
                        // A null read, whether from no ready source or no record, takes the else
                        // branch and falls back to the initial top layers.
                        if (val != null)
                        {
                            for (int ii = 0; ii < num; ii++)
                            {
                                // The top index is stored as a float in class 0, layer 0 of each
                                // cell and is truncated to int here.
                                buffer[ii] = (int)val[0][ii][0]; 
                            }
                            
                        }
                else  // set to IC
                {
                    for (int ii = 0; ii < num; ii++)
                    {
                        LL = cellIdx == null ? ii : cellIdx[ii];
                        buffer[ii] =  m_model.SedimentModule.TopLayerIC[LL];
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// Get values by all layers [numLayers][nCell][numClasses]
        /// </summary>
        /// <param name="time">modelTime in days</param>
        /// <param name="timeIdx">preferred timeIndex if provided. <0 then will use time.</param>
        /// <returns></returns>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // The time is converted to an index first. A cell subset is handed to GetCellValues,
            // so only whole-grid requests read through the paths below.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (cellIdx != null) return GetCellValues(time, timeIdx, cellIdx);
            float[][][] values = null;

            // Index 0 or a missing output file returns the initial condition, which is null for
            // this base class.
            if (timeIdx <= 0 || m_out == null) values = GetIC(cellIdx);
            else
            {
                // ZLJ results are tried first; if they hold no record for this parameter,
                // OutputBedORG is tried next. Otherwise the bed file is read, then the WC file
                // through its bed-specific reader. With no ready source the result stays null.
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null) // read ZLJ
                {
                    values = m_model.Results.OutputBedZLJ.ReadData(this.ID, timeIdx, cellIdx);

                    // try read bed
                    if (values == null && m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)  // read bed file
                        values = m_model.Results.OutputBedORG.ReadData(this.ID, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)  // read bed file
                    values = m_model.Results.OutputBedORG.ReadData(this.ID, timeIdx, cellIdx);
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null) // read WC file (without layers for bed)
                    values = m_model.Results.OutputWC.ReadBedOut(this.ID, timeIdx, cellIdx);
            }

            return values;
        }

        /// <summary>
        /// layered values [numLayers][nCell]
        /// </summary>
        /// <returns></returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Gives one class's values per cell and layer, with layers outside the active bed set
            // to NaN. It returns null when GetValues has nothing.
            timeIdx = GetTimeIdx(time, timeIdx);

            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;
            // GetClassValues reduces the class dimension according to lyrOpts.ClassOption. Its
            // first entry is then indexed below per request position and then per layer.
            float[][] valArr = GetClassValues(values, lyrOpts.ClassOption, cellIdx)[0];

            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // The top layer comes from the LAYERT parameter object. That object sets its own
            // m_out, so its time lookup can use a different file from this object.
            BedSedimentTop bedtopVar = (BedSedimentTop) m_model.GetParameter(EVRALIX.Common.Enums.Parameters.LAYERT);
            int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

            for (int ii = 0; ii < num; ii++)
            {
                int L = cellIdx == null ? ii : cellIdx[ii];
                // k + 1 turns the 0-based array index into the 1-based layer number CheckValue
                // expects. For example, with top layer 2 and no ZLJ, k = 2 is layer 3 and becomes
                // NaN.
                for (int k = 0; k < valArr[ii].Length; k++)
                    // check skip layer
                    valArr[ii][k] = CheckValue(valArr[ii][k], (k + 1), toplayer[ii], L);
            }

            return valArr;
        }

        /// <summary>
        /// Aggregated values [numClass][nCell]
        /// </summary>
        /// <returns></returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Collapses the bed layers to one value per class and cell. It does this by passing
            // the legacy layer option, the level, the top layers and the layer thickness to
            // VerticalAggregation.AggregationBed.
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] thickness = null;
            int[] toplayer = GetBedTop(time, timeIdx, cellIdx);

            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;
            // Thickness is taken at the same time as the values: initial thickness at the start,
            // otherwise the BEDTHICK record from the same output file. A failed read leaves
            // thickness null, and null is what AggregationBed receives.
            if (timeIdx <= 0 || m_out == null) // start
            {
                thickness = m_model.SedimentModule.ThicknessIC;
            }
            else
            {
                float[][][] thicknessVal = m_out.ReadData(Parameters.BEDTHICK, timeIdx, cellIdx);
                if (thicknessVal != null) thickness = thicknessVal[0];
            }

            float[][] resultV = VerticalAggregation.AggregationBed(m_model,
                    lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(),
                    toplayer, thickness, values, cellIdx);

            // The class option is applied after the vertical aggregation.
            return GetClassValues(resultV, lyrOpts.ClassOption, cellIdx);
        }


        /// <summary>
        /// Process data by masking values other than the top skipped layers and layer 0 thickness > 0
        /// it has talke into consideration the skipped layers and bed thickness of 0
        /// </summary>
        /// <param name="data"></param>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx"></param>
        public void ProcessData (float[][] data, double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Masks an already aggregated [k][cell] array in place. A null array is left as it is.
            if (data == null) return;

            BedSedimentMass bedMassVar = (BedSedimentMass) m_model.GetParameter(EVRALIX.Common.Enums.Parameters.MASSBED);
            // The per-cell total comes from the MASSBED parameter aggregated with class option 0.
            // The with expression makes a copy of the request, so the caller's lyrOpts keeps its
            // own class option.
            float[][] thickness = bedMassVar.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts with { ClassOption = 0}, cellIdx);
            // both total bed thickness
            if (thickness == null) return;
            // Row 0 of the class-0 result holds the per-cell total. If that result is null, data
            // is returned without any masking.
            float[] totalThick = thickness[0];

            BedSedimentTop bedtopVar = (BedSedimentTop) m_model.GetParameter(EVRALIX.Common.Enums.Parameters.LAYERT);
            int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

            for (int k = 0; k < data.Length; k++)
            {
                // aggregated already, no layer
                for (int i = 0; i < data[k].Length; i++)
                {
                    // A cell with a total of zero or less is NaN for every k. Other cells get the
                    // layer and hard-bottom checks using the request's single layer option; for
                    // example, option 4 with top layer 3 and no ZLJ gives NaN.
                    if (totalThick[i] > 0)
                    {
                        // data is indexed by request position i, while BedMap inside CheckValue is
                        // indexed by grid cell L.
                        int L = cellIdx == null ? i : cellIdx[i];
                        data[k][i] = CheckValue(data[k][i], lyrOpts.LegacyLayerOption(), toplayer[i], L);
                    }
                    else data[k][i] = float.NaN;
                }
            }
        }

        /// <summary>
        /// Reads the given cells through the cell-oriented readers. GetValues and
        /// GetTimeSeriesValues both route cell requests here.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            
            // Preallocates [class][cell][layer]. Each branch below replaces this array, so it is
            // returned only when timeIdx is above 0 and no source branch runs.
            ArrayResize.Resize3D<float>(ref values, m_NC, num, m_NK);

            // Only the index is tested here. For an index above 0 the Results sources are tried
            // even when m_out is null.
            if (timeIdx <= 0) // initial
                values = GetIC(cellIdx);
            else
            {
                // The ZLJ cell reader is tried first; when it returns null, the OutputBedORG cell
                // reader follows. This fallback only checks that the bed file object exists, not
                // IsOutputBedReady.
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null) // read ZLJ
                {
                    values = m_model.Results.OutputBedZLJ.ReadCellBedOut(this.ID, timeIdx, cellIdx);
                    // try read bed
                    if (values == null && m_model.Results.OutputBedORG != null) // read bed file
                        values = m_model.Results.OutputBedORG.ReadCellData(this.ID, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null) // read bed file
                    values = m_model.Results.OutputBedORG.ReadCellData(this.ID, timeIdx, cellIdx);
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null) // read WC file (without layers for bed)
                    values = m_model.Results.OutputWC.ReadCellData(this.ID, timeIdx, cellIdx);
            }

            return values;
        }

        /// <summary>
        /// Time series values [nCell][nTime][3]
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd">last time index, limited to the available times</param>
        /// <param name="lyrOpts"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            // Builds [cell][step] rows, each holding the aggregated class vector for one step. The
            // end index is clamped to the last stored time and written back through ref. For
            // example, begin 2, end 100 and 50 stored times give end 49 and 48 steps.
            double[] times = m_model.GetTimes(ID, false, -1);
            float[][][] result = null;
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int numTimes = timeIdxEnd - timeIdxBegin + 1;
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][][] values = null;
            int[] toplayer = null;
            float[][] thickness = null;
            // Rows are sized for the full step count before the loop starts. An early escape
            // leaves the later rows as allocated.
            ArrayResize.Resize3D<float>(ref result, num, numTimes, 3);

            // Records whether the file was already open, so every exit path closes it only if this
            // method opened it.
            bool wasOpened = m_out != null && m_out.IsOpened;
            if (m_out != null && !wasOpened) m_out.Open(false);

            // Progress reporting is reset for numTimes steps, and the escape flag is cleared
            // before the loop.
            IODiagnostic.Instance.Reset(numTimes);
            Utilities.isEscape = false;
            double time;
            // The run's end time, used here only for progress reporting.
            double endTime = m_model.JsonInputData.RunControl.Timing.EndTime;

            // bed delta with morphology reads the bottom elevation from the WC file
            bool wcOpened = false;
            OutputWC outWC = null;
            // wcOpened records whether the caller had already opened the WC file, so the exits
            // below leave it open in that case.
            if (ID == Parameters.BEDELBot && m_model.IsMorphologyOn)
            {
                outWC = m_model.Results.OutputWC;
                if (outWC != null)
                {
                    wcOpened = outWC.IsOpened;
                    if (!wcOpened) outWC.Open(false);
                }
            }

            for (int n = 0; n < numTimes; n++)
            {
                timeIdx = timeIdxBegin + n;
                // On escape, numTimes and timeIdxEnd shrink to the steps already finished. For
                // example, escaping at n = 5 from begin 2 reports end 6.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    numTimes = n;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // Without stored times, every step uses the run's start time.
                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];

                BedSedimentTop bedtopVar = (BedSedimentTop)m_model.GetParameter(Parameters.LAYERT);
                // The top layer is read for each step with that step's time and index.
                toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);
                // Layer options 0, -5 and -6 need per-layer thickness. A missing thickness record
                // ends the method with null, after closing any files this method opened.
                if (lyrOpts.LegacyLayerOption() == 0 || lyrOpts.LegacyLayerOption() == -5 || lyrOpts.LegacyLayerOption() == -6)
                {
                    BedSedimentThickness thickVar = (BedSedimentThickness)m_model.GetParameter(Parameters.BEDTHICK);
                    // ?[0] guards against a null read. Class row 0 gives thickness per cell and
                    // layer.
                    thickness = thickVar.GetCellValues(time, timeIdx, cellIdx)?[0];
                    if (thickness == null)
                    {
                        if (m_out != null && !wasOpened) m_out.Close();
                        if (outWC != null && !wcOpened) outWC.Close();
                        return null;
                    }
                }

                // A null read at any step returns null for the whole series, not a partial result.
                values = GetCellValues(-1, timeIdx, cellIdx);
                if (values == null)
                {
                    if (m_out != null && !wasOpened) m_out.Close();
                    if (outWC != null && !wcOpened) outWC.Close();
                    return null;
                }

                // check skip layer
                for (int c = 0; c < values.Length; c++)
                {
                    for (int ii = 0; ii < values[c].Length; ii++)
                    {
                        int L = cellIdx == null ? ii : cellIdx[ii];
                        // Cells holding a single layer are not masked here. Cells with more layers
                        // get the per-layer checks using k + 1.
                        if (values[c][ii].Length > 1)
                        {
                            for (int k = 0; k < values[c][ii].Length; k++)
                                values[c][ii][k] = CheckValue(values[c][ii][k], k + 1, toplayer[ii], L);
                        }
                    }
                }

                // Layers are aggregated first, then classes with a factor of 1, and each cell's
                // class vector is stored at step n.
                float[][][] layerValues = VerticalAggregation.AggregationBedByLayer(m_model, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(), toplayer, values, thickness, cellIdx);
                float[][] classValues = VerticalAggregation.AggregationByClass(m_model, layerValues, lyrOpts.ClassOption, 1f, cellIdx);
                for (int ii = 0; ii < num; ii++)
                    result[ii][n] = classValues[ii];

                IODiagnostic.Instance.UpdateProgress(numTimes, n, time, endTime, true);
            }

            // Closes only the files this call opened, leaving any that the caller had open as they
            // were.
            if (m_out != null && !wasOpened) m_out.Close();
            if (outWC != null && !wcOpened) outWC.Close();

            return result;
        }


        /// <summary>
        /// apply FieldRequest to return one FieldDescription object
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override FieldDescription Describe(FieldRequest request)
        {
            // Builds the display name from a class prefix and a layer suffix, then overlays it on
            // the base description.
            string name = Name;
            int class_ = request.ClassOption;
            bool isLayerVar = false;
            // The parameters listed here have no classes (class_ -1, so no prefix). The second
            // group also gets no layer suffix.
            switch (ID)
            {
                case Parameters.FRTOTB:
                case Parameters.PORSED:
                case Parameters.BWS:
                case Parameters.BEDTHICK:
                     class_ = -1;
                    break;
                case Parameters.BEDELBot:
                case Parameters.LAYERT:
                case (Parameters)1313:
                case (Parameters)1318:
                case Parameters.BOTSTR:
                     class_ = -1; isLayerVar = true;
                    break;
            }

            // Class option 0 gives "Total " + Name. Option 2 gives Classes[1].Name + ", " + Name,
            // because class options are 1-based. Negative options leave the name as it is.
            if (class_ == 0)
                name = "Total " + name;
            else if (class_ > 0)
                name = m_model.SedimentModule.Classes[class_ - 1].Name + ", " + Name;

            // vertical
            int layerOption = request.LegacyLayerOption();
          // The legacy level, when present, is printed with ToString in the depth and thickness
          // suffixes.
          object buf = request.LegacyLevel();
            if (!isLayerVar)
            {
                // A positive option gets a layer suffix only when it is at most m_NK. Larger
                // options, and negative ones not listed, add nothing.
                if (layerOption > 0 && layerOption <= m_NK) name += $" (Layer {layerOption})";
                else if (layerOption == -3) name += " (All Layers)";
                else if (layerOption == 0) name += " (Avg Layers)";
                else if (layerOption == -2) name += " (Top Layer)";
                else if (layerOption == -6 && buf != null) // depth
                {
                    name += $" (Depth {buf.ToString()} m)";
                }
                else if (layerOption == -8 && buf != null) // thickness
                {
                    name += $" (Thickness {buf.ToString()} m)";
                }
                else if (layerOption == -7 && buf != null) // thickness
                {
                    name += $" (Thickness {buf.ToString()} m)";
                }
            }

            // The base description is copied with the new name. LAYERT gets format F0 because it
            // holds whole layer indices, and every other parameter gets a null format.
            var description = base.Describe(request) with
            {
                Name = name,
                Format = ID == Parameters.LAYERT ? "F0" : null
            };

            return description;
        }

        /// <summary>
        /// Forces ClassOption -1 for the class-less bed parameters. For all others it puts the
        /// caller's class option back over whatever the base set.
        /// </summary>
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var result = base.ApplyRequest(request);

            switch (ID)
            {
                case Parameters.PORSED:
                case Parameters.BWS:
                case Parameters.FRTOTB:
                case Parameters.LAYERT:
                case (Parameters)1313:
                case (Parameters)1318:
                case Parameters.BOTSTR:
                case Parameters.BEDTHICK:
                case Parameters.BEDELBot:
                    return result with { ClassOption = -1 };
            }

            return result with { ClassOption = request.ClassOption };
        }
    }

    /// <summary>
    /// Layerd Bed Sediment Top Layer
    /// </summary>
    public class BedSedimentTop : BedSediment
    {
        /// <summary>
        /// The top-layer index parameter: one class, one layer, editable, shaded on the bottom in
        /// 3D.
        /// </summary>
        public BedSedimentTop(Model model) : base(model, Parameters.LAYERT)
        {
            this.Name = "Bed Top Layer";
            this.Desc = "Bed Top Layer";
            this.Abbr = "";
            this.m_editable = true;
            this.m_NC = 1;
            this.m_NK = 1;
            this.m_3D = View3DType.BottomShade;

            m_units = new Units[] { new UnitFraction(), new UnitFraction() };

            // Replaces the file chosen by the base constructor, so GetBedTop on this object
            // converts times and checks for a file against OutputBedORG.
            m_out = model.Results.OutputBedORG;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns the initial top layers as [1][cell][1] floats. They pass through CheckValue with
        /// layer 0, so only the hard-bottom mask can apply.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = ArrayResize.New<float>(1, num, 1);
           
            for (int ii = 0; ii < num; ii++)
            {
                int L = cellIdx == null ? ii : cellIdx[ii];
                values[0][ii][0] = CheckValue(m_model.SedimentModule.TopLayerIC[L], 0, 0, L)
;            }
            return values;
        }

        /// <summary>
        /// Applies the same masking as GetIC, returning the initial top layers as an int per
        /// requested cell.
        /// </summary>
        public int[] GetIC_Cells(int[] cellIdx = null)
        {
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var values = new int[num];

            for (int ii = 0; ii < num; ii++)
            {
                int L = cellIdx == null ? ii : cellIdx[ii];
                values[ii] = (int)CheckValue(m_model.SedimentModule.TopLayerIC[L], 0, 0, L);
            }
            return values;
        }

        /// <summary>
        /// Stores row 0 by reference, so later edits to that array change the module's TopLayerIC.
        /// </summary>
        public void SetIC(int[][] values)
        {
            m_model.SedimentModule.TopLayerIC = values[0];
        }



        /// <summary>
        /// Ignores lyrOpts: the result is a single row holding the top-layer index per cell as a
        /// float, with hard-bottom cells set to NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int[] toplayer = GetBedTop(time, timeIdx, cellIdx);
            float[] valueFlt = Array.ConvertAll(toplayer, x => (float)x);

            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int LL, ii = 0; ii < num; ii++)
            {
                LL = cellIdx == null ? ii : cellIdx[ii];
                valueFlt[ii] = CheckValue(valueFlt[ii], 0, 0, LL);
            }

            return new float[][] { valueFlt };
        }

    }

    /// <summary>
    /// Bed Sediment Thickness
    /// </summary>
    public class BedSedimentThickness : BedSediment
    {
        /// <summary>
        /// Layer thickness, in metres or feet, with one class and editable. m_NK stays as the base
        /// constructor set it.
        /// </summary>
        public BedSedimentThickness(Model model) : base(model, Parameters.BEDTHICK)
        {
            this.Name = "Bed Thickness";
            this.Desc = "Bed Thickness";
            this.Abbr = "";
            this.m_editable = true;
            this.m_NC = 1;

            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            // For the whole grid a copy of the stored initial thickness is returned unmasked.
            // Only a cell subset gets the hard-bottom mask.
            if (cellIdx == null) return new float[][][] { m_model.SedimentModule.ThicknessIC?.Select(r => r?.ToArray()).ToArray() };
            // Subset path. Each of the m_NK layers is read from ThicknessIC by grid index, and
            // only the hard-bottom mask is applied.
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = null;
            ArrayResize.Resize3D<float>(ref values, m_NC, num, m_NK);
            for (int ii = 0; ii < num; ii++)
            {
                int L = cellIdx == null ? ii : cellIdx[ii];
                for (int k = 0; k < m_NK; k++)
                    values[0][ii][k] = CheckValue(m_model.SedimentModule.ThicknessIC[L][k],0,0,L);
            }
            return values;
        }

        /// <summary>
        /// Set Initial Condition [numLayer][nCell][numClasses]
        /// </summary>
        /// <param name="values"></param>
        public override void SetIC(float[][][] values)
        {
            // Keeps row 0 by reference as the module's ThicknessIC.
            m_model.SedimentModule.ThicknessIC = values[0];
        }


        /// <summary>
        /// Edits one cell and layer of ThicknessIC in place. clsIdx is not used, because this
        /// parameter has one class.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.ThicknessIC[cellIdx][lyrIdx] = value;
        }


        /// <summary>
        /// Aggregates as the base class does, then ProcessData sets cells without bed, and layers
        /// outside the active bed, to NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            var value = base.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            ProcessData(value, time, timeIdx, lyrOpts, cellIdx);
            return value;
        }
    }

    /// <summary>
    /// Bed Sediment Change
    /// requires WC.OUT file for after simulation results
    /// </summary>
    public class BedSedimentChange : BedSediment
    {
        /// <summary>
        /// Bed elevation change per cell, in metres or feet, with one class and one layer.
        /// </summary>
        public BedSedimentChange(Model model) : base(model, Parameters.BEDELBot)
        {
            this.Name = "Bed Delta";
            this.Desc = "Bed Delta";
            this.Abbr = "DELTA";
            this.m_NC = 1;
            this.m_NK = 1;
            this.m_3D = View3DType.BottomShade;

            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = ArrayResize.New<float>(1, num, m_NK);

            // Computed from elevations at index 0, with no output file, or with morphology on:
            // current bottom elevation minus the cell's BELV. For example, 10.3 - 10.0 = 0.3.
            if (timeIdx <= 0 ||  m_out == null || m_model.IsMorphologyOn)
            {
                float[] val = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    values[0][ii][0] = CheckValue(val[ii] - m_model.Grid.Cells[L].BELV, 0, 0, L);
                }

            }
            else
            {
                // Otherwise SedimentBed.GetBedDelta computes the change from the summed layer
                // thickness and the top layer, both taken at the same time.
                BedSedimentThickness thicknessVar = (BedSedimentThickness)m_model.GetParameter(Parameters.BEDTHICK);
                float[][][] thickness = thicknessVar.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop bedtopVar = (BedSedimentTop)m_model.GetParameter(Parameters.LAYERT);
                int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

                // [nCell]
                float[] totalThickness = new float[num];
                // The layer count is taken from the first cell. If thickness is missing, the
                // totals stay zero and still reach GetBedDelta. For example, layers of 0.1, 0.2
                // and 0.05 sum to 0.35.
                if (thickness != null && thickness[0] != null && thickness[0][0]!=null)
                {
                    var numLayers = thickness[0][0].Length;
                    // total thickness
                    for (int i = 0; i < num; i++)
                    {
                        totalThickness[i] = 0;
                        for (int k = 0; k < numLayers; k++) totalThickness[i] += thickness[0][i][k];
                    }
                }
                // [cell]
                var delta = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, totalThickness, toplayer);

                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    // Each delta gets only the hard-bottom mask, because layer 0 skips the layer
                    // tests.
                    values[0][ii][0] = CheckValue(delta[ii], 0, 0, L);
                }
            }

            return values;
        }

        /// <summary>
        /// Calculate after simulation bottom elevation: usign OutWC file to read BOTTOM and depth variables
        /// or initial bed elev
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // Uses the same two paths as GetValues, so cell-subset and whole-grid requests give
            // the same numbers.
            timeIdx = GetTimeIdx(time, timeIdx);
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = ArrayResize.New<float>(1, num, m_NK);

            if (timeIdx <= 0  || m_out == null || m_model.IsMorphologyOn)
            {
                float[] val = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    values[0][ii][0] = CheckValue(val[ii] - m_model.Grid.Cells[L].BELV, 0, 0, L);
                }
            }
            else
            {
                BedSedimentThickness thicknessVar = (BedSedimentThickness)m_model.GetParameter(Parameters.BEDTHICK);
                float[][][] thickness = thicknessVar.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop bedtopVar = (BedSedimentTop)m_model.GetParameter(Parameters.LAYERT);
                int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

                // [nCell]
                float[] totalThickness = new float[num];
                if (thickness != null && thickness[0] != null && thickness[0][0] != null)
                {
                    var numLayers = thickness[0][0].Length;
                    // total thickness
                    for (int ii = 0; ii < num; ii++)
                    {
                        totalThickness[ii] = 0;
                        for (int k = 0; k < numLayers; k++) totalThickness[ii] += thickness[0][ii][k];
                    }
                }
                // [cell]
                var delta = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, totalThickness, toplayer);

                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    values[0][ii][0] = CheckValue(delta[ii], 0, 0, L);
                }
            }

            return values;
        }
    }


    /// <summary>
    /// Bed Topography: bed change relative to the cell depth
    /// requires WC.OUT file for after simulation results
    /// </summary>
    public class BedSedimentTopography : BedSediment
    {
        /// <summary>
        /// Bed change divided by cell depth, as a dimensionless value with one class and one layer.
        /// </summary>
        public BedSedimentTopography(Model model) : base(model, Parameters.BOTSTR)
        {
            this.Name = "Bed Topography";
            this.Desc = "Bed Topography";
            this.Abbr = "DEFORM";
            this.m_NC = 1;
            this.m_NK = 1;
            this.m_3D = View3DType.BottomShade;

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = ArrayResize.New<float>(1, num, m_NK);

            if (timeIdx <= 0  || m_out == null || m_model.IsMorphologyOn)
            {
                float[] val = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    // For example, bottom 10.3, BELV 10.0 and depth 3 give (10.3 - 10.0) / 3 =
                    // 0.1.
                    values[0][ii][0] = CheckValue((val[ii] - m_model.Grid.Cells[L].BELV)/m_model.Grid.Cells[L].Depth, 0, 0, L);
                }
            }
            else
            {
                BedSedimentThickness thicknessVar = (BedSedimentThickness)m_model.GetParameter(Parameters.BEDTHICK);
                float[][][] thickness = thicknessVar.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop bedtopVar = (BedSedimentTop)m_model.GetParameter(Parameters.LAYERT);
                int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

                // [nCell]
                float[] totalThickness = new float[num];
                if (thickness != null && thickness[0] != null && thickness[0][0] != null)
                {
                    var numLayers = thickness[0][0].Length;
                    // total thickness
                    for (int i = 0; i < num; i++)
                    {
                        totalThickness[i] = 0;
                        for (int k = 0; k < numLayers; k++) totalThickness[i] += thickness[0][i][k];
                    }
                }
                // [cell]
                var delta = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, totalThickness, toplayer);

                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    // The delta from GetBedDelta is divided by the same cell depth. For example,
                    // 0.3 / 3 = 0.1.
                    values[0][ii][0] = CheckValue(delta[ii] / m_model.Grid.Cells[L].Depth, 0, 0, L);
                }
            }

            return values;
        }

        /// <summary>
        /// Calculate after simulation bottom elevation: using OutWC file to read BOTTOM and depth variables
        /// or initial bed elev
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="cellIdx"></param>
        /// <returns></returns>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // Mirrors this class's GetValues for cell subsets, dividing by each requested cell's
            // depth.
            timeIdx = GetTimeIdx(time, timeIdx);
            int num = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] values = ArrayResize.New<float>(1, num, m_NK);

            if (timeIdx <= 0 || m_out == null || m_model.IsMorphologyOn)
            {
                float[] val = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    values[0][ii][0] = CheckValue((val[ii] - m_model.Grid.Cells[L].BELV) / m_model.Grid.Cells[L].Depth, 0, 0, L);
                }
            }
            else
            {
                BedSedimentThickness thicknessVar = (BedSedimentThickness)m_model.GetParameter(Parameters.BEDTHICK);
                float[][][] thickness = thicknessVar.GetValues(time, timeIdx, cellIdx);
                BedSedimentTop bedtopVar = (BedSedimentTop)m_model.GetParameter(Parameters.LAYERT);
                int[] toplayer = bedtopVar.GetBedTop(time, timeIdx, cellIdx);

                // [nCell]
                float[] totalThickness = new float[num];
                if (thickness != null && thickness[0] != null && thickness[0][0] != null)
                {
                    var numLayers = thickness[0][0].Length;
                    // total thickness
                    for (int ii = 0; ii < num; ii++)
                    {
                        totalThickness[ii] = 0;
                        for (int k = 0; k < numLayers; k++) totalThickness[ii] += thickness[0][ii][k];
                    }
                }
                // [cell]
                var delta = m_model.SedimentBed.GetBedDelta(time, timeIdx, cellIdx, totalThickness, toplayer);

                for (int ii = 0; ii < num; ii++)
                {
                    int L = cellIdx == null ? ii : cellIdx[ii];
                    values[0][ii][0] = CheckValue(delta[ii] / m_model.Grid.Cells[L].Depth, 0, 0, L);
                }
            }

            return values;
        }
    }
}
