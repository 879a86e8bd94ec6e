/*
 * Reads a water-quality input file made of numbered cards, and builds the fixed comment headers
 * that go before the first eight cards when such a file is written. ReadFromFile scans the file
 * line by line and picks out card codes with a regular expression. It hands the open reader to the
 * matching card reader and ticks that card off a list of expected cards, so any leftovers can be
 * reported. Results go into the model's water-quality and phytoplankton modules; the phytoplankton
 * module is held in a local and stored back on the model only after the whole file has been read.
 * The CardHeader methods each build one header block in memory and return it through an out
 * parameter, while FixedTitle and ResizeList tidy title strings and resize boundary lists.
 */
using EVRALIX.EFDC.Constants;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using static EVRALIX.EFDC.Constants.Enums;
using ProjNet.CoordinateSystems;
using EVRALIX.EFDC;
using System.Text.RegularExpressions;
using System.Text.Json.Serialization;

namespace EVRALIX.EFDC {
    public partial class InputWQ3DWC : IDisposable {

        /// <summary>
        /// Parses the card file at workPath/fileName into model.WQModule and model.PhytoModule. If
        /// the file is missing, it returns before touching the model. Otherwise every line is
        /// checked for a card code, and the reader for that card consumes as many following lines
        /// as it needs. Reading then resumes in this loop. ParamsOnly is passed down only to the
        /// readers of cards C32, C35, C38 and C41.
        /// </summary>
        public static void ReadFromFile(Model model, string workPath, string fileName, IODiagnostic diag, bool ParamsOnly = false) {
            WaterQualityModule WQModule = model.WQModule;
            PhytoplanktonModule PhytoModule = model.PhytoModule;

            // The diagnostic working-file name is set to the fixed name wq3dwc.inp, whatever
            // fileName the caller passed.
            if (diag != null) diag.WorkingFile = "wq3dwc.inp";
            string InputFileName = System.IO.Path.Combine(workPath, fileName);
            StreamReader sr;
            // A missing file causes an early return with no change to the model. A message is
            // printed only when diag is given and asks for existence checks; otherwise the return
            // is silent.
            if (File.Exists(InputFileName) == false) {
                if (diag != null && diag.CheckFileExist) Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }

            // The flag is set before any card is parsed, so it stays true even when the file holds
            // no recognisable card.
            WQModule.IsWQ102 = true;

            Console.WriteLine("Reading " + fileName);

            // These are the cards expected in the file. Each handled case removes its own code
            // after reading, so anything still in the list at the end was never seen. A card that
            // appears twice is read twice; the second removal finds nothing left to remove.
            List<InputCard> cards = WaterQualityCards();

            string card_name;
            string sLine = "";
            sr = new System.IO.StreamReader(InputFileName);
            while (!sr.EndOfStream) {
                // Trimming and upper-casing let card codes be matched in any letter case and with
                // leading blanks. Lines consumed inside the card readers do not pass through here.
                sLine = sr.ReadLine().Trim().ToUpper();
                // A single leading '#' is dropped, so "#C05 ..." is treated the same as "C05 ...".
                // This matches the first line written by CardHeader_C1.
                if (sLine.StartsWith("#")) sLine = sLine.Substring(1);

                // The pattern accepts a C, a digit, then any run of digits or capital letters,
                // followed by whitespace. For example, "C02A   3  4" yields "C02A" and "C03
                // IWQDT" yields "C03". Because the run is greedy, C02A is never confused with C02.
                // A line holding only "C03" does not match, because trailing blanks were trimmed
                // and the pattern needs whitespace after the code. Comment lines such as "C
                // IWQLVL" and title lines starting with "$" do not match either.
                var m = Regex.Match(sLine, @"^(C[0-9][0-9A-Z]*)\s+");
                card_name = m.Success ? m.Value.Trim() : string.Empty;

                // An empty or unlisted code falls through to default, and that line is simply
                // skipped.
                switch (card_name) {
                    case "C01":
                        // Traced against CardHeader_C1, the line "C01  MAIN TITLE CARDS" triggers
                        // this case. The two reads skip "C" and "C01 THREE TITLE CARDS FOLLOW:",
                        // and the next three lines become the titles. Consuming that second C01
                        // line here stops it from triggering the case again. The titles are stored
                        // exactly as read, without trimming or upper-casing.
                        sr.ReadLine();
                        sr.ReadLine();

                        for (int i = 0; i < 3; i++) {
                            WQModule.Title[i] = sr.ReadLine();
                        }
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C02":
                        // Cards C02 and C07 get the whole model rather than just the water-quality
                        // module.
                        ReadCard_C02(ref model, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C02A":
                        ReadCard_C02A(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C03":
                        ReadCard_C03(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C04":
                        ReadCard_C04(ref WQModule, sr, card_name, diag);
                        // After C04 is read, the phytoplankton module is replaced by a fresh
                        // instance built from the model. Data read by C45 or C46 therefore
                        // survives only if those cards come after C04 in the file.
                        PhytoModule = new PhytoplanktonModule(model);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C05":
                        ReadCard_C05(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C06":
                        ReadCard_C06(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C07":
                        ReadCard_C07(model, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C08":
                        ReadCard_C08(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C09":
                        ReadCard_C09(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C10":
                        ReadCard_C10(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C11":
                        ReadCard_C11(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C12":
                        ReadCard_C12(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C13":
                        ReadCard_C13(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C14":
                        ReadCard_C14(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C15":
                        ReadCard_C15(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C16":
                        ReadCard_C16(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C17":
                        ReadCard_C17(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C18":
                        ReadCard_C18(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C19":
                        ReadCard_C19(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C20":
                        ReadCard_C20(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C21":
                        ReadCard_C21(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C22":
                        ReadCard_C22(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C23":
                        ReadCard_C23(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C24":
                        ReadCard_C24(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C25":
                        ReadCard_C25(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C26":
                        ReadCard_C26(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C27":
                        ReadCard_C27(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C28":
                        ReadCard_C28(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C29":
                        ReadCard_C29(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C30":
                        ReadCard_C30(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C31":
                        ReadCard_C31(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C32":
                        // C32 is the first card that receives ParamsOnly; C35, C38 and C41 also
                        // receive it.
                        ReadCard_C32(ref WQModule, sr, card_name, diag, ParamsOnly);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C33":
                        ReadCard_C33(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C34":
                        ReadCard_C34(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C35":
                        ReadCard_C35(ref WQModule, sr, card_name, diag, ParamsOnly);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C36":
                        ReadCard_C36(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C37":
                        ReadCard_C37(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C38":
                        ReadCard_C38(ref WQModule, sr, card_name, diag, ParamsOnly);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C39":
                        ReadCard_C39(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C40":
                        ReadCard_C40(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C41":
                        ReadCard_C41(ref WQModule, sr, card_name, diag, ParamsOnly);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C42":
                        ReadCard_C42(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C43":
                        ReadCard_C43(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        // The reset runs only when the four open-boundary counts sum to less than
                        // one and the point-source switch is not 2. It then zeroes NWQCSR for the
                        // first NWQV variables, capped at the array length. For example, with all
                        // counts 0, IWQPSL = 1, NWQV = 22 and an array of 20 entries, entries 0 to
                        // 19 are set to 0. If any boundary count is positive, or IWQPSL = 2, the
                        // values read from the file are kept.
                        if (model.WQModule.NWQOBS + model.WQModule.NWQOBW + model.WQModule.NWQOBE + model.WQModule.NWQOBN < 1 && model.WQModule.IWQPSL != 2) {
                            for (int i = 0; i < model.WQModule.NWQV && i < model.WQModule.NWQCSR.Length; i++) model.WQModule.NWQCSR[i] = 0; //reset csr to forcing flags as a group
                        }


                        break;

                    case "C44":
                        ReadCard_C44(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C45":
                        // C45 and C46 take the local phytoplankton module by ref, so whatever
                        // instance they leave there is the one stored on the model at the end.
                        ReadCard_C45(ref WQModule, ref PhytoModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C46":
                        ReadCard_C46(ref WQModule, ref PhytoModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C47":
                        ReadCard_C47(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C48":
                        ReadCard_C48(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C49":
                        ReadCard_C49(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C50":
                        ReadCard_C50(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    case "C51":
                        ReadCard_C51(ref WQModule, sr, card_name, diag);
                        InputCard.RemoveCard(cards, card_name);
                        break;

                    default:
                        break;
                }
            } //input file *.inp end of file while
            // The reader is closed only after the loop reaches end of stream.
            sr.Close();

            // Missing cards produce a console warning only; the values already read are kept and
            // the method carries on.
            if (cards.Count > 0) {
                Console.WriteLine("Warning: Cards " + InputCard.ListCards(cards) + " are missing or have not been read!");
            }
            // The local module is written back even when C04 was absent. In that case it is the
            // original instance, unless C45 or C46 replaced it.
            model.PhytoModule = PhytoModule;
        }

        /// <summary>
        /// Shrinks or grows the given list in place to exactly count entries and returns the same
        /// list object. Shrinking removes entries from the end; growing appends new default
        /// WQ_Boundary items. For example, 5 entries with count 3 drops the last 2, and 5 with
        /// count 7 adds 2. A negative count makes RemoveRange throw ArgumentOutOfRangeException.
        /// </summary>
        static List<WQ_Boundary> ResizeList(List<WQ_Boundary> list, int count) {
            if (count < list.Count) {
                list.RemoveRange(count, list.Count - count);
            }
            else {
                int c = list.Count;
                // The original size is kept in c because list.Count grows while items are added.
                // Using it keeps the number of additions fixed at count minus the starting size.
                for (int i = 0; i < count - c; i++) {
                    WQ_Boundary item = new WQ_Boundary();
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Tidies each non-null title in place: it strips single quotes, trims, drops blank
        /// comma-separated pieces and rejoins the rest with ", ". A null array or null entries are
        /// left alone.
        /// </summary>
        public static void FixedTitle(ref string[] title) {
            if (title == null) return;

            for (int i = 0; i < title.Length; i++) {
                if (title[i] != null) {
                    title[i] = title[i].Replace("'", "").Trim();
                    var t = title[i].Split(',');
                    // The pieces themselves are not trimmed. For example, "'A,,B ,'" becomes "A,,B
                    // ," after quote removal and trimming, splits into "A", "", "B " and "", keeps
                    // "A" and "B ", and ends as "A, B ".
                    t = t.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x).ToArray();
                    title[i] = string.Join(", ", t);
                }
            }
        }

        //*******************************************************************************************************
        //New Writing Routines
        //*******************************************************************************************************

        public static void CardHeader_C1(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            // Builds the opening block of the file: an annotation hint, a generator line with the
            // model's version, the separator, and the two C01 lines that ReadFromFile's C01 case
            // expects.
            System.IO.StringWriter writer = new System.IO.StringWriter();

            // ReadFromFile strips a leading '#' before matching codes, so setting that character
            // does not hide card lines.
            writer.WriteLine("# <-- set first character to '#' to use extended annotation in this file");
            writer.WriteLine("C");
            writer.WriteLine("C  GENERATED BY EVRALIX, LLC'S (EXAMPLETOWN, XX) EFDC+ EXPLORER:  " + model.EEVersion);
            writer.WriteLine(strSeparator);
            // Both this line and the C01 line two lines below match the card pattern. Only this
            // first one starts the C01 case, which then skips the "C" line and the second C01
            // line.
            writer.WriteLine("C01  MAIN TITLE CARDS");
            writer.WriteLine("C");
            writer.WriteLine("C01 THREE TITLE CARDS FOLLOW:");

            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C02 header block: the separator, a title line, explanatory comment lines, and
        /// finally the column-name line for the I/O control variables.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C02 I/O CONTROL VARIABLE CARD");
            writer.WriteLine("C");
            writer.WriteLine("C   ONE TITLE CARD FOLLOWS:");
            writer.WriteLine("$$ C02 I/O control variables $$");
            writer.WriteLine("C");
            writer.WriteLine("C  IWQLVL = Kinetic Complexity Level");
            writer.WriteLine("C           1 - Wasp5 Level Kinetics (Single Organic Carbon, Phosphorus, and");
            writer.WriteLine("C               Nitrogen Classes + Reactive DOC/CBOD Variable)");
            writer.WriteLine("C           2 - Intermediate Level Kinetics (Total Refractory and Total Labile");
            writer.WriteLine("C               Organic Carbon, Phosphorus, and Nitrogen Classes");
            writer.WriteLine("C               + Reactive DOC/CBOD)");
            writer.WriteLine("C           3 - In base model the same as Level 2");
            writer.WriteLine("C           4 - Extended CE-QUAL-ICM (4 Organic Carbon, Phosphorus, and");
            writer.WriteLine("C               Nitrogen Classes + Reactive DOC/CBOD Variable)");
            writer.WriteLine("C    NWQV = Number of water quality water column variables");
            writer.WriteLine("C    NWQZ = Max. number of spatial zones having varying WQ settling");
            writer.WriteLine("C   NWQPS = Max. number of water quality point source locations");
            writer.WriteLine("C   NWQTD = Number of data points in the temperature lookup table");
            writer.WriteLine("C   NWQTS = Max. number of water quality time-series output locations");
            writer.WriteLine("C  NTSWQV = Max. number of water quality time-series output variables");
            writer.WriteLine("C    NSMG = Max. Number of sediment diagenesis model groups (Hardwired, Must=3)");
            writer.WriteLine("C    NSMZ = Max. number of sediment model spatial variation zones");
            writer.WriteLine("C  NTSSMV = Max. number of sediment model time-series output variables");
            writer.WriteLine("C   NSMTS = Not used");
            writer.WriteLine("C  WQKDPT = Kinetic Update Time Step (seconds).  Used to Allow for Variable Delta T's.");
            // For non-GVC models, ISRPEM is described and added as a thirteenth column. In the GVC
            // form, the column line stops at WQKDPT.
            if (!model.IsEFDC_GVC) {
                writer.WriteLine("C  ISRPEM = 1 To Activate Rooted Plant and Epiphyte Algae Sub-Model (RPEM)");
                writer.WriteLine("C");
                writer.WriteLine("C02  IWQLVL    NWQV    NWQZ   NWQPS   NWQTD   NWQTS  NTSWQV    NSMG    NSMZ  NTSSMV   NSMTS  WQKDPT   ISRPEM");
            }
            else {
                writer.WriteLine("C");
                writer.WriteLine("C02  IWQLVL    NWQV    NWQZ    NWQPS  NWQTD   NWQTS  NTSWQV   NSMG     NSMZ  NTSSMV   NSMTS  WQKDPT");

            }
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C02A kinetic-bypass header. Its text is fixed and does not depend on the
        /// model.
        /// </summary>
        public static void CardHeader_C2A(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C02A KINETIC BYPASS FLAGS");
            writer.WriteLine("C      ONLY USED IF IWQLVL=1   (ISTRWQ(NV),NV=1,NWQV)");
            writer.WriteLine("C  ISTRWQ = 0 - Skip Kinetics");
            writer.WriteLine("C           1 - Compute Kinetics");
            writer.WriteLine("C        !  1) CHC - cyanobacteria ");
            writer.WriteLine("C        !  2) CHG - diatom algae ");
            writer.WriteLine("C        !  3) CHD - green algae ");
            writer.WriteLine("C        !  4) ROC - refractory particulate organic carbon ");
            writer.WriteLine("C        !  5) LOC - labile particulate organic carbon ");
            writer.WriteLine("C        !  6) DOC - dissolved organic carbon ");
            writer.WriteLine("C        !  7) ROP - refractory particulate organic phosphorus ");
            writer.WriteLine("C        !  8) LOP - labile particulate organic phosphorus ");
            writer.WriteLine("C        !  9) DOP - dissolved organic phosphorus ");
            writer.WriteLine("C        ! 10) P4D - total phosphate");
            writer.WriteLine("C        ! 11) RON - refractory particulate organic nitrogen ");
            writer.WriteLine("C        ! 12) LON - labile particulate organic nitrogen");
            writer.WriteLine("C        ! 13) DON - dissolved organic nitrogen");
            writer.WriteLine("C        ! 14) NHX - ammonia nitrogen");
            writer.WriteLine("C        ! 15) NOX - nitrate nitrogen");
            writer.WriteLine("C        ! 16) SUU - particulate biogenic silica");
            writer.WriteLine("C        ! 17) SAA - dissolved available silica");
            writer.WriteLine("C        ! 18) COD - chemical oxygen demand");
            writer.WriteLine("C        ! 19) DOX - dissolved oxygen");
            writer.WriteLine("C        ! 20) TAM - total active metal");
            writer.WriteLine("C        ! 21) FCB - fecal coliform bacteria");
            writer.WriteLine("C        !     MAC - macroalgae/periphyton (Not included in ISTRWQ)");
            writer.WriteLine("C02A   3  4  5  6  7  8  9 10 11 12 13 14 15 16 17 18 19 20 21");

            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C03 header. The bare "C03" line does not match ReadFromFile's card pattern,
        /// because nothing follows the code. The column-name line "C03   IWQDT ..." is the one that
        /// does.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C03");
            writer.WriteLine("C  IWQDT   = Not Used");
            writer.WriteLine("C  IWQM    = Not Used");
            writer.WriteLine("C  IWQBEN  = benthic flux model switch (0=spec/const; 1=predictive flux, 2=specified)");
            writer.WriteLine("C  IWQSI   = switch to activate silica state variables (0=off; 1=activated)");
            writer.WriteLine("C  IWQFCB  = switch to activate fecal coliform bacteria (0=off; 1=activated)");
            writer.WriteLine("C  IWQSRP  = switch for sediment sorption (1=TAM sorption; 2=sediment sorption)");
            writer.WriteLine("C  IWQSTOX = cyanobacteria salinity toxicity switch (0=no toxicity; 1=toxicity)");
            writer.WriteLine("C  IWQKA   = reaeration option switch");
            writer.WriteLine("C          = 0, constant reaeration (WQKRO), no wind reaeration");
            writer.WriteLine("C          = 1, constant reaeration (WQKRO) plus wind reaeration");
            writer.WriteLine("C          = 2, use O'Connor-Dobbins (1958) formula");
            writer.WriteLine("C          = 3, use Owens & Gibbs (1964) formula");
            writer.WriteLine("C          = 4, use Owens & Gibbs Modifed formula (see code)");
            writer.WriteLine("C  IWQVLIM = Switch for limiting macroalgae/periphyton growth rate due to water velocity");
            writer.WriteLine("C          = 0, No growth rate limit");
            writer.WriteLine("C          = 1, Limit macroalgae/periphyton growth, Michaelis-Menton Eq");
            writer.WriteLine("C          = 2, Limit macroalgae/periphyton growth, 5-Param Logistic Function");
            writer.WriteLine("C");
            writer.WriteLine("C");
            writer.WriteLine("C03   IWQDT    IWQM  IWQBEN   IWQSI  IWQFCB  IWQSRP IWQSTOX   IWQKA IWQVLIM");
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C04 header. GVC models label the first column IWQZ and others label it NWQZ,
        /// in both the description and the column line, with the rest of the columns the same.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C04");
            if (model.IsEFDC_GVC) {
                writer.WriteLine("C     IWQZ = number of zones for spatially varying WQ parameters");
            }
            else {
                writer.WriteLine("C     NWQZ = number of zones for spatially varying WQ parameters");
            }
            writer.WriteLine("C    IWQNC = switch to save negative concentrations to WQ3DNC.LOG (0=OFF; 1=ON, 2-ZERO)");
            writer.WriteLine("C   IWQRST = switch to save WQ restart data to WQWCRST.OUT (0=OFF; 1=ON)");
            writer.WriteLine("C    NDMWQ = number of horizontal spatial domains for decomposition calc. (=1)");
            writer.WriteLine("C    LDMWQ = number of horizontal cells in the WQ computational domain (=LC-2)");
            writer.WriteLine("C  NDDOAVG = no longer used");
            writer.WriteLine("C  NDLTAVG = Light Extinction Analysis/Diagnostics");
            writer.WriteLine("C IDNOTRVA = ID number of macroalgae/periphyton water quality variable");
            writer.WriteLine("C");
            if (model.IsEFDC_GVC) {
                writer.WriteLine("C04    IWQZ   IWQNC  IWQRST   NDMWQ   LDMWQ NDDOAVG NDLTAVG IDNOTRVA");
            }
            else {
                writer.WriteLine("C04    NWQZ   IWQNC  IWQRST   NDMWQ   LDMWQ NDDOAVG NDLTAVG IDNOTRVA");
            }
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C05 header for the initial-condition, kinetics, settling, solar, loading and
        /// output switches. Its opening "C05" line is bare, so the column-name line is the one
        /// ReadFromFile's pattern matches.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C05");
            writer.WriteLine("C   IWQICI = initial condition switch");
            writer.WriteLine("C            0=spatially constant initial conditions (card C44)");
            writer.WriteLine("C            1=read initial condition file ICIFN (see card C51)");
            writer.WriteLine("C            2=read initial conditions from restart file WQWCRST.INP");
            writer.WriteLine("C   IWQAGR = algae growth kinetics switch");
            writer.WriteLine("C            0=use constant kinetics on card C45");
            writer.WriteLine("C            1=read spatial/time-varying kinetics from file AGRFN (card C51)");
            writer.WriteLine("C   IWQSTL = settling velocity switch");
            writer.WriteLine("C            0=use spatially/temporally constant settling velocities (card C46)");
            writer.WriteLine("C            1=use spatial/time-varying settling vel. from STLFN (card C51)");
            writer.WriteLine("C   IWQSUN = solar radiation switch");
            writer.WriteLine("C            0=use constant solar radiation (I0) and FD from card C10");
            writer.WriteLine("C            1=use daily average solar rad. and FD from file SUNDAY.INP");
            writer.WriteLine("C            2=use hourly solar rad. from ASER.INP file");
            writer.WriteLine("C            3=Compute Daily Averages of solar rad. and FD From ASER.INP");
            writer.WriteLine("C   IWQPSL = point source load switch");
            writer.WriteLine("C            0=use constant point source loads");
            writer.WriteLine("C            1=use time-variable point source loads from file WQPSL.INP");
            writer.WriteLine("C            2=use time-variable point source CONCENTRATIONS from CSQSR##.INP files");
            writer.WriteLine("C   IWQNPL = 0=use time constant atmospheric dry deposition");
            // GVC models get a full description of the diurnal D.O. switch and interval. The else
            // branch writes the same number of lines, with blank placeholders, so the header has
            // the same length in both cases.
            if (model.IsEFDC_GVC) {
                writer.WriteLine("C isDIURDO = switch for saving diurnal D.O. data");
                writer.WriteLine("C            0=do not save diurnal D.O. data to file");
                writer.WriteLine("C            1=save diurnal D.O. data to binary file WQDIURDO.BIN");
                writer.WriteLine("C              if WQDIURDO.BIN already exists, delete it");
                writer.WriteLine("C            2=save diurnal D.O. data to binary file WQDIURDO.BIN");
                writer.WriteLine("C              if WQDIURDO.BIN already exists, append to it");
                writer.WriteLine("C  WQDIUDT = time interval for writing to diurnal D.O. file (hours)");
            }
            else {
                writer.WriteLine("C isDIURDO = Not Used");
                writer.WriteLine("C            ");
                writer.WriteLine("C            ");
                writer.WriteLine("C            ");
                writer.WriteLine("C            ");
                writer.WriteLine("C            ");
                writer.WriteLine("C  WQDIUDT = Not Used");
            }
            writer.WriteLine("C   IWQKIN = switch for using spatially-varying kinetic rate constants");
            writer.WriteLine("C            0=do not use spatially-varying kinetics");
            writer.WriteLine("C            1=use spatially-varying kinetics in file KINETICS.INP");
            writer.WriteLine("C              Only applies to IWQKA, KRO, KTR, REAC, KDC, KDCALGm, KHRm");
            writer.WriteLine("C              DOPTm, KCD, and KHCOD.");
            writer.WriteLine("C");
            writer.WriteLine("C05  IWQICI  IWQAGR  IWQSTL  IWQSUN  IWQPSL  IWQNPL isDIURDO WQDIUDT IWQKIN");
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C06 header for the time-series output window and the binary save switches. It
        /// ends with the column-name line that ReadFromFile's pattern matches.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C06");
            writer.WriteLine("C    IWQTS = number of time-series locations to output to ASCII file WQWCTS.OUT");
            writer.WriteLine("C   TWQTSB = beginning time for recording time-series data (Julian Day)");
            writer.WriteLine("C   TWQTSE = ending    time for recording time-series data (Julian Day)");
            writer.WriteLine("C   WQTSDT = write interval (hours), also averaging interval for binary files");
            writer.WriteLine("C            use 24.0 hours for daily averages (solar day)");
            writer.WriteLine("C            use 24.8412 hours to average over the M2 tide period (lunar day)");
            writer.WriteLine("C  isWQAVG = switch to save WQ averages to binary file WQWCAVG.BIN");
            writer.WriteLine("C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            writer.WriteLine("C  isWQMIN = switch to save WQ minimums to binary file WQWCMIN.BIN");
            writer.WriteLine("C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            writer.WriteLine("C  isWQMAX = switch to save WQ minimums to binary file WQWCMAX.BIN");
            writer.WriteLine("C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            writer.WriteLine("C   isCOMP = switch to save DO components to file WQDOCOMP.BIN");
            writer.WriteLine("C            0=OFF; 1=ON, overwrite existing file; 2=ON, append to existing file");
            writer.WriteLine("C");
            writer.WriteLine("C06   IWQTS  TWQTSB  TWQTSE  WQTSDT isWQAVG isWQMIN isWQMAX  isCOMP");
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C07 header: a numbered list of the 22 water-column variables, then two title
        /// lines starting with "$". The card pattern does not treat those title lines as card
        /// codes.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C07  TIME-SERIES WRITE CONTROLS");
            writer.WriteLine("C        !  1) CHC - Chlorophyll a (cyanobacteria)  ");
            writer.WriteLine("C        !  2) CHG - Chlorophyll a (diatom algae) ");
            writer.WriteLine("C        !  3) CHD - Chlorophyll a (green algae) ");
            writer.WriteLine("C        !  4) ROC - refractory particulate organic carbon ");
            writer.WriteLine("C        !  5) LOC - labile particulate organic carbon ");
            writer.WriteLine("C        !  6) DOC - dissolved organic carbon ");
            writer.WriteLine("C        !  7) ROP - refractory particulate organic phosphorus ");
            writer.WriteLine("C        !  8) LOP - labile particulate organic phosphorus ");
            writer.WriteLine("C        !  9) DOP - dissolved organic phosphorus ");
            writer.WriteLine("C        ! 10) P4D - total phosphate");
            writer.WriteLine("C        ! 11) RON - refractory particulate organic nitrogen");
            writer.WriteLine("C        ! 12) LON - labile particulate organic nitrogen");
            writer.WriteLine("C        ! 13) DON - dissolved organic nitrogen");
            writer.WriteLine("C        ! 14) NHX - ammonia nitrogen");
            writer.WriteLine("C        ! 15) NOX - nitrate nitrogen");
            writer.WriteLine("C        ! 16) SUU - particulate biogenic silica");
            writer.WriteLine("C        ! 17) SAA - dissolved available silica");
            writer.WriteLine("C        ! 18) COD - chemical oxygen demand");
            writer.WriteLine("C        ! 19) DOX - dissolved oxygen");
            writer.WriteLine("C        ! 20) TAM - total active metal");
            writer.WriteLine("C        ! 21) FCB - fecal coliform bacteria");
            writer.WriteLine("C        ! 22) MAC - macroalgae/periphyton");
            writer.WriteLine("C");
            writer.WriteLine("C07  Two title cards follow:");
            writer.WriteLine("$  I    J   CHC  CHG  CHD  ROC  LOC  DOC  ROP  LOP  DOP  P4D  RON  LON  DON");
            writer.WriteLine("$           NHX  NOX  SUU  SAA  COD  DOX  TAM  FCB  MAC");
            header = writer.ToString();
        }

        /// <summary>
        /// Builds the C08 header for the algae half-saturation constants and the salinity toxicity
        /// value. The column set depends on the number of water-column variables.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10) {
            StringWriter writer = new System.IO.StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C08 ONE TITLE CARD FOLLOWS:");
            writer.WriteLine("$$ C08 constant parameters for ALGAE (see Table 3-1) $$");
            writer.WriteLine("C");
            writer.WriteLine("C    KHNc = nitrogen half-saturation for cyanobacteria (mg/L)");
            writer.WriteLine("C    KHNd = nitrogen half-saturation for algae diatoms (mg/L)");
            writer.WriteLine("C    KHNg = nitrogen half-saturation for algae greens algae (mg/L)");
            writer.WriteLine("C    KHNm = nitrogen half-saturation for macroalgae (mg/L)");
            writer.WriteLine("C    KHPc = phosphorus half-saturation for cyanobacteria (mg/L)");
            writer.WriteLine("C    KHPd = phosphorus half-saturation for algae diatoms (mg/L)");
            writer.WriteLine("C    KHPg = phosphorus half-saturation for algae greens algae (mg/L)");
            writer.WriteLine("C    KHPm = phosphorus half-saturation for macroalgae (mg/L)");
            writer.WriteLine("C     KHS = silica half-saturation for algae diatoms (mg/L)");
            writer.WriteLine("C    STOX = salinity at which microsystis growth is halved for cyanobacteria");
            writer.WriteLine("C");

            // At 21 or more variables, four CO2 half-saturation columns are added. For example,
            // NWQV = 21 gives 14 column names, while NWQV = 20 gives 10.
            if (model.WQModule.NWQV >= 21) {
                writer.WriteLine("C08    KHNc    KHNd    KHNg    KHNm    KHPc    KHPd    KHPg    KHPm     KHS    STOX     WQKHCO2C     KHCO2D     KHCO2G     KHCO2M");
            }
            else {
                writer.WriteLine("C08    KHNc    KHNd    KHNg    KHNm    KHPc    KHPd    KHPg    KHPm     KHS    STOX");
            }
            header = writer.ToString();
        }
    }
}
