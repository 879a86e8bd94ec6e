/*
 * Handles a click that removes, from every loaded time series of the model, each record whose time
 * falls inside a window the user enters. A two-field dialog is pre-filled with the run's start and
 * end times. On OK the two strings are parsed, and each group of series is then filtered in turn.
 * For every series, the surviving times are collected, the matching value rows are copied into a
 * freshly sized array, and Values, Times and RowCnt are replaced together so the three stay the
 * same length. Any dialog result other than OK leaves the model untouched.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Hosting.WinForms;
using System.Linq;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.Modules;
using Sentry;
using Newtonsoft.Json.Linq;

namespace EVRALIX.EE
{
    public partial class frmModelControl : System.Windows.Forms.Form
    {
        #region Code
        /// <summary>
        /// Edits m_model in place, one series after another, with no rollback. If an exception is
        /// thrown partway through, the groups already processed stay cut and the later ones keep
        /// all their rows.
        /// </summary>
        void DeleteAllDataSeriesClick(object sender, System.EventArgs e)
        {
            // Generic_Options carries the caption, prompts and default strings into frmOptionView.
            // nOpts sizes the three parallel arrays, so index 0 is always the start field and
            // index 1 the stop field.
            Generic_Options theOpt = new Generic_Options();
            EVRALIX.frmOptionView theView;
            theOpt.Caption = "Time Series Start/Stop";
            theOpt.nOpts = 2;
            theOpt.Prompt = new string[theOpt.nOpts];
            theOpt.Def = new string[theOpt.nOpts];
            theOpt.DefToolTips = new string[theOpt.nOpts];

            theOpt.Prompt[0] = "Start (day):";
            theOpt.Prompt[1] = "Stop (day):";

            // The defaults come from the run's configured timing. Accepting the dialog unchanged
            // therefore removes every record between the run's start and end times.
            var runControl = m_model.JsonInputData.RunControl.Timing;
            theOpt.Def[0] = runControl.StartTime.ToString();
            theOpt.Def[1] = runControl.EndTime.ToString();

            // The code reads the user's input back from theOpt.Def after the dialog closes, so the
            // dialog must write its edited values into that same array.
            theView = new frmOptionView(theOpt, null);
            // Closing or cancelling the dialog skips the whole block, so no series is changed.
            if (theView.ShowDialog() == DialogResult.OK)
            {

                // double.Parse throws on text that is not a number in the current culture. Parsing
                // runs before any series is touched, so bad input stops the handler with the model
                // unchanged. If StartTime ends up greater than EndTime, no time can meet both
                // comparisons and nothing is removed anywhere.
                double StartTime = double.Parse(theOpt.Def[0]);
                double EndTime = double.Parse(theOpt.Def[1]);
                int start_index = 0;
                int end_index = 0;

                // The null check and the Count > 0 check skip a group that has no series at all.
                if (m_model.WindModule.WSER != null && m_model.WindModule.WSER.Count > 0)
                {
                    for (int i = 0; i < m_model.WindModule.WSER.Count; i++)
                    {
                        // times is a separate list built from the original timestamps. RemoveAll
                        // drops every entry inside the inclusive window, so the count that remains
                        // is the number of rows that survive. Example: times 0,1,2,3,4 with a
                        // window from 1 to 3 leaves 0 and 4, which is two rows.
                        var times = m_model.WindModule.WSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.WindModule.WSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.WindModule.WSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        // vals is sized from the surviving count and this series' own ColCnt, so
                        // every kept row has a slot. When every time lies inside the window, vals
                        // has zero rows, and the copy below never writes because no row passes the
                        // test.
                        var vals = new float[times.Count, m_model.WindModule.WSER[i].ColCnt];
                        // iNew is the row of vals that the next kept record is written to.
                        var iNew = 0;
                        // The loop walks the original Times array. That array is still intact here
                        // because Times is only replaced after the copy finishes.
                        for (var j = 0; j < m_model.WindModule.WSER[i].Times.Length; j++)
                        {
                            // Rows whose time lies outside the window are copied in their
                            // original order. The rows inside it are dropped.
                            if (!(m_model.WindModule.WSER[i].Times[j] >= StartTime && m_model.WindModule.WSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.WindModule.WSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.WindModule.WSER[i].Values[j, k];
                                // Continuing the example: j=0 writes row 0 and iNew becomes 1,
                                // then j=4 writes row 1. Because 1 is not below times.Count-1 = 1,
                                // iNew stays at the last row rather than moving past the end of
                                // vals.
                                if (iNew < times.Count - 1) iNew++;
                            }
                        }
                        // Values, Times and RowCnt are swapped together. RowCnt is read from the
                        // new Times, so it always equals the row count of the new Values.
                        m_model.WindModule.WSER[i].Values = vals;
                        m_model.WindModule.WSER[i].Times = times.ToArray();
                        m_model.WindModule.WSER[i].RowCnt = m_model.WindModule.WSER[i].Times.Length;
                    }
                }



                // The AtmModule.ASER series go through the same row filter as the wind series.
                // Each series uses its own Times and ColCnt, so series sampled at different times
                // can lose different numbers of rows.
                if (m_model.AtmModule.ASER != null && m_model.AtmModule.ASER.Count > 0)
                {
                    for (int i = 0; i < m_model.AtmModule.ASER.Count; i++)
                    {
                        var times = m_model.AtmModule.ASER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.AtmModule.ASER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.AtmModule.ASER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.AtmModule.ASER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.AtmModule.ASER[i].Times.Length; j++)
                        {
                            // This test is the exact negation of the RemoveAll predicate above.
                            // Exactly times.Count original rows pass it, which fills every row of
                            // vals in order.
                            if (!(m_model.AtmModule.ASER[i].Times[j] >= StartTime && m_model.AtmModule.ASER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.AtmModule.ASER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.AtmModule.ASER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.AtmModule.ASER[i].Values = vals;
                        m_model.AtmModule.ASER[i].Times = times.ToArray();
                        m_model.AtmModule.ASER[i].RowCnt = m_model.AtmModule.ASER[i].Times.Length;
                    }
                }



                // PSER, QSER, QWRSR, QCTLSER, SSER and TSER sit directly on m_model. Each is
                // filtered with the same two-dimensional [row, column] copy.
                if (m_model.PSER != null && m_model.PSER.Count > 0)
                {
                    for (int i = 0; i < m_model.PSER.Count; i++)
                    {
                        var times = m_model.PSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.PSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.PSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.PSER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.PSER[i].Times.Length; j++)
                        {
                            if (!(m_model.PSER[i].Times[j] >= StartTime && m_model.PSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.PSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.PSER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.PSER[i].Values = vals;
                        m_model.PSER[i].Times = times.ToArray();
                        m_model.PSER[i].RowCnt = m_model.PSER[i].Times.Length;
                    }
                }



                // A series whose times all lie outside the window keeps every row. It still
                // receives a new vals array of the same size, filled row for row from the old one.
                if (m_model.QSER != null && m_model.QSER.Count > 0)
                {
                    for (int i = 0; i < m_model.QSER.Count; i++)
                    {
                        var times = m_model.QSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.QSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.QSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.QSER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.QSER[i].Times.Length; j++)
                        {
                            if (!(m_model.QSER[i].Times[j] >= StartTime && m_model.QSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.QSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.QSER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.QSER[i].Values = vals;
                        m_model.QSER[i].Times = times.ToArray();
                        m_model.QSER[i].RowCnt = m_model.QSER[i].Times.Length;
                    }
                }


                // Both window bounds count as inside. A record at exactly StartTime or exactly
                // EndTime is removed together with those between them.
                if (m_model.QWRSR != null && m_model.QWRSR.Count > 0)
                {
                    for (int i = 0; i < m_model.QWRSR.Count; i++)
                    {
                        var times = m_model.QWRSR[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.QWRSR[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.QWRSR[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.QWRSR[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.QWRSR[i].Times.Length; j++)
                        {
                            if (!(m_model.QWRSR[i].Times[j] >= StartTime && m_model.QWRSR[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.QWRSR[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.QWRSR[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.QWRSR[i].Values = vals;
                        m_model.QWRSR[i].Times = times.ToArray();
                        m_model.QWRSR[i].RowCnt = m_model.QWRSR[i].Times.Length;
                    }
                }


                // If the window lies entirely before or after a series' data, RemoveAll finds
                // nothing and the series is rebuilt with the same contents.
                if (m_model.QCTLSER != null && m_model.QCTLSER.Count > 0)
                {
                    for (int i = 0; i < m_model.QCTLSER.Count; i++)
                    {
                        var times = m_model.QCTLSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.QCTLSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.QCTLSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.QCTLSER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.QCTLSER[i].Times.Length; j++)
                        {
                            if (!(m_model.QCTLSER[i].Times[j] >= StartTime && m_model.QCTLSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.QCTLSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.QCTLSER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.QCTLSER[i].Values = vals;
                        m_model.QCTLSER[i].Times = times.ToArray();
                        m_model.QCTLSER[i].RowCnt = m_model.QCTLSER[i].Times.Length;
                    }
                }


                // The window is applied to each series separately. Times need not be shared
                // between series, and a series with no time in the window keeps its full length.
                if (m_model.SSER != null && m_model.SSER.Count > 0)
                {
                    for (int i = 0; i < m_model.SSER.Count; i++)
                    {
                        var times = m_model.SSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.SSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.SSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.SSER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.SSER[i].Times.Length; j++)
                        {
                            if (!(m_model.SSER[i].Times[j] >= StartTime && m_model.SSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.SSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.SSER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.SSER[i].Values = vals;
                        m_model.SSER[i].Times = times.ToArray();
                        m_model.SSER[i].RowCnt = m_model.SSER[i].Times.Length;
                    }
                }


                // Only the properties of each series are replaced. The series objects themselves
                // stay at the same positions in their lists.
                if (m_model.TSER != null && m_model.TSER.Count > 0)
                {
                    for (int i = 0; i < m_model.TSER.Count; i++)
                    {
                        var times = m_model.TSER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.TSER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.TSER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.TSER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.TSER[i].Times.Length; j++)
                        {
                            if (!(m_model.TSER[i].Times[j] >= StartTime && m_model.TSER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.TSER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.TSER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.TSER[i].Values = vals;
                        m_model.TSER[i].Times = times.ToArray();
                        m_model.TSER[i].RowCnt = m_model.TSER[i].Times.Length;
                    }
                }



                // IceModule.ISER uses the same [row, column] layout and the same copy as the
                // earlier groups.
                if (m_model.IceModule.ISER != null && m_model.IceModule.ISER.Count > 0)
                {
                    for (int i = 0; i < m_model.IceModule.ISER.Count; i++)
                    {
                        var times = m_model.IceModule.ISER[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.IceModule.ISER[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.IceModule.ISER[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[times.Count, m_model.IceModule.ISER[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.IceModule.ISER[i].Times.Length; j++)
                        {
                            if (!(m_model.IceModule.ISER[i].Times[j] >= StartTime && m_model.IceModule.ISER[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.IceModule.ISER[i].ColCnt; k++)
                                    vals[iNew, k] = m_model.IceModule.ISER[i].Values[j, k];
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.IceModule.ISER[i].Values = vals;
                        m_model.IceModule.ISER[i].Times = times.ToArray();
                        m_model.IceModule.ISER[i].RowCnt = m_model.IceModule.ISER[i].Times.Length;
                    }
                }


                // Tracer series store Values as [class, row, layer], so the filtered time index is
                // the middle dimension. The new array takes its class count from
                // TracerModule.ClassCount and its layer count from m_model.Grid.KC, not from the
                // series itself.
                if (m_model.TracerModule.DataSeries != null && m_model.TracerModule.DataSeries.Count > 0)
                {
                    for (int i = 0; i < m_model.TracerModule.DataSeries.Count; i++)
                    {
                        var times = m_model.TracerModule.DataSeries[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.TracerModule.DataSeries[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.TracerModule.DataSeries[i].Times.ToList().FindIndex(x => x == EndTime);
                        // Example: with ClassCount 2 and KC 3, each kept time carries 6 values, so
                        // keeping two times gives a 2 by 2 by 3 array.
                        var vals = new float[m_model.TracerModule.ClassCount, times.Count, m_model.Grid.KC];
                        var iNew = 0;
                        for (var j = 0; j < m_model.TracerModule.DataSeries[i].Times.Length; j++)
                        {
                            if (!(m_model.TracerModule.DataSeries[i].Times[j] >= StartTime && m_model.TracerModule.DataSeries[i].Times[j] <= EndTime))
                            {
                                // All classes and layers of a kept time are copied together under
                                // the same iNew, so the values of one time are never split across
                                // rows.
                                for (var k = 0; k < m_model.TracerModule.ClassCount; k++)
                                    for (var z = 0; z < m_model.Grid.KC; z++)
                                    {
                                        vals[k, iNew, z] = m_model.TracerModule.DataSeries[i].Values[k, j, z];
                                    }
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.TracerModule.DataSeries[i].Values = vals;
                        m_model.TracerModule.DataSeries[i].Times = times.ToArray();
                        m_model.TracerModule.DataSeries[i].RowCnt = m_model.TracerModule.DataSeries[i].Times.Length;
                    }
                }


                // TXSER is only processed when m_model.ChemFate exists, because
                // ChemFate.ClassCount sizes the first dimension of the new array.
                if (m_model.ChemFate != null)
                {
                    if (m_model.TXSER != null && m_model.TXSER.Count > 0)
                    {
                        for (int i = 0; i < m_model.TXSER.Count; i++)
                        {
                            var times = m_model.TXSER[i].Times.ToList();
                            times.RemoveAll(x => x >= StartTime && x <= EndTime);
                            start_index = m_model.TXSER[i].Times.ToList().FindIndex(x => x == StartTime);
                            end_index = m_model.TXSER[i].Times.ToList().FindIndex(x => x == EndTime);
                            // The layout is [class, row, layer] with layers from m_model.Grid.KC,
                            // as for the tracer series.
                            var vals = new float[m_model.ChemFate.ClassCount, times.Count, m_model.Grid.KC];
                            var iNew = 0;
                            for (var j = 0; j < m_model.TXSER[i].Times.Length; j++)
                            {
                                if (!(m_model.TXSER[i].Times[j] >= StartTime && m_model.TXSER[i].Times[j] <= EndTime))
                                {
                                    for (var k = 0; k < m_model.ChemFate.ClassCount; k++)
                                        for (var z = 0; z < m_model.Grid.KC; z++)
                                        {
                                            vals[k, iNew, z] = m_model.TXSER[i].Values[k, j, z];
                                        }
                                    if (iNew < times.Count-1) iNew++;
                                }
                            }
                            m_model.TXSER[i].Values = vals;
                            m_model.TXSER[i].Times = times.ToArray();
                            m_model.TXSER[i].RowCnt = m_model.TXSER[i].Times.Length;
                        }
                    }
                }



                // SDSER is only processed when SedimentModule exists. Its first dimension is sized
                // by m_model.NSED.
                if (m_model.SedimentModule != null)
                {
                    if (m_model.SDSER != null && m_model.SDSER.Count > 0)
                    {
                        for (int i = 0; i < m_model.SDSER.Count; i++)
                        {
                            var times = m_model.SDSER[i].Times.ToList();
                            times.RemoveAll(x => x >= StartTime && x <= EndTime);
                            start_index = m_model.SDSER[i].Times.ToList().FindIndex(x => x == StartTime);
                            end_index = m_model.SDSER[i].Times.ToList().FindIndex(x => x == EndTime);
                            // Example: with NSED 3, KC 2 and four surviving times, vals is 3 by 4
                            // by 2, and each kept time copies 6 values.
                            var vals = new float[m_model.NSED, times.Count, m_model.Grid.KC];
                            var iNew = 0;
                            for (var j = 0; j < m_model.SDSER[i].Times.Length; j++)
                            {
                                if (!(m_model.SDSER[i].Times[j] >= StartTime && m_model.SDSER[i].Times[j] <= EndTime))
                                {
                                    for (var k = 0; k < m_model.NSED; k++)
                                        for (var z = 0; z < m_model.Grid.KC; z++)
                                        {
                                            vals[k, iNew, z] = m_model.SDSER[i].Values[k, j, z];
                                        }
                                    if (iNew < times.Count-1) iNew++;
                                }
                            }
                            m_model.SDSER[i].Values = vals;
                            m_model.SDSER[i].Times = times.ToArray();
                            m_model.SDSER[i].RowCnt = m_model.SDSER[i].Times.Length;
                        }
                    }
                }



                // SNSER sits behind the same SedimentModule check but sizes its first dimension
                // with m_model.NSND instead of NSED.
                if (m_model.SedimentModule != null)
                {
                    if (m_model.SNSER != null && m_model.SNSER.Count > 0)
                    {
                        for (int i = 0; i < m_model.SNSER.Count; i++)
                        {
                            var times = m_model.SNSER[i].Times.ToList();
                            times.RemoveAll(x => x >= StartTime && x <= EndTime);
                            start_index = m_model.SNSER[i].Times.ToList().FindIndex(x => x == StartTime);
                            end_index = m_model.SNSER[i].Times.ToList().FindIndex(x => x == EndTime);
                            var vals = new float[m_model.NSND, times.Count, m_model.Grid.KC];
                            var iNew = 0;
                            for (var j = 0; j < m_model.SNSER[i].Times.Length; j++)
                            {
                                if (!(m_model.SNSER[i].Times[j] >= StartTime && m_model.SNSER[i].Times[j] <= EndTime))
                                {
                                    for (var k = 0; k < m_model.NSND; k++)
                                        for (var z = 0; z < m_model.Grid.KC; z++)
                                        {
                                            vals[k, iNew, z] = m_model.SNSER[i].Values[k, j, z];
                                        }
                                    if (iNew < times.Count-1) iNew++;
                                }
                            }
                            m_model.SNSER[i].Values = vals;
                            m_model.SNSER[i].Times = times.ToArray();
                            m_model.SNSER[i].RowCnt = m_model.SNSER[i].Times.Length;
                        }
                    }
                }


                // CWQSR series use NWQV as the first dimension and m_model.Grid.KC as the layer
                // dimension, the same [variable, row, layer] pattern as the other
                // three-dimensional series.
                if (m_model.WQModule.CWQSR != null && m_model.WQModule.CWQSR.Count > 0)
                {
                    for (int i = 0; i < m_model.WQModule.CWQSR.Count; i++)
                    {
                        var times = m_model.WQModule.CWQSR[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.WQModule.CWQSR[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.WQModule.CWQSR[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[m_model.WQModule.NWQV, times.Count, m_model.Grid.KC];
                        var iNew = 0;
                        for (var j = 0; j < m_model.WQModule.CWQSR[i].Times.Length; j++)
                        {
                            if (!(m_model.WQModule.CWQSR[i].Times[j] >= StartTime && m_model.WQModule.CWQSR[i].Times[j] <= EndTime))
                            {
                                for (var k = 0; k < m_model.WQModule.NWQV; k++)
                                    for (var z = 0; z < m_model.Grid.KC; z++)
                                    {
                                        vals[k, iNew, z] = m_model.WQModule.CWQSR[i].Values[k, j, z];
                                    }
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        m_model.WQModule.CWQSR[i].Values = vals;
                        m_model.WQModule.CWQSR[i].Times = times.ToArray();
                        m_model.WQModule.CWQSR[i].RowCnt = m_model.WQModule.CWQSR[i].Times.Length;
                    }
                }


                // PSLSR differs from CWQSR in its third dimension. It uses the series' own ColCnt
                // instead of Grid.KC, so vals is [NWQV, kept rows, ColCnt].
                if (m_model.WQModule.PSLSR != null && m_model.WQModule.PSLSR.Count > 0)
                {
                    for (int i = 0; i < m_model.WQModule.PSLSR.Count; i++)
                    {
                        var times = m_model.WQModule.PSLSR[i].Times.ToList();
                        times.RemoveAll(x => x >= StartTime && x <= EndTime);
                        start_index = m_model.WQModule.PSLSR[i].Times.ToList().FindIndex(x => x == StartTime);
                        end_index = m_model.WQModule.PSLSR[i].Times.ToList().FindIndex(x => x == EndTime);
                        var vals = new float[m_model.WQModule.NWQV, times.Count, m_model.WQModule.PSLSR[i].ColCnt];
                        var iNew = 0;
                        for (var j = 0; j < m_model.WQModule.PSLSR[i].Times.Length; j++)
                        {
                            if (!(m_model.WQModule.PSLSR[i].Times[j] >= StartTime && m_model.WQModule.PSLSR[i].Times[j] <= EndTime))
                            {
                                // The inner loop bound is ColCnt to match the third dimension
                                // chosen above, so every copied index stays inside both the old
                                // and the new array shape.
                                for (var k = 0; k < m_model.WQModule.NWQV; k++)
                                    for (var z = 0; z < m_model.WQModule.PSLSR[i].ColCnt; z++)
                                    {
                                        vals[k, iNew, z] = m_model.WQModule.PSLSR[i].Values[k, j, z];
                                    }
                                if (iNew < times.Count-1) iNew++;
                            }
                        }
                        // This is the last group, and the handler ends once it is rebuilt. Any
                        // display that depends on these series is not refreshed by this method.
                        m_model.WQModule.PSLSR[i].Values = vals;
                        m_model.WQModule.PSLSR[i].Times = times.ToArray();
                        m_model.WQModule.PSLSR[i].RowCnt = m_model.WQModule.PSLSR[i].Times.Length;
                    }
                }
            }
        }

        #endregion

    }
}
