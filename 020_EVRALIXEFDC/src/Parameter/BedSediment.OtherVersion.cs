/*
 * Base for sediment-bed parameters. At construction it picks which results file supplies bed data:
 * the SEDZLJ bed output, the original bed output or the water-column output. Values are then read
 * per class, cell and bed layer, with GetIC used at time index 0 or below. Bed-top indices from
 * GetBedTop let CheckValue turn layers outside the active bed, and cells outside the bed map, into
 * NaN. Vertical and class aggregation turn the 3D data into 2D plan layers and time series, and
 * GetTimes and the SEDZLJ read in GetValues zero the model's HOFF while reading and then restore
 * it.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Variables;
using System.Collections.Generic;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class BedSediment : Parameter
    {
        /// <summary>
        /// Cohesive class count included in m_NC, 0 when the cohesive option is off.
        /// </summary>
        protected int m_NSED;
        /// <summary>
        /// Noncohesive class count included in m_NC, 0 when the noncohesive option is off.
        /// </summary>
        protected int m_NSND;
        public BedSediment(Model model, Parameters id) : base(model, id)
        {
            Abbr = "";
            Group = Group.SedimentBed;
            m_NSED = m_model.IsCohesiveOn ? model.NSED : 0;
            m_NSND = m_model.IsNoncohesiveOn ? model.NSND : 0;
            m_NC = m_NSED + m_NSND;
            // The default source is the water-column output with KB layer entries; the branches
            // below may switch the source and reduce the layer count to 1.
            m_NK = model.KB;
            m_out = model.Results.OutputWC;
            m_prefixNameHF = "HFRE_WC_";

            // Under SEDZLJ with its output ready, an AQ model or a missing or version-102 SEDZLJ
            // bed file falls back to the original bed output if it is ready, else to the
            // water-column output with one layer. Otherwise the SEDZLJ bed file itself is the
            // source.
            if ((m_model.SedimentModule.IsSedZLJ) && m_model.Results.IsOutputSedZLJReady)
            {
                if (m_model.isAQModel || (m_model.Results.OutputBedZLJ == null || m_model.Results.OutputBedZLJ.Version == 102))
                {
                    if (m_model.Results.IsOutputBedReady)
                    {
                        m_out = m_model.Results.OutputBedORG;
                    }
                    else if (m_model.Results.IsOutputWCReady)
                    {
                        m_NK = 1;
                        m_out = m_model.Results.OutputWC;
                    }
                }
                else if (m_model.Results.OutputBedZLJ != null)
                {
                    m_out = m_model.Results.OutputBedZLJ;
                    m_NK = m_out.Version == 102 ? 1 : m_model.KB;
                }

                // For AQ-SEDZLJ, If the model does not contain the SEDVDRD value, use the BEDPORC value to replace SEDVDRD
                var SO = m_model.SedORG;
                var SB = m_model.SedimentBed;
                if (SO.SEDVDRD < 0 && SB.BEDPORC > 0)
                {
                    // Converts porosity n to a void ratio n/(1-n), so porosity 0.4 gives 0.4/0.6 ≈
                    // 0.667. This runs only when SEDVDRD is negative and porosity is positive.
                    SO.SEDVDRD = SB.BEDPORC / (1 - SB.BEDPORC);
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                m_out = m_model.Results.OutputBedORG;
            }
            else if (m_model.Results.IsOutputWCReady)
            {
                m_NK = 1;
                m_out = m_model.Results.OutputWC;
            }

            m_ValidMin = 0.0f;
            m_3D = m_model.SedimentModule.IsSedZLJ ? View3DType.SedimentBedZLJ : View3DType.SedimentBed;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        /// <summary>
        /// No initial-condition data at this level, so GetValues and GetCellValues return null at
        /// time index 0 or below unless a derived class overrides this.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            return null;
        }
        /// <summary>
        /// Initial conditions cannot be set for bed parameters; the values are ignored.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            return;
        }
        public override double[] GetTimes(bool forced = false)
        {
            double[] times = null;
            // --- When viewing the bed data, at the time_begin, the WC model has not yet been processed, which is the initial value, so MHOFF is set to 0
            float MHOFF = m_model.HOFF;
            m_model.HOFF = 0;
            // Bed change takes its times from the water-column output when morphology is on, else
            // from the SEDZLJ bed output. Under SEDZLJ, other parameters get SEDZLJ times only if
            // they are thickness, porosity or a density, or are stored in the SEDZLJ bed file.
            if (ID == Parameters.Bed_Change)
            {
                // --- When the water quality submodel has bed deformation calculations, OutputWC.BE data is required.
                if (m_model.IsMorphologyOn && m_model.Results.IsOutputWCReady)
                {
                    times = m_model.Results.GetTimes(m_model.Results.OutputWC, forced, m_diag);
                }
                else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
                {
                    times = m_model.Results.GetTimes(m_model.Results.OutputBedZLJ, forced, m_diag);
                }
            }
            else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady)
            {
                var listThickIdPorcDensityId = new List<Parameters>() { Parameters.Bed_Thick, Parameters.Bed_Porosity, Parameters.Bed_WetDensity, Parameters.Bed_DryDensity };
                if (!listThickIdPorcDensityId.Contains(ID) && !m_model.Results.OutputBedZLJ.Items.ContainsKey(ID))
                {
                    times = null;
                }
                else
                {
                    times = m_model.Results.GetTimes(m_model.Results.OutputBedZLJ, forced, m_diag);
                }
            }
            else if (m_model.Results.IsOutputBedReady)
            {
                times = m_model.Results.GetTimes(m_model.Results.OutputBedORG, forced, m_diag);
            }
            else if (m_model.Results.IsOutputWCReady)
            {
                times = m_model.Results.GetTimes(m_model.Results.OutputWC, forced, m_diag);
            }
            // Whatever is still null falls back to the original bed output and then the
            // water-column output, so a parameter missing from the SEDZLJ file still gets times
            // when those files are ready.
            if (times == null && m_model.Results.IsOutputBedReady)
            {
                times = m_model.Results.GetTimes(m_model.Results.OutputBedORG, forced, m_diag);
            }
            if (times == null && m_model.Results.IsOutputWCReady)
            {
                times = m_model.Results.GetTimes(m_model.Results.OutputWC, forced, m_diag);
            }
            m_model.HOFF = MHOFF;
            return times;
        }
        /// <summary>
        /// Returns NaN for a layer outside the active bed or for a cell excluded by the bed map,
        /// else the value. Layer options of 0 or below are never masked by layer. Without SEDZLJ,
        /// layers numbered above the top are masked, so top 3 masks layer 4. Under SEDZLJ the test
        /// flips and layers below the top are masked, so top 3 masks layers 1 and 2. With ISBEDMAP
        /// &gt; 0, a cell whose BedMap entry at model index L is 0 or less is masked at every
        /// layer.
        /// </summary>
        protected float CheckValue(float val, int layeroption, int toplayer, int L)
        {
            // Layer 0 represent to average
            if (!m_model.SedimentModule.IsSedZLJ && layeroption > 0 && layeroption > toplayer)
            {
                return float.NaN;
            }
            else if (m_model.SedimentModule.IsSedZLJ && layeroption > 0 && layeroption < toplayer)
            {
                return float.NaN; // Calculation method is contrary
            }
            else if (m_model.SedimentBed.ISBEDMAP > 0 && m_model.SedimentBed.BedMap[L] <= 0)
            {
                return float.NaN;
            }
            else return val;
        }
        /// <summary>
        /// Returns the top bed layer index for each requested cell. A time of 0 or more replaces
        /// timeIdx with the output file's lookup, while a negative time keeps timeIdx as given.
        /// Index 0 or below, or no output file, uses TopLayerIC. Otherwise Bed_Top is read from the
        /// SEDZLJ bed, original bed or water-column output, in that order, and TopLayerIC is used
        /// again if none returns data.
        /// </summary>
        public int[] GetBedTop(double time, int timeIdx, int[] cellIdx = null)
        {
            int L;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (time >= 0) // use the time firstly
            {
                timeIdx = m_out == null ? -1 : m_out.TimeIndex(time, timeIdx, m_diag);
            }
            int[] topLayer = new int[LC];
            if (timeIdx <= 0 || m_out == null)  // for IC
            {
                for (int ic = 0; ic < LC; ic++)
                {
                    L = cellIdx == null ? ic : cellIdx[ic];
                    topLayer[ic] = m_model.SedimentModule.TopLayerIC[L];
                }
            }
            else if (timeIdx > 0)
            {
                float[][][] data = null;
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                {
                    data = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Top, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                {
                    data = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Top, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                {
                    data = m_model.Results.OutputWC.ReadData(Parameters.Bed_Top, timeIdx, cellIdx);
                }
                if (data != null)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        // Bed_Top is stored as a float in the first class and the first layer; the
                        // cast drops any fraction, so 3.0 becomes 3.
                        topLayer[i] = (int)data[0][i][0];
                    }
                }
                else
                {
                    for (int ic = 0; ic < LC; ic++)
                    {
                        L = cellIdx == null ? ic : cellIdx[ic];
                        topLayer[ic] = m_model.SedimentModule.TopLayerIC[L];
                    }
                }
            }
            return topLayer;
        }
        /// <summary>
        /// A cell list goes to GetCellValues. The whole-grid path uses GetIC at index 0 or below or
        /// with no output file, else reads from the SEDZLJ, original bed or water-column output in
        /// that order.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            if (cellIdx != null)
            {
                return GetCellValues(time, timeIdx, cellIdx);
            }
            float[][][] data = null;
            if (timeIdx <= 0 || m_out == null)
            {
                data = GetIC(cellIdx);
            }
            else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
            {
                // HOFF is zeroed only around this read. The original bed output is tried when the
                // SEDZLJ file returns null for this parameter.
                float mHOFF = m_model.HOFF;
                m_model.HOFF = 0;
                data = m_model.Results.OutputBedZLJ.ReadData(ID, timeIdx, cellIdx);
                if (data == null && m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                {
                    data = m_model.Results.OutputBedORG.ReadData(ID, timeIdx, cellIdx);
                }
                m_model.HOFF = mHOFF;
            }
            else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
            {
                data = m_model.Results.OutputBedORG.ReadData(ID, timeIdx, cellIdx);
            }
            else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
            {
                // The water-column source goes through ReadBedOut rather than ReadData.
                data = m_model.Results.OutputWC.ReadBedOut(ID, timeIdx, cellIdx);
            }
            return data;
        }
        /// <summary>
        /// Per-layer values for one class option, each masked by CheckValue. The bed top comes from
        /// the Bed_Top parameter, and array index k stands for layer number k+1.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] data = GetValues(time, timeIdx, cellIdx);
            if (data == null)
            {
                return null;
            }

            float[][] retData = GetClassValues(data, lyrOpts.ClassOption, cellIdx)[0];
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length, L;

            var topparameter = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            var topLayer = topparameter.GetBedTop(time, timeIdx, cellIdx);
            for (int n = 0; n < LC; n++)
            {
                L = cellIdx == null ? n : cellIdx[n];
                for (int k = 0; k < retData[n].Length; k++)
                {
                    retData[n][k] = CheckValue(retData[n][k], k + 1, topLayer[n], L);
                }
            }
            return retData;
        }

        /// <summary>
        /// Aggregates bed layers to one value per cell using the layer option and level, then
        /// applies the class option. Layer thickness is passed along: the IC thickness at index 0
        /// or below or with no output file, else Bed_Thick read from this parameter's output
        /// source. thick stays null if that read fails.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] thick = null;
            int[] topLayer = null;
            topLayer = GetBedTop(time, timeIdx, cellIdx);
            float[][][] data = GetValues(time, timeIdx, cellIdx);
            if (data == null)
            {
                return null;
            }
            if (timeIdx <= 0 || m_out == null)
            {
                thick = m_model.SedimentModule.ThicknessIC;
            }
            else
            {
                var tt = m_out.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                if (tt != null) thick = tt[0];
            }
            var dataLyr = VerticalAggregation.AggregationBed(m_model, lyrOpts.LayerOption, lyrOpts.Level, topLayer, thick, data, cellIdx);
            return GetClassValues(dataLyr, lyrOpts.ClassOption, cellIdx);
        }

        /// <summary>
        /// Masks already-aggregated values in place. Each entry k is treated as a cell: where the
        /// cell's bed mass is not positive it becomes NaN, and otherwise it goes through CheckValue
        /// with the chosen layer option and the bed top.
        /// </summary>
        public void ProcessData(float[][] data, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (data == null)
            {
                return;
            }
            var paramSEDMASS = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
            var oldClassOption = lyrOpts.ClassOption;
            // Class option 0, which UpdateLayer2DH names as the total, is forced for the mass
            // request so that massValues[0] holds one mass per cell. The caller's option is put
            // back at the end.
            lyrOpts.ClassOption = 0;
            var massValues = paramSEDMASS.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            if (massValues == null) return;
            var values = massValues[0];
            var paramTop = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            var topLayer = paramTop.GetBedTop(time, timeIdx, cellIdx);

            for (int i = 0; i < data.Length; i++)
            {
                for (int k = 0; k < data[i].Length; k++)
                {
                    // A cell with zero mass becomes NaN in every row of data, whatever its layer.
                    if (values[k] > 0)
                    {
                        int L = cellIdx == null ? k : cellIdx[k];
                        data[i][k] = CheckValue(data[i][k], lyrOpts.LayerOption, topLayer[k], L);
                    }
                    else
                    {
                        data[i][k] = float.NaN;
                    }
                }
            }
            lyrOpts.ClassOption = oldClassOption;
        }

        /// <summary>
        /// Reads per-cell data for a cell list, or for all cells, at one time index. At index 0 or
        /// below the result is GetIC's, even when output exists. Otherwise the first ready source's
        /// read replaces the array, so a null read gives null. If no source is ready, the
        /// zero-filled m_NC × N × m_NK array from the resize is returned.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int N = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // ---empty data
            float[][][] data = null;
            ArrayResize.Resize3D<float>(ref data, m_NC, N, m_NK);

            if (timeIdx <= 0)
            {
                data = GetIC(cellIdx);
            }
            else if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
            {
                // The SEDZLJ path uses ReadCellBedOut; a null result falls back to the original
                // bed output whenever that object exists.
                data = m_model.Results.OutputBedZLJ.ReadCellBedOut(ID, timeIdx, cellIdx);
                if (data == null && m_model.Results.OutputBedORG != null)
                {
                    data = m_model.Results.OutputBedORG.ReadCellData(ID, timeIdx, cellIdx);
                }
            }
            else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
            {
                data = m_model.Results.OutputBedORG.ReadCellData(ID, timeIdx, cellIdx);
            }
            else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
            {
                data = m_model.Results.OutputWC.ReadCellData(ID, timeIdx, cellIdx);
            }
            return data;
        }
        /// <summary>
        /// Builds a cells × steps array for the requested indices. At each step it fetches the bed
        /// top and, for layer options 0, -5 and -6, the layer thickness. The cell data are then
        /// masked layer by layer, aggregated by layer and then by class, and each cell's
        /// class-aggregated row replaces its preallocated row for that step.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            // ---Get times
            var times = m_model.GetTimes(ID, false);

            // ---empty data
            float[][][] tsvalues = null;
            int N = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Clamped to the last known time: for example, a request up to 99 with 40 times gives
            // timeIdxEnd 39.
            timeIdxEnd = times != null ? System.Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int nTime = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D<float>(ref tsvalues, N, nTime, 3);

            // ---Get data
            int j;
            float[][][] tmpData = null;
            int[] top = null;
            float[][] thick = null;
            bool isOpen = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !isOpen)
            {
                m_out.Open();
            }

            if (m_diag != null) m_diag.Reset(nTime);
            Utilities.isEscape = false;
            double nt;
            double endTime = m_model.Timing.TEND;
            bool isOpenWC = false;
            OutputWC outputWC = null;
            // Bed change under morphology also needs the water-column output, so it is opened here
            // if closed and closed again after the loop.
            if (ID == Parameters.Bed_Change && m_model.IsMorphologyOn)
            {
                outputWC = m_model.Results.OutputWC;
                if (outputWC != null)
                {
                    isOpenWC = outputWC.IsOpened;
                    if (!isOpenWC)
                        outputWC.Open();
                }
            }

            for (int n = 0; n < nTime; n++)
            {
                j = timeIdxBegin + n;
                // Escape stops at the current step and reports the previous index through
                // timeIdxEnd.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTime = n;
                    timeIdxEnd = j - 1;
                    break;
                }
                nt = times == null ? m_model.Timing.TBEGIN : times[j];
                var paramBedTop = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                top = paramBedTop.GetBedTop(nt, j, cellIdx);
                // Thickness is refreshed only for these layer options; for other options thick
                // stays null.
                if (lyrOpts.LayerOption == 0 || lyrOpts.LayerOption == -5 || lyrOpts.LayerOption == -6)
                {
                    var paramBedThick = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                    thick = paramBedThick.GetCellValues(nt, j, cellIdx)[0];
                }
                tmpData = GetCellValues(-1, j, cellIdx);
                // A failed read abandons the whole series and returns null, closing the main
                // output if this method opened it.
                if (tmpData == null)
                {
                    if (m_out != null && !isOpen)
                        m_out.Close();
                    return null;
                }
                for (int i = 0; i < tmpData.Length; i++)
                {
                    for (int k = 0; k < tmpData[i].Length; k++)
                    {
                        int L = cellIdx == null ? k : cellIdx[k];
                        // Only entries with more than one layer are masked; index l stands for
                        // layer number l+1.
                        if (tmpData[i][k].Length > 1)
                        {
                            for (int l = 0; l < tmpData[i][k].Length; l++)
                            {
                                tmpData[i][k][l] = CheckValue(tmpData[i][k][l], l + 1, top[k], L);
                            }
                        }
                    }
                }
                var aggValueLayer = VerticalAggregation.AggregationBedByLayer(m_model, lyrOpts.LayerOption, lyrOpts.Level, top, tmpData, thick, cellIdx);
                var aggValueCls = VerticalAggregation.AggregationByClass(m_model, aggValueLayer, lyrOpts.ClassOption, 1.0f, cellIdx);
                for (int i = 0; i < N; i++) tsvalues[i][n] = aggValueCls[i];
                if (m_diag != null) m_diag.UpdateText(nTime, n, nt, endTime);
            }
            if (m_out != null && !isOpen)
                m_out.Close();

            if (outputWC != null && !isOpenWC)
                outputWC.Close();

            return tsvalues;
        }

        /// <summary>
        /// Names the 2D layer unless the user renamed it. Bed load, top, change, map, topography,
        /// wet density, porosity, D50 and thickness get class option -1, meaning no class prefix.
        /// Load, top, change, map and topography also get no layer suffix, and the bed top is
        /// formatted with no decimals.
        /// </summary>
        private void UpdateLayer2DH(ref EFDC_Layer layer, double time, int clsOpt, int lyrOpt, object fixedLevel)
        {
            if (layer == null)
            {
                return;
            }
            if (layer.IsUserChanged)
            {
                return;
            }
            var layername = this.Name;
            int clsOp = clsOpt;
            bool isSurface = false;
            switch (ID)
            {
                case Parameters.Bed_Load:
                    clsOp = -1;
                    isSurface = true;
                    break;
                case Parameters.Bed_Top:
                    clsOp = -1;
                    isSurface = true;
                    layer.Format = "F0";
                    break;
                case Parameters.Bed_Change:
                case Parameters.Bed_Map:
                case Parameters.Bed_Topography:
                    clsOp = -1;
                    isSurface = true;
                    break;
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                case Parameters.Bed_Thick:
                    clsOp = -1;
                    break;
            }
            // Class 0 prefixes "Total "; class n > 0 uses the name of Classes[n-1], so class 2
            // takes the second class's name.
            if (clsOp == 0)
            {
                layername = "Total " + layername;
            }
            else if (clsOp > 0)
            {
                layername = m_model.SedimentModule.Classes[clsOp - 1].Name + ", " + this.Name;
            }
            // Layer suffixes: 1..m_NK gives the layer number, -3 all layers, 0 average, -2 top, -6
            // depth and -7 or -8 thickness in meters of the given level. Any other value, or -6 to
            // -8 without a level, adds nothing.
            if (!isSurface)
            {
                if (lyrOpt > 0 && lyrOpt <= m_NK)
                    layername += $" (Layer {lyrOpt})";
                else if (lyrOpt == -3)
                    layername += " (All Layers)";
                else if (lyrOpt == 0)
                    layername += " (Avg Layers)";
                else if (lyrOpt == -2)
                    layername += " (Top Layer)";
                else if (lyrOpt == -6 && fixedLevel != null)
                    layername += $" (Depth {fixedLevel} m)";
                else if (lyrOpt == -8 && fixedLevel != null)
                    layername += $" (Thickness {fixedLevel} m)";
                else if (lyrOpt == -7 && fixedLevel != null)
                    layername += $" (Thickness {fixedLevel} m)";
            }
            layer.Name = layername;
            layer.ClassOption = clsOp;
        }

        /// <summary>
        /// Does nothing when 2D plan view is off. Otherwise it stores the options and aggregates
        /// values vertically. On first use it creates a surface layer with UpdateLayerData2DH
        /// hooked to DataLoading, copies the options and time into the layer and feeds it the first
        /// aggregated row. Naming still runs when no data came back.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            if ((ViewOpt & VIEW_2DH) == 0)
            {
                return;
            }
            m_lyrOpt = lyrOpts.LayerOption;
            m_clsOpt = lyrOpts.ClassOption;
            float[][] data = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts);
            if (data != null)
            {
                if (layer == null)
                {
                    layer = new EE_Surface(0, m_model, this, null, false, View3DType.None);
                    layer.DataLoading += UpdateLayerData2DH;
                }
                layer.Level = lyrOpts.Level;
                layer.Parameter = this;
                layer.Group = Group;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.ClassOption = lyrOpts.ClassOption;
                layer.TimeIdx = timeIdx;
                layer.Time = time;
                (layer as EE_Surface).Update2DH(data[0]);
            }
            UpdateLayer2DH(ref layer, time, lyrOpts.ClassOption, lyrOpts.LayerOption, lyrOpts.Level);
        }
    }
}
