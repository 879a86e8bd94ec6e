/*
 * Builds an HTML report of the mass or volume carried into the model by each point-source flow
 * boundary between two times, and provides a small per-time context and an options holder for
 * model statistics. ComputeMassLoading writes a header, then visits every point-source group and
 * each of its cells. Constant-flow cells are loaded by simple multiplication, and series-driven
 * cells by calling Integrate, which merges and sorts sample times, interpolates through
 * MassBalance.Interpolate and sums with the trapezoid rule. Results build up on the shared
 * FlowDataSeries and group objects, which must be zeroed first and are read back afterwards for
 * the two report tables.
 */
#nullable disable

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>
    /// Stateless holder of static methods; all running totals live on the model's flow series and
    /// boundary groups, not in this class.
    /// </summary>
    public class MassLoading
    {
        /// <summary>
        /// Computes Mass Loading based on the provided options and model data.
        /// </summary>
        /// <param name="model">EFDC model.</param>
        /// <param name="opt">Mass loading options.</param>
        /// <param name="bw">Background worker for reporting progress.</param>
        /// <param name="e">Background worker event arguments.</param>
        /// <returns>Mass loading report in HTML.</returns>
        public static string ComputeMassLoading(Model model, MassLoadingArgument opt, BackgroundWorker bw = null, DoWorkEventArgs e = null)
        {
            #region Initial parameter value
            // Times are in days from the run's base date, since the heading adds them with
            // AddDays. ClassId is one-based wherever it is checked below.
            Parameters parId = opt.ParId;
            int unitOpts = opt.UnitOpts;
            double beginTime = opt.Time1;
            double endTime = opt.Time2;
            int clsId = opt.ClassId;
            EFDCChart chart = opt.Chart;
            #endregion


            // Convert m³ to 10^6 m³.  Other Parameters change units.
            double conv = 1.0; // convert m³ to 10^6 m³ .
            // Clears the shared escape flag before the boundary loop, so a cancel left over from
            // an earlier run does not stop this one at once.
            Utilities.isEscape = false;
            string msgCancel = "Computing Mass Loading has been cancelled";

            // The whole report builds up in this writer and is returned as one string. Cancelling
            // returns the short message instead of the partial HTML.
            StringWriter sw = new StringWriter();

            // Write the Report Header
            Report.WriteReportHeader(sw, "Flow Boundaries Mass Loading", true);

            // Write A Table Containing The Description
            sw.WriteLine("<table>");
            Report.WriteTableRow(sw, "Run ID", model.RunID, true);
            Report.WriteTableRow(sw, "Model", model.Title, true);
            Report.WriteTableRow(sw, "Working Folder", model.WorkPath, false);
            sw.WriteLine("</table>");
            sw.WriteLine("<hr/>");

            // The heading turns the day offsets into dates. For example, a base date of midnight
            // with beginTime 1.5 prints noon of the following day.
            DateTime epochDate = model.JsonInputData.RunControl.Timing.BaseDate;
            sw.WriteLine("<h2>Time from {0:yyyy-MM-dd HH:mm:ss} to {1:yyyy-MM-dd HH:mm:ss}</h2>",
                epochDate.AddDays(beginTime), epochDate.AddDays(endTime));
            // Options 0 to 2 pick a bracketed mass label. Any other value keeps the unbracketed
            // default. Volume and heat replace the label below.
            string unit = "metric tonnes";
            switch (unitOpts)
            {
                case 0:
                    unit = "(metric tonnes)";
                    break;
                case 1:
                    unit = "(kilograms)";
                    break;
                case 2:
                    unit = "(grams)";
                    break;
            }

            // The description is used later in the left chart axis title, joined directly to the
            // unit label.
            string parName = EnumHelper.GetDescription(parId);

            // This switch only writes the section heading and sets unit text. Parameters not
            // listed here get no heading, but their loading is still computed.
            switch ((int)parId)
            {
                //is selected the water in boundaries
                case 707: // Volume
                    sw.WriteLine("<h2>Water Volume (10⁶m³)</h2>");
                    unit = "(10⁶m³)";
                    conv = 1.0 / 1.0E6;
                    break;
                //is selected the salinity in boundaries
                case 1001: // Salinity 
                    sw.WriteLine("<h2>Salt {0}</h2>", unit);
                    conv = 1.0 / 1.0E6;
                    break;
                //is selected the heat in boundaries
                case 1002: // Temperature 
                    sw.WriteLine("<h2>Heat (°C×m³)</h2>");
                    unit = "(°C×m³)";
                    conv = 1;
                    break;
                //is selected the tracer in boundaries
                case 1003: // Tracer
                    // The class must lie in 1..ClassCount. Otherwise only an "invalid" heading is
                    // written and the loop below still runs for this parameter.
                    if (clsId > 0 && clsId <= model.TracerModule.ClassCount)
                    {
                        TracerClass cp = model.TracerModule.Classes[clsId - 1];
                        sw.WriteLine("<h2>Custom Tracer: {0} {1}</h2>", cp.Name, unit);
                        conv = 1.0 / 1.0E6;
                    }
                    else
                    {
                        sw.WriteLine("<h2>Invalid Tracer class</h2>");
                    }
                    break;
                //is selected the Total Sediments Fluxes in boundaries
                case 1005: // Sed Total
                    sw.WriteLine("<h2>Total Sediments {0}</h2>", unit);
                    conv = 1.0 / 1.0E6;
                    break;
                //is selected the Cohesive Sediments Fluxes in boundaries
                case 1006: // Sed Cohesive
                    sw.WriteLine("<h2>Cohesive Sediments {0}</h2>", unit);
                    conv = 1.0 / 1.0E6;
                    break;
                //is selected the non-Cohesive Sediments Fluxes in boundaries
                case 1007: // Sed Non-cohesiv
                    sw.WriteLine("<h2>Non-cohesive Sediments {0}</h2>", unit);
                    conv = 1.0 / 1.0E6;
                    break;
                //is selected the toxins
                case 1009: // Toxic
                    // The same one-based range check against the chemical-fate class count as for
                    // tracers.
                    if (clsId > 0 && clsId <= model.ChemFate.ClassCount)
                    {
                        int n = clsId - 1;
                        ChemFateClass cc = model.ChemFate.Classes[n];
                        sw.WriteLine("<h2>Toxic: {0} {1}</h2>", cc.Name, unit);
                        conv = 1.0 / 1.0E9;
                    }
                    else
                    {
                        sw.WriteLine("<h2>Invalid Toxic class</h2>");
                    }
                    break;
                //is selected one of the general Eutrophication values 
                case 1700: // Eutrophication
                case 1704: // 1. CBODS
                case 1705: // 2. CBODF
                case 1706: // 3. CBODP
                case 1707: // 4. ROON
                case 1708: // 5. RPON
                case 1709: // 6. LPON
                case 1710: // 7. SLPON
                case 1711: // 8. PO4ar
                case 1712: // 9. NH4AR
                case 1713: //10. NO2AR
                case 1714: //11. NO3AR
                case 1715: //12. RPOPAR
                case 1716: //13. LPOP AR
                case 1717: //14. SLPOPAR
                case 1718: //15. CBODSAR
                case 1719: //16. CBODFAR
                case 1720: //17. CBODP AR
                case 1724: //19. POPAR
                case 1725: //20. PONAR
                case 1726: //21. DSAR
                    var ec = model.WQModule?.Classes[0];
                    string parName2 = EnumHelper.GetDescription(parId);
                    sw.WriteLine("<h2>Eutrophication: {0} {1}</h2>", parName2, unit);
                    conv = 1.0 / 1.0E6;
                    break;
            }
            // The factor that is actually applied to every printed number comes from
            // GetConversion, using both the parameter and the unit option.
            conv = GetConversion(parId, unitOpts);

            // Grand total over all groups, in raw integrated units before conv is applied.
            double totalLoading = 0.0;

            float factor = 0;
            float botC = 0.0f;
            float topC = 0.0f;

            // klz and KL are passed to Integrate as its KL and KC layer arguments: layer 1 and the
            // grid's layer count KC.
            int klz = 1;
            int KL = model.Grid.KC;
            int loadClassId = 0;
            int ptsrc = 0;

            // Factor, Volume and Inflow build up across cells during the loop. They are zeroed
            // here so that a second report does not add to the first one's numbers.
            foreach (FlowDataSeries flowDataSeries in model.QSER)
            {
                flowDataSeries.Factor = 0;
                flowDataSeries.Volume = 0;
                flowDataSeries.Inflow = 0;
            }

            // Only the two axis titles are set on the chart here. The right axis is labelled as a
            // per-day rate of the chosen unit.
            if (chart != null)
            {
                chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, parName + unit, null);
                chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, $"Mass Loading Rate ({unit}/day)", null);
            }

            // ptsrc counts groups processed, which drives the progress percentage and nothing
            // else.
            foreach (var item in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                PointSourceBcGroup cw = item as PointSourceBcGroup;
                // The percentage uses integer division. For example, the 3rd of 8 groups (ptsrc 2)
                // reports 25%. A false return from ReportProgress ends the report with the cancel
                // message.
                if (!Utilities.ReportProgress($"Flow Boundary '{cw.Options.Name}' " + "at {0}%...", 100 * ptsrc / model.BoundaryConditionRepository.BcGroupPointSource.Count, bw, e))
                {
                    return msgCancel;
                }
                // This second check lets a keyboard escape or the shared flag stop the run between
                // groups.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    return msgCancel;
                }

                // The sum over this group's cells, stored later on the group's Volume for the
                // group table.
                double groupLoading = 0.0;
                foreach (var cell in cw.Cells) //loop of the condition cell
                {
                    // This maps each constituent kind to a one-based index into that kind's series
                    // list. The indexer throws if a key is absent.
                    Dictionary<SeriesKey, int> map = cell.Group.Options.SeriesIndices;
                    float flowFrac = cell.Options.FlowFraction;
                    double totLoading = 0.0;
                    // FlowSeriesId 0 means a constant inflow. Values 1..QSER.Count pick a flow
                    // series. Any other id adds nothing and does not touch any series totals.
                    if (cell.Options.FlowSeriesId == 0)
                    {
                        // The cell's share of the group's constant rate. For example, a fraction
                        // of 0.25 on 8 gives 2.
                        float qt = flowFrac * cell.Options.ConstantFlowRate;
                        TimeConstantConcentrations tc = cw.Options.ConstantConcentration;

                        float ct = 0;
                        switch ((int)parId)
                        {
                            case 707:
                                ct = 1.0f;
                                break;
                            case 1001: // Salinity
                                ct = tc.Salinity;
                                break;
                            case 1002: // Temperature
                                ct = tc.Temperature;
                                break;
                            case 1003: // Tracer
                                // The class index and the presence of the tracer array are both
                                // checked. Failing either leaves ct at 0, so the cell adds no
                                // load.
                                if (clsId > 0 && clsId <= model.TracerModule.ClassCount && tc.Tracers != null)
                                {
                                    ct = tc.Tracers[clsId - 1];
                                }
                                break;
                            // Sums the first NSED cohesive and NSND non-cohesive constant
                            // concentrations. A null array just adds nothing.
                            case 1005://Total =(cohesive+noncohesive)
                                ct = 0.0f;
                                if (tc.CohesiveSediment != null)
                                {
                                    for (int i = 0; i < model.NSED; i++)
                                    {
                                        ct += tc.CohesiveSediment[i];
                                    }
                                }
                                if (tc.NonCohesiveSediment != null)
                                {
                                    for (int i = 0; i < model.NSND; i++)
                                    {
                                        ct += tc.NonCohesiveSediment[i];
                                    }
                                }
                                break;
                            case 1006: // Cohesive
                                if (clsId > 0 && clsId <= model.NSED && tc.CohesiveSediment != null)
                                {
                                    ct = tc.CohesiveSediment[clsId - 1];
                                }
                                break;
                            case 1007: // Non-cohesive
                                if (clsId > 0 && clsId <= model.NSND && tc.NonCohesiveSediment != null)
                                {
                                    ct = tc.NonCohesiveSediment[clsId - 1];
                                }
                                break;
                            case 1009: // Toxic
                                if (clsId > 0 && clsId <= model.ChemFate.ClassCount && tc.Chemfate != null)
                                {
                                    ct = tc.Chemfate[clsId - 1];
                                }
                                break;
                            //is selected one of the general Eutrophication values 
                            case 1704:
                            case 1705:
                            case 1706:
                            case 1707:
                            case 1708:
                            case 1709:
                            case 1710:
                            case 1711:
                            case 1712:
                            case 1713:
                            case 1714:
                            case 1715:
                            case 1716:
                            case 1717:
                            case 1718:
                            case 1719:
                            case 1720:
                            case 1721:
                                // Offsets from 1704 give zero-based positions in the constant
                                // eutrophication array. For example, 1711 reads index 7.
                                loadClassId = (int)(parId) - 1704;
                                if (tc.Eutrophication != null)
                                {
                                    ct = tc.Eutrophication[loadClassId];
                                }
                                break;
                            //is selected the CBODT
                            case 1724://TOC(All)    =CBODS(0) + CBODF(1) + CBODP(2)
                                // Adds indices 0, 1 and 2 of the eutrophication array. loadClassId
                                // is set but not read in this branch.
                                loadClassId = (int)(parId) - 1704;
                                ct = 0.0f;
                                if (tc.Eutrophication != null)
                                {
                                    for (int i = 0; i < 3; i++)
                                    {
                                        ct += tc.Eutrophication[i];
                                    }
                                }
                                break;
                            //is selected the DONT
                            case 1725:
                                // Adds eutrophication indices 8 through 12.
                                loadClassId = (int)(parId) - 1704;
                                if (tc.Eutrophication != null)
                                {
                                    for (int i = 8; i < 13; i++)
                                    {
                                        ct += tc.Eutrophication[i];
                                    }
                                }
                                break;
                            //is selected the DOP Total
                            case 1726:
                                // Adds eutrophication indices 4 through 7.
                                loadClassId = (int)(parId) - 1704;
                                if (tc.Eutrophication != null)
                                {
                                    for (int i = 4; i < 8; i++)
                                    {
                                        ct += tc.Eutrophication[i];
                                    }
                                }
                                break;
                        }

                        botC = ct;
                        factor = qt;
                        // Constant flow times constant concentration over the span, where 86400
                        // turns days into seconds. For example, qt 2 and ct 10 over 0.5 days gives
                        // 86400 × 0.5 × 2 × 10 = 864000.
                        totLoading = 86400.0 * (endTime - beginTime) * (factor * botC);
                    }
                    else if (cell.Options.FlowSeriesId > 0 && cell.Options.FlowSeriesId <= model.QSER.Count)
                    {
                        // Series ids are one-based, so id 1 is QSER[0].
                        FlowDataSeries qser = model.QSER[cell.Options.FlowSeriesId - 1];
                        // Looks up the boundary cell by its column and row. The cell ID is
                        // one-based when it indexes DZCK below.
                        var cello = model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx);
                        // Collects one DZCK value for each of the KL layers of this cell, for
                        // Interpolate to use.
                        float[] DZCK = new float[KL];
                        for (int k = 0; k < KL; k++)
                        {
                            DZCK[k] = model.Grid.DZCK(cello.ID - 1, k);
                        }

                        switch ((int)parId)
                        {
                            case 707:
                                botC = 1.0f;
                                // For volume, no constituent list is passed (data null) and isFlow
                                // is true, so Integrate uses only the flow series times.
                                totLoading = Integrate<DataSeries>(model, qser, null, 0, 0, beginTime, endTime, flowFrac, botC, botC, klz, KL, true, 86400.0, DZCK, (int)cw.Type);
                                break;
                            case 1001: // Salinity
                                // Each constituent call passes its series list, the one-based
                                // series index taken from the map, and the class id, leaving the
                                // per-time values to MassBalance.Interpolate.
                                totLoading = Integrate(model, qser, model.SSER, map[SeriesKey.Salinity], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1002: // Temperature
                                totLoading = Integrate(model, qser, model.TSER, map[SeriesKey.Temperature], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1003: // Tracer
                                totLoading = Integrate(model, qser, model.TracerModule.DataSeries, map[SeriesKey.Tracer], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1005: // Sed Total
                                // Total sediment integrates every cohesive and non-cohesive class
                                // separately, with class ids 1..NSED and 1..NSND, and adds them.
                                totLoading = 0;
                                for (int i = 0; i < model.NSED; i++)
                                {
                                    totLoading += Integrate(model, qser, model.SDSER, map[SeriesKey.Cohesive], i + 1, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                }
                                for (int i = 0; i < model.NSND; i++)
                                {
                                    totLoading += Integrate(model, qser, model.SNSER, map[SeriesKey.NonCohesive], i + 1, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                }
                                break;
                            case 1006: // Cohesive
                                totLoading = Integrate(model, qser, model.SDSER, map[SeriesKey.Cohesive], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1007: // Non-cohesive
                                totLoading = Integrate(model, qser, model.SNSER, map[SeriesKey.NonCohesive], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1009: // Toxic
                                totLoading = Integrate(model, qser, model.TXSER, map[SeriesKey.Toxic], clsId, beginTime, endTime, flowFrac, topC, topC, klz, KL, false, 86400d, DZCK, (int)cw.Type);
                                break;
                            case 1700: // EUTRO
                            case 1704:
                            case 1705:
                            case 1706:
                            case 1707:
                            case 1708:
                            case 1709:
                            case 1710:
                            case 1711:
                            case 1712:
                            case 1713:
                            case 1714:
                            case 1715:
                            case 1716:
                            case 1717:
                            case 1718:
                            case 1719:
                            case 1720:
                            case 1721:
                            case 1724:
                            case 1725:
                            case 1726:
                                // Without water quality switched on and a module present,
                                // totLoading stays 0 for this cell.
                                if (model.IsWaterQualityOn && model.WQModule != null)
                                {
                                    // Unlike the constant-flow branch, the full parameter value
                                    // (for example 1711) is passed as the class id, not an offset
                                    // from 1704.
                                    loadClassId = (int)(parId);
                                    totLoading = Integrate(model, qser, model.WQModule.CWQSR, map[SeriesKey.Eutrophication], loadClassId, beginTime, endTime, flowFrac,
                                        topC, topC, klz, KL, false, 86400, DZCK, (int)cw.Type);
                                }
                                break;
                        }

                        //accumulates the inflow values
                        qser.Factor += flowFrac;
                        // The flow series keeps the sum of fractions and the loading of every cell
                        // that uses it. The series table prints these totals.
                        qser.Inflow += (float)totLoading;
                    }

                    // Constant-flow cells add to the group total but not to any flow series, so
                    // the series table leaves them out.
                    groupLoading += totLoading;
                }

                ((BoundaryGroupBase)cw).Volume = (float)groupLoading;
                // The group's Volume field now holds this group's loading, narrowed to float, and
                // the group table reads it back.
                totalLoading += groupLoading;
                ptsrc++;
            }

            sw.WriteLine("<hr>");

            sw.WriteLine("<h2>Flow Boundary Data Series</h2>");

            int cnt = 0;
            // One row per flow series, in list order, numbered from 1.
            sw.WriteLine("<table>\r\n<tr><th>#</th><th>Data Series</th><th>Loading Factor</th><th>Loading Input</th></tr>");
            foreach (FlowDataSeries qs in model.QSER)
            {
                // The loading factor is the summed flow fractions. Inflow is scaled by conv into
                // report units.
                sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F3}</td><td>{3:F6}</td></tr>",
                    ++cnt, qs.Name, qs.Factor, conv * qs.Inflow);
            }
            sw.WriteLine("</table>");

            sw.WriteLine("<hr>");

            sw.WriteLine("<h2>Flow Boundary Group Loading</h2>");

            cnt = 0;
            sw.WriteLine("<table>\r\n<tr><th>#</th><th>Boundary Group</th><th>Loading Input</th></tr>");
            // This second pass over the groups reads the Volume written in the loop above, so it
            // must come after that loop.
            foreach (var item in model.BoundaryConditionRepository.BcGroupPointSource)
            {
                PointSourceBcGroup cw = item as PointSourceBcGroup;
                sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F6}</td></tr>",
                    ++cnt, cw.Options.Name, conv * ((BoundaryGroupBase)cw).Volume);
            }
            // The total is taken from the double-precision sum, not from the float values on the
            // groups, so it can differ slightly from the sum of the shown rows.
            sw.WriteLine("<tr><td colspan=\"2\"><b>{0}</b></td><td><b>{1:F6}</b></td></tr>",
                "Total", conv * totalLoading);
            sw.WriteLine("</table>");

            Report.WriteReportFooter(sw);
            return sw.ToString();
        }

        /// <summary>
        /// Returns the factor that turns integrated loading into report units. Volume gives 10⁶ m³;
        /// for example, 2.5E6 m³ becomes 2.5. Toxic is fixed at 1E-9 whatever the unit option.
        /// Salinity starts from 0.001 and temperature from 1. All other listed parameters start
        /// from 1E-6. Unit options 1 and 2 then multiply all but temperature by 1E3 or 1E6, so a tracer with option 1
        /// gets 1E-3.
        /// </summary>
        private static double GetConversion(Parameters parId, int unitOpts)
        {
            // Convert m³ to 10^6 m³. Other parameters change units.
            double conv = 1.0E-6;
            // This starting value of 1E-6 is kept, with no unit scaling, for any parameter not
            // named in this switch.
            switch ((int)parId)
            {
                case 707: // Volume
                    conv = 1.0E-6;
                    break;
                case 1001: // Salinity 
                case 1002: // Temperature 
                    // Salinity starts from 0.001 and temperature from 1. The inner switch then
                    // scales only salinity. For example, salinity with option 2 gives 0.001 × 1E6
                    // = 1000.
                    conv = (int)parId == 1001 ? 0.001 : 1.00;
                    // Temperature always takes case 0, so its unit option has no effect.
                    switch ((int)parId == 1001 ? unitOpts : 0)
                    {
                        case 0:
                            conv *= 1.0;
                            break;
                        case 1:
                            conv *= 1E+3;
                            break;
                        case 2:
                            conv *= 1E+6;
                            break;
                    }
                    break;
                case 1009: // Toxic
                    conv = 1.0E-9;
                    break;
                case 1003: // Tracer
                case 1005: // Sed Total
                case 1006: // Cohesive
                case 1007: // Non-cohesive
                case 1700: // EUTRO
                case 1704:
                case 1705:
                case 1706:
                case 1707:
                case 1708:
                case 1709:
                case 1710:
                case 1711:
                case 1712:
                case 1713:
                case 1714:
                case 1715:
                case 1716:
                case 1717:
                case 1718:
                case 1719:
                case 1720:
                case 1721:
                case 1724:
                case 1725:
                case 1726:
                    // The starting 1E-6 is scaled for kilograms or grams. For example, option 2
                    // gives 1E-6 × 1E6 = 1. Options other than 0 to 2 leave 1E-6.
                    switch (unitOpts)
                    {
                        case 0:
                            conv *= 1.0;
                            break;
                        case 1:
                            conv *= 1E+3;
                            break;
                        case 2:
                            conv *= 1E+6;
                            break;
                    }
                    break;
            }
            return conv;
        }

        /// <summary>
        /// Computes the Total Loading for a particular Dataseries Column at the Reach and Boundary represented by the Dataseries
        /// </summary>
        /// <param name="model">the EFDC Model</param>
        /// <param name="qser">The flow data series</param>
        /// <param name="data">the WC, Tracer, Alg, etc Data Series list. Must be set to NULL for Flow Data</param>
        /// <param name="idx">index into the data series list</param>
        /// <param name="clsId">class id used for the column in the Data Series</param>
        /// <param name="time1">time 1</param>
        /// <param name="time2">time 2</param>
        /// <param name="factor">the flow factor, i.e., the fraction of the flow series applied to the cell</param>
        /// <param name="botC">bottom concentration</param>
        /// <param name="topC">top concentration</param>
        /// <param name="KL">bottom water layer</param>
        /// <param name="KC">top water layer</param>
        /// <param name="isFlow">true if flow data, not 1/day</param>
        /// <param name="conv">conversion value applied to the integrated sum</param>
        /// <returns></returns>
        public static double Integrate<T>(Model model, FlowDataSeries qser, List<T> data, int idx, int clsId,
            double time1, double time2, float factor, float botC, float topC, int KL, int KC, bool isFlow = false, double conv = 86400, float[] DZCK = null, int bcType = 0
            ) where T : DataSeries
        {
            // len stays 0 if the constituent series has no Times. The loop then never runs and the
            // result is 0.
            int len = 0;
            float[] yValues = null;
            // Both span ends are put in the time list so the sum covers exactly [time1, time2],
            // even when no sample falls on them.
            double[] xValues = new double[] { time1, time2 };
            // Union drops duplicate times. For example, {1,3} merged with {0,1,2} gives {1,3,0,2},
            // which is then sorted.
            xValues = xValues.Union(qser.Times).ToArray();
            // A one-based idx within the list selects a constituent series. A null list or an
            // index out of range falls back to the flow-only path in the else branch.
            if (data != null && idx > 0 && idx <= data.Count)
            {
                T ser = data[idx - 1];
                if (ser.Times != null)
                {
                    // The constituent's own times are merged too, so that changes in either series
                    // are sampled before sorting.
                    xValues = xValues.Union(ser.Times).ToArray(); // Sort by Time
                    Array.Sort(xValues);
                    len = xValues.Length;
                    yValues = new float[len];
                    MassBalance.Interpolate(qser, ser, clsId, xValues, ref yValues, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType);
                }
            }
            else
            {
                // Flow-only path: only the flow times and span ends are sorted, and Interpolate
                // gets no constituent series.
                Array.Sort(xValues);
                len = xValues.Length;
                yValues = new float[len];
                MassBalance.Interpolate(qser, null, clsId, xValues, ref yValues, time1, time2, factor, botC, topC, KL, KC, isFlow, model, DZCK, bcType);
            }

            //// Trapezoidal Integration
            double sum = 0.0;
            // Starts at time1 with a previous value of 0. Since time1 is always in the list, the
            // first point in range adds a width of 0.
            double t = time1;
            float y = 0;
            for (int i = 0; i < len; i++)
            {
                // Points outside the span are skipped, so merged times before time1 or after time2
                // add nothing.
                if (xValues[i] >= time1 && xValues[i] <= time2)
                {
                    // Trapezoid area between the previous point and this one. For example, times
                    // 0, 1, 2 with values 2, 4, 6 give 0 + 3 + 5 = 8.
                    sum += (xValues[i] - t) * (yValues[i] + y) / 2.0;
                    t = xValues[i];
                    y = yValues[i];
                }
            }
            // With the default conv of 86400, the example sum of 8 becomes 691200, turning
            // day-based time into seconds.
            return conv * sum;
        }
    }

    /// <summary>
    /// Holds per-time state shared by statistics: cell areas, the current time, and a water depth
    /// array fetched once per time.
    /// </summary>
    public class ModelStatisticContext
    {
        public Model Model { get; }
        public double[] CellArea { get; }
        public double Time { get; private set; }
        public int TimeIndex { get; private set; }

        /// <summary>
        /// This is computed once on first read and cached. It counts cells with positive area that
        /// are not slivers. SetTime does not reset it.
        /// </summary>
        public int ActiveCellCount
        {
            get
            {
                // -1 marks "not yet computed", so a real count of 0 is still cached.
                if (m_activeCellCount < 0)
                {
                    m_activeCellCount = 0;
                    for (int i = 0; i < CellArea.Length; i++)
                    {
                        if (CellArea[i] > 0 && IsCounted(i))
                        {
                            m_activeCellCount++;
                        }
                    }
                }
                return m_activeCellCount;
            }
        }

        private float[] m_depth;
        private int m_activeCellCount = -1;

        public ModelStatisticContext(Model model, double[] cellArea)
        {
            Model = model;
            CellArea = cellArea;
        }

        /// <summary>
        /// Call this before GetWaterDepth or IsWet at each new time. Clearing m_depth makes the
        /// next read fetch depths for the new time.
        /// </summary>
        public void SetTime(double time, int timeIdx)
        {
            Time = time;
            TimeIndex = timeIdx;
            m_depth = null;
        }

        public float[] GetWaterDepth()
        {
            if (m_depth == null)
            {
                // The depth array is fetched once per time and reused for every cell queried until
                // SetTime is called again.
                m_depth = Model.Results.GetWaterDepth(Time, TimeIndex, null, false, false);
            }
            return m_depth;
        }

        public bool IsWet(int cellIdx)
        {
            var depth = GetWaterDepth();
            // A cell is wet only if depths exist, its depth is above Model.HOFF, and it is
            // counted. A null depth array makes every cell dry.
            return depth != null && depth[cellIdx] > Model.HOFF && IsCounted(cellIdx);
        }

        /// <summary>
        /// A cell is excluded only when it exists in the grid and is marked as a sliver.
        /// </summary>
        public bool IsCounted(int cellIdx)
        {
            var cells = Model?.Grid?.Cells;
            // A missing model, grid or cell list, or an index out of range, all count the cell.
            if (cells == null || cellIdx < 0 || cellIdx >= cells.Count) return true;
            var cell = cells[cellIdx];
            return cell == null || !cell.IsSliver;
        }
    }

    /// <summary>
    /// Carries inputs for a statistics run, namely the model, time span, chosen statistics and
    /// charts, plus CSV export settings.
    /// </summary>
    public class ModelStatisticsOption
    {
        public Model Model { get; set; }
        public double BeginTime { get; set; }
        public double EndTime { get; set; }
        public bool ShowPlot { get; set; }
        public IModelStatistic[] Statistics { get; set; }
        public EFDCChart[] Charts { get; set; }

        // CSV export fields
        public bool ExportCsv { get; set; }
        /// <summary>
        /// Output file for the optional CSV export. CsvError and CsvWritten are settable so the
        /// export's outcome can be stored here.
        /// </summary>
        public string CsvFileName { get; set; }
        public Exception CsvError { get; set; }
        public bool CsvWritten { get; set; }
    }
}
