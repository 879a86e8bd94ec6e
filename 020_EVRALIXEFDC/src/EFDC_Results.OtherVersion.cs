/*
 * Gives access to the result files of one model run in its work folder. CheckOutput checks which
 * files exist, sets a readiness flag for each one and builds a reader for each file found. The WS
 * reader also supplies the snapshot Times, which every time lookup here depends on. The getters
 * turn a time value or time index into a snapshot index. For index zero or an absent file they
 * fall back to the grid's stored depth or bed elevation; otherwise they read the matching reader.
 * Each read opens a reader only if it is closed and closes it only if it opened it, so a caller
 * can keep a reader open across many calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.DBConnector;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.Sediment;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Readers stay null for any file CheckOutput did not find, so each accessor tests its
    /// readiness flag before touching the reader.
    /// </summary>
    public class EFDC_Results
    {
        public Model Model;
        /// <summary>
        /// Snapshot times read from the WS file. FindTime's binary search assumes they are
        /// ascending. Null until CheckOutput or ReadTimes loads them.
        /// </summary>
        public double[] Times;
        
        //Hydro output
        public OutputWS OutputWS;
        public OutputVel OutputVel;
        public OutputWC OutputWC;
        public OutputWQ OutputWQ;
        public OutputBC OutputBC;
        public OutputBedOrg OutputBedORG;
        public OutputSD OutputSD;
        public OutputRPEM OutputRPEM;
        public OutputBedZLJ OutputBedZLJ;
        public OutputLPT OutputLPT;
        /// <summary>
        /// One entry per subset whose file was found; see CheckOutputHF for how list positions
        /// relate to subset numbers.
        /// </summary>
        public List<OutputHF_HYD> OutputHFHYDs;
        public List<OutputHF_WC> OutputHFWCs;
        public List<OutputHF_WQ> OutputHFWQs;
        public OutputSHF OutputSHF;
        public OutputArray OutputArray;

        protected string m_filename = string.Empty;
        /// <summary>
        /// Each flag records only whether its file existed at the last CheckOutput;
        /// UpdateCellIndices clears them all.
        /// </summary>
        public bool IsOutputWSReady;
        public bool IsOutputVelReady;
        public bool IsOutputWCReady;
        public bool IsOutputWQReady;
        public bool IsOutputBcReady;
        public bool IsOutputBedReady;
        public bool IsOutputSDReady;
        public bool IsOutputRPEMReady;
        public bool IsOutputSedZLJReady;
        public bool IsOutputWQWCRSTReady;
        public bool IsOutputSHFReady;
        public bool IsOutputDrifterReady;
        public bool IsOutputArrayReady;
        public bool IsReady;

        /// <summary>
        /// Zero when no times are loaded, in line with the NaN that TimeBegin and TimeEnd return in
        /// that case.
        /// </summary>
        public int Count
        {
            get
            {
                if (Times != null)
                    return Times.Length;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Start and end of the run. They are first taken from the model timing, then narrowed by
        /// CheckOutput to lie within the loaded times, or both set to zero when no times were read.
        /// </summary>
        public double m_begin;
        public double m_end;
        /// <summary>
        /// Same instance as Model; the constructor assigns both and the methods below use them
        /// interchangeably.
        /// </summary>
        protected Model m_model;
        
        /// <summary>
        /// Takes the run window from the model timing; Times stays null until CheckOutput or
        /// ReadTimes loads it.
        /// </summary>
        public EFDC_Results(Model model)
        {
            Model = model;
            m_model = model;

            // With a null model both limits stay at zero.
            if (m_model != null)
            {
                m_begin = model.Timing.TBEGIN;
                m_end = model.Timing.TEND;
            }
        }

        /// <summary>
        /// Clears every readiness flag but leaves the readers and Times alone. All accessors then
        /// fall back to grid values or return null until CheckOutput runs again.
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            IsOutputWSReady = false;
            IsOutputVelReady = false;
            IsOutputWCReady = false;
            IsOutputWQReady = false;
            IsOutputBcReady = false;
            IsOutputBedReady = false;
            IsOutputSDReady = false;
            IsOutputRPEMReady = false;
            IsOutputSedZLJReady = false;
            IsOutputWQWCRSTReady = false;
            IsOutputSHFReady = false;
            IsOutputDrifterReady = false;
            IsOutputArrayReady = false;
        }

        /// <summary>
        /// NaN rather than zero marks the absence of snapshots, so it cannot be confused with a run
        /// that starts at time zero.
        /// </summary>
        public double TimeBegin
        {
            get
            {
                if (Times == null || Times.Length == 0)
                    return double.NaN;
                
                return Times[0];

            }
        }
        public double TimeEnd
        {
            get
            {
                if (Times == null || Times.Length == 0)
                    return double.NaN;

                return Times[Times.Length - 1];
            }
        }

      
        /// <summary>
        /// Returns the index of the nearest entry in an ascending array, clamps to the first or
        /// last index outside the range, and returns 0 for a null or empty array. For example, with
        /// times {0, 1, 2} and time 1.4 the search misses and its complement is 2. The gap to
        /// times[1] is 0.4 and to times[2] is 0.6, so 1 is returned. An exact tie picks the earlier
        /// index.
        /// </summary>
        public int FindTime(double[] times, double time, double tol = 1.0)
        {
            if (times == null || times.Length == 0) return 0;

            int idx = Array.BinarySearch(times, time);
            if (idx >= 0)
            {
                // Since the index is positive, we know we matched the time exactly, or are at the beginning or end.
                return idx;
            }

            idx = ~idx; // Since the time didn't match exactly, use bitwise complement to get where it is closest.
            // idx == 0 means the time is BEFORE the FIRST time in the array.
            if (idx <= 0)
                return 0;
            
            // If we are passed the range of times, just return the last index of the time array.
            if (idx >= times.Length)
                return times.Length - 1;

            // See if the previous time is closer to our time
            double diffP = Math.Abs(times[idx-1] - time);
            // Check the actual time too
            double diffN = Math.Abs(times[idx] - time);
            // If the time before is closer, subtract one from the index
            if (diffP <= diffN)
                return idx-1;
            // Otherwise return the closest index.
            return idx;
        }

        /// <summary>
        /// Returns the last index whose time is not more than 1e-6 past the given time, so it
        /// rounds down instead of to the nearest. With times {0, 1, 2} and time 1.5 the loop stops
        /// at i = 2 and 1 is returned. A time before the first entry stops at i = 0 and is clamped
        /// to 0. A time past the last entry leaves i at the length, and the last index is returned.
        /// </summary>
        public int FindTimeForPropwash(double[] times, double time)
        {
            int i = 0;
            if (times == null || times.Length == 0) return 0;
            for (i = 0; i < times.Length; i++)
            {
                // The 1e-6 allowance lets a time equal to an entry, up to rounding, count as
                // already reached.
                if (times[i] - time > 0.000001) break;
            }
            i = i - 1;
            if(i > times.Length - 1)
                i = times.Length - 1;

            if (i < 0) i = 0;
            return i;
        }

        /// <summary>
        /// Returns -1 when no times are loaded, whereas FindTime returns 0 for an empty array.
        /// </summary>
        public int TimeIndex(double time, int timeIdx = -1)
        {
            if (Times == null || Times.Length == 0) return -1; 
            
            // A caller's hint is accepted when it is in range and its stored time matches within
            // the time array tolerance, which skips the search on repeated lookups of the same
            // step.
            if (timeIdx >= 0 && timeIdx < Times.Length && Math.Abs(Times[timeIdx] - time) <= m_model.Manager.TimeArray.Tolerance)
                return timeIdx;

            return FindTime(Times, time, Model.Manager.TimeArray.Tolerance);
        }

        /// <summary>
        /// Needs the WS reader built by CheckOutput; returns false without reading while
        /// IsOutputWSReady is false.
        /// </summary>
        public bool ReadTimes(bool forced = false, IODiagnostic diag = null)
        {
            if (!IsOutputWSReady) return false;

            OutputWS output = OutputWS;
            bool isOpened = output.IsOpened;
            // Opened here only if closed, and closed below only in that case, so a reader the
            // caller already had open stays open.
            if (!isOpened) output.Open();

            Times = output.ReadTimes(forced, diag);
            
            if (!isOpened) output.Close();
            
            // True only when at least one snapshot time was read.
            return Times.Length > 0;
        }

        /// <summary>
        /// Returns the smallest positive gap between consecutive times; zero or negative gaps from
        /// repeated or unordered entries are skipped. For {0, 0.5, 0.5, 1.25} the gaps are 0.5, 0
        /// and 0.75, giving 0.5. If no gap is positive, double.MaxValue is returned.
        /// </summary>
        public double GetMinTimeStep()
        {
            if (Times == null || Times.Length < 2) return double.NaN;

            int ntime = Times.Length;
            double min = double.MaxValue;
            double dt;
            for (int itime = 1; itime < ntime; itime++)
            {
                dt = Times[itime] - Times[itime - 1];
                if (dt > 0 && min > dt)
                    min = dt;
            }
            return min;
        }

        /// <summary>
        /// Returns one depth per cell, either for all LC cells or for the listed cell indices,
        /// which index Grid.Cells directly from zero.
        /// </summary>
        public float[] GetWaterDepth(double time, int timeIdx, int[] cellIdx = null, bool force = false, bool useIce = false)
        {
            int idx;
            int ncell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[] waterDepth = new float[ncell];
            // With no times loaded the index becomes 0, which leads to the grid's initial depths
            // below.
            if (Times == null)
            {
                timeIdx = 0;
            }
            else if (timeIdx >= Times.Length)
            {
                timeIdx = Times.Length - 1;
            }
            else
            {
                // A non-negative time takes priority. The given index is kept only if it is in
                // range and its stored time matches within tolerance; otherwise the index is
                // searched from the time value. A negative time leaves the given index as it is.
                if (time >= 0)
                {
                    if (!(Utilities.IsBetween(timeIdx, 0, Times.Length)))
                        timeIdx = TimeIndex(time);
                    else
                        timeIdx = Math.Abs(Times[timeIdx] - time)
                                  > m_model.Manager.TimeArray.Tolerance
                            ? TimeIndex(time) : timeIdx;
                }
                if (timeIdx > Times.Length)
                    timeIdx = Times.Length - 1;
            }

            #region Hydro

            // Index 0 is treated as the initial state, so the grid's stored depth is used instead
            // of the file; the same happens when the WS file is absent.
            if (timeIdx <= 0 || !(IsOutputWSReady))
            {
                for (int i = 0; i < ncell; i++)
                {
                    idx = (cellIdx == null) ? i : cellIdx[i];
                    waterDepth[i] = m_model.Grid.Cells[idx].Depth;
                }
            }
            else
            {
                OutputWS output = OutputWS;
                bool isOpened = output.IsOpened;
                if (!(isOpened)) output.Open();
                // An index beyond the snapshots present in the file returns null rather than a
                // partial array, after the reader's open state has been restored.
                if (timeIdx >= output.SnapShots)
                {
                    if (!(isOpened)) output.Close();
                    return null;
                }


                float[][][] data = null;
                // A full read returns data indexed [layer][cell][value], of which only the first
                // layer and first value are used. With a cell list, the per-cell read already
                // returns one value per listed cell.
                if (cellIdx == null)
                {
                    data = output.ReadData(Parameters.WaterDepth, timeIdx);  //DepthWater
                    for (int i = 0; i < ncell; i++)
                    {

                        waterDepth[i] = data[0][i][0];
                    }
                }
                else
                {

                    waterDepth = output.ReadCellData(timeIdx, cellIdx); //DepthWater
                }
                if (!(isOpened)) output.Close();
            }
            // Ice is added only when the model has ice switched on and the caller asks for it
            // through useIce.
            if (m_model.IsIceOn & useIce)
            {
                Parameter.Parameter param = m_model.GetParameter(Parameters.IceThickness);
                // depths is the same array as waterDepth, so GetIceValues sees the depths before
                // ice is added, and the sums below change that array in place.
                float[] depths = waterDepth;

                if (param is IceThickness)
                {
                    float[][] icelevels = (param as IceThickness).GetIceValues(time, timeIdx, new LayerOptions(),
                                                                               depths, cellIdx);
                    if (icelevels != null)
                    {
                        // Cells whose ice value is NaN keep their plain depth; for example, a
                        // depth of 2.0 with an ice value of 0.3 becomes 2.3.
                        for (int i = 0; i < ncell; i++)
                            if (
                                !
                                float.IsNaN(
                                    icelevels[0][i]))
                                waterDepth[i] +=
                                    icelevels[0][i];
                    }
                }

            }
            #endregion
            return waterDepth;
        }

        /// <summary>
        /// Reads one bed elevation for point iPt of nPts from a subset's high-frequency hydro file.
        /// Index 0 or a missing file gives the cell's grid BELV. The cell's 1-based ID is shifted
        /// down by one to index Grid.Cells, so cell must not be null on those paths.
        /// </summary>
        public float GetBottomElevatioHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float val = 0;
            string filename;
            if (timeIdx <= 0)
                val = m_model.Grid.Cells[cell.ID - 1].BELV;
            else
            {
                // The name is the prefix plus the 1-based subset number in three digits, so subset
                // 0 maps to HFRE_HYD_001.OUT. Only the #output folder is tried here, while
                // GetFileNameHF also tries the work path root.
                filename = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (isub + 1).ToString("000")));
                if (!File.Exists(filename))
                    return m_model.Grid.Cells[cell.ID - 1].BELV;

                // A reader created here is local to this call because outputHF is passed by value;
                // the caller's variable stays null.
                if (outputHF == null)
                    outputHF = new OutputHF_HYD(m_model, filename);

                bool isOpened = outputHF.IsOpened;
                if (!(isOpened)) outputHF.Open();

                float[][] data = null;
                data = outputHF.ReadDataHF(Parameters.Bottom_Elevation, timeIdx, nPts, iPt, cell); //Bottom layer

                // The first value of the first row is taken as the elevation.
                val = data[0][0];
                if (!(isOpened)) outputHF.Close();
            }
            return val;
        }
        /// <summary>
        /// Same lookup as GetBottomElevatioHF, but reads water depth and falls back to the grid
        /// Depth.
        /// </summary>
        public float GetWaterDepthHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float val = 0;
            string filename;
            if (timeIdx <= 0)
                val = m_model.Grid.Cells[cell.ID - 1].Depth;
            else
            {
                filename = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (isub + 1).ToString("000")));
                if (!File.Exists(filename))
                    return m_model.Grid.Cells[cell.ID - 1].Depth;

                if (outputHF == null)
                    outputHF = new OutputHF_HYD(m_model, filename);

                bool isOpened = outputHF.IsOpened;
                // Opened with the true flag here, whereas the bed elevation read opens without it.
                if (!(isOpened)) outputHF.Open(true);

                float[][] data = null;
                data = outputHF.ReadDataHF(Parameters.WaterDepth, timeIdx, nPts, iPt, cell);
                // A null read leaves the result at 0 rather than falling back to the grid depth.
                if (data != null)
                    val = data[0][0];
                if (!(isOpened)) outputHF.Close();
            }
            return val;
        }
        /// <summary>
        /// Read from the file WS layer 1; in time range [timeIdxBegin,timeIdxEnd], dimension of ncellxnTimes
        /// </summary>
        public float[][] GetTSWaterDepth(int timeIdxBegin = -1, int timeIdxEnd = -1, int[] cellIdx = null)
        {
            // The indices default to the whole run, and the end is clamped to the last time. The
            // result is indexed [time][cell], and row itime holds snapshot timeIdxBegin + itime.
            // For example, begin 2 and end 4 give three rows, for snapshots 2, 3 and 4.
            if (Model == null || !IsOutputWSReady) return null;

            if (timeIdxBegin < 0) timeIdxBegin = 0;
            if (timeIdxEnd < 0) timeIdxEnd = Times.Length - 1;
            if (timeIdxEnd >= Times.Length) timeIdxEnd = Times.Length - 1;
            long nTimes = timeIdxEnd - timeIdxBegin + 1;
            OutputWS output = OutputWS;
            bool isOpened = output.IsOpened;
            if (!(isOpened)) output.Open();

            int ncell = (cellIdx == null) ? output.LC : cellIdx.Length;
            float[][] waterDepth = new float[nTimes][];
            
            // Clearing the shared escape flag before the loop keeps an earlier cancel from ending
            // this read immediately.
            Utilities.isEscape = false;
            for (int itime = 0; itime < nTimes; itime++)
            {
                // On cancel the loop stops, and rows from that point on stay null because the
                // array was sized before the loop. The shortened counts are local and are not
                // passed back.
                if (Utilities.AskToESC("Loading Data")
                               || Utilities.isEscape)
                {
                    nTimes = itime;
                    timeIdxEnd = itime + timeIdxBegin - 1;
                    break;
                }
                waterDepth[itime] = output.ReadCellData(timeIdxBegin + itime, cellIdx);
            }
            if (!(isOpened)) output.Close();
            return waterDepth;
        }

        /// <summary>
        /// Read from WC; Bottom Elevation at a specific time, one value per cell
        /// </summary>
        public float[] GetBottomElevation(double time, int timeIdx, int[] cellIdx = null, bool force = false)
        {
            // Returns one elevation per cell. The WC file is read only when it exists, the
            // resolved index is above 0, and the file carries sediment or the model has a positive
            // TopoFlag. Every other case gives the grid's static BELV, and any exception is logged
            // and returns null.
            float[] bottom = null;
            int idx;
            int ncell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            bottom = new float[ncell];

            try
            {
                if (IsOutputWCReady)
                {
                    OutputWC outputWC = OutputWC;
                    if (outputWC != null)
                    {
                        bool isOpenedWC = outputWC.IsOpened;
                        if (!(isOpenedWC)) outputWC.Open();
                        // A non-negative time is resolved through the WC reader's own index
                        // lookup, which may differ from the WS index for the same time.
                        if (time >= 0)
                            timeIdx = outputWC.TimeIndex(time, timeIdx);
                        if (timeIdx > 0)
                        {
                            if (outputWC.HasSediment | m_model.TopoFlag > 0)
                            {
                                float[][][] data = null;
                                if (cellIdx == null)
                                    data = outputWC.ReadData(Parameters.Bottom_Elevation, timeIdx, cellIdx);
                                else
                                {
                                    data = outputWC.ReadCellData(Parameters.Bottom_Elevation, timeIdx, cellIdx);
                                }

                                // If the read returns null the grid values are used instead; the
                                // reader is still closed before returning.
                                if (data != null)
                                {
                                    int ncell1 = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
                                    bottom = new float[ncell1];
                                    for (int i = 0; i < ncell1; i++)
                                        bottom[i] = data[0][i][0];
                                }
                                else
                                {
                                    for (int i = 0; i < ncell; i++)
                                    {
                                        idx = (cellIdx == null) ? i : cellIdx[i];
                                        bottom[i] = m_model.Grid.Cells[idx].BELV;
                                    }
                                }

                                if (!(isOpenedWC)) outputWC.Close();
                                return bottom;
                            }
                        }
                        if (!isOpenedWC) outputWC.Close();
                    }
                }
                for (int i = 0; i < ncell; i++)
                {
                    idx = (cellIdx == null) ? i : cellIdx[i];
                    bottom[i] = m_model.Grid.Cells[idx].BELV;
                }

                return bottom;
            }
            catch (Exception ex)
            {
                Console.WriteLine(Constants.ErrorPrefix + "Failed to get bottom elevation. " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Read from WC; Bottom Elevation; in time [timeIdxBegin,timeIdxEnd], dimension of ncellxnTimes
        /// returned float[cells][times][0]
        /// </summary>
        public float[][][] GetTSBottom(int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx = null)
        {
            // The result is [cell][time][0], transposed compared with the [time][cell] arrays of
            // the depth and elevation series. timeIdxEnd is passed by reference and is pulled back
            // to the last loaded index on cancel. For example, with begin 5 and a cancel at the
            // third step it becomes 6.
            float[][][] bottom = null;
            try
            {
                if (IsOutputWCReady)
                {
                    OutputWC outputWC = OutputWC;
                    bool isOpenedWC = outputWC.IsOpened;
                    if (!(isOpenedWC)) outputWC.Open();

                    int ncell = (cellIdx == null) ? outputWC.LC : cellIdx.Length;
                    int ntimes = timeIdxEnd - timeIdxBegin + 1;
                    ArrayResize.Resize3D(ref bottom, ncell, ntimes, 1);
                    float[][][] data = null;
                    Utilities.isEscape = false;
                    for (int itime = 0; itime < ntimes; itime++)
                    {
                        int t = timeIdxBegin + itime;
                        if (Utilities.AskToESC("Loading Data")
                            || Utilities.isEscape)
                        {
                            ntimes = itime;
                            timeIdxEnd = t - 1;
                            break;
                        }

                        // When the WC file carries no sediment, the grid BELV is copied into every
                        // time column without reading the file.
                        if (outputWC.HasSediment)
                            data = outputWC.ReadCellData(Parameters.Bottom_Elevation, t, cellIdx);
                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            if (outputWC.HasSediment)
                                bottom[iCell][itime][0] = data[0][iCell][0];
                            else
                            {
                                int idx = (cellIdx == null) ? iCell : cellIdx[iCell];
                                bottom[iCell][itime][0] = m_model.Grid.Cells[idx].BELV;
                            }
                        }
                    }
                    if (!(isOpenedWC)) outputWC.Close();
                }
                else
                {
                    // Without a WC file the same grid BELV values are repeated for every requested
                    // time.
                    int ncell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
                    int ntimes = timeIdxEnd - timeIdxBegin + 1;
                    ArrayResize.Resize3D(ref bottom, ncell, ntimes, 1);
                    for (int itime = 0; itime < ntimes; itime++)
                    {
                        int t = timeIdxBegin + itime;

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            int idx = (cellIdx == null) ? iCell : cellIdx[iCell];
                            bottom[iCell][itime][0] = m_model.Grid.Cells[idx].BELV;
                        }
                    }
                }
                return bottom;
            }
            catch (Exception ex)
            {
                Console.WriteLine(Constants.ErrorPrefix + "Failed to get depth time series. " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Read WS sublayer 1 & WC bottom, for specific time
        /// </summary>
        public float[] GetWaterElevation(double time, int timeIdx, 
            bool force = false, bool useIce = false)
        {
            // Both reads cover all LC cells. Cells at or below the dry depth HOFF get NaN: bottom
            // 10.0 with depth 1.5 gives 11.5, while depth 0.02 with HOFF 0.05 gives NaN. If either
            // read returns null, every cell is NaN.
            float[] depth = GetWaterDepth(time, timeIdx, null, force, useIce);
            float[] bottom = GetBottomElevation(time, timeIdx, null, force);
            float[] waterLevel = new float[Model.Grid.LC];
            if (depth == null || bottom == null)
            {
                for (int iCell = 0; iCell < Model.Grid.LC; iCell++)
                    waterLevel[iCell] = float.NaN;
                return waterLevel;
            }
            for (int iCell = 0; iCell < Model.Grid.LC; iCell++)
                waterLevel[iCell] = depth[iCell] > Model.HOFF ? bottom[iCell] + depth[iCell] : float.NaN;

            return waterLevel;
        }

        /// <summary>
        /// Read WS sublayer 1 & WC bottom, in time [timeIdxBegin,timeIdxEnd], dimension of ncellxnTimes
        /// </summary>
        public float[][] GetTSWaterElevation(int timeIdxBegin = -1, int timeIdxEnd = -1, int[] cellIdx = null)
        {
            // The output is [time][cell] over the clamped index range, with the same cancel
            // behaviour as GetTSWaterDepth.
            if (Model == null || !IsOutputWSReady) return null;
            if (timeIdxBegin < 0) timeIdxBegin = 0;
            if (timeIdxEnd < 0) timeIdxEnd = Times.Length - 1;
            if (timeIdxEnd >= Times.Length) timeIdxEnd = Times.Length - 1;
            long nTimes = timeIdxEnd - timeIdxBegin + 1;
            OutputWS output = OutputWS;
            bool isOpened = output.IsOpened;
            // Both readers are opened once here. The per-step GetWaterDepth and GetBottomElevation
            // calls then find them open and skip their own open and close at every time step.
            if (!(isOpened)) output.Open();

            OutputWC outputWC = OutputWC;
            bool isOpenedWC = false;
            if (IsOutputWCReady) isOpenedWC = outputWC.IsOpened;
            if (!(isOpenedWC) && IsOutputWCReady) outputWC.Open();

            int ncell = (cellIdx == null) ? output.LC : cellIdx.Length;
            float[][] waterLevel = new float[nTimes][];
            float[] depths;
            float[] bottomElev;
            int tidx = 0;
            Utilities.isEscape = false;
            for (int itime = 0; itime < nTimes; itime++)
            {
                tidx = timeIdxBegin + itime;
                if (Utilities.AskToESC("Loading Data")
                    || Utilities.isEscape)
                {
                    nTimes = itime;
                    timeIdxEnd = tidx - 1;
                    break;
                }
                // Each step passes the stored time together with its index, so the index hint
                // matches and no search is needed.
                depths = GetWaterDepth(Times[tidx], tidx, cellIdx);
                bottomElev = GetBottomElevation(Times[tidx], tidx, cellIdx);
                waterLevel[itime] = new float[ncell];
                for (int iCell = 0; iCell < ncell; iCell++)
                    waterLevel[itime][iCell] = depths[iCell] > Model.HOFF ? bottomElev[iCell] + depths[iCell] : float.NaN;
            }
            if (!(isOpened)) output.Close();
            if (!(isOpenedWC) && IsOutputWCReady) outputWC.Close();
            return waterLevel;
        }

        #region Read Outputs [float[layer][cells][times] ]
        
        
        /// <summary>
        /// Time/Layer/Cell --> Layer/Cell/Time
        /// </summary>
        public float[][][] ReadWaterColumn(Parameters parameter, int timeIdx, int[] cellRead = null)
        {
            // Returns null when no WC file exists or the parameter is TSS; otherwise returns the
            // reader's data for that snapshot.
            if (!IsOutputWCReady) return null;

            OutputWC output = OutputWC;
            bool isOpened = output.IsOpened;
            if (!(isOpened)) output.Open();

            float[][][] result = null;

            // TSS is not supported. It has unmatched layers
            if (parameter != Parameters.TSS)
            {
                result = output.ReadData(parameter, timeIdx, cellRead);
            }
            if (!(isOpened)) output.Close();

            return result;
        }
        /// <summary>
        /// Time/Cell/Layer --> Layer/Cell/Time
        /// </summary>
        public float[][][] ReadSedZLJ(Parameters parameter, double timeValue, int timeIdx, int[] cellRead = null)
        {
            // The snapshot index is resolved from timeValue both before and after opening the
            // reader, and the second result is the one used for the read.
            if (!IsOutputSedZLJReady) return null;
            OutputBedZLJ output = OutputBedZLJ;
            timeIdx = output.GetTimeIdx(timeValue, timeIdx);
            bool isOpened = output.IsOpened;
            if (!(isOpened)) output.Open();
            timeIdx = output.GetTimeIdx(timeValue, timeIdx);
            float[][][] result = output.ReadData(parameter, timeIdx, cellRead);

            if (!(isOpened)) output.Close();

            return result;
        }
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Returns the reader's cached times and reads them from the file only when none are cached
        /// or forced is set. This fills the reader's Times, not this class's Times.
        /// </summary>
        public double[] GetTimes(Output output, bool forced = false, IODiagnostic diag = null)
        {
            if (output == null) return null;
            if (output.Times == null | forced)
            {
                bool isOpened = output.IsOpened;
                if (!(isOpened))
                    output.Open();
                output.ReadTimes(forced, diag);
                if (!(isOpened))
                    output.Close();
            }
            return output.Times;
        }

        /// <summary>
        /// Copies one saved sediment diagenesis snapshot into Model.WQModule.SD.SD, writing the
        /// value at [slot][cell][0]. Six three-entry variables fill slots 0 to 17 in steps of
        /// three, and twenty-one single variables fill slots 18 to 38. A variable whose read
        /// returns null leaves its slots unchanged.
        /// </summary>
        public void UpdateDiagenesisIC(double time, int timeIdx)
        {
            if (!IsOutputSDReady) return;

            OutputSD output = OutputSD;
            // A null reader gives -1 here; any negative index is then raised to snapshot 0.
            if (time >= 0) timeIdx = output == null ? -1 : output.TimeIndex(time, timeIdx);
            if (timeIdx < 0) timeIdx = 0;

            try
            {
                // Unlike the getters, this opens and closes the reader unconditionally, so a
                // reader the caller had open is closed afterwards.
                output.Open();

                float[][][] data = null;
                int ncell = Model.Grid.LC;

                float[][][] updateSD = Model.WQModule.SD.SD;
                data = output.ReadData(Parameters.SD_SMPON, timeIdx);
                // Entries 0 to 2 of the first index go to slots 0 to 2; each following three-entry
                // variable is offset by three more slots.
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                data = output.ReadData(Parameters.SD_SMPOP, timeIdx);
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[3 + iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                data = output.ReadData(Parameters.SD_SMPOC, timeIdx);
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[6 + iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                data = output.ReadData(Parameters.SD_SMDFN, timeIdx);
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[9 + iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                data = output.ReadData(Parameters.SD_SMDFP, timeIdx);
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[12 + iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                data = output.ReadData(Parameters.SD_SMDFC, timeIdx);
                for (int iLayer = 0; iLayer < 3; iLayer++)
                {
                    if (data != null)
                    {

                        for (int iCell = 0; iCell < ncell; iCell++)
                        {
                            updateSD[15 + iLayer][iCell][0] = data[iLayer][iCell][0];
                        }
                    }
                }

                // From here on each variable has a single entry and fills one slot.
                data = output.ReadData(Parameters.SD_SM1NH4, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[18][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM2NH4, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[19][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM1NO3, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[20][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SM2NO3, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[21][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SM1PO4, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[22][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SM2PO4, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[23][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM1H2S, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[24][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM2H2S, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[25][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM1SI, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[26][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SM2SI, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[27][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SMPSI, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[28][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SMBST, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[29][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_SMT, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[30][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SMCSOD, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[31][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_SMNSOD, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[32][iCell][0] = data[0][iCell][0];
                    }
                }

                data = output.ReadData(Parameters.SD_WQBFNH4, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[33][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_WQBFNO3, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[34][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_WQBFO2, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[35][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_WQBFCOD, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[36][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_WQBFPO4D, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[37][iCell][0] = data[0][iCell][0];
                    }
                }
                data = output.ReadData(Parameters.SD_WQBFSAD, timeIdx);
                if (data != null)
                {

                    for (int iCell = 0; iCell < ncell; iCell++)
                    {
                        updateSD[38][iCell][0] = data[0][iCell][0];
                    }
                }

                output.Close();
            }
            catch (Exception ex)
            {
                // Any failure closes the reader and is otherwise discarded; slots already copied
                // keep their new values.
                output.Close();
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Copies one saved snapshot of RP_Root, RP_Shoot, RP_Epiphyte and RP_Detritus into
        /// Model.WQModule.RPEM, one value per cell. Index, null and failure handling are the same
        /// as in UpdateDiagenesisIC.
        /// </summary>
        public void UpdateRPEMIC(double time, int timeIdx)
        {
            if (!IsOutputRPEMReady) return;

            OutputRPEM output = OutputRPEM;
            if (time >= 0) timeIdx = output == null ? -1 : output.TimeIndex(time, timeIdx);
            if (timeIdx < 0) timeIdx = 0;

            try
            {
                output.Open();

                float[][][] data = null;

                int ncell = Model.Grid.LC;
                data = output.ReadData(Parameters.RP_Root, timeIdx);

                if (data != null)
                    for (int iCell = 0; iCell < ncell; iCell++)
                        Model.WQModule.RPEM.RP_Root[iCell] = data[0][iCell][0];

                data = output.ReadData(Parameters.RP_Shoot, timeIdx);
                if (data != null)
                    for (int iCell = 0; iCell < ncell; iCell++)
                        Model.WQModule.RPEM.RP_Shoot[iCell] = data[0][iCell][0];

                data = output.ReadData(Parameters.RP_Epiphyte, timeIdx);
                if (data != null)
                    for (int iCell = 0; iCell < ncell; iCell++)
                        Model.WQModule.RPEM.RP_Epiphyte[iCell] = data[0][iCell][0];

                data = output.ReadData(Parameters.RP_Detritus, timeIdx);
                if (data != null)
                    for (int iCell = 0; iCell < ncell; iCell++)
                        Model.WQModule.RPEM.RP_Detritus[iCell] = data[0][iCell][0];

                output.Close();
            }
            catch (Exception ex)
            {
                output.Close();
                string s = ex.Message;
            }
        }
        #endregion


        /// <summary>
        /// Returns at once when the model has no work path, leaving every flag and reader as it
        /// was.
        /// </summary>
        public void CheckOutput(IODiagnostic diag = null)
        {
            if (Model.WorkPath == null) return;
            // The folder for all files is decided by EE_WS.OUT alone. If it is found in #output,
            // every file is looked up there; otherwise every file is looked up in the work path
            // root.
            string path = "#output\\";
            string filename = Path.Combine(Model.WorkPath, "#output\\EE_WS.OUT");
            IsOutputWSReady = File.Exists(filename);
            if (!IsOutputWSReady)
            {
                path = "";
                filename = Path.Combine(Model.WorkPath, path + "EE_WS.OUT");
            }
            string filenameVel = Path.Combine(Model.WorkPath, path + "EE_VEL.OUT");
            string filenameWC = Path.Combine(Model.WorkPath, path + "EE_WC.OUT");
            string filenameWQ = Path.Combine(Model.WorkPath, path + "EE_WQ.OUT");
            string filenameBC = Path.Combine(Model.WorkPath, path + "EE_BC.OUT");
            string filenameBED = Path.Combine(Model.WorkPath, path + "EE_BED.OUT");
            string filenameSD = Path.Combine(Model.WorkPath, path + "EE_SD.OUT");
            string filenameRP = Path.Combine(Model.WorkPath, path + "EE_RPEM.OUT");
            string filenameZLJ = Path.Combine(Model.WorkPath, path + "EE_SEDZLJ.OUT");
            string filenameWQWCRST = Path.Combine(Model.WorkPath, path + "WQWCRST.OUT");
            string filenameSHF = Path.Combine(Model.WorkPath, path + "EE_SHF.OUT");
            string filenameLPT = Path.Combine(Model.WorkPath, path + "EE_DRIFTER.OUT");
            string filenameEEARRAY = Path.Combine(Model.WorkPath, path + "EE_ARRAYS.OUT");

            // Each flag reflects only whether its file exists; a reader is then built for each
            // flag that is true.
            IsOutputWSReady = File.Exists(filename);
            IsOutputVelReady = File.Exists(filenameVel);
            IsOutputWCReady = File.Exists(filenameWC);
            IsOutputWQReady = File.Exists(filenameWQ);
            IsOutputBcReady = File.Exists(filenameBC);
            IsOutputBedReady = File.Exists(filenameBED);
            IsOutputSDReady  = File.Exists(filenameSD);
            IsOutputRPEMReady = File.Exists(filenameRP);
            IsOutputSedZLJReady = File.Exists(filenameZLJ);
            IsOutputWQWCRSTReady = File.Exists(filenameWQWCRST);
            IsOutputSHFReady = File.Exists(filenameSHF);
            IsOutputDrifterReady = File.Exists(filenameLPT);
            IsOutputArrayReady = File.Exists(filenameEEARRAY); 

            if (IsOutputWSReady)
            {
                OutputWS = new OutputWS(this.Model, filename);
                // Each reader is opened with the true flag and closed straight away, so no file
                // stays open after this method.
                OutputWS.Open(true);
                // Times are read only when the WS reader reports itself scanned; otherwise Times
                // keeps its earlier value.
                if (OutputWS.IsScanned)
                    Times = OutputWS.ReadTimes(true, diag);
                OutputWS.Close();
                if (Times == null)
                {
                    m_begin = 0;
                    m_end = 0;
                }
                else
                {
                    // The window can only shrink. With a model timing of 0 to 10 and outputs from
                    // 1 to 9.5, m_begin becomes 1 and m_end 9.5; outputs spanning 0 to 12 leave 0
                    // and 10.
                    double t1 = TimeBegin;
                    double t2 = TimeEnd;
                    if (m_begin < t1) m_begin = t1;
                    if (m_end > t2) m_end = t2;
                }

            }
            if (IsOutputVelReady)
            {
                OutputVel = new OutputVel(this.Model, filenameVel);
                OutputVel.Open(true);
                OutputVel.Close();
            }
            if (IsOutputWCReady)
            {
                OutputWC = new OutputWC(this.Model, filenameWC);
                OutputWC.Open(true);
                OutputWC.Close();
            }
            if (IsOutputWQReady)
            {
                OutputWQ = new OutputWQ(this.Model, filenameWQ);
                OutputWQ.Open(true);
                OutputWQ.Close();
            }
            if (IsOutputSHFReady)
            {
                OutputSHF = new OutputSHF(this.Model, filenameSHF);
                OutputSHF.Open(true);
                OutputSHF.Close();
            }
            if (IsOutputBcReady)
            {
                OutputBC = new OutputBC(this.Model, filenameBC);
                OutputBC.Open(true);
                OutputBC.Close();
            }
            if (IsOutputBedReady)
            {
                OutputBedORG = new OutputBedOrg(this.Model, filenameBED);
                OutputBedORG.Open(true);
                OutputBedORG.Close();
            }
            if (IsOutputSDReady)
            {
                OutputSD = new OutputSD(this.Model, filenameSD);
                OutputSD.Open(true);
                OutputSD.Close();
            }
            if (IsOutputRPEMReady)
            {
                OutputRPEM = new OutputRPEM(this.Model, filenameRP);
                OutputRPEM.Open(true);
                OutputRPEM.Close();
            }
            if (IsOutputSedZLJReady)
            {
                OutputBedZLJ = new OutputBedZLJ(this.Model, filenameZLJ);
                OutputBedZLJ.Open(true);
                OutputBedZLJ.Close();
            }
            if (IsOutputDrifterReady)
            {
                OutputLPT = new OutputLPT(this.Model, filenameLPT);
                OutputLPT.Open(true);
                OutputLPT.Close();
            }
            if (IsOutputArrayReady)
            {
                OutputArray = new OutputArray(this.Model, filenameEEARRAY);
                OutputArray.Open(true);
                OutputArray.Close();
            }
            // The high-frequency subset readers are rebuilt on every check.
            CheckOutputHF(Model);
        }

        /// <summary>
        /// Prefers the #output folder and falls back to the work path root. The root name is
        /// returned even when that file is also missing, so callers test existence themselves. For
        /// example, subset 4 with prefix HFRE_WC_ gives HFRE_WC_005.OUT.
        /// </summary>
        public string GetFileNameHF(Model model, int isub, string prefixNameHF)
        {
            string filename;
            filename = Path.Combine(model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", prefixNameHF, (isub + 1).ToString("000")));
            if (!File.Exists(filename))
            {
                filename = Path.Combine(model.WorkPath, string.Format("{0}{1}.OUT", prefixNameHF, (isub + 1).ToString("000")));
            }
            return filename;
        }
        public bool IsOutputHFReady(Model model, int isub, string prefixNameHF, out string filename)
        {
            filename = "";
            if (model.WorkPath == null) return false;
            filename = GetFileNameHF(model, isub, prefixNameHF);
            if (!File.Exists(filename))
                return false;

            return true;
        }
        public void CheckOutputHF(Model model)
        {
            // The lists are replaced on each call. Entries are appended only for subsets whose
            // file exists, so a list position equals the subset index only when every lower subset
            // also had that file.
            OutputHFHYDs = new List<OutputHF_HYD>();
            OutputHFWCs = new List<OutputHF_WC>();
            OutputHFWQs = new List<OutputHF_WQ>();

            for (int isub = 0; isub < model.Linkage.Subsets.Count; isub++)
            {
                string filename;
                if (IsOutputHFReady(model, isub, "HFRE_HYD_", out filename))
                {
                    OutputHFHYDs.Add(new OutputHF_HYD(model, filename));
                }
                if (IsOutputHFReady(model, isub, "HFRE_WC_", out filename))
                {
                    OutputHFWCs.Add(new OutputHF_WC(model, filename));
                }
                if (IsOutputHFReady(model, isub, "HFRE_WQ_", out filename))
                {
                    OutputHFWQs.Add(new OutputHF_WQ(model, filename));
                }
            }

        }

        /// <summary>
        /// Attaches the matching high-frequency reader to a station that has a parameter and is not
        /// yet loaded. The parameter's prefix chooses the list, and the subset holding the
        /// station's first cell chooses the position; CellIdx is zero-based, hence the + 1 for
        /// Grid.Cell.
        /// </summary>
        public void GetOutputHF(Model model, Station stn)
        {
            if (stn.Parameter != null)
            {
                if (!stn.IsModelLoaded)
                {
                    stn.GetCellIdx(model);
                    Cell cell = model.Grid.Cell(stn.CellIdx[0] + 1);
                    int isub;
                    int nPts = Parameter.Parameter.GetLocationHF(cell, model, out isub);
                    string filename = stn.Parameter.GetFileNameHF(isub);
                    // The range check uses the hydro list because WC and WQ stations are also
                    // paired, through OutputHydHF, with the hydro reader of the same subset. A
                    // subset outside that range leaves the station unchanged.
                    if (Utilities.IsBetween(isub, 0, OutputHFHYDs.Count - 1))
                    {
                        if (stn.Parameter.PrefixNameHF == "HFRE_HYD_" && isub < OutputHFHYDs.Count)
                        {
                            // A hydro station needs no separate hydro reader, so OutputHydHF is
                            // cleared.
                            stn.OutputHF = OutputHFHYDs[isub];
                            stn.OutputHydHF = null;
                        }
                        if (stn.Parameter.PrefixNameHF == "HFRE_WC_" && isub < OutputHFWCs.Count)
                        {
                            stn.OutputHF = OutputHFWCs[isub];
                            stn.OutputHydHF = OutputHFHYDs[isub];
                        }
                        if (stn.Parameter.PrefixNameHF == "HFRE_WQ_" && isub < OutputHFWQs.Count)
                        {
                            stn.OutputHF = OutputHFWQs[isub];
                            stn.OutputHydHF = OutputHFHYDs[isub];
                        }
                    }
                }
            }
        }
    }
}
