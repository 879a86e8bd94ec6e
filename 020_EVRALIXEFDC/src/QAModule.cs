/*
 * Runs input-quality checks on a model and its time series and reports problems through
 * LimitedLogger or, in DataseriesRanges, through dialogs. BcGroupLevelCheck compares the initial
 * water surface of each open-boundary cell with the boundary level at the run start time.
 * DataseriesRanges scans series values against a range and can clamp them in place after the user
 * confirms. CheckTempIC, ATMCheck and WSERCheck test initial temperatures, atmospheric columns and
 * time ordering; ATMCheck and WSERCheck keep checking after a failure and return false at the end.
 * SeriesLabel and CheckIncreasingTimes are shared helpers that give each logged series a 1-based
 * number, an optional name and the file name.
 */
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.Transport;
using EVRALIX.EFDC.Properties;
using FastDeepCloner;
using Sentry;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class QAModule
    {
        /// <summary>
        /// The boundary level is computed once per group at the run start time and compared with
        /// bed elevation plus depth of each of the group's cells, with 0.02 passed to IsClose as
        /// the allowed difference.
        /// </summary>
        public static void BcGroupLevelCheck(Model model, bool showMsg = false)
        {
            var InvalidInfo = string.Empty;
            var max = 0.02f;

            foreach (OpenBcGroup bc in model.BoundaryConditionRepository.BcGroupLevel)
            {
                var start = model.JsonInputData.RunControl.Timing.StartTime;
                WSELDataSeries wser = null;
                HarmonicDataSeries harmonic = null;

                // PrimaryId and SecondaryId are 1-based indices into PSER and HARSER; zero,
                // negative or too large ids leave the series null, e.g. PrimaryId 3 needs at least
                // 3 entries in PSER and picks PSER[2].
                if (bc.PrimaryId > 0 && model.PSER != null && bc.PrimaryId - 1 < model.PSER.Count)
                    wser = model.PSER[bc.PrimaryId - 1];

                if (bc.SecondaryId > 0 && model.HARSER != null && bc.SecondaryId - 1 < model.HARSER.Count)
                    harmonic = model.HARSER[bc.SecondaryId - 1];

                var bcLevel = bc.Get_CurBCHead(model, wser, harmonic, (int)bc.Type, start);
                foreach (BcLevelCell cell in bc.Cells)
                {
                    if (cell.Options == null)
                        continue;
                    // A cell at column 0 and row 0 is treated as having no grid location and is
                    // skipped.
                    if (cell.Options.column_idx == 0 && cell.Options.row_idx == 0)
                        continue;

                    var mCell = model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);

                    if (mCell == null)
                        continue;

                    // A warning is logged only when showMsg is set, and the break then ends the
                    // scan of that group, so each group warns at most once.
                    if (!MathHelpers.IsClose(mCell.BELV + mCell.Depth, bcLevel, max))
                    {
                        if (showMsg)
                        {
                            LimitedLogger.Log("Warning: Difference of WL between IC and water level series at Open BC [{0}] might lead to instability.", bc.Options.Name);

                            break;
                        }
                    }
                }
            }
        }

        #region Data check

        /// <summary>
        /// Checks every value column of every series against [min, max]. With reset it asks the
        /// user and clamps on Yes; without it, it only logs. A null or empty list, and series with
        /// null Values, are skipped.
        /// </summary>
        public static void DataseriesRanges<T>(Model model, List<T> list, string filename,
            float min = 0, float max = 100, bool reset = true) where T : DataSeries
        {
            if (list == null || list.Count == 0)
                return;

            // gMin and gMax span all series and decide whether any message is built; if every
            // series has null Values they keep their starting extremes, no range test fails and
            // nothing is shown.
            var gMin = float.MaxValue;
            var gMax = float.MinValue;
            var invalidSeries = string.Empty;

            foreach (var item in list)
            {
                var series = item;
                // Per-series extremes only decide which series names go into the message, e.g.
                // with the default 0 to 100 a series holding 120 is listed by name.
                var min2 = float.MaxValue;
                var max2 = float.MinValue;

                if (series.Values != null)
                {
                    for (var i = 0; i < series.RowCnt; i++)
                    {
                        for (var j = 0; j < series.ColCnt; j++) // Values holds no time column (Times is separate)
                        {
                            if (series.Values[i, j] > gMax) gMax = series.Values[i, j];
                            if (series.Values[i, j] < gMin) gMin = series.Values[i, j];

                            if (series.Values[i, j] > max2) max2 = series.Values[i, j];
                            if (series.Values[i, j] < min2) min2 = series.Values[i, j];
                        }
                    }

                    if (min2 < min || max2 > max)
                    {
                        invalidSeries += invalidSeries == string.Empty ? series.Name : "," + series.Name;
                    }
                }
            }

            var str = "";

            if (gMin < min || gMax > max)
            {
                str = "Found some invalid values";
                if (!string.IsNullOrEmpty(invalidSeries))
                    str += " in the following series: " + invalidSeries;

                if (!string.IsNullOrEmpty(filename))
                    str += " of " + filename;

                str += string.Format(@". The valid range is from {0} to {1}.", min, max);
                // The question is appended only when reset is set, because only that path shows a
                // Yes/No dialog.
                if (reset)
                    str += "\nDo you want to reset invalid values?";
            }

            if (!string.IsNullOrEmpty(str))
            {
                if (reset)
                {
                    if (DialogService.Show(str, EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        var count = 0;

                        foreach (var series in list)
                        {
                            if (series.Values != null)
                                for (var i = 0; i < series.RowCnt; i++)
                                    for (var j = 0; j < series.ColCnt; j++)
                                    {
                                        // Values above max are set to max and those below min are
                                        // set to min; each change adds one to count, which is then
                                        // shown in a second dialog.
                                        if (series.Values[i, j] > max)
                                        {
                                            series.Values[i, j] = max;
                                            count++;
                                        }

                                        if (series.Values[i, j] < min)
                                        {
                                            series.Values[i, j] = min;
                                            count++;
                                        }
                                    }
                        }

                        str = $"{count} values are reset.";
                        DialogService.Show(str, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                    LimitedLogger.Log($"Warning: {str}");
            }
        }

        /// <summary>
        /// Scans a jagged [k][i][j] temperature array for its extremes and logs one warning for the
        /// below 0, above 100 °C or both case; a null array returns at once and empty arrays leave
        /// the extremes at their start values, so nothing is logged.
        /// </summary>
        public static void CheckTempIC(float[][][] IC)
        {
            if (IC == null)
                return;

            var min = float.MaxValue;
            var max = float.MinValue;

            for (var k = 0; k < IC.Length; k++)
                for (var i = 0; i < IC[k].Length; i++)
                    for (var j = 0; j < IC[k][i].Length; j++)
                    {
                        if (IC[k][i][j] > max) max = IC[k][i][j];
                        if (IC[k][i][j] < min) min = IC[k][i][j];
                    }

            var str = "";

            if (min < 0 && max > 100)
            {
                str = "Negative IC temperatures and IC temperature greater than 100° Celsius were found.";
            }
            else if (min < 0)
            {
                str = "Negative IC temperatures were found.";
            }
            else if (max > 100)
            {
                str = "IC Temperatures greater than 100° Celsius were found.";
            }

            if (!string.IsNullOrEmpty(str))
                LimitedLogger.Log($"Warning: {str}");
        }

        /// <summary>
        /// Builds the name used in log messages, e.g. index 2, name "Tide" and file "aser.inp" give
        /// "Series 2 (Tide) of aser.inp"; a blank name, or one equal to "Series 2", is left out.
        /// </summary>
        private static string SeriesLabel(DataSeries series, int index, string fileName)
        {
            var label = string.Format("Series {0}", index);
            var seriesName = series?.Name?.Trim();

            if (!string.IsNullOrEmpty(seriesName) && seriesName != label)
            {
                label += string.Format(" ({0})", seriesName);
            }

            if (!string.IsNullOrEmpty(fileName))
            {
                label += " of " + fileName;
            }

            return label;
        }

        // Returns true when every record in the series has a time that is greater than or equal
        // to the previous record. Otherwise logs a warning with the number of such records and
        // the first occurrence, and returns false.
        private static bool CheckIncreasingTimes(DataSeries series, int index, string fileName)
        {
            if (series?.Times == null)
                return true;

            var violations = 0;
            var firstIndex = -1;

            for (var i = 1; i < series.RowCnt; i++)
            {
                // Written as a negated >= so a NaN time also counts as a violation, while equal
                // consecutive times pass.
                if (!(series.Times[i] >= series.Times[i - 1]))
                {
                    violations++;
                    if (firstIndex < 0)
                        firstIndex = i;
                }
            }

            if (violations == 0)
                return true;

            // firstIndex is at least 1 here, so the previous record exists; the record is reported
            // 1-based, e.g. times 0, 1, 0.5, 2 report record 3 with time 0.5 after 1.
            LimitedLogger.Log(
                "Warning: Found {0} record(s) that do not increase in time in {1}. First occurrence at record {2}: time = {3} but the previous time = {4}.",
                violations,
                SeriesLabel(series, index, fileName),
                firstIndex + 1,
                series.Times[firstIndex],
                series.Times[firstIndex - 1]);

            return false;
        }

        /// <summary>
        /// Each series gets a 1-based index for its label, and every failing check logs its own
        /// warning and clears isValid without stopping, so one call reports all problems across all
        /// series.
        /// </summary>
        public static bool ATMCheck(List<AtmosphericDataSeries> list, string fileName)
        {
            var isValid = true;
            var index = 0;

            foreach (AtmosphericDataSeries series in list)
            {
                index++;

                // Time must increase through every record of the series
                if (!CheckIncreasingTimes(series, index, fileName))
                    isValid = false;

                var minP = float.MaxValue;
                var maxP = float.MinValue;

                var minH = float.MaxValue;
                var maxH = float.MinValue;

                var minC = float.MaxValue;
                var maxC = float.MinValue;

                var invalidSeries = "";

                // Column 0 is checked as pressure (700 to 1200), column 2 as relative humidity (0
                // to 1) and column 6 as cloud cover fraction (0 to 1); other columns are not
                // range-checked.
                for (var i = 0; i < series.RowCnt; i++)
                {
                    if (series.Values[i, 0] > maxP) maxP = series.Values[i, 0];
                    if (series.Values[i, 0] < minP) minP = series.Values[i, 0];

                    if (series.Values[i, 2] > maxH) maxH = series.Values[i, 2];
                    if (series.Values[i, 2] < minH) minH = series.Values[i, 2];

                    if (series.Values[i, 6] > maxC) maxC = series.Values[i, 6];
                    if (series.Values[i, 6] < minC) minC = series.Values[i, 6];
                }

                if (minP < 700 || maxP > 1200)
                {
                    invalidSeries = string.Format(@"Found invalid atmospheric pressure values in {0}. The valid range is from {1} to {2}.", SeriesLabel(series, index, fileName), 700, 1200);
                    LimitedLogger.Log($"Warning: {invalidSeries}");
                    isValid = false;
                }

                if (minH < 0 || maxH > 1)
                {
                    invalidSeries = string.Format(@"Found invalid relative humidity values in {0}. The valid range is from {1} to {2}.", SeriesLabel(series, index, fileName), 0, 1);
                    LimitedLogger.Log($"Warning: {invalidSeries}");
                    isValid = false;
                }

                if (minC < 0 || maxC > 1)
                {
                    invalidSeries = string.Format(@"Found invalid cloud cover fraction in {0}. The valid range is from {1} to {2}.", SeriesLabel(series, index, fileName), 0, 1);
                    LimitedLogger.Log($"Warning: {invalidSeries}");
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Only time ordering is checked for wind series; every series is checked even after one
        /// fails, and the first series is labelled 1.
        /// </summary>
        public static bool WSERCheck(List<WindDataSeries> list, string fileName)
        {
            var isValid = true;
            var index = 0;

            // Time must increase through every record of every series
            foreach (WindDataSeries series in list)
            {
                index++;
                if (!CheckIncreasingTimes(series, index, fileName))
                    isValid = false;
            }

            return isValid;
        }

        #endregion
    }
}
