using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using Microsoft.Win32;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Derived total phosphorus: the sum of the phosphorus constituents plus a share of the algae,
    /// for each cell and layer.
    /// </summary>
    public class TotalPhosphorus : WaterQuality
    {
        public TotalPhosphorus(Model model)
            : base(model, Parameters.WQ_TP)
        {
            Name = "Total Phosphorus";
            Desc = "Total Phosphorus (TP) (Derived)";
            Abbr = "TP";
            // A single derived component.
            m_NC = 1;
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            // Output older than version 1.03 has separate constituents in place of the WQ_Bio
            // algae series, so each format has its own summation.
            if (!IsVer103())
                return GetValues102(time, timeIdx, cellList);

            return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // Without a cell list, every grid cell 0..LC-1 is returned in grid order.
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] values = null;

            //read values for constituents that compose TP
            float[][][] TPValues = new float[4][][];
            float[][][] algaeValues = null;
            float PRefr = 0.0f;

            // Resolve the index from time first. Index 0 then takes the initial-condition branch,
            // because output at index 0 is not read here.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                //read constituent data
                values = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
                // Only component 0 of each constituent is kept, as a [cell][layer] array.
                if (values != null) TPValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
                if (values != null) TPValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_DOP, timeIdx, cellList);
                if (values != null) TPValues[2] = values[0];

                values = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
                if (values != null) TPValues[3] = values[0];

                // Algae keep every component, one per algae class, for the per-class loop below.
                algaeValues = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);
            }
            else
            {
                //use ICs at tIdx==0 so output is 0
                values = GetWQIC(Parameters.WQ_ROP, cellList);
                if (values != null) TPValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values != null) TPValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values != null) TPValues[2] = values[0];

                values = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values != null) TPValues[3] = values[0];

                algaeValues = GetWQIC(Parameters.WQ_Bio, cellList);
            }


            //calculate TP values
            values = ArrayResize.New<float>(1, nCells, m_NK);
            for (int nc = 0; nc < nCells; nc++)
            {
                // Output rows follow the position in cellList, while the grid lookup needs the
                // actual cell index.
                int cellIdx = cellList == null ? nc : cellList[nc];
                // KL is 1-based, so KL - 1 is the first layer index used. Layers below it are
                // never written and keep the zeros from allocation.
                int kStart = m_model.Grid.Cells[cellIdx].KL - 1;

                for (int k = kStart; k < m_NK; k++)
                {
                    //mg/L as PHOS
                    //add up phosphorus constituents
                    for (int c = 0; c < 4; c++)
                    {
                        // A missing constituent is skipped rather than treated as an error, so TP
                        // becomes the sum of whatever series could be read.
                        if (TPValues[c] != null)
                            values[0][nc][k] += TPValues[c][nc][k];
                    }

                    //Algae-P needs to be adjusted before being included in TP
                    if (algaeValues != null)
                    {
                        //calculate P-refractory adjustment factor
                        if (TPValues[3] != null)
                        {
                            // PRefr = 1 / (CPprm1 + CPprm2 * exp(-CPprm3 * P4D)). With CPprm1 =
                            // 42, CPprm2 = 85, CPprm3 = 200 and P4D = 0.01 it is 1 / (42 + 85 *
                            // 0.135), about 0.0187. PRefr is not reset per layer: when P4D is
                            // absent it keeps its last value, and from the start that is 0, so
                            // algae then add nothing.
                            PRefr = 1.0f / (float)(wq.CPprm1 + wq.CPprm2 *
                                    Math.Exp(-wq.CPprm3 * TPValues[3][nc][k]));
                        }

                        //convert algae from mg/L as C to mg/L as P and adjust
                        for (int c = 0; c < m_model.NALGAE; c++)
                        {
                            // Only algae classes whose mobility_flag is 1 count toward TP; other
                            // classes are skipped.
                            if (m_model.PhytoModule.Classes[c].mobility_flag == 1)
                            {
                                // algaeValues is indexed by algae class first, so it must hold at
                                // least NALGAE components.
                                values[0][nc][k] += algaeValues[c][nc][k] * PRefr;
                            }
                        }
                    }//P-Refractory Model
                }
            }

            return values;
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] values = null;

            //read values for constituents that compose TP
            float[][][] TPValues = new float[7][][];
            float PRefr = 0.0f;

            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                //read constituent data
                values = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                if (values != null) TPValues[0] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                if (values != null) TPValues[1] = values[0];

                values = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                if (values != null) TPValues[2] = values[0];

                values = m_out.ReadData(Parameters.WQ_ROP, timeIdx, cellList);
                if (values != null) TPValues[3] = values[0];

                values = m_out.ReadData(Parameters.WQ_LOP, timeIdx, cellList);
                if (values != null) TPValues[4] = values[0];

                values = m_out.ReadData(Parameters.WQ_DOP, timeIdx, cellList);
                if (values != null) TPValues[5] = values[0];

                values = m_out.ReadData(Parameters.WQ_P4D, timeIdx, cellList);
                if (values != null) TPValues[6] = values[0];
            }
            else
            {
                //use ICs at tIdx==0 so output is 0
                values = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values != null) TPValues[0] = values[0];

                values = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values != null) TPValues[1] = values[0];

                values = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values != null) TPValues[2] = values[0];

                values = GetWQIC(Parameters.WQ_ROP, cellList);
                if (values != null) TPValues[3] = values[0];

                values = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values != null) TPValues[4] = values[0];

                values = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values != null) TPValues[5] = values[0];

                values = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values != null) TPValues[6] = values[0];
            }

            //calculate TP values
            values = ArrayResize.New<float>(1, nCells, m_NK);
            for (int nc = 0; nc < nCells; nc++)
            {
                int cellIdx = cellList == null ? nc : cellList[nc];
                int kStart = m_model.Grid.Cells[cellIdx].KL - 1;

                for (int k = kStart; k < m_NK; k++)
                {
                    //mg/L as PHOS
                    //calculate P-refractory adjustment factor
                    if (TPValues[6] != null)
                    {
                        PRefr = 1.0f / (float)(wq.CPprm1 + wq.CPprm2 *
                                Math.Exp(-wq.CPprm3 * TPValues[6][nc][k]));
                    }

                    //add up phosphorus constituents
                    for (int c = 0; c < 3; c++)
                    {
                        if (TPValues[c] != null)
                            values[0][nc][k] += TPValues[c][nc][k] * PRefr;
                    }

                    //add up phosphorus constituents
                    for (int c = 3; c < 7; c++)
                    {
                        if (TPValues[c] != null)
                            values[0][nc][k] += TPValues[c][nc][k];
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="isub">subdomain index</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileHF = GetFileNameHF(isub);
            // A missing file for this subdomain gives null rather than an array of zeros.
            if (!File.Exists(fileHF)) return null;

            // The && binds tighter than ||, so this reads as timeIdx > 0, or (time past TBEGIN and
            // timeIdx >= 0). A time index of 0 at TBEGIN, or any negative index, falls through to
            // initial conditions.
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
                outputHF = new OutputHF_WQ(m_model, fileHF);

            // Remember whether the caller already had the file open, so that only a file opened
            // here is closed again below.
            bool reOpen = outputHF.IsOpened;

            if (!reOpen)
                outputHF.Open(fileHF, true);

            // Version 1.03 output takes algae from the WQ_Bio series, while older output takes
            // three separate series scaled by the P-refractory factor.
            float[][] values = IsVer103() ? GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell) : GetValuesHF102(time, timeIdx, nPts, iPt, outputHF, cell);
            if (!reOpen)    //close if wasn't open when function called
                outputHF.Close();

            return values;
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wq = m_model.WQModule;
            float[][] values = null;

            //read values for constituents that compose TP
            float[][] TPValues = new float[4][];
            float[][] algaeValues = null;
            float PRefr = 0.0f;
            if (timeIdx > 0 || time > m_model.Timing.TBEGIN && timeIdx >= 0)
            {
                //read constituent data
                values = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DOP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[2] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[3] = values[0];

                algaeValues = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
            }
            else
            {
                //use ICs at tIdx==0 so output is 0
                int[] cellList = [cell.ID - 1];
                float[][][] values3 = GetWQIC(Parameters.WQ_ROP, cellList);
                // [0][0] is component 0 of the single requested cell, giving a layer array that
                // matches the ReadDataHF layout.
                if (values3 != null) TPValues[0] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values3 != null) TPValues[1] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values3 != null) TPValues[2] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values3 != null) TPValues[3] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_Bio, cellList);
                // Keep every algae class for this cell; algaeValues[c] then holds class c.
                if (values3 != null) algaeValues = values3.Select(v => v[0]).ToArray();
            }

            //calculate TP values
            values = ArrayResize.New<float>(1, m_NK);
            // The HF path needs a cell for its bottom layer, even though the parameter is
            // optional.
            int kStart = cell.KL - 1;

            for (int k = kStart; k < m_NK; k++)
            {
                //mg/L as PHOS
                //add up phosphorus constituents
                for (int c = 0; c < 4; c++)
                {
                    if (TPValues[c] != null)
                        values[0][k] += TPValues[c][k];
                }

                //Algae-P needs to be adjusted before being included in TP
                if (algaeValues != null)
                {
                    //calculate P-refractory adjustment factor
                    if (TPValues[3] != null)
                    {
                        PRefr = 1.0f / (float)(wq.CPprm1 + wq.CPprm2 *
                                Math.Exp(-wq.CPprm3 * TPValues[3][k]));
                    }

                    //convert algae from mg/L as C to mg/L as P and adjust
                    for (int c = 0; c < m_model.NALGAE; c++)
                    {
                        if (m_model.PhytoModule.Classes[c].mobility_flag == 1)
                        {
                            // With P4D absent PRefr stays 0 here as well, so algae then add
                            // nothing.
                            values[0][k] += algaeValues[c][k] * PRefr;
                        }
                    }
                }//P-Refractory Model
            }

            return values;
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wq = m_model.WQModule;
            float[][] values = null;

            //read values for constituents that compose TP
            float[][] TPValues = new float[7][];
            float PRefr = 0.0f;
            if (timeIdx > 0 || time > m_model.Timing.TBEGIN && timeIdx >= 0)
            {
                //read constituent data
                values = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[0] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[1] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[2] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_ROP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[3] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_LOP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[4] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_DOP, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[5] = values[0];

                values = outputHF.ReadDataHF(Parameters.WQ_P4D, timeIdx, nPts, iPt, cell);
                if (values != null) TPValues[6] = values[0];
            }
            else
            {
                //use ICs at tIdx==0 so output is 0
                int[] cellList = [cell.ID - 1];
                float[][][] values3 = GetWQIC(Parameters.WQ_CHC, cellList);
                if (values3 != null) TPValues[0] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_CHD, cellList);
                if (values3 != null) TPValues[1] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_CHG, cellList);
                if (values3 != null) TPValues[2] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_ROP, cellList);
                if (values3 != null) TPValues[3] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_LOP, cellList);
                if (values3 != null) TPValues[4] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_DOP, cellList);
                if (values3 != null) TPValues[5] = values3[0][0];

                values3 = GetWQIC(Parameters.WQ_P4D, cellList);
                if (values3 != null) TPValues[6] = values3[0][0];
            }

            //calculate TP values
            values = ArrayResize.New<float>(1, m_NK);
            int kStart = cell.KL - 1;

            for (int k = kStart; k < m_NK; k++)
            {
                //mg/L as PHOS
                //calculate P-refractory adjustment factor
                if (TPValues[6] != null)
                {
                    PRefr = 1.0f / (float)(wq.CPprm1 + wq.CPprm2 *
                            Math.Exp(-wq.CPprm3 * TPValues[6][k]));
                }

                //add up phosphorus constituents
                for (int c = 0; c < 3; c++)
                {
                    if (TPValues[c] != null)
                        values[0][k] += TPValues[c][k] * PRefr;
                }

                //add up phosphorus constituents
                for (int c = 3; c < 7; c++)
                {
                    if (TPValues[c] != null)
                        values[0][k] += TPValues[c][k];
                }
            }

            return values;
        }
    }

    /// <summary>
    /// Total Suspended Solid WCS
    /// </summary>
    public class TotalSuspendedSolids : WaterQuality
    {
        /// <summary>
        /// Derived TSS: inert suspended sediment plus organic carbon series converted with C2DW.
        /// </summary>
        public TotalSuspendedSolids(Model model)
            : base(model, Parameters.WQ_TSS_io)
        {
            Name = "Total Suspended Solid (Inorganics + Organics)";
            Desc = "Total Suspended Solid (Inorganics + Organics) (Derived)";
            Abbr = "TSS";
            m_NC = 1;
            // Both unit slots use mg/L.
            m_units = new Units[2]{
                new UnitDensityMilligramPerLiter(),
                new UnitDensityMilligramPerLiter()
            };
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!IsVer103())
                return GetValues102(time, timeIdx, cellList);

            return GetValues103(time, timeIdx, cellList);
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // SS may be null when the model has no TSS parameter. TSSInert is then null and only
            // the organic part is summed.
            SuspendedSediment SS = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
            // Without water-column output there is no time axis, so -1 marks an unknown index.
            if (m_model.Results.OutputWC == null)
                timeIdx = -1;   //no time data available

            // A negative time keeps the index the caller passed. Otherwise the index is looked up
            // from time in the water-column output.
            if (time >= 0d)
                timeIdx = m_model.Results.OutputWC == null ? -1 : //
                    m_model.Results.OutputWC.TimeIndex(time, timeIdx, m_diag);

            // GetTotalClasses is used as a [cell][layer] array already summed over classes.
            float[][] TSSInert = SS == null ? null : SS.GetTotalClasses(time, timeIdx, cellList);

            //keep track of indexes
            int c, nCells = cellList == null ? m_model.Grid.LC : cellList.Length;

            //allocate array space
            float[][][] values = ArrayResize.New<float>(1, nCells, m_NK);

            //handle SS class 0
            if (TSSInert != null)
            {
                // Plain assignment, because the inert part is written first and the organic parts
                // are added onto it afterwards; reversing the order would overwrite them.
                for (int nc = 0; nc < nCells; nc++)
                {
                    c = cellList == null ? nc : cellList[nc];

                    for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                    {
                        //mg/L as TSS
                        values[0][nc][k] = TSSInert[nc][k];
                    }
                }
            }

            //sum up organic solid parts of model
            if (m_model.IsWaterQualityOn)
            {
                WaterQualityModule wq = m_model.WQModule;
                // Two organic carbon series (ROC, LOC) in this format.
                float[][][] TSSOrg = new float[2][][];  //TSOP4D isn't in TDS
                float[][][] algae = null;

                // The WQ time index is resolved separately from the water-column index above,
                // since the two outputs can have different time axes.
                timeIdx = GetTimeIdx(time, timeIdx);
                if (timeIdx > 0)
                {
                    //read constituent data
                    float[][][] data = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                    if (data != null) TSSOrg[0] = data[0];

                    data = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                    if (data != null) TSSOrg[1] = data[0];

                    algae = m_out.ReadData(Parameters.WQ_Bio, timeIdx, cellList);

                }
                else
                {
                    float[][][] values3 = null;

                    //use ICs at tIdx==0 so output is 0
                    values3 = GetWQIC(Parameters.WQ_ROC, cellList);
                    if (values3 != null) TSSOrg[0] = values3[0];

                    values3 = GetWQIC(Parameters.WQ_LOC, cellList);
                    if (values3 != null) TSSOrg[1] = values3[0];

                    algae = GetWQIC(Parameters.WQ_Bio, cellList);
                }

                //calculate TSS values
                for (int nc = 0; nc < nCells; nc++)
                {
                    c = cellList == null ? nc : cellList[nc];

                    for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                    {
                        //mg/L as TSS
                        for (int e = 0; e < 2; e++)
                        {
                            // Carbon values are multiplied by C2DW. For example, with C2DW = 2.5,
                            // ROC 1.2 and LOC 0.8 add 2.5 * 2.0 = 5.0 mg/L.
                            if (TSSOrg[e] != null)
                                values[0][nc][k] += (float)(TSSOrg[e][nc][k] * wq.C2DW);
                        }

                        //add algae
                        if (algae != null)
                            for (int a = 0; a < m_model.NALGAE; a++)
                                if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                                    values[0][nc][k] += (float)(algae[a][nc][k] * wq.C2DW);
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets values
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            SuspendedSediment SS = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
            if (m_model.Results.OutputWC == null)
                timeIdx = -1;   //no time data available

            if (time >= 0d)
                timeIdx = m_model.Results.OutputWC == null ? -1 : //
                    m_model.Results.OutputWC.TimeIndex(time, timeIdx, m_diag);

            float[][] TSSInert = SS == null ? null : SS.GetTotalClasses(time, timeIdx, cellList);

            //keep track of indexes
            int c, nCells = cellList == null ? m_model.Grid.LC : cellList.Length;

            //allocate array space
            float[][][] values = ArrayResize.New<float>(1, nCells, m_NK);

            //handle SS class 0
            if (TSSInert != null)
            {
                for (int nc = 0; nc < nCells; nc++)
                {
                    c = cellList == null ? nc : cellList[nc];

                    for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                    {
                        //mg/L as TSS
                        values[0][nc][k] = TSSInert[nc][k];
                    }
                }
            }

            //sum up organic solid parts of model
            if (m_model.IsWaterQualityOn)
            {
                WaterQualityModule wq = m_model.WQModule;
                // Five carbon series here: the three CH* series plus ROC and LOC, all converted
                // with C2DW.
                float[][][] TSSOrg = new float[5][][];  //TSOP4D isn't in TDS
                float[][][] data = null;

                timeIdx = GetTimeIdx(time, timeIdx);

                //read constituent data
                if (timeIdx > 0)
                {
                    data = m_out.ReadData(Parameters.WQ_CHC, timeIdx, cellList);
                    if (data != null) TSSOrg[0] = data[0];

                    data = m_out.ReadData(Parameters.WQ_CHD, timeIdx, cellList);
                    if (data != null) TSSOrg[1] = data[0];

                    data = m_out.ReadData(Parameters.WQ_CHG, timeIdx, cellList);
                    if (data != null) TSSOrg[2] = data[0];

                    data = m_out.ReadData(Parameters.WQ_ROC, timeIdx, cellList);
                    if (data != null) TSSOrg[3] = data[0];

                    data = m_out.ReadData(Parameters.WQ_LOC, timeIdx, cellList);
                    if (data != null) TSSOrg[4] = data[0];
                }
                else
                {
                    //use ICs at tIdx==0 so output is 0
                    data = GetWQIC(Parameters.WQ_CHC, cellList);
                    if (data != null) TSSOrg[0] = data[0];

                    data = GetWQIC(Parameters.WQ_CHD, cellList);
                    if (data != null) TSSOrg[1] = data[0];

                    data = GetWQIC(Parameters.WQ_CHG, cellList);
                    if (data != null) TSSOrg[2] = data[0];

                    data = GetWQIC(Parameters.WQ_ROC, cellList);
                    if (data != null) TSSOrg[3] = data[0];

                    data = GetWQIC(Parameters.WQ_LOC, cellList);
                    if (data != null) TSSOrg[4] = data[0];
                }

                //calculate TSS values
                for (int nc = 0; nc < nCells; nc++)
                {
                    c = cellList == null ? nc : cellList[nc];

                    for (int k = m_model.Grid.Cells[c].KL - 1; k < m_NK; k++)
                    {
                        //mg/L as TSS
                        for (int t = 0; t < 5; t++)
                        {
                            // Each available series adds TSSOrg * C2DW; a missing one adds
                            // nothing.
                            if (TSSOrg[t] != null)
                                values[0][nc][k] += (float)(TSSOrg[t][nc][k] * wq.C2DW);
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="isub">subdomain index</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            // The same version split as the regular GetValues.
            if (!IsVer103())
                return GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            return GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF, cell);
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="isub">subdomain index</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            SuspendedSediment SS = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
            // Inert sediment comes from the water-column HF reader for this subdomain, not from
            // the outputHF passed in, which supplies the WQ series.
            OutputHF_WC outputHF_WC = m_model.Results.OutputHFWCs[isub];
            // SS is dereferenced here without a null check, so this path requires a TSS parameter.
            float[][] TSSInert = SS.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF_WC, cell);

            //allocate array space
            float[][] values = ArrayResize.New<float>(1, m_NK);

            //sum up inert solid parts of model
            if (TSSInert != null)
            {
                int kStart = cell.KL - 1;
                for (int k = kStart; k < m_NK; k++)
                {
                    float value = 0.0f;
                    // Sums the first m_NC components, which is only component 0 because m_NC is 1.
                    // NaN entries are skipped, so an all-NaN layer gives 0.
                    for (int c = 0; c < m_NC; c++)
                    {
                        if (!float.IsNaN(TSSInert[c][k]))
                            value += TSSInert[c][k];
                    }
                    values[0][k] = value;
                }
            }

            //sum up organic solid parts of model
            if (m_model.IsWaterQualityOn)
            {
                WaterQualityModule wq = m_model.WQModule;
                float[][] TSSOrg = new float[2][];
                float[][] algae = null;

                // The time index is resolved only after the inert read, which uses the caller's
                // timeIdx.
                timeIdx = GetTimeIdx(time, timeIdx);

                //read constituent data
                int[] cellList = [cell.ID - 1];
                if (timeIdx > 0)
                {
                    float[][] data = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[0] = data[0];

                    data = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[1] = data[0];

                    algae = outputHF.ReadDataHF(Parameters.WQ_Bio, timeIdx, nPts, iPt, cell);
                }
                else
                {
                    //use ICs at tIdx==0 so output is 0
                    float[][][] values2 = null;
                    values2 = GetWQIC(Parameters.WQ_ROC, cellList);
                    if (values2 != null)
                        TSSOrg[0] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_LOC, cellList);
                    if (values2 != null)
                        TSSOrg[1] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_Bio, cellList);
                    // Every algae class for this cell is kept; algae[a] is class a.
                    if (values2 != null) algae = values2.Select(v => v[0]).ToArray();
                }

                //calculate TSS values
                int kStart = cell.KL - 1;
                for (int k = kStart; k < m_NK; k++)
                {
                    for (int t = 0; t < 2; t++)
                    {
                        // Carbon series times C2DW, added on top of the inert value set above.
                        if (TSSOrg[t] != null)
                            values[0][k] += (float)(TSSOrg[t][k] * wq.C2DW);
                    }
                    //add algae
                    if (algae != null)
                        for (int a = 0; a < m_model.NALGAE; a++)
                            if (m_model.PhytoModule.Classes[a].mobility_flag == 1)
                                values[0][k] += (float)(algae[a][k] * wq.C2DW);
                }
            }

            return values;
        }

        /// <summary>
        /// Gets values for high-frequency (0.5 s) model results
        /// </summary>
        /// <param name="time">time (s)</param>
        /// <param name="timeIdx">desired time index, or -1 to disregard (maybe not implemented for HF)</param>
        /// <param name="isub">subdomain index</param>
        /// <param name="nPts">number of data points in exposure series</param>
        /// <param name="iPt">data point index</param>
        /// <param name="outputHF">output file</param>
        /// <param name="cell">optional cell of interest</param>
        public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            SuspendedSediment SS = (SuspendedSediment)m_model.GetParameter(Parameters.TSS);
            OutputHF_WC outputHF_WC = m_model.Results.OutputHFWCs[isub];
            // The same SS requirement as the 1.03 path: a null TSS parameter fails here.
            float[][] TSSInert = SS.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF_WC, cell);

            //allocate array space
            float[][] values = ArrayResize.New<float>(1, m_NK);

            //sum up inert solid parts of model
            if (TSSInert != null)
            {
                int kStart = cell.KL - 1;
                for (int k = kStart; k < m_NK; k++)
                {
                    float value = 0.0f;
                    // Only the first m_NC components are summed, skipping NaN.
                    for (int c = 0; c < m_NC; c++)
                    {
                        if (!float.IsNaN(TSSInert[c][k]))
                            value += TSSInert[c][k];
                    }
                    values[0][k] = value;
                }
            }

            //sum up organic solid parts of model
            if (m_model.IsWaterQualityOn)
            {
                WaterQualityModule wq = m_model.WQModule;
                float[][] TSSOrg = new float[5][];

                // Index 0 or below takes the initial-condition branch.
                timeIdx = GetTimeIdx(time, timeIdx);

                //read constituent data
                int[] cellList = [cell.ID - 1];
                if (timeIdx > 0)
                {
                    float[][] data = outputHF.ReadDataHF(Parameters.WQ_CHC, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[0] = data[0];

                    data = outputHF.ReadDataHF(Parameters.WQ_CHD, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[1] = data[0];

                    data = outputHF.ReadDataHF(Parameters.WQ_CHG, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[2] = data[0];

                    data = outputHF.ReadDataHF(Parameters.WQ_ROC, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[3] = data[0];

                    data = outputHF.ReadDataHF(Parameters.WQ_LOC, timeIdx, nPts, iPt, cell);
                    if (data != null)
                        TSSOrg[4] = data[0];
                }
                else
                {
                    //use ICs at tIdx==0 so output is 0
                    float[][][] values2 = null;
                    values2 = GetWQIC(Parameters.WQ_CHC, cellList);
                    if (values2 != null)
                        TSSOrg[0] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_CHD, cellList);
                    if (values2 != null)
                        TSSOrg[1] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_CHG, cellList);
                    if (values2 != null)
                        TSSOrg[2] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_ROC, cellList);
                    if (values2 != null)
                        TSSOrg[3] = values2[0][0];

                    values2 = GetWQIC(Parameters.WQ_LOC, cellList);
                    if (values2 != null)
                        TSSOrg[4] = values2[0][0];
                }

                //calculate TSS values
                int kStart = cell.KL - 1;
                for (int k = kStart; k < m_NK; k++)
                {
                    // The five carbon series are converted with C2DW. This format has no algae
                    // term.
                    for (int t = 0; t < 5; t++)
                    {
                        if (TSSOrg[t] != null)
                            values[0][k] += (float)(TSSOrg[t][k] * wq.C2DW);
                    }
                }
            }

            return values;
        }
    }
}
