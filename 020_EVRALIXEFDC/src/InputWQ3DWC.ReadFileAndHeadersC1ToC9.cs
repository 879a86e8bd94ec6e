/*
 * Reads a water-quality input file made of tagged cards (C01 to C51) into the model, and builds
 * the header text for cards C1 to C9. ReadFromFile strips and upper-cases each line, pulls out a
 * leading card tag with a regular expression, and hands the same StreamReader to that card's
 * ReadCard_ method, which reads the card's data lines so scanning resumes after them. Readers
 * write into model.WQModule, and a local phytoplankton module is rebuilt after C04 and stored back
 * on the model at the end. Every expected card starts in a list and is removed when read, and any
 * left over are logged as a warning. Each CardHeader_ method returns its block through an out
 * string, and its tag lines are the ones ReadFromFile's pattern later recognizes.
 */
using EVRALIX.Common;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using static EVRALIX.EFDC.Constants;

// Local Files
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Summary description for InputWQ3DWC.
    /// </summary>
    public partial class InputWQ3DWC : IDisposable
    {
        #region Read Files

        /// <summary>
        /// Cards are handled in the order they appear in the file, not in numeric order, and one
        /// that appears twice is read twice. ParamsOnly is passed only to the C32, C35, C38 and C41
        /// readers. When the file is missing the method logs and returns before touching the model.
        /// </summary>
        public static void ReadFromFile(Model model, string workPath, string fileName, bool ParamsOnly = false)
        {
            // Readers get this local by ref, and changes made through it to the module object show
            // up through model.WQModule as well.
            WaterQualityModule hydro = model.WQModule;

            // Starts as the model's current phytoplankton module, may be replaced when C04 is read
            // or by the C45 and C46 readers (which take it by ref), and whatever it points to at
            // the end is assigned back to SubModules.Phyto.
            PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
            
            // The diagnostic file name is fixed, whatever fileName was passed in.
            IODiagnostic.Instance.WorkingFile = "wq3dwc.inp";

            string path = Path.Combine(workPath, fileName);
            if (!File.Exists(path))
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: File {0} does not exist!", fileName);
                return;
            }

            // Set only once the file is known to exist, before any card is read, so it stays true
            // even if no card is recognized.
            hydro.IsWQ102 = true;

            Console.WriteLine("Reading " + fileName);

            // Starts with every expected card; each branch below removes its tag after the card is
            // read, so whatever remains after the loop was never dispatched.
            List<InputCard> missingCards = WaterQualityCards();

            string sc;
            string line = "";

            // This one reader is shared with every card reader: after a card's method returns, the
            // next ReadLine here starts just past the lines that card consumed.
            StreamReader sr = new StreamReader(path);
            while (!sr.EndOfStream)
            {
                // Trimming and upper-casing make tag matching case-insensitive; for example "c02
                // iwqlvl" becomes "C02  IWQLVL". Lines read inside card handlers skip this step.
                line = sr.ReadLine().Trim().ToUpper();  // Read the next line
                // One leading '#' is dropped so an annotated line such as "#C05 ..." is still
                // matched; CardHeader_C1 writes a '#' line at the top of the file.
                if (line.StartsWith("#"))
                {
                    line = line.Substring(1);
                }
                // The tag is "C", a digit, then letters or digits, and it must be followed by
                // whitespace. So "C02A KINETIC BYPASS FLAGS" yields "C02A", while a bare "C"
                // comment line, "C  text" and "$$ ..." lines do not match. A tag standing alone on
                // its line (for example "C03") does not match either, because trimming left no
                // whitespace after it.
                Match match = Regex.Match(line, @"^(C[0-9][0-9A-Z]*)\s+");
                // Lines that do not match get an empty tag, fall through every branch below and
                // are skipped.
                sc = match.Success ? match.Value.Trim() : string.Empty;

                // Tags must match exactly, so "C1" or "C52" match nothing here, are ignored
                // without a message, and leave their cards on the missing list.
                if (sc == "C01")
                {
                    // With the block CardHeader_C1 writes, the tag line "C01  MAIN TITLE CARDS" is
                    // followed by "C" and "C01 THREE TITLE CARDS FOLLOW:", which are the two lines
                    // skipped here before the titles.
                    sr.ReadLine(); // Eat header lines
                    sr.ReadLine();

                    for (int k = 0; k < 3; k++)
                    {
                        // Title lines are stored as read, without trimming or upper-casing; at end
                        // of stream ReadLine returns null, which CleanTitle later skips.
                        // hydro.Title needs at least three slots.
                        hydro.Title[k] = sr.ReadLine(); // The title on three lines
                    }

                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C02")
                {
                    // C02 is the one reader that receives the whole model by ref instead of the
                    // water-quality module.
                    ReadCard_C02(ref model, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C02A")
                {
                    ReadCard_C02A(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C03")
                {
                    ReadCard_C03(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C04")
                {
                    ReadCard_C04(ref hydro, sr, sc);
                    
                    // The new module is built after ReadCard_C04 has run, so it is constructed
                    // from the model state as that card left it. C45 and C46 then fill this
                    // instance only if C04 came earlier in the file; if C04 comes later, whatever
                    // they wrote into phyto is replaced here.
                    phyto = new PhytoplanktonModule(model);
                    
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C05")
                {
                    ReadCard_C05(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C06")
                {
                    ReadCard_C06(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C07")
                {
                    // C07 receives the model itself, not by ref, unlike the neighbouring readers.
                    ReadCard_C07(model, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C08")
                {
                    ReadCard_C08(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C09")
                {
                    ReadCard_C09(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C10")
                {
                    ReadCard_C10(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C11")
                {
                    ReadCard_C11(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C12")
                {
                    ReadCard_C12(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C13")
                {
                    ReadCard_C13(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C14")
                {
                    ReadCard_C14(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C15")
                {
                    ReadCard_C15(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C16")
                {
                    ReadCard_C16(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C17")
                {
                    ReadCard_C17(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C18")
                {
                    ReadCard_C18(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C19")
                {
                    ReadCard_C19(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C20")
                {
                    ReadCard_C20(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C21")
                {
                    ReadCard_C21(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C22")
                {
                    ReadCard_C22(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C23")
                {
                    ReadCard_C23(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C24")
                {
                    ReadCard_C24(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C25")
                {
                    ReadCard_C25(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C26")
                {
                    ReadCard_C26(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C27")
                {
                    ReadCard_C27(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C28")
                {
                    ReadCard_C28(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C29")
                {
                    ReadCard_C29(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C30")
                {
                    ReadCard_C30(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C31")
                {
                    ReadCard_C31(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C32")
                {
                    // C32 is the first of the four readers that also get ParamsOnly.
                    ReadCard_C32(ref hydro, sr, sc, ParamsOnly);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C33")
                {
                    ReadCard_C33(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C34")
                {
                    ReadCard_C34(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C35")
                {
                    ReadCard_C35(ref hydro, sr, sc, ParamsOnly);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C36")
                {
                    ReadCard_C36(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C37")
                {
                    ReadCard_C37(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C38")
                {
                    ReadCard_C38(ref hydro, sr, sc, ParamsOnly);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C39")
                {
                    ReadCard_C39(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C40")
                {
                    ReadCard_C40(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C41")
                {
                    ReadCard_C41(ref hydro, sr, sc, ParamsOnly);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C42")
                {
                    ReadCard_C42(ref hydro, sr, sc);

                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C43")
                {
                    ReadCard_C43(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);

                    // The test uses the four boundary counts and IWQPSL as they stand when C43 is
                    // reached, so cards later in the file cannot change the outcome. When the four
                    // counts add up to zero and IWQPSL is not 2, the NWQCSR entries are cleared.
                    if (model.WQModule.NWQOBS + model.WQModule.NWQOBW + model.WQModule.NWQOBE + model.WQModule.NWQOBN < 1
                        && model.WQModule.IWQPSL != 2)     // CSQS files have loads at a location as per EEMS8-2-3
                    {
                        // Bounded by both NWQV and the array length, so for example NWQV = 22 with
                        // an array of 21 clears only 21 entries and never indexes past the end.
                        for (int i = 0; i < model.WQModule.NWQV && i < model.WQModule.NWQCSR.Length; i++)
                        {
                            model.WQModule.NWQCSR[i] = 0;
                        }
                    }
                }
                else if (sc == "C44")
                {
                    ReadCard_C44(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C45")
                {
                    // C45 and C46 receive phyto by ref, so if either assigns a new instance, that
                    // instance is the one stored on the model at the end.
                    ReadCard_C45(ref hydro, ref phyto, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C46")
                {
                    ReadCard_C46(ref hydro, ref phyto, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C47")
                {
                    ReadCard_C47(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C48")
                {
                    ReadCard_C48(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C49")
                {
                    ReadCard_C49(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C50")
                {
                    ReadCard_C50(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
                else if (sc == "C51")
                {
                    ReadCard_C51(ref hydro, sr, sc);
                    InputCard.RemoveCard(missingCards, sc);
                }
            }
            sr.Close();

            // The warning also covers cards whose tag lines were present but not recognized by the
            // pattern above.
            if (missingCards.Count > 0)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Cards " + InputCard.ListCards(missingCards) + " are missing or have not been read!");
            }
            // Runs even if C04 never appeared, in which case the module captured at the start (or
            // one set by C45/C46) is stored back.
            model.WQModule.SubModules.Phyto = phyto;
        }

        /// <summary>
        /// Changes the given list in place to exactly count items, by trimming the tail or
        /// appending new default WQ_OBC objects, and returns the same list. For example, 3 items
        /// with count 5 gains 2 new items, while 5 items with count 2 loses indices 2 to 4. A
        /// negative count makes RemoveRange throw ArgumentOutOfRangeException.
        /// </summary>
        private static List<WQ_OBC> ResizeList(List<WQ_OBC> list, int count)
        {
            if (count < list.Count)
            {
                list.RemoveRange(count, list.Count - count); // Removes item at count to the end of the list
            }
            else
            {
                int ln = list.Count; // Get the old length
                // The old count is kept in ln because list.Count grows as items are added inside
                // the loop.
                for (int i = 0; i < count - ln; i++) // Add the new number of items
                {
                    WQ_OBC st = new WQ_OBC();
                    list.Add(st);
                }
            }
            return list;
        }

        #endregion


        #region Clean Title

        // Get rid of ' and trailing spaces
        public static void CleanTitle(ref string[] title)
        {
            // A null array is left as it is; null entries inside it are skipped below.
            if (title == null)
            {
                return;
            }
            for (int i = 0; i < title.Length; i++)
            {
                if (title[i] != null)
                {
                    // Every apostrophe is removed, not only those at the ends, before the outer
                    // whitespace is trimmed.
                    title[i] = title[i].Replace("'", "").Trim();
                    // Empty or blank comma-separated pieces are dropped and the rest are joined
                    // with ", ", but each piece keeps its own spaces. For example "'A,, B ,'"
                    // becomes "A,, B ," and then splits into "A", "", " B ", "", giving "A,  B ".
                    string[] parts = title[i].Split(',');
                    parts = parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x).ToArray();
                    title[i] = string.Join(", ", parts);

                }
            }
        }
        #endregion

        #region WQ File Cards

        /// <summary>
        /// Generate the C1 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat"></param>
        public static void CardHeader_C1(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // Each CardHeader_ method writes its lines into a StringWriter and hands the whole
            // block back through header; nothing is written to disk here.
            StringWriter sw = new StringWriter();

            // ReadFromFile drops a single leading '#' before tag matching, so this marker line
            // does not disturb reading.
            sw.WriteLine(@"# <-- set first character to '#' to use extended annotation in this file");
            sw.WriteLine(@"C");
            // The generator line carries the model's version id from its JSON input data.
            sw.WriteLine(@"C  GENERATED BY EVRALIX, LLC'S (ANYTOWN, XX) EFDC+ EXPLORER:  " + model.JsonInputData.VersionId.EemsVersion);

            sw.WriteLine(strSeparator);
            // ReadFromFile matches this line as card C01, and the two lines after it are exactly
            // the two it skips before reading the three titles.
            sw.WriteLine(@"C01  MAIN TITLE CARDS");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C01 THREE TITLE CARDS FOLLOW:");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C2 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat"></param>
        public static void CardHeader_C2(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // This line and the column line at the end both start with "C02" and whitespace;
            // ReadFromFile matches the first one, so ReadCard_C02 is entered here.
            sw.WriteLine(@"C02 I/O CONTROL VARIABLE CARD");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C   ONE TITLE CARD FOLLOWS:");
            sw.WriteLine(@"$$ C02 I/O control variables $$");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C  IWQLVL = Kinetic Complexity Level");
            sw.WriteLine(@"C           1 - Wasp5 Level Kinetics (Single Organic Carbon, Phosphorus, and");
            sw.WriteLine(@"C               Nitrogen Classes + Reactive DOC/CBOD Variable)");
            sw.WriteLine(@"C           2 - Intermediate Level Kinetics (Total Refractory and Total Labile");
            sw.WriteLine(@"C               Organic Carbon, Phosphorus, and Nitrogen Classes");
            sw.WriteLine(@"C               + Reactive DOC/CBOD)");
            sw.WriteLine(@"C           3 - In base model the same as Level 2");
            sw.WriteLine(@"C           4 - Extended CE-QUAL-ICM (4 Organic Carbon, Phosphorus, and");
            sw.WriteLine(@"C               Nitrogen Classes + Reactive DOC/CBOD Variable)");
            sw.WriteLine(@"C    NWQV = Number of water quality water column variables");
            sw.WriteLine(@"C    NWQZ = Max. number of spatial zones having varying WQ settling");
            sw.WriteLine(@"C   NWQPS = Max. number of water quality point source locations");
            sw.WriteLine(@"C   NWQTD = Number of data points in the temperature lookup table");
            sw.WriteLine(@"C   NWQTS = Max. number of water quality time-series output locations");
            sw.WriteLine(@"C  NTSWQV = Max. number of water quality time-series output variables");
            sw.WriteLine(@"C    NSMG = Max. Number of sediment diagenesis model groups (Hardwired, Must=3)");
            sw.WriteLine(@"C    NSMZ = Max. number of sediment model spatial variation zones");
            sw.WriteLine(@"C  NTSSMV = Max. number of sediment model time-series output variables");
            sw.WriteLine(@"C   NSMTS = Not used");
            sw.WriteLine(@"C  WQKDPT = Kinetic Update Time Step (seconds).  Used to Allow for Variable Delta T's.");
            sw.WriteLine(@"C  ISRPEM = 1 To Activate Rooted Plant and Epiphyte Algae Sub-Model (RPEM)");
            sw.WriteLine(@"C");

            // The column names are in the same order as the variables described above, ending with
            // ISRPEM.
            sw.WriteLine(@"C02  IWQLVL    NWQV    NWQZ   NWQPS   NWQTD   NWQTS  NTSWQV    NSMG    NSMZ  NTSSMV   NSMTS  WQKDPT   ISRPEM");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C2A card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat"></param>
        public static void CardHeader_C2A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // Matched as card C02A; the lines starting "C " or "C        !" below do not fit the
            // tag pattern, and the numbered column line at the end also starts with "C02A".
            sw.WriteLine(@"C02A KINETIC BYPASS FLAGS");
            sw.WriteLine(@"C      ONLY USED IF IWQLVL=1   (ISTRWQ(NV),NV=1,NWQV)");
            sw.WriteLine(@"C  ISTRWQ = 0 - Skip Kinetics");
            sw.WriteLine(@"C           1 - Compute Kinetics");
            sw.WriteLine(@"C        !  1) CHC - cyanobacteria ");
            sw.WriteLine(@"C        !  2) CHG - diatom algae ");
            sw.WriteLine(@"C        !  3) CHD - green algae ");
            sw.WriteLine(@"C        !  4) ROC - refractory particulate organic carbon ");
            sw.WriteLine(@"C        !  5) LOC - labile particulate organic carbon ");
            sw.WriteLine(@"C        !  6) DOC - dissolved organic carbon ");
            sw.WriteLine(@"C        !  7) ROP - refractory particulate organic phosphorus ");
            sw.WriteLine(@"C        !  8) LOP - labile particulate organic phosphorus ");
            sw.WriteLine(@"C        !  9) DOP - dissolved organic phosphorus ");
            sw.WriteLine(@"C        ! 10) P4D - total phosphate");
            sw.WriteLine(@"C        ! 11) RON - refractory particulate organic nitrogen ");
            sw.WriteLine(@"C        ! 12) LON - labile particulate organic nitrogen");
            sw.WriteLine(@"C        ! 13) DON - dissolved organic nitrogen");
            sw.WriteLine(@"C        ! 14) NHX - ammonia nitrogen");
            sw.WriteLine(@"C        ! 15) NOX - nitrate nitrogen");
            sw.WriteLine(@"C        ! 16) SUU - particulate biogenic silica");
            sw.WriteLine(@"C        ! 17) SAA - dissolved available silica");
            sw.WriteLine(@"C        ! 18) COD - chemical oxygen demand");
            sw.WriteLine(@"C        ! 19) DOX - dissolved oxygen");
            sw.WriteLine(@"C        ! 20) TAM - total active metal");
            sw.WriteLine(@"C        ! 21) FCB - fecal coliform bacteria");
            sw.WriteLine(@"C        !     MAC - macroalgae/periphyton (Not included in ISTRWQ)");
            // The numbered columns run from 3 to 21, one label for each of those variable
            // positions in the list above.
            sw.WriteLine(@"C02A   3  4  5  6  7  8  9 10 11 12 13 14 15 16 17 18 19 20 21");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C3 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat"></param>
        public static void CardHeader_C3(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // The tag stands alone on this line, so ReadFromFile does not match it; the card is
            // recognized at the column line "C03   IWQDT ..." at the end of the block.
            sw.WriteLine(@"C03");
            sw.WriteLine("C  IWQDT   = Not Used");
            sw.WriteLine("C  IWQM    = Not Used");
            sw.WriteLine(@"C  IWQBEN  = benthic flux model switch (0=spec/const; 1=predictive flux, 2=specified)");
            sw.WriteLine(@"C  IWQSI   = switch to activate silica state variables (0=off; 1=activated)");
            sw.WriteLine(@"C  IWQFCB  = switch to activate fecal coliform bacteria (0=off; 1=activated)");
            sw.WriteLine(@"C  IWQSRP  = switch for sediment sorption (1=TAM sorption; 2=sediment sorption)");
            sw.WriteLine(@"C  IWQSTOX = cyanobacteria salinity toxicity switch (0=no toxicity; 1=toxicity)");
            sw.WriteLine(@"C  IWQKA   = reaeration option switch");
            sw.WriteLine(@"C          = 0, constant reaeration (WQKRO), no wind reaeration");
            sw.WriteLine(@"C          = 1, constant reaeration (WQKRO) plus wind reaeration");
            sw.WriteLine(@"C          = 2, use O'Connor-Dobbins (1958) formula");
            sw.WriteLine(@"C          = 3, use Owens & Gibbs (1964) formula");
            sw.WriteLine(@"C          = 4, use Owens & Gibbs Modifed formula (see code)");
            sw.WriteLine(@"C  IWQVLIM = Switch for limiting macroalgae/periphyton growth rate due to water velocity");
            sw.WriteLine(@"C          = 0, No growth rate limit");
            sw.WriteLine(@"C          = 1, Limit macroalgae/periphyton growth, Michaelis-Menton Eq");
            sw.WriteLine(@"C          = 2, Limit macroalgae/periphyton growth, 5-Param Logistic Function");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C03   IWQDT    IWQM  IWQBEN   IWQSI  IWQFCB  IWQSRP IWQSTOX   IWQKA IWQVLIM");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C4 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        /// <param name="fileFormat"></param>
        public static void CardHeader_C4(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // Like C03, the lone "C04" is not matched, and the column line at the end carries the
            // tag ReadFromFile sees.
            sw.WriteLine(@"C04");
            sw.WriteLine(@"C     NWQZ = number of zones for spatially varying WQ parameters");
            sw.WriteLine(@"C    IWQNC = switch to save negative concentrations to WQ3DNC.LOG (0=OFF; 1=ON, 2-ZERO)");
            sw.WriteLine(@"C   IWQRST = switch to save WQ restart data to WQWCRST.OUT (0=OFF; 1=ON)");
            sw.WriteLine(@"C    NDMWQ = number of horizontal spatial domains for decomposition calc. (=1)");
            sw.WriteLine(@"C    LDMWQ = number of horizontal cells in the WQ computational domain (=LC-2)");
            sw.WriteLine(@"C  NDDOAVG = no longer used");
            sw.WriteLine(@"C  NDLTAVG = Light Extinction Analysis/Diagnostics");
            sw.WriteLine(@"C IDNOTRVA = ID number of macroalgae/periphyton water quality variable");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C04    NWQZ   IWQNC  IWQRST   NDMWQ   LDMWQ NDDOAVG NDLTAVG IDNOTRVA");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C5 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public static void CardHeader_C5(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // The lone "C05" is not matched; the tag is recognized on the final column line
            // listing IWQICI through IWQKIN.
            sw.WriteLine(@"C05");
            sw.WriteLine(@"C   IWQICI = initial condition switch");
            sw.WriteLine(@"C            0=spatially constant initial conditions (card C44)");
            sw.WriteLine(@"C            1=read initial condition file ICIFN (see card C51)");
            sw.WriteLine(@"C            2=read initial conditions from restart file WQWCRST.INP");
            sw.WriteLine(@"C   IWQAGR = algae growth kinetics switch");
            sw.WriteLine(@"C            0=use constant kinetics on card C45");
            sw.WriteLine(@"C            1=read spatial/time-varying kinetics from file AGRFN (card C51)");
            sw.WriteLine(@"C   IWQSTL = settling velocity switch");
            sw.WriteLine(@"C            0=use spatially/temporally constant settling velocities (card C46)");
            sw.WriteLine(@"C            1=use spatial/time-varying settling vel. from STLFN (card C51)");
            sw.WriteLine(@"C   IWQSUN = solar radiation switch");
            sw.WriteLine(@"C            0=use constant solar radiation (I0) and FD from card C10");
            sw.WriteLine(@"C            1=use daily average solar rad. and FD from file SUNDAY.INP");
            sw.WriteLine(@"C            2=use hourly solar rad. from ASER.INP file");
            sw.WriteLine(@"C            3=Compute Daily Averages of solar rad. and FD From ASER.INP");
            sw.WriteLine(@"C   IWQPSL = point source load switch");
            sw.WriteLine(@"C            0=use constant point source loads");
            sw.WriteLine(@"C            1=use time-variable point source loads from file WQPSL.INP");
            sw.WriteLine(@"C            2=use time-variable point source CONCENTRATIONS from CSQSR##.INP files");
            sw.WriteLine(@"C   IWQNPL = 0=use time constant atmospheric dry deposition");
            sw.WriteLine(@"C isDIURDO = Not Used");
            sw.WriteLine(@"C            ");
            sw.WriteLine(@"C            ");
            sw.WriteLine(@"C            ");
            sw.WriteLine(@"C            ");
            sw.WriteLine(@"C            ");
            sw.WriteLine(@"C  WQDIUDT = Not Used");
            sw.WriteLine(@"C   IWQKIN = switch for using spatially-varying kinetic rate constants");
            sw.WriteLine(@"C            0=do not use spatially-varying kinetics");
            sw.WriteLine(@"C            1=use spatially-varying kinetics in file KINETICS.INP");
            sw.WriteLine(@"C              Only applies to IWQKA, KRO, KTR, REAC, KDC, KDCALGm, KHRm");
            sw.WriteLine(@"C              DOPTm, KCD, and KHCOD.");
            sw.WriteLine(@"C");
            // This column line is the only line in the block that ReadFromFile recognizes as C05.
            sw.WriteLine(@"C05  IWQICI  IWQAGR  IWQSTL  IWQSUN  IWQPSL  IWQNPL isDIURDO WQDIUDT IWQKIN");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C6 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public static void CardHeader_C6(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // The lone "C06" is not matched; the card is recognized at the column line beginning
            // "C06   IWQTS".
            sw.WriteLine(@"C06");
            sw.WriteLine(@"C    IWQTS = number of time-series locations to output to ASCII file WQWCTS.OUT");
            sw.WriteLine(@"C   TWQTSB = beginning time for recording time-series data (Julian Day)");
            sw.WriteLine(@"C   TWQTSE = ending    time for recording time-series data (Julian Day)");
            sw.WriteLine(@"C   WQTSDT = write interval (hours), also averaging interval for binary files");
            sw.WriteLine(@"C            use 24.0 hours for daily averages (solar day)");
            sw.WriteLine(@"C            use 24.8412 hours to average over the M2 tide period (lunar day)");
            sw.WriteLine(@"C  isWQAVG = switch to save WQ averages to binary file WQWCAVG.BIN");
            sw.WriteLine(@"C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            sw.WriteLine(@"C  isWQMIN = switch to save WQ minimums to binary file WQWCMIN.BIN");
            sw.WriteLine(@"C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            sw.WriteLine(@"C  isWQMAX = switch to save WQ minimums to binary file WQWCMAX.BIN");
            sw.WriteLine(@"C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            sw.WriteLine(@"C   isCOMP = switch to save DO components to file WQDOCOMP.BIN");
            sw.WriteLine(@"C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C06   IWQTS  TWQTSB  TWQTSE  WQTSDT isWQAVG isWQMIN isWQMAX  isCOMP");
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C7 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public static void CardHeader_C7(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // This line and "C07  Two title cards follow:" both match the tag pattern;
            // ReadFromFile dispatches on this first one.
            sw.WriteLine(@"C07  TIME-SERIES WRITE CONTROLS");
            sw.WriteLine(@"C        !  1) CHC - Chlorophyll a (cyanobacteria)  ");
            sw.WriteLine(@"C        !  2) CHG - Chlorophyll a (diatom algae) ");
            sw.WriteLine(@"C        !  3) CHD - Chlorophyll a (green algae) ");
            sw.WriteLine(@"C        !  4) ROC - refractory particulate organic carbon ");
            sw.WriteLine(@"C        !  5) LOC - labile particulate organic carbon ");
            sw.WriteLine(@"C        !  6) DOC - dissolved organic carbon ");
            sw.WriteLine(@"C        !  7) ROP - refractory particulate organic phosphorus ");
            sw.WriteLine(@"C        !  8) LOP - labile particulate organic phosphorus ");
            sw.WriteLine(@"C        !  9) DOP - dissolved organic phosphorus ");
            sw.WriteLine(@"C        ! 10) P4D - total phosphate");
            sw.WriteLine(@"C        ! 11) RON - refractory particulate organic nitrogen");
            sw.WriteLine(@"C        ! 12) LON - labile particulate organic nitrogen");
            sw.WriteLine(@"C        ! 13) DON - dissolved organic nitrogen");
            sw.WriteLine(@"C        ! 14) NHX - ammonia nitrogen");
            sw.WriteLine(@"C        ! 15) NOX - nitrate nitrogen");
            sw.WriteLine(@"C        ! 16) SUU - particulate biogenic silica");
            sw.WriteLine(@"C        ! 17) SAA - dissolved available silica");
            sw.WriteLine(@"C        ! 18) COD - chemical oxygen demand");
            sw.WriteLine(@"C        ! 19) DOX - dissolved oxygen");
            sw.WriteLine(@"C        ! 20) TAM - total active metal");
            sw.WriteLine(@"C        ! 21) FCB - fecal coliform bacteria");
            sw.WriteLine(@"C        ! 22) MAC - macroalgae/periphyton");
            sw.WriteLine(@"C");
            sw.WriteLine("C07  Two title cards follow:");
            
            // Lines starting with '$' never match the tag pattern, so these two column-title lines
            // are left for the C07 reader itself.
            sw.WriteLine(@"$  I    J   CHC  CHG  CHD  ROC  LOC  DOC  ROP  LOP  DOP  P4D  RON  LON  DON");
            sw.WriteLine(@"$           NHX  NOX  SUU  SAA  COD  DOX  TAM  FCB  MAC"); 
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C8 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public static void CardHeader_C8(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // Matched as card C08 by ReadFromFile; the "$$" title line after it does not fit the
            // tag pattern.
            sw.WriteLine(@"C08 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine(@"$$ C08 constant parameters for ALGAE (see Table 3-1) $$");
            sw.WriteLine(@"C");
            sw.WriteLine(@"C    KHNc = nitrogen half-saturation for cyanobacteria (mg/L)");
            sw.WriteLine(@"C    KHNd = nitrogen half-saturation for algae diatoms (mg/L)");
            sw.WriteLine(@"C    KHNg = nitrogen half-saturation for algae greens algae (mg/L)");
            sw.WriteLine(@"C    KHNm = nitrogen half-saturation for macroalgae (mg/L)");
            sw.WriteLine(@"C    KHPc = phosphorus half-saturation for cyanobacteria (mg/L)");
            sw.WriteLine(@"C    KHPd = phosphorus half-saturation for algae diatoms (mg/L)");
            sw.WriteLine(@"C    KHPg = phosphorus half-saturation for algae greens algae (mg/L)");
            sw.WriteLine(@"C    KHPm = phosphorus half-saturation for macroalgae (mg/L)");
            sw.WriteLine(@"C     KHS = silica half-saturation for algae diatoms (mg/L)");
            sw.WriteLine(@"C    STOX = salinity at which microsystis growth is halved for cyanobacteria");
            sw.WriteLine(@"C");
            // The column list depends on NWQV when the header is written: 21 or more gives 14
            // names, adding the four CO2 half-saturation columns, and fewer gives the 10 names
            // described above.
            if (model.WQModule.NWQV >= 21)
            {
                sw.WriteLine(@"C08    KHNc    KHNd    KHNg    KHNm    KHPc    KHPd    KHPg    KHPm     KHS    STOX     WQKHCO2C     KHCO2D     KHCO2G     KHCO2M");
            }
            else
            {
                sw.WriteLine(@"C08    KHNc    KHNd    KHNg    KHNm    KHPc    KHPd    KHPg    KHPm     KHS    STOX");
            }
            header = sw.ToString();
        }

        /// <summary>
        /// Generate the C9 card header data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public static void CardHeader_C9(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            // Matched as card C09 by ReadFromFile, since the tag is followed by text on the same
            // line.
            sw.WriteLine(@"C09 constant parameters for ALGAE (see Table 3-1)");
            sw.WriteLine(@"C   KeTSS = light extinction for Total Suspended Sediments (1/m per g/m^3)");
            sw.WriteLine(@"C   KeCHL = light extinction for total suspended chlorophyll (1/m per g/m^3)");
            sw.WriteLine(@"C     Note: if KeCHL is negative, the Riley (1956) formula is used to");
            sw.WriteLine(@"C           compute the extinction coefficient due to chlorophyll:");
            sw.WriteLine(@"C             KeCHL = 0.054*CHL^0.6667 + 0.0088*CHL");
            sw.WriteLine(@"C             where CHL = total chloryphyll concentration (ug/L)");
            sw.WriteLine(@"C  KeCHLE = chlorophyll exponent for light extinction, Default = 1");
            sw.WriteLine(@"C   KePOC = light extinction due to particular organic matter (using POC) (1/m per g/m^3)");
            sw.WriteLine(@"C   KeDOC = light extinction for dissolved organic carbon (1/m per g/m^3)");

            sw.WriteLine(@"C   CChlc = carbon-to-chlorophyll ratio for cyanobacteria (mg C / ug Chl)");
            sw.WriteLine(@"C   CChld = carbon-to-chlorophyll ratio for algae diatoms (mg C / ug Chl)");
            sw.WriteLine(@"C   CChlg = carbon-to-chlorophyll ratio for algae greens (mg C / ug Chl)");
            sw.WriteLine(@"C   CChlm = carbon-to-chlorophyll ratio for macroalgae (mg C / ug Chl)");

            sw.WriteLine(@"C   DOPTc = optimal depth (m) for cyanobacteria growth");
            sw.WriteLine(@"C   DOPTd = optimal depth (m) for algae diatoms growth");
            sw.WriteLine(@"C   DOPTg = optimal depth (m) for algae greens growth");
            sw.WriteLine(@"C   DOPTm = optimal depth (m) for macroalgae growth");
            sw.WriteLine(@"C");
            // The column line carries 13 names in the same order as the parameters described
            // above, from KeTSS to DOPTm.
            sw.WriteLine(@"C09   KeTSS   KeChl   KeChl   KePOC   KeDOC   CChlc   CChld   CChlg   CChlm   DOPTc   DOPTd   DOPTg   DOPTm");
            header = sw.ToString();
        }
        #endregion

    }
}
