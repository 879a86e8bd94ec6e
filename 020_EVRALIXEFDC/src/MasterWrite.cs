/*
 * Writes model input data as fixed-width text columns. The static format helpers build
 * composite-format strings whose doubled braces leave a single right-aligned placeholder after a
 * leading space. The open-boundary writers walk boundary groups, keep only those on the requested
 * face or type, skip cells whose column index is zero, and write one line per cell that ends with
 * the group number and "! name". WriteToFile_new first adjusts timing and linkage options through
 * TimingValidate. It then passes one shared writer context to every registered card in order and
 * reports any exception instead of rethrowing it.
 */
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC.Input.Cards;

namespace EVRALIX.EFDC;

public class MasterWrite
{
    public static string formatIndent = "   ";

    /// <summary>
    /// The doubled braces survive string.Format as literal braces, so a ValueLength of 10 yields "
    /// {0,10}", a right-aligned field of width 10 after one space.
    /// </summary>
    public static string formatVal = string.Format(" {{0,{0}}}", Settings.ValueLength);

    public static string formatInt = string.Format(" {{0,{0}:D}}", Settings.ValueLength);

    public static string FormatInt(int length) => string.Format(" {{0,{0}:D}}", length);

    public static string FormatFloat(int length) => string.Format(" {{0,{0}:F}}", length);

    /// <summary>
    /// For example, FormatFloat(10, 3) yields " {0,10:F3}", so 1.5 is written as a space followed
    /// by "     1.500".
    /// </summary>
    public static string FormatFloat(int length, int prec) => string.Format(" {{0,{0}:F{1}}}", length, prec);

    public static string FormatExp(int length) => string.Format(" {{0,{0}:E1}}", length);

    public static string FormatExp(int length, int prec) => string.Format(" {{0,{0}:E{1}}}", length, prec);

    /// <summary>
    /// Precision is capped at six significant digits: a length of 9 gives " {0,9:G6}", and a length
    /// of 4 gives " {0,4:G4}".
    /// </summary>
    public static string FormatExpG(int length)
    {
        var max = Math.Min(length, 6);
        return string.Format(" {{0,{0}:G{1}}}", length, max);
    }

    public static void WriteLevelBoundaryGroup(StreamWriter fo,
        Model model,
        BoundaryConditions.BoundaryType type,
        string fmtInt1st,
        string fmtInt,
        InputFormat fileFormat = InputFormat.EEMS10)
    {
        fmtInt = " {0,7:D}";
        foreach (var group in model.BoundaryConditionRepository.BcGroupLevel)
            if (group.Type == type)
            {
                // The forcing layout adds the tertiary id and tangential factor columns and starts
                // the line with fmtInt1st; the other layout starts with the indent plus fmtInt.
                var isForcingFormat = model.JsonInputData.boundary_conditions.openbc.ForcingType > 0 || model.IsEFDC_EVRALIX;
                foreach (var cell in group.Cells)
                    if (cell.Options.column_idx != 0 && cell.Type == type)
                    {
                        fo.Write(isForcingFormat ? fmtInt1st : formatIndent + fmtInt, cell.Options.column_idx);
                        fo.Write(fmtInt, cell.Options.row_idx);
                        fo.Write(fmtInt, group.Options.FlowMultiplier);
                        fo.Write(fmtInt, group.Options.ResidualFlowMethod);
                        fo.Write(fmtInt, cell.Options.SecondaryId);
                        fo.Write(fmtInt, cell.Options.PrimaryId);
                        if (isForcingFormat)
                        {
                            fo.Write(fmtInt, cell.Options.TertiaryId);
                            // The tangential factor uses default formatting in a width of 10, and
                            // group.Index is the group's stored index rather than its position.
                            fo.WriteLine(" {0,10} {1,10:D} ! {2}",
                                cell.Options.TangentialFactor,
                                group.Index,
                                group.Options.Name);
                        }
                        else
                            fo.WriteLine(" {0,10:D} ! {1}", group.Index, group.Options.Name);
                    }
            }
    }

