/*
 * Serves suspended-sediment concentrations (total, cohesive SED classes and non-cohesive SND
 * classes) and a family of light and bed parameters derived from them, each as class × cell ×
 * layer arrays. At time index zero or below, or when no output reader is set, sediment values come
 * from the sediment module's initial-condition array, in which the NSED cohesive classes come
 * before the non-cohesive ones. Otherwise they are read from the water-column output, and the
 * cohesive and non-cohesive parts are merged in that same order. SetOutputArray rewrites the
 * shared class count m_NC, which later calls then see. The time-series and high-frequency readers
 * open files only when they are closed and close only what they opened. The extinction and Secchi
 * parameters call back into the TSS parameter and the water-quality parameter at the same time
 * index.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.FileHelpers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Interpolation;
using EVRALIX.Common.UnitConversion;

using EVRALIX.EFDC.Colors;
using EVRALIX.EFDC.Layers;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Various classes for In water constituent parameters
    /// </summary>
    public class SuspendedSediment : Parameter 
    {
        #region Constructors and Inits

        /// <summary>
        /// Sets up the total-suspended-sediment defaults: m_NC is seeded from NSXD and m_NK from
        /// the grid's KC, the same concentration unit is used for both unit slots, and values are
        /// read from the water-column output. The "HFRE_WC_" prefix makes GetValuesHF create an
        /// OutputHF_WC reader when none is passed in.
        /// </summary>
        public SuspendedSediment(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Total Suspended Sediments";
            Desc = "Total Suspended Sediments";
            Abbr = "TSS";
            Group = Group.WaterColumn;
            m_editable = true;
            m_NC = m_model.NSXD;
            m_NK = model.Grid.KC;
            m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            m_out = model.Results.OutputWC;
            m_prefixNameHF = "HFRE_WC_";
            m_ValidMin = 0;

            m_3D = View3DType.VolumeWC;
        }

        /// <summary>
        /// Shortcut that builds the total parameter; the subclasses use the two-argument form to
        /// pass SED or SND instead.
        /// </summary>
        public SuspendedSediment(Model model) : this(model, Parameters.TSS)
        {
        }

        #endregion

        /// <summary>
        /// Concatenates the SED classes and then the SND classes read for one time index into a
        /// single class array, and a null part adds no entries. Example: 2 SED and 3 SND classes
        /// give 5 entries, indices 0–1 from SED and 2–4 from SND. The entries are the same inner
        /// arrays that were read, not copies.
        /// </summary>
        public float[][][] ReadAQModel(int timeIdx, int[] cellIdx)
        {
            float[][][] v1 = m_out.ReadData(Parameters.SED, timeIdx, cellIdx);
            float[][][] v2 = m_out.ReadData(Parameters.SND, timeIdx, cellIdx);
            // The length is the sum of the two class counts, so the fill loops below never run
            // past the end.
            int length = (v1 == null ? 0 : v1.Length) + (v2 == null ? 0 : v2.Length);
            float[][][] result = new float[length][][];
            int i = 0;
            if (v1 != null)
                for (int j = 0; j < v1.Length; ++j) 
                    result[i++] = v1[j];
            if (v2 != null)
                for (int j = 0; j < v2.Length; ++j)
                    result[i++] = v2[j];
            return result;
        }
        #region Property Value Interface
        /// <summary>
        /// With no index list this returns the module's own IC array, so a caller that writes into
        /// it changes the model. With an index list it builds class × selected cell × layer, and
        /// each cell row refers to the matching IC row rather than copying it.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            if (cellIdx == null)
                return m_model.SedimentModule.IC;

            float[][][] result = new float[1][][];
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Allocates m_NC classes by LC cells by m_NK layers. Classes past IC.Length keep these
            // allocated rows, because the loop stops at the shorter of the two counts.
            ArrayResize.Resize3D(ref result, m_NC, LC, m_NK);
            for (int i = 0; i < m_NC && i < m_model.SedimentModule.IC.Length; ++i)
            {
                for (int j = 0; j < LC; ++j)
                {
                    int idx1 = cellIdx == null ? j : cellIdx[j];
                    // Assigns a reference to the IC row, so later edits to this layer array also
                    // change the module's initial conditions.
                    result[i][j] = m_model.SedimentModule.IC[i][idx1];
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the module's whole IC array with the caller's array; the class, cell and layer
        /// sizes are not checked.
        /// </summary>
        public override void SetIC(float[][][] values) => m_model.SedimentModule.IC = values;

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            // The index order is class, then cell, then layer, which matches the IC layout used by
            // GetIC.
            m_model.SedimentModule.IC[clsIdx][cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// For time index zero or below, or with no output reader, this returns the initial
        /// conditions, which for a null index list is the live IC array. Otherwise it reads SED
        /// only when cohesive sediment is on and SND only when non-cohesive sediment is on, lets
        /// SetOutputArray fix the class count, and places the cohesive classes first and the
        /// non-cohesive classes after them.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] results = null;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (timeIdx <= 0 || m_out == null)
            {
                ArrayResize.Resize3D(ref results, m_NC, LC, m_NK);
                // Whatever Resize3D allocated is replaced here by the initial-condition array.
                results = GetIC(cellIdx);
            }
            else if (timeIdx > 0)
            {
                float[][][] vSed = null;
                float[][][] vSnd = null;
                if (m_model.IsCohesiveOn)
                    vSed = m_out.ReadData(Parameters.SED, timeIdx, cellIdx);
                if (m_model.IsNoncohesiveOn)
                    vSnd = m_out.ReadData(Parameters.SND, timeIdx, cellIdx);

                // Reject Null Value Returned from the previous procedure
                if (vSed == null && vSnd == null) return null;

                int nsed2;
                // Besides giving nsed2, this call can change m_NC, which is the bound of the merge
                // loop below.
                SetOutputArray(ref results, vSed, vSnd, LC, out nsed2);

                // Worked trace with both parts present: 2 SED classes, 3 SND classes and m_NC = 5
                // give nsed2 = 2, so i = 0,1 copy vSed[0..1] and i = 2..4 copy vSnd[0..2]. When
                // only SND was read, m_NC becomes NSND and vSnd[i] is copied directly.
                for (int i = 0; i < m_NC; ++i)
                {
                    if (vSed != null && i < vSed.Length)
                        results[i] = vSed[i];
                    else if (vSnd != null)
                        if(vSed != null && i - nsed2 < vSnd.Length)
                            results[i] = vSnd[i - nsed2];
                        else if (i < vSnd.Length) 
                            results[i] = vSnd[i];
                }
            }
            return results;
        }

        /// <summary>
        /// Works out nsed2, the offset at which non-cohesive classes start, and sets m_NC before
        /// allocating class × cell × layer. For output versions at or above 11300, nsed2 comes from
        /// the output's NSED2 instead of from the number of classes read. m_NC is set to NSND when
        /// only SND was read and to nsed2 when only SED was read; when both were read it is left
        /// unchanged.
        /// </summary>
        private void SetOutputArray(ref float[][][] results, float[][][] vSed, float[][][] vSnd, int LC, out int nsed2)
        {
            nsed2 = vSed == null ? 0 : vSed.Length; 
            if (m_out.Version >= 11300)
                nsed2 = m_out.NSED2;
            if (vSed == null)
                m_NC = m_out.NSND;
            else if (vSnd == null)
                m_NC = nsed2;
            ArrayResize.Resize3D(ref results, m_NC, LC, m_NK);
        }

        /// <summary>
        /// Does the same as the 3D overload for one high-frequency point, so the array it allocates
        /// is class × layer, with no cell dimension.
        /// </summary>
        private void SetOutputArray(ref float[][] results, float[][] vSed, float[][] vSnd, out int nsed2)
        {
            nsed2 = vSed == null ? 0 : vSed.Length;
            if (m_out.Version >= 11300)
                nsed2 = m_out.NSED2;
            if (vSed == null)
                m_NC = m_out.NSND;
            else if (vSnd == null)
                m_NC = nsed2;
            ArrayResize.Resize2D(ref results, m_NC, m_NK);
        }

        /// <summary>
        /// Reads one high-frequency snapshot for one point of subset isub and returns class × layer
        /// values, or null when the file is missing or both reads fail. When no reader is given it
        /// creates one chosen by the prefix. A reader that was already open stays open; one that
        /// was opened here is closed again after both reads.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] results = null;

            string fileName = GetFileNameHF(isub);
            if (!File.Exists(fileName)) return null;
            if (outputHF == null && m_prefixNameHF == "HFRE_HYD_")
                outputHF = new OutputHF_HYD(m_model, fileName);
            if (outputHF == null && m_prefixNameHF == "HFRE_WC_")
                outputHF = new OutputHF_WC(m_model, fileName);
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileName);

            // Records whether the reader was open on entry, so that only a reader opened here is
            // closed afterwards.
            bool isopen = outputHF.IsOpened;
            if (!isopen)
                outputHF.Open(fileName);

            float[][] vSed = outputHF.ReadDataHF(Parameters.SED, timeIdx, nPts, iPt, cell);
            float[][] vSnd = outputHF.ReadDataHF(Parameters.SND, timeIdx, nPts, iPt, cell);

            if (!isopen)
                outputHF.Close();

            // Reject Null Value Returned from the previous procedure
            if (vSed == null && vSnd == null) return null;

            int nsed2;
            SetOutputArray(ref results, vSed, vSnd, out nsed2);

            // Classes below nsed2 come from vSed and the rest from vSnd shifted by nsed2. Example:
            // nsed2 = 2 and m_NC = 5 map i = 2..4 to vSnd[0..2].
            for (int i = 0; i < m_NC; ++i)
            {
                if (i < nsed2 && vSed != null)
                    results[i] = vSed[i];
                else if (vSnd != null && i - nsed2 < vSnd.Length)
                    results[i] = vSnd[i - nsed2];
            }

            return results;
        }

        /// <summary>
        /// Builds a time series for one cell from high-frequency output. It finds the cell's subset
        /// and point, reads the snapshot times, and opens the matching HFRE_HYD_ file of the same
        /// subset number for depth and bottom elevation. For each snapshot inside the time window
        /// it reads the class values and aggregates them vertically into one row. Escape or any
        /// failed read ends the loop early. The rows and the returned times hold only the snapshots
        /// that were kept.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag = null)
        {
            float[][] results = null;

            int isub, nPoints;
            float[][][] TSSHF = null;

            // int.MinValue means the cell lies in no high-frequency subset. Otherwise the value
            // returned is later passed to GetValuesHF as the point position inside the subset, and
            // TN as the number of points.
            if ((nPoints = GetLocationHF(cell, m_model, out isub)) == int.MinValue)
                return results;
            int TN = m_model.Linkage.Subsets[isub].Locations.Count;

            // Open HF output

            var fileName = GetFileNameHF(isub);
            if (!File.Exists(fileName)) return null;

            bool isopen = outputHF.IsOpened;
            if(!isopen)
                outputHF.Open(fileName);
            outputHF.ReadTimes(false, m_diag);

            // Rows are allocated for every snapshot and trimmed at the end to the number actually
            // filled.
            int TN2 = outputHF.SnapShots;
            // A hydrodynamic reader must be told how many points its subset holds before point
            // data can be read from it.
            if (outputHF is OutputHF_HYD)
                ((OutputHF_HYD)outputHF).nPoints = TN;
            ArrayResize.Resize2D(ref results, TN2, 3);
            TSSHF = new float[TN2][][];

            // Sets the progress display to the full snapshot count.
            if (m_diag != null)
                m_diag.Reset(TN2);

            // open synchronized HYD HF output for depth and bottom elevation
            string fileNameHYDHF = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (isub + 1).ToString("000")));

            // Without the paired hydrodynamic file no depth or elevation is available, so the HF
            // reader is closed if it is open and null is returned before anything is read.
            if (!File.Exists(fileNameHYDHF))
            {
                if (outputHF.IsOpened)
                    outputHF.Close();
                return null;
            }

            //Open HDY output
            isopen = outputHydHF.IsOpened;
            if (!isopen)
                outputHydHF.Open(fileNameHYDHF);

            // Makes sure the hydrodynamic reader has a Times array and sets its first entry to the
            // model's begin time.
            if (outputHydHF.Times == null)
                outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.Timing.TBEGIN;

            if (m_diag != null)
                m_diag.Reset(TN2);
            // Clears the shared escape flag so that an escape left over from an earlier run does
            // not stop this loop at once.
            Utilities.isEscape = false;
            // k walks all snapshots while kk counts only the rows kept. Example: snapshot times 0,
            // 1, 2, 3 with the window set to the times 1 and 2 give rows from k = 1 and k = 2, so
            // kk ends at 2.
            int kk = 0;
            double[] keptTimes = new double[TN2];
            for (int k = 0; k < TN2; k++)
            {
                // On escape the loop stops; the rows already filled are kept and trimmed below.
                if (Utilities.AskToESC() || Utilities.isEscape)
                {
                    TN2 = k;
                    break;
                }
                if (Utilities.IsBetween(outputHF.Times[k], timeBegin, timeEnd))
                {
                    float[][] DEP, BELV;

                    // Only element [0][0] of each of these arrays is used, as the point's depth
                    // and bottom elevation.
                    DEP = outputHydHF.ReadDataHF(Parameters.WaterDepth, k, TN, nPoints, null);
                    BELV = outputHydHF.ReadDataHF(Parameters.Bottom_Elevation, k, TN, nPoints, null);
                    // A failed depth or elevation read ends the series at this snapshot; earlier
                    // rows are still returned.
                    if (DEP == null)
                    {
                        TN2 = k;
                        break;
                    }
                    if (BELV == null)
                    {
                        TN2 = k;
                        break;
                    }

                    // The already-open reader is passed in, so GetValuesHF neither reopens it nor
                    // closes it during the loop.
                    TSSHF[kk] = GetValuesHF(0, k, isub, TN, nPoints, outputHF, cell);

                    if (TSSHF[kk] == null)
                    {
                        TN2 = k;
                        break;
                    }

                    // The aggregation returns a new row that replaces the 3-element row allocated
                    // above.
                    results[kk] = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LayerOption, TSSHF[kk], DEP[0][0], BELV[0][0], lyrOpts.Level, lyrOpts.ClassOption);
                    // Stored at the same index as the row, so times and rows stay aligned after
                    // the trimming below.
                    keptTimes[kk] = outputHF.Times[k];
                    kk++;
                }

                if (m_diag != null)
                    m_diag.UpdateText(TN2, k);
            }

            // The returned times are those of the filled rows.
            Array.Resize(ref keptTimes, kk);
            // The caller's times array is replaced with one entry for each kept row.
            times = keptTimes;

            // close the hfre_wc
            if(outputHF.IsOpened) 
                outputHF.Close();
            if(outputHydHF.IsOpened)
                outputHydHF.Close();

            // The trimmed length is kk, the number of rows filled.
            TN2 = kk;
            // Trims the rows to kk, matching the length of the returned times.
            ArrayResize.Resize2D(ref results, TN2, 3);
            return results;
        }

        /// <summary>
        /// Builds cell × time step × 3 values from the regular output. cellIdx must be non-null,
        /// since its length sets the row count. Each step reads bottom elevation, depth and layered
        /// values, and each cell is aggregated vertically. timeIdxEnd is clamped to the last
        /// available time and returned as the last step actually filled. Escape, a null layered
        /// read or an exception ends the loop early.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] results = null;
            int LC = cellIdx.Length;

            int icell, k = timeIdxBegin;
            float[][][] layeredResults = new float[1][][];
            float[] depths = null, belvs = null;
            float depth, belv;

            bool isopen = false;
            // Both readers are opened only if they are closed, and each is closed at the end only
            // when it was opened here.
            if (m_out != null) {
                isopen = m_out.IsOpened;
                if (!isopen)
                    m_out.Open();
            }

            OutputWS wsOut = m_model.Results.OutputWS;
            bool wsOutOpen = wsOut != null && wsOut.IsOpened;
            if (wsOut != null && !wsOutOpen)
                wsOut.Open();

            double[] times = m_model.Results.GetTimes(m_out);
            // Example: with 10 stored times and a requested end of 20, the end becomes 9; with a
            // begin of 3 that gives TNew = 7 steps.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int TNew = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref results, LC, TNew, 3);
            // t1 and t2 give the time range shown in the progress text.
            double t1 = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double t2 = times == null ? m_model.Timing.TEND : times[timeIdxEnd];

            Utilities.isEscape = false;
            if (m_diag != null)
                m_diag.Reset(TNew);

            try {
                for (int n = 0; n < TNew; n++)
                {
                    k = timeIdxBegin + n;
                    // Setting timeIdxEnd to k − 1 reports the last completed step to the caller
                    // through the ref parameter. Rows from n onward stay as allocated.
                    if (Utilities.AskToESC() || Utilities.isEscape)
                    {
                        TNew = n;
                        timeIdxEnd = k - 1;
                        break;
                    }

                    // The time of the current step is used for the elevation and depth lookups and
                    // for the progress text.
                    t1 = times == null ? m_model.Timing.TBEGIN : times[k];

                    belvs = m_model.Results.GetBottomElevation(t1, k, cellIdx);
                    depths = m_model.Results.GetWaterDepth(t1, k, cellIdx);
                    // A null layered result ends the series at this step, in the same way as an
                    // escape.
                    layeredResults[0] = GetLayeredValues(-1, k, lyrOpts, cellIdx);
                    if (layeredResults[0] == null)
                    {
                        TNew = n;
                        timeIdxEnd = k - 1;
                        break;
                    }

                    for (int c = 0; c < LC; ++c)
                    {
                        icell = cellIdx == null ? c : cellIdx[c];
                        // Grid.Cell takes a one-based cell number, hence icell + 1.
                        Cell cell = m_model.Grid.Cell(icell + 1);

                        // When the depth or elevation lookup returned null, the cell's own Depth
                        // and BELV are used instead.
                        depth = depths != null ? depths[c] : cell.Depth;
                        belv = belvs != null ? belvs[c] : cell.BELV;
                        results[c][n] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, layeredResults[0][c], depth, belv, lyrOpts.Level);

                        // replace dry 
                        for (int i = 0; i < results[c][n].Length; i++)
                        {
                            // A cell whose depth is at or below HOFF is dry, so every aggregated
                            // value for it at this step becomes NaN.
                            if (depth <= m_model.HOFF)
                                results[c][n][i] = float.NaN;
                        }
                    }

                    if (m_diag != null)
                        m_diag.UpdateText(TNew, n, t1, t2);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop; whatever rows were filled before it are returned,
                // timeIdxEnd ends before the failing step, and the file handles are still closed below.
                var message = ex.Message;
                timeIdxEnd = k - 1;
            }

            // Restores each reader to the open or closed state it had on entry.
            if (m_out != null && !isopen)
                m_out.Close();
            if (wsOut != null && !wsOutOpen)
                wsOut.Close();

            return results;
        }

        /// <summary>
        /// After the base builds the layer, the name is reset unless the user has renamed it. Class
        /// option 0 means the total; otherwise the option is a one-based index into
        /// FastSettlingClasses, so option 2 uses entry 1. The vertical-aggregation label is then
        /// appended.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
            {
                string aggregation = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);
                layer.Name = (lyrOpts.ClassOption == 0 ? "Total Suspended Sediments" : m_model.SedimentModule.FastSettlingClasses[lyrOpts.ClassOption - 1].Name) + aggregation;
            }
        }

        #endregion

    }


    /// <summary>
    /// Cohesive-only view of the sediment classes. m_NC is NSED2, which can be larger than NSED;
    /// the classes past NSED have no initial condition and are filled with NaN at the initial time.
    /// </summary>
    public class CohesiveSedimentWC : SuspendedSediment
    {
        public CohesiveSedimentWC(Model model) : base(model, Parameters.SED)
        {
            // With the SEDZLJ option on, these classes are named as suspended sediments rather
            // than cohesive ones.
            Name = model.SedimentModule.IsSedZLJ ? "Suspended Sediments" : "Cohesive Sediments" ;
            Desc = "Cohesive Sediment Concentration";
            Abbr = "SED";

            // superset
            m_NC = m_model.NSED2;
        }

        #region Property Value Interface
        /// <summary>
        /// Returns only the cohesive classes as class × cell × m_NK layers. At the initial time,
        /// classes below NSED come from IC, and the extra classes up to m_NC get NaN in layer
        /// indices below each cell's KL − 1. From output, only layers from KL − 1 up to m_NK − 1
        /// are copied, so lower layers keep their allocated values.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] results = null;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref results, m_NC, LC, m_NK);

            if (timeIdx <= 0 || m_out == null)
            {
                if (cellIdx == null)
                {
                    for (int i = 0; i < m_model.NSED; ++i)
                        results[i] = m_model.SedimentModule.IC[i].DeepClone();
                    if(m_NC > m_model.NSED)
                    {
                        for (int i = m_model.NSED; i < m_NC; i++)
                            for (int k = 0; k < LC; k++)
                            {
                                int icell = cellIdx == null ? k : cellIdx[k];
                                Cell cell = m_model.Grid.Cell(icell + 1);

                                for (int j = 0; j < cell.KL-1; j++)
                                    results[i][k][j] = float.NaN;
                            }
                    }
                }
                else
                {
                    for (int k = 0; k < LC; k++)
                    {
                        int icell = cellIdx == null ? k : cellIdx[k];

                        for (int i = 0; i < m_NC; i++)
                        {
                            // In the indexed path the row is a reference to IC, not a copy.
                            if(i < m_model.NSED)
                                results[i][k] = m_model.SedimentModule.IC[i][icell];

                            if(i >= m_model.NSED)
                            {
                                Cell cell = m_model.Grid.Cell(icell + 1);

                                for (int j = 0; j < cell.KL-1; j++)
                                    results[i][k][j] = float.NaN;
                            }
                        }
                    }
                }
            }
                
            else if (timeIdx > 0 && m_out != null)
            {
                // handle version 1.10 of the aqueous model output
                float[][][] temp = null;
                // Output version 110 is read through ReadAQModel, which puts SED first and SND
                // after it. The loop below takes only the first m_NC entries. Example: NSED2 = 2
                // and 5 concatenated entries use entries 0 and 1.
                if (m_out.Version == 110)
                {
                    temp = ReadAQModel(timeIdx, cellIdx);
                }
                else { temp = m_out.ReadData(Parameters.SED, timeIdx, cellIdx); }

                // Reject Null Value Returned from the previous procedure
                if (temp == null) return null;

                for (int i = 0; i < m_NC; ++i)
                {
                    if (i < temp.Length)
                    {
                        for (long k = 0; k < LC; k++)
                        {
                            long icell = cellIdx == null ? k : cellIdx[k];
                            Cell cell = m_model.Grid.Cell((int)icell + 1);
                            // Each cell's layers are copied from index KL − 1 upward.
                            for (int j = cell.KL - 1; j < m_NK; j++)
                            {
                                results[i][k][j] = temp[i][k][j];
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Under SEDZLJ, class names come from FastSettlingClasses, indexed by option − 1.
        /// Otherwise class option 0 gives "Total Cohesives" and option n gives "Coh" plus n, for
        /// example "Coh2".
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
            {
                string aggregation = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);
                if(m_model.SedimentModule.IsSedZLJ)
                    layer.Name = (lyrOpts.ClassOption == 0 ? "Suspended Sediments" : m_model.SedimentModule.FastSettlingClasses[lyrOpts.ClassOption - 1].Name) + aggregation;
                else
                    layer.Name = (lyrOpts.ClassOption == 0 ? "Total Cohesives" : "Coh" + lyrOpts.ClassOption.ToString()) + aggregation;
            }
        }
        #endregion
    }
    /// <summary>
    /// Non-cohesive-only view. Its classes are stored in IC after the NSED cohesive classes, so
    /// every initial-condition lookup is offset by NSED.
    /// </summary>
    public class NoncohesiveSedimentWC : SuspendedSediment
    {
        public NoncohesiveSedimentWC(Model model) : base(model, Parameters.SND)
        {
            // superset
            Name = "Non-cohesive Sediments";
            Desc = "Non-cohesive Sediment Concentration";
            Abbr = "SND";
            m_NC = m_model.NSND;
        }

        #region Property Value Interface
        /// <summary>
        /// At the initial time the values are the IC classes from NSED onward. From output, only
        /// the SND classes are used, and each cell's layers are copied from KL − 1 upward.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] results = null;

            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref results, m_NC, LC, m_NK);

            if (timeIdx <= 0 || m_out == null)
            {
                if (cellIdx == null)
                    results = m_model.SedimentModule.IC.Skip(m_model.NSED).ToArray();
                else
                {
                    for (int k = 0; k < LC; k++)
                    {
                        int icell = cellIdx == null ? k : cellIdx[k];

                        for (int i = 0; i < m_NC; i++)
                        {
                            // The guard leaves classes past the end of IC as allocated.
                            if (i + m_model.NSED < m_model.SedimentModule.IC.Length)
                                results[i][k] = m_model.SedimentModule.IC[i + m_model.NSED][icell];
                        }
                    }
                }
            }
            else if (timeIdx > 0)
            {
                float[][][] temp = null;
                if (m_out.Version == 110)
                {
                    // Version 110 output concatenates SED and SND, so skipping NSED entries leaves
                    // the SND part. Example: NSED = 2 and 5 concatenated entries leave entries 2–4
                    // as classes 0–2.
                    temp = ReadAQModel(timeIdx, cellIdx).Skip(m_model.NSED).ToArray();
                }
                else { temp = m_out.ReadData(Parameters.SND, timeIdx, cellIdx); }

                // Reject Null Value Returned from the previous procedure
                if (temp == null) return null;

                for (int i = 0; i < m_NC; ++i)
                {
                    if (i < temp.Length)
                    {
                        for (long k = 0; k < LC; k++)
                        {
                            long icell = cellIdx == null ? k : cellIdx[k];
                            Cell cell = m_model.Grid.Cell((int)icell + 1);
                            for (int j = cell.KL - 1; j < m_NK; j++)
                            {
                                results[i][k][j] = temp[i][k][j];
                            }
                        }
                    }
                }
            }
            return results;
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer != null && !layer.IsUserChanged)
            {
                string aggregation = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);
                // Class option 0 gives "Total Non-Cohesives" and option n gives "NoCo" plus n, for
                // example "NoCo3".
                layer.Name = (lyrOpts.ClassOption == 0 ? "Total Non-Cohesives" : "NoCo" + lyrOpts.ClassOption.ToString()) + aggregation;
            }
        }

        #endregion
    }

 
    // Surface Intensity based Parameters
    public class Thermal : WaterColumn
    {
        /// <summary>
        /// Base for one-class parameters (m_NC = 1) with KC layers and time-series, profile,
        /// vertical, horizontal and 3D views; subclasses narrow the layers and views. The 3D view
        /// is set to VolumeWC here, and several subclasses replace it.
        /// </summary>
        public Thermal(Model model, Parameters parId) : base(model, parId)
        {
            Group = Group.Thermal;
            // superset
            m_NC = 1;
            m_NK = model.Grid.KC;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;

            // backdoor method to point to VolumeWC view for 3D
            m_3D = View3DType.VolumeWC;
            
        }

        /// <summary>
        /// Builds cell × step × 3 values, putting the vertically aggregated value of each cell in
        /// slot 0. A missing depth, a null aggregate or an escape ends the loop, and timeIdxEnd is
        /// then returned as the last filled step. Unlike the sediment version there is no exception
        /// handler. Readers are opened only when closed and closed only when opened here.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] results = null;
            int LC = cellIdx.Length;

            int icell, k;
            float[][] layeredResults = null;
            float[] depths = null;
            float depth;
            OutputWS wsOut = m_model.Results.OutputWS;
            double[] times = m_model.GetTimes(this.ID);
            // Times come from the model for this parameter's ID, and the end index is clamped to
            // the last of them.
            timeIdxEnd = times == null ? timeIdxEnd : System.Math.Min(timeIdxEnd, times.Length - 1);
            int TNew = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref results, LC, TNew, 3);
            double t1 = times == null ? m_model.Timing.TBEGIN : times[timeIdxBegin];
            double t2 = times == null ? m_model.Timing.TEND : times[timeIdxEnd];


            bool isopen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isopen)
                m_out.Open();

            bool wsOutOpen = wsOut != null && wsOut.IsOpened;
            if (wsOut != null && !wsOutOpen)
                wsOut.Open();

            if (m_diag != null)
                m_diag.Reset(TNew);

            Utilities.isEscape = false;
            for (int n = 0; n < TNew; n++)
            {
                k = timeIdxBegin + n;
                if (Utilities.AskToESC() || Utilities.isEscape)
                {
                    TNew = n;
                    timeIdxEnd = k - 1;
                    break;
                }
                t1 = times == null ? m_model.Timing.TBEGIN : times[k];
                depths = m_model.Results.GetWaterDepth(t1, k, cellIdx);
                if (depths == null) 
                {
                    TNew = n;
                    timeIdxEnd = k - 1;
                    break; 
                }
                    
                layeredResults = GetVerticallyAggregatedValues(-1, k, lyrOpts, cellIdx);
                if (layeredResults == null)
                {
                    TNew = n;
                    timeIdxEnd = k - 1;
                    break;
                }

                for (int c = 0; c < LC; ++c)
                {
                    icell = cellIdx == null ? c : cellIdx[c];
                    // Grid.Cells is indexed from zero here, whereas the sediment path uses the
                    // one-based Grid.Cell(icell + 1).
                    Cell cell = m_model.Grid.Cells[icell];
                    depth = depths != null ? depths[c] : 0;
                    // Only slot 0 is written; slots 1 and 2 stay as allocated unless the cell is
                    // dry.
                    results[c][n][0] = layeredResults[0][c];

                    // replace dry cells with nan
                    for (int i = 0; i < results[c][n].Length; i++)
                    {
                        // A depth at or below HOFF marks the cell dry, and all three slots become
                        // NaN.
                        if (depth <= m_model.HOFF)
                            results[c][n][i] = float.NaN;
                    }
                }
                if (m_diag != null)
                    m_diag.UpdateText(TNew, n, t1, t2);
            }

            if (m_out != null && !isopen)
                m_out.Close();
            if (wsOut != null && !wsOutOpen)
                wsOut.Close();

            return results;
        }
    }

    public class ExtinctionCoeff : Thermal
    {
        /// <summary>
        /// Has no output file of its own (m_out is null); values are computed from the sediment and
        /// water-quality results at the requested time, and the 3D view is a surface gradient.
        /// </summary>
        public ExtinctionCoeff(Model model) : base(model, Parameters.ExtinctionCoeff)
        {
            Name = "Extinction Coefficient";
            Desc = "Extinction Coefficient";
            Abbr = "Ke";

            // base() should handle initialization of ViewOpt

            m_units = new Units[2] { new UnitLightExtinctionCoeff() , new UnitLightExtinctionCoeff() };
            m_out = null;

            m_ValidMin = 0;
            // method to point to SurfaceGradient view for 3D
            m_3D = View3DType.SurfaceGradient;
        }

        /// <summary>
        /// Returns one value per cell at a single layer, index LayerOption − 1 (option 1 gives
        /// layer 0). Depth is read first and a null depth returns null. The time index is then
        /// resolved, and the sediment and water-quality inputs are gathered only when those modules
        /// are on. Dry cells are NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] WQ = null;             // Water Quality values
            float[][] SED = null;              // sediment comcentration value
            int[] WQ_idxs = null;

            int icell, LC;
            LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] depths;
            depths = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depths == null) return null;
            timeIdx = GetTimeIdx(time, timeIdx);
            if (m_model.IsSedimentOn)
            {
                SuspendedSediment tss = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
                // Only the first class of the TSS result, a cell × layer array, is passed to the
                // extinction calculation.
                SED = tss.GetValues(time, timeIdx, cellIdx)[0];
            }
            if (m_model.IsWaterQualityOn)
            {
                var wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
                WQ = wq.GetValues(time, timeIdx, cellIdx);
                // The indices of the saved water-quality variables, taken for the same time index,
                // are passed along with the values so the extinction calculation can use them.
                WQ_idxs = wq.IndexWQSaved(timeIdx);
            }
            //2. Fill in Layer Array with Values
            float[][] results = ArrayResize.New<float>(1, LC);
            for (int c = 0; c < LC; ++c)
            {
                icell = cellIdx == null ? c : cellIdx[c];
                Cell cell = m_model.Grid.Cells[icell];
                results[0][c] = depths != null && depths[c] <= m_model.HOFF ? float.NaN : (float)EVRALIX.EFDC.WaterQuality.GetLightExtinction(m_model, icell, c, lyrOpts.LayerOption - 1, timeIdx, SED, WQ, WQ_idxs);
            }
            return results;
        }

        /// <summary>
        /// Like the aggregated form, but it fills every layer from 0 to m_NK − 1 for each cell.
        /// Sediment comes from TSS GetLayeredValues rather than from class 0 of GetValues.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] WQ = null;             // Water Quality values
            float[][] SED = null;              // sediment comcentration value
            int[] WQ_idxs = null;

            int icell, LC;
            LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] depths = m_model.Results.GetWaterDepth(time,timeIdx,cellIdx);
            float[][] results = ArrayResize.New<float>(LC, m_NK);
            if (depths == null) return null;
            timeIdx = GetTimeIdx(time, timeIdx); 
            if (m_model.IsSedimentOn)
            {
                // The TSS parameter object is cast here to SuspendedSediment, as in the aggregated
                // method.
                SuspendedSediment sed = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
                SED = sed.GetLayeredValues(time, timeIdx, lyrOpts, cellIdx);
            }
            if (m_model.IsWaterQualityOn)
            {
                var wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
                WQ = wq.GetValues(time, timeIdx, cellIdx);
                WQ_idxs = wq.IndexWQSaved(timeIdx);
            }

            for (int c = 0; c < LC; ++c)
            {
                icell = cellIdx == null ? c : cellIdx[c];
                Cell cell = m_model.Grid.Cells[icell];
                for (int k = 0; k < m_NK; ++k)
                    results[c][k] = depths != null && depths[c] <= m_model.HOFF ? float.NaN : (float)EVRALIX.EFDC.WaterQuality.GetLightExtinction(m_model, icell, c, k, timeIdx, SED, WQ, WQ_idxs);
            }
            return results;
        }
    }
    public class BackgroundExtinctionCoeff : Thermal
    {
        /// <summary>
        /// A time-independent background extinction stored per cell in the atmospheric module; it
        /// has a single layer and only profile, horizontal and 3D views.
        /// </summary>
        public BackgroundExtinctionCoeff(Model model) : base(model, Parameters.BACKE)
        {
            Name = "Background Extinction Coefficient";
            Desc = "Background Extinction Coefficient";
            Abbr = "BACKE";

            // base() should handle initialization of ViewOpt

            m_units = new Units[2] { new UnitLightExtinctionCoeff(), new UnitLightExtinctionCoeff() };
            m_out = null;

            m_ValidMin = 0;
            // backdoor method to point to SurfaceGradient view for 3D
            m_3D = View3DType.SurfaceGradient;

            m_NK = 1;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        // BACKE has no time dependent value, it's actually located under ParamID.Atm in the inp file
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            // time and timeIdx are ignored; the result is 1 × LC × 1 taken from BACKE at each
            // listed cell, or null when BACKE is missing.
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            if (m_model.AtmModule.BACKE == null) return null;
            var result = ArrayResize.New<float>(1, LC, 1);
            for(int i = 0; i < LC; i++)
                result[0][i][0] = m_model.AtmModule.BACKE[cellIdx == null ? i : cellIdx[i]];
            return result; 
        }
    }

    public class SecchiDepth : Thermal
    {
        /// <summary>
        /// Single-layer parameter with meter and foot units and no output file; values are computed
        /// from sediment and water quality, as for the extinction coefficient.
        /// </summary>
        public SecchiDepth(Model model) : base(model, Parameters.SecchiDepth)
        {
            Name = "Secchi Depth";
            Desc = "Secchi Depth";
            Abbr = "";

            // base() should handle initialization of ViewOpt

            m_NK = 1;
            m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = null;

            m_ValidMin = 0;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
            // backdoor method to point to SurfaceGradient view for 3D
            m_3D = View3DType.SurfaceGradient;
        }

        /// <summary>
        /// Same inputs as the extinction coefficient's aggregated form, but each wet cell gets
        /// GetSecchiDepth, which also receives the cell's water depth. Dry cells are NaN, and a
        /// null depth read returns null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] WQ = null;             // Water Quality values
            float[][] SED = null;              // sediment comcentration value
            int[] WQ_idxs = null;
            int icell, LC;
            LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] depths = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depths == null) return null;
            timeIdx = GetTimeIdx(time, timeIdx);
            if (m_model.IsSedimentOn)
            {
                SuspendedSediment tss = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
                SED = tss.GetValues(time, timeIdx, cellIdx)[0];
            }
            if (m_model.IsWaterQualityOn)
            {
                var wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
                WQ = wq.GetValues(time, timeIdx, cellIdx);
                WQ_idxs = wq.IndexWQSaved(timeIdx);
            }

            float[][] results = ArrayResize.New<float>(1, LC);
            for (int c = 0; c < LC; ++c)
            {
                icell = cellIdx == null ? c : cellIdx[c];
                results[0][c] = depths != null && depths[c] <= m_model.HOFF ? float.NaN : (float)EVRALIX.EFDC.WaterQuality.GetSecchiDepth(m_model, icell, c, timeIdx, SED, WQ, WQ_idxs, depths[c]);
            }
            return results;
        }

        /// <summary>
        /// Reverses the color ramp only when the built layer is an EE_Surface.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            if (layer is EE_Surface)
                layer.ColorRamp.IsReverse = true;
        }
    }

    // Sediment Thermal Thickness
    public class ThermalThickness : Thermal
    {
        /// <summary>
        /// Editable single-layer bed thickness taken from the atmospheric module rather than from
        /// an output file.
        /// </summary>
        public ThermalThickness(Model model) : base(model, Parameters.Thermal_Thick)
        {
            Name = "Thermal Thickness";
            Desc = "Bed Thermal Thickness";
            Abbr = "";
            m_editable = true;
            // base() should handle initialization of ViewOpt

            m_units = new Units[2] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_out = null;

            m_ValidMin = 0;

            m_3D = View3DType.SurfaceGradient;

            m_NK = 1;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns null when no bed thickness is loaded. At resolved time index 0 it returns the
        /// stored thickness for every cell. At later steps it reads the water depth for that time
        /// and turns dry cells, with depth at or below HOFF, into NaN.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_model.AtmModule.TBedThk == null)
                return null;

            int LC;
            LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // The index is resolved from time and timeIdx first, so the zero check below applies
            // to the resolved index.
            timeIdx = GetTimeIdx(time, timeIdx);
            var result = ArrayResize.New<float>(1, LC, 1);
            if (timeIdx == 0)
            {
                for (int i = 0; i < LC; i++)
                    result[0][i][0] = m_model.AtmModule.TBedThk[cellIdx == null ? i : cellIdx[i]];
            }
            else
            {
                float[] depths = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                for (int i = 0; i < LC; i++)
                    result[0][i][0] = depths[i] <= m_model.HOFF ? float.NaN : m_model.AtmModule.TBedThk[cellIdx == null ? i : cellIdx[i]];
            }
            return result;
        }

    }
}
