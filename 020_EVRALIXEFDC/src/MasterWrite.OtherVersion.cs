/*
 * Turns a Model into the main fixed-column text input file, one card at a time. WriteToFile first
 * normalises the timing and linkage flags through TimingValidate, then walks the card list from
 * MasterCards.InputCards in order. For each card it writes the card's header text, subject to
 * variant and format gating, resets the width-7 integer and G7 float templates, and runs the data
 * branch with the same name. Those branches call the static helpers for open-boundary rows,
 * linkage-point pruning and boundary cell counts. The Format* helpers build the composite format
 * strings that every branch uses. Many branches store normalised values back into the model, so a
 * write also changes the model.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.INF;
using LookupTables;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC;

/// <summary>
/// Writes the model's main text input file card by card. Each card's header text comes from
/// MasterCards and its data lines from the branch below with the same card name; the branches must
/// match the order and presence that MasterCards gives.
/// </summary>
public class MasterWrite
{
    /// <summary>
    /// Leading indent on the first value of most data lines; later values carry their own single
    /// leading space from the format strings.
    /// </summary>
    public static string formatIndent = "   ";
    /// <summary>
    /// Composite-format template for a right-aligned value of width Settings.ValueLength, for
    /// example " {0,10}" when the length is 10. The doubled braces are needed so that the
    /// interpolation leaves literal braces for string.Format.
    /// </summary>
    public static string formatVal = $" {{0,{Settings.ValueLength}}}";
    /// <summary>
    /// Integer template with the D specifier. The width comes from Settings.ValueLength formatted
    /// with D, which prints the same digits as the plain value.
    /// </summary>
    public static string formatInt = $" {{0,{Settings.ValueLength:D}:D}}";

    /// <summary>
    /// Builds " {0,n:D}". For example, FormatInt(7) yields " {0,7:D}", so 42 prints as a space
    /// followed by "     42". The D specifier needs an integral argument; a float argument would
    /// throw a FormatException.
    /// </summary>
    public static string FormatInt(int length) => $" {{0,{length}:D}}";

    /// <summary>
    /// Fixed-point template with the culture's default decimals, for example " {0,8:F}" prints 1.5
    /// as "    1.50".
    /// </summary>
    public static string FormatFloat(int length) => $" {{0,{length}:F}}";

    /// <summary>
    /// Fixed-point template with an explicit precision; FormatFloat(9, 3) prints 1.5 as "
    /// 1.500".
    /// </summary>
    public static string FormatFloat(int length, int prec) => $" {{0,{length}:F{prec}}}";

    /// <summary>
    /// Scientific template with one mantissa decimal; 12345 prints as "1.2E+004".
    /// </summary>
    public static string FormatExp(int length) => $" {{0,{length}:E1}}";

    /// <summary>
    /// Scientific template with prec mantissa decimals, as the one-argument overload.
    /// </summary>
    public static string FormatExp(int length, int prec) => $" {{0,{length}:E{prec}}}";

    /// <summary>
    /// General-format template whose significant digits are capped at 6. FormatExpG(9) gives "
    /// {0,9:G6}", so 123.456789 prints as "   123.457". FormatExpG(5) gives G5.
    /// </summary>
    public static string FormatExpG(int length)
    {
        // Caps the digit count, not the width. FormatExpG(11), used for Coriolis, still gives G6,
        // so a wider field adds padding but no extra precision. FormatExpG(5), used on C9A, gives
        // G5 in a field of width 5.
        int val = Math.Min(length, 6);
        // The field width stays at the full requested length even when the digit count is capped.
        return $" {{0,{length}:G{val}}}";
    }

    /// <summary>
    /// Writes the open-boundary cell rows of one side. When NPFORT is 0 each row has one series
    /// index; otherwise it has two series indices plus TPCOORDS. EEMS85 and GVC rows omit ISPR, and
    /// EEMS85 rows omit the group ID, so the column count depends on both the engine variant and
    /// the file format.
    /// </summary>
    public static void WriteLevelBoundaryGroup(StreamWriter fo, Model model, BoundaryType type, string fmtInt1st, string fmtInt, InputFormat fileFormat = InputFormat.EEMS10)
    {
        // The passed integer format is always replaced by width 7, so the caller's fmtInt has no
        // effect; only fmtInt1st is used, in the NPFORT branch.
        fmtInt = FormatInt(7);
        // Rows come out in group order and then in cell order within each group. Groups for the
        // other three sides are passed over, so one call writes only the rows for its own side.
        for (int i = 0; i < model.BcGroupLevel.Count; i++)
        {
            // The group's side decides whether any of its cells are written. In the NPFORT 0
            // branch each cell's own side is checked as well.
            if (model.BcGroupLevel[i].Type == type)
            {
                // With NPFORT at 0, only NPSER[0] is written, and cells whose own Type differs
                // from the group's are skipped as well.
                if (model.NPFORT == 0)
                {
                    // The foreach with an explicit element type casts each cell to BcLevelCell. A
                    // cell of any other runtime type would raise an InvalidCastException and end
                    // the write.
                    foreach (BcLevelCell bc in model.BcGroupLevel[i].Cells)
                    {
                        // An IBBC of 0 marks an unset cell, and such cells are left out of the
                        // file.
                        if (bc.IBBC == 0 || bc.Type != type) { continue; }
                        // This branch uses the fixed indent plus width 7, not the caller's
                        // first-column format used in the other branch.
                        fo.Write(formatIndent + fmtInt, bc.IBBC);
                        // Column order is IBBC, JBBC, ISPBC, an optional ISPR, NPFOR and the
                        // series index, each in a width-7 integer field with one leading space.
                        fo.Write(fmtInt, bc.JBBC);
                        fo.Write(fmtInt, bc.ISPBC);
                        // For example, the EEMS engine writing EEMS10 produces six integer columns
                        // before the trailer. GVC, or EEMS85, produces five.
                        if (!model.IsEFDC_GVC && fileFormat != InputFormat.EEMS85) { fo.Write(fmtInt, bc.ISPR); }
                        fo.Write(fmtInt, bc.NPFOR);
                        fo.Write(fmtInt, bc.NPSER[0]);

                        // The trailer form must match the format the reader expects. EEMS85 rows
                        // carry only the group name after "!", while newer formats put the group
                        // ID before the comment.
                        if (fileFormat == InputFormat.EEMS85)
                        {
                            fo.WriteLine($" ! {model.BcGroupLevel[i].Name}");
                        }
                        else
                        {
                            // The group ID takes a width-10 integer field, so an ID of 3 prints as
                            // nine spaces and then 3.
                            fo.WriteLine($" {model.BcGroupLevel[i].ID,10:D} ! {model.BcGroupLevel[i].Name}");
                        }
                    }
                }
                else
                {
                    // Same cell order as the NPFORT 0 branch, but each row carries a second series
                    // index and the TPCOORDS value.
                    foreach (BcLevelCell bc in model.BcGroupLevel[i].Cells)
                    {
                        // Unlike the NPFORT==0 branch, this branch does not filter on the cell's
                        // own Type.
                        if (bc.IBBC == 0) { continue; }
                        // Only this branch uses the caller's first-column format. WriteToFile
                        // passes its per-card fmtIndnt, which is the three-space indent plus a
                        // width-7 integer.
                        fo.Write(fmtInt1st, bc.IBBC);
                        fo.Write(fmtInt, bc.JBBC);
                        fo.Write(fmtInt, bc.ISPBC);
                        if (!model.IsEFDC_GVC && fileFormat != InputFormat.EEMS85) { fo.Write(fmtInt, bc.ISPR); }
                        fo.Write(fmtInt, bc.NPFOR);
                        fo.Write(fmtInt, bc.NPSER[0]);
                        // NPSER must hold at least two entries whenever NPFORT is nonzero, because
                        // index 1 is read for every written cell.
                        fo.Write(fmtInt, bc.NPSER[1]);
                        if (fileFormat == InputFormat.EEMS85)
                        {
                            // TPCOORDS is right-aligned in width 10 with no format specifier, so
                            // it prints in its type's default text form. Two spaces come before
                            // the "!" in this EEMS85 trailer.
                            fo.WriteLine($" {bc.TPCOORDS,10}  ! {model.BcGroupLevel[i].Name}");
                        }
                        else
                        {
                            // The newer-format trailer puts TPCOORDS and then the group ID, both
                            // width 10, ahead of the name comment.
                            fo.WriteLine($" {bc.TPCOORDS,10} {model.BcGroupLevel[i].ID,10:D} ! {model.BcGroupLevel[i].Name}");
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Normalises the timing and linkage flags before anything is written. The changes persist in
    /// the model, and the C7, C8 and C4 cards depend on them.
    /// </summary>
    private static void TimingValidate(Model model)
    {
        //  validate model.Timing configuration...
        //
        if (model.HydroModule.IS2TIM == 0) { model.Timing.DTSSFAC = 0; }
        else { model.Timing.VARYTHRESH = 0; }
        // DTSSFAC can only be positive here when IS2TIM is nonzero, because the step above zeroes
        // it otherwise. The ramp-up defaults are therefore applied only to two-time-level runs
        // with dynamic stepping.
        if (model.Timing.DTSSFAC > 0)
        {
            // Dynamic stepping requires a ramp-up: an NRAMPUP below 10 is raised to 100, and an
            // NUPSTEP below 1 is raised to 2.
            if (model.Timing.NRAMPUP < 10) { model.Timing.NRAMPUP = 100; }
            // For example, NRAMPUP 5 and NUPSTEP 0 become 100 and 2. NRAMPUP 10 and NUPSTEP 1 are
            // already within range and are left as they are.
            if (model.Timing.NUPSTEP < 1) { model.Timing.NUPSTEP = 2; }
        }

        // The pattern groups as (>3 and <10) or 17 or 99 or 10, so 4 to 10, 17 and 99 count as
        // online linkage. Any other ISWASP value resets the linkage to 0 and sets ISSSMMT to 2,
        // and C4 and C5 then write those reset values.
        var WW2online = model.HydroModule.ISWASP is > 3 and < 10 or 17 or 99 or 10;
        // The check runs after the IS2TIM adjustments and does not depend on them. It decides only
        // whether the linkage settings survive.
        if (!WW2online)
        {
            // An ISWASP already at 0 is also outside the online set, so every write of such a
            // model sets ISSSMMT to 2. ISWASP 2, for example, becomes 0 with ISSSMMT 2.
            model.HydroModule.ISSSMMT = 2;
            // Because these assignments go to the model, a later write sees ISWASP 0 and keeps it
            // at 0.
            model.HydroModule.ISWASP = 0;
        }
    }

    /// <summary>
    /// Writes the series-index row (NTSCR plus ICSER 1 to 7) for every cell of the level-boundary
    /// groups on one side. Unlike the transport and sediment writers, this one does not check the
    /// cell's own Type.
    /// </summary>
    private static void WriteLevelBoundaryConditions(Model model, BoundaryType type, StreamWriter fo, InputFormat fileFormat = InputFormat.EEMS10)
    {

        // Groups are visited in list order. Only those on the requested side contribute rows, and
        // every cell of such a group is written, whatever its IBBC.
        foreach (var group in model.BcGroupLevel)
        {
            if (group.Type == type)
            {
                for (var j = 0; j < @group.Cells.Count; j++)
                {
                    // The explicit cast requires every cell in the level groups to be a
                    // BcLevelCell. Any other runtime type throws.
                    var bc = (BcLevelCell)@group.Cells[j];
                    // The cell position and NTSCR take width-7 integer fields after a four-space
                    // indent, which is one space more than formatIndent gives.
                    fo.Write("    {0,7:D} {1,7:D} {2,7:D}", bc.IBBC, bc.JBBC, bc.NTSCR);
                    // ICSER is used from index 1; index 0 is never written, matching the seven
                    // constituent series written elsewhere.
                    for (var k = 1; k < 8; k++) { fo.Write(" {0,7:D}", bc.ICSER[k]); }
                    // The trailer follows the same EEMS85 and newer-format split as the
                    // open-boundary group rows, so the reader finds the same comment layout on
                    // every boundary card.
                    if (fileFormat == InputFormat.EEMS85)
                    {
                        fo.WriteLine($" ! {group.Name}");
                    }
                    else
                    {
                        // The group ID takes width 10 here, matching the other level-boundary
                        // trailers.
                        fo.WriteLine($" {@group.ID,10:D} ! {@group.Name}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes one concentration row per boundary cell. idx 0 gives the bottom or inflow set and idx
    /// 1 gives the top or outflow set, as used by the C48/C50-style card pairs.
    /// </summary>
    private static void WriteLevelBoundaryTransports(Model model, BoundaryType type, int idx, StreamWriter fo, InputFormat fileFormat = InputFormat.EEMS10)
    {
        // Groups are walked by index. The ones on other sides are skipped before any of their
        // cells are read.
        for (var i = 0; i < model.BcGroupLevel.Count; i++)
        {
            var boundaryGroup = model.BcGroupLevel[i];
            // Filtering the group first avoids casting cells from groups that this card does not
            // write.
            if (boundaryGroup.Type != type) { continue; }

            for (var j = 0; j < boundaryGroup.Cells.Count; j++)
            {
                // Cells must be BcLevelCell instances; the cast throws on any other type.
                var cell = (BcLevelCell)boundaryGroup.Cells[j];
                if (cell.Type != type) { continue; }
                // Salinity and temperature always lead the row, each in a G7 field of width 9 with
                // a four-space indent before the first. For example, a salinity of 35 prints as
                // seven spaces and then 35.
                fo.Write("    {0,9:G7} {1,9:G7}", cell.SAL[idx], cell.TEM[idx]);
                // At least one dye column is always written, even when NDYE is 0, so the column
                // count stays fixed for the reader.
                for (var k = 0; k < Math.Max(1, model.NDYE); k++) { fo.Write(" {0,9:G7}", cell.DYE[idx, k]); }
                // The SFL column follows the dye columns, so its position shifts with NDYE. For
                // example, NDYE 3 puts SFL in the sixth value column.
                fo.Write(" {0,9:G7}", cell.SFL[idx]);
                // With NTOX at 0 no toxic column is written, unlike the dye loop, which keeps one
                // column at minimum.
                for (var k = 0; k < model.NTOX; k++) { fo.Write(" {0,9:G7}", cell.TOX[idx, k]); }
                if (fileFormat == InputFormat.EEMS85)
                {
                    fo.WriteLine($" ! {boundaryGroup.Name}");
                }
                else
                {
                    fo.WriteLine($" {boundaryGroup.ID,10:D} ! {boundaryGroup.Name}");
                }
            }
        }
    }

    /// <summary>
    /// Writes the cohesive values then the noncohesive values for one side. The column count is
    /// capped by both the model counts and the array sizes, so a row may hold fewer values than
    /// NSED+NSND if the arrays are smaller.
    /// </summary>
    private static void WriteLevelBoundarySediments(Model model, BoundaryType type, int idx, StreamWriter fo, InputFormat fileFormat = InputFormat.EEMS10)
    {
        // Groups are taken in list order. The group side and then the cell side must both match
        // for a row to be written.
        foreach (var group in model.BcGroupLevel)
        {
            if (group.Type != type) { continue; }
            for (var j = 0; j < group.Cells.Count; j++)
            {
                var cell = (BcLevelCell)group.Cells[j];
                if (cell.Type != type) { continue; }
                // The indent is written before either array is checked, so a cell whose arrays are
                // too small for idx still gets a line holding only the indent and the trailer.
                fo.Write(formatIndent);
                // column 3 of SED & SND sets are the boundary concentrations
                if (idx < cell.SED.GetLength(0))
                {
                    // For example, NSED 3 with a SED array only two columns wide writes two
                    // cohesive values, and the noncohesive values then move one column to the
                    // left.
                    var len = Math.Min(model.NSED, cell.SED.GetLength(1));
                    for (var k = 0; k < len; k++) { fo.Write(" {0,9:G7}", cell.SED[idx, k]); }
                }

                // The same idx bound is checked separately for SND, because the two arrays may
                // have different first dimensions.
                if (idx < cell.SND.GetLength(0))
                {
                    var len = Math.Min(model.NSND, cell.SND.GetLength(1));
                    for (var k = 0; k < len; k++) { fo.Write(" {0,9:G7}", cell.SND[idx, k]); }
                }
                // This trailer also decides whether the group ID appears, just as in the other
                // boundary writers.
                if (fileFormat == InputFormat.EEMS85)
                {
                    // The EEMS85 trailer here has no "!" before the name, unlike the other
                    // boundary writers.
                    fo.WriteLine($" {group.Name}");
                }
                else
                {
                    fo.WriteLine($" {group.ID,10:D} ! {group.Name}");
                }
            }
        }
    }
     
    public static void CheckQAQC_C83(Model model)
    {
        // The local alias refers to the model's linkage object, so the shifts and the count change
        // are visible to the C84 and C87 writers.
        var linkage = model.Linkage;
        // The bound MLTMSR is read again on each pass, because removals lower it while the loop is
        // running.
        for (var i = 0; i < linkage.MLTMSR; i++)
        {
            // The cell lookup runs before the range test, so Grid.Cell must tolerate out-of-range
            // indices.
            var cell = model.Grid.Cell(linkage.ILTS[i], linkage.JLTS[i]);
            // Both the index range test and the cell test must pass for a point to stay. Indices
            // on the outer grid ring (1 or IC, 1 or JC) are always removed.
            if (linkage.ILTS[i] < 2 || linkage.ILTS[i] > model.Grid.IC - 1 || linkage.JLTS[i] < 2 || linkage.JLTS[i] > model.Grid.JC - 1 || cell == null || cell.ID == 0)
            {
                // The count drops before the shift, so the shift loop moves entries from i+1 up to
                // the old last index.
                linkage.MLTMSR--;
                // After the shift the slot past the new count keeps a stale copy of the last
                // entry; only the first MLTMSR entries are meaningful afterwards.
                for (var j = i; j < linkage.MLTMSR; j++)
                {
                    // Every array that C87 writes is shifted by the same step. Leaving one out
                    // would pair one point's coordinates with another point's settings.
                    linkage.ILTS[j] = linkage.ILTS[j + 1];
                    linkage.JLTS[j] = linkage.JLTS[j + 1];
                    // MTSC is shifted with the other parallel arrays, since C87 writes MTSC[i]
                    // alongside them.
                    linkage.NTSSSS[j] = linkage.NTSSSS[j + 1];
                    linkage.MTSP[j] = linkage.MTSP[j + 1];
                    linkage.MTSC[j] = linkage.MTSC[j + 1];
                    linkage.MTSA[j] = linkage.MTSA[j + 1];
                    linkage.MTSUE[j] = linkage.MTSUE[j + 1];
                    linkage.MTSUT[j] = linkage.MTSUT[j + 1];
                    linkage.MTSU[j] = linkage.MTSU[j + 1];
                    linkage.MTSQE[j] = linkage.MTSQE[j + 1];
                    linkage.MTSQ[j] = linkage.MTSQ[j + 1];
                    // CLTS, the label written in quotes at the end of each C87 row, moves with its
                    // point.
                    linkage.CLTS[j] = linkage.CLTS[j + 1];
                }
                // Re-examines the same index, because a new entry has just been moved into it.
                i--;
            }
        }
    }

    /// <summary>
    /// Writes the whole input file. The cards come from MasterCards.InputCards, and each one's
    /// header text is written first, subject to variant and format gating, followed by its data
    /// lines. Several branches change model values while writing (for example MINKV, LVC/LDM,
    /// ISDRY, DZC, NCB*, MLTMSR and PROJ), so calling this method alters the model. Exceptions are
    /// caught and reported through CommonLib and are not rethrown.
    /// </summary>
    public static void WriteToFile(Model model, string fileName, string strFileMDB, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS10)
    {
        // Each data branch that reads prec assigns it first. The variable carries no meaning from
        // one card to the next.
        int prec;

        // The starting values come from Settings.ValueLength. The per-card reset replaces them
        // with width 7 before any data branch runs.
        int holdVal = Settings.ValueLength;
        string holdVal_str = holdVal.ToString();

        // These locals are rebuilt on every card, and individual branches overwrite them further.
        // The class-level templates are not changed.
        string fmtValA = formatVal;
        string fmtInt = formatInt;
        string fmtIndnt = formatIndent + fmtInt;
        string fmtVAlNo = formatIndent + fmtValA;

        // Labels for transport rows 0 to 8 on C6. C71 uses entries 1 to 7 by offset.
        string[] t = { "TURB", "SAL ", "TEM ", "DYE ", "SFL ", "TOX ", "SED ", "SND ", "CWQ " };

        // The progress text is optional and is set only when a diagnostic object is supplied.
        if (diag != null) { diag.Text = "Writing EVRALIX's efdc.inp"; }

        // This must run before the cards are written, since C4, C5, C7 and C8 emit the values it
        // adjusts.
        TimingValidate(model);

        try
        {
            // The file name is lower-cased before opening, so on a case-sensitive file system a
            // mixed-case path names a different file.
            using var fo = new StreamWriter(fileName.ToLower());

            // The order of this list is the order of the cards in the file. Each name must match
            // one of the branches below for its data lines to appear.
            var cards = MasterCards.InputCards(model, fileFormat);
            // These aliases refer to the model's own sub-objects, so the normalisations made
            // through them, such as ISDRY, MINKV and LVC, persist after the write.
            var hydroModule = model.HydroModule;
            var grid = model.Grid;
            var restart = model.Restart;
            var sedimentModule = model.SedimentModule;
            var sedimentBed = model.SedimentBed;
            var sedOrigModule = model.SedORG;
            var toxicModule = model.ToxicModule;
            var timing = model.Timing;

            // A single pass writes, for each card, its header and then its data lines, in that
            // order.
            foreach (var card in cards)
            {
                // Card names are compared by exact, case-sensitive string equality in both the
                // header gating and the data branches.
                string name = card.Name, result = "";
                // The card function fills the header text. A card with no function leaves the
                // result empty, so only its data lines are written.
                card.Function?.Invoke(model, out result, fileFormat);
                // C1's header holds a placeholder that takes the project title.
                if (name == "C1")
                {
                    // The header is used as a composite format string, so any literal brace in the
                    // C1 header text must be doubled or string.Format throws a FormatException.
                    fo.Write(string.Format(result, model.ProjectTitle));
                }
                else if (name == "C2A")
                {
                    // The gating here must match the data branches below; otherwise a header would
                    // appear without its data, or the reverse.
                    if (restart.ISRESTI == 1 && restart.ICONTINUE == 1)
                    {
                        // Without both restart flags the C2A header is left out, and the data
                        // branch then writes nothing either.
                        fo.Write(result);
                    }
                }
                else if (name is "C21A" or "C21B" or "C21C" or "C44A" or "C43")
                {
                    // These cards appear only for the GVC engine. For other engines the data
                    // branches also test IsEFDC_GVC, so neither header nor data is written.
                    if (model.IsEFDC_GVC) { fo.Write(result); }
                }
                else if (name is "C12B" or "C43A" or "C43B" or "C43C" or "C43D" or "C43E")                         // EEMS specific cards
                {
                    // These headers are skipped for GVC. Their data branches carry the same
                    // negated GVC test, so the pairing holds.
                    if (!model.IsEFDC_GVC) { fo.Write(result); }
                }
                else if (name is "C46A" or "C46C" or "C91")
                {
                    // In GVC, C46A appears only when ice is configured; C46C and C91 appear only
                    // in the EEMS layout.
                    if (name == "C46A" && model.IsEFDC_GVC && model.HasIceGVC)
                    {
                        // In GVC without ice, C46A gets neither a header nor data, because its
                        // data branch checks HasIceGVC as well.
                        fo.Write(result);
                    } else if (!model.IsEFDC_GVC) {
                        // For EEMS, C46A, C46C and C91 headers are written unconditionally, and
                        // their data branches write their lines without further feature gating.
                        fo.Write(result);
                    }
                }
                else if (name == "C46B")                   // Ice Parameters
                {
                    // Ice parameters are needed only for ISICE of 3 or more in EEMS. The data
                    // branch checks ISICE > 2, which is the same condition.
                    if (!model.IsEFDC_GVC && model.IsIceOn && model.ISICE >= 3) { fo.Write(result); }
                }
                else if (name == "C46D")                   // EEMS specific cards: Atm. Heat Parameters
                {
                    // The C46D data branch tests the same condition, so header and data appear
                    // together.
                    if (!model.IsEFDC_GVC) { fo.Write(result); }
                }
                else
                {
                    // Every other card always gets its header text. Some data branches can still
                    // write nothing, for example C14A when waves are off, which leaves a header
                    // with no data line.
                    fo.Write(result);
                }

                // The formats are reset to width 7 on every card, so a width set by one card never
                // leaks into the next. Cards that need other widths override these locally.
                holdVal = 7;
                // Width 7 is used for the reset regardless of Settings.ValueLength.
                holdVal_str = holdVal.ToString();
                fmtInt = FormatInt(holdVal);        // integer format
                // FormatExpG(7) yields G6 in width 7, so the default float columns carry at most
                // six significant digits.
                fmtValA = FormatExpG(holdVal);      // float   format
                fmtVAlNo = formatIndent + fmtValA;   //
                fmtIndnt = formatIndent + fmtInt;      //

                #region NEW_C1  EFDC

                if (name == "C1")
                {
                    // The title comes from RunTitle, while the C1 header took ProjectTitle.
                    fo.WriteLine(model.RunTitle);
                }

                #endregion

                #region NEW_C1A

                else if (name == "C1A")
                {
                    if (model.IsEFDC_GVC)
                    {
                        // GVC records the minimum layer count from SGZMin. EEMS derives it from
                        // the grid instead, so the two branches store different quantities in
                        // MINKV.
                        grid.MINKV = grid.SGZMin;
                        // GVC column order is IGRIDH, MINKV, IGRIDV, IS2TIM and then ISHOUSATONIC.
                        fo.Write(fmtIndnt, grid.IGRIDH);
                        fo.Write(fmtInt, grid.MINKV);
                        fo.Write(fmtInt, grid.IGRIDV);
                        fo.Write(fmtInt, hydroModule.IS2TIM);
                        fo.WriteLine(fmtInt, grid.ISHOUSATONIC);
                    }
                    else
                    {
                        // KC is the starting value. When IGRIDV is 0 no cell is examined, so MINKV
                        // stays equal to KC.
                        grid.MINKV = grid.KC;
                        // When IGRIDV > 0, MINKV becomes the fewest active layers in any cell,
                        // computed as KC - KL + 1. For example, KC=10 with a deepest-starting cell
                        // at KL=4 gives 7.
                        if (grid.IGRIDV > 0) foreach (var cell in grid.Cells) { grid.MINKV = Math.Min(grid.MINKV, grid.KC - cell.KL + 1); }
                        // EEMS puts IS2TIM first, followed by IGRIDH, IGRIDV and MINKV, which is a
                        // different order from the GVC row.
                        fo.Write(fmtIndnt, hydroModule.IS2TIM);
                        fo.Write(fmtInt, grid.IGRIDH);
                        fo.Write(fmtInt, grid.IGRIDV);
                        fo.Write(fmtInt, grid.MINKV);
                        // SGZHPDelta is the only float on this row and uses the G6 width-7
                        // template with its own indent.
                        fo.Write(fmtVAlNo, grid.SGZHPDelta);
                        // The row ends with ISWGS84 written as an integer.
                        fo.WriteLine(fmtInt, grid.ISWGS84);
                    }
                }
                #endregion

                #region NEW_C2

                else if (name == "C2")
                {
                    // When a restart is read with the ISRESTIOPT option, it is flagged as -1 in
                    // the file instead of 1.
                    fo.Write(fmtIndnt, restart.ISRESTI == 1 && restart.ISRESTIOPT == 1 ? -1 : restart.ISRESTI);
                    // The restart output and restart read options follow in the same width-7
                    // integer fields.
                    fo.Write(fmtInt, restart.ISRESTO);
                    fo.Write(fmtInt, restart.ISRESTR);
                    // GVC has no Gregorian or continue options, so 0 is written in those
                    // positions.
                    fo.Write(fmtInt, model.IsEFDC_GVC ? 0 : restart.ISGREGOR);
                    fo.Write(fmtInt, restart.ISLOG);
                    fo.Write(fmtInt, restart.ISDIVEX);
                    fo.Write(fmtInt, restart.ISNEGH);
                    fo.Write(fmtInt, restart.ISMMC);
                    fo.Write(fmtInt, restart.ISBAL);
                    // The continue flag is zeroed for GVC in the same way as the Gregorian flag,
                    // so a GVC file never signals a continued run here.
                    fo.Write(fmtInt, model.IsEFDC_GVC ? 0 : restart.ICONTINUE);
                    // ISHOW closes the row on the same WriteLine call.
                    fo.WriteLine(fmtInt, restart.ISHOW);
                }
                #endregion

                #region C2A
                else if (name == "C2A")
                {
                    // This repeats the header condition, so the two data lines come out only
                    // together with the C2A header.
                    if (restart.ISRESTI == 1 && restart.ICONTINUE == 1)
                    {
                        // The restart version is written as an integer, followed by the restart
                        // file name on its own line.
                        fo.WriteLine(fmtIndnt, (int)restart.RSTVer);
                        // The file name is written as it is stored, on its own line and with no
                        // indent or quoting.
                        fo.WriteLine(restart.RSTFile);
                    }
                }
                #endregion

                #region C3
                else if (name == "C3")
                {
                    //EEMS modifications for iterative solutions
                    fmtValA = FormatExpG(holdVal);
                    // The indent plus the G7 template gives the same string as fmtVAlNo. RP is the
                    // first value on the row.
                    fo.Write(formatIndent + fmtValA, hydroModule.RP);
                    fo.Write(fmtValA, hydroModule.RSQM);
                    fo.Write(fmtInt, hydroModule.ITERM);
                    fo.Write(fmtInt, hydroModule.IRVEC);
                    // IATMP and IWDRAG are EEMS-only columns, so GVC rows have two fewer integers
                    // here.
                    if (!model.IsEFDC_GVC)
                    {
                        fo.Write(fmtInt, hydroModule.IATMP);
                        fo.Write(fmtInt, hydroModule.IWDRAG);
                    }


                    // GVC writes RPADJ, RSQMADJ and DUMMY, while EEMS85 writes only RSQMADJ and
                    // DUMMY. Newer EEMS formats omit all three.
                    if (model.IsEFDC_GVC || fileFormat == InputFormat.EEMS85)
                    {
                        // RPADJ appears only for GVC. EEMS85 starts this group at RSQMADJ.
                        if (model.IsEFDC_GVC) fo.Write(fmtValA, hydroModule.RPADJ);
                        fo.Write(fmtValA, hydroModule.RSQMADJ);
                        fo.Write(fmtInt, hydroModule.DUMMY);
                    }

                    // These four values close the row for every variant, after any optional
                    // adjustment columns.
                    fo.Write(fmtInt, hydroModule.ITERHPM);
                    fo.Write(fmtInt, hydroModule.IDRYCK);
                    fo.Write(fmtInt, hydroModule.ISDSOLV);
                    fo.Write(fmtValA, hydroModule.FILT3TL);
                    // The row is closed separately because the last value is written with Write
                    // rather than WriteLine.
                    fo.WriteLine();
                }
                #endregion

                #region C4
                else if (name == "C4")
                {
                    fmtValA = FormatExpG(holdVal);
                    // ISSSMMT was set to 2 by TimingValidate whenever the linkage was not online,
                    // so that value is what appears here.
                    fo.Write(fmtIndnt, hydroModule.ISLTMT);
                    fo.Write(fmtInt, hydroModule.ISSSMMT);
                    // GVC writes eight values in all, while EEMS writes three: ISLTMT, ISSSMMT and
                    // RESSTEP.
                    if (model.IsEFDC_GVC)
                    {
                        // GVC repeats ISLTMT in the third column.
                        fo.Write(fmtInt, hydroModule.ISLTMT);
                        fo.Write(fmtInt, hydroModule.ISIA);
                        fo.Write(fmtValA, hydroModule.RPIA);
                        fo.Write(fmtValA, hydroModule.RSQMIA);
                        fo.Write(fmtInt, hydroModule.ITRMIA);
                        fo.Write(fmtInt, hydroModule.ISAVEC);
                    }
                    else
                        fo.Write(fmtValA, hydroModule.RESSTEP);  // RECOMMENDED TO ALWAYS BE ZERO
                    // Both branches end on the same line break.
                    fo.WriteLine();
                }
                #endregion

                #region C5
                else if (name == "C5")
                {
                    // These four integers lead the row for every variant.
                    fo.Write(fmtIndnt, hydroModule.ISCDMA);
                    fo.Write(fmtInt, hydroModule.ISHDMF);
                    fo.Write(fmtInt, hydroModule.ISDISP);
                    // ISWASP has already been through TimingValidate, so values outside the online
                    // set show as 0.
                    fo.Write(fmtInt, hydroModule.ISWASP);
                    if (!model.IsEFDC_GVC)          // EEMS specific cards
                    {
                        // For EEMS a nonzero ISDRY is normalised to its absolute value and then
                        // forced to 99 unless it is 11. This mutation persists in the model.
                        if (model.HydroModule.ISDRY != 0)
                        {
                            // For example, -5 becomes 5 and then 99, and -11 becomes 11 and stays.
                            // 0 is excluded by the outer test and remains 0.
                            hydroModule.ISDRY = Math.Abs(hydroModule.ISDRY);
                            if (model.HydroModule.ISDRY is not 11 and not 99) hydroModule.ISDRY = 99;
                        }
                    }
                    // GVC skips the normalisation, so a negative ISDRY is written as it is stored.
                    fo.Write(fmtInt, hydroModule.ISDRY);
                    fo.Write(fmtInt, hydroModule.ICALTB);
                    fo.Write(fmtInt, hydroModule.ISRLID);
                    fo.Write(fmtInt, hydroModule.ISVEG);
                    fo.Write(fmtInt, hydroModule.ISVEGL);
                    fo.Write(fmtInt, hydroModule.ISITB);
                    fo.Write(fmtInt, hydroModule.ISEVER);
                    fo.Write(fmtInt, hydroModule.IINTPG);
                    // The filter flag is an EEMS-only trailing column.
                    if (!model.IsEFDC_GVC) fo.Write(fmtInt, hydroModule.ISHDMFFilter);
                    fo.WriteLine();
                }
                #endregion

                #region C6
                else if (name == "C6")  //
                {
                    // Every transported constituent's ISCDCA flag follows the single ISQUICK
                    // switch; index 0 is left unchanged.
                    if (hydroModule.ISQUICK > 0)
                        for (var i = 1; i <= 8; i++) model.ISCDCA[i] = 1;
                    else
                        for (var i = 1; i <= 8; i++) model.ISCDCA[i] = 0;

                    // One row per transported constituent, nine in all, labelled from the t array.
                    for (var i = 0; i <= 8; i++)
                    {
                        // When restart output is on, each constituent is output only if it is
                        // transported.
                        if (restart.ISRESTO > 0)
                            restart.ISCO[i] = model.ISTRAN[i] > 0 ? 1 : 0;

                        fo.Write(fmtIndnt, model.ISTRAN[i]);
                        fo.Write(fmtInt, model.ISTOPT[i]);
                        // The same ISQUICK value is repeated on every row, rather than a
                        // per-constituent flag.
                        fo.Write(fmtInt, hydroModule.ISQUICK);
                        fo.Write(fmtInt, model.ISADAC[i]);
                        fo.Write(fmtInt, model.ISFCT[i]);
                        fo.Write(fmtInt, model.ISPLIT[i]);
                        fo.Write(fmtInt, model.ISADAH[i]);
                        fo.Write(fmtInt, model.ISADAV[i]);
                        fo.Write(fmtInt, restart.ISCI[i]);
                        fo.Write(fmtInt, restart.ISCO[i]);
                        // The label comment sits before the trailing index field, on the same
                        // line.
                        fo.Write(" ! {0}", t[i]);
                        // The row index is written after the label comment.
                        fo.WriteLine(fmtInt, i);
                    }
                }
                #endregion

                #region C7
                else if (name == "C7")
                {
                    // NTCPP and NFLTMT are forced to 10 and 1 on every write, overriding the
                    // model's values.
                    timing.NTCPP = 10;
                    timing.NFLTMT = 1;
                    // All twelve or fourteen values are integers in width-7 fields.
                    fo.Write(fmtIndnt, timing.NTC);
                    fo.Write(fmtInt, timing.NTSPTC);
                    fo.Write(fmtInt, timing.NLTC);
                    fo.Write(fmtInt, timing.NTTC);
                    fo.Write(fmtInt, timing.NTCPP);
                    fo.Write(fmtInt, timing.NTSTBC);
                    fo.Write(fmtInt, timing.NTCNB);
                    fo.Write(fmtInt, timing.NTCVB);
                    fo.Write(fmtInt, timing.NTSMMT);
                    fo.Write(fmtInt, timing.NFLTMT);
                    fo.Write(fmtInt, timing.NDRYSTP);
                    if (!model.IsEFDC_GVC)          // EEMS specific cards
                    {
                        // These ramp-up values were raised to their minimums by TimingValidate
                        // when dynamic stepping is on.
                        fo.Write(fmtInt, timing.NRAMPUP);
                        fo.Write(fmtInt, timing.NUPSTEP);
                    }

                    fo.WriteLine();
                }
                #endregion

                #region C8
                else if (name == "C8")
                {
                    // Here the integer width stays 7, but floats move to width 9 with G6. For
                    // example, 86400 prints as four spaces and then 86400.
                    fmtInt = FormatInt(7);
                    fmtValA = FormatExpG(9);
                    // TCON leads with its own indent because fmtVAlNo still holds the width-7
                    // template.
                    fo.Write(formatIndent + fmtValA, timing.TCON);
                    fo.Write(fmtValA, timing.TBEGIN);
                    fo.Write(fmtValA, timing.TREF);
                    // Coriolis gets a wider 11-digit field than the other values on this card.
                    fo.Write(FormatExpG(11), hydroModule.Coriolis);
                    fo.Write(fmtInt, hydroModule.ISCORV);
                    fo.Write(fmtInt, hydroModule.ISCCA);
                    fo.Write(fmtInt, hydroModule.ISCFL);
                    fo.Write(fmtInt, hydroModule.ISCFLM);
                    // Which pair is written follows IS2TIM; TimingValidate has already zeroed the
                    // unused pair.
                    if (model.HydroModule.IS2TIM > 0)
                    {
                        // With IS2TIM 0, DTSSFAC has already been zeroed, and with IS2TIM nonzero
                        // VARYTHRESH has, so the pair written is the one TimingValidate kept.
                        fo.Write(fmtValA, timing.DTSSFAC);
                        fo.Write(fmtValA, timing.DTSSDHDT);
                    }
                    else
                    {
                        fo.Write(fmtValA, timing.VARYTHRESH);
                        fo.Write(fmtValA, timing.VARYINC);
                    }

                    if (!model.IsEFDC_GVC)  // EEMS specific cards
                    {
                        // DTMAX is the extra EEMS column closing the row.
                        fo.Write(fmtValA, timing.DTMAX);
                    }

                    fo.WriteLine();
                }
                #endregion

                #region C9
                else if (name == "C9")
                {
                    // Both assignments rebuild the same width-7 templates that the per-card reset
                    // produced.
                    fmtValA = FormatExpG(holdVal);
                    fmtIndnt = formatIndent + fmtInt;

                    fo.Write(fmtIndnt, grid.IC);
                    fo.Write(fmtInt, grid.JC);
                    // The cell count written is the number of active cells plus 2. LVC and LDM are
                    // set to the active count itself, so both model fields change on write.
                    var np = grid.NumberOfActiveCells(1);
                    // For example, 1200 active cells write 1202 here, while LVC and LDM are
                    // written as 1200.
                    fo.Write(fmtInt, np + 2);
                    grid.LVC = np;
                    grid.LDM = np;
                    fo.Write(fmtInt, grid.LVC);
                    // This ISCO belongs to the grid, not to the restart object whose ISCO array C6
                    // writes.
                    fo.Write(fmtInt, grid.ISCO);
                    fo.Write(fmtInt, grid.NDM);
                    fo.Write(fmtInt, grid.LDM);
    
                    fo.Write(fmtInt, grid.ISMASK);
                    if (!model.IsEFDC_GVC)  // EEMS specific cards
                    {
                        // This call refreshes NBLOCKED, so it must run before that value is
                        // written.
                        grid.GetBlockingMasks();
                        // NBLOCKED appears only for EEMS. GVC rows go straight from ISMASK to
                        // ISPGNS.
                        fo.Write(fmtInt, grid.NBLOCKED);
                    }
                    fo.Write(fmtInt, grid.ISPGNS);
                    fo.Write(fmtInt, hydroModule.NSHMAX);
                    fo.Write(fmtInt, hydroModule.NSBMAX);
                    // The two smoothing weights are floats and close the row, the last on a
                    // WriteLine.
                    fo.Write(fmtValA, hydroModule.WSMH);         // ISWASP GT 2 VERSION ONLY
                    fo.WriteLine(fmtValA, hydroModule.WSMB);     // ISWASP GT 2 VERSION ONLY
                }
                #endregion

                #region C9a
                else if (name == "C9A")
                {
                    // Width 5 applies to the first two fields only. Floats at width 5 would use
                    // G5, but no float is written before the switch to width 8.
                    prec = 5;
                    fmtValA = FormatExpG(prec);
                    fmtInt = FormatInt(prec);
                    // The first column of this card uses a two-space indent with width 5, unlike
                    // the usual three-space layout.
                    fmtIndnt = string.Format("  {{0,{0}:D}}", prec);
                    // For example, KC 10 prints as two spaces, three pad spaces and then 10.
                    fo.Write(fmtIndnt, grid.KC);
                    fo.Write(fmtInt, hydroModule.KSIG);
                    // The rest of the row uses width 8, with FormatExpG(8) giving G6.
                    prec = 8;
                    fmtValA = FormatExpG(prec);
                    fmtInt = FormatInt(prec);
                    // ISETGVC starts the width-8 part with its single leading space.
                    fo.Write(fmtInt, hydroModule.ISETGVC);
                    fo.Write(fmtValA, hydroModule.SELVREF);
                    fo.Write(fmtValA, hydroModule.BELVREF);
                    fo.Write(fmtInt, hydroModule.ISGVCCK);
                    fo.WriteLine();
                }
                #endregion

                #region C10

                else if (name == "C10")    // Z COORDINATES
                {
                    // For sigma or mixed vertical grids, layer fractions below 0.001 are replaced
                    // by 1/KC in the model. For example, KC=5 gives 0.2. A sum that does not reach
                    // 1 within 0.0001 only writes a console warning, and the file is written
                    // anyway.
                    if (model.Grid.IGRIDV < 3)
                    {
                        // The sum is accumulated in single precision over the adjusted values, not
                        // the stored ones.
                        var sum = 0.0f;
                        for (var i = 0; i < grid.KC; i++)
                        {
                            // For example, KC 4 with fractions 0.5, 0, 0, 0.5 becomes 0.5, 0.25,
                            // 0.25, 0.5. The sum is then 1.5, which triggers the warning, and all
                            // four adjusted values are written.
                            grid.DZC[i] = grid.DZC[i] < 0.001 ? 1.0f / grid.KC : grid.DZC[i];
                            sum += grid.DZC[i];
                        }

                        if (!CommonLib.isClose(sum, 1.0, 0.0001))
                        {
                            Console.WriteLine("Bad Sigma Stretch Coordinates!");
                        }
                    }
                    // The layer lines are written for every IGRIDV setting. Only the adjustment
                    // and check above depend on IGRIDV being below 3.
                    for (var i = 0; i < grid.KC; i++)
                    {
                        // The 1-based layer number takes width 5 and the fraction F7 in width 9.
                        // For example, layer 2 with 0.25 prints as "     2 0.2500000".
                        fo.WriteLine(" {0,5:D} {1,9:F7}", i + 1, grid.DZC[i]);
                    }
                }
                #endregion

                #region C11

                else if (name == "C11")
                {
                    // Floats on this card are G6 in width 7, so values such as 1234.5678 print as
                    // 1234.57.
                    fmtValA = FormatExpG(holdVal);
                    // Conversion factors of zero or less would scale values to nothing, so they
                    // are set to 1 in the model.
                    hydroModule.ZBRCVRT = hydroModule.ZBRCVRT <= 0 ? 1 : hydroModule.ZBRCVRT;
                    hydroModule.HCVRT = hydroModule.HCVRT <= 0 ? 1 : hydroModule.HCVRT;
                    hydroModule.BELCVRT = hydroModule.BELCVRT <= 0 ? 1 : hydroModule.BELCVRT;
                    // DX, DY and DXYCVT come first, followed by the integer IMD and then the depth
                    // and elevation adjustments.
                    fo.Write(formatIndent + fmtValA, hydroModule.DX);
                    fo.Write(fmtValA, hydroModule.DY);
                    fo.Write(fmtValA, hydroModule.DXYCVT);
                    // IMD is the only integer on this row.
                    fo.Write(fmtInt, hydroModule.IMD);
                    fo.Write(fmtValA, hydroModule.ZBRADJ);
                    fo.Write(fmtValA, hydroModule.ZBRCVRT);
                    fo.Write(fmtValA, hydroModule.HMIN);
                    fo.Write(fmtValA, hydroModule.HADJ);
                    fo.Write(fmtValA, hydroModule.HCVRT);
                    fo.Write(fmtValA, hydroModule.HDRY);
                    fo.Write(fmtValA, hydroModule.HWET);
                    fo.Write(fmtValA, hydroModule.BELADJ);
                    fo.Write(fmtValA, hydroModule.BELCVRT);
                    if (!model.IsEFDC_GVC)  // EEMS specific cards
                    {
                       // HDRYMove is an EEMS-only trailing value.
                       fo.Write(fmtValA, hydroModule.HDRYMove);
                    }
                    fo.WriteLine();
                }
                #endregion

                #region C11A
                else if (name == "C11A")
                {
                    fmtValA = FormatExpG(holdVal);
                    // ICK2COR is an integer flag and leads the row. The eight coefficients that
                    // follow are floats.
                    fo.Write(fmtIndnt, hydroModule.ICK2COR);
                    fo.Write(fmtValA, hydroModule.CK2UUM);
                    fo.Write(fmtValA, hydroModule.CK2VVM);
                    fo.Write(fmtValA, hydroModule.CK2UVM);
                    fo.Write(fmtValA, hydroModule.CK2UUC);
                    fo.Write(fmtValA, hydroModule.CK2VVC);
                    fo.Write(fmtValA, hydroModule.CK2UVC);
                    fo.Write(fmtValA, hydroModule.CK2FCX);
                    fo.Write(fmtValA, hydroModule.CK2FCY);
                    fo.WriteLine();
                }
                #endregion

                #region C11B
                else if (name == "C11B")
                {
                    // Both the integers and the float are widened to 9 here, with the float as G6.
                    prec = 9;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // The first integer takes the three-space indent directly rather than through
                    // fmtIndnt, which is still width 7.
                    fo.Write(formatIndent + fmtInt, hydroModule.ISCORTBC);
                    fo.Write(fmtInt, hydroModule.ISCORTBCD);
                    fo.Write(fmtValA, hydroModule.FSCORTBC);
                    fo.WriteLine();
                }
                #endregion

                #region C12
                else if (name == "C12")
                {
                    // All nine viscosity and diffusivity values share the width-9 G6 template.
                    prec = 9;
                    fmtValA = FormatExpG(prec);
                    // AHO leads with the usual three-space indent.
                    fo.Write(formatIndent + fmtValA, hydroModule.AHO);
                    fo.Write(fmtValA, hydroModule.AHD);
                    fo.Write(fmtValA, hydroModule.AVO);
                    fo.Write(fmtValA, hydroModule.ABO);
                    fo.Write(fmtValA, hydroModule.AVMX);
                    fo.Write(fmtValA, hydroModule.ABMX);
                    fo.Write(fmtValA, hydroModule.VISMUD);
                    fo.Write(fmtValA, hydroModule.AVCON);
                    fo.Write(fmtValA, hydroModule.ZBRWALL);
                    fo.WriteLine();
                }
                #endregion

                #region C12A
                else if (name == "C12A")
                {
                    // prec 7 rebuilds the same templates as the per-card reset.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // This uses fmtIndnt, which is still width 7 from the per-card reset, while
                    // fmtValA here uses prec.
                    fo.Write(fmtIndnt, hydroModule.ISSTAB);
                    fo.Write(fmtInt, hydroModule.ISSQL);
                    fo.Write(fmtInt, hydroModule.ISAVBMN);
                    fo.Write(fmtInt, hydroModule.ISFAVB);
                    fo.Write(fmtInt, hydroModule.ISINWV);
                    fo.Write(fmtInt, hydroModule.ISLLIM);
                    fo.Write(fmtInt, hydroModule.IFPROX);
                    // The two floats close the row after seven integer flags.
                    fo.Write(fmtValA, hydroModule.XYRATIO);
                    fo.Write(fmtValA, hydroModule.BC_EDGEFACTOR);
                    fo.WriteLine();
                }
                #endregion

                #region C12B      // EEMS specific cards
                else if (name == "C12B" && !model.IsEFDC_GVC)
                {
                    // The width-7 templates are restated, so this row keeps the reset layout.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // IGOTM leads, followed by the friction and calibration flags.
                    fo.Write(fmtIndnt, hydroModule.IGOTM);
                    fo.Write(fmtInt, hydroModule.IFRICTION);
                    fo.Write(fmtInt, hydroModule.ICALNN);
                    fo.Write(fmtInt, hydroModule.ICALSS);
                    // CHARNOCK and CUSTOM are written with the integer D format, so non-integral
                    // types would throw.
                    fo.Write(fmtInt, hydroModule.CHARNOCK);
                    fo.Write(fmtInt, hydroModule.CUSTOM);
                    fo.WriteLine();
                }
                #endregion

                #region C13
                else if (name == "C13")
                {
                    prec = 7;
                    fmtValA = FormatExpG(prec);
                    // Twelve turbulence constants are written as G6 in width 7, so each holds at
                    // most six significant digits.
                    fo.Write(formatIndent + fmtValA, hydroModule.VKC);
                    fo.Write(fmtValA, hydroModule.CTURB1);
                    fo.Write(fmtValA, hydroModule.CTURB2);
                    fo.Write(fmtValA, hydroModule.CTE1);
                    fo.Write(fmtValA, hydroModule.CTE2);
                    fo.Write(fmtValA, hydroModule.CTE3);
                    fo.Write(fmtValA, hydroModule.CTE4);
                    fo.Write(fmtValA, hydroModule.CTE5);
                    fo.Write(fmtValA, hydroModule.RIQMAX);
                    fo.Write(fmtValA, hydroModule.QQMIN);
                    fo.Write(fmtValA, hydroModule.QQLMIN);
                    fo.Write(fmtValA, hydroModule.DMLMIN);
                    fo.WriteLine();
                }
                #endregion

                #region C14
                else if (name == "C14")
                {
                    // Only the integer template is restated. This card writes no floats.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // The tidal constituent count MTIDE leads, and it also controls how many lines
                    // C15 and C17 write.
                    fo.Write(fmtIndnt, model.MTIDE);
                    fo.Write(fmtInt, model.NWSER);
                    fo.Write(fmtInt, model.NASER);
                    fo.Write(fmtInt, model.ISGWIT);
                    fo.Write(fmtInt, model.ISCHAN);
                    fo.Write(fmtInt, model.ISWAVE);
                    fo.Write(fmtInt, model.ITIDASM);
                    fo.Write(fmtInt, model.ISPERC);
                    fo.Write(fmtInt, model.ISBODYF);
                    fo.Write(fmtInt, model.ISPNHYDS);
                    if (!model.IsEFDC_GVC)          // EEMS specific cards
                    {
                        // ISPROPWASH is the EEMS-only trailing flag.
                        fo.Write(fmtInt, model.ISPROPWASH);
                    }
                    fo.WriteLine();
                }
                #endregion

                #region C14A      // EEMS specific cards
                else if (name == "C14A" && !model.IsEFDC_GVC)
                {
                    // This card is written only when waves are on and a wave module exists;
                    // otherwise it produces no data line.
                    if (model.ISWAVE >= 1 && model.WaveModule != null)
                    {
                        // Integers widen to 9 on this card. The roughness value has its own
                        // width-10 template.
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        // FormatExpG(10) still caps at G6, so KS_Rough prints at most six
                        // significant digits in a width-10 field.
                        fo.Write(formatIndent + FormatExpG(10), model.WaveModule.KS_Rough);
                        // Wave cells are written as a 1/0 flag.
                        fo.Write(fmtInt, model.UseWaveCells == true ? 1 : 0);
                        // The remaining three integers take width 9 with one leading space each.
                        fo.Write(fmtInt, model.WaveModule.IFWAVE);
                        fo.Write(fmtInt, model.WaveModule.SWANGRP);
                        fo.Write(fmtInt, model.WaveModule.ISSTEAD);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C14B      // EEMS specific cards
                else if (name == "C14B" && !model.IsEFDC_GVC)
                {
                    // ISWAVE 3 takes no wave-parameter line.
                    if (model.IsWaveOn && model.ISWAVE != 3 && model.WaveModule != null)
                    {
                        // Width 7 templates, as in the reset, so this row lines up with the other
                        // default-width cards.
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // Two integer flags, three floats, then five integer settings, in that
                        // order.
                        fo.Write(fmtIndnt, model.WaveModule.ISWRSR);
                        fo.Write(fmtInt, model.WaveModule.ISWRSI);
                        fo.Write(fmtValA, model.WaveModule.WVDISV);
                        fo.Write(fmtValA, model.WaveModule.WVLSH);
                        fo.Write(fmtValA, model.WaveModule.WVLSX);
                        fo.Write(fmtInt, model.WaveModule.ISWVSD);
                        fo.Write(fmtInt, model.WaveModule.WVLCAL);
                        fo.Write(fmtInt, model.WaveModule.NTSWV);
                        fo.Write(fmtInt, model.WaveModule.ISWCBL);
                        fo.Write(fmtInt, model.WaveModule.ISDZBR);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C14C
                else if (name == "C14C" && fileFormat != InputFormat.EEMS85)
                {
                    // Reached only outside EEMS85. If the card list holds C14C for EEMS85, the
                    // name matches no data branch and only its header text is written.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // Thirteen integer flags follow in one row, all width 7.
                    fo.Write(fmtIndnt, model.TopoFlag);
                    fo.Write(fmtInt, model.RoughnessFlag);
                    fo.Write(fmtInt, model.VegetationFlag);
                    fo.Write(fmtInt, model.SeepageFlag);
                    fo.Write(fmtInt, model.WindFlag);
                    fo.Write(fmtInt, model.PressureFlag);
                    fo.Write(fmtInt, model.RainfallFlag);
                    fo.Write(fmtInt, model.EvaporationFlag);
                    fo.Write(fmtInt, model.WindShelterFlag);
                    fo.Write(fmtInt, model.AtmShadingFlag);
                    fo.Write(fmtInt, model.SnowFlag);
                    fo.Write(fmtInt, model.IceThicknessFlag);
                    fo.Write(fmtInt, model.SedZLJ_ERateFlag);
                    fo.WriteLine();
                }
                #endregion

                #region C14D
                else if (name == "C14D" && fileFormat != InputFormat.EEMS85)
                {
                    // Only the integer template changes. The floats use the G6 width-7 template
                    // from the reset.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // fmtValA still holds the per-card G7 template.
                    fo.Write(fmtIndnt, model.Cyclone.CycloneModel);
                    // Rhoa, Pinf and ThetaMax are written in both layouts, so the first four
                    // columns do not depend on IWDRAG.
                    fo.Write(fmtValA, model.Cyclone.Rhoa);
                    fo.Write(fmtValA, model.Cyclone.Pinf);
                    fo.Write(fmtValA, model.Cyclone.ThetaMax);
                    // With IWDRAG 4, the last four slots hold the wind drag coefficients instead
                    // of the cyclone constants.
                    if (model.HydroModule.IWDRAG == 4)
                    {
                        fo.Write(fmtValA, model.WDRAG1);
                        fo.Write(fmtValA, model.WDRAG2);
                        fo.Write(fmtValA, model.CDRAG1);
                        fo.Write(fmtValA, model.CDRAG2);
                    } else { 
                        // With IWDRAG other than 4, the cyclone constants fill the last four
                        // columns. Nramps is also written through the float template.
                        fo.Write(fmtValA, model.Cyclone.Km);
                        fo.Write(fmtValA, model.Cyclone.Kf);
                        fo.Write(fmtValA, model.Cyclone.Cswp);
                        fo.Write(fmtValA, model.Cyclone.Nramps);
                    }
                    
                    fo.WriteLine();
                }
                #endregion

                #region C15

                else if (name == "C15")
                {
                    // An MTIDE of 0 writes no constituent lines, though the header has already
                    // been written.
                    if (model.MTIDE > 0)
                    {
                        // Periods are written as G6 in width 7, after the quoted symbol.
                        fmtValA = FormatExpG(holdVal);
                        for (var i = 0; i < model.MTIDE; i++)
                        {
                            // An empty symbol is written as '' so the reader still sees a quoted
                            // field.
                            fo.Write("   {0,7}", string.IsNullOrEmpty(model.Tides[i].SYMBOL.Trim()) ? "'' " : "'" + model.Tides[i].SYMBOL.Trim() + "'");
                            // The model-level tide list supplies the period. The per-series
                            // amplitudes come on C17.
                            fo.WriteLine(fmtValA, model.Tides[i].PERIOD);
                        }
                    }
                }
                #endregion

                #region C16
                else if (name == "C16")
                {
                    // These restate the width-7 templates. Five boundary counts lead the row.
                    fmtInt = FormatInt(holdVal);
                    fmtValA = FormatExpG(holdVal);
                    fo.Write(formatIndent + fmtInt, model.NPBS);
                    fo.Write(fmtInt, model.NPBW);
                    fo.Write(fmtInt, model.NPBE);
                    fo.Write(fmtInt, model.NPBN);
                    fo.Write(fmtInt, model.NPFOR);
                    fo.Write(fmtInt, model.NPFORT);
                    // This is the model-level series count, distinct from the per-cell NPSER
                    // arrays written on C18 to C21.
                    fo.Write(fmtInt, model.NPSER);
                    // PDGINIT closes the row as the only float.
                    fo.WriteLine(fmtValA, model.PDGINIT);
                }
                #endregion

                #region C17

                else if (name == "C17")
                {
                    // One line is written per forcing series and tidal constituent. With NPFORT >
                    // 0 a second amplitude/phase line follows, and with NPFORT > 1 a third.
                    if (model.MTIDE > 0)
                    {
                        // Lines are ordered by forcing series and then by constituent. For
                        // example, NPFOR 2, MTIDE 3 and NPFORT 1 give 2 × 3 × 2, which is 12
                        // lines.
                        for (var i = 0; i < model.NPFOR; i++)
                        {
                            // HARSER must hold at least NPFOR entries, each with at least MTIDE
                            // tides.
                            var hds = model.HARSER[i];
                            for (var j = 0; j < model.MTIDE; j++)
                            {
                                // The symbol is trimmed once and reused for every line of this
                                // constituent.
                                var symbol = hds.Tides[j].SYMBOL.Trim();
                                if (!model.IsEFDC_GVC)
                                {
                                    // The series number is 1-based in width 8, the quoted symbol
                                    // width 8, the amplitude F3 in width 10 and the phase F3 in
                                    // width 7. For example, an amplitude of 0.5 prints as "
                                    // 0.500".
                                    fo.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3}", i + 1, string.IsNullOrEmpty(symbol) ? "'' " : "'" + symbol + "'", hds.Tides[j].AMP1, hds.Tides[j].PHA1);
                                } else
                                {
                                    // GVC adds PFX as a fifth F3 field in width 7.
                                    fo.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} {4,7:F3}", i + 1, string.IsNullOrEmpty(symbol) ? "'' " : "'" + symbol + "'", hds.Tides[j].AMP1, hds.Tides[j].PHA1, hds.Tides[j].PFX);
                                }
                                if (model.NPFORT > 0)
                                {
                                    if (!model.IsEFDC_GVC)
                                    {
                                        // The EEMS second line keeps a trailing space after the
                                        // phase field.
                                        fo.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} ", i + 1, string.IsNullOrEmpty(symbol) ? "'' " : "'" + symbol + "'", hds.Tides[j].AMP2, hds.Tides[j].PHA2);
                                    } else
                                    {
                                        fo.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} {4,7:F3}", i + 1, string.IsNullOrEmpty(symbol) ? "'' " : "'" + symbol + "'", hds.Tides[j].AMP2, hds.Tides[j].PHA2, hds.Tides[j].PFX);
                                    }
                                    // The third line includes PFX in both variants, unlike the
                                    // first two lines, which add it only in GVC.
                                    if (model.NPFORT > 1) { fo.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} {4,7}", i + 1, string.IsNullOrEmpty(symbol) ? "'' " : "'" + symbol + "'", hds.Tides[j].AMP3, hds.Tides[j].PHA3, hds.Tides[j].PFX); }
                                }
                            }
                        }
                    }
                }
                #endregion

                #region C18
                else if (name == "C18")
                {
                    // A zero side count suppresses the rows even when groups of that side exist.
                    if (model.NPBS > 0)
                    {
                        // The fmtIndnt and fmtInt passed here come from the width-7 reset and are
                        // used only in the NPFORT branch.
                        WriteLevelBoundaryGroup(fo, model, BoundaryType.South, fmtIndnt, fmtInt, fileFormat);
                    }
                }
                #endregion

                #region C19
                else if (name == "C19")
                {
                    if (model.NPBW > 0)
                    {
                        // Same call for the west side, gated on its own count.
                        WriteLevelBoundaryGroup(fo, model, BoundaryType.West, fmtIndnt, fmtInt, fileFormat);
                    }
                }
                #endregion

                #region C20
                else if (name == "C20")
                {
                    if (model.NPBE > 0)
                    {
                        // Same call for the east side, gated on NPBE.
                        WriteLevelBoundaryGroup(fo, model, BoundaryType.East, fmtIndnt, fmtInt, fileFormat);
                    }
                }
                #endregion

                #region C21
                else if (name == "C21")
                {
                    if (model.NPBN > 0)
                    {
                        // Same call for the north side, gated on NPBN.
                        WriteLevelBoundaryGroup(fo, model, BoundaryType.North, fmtIndnt, fmtInt, fileFormat);
                    }
                }
                #endregion

                #region C21A
                else if (name == "C21A" && model.IsEFDC_GVC)
                {
                    // Five integer counts and flags. The two cell counts control the number of
                    // rows on C21B and C21C.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fo.Write(fmtIndnt, model.ISWSEDA);
                    fo.Write(fmtInt, model.NLWSEDA);
                    fo.Write(fmtInt, model.ISUVDA);
                    fo.Write(fmtInt, model.NLUVDA);
                    fo.Write(fmtInt, model.NUVSER);                    
                    fo.WriteLine();
                }
                #endregion

                #region C21B
                else if (name == "C21B" && model.IsEFDC_GVC)
                {
                    // The width-7 templates are rebuilt explicitly, though they match the reset
                    // values.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;
                    // The IWSEDA, JWSEDA, NWSESERA and TSWSEA arrays must hold at least NLWSEDA
                    // entries.
                    for (int i = 0; i < model.NLWSEDA; i++)
                    {
                        fo.Write(fmtIndnt, model.IWSEDA[i]);
                        fo.Write(fmtInt, model.JWSEDA[i]);
                        fo.Write(fmtInt, model.NWSESERA[i]);
                        // TSWSEA goes through the D template, so it must have an integral type.
                        fo.Write(fmtInt, model.TSWSEA[i]);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C21C
                else if (name == "C21C" && model.IsEFDC_GVC)
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;
                    // Rows are bounded by NLUVDA, and all eight arrays must hold that many
                    // entries.
                    for (int i = 0; i < model.NLUVDA; i++)
                    {
                        fo.Write(fmtIndnt, model.IUVDA[i]);
                        fo.Write(fmtInt, model.JUVDA[i]);
                        fo.Write(fmtInt, model.NUVSERA[i]);
                        fo.Write(fmtInt, model.TSUVDA[i]);
                        // FSUVDA and RRUVDA are also written with the D template, so they too must
                        // have integral types.
                        fo.Write(fmtInt, model.FSUVDA[i]);
                        fo.Write(fmtInt, model.IWUVDA[i]);
                        fo.Write(fmtInt, model.IRUVDA[i]);
                        fo.Write(fmtInt, model.RRUVDA[i]);                            
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C22
                else if (name == "C22")
                {
                    // Width-7 integer templates. The row holds only counts and series numbers.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;
                    // NDYE is written only by the EVRALIX engine in non-EEMS85 formats. In the
                    // other cases this line begins with NTOX and no indent.
                    if (fileFormat != InputFormat.EEMS85 && model.IsEFDC_EVRALIX) { fo.Write(fmtIndnt, model.NDYE); }
                    fo.Write(fmtInt, model.NTOX);
                    fo.Write(fmtInt, model.NSED);
                    fo.Write(fmtInt, model.NSND);
                    // The series counts for constituents 1 to 7 are written; index 0 is skipped.
                    for (int i = 1; i < 8; i++)
                    {
                        // For example, NCSER entries 1 to 7 produce seven integer columns between
                        // NSND and ISSBAL.
                        fo.Write(fmtInt, model.NCSER[i]);
                    }
                    // ISSBAL closes the row.
                    fo.WriteLine(fmtInt, model.ISSBAL);
                }
                #endregion

                #region C23
                else if (name == "C23")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;
                    // The flow, jet, structure and withdrawal counts come in the order the reader
                    // expects.
                    fo.Write(fmtIndnt, model.NQSIJ);
                    fo.Write(fmtInt, model.NQJPIJ);
                    fo.Write(fmtInt, model.NQSER);
                    fo.Write(fmtInt, model.NQCTL);
                    fo.Write(fmtInt, model.NQCTLT);
                    if (!model.IsEFDC_GVC) 
                    { 
                        // NHYDST is EEMS-only and sits between NQCTLT and NQWR.
                        fo.Write(fmtInt, model.NHYDST); 
                    }
                    fo.Write(fmtInt, model.NQWR);
                    fo.Write(fmtInt, model.NQWRSR);
                    fo.Write(fmtInt, model.ISDIQ);
                    // EEMS closes the row with two control counts. GVC ends the line with no
                    // further values.
                    if (!model.IsEFDC_GVC)          // EEMS specific cards
                    {
                        fo.Write(fmtInt, model.NQCTLSER);
                        fo.WriteLine(fmtInt, model.NQCTRULES);
                    }
                    else
                    {
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C24
                else if (name == "C24")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;

                    // Every cell of every flow group is written, with no side or zero-index
                    // filter, in group order and then cell order.
                    for (int ll = 0; ll < model.BcGroupFlow.Count; ll++)
                    {
                        BoundaryGroup grp = model.BcGroupFlow[ll];
                        for (int k = 0; k < grp.Cells.Count; k++)
                        {
                            // The cast requires each cell in a flow group to be a BcFlowCell.
                            BcFlowCell cell = (BcFlowCell)grp.Cells[k];
                            fo.Write(fmtIndnt, cell.IPS);
                            fo.Write(fmtInt, cell.JPS);
                            // QSSE uses a custom exponent pattern. For example, 12.5 prints as
                            // "1.250000E+1" in width 11.
                            fo.Write(" {0,11:0.000000E+0}", cell.QSSE);
                            // The multiplier is truncated to int and stored back into each cell
                            // before it is written.
                            cell.NQSMUL = (int)grp.FlowMultiplier;
                            // For example, a group multiplier of 2.9 stores and writes 2, and -1.5
                            // becomes -1, because the cast truncates toward zero.
                            fo.Write(fmtInt, cell.NQSMUL);
                            fo.Write(fmtInt, cell.NQSMF);
                            fo.Write(fmtInt, cell.IQSERQ);
                            // Concentration series indices 1 to 7. Index 0 is not written.
                            for (int i = 1; i < 8; i++)
                            {
                                fo.Write(fmtInt, cell.ICSER[i]);
                            }
                            // EEMS rows carry a flow width; GVC rows do not.
                            if (!model.IsEFDC_GVC) { fo.Write(" {0,8:F4}", cell.QWidth); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                // QSFACTOR uses the same exponent pattern as QSSE.
                                fo.WriteLine(" {0,11:0.000000E+0} ! {1}", cell.QSFACTOR, grp.Name);
                            }
                            else
                            {
                                // In newer formats the group ID takes width 8 before the name
                                // comment.
                                fo.WriteLine(" {0,11:0.000000E+0} {1,8:D} ! {2}", cell.QSFACTOR, grp.ID, grp.Name);
                            }
                        }
                    }
                }
                #endregion

                #region NEW_C25
                else if (name == "C25")
                {
                    // Flow concentrations use width 9 with G6.
                    fmtValA = FormatExpG(9);
                    for (var grpIdx = 0; grpIdx < model.BcGroupFlow.Count; grpIdx++)
                    {
                        var grp = model.BcGroupFlow[grpIdx];
                        for (var i = 0; i < grp.Cells.Count; i++)
                        {
                            var cell = grp.Cells[i];
                            // Only the first set of values (index 0) is written for flow cells.
                            fo.Write(formatIndent + fmtValA, cell.SAL[0]);
                            fo.Write(fmtValA, cell.TEM[0]);
                            // At least one dye column is written, even when NDYE is 0, matching
                            // the boundary transport rows.
                            for (var j = 0; j < Math.Max(1, model.NDYE); j++) { fo.Write(fmtValA, cell.DYE[0, j]); }
                            fo.Write(fmtValA, cell.SFL[0]);
                            // With NTOX at 0 no toxic column follows SFL.
                            for (var j = 0; j < model.NTOX; j++) { fo.Write(fmtValA, cell.TOX[0, j]); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // The group ID takes width 10, as on the other concentration rows.
                                fo.WriteLine($" {grp.ID,10:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C26
                else if (name == "C26")
                {
                    // Sediment concentrations use the same width-9 G6 template as C25.
                    fmtValA = FormatExpG(9);
                    foreach (var grp in model.BcGroupFlow)
                    {
                        for (var i = 0; i < grp.Cells.Count; i++)
                        {
                            var cell = (BcFlowCell)grp.Cells[i];
                            // The indent is written first, so a row with no sediment classes holds
                            // only the trailer.
                            fo.Write(formatIndent);
                            // Unlike the level-boundary sediment writer, nothing caps the count by
                            // array size, so SED and SND must have at least NSED and NSND columns.
                            for (var j = 0; j < model.NSED; j++) { fo.Write(fmtValA, cell.SED[0, j]); }
                            for (var j = 0; j < model.NSND; j++) { fo.Write(fmtValA, cell.SND[0, j]); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                fo.WriteLine(" {0,10:D} ! {1}", grp.ID, grp.Name);
                            }
                        }
                    }
                }
                #endregion

                #region C27
                else if (name == "C27")
                {
                    // Jet rows mix integers and floats at width 7, with floats as G6.
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    foreach (var grp in model.BcGroupJet)
                    {
                        foreach (BcJetPlumeCell cll in grp.Cells)
                        {
                            // The jet cell's own ID leads each row, followed by its flags and I, J
                            // and K position.
                            fo.Write(formatIndent + fmtInt, cll.ID);
                            fo.Write(fmtInt, cll.ICAL);
                            fo.Write(fmtInt, cll.IQJP);
                            fo.Write(fmtInt, cll.JQJP);
                            fo.Write(fmtInt, cll.KQJP);
                            fo.Write(fmtInt, cll.NPORT);
                            // The eight geometry and coefficient floats follow NPORT.
                            fo.Write(fmtValA, cll.XJET);
                            fo.Write(fmtValA, cll.YJET);
                            fo.Write(fmtValA, cll.ZJET);
                            fo.Write(fmtValA, cll.PHJET);
                            fo.Write(fmtValA, cll.THJET);
                            fo.Write(fmtValA, cll.DJET);
                            fo.Write(fmtValA, cll.CFRD);
                            fo.Write(fmtValA, cll.DJPER);
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // The group ID takes width 9 here, not width 10.
                                fo.WriteLine($" {grp.ID,9:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C28
                else if (name == "C28")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    foreach (var grp in model.BcGroupJet)
                    {
                        foreach (BcJetPlumeCell cell in grp.Cells)
                        {
                            // The same jet ID leads the row, so C27, C28 and C29 rows can be
                            // matched cell by cell.
                            fo.Write(formatIndent + fmtInt, cell.ID);
                            fo.Write(fmtInt, cell.NJEL);
                            fo.Write(fmtInt, cell.NJPMX);
                            fo.Write(fmtInt, cell.ISENT);
                            fo.Write(fmtInt, cell.ISTJP);
                            fo.Write(fmtInt, cell.NUDJP);
                            fo.Write(fmtInt, cell.IOUTJP);
                            fo.Write(fmtInt, cell.NZPRJP);
                            fo.Write(fmtInt, cell.ISDJP);
                            fo.Write(fmtInt, cell.IUPJP);
                            fo.Write(fmtInt, cell.JUPJP);
                            fo.Write(fmtInt, cell.KUPJP);
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                fo.WriteLine($" {grp.ID,9:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C29
                else if (name == "C29")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    foreach (var grp in model.BcGroupJet)
                    {
                        foreach (BcJetPlumeCell cell in grp.Cells)
                        {
                            fo.Write(formatIndent + fmtInt, cell.ID);
                            // QQJP uses the culture's default fixed-point decimals in width 7. For
                            // example, 1.5 prints as "   1.50".
                            fo.Write(" {0,7:F}", cell.QQJP);
                            fo.Write(fmtInt, cell.NQSERJP);
                            // The withdrawal series index gets a width-9 field, wider than the
                            // other integers on this row.
                            fo.Write(" {0,9:D}", cell.NQWRSERJP);
                            // Here ICSER runs from 1 to 8, one more column than on the flow and
                            // level cards.
                            for (var i = 1; i < 9; i++) { fo.Write(fmtInt, cell.ICSER[i]); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // The group ID takes width 8 on this card.
                                fo.WriteLine($" {grp.ID,8:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C30
                else if (name == "C30")
                {
                    // Width 9 with G6 applies to all concentration values on this card.
                    fmtValA = FormatExpG(9);
                    foreach (BoundaryGroup grp in model.BcGroupJet)
                    {
                        for (int i = 0; i < grp.Cells.Count; i++)
                        {
                            BcJetPlumeCell cell = ((BcJetPlumeCell)grp.Cells[i]);
                            fo.Write(formatIndent + fmtValA, cell.SAL[0]);
                            fo.Write(fmtValA, cell.TEM[0]);
                            // One dye column at minimum, as on the flow and boundary concentration
                            // cards.
                            for (int k = 0; k < Math.Max(1, model.NDYE); k++) { fo.Write(fmtValA, cell.DYE[0, k]); }
                            fo.Write(fmtValA, cell.SFL[0]);
                            // Toxic columns are written only when the cell's array matches NTOX,
                            // so a mismatched array yields a row with no toxic values.
                            if (model.NTOX == cell.TOX.GetLength(1))
                            {
                                for (int k = 0; k < model.NTOX; k++) { fo.Write(fmtValA, cell.TOX[0, k]); }
                            }

                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                fo.WriteLine($" {grp.ID,9:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C31
                else if (name == "C31")
                {
                    fmtValA = FormatExpG(9);
                    foreach (BoundaryGroup grp in model.BcGroupJet)
                    {
                        for (int i = 0; i < grp.Cells.Count; i++)
                        {
                            BcJetPlumeCell cell = (BcJetPlumeCell)grp.Cells[i];
                            // The indent comes first, so the sediment columns, which may be empty,
                            // start after three spaces.
                            fo.Write(formatIndent);
                            for (int j = 0; j < model.NSED; j++) { fo.Write(fmtValA, cell.SED[0, j]); }
                            for (int j = 0; j < model.NSND; j++) { fo.Write(fmtValA, cell.SND[0, j]); }
                            // Water-quality columns follow only when WQ is on and IWQPSL is 2.
                            if (model.IsWaterQualityOn && model.WQModule.IWQPSL == 2)
                            {
                                for (int j = 0; j < model.WQModule.NWQV; j++)
                                {
                                    // The water-quality values are turned to text with their
                                    // default ToString before padding, so they are not limited to
                                    // G6 as the sediment values are.
                                    fo.Write(" {0,9}", cell.CWQ[0, j].ToString());
                                }
                            }
                            
                            if(fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // Two spaces, not one, come before the width-9 ID on this card.
                                fo.WriteLine($"  {grp.ID,9:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C32

                else if (name == "C32")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // One row per structure cell, in group order and then cell order.
                    foreach (var grp in model.BcGroupStruct)
                    {
                        foreach (BcStructCell cell in grp.Cells)
                        {
                            // Upstream and downstream cell indices lead, followed by the type and
                            // rating-table number.
                            fo.Write(formatIndent + fmtInt, cell.IQCTLU);
                            fo.Write(fmtInt, cell.JQCTLU);
                            fo.Write(fmtInt, cell.IQCTLD);
                            fo.Write(fmtInt, cell.JQCTLD);
                            fo.Write(fmtInt, cell.NQCTYP);
                            fo.Write(fmtInt, cell.NQCTLQ);
                            // The multiplier is truncated to int and stored back into each cell
                            // before it is written.
                            cell.NQCMUL = (int)grp.FlowMultiplier;
                            fo.Write(fmtInt, cell.NQCMUL);
                            fo.Write(fmtValA, cell.HQCTLU);
                            fo.Write(fmtValA, cell.HQCTLD);
                            fo.Write(fmtValA, cell.QCTLMU);
                            // GVC rows end after QCTLMU with only the name comment.
                            if (model.IsEFDC_GVC)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // EEMS adds the width, the minimum count and HS_FACTOR before the
                                // format-specific tail.
                                fo.Write(fmtValA, cell.BQCLCE);
                                fo.Write(fmtInt, cell.NQCMINS);
                                fo.Write(fmtValA, cell.HS_FACTOR);
                                if (fileFormat == InputFormat.EEMS85)
                                {
                                    // EEMS85 writes MMASKS and TRANSIT through the float template
                                    // and has no group ID.
                                    fo.Write(fmtValA, cell.MMASKS);
                                    fo.Write(fmtValA, cell.TRANSIT);
                                    fo.WriteLine($" ! {grp.Name}");
                                }
                                else
                                {
                                    // Newer formats write a 0/1 mask flag derived from the group,
                                    // while EEMS85 writes the cell's MMASKS value.
                                    fo.Write(fmtValA, grp.UseDefaultMasks ? 0 : 1);
                                    fo.Write(fmtValA, cell.TRANSIT);
                                    fo.WriteLine($" {grp.ID,8:D} ! {grp.Name}");
                                }
                            }
                        }
                    }
                }
                #endregion

                #region C32A      // EEMS specific cards
                else if (name == "C32A")
                {
                    // This tests the EVRALIX engine flag, not just the absence of GVC. The header,
                    // which is not gated, is still written when the test fails.
                    if (model.NHYDST > 0 && model.IsEFDC_EVRALIX)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // Every entry in HYDSTR gets one row, independent of the structure groups.
                        foreach (HydraulicStructure pipe in model.HYDSTR)
                        {
                            fo.Write(formatIndent + fmtInt, pipe.ID);
                            fo.Write(fmtInt, pipe.TYPE);
                            fo.Write(fmtInt, pipe.REVERSE);
                            fo.Write(fmtInt, pipe.XSTYPE);
                            fo.Write(fmtValA, pipe.WIDTH);
                            fo.Write(fmtValA, pipe.HEIGHT);
                            fo.Write(fmtValA, pipe.LENGTH);
                            fo.Write(fmtValA, pipe.MANN);
                            fo.Write(fmtValA, pipe.ANGLE);
                            fo.Write(fmtValA, pipe.USELEV);
                            fo.Write(fmtValA, pipe.DSELEV);
                            fo.Write(fmtValA, pipe.Coeff1);
                            fo.Write(fmtValA, pipe.Coeff2);
                            fo.Write(fmtValA, pipe.Coeff3);
                            // Coeff4 uses the culture's default fixed-point decimals in width 7,
                            // followed by the structure name.
                            fo.WriteLine(" {0,7:F} ! {1}", pipe.Coeff4, pipe.Name);
                        }
                    }
                }
                #endregion

                #region C32B      // EEMS specific cards
                else if (name == "C32B")
                {
                    // Rows are written only for EEMS with at least one structure.
                    if (!model.IsEFDC_GVC && model.NQCTL > 0)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // The reported index counts structure groups, not cells, so all cells of
                        // one group share the same number.
                        var id = 0;
                        foreach (var grp in model.BcGroupStruct)
                        {
                            foreach (BcStructCell cell in grp.Cells)
                            {
                                // The control's type and index come first, followed by the
                                // upstream and downstream reference cells.
                                fo.Write(formatIndent + fmtInt, cell.Control.Type);
                                fo.Write(fmtInt, cell.Control.Idx);
                                fo.Write(fmtInt, cell.Control.IREFUP);
                                fo.Write(fmtInt, cell.Control.JREFUP);
                                fo.Write(fmtInt, cell.Control.IREFDN);
                                fo.Write(fmtInt, cell.Control.JREFDN);
                                fo.Write(fmtInt, cell.Control.Init.State);
                                fo.Write(fmtValA, cell.Control.Init.Height);
                                fo.Write(fmtValA, cell.Control.Init.Width);
                                fo.Write(fmtValA, cell.Control.Init.Sill);
                                fo.Write(fmtInt, cell.Control.Init.NWRGRP);
                                // For example, two groups with 3 and 2 cells give rows numbered 1,
                                // 1, 1, 2, 2.
                                fo.WriteLine(" {0,8:D} ! {1}", id + 1, grp.Name);
                            }
                            id++;
                        }
                    }
                }
                #endregion

                #region C33

                else if (name == "C33")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // One row per withdrawal/return cell, in group order and then cell order.
                    foreach (var grp in model.BcGroupWR)
                    {
                        foreach (BcWRCell cell in grp.Cells)
                        {
                            fo.Write(formatIndent + fmtInt, cell.IWRU);
                            fo.Write(fmtInt, cell.JWRU);
                            fo.Write(fmtInt, cell.KWRU);
                            fo.Write(fmtInt, cell.IWRD);
                            fo.Write(fmtInt, cell.JWRD);
                            fo.Write(fmtInt, cell.KWRD);
                            // QWRE is the only float among the first seven columns.
                            fo.Write(fmtValA, cell.QWRE);
                            fo.Write(fmtInt, cell.NQW_RQ);
                            fo.Write(fmtInt, cell.NQWR_U);
                            fo.Write(fmtInt, cell.NQWR_D);
                            fo.Write(fmtValA, cell.BQWR_U);
                            fo.Write(fmtValA, cell.BQWR_D);
                            fo.Write(fmtValA, cell.ANG_D);
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // The group ID takes width 7 on this card.
                                fo.WriteLine($" {grp.ID,7:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C33A      // EEMS specific cards
                else if (name == "C33A")
                {
                    // Like C32A, this depends on the EVRALIX engine flag and on a nonzero NQWR.
                    if (model.NQWR > 0 && model.IsEFDC_EVRALIX)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // The counter advances per group, so every cell in a group shares the same
                        // number.
                        var id = 0;
                        foreach (var grp in model.BcGroupWR)
                        {
                            foreach (BcWRCell cell in grp.Cells)
                            {
                                fo.Write(formatIndent + fmtInt, cell.Control.Type);
                                fo.Write(fmtInt, cell.Control.Idx);
                                fo.Write(fmtInt, cell.Control.IREFUP);
                                fo.Write(fmtInt, cell.Control.JREFUP);
                                fo.Write(fmtInt, cell.Control.IREFDN);
                                fo.Write(fmtInt, cell.Control.JREFDN);
                                fo.Write(fmtInt, cell.Control.Init.State);
                                fo.Write(fmtValA, cell.Control.Init.Flow);
                                // The number uses width 4 here, narrower than on C32B.
                                fo.WriteLine(" {0,4:D} ! {1}", id + 1, grp.Name);
                            }
                            id++;
                        }
                    }
                }
                #endregion

                #region C34

                else if (name == "C34")
                {
                    // Width 9 with G6 for withdrawal/return concentrations.
                    fmtValA = FormatExpG(9);
                    foreach (var grp in model.BcGroupWR)
                    {
                        foreach (BcWRCell cell in grp.Cells)
                        {
                            fo.Write(formatIndent + fmtValA, cell.SAL[0]);
                            fo.Write(fmtValA, cell.TEM[0]);
                            // At least one dye column is written, matching C25 and C30.
                            for (var i = 0; i < Math.Max(1, model.NDYE); i++) { fo.Write(fmtValA, cell.DYE[0, i]); }
                            fo.Write(fmtValA, cell.SFL[0]);
                            for (var i = 0; i < model.NTOX; i++) { fo.Write(fmtValA, cell.TOX[0, i]); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                fo.WriteLine($" {grp.ID,10:D} ! {grp.Name}");
                            }
                        }
                    }
                }
                #endregion

                #region C35

                else if (name == "C35")
                {
                    foreach (var grp in model.BcGroupWR)
                    {
                        foreach (BcWRCell cell in grp.Cells)
                        {
                            fo.Write(formatIndent);
                            // Sediment values here use F3 in width 9 rather than a G template. For
                            // example, 0.0004 prints as "    0.000" and 12.34567 as "   12.346".
                            for (var i = 0; i < model.NSED; i++) { fo.Write(" {0,9:F3}", cell.SED[0, i]); }
                            for (var i = 0; i < model.NSND; i++) { fo.Write(" {0,9:F3}", cell.SND[0, i]); }
                            if (fileFormat == InputFormat.EEMS85)
                            {
                                fo.WriteLine($" ! {grp.Name}");
                            }
                            else
                            {
                                // The group ID takes width 10.
                                fo.WriteLine(" {0,10:D} ! {1}", grp.ID, grp.Name);
                            }
                        }
                    }
                }
                #endregion

                #region C36
                else if (name == "C36")
                {
                    // EEMS85 supports at most one SEDFLUME option, so 2 or more is lowered to 1
                    // and the sediment arrays are resized to match before the value is written.
                    if (fileFormat == InputFormat.EEMS85 && sedimentBed.NSEDFLUME >= 2)
                    {
                        sedimentBed.NSEDFLUME = 1;
                        // The resize uses the grid cell count LC, KB, NSED, NSND and the bedload
                        // cutoff, so the sediment arrays match the reduced option.
                        model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, model.NSED, model.NSND, model.SedZLJ.Bedload_Cutoff);
                        // Null-conditional calls skip the resize when those modules are absent.
                        model.SedimentBed?.ResizeArrays(model.Grid.LC, model.KB, model.NSXD);
                        model.SedZLJ?.ResizeArray();
                    }

                    // Any active SEDFLUME option overrides ISEDWC.
                    if (sedimentBed.NSEDFLUME > 0) { sedOrigModule.ISEDWC = sedimentBed.NSEDFLUME; }

                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // NSEDFLUME is written after the adjustment above, so EEMS85 files never carry
                    // a value of 2 or more.
                    fo.Write(formatIndent + fmtInt, sedOrigModule.ISEDINT);
                    fo.Write(fmtInt, sedOrigModule.ISEDBINT);
                    fo.Write(fmtInt, sedimentBed.NSEDFLUME);
                    fo.Write(fmtInt, sedOrigModule.ISMUD);
                    fo.Write(fmtInt, sedimentBed.ISBEDMAP);
                    fo.Write(fmtInt, sedOrigModule.ISEDVW);
                    fo.Write(fmtInt, sedOrigModule.ISNDVW);
                    // KB, the bed layer count, comes from the model rather than the sediment
                    // module.
                    fo.Write(fmtInt, model.KB);
                    // The debug flag closes the row.
                    fo.WriteLine(fmtInt, sedOrigModule.ISDTXBUG);
                } 
                #endregion
                #region C36A
                else if (name == "C36A")
                {
                    // With no sediment classes the card has no data line.
                    if (model.NSXD > 0)
                    {
                        // Width 8 for both templates, with floats as G6.
                        prec = 8;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        fo.Write(formatIndent + fmtInt, sedOrigModule.ISBEDSTR);
                        fo.Write(fmtInt, sedOrigModule.ISBSDIAM);
                        fo.Write(fmtInt, sedOrigModule.ISBSDFUF);
                        fo.Write(fmtValA, sedOrigModule.COEFTSBL);
                        fo.Write(fmtValA, sedOrigModule.VISMUDST);
                        fo.Write(fmtInt, sedOrigModule.ISBKERO);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C36B

                else if (name == "C36B")
                {
                    if (model.NSXD > 0)
                    {
                        // Armouring settings use width 7.
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        fo.Write(formatIndent + fmtInt, sedOrigModule.ISEDAL);
                        fo.Write(fmtInt, sedOrigModule.ISNDAL);
                        fo.Write(fmtInt, sedOrigModule.IALTYP);
                        fo.Write(fmtInt, sedOrigModule.IALSTUP);
                        fo.Write(fmtInt, sedOrigModule.ISEDEFF);
                        // Three floats close the row after five integer flags.
                        fo.Write(fmtValA, sedOrigModule.HBEDAL);
                        fo.Write(fmtValA, sedOrigModule.COEHEFF);
                        fo.Write(fmtValA, sedOrigModule.COEHEFF2);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C37

                else if (name == "C37")
                {
                    if (model.NSXD > 0)
                    {
                        // Width 7 templates. The first column depends on the engine.
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // GVC writes an integer step count, while EEMS writes a time step and a
                        // start time.
                        if (model.IsEFDC_GVC)
                        {
                            fo.Write(formatIndent + fmtInt, sedimentBed.ISEDDT);
                        } else
                        {
                            fo.Write(formatIndent + fmtValA, sedimentBed.SEDSTEP);
                            fo.Write(fmtValA, sedimentBed.SEDSTART);
                        }
                        // IBMECH and IMORPH follow in both variants.
                        fo.Write(fmtInt, sedOrigModule.IBMECH);
                        fo.Write(fmtInt, sedimentBed.IMORPH);
                        fo.Write(fmtValA, sedOrigModule.HBEDMAX);
                        fo.Write(fmtValA, sedimentBed.BEDPORC);
                        fo.Write(fmtValA, sedOrigModule.SEDMDMX);
                        fo.Write(fmtValA, sedOrigModule.SEDMDMN);
                        fo.Write(fmtValA, sedOrigModule.SEDVDRD);
                        fo.Write(fmtValA, sedOrigModule.SEDVDRM);
                        fo.Write(fmtValA, sedOrigModule.SEDVRDT);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C38

                else if (name == "C38" && model.IsEFDC_GVC)
                {
                    // Reached only for GVC. For EEMS the name matches no data branch, so only the
                    // header text is written.
                    if (model.NSXD > 0)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // The consolidation flag leads, followed by six coefficients.
                        fo.Write(formatIndent + fmtInt, sedOrigModule.IBMECHK);
                        fo.Write(fmtValA, sedOrigModule.BMECH1);
                        fo.Write(fmtValA, sedOrigModule.BMECH2);
                        fo.Write(fmtValA, sedOrigModule.BMECH3);
                        fo.Write(fmtValA, sedOrigModule.BMECH4);
                        fo.Write(fmtValA, sedOrigModule.BMECH5);
                        fo.Write(fmtValA, sedOrigModule.BMECH6);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C39           // cohesive sediment classes
                else if (name == "C39")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);

                    // The loop is capped by both NSED and the class list, so a short list yields
                    // fewer lines than NSED. The cohesive classes occupy the first NSED entries.
                    for (var i = 0; i < model.NSED && i < sedimentModule.Classes.Count; ++i)
                    {
                        var sedimentClass = sedimentModule.Classes[i];
                        // Each class row holds eight floats and two integer flags, all width 7.
                        fo.Write(formatIndent + fmtValA, sedimentClass.SEDO);
                        fo.Write(fmtValA, sedimentClass.SEDBO);
                        fo.Write(fmtValA, sedimentClass.SDEN);
                        fo.Write(fmtValA, sedimentClass.SSG);
                        fo.Write(fmtValA, sedimentClass.WSEDO);
                        fo.Write(fmtValA, sedimentClass.SEDSN);
                        fo.Write(fmtValA, sedimentClass.SEXP);
                        fo.Write(fmtValA, sedimentClass.TAUD);
                        fo.Write(fmtInt, sedimentClass.ISEDSCOR);
                        fo.Write(fmtInt, sedimentClass.ISPROBDEP);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C40 

                else if (name == "C40") //       // cohesive sediments only
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // The same dual cap as C39, so both cards write the same number of lines.
                    for (var i = 0; i < model.NSED && i < sedimentModule.Classes.Count; ++i)
                    {
                        var sedimentClass = sedimentModule.Classes[i];
                        // Two resuspension flags lead, followed by the shear and rate
                        // coefficients.
                        fo.Write(formatIndent + fmtInt, sedimentClass.IWRSP);
                        fo.Write(fmtInt, sedimentClass.IWRSPB);
                        fo.Write(fmtValA, sedimentClass.WRSPO);
                        fo.Write(fmtValA, sedimentClass.TAUR);
                        fo.Write(fmtValA, sedimentClass.TAUN);
                        fo.Write(fmtValA, sedimentClass.TEXP);
                        fo.Write(fmtValA, sedimentClass.VDRRSPO);
                        fo.Write(fmtValA, sedimentClass.COSEDHID);

                        // WCLimit appears only for the EVRALIX engine.
                        if (model.IsEFDC_EVRALIX) { fo.Write(fmtValA, sedimentClass.WCLimit); }

                        fo.WriteLine();
                    }
                }
                #endregion

                #region C41

                else if (name == "C41") //      // noncohesive sediments only
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // The noncohesive classes follow the NSED cohesive ones in the same list.
                    for (var i = 0; i < model.NSND && (model.NSED + i) < sedimentModule.Classes.Count; ++i)
                    {
                        // For example, NSED 2, NSND 3 and a list of 4 classes write classes at
                        // indices 2 and 3 only, giving two lines instead of three.
                        var sedimentClass = sedimentModule.Classes[model.NSED + i];
                        fo.Write(formatIndent + fmtValA, sedimentClass.SEDO);
                        fo.Write(fmtValA, sedimentClass.SEDBO);
                        fo.Write(fmtValA, sedimentClass.SDEN);
                        fo.Write(fmtValA, sedimentClass.SSG);
                        // Divides by 1e6. For example, a stored diameter of 250 is written as
                        // 0.00025; the stored value is left unchanged.
                        fo.Write(fmtValA, sedimentClass.SEDDIA / (1000.00 * 1000.00));
                        fo.Write(fmtValA, sedimentClass.WSEDO);
                        fo.Write(fmtValA, sedimentClass.SEDSN);
                        fo.Write(fmtValA, sedimentClass.SEXP);
                        fo.Write(fmtValA, sedimentClass.TAUD);
                        // ISEDSCOR is the only integer after the floats, unless WCLimit follows
                        // for EVRALIX.
                        fo.Write(fmtInt, sedimentClass.ISEDSCOR);
                        if (model.IsEFDC_EVRALIX) { fo.Write(fmtValA, sedimentClass.WCLimit); }
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C42

                else if (name == "C42")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    for (var i = 0; i < model.NSND && (model.NSED + i) < sedimentModule.Classes.Count; ++i)
                    {
                        // The same offset indexing as C41, so line k of C41 and of C42 describe
                        // the same class.
                        var sedimentClass = sedimentModule.Classes[model.NSED + i];
                        fo.Write(formatIndent + fmtInt, sedimentClass.ISNDEQ);
                        fo.Write(fmtInt, sedimentClass.ISBDLD);
                        // TAUR and TAUN use a custom pattern that shows a sign only on negative
                        // exponents. For example, 0.00012 prints as "1.2000e-4" and 150 as
                        // "1.5000e2".
                        fo.Write(" {0,9:0.0000e-0}", sedimentClass.TAUR);
                        fo.Write(" {0,9:0.0000e-0}", sedimentClass.TAUN);
                        // TCSHIELDS uses F4 in width 9.
                        fo.Write(" {0,9:F4}", sedimentClass.TCSHIELDS);
                        fo.Write(fmtInt, sedimentClass.ISLTAUC);
                        fo.Write(fmtInt, sedimentClass.IBLTAUC);
                        fo.Write(fmtInt, sedimentClass.IROUSE);
                        fo.Write(fmtInt, sedimentClass.ISNDM1);
                        fo.Write(fmtInt, sedimentClass.ISNDM2);
                        fo.Write(fmtValA, sedimentClass.RSNDM);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C42A

                else if (name == "C42A")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Bedload settings, one line per noncohesive class, indexed after the NSED
                    // cohesive classes.
                    for (var i = 0; i < model.NSND && (model.NSED + i) < sedimentModule.Classes.Count; ++i)
                    {
                        var sedimentClass = sedimentModule.Classes[model.NSED + i];
                        fo.Write(formatIndent + fmtInt, sedimentClass.IBEDLD);
                        // Seven bedload formula coefficients follow the IBEDLD flag.
                        fo.Write(fmtValA, sedimentClass.SBDLDA);
                        fo.Write(fmtValA, sedimentClass.SBDLDB);
                        fo.Write(fmtValA, sedimentClass.SBDLDG1);
                        fo.Write(fmtValA, sedimentClass.SBDLDG2);
                        fo.Write(fmtValA, sedimentClass.SBDLDG3);
                        fo.Write(fmtValA, sedimentClass.SBDLDG4);
                        fo.Write(fmtValA, sedimentClass.SBDLDP);
                        fo.Write(fmtInt, sedimentClass.ISBLFUC);
                        fo.Write(fmtValA, sedimentClass.BLBSNT);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C43

                else if (name == "C43" && model.IsEFDC_GVC)
                {
                    // With NTOX at 0 no lines are written. Rows are counted by the toxic class
                    // list, not by NTOX.
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // Every class in the list gets a row, even if the list and NTOX disagree.
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            // Widths are 9, with floats as G6.
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            fo.Write(fmtInt, toxicClass.ICFLAG);
                            fo.Write(fmtInt, toxicClass.ITXBDUT);
                            fo.Write(fmtValA, toxicClass.TOXINTW);
                            fo.Write(fmtValA, toxicClass.TOXINTB);
                            fo.Write(fmtValA, toxicClass.RKTOXW);
                            fo.Write(fmtValA, toxicClass.TKTOXW);
                            fo.Write(fmtValA, toxicClass.RKTOXB);
                            fo.Write(fmtValA, toxicClass.TRTOXB);
                            // The name comment is added only when the class has a name.
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write("   ! {0}", toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }

                #endregion

                #region C43A      // EEMS specific cards

                else if (name == "C43A" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // EEMS splits the GVC C43 content over C43A to C43E. This card keeps only
                        // the initial concentrations.
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            fo.Write(fmtInt, toxicClass.ICFLAG);
                            fo.Write(fmtInt, toxicClass.ITXBDUT);
                            fo.Write(fmtValA, toxicClass.TOXINTW);
                            fo.Write(fmtValA, toxicClass.TOXINTB);
                            // An unnamed class ends the row without a comment.
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write("   ! {0}", toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }

                #endregion

                #region C43B      // EEMS specific cards

                else if (name == "C43B" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            // Each of the six kinetic flags gets its own three-space indent plus a
                            // width-9 field, so they are spaced further apart than the usual
                            // columns.
                            for (var idx = 0; idx < 6; idx++) { fo.Write(formatIndent + fmtInt, toxicClass.ITOXKIN[idx]); }
                            // This template has no leading space of its own, so only the
                            // three-space indent precedes it. Lowercase g gives a lowercase
                            // exponent, for example "1e-05".
                            fo.Write(formatIndent + "{0,9:g6}", toxicClass.WCLimit);
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(" ! {0}", toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }

                #endregion

                #region C43C      // EEMS specific cards

                else if (name == "C43C" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // Two time steps in one row, not repeated per class.
                        fo.Write(formatIndent + fmtValA, toxicModule.TOXSTEPW);
                        fo.Write(fmtValA, toxicModule.TOXSTEPB);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C43D      // EEMS specific cards

                else if (name == "C43D" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            // Ten kinetic floats per class, all width 9 with G6.
                            fo.Write(fmtValA, toxicClass.BLK_KW);
                            fo.Write(fmtValA, toxicClass.BLK_KB);
                            fo.Write(fmtValA, toxicClass.BLK_MXD);
                            fo.Write(fmtValA, toxicClass.BIO_KW);
                            fo.Write(fmtValA, toxicClass.BIO_KB);
                            fo.Write(fmtValA, toxicClass.BIO_MXD);
                            fo.Write(fmtValA, toxicClass.BIO_Q10W);
                            fo.Write(fmtValA, toxicClass.BIO_Q10B);
                            fo.Write(fmtValA, toxicClass.BIO_TW);
                            fo.Write(fmtValA, toxicClass.BIO_TB);
                            // The name is written through the G-format template, right-aligned in
                            // the value width.
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(fmtValA, " ! " + toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }
                #endregion
                #region C43E      // EEMS specific cards

                else if (name == "C43E" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        // Integers take width 9 and floats width 11. The floats are still limited
                        // to G6.
                        fmtInt = FormatInt(9);
                        fmtValA = FormatExpG(11);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            // KL_Opt is the only integer after the class number.
                            fo.Write(fmtInt, toxicClass.vol.KL_Opt);
                            fo.Write(fmtValA, toxicClass.vol.MW);
                            fo.Write(fmtValA, toxicClass.vol.HE);
                            fo.Write(fmtValA, toxicClass.vol.TCOEFF);
                            fo.Write(fmtValA, toxicClass.vol.AirCon);
                            fo.Write(fmtValA, toxicClass.vol.Mult);
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(" ! {0}", toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }
                #endregion
                #region C44      // EEMS SPECIFIC CARDS

                else if (name == "C44" && !model.IsEFDC_GVC)
                {
                    // EEMS rows carry four diffusion values after ISTOC.
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            fo.Write(fmtInt, toxicClass.ISTOC);
                            // DIFTOX and DIFTOXS, then PDIFTOX and DPDIFTOX, each width 9 with G6.
                            fo.Write(fmtValA, toxicClass.DIFTOX);
                            fo.Write(fmtValA, toxicClass.DIFTOXS);
                            fo.Write(fmtValA, toxicClass.PDIFTOX);
                            fo.Write(fmtValA, toxicClass.DPDIFTOX);
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(" ! {0}", toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }
                #endregion

                #region C44

                else if (name == "C44" && model.IsEFDC_GVC)
                {
                    // The GVC form adds four volatilisation and decay values before the same
                    // diffusion values as the EEMS form.
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            fo.Write(fmtInt, toxicClass.ISTOC);
                            fo.Write(fmtValA, toxicClass.VOLTOX);
                            fo.Write(fmtValA, toxicClass.RMOLTX);
                            fo.Write(fmtValA, toxicClass.RKTOXP);
                            fo.Write(fmtValA, toxicClass.SKTOXP);
                            fo.Write(fmtValA, toxicClass.DIFTOX);
                            fo.Write(fmtValA, toxicClass.DIFTOXS);
                            fo.Write(fmtValA, toxicClass.PDIFTOX);
                            fo.Write(fmtValA, toxicClass.DPDIFTOX);
                            // A string passed through the G6 template ignores the specifier and
                            // only takes the alignment, so names longer than nine characters are
                            // not cut.
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(fmtValA, " ** " + toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }
                #endregion
                #region C44A

                else if (name == "C44A" && model.IsEFDC_GVC)
                {
                    // The GVC test repeats the branch condition.
                    if (model.NTOX > 0 && model.IsEFDC_GVC)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        // Four integer settings in a single row.
                        fo.Write(formatIndent + fmtInt, toxicModule.IADTOXDP);
                        fo.Write(fmtInt, toxicModule.IADTOXCOR);
                        fo.Write(fmtInt, toxicModule.ISTOXALL);
                        fo.Write(fmtInt, toxicModule.NSTOXALL);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C45

                else if (name == "C45")  // SEDIMENT-TOXIC 
                {
                    // With NTOX at 0 no partition rows are written.
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);

                        // A sign of -1 tells the reader that the partition coefficients vary; the
                        // magnitude stays the stored value.
                        float iParW = 1;
                        if (toxicModule.IsVarParW) { iParW = -1; }
                        float iParB = 1;
                        if (toxicModule.IsVarParB) { iParB = -1; }
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            // Each class gets NSED cohesive rows followed by NSND noncohesive
                            // rows.
                            for (var k = 0; k < model.NSED; k++)
                            {
                                var idx2 = k;
                                fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                                // The sediment class number is 1-based and counts across both
                                // kinds.
                                fo.Write(fmtInt, idx2 + 1);
                                fo.Write(fmtInt, toxicClass.ITXPARW[idx2]);
                                if (!model.IsEFDC_GVC)
                                {
                                    fo.Write(fmtValA, toxicClass.CONPARW[idx2]);
                                    if (toxicModule.IsVarParW && toxicClass.TOXPARW[idx2] == 0)
                                    {
                                        // This raises the stored model value. A zero would lose
                                        // the negative sign that marks a variable partition,
                                        // because -1 × 0 is 0.
                                        toxicClass.TOXPARW[idx2] = 0.000000001f;    // prevent value of 0
                                    }
                                    if (toxicModule.IsVarParB && toxicClass.TOXPARB[idx2] == 0)
                                    {
                                        toxicClass.TOXPARB[idx2] = 0.000000001f;    // prevent value of 0
                                    }
                                    // For example, with IsVarParW set and a stored 0, TOXPARW
                                    // becomes 1e-9 and prints as -1E-09.
                                    fo.Write(fmtValA, iParW * toxicClass.TOXPARW[idx2]);
                                    fo.Write(fmtValA, iParB * toxicClass.TOXPARB[idx2]);
                                    // The EEMS row ends with the class name comment. The GVC row
                                    // has none.
                                    fo.Write(" ! {0}", toxicClass.Name);
                                }
                                else
                                {
                                    // GVC writes five values per row, in a different order that
                                    // also includes ITXPARB and CONPARB.
                                    if (toxicModule.IsVarParW && toxicClass.TOXPARW[idx2] == 0)
                                    {
                                        toxicClass.TOXPARW[idx2] = 0.000000001f;    // prevent value of 0
                                    }
                                    if (toxicModule.IsVarParB && toxicClass.TOXPARB[idx2] == 0)
                                    {
                                        toxicClass.TOXPARB[idx2] = 0.000000001f;    // prevent value of 0
                                    }
                                    fo.Write(fmtValA, iParW * toxicClass.TOXPARW[idx2]);
                                    fo.Write(fmtValA, toxicClass.CONPARW[idx2]);
                                    // ITXPARB goes through the float template in GVC.
                                    fo.Write(fmtValA, toxicClass.ITXPARB[idx2]);
                                    fo.Write(fmtValA, iParB * toxicClass.TOXPARB[idx2]);
                                    fo.Write(fmtValA, toxicClass.CONPARB[idx2]);
                                }

                                fo.WriteLine();
                            }

                            // The noncohesive rows continue the class numbering after NSED. Unlike
                            // the cohesive rows, this loop does not raise zeros to a minimum, so a
                            // zero coefficient here writes without the -1 sign.
                            for (var k = 0; k < model.NSND; k++)
                            {
                                // For example, NSED 2 numbers the noncohesive rows 3, 4 and so on,
                                // and reads the arrays from index 2.
                                var idx2 = k + model.NSED;
                                fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                                fo.Write(fmtInt, idx2 + 1);
                                fo.Write(fmtInt, toxicClass.ITXPARW[idx2]);
                                if (!model.IsEFDC_GVC)
                                {
                                    fo.Write(fmtValA, toxicClass.CONPARW[idx2]);
                                    // Noncohesive rows keep the same EEMS column order as the
                                    // cohesive rows.
                                    fo.Write(fmtValA, iParW * toxicClass.TOXPARW[idx2]);
                                    fo.Write(fmtValA, iParB * toxicClass.TOXPARB[idx2]);
                                    fo.Write(" ! {0}", toxicClass.Name);
                                }
                                else
                                {
                                    fo.Write(fmtValA, iParW * toxicClass.TOXPARW[idx2]);
                                    fo.Write(fmtValA, toxicClass.CONPARW[idx2]);
                                    fo.Write(fmtValA, toxicClass.ITXPARB[idx2]);
                                    fo.Write(fmtValA, iParB * toxicClass.TOXPARB[idx2]);
                                    fo.Write(fmtValA, toxicClass.CONPARB[idx2]);
                                }

                                fo.WriteLine();
                            }
                        }
                    }
                }
                #endregion

                #region C45A
                else if (name == "C45A")  // SEDIMENT-TOXIC - organic carbon fraction
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // Four integer flags and four floats, written once and not per class.
                        fo.Write(formatIndent + fmtInt, toxicModule.ISTDOCW);
                        fo.Write(fmtInt, toxicModule.ISTPOCW);
                        fo.Write(fmtInt, toxicModule.ISTDOCB);
                        fo.Write(fmtInt, toxicModule.ISTPOCB);
                        fo.Write(fmtValA, toxicModule.STDOCWC);
                        fo.Write(fmtValA, toxicModule.STPOCWC);
                        fo.Write(fmtValA, toxicModule.STDOCBC);
                        fo.Write(fmtValA, toxicModule.STPOCBC);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C45B
                else if (name == "C45B")
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            // Two rows per toxic class, for partition indices 1 and 2.
                            for (var k = 0; k <= 1; k++)
                            {
                                // The NTOX test repeats the outer condition.
                                if (model.NTOX > 0)
                                {
                                    fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                                    fo.Write(fmtInt, k + 1);
                                    fo.Write(fmtInt, toxicClass.ITXPARWC[k]);
                                    // GVC writes five values per row. EEMS writes three.
                                    if (model.IsEFDC_GVC)
                                    {
                                        fo.Write(fmtValA, toxicClass.TOXPARWC[k]);
                                        fo.Write(fmtValA, toxicClass.CONPARWC[k]);
                                        fo.Write(fmtValA, toxicClass.ITXPARBC[k]);
                                        fo.Write(fmtValA, toxicClass.TOXPARBC[k]);
                                        fo.Write(fmtValA, toxicClass.CONPARBC[k]);
                                        fo.Write(" ! {0}", toxicClass.Name);
                                    }
                                    else
                                    {
                                        // EEMS order is CONPARWC first and then the two partition
                                        // coefficients.
                                        fo.Write(fmtValA, toxicClass.CONPARWC[k]);
                                        fo.Write(fmtValA, toxicClass.TOXPARWC[k]);
                                        fo.Write(fmtValA, toxicClass.TOXPARBC[k]);
                                        fo.Write(" ! {0}", toxicClass.Name);
                                    }

                                    fo.WriteLine();
                                }
                            }
                        }
                    }
                }
                #endregion
                #region C45C
                else if (name == "C45C")
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // NTOX > 0 is already known here, so this tests whether NSXD is nonzero.
                        if ((model.NTOX * model.NSXD) > 0)
                        {
                            for (var i = 0; i < toxicModule.Classes.Count; ++i)
                            {
                                var toxicClass = toxicModule.Classes[i];
                                fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                                for (var j = 0; j < model.NSXD; j++)
                                {
                                    // Values beyond the array's length are skipped, so a row may
                                    // hold fewer than NSXD values.
                                    if (j < toxicClass.FPOCWC.Length) { fo.Write(fmtValA, toxicClass.FPOCWC[j]); }
                                }

                                // The name is written even when empty, so every row ends with "!".
                                fo.Write(" ! {0}", toxicClass.Name);
                                fo.WriteLine();
                            }
                        }
                    }
                }
                #endregion
                #region C45D
                else if (name == "C45D")
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            // The loop runs over the array's length, not NSXD as on C45C, so the
                            // row width follows the stored array.
                            for (var j = 0; j < toxicClass.FPOCSB.Length; j++) { fo.Write(fmtValA, toxicClass.FPOCSB[j]); }

                            // The name comment closes the line, with the same trailing "!" as
                            // C45C.
                            fo.WriteLine(" ! {0}", toxicClass.Name);
                        }
                    }
                }
                #endregion
                #region C45E      // EEMS specific cards
                else if (name == "C45E" && !model.IsEFDC_GVC)
                {
                    if (model.NTOX > 0)
                    {
                        prec = 9;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        for (var i = 0; i < toxicModule.Classes.Count; ++i)
                        {
                            var toxicClass = toxicModule.Classes[i];
                            fo.Write(formatIndent + fmtInt, toxicClass.NTOXN);
                            // Dry and wet settings alternate as integer flag and float value.
                            fo.Write(fmtInt, toxicClass.ITXDRY);
                            fo.Write(fmtValA, toxicClass.TXDRY);
                            fo.Write(fmtInt, toxicClass.ITXWET);
                            fo.Write(fmtValA, toxicClass.TXWET);
                            // The name comment again goes through the G template, so only its
                            // right alignment in width 9 applies.
                            if (!string.IsNullOrEmpty(toxicClass.Name)) { fo.Write(fmtValA, " ! " + toxicClass.Name); }
                            fo.WriteLine();
                        }
                    }
                }
                #endregion
                #region C46
                else if (name == "C46")
                {
                    // Recounts the open-boundary cells per side so that the NCB* values written
                    // below match the current groups.
                    WriteConcBoundaryOnOpenBoundary(model);

                    // EEMS85 and GVC omit IBSC. Values use the default fixed-point decimals in
                    // width 7.
                    if (fileFormat == InputFormat.EEMS85 || model.IsEFDC_GVC) { fo.Write("    {0,7:F} {1,7:F}", model.BSC, model.TEMO); }
                    else { fo.Write("    {0,7:F} {1,7:D} {2,7:F}", model.BSC, model.IBSC, model.TEMO); }

                    // HEQT uses G4 in width 11, so 0.123456 prints as "     0.1235".
                    fo.Write(" {0,11:G4}", model.HEQT);

                    if (fileFormat != InputFormat.EEMS85  && !model.IsEFDC_GVC)
                    {
                        // RKDYE appears only in newer EEMS formats, with G4 in width 12.
                        fo.Write(" {0,12:G4}", model.RKDYE);
                    }
                    
                    if (fileFormat == InputFormat.EEMS85  || model.IsEFDC_GVC)
                    {
                        // Converts the first dye's rate from a per-day value to a per-second
                        // value. For example, 0.864 becomes 1e-5. A dye with ITYPE 2 instead
                        // writes 1000. This assumes at least one dye class exists.
                        double val = (float)model.DyeModule.Classes[0].KRATE1 / 86400f;
                        // ITYPE 2 replaces the converted rate entirely.
                        if (model.DyeModule.Classes[0].ITYPE == 2) { val = 1000; }
                        // EEMS85 and GVC put ISBEDTEMI and KBH before the rate and then the four
                        // boundary counts.
                        fo.WriteLine(" {0,9:D} {1,7:D} {2,9:G4} {3,7:D} {4,7:D} {5,7:D} {6,7:D}", model.ISBEDTEMI, model.KBH, val, model.NCBS, model.NCBW, model.NCBE, model.NCBN);
                    }
                    else
                    {
                        // Newer EEMS formats write the four counts first, then TEMFlag and the two
                        // limits in G4.
                        fo.WriteLine(" {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:G4} {6,7:G4}", model.NCBS, model.NCBW, model.NCBE, model.NCBN, model.TEMFlag, model.volVEL_MAX, model.volDEP_MIN);
                    }
                }
                #endregion

                #region C46A      // EEMS SPECIFIC CARDS
                else if (name == "C46A")
                {
                    // GVC requires the ice flag here, matching the header gating.
                    if (model.IsEFDC_GVC && model.HasIceGVC)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // GVC has no per-cell ice series yet, so zeros fill the remaining integer
                        // positions to keep the columns aligned.
                        fo.Write(formatIndent + fmtInt, model.ISICE);                           fo.Write(fmtValA, model.IceModule != null ? model.IceModule.ISICECOV : 0);
                        // A missing ice module writes 0 for each ice value in this row.
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.ISICETHK : 0);
                        // not yet actually supported in GVC--> blank space to align format in INP file
                        fo.Write(fmtInt, model.NISER);                                           fo.Write(fmtInt, 0);
                        fo.Write(fmtInt, 0);                                                     fo.Write(fmtInt, 0);
                        fo.Write(fmtInt, 0);                                                     fo.Write(fmtInt, 0);
                        // The maximum thickness and ice temperature close the GVC row.
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.RICETHKMAX : 0);
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.TEMPICE : 0);
                        fo.WriteLine();
                    }
                    else if (!model.IsEFDC_GVC)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // The EEMS row holds two integers followed by four floats.
                        fo.Write(formatIndent + fmtInt, model.ISICE);
                        fo.Write(fmtInt, model.NISER);
                        // With no ice module, TEMPICE and RICETHKMAX are written as 0.
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.TEMPICE : 0);
                        // When there is no ice module, the defaults written are CDICE 0.001 and an
                        // initial thickness of 1.
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.CDICE : 0.001);
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.RICETHKMAX : 0);
                        fo.Write(fmtValA, model.IceModule != null ? model.IceModule.RICETHK0 : 1);
                        fo.WriteLine();
                    }

                }
                #endregion
                #region C46B      // Ice parameters
                else if (name == "C46B")
                {
                    // ISICE above 2 and ISICE of 3 or more select the same values, as in the
                    // header gating.
                    if (model.IsIceOn && model.ISICE > 2 && !model.IsEFDC_GVC)
                    {
                        prec = 7;
                        fmtValA = FormatExpG(prec);
                        // This assumes IceModule is non-null whenever ice is on.
                        fo.Write(formatIndent + fmtValA, model.IceModule.HWI);
                        fo.Write(fmtValA, model.IceModule.ICEK);
                        fo.Write(fmtValA, model.IceModule.ALBEDO);
                        fo.Write(fmtValA, model.IceModule.BETAI);
                        fo.Write(fmtValA, model.IceModule.GAMMAI);
                        fo.Write(fmtValA, model.IceModule.ICETHMN);
                        fo.Write(fmtValA, model.IceModule.RHOI);
                        // ISRHEVAP is the only integer on the row.
                        fo.Write(fmtInt, model.IceModule.ISRHEVAP);
                        fo.Write(fmtValA, model.IceModule.RISEVEL);
                        // MELTFACTOR gets a width-10 field, still limited to G6.
                        fo.Write(FormatExpG(10), model.IceModule.MELTFACTOR);
                        fo.Write(fmtValA, model.IceModule.AFW);
                        fo.Write(fmtValA, model.IceModule.BFW);
                        fo.Write(fmtValA, model.IceModule.CFW);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C46C      // EEMS specific cards

                else if (name == "C46C" && !model.IsEFDC_GVC) // EEMS specific cards
                {
                    // The atmosphere and wind modules must both exist for EEMS writes of this
                    // card.
                    var atmos = model.AtmModule;
                    // Evaporation options outside 3 to 10 do not use the wind function, so its
                    // three coefficients are zeroed in the model.
                    if (atmos.IEvap < 3 || atmos.IEvap > 10)
                        for (var k = 0; k < 3; k++) model.WindModule.WindFunc[k] = 0;

                    // Coordinates use F5 in width 11, after a four-space indent.
                    fo.Write("    {0,11:F5}", model.Longitude);   // Longitude
                    fo.Write(" {0,11:F5}", model.Latitude);       // Latitude
                    // Fortran-style logical literals are written for the reader.
                    fo.Write(" {0,9}", atmos.IsComputeSolRad ? ".true." : ".false.");
                    fo.Write(" {0,9}", atmos.IsUseShade ? ".true." : ".false.");
                    // The evaporation option is written before the wind coefficients it controls.
                    fo.Write(" {0,9:D}", atmos.IEvap);
                    // The coefficients are written after the possible zeroing above.
                    for (var k = 0; k < 3; k++) fo.Write(" {0,9:F5}", model.WindModule.WindFunc[k]);
                    fo.Write(" {0,9:F5}", atmos.PBLZ);
                    fo.Write(" {0,9:F5}", atmos.TEMPZ);
                    fo.Write(" {0,9:D}", atmos.NITS);
                    fo.WriteLine();
                }
                #endregion
                #region C46D      // EEMS specific cards
                else if (name == "C46D" && !model.IsEFDC_GVC)
                {
                    // Floats are G6 in width 7. The integer flags also go through this template.
                    var atmos = model.AtmModule;
                    prec = 7;
                    fmtValA = FormatExpG(prec);
                    fo.Write(formatIndent);
                    // IASWRAD and the heat-factor flag are integers written through the general
                    // format.
                    fo.Write(fmtValA, atmos.IASWRAD);     // integer
                    fo.Write(fmtValA, atmos.REVC0);
                    fo.Write(fmtValA, atmos.RCHC0);
                    // The boolean is written as 1 or 0.
                    fo.Write(fmtValA, atmos.HeatFactors ? 1 : 0); // integer
                    fo.Write(fmtValA, atmos.SWRATNF);
                    fo.Write(fmtValA, atmos.SWRATNS);
                    fo.Write(fmtValA, atmos.FSWRATF);
                    fo.Write(fmtValA, atmos.TEMTHKO);
                    fo.Write(fmtValA, atmos.TEMBO);
                    fo.Write(fmtValA, atmos.HTBED1);
                    if (fileFormat != InputFormat.EEMS85)
                    {
                        // Newer formats write HTBED2 as stored, with G6 in width 9.
                        fo.Write(" {0,9:G6}", atmos.HTBED2);
                    }
                    else
                    {
                        // EEMS85 expects HTBED2 in different units, so the value is divided by
                        // 2.393e-7 on output only.
                        fo.Write(" {0,9:G6}", atmos.HTBED2 / 2.393e-7f);
                    }

                    // The light extinction values close the row.
                    fo.Write(fmtValA, atmos.KeTSS);
                    fo.Write(fmtValA, atmos.MinFracSR);
                    fo.WriteLine();
                }
                #endregion
                #region C46E      // EEMS specific cards
                else if (name == "C46E" && !model.IsEFDC_GVC && fileFormat != InputFormat.EEMS85)
                {
                    // No rows are written when dye is off. The header is still written.
                    if (model.IsDyeOn)
                    {
                        // One row per dye class, numbered from 1.
                        for (var n = 0; n < model.DyeModule.Classes.Count; n++)
                        {
                            var dyeClass = model.DyeModule.Classes[n];
                            // Both rates are divided by 86400 and shown with three mantissa
                            // decimals. For example, 0.864 prints as "1.000E-5". UnitLabel is
                            // right-aligned in width 8 with no format specifier.
                            fo.WriteLine(string.Format("    {0,8:D} {1,7:D} {2,10:0.000E+0} {3,10:0.000E+0} {4,8:F4} {5,7:F2} {6,10:0.000E+0} {7,7:D} {8,9:G6} {9,9:G6} {10,8}   ! {11}",
                                n + 1,
                                dyeClass.ITYPE,
                                (float)dyeClass.KRATE0 / 86400f,
                                (float)dyeClass.KRATE1 / 86400f,
                                dyeClass.THETA,
                                dyeClass.TREF,
                                dyeClass.SETTLE,
                                dyeClass.ICFLAG, dyeClass.IC_Constant, dyeClass.WCLimit, dyeClass.UnitLabel, dyeClass.Name));
                        }
                    }
                }
                #endregion
                #region C46F      // EEMS specific cards
                else if (name == "C46F" && !model.IsEFDC_GVC && fileFormat != InputFormat.EEMS85)
                {
                    if (model.IsDyeOn)
                    {
                        for (var n = 0; n < model.DyeModule.Classes.Count; n++)
                        {
                            var dyeClass = model.DyeModule.Classes[n];
                            // The volatilisation values use the same exponent pattern in width 10,
                            // except Mult, which uses F5.
                            fo.WriteLine(string.Format("    {0,8:D} {1,7:D} {2,10:0.000E+0} {3,10:0.000E+0}  {4,10:0.000E+0} {5,10:0.000E+0}  {6,10:F5}   ! {7}",
                                 n + 1,
                                 dyeClass.Volatil.KL_Opt,
                                 dyeClass.Volatil.MW,
                                 dyeClass.Volatil.HE,
                                 dyeClass.Volatil.TCOEFF,
                                 dyeClass.Volatil.AirCon,
                                 dyeClass.Volatil.Mult,
                                 dyeClass.Name));
                        }
                    }
                }
                #endregion
                #region C46G      // EEMS specific cards
                else if (name == "C46G" && !model.IsEFDC_GVC && fileFormat != InputFormat.EEMS85)
                {
                    if (model.IsDyeOn)
                    {
                        prec = 7;
                        fmtInt = FormatInt(prec);
                        fmtValA = FormatExpG(prec);
                        // One time step value, written once and not per class.
                        fo.Write(formatIndent + fmtValA,  model.DyeModule.DYESTEPW);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C47       // Velocity vectors on S boundary cells
                else if (name == "C47")
                {
                    // Each side has five cards: series indices, inflow concentrations (set 0),
                    // inflow sediments (set 0), outflow concentrations (set 1) and outflow
                    // sediments (set 1).
                    WriteLevelBoundaryConditions(model, BoundaryType.South, fo, fileFormat);
                }
                #endregion
                #region C48       // S-Cell Boundary Salinity and Temperature
                else if (name == "C48")
                {
                    // South inflow concentrations use set 0.
                    WriteLevelBoundaryTransports(model, BoundaryType.South, 0, fo, fileFormat);
                }
                #endregion
                #region C49       // S-Cell Boundary Sediments
                else if (name == "C49")
                {
                    // South inflow sediments use set 0.
                    WriteLevelBoundarySediments(model, BoundaryType.South, 0, fo, fileFormat);
                }
                #endregion
                #region C50       // S-Cell Outflow Boundary Transports
                else if (name == "C50")
                {
                    // South outflow concentrations use set 1.
                    WriteLevelBoundaryTransports(model, BoundaryType.South, 1, fo, fileFormat);
                }
                #endregion
                #region C51       // S-Cell Outflow Sediment Boundary Conditions
                else if (name == "C51")
                {
                    // South outflow sediments use set 1.
                    WriteLevelBoundarySediments(model, BoundaryType.South, 1, fo, fileFormat);
                }
                #endregion

                #region C52       // WEST
                else if (name == "C52")
                {
                    // West series indices, the same layout as C47.
                    WriteLevelBoundaryConditions(model, BoundaryType.West, fo, fileFormat);
                }
                #endregion
                #region C53       // West Salinity and Temperature
                else if (name == "C53")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.West, 0, fo, fileFormat);
                }
                #endregion

                #region C54
                else if (name == "C54")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.West, 0, fo, fileFormat);
                }
                #endregion

                #region C55       // West OUTFLOWS ONLY                
                else if (name == "C55")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.West, 1, fo, fileFormat);
                }
                #endregion

                #region C56
                else if (name == "C56")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.West, 1, fo, fileFormat);
                }
                #endregion

                #region C57
                else if (name == "C57")
                {
                    // East series indices, the same layout as C47.
                    WriteLevelBoundaryConditions(model, BoundaryType.East, fo, fileFormat);
                }
                #endregion
                #region C58   Boundary Values for East Inflows
                else if (name == "C58")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.East, 0, fo, fileFormat);
                }
                #endregion

                #region C59
                else if (name == "C59")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.East, 0, fo, fileFormat);
                }
                #endregion

                #region C60
                else if (name == "C60")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.East, 1, fo, fileFormat);
                }
                #endregion
                #region C61
                else if (name == "C61")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.East, 1, fo, fileFormat);
                }
                #endregion

                #region C62
                else if (name == "C62")
                {
                    // North series indices, the same layout as C47.
                    WriteLevelBoundaryConditions(model, BoundaryType.North, fo, fileFormat);
                }
                #endregion
                #region C63
                else if (name == "C63")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.North, 0, fo, fileFormat);
                }
                #endregion

                #region C64
                else if (name == "C64")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.North, 0, fo, fileFormat);
                }
                #endregion

                #region C65
                else if (name == "C65")
                {
                    WriteLevelBoundaryTransports(model, BoundaryType.North, 1, fo, fileFormat);
                }
                #endregion

                #region C66
                else if (name == "C66")
                {
                    WriteLevelBoundarySediments(model, BoundaryType.North, 1, fo, fileFormat);
                }
                #endregion

                #region C66A
                else if (name == "C66A")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // NLCDA also sets the number of rows on C66B.
                    fo.Write(formatIndent + fmtInt, model.Dummy.NLCDA);
                    // fmtValA uses G7 here.
                    fo.Write(fmtValA, model.Dummy.TSCDA);
                    // ISCDA supplies seven integer flags, which must be present.
                    for (var i = 0; i < 7; i++) fo.Write(fmtInt, model.Dummy.ISCDA[i]);
                    fo.WriteLine();
                }
                #endregion

                #region C66B
                else if (name == "C66B")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtIndnt = formatIndent + fmtInt;
                    // Rows are bounded by NLCDA, and every array must hold that many entries.
                    for (var i = 0; i < model.Dummy.NLCDA; i++)
                    {
                        fo.Write(fmtIndnt, model.Dummy.ITPCDA[i]);
                        fo.Write(fmtInt, model.Dummy.ICDA[i]);
                        fo.Write(fmtInt, model.Dummy.JCDA[i]);
                        fo.Write(fmtInt, model.Dummy.ICCDA[i]);
                        fo.Write(fmtInt, model.Dummy.JCCDA[i]);
                        // IDIRCDA is a GVC-only column.
                        if (model.IsEFDC_GVC) { fo.Write(fmtInt, model.Dummy.IDIRCDA[i]); }
                        fo.Write(fmtInt, model.Dummy.NS[i]);
                        fo.Write(fmtInt, model.Dummy.NT[i]);
                        fo.Write(fmtInt, model.Dummy.ND[i]);
                        fo.Write(fmtInt, model.Dummy.NSF[i]);
                        fo.Write(fmtInt, model.Dummy.NTX[i]);
                        fo.Write(fmtInt, model.Dummy.NSD[i]);
                        fo.WriteLine(fmtInt, model.Dummy.NSN[i]);
                    }
                }
                #endregion

                #region C67_LPT
                else if (name == "C67")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // When LPT is off, 0 is written without reading the LPT module.
                    fo.Write(formatIndent + fmtInt, model.IsLPTOn ? model.LPTModule.ISPD : 0);
                    if (fileFormat == InputFormat.EEMS85 || model.IsEFDC_GVC)
                    {
                        // In this layout a missing LPT module writes 0 for every remaining field.
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.NPD : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.NPDRT : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.NWPD : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.ISLRPD : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.ILRPD1 : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.ILRPD2 : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.JLRPD1 : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.JLRPD2 : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.MLRPDRT : 0);
                        fo.Write(fmtInt, model.LPTModule != null ? model.LPTModule.IPLRPD : 0);
                    }
                    // Newer EEMS formats end the row after the first value.
                    fo.WriteLine();
                }
                #endregion

                #region C68_LPT
                else if (name == "C68" && model.IsLPTOn)
                {
                    if (fileFormat == InputFormat.EEMS85 || model.IsEFDC_GVC)
                    {
                        prec = 7;
                        fmtValA = FormatExpG(prec);
                        // The row count comes from the model's NPD, not LPTModule.NPD. Each RI, RJ
                        // and RK array needs that many entries.
                        for (var i = 0; i < model.NPD; i++)
                        {
                            fo.Write(formatIndent + fmtValA, model.LPTModule.RI[i]);
                            fo.Write(fmtValA, model.LPTModule.RJ[i]);
                            fo.Write(fmtValA, model.LPTModule.RK[i]);
                            fo.WriteLine();
                        }
                    }
                }
                #endregion

                #region C69     LPT
                else if (name == "C69")
                {
                    // Only EEMS85 or GVC write the six coordinate values.
                    if (fileFormat == InputFormat.EEMS85 || model.IsEFDC_GVC)
                    {
                        prec = 7;
                        fmtValA = FormatExpG(prec);
                        fo.Write(formatIndent + fmtValA, model.Dummy.CDLON1);
                        fo.Write(fmtValA, model.Dummy.CDLON2);
                        fo.Write(fmtValA, model.Dummy.CDLON3);
                        fo.Write(fmtValA, model.Dummy.CDLAT1);
                        fo.Write(fmtValA, model.Dummy.CDLAT2);
                        fo.Write(fmtValA, model.Dummy.CDLAT3);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C70
                else if (name == "C70")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Integer flags and counts are width 7, and the two dump times are G6 floats.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISDUMP);
                    fo.Write(fmtInt, model.Dummy.ISADMP);
                    fo.Write(fmtInt, model.Dummy.NSDUMP);
                    fo.Write(fmtValA, model.Dummy.TSDUMP);
                    //  0 =  annual cycle multiple transients with one dump, 
                    //  1 =  multiple transients with multiple dumps, 
                    //  2 =  multiple continuing transients with multiple dump
                    fo.Write(fmtValA, model.Dummy.TEDUMP);
                    fo.Write(fmtInt, model.Dummy.ISDMPP);
                    fo.Write(fmtInt, model.Dummy.ISDMPU);
                    fo.Write(fmtInt, model.Dummy.ISDMPW);
                    fo.Write(fmtInt, model.Dummy.ISDMPT);
                    //  1 =  wet cell padding, 2 = i.j endpoints 3 = i.endpoints, 4 = j.endpoints, 5 = i.or.j, 6 = i.and.j, 
                    fo.Write(fmtInt, model.Dummy.IADJDMP);
                    fo.WriteLine();
                }
                #endregion

                #region C71
                else if (name == "C71")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // Snapshot mode forces ISPPH to 100 in the model. When linkage output is
                    // active, its period is copied into NPSPH slot 3.
                    if (model.Linkage.UseSnapShots) { model.Linkage.ISPPH = 100; }
                    if (model.Linkage.ISPPH != 0)
                    {
                        model.Dummy.NPSPH[3] = model.Linkage.NPPPH;
                    }
                    // Seven rows are labelled t[1] to t[7], so the TURB and CWQ labels are not
                    // used on this card.
                    for (var i = 0; i < 7; i++)
                    {
                        fo.Write(formatIndent + fmtInt, model.Dummy.ISSPH[i]);
                        fo.Write(fmtInt, model.Dummy.NPSPH[i]);
                        fo.Write(fmtInt, model.Dummy.ISRSPH[i]);
                        fo.Write(fmtInt, model.Dummy.ISPHXY[i]);
                        fo.WriteLine(" ! {0}", t[i + 1]);
                    }
                }
                #endregion

                #region C71A
                else if (name == "C71A")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // *** SPECIAL - NO SEDIMENTS AND NO LAYERS, RESTORE bed1.map FILE
                    if (!model.IsCohesiveOn && !model.IsNoncohesiveOn && model.KB < 2) { model.Linkage.ISBEXP = 0; model.Dummy.ISBPH = 0; }
                    // When the reset above applies, both ISBPH and ISBEXP are stored as 0 and
                    // written as 0.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISBPH);
                    fo.Write(fmtInt, model.Linkage.ISBEXP);
                    fo.Write(fmtInt, model.Dummy.NPBPH);
                    fo.Write(fmtInt, model.Dummy.ISRBPH);
                    fo.Write(fmtInt, model.Dummy.ISBBDN);
                    fo.Write(fmtInt, model.Dummy.ISBLAY);
                    fo.Write(fmtInt, model.Dummy.ISBPOR);
                    fo.Write(fmtInt, model.Dummy.ISBSED);
                    fo.Write(fmtInt, model.Dummy.ISBSND);
                    fo.Write(fmtInt, model.Dummy.ISBVDR);
                    fo.WriteLine(fmtInt, model.Dummy.ISBARD);
                }
                #endregion
                #region C71B
                else if (name == "C71B")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Two integers and two floats in one row.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISFDCH);
                    fo.Write(fmtInt, model.Dummy.NFDCHZ);
                    fo.Write(fmtValA, model.Dummy.HBFDCH);
                    fo.Write(fmtValA, model.Dummy.TFCAVG);
                    fo.WriteLine();
                }
                #endregion

                #region C72
                else if (name == "C72")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // The same snapshot forcing as C71, so C72 writes 100 even if C71 did not run
                    // first.
                    if (model.Linkage.UseSnapShots) { model.Linkage.ISPPH = 100; }
                    fo.Write(formatIndent + fmtInt, model.Linkage.ISPPH);
                    fo.Write(fmtInt, model.Linkage.NPPPH);
                    fo.Write(fmtInt, model.Linkage.ISRPPH);
                    fo.WriteLine(fmtInt, model.Linkage.IPPHXY);
                }
                #endregion

                #region C73
                else if (name == "C73")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // This uses fmtIndnt, which holds the width-7 reset for this card.
                    fo.Write(fmtIndnt, model.Dummy.ISVPH);
                    // The period, restart flag and XY flag follow ISVPH.
                    fo.Write(fmtInt, model.Dummy.NPVPH);
                    fo.Write(fmtInt, model.Dummy.ISRVPH);
                    fo.WriteLine(fmtInt, model.Dummy.IVPHXY);
                }
                #endregion

                #region C74

                else if (name == "C74")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    string[] lperiod = { "SAL ", "TEM ", "DYE ", "SFL ", "TOX ", "SED ", "SND " };
                    // Only the first row carries the section count ISECSPV.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISECSPV);
                    fo.Write(fmtInt, model.Dummy.NPSPV[0]);
                    fo.Write(fmtInt, model.Dummy.ISSPV[0]);
                    fo.Write(fmtInt, model.Dummy.ISRSPV[0]);
                    fo.Write(fmtInt, model.Dummy.ISHPLTV[0]);
                    // Labels follow the seven constituents, from SAL to SND.
                    fo.WriteLine("    !{0}", lperiod[0]);
                    for (var i = 1; i < 7; i++)
                    {
                        // Only the first row carries ISECSPV; the remaining rows write 0 in that
                        // column.
                        fo.Write(formatIndent + fmtInt, 0);
                        fo.Write(fmtInt, model.Dummy.NPSPV[i]);
                        fo.Write(fmtInt, model.Dummy.ISSPV[i]);
                        fo.Write(fmtInt, model.Dummy.ISRSPV[i]);
                        fo.Write(fmtInt, model.Dummy.ISHPLTV[i]);
                        fo.WriteLine("    !{0}", lperiod[i]);
                    }
                }
                #endregion

                #region C75
                else if (name == "C75")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // One row per section, numbered from 1.
                    for (var i = 0; i < model.Dummy.ISECSPV; i++)
                    {
                        fo.Write(formatIndent + fmtInt, i + 1);
                        fo.Write(fmtInt, model.Dummy.NIJSPV[i]);
                        // fmtValA holds the per-card G7 reset here.
                        fo.Write(fmtValA, model.Dummy.SECID[i]);
                        fo.WriteLine();
                    }
                }
                #endregion

                #region C76
                else if (name == "C76")
                {
                    // The counter is shared across all sections.
                    var spvCounter = 0;
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    for (var i = 0; i < model.Dummy.ISECSPV; i++)
                    {
                        for (var j = 0; j < model.Dummy.NIJSPV[i]; j++)
                        {
                            // The running counter numbers the cells across all sections, not
                            // within each one.
                            fo.Write(formatIndent + fmtInt, ++spvCounter);
                            fo.Write(fmtInt, model.Dummy.ISPV[i][j]);
                            fo.WriteLine(fmtInt, model.Dummy.JSPV[i][j]);
                        }
                    }
                }
                #endregion

                #region C77
                else if (name == "C77")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // At most 9 velocity sections are allowed, and the count is clamped in the
                    // model.
                    if (model.Dummy.ISECVPV > 9) { model.Dummy.ISECVPV = 9; }
                    // The clamped count is written, and it also bounds the rows on C78 and C79.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISECVPV);
                    fo.Write(fmtInt, model.Dummy.NPVPV);
                    fo.Write(fmtInt, model.Dummy.ISVPV);
                    fo.WriteLine(fmtInt, model.Dummy.ISRVPV);
                }
                #endregion
                #region C78
                else if (name == "C78")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // The section count has already been clamped by C77 if that card ran first.
                    for (var i = 0; i < model.Dummy.ISECVPV; i++)
                    {
                        fo.Write(formatIndent + fmtInt, i + 1);
                        fo.Write(fmtInt, model.Dummy.NIJVPV[i]);
                        // The angle is a G6 float in width 7.
                        fo.Write(fmtValA, model.Dummy.ANGVPV[i]);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C79
                else if (name == "C79")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    for (var i = 0; i < model.Dummy.ISECVPV; i++)
                    {
                        // Cell pairs follow section order and have no running number, unlike C76.
                        for (var j = 0; j < model.Dummy.NIJVPV[i]; j++)
                        {
                            fo.Write(formatIndent + fmtInt, model.Dummy.IVPV[i][j]);
                            fo.WriteLine(fmtInt, model.Dummy.JVPV[i][j]);
                        }
                    }
                }
                #endregion

                #region C80   
                else if (name == "C80")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // A KPC of zero or less defaults to all KC layers.
                    if (model.Dummy.KPC <= 0)
                        model.Dummy.KPC = grid.KC;
                    // KPC is written after the adjustment above.
                    fo.Write(formatIndent + fmtInt, model.Dummy.IS3DO);
                    fo.Write(fmtInt, model.Dummy.ISR3DO);
                    fo.Write(fmtInt, model.Dummy.NP3DO);
                    fo.Write(fmtInt, model.Dummy.KPC);
                    fo.Write(fmtInt, model.Dummy.NWGG);
                    fo.Write(fmtInt, model.Dummy.I3DMI);
                    fo.Write(fmtInt, model.Dummy.I3DMA);
                    fo.Write(fmtInt, model.Dummy.J3DMI);
                    fo.Write(fmtInt, model.Dummy.J3DMA);
                    fo.Write(fmtInt, model.Dummy.I3DRW);
                    fo.Write(fmtValA, model.Dummy.SELVMAX);
                    fo.Write(fmtValA, model.Dummy.BELVMIN);
                    fo.WriteLine();
                }
                #endregion

                #region C81
                else if (name == "C81")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Eight quoted labels in width 8, each followed by two integers and then the
                    // maximum and minimum values.
                    fo.Write("    {0,8}", "'U VEL'");
                    fo.Write(fmtInt, model.Dummy.IS3DUUU);
                    fo.Write(fmtInt, model.Dummy.JS3DUUU);
                    fo.Write(fmtValA, model.Dummy.UUU3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.UUU3DMI);

                    fo.Write("    {0,8}", "'V VEL'");
                    fo.Write(fmtInt, model.Dummy.IS3DVVV);
                    fo.Write(fmtInt, model.Dummy.JS3DVVV);
                    fo.Write(fmtValA, model.Dummy.VVV3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.VVV3DMI);

                    fo.Write("    {0,8}", "'W VEL'");
                    fo.Write(fmtInt, model.Dummy.IS3DWWW);
                    fo.Write(fmtInt, model.Dummy.JS3DWWW);
                    fo.Write(fmtValA, model.Dummy.WWW3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.WWW3DMI);

                    fo.Write("    {0,8}", "'SAL'");
                    fo.Write(fmtInt, model.Dummy.IS3DSAL);
                    fo.Write(fmtInt, model.Dummy.JS3DSAL);
                    fo.Write(fmtValA, model.Dummy.SAL3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.SAL3DMI);

                    fo.Write("    {0,8}", "'TEMP'");
                    fo.Write(fmtInt, model.Dummy.IS3DTEM);
                    fo.Write(fmtInt, model.Dummy.JS3DTEM);
                    fo.Write(fmtValA, model.Dummy.TEM3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.TEM3DMI);

                    fo.Write("    {0,8}", "'DYE'");
                    fo.Write(fmtInt, model.Dummy.IS3DDYE);
                    fo.Write(fmtInt, model.Dummy.JS3DDYE);
                    fo.Write(fmtValA, model.Dummy.DYE3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.DYE3DMI);

                    fo.Write("    {0,8}", "'SED'");
                    fo.Write(fmtInt, model.Dummy.IS3DSED);
                    fo.Write(fmtInt, model.Dummy.JS3DSED);
                    fo.Write(fmtValA, model.Dummy.SED3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.SED3DMI);

                    fo.Write("    {0,8}", "'SND'");
                    fo.Write(fmtInt, model.Dummy.IS3DSND);
                    fo.Write(fmtInt, model.Dummy.JS3DSND);
                    fo.Write(fmtValA, model.Dummy.SND3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.SND3DMI);

                    fo.Write("    {0,8}", "'TOX'");
                    fo.Write(fmtInt, model.Dummy.IS3DTOX);
                    fo.Write(fmtInt, model.Dummy.JS3DTOX);
                    fo.Write(fmtValA, model.Dummy.TOX3DMA);
                    fo.WriteLine(fmtValA, model.Dummy.TOX3DMI);
                }
                #endregion

                #region C82
                else if (name == "C82")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Five integers in one row. MLLSHA also sets the row count on C83.
                    fo.Write(formatIndent + fmtInt, model.Dummy.ISLSHA);
                    fo.Write(fmtInt, model.Dummy.MLLSHA);
                    fo.Write(fmtInt, model.Dummy.NTCLSHA);
                    fo.Write(fmtInt, model.Dummy.ISLSTR);
                    fo.WriteLine(fmtInt, model.Dummy.ISHTA);
                }
                #endregion

                #region C83 
                else if (name == "C83")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // A null array yields 0, but a non-null array shorter than MLLSHA would throw.
                    for (var i = 0; i < model.Dummy.MLLSHA; i++)
                    {
                        fo.Write(formatIndent + fmtInt, model.Dummy.ILLSHA != null ? model.Dummy.ILLSHA[i] : 0);
                        fo.Write(fmtInt, model.Dummy.JLLSHA != null ? model.Dummy.JLLSHA[i] : 0);
                        fo.Write(fmtInt, model.Dummy.LSHAP != null ? model.Dummy.LSHAP[i] : 0);
                        fo.Write(fmtInt, model.Dummy.LSHAB != null ? model.Dummy.LSHAB[i] : 0);
                        fo.Write(fmtInt, model.Dummy.LSHAUE != null ? model.Dummy.LSHAUE[i] : 0);
                        fo.Write(fmtInt, model.Dummy.LSHAU != null ? model.Dummy.LSHAU[i] : 0);
                        // The label is written in single quotes. A missing label writes "''".
                        fo.WriteLine(" '{0}'", model.Dummy.CLSL != null ? model.Dummy.CLSL[i] : "");
                    }
                    // Invalid linkage points are pruned here, before C84 writes MLTMSR and C87
                    // writes the point rows. C84 and C87 must follow this card for the count and
                    // rows to agree.
                    CheckQAQC_C83(model);
                }
                #endregion

                #region C84
                else if (name == "C84")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // A period below 1 defaults to one day in seconds.
                    if (model.Linkage.TCTMSR < 1.0) { model.Linkage.TCTMSR = 86400.0; }
                    // The count written reflects the pruning done by CheckQAQC_C83 on C83.
                    fo.Write(formatIndent + fmtInt, model.Linkage.ISTMSR);
                    fo.Write(fmtInt, model.Linkage.MLTMSR);
                    fo.Write(fmtInt, model.Linkage.NBTMSR);
                    // NSTMSR goes through the float template.
                    fo.Write(fmtValA, model.Linkage.NSTMSR);
                    fo.Write(fmtInt, model.Linkage.NWTMSR);
                    fo.Write(fmtInt, model.Linkage.NTSSTSP);
                    fo.WriteLine(fmtValA, model.Linkage.TCTMSR);
                }
                #endregion

                #region C85
                else if (name == "C85")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    // One line per time-series station, numbered from 1.
                    for (var i = 0; i < model.Linkage.NTSSTSP; i++)
                    {
                        // The station number takes width 5 with no specifier.
                        fo.Write("    {0,5}", i + 1);
                        fo.WriteLine(fmtInt, model.Linkage.MTSSTSP[i]);
                    }
                }
                #endregion

                #region C86
                else if (name == "C86")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    for (var i = 0; i < model.Linkage.NTSSTSP; i++)
                    {
                        // MTSSTSP[i] gives the number of start/stop pairs for station i.
                        for (var j = 0; j < model.Linkage.MTSSTSP[i]; j++)
                        {
                            fo.Write(formatIndent + fmtInt, i + 1);
                            fo.Write(fmtInt, j + 1);
                            // The time arrays are indexed [j][i], transposed relative to the loop
                            // order.
                            fo.Write(fmtValA, model.Linkage.TSSTRT != null ? model.Linkage.TSSTRT[j][i] : 0);
                            // A null TSSTOP writes 0, as does a null TSSTRT.
                            fo.WriteLine(fmtValA, model.Linkage.TSSTOP != null ? model.Linkage.TSSTOP[j][i] : 0);
                        }
                    }
                }
                #endregion

                #region C87
                else if (name == "C87")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // Only the first MLTMSR entries are written, which skips the stale slot left
                    // after pruning.
                    for (var i = 0; i < model.Linkage.MLTMSR; i++)
                    {
                        fo.Write(formatIndent + fmtInt, model.Linkage.ILTS[i]);
                        fo.Write(fmtInt, model.Linkage.JLTS[i]);
                        fo.Write(fmtInt, model.Linkage.NTSSSS[i]);
                        fo.Write(fmtInt, model.Linkage.MTSP[i]);
                        fo.Write(fmtInt, model.Linkage.MTSC[i]);
                        fo.Write(fmtInt, model.Linkage.MTSA[i]);
                        fo.Write(fmtInt, model.Linkage.MTSUE[i]);
                        fo.Write(fmtInt, model.Linkage.MTSUT[i]);
                        fo.Write(fmtInt, model.Linkage.MTSU[i]);
                        fo.Write(fmtInt, model.Linkage.MTSQE[i]);
                        fo.Write(fmtInt, model.Linkage.MTSQ[i]);
                        // The label is written in single quotes and closes the row.
                        fo.WriteLine(" '{0}'", model.Linkage.CLTS[i]);
                    }
                }
                #endregion

                #region C88
                else if (name == "C88")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // GVC writes five values. EEMS writes only HFREOUT.
                    if (model.IsEFDC_GVC)
                    {
                        fo.Write(formatIndent + fmtInt, model.ISVSFP);
                        fo.Write(fmtInt, model.MDVSFP);
                        fo.Write(fmtInt, model.MLVSFP);
                        fo.Write(fmtValA, model.TMVSFP);
                        fo.Write(fmtValA, model.TAVSFP);
                        fo.WriteLine();
                    }
                    else
                        fo.WriteLine("    {0,5:D}", model.Linkage.HFREOUT);
                }
                #endregion
                #region C89
                else if (name == "C89")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // One row per depth entry, numbered from 1.
                    for (var i = 0; i < model.Dummy.MMDVSFP; i++)
                    {
                        fo.Write(formatIndent + fmtInt, i + 1);
                        fo.Write(fmtValA, model.Dummy.DMVSFP[i]);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C90
                else if (name == "C90")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    for (var i = 0; i < model.Dummy.MMLVSFP; i++)
                    {
                        fo.Write(formatIndent + fmtInt, i + 1);
                        fo.Write(fmtValA, model.Dummy.TIMVSFP[i]);
                        fo.Write(fmtInt, model.Dummy.IVSFP[i]);
                        fo.WriteLine(fmtInt, model.Dummy.JVSFP[i]);
                    }
                }
                #endregion
                #region C91
                else if (name == "C91")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    // EEMS only. GVC gets no data line.
                    if (!model.IsEFDC_GVC)
                    {
                        fo.Write(formatIndent + fmtInt, model.NetCDFBase.INCOUT);
                        fo.Write(fmtInt, model.NetCDFBase.DEFLEV);
                        // ROTA is written through the G6 float template, and UTMZ as an integer.
                        fo.Write(fmtValA, model.ROTA);
                        fo.Write(fmtValA, model.NetCDFBase.BLK);
                        fo.Write(fmtInt, model.UTMZ);
                        fo.Write(fmtValA, model.Restart.HREST);
                        // The defaulting writes into the model. For example, "Big River Model
                        // Study Area" becomes "BigRiverModelStudyAr".
                        if (string.IsNullOrEmpty(model.NetCDFBase.PROJ))
                        {
                            // The default project name is the title without spaces, cut to 20
                            // characters, or "EFDC" when that leaves nothing.
                            model.NetCDFBase.PROJ = model.ProjectTitle.Replace(" ", "");
                            if (model.NetCDFBase.PROJ.Length > 20) { model.NetCDFBase.PROJ = model.NetCDFBase.PROJ.Substring(0, 20); }
                            else if (model.NetCDFBase.PROJ == "") { model.NetCDFBase.PROJ = "EFDC"; }
                        }
                        // BASETIME uses the T (long time) pattern.
                        fo.Write(" {0} {1:T} {2}", model.Timing.BASEDATE, model.Timing.BASETIME, model.NetCDFBase.PROJ);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C91A
                else if (name == "C91A")
                {
                    prec = 7;
                    fmtInt = FormatInt(prec);
                    fmtValA = FormatExpG(prec);
                    if (!model.IsEFDC_GVC)
                    {
                        // Output type, begin and end times, and frequency, in one row.
                        fo.Write(formatIndent + fmtInt, model.NetCDFBase.Type);
                        fo.Write(fmtValA, model.NetCDFBase.TBegin);
                        fo.Write(fmtValA, model.NetCDFBase.TEnd);
                        fo.Write(fmtValA, model.NetCDFBase.NCFREQ);
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C91B
                else if (name == "C91B") //      'FLAGS FOR THE NETCDF OUTPUT'
                {
                    if (!model.IsEFDC_GVC)
                    {
                        // The first flag has no leading space and takes width 7. The flag array
                        // must hold at least 25 entries.
                        fo.Write("{0,7}", model.NetCDFBase.Flags[0]);
                        // 25 NetCDF flags: the first in width 7, the rest in width 3.
                        for (var i = 1; i < 25; i++) { fo.Write("{0,3}", model.NetCDFBase.Flags[i]); }
                        fo.WriteLine();
                    }
                }
                #endregion
                #region C91C
                else if (name == "C91C" && !model.IsEFDC_GVC)
                {
                    // Five values right-aligned in width 7 with no separating spaces beyond the
                    // padding.
                    fo.Write("{0,7}", model.ArrayOutBase.INVAR);
                    fo.Write("{0,7}", model.ArrayOutBase.HYD);
                    fo.Write("{0,7}", model.ArrayOutBase.TURB);
                    fo.Write("{0,7}", model.ArrayOutBase.HEAT);
                    fo.Write("{0,7}", model.ArrayOutBase.WQ);
                    fo.WriteLine();
                }
                #endregion
            }
        }
        catch (Exception ex) { CommonLib.ShowReadWriteFileError(fileName, ex, true); }
    }

    /// <summary>
    /// Recounts the cells on each open-boundary side from the level groups. The counts include
    /// every cell in a group, including cells with IBBC of 0 that the row writers skip.
    /// </summary>
    public static void WriteConcBoundaryOnOpenBoundary(Model model)
    {
        // Zeroing first keeps repeated calls from adding onto earlier counts.
        model.NCBS = 0;
        model.NCBW = 0;
        model.NCBE = 0;
        model.NCBN = 0;

        // Groups are taken in list order. A group whose side is none of the four adds to no count.
        foreach (var grp in model.BcGroupLevel)
        {
            // For example, two south groups with 3 and 4 cells give an NCBS of 7.
            if (grp.Type == BoundaryType.South) { model.NCBS += grp.Cells.Count; }
            if (grp.Type == BoundaryType.West) { model.NCBW += grp.Cells.Count; }
            if (grp.Type == BoundaryType.East) { model.NCBE += grp.Cells.Count; }
            if (grp.Type == BoundaryType.North) { model.NCBN += grp.Cells.Count; }
        }
    }
}
