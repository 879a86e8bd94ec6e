/*
 * Reads the water-quality input cards from one text stream into the model's WaterQualityModule,
 * with one reader per card. WaterQualityCards lists the card names C01 to C51, with C02A right
 * after C02, each paired with its header. Every reader follows the same path: it skips comment and
 * header lines, splits the next data line, checks that enough values arrived, copies them into
 * module fields by position, and then either logs an error against efdc.inp or checks the card in.
 * All readers consume the same StreamReader, so they must run in card order. Later cards also
 * depend on counts read earlier: NWQZ from C02 sizes an array in C04, and IWQTS from C06 drives
 * C07.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    #region Cards C01 - C51 - Water Quality Input
    //WQIN Cards: C1 - C51
    public partial class InputWQ3DWC : IDisposable
    {
        #region Create Card List

        /// <summary>
        /// Returns a new list on every call with 52 entries, C01 through C51 plus C02A placed right
        /// after C02, each pairing a card name with its header constant.
        /// </summary>
        public static List<InputCard> WaterQualityCards()
        {
            List<InputCard> list = new List<InputCard>();
            InputCard.AddCard(list, "C01", CardHeader_C1);
            InputCard.AddCard(list, "C02", CardHeader_C2);
            InputCard.AddCard(list, "C02A", CardHeader_C2A);
            InputCard.AddCard(list, "C03", CardHeader_C3);
            InputCard.AddCard(list, "C04", CardHeader_C4);
            InputCard.AddCard(list, "C05", CardHeader_C5);
            InputCard.AddCard(list, "C06", CardHeader_C6);
            InputCard.AddCard(list, "C07", CardHeader_C7);
            InputCard.AddCard(list, "C08", CardHeader_C8);
            InputCard.AddCard(list, "C09", CardHeader_C9);
            InputCard.AddCard(list, "C10", CardHeader_C10);
            InputCard.AddCard(list, "C11", CardHeader_C11);
            InputCard.AddCard(list, "C12", CardHeader_C12);
            InputCard.AddCard(list, "C13", CardHeader_C13);
            InputCard.AddCard(list, "C14", CardHeader_C14);
            InputCard.AddCard(list, "C15", CardHeader_C15);
            InputCard.AddCard(list, "C16", CardHeader_C16);
            InputCard.AddCard(list, "C17", CardHeader_C17);
            InputCard.AddCard(list, "C18", CardHeader_C18);
            InputCard.AddCard(list, "C19", CardHeader_C19);
            InputCard.AddCard(list, "C20", CardHeader_C20);
            InputCard.AddCard(list, "C21", CardHeader_C21);
            InputCard.AddCard(list, "C22", CardHeader_C22);
            InputCard.AddCard(list, "C23", CardHeader_C23);
            InputCard.AddCard(list, "C24", CardHeader_C24);
            InputCard.AddCard(list, "C25", CardHeader_C25);
            InputCard.AddCard(list, "C26", CardHeader_C26);
            InputCard.AddCard(list, "C27", CardHeader_C27);
            InputCard.AddCard(list, "C28", CardHeader_C28);
            InputCard.AddCard(list, "C29", CardHeader_C29);
            InputCard.AddCard(list, "C30", CardHeader_C30);
            InputCard.AddCard(list, "C31", CardHeader_C31);
            InputCard.AddCard(list, "C32", CardHeader_C32);
            InputCard.AddCard(list, "C33", CardHeader_C33);
            InputCard.AddCard(list, "C34", CardHeader_C34);
            InputCard.AddCard(list, "C35", CardHeader_C35);
            InputCard.AddCard(list, "C36", CardHeader_C36);
            InputCard.AddCard(list, "C37", CardHeader_C37);
            InputCard.AddCard(list, "C38", CardHeader_C38);
            InputCard.AddCard(list, "C39", CardHeader_C39);
            InputCard.AddCard(list, "C40", CardHeader_C40);
            InputCard.AddCard(list, "C41", CardHeader_C41);
            InputCard.AddCard(list, "C42", CardHeader_C42);
            InputCard.AddCard(list, "C43", CardHeader_C43);
            InputCard.AddCard(list, "C44", CardHeader_C44);
            InputCard.AddCard(list, "C45", CardHeader_C45);
            InputCard.AddCard(list, "C46", CardHeader_C46);
            InputCard.AddCard(list, "C47", CardHeader_C47);
            InputCard.AddCard(list, "C48", CardHeader_C48);
            InputCard.AddCard(list, "C49", CardHeader_C49);
            InputCard.AddCard(list, "C50", CardHeader_C50);
            InputCard.AddCard(list, "C51", CardHeader_C51);
            return list;
        }
        #endregion

        #region WQ Input Card Reading

        /// <summary>
        /// Reads card C02, whose integer counts such as NWQZ and NTSWQV size later cards, so it
        /// must run before C04 and C07. It takes the whole Model rather than the module because the
        /// WQKDPT conversion needs run-control timing and the level clamp needs model flags.
        /// </summary>
        public static void ReadCard_C02(ref Model model, StreamReader fi, string cardNo)
        {
            WaterQualityModule wq = model.WQModule;
            string[] vals;
            string header;
            string s = "";
            int errors = 0;
            // Set during header skipping and used below to decide whether WQKDPT is rescaled.
            bool isDepthEditedToCFL = false;

            // Skips blank lines and lines starting with C, E, !, *, $ or #, and stops at the first
            // other line or at end of stream; among the readers here, only this one also skips
            // blank lines.
            do
            {
                s = fi.ReadLine();
                // Tested on every line read, including skipped header lines, so the marker can sit
                // in the card's column header; the > 0 test ignores a match at the very first
                // character.
                if (s.IndexOf("NWQKDPT") > 0)
                {
                    isDepthEditedToCFL = true;
                }
            }
            while (!fi.EndOfStream && (s.Trim() == ""|| s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#") ));

            // ParseDataLine splits the line into vals and returns the value count; at least 12
            // values are needed, and a 13th, if present, sets ISRPEM.
            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            if (count >= 12) //Need at very least 12 values
            {
                try
                {
                    wq.IWQLVL = Parse.ParseInt(vals[0], wq.IWQLVL);
                    // The second value goes to legacy_nwqv rather than to a module field.
                    legacy_nwqv =  Parse.ParseInt(vals[1], legacy_nwqv);

                    wq.NWQZ = Parse.ParseInt(vals[2], wq.NWQZ);
                    wq.NWQPS = Parse.ParseInt(vals[3], wq.NWQPS);
                    wq.NWQTD = Parse.ParseInt(vals[4], wq.NWQTD);
                    wq.NWQTS = Parse.ParseInt(vals[5], wq.NWQTS);
                    wq.NTSWQV = Parse.ParseInt(vals[6], wq.NTSWQV);
                    wq.NSMG = Parse.ParseInt(vals[7], wq.NSMG);
                    wq.NSMZ = Parse.ParseInt(vals[8], wq.NSMZ);
                    wq.NTSSMV = Parse.ParseInt(vals[9], wq.NTSSMV);
                    wq.NSMTS = Parse.ParseInt(vals[10], wq.NSMTS);
                    wq.WQKDPT = Parse.ParseFltSafe(vals[11], wq.WQKDPT);

                    if (isDepthEditedToCFL == true)
                    {
                        // Scales WQKDPT by RefTimePeriod * NFLTMT / NTSPTC, evaluated left to
                        // right; for example RefTimePeriod 86400, NFLTMT 1 and NTSPTC 8640 give a
                        // factor of 10, so an input of 0.5 becomes 5.
                        wq.WQKDPT = (float)(model.JsonInputData.RunControl.Timing.RefTimePeriod* model.Timing.NFLTMT / model.JsonInputData.RunControl.Timing.NTSPTC*wq.WQKDPT);
                    }

                    if (count > 12)
                    {
                        wq.ISRPEM = Parse.ParseInt(vals[12], wq.ISRPEM);
                    }

                    // hard-code off detailed WQ for DFlow EVRALIX-EFDC
                    if (model.IsEFDC_EVRALIX && model.IsWaterQualityOn && model.WQModule.IWQLVL > 1)
                    {
                        // Runs after all parsing, so it overrides whatever level the card
                        // supplied.
                        model.WQModule.IWQLVL = 1;
                    }
                }
                catch (Exception ex)
                {
                    string exc = ex.Message;
                    errors++;
                    // Any exception while parsing or converting ends up here; the third argument 2
                    // separates this case from the too-few-values case below, which passes 1.
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                // Too few values: no field is assigned and the error is logged with 1 in place of
                // 2.
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                // A card is checked in only when it produced no error.
                InputMaster.AddToCheckin(cardNo);
            }
        }
        /// <summary>
        /// Reads card C02A: one integer per water-quality class, stored as that class's ISTRWQ in
        /// class order. Extra values are ignored, fewer than the class count is logged and nothing
        /// is set, and with an empty class list any line passes with nothing assigned.
        /// </summary>
        public static void ReadCard_C02A(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            // From this reader on, the skip loop does not skip blank lines, so an empty line is
            // handed to ParseDataLine as the data line.
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            if (count >= wq.Classes.Count) //Need one value per class
            {
                try
                {
                    for (int i = 0; i < wq.Classes.Count; i++)
                    {
                        wq.Classes[i].ISTRWQ = Parse.ParseInt(vals[i], wq.Classes[i].ISTRWQ);
                    }
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }

        }
        /// <summary>
        /// Reads card C03: eight integer switches mapped by position, IWQDT from the first value
        /// through IWQVLIM from the ninth.
        /// </summary>
        public static void ReadCard_C03(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            // count > 8 means at least nine values; fewer is logged and no field is changed.
            if (count > 8) //Need at very least 9 values
            {
                try
                {
                    wq.IWQDT = Parse.ParseInt(vals[0], wq.IWQDT);
                    wq.IWQM = Parse.ParseInt(vals[1], wq.IWQM);
                    wq.IWQBEN = Parse.ParseInt(vals[2], wq.IWQBEN);
                    wq.IWQSI = Parse.ParseInt(vals[3], wq.IWQSI);
                    wq.IWQSRP = Parse.ParseInt(vals[5], wq.IWQSRP);
                    wq.IWQSTOX = Parse.ParseInt(vals[6], wq.IWQSTOX);
                    wq.IWQKA = Parse.ParseInt(vals[7], wq.IWQKA);
                    wq.IWQVLIM = Parse.ParseInt(vals[8], wq.IWQVLIM);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        /// <summary>
        /// Reads card C04: needs 8 values and stores positions 1 to 7, WQHRAVG as a float and the
        /// others as integers.
        /// </summary>
        public static void ReadCard_C04(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            if (count >= 8) //Need 8 values
            {
                try
                {
                    wq.IWQNC = Parse.ParseInt(vals[1], wq.IWQNC);
                    wq.IWQRST = Parse.ParseInt(vals[2], wq.IWQRST);
                    wq.NDMWQ = Parse.ParseInt(vals[3], wq.NDMWQ);
                    wq.LDMWQ = Parse.ParseInt(vals[4], wq.LDMWQ);
                    wq.WQHRAVG = Parse.ParseFltSafe(vals[5], wq.WQHRAVG);
                    wq.NDLTAVG = Parse.ParseInt(vals[6], wq.NDLTAVG);
                    wq.IDNOTRVA = Parse.ParseInt(vals[7], wq.IDNOTRVA);

                    // Sizes WQC47 to 7 x 2 x (NWQZ + 1) using NWQZ from C02, so C02 must already
                    // have been read; with NWQZ 3 the last dimension is 4. A failure here is
                    // logged like a parse error.
                    ArrayResize.Resize3D(ref wq.SubModules.SD.WQC47, 7, 2, wq.NWQZ + 1);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        /// <summary>
        /// Reads card C05: nine switches mapped by position, all stored as integers.
        /// </summary>
        public static void ReadCard_C05(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            if (count >= 9) //Need 9 values
            {
                try
                {
                    wq.IWQICI = Parse.ParseInt(vals[0], wq.IWQICI);
                    wq.IWQAGR = Parse.ParseInt(vals[1], wq.IWQAGR);
                    wq.IWQSTL = Parse.ParseInt(vals[2], wq.IWQSTL);
                    wq.IWQSUN = Parse.ParseInt(vals[3], wq.IWQSUN);
                    wq.IWQPSL = Parse.ParseInt(vals[4], wq.IWQPSL);
                    wq.IWQNPL = Parse.ParseInt(vals[5], wq.IWQNPL);
                    // ISDIURDO is given 0 as its default, instead of its current value as its
                    // neighbours are.
                    wq.ISDIURDO = Parse.ParseInt(vals[6], 0);
                    // WQDIUDT is parsed as a float and cast to int, which truncates toward zero:
                    // 2.7 becomes 2.
                    wq.WQDIUDT = (int)Parse.ParseFltSafe (vals[7],0);
                    wq.IWQZONES = Parse.ParseInt(vals[8], wq.IWQZONES);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        /// <summary>
        /// Reads card C06: IWQTS, which C07 uses as the number of cell entries to read, two times
        /// parsed as doubles, an interval, and four integer flags.
        /// </summary>
        public static void ReadCard_C06(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            if (count >= 8) //Need 8 values
            {
                try
                {
                    wq.IWQTS = Parse.ParseInt(vals[0], wq.IWQTS);
                    wq.TWQTSB = Parse.ParseDblSafe(vals[1], wq.TWQTSB);
                    wq.TWQTSE = Parse.ParseDblSafe(vals[2], wq.TWQTSE);
                    // WQTSDT is parsed as a double and cast to int, so an interval of 0.5 becomes
                    // 0.
                    wq.WQTSDT = (int) Parse.ParseDblSafe(vals[3], wq.WQTSDT);
                    wq.isWQAVG = Parse.ParseInt(vals[4], wq.isWQAVG);
                    wq.isWQMIN = Parse.ParseInt(vals[5], wq.isWQMIN);
                    wq.isWQMAX = Parse.ParseInt(vals[6], wq.isWQMAX);
                    wq.isCOMP = Parse.ParseInt(vals[7], wq.isCOMP);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        /// <summary>
        /// Reads card C07, a list of cells with their selected variable indices. Each entry spans
        /// two data lines: the first holds I, J and the first indices, and the second continues the
        /// same index list. WQTS_Ind rows are filled only for cells the grid resolves, and IWQTS is
        /// then reset to that number.
        /// </summary>
        public static void ReadCard_C07(Model model, StreamReader fi, string cardNo)
        {
            WaterQualityModule wq = model.WQModule;

            // With IWQTS below 1, set by C06, no line is consumed, so any data lines present would
            // be read by the next reader instead.
            if (wq.IWQTS < 1)
                return;

            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);

            // Allocated with IWQTS rows and NTSWQV + 1 columns; reallocating discards indices from
            // any earlier read, and WQTS_Cells is emptied to match.
            wq.WQTS_Ind = new int[wq.IWQTS, wq.NTSWQV + 1];
            wq.WQTS_Cells.Clear();
            if (count > 1) //Need at very least 2 values for i, j
            {
                Cell c = null;
                int counter = 0;
                for (int i = 0; i < wq.IWQTS; i++)
                {
                    // The first entry's line was already read by the skip loop; every later entry
                    // starts with a fresh line.
                    if (i > 0)
                    {
                        count = InputUtilities.ReadDataLine(fi, out vals, out header);
                    }

                    // When Grid.Cell gives null for the I, J pair, the entry is dropped, but its
                    // continuation line is still consumed in the else branch so the stream stays
                    // aligned.
                    c = model.Grid.Cell(Parse.ParseInt(vals[0]), Parse.ParseInt(vals[1]));
                    if (c != null)
                    {
                        counter++;
                        wq.WQTS_Cells.Add(c);
                        int qq = 0;
                        for (int q = 2; q < vals.Length; q++)
                        {
                            if (qq < wq.NTSWQV)
                            {
                                // Writes into row counter - 1, so rows stay packed with no gaps
                                // for dropped cells.
                                wq.WQTS_Ind[counter - 1, qq] = Parse.ParseInt(vals[q], wq.WQTS_Ind[counter - 1, qq]);
                            }
                            qq++;
                        }
                        // Reads the continuation line for this cell; qq carries on from where the
                        // first line stopped.
                        count = InputUtilities.ReadDataLine(fi, out vals, out header);
                        for (int q = 0; q < vals.Length; q++)
                        {
                            if (qq < wq.NTSWQV)
                            {
                                wq.WQTS_Ind[counter - 1, qq] = Parse.ParseInt(vals[q], wq.WQTS_Ind[counter - 1, qq]);
                            }
                            qq++;
                        }
                    }
                    else
                    {
                        // Consumes the continuation line of a dropped cell without storing
                        // anything.
                        InputUtilities.ReadDataLine(fi, out vals, out header);
                    }
                }
                // IWQTS can only shrink here; WQTS_Ind keeps its original row count, and unused
                // rows stay zero.
                wq.IWQTS = counter; //All loading cells 
            }
        }
        // Constants for QSTOX and Half-Saturations
        public static void ReadCard_C08(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {

            // Set before any reading: 10 equals the nine half-saturations plus STOX, and 14 adds
            // the four CO2 values read when the card holds 14 or more values; NWQV above 21
            // selects the larger size.
            wq.WQGroupsN[8] = 10;
            if (wq.NWQV > 21)
                wq.WQGroupsN[8] += 4;

            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            // The first nine values are required; a tenth, if present, sets STOX.
            if (count >= 9) //Need 9 values
            {
                try
                {
                    wq.KHNc = Parse.ParseFltSafe(vals[0], wq.KHNc);
                    wq.KHNd = Parse.ParseFltSafe(vals[1], wq.KHNd);
                    wq.KHNg = Parse.ParseFltSafe(vals[2], wq.KHNg);
                    wq.KHNm = Parse.ParseFltSafe(vals[3], wq.KHNm);
                    wq.KHPc = Parse.ParseFltSafe(vals[4], wq.KHPc);
                    wq.KHPd = Parse.ParseFltSafe(vals[5], wq.KHPd);
                    wq.KHPg = Parse.ParseFltSafe(vals[6], wq.KHPg);
                    wq.KHPm = Parse.ParseFltSafe(vals[7], wq.KHPm);
                    wq.KHS = Parse.ParseFltSafe (vals[8], wq.KHS);

                    if (count > 9)
                    {
                        wq.STOX = Parse.ParseFltSafe(vals[9], wq.STOX);
                    }
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            // Checked apart from the first block, so a line of 14 or more values also fills the
            // four CO2 constants from positions 10 to 13; a failure here adds a second error for
            // the same card.
            if (count >= 14)
            {
                try
                {
                    wq.WQKHCO2C = Parse.ParseFltSafe(vals[10], wq.WQKHCO2C);
                    wq.KHCO2D= Parse.ParseFltSafe(vals[11], wq.KHCO2D);
                    wq.KHCO2G = Parse.ParseFltSafe(vals[12], wq.KHCO2G);
                    wq.KHCO2M = Parse.ParseFltSafe(vals[13], wq.KHCO2M);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        // Constants for KEBOD and Chlorophyll & DO Stoichiometry
        public static void ReadCard_C09(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            // There is no count check up front: a line with fewer than two values throws on
            // vals[1] and is logged through the catch.
            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);

            try
            {
                // The first value is skipped; KeChl is read from the second in both layouts.
                wq.KeChl = Parse.ParseFltSafe(vals[1], wq.KeChl);
                // The value count picks the layout. With 10 to 12 values, KeChle is fixed at 1 and
                // KeDOC at 0, CChl uses positions 2 to 5, DOPT uses 6 to 9, and an 11th value
                // gives KePOC. With fewer than 10 values, only KeChl is read.
                if (count >= 10 && count < 13)
                {
                    wq.KeChle = 1;
                    wq.KeDOC = 0;

                    wq.CChlc = Parse.ParseFltSafe(vals[2], wq.CChlc);
                    wq.CChld = Parse.ParseFltSafe(vals[3], wq.CChld);
                    wq.CChlg = Parse.ParseFltSafe(vals[4], wq.CChlg);
                    wq.CChlm = Parse.ParseFltSafe(vals[5], wq.CChlm);

                    wq.DOPTc = Parse.ParseFltSafe(vals[6], wq.DOPTc);
                    wq.DOPTd = Parse.ParseFltSafe(vals[7], wq.DOPTd);
                    wq.DOPTg = Parse.ParseFltSafe(vals[8], wq.DOPTg);
                    wq.DOPTm = Parse.ParseFltSafe(vals[9], wq.DOPTm);

                    if (count >= 11)
                    {
                        wq.KePOC = Parse.ParseFltSafe(vals[10], wq.KePOC);
                    }
                }
                else if (count >= 13)
                {
                    // With 13 or more values, KeChle, KePOC and KeDOC come first at positions 2 to
                    // 4, which shifts CChl to 5 to 8 and DOPT to 9 to 12.
                    wq.KeChle = Parse.ParseFltSafe(vals[2], wq.KeChle);
                    wq.KePOC = Parse.ParseFltSafe(vals[3], wq.KePOC);
                    wq.KeDOC = Parse.ParseFltSafe(vals[4], wq.KeDOC);

                    // A KeChle of zero or less is replaced by 1.
                    if (wq.KeChle <= 0)
                    {
                        wq.KeChle = 1F;
                    }

                    wq.CChlc = Parse.ParseFltSafe (vals[5], wq.CChlc);
                    wq.CChld = Parse.ParseFltSafe(vals[6], wq.CChld);
                    wq.CChlg = Parse.ParseFltSafe(vals[7], wq.CChlg);
                    wq.CChlm = Parse.ParseFltSafe(vals[8], wq.CChlm);

                    wq.DOPTc = Parse.ParseFltSafe(vals[9], wq.DOPTc);
                    wq.DOPTd = Parse.ParseFltSafe(vals[10], wq.DOPTd);
                    wq.DOPTg = Parse.ParseFltSafe(vals[11], wq.DOPTg);
                    wq.DOPTm = Parse.ParseFltSafe(vals[12], wq.DOPTm);
                }

                // Applied after either layout and also when neither ran: any CChl ratio of zero or
                // less, whether read or left over, becomes 0.067.
                if (wq.CChlc <= 0)
                {
                    wq.CChlc = 0.067F;
                }
                if (wq.CChld <= 0)
                {
                    wq.CChld = 0.067F;
                }
                if (wq.CChlg <= 0)
                {
                    wq.CChlg = 0.067F;
                }
                if (wq.CChlm <= 0)
                {
                    wq.CChlm = 0.067F;
                }

            }
            catch
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        // Constants for Light Extinction
        public static void ReadCard_C10(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            // Reads card C10: nine values are required, and a tenth, when present, sets SIceAdj.
            if (count >= 9) //Need 9 values
            {
                try
                {
                    wq.I0 = Parse.ParseFltSafe(vals[0], wq.I0);
                    wq.IsMIN = Parse.ParseFltSafe(vals[1], wq.IsMIN);
                    wq.FD = Parse.ParseFltSafe(vals[2], wq.FD);
                    wq.CIa = Parse.ParseFltSafe(vals[3], wq.CIa);
                    wq.CIb = Parse.ParseFltSafe(vals[4], wq.CIb);
                    wq.CIc = Parse.ParseFltSafe(vals[5], wq.CIc);
                    wq.CIm = Parse.ParseFltSafe(vals[6], wq.CIm);
                    wq.ReaAdj = Parse.ParseFltSafe(vals[7], wq.ReaAdj);
                    wq.PARadj = Parse.ParseFltSafe(vals[8], wq.PARadj);
                    if (count > 9)
                    {
                        wq.SIceAdj = Parse.ParseFltSafe(vals[9], wq.SIceAdj);
                    }
                    // SIceAdj must lie in (0, 1]; anything else, including the current value when
                    // no tenth column was given, becomes 0.1, so 1.5 gives 0.1 while 1.0 is kept.
                    if (wq.SIceAdj <= 0f || wq.SIceAdj > 1f)
                    {
                        wq.SIceAdj = 0.1f;
                    }
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        // Constants for Temperature Multipliers
        public static void ReadCard_C11(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            // Reads card C11: ten values map in pairs, TM*1 then TM*2, for the c, d, g, m and p
            // groups in that order; fewer than ten is logged and nothing is set.
            if (count >= 10) //Need 10 values
            {
                try
                {
                    wq.TMc1 = Parse.ParseFltSafe(vals[0], wq.TMc1);
                    wq.TMc2 = Parse.ParseFltSafe(vals[1], wq.TMc2);
                    wq.TMd1 = Parse.ParseFltSafe(vals[2], wq.TMd1);
                    wq.TMd2 = Parse.ParseFltSafe(vals[3], wq.TMd2);
                    wq.TMg1 = Parse.ParseFltSafe(vals[4], wq.TMg1);
                    wq.TMg2 = Parse.ParseFltSafe(vals[5], wq.TMg2);
                    wq.TMm1 = Parse.ParseFltSafe(vals[6], wq.TMm1);
                    wq.TMm2 = Parse.ParseFltSafe(vals[7], wq.TMm2);
                    wq.TMp1 = Parse.ParseFltSafe(vals[8], wq.TMp1);
                    wq.TMp2 = Parse.ParseFltSafe(vals[9], wq.TMp2);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }
        }
        // Constants for Temperature Multipliers
        public static void ReadCard_C12(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errors = 0;
            string[] vals;
            string header;
            string s = "";
            do
            {
                s = fi.ReadLine();
            }
            while (!fi.EndOfStream && (s.StartsWith("C") || s.StartsWith("E") || s.StartsWith("!") || s.StartsWith("*") || s.StartsWith("$") || s.StartsWith("#")));

            int count = InputUtilities.ParseDataLine(s, out vals, out header, true);
            // Reads card C12: count > 9 is the same ten-value minimum as in C11, and the KTG
            // values follow the same pair order, KTG1 then KTG2 for c, d, g, m and p.
            if (count > 9) //Need 10 values
            {
                try
                {
                    wq.KTG1c = Parse.ParseFltSafe(vals[0], wq.KTG1c);
                    wq.KTG2c = Parse.ParseFltSafe(vals[1], wq.KTG2c);
                    wq.KTG1d = Parse.ParseFltSafe(vals[2], wq.KTG1d);
                    wq.KTG2d = Parse.ParseFltSafe(vals[3], wq.KTG2d);
                    wq.KTG1g = Parse.ParseFltSafe(vals[4], wq.KTG1g);
                    wq.KTG2g = Parse.ParseFltSafe(vals[5], wq.KTG2g);
                    wq.KTG1m = Parse.ParseFltSafe(vals[6], wq.KTG1m);
                    wq.KTG2m = Parse.ParseFltSafe(vals[7], wq.KTG2m);
                    wq.KTG1p = Parse.ParseFltSafe(vals[8], wq.KTG1p);
                    wq.KTG2p = Parse.ParseFltSafe(vals[9], wq.KTG2p);
                }
                catch
                {
                    errors++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (errors == 0)
            {
                InputMaster.AddToCheckin(cardNo);
            }

        }
        #endregion

    }
    #endregion
}
