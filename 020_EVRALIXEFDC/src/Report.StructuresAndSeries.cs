/*
 * Builds HTML report fragments as strings for hydraulic structures, rating curves, control rules,
 * data series and tropical cyclone tracks. Each public method creates its own StringWriter and
 * writes a header with WriteReportHeader. It then writes one or more tables and finishes with
 * WriteReportFooter when isSeparated is true, or with a horizontal rule otherwise, so several
 * fragments can be joined into one page. The data-series methods call series.Statistics over a
 * time window and read the result as stats[class][column][statistic]. They reverse the stored
 * layer order so the surface comes first, and they tag the end layers through LayerLabel.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC;

/// <summary>
/// Report for
/// 1. Validation and Check
/// 2. Model Preparing
/// </summary>
public static partial class Report
{
    /// <summary>
    /// Type of hydraulic structure
    /// </summary>
    /// <param name="m_str">Hydraulic structure.</param>
    /// <returns>Reutrn type of hydraulic structure.</returns>
    private static HydStrStructureType GetHydStructureType(HydraulicStructure m_str)
    {
        // Turns the integer structure code in the control data into the report enum. A weir is
        // split by its cross-section geometry: the broad-crested geometry code gives
        // BroadCrestedWeir and any other geometry gives SharpCrestedWeir.
        switch (m_str.ControlData.StructureType)
        {
            case (int)StructureType.Culvert:
                return HydStrStructureType.Culvert;
            case (int)StructureType.Orifice:
                return HydStrStructureType.Orifice;
            case (int)StructureType.Sluice:
                return HydStrStructureType.SluiceGate;
            case (int)StructureType.Weir:
                if (m_str.ControlData.CrossSection.Type == (int)StructureGeomType.BroadCrestedWeir)
                    return HydStrStructureType.BroadCrestedWeir;
                else
                    return HydStrStructureType.SharpCrestedWeir;

            // Any code that matches none of the four cases, including zero or an out-of-range
            // value, is reported as a broad-crested weir. EquationStatistic writes no parameter
            // row for that type, only the image.
            default:
                return HydStrStructureType.BroadCrestedWeir;
        }
    }

    /// <summary>
    /// Return Equation Statistics
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="isSeparated">Saving with separable</param>
    /// <param name="structure">Hydraulic structure.</param>
    /// <returns></returns>
    public static string EquationStatistic(Model model, HydraulicStructure structure, bool isSeparated = true)
    {
        // The structure type is resolved first because it selects the description text, the table
        // columns and the image file name below.
        HydStrStructureType structureType = GetHydStructureType(structure);
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, structure.ControlData.Name, isSeparated);

        // GetDescription on the enum value supplies the visible type label; the same text also
        // names the image file.
        wr.WriteLine("Structure Type: <b>{0}</b>", structureType.GetDescription());
        wr.WriteLine("<table>");

        switch (structureType)
        {
            case HydStrStructureType.Culvert:
                // Culvert row: both invert elevations are shown with three decimals, length with
                // two and Manning's n with five.
                wr.WriteLine("<tr><th>U.S. Elev. (m)</th><th>D.S. Elev. (m)</th><th>Length (m)</th><th>Manning's n</th></tr>");
                wr.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td></tr>",
                              structure.ControlData.StructureParams.UpstreamInvertElev.ToString("F3"),
                              structure.ControlData.StructureParams.DownstreamInvertElev.ToString("F3"),
                              structure.ControlData.StructureParams.Length.ToString("F2"),
                              structure.ControlData.StructureParams.ManningsRoughnessFactor.ToString("F5"));
                break;
            case HydStrStructureType.Orifice:
                // The orifice row shows HydraulicCoefficient[1] as the orifice coefficient and [0]
                // as the weir coefficient, in that order, so the array must hold at least two
                // entries.
                wr.WriteLine("<tr><th>Sill Elev. (m)</th><th>Orifice Discharge Coefficient.</th><th>Weir Discharge Coefficient.</th></tr>");
                wr.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td></tr>",
                              structure.ControlData.StructureParams.UpstreamInvertElev.ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[1].ToString("F4"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[0].ToString("F4"));
                break;
            case HydStrStructureType.SluiceGate:
                // The sluice row needs at least four coefficients: index 1 is shown as
                // sub-critical, 0 as super-critical, 2 as free flow and 3 as submerged, each with
                // three decimals.
                wr.WriteLine("<tr><th>Sill Elev. (m)</th><th>Sub-Critical<br>Discharge Coefficient.</th><th>Super-Critical<br>Discharge Coefficient.</th><th>Free Flow<br>Coefficient.</th><th>Submerged<br>Discharge Coefficient.</th></tr>");
                wr.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                              structure.ControlData.StructureParams.UpstreamInvertElev.ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[1].ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[0].ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[2].ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[3].ToString("F3"));
                break;
            case HydStrStructureType.SharpCrestedWeir:
                // The sharp-crested weir uses UpstreamInvertElev as the crest elevation and shows
                // only HydraulicCoefficient[1], with four decimals.
                wr.WriteLine("<tr><th>Crest Elev. (m)</th><th>Discharge Coefficient.</th></tr>");
                wr.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td></tr>",
                              structure.ControlData.StructureParams.UpstreamInvertElev.ToString("F3"),
                              structure.ControlData.StructureParams.HydraulicCoefficient[1].ToString("F4"));
                break;
            // BroadCrestedWeir lands here and gets no parameter row; only the image row below is
            // written for it.
            default:
                break;
        }
        wr.WriteLine("<tr><td><img src=\"file://{0}/images/{1}.png\"></td></tr>", AppDomain.CurrentDomain.BaseDirectory, structureType.GetDescription());
        wr.WriteLine("</table>");
        // A separated report is closed with the shared footer. Otherwise an <hr> divides this
        // fragment from the next one in a combined page.
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Rating Curve Statistics
    /// </summary>
    /// <param name="model"></param>
    /// <param name="series"></param>
    /// <param name="fileName"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string RatingCurveStatistic(Model model, LookupTableDataSeries series, string fileName, bool isSeparated = true)
    {
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, series.Name, isSeparated);
        wr.WriteLine("<table>");
        // An InType of 0 or 1 (anything below 2) is labelled upstream only; 2 and above are
        // labelled upstream and downstream.
        wr.WriteLine("<tr><td>Rating Curve Option: <b>{0}</b></td></tr>", series.InType < 2 ? "U.S. Only" : "U.S. and D.S.");
        wr.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", fileName);
        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Control Rule Group Statistic
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="isSeparated">Saving with Separated</param>
    /// <param name="name">Group Name.</param>
    /// <returns></returns>
    public static string ControlRuleGroup(Model model, string name, bool isSeparated = true)
    {
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, name, isSeparated);
        // The count and the rows come from every entry in model.QCTRULES; the name parameter is
        // used only for the header.
        wr.WriteLine("Number of Control Rules: <b>{0}</b>", model.QCTRULES.Count);
        wr.WriteLine("<table>");
        wr.WriteLine("<tr><th>Control Rule No.</th><th>Name</th><th>Number of triggers</th></tr>");
        // The counter is pre-incremented in the row, so rule numbers start at 1 and follow list
        // order.
        int i = 0;
        foreach (ControlRules rule in model.QCTRULES)
            wr.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>", ++i, rule.Name, rule.Trigger.Count);
        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Control Rule Statistics.
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="isSeparated">Saving with separated</param>
    /// <param name="controlRule">Control rule</param>
    /// <returns></returns>
    public static string ControlRuleStatistic(Model model, ControlRules controlRule, bool isSeparated = true)
    {
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, controlRule.Name, isSeparated);
        // The trigger count in the heading matches the number of rows written below, one per
        // trigger in list order.
        wr.WriteLine("Number of Triggers: <b>{0}</b>", controlRule.Trigger.Count);
        wr.WriteLine("<table>");

        // The column headed "Curve ()" carries the trigger's CurveID.
        wr.WriteLine("<tr><th>Control Value (m)</th><th>State</th><th>Height (m)</th><th>Width (m)</th><th>Sill (m)</th><th>Rate (m/min.)</th><th>Curve ()</th></tr>");
        foreach (OperationData trigger in controlRule.Trigger)
        {
            // Trigger values use their default ToString formatting with no fixed decimals, unlike
            // the structure tables.
            wr.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                          trigger.Threshold,
                          trigger.State,
                          trigger.Height,
                          trigger.Width,
                          trigger.Sill,
                          trigger.Rate,
                          trigger.CurveID);
        }
        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Layer title label.
    /// </summary>
    private static string LayerLabel(string column, int layerIdx, int KC)
    {
        // With KC of 1 or less the single layer is not tagged. For KC = 3, index 2 gives "(Top)",
        // index 0 gives "(Bottom)" and index 1 stays plain.
        if (KC <= 1) return column;
        // EFDC column 0 = bottom layer, last column = top layer.
        if (layerIdx == KC - 1) return column + " (Top)";
        if (layerIdx == 0) return column + " (Bottom)";
        return column;
    }

    /// <summary>
    /// Statistic of data series
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="isSeparated">Separating.</param>
    /// <param name="modelTime">Use model time or not. Flag.</param>
    /// <param name="series">Data series.</param>
    /// <param name="aggr">How you get min and max from stations. If it is 0, min = min(all stations, all layers), and max = max(all stations, all layers). If it is 1, min = min(all stations), and max = max(all stations).</param>
    /// <returns></returns>
    public static string DataSeriesStatistics(Model model, DataSeries series, int aggr = 1, bool modelTime = false, bool isSeparated = true)
    {
        int dataClassCnt = series.ClassCnt;
        int valueColCnt = series.ColCnt;
        // Without modelTime the window is the whole double range, so Statistics covers every
        // record. With it, the window is the run's configured start and end times.
        double start = double.MinValue, end = double.MaxValue;
        if (modelTime)
        {
            start = model.JsonInputData.RunControl.Timing.StartTime;
            end = model.JsonInputData.RunControl.Timing.EndTime;
        }
        // The result is indexed [class][column][statistic]. Statistic 0 is the valid count, 1 the
        // invalid count, 2 the average, 3 the minimum and 4 the maximum; 5 and 6 are summed below
        // for the aggr 0 summary average.
        double[][][] stats = series.Statistics(start, end);

        string formatString = "F3";
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, series.Name, isSeparated);
        // The day range comes from the first and last entries of Times and is skipped when Times
        // is null or empty.
        if (series.Times is not null && series.Times.Any())
        {
            wr.WriteLine("<table>");
            wr.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
            wr.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
            wr.WriteLine("</table");
            wr.WriteLine("<hr/>");
        }
        wr.WriteLine("<table>");
        // Any type other than water level or flow gets a Mass Loading or Concentration title
        // depending on MassLoading. This includes wind, salinity and external forcing.
        wr.WriteLine("<tr><td colspan=\"6\"><b>Data Series: {0}</b></td></tr>",
                      series.Type == DataSeriesType.WaterLevel ? "Water Elevations" :
                      series.Type == DataSeriesType.Flow ? "Flows" :
                      (series.MassLoading ? "Mass Loading" : "Concentration"));

        // Only water level, flow and salinity carry units in the header. The other types append
        // each column's unit to the row label instead.
        if (series.Type == DataSeriesType.WaterLevel)
        {
            wr.WriteLine("<tr><th style=\"text-align:center\">Column</th><th style=\"text-align:center\">Valid</th><th style=\"text-align:center\">Invalid</th><th style=\"text-align:center\">Average<br>(m)</th><th style=\"text-align:center\">Minimum<br>(m)</th><th style=\"text-align:center\">Maximum<br>(m)</th></tr>");
        }
        else if (series.Type == DataSeriesType.Flow)
        {
            wr.WriteLine("<tr><th style=\"text-align:center\">Column</th><th style=\"text-align:center\">Valid</th><th style=\"text-align:center\">Invalid</th><th style=\"text-align:center\">Average<br>(m<sup>3</sup>/s)</th><th style=\"text-align:center\">Minimum<br>(m<sup>3</sup>/s)</th><th style=\"text-align:center\">Maximum<br>(m<sup>3</sup>/s)</th></tr>");
        }
        else if (series.Type == DataSeriesType.Salinity)
        {
            wr.WriteLine("<tr><th style=\"text-align:center\">Column</th><th style=\"text-align:center\">Valid</th><th style=\"text-align:center\">Invalid</th><th style=\"text-align:center\">Average<br>(ppt)</th><th style=\"text-align:center\">Minimum<br>(ppt)</th><th style=\"text-align:center\">Maximum<br>(ppt)</th></tr>");
        }
        else
        {
            wr.WriteLine("<tr><th>Column</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Minimum</th><th>Maximum</th></tr>");
        }

        // Slots 0–2 sum valid, invalid and average across columns, slot 3 holds the running
        // minimum and slot 4 the running maximum. Slots 5 and 6 are sums whose ratio gives the
        // aggr 0 summary average.
        double[] aggrStats = new double[7];
        // This method reports class 0 only.
        int cls = 0;

        double valid = 0, invalid = 0;
        double min, max, avg, weightedAverage;
        // aggrWeightedAvg sums each column's time-weighted average; the aggr 1 summary row prints
        // that sum.
        double aggrWeightedAvg = 0, aggrMin = 0, aggrMax = 0;
        for (int column = 0; column < valueColCnt; column++)
        {
            valid = stats[cls][column][0];
            invalid = stats[cls][column][1];
            avg = stats[cls][column][2];
            min = stats[cls][column][3];
            max = stats[cls][column][4];
            // The displayed average is computed by DataSeries.ColumnTimeWeightedAverage from the
            // column's whole statistics array, not taken from the plain average at index 2.
            weightedAverage = DataSeries.ColumnTimeWeightedAverage(stats[cls][column]);
            aggrWeightedAvg += weightedAverage;

            // formatString is overwritten on each pass, so after the loop it holds the last
            // column's format, which the summary row then uses.
            formatString = series.Formats[column];
            if (series.Type == DataSeriesType.ExternalForcing)
            {
                // External forcing columns 3 and 4 get no table row, but they still feed the
                // aggregates below.
                if (column != 3 && column != 4)
                {
                    wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                                  LayerLabel(series.Columns[column], column, valueColCnt), series.Units[column], valid, invalid,
                                  weightedAverage.ToString(formatString), min.ToString(formatString), max.ToString(formatString));
                }
            }
            else if (series.Type == DataSeriesType.Flow)
            {
                // The row written at loop position column shows layer valueColCnt-1-column, so the
                // top layer comes first. With 3 columns, positions 0, 1 and 2 show layers 2 (Top),
                // 1 and 0 (Bottom). Flow rows have no unit suffix because the header already gives
                // m³/s.
                int layIdx = valueColCnt - 1 - column;
                double lValid = stats[cls][layIdx][0];
                double lInvalid = stats[cls][layIdx][1];
                double lAvg = DataSeries.ColumnTimeWeightedAverage(stats[cls][layIdx]);
                double lMin = stats[cls][layIdx][3];
                double lMax = stats[cls][layIdx][4];
                string lFormat = series.Formats[layIdx];
                wr.WriteLine("<tr><td>{0}</td><td class=\"lblExternalForcing\">{1:F0}</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td></tr>",
                              LayerLabel(series.Columns[layIdx], layIdx, valueColCnt), lValid, lInvalid,
                              lAvg.ToString(lFormat), lMin.ToString(lFormat), lMax.ToString(lFormat));
            }
            else if (series.Type == DataSeriesType.Salinity)
            {
                // Salinity uses the same top-first reversal as flow, with ppt in the header
                // instead of per row.
                int layIdx = valueColCnt - 1 - column;
                double lValid = stats[cls][layIdx][0];
                double lInvalid = stats[cls][layIdx][1];
                double lAvg = DataSeries.ColumnTimeWeightedAverage(stats[cls][layIdx]);
                double lMin = stats[cls][layIdx][3];
                double lMax = stats[cls][layIdx][4];
                string lFormat = series.Formats[layIdx];
                wr.WriteLine("<tr><td>{0}</td><td class=\"lblExternalForcing\">{1:F0}</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td></tr>",
                              LayerLabel(series.Columns[layIdx], layIdx, valueColCnt), lValid, lInvalid,
                              lAvg.ToString(lFormat), lMin.ToString(lFormat), lMax.ToString(lFormat));
            }
            else if (series.Type == DataSeriesType.Wind)
            {
                // Wind columns are shown in stored order with their units, and LayerLabel can
                // still tag the first and last columns.
                wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                            LayerLabel(series.Columns[column], column, valueColCnt), series.Units[column], valid, invalid,
                             weightedAverage.ToString(formatString), min.ToString(formatString), max.ToString(formatString));
            }
            else if (series.Type == DataSeriesType.SoilMoisture)
            {
                // Soil moisture rows use the raw column name with its unit, in stored order and
                // without Top/Bottom tags.
                wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                              series.Columns[column], series.Units[column], valid, invalid,
                             weightedAverage.ToString(formatString), min.ToString(formatString), max.ToString(formatString));
            }
            else
            {
                // Display surface -> bottom (descending layer index): reverse the
                // FORTRAN column order (bottom-first) for reports and time series.
                int col = valueColCnt - 1 - column;
                double colValid = stats[cls][col][0];
                double colInvalid = stats[cls][col][1];
                double colAvg = DataSeries.ColumnTimeWeightedAverage(stats[cls][col]);
                double colMin = stats[cls][col][3];
                double colMax = stats[cls][col][4];
                string colFormat = series.Formats[col];
                wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                              LayerLabel(series.Columns[col], col, valueColCnt), series.Units[col], colValid, colInvalid,
                              colAvg.ToString(colFormat), colMin.ToString(colFormat), colMax.ToString(colFormat));
            }

            // Aggregation indexes the stored column with the loop counter rather than the
            // displayed index, so each column is added exactly once whatever the display order.
            for (int i = 0; i < 3; i++)
            {
                aggrStats[i] += stats[cls][column][i];
            }
            aggrStats[5] += stats[cls][column][5];
            aggrStats[6] += stats[cls][column][6];
            // Column 0 seeds the minimum and maximum; later columns replace them only when more
            // extreme. For column minima 2, 1 and 3 the slot holds 2, then 1, then 1.
            if (column < 1 || aggrStats[3] > min)
            {
                aggrStats[3] = min;
            }
            if (column < 1 || aggrStats[4] < max)
            {
                aggrStats[4] = max;
            }
            // With aggr 1, the running extremes after each column are added into aggrMin and
            // aggrMax. For running minima 2, 1 and 1 that gives 4.
            if (aggr == 1)
            {
                aggrMin += aggrStats[3];
                aggrMax += aggrStats[4];
            }
        }

        // A summary row is written only for multi-column series, and never for external forcing or
        // soil moisture.
        if (valueColCnt > 1)
        {
            // The last column's format is embedded into placeholders 3–5. For example, "F2" yields
            // {3:F2}, {4:F2} and {5:F2}, while the counts stay F0.
            string format = "<tr><td><b>{0}</b></td><td class=\"lblExternalForcing\"><b>{1:F0}</b></td><td class=\"lblExternalForcing\"><b>{2:F0}</b></td><td class=\"lblExternalForcing\"><b>{3:" + formatString + "}</b></td><td class=\"lblExternalForcing\"><b>{4:" + formatString + "}</b></td><td class=\"lblExternalForcing\"><b>{5:" + formatString + "}</b></td></tr>";
            if (series.Type != DataSeriesType.ExternalForcing && series.Type != DataSeriesType.SoilMoisture)
            {
                // With aggr 0, valid and invalid are averaged per column. The average is sum5/sum6
                // when sum6 is positive, else the summed averages divided by total valid when
                // valid is positive, else 0. For example, valid sums of 300 over 3 columns show
                // 100.
                if (aggr == 0)
                    wr.WriteLine(format, "Summary", aggrStats[0] / valueColCnt, aggrStats[1] / valueColCnt,
                                aggrStats[6] > 0 ? aggrStats[5] / aggrStats[6] : (aggrStats[0] > 0 ? aggrStats[2] / aggrStats[0] : 0.0), aggrStats[3], aggrStats[4]);
                else if (aggr == 1)
                    wr.WriteLine(format, "Summary", aggrStats[0] / valueColCnt, aggrStats[1],
                                 aggrWeightedAvg,
                                 aggrStats[3], aggrStats[4]);
            }
        }
        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Statistic of data series
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="isSeparated">Separating.</param>
    /// <param name="modelTime">Use model time or not. Flag.</param>
    /// <param name="series">Data series.</param>
    /// <param name="aggr">How you get min and max from stations. If it is 0, min = min(all stations, all layers), and max = max(all stations, all layers). If it is 1, min = min(all stations), and max = max(all stations).</param>
    /// <returns></returns>
    public static string WQDataSeriesStatistics<T>(Model model, DataSeries series, EntityRepository<T> entities, int aggr = 1, bool modelTime = false, bool isSeparated = true) where T : WaterColumnClass, new()
    {
        int dataClassCnt = series.ClassCnt;
        int valueColCnt = series.ColCnt;
        // As in DataSeriesStatistics, the window is unbounded unless modelTime restricts it to the
        // run's start and end.
        double start = double.MinValue, end = double.MaxValue;
        if (modelTime)
        {
            start = model.JsonInputData.RunControl.Timing.StartTime;
            end = model.JsonInputData.RunControl.Timing.EndTime;
        }

        // The same [class][column][statistic] layout is read here. The first class indices follow
        // the water-quality entities, and plankton classes start at a fixed offset further down.
        double[][][] stats = series.Statistics(start, end);

        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, series.Name, isSeparated);
        // Length > 0 has the same effect as the Any() check in the other method: the day range is
        // written only for a non-empty Times array.
        if (series.Times is not null && series.Times.Length > 0)
        {
            wr.WriteLine("<table>");
            wr.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
            wr.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
            wr.WriteLine("</table");
            wr.WriteLine("<hr/>");
        }
        wr.WriteLine("<table>");
        // Only the Mass Loading or Concentration title applies, because this method handles
        // water-quality constituents only.
        wr.WriteLine("<tr><td colspan=\"6\"><b>Data Series: {0}</b></td></tr>", (series.MassLoading ? "Mass Loading" : "Concentration"));

        // This array has five slots: sums at 0–2, the minimum at 3 and the maximum at 4. They are
        // filled only when aggr is positive.
        double[] aggrStats = new double[5];
        // tableIdx advances only when a table is actually written, so the section numbers have no
        // gaps when classes are skipped.
        int tableIdx = 1;

        // unit reaches the output only for mass-loading plankton rows, where it becomes kg/day.
        // Otherwise each plankton class's own unit abbreviation is used.
        string unit = "mg/L";

        // This cast and the ones below expect the series to be a ConcentrationDataSeries.
        if ((series as ConcentrationDataSeries).MassLoading)
            unit = "kg/day";

        // Water Quality
        for (int cls = 0; cls < dataClassCnt; cls++)
        {
            // A constituent class is listed only when it has a matching entity, water quality is
            // on, and its module class has ISTRWQ > 0. Stats classes beyond the entity count are
            // ignored here.
            if (cls < entities.Count && model.IsWaterQualityOn && model.WQModule.Classes[cls].ISTRWQ > 0)
            {
                wr.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", tableIdx++, entities[cls].Name);
                wr.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Minimum</th><th>Maximum</th></tr>");
                for (int column = 0; column < valueColCnt; column++)
                {
                    // Display surface -> bottom for water-column WQ rows too.
                    int col = valueColCnt - 1 - column;
                    string formatString = series.Formats[col];
                    // The unit comes from the entity's UnitLabel rather than series.Units.
                    wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                 LayerLabel(series.Columns[col], col, valueColCnt), entities[cls].UnitLabel, stats[cls][col][0], stats[cls][col][1],
                                 DataSeries.ColumnTimeWeightedAverage(stats[cls][col]).ToString(formatString), stats[cls][col][3].ToString(formatString), stats[cls][col][4].ToString(formatString));

                    // The aggregates use the stored column index and are kept only when aggr > 0;
                    // no summary row is written from them in this method.
                    if (aggr > 0)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            aggrStats[i] += stats[cls][column][i];
                        }
                        if (column < 1 || aggrStats[3] > stats[cls][column][3])
                        {
                            aggrStats[3] = stats[cls][column][3];
                        }
                        if (column < 1 || aggrStats[4] < stats[cls][column][4])
                        {
                            aggrStats[4] = stats[cls][column][4];
                        }
                    }
                }
            }
        }

        // Phytoplankton class i reads stats[19 + i], so the third phytoplankton class reads
        // stats[21].
        int clsint = 19;

        // Phyto
        PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;

        // Without a phytoplankton submodule this block is skipped and the offset stays at 19 for
        // zooplankton.
        if (phyto is not null)
        {
            for (int i = 0; i < phyto.Classes.Count; i++)
            {
                // Only active, non-immobile phytoplankton classes are printed. Skipped classes
                // still keep their offset slot, because the offset is i-based.
                if (phyto.Classes[i].IsActive && phyto.Classes[i].mobility_flag != (int)EcoKineticsType.Immobile)
                {

                    // The name normally includes the class units. For mass loading it is rebuilt
                    // as the class name plus kg/day, matching thisUnit.
                    string name = phyto.Classes[i].NameWithUnits();
                    if ((series as ConcentrationDataSeries).MassLoading)
                        name = $"{phyto.Classes[i].Name} ({unit})";
                    string thisUnit = (series as ConcentrationDataSeries).MassLoading ? unit : phyto.Classes[i].Unit.Abbr;

                    wr.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", tableIdx++, name);
                    wr.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Minimum</th><th>Maximum</th></tr>");
                    for (int column = 0; column < valueColCnt; column++)
                    {

                        // Display surface -> bottom for water-column WQ rows too.
                        int col = valueColCnt - 1 - column;
                        string formatString = series.Formats[col];
                        wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                     LayerLabel(series.Columns[col], col, valueColCnt), thisUnit, stats[clsint + i][col][0], stats[clsint + i][col][1],
                                     DataSeries.ColumnTimeWeightedAverage(stats[clsint + i][col]).ToString(formatString), stats[clsint + i][col][3].ToString(formatString), stats[clsint + i][col][4].ToString(formatString));

                        if (aggr > 0)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                aggrStats[j] += stats[clsint + i][column][j];
                            }
                            if (column < 1 || aggrStats[3] > stats[clsint + i][column][3])
                            {
                                aggrStats[3] = stats[clsint + i][column][3];
                            }
                            if (column < 1 || aggrStats[4] < stats[clsint + i][column][4])
                            {
                                aggrStats[4] = stats[clsint + i][column][4];
                            }
                        }
                    }
                }
            }
            // The offset advances by the full phytoplankton class count, including inactive and
            // immobile classes. With 3 classes, zooplankton class 0 then reads stats[22].
            clsint += phyto.Classes.Count;
        }

        // Zooplankton stats start right after every phytoplankton slot, or at 19 when there is no
        // phytoplankton module.
        ZooplanktonModule zoop = model.WQModule.SubModules.Zoop;
        if (zoop is not null)
        {
            for (int i = 0; i < zoop.Classes.Count; i++)
            {
                // Zooplankton classes are filtered by IsActive only; there is no mobility test as
                // there is for phytoplankton.
                if (zoop.Classes[i].IsActive)
                {
                    string name = zoop.Classes[i].NameWithUnits();
                    if ((series as ConcentrationDataSeries).MassLoading)
                        name = $"{zoop.Classes[i].Name} ({unit})";
                    string thisUnit = (series as ConcentrationDataSeries).MassLoading ? unit : zoop.Classes[i].Unit.Abbr;

                    wr.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", tableIdx++, name);
                    wr.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Minimum</th><th>Maximum</th></tr>");
                    for (int column = 0; column < valueColCnt; column++)
                    {
                        // Display surface -> bottom for water-column WQ rows too.
                        int col = valueColCnt - 1 - column;
                        string formatString = series.Formats[col];
                        // Rows read stats[clsint + i] in top-first layer order and use the class
                        // unit or kg/day chosen above.
                        wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                     LayerLabel(series.Columns[col], col, valueColCnt), thisUnit, stats[clsint + i][col][0], stats[clsint + i][col][1],
                                     DataSeries.ColumnTimeWeightedAverage(stats[clsint + i][col]).ToString(formatString), stats[clsint + i][col][3].ToString(formatString), stats[clsint + i][col][4].ToString(formatString));
                        // The aggregates use the stored column order, as in the other blocks.
                        if (aggr > 0)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                aggrStats[j] += stats[clsint + i][column][j];
                            }
                            if (column < 1 || aggrStats[3] > stats[clsint + i][column][3])
                            {
                                aggrStats[3] = stats[clsint + i][column][3];
                            }
                            if (column < 1 || aggrStats[4] < stats[clsint + i][column][4])
                            {
                                aggrStats[4] = stats[clsint + i][column][4];
                            }
                        }
                    }
                }
            }
        }

        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }

    /// <summary>
    /// Statistic of data series
    /// </summary>
    /// <param name="isSeparated">Separating.</param>
    /// <param name="aggr">How you get min and max from stations. If it is 0, min = min(all stations, all layers), and max = max(all stations, all layers). If it is 1, min = min(all stations), and max = max(all stations).</param>
    /// <param name="model">Model.</param>
    /// <param name="series">Data series.</param>
    /// <param name="modelTime">Use model time or not. Flag.</param>
    /// <returns></returns>
    public static string DataSeriesStatistics<T>(Model model, DataSeries series, List<T> classes, int aggr = 1, bool modelTime = false, bool isSeparated = true) where T : BaseConstituentClass
    {
        // This variant lists generic constituent classes taken from the caller's list rather than
        // from the water-quality module.
        int dataClassCnt = series.ClassCnt;
        int valueColCnt = series.ColCnt;
        string formatString = "F3";

        double start = double.MinValue, end = double.MaxValue;
        if (modelTime)
        {
            start = model.JsonInputData.RunControl.Timing.StartTime;
            end = model.JsonInputData.RunControl.Timing.EndTime;
        }
        // The statistics window follows the same modelTime rule as the other data-series methods.
        double[][][] stats = series.Statistics(start, end);

        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, series.Name, isSeparated);
        if (series.Times is not null && series.Times.Length > 0)
        {
            wr.WriteLine("<table>");
            wr.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
            wr.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
            wr.WriteLine("</table");
            wr.WriteLine("<hr/>");
        }
        wr.WriteLine("<table>");

        double[] aggrStats = new double[5];

        // Stats classes at or beyond the list's count are skipped, so at most classes.Count tables
        // are written.
        for (int cls = 0; cls < dataClassCnt; cls++)
        {
            if (cls < classes.Count)
            {
                // Sections are numbered cls + 1 from 1. Because only trailing classes can be
                // skipped, the numbers stay consecutive.
                wr.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", cls + 1, classes[cls].Name);
                wr.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Minimum</th><th>Maximum</th></tr>");
                for (int column = 0; column < valueColCnt; column++)
                {
                    // Display surface -> bottom for water-column WQ rows too.
                    int col = valueColCnt - 1 - column;
                    formatString = series.Formats[col];
                    // Units come from series.Units for the stored column rather than from the
                    // class, and each value uses that column's format.
                    wr.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                 LayerLabel(series.Columns[col], col, valueColCnt), series.Units[col], stats[cls][col][0], stats[cls][col][1],
                                 DataSeries.ColumnTimeWeightedAverage(stats[cls][col]).ToString(formatString), stats[cls][col][3].ToString(formatString), stats[cls][col][4].ToString(formatString));

                    // The aggregates follow the stored column order and are kept only when aggr >
                    // 0; no summary row is written from them here.
                    if (aggr > 0)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            aggrStats[i] += stats[cls][column][i];
                        }
                        if (column < 1 || aggrStats[3] > stats[cls][column][3])
                        {
                            aggrStats[3] = stats[cls][column][3];
                        }
                        if (column < 1 || aggrStats[4] < stats[cls][column][4])
                        {
                            aggrStats[4] = stats[cls][column][4];
                        }
                    }
                }
            }
        }

        wr.WriteLine("</table>");
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");

        return wr.ToString();
    }


    /// <summary>
    /// Tropical cyclone tracks statistics
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="name">name of report</param>    
    /// <param name="notes">notes</param>    
    /// <param name="isSeparated">Is separate mode.</param>
    /// <returns></returns>
    public static string TropicalCycloneTracks(Model model, string name, string notes = "", bool isSeparated = true)
    {
        StringWriter wr = new StringWriter();
        WriteReportHeader(wr, name, isSeparated);
        // A missing Cyclone object gives a count of 0, so the heading still prints and the table
        // is skipped.
        int trackCnt = model.Cyclone == null ? 0 : model.Cyclone.Tracks.Count;
        wr.WriteLine("Number of Tropical Cyclone Tracks: <b>{0}</b>", trackCnt);
        // table
        if (trackCnt > 0)
        {
            wr.WriteLine("<table>");
            wr.WriteLine("<tr><th>Track No.</th><th>Track Name</th><th>From</th><th>To</th><th>Num. of Points</th></tr>");
            int i = 0;
            // Null tracks are skipped without using a number, so row numbers stay consecutive. The
            // heading count comes from Tracks.Count and still includes those null entries.
            foreach (CycloneTrack track in model.Cyclone.Tracks)
            {
                if (track != null)
                    wr.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>", ++i, track.Name, track.StartTime, track.EndTime, track.Points.Count);
            }
            wr.WriteLine("</table>");
        }
        // footer
        if (!string.IsNullOrEmpty(notes)) wr.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
        if (isSeparated)
        {
            WriteReportFooter(wr);
        }
        else
            wr.WriteLine("<hr>");
        return wr.ToString();
    }
}
