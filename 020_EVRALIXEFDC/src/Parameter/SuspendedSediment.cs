/*
 * Serves total and per-class suspended sediment concentrations for the water column, with cohesive
 * classes followed by sand (non-cohesive) classes. Initial conditions live in the sediment module
 * and are read and written through GetIC, SetIC and UpdateCellLayerIC. Later time steps are read
 * from the water-column output and merged by class, and SetOutputArray fixes the class count and
 * cohesive offset before each merge. GetValuesHF and GetTimeSeriesValuesHF do the same for
 * high-frequency subset files, while GetTimeSeriesValues builds per-cell series by aggregating
 * layered values at each step.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class SuspendedSediment : Parameter
    {
        public SuspendedSediment(Model model, Parameters parId) : this(model, parId, true)
        {
        }


        /// <summary>
        /// Builds a TSS instance with the base register flag set to false, whereas the public
        /// constructors pass true.
        /// </summary>
        public static SuspendedSediment CreateHelper(Model model)
        {
            return new SuspendedSediment(model, Parameters.SED_TSS, false);
        }

        /// <summary>
        /// Sets defaults shared with subclasses: class count NSXD, KC layers,
        /// UnitDensityMilligramPerLiter in both slots, a minimum valid value of 0, the water-column
        /// output and the HFRE_WC_ high-frequency prefix. Subclasses overwrite the names and may
        /// reset m_NC.
        /// </summary>
        protected SuspendedSediment(Model model, Parameters parId, bool register) : base(model, parId, register)
        {
            Name = "Total Suspended Sediments";
            Desc = "Total Suspended Sediments";
            Abbr = "TSS";

            Group = Common.Enums.Group.WaterColumn;
            m_editable = true;
            m_NC = m_model.NSXD;
            m_NK = model.Grid.KC;
            m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };

            m_out = model.Results.OutputWC;

            m_prefixNameHF = "HFRE_WC_";
            m_ValidMin = 0f;
            m_3D = View3DType.VolumeWC;
        }

        public SuspendedSediment(Model model) : this(model, Parameters.SED_TSS)
        {
        }

        /// <summary>
        /// Concatenates the cohesive and sand reads into one class array, cohesives first; for
        /// example, 2 cohesive and 3 sand classes give 5 entries with sand at 2 to 4. A missing
        /// read counts as zero classes, so if both are missing the result is an empty array rather
        /// than null. Class arrays are placed by reference.
        /// </summary>
        public float[][][] ReadAQModel(int timeIdx, int[] cellIdx)
        {
            float[][][] cohs = m_out.ReadData(Parameters.SED_COH, timeIdx, cellIdx);
            float[][][] snds = m_out.ReadData(Parameters.SED_SND, timeIdx, cellIdx);
            int cnt = (cohs != null ? cohs.Length : 0) + (snds != null ? snds.Length : 0);

            float[][][] results = new float[cnt][][];

            int j = 0;
            if (cohs != null)
            {
                // sediment
                for (var i = 0; i < cohs.Length; i++)
                {
                    results[j++] = cohs[i];
                }
            }

            if (snds != null)
            {
                // sand
                for (int i = 0; i < snds.Length; i++)
                {
                    results[j++] = snds[i];
                }
            }

            return results;
        }

        public override float[][][] GetIC(int[] cellIdx = null)
        {
            if (cellIdx == null)
            {
                // Without a cell list, the module's own IC array is returned, so changing it
                // changes the module state.
                return m_model.SedimentModule.IC;
            }

            float[][][] ic = new float[1][][];
            int iLC = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref ic, m_NC, iLC, m_NK);
            // Classes past the end of IC keep the arrays made by Resize3D. Each copied entry is
            // the IC layer array for cellIdx[j] itself, not a copy.
            for (int i = 0; i < m_NC && i < m_model.SedimentModule.IC.Length; i++)
            {
                for (int j = 0; j < iLC; j++)
                {
                    int j0 = (cellIdx == null) ? j : cellIdx[j];
                    ic[i][j] = m_model.SedimentModule.IC[i][j0];
                }
            }

            return ic;
        }

        public override void SetIC(float[][][] values)
        {
            // Replaces the whole IC reference, so the caller's array becomes the module's state.
            m_model.SedimentModule.IC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // The indexes are zero-based class, cell and layer; an out-of-range index throws
            // IndexOutOfRangeException.
            m_model.SedimentModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;

            int nLC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (timeIdx <= 0 || m_out == null)
            {
                ArrayResize.Resize3D(ref values, m_NC, nLC, m_NK);
                // For the start of a run or with no output, the initial conditions are returned;
                // with a null cell list this is the module's IC array itself.
                values = GetIC(cellIdx);
            }

            if (timeIdx <= 0 || m_out == null) return values;

            float[][][] vSed = null;
            float[][][] vSnd = null;
            // Cohesive output is read when SedZLJ or cohesives are enabled, and sand only when
            // non-cohesives are enabled. If neither read yields data, the method returns null.
            if (m_model.SedimentModule.SedZLJ.Enabled ||
                m_model.SedimentModule.SedOrg.Cohesives.Enabled
            ) // Read it if SedZLJ or if cohesives are present
            {
                vSed = m_out.ReadData(Parameters.SED_COH, timeIdx, cellIdx);
            }

            if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled) // Read it if non-cohesives are present
            {
                vSnd = m_out.ReadData(Parameters.SED_SND, timeIdx, cellIdx);
            }

            if (vSed == null && vSnd == null) return null;

            int nsed2;
            // SetOutputArray may change m_NC and returns nsed2, the index where the sand classes
            // start in the merged array.
            SetOutputArray(ref values, vSed, vSnd, nLC, out nsed2);

            // For example, 2 cohesive and 3 sand classes with m_NC 5 and nsed2 2 take cohesive 0
            // and 1, then sand 0 to 2 at j 2 to 4. With no cohesive read, j maps straight to sand
            // j.
            for (int j = 0; j < m_NC; j++)
            {
                if (vSed != null && j < vSed.Length)
                    values[j] = vSed[j];
                else if (vSnd != null)
                {
                    if (vSed != null && j - nsed2 < vSnd.Length)
                        values[j] = vSnd[j - nsed2];
                    else if (j < vSnd.Length)
                        values[j] = vSnd[j];
                }
            }


            return values;
        }

        /// <summary>
        /// nsed2 is the cohesive count, taken from the read array or, for output version 11300 and
        /// above, from the file's NSED2. When only one kind was read, m_NC is set to that kind's
        /// count (NSND or nsed2) and stays changed for later calls; when both kinds are present it
        /// is left as it was. The array is then resized to m_NC by LC by m_NK.
        /// </summary>
        private void SetOutputArray(ref float[][][] results, float[][][] vSed, float[][][] vSnd, int LC, out int nsed2)
        {
            nsed2 = vSed != null ? vSed.Length : 0;
            if (m_out.Version >= 11300)
            {
                nsed2 = m_out.NSED2; // fixed in 11.3 
            }

            // check if parameter value is null (because it can be due to no timeseries included)
            if (vSed == null)
            {
                m_NC = m_out.NSND;
            }
            else if (vSnd == null)
            {
                m_NC = nsed2;
            }

            ArrayResize.Resize3D<float>(ref results, m_NC, LC, m_NK);
        }

        /// <summary>
        /// Applies the same rules to one point's class-by-layer data from a high-frequency file.
        /// </summary>
        private void SetOutputArray(ref float[][] results, float[][] vSed, float[][] vSnd, out int nsed2)
        {
            nsed2 = vSed != null ? vSed.Length : 0;
            if (m_out.Version >= 11300)
            {
                nsed2 = m_out.NSED2; // fixed in 11.3 
            }

            // check if parameter value is null (because it can be due to no timeseries included)
            if (vSed == null)
            {
                m_NC = m_out.NSND;
            }
            else if (vSnd == null)
            {
                m_NC = nsed2;
            }

            ArrayResize.Resize2D<float>(ref results, m_NC, m_NK);
        }

        /// <summary>
        /// Reads one high-frequency snapshot for a subset point, choosing the file by isub and
        /// creating a reader that matches m_prefixNameHF if none was given. A reader that this
        /// method opens is also closed by it. Cohesive classes come first, then sand classes
        /// shifted by NC1; for example, NC1 2 puts sand 0 at index 2.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, EVRALIX.EFDC.Output outputHF, Cell cell = null)
        {
            float[][] values = null;
            string fileHF = GetFileNameHF(isub);

            if (!File.Exists(fileHF)) return null;
            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_") outputHF = new OutputHF_HYD(m_model, fileHF);
            if (outputHF == null && m_prefixNameHF == "HFRE_WC_") outputHF = new OutputHF_WC(m_model, fileHF);
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_") outputHF = new OutputHF_WQ(m_model, fileHF);
            bool opened = outputHF.IsOpened;
            if (!opened) outputHF.Open(fileHF, true);
            
            float[][] cohs = outputHF.ReadDataHF(Parameters.SED_COH, timeIdx, nPts, iPt, cell);
            float[][] snds = outputHF.ReadDataHF(Parameters.SED_SND, timeIdx, nPts, iPt, cell);
            if (!opened) outputHF.Close();
            
            if (cohs == null && snds == null) return null;

            int NC1;
            SetOutputArray(ref values, cohs, snds, out NC1);

            for (var idx = 0; idx < m_NC; idx++)
            {
                if (idx < NC1 && cohs != null)
                    values[idx] = cohs[idx];
                else if (snds != null && idx - NC1 < snds.Length)
                    values[idx] = snds[idx - NC1]; // offset subtracting the cohesive class count.
            }

            return values;
        }

        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts,
            Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            float[][] values = null;
            int nPts, iPt;
            float[][][] values0 = null;

            // GetLocationHF returns the cell's point position within its subset and, through nPts,
            // the subset index. int.MinValue means the cell belongs to no high-frequency subset.
            int pos = GetLocationHF(cell, m_model, out nPts);

            if (pos == int.MinValue) // not gonna load all cells for all time series
            {
                return null;
            }
            
            // nPts2 is the number of cells in that subset and serves as the point count for the
            // reads below.
            int nPts2 = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[nPts].Cells.Names.Count;
            string fileHF = GetFileNameHF(nPts);

            if (!File.Exists(fileHF)) return null;
            bool opened2 = outputHF.IsOpened;
            if (!opened2) outputHF.Open(fileHF, true);
            outputHF.ReadTimes(false);
            int NS = outputHF.SnapShots;
            if (outputHF is OutputHF_HYD hyd) hyd.nPoints = nPts2;
            
            // for TSY
            ArrayResize.Resize2D<float>(ref values, NS, 3);

            values0 = new float[NS][][];
            IODiagnostic.Instance.Reset(NS);
            // Depth and bed elevation come from the matching hydrodynamic file; for example,
            // subset index 0 maps to HFRE_HYD_001.OUT under #output.
            string fileHydHF = Path.Combine(m_model.WorkPath, @"#output\" + $"{"HFRE_HYD_"}{(nPts + 1):000}.OUT");
            if (!File.Exists(fileHydHF))
            {
                if (outputHF.IsOpened) outputHF.Close();
                return null;
            }
            bool openedHydHF = outputHydHF.IsOpened;
            if (!openedHydHF) outputHydHF.Open(fileHydHF, true);
            if (outputHydHF.Times == null) outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            
            IODiagnostic.Instance.Reset(NS);
            
            Utilities.isEscape = false;
            int cntr = 0;
            double[] keptTimes = new double[NS];
            // Each snapshot inside the time window adds one row, and the others are skipped. A
            // cancel, or a missing depth, bed or value read, ends the loop early and keeps the
            // rows gathered so far.
            for (int i = 0; i < NS; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NS = i;
                    break;
                }
                
                if (!MathHelpers.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    IODiagnostic.Instance.UpdateProgress(NS, i);
                    continue;
                }

                float[][] d = outputHydHF.ReadDataHF(Parameters.HFRE_DEPTH, i, nPts2, pos);
                float[][] b = outputHydHF.ReadDataHF(Parameters.HFRE_BELV, i, nPts2, pos);
                if (d == null)
                {
                    NS = i;
                    break;
                }

                if (b == null)
                {
                    NS = i;
                    break;
                }
                
                // These arguments fill GetValuesHF's isub, nPts and iPt with the subset index, the
                // subset cell count and the point position. Because outputHF is already open,
                // GetValuesHF neither reopens nor closes it.
                values0[cntr] = GetValuesHF(0, i, nPts, nPts2, pos, outputHF, cell);
                if (values0[cntr] == null)
                {
                    NS = i;
                    break;
                }
                
                // AggregationByClass_HF reduces the layered classes to the row's three values,
                // using that snapshot's depth and bed elevation and the requested layer and class
                // options.
                values[cntr] = VerticalAggregation.AggregationByClass_HF(m_model, cell,
                    lyrOpts.LegacyLayerOption(), values0[cntr],d[0][0], b[0][0], lyrOpts.LegacyLevel(),
                    lyrOpts.ClassOption,1);
                keptTimes[cntr] = outputHF.Times[i];
                cntr++;

                IODiagnostic.Instance.UpdateProgress(NS, i);
            }

            // times receives the times of the snapshots that were kept.
            Array.Resize(ref keptTimes, cntr);
            // times receives only the kept snapshot times, so times[n] matches values[n]. Both
            // readers are then closed if open, whoever opened them.
            times = keptTimes;
            if (outputHF.IsOpened) outputHF.Close();
            if (outputHydHF.IsOpened) outputHydHF.Close();
            NS = cntr;
            // Trims values to the kept rows, cntr by 3.
            ArrayResize.Resize2D<float>(ref values, NS, 3);
          
            return values;
        }

        /// <summary>
        /// Builds [cell][time][3] series for the given cells. timeIdxEnd is clamped to the
        /// available times and lowered on cancel, a missing step or an error. Output files are
        /// closed only if this method opened them.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] result = null;
            int NC = cellIdx.Length;

            int cidx, timeIdx = timeIdxBegin;
            float[][][] cs = new float[1][][];

            float[] d1 = null;
            float[] z1 = null;
            float depth;
            float bed;

            // Each reader is opened only if it was closed, and the flags record this so that a
            // reader is closed at the end only when this method opened it.
            bool opened = false; // out parameter requires initialization
            if (m_out != null)
            {
                opened = m_out.IsOpened;
                if (!opened) m_out.Open(false);
            }

            OutputWS ws = m_model.Results.OutputWS;
            bool openedWS = ws != null && ws.IsOpened;
            if (ws != null && !openedWS) ws.Open(false);

            double[] times = m_model.Results.GetTimes(m_out, false);
            // For example, with 10 times and timeIdxBegin 3, a requested end of 50 becomes 9 and
            // timeIdxNum becomes 7, giving a result of NC by 7 by 3.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int timeIdxNum = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D<float>(ref result, NC, timeIdxNum, 3);

            // t1 and t2 bound the progress display; when there are no times, the run start and end
            // times are used.
            double t1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double t2 = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];

            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(timeIdxNum);
            try
            {
                for (var i = 0; i < timeIdxNum; i++)
                {
                    timeIdx = timeIdxBegin + i;
                    
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        timeIdxNum = i;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }

                    t1 = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                    // Reads bottom elevation and water depth for each listed cell; if either comes
                    // back null, the cell's static BELV or Depth is used below.
                    z1 = m_model.Results.GetBottomElevation(t1, timeIdx, cellIdx, false);
                    d1 = m_model.Results.GetWaterDepth(t1, timeIdx, cellIdx, false,false);
                    cs[0] = GetLayeredValues(-1, timeIdx, lyrOpts, cellIdx);
                    // When there are no layered values for this step, the series ends and
                    // timeIdxEnd points to the last filled step.
                    if (cs[0] == null)
                    {
                        timeIdxNum = i;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }

                    for (var j = 0; j < NC; j++)
                    {
                        cidx = cellIdx == null ? j : cellIdx[j];
                        Cell cell = m_model.Grid.Cell(cidx + 1);

                        depth = d1 != null ? d1[j] : cell.Depth;
                        bed = z1 != null ? z1[j] : cell.BELV;

                        result[j][i] = VerticalAggregation.AggregationWCbyCell(m_model, cell,
                            lyrOpts.LegacyLayerOption(),cs[0][j], depth, bed, lyrOpts.LegacyLevel());

                        for (var k = 0; k < result[j][i].Length; k++)
                        {
                            // Cells whose depth is at most m_model.HOFF get NaN for all three
                            // values.
                            if (depth <= m_model.HOFF)
                            {
                                result[j][i][k] = float.NaN;
                            }
                        }
                    }

                    IODiagnostic.Instance.UpdateProgress(timeIdxNum, i, t1, t2);
                }
            }
            catch (Exception ex)
            {
                // An exception keeps the rows already filled and sets timeIdxEnd to the step
                // before the failing one; the rows after it stay as resized.
                string s = ex.Message;
                timeIdxEnd = timeIdx - 1;
            }

            if (m_out != null && !opened) m_out.Close();
            if (ws != null && !openedWS) ws.Close();

            return result;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            var s = VerticalAggregation.LayerName(request.LegacyLayerOption(), m_model.Grid.KC, request.LegacyLevel());
            var idx = request.ClassOption;
            // Class option 0 labels the total, and option idx names class idx-1 of
            // AllClassesWithFastSettling, so option 1 is the first class. The layer suffix is then
            // appended.
            var cname = idx == 0
                ? "Total Suspended Sediments"
                : m_model.SedimentModule.AllClassesWithFastSettling[idx-1].Name;
            
            return base.Describe(request) with { Name = cname+s};
        }
    }
}
