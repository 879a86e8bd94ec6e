/*
 * Builds HTML report fragments and full reports from a loaded model, and shows them in a WinForms
 * WebBrowser. Most section builders write tables into a StringWriter. Each ends with a footer when
 * isSeparated is true, or with a horizontal rule when it is embedded in a larger report.
 * ModelReport concatenates the sections for the enabled modules into one HTML page with a single
 * footer. The statistics helpers share a double[,] accumulator: per-cell values are added to it,
 * and it is then turned into averages and unit-scaled totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC.Parameter.WaterQuality;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Builds the ramp-up table through ReportTable rather than a raw writer. A single "N/A"
        /// timing row stands in for all three period counts when they are all zero.
        /// </summary>
        public static string RampUpOptionsReport(Model model, bool isSeparated = true) {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable htr = new ReportTable("Ramp Up Options", isSeparated);
            // The three period counts are shown only when at least one of them is non-zero. For
            // example, counts 0, 0 and 5 still produce all three rows.
            if (model.HydroModule.ControlData.SolutionMethod.RampUp.VariableBuoyancyPeriods == 0 &&
                model.HydroModule.ControlData.SolutionMethod.RampUp.LinearizedPeriods == 0 &&
                model.HydroModule.ControlData.SolutionMethod.RampUp.TransitionPeriods == 0) {
                htr.WriteTableRow("Timing", "N/A", false);
            }
            else {
                htr.WriteTableRow("Buoyancy Influence Reference Periods", model.HydroModule.ControlData.SolutionMethod.RampUp.VariableBuoyancyPeriods.ToString(), true);
                htr.WriteTableRow("Linearized Solution Reference Periods", model.HydroModule.ControlData.SolutionMethod.RampUp.LinearizedPeriods.ToString(), true);
                htr.WriteTableRow("Non-Linearized Solution Reference Periods", model.HydroModule.ControlData.SolutionMethod.RampUp.TransitionPeriods.ToString(), true);
            }
            return htr.Content;
        }

        /// <summary>
        /// Writes, in order, the executable, output file, run time and calibration sections, then
        /// three habitat tables, into one writer. The section order here is the order in the
        /// report.
        /// </summary>
        public static string ModelAnalysisReport(Model model, bool isSeparated = true) {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Model Analysis", isSeparated);
            WriteEfdcExecutable(sw, model);
            WriteOutputFileSummary(sw, model);
            WriteModelRunTimes(sw, model);
            WriteModelCalibration(sw, model);

            HabitatModule hmd = model.HabitatModule;
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Habitat Analysis");
            // nHab is the habitat count. When it is zero, the run ID and period both read "NA",
            // and the two loops below write header rows only.
            WriteTableRow(sw, "Run ID", (hmd.nHab != 0) ? hmd.HabitatRun : "NA", true);
            // HabStart and HabEnd are Julian days counted from the run's base date, so AddDays
            // turns them into calendar times. For example, HabStart 10.5 becomes the base date
            // plus 10 days and 12 hours.
            WriteTableRow(sw, "Simulation Period", (hmd.nHab != 0) ? string.Format("Julian dates from <b>{0:G4}</b> to <b>{1:G4}</b><br/> (from <b>{2:yyyy-MM-dd HH:mm:ss}</b> to <b>{3:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>",
                hmd.HabStart, hmd.HabEnd, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(hmd.HabStart), model.JsonInputData.RunControl.Timing.BaseDate.AddDays(hmd.HabEnd))
                : "NA", true);
            // A null or empty file name is shown as "NA" rather than as a blank cell.
            WriteTableRow(sw, "Chanel Index", (string.IsNullOrEmpty(hmd.HSCIndexFile)) ? "NA" : hmd.HSCIndexFile, true);
            WriteTableRow(sw, "Sub-Set", (string.IsNullOrEmpty(hmd.HabitatSubDomainFile)) ? "NA" : hmd.HabitatSubDomainFile, true);
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Critical Limits Series");
            sw.WriteLine("<tr><th>Parameter</th><th>Minimum</th><th>Maximum</th><th>Layer</th></tr>");
            // The loop runs to nHab but reads only entries that exist, so a criteria array that is
            // null or shorter than nHab just gives fewer rows.
            for (int i = 0; i < hmd.nHab; i++) {
                if (hmd.HabitatCriteria != null && i < hmd.HabitatCriteria.Length) {
                    HabitatType criteria = hmd.HabitatCriteria[i];
                    sw.WriteLine("<tr><td>{0} ({1})</td><td  class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F2}</td><td class=\"lbl\">{4:F0}</td></tr>",
                        criteria.Par.Name, criteria.Par.DisplayUnits.Abbr, criteria.vMin, criteria.vMax, criteria.Layer);
                }
            }
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Habitat Suitability Criteria");
            sw.WriteLine("<tr><th>Parameter</th><th>Suitability Curve</th><th>Layer</th></tr>");
            for (int i = 0; i < hmd.nHab; i++) {
                // Only the array length is checked here, not null, unlike the criteria loop above.
                // The curve cell comes from hmd.Curve applied to the HSC value.
                if (i < hmd.HabHSC.Length) {
                    HSCType hsc = hmd.HabHSC[i];
                    sw.WriteLine("<tr><td>{0} ({1})</td><td  class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F0}</td></tr>",
                        hsc.Par.Name, hsc.Par.DisplayUnits.Abbr, hmd.Curve(hsc.HSC), hsc.Layer);
                }
            }
            sw.WriteLine("</table>");

            // When embedded in ModelReport, a rule separates this section from the next instead of
            // a footer.
            if (isSeparated) WriteReportFooter(sw); else sw.WriteLine("<hr>");
            return sw.ToString();
        }

        /// <summary>
        /// With no results, or no version date, the row reads "NA". The executable path is appended
        /// in parentheses only when both the date and the path are known.
        /// </summary>
        private static void WriteEfdcExecutable(StringWriter sw, Model model) {
            DateTime? version = model.Results?.EfdcVersion;
            string executablePath = model.Results?.EfdcExecutable;
            string versionValue = version.HasValue ? version.Value.ToString("yyyy-MM-dd") : "NA";
            if (version.HasValue && !string.IsNullOrEmpty(executablePath)) {
                versionValue += " (" + executablePath + ")";
            }

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "EFDC+ Executable");
            WriteTableRow(sw, "Version", versionValue, true);
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// More than one output time is required. A results set holding a single snapshot is
        /// therefore reported as not loaded.
        /// </summary>
        private static bool HasLoadedSnapshots(Model model) {
            return model.Linkage != null && model.Results != null && model.Results.Times != null && model.Results.Times.Length > 1;
        }

        private static void WriteOutputFileSummary(StringWriter sw, Model model) {
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Output File Summary");
            if (!HasLoadedSnapshots(model)) {
                // "0" means linkage exists but the snapshots do not pass HasLoadedSnapshots, for
                // example when only one time is loaded. "NA" means there is no linkage at all.
                WriteTableRow(sw, "Number of Loaded Snapshots", model.Linkage != null ? "0" : "NA", true);
                WriteTableRow(sw, "Start", "NA", true);
                WriteTableRow(sw, "End", "NA", true);
            }
            else {
                WriteTableRow(sw, "Number of Loaded Snapshots", model.Results.Times.Length.ToString(), true);
                // Start and end are the first and last entries of Times, shown with three
                // decimals, so Times is taken to be in ascending order.
                WriteTableRow(sw, "Start", model.Results.Times[0].ToString("F3"), true);
                WriteTableRow(sw, "End", model.Results.Times[model.Results.Times.Length - 1].ToString("F3"), true);
            }

            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Skipped entirely unless snapshots are loaded. Otherwise TIME.LOG is read from the
        /// #output folder under the work path before the CPU description and time arrays are
        /// examined.
        /// </summary>
        private static void WriteModelRunTimes(StringWriter sw, Model model) {
            if (!HasLoadedSnapshots(model)) return;

            model.ReadTIMELOG(Path.Combine(model.WorkPath, "#output\\TIME.LOG"));

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Model Run Times");
            WriteTableRow(sw, "Run Title", model.RunTitle, true);

            // Without both CPU arrays, only the run title row is written and the table is closed
            // early.
            if (model.CPUDesc == null || model.CPUTime == null) {
                sw.WriteLine("</table>");
                return;
            }

            // Entry 0 of the CPU times is parsed as an integer thread count, falling back to 0
            // when parsing fails.
            int threadCount = Parse.ParseInt(model.CPUTime[0], 0, "");
            // With MPI, the core count is domains times threads. For example, 4 domains and 8
            // threads give "32 (4 MPI domains × 8 threads per domain)". Otherwise the raw first
            // description and time pair is shown.
            if (model.MPIDomains > 0 && threadCount > 0) {
                string coreText = string.Format("{0} ({1} MPI {2} &times; {3} {4} per domain)",
                    model.MPIDomains * threadCount,
                    model.MPIDomains,
                    model.MPIDomains == 1 ? "domain" : "domains",
                    threadCount,
                    threadCount == 1 ? "thread" : "threads");
                WriteTableRow(sw, "Number of Cores Used", coreText, true);
            }
            else {
                WriteTableRow(sw, model.CPUDesc[0], model.CPUTime[0], true);
            }
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Component</th><th>Hours</th><th>|</th><th>Component</th><th>Hours</th><th>TOX Hours</th></tr>");
            string row = "<tr>";
            // Entries from index 1 are laid out to match the six-column header. Row one holds
            // entries 1 and 2 with a separator, then only the time of entry 3 under "TOX Hours".
            // Later rows pair entries 4 and 5, 6 and 7, and so on, with a separator between each
            // pair.
            for (int i = 1; i < model.CPUDesc.Length; i++) {
                if (i == 3) {
                    row += "<td><b>" + model.CPUTime[i] + "</b></td>";
                }
                else {
                    row += "<td>" + model.CPUDesc[i] + "</td><td><b>" + model.CPUTime[i] + "</b></td>";
                }

                // A separator follows index 1 and every even index above 2, that is, the first
                // entry of each pair.
                if (i == 1 || ((i - 2) % 2 == 0 && i > 2)) {
                    row += "<td> | </td>";
                }
                // A row closes after index 3 and after every odd index from 5 upward, that is,
                // after the second entry of each pair.
                if (i == 3 || ((i - 3) % 2 == 0 && i > 4)) {
                    row += "</tr>";
                    sw.WriteLine(row);
                    row = "<tr>";
                }
            }
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Each count filters its list by the matching ComparisonType, so an entry of another type
        /// stored in a list is not counted. The plot counts are fixed at zero.
        /// </summary>
        private static void WriteModelCalibration(StringWriter sw, Model model) {
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Model Calibration");
            WriteTableRow(sw, "Number of Time Series Comparisons",
                model.CalTS.Where(x => x.Type == ComparisonType.TS).Count().ToString(), true);
            WriteTableRow(sw, "Number of Correlation Plots",
                model.CalCP.Where(x => x.Type == ComparisonType.CP).Count().ToString(), true);
            WriteTableRow(sw, "Number of Vertical Profile Comparisons",
                model.CalVP.Where(x => x.Type == ComparisonType.VP).Count().ToString(), true);
            WriteTableRow(sw, "Number of High Frequency Time Series",
                model.CalHF.Where(x => x.Type == ComparisonType.HF).Count().ToString(), true);
            WriteTableRow(sw, "Number of Flux Comparisons",
                model.CalFlux.Where(x => x.Type == ComparisonType.FX).Count().ToString(), true);
            WriteTableRow(sw, "Number of Cruise Track Comparisons",
                model.CalTrack.Where(x => x.Type == ComparisonType.CR).Count().ToString(), true);
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Saved Plots");
            WriteTableRow(sw, "Number of Plan View Plots", "0", true);
            WriteTableRow(sw, "Number of 3D Plots", "0", true);
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Returns a display name for the parameter and class chosen in lyrOpts. ClassOption 0
        /// means the total, and n &gt; 0 reads entry n-1 of the relevant class list. A null
        /// parameter gives an empty string. Parameters not handled below also give an empty string.
        /// </summary>
        public static string GetClassName(Model m_model, Parameter.Parameter par, FieldRequest lyrOpts = null, bool isLegend = false) {
            if (par == null) {
                return "";
            }
            string typeName = "";
            string levelName = "";
            string longLevelName = "";
            // Sediment totals, contaminants and zooplankton are named here directly.
            // Phytoplankton, biota density and growth are named by their own helpers, which
            // receive lyrOpts and the legend flag.
            switch (par.ID) {
                case Common.Enums.Parameters.TSSTOT:
                    if (lyrOpts.ClassOption != 0) {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    else {
                        return "Total Suspended Sediments";
                    }
                case Common.Enums.Parameters.COHTOT:
                    if (lyrOpts.ClassOption != 0) {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    else {
                        return "Total Cohesives";
                    }
                case Common.Enums.Parameters.NCSTOT:
                    if (lyrOpts.ClassOption != 0) {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    else {
                        return "Total Non-Cohesives";
                    }
                case Common.Enums.Parameters.CON:
                case Common.Enums.Parameters.CON_BED:
                    // Negative class options match neither branch, break out of the switch, and
                    // return the still-empty typeName.
                    if (lyrOpts.ClassOption == 0) {
                        return "Total Contaminant";
                    }
                    else if (lyrOpts.ClassOption > 0) {
                        return "Contaminant #" + lyrOpts.ClassOption.ToString() + ": " + m_model.ChemFate.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    break;
                // Compound Biota Parameters
                case Common.Enums.Parameters.WQ_PHY:
                    return Biota.GetLyrName(m_model, lyrOpts, isLegend, false);
                
                case Common.Enums.Parameters.WQ_CB:
                    return BiotaDensity.GetLyrName(m_model, lyrOpts.ClassOption, isLegend);
                
                case Common.Enums.Parameters.WQ_CGROW:
                    return BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, false, false);

                case Common.Enums.Parameters.WQ_ZOO:
                    // The layer name is appended to the class name only, not to the "Total
                    // Zooplankton" text.
                    longLevelName = VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), m_model.Grid.KC, lyrOpts.LegacyLevel());
                    // Option 0 (or below) gives the total, and option n > 0 reads Classes[n-1].
                    if (lyrOpts.ClassOption <= 0) {
                        typeName = "Total Zooplankton";
                    }
                    else {
                        typeName = "";
                        // The prefix is added only when the class name does not already contain
                        // "zoopl", ignoring case. A class named "Copepods" becomes "Zooplankton:
                        // Copepods" followed by the layer name.
                        if (m_model.WQModule.SubModules.Zoop.Classes[lyrOpts.ClassOption - 1].Name.ToLower().IndexOf("zoopl") == -1) {
                            typeName = "Zooplankton: ";
                        }
                        typeName = typeName + m_model.WQModule.SubModules.Zoop.Classes[lyrOpts.ClassOption - 1].Name + longLevelName;
                    }
                    return typeName;

                default:
                    // Parameters in the Toxics group are named from the sediment classes, with
                    // "#n: " before the class name.
                    if (par.Group == Group.Toxics) {
                        if (lyrOpts.ClassOption == 0) {
                            return "Total Sediments";
                        }
                        else if (lyrOpts.ClassOption > 0) {
                            return "#" + lyrOpts.ClassOption.ToString() + ": " + m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                        }
                    }
                    else if (par.Group == Group.WaterQuality || par.Group == Group.Tracer || par.Group == Group.Velocities) {
                        // A tracer with class option 0 or below gets no name here and ends with
                        // the empty typeName.
                        if (par.ID == Common.Enums.Parameters.TR_CON) {
                            if (lyrOpts.ClassOption > 0) {
                                return m_model.TracerModule.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                        }
                        else if (par.ID == Common.Enums.Parameters.WQ_PHY) {
                            if (lyrOpts.ClassOption == 0) {
                                typeName = "Total Algae";
                            }
                            else if (lyrOpts.ClassOption > 0) {
                                typeName = m_model.WQModule.SubModules.Phyto.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                            return typeName;
                        }
                        else if (par.ID == Common.Enums.Parameters.WQ_ZOO) {
                            if (lyrOpts.ClassOption == 0) {
                                typeName = "Total Zooplankton";
                            }
                            else if (lyrOpts.ClassOption > 0) {
                                typeName = m_model.WQModule.SubModules.Zoop.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                            return typeName;
                        }
                        else if (par.ID == Common.Enums.Parameters.WQ_MA) {
                            if (lyrOpts.ClassOption == 0) {
                                typeName = "Total Macroalgae Biomass";
                            }
                            else if (lyrOpts.ClassOption > 0) {
                                // Macroalgae are the phytoplankton classes whose mobility flag is
                                // 0, and ClassOption n picks the nth such class. With flags 1, 0,
                                // 0, option 2 gives the third phytoplankton class.
                                typeName = m_model.WQModule.SubModules.Phyto.Classes.Where<PhytoplanktonClass>(s => s.mobility_flag == 0).ToList()[lyrOpts.ClassOption - 1].Name;
                            }
                        }
                        else {
                            return typeName;
                        }
                    }
                    else {
                        return typeName;
                    }
                    break;
            }
            return typeName;
        }

        /// <summary>
        /// Writes one row per station: index, name, coordinates, parameter with units, layer, data
        /// file, filter, group and used flag. The caption also switches the flux-specific labels.
        /// </summary>
        public static string ModelCalibReport(Model model, List<Station> list, string caption, string fileStats, bool isSeparated = true) {
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Model Calibration", isSeparated);

            // List the stations into tables
            WriteTableCategoryRow(sw, caption);
            sw.WriteLine("<table>");
            sw.Write("<tr><th>#</th><th>Name</th><th>X (m)</th><th>Y (m)</th><th>Parameter</th><th>Layer</th>");
            sw.WriteLine("<th>File name</th><th>Filter</th><th>Group</th><th>Used</th></tr>");
            string parname = "";
            string mlt = "";
            Units[] units = null;
            for (int i = 0; i < list.Count; i++) {
                Station stn = list[i];
                // GetUnitOptions supplies the unit list used by the default case. The parameter
                // name it outputs is replaced on the next line by the calibration display name.
                units = Station.GetUnitOptions(stn, stn.SubOpt, out parname, mlt);
                parname = Calibration.GetParName(model, stn, true, true);
                sw.Write("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td>",
                    (i + 1), stn.Name, stn.X, stn.Y);

                if (stn.Parameter == null) sw.Write("<td>NA</td>");
                else {
                    // In flux comparisons, ParID 0 is labelled as flow or discharge. The switch
                    // below then writes nothing for IDs -1 and 0, so that label is not duplicated.
                    if (caption == "Flux Comparisons") {
                        if (stn.ParID == -1 || stn.ParID == 0) {
                            if (stn.ParID == 0) sw.Write("<td>Flow/Discharge{0}</td>", stn.Parameter.DisplayUnits.AsPrefix());
                            if (stn.ParID == -1) continue;
                        }
                    }
                    switch (stn.ParID) {
                        case -1: if (caption != "Flux Comparisons") sw.Write("<td>Water Surface Elevation{0}</td>", stn.Parameter.DisplayUnits.AsPrefix()); break;
                        case 0: if (caption != "Flux Comparisons") sw.Write("<td>Water Depth{0}</td>", stn.Parameter.DisplayUnits.AsPrefix()); break;
                        case 1: sw.Write("<td>Salinity{0}</td>", stn.Parameter.DisplayUnits.AsPrefix()); break;
                        case 2: sw.Write("<td>Temperature{0}</td>", stn.Parameter.DisplayUnits.AsPrefix()); break;
                        case 3:
                            // The tracer cell is written only for a class ID between 1 and the
                            // tracer class count. An ID outside that range leaves the parameter
                            // cell out.
                            if ((stn.ClsID > 0) & (stn.ClsID <= model.TracerModule.ClassCount))
                                sw.Write("<td>Custom Tracer {0}{1}</td>", stn.ClsID, stn.Parameter.DisplayUnits.AsPrefix());
                            break;
                        case 5: sw.Write("<td>Contaminant {0}{1}</td>", stn.ClsID, stn.Parameter.DisplayUnits.AsPrefix()); break;
                        case 6:
                            // Class 0 is total TSS. IDs 1 to NSED are cohesive classes, and the
                            // following NSND IDs are non-cohesive classes renumbered from 1. With
                            // NSED 2 and NSND 3, ID 4 reads "Non-cohesive class 2". Any other ID
                            // reads "Sediment".
                            if (stn.ClsID == 0) sw.Write("<td>TSS{0}</td>", stn.Parameter.DisplayUnits.AsPrefix());
                            else if ((stn.ClsID > 0) && (stn.ClsID <= model.NSED)) sw.Write("<td>Cohesive class {0}{1}</td>", stn.ClsID, stn.Parameter.DisplayUnits.AsPrefix());
                            else if ((stn.ClsID > model.NSED) && (stn.ClsID <= model.NSED + model.NSND)) sw.Write("<td>Non-cohesive class {0}{1}</td>", stn.ClsID - model.NSED, stn.Parameter.DisplayUnits.AsPrefix());
                            else sw.Write("<td>Sediment{0}</td>", stn.Parameter.DisplayUnits.AsPrefix());
                            break;
                        case 10:
                            // For velocity, the class ID picks the component or derived quantity.
                            // IDs outside 1 to 6 fall back to "Velocity".
                            if (stn.ClsID == 1) parname = "Velocity Magnitude (XY)";
                            else if (stn.ClsID == 2) parname = "X-Velocity";
                            else if (stn.ClsID == 3) parname = "Y-Velocity";
                            else if (stn.ClsID == 4) parname = "Z-Velocity";
                            else if (stn.ClsID == 5) parname = "Velocity Magitude (XYZ)";
                            else if (stn.ClsID == 6) parname = "Velocity Direction";
                            else parname = "Velocity";
                            sw.Write("<td>{0}{1}</td>", parname, stn.Parameter.DisplayUnits.AsPrefix());
                            break;
                        default:
                            // Other parameters use the calibration name and the unit option
                            // selected by the parameter's unit system index. The cell is skipped
                            // when no unit list was returned.
                            if (stn.Parameter != null && units != null)
                                sw.Write("<td>{0}{1}</td>", parname, units[(int)stn.Parameter.UnitSystem].AsPrefix());
                            break;
                    }
                }

                // A positive K is a layer number and 0 is depth averaged. Any other value is
                // matched against the Aggregate codes, and unmatched codes are shown as raw
                // numbers.
                if (stn.K > 0) sw.Write("<td>Layer {0}</td>", stn.K);
                else if (stn.K == 0) sw.Write("<td>Depth Averaged</td>");
                else if (stn.K == (int)Aggregate.MinAvgMax) sw.Write("<td>Min - Avg - Max</td>");
                else if (stn.K == (int)Aggregate.Fixed) sw.Write("<td>Fixed Depth {0} m</td>", stn.Z);
                else if (stn.K == (int)Aggregate.FixedZ) sw.Write("<td>Fixed Elevation {0} m</td>", stn.Z);
                else if (stn.K == (int)Aggregate.FlowWeighted) sw.Write("<td>Flow weighted</td>");
                else sw.Write("<td>Code {0}</td>", stn.K);

                sw.WriteLine("<td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
                    stn.FileData, stn.Ravg, stn.GrpID, stn.IsUsed);
            }
            sw.WriteLine("</table>");

            // The closing footer or rule is written only when there are no stations or the
            // statistics file is missing. Otherwise the report is returned without either.
            if (list.Count <= 0 || !File.Exists(fileStats)) {
                if (isSeparated) WriteReportFooter(sw); else sw.WriteLine("<hr>");
            }
            return sw.ToString();
        }

        /// <summary>
        /// Builds a complete HTML page that links the stylesheet from the application base
        /// directory. Every section is called with isSeparated false so that each ends in a rule,
        /// and a single footer closes the page.
        /// </summary>
        public static string ModelReport(Model model) {
            using (StringWriter sw = new StringWriter()) {
                sw.WriteLine("<html>");
                sw.WriteLine("<header>");
                sw.WriteLine("<meta charset=\"utf-8\">");
                sw.WriteLine("<link rel=\"stylesheet\" href=\"file://{0}EFDC_Explorer.css\" type=\"text/css\">", System.AppDomain.CurrentDomain.BaseDirectory);
                sw.WriteLine("</header>");
                sw.WriteLine("<body>");

                sw.WriteLine(GeneralReport(model, false));
                sw.WriteLine(DomainReport(model, false));
                sw.WriteLine(HorizontalGridReport(model, false));
                sw.WriteLine(VerticalGridReport(model, false));
                sw.WriteLine(ActiveModuleReport(model, false));

                sw.WriteLine(HydrodynamicReport(model, false));
                sw.WriteLine(GroundwaterReport(model, false));
                // Wave, temperature, ice, salinity, tracer, sediment, contaminant, water quality,
                // LPT and GVC sections appear only when their module flag is set. The general,
                // grid, hydrodynamic and groundwater sections always appear.
                if (model.IsWaveOn) sw.WriteLine(WaveReport(model, false));
                if (model.IsTemperatureOn) {
                    sw.WriteLine(TemperatureReport(model, false, true));
                    sw.WriteLine(TemperatureGeneralReport(model, false));
                    sw.WriteLine(TemperatureSHExchangeReport(model, false));
                    sw.WriteLine(TemperatureHeatExchangeReport(model, false));
                    sw.WriteLine(TemperatureBedHeatReport(model, false));

                }
                if (model.IsIceOn) sw.WriteLine(IceReport(model, false));
                if (model.IsSalinityOn) sw.WriteLine(SalinityReport(model, false));
                if (model.TracerModule.Enabled) sw.WriteLine(DyeReport(model, false));
                if (model.IsSedimentOn) sw.WriteLine(SedimentReport(model, false));
                if (model.ChemFate.Enabled) sw.WriteLine(ToxicReport(model, false));
                if (model.IsWaterQualityOn) {
                    sw.WriteLine(WaterQualityReport(model, false));
                    sw.WriteLine(WQKineticsReport(model, false));
                    sw.WriteLine(WQBenthicFluxReport(model, false));
                    sw.WriteLine(WQRPEMReport(model, false));
                }
                if (model.IsLPTOn) sw.WriteLine(LPTReport(model, false));
                if (model.IsEFDC_GVC) sw.WriteLine(GVCReport(model, false, false));

                sw.WriteLine(TimingLinkageReport(model, false));
                sw.WriteLine(ModelRestartReport(model, false));

                // The initial condition sections follow the same module flags. Bathymetry,
                // roughness and water depth are always written.
                sw.WriteLine(InitialConditionsReport(model, false));
                sw.WriteLine(ICReport_Bathymetry(model, false));
                sw.WriteLine(ICReport_Roughness(model, false));
                sw.WriteLine(ICReport_WaterDepth(model, false));
                if (model.IsTemperatureOn) {
                    sw.WriteLine(ICReport_Temperature(model, false));
                    sw.WriteLine(TemperatureICReport(model, false));
                }
                if (model.IsIceOn) sw.WriteLine(IceReport(model, false));
                if (model.IsSalinityOn) sw.WriteLine(ICReport_Salinity(model, false));
                if (model.TracerModule.Enabled) sw.WriteLine(ICReport_Dye(model, false));
                if (model.IsSedimentOn) {
                    sw.WriteLine(ICReport_SedimentWC(model, false));
                    sw.WriteLine(ICReport_SedimentBed(model, false, 0));
                }
                if (model.ChemFate.Enabled) sw.WriteLine(ICReport_ToxicWC(model, false));
                if (model.IsWaterQualityOn) sw.WriteLine(ICReport_WQ(model, false));

                if (model.IsTemperatureOn) sw.WriteLine(TemperatureICStatistics(model, false, true));
                if (model.IsIceOn) sw.WriteLine(IceICStatistics(model, false));
                if (model.IsSalinityOn) sw.WriteLine(SalinityICStatistics(model, false, true));

                // Boundary conditions are reported by the repository itself, and the analysis
                // section comes last before the footer.
                sw.WriteLine(model.BoundaryConditionRepository.BoundaryReport(false));

                sw.WriteLine(ModelAnalysisReport(model, false));

                WriteReportFooter(sw);
                return sw.ToString();
            }
        }

        public static void ShowHtmlReport(WebBrowser wbReport, string html) {
            // Navigating to about:blank first gives the browser a document to write the HTML
            // string into.
            wbReport.Navigate("about:blank");
            wbReport.Document.Write(html);
            wbReport.Refresh();
        }

        public static void ShowLinkReport(WebBrowser wbReport, string link) {
            wbReport.Navigate(link);
            wbReport.Refresh();
        }

        public static void ShowFileReport(WebBrowser wbReport, string html, string filepath) {
            // The HTML is written to filepath before the browser is pointed at it, so the page
            // loads from disk. The Uri constructor needs an absolute path.
            using (StreamWriter sw = new StreamWriter(filepath))
                sw.Write(html);

            wbReport.Url = new Uri(filepath);
        }

        /// <summary>
        /// Row idx of the accumulator holds the sum in column 0, the minimum in 1, the maximum in
        /// 2, and the absolute sum in 3 when that column exists. Minimum and maximum change only
        /// when a value passes them, so they must be seeded before the first call.
        /// </summary>
        private static void UpdateStats(ref double[,] stats, int idx, double value) {
            stats[idx, 0] += value;
            if (stats[idx, 1] > value) stats[idx, 1] = value;
            if (stats[idx, 2] < value) stats[idx, 2] = value;
            if (stats.GetLength(1) > 3) stats[idx, 3] += Math.Abs(value);
        }

        /// <summary>
        /// Velocity parameters get their own statistics routine; every other group goes through
        /// Stats_Model. The layer object must implement IFieldLayer.
        /// </summary>
        public static string GeneralStatistics(Model model, EE_Selection selection, int timeIdx, double timevalue, object layer, bool isSeparated = true) {
            Parameter.Parameter par = ((IFieldLayer)layer).Parameter;
            if (par.Group == Group.Velocities) return Stats_Velocities(model, selection, timeIdx, timevalue, layer, isSeparated);
            return Stats_Model(model, selection, timeIdx, timevalue, layer, isSeparated);
        }

        /// <summary>
        /// Chooses the weighting used by Stats_ModelByCell. It returns 2 for volume, 1 for area and
        /// 0 for a plain count. Water quality is volume weighted except "Age" at layer option 0 or
        /// below, which is area weighted. Eutrophication and toxics are area weighted, and all
        /// other groups are counted.
        /// </summary>
        public static int AveragingMode(Group group, string parameterName, int layerOption) {
            if (group == Group.WaterQuality) return (parameterName == "Age" && layerOption <= 0) ? 1 : 2;
            else if (group == Group.Eutrophication || group == Group.Toxics) return 1;
            return 0;
        }

        /// <summary>
        /// Bed values and layer options of 0 or below use the full water column. Option n takes the
        /// thickness fraction of zero-based layer n-1, and a NaN result counts as zero.
        /// </summary>
        public static double LayerFraction(Grid grid, int l, int layerOption, bool isBed = false) {
            if (isBed || layerOption <= 0) return 1;
            float dzck = grid.DZCK(l, layerOption - 1, 1f);
            return float.IsNaN(dzck) ? 0 : dzck;
        }

        /// <summary>
        /// Adds one cell to the accumulator. Row 0 holds total area in column 1 and total volume in
        /// column 2; volume is skipped for waves. Rows 1 and 2 hold DX and DY statistics, and row 3
        /// holds the weighted value.
        /// </summary>
        private static void Stats_ModelByCell(Group group, int mode, Cell cell, double dzck, float depth, float value, ref double[,] stats) {
            // Volume is the layer fraction times depth times cell area. For example, 0.25 × 2 m ×
            // 100 m² gives 50 m³.
            double volume = dzck * depth * cell.Area;
            stats[0, 1] += cell.Area;
            if (group != Group.Waves) stats[0, 2] += volume;

            UpdateStats(ref stats, 1, cell.DX);
            UpdateStats(ref stats, 2, cell.DY);

            // NaN values add nothing to row 3, but the cell's area and volume are already counted.
            // The weight follows the mode from AveragingMode. In mode 2, a value of 3 in a 50 m³
            // cell adds 150 to the sum.
            if (!float.IsNaN(value)) {
                double v = (mode == 2) ? volume : ((mode == 1) ? cell.Area : 1d);
                stats[3, 0] += value * v;
                stats[3, 3] += Math.Abs(value * v);
                // Row 3's minimum and maximum use the raw value, not the weighted one.
                if (stats[3, 1] > value) stats[3, 1] = value;
                if (stats[3, 2] < value) stats[3, 2] = value;
            }
        }

        /// <summary>
        /// Turns the accumulated sums into averages. Type 0 divides row 3 by the count in row 0
        /// column 0, type 1 by total area, and type 2 by total volume. Missing data makes all of
        /// row 3 NaN.
        /// </summary>
        private static void Stats_ModelAvg(Group group, int verAgg, float[] data, ref double[,] stats, int type, bool isHectares = true) {
            if (data == null) {
                for (int i = 0; i < 4; i++) stats[3, i] = double.NaN;
            }
            else {
                if (type == 0) {
                    stats[3, 0] = stats[3, 0] / stats[0, 0];
                    stats[3, 3] = stats[3, 3] / stats[0, 0];
                }
                else if (type == 1) {
                    stats[3, 0] = stats[3, 0] / stats[0, 1];
                    stats[3, 3] = stats[3, 3] / stats[0, 1];
                }
                else if (type == 2) {
                    stats[3, 0] = stats[3, 0] / stats[0, 2];
                    stats[3, 3] = stats[3, 3] / stats[0, 2];
                }
            }
            // Scaling happens after the division, so the averages use square metres and cubic
            // metres. Area then becomes hectares (20,000 m² gives 2 ha) and volume becomes
            // millions of cubic metres.
            if (isHectares) stats[0, 1] *= 0.0001;
            if (group != Group.Waves) stats[0, 2] *= 0.000001;

            // The DX and DY sums in rows 1 and 2 become mean cell sizes by dividing by the count
            // in row 0 column 0.
            for (int i = 1; i < 3; i++) stats[i, 0] /= stats[0, 0];
        }
    }
}