    /// <summary>
    /// Writes the same per-cell layout as WriteLevelBoundaryGroup, but reads groups from the
    /// open-boundary input. The group number is the 1-based position in openbc.Groups.
    /// </summary>
    public static void WriteLevelBoundaryGroupFromJson(StreamWriter fo,
        Model model,
        OpenBoundaries openbc,
        FaceType face)
    {
        // The column index gets two leading spaces in the EFDC-EVRALIX layout and four otherwise,
        // so the first column lines up in both layouts.
        var fmtInt = "  {0,7:D}";
        var fmtInt2 = "    {0,7:D}";
        var fmtInt1st = " {0,7:D}";
        var isIsEfdcEvralixFormat = openbc.ForcingType > 0 || model.IsEFDC_EVRALIX;

        var groupIndex = 0;
        foreach (var group in openbc.Groups)
        {
            // The counter is incremented before the face test, so numbering counts every group.
            // For groups [north, south, north], the north lines are labelled 1 and 3.
            groupIndex++;

            if (group.Face == face)
                foreach (var cell in group.GroupCells)
                    if (cell.column_idx != 0)
                    {
                        fo.Write(isIsEfdcEvralixFormat ? fmtInt : fmtInt2, cell.column_idx);
                        fo.Write(fmtInt1st, cell.row_idx);
                        fo.Write(fmtInt1st, group.FlowMultiplier);
                        fo.Write(fmtInt1st, group.ResidualFlowMethod);
                        fo.Write(fmtInt1st, cell.SecondaryId);
                        fo.Write(fmtInt1st, cell.PrimaryId);
                        if (isIsEfdcEvralixFormat)
                        {
                            fo.Write(fmtInt1st, cell.TertiaryId);
                            fo.WriteLine(" {0,10} {1,10:D} ! {2}",
                                cell.TangentialFactor,
                                groupIndex,
                                group.Name);
                        }
                        else
                            fo.WriteLine(" {0,10:D} ! {1}", groupIndex, group.Name);
                    }
        }
    }


