/*
 * Exposes the water-column partition table of the chemical-fate module as a displayable parameter.
 * The table is indexed by contaminant class, then cell, then sediment class. A request's layer
 * option picks the contaminant class, and its class option picks one sediment class or, at 0, the
 * sum over all of them. GetLayerName builds the matching label, and Describe uses that label.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ToxicWCPartition : EVRALIX.EFDC.Parameter.Parameter
    {
        public ToxicWCPartition(Model model) : base(model, EVRALIX.Common.Enums.Parameters.WQCTPARW)
        {
            Name = "Water Column Contaminants Partition";
            Desc = "Partition Contaminants in the Water Column";
            Abbr = "TOXWCP";
            Group = Common.Enums.Group.Water;
            m_format = "0.00e0";
            m_editable = true;
            // m_NC counts contaminant classes and m_NK counts sediment classes; the sum at class
            // option 0 runs over m_NK entries.
            m_NC = model.ChemFate.ClassCount;
            m_NK = model.NSED;
            // Both unit slots are dimensionless, so the value shown is the same in either unit
            // system.
            m_units = new Units[2] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;

            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Get Vertical Values
        /// </summary>
        /// <param name="time"> output time</param>
        /// <param name="timeIdx"> output time index</param>
        /// <param name="lyrOpts">layer options</param>
        /// <param name="cellIdx">cells to use</param>
        /// <returns></returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Without a partition table there is nothing to show, so null is returned before any
            // array is built.
            if (m_model.ChemFate.TOXPARW == null) return null;
            float[][] values;

            int NC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            values = new float[1][]; values[0] = new float[NC];

            for (int c = 0; c < NC; c++)
            {
                int cidx = cellIdx == null ? c : cellIdx[c];
                // Example: layer option 2, class option 0 and three sediment classes give
                // TOXPARW[1][cidx][0] + [1] + [2]; class option 3 gives TOXPARW[1][cidx][2] alone.
                if (lyrOpts.ClassOption == 0)
                {
                    for (int n = 0; n < m_NK; n++)
                        values[0][c] += m_model.ChemFate.TOXPARW[lyrOpts.LegacyLayerOption() - 1][cidx][n];
                }
                else { values[0][c] = m_model.ChemFate.TOXPARW[lyrOpts.LegacyLayerOption() - 1][cidx][lyrOpts.ClassOption - 1]; }
            }

            return values;
        }

        public override EVRALIX.EFDC.FieldData.FieldDescription Describe(EVRALIX.EFDC.FieldData.FieldRequest request)
            => base.Describe(request) with { Name = GetLayerName(m_model, request), Format = "F3" };

        public static string GetLayerName(Model model, FieldRequest lyrOpts)
        {
            string sz = "";
            // The prefix is added only when the layer option is from 1 to the contaminant class
            // count; otherwise the label holds just the suffix, such as " (total classes)".
            if (lyrOpts.LegacyLayerOption() > 0 && model.ChemFate.Classes != null && lyrOpts.LegacyLayerOption() <= model.ChemFate.Classes.Count)
            {
                sz += $"WC Contaminant Partition {lyrOpts.LegacyLayerOption()} - {model.ChemFate.Classes[lyrOpts.LegacyLayerOption() - 1].Name}{sz}";
            }
            if (lyrOpts.ClassOption == 0)
                sz += " (total classes)";
            else if (model.SedimentModule.Classes != null && lyrOpts.ClassOption <= model.SedimentModule.Classes.Count)
                sz += $" ({model.SedimentModule.Classes[lyrOpts.ClassOption - 1]})";
            return sz;
        }
    }
}
