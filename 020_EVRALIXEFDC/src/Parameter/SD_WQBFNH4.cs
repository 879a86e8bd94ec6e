/*
 * Defines the ammonium flux diagenesis parameter. It returns the first class and layer of its
 * stored values for each cell and labels the result with its plain name.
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
    public class SD_WQBFNH4 : SedimentDiagenesis
    {
        /// <summary>
        /// Accepts any parameter ID, so another parameter can reuse these names, units and reading
        /// logic under a different ID. The model-only constructor below passes SD_WQBFNH4.
        /// </summary>
        public SD_WQBFNH4(Model model, Parameters parId) : base(model, parId)
        {
            Name = @"Ammonium Flux";
            Desc = @"Ammonium Flux";
            Abbr = @"WQBFNH4";
            m_posIC = 33;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };

            m_NC = 1;
            m_NK = 1;
        }

        public SD_WQBFNH4(Model model) : this(model, Parameters.SD_WQBFNH4)
        {
            
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            // A null read means no data exists at this time. It is passed on as null before any
            // array is allocated.
            float[][][] arrs = GetValues(time, timeIdx, cellIdx);
            if (arrs == null) { return null; }

            float[][] newArr = ArrayResize.New<float>(1, nCells);

            for (int i = 0; i < nCells; i++)
            {
                newArr[0][i] = arrs[0][i][0];
            }

            m_layername = Name;
            return newArr;
        }

        
    }
}
