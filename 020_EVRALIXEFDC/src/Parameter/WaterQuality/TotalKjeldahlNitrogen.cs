/*
 * Derives a per-layer total Kjeldahl nitrogen value by adding several separately stored
 * water-quality components. It works either over a list of grid cells (GetValues) or for one cell
 * from high-frequency output (GetValuesHF). Both entry points use IsVer103 to choose a summing
 * scheme. The 1.03 scheme adds NH4, NO3, NO2 and PON plus nitrogen from mobile phytoplankton
 * classes. The 1.02 scheme multiplies RPON, LPON and RDON by the module's ANCc, ANCd and ANCg and
 * adds NH4, NO3, NO2 and PON as read. Each path reads model output for later time indices and
 * falls back to GetWQIC otherwise, and any component that reads as null is simply left out of the
 * sum.
 */
using EVRALIX.Common.UnitConversion;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// The value is computed from other stored parameters on request; m_model, m_out, m_NK,
    /// GetTimeIdx and GetWQIC used below come from the WaterQuality base class.
    /// </summary>
    public class TotalKjeldahlNitrogen : WaterQuality
    {
        public TotalKjeldahlNitrogen(EFDC.Model model) : base(model, Common.Enums.Parameters.TotalKjeldahlNitrogen)
        {
            Name = "Total Kjeldahl Nitrogen";
            Desc = "Total Kjeldahl Nitrogen (TKN) (Derived)";
            Abbr = "TKN";

            m_NC = 1;

            this.m_units = [new UnitDensityMilligramPerLiter(),
                            new UnitDensityMilligramPerLiter()];
        }

        /// <summary>
        /// Sends the older layout to GetValues102 and every other case to GetValues103; both return
        /// an array shaped [1][cell][layer].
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
        /// Sum for the 1.03 layout: four components added as read, plus each mobile class's PHYTO
        /// value times its nitrogen_to_carbon_ratio.
        /// </summary>
        public float[][][] GetValues103(double time, int timeIdx, int[] cellList = null)
        {
            // Without a cellList, every one of Grid.LC cells is covered and position nC doubles as
            // the cell index; with a list, position nC maps to cellList[nC].
            var nCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            // Slots 0 to 3 hold NH4, NO3, NO2 and PON as [cell][layer] arrays; a slot stays null
            // when its component cannot be read, and the sum loop then skips it.
            float[][][] values_out = new[]
            {
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
            };

            float[][][] phyto = null;



            // The caller's timeIdx is replaced by what GetTimeIdx returns for this time, and only
            // that result decides the data source below.
            timeIdx = GetTimeIdx(time, timeIdx);

            // An index above zero reads stored output at that index; zero or a negative index
            // takes the GetWQIC values instead, so index zero is never passed to ReadData here.
            if (timeIdx > 0)
            {
                // Only the first component array of each result is kept; its rows follow cellList
                // order, which must line up with nC in the loop below.
                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, cellList);
                if (values != null) values_out[0] = values[0];      //NH4

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, cellList);
                if (values != null) values_out[1] = values[0];      //NO3

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, cellList);
                if (values != null) values_out[2] = values[0];      //NO2

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PON, timeIdx, cellList);
                if (values != null) values_out[3] = values[0];      //PON

                // PHYTO is kept whole because its first dimension runs over algae classes, indexed
                // by j in the loop.
                phyto = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PHYTO, timeIdx, cellList);
            }
            else
            {
                // The same four components and PHYTO go into the same slots, so the sum loop does
                // not care which source filled them.
                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, cellList);
                if (values != null) values_out[0] = values[0];      //NH4

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, cellList);
                if (values != null) values_out[1] = values[0];      //NO3

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, cellList);
                if (values != null) values_out[2] = values[0];      //NO2

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PON, cellList);
                if (values != null) values_out[3] = values[0];      //PON

                phyto = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PHYTO, cellList);
            }

            //result[0]   List of TKN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCells, this.m_NK);
            // The result has one component, nCells rows and m_NK layers and is built up with +=,
            // starting from the fresh array's initial values.
            for (int nC = 0; nC < nCells; nC++)
            {
                var iCell = cellList == null ? nC : cellList[nC];
                // Layers start at the cell's KL - 1. For a cell with KL = 3 and m_NK = 5, only
                // layers 2, 3 and 4 are summed; layers 0 and 1 keep their initial value.
                for (int k = m_model.Grid.Cells[iCell].KL - 1; k < this.m_NK; k++)
                {
                    // The four direct components are added unscaled, for example NH4 0.5, NO3 0.2,
                    // NO2 0.01 and PON 0.3 give 1.01 before phytoplankton.
                    for (int i = 0; i < 4; i++)
                    {
                        if (values_out[i] != null)
                        {
                            values[0][nC][k] += values_out[i][nC][k];
                        }
                    }


                    // All phytoplankton is skipped when PHYTO could not be read; otherwise NALGAE
                    // classes are walked, so phyto must hold at least that many class arrays.
                    if (phyto != null)
                    {
                        for (int j = 0; j < m_model.NALGAE; j++)
                        {
                            //calculate TKN from algae if the algal class is a mobile type
                            if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == (int)EphytoMobilityFlag.MOBILE)
                            {
                                // Only mobile classes contribute. Continuing the example, one
                                // mobile class at 2.0 with ratio 0.17 adds 0.34 for a total of
                                // 1.35, while a non-mobile class adds nothing whatever its value.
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
        /// Calculate the values for EFDC Ver1.02x
        /// </summary>
        public float[][][] GetValues102(double time, int timeIdx, int[] cellList = null)
        {
            // Sum for the 1.02 layout: the first three slots are multiplied by module factors and
            // the last four are added as read, so slot order decides which components get scaled.
            var nCells = cellList == null ? this.m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            float[][][] values = null;
            // Slots 0 to 2 hold RPON, LPON and RDON, which get scaled. Slots 3 to 6 hold NH4, NO3,
            // NO2 and PON, which are added unscaled. A new component must go into the matching
            // range, and the array size and loop bound must follow.
            float[][][] values_out = new[]
            {
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
                null as float[][],
            };

            // As in GetValues103, the index returned by GetTimeIdx chooses between ReadData and
            // GetWQIC.
            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0)
            {
                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, cellList);
                if (values != null) values_out[0] = values[0];      //RPON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, cellList);
                if (values != null) values_out[1] = values[0];      //LPON

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.RDON, timeIdx, cellList);
                if (values != null) values_out[2] = values[0];      //RDON
                
                //---------------------------------
                
                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, cellList);
                if (values != null) values_out[3] = values[0];      //NH4

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, cellList);
                if (values != null) values_out[4] = values[0];      //NO3

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, cellList);
                if (values != null) values_out[5] = values[0];      //NO2

                values = this.m_out.ReadData(EVRALIX.Common.Enums.Parameters.PON, timeIdx, cellList);
                if (values != null) values_out[6] = values[0];      //PON
            }
            else
            {
                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, cellList);
                if (values != null) values_out[0] = values[0];      //RPON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, cellList);
                if (values != null) values_out[1] = values[0];      //LPON

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.RDON, cellList);
                if (values != null) values_out[2] = values[0];      //RDON

                //---------------------------------

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, cellList);
                if (values != null) values_out[3] = values[0];      //NH4

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, cellList);
                if (values != null) values_out[4] = values[0];      //NO3

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, cellList);
                if (values != null) values_out[5] = values[0];      //NO2

                values = this.GetWQIC(EVRALIX.Common.Enums.Parameters.PON, cellList);
                if (values != null) values_out[6] = values[0];      //PON
            }

            //result[0]   List of TKN by axisCell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, nCells, this.m_NK);
            for (int nC = 0; nC < nCells; nC++)
            {
                var iCell = cellList == null ? nC : cellList[nC];
                // Each cell gets one profile over layers KL - 1 to m_NK - 1, with position nC
                // indexing both the inputs and the result.
                for (int k = m_model.Grid.Cells[iCell].KL - 1; k < this.m_NK; k++)
                {
                    if (values_out[0] != null)
                    {
                        // Each factor is cast to float before multiplying, for example RPON 1.0
                        // with ANCc 0.2 adds 0.2. The same three factors apply to every cell and
                        // layer.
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

                    // Running from 3 to 6 adds NH4, NO3, NO2 and PON unscaled; slots 0 to 2 were
                    // already added with their factors above.
                    for (int i = 3; i < 7; i++)
                    {
                        if (values_out[i] != null)
                        {
                            values[0][nC][k] += values_out[i][nC][k];
                        }
                    }
                }
            }

            // Same [1][cell][layer] form as GetValues103.
            return values;
        }



        /// <summary>
        /// Returns one cell's profile from the high-frequency file chosen by isub, reusing outputHF
        /// when the caller supplies one.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            var filenameHF = this.GetFileNameHF(isub);

            // A missing file yields null rather than an exception, so callers must handle a null
            // profile.
            if (!System.IO.File.Exists(filenameHF))
            {
                return null;
            }

            // With no reader passed in, one is built for the file by exact match of m_prefixNameHF
            // against three prefixes, selecting OutputHF_HYD, OutputHF_WC or OutputHF_WQ.
            if (outputHF == null)
            {
                if (this.m_prefixNameHF == "HFRE_HYD_")
                {
                    outputHF = new OutputHF_HYD(this.m_model, filenameHF);
                }
                else if (this.m_prefixNameHF == "HFRE_WC_")
                {
                    outputHF = new OutputHF_WC(this.m_model, filenameHF);
                }
                else if (this.m_prefixNameHF == "HFRE_WQ_")
                {
                    outputHF = new OutputHF_WQ(this.m_model, filenameHF);
                }
            }
            // The open state is recorded before opening, so that only a reader opened here gets
            // closed again; a caller's open reader stays open for later calls.
            var outputHFWasOpened = outputHF.IsOpened;
            if (!outputHFWasOpened)
            {
                outputHF.Open(filenameHF, true);
            }


            // Both branches read from the same reader, and the version test is the one GetValues
            // uses.
            var valuesHF = this.IsVer103()
                                    ? this.GetValuesHF10300(time, timeIdx, nPts, iPt, outputHF, cell)
                                    : this.GetValuesHF102( time, timeIdx, nPts, iPt, outputHF, cell);



            // Closing only what this method opened leaves ownership of a passed-in open reader
            // with the caller.
            if (!outputHFWasOpened)
            {
                outputHF.Close();
            }


            return valuesHF;
        }


        /// <summary>
        /// One-cell version of the 1.03 sum, giving [1][m_NK] with no cell dimension.
        /// </summary>
        public float[][] GetValuesHF10300(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;

            float[][] values = null;
            float[][] values_out = new[]
            {
                null as float[],
                null as float[],
                null as float[],
                null as float[],
            };

            float[][] phyto = null;


            // timeIdx is used as given, without GetTimeIdx. Output is read when the index is
            // positive, or when it is zero and time is after the run's StartTime. Only a negative
            // index, or index zero at or before StartTime, falls back to GetWQIC.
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

                phyto = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PHYTO, timeIdx, nPts, iPt, cell);
            }
            else
            {
                // GetWQIC takes a cell list, so a one-element list is built, turning cell.ID into
                // the index form a cellList carries by subtracting one.
                int[] nCells = new int[1];
                nCells[0] = cell.ID - 1;
                float[][][] myValues = null;

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, nCells);
                // [0][0] takes the first component's only cell, leaving a per-layer array like
                // values[0] from ReadDataHF.
                if (myValues != null) values_out[0] = myValues[0][0];      //NH4


                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, nCells);
                if (myValues != null) values_out[1] = myValues[0][0];      //NO3

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, nCells);
                if (myValues != null) values_out[2] = myValues[0][0];      //NO2

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PON, nCells);
                if (myValues != null) values_out[3] = myValues[0][0];      //PON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PHYTO, nCells);
                // Each class array's first and only cell is taken, giving [class][layer] to match
                // the ReadDataHF branch.
                if (myValues != null) phyto = myValues.Select(c => c[0]).ToArray();
            }

            //result[0]   List of TKN by cell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, this.m_NK);
            // cell must be non-null here because its KL sets the first summed layer; layers below
            // KL - 1 keep their initial value.
            for (int k = cell.KL - 1; k < this.m_NK; k++)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (values_out[i] != null)
                    {
                        values[0][k] += values_out[i][k];
                    }
                }



                // A null PHYTO skips all algae. Otherwise each mobile class adds its value times
                // nitrogen_to_carbon_ratio, for example 3.0 with ratio 0.1 adds 0.3 to that layer.
                if (phyto != null)
                {
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        //calculate TKN from algae if the algal class is a mobile type
                        if (m_model.WQModule.SubModules.Phyto.Classes[i].mobility_flag == (int)EphytoMobilityFlag.MOBILE)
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
        /// One-cell version of the 1.02 sum, with the same slot layout and factors as GetValues102.
        /// </summary>
        public float[][] GetValuesHF102(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            
            float[][] values = null;
            float[][] values_out = new[]
            {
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
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RPON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[0] = values[0];      //RPON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.LPON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[1] = values[0];      //LPON

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.RDON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[2] = values[0];      //RDON

                //------------------------------

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NH4, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[3] = values[0];      //NH4

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO3, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[4] = values[0];      //NO3

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.NO2, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[5] = values[0];      //NO2

                values = outputHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.PON, timeIdx, nPts, iPt, cell);
                if (values != null) values_out[6] = values[0];      //PON
            }
            else
            {
                // A one-element list holding cell.ID - 1 lets GetWQIC serve a single cell; [0][0]
                // below then takes its per-layer array.
                int[] nCells = new int[1];
                nCells[0] = cell.ID - 1;
                float[][][] myValues = null;

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.RPON, nCells);
                if (myValues != null) values_out[0] = myValues[0][0];      //RPON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.LPON, nCells);
                if (myValues != null) values_out[1] = myValues[0][0];      //LPON

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.RDON, nCells);
                if (myValues != null) values_out[2] = myValues[0][0];      //RDON

                //------------------------------

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NH4, nCells);
                if (myValues != null) values_out[3] = myValues[0][0];      //NH4


                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO3, nCells);
                if (myValues != null) values_out[4] = myValues[0][0];      //NO3

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.NO2, nCells);
                if (myValues != null) values_out[5] = myValues[0][0];      //NO2

                myValues = GetWQIC(EVRALIX.Common.Enums.Parameters.PON, nCells);
                if (myValues != null) values_out[6] = myValues[0][0];      //PON
            }

            //result[0]   List of TKN by cell
            values = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(1, this.m_NK);
            // From KL - 1 up, slots 0 to 2 are scaled and slots 3 to 6 are not. For example LPON
            // 2.0 with ANCd 0.15 adds 0.3 and NH4 0.4 adds 0.4, giving 0.7 if nothing else is
            // present.
            for (int k = cell.KL - 1; k < this.m_NK; k++)
            {
                if (values_out[0] != null)
                {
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

                for (int i = 3; i < 7; i++)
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
