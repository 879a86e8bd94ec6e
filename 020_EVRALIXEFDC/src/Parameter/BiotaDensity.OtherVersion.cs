/*
 * Supplies the biota density parameter. The constructor fixes one layer and takes its class count
 * from the phytoplankton module. Layer building records the chosen unit option, then names the
 * layer and sets its unit text unless the user has changed it. The static helpers share one path:
 * GetUnits maps a unit option to a pair of unit objects, and GetLyrName builds a "Biota: Density:
 * " label from a class option, which NameWithUnit and GetUnitAsPrefix combine with the unit
 * prefix.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class BiotaDensity : Biota
    {
        private WQBioUnitOptions UnitOption = WQBioUnitOptions.mg_Chla_Per_m2;
        public BiotaDensity(Model model) : base(model, Parameters.WQ_Bio_Density)
        {
            Name = "Density";
            Desc = "Density";
            Abbr = "Biota";
            m_editable = true;
            this.m_units = new Units[] { new GramCarbonPerSquareMeter(), new GramCarbonPerSquareMeter() };
            m_NK = 1;
            // The class count is 0 when the phytoplankton module or its class list is null.
            m_NC = (m_model.PhytoModule != null) && (m_model.PhytoModule.Classes != null) ? m_model.PhytoModule.Classes.Count : 0;
        }

        #region Overridden Operations

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            // A null layer, or one the user has changed, keeps its existing option, name and
            // units.
            if (layer != null && !layer.IsUserChanged)
            {
                layer.WQOption = lyrOpts.WQOption;
                layer.Name = GetLyrName(m_model, lyrOpts.ClassOption, false);
                Units[] u = null;
                GetUnits((WQBioUnitOptions)layer.WQOption, out u);
                if (u != null)
                {
                    // Only the first unit of the pair supplies the label.
                    layer.LayerUnits = u[0].Abbr;
                }
            }
        }

        #endregion

        public static string NameWithUnit(WQBioUnitOptions unitOpt, Model model, int clsOpt, bool isLegend = false)
        {
            string unit = "";

            Units[] u = null;
            GetUnits(unitOpt, out u);
            if (u != null)
            {
                unit = u[0].AsPrefix();
            }

            return GetLyrName(model, clsOpt, isLegend) + unit;
        }
        public static string GetUnitAsPrefix(WQBioUnitOptions unitOpt, Model model, int clsOpt)
        {
            string unit = "";

            Units[] u = null;
            GetUnits(unitOpt, out u);
            if (u != null)
            {
                unit = u[0].AsPrefix();
            }

            return unit;
        }

        public static string GetLyrName(Model model, int clsOpt, bool isLegend = false)
        {
            string lyrname = "";
            string strLyrTypeName = isLegend ? "" : "Biota: Density: ";
            strLyrTypeName = "Biota: Density: ";

            // Converts a one-based class option to a zero-based index, so clsOpt 3 reads
            // Classes[2]; options 0 and -1 select the totals, and values below -1 reach the last
            // branch with idx 0, reading the first class.
            int idx = clsOpt > 0 ? clsOpt - 1 : 0;
            if (clsOpt == 0)
            {
                lyrname = strLyrTypeName + "Total Phytoplankton";
            }
            else if (clsOpt == -1)
            {
                lyrname = strLyrTypeName + "Total Attached";
            }
            else
            {
                lyrname = $"{strLyrTypeName}{model.PhytoModule.Classes[idx].Name}";
            }

            return lyrname;
        }

        public static void GetUnits(WQBioUnitOptions UnitOption, out Units[] units)
        {
            units = null;

            // The enum goes through int to double for the range check; a value that
            // Utilities.IsBetween does not place between 2 and 4 is replaced with g_C_Per_m2.
            if (!Utilities.IsBetween((double)(int)UnitOption, 2d, 4d))
            {
                UnitOption = WQBioUnitOptions.g_C_Per_m2;
            }

            switch (UnitOption)
            {
                // A value that passes the range check but matches no case leaves units null, so
                // callers get an empty prefix or keep the layer's current units.
                default:
                    return;

                case WQBioUnitOptions.g_C_Per_m2:
                    units = new Units[] { new GramCarbonPerSquareMeter(), new GramCarbonPerSquareMeter() };
                    return;

                case WQBioUnitOptions.mg_Chla_Per_m2:
                    units = new Units[] { new UnitMilligramChlaPerSquareMeter(), new UnitMilligramChlaPerSquareMeter() };
                    return;

                case WQBioUnitOptions.g_Biomass_Per_m2:
                    units = new Units[] { new GramBiomassPerSquareMeter(), new GramBiomassPerSquareMeter() };
                    return;
            }
        }
    }
}
