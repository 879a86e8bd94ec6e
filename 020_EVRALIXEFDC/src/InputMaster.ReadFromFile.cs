/*
 * Loads a project's efdc.inp into the Model in two passes over the file's text. The first pass
 * walks the raw lines and switches between header mode and data mode. In header mode it takes the
 * project title, the explorer tool version and the release date from the comment lines. It also
 * sets the TT, EVRALIX or GVC flavour flags and layout and feature flags from the card label text.
 * In data mode it copies each card label line and its data lines into a list, and the second pass
 * sends each label to its card reader, ticking it off a template list of expected cards. Flags
 * from the scan decide which readers run, and the closing steps act on the leftover cards and #C1
 * labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security.AccessControl;
using EVRALIX.Common;
using EVRALIX.EFDC.Selection;
using EVRALIX.Miscellaneous;
using EVRALIX.FileFormats.Linkage;
using System.Text.RegularExpressions;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.InputCard;
using EVRALIX.Main;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// Returns false only when efdc.inp is not in model.WorkPath; otherwise fills the model and
        /// returns true, even when some expected cards were never read. diag may be null: its uses
        /// in this method are guarded or null-conditional, but it is also handed to every card
        /// reader. The whole file is read into memory once, and the method then works on two lists:
        /// the raw lines and the collected card lines in values.
        /// </summary>
        public static bool ReadFromFile(Model model, IODiagnostic diag)
        {
            string fn;

            // The file name is fixed; only the folder comes from the model.
            fn = Path.Combine(model.WorkPath, "efdc.inp");

            // Status
            if (diag != null)
            {
                diag.WorkingFile = "efdc.inp";
                diag.Text = "Reading EVRALIX's efdc.inp";
            }

            // Stays 0 until a header line naming the explorer tool yields a number, and while it
            // is 0 the version search runs again on each header line.
            float projEEVer = 0;

            string[] lines;
            int lineCount;
            DateTime projVer;
            // bfound marks the C13 VKC/CTE4 layout and bBedStrNamed records a C36A label naming
            // ISBEDSTR. wasCommentCardFound switches the first pass between header mode (true) and
            // data mode (false). It starts true so the opening lines of the file are scanned as
            // headers.
            bool bfound = false, bBedStrNamed = false, wasCommentCardFound = true, hasMASBank = false;
            bool hasMASCorIce = false, hasMASIceGVCThickness = false, hasMASIceTempEVRALIX = false;
            bool foundC9Option = false;
            int i, iPos;
            string line;
            string[] trace;
            Match ma;
            // Holds, in file order, each card label line followed by its data lines; the second
            // pass reads only this list, never the raw lines.
            List<string> values;
            // Template list of expected cards for the EEMS10 format. Each card that is read or
            // skipped on purpose is removed, so whatever is left afterwards drives the dye
            // conversion test near the end.
            List<InputCard> cards;
            int pos;
            // Counts labels written as #C1; any count above zero makes the file switch to the
            // EVRALIX flavour with hourly linkage at the end.
            int cardNumberCommentCounter = 0;
            // Set when a header line contains VISMUD:, which gives generation 2 unless the C13
            // VKC/CTE4 layout was also found.
            bool recordIT = false;

            // The missing-file check is the only early exit; the message goes to diag when one is
            // given and to the console in every case.
            if (!File.Exists(fn))
            {
                string msg = "Error reading " + fn + "! File doesn't exist. Abort loading model.";
                diag?.AddError(msg);
                Console.WriteLine(msg);
                return false;
            }
            // The hash is taken over the file on disk before any parsing.
            model.Hash = getMD5Hash(fn);

            lines = File.ReadAllLines(fn);
            lineCount = lines.Length;

            // projVer is a sentinel date. ProjVersion is compared against it to tell whether a
            // release date has been parsed yet, so the first date found on any header line wins.
            projVer = Versions.V19900101;
            model.ProjectTitle = "";
            model.ProjVersion = projVer;
            // The flavour defaults to TT. Header text and card labels found during the scan can
            // later switch it to the EVRALIX or GVC flavour.
            model.IsEFDC_TT = true;
            model.IsEFDC_EVRALIX = false;
            model.IsEFDC_GVC = false;
            model.GenEVRALIX = 0;

            values = new List<string>();
            cards = MasterCards.InputCards(model, Constants.Enums.InputFormat.EEMS10);

            // These flags are not locals of this method, so they are reset here to keep a previous
            // read from leaking into this one. Any header line mentioning LOWER CHORD or NQCMINS
            // can then set them.
            hasLowerChord = false;
            hasNQCMINS = false;

            // Iterate thru lines
            for (i = 0; i < lineCount; i++)
            {
                // The trimmed copy is used for the header-rule test and is what data mode stores
                // in values.
                line = lines[i].Trim();

                // Check for heading or comments
                if (line.StartsWith("-----") || line.StartsWith("*****"))
                {
                    // A dash or star rule starts a header block. If no title is known yet and the
                    // next line holds PROJECT NAME, i moves one line onto it. Otherwise i jumps
                    // two lines, past the line after the rule. Running past the end of the file
                    // stops the scan.
                    if (i < lineCount - 1 && string.IsNullOrEmpty(model.ProjectTitle) && lines[i + 1].Contains("PROJECT NAME"))
                        i = i + 1;
                    else
                        i = i + 2;
                    if (i >= lineCount)
                        break;
                    // The line is taken untrimmed here, so the title search sees the raw text.
                    line = lines[i];

                    if (string.IsNullOrEmpty(model.ProjectTitle))
                    {
                        iPos = line.IndexOf("PROJECT NAME:");
                        if (iPos > 0)
                        {
                            // 13 is the length of "PROJECT NAME:", so "   PROJECT NAME: Bay Study"
                            // gives "Bay Study". A match at column 0 is ignored because iPos must
                            // be above 0.
                            model.ProjectTitle = line.Substring(iPos + 13).Trim();
                            model.PreviousProjectTitle = model.ProjectTitle;
                        }
                    }
                    // Any header rule, including one met while in data mode, puts the scan back
                    // into header mode.
                    wasCommentCardFound = true;
                }

                if (wasCommentCardFound)
                {
                    // The tests below work on the untrimmed upper-case line. Keyword tests are
                    // therefore case-insensitive, and StartsWith label tests only match labels
                    // that begin at column 0.
                    line = lines[i].ToUpper();

                    if (line.StartsWith("#C1"))
                    {
                        // Every #C1 label adds to the count, but the console note prints only for
                        // the first one. The leading # is then dropped so the later tests see a
                        // plain C1 label.
                        cardNumberCommentCounter = cardNumberCommentCounter + 1;
                        if (cardNumberCommentCounter == 1)
                        {
                            Console.WriteLine("Importing vEFDC and converting to EFDC+");
                        }
                        line = line.Substring(1);
                    }

                    if (!hasLowerChord)
                    {
                        hasLowerChord = line.Contains("LOWER CHORD");
                    }

                    if (!hasNQCMINS)
                    {
                        hasNQCMINS = lines.Contains("NQCMINS");
                    }


                    // read EFDC+ version
                    if (projEEVer == 0)
                    {
                        // Only a line that names one of the two tool spellings after column 0 sets
                        // the version. The first run of digits anywhere on that line is parsed, so
                        // "... EFDC+ EXPLORER 8.30 ..." gives 8.3 when no earlier digits appear. A
                        // failed parse leaves 0, so later lines are tried again.
                        iPos = line.IndexOf("EFDC+ EXPLORER");

                        if (iPos == -1)
                        {
                            iPos = line.IndexOf("EFDC_EXPLORER");
                        }

                        if (iPos > 0)
                        {
                            ma = Regex.Match(line, @"(\d+.?\d*)");
                            if (ma.Success)
                            {
                                float.TryParse(ma.Value, out projEEVer);
                            }

                            model.ProjEEVer = projEEVer;
                        }
                    }

                    // Read EVRALIX or TT EFDC
                    if (line.IndexOf("DYNAMIC SOLUTION") > 0 || line.IndexOf("EVRALIX'S") > 0)
                    {
                        // A vendor line that also says EXPLORER switches to the EVRALIX flavour
                        // and clears both other flavour flags.
                        if (line.IndexOf("EXPLORER") > 0)
                        {
                            model.IsEFDC_EVRALIX = true;
                            model.IsEFDC_TT = false;
                            model.IsEFDC_GVC = false;
                        }
                    }

                    // Read EFDC Version from C1 Title comment
                    if (model.ProjVersion == projVer)
                    {
                        // match YYYYMMDD
                        ma = Regex.Match(line, @"(?:REL|VER)\s([2][0][0-2][0-9][0,1][0-9][0-3][0-9])\s");
                        // Three forms are tried in turn, each being digits after REL or VER and a
                        // space, followed by whitespace: eight digits, then six, then five. "VER
                        // 20170914 " splits directly into 2017-09-14.
                        if (ma.Success)
                        {
                            string ymd = ma.Groups[1].Value;
                            model.ProjVersion = Utilities.ParseTime(ymd.Substring(0, 4) + "-" + ymd.Substring(4, 2) + "-" + ymd.Substring(6, 2), DateTime.Now, "");
                        }
                        else
                        {
                            // match YYMMDD
                            ma = Regex.Match(line, @"(?:REL|VER)\s([0,1][0-9][0,1][0-9][0-3][0-9])\s");
                            if (ma.Success)
                            {
                                string ymd = ma.Groups[1].Value;
                                // The six-digit form gets 20 prefixed to the year, so "REL 170914
                                // " gives 2017-09-14.
                                model.ProjVersion = Utilities.ParseTime("20" + ymd.Substring(0, 2) + "-" + ymd.Substring(2, 2) + "-" + ymd.Substring(4, 2), DateTime.Now, "");
                            }
                            else
                            {
                                // match YMMDD
                                ma = Regex.Match(line, @"(?:REL|VER)\s([01][0-9][\01]?[0-9][0-3][0-9])\s");
                                if (ma.Success)
                                {
                                    string ymd = ma.Groups[1].Value;
                                    // Only a five-digit match is used: two year digits, one month
                                    // digit padded with a zero, and two day digits, so "VER 17914
                                    // " gives 2017-09-14.
                                    if (ymd.Length == 5)
                                    {
                                        model.ProjVersion = Utilities.ParseTime("20" + ymd.Substring(0, 2) + "-0" + ymd.Substring(2, 1) + "-" + ymd.Substring(3, 2), DateTime.Now, "");
                                    }
                                }
                            }
                        }
                    }

                    // A C9A label that names ISETGVC marks the file as the GVC flavour, unless it
                    // was already identified as EVRALIX.
                    if (line.StartsWith("C9A") && !model.IsEFDC_EVRALIX)
                    {
                        if (line.IndexOf("ISETGVC") > 0)
                        {
                            // The GVC flavour also sets generation -1 here, but the generation
                            // computed after the scan replaces that value.
                            model.IsEFDC_GVC = true;
                            model.IsEFDC_EVRALIX = false;
                            model.GenEVRALIX = -1;
                        }
                    }

                    if (line.StartsWith("C21A"))
                    {
                        // Unlike the C9A test, this one does not check the EVRALIX flag, so a C21A
                        // label listing ISWSEDA and ISUVDA forces the GVC flavour even on a file
                        // already marked EVRALIX.
                        if (line.IndexOf("ISWSEDA") > 0 && line.IndexOf("ISUVDA") > 0)
                        {
                            model.IsEFDC_GVC = true;
                            model.IsEFDC_EVRALIX = false;
                            model.GenEVRALIX = -1;
                        }
                    }

                    if (line.StartsWith("C13") && line.IndexOf("VKC") > 0 && line.IndexOf("CTE4") > 0)
                    {
                        // A C13 card that lists VKC and CTE4 marks the newest layout (generation
                        // 3). bfound also decides the final GenEVRALIX value set after the loop.
                        bfound = true;
                        model.GenEVRALIX = 3;
                    }
                    else if (!line.StartsWith("C22") || line.IndexOf("NSED") <= 0)
                    {
                        // This chain is skipped on a C13 VKC/CTE4 line and on a C22 line naming
                        // NSED. The bed-stress, bank and ice tests each check their own flag
                        // first, so only the first matching label counts; the C36 KB test has no
                        // such guard.
                        if (line.StartsWith("C36") && line.IndexOf("KB") > 0)
                        {
                            // The line after a C36 label naming KB is parsed as data. When it has
                            // at least 9 fields, the eighth (index 7) becomes model.KB, and a
                            // non-numeric field gives 0 through TryParse.
                            pos = InputUtilities.ParseDataLine(lines[i + 1], out trace, out _, true);

                            if (pos >= 9)
                            {
                                int.TryParse(trace[7], out var kb);
                                model.KB = kb;
                            }
                        }
                        else if (!bBedStrNamed && line.StartsWith("C36A") && line.IndexOf("ISBEDSTR") > 0)
                        {
                            bBedStrNamed = true;
                        }
                        else if (!hasMASBank && line.StartsWith("C23") && line.IndexOf("NVBS") > 0)
                        {
                            hasMASBank = true;
                        }
                        // ice thickness
                        else if (!hasMASCorIce && line.StartsWith("C46A") && line.IndexOf("ISICE") > 0 && line.IndexOf("ISICETHK") > 0)
                        {
                            hasMASCorIce = true;
                        }
                        else if (!hasMASIceGVCThickness && line.IndexOf("C46A") >= 0 && line.IndexOf("ISICE") > 0 && line.IndexOf("IS_THK") > 0)
                        {
                            // This test uses IndexOf, so C46A may appear anywhere on the line,
                            // unlike the StartsWith tests around it.
                            hasMASIceGVCThickness = true;
                        }
                        // ice temperature
                        else if (!hasMASIceTempEVRALIX && line.StartsWith("C46A") && line.IndexOf("ISICE") > 0 && line.IndexOf("TEMPICE") > 0)
                        {
                            hasMASIceTempEVRALIX = true;
                        }
                    }

                    if (!model.IsEFDC_GVC)
                    {
                        // This runs after the GVC tests on this same line, so a file already
                        // marked GVC is never switched to EVRALIX here.
                        if (line.Contains("DYNAMIC SOLUTIONS") || line.Contains("EVRALIX"))
                        {
                            // This sets the EVRALIX flag without clearing the TT flag, unlike the
                            // EXPLORER test earlier on the line.
                            model.IsEFDC_EVRALIX = true;
                        }
                    }

                    // check for VISMUD
                    iPos = line.IndexOf("VISMUD:");
                    if (iPos > 0)
                    {
                        recordIT = true;
                    }

                    iPos = line.IndexOf("LOWER CHORD");

                    if (iPos >= 0)
                    {
                        hasLowerChord = true;
                    }

                    iPos = line.IndexOf("NQCMINS");

                    if (iPos >= 0)
                    {
                        // The test here is on the current line's text, so any header line
                        // mentioning NQCMINS sets the flag.
                        hasNQCMINS = true;
                    }

                    // flags for models of old version that did not contain headers between cards
                    ma = Regex.Match(line.Trim(), @"^(C[1-9][0-9A-Z]*)\s+");
                    var matchedOldComment = Regex.Match(line.Trim(), @"^(#C[1-9][0-9A-Z]*)\s+");
                    Match ma2 = null;
                    // ma2 records whether the raw previous line is itself a label. On the first
                    // line of the file ma2 stays null, and the card-start block below is skipped.
                    if (i > 0)
                    {
                        ma2 = Regex.Match(lines[i - 1].Trim(), @"^(C[1-9][0-9A-Z]*)\s+");
                    }

                    // A label line, in C or #C form, whose previous line is not a label starts a
                    // card. If the next line has no dash rule, data mode begins and the label line
                    // itself goes into values so the second pass can dispatch on it. Otherwise,
                    // including on the last line of the file, i jumps two lines and the card is
                    // removed from cards.
                    if ((ma.Success || matchedOldComment.Success) && ma2 != null && !ma2.Success)
                    {
                        if (i < lineCount - 1 && !lines[i + 1].Contains("-----"))
                        {
                            wasCommentCardFound = false;
                            values.Add(line);
                        }
                        else
                        {
                            i = i + 2;
                            RemoveCard(cards, ma.Value.Trim());
                        }
                    }
                }
                else
                {
                    // In data mode every trimmed line, blank ones included, is stored until the
                    // next header rule switches back.
                    values.Add(line);
                }
            }

            // The tool version must be at least 8.30 and the release date on or after V20170914.
            // This flag chooses the reading paths for C43 to C45 below.
            var hasHeaderlines = (model.ProjEEVer >= 8.30f && model.ProjVersion >= Versions.V20170914);

            // set the EVRALIX-specific info for backwards compatibility
            model.GenEVRALIX = bfound ? 3 : recordIT ? 2 : 1;
            // The ISICETHK label sets HasIceGVC, TEMPICE sets HasIceEVRALIX, and IS_THK sets
            // HasIceTT.
            model.HasIceGVC = hasMASCorIce;
            model.HasIceEVRALIX = hasMASIceTempEVRALIX;
            model.HasIceTT = hasMASIceGVCThickness;

            if (model.HydroModule != null)
            {
                model.HydroModule.IS2TIM = 1; // ALWAYS.
            }

            // Edge factors outside 0 to 1 are reset to 1, so 1.5 or -0.2 become 1 while 0 and 0.4
            // are kept. This runs before the card pass, on whatever value the model holds at this
            // point.
            if (model.HydroModule.BC_EDGEFACTOR < 0 || model.HydroModule.BC_EDGEFACTOR > 1)
            {
                model.HydroModule.BC_EDGEFACTOR = 1;
            }

            if (model.IsEFDC_EVRALIX)
            {
                // EVRALIX files always get ISHOW 1. GVC files keep their value unless it is above
                // 2.
                model.Restart.ISHOW = 1;
            }
            if (model.IsEFDC_GVC && model.Restart.ISHOW > 2)
            {
                model.Restart.ISHOW = 1;
            }

            // Get rid of trailing seperators
            while (model.WorkPath.EndsWith(@"\"))
            {
                // Trailing backslashes are stripped so Path.GetFileName returns the folder name.
                // "Runs\Bay\" becomes "Runs\Bay" and RunID becomes "Bay"; with the backslash left
                // on, GetFileName would return an empty string.
                model.WorkPath = model.WorkPath.Substring(0, model.WorkPath.Length - 1);
            }

            model.RunID = Path.GetFileName(model.WorkPath);
            model.PreviousRunID = model.RunID;

            // Second pass. Each reader gets i by ref, so a reader that consumes its data rows
            // leaves the loop past them. A line whose label matches no case is passed over.
            for (i = 0; i < values.Count; i++)
            {
                line = values[i].Trim();
                // The pattern is not anchored, so the first C-number followed by whitespace
                // anywhere on the line is taken. A line with no match gives an empty label, which
                // no case handles.
                ma = Regex.Match(line, @"(C[0-9]+[0-9A-Z]*)\s+");
                trace = ma.Success ? ma.Value.Trim().Split(' ') : new string[] {string.Empty};

                switch (trace[0])
                {
                    case "C1":
                        // The run title is the line right after the C1 label, taken as is; ++i
                        // consumes it.
                        model.RunTitle = values[++i];
                        model.PreviousRunTitle = model.RunTitle;
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C1A":
                        // C1A data is read only for GVC files, generation 3 files, or TT files
                        // whose C36A label named ISBEDSTR. The card is ticked off in all cases.
                        if (model.IsEFDC_GVC || model.GenEVRALIX == 3 || (model.IsEFDC_TT && bBedStrNamed))
                        {
                            ReadCard_C1A(ref model, ref i, values, trace[0], diag);
                        }
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C2":
                        ReadCard_C2(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C2A":
                        // When the label names RSTVER, the next two lines hold the restart version
                        // and file, and ParseDblSafe keeps the current version if the text is not
                        // a number. A label naming only RSTFILE sets the version to 800 and reads
                        // the file from one line. With neither keyword, both values stay
                        // unchanged.
                        if (line.ToUpper().IndexOf("RSTVER") > 0)
                        {
                            model.Restart.RSTVer = values[++i].ParseDblSafe(model.Restart.RSTVer);
                            model.Restart.RSTFile = values[++i];
                        }
                        else if (line.ToUpper().IndexOf("RSTFILE") > 0)
                        {
                            model.Restart.RSTVer = 800;
                            model.Restart.RSTFile = values[++i];
                        }
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C3":
                        ReadCard_C3(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C4":
                        ReadCard_C4(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C5":
                        ReadCard_C5(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C6":
                    case "C6ISTRAN":
                        ReadCard_C6(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C7":
                        ReadCard_C7(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C8":
                        ReadCard_C8(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C9":
                        // C9 and C9A share foundC9Option by ref, so what one reader records is
                        // visible to the other.
                        ReadCard_C9(ref model, ref i, values, trace[0], diag, ref foundC9Option);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C9A":
                        ReadCard_C9A(ref model, ref i, values, trace[0], diag, ref foundC9Option);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C10":
                        ReadCard_C10(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C11":
                        ReadCard_C11(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C11A":
                        ReadCard_C11A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C11B":
                        // A C11B label listing ISCORTBCD and FSCORTBC clears the bed-stress flag
                        // set during the scan.
                        if (bBedStrNamed && line.StartsWith("C11B") && line.IndexOf("ISCORTBCD") > 0 && line.IndexOf("FSCORTBC") > 0)
                            bBedStrNamed = false;

                        ReadCard_C11B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C12":
                        // The C12 reader also receives the C13-layout flag and the VISMUD flag
                        // from the scan.
                        ReadCard_C12(ref model, ref i, values, trace[0], diag, bfound, recordIT);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C12A":
                        ReadCard_C12A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C12B":
                        ReadCard_C12B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C13":
                        ReadCard_C13(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C14":
                        ReadCard_C14(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C14A":
                        // The wave module is created only if waves are already on at this point,
                        // before the C14A reader runs.
                        if (model.IsWaveOn)
                        {
                            model.WaveModule = new WaveModule(model);
                        }
                        ReadCard_C14A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C14B":
                        ReadCard_C14B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C14C":
                        ReadCard_C14C(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C14D":
                        ReadCard_C14D(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C15":
                        ReadCard_C15(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C16":
                        ReadCard_C16(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C17":
                        ReadCard_C17(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C18":
                        ReadCard_C18(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C19":
                        ReadCard_C19(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C20":
                        ReadCard_C20(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C21":
                        ReadCard_C21(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C21A":
                        ReadCard_C21A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C21B":
                        // C21B, C21C and C38 are read and ticked off only for GVC files. In other
                        // files they stay in cards, which counts toward the leftover test after
                        // the loop.
                        if (model.IsEFDC_GVC)
                        {
                            ReadCard_C21B(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C21C":
                        if (model.IsEFDC_GVC)
                        {
                            ReadCard_C21C(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C22":
                        ReadCard_C22(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C22B":
                        ReadCard_C22B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C23":
                        ReadCard_C23(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C24":
                        ReadCard_C24(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C25":
                        ReadCard_C25(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C26":
                        ReadCard_C26(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C27":
                        ReadCard_C27(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C28":
                        ReadCard_C28(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C29":
                        ReadCard_C29(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C30":
                        ReadCard_C30(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C31":
                        ReadCard_C31(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C32":
                        ReadCard_C32(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C32A":
                        ReadCard_C32A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C32B":
                        ReadCard_C32B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C33":
                        ReadCard_C33(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C33A":
                        ReadCard_C33A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C34":
                        ReadCard_C34(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C35":
                        ReadCard_C35(ref model, ref i, values, trace[0], diag);
                        // NQWR is the total cell count across all BcGroupWR groups, so groups of 2
                        // and 3 cells give 5.
                        int nqwr = 0;
                        foreach (BoundaryGroup t in model.BcGroupWR)
                        {
                            nqwr = nqwr + t.Cells.Count;
                        }
                        model.NQWR = nqwr;
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C36":
                        // After C36, sediment arrays are sized from Grid.LC, KB, NSED and NSND,
                        // with the ZLJ bedload cutoff when IsSedZLJ is set and -1 otherwise. Bed,
                        // SedZLJ and toxic arrays are resized too, each only when that module
                        // exists.
                        ReadCard_C36(ref model, ref i, values, trace[0], diag);
                        if (model.IsSedimentOn && model.SedimentModule != null)
                        {
                            if (model.SedimentModule.IsSedZLJ)
                            {
                                model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, model.NSED, model.NSND, model.SedZLJ.Bedload_Cutoff);
                            }
                            else
                            {
                                model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, model.NSED, model.NSND, -1);
                            }

                            if (model.SedimentBed != null)
                            {
                                model.SedimentBed.ResizeArrays(model.Grid.LC, model.KB, model.NSXD);
                            }

                            if (model.SedZLJ != null)
                            {
                                model.SedZLJ.ResizeArray();
                            }
                        }
                        if (model.IsToxicsOn && model.ToxicModule != null)
                        {
                            model.ToxicModule.ResizeArrays();
                        }
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C36A":
                        ReadCard_C36A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C36B":
                        ReadCard_C36B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C37":
                        ReadCard_C37(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C38":
                        if (model.IsEFDC_GVC)
                        {
                            ReadCard_C38(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C39":
                        ReadCard_C39(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C40":
                        ReadCard_C40(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C41":
                        ReadCard_C41(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C42":
                        ReadCard_C42(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C42A":
                        ReadCard_C42A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C43":
                        // The older C43 card is read when header lines are absent or the file is
                        // GVC. C43A to C43E are read only with header lines; otherwise they stay
                        // in cards.
                        if (!hasHeaderlines || model.IsEFDC_GVC)
                        {
                            ReadCard_C43(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C43A":
                        if (hasHeaderlines)
                        {
                            ReadCard_C43A(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C43B":
                        if (hasHeaderlines)
                        {
                            ReadCard_C43B(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C43C":
                        if (hasHeaderlines)
                        {
                            ReadCard_C43C(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C43D":
                        if (hasHeaderlines)
                        {
                            ReadCard_C43D(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C43E":
                        if (hasHeaderlines)
                        {
                            ReadCard_C43E(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C44":
                        // C44 has two readers: the newer one for header-line files that are not
                        // GVC, and the older one for every other file. The card is ticked off
                        // either way.
                        if (hasHeaderlines && !model.IsEFDC_GVC)
                        {
                            ReadCard_C44_New(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        else
                        {
                            ReadCard_C44(ref model, ref i, values, trace[0], diag);
                            RemoveCard(cards, trace[0]);
                        }
                        break;
                    case "C44A":
                        ReadCard_C44A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45":
                        // For files without header lines, toxics are initialized before C45 is
                        // read whenever NTOX is positive.
                        if (model.NTOX > 0 && !hasHeaderlines)
                        { 
                            ToxicModule.InitializeToxic(model);
                        }

                        ReadCard_C45(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45A":
                        ReadCard_C45A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45B":
                        ReadCard_C45B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45C":
                        ReadCard_C45C(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45D":
                        ReadCard_C45D(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C45E":
                        ReadCard_C45E(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46":
                        ReadCard_C46(ref model, ref i, values, trace[0], diag);
                        // The wrap-up runs right after C46, so any C46A to C46G cards that come
                        // later in the file are read after it.
                        Read_EFDC_WrapUp(ref model);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46A":
                        ReadCard_C46A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46B":
                        ReadCard_C46B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46C":
                        ReadCard_C46C(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46D":
                        ReadCard_C46D(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46E":
                        ReadCard_C46E(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46F":
                        ReadCard_C46F(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C46G":
                        ReadCard_C46G(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C47":
                        ReadCard_C47(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C48":
                        ReadCard_C48(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C49":
                        ReadCard_C49(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C50":
                        ReadCard_C50(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C51":
                        ReadCard_C51(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C52":
                        ReadCard_C52(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C53":
                        ReadCard_C53(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C54":
                        ReadCard_C54(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C55":
                        ReadCard_C55(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C56":
                        ReadCard_C56(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C57":
                        ReadCard_C57(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C58":
                        ReadCard_C58(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C59":
                        ReadCard_C59(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C60":
                        ReadCard_C60(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C61":
                        ReadCard_C61(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C62":
                        ReadCard_C62(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C63":
                        ReadCard_C63(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C64":
                        ReadCard_C64(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C65":
                        ReadCard_C65(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C66":
                        ReadCard_C66(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C66A":
                        ReadCard_C66A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C66B":
                        ReadCard_C66B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C67":
                        ReadCard_C67(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C68":
                        ReadCard_C68(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C69":
                        ReadCard_C69(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C70":
                        ReadCard_C70(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C71":
                        ReadCard_C71(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C71A":
                        ReadCard_C71A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C71B":
                        // C71B is read only for GVC or generation 3 files but is ticked off in all
                        // files, so it never counts as leftover.
                        if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
                        {
                            ReadCard_C71B(ref model, ref i, values, trace[0], diag);
                        }
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C72":
                        ReadCard_C72(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C73":
                        ReadCard_C73(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C74":
                        ReadCard_C74(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C75":
                        ReadCard_C75(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C76":
                        ReadCard_C76(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C77":
                        ReadCard_C77(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C78":
                        ReadCard_C78(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C79":
                        ReadCard_C79(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C80":
                        ReadCard_C80(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C81":
                        ReadCard_C81(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C82":
                        ReadCard_C82(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C83":
                        ReadCard_C83(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C84":
                        ReadCard_C84(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C85":
                        ReadCard_C85(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C86":
                        ReadCard_C86(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C87":
                        ReadCard_C87(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C88":
                        ReadCard_C88(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C89":
                        ReadCard_C89(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C90":
                        ReadCard_C90(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C91":
                        ReadCard_C91(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C91A":
                        ReadCard_C91A(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C91B":
                        ReadCard_C91B(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                    case "C91C":
                        ReadCard_C91C(ref model, ref i, values, trace[0], diag);
                        RemoveCard(cards, trace[0]);
                        break;
                }
            }

            // Determine if model is dye or age
            if (cards.Count > 0)
            {
                // Runs only when some expected card was not ticked off, the tool version is below
                // 10, and dye is on with at least one class. Only the first dye class is
                // rewritten.
                if (model.ProjEEVer < 10f && model.IsDyeOn && model.NDYE > 0)
                {
                    // An RKDYE of exactly 1000 turns the first class into Age, with type 2, KRATE0
                    // -1 and day units.
                    if (model.RKDYE == 1000)
                    {
                        // Dye Age
                        model.DyeModule.Classes[0].Name = "Age";
                        model.DyeModule.Classes[0].ITYPE = 2;
                        model.DyeModule.Classes[0].KRATE0 = -1;
                        model.DyeModule.Classes[0].Units = new EVRALIX.Common.UnitConversion.UnitTimeDay();
                        model.DyeModule.Classes[0].UnitLabel = model.DyeModule.Classes[0].Units.Abbr;
                    }
                    else
                    {
                        //Copy to Dye List
                        model.DyeModule.Classes[0].Name = "Dye_1";
                        // Otherwise RKDYE is multiplied by 86400, so 1E-5 becomes 0.864. A nonzero
                        // rate gives type 1 with KRATE0 set to 1, and zero gives type 0; the units
                        // become milligrams per litre either way.
                        model.DyeModule.Classes[0].KRATE1 = (float)model.RKDYE * 86400.0f;
                        if (model.DyeModule.Classes[0].KRATE1 != 0.0f)
                        {
                            model.DyeModule.Classes[0].ITYPE = 1;
                            model.DyeModule.Classes[0].KRATE0 = 1.0f;
                        }
                        else
                        {
                            model.DyeModule.Classes[0].ITYPE = 0;
                        }

                        model.DyeModule.Classes[0].Units = new EVRALIX.Common.UnitConversion.UnitDensityMilligramPerLiter();
                        model.DyeModule.Classes[0].UnitLabel = model.DyeModule.Classes[0].Units.Abbr;
                    }

                }
            }

            // Latitude is derived only when it is still 0 and UTMZ is nonzero, by solving Coriolis
            // = 2 × 7.291E-5 × sin(latitude). A Coriolis value of 7.291E-5 gives asin(0.5), which
            // is 30 degrees.
            if (model.Latitude == 0 && model.UTMZ != 0)
            {
                model.Latitude = Math.Asin(model.HydroModule.Coriolis / 2d / 7.291E-5) * 180d / Math.PI;
            }

            UpdateHeatExChange(model);

            // Convert vEFDC models to EFDC+
            if (cardNumberCommentCounter > 0)
            {
                // Files that used #C1 labels are forced to the EVRALIX flavour, overriding every
                // flavour flag set earlier, and SetEFDC_Type is called once the flags change.
                model.IsEFDC_EVRALIX = true;
                model.IsEFDC_TT = false;
                model.IsEFDC_GVC = false;
                model.SetEFDC_Type();

                model.Linkage.Linkage_Minutes = 60;
                // Linkage is set to 60 minutes and NPPPH = TREF / 60 / 60, truncated to an int, so
                // a TREF of 86400 gives 24 and 5000 gives 1.
                model.Linkage.NPPPH = (int)(model.Timing.TREF / model.Linkage.Linkage_Minutes / 60d);
                model.Linkage.ISPPH = 1;
                model.Linkage.IPPHXY = 3;

                // The Dummy settings copy the linkage count and flags. The loop fills the first 7
                // entries of ISSPH, NPSPH and ISPHXY, so each of those arrays must hold at least
                // 7.
                model.Dummy.NPVPH = model.Linkage.NPPPH;
                model.Dummy.ISVPH = 1;
                model.Dummy.IVPHXY = 3;

                for (int s = 0; s < 7; s++)
                {
                    model.Dummy.ISSPH[s] = 1;
                    model.Dummy.NPSPH[s] = model.Linkage.NPPPH;
                    model.Dummy.ISPHXY[s] = 3;
                }
            }

            // Reaching this point returns true even when cards still holds unread entries.
            return true;
        }
    }
}
