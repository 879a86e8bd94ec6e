/*
 * Reads a run of input cards, from the toxic partitioning rows of C45B through the atmosphere
 * settings of C46C, out of a list of text lines into the shared Model and its toxic, ice,
 * atmosphere and wind modules. Each reader starts with idx on the card's header line, which it
 * keeps in str1. It advances idx by one for every data row it splits with
 * InputUtilities.ParseDataLine, so idx ends on the last row consumed and the caller's position
 * stays in step with the file. Fields are parsed with their current value passed as the second
 * argument; a bad row or an exception raises dcount and usually goes to AddToErrorLog with the
 * card, a 1-based record number and a code of 1 or 2, while a card whose dcount stays zero is
 * recorded with AddToCheckin. The C46, C46A and C46B readers pick their column layout from
 * keywords in the header text. C46A must run before C46B, because it builds IceModule and sets
 * ISICE and IsIceOn, which C46B depends on.
 */
using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// Reads two rows per toxic class, for index 0 and 1 of each two-element array, so NTOX = 3
        /// consumes six lines after the header. Column 0 is not read. A row of 8 or more columns
        /// fills seven fields. A row of 6 or 7 columns uses a different order, with CONPARWC before
        /// TOXPARWC, fills TOXPARBC from column 5, and leaves ITXPARBC and CONPARBC as they were.
        /// Here a short row logs code 2 and an exception logs code 1, the reverse of C45C, C45D and
        /// C45E.
        /// </summary>
        public static void ReadCard_C45B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int numitems;
            int dcount = 0;
            string str1 = strLines[idx];

            // With NTOX of zero or less no rows are consumed and the card is checked in at once.
            if (model.NTOX > 0)
            {
                for (int k = 0; k < model.NTOX; k++)
                {
                    // Classes is indexed outside the try, so it must hold at least NTOX classes or
                    // the exception leaves this reader.
                    ToxicClass tc = model.ToxicModule.Classes[k];
                    for (int i = 0; i <= 1; i++)
                    {
                        // idx is advanced before the length check, so a short or failing row still
                        // moves past its line and the next row stays aligned.
                        numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);
                        try
                        {
                            if (numitems >= 8)
                            {
                                tc.NOC[i] = Utilities.ParseInt(temparray[1], tc.NOC[i]);
                                tc.ITXPARWC[i] = Utilities.ParseInt(temparray[2], tc.ITXPARWC[i]);
                                tc.TOXPARWC[i] = Utilities.ParseFltSafe(temparray[3], tc.TOXPARWC[i]);
                                tc.CONPARWC[i] = Utilities.ParseFltSafe(temparray[4], tc.CONPARWC[i]);
                                // ITXPARBC is filled by int.TryParse, which writes 0 into it when
                                // column 5 is not an integer, unlike the ParseInt calls that are
                                // given the current value.
                                int.TryParse(temparray[5], out tc.ITXPARBC[i]);
                                tc.TOXPARBC[i] = Utilities.ParseFltSafe(temparray[6], tc.TOXPARBC[i]);
                                tc.CONPARBC[i] = Utilities.ParseFltSafe(temparray[7], tc.CONPARBC[i]);
                            }
                            else if (numitems >= 6)
                            {
                                tc.NOC[i] = Utilities.ParseInt(temparray[1], tc.NOC[i]);
                                tc.ITXPARWC[i] = Utilities.ParseInt(temparray[2], tc.ITXPARWC[i]);
                                tc.CONPARWC[i] = Utilities.ParseFltSafe(temparray[3], tc.CONPARWC[i]);
                                tc.TOXPARWC[i] = Utilities.ParseFltSafe(temparray[4], tc.TOXPARWC[i]);
                                tc.TOXPARBC[i] = Utilities.ParseFltSafe(temparray[5], tc.TOXPARBC[i]);
                            }
                            else
                            {
                                dcount++;
                                AddToErrorLog(CardNo, k + 1, 2, diag);
                            }
                            // Both rates are made non-negative after either layout and even after
                            // a short row, so -0.5 read from the file is stored as 0.5.
                            tc.TOXPARWC[i] = Math.Abs(tc.TOXPARWC[i]);
                            tc.TOXPARBC[i] = Math.Abs(tc.TOXPARBC[i]);
                        }
                        catch
                        {
                            dcount++;
                            AddToErrorLog(CardNo, k + 1, 1, diag);
                        }
                    }
                }
            }

            // One failed row in any class withholds the checkin for the whole card.
            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one row per toxic class only when NTOX * NSXD is positive, so an NSXD of 0
        /// consumes no lines. Columns 1 to NSXD fill FPOCWC: with NSXD = 2, columns 1 and 2 go to
        /// FPOCWC[0] and FPOCWC[1]. The row length is checked against NSED. A short row logs code 1
        /// and an exception logs code 2.
        /// </summary>
        public static void ReadCard_C45C(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int numitems;
            int dcount = 0;
            string str1 = strLines[idx];

            if (model.NTOX * model.NSXD > 0)
            {
                for (int k = 0; k < model.NTOX; k++)
                {
                    numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);
                    // The name is taken from the comment before the length check, so it is set
                    // even from a row that is then logged as short.
                    if (string.IsNullOrEmpty(sComment) == false)
                    {
                        model.ToxicModule.Classes[k].Name = sComment;
                    }

                    if (numitems >= 1 + model.NSED)
                    {
                        try
                        {
                            ToxicClass tc = model.ToxicModule.Classes[k];
                            for (int i = 0; i < model.NSXD; i++) tc.FPOCWC[i] = Utilities.ParseDblSafe(temparray[1 + i], tc.FPOCWC[i]);
                        }
                        catch
                        {
                            dcount++;
                            AddToErrorLog(CardNo, k + 1, 2, diag);
                        }
                    }
                    else
                    {
                        dcount++;
                        AddToErrorLog(CardNo, k + 1, 1, diag);
                    }
                }
            }

            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one row per toxic class into FPOCSB from columns 1 to NSXD, with the same NSED
        /// length check and error codes as C45C. Unlike C45C it consumes NTOX rows whenever NTOX is
        /// positive, even when NSXD is 0, in which case the loop reads no columns.
        /// </summary>
        public static void ReadCard_C45D(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int numitems;
            int dcount = 0;
            string str1 = strLines[idx];

            if (model.NTOX > 0)
            {
                for (int k = 0; k < model.NTOX; k++)
                {
                    ToxicClass tc = model.ToxicModule.Classes[k];
                    numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);

                    // A blank name is filled from the row's comment even when the row is later
                    // found short, so a class left unnamed by C45C can still get a name here.
                    if (string.IsNullOrWhiteSpace(tc.Name) || string.IsNullOrEmpty(tc.Name)) tc.Name = sComment;

                    if (numitems >= 1 + model.NSED)
                    {
                        try
                        {
                            // For a row of enough length, a non-empty comment replaces the name
                            // outright, including one already set by C45C.
                            if (!string.IsNullOrEmpty(sComment)) tc.Name = sComment;
                            for (int i = 0; i < model.NSXD; i++) tc.FPOCSB[i] = Utilities.ParseDblSafe(temparray[1 + i], tc.FPOCSB[i]);
                        }
                        catch
                        {
                            dcount++;
                            AddToErrorLog(CardNo, k + 1, 2, diag);
                        }
                    }
                    else
                    {
                        dcount++;
                        AddToErrorLog(CardNo, k + 1, 1, diag);
                    }
                }
            }

            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one row of four values per toxic class: ITXDRY, TXDRY, ITXWET and TXWET from
        /// columns 1 to 4. No lines are consumed when IsEFDC_GVC is set or NTOX is not positive.
        /// </summary>
        public static void ReadCard_C45E(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int numitems;
            int dcount = 0;
            string str1 = strLines[idx];

            if (model.NTOX > 0 && !model.IsEFDC_GVC)
            {
                for (int k = 0; k < model.NTOX; k++)
                {
                    numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);
                    if (numitems >= 5)
                    {
                        try
                        {
                            ToxicClass tc = model.ToxicModule.Classes[k];
                            tc.ITXDRY = Utilities.ParseInt(temparray[1], tc.ITXDRY);
                            tc.TXDRY = Utilities.ParseDblSafe(temparray[2], tc.TXDRY);
                            tc.ITXWET = Utilities.ParseInt(temparray[3], tc.ITXWET);
                            tc.TXWET = Utilities.ParseDblSafe(temparray[4], tc.TXWET);
                            // The flags are kept within 0 to 2 and the two values are kept
                            // non-negative, so a flag of 3 becomes 0 and a value of -1.5 becomes
                            // 0.0.
                            if (tc.ITXDRY < 0 || tc.ITXDRY > 2) tc.ITXDRY = 0;
                            if (tc.ITXWET < 0 || tc.ITXWET > 2) tc.ITXWET = 0;
                            if (tc.TXDRY < 0.0) tc.TXDRY = 0.0;
                            if (tc.TXWET < 0.0) tc.TXWET = 0.0;
                        }
                        catch
                        {
                            dcount++;
                            AddToErrorLog(CardNo, k + 1, 2, diag);
                        }
                    }
                    else
                    {
                        dcount++;
                        AddToErrorLog(CardNo, k + 1, 1, diag);
                    }
                }
            }

            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads a single data row of model-wide settings. A header containing KBH selects a fixed
        /// ten-column layout. Any other header is read as a list of optional columns, where each
        /// keyword found in the header claims the next column in a set order. An exception while
        /// filling fields, such as a column past the row's end, logs code 2 and withholds the
        /// checkin.
        /// </summary>
        public static void ReadCard_C46(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int dcount = 0;

            string str1 = strLines[idx];
            int numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);

            try
            {
                // Contains is case-sensitive, so only an upper-case KBH in the header picks this
                // layout.
                if (str1.Contains("KBH"))
                {
                    model.BSC = Utilities.ParseDblSafe(temparray[0], model.BSC);
                    model.TEMO = Utilities.ParseDblSafe(temparray[1], model.TEMO);
                    model.HEQT = Utilities.ParseDblSafe(temparray[2], model.HEQT);
                    model.ISBEDTEMI = Utilities.ParseInt(temparray[3], model.ISBEDTEMI);
                    model.KBH = Utilities.ParseInt(temparray[4], model.KBH);
                    model.RKDYE = Utilities.ParseDblSafe(temparray[5], model.RKDYE);
                    model.NCBS = Utilities.ParseInt(temparray[6], model.NCBS);
                    model.NCBW = Utilities.ParseInt(temparray[7], model.NCBW);
                    model.NCBE = Utilities.ParseInt(temparray[8], model.NCBE);
                    model.NCBN = Utilities.ParseInt(temparray[9], model.NCBN);
                }
                else
                {
                    // idx1 walks the columns in this order: BSC, IBSC if named, TEMO, HEQT, RKDYE
                    // if named, the four NCB counts if NCBS is named, TEMFLAG if named, and the
                    // VEL_MAX and DEP_MIN pair if named. With a header naming only IBSC and RKDYE,
                    // columns 0 to 4 go to BSC, IBSC, TEMO, HEQT and RKDYE.
                    int idx1 = 0;
                    model.BSC = Utilities.ParseDbl(temparray[idx1++], model.BSC);
                    if (str1.Contains("IBSC")) model.IBSC = Utilities.ParseInt(temparray[idx1++], model.IBSC);
                    model.TEMO = Utilities.ParseDbl(temparray[idx1++], model.TEMO);
                    model.HEQT = Utilities.ParseDbl(temparray[idx1++], model.HEQT);

                    if (str1.Contains("RKDYE")) model.RKDYE = Utilities.ParseDbl(temparray[idx1++], model.RKDYE);

                    if (str1.Contains("NCBS"))
                    {
                        model.NCBS = Utilities.ParseInt(temparray[idx1++], model.NCBS);
                        model.NCBW = Utilities.ParseInt(temparray[idx1++], model.NCBW);
                        model.NCBE = Utilities.ParseInt(temparray[idx1++], model.NCBE);
                        model.NCBN = Utilities.ParseInt(temparray[idx1++], model.NCBN);
                    }

                    if (str1.Contains("TEMFLAG")) model.TEMFlag = Utilities.ParseInt(temparray[idx1++], model.TEMFlag);

                    if (str1.Contains("VEL_MAX"))
                    {
                        model.volVEL_MAX = Utilities.ParseDblSafe(temparray[idx1++], model.volVEL_MAX);
                        model.volDEP_MIN = Utilities.ParseDblSafe(temparray[idx1++], model.volDEP_MIN);
                    }

                    // In this layout ISBEDTEMI and KBH are not read from the row and are always
                    // set to 1 and 2.
                    model.ISBEDTEMI = 1;
                    model.KBH = 2;
                }

                // These checks only write warnings to the console. A concentration count above its
                // pressure count neither raises dcount nor blocks the checkin.
                if (model.NCBS > model.NPBS) System.Console.WriteLine("Warning : C46 Badly formatted South Open BC!  Concentration cells > Pressure cells!");
                if (model.NCBE > model.NPBE) System.Console.WriteLine("Warning : C46 Badly formatted East Open BC!  Concentration cells > Pressure cells!");
                if (model.NCBW > model.NPBW) System.Console.WriteLine("Warning : C46 Badly formatted West Open BC!  Concentration cells > Pressure cells!");
                if (model.NCBN > model.NPBN) System.Console.WriteLine("Warning : C46 Badly formatted North Open BC!  Concentration cells > Pressure cells!");

                AddToCheckin(CardNo);
            }
            catch
            {
                dcount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }

            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one data row of ice settings. When HasIceGVC, HasIceTT or HasIceEVRALIX is set, it
        /// first builds a new IceModule for the model, replacing any earlier one, and then parses
        /// into it. HasIceGVC and HasIceTT share one 11-column layout, while HasIceEVRALIX picks
        /// among three layouts by header keyword. With no ice flag set, ISICE is forced to 0 and no
        /// IceModule is built here.
        /// </summary>
        public static void ReadCard_C46A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int dcount = 0;
            bool bRead = false;

            string str1 = strLines[idx];

            try
            {
                // The row is read inside the try, so a missing line past the end of strLines is
                // caught and logged as code 2.
                int numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);

                if (model.HasIceGVC || model.HasIceTT || model.HasIceEVRALIX)
                {
                    model.IceModule = new IceModule(model);
                    if (model.HasIceGVC || model.HasIceTT)
                    {
                        if (numitems >= 11)
                        {
                            // A negative value in column 0, such as -1 or -2, skips the row:
                            // IsIceOn and every ice field stay as they were, and no error is
                            // counted.
                            bool read_ice_values = Utilities.ParseInt(temparray[0], 0) >= 0;
                            if (read_ice_values)
                            {
                                // ISICE - IceType, ISICECOV - IceCoverType, ISICETHK - IceThicknessType, NISER, 
                                // ICETHKFUN - IceThicknessFN, DYICEBEG - IceStartTimeDAY, DYICEEND - IceEndTimeDAY, 
                                // DYICEM1 - RampUpDAYS, DYICEM2 - RampDownDAYS, RICETHKMAX - MaxIceThicknessFT,TEMPICE - OutsideIceTemp
                                model.IsIceOn = true;
                                // ISICE and NISER are stored on the model itself, and the other
                                // fields go to the new IceModule.
                                model.ISICE = Utilities.ParseInt(temparray[0], model.ISICE);
                                model.IceModule.ISICECOV = Utilities.ParseInt(temparray[1], model.IceModule.ISICECOV);
                                model.IceModule.ISICETHK = Utilities.ParseFltSafe(temparray[2], model.IceModule.ISICETHK);
                                // NISER is filled by int.TryParse, which stores 0 when column 3 is
                                // not an integer.
                                bRead = int.TryParse(temparray[3], out model.NISER);
                                model.IceModule.ICETHKFUN = Utilities.ParseFltSafe(temparray[4], model.IceModule.ICETHKFUN);
                                model.IceModule.DYICEBEG = Utilities.ParseDblSafe(temparray[5], model.IceModule.DYICEBEG);
                                model.IceModule.DYICEEND = Utilities.ParseDblSafe(temparray[6], model.IceModule.DYICEEND);
                                model.IceModule.DYICEM1 = Utilities.ParseDblSafe(temparray[7], model.IceModule.DYICEM1);
                                model.IceModule.DYICEM2 = Utilities.ParseDblSafe(temparray[8], model.IceModule.DYICEM2);
                                model.IceModule.RICETHKMAX = Utilities.ParseDblSafe(temparray[9], model.IceModule.RICETHKMAX);
                                model.IceModule.TEMPICE = Utilities.ParseDblSafe(temparray[10], model.IceModule.TEMPICE);
                            }
                        }
                        else
                        {
                            dcount++;
                            AddToErrorLog(CardNo, 1, 1, diag);
                        }
                    }
                    else if (model.HasIceEVRALIX)
                    {
                        // IndexOf > 0 needs the keyword after the header's first character.
                        // RICETHKMAX is tested before ICETHKFUN, so a header naming both uses this
                        // layout, where CDICE is last in column 11.
                        if (str1.IndexOf("RICETHKMAX") > 0)
                        {
                            if (numitems >= 12)
                            {
                                // fix the case when ISICE and ISICECOV == -2 or -1
                                if (Utilities.ParseInt(temparray[0], 0) >= 0)
                                {
                                    model.IsIceOn = true;
                                    model.ISICE = Utilities.ParseInt(temparray[0], model.ISICE);
                                    model.IceModule.ISICECOV = Utilities.ParseInt(temparray[1], model.IceModule.ISICECOV);
                                    model.IceModule.ISICETHK = Utilities.ParseFltSafe(temparray[2], model.IceModule.ISICETHK);
                                    model.NISER = Utilities.ParseInt(temparray[3], model.NISER);
                                    model.IceModule.ICETHKFUN = Utilities.ParseFltSafe(temparray[4], model.IceModule.ICETHKFUN);
                                    model.IceModule.DYICEBEG = Utilities.ParseDblSafe(temparray[5], model.IceModule.DYICEBEG);
                                    model.IceModule.DYICEEND = Utilities.ParseDblSafe(temparray[6], model.IceModule.DYICEEND);
                                    model.IceModule.DYICEM1 = Utilities.ParseDblSafe(temparray[7], model.IceModule.DYICEM1);
                                    model.IceModule.DYICEM2 = Utilities.ParseDblSafe(temparray[8], model.IceModule.DYICEM2);
                                    model.IceModule.RICETHKMAX = Utilities.ParseDblSafe(temparray[9], model.IceModule.RICETHKMAX);
                                    model.IceModule.TEMPICE = Utilities.ParseDblSafe(temparray[10], model.IceModule.TEMPICE);
                                    model.IceModule.CDICE = Utilities.ParseDblSafe(temparray[11], model.IceModule.CDICE);
                                }
                            }
                            else
                            {
                                dcount++;
                                AddToErrorLog(CardNo, 1, 1, diag);
                            }
                        }
                        else if (str1.IndexOf("ICETHKFUN") > 0)
                        {
                            // This layout reorders the fields and adds RICETHK0 in column 6, so
                            // its 12 columns map to different fields than the RICETHKMAX layout.
                            if (numitems >= 12)
                            {
                                // fix the case when ISICE and ISICECOV == -2 or -1
                                if (Utilities.ParseInt(temparray[0], 0) >= 0)
                                {
                                    model.IsIceOn = true;
                                    model.ISICE = Utilities.ParseInt(temparray[0], model.ISICE);
                                    model.NISER = Utilities.ParseInt(temparray[1], model.NISER);
                                    model.IceModule.TEMPICE = Utilities.ParseDblSafe(temparray[2], model.IceModule.TEMPICE);
                                    model.IceModule.CDICE = Utilities.ParseDblSafe(temparray[3], model.IceModule.CDICE);
                                    model.IceModule.RICETHKMAX = Utilities.ParseDblSafe(temparray[4], model.IceModule.RICETHKMAX);
                                    model.IceModule.ISICECOV = Utilities.ParseInt(temparray[5], model.IceModule.ISICECOV);
                                    model.IceModule.RICETHK0 = Utilities.ParseDblSafe(temparray[6], model.IceModule.RICETHK0);
                                    model.IceModule.ICETHKFUN = Utilities.ParseFltSafe(temparray[7], model.IceModule.ICETHKFUN);
                                    model.IceModule.DYICEBEG = Utilities.ParseDblSafe(temparray[8], model.IceModule.DYICEBEG);
                                    model.IceModule.DYICEEND = Utilities.ParseDblSafe(temparray[9], model.IceModule.DYICEEND);
                                    model.IceModule.DYICEM1 = Utilities.ParseDblSafe(temparray[10], model.IceModule.DYICEM1);
                                    model.IceModule.DYICEM2 = Utilities.ParseDblSafe(temparray[11], model.IceModule.DYICEM2);
                                }
                            }
                            else
                            {
                                dcount++;
                                AddToErrorLog(CardNo, 1, 1, diag);
                            }
                        }
                        else if (numitems >= 6)
                        {
                            model.IsIceOn = true;
                            model.ISICE = Utilities.ParseInt(temparray[0], model.ISICE);
                            model.NISER = Utilities.ParseInt(temparray[1], model.ISICE);
                            model.IceModule.TEMPICE = Utilities.ParseDblSafe(temparray[2], model.IceModule.TEMPICE);
                            model.IceModule.CDICE = Utilities.ParseDblSafe(temparray[3], model.IceModule.CDICE);
                            model.IceModule.RICETHKMAX = Utilities.ParseDblSafe(temparray[4], model.IceModule.RICETHKMAX);
                            model.IceModule.RICETHK0 = Utilities.ParseDblSafe(temparray[5], model.IceModule.RICETHK0);
                        }
                        else
                        {
                            dcount++;
                            AddToErrorLog(CardNo, 1, 1, diag);
                        }

                        // check for junk, ISICE should be less than one if temperature is off
                        if (!model.IsTemperatureOn) model.ISICE = 0;
                        // These bounds run only for HasIceEVRALIX, after any layout or a short
                        // row. A CDICE of zero or less becomes 0.0010, and ISICE is capped at 4,
                        // so a value of 6 is stored as 4. The GVC and TT branch keeps ISICE as
                        // read.
                        if (model.IceModule.CDICE <= 0) model.IceModule.CDICE = 0.0010;
                        if (model.ISICE > 4) model.ISICE = 4;
                    }
                }
                else
                {
                    // Without an ice flag ISICE is 0, which is below the 3 that C46B needs, so
                    // C46B consumes no line.
                    model.ISICE = 0;
                }
            }
            catch
            {
                dcount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }
            if (dcount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads one row of ice parameters, but only when IceModule exists and ISICE is at least 3.
        /// Otherwise it consumes no line and makes no checkin or error entry. Header keywords pick
        /// the layout from the fullest down: ICEK with 13 columns, MELTFACTOR with 12, AFW with 11,
        /// RISEVEL with 8, and otherwise a minimum of 7. Every layout also requires IsIceOn. A row
        /// that is too short, or one read while IsIceOn is false, raises dcount without an error
        /// log entry, so the card is simply not checked in.
        /// </summary>
        public static void ReadCard_C46B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int dcount = 0;
            if (model.IceModule == null) return;

            string str1 = strLines[idx];
            if (model.ISICE >= 3)
            {
                try
                {
                    int numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);

                    // These three defaults are written before parsing and replace any earlier
                    // values, so layouts that lack a column keep 2.12, 1.0 and 0.01.
                    model.IceModule.ICEK = 2.12;       // default values
                    model.IceModule.MELTFACTOR = 1.0;          // default values
                    model.IceModule.RISEVEL = 0.01;     // default values

                    // HWI is always read from column 0, even when IsIceOn is false or the row is
                    // too short for any layout.
                    model.IceModule.HWI = Utilities.ParseDblSafe(temparray[0], model.IceModule.HWI);
                    // IndexOf > 0 needs the keyword after the header's first character. ICEK is
                    // tried first because it marks the fullest layout, which shifts every later
                    // field one column right of the MELTFACTOR layout.
                    if (str1.IndexOf("ICEK") > 0)   // full set
                    {
                        if (numitems >= 13 && model.IsIceOn)
                        {
                            model.IceModule.ICEK = Utilities.ParseDblSafe(temparray[1], model.IceModule.ICEK);
                            model.IceModule.ALBEDO = Utilities.ParseDblSafe(temparray[2], model.IceModule.ALBEDO);
                            model.IceModule.BETAI = Utilities.ParseDblSafe(temparray[3], model.IceModule.BETAI);
                            model.IceModule.GAMMAI = Utilities.ParseDblSafe(temparray[4], model.IceModule.GAMMAI);
                            model.IceModule.ICETHMN = Utilities.ParseDblSafe(temparray[5], model.IceModule.ICETHMN);
                            model.IceModule.RHOI = Utilities.ParseDblSafe(temparray[6], model.IceModule.RHOI);
                            model.IceModule.ISRHEVAP = Utilities.ParseInt(temparray[7], model.IceModule.ISRHEVAP);
                            model.IceModule.RISEVEL = Utilities.ParseDblSafe(temparray[8], model.IceModule.RISEVEL);
                            model.IceModule.MELTFACTOR = Utilities.ParseDblSafe(temparray[9], model.IceModule.MELTFACTOR);
                            model.IceModule.AFW = Utilities.ParseDblSafe(temparray[10], model.IceModule.AFW);
                            model.IceModule.BFW = Utilities.ParseDblSafe(temparray[11], model.IceModule.BFW);
                            model.IceModule.CFW = Utilities.ParseDblSafe(temparray[12], model.IceModule.CFW);
                        }
                        else dcount++;
                    }
                    else if (str1.IndexOf("MELTFACTOR") > 0) // no ICEK!
                    {
                        // Without ICEK, ICEK keeps its default of 2.12 and the remaining fields
                        // move one column left.
                        if (numitems >= 12 && model.IsIceOn)
                        {
                            model.IceModule.ALBEDO = Utilities.ParseDblSafe(temparray[1], model.IceModule.ALBEDO);
                            model.IceModule.BETAI = Utilities.ParseDblSafe(temparray[2], model.IceModule.BETAI);
                            model.IceModule.GAMMAI = Utilities.ParseDblSafe(temparray[3], model.IceModule.GAMMAI);
                            model.IceModule.ICETHMN = Utilities.ParseDblSafe(temparray[4], model.IceModule.ICETHMN);
                            model.IceModule.RHOI = Utilities.ParseDblSafe(temparray[5], model.IceModule.RHOI);
                            model.IceModule.ISRHEVAP = Utilities.ParseInt(temparray[6], model.IceModule.ISRHEVAP);
                            model.IceModule.RISEVEL = Utilities.ParseDblSafe(temparray[7], model.IceModule.RISEVEL);
                            model.IceModule.MELTFACTOR = Utilities.ParseDblSafe(temparray[8], model.IceModule.MELTFACTOR);
                            model.IceModule.AFW = Utilities.ParseDblSafe(temparray[9], model.IceModule.AFW);
                            model.IceModule.BFW = Utilities.ParseDblSafe(temparray[10], model.IceModule.BFW);
                            model.IceModule.CFW = Utilities.ParseDblSafe(temparray[11], model.IceModule.CFW);
                        }
                        else dcount++;
                    }
                    else if (str1.IndexOf("AFW") > 0) // no ICEK or MELTFACTOR!
                    {
                        // Here MELTFACTOR stays at its default of 1.0, and HWI is read again from
                        // column 0.
                        if (numitems >= 11 && model.IsIceOn)
                        {
                            model.IceModule.HWI = Utilities.ParseDblSafe(temparray[0], model.IceModule.HWI);
                            model.IceModule.ALBEDO = Utilities.ParseDblSafe(temparray[1], model.IceModule.ALBEDO);
                            model.IceModule.BETAI = Utilities.ParseDblSafe(temparray[2], model.IceModule.BETAI);
                            model.IceModule.GAMMAI = Utilities.ParseDblSafe(temparray[3], model.IceModule.GAMMAI);
                            model.IceModule.ICETHMN = Utilities.ParseDblSafe(temparray[4], model.IceModule.ICETHMN);
                            model.IceModule.RHOI = Utilities.ParseDblSafe(temparray[5], model.IceModule.RHOI);
                            model.IceModule.ISRHEVAP = Utilities.ParseInt(temparray[6], model.IceModule.ISRHEVAP);
                            model.IceModule.RISEVEL = Utilities.ParseDblSafe(temparray[7], model.IceModule.RISEVEL);
                            model.IceModule.AFW = Utilities.ParseDblSafe(temparray[8], model.IceModule.AFW);
                            model.IceModule.BFW = Utilities.ParseDblSafe(temparray[9], model.IceModule.BFW);
                            model.IceModule.CFW = Utilities.ParseDblSafe(temparray[10], model.IceModule.CFW);
                        }
                        else dcount++;
                    }
                    else if (str1.IndexOf("RISEVEL") > 0) // no ICEK or MELTFACTOR or AFW!
                    {
                        // Beyond the minimal seven fields, only RISEVEL is read. AFW, BFW and CFW
                        // keep their earlier values for the CFW check below.
                        if (numitems >= 8 && model.IsIceOn)
                        {
                            model.IceModule.HWI = Utilities.ParseDblSafe(temparray[0], model.IceModule.HWI);
                            model.IceModule.ALBEDO = Utilities.ParseDblSafe(temparray[1], model.IceModule.ALBEDO);
                            model.IceModule.BETAI = Utilities.ParseDblSafe(temparray[2], model.IceModule.BETAI);
                            model.IceModule.GAMMAI = Utilities.ParseDblSafe(temparray[3], model.IceModule.GAMMAI);
                            model.IceModule.ICETHMN = Utilities.ParseDblSafe(temparray[4], model.IceModule.ICETHMN);
                            model.IceModule.RHOI = Utilities.ParseDblSafe(temparray[5], model.IceModule.RHOI);
                            model.IceModule.ISRHEVAP = Utilities.ParseInt(temparray[6], model.IceModule.ISRHEVAP);
                            model.IceModule.RISEVEL = Utilities.ParseDblSafe(temparray[7], model.IceModule.RISEVEL);
                        }
                        else dcount++;
                    }
                    else if (numitems >= 7 && model.IsIceOn) // bare minimum
                    {
                        model.IceModule.HWI = Utilities.ParseDblSafe(temparray[0], model.IceModule.HWI);
                        model.IceModule.ALBEDO = Utilities.ParseDblSafe(temparray[1], model.IceModule.ALBEDO);
                        model.IceModule.BETAI = Utilities.ParseDblSafe(temparray[2], model.IceModule.BETAI);
                        model.IceModule.GAMMAI = Utilities.ParseDblSafe(temparray[3], model.IceModule.GAMMAI);
                        model.IceModule.ICETHMN = Utilities.ParseDblSafe(temparray[4], model.IceModule.ICETHMN);
                        model.IceModule.RHOI = Utilities.ParseDblSafe(temparray[5], model.IceModule.RHOI);
                        model.IceModule.ISRHEVAP = Utilities.ParseInt(temparray[6], model.IceModule.ISRHEVAP);
                        // The minimal layout has no RISEVEL column and sets it to 0.010, the same
                        // as the default above.
                        model.IceModule.RISEVEL = 0.010;
                    }
                    else dcount++;

                    // A CFW of zero or less replaces all three coefficients with 6.9006, 0.34503
                    // and 2.0.
                    if (model.IceModule.CFW <= 0.0)
                    {
                        model.IceModule.AFW = 6.9006;
                        model.IceModule.BFW = 0.34503;
                        model.IceModule.CFW = 2.0;
                    }

                    // The exact triple 9.200, 0.460 and 2.0 is swapped for 6.9006 and 0.34503,
                    // with CFW kept at 2.0. The comparison is exact, so an AFW of 9.2001 is left
                    // alone.
                    if (model.IceModule.AFW == 9.200 && model.IceModule.BFW == 0.460 && model.IceModule.CFW == 2.0)
                    {
                        model.IceModule.AFW = 6.9006;
                        model.IceModule.BFW = 0.34503;
                    }

                    // ISRHEVAP is kept to 0 or 1, so a value of 2 or -1 becomes 0.
                    if (model.IceModule.ISRHEVAP < 0 | model.IceModule.ISRHEVAP > 1) model.IceModule.ISRHEVAP = 0;
                }
                catch
                {
                    dcount++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
                if (dcount == 0) AddToCheckin(CardNo);
            }
            // END IF (ISICE>=3)
        }

        /// <summary>
        /// Reads one row of site and atmosphere settings: longitude, latitude, two yes/no switches,
        /// IEvap and three WindFunc coefficients. When present, PBLZ, TEMPZ and NITS come from
        /// columns 8 to 10. A row under 8 columns raises dcount without an error log entry, so the
        /// card is not checked in.
        /// </summary>
        public static void ReadCard_C46C(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] temparray;
            string sComment = "";
            int dcount = 0;

            string str1 = strLines[idx];

            try
            {
                int numitems = InputUtilities.ParseDataLine(strLines[++idx], out temparray, out sComment, true);
                if (numitems >= 8)
                {
                    model.Longitude = Utilities.ParseDblSafe(temparray[0], model.Longitude);
                    model.Latitude = Utilities.ParseDblSafe(temparray[1], model.Latitude);

                    // The switch text is upper-cased, so true, Yes or 1 turn the switch on, and
                    // any other text leaves it as it was rather than setting it false. TRUE is
                    // matched as a substring, while YES and 1 must match the whole column.
                    string bTemp = temparray[2].ToUpper();
                    if (bTemp.Contains("TRUE") || bTemp == "YES" || bTemp == "1") model.AtmModule.IsComputeSolRad = true;

                    string str2 = temparray[3].ToUpper();
                    if (str2.Contains("TRUE") || str2 == "YES" || str2 == "1") model.AtmModule.IsUseShade = true;

                    model.AtmModule.IEvap = Utilities.ParseInt(temparray[4], model.AtmModule.IEvap);
                    model.WindModule.WindFunc[0] = Utilities.ParseDblSafe(temparray[5], model.WindModule.WindFunc[0]);
                    model.WindModule.WindFunc[1] = Utilities.ParseDblSafe(temparray[6], model.WindModule.WindFunc[1]);
                    model.WindModule.WindFunc[2] = Utilities.ParseDblSafe(temparray[7], model.WindModule.WindFunc[2]);

                    // Each optional column is read only if the row reaches it, so a 9-column row
                    // sets PBLZ and leaves TEMPZ and NITS unchanged.
                    if (numitems >= 9) model.AtmModule.PBLZ = Utilities.ParseFltSafe(temparray[8], model.AtmModule.PBLZ);
                    if (numitems >= 10) model.AtmModule.TEMPZ = Utilities.ParseFltSafe(temparray[9], model.AtmModule.TEMPZ);
                    if (numitems >= 11) model.AtmModule.NITS = Utilities.ParseInt(temparray[10], model.AtmModule.NITS);
                }
                else
                {
                    dcount++;
                }
            }
            catch
            {
                dcount++;
                AddToErrorLog(CardNo, 1, 2, diag);
            }

            // IEvap is bounded after the try, so the bounds apply even when the row failed. A
            // negative value becomes 2 and anything above 11 becomes 12: 15 is stored as 12, and
            // -1 as 2.
            if (model.AtmModule.IEvap < 0) model.AtmModule.IEvap = 2;
            if (model.AtmModule.IEvap > 11) model.AtmModule.IEvap = 12;

            if (dcount == 0) AddToCheckin(CardNo);
        }
    }
}
