/*
 * Turns phytoplankton concentrations from the water quality output into per-area densities for one
 * layer of each cell, in a unit picked through a WQBioUnitOptions value. The constructor sizes the
 * parameter from the model's phytoplankton classes. Describe, NameWithUnit and GetUnitAsPrefix
 * build display names and unit labels from GetLyrName and GetUnits. GetData102 and GetDataHF102
 * handle three fixed groups scaled with the module's CChlc, CChld and CChlg values, while
 * GetData103 and GetDataHF103 loop over NALGAE classes and use each class's carbon ratios. All
 * four pass the value, the layer thickness in metres and the ratios to the inherited
 * ConvertByUnitOption.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    namespace WaterQuality
    {
        using EVRALIX.Data.InputDataModels.Phytoplankton;

        /// <summary>
        /// Biota density of the phytoplankton classes (total, attached or a single algae group),
        /// converted to an areal density in the selected unit.
        /// </summary>
        public class BiotaDensity : Biota
        {
            public BiotaDensity(Model model) : base(model, EVRALIX.Common.Enums.Parameters.Biota)
            {
                Name = "Density";
                Desc = "Density";
                Abbr = "Biota";
                m_editable = true;
                m_units = new Units[] {
                    new GramCarbonPerSquareMeter(),
                    new GramCarbonPerSquareMeter()
                };

                // Only a single output layer is produced; every GetData method returns null unless
                // m_NK stays 1.
                m_NK = 1;
                // m_NC counts the phytoplankton classes, falling back to 0 when the Phyto
                // submodule or its class list is missing.
                m_NC =  m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null ? m_model.WQModule.SubModules.Phyto.Classes.Count : 0;

                ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
                // This is the default option; Describe takes its unit from the option in the
                // request instead.
                UnitOption = WQBioUnitOptions.mg_Chla_Per_m2;
            }

            public override FieldDescription Describe(FieldRequest request)
            {
                Units[] units;
                // GetUnits maps the requested option to a unit pair, using grams carbon per square
                // meter when the option is outside the supported range.
                GetUnits ((WQBioUnitOptions)request.WQOption, out units);

                // The base description is copied with only Name and Units replaced; the
                // null-conditional leaves Units null if GetUnits produced no array.
                var describe = base.Describe(request) with
                {
                    Name = GetLyrName(m_model, request.ClassOption),
                    Units = units?[0].Abbr
                };

                return describe;
            }
            #region 3d parameter calculations
            /// <summary>
            /// Reads only layer KL-1 of each cell from three group arrays indexed [cell][layer],
            /// returning a [group][cell][0] array. A null group array is skipped, and its slot
            /// keeps whatever ArrayResize.New created.
            /// </summary>
            public override float[][][] GetData102(float[][][] data, float[] depth, int[] cellList = null)
            {
                if (data == null || m_NK != 1)
                {
                    return null;
                }
                // With a cell list, i is a position in that list, so depth must be ordered like
                // the list, while grid data are read through cellIndex.
                int LC = cellList == null ? m_model.Grid.LC : cellList.Length; ;
                WaterQualityModule wqm = m_model.WQModule;
                float[][][] ret = ArrayResize.New<float>(3, LC, m_NK);
                for (int i = 0; i < LC; i++)
                {
                    int cellIndex = cellList == null ? i : cellList[i];
                    int k1 = m_model.Grid.Cells[cellIndex].KL - 1;
                    // Layer thickness is total depth times the layer's fraction DZC; for example,
                    // a depth of 4 m and a DZC of 0.25 give 1 m, which is passed on with that
                    // group's CChl value.
                    float cellThicknessM = depth[i] * m_model.Grid.Cells[cellIndex].DZC[k1];

                    if (data[0] != null)
                    {
                        ret[0][i][0] = ConvertByUnitOption(data[0][i][k1], cellThicknessM, wqm.CChlc); // dyetmp = dyet(2)			
                    }
                    if (data[1] != null)
                    {
                        ret[1][i][0] = ConvertByUnitOption(data[1][i][k1], cellThicknessM, wqm.CChld);; // dyedtmp = dyed(2)
                    }
                    if (data[2] != null)
                    {
                        ret[2][i][0] = ConvertByUnitOption(data[2][i][k1], cellThicknessM, wqm.CChlg);; // dyegtmp = dyeg(2)
                    }
                }
                return ret;
            }

            /// <summary>
            /// Uses the same per-cell layer pick as GetData102, but for m_model.NALGAE classes,
            /// each converted with its own class's carbon_to_chla_ratio and
            /// carbon_to_biomass_ratio. Data index j must line up with Phyto.Classes[j], and every
            /// data[j] must be non-null.
            /// </summary>
            public override float[][][] GetData103(float[][][] data, float[] depth, int[] cellList = null)
            {
                if (data == null || m_NK != 1)
                {
                    return null;
                }
                int LC = cellList == null ? m_model.Grid.LC : cellList.Length; ;
                WaterQualityModule wqm = m_model.WQModule;
                var ret = ArrayResize.New<float>(m_model.NALGAE, LC, m_NK);
                for (int i = 0; i < LC; i++)
                {
                    int cellIndex = cellList == null ? i : cellList[i];
                    int k1 = m_model.Grid.Cells[cellIndex].KL - 1;
                    float cellThicknessM = depth[i] * m_model.Grid.Cells[cellIndex].DZC[k1];

                    for (int j = 0; j < m_model.NALGAE; j++)
                    {
                        PhytoplanktonClass c = m_model.WQModule.SubModules.Phyto.Classes[j];
                        ret[j][i][0] = ConvertByUnitOption(data[j][i][k1], cellThicknessM, c.carbon_to_chla_ratio, c.carbon_to_biomass_ratio);
                    }
                }
                return ret;
            }
            #endregion

            #region High Frequency parameter calculations
            /// <summary>
            /// This is the single-cell form of GetData102 for high-frequency output. It uses the
            /// first entry of cellList, or cell 0 when there is no list, together with depth[0],
            /// and returns a [group][0] array.
            /// </summary>
            public override float[][] GetDataHF102(float[][] data, float[] depth, int[] cellList = null)
            {
                if (data == null || m_NK != 1)
                {
                    return null;
                }
                WaterQualityModule wqm = m_model.WQModule;
                float[][] ret = null;
                ret = ArrayResize.New<float>(3, m_NK);
                int i = 0;
                int cellIndex = cellList == null ? 0 : cellList[0];
                int k1 = m_model.Grid.Cells[cellIndex].KL - 1;
                float cellThicknessM = depth[i] * m_model.Grid.Cells[cellIndex].DZC[k1];
                if (data[0] != null)
                {
                    ret[0][0] = ConvertByUnitOption(data[0][k1], cellThicknessM, wqm.CChlc); // dyetmp = dyet(2)			
                }
                if (data[1] != null)
                {
                    ret[1][0] = ConvertByUnitOption(data[1][k1], cellThicknessM, wqm.CChld);; // dyedtmp = dyed(2)
                }
                if (data[2] != null)
                {
                    ret[2][0] = ConvertByUnitOption(data[2][k1], cellThicknessM, wqm.CChlg);; // dyegtmp = dyeg(2)
                }

                return ret;
            }

            /// <summary>
            /// Takes the cell and its depth directly instead of a list, and converts each of the
            /// NALGAE class values at layer KL-1 as GetData103 does.
            /// </summary>
            public override float[][] GetDataHF103(float[][] data, float depth, Cell cell)
            {
                if (data == null || m_NK != 1)
                {
                    return null;
                }
                WaterQualityModule wqm = m_model.WQModule;
                float[][] ret = ArrayResize.New<float>(m_model.NALGAE, m_NK);
                int k1 = cell.KL - 1;
                float cellThicknessM = depth * cell.DZC[k1];
                for (int j = 0; j < m_model.NALGAE; j++)
                {
                    EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass c = m_model.WQModule.SubModules.Phyto.Classes[j];
                    ret[j][0] = ConvertByUnitOption(data[j][k1], cellThicknessM, c.carbon_to_chla_ratio, c.carbon_to_biomass_ratio);
                }

                return ret;
            }
            #endregion

            /// <summary>
            /// Appends the unit prefix from GetUnits to the layer name; an out-of-range option gets
            /// the carbon unit's prefix, and a null unit array adds nothing.
            /// </summary>
            public static string NameWithUnit(WQBioUnitOptions unitOpt, Model model, int clsOpt, bool isLegend = false)
            {
                string unitName = "";
                Units[] units = null;
                BiotaDensity.GetUnits(unitOpt, out units);
                if (units != null)
                {
                    unitName = units[0].AsPrefix();
                }
                return GetLyrName(model, clsOpt, isLegend) + unitName;
            }

            /// <summary>
            /// Returns only the unit prefix; the model and class arguments are not read.
            /// </summary>
            public static string GetUnitAsPrefix (WQBioUnitOptions unitOpt, Model model, int clsOpt)
            {
                string unitName = "";
                Units[] units = null;
                BiotaDensity.GetUnits(unitOpt, out units);
                if (units != null)
                {
                    unitName = units[0].AsPrefix();
                }
                return unitName;
            }
            /// <summary>
            /// A clsOpt of 0 names total phytoplankton, -1 names total attached, and a positive
            /// value names Phyto.Classes[clsOpt-1]. For example, clsOpt 2 yields "Biota: Density: "
            /// followed by the second class's name. Legend text drops that leading label.
            /// </summary>
            public static string GetLyrName(Model model, int clsOpt, bool isLegend = false)
            {
                string lyrName = "";
                string mainPart = isLegend ? "" : "Biota: Density: ";
                int clsIndex = clsOpt > 0 ? clsOpt - 1 : 0;
                if (clsOpt == 0)
                {
                    lyrName = mainPart + "Total Phytoplankton";
                }
                else if (clsOpt == -1)
                {
                    lyrName = mainPart + "Total Attached";
                }
                else
                {
                    lyrName = $"{mainPart}{model.WQModule.SubModules.Phyto.Classes[clsIndex].Name}";
                }
                return lyrName;
            }

            public static void GetUnits(WQBioUnitOptions UnitOption, out Units[] units)
            {
                units = null;
                // Options outside the span from g_C_Per_m2 to g_Biomass_Per_m2 fall back to grams
                // carbon per square meter, so an invalid option still yields units.
                if (!MathHelpers.IsBetween((int)UnitOption, (int)WQBioUnitOptions.g_C_Per_m2, (int)WQBioUnitOptions.g_Biomass_Per_m2))
                {
                    UnitOption = WQBioUnitOptions.g_C_Per_m2;
                }
                // Each case fills a two-element array with the same unit, matching the shape of
                // the m_units pair set in the constructor; callers in this class read element 0.
                switch (UnitOption)
                {
                    case WQBioUnitOptions.g_C_Per_m2:
                        units = new Units[] {
                            new GramCarbonPerSquareMeter(),
                            new GramCarbonPerSquareMeter()
                        };
                        break;
                    case WQBioUnitOptions.mg_Chla_Per_m2:
                        units = new Units[] {
                            new UnitMilligramChlaPerSquareMeter(),
                            new UnitMilligramChlaPerSquareMeter()
                        };
                        break;
                    case WQBioUnitOptions.g_Biomass_Per_m2:
                        units = new Units[] {
                            new GramBiomassPerSquareMeter(),
                            new GramBiomassPerSquareMeter()
                        };
                        break;
                }
            }
        }
    }
}
