/*
 * Reads and writes the sediment diagenesis parameters of the water quality model in two forms, a
 * card-based text file and a JSON file, and maps both onto the SedimentDiagenesisModule at
 * wq.SubModules.SD and the per-class algae routing fractions of the phytoplankton module.
 * ReadFromFile scans the text file and, when a line begins with a card tag, hands the open stream
 * to that card's ReadCard_Cnn method. That method skips comment lines, splits the next data line
 * and assigns its fields. WriteToFile walks the list from WaterQualityCards and writes each
 * CardHeader_Cn block followed by that card's values, so the same dispatch can read its output
 * back. On reading, card order matters: C02 sets the zone count that C19 and C20 loop over, and
 * C03 sets the location count that C04 uses.
 */
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FileFormatsHelper = EVRALIX.Common.FileFormats.JSON;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Every member except Dispose is static, and the only field is the separator text, so no state
    /// is kept between calls.
    /// </summary>
    public class InputWQ3DSD : IDisposable
    {
        /// <summary>
        /// Written at the top of every header block. Because it begins with "C", every ReadCard
        /// skip loop passes over it, and its dash in second place keeps it from matching any "Cnn "
        /// tag test in ReadFromFile.
        /// </summary>
        private static string strSeparator = "C----------------------------------------------------------------------------";

        /// <summary>
        /// Builds the ordered card list that WriteToFile walks, pairing each card name with the
        /// CardHeader method that produces its comment block. List order becomes file order, so C02
        /// and C03 are written before C04, C19 and C20, and the reader needs that order to size
        /// those cards' loops.
        /// </summary>
        public static List<InputCard> WaterQualityCards()
        {
            var cards = new List<InputCard> { };

            // WriteToFile compares card.Name against these literal strings ("C01" to "C20") to
            // choose which values to write after each header.
            InputCard.AddCard(cards, "C01", CardHeader_C1);
            InputCard.AddCard(cards, "C02", CardHeader_C2);
            InputCard.AddCard(cards, "C03", CardHeader_C3);
            InputCard.AddCard(cards, "C04", CardHeader_C4);
            InputCard.AddCard(cards, "C05", CardHeader_C5);
            InputCard.AddCard(cards, "C06", CardHeader_C6);
            InputCard.AddCard(cards, "C07", CardHeader_C7);
            InputCard.AddCard(cards, "C08", CardHeader_C8);
            InputCard.AddCard(cards, "C09", CardHeader_C9);
            InputCard.AddCard(cards, "C10", CardHeader_C10);
            InputCard.AddCard(cards, "C11", CardHeader_C11);
            InputCard.AddCard(cards, "C12", CardHeader_C12);
            InputCard.AddCard(cards, "C13", CardHeader_C13);
            InputCard.AddCard(cards, "C14", CardHeader_C14);
            InputCard.AddCard(cards, "C15", CardHeader_C15);
            InputCard.AddCard(cards, "C16", CardHeader_C16);
            InputCard.AddCard(cards, "C17", CardHeader_C17);
            InputCard.AddCard(cards, "C18", CardHeader_C18);
            InputCard.AddCard(cards, "C19", CardHeader_C19);
            InputCard.AddCard(cards, "C20", CardHeader_C20);
            return cards;
        }

        /// <summary>
        /// The body is empty; each ReadCard method that calls it does so only when its error count
        /// is still zero.
        /// </summary>
        public static void AddToCheckin(string CardNo)
        {
        }

        /// <summary>
        /// Reads card C02, the five control switches. The do-while loop discards lines that start
        /// with C, E, !, * or $ and stops at the first other line or at end of stream; in the
        /// second case the last line read is parsed whatever it starts with. The kept line is
        /// trimmed and split on runs of spaces, tabs and commas, so "  3, 0 1  0 0" gives the five
        /// fields "3", "0", "1", "0", "0".
        /// </summary>
        public static void ReadCard_C02(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // Five fields are required. Extra trailing tokens, such as a note after the values,
            // are ignored because only indices 0 to 4 are read.
            if (ub >= 5)
            {
                try
                {
                    // The first field sets both sd.iSMZ and wq.NSMZ. wq.NSMZ is the row count that
                    // C19 and C20 loop over, so this card must come before them in the file.
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.iSMZ = Parse.ParseInt(pstrDelimiters[0], sd.iSMZ, "");
                    wq.NSMZ = Parse.ParseInt(pstrDelimiters[0], wq.NSMZ, "");
                    sd.iICI = Parse.ParseInt(pstrDelimiters[1], sd.iICI, "");
                    sd.iRST = Parse.ParseInt(pstrDelimiters[2], sd.iRST, "");
                    sd.iHyst = Parse.ParseInt(pstrDelimiters[3], sd.iHyst, "");
                    sd.iZB = Parse.ParseInt(pstrDelimiters[4], sd.iZB, "");
                }
                catch
                {
                    // An exception raised while assigning is logged with code 2. Every reader here
                    // uses code 2 for an exception and code 1 for a line with too few fields.
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            // Check-in happens only when neither error path was taken.
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads card C03: the number of output locations, the begin and end days of the time
        /// series, the write interval and the binary output switch. The first and last fields are
        /// parsed as integers and the three times as floats, e.g. "2 0 365 24 0" gives ISMTS 2 and
        /// SMTSDT 24.
        /// </summary>
        public static void ReadCard_C03(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 5)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // ISMTS sets how many rows ReadCard_C04 reads and the size of its arrays, so
                    // C03 must come before C04 in the file.
                    sd.ISMTS = Parse.ParseInt(pstrDelimiters[0], sd.ISMTS, "");
                    sd.TSMTSB = Parse.ParseFltSafe(pstrDelimiters[1], sd.TSMTSB, "");
                    sd.TSMTSE = Parse.ParseFltSafe(pstrDelimiters[2], sd.TSMTSE, "");
                    sd.SMTSDT = Parse.ParseFltSafe(pstrDelimiters[3], sd.SMTSDT, "");
                    sd.ISSDBIN = Parse.ParseInt(pstrDelimiters[4], sd.ISSDBIN, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        public static void ReadCard_C04(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string strLine = "";
            int intError = 0;
            // This method takes sd before the ISMTS test because that test reads the value C03
            // stored.
            SedimentDiagenesisModule sd = wq.SubModules.SD;

            if (sd.ISMTS > 0)
            {
                do
                {
                    strLine = fi.ReadLine();
                } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

                var pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
                int ub = pstrDelimiters.Length;
                // The three arrays are replaced on every call. A row that fails the length check
                // therefore keeps the zeros of a new int array rather than older values.
                sd.ISMTSI = new int[sd.ISMTS];
                sd.ISMTSJ = new int[sd.ISMTS];
                // ICSMTS is indexed [row, variable]. wq.NTSSMV is not set in this file and must
                // already hold the variable count when the card is read.
                sd.ICSMTS = new int[sd.ISMTS, wq.NTSSMV];
                for (int n = 0; n < sd.ISMTS; n++)
                {
                    // A row needs 2 + NTSSMV fields. With NTSSMV = 3, "10 12 1 0 1" gives I = 10,
                    // J = 12 and flags 1, 0, 1, while "10 12 1" is logged with code 1.
                    if (ub >= 2 + wq.NTSSMV)
                    {
                        sd.ISMTSI[n] = Parse.ParseInt(pstrDelimiters[0], sd.ISMTSI[n], "");
                        sd.ISMTSJ[n] = Parse.ParseInt(pstrDelimiters[1], sd.ISMTSJ[n], "");
                        for (int nt = 0; nt < wq.NTSSMV; nt++)
                        {
                            sd.ICSMTS[n, nt] = Parse.ParseInt(pstrDelimiters[nt + 2], sd.ICSMTS[n, nt], "");
                        }
                    }
                    else
                    {
                        intError += 1;
                        InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
                    }
                    //read the next record - if needed
                    if (n < (sd.ISMTS - 1))
                    {
                        // The next read is skipped after the last row, so the stream stops right
                        // after the final record and ReadFromFile resumes with the next card. The
                        // returned count replaces ub for the next row's length check.
                        ub = InputUtilities.ReadDataLine(fi, out pstrDelimiters, out strLine);
                    }
                }
            }

            // A single short row is enough to hold back the check-in call.
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }
        /// <summary>
        /// Reads card C05, which holds the single diffusion coefficient for sediment temperature.
        /// WriteToFile writes it with the "0.000E-0" format, e.g. 1.5E-7 becomes "1.500E-7", which
        /// splits back into one field.
        /// </summary>
        public static void ReadCard_C05(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 1)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // Only the first field is used; any other tokens on the line are ignored.
                    sd.DifT = Parse.ParseFltSafe(pstrDelimiters[0], sd.DifT, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the nine fractions of card C06, which split nitrogen deposited from the
        /// cyanobacteria, diatom and green algae groups into three classes. The header says each
        /// triple should sum to 1.0, but this method stores the values as given.
        /// </summary>
        public static void ReadCard_C06(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub > 7)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // Fields come in triples: indices 0–2 are the cyanobacteria split, 3–5 the
                    // diatom split and 6–8 the green algae split, e.g. "0.65 0.255 0.095 ..." sets
                    // FNBc1 = 0.65, FNBc2 = 0.255 and FNBc3 = 0.095.
                    sd.FNBc1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.FNBc1, "");
                    sd.FNBc2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.FNBc2, "");
                    sd.FNBc3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.FNBc3, "");
                    sd.FNBd1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.FNBd1, "");
                    sd.FNBd2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.FNBd2, "");
                    sd.FNBd3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.FNBd3, "");
                    sd.FNBg1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.FNBg1, "");
                    sd.FNBg2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.FNBg2, "");
                    sd.FNBg3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.FNBg3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads card C07, the phosphorus counterpart of C06, with the same three-triple layout.
        /// Nine fields are required, in cyanobacteria, diatom, green order.
        /// </summary>
        public static void ReadCard_C07(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // At least nine fields are required before any assignment is made, so a short line
            // changes none of the nine values.
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.FPBc1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.FPBc1, "");
                    sd.FPBc2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.FPBc2, "");
                    sd.FPBc3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.FPBc3, "");
                    sd.FPBd1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.FPBd1, "");
                    sd.FPBd2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.FPBd2, "");
                    sd.FPBd3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.FPBd3, "");
                    sd.FPBg1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.FPBg1, "");
                    sd.FPBg2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.FPBg2, "");
                    sd.FPBg3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.FPBg3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads card C08, the carbon counterpart of C06 and C07. The field order is the same:
        /// three triples for cyanobacteria, diatoms and green algae.
        /// </summary>
        public static void ReadCard_C08(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.FCBc1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.FCBc1, "");
                    sd.FCBc2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.FCBc2, "");
                    sd.FCBc3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.FCBc3, "");
                    sd.FCBd1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.FCBd1, "");
                    sd.FCBd2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.FCBd2, "");
                    sd.FCBd3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.FCBd3, "");
                    sd.FCBg1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.FCBg1, "");
                    sd.FCBg2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.FCBg2, "");
                    sd.FCBg3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.FCBg3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the nine decay rates of card C09, ordered PON 1–3, POP 1–3, then POC 1–3. The JSON
        /// form keeps the same values as three-element arrays under layer_2.decay_rate.
        /// </summary>
        public static void ReadCard_C09(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // Index i of each triple here corresponds to index i of the matching triple on
                    // card C10.
                    sd.KPON1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.KPON1, "");
                    sd.KPON2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.KPON2, "");
                    sd.KPON3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.KPON3, "");
                    sd.KPOP1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.KPOP1, "");
                    sd.KPOP2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.KPOP2, "");
                    sd.KPOP3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.KPOP3, "");
                    sd.KPOC1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.KPOC1, "");
                    sd.KPOC2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.KPOC2, "");
                    sd.KPOC3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.KPOC3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the nine temperature adjustment constants of card C10. They pair position by
        /// position with C09: ThKN1 goes with KPON1, ThKP2 with KPOP2, and so on.
        /// </summary>
        public static void ReadCard_C10(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // In the JSON form these are the temperature_adjustment arrays next to each
                    // decay_rate_at_20_degC array.
                    sd.ThKN1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.ThKN1, "");
                    sd.ThKN2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.ThKN2, "");
                    sd.ThKN3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.ThKN3, "");
                    sd.ThKP1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.ThKP1, "");
                    sd.ThKP2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.ThKP2, "");
                    sd.ThKP3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.ThKP3, "");
                    sd.ThKC1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.ThKC1, "");
                    sd.ThKC2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.ThKC2, "");
                    sd.ThKC3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.ThKC3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }
        /// <summary>
        /// Reads card C11, nine values shared by the flux calculations. Unlike C06 to C10 they are
        /// not triples, so each index maps to one named field, in the order of the header's column
        /// line.
        /// </summary>
        public static void ReadCard_C11(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // rM1 and rM2 are filed under layer_1 and layer_2 respectively in the JSON
                    // form, apart from the other seven values.
                    sd.rM1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.rM1, "");
                    sd.rM2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.rM2, "");
                    sd.ThDd = Parse.ParseFltSafe(pstrDelimiters[2], sd.ThDd, "");
                    sd.ThDp = Parse.ParseFltSafe(pstrDelimiters[3], sd.ThDp, "");
                    sd.GPOCr = Parse.ParseFltSafe(pstrDelimiters[4], sd.GPOCr, "");
                    sd.KMDp = Parse.ParseFltSafe(pstrDelimiters[5], sd.KMDp, "");
                    sd.KST = Parse.ParseFltSafe(pstrDelimiters[6], sd.KST, "");
                    sd.DpMIN = Parse.ParseFltSafe(pstrDelimiters[7], sd.DpMIN, "");
                    sd.RBIBT = Parse.ParseFltSafe(pstrDelimiters[8], sd.RBIBT, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the three hysteresis settings of card C12: the critical oxygen level, the
        /// retention time and the critical hypoxia duration.
        /// </summary>
        public static void ReadCard_C12(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // Exactly three values are needed; a line with fewer is logged with code 1 and changes
            // nothing.
            if (ub >= 3)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.O2BSc = Parse.ParseFltSafe(pstrDelimiters[0], sd.O2BSc, "");
                    sd.TDMBS = Parse.ParseFltSafe(pstrDelimiters[1], sd.TDMBS, "");
                    sd.TCMBS = Parse.ParseFltSafe(pstrDelimiters[2], sd.TCMBS, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the eight nitrogen and phosphate flux constants of card C13. These are the two NH4
        /// partition coefficients, two nitrification half-saturation constants, two temperature
        /// constants, the layer-2 PO4 partition coefficient and the critical oxygen for PO4
        /// sorption.
        /// </summary>
        public static void ReadCard_C13(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // Eight fields are required, one fewer than the nine-value cards around it.
            if (ub >= 8)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.P1NH4 = Parse.ParseFltSafe(pstrDelimiters[0], sd.P1NH4, "");
                    sd.P2NH4 = Parse.ParseFltSafe(pstrDelimiters[1], sd.P2NH4, "");
                    sd.KMNH4 = Parse.ParseFltSafe(pstrDelimiters[2], sd.KMNH4, "");
                    sd.KMNH4O2 = Parse.ParseFltSafe(pstrDelimiters[3], sd.KMNH4O2, "");
                    sd.ThNH4 = Parse.ParseFltSafe(pstrDelimiters[4], sd.ThNH4, "");
                    sd.ThNO3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.ThNO3, "");
                    sd.P2PO4 = Parse.ParseFltSafe(pstrDelimiters[6], sd.P2PO4, "");
                    sd.DOcPO4 = Parse.ParseFltSafe(pstrDelimiters[7], sd.DOcPO4, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
        }
        /// <summary>
        /// Reads the nine sulfide and methane constants of card C14. They are the layer 1 and 2 H2S
        /// partition coefficients, two oxidation velocities and their temperature constant, the
        /// oxygen normalising constant, the methane velocity and its temperature constant, and the
        /// critical salinity.
        /// </summary>
        public static void ReadCard_C14(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.P1H2S = Parse.ParseFltSafe(pstrDelimiters[0], sd.P1H2S, "");
                    sd.P2H2S = Parse.ParseFltSafe(pstrDelimiters[1], sd.P2H2S, "");
                    sd.KH2Sd1 = Parse.ParseFltSafe(pstrDelimiters[2], sd.KH2Sd1, "");
                    sd.KH2Sp1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.KH2Sp1, "");
                    sd.ThH2S = Parse.ParseFltSafe(pstrDelimiters[4], sd.ThH2S, "");
                    sd.KMH2S = Parse.ParseFltSafe(pstrDelimiters[5], sd.KMH2S, "");
                    sd.KCH4 = Parse.ParseFltSafe(pstrDelimiters[6], sd.KCH4, "");
                    sd.ThCH4 = Parse.ParseFltSafe(pstrDelimiters[7], sd.ThCH4, "");
                    // cSHSCH is the salinity that the header says separates methane production
                    // from sulfide production; it is stored unchanged.
                    sd.cSHSCH = Parse.ParseFltSafe(pstrDelimiters[8], sd.cSHSCH, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the three stoichiometric coefficients of card C15. Their text order (aO2C, aO2NO3,
        /// aO2NH4) differs from the JSON order, where the keys are H2S_oxidation,
        /// denitritrification and nitrification.
        /// </summary>
        public static void ReadCard_C15(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // Three fields are required; any further tokens are ignored.
            if (ub >= 3)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.aO2C = Parse.ParseFltSafe(pstrDelimiters[0], sd.aO2C, "");
                    sd.aO2NO3 = Parse.ParseFltSafe(pstrDelimiters[1], sd.aO2NO3, "");
                    sd.aO2NH4 = Parse.ParseFltSafe(pstrDelimiters[2], sd.aO2NH4, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }
        /// <summary>
        /// Reads the eight silica constants of card C16. In the JSON form these are split between
        /// layer_1.silica_sorption (DP1Si, DOcSi) and layer_2.particulate_biogenic_silica (the
        /// other six).
        /// </summary>
        public static void ReadCard_C16(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            // Eight fields are required, indices 0 to 7.
            if (ub >= 8)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.KSi = Parse.ParseFltSafe(pstrDelimiters[0], sd.KSi, "");
                    sd.ThSi = Parse.ParseFltSafe(pstrDelimiters[1], sd.ThSi, "");
                    sd.KMPSi = Parse.ParseFltSafe(pstrDelimiters[2], sd.KMPSi, "");
                    sd.SiSat = Parse.ParseFltSafe(pstrDelimiters[3], sd.SiSat, "");
                    sd.P2Si = Parse.ParseFltSafe(pstrDelimiters[4], sd.P2Si, "");
                    sd.DP1Si = Parse.ParseFltSafe(pstrDelimiters[5], sd.DP1Si, "");
                    sd.DOcSi = Parse.ParseFltSafe(pstrDelimiters[6], sd.DOcSi, "");
                    sd.DetFPSi = Parse.ParseFltSafe(pstrDelimiters[7], sd.DetFPSi, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }

            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }
        /// <summary>
        /// Reads the nine initial particulate concentrations of card C17, ordered PON 1–3, POP 1–3,
        /// then POC 1–3.
        /// </summary>
        public static void ReadCard_C17(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    // These feed the PON, POP and POC arrays under
                    // spatially_constant_initial_conditions in the JSON form.
                    sd.CPON1 = Parse.ParseFltSafe(pstrDelimiters[0], sd.CPON1, "");
                    sd.CPON2 = Parse.ParseFltSafe(pstrDelimiters[1], sd.CPON2, "");
                    sd.CPON3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.CPON3, "");
                    sd.CPOP1 = Parse.ParseFltSafe(pstrDelimiters[3], sd.CPOP1, "");
                    sd.CPOP2 = Parse.ParseFltSafe(pstrDelimiters[4], sd.CPOP2, "");
                    sd.CPOP3 = Parse.ParseFltSafe(pstrDelimiters[5], sd.CPOP3, "");
                    sd.CPOC1 = Parse.ParseFltSafe(pstrDelimiters[6], sd.CPOC1, "");
                    sd.CPOC2 = Parse.ParseFltSafe(pstrDelimiters[7], sd.CPOC2, "");
                    sd.CPOC3 = Parse.ParseFltSafe(pstrDelimiters[8], sd.CPOC3, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads the nine initial conditions of card C18: dissolved concentrations, silica,
        /// accumulated benthic stress and sediment temperature.
        /// </summary>
        public static void ReadCard_C18(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            if (ub >= 9)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;
                    sd.C1NH4 = Parse.ParseFltSafe(pstrDelimiters[0], sd.C1NH4, "");
                    sd.C2NH4 = Parse.ParseFltSafe(pstrDelimiters[1], sd.C2NH4, "");
                    sd.C2NO3 = Parse.ParseFltSafe(pstrDelimiters[2], sd.C2NO3, "");
                    sd.C2PO4 = Parse.ParseFltSafe(pstrDelimiters[3], sd.C2PO4, "");
                    sd.C2H2S = Parse.ParseFltSafe(pstrDelimiters[4], sd.C2H2S, "");
                    // In the JSON form CPSi is stored under the key "SUU" and C2Si under "SAA".
                    sd.CPSi = Parse.ParseFltSafe(pstrDelimiters[5], sd.CPSi, "");
                    sd.C2Si = Parse.ParseFltSafe(pstrDelimiters[6], sd.C2Si, "");
                    sd.CBSt = Parse.ParseFltSafe(pstrDelimiters[7], sd.CBSt, "");
                    sd.GT = Parse.ParseFltSafe(pstrDelimiters[8], sd.GT, "");
                }
                catch
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                intError += 1;
                InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
            }
            if (intError == 0)
            {
                InputWQ3DSD.AddToCheckin(CardNo);
            }
        }

        /// <summary>
        /// Reads card C19, one row per sediment zone and wq.NSMZ rows in all, each with a zone
        /// number and nine physical and rate values. Unlike C20, this method does not allocate the
        /// zone arrays. It writes into the arrays already held by sd, so they must have at least
        /// NSMZ elements.
        /// </summary>
        public static void ReadCard_C19(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            SedimentDiagenesisModule sd = wq.SubModules.SD;
            // The first pass resets every existing array to built-in values for each zone, e.g.
            // Hsed 0.1 and SODmult 2. A zone whose row is short, or fails partway, therefore keeps
            // these values for its unset fields instead of values from an earlier read. Null
            // arrays are skipped in this pass.
            for (int nsmz = 0; nsmz < wq.NSMZ; nsmz++)
            {
                if (sd.IZ != null)
                {
                    sd.IZ[nsmz] = 1;
                }
                if (sd.Hsed != null)
                {
                    sd.Hsed[nsmz] = 0.1f;
                }
                if (sd.W2 != null)
                {
                    sd.W2[nsmz] = 0.25f;
                }
                if (sd.Dd != null)
                {
                    sd.Dd[nsmz] = 0.0025f;
                }
                if (sd.Dp != null)
                {
                    sd.Dp[nsmz] = 0.00006f;
                }
                if (sd.KNH4 != null)
                {
                    sd.KNH4[nsmz] = 0.131f;
                }
                if (sd.KNO31 != null)
                {
                    sd.KNO31[nsmz] = 0.1f;
                }
                if (sd.KNO32 != null)
                {
                    sd.KNO32[nsmz] = 0.25f;
                }
                if (sd.DP1PO4 != null)
                {
                    sd.DP1PO4[nsmz] = 20f;
                }
                if (sd.SODmult != null)
                {
                    sd.SODmult[nsmz] = 2f;
                }
            }
            // The second pass reads the rows. The ub > 9 test requires at least ten fields; the
            // first is parsed as an integer into IZ and the rest as floats. For example, "1 0.1
            // 0.25 0.0025 0.00006 0.131 0.1 0.25 20 2" gives zone values equal to the defaults.
            for (int nsmz = 0; nsmz < wq.NSMZ; nsmz++)
            {
                if (ub > 9)
                {
                    try
                    {
                        // The first row is the line found by the skip loop above; later rows come
                        // from ReadDataLinev3.
                        sd.IZ[nsmz] = Parse.ParseInt(pstrDelimiters[0], sd.IZ[nsmz], "");
                        sd.Hsed[nsmz] = Parse.ParseFltSafe(pstrDelimiters[1], sd.Hsed[nsmz], "");
                        sd.W2[nsmz] = Parse.ParseFltSafe(pstrDelimiters[2], sd.W2[nsmz], "");
                        sd.Dd[nsmz] = Parse.ParseFltSafe(pstrDelimiters[3], sd.Dd[nsmz], "");
                        sd.Dp[nsmz] = Parse.ParseFltSafe(pstrDelimiters[4], sd.Dp[nsmz], "");
                        sd.KNH4[nsmz] = Parse.ParseFltSafe(pstrDelimiters[5], sd.KNH4[nsmz], "");
                        sd.KNO31[nsmz] = Parse.ParseFltSafe(pstrDelimiters[6], sd.KNO31[nsmz], "");
                        sd.KNO32[nsmz] = Parse.ParseFltSafe(pstrDelimiters[7], sd.KNO32[nsmz], "");
                        sd.DP1PO4[nsmz] = Parse.ParseFltSafe(pstrDelimiters[8], sd.DP1PO4[nsmz], "");
                        sd.SODmult[nsmz] = Parse.ParseFltSafe(pstrDelimiters[9], sd.SODmult[nsmz], "");
                    }
                    catch
                    {
                        intError += 1;
                        InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                    }
                }
                else
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
                }
                //read the next record - if needed
                if (nsmz < (wq.NSMZ - 1))
                {
                    // The returned count replaces ub for the next row's length check. The read is
                    // skipped after the last zone, so the stream stops right after the final row.
                    ub = InputUtilities.ReadDataLinev3(fi, out pstrDelimiters, out strLine);
                }
            }
        }

        /// <summary>
        /// Reads card C20, one row per zone of routing fractions for refractory matter. Unlike C19,
        /// it first allocates new NSMZ-length arrays, so earlier values are discarded and every
        /// zone starts from built-in splits.
        /// </summary>
        public static void ReadCard_C20(ref WaterQualityModule wq, StreamReader fi, string CardNo)
        {
            string[] pstrDelimiters = new string[0];
            string strLine = "";
            int intError = 0;

            do
            {
                strLine = fi.ReadLine();
            } while (!fi.EndOfStream && (strLine.StartsWith("C") || strLine.StartsWith("E") || strLine.StartsWith("!") || strLine.StartsWith("*") || strLine.StartsWith("$")));

            pstrDelimiters = Regex.Split(strLine.Trim(), @"[\s,]+");
            int ub = pstrDelimiters.Length;
            int NSMZ = wq.NSMZ;
            SedimentDiagenesisModule sd = wq.SubModules.SD;
            // wq.NSMZ is copied to NSMZ once to size the arrays; the loops below read wq.NSMZ
            // directly and see the same value.
            sd.FNRP1 = new float[NSMZ];
            sd.FNRP2 = new float[NSMZ];
            sd.FNRP3 = new float[NSMZ];
            sd.FPRP1 = new float[NSMZ];
            sd.FPRP2 = new float[NSMZ];
            sd.FPRP3 = new float[NSMZ];
            sd.FCRP1 = new float[NSMZ];
            sd.FCRP2 = new float[NSMZ];
            sd.FCRP3 = new float[NSMZ];
            for (int nsmz = 0; nsmz < wq.NSMZ; nsmz++)
            {
                // The defaults sum to 1.0 in each triple: 0.1 + 0.8 + 0.1 for nitrogen and carbon,
                // and 0.1 + 0.7 + 0.2 for phosphorus. A short or failed row keeps them.
                sd.FNRP1[nsmz] = 0.1f;
                sd.FNRP2[nsmz] = 0.8f;
                sd.FNRP3[nsmz] = 0.1f;
                sd.FPRP1[nsmz] = 0.1f;
                sd.FPRP2[nsmz] = 0.7f;
                sd.FPRP3[nsmz] = 0.2f;
                sd.FCRP1[nsmz] = 0.1f;
                sd.FCRP2[nsmz] = 0.8f;
                sd.FCRP3[nsmz] = 0.1f;
            }
            // Here we read the data
            for (int nsmz = 0; nsmz < wq.NSMZ; nsmz++)
            {
                // Field 0 holds the zone number and is not read, so IZ comes only from C19 in the
                // text format. Fields 1 to 9 fill the three triples, so a row needs ten fields,
                // e.g. "1 0.1 0.8 0.1 0.1 0.7 0.2 0.1 0.8 0.1" gives the defaults.
                if (ub > 9)
                {
                    try
                    {
                        sd.FNRP1[nsmz] = Parse.ParseFltSafe(pstrDelimiters[1], sd.FNRP1[nsmz], "");
                        sd.FNRP2[nsmz] = Parse.ParseFltSafe(pstrDelimiters[2], sd.FNRP2[nsmz], "");
                        sd.FNRP3[nsmz] = Parse.ParseFltSafe(pstrDelimiters[3], sd.FNRP3[nsmz], "");
                        sd.FPRP1[nsmz] = Parse.ParseFltSafe(pstrDelimiters[4], sd.FPRP1[nsmz], "");
                        sd.FPRP2[nsmz] = Parse.ParseFltSafe(pstrDelimiters[5], sd.FPRP2[nsmz], "");
                        sd.FPRP3[nsmz] = Parse.ParseFltSafe(pstrDelimiters[6], sd.FPRP3[nsmz], "");
                        sd.FCRP1[nsmz] = Parse.ParseFltSafe(pstrDelimiters[7], sd.FCRP1[nsmz], "");
                        sd.FCRP2[nsmz] = Parse.ParseFltSafe(pstrDelimiters[8], sd.FCRP2[nsmz], "");
                        sd.FCRP3[nsmz] = Parse.ParseFltSafe(pstrDelimiters[9], sd.FCRP3[nsmz], "");
                    }
                    catch
                    {
                        intError += 1;
                        InputMaster.AddToErrorLog(CardNo, 1, 2, "efdc.inp");
                    }
                }
                else
                {
                    intError += 1;
                    InputMaster.AddToErrorLog(CardNo, 1, 1, "efdc.inp");
                }
                //read the next record - if needed
                if (nsmz < (wq.NSMZ - 1))
                {
                    // As in C19, the next row is read only while more zones remain, and its field
                    // count replaces ub.
                    ub = InputUtilities.ReadDataLinev3(fi, out pstrDelimiters, out strLine);
                }
            }
        }

        /// <summary>
        /// Reads a card-format text file into wq. If strWorkPath itself names an existing file,
        /// that file is read and fileName is used only in messages. Otherwise the path is
        /// strWorkPath joined with fileName, and a missing file is logged and the method returns
        /// with nothing changed.
        /// </summary>
        public static void ReadFromFile(WaterQualityModule wq, string strWorkPath, string fileName)
        {
            // The diagnostic working file name is set to this fixed name, whatever fileName is
            // passed.
            IODiagnostic.Instance.WorkingFile = "wq3dsd.inp";
            string strPath = Path.Combine(strWorkPath, fileName);
            if (File.Exists(strWorkPath))
            {
                strPath = strWorkPath;
            }
            else if (!File.Exists(strPath))
            {
                LimitedLogger.Log("Error: File {0} does not exist!", fileName);
                return;
            }

            LimitedLogger.Log("Reading " + fileName);

            string strLine = "";
            try
            {
                // The file is opened read-only but shares read and write access, so it can be read
                // while another program has it open.
                using (var fi = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Every line that no card reader consumes is tested here. Each ReadCard call
                    // leaves the stream just after its data, so the next card's header lines
                    // arrive here. A card is dispatched at the first of its lines that starts with
                    // its tag and a space, e.g. "C02 PROGRAM CONTROL SWITCHES", and the card
                    // reader skips the rest of its header.
                    while (!fi.EndOfStream)
                    {
                        strLine = fi.ReadLine();
                        // A line starting with two dashes causes the next line to be read and
                        // dropped unchecked, so that line can never start a card.
                        if (strLine.StartsWith("--"))
                        {
                            strLine = fi.ReadLine();
                        }
                        else if (strLine.StartsWith("C01 "))
                        {
                            //do nothing
                        }
                        else if (strLine.StartsWith("C02 "))
                        {
                            // Cards are handled in the order the file gives them. C02 must come
                            // before C19 and C20, and C03 before C04, because those readers take
                            // their loop counts from values set by the earlier cards.
                            ReadCard_C02(ref wq, fi, "C02 ");
                        }
                        else if (strLine.StartsWith("C03 "))
                        {
                            ReadCard_C03(ref wq, fi, "C03");
                        }
                        else if (strLine.StartsWith("C04 "))
                        {
                            ReadCard_C04(ref wq, fi, "C04");
                        }
                        else if (strLine.StartsWith("C05 "))
                        {
                            ReadCard_C05(ref wq, fi, "C05");
                        }
                        else if (strLine.StartsWith("C06 "))
                        {
                            ReadCard_C06(ref wq, fi, "C06");
                        }
                        else if (strLine.StartsWith("C07 "))
                        {
                            ReadCard_C07(ref wq, fi, "C07");
                        }
                        else if (strLine.StartsWith("C08 "))
                        {
                            ReadCard_C08(ref wq, fi, "C08");
                        }
                        else if (strLine.StartsWith("C09 "))
                        {
                            ReadCard_C09(ref wq, fi, "C09");
                        }
                        else if (strLine.StartsWith("C10 "))
                        {
                            ReadCard_C10(ref wq, fi, "C10");
                        }
                        else if (strLine.StartsWith("C11 "))
                        {
                            ReadCard_C11(ref wq, fi, "C11");
                        }
                        else if (strLine.StartsWith("C12 "))
                        {
                            ReadCard_C12(ref wq, fi, "C12");
                        }
                        else if (strLine.StartsWith("C13 "))
                        {
                            ReadCard_C13(ref wq, fi, "C13");
                        }
                        else if (strLine.StartsWith("C14 "))
                        {
                            ReadCard_C14(ref wq, fi, "C14");
                        }
                        else if (strLine.StartsWith("C15 "))
                        {
                            ReadCard_C15(ref wq, fi, "C15");
                        }
                        else if (strLine.StartsWith("C16 "))
                        {
                            ReadCard_C16(ref wq, fi, "C16");
                        }
                        else if (strLine.StartsWith("C17 "))
                        {
                            ReadCard_C17(ref wq, fi, "C17");
                        }
                        else if (strLine.StartsWith("C18 "))
                        {
                            ReadCard_C18(ref wq, fi, "C18");
                        }
                        else if (strLine.StartsWith("C19 "))
                        {
                            ReadCard_C19(ref wq, fi, "C19");
                        }
                        else if (strLine.StartsWith("C20 "))
                        {
                            ReadCard_C20(ref wq, fi, "C20");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception during the read, including one passed up by a card reader, ends
                // the whole read. Cards already processed keep the values they assigned.
                CommonLib.ShowReadWriteFileError(fileName, exception, true);
            }
        }

        /// <summary>
        /// Produces the C01 header. Its first line starts with "#", which matches no tag test in
        /// ReadFromFile. "C01  MAIN TITLE CARDS" and "C01 THREE TITLE CARDS FOLLOW:" each dispatch
        /// to the empty C01 branch, and the title lines that WriteToFile adds follow this block.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine("# <-- first character '#' signifies this is an extended annotation file");
            sw.WriteLine(strSeparator);
            sw.WriteLine("C01  MAIN TITLE CARDS");
            sw.WriteLine("C");
            sw.WriteLine("C  TITLE(M), M=1,3");
            sw.WriteLine("C");
            sw.WriteLine("C01 THREE TITLE CARDS FOLLOW:");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C02 header. On reading, "C02 PROGRAM CONTROL SWITCHES" is the line that
        /// starts ReadCard_C02, which then skips every later line here, column line included, since
        /// they all begin with C or $. The ISMICi, ISMRST, ISMHYST and ISMZB columns are stored in
        /// sd.iICI, sd.iRST, sd.iHyst and sd.iZB.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C02 PROGRAM CONTROL SWITCHES");
            sw.WriteLine("C");
            sw.WriteLine("C   ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C02  I/O control variables $");
            sw.WriteLine("C02");
            sw.WriteLine("C    NSMZ = number of zones for spatially varying parameters in sediment");
            sw.WriteLine("C           processes model");
            sw.WriteLine("C  ISMICi = initial conditions switch");
            sw.WriteLine("C           =0, constant ICs specified on Cards 17 and 18 below");
            sw.WriteLine("C           =1, ICs read from file WQSDICI.INP");
            sw.WriteLine("C           =2, ICs read from restart file WQSDRST.INP");
            sw.WriteLine("C  ISMRST = write final spatial distributions to restart file WQSDRST.OUT");
            sw.WriteLine("C           =0, do not write to restart file");
            sw.WriteLine("C           =1, write to restart file");
            sw.WriteLine("C ISMHYST = activate hysteresis in benthic mixing");
            sw.WriteLine("C           =0, not activated");
            sw.WriteLine("C           =1, activated");
            sw.WriteLine("C   ISMZB = activate diagnostic output for FUNCTION ZBRENT to file ZBRENT.LOG");
            sw.WriteLine("C           =0, not activated");
            sw.WriteLine("C           =1, activated");
            sw.WriteLine("C");
            sw.WriteLine("C02     NSMZ     ISMICi     ISMRST    ISMHYST      ISMZB");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C03 header, whose first line "C03  OUTPUT CONTROL VARIABLES" starts
        /// ReadCard_C03. The isSDBIN column is held in sd.ISSDBIN, and ISMTS here sets the number
        /// of rows card C04 carries.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C03  OUTPUT CONTROL VARIABLES");
            sw.WriteLine("C   ISMTS = number of time series output locations; ISMTS should be");
            sw.WriteLine("C           less than or equal to NWQTS on Card C02 in file WQ3DWC.INP.");
            sw.WriteLine("C  TSMTSB = begin writing output time-series data on this day");
            sw.WriteLine("C  TSMTSE = end writing output time-series data on this day");
            sw.WriteLine("C  SMTSDT = write to output time-series file at this interval (hours)");
            sw.WriteLine("C           =24.0 for daily averages (solar day)");
            sw.WriteLine("C           =24.8412 for average over M2 tide (lunar day)");
            sw.WriteLine("C isSDBIN = switch to activate writing benthic flux rates to a binary output");
            sw.WriteLine("C           file WQSDTS.BIN.  All cells in model domain are saved to this file.");
            sw.WriteLine("C           =0, not activated");
            sw.WriteLine("C           =1, activated");
            sw.WriteLine("C           < 0 EE Linkage activated.  ABS(isSDBIN) is EE write interval.");
            sw.WriteLine("C03    ISMTS     TSMTSB     TSMTSE     SMTSDT     isSDBIN");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C04 header. "C04  LOCATIONS OF OUTPUT CELLS" starts ReadCard_C04. When
        /// ISMTS is zero nothing is consumed, so "C04 ONE TITLE CARD FOLLOWS:" starts the reader
        /// again, once more with no effect.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C04  LOCATIONS OF OUTPUT CELLS");
            sw.WriteLine("C  These cells will be written to the ASCII files WQSDTS1.OUT and WQSDTS2.OUT");
            sw.WriteLine("C  ISMTSI = I-cell indes number");
            sw.WriteLine("C  JSMTSJ = J-cell index number");
            sw.WriteLine("C    ");
            sw.WriteLine("C  Followed by a flag (0 or 1) for every NTSSMV variable");
            sw.WriteLine("C    ");
            sw.WriteLine("C");
            sw.WriteLine("C04 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$     ISMTSI     ISMTSJ     (ICSMTS(NW,M),NW=1,NTSSMV) ");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C05 header, whose first line starts ReadCard_C05. The units line gives
        /// m2/sec, unlike the per-day units of several other cards.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C05  DIFFUSION COEFFICIENT");
            sw.WriteLine("C    DifT = diffusion coefficient for sediment temperature (m2/sec)");
            sw.WriteLine("C");
            sw.WriteLine("C05  DifT");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C06 header. "C06  ONE TITLE CARD FOLLOWS:" starts ReadCard_C06, and the
        /// reader skips the "$" title line and the rest as comments.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C06  ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C06 Spatially constant parameters to split depositional fluxes to Gi classes $");
            sw.WriteLine("C06");
            sw.WriteLine("C   FNBc1 = fraction of PON from Cyanobacteria routed to G1 class");
            sw.WriteLine("C   FNBc2 = fraction of PON from Cyanobacteria routed to G2 class");
            sw.WriteLine("C   FNBc3 = fraction of PON from Cyanobacteria routed to G3 class");
            sw.WriteLine("C           Note:  FNBc1 + FNBc2 + FNBc3 = 1.0");
            sw.WriteLine("C   FNBd1 = fraction of PON from diatom algae group routed to G1 class");
            sw.WriteLine("C   FNBd2 = fraction of PON from diatom algae group routed to G2 class");
            sw.WriteLine("C   FNBd3 = fraction of PON from diatom algae group routed to G3 class");
            sw.WriteLine("C           Note:  FNBd1 + FNBd2 + FNBd3 = 1.0");
            sw.WriteLine("C   FNBg1 = fraction of PON from green algae group routed to G1 class");
            sw.WriteLine("C   FNBg2 = fraction of PON from green algae group routed to G2 class");
            sw.WriteLine("C   FNBg3 = fraction of PON from green algae group routed to G3 class");
            sw.WriteLine("C           Note:  FNBg1 + FNBg2 + FNBg3 = 1.0");
            sw.WriteLine("C");
            sw.WriteLine("C06    FNBc1     FNBc2     FNBc3     FNBd1     FNBd2     FNBd3     FNBg1     FNBg2     FNBg3");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C07 header. The bare "C07" line lacks the trailing space the dispatcher
        /// tests for, so the column line "C07    FPBc1 ..." is the one that starts ReadCard_C07.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C07");
            sw.WriteLine("C   FPBc1 = fraction of POP from Cyanobacteria routed to G1 class");
            sw.WriteLine("C   FPBc2 = fraction of POP from Cyanobacteria routed to G2 class");
            sw.WriteLine("C   FPBc3 = fraction of POP from Cyanobacteria routed to G3 class");
            sw.WriteLine("C           Note:  FPBc1 + FPBc2 + FPBc3 = 1.0");
            sw.WriteLine("C   FPBd1 = fraction of POP from diatom algae group routed to G1 class");
            sw.WriteLine("C   FPBd2 = fraction of POP from diatom algae group routed to G2 class");
            sw.WriteLine("C   FPBd3 = fraction of POP from diatom algae group routed to G3 class");
            sw.WriteLine("C           Note:  FPBd1 + FPBd2 + FPBd3 = 1.0");
            sw.WriteLine("C   FPBg1 = fraction of POP from green algae group routed to G1 class");
            sw.WriteLine("C   FPBg2 = fraction of POP from green algae group routed to G2 class");
            sw.WriteLine("C   FPBg3 = fraction of POP from green algae group routed to G3 class");
            sw.WriteLine("C           Note:  FPBd1 + FPBd2 + FPBd3 = 1.0");
            sw.WriteLine("C");
            sw.WriteLine("C07    FPBc1     FPBc2     FPBc3     FPBd1     FPBd2     FPBd3     FPBg1     FPBg2     FPBg3");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C08 header. As with C07, the column line is the one that starts
        /// ReadCard_C08, because the bare "C08" line has no trailing space.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C08");
            sw.WriteLine("C   FCBc1 = fraction of POC from Cyanobacteria routed to G1 class");
            sw.WriteLine("C   FCBc2 = fraction of POC from Cyanobacteria routed to G2 class");
            sw.WriteLine("C   FCBc3 = fraction of POC from Cyanobacteria routed to G3 class");
            sw.WriteLine("C           Note:  FCBc1 + FCBc2 + FCBc3 = 1.0");
            sw.WriteLine("C   FCBd1 = fraction of POC from diatom algae group routed to G1 class");
            sw.WriteLine("C   FCBd2 = fraction of POC from diatom algae group routed to G2 class");
            sw.WriteLine("C   FCBd3 = fraction of POC from diatom algae group routed to G3 class");
            sw.WriteLine("C           Note:  FCBd1 + FCBd2 + FCBd3 = 1.0");
            sw.WriteLine("C   FCBg1 = fraction of POC from green algae group routed to G1 class");
            sw.WriteLine("C   FCBg2 = fraction of POC from green algae group routed to G2 class");
            sw.WriteLine("C   FCBg3 = fraction of POC from green algae group routed to G3 class");
            sw.WriteLine("C           Note:  FCBd1 + FCBd2 + FCBd3 = 1.0");
            sw.WriteLine("C");
            sw.WriteLine("C08    FCBc1     FCBc2     FCBc3     FCBd1     FCBd2     FCBd3     FCBg1     FCBg2     FCBg3");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C09 header. "C09 ONE TITLE CARD FOLLOWS:" starts ReadCard_C09; the later
        /// "C09" lines start with C and are skipped by it.
        /// </summary>
        public static void CardHeader_C9(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C09 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C09 Spatially constant parameters for diagenesis $");
            sw.WriteLine("C09");
            sw.WriteLine("C   KPON1 = Decay rate of PON at 20 degC in Layer 2 for G1 class (1/day)");
            sw.WriteLine("C   KPON2 = Decay rate of PON at 20 degC in Layer 2 for G2 class (1/day)");
            sw.WriteLine("C   KPON3 = Decay rate of PON at 20 degC in Layer 2 for G3 class (1/day)");
            sw.WriteLine("C   KPOP1 = Decay rate of POP at 20 degC in Layer 2 for G1 class (1/day)");
            sw.WriteLine("C   KPOP2 = Decay rate of POP at 20 degC in Layer 2 for G2 class (1/day)");
            sw.WriteLine("C   KPOP3 = Decay rate of POP at 20 degC in Layer 2 for G3 class (1/day)");
            sw.WriteLine("C   KPOC1 = Decay rate of POC at 20 degC in Layer 2 for G1 class (1/day)");
            sw.WriteLine("C   KPOC2 = Decay rate of POC at 20 degC in Layer 2 for G2 class (1/day)");
            sw.WriteLine("C   KPOC3 = Decay rate of POC at 20 degC in Layer 2 for G3 class (1/day)");
            sw.WriteLine("C");
            sw.WriteLine("C09    KPON1     KPON2     KPON3     KPOP1     KPOP2     KPOP3     KPOC1     KPOC2     KPOC3");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C10 header. Its bare "C10" line does not match, so the column line starts
        /// ReadCard_C10, which then reads the value line that follows.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C10");
            sw.WriteLine("C   ThKN1 = Constant for temperature adjustment for KPON1 (unitless)");
            sw.WriteLine("C   ThKN2 = Constant for temperature adjustment for KPON2 (unitless)");
            sw.WriteLine("C   ThKN3 = Constant for temperature adjustment for KPON3 (unitless)");
            sw.WriteLine("C   ThKP1 = Constant for temperature adjustment for KPOP1 (unitless)");
            sw.WriteLine("C   ThKP2 = Constant for temperature adjustment for KPOP2 (unitless)");
            sw.WriteLine("C   ThKP3 = Constant for temperature adjustment for KPOP3 (unitless)");
            sw.WriteLine("C   ThKC1 = Constant for temperature adjustment for KPOC1 (unitless)");
            sw.WriteLine("C   ThKC2 = Constant for temperature adjustment for KPOC2 (unitless)");
            sw.WriteLine("C   ThKC3 = Constant for temperature adjustment for KPOC3 (unitless)");
            sw.WriteLine("C");
            sw.WriteLine("C10    ThKN1     ThKN2     ThKN3     ThKP1     ThKP2     ThKP3     ThKC1     ThKC2     ThKC3");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C11 header, whose "C11 ONE TITLE CARD FOLLOWS:" line starts ReadCard_C11.
        /// The column names follow the order in which the reader assigns fields.
        /// </summary>
        public static void CardHeader_C11(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C11 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C11 Spatially constant parameters common to sediment flux $");
            sw.WriteLine("C11");
            sw.WriteLine("C     rM1 = Solid concentrations in Layer 1 (Kg/L)");
            sw.WriteLine("C     rM2 = Solid concentrations in Layer 2 (Kg/L)");
            sw.WriteLine("C    ThDd = Constant for temperature adjustment for Dd (unitless)");
            sw.WriteLine("C    ThDp = Constant for temperature adjustment for Dp (unitless)");
            sw.WriteLine("C   GPOCr = Reference concentration for GPOC(1) (gC/m^3)");
            sw.WriteLine("C    KMDp = Particle mixing half-saturation constant for oxygen (mg/L)");
            sw.WriteLine("C     KST = First-order decay rate for accumulated benthic stress (1/day)");
            sw.WriteLine("C   DpMIN = Minimum diffusion coefficient for particle mixing (m^2/d)");
            sw.WriteLine("C   RBIBT = Ratio of bio-irrigation to bioturbation (unitless)");
            sw.WriteLine("C");
            sw.WriteLine("C11     rM1      rM2      ThDd     ThDp     GPOCr    KMDp     KST     DpMIN    RBIBT");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C12 header. The bare "C12" line does not match the "C12 " tag, so "C12
        /// O2BSc ..." starts ReadCard_C12. The continuation lines begin with "C " and are skipped.
        /// </summary>
        public static void CardHeader_C12(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C12");
            sw.WriteLine("C   O2BSc = Critical overlying oxygen concentration below which benthic");
            sw.WriteLine("C           hysteresis occurs (mg/L)");
            sw.WriteLine("C   TDMBS = Time duration for which the maximum or minimum stress is");
            sw.WriteLine("C           retained (days)");
            sw.WriteLine("C   TCMBS = Critical hypoxia duration; if less than this value, no");
            sw.WriteLine("C           hysteresis occurs (days)");
            sw.WriteLine("C");
            sw.WriteLine("C12    O2BSc     TDMBS     TCMBS");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C13 header, whose "C13 ONE TITLE CARD FOLLOWS:" line starts ReadCard_C13.
        /// The eight columns match the reader's eight required fields.
        /// </summary>
        public static void CardHeader_C13(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C13 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C13 Spatially constant parameters for NH4, NO3 & PO4 flux $");
            sw.WriteLine("C13");
            sw.WriteLine("C   P1NH4 = Partition coefficient, ratio of particulate to dissolved NH4");
            sw.WriteLine("C           in layer 1 (L/Kg)");
            sw.WriteLine("C   P2NH4 = Partition coefficient, ratio of particulate to dissolved NH4");
            sw.WriteLine("C           in layer 2 (L/Kg)");
            sw.WriteLine("C   KMNH4 = Nitrification half-sat. constant for ammonium (gN/m^3)");
            sw.WriteLine("C KMNH4O2 = Nitrification half-sat. constant for dissolved oxygen (gO2/m^3)");
            sw.WriteLine("C   ThNH4 = Constant for temperature adjustment for KNH4 (unitless)");
            sw.WriteLine("C   ThNO3 = Constant for temperature adjustment for KNO31 and KNO32 (unitless)");
            sw.WriteLine("C   P2PO4 = Partition coefficient, ratio of particulate to dissolved PO4");
            sw.WriteLine("C            in layer 2 (L/Kg)");
            sw.WriteLine("C  DOcPO4 = Critical dissolved oxygen for PO4 sorption (mg/L)");
            sw.WriteLine("C");
            sw.WriteLine("C13    P1NH4     P2NH4     KMNH4     KMNH4O2     ThNH4     ThNO3     P2PO4     DOcPO4");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C14 header, whose "C14 ONE TITLE CARD FOLLOWS:" line starts ReadCard_C14.
        /// The two-line descriptions of KH2Sd1, KH2Sp1 and cSHSCH each begin with "C", so the
        /// reader skips them.
        /// </summary>
        public static void CardHeader_C14(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C14 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C14 Spatially constant parameters for H2S/CH4 flux and SOD $");
            sw.WriteLine("C14");
            sw.WriteLine("C   P1H2S = Partition coefficient for H2S in Layer 1 (L/kg)");
            sw.WriteLine("C   P2H2S = Partition coefficient for H2S in Layer 2 (L/kg)");
            sw.WriteLine("C  KH2Sd1 = Reaction velocity for dissolved sulfide oxidation in");
            sw.WriteLine("C           Layer 1 at 20 degC (m/day)");
            sw.WriteLine("C  KH2Sp1 = Reaction velocity for particulate sulfide oxidation in");
            sw.WriteLine("C           Layer 1 at 20 degC (m/day)");
            sw.WriteLine("C   ThH2S = Constant for temperature adjustment for KH2Sd1 and KH2Sp1 (unitless)");
            sw.WriteLine("C   KMH2S = Constant to normalize the sulfide oxidation rate for oxygen (mgO2/L)");
            sw.WriteLine("C    KCH4 = Reaction velocity for methane oxidation in layer 1 at 20 degC (m/day)");
            sw.WriteLine("C   ThCH4 = Constant for temperature adjustment for KCH4 (unitless)");
            sw.WriteLine("C  cSHSCH = Critical salinity; less than this value CH4 is produced,");
            sw.WriteLine("C           above this value H2S is produced (g/L)");
            sw.WriteLine("C");
            sw.WriteLine("C14    P1H2S    P2H2S    KH2Sd1   KH2Sp1   ThH2S    KMH2S    KCH4     ThCH4    cSHSCH");
            header = sw.ToString();
        }

        /// <summary>
        /// Produces the C15 header. The bare "C15" line does not match, so the column line "C15
        /// aO2C ..." starts ReadCard_C15.
        /// </summary>
        public static void CardHeader_C15(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C15");
            sw.WriteLine("C    aO2C = Stoichiometric coefficient for carbon diagenesis consumed");
            sw.WriteLine("C           by H2S oxidation (gO2/gC)");
            sw.WriteLine("C  aO2NO3 = Stoichiometric coefficient for carbon diagenesis consumed");
            sw.WriteLine("C           by denitritrification (gO2/gN)");
            sw.WriteLine("C  aO2NH4 = Stoichiometric coefficient for carbon diagenesis consumed");
            sw.WriteLine("C           by nitrification (gO2/gN)");
            sw.WriteLine("C");
            sw.WriteLine("C15    aO2C     aO2NO3     aO2NH4");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C16 header, whose "C16 ONE TITLE CARD FOLLOWS:" line starts ReadCard_C16.
        /// The description lines all start with C and are skipped.
        /// </summary>
        public static void CardHeader_C16(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C16 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C16 Spatially constant parameters for SILICA $");
            sw.WriteLine("C16");
            sw.WriteLine("C     KSi = First order dissolution rate for particulate biogenic silica");
            sw.WriteLine("C           (PSi) at 20 degC in layer 2 (1/day)");
            sw.WriteLine("C    ThSi = Constant for temperature adjustment of KSi (unitless)");
            sw.WriteLine("C   KMPSi = Silica dissolution half-saturation constant for PSi (g Si/m^3)");
            sw.WriteLine("C   SiSat = Saturation concentration of silica in pore water (g Si/m^3)");
            sw.WriteLine("C    P2Si = Partition coefficient for Si in Layer 2, controls sorption");
            sw.WriteLine("C           of dissolved silica to solids (L/Kg)");
            sw.WriteLine("C   DP1Si = factor that enhances sorption of silica in layer 1 when D.O.");
            sw.WriteLine("C           exceeds DOcSi (unitless)");
            sw.WriteLine("C   DOcSi = Critical dissolved oxygen for silica sorption in layer 1 (mg/L)");
            sw.WriteLine("C DetFPSi = Detrital flux of particulate biogenic silica from sources");
            sw.WriteLine("C           other than diatom algae (gSi/m^2/d)");
            sw.WriteLine("C");
            sw.WriteLine("C16    KSi     ThSi     KMPSi     SiSat     P2Si     DP1Si     DOcSi     DetFPSi");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C17 header. "C17 ONE TITLE CARD FOLLOWS:" appears twice: the first starts
        /// ReadCard_C17, and the second is skipped by that reader along with the "$" column line.
        /// </summary>
        public static void CardHeader_C17(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C17 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C17 Spatially constant ICs $");
            sw.WriteLine("C17");
            sw.WriteLine("C   CPON1 = Conc. Particulate Org. Nitrogen in G-class 1 (g/m^3)");
            sw.WriteLine("C   CPON2 = Conc. Particulate Org. Nitrogen in G-class 2 (g/m^3)");
            sw.WriteLine("C   CPON3 = Conc. Particulate Org. Nitrogen in G-class 3 (g/m^3)");
            sw.WriteLine("C   CPOP1 = Conc. Particulate Org. Phosphorus in G-class 1 (g/m^3)");
            sw.WriteLine("C   CPOP2 = Conc. Particulate Org. Phosphorus in G-class 2 (g/m^3)");
            sw.WriteLine("C   CPOP3 = Conc. Particulate Org. Phosphorus in G-class 3 (g/m^3)");
            sw.WriteLine("C   CPOC1 = Conc. Particulate Org. Carbon in G-class 1 (g/m^3)");
            sw.WriteLine("C   CPOC2 = Conc. Particulate Org. Carbon in G-class 2 (g/m^3)");
            sw.WriteLine("C   CPOC3 = Conc. Particulate Org. Carbon in G-class 3 (g/m^3)");
            sw.WriteLine("C");
            sw.WriteLine("C17 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$    CPON1     CPON2     CPON3     CPOP1     CPOP2     CPOP3     CPOC1     CPOC2     CPOC3");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C18 header. "C18 Spatially constant initial conditions" starts
        /// ReadCard_C18, and the later "C18 ONE TITLE CARD FOLLOWS:" is skipped inside the reader.
        /// </summary>
        public static void CardHeader_C18(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C18 Spatially constant initial conditions");
            sw.WriteLine("C   C1NH4 = Conc. NH4-N in layer 1 (g/m^3)");
            sw.WriteLine("C   C2NH4 = Conc. NH4-N in layer 2 (g/m^3)");
            sw.WriteLine("C   C2NO3 = Conc. NO3-N in layer 2 (g/m^3)");
            sw.WriteLine("C   C2PO4 = Conc. PO4-P in layer 2 (g/m^3)");
            sw.WriteLine("C   C2H2S = Conc. Sulfide (H2S) in layer 2 (g/m^3)");
            sw.WriteLine("C    CPSi = Conc. Particulate biogenic silica in layer 2 (g/m^3)");
            sw.WriteLine("C    C2Si = Conc. Dissolved available silica in layer 2 (g/m^3)");
            sw.WriteLine("C    CBSt = Initial accumulated benthic stress (days)");
            sw.WriteLine("C      GT = Initial sediment temperature (degC)");
            sw.WriteLine("C");
            sw.WriteLine("C18 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$    C1NH4     C2NH4     C2NO3     C2PO4     C2H2S     CPSi     C2Si     CBSt     GT");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C19 header. The first "C19 ONE TITLE CARD FOLLOWS:" starts ReadCard_C19.
        /// The "$" column line is skipped, and the rows after it, one per zone, are the data.
        /// </summary>
        public static void CardHeader_C19(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C19 Spatially varying parameters: physical and rate velocity $");
            sw.WriteLine("C19");
            sw.WriteLine("C      IZ = zone for spatially variable parameters in SPM");
            sw.WriteLine("C    Hsed = total diagenesis sediment thickness (meters)");
            sw.WriteLine("C      W2 = sediment burial rate (cm/year)");
            sw.WriteLine("C      Dd = diffusion coefficient in pore water (m2/day)");
            sw.WriteLine("C      Dp = apparent diffusion coefficient for particle mixing (m2/day)");
            sw.WriteLine("C    KNH4 = optimal reaction velocity for nitrification at 20 degC (m/day)");
            sw.WriteLine("C   KNO31 = reaction velocity for denitrification in layer 1 at 20 degC (m/day)");
            sw.WriteLine("C   KNO32 = reaction velocity for denitrification in layer 2 at 20 degC (m/day)");
            sw.WriteLine("C  DP1PO4 = factor to enhance sorption of PO4 in layer 1 when DO is");
            sw.WriteLine("C           less than DOcPO4 (unitless)");
            sw.WriteLine("C SODmult = factor to enhance magnitude of sediment oxygen demand (unitless)");
            sw.WriteLine("C");
            sw.WriteLine("C19 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$    IZ     Hsed     W2     Dd     Dp     KNH4     KNO31     KNO32     DP1PO4     SODmult");
            header = sw.ToString();
        }
        /// <summary>
        /// Produces the C20 header, whose first title line starts ReadCard_C20. The IZ column in
        /// the column line is written but skipped by that reader, which starts at the second field.
        /// </summary>
        public static void CardHeader_C20(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C20 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$ C20 Spatially varying parameters: distribution coefficients for RPOM $");
            sw.WriteLine("C20");
            sw.WriteLine("C      IZ = zone index for spatially variable parameters");
            sw.WriteLine("C   FNRP1 = fraction of water column refractory PON routed to G-class 1");
            sw.WriteLine("C   FNRP2 = fraction of water column refractory PON routed to G-class 2");
            sw.WriteLine("C   FNRP3 = fraction of water column refractory PON routed to G-class 3");
            sw.WriteLine("C           Note:  FNRP1 + FNRP2 + FNRP3 = 1.0");
            sw.WriteLine("C   FPRP1 = fraction of water column refractory POP routed to G-class 1");
            sw.WriteLine("C   FPRP2 = fraction of water column refractory POP routed to G-class 2");
            sw.WriteLine("C   FPRP3 = fraction of water column refractory POP routed to G-class 3");
            sw.WriteLine("C           Note:  FPRP1 + FPRP2 + FPRP3 = 1.0");
            sw.WriteLine("C   FCRP1 = fraction of water column refractory POC routed to G-class 1");
            sw.WriteLine("C   FCRP2 = fraction of water column refractory POC routed to G-class 2");
            sw.WriteLine("C   FCRP3 = fraction of water column refractory POC routed to G-class 3");
            sw.WriteLine("C           Note:  FCRP1 + FCRP2 + FCRP3 = 1.0");
            sw.WriteLine("C");
            sw.WriteLine("C20 ONE TITLE CARD FOLLOWS:");
            sw.WriteLine("$    IZ     FNRP1     FNRP2     FNRP3     FPRP1     FPRP2     FPRP3     FCRP1     FCRP2     FCRP3");
            header = sw.ToString();
        }

        /// <summary>
        /// Writes the card text file from the model, one card at a time in WaterQualityCards order:
        /// the header block first, then that card's value line or lines. Column widths only affect
        /// spacing, because ReadFromFile splits on any run of spaces or commas.
        /// </summary>
        public static void WriteToFile(Model model, string strPath, string strFileMDB)
        {
            string header, value;
            int iLen = Settings.ValueLength;
            int iPrec = Settings.HeightPrec;

            string slen = iLen.ToString();
            string sformat1 = " {0," + slen + "}";
            string sformat2 = " {0," + slen + ":D}";
            string sformat1a = "   " + sformat2;
            string sformat2a = "   " + sformat1;

            WaterQualityModule wq = model.WQModule;
            SedimentDiagenesisModule sd = wq.SubModules.SD;

            // The card list sets both the order of the output and the set of headers written.
            List<InputCard> cards = WaterQualityCards();

            try
            {
                // The output file name is lowercased before the file is created.
                using (var fileStream = new StreamWriter(Path.Combine(Path.GetDirectoryName(strPath), Path.GetFileName(strPath).ToLower())))
                {
                    foreach (InputCard card in cards)
                    {
                        header = card.Name;
                        // value is cleared first so that a card with no header function writes an
                        // empty string rather than the previous card's header.
                        value = "";
                        card.Function?.Invoke(model, out value, InputFormat.EEMS10);
                        fileStream.Write(value);
                        if (header == "C01")
                        {
                            // Only the first two stored titles are written; the third title line
                            // is fixed text.
                            fileStream.WriteLine(wq.Title[0]);
                            fileStream.WriteLine(wq.Title[1]);
                            fileStream.WriteLine("Opened and used only when IWQBEN=1");
                        }
                        else if (header == "C02")
                        {//"C02 PROGRAM CONTROL SWITCHES"
                            // Each {i,w:D} right-aligns an integer in w characters, e.g. iSMZ = 3
                            // at width 11 becomes ten spaces followed by "3". The reader assigns
                            // this first column to both iSMZ and NSMZ.
                            fileStream.WriteLine(" {0,11:D} {1,10:D} {2,10:D} {3,10:D} {4,10:D}", sd.iSMZ, sd.iICI, sd.iRST, sd.iHyst, sd.iZB);
                        }
                        else if (header == "C03")
                        {//"C03  OUTPUT CONTROL VARIABLES"
                            // The :G format writes floats in their shortest general form, e.g.
                            // 24.8412 stays "24.8412", padded to the column width.
                            fileStream.WriteLine(" {0,11:D} {1,10:G} {2,10:G} {3,10:G} {4,11:G}", sd.ISMTS, sd.TSMTSB, sd.TSMTSE, sd.SMTSDT, sd.ISSDBIN);
                        }
                        else if (header == "C04")
                        {//"C04  LOCATIONS OF OUTPUT CELLS"
                            // Rows are written only when all three arrays exist. The loop expects
                            // ISMTS rows and NTSSMV flag columns, the shape that ReadCard_C04 and
                            // ReadFromFileJSON allocate.
                            if (sd.ISMTSI != null && sd.ISMTSJ != null && sd.ICSMTS != null)
                            {
                                for (int n = 0; n < sd.ISMTS; n++)
                                {
                                    // Every value gets five columns, e.g. I = 10, J = 12 and flags
                                    // 1, 0, 1 give "   10   12    1    0    1".
                                    fileStream.Write("{0,5:D}", sd.ISMTSI[n]);
                                    fileStream.Write("{0,5:D}", sd.ISMTSJ[n]);
                                    for (int nt = 0; nt < wq.NTSSMV; nt++)
                                    {
                                        fileStream.Write("{0,5:D}", sd.ICSMTS[n, nt]);
                                    }
                                    fileStream.WriteLine();
                                }
                            }
                        }
                        else if (header == "C05")
                        {//"C05  DIFFUSION COEFFICIENT"
                            // The custom format gives three decimals and an exponent with a sign
                            // only when negative, e.g. 0.000001 becomes "1.000E-6".
                            fileStream.WriteLine("{0,7:0.000E-0}", sd.DifT);
                        }
                        else if (header == "C06")
                        {//"C06  ONE TITLE CARD FOLLOWS:"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.FNBc1, sd.FNBc2, sd.FNBc3, sd.FNBd1, sd.FNBd2, sd.FNBd3, sd.FNBg1, sd.FNBg2, sd.FNBg3);
                        }
                        else if (header == "C07")
                        {//"C07"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.FPBc1, sd.FPBc2, sd.FPBc3, sd.FPBd1, sd.FPBd2, sd.FPBd3, sd.FPBg1, sd.FPBg2, sd.FPBg3);
                        }
                        else if (header == "C08")
                        {//"C08"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.FCBc1, sd.FCBc2, sd.FCBc3, sd.FCBd1, sd.FCBd2, sd.FCBd3, sd.FCBg1, sd.FCBg2, sd.FCBg3);
                        }
                        else if (header == "C09")
                        {   //"C09 ONE TITLE CARD FOLLOWS:"
                            // Index 4 (KPOP2) uses G4, so that value is written with at most four
                            // significant digits, e.g. 0.0185432 becomes "0.01854", and it reads
                            // back rounded.
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G4} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.KPON1, sd.KPON2, sd.KPON3, sd.KPOP1, sd.KPOP2, sd.KPOP3, sd.KPOC1, sd.KPOC2, sd.KPOC3);
                        }
                        else if (header == "C10")
                        {//"C10"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.ThKN1, sd.ThKN2, sd.ThKN3, sd.ThKP1, sd.ThKP2, sd.ThKP3, sd.ThKC1, sd.ThKC2, sd.ThKC3);
                        }
                        else if (header == "C11")
                        {//"C11 ONE TITLE CARD FOLLOWS:"
                            // Widths differ from column to column to line up under the header's
                            // names; the reader ignores the spacing.
                            fileStream.WriteLine(" {0,10:G} {1,8:G} {2,9:G} {3,8:G} {4,9:G} {5,7:G} {6,7:G} {7,9:G} {8,8:G}",
                            sd.rM1, sd.rM2, sd.ThDd, sd.ThDp, sd.GPOCr, sd.KMDp, sd.KST, sd.DpMIN, sd.RBIBT);
                        }
                        else if (header == "C12")
                        {//"C12"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G}", sd.O2BSc, sd.TDMBS, sd.TCMBS);
                        }
                        else if (header == "C13")
                        {//"C13 ONE TITLE CARD FOLLOWS:"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,9:G} {3,11:G} {4,9:G} {5,9:G} {6,9:G} {7,10:G}",
                            sd.P1NH4, sd.P2NH4, sd.KMNH4, sd.KMNH4O2, sd.ThNH4, sd.ThNO3, sd.P2PO4, sd.DOcPO4);
                        }
                        else if (header == "C14")
                        {//"C14 ONE TITLE CARD FOLLOWS:"
                            fileStream.WriteLine(" {0,11:G} {1,9:G} {2,8:G} {3,8:G} {4,7:G} {5,8:G} {6,7:G} {7,9:G} {8,9:G}",
                            sd.P1H2S, sd.P2H2S, sd.KH2Sd1, sd.KH2Sp1, sd.ThH2S, sd.KMH2S, sd.KCH4, sd.ThCH4, sd.cSHSCH);
                        }
                        else if (header == "C15")
                        {//"C15"
                            fileStream.WriteLine(" {0,10:G} {1,10:G} {2,10:G}", sd.aO2C, sd.aO2NO3, sd.aO2NH4);
                        }
                        else if (header == "C16")
                        {//"C16 ONE TITLE CARD FOLLOWS:"
                            fileStream.WriteLine(" {0,9:G} {1,8:G} {2,9:G} {3,9:G} {4,8:G} {5,9:G} {6,9:G} {7,11:G}",
                            sd.KSi, sd.ThSi, sd.KMPSi, sd.SiSat, sd.P2Si, sd.DP1Si, sd.DOcSi, sd.DetFPSi);
                        }
                        else if (header == "C17")
                        {//"C17 ONE TITLE CARD FOLLOWS:"
                            fileStream.WriteLine(" {0,9:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G}",
                            sd.CPON1, sd.CPON2, sd.CPON3, sd.CPOP1, sd.CPOP2, sd.CPOP3, sd.CPOC1, sd.CPOC2, sd.CPOC3);
                        }
                        else if (header == "C18")
                        {//"C18 Spatially constant initial conditions"
                            fileStream.WriteLine(" {0,9:G} {1,9:G} {2,9:G} {3,9:G} {4,8:G} {5,9:G} {6,8:G} {7,8:G} {8,9:G}",
                            sd.C1NH4, sd.C2NH4, sd.C2NO3, sd.C2PO4, sd.C2H2S, sd.CPSi, sd.C2Si, sd.CBSt, sd.GT);
                        }
                        else if (header == "C19")
                        {// "C19 ONE TITLE CARD FOLLOWS"
                            // One row per zone, wq.NSMZ rows in all, with IZ first and the nine
                            // values ReadCard_C19 expects after it. Each sd zone array must hold
                            // at least NSMZ elements.
                            for (int n = 0; n < wq.NSMZ; n++)
                            {
                                // G0 for an integer gives its plain digits, e.g. 3 becomes "3".
                                fileStream.WriteLine(" {0,6:G0} {1,8:G} {2,6:G} {3,6:G} {4,6:G} {5,8:G} {6,9:G} {7,9:G} {8,10:G} {9,11:G}",
 sd.IZ[n], sd.Hsed[n], sd.W2[n], sd.Dd[n], sd.Dp[n], sd.KNH4[n], sd.KNO31[n], sd.KNO32[n], sd.DP1PO4[n], sd.SODmult[n]);
                            }
                        }
                        else if (header == "C20")
                        {// "C20 ONE TITLE CARD FOLLOWS"
                            // IZ is repeated as the first column so that rows line up with the
                            // header. ReadCard_C20 skips that column when reading.
                            for (int n = 0; n < wq.NSMZ; n++)
                            {
                                fileStream.WriteLine(" {0,6:G} {1,9:G} {2,9:G} {3,9:G} {4,9:G} {5,9:G} {6,9:G} {7,9:G} {8,9:G} {9,9:G}",
sd.IZ[n], sd.FNRP1[n], sd.FNRP2[n], sd.FNRP3[n], sd.FPRP1[n], sd.FPRP2[n], sd.FPRP3[n], sd.FCRP1[n], sd.FCRP2[n], sd.FCRP3[n]);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The error names the path as given, not the lowercased path that was created.
                CommonLib.ShowReadWriteFileError(strPath, exception, true);
            }
        }

        /// <summary>
        /// Reads the algae-to-sediment routing fractions. The expected shape is {"PON":
        /// [[f1,f2,f3], ...], "POP": [...], "POC": [...]}, with one inner array per active
        /// phytoplankton class, in class order. Surplus entries are ignored, and classes
        /// without an entry keep their values. An inner array shorter than three updates only its
        /// leading elements.
        /// </summary>
        private static void ReadBiotaFraction(JObject json, PhytoplanktonModule phyto)
        {
            if (json.ContainsKey("fraction_from_algae"))
            {
                // Reparsing the section from its text gives a separate JObject, so reading it
                // leaves the json argument unchanged.
                JObject fromalgae = JObject.Parse(json["fraction_from_algae"].ToString());
                if (fromalgae.ContainsKey("PON"))
                {
                    JArray jarr = JArray.Parse(fromalgae["PON"].ToString());
                    // row counts active classes only. With classes 0 and 2 active and class 1
                    // inactive, class 0 takes jarr[0] and class 2 takes jarr[1], the order in
                    // which WriteBiotaFractionToJson writes them.
                    int row = -1;
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        if (!phyto.Classes[i].IsActive) continue;
                        if (++row < jarr.Count)
                        {
                            JArray jarr1 = JArray.Parse(jarr[row].ToString());
                            // Each inner array holds three values per class, indices 0, 1 and 2,
                            // and each index is assigned only if the array reaches it.
                            if (jarr1.Count > 0)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.PON[0] = Parse.ParseFlt(jarr1[0].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.PON[0]);
                            if (jarr1.Count > 1)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.PON[1] = Parse.ParseFlt(jarr1[1].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.PON[1]);
                            if (jarr1.Count > 2)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.PON[2] = Parse.ParseFlt(jarr1[2].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.PON[2]);
                        }
                    }
                }

                if (fromalgae.ContainsKey("POP"))
                {
                    // POP restarts the row count, so each section is matched to the active classes
                    // on its own.
                    JArray jarr = JArray.Parse(fromalgae["POP"].ToString());
                    int row = -1;
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        if (!phyto.Classes[i].IsActive) continue;
                        if (++row < jarr.Count)
                        {
                            JArray jarr1 = JArray.Parse(jarr[row].ToString());
                            if (jarr1.Count > 0)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POP[0] = Parse.ParseFltSafe(jarr1[0].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POP[0], "");
                            if (jarr1.Count > 1)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POP[1] = Parse.ParseFltSafe(jarr1[1].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POP[1], "");
                            if (jarr1.Count > 2)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POP[2] = Parse.ParseFltSafe(jarr1[2].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POP[2], "");
                        }
                    }
                }

                if (fromalgae.ContainsKey("POC"))
                {
                    // POC is handled like POP, and a missing POC key leaves every class's carbon
                    // fractions as they were.
                    JArray jarr = JArray.Parse(fromalgae["POC"].ToString());
                    int row = -1;
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        if (!phyto.Classes[i].IsActive) continue;
                        if (++row < jarr.Count)
                        {
                            JArray jarr1 = JArray.Parse(jarr[row].ToString());
                            if (jarr1.Count > 0)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POC[0] = Parse.ParseFltSafe(jarr1[0].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POC[0], "");
                            if (jarr1.Count > 1)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POC[1] = Parse.ParseFltSafe(jarr1[1].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POC[1], "");
                            if (jarr1.Count > 2)
                                phyto.Classes[i].fraction_to_sediment_diagenesis.POC[2] = Parse.ParseFltSafe(jarr1[2].ToString(), phyto.Classes[i].fraction_to_sediment_diagenesis.POC[2], "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the fraction_from_algae object as three arrays of per-class triples, one triple
        /// for each active class, in class order. The object ends with "}," because WriteToFileJSON
        /// writes more keys after it.
        /// </summary>
        private static void WriteBiotaFractionToJson(StreamWriter fo, PhytoplanktonModule phyto)
        {
            fo.WriteLine("\"fraction_from_algae\":{");
            fo.Write("\"PON\":[");
            int n = 0;
            // last is an index into the full class list, so n counts every class, active or not,
            // to stay comparable with it. For example, classes active at 0 and 2 with class 3
            // inactive give last = 2, so class 0 is written with a trailing comma and class 2
            // without. With no active class last is -1 and each array is written empty.
            int last = phyto.Classes.ToList().FindLastIndex(c => c.IsActive);
            string fmt = "[{0},{1},{2}],";
            foreach (var Phyto in phyto.Classes)
            {
                if (Phyto.IsActive)
                {
                    // The trailing comma is dropped only for the entry of the last active class.
                    if (n == last)
                    {
                        fmt = "[{0},{1},{2}]";
                    }
                    // A format item {0} writes each fraction with its default ToString form, e.g.
                    // 0.65 becomes "0.65".
                    fo.WriteLine(fmt, Phyto.fraction_to_sediment_diagenesis.PON[0],
                        Phyto.fraction_to_sediment_diagenesis.PON[1],
                        Phyto.fraction_to_sediment_diagenesis.PON[2]);
                }
                n++;
            }
            // Closed with "]," because POP follows.
            fo.WriteLine("],");

            fo.WriteLine("\"POP\":[");
            // fmt and n are reset because fmt was switched to the comma-less form at the last
            // active class of the PON pass.
            fmt = "[{0},{1},{2}],";
            n = 0;
            foreach (var Phyto in phyto.Classes)
            {
                if (Phyto.IsActive)
                {
                    if (n == last)
                    {
                        fmt = "[{0},{1},{2}]";
                    }
                    fo.WriteLine(fmt, Phyto.fraction_to_sediment_diagenesis.POP[0],
                        Phyto.fraction_to_sediment_diagenesis.POP[1],
                        Phyto.fraction_to_sediment_diagenesis.POP[2]);
                }
                n++;
            }
            fo.WriteLine("],");

            fo.WriteLine("\"POC\":[");
            // Reset once more for the POC pass, for the same reason.
            fmt = "[{0},{1},{2}],";
            n = 0;
            foreach (var Phyto in phyto.Classes)
            {
                if (Phyto.IsActive)
                {
                    if (n == last)
                    {
                        fmt = "[{0},{1},{2}]";
                    }
                    fo.WriteLine(fmt, Phyto.fraction_to_sediment_diagenesis.POC[0],
                        Phyto.fraction_to_sediment_diagenesis.POC[1],
                        Phyto.fraction_to_sediment_diagenesis.POC[2]);
                }
                n++;
            }
            // POC is the last array in the object, so it closes without a comma.
            fo.WriteLine("]");
            fo.WriteLine("},");
        }

        /// <summary>
        /// Loads the same parameters from a JSON file. A missing file returns with nothing changed.
        /// Nothing here catches, so malformed JSON throws from JObject.Parse to the caller. Keys
        /// are looked up by name, so their order in the file does not matter, and sections guarded
        /// by ContainsKey leave their fields untouched when absent.
        /// </summary>
        public static void ReadFromFileJSON(Model model, string fileName)
        {
            if (!File.Exists(fileName))
                return;
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
            SedimentDiagenesisModule sd = wq.SubModules.SD;
            string json = File.ReadAllText(fileName);
            JObject data = JObject.Parse(json);

            FileFormatsHelper.ToInt(data, "initial_condition_option", ref sd.iICI);
            // number_of_spatial_zones is stored in sd.iSMZ only. The zone loop below is bounded by
            // wq.NSMZ, which this method does not change.
            FileFormatsHelper.ToInt(data, "number_of_spatial_zones", ref sd.iSMZ);
            FileFormatsHelper.ToInt(data, "write_restart_option", ref sd.iRST);
            FileFormatsHelper.ToFlt(data, "sediment_temperature_diffusion_coef", ref sd.DifT);
            if (data.ContainsKey("stoichiometric_coef_for_carbon_diagenesis"))
            {
                // The three keys map to aO2NH4 (nitrification), aO2NO3 (denitritrification) and
                // aO2C (H2S_oxidation), the same keys WriteToFileJSON writes.
                JObject stoi = JObject.Parse(data["stoichiometric_coef_for_carbon_diagenesis"].ToString());
                FileFormatsHelper.ToFlt(stoi, "nitrification", ref sd.aO2NH4);
                FileFormatsHelper.ToFlt(stoi, "denitritrification", ref sd.aO2NO3);
                FileFormatsHelper.ToFlt(stoi, "H2S_oxidation", ref sd.aO2C);
            }
            if (data.ContainsKey("fraction_from_algae"))
            {
                // ReadBiotaFraction checks the same key again, and it can also be called on its
                // own.
                ReadBiotaFraction(data, phyto);
            }
            if (data.ContainsKey("particle_mixing"))
            {
                // particle_mixing collects C11's ThDp, GPOCr, KMDp and DpMIN. The other C11 values
                // are filed under diffusion, benthic_stress, layer_1 and layer_2.
                JObject mixing = JObject.Parse(data["particle_mixing"].ToString());
                FileFormatsHelper.ToFlt(mixing, "temperature_adjustment_for_particle_mixing_diffusion", ref sd.ThDp);
                FileFormatsHelper.ToFlt(mixing, "reference_concentration_for_GPOC1", ref sd.GPOCr);
                FileFormatsHelper.ToFlt(mixing, "half_sat_const_for_oxygen", ref sd.KMDp);
                FileFormatsHelper.ToFlt(mixing, "min_diffusion_coef_for_particle_mixing", ref sd.DpMIN);
            }
            if (data.ContainsKey("diffusion"))
            {
                JObject diffusion = JObject.Parse(data["diffusion"].ToString());
                FileFormatsHelper.ToFlt(diffusion, "temperature_adjustment_for_diffusion", ref sd.ThDd);
                FileFormatsHelper.ToFlt(diffusion, "ratio_of_bioirrigation_to_bioturbation", ref sd.RBIBT);
            }
            if (data.ContainsKey("benthic_stress"))
            {
                // benthic_stress combines the hysteresis switch from C02, KST from C11 and the
                // three C12 values.
                JObject stress = JObject.Parse(data["benthic_stress"].ToString());
                FileFormatsHelper.ToInt(stress, "activate_hysteresis_in_benthic_mixing", ref sd.iHyst);
                FileFormatsHelper.ToFlt(stress, "first_order_decay_rate_for_accumulated_benthic_stress", ref sd.KST);
                FileFormatsHelper.ToFlt(stress, "critical_overlying_oxygen_conc_for_benthic_hysteresis", ref sd.O2BSc);
                FileFormatsHelper.ToFlt(stress, "duration_the_max_or_min_stress_retained", ref sd.TDMBS);
                FileFormatsHelper.ToFlt(stress, "critical_hypoxia_duration", ref sd.TCMBS);
            }
            if (data.ContainsKey("layer_1"))
            {
                // layer_1 gathers Layer 1 values from several cards: rM1 from C11, P1NH4 and the
                // nitrification group from C13, P1H2S and the oxidation group from C14, DOcPO4
                // from C13 and silica sorption from C16.
                JObject layer_1 = JObject.Parse(data["layer_1"].ToString());
                FileFormatsHelper.ToFlt(layer_1, "solid_concentration", ref sd.rM1);
                FileFormatsHelper.ToFlt(layer_1, "partition_coef_for_particulate_to_dissolved_NH4", ref sd.P1NH4);
                FileFormatsHelper.ToFlt(layer_1, "partition_coef_for_H2S", ref sd.P1H2S);

                if (layer_1.ContainsKey("nitrification"))
                {
                    JObject sub = JObject.Parse(layer_1["nitrification"].ToString());
                    FileFormatsHelper.ToFlt(sub, "half_sat_const_for_ammonium", ref sd.KMNH4);
                    FileFormatsHelper.ToFlt(sub, "half_sat_const_for_DO", ref sd.KMNH4O2);
                    FileFormatsHelper.ToFlt(sub, "temperature_adjustment_for_KNH4", ref sd.ThNH4);
                    FileFormatsHelper.ToFlt(sub, "temperature_adjustment_for_KNO3", ref sd.ThNO3);
                }

                if (layer_1.ContainsKey("sulfide_methane_oxidation"))
                {
                    JObject sub = JObject.Parse(layer_1["sulfide_methane_oxidation"].ToString());
                    FileFormatsHelper.ToFlt(sub, "reaction_velocity_for_dissolved_sulfide_oxidation_at_20_degC", ref sd.KH2Sd1);
                    FileFormatsHelper.ToFlt(sub, "reaction_velocity_for_particulate_sulfide_oxidation_at_20_degC", ref sd.KH2Sp1);
                    FileFormatsHelper.ToFlt(sub, "temperature_adjustment_for_sulfide_oxidation", ref sd.ThH2S);
                    FileFormatsHelper.ToFlt(sub, "const_to_normalize_sulfide_oxidation_rate_for_oxygen", ref sd.KMH2S);
                    FileFormatsHelper.ToFlt(sub, "reaction_velocity_for_methane_at_20_degC", ref sd.KCH4);
                    FileFormatsHelper.ToFlt(sub, "temperature_adjustment_for_methane_oxidation", ref sd.ThCH4);
                    FileFormatsHelper.ToFlt(sub, "critical_salinity_for_producing_CH4_or_H2S", ref sd.cSHSCH);
                }

                if (layer_1.ContainsKey("PO4_sorption"))
                {
                    JObject sub = JObject.Parse(layer_1["PO4_sorption"].ToString());
                    FileFormatsHelper.ToFlt(sub, "critical_DO", ref sd.DOcPO4);
                }

                if (layer_1.ContainsKey("silica_sorption"))
                {
                    JObject sub = JObject.Parse(layer_1["silica_sorption"].ToString());
                    FileFormatsHelper.ToFlt(sub, "enhancement_factor", ref sd.DP1Si);
                    FileFormatsHelper.ToFlt(sub, "critical_DO", ref sd.DOcSi);
                }
            }
            if (data.ContainsKey("layer_2"))
            {
                // layer_2 gathers rM2 from C11, the partition coefficients from C13 and C14, the
                // C09 and C10 rates and constants, and the C16 silica values.
                JObject layer_2 = JObject.Parse(data["layer_2"].ToString());
                FileFormatsHelper.ToFlt(layer_2, "solid_concentration", ref sd.rM2);
                FileFormatsHelper.ToFlt(layer_2, "partition_coef_for_particulate_to_dissolved_NH4", ref sd.P2NH4);
                FileFormatsHelper.ToFlt(layer_2, "partition_coef_for_particulate_to_dissolved_PO4", ref sd.P2PO4);
                FileFormatsHelper.ToFlt(layer_2, "partition_coef_for_H2S", ref sd.P2H2S);

                if (layer_2.ContainsKey("decay_rate"))
                {
                    JObject sub1 = JObject.Parse(layer_2["decay_rate"].ToString());
                    if (sub1.ContainsKey("PON"))
                    {
                        JObject sub2 = JObject.Parse(sub1["PON"].ToString());
                        if (sub2.ContainsKey("decay_rate_at_20_degC"))
                        {
                            // The arrays are read by position, e.g.
                            // "decay_rate_at_20_degC":[0.035,0.0018,0] sets KPON1 = 0.035, KPON2 =
                            // 0.0018 and KPON3 = 0. A shorter array updates only its leading
                            // fields.
                            JArray jarr = JArray.Parse(sub2["decay_rate_at_20_degC"].ToString());
                            if (jarr.Count > 0)
                                sd.KPON1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.KPON1, "");
                            if (jarr.Count > 1)
                                sd.KPON2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.KPON2, "");
                            if (jarr.Count > 2)
                                sd.KPON3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.KPON3, "");
                        }
                        if (sub2.ContainsKey("temperature_adjustment"))
                        {
                            // The temperature_adjustment array sits beside the rates in the same
                            // PON object and fills ThKN1 to ThKN3 by position.
                            JArray jarr = JArray.Parse(sub2["temperature_adjustment"].ToString());
                            if (jarr.Count > 0)
                                sd.ThKN1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.ThKN1, "");
                            if (jarr.Count > 1)
                                sd.ThKN2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.ThKN2, "");
                            if (jarr.Count > 2)
                                sd.ThKN3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.ThKN3, "");
                        }
                    }
                    if (sub1.ContainsKey("POP"))
                    {
                        JObject sub2 = JObject.Parse(sub1["POP"].ToString());
                        if (sub2.ContainsKey("decay_rate_at_20_degC"))
                        {
                            JArray jarr = JArray.Parse(sub2["decay_rate_at_20_degC"].ToString());
                            if (jarr.Count > 0)
                                sd.KPOP1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.KPOP1, "");
                            if (jarr.Count > 1)
                                sd.KPOP2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.KPOP2, "");
                            if (jarr.Count > 2)
                                sd.KPOP3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.KPOP3, "");
                        }
                        if (sub2.ContainsKey("temperature_adjustment"))
                        {
                            JArray jarr = JArray.Parse(sub2["temperature_adjustment"].ToString());
                            if (jarr.Count > 0)
                                sd.ThKP1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.ThKP1, "");
                            if (jarr.Count > 1)
                                sd.ThKP2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.ThKP2, "");
                            if (jarr.Count > 2)
                                sd.ThKP3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.ThKP3, "");
                        }
                    }
                    if (sub1.ContainsKey("POC"))
                    {
                        JObject sub2 = JObject.Parse(sub1["POC"].ToString());
                        if (sub2.ContainsKey("decay_rate_at_20_degC"))
                        {
                            JArray jarr = JArray.Parse(sub2["decay_rate_at_20_degC"].ToString());
                            if (jarr.Count > 0)
                                sd.KPOC1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.KPOC1, "");
                            if (jarr.Count > 1)
                                sd.KPOC2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.KPOC2, "");
                            if (jarr.Count > 2)
                                sd.KPOC3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.KPOC3, "");
                        }
                        if (sub2.ContainsKey("temperature_adjustment"))
                        {
                            JArray jarr = JArray.Parse(sub2["temperature_adjustment"].ToString());
                            if (jarr.Count > 0)
                                sd.ThKC1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.ThKC1, "");
                            if (jarr.Count > 1)
                                sd.ThKC2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.ThKC2, "");
                            if (jarr.Count > 2)
                                sd.ThKC3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.ThKC3, "");
                        }
                    }
                }
                if (layer_2.ContainsKey("particulate_biogenic_silica"))
                {
                    JObject sub1 = JObject.Parse(layer_2["particulate_biogenic_silica"].ToString());
                    // The detrital flux sits beside the dissolution sub-object rather than inside
                    // it, matching the layout WriteToFileJSON writes.
                    FileFormatsHelper.ToFlt(sub1, "detrital_flux_from_sources_other_than_algae", ref sd.DetFPSi);
                    if (sub1.ContainsKey("dissolution_of_particulate_biogenic_silica"))
                    {
                        JObject sub2 = JObject.Parse(sub1["dissolution_of_particulate_biogenic_silica"].ToString());
                        FileFormatsHelper.ToFlt(sub2, "first_order_dissolution_rate_at_20_degC", ref sd.KSi);
                        FileFormatsHelper.ToFlt(sub2, "temperature_adjustment", ref sd.ThSi);
                        FileFormatsHelper.ToFlt(sub2, "half_sat_const", ref sd.KMPSi);
                        FileFormatsHelper.ToFlt(sub2, "silica_saturation_concentration_in_pore_water", ref sd.SiSat);
                        FileFormatsHelper.ToFlt(sub2, "partition_coefficient_for_silica", ref sd.P2Si);
                    }
                }
            }

            if (data.ContainsKey("spatially_constant_initial_conditions"))
            {
                JObject sub1 = JObject.Parse(data["spatially_constant_initial_conditions"].ToString());
                // Benthic stress and sediment temperature are read here; the nine particulate
                // values follow as three arrays.
                FileFormatsHelper.ToFlt(sub1, "initial_accumulated_benthic_stress", ref sd.CBSt);
                FileFormatsHelper.ToFlt(sub1, "initial_sediment_temperature", ref sd.GT);
                if (sub1.ContainsKey("PON"))
                {
                    JArray jarr = JArray.Parse(sub1["PON"].ToString());
                    if (jarr.Count > 0)
                        sd.CPON1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.CPON1, "");
                    if (jarr.Count > 1)
                        sd.CPON2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.CPON2, "");
                    if (jarr.Count > 2)
                        sd.CPON3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.CPON3, "");
                }
                if (sub1.ContainsKey("POP"))
                {
                    JArray jarr = JArray.Parse(sub1["POP"].ToString());
                    if (jarr.Count > 0)
                        sd.CPOP1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.CPOP1, "");
                    if (jarr.Count > 1)
                        sd.CPOP2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.CPOP2, "");
                    if (jarr.Count > 2)
                        sd.CPOP3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.CPOP3, "");
                }
                if (sub1.ContainsKey("POC"))
                {
                    JArray jarr = JArray.Parse(sub1["POC"].ToString());
                    if (jarr.Count > 0)
                        sd.CPOC1 = Parse.ParseFltSafe(jarr[0].ToString(), sd.CPOC1, "");
                    if (jarr.Count > 1)
                        sd.CPOC2 = Parse.ParseFltSafe(jarr[1].ToString(), sd.CPOC2, "");
                    if (jarr.Count > 2)
                        sd.CPOC3 = Parse.ParseFltSafe(jarr[2].ToString(), sd.CPOC3, "");
                }
                if (sub1.ContainsKey("layer_1"))
                {
                    JObject sub2 = JObject.Parse(sub1["layer_1"].ToString());
                    FileFormatsHelper.ToFlt(sub2, "NH4", ref sd.C1NH4);
                }
                if (sub1.ContainsKey("layer_2"))
                {
                    JObject sub2 = JObject.Parse(sub1["layer_2"].ToString());
                    FileFormatsHelper.ToFlt(sub2, "NH4", ref sd.C2NH4);
                    FileFormatsHelper.ToFlt(sub2, "NO3", ref sd.C2NO3);
                    FileFormatsHelper.ToFlt(sub2, "PO4", ref sd.C2PO4);
                    FileFormatsHelper.ToFlt(sub2, "H2S", ref sd.C2H2S);
                    // "SUU" and "SAA" are the keys for CPSi and C2Si, as WriteToFileJSON writes
                    // them.
                    FileFormatsHelper.ToFlt(sub2, "SUU", ref sd.CPSi);
                    FileFormatsHelper.ToFlt(sub2, "SAA", ref sd.C2Si);
                }
            }

            if (data.ContainsKey("spatially_zones"))
            {
                // The zone arrays are resized to wq.NSMZ before filling. At most the smaller of
                // NSMZ and the entry count is read: with NSMZ = 2, three entries give the first
                // two zones, and one entry leaves zone 2 unset by the file.
                sd.ResizeNSMZArrays(wq.NSMZ);
                JArray zones = JArray.Parse(data["spatially_zones"].ToString());
                for (int i = 0; i < wq.NSMZ && i < zones.Count; i++)
                {
                    JObject zone = JObject.Parse(zones[i].ToString());
                    // Passing an array element by ref lets the helper assign that zone's value in
                    // place.
                    FileFormatsHelper.ToInt(zone, "zone_id", ref sd.IZ[i]);
                    FileFormatsHelper.ToFlt(zone, "total_diagenesis_sediment_thickness", ref sd.Hsed[i]);
                    FileFormatsHelper.ToFlt(zone, "sediment_burial_rate", ref sd.W2[i]);
                    FileFormatsHelper.ToFlt(zone, "diffusion_coef_in_pore_water", ref sd.Dd[i]);
                    FileFormatsHelper.ToFlt(zone, "apparent_diffusion_coef_for_particle_mixing", ref sd.Dp[i]);
                    FileFormatsHelper.ToFlt(zone, "optimal_reaction_velocity_for_nitrification_at_20_degC", ref sd.KNH4[i]);
                    FileFormatsHelper.ToFlt(zone, "factor_to_enhance_magnitude_of_SOD", ref sd.SODmult[i]);
                    if (zone.ContainsKey("fraction_of_water_column_refractory"))
                    {
                        JObject d1 = JObject.Parse(zone["fraction_of_water_column_refractory"].ToString());
                        if (d1.ContainsKey("PON"))
                        {
                            // Each refractory array fills the triple for zone i by position, e.g.
                            // "PON":[0.1,0.8,0.1] sets FNRP1 to FNRP3 for that zone.
                            JArray jarr = JArray.Parse(d1["PON"].ToString());
                            if (jarr.Count > 0)
                                sd.FNRP1[i] = Parse.ParseFltSafe(jarr[0].ToString(), sd.FNRP1[i], "");
                            if (jarr.Count > 1)
                                sd.FNRP2[i] = Parse.ParseFltSafe(jarr[1].ToString(), sd.FNRP2[i], "");
                            if (jarr.Count > 2)
                                sd.FNRP3[i] = Parse.ParseFltSafe(jarr[2].ToString(), sd.FNRP3[i], "");
                        }
                        if (d1.ContainsKey("POP"))
                        {
                            JArray jarr = JArray.Parse(d1["POP"].ToString());
                            if (jarr.Count > 0)
                                sd.FPRP1[i] = Parse.ParseFltSafe(jarr[0].ToString(), sd.FPRP1[i], "");
                            if (jarr.Count > 1)
                                sd.FPRP2[i] = Parse.ParseFltSafe(jarr[1].ToString(), sd.FPRP2[i], "");
                            if (jarr.Count > 2)
                                sd.FPRP3[i] = Parse.ParseFltSafe(jarr[2].ToString(), sd.FPRP3[i], "");
                        }
                        if (d1.ContainsKey("POC"))
                        {
                            JArray jarr = JArray.Parse(d1["POC"].ToString());
                            if (jarr.Count > 0)
                                sd.FCRP1[i] = Parse.ParseFltSafe(jarr[0].ToString(), sd.FCRP1[i], "");
                            if (jarr.Count > 1)
                                sd.FCRP2[i] = Parse.ParseFltSafe(jarr[1].ToString(), sd.FCRP2[i], "");
                            if (jarr.Count > 2)
                                sd.FCRP3[i] = Parse.ParseFltSafe(jarr[2].ToString(), sd.FCRP3[i], "");
                        }
                    }
                    if (zone.ContainsKey("layer_1"))
                    {
                        JObject d2 = JObject.Parse(zone["layer_1"].ToString());
                        // layer_1 and layer_2 inside a zone carry the two denitrification
                        // velocities, KNO31 and KNO32, and the PO4 enhancement factor.
                        FileFormatsHelper.ToFlt(d2, "reaction_velocity_for_denitrification_at_20_degC", ref sd.KNO31[i]);
                        FileFormatsHelper.ToFlt(d2, "factor_to_enhance_sorption_of_PO4_when_DO_less_than_critical", ref sd.DP1PO4[i]);
                    }
                    if (zone.ContainsKey("layer_2"))
                    {
                        JObject d2 = JObject.Parse(zone["layer_2"].ToString());
                        FileFormatsHelper.ToFlt(d2, "reaction_velocity_for_denitrification_at_20_degC", ref sd.KNO32[i]);
                    }
                }
            }

            // These two switches sit at the top level of the document, outside time_series_output.
            FileFormatsHelper.ToInt(data, "writing_binary_benthic_flux_rates_output", ref sd.ISSDBIN);
            FileFormatsHelper.ToInt(data, "activate_diagnostic_output", ref sd.iZB);
            if (data.ContainsKey("time_series_output"))
            {
                JObject tsoutput = JObject.Parse(data["time_series_output"].ToString());
                FileFormatsHelper.ToInt(tsoutput, "number_of_locations", ref sd.ISMTS);
                FileFormatsHelper.ToFlt(tsoutput, "writing_begin", ref sd.TSMTSB);
                FileFormatsHelper.ToFlt(tsoutput, "writing_end", ref sd.TSMTSE);
                FileFormatsHelper.ToFlt(tsoutput, "writing_interval", ref sd.SMTSDT);
                // The location arrays are reallocated only when a locations list is present, sized
                // by ISMTS as it stands after the lines above. A row with fewer than 2 + NTSSMV
                // entries is skipped and stays zero, and rows beyond ISMTS are ignored.
                if (tsoutput.ContainsKey("locations"))
                {
                    sd.ISMTSI = new int[sd.ISMTS];
                    sd.ISMTSJ = new int[sd.ISMTS];
                    sd.ICSMTS = new int[sd.ISMTS, wq.NTSSMV];
                    JArray array = JArray.Parse(tsoutput["locations"].ToString());
                    for (int i = 0; i < sd.ISMTS && i < array.Count; i++)
                    {
                        JArray jarr = JArray.Parse(array[i].ToString());
                        if (jarr.Count >= 2 + wq.NTSSMV)
                        {
                            sd.ISMTSI[i] = Parse.ParseInt(jarr[0].ToString(), sd.ISMTSI[i]);
                            sd.ISMTSJ[i] = Parse.ParseInt(jarr[1].ToString(), sd.ISMTSJ[i]);
                            for (int j = 0; j < wq.NTSSMV; j++)
                                sd.ICSMTS[i, j] = Parse.ParseInt(jarr[j + 2].ToString(), sd.ICSMTS[i, j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the parameters as a JSON document built by hand, which ReadFromFileJSON reads
        /// back. Commas are placed by hand, so each object's last member is written without one; a
        /// new key needs the comma of its neighbour adjusted to match.
        /// </summary>
        public static void WriteToFileJSON(Model model, string fileName)
        {
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
            SedimentDiagenesisModule sd = wq.SubModules.SD;
            // The extension is replaced and the file name lowercased, e.g. "Model\WQ3DSD.INP"
            // becomes "Model\wq3dsd.jnp".
            fileName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()), ".jnp");
            using (StreamWriter fo = new StreamWriter(fileName))
            {
                fo.WriteLine("{");
                // JsonConvert.ToString quotes and escapes each title, so a title containing a
                // quote or backslash still gives valid JSON. All three titles are written.
                fo.WriteLine("\"title\":[{0},{1},{2}],", Newtonsoft.Json.JsonConvert.ToString(wq.Title[0]), Newtonsoft.Json.JsonConvert.ToString(wq.Title[1]), Newtonsoft.Json.JsonConvert.ToString(wq.Title[2]));
                fo.WriteLine("\"initial_condition_option\":{0},", sd.iICI);
                fo.WriteLine("\"number_of_spatial_zones\":{0},", sd.iSMZ);
                fo.WriteLine("\"write_restart_option\":{0},", sd.iRST);
                // Numbers use the default format-item form, e.g. 1.5E-07 for a small float, which
                // JSON accepts as a number.
                fo.WriteLine("\"sediment_temperature_diffusion_coef\":{0},", sd.DifT);
                fo.WriteLine("\"stoichiometric_coef_for_carbon_diagenesis\":{");
                fo.WriteLine("\"nitrification\":{0},", sd.aO2NH4);
                fo.WriteLine("\"denitritrification\":{0},", sd.aO2NO3);
                fo.WriteLine("\"H2S_oxidation\":{0}", sd.aO2C);
                fo.WriteLine("},");
                // The biota fractions come from the phytoplankton classes rather than sd, and the
                // helper closes its object with "}," so the next key can follow.
                WriteBiotaFractionToJson(fo, phyto);
                fo.WriteLine("\"particle_mixing\":{");
                fo.WriteLine("\"temperature_adjustment_for_particle_mixing_diffusion\":{0},", sd.ThDp);
                fo.WriteLine("\"reference_concentration_for_GPOC1\":{0},", sd.GPOCr);
                fo.WriteLine("\"half_sat_const_for_oxygen\":{0},", sd.KMDp);
                fo.WriteLine("\"min_diffusion_coef_for_particle_mixing\":{0}", sd.DpMIN);
                fo.WriteLine("},");
                fo.WriteLine("\"diffusion\":{");
                fo.WriteLine("\"temperature_adjustment_for_diffusion\":{0},", sd.ThDd);
                fo.WriteLine("\"ratio_of_bioirrigation_to_bioturbation\":{0}", sd.RBIBT);
                fo.WriteLine("},");
                fo.WriteLine("\"benthic_stress\":{");
                fo.WriteLine("\"activate_hysteresis_in_benthic_mixing\":{0},", sd.iHyst);
                fo.WriteLine("\"first_order_decay_rate_for_accumulated_benthic_stress\":{0},", sd.KST);
                fo.WriteLine("\"critical_overlying_oxygen_conc_for_benthic_hysteresis\":{0},", sd.O2BSc);
                fo.WriteLine("\"duration_the_max_or_min_stress_retained\":{0},", sd.TDMBS);
                fo.WriteLine("\"critical_hypoxia_duration\":{0}", sd.TCMBS);
                fo.WriteLine("},");
                fo.WriteLine("\"layer_1\":{");
                fo.WriteLine("\"solid_concentration\":{0},", sd.rM1);
                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_NH4\":{0},", sd.P1NH4);
                fo.WriteLine("\"partition_coef_for_H2S\":{0},", sd.P1H2S);
                fo.WriteLine("\"nitrification\":{");
                fo.WriteLine("\"half_sat_const_for_ammonium\":{0},", sd.KMNH4);
                fo.WriteLine("\"half_sat_const_for_DO\":{0},", sd.KMNH4O2);
                fo.WriteLine("\"temperature_adjustment_for_KNH4\":{0},", sd.ThNH4);
                fo.WriteLine("\"temperature_adjustment_for_KNO3\":{0}", sd.ThNO3);
                fo.WriteLine("},");
                fo.WriteLine("\"sulfide_methane_oxidation\":{");
                fo.WriteLine("\"reaction_velocity_for_dissolved_sulfide_oxidation_at_20_degC\":{0},", sd.KH2Sd1);
                fo.WriteLine("\"reaction_velocity_for_particulate_sulfide_oxidation_at_20_degC\":{0},", sd.KH2Sp1);
                fo.WriteLine("\"temperature_adjustment_for_sulfide_oxidation\":{0},", sd.ThH2S);
                fo.WriteLine("\"const_to_normalize_sulfide_oxidation_rate_for_oxygen\":{0},", sd.KMH2S);
                fo.WriteLine("\"reaction_velocity_for_methane_at_20_degC\":{0},", sd.KCH4);
                fo.WriteLine("\"temperature_adjustment_for_methane_oxidation\":{0},", sd.ThCH4);
                fo.WriteLine("\"critical_salinity_for_producing_CH4_or_H2S\":{0}", sd.cSHSCH);
                fo.WriteLine("},");
                fo.WriteLine("\"PO4_sorption\":{");
                fo.WriteLine("\"critical_DO\":{0}", sd.DOcPO4);
                fo.WriteLine("},");
                fo.WriteLine("\"silica_sorption\":{");
                fo.WriteLine("\"enhancement_factor\":{0},", sd.DP1Si);
                fo.WriteLine("\"critical_DO\":{0}", sd.DOcSi);
                fo.WriteLine("}");
                fo.WriteLine("},");

                fo.WriteLine("\"layer_2\":{");
                fo.WriteLine("\"solid_concentration\":{0},", sd.rM2);
                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_NH4\":{0},", sd.P2NH4);
                fo.WriteLine("\"partition_coef_for_particulate_to_dissolved_PO4\":{0},", sd.P2PO4);
                fo.WriteLine("\"partition_coef_for_H2S\":{0},", sd.P2H2S);
                fo.WriteLine("\"decay_rate\":{");
                fo.WriteLine("\"PON\":{");
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPON1, sd.KPON2, sd.KPON3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKN1, sd.ThKN2, sd.ThKN3);
                fo.WriteLine("},");
                fo.WriteLine("\"POP\":{");
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPOP1, sd.KPOP2, sd.KPOP3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKP1, sd.ThKP2, sd.ThKP3);
                fo.WriteLine("},");
                fo.WriteLine("\"POC\":{");
                fo.WriteLine("\"decay_rate_at_20_degC\":[{0},{1},{2}],", sd.KPOC1, sd.KPOC2, sd.KPOC3);
                fo.WriteLine("\"temperature_adjustment\":[{0},{1},{2}]", sd.ThKC1, sd.ThKC2, sd.ThKC3);
                fo.WriteLine("}");
                fo.WriteLine("},");
                fo.WriteLine("\"particulate_biogenic_silica\":{");
                fo.WriteLine("\"detrital_flux_from_sources_other_than_algae\":{0},", sd.DetFPSi);
                fo.WriteLine("\"dissolution_of_particulate_biogenic_silica\":{");
                fo.WriteLine("\"first_order_dissolution_rate_at_20_degC\":{0},", sd.KSi);
                fo.WriteLine("\"temperature_adjustment\":{0},", sd.ThSi);
                fo.WriteLine("\"half_sat_const\":{0},", sd.KMPSi);
                fo.WriteLine("\"silica_saturation_concentration_in_pore_water\":{0},", sd.SiSat);
                fo.WriteLine("\"partition_coefficient_for_silica\":{0}", sd.P2Si);
                fo.WriteLine("}");
                fo.WriteLine("}");
                fo.WriteLine("},");

                fo.WriteLine("\"spatially_constant_initial_conditions\":{");
                fo.WriteLine("\"initial_accumulated_benthic_stress\":{0},", sd.CBSt);
                fo.WriteLine("\"initial_sediment_temperature\":{0},", sd.GT);
                fo.WriteLine("\"PON\":[{0},{1},{2}],", sd.CPON1, sd.CPON2, sd.CPON3);
                fo.WriteLine("\"POP\":[{0},{1},{2}],", sd.CPOP1, sd.CPOP2, sd.CPOP3);
                fo.WriteLine("\"POC\":[{0},{1},{2}],", sd.CPOC1, sd.CPOC2, sd.CPOC3);
                fo.WriteLine("\"layer_1\":{");
                fo.WriteLine("\"NH4\":{0}", sd.C1NH4);
                fo.WriteLine("},");
                fo.WriteLine("\"layer_2\":{");
                fo.WriteLine("\"NH4\":{0},", sd.C2NH4);
                fo.WriteLine("\"NO3\":{0},", sd.C2NO3);
                fo.WriteLine("\"PO4\":{0},", sd.C2PO4);
                fo.WriteLine("\"H2S\":{0},", sd.C2H2S);
                fo.WriteLine("\"SUU\":{0},", sd.CPSi);
                fo.WriteLine("\"SAA\":{0}", sd.C2Si);
                fo.WriteLine("}");
                fo.WriteLine("},");

                fo.WriteLine("\"spatially_zones\":[");
                // Zones are written for wq.NSMZ, reading each sd zone array at index i, so every
                // array must hold at least NSMZ elements. Only the last zone's closing brace has
                // no comma.
                for (int i = 0; i < wq.NSMZ; i++)
                {
                    fo.WriteLine("{");
                    fo.WriteLine("\"zone_id\":{0},", sd.IZ[i]);
                    fo.WriteLine("\"total_diagenesis_sediment_thickness\":{0},", sd.Hsed[i]);
                    fo.WriteLine("\"sediment_burial_rate\":{0},", sd.W2[i]);
                    fo.WriteLine("\"diffusion_coef_in_pore_water\":{0},", sd.Dd[i]);
                    fo.WriteLine("\"apparent_diffusion_coef_for_particle_mixing\":{0},", sd.Dp[i]);
                    fo.WriteLine("\"optimal_reaction_velocity_for_nitrification_at_20_degC\":{0},", sd.KNH4[i]);
                    fo.WriteLine("\"factor_to_enhance_magnitude_of_SOD\":{0},", sd.SODmult[i]);
                    fo.WriteLine("\"fraction_of_water_column_refractory\":{");
                    fo.WriteLine("\"PON\":[{0},{1},{2}],", sd.FNRP1[i], sd.FNRP2[i], sd.FNRP3[i]);
                    fo.WriteLine("\"POP\":[{0},{1},{2}],", sd.FPRP1[i], sd.FPRP2[i], sd.FPRP3[i]);
                    fo.WriteLine("\"POC\":[{0},{1},{2}]", sd.FCRP1[i], sd.FCRP2[i], sd.FCRP3[i]);
                    fo.WriteLine("},");
                    fo.WriteLine("\"layer_1\":{");
                    fo.WriteLine("\"reaction_velocity_for_denitrification_at_20_degC\":{0},", sd.KNO31[i]);
                    fo.WriteLine("\"factor_to_enhance_sorption_of_PO4_when_DO_less_than_critical\":{0}", sd.DP1PO4[i]);
                    fo.WriteLine("},");
                    fo.WriteLine("\"layer_2\":{");
                    fo.WriteLine("\"reaction_velocity_for_denitrification_at_20_degC\":{0}", sd.KNO32[i]);
                    fo.WriteLine("}");
                    if (i < wq.NSMZ - 1)
                    {
                        fo.WriteLine("},");
                    }
                    else
                    {
                        fo.WriteLine("}");
                    }
                }
                fo.WriteLine("],");

                fo.WriteLine("\"writing_binary_benthic_flux_rates_output\":{0},", sd.ISSDBIN);
                fo.WriteLine("\"activate_diagnostic_output\":{0},", sd.iZB);
                fo.WriteLine("\"time_series_output\":{");
                fo.WriteLine("\"writing_begin\":{0},", sd.TSMTSB);
                fo.WriteLine("\"writing_end\":{0},", sd.TSMTSE);
                fo.WriteLine("\"writing_interval\":{0},", sd.SMTSDT);
                // number_of_locations is written after the three times, though the reader fetches
                // it first; JObject lookup does not depend on key order.
                fo.WriteLine("\"number_of_locations\":{0},", sd.ISMTS);
                fo.WriteLine("\"locations\":[");
                // When any location array is null the list is written empty, while
                // number_of_locations still gives ISMTS.
                if (sd.ISMTSI != null && sd.ISMTSJ != null && sd.ICSMTS != null)
                {
                    for (int i = 0; i < sd.ISMTS; i++)
                    {
                        // Each location becomes one inner array, e.g. "[10,12,1,0,1]" for I = 10,
                        // J = 12 and three flags. The closing bracket of the last one has no
                        // comma.
                        fo.Write("[{0},{1}", sd.ISMTSI[i], sd.ISMTSJ[i]);
                        for (int j = 0; j < wq.NTSSMV; j++)
                        {
                            fo.Write(",{0}", sd.ICSMTS[i, j]);
                        }
                        if (i < sd.ISMTS - 1)
                        {
                            fo.WriteLine("],");
                        }
                        else
                        {
                            fo.WriteLine("]");
                        }
                    }
                }
                // These lines close the locations list, the time_series_output object and the
                // document.
                fo.WriteLine("]");
                fo.WriteLine("}");
                fo.WriteLine("}");
            }
        }

        /// <summary>
        /// The body is empty because the class holds no instance fields or open resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
