/*
 * Exposes an EFDC model's hydrodynamic and water-column results as Parameter objects, which the
 * viewer queries for snapshots, layered values, vertical aggregates and time series. FlowDischarge
 * takes the two horizontal velocity components from VelocityVector and resolves them into the
 * cell's local directions with the CUE, CUN, CVE and CVN coefficients. It then scales them by cell
 * length and water thickness into a discharge. X_, Y_ and Z_Velocity each return one component
 * (index 0, 1 or 2) of the same base vector as a one-class result. WaterColumn reads
 * concentrations from OutputWC or from initial conditions, and Salinity and Temperature add units,
 * valid ranges and module-held initial conditions. The time-series methods open any output file
 * that is closed, loop over time indices with an escape check, mask cells at or below HOFF as NaN,
 * and close only the files they opened.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Computes a discharge per cell and layer from the velocity vector, read through the velocity
    /// output file.
    /// </summary>
    public class FlowDischarge: VelocityVector
    {
        public FlowDischarge(Model model): base(model, Parameters.VelFlow)
        {
            Name = "Flow";
            Desc = "Discharge"; 
            Abbr = "";

            // One class with a value for each layer, so the snapshot result below is sized
            // [1][cells][KC].
            this.m_NC = 1;
            this.m_NK = model.Grid.KC;

            // Unit slot 0 is cubic meters per second and slot 1 is cubic feet per second.
            this.m_units = new Units[2];
            this.m_units[0] = new UnitFlowCubicMeterPerSecond();
            this.m_units[1] = new UnitFlowCubicFootPerSecond();

            this.m_out = model.Results.OutputVel;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns [1][cells][KC] discharges for one time. Each cell's components a and b are
        /// treated as a = CUE*e + CVE*f and b = CUN*e + CVN*f, and the 2x2 system is solved for e
        /// and f. The layer discharge is |DX*FLUX*f| + |DY*FLUX*e|, with FLUX = depth*DZC(k).
        /// Example: CUE=CVN=1 and CUN=CVE=0 with a=2, b=3 give e=2, f=3. Then depth 4, DZC 0.25, DX
        /// 100 and DY 50 give 1*100*3 + 1*50*2 = 400.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
        
            float[][][] values = base.GetValues(time, timeIdx, cellIdx);
            float[][][] fluxes = null;
            float a = 0, b = 0, e = 0, f = 0;

            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            // The resolved index is the one passed to the depth read below.
            timeIdx = this.GetTimeIdx(time, timeIdx);
            VelocityVector velVec = (VelocityVector)this.m_model.GetParameter(Parameters.VelVec);

            // With a cell list the values come from GetCellValues, so row l lines up with
            // cellIdx[l] and with DEPTH[l].
            if (cellIdx != null)
            {
                values = this.GetCellValues(time, timeIdx, cellIdx);
            }
            float FLUXG;
            float[] DEPTH = null;
            // One depth per listed cell. When it is null, each cell's stored Depth is used and no
            // dry-cell masking is applied.
            DEPTH = this.m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false); ;
            ArrayResize.Resize3D(ref fluxes, this.m_NC, LC, this.m_NK);
            int iu = 0;

            for (int l = 0; l < LC; l++)
            {
                iu = cellIdx == null ? l : cellIdx[l];
                Cell cell = this.m_model.Grid.Cells[iu];
                for (int k = 0; k < this.m_model.Grid.KC; k++)
                {
                    float depth = DEPTH != null ? DEPTH[l] : cell.Depth;
                    a = values[0][l][k];
                    b = values[1][l][k];
            
                    // Cramer's rule for the second unknown: f = (b*CUE - a*CUN) / (CVN*CUE -
                    // CVE*CUN).
                    f = -(-b * cell.CUE + a * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);

                    // When CVE outweighs CUE by more than a factor of 1000, dividing by a
                    // near-zero CUE would give a huge value, so e takes b directly instead of
                    // back-substituting.
                    if (Math.Abs(cell.CVE / cell.CUE) > 1000)
                    {
                        e = b;
                    }
                    else
                    {
                        // Back-substitution into a = CUE*e + CVE*f.
                        e = (a - f * cell.CVE) / cell.CUE;
                    }
                    float FLUX = depth * m_model.Grid.GetDZC(k);
                    // Absolute values are summed, so the result is a magnitude and carries no flow
                    // direction.
                    FLUXG = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    // Cells with depth at or below HOFF report NaN, but only when a depth array
                    // was read.
                    fluxes[0][l][k] = DEPTH != null && DEPTH[l] <= this.m_model.HOFF ? float.NaN : FLUXG;
                }
            }
            return fluxes;
        }
        /// <summary>
        /// Returns one row of discharges, [1][cells], built from the vertically aggregated velocity
        /// vector. LayerOption 0 uses the full depth as the thickness, and a positive option uses
        /// the thickness of layer LayerOption - 1. Example: option 2 with depth 4 and DZC(1) 0.25
        /// uses a thickness of 1.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;

            int IGRIDV = this.m_model.Grid.IGRIDV;
            float[] Fluxes = new float[LC];
            float u = 0, v = 0, uProj = 0, vProj = 0,FLUXG=0;

            float[] DEPTH = null;

            DEPTH = this.m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false); ;
            // A null depth makes the whole result null, unlike GetValues, which falls back to
            // stored depths; the NaN mask below reads DEPTH directly.
            if (DEPTH == null) { return null; }
            timeIdx = this.GetTimeIdx(time, timeIdx);
             
            VelocityVector velVec = (VelocityVector)this.m_model.GetParameter(Parameters.VelVec);
            // Components come from the VelVec parameter's own aggregation, so the layer option is
            // applied to the velocity before the flux is formed.
            float[][] aggrValues = velVec.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
            int iu = 0;

            for (int l = 0; l < LC; l++)
            {
                iu = cellIdx == null ? l : cellIdx[l];
                Cell cell = this.m_model.Grid.Cells[iu];
                float depth = DEPTH != null ? DEPTH[l] : cell.Depth;
                u = aggrValues[0][l];
                v = aggrValues[1][l];

                // Same inversion of the cell coefficients as in GetValues, including the
                // 1000-ratio fallback.
                vProj = -(-v * cell.CUE + u * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);

                if (Math.Abs(cell.CVE / cell.CUE) > 1000)
                {
                    uProj = v;
                }
                else {
                    uProj = (u - vProj * cell.CVE) / cell.CUE;
                }

               

                if (lyrOpts.LayerOption > 0)
                {
                    float vel = depth * m_model.Grid.GetDZC(lyrOpts.LayerOption - 1);
                    FLUXG = Math.Abs(cell.DX * vel * vProj) + Math.Abs(cell.DY * vel * uProj);
                }
                else if (lyrOpts.LayerOption == 0)
                {
                    FLUXG = Math.Abs(cell.DX * depth * vProj) + Math.Abs(cell.DY * depth * uProj);
                }
                Fluxes[l] = DEPTH[l] <= this.m_model.HOFF ? float.NaN : FLUXG;
            }
            return new float[][] { Fluxes };
        }

        /// <summary>
        /// Builds [cells][steps][3] discharge series from timeIdxBegin to timeIdxEnd. Only slot 0
        /// holds the value, and all three slots are NaN for dry cells. LayerOption -4 is sent to
        /// the boundary withdrawal series. timeIdxEnd is clamped to the last stored time and, on
        /// escape, lowered to the last finished index, so the caller knows how many rows are valid.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            if (lyrOpts.LayerOption == -4) 
            {
                    return GetTS_Withdrawal(timeIdxBegin, ref timeIdxEnd, lyrOpts, cellIdx, m_diag);
            }

            // Stored times for this parameter. When null, every step is stamped with TBEGIN and
            // the end index is not clamped.
            double[] times = m_model.GetTimes(ID, false, null, -1);

            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            // Example: begin 5 and end 9 give 5 steps, stored in rows t = 0 to 4.
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int i, j;
            float[][][] fluxes = null;
                       
            float[][] AGGRValues = new float[2][];
            float[][][] cellL2Values = null;
            float[] DEPTH = null;
            float[] BELV = null;

            float a = 0, b = 0, e = 0, f = 0;
            float currentval = 0, FLUX = 0;
            float depth = 0, belv = 0;
            double time = 0;

            

            OutputWS OUTWS = m_model.Results.OutputWS;
            // Layout is [cell][step][slot], the reverse of the [class][cell][layer] order that
            // GetValues returns.
            ArrayResize.Resize3D(ref fluxes, LC, nTimes, 3);
            
            // Each file's prior open state is recorded so that only files opened here are closed,
            // both at the end and on the early return.
            bool m_outIsOpen = this.m_out != null ? this.m_out.IsOpened : false;
            if (this.m_out != null && !m_outIsOpen) { this.m_out.Open(false); }
            bool OUTWSIsOpen = OUTWS != null && OUTWS.IsOpened;
            if (OUTWS != null && !OUTWSIsOpen) { OUTWS.Open(false); }

            if (m_diag != null) m_diag.Reset(nTimes);
           
            // The escape flag is cleared so that an earlier cancel does not stop this load at
            // once.
            Utilities.isEscape = false;
            for (int t = 0; t < nTimes; t++)
            {
                i = timeIdxBegin + t;
                // On escape, nTimes and timeIdxEnd are cut back to the steps already finished; the
                // later rows stay allocated but unfilled.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = t;
                    timeIdxEnd = i - 1;
                    break;
                }

                    time = times == null ? m_model.Timing.TBEGIN : times[i];
                    DEPTH = m_model.Results.GetWaterDepth(time, i, cellIdx, false, false); ;
                                 
                    if (lyrOpts.LayerOption == -3)
                    {                       
                        // Bottom elevation is read only for layer option -3; other options pass
                        // each cell's stored BELV.
                        BELV = m_model.Results.GetBottomElevation(-1, i, cellIdx, false);                      
                    }

                        // Raw layered components for the requested cells at step i: [0] and [1]
                        // are the two horizontal components, and each row holds one cell's layers.
                        cellL2Values = GetCellValues(-1, i, cellIdx);
                    // A failed read closes the files opened here and returns null, which drops any
                    // steps already computed.
                    if (cellL2Values == null) 
                    {
                        if (this.m_out != null && !m_outIsOpen) { this.m_out.Close(); }
                        if (OUTWS != null && !OUTWSIsOpen) { OUTWS.Close(); }
                        return null; 
                    }
                
                for (int k = 0; k < LC; k++)
                {
                    j = cellIdx == null ? k : cellIdx[k];
                    Cell cell = this.m_model.Grid.Cells[j];
                    depth = DEPTH != null ? DEPTH[k] : cell.Depth;
                    belv = BELV != null ? BELV[k] : cell.BELV;                  
                    // Each component is reduced to values for the cell by the layer option, using
                    // the cell's depth, bottom elevation and lyrOpts.Level; only element [0] of
                    // each result is used.
                    AGGRValues[0] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, cellL2Values[0][k], depth, belv, lyrOpts.Level);
                    AGGRValues[1] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, cellL2Values[1][k], depth, belv, lyrOpts.Level);

                    a = AGGRValues[0][0];
                    b = AGGRValues[1][0];

                    f = -(-b * cell.CUE + a * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);

                    if (Math.Abs(cell.CVE / cell.CUE) > 1000)
                    {
                        e = b;
                    }
                    else
                    {
                        e = (a - f * cell.CVE) / cell.CUE;
                    }

                    if (lyrOpts.LayerOption == 0)
                    {
                        FLUX = depth;
                        // Full water depth is the thickness for the depth-wide option.
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }
                    else if (lyrOpts.LayerOption > 0)
                    {
                        // A positive option is a 1-based layer number, so layer LayerOption - 1
                        // sets the thickness.
                        FLUX = depth * m_model.Grid.GetDZC(lyrOpts.LayerOption - 1);
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }                                       

                    // This first mask depends on DEPTH being read; the loop below masks all three
                    // slots whenever the depth used, read or stored, is at or below HOFF.
                    fluxes[k][t][0] = DEPTH != null && depth <= this.m_model.HOFF ? float.NaN : currentval;

                    for (int d = 0; d < fluxes[k][t].Length; d++)
                    {


                            if (depth <= this.m_model.HOFF)
                            {
                                fluxes[k][t][d] = float.NaN;
                            }
                    }
                                    
               
                }
               
                // Without stored times, the step time and the model end time are reported.
                if (m_diag != null) m_diag.UpdateText(nTimes, t, time, times == null ? m_model.Timing.TEND : times[timeIdxEnd], true);
            }
            if (this.m_out != null && !m_outIsOpen) { this.m_out.Close(); }
            if (OUTWS != null && !OUTWSIsOpen) { OUTWS.Close(); }
            return fluxes;
        }

        /// <summary>
        /// Series for layer option -4. At each step the velocity of the cells in BCGroup is reduced
        /// by GetValue_Withdrawal to one value per component. That same pair is then projected and
        /// scaled with each requested cell's own coefficients, dimensions and depth. Returns null
        /// without the velocity output file. A failed read ends the loop early and trims timeIdxEnd
        /// rather than returning null.
        /// </summary>
        private float[][][] GetTS_Withdrawal(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {

            if (m_out == null) { return null; }
            double[] times = m_model.GetTimes(ID, false, null, -1);

            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int i, j;

            float[][][] fluxes = null;
            float[][] AGGRValues = new float[2][] { new float[1], new float[1] };
            float[][][] cellL2Values = null;

            ArrayResize.Resize2D<float[]>(ref fluxes, 3, 3);
            float[] DEPTH = null;

            float a = 0, b = 0, e = 0, f = 0;
            float currentval = 0, FLUX = 0;
            float depth = 0;
            double time = 0;

            // Layout is [cell][step][slot], and only slot 0 receives the discharge.
            ArrayResize.Resize3D(ref fluxes, LC, nTimes, 3);

            bool m_outIsOpen = m_out.IsOpened;
            if (!m_outIsOpen) { m_out.Open(false); }
            bool OUTWSIsOpen = m_model.Results.OutputWS != null && m_model.Results.OutputWS.IsOpened;
            if (m_model.Results.OutputWS != null && !OUTWSIsOpen) { m_model.Results.OutputWS.Open(false); }

            if (m_diag != null) m_diag.Reset(nTimes);
           

            Utilities.isEscape = false;
            for (int t = 0; t < nTimes; t++)
            {
                i = timeIdxBegin + t;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = t;
                    timeIdxEnd = i - 1;
                    break;
                }
                // Without stored times, every step reads index 0 at TBEGIN.
                i = times == null ? 0 : i;
                time = times == null ? m_model.Timing.TBEGIN : times[i];
                DEPTH = m_model.Results.GetWaterDepth(time, i, cellIdx, false, false); ;

                // The boundary cell list is looked up again at each step.
                int[] BCcells = GetBCCells(m_model, BCGroup);
                cellL2Values = GetCellValues(-1, i, BCcells);

                // A missing read keeps the steps already done and sets timeIdxEnd to the step
                // before this one.
                if (cellL2Values == null)
                {
                    nTimes = t;
                    timeIdxEnd = i - 1;
                    break;
                }

                // Both components share one time and boundary group, so a and b are the same for
                // every cell in the step and only the cell geometry varies.
                AGGRValues[0][0] = GetValue_Withdrawal(m_model, time, BCGroup, i, cellL2Values[0]);
                AGGRValues[1][0] = GetValue_Withdrawal(m_model, time, BCGroup, i, cellL2Values[1]);

                for (int k = 0; k < LC; k++)
                {
                    j = cellIdx == null ? k : cellIdx[k];
                    Cell cell = m_model.Grid.Cells[j];
                    depth = DEPTH != null ? DEPTH[k] : cell.Depth;

                    a = AGGRValues[0][0];
                    b = AGGRValues[1][0];

                    f = -(-b * cell.CUE + a * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);

                    if (Math.Abs(cell.CVE / cell.CUE) > 1000)
                    {
                        e = b;
                    }
                    else
                    {
                        e = (a - f * cell.CVE) / cell.CUE;
                    }                

                    if (lyrOpts.LayerOption == 0)
                    {
                        FLUX = depth;
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }
                    else if (lyrOpts.LayerOption > 0)
                    {
                        FLUX = depth * m_model.Grid.GetDZC(lyrOpts.LayerOption - 1);
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }


                    // Cells at or below HOFF are masked in every slot.
                    fluxes[k][t][0] = DEPTH != null && depth <= this.m_model.HOFF ? float.NaN : currentval;

                    for (int d = 0; d < fluxes[k][t].Length; d++)
                    {
                        if (depth <= m_model.HOFF)
                        {
                            fluxes[k][t][d] = float.NaN;
                        }
                    }

                    for (int d = 0; d < fluxes[k][t].Length; d++)
                    {
                        if (depth <= m_model.HOFF)
                        {
                            fluxes[k][t][d] = float.NaN;
                        }                        
                    }

                }
           
                if (m_diag != null) m_diag.UpdateText(nTimes, t, time, times == null ? m_model.Timing.TEND : times[timeIdxEnd], true);
            }

            // Only files opened by this call are closed.
            if (!m_outIsOpen) { m_out.Close(); }
            if (m_model.Results.OutputWS != null && !OUTWSIsOpen) { m_model.Results.OutputWS.Close(); }
           
            return fluxes;
        }

        /// <summary>
        /// Builds a discharge series for one cell from its high-frequency output file.
        /// GetLocationHF gives the point index and the subset r, whose file must exist. Each
        /// snapshot inside [timeBegin, timeEnd] reads depth, the optional bottom elevation and the
        /// velocity vector at that point. These are aggregated by layer option and passed through
        /// the same projection and flux formula as GetValues. times receives the file's full
        /// snapshot time list.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF, IODiagnostic m_diag=null)
        {
            
            float[][] fluxes = null;
            int r, iPt;
            float[][] HFFluxes = null;
            float currentval = 0, FLUX = 0;
            float a = 0, b = 0,e=0, f = 0;

            // int.MinValue marks a cell with no high-frequency location, and the method then
            // returns null.
            iPt = Parameter.GetLocationHF(cell, this.m_model, out r);
            if (iPt == int.MinValue) { return null; }

            float depth, belv;
            int nPoints = this.m_model.Linkage.Subsets[r].Locations.Count;
            // The file name is built from subset r; a missing file returns null before anything is
            // opened.
            string HFFileName = GetFileNameHF(r);
            if (!System.IO.File.Exists(HFFileName)) { return null; }

            bool isOpened = outputHF.IsOpened;
            if (!isOpened) { outputHF.Open(HFFileName, true); }

            ((OutputHF_HYD)outputHF).nPoints = nPoints;
            // One row per snapshot with three slots each; only slot 0 is filled.
            int iSize = outputHF.SnapShots;
            ArrayResize.Resize2D<float>(ref fluxes, iSize, 3);

            float[][] ret_val_HF = new float[3][];
            ArrayResize.Resize2D<float>(ref ret_val_HF, 3, 3);

            outputHF.ReadTimes(false, m_diag);

            // If no times were read, a zero-filled array is created so that the first entry can be
            // set and the window test can still run.
            if (outputHF.Times == null) { outputHF.Times = new double[outputHF.SnapShots]; }
            // The first snapshot is always stamped with the model start time, overriding whatever
            // was read.
            outputHF.Times[0] = this.m_model.Timing.TBEGIN;

            if (m_diag != null) m_diag.Reset(iSize);

            Utilities.isEscape = false;
            int c = 0;
            int last = -1;
            for (int t = 0; t < iSize; t++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    iSize = t;
                    break;
                }

                // Only snapshots inside the window are computed, and c counts them. Rows are
                // indexed by t, so they line up with the returned snapshot times.
                if (Utilities.IsBetween(outputHF.Times[t], timeBegin, timeEnd))
                {
                    float[][] values_WL = null;
                    values_WL = outputHF.ReadDataHF(Parameters.WaterDepth, t, nPoints, iPt);

                    float[][] values_BEV = null;
                    if (lyrOpts.LayerOption == -3) { values_BEV = outputHF.ReadDataHF(Parameters.Bottom_Elevation, t, nPoints, iPt); }

                    // Missing depth or elevation reads fall back to the cell's stored values, and
                    // the NaN mask below applies only when depth was read.
                    depth = values_WL != null ? values_WL[0][0] : cell.Depth;
                    belv = values_BEV != null ? values_BEV[0][0] : cell.BELV;

                    HFFluxes = outputHF.ReadDataHF(Parameters.VelVec, t, nPoints, iPt);

                    // A missing row ends the loop and shrinks iSize to the snapshots already
                    // visited.
                    if (fluxes[t] == null) { iSize = t; break; }
                    ret_val_HF[0] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, HFFluxes[0], depth, belv, lyrOpts.Level);
                    ret_val_HF[1] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, HFFluxes[1], depth, belv, lyrOpts.Level);

                    a = ret_val_HF[0][0];
                    b = ret_val_HF[1][0];

                    f = -(-b * cell.CUE + a * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);

                    if (Math.Abs(cell.CVE / cell.CUE) > 1000)
                    {
                        e = b;
                    }
                    else
                    {
                        e = (a - f * cell.CVE) / cell.CUE;
                    }

                    if (lyrOpts.LayerOption == 0)
                    {
                        FLUX = depth;
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }
                    else if (lyrOpts.LayerOption > 0)
                    {
                        FLUX = depth * m_model.Grid.GetDZC(lyrOpts.LayerOption - 1);
                        currentval = Math.Abs(cell.DX * FLUX * f) + Math.Abs(cell.DY * FLUX * e);
                    }


                    fluxes[t][0] = values_WL != null && depth <= this.m_model.HOFF ? float.NaN : currentval;

                    c++;
                    last = t;

                }

                // Progress reports the snapshot time against the model end time.
                if (m_diag != null) m_diag.UpdateText(iSize, t, outputHF.Times[t], this.m_model.Timing.TEND, true);
            }

            times = outputHF.Times;
            // The file is closed here if it is open, whether or not this call opened it.
            if (outputHF.IsOpened) { outputHF.Close(); }

            // The array is trimmed after the last matching snapshot. For example, with snapshots
            // 2 to 6 matching, 7 rows are kept, and with no matches the result is empty.
            iSize = c < 1 ? 0 : last + 1;

            ArrayResize.Resize2D<float>(ref fluxes, iSize, 3);

            return fluxes;
        }     
    }



    /// <summary>
    /// Exposes component 0 of the base velocity vector as a one-class parameter; each member reads
    /// the full vector and keeps only that component.
    /// </summary>
    public class X_Velocity: VelocityVector
    {
        public X_Velocity(Model model): base(model, Parameters.VelX)
        {
            Name = "X-Velocity";
            Desc ="X-Velocity"; 
            Abbr ="VelX";

            this.m_NC = 1;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// With a cell list, the result comes from GetCellValues, which already selects component
        /// 0. Otherwise component 0 of the grid-wide read is wrapped in a new outer array, and a
        /// null component gives null.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {

            if (cellIdx != null) { return this.GetCellValues(time, timeIdx, cellIdx); }
            float[][][] values = base.GetValues(time, timeIdx, cellIdx);

            float[][] b = values[0];
            if (b == null) { return null; }
            return new float[][][] { b };
        }

        /// <summary>
        /// Keeps component 0 of the high-frequency read at the given point, or returns null if the
        /// read failed.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {

            float[][] fRet = new float[1][];
            float[][] values = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (values != null) { fRet[0] = values[0]; } else { return null; }
            return fRet;

        }

        /// <summary>
        /// Keeps component 0 of the per-cell read, so rows follow the order of cellIdx.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = base.GetCellValues(time, timeIdx, cellIdx);

            float[][] b = values[0];
            if (b == null) { return null; }
            return new float[][][] { b };
        }
    }

    /// <summary>
    /// Same single-component pattern as X_Velocity, using component 2 of the base vector.
    /// </summary>
    public class Z_Velocity: VelocityVector
    {
        public Z_Velocity(Model model): base(model, Parameters.VelZ)
        {
            Name = "Z-Velocity";
            Desc ="Z-Velocity"; 
            Abbr ="VelZ";

            this.m_NC = 1;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null) { return this.GetCellValues(time, timeIdx, cellIdx); }

            float[][][] values = base.GetValues(time, timeIdx, cellIdx);
            // Index 2 is the third component of the base result.
            float[][] b = values[2];
            if (b == null) { return null; }
            return new float[][][] { b };
        }

        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {

            float[][][] values = base.GetCellValues(time, timeIdx, cellIdx);

            float[][] b = values[2];
            if (b == null) { return null; }
            return new float[][][] { b };
        }

        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {

            float[][] fRet = new float[1][];
            float[][] values = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (values != null) { fRet[0] = values[2]; } else { return null; }
            return fRet;

        }
    }
    /// <summary>
    /// Same single-component pattern, using component 1 of the base vector.
    /// </summary>
    public class Y_Velocity : VelocityVector
    {
        public Y_Velocity(Model model) : base(model, Parameters.VelY)
        {
            Name = "Y-Velocity";
            Desc = "Y-Velocity";
            Abbr = "VelY";

            this.m_NC = 1;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {

            if (cellIdx != null) { return this.GetCellValues(time, timeIdx, cellIdx); }
            float[][][] values = base.GetValues(time, timeIdx, cellIdx);

            float[][] b = values[1]; 
            if (b == null) { return null; }
            return new float[][][] { b };
        }

        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellIdx = null)
        {

            float[][][] values = base.GetCellValues(time, timeIdx, cellIdx);

            float[][] b = values[1];
            if (b == null) { return null; }
            return new float[][][] { b};
        }

        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {

            float[][] fRet = new float[1][];
            float[][] values = base.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (values != null) { fRet[0] = values[1]; } else { return null; }
            return fRet;

        }
    }

    /// <summary>
    /// Base for concentration-like results read from the water-column output file. It has one class
    /// over KC layers, a valid minimum of 0, and high-frequency files named with the HFRE_WC_
    /// prefix. Initial conditions are empty here, and subclasses supply them.
    /// </summary>
    public class WaterColumn:Parameter
    {
        public WaterColumn(Model model, Parameters id): base(model, id)
        {
            Group = Group.WaterColumn;

            this.m_NC = 1;
            this.m_NK = model.Grid.KC;

            this.m_units = new Units[2];
            // Both unit slots are milligrams per liter, so either choice shows the same numbers.
            this.m_units[0] = new UnitDensityMilligramPerLiter();
            this.m_units[1] = new UnitDensityMilligramPerLiter();


            this.m_out = model.Results.OutputWC;
            this.m_prefixNameHF = "HFRE_WC_";
            this.m_ValidMin = 0;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// No initial condition at this level, so GetValues returns null for time index 0 unless a
        /// subclass overrides this.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            return null;
        }

        public override void SetIC(float[][][] values) { }

        /// <summary>
        /// A time index of 0 or less means the initial condition. Later indices are read from
        /// m_out, and the result stays null when there is no output file.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            timeIdx = this.GetTimeIdx(time, timeIdx);
            if (timeIdx <= 0) { values = this.GetIC(cellIdx); }
            else if (timeIdx > 0 && this.m_out != null) { values = this.m_out.ReadData(ID, timeIdx, cellIdx); }
            return values;
        }   

        /// <summary>
        /// Returns [cells][m_NK] values for one time. A ClassOption above m_NC gives null, a
        /// positive ClassOption selects class ClassOption - 1, and 0 sums every class while
        /// skipping NaN. Example: two classes holding 1.5 and NaN in a layer give 1.5. Layers below
        /// the cell's first active layer KL - 1 stay 0.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > this.m_NC) { return null; }

            float[][][] values = this.GetValues(time, timeIdx, cellIdx);
            int l;
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            float[][] layerValues = null;
            Cell cell = null;

            ArrayResize.Resize2D(ref layerValues, LC, this.m_NK);

            if (values != null)
            {
                for (int i = 0; i < LC; i++)
                {
                    l = cellIdx == null ? i : cellIdx[i];
                    cell = this.m_model.Grid.Cells[l];
                    // Each row starts at zero, so the += for a selected class writes that class
                    // value itself.
                    layerValues[i] = new float[this.m_NK];
                    for (int k = cell.KL - 1; k < this.m_NK; k++)
                    {
                        if (lyrOpts.ClassOption > 0)
                        {
                            layerValues[i][k] += values[lyrOpts.ClassOption - 1][i][k];
                        }
                        else if (this.m_NC > 0)
                        {
                            // Reset before summing so the row holds only this layer's class total.
                            layerValues[i][k] = 0;
                            for (int w = 0; w < this.m_NC; w++)
                            {
                                if (!float.IsNaN(values[w][i][k]))
                                {
                                    layerValues[i][k] += values[w][i][k];
                                }
                            }
                        }
                        else if (!float.IsNaN(values[0][i][k]))
                        {
                            layerValues[i][k] += values[0][i][k];
                        }
                    }
                }
                return layerValues;
            }
            return null;
        }

        /// <summary>
        /// Builds [cells][steps][3] series. cellIdx must not be null, because its length sizes the
        /// result. Times come from m_out and both ends are clamped to the stored list. Layer option
        /// -4 gives every requested cell the single boundary withdrawal value of BCGroup. Other
        /// options aggregate each cell's layers with VerticalAggregation.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
         
            float[][][] values = null;
            int LC = cellIdx.Length;
            int i, j;
            float[][] working = null;
            float[] DEPTH = null;

            float[] BELV = null;

            float depth, belv;
            bool m_outIsOpen = false; bool OutWSisOpen = false;
            OutputWS OUTWS = this.m_model.Results.OutputWS;
            if (this.m_out != null)
            {
                m_outIsOpen = this.m_out.IsOpened;
                if (!m_outIsOpen) { this.m_out.Open(false); }
            }
            if (OUTWS != null) { OutWSisOpen = OUTWS.IsOpened; }
            if (!OutWSisOpen && OUTWS != null) { OUTWS.Open(false); }
            double[] the_times = null;
            if (this.m_out != null) { the_times = this.m_out.ReadTimes(false, m_diag); }
            // Without an output file the result stays null.
            if (this.m_out == null) { return values; }
            timeIdxEnd = the_times != null ? Math.Min(timeIdxEnd, the_times.Length - 1) : timeIdxEnd;
            // A begin index past the stored list is pulled back to the last stored time.
            if (the_times != null && timeIdxBegin >= the_times.Length) { timeIdxBegin = the_times.Length - 1; }
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref values, LC, nTimes, 3);

            // Start and end times feed only the progress display.
            double time = the_times == null ? this.m_model.Timing.TBEGIN : the_times[timeIdxBegin];
            double timeEnd = the_times == null ? this.m_model.Timing.TEND : the_times[timeIdxEnd];

            if (m_diag != null) m_diag.Reset(nTimes);

            Utilities.isEscape = false;
            for (int t = 0; t < nTimes; t++)
            {
                i = timeIdxBegin + t;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = t;
                    timeIdxEnd = i - 1;
                    break;
                }
                if (the_times == null)
                {
                    time = this.m_model.Timing.TBEGIN;
                }
                else { time = the_times[i]; }

                 DEPTH = this.m_model.Results.GetWaterDepth(time, i, cellIdx, false, false);

                // Bottom elevation is read only for layer option -3; otherwise each cell's stored
                // BELV is used.
                if (lyrOpts.LayerOption==-3) { BELV = m_model.Results.GetBottomElevation(time,i,cellIdx, false); }

                

               
                if (lyrOpts.LayerOption == -4)
                {
                    int[] BCcells = GetBCCells(m_model, BCGroup);
                    // Layered values of the boundary cells, reduced below by GetValue_Withdrawal
                    // to one value for the step.
                    working = GetLayeredValues(-1, i, lyrOpts, BCcells);

                    float BcVal = GetValue_Withdrawal(m_model, time, BCGroup, i, working);
                    
                    // A missing read keeps the finished steps and sets timeIdxEnd to the step
                    // before this one.
                    if (working == null)
                    {
                        nTimes = t;
                        timeIdxEnd = i - 1;
                        break;
                    }

                    for (int k = 0; k < LC; k++)
                    {
                        j = cellIdx == null ? k : cellIdx[k];
                        Cell cell = this.m_model.Grid.Cells[j];
                        depth = DEPTH != null ? DEPTH[k] : cell.Depth;

                        // Every requested cell gets the same boundary value in slot 0, and dry
                        // cells are then masked in every slot.
                        values[k][t][0] = BcVal;

                        for (int d = 0; d < values[k][t].Length; d++)
                        {
                            if (depth <= this.m_model.HOFF)
                            {
                                values[k][t][d] = float.NaN;
                            }
                        }          
                        
                    }
                }
                else
                {
                    working = GetLayeredValues(-1, i, lyrOpts, cellIdx);
                    if (working == null)
                    {
                        nTimes = t;
                        timeIdxEnd = i - 1;
                        break;
                    }
                    for (int k = 0; k < LC; k++)
                    {
                        j = cellIdx == null ? k : cellIdx[k];
                        Cell cell = this.m_model.Grid.Cells[j];
                        depth = DEPTH != null ? DEPTH[k] : cell.Depth;
                        belv = BELV != null ? BELV[k] : cell.BELV;
                        // The aggregation result replaces the preallocated row, so its length sets
                        // how many slots the masking loop visits.
                        values[k][t] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, working[k], depth, belv, lyrOpts.Level);

                        for (int d = 0; d < values[k][t].Length; d++)
                        {
                            if (depth <= this.m_model.HOFF)
                            {
                                values[k][t][d] = float.NaN;
                            }
                        }
                    }
                }



                if (m_diag != null) m_diag.UpdateText(nTimes, t, time, timeEnd, true);
            }
            // Only files opened by this call are closed.
            if (this.m_out != null && !m_outIsOpen) { this.m_out.Close(); }
            if (!OutWSisOpen && OUTWS != null) { OUTWS.Close(); }
            return values;
        }
    }

    /// <summary>
    /// Editable salinity in parts per thousand, valid from the inherited minimum of 0 up to 50,
    /// with initial conditions held in SaltModule.IC.
    /// </summary>
    public class Salinity : WaterColumn
    {
        public Salinity(Model model) : base(model, Parameters.Salinity) 
        {
            Name = "Salinity";
            Desc = "Salinity"; 
            Abbr = "";
 
            this.m_editable = true;
            this.m_NC = 1;

            this.m_units = new Units[2];
            this.m_units[0] = new UnitSalinityPPT();
            this.m_units[1] = new UnitSalinityPPT();

            this.m_ValidMax = 50;
        }

       /// <summary>
       /// Without a cell list, the module's own IC array is returned, so changes to it change the
       /// module. With a list, a new [1][cells][m_NK] array is built whose rows are the module's
       /// row arrays for those cells. These rows are filled only when ISTOPT[1] &gt; 0 and IC
       /// exists.
       /// </summary>
       public override float[][][] GetIC(int[] cellIdx = null)
       {
            if (cellIdx == null){ return this.m_model.SaltModule.IC; }

            float[][][] values = new float[1][][];
           int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
           ArrayResize.Resize3D<float>(ref values, 1, LC, this.m_NK);

            if (this.m_model.ISTOPT[1] > 0 && this.m_model.SaltModule.IC != null)
            {
                for (int j = 0; j < LC; j++)
                {
                    int l = cellIdx == null ? j : cellIdx[j];
                    values[0][j] = this.m_model.SaltModule.IC[0][l];
                }
            }
            return values;
       }

        /// <summary>
        /// Replaces the module's initial-condition array with the given reference.
        /// </summary>
        public override void SetIC(float[][][] values){ this.m_model.SaltModule.IC = values; }

        /// <summary>
        /// Writes class 0 at the given cell and layer whatever clsIdx is, and needs SaltModule.IC
        /// to be set.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            this.m_model.SaltModule.IC[0][cellIdx][lyrIdx] = value;
        }
    }

    /// <summary>
    /// Editable water temperature in Celsius or Fahrenheit, valid from -2.5 to 50, with initial
    /// conditions held in TempModule.IC.
    /// </summary>
    public class Temperature : WaterColumn
    {
        public Temperature(Model model) : base(model, Parameters.Temperature) 
        {
            Name = "Temperature";
            Desc = "Water Temperature";
            Abbr = "";

            this.m_editable = true;
            this.m_NC = 1;
           
            this.m_units = new Units[2];
            this.m_units[0] = new UnitTemperatureCelsius();
            this.m_units[1] = new UnitTemperatureFahrenheit();

            this.m_ValidMin = -2.5f;
            this.m_ValidMax = 50;
        }

        /// <summary>
        /// Works like Salinity.GetIC but without the option check, so a cell list needs
        /// TempModule.IC to be set. The returned rows share their arrays with the module.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {

            if (cellIdx == null) { return m_model.TempModule.IC; }

            float[][][] values = new float[1][][];
            int LC = cellIdx == null ? this.m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref values, 1, LC, this.m_NK);
            for (int j = 0; j < LC; j++)
            {
                int l = cellIdx == null ? j : cellIdx[j];
                values[0][j] = this.m_model.TempModule.IC[0][l];
            }
            return values;
        }

        public override void SetIC(float[][][] values) { this.m_model.TempModule.IC = values; }
        /// <summary>
        /// Writes class 0 at the given cell and layer whatever clsIdx is.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            this.m_model.TempModule.IC[0][cellIdx][lyrIdx] = value;
        }
    }
}
