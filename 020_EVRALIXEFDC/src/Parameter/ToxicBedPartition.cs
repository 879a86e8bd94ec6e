/*
 * Reports the partition values of contaminants in the sediment bed, read from the model's TOXPARB
 * array, as a single horizontal field. The request's layer option picks the first index of that
 * array (the name builder pairs it with a contaminant class), and its class option picks one
 * sediment class entry or sums all of them. GetLayerName builds the matching display name, which
 * Describe uses.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;
namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Editable, dimensionless field that has no output reader and is valid from zero up; values
    /// come straight from the in-memory ChemFate arrays.
    /// </summary>
    public class ToxicBedPartition : Parameter
    {
        /// <summary>
        /// Constructor for the Sediment Bed Contaminants Partition parameter
        /// </summary>
        /// <param name="model"><see cref="Model" /> being processed</param>
        public ToxicBedPartition(Model model) : base(model, EVRALIX.Common.Enums.Parameters.TOXBP)
        {
            Name = "Sediment Bed Contaminants Partition";
            Desc = "Partition Contaminants in Sediment Bed";
            Abbr = "TOXBP";
            Group = EVRALIX.Common.Enums.Group.Toxic;
            m_format = "0.00e0";
            m_editable = true;
            // Count of contaminant classes at construction time, which the base class uses for
            // class-based handling.
            m_NC = model.ChemFate.ClassCount;
            m_units = new EVRALIX.Common.UnitConversion.Units[2] { new EVRALIX.Common.UnitConversion.UnitDimensionless(), new EVRALIX.Common.UnitConversion.UnitDimensionless() };
            m_out = null;
            m_ValidMin = 0f;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = m_model.ChemFate.TOXPARB;
            // The legacy layer option is one-based, so 1 maps to index 0; zero or negative options
            // give a negative index and the method returns null.
            int layerIdx = (int)lyrOpts.LegacyLayerOption() - 1;
            if (values == null || layerIdx < 0 || layerIdx >= values.Length || values[layerIdx] == null)
                return null;
            // With no cell list, every grid cell 0..LC-1 gets a slot; otherwise each requested
            // cell fills one slot in request order.
            int rCount = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[] retValue = new float[rCount];
            for (int i = 0; i < rCount; i++)
            {
                int id = (cellIdx == null) ? i : cellIdx[i];
                // Cells outside the array, or cells with a null row, keep their slot at 0 rather
                // than failing the whole request.
                if (id < 0 || id >= values[layerIdx].Length)
                    continue;
                float[] row = values[layerIdx][id];
                if (row == null) continue;
                // ClassOption 0 sums every sediment-class entry; for example, a row of [1e-3,
                // 2e-3] gives 3e-3.
                if (lyrOpts.ClassOption == 0)
                {
                    for (int j = 0; j < row.Length; j++)
                        retValue[i] += row[j];
                }
                else
                {
                    // A one-based class beyond the row length leaves the slot at 0.
                    if (lyrOpts.ClassOption - 1 < row.Length)
                        retValue[i] = row[lyrOpts.ClassOption - 1];
                }
            }
            // Wrapped as a single block so callers see the same jagged shape as other aggregated
            // parameters.
            return new float[1][] { retValue };
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            return base.Describe(request) with { Name = GetLayerName(m_model, request), Format = "F3" };
        }

        public static string GetLayerName(Model model, FieldRequest lyrOpts)
        {
            // Determine the suffix
            string layer = "";
            // The contaminant part of the name appears only when the layer option is a valid
            // one-based class position; otherwise the name holds just the sediment-class suffix.
            if (lyrOpts.LegacyLayerOption() > 0 && model.ChemFate.Classes != null &&
                lyrOpts.LegacyLayerOption() <= model.ChemFate.Classes.Count)
            {
                layer = "Bed Contaminant Partition " +
                        lyrOpts.LegacyLayerOption().ToString() +
                        " - " + model.ChemFate.Classes[lyrOpts.LegacyLayerOption() - 1].Name + layer;
            }
            if (lyrOpts.ClassOption == 0)
            {
                layer += " (total classes)";
            }
            else if (model.SedimentModule.Classes != null &&
                lyrOpts.ClassOption <= model.SedimentModule.Classes.Count)
            {
                // Sediment classes
                layer += string.Format(" ({0})", model.SedimentModule.Classes[lyrOpts.ClassOption - 1]);
            }
            return layer;
        }
    }
}
