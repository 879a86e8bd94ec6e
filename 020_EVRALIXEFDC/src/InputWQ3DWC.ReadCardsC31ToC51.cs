using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using BoundaryCell = EVRALIX.Data.InputDataModels.BoundaryConditions.BoundaryCell;


namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// Reads the number of open boundary cells on the south, west, east and north faces, which
        /// sets how many rows the later face cards read. It needs four values. A short line is
        /// logged with code 1 and a parse failure with code 2, and the card is checked in only when
        /// neither happens.
        /// </summary>
        public static void ReadCard_C31(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errorCnt = 0;
            string[] words = null;
            string str = "";

            string comment = "";

            // Lines starting with a comment character are skipped. At end of stream the last line
            // is used whatever it starts with.
            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*")  || str.StartsWith("$")  || str.StartsWith("#")));

            int pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (pieces >= 4)
            {
                try
                {
                    wq.NWQOBS = EVRALIX.Common.Parse.ParseInt(words[0], wq.NWQOBS);
                    wq.NWQOBW = EVRALIX.Common.Parse.ParseInt(words[1], wq.NWQOBW);
                    wq.NWQOBE = EVRALIX.Common.Parse.ParseInt(words[2], wq.NWQOBE);
                    wq.NWQOBN = EVRALIX.Common.Parse.ParseInt(words[3], wq.NWQOBN);
                }
                catch
                {
                    errorCnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                errorCnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            if (errorCnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        public static void ReadOpenBoundary(ref WaterQualityModule wq, StreamReader fi, String cardNo, int Length, FaceType face)
        {
            string[] words;

            string comment = "";
            int cnt = 0;
            int pieces = 0;
            string str = "";
            const int numWords = 21; // This counts the Comments as a word
            var bcCnt = 0;

            // Unlike the simpler card readers, a line starting with "C-" counts as data here and
            // is not skipped.
            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (!str.StartsWith("C-") && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#"))));

            pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (words == null) return;

            for (int i = 0; i < Length; i++)
            {
                if (pieces >= numWords)
                {
                    bcCnt++;
                    var wqbc = new WQ_OBC();
                    wqbc.Face = face;
                    wqbc.IWQCB = EVRALIX.Common.Parse.ParseInt(words[0], wqbc.IWQCB);
                    wqbc.JWQCB = EVRALIX.Common.Parse.ParseInt(words[1], wqbc.JWQCB);
                    wqbc.IWQOB = new int[legacy_nwqv];
                    for (int j = 0; j < legacy_nwqv; j++)
                    {
                        wqbc.IWQOB[j] = EVRALIX.Common.Parse.ParseInt(words[2 + j], wqbc.IWQOB[j]);
                    }
                    wq.bcCells.Add(wqbc);
                }
                else
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 1);
                }

                // Checkin sits inside the loop, so it runs once per row until the first short row
                // is met.
                if (cnt == 0)
                    InputMaster.AddToCheckin(cardNo);

                // The next row is read after the current one is handled, so once Length rows are
                // done one more line is still taken from the stream, and the next card reader
                // never sees it.
                str = fi.ReadLine();
                pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

                if (words == null) break;
            }
        }
        public static void ReadConstantBoundary(ref WaterQualityModule wq, StreamReader fi, string cardNo, int index, FaceType face)
        {
            string[] words;

            string comment = "";
            string str = "";
            int cnt = 0;
            int pieces, i, j;
            bool loop = true;

            if ((face == FaceType.South ? wq.NWQOBS : face == FaceType.West ? wq.NWQOBW : face == FaceType.East ? wq.NWQOBE : wq.NWQOBN) > 0)
            {
                do
                    str = fi.ReadLine();
                while (!fi.EndOfStream && (!str.StartsWith("C-") && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#"))));

                pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

                if (words == null) return;

                if (words != null)
                {
                    while (loop)
                    {
                        i = EVRALIX.Common.Parse.ParseInt(words[0].ToString(), 0);
                        j = EVRALIX.Common.Parse.ParseInt(words[1].ToString(), 0);
                        //find the correct boundary condition cell
                        foreach (var bc in wq.bcCells)
                        {
                            if (bc.Face == face)
                            {
                                ArrayResize.Resize2D<float>(ref bc.WQOBC, 2, legacy_nwqv);
                                if (bc.IWQCB == i && bc.JWQCB == j)
                                {
                                    for (int k = 0; k < (words.Length - 2); k++)
                                    {
                                        bc.WQOBC[index][k] = EVRALIX.Common.Parse.ParseFltSafe(words[2 + k], bc.WQOBC[index][k]);
                                    }

                                    str = fi.ReadLine();
                                    words = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int k = 0; k < words.Length; k++)
                                    {
                                        bc.WQOBC[index][k + 6] = EVRALIX.Common.Parse.ParseFltSafe(words[k], bc.WQOBC[index][k + 6]);
                                    }
                                    str = fi.ReadLine();
                                    words = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int k = 0; k < words.Length; k++)
                                    {
                                        bc.WQOBC[index][k + 12] = EVRALIX.Common.Parse.ParseFltSafe(words[k], bc.WQOBC[index][k + 12]);
                                    }
                                    break; //exit foreach
                                }
                            }
                        }

                        str = fi.ReadLine();
                        words = str.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        // The loop ends when the line after a record starts with one of the
                        // parser's comment characters. A row that matches no cell uses up just
                        // that one line.
                        if (EVRALIX.Common.Parse.Comments.Contains(str[0]))
                            loop = false;
                    }
                }
                else
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            if (cnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads the south face cells, with the count taken from card C31.
        /// </summary>
        public static void ReadCard_C32(ref WaterQualityModule wq, StreamReader fi, string cardNo, bool ParamsOnly = false)
        {
            Model m = wq.Model;

            ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBS, FaceType.South);
        }

        /// <summary>
        /// Set 0 and set 1 for the south face come from two separate cards. The west, east and
        /// north cards below follow the same pattern.
        /// </summary>
        public static void ReadCard_C33(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 0, FaceType.South);
        }
        public static void ReadCard_C34(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 1, FaceType.South);
        }

        public static void ReadCard_C35(ref WaterQualityModule wq, StreamReader fi, string cardNo, bool ParamsOnly = false)
        {
            Model m = wq.Model;

            ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBW, FaceType.West);
        }

        public static void ReadCard_C36(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 0, FaceType.West);
        }
        public static void ReadCard_C37(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 1, FaceType.West);
        }

        public static void ReadCard_C38(ref WaterQualityModule wq, StreamReader fi, string cardNo, bool ParamsOnly = false)
        {
            Model m = wq.Model;

            ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBE, FaceType.East);
        }

        public static void ReadCard_C39(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 0, FaceType.East);
        }
        public static void ReadCard_C40(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 1, FaceType.East);
        }

        public static void ReadCard_C41(ref WaterQualityModule wq, StreamReader fi, string cardNo, bool ParamsOnly = false)
        {
            Model m = wq.Model;

            ReadOpenBoundary(ref wq, fi, cardNo, wq.NWQOBN, FaceType.North);
        }

        public static void ReadCard_C42(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 0, FaceType.North);
        }
        public static void ReadCard_C43(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            ReadConstantBoundary(ref wq, fi, cardNo, 1, FaceType.North);
        }

        /// <summary>
        /// Reads 23 initial concentrations over three lines of 6, 7 and 10 values into IC0[0..5],
        /// [6..12] and [13..22], and copies each to the matching water column class.
        /// </summary>
        public static void ReadCard_C44(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            string[] words;

            string str = "";
            int pieces, j;
            int cnt = 0;
            string comment = "";
            // A new array is made on every call, so any value that fails to parse falls back to 0
            // and not to an earlier read.
            wq.IC0 = new float[23];

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")));

            pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (pieces >= 6)
            {
                for (j = 0; j < 6; j++)
                {
                    try
                    {
                        // Each value has its own try block, so one failed parse or class lookup
                        // skips only that value and the rest are still read.
                        wq.IC0[j] = EVRALIX.Common.Parse.ParseFltSafe(words[j], wq.IC0[j]);
                        ((WaterColumnClass)wq.Classes[j]).InitialConditions.IcConstant = wq.IC0[j];
                    }
                    catch
                    {
                        cnt++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2);
                    }
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 7)
            {
                for (j = 0; j < 7; j++)
                {
                    try
                    {
                        wq.IC0[j + 6] = EVRALIX.Common.Parse.ParseFltSafe(words[j], wq.IC0[j + 6]);
                        ((WaterColumnClass)wq.Classes[j + 6]).InitialConditions.IcConstant = wq.IC0[j + 6];
                    }
                    catch
                    {
                        cnt++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2);
                    }
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 10)
            {
                for (j = 0; j < 10; j++)
                {
                    try
                    {
                        wq.IC0[j + 13] = EVRALIX.Common.Parse.ParseFltSafe(words[j], wq.IC0[j + 13]);
                        // The tenth value on the third line is stored both as IC0[22] and as Bmin.
                        if (j == 9) wq.Bmin = EVRALIX.Common.Parse.ParseFltSafe(words[j], wq.Bmin);

                        // Only the first 13 classes are set without checks. From index 13 on, a
                        // class is set only when both NWQV and the class list reach that index.
                        if ((j + 13) < wq.NWQV && (j + 13) < wq.Classes.Count)
                        {
                            ((WaterColumnClass)wq.Classes[j + 13]).InitialConditions.IcConstant = wq.IC0[j + 13];
                        }
                    }
                    catch
                    {
                        cnt++;
                        InputMaster.AddToErrorLog(cardNo, 1, 2);
                    }
                }
            }
            else
                InputMaster.AddToErrorLog(cardNo, 1, 1);

            if (cnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads 13 values: four values each of PM, BMR and PRR, in the order c, d, g, m, followed
        /// by Keb.
        /// </summary>
        public static void ReadCard_C45(ref WaterQualityModule wq, ref PhytoplanktonModule phyto, StreamReader fi, string cardNo)
        {
            int errorCnt = 0;
            string[] words;

            string str = "";
            string comment = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")));

            int pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (pieces >= 13)
            {
                try
                {
                    wq.PMc = EVRALIX.Common.Parse.ParseFltSafe(words[0], wq.PMc);
                    wq.PMd = EVRALIX.Common.Parse.ParseFltSafe(words[1], wq.PMd);
                    wq.PMg = EVRALIX.Common.Parse.ParseFltSafe(words[2], wq.PMg);
                    wq.PMm = EVRALIX.Common.Parse.ParseFltSafe(words[3], wq.PMm);
                    wq.BMRc = EVRALIX.Common.Parse.ParseFltSafe(words[4], wq.BMRc);
                    wq.BMRd = EVRALIX.Common.Parse.ParseFltSafe(words[5], wq.BMRd);
                    wq.BMRg = EVRALIX.Common.Parse.ParseFltSafe(words[6], wq.BMRg);
                    wq.BMRm = EVRALIX.Common.Parse.ParseFltSafe(words[7], wq.BMRm);
                    wq.PRRc = EVRALIX.Common.Parse.ParseFltSafe(words[8], wq.PRRc);
                    wq.PRRd = EVRALIX.Common.Parse.ParseFltSafe(words[9], wq.PRRd);
                    wq.PRRg = EVRALIX.Common.Parse.ParseFltSafe(words[10], wq.PRRg);
                    wq.PRRm = EVRALIX.Common.Parse.ParseFltSafe(words[11], wq.PRRm);
                    wq.Keb = EVRALIX.Common.Parse.ParseFltSafe(words[12], wq.Keb);
                }
                catch
                {
                    errorCnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                errorCnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            if (errorCnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads settling rates and ReaAdj, and also copies them into the phytoplankton classes and
        /// kinetic zone 0.
        /// </summary>
        public static void ReadCard_C46(ref WaterQualityModule wq, ref PhytoplanktonModule phyto, StreamReader fi, string cardNo)
        {
            int errorCnt = 0;
            string[] words;

            string str = "";
            string comment = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*")  || str.StartsWith("$")  || str.StartsWith("#")));

            int pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            // At least eight values are needed, which is the same as pieces >= 8.
            if (pieces > 7)
            {
                try
                {
                    // float.TryParse writes 0 to the field when a value does not parse. The
                    // ParseFltSafe calls below fall back to their second argument instead.
                    float.TryParse(words[0], out wq.WSc);
                    float.TryParse(words[1], out wq.WSd);
                    float.TryParse(words[2], out wq.WSg);
                    float.TryParse(words[3], out wq.WSrp);
                    float.TryParse(words[4], out wq.WSlp);
                    float.TryParse(words[5], out wq.WSs);
                    float.TryParse(words[6], out wq.WSm);
                    float.TryParse(words[7], out wq.ReaAdj);
                    // The first three settling values are also copied to phytoplankton classes 0
                    // to 2, with 0 as the fallback.
                    for (int i = 0; i < 3; i++)
                        phyto.Classes[i].settling_velocity = EVRALIX.Common.Parse.ParseFltSafe(words[i], 0);

                    // Words 3, 4, 5 and 7 are copied into rows 8, 9, 10 and 3 of kinetic zone 0,
                    // and word 6 goes to phytoplankton class 3.
                    wq.KineticZones[8, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[3], wq.KineticZones[8, 0]);
                    wq.KineticZones[9, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[4], wq.KineticZones[9, 0]);
                    wq.KineticZones[10, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[5], wq.KineticZones[10, 0]);
                    wq.KineticZones[3, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[7], wq.KineticZones[3, 0]);
                    phyto.Classes[3].settling_velocity = EVRALIX.Common.Parse.ParseFltSafe(words[6], phyto.Classes[3].settling_velocity);

                }
                catch
                {
                    errorCnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                errorCnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            if (errorCnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads six benthic flux values and an optional seventh, STEMFAC. The same values are
        /// mirrored into WQC47 for zone 0.
        /// </summary>
        public static void ReadCard_C47(ref WaterQualityModule wq, StreamReader fi, string cardNo)
        {
            int errorCnt = 0;
            string[] words;

            string str = "";
            string comment = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")));

            int pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (pieces >= 6)
            {
                try
                {
                    SedimentDiagenesisModule sd = wq.SubModules.SD;

                    wq.FPO4 = EVRALIX.Common.Parse.ParseFltSafe(words[0], wq.FPO4);
                    wq.FNH4 = EVRALIX.Common.Parse.ParseFltSafe(words[1], wq.FNH4);
                    wq.FNO3 = EVRALIX.Common.Parse.ParseFltSafe(words[2], wq.FNO3);
                    wq.FSAD = EVRALIX.Common.Parse.ParseFltSafe(words[3], wq.FSAD);
                    wq.FCOD = EVRALIX.Common.Parse.ParseFltSafe(words[4], wq.FCOD);
                    wq.SOD = EVRALIX.Common.Parse.ParseFltSafe(words[5], wq.SOD);
                    if (pieces > 6) wq.STEMFAC = EVRALIX.Common.Parse.ParseFltSafe(words[6], wq.STEMFAC);
                    for (int i = 0; i < 6; i++)
                        sd.WQC47[i, 0, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[i], sd.WQC47[i, 0, 0]);

                    // With only six values, WQC47[6] keeps its previous value but still goes
                    // through the checks below.
                    if (pieces > 6) sd.WQC47[6, 0, 0] = EVRALIX.Common.Parse.ParseFltSafe(words[6], sd.WQC47[6, 0, 0]);
                    if (wq.NSMZ > 0)
                    {
                        // With sediment zones in use, a temperature factor outside the range 1 to
                        // 2 falls back to 1.065, so 0 or 2.5 both become 1.065. The benthic flag
                        // check below runs afterwards and wins, setting it to 1.
                        if (sd.WQC47[6, 0, 0] < 1 || sd.WQC47[6, 0, 0] > 2)
                            sd.WQC47[6, 0, 0] = (float)1.065;
                    }
                    if (wq.IWQBEN == 1)
                        sd.WQC47[6, 0, 0] = 1;
                }
                catch
                {
                    errorCnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                errorCnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            if (errorCnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads point source loads. The first line holds a count and NPSTMSR. Each source then
        /// takes three lines: I, J, K, series index, constant flow and six concentrations, followed
        /// by two lines of further concentrations.
        /// </summary>
        public static void ReadCard_C48(ref WaterQualityModule wqModel, StreamReader fi, string cardNo)
        {
            int errorCnt = 0;

            int k;
            string[] words;

            string comment = "";
            string str = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*") || str.StartsWith("$")  || str.StartsWith("#")));

            int pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

            if (pieces >= 2)
            {
                try
                {
                    if (words != null)
                    {
                        int NPSTMSR_old = EVRALIX.Common.Parse.ParseInt(words[0], 0);
                        wqModel.NPSTMSR = EVRALIX.Common.Parse.ParseInt(words[1], wqModel.NPSTMSR);
                        // Each call replaces the list, so point sources from an earlier read are
                        // dropped.
                        wqModel.psCells = new List<WQ_PointSource>();

                        do
                            str = fi.ReadLine();
                        while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*")  || str.StartsWith("$")  || str.StartsWith("#")));

                        pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);

                        // A source is counted only when its first line has at least 11 pieces. The
                        // count is capped by both the current NWQPS and the first value on the
                        // card.
                        for (int i = 0; i < (wqModel.NWQPS) && i < NPSTMSR_old; )
                        {
                            WQ_PointSource wqpsC = new WQ_PointSource();
                            // ConWQ gets NWQV + 2 slots.
                            ArrayResize.Resize1D<float>(ref wqpsC.ConWQ, wqModel.NWQV + 2);

                            // The first source uses the line already read above. Every later
                            // source starts on a fresh line.
                            if (i > 0) pieces = InputUtilities.ReadDataLine(fi, out words, out comment);

                            if (pieces >= 11)
                            {
                                i++;

                                wqpsC.IPS = EVRALIX.Common.Parse.ParseInt(words[0], wqpsC.IPS);
                                wqpsC.JPS = EVRALIX.Common.Parse.ParseInt(words[1], wqpsC.JPS);
                                wqpsC.KPS = EVRALIX.Common.Parse.ParseInt(words[2], wqpsC.KPS);
                                wqpsC.ICSER8 = EVRALIX.Common.Parse.ParseInt(words[3], wqpsC.ICSER8);
                                wqpsC.ConQ = EVRALIX.Common.Parse.ParseFltSafe(words[4], wqpsC.ConQ);
                                wqpsC.QConst = (float)wqpsC.ConQ;

                                for (k = 0; k < 6; k++)
                                    wqpsC.ConWQ[k] = EVRALIX.Common.Parse.ParseFltSafe(words[5 + k], wqpsC.ConWQ[k]);
                            }
                            else
                            {
                                errorCnt++;
                                InputMaster.AddToErrorLog(cardNo, 1, 1);
                                break;
                            }

                            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
                            if (pieces >= 7)
                            {
                                for (k = 0; k < 7; k++)
                                    wqpsC.ConWQ[k + 6] = EVRALIX.Common.Parse.ParseFltSafe(words[k], wqpsC.ConWQ[k + 6]);
                            }

                            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
                            if (pieces >= 8)
                            {
                                for (k = 0; k < 8; k++)
                                    wqpsC.ConWQ[k + 13] = EVRALIX.Common.Parse.ParseFltSafe(words[k], wqpsC.ConWQ[k + 13]);
                            }
                            // The source name comes from the comment on the last of its three
                            // lines.
                            if (comment != null)
                                wqpsC.Name = comment;

                            wqModel.psCells.Add(wqpsC);
                        }
                    }
                }
                catch
                {
                    errorCnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                errorCnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }

            if (errorCnt == 0)
                InputMaster.AddToCheckin(cardNo);
            // This runs even after an error, so NWQPS then holds only the sources added before the
            // failure.
            wqModel.NWQPS = wqModel.psCells.Count;
        }

        /// <summary>
        /// Returns the first cell, searching groups in order and then cells in order, whose column
        /// and row match ips and jps, or null if none match. A cell whose Options is not a
        /// BoundaryCell makes the cast throw.
        /// </summary>
        public static BcPtSrcCell FindBcPointSourceCell(List<PointSourceBcGroup> BcGroupPointSource, int ips, int jps)
        {
            foreach (var g in BcGroupPointSource) {
                foreach (var cell in g.Cells) {
                    if (((BoundaryCell)cell.Options).column_idx == ips && ((BoundaryCell)cell.Options).row_idx == jps){
                        return cell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads XDSQ and six values, then seven, then eight, into XDSL[0..5], [6..12] and
        /// [13..20]. The array is remade on each call, so slots 21 and 22 stay 0.
        /// </summary>
        public static void ReadCard_C49(ref WaterQualityModule wqModel, StreamReader fi, String cardNo)
        {
            string[] words;

            string comment = "";
            int pieces, i;
            int cnt = 0;
            string str = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*") || str.StartsWith("$")  || str.StartsWith("#")));

            pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);
            wqModel.XDSL = new float[23];

            if (pieces >= 7)
            {
                try
                {
                    wqModel.XDSQ = EVRALIX.Common.Parse.ParseFltSafe(words[0], wqModel.XDSQ);

                    for (i = 0; i < 6; i++)
                        wqModel.XDSL[i] = EVRALIX.Common.Parse.ParseFltSafe(words[i + 1], wqModel.XDSL[i]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 7)
            {
                try
                {
                    // Here i runs from 0 to 6 inclusive, which gives seven values.
                    for (i = 0; i <= 6; i++)
                        wqModel.XDSL[i + 6] = EVRALIX.Common.Parse.ParseFltSafe(words[i], wqModel.XDSL[i + 6]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 8)
            {
                try
                {
                    for (i = 0; i < 8; i++)
                        wqModel.XDSL[i + 13] = EVRALIX.Common.Parse.ParseFltSafe(words[i], wqModel.XDSL[i + 13]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            if (cnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Uses the same 6, 7 and 8 layout as C49 but without a leading value. WQATM slots 21 and
        /// 22 stay 0.
        /// </summary>
        public static void ReadCard_C50(ref WaterQualityModule wqModel, StreamReader fi, String cardNo)
        {
            string[] words;

            string comment = "";
            int pieces, i;
            int cnt = 0;
            string str = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*") || str.StartsWith("$")  || str.StartsWith("#")));

            pieces = InputUtilities.ParseDataLine(str, out words, out comment, true);
            wqModel.WQATM = new float[23];

            if (pieces >= 6)
            {
                try
                {
                    for (i = 0; i < 6; i++)
                        wqModel.WQATM[i] = EVRALIX.Common.Parse.ParseFltSafe(words[i], wqModel.WQATM[i]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 7)
            {
                try
                {
                    for (i = 0; i < 7; i++)
                        wqModel.WQATM[i + 6] = EVRALIX.Common.Parse.ParseFltSafe(words[i], wqModel.WQATM[i + 6]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            pieces = InputUtilities.ReadDataLine(fi, out words, out comment);
            if (pieces >= 8)
            {
                try
                {
                    for (i = 0; i < 8; i++)
                        wqModel.WQATM[i + 13] = EVRALIX.Common.Parse.ParseFltSafe(words[i], wqModel.WQATM[i + 13]);
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }
            else
            {
                cnt++;
                InputMaster.AddToErrorLog(cardNo, 1, 1);
            }
            if (cnt == 0)
                InputMaster.AddToCheckin(cardNo);
        }

        /// <summary>
        /// Reads nine "name = value" lines into WQC51 and keeps the trimmed text between the first
        /// and second '='.
        /// </summary>
        public static void ReadCard_C51(ref WaterQualityModule wqModel, StreamReader fi, String cardNo)
        {
            string[] words;
            int cnt = 0;
            string str = "";

            do
                str = fi.ReadLine();
            while (!fi.EndOfStream && (str.StartsWith("C") || str.StartsWith("E") || str.StartsWith("!")  || str.StartsWith("*") || str.StartsWith("$")  || str.StartsWith("#")));

            words = str.Split('=');
            wqModel.WQC51[0] = words[1].Trim();

            for (int i = 1; i < 9; i++)
            {
                try
                {
                    // A line without '=' throws here. The catch logs it, and the loop goes on with
                    // the next line.
                    str = fi.ReadLine();
                    words = str.Split('=');
                    wqModel.WQC51[i] = words[1].Trim();
                }
                catch
                {
                    cnt++;
                    InputMaster.AddToErrorLog(cardNo, 1, 2);
                }
            }

            if (cnt == 0) InputMaster.AddToCheckin(cardNo);
        }
    }
}
