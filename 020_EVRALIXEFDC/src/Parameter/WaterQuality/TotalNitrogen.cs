/*
 * Derives a per-layer total nitrogen value by summing stored water-quality components, for a list
 * of cells through GetValues or for one cell through GetValuesHF. IsVer103 picks the scheme. The
 * 1.03 path adds NH4, NO3, NO2, PON and DON plus PHYTO times each mobile class's
 * nitrogen_to_carbon_ratio. The 1.02 path multiplies RPON, LPON and RDON by ANCc, ANCd and ANCg
 * and adds NH4, NO3, NO2, PON and DON as read. Inputs come from model output at later time indices
 * and from GetWQIC otherwise, and any component read as null drops out. In each scheme, the summed
 * terms differ from TotalKjeldahlNitrogen only by DON.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// The value is computed on request from other parameters; unlike TotalKjeldahlNitrogen, no
    /// unit list is set in the constructor.
    /// </summary>
    public class TotalNitrogen: WaterQuality
    {
        public TotalNitrogen(EFDC.Model model) : base(model, Common.Enums.Parameters.TotalNitrogen)
        {
            Name = "Total Nitrogen";
            Desc = "Total Nitrogen (TN) (Derived)";
            Abbr = "TN";

            m_NC = 1;
        }

        /// <summary>
        /// Sends the older layout to GetValues102 and every other case to GetValues103; both return
        /// [1][cell][layer].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (!this.IsVer103())
            {
                return this.GetValues102(time, timeIdx, cellList);
            }

            return this.GetValues103(time, timeIdx, cellList);
        }


        /// <summary>
        /// Sum for the 1.03 layout: five components added as read, plus mobile phytoplankton scaled
        /// by each class's nitrogen_to_carbon_ratio.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            var nCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            // Slots 0 to 4 hold NH4, NO3, NO2, PON and DON; the loop bound of 5 below must match
            // the slot count.
            float[][][] values_out = new[]
            {
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
            };

            float[][][] phyto = null;



            // GetTimeIdx replaces the caller's index, and that result decides the data source.
            timeIdx = GetTimeIdx(time, timeIdx);

            float[][][] values = null;

            // A positive index reads stored output with ReadData; zero or below uses GetWQIC,
            // filling the same slots.
            if (timeIdx > 0)
            {
                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, cellList);
                if (values != null) values_out[0] = values[0];      //NH4

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, cellList);
                if (values != null) values_out[1] = values[0];      //NO3

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, cellList);
                if (values != null) values_out[2] = values[0];      //NO2

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PON, timeIdx, cellList);
                if (values != null) values_out[3] = values[0];      //PON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.DON, timeIdx, cellList);
                if (values != null) values_out[4] = values[0];      //DON

                // PHYTO is kept as [class][cell][layer] so the loop can walk classes by j.
                phyto = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PHYTO, timeIdx, cellList);
            }
            else
            {
                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, cellList);
                if (values != null) values_out[0] = values[0];      //NH4

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, cellList);
                if (values != null) values_out[1] = values[0];      //NO3

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, cellList);
                if (values != null) values_out[2] = values[0];      //NO2

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PON, cellList);
                if (values != null) values_out[3] = values[0];      //PON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cellList);
                if (values != null) values_out[4] = values[0];      //DON

                phyto = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PHYTO, cellList);
            }
            //result[0]   List of TN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCells, this.m_NK);
            // The result is [1][nCells][m_NK] and is accumulated with +=; position nC maps to
            // cellList[nC], or is the cell index itself when no list is given.
            for (int nC = 0; nC < nCells; nC++)
            {
                var iCell = cellList == null ? nC : cellList[nC];
                // Only layers from the cell's KL - 1 upward are summed; lower layers keep the
                // fresh array's initial value.
                for (int k = m_model.Grid.Cells[iCell].KL - 1; k < this.m_NK; k++)
                {
                    // Null slots are skipped. For example NH4 0.5, NO3 0.2, NO2 0.01, PON 0.3 and
                    // DON 0.4 give 1.41 before phytoplankton.
                    for (int i = 0; i < 5; i++)
                    {
                        if (values_out[i] != null)
                        {
                            values[0][nC][k] += values_out[i][nC][k];
                        }
                    }

                    // A null PHYTO skips all algae; otherwise phyto must hold at least NALGAE
                    // class arrays.
                    if (phyto != null)
                    {
                        for (int j = 0; j < m_model.NALGAE; j++)
                        {
                            //calculate TN from algae if the algal class is a mobile type
                            if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == (int)EphytoMobilityFlag.MOBILE)
                            {
                                // Only mobile classes count. Continuing the example, a mobile
                                // class at 2.0 with ratio 0.17 adds 0.34, giving 1.75.
                                values[0][nC][k] += phyto[j][nC][k] *
                                                        m_model.WQModule.SubModules.Phyto.Classes[j].stoichiometry.nitrogen_to_carbon_ratio;
                            }
                        }
                    }
                }
            }

            // Shape is [1][nCells][m_NK].
            return values;
        }



        /// <summary>
        /// Sum for the 1.02 layout, with eight slots read from either ReadData or GetWQIC depending
        /// on the adjusted index.
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            var nCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values =  null;
            // Slots 0 to 2 hold RPON, LPON and RDON, which get scaled. Slots 3 to 7 hold NH4, NO3,
            // NO2, PON and DON, which are added unscaled. Both the array size and the loop bound
            // of 8 depend on this order.
            float[][][] values_out = new[]
            {
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
            };

            // As in GetValues103, the index from GetTimeIdx chooses the source: positive reads
            // output, otherwise GetWQIC.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0)
            {            
                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, cellList);
                if (values != null) values_out[0] = values[0];      //RPON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, cellList);
                if (values != null) values_out[1] = values[0];      //LPON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDON, timeIdx, cellList);
                if (values != null) values_out[2] = values[0];      //RDON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, cellList);
                if (values != null) values_out[3] = values[0];      //NH4

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, cellList);
                if (values != null) values_out[4] = values[0];      //NO3

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, cellList);
                if (values != null) values_out[5] = values[0];      //NO2

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PON, timeIdx, cellList);
                if (values != null) values_out[6] = values[0];      //PON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.DON, timeIdx, cellList);
                if (values != null) values_out[7] = values[0];      //DON
            }
            else
            {
                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cellList);
                if (values != null) values_out[0] = values[0];      //RPON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cellList);
                if (values != null) values_out[1] = values[0];      //LPON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.RDON, cellList);
                if (values != null) values_out[2] = values[0];      //RDON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, cellList);
                if (values != null) values_out[3] = values[0];      //NH4

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, cellList);
                if (values != null) values_out[4] = values[0];      //NO3

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, cellList);
                if (values != null) values_out[5] = values[0];      //NO2

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PON, cellList);
                if (values != null) values_out[6] = values[0];      //PON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.DON, cellList);
                if (values != null) values_out[7] = values[0];      //DON
            }
            //result[0]   List of TN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCells, this.m_NK);
            for (int nC = 0; nC < nCells; nC++)
            {
                var iCell = cellList == null ? nC : cellList[nC];
                // Each cell's profile spans KL - 1 to m_NK - 1, with nC indexing both the inputs
                // and the result.
                for (int k = m_model.Grid.Cells[iCell].KL - 1; k < this.m_NK; k++)
                {
                    if (values_out[0] != null)
                    {
                        // The first three slots use their own factor each, cast to float; for
                        // example RPON 1.0 with ANCc 0.2 adds 0.2, and RDON 0.5 with ANCg 0.4 adds
                        // another 0.2.
                        values[0][nC][k] += values_out[0][nC][k] * (float)wqModule.ANCc;
                    }
                    if (values_out[1] != null)
                    {
                        values[0][nC][k] += values_out[1][nC][k] * (float)wqModule.ANCd;
                    }
                    if (values_out[2] != null)
                    {
                        values[0][nC][k] += values_out[2][nC][k] * (float)wqModule.ANCg;
                    }

                    // Indices 3 to 7 include DON at slot 7; raising the bound without adding a
                    // slot would run past the array.
                    for (int i = 3; i < 8; i++)
                    {
                        if (values_out[i] != null)
                        {
                            values[0][nC][k] += values_out[i][nC][k];
                        }
                    }
                }
            }

            // Shape is [1][nCells][m_NK].
            return values;
        }


        /// <summary>
        /// Returns one cell's profile from the high-frequency file chosen by isub, reusing outputHF
        /// when one is passed.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            var filenameHF = GetFileNameHF(isub);

            // A missing file yields null, which callers must handle.
            if (!System.IO.File.Exists(filenameHF))
            {
                return null;
            }

            // A reader is built here only when the prefix is exactly "HFRE_WQ_"; for any other
            // prefix, outputHF must come from the caller.
            if (outputHF == null)
            {
                if (m_prefixNameHF == "HFRE_WQ_")
                {
                    outputHF = new OutputHF_WQ(m_model, filenameHF);
                }
            }
            // The open state is recorded first so that the reader is closed again only if it was
            // opened here; a caller's open reader stays open.
            var outputHFWasOpened = outputHF.IsOpened;
            if (!outputHFWasOpened)
            {
                outputHF.Open(filenameHF, true);
            }


            // isub is passed through, and the version test matches the one in GetValues.
            var valuesHF = this.IsVer103()
                                        ? this.GetValuesHF10300(time, timeIdx, isub, nPts, iPt, outputHF, cell)
                                        : this.GetValuesHF102(time, timeIdx, isub, nPts, iPt, outputHF, cell);

            if (!outputHFWasOpened)
            {
                outputHF.Close();
            }


            return valuesHF;
        }



        /// <summary>
        /// One-cell version of the 1.03 sum, giving [1][m_NK].
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;

            float[][] values = null;
            // Slots 0 to 4 hold NH4, NO3, NO2, PON and DON as per-layer arrays for the one cell.
            float[][] values_out = new[]
            {
                null as float[],
                null as float[],
                null as float[],
                null as float[],
                null as float[],
            };

            float[][] phyto = null;
            float[][][] myValues = null;

            // timeIdx is used as given. Output is read for a positive index, or for index zero
            // when time is after StartTime. A negative index, or zero at or before StartTime,
            // falls back to GetWQIC.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[0] = values[0];      //NH4

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[1] = values[0];      //NO3

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[2] = values[0];      //NO2

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[3] = values[0];      //PON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[4] = values[0];      //DON

                phyto = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PHYTO, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // GetWQIC takes a cell list, so a one-element list is built from cell.ID - 1;
                // [0][0] below picks the first component's only cell.
                var nCells = new int[1];
                nCells[0] = cell.ID - 1;

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, nCells);
                if (myValues != null) values_out[0] = myValues[0][0];      //NH4

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, nCells);
                if (myValues != null) values_out[1] = myValues[0][0];      //NO3

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, nCells);
                if (myValues != null) values_out[2] = myValues[0][0];      //NO2

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PON, nCells);
                if (myValues != null) values_out[3] = myValues[0][0];      //PON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, nCells);
                if (myValues != null) values_out[4] = myValues[0][0];      //DON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYTO, nCells);
                // c?[0] gives null for a class with no array instead of throwing, and the sum loop
                // then skips that class.
                if (myValues != null) phyto = myValues.Select(c => c?[0]).ToArray();
            }

            //result[0]   List of TN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, this.m_NK);
            // cell must be non-null because its KL sets the first summed layer; layers below keep
            // their initial value.
            for (int k = cell.KL - 1; k < this.m_NK; k++)
            {
                // The five direct components are added unscaled, skipping null slots.
                for (int i = 0; i < 5; i++)
                {
                    if (values_out[i] != null)
                    {
                        values[0][k] += values_out[i][k];
                    }
                }

                if (phyto != null)
                {
                    // A class contributes only if it is mobile and its array is present; for
                    // example 3.0 with ratio 0.1 adds 0.3 to that layer.
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        //calculate TN from algae if the algal class is a mobile type
                        if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == (int)EphytoMobilityFlag.MOBILE &&
                            phyto[i] != null)
                        {
                            values[0][k] += phyto[i][k] *
                                                    m_model.WQModule.SubModules.Phyto.Classes[i].stoichiometry.nitrogen_to_carbon_ratio;
                        }
                    }
                }
            }

            // Shape is [1][m_NK] for the single cell.
            return values;
        }


        /// <summary>
        /// One-cell version of the 1.02 sum, with the same eight-slot layout and factors as
        /// GetValues102.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] myValues = null;
            float[][] values = null;
            // Slots 0 to 2 are scaled by ANCc, ANCd and ANCg, and slots 3 to 7 are added as read.
            float[][] values_out = new[]
            {
                null as float[],
                null as float[],
                null as float[],
                null as float[],
                null as float[],
                null as float[],
                null as float[],
                null as float[],
            };

            // Same source choice as GetValuesHF10300: ReadDataHF unless the index is negative, or
            // zero with time at or before StartTime.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >=0))
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[0] = values[0];      //RPON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[1] = values[0];      //LPON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RDON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[2] = values[0];      //RDON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[3] = values[0];      //NH4

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[4] = values[0];      //NO3

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[5] = values[0];      //NO2

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[6] = values[0];      //PON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.DON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[7] = values[0];      //DON
            }
            else
            {
                // The single cell is passed to GetWQIC as a one-element list holding cell.ID - 1.
                int[] nCells = new int[1];
                nCells[0] = cell.ID - 1;

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, nCells);
                // [0][0] keeps the first component's per-layer array for the one cell.
                if (myValues != null) values_out[0] = myValues[0][0];      //RPON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, nCells);
                if (myValues != null) values_out[1] = myValues[0][0];      //LPON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.RDON, nCells);
                if (myValues != null) values_out[2] = myValues[0][0];      //RDON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, nCells);
                if (myValues != null) values_out[3] = myValues[0][0];      //NH4


                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, nCells);
                if (myValues != null) values_out[4] = myValues[0][0];      //NO3

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, nCells);
                if (myValues != null) values_out[5] = myValues[0][0];      //NO2

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PON, nCells);
                if (myValues != null) values_out[6] = myValues[0][0];      //PON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.DON, nCells);
                if (myValues != null) values_out[7] = myValues[0][0];      //DON
            }

            //result[0]   List of TN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, this.m_NK);
            // Layers run from cell.KL - 1 to m_NK - 1, so cell must be given.
            for (int k = cell.KL - 1; k < this.m_NK; k++)
            {
                if (values_out[0] != null)
                {
                    // For example LPON 2.0 with ANCd 0.15 adds 0.3; with DON 0.2 and nothing else
                    // present, the layer totals 0.5.
                    values[0][k] += values_out[0][k] * (float)wqModule.ANCc;
                }
                if (values_out[1] != null)
                {
                    values[0][k] += values_out[1][k] * (float)wqModule.ANCd;
                }
                if (values_out[2] != null)
                {
                    values[0][k] += values_out[2][k] * (float)wqModule.ANCg;
                }

                // Slots 3 to 7 are added unscaled, including DON at slot 7.
                for (int i = 3; i < 8; i++)
                {
                    if (values_out[i] != null)
                    {
                        values[0][k] += values_out[i][k];
                    }
                }
            }

            // Shape is [1][m_NK].
            return values;
        }
    }
}
