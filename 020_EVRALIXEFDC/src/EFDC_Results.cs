/*
 * EFDC_Results finds a model run's output files, builds one reader for each file kind that exists,
 * and serves per-cell values for one time index or for a span of indices. CheckOutput is the entry
 * point: it picks either the "#output" folder or the work path, sets the IsOutput…Ready flags from
 * file existence, creates each reader and scans it with Open(true) then Close, fills Times from
 * OutputWS and rebuilds the HF reader lists. Most read methods test a flag, open a reader only
 * when it is closed, and close it again only in that case, so a caller that keeps a reader open
 * across many calls avoids reopening it. Times is the shared grid that the index lookups search,
 * and ResetOutput closes the readers and clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    /// <summary> 
    /// Manages the loading and accessing of the output files for all models.
    /// </summary> 
    public class EFDC_Results
    {
        /// <summary>
        /// Set from the same constructor argument as m_model; methods in this class read one or the
        /// other, so reassigning only one of them would make them disagree.
        /// </summary>
        public Model Model;
        protected string m_filename = string.Empty;

        /// <summary>
        /// Shared time grid, filled from OutputWS by CheckOutput or ReadTimes and cleared by
        /// ResetOutput. NearestTimeIndex searches it with Array.BinarySearch, which gives correct
        /// answers only on an ascending array.
        /// </summary>
        public double[] Times = null;

        /// <summary>
        /// Single-file readers, null until CheckOutput finds the matching file and null again after
        /// ResetOutput.
        /// </summary>
        public OutputWS OutputWS = null;
        public OutputVel OutputVel = null;
        public OutputWC OutputWC = null;
        public OutputWQ OutputWQ = null;
        public OutputBC OutputBC = null;
        public OutputBedOrg OutputBedORG = null;
        public OutputSD OutputSD = null;
        public OutputRPEM OutputRPEM = null;
        public OutputBedZLJ OutputBedZLJ = null;
        public OutputLPT OutputLPT = null;
        /// <summary>
        /// Rebuilt by CheckOutputHF on every CheckOutput; an entry is added only for subsets whose
        /// file exists.
        /// </summary>
        public List<OutputHF_HYD> OutputHFHYDs = null;
        public List<OutputHF_WC> OutputHFWCs = null;
        public List<OutputHF_WQ> OutputHFWQs = null;
        public OutputSHF OutputSHF = null;
        public OutputArray OutputArray = null;
        /// <summary>
        /// Set from file existence in CheckOutput and cleared together by UpdateCellIndices. Read
        /// methods test them before touching a reader, and return null or fall back to grid values
        /// when a flag is false.
        /// </summary>
        public bool IsOutputWSReady = false;
        public bool IsOutputVelReady = false;
        public bool IsOutputWCReady = false;
        public bool IsOutputWQReady = false;
        public bool IsOutputBcReady = false;
        public bool IsOutputBedReady = false;
        public bool IsOutputSDReady = false;
        public bool IsOutputRPEMReady = false;
        public bool IsOutputSedZLJReady = false;
        public bool IsOutputWQWCRSTReady = false;
        public bool IsOutputSHFReady = false;
        public bool IsOutputDrifterReady = false;
        public bool IsOutputArrayReady = false;
        public bool IsReady = false;

        /// <summary>
        /// Start as the run-control StartTime and EndTime. CheckOutput narrows them to the span of
        /// Times, e.g. control 0 to 10 with Times 1 to 8 gives 1 and 8, and sets both to 0 when no
        /// times could be read.
        /// </summary>
        public double m_begin = 0;
        public double m_end = 0;

        public int Count => Times == null ? 0 : Times.Length;

        protected Model m_model;

        public EFDC_Results(Model model)
        {
            Model = model;
            m_model = model;
            // A null model leaves both bounds at 0.
            if (m_model != null)
            {
                m_begin = model.JsonInputData.RunControl.Timing.StartTime;
                m_end = model.JsonInputData.RunControl.Timing.EndTime;              
            }
        }

        /// <summary>
        /// To Update every time the grid is changed
        /// </summary>
        public virtual void UpdateCellIndices()
        {
            // In this class it only clears the flags. The readers and Times stay, but reads that
            // test a flag return null or fall back to grid values until CheckOutput sets the flags
            // again.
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

        public void ResetOutput()
        {
            // Each single-file reader is closed before it is dropped; the ?. skips readers that
            // CheckOutput never created. The HF lists are not in this loop and are only set to
            // null below.
            foreach (var output in new EVRALIX.EFDC.Output[]{OutputWS,OutputVel,OutputWC,OutputWQ,OutputBC,OutputBedORG,OutputSD,OutputRPEM,OutputBedZLJ,OutputLPT,OutputSHF,OutputArray})
            {
                output?.Close();
            }
            OutputWS = null;
            OutputVel = null;
            OutputWC = null;
            OutputWQ = null;
            OutputBC = null;
            OutputBedORG = null;
            OutputSD = null;
            OutputRPEM = null;
            OutputBedZLJ = null;
            OutputLPT = null;
            OutputSHF = null;
            OutputArray = null;
            OutputHFHYDs =null;
            OutputHFWCs =null;
            OutputHFWQs = null;
            Times = null;
            // With Times null, Count is 0 and TimeBegin/TimeEnd give NaN; clearing the flags
            // afterwards stops flag-checking reads from reaching the dropped readers.
            UpdateCellIndices();
        }

        /// <summary>
        /// NaN marks an empty grid; otherwise these are the first and last entries, which are the
        /// extremes when the grid is ascending.
        /// </summary>
        public double TimeBegin => Times == null || Times.Length == 0 ? double.NaN : Times[0];
        public double TimeEnd => Times == null || Times.Length == 0 ? double.NaN : Times[Times.Length-1];

        /// <summary>
        /// Backward-compatibility shim. Snaps to the nearest index and silently ignores tol; new
        /// code should choose NearestTimeIndex or FindTimeWithin explicitly.
        /// </summary>
        [Obsolete("Ignores tol and returns the nearest index clamped to the ends. Use NearestTimeIndex for that, or FindTimeWithin to treat a time with no entry within tol as absent.")]
        public int FindTime(double[] times, double time, double tol = 1.0)
        {
            return NearestTimeIndex(times, time);
        }

        /// <summary>
        /// Index of the time grid entry nearest to <paramref name="time"/>, clamped to the ends of
        /// the grid. An exact hit at either end therefore maps to index 0 or Count-1, not out of
        /// range. A time outside the grid maps to the nearest end; check TimeBegin/TimeEnd if you
        /// need to know the request was out of range.
        /// </summary>
        public static int NearestTimeIndex(double[] times, double time)
        {
            // A null or empty grid also yields 0, the same value as a hit on the first entry, so
            // check Count when 0 must be a real index.
            if (times == null || times.Length == 0)
            {
                return 0;
            }
            int i = Array.BinarySearch(times, time);
            if (i >= 0)
            {
                return i;
            }
            i = ~i; // BinarySearch returns the bitwise complement of the insertion point
            // An insertion point of 0 means time is below the first entry, so the first index is
            // the nearest.
            if (i <= 0)
            {
                return 0;
            }
            // An insertion point past the end means time is above the last entry, so the last
            // index is the nearest.
            if (i >= times.Length)
            {
                return times.Length - 1;
            }
            // Otherwise time lies between entries i-1 and i. E.g. with times {0, 1, 2} and time
            // 1.4, the insertion point is 2, below is 0.4 and above is 0.6, so 1 is returned; at
            // 1.5 the distances tie and the lower index, 1, wins.
            double below = Math.Abs(times[i - 1] - time);
            double above = Math.Abs(times[i] - time);
            return below <= above ? i - 1 : i;
        }

        /// <summary>
        /// Index of the nearest time grid entry, or -1 when <paramref name="time"/> lies more than
        /// <paramref name="tol"/> from the nearest entry or the grid is empty.
        /// </summary>
        public static int FindTimeWithin(double[] times, double time, double tol)
        {
            if (times == null || times.Length == 0)
            {
                return -1;
            }
            int index = NearestTimeIndex(times, time);
            // E.g. with times {0, 1, 2} and time 1.4, the nearest index is 1 at distance 0.4, so
            // tol 0.5 returns 1 and tol 0.3 returns -1.
            return Math.Abs(times[index] - time) <= tol ? index : -1;
        }

        /// <summary>
        /// Returns the index of the last entry not later than time, found by a linear scan from the
        /// start; entries up to 0.000001 above time still count as not later. E.g. with times {0,
        /// 1, 2}, time 1.5 stops the scan at index 2 and gives 1, time 1.0 also gives 1, time 5
        /// runs off the end and gives 2, and time -1 stops at 0 and is clamped to 0. A null or
        /// empty grid returns 0.
        /// </summary>
        public int FindTimeForPropwash(double[] times, double time)
        {
            int i = 0;
            
            if (times == null || times.Length == 0)
            {
                return 0;
            }
            for (i = 0; i < times.Length; i++)
            {
                if (times[i] - time > 0.000001) // it should be bigger than rather than an equal
                {
                    break;
                }
            }
            i--;
            if (i > times.Length-1)
            {
                i = times.Length-1;
            }

            // Reached when the scan stops at the first entry, which leaves i at -1.
            if (i < 0)
            {
                i = 0;
            }

            return i;
        }

        /// <summary>
        /// Index of the time array entry for the given time
        /// </summary>
        /// <param name="time"> time to find the index, during simulation using time, providing timeIdx is faster </param>
        /// <param name="timeIdx"> the index of the time array, providing timeIdx is faster</param>
        /// <returns></returns>
        public int TimeIndex(double time, int timeIdx = -1)
        {
            // -1 tells the caller there is no grid at all, unlike NearestTimeIndex, which returns
            // 0 in that case.
            if (Times == null || Times.Length == 0)
            {
                return -1;
            }

            // Fast path: the caller's index is usually the right one.
            if (timeIdx >= 0 && timeIdx < Times.Length 
                             && Math.Abs(Times[timeIdx] - time) <= m_model.Manager.TimeArray.Tolerance / 1440)
            {
                // The hint is kept only when it is in range and Times[timeIdx] lies within
                // TimeArray.Tolerance / 1440 of time; any other hint, including the default -1,
                // falls through to the binary search. E.g. with that quotient at 0.001, Times[5] =
                // 2.0005 and time 2.0, hint 5 is returned without a search.
                return timeIdx;
            }

            // Snap to the nearest entry.
            return NearestTimeIndex(Times, time);
        }
        /// <summary>
        /// Loads Times from OutputWS and returns true only when at least one time was read. When
        /// the flag is clear it returns false and leaves Times untouched. It leaves the reader open
        /// or closed as it found it and passes forced through to the reader.
        /// </summary>
        public bool ReadTimes(bool forced = false)
        {
            if (!IsOutputWSReady)
            {
                return false;
            }
            var output = OutputWS;
            bool isOpened = output.IsOpened;
            if (!isOpened)
            {
                output.Open(false);
            }
            Times = output.ReadTimes(forced);
            if (!isOpened)
            {
                output.Close();
            }
            return Times.Length != 0;

        }


        /// <summary>
        /// Smallest positive step between consecutive entries. Zero or negative gaps are skipped,
        /// e.g. {0, 0.5, 0.5, 2} has gaps 0.5, 0 and 1.5 and gives 0.5. Fewer than two entries give
        /// NaN, and a grid with no positive gap gives double.MaxValue.
        /// </summary>
        public double GetMinTimeStep()
        {
            if (Times == null || Times.Length < 2)
            {
                return double.NaN;
            }
            var count = Times.Length;
            var minValue = double.MaxValue;
            for (var i = 1; i < count; i++)
            {
                var value = Times[i] - Times[i - 1];
                if (value > 0.0 &&  minValue > value)
                    minValue = value;
            }

            return minValue;
        }
        /// <summary>
        /// Get the depth of the water column  for given time and timeIdx if ready
        /// </summary>
        /// <param name="time">if time is -1, then time level of the array
        ///   otherwise using the time </param>
        /// <param name="timeIdx"> the index of the time array</param>
        /// <param name="cellIdx"> if the array is null use all cells</param>
        /// <param name="force"> read from input as no output reading was prepared</param>
        /// <param name="useIce"> plus the ice thickness if exists otherwise won't</param>
        /// <returns></returns>
        public float[] GetWaterDepth(double time, int timeIdx, int[] cellIdx = null, bool force = false,
            bool useIce = false)
        {
            int i;

            // With cellIdx null the result has Grid.LC entries in grid order; otherwise it has one
            // entry per listed index, in list order.
            var count = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Extents are computed before Begin so a disabled profiler pays nothing for them.
            string extents = RenderTiming.Enabled ? $"LC={count} timeIdx={timeIdx}" : null;
            // The RenderTiming scope covers the whole read, including the grid fallback and the
            // ice step.
            using (RenderTiming.Begin(nameof(Output) + ".WaterDepth", extents))
            {
                var values = new float[count];
                if (Times == null)
                {
                    // Without a time grid the index is reset here, but a null Times still sends
                    // the read to the grid fallback below.
                    timeIdx = 0;
                }
                else if (time >= 0)
                {
                    // A time of 0 or more takes precedence over the index. The index is kept only
                    // if it is in range and its time is within TimeArray.Tolerance / 1440 of time;
                    // otherwise TimeIndex looks it up again. A negative time trusts the index and
                    // only clamps it at the top.
                    if (MathHelpers.IsBetween(timeIdx, 0, Times.Length - 1) == false ||
                        Math.Abs(Times[timeIdx] - time) > m_model.Manager.TimeArray.Tolerance / 1440)
                    {
                        timeIdx = TimeIndex(time, -1);
                    }
                }
                else if (timeIdx >= Times.Length)
                {
                    timeIdx = Times.Length - 1;
                }

                // The grid's stored Depth is used when there is no usable index, no time grid or
                // no OutputWS file, so the method still returns values before a run has produced
                // output.
                if (timeIdx < 0 || Times == null || IsOutputWSReady == false)
                {
                    var cell = m_model.Grid.Cells;
                    for (i = 0; i < count; i++)
                    {
                        var index = cellIdx == null ? i : cellIdx[i];
                        values[i] = cell[index].Depth;
                    }
                }
                else
                {
                    var output = OutputWS;
                    bool isOpened = output.IsOpened;
                    if (!isOpened)
                    {
                        output.Open(false);
                    }

                    // An index at or past the reader's SnapShots count returns null instead of
                    // grid values, after the reader's open state has been restored.
                    if (timeIdx < output.SnapShots)
                    {
                        float[][][] data = null;
                        if (cellIdx == null)
                        {
                            // The full read gives one row per cell, and the value is taken at
                            // [0][i][0]. The subset read returns a flat array already in cellIdx
                            // order, and that array replaces values.
                            data = output.ReadData(Parameters.H1P, timeIdx, null);
                            for (i = 0; i < count; i++)
                            {
                                values[i] = data[0][i][0];
                            }
                        }
                        else
                        {
                            values = output.ReadCellData(timeIdx, cellIdx);
                        }


                        if (isOpened == false)
                        {
                            output.Close();
                        }
                    }
                    else
                    {
                        if (isOpened == false)
                        {
                            output.Close();
                        }
                        return null;
                    }

                }

                // Ice is added only when the model has ice switched on, useIce is true and the
                // TICE parameter is an IceThickness.
                if(m_model.IsIceOn & useIce)
                {
                    var parameter = m_model.GetParameter(Parameters.TICE);
                    // tice is the same array as values, not a copy, so the current depths are
                    // handed to GetPlanViewIceValues as they are.
                    var tice = values;
                    if(parameter is IceThickness)
                    {
                        var data = ((IceThickness) parameter).GetPlanViewIceValues(time, timeIdx, 
                            new EVRALIX.EFDC.FieldData.FieldRequest()
                            {
                                ParameterId = parameter.ID
                            }, tice, cellIdx);
                        if (data != null)
                        {
                            for (i = 0; i < count; i++)
                            {
                                // NaN ice entries are skipped, so a cell without ice keeps its
                                // plain depth instead of turning into NaN.
                                if (!float.IsNaN(data[0][i]))
                                {
                                    values[i] += data[0][i];
                                }
                            }
                        }
                    }
                }

                return values;
            }
        }


        /// <summary>
        /// Get the bottom elevation at the given time of the high frequency output
        /// </summary>
        /// <param name="time">if time is -1, then time level of the array
        ///   otherwise using the time </param>
        /// <param name="timeIdx"> the index of the time array</param>
        /// <param name="isub"></param>
        /// <param name="nPts"> the total number of time stamps</param>
        /// <param name="iPt"> the point order of the station at analyzed</param>
        /// <param name="outputHF"> the high frequency output</param>
        /// <param name="cell"> the cell of the station</param>
        /// <returns></returns>
        public float GetBottomElevatioHF(double time, int timeIdx, int isub, int nPts, int iPt, 
            Output outputHF, Cell cell = null)
        {
            float values =0f;

            // An index of 0 or less takes the cell's grid BELV. cell must be non-null on every
            // path because cell.ID - 1 selects the grid entry.
            if (timeIdx <= 0)
            {
                values = m_model.Grid.Cells[cell.ID - 1].BELV;
            }
            else
            {
                // The file name is FileHF.HYD followed by isub + 1 padded to three digits, e.g.
                // isub 0 gives the prefix plus "001.OUT", under "#output" in the work path; unlike
                // GetFileNameHF, there is no fallback to the work path itself.
                string outFile = System.IO.Path.Combine(m_model.WorkPath,
                    "#output" + "\\" + $"{FileHF.HYD}{(isub + 1).ToString("000")}.OUT");
                if (System.IO.File.Exists(outFile) == false)
                {
                    return m_model.Grid.Cells[cell.ID-1].BELV;
                }
                // Without a reader from the caller, a new one is built for this call only and is
                // not handed back.
                if (outputHF == null)
                {
                    outputHF = new OutputHF_HYD(m_model, outFile);
                }

                bool isOpened = outputHF.IsOpened;
                if (!isOpened)
                {
                    // Opened with false here, whereas GetWaterDepthHF opens with true.
                    outputHF.Open(false);
                }

                float[][] data = null;
                data = outputHF.ReadDataHF(Parameters.BELV, timeIdx, nPts, iPt, cell);
                // Only the first value of the returned block is used.
                values = data[0][0];

                if (!isOpened)
                {
                    outputHF.Close();
                }
            }


            return values;
        }

        /// <summary>
        /// Get the depth of the water column  for given time and timeIdx if ready
        /// </summary>
        /// <param name="time">if time is -1, then time level of the array
        ///   otherwise using the time </param>
        /// <param name="timeIdx"> the index of the time array</param>
        /// <param name="isub"></param>
        /// <param name="nPts"> the total number of time stamps</param>
        /// <param name="iPt"> the point order of the station at analyzed</param>
        /// <param name="outputHF"> the high frequency output</param>
        /// <param name="cell"> the cell of the station</param>
        /// <returns></returns>
        public float GetWaterDepthHF(double time, int timeIdx, int isub, int nPts, int iPt, 
            Output outputHF, Cell cell = null)
        {
            float values =0f;

            // Same structure as GetBottomElevatioHF, but it uses the grid Depth and the H1P
            // parameter.
            if (timeIdx <= 0)
            {
                values = m_model.Grid.Cells[cell.ID - 1].Depth;
            }
            else
            {
                string outFile = System.IO.Path.Combine(m_model.WorkPath,
                    "#output" + "\\" + $"{FileHF.HYD}{(isub + 1).ToString("000")}.OUT");
                if (System.IO.File.Exists(outFile) == false)
                {
                    return m_model.Grid.Cells[cell.ID-1].Depth;
                }
                if (outputHF == null)
                {
                    outputHF = new OutputHF_HYD(m_model, outFile);
                }

                bool isOpened = outputHF.IsOpened;
                if (!isOpened)
                {
                    outputHF.Open(true);
                }

                float[][] data = null;
                data = outputHF.ReadDataHF(Parameters.H1P, timeIdx, nPts, iPt, cell);
                // A null read leaves the result at 0, not at the grid depth that the other
                // fallbacks in this method use.
                if (data != null)
                {
                    values = data[0][0];
                }

                if (!isOpened)
                {
                    outputHF.Close();
                }
            }


            return values;
        }
        /// <summary>
        /// get a depth time series for a set of cells
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="cellIdx"> if null then use all the water column cells</param>
        /// <returns> return [Npts][Ncells]</returns>
        public float[][] GetTSWaterDepth(int timeIdxBegin = -1, int timeIdxEnd = -1, int[] cellIdx = null)
        {
            // Returns null without a model or an OutputWS file; Times must also be loaded, because
            // the defaults below read its length.
            if (Model == null|| IsOutputWSReady == false)
            {
                return null;
            }
            // Negative bounds mean the whole grid, and an end past the grid is clamped. E.g. with
            // 10 entries, (-1, -1) reads indices 0 to 9, and (3, 20) reads 3 to 9, which is 7
            // rows.
            if (timeIdxBegin<0)
            {
                timeIdxBegin = 0;
            }

            if (timeIdxEnd<0)
            {
                timeIdxEnd = Times.Length - 1;
            }

            if (timeIdxEnd >= Times.Length)
            {
                timeIdxEnd = Times.Length - 1;
            }

            long npts = timeIdxEnd - timeIdxBegin + 1;
            var output = OutputWS;
            bool isOpened = output.IsOpened;
            if (!isOpened)
            {
                output.Open(false);
            }
            var count = cellIdx == null ? output.LC : cellIdx.Length;

            var values = new float[npts][];

            // The escape flag is cleared first so that an earlier cancel does not stop this load
            // at once. On cancel the loop stops and rows from i onward stay null while the array
            // keeps its full length; the changes to npts and timeIdxEnd stay local.
            Utilities.isEscape = false;
            for (int i = 0; i < npts; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    npts = i;
                    timeIdxEnd = i + timeIdxBegin - 1;
                    break;
                }
                // Row i holds index timeIdxBegin + i, read through the reader's ReadCellData for
                // the given cells.
                values[i] = output.ReadCellData(timeIdxBegin + i, cellIdx);

            }

            if (!isOpened)
            {
                output.Close();
            }

            return values;
        }

        /// <summary>
        /// Get the bottom elevation for given time and timeIdx, from the output when the bed
        /// changes in time, otherwise from the grid
        /// </summary>
        /// <param name="time">if time is -1, then time level of the array
        ///   otherwise using the time </param>
        /// <param name="timeIdx"> the index of the time array</param>
        /// <param name="cellIdx"> if the array is null use all cells</param>
        /// <param name="force"> read from input as no output reading was prepared</param>
        /// <returns></returns>
        public float[] GetBottomElevation(double time, int timeIdx, int[] cellIdx = null, bool force = false)
        {
            // Values come from OutputWC only when its flag is set, the reader exists, the resolved
            // index is above 0, and the bed can change through HasSediment or a positive
            // Bathymetric time-varying setting. Every other case copies Grid.Cells[].BELV, so
            // index 0 always gives grid values.
            float[] values = null;
            int index;

            var count = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            string extents = RenderTiming.Enabled ? $"LC={count} timeIdx={timeIdx}" : null;
            using (RenderTiming.Begin(nameof(Output) + ".BottomElevation", extents))
            {
                values = new float[count];
                try
                {
                    if (IsOutputWCReady)
                    {
                        var output = OutputWC;
                        if (output != null)
                        {
                            bool isOpened = output.IsOpened;
                            if (!isOpened)
                            {
                                output.Open(false);
                            }

                            if (time >= 0)
                            {
                                // With a time of 0 or more, the reader's own TimeIndex resolves
                                // the index, using timeIdx as a hint.
                                timeIdx = output.TimeIndex(time, timeIdx);
                            }

                            if (timeIdx > 0 && (output.HasSediment ||
                                m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric > 0))
                            {
                                float[][][] data = null;
                                if (cellIdx == null)
                                {
                                    // A null cellIdx asks ReadData for all cells, while a list
                                    // uses ReadCellData; both are read at [0][i][0].
                                    data = output.ReadData(Parameters.BELV, timeIdx, cellIdx);
                                }
                                else
                                {
                                    data = output.ReadCellData(Parameters.BELV, timeIdx, cellIdx);
                                }

                                // A null read falls back to grid BELV for the requested cells.
                                if (data != null)
                                {
                                    var countRead = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                                    values = new float[countRead];
                                    for (int i = 0; i < countRead; i++)
                                    {
                                        values[i] = data[0][i][0];
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < count; i++)
                                    {
                                        index = cellIdx == null ? i : cellIdx[i];
                                        values[i] = m_model.Grid.Cells[index].BELV;
                                    }
                                }

                                if (!isOpened)
                                {
                                    output.Close();
                                }
                                // Returns here after closing, so the grid copy below is skipped.
                                return values;
                            }

                            if (!isOpened)
                            {
                                output.Close();
                            }
                        }
                    }

                    // Reached when no output applies; values already has count entries.
                    for (int i = 0; i < count; i++)
                    {
                        index = cellIdx == null ? i : cellIdx[i];
                        values[i] = m_model.Grid.Cells[index].BELV;
                    }
                    return values;
                }
                catch (Exception ex)
                {
                    // Errors are logged and null is returned, so callers must handle null as well
                    // as values.
                    LimitedLogger.Log(Constants.ErrorPrefix + "Failed to get bottom elevation. " + ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// get bottom elevation time series, data are adjusted to scale ZSCALE and
        /// shift ZELV
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="cellIdx"> if null then use all the water column cells</param>
        /// <returns>return [Ncells][Npts, 1]</returns>
        public float[][][] GetTSBottom(int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx = null)
        {
            // Returns [cell][time][0]. When the user cancels, timeIdxEnd is set through ref to the
            // last index actually loaded, e.g. begin 5 with a cancel at i = 3 gives 7; the
            // remaining slots keep whatever Resize3D put there.
            float[][][] values = null;
            try
            {
                if (IsOutputWCReady)
                {
                    var output = OutputWC;
                    var isOpened = output.IsOpened;
                    if (!isOpened)
                    {
                        output.Open(false);
                    }

                    var count = cellIdx == null ? output.LC : cellIdx.Length;
                    var npts = timeIdxEnd - timeIdxBegin + 1;
                    // Resize3D sizes values as count by npts by 1 before the loop writes into it.
                    ArrayResize.Resize3D(ref values, count, npts, 1);
                    float[][][] data = null;
                    Utilities.isEscape = false;
                    for (int i = 0; i < npts; i++)
                    {
                        var time = timeIdxBegin + i;
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                        {
                            npts = i;
                            timeIdxEnd = time - 1;
                            break;
                        }

                        // Without sediment in OutputWC, the bed is taken from grid BELV, so every
                        // time step repeats the same values.
                        if (output.HasSediment)
                        {
                            data = output.ReadCellData(Parameters.BELV, time, cellIdx);
                        }

                        for (int j = 0; j < count; j++)
                        {
                            if (output.HasSediment)
                            {
                                values[j][i][0] = data[0][j][0];
                            }
                            else
                            {
                                var jj = cellIdx == null ? j : cellIdx[j];
                                values[j][i][0] = m_model.Grid.Cells[jj].BELV;
                            }
                        }
                    }


                    if (!isOpened)
                    {
                        output.Close();
                    }
                }
                else
                {
                    // Without OutputWC, every time step holds grid BELV and no cancel check runs.
                    var count = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                    var npts = timeIdxEnd - timeIdxBegin + 1;
                    ArrayResize.Resize3D(ref values, count, npts, 1);
                    for (int i = 0; i < npts; i++)
                    {
                        var time = timeIdxBegin + i;

                        for (int j = 0; j < count; j++)
                        {
                            var jj = cellIdx == null ? j : cellIdx[j];
                            values[j][i][0] = m_model.Grid.Cells[jj].BELV;
                        }
                    }
                }

                return values;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to get depth time series. " + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// get bottom elevation time series, data are adjusted to scale ZSCALE and
        /// shift ZELV
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="cellIdx"> if null then use all the water column cells</param>
        /// <returns>return [Npts][Ncells]</returns>
        public float[][] GetTSBottom(int timeIdxBegin, int timeIdxEnd, int[] cellIdx = null)
        {
            // Reads the same way as the ref overload but is shaped [time][cell] by Resize2D.
            // timeIdxEnd is passed by value, so a cancel stops the loop without telling the caller
            // how far it got.
            float[][] values = null;
            try
            {
                if (IsOutputWCReady)
                {
                    var output = OutputWC;
                    var isOpened = output.IsOpened;
                    if (!isOpened)
                    {
                        output.Open(false);
                    }

                    var count = cellIdx == null ? output.LC : cellIdx.Length;
                    var npts = timeIdxEnd - timeIdxBegin + 1;
                    ArrayResize.Resize2D(ref values, npts, count);
                    float[][][] data = null;
                    Utilities.isEscape = false;

                    for (int i = 0; i < npts; i++)
                    {
                        var time = timeIdxBegin + i;
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                        {
                            npts = i;
                            timeIdxEnd = time - 1;
                            break;
                        }

                        if (output.HasSediment)
                        {
                            data = output.ReadCellData(Parameters.BELV, time, cellIdx);
                        }

                        for (int j = 0; j < count; j++)
                        {
                            if (output.HasSediment)
                            {
                                values[i][j] = data[0][j][0];
                            }
                            else
                            {
                                var jj = cellIdx == null ? j : cellIdx[j];
                                values[i][j] = m_model.Grid.Cells[jj].BELV;
                            }
                        }

                    }

                    if (!isOpened)
                    {
                        output.Close();
                    }
                }
                else
                {
                    // Grid-only path with no cancel check; each row repeats Grid.Cells[].BELV for
                    // the listed cells.
                    var count = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                    var npts = timeIdxEnd - timeIdxBegin + 1;
                    ArrayResize.Resize2D(ref values, npts, count);

                    for (int i = 0; i < npts; i++)
                    {
                        var time = timeIdxBegin + i;

                        for (int j = 0; j < count; j++)
                        {
                            var jj = cellIdx == null ? j : cellIdx[j];
                            values[i][j] = m_model.Grid.Cells[jj].BELV;
                        }
                    }
                }
        
                return values;
            }
            catch (Exception ex)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to get depth time series. " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gets water elevation.
        /// </summary>
        ///  <param name="time">if time is -1, then time level of the array
        ///   otherwise using the time </param>
        /// <param name="timeIdx"> the index of the time array</param>
        /// <param name="force"> read from input as no output reading was prepared</param>
        /// <param name="useIce"> plus the ice thickness if exists otherwise won't</param>
        /// <returns></returns>
        public float[] GetWaterElevation(double time, int timeIdx, bool force = false, bool useIce = false)
        {
            // Both reads cover every cell because cellIdx is null, and force is passed along.
            // Elevation is bottom plus depth where depth exceeds Model.HOFF, else NaN; e.g. with
            // HOFF 0.05, depth 2.0 and bottom 10.0 give 12.0, while depth 0.01 gives NaN.
            var values = GetWaterDepth(time, timeIdx, null, force, useIce);
            var botValues = GetBottomElevation(time, timeIdx, null, force);
            var val = new float[this.Model.Grid.LC];
            // If either read returned null, every entry is NaN rather than a partial result.
            if (values == null || botValues == null)
            {
                for (int i = 0; i < this.Model.Grid.LC; i++)
                {
                    val[i] = float.NaN;
                }
               
            }
            else
            {
                for (int i = 0; i < this.Model.Grid.LC; i++)
                {
                    val[i] = (values[i] > this.Model.HOFF) ? botValues[i] + values[i] : float.NaN;
                }
            }



            return val;
        }

        /// <summary>
        /// get a water surface elevation time series for a set of cells
        /// </summary>
        /// <param name="timeIdxBegin"></param>
        /// <param name="timeIdxEnd"></param>
        /// <param name="cellIdx"> if null then use all the water column cells</param>
        /// <returns> return [Npts][Ncells]</returns>
        public float[][] GetTSWaterElevation(int timeIdxBegin = -1, int timeIdxEnd = -1, int[] cellIdx = null)
        {
            // Uses the same bound handling as GetTSWaterDepth.
            if (Model == null || IsOutputWSReady == false)
            {
                return null;
            }
            if (timeIdxBegin < 0)
            {
                timeIdxBegin = 0;
            }

            if (timeIdxEnd < 0)
            {
                timeIdxEnd = Times.Length - 1;
            }

            if (timeIdxEnd >= Times.Length)
            {
                timeIdxEnd = Times.Length - 1;
            }

            long npts = timeIdxEnd - timeIdxBegin + 1;
            // OutputWS is opened once here so that each per-step GetWaterDepth call finds it open
            // and does not open and close it again; it is closed at the end only if this method
            // opened it.
            var output = OutputWS;
            bool isOpened = output.IsOpened;
            if (!isOpened)
            {
                output.Open(false);
            }

            // OutputWC gets the same treatment, but only when its flag is set, so the per-step
            // GetBottomElevation calls reuse the open reader.
            var output01 = OutputWC;
            bool isOpened1 = false;
            if (IsOutputWCReady)
            {
                isOpened1 = output01.IsOpened;
            }
            if (!isOpened1 && IsOutputWCReady)
            {
                output01.Open(false);
            }

            var count = cellIdx == null ? output.LC : cellIdx.Length;

            var values = new float[npts][];
            //first get water depth
            float[] watervalues;
            //then get bottom values
            float[] botValues;

            var index = 0;
            Utilities.isEscape = false;
            for (int i = 0; i < npts; i++)
            {
                index = timeIdxBegin + i;
                // Cancelling leaves rows from i onward null.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    npts = i;
                    timeIdxEnd = index - 1;
                    break;
                }
                // Passing Times[index] together with index lets the tolerance check in
                // GetWaterDepth keep the index without a search.
                watervalues = GetWaterDepth(Times[index], index, cellIdx);
                botValues = GetBottomElevation(Times[index], index, cellIdx);
                values[i] = new float[count];
                for (int j = 0; j < count; j++)
                {
                    // Same rule as GetWaterElevation: NaN where depth is not above Model.HOFF.
                    values[i][j] = watervalues[j] > this.Model.HOFF ? botValues[j] + watervalues[j] : float.NaN;
                }

            }

            if (!isOpened)
            {
                output.Close();
            }

            if(!isOpened1 && IsOutputWCReady)
            {
                output01.Close();
            }

            return values;
        }


        public float[][][] ReadWaterColumn(Parameters parameter, int timeIdx, int[] cellRead = null)
        {
            // Returns null without OutputWC, and also for SurfaceCobleLayer, which is never read
            // here; the reader is left open or closed as it was.
            if (IsOutputWCReady == false)
            {
                return null;
            }
            var output = OutputWC;
            bool isOpened = output.IsOpened;
            if (!isOpened)
            {
                output.Open(false);
            }

            float[][][] data = null;
            if (parameter !=Parameters.SurfaceCobleLayer)
            {
                data = output.ReadData(parameter, timeIdx, cellRead);
            }

            if (!isOpened)
            {
                output.Close();
            }

            return data;
           
        }
        public float[][][] ReadSedZLJ(Parameters parameter, double timeValue, int timeIdx, int[] cellRead = null)
        {
            // Null without the OutputBedZLJ file.
            if (IsOutputSedZLJReady == false)
            {
                return null;
            }
            var output = OutputBedZLJ;
            // update time idx first as the time snapshot might have irregular spacing in number
            timeIdx = output.GetTimeIdx(timeValue,timeIdx);
            bool isOpened = output.IsOpened;
            if (!isOpened)
            {
                output.Open(false);
            }
            // update time idx again as the time snapshot might be updated when the file is open;
            timeIdx = output.GetTimeIdx(timeValue,timeIdx);

            var data = output.ReadData(parameter, timeIdx, cellRead);

            if (!isOpened)
            {
                output.Close();
            }

            return data;

        }

        /// <summary>
        /// get times from output with the given parameters
        /// </summary>
        /// <param name="output"></param>
        /// <param name="forced"> true then it forces to read the time from output to file again  force write</param>
        /// <returns></returns>
        public double[] GetTimes(Output output, bool forced = false)
        {
            // A null reader gives null. Times are re-read only when the reader has none cached or
            // forced is set, and the value returned is the reader's Times property, not the local
            // times.
            if (output == null)
            {
                return null;
            }
            if (output.Times == null | forced)
            {
                bool isOpened = output.IsOpened;
                if (!isOpened)
                {
                    output.Open(false);
                }

                var times = output.ReadTimes(forced);
                if (!isOpened)
                {
                    output.Close();
                }
            }

            return output.Times;
        }
        public void UpdateDiagenesisIC(double time, int timeIdx)
        {
            // Copies OutputSD values at one time into Model.WQModule.SubModules.SD.SD at
            // [slot][cell][0]. The three-component parameters SD_C1, SD_C4, SD_C7, SD_P1, SD_P2
            // and SD_P3 fill slots 0–2, 3–5, 6–8, 9–11, 12–14 and 15–17, and SD_N1 to SD_N21 each
            // fill one slot, 18 to 38. Nothing is done when the flag is clear.
            if (!IsOutputSDReady)
            {
                return;
            }
            var output = OutputSD;
            if (time>=0)
            {
                // A time of 0 or more is resolved by the reader; a missing reader gives -1, which
                // is then raised to index 0.
                timeIdx = output == null? -1 : output.TimeIndex(time, timeIdx);
            }

            if (timeIdx<0)
            {
                timeIdx = 0;
            }
            try
            {
                // The reader is opened unconditionally and closed at the end, so one that was
                // already open is left closed afterwards.
                output.Open(false);
                float[][][] values = null;
                var lc = Model.Grid.LC;
                var tmp = Model.WQModule.SubModules.SD.SD;
                values = output.ReadData(Parameters.SD_C1, timeIdx, null);
                // The null test sits inside the loop, so a null read skips all three components
                // and leaves those slots with their previous values.
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[i][j][0] = values[i][j][0];
                        }
                    }
                }

                values = output.ReadData(Parameters.SD_C4, timeIdx, null);
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[3 + i][j][0] = values[i][j][0];
                        }
                    }
                }
                values = output.ReadData(Parameters.SD_C7, timeIdx, null);
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[6 + i][j][0] = values[i][j][0];
                        }
                    }
                }

                values = output.ReadData(Parameters.SD_P1, timeIdx, null);
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[9 + i][j][0] = values[i][j][0];
                        }
                    }
                }
                values = output.ReadData(Parameters.SD_P2, timeIdx, null);
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[12 + i][j][0] = values[i][j][0];
                        }
                    }
                }

                values = output.ReadData(Parameters.SD_P3, timeIdx, null);
                for (int i = 0; i < 3; i++)
                {
                    if (values != null)
                    {
                        for (int j = 0; j < lc; j++)
                        {
                            tmp[15 + i][j][0] = values[i][j][0];
                        }
                    }
                }

                // From here on each parameter has one component, copied from values[0] into the
                // next slot.
                values = output.ReadData(Parameters.SD_N1, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[18][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N2, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[19][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N3, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[20][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N4, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[21][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N5, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[22][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N6, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[23][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N7, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[24][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N8, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[25][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N9, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[26][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N10, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[27][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N11, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[28][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N12, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[29][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N13, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[30][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N14, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[31][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N15, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[32][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N16, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[33][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N17, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[34][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N18, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[35][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N19, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[36][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N20, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[37][j][0] = values[0][j][0];
                    }
                }

                values = output.ReadData(Parameters.SD_N21, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        tmp[38][j][0] = values[0][j][0];
                    }
                }

                // Closed on success; the catch below also closes, so a read error ends the update
                // quietly and keeps the slots already copied.
                output.Close();

            }
  
            catch (Exception err)
            {
                output.Close();
                string msg = err.Message;
            }

        }

        public void UpdateRPEMIC(double time, int timeIdx)
        {
            // Copies four OutputRPEM parameters at one time into RP_Root, RP_Shoot, RP_Epiphyte
            // and RP_Detritus per cell, taking [0][cell][0]; a null read leaves that array as it
            // was. Index resolution and the open and close pattern match UpdateDiagenesisIC.
            if (!IsOutputRPEMReady)
            {
                return;
            }
            var output = OutputRPEM;
            if (time >= 0)
            {
                timeIdx = output == null ? -1 : output.TimeIndex(time, timeIdx);
            }

            if (timeIdx < 0)
            {
                timeIdx = 0;
            }

            try
            {
                output.Open(false);
                float[][][] values = null;
                var lc = Model.Grid.LC;
                values = output.ReadData(Parameters.RP_ROOT, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        Model.WQModule.SubModules.RPEM.RP_Root[j] = values[0][j][0];
                    }
                }
                values = output.ReadData(Parameters.RP_SHOOT, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        Model.WQModule.SubModules.RPEM.RP_Shoot[j] = values[0][j][0];
                    }
                }
                values = output.ReadData(Parameters.RP_EPIPHYTES, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        Model.WQModule.SubModules.RPEM.RP_Epiphyte[j] = values[0][j][0];
                    }
                }
                values = output.ReadData(Parameters.RP_DETRITUS, timeIdx, null);
                if (values != null)
                {
                    for (int j = 0; j < lc; j++)
                    {
                        Model.WQModule.SubModules.RPEM.RP_Detritus[j] = values[0][j][0];
                    }
                }

                output.Close();

            }

            catch (Exception err)
            {
                // Errors close the reader and are swallowed.
                output.Close();
                string msg = err.Message;
            }

        }

        /// <summary>
        /// The date of the executable EFDC+ ran, read from the output files. Null when the
        /// output has not been loaded, or when the banner cannot be found in it.
        /// </summary>
        public DateTime? EfdcVersion { get; private set; }

        /// <summary>
        /// Path of the executable EFDC+ ran, read from the output files.
        /// </summary>
        public string EfdcExecutable { get; private set; }

        /// <summary>
        /// Find the "EFDC+ ....  Version: yyyy-mm-dd" banner EFDC+ prints at the start of a run.
        /// TIME.LOG and WQ3DNC.LOG are written at the very beginning of the run, so this is
        /// available while a model is running as well as after it has finished.
        /// </summary>
        private static (DateTime? version, string executable) ReadEfdcBanner(string outputFolder)
        {
            // Scans a fixed list of log files and then the per-process logs matching
            // "EFDC_out_proc*.log". It returns the date and executable path from the first
            // matching line within the first 40 lines of any of them.
            try
            {
                // A missing folder gives (null, null), the same result as a banner that is not
                // found.
                if (!System.IO.Directory.Exists(outputFolder))
                {
                    return (null, null);
                }
                var candidates = new List<string>();
                // Order matters: the first file holding a banner wins, so the fixed logs are
                // checked before the per-process ones.
                foreach (var file in new[] { "TIME.LOG", "WQ3DNC.LOG", "EFDCLOG.OUT" })
                {
                    var path = System.IO.Path.Combine(outputFolder, file);
                    if (System.IO.File.Exists(path))
                    {
                        candidates.Add(path);
                    }
                }
                // parallel runs write per-subdomain logs
                candidates.AddRange(System.IO.Directory.GetFiles(outputFolder, "EFDC_out_proc*.log"));

                foreach (var path in candidates)
                {
                    // using var closes each file when its loop iteration ends, including on the
                    // early return.
                    using var reader = new System.IO.StreamReader(path);
                    // the banner is within the first lines
                    for (int lineIdx = 0; lineIdx < 40; lineIdx++)
                    {
                        var line = reader.ReadLine();
                        // A file shorter than 40 lines ends the scan at its last line.
                        if (line == null)
                        {
                            break;
                        }
                        // The capture is a yyyy-mm-dd date after "Version:" on a line that also
                        // holds the solver's marker. It is parsed with the invariant culture, and
                        // a failed parse moves on to the next line.
                        var match = System.Text.RegularExpressions.Regex.Match(line, @"EFDC\+.*Version:\s*(\d{4}-\d{2}-\d{2})");
                        if (match.Success && DateTime.TryParse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture, 
                                System.Globalization.DateTimeStyles.None, out var version))
                        {
                            // The executable path is the text between "Filename:" and ", Version:"
                            // on the same line, with surrounding spaces trimmed. It is null when
                            // absent, while the date is still returned.
                            var exeMatch = System.Text.RegularExpressions.Regex.Match(line, @"Filename:\s*(.+?)\s*,\s*Version:");
                            return (version, exeMatch.Success ? exeMatch.Groups[1].Value : null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O error is logged and falls through to (null, null).
                LimitedLogger.Log(Constants.ErrorPrefix + "Could not read the EFDC+ version from the output files. " + ex.Message);
            }

            return (null, null);
        }

        /// <summary>
        /// Get all outputs for the model if they exist
        /// </summary>
        public void CheckOutput(EVRALIX.Common.IODiagnostic diag = null)
        {
            // Without a work path nothing is checked and all state stays as it was.
            if (Model.WorkPath == null)
            {
                return;
            }
            // EFDC+ saves the output files in an "#output" folder; older runs wrote them
            // to the working path itself.
            var outputPath = "#output" + "\\";

            // test wether the working path has "#output" folder
            var outFileTest = System.IO.Path.Combine(Model.WorkPath, "#output" + "\\" + FileOut.Out_WS);
            // Whether the OutputWS file exists under "#output" decides the folder for every output
            // kind and for the log scan; if it is missing there, the work path itself is used.
            IsOutputWSReady = System.IO.File.Exists(outFileTest);
            if (IsOutputWSReady == false)
            {
                outputPath = "";
            }


            var outFile = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_WS);
            var outFileVel = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_VEL);
            var outFileWC = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_WC);
            var outFileWQ = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_WQ);
            var outFileBC = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_BC);
            var outFileBed = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_BED);
            var outFileSD = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_SD);
            var outFileRPEM = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_RPEM);
            var outFileSedZLJ = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_SEDZLJ);
            var outFileWCRST = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_WQWCRST);
            var outFileSHF = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_SHF);
            var outFileDrifter = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_DRIFTER);
            var outFileArray = System.IO.Path.Combine(Model.WorkPath, outputPath + FileOut.Out_ARRAYS);
            // The flags are recomputed in the chosen folder, so OutputWS is tested again there.
            IsOutputWSReady = System.IO.File.Exists(outFile);
            IsOutputVelReady = System.IO.File.Exists(outFileVel);
            IsOutputWCReady = System.IO.File.Exists(outFileWC);
            IsOutputWQReady = System.IO.File.Exists(outFileWQ);
            IsOutputBcReady = System.IO.File.Exists(outFileBC);
            IsOutputBedReady = System.IO.File.Exists(outFileBed);
            IsOutputSDReady = System.IO.File.Exists(outFileSD);
            IsOutputRPEMReady = System.IO.File.Exists(outFileRPEM);
            IsOutputSedZLJReady = System.IO.File.Exists(outFileSedZLJ);
            IsOutputWQWCRSTReady = System.IO.File.Exists(outFileWCRST);
            
            IsOutputSHFReady = System.IO.File.Exists(outFileSHF);
            IsOutputDrifterReady = System.IO.File.Exists(outFileDrifter);
            IsOutputArrayReady = System.IO.File.Exists(outFileArray);
            if (IsOutputWSReady)
            {
                OutputWS = new OutputWS(Model, outFile);
                // Scanned with Open(true). Times is read, forced, only when the reader reports
                // that it has been scanned, and the reader is closed afterwards like every reader
                // created here.
                OutputWS.Open(true);
                if (OutputWS.IsScanned)
                {
                    Times = OutputWS.ReadTimes(true);
                }
                OutputWS.Close();

                // Without times both bounds drop to 0; otherwise they are narrowed into
                // [TimeBegin, TimeEnd] and never widened.
                if (Times == null)
                {
                    m_begin = 0;
                    m_end = 0;
                }
                else
                {
                    var timeBegin = TimeBegin;
                    var timeEnd = TimeEnd;
                    if (m_begin < timeBegin)
                    {
                        m_begin = timeBegin;
                    }

                    if (m_end > timeEnd)
                    {
                        m_end = timeEnd;
                    }
                }
            }

            // Each other reader is created and scanned once with Open(true) then Close, so later
            // reads find it closed and open it themselves.
            if (IsOutputVelReady)
            {
                OutputVel = new OutputVel(Model, outFileVel);
                OutputVel.Open(true);
                OutputVel.Close();
            }

            if (IsOutputWCReady)
            {
                OutputWC = new OutputWC(Model, outFileWC);
                OutputWC.Open(true);
                OutputWC.Close();
            }

            if (IsOutputWQReady)
            {
                OutputWQ = new OutputWQ(Model, outFileWQ);
                OutputWQ.Open(true);
                OutputWQ.Close();
            }
            if (IsOutputSHFReady)
            {
                OutputSHF = new OutputSHF(Model, outFileSHF);
                OutputSHF.Open(true);
                OutputSHF.Close();
            }
            if (IsOutputBcReady)
            {
                OutputBC = new OutputBC(Model, outFileBC);
                OutputBC.Open(true);
                OutputBC.Close();
            }

            (EfdcVersion, EfdcExecutable) = ReadEfdcBanner(System.IO.Path.Combine(Model.WorkPath, outputPath));

            if (IsOutputBedReady)
            {
                OutputBedORG = new OutputBedOrg(Model, outFileBed);
                OutputBedORG.Open(true);
                OutputBedORG.Close();
            }
            if (IsOutputSDReady)
            {
                OutputSD = new OutputSD(Model, outFileSD);
                OutputSD.Open(true);
                OutputSD.Close();
            }

            if (IsOutputRPEMReady)
            {
                OutputRPEM = new OutputRPEM(this.Model, outFileRPEM);
                OutputRPEM.Open(true);
                OutputRPEM.Close();
            }

            if (IsOutputSedZLJReady)
            {
                OutputBedZLJ = new OutputBedZLJ(this.Model, outFileSedZLJ);
                OutputBedZLJ.Open(true);
                OutputBedZLJ.Close();
            }


            if (IsOutputDrifterReady)
            {
                OutputLPT = new OutputLPT(Model, outFileDrifter);
                OutputLPT.Open(true);
                OutputLPT.Close();
            }

            if (IsOutputArrayReady)
            {
                OutputArray = new OutputArray(Model, outFileArray);
                OutputArray.Open(true);
                OutputArray.Close();
            }

            // The HF lists are rebuilt on each call from the subset count in the model's input.
            CheckOutputHF(this.Model);
        }

        public string GetFileNameHF(Model model, int isub, string prefixNameHF)
        {
            // Prefers the "#output" folder and falls back to the work path; the fallback name is
            // returned even when that file does not exist either. E.g. isub 2 with prefix P gives
            // "P003.OUT".
            string filename = System.IO.Path.Combine(model.WorkPath,
                "#output" + "\\" + $"{prefixNameHF}{(isub + 1).ToString("000")}.OUT");
            if (!System.IO.File.Exists(filename))
            {
                filename = System.IO.Path.Combine(model.WorkPath, $"{prefixNameHF}{(isub + 1).ToString("000")}.OUT");
            }
            return filename;
        }

        public bool IsOutputHFReady(Model model, int isub, string prefixNameHF, out string filename)
        {
            // filename is "" only when the work path is null; otherwise it holds the GetFileNameHF
            // result even when false is returned.
            filename = "";
            if (model.WorkPath == null)
            {
                return false;
            }
            filename = GetFileNameHF(model, isub, prefixNameHF);
            if (!System.IO.File.Exists(filename))
            {
                return false;

            }
            return true;
        }
        public void CheckOutputHF(Model model)
        {
            // Replaces all three lists, then tests the HYD, WC and WQ prefixes independently for
            // each subset index.
            OutputHFHYDs = new List<OutputHF_HYD>();
            OutputHFWCs = new List<OutputHF_WC>();
            OutputHFWQs = new List<OutputHF_WQ>();

            var count = model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Count;
            string filename;
            
            for (int isub = 0; isub < count; isub++)
            {
                if (IsOutputHFReady(model, isub, FileHF.HYD, out filename))
                {
                    OutputHFHYDs.Add(new OutputHF_HYD(model, filename));
                }

                if (IsOutputHFReady(model, isub, FileHF.WC, out filename))
                {
                    OutputHFWCs.Add(new OutputHF_WC(model, filename));
                }

                if (IsOutputHFReady(model, isub, FileHF.WQ, out filename))
                {
                    OutputHFWQs.Add(new OutputHF_WQ(model, filename));
                }
            }

        }

        public void GetOutputHF(Model model, Station stn)
        {
            // Does nothing when the station has no Parameter or is already loaded.
            if (stn.Parameter == null)
            {
                return;
            }
            if (!stn.IsModelLoaded)
            {
                stn.GetCellIdx(model);
                // CellIdx[0] + 1 is passed to Grid.Cell, and GetLocationHF then sets isub for that
                // cell.
                var cell = model.Grid.Cell(stn.CellIdx[0]+1);
                int isub = 0; 
                int iPt = Parameter.Parameter.GetLocationHF(cell, model,out isub);
            
                var filename = stn.Parameter.GetFileNameHF(isub);

                // isub must be a valid index into OutputHFHYDs. The reader matching the
                // parameter's prefix becomes OutputHF, and the HYD reader is also attached as
                // OutputHydHF for WC and WQ stations.
                if (MathHelpers.IsBetween(isub,0, OutputHFHYDs.Count-1))
                {
                    if (stn.Parameter.PrefixNameHF == FileHF.HYD
                        && isub < OutputHFHYDs.Count)
                    {
                        stn.OutputHF = OutputHFHYDs[isub];
                        stn.OutputHydHF = OutputHFHYDs[isub];
                    }


                    if (stn.Parameter.PrefixNameHF == FileHF.WC 
                        && isub < OutputHFWCs.Count)
                    {
                        stn.OutputHF = OutputHFWCs[isub];
                        stn.OutputHydHF = OutputHFHYDs[isub];
                    }

                    if (stn.Parameter.PrefixNameHF == FileHF.WQ
                        && isub < OutputHFWQs.Count)
                    {
                        stn.OutputHF = OutputHFWQs[isub];
                        stn.OutputHydHF = OutputHFHYDs[isub];
                    }
                }
            }
        }
    }
}
