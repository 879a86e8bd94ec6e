/*
 * Presents zooplankton concentration as an editable parameter with one component per zooplankton
 * class. It has none when the model lacks a zooplankton module or class list. Layer titles come
 * from GetLyrName: class option 0 is labelled as the total, and any other option names the class
 * at index ClassOption - 1. A layer suffix is added when asked for.
 */
using System;
using ArrayResize = EVRALIX.Common.SystemHelpers.ArrayResize;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class ZooPL : WaterQuality
    {
        public ZooPL(Model model)
          : base(model, Parameters.WQ_Zoo)
        {
            Name = "Concentration";
            Desc = "Concentration";
            Abbr = "Zoopl";

            m_editable = true;
            m_units = new UnitConversion.Units[] { new UnitConversion.UnitCarbonMilligramPerLiter(), new UnitConversion.UnitCarbonMilligramPerLiter() };
            m_NC = (m_model.ZoopModule != null && m_model.ZoopModule.Classes != null) ? m_model.ZoopModule.Classes.Count : 0;
        }
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            // Only a layer the user has not changed is retitled, and the title includes the layer
            // description.
            if (layer != null && !layer.IsUserChanged)
            {
                layer.Name = GetLyrName(m_model, lyrOpts, false,true);
            }
        }
        public static string NameWithUnit(WQBioGrowthFactorOptions BioOpt, Model model, LayerOptions lyrOpts, bool isLegend = false)
        {
            string name = "";
            return GetLyrName(model, lyrOpts, isLegend) + name;
        }
        public static string GetLyrName(Model model, LayerOptions lyrOpts, bool isLegend = false,bool uselyr=false)
        {
            string name = "";
            string laystr = (uselyr) ? VerticalAggregation.LayerName(lyrOpts.LayerOption, model.Grid.KC, lyrOpts.Level) : "";
			// ClassOption counts from 1 for classes, so it is shifted to a zero-based index; 0 or
			// a negative option gives index 0.
			int ClassNdx = (lyrOpts.ClassOption > 0) ? lyrOpts.ClassOption - 1 : 0;

            if (lyrOpts.ClassOption == 0)
			{
				name = "Total Zoo: Concentration";
            }
			else
			{
				name = "";
				// A class name that already contains "zoo" in any case gets no prefix. For
				// example, "Micro" becomes "Zoo: Micro", while "Zooplankton" stays as it is.
				if (model.ZoopModule.Classes[ClassNdx].Name.ToLower().IndexOf("zoo") == -1) name = "Zoo: ";
                    name += model.ZoopModule.Classes[ClassNdx].Name  + laystr;
            }

            return name;
        }
    }
}
