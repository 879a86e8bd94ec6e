/*
 * Runs input checks on a model and reports problems mostly as console warnings. BcGroupLevelCheck
 * compares the initial water surface at open-boundary cells with each group's head at the start
 * time. DataseriesRanges scans data series against a range and, when allowed, asks through a
 * dialog whether to clamp offending values. CheckTempIC scans initial temperatures, and ATMCheck
 * tests three atmospheric columns and returns whether all passed. The methods are static and share
 * no state.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class QAModule
    {
        /// <summary>
        /// check data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="showMsg"></param>
        public static void BcGroupLevelCheck(Model model, bool showMsg = false)
        {
            string msg = string.Empty;
            float len = 0.02f;
            double curTime = model.Timing.TBEGIN;
            foreach (BoundaryGroup group in model.BcGroupLevel)
            {
                WSELDataSeries serObj = null;
                HarmonicDataSeries harmonicObj = null;
                // PrimaryId and SecondaryId are 1-based positions in PSER and HARSER; an id of 0
                // or one past the list end leaves that series null instead of indexing out of
                // range.
                if(group.PrimaryId > 0 && model.PSER != null && group.PrimaryId - 1 < model.PSER.Count)
                {
                    serObj = model.PSER[group.PrimaryId - 1];
                }
                if (group.SecondaryId > 0 && model.HARSER != null && group.SecondaryId - 1 < model.HARSER.Count)
                {
                    harmonicObj = model.HARSER[group.SecondaryId - 1];
                }
                // The head is worked out once per group at TBEGIN and compared with every cell of
                // that group.
                double value = BoundaryLayer.Get_CurBCHead(model, group, serObj, harmonicObj, (int)group.Type, curTime);
                foreach (BcLevelCell inBc in group.Cells)
                {
                    // A cell with both IBBC and JBBC equal to 0 is skipped, and so is a null
                    // result from the grid lookup.
                    if (inBc.IBBC != 0 || inBc.JBBC != 0)
                    {
                        Cell cell = model.Grid.Cell(inBc.IBBC, inBc.JBBC);
                        if (cell != null)
                        {
                            // The initial water surface is bed elevation plus depth, so BELV 1.0
                            // and Depth 2.5 give 3.5, which is compared with the head using 0.02
                            // as the closeness argument.
                            if (!Utilities.IsClose(cell.BELV + cell.Depth, value, len))
                            {
                                if (showMsg)
                                {
                                    Console.WriteLine("Warning: Difference of WL between IC and water level series at Open BC [{0}] might lead to instability.", group.Name);
                                    // The break ends the scan of this group's cells, so at most
                                    // one warning is printed per group; with showMsg false nothing
                                    // is printed and every cell is visited.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// check the value ranges of the data series
        /// </summary>
        /// <param name="list"></param>
        /// <param name="filename"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public static void DataseriesRanges<T>(Model model, List<T> list, string filename, float min = 0, float max = 100, bool reset = true) where T : EFDC_DataSeries
        {
            // A null or empty list returns at once with no message.
            if (list == null)
            {
                return;
            }
            if (list.Count == 0)
            {
                return;
            }
            // min1 and max1 track the extremes over all series, and minV and maxV track those of
            // the current series only; the sentinels start at opposite ends of the float range so
            // the first value replaces both.
            float min1 = float.MaxValue;
            float max1 = float.MinValue;
            string names = string.Empty;
            string msg;

            foreach (T child in list)
            {
                EFDC_DataSeries series = (EFDC_DataSeries)child;
                float minV = float.MaxValue;
                float maxV = float.MinValue;

                // A series with null Values is left out of both the scan and the reset.
                if (series.Values != null)
                {
                    for (int i = 0; i < series.RowCnt; i++)
                    {
                        // Every column is scanned. Times are kept apart from Values, so column 0
                        // is the first layer, not a time column.
                        for (int j = 0; j < series.ColCnt; j++)
                        {
                            if (series.Values[i, j] > max1)
                            {
                                max1 = series.Values[i, j];
                            }
                            if (series.Values[i, j] < min1)
                            {
                                min1 = series.Values[i, j];
                            }
                            if (series.Values[i, j] > maxV)
                            {
                                maxV = series.Values[i, j];
                            }
                            if (series.Values[i, j] < minV)
                            {
                                minV = series.Values[i, j];
                            }
                        }
                    }
                    // A series with no rows keeps minV at float.MaxValue and maxV at
                    // float.MinValue, so it is never listed. With min 0 and max 100, series A
                    // holding 5 and 120 and series B holding -1 and 3 are both listed, giving
                    // names "A,B".
                    if (minV < min || maxV > max)
                    {
                        names += names == string.Empty ? series.Name : "," + series.Name;
                    }
                }

            }
            msg = "";
            // The overall extremes fall outside the range exactly when some scanned series does,
            // so the series that caused the message have already been added to names.
            if (min1 < min || max1 > max)
            {
                msg = "Found some invalid values";
                if (!string.IsNullOrEmpty(names))
                {
                    msg += " in the following series: " + names;
                }
                if (!string.IsNullOrEmpty(filename))
                {
                    msg += " of " + filename;
                }
                msg += string.Format(". The valid range is from {0} to {1}.", min, max);
                // The reset question is added only when reset is true, because only then is the
                // message shown in a Yes/No dialog; otherwise it goes to the console as a warning.
                if (reset)
                {
                    msg += "\nDo you want to reset invalid values?";
                }
            }

            if (!string.IsNullOrEmpty(msg))
            {
                if (reset)
                {
                    // Values change only on a Yes answer; a No leaves the series untouched and
                    // prints nothing.
                    if (DialogService.Show(msg, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        int count = 0;
                        foreach (T child in list)
                        {
                            EFDC_DataSeries series = (EFDC_DataSeries)child;
                            if (series.Values != null)
                            {
                                for (int i = 0; i < series.RowCnt; i++)
                                {
                                    // The reset loop starts at column 0, like the scan above.
                                    for (int j = 0; j < series.ColCnt; j++)
                                    {
                                        // Each value above max is set to max and each below min is
                                        // set to min, and count rises by one per change; in the
                                        // example above, 120 becomes 100 and -1 becomes 0, and the
                                        // report reads "2 values are reset."
                                        if (series.Values[i, j] > max)
                                        {
                                            series.Values[i, j] = max;
                                            count += 1;
                                        }
                                        if (series.Values[i, j] < min)
                                        {
                                            series.Values[i, j] = min;
                                            count += 1;
                                        }
                                    }
                                }
                            }
                        }
                        msg = string.Format("{0} values are reset.", count);
                        DialogService.Show(msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    System.Console.WriteLine("Warning: " + msg);
                }
            }
        }

        /// <summary>
        /// temperature
        /// </summary>
        /// <param name="IC"></param>
        public static void CheckTempIC(float[][][] IC)
        {
            // A null IC returns without a message; otherwise every element of the [m][l][k] arrays
            // is scanned for the lowest and highest temperature.
            if (IC == null)
            {
                return;
            }
            float min1 = float.MaxValue;
            float max1 = float.MinValue;
            string msg;
            for (int m = 0; m < IC.Length; m++)
            {
                for (int l = 0; l < IC[m].Length; l++)
                {
                    for (int k = 0; k < IC[m][l].Length; k++)
                    {
                        if (IC[m][l][k] > max1)
                        {
                            max1 = IC[m][l][k];
                        }
                        if (IC[m][l][k] < min1)
                        {
                            min1 = IC[m][l][k];
                        }
                    }
                }
            }
            // The bounds of 0 and 100 degrees Celsius pick one of three messages; for example, min
            // -2 and max 40 give only the negative-temperature message. If every inner array is
            // empty, the sentinels stay in place, both tests fail and nothing is printed.
            msg = "";
            if (min1 < 0 && max1 > 100)
            {
                msg = "Negative IC temperatures and IC temperature greater than 100° Celsius were found.";
            }
            else if (min1 < 0)
            {
                msg = "Negative IC temperatures were found.";
            }
            else if (max1 > 100)
            {
                msg = "IC Temperatures greater than 100° Celsius were found.";
            }
            if (!string.IsNullOrEmpty(msg))
            {
                System.Console.WriteLine("Warning: " + msg);
            }
        }

        /// <summary>
        /// ATM
        /// </summary>
        /// <param name="list"></param>
        /// <param name="fileName"></param>
        public static bool ATMCheck(List<AtmosphericDataSeries> list, string fileName)
        {
            // Returns true only when none of the three checks fails; an empty list leaves all
            // extremes at their sentinels, so it returns true.
            bool isValid = true;
            float press_min = float.MaxValue;
            float press_max = float.MinValue;

            float humidity_min = float.MaxValue;
            float humidity_max = float.MinValue;
            float cover_min = float.MaxValue;
            float cover_max = float.MinValue;
            string msg;
            foreach (AtmosphericDataSeries item in list)
            {
                // Columns 0, 2 and 6 of each row are read as pressure, relative humidity and cloud
                // cover, as the messages below name them. Rows from all series are pooled into one
                // set of extremes.
                for (int i = 0; i < item.RowCnt; i++)
                {
                    if (item.Values[i, 0] > press_max)
                    {
                        press_max = item.Values[i, 0];
                    }
                    if (item.Values[i, 0] < press_min)
                    {
                        press_min = item.Values[i, 0];
                    }
                    if (item.Values[i, 2] > humidity_max)
                    {
                        humidity_max = item.Values[i, 2];
                    }
                    if (item.Values[i, 2] < humidity_min)
                    {
                        humidity_min = item.Values[i, 2];
                    }
                    if (item.Values[i, 6] > cover_max)
                    {
                        cover_max = item.Values[i, 6];
                    }
                    if (item.Values[i, 6] < cover_min)
                    {
                        cover_min = item.Values[i, 6];
                    }
                }
            }

            msg = "";
            // Pressure must stay within 700 to 1200; a single reading of 650 anywhere in the list
            // fails the whole check.
            if (press_min < 700 || press_max > 1200)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    msg = string.Format("Found some Atmospheric Pressure invalid values. The valid range is from {0} to {1}.", 700, 1200);
                }
                else
                {
                    msg = string.Format("Found some invalid Atmospheric Pressure values in {0} file. The valid range is from {1} to {2}.", fileName, 700, 1200);
                }
                Console.WriteLine("Warning: " + msg);
                isValid = false;
            }

            // Humidity is held to the fraction range 0 to 1, so a value given as a percentage,
            // such as 85, fails.
            if (humidity_min < 0 || humidity_max > 1f)
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    msg += Environment.NewLine;
                }
                if (string.IsNullOrEmpty(fileName))
                {
                    msg = string.Format("Found some Relative Humidity invalid values. The valid range is from {0} to {1}.", 0, 1);
                }
                else
                {
                    msg = string.Format("Found some invalid Relative Humidity values in {0} file. The valid range is from {1} to {2}.", fileName, 0, 1);
                }
                Console.WriteLine("Warning: " + msg);
                isValid = false;
            }
            // Cloud cover uses the same 0 to 1 range. Each failed check prints its own warning and
            // clears isValid, and the later checks still run.
            if (cover_min < 0 || cover_max > 1f)
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    msg += Environment.NewLine;
                }
                if (string.IsNullOrEmpty(fileName))
                {
                    msg = string.Format("Found some Cloud Cover invalid values. The valid range is from {0} to {1}.", 0, 1);
                }
                else
                {
                    msg = string.Format("Found some invalid Cloud Cover values in {0} file. The valid range is from {1} to {2}.", fileName, 0, 1);
                }
                Console.WriteLine("Warning: " + msg);
                isValid = false;
            }
            return isValid;
        }

    }

}
