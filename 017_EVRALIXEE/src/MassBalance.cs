/*
 * Builds an HTML mass balance report for one parameter and optional class over a window in days,
 * and can draw each term on a chart. ComputeMassBalance first fills the static skip flags and cell
 * areas, which WaterColumn reads at every time ModelDomain evaluates, so those steps must come
 * first. Point sources, open faces and structures use boundary-output results when that output is
 * ready and scanned. Point sources and faces fall back to rate series built here; rainfall,
 * evaporation, groundwater, dry-cell and ice terms follow. All terms feed the net balance and a
 * cumulative error series, and every cancellation closes the readers this run opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    /// <summary>
    /// Every member is static. The static fields hold per-run arrays that ComputeMassBalance sets
    /// up and that WaterColumn, Interpolate and FlowBoundaries read or fill, so each computation
    /// replaces the previous one's arrays.
    /// </summary>
    public class MassBalance
    {
        /// <summary>
        /// One flag per grid cell index 0 to LC − 1, set by ComputeMassBalance. It is true for
        /// sliver cells and for any cell whose column and row match a level boundary cell.
        /// WaterColumn leaves flagged cells out of both the total and the area.
        /// </summary>
        private static bool[] isSkipCells;
        /// <summary>
        /// Plan-view area DX × DY for each grid cell index, 0 for null cells, filled by
        /// GetCellsArea. WaterColumn multiplies it by depth or layer thickness, so it must be
        /// filled before ModelDomain runs.
        /// </summary>
        private static double[] CellArea;
        /// <summary>
        /// Per-time sums of positive flux, or flux × concentration, for the point-source terms.
        /// Each FlowBoundaries call and each call to the non-generic Interpolate allocates a fresh
        /// zeroed array sized to its time list. FlowBoundaries integrates the array, as it stands
        /// after its last write, into Vinout[0].
        /// </summary>
        private static double[] m_inflowInp;
        /// <summary>
        /// Counterpart of m_inflowInp for negative values, allocated the same way. FlowBoundaries
        /// integrates it into Vinout[1], so outflow totals come out negative.
        /// </summary>
        private static double[] m_outflowInp;

        #region Compute mass balance
        /// <summary>
        /// Creates a report with the mass balance 
        /// </summary>
        public static string ComputeMassBalance(MassBalanceOption opt, int unitOpts, BackgroundWorker bgw, DoWorkEventArgs e)
        {
            // Null options give an empty string. A parameter whose output reader is null gives
            // null further down, and a cancelled run gives cancelMessage, so callers must tell
            // these three results apart.
            if (opt == null)
                return "";

            const string cancelMessage = "Computing Mass Balance has been cancelled";

            Model model = opt.Model;
            Parameters parId = opt.ParId;
            int clsId = opt.ClassId;
            var chart = opt.Chart;
            // Both window ends are in days: the Times row prints them as days, and the Integrate
            // overloads multiply day differences by 86400 to get seconds.
            double time1 = opt.BeginTime;
            double time2 = opt.EndTime;

            // ModelDomain checks this flag after each time step and returns null when it is set.
            // Clearing it here keeps an earlier escape from cancelling this run at once.
            Utilities.isEscape = false;
            var timing = model.JsonInputData.RunControl.Timing;

            // Every value given to conv in the parameter switch below is replaced by the
            // GetConversion call after it, so GetConversion alone sets the scale for masses and
            // rates.
            double conv = 1.0;  // volume in million cubic meter, others mass in metric ton (kg, g)
            string partName = "";
            string className = "";
            string timesInfo = "";
            string unitName = "metric ton";
            Units volUnits = new UnitMassFluxKgPerSec();
            // unitOpts 0, 1 and 2 choose tons, kilograms and grams for both the label and the
            // chart units. Any other value keeps the label "metric ton" without parentheses and
            // kilogram-per-second units. Water and temperature override both in the next switch,
            // whatever unitOpts is.
            switch (unitOpts)
            {
                case 0:
                    unitName = "(metric ton)";
                    volUnits = new UnitWeightMetricTon();
                    break;
                case 1:
                    unitName = "(kilograms)";
                    volUnits = new UnitWeightKilogram();
                    break;
                case 2:
                    unitName = "(grams)";
                    volUnits = new UnitWeightGram();
                    break;
            }
            // The parameter object supplies the display name for the water-quality and bed entries
            // below, and its Output reader decides whether the run continues at all.
            var par = model.GetParameter(parId);

            // Sets display names only; water and temperature also change the unit label and the
            // chart units. Parameters that are not listed leave partName and className empty, so
            // the report title is just " Mass Balance" with a leading space.
            switch (parId)
            {
                case Parameters.WAT:
                    partName = "Water";
                    conv = 1e-6; // m3/sec => 10^6 m3/sec
                    unitName = "10⁶m³";
                    volUnits = new UnitVolumeMillionCubicMeter();
                    break;
                case Parameters.Salinity:
                    partName = "Salinity";
                    break;
                case Parameters.Temperature:
                    partName = "Temperature";
                    conv = 1; // deg - m3/sec
                    unitName = "m³×°C";
                    volUnits = new UnitTemperatureCelsius();
                    break;
                case Parameters.TRC:
                    {
                        partName = "Tracer";
                        // clsId is 1-based: with three tracer classes, clsId 2 names Classes[1]. A
                        // zero, negative or too large id, or a missing class list, leaves the name
                        // empty. A positive numeric class is still printed below.
                        className = (model.TracerModule?.Classes != null && clsId > 0 && clsId <= model.TracerModule.Classes.Count) ? model.TracerModule.Classes[clsId - 1].Name : "";
                        break;
                    }
                case Parameters.SEDBEDO:
                    partName = "Total Sediments";
                    break;
                case Parameters.COH:
                    partName = "Cohesive Sediment";
                    className = (model.SedimentModule?.Classes != null && clsId > 0 && clsId <= model.SedimentModule.Classes.Count) ? model.SedimentModule.Classes[clsId - 1].Name : "";
                    break;
                case Parameters.NCO:
                    partName = "Non-cohesive Sediment";
                    // The sediment class list holds the NSED cohesive classes first, so
                    // non-cohesive class clsId sits at clsId − 1 + NSED. With NSED = 2 and clsId =
                    // 1 the name is Classes[2]; the id must also not exceed NSND.
                    className = (model.SedimentModule?.Classes != null && clsId > 0 && clsId <= model.NSND && clsId - 1 + model.NSED < model.SedimentModule.Classes.Count) ? model.SedimentModule.Classes[clsId - 1 + model.NSED].Name : "";
                    break;
                case Parameters.TOX:
                    partName = "Chemical Fate and Transport";
                    className =( model?.ChemFate?.Classes != null && clsId > 0 && clsId <= model.ChemFate.Classes.Count) ? model.ChemFate.Classes[clsId - 1].Name : "";
                    conv = 1e-9; // mg-m3/sec => kg/sec
                    break;
                case Parameters.DOX:
                case Parameters.TAM:
                case Parameters.FCB:
                case Parameters.PO4:
                case Parameters.pH:
                case Parameters.SF:
                case Parameters.POC:
                case Parameters.DOC:
                case Parameters.LPOC:
                case Parameters.RPOC:
                case Parameters.LDOC:
                case Parameters.RDOC:
                case Parameters.POP:
                case Parameters.DOP:
                case Parameters.NIT:
                case Parameters.PON:
                case Parameters.LPON:
                case Parameters.RPON:
                case Parameters.DON:
                case Parameters.LDON:
                case Parameters.RDON:
                case Parameters.TIC:
                case Parameters.ALK:
                case Parameters.CA:
                case Parameters.MG:
                case Parameters.NA:
                case Parameters.K:
                case Parameters.CL:
                case Parameters.AGP:
                case Parameters.AMLP:
                case Parameters.AMRP:
                case Parameters.ARP:
                case Parameters.ACHL:
                case Parameters.SU:
                case Parameters.NH4:
                case Parameters.NO3:
                // PO4D is PO4 (WQ_P4D) in Parameters: the PO4 label above takes it.
                case Parameters.B_TSS:
                case Parameters.B_TOX:
                case Parameters.B_NH4:
                case Parameters.B_NH3:
                case Parameters.B_NO3:
                case Parameters.B_PO4D:
                case Parameters.B_DOC:
                case Parameters.B_HS:
                case Parameters.B_HSP:
                case Parameters.B_BST:
                case Parameters.B_BSTP:
                case Parameters.B_C1:
                case Parameters.B_C2:
                case Parameters.B_C3:
                case Parameters.B_C4:
                case Parameters.B_CH4:
                case Parameters.B_DOP:
                case Parameters.B_DIC:
                case Parameters.B_CA:
                case Parameters.B_MG:
                case Parameters.B_NA:
                case Parameters.B_K:
                case Parameters.B_CL:
                case Parameters.B_H2S:
                    // For these water-quality and bed entries the class label is the parameter's
                    // own name. The report prints it after the class number when clsId is
                    // positive, or alone when it is not.
                    partName = par.Name;
                    className = par.Name;
                    break;
                default:
                    break;
            }

            // timesInfo titles the report and the left chart axis; it stays empty for parameters
            // that the switch above does not name.
            timesInfo = partName;

            // dayFactor is 86400, the seconds in a day, except for the one parameter id tested here,
            // where it is 1. It reaches the results only through rateScale.
            double dayFactor = parId == Parameters.Temperature ? 1 : 86400; //to convert the rates from everything to metric ton/day (1 day == 86400 sec) except for temperature
            // Resulting scales: water gives 1e-6 for any unit choice. Salinity gives 1e-3, 1 or
            // 1000 for tons, kilograms or grams; a tracer gives 1e-6, 1e-3 or 1; chemical fate
            // gives 1e-9, 1e-6 or 1e-3.
            conv = GetConversion(parId, unitOpts);

            if (chart != null)
            {
                // Quantities (water-column totals and the cumulative error) go on the left axis in
                // volUnits. Loading rates go on the right axis, labelled per day to match the day
                // factor inside rateScale.
                chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, timesInfo, new Units[] { volUnits, volUnits });
                chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, $"Mass Loading Rate ({unitName}/day)", null);
            }


            // compute mass balance
            var sw = new StringWriter();
            // The report is HTML written into one StringWriter; every row below goes through the
            // Report helpers into the same writer, and the text is returned at the end.
            Report.WriteReportHeader(sw, timesInfo + " Mass Balance", true);

            // add optionally variable class
            if (clsId > 0)
            {
                // A positive class id prints as "Class 2: name", or "Class 2" when no name was
                // found. A non-positive id that has a name prints the name alone, as for the
                // water-quality entries.
                sw.WriteLine("Class {0}{1}", clsId, !String.IsNullOrEmpty(className) ? ": " + className : "");
            }
            else if (!String.IsNullOrEmpty(className))
            {
                sw.WriteLine("Class {0}", className);
            }

            sw.WriteLine("<table>");
            Report.WriteTableRow(sw, "Run ID", model.RunID, true);
            Report.WriteTableRow(sw, "Model", model.Title, true);
            Report.WriteTableRow(sw, "Working Folder", model.WorkPath);
            Report.WriteTableRow(sw, "Times", String.Format("<b>{0:F3}</b> days to <b>{1:F3}</b> days", time1, time2));
            sw.WriteLine("</table>");

            sw.WriteLine("<hr/>");

            // The skip flags and cell areas use the same 0-based index as Grid.Cells up to LC, and
            // WaterColumn relies on that alignment.
            int cellCount = model.Grid.LC;

            // get all cells to be skipped when computing (i.e., bc cell)
            isSkipCells = new bool[cellCount];
            // Null cells keep false, and WaterColumn skips them through its own null check. Sliver
            // cells are flagged at once. Every other cell is compared with every cell of every
            // level boundary group, so the cost grows with grid cells times boundary cells.
            for (int i = 0; i < cellCount; i++)
            {
                Cell cell = model.Grid.Cells[i];
                if (cell != null)
                {
                    if (cell.IsSliver)
                    {
                        isSkipCells[i] = true;
                        continue;
                    }
                    foreach (var bcg in model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        for (int bcidx = 0; bcidx < bcg.Cells.Count; bcidx++)
                        {
                            // A cell matches by column and row. Several matches set the same flag
                            // again and have no other effect.
                            if (cell.Col == bcg.Cells[bcidx].Options.column_idx && cell.Row == bcg.Cells[bcidx].Options.row_idx)
                            {
                                isSkipCells[i] = true;
                            }
                        }
                    }
                }
            }

            // Fills CellArea, which must be in place before ModelDomain, because its WaterColumn
            // calls read the array.
            GetCellsArea(model);

            // boundary-condition tables of the boundary output
            OutputBC bcOutTables = model.Results.OutputBC;
            // resultBC needs the boundary output to be ready, present and scanned. It selects
            // BcOutMassBalance results for point sources, open faces and structures, sets the
            // progress weights, and guards the whole open-boundary and structure section of the
            // report.
            bool resultBC = model.Results.IsOutputBcReady && bcOutTables != null && bcOutTables.IsScanned;
            if (resultBC)
            {
                // The boundary terms integrate the EE_BC.OUT fluxes, written as interval means since EFDC+ 13.0
                WarnIfPreV13(sw, model);
            }

            // Each stage calls Begin with its share of units and reports inside its loops. A false
            // result from Report is treated throughout as a request to stop.
            var progress = new ProgressReporter(bgw, e);

            // weight each step by the number of snapshots it will read
            var bcInput = model.JsonInputData.boundary_conditions;
            var bcRepo = model.BoundaryConditionRepository;
            // Counts the result snapshots inside the window. The count weights the model-volume
            // stage and, without boundary output, the point-source and rainfall stages.
            int snapsInWindow = WindowSnapshots(model, time1, time2);
            int bcSnaps = resultBC ? Math.Max(1, bcOutTables.SnapShots) : 0;
            // A face weighs zero without boundary output or when it has no open cells. Otherwise
            // its weight is the boundary snapshot count times the number of level groups on that
            // face, at least one. With 100 snapshots and two South groups, the South weight is
            // 200.
            int FaceWeight(FaceType face) => resultBC && (bcInput.openbc?.CellCount(face) ?? 0) >= 1
                ? bcSnaps * Math.Max(1, bcRepo.BcGroupLevel.Count(cfq => cfq.Options.Face == face))
                : 0;

            int unitsBoundary = snapsInWindow;
            // Zero when there are no point-source cells. With boundary output each point group
            // reads every boundary snapshot, so the weight is snapshots × groups. Without it
            // FlowBoundaries runs and the window snapshot count is used.
            int unitsPoint = bcInput.psbc.CellCount < 1
                ? 0
                : (resultBC ? bcSnaps * Math.Max(1, bcRepo.BcGroupPointSource.Count) : snapsInWindow);
            int unitsOpenSouth = FaceWeight(FaceType.South);
            int unitsOpenEast = FaceWeight(FaceType.East);
            int unitsOpenWest = FaceWeight(FaceType.West);
            int unitsOpenNorth = FaceWeight(FaceType.North);
            // Structures only get a stage when boundary output exists and structure cells are
            // defined.
            int unitsStructure = resultBC && bcInput.structurebc.CellCount > 0
                ? bcSnaps * Math.Max(1, bcRepo.BcGroupStruct.Count)
                : 0;
            // Rainfall and evaporation read snapshots only for water. Other parameters get a token
            // weight of 1, because their stage does no per-snapshot sums.
            int unitsRain = parId == Parameters.WAT ? snapsInWindow : 1;
            int unitsGroundwater = GroundWaterWeight(model);
            // Report assembly gets a twentieth of the window snapshots, at least one: 100
            // snapshots give 5 units.
            int unitsReport = Math.Max(1, snapsInWindow / 20);
            // The plan is the sum of every stage weight, and each Begin below passes the same
            // weight computed here.
            progress.Plan(unitsBoundary + unitsPoint + unitsOpenSouth + unitsOpenEast + unitsOpenWest + unitsOpenNorth + unitsStructure + unitsRain + unitsGroundwater + unitsReport);

            Output bc = par.Output;
            // A parameter without an output reader ends the run with null before any file is
            // opened, so nothing needs closing here.
            if (bc == null)
                return null;

            var bcWasOpen = bc.IsOpened;
            // bcWasOpen records whether the reader was already open. Only a reader this run opened
            // is closed again, both on cancellation and at the end.
            if (!bcWasOpen)
                bc.Open();

            var wcWasOpen = false;

            wcWasOpen = !(bc is OutputWC);
            // After these two assignments, wcWasOpen is true when the water-column output exists
            // and is already open. If par.Output is of the water-column type, it was opened just
            // above. When it is the same object as Results.OutputWC, the flag is true and only the
            // bcWasOpen check closes it.
            wcWasOpen = (!wcWasOpen || model.Results.OutputWC != null) && model.Results.OutputWC.IsOpened;
            if (model.Results.OutputWC != null && !wcWasOpen)
                model.Results.OutputWC.Open();

            var wsWasOpen = false;

            wsWasOpen = !(bc is OutputWS);
            // Same test for the OutputWS reader. The flag ends true when the reader exists and is
            // already open, and a reader opened on the next line is closed later because its flag
            // is false.
            wsWasOpen = (!wsWasOpen || model.Results.OutputWS != null) && model.Results.OutputWS.IsOpened;
            if (model.Results.OutputWS != null && !wsWasOpen)
                model.Results.OutputWS.Open();

            // Closes the outputs opened above before a cancelled run returns.
            string Cancelled()
            {
                // Captures the three flags, so it closes exactly the readers this run opened.
                // Every cancellation point after the readers are opened returns through it, giving
                // cancelMessage rather than null. Chart series already added stay on the chart.
                if (!bcWasOpen)
                    bc.Close();
                if (model.Results.OutputWC != null && !wcWasOpen)
                    model.Results.OutputWC.Close();
                if (model.Results.OutputWS != null && !wsWasOpen)
                    model.Results.OutputWS.Close();
                return cancelMessage;
            }

            // The stage label, like the report rows below, tests the parameter's numeric value
            // against 707 to choose volume wording over mass wording.
            progress.Begin((int)parId == 707 ? "Compute model volume" : "Compute model mass", unitsBoundary);
            // Gives one water-column total per time in the window. Null means the user cancelled
            // or escaped, and the run stops.
            TimeSeries Domain = ModelDomain(opt, progress);
            if (Domain == null)
                return Cancelled();
            Domain.CreateChartSeries("Water Column: " + partName, time1, time2, conv, false, chart, DockStyle.Left);
            // ModelDomain seeds its times with the window ends, so these lookups land on totals
            // computed there, scaled by conv.
            double initCellMass = Domain.Interpolate(time1) * conv;
            double finalCellMass = Domain.Interpolate(time2) * conv;
            // Example: an initial 12.5 and a final 12.8 (in 10⁶ m³ for water) give a change of
            // 0.3.
            double deltaCellMass = finalCellMass - initCellMass;

            double rateScale = 1e-6; //convert mass loading rates to metric ton/day (1 day == 86400 sec) except for temperature
            // rateScale is the scale passed to Integrate and CreateChartSeries for every rate series.
            // For water it is 86400 × 1e-6 = 0.0864; with conv 1e-3 it would be 86.4.
            rateScale = dayFactor * conv;

            // The error series starts on the domain's own times inside the window.
            double[] allTimes = MergeTimes(new double[][] { Domain.Times }, time1, time2);
            TimeSeries allErrors = Domain.Interpolate(allTimes);
            // Between Difference here and Cumulate below, every loading term is entered with a
            // sign factor. The cumulated value at time2, times conv, is the reported mass error.
            allErrors.Difference();

            // boundary conditions
            double BoundCond = 0;
            // BoundCond to BoundCond4 hold the South, East, West and North open-boundary totals,
            // and BoundCond5 the groundwater total. The four face totals stay 0 when boundary
            // output is not used.
            double BoundCond2 = 0;
            double BoundCond3 = 0;
            double BoundCond4 = 0;
            double BoundCond5 = 0;
            // sumOfAllFlowBC is the point-source total; hydroStructure holds the structures and
            // hydroStructure2 the dry-cell loss.
            double sumOfAllFlowBC = 0;
            double groundWater = 0;
            double hydroStructure = 0;
            double hydroStructure2 = 0;
            // nonModelLoss scales totals that are already integrated over the window, such as
            // BcOutMassBalance Total and InOut or BcVolumeSeries Volume, so they take only conv.
            // Rate series integrated here take rateScale instead, which also carries the per-day
            // factor.
            double nonModelLoss = conv;
            // Vinout[0] and Vinout[1] are the point-source inflow and outflow totals before conv.
            // They are printed only when the boundary output result is used.
            double[] Vinout = new double[2];
            TimeSeries flowBdCond = null;
            BcOutMassBalance.Result bcPointBc = null;

            if (unitsPoint > 0)
                progress.Begin("Compute flow boundaries", unitsPoint);
            // Point sources come from the boundary output only when it is usable and point cells
            // exist. Otherwise bcPointBc stays null and the FlowBoundaries fallback runs.
            if (resultBC && model.JsonInputData.boundary_conditions.psbc.CellCount > 0)
            {
                bcPointBc = BcOutMassBalance.Compute(model, parId, clsId, model.BoundaryConditionRepository.BcGroupPointSource, time1, time2, progress);
            }

            if (progress.IsCancelled)
                return Cancelled();

            if (bcPointBc != null)
            {
                flowBdCond = bcPointBc.Rates;
                Vinout[0] = bcPointBc.InOut[0];
                Vinout[1] = bcPointBc.InOut[1];
                // Result totals are already integrated over the window, so they take conv only,
                // not rateScale.
                sumOfAllFlowBC = bcPointBc.Total * nonModelLoss;
            }
            else
            {
                // Without point-source cells there is no fallback series and the term is 0.
                // Otherwise FlowBoundaries builds a rate series on the result times and also
                // returns inflow and outflow totals through Vinout.
                flowBdCond = model.JsonInputData.boundary_conditions.psbc.CellCount < 1
                    ? null
                    : FlowBoundaries(model, parId, time1, time2, out Vinout, clsId, chart, progress);
                if (progress.IsCancelled)
                    return Cancelled();
                // The fallback rate series is integrated with rateScale, which carries the per-day
                // factor as well as conv.
                sumOfAllFlowBC = flowBdCond == null ? 0 : flowBdCond.Integrate(time1, time2, rateScale);
            }

            // visualize boundary condition rates
            if (flowBdCond != null)
                flowBdCond.CreateChartSeries("Mass Loading: Flow", time1, time2, rateScale, true, chart, DockStyle.Right);


            // rainfall / evaporation loading
            TimeSeries rain = null;
            TimeSeries evap = null;

            // This stage always begins, even for parameters other than water, which is why
            // unitsRain is at least 1.
            progress.Begin("Compute rainfall and evaporation", unitsRain);
            BcVolumeSeries bcRain = null;
            BcVolumeSeries bcEvap = null;
            // Boundary-output rainfall and evaporation volumes exist only for water. Either read
            // gives null if the boundary output object is missing.
            if (parId == Parameters.WAT && model.Results.IsOutputBcReady)
            {
                bcRain = model.Results.OutputBC?.ReadRainfallSeries(time1, time2, progress);
                bcEvap = model.Results.OutputBC?.ReadEvaporationSeries(time1, time2, progress);
            }

            if (progress.IsCancelled)
                return Cancelled();

            double BoundCond6;
            double BoundCond7;
            // Both boundary series must be present. If only one is, both totals come from RainEvap
            // instead, so the two totals never come from different sources.
            if (bcRain != null && bcEvap != null)
            {
                BoundCond6 = bcRain.Volume * nonModelLoss;
                BoundCond7 = bcEvap.Volume * nonModelLoss;
            }
            else
            {
                // RainEvap returns null series when the water-column output is not ready. For
                // parameters other than water it returns series on the water-column times whose
                // values it never sets.
                RainEvap(model, parId, time1, time2, out rain, out evap, progress);
                if (progress.IsCancelled)
                    return Cancelled();
                // A null series contributes 0. The others are integrated over the window with
                // rateScale and drawn on the rate axis.
                BoundCond6 = rain == null ? 0 : rain.Integrate(time1, time2, rateScale);
                BoundCond7 = evap == null ? 0 : evap.Integrate(time1, time2, rateScale);
                if (rain != null)
                    rain.CreateChartSeries("Rainfall", time1, time2, rateScale, true, chart, DockStyle.Right);
                if (evap != null)
                    evap.CreateChartSeries("Evaporation", time1, time2, rateScale, true, chart, DockStyle.Right);
            }

            // output mass balance report
            sw.WriteLine("<table>");
            // Bold value with space-separated digit groups and four decimals, followed by the unit
            // label.
            const string rowFormat = "<b>{0:### ### ### ### ### ### ##0.0000}</b> {1}";
            // Parameters whose numeric value is 707 get volume wording; all others get mass
            // wording for the same three values.
            if ((int)parId == 707) // Water
            {
                Report.WriteTableRow(sw, "Model Initial Volume", string.Format(rowFormat, initCellMass, unitName));
                Report.WriteTableRow(sw, "Model Final Volume", string.Format(rowFormat, finalCellMass, unitName));
                Report.WriteTableRow(sw, "Model Volume Change", string.Format(rowFormat, deltaCellMass, unitName));
            }
            else
            {
                Report.WriteTableRow(sw, "Model Initial Mass", string.Format(rowFormat, initCellMass, unitName));
                Report.WriteTableRow(sw, "Model Final Mass", string.Format(rowFormat, finalCellMass, unitName));
                Report.WriteTableRow(sw, "Model Mass Change", string.Format(rowFormat, deltaCellMass, unitName));
            }

            // With the boundary output result, the net point-source total and its inflow and
            // outflow parts get separate rows. The fallback prints a single Flow Boundaries row.
            if (bcPointBc != null)
            {
                Report.WriteTableRow(sw, "Net Flow Boundaries", string.Format(rowFormat, sumOfAllFlowBC, unitName));
                Report.WriteTableRow(sw, "Inflow Boundaries", string.Format(rowFormat, Vinout[0] * nonModelLoss, unitName));
                Report.WriteTableRow(sw, "Outflow Boundaries", string.Format(rowFormat, Vinout[1] * nonModelLoss, unitName));
            }
            else
            {
                Report.WriteTableRow(sw, "Flow Boundaries", string.Format(rowFormat, sumOfAllFlowBC, unitName));
            }

            // The boundary output result supplies interval means, which enter the error series
            // binned over their intervals; the fallback series enters point by point. Both are
            // subtracted with factor −1.
            if (bcPointBc != null)
                allErrors.AddBinnedVolume(bcPointBc.Rates?.Times, bcPointBc.Rates?.Values, bcPointBc.Intervals, -1);
            else
            allErrors.AddVolume(flowBdCond, -1);

            // get all of the open boundary conditions
            if (resultBC)
            {
                // Without usable boundary output this whole block is skipped, so no open-boundary
                // or structure rows appear and their totals stay 0.
                var openbc = model.JsonInputData.boundary_conditions.openbc;
                var levelGroups = model.BoundaryConditionRepository.BcGroupLevel;
                // Returns null without starting a stage when the face has no open cells. Otherwise
                // it begins that face's progress stage and computes the result for the level
                // groups on that face only.
                BcOutMassBalance.Result ResultFace(FaceType face, int weight)
                {
                    if (openbc.CellCount(face) < 1) return null;
                    progress.Begin($"Compute open boundaries ({face} face)", weight);
                    return BcOutMassBalance.Compute(model, parId, clsId,
                        levelGroups.Where(cfs => cfs.Options.Face == face), time1, time2, progress);
                }

                // All four faces are computed before the single cancellation check that follows
                // them.
                var bcSouth = ResultFace(FaceType.South, unitsOpenSouth);
                var bcEast = ResultFace(FaceType.East, unitsOpenEast);
                var bcWest = ResultFace(FaceType.West, unitsOpenWest);
                var bcNorth = ResultFace(FaceType.North, unitsOpenNorth);
                if (progress.IsCancelled)
                    return Cancelled();

                // A face that has cells but a null boundary output result falls back to
                // OpenBoundaries, which builds a rate series from velocities and concentrations. A
                // face with no cells gives null.
                var boundOpenSouth = bcSouth != null ? bcSouth.Rates
                    : openbc.CellCount(FaceType.South) < 1 ? null
                    : OpenBoundaries(model, parId, time1, time2, clsId, chart, FaceType.South, progress);
                var boundOpenEast = bcEast != null ? bcEast.Rates
                    : openbc.CellCount(FaceType.East) < 1 ? null
                    : OpenBoundaries(model, parId, time1, time2, clsId, chart, FaceType.East, progress);
                var boundOpenWest = bcWest != null ? bcWest.Rates
                    : openbc.CellCount(FaceType.West) < 1 ? null
                    : OpenBoundaries(model, parId, time1, time2, clsId, chart, FaceType.West, progress);
                var boundOpenNorth = bcNorth != null ? bcNorth.Rates
                    : openbc.CellCount(FaceType.North) < 1 ? null
                    : OpenBoundaries(model, parId, time1, time2, clsId, chart, FaceType.North, progress);
                if (progress.IsCancelled)
                    return Cancelled();

                // The South, East, West and North totals land in BoundCond through BoundCond4. A
                // boundary-output total is already integrated and takes conv; a fallback series is
                // integrated with rateScale.
                BoundCond = bcSouth != null ? (bcSouth.Total * nonModelLoss)
                    : boundOpenSouth == null ? 0 : boundOpenSouth.Integrate(time1, time2, rateScale);
                // The drawn series is the result's Rates when boundary output supplied the face,
                // or the fallback series otherwise.
                if (boundOpenSouth != null)
                    boundOpenSouth.CreateChartSeries("Mass Loading: Open South", time1, time2, rateScale, true, chart, DockStyle.Right);
                BoundCond2 = bcEast != null ? (bcEast.Total * nonModelLoss)
                    : boundOpenEast == null ? 0 : boundOpenEast.Integrate(time1, time2, rateScale);
                if (boundOpenEast != null)
                    boundOpenEast.CreateChartSeries("Mass Loading: Open East", time1, time2, rateScale, true, chart, DockStyle.Right);
                BoundCond3 = bcWest != null ? (bcWest.Total * nonModelLoss)
                    : boundOpenWest == null ? 0 : boundOpenWest.Integrate(time1, time2, rateScale);
                if (boundOpenWest != null)
                    boundOpenWest.CreateChartSeries("Mass Loading: Open West", time1, time2, rateScale, true, chart, DockStyle.Right);
                BoundCond4 = bcNorth != null ? (bcNorth.Total * nonModelLoss)
                    : boundOpenNorth == null ? 0 : boundOpenNorth.Integrate(time1, time2, rateScale);
                if (boundOpenNorth != null)
                    boundOpenNorth.CreateChartSeries("Mass Loading: Open North", time1, time2, rateScale, true, chart, DockStyle.Right);

                // get the hydraulic structures boundary conditions
                TimeSeries boundHydroStructure = null;
                double[] VinoutStructure = new double[2];
                // The structure stage begins only when it has weight, matching unitsStructure.
                // Structures have no fallback, so without structure cells or a result the term is
                // 0.
                if (unitsStructure > 0)
                    progress.Begin("Compute hydraulic structures", unitsStructure);
                // HDST
                BcOutMassBalance.Result bcHydro = model.JsonInputData.boundary_conditions.structurebc.CellCount < 1 ? null
                    : BcOutMassBalance.Compute(model, parId, clsId, model.BoundaryConditionRepository.BcGroupStruct, time1, time2, progress);
                if (progress.IsCancelled)
                    return Cancelled();
                // The structure result's in and out totals go into VinoutStructure, and its
                // already-integrated total, times conv, becomes hydroStructure.
                if (bcHydro != null)
                {
                    boundHydroStructure = bcHydro.Rates;
                    VinoutStructure[0] = bcHydro.InOut[0];
                    VinoutStructure[1] = bcHydro.InOut[1];
                    hydroStructure = bcHydro.Total * nonModelLoss;
                }

                if (boundHydroStructure != null)
                    boundHydroStructure.CreateChartSeries("Hydraulic Structures", time1, time2, rateScale, true, chart, DockStyle.Right);

                // get the groundwater boundary conditions
                TimeSeries bcGwm = null;
                groundWater = 0;
                if (bcGwm != null)
                    allTimes = MergeTimes(new double[][] { allTimes, bcGwm.Times }, time1, time2);
                if (boundOpenSouth != null)
                    allTimes = MergeTimes(new double[][] { allTimes, boundOpenSouth.Times }, time1, time2);
                if (boundOpenEast != null)
                    allTimes = MergeTimes(new double[][] { allTimes, boundOpenEast.Times }, time1, time2);
                if (boundOpenWest != null)
                    allTimes = MergeTimes(new double[][] { allTimes, boundOpenWest.Times }, time1, time2);
                if (boundOpenNorth != null)
                    allTimes = MergeTimes(new double[][] { allTimes, boundOpenNorth.Times }, time1, time2);
                if (boundHydroStructure != null)
                    allTimes = MergeTimes(new double[][] { allTimes, boundHydroStructure.Times }, time1, time2);

                allErrors.AddVolume(bcGwm, -1);
                // South and West terms are subtracted from the error series and East and North are
                // added. Their signs in totOfRates are the opposite: South and West add, East and
                // North subtract. Structures follow the South sign.
                AddBoundary(allErrors, bcSouth, boundOpenSouth, -1);
                AddBoundary(allErrors, bcEast, boundOpenEast, 1);
                AddBoundary(allErrors, bcWest, boundOpenWest, -1);
                AddBoundary(allErrors, bcNorth, boundOpenNorth, 1);
                AddBoundary(allErrors, bcHydro, boundHydroStructure, -1);

                // The structure and face rows print the totals as computed, before the signs that
                // totOfRates applies.
                Report.WriteTableRow(sw, "Hydraulic Structure", string.Format(rowFormat, hydroStructure, unitName));
                Report.WriteTableRow(sw, "South Open Boundaries", string.Format(rowFormat, BoundCond, unitName));
                Report.WriteTableRow(sw, "East Open Boundaries", string.Format(rowFormat, BoundCond2, unitName));
                Report.WriteTableRow(sw, "West Open Boundaries", string.Format(rowFormat, BoundCond3, unitName));
                Report.WriteTableRow(sw, "North Open Boundaries", string.Format(rowFormat, BoundCond4, unitName));
            }

            // Do I have the rainfall and evaporation times?
            if (rain != null)
                allTimes = MergeTimes(
                    new double[][] { allTimes, rain.Times }, time1,
                    time2);
            if (evap != null)
                allTimes = MergeTimes(
                    new double[][] { allTimes, evap.Times }, time1,
                    time2);

            // and the flow condition times?
            if (flowBdCond != null)
                allTimes = MergeTimes(
                    new double[][] { allTimes, flowBdCond.Times }
                    , time1, time2);

            // get the groundwater boundary conditions
            if (unitsGroundwater > 0)
                progress.Begin("Compute groundwater", unitsGroundwater);
            // GroundWaterMass reads every water-column snapshot regardless of the window, and
            // returns null without boundary output. Only the part inside the window is then
            // integrated.
            TimeSeries groundWaterMass = GroundWaterMass(model, parId, time1, time2, clsId, chart, progress);
            if (progress.IsCancelled)
                return Cancelled();
            if (groundWaterMass != null)
                allTimes = MergeTimes(
                    new double[][] { allTimes, groundWaterMass.Times }, time1,
                    time2);

            // The groundwater integral is subtracted in totOfRates and shown negated in its row,
            // while the series enters the error series with factor +1.
            BoundCond5 = groundWaterMass == null ? 0 : groundWaterMass.Integrate(time1, time2, rateScale);
            if (groundWaterMass != null)
                groundWaterMass.CreateChartSeries("Groundwater", time1, time2, rateScale, true, chart, DockStyle.Right);
            // StringFrm switches to scientific notation when the value is within 1e-4 of zero.
            Report.WriteTableRow(sw, "Groundwater", StringFrm(rowFormat, -BoundCond5, unitName));

            // Dry-cell loss and ice exist only for the 707 id and only from the boundary output.
            // Each read can be cancelled, so a cancellation check follows each one.
            BcVolumeSeries dryWaste = (int)parId == 707 && model.Results.IsOutputBcReady
                ? model.Results.OutputBC?.ReadDryWasteSeries(time1, time2, progress) : null;
            if (progress.IsCancelled)
                return Cancelled();
            // Both volumes are already integrated, so conv alone scales them. Dry-cell loss is
            // subtracted in totOfRates and ice is added.
            hydroStructure2 = dryWaste == null ? 0 : dryWaste.Volume * nonModelLoss;
            BcVolumeSeries iceFlux = (int)parId == 707 && model.Results.IsOutputBcReady
                ? model.Results.OutputBC?.ReadIceFluxSeries(time1, time2, progress) : null;
            if (progress.IsCancelled)
                return Cancelled();
            double iceHeat = iceFlux == null ? 0 : iceFlux.Volume * nonModelLoss;

            progress.Begin("Assemble mass balance report", unitsReport);

            // All reads are finished at this point, so the readers this run opened are closed
            // before the arithmetic and report rows that follow.
            if (!bcWasOpen)
                bc.Close();
            if (model.Results.OutputWC != null && !wcWasOpen)
                model.Results.OutputWC.Close();
            if (model.Results.OutputWS != null && !wsWasOpen)
                model.Results.OutputWS.Close();

            // Signs: point sources, South, West, structures, rainfall and ice add; East, North,
            // groundwater, evaporation and dry-cell loss subtract.
            double totOfRates = sumOfAllFlowBC + groundWater + BoundCond - BoundCond2 + BoundCond3 - BoundCond4 + hydroStructure -
                                BoundCond5 + (BoundCond6 - BoundCond7 - hydroStructure2 + iceHeat);

            // Example: initial 100, final 103 and totOfRates 2.5 give a net balance of 0.5, shown
            // as a gain.
            double netBalance = finalCellMass - (initCellMass + totOfRates);

            // add rainfall and evaporation for water
            if ((int)parId == 707)
            {
                // Rainfall is subtracted from the error series and evaporation added, the reverse
                // of their signs in totOfRates.
                allErrors.AddVolume(rain, -1);
                allErrors.AddVolume(evap, 1);
                if (bcRain != null)
                    allErrors.AddBinnedVolume(bcRain.Times, bcRain.Rates, bcRain.Intervals, -1);
                if (bcEvap != null)
                    allErrors.AddBinnedVolume(bcEvap.Times, bcEvap.Rates, bcEvap.Intervals, 1);
            }

            // Groundwater and dry-cell loss enter with +1 and ice with −1, each opposite to its
            // sign in totOfRates.
            allErrors.AddVolume(groundWaterMass, 1);
            if (dryWaste != null)
                allErrors.AddBinnedVolume(dryWaste.Times, dryWaste.Rates, dryWaste.Intervals, 1);
            if (iceFlux != null)
                allErrors.AddBinnedVolume(iceFlux.Times, iceFlux.Rates, iceFlux.Intervals, -1);

            allErrors.Cumulate();
            allErrors.CreateChartSeries("Cumulative Error: " + partName, time1, time2, conv, false, chart, DockStyle.Left);

            // The cumulated error at time2, scaled by conv, becomes the Mass Error row.
            double massErr = allErrors.Interpolate(time2) * conv;

            // water has the rainfall, evaporation, dry cell loss and ice terms
            if ((int)parId == 707)
            {
                Report.WriteTableRow(sw, "Rainfall", StringFrm(rowFormat, BoundCond6, unitName));
                Report.WriteTableRow(sw, "Evaporation", StringFrm(rowFormat, -BoundCond7, unitName));
                // Dry-cell loss is shown negated, matching its subtraction in totOfRates; the row
                // is omitted when no series was read.
                if (dryWaste != null)
                    Report.WriteTableRow(sw, "Dry Cell Loss", StringFrm(rowFormat, -hydroStructure2, unitName));
                if (iceFlux != null)
                    Report.WriteTableRow(sw, "Ice", StringFrm(rowFormat, iceHeat, unitName));
            }
            // Gain is printed for values above zero and Loss otherwise, so exactly zero reads as
            // Loss. The percentage appears only when the initial amount is positive: a net 0.5 on
            // an initial 100 shows 0.5000%.
            Report.WriteTableRow(sw, "Net Balance", string.Format(rowFormat + " {2} " + ((initCellMass > 0) ? "({3:F4}% of Initial Mass)" : ""), netBalance, unitName, netBalance > 0 ? "Gain" : "Loss", ((initCellMass > 0) ? 100.0 * netBalance / initCellMass : 0.0)));
            Report.WriteTableRow(sw, "Mass Error", string.Format(rowFormat + " {2} " + ((initCellMass > 0) ? "({3:F4}% of Initial Mass)" : ""), massErr, unitName, massErr > 0 ? "Gain" : "Loss", ((initCellMass > 0) ? 100.0 * massErr / initCellMass : 0.0)));
            sw.WriteLine("</table>");

            Report.WriteReportFooter(sw);

            // The returned string is the whole HTML report; every cancellation exit before this
            // point returns cancelMessage instead.
            progress.Finish();

            return sw.ToString();
        }

        /// <summary>
        /// How many output snapshots fall inside [time1, time2] --
        /// the weight of the model volume compute, which sweeps every snapshot once.
        /// </summary>
        private static int WindowSnapshots(Model model, double time1, double time2)
        {
            // Counts times in the closed window. With no result times it returns 2, the two window
            // ends that ModelDomain still evaluates, and it never returns less than 1. Example:
            // times 0, 1, 2, 3 with the window 1 to 2.5 give 2.
            var output = model.Results.Times;
            if (output == null)
                return 2;
            int count = 0;
            for (int i = 0; i < output.Length; i++)
            {
                if (output[i] >= time1 && output[i] <= time2)
                    count++;
            }
            return Math.Max(1, count);
        }

        /// <summary>
        /// Weight of GroundWaterMass's sweep over the water column snapshots,
        /// or 0 when the mass balance never reads it. No time window applies
        /// to that read, so the count is the full run's.
        /// </summary>
        private static int GroundWaterWeight(Model model)
        {
            // No boundary output or no water-column snapshots give weight 0, and
            // ComputeMassBalance then skips the groundwater Begin.
            if (model == null || !model.Results.IsOutputBcReady)
                return 0;
            int snaps = model.Results.OutputWC?.SnapShots ?? 0;
            if (snaps < 1)
                return 0;
            // With groundwater option 0 or below, GroundWaterMass still steps through every
            // snapshot but only reports progress, so it gets a fiftieth of the count: 500
            // snapshots weigh 10.
            if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option <= 0)
                return Math.Max(1, snaps / 50);
            return snaps;
        }

        /// <summary>
        /// Result files with no record of their producing version cannot be traced exactly, since
        /// EFDC+ 13.0 wrote the boundary fluxes in EE_BC.OUT as interval means. Output written
        /// before 13.0 gets a warning in the report.
        /// </summary>
        private static void WarnIfPreV13(StringWriter sw, Model model)
        {
            var produced = model.Results.EfdcVersion;
            // An unknown producing version is only logged; the report gets no warning in that
            // case.
            if (produced == null)
            {
                LimitedLogger.Log("Could not determine which EFDC+ version wrote this run's output; "
                    + "assuming the EE_BC.OUT boundary fluxes are 13.0 interval means.");
                return;
            }
            // Output at or after the version constant needs no warning.
            if (produced >= Versions.V20260611)
                return;
            // The warning text goes into the report itself, ahead of the results table, with the
            // producing version formatted as year-month-day.
            Report.WriteWarning(sw, $"This output was written by EFDC+ {produced.Value:yyyy-MM-dd}, before version 13.0. The boundary terms "
                + "below integrate the fluxes in EE_BC.OUT as interval means, which is how 13.0 writes them; "
                + "output from an earlier version does not carry that convention, so those terms are "
                + "approximate. Re-run the model with EFDC+ 13.0 for the most accurate mass balance.");
        }

        // adds either a model-computed boundary term (bc != null: binned interval means)
        // or a precomputed rate series
        private static void AddBoundary(TimeSeries errors, BcOutMassBalance.Result bc, TimeSeries rates, double factor)
        {
            // A null result and a result without rates both take the point-wise path, which
            // receives the rates series as given.
            if (bc?.Rates != null)
                errors.AddBinnedVolume(bc.Rates.Times, bc.Rates.Values, bc.Intervals, factor);
            else
                errors.AddVolume(rates, factor);
        }

        // "show zero values with shorter string"
        private static string StringFrm(string format, double val, String unitName)
        {
            // Values within 1e-4 of zero, zero included, switch to scientific notation with four
            // decimals: 0.00005 prints as 5.0000e-5 and 0 as 0.0000e0. Larger values keep the
            // caller's format.
            if (Math.Abs(val) <= 0.0001)
                format = "<b>{0:0.0000e-0}</b> {1}";
            return string.Format(format, val, unitName);
        }

        /// <summary>
        /// returns rate unit/day to metric ton/day or kilogram/day or gram/day
        /// </summary>
        private static double GetConversion(Parameters parId, int unitOpts)
        {
            // The default 1e-6 is returned unchanged for every parameter without its own branch,
            // and for SU, NH4, NO3 and the bed entries, so those ignore the unit choice.
            double conv = 1e-6; // default = metric ton volume per day

            switch (parId)
            {
                // Water is reported in 10⁶ m³ whatever unitOpts is.
                case Parameters.WAT:
                    conv = 1.0e-6; // m3/sec => 10^6 m3/sec
                    return conv;
                case Parameters.Salinity:
                case Parameters.Temperature:
                    // Salinity starts at 1e-3 and temperature at 1, then each step from tons to
                    // grams multiplies by 1e3. Salinity gives 1e-3, 1 or 1000, and temperature,
                    // reported in m³×°C, stays 1.
                    conv = parId == Parameters.Salinity ? 1e-3 : 1; // (psu|deg)-m3/sec
                    switch (parId == Parameters.Salinity ? unitOpts : 0)
                    {
                        case 0: // ton-m3/sec
                            conv *= 1;
                            break;
                        case 1: // kg-m3/sec
                            conv *= 1e3;
                            break;
                        case 2: // g-m3/sec
                            conv *= 1e6;
                            break;
                    }
                    return conv;
                case Parameters.TOX: // Chemical Fate and Transport
                    // This starts at 1e-9 and follows the unit choice like the group below.
                    conv = 1e-9; // mg-m3/sec => kg/sec
                    // After the jump, the shared group multiplies 1e-9 by the unit factor: 1e-9,
                    // 1e-6 or 1e-3 for tons, kilograms or grams.
                    goto case Parameters.COH;
                case Parameters.COH: // Cohesive sediment
                case Parameters.NCO: // Non cohesive sediment
                case Parameters.TRC: // Tracers
                case Parameters.SEDBEDO: // Total suspended sediment
                case Parameters.DOX: // Dissolved oxygen
                case Parameters.TAM: // Ammonia
                case Parameters.FCB: // Fecal Coliform Bacteria
                case Parameters.PO4: // Orthophosphorus
                case Parameters.pH: // pH
                case Parameters.SF: // Salt-Focing
                case Parameters.POC: // Total particulate organic carbon
                case Parameters.DOC: // disolved organic carbon
                case Parameters.LPOC: // Labile particulate organic carbon
                case Parameters.RPOC: // Refractory particulate organic carbon
                case Parameters.LDOC: // Labile dissolved organic carbon
                case Parameters.RDOC: // Refractory dissolved organic carbon
                case Parameters.POP: // total particulate organic phosphorus
                case Parameters.DOP: // Dissolved organic phosphorus
                case Parameters.NIT: // nitrite
                case Parameters.PON: // Particulate organic nitrogen
                case Parameters.LPON: // Labile particulate organic nitrogen
                case Parameters.RPON: // Refractory particulate organic nitrogen
                case Parameters.DON: // total dissolved organic nitrogen
                case Parameters.LDON: // Labile dissolved organic nitrogen
                case Parameters.RDON: // Refractory dissolved organic nitrogen
                case Parameters.TIC: // total inorganic carbon
                case Parameters.ALK: // Alkalnity
                case Parameters.CA: // Calcium
                case Parameters.MG: // Magnesium
                case Parameters.NA: // Sodium
                case Parameters.K: // Potasium
                case Parameters.CL: // Chloride - Cl-
                case Parameters.AGP: // Algal Group
                case Parameters.AMLP: // Available Macrophyte Phosphorus
                case Parameters.AMRP: // Available Macrophyte Phosphorus
                case Parameters.ARP: // Algal resource Ratio for phosphorous
                case Parameters.ACHL: // Algal Chlorophyll-a
                    // Starting from 1e-6, the unit choice gives 1e-6, 1e-3 or 1. A unitOpts
                    // outside 0 to 2 leaves the value unscaled.
                    switch (unitOpts)
                    {
                        case 0:
                            conv *= 1;
                            break;
                        case 1:
                            conv *= 1000;
                            break;
                        case 2:
                            conv *= 1000000;
                            break;
                    }
                    return conv;
                case Parameters.SU: // Chlamydomonas Algal consentration
                    return conv;
                case Parameters.NH4: // Ammonium  
                    return conv;
                case Parameters.NO3: // Nitrates
                    return conv;
                // PO4D (Phosphate) is PO4 (WQ_P4D) in Parameters: the PO4 case above takes it.
                case Parameters.B_TSS: // Sediment Bed
                    return conv;
                case Parameters.B_TOX: // Sediment Bed
                    return conv;
                case Parameters.B_NH4: // Sediment Bed
                    return conv;
                case Parameters.B_NH3: // Sediment Bed
                    return conv;
                case Parameters.B_NO3: // Sediment Bed
                    return conv;
                case Parameters.B_PO4D: // Sediment Bed
                    return conv;
                case Parameters.B_DOC: // Sediment Bed
                    return conv;
                case Parameters.B_HS: // Sediment Bed
                    return conv;
                case Parameters.B_HSP: // Sediment Bed
                    return conv;
                case Parameters.B_BST: // Sediment Bed
                    return conv;
                case Parameters.B_BSTP: // Sediment Bed
                    return conv;
                case Parameters.B_C1: // Sediment Bed
                    return conv;
                case Parameters.B_C2: // Sediment Bed
                    return conv;
                case Parameters.B_C3: // Sediment Bed
                    return conv;
                case Parameters.B_C4: // Sediment Bed
                    return conv;
                case Parameters.B_CH4: // Sediment Bed Methane
                    return conv;
                case Parameters.B_DOP: // Sediment Bed
                    return conv;
                case Parameters.B_DIC: // Sediment Bed
                    return conv;
                case Parameters.B_CA: // Sediment Bed
                    return conv;
                case Parameters.B_MG: // Sediment Bed
                    return conv;
                case Parameters.B_NA: // Sediment Bed
                    return conv;
                case Parameters.B_K: // Sediment Bed
                    return conv;
                case Parameters.B_CL: // Sediment Bed
                    return conv;
                case Parameters.B_H2S: // Sediment Bed
                    return conv;
            }

            return conv;
        }
        #endregion Compute mass balance

        #region Open/Boundary conditions
        /// <summary>
        /// Create the domain for the specified parameter
        /// </summary>
        /// <param name="opt"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public static TimeSeries ModelDomain(MassBalanceOption opt, ProgressReporter progress)
        {
            // Reads the window and the parameter from opt. The isSkipCells and CellArea arrays
            // must already be filled, as ComputeMassBalance does before calling it.
            Model model = opt.Model;
            double time1 = opt.BeginTime;
            double time2 = opt.EndTime;
            Parameters parId = opt.ParId;
            int clsId = opt.ClassId;
            double totalMass;
            double totalArea;

            // Seeds the list with the window ends and joins the result times with the Julian
            // comparer. Without result times only the two ends are evaluated.
            double[] times = new double[] { time1, time2 };
            if (model.Results.Times != null)
            {
                JulianComparer ST1 = new JulianComparer();
                times = TimeComparer.Union(times, model.Results.Times, ST1);
            }

            int cnt = times.Length;
            List<double> tList = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (times[i] >= time1 && times[i] <= time2)
                    tList.Add(times[i]);
            }
            // After filtering to the closed window the times are sorted, so the series is
            // ascending.
            tList.Sort();

            TimeSeries ts = new TimeSeries(tList.ToArray());

            //compute the mass at each time for this parameter
            for (int j = 0; j < ts.Count; j++)
            {
                // This done every time and it's expensive, but it should not take more than a couple of seconds
                // j counts this list's times, not the results': the output is found by its time.
                WaterColumn(model, ts.Times[j], -1, parId, clsId, out totalMass, out totalArea);
                ts.Values[j] = (float)totalMass;

                // Progress is reported per time step. A stop request or the escape flag returns
                // null, which ComputeMassBalance turns into the cancel message.
                if (!progress.Report(j + 1, ts.Count))
                    return null;

                if (Utilities.isEscape)
                    return null;
            }

            return ts;
        }

        /// <summary>
        /// Compute quantity of parameter in the water column
        /// </summary>
        /// <param name="model"></param>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="parId"></param>
        /// <param name="clsId"></param>
        /// <param name="totalMass"></param>
        /// <param name="totalArea"></param>
        public static void WaterColumn(Model model, double time, int timeIdx, Parameters parId, int clsId, out double totalMass, out double totalArea)
        {
            // For water, par stays null, so no concentrations are read and each cell contributes
            // area × depth. Otherwise each active layer contributes area × layer thickness ×
            // concentration.
            Parameter par = null;
            if (parId != Parameters.WAT)
            {
                par = model.GetParameter(parId);
            }

            // A null depth array falls back to each cell's own Depth.
            float[] WaterDepth = model.Results.GetWaterDepth(time, timeIdx);

            totalMass = 0;
            totalArea = 0;

            int LC = model.Grid.LC;
            int KC = model.Grid.KC;

            float[][][] ConVals = null;

            if (par != null)
            {
                ConVals = par.GetValues(time, timeIdx);
            }

            // NXC is the 0-based class slot. A class id of 0 or below, or beyond the classes read,
            // uses slot 0. With two classes, clsId 3 reads slot 0 and clsId 2 reads slot 1.
            int NXC = (ConVals == null || clsId <= 0 || clsId > ConVals.Length) ? 0 : clsId - 1;
              

            // get the total mass in the model
            for (int l = 0; l < LC; l++)
            {
                Cell cell = model.Grid.Cells[l];
                // Null cells and flagged cells add neither mass nor area.
                if (cell == null || isSkipCells[l])
                    continue;

                float CellDepth = WaterDepth?[l] ?? cell.Depth;
                totalArea += CellArea[l];
                if (ConVals == null)
                {
                    // Example for water: area 2500 m² and depth 1.2 m give 3000 m³, which conv
                    // later scales to 0.003 × 10⁶ m³.
                    float mass = (float)CellArea[l] * CellDepth;
                    totalMass += mass;
                }
                else
                {
                    // Layers run from the cell's lowest active layer, KL − 1, up to the top layer,
                    // KC − 1.
                    for (int k = cell.KL - 1; k < model.Grid.KC; k++)
                    {
                        double thick;
                        // The layer thickness at the current depth times the cell area gives the
                        // layer volume that weights the concentration; cell.ID − 1 is the 0-based
                        // grid index of this cell.
                        thick = model.Grid.DZCK(cell.ID - 1, k, CellDepth);
                        double M1 = CellArea[l] * thick; //the cell volume
                        totalMass += M1 * ConVals[NXC][l][k];
                    }
                }
            }
        }

        /// <summary>
        /// Return the total area of the internal cells
        /// </summary>
        /// <param name="model"></param>
        private static double GetCellsArea(Model model)
        {
            double totalArea = 0;

            // Reallocated on each call, so it always matches the current LC. Null cells keep area
            // 0 and add nothing to the returned total.
            CellArea = new double[model.Grid.LC];
            for (int i = 0; i < model.Grid.LC; i++)
            {
                Cell cell = model.Grid.Cells[i];
                if (cell != null)
                {
                    float area = cell.DX * cell.DY;
                    CellArea[i] = area;

                    totalArea += area;
                }
            }

            return totalArea;
        }

        /// <summary>
        /// Merge the times of the selected data series with the full list of times
        /// </summary>
        /// <typeparam name="T">List of data series type</typeparam>
        /// <param name="model">EFDC model</param>
        /// <param name="data">List of all datasets</param>
        /// <param name="idx">Index to selected data series</param>
        /// <param name="times">Times to update</param>
        /// <returns>Return the selected data series</returns>
        private static T MergeTime<T>(Model model, List<T> data, int idx, ref double[] times) where T : DataSeries
        {
            // idx is 1-based; 0 or an out-of-range value returns null and leaves times untouched.
            // Otherwise times becomes the union with the chosen series' times.
            if (idx > 0 && idx <= data.Count)
            {
                T tsr = data[idx - 1];

                // use union to add times
                JulianComparer ST1 = new JulianComparer();
                times = TimeComparer.Union(times, tsr.Times, ST1);

                return tsr;
            }

            return null;
        }

        /// <summary>
        /// Compute the concentration time series at a grid/cell
        /// </summary>
        /// <typeparam name="T">List of data series</typeparam>
        /// <param name="model">EFDC model</param>
        /// <param name="qser">Basic hydrodynamic data series</param>
        /// <param name="data">List of all data series</param>
        /// <param name="idx">Index to selected data series</param>
        /// <param name="clsId">Class index </param>
        /// <param name="times">Array of all times</param>
        /// <param name="values">Return array of concentration values</param>
        /// <param name="time1">Start time</param>
        /// <param name="time2">Stop time</param>
        /// <param name="factor">OUtput scale factor</param>
        /// <param name="botC">Concentration for bottom layers</param>
        /// <param name="topC">Concentration for top layers</param>
        /// <param name="KL">layer index to start computing</param>
        /// <param name="isFlow">Flow boundary condition?</param>
        /// <param name="DZCK">Layer thickness (Grid.KC)</param>
        /// <param name="bcType">Boundary condition type</param>
        public static void Interpolate<T>(Model model, FlowDataSeries qser, List<T> data, int idx, int clsId, double[] times, ref float[] values,
            double time1, double time2, float factor, float botC, float topC, int KL, int KC, bool isFlow = false, float[] DZCK = null, int bcType = 0)
            where T : DataSeries
        {
            // A valid 1-based idx selects the concentration series; anything else passes null. The
            // non-generic overload then uses flow alone or zero concentration, depending on
            // isFlow.
            if (data != null && idx > 0 && idx <= data.Count)
            {
                T ser = data[idx - 1];
                Interpolate(qser, ser, clsId, times, ref values, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType);
            }
            else
            {
                Interpolate(qser, null, clsId, times, ref values, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType);
            }
        }

        /// <summary>
        /// Mass multiplier to convert flow from user units to internal units (i.e., m3/s).
        /// </summary>
        /// <param name="model"></param>
        /// <param name="bcGroup"></param>
        /// <param name="bc"></param>
        /// <returns></returns>
        public static float SQMULT(Model model, PointSourceBcGroup bcGroup, BcPtSrcCell bc)
        {
            // The multiplier stays 1 when the cell is not found or FlowMultiplier is outside 1 to
            // 4. Options: 1 gives DY, 2 DX, 3 DX + DY and 4 DX × DY. With DX 50 and DY 20, option
            // 3 gives 70 and option 4 gives 1000.
            float MULT = 1;
            // find the cell
            Cell cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
            if (cell != null)
            {
                if (bcGroup.Options.FlowMultiplier == 1)
                {
                    MULT = cell.DY;
                }
                else if (bcGroup.Options.FlowMultiplier == 2)
                {
                    MULT = cell.DX;
                }
                else if (bcGroup.Options.FlowMultiplier == 3)
                {
                    MULT = cell.DX + cell.DY;
                }
            else if (bcGroup.Options.FlowMultiplier == 4)
                {
                    MULT = cell.DX * cell.DY;
                }
            }

            return MULT;
        }

        /// <summary>
        /// Compute the concentration time series at a grid/cell
        /// </summary>
        /// <param name="qser">Basic hydrodynamic data series</param>
        /// <param name="cser">Data series for the selected parameter</param>
        /// <param name="clsId">Class index </param>
        /// <param name="times">Array of all times</param>
        /// <param name="values">Return array of concentration values</param>
        /// <param name="time1">Start time</param>
        /// <param name="time2">Stop time</param>
        /// <param name="factor">OUtput scale factor</param>
        /// <param name="botC">Concentration for bottom layers</param>
        /// <param name="topC">Concentration for top layers</param>
        /// <param name="KL">layer index to start computing</param>
        /// <param name="isFlow">Flow boundary condition?</param>
        /// <param name="DZCK">Layer thickness (Grid.KC)</param>
        /// <param name="bcType">Boundary condition type</param>
        public static void Interpolate(FlowDataSeries qser, DataSeries cser, int clsId, double[] times, ref float[] values, 
            double time1, double time2, float factor, float botC, float topC, int KL, int KC, bool isFlow = false, Model model = null, float[] DZCK = null, int bcType = 0)
        {
            double val = 0;
            double conc, flow;
            double[] cc;
            double[] flux = null;
            // Only as many entries as both arrays hold are processed. values keeps its entries
            // outside the window, and where the computed sum is NaN or zero.
            int cnt = Math.Min(times.Length, values.Length);
            float isMass = isFlow ? 1 : 0;

            // Both tallies are reallocated on every call, so they hold only this call's
            // contributions.
            m_inflowInp = new double[cnt];
            m_outflowInp = new double[cnt];

            for (int i = 0; i < cnt; i++)
            {
                if (times[i] >= time1 && times[i] <= time2)
                {
                    // A null flux ends the loop and leaves the later times unchanged.
                    flux = qser.Interpolate(times[i], 0);
                    if (flux == null)
                        break;

                    // flow conversion and subtract top/bottom values if needed
                    double surfaceFlux = 0;
                    // Layers below KL − 1 are inactive at this cell: their scaled flux is summed
                    // and zeroed, then spread over the active layers in proportion to DZCK.
                    // Example: KL = 2, flux [2, 3, 5] and DZCK [0.2, 0.5, 0.5] move 2 and give [0,
                    // 4, 6].
                    for (int l = 0; l < flux.Length; l++)
                    {
                        flux[l] = flux[l] * factor;
                        if (l < KL - 1)
                        {
                            surfaceFlux += flux[l];
                            flux[l] = 0;
                        }
                    }

                    // recompute the surface flux
                    if (surfaceFlux != 0)
                    {
                        // DZCK must be supplied whenever KL is above 1 and moved flux is non-zero,
                        // since it is read only here.
                        for (int l = 0; l < flux.Length; l++)
                        {
                            if (l >= KL - 1)
                                flux[l] += (surfaceFlux * DZCK[l]);
                        }
                    }

                    cc = null;
                    if (cser != null)
                    {
                        cc = cser.Interpolate(times[i], clsId);
                    }

                    val = 0.0;

                    if (flux != null)
                    {
                        // A single-layer grid uses layer 0 only and tallies the sign of its flux
                        // into the inflow and outflow arrays.
                        if (KC < 2)
                        {
                            // ww is an offset added to the series concentration; in one layer it
                            // is the mean of topC and botC.
                            double ww = (topC + botC) / 2f;
                            flow = flux[0];
                            if (flux[0] > 0) m_inflowInp[i] += flux[0];
                            if (flux[0] < 0) m_outflowInp[i] += flux[0];

                            // if we have a concentration series, otherwise just do flow/volume
                            conc = cser != null && cc != null ? cc[0] + ww : isMass;
                            if (isFlow)
                                val += flow;
                            else 
                            val += flow * conc;
                        }
                        else
                        {
                            // Multi-layer: with isFlow, every active layer's flux is summed
                            // directly; the tallies are updated only on the concentration path.
                            for (int K = KL - 1; K < KC; K++)
                            {
                                if (isFlow)
                                    val += flux[K];
                                else
                                {
                                    // ww varies linearly from botC at layer KL − 1 to topC at
                                    // layer KC − 1. With KL 1, KC 3, botC 0 and topC 2, it is 0, 1
                                    // and 2.
                                    var ww = botC + ((topC - botC) / (KC - KL)) * (K - KL + 1);
                                    // For bcType 1 only incoming, positive layer flux counts. For
                                    // bcType 2 to 6, as MathHelpers.IsBetween tests them, every
                                    // layer counts; other types add nothing.
                                    if((flux[K] > 0 && bcType == 1) || MathHelpers.IsBetween(bcType,2, 6))
                                {
                                        flow = flux[K];
                                        if (flux[K] > 0) m_inflowInp[i] += flux[K];
                                        if (flux[K] < 0) m_outflowInp[i] += flux[K];

                                        // if we have a concentration series, otherwise just do flow/volume
                                        conc = cser != null && cc != null ? cc[K] + ww : isMass;
                                        val += flow * conc;
                                    }
                                }
                            }
                        }
                    }

                    // A NaN existing entry is treated as 0 before the sum is added.
                    if (!Double.IsNaN(val) && val != 0.0)
                    {
                        values[i] = (float.IsNaN(values[i]) ? 0 : values[i]) + (float) val;
                    }
                }
            }
        }

        /// <summary>
        /// Return the model output times between time1 and time2 for the flow boundaries
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        private static double[] FlowBoundaryTimes(Model model, Parameters parId, double time1, double time2)
        {
            // merge time range first
            double[] times = new double[] { time1, time2 };

            // Same construction as ModelDomain's times: window ends joined with the result times,
            // filtered to the closed window and sorted. FlowBoundaries and the domain series
            // therefore share time points.
            if (model.Results.Times != null)
            {
                JulianComparer ST1 = new JulianComparer();
                times = TimeComparer.Union(times, model.Results.Times, ST1);
            }

            int cnt = times.Length;
            List<double> tList = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (times[i] >= time1 && times[i] <= time2)
                    tList.Add(times[i]);
            }
            tList.Sort();

            times = tList.ToArray();

            return times;
        }

        /// <summary>
        /// Return the flow boundary concentrations
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="Vinout"></param>
        /// <returns></returns>
        public static TimeSeries FlowBoundaries(Model model, Parameters parId, double time1,
            double time2, out double[] Vinout, int clsId = 0, EFDCChart chart = null, ProgressReporter progress = null)
        {
            double BoundCond = 0;
            float value;
            float flowConc = 0;
            float flowInp = 0;
            float botC = 0;
            float topC = 0;
            FlowDataSeries bcdata;
            int KC = model.Grid.KC;

            // merge time range first
            var times = FlowBoundaryTimes(model, parId, time1, time2);

            // allValues holds the summed point-source rate for each time in times; every cell adds
            // into it.
            int timesCount = times.Length;
            var allValues = new float[timesCount];

            // The tallies are sized to the time list here. Each Interpolate call below replaces
            // them with fresh arrays of the same length.
            m_inflowInp = new double[timesCount];
            m_outflowInp = new double[timesCount];

            Vinout = new double[2];

            Parameter par = model.GetParameter(parId);

            // fromIndex and toIndex locate the window in the parameter's own time list. toIndex is
            // passed by reference to GetTimeSeriesValues and may change there.
            double[] allTimes = model.GetTimes(parId, false);
            int fromIndex = model.Results.FindTime(allTimes, time1);
            int toIndex = model.Results.FindTime(allTimes, time2);

            var allCellIds = new List<int>();

            // use time index to run / read EEOUT only once 
            float[][][] vals = null;
            // structureIndex counts the cells added to allCellIds, in the same order, and serves
            // as the first index into vals for the current cell. It starts at −1 and is raised
            // before use.
            int structureIndex = -1;

            // True when the inflow concentration comes from the EEOUT snapshots
            // (water quality, PSICWQ). Bottom layer only.
            bool physicsEutrophication = par != null
                && MathHelpers.IsBetween((int)par.ID, (int)Parameters.EutroNH4, (int)Parameters.A_DRC)
                && model.IsWaterQualityOn && model.WQModule != null;

            // Collects, in loop order, the grid indexes of point cells with a constant flow
            // (series id 0) or a flow series id within QSER. structureIndex must follow that
            // order.
            if (par != null)
            {
                foreach (PointSourceBcGroup bg in model.BoundaryConditionRepository.BcGroupPointSource)
                {
                    foreach (var bc in bg.Cells)
                    {
                        if (bc.Options.FlowSeriesId == 0 || (bc.Options.FlowSeriesId > 0 &&
                                                             bc.Options.FlowSeriesId <= model.QSER?.Count))
                        {
                            Cell cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
                            if (cell != null)
                            {
                                allCellIds.Add(cell.ID - 1);
                            }
                        }
                    }
                }

                FieldRequest fieldRequest = new FieldRequest()
                {
                    ParameterId = par.ID,
                    ClassOption = clsId,
                    Vertical = VerticalMode.SpecificLayer(model.Grid.KC)
                };

                if (allCellIds.Count > 0)
                {
                    // No read is made when no cell qualified; vals then stays null, which turns
                    // off every concentration step that needs it.
                    vals = par.GetTimeSeriesValues(fromIndex, ref toIndex, fieldRequest, allCellIds.ToArray());
                }
            }

            int i = 0;
            // Progress counts boundary cells, not time steps, and the total is at least 1.
            int iTotal = Math.Max(1, model.JsonInputData.boundary_conditions.psbc.CellCount);
            foreach (PointSourceBcGroup bg in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                foreach (var bc in bg.Cells)
                {
                    if (progress != null && !progress.Report(++i, iTotal))
                        return null;

                    float flowFract = bc.Options.FlowFraction;
                    // Uses the same qualification test as when collecting the ids, so
                    // structureIndex advances exactly where a cell id was added.
                    if (bc.Options.FlowSeriesId == 0 || (bc.Options.FlowSeriesId > 0 && bc.Options.FlowSeriesId <= model.QSER?.Count))
                    {
                        if (model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx) != null)
                            structureIndex += 1;
                    }

                    // constant flow: the concentration is a per-group constant
                    if (bc.Options.FlowSeriesId == 0)
                    {
                        // Constant flow gives one rate for all times: the cell's fraction of the
                        // constant flow rate times a constant concentration chosen by parameter
                        // below. Unlisted parameters keep 0.
                        flowInp = flowFract * bc.Options.ConstantFlowRate;
                        flowConc = 0;
                        switch (parId)
                        {
                            case Parameters.WAT:
                                // Water uses concentration 1, so the value is the flow itself.
                                flowConc = 1;
                                break;
                            case Parameters.Salinity:
                                flowConc = bg.Options.ConstantConcentration.Salinity;
                                break;
                            case Parameters.Temperature:
                                flowConc = bg.Options.ConstantConcentration.Temperature;
                                break;
                            case Parameters.TRC:
                                if (clsId > 0 && clsId <= model.TracerModule.ClassCount &&
                                    bg.Options.ConstantConcentration.Tracers != null)
                                {
                                    flowConc = bg.Options.ConstantConcentration.Tracers[clsId - 1];
                                }
                                break;
                            case Parameters.SEDBEDO:
                                flowConc = 0;
                                // Total sediments add every cohesive and non-cohesive constant
                                // concentration.
                                for (int k = 0; k < model.NSED; k++)
                                {
                                    flowConc += bg.Options.ConstantConcentration.CohesiveSediment[k];
                                }

                                for (int k = 0; k < model.NSND; k++)
                                {
                                    flowConc += bg.Options.ConstantConcentration.NonCohesiveSediment[k];
                                }
                                break;
                            case Parameters.COH:
                                // Class ids are 1-based; an id outside the class count leaves the
                                // concentration 0.
                                if (clsId > 0 && clsId <= model.NSED)
                                {
                                    flowConc = bg.Options.ConstantConcentration.CohesiveSediment[clsId - 1];
                                }
                                break;
                            case Parameters.NCO:
                                if (clsId > 0 && clsId <= model.NSND)
                                {
                                    flowConc = bg.Options.ConstantConcentration.NonCohesiveSediment[clsId - 1];
                                }
                                break;
                            case Parameters.TOX:
                                if (clsId > 0 && clsId <= model.ChemFate.ClassCount)
                                {
                                    flowConc = bg.Options.ConstantConcentration.Chemfate[clsId - 1];
                                }
                                break;
                            case Parameters.NH4:
                            case Parameters.NH3:
                            case Parameters.NO3:
                            case Parameters.PO4D:
                            case Parameters.COD:
                            case Parameters.DOx:
                            case Parameters.STOX:
                                if (clsId > 0 && clsId <= bg.Options.ConstantConcentration.Eutrophication.Count)
                                    flowConc = bg.Options.ConstantConcentration.Eutrophication[clsId - 1];
                                break;
                            case Parameters.B_NH4:
                            case Parameters.B_NH3:
                            case Parameters.B_NO3:
                            case Parameters.B_PO4D:
                            case Parameters.B_DOC:
                            case Parameters.B_HS:
                            case Parameters.B_HSP:
                            case Parameters.B_BST:
                            case Parameters.B_BSTP:
                            case Parameters.B_C1:
                            case Parameters.B_C2:
                            case Parameters.B_C3:
                            case Parameters.B_C4:
                                // These bed entries take one Eutrophication constant, indexed by
                                // the parameter's numeric value less a fixed offset.
                                int idx = (int) parId - 1704;
                                flowConc = bg.Options.ConstantConcentration.Eutrophication[idx];
                                break;
                            case Parameters.B_CH4:
                                idx = (int) parId - 1704;
                                flowConc = 0;
                                // Sums the first three Eutrophication constants.
                                for (int k = 0; k < 3; k++)
                                {
                                    flowConc += bg.Options.ConstantConcentration.Eutrophication[k];
                                }
                                break;
                            case Parameters.B_TSS:
                                idx = (int) parId - 1704;
                                // flowConc was reset to 0 for this cell above, so this adds
                                // Eutrophication entries 8 to 12; the next branch sums entries 4
                                // to 7 the same way.
                                for (int k = 8; k < 13; k++)
                                {
                                    flowConc += bg.Options.ConstantConcentration.Eutrophication[k];
                                }
                                break;
                            case Parameters.B_TOX:
                                idx = (int) parId - 1704;
                                for (int k = 4; k < 8; k++)
                                {
                                    flowConc += bg.Options.ConstantConcentration.Eutrophication[k];
                                }
                                break;
                            default:
                                if (physicsEutrophication)
                                {
                                    // bottom layer only
                                    var cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
                                    if (vals != null && cell != null)
                                    {
                                        for (int j = 0; j < allCellIds.Count; j++)
                                        {
                                            if (j < vals.Length)
                                                allValues[j] = !float.IsNaN(vals[structureIndex][j][0])
                                                    ? vals[structureIndex][j][0]
                                                    : 0;
                                        }
                                    }
                                }
                                break;
                        }

                        // Example: fraction 0.5, constant rate 4 and concentration 30 give 60 at
                        // every time, counted as inflow because it is positive.
                        value = flowInp * flowConc;
                        for (int j = 0; j < timesCount; j++)
                        {
                            allValues[j] = (float.IsNaN(allValues[j]) ? 0 : allValues[j]) + value;
                            if (value > 0)
                                m_inflowInp[j] += value;
                            if (value < 0)
                                m_outflowInp[j] += value;
                        }

                        BoundCond += value;
                    }
                    else if (bc.Options.FlowSeriesId > 0 && bc.Options.FlowSeriesId <= model.QSER?.Count)
                    {
                        // Series flow: QSER is addressed with the 1-based series id.
                        bcdata = model.QSER[bc.Options.FlowSeriesId - 1];
                        Cell cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);

                        // The fraction is multiplied by SQMULT's cell-size multiplier before any
                        // flux is scaled.
                        flowFract *= SQMULT(model, bg, bc);

                        // When snapshot concentrations were read and the parameter is not water,
                        // outgoing layer flows at each time in the window are weighted by the
                        // snapshot concentration at the cell's first stored layer entry. NaN
                        // concentrations count as 0.
                        if (vals != null && cell != null && (int) parId != (int) Parameters.WAT)
                        {
                            //PSICWQ - PARAMETER PSIC Concentrations
                            // if null value use time interpolation
                            double[] interpolatedVals = null;
                            double pvalue = 0;
                            for (int j = 0; j < timesCount; j++)
                            {
                                if (!(times[j] < time1 || times[j] > time2))
                                {
                                    interpolatedVals = bcdata.Interpolate(times[j], 0);
                                    pvalue = 0;

                                    // flow conversion and subtract top/bottom values if needed
                                    double surfaceFlux = 0;
                                    // Inactive lower layers are moved into the active layers as in
                                    // Interpolate, but weighted by DZCK evaluated with depth 1.
                                    for (int l = 0; l < interpolatedVals.Length; l++)
                                    {
                                        interpolatedVals[l] = interpolatedVals[l] * flowFract;
                                        if (l < cell.KL - 1)
                                        {
                                            surfaceFlux += interpolatedVals[l];
                                            interpolatedVals[l] = 0;
                                        }
                                    }

                                    // recompute the surface flux
                                    if (surfaceFlux != 0)
                                    {
                                        for (int l = 0; l < interpolatedVals.Length; l++)
                                        {
                                            if (l >= cell.KL - 1)
                                                interpolatedVals[l] += surfaceFlux *
                                                                       model.Grid.DZCK(cell.ID - 1, l, 1);
                                        }
                                    }

                                    if (j < vals.Length)
                                    {
                                        var cvals = vals[structureIndex][j];
                                        if (cvals != null && cvals.Length > 0)
                                            pvalue = !float.IsNaN(vals[structureIndex][j][0])
                                                ? vals[structureIndex][j][0]
                                                : 0;
                                    }

                                    if (float.IsNaN(allValues[j]))
                                        allValues[j] = 0;

                                    value = 0;
                                    for (int K = 0; K < interpolatedVals.Length; K++)
                                    {
                                        // flow out only
                                        if (j < vals.Length && interpolatedVals[K] < 0)
                                        {
                                            if (interpolatedVals[K] * pvalue > 0)
                                                m_inflowInp[j] += (interpolatedVals[K] * pvalue);
                                            if (interpolatedVals[K] * pvalue < 0)
                                                m_outflowInp[j] += (interpolatedVals[K] * pvalue);
                                            value += (float) (interpolatedVals[K] * pvalue);
                                        }
                                    }

                                    allValues[j] += value;
                                }
                            }
                        }

                        Cell bcell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
                        // botKl falls back to 1 when the cell is not found, so all layers count.
                        int botKl = bcell?.KL ?? 1;

                        // loop k => compute each point in the line/structure
                        var DZCK = new float[KC];
                        // Layer thickness fractions for this cell, passed to Interpolate for
                        // moving inactive-layer flux.
                        for (int k = 0; k < KC; k++)
                        {
                            DZCK[k] = model.Grid.DZCK(cell.ID - 1, k);
                        }
                        // SeriesIndices maps each constituent key to a 1-based series index for
                        // this group. An index of 0 or out of range makes Interpolate use no
                        // concentration, which adds nothing for non-water parameters.
                        var group = bc.Group.Options.SeriesIndices;
                        switch (parId)
                        {
                            case Parameters.WAT:
                                botC = 1;
                                // Water passes isFlow true with no concentration list, so only
                                // flows are summed.
                                Interpolate(model, bcdata, null as List<DataSeries>, 0, 0, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, true, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.Salinity:
                                Interpolate(model, bcdata, model.SSER, group[SeriesKey.Salinity], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.Temperature:
                                Interpolate(model, bcdata, model.TSER, group[SeriesKey.Temperature], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.TRC:
                                Interpolate(model, bcdata, model.TracerModule.DataSeries, group[SeriesKey.Tracer], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.SEDBEDO:
                                // Total sediments add the cohesive and the non-cohesive inflows
                                // into the same array.
                                Interpolate(model, bcdata, model.SDSER, group[SeriesKey.Cohesive], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                Interpolate(model, bcdata, model.SNSER, group[SeriesKey.NonCohesive], clsId, times, ref allValues,
                                    time1, time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.COH:
                                Interpolate(model, bcdata, model.SDSER, group[SeriesKey.Cohesive], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.NCO:
                                Interpolate(model, bcdata, model.SNSER, group[SeriesKey.NonCohesive], clsId, times, ref allValues,
                                    time1, time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.TOX:
                                Interpolate(model, bcdata, model.TXSER, group[SeriesKey.Toxic], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                            case Parameters.NH4:
                            case Parameters.NH3:
                            case Parameters.NO3:
                            case Parameters.POC:
                            case Parameters.DOC:
                            case Parameters.LPOC:
                            case Parameters.RPOC:
                            case Parameters.LDOC:
                            case Parameters.RDOC:
                            case Parameters.PO4D:
                            case Parameters.POP:
                            case Parameters.DOP:
                            case Parameters.NIT:
                            case Parameters.PON:
                            case Parameters.LPON:
                            case Parameters.RPON:
                            case Parameters.DON:
                            case Parameters.LDON:
                            case Parameters.RDON:
                            case Parameters.H2S:
                            case Parameters.SU:
                            case Parameters.SA:
                            case Parameters.COD:
                            case Parameters.DOx:
                            case Parameters.TAM:
                            case Parameters.FCB:
                            case Parameters.TIC:
                            case Parameters.ALK:
                            case Parameters.CH4:
                            case Parameters.pH:
                            case Parameters.CA:
                            case Parameters.MG:
                            case Parameters.NA:
                            case Parameters.K:
                            case Parameters.CL:
                            case Parameters.SF:
                            case Parameters.AGP:
                            case Parameters.AMLP:
                            case Parameters.AMRP:
                            case Parameters.ARP:
                            case Parameters.ADRC:
                            case Parameters.ACHL:
                            case Parameters.STOX:
                            case Parameters.B_NH4:
                            case Parameters.B_NH3:
                            case Parameters.B_NO3:
                            case Parameters.B_PO4D:
                            case Parameters.B_DOC:
                            case Parameters.B_HS:
                            case Parameters.B_HSP:
                            case Parameters.B_BST:
                            case Parameters.B_BSTP:
                            case Parameters.B_C1:
                            case Parameters.B_C2:
                            case Parameters.B_C3:
                            case Parameters.B_C4:
                            case Parameters.B_CH4:
                            case Parameters.B_DOP:
                            case Parameters.B_DIC:
                            case Parameters.B_CA:
                            case Parameters.B_MG:
                            case Parameters.B_NA:
                            case Parameters.B_K:
                            case Parameters.B_CL:
                            case Parameters.B_H2S:
                                // These entries need water quality switched on; otherwise the case
                                // adds nothing.
                                if (!model.IsWaterQualityOn || model.WQModule == null)
                                    break;
                                // clsId is replaced by the parameter's numeric value and used as
                                // the class argument for the water-quality series. The new value
                                // stays for the rest of the loop.
                                clsId = (int) parId;
                                Interpolate(model, bcdata, model.WQModule.CWQSR, group[SeriesKey.Eutrophication], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                                break;
                        }

                        // add in the water quality, if set
                        if (physicsEutrophication)
                        {
                            clsId = (int) parId;
                            if (vals != null && cell != null)
                            {
                                for (int j = 0; j < allCellIds.Count; j++)
                                {
                                    if (j < vals.Length)
                                        allValues[j] = !float.IsNaN(vals[structureIndex][j][0])
                                            ? vals[structureIndex][j][0]
                                            : 0;
                                }
                            }

                            Interpolate(model, bcdata, model.WQModule.CWQSR, group[SeriesKey.Eutrophication], clsId, times, ref allValues, time1,
                                time2, flowFract, botC, topC, botKl, KC, false, DZCK, bcType: (int) bg.Type);
                        }
                        else if (par != null && (int) parId >= (int) Parameters.EutroNH4 &&
                                 (int) parId <= (int) Parameters.ChemfateLayer)
                        {
                            clsId = (int) parId;
                            if (model.IsWaterQualityOn && model.WQModule != null)
                                Interpolate(model, bcdata, model.WQModule.CWQSR, group[SeriesKey.Eutrophication], clsId, times, ref allValues, time1,
                                    time2, flowFract, botC, topC, botKl, KC, bcType: (int) bg.Type);
                        }
                    }
                }
            }

            // Inflow and outflow totals come from the double-array Integrate overload with its
            // default conv of 86400, before the report's conv.
            Vinout[0] = Integrate(times, m_inflowInp, time1, time2);
            Vinout[1] = Integrate(times, m_outflowInp, time1, time2);

            return new TimeSeries(times, allValues);
        }

        /// <summary>
        /// Return the open/level boundary condition times between time1 and time2
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public static double[] OpenBoundaryTimes(Model model, Parameters parId, double time1, double time2, FaceType face)
        {
            // Null without boundary output. ComputeMassBalance calls OpenBoundaries only when
            // resultBC holds, so this null does not reach it from there.
            if (model == null || !model.Results.IsOutputBcReady)
                return null;

            OutputBC bOut = model.Results.OutputBC;

            // The result is the boundary output times joined with the window ends, filtered to the
            // window and sorted.
            double[] btimes = bOut.ReadTimes(false);

            // merge time range first
            double[] times = new double[] { time1, time2 };

            if (btimes != null)
            {
                JulianComparer ST1 = new JulianComparer();
                times = TimeComparer.Union(times, btimes, ST1);
            }

            int cnt = times.Length;
            List<double> tList = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (times[i] >= time1 && times[i] <= time2)
                    tList.Add(times[i]);
            }
            tList.Sort();

            times = tList.ToArray();

            return times;
        }

        /// <summary>
        /// Return the open flux for the entire boundary
        /// </summary>
        /// <param name="model"></param>
        /// <param name="ib"></param>
        /// <param name="ie"></param>
        /// <param name="times"></param>
        /// <param name="bc"></param>
        /// <param name="par"></param>
        /// <param name="clsId"></param>
        /// <param name="l"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static FlowDataSeries GetBCFlux(Model model, int ib, int ie, double[] times, BcLevelCell bc, Parameter par, int clsId, int l, ref float[] values)
        {
            if (model == null)
                return null;

            int KC = model.Grid.KC;
            // cnt is the number of time indexes from ib to ie inclusive. values must hold at least
            // that many entries, and entry i − ib is paired with times[i − ib].
            int cnt = ie - ib + 1;

            FlowDataSeries bcData = new FlowDataSeries(KC, 0);
            bcData.RowCnt = cnt;
            bcData.Values = null;

            double value = 0;
            float[,] allValues = new float[cnt, KC];

            // With more than one time, each flux is spread over the layers by the cell's DZCK into
            // the returned series; with one time only layer 0 is filled.
            if (cnt > 1)
            {
                for (int i = ib; i <= ie; i++)
                {
                    value = GetBC_Flux(model, bc, par, clsId, times[i - ib], i);
                    for (int k = 0; k < KC; k++)
                    {
                        allValues[i - ib, k] = (float)(value) * model.Grid.DZCK(l, k);
                    }

                    // Each step adds its flux into the caller's values, skipping NaN and zero and
                    // treating a NaN entry as 0.
                    if (!Double.IsNaN(value) && value != 0.0)
                    {
                        values[i - ib] = (float.IsNaN(values[i - ib]) ? 0 : values[i - ib]) + (float) value;
                    }
                }

                bcData.Values = allValues;
            }
            else
            {
                for (int i = ib; i <= ie; i++)
                {
                    value = GetBC_Flux(model, bc, par, clsId, times[i - ib], i);
                    allValues[i - ib, 0] = (float)(value);

                    if (!Double.IsNaN(value) && value != 0.0)
                    {
                        values[i - ib] = (float.IsNaN(values[i - ib]) ? 0 : values[i - ib]) + (float) value;
                    }
                }

                bcData.Values = allValues;
            }

            return bcData;
        }

        /// <summary>
        /// Return the total (in and out) open boundary conditions
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="clsId"></param>
        /// <param name="chart"></param>
        public static TimeSeries OpenBoundaries(Model model, Parameters parId,
            double time1, double time2, int clsId, EFDCChart chart, FaceType face, ProgressReporter progress = null)
        {
            // Times come from OpenBoundaryTimes, while fromIndex and toIndex come from the
            // parameter's own times. allValues sums the flux of every cell on the face.
            double[] times = OpenBoundaryTimes(model, parId, time1, time2, face);

            float[] allValues = new float[times.Length];
            Parameter par = model.GetParameter(parId);

            double[] allTimes = model.GetTimes(parId, false);
            int fromIndex = model.Results.FindTime(allTimes, time1);
            int toIndex = model.Results.FindTime(allTimes, time2);

            var allCellIds = new List<int>();

            if (par != null && MathHelpers.IsBetween((int)par.ID, (int)Parameters.EutroNH4, (int)Parameters.A_DRC) && model.IsWaterQualityOn && model.WQModule != null)
            {
                foreach (OpenBcGroup bg in model.BoundaryConditionRepository.BcGroupLevel)
                {
                    foreach (BcLevelCell bc in bg.Cells)
                    {
                        Cell cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
                        if (cell != null)
                        {
                            allCellIds.Add(cell.ID - 1);
                        }
                    }
                }

                FieldRequest fieldRequest = new FieldRequest()
                {
                    ParameterId = par.ID,
                    Vertical = VerticalMode.SpecificLayer(model.Grid.KC)
                };

                if (allCellIds.Count > 0)
                {
                    par.GetTimeSeriesValues(fromIndex, ref toIndex, fieldRequest, allCellIds.ToArray());
                }
            }

            int i = 0;
            // Progress counts the cells on this face, and is at least 1 even without the open
            // boundary list.
            int iTotal = Math.Max(1, model.JsonInputData.boundary_conditions.openbc?.CellCount(face) ?? 1);
            foreach (OpenBcGroup bg in model.BoundaryConditionRepository.BcGroupLevel)
            {
                // Only groups on the requested face are summed, so each face gets its own series.
                if (bg.Options.Face == face)
                {
                    foreach (BcLevelCell bc in bg.Cells)
                    {
                        if (progress != null && !progress.Report(++i, iTotal))
                            return null;

                        Cell cell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);

                        if (cell != null)
                        {
                            // Each cell found on the grid adds its flux into allValues; cells not
                            // on the grid are skipped.
                            GetBCFlux(model, fromIndex, toIndex, times, bc, par, clsId, cell.ID - 1, ref allValues);
                        }
                    }
                }
            }

            return new TimeSeries(times, allValues);
        }

        /// <summary>
        /// Compute the total flux for this open boundary using unrotated velocity grid values
        /// PSICWQ - PARAMETER PSIC Water Column Concentrations...
        /// </summary>
        /// <param name="bc"></param>
        /// <param name="bccell"></param>
        /// <param name="CellIdxs"></param>
        /// <param name="model"></param>
        /// <param name="par"></param>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="CellDim"></param>
        /// <returns></returns>
        private static double BC_Flux(BcLevelCell bc, Cell bccell, int[] CellIdxs, Model model, Parameter par, int clsId, double time, int timeIdx, double CellDim)
        {
            float depth = 0;
            float value = 0;
            float flow = 0;
            float conc = 0;

            Parameter HParTemp = model.GetParameter(Parameters.HP);

            // CellIdxs[0] is the boundary cell, set by GetBC_Flux, and index 1 is the neighbour,
            // set here. Depth, concentrations and velocities are then read for that pair.
            if (bccell != null)
            {
                // set cell index
                CellIdxs[1] = bccell.ID - 1;

                // get water depth
                var depths = model.Results.GetWaterDepth(time, timeIdx, CellIdxs, false, false);
                // Depth is the mean of the two cells' depths, used for the layer thickness.
                depth = (depths[0] + depths[1]) / 2;

                // read values
                float[][][] vals = par.GetValues(time, timeIdx, CellIdxs);

                OutputVel outputVel = model.Results.OutputVel;
                // Without velocity output the flux is 0.
                if (outputVel == null)
                    return flow;

                int velTimeIndex = timeIdx;
                // A non-negative time is mapped to the velocity output's own index; a negative
                // result is clamped to the first record.
                if (time >= 0)
                    velTimeIndex = outputVel.TimeIndex(time, timeIdx);

                if (velTimeIndex < 0)
                    velTimeIndex = 0;

                float[][][] allVel2 = outputVel.ReadVelocities_UnRotated(Parameters.VEL, velTimeIndex, CellIdxs);

                FaceType face = bc.Group?.Options.Face ?? FaceType.South;

                // get layer valus for cell's velocity
                for (int k = bccell.KL - 1; k < model.Grid.KC; k++)
                {
                    // get the flow at this face
                    if (face == FaceType.North)
                    {
                        // North reads component 1 at pair position 0, South component 1 at
                        // position 1, East component 0 at position 0, and West component 0 at
                        // position 1.
                        value = allVel2[1][0][k];
                    }
                    else if (face == FaceType.South)
                    {
                        value = allVel2[1][1][k];
                    }
                    else if (face == FaceType.East)
                    {
                        value = allVel2[0][0][k];
                    }
                    else if (face == FaceType.West)
                    {
                        value = allVel2[0][1][k];
                    }

                    // Layer flow is velocity × face width CellDim × layer thickness at the
                    // averaged depth. Example: 0.2 × 100 × 2 gives 40 per layer before
                    // concentration.
                    value = (float)(value * CellDim * model.Grid.DZCK(bccell.ID - 1, k, depth));
                    // East and North flows are negated.
                    if (face == FaceType.East || face == FaceType.North)
                        value = -value;

                    //PSICWQ - PARAMETER PSIC Water Column Concentrations...
                    if ((int)par.ID != (int)Parameters.WAT)
                    {
                        // Class id 0 sums all classes at the neighbour, counting NaN as 0. An id
                        // from 1 to Classes takes that class; any other id keeps the previous
                        // conc, which starts at 0.
                        if (clsId == 0)
                        {
                            conc = 0;
                            for (int j = 0; j < par.Classes; j++)
                            {
                                conc += !Single.IsNaN(vals[j][1][k]) ? vals[j][1][k] : 0;
                            }
                        }
                        else if (MathHelpers.IsBetween(clsId, 1, par.Classes))
                        {
                            conc = !Single.IsNaN(vals[clsId - 1][1][k]) ? vals[clsId - 1][1][k] : 0;
                        }
                    }

                    //PSICWQ - PARAMETER PSIC Water Column Concentrations...
                    if ((int) par.ID == (int) Parameters.WAT)
                        conc = 1;
                    // Water uses concentration 1, so the result is volume flow.
                    value = value * conc;
                    flow += value;
                }
            }

            return flow;
        }

        /// <summary>
        /// Compute all open boundary flux conditions for this group
        /// </summary>
        /// <returns></returns>
        public static double GetBC_Flux(Model model, BcLevelCell bc, Parameter par, int clsId, double time, int timeIdx)
        {
            int[] tmpIs = null;
            double sum = 0;
            Cell thisCell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
            tmpIs = new int[2];
            // Slot 0 holds the boundary cell's index; BC_Flux fills slot 1 with the neighbour.
            tmpIs[0] = thisCell.ID - 1;

            double value = 0;

            double CellDim = 0;
            double flow = 0;
            Parameter HParTemp = model.GetParameter(Parameters.HP);

            if (thisCell != null)
            {
                // The neighbour is at row − 1 for North, row + 1 for South, column − 1 for East
                // and column + 1 for West. A missing neighbour, or a group without a face, leaves
                // the flux 0.
                switch (bc.Group?.Options.Face)
                {
                    case FaceType.North:
                    {
                        Cell northCell = model.Grid.Cell(thisCell.Col, thisCell.Row - 1);
                        if (northCell != null)
                        {
                            // Face width is the mean DX for North and South and the mean DY for
                            // East and West: DX 100 and 120 give 110.
                            CellDim = (thisCell.DX + northCell.DX) / 2f;
                            flow = BC_Flux(bc, northCell, tmpIs, model, par, clsId, time, timeIdx, CellDim);
                        }

                        break;
                    }
                    case FaceType.South:
                    {
                        Cell southCell = model.Grid.Cell(thisCell.Col, thisCell.Row + 1);
                        if (southCell != null)
                        {
                            CellDim = (thisCell.DX + southCell.DX) / 2f;
                            flow = BC_Flux(bc, southCell, tmpIs, model, par, clsId, time, timeIdx, CellDim);
                        }

                        break;
                    }
                    case FaceType.East:
                    {
                        Cell westCell = model.Grid.Cell(thisCell.Col - 1, thisCell.Row);
                        if (westCell != null)
                        {
                            CellDim = (thisCell.DY + westCell.DY) / 2f;
                            flow = BC_Flux(bc, westCell, tmpIs, model, par, clsId, time, timeIdx, CellDim);
                        }

                        break;
                    }
                    case FaceType.West:
                    {
                        Cell eastCell = model.Grid.Cell(thisCell.Col + 1, thisCell.Row);
                        if (eastCell != null)
                        {
                            CellDim = (thisCell.DY + eastCell.DY) / 2f;
                            flow = BC_Flux(bc, eastCell, tmpIs, model, par, clsId, time, timeIdx, CellDim);
                        }

                        break;
                    }
                }

                sum += flow;
            }

            return sum;
        }

        /// <summary>
        /// Integrate using the trapezoid rule
        /// </summary>
        /// <param name="times"></param>
        /// <param name="values"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public static double Integrate(double[] times, float[] values, double time1, double time2)
        {
            double sum = 0;
            // lastForce starts as NaN, so the first time in the window only seeds the next
            // interval.
            float lastForce = float.NaN;
            double seconds;
            int cnt = Math.Min(times.Length, values.Length);
            for (int i = 0; i < cnt; i++)
            {
                if (!(times[i] < time1 || times[i] > time2))
                {
                    // A NaN at either end skips the interval. A NaN value also becomes lastForce,
                    // so the interval after it is skipped too.
                    if (!float.IsNaN(lastForce) && !float.IsNaN(values[i]))
                    {
                        // Converts days to seconds. Example: times 0 and 0.5 with values 2 and 4
                        // give 0.5 × 6 × 43200 = 129600.
                        seconds = (times[i] - times[i - 1]) * 86400;
                        sum += 0.5 * (lastForce + values[i]) * seconds; //this is the integration applied
                    }

                    lastForce = values[i];
                }
            }

            return sum;
        }
        #endregion Open/Boundary Conditions

        #region Old code
        /// <summary>
        /// Return the times in the boundary output limited to user requested times (e.g., time1, time2)
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <returns></returns>
        public static double[] BoundaryOutputTimes(Model model, Parameters parId, double time1, double time2)
        {
            if (model == null || !model.Results.IsOutputBcReady)
                return null;

            OutputBC bOut = model.Results.OutputBC;
            if (!bOut.IsOpened)
                bOut.Open();

            double[] btimes = bOut.ReadTimes(true);
            // The output is closed after reading whenever it is open, whether or not this method
            // opened it.
            if (bOut.IsOpened)
                bOut.Close();

            // merge time range first
            double[] times = new double[] { time1, time2 };

            if (btimes != null)
            {
                JulianComparer ST1 = new JulianComparer();
                times = TimeComparer.Union(times, btimes, ST1);
            }

            int cnt = times.Length;
            List<double> tList = new List<double>();
            for (int i = 0; i < cnt; i++)
            {
                if (times[i] >= time1 && times[i] <= time2)
                    tList.Add(times[i]);
            }
            tList.Sort();

            times = tList.ToArray();

            return times;
        }

        /// <summary>
        /// Return the integral of points using the trapezoid rule.
        /// Usually a conv of seconds-per-day which is multiplied against the cumulative TS (time is days)
        /// </summary>
        /// <param name="times"></param>
        /// <param name="values"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="conv"></param>
        /// <returns></returns>
        public static double Integrate(double[] times, double[] values, double time1, double time2, double conv = 86400)
        {
            int cnt = times.Length;
            double sum = 0.0;

            // trapezoid rule
            double curTime = time1;
            double value = 0;
            double lastValue = 0;
            // Points at index 0 and points outside the window add values[i] × conv directly. Each
            // other in-window point with a following point adds (t[i+1] − t[i−1]) × (4·v[i] +
            // previous + v[i+1]) / 12 × conv. The last point adds a trapezoid from the previous
            // in-window time, which starts at time1 with value 0.
            for (int i = 0; i < cnt; i++)
            {
                if (!(times[i] < time1 || times[i] > time2) && i > 0)
                {
                    if (i < cnt - 1)
                    {
                        sum += (times[i + 1] - times[i - 1]) * (4 * values[i] + lastValue + values[i + 1]) / 12 * conv;
                    }
                    else
                    {
                        sum += (times[i] - curTime) * (values[i] + lastValue) / 2 * conv;
                    }

                    curTime = times[i];
                    lastValue = values[i];
                    value += values[i] * conv;
                }
                else
                {
                    sum += values[i] * conv;
                }
            }

            return sum;
        }

        /// <summary>
        /// Reads the OutputBC structure in/out tables (QCTUS/QCTDS); superseded by BcOutMassBalance.Compute for the structure groups.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="clsId"></param>
        /// <param name="chart"></param>
        /// <param name="flowinp"></param>
        /// <returns></returns>
        [Obsolete("Superseded by BcOutMassBalance.Compute for BcGroupStruct. This read OutputBC.QCTUS/QCTDS, which only the retired ReadMassBalance populated, so it can no longer return anything.", true)]
        public static TimeSeries HydraulicStructures(Model model, Parameters parId, double time1, double time2, int clsId,
            EFDCChart chart, float flowinp, out double[] vflow)
        {
            // The Obsolete attribute with true makes any call a compile error, so no code can call
            // this method.
            TimeSeries result = null;
            vflow = new double[2];
            if (model == null || !model.Results.IsOutputBcReady)
                return result;

            OutputBC bOut = model.Results.OutputBC;
            int NQCTL = bOut.NQCTL;
            if (NQCTL < 1)
                return result;

            int NBCS = bOut.NBCS;
            int IBC = bOut.BcCells?.Length ?? 0;
            int[] LBCS = bOut.LBCS;

            float[][][] QCTUS = bOut.QCTUS;
            float[][][] QCTDS = bOut.QCTDS;
            if (QCTUS == null || QCTDS == null)
                return result;

            int KC = model.Grid.KC;
            int NBC_PSDT = model.JsonInputData.boundary_conditions.psbc.CellCount;

            List<int> usIndexs = new List<int>();
            List<int> dsIndexs = new List<int>();
            foreach (StructureBcGroup bg in model.BoundaryConditionRepository.BcGroupStruct)
            {
                foreach (BcStructCell bc in bg.Cells)
                {
                    // get the upstream and downstream locations
                    Cell usCell = model.Grid.Cell(bc.Options.column_idx, bc.Options.row_idx);
                    Cell dsCell = model.Grid.Cell(bc.Options.Downstream.Column, bc.Options.Downstream.Row);
                    // Missing upstream or downstream cells are stored as −1. Upstream entries keep
                    // their place in allCellIds even when −1, and only valid downstream indexes
                    // follow them.
                    usIndexs.Add(usCell != null ? (usCell.ID - 1) : -1);
                    dsIndexs.Add(dsCell != null ? (dsCell.ID - 1) : -1);
                }
            }

            // concat and gather all cell indicies at upstream and downstream of structures
            List<int> allCellIds = new List<int>();
            allCellIds.AddRange(usIndexs);
            for (int i = 0; i < dsIndexs.Count; i++)
            {
                if (dsIndexs[i] >= 0)
                    allCellIds.Add(dsIndexs[i]);
            }

            float value;
            float flowConc = 0;
            float flowInp = 0;
            float flowOut = 0;

            double[] allTimes;
            Parameter par = null;

            if ((int)parId != (int)Parameters.WAT)
            {
                par = model.GetParameter(parId);
            }

            float[] allValues = new float[KC];
            float[] allValues2 = new float[KC];

            // true simulation time
            allTimes = BoundaryOutputTimes(model, parId, time1, time2);
            int cnt = Math.Min(allTimes.Length, QCTUS.Length);
            if (cnt < allTimes.Length)
                ArrayResize.Resize1D(ref allTimes, cnt);

            var allValues3 = new float[cnt];
            var allValues4 = new double[cnt];
            var allValues5 = new double[cnt];

            for (int i = 0; i < cnt; i++)
            {
                // When the window starts at the run start, the first step takes flowinp instead of
                // table values.
                if (time1 == model.JsonInputData.RunControl.Timing.StartTime && i == 0)
                {
                    allValues3[i] = flowinp;
                    if (flowinp > 0)
                        allValues4[i] = flowinp;
                    if (flowinp > 0)
                        allValues5[i] = flowinp;
                    continue;
                }

                var STime = allTimes[i];

                float[][] cell_vals = null;
                // the next time after "time1" during writer 
                float[][][] vals = null;
                Parameter thisPar = null;
                var water_depths = model.Results.GetWaterDepth(STime, -1);

                if ((int) parId != (int) Parameters.WAT)
                {
                    thisPar = model.GetParameter(parId);
                }

                if (thisPar != null)
                {
                    vals = thisPar.GetValues(STime, -1, allCellIds.ToArray());
                    if (vals != null)
                    {
                        var NXC = (clsId <= 0 || clsId > vals.Length) ? 0 : clsId - 1;
                        cell_vals = vals[NXC];
                    }
                }

                // use values at cell to modify values at structure
                bool hasPsicws = ((int)parId != (int)Parameters.WAT) && cell_vals != null;

                // also init the in-out accumulator for the ith time
                value = 0;
                for (int n = 0; n < NQCTL; n++)
                {
                    int usIndex = usIndexs[n];
                    int dsIndex = dsIndexs[n];
                    float factor1 = 0;
                    float value1 = 0;
                    float factor2 = 0;
                    float value2 = 0;

                    // values to cell
                    if (usIndex >= 0)
                    {
                        for (int k = model.Grid.Cells[usIndex].KL - 1; k < KC; k++)
                        {
                            if (hasPsicws && n < cell_vals.Length)
                            {
                                // factor such as diviing volume by depth (cm -> m)
                                factor1 = (QCTUS[i][n][k]);
                                value1 = (cell_vals[usIndex][k]);
                            }
                            else
                            {
                                factor1 = (QCTUS[i][n][k]);
                            }

                            // add the product (water volume * parameter value to get total mass)
                            flowConc += factor1 * value1;
                            allValues4[i] += factor1;
                        }
                    }

                    // values from cell
                    if (dsIndex >= 0)
                    {
                        for (int k = model.Grid.Cells[dsIndex].KL - 1; k < KC; k++)
                        {
                            if (hasPsicws && (NQCTL + n) < cell_vals.Length)
                            {
                                // factor such as diviing volume by depth (cm -> m)
                                factor2 = (QCTDS[i][n][k]);
                                value2 = (cell_vals[NQCTL + n][k]);
                            }
                            else
                            {
                                factor2 = (QCTDS[i][n][k]);
                            }

                            // add the product (water volume * parameter value to get total mass)
                            flowOut += factor2 * value2;
                            allValues5[i] += factor2;
                        }
                    }

                    value += (flowConc - flowOut);
                }

                allValues3[i] = value;
            }

            result = new TimeSeries(allTimes, allValues3);

            // INOUT
            vflow[0] = Integrate(allTimes, allValues4, time1, time2);
            vflow[1] = Integrate(allTimes, allValues5, time1, time2);

            return result;
        }

        /// <summary>
        /// Compute a groundwater mass.
        /// Expecting to read from the EE_WC.OUT and the groundwater option for this variable.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="clsId"></param>
        /// <param name="chart"></param>
        /// <returns></returns>
        public static TimeSeries GroundWaterMass(Model model, Parameters parId, double time1, double time2, int clsId,
            EFDCChart chart, ProgressReporter progress = null)
        {
            TimeSeries result = null;
            // Null without boundary output or without water-column times. The series covers every
            // water-column snapshot, not just the window; ComputeMassBalance integrates only the
            // window part.
            if (model == null || !model.Results.IsOutputBcReady)
                return result;

            OutputWC wcOut = model.Results.OutputWC;
            int LCM = model.Grid.LC;
            int KC = model.Grid.KC;

            var btimes = wcOut.ReadTimes(false);
            if (btimes == null) return null;
            int cnt = btimes.Length;

            float[] seriesValues = new float[cnt];
            // timeIndexes keeps each groundwater series' read position between snapshots, so each
            // input row is passed once as the snapshots advance. GWSUM_AS keeps each series'
            // previous average, and GWAVG each cell's previous output flux.
            int[] timeIndexes = new int[model.GWSER.Count];
            var GWSUM_AS = new float[model.GWSER.Count];
            double[] GWAVG = new double[LCM];
            // computing boundary conditions using full output reader without Results
            for (int i = 0; i < cnt; i++)
            {
                if (progress != null && !progress.Report(i + 1, cnt))
                    return null;

                // since seeking into the position of the model time, we need to track where we are in the list of steps
                if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2 && model.GWSER.Count > 0)
                {
                    // loop through the boundary groups
                    var GWAVG_AS = new float[model.GWSER.Count];
                    int[] MCT_GW = new int[model.GWSER.Count];

                    for (int iSer = 0; iSer < model.GWSER.Count; iSer++)
                    {
                        var gwSer = model.GWSER[iSer];
                        GWAVG_AS[iSer] = 0;
                        MCT_GW[iSer] = 0;

                        // Steps forward while the series time is before the snapshot, adding the
                        // row it steps onto. With times 0, 1, 2, 3, position 0 and a snapshot at
                        // 1.5, rows 1 and 2 are averaged. A series already at or past the snapshot
                        // gives 0, and reaching the end stops at the last row.
                        while (gwSer.Times[timeIndexes[iSer]] < btimes[i])
                        {
                            timeIndexes[iSer] = timeIndexes[iSer] + 1;
                            if (timeIndexes[iSer] >= gwSer.RowCnt)
                            {
                                timeIndexes[iSer] = gwSer.RowCnt - 1;
                                break;
                            }

                            MCT_GW[iSer]++;
                            GWAVG_AS[iSer] += gwSer.Values[timeIndexes[iSer], 0];
                        }

                        if (MCT_GW[iSer] > 0)
                            GWAVG_AS[iSer] = GWAVG_AS[iSer] / MCT_GW[iSer];
                    }

                    // flux
                    if ((int) parId == (int) Parameters.WAT)
                    {
                        double QGW_Sum = 0;
                        for (int l = 0; l < LCM; l++)
                        {
                            Cell cell = model.Grid.Cells[l];
                            float area = cell.DX * cell.DY;
                            for (int iSer = 0; iSer < model.GWSER.Count; iSer++)
                            {
                                // GWSeries maps a cell to a 1-based series. The cell adds area ×
                                // the mean of this and the previous average × GWFactor. Example:
                                // averages 0.002 then 0.004, area 1000 and factor 1 give 3.
                                if (model.GroundwaterModule.GWSeries[l] == iSer + 1)
                                    QGW_Sum += area * (GWAVG_AS[iSer] + GWSUM_AS[iSer]) / 2f *
                                               model.GroundwaterModule.GWFactor[l];
                            }
                        }

                        // The current averages become the previous ones for the next snapshot.
                        for (int iSer = 0; iSer < model.GWSER.Count; iSer++)
                            GWSUM_AS[iSer] = GWAVG_AS[iSer];

                        seriesValues[i] = (float) QGW_Sum;
                    }
                }

                // mass-mt computed by the EFDC output writer
                if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0 &&
                    (int) parId == (int) Parameters.WAT)
                {
                    // The flux is the sum of the seepage, base flow and stormflow
                    if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3 &&
                        model.GroundwaterModule.Classes.Count > 0)
                    {
                        // Option 3 replaces the value with the seepage sum over the cells mapped
                        // to each class.
                        int LCM2 = model.Grid.LC;
                        double seepage = 0;
                        for (int l = 0; l < LCM2; l++)
                        {
                            Cell cell = model.Grid.Cells[l];
                            float area = cell.DX * cell.DY;
                            for (int idx = 0; idx < model.GroundwaterModule.Classes.Count; idx++)
                            {
                                if (model.GroundwaterModule.GWSeries[l] == idx + 1)
                                    seepage += area * model.GroundwaterModule.Classes[idx].Seepage *
                                             model.GroundwaterModule.GWFactor[l];
                            }
                        }

                        seriesValues[i] = (float) seepage;
                    }

                    // mass-mt from the output writer
                    var seepPar = model.GetParameter(Parameters.GWSEEP);
                    var baseFlowPar = model.GetParameter(Parameters.SAGLVL);
                    var stormPar = model.GetParameter(Parameters.SABSTAGE);

                    // Each of the three output fields is read at snapshot i; a missing parameter
                    // contributes nothing.
                    float[][][] vseep = seepPar == null ? null : model.Results.ReadWaterColumn(seepPar.ID, i);
                    float[][][] vbase = baseFlowPar == null ? null : model.Results.ReadWaterColumn(baseFlowPar.ID, i);
                    float[][][] vstorm = stormPar == null ? null : model.Results.ReadWaterColumn(stormPar.ID, i);

                    double QSUMO = 0;
                    double QGW_1 = 0;
                    for (int l = 0; l < LCM; l++)
                    {
                        QGW_1 = 0;
                        if (vseep != null)
                            QGW_1 += (double) vseep[0][l][0];
                        if (vbase != null)
                            QGW_1 += (double) vbase[0][l][0];
                        if (vstorm != null)
                            QGW_1 += (double) vstorm[0][l][0];

                        Cell cell = model.Grid.Cells[l];
                        float area = cell.DX * cell.DY;

                        // Per cell, the area times the mean of this and the previous snapshot's
                        // summed flux is added, so the first snapshot averages with 0.
                        QSUMO += area * (GWAVG[l] + QGW_1) / 2.0;
                        GWAVG[l] = QGW_1;
                    }

                    seriesValues[i] += (float) QSUMO;
                }
            }

            result = new TimeSeries(btimes, seriesValues);

            return result;
        }

        /// <summary>
        /// Create the Rainfall and Evaporation time series
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        /// <param name="rain"></param>
        /// <param name="evap"></param>
        public static void RainEvap(Model model, Parameters parId, double time1, double time2, out TimeSeries rain,
            out TimeSeries evap, ProgressReporter progress = null)
        {
            rain = null;
            evap = null;
            // Both series stay null without water-column output or times. Otherwise both exist on
            // every water-column time, but only indexes inside the window are filled, and only for
            // water.
            if (model == null || !model.Results.IsOutputWCReady)
                return;

            double[] times = model.Results.OutputWC.ReadTimes(false);
            if (times == null || times.Length < 1)
                return;

            // fromIndex and toIndex bound the snapshot loop, and each index is also tested against
            // the window before use.
            int fromIndex = model.Results.FindTime(times, time1);
            int toIndex = model.Results.FindTime(times, time2);

            // set the total rainfall (in cm) and evaporation (in cm) 
            rain = new TimeSeries(times);
            evap = new TimeSeries(times);

            int LCM = model.Grid.LC;

            // sea surface area (M2) & net evaporation = -EVAPORATION (CM/DAY)
            if (model.TempModule.ControlData.EvaporativeLosses.Option <= 1 && (int)parId == (int)Parameters.WAT)
            {
                int rowCnt = toIndex - fromIndex + 1;
                var MCT_AS = new int[model.AtmModule.NASER];

                var IJDRYO = new bool[LCM];
                for (int l = 0; l < LCM; l++)
                {
                    var cell = model.Grid.Cells[l];
                    bool found = false;
                    foreach (OpenBcGroup bg in model.BoundaryConditionRepository.BcGroupLevel)
                    {
                        foreach (BcLevelCell bc in bg.Cells)
                        {
                            if (cell != null && cell.Col == bc.Options.column_idx && cell.Row == bc.Options.row_idx)
                            {
                                IJDRYO[l] = true;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                            break;
                    }

                    // path only
                    if (!found)
                        IJDRYO[l] = false;
                }

                // loop through All snapshot times
                var TSERAS = new float[model.AtmModule.NASER];
                var TSQORAS = new float[model.AtmModule.NASER];
                // Only snapshots inside the window are computed, and only with the atmospheric
                // module enabled. MCT_AS keeps each series' position across snapshots.
                for (int L2 = fromIndex; L2 < toIndex + 1; L2++)
                {
                    if (progress != null && !progress.Report(L2 - fromIndex + 1, rowCnt))
                        return;

                    if (!(times[L2] < time1 || times[L2] > time2) && model.AtmModule.Enabled)
                    {
                        float[] vals = new float[model.AtmModule.NASER];
                        float[] tqors = new float[model.AtmModule.NASER];
                        //the average values through a loop 
                        var MCT_ASA = new int[model.AtmModule.NASER];

                        for (int iASs = 0; iASs < model.AtmModule.NASER; iASs++)
                        {
                            vals[iASs] = 0;
                            tqors[iASs] = 0;
                            MCT_ASA[iASs] = 0;

                            // Same forward stepping as in GroundWaterMass: the rows stepped onto
                            // are averaged, column 3 for rainfall and column 4 for evaporation.
                            while (model.AtmModule.ASER[iASs].Times[MCT_AS[iASs]] < times[L2])
                            {
                                MCT_AS[iASs]++;
                                if (MCT_AS[iASs] >= model.AtmModule.ASER[iASs].RowCnt)
                                {
                                    MCT_AS[iASs] = model.AtmModule.ASER[iASs].RowCnt - 1;
                                    break;
                                }

                                MCT_ASA[iASs]++;
                                vals[iASs] += model.AtmModule.ASER[iASs].Values[MCT_AS[iASs], 3];
                                tqors[iASs] += model.AtmModule.ASER[iASs].Values[MCT_AS[iASs], 4];
                            }

                            if (MCT_ASA[iASs] > 0)
                            {
                                // The averages are divided by 86400 as well as by the row count.
                                vals[iASs] = vals[iASs] / MCT_ASA[iASs] / 86400.0f;
                                tqors[iASs] = tqors[iASs] / MCT_ASA[iASs] / 86400.0f;
                            }
                        }

                        // This branch only runs for option 0 or 1, so rainfall is filled for
                        // option 1 alone, like evaporation below; option 0 leaves both series
                        // unset.
                        if (model.TempModule.ControlData.EvaporativeLosses.Option > 0)
                        {
                            double flux = 0;
                            for (int l = 0; l < LCM; l++)
                            {
                                var area = model.Grid.Cells[l].CellArea();
                                for (int i = 0; i < model.AtmModule.NASER; i++)
                                {
                                    // Each cell adds its area × the mean of this and the previous
                                    // series value × the atmospheric map weight of that series at
                                    // the cell.
                                    flux += area * (vals[i] + TSERAS[i]) / 2.0 *
                                            model.AtmModule.AtmMap.Weights(0, i)[l];
                                }
                            }

                            // The current series values become the previous ones for the next
                            // snapshot.
                            for (int i = 0; i < model.AtmModule.NASER; i++)
                            {
                                TSERAS[i] = vals[i];
                            }

                            rain.Values[L2] = (float) flux;
                        }

                        // Evaporation (-m3/sec)
                        if (model.TempModule.ControlData.EvaporativeLosses.Option == 1)
                        {
                            double flux = 0;
                            for (int l = 0; l < LCM; l++)
                            {
                                double area = model.Grid.Cells[l].CellArea();
                                for (int i = 0; i < model.AtmModule.NASER; i++)
                                {
                                    flux += area * (tqors[i] + TSQORAS[i]) / 2.0 *
                                            model.AtmModule.AtmMap.Weights(0, i)[l];
                                }
                            }

                            for (int i = 0; i < model.AtmModule.NASER; i++)
                            {
                                TSQORAS[i] = tqors[i];
                            }

                            evap.Values[L2] = (float) flux;
                        }
                    }
                }
            }
            else if (model.TempModule.ControlData.EvaporativeLosses.Option > 1 && (int)parId == (int)Parameters.WAT)
            {
                var patmp = model.GetParameter(Parameters.PATMT);
                var qpatmp = model.GetParameter(Parameters.QPATMT);
                if (patmp == null || qpatmp == null)
                    return;

                int rowCnt = toIndex - fromIndex + 1;

                // Options above 1 use the PATMT and QPATMT output fields per cell, and both must
                // exist. TMPASTMP and TQORTMASTMP hold each cell's previous values.
                float[] TMPASTMP = new float[LCM];
                float[] TQORTMASTMP = new float[LCM];
                for (int L2 = fromIndex; L2 < toIndex + 1; L2++)
                {
                    if (progress != null && !progress.Report(L2 - fromIndex + 1, rowCnt))
                        return;

                    if (times[L2] < time1 || times[L2] > time2)
                        continue;

                    var WaterDepth = model.Results.GetWaterDepth(times[L2], -1);
                    // Snapshots without depth leave both values unset.
                    if (WaterDepth != null)
                    {
                        var ppQpatm = qpatmp.GetValues(times[L2], L2);
                        var ppatm = patmp.GetValues(times[L2], L2);
                        double flux = 0;
                        double flux2 = 0;
                        for (int l = 0; l < LCM; l++)
                        {
                            // skip dry cells
                            if (WaterDepth[l] <= 0.9 * model.HOFF)
                                continue;

                            // Rainfall example with the cm/day conversion below: area 10000 and
                            // readings of 8.64 at both snapshots give 10000 × 8.64 / 8640000 =
                            // 0.01.
                            double area = model.Grid.Cells[l].CellArea();

                            // convert cm/day to m3/sec
                            if (ppatm != null)
                                flux += area * (ppatm[0][l][0] + TMPASTMP[l]) / 2.0 / (86400.0 * 100.0);

                            // QPATMT values are averaged with the previous ones and divided by
                            // 1000.
                            if (ppQpatm != null)
                                flux2 += area * (ppQpatm[0][l][0] + TQORTMASTMP[l]) / 2.0 / 1000.0;

                        }

                        // Previous values are updated for every cell, including those skipped as
                        // dry.
                        for (int l = 0; l < LCM; l++)
                        {
                            if (ppatm != null)
                                TMPASTMP[l] = ppatm[0][l][0];
                            if (ppQpatm != null)
                                TQORTMASTMP[l] = ppQpatm[0][l][0];
                        }

                        rain.Values[L2] = (float) flux;
                        evap.Values[L2] = (float) flux2;
                    }
                }
            }
        }

        /// <summary>
        /// Merge all the time arrays with the time range, keeping only the times between time1 and time2
        /// </summary>
        /// <param name="arrays">Arrays of times to merge</param>
        /// <param name="time1">Start time</param>
        /// <param name="time2">Stop time</param>
        /// <returns>Sorted distinct times</returns>
        public static double[] MergeTimes(double[][] arrays, double time1, double time2)
        {
            // The window ends are always included. Example: one array 0.5, 1.5, 3 with the window
            // 1 to 2 gives 1, 1.5, 2.
            List<double> merged = new List<double>();
            merged.Add(time1);
            merged.Add(time2);

            if (arrays != null)
            {
                JulianComparer ST1 = new JulianComparer();
                for (int i = 0; i < arrays.Length; i++)
                {
                    // Each array is joined with the Julian comparer, which decides which times
                    // count as duplicates.
                    merged = TimeComparer.Union(merged, arrays[i], ST1).ToList();
                }
            }

            // Filtering comes after all the unions, followed by an ascending sort.
            merged = merged.Where(t => t >= time1 && t <= time2).ToList();
            merged.Sort();

            return merged.ToArray();
        }
        #endregion Old code
    }
}
