/*
 * Builds HTML report fragments and one numeric time series from model results: grid and parameter
 * statistics for a field layer, velocity statistics from model output, from stored location
 * vectors or from ADCP ensembles, a per-time-step wet-cell series, and shellfish module summaries.
 * The statistic methods fill small tables of running values, minimums and maximums through shared
 * helpers such as UpdateStats, Stats_ModelByCell and Stats_ModelAvg. They then write rows into a
 * StringWriter, and most reports sit between WriteReportHeader and either WriteReportFooter or an
 * hr line. Cells come from the whole grid unless a non-empty selection is given, and cell IDs are
 * treated as one-based wherever they index result arrays.
 */
using EVRALIX.Common;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        #region Model Statistics
        /// <summary>
        /// Returns an HTML table of cell-size and parameter statistics at one output time, or an
        /// empty string when no water depth exists for that time. Two tables are filled: stats
        /// covers every listed cell, and statsOnlyWet covers cells deeper than model.HOFF with a
        /// numeric value, but only when the averaging mode is 2.
        /// </summary>
        private static string Stats_Model(Model model, EE_Selection selection, int timeIdx, double timeValue,
                                            object layer, bool isSeparated = true)
        {
            // English-unit models report area in acres and cell sizes in feet; other models use
            // square kilometres and metres.
            UnitArea uA; UnitLength uL; UnitLength uDX;
            int mode = 0;

            if (model.Units == UnitSystem.English)
            {
                uA = new UnitAreaAcre();
                uL = new UnitLengthMile();
                uDX = new UnitLengthFoot();
            }
            else
            {
                uA = new UnitAreaSqKilometer();
                uL = new UnitLengthMeter();
                uDX = new UnitLengthMeter();
            }

            float[] wd = model.Results.GetWaterDepth(timeValue, timeIdx);
            if (wd == null) return "";
            double layerFraction = 1;
            float cellValue = 0.0f;
            int layerOption = 0;
            float[] data = null;

            // Explicit cast, so a layer that is not an IFieldLayer throws InvalidCastException
            // here.
            IFieldLayer lay = (IFieldLayer)layer;
            Parameter.Parameter p = lay.Parameter;
            var group = p.Group;
            float[] cellVolumes = null;

            // Scalar layers supply both values and a layer option, while drifter layers supply
            // values only, so layerOption stays 0 for them. Any other layer leaves data null, and
            // every cell value becomes NaN.
            if (layer is IScalarFieldLayer lyr1)
            {
                data = lyr1.Data;
                layerOption = lyr1.LayerOption;
            }
            else if (layer is IDrifterFieldLayer lyr2) data = lyr2.Data;
            // Oil spill layers always use layer option 0. They take per-cell volumes from the
            // drifter layer when it is one, otherwise from the Volume array of an OilParams
            // parameter. Any other parameter leaves cellVolumes null.
            if (p.Group == Common.Enums.Group.OilSpill)
            {
                layerOption = 0;
                if (layer is IDrifterFieldLayer lyr3) cellVolumes = lyr3.CellVolumes;
                else cellVolumes = (p as OilParams)?.Volume;
            }

            //count, min, max, avg, abs avg, ...
            double[,] stats = new double[4, 4],
                      statsOnlyWet = new double[4, 4];//two sets of Stats. The first one contains all the cells. The second one only includes wet cells.
                                                      // this only counts if requested 
            for (int n = 1; n < 4; n++)
            {
                // Row 0 is not set here and starts at zero from the allocation; the report reads
                // its columns 0, 1 and 2 as count, area and volume. Rows 1 to 3 (DX, DY, parameter
                // value) start with 0 in column 0, double.MaxValue as minimum and double.MinValue
                // as maximum, so the first value replaces both limits.
                stats[n, 0] = 0.0f;
                stats[n, 1] = double.MaxValue;
                stats[n, 2] = double.MinValue;
                stats[n, 3] = 0;

                statsOnlyWet[n, 0] = 0.0f;
                statsOnlyWet[n, 1] = double.MaxValue;
                statsOnlyWet[n, 2] = double.MinValue;
                statsOnlyWet[n, 3] = 0;
            }

            // A non-empty selection replaces the full grid list. Every selected object must be a
            // Cell, or Cast throws when the list is built.
            List<Cell> cells = model.Grid.Cells;
            if (selection != null && selection.Objects != null && selection.Objects.Count > 0)
                cells = selection.Objects.Cast<Cell>().ToList();

            int n1 = 0;
            bool anyCellsWet = false;
            // The sediment-bed flag is passed to LayerFraction for every cell.
            bool idAtBotomLayer = VerticalMode.DomainFor(p) == VerticalDomain.SedimentBed;
            // The averaging mode steers how Stats_ModelByCell accumulates. It also decides whether
            // the wet-only table is filled at all, which happens only in mode 2.
            mode = AveragingMode(group, p.Name, layerOption);

            foreach (Cell c in cells)
            {
                // Cell IDs are one-based while wd, data and Grid.Cells are zero-based, so ID 1
                // maps to index 0.
                n1 = c.ID - 1;
                layerFraction = LayerFraction(model.Grid, n1, layerOption, idAtBotomLayer);
                cellValue = (data == null) ? float.NaN : data[n1];

                // Every listed cell counts toward the all-cells total, whether it is dry or holds
                // NaN.
                stats[0, 0]++;
                Stats_ModelByCell(group, mode, model.Grid.Cells[n1], layerFraction, wd[n1], cellValue, ref stats);

                if (mode == 2)//average
                {
                    // A cell joins the wet table only when its depth is strictly greater than HOFF
                    // and its value is a number. With HOFF 0.05, a cell of depth exactly 0.05 is
                    // left out.
                    if (wd[n1] > model.HOFF && !float.IsNaN(cellValue))
                    {
                        anyCellsWet = true;
                        statsOnlyWet[0, 0]++;
                        Stats_ModelByCell(group, mode, model.Grid.Cells[n1], layerFraction, wd[n1], cellValue, ref statsOnlyWet);

                        // Oil cell volumes are added to the wet volume column on top of whatever
                        // Stats_ModelByCell puts there, and NaN volumes are skipped.
                        if (cellVolumes != null && !float.IsNaN(cellVolumes[n1]))
                            statsOnlyWet[0, 2] += cellVolumes[n1];
                    }
                }
            }

            // Stats_ModelAvg runs once, after all cells are accumulated. It handles the all-cells
            // table and, in mode 2, the wet table.
            Stats_ModelAvg(group, layerOption, data, ref stats, mode, false);
            if (mode == 2) Stats_ModelAvg(group, layerOption, data, ref statsOnlyWet, mode, false);

            // When nothing was wet or the mode is not 2, statsOnlyWet is pointed at the same array
            // as stats, so the wet-cells section repeats the all-cells figures.
            if (!anyCellsWet || mode != 2)
                statsOnlyWet = stats;

            //set string output with correct formatting
            string format = "G6";
            // G6 gives up to six significant digits, for example 1234.5678 prints as 1234.57.
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "General Statistics - " + lay.Name, isSeparated);

            sw.WriteLine("<table>");

            sw.WriteLine("<tr><td colspan=\"2\"><b>" + model.RunTitle + "</b></td></tr>");
            // timeValue counts days after the run's base date, so 1.5 prints as the base date plus
            // one day and twelve hours.
            WriteTableRow(sw, "Time", (model.JsonInputData.RunControl.Timing.BaseDate.AddDays(timeValue)).ToString("yyyy-MM-dd  HH:mm"), true);

            sw.WriteLine("<tr><td colspan=\"2\"><b>Active/Selected Wet Cells</b></td></tr>");
            WriteTableRow(sw, "Number of Cells", statsOnlyWet[0, 0].ToString("F0"), true);
            // Area is converted from base units to the display unit, while the volume row is
            // written as stored, with no conversion.
            WriteTableRow(sw, "Total Area (" + uA.Abbr + ")", uA.FromBase(statsOnlyWet[0, 1]).ToString(format), true);
            WriteTableRow(sw, "Total Volume (10⁶m³)", statsOnlyWet[0, 2].ToString(format), true);

            WriteTableRow(sw, "Avg. DX (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[1, 0]).ToString(format), true);
            WriteTableRow(sw, "Min. DX (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[1, 1]).ToString(format), true);
            WriteTableRow(sw, "Max. DX (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[1, 2]).ToString(format), true);
            WriteTableRow(sw, "Avg. DY (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[2, 0]).ToString(format), true);
            WriteTableRow(sw, "Min. DY (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[2, 1]).ToString(format), true);
            WriteTableRow(sw, "Max. DY (" + uDX.Abbr + ")", uDX.FromBase(statsOnlyWet[2, 2]).ToString(format), true);

            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            // Non-oil parameters show average, absolute average (column 3), minimum and maximum
            // without unit conversion. Oil spills show only column 0 of row 3, converted through
            // the parameter's display units.
            if (p.Group != Common.Enums.Group.OilSpill)
            {
                sw.WriteLine("<tr><td colspan=\"2\"><b>{0} in Active Cells</b></td></tr>", p.NameWithUnits());
                WriteTableRow(sw, "Average", statsOnlyWet[3, 0].ToString(format), true);
                WriteTableRow(sw, "Absolute Average", statsOnlyWet[3, 3].ToString(format), true);
                WriteTableRow(sw, "Minimum", statsOnlyWet[3, 1].ToString(format), true);
                WriteTableRow(sw, "Maximum", statsOnlyWet[3, 2].ToString(format), true);
            }
            else
            {
                sw.WriteLine("<tr><td colspan=\"2\"><b>{0} in Active Cells: {1}</b></td></tr>",
                                p.NameWithUnits(), p.DisplayUnits.FromBase(statsOnlyWet[3, 0]).ToString(format));
            }

            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
            sw.WriteLine("<tr><td colspan=\"2\"><b>Valid Grid Cells in Model Domain</b></td></tr>");
            // This block always reads stats, so it covers every listed cell whether wet or not.
            WriteTableRow(sw, "Number of Cells", stats[0, 0].ToString("F0"), true);
            WriteTableRow(sw, "Avg. DX (" + uDX.Abbr + ")", uDX.FromBase(stats[1, 0]).ToString(format), true);
            WriteTableRow(sw, "Min. DX (" + uDX.Abbr + ")", uDX.FromBase(stats[1, 1]).ToString(format), true);
            WriteTableRow(sw, "Max. DX (" + uDX.Abbr + ")", uDX.FromBase(stats[1, 2]).ToString(format), true);
            WriteTableRow(sw, "Avg. DY (" + uDX.Abbr + ")", uDX.FromBase(stats[2, 0]).ToString(format), true);
            WriteTableRow(sw, "Min. DY (" + uDX.Abbr + ")", uDX.FromBase(stats[2, 1]).ToString(format), true);
            WriteTableRow(sw, "Max. DY (" + uDX.Abbr + ")", uDX.FromBase(stats[2, 2]).ToString(format), true);

            sw.WriteLine("</table>");

            // A separated report is closed with the footer; an embedded one ends with a horizontal
            // rule so several reports can follow one another.
            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }

        #endregion

        #region Velocity Statistics

        private static void Stats_VelocitiesByCell(Cell cell, double dzck, float depth, float Vx, float Vy, ref double[,] stats)
        {
            if (float.IsNaN(Vx) || float.IsNaN(Vy)) return;

            // Example: Vx 3 and Vy 4 give magnitude 5.
            double Mag = Math.Sqrt(Vx * Vx + Vy * Vy);
            UpdateStats(ref stats, 0, Mag);

            UpdateStats(ref stats, 1, Vx);
            UpdateStats(ref stats, 2, Vy);

            float I = 0.0f, J = 0.0f;

            if (Math.Abs(cell.CUE) > 1e-24)
            {
                J = -(-Vy * cell.CUE + Vx * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);
                I = (Vx - J * cell.CVE) / cell.CUE;
            }
            else
            {
                J = -(-Vy * cell.CUE + Vx * cell.CUN) / (-cell.CVE * cell.CUN + cell.CVN * cell.CUE);
                I = 0;
            }
            UpdateStats(ref stats, 3, I);
            UpdateStats(ref stats, 4, J);
        }

        /// <summary>
        /// Returns HTML velocity statistics for one output time, or an empty string when velocity
        /// output is not ready or no field is read. Layers with VelMapOpt 2 are handed to
        /// Stats_VelocitiesLocation instead. The velocity file is opened, read and closed within
        /// this call, and the requested time index is replaced by the one the file resolves for
        /// timeValue.
        /// </summary>
        private static string Stats_Velocities(Model model, EE_Selection selection, int timeIdx, double timeValue,
                                                object layer, bool isSeparated = true)
        {
            if (!model.Results.IsOutputVelReady) return "";

            IVectorFieldLayer lay = (IVectorFieldLayer)layer;
            if (lay.VelMapOpt == 2) return Stats_VelocitiesLocation(model, timeValue, lay, isSeparated);

            int layerOption = lay.LayerOption;
            var level = lay.Level;
            float[] wd = model.Results.GetWaterDepth(timeValue, timeIdx);
            float[] bottomELev = model.Results.GetBottomElevation(timeValue, timeIdx);
            var velocity = model.Results.OutputVel;
            // The file is closed right after the read, so the aggregation below works only on the
            // in-memory field.
            velocity.Open(false);
            timeIdx = velocity.GetTimeIdx(timeValue, timeIdx);
            var vel = velocity.GetVelocityField(model.Grid, timeIdx);
            velocity.Close();

            if (vel == null) return "";

            // The aggregated field holds x components in data[0] and y components in data[1],
            // indexed by zero-based cell number.
            float[][] data = VerticalAggregation.WaterColumnAggregationField(model, layerOption, vel, wd, bottomELev, level);
            double layerFraction = 1;
            float x = 0;
            float y = 0;
            int n1 = 0;

            //M,X,Y stats
            double[,] stats = new double[5, 3];//i,j,and magnitude stats. the row counts [0] , mins [1] , maxs [2]
            for (int n = 0; n < 5; n++)
            {
                stats[n, 0] = 0.0f;
                stats[n, 1] = double.MaxValue;
                stats[n, 2] = double.MinValue;
            }

            List<Cell> cells = model.Grid.Cells;
            if (selection != null && selection.Objects != null && selection.Objects.Count > 0)
                cells = selection.Objects.Cast<Cell>().ToList();

            int cellNumber = 0, nonNullNumber = 0;
            foreach (Cell c in cells)
            {
                cellNumber = c.ID - 1;
                layerFraction = LayerFraction(model.Grid, cellNumber, n1);
                x = data[0][cellNumber];
                y = data[1][cellNumber];
                // nonNullNumber counts exactly the pairs that Stats_VelocitiesByCell accepts, so
                // it matches what was accumulated. If every pair is NaN it stays 0, each average
                // becomes 0/0 (NaN in double arithmetic), and the minimum and maximum columns keep
                // their starting limits.
                if (!float.IsNaN(x) && !float.IsNaN(y)) nonNullNumber++;

                Stats_VelocitiesByCell(model.Grid.Cells[cellNumber], layerFraction, n1 * wd[cellNumber],
                                        x, y, ref stats);
            }
            // Adjust Velocities Avg Stats
            for (int n = 0; n < 5; n++)
                stats[n, 0] = stats[n, 0] / nonNullNumber;

            //set string output with correct formatting
            string format = ("F3");
            // F3 prints three decimals, so 0.12345 m/s appears as 0.123.
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Flow Velocity Statistics", isSeparated);

            sw.WriteLine("<table>");

            sw.WriteLine("<tr><td colspan=2><b>" + model.RunTitle + "</b></td></tr>");
            WriteTableRow(sw, "Time", (model.JsonInputData.RunControl.Timing.BaseDate.AddDays(timeValue)).ToString("yyyy-MM-dd  HH:mm"), true);
            // The record count is the number of cells with both components present, not the number
            // of listed cells.
            WriteTableRow(sw, "# Records", nonNullNumber.ToString("F0"), true);

            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "Magnitude, Min. (m/s)", stats[0, 1].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Max. (m/s)", stats[0, 2].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(format), false);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
            WriteTableRow(sw, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "I Velocity, Min. (m/s)", stats[3, 1].ToString(format), true);
            WriteTableRow(sw, "I Velocity, Max. (m/s)", stats[3, 2].ToString(format), true);
            WriteTableRow(sw, "I Velocity, Avg. (m/s)", stats[3, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
            WriteTableRow(sw, "J Velocity, Min. (m/s)", stats[4, 1].ToString(format), true);
            WriteTableRow(sw, "J Velocity, Max. (m/s)", stats[4, 2].ToString(format), true);
            WriteTableRow(sw, "J Velocity, Avg. (m/s)", stats[4, 0].ToString(format), true);

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }

        /// <summary>
        /// Summarises per-location vectors already stored on the layer rather than reading model
        /// output. Each Values entry supplies magnitude, E/W and N/S in positions 0, 1 and 2. A
        /// null or empty array returns an empty string, which also keeps the later division by
        /// Length away from zero.
        /// </summary>
        private static string Stats_VelocitiesLocation(Model model, double timeValue, IVectorFieldLayer lay, bool isSeparated = true)
        {
            if (lay.Values == null || lay.Values.Length == 0) return "";

            //M,X,Y stats
            double[,] stats = new double[3, 3];//i,j,and magnitude stats. the row counts [0] , mins [1] , maxs [2]
            for (int n = 0; n < 3; n++)
            {
                stats[n, 0] = 0.0;
                stats[n, 1] = double.MaxValue;
                stats[n, 2] = double.MinValue;
            }

            // No NaN check is made in this loop; every entry is passed to UpdateStats as it is.
            for (int n = 0; n < lay.Values.Length; n++)
            {
                UpdateStats(ref stats, 0, lay.Values[n][0]);
                UpdateStats(ref stats, 1, lay.Values[n][1]);
                UpdateStats(ref stats, 2, lay.Values[n][2]);
            }


            // Adjust Velocities Avg Stats
            for (int n = 0; n < 3; n++)
                stats[n, 0] = stats[n, 0] / lay.Values.Length;

            //set string output with correct formatting
            string format = ("F3");
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Flow Velocity Statistics", isSeparated);

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><td colspan=2><b>" + model.RunTitle + "</b></td></tr>");
            WriteTableRow(sw, "Time", (model.JsonInputData.RunControl.Timing.BaseDate.AddDays(timeValue)).ToString("yyyy-MM-dd  HH:mm"), true);
            // The record count is every entry of Values.
            WriteTableRow(sw, "# Records", lay.Values.Length.ToString("F0"), true);

            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "Magnitude, Min. (m/s)", stats[0, 1].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Max. (m/s)", stats[0, 2].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(format), false);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
            WriteTableRow(sw, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(format), true);

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }

        /// <summary>
        /// Returns HTML speed statistics for ADCP data. Each ensemble of every DeploymentData
        /// object in the layer contributes its mean east and north velocity and their magnitude,
        /// and objects of other types are ignored. There is no time row because all ensembles are
        /// pooled together.
        /// </summary>
        public static string Stats_ADCP(ADCPLayer layer, bool isSeparated = true)
        {
            int n = 0;
            float u = 0f;
            float v = 0f;

            //M,X,Y stats
            double[,] stats = new double[3, 3];//i,j,and magnitude stats. the row counts [0] , mins [1] , maxs [2]
            for (int k = 0; k < 3; k++)
            {
                stats[k, 0] = 0.0f;
                stats[k, 1] = double.MaxValue;
                stats[k, 2] = double.MinValue;
            }

            foreach (var o in layer.Objects)
            {
                if (!(o is DeploymentData dep)) continue;
                foreach (EnsembleData e in dep.Ensembles)
                {
                    // Ensembles are filtered on their X and Y positions, not on the velocity
                    // values. One with a NaN position is neither counted nor accumulated.
                    if (!(double.IsNaN(e.X)) && !(double.IsNaN(e.Y)))
                    {
                        n++;
                        double Mag = Math.Sqrt(e.MeanEast * e.MeanEast + e.MeanNorth * e.MeanNorth);
                        UpdateStats(ref stats, 0, Mag);
                        UpdateStats(ref stats, 1, e.MeanEast);
                        UpdateStats(ref stats, 2, e.MeanNorth);
                    }
                }
            }
            // Adjust Velocities Avg Stats
            for (int k = 0; k < 3; k++)
                stats[k, 0] = stats[k, 0] / n;

            //set string output with correct formatting
            string format = ("F3");
            // With no qualifying ensemble, n is 0 and every average becomes 0/0, which is NaN in
            // double arithmetic.
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "ADCP Statistics", isSeparated);

            sw.WriteLine("<table>");
            // The layer name heads the table where the model reports use the run title.
            sw.WriteLine("<tr><td colspan=2><b>" + layer.Name + "</b></td></tr>");
            WriteTableRow(sw, "# Records", n.ToString("F0"), true);

            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "Magnitude, Min. (m/s)", stats[0, 1].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Max. (m/s)", stats[0, 2].ToString(format), true);
            WriteTableRow(sw, "Magnitude, Avg. (m/s)", stats[0, 0].ToString(format), false);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");

            WriteTableRow(sw, "E/W Velocity, Min. (m/s)", stats[1, 1].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Max. (m/s)", stats[1, 2].ToString(format), true);
            WriteTableRow(sw, "E/W Velocity, Avg. (m/s)", stats[1, 0].ToString(format), true);
            sw.WriteLine("<tr><td>&nbsp</td><td>&nbsp</td></tr>");
            WriteTableRow(sw, "N/S Velocity, Min. (m/s)", stats[2, 1].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Max. (m/s)", stats[2, 2].ToString(format), true);
            WriteTableRow(sw, "N/S Velocity, Avg. (m/s)", stats[2, 0].ToString(format), true);

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        #endregion

        /// <summary>
        /// Builds a series for output steps from start up to but not including end, and returns
        /// null when lyr is not an IFieldLayer. Per step, column 0 holds the step offset, column 1
        /// the wet-cell parameter average (or a mass derived from it), and column 2 the total
        /// accumulated in stats[0, 2], which for oil spills includes cell volumes. A layer for each
        /// step is obtained through bind, which receives the previous result.
        /// </summary>
        public static float[,] Stat_Volume(Model model, EE_Selection selection, int start, int end, object lyr, bool isMass,
                                            Func<FieldRequest, TimeRef, IFieldLayer, IFieldLayer> bind)
        {
            if (!(lyr is IFieldLayer lay)) return null;
            // end must not be smaller than start, or allocating a negative size throws. end must
            // also not exceed the number of times from GetTimes, which are indexed up to end - 1.
            int rows = end - start;
            float[,] data = new float[rows, 3];
            float[] layerData = null;
            double layerFraction = 1;
            int layerOption = 0;
            float cellValue;
            double minVol = 0.0, maxVol = 0.0;
            double[] times = model.Results.GetTimes(model.Results.OutputWS, false);
            float[] cellVolumes = null;
            Parameter.Parameter p;

            // The escape flag is cleared first so an earlier cancel does not stop this run at
            // once.
            Utilities.isEscape = false;

            int mode = 0;

            p = lay.Parameter;
            // One request is built from the layer and reused for every step; only the TimeRef
            // passed to bind changes.
            FieldRequest req = FieldRequest.FromLayer(lay, p.ID, VerticalMode.DomainFor(p));
            IFieldLayer cached = null;

            // Progress is reset to the row count so UpdateProgress can report step nt of rows.
            IODiagnostic.Instance.Reset(rows);

            // ALGORITHM: Iterate over time
            for (int nt = 0; nt < rows; nt++)
            {
                // Delegating abort prompt to EFDC Explorer
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On cancel the loop stops, and the rows not yet reached stay zero in the
                    // returned array, which keeps its full size.
                    rows = nt - 1;
                    break;
                }

                int ntt = nt + start;
                // Depth uses the times from the water-surface output, while the binding below uses
                // lay.Model.Results.Times at the same index.
                float[] wd = model.Results.GetWaterDepth(times[ntt], ntt);
                layerFraction = 1;
                cellValue = 0f;
                // layerData is cleared each step, so a step whose bound layer is neither scalar
                // nor drifter contributes no values instead of reusing the previous step's data.
                layerData = null;
                if (lay is IScalarFieldLayer || lay is IDrifterFieldLayer)
                {
                    var time = lay.Model.Results.Times[ntt];
                    cached = bind(req, new TimeRef(time, ntt), cached);
                    if (cached is IDrifterFieldLayer rl) layerData = rl.Data;
                    else if (cached is IScalarFieldLayer scalarLay)
                    {
                        layerData = scalarLay.Data;
                        layerOption = scalarLay.LayerOption;
                    }
                }

                // Validate Layer Option
                if (p.Group == Common.Enums.Group.OilSpill)
                {
                    // Oil steps use the same volume-source rule as Stats_Model, evaluated again
                    // against the newly bound layer.
                    layerOption = 0;

                    if (cached is IDrifterFieldLayer useLyr) cellVolumes = useLyr.CellVolumes;
                    else cellVolumes = (p as OilParams)?.Volume;
                }

                //count, min, max, avg, abs avg, ...
                double[,] stats = new double[4, 4];
                // stats is created fresh for each step, so nothing carries over from one time to
                // the next.
                for (int n = 1; n < 4; n++)
                {
                    stats[n, 0] = +0.0f;
                    stats[n, 1] = +double.MaxValue;
                    stats[n, 2] = double.MinValue;
                    stats[n, 3] = +0.0f;
                }

                List<Cell> cells = model.Grid.Cells;
                if (selection != null && selection.Objects != null && selection.Objects.Count > 0)
                    cells = selection.Objects.Cast<Cell>().ToList();

                int n1 = 0;
                bool idAtBotomLayer = VerticalMode.DomainFor(p) == VerticalDomain.SedimentBed;
                mode = AveragingMode(p.Group, p.Name, layerOption);

                foreach (Cell c in cells)
                {
                    n1 = c.ID - 1;
                    // Unlike Stats_Model, only wet cells with a numeric value are counted at all,
                    // so stats[0, 0] is the wet, valid count.
                    if (wd[n1] > model.HOFF)
                    {
                        layerFraction = LayerFraction(model.Grid, n1, layerOption, idAtBotomLayer);
                        cellValue = (layerData == null) ? float.NaN : layerData[n1];

                        if (!float.IsNaN(cellValue))
                        {
                            stats[0, 0]++;
                            Stats_ModelByCell(p.Group, mode, model.Grid.Cells[n1], layerFraction, wd[n1], cellValue, ref stats);
                            if (cellVolumes != null && !float.IsNaN(cellVolumes[n1]))
                                stats[0, 2] += cellVolumes[n1];
                        }
                    }
                }

                // The final argument is true here, where Stats_Model passes false.
                Stats_ModelAvg(p.Group, layerOption, layerData, ref stats, mode, true);

                // minVol receives the parameter value from stats[3, 0], and maxVol the total in
                // stats[0, 2].
                minVol = stats[3, 0];
                maxVol = stats[0, 2];
                double rho = 2160.0;
                // For mass output the value is multiplied by that total and then scaled. For
                // WQV12, value 5 and total 2 give 5 × 2160 / 1000 × 2 = 21.6; for other parameters
                // the factor is 1e-3, giving 5 × 2 × 0.001 = 0.01.
                if (isMass)
                {
                    //Constituent volumetric concentration CONINV = CONV*HUNIV/RHO ~2160
                    //Constituent mass per unit length  MLINV = CONV*HUNIV/GAM
                    if (p.ID == Common.Enums.Parameters.WQV12)
                        minVol = minVol * rho / 1000.0 * maxVol;
                    else
                        minVol = minVol * maxVol * 1.0e-3;
                }
                // Column 0 stores the step offset from start, not the model time.
                data[nt, 0] = nt;
                data[nt, 1] = (float)minVol;
                data[nt, 2] = (float)maxVol;

                IODiagnostic.Instance.UpdateProgress(rows, nt);
            }
            return data;
        }

        #region Shellfish Module

        /// <summary>
        /// Writes a single HTML table summarising the shellfish module: its settings, species
        /// count, farm cell and zone counts, and number of harvests.
        /// </summary>
        public static string ShellfishFarmReports(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            var set = model.SFLModule;

            WriteReportHeader(sw, "ShellfishFarm", isSeparated);

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Model Settings");
            WriteTableRow(sw, "Interact with Eutrophication Module", set.ISHFWQ > 0 ? "Yes" : "No", true);
            WriteTableRow(sw, "Base Temperature (deg. C)", set.TempB.ToString(), true);

            WriteTableCategoryRow(sw, "Shellfish Species");
            WriteTableRow(sw, "Number of Shellfish Species", set.Classes.Count.ToString(), true);

            WriteTableCategoryRow(sw, "Farm Settings");
            WriteTableRow(sw, "Number of Shellfish Cells", set.NSFCELLS.ToString(), true);
            WriteTableRow(sw, "Number of Farming Zones", set.NsfZones.ToString(), true);

            WriteTableCategoryRow(sw, "Harvest Times");
            // Only harvest days greater than zero are counted. A null list, or one with no
            // positive entries, produces the "No Harvest" row.
            var harvestCount = set.Harvest.mid_days != null ?
                set.Harvest.mid_days.Count(val => val > 0) : 0;

            if (harvestCount > 0)
            {
                WriteTableRow(sw, "Number of Harvests", harvestCount.ToString(), true);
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

        /// <summary>
        /// Writes only the header and the two settings rows. isSeparated reaches the header, but no
        /// footer or rule is written afterwards.
        /// </summary>
        public static string ShellfishFarmModelSetting(Model model, bool isSeparated = true)
        {
            var mod = model.SFLModule;
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Model Settings", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Interact with Eutrophication Module", mod.ISHFWQ > 0 ? "Yes" : "No", true);
            WriteTableRow(sw, "Base Temperature (deg. C)", mod.TempB.ToString(), true);

            sw.WriteLine("</table>");
            return sw.ToString();
        }

        /// <summary>
        /// Writes the species count and, unless isSummary is set, a parameter-by-species table
        /// built from SpeciesTable. The table is read as 53 rows, with the parameter name in column
        /// 0 and species values in columns 1 to count. SpeciesTable must therefore return at least
        /// 53 rows and count + 1 columns, or the indexer throws. No footer is written.
        /// </summary>
        public static string ShellfishFarmSpecies(Model model, bool isSeparated = true, bool isSummary = false)
        {
            var mod = model.SFLModule;
            int count = mod.Classes.Count;
            var data = mod.Classes;
            DataTable dt = mod.SpeciesTable(data);

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Shellfish Species", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Number of Shellfish Species", count.ToString(), true);
            sw.WriteLine("</table>");

            if (!isSummary)
            {
                sw.WriteLine("<table>");
                sw.Write("<tr>");
                sw.Write("<th>Parameter</th>");
                for (int i = 0; i < count; i++)
                {
                    // Species headers are numbered from 1, matching data column j + 1 in each row.
                    sw.Write("<th>" + string.Format("Species {0}", i + 1) + "</th>");
                }
                sw.WriteLine("</tr>");

                // The row count is fixed at 53, so any further rows in the table are not written.
                for (int i = 0; i < 53;  i++)
                {
                    sw.Write("<tr>");
                    sw.Write("<td>" + dt.Rows[i][0].ToString() + "</td>");
                    for (int j = 0; j < count; j++)
                    {
                        sw.Write("<td>" + dt.Rows[i][j + 1]?.ToString() + "</td>");
                    }
                    sw.WriteLine("</tr>");
                }
                
                sw.WriteLine("</table>");
            }


            return sw.ToString();
        }

        #endregion

    }
}
