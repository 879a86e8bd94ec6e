/*
 * Deletes every record whose time lies inside an inclusive start/stop window, which the user
 * enters in days, from each time series the model holds. The click handler fills a two-field
 * option dialog with the model's Timing.TBEGIN and TEND and reads the edited text back after OK.
 * It then walks each collection in turn: WindModule.WSER, AtmModule.ASER, the PSER, QSER, QWRSR,
 * QCTLSER, SSER and TSER lists, IceModule.ISER, DSER, TXSER, SDSER, SNSER, and the three WQModule
 * lists. Every series is rebuilt the same way: filter its times, allocate a value array sized to
 * the kept rows, copy the surviving rows in order, then replace Values, Times and RowCnt. Each
 * series is handled on its own, so series with different time steps lose different numbers of
 * rows.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Hydrodynamic;
using EVRALIX.EFDC.Miscellaneous;
using EVRALIX.EFDC.SedZDLayers;
using EVRALIXChart;
using EEMainDLL;
using Microsoft.VisualBasic;
using MognoDbFunctions;
using Newtonsoft.Json;
using Control = System.Windows.Forms.Control;
using TreeView = System.Windows.Forms.TreeView;
using TreeViewEventArgs = System.Windows.Forms.TreeViewEventArgs;

// ReSharper disable InconsistentNaming
namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
	{
        /// <summary>
        /// All work happens only after the dialog returns OK, so cancelling leaves every series as
        /// it was. The handler changes only the in-memory model, and it keeps no copy of the arrays
        /// it replaces, so this method cannot bring the deleted rows back.
        /// </summary>
        private void DeleteAllDataSeriesClick(object sender, EventArgs e)
        {
            // ask for start and stop time to remove all data.
            Generic_Options opt = default;

            // The two option rows are index 0 for the start and index 1 for the stop. The three
            // parallel arrays below are sized from nOpts, so adding a field means raising nOpts
            // first.
            opt.Caption = "Time Series Start/Stop";
            opt.nOpts = 2;

            opt.Prompt = new string[opt.nOpts];
            opt.Def = new string[opt.nOpts];
            // No tooltip text is assigned, so every DefToolTips entry stays null.
            opt.DefToolTips = new string[opt.nOpts];

            opt.Prompt[0] = "Start (day):";
            opt.Prompt[1] = "Stop (day):";
            // The defaults are the model's TBEGIN and TEND. Pressing OK without edits therefore
            // removes every row from TBEGIN through TEND inclusive; with 0 and 365, a row at 365
            // goes and a row at 400 stays.
            opt.Def[0] = m_model.Timing.TBEGIN.ToString();
            opt.Def[1] = m_model.Timing.TEND.ToString();

            // The entered values are read back from opt.Def after the dialog closes, so the edited
            // text has to end up in those same two slots.
            frmOptionView OView = new(opt, null);
            // Any result other than OK, including Cancel or closing the window, skips the whole
            // deletion.
            if ((int)OView.ShowDialog() == (int)DialogResult.OK)
            {
                // double.Parse uses the current culture, the same culture the ToString calls above
                // used. Text that is not a number throws here, before any series has been changed.
                double StartTime = double.Parse(opt.Def[0]);
                // If Start exceeds Stop, no time can be both at least Start and at most Stop. With
                // Start 5 and Stop 2, every series is rebuilt with all of its rows.
                double EndTime = double.Parse(opt.Def[1]);
                int stime = 0;
                int etime = 0;

                // This block runs only when WSER exists and has entries, and WindModule itself
                // must be non-null to reach that test.
                if (m_model.WindModule.WSER != null && m_model.WindModule.WSER.Count > 0)
                {
                    // Each series is cut on its own times. With window 1 to 2, a series with times
                    // {0,1,2} keeps {0}, and one with {0,2,4} keeps {0,4}.
                    for (int cnt = 0; cnt < m_model.WindModule.WSER.Count; cnt++)
                    {
                        // Worked example for the steps below: Times {0,1,2,3,4}, StartTime 1,
                        // EndTime 3. The list copy drops 1, 2 and 3 and keeps {0,4}. The series'
                        // own Times array is not touched until after the copy loop.
                        List<double> times = ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The new array has exactly times.Count rows and the series' own column
                        // count, so 2 rows by ColCnt in the example. If the whole series lies
                        // inside the window, times.Count is 0 and the array has no rows.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).ColCnt];

                        // iCount is the next row to write in the new array, and it moves only when
                        // a row is kept.
                        int iCount = 0;
                        // Times still refers to the old array at this point, so the loop visits
                        // every original row once, in its stored order.
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times.Length; i++)
                        {
                            // Rows whose time lies outside the start/stop window are copied in
                            // order. In the example, original rows 0 and 4 land in new rows 0 and 1.
                            if (!(((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times[i] <= EndTime))
                            {
                                // The test above uses the same inclusive bounds as RemoveAll. The
                                // number of rows that reach this copy therefore equals
                                // times.Count, which is what lets iCount index the smaller array.
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).ColCnt; l++)
                                {
                                    // Row i of the old 2-D array maps to row iCount of the new
                                    // one; the first index is the time row and the second the
                                    // column.
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Values[i, l];
                                }

                                // iCount stops at the last row of the new array, so the write
                                // index never passes times.Count - 1.
                                if (iCount < times.Count - 1)
                                {
                                    // In the example, iCount goes from 0 to 1 after row 0 is
                                    // copied. After row 4 the test 1 < 1 fails, so it stays at 1,
                                    // the last slot.
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.WindModule.WSER[cnt]).Times.Length;
                    }
                }

                // ASER series get the same rebuild as WSER, with the same StartTime/EndTime pair.
                // A time present in both a WSER series and an ASER series is therefore cut from
                // both.
                if (m_model.AtmModule.ASER != null && m_model.AtmModule.ASER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.AtmModule.ASER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The width comes from each series' own ColCnt, so ASER series of
                        // different widths each keep their width.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times.Length; i++)
                        {
                            // A row at exactly StartTime or EndTime is inside the window and is
                            // dropped, because both comparisons include equality. With StartTime
                            // 1, a row at 0.999 is kept.
                            if (!(((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).ColCnt; l++)
                                {
                                    // ColCnt is used as the column bound when reading, so it must
                                    // not exceed the second dimension of the existing Values.
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.AtmModule.ASER[cnt]).Times.Length;
                    }
                }

                // PSER is read directly from m_model rather than from a module. The steps match:
                // filter the times, size a ColCnt-wide array, copy the kept rows, replace.
                if (m_model.PSER != null && m_model.PSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.PSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.PSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.PSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.PSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // If every PSER time lies outside the window, times.Count equals the
                        // original row count and the new array becomes a full copy of the old one.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.PSER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.PSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.PSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.PSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.PSER[cnt]).ColCnt; l++)
                                {
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.PSER[cnt]).Values[i, l];
                                }

                                // When times.Count is 0 this test is never reached, because no row
                                // passes the outside-window check above.
                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.PSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.PSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.PSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.PSER[cnt]).Times.Length;
                    }
                }

                // QSER series follow the same row-wise rebuild.
                if (m_model.QSER != null && m_model.QSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.QSER.Count; cnt++)
                    {
                        // A window whose start equals its stop removes only rows at that exact
                        // time. Times {10, 10.5, 11} with window 10.5 to 10.5 keep {10, 11}.
                        List<double> times = ((EFDC_DataSeries)m_model.QSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.QSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.QSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // In that trace the array is 2 rows by ColCnt columns, one row per kept
                        // time.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.QSER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.QSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.QSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.QSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.QSER[cnt]).ColCnt; l++)
                                {
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.QSER[cnt]).Values[i, l];
                                }

                                // The clamp leaves iCount on the final row index once the last
                                // kept row has been written.
                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.QSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.QSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.QSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.QSER[cnt]).Times.Length;
                    }
                }

                // QWRSR series are rebuilt with the same filter and copy.
                if (m_model.QWRSR != null && m_model.QWRSR.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.QWRSR.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.QWRSR[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times.Length; i++)
                        {
                            // These are plain double comparisons, so a stored time of 2.0000001
                            // lies outside a window ending at 2 and is kept.
                            if (!(((EFDC_DataSeries)m_model.QWRSR[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.QWRSR[cnt]).ColCnt; l++)
                                {
                                    // Column values move unchanged; only their row position shifts
                                    // up by the number of dropped rows before them.
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.QWRSR[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.QWRSR[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.QWRSR[cnt]).RowCnt = ((EFDC_DataSeries)m_model.QWRSR[cnt]).Times.Length;
                    }
                }

                // QCTLSER series are rebuilt with the same steps.
                if (m_model.QCTLSER != null && m_model.QCTLSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.QCTLSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.QCTLSER[cnt]).ColCnt];

                        int iCount = 0;
                        // After this loop the series gets the new Values, then the new Times, then
                        // RowCnt set from the new Times length. RowCnt must come after the Times
                        // assignment to pick up the reduced count.
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.QCTLSER[cnt]).ColCnt; l++)
                                {
                                    // With Times {0,1,2,3,4} and window 1 to 3, old row 4 is
                                    // written to new row 1 here.
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.QCTLSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.QCTLSER[cnt]).Times.Length;
                    }
                }

                // SSER series are processed the same way.
                if (m_model.SSER != null && m_model.SSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.SSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.SSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.SSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.SSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // Sized before copying, so every write index from 0 to times.Count - 1
                        // already exists.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.SSER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.SSER[cnt]).Times.Length; i++)
                        {
                            // Rows are tested one at a time against the window, so kept rows keep
                            // their original relative order.
                            if (!(((EFDC_DataSeries)m_model.SSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.SSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.SSER[cnt]).ColCnt; l++)
                                {
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.SSER[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.SSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.SSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.SSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.SSER[cnt]).Times.Length;
                    }
                }

                // TSER series follow the same procedure.
                if (m_model.TSER != null && m_model.TSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.TSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.TSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.TSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.TSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // A series with a ColCnt of 0 gets an array with no columns, and the inner
                        // copy loop does nothing.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.TSER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.TSER[cnt]).Times.Length; i++)
                        {
                            // Only rows outside the inclusive window reach the copy; rows inside
                            // it are skipped without moving iCount.
                            if (!(((EFDC_DataSeries)m_model.TSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.TSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.TSER[cnt]).ColCnt; l++)
                                {
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.TSER[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.TSER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.TSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.TSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.TSER[cnt]).Times.Length;
                    }
                }

                // ISER requires IceModule to be non-null before its list is tested; after that,
                // its series get the same 2-D rebuild.
                if (m_model.IceModule.ISER != null && m_model.IceModule.ISER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.IceModule.ISER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // As in the other 2-D lists, the first index is the time row and the
                        // second runs to this series' ColCnt.
                        float[,] values = new float[times.Count, ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).ColCnt; l++)
                                {
                                    values[iCount, l] = ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Values[i, l];
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.IceModule.ISER[cnt]).Times.Length;
                    }
                }

                // DSER series hold 3-D values, so this block builds a differently shaped array
                // while the time filtering stays the same.
                if (m_model.DSER != null && m_model.DSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.DSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.DSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.DSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.DSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The shape is [DyeModule.NDYE, kept rows, Grid.KC], with time as the
                        // middle index rather than the first. For example, NDYE 2, KC 3 and 2 kept
                        // rows give a 2 x 2 x 3 array.
                        float[,,] values = new float[m_model.DyeModule.NDYE, times.Count, m_model.Grid.KC];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.DSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.DSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.DSER[cnt]).Times[i] <= EndTime))
                            {
                                // The bounds come from DyeModule.NDYE and Grid.KC, not from the
                                // old array. The existing Values must be at least that large in
                                // its first and third dimensions, or the read throws
                                // IndexOutOfRangeException.
                                for (int l = 0; l < m_model.DyeModule.NDYE; l++)
                                {
                                    for (int k = 0; k < m_model.Grid.KC; k++)
                                    {
                                        // Each kept time row i is copied, for every l and k, into
                                        // time slot iCount.
                                        values[l, iCount, k] = m_model.DSER[cnt].Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        // Values is replaced before Times, and RowCnt is then read from the new
                        // Times, so RowCnt must stay after the Times line. The 3-D Values is
                        // reached through the element's own type, while Times and RowCnt go
                        // through the EFDC_DataSeries cast.
                        m_model.DSER[cnt].Values = values;
                        ((EFDC_DataSeries)m_model.DSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.DSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.DSER[cnt]).Times.Length;
                    }
                }

                // The block also requires ToxicModule, because the first dimension below, NTOX, is
                // read from it.
                if (m_model.ToxicModule != null && m_model.TXSER != null && m_model.TXSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.TXSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.TXSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.TXSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.TXSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The shape is [NTOX, kept rows, Grid.KC], with time again in the middle.
                        float[,,] values = new float[m_model.ToxicModule.NTOX, times.Count, m_model.Grid.KC];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.TXSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.TXSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.TXSER[cnt]).Times[i] <= EndTime))
                            {
                                // The first bound is ToxicModule.NTOX and the third is Grid.KC, so
                                // the old array must have at least those extents.
                                for (int l = 0; l < m_model.ToxicModule.NTOX; l++)
                                {
                                    for (int k = 0; k < m_model.Grid.KC; k++)
                                    {
                                        values[l, iCount, k] = m_model.TXSER[cnt].Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        // The same replacement order applies: Values, then Times, then RowCnt from
                        // the new Times.
                        m_model.TXSER[cnt].Values = values;
                        ((EFDC_DataSeries)m_model.TXSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.TXSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.TXSER[cnt]).Times.Length;
                    }
                }

                // This block is gated on SedimentModule, while its first dimension, NSED, is read
                // from m_model itself.
                if (m_model.SedimentModule != null && m_model.SDSER != null && m_model.SDSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.SDSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.SDSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.SDSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.SDSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The shape is [NSED, kept rows, Grid.KC].
                        float[,,] values = new float[m_model.NSED, times.Count, m_model.Grid.KC];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.SDSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.SDSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.SDSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < m_model.NSED; l++)
                                {
                                    for (int k = 0; k < m_model.Grid.KC; k++)
                                    {
                                        // Rows are copied with the same l/i/k pattern as the DSER
                                        // and TXSER blocks, so only time row indices change.
                                        values[l, iCount, k] = m_model.SDSER[cnt].Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        m_model.SDSER[cnt].Values = values;
                        ((EFDC_DataSeries)m_model.SDSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.SDSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.SDSER[cnt]).Times.Length;
                    }
                }

                // SNSER is also gated on SedimentModule, and its first dimension is NSND.
                if (m_model.SedimentModule != null && m_model.SNSER != null && m_model.SNSER.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.SNSER.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.SNSER[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.SNSER[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.SNSER[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The shape is [NSND, kept rows, Grid.KC]. With NSND 1, KC 5 and 3 kept
                        // rows, the array is 1 x 3 x 5.
                        float[,,] values = new float[m_model.NSND, times.Count, m_model.Grid.KC];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.SNSER[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.SNSER[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.SNSER[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < m_model.NSND; l++)
                                {
                                    for (int k = 0; k < m_model.Grid.KC; k++)
                                    {
                                        values[l, iCount, k] = m_model.SNSER[cnt].Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        // The new arrays replace the old ones before RowCnt is recomputed from the
                        // new Times.
                        m_model.SNSER[cnt].Values = values;
                        ((EFDC_DataSeries)m_model.SNSER[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.SNSER[cnt]).RowCnt = ((EFDC_DataSeries)m_model.SNSER[cnt]).Times.Length;
                    }
                }

                // WQModule must be non-null. Each element is cast to ConcentrationDataSeries for
                // its 3-D Values and to EFDC_DataSeries for Times, so an element that is not of
                // both types throws InvalidCastException.
                if (m_model.WQModule.CWQSR != null && m_model.WQModule.CWQSR.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.WQModule.CWQSR.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The shape is [WQModule.NWQV, kept rows, Grid.KC].
                        float[,,] values = new float[m_model.WQModule.NWQV, times.Count, m_model.Grid.KC];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < m_model.WQModule.NWQV; l++)
                                {
                                    for (int k = 0; k < m_model.Grid.KC; k++)
                                    {
                                        // The read uses the ConcentrationDataSeries view of the
                                        // same element whose Times drives the filter.
                                        values[l, iCount, k] = ((ConcentrationDataSeries)m_model.WQModule.CWQSR[cnt]).Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((ConcentrationDataSeries)m_model.WQModule.CWQSR[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).RowCnt = ((EFDC_DataSeries)m_model.WQModule.CWQSR[cnt]).Times.Length;
                    }
                }

                // PSLSRC series are 3-D like CWQSR, but their last dimension is sized differently.
                if (m_model.WQModule.PSLSRC != null && m_model.WQModule.PSLSRC.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.WQModule.PSLSRC.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // The third dimension is this series' ColCnt rather than Grid.KC, so the
                        // array is [NWQV, kept rows, ColCnt].
                        float[,,] values = new float[m_model.WQModule.NWQV, times.Count, ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < m_model.WQModule.NWQV; l++)
                                {
                                    // The inner bound here is ColCnt, which matches the new
                                    // array's third dimension.
                                    for (int k = 0; k < ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).ColCnt; k++)
                                    {
                                        values[l, iCount, k] = ((ConcentrationDataSeries)m_model.WQModule.PSLSRC[cnt]).Values[l, i, k];
                                    }
                                }

                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((ConcentrationDataSeries)m_model.WQModule.PSLSRC[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).RowCnt = ((EFDC_DataSeries)m_model.WQModule.PSLSRC[cnt]).Times.Length;
                    }
                }

                // PSLSR series repeat the PSLSRC steps with the same [NWQV, rows, ColCnt] shape.
                if (m_model.WQModule.PSLSR != null && m_model.WQModule.PSLSR.Count > 0)
                {
                    for (int cnt = 0; cnt < m_model.WQModule.PSLSR.Count; cnt++)
                    {
                        List<double> times = ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times.ToList();
                        // remove items in the range.
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);

                        stime = ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times.ToList().FindIndex(x => x == StartTime);
                        etime = ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times.ToList().FindIndex(x => x == EndTime);
                        // With NWQV 3, ColCnt 2 and 4 kept rows, the new array is 3 x 4 x 2.
                        float[,,] values = new float[m_model.WQModule.NWQV, times.Count, ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).ColCnt];

                        int iCount = 0;
                        for (int i = 0; i < ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times.Length; i++)
                        {
                            if (!(((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times[i] >= StartTime && ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times[i] <= EndTime))
                            {
                                for (int l = 0; l < m_model.WQModule.NWQV; l++)
                                {
                                    for (int k = 0; k < ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).ColCnt; k++)
                                    {
                                        // Each kept time row is copied across all NWQV variables
                                        // and ColCnt columns into slot iCount.
                                        values[l, iCount, k] = ((ConcentrationDataSeries)m_model.WQModule.PSLSR[cnt]).Values[l, i, k];
                                    }
                                }

                                // This is the last collection processed. Once it finishes, every
                                // listed series has lost its rows inside the window and its RowCnt
                                // matches its new Times length.
                                if (iCount < times.Count - 1)
                                {
                                    iCount += 1;
                                }
                            }
                        }

                        ((ConcentrationDataSeries)m_model.WQModule.PSLSR[cnt]).Values = values;
                        ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times = times.ToArray();
                        ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).RowCnt = ((EFDC_DataSeries)m_model.WQModule.PSLSR[cnt]).Times.Length;
                    }
                }
            }
        }
    }
}
