/*
 * Builds boundary-condition charts for the model. GetBC_Series picks a builder by boundary type.
 * Each builder derives a plot window, adds a flow, stage or rating series, and then layers
 * constituent series on top through LoadPlt_CSeries, GetTS_TransportDataSeries, GetTS_Classes,
 * GetTS_Const and GetTSS. Windows start from the run length, NumberRefPeriods times RefTimePeriod
 * divided by 86400 (seconds per day). They are widened by the first and last times of the
 * referenced series and then checked by ModelTimeRange.CheckTimeModel. The View_ methods open a
 * frmPlotTS, fill its chart from input series or from OutputBC results opened and closed around
 * the reads, and show it. SetHarmonics aligns tide constituents with TideConstants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.Open;
using Sentry;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.ChemFate;
using static EVRALIX.Data.InputDataModels.Salinity;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC.Calculators;
using EVRALIX.EFDC.Parameter;
using BoundaryType = EVRALIX.EFDC.BoundaryConditions.BoundaryType;
using BoundaryCell = EVRALIX.EFDC.BoundaryConditions.BoundaryCell;

namespace EVRALIX.EE
{
    public partial class EE_Boundary
    {
        /// <summary>
        /// Adds the series for each enabled water-column constituent in a fixed order: salinity,
        /// temperature, tracer, contaminant, cohesive sediment, non-cohesive sediment. For each
        /// one, a 1-based index in SeriesIndices between 1 and the module's NumberOfTimeSeries
        /// selects a stored series. Any other index plots the group's constant concentration
        /// through GetTS_Const, with type codes 1, 2, 3, 5, 6 and 7. SeriesIndices must hold every
        /// key read here, because the dictionary indexer throws on a missing key.
        /// </summary>
        static void LoadPlt_CSeries(Model model, EFDCChart chart, DockStyle ydtype, BoundaryGroupBase group, EVRALIX.Data.InputDataModels.BoundaryConditions.TimeConstantConcentrations cons, Dictionary<SeriesKey, int> SeriesIndices, int iOpt, bool[] isLayers, bool isTSS, double T1 = -1.0, double T2 = -1.0)
        {
            // Run-control timing supplies the default window when the caller passes none.
            EVRALIX.Data.InputDataModels.RunControl.Timing m = model.JsonInputData.RunControl.Timing;
            // Chart position of the first sediment series, or -1 while none has been added; GetTSS
            // sums from this position to the end.
            int iSed = -1;
            double times = 0.0;
            // 0-based index into the selected series list; it is shared by every constituent block
            // below.
            int iSer = 0;

            // Per-layer series used for salinity and temperature, which go through
            // GetTS_TransportDataSeries.
            TransportDataSeries cser = null;
            // Per-class series used for tracer, contaminant and sediments, which go through
            // GetTS_Classes; it keeps its last assignment across blocks.
            ConcentrationDataSeries cser1 = null;
            // Both bounds at -1 means no window was given. The window ends up StartTime to
            // StartTime plus the run length in days. For example, 10 periods of 86400 s give
            // StartTime to StartTime + 10.
            if (T1 == -1.0 && T2 == -1.0)
            {
                times = m.NumberRefPeriods * m.RefTimePeriod / 86400.0;
                if (times < 0.1)
                {
                    T1 = m.StartTime;
                    T2 = m.StartTime + times;
                }
                else
                {
                    T1 = double.MaxValue;
                    T2 = double.MinValue;
                }

                T1 = m.StartTime;
                T2 = m.StartTime + times;
            }

            // Short alias used in every constituent test below.
            var SI = SeriesIndices;

            // Salinity needs both the switch and a loaded module, and it is drawn only when SSER
            // holds at least one series.
            if (model.IsSalinityOn && model.SaltModule != null)
            {
                if (model.SSER != null && model.SSER.Count > 0)
                {
                    // An index of 0, or one above the declared series count, falls through to the
                    // constant-concentration branch.
                    if (SI[SeriesKey.Salinity] > 0 &&
                        SI[SeriesKey.Salinity] <= model.SaltModule.ControlData.NumberOfTimeSeries)
                    {
                        // iSer is reassigned only when the group has cells. Otherwise it keeps
                        // whatever an earlier block set, which starts at 0.
                        if (group.CellCnt() > 0)
                            if (SI[SeriesKey.Salinity] > 0)
                                iSer = SI[SeriesKey.Salinity] - 1;
                        if (iSer < 0 && iSer >= model.SSER.Count)
                            iSer = 0;
                        // Picks the stored salinity series that the 1-based index names.
                        cser = model.SSER[iSer];
                        // Layer values are depth-averaged over the used layers, because the option
                        // argument is 1.
                        GetTS_TransportDataSeries(model, chart, ydtype, "Salinity", cser,
                            model.GetParameter(Parameters.SAL), 1, isLayers, T1, T2);
                    }
                    else
                        GetTS_Const(model, group, cons, chart, ydtype, "Salinity (ppt)",
                            model.GetParameter(Parameters.SAL),
                            1,
                            T1, T2);

                    // Only the first constituent drawn uses the caller's dock. Every later one is
                    // moved to the right axis, so flow or stage keeps the left axis to itself.
                    if (ydtype == DockStyle.Left)
                        ydtype = DockStyle.Right;
                }
            }

            // Temperature follows the same pattern as salinity, gated by the switch and a loaded
            // TempModule.
            if (model.IsTemperatureOn && model.TempModule != null)
            {
                if (model.TSER != null)
                {
                    if (SI[SeriesKey.Temperature] > 0 &&
                        SI[SeriesKey.Temperature] <= model.TempModule.ControlData.NumberOfTimeSeries)
                    {
                        if (group.CellCnt() > 0)
                            if (SI[SeriesKey.Temperature] > 0)
                                iSer = SI[SeriesKey.Temperature] - 1;
                        // Any index outside TSER is reset to the first series before indexing.
                        if (iSer >= model.TSER.Count || iSer < 0)
                            iSer = 0;
                        cser = model.TSER[iSer];
                        // Temperature layers are averaged the same way as salinity layers.
                        GetTS_TransportDataSeries(model, chart, ydtype, "Temperature", cser,
                            model.GetParameter(Parameters.TEM), 1, isLayers, T1, T2);
                    }
                    else
                        GetTS_Const(model, group, cons, chart, ydtype,
                            "Temperature (°C)", model.GetParameter(Parameters.TEM),
                            2,
                            T1, T2);

                    // Same dock switch as salinity; once moved to the right it stays there.
                    if (ydtype == DockStyle.Left)
                        ydtype = DockStyle.Right;
                }
            }

            // Tracers are plotted per class, so one chart series is added for each of ClassCount
            // classes.
            if (model.TracerModule != null && model.TracerModule.Enabled)
            {
                if (model.TracerModule.DataSeries != null)
                {
                    if (SI[SeriesKey.Tracer] > 0 &&
                        SI[SeriesKey.Tracer] <= model.TracerModule.ControlData.NumberOfTimeSeries)
                    {
                        if (group.CellCnt() > 0)
                            if (SI[SeriesKey.Tracer] > 0)
                                iSer = SI[SeriesKey.Tracer] - 1;
                        if (iSer < 0 && iSer >= model.TracerModule.DataSeries.Count - 1)
                            iSer = 0;

                        // Selects the tracer series; its Values are read as [class, time, layer]
                        // by GetTS_Classes.
                        cser1 = model.TracerModule.DataSeries[iSer];
                        // Passing false for isTSS keeps tracer class series visible even when a
                        // suspended-sediment total is requested.
                        GetTS_Classes(model, group, chart, ydtype, "Tracer", model.GetParameter(Parameters.TRAC),
                            model.TracerModule.ClassCount, cser1, false, 1, isLayers, T1, T2);
                    }
                    else
                        GetTS_Const(model, group, cons, chart, ydtype,
                            $"Tracer", model.GetParameter(Parameters.TRAC),
                            3,
                            T1, T2);

                    if (ydtype == DockStyle.Left)
                        ydtype = DockStyle.Right;
                }
            }

            // The contaminant block checks only the module switch and has no null check on the
            // module.
            if (model.ChemFate.Enabled)
            {
                if (SI[SeriesKey.Toxic] > 0 &&
                    SI[SeriesKey.Toxic] <= model.ChemFate.ControlData.NumberOfTimeSeries)
                {
                    if (group.CellCnt() > 0)
                        if (SI[SeriesKey.Toxic] > 0)
                            iSer = SI[SeriesKey.Toxic] - 1;
                    if (iSer < 0 && iSer >= model.TXSER.Count)
                        iSer = 0;

                    // The guard keeps an index past TXSER from throwing. GetTS_Classes draws
                    // nothing when it receives null.
                    if (iSer < model.TXSER.Count)
                        cser1 = model.TXSER[iSer];

                    // One series is added per contaminant class; they stay visible because isTSS
                    // is passed as false.
                    GetTS_Classes(model, group, chart, ydtype, "Contaminant", model.GetParameter(Parameters.Toxic),
                        model.ChemFate.ClassCount, cser1, false, 1, isLayers, T1, T2);
                }
                else
                    GetTS_Const(model, group, cons, chart, ydtype,
                        $"Contaminant", model.GetParameter(Parameters.Toxic),
                        5,
                        T1, T2);

                if (ydtype == DockStyle.Left)
                    ydtype = DockStyle.Right;
            }

            // Cohesive sediment needs the switch and at least one SDSER entry. The first sediment
            // series will land at the current series count, which is recorded as iSed.
            if (model.IsSedimentOn && model.SDSER.Count > 0)
            {
                // Cohesives
                iSed = chart.Series.Count;
                // The series-count limit comes from the cohesive part of the sediment control
                // data.
                if (SI[SeriesKey.Cohesive] > 0 &&
                    SI[SeriesKey.Cohesive] <= model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries)
                {
                    if (group.CellCnt() > 0)
                        if (SI[SeriesKey.Cohesive] > 0)
                            iSer = SI[SeriesKey.Cohesive] - 1;
                    if (iSer < 0 && iSer >= model.SDSER.Count)
                        iSer = 0;

                    if (iSer < model.SDSER.Count)
                        cser1 = model.SDSER[iSer];

                    // Cohesive class series are hidden when isTSS is set, so that only the GetTSS
                    // total shows.
                    GetTS_Classes(model, group, chart, ydtype, "Cohesives",
                        model.GetParameter(Parameters.SED), model.NSED, cser1, isTSS, 1,
                        isLayers, T1, T2);
                }
                else
                    GetTS_Const(model, group, cons, chart, ydtype, "Solids", model.GetParameter(Parameters.SED),
                        6,
                        T1, T2, isTSS);

                if (ydtype == DockStyle.Left)
                    ydtype = DockStyle.Right;
            }

            // Non-Cohesives
            if (model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                // When no cohesive series was added, the sediment block starts at the non-cohesive
                // series.
                if (iSed == -1)
                    iSed = chart.Series.Count;
                // Non-cohesive series are chosen from SNSER using the NonCohesive key and the
                // non-cohesive series count.
                if (SI[SeriesKey.NonCohesive] > 0 &&
                    SI[SeriesKey.NonCohesive] <=
                    model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries)
                {
                    if (group.CellCnt() > 0)
                        if (SI[SeriesKey.NonCohesive] > 0)
                            iSer = SI[SeriesKey.NonCohesive] - 1;
                    if (iSer < 0 && iSer >= model.SNSER.Count)
                        iSer = 0;


                    // Same index guard as for SDSER; cser1 is replaced only when the index is
                    // inside SNSER.
                    if (iSer < model.SNSER.Count)
                        cser1 = model.SNSER[iSer];

                    // One series per non-cohesive class (NSND of them), hidden under isTSS.
                    GetTS_Classes(model, group, chart, ydtype, "Non-Cohesives", model.GetParameter(Parameters.NonCohesive),
                        model.NSND, cser1, isTSS, 1,
                        isLayers, T1, T2);
                }
                else
                    GetTS_Const(model, group, cons, chart, ydtype, "Solids", model.GetParameter(Parameters.NonCohesive),
                        7,
                        T1, T2, isTSS);

                if (ydtype == DockStyle.Left)
                    ydtype = DockStyle.Right;
            }

            // The total is built only when requested and when sediment series start after position
            // 0. GetTSS then sums every series from iSed to the end of the chart.
            if (isTSS && iSed > 0)
                GetTSS(model, chart, "Total Suspended Sediments", iSed, T1, T2);
        }

        /// <summary>
        /// Widens T1..T2 to cover the first and last times of each constituent series that the
        /// group selects. If T1 and T2 are both 0 on entry, the window is rebuilt from the series
        /// alone. A selected index that names no series adds a fallback window from StartTime to
        /// StartTime plus at least 0.1 day.
        /// </summary>
        static void GetTimeRange_CSeries(Model model, Dictionary<SeriesKey, int> ICSER, ref double T1, ref double T2)
        {
            var timing = model.JsonInputData.RunControl.Timing;
            // Run length in days: NumberRefPeriods times RefTimePeriod, divided by 86400.
            var numRaw = timing.NumberRefPeriods * timing.RefTimePeriod / 86400.0;
            var startTime = timing.StartTime;
            var fallbackStart = startTime;
            // The fallback end is at least 0.1 day past the start. For example, a run of 0.02 day
            // gives StartTime + 0.1, and a run of 5 days gives StartTime + 5.
            var fallbackEnd = startTime + (numRaw < 0.1 ? 0.1 : numRaw);

            // Setting the bounds to MaxValue/MinValue makes the first Math.Min/Math.Max below
            // replace them outright.
            if (T1 == 0 && T2 == 0)
            {
                T1 = double.MaxValue;
                T2 = double.MinValue;
            }

            // Local helper that reads the fallback bounds and ICSER from the enclosing method. It
            // updates the window through its ref parameters, because a local function cannot
            // capture the outer ref parameters.
            void ProcessSeries<T>(
                bool isEnabled,
                SeriesKey key,
                int maxSeries,
                List<T> seriesList,
                Func<T, double[]> getTimes,
                ref double t1,
                ref double t2)
            {
                // Skips a disabled module, an empty series list or a missing key; none of these
                // changes the window.
                if (!isEnabled || (seriesList != null && !seriesList.Any()) || !ICSER.ContainsKey(key))
                    return;

                // Stored indices are 1-based, so 0 becomes -1 and takes the fallback branch.
                var idx = ICSER[key] - 1;
                // The index must fit both the declared series count and the list length. For
                // example, an index of 3 with only 2 loaded series falls back to the run window.
                if (idx >= 0 && idx < maxSeries && idx < seriesList.Count)
                {
                    var times = getTimes(seriesList[idx]);
                    if (times != null && times.Length > 0)
                    {
                        // Only the first and last entries are read, which bound the series when
                        // its times are in ascending order.
                        t1 = Math.Min(t1, times[0]);
                        t2 = Math.Max(t2, times[times.Length - 1]);
                    }
                }
                else
                {
                    // An out-of-range or zero index still pulls the window out to cover the run.
                    t1 = Math.Min(t1, fallbackStart);
                    t2 = Math.Max(t2, fallbackEnd);
                }
            }

            // Module properties use ?. so that an unloaded module gives a limit of 0, which sends
            // any index to the fallback.
            ProcessSeries(model.IsSalinityOn, SeriesKey.Salinity,
                model.SaltModule?.ControlData.NumberOfTimeSeries ?? 0,
                model.SSER,
                s => s.Times, ref T1, ref T2);

            ProcessSeries(model.IsTemperatureOn, SeriesKey.Temperature,
                model.TempModule?.ControlData.NumberOfTimeSeries ?? 0,
                model.TSER,
                s => s.Times, ref T1, ref T2);

            // ChemFate is reached without a null check, unlike salinity and temperature.
            ProcessSeries(model.ChemFate.Enabled, SeriesKey.Toxic,
                model.ChemFate.ControlData.NumberOfTimeSeries,
                model.TXSER,
                s => s.Times, ref T1, ref T2);

            ProcessSeries(model.IsSedimentOn, SeriesKey.Cohesive,
                model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries,
                model.SDSER,
                s => s.Times, ref T1, ref T2);

            ProcessSeries(model.SedimentModule.SedOrg.NonCohesives.Enabled, SeriesKey.NonCohesive,
                model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries,
                model.SNSER,
                s => s.Times, ref T1, ref T2);

            // Tracers are handled last and only when the module and its DataSeries both exist.
            if (model.TracerModule?.Enabled == true && model.TracerModule.DataSeries != null)
            {
                ProcessSeries(true, SeriesKey.Tracer,
                    model.TracerModule.ControlData.NumberOfTimeSeries,
                    model.TracerModule.DataSeries,
                    s => s.Times, ref T1, ref T2);
            }
        }

        /// <summary>
        /// Draws a flat constant-concentration line from T1 to T2 for one constituent. The value
        /// comes from group.LoadPlt_Const with the constituent type code. For boundary types
        /// outside the listed five, the series is still added with its title but holds no points.
        /// </summary>
        static void GetTS_Const(Model model, BoundaryGroupBase group, EVRALIX.Data.InputDataModels.BoundaryConditions.TimeConstantConcentrations cons, EFDCChart chart, DockStyle ydtype, string title, Parameter par,
            int type, double T1, double T2, bool isTSS = false)
        {
            var cser = new EFDCSeries(chart);

            cser.YDockType = ydtype;
            // Time axis in days, with day units for both of its unit choices.
            cser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new UnitTimeDay(),
                new UnitTimeDay()
            );
            // The y axis takes its name and units from the constituent parameter, so par must not
            // be null.
            cser.YAxis = new ChartAxis(chart, ydtype, true, par.Name, par.Units);
            cser.YQuantity = par;

            // Only point sources, return flows, withdrawals, jet plumes and open boundaries carry
            // constant concentrations here.
            if (group.Type == BoundaryType.POINT_SOURCE || group.Type == BoundaryType.RETURN ||
                group.Type == BoundaryType.WITHDRAWAL ||
                group.Type == BoundaryType.JET_PLUME || group.Type == BoundaryType.OPEN_BOUNDARY)
            {
                var cVal = group.LoadPlt_Const(model, type);
                // Two points at the window ends are enough to draw a horizontal line.
                cser.Add(T1, cVal);
                cser.Add(T2, cVal);
            }

            cser.Title = title;
            // With isTSS set, the line is added but hidden, leaving only the total visible.
            cser.Visible = !isTSS;
            chart.Add(cser);
        }

        /// <summary>
        /// Adds one series per class of a per-class concentration series whose Values are indexed
        /// [class, time, layer]. With iOpt 1 each point is the plain mean of the used layers that
        /// are not -999. For example, layers 2, 4 and -999, all used, give (2+4)/2 = 3. Any other
        /// iOpt takes the first used layer from index 0 upward. Nothing is drawn when cser is null.
        /// </summary>
        static void GetTS_Classes(Model model, BoundaryGroupBase group, EFDCChart chart, DockStyle ydtype, string title, Parameter par,
            int clscnt, ConcentrationDataSeries cser, bool isTSS, int iOpt, bool[] isLayers, double T1,
            double T2)
        {
            if (cser == null)
                return;
            double y = 0;
            double zval;
            int iLayer;
            // Layer count of the grid; isLayers must have at least this many entries.
            int kc = model.Grid.KC;
            // Each class gets its own series, axes and title.
            for (int i = 0; i < clscnt; i++)
            {
                var tser = new EFDCSeries(chart);

                tser.YDockType = ydtype;
                tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                    new UnitTimeDay());
                // The axis name falls back to the title when par is null, but the units are still
                // read from par.
                tser.YAxis = new ChartAxis(chart, ydtype, true, par != null ? par.Name : title,
                    par.Units);
                tser.YQuantity = par;

                // Each time row is kept only when TransportDataSeries.TimeValidInRange accepts it
                // for the T1..T2 window.
                for (int j = 0; j < cser.Times.Length; j++)
                {
                    if (TransportDataSeries.TimeValidInRange(cser.Times, j, cser.Times.Length, T1, T2))
                    {
                        if (iOpt == 1)
                        {
                            y = 0.0;
                            iLayer = 0;
                            for (int k = 0; k < kc; k++)
                            {
                                // Layer k of class i at time row j.
                                zval = cser.Values[i, j, k];
                                // -999 entries and unused layers are both left out of the sum and
                                // of the count.
                                if (zval != (float)-999 && isLayers[k])
                                {
                                    y += zval;
                                    iLayer++;
                                }
                            }

                            // When no layer qualifies, the point is plotted as 0 rather than
                            // dividing by zero.
                            if (iLayer > 0)
                                y /= (float)iLayer;
                        }
                        else
                        {
                            y = 0.0;
                            iLayer = 0;
                            for (int k = 0; k < kc; k++)
                            {
                                // The iLayer < 1 test makes only the first matching layer count.
                                if (cser.Values[i, j, k] != (float)-999 && isLayers[k] && iLayer < 1)
                                {
                                    y = cser.Values[i, j, k];
                                    iLayer++;
                                }
                            }
                        }


                        // Accepted rows outside the window are pinned to its edge. For example, a
                        // row at T1 - 0.2 is plotted at T1 with its own value.
                        if (cser.Times[j] < T1)
                            tser.Add(T1, y);
                        else if (cser.Times[j] > T2)
                            tser.Add(T2, y);
                        else
                            tser.Add(cser.Times[j], y);
                    }
                }

                // Class numbers in the title are 1-based, as in "Tracer (2), name".
                tser.Title = $"{title} ({i + 1}), {cser.Name}";
                // Sediment class series are hidden under isTSS so that the GetTSS total replaces
                // them.
                tser.Visible = !isTSS;
                chart.Add(tser);
            }
        }

        /// <summary>
        /// Starts the point-source window from the first and last times of the group's primary flow
        /// series. Without one, it uses the run window. When the group has cells, the window is
        /// then widened by its constituent series through GetTimeRange_CSeries.
        /// </summary>
        static void GetInitialTimeRange(Model model, PointSourceBcGroup group, out double tStart, out double tEnd)
        {
            // PrimaryId is 1-based, and 0 or less means no flow series.
            FlowDataSeries Q = group.PrimaryId > 0 ? model.QSER[group.PrimaryId - 1] : null;

            if (Q != null)
            {
                tStart = Q.Times[0];
                tEnd = Q.Times[Q.Times.Length - 1];
            }
            else
            {
                EVRALIX.Data.InputDataModels.RunControl.Timing timing = model.JsonInputData.RunControl.Timing;
                double numRaw = timing.NumberRefPeriods * timing.RefTimePeriod / 86400.0;
                tStart = timing.StartTime;
                // Without a flow series, the end is the start plus the run length in days, with no
                // 0.1-day minimum.
                tEnd = tStart + numRaw;
            }

            if (group.Cells.Count > 0)
                GetTimeRange_CSeries(model, group.Options.SeriesIndices, ref tStart, ref tEnd);
        }

        /// <summary>
        /// Runs the shared window check. It shows a message and returns false when CheckTimeModel
        /// reports an error or leaves either bound as NaN; otherwise the adjusted bounds are
        /// returned through the refs.
        /// </summary>
        static bool CheckTimeRange(Model model, ref double tStart, ref double tEnd, out string error)
        {
            ModelTimeRange.CheckTimeModel(model, ref tStart, ref tEnd, out error, true);
            if (!string.IsNullOrEmpty(error) || double.IsNaN(tStart) || double.IsNaN(tEnd))
            {
                DialogService.Show("Bad Plot Timing! Try again.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the flow series on the left axis, with cubic metres per second and cubic feet
        /// per second as unit choices.
        /// </summary>
        static EFDCSeries CreateFlowSeries(EFDCChart chart, Model model, string title)
        {
            var tser = new EFDCSeries(chart);
            tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                new UnitTimeDay());
            tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Flow",
                new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond());
            tser.Title = $"Flow, {title}";
            tser.YQuantity = model.GetParameter(Parameters.Flow);
            return tser;
        }

        /// <summary>
        /// Fills the flow series when only one distinct flow series feeds the group. If the
        /// maxIndex cell has no flow series id or qSeries is null, a flat line at constFlow is
        /// drawn from tStart to tEnd. Otherwise each accepted row plots GetFlowValue plus
        /// constFlow. For example, a series value of 1.2 with constFlow 0.5 plots 1.7.
        /// </summary>
        static void ProcessSingleTimeSeries(Model model, PointSourceBcGroup group, FlowDataSeries qSeries,
            float constFlow, double tStart, double tEnd, ref bool isShow, EFDCSeries series, int maxIndex)
        {
            // The test uses the series id of the chosen cell, while the values come from the
            // group's primary series.
            if (group.Cells[maxIndex].Options.FlowSeriesId - 1 < 0 || qSeries == null)
            {
                // isShow turns true once any plotted flow is positive; the caller adds
                // constituents only then.
                isShow |= constFlow > 0;
                series.Add(tStart, constFlow);
                series.Add(tEnd, constFlow);
                return;
            }

            int iMaxQ = qSeries.Times.Length;
            for (int iRow = 0; iRow < iMaxQ; iRow++)
            {
                // Rows are accepted by the same window test used for the concentration series.
                if (TransportDataSeries.TimeValidInRange(qSeries.Times, iRow, iMaxQ, tStart, tEnd))
                {
                    float y = group.GetFlowValue(model, qSeries, iRow) + constFlow;
                    isShow |= y > 0;
                    double x = qSeries.Times[iRow];
                    // Accepted rows that fall outside the window are moved onto its nearest edge.
                    if (x < tStart)
                        series.Add(tStart, y);
                    else if (x > tEnd)
                        series.Add(tEnd, y);
                    else
                        series.Add(x, y);
                }
            }
        }

        /// <summary>
        /// Used when several distinct flow series feed the group. It first builds the merged list
        /// of record times from tStart by asking GetTimeRecord for the next record after each time,
        /// then plots GetBC_Flow at each of the first iTime entries. For example, tStart 0, records
        /// at 0.5 and 1.0, and tEnd 2 build [0, 0.5, 1.0, 2] and plot 0, 0.5 and 1.0.
        /// </summary>
        static void ProcessMultipleTimeSeries(Model model, PointSourceBcGroup group, double tStart,
            double tEnd, ref bool isShow, EFDCSeries series)
        {
            // Per-call detail output of GetBC_Flow; only its summed return value is plotted.
            double[][] testBC_Flow = null;
            List<double> times = new List<double>();
            times.Add(tStart);
            // The 1e-7 offset moves the search just past the current record so that GetTimeRecord
            // returns a later one.
            double time = tStart + 1.0E-07;
            // Seeded just below tStart so that the first iteration cannot match the repeat test.
            double prevTime = tStart - 0.00001;
            double nextTime = 0;
            int iTime = 0;
            do
            {
                nextTime = group.GetTimeRecord(model, time);
                // GetTimeRecord gives 0 when no series has a later record; the loop then ends at
                // tEnd, which is not plotted.
                if (nextTime < time)
                    nextTime = tEnd;
                times.Add(nextTime);
                time = nextTime + 1.0E-07;
                // A time equal to the previous one means GetTimeRecord made no progress. The loop
                // stops and takes back one count so that the repeated time is not plotted.
                if (time == prevTime)
                {
                    iTime--;
                    break;
                }

                // iTime counts the accepted steps, which sets how many of the collected times get
                // plotted.
                iTime++;
                prevTime = time;
            } while (time < tEnd);

            for (int i = 0; i < iTime; i++)
            {
                double iTimeValue = times[i];
                // The float cast is for the chart; the flow is summed by the group across its
                // series.
                float y = (float)group.GetBC_Flow(model, iTimeValue, out testBC_Flow);
                isShow |= y > 0;
                series.Add(iTimeValue, y);
            }
        }

        /// <summary>
        /// Creates the constituent axis on the right when the chart already has a series, which
        /// after the flow series it normally does, and otherwise on the left. The axis dock is
        /// passed as the starting dock to LoadPlt_CSeries, and the axis is assigned to the chart
        /// afterwards.
        /// </summary>
        static void AddConstituentSeries(Model model, EFDCChart chart, PointSourceBcGroup group,
            bool[] isLayerUsed, bool isTSS, double tStart, double tEnd)
        {
            var flow = chart.Series.Count > 0
                ? new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents", null)
                : new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents", null);

            // Constituents are depth-averaged (option 1) over the layers that the flow uses,
            // within tStart..tEnd.
            LoadPlt_CSeries(model, chart, flow.Type, group, group.Options.ConstantConcentration ,group.Options.SeriesIndices, 1, isLayerUsed, isTSS, tStart, tEnd);
            flow.Title.Text = "Water Column Constituents";
            // Ticks are refreshed after the series exist so that the axis range covers them.
            flow.UpdateTicks();

            if (flow.Type == DockStyle.Right)
                chart.RightAxis = flow;
            else
                chart.LeftAxis = flow;
        }

        /// <summary>
        /// Point-source chart. The steps run in order: build and check the window, draw flow from
        /// one or many series, then add constituents only when some plotted flow is positive. The
        /// final window is returned through T1 and T2 for the plot form. A false return means the
        /// window check failed, and nothing is added.
        /// </summary>
        static bool GetBC_FlowSeries(Model model, EFDCChart chart, PointSourceBcGroup group, bool isTSS, ref double T1,
            ref double T2)
        {
            bool isShow = false;
            float constFlow = 0.0f;
            // Marks which layers receive flow; it decides which layers count toward the
            // constituent averages.
            var isLayerUsed = new bool[model.Grid.KC];

            // Get time range
            double tStart, tEnd;
            string error;

            // The window must be known before the flow series is filled, because points outside it
            // are clamped.
            GetInitialTimeRange(model, group, out tStart, out tEnd);

            if (!CheckTimeRange(model, ref tStart, ref tEnd, out error))
                return false;

            // Prepare flow series
            var qSeries = group.PrimaryId > 0 ? model.QSER[group.PrimaryId - 1] : null;
            // The title uses the primary flow series name, or the group name when there is none.
            var title = qSeries?.Name ?? group.Name;
            var tser = CreateFlowSeries(chart, model, title);

            // Process flow
            var (uniqueCount, maxIndex) = group.CountUniqueSeries(model, ref constFlow, isLayerUsed);
            if (uniqueCount == 1)
                ProcessSingleTimeSeries(model, group, qSeries, constFlow, tStart, tEnd, ref isShow, tser, maxIndex);
            else
            {
                ProcessMultipleTimeSeries(model, group, tStart, tEnd, ref isShow, tser);
                // With several series feeding the group, every layer is treated as used.
                for (int i = 0; i < model.Grid.KC; i++)
                    isLayerUsed[i] = true;
            }

            chart.Add(tser);
            // The left-axis title is set after the flow series is added.
            chart.LeftAxis.Title.Text = "Flow";

            // Add constituents if needed
            if (isShow)
                AddConstituentSeries(model, chart, group, isLayerUsed, isTSS, tStart, tEnd);

            chart.BottomAxis.Title.Text = "Time";
            // Automatic scaling of the time axis is turned off before its ticks are updated.
            chart.BottomAxis.AutoScale = false;
            chart.BottomAxis.UpdateTicks();
            // The plot form uses these bounds as its start and end times.
            T1 = tStart;
            T2 = tEnd;
            return true;
        }

        /// <summary>
        /// Withdrawal/return chart. When the run is 0.1 day or longer, the window comes from
        /// GetEffectiveFlowSeriesInfo. One series draws constant flow plus series values, several
        /// series draw GetBC_Flow at merged times, and positive flow adds each rise/fall column of
        /// the selected series on the right axis. Unlike GetBC_FlowSeries, no constituent series
        /// are drawn.
        /// </summary>
        static bool GetBC_WRSeries(Model model, EFDCChart chart, WithdrawalReturnBcGroup group, ref double T1, ref double T2)
        {
            // Get timing parameters
            EVRALIX.Data.InputDataModels.RunControl.Timing timing = model.JsonInputData.RunControl.Timing;
            double numRaw = timing.NumberRefPeriods * timing.RefTimePeriod / 86400.0;
            double tStart = timing.StartTime;
            // For runs shorter than 0.1 day the end is StartTime plus the run; otherwise it stays
            // at MinValue until replaced below.
            double tEnd = numRaw < 0.1 ? tStart + numRaw : double.MinValue;

            var isLayerUsed = new bool[model.Grid.KC];
            bool isShow = false;
            string error = "";

            // Determine time range handling
            var (numSeries, constantSeriesId, firstNonZeroSeriesId, effectiveStart, effectiveEnd) =
                group.GetEffectiveFlowSeriesInfo(model, tStart, tEnd);

            // PrimaryId is 1-based into QWRSR; 0 or less leaves the title to the group name.
            var qSeries = group.PrimaryId > 0 ? model.QWRSR[group.PrimaryId - 1] : null;
            var title = qSeries?.Name ?? group.Options.Name;

            // Validate and adjust time range
            if (numRaw >= 0.1)
            {
                // Longer runs use the span reported by the group in place of the run window.
                tStart = effectiveStart;
                tEnd = effectiveEnd;
            }

            // Same window check and message as CheckTimeRange, done inline.
            ModelTimeRange.CheckTimeModel(model, ref tStart, ref tEnd, out error, true);
            if (!string.IsNullOrEmpty(error) || double.IsNaN(tStart) || double.IsNaN(tEnd))
            {
                DialogService.Show("Bad Plot Timing! Try again.");
                return false;
            }

            // Normalize series count
            if (numSeries == 0)
                numSeries = 1;

            // One flow series on the left axis; its units come from the Flow parameter or fall
            // back to m3/s and ft3/s.
            EFDCSeries series = new EFDCSeries(chart);
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new UnitTimeDay(), new UnitTimeDay());
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, Parameters.Flow.GetDescription(),
                model.GetParameter(Parameters.Flow)?.Units ?? [new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()]);
            series.YQuantity = model.GetParameter(Parameters.Flow);
            series.Title = $"Flow, {title}";

            // Handle constant flow case
            if (numSeries == 1)
            {
                // Returns the constant flow and also sets the layer flags and the initial isShow.
                var initialFlow = group.GetConstantFlowAndSetLayers(model, out isLayerUsed, out isShow);
                // firstNonZeroSeriesId is used as a cell position in Cells, so it must be a valid
                // index.
                var cell = group.Cells[firstNonZeroSeriesId];
                // A null cell or a missing flow series id both give -1.
                int seriesIndex = cell?.Options.FlowSeriesId - 1 ?? -1;

                // With no series, a flat line spans the full run from StartTime to EndTime, and
                // that becomes the reported window.
                if (seriesIndex < 0)
                {
                    tStart = timing.StartTime;
                    tEnd = timing.EndTime;

                    series.Add(tStart, initialFlow);
                    series.Add(tEnd, initialFlow);
                }
                else
                {
                    // Process series data
                    var flowSeries = model.QWRSR[seriesIndex];

                    var indexedTimes = flowSeries.Times.Select((t, i) => (time: t, index: i));
                    foreach (var (time, i) in indexedTimes)
                    {
                        // && binds tighter than ||. Short runs keep only times inside the window,
                        // while runs of 0.1 day or more keep every time in the series.
                        if (numRaw < 0.1 && time >= tStart && time <= tEnd || numRaw >= 0.1)
                        {
                            // Each plotted value is the constant part plus row i of the series, as
                            // computed by the group.
                            float value = initialFlow + group.GetFlowValue(flowSeries, i);
                            isShow |= value > 0;
                            series.Add(time, value);
                        }
                    }
                }

                chart.Add(series);
            }
            else // Multiple unique series case
            {
                int timeCount = 0;
                double[][] testBC_Flow = null;
                // GetUniqueTimes also reports how many times it produced through timeCount.
                foreach (double uniqueTime in group.GetUniqueTimes(model, tStart, tEnd, out timeCount))
                {
                    float qValue = (float)group.GetBC_Flow(model, uniqueTime, out testBC_Flow);
                    isShow |= qValue > 0;
                    series.Add(uniqueTime, qValue);
                }

                // With several series, every layer is marked as used.
                for (int k = 0; k < model.Grid.KC; k++)
                    isLayerUsed[k] = true;
                chart.Add(series);
            }

            chart.LeftAxis.Title.Text = "Flow";

            // Add rise/fall series if needed
            if (isShow)
            {
                // The rise/fall data comes from the same cell that drove the constant-flow case.
                var cell = group.Cells[firstNonZeroSeriesId];
                int riseSeriesIndex = cell?.Options.FlowSeriesId - 1 ?? -1;

                if (riseSeriesIndex >= 0)
                {
                    var riseSeries = model.QWRSR[riseSeriesIndex];
                    // Every column from index 1 on becomes its own series; column 0 is not plotted
                    // here.
                    for (int col = 1; col < riseSeries.ColCnt; col++)
                    {
                        series = new EFDCSeries(chart);
                        series.YDockType = DockStyle.Right;
                        series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time",
                            new UnitTimeDay(), new UnitTimeDay());
                        series.YAxis = new ChartAxis(chart, DockStyle.Right, true, "Flow",
                            new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond());
                        // The title joins the series name, the column name and the unit of that
                        // column.
                        series.Title = $"{riseSeries.Name}, Rise/Fall: {riseSeries.Columns[col]} ({riseSeries.Units[col]})";

                        var indexedTimes = riseSeries.Times.Select((t, idx) => (time: t, index: idx));
                        foreach (var (time, idx) in indexedTimes)
                        {
                            // Same window rule as the flow points, depending on whether the run is
                            // shorter than 0.1 day.
                            if (numRaw < 0.1 && time >= tStart && time <= tEnd || numRaw >= 0.1)
                            {
                                float value = riseSeries.Values[idx, col];
                                isShow |= value > 0;
                                series.Add(time, value);
                            }
                        }
                        chart.Add(series);
                    }
                    // The right axis is shown and retitled once all rise/fall series are added.
                    chart.RightAxis.Visible = true;
                    chart.RightAxis.UpdateTicks();
                    chart.RightAxis.Title.Text = "Rise/Fall";
                }
            }

            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            chart.BottomAxis.UpdateTicks();
            // The reported window is whatever remains after the branches above, including the
            // full-run reset.
            T1 = tStart;
            T2 = tEnd;
            return true;
        }

        /// <summary>
        /// Jet-plume chart. It scans the cells to count flow series and widen the window, plots
        /// constant or series flow (or merged times when there are several series), and then, if
        /// any flow is positive, adds withdrawal-return columns and constituent series.
        /// Constituents are always passed with isTSS true, so sediment classes are hidden behind
        /// the TSS total. The bottom axis is fixed to the run window.
        /// </summary>
        static bool GetBC_JPSeries(Model model, EFDCChart chart, JetPlumeBcGroup group, ref double T1, ref double T2)
        {
            double tStart = double.MaxValue;
            double tEnd = double.MinValue;
            double numRaw = 0.0;
            string error = "";
            bool isShow = false;
            float constFlow = 0f;
            double[][] testBC_Flow = null;
            double dVal = 0.0;
            bool[] isLayerUsed = new bool[model.Grid.KC];
            int numSeries = 0;
            int firstNonzero = 0;
            int seriesId = 0;
            int prevQ = 0;
            int maxID = 0;
            int maxIndex = 0;
            int i = 0;
            EVRALIX.Data.InputDataModels.RunControl.Timing m = model.JsonInputData.RunControl.Timing;
            // Run length in days; below 0.1 the window starts as the run window, otherwise as an
            // empty range for the cells to widen.
            numRaw = m.NumberRefPeriods * m.RefTimePeriod / 86400.0;
            if (numRaw < 0.1)
            {
                tStart = m.StartTime;
                tEnd = m.StartTime + numRaw;
            }
            else
            {
                tStart = double.MaxValue;
                tEnd = double.MinValue;
            }

            // The primary flow series from QSER, 1-based; it supplies the title and the series
            // flow values.
            FlowDataSeries Q = null;
            if (group.PrimaryId > 0)
                Q = model.QSER[group.PrimaryId - 1];
            string title = Q == null ? group.Options.Name : Q.Name;
            EFDCSeries tser = new EFDCSeries(chart);
            tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                new UnitTimeDay());
            tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, Parameters.Flow.GetDescription(),
                model.GetParameter(Parameters.Flow)?.Units ?? [new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()]);
            tser.YQuantity = model.GetParameter(Parameters.Flow);
            tser.Title = $"Flow, {title}";
            // The flow series id is read from the group options, not from each cell.
            seriesId = group.Options.FlowSeriesId - 1;

            // Loop through JP Cells to find Closest Time Series Index
            foreach (BcJetPlumeCell cl in group.Cells)
            {
                // seriesId is checked against the point-source series count before QSER is
                // indexed.
                if (seriesId >= 0 && seriesId <= model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries)
                {
                    // Only a series with at least two rows counts toward the number of series.
                    if (model.QSER[seriesId].RowCnt >= 2)
                    {
                        if (prevQ != seriesId)
                            numSeries++;
                    }

                    // firstNonzero holds the largest row count seen so far, and maxIndex records
                    // the cell position where it grew.
                    if (firstNonzero < model.QSER[seriesId].RowCnt)
                    {
                        firstNonzero = model.QSER[seriesId].RowCnt;
                        maxIndex = maxID;
                    }

                    prevQ = seriesId;
                    // The window grows to cover the series' first and last times.
                    tStart = Math.Min(tStart, model.QSER[seriesId].Times[0]);
                    tEnd = Math.Max(tEnd, model.QSER[seriesId].Times[model.QSER[seriesId].Times.Length - 1]);
                    // While no multi-row series has been counted, a positive group ConstantFlow
                    // counts as one series.
                    if (numSeries == 0)
                        numSeries = cl.Group.Options.ConstantFlow > 0 ? 1 : 0;
                }

                // maxID counts every cell, whether or not it passed the test, so it matches
                // positions in Cells.
                maxID++;
            }

            if (group.Cells.Count > 0)
                GetTimeRange_CSeries(model, group.Options.SeriesIndices, ref tStart, ref tEnd);
            ModelTimeRange.CheckTimeModel(model, ref tStart, ref tEnd, out error, true);
            if (error != "" || double.IsNaN(tStart) || double.IsNaN(tEnd))
            {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return false;
            }

            // Zero counted series is handled as the single-series case.
            if (numSeries == 0)
                numSeries = 1;

            if (numSeries == 1)
            {
                // Returns the constant flow and also sets the layer flags and the initial isShow.
                constFlow = group.GetConstantFlowAndSetLayers(model, out isLayerUsed, out isShow);
                seriesId = group.Options.FlowSeriesId - 1;
                // No flow series: a flat line spanning StartTime to EndTime, which also becomes
                // the reported window.
                if (seriesId < 0)
                {
                    tStart = m.StartTime;
                    tEnd = m.EndTime;
                    tser.Add(tStart, constFlow);
                    tser.Add(tEnd, constFlow);
                }
                else
                {
                    if (Q != null)
                        for (i = 0; i < Q.Times.Length; i++)
                        {
                            // Same window rule as in the withdrawal chart: short runs keep times
                            // inside the window, runs of 0.1 day or more keep every time.
                            if (numRaw < 0.1 && Q.Times[i] >= tStart && Q.Times[i] <= tEnd || numRaw >= 0.1)
                            {
                                float flow = constFlow;
                                // The layer flags are replaced on every row, so those from the
                                // last plotted row remain.
                                flow += group.GetFlowValueAndSetLayers(model, Q, i, out isLayerUsed);

                                if (flow > 0)
                                    isShow = true;
                                tser.Add(Q.Times[i], flow);
                            }
                        }
                }

                chart.Add(tser);
            }
            else
            {
                List<double> TimesList = new List<double>();
                int numTimeSteps = 0;
                numTimeSteps = 0;
                // Merged record times of all series in the window, with their count returned
                // through numTimeSteps.
                TimesList = group.GetUniqueTimes(model, tStart, tEnd, out numTimeSteps);
                for (i = 0; i < numTimeSteps; i++)
                {
                    dVal = group.GetBC_Flow(model, TimesList[i], out testBC_Flow);
                    if ((float)dVal > 0)
                        isShow = true;
                    // Times and flows are both cast to float before being added.
                    tser.Add((float)TimesList[i], (float)dVal);
                }

                // With several series, every layer is marked as used for the constituent averages.
                for (i = 0; i < model.Grid.KC; i++)
                    isLayerUsed[i] = true;
                chart.Add(tser);
            }

            chart.LeftAxis.Title.Text = "Flow";
            if (isShow)
            {
                // The withdrawal-return table comes from the group of the cell at maxIndex; 0 or
                // less means none is set.
                seriesId = group.Cells[maxIndex].Group.Options.WRSeriesId - 1;
                if (seriesId >= 0)
                {
                    var wr = model.QWRSR[seriesId];
                    // Each column from index 1 on is added as its own series on the left axis.
                    for (int irc = 1; irc < wr.ColCnt; irc++)
                    {
                        tser = new EFDCSeries(chart);
                        tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                            new UnitTimeDay());
                        tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Flow",
                            new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond());
                        tser.Title = $"{wr.Columns[irc]}, {wr.Name} ({wr.Units[irc]})";
                        for (i = 0; i < wr.Times.Length; i++)
                        {
                            if (numRaw < 0.1 && wr.Times[i] >= tStart && wr.Times[i] <= tEnd || numRaw >= 0.1)
                            {
                                dVal = wr.Values[i, irc];
                                if (dVal > 0)
                                    isShow = true;
                                tser.Add(wr.Times[i], (float)dVal);
                            }
                        }

                        chart.Add(tser);
                    }
                }

                // Constituents go on a new right axis when the chart already has series, and on
                // the left otherwise.
                if (chart.Series.Count > 0)
                {
                    chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents", null);
                    // isTSS is passed as true, so sediment classes are hidden and summed into the
                    // TSS total.
                    LoadPlt_CSeries(model, chart, DockStyle.Right, group, group.Options.ConstantConcentration ,group.Options.SeriesIndices, 1, isLayerUsed, true, tStart,
                        tEnd);
                    chart.RightAxis.Visible = true;
                    chart.RightAxis.Title.Text = "Water Column Constituents";
                    chart.RightAxis.UpdateTicks();
                }
                else
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Left, group, group.Options.ConstantConcentration ,group.Options.SeriesIndices, 1, isLayerUsed, true, tStart,
                        tEnd);
                    chart.LeftAxis.Title.Text = "Water Column Constituents";
                    chart.LeftAxis.Visible = true;
                    chart.LeftAxis.UpdateTicks();
                }
            }

            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            // The bottom axis is fixed to the run window even when the reported window is wider.
            chart.BottomAxis.MinVal = model.JsonInputData.RunControl.Timing.StartTime;
            chart.BottomAxis.MaxVal = model.JsonInputData.RunControl.Timing.StartTime + numRaw;
            chart.BottomAxis.UpdateTicks();
            T1 = tStart;
            T2 = tEnd;
            return true;
        }

        /// <summary>
        /// Q is a water-level series from PSER and H a harmonic series from HARSER, both addressed
        /// by 1-based ids. The title reads Cells[0] and is left unset for a group with no cells.
        /// All layers count as used for open boundaries.
        /// </summary>
        static bool GetBC_OpenSeries(Model model, EFDCChart chart, OpenBcGroup group, bool isTSS, ref double T1,
            ref double T2)
        {
            // The window starts from the caller's bounds, which View_BCGroups seeds with the run
            // start and end.
            double tStart = T1;
            double tEnd = T2;
            string Error = "";

            double numRaw = 0.0;
            double value = 0.0;

            bool[] isLayerUsed = new bool[model.Grid.KC]; // bool to store if any layers have an outflow
            // All layers are marked as used, so constituent averages take the whole water column.
            isLayerUsed = Enumerable.Repeat(true, model.Grid.KC).ToArray();

            WSELDataSeries Q = null;
            HarmonicDataSeries H = null;

            numRaw = model.JsonInputData.RunControl.Timing.NumberRefPeriods *
                     model.JsonInputData.RunControl.Timing.RefTimePeriod / 86400.0;

            if (group.PrimaryId > 0)
            {
                Q = model.PSER[group.PrimaryId - 1];
                // The caller's window is widened by the water-level series before any cell test.
                tStart = Math.Min(tStart, Q.Times[0]);
                tEnd = Math.Max(tEnd, Q.Times[Q.Times.Length - 1]);
            }

            if (group.SecondaryId > 0)
            {
                // SecondaryId is 1-based into HARSER; the harmonic series is passed along to
                // Get_CurBCHead.
                H = model.HARSER[group.SecondaryId - 1];
            }

            EFDCSeries tser = new EFDCSeries(chart);
            tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                new UnitTimeDay());
            tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, Parameters.WSE.GetDescription(),
                model.GetParameter(Parameters.WSE)?.Units ?? [new UnitLengthMeter(), new UnitLengthFoot()]);
            tser.YQuantity = model.GetParameter(Parameters.WSE);
            // The stage title uses the first cell's column and row indices.
            BcLevelCell cell = group.Cells.Count > 0 ? group.Cells[0] : null;
            if (cell != null) tser.Title = $"Stage @ i,j={cell.Options.column_idx},{cell.Options.row_idx}";
            // A stage curve is drawn only when the group has a water-level or harmonic series and
            // at least one cell.
            if (group.PrimaryId > 0 || group.SecondaryId > 0)
            {
                if (group.Cells.Count > 0)
                {
                    // The window restarts from the run window, dropping the widening done above.
                    tStart = model.JsonInputData.RunControl.Timing.StartTime;
                    tEnd = model.JsonInputData.RunControl.Timing.StartTime + numRaw;
                    if (group.PrimaryId > 0)
                    {
                        tStart = Math.Min(tStart, Q.Times[0]);
                        // The start may move earlier to the series' first time, but the end is
                        // clipped to the earlier of the run end and the series' last time.
                        tEnd = Math.Min(tEnd, Q.Times[Q.Times.Length - 1]);
                    }
                    else if (group.SecondaryId > 0)
                    {
                        if (numRaw < 0.1)
                        {
                            tStart = model.JsonInputData.RunControl.Timing.StartTime;
                            tEnd = model.JsonInputData.RunControl.Timing.StartTime + numRaw;
                        }
                    }

                    if (group.Cells.Count > 0)
                        group.GetTimeRange_CSeries(ref tStart, ref tEnd);
                    ModelTimeRange.CheckTimeModel(model, ref tStart, ref tEnd, out Error, true);
                    if (Error != "" || double.IsNaN(tStart) || double.IsNaN(tEnd))
                    {
                        DialogService.Show("Bad Plot Timing!  Try again.");
                        return false;
                    }

                    // Sampling step in days: 1/24 (hourly) for windows over 50 days, 1/48
                    // otherwise.
                    double dT = tEnd - tStart;
                    int v;
                    if (dT > 50)
                        v = 24;
                    else
                        v = 48;

                    float t = 1f / v;
                    if (t < 0)
                        DialogService.Show(CanNotGenerateTideSeries);
                    else
                    {
                        // Number of samples over the window. For example, 60 days at 1/24 gives
                        // 1440, and 1 day at 1/48 gives 48.
                        var npts = (int)(dT / t);
                        // Above one million samples a message is shown.
                        if (npts > MathHelpers.MILLION)
                        {
                            DialogService.Show(TooManyPointForGeneratingTideSeries);
                        }
                        else if (npts < 100)
                        {
                            // Windows under 100 samples are resampled to 200 even steps; for
                            // example, 1 day becomes steps of 0.005 day.
                            npts = 200;
                            t = (float)(dT / npts);
                        }

                        // Samples start at tStart and stop before reaching tEnd.
                        for (double i = tStart; i < tEnd; i += t)
                        {
                            // Get_CurBCHead evaluates the boundary head at time i from the
                            // water-level and harmonic series for this group type.
                            value = group.Get_CurBCHead(model, Q, H, (int)group.Type, i);
                            tser.Add(i, value);
                        }
                    }

                    chart.Add(tser);
                }
            }

            chart.LeftAxis.Title.Text = "Water Surface";
            // Constituents are added only for groups with cells; they use the right axis when the
            // chart already has a series.
            if (group.Cells.Count > 0)
            {
                if (chart.Series.Count > 0)
                {
                    chart.RightAxis = new ChartAxis(chart, DockStyle.Right, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Right, group, group.Options.ConstantConcentration ,group.Options.SeriesIndices, 1, isLayerUsed, isTSS, tStart,
                        tEnd);
                    chart.RightAxis.Title.Text = "Water Column Constituents";
                    chart.RightAxis.UpdateTicks();
                }
                else
                {
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Column Constituents", null);
                    LoadPlt_CSeries(model, chart, DockStyle.Left, group, group.Options.ConstantConcentration ,group.Options.SeriesIndices, 1, isLayerUsed, isTSS, tStart,
                        tEnd);
                    chart.LeftAxis.Title.Text = "Water Column Constituents";
                    chart.LeftAxis.UpdateTicks();
                }
            }

            chart.BottomAxis.Title.Text = "Time";
            chart.BottomAxis.AutoScale = false;
            // The window after the adjustments and checks above is handed back to the plot form.
            T1 = tStart;
            T2 = tEnd;
            return true;
        }

        /// <summary>
        /// Structure chart with two modes. When boundary output is ready, it plots the model's
        /// computed upstream flow over time. Otherwise it draws rating curves with flow on the x
        /// axis and head on the y axis, either one curve or twelve curves for evenly spaced DN
        /// values. Any exception is captured with Sentry and returns false.
        /// </summary>
        static bool GetBC_StructureSeries(Model model, EFDCChart chart, StructureBcGroup grp, bool isTSS, ref double T1,
            ref double T2)
        {
            try
            {
                double times = 0.0;
                double tstart = double.MaxValue;
                double tend = double.MinValue;

                // Run length in days; like the jet plume, windows of 0.1 day or more start empty
                // and are widened by the series.
                times = model.JsonInputData.RunControl.Timing.NumberRefPeriods *
                        model.JsonInputData.RunControl.Timing.RefTimePeriod / 86400.0;
                if (times < 0.1)
                {
                    tstart = model.JsonInputData.RunControl.Timing.StartTime;
                    tend = model.JsonInputData.RunControl.Timing.StartTime + times;
                }
                else
                {
                    tstart = double.MaxValue;
                    tend = double.MinValue;
                }

                string error = "";
                // PrimaryId must be 1 or more, because it indexes QSER directly.
                FlowDataSeries Q = model.QSER[grp.PrimaryId - 1];

                // The window grows to cover the structure's flow series.
                tstart = Math.Min(tstart, Q.Times[0]);
                tend = Math.Max(tend, Q.Times[Q.Times.Length - 1]);
                ModelTimeRange.CheckTimeModel(model, ref tstart, ref tend, out error, true);
                if (error != "" || double.IsNaN(tstart) || double.IsNaN(tend))
                {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return false;
                }

                chart.BottomAxis.Title.Text = "Time";

                EFDCSeries tser = new EFDCSeries(chart);
                double[] aTimeHS = null;
                float[,] applBottomSSCMudMass = null;
                string flowDesc = Parameters.Flow.GetDescription();
                Parameter flowParam = model.GetParameter(Parameters.Flow);
                var flowUnits = flowParam?.Units ?? [new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()];

                // Computed results take priority over rating curves when they are available.
                if (model.Results.IsOutputBcReady)
                {
                    tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(), new UnitTimeDay());
                    tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, flowDesc, flowUnits);
                    tser.YQuantity = model.GetParameter(Parameters.Flow);
                    // The output file is opened only around the read and closed straight after.
                    model.Results.OutputBC.Open();
                    // ReadHydStrFlow fills the times and a [time, column] value array; column 0 is
                    // plotted as flow.
                    model.Results.OutputBC.ReadHydStrFlow(grp.PrimaryId - 1, ref aTimeHS, ref applBottomSSCMudMass);
                    model.Results.OutputBC.Close();
                    tser.Title = $"US Only,{grp.Options.Name}, Flow";
                    for (int i = 0; i < aTimeHS.Length; i++)
                    {
                        tser.Add(aTimeHS[i], applBottomSSCMudMass[i, 0]);
                    }
                }
                else
                {
                    // In rating mode the x axis carries flow, not time.
                    tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, flowDesc, flowUnits);
                    tser.XQuantity = flowParam;
                    Parameter headParam = model.GetParameter(Parameters.TotalHead);
                    tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, headParam?.Name ?? Parameters.TotalHead.GetDescription(),
                        headParam?.Units ?? [new UnitLengthMeter(), new UnitLengthFoot()]);
                    tser.YQuantity = headParam;
                    tser.Title = $"Head Control/Weir, Group ID: {grp.Options.Name}";
                    // Range bounds start at opposite extremes so that ProcessFlowTableGroup can
                    // narrow them by ref.
                    double QMIN = double.MaxValue;
                    double QMAX = double.MinValue;
                    double DNMIN = double.MaxValue;
                    double DNMAX = double.MinValue;
                    float HDWMIN = float.MaxValue;
                    float HDWMAX = float.MaxValue;
                    int i = 0;
                    (bool isError, string err) = grp.ProcessFlowTableGroup(model, ref QMIN, ref QMAX, ref DNMIN, ref DNMAX, ref HDWMIN, ref HDWMAX, ref times);
                    // A non-empty message from ProcessFlowTableGroup is shown and ends the plot.
                    if (!string.IsNullOrEmpty(err))
                    {
                        DialogService.Show(err);
                        return false;
                    }

                    // When the flag is true, a single curve of 100 heads is drawn. `times` is
                    // passed by ref and is used from here as the head step.
                    if (isError)
                    {
                        // Starting one step below HDWMIN makes the first head equal HDWMIN. For
                        // example, HDWMIN 1 with a step of 0.1 gives heads 1.0 to 10.9.
                        double H = HDWMIN - times;
                        tser.Title = $"Hydraulic Structure: {grp.Options.Name}";
                        double prevQ = double.MinValue;
                        double Q2 = 0.0;
                        for (i = 0; i < 100; i++)
                        {
                            H += times;
                            // Flow for head H is plotted as the x value, with the head as y.
                            Q2 = grp.GetBCGrp_HS_Flow(model, H);
                            tser.Add(Q2, H);

                            prevQ = Q2;
                        }
                    }
                    else
                    {
                        // Twelve curves, one per DN value, spread evenly from DNMIN to DNMAX in 11
                        // steps. For example, DNMIN 0 and DNMAX 11 give DN = 0, 1, ..., 11.
                        double DN = DNMIN;
                        double H = 0.0;
                        double prevQ = double.MinValue;
                        int j = 0;
                        for (j = 0; j < 12; j++)
                        {
                            if (j > 0)
                            {
                                // Each finished curve is added before a new series is started; the
                                // last one is added after the loop.
                                chart.Add(tser);
                                tser = new EFDCSeries(chart);
                                tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, flowDesc, flowUnits);
                                tser.XQuantity = flowParam;
                                tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, headParam?.Name ?? Parameters.TotalHead.GetDescription(),
                                    headParam?.Units ?? [new UnitLengthMeter(), new UnitLengthFoot()]);
                                tser.YQuantity = headParam;
                            }

                            // Each curve is labelled with its DN value to three decimals.
                            tser.Title = string.Format("DN: {0,6:F3}", DN);
                            // Heads for each curve start at QMIN and advance by the same step for
                            // 100 points.
                            H = QMIN - times;
                            for (i = 0; i < 100; i++)
                            {
                                H += times;
                                // The group computes flow from head H and downstream value DN.
                                double qVal = grp.GetBCGrp_HS_Flow(model, H, DN);
                                tser.Add(qVal, H);

                                prevQ = qVal;
                            }

                            DN += (DNMAX - DNMIN) / 11;
                        }
                    }
                }

                chart.Add(tser);
                // Axis titles are copied from the last series added, so rating mode shows flow and
                // head titles.
                chart.BottomAxis.Title.Text = tser.XAxis.Title.Text;
                chart.LeftAxis.Title.Text = tser.YAxis.Title.Text;
                T1 = tstart;
                T2 = tend;
                return true;
            }
            catch (Exception ex)
            {
                // Failures are reported to Sentry, and the caller treats false as "nothing to
                // show".
                SentrySdk.CaptureException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true when time lies in [time1, time2], or when the step from timeprev to time
        /// crosses either edge. This keeps the points just outside the window so they can be pinned
        /// to it. For example, with time1 10, timeprev 9 and time 11 gives true, while timeprev 8
        /// and time 9 gives false.
        /// </summary>
        public static bool TimeValidInRange(double timeprev, double time, double time1, double time2)
        {
            if (time >= time1 && time <= time2)
                return true;
            else if (timeprev < time1 && time > time1)
                return true;
            else if (time > time2 && timeprev < time2)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Chooses the chart builder by boundary type and returns its result. Null groups and types
        /// without a builder return false without drawing.
        /// </summary>
        public static bool GetBC_Series(Model model, EFDCChart chart, BoundaryGroupBase group, bool isTSS, ref double T1,
            ref double T2)
        {
            // The wait cursor shows while series are read and built.
            Cursor.Current = Cursors.WaitCursor;
            if (group != null)
            {
                switch (group.Type)
                {
                    case BoundaryType.POINT_SOURCE:

                        // The as-casts assume the Type value matches the runtime group class.
                        var flw = group as PointSourceBcGroup;
                        return GetBC_FlowSeries(model, chart, flw, isTSS, ref T1, ref T2);

                    case BoundaryType.STRUCTURE:

                        var strc = group as StructureBcGroup;
                        return GetBC_StructureSeries(model, chart, strc, isTSS, ref T1, ref T2);

                    case BoundaryType.OPEN_BOUNDARY:

                        var opnbnd = group as OpenBcGroup;
                        return GetBC_OpenSeries(model, chart, opnbnd, isTSS, ref T1, ref T2);

                    case BoundaryType.WITHDRAWAL:

                        var wd = group as WithdrawalReturnBcGroup;
                        return GetBC_WRSeries(model, chart, wd, ref T1, ref T2);

                    case BoundaryType.JET_PLUME:
                        var jp = group as JetPlumeBcGroup;
                        return GetBC_JPSeries(model, chart, jp, ref T1, ref T2);
                }
            }

            // Reached only for a null group or an unhandled type.
            Cursor.Current = Cursors.Default;
            return false;
        }

        /// <summary>
        /// Opens the boundary-condition time-series form for one group. Equal start and end times
        /// count as uninitialized timing and stop the method with a message. The run window seeds
        /// T1 and T2, the builder may replace them, and the form is shown only when the builder
        /// succeeds.
        /// </summary>
        public static void View_BCGroups(Form parent, Model model, BoundaryGroupBase group, bool isTSS)
        {
            if (model.JsonInputData.RunControl.Timing.StartTime == model.JsonInputData.RunControl.Timing.EndTime)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            // create form
            var frmTS = new frmPlotTS(parent, model);
            // Only frmMain parents get the chart event hookup.
            if (parent is frmMain)
                ((frmMain)parent).SetEventPlotEEChart(frmTS);

            var theChart = frmTS.EFDC_Chart;

            // The builders start from the full run window and return the window that was actually
            // plotted.
            double T1 = model.JsonInputData.RunControl.Timing.StartTime;
            double T2 = model.JsonInputData.RunControl.Timing.EndTime;

            if (GetBC_Series(model, theChart, group, isTSS, ref T1, ref T2))
            {
                // Every series is flagged as boundary input data, including the constituent
                // series.
                foreach (EFDCSeries s in theChart.Series)
                    s.isBcTSData = true;

                frmTS.TSPlotType = TimeSeriesPlotType.BCTimeseriesData;
                // The form's time range follows the window returned by the builder, not the run
                // window.
                frmTS.TimeStart = T1;
                frmTS.TimeEnd = T2;
                frmTS.EFDC_Chart.SubTitle.Text = BoundaryConditionTimeSeries;
                frmTS.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                frmTS.EFDC_Chart.Legend.Visible = true;
                frmTS.UpdateAxis(true, false);
                Utilities.SetControlCenter(parent, frmTS);
                theChart.MainTitle.Text = model.Title;
                theChart.SubTitle.Visible = false;
                frmTS.Show();
            }
        }

        /// <summary>
        /// Plots one hydraulic-structure output quantity over all output times. It needs boundary
        /// output and result times, and it stops at the first output time that fails to load.
        /// </summary>
        public static void View_BC_HSGroup(Form parent, Model model, object bcGroup, int type) // 0 = State, 1 = Opening Height, 2 = Opening Width, 3 = Sill Level Change
        {
            // A non-boundary object becomes null here; the output file is then opened but nothing
            // is plotted.
            var grp = bcGroup as BoundaryGroupBase;
            if (model.JsonInputData.RunControl.Timing.StartTime == model.JsonInputData.RunControl.Timing.EndTime)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return;
            }

            if (!model.Results.IsOutputBcReady || model.Results.Times == null)
                return;
            // The output file is opened before the form is created and closed after the last
            // record is read.
            var bc = model.Results.OutputBC;
            bc.Open();

            var frmTS = new frmPlotTS(parent, model);

            if (parent is frmMain)
                ((frmMain)parent).SetEventPlotEEChart(frmTS);
            var EFDC_Chart = frmTS.EFDC_Chart;
            var tser = new EFDCSeries(EFDC_Chart);
            if (grp != null)
            {
                bool isMulti = false;
                // isMulti is true for structure groups when structure cells exist. Only when there
                // are no structure cells is it true for withdrawal groups with withdrawal cells.
                if (model.JsonInputData.boundary_conditions.structurebc.CellCount > 0)
                {
                    if (grp.Type == BoundaryType.STRUCTURE)
                        isMulti = true;
                }
                else if (model.JsonInputData.boundary_conditions.wrbc.CellCount > 0)
                {
                    if (grp.Type == BoundaryType.WITHDRAWAL)
                        isMulti = true;
                }

                string plot = "";
                for (int i = 0; i < model.Results.Times.Length; i++)
                {
                    // Each call loads output time i for the group; the first failure ends the
                    // series.
                    if (!bc.Load_HS_Group(i, grp, isMulti))
                    {
                        break;
                    }

                    if (type == 0)
                    {
                        // The arrays are read at grp.Index - 1, so Index is 1-based.
                        tser.Add((float)model.Results.Times[i], bc.STATE[grp.Index - 1]);
                        plot = "State";
                    }
                    else if (type == 1)
                    {
                        tser.Add((float)model.Results.Times[i], bc.HEIGHT[grp.Index - 1]);
                        plot = "Opening Height";
                    }
                    else if (type == 2)
                    {
                        tser.Add((float)model.Results.Times[i], bc.WIDTH[grp.Index - 1]);
                        plot = "Opening Width";
                    }
                    else if (type == 3)
                    {
                        tser.Add((float)model.Results.Times[i], bc.SILL[grp.Index - 1]);
                        plot = "Sill Level Change";
                    }
                }

                bc.Close();
                tser.XAxis = new ChartAxis(EFDC_Chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(),
                                           new UnitTimeDay());
                tser.YDockType = DockStyle.Left;
                Parameter p = null;
                // p is null here, so the axis always takes the metre fallback for both unit
                // choices.
                var unit = p?.Units ?? [new UnitLengthMeter(), new UnitLengthMeter()];
                tser.YAxis = new ChartAxis(EFDC_Chart, DockStyle.Left, true, plot, unit);
                tser.YQuantity = p;
                tser.YAxis.Title.Text = plot;
                tser.Title = string.Format("{0}, {1}", grp.Name, plot);
                EFDC_Chart.Add(tser);
                EFDC_Chart.LeftAxis.Title.Text = tser.YAxis.Title.Text;
                EFDC_Chart.BottomAxis.Title.Text = tser.XAxis.Title.Text;
                frmTS.EFDC_Chart.MainTitle.Text = model.Title;
                frmTS.EFDC_Chart.SubTitle.Text = string.Format("Time Series HS Plot, {0}", grp.Name);
                Utilities.SetControlCenter(parent, frmTS);
                // With no parent the form opens as a modal dialog; otherwise it opens modeless.
                if (parent == null)
                    frmTS.ShowDialog();
                else
                    frmTS.Show();
            }
        }

        /// <summary>
        /// View time series for multiple boundary conditions of the same type (single file read).
        /// </summary>
        public static void View_BC_Group_Flow<T>(Form parent, Model model, List<T> lstBC)
        {
            // Equal start and end times stop the method with a message.
            if (!ValidateModelTiming(model))
                return;
            // Both the boundary output and the list of result times are needed to build flow
            // series.
            if (model.Results.IsOutputBcReady == false || model.Results.Times == null)
                return;

            var bc = model.Results.OutputBC;
            // One open of the output file serves every boundary in the list.
            bc.Open();

            var frmTS = new frmPlotTS(parent, model);
            if (parent is frmMain mainForm)
                mainForm.SetEventPlotEEChart(frmTS);
            var theChart = frmTS.EFDC_Chart;

            // Add a series for each boundary
            foreach (var item in lstBC)
            {
                // Items that are not boundary groups are skipped without a message.
                if (item is not BoundaryGroupBase bgrp)
                    continue;

                var tser = BuildFlowSeries(theChart, model, bc, bgrp);
                // Groups whose output yields no points return null and are left out of the chart.
                if (tser != null)
                    theChart.Add(tser);
            }

            // The file is closed only after all series are built.
            bc.Close();
            FinalizeChartDisplay(frmTS, model, parent);
        }

        /// <summary>
        /// View time series for a single boundary condition.
        /// </summary>
        public static void View_BC_Group_Flow(Form parent, Model model, BoundaryGroupBase boundary)
        {
            // Same timing and output checks as the list overload.
            if (!ValidateModelTiming(model))
                return;
            if (model.Results.IsOutputBcReady == false || model.Results.Times == null)
                return;

            var bc = model.Results.OutputBC;
            bc.Open();

            var frmTS = new frmPlotTS(parent, model);
            if (parent is frmMain mainForm)
                mainForm.SetEventPlotEEChart(frmTS);
            var theChart = frmTS.EFDC_Chart;

            // A null result (no output points) leaves the chart empty, but the form is still
            // shown.
            var tser = BuildFlowSeries(theChart, model, bc, boundary);
            if (tser != null)
                theChart.Add(tser);

            bc.Close();
            FinalizeChartDisplay(frmTS, model, parent);
        }

        /// <summary>
        /// Treats equal run start and end times as uninitialized timing, showing a message and
        /// returning false.
        /// </summary>
        private static bool ValidateModelTiming(Model model)
        {
            if (model.JsonInputData.RunControl.Timing.StartTime == model.JsonInputData.RunControl.Timing.EndTime)
            {
                DialogService.Show("Model timing hasn't been initialized!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a computed-flow series for one group from an already open OutputBC: the sum from
        /// SumData(1) at each output time. A failed load is logged with the output's error message
        /// and ends the series. It returns null when no point was added. It also sets the chart's
        /// left and bottom axis titles as a side effect.
        /// </summary>
        private static EFDCSeries BuildFlowSeries(EFDCChart chart, Model model, OutputBC bc, BoundaryGroupBase bgrp)
        {
            var tser = new EFDCSeries(chart);

            // Unlike View_BC_HSGroup, the structure and withdrawal tests are independent, so
            // either can set isMulti.
            bool isMulti =
                (model.JsonInputData.boundary_conditions.structurebc.CellCount > 0 && bgrp.Type == BoundaryType.STRUCTURE) ||
                (model.JsonInputData.boundary_conditions.wrbc.CellCount > 0 && bgrp.Type == BoundaryType.WITHDRAWAL);

            for (int i = 0; i < model.Results.Times.Length; i++)
            {
                if (!bc.Load_BC_Group(i, bgrp, isMulti))
                {
                    LimitedLogger.Log($"[BCGroup] Load failed at i={i}: {bc.ErrorMessage}");
                    break;
                }

                // The summed value for output time i becomes one point; times are cast to float.
                tser.Add((float)model.Results.Times[i], bc.SumData(1));
            }

            if (tser.Points.Count == 0)
                return null;

            tser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new UnitTimeDay(), new UnitTimeDay());
            tser.YDockType = DockStyle.Left;
            string desc = Parameters.Flow.GetDescription();
            var p = model.GetParameter(Parameters.Flow);
            var unit = p?.Units ?? [new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()];
            tser.YAxis = new ChartAxis(chart, DockStyle.Left, true, desc, unit);
            tser.YQuantity = p;
            tser.Title = $"{bgrp.Name}, Flow";
            chart.LeftAxis.Title.Text = tser.YAxis.Title.Text;
            chart.BottomAxis.Title.Text = tser.XAxis.Title.Text;

            return tser;
        }

        /// <summary>
        /// Sets the chart titles, centers the form on its parent and shows it. frmMain parents get
        /// a plain modeless Show, and any other parent, including null, is passed to Show as the
        /// owner.
        /// </summary>
        private static void FinalizeChartDisplay(frmPlotTS frmTS, Model model, Form parent)
        {
            frmTS.EFDC_Chart.MainTitle.Text = model.Title;
            frmTS.EFDC_Chart.SubTitle.Text = "Time Series Inflow/ Outflow Plot";
            Utilities.SetControlCenter(parent, frmTS);
            if (parent is frmMain)
                frmTS.Show();
            else
                frmTS.Show(parent);
        }

        /// <summary>
        /// Plots the model-computed flow through one boundary cell over all output times.
        /// Joined from EE_Boundary.OtherVersion.ViewGroups.cs (another version), the cell found in BoundaryConditionRepository.
        /// </summary>
        public static void View_BC_Flow_Cell(Form parent, Model model, Cell cell)
        {
            // Make sure Cell is in an BC
            BoundaryCell bccell = model.BoundaryConditionRepository.FindBCCell(cell, null);
            // The group is looked up separately from the cell; it supplies the titles and the type
            // tests.
            var bcgroup = model.BoundaryConditionRepository.FindBcGroup(cell);
            // A cell outside every boundary shows a message and stops before the output file is
            // touched.
            if (bccell == null)
            {
                DialogService.Show("Could not find BC cell.");
                return;
            }

            // Without boundary output the method returns without a message.
            if (!model.Results.IsOutputBcReady)
            {
                return;
            }

            var output = model.Results.OutputBC;
            // The output file stays open for the whole time loop and is closed afterwards.
            output.Open();

            EVRALIX.frmPlotTS frm3 = new frmPlotTS(parent, model);
            if (parent is frmMain) (parent as frmMain).SetEventPlotEEChart(frm3);

            EFDCChart chart = frm3.EFDC_Chart;
            EFDCSeries t = new EFDCSeries(chart);
            bool weakAsInflow = ((model.BoundaryConditionRepository.BcGroupStruct.Count > 0 && bcgroup.Type == BoundaryType.Structure) ||
                                 model.BoundaryConditionRepository.BcGroupWR.Count > 0 && bcgroup.Type == BoundaryType.WithdrawalReturn);

            //---- Add model data
            if (model.Results.Times != null)
            {
                for (int j = 0; j < model.Results.Times.Length; j++)
                {
                    // Each output time is loaded for the cell; a failure shows the output's error
                    // message and ends the series.
                    if (!output.Load_BC_Cell(j, cell))
                    {
                        DialogService.Show(string.Format("Could not load output data. {0}", output.ErrorMessage));
                        break;
                    }

                    // Point j is the sum from SumData(1) for this cell at that output time.
                    t.Add(model.Results.Times[j], output.SumData(1));
                }
            }
            output.Close();

            t.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            t.YDockType = DockStyle.Left;

            string title = Utilities.GetDescription(Parameters.Flow);
            Parameter parameter = model.GetParameter(Parameters.Flow);
            // The axis units fall back to m3/s and ft3/s when the Flow parameter is absent.
            var selections = parameter != null
                                 ? parameter.Units
                                 : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };

            t.YAxis = new ChartAxis(chart, DockStyle.Left, true, title, selections);
            t.YQuantity = parameter;
            t.YAxis.Title.Text = "Flow";
            // The series title names the group and the cell's column and row.
            t.Title = string.Format("{0}, Flow [{1},{2}]", bcgroup.Name, cell.Col, cell.Row);

            chart.Add(t);
            chart.LeftAxis.Title.Text = t.YAxis.Title.Text;
            chart.BottomAxis.Title.Text = t.XAxis.Title.Text;

            frm3.EFDC_Chart.MainTitle.Text = model.Title;
            frm3.EFDC_Chart.SubTitle.Text = string.Format("Time Series Inflow/ Outflow Plot, {0}", bcgroup.Name);

            Utilities.SetControlCenter(parent, frm3);

            // With no parent the form opens as a modal dialog.
            if (parent == null)
                frm3.ShowDialog();
            else
                frm3.Show();
        }

        /// <summary>
        /// Matches each model tide to the global constituent table by trimmed name, or by period
        /// within 0.1 s. The reference ID, period and speed are then copied into the model
        /// tide and into matching HARSER entries.
        /// Joined from EE_Boundary.OtherVersion.ViewGroups.cs (another version, on Model.Tides/MTIDE), on the tides of
        /// BoundaryConditionRepository and the TideConstants table.
        /// </summary>
        public static void SetHarmonics(Model model)
        {
            var tides = model.BoundaryConditionRepository.Tides;
            // An absent or empty tide list leaves everything unchanged.
            if (tides == null || tides.Count == 0) return;
            Console.WriteLine("Matching harmonics...");
            for (int i = 0; i < tides.Count; i++)
            {
                // FirstOrDefault takes the first table entry, in table order, that matches by name
                // or by period. For example, a model period of 100.00 s matches a table entry of
                // 100.05 s, because 0.05 is under 0.1.
                var harmonic = TideConstants.Tides
                                   .FirstOrDefault(t => t.Name.Trim().Equals(tides[i].Name.Trim()) || Math.Abs(t.Seconds - tides[i].Period) < 0.1);
                if (harmonic != null)
                {
                    // The model tide takes the ID, period and speed from the table, so its period
                    // is replaced by the table value.
                    tides[i].ID = harmonic.ID;
                    tides[i].Period = harmonic.Seconds;
                    tides[i].Speed = harmonic.Speed;

                    // Only the HARSER tide at the same index i is updated, when its name matches.
                    for (int j = 0; j < model.HARSER.Count; j++)
                    {
                        // Series with no tide array, or with fewer than i + 1 tides, are skipped.
                        var tide = (model.HARSER[j].Tides != null && i < model.HARSER[j].Tides.Length) ? model.HARSER[j].Tides[i] : null;
                        // Backticks are removed from HARSER names before the trimmed comparison.
                        if (tide?.Name != null && tide.Name.Replace("`", "").Trim().Equals(harmonic.Name.Trim()))
                        {
                            tide.ID = harmonic.ID;
                            tide.Period = harmonic.Seconds;
                            tide.Speed = harmonic.Speed;
                        }
                    }
                }
                else
                {
                    // Unmatched tides are reported on the console and left as they were.
                    Console.WriteLine("Warning: Harmonic {0} could not be found in global constituents!", tides[i].Name);
                }
            }
        }

        // Joined from EE_Boundary.OtherVersion.ConcentrationSeries.cs, whose other members are another version of the ones above.
        private static void GetTS_TransportDataSeries(Model model, EFDCChart chart, System.Windows.Forms.DockStyle type,
            string title, TransportDataSeries cser, EFDC.Parameter.Parameter par, int iOpt, bool[] isLayers, double T1, double T2)
        {
            // Series on the caller's dock; the y axis uses the parameter's units, so par must not
            // be null.
            EFDCSeries ser = new (chart)
            {
                YDockType = type,
                XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() }),
                YAxis = new EVRALIX.ChartAxis(chart, type, true, par == null ? title : par.Name, par.Units),
                YQuantity = par
            };
            double value = 0;
            double dz;
            int cnt;
            // Values are read as [time, layer] for k from 0 to KC - 1, so isLayers and GlobalDzc
            // need at least KC entries.
            int KC = model.Grid.KC;

            for (int n = 0; n < cser.Times.Length; n++)
            {
                // Time rows are kept by EFDC_DataSeries.TimeValidInRange for the T1..T2 window.
                if (EFDC_DataSeries.TimeValidInRange(cser.Times, n, cser.Times.Length, T1, T2))
                {
                    // LoadPlt_CSeries always passes 1, so salinity and temperature use this depth
                    // average.
                    if (iOpt == 1) // Depth Average
                    {
                        value = 0;
                        dz = 0;
                        cnt = 0;
                        for (int k = 0; k < KC; k++)
                        {
                            if (cser.Values[n, k] != -999f && isLayers[k])
                            {
                                // Each used layer is weighted by its thickness fraction
                                // GlobalDzc[k]. For example, values 10 and 20 with weights 0.25
                                // and 0.75 give (2.5 + 15) / 1.0 = 17.5.
                                value += cser.Values[n, k] * model.Grid.ControlData.GridVertical.GlobalDzc[k];
                                cnt++;
                                dz += model.Grid.ControlData.GridVertical.GlobalDzc[k];
                            }
                        }
                        // When no layer qualifies, dz stays 0 and the point is plotted as 0.
                        if (dz > 0)
                            value /= dz;
                    }
                    else if (iOpt != 0) // Bottom
                    {
                        value = 0;
                        dz = 0;
                        cnt = 0;
                        for (int k = 0; k < KC; k++)
                        {
                            // cnt < 1 keeps only the first used layer that is not -999, searching
                            // from k = 0.
                            if (cser.Values[n, k] != -999f && isLayers[k] && cnt < 1)
                            {
                                value = cser.Values[n, k];
                                cnt++;
                            }
                        }
                    }

                    // Accepted rows outside the window are pinned to T1 or T2.
                    if (cser.Times[n] < T1)
                    {
                        ser.Add(T1, value);
                    }
                    else if (cser.Times[n] > T2)
                    {
                        ser.Add(T2, value);
                    }
                    else
                    {
                        ser.Add(cser.Times[n], value);
                    }
                }
            }

            // The title is the constituent name followed by the series name.
            ser.Title = string.Format("{0}, {1}", title, cser.Name);
            chart.Add(ser);
        }

        private static void GetTSS(Model model, EFDCChart chart, string title, int iSed, double T1, double T2)
        {
            // The total goes on the right axis, with time in days on the bottom.
            EFDCSeries ser = new (chart)
            {
                YDockType = System.Windows.Forms.DockStyle.Right,
                XAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() })
            };
            EFDC.Parameter.Parameter par = model.GetParameter(Parameters.TSS);
            // The axis name falls back to the title when the TSS parameter is missing.
            ser.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Right, true, par == null ? title : par.Name, par?.Units);
            ser.YQuantity = par;
            double t1 = 0, t2 = 0;
            double value = 0;
            bool hit = false;

            // The loop length comes from the last chart series, and times are read from the series
            // at iSed. Every series from iSed on must therefore have at least that many points,
            // aligned by index.
            for (int n = 0; n < chart.Series[chart.Series.Count - 1].Points.Count; n++)
            {
                t1 = chart.Series[iSed].Points[n].X;
                // Mirrors TimeValidInRange: a point is used inside the window, or next to a
                // neighbour that lies across T1 or T2.
                if (t1 >= T1 && t1 <= T2)
                {
                    hit = true;
                }
                else if (t1 < T1 && n < chart.Series[chart.Series.Count - 1].Points.Count - 1 && chart.Series[iSed].Points[n + 1].X > T1)
                {
                    hit = true;
                }
                else if (t1 > T2 && n > 0 && chart.Series[iSed].Points[n - 1].X < T2)
                {
                    hit = true;
                }
                else
                {
                    hit = false;
                }

                if (hit)
                {
                    value = 0f;
                    // Sums point n of every series from iSed to the end and hides each one, so
                    // only the total stays visible. For example, classes at 3 and 5 give a total
                    // of 8.
                    for (int i = iSed; i < chart.Series.Count; i++)
                    {
                        value = value + chart.Series[i].Points[n].Y;
                        chart.Series[i].Visible = false;
                    }
                    ser.Add(t1, (float)value);

                    // Points outside the window are also placed at the nearest window edge.
                    if (t1 < T1)
                    {
                        ser.Add(T1, value);
                    }
                    else if (t1 > T2)
                    {
                        ser.Add(T2, value);
                    }
                    else
                    {
                        ser.Add(t1, value);
                    }
                }
            }

            ser.Title = "Total Suspended Sediments";
            // The total is added last, after the class series it was built from.
            chart.Add(ser);
        }

    }
}
