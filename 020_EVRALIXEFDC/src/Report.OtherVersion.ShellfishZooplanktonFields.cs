/*
 * Builds HTML report fragments and per-step statistics for model results, the shellfish and
 * zooplankton modules, and spatially varying input fields. Most HTML methods write into a
 * StringWriter that starts with WriteReportHeader. The statistics reports and ShellfishFarmReports
 * end with WriteReportFooter when isSeparated is true, or with an <hr> rule so that fragments can
 * be joined into one page. The velocity and ADCP statistics fill a 3x3 array through UpdateStats.
 * Stat_Volume builds a 4x4 array per step for Stats_ModelByCell and Stats_ModelAvg and returns a
 * numeric table instead of HTML. The nested ExternalForcingReports class uses ReportTable to nest
 * one table per field inside a single page.
 */
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using NetTopologySuite.Index.HPRtree;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using static EVRALIX.Common.Globals;
using GridLib;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Fields;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        #region EFDC_Explorer Version Reports
        /// <summary>
        /// Release label printed in bold in the footer of each separated ReportTable.
        /// </summary>
        public static string ProdRelease = "EEMS10.3.0";

        #endregion

        #region Statistic and Spreadsheet Reports 
        /// <summary>
        /// Summarizes a three-component vector layer at one time; components 0, 1 and 2 of each
        /// record are reported as magnitude, east-west and north-south velocity. A layer with no
        /// records returns an empty string, so the later division by the record count never runs
        /// with zero.
        /// </summary>
        private static string Stats_VelocitiesLocation(Model model, double timeValue, EE_Vector2D lay, bool isSeparated = true)
        {
            if (lay.Values == null || lay.Values.Length == 0)
                return "";
            // Row r holds component r. Column 0 starts at zero and is divided by the record count
            // after the loop to give the reported average. Columns 1 and 2 start at
            // double.MaxValue and double.MinValue and are reported as min and max.
            double[,] stats = new double[3, 3];
            string format = "F3";
            for (int i = 0; i < 3; i++)
            {
                stats[i, 0] = 0;
                stats[i, 1] = double.MaxValue;
                stats[i, 2] = double.MinValue;
            }
            for (int i = 0; i < lay.Values.Length; i++)
            {
                UpdateStats(ref stats, 0, lay.Values[i][0]);
                UpdateStats(ref stats, 1, lay.Values[i][1]);
                UpdateStats(ref stats, 2, lay.Values[i][2]);

            }
            // Turns column 0 into the reported average; a column holding 6.0 after 4 records
            // reports 1.5.
            for (int i = 0; i < 3; i++) stats[i, 0] = stats[i, 0] / lay.Values.Length;
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Flow Velocity Statistics", isSeparated);

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><td colspan=2><b>" + model.RunTitle + "</b></td></tr>");
            // The displayed time is DateBase plus timeValue in days, so timeValue 1.5 prints the
            // base date shifted by 36 hours.
            WriteTableRow(sw, "Time", model.Timing.DateBase.AddDays(timeValue).ToString("yyyy-MM-dd  HH:mm"), true);
            WriteTableRow(sw, "# Records", lay.Values.Length.ToString("F0"), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "Magnitude, Min. (m/s)", stats[0, 1].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Max. (m/s)", stats[0, 2].ToString(format), true);
            // This is the only value row passed false, so the magnitude average is the only value
            // not shown in bold.
            WriteTableRow(sw, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(format), false);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(format), true);
            sw.WriteLine("</table>");

            // A separated report gets the closing footer; otherwise an <hr> rule divides it from
            // the next fragment joined after it.
            if (isSeparated) WriteReportFooter(sw);
            else sw.WriteLine("<hr>");

            return sw.ToString();
        }

        /// <summary>
        /// Aggregates the mean east and north velocities of the ensembles in every deployment
        /// object of the layer; objects of other types are ignored.
        /// </summary>
        public static string Stats_ADCP(ADCPLayer layer, bool isSeparated = true)
        {
            int cnt = 0;
            double[,] stats = new double[3, 3];
            string format = "F3";
            for (int i = 0; i < 3; i++)
            {
                stats[i, 0] = 0;
                stats[i, 1] = double.MaxValue;
                stats[i, 2] = double.MinValue;
            }
            foreach (var obj in layer.Objects)
            {
                if (obj is EVRALIX.Common.DataFormats.DeploymentData)
                {
                    EVRALIX.Common.DataFormats.DeploymentData deployment = obj as EVRALIX.Common.DataFormats.DeploymentData;
                    foreach (var ens in deployment.Ensembles)
                    {
                        // Ensembles without a position (X or Y is NaN) are left out of both the
                        // count and the statistics.
                        if ((!double.IsNaN(ens.X) && !double.IsNaN(ens.Y)))
                        {
                            cnt++;
                            // Speed from the east and north means; for example 3 and 4 m/s give 5
                            // m/s.
                            double mag = Math.Sqrt(ens.MeanEast * ens.MeanEast + ens.MeanNorth * ens.MeanNorth);
                            UpdateStats(ref stats, 0, mag);
                            UpdateStats(ref stats, 1, ens.MeanEast);
                            UpdateStats(ref stats, 2, ens.MeanNorth);
                        }
                    }
                }
            }
            // The divisor is cnt, the number of positioned ensembles, rather than a collection
            // length.
            for (int i = 0; i < 3; i++) stats[i, 0] = stats[i, 0] / cnt;
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "ADCP Statistics", isSeparated);

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><td colspan=2><b>" + layer.Name + "</b></td></tr>");
            WriteTableRow(sw, "# Records", cnt.ToString("F0"), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "Magnitude, Min. (m/s)", stats[0, 1].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Max. (m/s)", stats[0, 2].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(format), false);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>"); // Give it some spacing
            WriteTableRow(sw, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(format), true);
            sw.WriteLine("</table>");

            if (isSeparated) WriteReportFooter(sw);
            else sw.WriteLine("<hr>");

            return sw.ToString();
        }

        /// <summary>
        /// Builds a series over output steps start to end - 1. Row s holds s itself (relative to
        /// start), the total read from stats[3, 0] (optionally converted to mass) and the value
        /// read from stats[0, 2]. Returns null when lyr is not an EFDC_Layer.
        /// </summary>
        public static float[,] Stat_Volume(Model model, EE_Selection selection, int start, int end, object lyr, bool isMass, IODiagnostic m_diag = null)
        {
            if (!(lyr is EFDC_Layer))
                return null;
            EFDC_Layer layer = (lyr as EFDC_Layer);
            int cnt = end - start;
            double date;
            float[,] data = new float[cnt, 3];
            float[] values = null;

            double dz = 1;
            int layerOption = 0;
            float cellValue = 0;
            double totalVolume = 0;
            double numOfCell = 0;
            // Output times, indexed by the absolute step start + step.
            double[] times = model.Results.GetTimes(model.Results.OutputWS);
            float[] LPTVol = null;
            // Clears any escape request left from an earlier run, so the loop is not stopped
            // before it starts.
            EVRALIX.Common.Utilities.isEscape = false;
            int count = 0;

            // Progress display sized to the step count and updated once at the end of each step.
            if (m_diag != null) m_diag.Reset(cnt);

            for (int step = 0; step < cnt; step++)
            {
                // An escape ends the loop early; data keeps its allocated size, so rows for steps
                // never reached stay zero.
                if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
                {
                    cnt = step - 1;
                    break;
                }

                int index = step + start;

                // Water depth per cell for this step, indexed by zero-based cell index; cells
                // whose depth does not exceed model.HOFF are skipped below.
                float[] depths = model.Results.GetWaterDepth(times[index], index);
                dz = 1;
                cellValue = 0;
                values = null;
                EVRALIX.EFDC.Parameter.Parameter param = layer.Parameter;
                // Surface and particle layers are moved to this step's date through
                // ChangeViewOptions, which takes the layer by reference, before their Data is
                // read. Other layer types leave values null, so every cell reads as NaN and is
                // skipped.
                if (layer is EE_Surface || layer is LPTLayer)
                {
                    date = layer.Model.Results.Times[index];
                    EFDC_Layers.ChangeViewOptions(layer.ID, layer.Model, param.ID, date, index, ref layer);
                    if (layer is LPTLayer)
                    {
                        values = (layer as LPTLayer).Data;
                    }
                    else
                    {
                        values = (layer as EE_Surface).Data;
                        layerOption = (layer as EE_Surface).LayerOption;
                    }
                }

                // Particle-tracking parameters force layer option 0, so dz stays 1, and supply a
                // per-cell volume that is added into stats[0, 2].
                if (param.Group == Group.LPT)
                {
                    layerOption = 0;
                    LPTVol = ((EVRALIX.EFDC.Parameter.LagrangianParticleTracking)param).Volume;
                }

                // Rows 1 to 3 start with zero in columns 0 and 3 and extreme values in columns 1
                // and 2. Row 0 stays zero and serves as counters: this loop increments [0, 0] for
                // each wet cell with a value and adds particle volumes to [0, 2].
                double[,] stats = new double[4, 4];
                for (int i = 1; i < 4; i++)
                {
                    stats[i, 0] = 0;
                    stats[i, 1] = double.MaxValue;
                    stats[i, 2] = double.MinValue;
                    stats[i, 3] = 0;
                }

                List<Cell> cells = model.Grid.Cells;
                // A non-empty selection limits the statistics to the selected cells; otherwise
                // every grid cell is visited.
                if (selection != null && selection.Objects != null && selection.Objects.Count > 0)
                    cells = selection.Objects.Cast<GridLib.Cell>().ToList();

                int counter = 0;

                foreach (GridLib.Cell cell in cells)
                {
                    // Cell IDs are one-based, so ID 1 maps to index 0 in depths, values, LPTVol
                    // and Grid.Cells.
                    counter = cell.ID - 1;

                    if (depths[counter] > model.HOFF)
                    {
                        // With layer option 0 each cell gets dz 1; otherwise dz is the grid's DZCK
                        // value for that cell and layer option.
                        dz = (layerOption == 0 ? 1 : model.Grid.DZCK(counter, layerOption));
                        cellValue = (values == null ? float.NaN : values[counter]);

                        if (!float.IsNaN(cellValue))
                        {
                            stats[0, 0]++;
                            EVRALIX.EFDC.Report.Stats_ModelByCell(param, param.Group, model.Grid.Cells[counter], dz, depths[counter], cellValue, ref stats, out count);
                            if (LPTVol != null && !float.IsNaN(LPTVol[counter])) stats[0, 2] += LPTVol[counter];
                        }
                    }
                }

                // Receives the filled array and the count written by the most recent
                // Stats_ModelByCell call (zero if none has run yet). The totals are then read from
                // stats[3, 0] and stats[0, 2].
                EVRALIX.EFDC.Report.Stats_ModelAvg(param.Group, layerOption, values, ref stats, count);
                totalVolume = stats[3, 0];
                numOfCell = stats[0, 2];
                double cellVol = 2160;
                // The mass conversion multiplies by the stats[0, 2] value. Salinity also uses the
                // fixed 2160 factor and divides by 1000: a total of 2 with 10 gives 2 × 2160 /
                // 1000 × 10 = 43.2. Other parameters give 2 × 10 × 0.001 = 0.02.
                if (isMass)
                {
                    if (param.ID == Parameters.Salinity)
                    {
                        totalVolume = totalVolume * cellVol / 1000 * numOfCell;
                    }
                    else
                    {
                        totalVolume = totalVolume * numOfCell * 1E-3;   // g to kg
                    }
                }
                // Column 0 stores the step relative to start, not the absolute output index.
                data[step, 0] = step;
                data[step, 1] = (float)totalVolume;
                data[step, 2] = (float)numOfCell;

                if (m_diag != null) m_diag.UpdateText(cnt, step, -1, -1, true);
            }
            return data;
        }

        #endregion // Statistic and Spreadsheet Reports

        #region Shellfish Farm Reports

        /// <summary>
        /// Puts the headline values of the model, species, farm and harvest sections in one table,
        /// closed by a footer or an &lt;hr&gt; rule.
        /// </summary>
        public static string ShellfishFarmReports(Model model, bool isSeparated = true)
        {
            var sw = new System.IO.StringWriter();
            var sf = model.SFLModule;
            WriteReportHeader(sw, "ShellfishFarm", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Model Settings");
            // An ISHFWQ above zero reads as interaction enabled; zero or a negative value reads as
            // disabled.
            WriteTableRow(sw, "Interact with Water Quality Module", sf.ISHFWQ > 0 ? "Yes" : "No", true);
            WriteTableRow(sw, "Base Temperature (deg. C)", sf.TempB.ToString(), true);

            WriteTableCategoryRow(sw, "Shellfish Species");
            WriteTableRow(sw, "Number of Shellfish Species", sf.Classes.Count.ToString(), true);

            WriteTableCategoryRow(sw, "Farm Settings");
            WriteTableRow(sw, "Number of Shellfish Cells", sf.NSFCELLS.ToString(), true);
            WriteTableRow(sw, "Number of Farming Zones", sf.NsfZones.ToString(), true);

            WriteTableCategoryRow(sw, "Harvest Times");
            // Only positive harvest days are counted, so mid_days {10, 0, 45} reports 2 harvests;
            // a null array reports No Harvest.
            int cnt = (sf.Harvest.mid_days != null) ? sf.Harvest.mid_days.Count(val => val > 0) : 0;
            if (cnt > 0)
            {
                WriteTableRow(sw, "Number of Harvests", cnt.ToString(), true);
            }
            else
            {
                WriteTableRow(sw, "No Harvest", "", true);
            }
            sw.WriteLine("</table>");

            if (isSeparated) WriteReportFooter(sw);
            else sw.WriteLine("<hr>");

            return sw.ToString();
        }

        public static string ShellfishFarmModelSetting(Model model, bool isSeparated = true)
        {
            var sf = model.SFLModule;
            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Model Settings", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Interact with Water Quality Module", sf.ISHFWQ > 0 ? "Yes" : "No", true);
            WriteTableRow(sw, "Base Temperature (deg. C)", sf.TempB.ToString(), true);
            sw.WriteLine("</table>");
            return sw.ToString();
        }

        /// <summary>
        /// Writes species parameters as a grid with one row per parameter. Column 0 of SpeciesTable
        /// holds the parameter name and column j + 1 holds species j. With isSummary set, only the
        /// species count is written.
        /// </summary>
        public static string ShellfishFarmSpecies(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var sf = model.SFLModule;
            int numberOfSF = sf.Classes.Count;
            var species = sf.Classes;
            var sp_all = sf.SpeciesTable(species);

            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Shellfish Species", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Shellfish Species", numberOfSF.ToString(), true);
            sw.WriteLine("</table>");

            if (!isSummary)
            {
                sw.WriteLine("<table>");
                sw.Write("<tr>");
                sw.Write("<th>Parameter</th>");
                for (int j = 0; j < numberOfSF; j++)
                    sw.Write("<th>" + String.Format("Species {0}", j + 1) + "</th>");
                sw.WriteLine("</tr>");
                // Exactly the first 53 rows are printed, so SpeciesTable must supply at least that
                // many. A null cell prints as empty through the ?. operator.
                for (int i = 0; i < 53; i++)
                {
                    sw.Write("<tr>");
                    sw.Write("<td>" + sp_all.Rows[i][0].ToString() + "</td>");
                    for (int j = 0; j < numberOfSF; j++)
                        sw.Write("<td>" + sp_all.Rows[i][j + 1]?.ToString() + "</td>");
                    sw.WriteLine("</tr>");
                }
                sw.WriteLine("</table>");
            }

            return sw.ToString();
        }

        /// <summary>
        /// Unless isSummary is set and when Zones is not null, adds one row per non-null zone:
        /// name, type, installed depth and one death rate per species up to sf.NSF.
        /// </summary>
        public static string ShellfishFarmSettings(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var sf = model.SFLModule;
            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Farm Settings", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Shellfish Cells", sf.NSFCELLS.ToString(), true);
            WriteTableRow(sw, "Number of Farming Zones", sf.NsfZones.ToString(), true);
            sw.WriteLine("</table>");

            if (!isSummary)
            {
                var zones = sf.Zones;
                if (zones != null)
                {
                    sw.WriteLine("<b>Shellfish Farming Zones</b>");
                    sw.WriteLine("<table>");
                    sw.Write("<tr><th>Name</th><th>Type</th><th>Depth (m)</th>");
                    // Header and row cells both run to sf.NSF, so each zone's death_rate must hold
                    // at least NSF entries.
                    for (int i = 0; i < sf.NSF; i++) sw.Write("<th>KDEATH {0}</th>", i + 1);
                    sw.WriteLine("</tr>");
                    for (int i = 0; i < zones.Count; i++)
                    {
                        if (zones[i] == null) continue;
                        sw.Write("<tr>");
                        sw.Write("<td>" + zones[i].Name.ToString() + "</td>");
                        sw.Write("<td>" + zones[i].Type.ToString() + "</td>");
                        sw.Write("<td>" + zones[i].installed_depth.ToString() + "</td>");
                        for (int j = 0; j < sf.NSF; j++)
                            sw.Write("<td>" + zones[i].death_rate[j].ToString() + "</td>");
                        sw.Write("</tr>");
                    }
                    sw.WriteLine("</table>");
                }
            }

            return sw.ToString();
        }

        /// <summary>
        /// Lists initial individuals for each shellfish cell. The table is written only when Zones
        /// is not null, even though its rows come from sf.Cells.
        /// </summary>
        public static string ShellfishFarmIC(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var sf = model.SFLModule;
            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Initial Conditions", isSeparated);

            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Shellfish Cells", sf.NSFCELLS.ToString(), true);
            sw.WriteLine("</table>");

            if (!isSummary)
            {
                var zones = sf.Zones;
                if (zones != null)
                {
                    sw.WriteLine("<b>Initial Individuals</b>");
                    sw.WriteLine("<table>");
                    sw.Write("<tr><th>L</th><th>I</th><th>J</th><th>Zone</th>");
                    for (int j = 0; j < sf.Classes.Count; j++) sw.Write("<th>IC #" + sf.Classes[j].Name + "</th>");
                    sw.WriteLine("</tr>");
                    for (int i = 0; i < sf.NSFCELLS; i++)
                    {
                        sw.Write("<tr>");
                        ShellfishCell cell = sf.Cells[i];
                        int Lval = cell.address.L;
                        sw.Write("<td>" + Lval.ToString() + "</td>");
                        Cell gcell = model.Grid.Cell(Lval - 1);
                        if (gcell != null)
                        {
                            sw.Write("<td>" + gcell.Col.ToString() + "</td>");
                            sw.Write("<td>" + gcell.Row.ToString() + "</td>");
                        }
                        sw.Write("<td>" + cell.zone.ToString() + "</td>");
                        // A cell without an individuals array ends its row after the zone column.
                        if (cell.initial_conditions.individuals != null)
                            for (int j = 0; j < sf.Classes.Count; j++)
                                sw.Write("<td>" + cell.initial_conditions.individuals[j].ToString() + "</td>");
                        sw.Write("</tr>");
                    }

                    sw.WriteLine("</table>");
                }
            }
            return sw.ToString();
        }

        /// <summary>
        /// Reports the harvest count. In a full report it adds one row per harvest slot up to
        /// sf.NHR, giving the day and a minimum size per class.
        /// </summary>
        public static string ShellfishFarmHarvesting(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var sf = model.SFLModule;
            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Harvest Times", isSeparated);
            sw.WriteLine("<table>");
            int cnt = (sf.Harvest.mid_days != null) ? sf.Harvest.mid_days.Count(val => val > 0) : 0;
            if (cnt > 0)
            {
                WriteTableRow(sw, "Number of Harvests", cnt.ToString(), true);
            }
            else
            {
                WriteTableRow(sw, "No Harvest", "", true);
            }
            sw.WriteLine("</table>");

            // The detail table needs at least one positive harvest day, a full (not summary)
            // report and a non-null mid_days.
            if (cnt > 0 && !isSummary && sf.Harvest.mid_days != null)
            {
                sw.WriteLine("<b>Min. weight for harvesting</b>"); // Min. weight for harvesting
                sw.WriteLine("<table>");
                sw.Write("<tr><th>Days of harvest</th></th>");
                for (int i = 0; i < sf.NSF; i++) sw.Write("<th>Class {0}</th>", i + 1);
                sw.WriteLine("</tr>");
                // Rows run to NHR rather than to the positive-day count, so days of zero also
                // appear as rows.
                for (int i = 0; i < sf.NHR; i++)
                {
                    sw.Write("<tr>");
                    sw.Write("<td>" + sf.Harvest.mid_days[i].ToString() + "</td>");
                    for (int k = 0; k < sf.NSF; k++)
                    {
                        // min_sizes is indexed [class][harvest]; a missing or shorter class array
                        // yields a blank cell instead of an index error.
                        if (k < sf.Harvest.min_sizes.Length && i < sf.Harvest.min_sizes[k].Length)
                        {

                            sw.Write("<td>" + sf.Harvest.min_sizes[k][i].ToString() + "</td>");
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

            return sw.ToString();
        }

        public static string ShellfishFarmPosition(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var sf = model.SFLModule;
            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Shellfish Harvest Rates", isSeparated);
            sw.WriteLine("<table>");
            sw.Write("<tr><th>L</th><th>I</th><th>J</th><th>Farm Growth</th>");
            for (int j = 0; j < sf.NSF; j++) sw.Write("<th>EA {0}</th>", j + 1);
            sw.WriteLine("</tr>");

            if (!isSummary)
            {
                for (int i = 0; i < sf.NSFCELLS; i++)
                {
                    ShellfishCell cell = sf.Cells[i];
                    sw.Write("<tr>");
                    sw.Write("<td>{0}</td>", cell.address.L);
                    sw.Write("<td>{0}</td>", cell.address.I);
                    sw.Write("<td>{0}</td>", cell.address.J);
                    sw.Write("<td>{0}</td>", cell.zone);
                    if (cell.initial_conditions.individuals != null)
                        for (int j = 0; j < sf.NSF; j++)
                            sw.Write("<td>" + cell.initial_conditions.individuals[j].ToString() + "</td>");
                    sw.Write("</tr>");
                }
            }

            sw.WriteLine("</table>");

            return sw.ToString();
        }

        #endregion // Shellfish Farm Reports

        #region Zooplankton Reports

        /// <summary>
        /// Writes zooplankton group parameters as a grid laid out like ShellfishFarmSpecies, with
        /// group j in column j + 1 of SpeciesTable and no summary mode.
        /// </summary>
        public static string ZooplanktonClasses(Model model, bool isSeparated = true)
        {
            var zoop = model.ZoopModule;
            int numberOfZP = zoop.Classes.Count;
            var classes = zoop.Classes;
            var sp_all = zoop.SpeciesTable(classes);

            var sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Zooplankton Groups", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Zooplankton Groups", numberOfZP.ToString(), true);
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            sw.Write("<tr>");
            sw.Write("<th>Parameter</th>");
            for (int j = 0; j < numberOfZP; j++)
                sw.Write("<th>" + String.Format("Groups {0}", j + 1) + "</th>");
            sw.WriteLine("</tr>");
            // The row count grows with the algae count: 55 + NALGAE + 1, so NALGAE 3 prints 59
            // rows.
            for (int i = 0; i < 55 + model.NALGAE + 1; i++)
            {
                sw.Write("<tr>");
                sw.Write("<td>" + sp_all.Rows[i][0].ToString() + "</td>");
                for (int j = 0; j < numberOfZP; j++)
                    sw.Write("<td>" + sp_all.Rows[i][j + 1]?.ToString() + "</td>");
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</table>");

            return sw.ToString();
        }

        #endregion // Zooplankton Reports

        /// <summary>
        /// Input-field status pages built with ReportTable rather than direct StringWriter calls.
        /// </summary>
        public static class ExternalForcingReports
        {
            #region Field Reports

            /// <summary>
            /// Each field is rendered as a non-separated table (a category row plus its rows, with
            /// no page wrapper) and nested as a sub-table, so the page gets one header and at most
            /// one footer.
            /// </summary>
            public static string TimeVaryingFieldsReport(Model model)
            {
                var rpt = new ReportTable("Temporally and Spatially Varying Input Data (i.e. Field) Files", true);
                string bathymetry = FieldReport(model.Topo, model.TopoFlag, "Bathymetry Field", false);
                string roughness = FieldReport(model.Roughness, model.RoughnessFlag, "Roughness Field", false);
                string pressure = FieldReport(model.Pressure, model.PressureFlag, "Atmospheric Pressure Field", false);
                string shading = FieldReport(model.AtmShading, model.AtmShadingFlag, "Shading Field", false);
                string rainfall = FieldReport(model.Rainfall, model.RainfallFlag, "Precipitation Field", false);
                string evaporation = FieldReport(model.Evaporation, model.EvaporationFlag, "Evaporation Field", false);
                string seepage = FieldReport(model.Seepage, model.SeepageFlag, "Groundwater Field", false);
                string vegetation = FieldReport(model.Vegetation, model.VegetationFlag, "Vegetation Field", false);
                string wind = FieldReport(model.Wind, model.WindFlag, "Wind Velocity Field", false);
                string windShelter = FieldReport(model.WindShelter, model.WindShelterFlag, "Wind Shelter Field", false);

                rpt.InsertSubTable(bathymetry);
                rpt.InsertSubTable(roughness);
                rpt.InsertSubTable(pressure);
                rpt.InsertSubTable(shading);
                rpt.InsertSubTable(rainfall);
                rpt.InsertSubTable(evaporation);
                rpt.InsertSubTable(seepage);
                rpt.InsertSubTable(vegetation);
                rpt.InsertSubTable(wind);
                rpt.InsertSubTable(windShelter);

                return rpt.Content;
            }

            /// <summary>
            /// Always reports Enabled when flag is above zero and Disabled otherwise. A null field
            /// stops there; otherwise the file type description, time-step and layer counts and two
            /// option codes follow.
            /// </summary>
            public static string FieldReport(Fields.EfdcField field, int flag, string title, bool isSeperated = true)
            {
                var rpt = new ReportTable(title, isSeperated);

                rpt.WriteTableRow("Status", (flag > 0) ? "Enabled" : "Disabled", true);

                if (field == null)
                {
                    return rpt.Content;
                }

                rpt.WriteTableRow("File", EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription(field.CurrentFileType), false);
                rpt.WriteTableRow("Number of Time Steps", field.NT.ToString(), false);
                rpt.WriteTableRow("Number of Layers", field.NK.ToString(), false);
                // ITOPT 0 means no interpolation and any other value means linear. IDIST 0 means
                // flux and any other value means speed.
                rpt.WriteTableRow("Interpolation Option", (field.ITOPT == 0) ? "No Interpolation" : "Linear Interpolation", false);
                rpt.WriteTableRow("Cell Distribution", (field.IDIST == 0) ? "Flux" : "Speed", false);

                return rpt.Content;
            }

            #endregion // Field Reports
        } // ExternalForcingReports

    }
}
