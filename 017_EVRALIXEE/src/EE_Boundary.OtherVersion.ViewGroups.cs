/*
 * Opens time-series plot windows for boundary condition groups and cells, matches tide
 * constituents against a harmonic table, and deletes boundary cells and groups from the model. The
 * plot methods follow one pattern: reject a model whose TBEGIN equals TEND, check that boundary
 * output is ready, open OutputBC, load one record per entry of Results.Times, add (time, value)
 * points to an EFDCSeries, close the output, then set axes and titles and center and show a
 * frmPlotTS. Deletion goes through the DeleteBcGroup overloads. The cell and type based overloads
 * pick one of BcGroupLevel, BcGroupFlow, BcGroupWR, BcGroupStruct or BcGroupJet, and the list
 * overload does the prompt, label cleanup, hydraulic structure removal and list removal.
 * SetHarmonics copies period and timing fields from TideHarmonics.Tides into model.Tides and the
 * matching HARSER entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        /// <summary>
        /// Plots a given group's boundary time series. The chart is filled by GetBC_Series, which
        /// also receives the model's start and end times by ref; the form's time window uses
        /// whatever values that call leaves in them. If it returns false the form is created but
        /// never shown.
        /// </summary>
        public static void View_BCGroups(Form parent, Model model, BoundaryGroup group, bool isTSS)
        {
            // Equal start and end times are treated as timing that was never set up, so the method
            // stops before creating any form.
            if (model.Timing.TBEGIN == model.Timing.TEND)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            // The plot form is registered with the main window only when the parent is a frmMain;
            // any other parent skips this.
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart3 = frm3.EFDC_Chart;
            double tstart = model.Timing.TBEGIN;
            double tend = model.Timing.TEND;

            if (GetBC_Series(model, chart3, group, isTSS, ref tstart, ref tend))
            {
                // Every series added by GetBC_Series is flagged as boundary input data before the
                // form is configured.
                foreach (EFDCSeries s in chart3.Series) s.isBcTSData = true;

                frm3.TSPlotType = TimeSeriesPlotType.MultiSeries;
                frm3.TimeStart = tstart;
                frm3.TimeEnd = tend;

                frm3.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
                frm3.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                frm3.UpdateAxis(true, false, false);

                Utilities.SetControlCenter(parent, frm3);

                // The main title is set here and the subtitle is hidden, so the subtitle text
                // assigned above is not displayed in this overload.
                chart3.MainTitle.Text = model.Title;
                chart3.SubTitle.Visible = false;
                frm3.Show();
            }
        }

        /// <summary>
        /// Same plot as the group overload, but the group is found from a cell through FindBcGroup.
        /// If no group is found, the method returns with no message and no form.
        /// </summary>
        public static void View_BCGroups(Form parent, Model model, Cell cell, bool isTSS)
        {
            if (model.Timing.TBEGIN == model.Timing.TEND)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            BoundaryGroup grp = FindBcGroup(model, cell);

            if (grp != null)
            {
                EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
                if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

                EFDCChart chart3 = frm3.EFDC_Chart;
                double tstart = model.Timing.TBEGIN;
                double tend = model.Timing.TEND;

                if (GetBC_Series(model, chart3, grp, isTSS, ref tstart, ref tend))
                {
                    var subtitle = "";

                    // The subtitle depends on the group type. For example, a WeakInflow group
                    // named G1 gives "Head Type Boundary, Group: G1". Types not listed leave the
                    // subtitle as an empty string.
                    switch (grp.Type)
                    {
                        case BoundaryType.TimeVariableFlow:
                            subtitle = string.Format("Time Series Inflow/Outflow Plot, Group: {0}", grp.Name);
                            break;

                        case BoundaryType.HeadControl:
                            subtitle = string.Format("Head Control Structure, Group: {0}", grp.Name);
                            break;

                        case BoundaryType.HeadVarying:
                        case BoundaryType.QDZDN:
                        case BoundaryType.WeakInflow:
                        case BoundaryType.Weak:
                            subtitle = string.Format("Head Type Boundary, Group: {0}", grp.Name);
                            break;

                        case BoundaryType.WaterWithdrawal:
                            subtitle = string.Format("Time Series Withdrawal/Return Plot, Group ID: {0}", grp.Name);
                            break;

                        case BoundaryType.OpenBoundary:
                            subtitle = string.Format("Open Boundary, Group: {0}", grp.Name);
                            break;
                    }

                    frm3.TSPlotType = TimeSeriesPlotType.MultiSeries;
                    frm3.TimeStart = tstart;
                    frm3.TimeEnd = tend;

                    frm3.EFDC_Chart.MainTitle.Text = model.Title;
                    frm3.EFDC_Chart.SubTitle.Text = subtitle;
                    frm3.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                    frm3.UpdateAxis(true, false, false);

                    Utilities.SetControlCenter(parent, frm3);
                    frm3.Show();
                }
            }
        }

        /// <summary>
        /// Plots the flow at a single boundary cell from model output. Unlike the group plots it
        /// does not check the model timing. It shows a message when the cell is in no boundary
        /// group, and returns silently when the boundary output is not ready.
        /// </summary>
        public static void View_BC_Flow_Cell(Form parent, Model model, Cell cell)
        {
            // Make sure Cell is in an BC
            BoundaryCell bccell = model.FindBCCell(cell);
            if (bccell == null)
            {
                DialogService.Show("Could not find BC cell.");
                return;
            }

            if (!model.Results.IsOutputBcReady)
            {
                return;
            }

            var output = model.Results.OutputBC;
            // The output stays open across the whole load loop and is closed once after it, on
            // both normal and early exit.
            output.Open();

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart = frm3.EFDC_Chart;
            EFDCSeries t = new EFDCSeries(chart);
            bool weakAsInflow = ((model.NQCTL > 0 && bccell.Group.Type == BoundaryType.HeadControl) ||
                                 model.NQWR > 0 && bccell.Group.Type == BoundaryType.WaterWithdrawal);

            //---- Add model data
            if (model.Results.Times != null)
            {
                for (int j = 0; j < model.Results.Times.Length; j++)
                {
                    // If a time step fails to load, the error is shown once and the loop stops, so
                    // the series keeps only the points loaded before the failure.
                    if (!output.Load_BC_Cell(j, cell))
                    {
                        DialogService.Show(string.Format("Could not load output data. {0}", output.ErrorMessage));
                        break;
                    }

                    // Each point pairs the output time at index j with the summed value of the
                    // record just loaded for this cell.
                    t.Add(model.Results.Times[j], output.SumData(1));
                }
            }
            // When Results.Times is null the loop is skipped, and the form still opens with an
            // empty series.
            output.Close();

            // The time axis is built in days; the same day unit is passed as both unit choices.
            t.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            t.YDockType = DockStyle.Left;

            string title = Utilities.GetDescription(Parameters.Flow);
            Parameter parameter = model.GetParameter(Parameters.Flow);
            // When the model has no Flow parameter, the axis falls back to cubic meters per second
            // and cubic feet per second as unit choices, and YQuantity is left null.
            var selections = parameter != null
                                 ? parameter.Units
                                 : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };

            t.YAxis = new ChartAxis(chart, DockStyle.Left, true, title, selections);
            t.YQuantity = parameter;
            t.YAxis.Title.Text = "Flow";
            t.Title = string.Format("{0}, Flow [{1},{2}]", bccell.Group.Name, cell.Col, cell.Row);

            chart.Add(t);
            chart.LeftAxis.Title.Text = t.YAxis.Title.Text;
            chart.BottomAxis.Title.Text = t.XAxis.Title.Text;

            frm3.EFDC_Chart.MainTitle.Text = model.Title;
            frm3.EFDC_Chart.SubTitle.Text = string.Format("Time Series Inflow/ Outflow Plot, {0}", bccell.Group.Name);

            Utilities.SetControlCenter(parent, frm3);

            // With no parent window the plot opens as a modal dialog; otherwise it opens modeless.
            if (parent == null)
                frm3.ShowDialog();
            else
                frm3.Show();
        }

        /// <summary>
        /// Plots the total flow of one boundary group over all output times. It returns silently
        /// when output is not ready or Results.Times is null.
        /// </summary>
        public static void View_BC_Group_Flow(Form parent, Model model, BoundaryGroup bcGroup)
        {
            if (model.Timing.TBEGIN == model.Timing.TEND)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            if (!model.Results.IsOutputBcReady || model.Results.Times == null)
            {
                return;
            }

            var output = model.Results.OutputBC;
            output.Open();

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart3 = frm3.EFDC_Chart;
            EFDCSeries t = new EFDCSeries(chart3);
            // The flag is true only for a HeadControl group when NQCTL is positive, or a
            // WaterWithdrawal group when NQWR is positive. Because && binds tighter than ||, the
            // expression reads as (NQCTL>0 and HeadControl) or (NQWR>0 and WaterWithdrawal).
            bool weakAsInflow = ((model.NQCTL > 0 && bcGroup.Type == BoundaryType.HeadControl) ||
                                 model.NQWR > 0 && bcGroup.Type == BoundaryType.WaterWithdrawal);

            //---- Add model data
            for (int j = 0; j < model.Results.Times.Length; j++)
            {
                // The flag is passed to the group loader for each time step. A failed load ends
                // the series silently at that step, with no message.
                if (!output.Load_BC_Group(j, bcGroup, weakAsInflow))
                {
                    break;
                }

                t.Add(model.Results.Times[j], output.SumData(1));
            }
            output.Close();

            t.XAxis = new ChartAxis(chart3, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            t.YDockType = DockStyle.Left;

            string title = Utilities.GetDescription(Parameters.Flow);
            Parameter parameter = model.GetParameter(Parameters.Flow);
            var selections = parameter != null
                                 ? parameter.Units
                                 : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };

            t.YAxis = new ChartAxis(chart3, DockStyle.Left, true, title, selections);
            t.YQuantity = parameter;
            t.YAxis.Title.Text = "Flow";
            t.Title = string.Format("{0}, Flow", bcGroup.Name);

            chart3.Add(t);
            chart3.LeftAxis.Title.Text = t.YAxis.Title.Text;
            chart3.BottomAxis.Title.Text = t.XAxis.Title.Text;

            frm3.EFDC_Chart.MainTitle.Text = model.Title;
            frm3.EFDC_Chart.SubTitle.Text = string.Format("Time Series Inflow/ Outflow Plot, {0}", bcGroup.Name);

            Utilities.SetControlCenter(parent, frm3);
            if (parent == null)
                frm3.ShowDialog();
            else
                frm3.Show();
        }

        /// <summary>
        /// Plots one hydraulic structure quantity for a group over time. The type value selects the
        /// quantity: 0 is state, 1 is opening height, 2 is opening width and 3 is sill level
        /// change.
        /// </summary>
        public static void View_BC_HSGroup(Form parent, Model model, BoundaryGroup bcGroup, int type)
        {
            if (model.Timing.TBEGIN == model.Timing.TEND)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            if (!model.Results.IsOutputBcReady || model.Results.Times == null)
            {
                return;
            }

            var output = model.Results.OutputBC;
            output.Open();

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart3 = frm3.EFDC_Chart;
            EFDCSeries t = new EFDCSeries(chart3);
            bool weakAsInflow = ((model.NQCTL > 0 && bcGroup.Type == BoundaryType.HeadControl) ||
                                 model.NQWR > 0 && bcGroup.Type == BoundaryType.WaterWithdrawal);

            string type2 = "";
            //---- Add model data
            for (int j = 0; j < model.Results.Times.Length; j++)
            {
                // Loads the structure record for time step j; a failure stops the series at that
                // step without a message.
                if (!output.Load_HS_Group(j, bcGroup, weakAsInflow))
                {
                    break;
                }

                // A type outside 0 to 3 adds no points and leaves type2 empty, so the axis and
                // series titles end up blank.
                if (type == 0)
                {
                    // The output arrays are indexed by group ID minus one, so IDs are taken as
                    // 1-based. For example, a group with ID 3 reads element 2.
                    t.Add(model.Results.Times[j], output.STATE[bcGroup.ID - 1]);
                    type2 = "State";
                }
                else if (type == 1)
                {
                    t.Add(model.Results.Times[j], output.HEIGHT[bcGroup.ID - 1]);
                    type2 = "Opening Height";
                }
                else if (type == 2)
                {
                    t.Add(model.Results.Times[j], output.WIDTH[bcGroup.ID - 1]);
                    type2 = "Opening Width";
                }
                else if (type == 3)
                {
                    t.Add(model.Results.Times[j], output.SILL[bcGroup.ID - 1]);
                    type2 = "Sill Level Change";
                }
            }
            // type2 is set inside the loop, so if the first load fails, the titles below also get
            // an empty label.
            output.Close();

            t.XAxis = new ChartAxis(chart3, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            t.YDockType = DockStyle.Left;

            string title = type2;
            // Because the parameter is null here, the Y axis always offers meters for both unit
            // choices and YQuantity stays null.
            Parameter parameter = null;
            var selections = parameter != null
                                 ? parameter.Units
                                 : new Units[] { new UnitLengthMeter(), new UnitLengthMeter() };


            t.YAxis = new ChartAxis(chart3, DockStyle.Left, true, title, selections);
            t.YQuantity = parameter;
            t.YAxis.Title.Text = type2;
            t.Title = string.Format("{0}, {1}", bcGroup.Name, type2);

            chart3.Add(t);
            chart3.LeftAxis.Title.Text = t.YAxis.Title.Text;
            chart3.BottomAxis.Title.Text = t.XAxis.Title.Text;

            frm3.EFDC_Chart.MainTitle.Text = model.Title;
            frm3.EFDC_Chart.SubTitle.Text = string.Format("Time Series HS Plot, {0}", bcGroup.Name);

            Utilities.SetControlCenter(parent, frm3);
            if (parent == null)
                frm3.ShowDialog();
            else
                frm3.Show();
        }

        /// <summary>
        /// Plots one flow series per group in the list on a single chart. All groups share one open
        /// OutputBC, and it is closed only after the last group.
        /// </summary>
        public static void View_BC_Group_Flow(Form parent, Model model, List<BoundaryGroup> lstBC)
        {
            if (model.Timing.TBEGIN == model.Timing.TEND)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            // As in the single-group overload, Times is checked for null before the loop below
            // reads its length.
            if (!model.Results.IsOutputBcReady || model.Results.Times == null)
            {
                return;
            }

            var output = model.Results.OutputBC;
            output.Open();

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart3 = frm3.EFDC_Chart;
            foreach (var bcGroup in lstBC)
            {
                EFDCSeries t = new EFDCSeries(chart3);
                // The weak-inflow flag is worked out per group, so groups of different types in
                // one list are each loaded with their own setting.
                bool weakAsInflow = ((model.NQCTL > 0 && bcGroup.Type == BoundaryType.HeadControl) ||
                                     model.NQWR > 0 && bcGroup.Type == BoundaryType.WaterWithdrawal);

                //---- Add model data
                for (int j = 0; j < model.Results.Times.Length; j++)
                {
                    // A load failure ends only the current group's series; the next group starts
                    // again from time step zero.
                    if (!output.Load_BC_Group(j, bcGroup, weakAsInflow))
                    {
                        break;
                    }

                    t.Add(model.Results.Times[j], output.SumData(1));
                }

                t.XAxis = new ChartAxis(chart3, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
                t.YDockType = DockStyle.Left;

                string title = Utilities.GetDescription(Parameters.Flow);
                Parameter parameter = model.GetParameter(Parameters.Flow);
                var selections = parameter != null
                                     ? parameter.Units
                                     : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };

                t.YAxis = new ChartAxis(chart3, DockStyle.Left, true, title, selections);
                t.YQuantity = parameter;
                // Unlike the single-group overload, the Y axis title is not replaced with "Flow"
                // here. The chart's left and bottom axis titles are rewritten for each group, so
                // the last group's axes set them.
                t.Title = string.Format("{0}, Flow", bcGroup.Name);

                chart3.Add(t);
                chart3.LeftAxis.Title.Text = t.YAxis.Title.Text;
                chart3.BottomAxis.Title.Text = t.XAxis.Title.Text;
            }
            output.Close();

            frm3.EFDC_Chart.MainTitle.Text = model.Title;
            frm3.EFDC_Chart.SubTitle.Text = string.Format("Time Series Inflow/ Outflow Plot");

            Utilities.SetControlCenter(parent, frm3);
            // A frmMain parent gets a plain modeless Show; any other parent is passed as the owner
            // of the plot window.
            if (parent is frmMain)
                frm3.Show();
            else
                frm3.Show(parent);
        }

        /// <summary>
        /// Matches each model tide constituent to an entry of TideHarmonics.Tides and copies that
        /// entry's ID, period and speed into it. It does nothing when MTIDE or NPFOR is zero or
        /// when there are no tides.
        /// </summary>
        public static void SetHarmonics(Model model)
        {
            if (model.MTIDE == 0 || model.NPFOR == 0 || model.Tides == null || model.Tides.Count == 0) return;
            Console.WriteLine("Matching harmonics...");
            for (int i = 0; i < model.Tides.Count; i++)
            {
                double speed, days, hours, minutes, seconds;
                // The first table entry wins if either its trimmed name equals the trimmed SYMBOL,
                // or its Seconds lies within 0.1 of the stored PERIOD. For example, a PERIOD of
                // 1000.05 matches an entry with Seconds 1000.0 even when the names differ.
                var harmonic = TideHarmonics.Tides
                                   .Where(t => t.Name.Trim().Equals(model.Tides[i].SYMBOL.Trim()) ||Math.Abs(t.Seconds - model.Tides[i].PERIOD) < 0.1)
                                   .FirstOrDefault();
                if (harmonic != null)
                {
                    speed = harmonic.Speed;
                    days = harmonic.Days;
                    hours = harmonic.Hours;
                    minutes = harmonic.Minutes;
                    seconds = harmonic.Seconds;

                    //---- Tides[i]
                    model.Tides[i].ID = harmonic.ID;
                    // PERIOD is overwritten with the table's Seconds, so a constituent matched by
                    // period snaps to the table value.
                    model.Tides[i].PERIOD = seconds;
                    model.Tides[i].Speed = speed;
                    model.Tides[i].Days = days;
                    model.Tides[i].Hours = hours;
                    model.Tides[i].Minutes = minutes;

                    //---- HARSER[j].Tides[i]
                    for (int j = 0; j < model.HARSER.Count; j++)
                    {
                        // Each harmonic series is updated at the same index i only if it has that
                        // many tides, the symbol is not null, and the symbol with backticks
                        // removed and trimmed equals the matched name. A constituent matched only
                        // by period is therefore not carried into HARSER unless the names also
                        // agree.
                        if ((i < model.HARSER[j].Tides.Length) && (model.HARSER[j].Tides[i].SYMBOL != null) && model.HARSER[j].Tides[i].SYMBOL.Replace("`", "").Trim().Equals(harmonic.Name.Trim()))
                        {
                            model.HARSER[j].Tides[i].ID = harmonic.ID;
                            model.HARSER[j].Tides[i].PERIOD = seconds;
                            model.HARSER[j].Tides[i].Speed = speed;
                            model.HARSER[j].Tides[i].Days = days;
                            model.HARSER[j].Tides[i].Hours = hours;
                            model.HARSER[j].Tides[i].Minutes = minutes;
                        }
                    }
                }
                else
                {
                    // An unmatched constituent keeps all its current values; only a console
                    // warning is written.
                    Console.WriteLine("Warning: Harmonic {0} could not be found in global constituents!", model.Tides[i].SYMBOL);
                }
            }
        }

        /// <summary>
        /// Deletes the BCCell from BCGroup, if it is the only Cell in BCGroup the whole BCGroup will be deleted.
        /// </summary>
        public static void DeleteBcCell(BoundaryGroup grp, BoundaryCell bccell, Cell cell)
        {
            // Removing the last cell deletes the whole given group, without a prompt,
            // and then refreshes the boundary data.
            if (grp.Cells.Count == 1)
            {
                DeleteBcGroup(grp.Model, grp, true);
                EE_BoundaryDataEdit.UpdateBC(grp.Model);
            }
            else
            {
                // A group with more than one cell only loses this BoundaryCell; the Cell argument
                // is not used in either branch.
                grp.Remove(bccell);
            }
        }

        /// <summary>
        /// Deletes the BCCell from the parameter BCGroup, if it is the only Cell in BCGroup the whole BCGroup will be deleted.
        /// Deleting the BCGroup will prompt the user. The method will delete BCCell only from the selected group, even the
        /// Cell belongs to other BCGroups too.
        /// </summary>
        public static void DeleteBcCellBelongGroups(BoundaryGroup grp, BoundaryCell bccell)
        {
            if (grp.Cells.Count == 1)
            {
                // Declining leaves the group and its cell unchanged. Accepting deletes with forced
                // set to true, so the list-level overload does not ask a second time.
                if (DialogResult.Yes == DialogService.Show(string.Format(Constants.OnlyCellforBCGroup, grp.Name), "BC Edit", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                    DeleteBcGroup(grp.Model, grp, true);
                    return;
                }
            }
            else
            {
                grp.Remove(bccell);
            }
        }

        /// <summary>
        /// Sends the group to the list that holds its type: level types to BcGroupLevel,
        /// TimeVariableFlow to BcGroupFlow, WaterWithdrawal to BcGroupWR, HeadControl to
        /// BcGroupStruct, and OpenBoundary to BcGroupJet. A group of any other type is not deleted.
        /// </summary>
        public static void DeleteBcGroup(Model model, BoundaryGroup grp, bool forced = false)
        {
            if (grp.Type == (BoundaryType.HeadVarying) || (grp.Type == BoundaryType.WeakInflow) || (grp.Type == BoundaryType.Weak) || (grp.Type == BoundaryType.QDZDN))
            {
                DeleteBcGroup(model.BcGroupLevel, grp, forced);
            }
            else if ((grp.Type == BoundaryType.TimeVariableFlow))
            {
                DeleteBcGroup(model.BcGroupFlow, grp, forced);
            }
            else if ((grp.Type == BoundaryType.WaterWithdrawal))
            {
                DeleteBcGroup(model.BcGroupWR, grp, forced);
            }
            else if ((grp.Type == BoundaryType.HeadControl))
            {
                DeleteBcGroup(model.BcGroupStruct, grp, forced);
            }
            else if ((grp.Type == BoundaryType.OpenBoundary))
            {
                DeleteBcGroup(model.BcGroupJet, grp, forced);
            }
        }

        /// <summary>
        /// Asks for confirmation once for the whole selection, then deletes with forced set to true
        /// so no group asks again. Objects in the selection that are not Cell are skipped, and each
        /// cell removes at most one group.
        /// </summary>
        public static void DeleteBcGroup(Model model, EE_Selection selection, bool BCandSeries = false)
        {
            DialogResult dlg;
            dlg = DialogService.Show(string.Format("Do you really want to delete these BC Groups?"), "Delete BC Group", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (dlg != DialogResult.Yes) return;
            foreach (var cell in selection.Objects)
            {
                if (cell is Cell)
                {
                    DeleteBcGroup(model, cell as Cell, true, BCandSeries);
                }
            }
        }

        /// <summary>
        /// Searches the group lists in a fixed order (level, flow, withdrawal, structure, jet) and
        /// handles only the first group whose cell at this column and row has the matching cell
        /// type. If a cell sits in both a level group and a flow group, only the level group is
        /// affected.
        /// </summary>
        public static void DeleteBcGroup(Model model, Cell cell, bool forced = false, bool BCandSeries = false)
        {
            int col = cell.Col;
            int row = cell.Row;

            foreach (BoundaryGroup grp in model.BcGroupLevel)
            {
                // Find the cell in the group
                if (grp.FindBcCell(col, row) is BcLevelCell)
                {
                    // With BCandSeries set, the group is passed to DeleteBCSandSeries instead of
                    // the list-level delete.
                    if (BCandSeries) DeleteBCSandSeries(model, grp, forced);
                    else DeleteBcGroup(model.BcGroupLevel, grp, forced);
                    return;
                }
            }

            foreach (BoundaryGroup grp in model.BcGroupFlow)
            {
                // Find the cell in the group
                if (grp.FindBcCell(col, row) is BcFlowCell)
                {
                    if (BCandSeries) DeleteBCSandSeries(model, grp, forced);
                    else DeleteBcGroup(model.BcGroupFlow, grp, forced);
                    return;
                }
            }

            foreach (BoundaryGroup grp in model.BcGroupWR)
            {
                // Find the cell in the group
                if (grp.FindBcCell(col, row) is BcWRCell)
                {
                    if (BCandSeries) DeleteBCSandSeries(model, grp, forced);
                    else DeleteBcGroup(model.BcGroupWR, grp, forced);
                    return;
                }
            }

            foreach (BoundaryGroup grp in model.BcGroupStruct)
            {
                // Find the cell in the group
                if (grp.FindBcCell(col, row) is BcStructCell)
                {
                    if (BCandSeries) DeleteBCSandSeries(model, grp, forced);
                    else DeleteBcGroup(model.BcGroupStruct, grp, forced);

                    // For structure groups, hydraulic structures whose Name equals the group name
                    // are also removed from HYDSTR at this point, after either branch above.
                    model.HYDSTR.RemoveAll((HydraulicStructure item) => { return item.Name.Equals(grp.Name); });

                    return;
                }
            }

            foreach (BoundaryGroup grp in model.BcGroupJet)
            {
                // Find the cell in the group
                if (grp.FindBcCell(col, row) is BcJetPlumeCell)
                {
                    if (BCandSeries) DeleteBCSandSeries(model, grp, forced);
                    else DeleteBcGroup(model.BcGroupJet, grp, forced);
                    return;
                }
            }
        }

        public static void DeleteBcGroupCTL(List<ControlStructure> list, ControlStructure grp)
        {
            // Removes every control structure whose Idx equals the given one, so entries sharing
            // that Idx all go.
            list.RemoveAll(g => g.Idx == grp.Idx);
            grp = null;
        }

        /// <summary>
        /// Removes one group from the given list. Unless forced is true, it asks first and returns
        /// on anything but Yes. It removes the group's text label and, for head control groups, its
        /// hydraulic structures, then removes the group and clears it.
        /// </summary>
        public static void DeleteBcGroup(List<BoundaryGroup> list, BoundaryGroup grp, bool forced = false)
        {
            if (!forced && DialogService.Show(string.Format("Do you really want to delete BC Group {0}?", grp.Name), "Delete BC Group", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
            {
                return;
            }

            // A group whose Tag is a TextLabel has that label taken out of its parent LabelList,
            // so the map label does not outlive the group.
            if (grp.Tag is TextLabel)
            {
                var dr = grp.Tag as TextLabel;
                ((LabelList)dr.Parent).Remove(dr);
                dr = null;
            }
            if (grp.Type == (BoundaryType.HeadControl))
            {
                grp.Model.HYDSTR.RemoveAll((HydraulicStructure item) => { return item.Name.Equals(grp.Name); });
                // NHYDST is reset to the new HYDSTR count so the stored structure count stays
                // equal to the list length.
                grp.Model.NHYDST = grp.Model.HYDSTR.Count;
            }

            // Removal is by ID, not by reference, so any group in the list sharing this ID is
            // removed too.
            list.RemoveAll(g => g.ID == grp.ID);

            // The model's form, when present, is treated as a frmModelControl and its menu is
            // refreshed after the list changes.
            if (grp.Model.Form != null)
            {
                (grp.Model.Form as frmModelControl).UpdateMenu();
            }
            // The group is cleared last because the steps above still read its Name, Tag, Type and
            // Model.
            grp.Clear();
            grp = null;
        }
    }
}
