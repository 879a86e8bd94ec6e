/*
 * Builds HTML report fragments for the shellfish farm module, the zooplankton groups of the water
 * quality module and the time-varying input field files, and each method returns its markup as a
 * string. The shellfish and zooplankton methods write into a fresh StringWriter that starts with
 * the class's WriteReportHeader. They then add HTML tables whose columns and rows are sized by
 * counts on the module, such as NSF, NSFCELLS, NHR or the number of classes, and they index the
 * module's arrays by those counts. When isSummary is set, the shellfish methods leave out their
 * detail rows. ExternalForcingReports uses ReportTable objects instead and nests one fragment per
 * field inside an outer table.
 */
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Generate HTML report for EFDC model shellfish farm settings
        /// </summary>
        /// <param name="isSeparated">report generate in stand alone or attach in a </param>
        /// <param name="isSummary">Generate simple info without tables</param>
        public static string ShellfishFarmSettings(Model model, bool isSeparated = true, bool isSummary = false)
        {
            ShellfishModule SFL = model.SFLModule;

            StringWriter sw = new StringWriter();

            // write HTML header
            WriteReportHeader(sw, "Farm Settings", isSeparated);

            sw.WriteLine("<table>");

            // The counts table is written in both summary and full mode; only the zone table below
            // depends on isSummary.
            WriteTableRow(sw, "Number of Shellfish Cells", SFL.NSFCELLS.ToString(), true);
            WriteTableRow(sw, "Number of Farming Zones", SFL.NsfZones.ToString(), true);

            sw.WriteLine("</table>");
            if (!isSummary)
            {
                // Zone rows come from SFL.Zones, and when it is null the report ends after the
                // counts table with no zone heading.
                var table = SFL.Zones;

                if (table != null)
                {
                    sw.WriteLine("<b>Shellfish Farming Zones</b>");

                    sw.WriteLine("<table>");

                    // field description line
                    sw.Write("<tr><th>Name</th><th>Type</th><th>Depth (m)</th>");
                    // There is one KDEATH column per shellfish class, numbered from 1, so NSF = 3
                    // gives KDEATH 1 to KDEATH 3, and each data row writes the same number of
                    // cells.
                    for (int n = 0; n < SFL.NSF; n++)
                        sw.Write("<th>KDEATH {0}</th>", n + 1);
                    sw.WriteLine("</tr>");

                    // data rows
                    for (int i = 0; i < table.Count; i++)
                    {
                        // Null entries in the zone list are skipped, so the table can have fewer
                        // rows than Zones.Count.
                        if (table[i] == null)
                            continue;

                        sw.Write("<tr>");
                        // Zone info
                        sw.Write("<td>" + table[i].Name.ToString() + "</td>"); // Caption
                        sw.Write("<td>" + table[i].Type.ToString() + "</td>");
                        sw.Write("<td>" + table[i].installed_depth.ToString() + "</td>"); // Installed Depth
                                                                                          // Kdeath for Class
                        for (int n = 0; n < SFL.NSF; n++)
                        {
                            // Reads death_rate[0] to death_rate[NSF-1], so each zone's death_rate
                            // must hold at least NSF values.
                            sw.Write("<td>" + table[i].death_rate[n].ToString() + "</td>");
                        }
                        sw.Write("</tr>");
                    }

                    sw.WriteLine("</table>");
                }
            }

            return sw.ToString();
        }

        /// <summary>
        /// Initial Conditions 
        /// </summary>
        public static string ShellfishFarmIC(Model model, bool isSeparated = true, bool isSummary = false)
        {
            ShellfishModule SFL = model.SFLModule;

            StringWriter sw = new StringWriter();

            // write HTML header
            WriteReportHeader(sw, "Initial Conditions", isSeparated);

            sw.WriteLine("<table>");

            WriteTableRow(sw, "Number of Shellfish Cells", SFL.NSFCELLS.ToString(), true);

            sw.WriteLine("</table>");
            if (!isSummary)
            {
                var table = SFL.Zones;

                if (table != null)
                {
                    sw.WriteLine("<b>Initial Individuals</b>");

                    sw.WriteLine("<table>");

                    // field description line
                    sw.Write("<tr><th>L</th><th>I</th><th>J</th><th>Zone</th>");

                    // The class columns follow SFL.Classes rather than NSF, and each IC header
                    // carries the class name.
                    for (int n = 0; n < SFL.Classes.Count; n++)
                        sw.Write("<th>IC #" + SFL.Classes[n].Name + "</th>");
                    sw.WriteLine("</tr>");

                    // Rows run over the first NSFCELLS entries of SFL.Cells, so Cells must hold at
                    // least that many.
                    for (int l = 0; l < SFL.NSFCELLS; l++)
                    {
                        
                        sw.Write("<tr>");

                        ShellfishCell shellfish = SFL.Cells[l];

                        // locations
                        int sfl = shellfish.address.L;
                        sw.Write("<td>" + sfl.ToString() + "</td>");

                        Cell cellData = model.Grid.Cell(sfl - 1);
                        if(cellData!= null)
                        {
                            sw.Write("<td>" + cellData.Col.ToString() + "</td>");
                            sw.Write("<td>" + cellData.Row.ToString() + "</td>");
                        }
                    
                        // zone
                        sw.Write("<td>" + shellfish.zone.ToString() + "</td>");

                        // Initial individuals
                        if (shellfish.initial_conditions.individuals != null)
                        {
                            // When individuals is set, one value per class is read by position, so
                            // the array must be at least Classes.Count long; when it is null, the
                            // row ends after the zone.
                            for (int i = 0; i < SFL.Classes.Count; i++)
                            {
                                sw.Write("<td>" + shellfish.initial_conditions.individuals[i].ToString() + "</td>");
                            }
                        }
                        sw.Write("</tr>");
                    }

                    sw.WriteLine("</table>");
                }
            }

            return sw.ToString();
        }

        /// <summary>
        /// Harvesting
        /// </summary>
        public static string ShellfishFarmHarvesting(Model model, bool isSeparated = true, bool isSummary = false)
        {
            ShellfishModule SFL = model.SFLModule;

            StringWriter sw = new StringWriter();

            // write HTML header
            WriteReportHeader(sw, "Harvest Times", isSeparated);

            sw.WriteLine("<table>");
            // Only positive mid_days entries count as harvests, so {120, 0, 200} gives 2; a null
            // array gives 0, which selects the No Harvest row and skips the detail table.
            int count = SFL.Harvest.mid_days != null ? SFL.Harvest.mid_days.Count(val => val > 0f) : 0;
            if (count > 0)
            {
                WriteTableRow(sw, "Number of Harvests", count.ToString(), true);
            }
            else
            {
                WriteTableRow(sw, "No Harvest", "", true);
            }

            sw.WriteLine("</table>");

            // The detail table needs at least one positive harvest day and full mode.
            if (count > 0 && !isSummary)
            {
                if (SFL.Harvest.mid_days != null)
                {
                    sw.WriteLine("<b>Min. weight for harvesting</b>");

                    sw.WriteLine("<table>");

                    // field description line
                    sw.Write("<tr><th>Days of harvest</th></th>");
                    for (int n = 0; n < SFL.NSF; n++)
                    {
                        sw.Write("<th>Class {0}</th>", (n + 1));
                    }

                    sw.WriteLine("</tr>");

                    // Add rows 
                    for (int i = 0; i < SFL.NHR; i++)
                    {
                        sw.Write("<tr>");

                        // Rows run over NHR rather than count, so each of the first NHR mid_days
                        // entries is listed, zeros included, and mid_days must have at least NHR
                        // entries.
                        sw.Write("<td>" + SFL.Harvest.mid_days[i].ToString() + "</td>");
                        for (int n = 0; n < SFL.NSF; n++)
                        {
                            // min_sizes is indexed by class first, then by harvest; any class or
                            // harvest beyond its bounds gets an empty cell, so with NSF = 3 and
                            // only two class arrays, the third column is blank.
                            if (n < SFL.Harvest.min_sizes.Length && i < SFL.Harvest.min_sizes[n].Length)
                            {
                                sw.Write("<td>" + SFL.Harvest.min_sizes[n][i].ToString() + "</td>");
                            }
                            else
                            {
                                sw.Write("<td>&nbsp;</td>");
                            }
                        }

                        sw.Write("</tr>");

                    }

                    sw.WriteLine("</table>");
                }

            }

            return sw.ToString();
        }

        /// <summary>
        /// Position (harvested kg)
        /// </summary>
        public static string ShellfishFarmPosition(Model model, bool isSeparated = true, bool isSummary = false)
        {
            ShellfishModule SFL = model.SFLModule;

            StringWriter sw = new StringWriter();

            // write HTML header
            WriteReportHeader(sw, "Shellfish Harvest Rates", isSeparated);

            // table head
            sw.WriteLine("<table>");

            // field description line
            sw.Write("<tr><th>L</th><th>I</th><th>J</th><th>Farm Growth</th>");
            for (int n = 0; n < SFL.NSF; n++)
                sw.Write("<th>EA {0}</th>", n + 1);
            sw.WriteLine("</tr>");
            // In summary mode only the header row is written, and the table is still closed below.
            if (!isSummary)
            {
                for (var i_sf = 0; i_sf < SFL.NSFCELLS; i_sf++)
                {
                    var shellfish = SFL.Cells[i_sf];

                    sw.Write("<tr>");
                    sw.Write("<td>{0}</td>", shellfish.address.L);
                    sw.Write("<td>{0}</td>", shellfish.address.I);
                    sw.Write("<td>{0}</td>", shellfish.address.J);
                    sw.Write("<td>{0}</td>", shellfish.zone);

                    // Initial individuals
                    if (shellfish.initial_conditions.individuals != null)
                    {
                        // Under the EA headers, the columns are filled from each cell's initial
                        // individuals, one per class up to NSF; a null array leaves the row with
                        // only location and zone.
                        for (int i = 0; i < SFL.NSF; i++)
                        {
                            sw.Write("<td>" + shellfish.initial_conditions.individuals[i].ToString() + "</td>");
                        }
                    }
                    sw.Write("</tr>");

                }
            }
            sw.WriteLine("</table>");

            return sw.ToString();
        }

        #region Zooplankton



        /// <summary>
        /// Zooplankton Classes Report
        /// </summary>
        /// <param name="model">EFDC Model</param>
        /// <param name="isSeparated">Seperated Generate</param>

        public static string ZooplanktonClasses(Model model, bool isSeparated = true)
        {
            var Zoop = model.WQModule.SubModules.Zoop;
            // The group count sets both the number of header columns and the number of value cells
            // in every row below.
            int nz = Zoop.Classes.Count;

            EntityRepository<ZooplanktonClass> classes = Zoop.Classes;

            // Build inputs table
            DataTable speciesTable = Zoop.SpeciesTable(classes);

            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Zooplankton Groups", isSeparated);

            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Zooplankton Groups", nz.ToString(), true);
            sw.WriteLine("</table>");
            sw.WriteLine("<table>");
            sw.Write("<tr>");
            sw.Write("<th>Parameter</th>");


            for (int j = 0; j < nz; j++)
            {
                // Headers are numbered from 1, so three classes give Groups 1 to Groups 3; class
                // names are not used.
                sw.Write("<th>" + $"Groups {j + 1}" + "</th>");
            }


            sw.WriteLine("</tr>");
            // The row count is 55 + NALGAE + 1, so with NALGAE = 3, rows 0 to 58 of speciesTable
            // are read; the table must have at least that many rows and nz + 1 columns.
            for (int i = 0; i < 55 + model.NALGAE + 1; i++)
            {
                sw.Write("<tr>");
                // Column 0 holds the parameter label, and columns 1 to nz hold the value for each
                // group in class order.
                sw.Write("<td>" + speciesTable.Rows[i][0].ToString() + "</td>");
                for (int j = 0; j < nz; j++)
                {

                    // When the cell value is null, ?. yields null, and the concatenation writes an
                    // empty cell instead of throwing.
                    sw.Write("<td>" + (speciesTable.Rows[i][j + 1])?.ToString() + "</td>");
                }
                sw.WriteLine("</tr>");
            }

            sw.WriteLine("</table>");

            return sw.ToString();

        }
        #endregion

        /// <summary>
        /// Builds the field-file section with ReportTable rather than a StringWriter, so its header
        /// and footer follow ReportTable's separated mode.
        /// </summary>
        public static class ExternalForcingReports
        {
            public static string TimeVaryingFieldsReport(Model model)
            {
                // The outer table uses the default separated mode, so it carries the full HTML
                // header, and reading Content adds the footer when ShowReportFooter is set.
                var treport = new ReportTable("Temporally and Spatially Varying Input Data (i.e. Field) Files");

                // Each field is reported with isSeperated false, so its text starts with a
                // category row holding the title and has no HTML header of its own; the int passed
                // with it is the field's on/off flag from the JSON input.
                string bathymetric_str = FieldReport(model.Topo, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric, "Bathymetry Field", false);

                string roughness_str = FieldReport(model.Roughness, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness, "Roughness Field", false);

                string pressure_str = FieldReport(model.Pressure, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure, "Atmospheric Pressure Field", false);

                string shading_str = FieldReport(model.AtmShading, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading, "Shading Field", false);

                string rainfall_str = FieldReport(model.Rainfall, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall, "Precipitation Field", false);

                string evap_str = FieldReport(model.Evaporation, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation, "Evaporation Field", false);

                string groundwater_str = FieldReport(model.Seepage, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater, "Groundwater Field", false);

                string vegetation_str = FieldReport(model.Vegetation, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation, "Vegetation Field", false);

                string wind_str = FieldReport(model.Wind, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind, "Wind Velocity Field", false);

                string windShelter_str = FieldReport(model.WindShelter, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter, "Wind Shelter Field", false);

                // Each fragment is wrapped in a two-column row with its own table, and the
                // insertion order is the display order.
                treport.InsertSubTable(bathymetric_str);
                treport.InsertSubTable(roughness_str);
                treport.InsertSubTable(pressure_str);
                treport.InsertSubTable(shading_str);
                treport.InsertSubTable(rainfall_str);
                treport.InsertSubTable(evap_str);
                treport.InsertSubTable(groundwater_str);
                treport.InsertSubTable(vegetation_str);
                treport.InsertSubTable(wind_str);
                treport.InsertSubTable(windShelter_str);
                return treport.Content;
            }
            /// <summary>
            /// Writes a status row, then, for a non-null field, its file type, time step and layer
            /// counts and its two option codes as text.
            /// </summary>
            public static string FieldReport(EfdcField field, int flag, string title, bool isSeperated = true)
            {

                var report = new ReportTable(title, isSeperated);

                // Any flag above zero reads as Enabled, and 0 or a negative flag reads as
                // Disabled; this row is written even when the field is null.
                report.WriteTableRow("Status", flag > 0 ? "Enabled" : "Disabled", true);

                // A null field yields only the title and status rows, and Content adds no footer
                // here because the table is not separated.
                if (field == null)
                    return report.Content;

                report.WriteTableRow("File", field.CurrentFileType.ToString(), false); ;
                report.WriteTableRow("Number of Time Steps", field.NT.ToString(), false);
                report.WriteTableRow("Number of Layers", field.NK.ToString(), false);
                // ITOPT 0 shows No Interpolation, and any other value shows Linear Interpolation.
                report.WriteTableRow("Interpolation Option", field.ITOPT == 0 ? "No Interpolation" : "Linear Interpolation", false);
                // IDIST 0 shows Flux, and any other value shows Speed.
                report.WriteTableRow("Cell Distribution", field.IDIST == 0 ? "Flux" : "Speed", false);

                return report.Content;
            }
        }
        /// <summary>
        /// This is the release string that ReportTable prints in its footer.
        /// </summary>
        public static string ProdRelease = "EEMS10.3.0";

    }
}
