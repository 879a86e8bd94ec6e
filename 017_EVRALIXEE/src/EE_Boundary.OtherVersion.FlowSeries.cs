/*
 * Builds time-series flow charts for a boundary group. The plotted time span is returned through
 * the two ref arguments, and false is returned when the period is invalid. GetBC_FlowSeries reads
 * the QSER tables named by the group's flow cells. When its cell scan counts a single series, it
 * sums the constant cell flows plus one table's per-layer values. Otherwise it merges the times of
 * every table into one ascending list and asks BoundaryLayer.GetBC_Flow for the group total at
 * each time. GetBC_WRSeries does the same for withdrawal/return cells through
 * TryInitializeFlowSeries, IsSingleFlowTable, HandleSingleTable or HandleMultipleTables, and
 * FinalizeChart, adding constituent or rise/fall series on a second axis only when some plotted
 * flow is positive.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using Grid = EVRALIX.Common.Grid;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX;
using EVRALIX.EE;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        //Retreive Flow Data and Timing. 
        private static bool GetBC_FlowSeries(Model model, EFDCChart chart, BoundaryGroup group, bool isTSS, ref double T1, ref double T2)
        {
            double t1 = 0; bool isShowC = false;
            float sumFlow = 0;
            bool[] isLayers = new bool[model.Grid.KC];
            double[][] c = null;
            float v, sum = 0;
            double mint = double.MaxValue, maxt = double.MinValue; string Error="";
            // t1 starts as a span in days, because the product of the two timing values is divided
            // by the 86400 seconds in a day. It sets the end of the default range when the group
            // has no primary table.
            t1 = model.Timing.NTC * model.Timing.TREF / 86400.0;

            //String intialization
            FlowDataSeries qs = null;
            // A positive PrimaryId is a 1-based index into model.QSER. That table's first and last
            // times seed the plot range, which the cell scan below only widens.
            if (group.PrimaryId > 0)
            {
                qs = model.QSER[group.PrimaryId - 1];
                mint = qs.Times[0];
                maxt = qs.Times[qs.Times.Length - 1];
                t1 = maxt - mint;
            }
            else
            {
                mint = model.Timing.TBEGIN;
                maxt = model.Timing.TBEGIN + t1;
            }
            // The series title uses the primary table's name and falls back to the group name when
            // there is no primary table.
            string name = qs == null ? group.Name : qs.Name;
            EFDCSeries series = new EFDCSeries(chart);
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[]{new UnitTimeDay(), new UnitTimeDay() });
            string lab;
            // The flow axis takes its units from the QSERQ parameter when the model has one, and
            // otherwise uses metric and imperial flow units.
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, lab = Utilities.GetDescription(Parameters.QSERQ),model.GetParameter(Parameters.QSERQ)?.Units??  new Units[]{new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()  });
            series.YQuantity = model.GetParameter(Parameters.QSERQ);
            series.Title = string.Format("Flow, {0}", name);

            //Series Values below:
            int numSeries = 0, colTag = -1, lastTag = -1;
            // last_model_series holds the largest row count seen so far.
            // last_used_bc_with_model_series holds the index of the first cell whose table has
            // that many rows, because the strict comparison keeps the earlier cell on ties; the
            // single-series branch reads its table from that cell.
            int last_model_series = 0;             
            int last_used_bc_with_model_series = 0;
            int counter = 0;
            { 
                // Caculate the instances where the group has multiple QSER tags that differ from th primary qser 
                foreach (BcFlowCell cell in group.Cells)
                {
                    // IQSERQ is 1-based, so a value of zero or less gives a negative colTag,
                    // meaning the cell has no table.
                    colTag = cell.IQSERQ - 1;
                    if (colTag >= 0 && colTag <= model.NQSER)
                    {
                        if (model.QSER[colTag].RowCnt >= 2)
                        {
                            // Only a change of table from the previous cell adds a series, and
                            // only for tables with two or more rows. For example, tags 3, 3, 5
                            // give 2, while 3, 5, 3 give 3.
                            numSeries += (lastTag == colTag) ? 0 : 1;
                        }
                        if (last_model_series < model.QSER[colTag].RowCnt)
                        {
                            last_model_series = model.QSER[colTag].RowCnt;
                            last_used_bc_with_model_series = counter;
                        }
                        lastTag = colTag;
                        // Every referenced table widens the range to its own first and last times,
                        // whether or not it was counted as a series.
                        mint = Math.Min(mint, model.QSER[colTag].Times[0]);
                        maxt = Math.Max(maxt, model.QSER[colTag].Times[model.QSER[colTag].Times.Length - 1]);
                        
                        // A group whose tables are all too short still plots as one series if this
                        // cell has a positive constant flow QSSE.
                        if (numSeries == 0)
                            numSeries = cell.QSSE > 0 ? 1 : 0;
                    }
                    counter++;
                }
                if (group.Cells.Count > 0)
                {
                    // The range is passed by reference to GetTimeRange_CSeries, so it may still
                    // change here, before it is checked.
                    GetTimeRange_CSeries(model, group, ref mint, ref maxt);
                }
            }

            // do we have a valid period. 
            EE_General.CheckTimeModel(model, ref mint, ref maxt, ref Error);
            // CheckTimeModel reports through Error. A non-empty message or a NaN bound shows a
            // dialog and returns false before anything is added to the chart.
            if (Error != "" || double.IsNaN(mint) || double.IsNaN(maxt))  //Export and report error
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Bad Plot Timing!  Try again.");
                return false; //File is bad. 
            }


            // A group with no counted table still takes the single-series path, which then plots
            // constant flow or the chosen cell's table.
            if (numSeries == 0) 
                numSeries = 1; 

            // Only one flow data series with the constant flow data. 
            if (numSeries == 1)
            {
                float tmp_sum;
                // The constant flows of all cells are summed, and every layer from the cell's
                // lowest layer upward is marked. With IsEFDC_GVC that lowest layer comes from the
                // cell's 1-based KL; otherwise it is layer 0.
                foreach (BcFlowCell cell in group.Cells)
                {
                    tmp_sum = (float)cell.QSSE;
                    sumFlow += tmp_sum;
                    isShowC = sumFlow > 0;
                    Cell RQSER_cell = model.Grid.Cell(cell.IPS, cell.JPS);
                    int kmin = model.IsEFDC_GVC ? RQSER_cell.KL - 1 : 0;
                    for (int k = kmin; k < model.Grid.KC; k++)
                        isLayers[k] = true;
                }

                //Is the flow a constant flow or variable RQSER?
                colTag = ((BcFlowCell)group.Cells[last_used_bc_with_model_series]).IQSERQ - 1;
                
                if (colTag < 0) // Constant Flow.
                {
                    // Constant flow is drawn as a flat line of two points spanning the checked
                    // range.
                    series.Add(mint, (double)sumFlow);
                    series.Add(maxt, (double)sumFlow);
                }
                else //We have an actual flow series. (With the limits listed above)
                {
                    // Reads the table named by colTag, from the cell whose table has the most rows.
                    qs = model.QSER[colTag];
                    for (int i = 0; i < qs.Times.Length; i++)
                    {
                        if (EFDC_DataSeries.TimeValidInRange(qs.Times, i, qs.RowCnt, mint, maxt))
                        {
                            // Each row starts from the summed constant flow and adds layer values.
                            // For example, sumFlow 2 with one internal cell having RQSMUL 0.5,
                            // QSFACTOR 1 and layer values 4 and 6 gives 2 + 0.5*4 + 0.5*6 = 7.
                            v = sumFlow;
                            if (group.Type == BoundaryType.Internal)
                            {
                                foreach (BcFlowCell cell in group.Cells)
                                {
                                    Cell RQSER_cell = model.Grid.Cell(cell.IPS, cell.JPS);
                                    int li = model.IsEFDC_GVC ? RQSER_cell.KL - 1 : 0;
                                    sum = (float)BoundaryLayer.RQSMUL(group, RQSER_cell);

                                    for (int k = li; k < model.Grid.KC; k++)
                                    {
                                        v += (float)(sum * qs.Values[i, k] * cell.QSFACTOR);
                                        if (isLayers[k] == false && qs.Values[i, k] * cell.QSFACTOR > 0)
                                            isLayers[k] = true;
                                    }
                                }
                            }
                            else
                            if (group.Type == BoundaryType.JetPlumeAngleSource)
                            {
                                // Jet-plume and water-treatment groups add the raw table values
                                // for each layer without multipliers, locating each cell by its
                                // own type's grid indices.
                                foreach (BcJetPlumeCell cell in group.Cells)
                                {
                                    // The grid indices are IQJP and JQJP.
                                    Cell RQSER_cell = model.Grid.Cell(cell.IQJP, cell.JQJP);
                                    for (int k = model.IsEFDC_GVC ? RQSER_cell.KL - 1 : 0; k < model.Grid.KC; k++)
                                    {
                                        v += qs.Values[i, k];
                                        if (isLayers[k] == false && qs.Values[i, k] > 0)
                                            isLayers[k] = true;
                                    }
                                }
                            }
                            else
                            if (group.Type == BoundaryType.WaterTreatment)
                            {
                                foreach (BcWRCell cell in group.Cells)
                                {
                                    Cell RQSER_cell = model.Grid.Cell(cell.IWRU, cell.JWRU);
                                    for (int k = model.IsEFDC_GVC ? RQSER_cell.KL - 1 : 0; k < model.Grid.KC; k++)
                                    {
                                        v += qs.Values[i, k];
                                        if (isLayers[k] == false && qs.Values[i, k] > 0)
                                            isLayers[k] = true;
                                    }
                                }
                            }

                            // isShowC turns on the constituent axis when any plotted flow is
                            // positive.
                            if (v > 0)
                                isShowC = true;

                            // A row time before mint or after maxt is plotted at that edge of the
                            // range instead of at its own time.
                            if (qs.Times[i] < mint)
                            {
                                series.Add(mint, (double)v);
                            }
                            else
                            if (qs.Times[i] > maxt)
                            {
                                series.Add(maxt, (double)v);
                            }
                            else
                            {
                                series.Add(qs.Times[i], v);
                            }
                        }
                    }
                }

                // Add the Data to the Chart
                chart.Add(series);
            }
            else
            {
                double fTime1 = mint + 0.0000001; //Had some cases where the values where off by 1e-11, Odd that no one had problems before?
                // fTime1 is the search cursor, sitting just past the last added time. fTime2 is
                // the cursor from the previous pass, started below mint so the first pass cannot
                // match it.
                double fTime2 = mint - 0.00001;
                double val = 0;
                // jk counts the times added after mint. When the loop ends, Times[0..jk] holds the
                // distinct times.
                int jk = 0;
                List<double> Times = new List<double>();
                Times.Add(mint);
                do
                {
                    // lastTag is not reset before this loop, so it carries the tag left by the
                    // cell scan and by the previous pass.
                    int ij = 0;
                    foreach (BoundaryCell cell in group.Cells)
                    {
                        colTag = ((BcFlowCell)cell).IQSERQ - 1;
                        // A table is skipped when it repeats the previous cell's table.
                        if (colTag >= 0 && Convert.ToInt32(colTag) <= model.NQSER && colTag != lastTag)
                        {
                            lastTag = colTag;
                            // Each table yields only its first time at or after the cursor, which
                            // is its next time when its times ascend.
                            for (int j = 0; j < model.QSER[colTag].Times.Length; j++)
                            {
                                if (model.QSER[colTag].Times[j] >= fTime1)
                                {
                                    // The first table with a later time sets val. Later tables
                                    // replace it only with a smaller time.
                                    if (ij == 0)
                                    {
                                        val = model.QSER[colTag].Times[j];
                                        ij++;
                                        break;
                                    }
                                    else if (val > model.QSER[colTag].Times[j])
                                    {
                                        val = model.QSER[colTag].Times[j];
                                        break;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // For example, with mint 0, maxt 2 and tables with times 0, 1, 2 and 0, 1.5,
                    // the passes add 1, 1.5 and 2. The cursor then becomes 2.0000001, which
                    // reaches maxt, so the loop ends with jk 3.
                    Times.Add(val);
                    // The cursor moves just past the value just added.
                    fTime1 = val + 0.0000001;
                    // If the cursor did not move, no cell has a later time. The last entry was not
                    // a new time, so it is removed and only the distinct times are plotted.
                    if (fTime1 == fTime2)
                    {
                        Times.RemoveAt(jk + 1);
                        break;
                    }
                    jk++;
                    fTime2 = fTime1;
                } while (fTime1 < maxt);

                // The times up to index jk are plotted. Each point is a total flow over the group
                // from GetBC_Flow at that time.
                for (int j = 0; j <= jk; j++)
                {
                    // GetBC_Flow returns the group's total flow at this time. The same c array
                    // variable is passed by reference on every call.
                    v = (float)BoundaryLayer.GetBC_Flow(model, group, Times[j], ref c, 0, -999);

                    if (v > 0)
                        isShowC = true;

                    series.Add((float)Times[j], v);
                }

                // With several tables every layer is marked, because no per-layer values are read
                // on this path.
                for (int i = 0; i < model.Grid.KC; i++)
                    isLayers[i] = true;
            }

            //Pane title.
            chart.LeftAxis.Title.Text = "Flow";

            //Show the conc
            if (isShowC)
            {
                // Constituent series go on the right axis when the chart already holds a series,
                // and take over the left axis otherwise. Only the single-series branch adds the
                // flow series to the chart.
                if (chart.Series.Count > 0)
                {
                    chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents");
                    LoadPlt_CSeries(model, chart, DockStyle.Right, group, 1, isLayers, isTSS, mint, maxt);
                    chart.RightAxis.Title.Text = "Water Column Constituents";
                    chart.RightAxis.UpdateTicks();
                }
                else
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents");
                    LoadPlt_CSeries(model, chart, DockStyle.Left, group, 1, isLayers, isTSS, mint, maxt);
                    chart.LeftAxis.Title.Text = "Water Column Constituents";
                    chart.LeftAxis.UpdateTicks();
                }
            }

            // setting the axis after adding data is happening in order to lock in the values adding by line. 
            // Bottom axis.
            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            chart.BottomAxis.UpdateTicks();

            // The ref outputs hand the validated plot range back to the caller.
            T1 = mint;
            T2 = maxt;
            return true;
        }


        //Retrieve Flow Data and Timings
        private static bool GetBC_WRSeries(Model model, EFDCChart chart, BoundaryGroup group, ref double T1, ref double T2)
        {
            EFDCSeries series;
            double mint, maxt;
            int maxTableIndex;
            bool[] isLayers;
            bool isShowC;
            string Error;

            // Initialization builds the empty series and the range. On failure it shows the error
            // text and returns false with nothing added to the chart.
            if (!TryInitializeFlowSeries(model, chart, group, out series, out mint, out maxt, out maxTableIndex, out isLayers, out isShowC, out Error))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(Error);
                return false;
            }

            // A group with one table or none plots summed constant flow plus that table. Several
            // tables are merged only when the group's control type is 0, so other control types
            // with several tables plot no flow points.
            if (IsSingleFlowTable(model, group))
                HandleSingleTable(model, series, group, maxTableIndex, ref isShowC, ref isLayers);
            else if (group.Control.Type == 0) //Variable flow
                HandleMultipleTables(model, series, group, mint, out isShowC);

            // Add the chart
            if (series.Points?.Count > 1)
                chart.Add(series);

            // FinalizeChart runs even when no flow series was added, so the axes are still titled.
            FinalizeChart(chart, isShowC, model, group, maxTableIndex, isLayers);

            T1 = mint;
            T2 = maxt;
            return true;
        }

        private static bool TryInitializeFlowSeries(Model model, EFDCChart chart, BoundaryGroup group, out EFDCSeries series, out double time1, out double time2, out int maxTableIndex, out bool[] isLayers, out bool isShowC, out string error)
        {
            isShowC = false;
            error = "";
            isLayers = new bool[model.Grid.KC];
            // maxTableIndex becomes the first cell with a positive NQW_RQ, or stays 0 when no cell
            // has one. Later steps read that cell's table.
            maxTableIndex = 0;
            for (int i = 0; i < (group.Cells?.Count ?? 0); i++)
            {
                if (((BcWRCell)group.Cells[i]).NQW_RQ > 0)
                {
                    maxTableIndex = i;
                    break;
                }
            }
            string name = "";
            int datatype = 0;

            // The first cell's control type decides where the title name comes from. Type 0 reads
            // the QWRSR series and any other type reads the QCTRULES entry, both at the 1-based
            // PrimaryId.
            if (group.Cells?.Count > 0)
                datatype = ((BcWRCell)group.Cells[0]).Control.Type;

            if (datatype == 0)
            {
                // The name stays empty when PrimaryId is out of range, and falls back to the group
                // name when the entry or its name is null.
                if (model.QWRSR != null && group.PrimaryId > 0 && group.PrimaryId <= model.QWRSR.Count && model.QWRSR.Count > 0)
                    name = ((EFDC_DataSeries)model.QWRSR[(int)group.PrimaryId - 1])?.Name ?? group.Name;
            }
            else
            {
                if (model.QCTRULES != null && group.PrimaryId > 0 && group.PrimaryId <= model.QCTRULES.Count && model.QCTRULES.Count > 0)
                    name = model.QCTRULES[ (int)group.PrimaryId - 1 ]?.Name ?? group.Name;
            }

            series = CreateFlowSeries(chart, name, model);

            // do we have a valid period. 
            time1 = double.MaxValue;
            time2 = double.MinValue;
            EE_General.CheckTimeModel(model, ref time1, ref time2, ref error);
            // Success needs an empty error and two non-NaN bounds. The series is created either
            // way, but the caller drops it on failure.
            return error == "" && !double.IsNaN(time1) && !double.IsNaN(time2);
        }

        private static EFDCSeries CreateFlowSeries(EFDCChart chart, string name, Model model)
        {
            // Unlike the QSER chart, this flow axis always uses metric and imperial flow units and
            // the fixed title "Flow".
            EFDCSeries series = new EFDCSeries(chart);
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[]{new UnitTimeDay(), new UnitTimeDay() });
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Flow", new Units[]{new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() });
            series.Title = "Flow, " + name;
            series.YQuantity = model.GetParameter(Parameters.QSERQ);
            return series;
        }

        //Does the group use no more than one table with a real series?
        private static bool IsSingleFlowTable(Model model, BoundaryGroup group)
        {
            // input_cnt counts changes of table between consecutive cells. Only tables with at
            // least two rows (QWRSR, control type 0) or two triggers (QCTRULES, other types) are
            // counted. The group counts as single when input_cnt is 0 or 1.
            int lastTable = -1;
            int input_cnt = 0;
            foreach (BcWRCell cell in group.Cells)
            {
                // NQW_RQ is 1-based, so zero gives -1, which neither branch counts.
                int lt = cell.NQW_RQ - 1;
                if (cell.Control?.Type == 0)
                {
                    if (lt >= 0 && lt < model.QWRSR?.Count && model.QWRSR.Count > 0)
                    {
                        // lastTable moves on even for short tables. So A, B, A with B too short
                        // counts A twice and the group is not single.
                        if (((EFDC_DataSeries)model.QWRSR[lt]).RowCnt >= 2 && lt != lastTable)
                            input_cnt++;
                        lastTable = lt;
                    }
                }
                else if (model.QCTRULES != null && lt >= 0 && lt < model.QCTRULES.Count)
                {
                    if (model.QCTRULES[lt].Trigger.Count >= 2 && lt != lastTable)
                        input_cnt++;
                    lastTable = lt;
                }
            }
            return input_cnt <= 1;
        }

        private static void HandleSingleTable(Model model, EFDCSeries series, BoundaryGroup group, int maxTableIndex, ref bool isShowC, ref bool[] isLayers)
        {
            float sum = 0;
            int datatype = 0;

            // The constant flows QWRE are summed over all cells and their layers marked. datatype
            // ends up as the last cell's control type.
            foreach (BcWRCell cell in group.Cells)
            {
                sum += (float)cell.QWRE;
                Cell RQSER_cell = model.Grid.Cell(cell.IWRU, cell.JWRU);
                int kmin = model.IsEFDC_GVC ? RQSER_cell.KL - 1 : 0;
                for (int k = kmin; k < model.Grid.KC; k++)
                    isLayers[k] = true;

                datatype = cell.Control.Type;
            }

            //Is the flow a constant flow or a RQWR series? 
            int lt = ((BcWRCell)group.Cells[maxTableIndex]).NQW_RQ - 1;

            if (lt < 0) // Constant Flow
            {
                // Constant flow spans the model's TBEGIN to TEND rather than the checked plot
                // range.
                series.Add(model.Timing.TBEGIN, (double)sum);
                series.Add(model.Timing.TEND, (double)sum);
                return;
            }

            // Only control type 0 reads a QWRSR table here; other types that have a table add no
            // points.
            if (datatype == 0 && lt < model.QWRSR?.Count && model.QWRSR.Count > 0)
            {
                WithdrawlReturnDataSeries QWRSR = model.QWRSR[lt];
                for (int i = 0; i < QWRSR.Times.Length; i++)
                {
                    float v = sum;
                    // Column 0 is added once per cell in the group. For example, two cells with
                    // summed QWRE 1 and a row value of 3 give 1 + 3 + 3 = 7.
                    foreach (BoundaryCell cell in group.Cells)
                    {
                        v += QWRSR.Values[i, 0];
                    }
                    if (v > 0)
                        isShowC = true;

                    series.Add(QWRSR.Times[i], (double)v);
                }
            }
        }

        private static void HandleMultipleTables(Model model, EFDCSeries series, BoundaryGroup group, double startTime, out bool isShowC)
        {
            // isShowC is assigned here and replaces the caller's value. Each merged time gets one
            // point holding the group total from GetBC_Flow.
            isShowC = false;
            double[][] c = null;
            foreach (double time in GenerateUniqueTimes(model, group, startTime))
            {
                float v = (float)BoundaryLayer.GetBC_Flow(model, group, time, ref c, 0, -999);
                if (v > 0)
                    isShowC = true;

                series.Add(time, (double)v);
            }
        }

        //Collect the times of all the tables used by the group
        private static List<double> GenerateUniqueTimes(Model model, BoundaryGroup group, double startTime)
        {
            // fTime1 is the cursor just past the last kept time. fTime2 is the previous cursor,
            // started well below so the first pass cannot stop.
            double fTime1 = startTime + 0.0000001;
            double fTime2 = startTime - 0.00001;
            double val = 0;
            int lastTable = -1;
            List<double> Times = new List<double>() { startTime };
            do
            {
                //Find The Next Time
                bool found = false;
                // found is reset on each pass, and the smallest next time across the tables
                // becomes val.
                foreach (BcWRCell cell in group.Cells)
                {
                    int lt = cell.NQW_RQ - 1;
                    // lastTable carries over between passes, so a table is skipped whenever it
                    // matches the one read just before, even across a pass boundary.
                    if (lt >= 0 && lt < model.QWRSR.Count && lt != lastTable)
                    {
                        lastTable = lt;
                        double[] times = model.QWRSR[lt].Times;
                        for (int j = 0; j < times.Length; j++)
                        {
                            if (times[j] >= fTime1)
                            {
                                if (!found || val > times[j])
                                {
                                    val = times[j];
                                    found = true;
                                }
                                break;
                            }
                        }
                    }
                }

                // The list ends when no table has a time past the cursor, or when the cursor
                // failed to advance by at least 1e-7.
                if (!found || Math.Abs(fTime1 - fTime2) < 0.0000001)
                    break;

                // For example, with a start of 0, tables with times 0, 1, 2 and 0, 1.5, and TEND
                // 2, the list becomes 0, 1, 1.5, 2.
                Times.Add(val);
                fTime2 = fTime1;
                // The loop stops once the cursor reaches the model's TEND. The time that moved it
                // there is already kept.
                fTime1 = val + 0.0000001;
            } while (fTime1 < model.Timing.TEND);

            return Times;
        }

        private static void FinalizeChart(EFDCChart chart, bool isShowC, Model model, BoundaryGroup group, int maxTableIndex, bool[] isLayers)
        {
            // Axis titles and bottom-axis ticks are set first, so they apply even when no
            // rise/fall series follow.
            chart.LeftAxis.Title.Text = "Flow";
            // Bottom axis.
            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            chart.BottomAxis.UpdateTicks();

            // Show the conc
            if (!isShowC)
                return;

            // Rise/fall series need a positive flow and a valid QWRSR index from the cell chosen
            // at initialization. Otherwise the right axis is left as it was.
            int lt = ((BcWRCell)group.Cells[maxTableIndex]).NQW_RQ - 1;
            if (lt < 0 || lt >= model.QWRSR.Count)
                return;

            int datatype = 0;
            if (group.Cells?.Count > 0)
                datatype = ((BcWRCell)group.Cells[0]).Control.Type;

            if (datatype == 0)
            {
                WithdrawlReturnDataSeries QWRSR = model.QWRSR[lt];
                // Column 0 is the flow summed in HandleSingleTable. Each later column becomes its
                // own right-axis series, titled with the table name, column and units.
                for (int i = 1; i < QWRSR.ColCnt; i++)
                {
                    EFDCSeries series2 = new EFDCSeries(chart);
                    series2.YDockType = DockStyle.Right;
                    series2.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[]{new UnitTimeDay(), new UnitTimeDay() });
                    series2.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Rise/Fall", new Units[]{new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() });
                    series2.Title = string.Format("{0},Rise/Fall: {1} ({2})", QWRSR.Name, QWRSR.Columns[i], QWRSR.Units[i]);
                    for (int j2=0; j2 < QWRSR.Times.Length; j2++)
                    {
                        float v = QWRSR.Values[j2, i];
                        // Only positive values are plotted; zero or negative rows are left out
                        // rather than drawn as zero.
                        if (v > 0)
                            series2.Add(QWRSR.Times[j2], (double)v);
                    }
                    chart.Add(series2);
                }
            }

            // The right axis is shown and titled even when the control type is not 0 and no
            // rise/fall series were added.
            chart.RightAxis.Visible = true;
            chart.RightAxis.UpdateTicks();
            chart.RightAxis.Title.Text = "Rise/Fall";
        }
    }
}
