/*
 * Turns a menu item picked on the model control form into report text that the form can show.
 * Named items go first through a switch that calls the matching Report method. Some of those calls
 * only happen when the relevant module in the form's m_model is on, or the relevant object exists.
 * Items the switch does not return for are decoded from the enum's integer value. The last four
 * decimal digits give a 1-based position within a list, and the rest picks a category: a data
 * series type, a boundary condition group or a calibration station kind. Anything that matches no
 * rule yields an empty string.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net.Http;
using EVRALIX;
using Newtonsoft.Json;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        /// <summary>
        /// Builds the report for selectedItem from the model argument. The module checks in the
        /// switch read the form's m_model field, not the parameter, so the gating follows that
        /// model's switches. Returns string.Empty when an item is gated off, points past the end of
        /// its list, or fits no category.
        /// </summary>
        public string ModelReport(Model model, MainMenuItems selectedItem)
        {
            // Each case returns at once. A case that ends in break (module off or object null)
            // leaves the switch and goes on to the numeric decoding below. It gets a report only
            // if its enum value falls in one of the ranges tested there; otherwise the method ends
            // with string.Empty.
            switch (selectedItem)
            {
                // Project-level sections (general, domain, timing, linkages, description, logs,
                // grids, active modules) map one to one onto Report methods with no conditions.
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

                // Wind, bathymetry, roughness and water depth are reported without any module
                // check.
                case MainMenuItems.HydWind:
                    return Report.HydrodynamicReport_Wind(model, true);
                case MainMenuItems.Bathymetry:
                    return Report.ICReport_Bathymetry(model, true);
                case MainMenuItems.Roughness:
                    return Report.ICReport_Roughness(model, true);
                case MainMenuItems.WaterDepth:
                    return Report.ICReport_WaterDepth(model, true);

                // The hydrodynamic subsections (wetting/drying, turbulence, numerics, vegetation,
                // Coriolis, density) are also ungated, since hydrodynamics are not tested for
                // being on.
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

                // Salinity module settings are shown only when salinity is on in m_model. The
                // salinity initial condition case below has no such check and reports in any case.
                case MainMenuItems.SalinityModule:
                    if (m_model.IsSalinityOn)
                        return Report.SalinityReport(model, true);
                    break;
                case MainMenuItems.SalinityIC:
                    return Report.ICReport_Salinity(model, true);
                // Every temperature subsection except TemperatureIC is gated on IsTemperatureOn.
                // TemperatureModule passes an extra false argument to TemperatureReport.
                case MainMenuItems.TemperatureModule:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureReport(model, true, false);
                    break;
                case MainMenuItems.TemperatureGeneral:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureGeneralReport(model, true);
                    break;
                case MainMenuItems.TemperatureSurfaceHeatExchange:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureSHExchangeReport(model, true);
                    break;
                case MainMenuItems.TemperatureInitialConditions:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureICReport(model, true);
                    break;
                case MainMenuItems.TemperatureHeatExchange:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureHeatExchangeReport(model, true);
                    break;
                case MainMenuItems.TemperatureBC:
                    if (m_model.IsTemperatureOn)
                        return Report.TemperatureBCReport(model, true);
                    break;
                case MainMenuItems.TemperatureIC:
                    return Report.ICReport_Temperature(model, true);

                // Both ice items need IsIceOn; with ice off they fall through to the numeric
                // decoding.
                case MainMenuItems.IceModule:
                    if (m_model.IsIceOn)
                        return Report.IceReport(model, true);
                    break;

                case MainMenuItems.IceIC:
                    if (m_model.IsIceOn)
                        return Report.IceICStatistics(model, true);
                    break;

                // Dye settings depend on TracerModule.Enabled, while DyeIC is reported whatever
                // that flag says.
                case MainMenuItems.DyeModule:
                    if (m_model.TracerModule.Enabled)
                        return Report.DyeReport(model, true);
                    break;
                case MainMenuItems.DyeIC:
                    return Report.ICReport_Dye(model, true);
                // All three sediment items require IsSedimentOn, including both initial condition
                // reports.
                case MainMenuItems.SedimentModule:
                    if (m_model.IsSedimentOn)
                        return Report.SedimentReport(model, true);
                    break;
                case MainMenuItems.SedimentWCIC:
                    if (m_model.IsSedimentOn)
                        return Report.ICReport_SedimentWC(model, true);
                    break;
                // The sediment bed initial condition report takes an extra integer argument,
                // passed here as 0.
                case MainMenuItems.SedimentBedIC:
                    if (m_model.IsSedimentOn)
                        return Report.ICReport_SedimentBed(model, true, 0);
                    break;

                // ChemFate.Enabled gates the toxic module and both toxic initial condition reports
                // alike.
                case MainMenuItems.ToxicModule:
                    if (m_model.ChemFate.Enabled)
                        return Report.ToxicReport(model, true);
                    break;
                case MainMenuItems.ToxicWCIC:
                    if (m_model.ChemFate.Enabled)
                        return Report.ICReport_ToxicWC(model, true);
                    break;
                case MainMenuItems.ToxicBedIC:
                    if (m_model.ChemFate.Enabled)
                        return Report.ICReport_ToxicBed(model, true);
                    break;
                // Water quality reports are gated on IsWaterQualityOn, except WaterQualityIC and
                // Zooplankton, which always return.
                case MainMenuItems.WaterQualityModule:
                    if (m_model.IsWaterQualityOn)
                        return Report.WaterQualityReport(model, true);
                    break;
                case MainMenuItems.Biota:
                    if (m_model.IsWaterQualityOn)
                        return Report.BiotaReport(model, true);
                    break;
                case MainMenuItems.Kinetics:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQKineticsReport(model, true);
                    break;
                case MainMenuItems.Nutrients:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQNutrientReport(model, true);
                    break;
                case MainMenuItems.WQOptions:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQOptionsReport(model, true);
                    break;
                case MainMenuItems.WaterQualityIC:
                    return Report.ICReport_WQ(model, true);
                case MainMenuItems.Zooplankton:
                    return Report.ZooplanktonClasses(model, true);

                case MainMenuItems.SedimentFluxes:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQBenthicFluxReport(model, true);
                    break;
                case MainMenuItems.RPEM:
                    if (m_model.IsWaterQualityOn)
                        return Report.WQRPEMReport(model, true);
                    break;

                // Shellfish farm items are never gated; most of their Report calls take a trailing
                // false as well.
                case MainMenuItems.ShellfishFarm:
                    return Report.ShellfishFarmReports(model, true);
                case MainMenuItems.ShellfishFarmModelSetting:
                    return Report.ShellfishFarmModelSetting(model, true);
                case MainMenuItems.ShellfishFarmSpecices:
                    return Report.ShellfishFarmSpecies(model, true, false);
                case MainMenuItems.ShellfishFarmSettings:
                    return Report.ShellfishFarmSettings(model, true, false);
                // Two menu items share one initial condition report.
                case MainMenuItems.ShellfishFarmIC:
                case MainMenuItems.ShellfishFarmInitialCondition:
                    return Report.ShellfishFarmIC(model, true, false);
                case MainMenuItems.ShellfishFarmHarvesting:
                    return Report.ShellfishFarmHarvesting(model, true, false);
                case MainMenuItems.ShellfishFarmPosition:
                    return Report.ShellfishFarmPosition(model, true, false);

                // The groundwater boundary report appears only when the groundwater option in the
                // JSON input's two-dimensional boundaries is above zero. With option 0 the item
                // falls through to the numeric decoding.
                case MainMenuItems.GroundWaterBC:
                    if (m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0)
                        return Report.GroundwaterReport(model, true);
                    break;
                case MainMenuItems.WaveModule:
                    if (m_model.IsWaveOn)
                        return Report.WaveReport(model, true);
                    break;
                // LPT, MHK and prop wash reports depend on the matching model object being
                // non-null rather than on a flag.
                case MainMenuItems.LPTModule:
                    if (m_model.LPTModule != null)
                        return Report.LPTReport(model, true);
                    break;
                case MainMenuItems.MHK:
                    if (m_model.MHK != null)
                        return Report.MHKReport(model, true);
                    break;
                case MainMenuItems.PropWash:
                    if (m_model.PropWash != null)
                        return Report.PropWashReport(model, true);
                    break;

                // Restart, ramp-up, initial condition and output analysis reports are
                // unconditional.
                case MainMenuItems.RestartOptions:
                    return Report.ModelRestartReport(model, true);
                case MainMenuItems.RampUpOptions:
                    return Report.RampUpOptionsReport(model, true);
                case MainMenuItems.InitialCondition:
                    return Report.InitialConditionsReport(model, true);
                // External forcings and boundaries both show the boundary repository's overall
                // report rather than a Report method.
                case MainMenuItems.ExternalForcings:
                case MainMenuItems.Boundaries:
                    return model.BoundaryConditionRepository.BoundaryReport(true);
                case MainMenuItems.Output:
                    return Report.ModelAnalysisReport(model, true);
                // Each calibration summary gets its station list, a title and the path of its
                // statistics page. For example, WorkPath "proj" with Path.Combine gives
                // proj\#calib_stats\calibTS_stats.htm, because the folder part already ends in a
                // separator.
                case MainMenuItems.TimeSeriesCalibration:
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
            }

            // Filled only for the wind, atmospheric and groundwater groups, where it warns that a
            // time-varying field replaces the series. Otherwise it stays empty.
            string caption = "";

            // The enum's numeric value drives everything below. For example, 6050003 gives
            // nParagraph 3 and nSubType 6050000: the base picks the category, and the remainder
            // picks the 1-based item.
            int nType = (int)selectedItem;
            int nParagraph = nType % 10000;
            int nSubType = nType - nParagraph;
            // Stays 0 unless one of the boundary group branches near the end sets it.
            int nSeries = 0;

            // Overrides is tested before the ranges, so it never enters the data series decoding.
            if (selectedItem == MainMenuItems.Overrides)
            {
                return Report.ExternalForcingReports.TimeVaryingFieldsReport(model);
            }
            else if ((nType > 6200000) && (nType < 7000000))
            {
                // Within 6200001–6999999 only the listed field items return here. Each pairs a
                // model field object with its time-varying-field option from the JSON input and a
                // title. Other values in this span, such as cyclone tracks, go on to the range
                // checks below.
                if (selectedItem == MainMenuItems.BathymetryField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Topo, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric, "Bathymetry Field", true);
                }
                else if (selectedItem == MainMenuItems.RoughnessField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Roughness, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness, "Roughness Field", true);
                }
                else if (selectedItem == MainMenuItems.PressureField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Pressure, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure, "Atmospheric Pressure Field", true);
                }
                else if (selectedItem == MainMenuItems.ShadingField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.AtmShading, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading, "Atmospheric Shading Field", true);
                }
                else if (selectedItem == MainMenuItems.PrecipitationField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Rainfall, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall, "Precipitation Field", true);
                }
                else if (selectedItem == MainMenuItems.EvaporationField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Evaporation, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation, "Evaporation Field", true);
                }
                else if (selectedItem == MainMenuItems.VegetationField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Vegetation, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation, "Vegetation Field", true);
                }
                else if (selectedItem == MainMenuItems.GroundwaterField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Seepage, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, "Groundwater Field", true);
                }
                else if (selectedItem == MainMenuItems.WindVelocityField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.Wind, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind, "Wind Velocity Field", true);
                }
                else if (selectedItem == MainMenuItems.WindShelterField)
                {
                    return Report.ExternalForcingReports.FieldReport(model.WindShelter, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter, "Wind Shelter Field", true);
                }
            }

            // Assigned only in the rating curve branch.
            string graphic;

            // Used only by the eutrophication branch.
            ushort iSer;
            // Each data series branch follows one pattern. The category base value (paragraph 0)
            // or an empty list shows the group report. A paragraph from 1 to Count shows
            // statistics for series nParagraph - 1. Any other paragraph drops out of the chain
            // and, since no later test matches a 60xxxxx or 61xxxxx value, ends in string.Empty.
            if (nType >= 6010000 && nType < 6020000)
            {
                // The empty-list test also catches a paragraph with nothing behind it. If WSER is
                // empty, item 6010002 still shows the group instead of indexing into the list.
                if (nType == 6010000 || model.WindModule.WSER.Count == 0)
                {
                    // The note appears only when the wind time-varying field option is non-zero
                    // and model.Wind exists.
                    caption = (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind == 0 || model.Wind == null) ? "" :
                                        "Wind Field is available and will override Wind Data Series.";

                    return Report.DataSeriesGroup(model, model.WindModule.WSER, "Wind Data Series", caption, true);
                }

                // For example, 6010002 with three wind series gives nParagraph 2, which is within
                // 1..3, so WSER[1] is reported.
                if (nParagraph > 0 && nParagraph <= model.WindModule.WSER.Count)
                {
                    // The integer argument varies by category. It is -1 for wind and atmospheric
                    // series, 0 for water level, withdrawal/return, salinity and temperature, and
                    // 1 for flow, ice, control and groundwater.
                    return Report.DataSeriesStatistics(model, model.WindModule.WSER[nParagraph - 1], -1, false, true);
                }
            }
            else if (nType >= 6240000 && nType < 6250000)
            {
                // Cyclone tracks sit inside 6200001–6999999 but were not returned above, because
                // they are not field items. The base value lists all tracks; any other value
                // passes the full nType rather than nParagraph, with an empty caption.
                if (nType == 6240000)
                {
                    return Report.TropicalCycloneTracks(model, "Tropical Cyclone Tracks", caption, true);
                }
                else
                {
                    return Report.TropicalCycloneTrack(model, nType, "Tropical Cyclone Track", caption, true);
                }
            }
            else if (nType >= 6020000 && nType < 6030000)
            {
                // Same as wind: group with an optional pressure-field note, or statistics for
                // ASER[nParagraph - 1].
                if (nType == 6020000 || model.AtmModule.ASER.Count == 0)
                {
                    caption = (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure == 0 || model.Pressure == null) ? "" :
                                        "Pressure Field is available and will override Pressure in Atmospheric Data Series.";

                    return Report.DataSeriesGroup(model, model.AtmModule.ASER, "Atmospheric Data Series", caption, true);
                }

                if (nParagraph > 0 && nParagraph <= model.AtmModule.ASER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.AtmModule.ASER[nParagraph - 1], -1, false, true);
                }
            }
            else if (nType >= 6030000 && nType < 6040000)
            {
                // Water level series have no caption and use 0 as the integer argument.
                if (nType == 6030000 || model.PSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.PSER, "Water Level Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.PSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.PSER[nParagraph - 1], 0, false, true);
                }
            }
            else if (nType >= 6040000 && nType < 6050000)
            {
                // Harmonic tides use their own group and series reports instead of DataSeriesGroup
                // and DataSeriesStatistics.
                if (nType == 6040000 || model.HARSER.Count == 0)
                    return Report.HarmonicTides(model, "Harmonic Tides", true);

                if (nParagraph > 0 && nParagraph <= model.HARSER.Count)
                {
                    return Report.HarmonicSeries(model, model.HARSER[nParagraph - 1], true);
                }
            }
            else if (nType >= 6050000 && nType < 6060000)
            {
                // Flow series pass 1 as the integer argument.
                if (nType == 6050000 || model.QSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.QSER, "Flow Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.QSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.QSER[nParagraph - 1], 1, false, true);
                }
            }
            else if (nType >= 6060000 && nType < 6070000)
            {
                if (nType == 6060000 || model.QWRSR.Count == 0)
                    return Report.DataSeriesGroup(model, model.QWRSR, "Withdrawal/Return Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.QWRSR.Count)
                {
                    return Report.DataSeriesStatistics(model, model.QWRSR[nParagraph - 1], 0, false, true);
                }
            }
            else if (nType >= 6070000 && nType < 6080000)
            {
                // Rating curves list FLOWTABLE in the group view.
                if (nType == 6070000 || model.FLOWTABLE.Count == 0)
                    return Report.DataSeriesGroup(model, model.FLOWTABLE, "Rating Curves", "", true);

                // The graphic is built before the index is checked, with nParagraph - 1 as a
                // 0-based index. Unlike the other branches, this one returns string.Empty itself
                // instead of falling through.
                graphic = GetGraphic_RatingCurveDataSeries(nParagraph - 1, true);
                if (nParagraph > 0 && nParagraph <= model.FLOWTABLE.Count)
                {
                    return Report.RatingCurveStatistic(model, model.FLOWTABLE[nParagraph - 1], graphic, true);
                }
                return string.Empty;
            }
            else if (nType >= 6080000 && nType < 6090000)
            {
                if (nType == 6080000 || model.SSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.SSER, "Salinity Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.SSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.SSER[nParagraph - 1], 0, false, true);
                }
            }
            else if (nType >= 6090000 && nType < 6100000)
            {
                if (nType == 6090000 || model.TSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.TSER, "Temperature Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.TSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TSER[nParagraph - 1], 0, false, true);
                }
            }
            else if (nType >= 6100000 && nType < 6110000)
            {
                // Series tied to classes also hand over a class list, here every tracer class,
                // placed before the integer argument.
                if (nType == 6100000 || model.TracerModule.DataSeries.Count == 0)
                    return Report.DataSeriesGroup(model, model.TracerModule.DataSeries, "Tracer Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.TracerModule.DataSeries.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TracerModule.DataSeries[nParagraph - 1], model.TracerModule.Classes.GetAll(), 1, false, true);
                }
            }
            else if (nType >= 6110000 && nType < 6120000)
            {
                // The code treats the first NSED sediment classes as cohesive and the rest, via
                // Skip(NSED), as non-cohesive. With 5 classes and NSED 2, cohesive series get 2
                // classes and non-cohesive series get 3.
                if (nType == 6110000 || model.SDSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.SDSER, "Cohesive Sediment Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.SDSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.SDSER[nParagraph - 1], model.SedimentModule.Classes.Take(model.NSED).ToList(), 1, false, true);
                }
            }
            else if (nType >= 6120000 && nType < 6130000)
            {
                if (nType == 6120000 || model.SNSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.SNSER, "Non-cohesive Sediment Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.SNSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.SNSER[nParagraph - 1], model.SedimentModule.Classes.Skip(model.NSED).ToList(), 1, false, true);
                }
            }
            else if (nType >= 6130000 && nType < 6140000)
            {
                // Contaminant series, and the dry and wet deposition series below, all pass every
                // ChemFate class.
                if (nType == 6130000 || model.TXSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.TXSER, "Contaminant Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.TXSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TXSER[nParagraph - 1], model.ChemFate.Classes.GetAll(), 1, false, true);
                }
            }
            else if (nType >= 6210000 && nType < 6220000)
            {
                if (nType == 6210000 || model.TXDRY.Count == 0)
                    return Report.DataSeriesGroup(model, model.TXDRY, "Contaminant Dry Deposition Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.TXDRY.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TXDRY[nParagraph - 1], model.ChemFate.Classes.GetAll(), 1, false, true);
                }
            }
            else if (nType >= 6220000 && nType < 6230000)
            {
                // The order is reversed here. A paragraph from 1 to Count gives statistics first;
                // otherwise the base value or an empty list gives the group, and anything else
                // falls through.
                if (nParagraph > 0 && nParagraph <= model.TXWET.Count)
                {
                    return Report.DataSeriesStatistics(model, model.TXWET[nParagraph - 1], model.ChemFate.Classes.GetAll(), 1, false, true);
                }
                else
                {
                    if (nType == 6220000 || model.TXWET.Count == 0)
                        return Report.DataSeriesGroup(model, model.TXWET, "Contaminant Wet Deposition Series", "", true);

                    if (nParagraph > 0 && nParagraph <= model.TXWET.Count)
                    {
                        return Report.DataSeriesStatistics(model, model.TXWET[nParagraph - 1], model.ChemFate.Classes.GetAll(), 1, false, true);
                    }
                }
            }
            else if (nType >= 6140000 && nType < 6150000)
            {
                if (nType == 6140000 || model.WQModule.CWQSR.Count == 0)
                    return Report.DataSeriesGroup(model, model.WQModule.CWQSR, "Eutrophication Data Series", "", true);

                // Only the last three digits of the paragraph pick the series. Both 6140012 and
                // 6141012 give iSer 12 and report CWQSR[11], passing the water quality classes to
                // WQDataSeriesStatistics.
                iSer = (ushort)(nParagraph % 1000);
                if (iSer > 0 && iSer <= model.WQModule.CWQSR.Count)
                {
                    return Report.WQDataSeriesStatistics(model, model.WQModule.CWQSR[iSer - 1], model.WQModule.Classes, 1, false, true);
                }
            }
            else if (nType >= 6230000 && nType < 7000000)
            {
            }
            else if (nType >= 6150000 && nType < 6160000)
            {
                // Ice series come from the ice module's ISER list.
                if (nType == 6150000 || model.IceModule.ISER.Count == 0)
                    return Report.DataSeriesGroup(model, model.IceModule.ISER, "Ice Data Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.IceModule.ISER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.IceModule.ISER[nParagraph - 1], 1, false, true);
                }
            }
            else if (nType >= 6170000 && nType < 6180000)
            {
                // Control time series come from QCTLSER.
                if (nType == 6170000 || model.QCTLSER.Count == 0)
                    return Report.DataSeriesGroup(model, model.QCTLSER, "Control Time Series", "", true);

                if (nParagraph > 0 && nParagraph <= model.QCTLSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.QCTLSER[nParagraph - 1], 1, false, true);
                }
            }
            else if (nType >= 6180000 && nType < 6190000)
            {
                // Control rules always show the group for the base value, even with no rules
                // defined. Other paragraphs must fall within QCTRULES.
                if (nType == 6180000)
                {
                    return Report.ControlRuleGroup(model, "Control Rules", true);
                }
                else if (nParagraph > 0 && nParagraph <= model.QCTRULES.Count)
                {
                    return Report.ControlRuleStatistic(model, model.QCTRULES[nParagraph - 1], true);
                }
            }
            else if (nType >= 6160000 && nType < 6170000)
            {
                // Hydraulic structures use equation reports instead of series statistics.
                if (nType == 6160000 || model.HYDSTR.Count == 0)
                    return Report.EquationGroup(model, "Hydraulic Structures", true);

                if (nParagraph > 0 && nParagraph <= model.HYDSTR.Count)
                {
                    return Report.EquationStatistic(model, model.HYDSTR[nParagraph - 1], true);
                }
            }
            else if (nType >= 6190000 && nType < 7000000)
            {
                // The empty branch for 6230000–6999999, and the 6210000 and 6220000 ranges, are
                // all tested before this one. So this branch only receives values from 6190000 up
                // to 6209999.
                if (nType == 6190000 || model.GWSER.Count == 0)
                {
                    caption = (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater == 0 || model.Seepage == null) ? "" :
                                        "Groundwater Field is available and will override Groundwater Data Series.";

                    return Report.DataSeriesGroup(model, model.GWSER, "Groundwater Data Series", caption, true);
                }

                if (nParagraph > 0 && nParagraph <= model.GWSER.Count)
                {
                    return Report.DataSeriesStatistics(model, model.GWSER[nParagraph - 1], 1, false, true);
                }
            }

            // Boundary condition groups: the base value asks for the whole group with nSeries 0,
            // and a higher value passes nParagraph as nSeries. For example, 7010003 gives nSeries
            // 3 for the open boundary group.
            if (nType >= 7010000 && nType < 7020000)
            {
                nSeries = (nType > 7010000) ? nParagraph : 0;
                return model.BoundaryConditionRepository.BCGroupReport<OpenBcGroup>(model.BoundaryConditionRepository.BcGroupLevel, nSeries, true);
            }
            else if (nType >= 7020000 && nType < 7030000)
            {
                nSeries = (nType > 7020000) ? nParagraph : 0;
                // Point sources, withdrawal/return, structures and jets follow the same rule, each
                // with its own group collection and type argument.
                return model.BoundaryConditionRepository.BCGroupReport<PointSourceBcGroup>(model.BoundaryConditionRepository.BcGroupPointSource, nSeries, true);
            }
            else if (nType >= 7030000 && nType < 7040000)
            {
                nSeries = (nType > 7030000) ? nParagraph : 0;
                return model.BoundaryConditionRepository.BCGroupReport<WithdrawalReturnBcGroup>(model.BoundaryConditionRepository.BcGroupWR, nSeries, true);
            }
            else if (nType >= 7040000 && nType < 7050000)
            {
                nSeries = (nType > 7040000) ? nParagraph : 0;
                return model.BoundaryConditionRepository.BCGroupReport<StructureBcGroup>(model.BoundaryConditionRepository.BcGroupStruct, nSeries, true);
            }
            else if (nType >= 7050000 && nType < 7060000)
            {
                nSeries = (nType > 7050000) ? nParagraph : 0;
                return model.BoundaryConditionRepository.BCGroupReport<JetPlumeBcGroup>(model.BoundaryConditionRepository.BcGroupJet, nSeries, true);
            }
            else if (nType >= 7060000 && nType < 8000000)
            {
                // Every value from 7060000 to 7999999 shows the groundwater report, with no
                // sub-item decoding.
                return Report.GroundwaterReport(model, true);
            }
            else if (nSubType == 8060000 || nSubType == 8070000 || nSubType == 8080000 || nSubType == 8110000 || nSubType == 8100000)
            {
                // Calibration stations are chosen by nSubType. nParagraph is a 1-based index into
                // the matching list and is used without a range check, so the menu value must
                // match an existing station. For example, 8060005 reports CalTS[4].
                Station s = null;
                if (nSubType == 8060000)
                {
                    s = model.CalTS[nParagraph - 1];
                }
                else if (nSubType == 8070000)
                {
                    s = model.CalHF[nParagraph - 1];
                }
                else if (nSubType == 8080000)
                {
                    s = model.CalFlux[nParagraph - 1];
                }
                else if (nSubType == 8110000)
                {
                    s = model.CalTrack[nParagraph - 1];
                }
                else if (nSubType == 8100000)
                {
                    s = model.CalVP[nParagraph - 1];
                }
                // The calibration kind nSubType is passed along with the selected station.
                return Report.CalibrationStationReport(model, nSubType, s, true);
            }

            // Reached when no rule matched: a gated-off item outside the numeric ranges, a
            // paragraph past the end of its list, or a value in no category.
            return string.Empty;
        }
    }
}
