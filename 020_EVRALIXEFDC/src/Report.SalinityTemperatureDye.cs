/*
 * Builds HTML report fragments describing a model's tropical cyclone tracks, vertical grid,
 * salinity, temperature, ice and dye settings. Each report method fills a StringWriter with a
 * header from WriteReportHeader, then a table of category and data rows from WriteTableCategoryRow
 * and WriteTableRow. It then ends with WriteReportFooter when isSeparated is true, or with an <hr>
 * when the fragment is meant to be joined with others. The initial-condition statistics helpers
 * return bare table rows or plain text. The report methods paste these strings inside their own
 * open <table>, so the helpers must not open or close a table themselves, except for the per-class
 * table built when isTable is requested.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Renders one cyclone track as a table with one row per track point. The track is picked
        /// from the last four decimal digits of tag, minus one. For example, tag 20003 gives 20003
        /// % 10000 = 3, so the index is 2, the third track. Tag 10000 gives index -1 and yields an
        /// empty string.
        /// </summary>
        public static string TropicalCycloneTrack(Model model, int tag, string name, string notes = "", bool isSeparated = true)
        {
            int indx = tag%10000-1;

            // Returns an empty string instead of throwing when there is no cyclone data or the
            // index falls outside Tracks. A negative tag keeps its sign under % in C#, so it also
            // lands below zero here.
            if (model.Cyclone == null || model.Cyclone.Tracks == null || indx < 0 || indx >= model.Cyclone.Tracks.Count)
            {
                return "";
            }
            CycloneTrack track = model.Cyclone.Tracks[indx];

            StringWriter sw = new StringWriter();
            // The header is passed isSeparated so it can differ between a standalone report and an
            // embedded section.
            WriteReportHeader(sw, name, isSeparated);
            sw.WriteLine("Tropical Cyclone: <b>{0}</b>", track.Name);
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>No.</th><th>Time</th><th>Longitude<br>(°E)</th><th>Latitude<br>(°N)</th><th>Central<br>Pressure<br>(hPa)</th>");
            sw.WriteLine("<th>Max.<br>Wind<br>Speed<br>(m/s)</th><th>Radius<br>of Max.<br>Wind<br>(km)</th><th>Moving<br>Speed<br>(m/s)</th><th>Heading<br>(°N)</th><th>B</th></tr>");
            // Running 1-based row number; it is pre-incremented inside the format call, so the
            // first point prints as 1.
            var count = 0;
            foreach (var p in track.Points)
            {
                // The format arguments follow the header's column order. Position is printed with
                // four decimals, Pc with its default formatting, and the remaining values with two
                // decimals.
                sw.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F4}</td><td class=\"lbl\">{2:F4}</td><td class=\"lbl\">{3:F4}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5:F2}</td>" +
                    "<td class=\"lbl\">{6:F2}</td><td class=\"lbl\">{7:F2}</td><td class=\"lbl\">{8:F2}</td><td class=\"lbl\">{9:F2}</td></tr>", ++count, p.Time, p.Lon, p.Lat, p.Pc, p.Vmax, p.Rmw, p.Vfm, p.Vfa, p.B);
            }

            sw.WriteLine("</table>");
            // The notes paragraph is written only for a non-empty string; null and "" both skip
            // it.
            if (!string.IsNullOrEmpty(notes))
            {
                sw.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
            }
            // A standalone report gets the closing footer. An embedded one gets a horizontal rule
            // so the next section is visually separated. The same tail ends every report method
            // below.
            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Shared formatter for mean, minimum and maximum, all with two decimals. In table form it
        /// returns one row: "name (unit)", then mean, min and max in three cells. Otherwise it
        /// returns three label/value rows, each value bold and followed by the unit, so mean 30.5
        /// in ppt renders as "&lt;b&gt;30.50&lt;/b&gt; ppt".
        /// </summary>
        private static string TransportICStatistics(string parameter, string unit, double mean, double min, double max, bool isTable)
        {
            if (isTable)
            {
                return string.Format("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F2}</td><td class=\"lbl\">{4:F2}</td></tr>", parameter, unit, mean, min, max);
            }

            // In this layout the unit is format argument {3}, repeated after each of the three
            // values.
            return string.Format("<tr><td class=\"lbl\">Mean:</td><td class=\"val\"><b>{0:F2}</b> {3}</td></tr><tr><td class=\"lbl\">Min:</td><td class=\"val\"><b>{1:F2}</b> {3}</td></tr>" +
            "<tr><td class=\"lbl\">Max:</td><td class=\"val\"><b>{2:F2}</b> {3}</td></tr>", mean, min, max, unit);
        }

        /// <summary>
        /// Produces salinity initial-condition statistics for the enclosing table. When salinity is
        /// off or the model is null, the result is "N/A", either as a plain string or as a labelled
        /// row when isTable is true.
        /// </summary>
        public static string SalinityICStatistics(Model model, bool isTable = false, bool isSeparated = true)
        {
            if (model != null && model.IsSalinityOn)
            {
                SalinityModule module = model.SaltModule;
                // Defaults to zeros. When the transport option is not positive or there is no IC,
                // the report shows 0.00 for mean, min and max rather than N/A.
                float[] stats = new float[] { 0, 0, 0 };
                if (model.SaltModule.ControlData.TransportOption > 0 && module.IC != null)
                {
                    // Statistics is run on the current IC immediately before ICStats is read. The
                    // numbers therefore come from the IC data as it is now.
                    module.Statistics(module.IC);
                    if (module.ICStats != null)
                    {
                        // Only the first entry of ICStats is used. Its elements 0, 1 and 2 are
                        // passed on as mean, min and max.
                        stats = module.ICStats[0];
                    }
                }

                return TransportICStatistics("Salinity", "ppt", stats[0], stats[1], stats[2], isTable);
            }
            if (isTable)
            {
                return TableRow("Salinity (ppt)", "N/A");
            }
            return "N/A";
        }
        
        /// <summary>
        /// Temperature counterpart of the salinity statistics. Values are converted from the base
        /// unit for display. The unit starts as Celsius and changes to Fahrenheit only for the
        /// English unit system.
        /// </summary>
        public static string TemperatureICStatistics(Model model, bool isTable = false, bool isSeparated = true)
        {
            EVRALIX.Common.UnitConversion.UnitTemperature unit = new EVRALIX.Common.UnitConversion.UnitTemperatureCelsius();

            if (model != null && model.IsTemperatureOn)
            {
                // ICStats[0] is read right after Statistics and holds mean, min and max in base
                // units; each one is converted with FromBase.
                model.TempModule.Statistics(model.TempModule.IC);
                if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.English)
                {
                    unit = new EVRALIX.Common.UnitConversion.UnitTemperatureFahrenheit();
                }
                return TransportICStatistics("Temperature", unit.Abbr, unit.FromBase(model.TempModule.ICStats[0][0]), unit.FromBase(model.TempModule.ICStats[0][1]), unit.FromBase(model.TempModule.ICStats[0][2]), isTable);
            }
            // On this path the unit was never switched, so the N/A row label always shows the
            // Celsius abbreviation, even for English-unit models.
            if (isTable)
            {
                return TableRow($"Temperature ({unit.Abbr})", "N/A");
            }
            return "N/A";
        }

        /// <summary>
        /// Reports the average, minimum and maximum of the initial ice thickness. It returns an
        /// empty string for ice options below 3; elsewhere in this file, 3 and 4 are labelled as
        /// the heat-coupled ice models.
        /// </summary>
        public static string IceICStatistics(Model model, bool isSeparated = true)
        {
            if(model.TempModule.ControlData.Ice.IceOption < 3)
            {
                return "";
            }

            // IceThickness must not be empty, because LINQ Average, Min and Max throw on an empty
            // sequence. The values are printed as stored, with only the millimetre label attached.
            var avg = model.IceModule.IceThickness.Average();
            StringWriter sw = new StringWriter();
            var unit = new EVRALIX.Common.UnitConversion.UnitLengthMillimeter();
            WriteReportHeader(sw, "Initial Ice Thickness", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, string.Format("Average ({0})", unit.Abbr), avg.ToString("F2"), true);
            WriteTableRow(sw, string.Format("Minimum ({0})", unit.Abbr), model.IceModule.IceThickness.Min().ToString("F2"), true);
            WriteTableRow(sw, string.Format("Maximum ({0})", unit.Abbr), model.IceModule.IceThickness.Max().ToString("F2"), true);

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Summarises initial conditions for the classes of a water-column transport module. data
        /// supplies one entry per class, and its ToString gives each class description.
        /// module.Classes and stats are indexed with the same position i, so Classes must hold at
        /// least data.Count entries. An empty string results when check is false or data is null or
        /// empty.
        /// </summary>
        public static string ClassICStatistics<T,U>(WCTransportModule<T,U> module, string name, string unit, float[][] stats, List<T> data, bool check, bool isTable=false)
            where T : WaterColumnClass, new()
            where U : IConstituentControl<T>, new()
        {
            if (check && data != null && data.Count > 0)
            {
                // z is the class count; it is at least 1 once the guard above has passed.
                int z = data.Count;
                
                if (isTable)
                {
                    if ( z > 0)
                    {
                        // Row template: a 1-based class number, the description, then mean, min
                        // and max with three decimals.
                        string tr = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td><td class=\"lbl\">{4:F3}</td></tr>";
                        string table = string.Format("<table><tr><th>Class</th><th>Description</th><th> Mean </th><th>Minimum</th><th>Maximum</th></tr>");
                        for (int i = 0; i < z; i++)
                        {
                            // Icflag 0 marks a constant initial condition. Its single IcConstant
                            // is printed as mean, min and max alike.
                            if(module.Classes[i].InitialConditions.Icflag == 0)
                            {
                                table += string.Format(tr, i + 1, data[i].ToString(), module.Classes[i].InitialConditions.IcConstant, module.Classes[i].InitialConditions.IcConstant, module.Classes[i].InitialConditions.IcConstant);
                            }
                            else if(stats != null && i < stats.Length)
                            {
                                table += string.Format(tr, i+1, data[i].ToString(), stats[i][0], stats[i][1], stats[i][2]);
                            }
                            
                        }
                        return table + "</table>";
                    }

                    if(module.Classes[0].InitialConditions.Icflag == 0)
                    {
                        return TransportICStatistics(name, unit, module.Classes[0].InitialConditions.IcConstant, module.Classes[0].InitialConditions.IcConstant, module.Classes[0].InitialConditions.IcConstant, isTable);
                    }
                    return TransportICStatistics(name, unit, stats[0][0], stats[0][1], stats[0][2], isTable);
                }

                // Outside table form, several classes are reduced to a count, so 3 classes render
                // as "<b>3</b> classes".
                if(z > 1)
                {
                    return string.Format("<b>{0}</b> classes", z);
                }

                // A single constant class reports IcConstant three times. A single spatial class
                // uses stats[0]. A spatial class with null stats falls through to the empty
                // string.
                if(module.Classes[0].InitialConditions.Icflag==0)
                {
                    return TransportICStatistics(name, unit, module.Classes[0].InitialConditions.IcConstant, module.Classes[0].InitialConditions.IcConstant, module.Classes[0].InitialConditions.IcConstant, isTable);
                }
                else if(stats != null)
                {
                    return TransportICStatistics(name, unit, stats[0][0], stats[0][1], stats[0][2], isTable);
                }
            }
            return "";
        }

        /// <summary>
        /// Builds the salinity section: initial-condition statistics, then the number of salinity
        /// time series. It returns an empty string when there is no model or no salinity module.
        /// </summary>
        public static string SalinityReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.SaltModule == null)
            {
                return string.Empty;
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Salinity", isSeparated);
            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Initial Conditions");
            // The statistics come in non-table form, so their Mean/Min/Max rows sit directly
            // inside this table. When salinity is off, the plain text "N/A" is written here
            // instead.
            sw.WriteLine(SalinityICStatistics(model, false, true));

            WriteTableCategoryRow(sw, "Time Series Data");
            // A null SSER is reported as zero series.
            WriteTableRow(sw, "Number of Salinity Series", model.SSER != null ? model.SSER.Count.ToString() : "0");

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Lists the vertical grid settings held by the hydrodynamic module. It returns an empty
        /// string when the model or its grid is missing.
        /// </summary>
        public static string GVCReport(Model model, bool isSeparated = true, bool IsModelReport = false)
        {
            if (model == null || model.Grid == null)
            {
                return string.Empty;
            }

            var HydroModule = model.HydroModule;

            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "GVC Option", isSeparated);

            sw.WriteLine("<table>");

            WriteTableRow(sw, "GVC Option", model.IsEFDC_GVC ? "Generalized Vertical Grid (GVC)" : "Standard Sigma Vertical Grid");
            // An ISETGVC of exactly zero is displayed as Yes; any other value displays No.
            WriteTableRow(sw, "Use GVCLayer File", HydroModule.ISETGVC == 0 ? "Yes" : "No");
            WriteTableRow(sw, "# Vertical Layers in Sigma Region:", HydroModule.KSIG.ToString());
            // Any non-zero ISGVCCK counts as Yes.
            WriteTableRow(sw, "Debug Sigma", HydroModule.ISGVCCK != 0 ? "Yes" : "No");
            // The reference elevations are printed with default numeric formatting under a metres
            // label.
            WriteTableRow(sw, "Surface (m):", HydroModule.SELVREF.ToString());
            WriteTableRow(sw, "Bottom (m):", HydroModule.BELVREF.ToString());

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Full temperature report. In order, it writes time-series counts, surface heat exchange,
        /// solar radiation, bed heat exchange and surface evaporation. Each later section reads the
        /// temperature module's control data, and some rows depend on whether sediment or water
        /// quality is enabled.
        /// </summary>
        public static string TemperatureReport(Model model, bool isSeparated = true, bool IsModelReport = false)
        {
            if (model == null || model.TempModule == null)
            {
                return string.Empty;
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Temperature", isSeparated);
            
            sw.WriteLine("<table>"); 
            
            WriteTableCategoryRow(sw, "Time Series Data");
            WriteTableRow(sw, "Number of Atmospheric Series", model.AtmModule.ASER.Count.ToString());
            // A null TSER counts as zero temperature series.
            WriteTableRow(sw, "Number of Temperature Series", model.TSER != null ? model.TSER.Count.ToString() : "0");

            SurfaceHeatExchange seh = model.TempModule.ControlData.SurfaceHeat;
            // Surface option 1 unlocks the evaporative and convective rows below. Any non-zero
            // SpatiallyVary counts as spatially varying, and the same flag is reused for the
            // solar-radiation background.
            bool isSE = seh.Option == 1;
            bool isSpatial = seh.SpatiallyVary != 0;
            
            WriteTableCategoryRow(sw, "Surface Heat Exchange");
            // The numeric option is cast to the HeatExchange enum, and its description is shown as
            // the module name.
            WriteTableRow(sw, "Module", EVRALIX.Common.SystemHelpers.EnumUtils<HeatExchange>.GetDescription((HeatExchange)seh.Option), true);
            WriteTableRow(sw, "Spatially Varying", isSpatial ? "Yes" : "No", isSpatial);
            
            if (isSE)
            {              
                WriteTableCategoryRow(sw, "Evaporative Heat Transfer");
                // When spatially varying, the single coefficient is replaced by the text
                // "Spatially Varying", because one average value would not describe the field.
                string ev = isSpatial ? "Spatially Varying" : seh.Evaporative.Coefficient.ToString();
                WriteTableRow(sw, "Coefficient (Average)", ev);
                WriteTableRow(sw, "Varies with Wind Speed", seh.Evaporative.UseWind ? "Yes" : "No", seh.Evaporative.UseWind);
                
                WriteTableCategoryRow(sw, "Convective Heat Transfer");
                string cv = isSpatial ? "Spatially Varying" : seh.Convective.Coefficient.ToString();
                WriteTableRow(sw, "Coefficient (Average)", cv);
                WriteTableRow(sw, "Varies with Wind Speed", seh.Convective.UseWind ? "Yes" : "No", seh.Convective.UseWind);          
            }

            var sr = model.TempModule.ControlData.SolarRadiation;
            var isSP = isSpatial;
            // Solar option 2 shows fast and slow extinction, and option 3 shows background
            // extinction plus constituent terms. Other positive options print only their option
            // name, and option 0 prints only the Option row.
            var isSR_F = sr.Option == 2;
            var isSR_E = sr.Option == 3;
            WriteTableCategoryRow(sw, "Solar Radiation");
            WriteTableRow(sw, "Option", EVRALIX.Common.SystemHelpers.EnumUtils<Solar_Radiation>.GetDescription((Solar_Radiation)sr.Option));

            if (sr.Option > 0)
            {
                if(isSR_F)
                {
                    string kf = isSP ? "Spatially Varying" : sr.ExtinctionFast.ToString();
                    WriteTableRow(sw, "Fast Extinction Coefficient (1/m)", kf);
                    WriteTableRow(sw, "Slow Extinction Coefficient (1/m)", sr.ExtinctionSlow.ToString());
                    WriteTableRow(sw, "Fraction Attenuated Fast", sr.FractionFast.ToString());
                    WriteTableRow(sw, "Background Spatially Varying", isSP ? "Yes" : "No", isSP);
                }
                else if(isSR_E)
                {
                    string kf = isSP ? "Spatially Varying" : sr.ExtinctionFast.ToString();
                    WriteTableRow(sw, "Background Extinction Coefficient (1/m)", kf);
                    WriteTableRow(sw, "Background Spatially Varying", isSP ? "Yes" : "No", isSP);

                    // Constituent extinction rows need at least one of sediment or water quality.
                    // Each enabled module adds its own rows under a shared category heading.
                    if (model.IsSedimentOn || model.IsWaterQualityOn)
                    {
                        WriteTableCategoryRow(sw, "Additional Light Extinction Coefficients (1/m per g/m³)");
                        if (model.IsSedimentOn)
                        {
                            WriteTableRow(sw, "TSS", model.SedimentModule.ControlData.KeTss.ToString());
                        }
                        if (model.IsWaterQualityOn)
                        {
                            var wq = model.WQModule;
                            WriteTableRow(sw, "DOM", wq.KeDOC.ToString());
                            WriteTableRow(sw, "Chl-a", wq.KeChl.ToString());
                            WriteTableRow(sw, "POC", wq.KePOC.ToString());
                            WriteTableRow(sw, "Chl-a Exponent", wq.KeChle.ToString());
                        }
                    }
                }
            }

            var bedHeat = model.TempModule.ControlData.BedHeat;
            // Display unit for bed temperature: Fahrenheit for the English unit system, Celsius
            // otherwise.
            EVRALIX.Common.UnitConversion.UnitTemperature col = model.Units != EVRALIX.Common.UnitConversion.UnitSystem.English ? new EVRALIX.Common.UnitConversion.UnitTemperatureCelsius() : new EVRALIX.Common.UnitConversion.UnitTemperatureFahrenheit();
            // Only Icflag 1 counts as spatially varying; every other value is shown as a constant
            // initial bed temperature.
            bool isVary = bedHeat.InitialConditions.Icflag == 1;

            WriteTableCategoryRow(sw, "Bed Heat Exchange");
            WriteTableRow(sw, "Active", bedHeat.Enabled ? "Yes" : "No", bedHeat.Enabled);

            // Detail rows appear only for active bed heat exchange; an inactive one shows just
            // "Active: No".
            if (bedHeat.Enabled)
            {
                WriteTableRow(sw, "Spatially Varying ICs", isVary ? "Yes" : "No", isVary);
                if (!isVary)
                {
                    // The constant bed temperature is converted from base units and printed with
                    // four decimals, for example in Fahrenheit for an English-unit model.
                    WriteTableRow(sw, "Initial Bed Temperature (" + col.Abbr + ")", col.FromBase(bedHeat.InitialConditions.IcConstant).ToString("F4"));
                    WriteTableRow(sw, "Bed Thermal Thickness (m)", bedHeat.ThermalThickness.ToString());
                }
                else
                {
                    WriteTableRow(sw, "Initial Bed Temperature", "Spatially Varying");
                    WriteTableRow(sw, "Bed Thermal Thickness", "Spatially Varying");
                }
                WriteTableRow(sw, "Bed Temperature Varies with Time", bedHeat.AllowToVary ? "Yes" : "No", bedHeat.AllowToVary);
                WriteTableRow(sw, "Bed Solar Absorbed in Bottom Layer", bedHeat.SolarToWater ? "Yes" : "No", bedHeat.SolarToWater);
                WriteTableRow(sw, "Convective Coefficient", bedHeat.HeatExConvective.ToString());
                WriteTableRow(sw, "Conductive Coefficient", bedHeat.HeatEx.ToString());
            }

            WriteTableCategoryRow(sw, "Surface Evaporation");

            // Only positive options reach the switch; zero and negative values print "Ignored". A
            // positive value not listed, such as 3, falls to the default wind-function text.
            if(model.TempModule.ControlData.EvaporativeLosses.Option > 0)
            {
                switch (model.TempModule.ControlData.EvaporativeLosses.Option)
                {
                    default:
                        WriteTableRow(sw, "Surface Evaporative Losses", "Computed using wind functions",true);
                        break;
                    case 1:
                        WriteTableRow(sw, "Surface Evaporative Losses", "Uses data from the atmospheric data series ASER", true);
                        break;
                    case 2:
                        WriteTableRow(sw, "Surface Evaporative Losses", "Using EFDC+ original approach", true);
                        break;
                    case 11:
                        WriteTableRow(sw, "Surface Evaporative Losses", "Compute using Ryan-Harleman", true);
                        break;
                    case 12:
                        WriteTableRow(sw, "Surface Evaporative Losses", "Using COARE 3.6 approach", true);
                        break;
                }
            }
            else
            {
                WriteTableRow(sw, "Surface Evaporative Losses", "Ignored", false);
            }
            
            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Short temperature summary: the surface heat exchange submodel, the evaporation choice
        /// and the ice option. The header title is "Temperature - General" when standalone and
        /// "Temperature" when embedded.
        /// </summary>
        public static string TemperatureGeneralReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature - General", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Heat/Temperature");
            // Here the submodel description comes from TransportOption cast to HeatExchange, not
            // from the SurfaceHeat option.
            WriteTableRow(sw, "Surface Heat Exchange Submodel", EVRALIX.Common.SystemHelpers.EnumUtils<HeatExchange>.GetDescription((HeatExchange)model.TempModule.ControlData.TransportOption));

            // eva stays empty for any option not listed, so the row shows an empty value. Option
            // -7 maps to the wind-function text.
            string eva = "";
            switch (model.TempModule.ControlData.EvaporativeLosses.Option)
            {
                case 0:
                    eva = "Do Not Include Evaporation";
                    break;
                case 1:
                    eva = "Use Evaporation from ASER";
                    break;
                case 2:
                    eva = "Compute EFDC+ Original";
                    break;
                case -7:
                    eva = "Compute wind function using WINDFA, WINDFB, WINDFC";
                    break;
                case 11:
                    eva = "Compute using Ryan-Harleman";
                    break;
                case 12:
                    eva = "Compute using COARE 3.6";
                    break;
            }
            WriteTableRow(sw, "Evaporation Options for Water Balance", eva);

            WriteTableCategoryRow(sw, "Ice Options");

            // theIce stays empty when ice is off or the option is outside 0 to 4, giving a blank
            // cell.
            string theIce = "";
            if (model.IsIceOn)
            {
                switch (model.TempModule.ControlData.Ice.IceOption)
                {
                    case 0:
                        theIce = "Disable Ice Model";
                        break;
                    case 1:
                        theIce = "External Ice Time Series (ISER & ICERMAP)";
                        break;
                    case 2:
                        theIce = "Specified ON/OFF Ice Cover";
                        break;
                    case 3:
                        theIce = "Heat Coupled Ice Model";
                        break;
                    case 4:
                        theIce = "Heat Coupled Ice Model with Frazil Transport";
                        break;
                }
            }

            WriteTableRow(sw, "Ice Computational Option", theIce);

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Surface heat exchange details chosen by combinations of TransportOption and the solar
        /// radiation option. The header title is "Temperature" when standalone and the longer title
        /// when embedded.
        /// </summary>
        public static string TemperatureSHExchangeReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature - Surface Heat Exchange", isSeparated);
            }

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Heat/Temperature");
            WriteTableRow(sw, "Surface Heat Exchange Submodel", EVRALIX.Common.SystemHelpers.EnumUtils<HeatExchange>.GetDescription((HeatExchange)model.TempModule.ControlData.TransportOption));
            // True only for TransportOption 1 with solar option 2 or 3.
            var isWind = (model.TempModule.ControlData.TransportOption == 1 && model.TempModule.ControlData.SolarRadiation.Option == 2)
                          || (model.TempModule.ControlData.TransportOption == 1 && model.TempModule.ControlData.SolarRadiation.Option == 3);
            if (isWind)
            {
                if (model.TempModule.ControlData.SurfaceHeat.Evaporative.UseWind)
                {
                    // UseWind changes only the label; the same coefficient value is printed either
                    // way.
                    WriteTableRow(sw, "Evaporative Heat Transfer (Vary with Wind Speed)", model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient.ToString());
                }
                else
                {
                    WriteTableRow(sw, "Evaporative Heat Transfer", model.TempModule.ControlData.SurfaceHeat.Evaporative.Coefficient.ToString());
                }

                if (model.TempModule.ControlData.SurfaceHeat.Convective.UseWind)
                {
                    WriteTableRow(sw, "Convective Heat Transfer (Vary with Wind Speed)", model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient.ToString());
                }
                else
                {
                    WriteTableRow(sw, "Convective Heat Transfer", model.TempModule.ControlData.SurfaceHeat.Convective.Coefficient.ToString());
                }
            }

            // The minimum top-layer absorption fraction is shown only for TransportOption 4 with
            // solar option 3.
            if (model.TempModule.ControlData.TransportOption == 4 && model.TempModule.ControlData.SolarRadiation.Option == 3)
            {              
                WriteTableCategoryRow(sw, "Solar Radiation Absorbed in the Surface Layer");
                WriteTableRow(sw, "Minimum Fraction Absorbed in the Top Layer", model.TempModule.ControlData.SolarRadiation.FractionFast.ToString());
            }

            // True for solar option 3 with TransportOption 4 or 1. That combination takes the
            // EFDC+ extinction branch instead of the original fast/slow one.
            var isExtinction = (model.TempModule.ControlData.TransportOption == 4 && model.TempModule.ControlData.SolarRadiation.Option == 3)
                              || (model.TempModule.ControlData.TransportOption == 1 && model.TempModule.ControlData.SolarRadiation.Option == 3);

            if (isExtinction)
            {
                WriteTableCategoryRow(sw, "Light Extinction Coefficients in Units of  1/m per g/m³  Unless Otherwise Specified  (EFDC+)");
                WriteTableRow(sw, "Background", model.TempModule.ControlData.SolarRadiation.ExtinctionFast.ToString());
                if (model.IsSedimentOn)
                {
                    WriteTableRow(sw, "Light Extinction for TSS", model.SedimentModule.ControlData.KeTss.ToString());
                }
                if (model.IsWaterQualityOn & isExtinction)
                {
                    var wq = model.WQModule;
                    WriteTableCategoryRow(sw, "Eutrophication Related Light Extinction Factors");
                    WriteTableRow(sw, "Coefficient for DOM", wq.KeDOC.ToString());
                    WriteTableRow(sw, "Coefficient for Chl-a", wq.KeChl.ToString());
                    WriteTableRow(sw, "Coefficient for POC", wq.KePOC.ToString());
                    WriteTableRow(sw, "Chl-a Exponent", wq.KeChle.ToString());
                }
            }
            else if(model.TempModule.ControlData.TransportOption == 1 || model.TempModule.ControlData.SolarRadiation.Option == 2)
            {
                WriteTableCategoryRow(sw, "Light Extinction Options (Original GVC)");
                WriteTableRow(sw, "Fast Coefficient", model.TempModule.ControlData.SolarRadiation.ExtinctionFast.ToString());
                WriteTableRow(sw, "Slow Coefficient", model.TempModule.ControlData.SolarRadiation.ExtinctionSlow.ToString());
                WriteTableRow(sw, "Fraction Attenuated Fast", model.TempModule.ControlData.SolarRadiation.FractionFast.ToString());
            }

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Writes two solar-radiation rows: TSS light extinction and the minimum top-layer
        /// absorption fraction. Nothing is guarded, so the model, the sediment module and the
        /// temperature module must all be present.
        /// </summary>
        public static string TemperatureHeatExchangeReport(Model model, bool isSeparated = true)
        {
            var atm = model.AtmModule;

            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature - Heat Exchange", isSeparated);
            }

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Solar Radiation");

            WriteTableRow(sw, "Light Extinction for TSS (1/m per g/m³)", model.SedimentModule.ControlData.KeTss.ToString());
            WriteTableRow(sw, "Min. Fraction of Solar Radiation Absorbed in the Top Layer", model.TempModule.ControlData.SolarRadiation.FractionFast.ToString());

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Standalone bed heat exchange section. It matches the bed heat part of the full
        /// temperature report, with extra category headings for initial conditions and
        /// coefficients. It returns an empty string when there is no model or temperature module.
        /// </summary>
        public static string TemperatureBedHeatReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.TempModule == null)
            {
                return string.Empty;
            }

            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature - Bed Heat Exchange", isSeparated);
            }
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Bed Heat Exchange");

            BedHeatExchange bedHeat = model.TempModule.ControlData.BedHeat;

            WriteTableRow(sw, "Active", bedHeat.Enabled ? "Yes" : "No", bedHeat.Enabled);

            if (bedHeat.Enabled)
            {
                // Display unit picked from the model's unit system; only English gives Fahrenheit.
                EVRALIX.Common.UnitConversion.UnitTemperature col = model.Units != EVRALIX.Common.UnitConversion.UnitSystem.English ? new EVRALIX.Common.UnitConversion.UnitTemperatureCelsius() : new EVRALIX.Common.UnitConversion.UnitTemperatureFahrenheit();
                bool isVary = bedHeat.InitialConditions.Icflag == 1;
                WriteTableCategoryRow(sw, "Initial Conditions");
                WriteTableRow(sw, "Spatially Varying", isVary ? "Yes" : "No", isVary);
                if (!isVary)
                {
                    // The constant IC is converted from base units and printed with four decimals.
                    WriteTableRow(sw, "Initial Bed Temperature (" + col.Abbr + ")", col.FromBase(bedHeat.InitialConditions.IcConstant).ToString("F4"));
                    WriteTableRow(sw, "Bed Thermal Thickness (m)", bedHeat.ThermalThickness.ToString());
                }
                else
                {
                    WriteTableRow(sw, "Initial Bed Temperature", "Spatially Varying");
                    WriteTableRow(sw, "Bed Thermal Thickness", "Spatially Varying");
                }

                WriteTableRow(sw, "Bed Temperature Varies with Time", bedHeat.AllowToVary ? "Yes" : "No", bedHeat.AllowToVary);
                WriteTableRow(sw, "Bed Solar Absorbed in Bottom Layer", bedHeat.SolarToWater ? "Yes" : "No", bedHeat.SolarToWater);

                WriteTableCategoryRow(sw, "Heat Transfer Coefficients");
                WriteTableRow(sw, "Convective Coefficient", bedHeat.HeatExConvective.ToString());
                WriteTableRow(sw, "Conductive Coefficient", bedHeat.HeatEx.ToString());
            }

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Wraps the temperature initial-condition statistics in their own table. The non-table
        /// form gives Mean/Min/Max rows, or the text "N/A" when temperature is off.
        /// </summary>
        public static string TemperatureICReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature - IC", isSeparated);
            }

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Initial Conditions");
            sw.WriteLine(TemperatureICStatistics(model, false, true));

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Boundary-condition summary: the atmospheric series count, the temperature series count,
        /// the ice option and the number of ice time series.
        /// </summary>
        public static string TemperatureBCReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(sw, "Temperature", isSeparated);
            }
            else
            {
                WriteReportHeader(sw, "Temperature - BC", isSeparated);
            }

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Atmospheric");
            WriteTableRow(sw, "Atmospheric", model.AtmModule.NASER.ToString());

            // The temperature series count and the ice time-series count are written only when a
            // temperature module exists. A null TSER counts as zero series.
            if (model.TempModule != null)
            {
                WriteTableCategoryRow(sw, "Temperature");
                WriteTableRow(sw, "Temperature", model.TSER != null ? model.TSER.Count.ToString() : "0");
            }

            WriteTableCategoryRow(sw, "Ice Options");

            // Same mapping as in the general report. An unlisted option, or ice switched off,
            // leaves the cell empty.
            string theIce = "";
            if (model.IsIceOn)
            {
                switch (model.TempModule.ControlData.Ice.IceOption)
                {
                    case 0:
                        theIce = "Disable Ice Model";
                        break;
                    case 1:
                        theIce = "External Ice Time Series (ISER & ICERMAP)";
                        break;
                    case 2:
                        theIce = "Specified ON/OFF Ice Cover";
                        break;
                    case 3:
                        theIce = "Heat Couple Ice Model";
                        break;
                    case 4:
                        theIce = "Heat Coupled Ice Model with Frazil Transport";
                        break;
                }
            }

            WriteTableRow(sw, "Ice Computational Option", theIce);

            if (model.TempModule != null)
            {
                WriteTableRow(sw, "Ice Time Series", model.TempModule.ControlData.Ice.NumberOfTimeSeries.ToString());
            }

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Dye output is produced entirely by the tracer module's own HTML generator, passing
        /// isSeparated through. It returns an empty string when there is no model or no tracer
        /// module.
        /// </summary>
        public static string DyeReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.TracerModule == null)
            {
                return string.Empty;
            }

            return model.TracerModule.GenerateHtmlReport(isSeparated);
        }
    }
}