    /// <summary>
    /// Writes one location line per valid cell: i, j, smoothing steps, then the time-series index
    /// for each of seven constituents, followed by the 1-based group position.
    /// </summary>
    public static void WriteOpenBcLocationFromJson(StreamWriter fo, OpenBoundaries openbc, FaceType face)
    {
        var fmtInt1st = " {0,7:D}";


        var gidx = 0;
        foreach (var group in openbc.Groups)
        {
            gidx++;

            if (group.Face == face)
            {
                var ss = group.SeriesIndices;
                foreach (var cell in group.GroupCells)
                    if (cell.column_idx != 0)
                    {
                        fo.Write(fmtInt1st, cell.column_idx);
                        fo.Write(fmtInt1st, cell.row_idx);
                        fo.Write(fmtInt1st, group.SmoothTransitionSteps);

                        // A constituent with no series entry is written as 0.
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Salinity, 0));
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Temperature, 0));

                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Tracer, 0));
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Shellfish, 0));
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Toxic, 0));
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.Cohesive, 0));
                        fo.Write(fmtInt1st, ss.GetValueOrDefault(SeriesKey.NonCohesive, 0));


                        fo.WriteLine(" {0,10:D} ! {1}", gidx, group.Name);
                    }
            }
        }
    }


    /// <summary>
    /// Writes one concentration line per valid cell. An idx of 0 selects the constant
    /// concentrations, and any other value selects the bottom set. Groups with no such set write
    /// nothing.
    /// </summary>
    public static void WriteOpenBcTransportFromJson(StreamWriter fo,
        Model model,
        OpenBoundaries openbc,
        FaceType face,
        int idx)
    {
        var fmtFloat = " {0,9:G6}";
        // At least one tracer column is always written, even when ClassCount is 0.
        var nTRC = Math.Max(1, model.TracerModule.ClassCount);
        var groupIndex = 0;
        foreach (var group in openbc.Groups)
        {
            groupIndex++;

            if (group.Face != face)
                continue;

            var timeSeries = idx == 0 ? group.ConstantConcentration : group.BottomConcentration;

            if (timeSeries == null)
                continue;

            foreach (var cell in group.GroupCells)
                if (cell.column_idx != 0)
                {
                    fo.Write(fmtFloat, timeSeries.Salinity);
                    fo.Write(fmtFloat, timeSeries.Temperature);

                    for (var tr = 0; tr < nTRC; tr++)
                        fo.Write(fmtFloat, tr < timeSeries.Tracers.Count ? timeSeries.Tracers[tr] : 0f);
                    fo.Write(fmtFloat, timeSeries.ShellfishLarvae);

                    // With zero chemical classes, no chemical columns are written.
                    for (var tr = 0; tr < model.ChemFate.ClassCount; tr++)
                        fo.Write(fmtFloat, tr < timeSeries.Chemfate.Count ? timeSeries.Chemfate[tr] : 0f);

                    fo.WriteLine(" {0,9:D} ! {1}", groupIndex, group.Name);
                }
        }
    }

    /// <summary>
    /// Writes NSED cohesive columns and then NSND non-cohesive columns per valid cell, with the
    /// same group selection and zero padding as the transport writer.
    /// </summary>
    public static void WriteOpenBcSedimentFromJson(StreamWriter fo,
        Model model,
        OpenBoundaries openbc,
        FaceType face,
        int idx)
    {
        var fmtFloat = " {0,9:G6}";

        var groupIndex = 0;
        foreach (var group in openbc.Groups)
        {
            groupIndex++;

            if (group.Face != face)
                continue;

            var timeSeries = idx == 0 ? group.ConstantConcentration : group.BottomConcentration;

            if (timeSeries == null)
                continue;

            foreach (var cell in group.GroupCells)
                if (cell.column_idx != 0)
                {
                    for (var sd = 0; sd < model.NSED; sd++) fo.Write(fmtFloat, sd < timeSeries.CohesiveSediment.Count ? timeSeries.CohesiveSediment[sd] : 0f);
                    for (var sd = 0; sd < model.NSND; sd++) fo.Write(fmtFloat, sd < timeSeries.NonCohesiveSediment.Count ? timeSeries.NonCohesiveSediment[sd] : 0f);

                    fo.WriteLine(" {0,9:D} ! {1}", groupIndex, group.Name);
                }
        }
    }

    /// <summary>
    /// Mutates the model before writing. Solution option 0 forces the safety factor to 0. A
    /// positive safety factor lifts ramp-up iterations below 10 to 100 (5 becomes 100, 10 stays)
    /// and growth iterations below 1 to 2.
    /// </summary>
    internal static void TimingValidate(Model model)
    {
        if (model.HydroModule.ControlData.SolutionMethod.Option == 0)
            model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor = 0;

        else if (model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor > 0)
        {
            if (model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations < 10)
                model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations = 100;

            if (model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations < 1)
                model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations = 2;
        }


        var optWaspLinkage = model.JsonInputData.Linkages.Wasp.Option;
        // Options 4 to 10, 17 and 99 count as a linkage. Any other value, for example 3, resets
        // the option to 0 and the residual transport frequency to 2.
        var waspLinkage = optWaspLinkage > 3 && optWaspLinkage < 10 || optWaspLinkage == 17 || optWaspLinkage == 99 || optWaspLinkage == 10;

        if (!waspLinkage)
        {
            model.JsonInputData.Linkages.ResidualTransport.Frequency = 2;
            model.JsonInputData.Linkages.Wasp.Option = 0;
        }
    }


    public static void WriteToFile_new(
        Model model,
        string fileName,
        InputFormat fileFormat = InputFormat.EEMS10)
    {
        IODiagnostic.Instance.SetText("Writing EVRALIX's efdc.inp", true);

        TimingValidate(model);
        try
        {
            // Only the file name part is lower-cased; the directory is kept as given. The using
            // declaration disposes and flushes the writer when the try block ends.
            using var fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()));

            model.IsEFDC_GVC = false;

            var context = new CardWriteContext { Model = model, Writer = fo, FileFormat = fileFormat };

            // Registry order is output order. Header and body are decided separately, so a card
            // can emit its header without its body or the reverse.
            foreach (var card in CardRegistry.Cards)
            {
                if (card.ShouldWriteHeader(model, fileFormat))
                {
                    var header = card.GetHeader(model, fileFormat);
                    fo.Write(header);
                }

                if (card.ShouldWrite(model, fileFormat))
                    card.Write(context);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are shown to the user and not rethrown, so callers cannot tell from this
            // method whether the write succeeded.
            CommonLib.ShowReadWriteFileError(fileName, ex);
        }
    }
}
