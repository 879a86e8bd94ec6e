/*
 * Presents sediment oxygen demand as one parameter that is built on demand from the carbonaceous
 * (SD_SMCSOD) and nitrogenous (SD_SMNSOD) parameters. The layer option picks their sum, the
 * carbonaceous part only or the nitrogenous part only. The layer label is set to match that choice
 * before any values are read.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.BitConverter;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SD_SM_SOD : SedimentDiagenesis
    {
        public SD_SM_SOD(Model model) : base(model, Parameters.SD_SM_SOD)
        {
            Name = "O₂";
            Desc = "O₂";
            Abbr = "SMSOD";
            
            m_posIC = 31;

            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };

            m_NC = 1;
            // Two layers let the layer option tell the carbonaceous and nitrogenous parts apart.
            // The option values 0, 1 and 2 are handled below.
            m_NK = 2;
        }


        /// <summary>
        /// Fills one value per cell, using the model's LC when cellIdx is null and otherwise the
        /// subset length. Only the first class and layer of each source is used. A layer option
        /// other than 0, 1 or 2 returns the zero-filled array.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] newArr = ArrayResize.New<float>(1, nCells);

            // The label is set first, so it reflects the chosen option even when a source read
            // then returns null.
            GetLayerName(lyrOpts.ClassOption, lyrOpts.LayerOption);

            if (lyrOpts.LayerOption == 0)// Total
            {
                SD_SMCSOD parCSOD = (SD_SMCSOD)m_model.GetParameter(Parameters.SD_SMCSOD);
                SD_SMNSOD parNSOD = (SD_SMNSOD)m_model.GetParameter(Parameters.SD_SMNSOD);

                float[][][] arrC = parCSOD.GetValues(time, timeIdx, cellIdx);
                float[][][] arrN = parNSOD.GetValues(time, timeIdx, cellIdx);
                // If either part is missing for this time, no total can be formed, so the method
                // returns null instead of a partial sum.
                if (arrC == null || arrN == null) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    // For example, a carbonaceous value of 1.2 and a nitrogenous value of 0.3 give
                    // a total of 1.5 for that cell.
                    newArr[0][i] = arrC[0][i][0]+arrN[0][i][0]; 
                }
            }
            else if (lyrOpts.LayerOption== 1)// C Only
            {
                SD_SMCSOD parCSOD = (SD_SMCSOD)m_model.GetParameter(Parameters.SD_SMCSOD);

                float[][][] arrC = parCSOD.GetValues(time, timeIdx, cellIdx);
                if (arrC == null ) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    newArr[0][i] = arrC[0][i][0];
                }
            }
            else if (lyrOpts.LayerOption == 2)// N Only
            {
                SD_SMNSOD parNSOD = (SD_SMNSOD)m_model.GetParameter(Parameters.SD_SMNSOD);

                float[][][] arrN = parNSOD.GetValues(time, timeIdx, cellIdx);
                if (arrN == null) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    newArr[0][i] = arrN[0][i][0];
                }
            }
            return newArr;
        }

        public void GetLayerName(int clsOpt, int lyrOpt)
        {
            if (lyrOpt == 0)// Total
            {
                m_layername = string.Format("{0} (Layer: Total)", Name);
            }
            else if (lyrOpt == 1)// C Only
            {
                m_layername = string.Format("{0} (C Only)", Name);
            }
            else if (lyrOpt == 2)// N Only
            {
                m_layername = string.Format("{0} (N Only)", Name);
            }
        }
    }
}
