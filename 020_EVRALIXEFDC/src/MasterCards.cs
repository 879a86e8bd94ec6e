/*
 * Builds the commented header text of the master input file, the block that precedes each numbered
 * input card. InputCards decides which cards appear and pairs each card label with its header
 * method, based on the model's EFDC_GVC flag and the input format. Each CardHeader_ method writes
 * asterisk-led description lines to a StringWriter and returns the text through an out parameter;
 * its last line is the card's column label line. TransportHeader, SedimentHeader and ToxicHeader
 * each build a single label line whose columns grow with model counts such as NDYE, NTOX, NSED and
 * NSND.
 */
using System.Collections.Generic;
using System.IO;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC
{
    public partial class MasterCards
    {
        /// <summary>
        /// Returns the card descriptors for one master file, in the sequence they are handed to
        /// AddCard below. Only the EEMS85 format is treated differently; any other InputFormat
        /// value takes the EEMS10 path, because every check compares against EEMS85. Compared with
        /// EEMS10, EEMS85 drops five cards (C14C, C14D, C46E, C46F, C46G). EFDC_GVC models gain
        /// four (C21A, C21B, C21C, C38).
        /// </summary>
        public static List<InputCard> InputCards
            (
                Model model,
                Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10
            )
        {
            // A new list is made on every call, so callers never share or mutate a common card
            // set.
            List<InputCard> cards = new List<InputCard>();

            // Each header method is passed as a method group, not called, so no header text is
            // built here. The model and format only choose which cards are included.
            InputCard.AddCard(cards, "C1", CardHeader_C1);
            InputCard.AddCard(cards, "C1A", CardHeader_C1A);

            InputCard.AddCard(cards, "C2", CardHeader_C2);
            InputCard.AddCard(cards, "C2A", CardHeader_C2A);
            InputCard.AddCard(cards, "C3", CardHeader_C3);

            InputCard.AddCard(cards, "C4", CardHeader_C4);
            InputCard.AddCard(cards, "C5", CardHeader_C5);
            InputCard.AddCard(cards, "C6", CardHeader_C6);
            InputCard.AddCard(cards, "C7", CardHeader_C7);
            InputCard.AddCard(cards, "C8", CardHeader_C8);
            InputCard.AddCard(cards, "C9", CardHeader_C9);
            InputCard.AddCard(cards, "C9A", CardHeader_C9A);
            InputCard.AddCard(cards, "C10", CardHeader_C10);
            InputCard.AddCard(cards, "C11", CardHeader_C11);

            InputCard.AddCard(cards, "C11A", CardHeader_C11A);
            InputCard.AddCard(cards, "C11B", CardHeader_C11B);
            InputCard.AddCard(cards, "C12", CardHeader_C12);
            InputCard.AddCard(cards, "C12A", CardHeader_C12A);
            InputCard.AddCard(cards, "C12B", CardHeader_C12B);
            InputCard.AddCard(cards, "C13", CardHeader_C13);
            InputCard.AddCard(cards, "C14", CardHeader_C14);
            InputCard.AddCard(cards, "C14A", CardHeader_C14A);
            InputCard.AddCard(cards, "C14B", CardHeader_C14B);

            // The extra wind and surface cards are left out of the older EEMS85 layout. The
            // non-GVC C3 header points IWDRAG=4 to C14D, which exists only in this non-EEMS85
            // branch.
            if (fileFormat != Enums.InputFormat.EEMS85)
                {
                InputCard.AddCard(cards, "C14C", CardHeader_C14C);
                InputCard.AddCard(cards, "C14D", CardHeader_C14D);
                }

            InputCard.AddCard(cards, "C15", CardHeader_C15);
            InputCard.AddCard(cards, "C16", CardHeader_C16);
            InputCard.AddCard(cards, "C17", CardHeader_C17);
            InputCard.AddCard(cards, "C18", CardHeader_C18);
            InputCard.AddCard(cards, "C19", CardHeader_C19);
            InputCard.AddCard(cards, "C20", CardHeader_C20);
            InputCard.AddCard(cards, "C21", CardHeader_C21);

            //NOTE EFDC_GVC only
            if (model.IsEFDC_GVC)
                {
                // These three sub-cards sit between C21 and C22 and exist only for EFDC_GVC
                // models, in every format.
                InputCard.AddCard(cards, "C21A", CardHeader_C21A);
                InputCard.AddCard(cards, "C21B", CardHeader_C21B);
                InputCard.AddCard(cards, "C21C", CardHeader_C21C);
                }

            InputCard.AddCard(cards, "C22", CardHeader_C22);
            InputCard.AddCard(cards, "C23", CardHeader_C23);
            InputCard.AddCard(cards, "C24", CardHeader_C24);
            InputCard.AddCard(cards, "C25", CardHeader_C25);
            InputCard.AddCard(cards, "C26", CardHeader_C26);
            InputCard.AddCard(cards, "C27", CardHeader_C27);
            InputCard.AddCard(cards, "C28", CardHeader_C28);
            InputCard.AddCard(cards, "C29", CardHeader_C29);

            InputCard.AddCard(cards, "C30", CardHeader_C30);

            InputCard.AddCard(cards, "C31", CardHeader_C31);

            InputCard.AddCard(cards, "C32", CardHeader_C32);
            InputCard.AddCard(cards, "C32A", CardHeader_C32A);
            InputCard.AddCard(cards, "C32B", CardHeader_C32B);
            InputCard.AddCard(cards, "C33", CardHeader_C33);
            InputCard.AddCard(cards, "C33A", CardHeader_C33A);

            InputCard.AddCard(cards, "C34", CardHeader_C34);
            InputCard.AddCard(cards, "C35", CardHeader_C35);

            InputCard.AddCard(cards, "C36", CardHeader_C36);
            InputCard.AddCard(cards, "C36A", CardHeader_C36A);
            InputCard.AddCard(cards, "C36B", CardHeader_C36B);
            InputCard.AddCard(cards, "C37", CardHeader_C37);
            // C38 is the only single GVC-only card; other models go straight from C37 to C39.
            if (model.IsEFDC_GVC)
                InputCard.AddCard(cards, "C38", CardHeader_C38);

            InputCard.AddCard(cards, "C39", CardHeader_C39);
            InputCard.AddCard(cards, "C40", CardHeader_C40);
            InputCard.AddCard(cards, "C41", CardHeader_C41);
            InputCard.AddCard(cards, "C42", CardHeader_C42);
            InputCard.AddCard(cards, "C42A", CardHeader_C42A);

            InputCard.AddCard(cards, "C43", CardHeader_C43);
            InputCard.AddCard(cards, "C43A", CardHeader_C43A);
            InputCard.AddCard(cards, "C43B", CardHeader_C43B);
            InputCard.AddCard(cards, "C43C", CardHeader_C43C);
            InputCard.AddCard(cards, "C43D", CardHeader_C43D);
            InputCard.AddCard(cards, "C43E", CardHeader_C43E);

            InputCard.AddCard(cards, "C44", CardHeader_C44);
            InputCard.AddCard(cards, "C44A", CardHeader_C44A);
            InputCard.AddCard(cards, "C45", CardHeader_C45);
            InputCard.AddCard(cards, "C45A", CardHeader_C45A);
            InputCard.AddCard(cards, "C45B", CardHeader_C45B);
            InputCard.AddCard(cards, "C45C", CardHeader_C45C);
            InputCard.AddCard(cards, "C45D", CardHeader_C45D);
            InputCard.AddCard(cards, "C45E", CardHeader_C45E);

            InputCard.AddCard(cards, "C46", CardHeader_C46);
            InputCard.AddCard(cards, "C46A", CardHeader_C46A);
            InputCard.AddCard(cards, "C46B", CardHeader_C46B);
            InputCard.AddCard(cards, "C46C", CardHeader_C46C);
            InputCard.AddCard(cards, "C46D", CardHeader_C46D);

            // Like C14C/C14D, these three sub-cards of C46 are omitted only for EEMS85.
            if (fileFormat != Enums.InputFormat.EEMS85)
                {
                InputCard.AddCard(cards, "C46E", CardHeader_C46E);
                InputCard.AddCard(cards, "C46F", CardHeader_C46F);
                InputCard.AddCard(cards, "C46G", CardHeader_C46G);
                }

            InputCard.AddCard(cards, "C47", CardHeader_C47);
            InputCard.AddCard(cards, "C48", CardHeader_C48);
            InputCard.AddCard(cards, "C49", CardHeader_C49);
            InputCard.AddCard(cards, "C50", CardHeader_C50);
            InputCard.AddCard(cards, "C51", CardHeader_C51);
            InputCard.AddCard(cards, "C52", CardHeader_C52);
            InputCard.AddCard(cards, "C53", CardHeader_C53);

            InputCard.AddCard(cards, "C54", CardHeader_C54);
            InputCard.AddCard(cards, "C55", CardHeader_C55);
            InputCard.AddCard(cards, "C56", CardHeader_C56);
            InputCard.AddCard(cards, "C57", CardHeader_C57);
            InputCard.AddCard(cards, "C58", CardHeader_C58);
            InputCard.AddCard(cards, "C59", CardHeader_C59);
            InputCard.AddCard(cards, "C60", CardHeader_C60);
            InputCard.AddCard(cards, "C61", CardHeader_C61);
            InputCard.AddCard(cards, "C62", CardHeader_C62);
            InputCard.AddCard(cards, "C63", CardHeader_C63);
            InputCard.AddCard(cards, "C64", CardHeader_C64);
            InputCard.AddCard(cards, "C65", CardHeader_C65);

            InputCard.AddCard(cards, "C66", CardHeader_C66);
            InputCard.AddCard(cards, "C66A", CardHeader_C66A);
            InputCard.AddCard(cards, "C66B", CardHeader_C66B);

            InputCard.AddCard(cards, "C67", CardHeader_C67);
            InputCard.AddCard(cards, "C68", CardHeader_C68);
            InputCard.AddCard(cards, "C69", CardHeader_C69);
            InputCard.AddCard(cards, "C70", CardHeader_C70);
            InputCard.AddCard(cards, "C71", CardHeader_C71);
            InputCard.AddCard(cards, "C71A", CardHeader_C71A);
            InputCard.AddCard(cards, "C71B", CardHeader_C71B);
            InputCard.AddCard(cards, "C72", CardHeader_C72);
            InputCard.AddCard(cards, "C73", CardHeader_C73);
            InputCard.AddCard(cards, "C74", CardHeader_C74);
            InputCard.AddCard(cards, "C75", CardHeader_C75);
            InputCard.AddCard(cards, "C76", CardHeader_C76);
            InputCard.AddCard(cards, "C77", CardHeader_C77);
            InputCard.AddCard(cards, "C78", CardHeader_C78);
            InputCard.AddCard(cards, "C79", CardHeader_C79);
            InputCard.AddCard(cards, "C80", CardHeader_C80);
            InputCard.AddCard(cards, "C81", CardHeader_C81);
            InputCard.AddCard(cards, "C82", CardHeader_C82);
            InputCard.AddCard(cards, "C83", CardHeader_C83);
            InputCard.AddCard(cards, "C84", CardHeader_C84);
            InputCard.AddCard(cards, "C85", CardHeader_C85);
            InputCard.AddCard(cards, "C86", CardHeader_C86);
            InputCard.AddCard(cards, "C87", CardHeader_C87);
            InputCard.AddCard(cards, "C88", CardHeader_C88);
            InputCard.AddCard(cards, "C89", CardHeader_C89);
            InputCard.AddCard(cards, "C90", CardHeader_C90);
            InputCard.AddCard(cards, "C91", CardHeader_C91);

            InputCard.AddCard(cards, "C91A", CardHeader_C91A);
            InputCard.AddCard(cards, "C91B", CardHeader_C91B);
            InputCard.AddCard(cards, "C91C", CardHeader_C91C);

            // The caller receives the list with conditional cards already filtered; nothing later
            // in this method changes it.
            return cards;
        }

        /// <summary>
        /// Dispatches on format. EEMS85 gets the older compact transport label line, and every
        /// other value gets the EEMS10 layout.
        /// </summary>
        public static string TransportHeader(Model model, string CardNo, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            if (fileFormat == Enums.InputFormat.EEMS85)
                {
                return TransportHeader_EEMS84Format(model, CardNo);
                }

            return TransportHeader_EEMS10Format(model, CardNo);
        }

        /// <summary>
        /// Builds one label line with no trailing newline, since only Write is used. CardNo is
        /// left-aligned in a minimum of three characters, and each column name is right-aligned in
        /// nine and preceded by a space. Longer card numbers are not truncated, so they shift every
        /// later column right.
        /// </summary>
        public static string TransportHeader_EEMS10Format(Model model, string CardNo)
        {
            StringWriter sb = new StringWriter();
            // EFDC_GVC models label the salinity column SALT, while other models use SAL; both fit
            // the nine-character field.
            string salName = model.IsEFDC_GVC ? "SALT" : "SAL";

            sb.Write($"{CardNo,-3} {salName,9} {"TEM",9}");
            // At least one dye column is always written, even when NDYE is zero or negative,
            // because of Math.Max. Example: NDYE=0 gives just DYE1, and NDYE=3 gives DYE1, DYE2
            // and DYE3.
            for (int i = 1; i <= System.Math.Max(1, model.NDYE); i++)
                sb.Write($" {("DYE" + i.ToString()),9}");
            sb.Write($" {"SFL",9}");
            // Toxic columns follow SFL in order TOX1..TOXn. With NTOX=2 the line ends "... SFL
            // TOX1 TOX2" before the suffix.
            if (model.NTOX > 0)
                for (int i = 1; i <= model.NTOX; i++)
                    sb.Write($" {("TOX" + i.ToString()),9}");
            // The EEMS10 line ends with a group ID column and an inline "! ID" marker. The EEMS85
            // variant below omits both.
            sb.Write($"     GRPID ! ID");

            return sb.ToString();
        }

        /// <summary>
        /// Older layout: fixed SAL name regardless of model type, and a single DYE column whatever
        /// NDYE is. It has no GRPID or ID suffix, and it also returns a single line without a
        /// newline.
        /// </summary>
        public static string TransportHeader_EEMS84Format(Model model, string CardNo)
        {
            StringWriter sb = new StringWriter();
            sb.Write($"{CardNo,-3} {"SAL",9} {"TEM",9}");
            sb.Write($" {"DYE",9}");
            sb.Write($" {"SFL",9}");
            if (model.NTOX > 0)
                for (int i = 1; i <= model.NTOX; i++)
                    sb.Write($" {("TOX" + i.ToString()),9}");

            return sb.ToString();
        }

        /// <summary>
        /// Builds one label line for a sediment-related card: the card number in a three-character
        /// field, then one nine-wide column per cohesive class (SED1..) and per noncohesive class
        /// (SND1..). Example: cardNo "C31", NSED=2, NSND=1 gives "C31" followed by "SED1", "SED2"
        /// and "SND1", each right-aligned in nine characters after a space.
        /// </summary>
        public static string SedimentHeader(Model model, string cardNo, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.Write($"{cardNo,-3}");

            // With NSED and NSND both zero, no class columns are written and only the card number
            // and the suffix remain.
            for (int i = 1; i <= model.NSED; i++)
                sb.Write($" {("SED" + i.ToString()),9}");

            for (int i = 1; i <= model.NSND; i++)
                sb.Write($" {("SND" + i.ToString()),9}");

            // The water-quality columns are appended only to card C31, and only when water quality
            // is on and IWQPSL equals 2. Other card numbers never get them, even with identical
            // model settings.
            if (cardNo == "C31" && model.IsWaterQualityOn)
                if (model.WQModule.IWQPSL == 2)
                    {
                    // Writes exactly the first 19 entries of FixedParams, each converted with
                    // ToString and right-aligned in nine characters. The array must therefore hold
                    // at least 19 items when this branch runs.
                    for (int i = 0; i < 19; i++)
                        sb.Write($" {model.WQModule.FixedParams[i].ToString(),9}");

                    // Algae columns are numbered from 1 and zero-padded to two digits by the "0#"
                    // pattern. NALGAE=3 gives BIO01, BIO02 and BIO03, and the 12th is BIO12.
                    for (int i = 0; i < model.NALGAE; i++)
                        sb.Write($" {("BIO" + (i + 1).ToString("0#")),9}");
                    }

            // The trailing comment records the class counts. EEMS85 omits GRPID and the ID marker.
            // EEMS10 with water quality on also reports NWQV: with NSED=2, NSND=1 and NWQV=22 it
            // reads "GRPID ! ID (2 SEDS + 1 SNDS + 22 NWQV)".
            if (fileFormat == Enums.InputFormat.EEMS85)
                sb.Write($"      ({model.NSED} SEDS + {model.NSND} SNDS)");
            else
                if (model.IsWaterQualityOn)
                sb.Write($"      GRPID ! ID ({model.NSED} SEDS + {model.NSND} SNDS + {model.WQModule.NWQV} NWQV)");
            else
                sb.Write($"      GRPID ! ID ({model.NSED} SEDS + {model.NSND} SNDS)");
            return sb.ToString();
        }

        /// <summary>
        /// Builds a label line for a toxic-partition card. After the card number comes the
        /// five-character text "   NT", right-aligned in eight, so it ends as six spaces then NT.
        /// Then come fraction-of-organic-carbon columns: FPOCSED1.. for cohesive classes and
        /// FPOCSND1.. for noncohesive classes. The line ends with an ID marker and the class counts
        /// in every format.
        /// </summary>
        public static string ToxicHeader(Model model, string cardNo, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.Write($"{cardNo,-3} {"   NT",8}");

            for (int i = 1; i <= model.NSED; i++)
                sb.Write($" {("FPOCSED" + i.ToString()),9}");

            for (int i = 1; i <= model.NSND; i++)
                sb.Write($" {("FPOCSND" + i.ToString()),9}");

            // Unlike the other two label builders, this suffix has no GRPID column and is the same
            // for both formats.
            sb.Write($" ! ID ({model.NSED} SEDS + {model.NSND} SNDS)");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the banner that opens the whole master file, then the C1 run title card. Every
        /// line is written with WriteLine, so the returned header ends with a newline, and callers
        /// receive it only through the out parameter.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            // strAsterisks comes from the statically imported Constants and frames the banner
            // above and below the generator lines.
            sb.WriteLine(strAsterisks);
            sb.WriteLine("*                                                                            *");
            sb.WriteLine("*  WELCOME TO THE ENVIRONMENTAL FLUID DYNAMICS COMPUTER CODE SERIES          *");
            sb.WriteLine("*  ORIGINALLY DEVELOPED BY ALEX R. EXAMPLE.                                  *");
            sb.WriteLine("*                                                                            *");
            sb.WriteLine("*  THIS IS THE MASTER INPUT FILE EFDC.INP.                                   *");


            // The version notice differs by model type. The GVC branch ends with an extra blank
            // framed line, so the two banners differ in height by one line.
            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("*        FOR EFDC+ EPA GVC VERSION 1.01 OR LATER, AND                         *");
                sb.WriteLine("*        VERSION ID CAN INFLUENCE INPUT FORMAT                               *");
                sb.WriteLine("*                                                                            *");
                }
            else
                {
                sb.WriteLine("*        FOR EFDC+ VERSION DATED AFTER JANUARY 2019                          *");
                sb.WriteLine("*        EACH EFDC+ VERSION CAN CHANGE INPUT FORMATS                         *");
                sb.WriteLine("*        DO NOT CHANGE FORMAT WITHOUT CHECKING INPUT.F90                     *");
                }
            sb.WriteLine("*                                                                            *");

            // The generator attribution depends on both format and model type. Only EEMS85 with a
            // non-GVC model uses the second wording; EEMS10 always uses the first.
            if (fileFormat == Enums.InputFormat.EEMS85)
                {
                if (model.IsEFDC_GVC)
                    {
                    sb.WriteLine($"*  GENERATED BY EVRALIX'S (ANYTOWN, XX) {model.EEVersion}                       *");
                    }
                else
                    {
                    sb.WriteLine($"*  GENERATED BY EXAMPLE HYDRO-MODELING GROUP'S (ANYTOWN, XX) {model.EEVersion}                       *");
                    }
                }
            else
                {
                sb.WriteLine($"*  GENERATED BY EVRALIX'S (ANYTOWN, XX) {model.EEVersion}                       *");
                }

            // EERelease is formatted with the yyyyMMdd pattern, giving an eight-digit stamp on the
            // release line.
            sb.WriteLine($"*                                     VER {model.EERelease.ToString("yyyyMMdd")}                           *");
            sb.WriteLine(strAsterisks);

            // The project title is appended as is, without padding or length limit, so it is not
            // held to the 80-character box.
            sb.WriteLine("* PROJECT NAME:  " + model.ProjectTitle);
            sb.WriteLine(strAsterisks);

            // The final "C1 TITLE" line is the column label; the run title text belongs after it.
            sb.WriteLine("C1 RUN TITLE");
            sb.WriteLine("*   TEXT DESCRIPTION UP TO 80 CHARACTERS IN LENGTH FOR THIS INPUT FILE AND RUN");
            sb.WriteLine("C1 TITLE");

            header = sb.ToString();
        }

        /// <summary>
        /// Describes grid and time-integration switches. The GVC and non-GVC branches document
        /// different parameter sets and end with label lines that differ in both field order and
        /// count.
        /// </summary>
        public static void CardHeader_C1A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.WriteLine(strSeparator);
            sb.WriteLine("C1A  GRID CONFIGURATION AND TIME INTEGRATION MODE SELECTION");
            sb.WriteLine("*");

            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("*  IGRIDH:        NOT USED");
                sb.WriteLine("*");
                sb.WriteLine("*");
                sb.WriteLine("*  INESTH:        NOT USED");
                sb.WriteLine("*");
                sb.WriteLine("*");
                sb.WriteLine("*  IGRIDV:        0 STANDARD SIGMA VERTICAL GRID OR SINGLE LAYER DEPTH AVERAGE");
                sb.WriteLine("*                 1 GENERAL VERTICAL GRID WITH SIGMA AND RESCALED HEIGHT REGIONS");

                sb.WriteLine("*  IS2TIM:        0 THREE-TIME LEVEL INTEGRATION");
                sb.WriteLine("*                 1 TWO-TIME LEVEL INTEGRATION");
                sb.WriteLine("*  ISHOUSATONIC:  1 ACTIVATE HOUSATONIC RIVER SUPERFUND SEDIMENT-TOXICS OPTIONS");
                sb.WriteLine("* ");
                sb.WriteLine("*");
                sb.WriteLine("*");
                // GVC label order is IGRIDH, MINKV, IGRIDV, IS2TIM, ISHOUSATONIC, starting with
                // IGRIDH, where the other variant starts with IS2TIM.
                sb.WriteLine("C1A  IGRIDH   MINKV  IGRIDV  IS2TIM  ISHOUSATONIC");
                }
            else
                {
                sb.WriteLine("*  IS2TIM:        0 THREE-TIME LEVEL INTEGRATION");
                sb.WriteLine("*                 1 TWO-TIME LEVEL INTEGRATION");
                sb.WriteLine("*");
                sb.WriteLine("*  IGRIDH:        NOT USED");
                sb.WriteLine("*");
                sb.WriteLine("*  IGRIDV:        0 STANDARD SIGMA VERTICAL GRID OR SINGLE LAYER DEPTH AVERAGE");
                sb.WriteLine("*                 1 SIGMA-ZED (SGZ) VERTICAL LAYERING ALLOWING VARYING LAYERS FOR EACH CELL       (EVRALIX)");
                sb.WriteLine("*                 2 SIGMA-ZED (SGZ) VERTICAL GRID USING HORIZONTALLY UNIFORM LAYER THICKNESS      (EVRALIX)");
                sb.WriteLine("*                 3 SIGMA-ZED (SGZ) USER DEFINED LAYER THICKNESSES, STARTING AT THE WATER SURFACE (EVRALIX)");
                sb.WriteLine("*  SGZMin:        MINIMUM NUMBER OF LAYERS FOR SIGMA-ZED");
                sb.WriteLine("*  SGZHPDelta:    TYPICAL RISE OF WATER ABOVE THE INITIAL CONDITIONS WHEN IGRIDV>0 (M)");

                sb.WriteLine("*");
                sb.WriteLine("*  ISWGS84:       0 CARTESIAN/UTM COORDINATES IN METERS");
                sb.WriteLine("*                 1 WGS84 GEOGRAPHIC COORDINATES (LON/LAT) IN DEGREES");
                sb.WriteLine("*                 2 USER DEFINE");
                sb.WriteLine("*                 3 NO PROJECTION");
                sb.WriteLine("*");
                // Non-GVC label order starts with IS2TIM and adds the sigma-zed and
                // coordinate-system fields: six fields in all.
                sb.WriteLine("C1A  IS2TIM  IGRIDH  IGRIDV  SGZMin  SGZHPDelta   ISWGS84");
                }

            header = sb.ToString();
        }

        /// <summary>
        /// Describes restart, logging and diagnostic switches. Both variants keep eleven label
        /// columns, but two slots change meaning between model types.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.WriteLine(strSeparator);
            sb.WriteLine("C2 RESTART, GENERAL CONTROL AND DIAGNOSTIC SWITCHES");
            sb.WriteLine("*");
            sb.WriteLine("*  ISRESTI:  1 FOR READING INITIAL CONDITIONS FROM FILE restart.inp");
            sb.WriteLine("*           -1 AS ABOVE BUT ADJUST FOR CHANGING BOTTOM ELEVATION");
            sb.WriteLine("*           10 FOR READING IC'S FROM restart.inp WRITTEN BEFORE 8 SEPT 92");
            sb.WriteLine("*");
            sb.WriteLine("*  ISRESTO: -1 FOR WRITING RESTART FILE restart.out AT END OF RUN");
            sb.WriteLine("*            N INTEGER.GE.0 FOR WRITING restart*.out EVERY N REF TIME PERIODS");
            sb.WriteLine("*  ISRESTR:  1 FOR WRITING RESIDUAL TRANSPORT FILE RESTRAN.OUT");

            // Fourth column: GVC models show ISPAR as not used, while others describe ISGREGOR and
            // the ICONTINUE run-continuation option.
            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("*  ISPAR:      NOT USED");
                }
            else
                {
                sb.WriteLine("*  ISGREGOR:   0/1 NOT USE/USE DATE STAMPED RESTART FILES");
                sb.WriteLine("*  ICONTINUE:  RUN CONTINUATION OPTION FOR EE LINKAGE FILES WHEN ISRESTI=1");
                sb.WriteLine("*            0 NO RUN CONTINUATION - EFDC+ WRITES EE_*.OUT FILES AS USUAL");
                sb.WriteLine("*            1 ACTIVATE RUN CONTINUATION - EE LINKAGE OUTPUT WILL BE APPENDED TO THE EXISTING FILES");
                }

            sb.WriteLine("*  ISLOG:    1 FOR WRITING LOG FILE EFDC.LOG");
            sb.WriteLine("*  IDUM:       NOT USED");
            sb.WriteLine("*");
            sb.WriteLine("*");
            sb.WriteLine("*  ISDIVEX:  1 FOR WRITING EXTERNAL MODE DIVERGENCE TO SCREEN");
            sb.WriteLine("*  ISNEGH:   1 FOR SEARCHING FOR NEGATIVE DEPTHS AND WRITING TO SCREEN");

            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("*  ISMMC:    1 NOT USED");
                sb.WriteLine("*");
                sb.WriteLine("*  ISBAL:    1 FOR ACTIVATING MASS, MOMENTUM AND ENERGY BALANCES AND");
                sb.WriteLine("*              WRITING RESULTS TO FILE bal.out");
                sb.WriteLine("*  IDUM:       NOT USED");
                }
            else
                {
                sb.WriteLine("*  ISMMC:    <0 FLAG TO GLOBALLY ACTIVATE WRITING EXTRA MODEL RESULTS LOG FILES");
                sb.WriteLine("*");
                sb.WriteLine("*  ISBAL:    MASS, MOMENTUM AND ENERGY BALANCES - DEPRECATED");
                sb.WriteLine("*  IDUM:       NOT USED");
                }

            sb.WriteLine("*  ISHOW:   >0 TO SHOW RUNTIME STATUS ON SCREEN, SEE INSTRUCTIONS FOR FILE SHOW.INP");
            sb.WriteLine("*");

            // The label lines match the branch above. Slot four is ISPAR or ISGREGOR, and slot ten
            // is IDUM or ICONTINUE, so ICONTINUE exists only for non-GVC models.
            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("C2  ISRESTI ISRESTO ISRESTR   ISPAR   ISLOG ISDIVEX  ISNEGH   ISMMC   ISBAL    IDUM   ISHOW");
                }
            else
                {
                sb.WriteLine("C2  ISRESTI ISRESTO ISRESTR ISGREGOR  ISLOG ISDIVEX  ISNEGH   ISMMC   ISBAL ICONTINUE ISHOW");
                }

            header = sb.ToString();
        }

        /// <summary>
        /// InputCards adds this restart-file card for every model and format. Its text still states
        /// that it applies only when ICONTINUE and ISRESTI are both 1, and ICONTINUE appears only
        /// in the non-GVC C2 label.
        /// </summary>
        public static void CardHeader_C2A(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.WriteLine(strSeparator);
            // The label line says RSTFile follows on the next line, so this card spans two data
            // lines, unlike the single-line cards around it.
            sb.WriteLine("C2A OPTIONS FOR RESTART FILE WHEN ICONTINUE = 1 and ISRESTI = 1");
            sb.WriteLine("*");
            sb.WriteLine("*  RSTVER:     RESTART FILE VERSION NUMBER");
            sb.WriteLine("*  RSTFile:    FILENAME FOR RESTART FILE");
            sb.WriteLine("*");
            sb.WriteLine("C2A   RSTVER    RSTFile on Next Line");

            header = sb.ToString();
        }

        /// <summary>
        /// Describes the external-mode solver settings. Both variants share RP, RSQM, ITERM and
        /// IRVEC as the first four columns, then diverge.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter sb = new StringWriter();

            sb.WriteLine(strSeparator);
            sb.WriteLine("C3 EXTERNAL MODE SOLUTION OPTION PARAMETERS AND SWITCHES");
            sb.WriteLine("*");
            sb.WriteLine("*  RP:        OVER RELAXATION PARAMETER");
            sb.WriteLine("*  RSQM:      TARGET SQUARE RESIDUAL OF ITERATIVE SOLUTION SCHEME");
            sb.WriteLine("*  ITERM:     MAXIMUN NUMBER OF ITERATIONS");

            // GVC label has eleven fields (RPADJ, RSQMADJ, NRAMPUP, ITERHPM, IDRYCK, ISDSOLV,
            // FILT3TL after IRVEC). ITERHPM is documented as a drying-iteration count limited to 4
            // or less.
            if (model.IsEFDC_GVC)
                {
                sb.WriteLine("*  IRVEC:   0 STANDARD RED-BLACK SOR SOLUTION");
                sb.WriteLine("*           1 MORE VECTORIZABLE RED-BLACK SOR (FOR RESEARCH PURPOSES)");
                sb.WriteLine("*           2 RED-BLACK ORDERED CONJUGATE GRADIENT SOLUTION");
                sb.WriteLine("*           3 REDUCED SYSTEM R-B CONJUGATE GRADIENT SOLUTION");
                sb.WriteLine("*           9 WETTING/DRYING - CONJUGATE GRADIENT SOLUTION WITH MAXIMUM DIAGNOSTICS");
                sb.WriteLine("*  RPADJ:     RELAXATION PARAMETER FOR AUXILLARY POTENTIAL ADJUSTMENT");
                sb.WriteLine("*             OF THE MEAN MASS TRANSPORT ADVECTION FIELD");
                sb.WriteLine("*             (FOR RESEARCH PURPOSES)");
                sb.WriteLine("*  RSQMADJ:   TARGET SQUARED RESIDUAL ERROR FOR ADJUSTMENT");
                sb.WriteLine("*             (FOR RESEARCH PURPOSES)");
                sb.WriteLine("*  NRAMPUP: ");
                sb.WriteLine("*  ITERHPM:   MAXIMUM ITERATIONS FOR STRONGLY NONLINEAR DRYING AND WETTING");
                sb.WriteLine("*             SCHEME (ISDRY=3 OR 4)  ITERHPM.LE.4");
                sb.WriteLine("*  IDRYCK:    ITERATIONS PER DRYING CHECK (ISDRY.GE.1)  2.LE.IDRYCK.LE.20");
                sb.WriteLine("*  ISDSOLV: 1 TO WRITE DIAGNOSTICS FILES FOR EXTERNAL MODE SOLVER");
                sb.WriteLine("*  FILT3TL:   FILTER COEFFICIENT FOR 3 TIME LEVEL EXPLICIT ( 0.0625 )");
                sb.WriteLine("*");
                sb.WriteLine("C3       RP    RSQM   ITERM   IRVEC   RPADJ RSQMADJ   NRAMPUP ITERHPM  IDRYCK ISDSOLV FILT3TL");

                }
            else
                {
                // Non-GVC label has ten fields: IATMP and IWDRAG take the fifth and sixth slots.
                // ITERHPM becomes a 0/1 reset switch, and the last three fields are marked not
                // used.
                sb.WriteLine("*  IRVEC:   9 CONJUGATE GRADIENT SOLUTION - SCALE BY MINIMUM DIAGONAL (ALWAYS USED)");
                sb.WriteLine("*  IATMP:   0 DO NOT USE ATMOSPHERIC PRESSURE IN THE CALPUV SOLUTION");
                sb.WriteLine("*           1 USE ATMOSPHERIC PRESSURE IN THE CALPUV SOLUTION IF NASER > 1");
                sb.WriteLine("*  IWDRAG:  0 USE ORIGINAL EFDC+ WIND DRAG FORMULATION");
                sb.WriteLine("*           1 USE ORIGINAL EFDC+ WIND DRAG FORMULATION WITH RELATIVE WATER VELOCITY CORRECTION");
                sb.WriteLine("*           2 HERSBACH 2011, EUROPEAN CENTRE FOR MEDIUM-RANGE WEATHER FORECASTS (ECMWF)");
                sb.WriteLine("*           3 USE SIMPLIFIED COARE 3.6 APPROACH AT NEUTRAL ATM AND RELATIVE WATER VELOCITY CORRECTION");
                // Option 4 points to card C14D, which InputCards includes only for non-EEMS85
                // formats.
                sb.WriteLine("*           4 USER DEFINED WIND DRAG COEFFICIENTS SPECIFIED IN C14D");
                sb.WriteLine("*  ITERHPM: 0 RESET SUB/SVB EVERY TIMESTEP WHEN USING WETTING AND DRYING (DEFAULT)");
                sb.WriteLine("*           1 ONLY RESET SUB/SVB SWITCHES WHEN SIGNIFICANT");
                sb.WriteLine("*  IDRYCK:    NOT USED");
                sb.WriteLine("*  ISDSOLV:   NOT USED");
                sb.WriteLine("*  FILT3TL:   NOT USED");
                sb.WriteLine("*");
                sb.WriteLine("C3       RP    RSQM   ITERM   IRVEC   IATMP  IWDRAG ITERHPM  IDRYCK ISDSOLV FILT3TL");

                }

            // As with the other card headers, the text ends with the label line and a newline and
            // is returned only through the out parameter.
            header = sb.ToString();

        }

    }
}
