/*
 * Exposes the sediment diagenesis zone number of each cell. Values are read from the model's
 * WQSedZn array rather than from an output file. Editing a cell's initial condition writes
 * straight back into that same array.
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
    public class SD_Zone : SedimentDiagenesis
    {
        public SD_Zone(Model model) : base(model, Parameters.SD_Zone)
        {
            Name = @"Sediment Diagenesis Zone";
            Desc = @"Sediment Diagenesis Zone";
            Abbr = @"SDZone";
            m_NC = 1;
            m_NK = 1;


            // Only one dimensionless unit slot is supplied, unlike the flux parameters, which fill
            // two.
            m_units = new Units[] { new UnitDimensionless() };
        }

        /// <summary>
        /// Ignores time and layer options, because the zone array holds a single value per cell.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts,int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] newArr = ArrayResize.New<float>(1, nCells);

            for (int i = 0; i < nCells; i++)
            {
                // Zone values are read at the chosen cell when a cell subset is given, else at position i.
                newArr[0][i] = m_model.WQModule.SD.WQSedZn[cellIdx == null ? i : cellIdx[i]];
            }

            return newArr;
        }
        /// <summary>
        /// Writes a new zone for one cell. An index outside 0 to LC minus one is silently ignored.
        /// The float is cast to int, which drops any fraction, so 2.9 is stored as 2. The class and
        /// layer arguments are not used.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            m_model.WQModule.SD.WQSedZn[cellIdx] = (int)value;
        }
    }
}
