/*
 * Builds HTML report sections that describe a Model's settings: vertical layering, run timing,
 * output linkages, active modules, groups of data series, tidal constituents, harmonic series and
 * hydraulic structure equations. Each public method reads only from the Model, or from the series
 * passed in, and writes into its own StringWriter before returning the text. The methods share no
 * state and can be called in any order. Most follow the same shape: WriteReportHeader writes a
 * header, and tables are built from WriteTableRow, WriteTableCategoryRow or raw row markup. They
 * then close with WriteReportFooter when isSeparated is true, or with a horizontal rule when the
 * section is joined into a larger report. Because rows are written as literal HTML, the column
 * count of each header row has to match the cells written by the row loop that follows it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC;

/// <summary>
/// Public class to handle model output generator
/// </summary>
public static partial class Report
{
    /// <summary>
    /// Generate model layer report (HTML)
    /// </summary>
    /// <param name="model"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string VerticalGridReport(Model model, bool isSeparated = true)
    {
        // Writes a settings table whose rows depend on the vertical grid option. When there is
        // more than one layer, it adds a per-layer table giving each layer's fraction or height
        // and how many cells are active in it.
        var content = new StringWriter();
        WriteReportHeader(content, "Vertical Layering", isSeparated);

        // Build vertical layer settings table
        content.WriteLine("<table>");
        // One Grid Type row is written for each of the four listed options; an option value
        // outside them writes no Grid Type row at all.
        switch (model.Grid.ControlData.GridVertical.Option)
        {
            case VerticalGridOption.Standard:
                WriteTableRow(content, "Grid Type", "Standard Sigma vertical grid or single layer depth average");
                break;
            case VerticalGridOption.SigmaZedUserLayers:
                WriteTableRow(content, "Grid Type", "SIGMA-ZED (SGZ) variable number of layers per cell using user specified bottom layer");
                break;
            case VerticalGridOption.SigmaZedEqualThickness:
                WriteTableRow(content, "Grid Type", "SIGMA-ZED (SGZ) variable number of layers per cell by matching uniform thickness through the water column");
                break;
            case VerticalGridOption.SigmaZedUserThicknesses:
                WriteTableRow(content, "Grid Type", "SIGMA-ZED (SGZ) user defined layer thicknesses, starting at the water surface");
                break;
        }

        // Every SIGMA-ZED option reports KC as a maximum, since the layer count can vary by cell,
        // together with its minimum layer count and surface rise; the standard grid reports KC as
        // the single layer count.
        if (model.Grid.ControlData.GridVertical.Option != VerticalGridOption.Standard)
        {
            // Subgrid
            WriteTableRow(content, "Maximum Number of Vertical Layers (KC)", model.Grid.KC.ToString());
            WriteTableRow(content, "Minimum Number of Layers", model.Grid.ControlData.GridVertical.SigmaZed.MinimumLayers.ToString());
            WriteTableRow(content, "Water Surface Rise when Assigning Layers (m)", model.Grid.ControlData.GridVertical.SigmaZed.DepthAdjustment.ToString());
            // The rescaling minimum taken from MINKV is reported only for the equal-thickness
            // option.
            if (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedEqualThickness)
            {
                WriteTableRow(content, "Minimum Number of Layers for Rescaling", model.Grid.MINKV.ToString());
            }
        }
        else
        {
            WriteTableRow(content, "Number of Vertical Layers (KC)", model.Grid.KC.ToString());
        }
        content.WriteLine("</table><br><br>");

        // Build vertical grid layer details table
        if (model.Grid.KC > 1)
        {
            content.WriteLine("<table>");
            // Under user-defined thicknesses the second column holds heights in metres rather than
            // fractions; both cases read the same GlobalDzc array, so only the header label
            // changes.
            if (model.Grid.ControlData.GridVertical.Option != VerticalGridOption.SigmaZedUserThicknesses)
            {
                content.WriteLine("<tr><th>Layer #</th><th>Layer Fraction</th><th>Number of Active Cells<br>in the Layer</th></tr>");
            }
            else
            {
                content.WriteLine("<tr><th>Layer #</th><th>Layer Height (m)</th><th>Number of Active Cells<br>in the Layer</th></tr>");
            }

            // sumFraction accumulates over all layers to give the total row under the table;
            // wetCells is reset to zero for every layer before its cells are counted.
            double sumFraction = 0;
            double wetCells = 0;
            // Layers are listed from the top, index KC-1 shown as KC, down to the bottom, index 0
            // shown as 1. Example: KC = 3 writes rows numbered 3, 2 and 1 in that order.
            for (var k = model.Grid.KC - 1; k > -1; k--)
            {
                sumFraction += model.Grid.ControlData.GridVertical.GlobalDzc[k];
                wetCells = 0;
                // Counts cells l from 0 to LC-1 whose DZCK value for layer k is positive; a cell
                // with zero there is left out of that layer's count.
                for (var l = 0; l < model.Grid.LC; l++)
                {
                    if (model.Grid.DZCK(l, k) > 0)
                    {
                        wetCells++;
                    }
                }
                // The layer number is formatted without decimals and the fraction or height with
                // four decimals; the count is printed as written by the double.
                content.WriteLine("<tr><td align='center'>{0:N0}</td><td align='center'>{1:F4}</td><td align='right'>{2}</td></tr>", k + 1, model.Grid.ControlData.GridVertical.GlobalDzc[k], wetCells);
            }

            if (model.Grid.ControlData.GridVertical.Option != VerticalGridOption.SigmaZedUserThicknesses)
            {
                // For fraction-based grids the fractions must add to 1 within 0.0001. Example:
                // 0.2, 0.3 and 0.5 give 1.0000 and no error row, while 0.2, 0.3 and 0.4 give
                // 0.9000 and add an error row.
                content.WriteLine("<tr><td align='right'>{0}</td><td align='center'><b>{1:F4}</b></td></tr>", "Sum:", sumFraction);
                if (Math.Abs(sumFraction - 1d) > 0.0001)
                {
                    WriteTableRow(content, "Error", "Sum of all layer fraction should be 1.0!");
                }
            }
            else
            {
                // For user thicknesses the sum is the total depth the layers cover, so it is not
                // checked against 1.
                content.WriteLine("<tr><td align='right'>{0}</td><td align='center'><b>{1:F4}</b></td></tr>", "Defined Depth (m):", sumFraction);
            }
            content.WriteLine("</table>");
        }

        // Standalone reports get the footer; embedded sections end with a rule so that
        // concatenated sections stay visibly apart.
        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }

    /// <summary>
    /// Turns a time-step bound into report text: a positive value prints as its number, while zero
    /// or a negative value means the bound is left to the engine. Example: 0 gives "Resolved by
    /// EFDC+" and 0.5 gives "0.5".
    /// </summary>
    private static string DescribeResolvedByEngine(double value)
    {
        return value > 0 ? value.ToString() : "Resolved by EFDC+";
    }

    /// <summary>
    /// Model Timing Report (HTML)
    /// </summary>
    /// <param name="model"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string TimingReport(Model model, bool isSeparated = true)
    {
        // The base date string comes from the run control, with BASETIME appended after a space
        // when it has text, and is then parsed into date.
        var date = new DateTime(DateTime.Now.Year, 1, 1);
        var basetimeStr = model.JsonInputData.RunControl.Timing.BaseDateString;
        if (!string.IsNullOrWhiteSpace(model.Timing.BASETIME)) basetimeStr = basetimeStr + " " + model.Timing.BASETIME;
        DateTime.TryParse(basetimeStr, out date);
        // StartTime is counted in days from the parsed base date and time.
        var startDate = date.AddDays(model.JsonInputData.RunControl.Timing.StartTime);
        // The run length is NumberRefPeriods times RefTimePeriod in seconds, as the hours row
        // below divides it by 3600, converted to days by dividing by 86400. Example: 10 periods of
        // 86400 s end 10 days after the start.
        var endDate = startDate.AddDays(model.JsonInputData.RunControl.Timing.NumberRefPeriods * model.JsonInputData.RunControl.Timing.RefTimePeriod / 86400d);

        var content = new StringWriter();
        WriteReportHeader(content, "Model Timing", isSeparated);

        content.WriteLine("<table>");
        WriteTableCategoryRow(content, "Simulation Period");
        WriteTableRow(content, "Time of Start (days)", model.JsonInputData.RunControl.Timing.StartTime.ToString());
        WriteTableRow(content, "Number of Reference Periods", model.JsonInputData.RunControl.Timing.NumberRefPeriods.ToString());
        WriteTableRow(content, "Duration of Reference Period (hours)", (model.JsonInputData.RunControl.Timing.RefTimePeriod / 3600d).ToString());
        // The Base Date row prints the stored BaseDate, whereas Date Start and Date End are
        // derived from the parsed string that can also carry BASETIME.
        WriteTableRow(content, "Base Date", model.JsonInputData.RunControl.Timing.BaseDate.ToString(StringConstants.FormatDateTime));
        WriteTableRow(content, "Date Start", startDate.ToString(StringConstants.FormatDateTime));
        WriteTableRow(content, "Date End", endDate.ToString(StringConstants.FormatDateTime));

        // A positive solution method Option with dynamic stepping reads the two-time-level
        // settings, and Option 0 with dynamic stepping reads the three-time-level settings. Every
        // other case, including dynamic stepping with a negative Option, is reported as a fixed
        // time step.
        if (model.HydroModule.ControlData.SolutionMethod.Option > 0 && model.IsDynamicTimeStep)
        {
            WriteTableCategoryRow(content, "Dynamic Time Step Options");
            WriteTableRow(content, "Minimum Time Step (seconds)", model.HydroModule.ControlData.SolutionMethod.TimeStep.ToString());
            WriteTableRow(content, "Safety Factor", model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor.ToString());
            WriteTableRow(content, "Number of Ramp-up Loops", model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations.ToString());
            WriteTableRow(content, "Maximum dH/dT", model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.DepthChangeFactor.ToString());
            WriteTableRow(content, "Minimum Number of Iterations Before Increasing Delta T", model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations.ToString());
            WriteTableRow(content, "Maximum Time Step (seconds)", model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds.ToString());
        }
        else if (model.HydroModule.ControlData.SolutionMethod.Option == 0 && model.IsDynamicTimeStep)
        {
            // The three-time-level stepping settings are read once here and reused by each row
            // below.
            var stepping = model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.DynamicStepping;
            WriteTableCategoryRow(content, "Dynamic Time Adjustment Options");
            WriteTableRow(content, "Adjustment Method", "Stability Criteria");
            WriteTableRow(content, "Time Step (seconds)", model.HydroModule.ControlData.SolutionMethod.TimeStep.ToString());
            // The minimum and maximum bounds here may be zero or negative, in which case the
            // report says the engine resolves them instead of printing a number.
            WriteTableRow(content, "Minimum Time Step (seconds)", DescribeResolvedByEngine(stepping.MinTimeStepSeconds));
            WriteTableRow(content, "Maximum Time Step (seconds)", DescribeResolvedByEngine(stepping.MaxTimeStepSeconds));
            WriteTableRow(content, "Safety Factor", stepping.SafetyFactor.ToString());
            WriteTableRow(content, "Number of Ramp-up Loops", stepping.RampupIterations.ToString());
            WriteTableRow(content, "Maximum dH/dT", stepping.DepthChangeFactor.ToString());
            WriteTableRow(content, "Minimum Number of Iterations Before Increasing Delta T", stepping.GrowthMinIterations.ToString());
        }
        else
        {
            WriteTableCategoryRow(content, "Fixed Time Steps");
            WriteTableRow(content, "Time Step (seconds)", model.HydroModule.ControlData.SolutionMethod.TimeStep.ToString());
        }
        content.WriteLine("</table>");

        return content.ToString();
    }

    /// <summary>
    /// Model Linkage Report (HTML)
    /// </summary>
    /// <param name="model"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string LinkageReport(Model model, bool isSeparated = true)
    {
        // Writes three sections, for EFDC+ Explorer, NetCDF and WASP linkage. Explorer details
        // beyond the on/off row appear only when that linkage is enabled.
        var content = new StringWriter();
        WriteReportHeader(content, "EFDC+ Model Linkage Settings", isSeparated);
        content.WriteLine("<table>");
        WriteTableCategoryRow(content, "EFDC+ Explorer Linkage");

        if (model.JsonInputData.Linkages.Explorer.Enable)
        {
            WriteTableRow(content, "Use EE Linkage", "Yes");
            WriteTableRow(content, "Linkage Output Frequency (minutes)", model.JsonInputData.Linkages.Explorer.Interval.ToString());

            // Sediment bed linkage rows appear only when sediment transport is on.
            if (model.IsSedimentOn)
            {
                if (model.JsonInputData.Linkages.Explorer.SedimentBedFrequency > 0)
                {
                    WriteTableRow(content, "Use EE Sediment Bed Linkage", "Yes");
                    // The bed output interval is a multiple of the linkage interval. Example:
                    // SedimentBedFrequency 4 with Interval 15 minutes gives 60 minutes.
                    float bedFrequency = model.JsonInputData.Linkages.Explorer.SedimentBedFrequency * (float)model.JsonInputData.Linkages.Explorer.Interval;
                    WriteTableRow(content, "Sediment Bed Linkage Frequency (minutes)", bedFrequency.ToString());
                }
                else
                {
                    WriteTableRow(content, "Use EE Sediment Bed Linkage", "No");
                }
            }

            if (model.IsWaterQualityOn)
            {
                // The RPEM row needs WQModule, its RPEM submodule and a positive NRPEMEE; if any
                // is missing it reports No. Example: NRPEMEE 2 with a 30-minute interval gives
                // 60.0000.
                if (model.WQModule != null && model.WQModule.SubModules.RPEM != null && model.WQModule.SubModules.RPEM.NRPEMEE > 0)
                {
                    WriteTableRow(content, "Use EE RPEM Linkage", "Yes");
                    float rpemFrequency = model.WQModule.SubModules.RPEM.NRPEMEE * (float)model.JsonInputData.Linkages.Explorer.Interval;
                    WriteTableRow(content, "RPEM Linkage Frequency (minutes)", rpemFrequency.ToString("F4"));
                }
                else
                {
                    WriteTableRow(content, "Use EE RPEM Linkage", "No");
                }

                // Sediment diagenesis linkage is signalled by a negative ISSDBIN, whose magnitude
                // is the multiple of the linkage interval. Example: ISSDBIN -3 with a 10-minute
                // interval gives 30.0000, while zero or a positive ISSDBIN reports No.
                if (model.WQModule != null && model.WQModule.SubModules.SD != null && model.WQModule.SubModules.SD.ISSDBIN < 0)
                {
                    WriteTableRow(content, "Use EE Sediment Diagenesis Linkage", "Yes");
                    double sdFrequency = Math.Abs(model.WQModule.SubModules.SD.ISSDBIN) * (float)model.JsonInputData.Linkages.Explorer.Interval;
                    WriteTableRow(content, "Sediment Diagenesis Linkage Frequency (minutes)", sdFrequency.ToString("F4"));
                }
                else
                {
                    WriteTableRow(content, "Use EE Sediment Diagenesis Linkage", "No");
                }
            }

            // The domain snapshot count is shown only when high-frequency domain output is
            // enabled.
            if (model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable)
            {
                WriteTableRow(content, "Use High Frequency Domain Output", "Yes");
                WriteTableRow(content, "Number of High Frequency Snapshot Periods", model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Count.ToString());
            }
            else
            {
                WriteTableRow(content, "Use High Frequency Domain Output", "No");
            }

            // When enabled, the location count is the length of the X list of the first subset
            // only, and 0 is shown when there is no subsets list. When disabled, no row is written
            // for time series locations.
            if (model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable)
            {
                if (model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets != null)
                {
                    WriteTableRow(content, "Number of High Frequency Time Series Locations", model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[0].Cells.X.Count.ToString("F0"));
                }
                else
                {
                    WriteTableRow(content, "Number of High Frequency Time Series Locations", "0");
                }
            }
        }
        else
        {
            WriteTableRow(content, "Use EE Linkage", "Not Used");
        }

        WriteTableCategoryRow(content, "NetCDF Linkage");
        if (model.JsonInputData.Linkages.NetcdfOut.Enable)
        {
            WriteTableRow(content, "NetCDF Linkage", "Output NetCDF Files");
        }
        else
        {
            WriteTableRow(content, "NetCDF Linkage", "Not Used");
        }

        WriteTableCategoryRow(content, "WASP Linkage");
        // WASP files are reported as generated for any positive Option; zero or a negative Option
        // reads Not Used.
        if (model.JsonInputData.Linkages.Wasp.Option > 0)
        {
            WriteTableRow(content, "WASP Linkage", "WASP Files will be generated");
        }
        else
        {
            WriteTableRow(content, "WASP Linkage", "Not Used");
        }
        content.WriteLine("</table>");

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }

    public static string ActiveModuleReport(Model model, bool isSeparated = true)
    {
        // Writes a table for the advective transport scheme and a table of the on/off state of
        // each constituent and process module. Usage hints follow when the report stands alone.
        var content = new StringWriter();
        WriteReportHeader(content, "Active Modules", isSeparated);

        var constituents = model.JsonInputData.Constituents;
        // globalLOE is false when GlobalTransport is null, because the lifted comparison of null
        // with 0 evaluates to false.
        var globalLOE = constituents.GlobalTransport?.Option > 0;
        var antiDiffusion = 0;
        var fluxCorrector = 0;
        // The anti-diffusion and flux-corrector flags come from the first enabled constituent that
        // has settings, in this order: salinity, temperature, tracer, chemical fate, sediments,
        // eutrophication. Later constituents are not consulted; with none enabled, both flags stay
        // 0 and report No.
        if (model.IsSalinityOn && constituents.Salinity != null)
        {
            antiDiffusion = constituents.Salinity.AntiDiffusion;
            fluxCorrector = constituents.Salinity.FluxCorrector;
        }
        else if (model.IsTemperatureOn && constituents.Temperature != null)
        {
            antiDiffusion = constituents.Temperature.AntiDiffusion;
            fluxCorrector = constituents.Temperature.FluxCorrector;
        }
        else if (model.TracerModule.Enabled && constituents.Tracer != null)
        {
            antiDiffusion = constituents.Tracer.AntiDiffusion;
            fluxCorrector = constituents.Tracer.FluxCorrector;
        }
        else if (model.ChemFate.Enabled && constituents.ChemicalFate != null)
        {
            antiDiffusion = constituents.ChemicalFate.AntiDiffusion;
            fluxCorrector = constituents.ChemicalFate.FluxCorrector;
        }
        else if (model.IsSedimentOn && constituents.Sediments != null)
        {
            antiDiffusion = constituents.Sediments.AntiDiffusion;
            fluxCorrector = constituents.Sediments.FluxCorrector;
        }
        else if (model.IsWaterQualityOn && constituents.Eutrophication != null)
        {
            antiDiffusion = constituents.Eutrophication.AntiDiffusion;
            fluxCorrector = constituents.Eutrophication.FluxCorrector;
        }

        content.WriteLine("<h2>Advective Transport Scheme</h2>");
        content.WriteLine("<table>");
        // Under global ULTIMATE-QUICKEST the two corrections show N/A; otherwise upwind is shown
        // and any positive flag reads Yes. The trailing flag passed to WriteTableRow is true only
        // for a Yes under upwind.
        WriteTableRow(content, "Scheme", globalLOE ? "ULTIMATE-QUICKEST" : "Upwind");
        WriteTableRow(content, "Anti-Diffusion Correction", globalLOE ? "N/A" : (antiDiffusion > 0 ? "Yes" : "No"), antiDiffusion > 0 && !globalLOE);
        WriteTableRow(content, "Flux Corrector", globalLOE ? "N/A" : (fluxCorrector > 0 ? "Yes" : "No"), fluxCorrector > 0 && !globalLOE);
        content.WriteLine("</table>");

        content.WriteLine("<h2>Constituent Modules</h2>");
        content.WriteLine("<table>");
        WriteTableRow(content, "Salinity", model.IsSalinityOn ? "Yes" : "No", model.IsSalinityOn);
        WriteTableRow(content, "Temperature", model.IsTemperatureOn ? "Yes" : "No", model.IsTemperatureOn);
        WriteTableRow(content, "Ice", model.IsIceOn ? "Yes" : "No", model.IsIceOn);
        WriteTableRow(content, "Tracer", model.TracerModule.Enabled ? $"Yes (Classes: {model.TracerModule.ClassCount})" : "No", model.TracerModule.Enabled);
        WriteTableRow(content, "Shellfish Farm", model.IsShellfishFarmOn ? "Yes" : "No", model.IsShellfishFarmOn);
        WriteTableRow(content, "Shellfish Larvae Transport", model.IsShellfishOn ? "Yes" : "No", model.IsShellfishOn);
        // A positive NSEDFLUME labels the sediment row SEDZLJ, and otherwise it is labelled
        // Original; both show NSXD as the class count when sediment is on.
        if (model.SedimentBed.NSEDFLUME > 0)
        {
            WriteTableRow(content, "SEDZLJ Sediments", model.IsSedimentOn ? $"Yes (Classes: {model.NSXD})" : "No", model.IsSedimentOn);
        }
        else
        {
            WriteTableRow(content, "Original Sediments", model.IsSedimentOn ? $"Yes (Classes: {model.NSXD})" : "No", model.IsSedimentOn);
        }

        WriteTableRow(content, "Chemical Fate and Transport", model.ChemFate.Enabled ? $"Yes (Classes: {model.ChemFate.ClassCount})" : "No", model.ChemFate.Enabled);
        // The nutrient count takes water quality classes with positive ISTRWQ, leaving out COD,
        // DO, POC and ammonia, and a null class list counts 0. The biota count is the active
        // phytoplankton classes, 0 when the submodule or its list is null.
        var numNut = model.WQModule.Classes?.Count(c => c.ISTRWQ > 0 && c.ParID != Parameters.COD && c.ParID != Parameters.DO && c.ParID != Parameters.POC && c.ParID != Parameters.Ammonia) ?? 0;
        var numBio = model.WQModule.SubModules.Phyto?.Classes?.Count(c => c.IsActive) ?? 0;
        WriteTableRow(content, "Eutrophication", model.IsWaterQualityOn ? $"Yes (Nutrients: {numNut}, Biota: {numBio})" : "No", model.IsWaterQualityOn);
        // This row follows ISRPEM > 0 alone, whether or not eutrophication is reported as on.
        WriteTableRow(content, "Rooted Plants and Epiphytes", model.WQModule.ISRPEM > 0 ? "Yes" : "No", model.WQModule.ISRPEM > 0);

        WriteTableRow(content, "Zooplankton", model.IsZooplanktonOn ? "Yes" : "No", model.IsZooplanktonOn);
        WriteTableRow(content, "Waves", model.IsWaveOn ? "Yes" : "No", model.IsWaveOn);
        WriteTableRow(content, "Lagrangian Particle Tracking", model.IsLPTOn ? "Yes" : "No", model.IsLPTOn);
        WriteTableRow(content, "Propwash", model.IsPropWashOn ? "Yes" : "No", model.IsPropWashOn);
        // Any option other than Standard is reported as Sigma-ZED, and this row carries no
        // trailing flag.
        WriteTableRow(content, "Vertical Grid", model.Grid.ControlData.GridVertical.Option == VerticalGridOption.Standard ? "Sigma Stretch" : "Sigma-ZED (SGZ)");
        WriteTableRow(content, "EFDC+ Model", "EFDC+");
        content.WriteLine("</table>");

        if (isSeparated)
        {
            // The hints are written only for a standalone report, ahead of the footer.
            content.WriteLine("Hints:<ul>");
            content.WriteLine("<li>Right click on the <b>Modules</b> section to turn on/off modules.</li>");
            content.WriteLine("<li>Right click on each individual module for the module settings.</li>");
            content.WriteLine("</ul>");
        }

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }

    /// <summary>
    /// Writes one table for a list of data series, with columns chosen by an exact match on the
    /// group name. Names outside the listed ones get a generic six-column layout whose average has
    /// no unit label. Accepts any DataSeries subtype.
    /// </summary>
    public static string DataSeriesGroup<T>(Model model, List<T> series, string name, string notes = "", bool isSeparated = true) where T : DataSeries
    {
        var unit = "";

        var content = new StringWriter();
        WriteReportHeader(content, name, isSeparated);

        // A null list prints an empty count and an empty list prints 0; in both cases no table is
        // written.
        content.WriteLine("Number of Data Series: <b>{0}</b>", series?.Count);
        if (series?.Count > 0)
        {
            content.WriteLine("<table>");
            if (name.Equals("Rating Curves"))
            {
                content.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Number of<br>Records</th></tr>");
            }
            else if (name.Equals("Eutrophication Data Series"))
            {
                // The average column of the eutrophication group is labelled with the first unit
                // of the first series, or left blank when that series has no units.
                unit = series[0].Units != null && series[0].Units.Length > 0 ? series[0].Units[0] : "";
                content.WriteLine("<tr><th>Series No.</th><th>Data Series</th><th>Series Name</th><th>Number of<br>Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th><th>Average<br>({0})</th></tr>", unit);
            }
            else if (name.Equals("Wind Data Series") || name.Equals("Atmospheric Data Series") || name.Equals("Eutrophication Data Series"))
            {
                content.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Number of<br>Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th></tr>");
            }
            else if (name.Equals("Flow Data Series"))
            {
                content.WriteLine("<tr><th style=\"text-align:center\">Series No.</th><th style=\"text-align:center\">Series Name</th><th style=\"text-align:center\">Number of<br>Records</th><th style=\"text-align:center\">From Day<br>(Julian)</th><th style=\"text-align:center\">To Day<br>(Julian)</th><th style=\"text-align:center\">Average<br>(m<sup>3</sup>/s)</th></tr>");
            }
            else if (name.Equals("Water Level Data Series"))
            {
                content.WriteLine("<tr><th style=\"text-align:center\">Series No.</th><th style=\"text-align:center\">Series Name</th><th style=\"text-align:center\">Number of<br>Records</th><th style=\"text-align:center\">From Day<br>(Julian)</th><th style=\"text-align:center\">To Day<br>(Julian)</th><th style=\"text-align:center\">Average<br>(m)</th></tr>");
            }
            else if (name.Equals("Salinity Data Series"))
            {
                content.WriteLine("<tr><th style=\"text-align:center\">Series No.</th><th style=\"text-align:center\">Series Name</th><th style=\"text-align:center\">Number of<br>Records</th><th style=\"text-align:center\">From Day<br>(Julian)</th><th style=\"text-align:center\">To Day<br>(Julian)</th><th style=\"text-align:center\">Average<br>(ppt)</th></tr>");
            }
            else
            {
                content.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Number of<br>Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th><th>Average</th></tr>");
            }

            // i numbers rows from 1 and grows only when a row is written, so skipped null items
            // leave no gap in the numbering.
            var i = 0;
            foreach (var item in series)
            {
                if (name.Equals("Rating Curves"))
                {
                    content.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>",
                        ++i, item.Name, item.RowCnt);
                }
                else if (name.Equals("Eutrophication Data Series"))
                {
                    if (item != null)
                    {
                        // Date and average cells need a non-empty Times with at least RowCnt
                        // entries, so that Times[RowCnt-1] is in range. Example: RowCnt 5 needs
                        // five times and shows Times[0] and Times[4]; otherwise the row keeps the
                        // name and count with blank date cells.
                        if (item.Times != null && item.Times.Length > 0 && (item.RowCnt > 0 && item.Times.Length > item.RowCnt - 1))
                        {
                            // Eutrophication rows report LayerTotal over the range double.MinValue
                            // to double.MaxValue, while the other groups report LayerAverage over
                            // the same range; both are printed with six decimals.
                            content.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
                                ++i, item.MassLoading ? "Mass Loading" : "Concentration", item.Name, item.RowCnt, item.Times[0], item.Times[item.RowCnt - 1], item.LayerTotal(double.MinValue, double.MaxValue).ToString("F6"));
                        }
                        else
                        {
                            content.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td></tr>",
                                ++i, item.MassLoading ? "Mass Loading" : "Concentration", item.Name, item.RowCnt, "", "");
                        }
                    }
                }
                else
                {
                    if (item != null)
                    {
                        if (item.Times != null && item.Times.Length > 0 && (item.RowCnt > 0 && item.Times.Length > item.RowCnt - 1))
                        {
                            // Wind and atmospheric rows carry no average cell, matching their
                            // five-column header.
                            if (name.Equals("Wind Data Series") || name.Equals("Atmospheric Data Series") || name.Equals("Eutrophication Data Series"))
                            {
                                content.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                                    ++i, item.Name, item.RowCnt, item.Times[0], item.Times[item.RowCnt - 1]);
                            }
                            else if (name.Equals("Water Level Data Series"))
                            {
                                // Water level rows print the first and last times with three
                                // decimals; the other groups print them as stored.
                                content.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3:F3}</td><td class=\"lbl\">{4:F3}</td><td class=\"lbl\">{5}</td></tr>",
                                    ++i, item.Name, item.RowCnt, item.Times[0], item.Times[item.RowCnt - 1], item.LayerAverage(double.MinValue, double.MaxValue).ToString("F6"));
                            }
                            else
                            {
                                content.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td></tr>",
                                    ++i, item.Name, item.RowCnt, item.Times[0], item.Times[item.RowCnt - 1], item.LayerAverage(double.MinValue, double.MaxValue).ToString("F6"));
                            }
                        }
                        else
                        {
                            // Series without usable times still list their name and record count,
                            // with empty date cells.
                            content.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                                ++i, item.Name, item.RowCnt, "", "");
                        }
                    }
                }
            }

            content.WriteLine("</table>");
        }

        // The notes text goes into the HTML as given, so any markup it holds is rendered.
        if (!string.IsNullOrEmpty(notes))
        {
            content.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
        }

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }


    /// <summary>
    /// Report of Harmonic Tides
    /// </summary>
    /// <param name="m_model"></param>
    /// <param name="name"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string HarmonicTides(Model m_model, string name, bool isSeparated = true)
    {
        var content = new StringWriter();
        WriteReportHeader(content, name, isSeparated);

        // The counts come from the repository's tide constituents and from the model's HARSER
        // collection respectively.
        content.WriteLine("Number of Tidal Constituents: <b>{0}</b><br>", m_model.BoundaryConditionRepository.Tides.Count);
        content.WriteLine("Number of Harmonic Series: <b>{0}</b><br>", m_model.HARSER.Count);
        content.WriteLine("Station Specific Parameters:");
        // The constituent table lists name, speed and period in days, numbered from 1, and is
        // omitted when the repository holds no tides.
        if (m_model.BoundaryConditionRepository.Tides.Count > 0)
        {
            content.WriteLine("<table>");
            content.WriteLine("<tr><th>ID</th><th>Name</th><th>Speed</th><th>Period (days)</th></tr>");

            int i = 0;
            foreach (var item in m_model.BoundaryConditionRepository.Tides)
            {
                content.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td></tr>",
                    ++i, item.Name, item.Speed, item.Days);
            }

            content.WriteLine("</table>");
        }

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }

    /// <summary>
    /// Report of one harmonic series
    /// </summary>
    /// <param name="series"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string HarmonicSeries(Model m_model, HarmonicDataSeries series, bool isSeparated = true)
    {
        var content = new StringWriter();
        WriteReportHeader(content, "Harmonic Series", isSeparated);

        // The table needs both tides in the repository and a tide list on the series; its rows
        // come from the series' own tides, not the repository's.
        if (m_model.BoundaryConditionRepository.Tides.Count > 0 && series.Tides != null)
        {
            content.WriteLine("<table>");
            content.WriteLine("<tr><th>ID</th><th>Name</th><th>Speed (Deg/hr)</th><th>Amp1 (m)</th><th>Pha1 (sec.)</th><th>PFX</th></tr>");

            int i = 0;
            foreach (var item in series.Tides)
            {
                // The PFX column is written as 0 for every row.
                content.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td></tr>",
                    ++i, item.Name, item.Speed, item.Amplitude1, item.Phase1, 0);
            }
            content.WriteLine("</table>");
        }

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }

    /// <summary>
    /// Report of Hydraulic Structure Equation Group
    /// </summary>
    /// <param name="model"></param>
    /// <param name="name"></param>
    /// <param name="isSeparated"></param>
    /// <returns></returns>
    public static string EquationGroup(Model model, string name, bool isSeparated = true)
    {
        var content = new StringWriter();
        WriteReportHeader(content, name, isSeparated);

        // The count and rows cover every entry of HYDSTR; with none, the table holds only its
        // header row.
        content.WriteLine("Number of Equations: <b>{0}</b>", model.HYDSTR.Count);
        content.WriteLine("<table>");
        content.WriteLine("<tr><th>Equation No.</th><th>Equation Name</th><th>Structure Type</th></tr>");
        var i = 0;
        foreach (var item in model.HYDSTR)
        {
            // GetHydStructureType supplies the structure type, and GetDescription gives the text
            // shown in the third column.
            var type = GetHydStructureType(item);
            content.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
                ++i, item.ControlData.Name, type.GetDescription());
        }
        content.WriteLine("</table>");

        if (isSeparated)
        {
            WriteReportFooter(content);
        }
        else
        {
            content.WriteLine("<hr>");
        }
        return content.ToString();
    }
}
