/*
 * Builds HTML report fragments for the model: statistics tables for data series, tropical cyclone
 * track listings, initial-condition summaries for salinity, temperature and ice, and setting
 * summaries for salinity, the vertical grid and temperature. Most report methods build text in a
 * StringWriter that starts with WriteReportHeader and ends with WriteReportFooter, or with a plain
 * divider when the fragment is embedded in a larger report. Data-series tables read a
 * [class][column][measure] array from series.Statistics. Initial-condition summaries call a
 * module's Statistics on its IC before reading ICStats or the caller's stats.
 * TransportICStatistics is the shared formatter that turns a mean, min and max into either one
 * table row or three labelled rows.
 */
using EVRALIX.Common;
using EVRALIX.Common.USGS;
using EVRALIX.DbfFile;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Shapefile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        #region Transport/Quality Initial Conditions

        #region Data Series

        /// <summary>
        /// Writes a statistics table for a water-quality series: first the water-column classes
        /// that are switched on, then the active phytoplankton and zooplankton classes, whose rows
        /// in the statistics array follow the water-column rows. series must be a
        /// WaterQualityDataSeries, because its IWQPSL flag is read through a cast. When IWQPSL is
        /// 1, each class gets one row from column 0 with a mass-rate unit; otherwise each class
        /// gets one row per column, labelled with the class's own unit.
        /// </summary>
        public static string WQDataSeriesStatistics<T>(Model model, BoundaryConditions.EFDC_DataSeries series, List<T> classes, int aggr = 1, bool modelTime = false, bool isSeparated = true) where T : WaterColumnClass
        {
            // cls and lyr bound the class and column loops, so stats needs at least cls rows with
            // lyr columns each for the indexing below.
            int cls = series.ClassCnt;
            int lyr = series.ColCnt;
            // With modelTime false the window spans every representable time, so Statistics covers
            // the whole series; with it true only TBEGIN to TEND is summarized.
            double begin = double.MinValue;
            double end = double.MaxValue;
            if (modelTime)
            {
                begin = model.Timing.TBEGIN;
                end = model.Timing.TEND;
            }

            // stats[class][column] holds five values: [0] valid count, [1] invalid count, [2] the
            // value that divided by [0] gives the printed average, [3] minimum and [4] maximum.
            // For example, [0] = 4 and [2] = 10 print an average of 2.5.
            double[][][] stats = series.Statistics(begin, end);

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, series.Name, isSeparated);
            // The date range uses the first and last entries of Times, so it is written only when
            // the series has at least one time.
            if (series.Times != null && series.Times.Length > 0)
            {
                writer.WriteLine("<table>");
                writer.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
                writer.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
                writer.WriteLine("</table");
                writer.WriteLine("<hr/>");
            }

            int aggrCol = 0;

            writer.WriteLine("<table>");
            double[] aggrStats = new double[5];
            // idx numbers the printed water-column classes from 1 and advances only when a class
            // is written, so skipped classes leave no gap in the numbering.
            int idx = 1;
            // mult is the unit suffix for loading labels; it is reassigned before each
            // water-column use and reset before the plankton sections.
            string mult = "kg/day";
            for (int i = 0; i < cls; i++)
            {
                // A class is listed only if it has an entry in classes, water quality is on and
                // its ISTRWQ flag is positive. model.WQModule.Classes is indexed by the same i, so
                // it needs an entry for every class that reaches this test.
                if (i < classes.Count && model.IsWaterQualityOn && model.WQModule.Classes[i].ISTRWQ > 0)
                {
                    // When IWQPSL is 1 the series is treated as a loading, so only column 0 is
                    // summarized and the Layer column is dropped from the header.
                    if ((series as BoundaryConditions.WaterQualityDataSeries).IWQPSL == 1)
                    {
                        //convert s.u inorganic and fiecal (index 16 and 17) to mass                                    
                        if (i == 16)
                        {
                            mult = "kmol/day";
                        }
                        else if (i == 17)
                        {
                            mult = "mpn/day";
                        }
                        else
                        {
                            mult = "kg/day";
                        }
                        // The label joins the class name with the chosen unit; for example, a
                        // class named DOC at any index other than 16 or 17 becomes "DOC (kg/day)".
                        string unt_lbl = string.Format("{0} ({1})", classes[i].Name, mult);
                        writer.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", idx++, unt_lbl);
                        writer.WriteLine("<tr><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");

                        // Only column 0 is read here, and its format string from series.Formats
                        // also sets the precision of the average, min and max.
                        int j = 0;
                        string fmt = series.Formats[j];
                        // Valid and invalid counts print with F0. The average is guarded, so a
                        // column with no valid samples prints 0 in the column format instead of
                        // the NaN that 0/0 would give.
                        writer.WriteLine("<tr><td class=\"lbl\">{0:F0}</td><td class=\"lbl\">{1:F0}</td><td class=\"lbl\">{2}</td>" +
                            "<td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            stats[i][j][0],
                            stats[i][j][1],
                            stats[i][j][0] > 0.0 ? (stats[i][j][2] / stats[i][j][0]).ToString(fmt) : 0.0.ToString(fmt),
                            stats[i][j][3].ToString(fmt),
                            stats[i][j][4].ToString(fmt));

                        if (aggr > 0)
                        {
                            //aggregate stats
                            for (int k = 0; k < 3; k++)
                            {
                                aggrStats[k] += stats[i][j][k];
                            }
                            //min/max
                            if (j < 1 || aggrStats[aggrCol + 3] > stats[i][j][3])
                            {
                                aggrStats[3] = stats[i][j][3];
                            }
                            if (j < 1 || aggrStats[aggrCol + 4] < stats[i][j][4])
                            {
                                aggrStats[4] = stats[i][j][4];
                            }
                        }
                    }
                    else
                    {
                        // Per-layer mode: one row per series column, labelled with the column name
                        // and the class's UnitLabel rather than a unit from the series.
                        writer.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", idx++, classes[i].Name);
                        writer.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");

                        // Formats and Columns are indexed by the same j, so both need at least
                        // ColCnt entries.
                        for (int j = 0; j < lyr; j++)
                        {
                            string fmt = series.Formats[j];
                            writer.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td>" +
                                "<td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                series.Columns[j],
                                classes[i].UnitLabel,
                                stats[i][j][0],
                                stats[i][j][1],
                                stats[i][j][0] > 0.0 ? (stats[i][j][2] / stats[i][j][0]).ToString(fmt) : 0.0.ToString(fmt),
                                stats[i][j][3].ToString(fmt),
                                stats[i][j][4].ToString(fmt));

                            if (aggr > 0)
                            {
                                //aggregate stats
                                for (int k = 0; k < 3; k++)
                                {
                                    aggrStats[k] += stats[i][j][k];
                                }
                                //min/max
                                if (j < 1 || aggrStats[aggrCol + 3] > stats[i][j][3])
                                {
                                    aggrStats[3] = stats[i][j][3];
                                }
                                if (j < 1 || aggrStats[aggrCol + 4] < stats[i][j][4])
                                {
                                    aggrStats[4] = stats[i][j][4];
                                }
                            }
                        }
                    }
                }
            }

            // The plankton sections are driven by the model's phytoplankton and zooplankton
            // modules, not by the classes list, so they are written whenever those modules exist.
            PhytoplanktonModule phyto = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;
            // Plankton rows in stats start at index 19, so phytoplankton class i reads stats[19 +
            // i].
            int wc_cnt = 19; //loop to PHYTO_INDEX + phyto.Classes.Count                
            // In loading mode every plankton label uses kg/day, overriding whatever unit the last
            // water-column class left in mult.
            if ((series as BoundaryConditions.WaterQualityDataSeries).IWQPSL == 1)
            {
                mult = "kg/day";
            }

            //Phytoplankton
            if (phyto != null)
            {
                for (int i = 0; i < phyto.Classes.Count; ++i)
                {
                    // Only active phytoplankton with a nonzero mobility_flag are listed. Skipped
                    // classes still occupy their row in stats, because the index is i + wc_cnt
                    // whether or not a class is printed.
                    if (phyto.Classes[i].IsActive && (phyto.Classes[i] as Phytoplankton).mobility_flag != 0)
                    {
                        // NameWithUnits supplies the label in concentration mode; loading mode
                        // replaces it with the plain name and mult.
                        string phyto_lbl = (phyto.Classes[i] as Phytoplankton).NameWithUnits();
                        if ((series as BoundaryConditions.WaterQualityDataSeries).IWQPSL == 1)
                        {
                            phyto_lbl = string.Format("{0} ({1})", phyto.Classes[i].Name, mult);
                        }
                        writer.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", idx + 1, phyto_lbl);
                        writer.WriteLine("<tr><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");
                        // As in loading mode above, only column 0 of each plankton row is
                        // reported, whatever IWQPSL is.
                        int j = 0;
                        string fmt = series.Formats[j];
                        writer.WriteLine("<tr><td class=\"lbl\">{0:F0}</td><td class=\"lbl\">{1:F0}</td><td class=\"lbl\">{2}</td>" +
                            "<td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            stats[i + wc_cnt][j][0],
                            stats[i + wc_cnt][j][1],
                            stats[i + wc_cnt][j][0] > 0.0 ? (stats[i + wc_cnt][j][2] / stats[i + wc_cnt][j][0]).ToString(fmt) : 0.0.ToString(fmt),
                            stats[i + wc_cnt][j][3].ToString(fmt),
                            stats[i + wc_cnt][j][4].ToString(fmt));
                        if (aggr > 0)
                        {
                            //aggregate stats
                            for (int k = 0; k < 3; k++)
                            {
                                aggrStats[k] += stats[i + wc_cnt][j][k];
                            }
                            //min/max
                            if (j < 1 || aggrStats[3] > stats[i + wc_cnt][j][3])
                            {
                                aggrStats[3] = stats[i + wc_cnt][j][3];
                            }
                            if (j < 1 || aggrStats[4] < stats[i + wc_cnt][j][4])
                            {
                                aggrStats[4] = stats[i][j][4];
                            }
                        }
                        idx++;
                    }
                }

                // Zooplankton rows follow all phytoplankton rows, active or not. For example, with
                // 3 phytoplankton classes, zooplankton class 0 reads stats[22]. When the
                // phytoplankton module is null, the offset stays at 19.
                wc_cnt += phyto.Classes.Count;
            }

            //Zooplankton
            if (zoop != null)
            {
                for (int i = 0; i < zoop.Classes.Count; ++i)
                {
                    // Every active zooplankton class is listed; unlike phytoplankton, there is no
                    // mobility test.
                    if (zoop.Classes[i].IsActive)
                    {
                        string zoop_lbl = (zoop.Classes[i] as Zooplankton).NameWithUnits();
                        if ((series as BoundaryConditions.WaterQualityDataSeries).IWQPSL == 1)
                        {
                            zoop_lbl = string.Format("{0} ({1})", zoop.Classes[i].Name, mult);
                        }

                        writer.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", idx + 1, zoop_lbl);
                        writer.WriteLine("<tr><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");
                        int j = 0;
                        string fmt = series.Formats[j];
                        writer.WriteLine("<tr><td class=\"lbl\">{0:F0}</td><td class=\"lbl\">{1:F0}</td><td class=\"lbl\">{2}</td>" +
                            "<td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            stats[i + wc_cnt][j][0],
                            stats[i + wc_cnt][j][1],
                            stats[i + wc_cnt][j][0] > 0.0 ? (stats[i + wc_cnt][j][2] / stats[i + wc_cnt][j][0]).ToString(fmt) : 0.0.ToString(fmt),
                            stats[i + wc_cnt][j][3].ToString(fmt),
                            stats[i + wc_cnt][j][4].ToString(fmt));
                        if (aggr > 0)
                        {
                            //aggregate stats
                            for (int k = 0; k < 3; k++)
                            {
                                aggrStats[k] += stats[i + wc_cnt][j][k];
                            }
                            //min/max
                            if (j < 1 || aggrStats[3] > stats[i + wc_cnt][j][3])
                            {
                                aggrStats[3] = stats[i + wc_cnt][j][3];
                            }
                            if (j < 1 || aggrStats[4] < stats[i + wc_cnt][j][4])
                            {
                                aggrStats[4] = stats[i][j][4];
                            }
                        }
                        idx++;
                    }
                }
            }


            writer.WriteLine("</table>");
            // A separate report gets the standard footer; an embedded one ends with a divider so
            // several fragments can be concatenated.
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        /// <summary>
        /// Generic series table: for each class that has an entry in classes, it writes one row per
        /// column, labelled with the column name and series.Units[j]. No water-quality flags are
        /// consulted, and classes are numbered by position as i + 1.
        /// </summary>
        public static string DataSeriesStatistics<T>(Model model, BoundaryConditions.EFDC_DataSeries series, List<T> classes, int aggr = 1, bool modelTime = false, bool isSeparated = true) where T : WaterColumnClass
        {
            int cls = series.ClassCnt;
            int lyr = series.ColCnt;
            double begin = double.MinValue;
            double end = double.MaxValue;
            if (modelTime)
            {
                begin = model.Timing.TBEGIN;
                end = model.Timing.TEND;
            }

            // stats uses the same five-value layout per class and column as the water-quality
            // table: valid, invalid, the total used for the average, min and max.
            double[][][] stats = series.Statistics(begin, end);

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, series.Name, isSeparated);
            if (series.Times != null && series.Times.Length > 0)
            {
                writer.WriteLine("<table>");
                writer.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
                writer.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
                writer.WriteLine("</table");
                writer.WriteLine("<hr/>");
            }

            int aggrCol = 0;

            writer.WriteLine("<table>");
            double[] aggrStats = new double[5];
            // Classes past the end of classes are skipped, so a series with more classes than
            // names prints only the named ones.
            for (int i = 0; i < cls; ++i)
            {
                if (i < classes.Count)
                {

                    writer.WriteLine("<tr><td colspan=\"6\"><br/><b>#{0}: {1}</b></td></tr>", i + 1, classes[i].Name);
                    writer.WriteLine("<tr><th>Layer</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");

                    for (int j = 0; j < lyr; j++)
                    {
                        string fmt = series.Formats[j];
                        // Each layer row shows the average as [2] divided by [0], or 0 when no
                        // sample is valid.
                        writer.WriteLine("<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F0}</td><td class=\"lbl\">{3:F0}</td><td class=\"lbl\">{4}</td>" +
                            "<td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                            series.Columns[j],
                            series.Units[j],
                            stats[i][j][0],
                            stats[i][j][1],
                            stats[i][j][0] > 0.0 ? (stats[i][j][2] / stats[i][j][0]).ToString(fmt) : 0.0.ToString(fmt),
                            stats[i][j][3].ToString(fmt),
                            stats[i][j][4].ToString(fmt));

                        if (aggr > 0)
                        {
                            //aggregate stats
                            for (int k = 0; k < 3; k++)
                            {
                                aggrStats[k] += stats[i][j][k];
                            }
                            //min/max
                            if (j < 1 || aggrStats[aggrCol + 3] > stats[i][j][3])
                            {
                                aggrStats[3] = stats[i][j][3];
                            }
                            if (j < 1 || aggrStats[aggrCol + 4] < stats[i][j][4])
                            {
                                aggrStats[4] = stats[i][j][4];
                            }
                        }
                    }
                }
            }

            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        #endregion

        #endregion

        #region Lagrangian

        #region Tropical Cyclone

        /// <summary>
        /// Summarizes every cyclone track in one table: name, start and end time, and point count.
        /// A null Cyclone gives a count of 0 and no table, so only the notes and the footer or
        /// divider follow the count line.
        /// </summary>
        public static string TropicalCycloneTracks(Model model, string name, string notes = "", bool isSeparated = true)
        {
            var writer = new StringWriter();
            WriteReportHeader(writer, name, isSeparated);

            // The count comes from Tracks.Count, so it includes any null entries that the loop
            // below skips.
            int cnt = model.Cyclone == null ? 0 : model.Cyclone.Tracks.Count;

            writer.WriteLine("Number of Tropical Cyclone Tracks: <b>{0}</b>", cnt);

            if (cnt > 0)
            {
                writer.WriteLine("<table>");
                writer.WriteLine("<tr><th>Track No.</th><th>Track Name</th><th>From</th><th>To</th><th>Num. of Points</th></tr>");

                // k is incremented only for non-null tracks, so the printed track numbers stay
                // consecutive when a slot in Tracks is null.
                int k = 0;
                foreach (var trk in model.Cyclone.Tracks)
                {
                    if (trk != null)
                    {
                        writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            ++k, trk.Name, trk.StartTime, trk.EndTime, trk.Points.Count);
                    }
                }

                writer.WriteLine("</table>");
            }

            // Notes go into a paragraph as given; null or empty notes write nothing.
            if (!string.IsNullOrEmpty(notes))
            {
                writer.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
            }

            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        /// <summary>
        /// Lists every point of one track. The track is chosen from tag: tag % 10000 minus one
        /// gives the zero-based index, so tag 20003 selects Tracks[2]. A null cyclone, a null track
        /// list or an index outside the list returns an empty string with no header.
        /// </summary>
        public static string TropicalCycloneTrack(Model model, int tag, string name, string notes = "", bool isSeparated = true)
        {
            int idx = tag % 10000 - 1;
            if (model.Cyclone == null || model.Cyclone.Tracks == null || idx < 0 || idx >= model.Cyclone.Tracks.Count)
            {
                return "";
            }

            var trk = model.Cyclone.Tracks[idx];
            var writer = new StringWriter();
            WriteReportHeader(writer, name, isSeparated);

            writer.WriteLine("Tropical Cyclone: <b>{0}</b>", trk.Name);

            writer.WriteLine("<table>");
            // The header spans two WriteLine calls; its ten columns match the ten values written
            // for each point.
            writer.WriteLine("<tr><th>No.</th><th>Time</th><th>Longitude<br>(°E)</th><th>Latitude<br>(°N)</th><th>Central<br>Pressure<br>(hPa)</th>");
            writer.WriteLine("<th>Max.<br>Wind<br>Speed<br>(m/s)</th><th>Radius<br>of Max.<br>Wind<br>(km)</th><th>Moving<br>Speed<br>(m/s)</th><th>Heading<br>(°N)</th><th>B</th></tr>");

            int cnt = 0;
            foreach (var pt in trk.Points)
            {
                // Time, longitude and latitude print with four decimals, central pressure with its
                // default format, and the other measures with two decimals.
                writer.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F4}</td><td class=\"lbl\">{2:F4}</td><td class=\"lbl\">{3:F4}</td>" +
                    "<td class=\"lbl\">{4}</td><td class=\"lbl\">{5:F2}</td><td class=\"lbl\">{6:F2}</td><td class=\"lbl\">{7:F2}</td><td class=\"lbl\">{8:F2}</td><td class=\"lbl\">{9:F2}</td></tr>",
                    ++cnt, pt.Time, pt.Lon, pt.Lat, pt.Pc, pt.Vmax, pt.Rmw, pt.Vfm, pt.Vfa, pt.B);
            }

            writer.WriteLine("</table>");

            if (!string.IsNullOrEmpty(notes))
            {
                writer.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
            }

            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }


        #endregion


        #endregion

        #region Salinity

        /// <summary>
        /// Formats a mean, min and max. In table form it returns one row of four cells: "parameter
        /// (unit)" followed by the three values to two decimals. Otherwise it returns three
        /// two-cell rows, Mean, Min and Max, each with its value in bold followed by the unit. Both
        /// forms are bare tr elements, so the caller supplies the enclosing table.
        /// </summary>
        private static string TransportICStatistics(string parameter, string unit, double mean, double min, double max, bool isTable)
        {
            if (isTable)
            {
                return string.Format(
                "<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F2}</td><td class=\"lbl\">{4:F2}</td></tr>",
                parameter, unit, mean, min, max);
            }
            return string.Format(
                "<tr><td class=\"lbl\">Mean:</td><td class=\"val\"><b>{0:F2}</b> {3}</td></tr>" +
                "<tr><td class=\"lbl\">Min:</td><td class=\"val\"><b>{1:F2}</b> {3}</td></tr>" +
                "<tr><td class=\"lbl\">Max:</td><td class=\"val\"><b>{2:F2}</b> {3}</td></tr>",
                mean, min, max, unit);
        }
        /// <summary>
        /// Summarizes the initial salinity field. With salinity on, the values come from the first
        /// row of the salt module's ICStats after Statistics has been run on its IC. When ISTOPT[1]
        /// is not positive, or IC or ICStats is null, the zero defaults in vals are reported, so
        /// mean, min and max all read 0.00. With salinity off or a null model, the result is an N/A
        /// table row or the plain text N/A.
        /// </summary>
        public static string SalinityICStatistics(Model model, bool isTable = false, bool isSeparated = true)
        {
            if (model != null && model.IsSalinityOn)
            {
                var module = model.SaltModule;
                var vals = new float[] { 0f, 0f, 0f };
                if (model.ISTOPT[1] > 0 && module.IC != null)
                {
                    module.Statistics(module.IC);
                    //No need to transform
                    if (module.ICStats != null)
                    {
                        // ICStats[0] is passed in the order mean, min, max, which matches the
                        // parameters of TransportICStatistics.
                        vals = module.ICStats[0];
                    }
                }

                return Report.TransportICStatistics("Salinity", "ppt", vals[0], vals[1], vals[2], isTable);
            }
            else
            {
                //no salinity transport is computed
                if (isTable)
                    return TableRow("Salinity (ppt)", "N/A", false);
                return "N/A";
            }
        }
        /// <summary>
        /// Summarizes the initial temperature field in Celsius, or in Fahrenheit when the model
        /// uses US units. Statistics is run on the temperature IC first. Each of ICStats[0][0..2]
        /// (mean, min, max) is then converted with FromBase before formatting. When temperature is
        /// off, the N/A row is labelled in Celsius, because the unit changes only inside the branch
        /// for an active temperature model.
        /// </summary>
        public static string TemperatureICStatistics(Model model, bool isTable = false, bool isSeparated = true)
        {
            EVRALIX.Common.UnitConversion.UnitTemperature UnitTemperature = new EVRALIX.Common.UnitConversion.UnitTemperatureCelsius();
            if (model != null && model.IsTemperatureOn)
            {
                model.TempModule.Statistics(model.TempModule.IC);

                if (model.Units == EVRALIX.Common.UnitConversion.UnitSystem.US)
                {
                    UnitTemperature = new EVRALIX.Common.UnitConversion.UnitTemperatureFahrenheit();
                }

                return Report.TransportICStatistics("Temperature", UnitTemperature.Abbr,
                    UnitTemperature.FromBase(model.TempModule.ICStats[0][0]),
                    UnitTemperature.FromBase(model.TempModule.ICStats[0][1]),
                    UnitTemperature.FromBase(model.TempModule.ICStats[0][2]), isTable);
            }
            //no temperature transport is computed
            if (isTable)
                return TableRow("Temperature (" + UnitTemperature.Abbr + ")", "N/A", false);
            return "N/A";
        }
        /// <summary>
        /// Reports the average, minimum and maximum initial ice thickness in a table with
        /// millimetre labels. Nothing is written when ISICE is below 3. The three values come from
        /// LINQ Average, Min and Max over IceThickness, which throw on an empty sequence, so the
        /// thickness data must hold at least one value.
        /// </summary>
        public static string IceICStatistics(Model model, bool isSeparated = true)
        {
            if (model.ISICE < 3) return "";
            float avg = model.IceModule.IceThickness.Average();
            StringWriter writer = new StringWriter();
            EVRALIX.Common.UnitConversion.UnitLengthMillimeter UnitLengthMillimeter = new EVRALIX.Common.UnitConversion.UnitLengthMillimeter();
            WriteReportHeader(writer, "Initial Ice Thickness", isSeparated);
            writer.WriteLine("<table>");
            WriteTableRow(writer, string.Format("Average ({0})", UnitLengthMillimeter.Abbr), avg.ToString("F2"), true);
            WriteTableRow(writer, string.Format("Minimum ({0})", UnitLengthMillimeter.Abbr), model.IceModule.IceThickness.Min().ToString("F2"), true);
            WriteTableRow(writer, string.Format("Maximum ({0})", UnitLengthMillimeter.Abbr), model.IceModule.IceThickness.Max().ToString("F2"), true);
            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }


        /// <summary>
        /// Builds a per-class table of the initial-condition mean, min and max for a transport
        /// module. An empty string is returned unless check is true, data has entries and isTable
        /// is true. Statistics is run on module.IC before the rows are built, and the values for
        /// non-constant classes come from the stats array passed by the caller.
        /// </summary>
        public static string ClassICStatisticsWQ<T>(WCTransportModule<T> module, string name, string unit, float[][] stats,
            List<T> data, bool check, bool isTable = false) where T : WaterColumnClass
        {
            if (check && data != null && data.Count > 0)
            {
                module.Statistics(module.IC);

                int n = data.Count;
                if (isTable && n > 0)
                {
                    // Row layout: 1-based class number, the class's ToString text, then three
                    // values to three decimals.
                    string FMT_ROW = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td><td class=\"lbl\">{4:F3}</td></tr>";

                    string tkb = string.Format("<table><tr><th>Class</th><th>Description</th><th> Mean </th><th>Minimum</th><th>Maximum</th></tr>");

                    for (int i = 0; i < n; ++i)
                    {
                        // A class with ICFLAG 0 has a constant initial value, so IC_Constant fills
                        // the mean, min and max alike. Otherwise the row comes from stats[i], and
                        // a class without a stats row is left out of the table. module.Classes is
                        // indexed by data's positions, so it needs at least data.Count entries.
                        if (module.Classes[i].ICFLAG == 0)
                        {
                            tkb += string.Format(FMT_ROW, i + 1, data[i].ToString(), module.Classes[i].IC_Constant,
                                module.Classes[i].IC_Constant,
                                module.Classes[i].IC_Constant);
                        }
                        else if (stats != null && i < stats.Length)
                        {
                            tkb += string.Format(FMT_ROW, i + 1, data[i].ToString(), stats[i][0], stats[i][1], stats[i][2]);
                        }
                    }
                    return tkb + "</table>";
                }
            }
            return "";
        }


        #endregion

        #region Transport/Quality Functions

        /// <summary>
        /// Summarizes initial conditions for a transport module's classes in one of two shapes.
        /// With isTable true it builds the same per-class table as ClassICStatisticsWQ. With
        /// isTable false, a module with several classes is reduced to a count, and a single class
        /// is shown as Mean, Min and Max rows through TransportICStatistics. An empty string is
        /// returned when check is false, data is null or empty, or a single non-constant class has
        /// null stats.
        /// </summary>
        public static string ClassICStatistics<T>(WCTransportModule<T> module, string name, string unit, float[][] stats,
            List<T> data, bool check, bool isTable = false) where T : WaterColumnClass
        {
            if (check && data != null && data.Count > 0)
            {
                module.Statistics(module.IC);

                int n = data.Count;
                if (isTable)
                {
                    if (n > 0)
                    {
                        string FMT_ROW = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td><td class=\"lbl\">{4:F3}</td></tr>";

                        string tkb = string.Format("<table><tr><th>Class</th><th>Description</th><th> Mean </th><th>Minimum</th><th>Maximum</th></tr>");

                        for (int i = 0; i < n; ++i)
                        {
                            if (module.Classes[i].ICFLAG == 0)
                            {
                                tkb += string.Format(FMT_ROW, i + 1, data[i].ToString(), module.Classes[i].IC_Constant,
                                    module.Classes[i].IC_Constant,
                                    module.Classes[i].IC_Constant);
                            }
                            else if (stats != null && i < stats.Length)
                            {
                                tkb += string.Format(FMT_ROW, i + 1, data[i].ToString(), stats[i][0], stats[i][1], stats[i][2]);
                            }
                        }
                        return tkb + "</table>";
                    }
                    else
                    {
                        if (module.Classes[0].ICFLAG == 0)
                        {
                            return TransportICStatistics(name, unit,
                                module.Classes[0].IC_Constant, module.Classes[0].IC_Constant, module.Classes[0].IC_Constant, isTable);
                        }
                        else
                        {
                            return TransportICStatistics(name, unit,
                            stats[0][0], stats[0][1], stats[0][2], isTable);
                        }
                    }
                }
                else
                {
                    // For example, data.Count = 4 returns "<b>4</b> classes", while a count of 1
                    // falls through to the single-class rows.
                    if (n > 1)
                    {
                        return string.Format("<b>{0}</b> classes", n);
                    }
                    else
                    {
                        // Single class: a constant IC (ICFLAG 0) reports IC_Constant as the mean,
                        // min and max; otherwise stats[0] supplies them.
                        if (module.Classes[0].ICFLAG == 0)
                        {
                            return TransportICStatistics(name, unit,
                                module.Classes[0].IC_Constant, module.Classes[0].IC_Constant, module.Classes[0].IC_Constant, isTable);
                        }
                        else if (stats != null)
                        {
                            return TransportICStatistics(name, unit,
                            stats[0][0], stats[0][1], stats[0][2], isTable);
                        }
                    }
                }
            }
            return "";
        }

        #endregion

        #region Model Reports

        /// <summary>
        /// Builds the salinity summary: the initial-condition rows and the number of salinity time
        /// series, with a null SSER counted as 0. It returns an empty string, with no header, when
        /// the model or its salt module is missing.
        /// </summary>
        public static string SalinityReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.SaltModule == null) return string.Empty;

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Salinity", isSeparated);
            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Initial Conditions");
            // The IC block is requested in non-table form, so it adds Mean, Min and Max label rows
            // inside this table, or the plain text N/A when salinity is off.
            writer.WriteLine(SalinityICStatistics(model, false, true));
            WriteTableCategoryRow(writer, "Time Series Data");
            WriteTableRow(writer, "Number of Salinity Series", model.SSER != null ? model.SSER.Count.ToString() : "0");
            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        /// <summary>
        /// Lists the vertical-grid settings: the grid type from IsEFDC_GVC, whether a layer file is
        /// used, the number of sigma-region layers, the debug switch, and the reference surface and
        /// bottom elevations. An empty string is returned when the model or its grid is null.
        /// HydroModule must exist, because its fields are read directly.
        /// </summary>
        public static string GVCReport(Model model, bool isSeparated = true, bool IsModelReport = false)
        {
            if (model == null || model.Grid == null) return string.Empty;

            HydrodynamicModule module = model.HydroModule;

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "GVC Option", isSeparated);
            writer.WriteLine("<table>");
            WriteTableRow(writer, "GVC Option", model.IsEFDC_GVC ? "Generalized Vertical Grid (GVC)" : "Standard Sigma Vertical Grid");
            // An ISETGVC of 0 is shown as Yes and any other value as No, while ISGVCCK below shows
            // Yes for any nonzero value.
            WriteTableRow(writer, "Use GVCLayer File", module.ISETGVC == 0 ? "Yes" : "No");
            WriteTableRow(writer, "# Vertical Layers in Sigma Region:", module.KSIG.ToString());
            WriteTableRow(writer, "Debug Sigma", module.ISGVCCK != 0 ? "Yes" : "No");
            WriteTableRow(writer, "Surface (m):", module.SELVREF.ToString());
            WriteTableRow(writer, "Bottom (m):", module.BELVREF.ToString());
            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        /// <summary>
        /// Describes the heat and temperature setup in one table: surface heat exchange, solar
        /// radiation absorption, bed heat exchange and bed temperature, evaporation and rainfall,
        /// initial temperatures, and the numbers of atmospheric and temperature series. It returns
        /// an empty string when the model or its temperature module is null. AtmModule and its ASER
        /// list are read without a check, so both must exist.
        /// </summary>
        public static string TemperatureReport(Model model, bool isSeparated = true, bool IsModelReport = false)
        {
            if (model == null || model.TempModule == null) return string.Empty;

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Temperature", isSeparated);
            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Heat/Temperature");
            // ISTOPT[2] is cast to HeatExchange, and the row shows the description text that
            // Utilities.GetDescription returns for that value.
            WriteTableRow(writer, "Surface Heat Exchange Approach", EVRALIX.Common.Utilities.GetDescription((HeatExchange)model.ISTOPT[2]));

            WriteTableCategoryRow(writer, "Solar Radiation Absorption");
            // Solar options are reported only when ISTRAN[2] and IASWRAD are both positive. A
            // positive IASWRAD that matches none of the three recognised values writes no Solar
            // Radiation row at all.
            if (model.ISTRAN[2] > 0 && model.AtmModule.IASWRAD > 0)
            {
                if (model.AtmModule.IASWRAD == (int)SolarRadiation.Top_Layer)
                {
                    WriteTableRow(writer, "Solar Radiation", "Absorb 100% of solar radiation in top layer");
                }
                else if (model.AtmModule.IASWRAD == (int)SolarRadiation.Fast_Slow)
                {
                    WriteTableRow(writer, "Solar Radiation", "Use fast/slow extinction coefficients");
                }
                else if (model.AtmModule.IASWRAD == (int)SolarRadiation.Spatial_Temp)
                {
                    WriteTableRow(writer, "Solar Radiation", "Spatially & temporally varying extinction coefficients");
                }
            }
            else
            {
                WriteTableRow(writer, "Solar Radiation", "Ignored");
            }

            WriteTableCategoryRow(writer, "Bed Heat/Temperature");
            if (model.AtmModule.HTBED1 > 0 || model.AtmModule.HTBED2 > 0)
            {
                WriteTableRow(writer, "Bed Heat Exchange", "Computed");
            }
            else
            {
                WriteTableRow(writer, "Bed Heat Exchange", "Ignored");
            }
            // TEMBO also acts as a switch. A positive value means the bed temperature varies; zero
            // or a negative value is shown as a constant equal to its absolute value, so TEMBO =
            // -4 prints "Constant @ 4 degrees C".
            if (model.AtmModule.TEMBO > 0)
            {
                WriteTableRow(writer, "Bed Temperature", "Varies");
            }
            else
            {
                WriteTableRow(writer, "Bed Temperature", "Constant @ " + Math.Abs(model.AtmModule.TEMBO) + " degrees C");
            }

            WriteTableCategoryRow(writer, "Surface Losses/Gains");
            // Evaporation is described only when ISTRAN[2] and IEvap are both positive. The named
            // options are tested first, so the final greater-than-EFDC branch catches only the
            // remaining higher codes. A Rainfall row is added whenever this branch is taken.
            if (model.ISTRAN[2] > 0 && model.AtmModule.IEvap > 0)
            {
                if (model.AtmModule.IEvap == (int)Evaporation.ASER)
                {
                    WriteTableRow(writer, "Surface Evaporative Losses", "Uses data from the atmospheric data series ASER");
                }
                else if (model.AtmModule.IEvap == (int)Evaporation.EFDC)
                {
                    WriteTableRow(writer, "Surface Evaporative Losses", "Using EFDC+ original approach");
                }
                else if (model.AtmModule.IEvap == (int)Evaporation.COARE)
                {
                    WriteTableRow(writer, "Surface Evaporative Losses", "Using COARE 3.6 approach");
                }
                else if (model.AtmModule.IEvap > (int)Evaporation.EFDC)
                {
                    WriteTableRow(writer, "Surface Evaporative Losses", "Computed using wind functions");
                }
                WriteTableRow(writer, "Rainfall", "Uses rainfall from the ASER data series");
            }
            else
            {
                WriteTableRow(writer, "Surface Evaporative Losses and Rainfall", "Ignored");
            }

            WriteTableCategoryRow(writer, "Initial Conditions");
            // The IC block comes in non-table form: Mean, Min and Max rows in the chosen
            // temperature unit, or the text N/A.
            writer.WriteLine(TemperatureICStatistics(model, false, true));
            WriteTableCategoryRow(writer, "Atmospheric Data");
            WriteTableRow(writer, "Number of Atmospheric Series", model.AtmModule.ASER.Count.ToString());
            WriteTableCategoryRow(writer, "Time Series Data");
            WriteTableRow(writer, "Number of Temperature Series", (model.TSER != null ? model.TSER.Count.ToString() : "0"));
            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }

        /// <summary>
        /// A shorter temperature summary: the surface heat exchange submodel, the evaporation
        /// option and, when ice is on, the ice computation option. The heading is "Temperature -
        /// General" for a separate report and "Temperature" when embedded.
        /// </summary>
        public static string TemperatureGeneralReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();

            if (isSeparated)
            {
                WriteReportHeader(writer, "Temperature - General", isSeparated);
            }
            else
            {
                WriteReportHeader(writer, "Temperature", isSeparated);
            }

            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Heat/Temperature");

            WriteTableRow(writer, "Surface Heat Exchange Submodel", EVRALIX.Common.Utilities.GetDescription((HeatExchange)model.ISTOPT[2]));

            string evapStr = "";
            // Each Evaporation value maps to a fixed phrase. An unrecognised code leaves evapStr
            // empty, and the row is still written with a blank value.
            switch (model.AtmModule.IEvap)
            {
                case (int)Evaporation.None:
                    evapStr = "Do Not Include Evaporation"; break;
                case (int)Evaporation.ASER:
                    evapStr = "Use Evaporation from ASER"; break;
                case (int)Evaporation.EFDC:
                    evapStr = "Compute EFDC+ Original"; break;
                case (int)Evaporation.WF:
                    evapStr = "Compute wind function using WINDFA, WINDFB, WINDFC"; break;
                case (int)Evaporation.RyanHarleman:
                    evapStr = "Compute using Ryan-Harleman"; break;
                case (int)Evaporation.COARE:
                    evapStr = "Compute using COARE 3.6"; break;
                default:
                    break;
            }
            WriteTableRow(writer, "Evaporation Options for Water Balance", evapStr);

            WriteTableCategoryRow(writer, "Ice Options");

            string iceStr = "";
            // When ice is off, or ISICE matches none of the listed cases, the ice row is written
            // with an empty value.
            if (model.IsIceOn)
            {
                switch (model.ISICE)
                {
                    case (int)Ice.DisableIceModel:
                        iceStr = "Disable Ice Model";
                        break;
                    case (int)Ice.ExternalIce:
                        iceStr = "External Ice Time Series (ISER & ICERMAP)";
                        break;
                    case (int)Ice.SpecifiedCover:
                        iceStr = "Specified ON/OFF Ice Cover";
                        break;
                    case (int)Ice.IceCoupled:
                        iceStr = "Heat Coupled Ice Model";
                        break;
                    case (int)Ice.Coupled:
                        iceStr = "Heat Coupled Ice Model with Frazil Transport";
                        break;
                    default:
                        break;
                }
            }

            WriteTableRow(writer, "Ice Computational Option", iceStr);

            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
            {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }
        #endregion

    }
}
