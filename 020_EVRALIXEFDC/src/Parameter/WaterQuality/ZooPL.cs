using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;


namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class ZooPL : WaterQuality
    {
        public ZooPL(Model model)
            : base(model, Parameters.ZooPL)
        {
            Name = ("Concentration");
            Desc = ("Concentration");
            Abbr = ("Zoopl");
            m_editable = true;
            m_units = [new UnitCarbonMilligramPerLiter(), new UnitCarbonMilligramPerLiter()];
            // Number of Zooplankton classes
            m_NC = (m_model.WQModule.SubModules.Zoop != null && m_model.WQModule.SubModules.Zoop.Classes != null)
                ? m_model.WQModule.SubModules.Zoop.Classes.Count
                : 0;
        }


        /// <summary>
        /// The name gets the layer suffix because uselyr is true.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request) => base.Describe(request) with
            { Name = GetLyrName(m_model, request, false, true) };


        /// <summary>
        /// Creates an informative string for the WQ name with units.
        /// </summary>
        /// <param name="BioOpt">The desired biological growth formulation option</param>
        /// <param name="lyrOpts">The layer view option</param>
        /// <param name="isLegend">A flag for if this is legend formatted output</param>
        /// <returns></returns>
        public static string NameWithUnit(WQBioGrowthFactorOptions BioOpt, Model model, FieldRequest lyrOpts,
            bool isLegend = false)
        {
            // lyrOpts is the index of the layer to aggregate:
            //  -1 = average
            //  -2 = surface
            //  -3 = total/sum
            //  -4 = bottom
            //  n > 0 = kth layer
            //  n < -4 = currently, undefined
            var uText = "";

            Units[] u = null;
            return GetLyrName(model, lyrOpts, isLegend) + uText;
        }

        /// <summary>
        /// ClassOption 0 means the total. For n &gt; 0 it means class n − 1, and a negative value
        /// also uses class 0. "Zoo: " is prefixed only when the name lacks "zoo" in any case. For
        /// example, "Rotifers" becomes "Zoo: Rotifers".
        /// </summary>
        public static string GetLyrName(Model model, FieldRequest lyrOpts, bool isLegend = false, bool uselyr = false)
        {
            var result = "";
            var lyr = uselyr ? VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), model.Grid.KC, lyrOpts.LegacyLevel()) : "";

            int cls = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;

            result = lyrOpts.ClassOption == 0
                ? "Total Zoo: Concentration"
                : model.WQModule.SubModules.Zoop.Classes[cls].Name.ToLower().IndexOf("zoo") == -1
                    ? "Zoo: " + model.WQModule.SubModules.Zoop.Classes[cls].Name + lyr
                    : "" + model.WQModule.SubModules.Zoop.Classes[cls].Name + lyr;

            return result;
        }
    }
}
