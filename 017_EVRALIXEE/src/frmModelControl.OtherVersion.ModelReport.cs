/*
 * Builds the report text for a node selected in the model explorer, chosen by its MainMenuItems
 * value. Named items map directly onto static Report methods, and several of them are gated on a
 * module being switched on. A gated item whose module is off, and any value without a named case,
 * is decoded from its integer value instead. The value modulo 10000 is a 1-based position within a
 * list, and the rest identifies the list: a data series collection, a boundary condition group or
 * a calibration station set. When no case, range or position matches, the method returns an empty
 * string.
 */
#region Namespaces
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

#endregion

namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        #region Explorer Report

        /// <summary>
        /// Returns the report text for one explorer selection. Every Report call gets the model and
        /// true as its last argument. Dispatch has two stages: the switch handles named items, and
        /// anything that leaves the switch is decoded from the enum's integer value. The result is
        /// string.Empty, not null, when neither stage produces a report.
        /// </summary>
        public string ModelReport(Model model, MainMenuItems selectedItem)
        {
            // Each case returns at once, so case order does not matter. Stacked labels share one
            // report: ExternalForcings with Boundaries, and ShellfishFarmIC with
            // ShellfishFarmInitialCondition.
            switch (selectedItem)
            {
                //report
                case MainMenuItems.General:
                    return Report.GeneralReport(model, true);
                case MainMenuItems.Domain:
                    return Report.DomainReport(model, true);
                case MainMenuItems.TimingLinkage:
                    return Report.TimingLinkageReport(model, true);
                case MainMenuItems.Timing:
                    return Report.TimingReport(model, true);
                case MainMenuItems.Linkages:
                    return Report.LinkageReport(model, true);
                case MainMenuItems.Description:
                    return Report.DescriptionReport(model, true);
                case MainMenuItems.ChangeLogs:
                    return Report.RunLogReport(model, true);
                case MainMenuItems.Grid:
                    return Report.HorizontalGridReport(model, true);
                case MainMenuItems.Layers:
                    return Report.VerticalGridReport(model, true);
                case MainMenuItems.Modules:
                    return Report.ActiveModuleReport(model, true);
                case MainMenuItems.HydrodynamicModule:
                    return Report.HydrodynamicReport(model, true);
                case MainMenuItems.HydWind:
                    return Report.HydrodynamicReport_Wind(model, true);
                case MainMenuItems.Bathymetry:
                    return Report.ICReport_Bathymetry(model, true);
                case MainMenuItems.Roughness:
                    return Report.ICReport_Roughness(model, true);
                case MainMenuItems.WaterDepth:
                    return Report.ICReport_WaterDepth(model, true);
                case MainMenuItems.WetDry:
                    return Report.HydrodynamicReport_WettingDrying(model, true);
                case MainMenuItems.VTurbulence:
                    return Report.HydrodynamicReport_VTurbulence(model, true);
                case MainMenuItems.HTurbulence:
                    return Report.HydrodynamicReport_HTurbulence(model, true);
                case MainMenuItems.NumericalOptions:
                    return Report.HydrodynamicReport_NumericalOptions(model, true);
                case MainMenuItems.Vegetation:
                    return Report.HydrodynamicReport_Vegetation(model, true);
                case MainMenuItems.CoriolisEffect:
                    return Report.HydrodynamicReport_Coriolis(model, true);
                case MainMenuItems.DensityFactor:
                    return Report.HydrodynamicReport_DensityEffects(model, true);
                case MainMenuItems.SalinityModule:
                    // Module gates test the form's m_model field, while the report is built from
                    // the model argument. When the module is off, the case breaks instead of
                    // returning. The value then goes through the numeric range checks below and
                    // returns an empty string unless one of those ranges claims its integer value.
                    if (m_model.IsSalinityOn)
                        return Report.SalinityReport(model, true);
                    else
                        break;
                case MainMenuItems.GVC:
                    return Report.GVCReport(model, true);
                // The salinity, temperature and dye initial-condition items are not gated, so
                // their reports are built whether or not the module is on.
                case MainMenuItems.SalinityIC:
                    return Report.ICReport_Salinity(model, true);
                case MainMenuItems.TemperatureModule:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureGeneral:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureGeneralReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureSurfaceHeatExchange:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureSHExchangeReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureInitialConditions:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureICReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureHeatExchange:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureHeatExchangeReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureBC:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureBCReport(model, true);
                    else
                        break;
                case MainMenuItems.TemperatureIC:
                    return Report.ICReport_Temperature(model, true);
                case MainMenuItems.IceModule:
                    if (m_model.IsIceOn)
                        return Report.IceReport(model, true);
                    else
                        break;
                case MainMenuItems.IceIC:
                    if (m_model.IsIceOn)
                        return Report.IceICStatistics(model, true);
                    else
                        break;
                case MainMenuItems.DyeModule:
                    if (m_model.IsDyeOn)
                        return Report.DyeReport(model, true);
                    else
                        break;
                case MainMenuItems.DyeIC:
                    return Report.ICReport_Dye(model, true);
                case MainMenuItems.SedimentModule:
                    if (m_model.IsSedimentOn)
                        return Report.SedimentReport(model, true);
                    else
                        break;
                case MainMenuItems.SedimentWCIC:
                    if (m_model.IsSedimentOn)
                        return Report.ICReport_SedimentWC(model, true);
                    else
                        break;
                case MainMenuItems.SedimentBedIC:
                    if (m_model.IsSedimentOn)
                        return Report.ICReport_SedimentBed(model, true);
                    else
                        break;
                case MainMenuItems.ToxicModule:
                    if (m_model.IsToxicsOn)
                        return Report.ToxicReport(model, true);
                    else
                        break;
                case MainMenuItems.ToxicWCIC:
                    if (m_model.IsToxicsOn)
                        return Report.ICReport_ToxicWC(model, true);
                    else
                        break;
                case MainMenuItems.ToxicBedIC:
                    if (m_model.IsToxicsOn)
                        return Report.ICReport_ToxicBed(model, true);
                    else
                        break;
                case MainMenuItems.WaterQualityModule:
                    if (m_model.IsWaterQualityOn)
                        return Report.WaterQualityReport(model, true);
                    else
                        break;
                case MainMenuItems.Biota:
                    if (m_model.IsWaterQualityOn)
                        return Report.BiotaReport(model, true);
                    else
                        break;
                case MainMenuItems.Kinetics:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQKineticsReport(model, true);
                    else
                        break;
                case MainMenuItems.Nutrients:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQNutrientReport(model, true);
                    else
                        break;
                case MainMenuItems.WQOptions:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQOptionsReport(model, true);
                    else
                        break;
                case MainMenuItems.SedimentFluxes:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQBenthicFluxReport(model, true);
                    else
                        break;
                case MainMenuItems.RPEM:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQRPEMReport(model, true);
                    else
                        break;
                case MainMenuItems.GroundWaterBC:
                    // Groundwater is gated on ISGWIT being greater than zero rather than on a
                    // boolean property. Zero or a negative value sends the item on to the numeric
                    // checks.
                    if (m_model.ISGWIT > 0)
                        return Report.GroundwaterReport(model, true);
                    else
                        break;
                case MainMenuItems.WaveModule:
                    if (m_model.IsWaveOn)
                        return Report.WaveReport(model, true);
                    else
                        break;
                case MainMenuItems.LPTModule:
                    // The LPT, MHK and prop wash items are gated on the matching object being
                    // present on m_model.
                    if (m_model.LPTModule is not null)
                        return Report.LPTReport(model, true);
                    else
                        break;
                case MainMenuItems.MHK:
                    if (m_model.MHK is not null)
                        return Report.MHKReport(model, true);
                    else
                        break;
                case MainMenuItems.PropWash:
                    if (m_model.PropWash is not null)
                        return Report.PropWashReport(model, true);
                    else
                        break;
                case MainMenuItems.RestartOptions:
                    return Report.ModelRestartReport(model, true);
                case MainMenuItems.RampUpOptions:
                    return Report.RampUpOptionsReport(model, true);
                case MainMenuItems.InitialCondition:
                    return Report.InitialConditionsReport(model, true);
                case MainMenuItems.WaterQualityIC:
                    return Report.ICReport_WQ(model, true);
                case MainMenuItems.ExternalForcings:
                case MainMenuItems.Boundaries:
                    return Report.BoundaryReport(model, true);
                case MainMenuItems.Output:
                    return Report.ModelAnalysisReport(model, true);
                case MainMenuItems.TimeSeriesCalibration:
                    // Each calibration category passes its station list, a title and the path of
                    // its statistics page. The path is WorkPath combined with the #calib_stats
                    // folder and one file name per category. Path.Combine adds no second separator
                    // after the trailing backslash in the folder segment.
                    return Report.ModelCalibReport(model, model.CalTS, "Time Series Comparisons", Path.Combine(model.WorkPath, "#calib_stats\\", "calibTS_stats.htm"), true);
                case MainMenuItems.VProfilePlot:
                    return Report.ModelCalibReport(model, model.CalVP, "Vertical Profile Comparisons", Path.Combine(model.WorkPath, "#calib_stats\\", "calibVP_stats.htm"), true);
                case MainMenuItems.HiFreqCalibration:
                    return Report.ModelCalibReport(model, model.CalHF, "High Frequency Time Series", Path.Combine(model.WorkPath, "#calib_stats\\", "calibHF_stats.htm"), true);
                case MainMenuItems.TransectCalibration:
                    return Report.ModelCalibReport(model, model.CalFlux, "Flux Comparisons", Path.Combine(model.WorkPath, "#calib_stats\\", "calibFX_stats.htm"), true);
                case MainMenuItems.CruiseTracks:
                    return Report.ModelCalibReport(model, model.CalTrack, "Cruise Track Comparisons", Path.Combine(model.WorkPath, "#calib_stats\\", "calibCR_stats.htm"), true);
                case MainMenuItems.HabitatAnalysis:
                    return Report.HabitatReport(model, true);
                case MainMenuItems.HabitatSuitabilityAnalysis:
                    return Report.HabitatSCReport(model, true);
                case MainMenuItems.CriticalLimitsTimeSeries:
                    return Report.HabitatCLReport(model, true);
                case MainMenuItems.ShellfishFarm:
                    return Report.ShellfishFarmReports(model, true);
                case MainMenuItems.ShellfishFarmModelSetting:
                    return Report.ShellfishFarmModelSetting(model, true);
                case MainMenuItems.ShellfishFarmSpecices:
                    return Report.ShellfishFarmSpecies(model, true);
                case MainMenuItems.ShellfishFarmSettings:
                    return Report.ShellfishFarmSettings(model, true);
                case MainMenuItems.ShellfishFarmIC:
                case MainMenuItems.ShellfishFarmInitialCondition:
                    return Report.ShellfishFarmIC(model, true);
                case MainMenuItems.ShellfishFarmHarvesting:
                    return Report.ShellfishFarmHarvesting(model, true);
                case MainMenuItems.ShellfishFarmPosition:
                    return Report.ShellfishFarmPosition(model, true);
                case MainMenuItems.Zooplankton:
                    return Report.ZooplanktonClasses(model, true);
            }

            // Holds an optional note passed to the group and cyclone reports. It stays empty
            // unless a field override applies to the selected series group.
            var g = "";

            // Unnamed items encode a list and a position. The low four decimal digits are a
            // 1-based position, and the remainder is the list's base value. For example, 6050003
            // gives index 3 and id 6050000, and the flow branch below reports QSER[2]. A value
            // equal to its base, such as 6050000, gives index 0 and stands for the group node
            // itself.
            int selectItemValue = (int)selectedItem;
            int index = selectItemValue % 10000;
            int id = selectItemValue - index;

            // Base 6140000 is split into two sub-bases by the thousands digit of index: 6140000
            // plus 1000–1999 becomes id 6141000, and 6140000 plus 2000–3000 becomes id 6142000.
            // The index itself is left unchanged, so the water quality branches take index % 1000
            // to get the position.
            if (id == 6140000)
            {
                if (Utilities.IsBetween(index, 1000, 1999))
                    id = 6141000;
                else if (Utilities.IsBetween(index, 2000, 3000))
                    id = 6142000;
            }

            // Carries the position within a boundary condition group for the 7xxxxxx branches, or
            // 0 for the group node.
            var wind_id = 0;


            // Overrides is matched by name first. The field branch covers values strictly between
            // 6200000 and 7000000, but it returns only when the value equals one of the listed
            // field items. Any other value in that span falls through to the separate chain below,
            // for example the deposition and cyclone ranges.
            if (selectedItem == MainMenuItems.Overrides)
                return Report.ExternalForcingReports.TimeVaryingFieldsReport(model);
            else if (selectItemValue > 6200000 && selectItemValue < 7000000)
            {
                // Which items are fields is decided by equality with the named enum members, not
                // by range. Each field report receives the gridded values, their flag and a title.
                if (selectedItem == MainMenuItems.BathymetryField)
                    return Report.ExternalForcingReports.FieldReport(model.Topo, model.TopoFlag, "Bathymetry Field", true);
                else if (selectedItem == MainMenuItems.RoughnessField)
                    return Report.ExternalForcingReports.FieldReport(model.Roughness, model.RoughnessFlag, "Roughness Field", true);
                else if (selectedItem == MainMenuItems.PressureField)
                    return Report.ExternalForcingReports.FieldReport(model.Pressure, model.PressureFlag, "Atmospheric Pressure Field", true);
                else if (selectedItem == MainMenuItems.ShadingField)
                    return Report.ExternalForcingReports.FieldReport(model.AtmShading, model.AtmShadingFlag, "Atmospheric Shading Field", true);
                else if (selectedItem == MainMenuItems.PrecipitationField)
                    return Report.ExternalForcingReports.FieldReport(model.Rainfall, model.RainfallFlag, "Precipitation Field", true);
                else if (selectedItem == MainMenuItems.EvaporationField)
                    return Report.ExternalForcingReports.FieldReport(model.Evaporation, model.EvaporationFlag, "Evaporation Field", true);
                else if (selectedItem == MainMenuItems.VegetationField)
                    return Report.ExternalForcingReports.FieldReport(model.Vegetation, model.VegetationFlag, "Vegetation Field", true);
                else if (selectedItem == MainMenuItems.GroundwaterField)
                    return Report.ExternalForcingReports.FieldReport(model.Seepage, model.SeepageFlag, "Groundwater Field", true);
                else if (selectedItem == MainMenuItems.WindVelocityField)
                    return Report.ExternalForcingReports.FieldReport(model.Wind, model.WindFlag, "Wind Velocity Field", true);
                else if (selectedItem == MainMenuItems.WindShelterField)
                    return Report.ExternalForcingReports.FieldReport(model.WindShelter, model.WindShelterFlag, "Wind Shelter Field", true);
            }

            // From here the ranges form one else-if chain, so at most one branch runs. A branch
            // whose range matches but which finds no valid position ends at the final empty-string
            // return. In each series branch, the group report is shown for the base value or for
            // an empty list.
            if (selectItemValue >= 6010000 && selectItemValue < 6020000)
            {
                // The pattern ?.Count == 0 == true is false for a null list, because the lifted
                // comparison yields null and null == 0 is false. A null list therefore reaches the
                // group report only through the base value. Likewise, index <= list?.Count == true
                // is false for a null list, so no element is read from it.
                if (selectItemValue == 6010000 || model.WindModule.WSER?.Count == 0 == true)
                {
                    // The note is set only when WindFlag is nonzero and Wind is present. It states
                    // that the wind field overrides the series.
                    g = model.WindFlag == 0 || model.Wind is null ? "" : "Wind Field is available and will override Wind Data Series.";
                    return Report.DataSeriesGroup(model, model.WindModule.WSER, "Wind Data Series", g, true);
                }
                else if (index > 0 && index <= model.WindModule.WSER?.Count == true)
                {
                    // Positions are 1-based, so index - 1 addresses the list. The guard above
                    // keeps index within 1 to Count.
                    return Report.DataSeriesStatistics(model, model.WindModule.WSER[index - 1], -1, false, true);
                }
            }
            else if (selectItemValue >= 6240000 && selectItemValue < 6250000)
            {
                // The cyclone base value shows all tracks. Any other value in the range is passed
                // to the single-track report whole, not reduced to index.
                if (selectItemValue == 6240000)
                {
                    return Report.TropicalCycloneTracks(model, "Tropical Cyclone Tracks", g, true);
                }
                else
                {
                    return Report.TropicalCycloneTrack(model, selectItemValue, "Tropical Cyclone Track", g, true);
                }
            }
            else if (selectItemValue >= 6020000 && selectItemValue < 6030000)
            {
                if (selectItemValue == 6020000 || model.AtmModule.ASER?.Count == 0 == true)
                {
                    // Same rule as for wind: the note appears only when PressureFlag is nonzero
                    // and Pressure is present.
                    g = model.PressureFlag == 0 || model.Pressure is null ? "" : "Pressure Field is available and will override Pressure in Atmospheric Data Series.";
                    return Report.DataSeriesGroup(model, model.AtmModule.ASER, "Atmospheric Data Series", g, true);
                }
                else if (index > 0 && index <= model.AtmModule.ASER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.AtmModule.ASER[index - 1], -1, false, true);
                }
            }
            else if (selectItemValue >= 6030000 && selectItemValue < 6040000)
            {
                if (selectItemValue == 6030000 || model.PSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.PSER, "Water Level Data Series", "", true);
                }
                else if (index > 0 && index <= model.PSER?.Count == true)
                {
                    // The integer third argument differs by series type: -1 for wind and
                    // atmosphere, 0 for water level, withdrawal, salinity and temperature, and 1
                    // for the others. It is passed through as given.
                    return Report.DataSeriesStatistics(model, model.PSER[index - 1], 0, false, true);
                }
            }
            else if (selectItemValue >= 6040000 && selectItemValue < 6050000)
            {
                if (selectItemValue == 6040000 || model.HARSER?.Count == 0 == true)
                {
                    // Harmonic tides use their own pair of reports rather than DataSeriesGroup,
                    // and the group report does not receive the HARSER list.
                    return Report.HarmonicTides(model, "Harmonic Tides", true);
                }
                else if (index > 0 && index <= model.HARSER?.Count == true)
                {
                    return Report.HarmonicSeries(model, model.HARSER[index - 1], true);
                }
            }
            else if (selectItemValue >= 6050000 && selectItemValue < 6060000)
            {
                if (selectItemValue == 6050000 || model.QSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.QSER, "Flow Data Series", "", true);
                }
                else if (index > 0 && index <= model.QSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.QSER[index - 1], 1, false, true);
                }
            }
            else if (selectItemValue >= 6060000 && selectItemValue < 6070000)
            {
                if (selectItemValue == 6060000 || model.QWRSR?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.QWRSR, "Withdrawal/Return Data Series", "", true);
                }
                else if (index > 0 && index <= model.QWRSR?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.QWRSR[index - 1], 0, false, true);
                }
            }
            else if (selectItemValue >= 6070000 && selectItemValue < 6080000)
            {
                if (selectItemValue == 6070000 || model.FLOWTABLE?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.FLOWTABLE, "Rating Curves", "", true);
                }
                else
                {
                    // The rating-curve graphic is built for position index - 1 before the bounds
                    // check, so it is produced even for an out-of-range position. It is embedded
                    // in a report only when index lies within 1 to FLOWTABLE.Count.
                    var g_img_div = GetGraphic_RatingCurveDataSeries(index - 1);
                    if (index > 0 && index <= model.FLOWTABLE?.Count == true)
                    {
                        return Report.RatingCurveStatistic(model, model.FLOWTABLE[index - 1], g_img_div, true);
                    }
                }
            }
            else if (selectItemValue >= 6080000 && selectItemValue < 6090000)
            {
                if (selectItemValue == 6080000 || model.SSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.SSER, "Salinity Data Series", "", true);
                }
                else if (index > 0 && index <= model.SSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.SSER[index - 1], 0, false, true);
                }
            }
            else if (selectItemValue >= 6090000 && selectItemValue < 6100000)
            {
                if (selectItemValue == 6090000 || model.TSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.TSER, "Temperature Data Series", "", true);
                }
                else if (index > 0 && index <= model.TSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.TSER[index - 1], 0, false, true);
                }
            }
            else if (selectItemValue >= 6100000 && selectItemValue < 6110000)
            {
                if (selectItemValue == 6100000 || model.DSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.DSER, "Dye Data Series", "", true);
                }
                else if (index > 0 && index <= model.DSER?.Count == true)
                {
                    // Dye, sediment, contaminant and water quality series also pass the class list
                    // that their columns belong to.
                    return Report.DataSeriesStatistics(model, model.DSER[index - 1], model.DyeModule.Classes, 1, false, true);
                }
            }
            else if (selectItemValue >= 6110000 && selectItemValue < 6120000)
            {
                if (selectItemValue == 6110000 || model.SDSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.SDSER, "Cohesive Sediment Data Series", "", true);
                }
                else if (index > 0 && index <= model.SDSER?.Count == true)
                {
                    // Sediment classes are split by NSED: cohesive series get the first NSED
                    // classes and non-cohesive series get the rest. For example, with five classes
                    // and NSED 2, SDSER gets classes 0–1 and SNSER gets classes 2–4.
                    return Report.DataSeriesStatistics(model, model.SDSER[index - 1], model.SedimentModule.Classes.Take(model.NSED).ToList(), 1, false, true);
                }
            }
            else if (selectItemValue >= 6120000 && selectItemValue < 6130000)
            {
                if (selectItemValue == 6120000 || model.SNSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.SNSER, "Non-cohesive Sediment Data Series", "", true);
                }
                else if (index > 0 && index <= model.SNSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.SNSER[index - 1], model.SedimentModule.Classes.Skip(model.NSED).ToList(), 1, false, true);
                }
            }
            else if (selectItemValue >= 6130000 && selectItemValue < 6140000)
            {
                if (selectItemValue == 6130000 || model.TXSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.TXSER, "Contaminant Data Series", "", true);
                }
                else if (index > 0 && index <= model.TXSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.TXSER[index - 1], model.ToxicModule.Classes, 1, false, true);
                }
            }
            else if (selectItemValue >= 6210000 && selectItemValue < 6220000)
            {
                // The dry and wet deposition ranges come before the groundwater range (6190000 to
                // 6229999) in this chain. They therefore take 6210000 to 6229999, and groundwater
                // is left with the values below 6210000.
                if (selectItemValue == 6210000 || model.TXDRY?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.TXDRY, "Contaminant Dry Deposition Series", "", true);
                }
                else if (index > 0 && index <= model.TXDRY?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.TXDRY[index - 1], model.ToxicModule.Classes, 1, false, true);
                }
            }
            else if (selectItemValue >= 6220000 && selectItemValue < 6230000)
            {
                // Here the position test comes before the group test and reads TXWET.Count
                // directly. Because index > 0 is checked first, the base value 6220000 skips that
                // read and goes to the group report.
                if (index > 0 && index <= model.TXWET.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TXWET[index - 1], model.ToxicModule.Classes, 1, false, true);
                }
                else if (selectItemValue == 6220000 || model.TXWET?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.TXWET, "Contaminant Wet Deposition Series", "", true);
                }
                else if (index > 0 && index <= model.TXWET?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.TXWET[index - 1], model.ToxicModule.Classes, 1, false, true);
                }
            }
            else if (selectItemValue >= 6141000 && selectItemValue < 6142000)
            {
                // Water quality positions use index % 1000 because index also carries the 1000 or
                // 2000 that separates loading from concentration series. For example, 6141005
                // gives index 1005 and n 5, which reports PSLSR[4].
                if (selectItemValue == 6141000 || model.WQModule.PSLSR?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.WQModule.PSLSR, "Water Quality Mass Loading Data Series", "", true);
                }
                else
                {
                    int n = index % 1000;
                    if (n > 0 && n <= model.WQModule.PSLSR?.Count == true)
                    {
                        return Report.WQDataSeriesStatistics(model, model.WQModule.PSLSR[n - 1], model.WQModule.Classes, 1, false, true);
                    }
                }
            }
            else if (selectItemValue >= 6142000 && selectItemValue < 6150000)
            {
                // Concentration series run from 6142000 to 6149999. For example, 6142003 gives
                // index 2003 and n 3, which reports CWQSR[2].
                if (selectItemValue == 6142000 || model.WQModule.CWQSR?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.WQModule.CWQSR, "Water Quality Concentration Data Series", "", true);
                }
                else
                {
                    int n = index % 1000;
                    if (n > 0 && n <= model.WQModule.CWQSR?.Count == true)
                    {
                        return Report.WQDataSeriesStatistics(model, model.WQModule.CWQSR[n - 1], model.WQModule.Classes, 1, false, true);
                    }
                }
            }
            else if (selectItemValue >= 6150000 && selectItemValue < 6160000)
            {
                if (selectItemValue == 6150000 || model.IceModule.ISER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.IceModule.ISER, "Ice Data Series", "", true);
                }
                else if (index > 0 && index <= model.IceModule.ISER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.IceModule.ISER[index - 1], 1, false, true);
                }
            }
            else if (selectItemValue >= 6170000 && selectItemValue < 6180000)
            {
                if (selectItemValue == 6170000 || model.QCTLSER?.Count == 0 == true)
                {
                    return Report.DataSeriesGroup(model, model.QCTLSER, "Control Time Series", "", true);
                }
                else if (index > 0 && index <= model.QCTLSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.QCTLSER[index - 1], 1, false, true);
                }
            }
            else if (selectItemValue >= 6180000 && selectItemValue < 6190000)
            {
                // Control rules show the group only for the base value. With a positive index and
                // an empty or null QCTRULES, neither test matches and the method returns an empty
                // string.
                if (selectItemValue == 6180000)
                {
                    return Report.ControlRuleGroup(model, "Control Rules", true);
                }
                else if (index > 0 && index <= model.QCTRULES?.Count == true)
                {
                    return Report.ControlRuleStatistic(model, model.QCTRULES[index - 1], true);
                }
            }
            else if (selectItemValue >= 6160000 && selectItemValue < 6170000)
            {
                // HYDSTR.Count is read without a null-conditional, unlike most lists here. index
                // is recomputed with the same formula used above, so its value does not change.
                if (selectItemValue == 6160000 || model.HYDSTR.Count == 0)
                {
                    return Report.EquationGroup(model, "Hydraulic Structures", true);
                }
                else
                {
                    index = selectItemValue % 10000;
                    if (index > 0 && index <= model.HYDSTR.Count)
                    {
                        return Report.EquationStatistic(model, model.HYDSTR[index - 1], true);
                    }
                }
            }
            else if (selectItemValue >= 6190000 && selectItemValue < 6230000)
            {
                if (selectItemValue == 6190000 || model.GWSER?.Count == 0 == true)
                {
                    // The note appears only when SeepageFlag is nonzero and Seepage is present.
                    g = model.SeepageFlag == 0 || model.Seepage is null ? "" : "Groundwater Field is available and will override Groundwater Data Series.";
                    return Report.DataSeriesGroup(model, model.GWSER, "Groundwater Data Series", g, true);
                }
                else if (index > 0 && index <= model.GWSER?.Count == true)
                {
                    return Report.DataSeriesStatistics(model, model.GWSER[index - 1], 1, false, true);
                }
            }
            else if (selectItemValue >= 7010000 && selectItemValue < 7020000)
            {
                // Boundary condition groups pass the group object and a position. For example,
                // 7020004 gives wind_id 4 within BcGroupFlow, and the base value 7020000 gives 0
                // for the whole group. This method does not check the position against the group's
                // size.
                wind_id = selectItemValue > 7010000 ? index : 0;
                return Report.BCGroupReport(model, model.BcGroupLevel, wind_id, true);
            }
            else if (selectItemValue >= 7020000 && selectItemValue < 7030000)
            {
                wind_id = selectItemValue > 7020000 ? index : 0;
                return Report.BCGroupReport(model, model.BcGroupFlow, wind_id, true);
            }
            else if (selectItemValue >= 7030000 && selectItemValue < 7040000)
            {
                wind_id = selectItemValue > 7030000 ? index : 0;
                return Report.BCGroupReport(model, model.BcGroupWR, wind_id, true);
            }
            else if (selectItemValue >= 7040000 && selectItemValue < 7050000)
            {
                wind_id = selectItemValue > 7040000 ? index : 0;
                return Report.BCGroupReport(model, model.BcGroupStruct, wind_id, true);
            }
            else if (selectItemValue >= 7050000 && selectItemValue < 7060000)
            {
                wind_id = selectItemValue > 7050000 ? index : 0;
                return Report.BCGroupReport(model, model.BcGroupJet, wind_id, true);
            }
            else if (selectItemValue >= 7060000 && selectItemValue < 8000000)
            {
                // Every value from 7060000 to 7999999 gives the same groundwater report, whatever
                // the position.
                return Report.GroundwaterReport(model, true);
            }
            else if (id == 8060000 || id == 8070000 || id == 8080000 || id == 8110000 || id == 8100000)
            {
                // Calibration stations are chosen by id, and index - 1 picks the station within
                // that category's list. For example, 8110002 gives id 8110000 and index 2, so the
                // station is CalTrack[1].
                Station location = null;
                if (id == 8060000)
                {
                    location = model.CalTS[index - 1];
                }
                else if (id == 8070000)
                {
                    location = model.CalHF[index - 1];
                }
                else if (id == 8080000)
                {
                    location = model.CalFlux[index - 1];
                }
                else if (id == 8110000)
                {
                    location = model.CalTrack[index - 1];
                }
                else if (id == 8100000)
                {
                    location = model.CalVP[index - 1];
                }
                // The category id is passed along with the station it selected.
                return Report.CalibrationStationReport(model, id, location, true);
            }

            // Reached when no case, range or position matched, including a gated item whose module
            // is off.
            return string.Empty;
        }
        #endregion
         
    }
}
