/*
 * Defines the water-level base for single-value hydrodynamic fields read from the water-surface
 * output, and the WaterDepth parameter built on it. WaterDepth reads depths through model results,
 * optionally including ice, and turns depths at or below HOFF into NaN. Its layered values split
 * that depth into per-layer thicknesses. The time-series readers open the files they need, loop
 * over steps with escape and progress reporting, and close only the files they opened. The
 * high-frequency path instead reads per-point snapshots from a subset file, keeps those inside a
 * time window, and closes the file afterwards.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.FieldData;
using System.IO;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Numerics;

namespace EVRALIX.EFDC.Parameter
{
    public class WaterLevel : Parameter
    {
        public WaterLevel(Model model, EVRALIX.Common.Enums.Parameters par) : base(model, par)
        {
            Group = Group.G300_Hydrodynamics;
            m_editable = true;
            m_NC = 1;
            m_NK = 1;
            // Values are read from the water-surface output unless a subclass sets another source.
            m_out = model.Results.OutputWS;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
    }

    public class WaterDepth : WaterLevel
    {
        public WaterDepth(Model model, EVRALIX.Common.Enums.Parameters par) : base(model, par)
        {
            Name = "Water Depth";
            Desc = "Water Depth";
            Abbr = "HP";
            m_Order = 1;
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitLengthMeter(), new UnitLengthFoot() };
            m_prefixNameHF = "HFRE_HYD_";
            // The valid range starts at the dry-cell threshold HOFF and ends at 11000.
            m_ValidMin = model.HOFF;
            m_ValidMax = 11000;
        }

        /// <summary>
        /// When the request asks for depth including ice, " with Ice" is added to the name;
        /// otherwise the base description is returned as is.
        /// </summary>
        public override FieldData.FieldDescription Describe(FieldData.FieldRequest request)
        {
            var d = base.Describe(request);
            if (!request.UseIce)
                return d;
            return d with { Name = Name + " with Ice" };
        }

        public override FieldData.FieldDescription Describe3D(FieldData.FieldRequest request)
        {
            var d = base.Describe3D(request);
            if (!request.UseIce)
                return d;
            return d with { Name = Name + " with Ice" };
        }

        /// <summary>
        /// Wraps the per-layer thicknesses as the single class of a class x cell x layer array.
        /// </summary>
        public override float[][][] GetValues(Double time, Int32 timeIdx, int[] cellIdx = null)
        {
            var wsLyr = GetLayeredValues(time, timeIdx, new FieldData.FieldRequest { ParameterId = ID }, cellIdx);
            return new float[][][] { wsLyr };
        }

        /// <summary>
        /// Returns layered water depth data
        /// </summary>
        /// <param name="time">time</param>
        /// <param name="timeIdx">time index</param>
        /// <param name="lyrOpts">layer or level options</param>
        /// <param name="cellIdx">cell index list</param>
        public override float[][] GetLayeredValues(Double time, Int32 timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Depth-averaged mode gives one total depth per cell, which DZCK then splits by layer.
            var wsZ = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts with { Vertical = VerticalMode.DepthAveraged }, cellIdx)?[0];
            if (wsZ == null)
                return null;
            int iC;
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int kl;
            var nLayers = m_model.Grid.KC;
            var values = new float[nCells][];
            for (var ci = 0; ci < nCells; ci++)
            {
                iC = cellIdx == null ? ci : cellIdx[ci];
                var c = m_model.Grid.Cells[iC];
                kl = c.KL - 1;
                values[ci] = new float[nLayers];
                // Layers under the cell's bottom layer stay at 0. For example, KC 3 and KL 2 leave
                // index 0 at 0 and fill indexes 1 and 2.
                Array.Clear(values[ci], 0, nLayers);  // initialize all values to zero!! so it has to same length as number of layers
                for (var k = kl; k < nLayers; k++)
                    values[ci][k] = m_model.Grid.DZCK(iC, k, wsZ[ci]);
            }
            return values;
        }

        public override float[][] GetVerticallyAggregatedValues(Double time, Int32 timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            // Ice is included only when the request asks for it. The array returned by results is
            // then edited in place.
            var depths = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, useIce: lyrOpts.UseIce);
            if (depths == null)
                return null;
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (var ci = 0; ci < nCells; ci++)
            {
                var values = depths[ci];
                // Example: with HOFF at 0.05, a depth of 0.03 becomes NaN, marking the cell dry.
                if (values <= m_model.HOFF)
                    depths[ci] = float.NaN;
            }
            return new[] { depths };
        }

        /// <summary>
        /// Returns a cell x time x 1 array of depths, with dry or missing cells as NaN. timeIdxEnd
        /// is clamped to the stored times and lowered to the last loaded step when escape ends the
        /// loop. The array keeps its allocated length either way.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(Int32 timeIdxBegin, ref Int32 timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] values = null;

            //Get empty matrix with appropriate dimensions
            float[] valuesi = null;
            double[] times;

            double timeb = 0, timen = 0;

            // Set to true when m_out was already open; the file is closed at the end only when
            // this is false.
            bool closeAfterRead = false;
            times = m_model.Results.GetTimes(m_out);
            if (m_out != null)
            {
                closeAfterRead = m_out.IsOpened;
                if (!closeAfterRead)
                    m_out.Open();
            }

            //Timing - time steps
            if (times != null)
                timeIdxEnd = timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;

            if (m_model.IsIceOn)
            {
                //We get here when ice is on. We need output WC to read ice thickness
                OutputWC OWC = m_model.Results.OutputWC;
                // The water-column output follows the same rule: it is closed afterwards only if
                // this call opened it.
                bool closeAfterReadOWC = false;
                if (OWC != null)
                {
                    closeAfterReadOWC = OWC.IsOpened;
                    if (!closeAfterReadOWC)
                        OWC.Open();
                }
                timeIdxEnd = times != null && timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;
                timen = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
                int iTimeSteps = timeIdxEnd - timeIdxBegin + 1;
                ArrayResize.Resize3D(ref values, cellIdx == null ? m_model.Grid.LC : cellIdx.Length, iTimeSteps, 1);
                int ti;
                int iC; //cell Index
                var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                IODiagnostic.Instance.Reset(iTimeSteps);

                // Main loop over each time step:
                for (int tii = 0; tii < iTimeSteps; tii++)
                {
                    ti = timeIdxBegin + tii;

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        iTimeSteps = tii;
                        timeIdxEnd = ti - 1;
                        break;
                    }
                    valuesi = m_model.Results.GetWaterDepth(-1, ti, cellIdx, useIce: lyrOpts.UseIce);
                    ti = times == null || OWC == null ? 0 : OWC.TimeIndex(times[ti], ti);
                    for (int ci = 0; ci < nCells; ci++)
                    {
                        iC = cellIdx == null ? ci : cellIdx[ci];
                        values[ci][tii][0] = (valuesi != null && valuesi[ci] > m_model.HOFF) ? valuesi[ci] : float.NaN;
                        // A value is kept only when it is above HOFF; missing data or a dry cell
                        // gives NaN.
                        if (valuesi == null || valuesi[ci] <= m_model.HOFF)
                            values[ci][tii][0] = float.NaN;
                        else
                            values[ci][tii][0] = valuesi[ci];
                    }
                    timeb = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin + tii];
                    IODiagnostic.Instance.UpdateProgress(iTimeSteps, tii, timeb, timen);
                }

                if (OWC != null)
                {
                    if (!closeAfterReadOWC)
                        OWC.Close();

                }
                if (m_out != null)
                {
                    if (!closeAfterRead)
                        m_out.Close();
                }

            }
            else
            {
                int iTimeSteps = timeIdxEnd - timeIdxBegin + 1;
                ArrayResize.Resize3D(ref values, cellIdx == null ? m_model.Grid.LC : cellIdx.Length, iTimeSteps, 1);
                int ti;
                int iC; //cell Index
                var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

                IODiagnostic.Instance.Reset(iTimeSteps);

                // Main loop over each time step:
                for (int tii = 0; tii < iTimeSteps; tii++)
                {
                    ti = timeIdxBegin + tii;
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        iTimeSteps = tii;
                        timeIdxEnd = ti - 1;
                        break;
                    }
                    // Without stored output times, every step reads index 0.
                    ti = times == null ? 0 : ti;

                    // Ice is never applied in this branch.
                    valuesi = m_model.Results.GetWaterDepth(-1, ti, cellIdx, useIce: false);
                    for (int ci = 0; ci < nCells; ci++)
                    {
                        iC = cellIdx == null ? ci : cellIdx[ci];
                        values[ci][tii][0] = (valuesi != null && valuesi[ci] > m_model.HOFF) ? valuesi[ci] : float.NaN;
                    }
                    IODiagnostic.Instance.UpdateProgress(iTimeSteps, tii, timeb, times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd]);
                }

                if (m_out != null)
                {
                    if (!closeAfterRead)
                        m_out.Close();
                }
            }
            return values;
        }

        /// <summary>
        /// Reads one snapshot value for point iPt out of nPts in the high-frequency output. Null
        /// data, NaN, or a depth at or below HOFF all return NaN, because the negated comparison is
        /// also true for NaN.
        /// </summary>
        public override float GetPlanViewValuesHF(double time, int timeIdx, FieldRequest lyrOpts, int isub, int nPts, int iPt, Output outputHF, Cell cell)
        {
            var values = outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);
            if (values == null)
                return float.NaN;
            if (!(values[0][0] > m_model.HOFF))
                return float.NaN;
            return values[0][0];
        }

        /// <summary>
        /// Returns a cell x time matrix of depths. Each step reads whole-grid depths and picks cell
        /// iC. When that read fails, it reads the cell straight from m_out, which must then be an
        /// OutputWS or the cast throws. The requested range is not clamped to the stored times
        /// here.
        /// </summary>
        public float[][] GetTSValues(int timeIdxBegin, ref int timeIdxEnd, int[] cellIdx)
        {
            float[][] values = null;
            bool closeAfterRead = m_out != null && m_out.IsOpened;
            if (m_out != null && !closeAfterRead)
                m_out.Open();
            int iTimeSteps = timeIdxEnd - timeIdxBegin + 1;

            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize2D(ref values, nCells, iTimeSteps);
            int ti;
            int iC; //cell Index
            var times = m_model.GetTimes(ID); //Gets output times           
            IODiagnostic.Instance.Reset(iTimeSteps);
            for (int tii = 0; tii < iTimeSteps; tii++)
            {
                ti = timeIdxBegin + tii;
                // This is a whole-grid read, so depth is indexed by grid index iC rather than by
                // list position ci.
                var depth = m_model.Results.GetWaterDepth(-1, ti, null);
                for (int ci = 0; ci < nCells; ci++)
                {
                    iC = cellIdx == null ? ci : cellIdx[ci];
                    if (depth != null)
                        values[ci][tii] = depth[iC];
                    else
                        values[ci][tii] = ((OutputWS)m_out).ReadCellData(ti, iC);
                }
            }
            if (m_out != null && !closeAfterRead)
                m_out.Close();
            return values;
        }

        /// <summary>
        /// Reads a cell's depth history from the high-frequency subset file that holds it. A
        /// snapshot becomes a row when its time lies between timeBegin and timeEnd, as
        /// MathHelpers.IsBetween decides, and the first NaN value ends the read. times is replaced
        /// by the kept times, so rows and times line up.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            float[][] values = null; //Values to be returned 
            ///Identifying the correct subset
            
            var cellLocation = GetLocationHF(cell, m_model, out int iGroup);
            // int.MinValue means that no subset contains this cell.
            if (cellLocation == int.MinValue)
                return null; //Cell not found in any group, likely not "saved" for HF
            // The subset's point count is needed to find this cell's value within each snapshot.
            int nPts = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[iGroup].Cells.Names.Count;
            var outputHF_FileName = GetFileNameHF(iGroup);
            if (!File.Exists(outputHF_FileName))
                return null;
            if (outputHF == null)
                return null;
            // Opens the file only when needed; it is closed at the end whenever it is open.
            bool closeAfterRead = outputHF.IsOpened;
            if (!closeAfterRead)
                outputHF.Open(outputHF_FileName, true);

            if (outputHF is OutputHF_HYD)
                ((OutputHF_HYD)outputHF).nPoints = nPts; // set the number of points so that read data is correct.

            var nSnaps = outputHF.SnapShots;
            ArrayResize.Resize2D(ref values, nSnaps, 1);
            int ti = 0;
            if (outputHF.SnapShots == 0)
            {

                if (outputHF.IsOpened)
                    outputHF.Close();

                return null;
            }
            outputHF.ReadTimes(false);
            if (outputHF.Times == null)
                outputHF.Times = new double[outputHF.SnapShots];

            outputHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            IODiagnostic.Instance.Reset(nSnaps); 
            Utilities.isEscape = false;
            // ii counts kept rows, while ti counts the snapshots read.
            int ii = 0;
            double[] keptTimes = new double[nSnaps];
            for (ti = 0; ti < nSnaps; ti++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nSnaps = ti;
                    break;
                }

                if (MathHelpers.IsBetween(outputHF.Times[ti], timeBegin, timeEnd))
                {
                    values[ii][0] = GetPlanViewValuesHF(0, ti, lyrOpts, iGroup, nPts, cellLocation, outputHF, cell);
                    if (float.IsNaN(values[ii][0]))
                    {
                        // A NaN value ends the loop, so only rows stored before it are kept.
                        nSnaps = ti;
                        break;
                    }
                    keptTimes[ii] = outputHF.Times[ti];
                    ii++;
                }
                IODiagnostic.Instance.UpdateProgress(nSnaps, ti, outputHF.Times[ti], m_model.JsonInputData.RunControl.Timing.EndTime);
            }
            // The caller gets the times of the kept rows.
            Array.Resize(ref keptTimes, ii);
            times = keptTimes;
            if (outputHF.IsOpened)
                outputHF.Close();

            // Five stored snapshots give 5 rows. Each row is then widened to 3 columns.
            nSnaps = ii;
            ArrayResize.Resize2D(ref values, nSnaps, 3);
            return values;
        }


        /// <summary>
        /// Sets the cell's depth directly. Indexes outside 0..LC-1 are ignored, and depths below
        /// the wetting-drying minimum HMin are raised to HMin; with HMin 0.1, a value of 0.02
        /// stores 0.1.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC) return;
            var cell = m_model.Grid.Cells[cellIdx];

            cell.Depth = value;
            if (cell.Depth < m_model.HydroModule.ControlData.WettingDrying.HMin)
                cell.Depth = m_model.HydroModule.ControlData.WettingDrying.HMin;
        }
    }
}
