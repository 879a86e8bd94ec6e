/*
 * Reads a block of input cards from a list of text lines into the shared model. The cards cover
 * sand-class bedload settings, per-toxicant parameters, kinetics, volatilisation and diffusion,
 * partition coefficients for each sediment class, and options that apply to the whole toxic
 * module. Each reader is handed idx on its header line and moves idx forward once for each data
 * line it consumes, leaving it on the last line read so that the caller's next card starts after
 * it. When a reader's gate fails (for example NTOX is zero), idx stays on the header and the card
 * is still checked in. Failed rows are counted in InpErr and reported through AddToErrorLog, and
 * AddToCheckin runs only when that count stays zero. C43B, C43D, C43E, C44, C44_New and C45 index
 * ToxicModule.Classes[i] directly, so the list must already hold a class at each index below NTOX.
 * C43 and C43A fill that list by adding any class that is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS8618

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        /// <summary>
        /// read Sediment Diffusion Parameters, Card 42A
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C42A(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            // The header line is kept separately. In the single-row branch, whether it mentions
            // IBEDLD decides whether the data row starts with the IBEDLD flag (ten items) or
            // leaves it out (nine items).
            string s0 = strLines[idx];

            // GVC-style input and GenEVRALIX 3 carry one bedload row per sand class; any other
            // input with sediment on carries a single row that is then copied to every sand class.
            if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
            {
                // Sand classes follow the NSED cohesive classes in SedimentModule.Classes, so sand
                // class i sits at index NSED + i. The loop also stops at the end of the list, so a
                // list holding fewer than NSED + NSND classes reads fewer rows and leaves the
                // remaining lines to the next card.
                if (model.NSND > 0)
                {
                    for (int i = 0; i < model.NSND && model.NSED + i < model.SedimentModule.Classes.Count; i++)
                    {
                        idx += 1;
                        {
                            // A check on the current line stops the loop once card C43 starts,
                            // so a short C42A block with fewer rows than NSND sand classes never
                            // reads into the following card. The header line is handed back so
                            // that every row before it is still parsed.
                            if (strLines[idx].IndexOf("C43") > 0) { idx -= 1; break; }

                            // ParseDataLine returns the item count in n and the split values in
                            // strItems. The trailing text it places in strTmp is not used by this
                            // card.
                            n = InputUtilities.ParseDataLine(strLines[idx], out strItems, out strTmp);
                            // A full row needs ten items, mapped in order to IBEDLD, SBDLDA,
                            // SBDLDB, SBDLDG1 to SBDLDG4, SBDLDP, ISBLFUC and BLBSNT. A shorter
                            // row is logged with code 1 and leaves that class unchanged, but its
                            // line is still consumed.
                            if (n >= 10)
                            {
                                try
                                {
                                    // Each row writes to its own sand class. For example, with
                                    // NSED = 2 and NSND = 3, rows one to three fill Classes[2],
                                    // Classes[3] and Classes[4].
                                    var s = model.SedimentModule.Classes[model.NSED + i];
                                    s.IBEDLD = Common.Utilities.ParseInt(strItems[0], s.IBEDLD);
                                    s.SBDLDA = Common.Utilities.ParseDblSafe(strItems[1], s.SBDLDA);
                                    s.SBDLDB = Common.Utilities.ParseDblSafe(strItems[2], s.SBDLDB);
                                    s.SBDLDG1 = Common.Utilities.ParseDblSafe(strItems[3], s.SBDLDG1);
                                    s.SBDLDG2 = Common.Utilities.ParseDblSafe(strItems[4], s.SBDLDG2);
                                    s.SBDLDG3 = Common.Utilities.ParseDblSafe(strItems[5], s.SBDLDG3);
                                    s.SBDLDG4 = Common.Utilities.ParseDblSafe(strItems[6], s.SBDLDG4);
                                    s.SBDLDP = Common.Utilities.ParseDblSafe(strItems[7], s.SBDLDP);
                                    s.ISBLFUC = Common.Utilities.ParseInt(strItems[8], s.ISBLFUC);
                                    s.BLBSNT = Common.Utilities.ParseDblSafe(strItems[9], s.BLBSNT);


                                }
                                catch
                                {
                                    InpErr++;
                                    // The row number reported is the one-based sand-class ordinal
                                    // i + 1. Code 2 marks an item that failed while being read, as
                                    // opposed to code 1 for a row that is too short.
                                    AddToErrorLog(CardNo, i + 1, 2, diag);
                                }


                            }
                            else
                            {
                                InpErr++;
                                AddToErrorLog(CardNo, i + 1, 1, diag);
                            }
                        }

                    }
                }
            }
            else if (model.IsSedimentOn && model.NSED < model.SedimentModule.Classes.Count)
            {
                // Only the first sand class, at index NSED, is read from the file. The remaining
                // sand classes receive its values in the copy loop below.
                SedimentClass s = model.SedimentModule.Classes[model.NSED];
                // Exactly one data line is consumed in this branch, whatever NSND is.
                n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);

                // A header naming IBEDLD means the row carries all ten items in the same order as
                // the GVC rows above.
                if (s0.Contains("IBEDLD"))
                {
                    try
                    {
                        s.IBEDLD = Common.Utilities.ParseInt(strItems[0], s.IBEDLD);
                        s.SBDLDA = Common.Utilities.ParseDblSafe(strItems[1], s.SBDLDA);
                        s.SBDLDB = Common.Utilities.ParseDblSafe(strItems[2], s.SBDLDB);
                        s.SBDLDG1 = Common.Utilities.ParseDblSafe(strItems[3], s.SBDLDG1);
                        s.SBDLDG2 = Common.Utilities.ParseDblSafe(strItems[4], s.SBDLDG2);
                        s.SBDLDG3 = Common.Utilities.ParseDblSafe(strItems[5], s.SBDLDG3);
                        s.SBDLDG4 = Common.Utilities.ParseDblSafe(strItems[6], s.SBDLDG4);
                        s.SBDLDP = Common.Utilities.ParseDblSafe(strItems[7], s.SBDLDP);
                        s.ISBLFUC = Common.Utilities.ParseInt(strItems[8], s.ISBLFUC);
                        s.BLBSNT = Common.Utilities.ParseDblSafe(strItems[9], s.BLBSNT);
                    }
                    catch
                    {
                        InpErr++;
                        // This branch reports the error against idx - 1 rather than a class
                        // ordinal.
                        AddToErrorLog(CardNo, idx - 1, 2, diag);
                    }
                }
                else
                {
                    try
                    {
                    // Without the IBEDLD column the flag is set to 0 and every later item shifts
                    // down by one. For example, the row "0.5 0.6 ..." gives SBDLDA = 0.5 and
                    // SBDLDB = 0.6, and item 8 becomes BLBSNT.
                    s.IBEDLD = 0;
                    s.SBDLDA = Common.Utilities.ParseDblSafe(strItems[0], s.SBDLDA);
                    s.SBDLDB = Common.Utilities.ParseDblSafe(strItems[1], s.SBDLDB);
                    s.SBDLDG1 = Common.Utilities.ParseDblSafe(strItems[2], s.SBDLDG1);
                    s.SBDLDG2 = Common.Utilities.ParseDblSafe(strItems[3], s.SBDLDG2);
                    s.SBDLDG3 = Common.Utilities.ParseDblSafe(strItems[4], s.SBDLDG3);
                    s.SBDLDG4 = Common.Utilities.ParseDblSafe(strItems[5], s.SBDLDG4);
                    s.SBDLDP = Common.Utilities.ParseDblSafe(strItems[6], s.SBDLDP);
                    s.ISBLFUC = Common.Utilities.ParseInt(strItems[7], s.ISBLFUC);
                    s.BLBSNT = Common.Utilities.ParseDblSafe(strItems[8], s.BLBSNT);
                    }
                    catch
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, idx - 1, 2, diag);
                    }
                }
                //copy the first to other classes

                for (int k = 1; k < model.NSND && model.NSED + k < model.SedimentModule.Classes.Count; k++)
                {
                    // Classes NSED + 1 to NSED + NSND - 1 take every bedload value of the class
                    // just read. With NSED = 2 and NSND = 3, Classes[3] and Classes[4] copy
                    // Classes[2]. With NSND of 1 or less, nothing is copied.
                    SedimentClass s1 = model.SedimentModule.Classes[model.NSED + k];
                    s1.IBEDLD = s.IBEDLD;
                    s1.SBDLDA = s.SBDLDA;
                    s1.SBDLDB = s.SBDLDB;
                    s1.SBDLDG1 = s.SBDLDG1;
                    s1.SBDLDG2 = s.SBDLDG2;
                    s1.SBDLDG3 = s.SBDLDG3;
                    s1.SBDLDG4 = s.SBDLDG4;
                    s1.ISBLFUC = s.ISBLFUC;
                    s1.SBDLDP = s.SBDLDP;
                    s1.BLBSNT = s.BLBSNT;
                }

            }
            //update model sediment calculation bedload values
            for (int k = 0; k < model.NSND; k++)
            {
                // NCALC_BL is switched on as soon as any sand class has IBEDLD equal to 1. If none
                // does, NCALC_BL keeps whatever value it already had.
                SedimentClass s = model.SedimentModule.Classes[model.NSED + k];
                if (s.IBEDLD == 1)
                {
                    model.SedZLJ.NCALC_BL = 1;
                    break;
                }
            }
            // The card counts as checked in only if no row was logged as an error.
            if (InpErr == 0) AddToCheckin(CardNo);
        }
        /// <summary>
        /// read card 43, Toxicant Parameters
        /// </summary>
        /// <param name="model">Model</param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            // The header decides whether an optional unit label follows the nine required items on
            // each row.
            string s0 = strLines[idx];
            if (model.NTOX > 0)
                for (int i = 0; i < model.NTOX; i++)
                {
                    // One data line is read per toxicant with no check for the next card's header,
                    // so the file must hold exactly NTOX rows here.
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    // Nine items are required. Item 0 is not read; items 1 to 8 go to ICFLAG,
                    // ITXBDUT, TOXINTW, TOXINTB, RKTOXW, TKTOXW, RKTOXB and TRTOXB.
                    if (n >= 9)
                    {
                        try
                        {
                            // An existing class at index i is reused and updated in place.
                            // Otherwise a new ToxicClass numbered i + 1 is created, and it is
                            // added to the list further down.
                            var tox = model.ToxicModule.Classes.Count > i && model.ToxicModule.Classes[i] != null ? model.ToxicModule.Classes[i] : new ToxicClass(i + 1);
                            tox.ID = i + 1;
                            // The trailing text that ParseDataLine returns in strTmp becomes the
                            // toxicant name. A blank value falls back to "Contaminant n", for
                            // example "Contaminant 2" for the second row.
                            tox.Name = !String.IsNullOrWhiteSpace(strTmp) ? strTmp : $"Contaminant {i + 1}";
                            tox.NTOXN = i + 1;

                            tox.ICFLAG = Common.Utilities.ParseInt(strItems[1], tox.ICFLAG);
                            tox.ITXBDUT = Common.Utilities.ParseInt(strItems[2], tox.ITXBDUT);
                            tox.TOXINTW = Common.Utilities.ParseDblSafe(strItems[3], tox.TOXINTW);
                            tox.TOXINTB = Common.Utilities.ParseDblSafe(strItems[4], tox.TOXINTB);
                            tox.RKTOXW = Common.Utilities.ParseDblSafe(strItems[5], tox.RKTOXW);
                            tox.TKTOXW = Common.Utilities.ParseDblSafe(strItems[6], tox.TKTOXW);
                            tox.RKTOXB = Common.Utilities.ParseDblSafe(strItems[7], tox.RKTOXB);
                            tox.TRTOXB = Common.Utilities.ParseDblSafe(strItems[8], tox.TRTOXB);
                            
                            // The unit label is taken only when the header mentions UNITS and the
                            // row has a tenth item.
                            if (s0.Contains("UNITS") && n > 9)
                            {
                                tox.UnitLabel = strItems[9];
                            }
                            // The Contains check keeps a reused class from being added a second
                            // time. Only newly created classes are appended.
                            if (!model.ToxicModule.Classes.Contains(tox))
                            {
                                model.ToxicModule.Classes.Add(tox);
                            }
                        }
                        catch
                        {
                            InpErr++;
                            // A row whose parsing throws is logged with code 2 against toxicant i
                            // + 1. A short row is logged with code 1 below.
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
            if (InpErr == 0) AddToCheckin(CardNo);

        }
        /// <summary>
        /// reads toxicant name, stoichiometric coefficient, and stoichiometric ratio
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43A(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {

            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            // The header line controls the optional unit label, in the same way as on card C43.
            string s0 = strLines[idx];
            if (model.NTOX > 0)
                for (int i = 0; i < model.NTOX; i++)
                {
                    // Exactly NTOX rows are consumed, one per toxicant.
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    // This shorter layout needs five items and fills only ICFLAG, ITXBDUT, TOXINTW
                    // and TOXINTB from items 1 to 4. Item 0 is ignored, and any rate fields
                    // already on the class keep their values.
                    if (n >= 5)
                    {
                        try
                        {
                            // As on card C43, an existing class is reused, or a new one numbered i
                            // + 1 is created and appended further down.
                            var tox = model.ToxicModule.Classes.Count > i && model.ToxicModule.Classes[i] != null? model.ToxicModule.Classes[i] : new ToxicClass(i+1);

                            tox.ID = i + 1;
                            tox.Name = !String.IsNullOrWhiteSpace(strTmp) ? strTmp : $"Contaminant {i + 1}";
                            tox.NTOXN = i + 1;
                            tox.ICFLAG = Common.Utilities.ParseInt(strItems[1], tox.ICFLAG);
                            tox.ITXBDUT = Common.Utilities.ParseInt(strItems[2], tox.ITXBDUT);
                            tox.TOXINTW = Common.Utilities.ParseDblSafe(strItems[3], tox.TOXINTW);
                            tox.TOXINTB = Common.Utilities.ParseDblSafe(strItems[4], tox.TOXINTB);
                            // With a UNITS header, a sixth item supplies the unit label.
                            if (s0.Contains("UNITS") && n > 5)
                            {
                                tox.UnitLabel = strItems[5];
                            }
                            // New classes are appended only once, which keeps the list free of
                            // duplicates when the class was reused.
                            if (!model.ToxicModule.Classes.Contains(tox))
                            {
                                model.ToxicModule.Classes.Add(tox);
                            }
                        }
                        catch
                        {
                            InpErr++;
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
            if (InpErr == 0) AddToCheckin(CardNo);
        }
        /// <summary>
        /// parameters for toxic kinetics TOX_KINETICS
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43B(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            // The header line is kept but not consulted by this card.
            string s0 = strLines[idx];
            if (model.NTOX > 0)
                for (int i = 0; i < model.NTOX; i++)
                {
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    if (n >= 7)
                    {
                        try
                        {
                            // The class is taken from the list by index without a check, so an
                            // earlier card must already have created it. A missing class throws,
                            // and the row is logged with code 2.
                            var tox = model.ToxicModule.Classes[i];
                            // When a row has no name text, the fallback name here is "Contaminant
                            // Kin n". This replaces any name set by an earlier card.
                            tox.Name = !String.IsNullOrWhiteSpace(strTmp) ? strTmp : $"Contaminant Kin {i + 1}";
                            // Items 1 to 6 fill ITOXKIN[0] to ITOXKIN[5] in order, which is why at
                            // least seven items are required. Item 0 is not read.
                            for (int j = 0; j < 6; j++)
                                tox.ITOXKIN[j] = Common.Utilities.ParseInt(strItems[j + 1], tox.ITOXKIN[j]);
                            // An eighth item, when present, sets the water-column limit WCLimit.
                            // Without it, WCLimit is left unchanged.
                            if (n >= 8)  // optional
                                tox.WCLimit = Common.Utilities.ParseFlt(strItems[7], tox.WCLimit);
                            // A nonzero volatilisation option is moved into tox.vol.KL_Opt and
                            // ITOXKIN[2] is reduced to a plain on flag of 1, so a value of 3 keeps
                            // its formulation choice while the kinetics array only records that
                            // volatilisation is on. Card C43E later keeps this KL_Opt as its
                            // default while ITOXKIN[2] is on.
                            if (tox.ITOXKIN[2] > 0)
                            {
                                // For example, a row with 3 in item 3 gives KL_Opt = 3 and
                                // ITOXKIN[2] = 1. A value of 0 leaves both fields as they are.
                                tox.vol.KL_Opt = tox.ITOXKIN[2];
                                tox.ITOXKIN[2] = 1;
                            }

                        }
                        catch
                        {
                            InpErr++;
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
            if (InpErr == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// read step interval, volatization parameters, toxic temperaure and option, card C43C
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43C(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            if (model.NTOX > 0)
            {

                // A single row applies to the whole toxic module rather than one row per toxicant.
                n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                // The two step intervals are required. The four optional values are read only when
                // all six items are present, so a row with three to five items sets the steps
                // alone.
                if (n >= 2)
                {
                    try
                    {
                        // TOXSTEPW takes item 0 and TOXSTEPB takes item 1. Each parse call is
                        // given the field's current value as its second argument.
                        model.ToxicModule.TOXSTEPW = Common.Utilities.ParseFltSafe(strItems[0], model.ToxicModule.TOXSTEPW);
                        model.ToxicModule.TOXSTEPB = Common.Utilities.ParseFltSafe(strItems[1], model.ToxicModule.TOXSTEPB);
                        if (n >= 6)
                        {   // optional items
                            // These optional items set the volatilisation velocity and depth
                            // bounds (volVEL_MAX, volDEP_MIN), the temperature option TEMFlag and
                            // the value TEMO on the model itself.
                            model.volVEL_MAX = Common.Utilities.ParseDblSafe(strItems[2], model.volVEL_MAX);
                            model.volDEP_MIN = Common.Utilities.ParseDblSafe(strItems[3], model.volDEP_MIN);
                            model.TEMFlag = Common.Utilities.ParseInt(strItems[4], model.TEMFlag);
                            model.TEMO = Common.Utilities.ParseDblSafe(strItems[5], model.TEMO);
                        }
                    }
                    catch
                    {
                        InpErr++;
                        // Errors on this card are always reported as row 1, because only one data
                        // row is read.
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    InpErr++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// read global toxic kinetic rates, Card C43D
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43D(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            if (model.NTOX > 0)
                for (int i = 0; i < model.NTOX; i++)
                {
                    // Exactly NTOX rows are read, one per toxicant.
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    // The row must hold at least eleven items. Item 0 is skipped, and items 1 to
                    // 10 fill the bulk, biodegradation, Q10 and temperature fields in that order.
                    if (n > 10)
                    {
                        try
                        {
                            var tox = model.ToxicModule.Classes[i];
                            // A blank or empty name text falls back to "Contaminant n"; otherwise
                            // the row's text overwrites the class name.
                            tox.Name = !(string.IsNullOrEmpty(strTmp) || String.IsNullOrWhiteSpace(strTmp)) ? strTmp : $"Contaminant {i + 1}";
                            tox.BLK_KW = Common.Utilities.ParseFltSafe(strItems[1], tox.BLK_KW);
                            tox.BLK_KB = Common.Utilities.ParseFltSafe(strItems[2], tox.BLK_KB);
                            tox.BLK_MXD = Common.Utilities.ParseFltSafe(strItems[3], tox.BLK_MXD);
                            tox.BIO_KW = Common.Utilities.ParseFltSafe(strItems[4], tox.BIO_KW);
                            tox.BIO_KB = Common.Utilities.ParseFltSafe(strItems[5], tox.BIO_KB);
                            tox.BIO_MXD = Common.Utilities.ParseFltSafe(strItems[6], tox.BIO_MXD);
                            tox.BIO_Q10W = Common.Utilities.ParseFltSafe(strItems[7], tox.BIO_Q10W);
                            tox.BIO_Q10B = Common.Utilities.ParseFltSafe(strItems[8], tox.BIO_Q10B);
                            tox.BIO_TW = Common.Utilities.ParseFltSafe(strItems[9], tox.BIO_TW);
                            tox.BIO_TB = Common.Utilities.ParseFltSafe(strItems[10], tox.BIO_TB);

                        }
                        catch
                        {
                            InpErr++;
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
            if (InpErr == 0) AddToCheckin(CardNo);

        }

        /// <summary>
        /// global volatilization and henry's law constants
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C43E(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            if (model.NTOX > 0)
            {
                // Err2 adds a warning to diag and to the console, and counts as an error so the
                // card is not checked in.
                bool Err2 = false;
                for (int i = 0; i < model.NTOX; i++)
                {
                    // Exactly NTOX rows are read, one per toxicant.
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    // Six items are the minimum: item 0 is skipped and items 1 to 5 fill MW, HE,
                    // TCOEFF, AirCon and Mult. Any extra item shifts this layout, as handled
                    // below.
                    if (n >= 6)
                    {
                        try
                        {
                            var tox = model.ToxicModule.Classes[i];
                            tox.Name = !(string.IsNullOrEmpty(strTmp) || String.IsNullOrWhiteSpace(strTmp)) ? strTmp : $"Contaminant {i + 1}";

                            #region TOX_HENRY  TOX_VOLATIl

                            // i0 is the column shift applied when the row carries its own KL_Opt
                            // value in item 1.
                            int i0 = 0;

                            // add field for flag that triggers volatilization formulation to be used for toxic, was item 1
                            tox.vol.KL_Opt = tox.ITOXKIN[2] > 0 && tox.vol.KL_Opt > 0 ? tox.vol.KL_Opt : tox.ITOXKIN[2];  //default == off. set the default value to the same as toxic
                            // With seven or more items, item 1 sets KL_Opt and the properties move
                            // to items 2 to 6. For example, the row "1 2 250 0.01 1.02 0 1" gives
                            // KL_Opt = 2 and MW = 250, while the six-item row "1 250 0.01 1.02 0
                            // 1" keeps the earlier KL_Opt and gives MW = 250.
                            if (n > 6) { i0 = 1; tox.vol.KL_Opt = Common.Utilities.ParseInt(strItems[1], tox.vol.KL_Opt); }

                            tox.vol.MW = Common.Utilities.ParseFltSafe(strItems[i0 + 1], tox.vol.MW);
                            tox.vol.HE = Common.Utilities.ParseFltSafe(strItems[i0 + 2], tox.vol.HE);
                            tox.vol.TCOEFF = Common.Utilities.ParseFltSafe(strItems[i0 + 3], tox.vol.TCOEFF);
                            tox.vol.AirCon = Common.Utilities.ParseFltSafe(strItems[i0 + 4], tox.vol.AirCon);
                            tox.vol.Mult = Common.Utilities.ParseFltSafe(strItems[i0 + 5], tox.vol.Mult);

                            // Activate is 1 exactly when the final KL_Opt is positive. With six
                            // items and ITOXKIN[2] equal to 0, this turns volatilisation off.
                            tox.vol.Activate = tox.vol.KL_Opt > 0 ? 1 : 0;
                            #endregion
                        }
                        catch
                        {
                            InpErr++;
                            AddToErrorLog(CardNo, i + 1, 2, diag);
                        }
                    }
                    else
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 1, diag);
                    }
                }
                // The warning's row count adds to InpErr, so the card is not checked in when this
                // path runs.
                if (Err2)
                {
                    InpErr++;
                    s0 = string.Format("Warning on card {0}, The Henry’s coefficient TOX_HE is changed from 0 to 0.001 in {1}!", CardNo, diag.WorkingFile);
                    diag.AddError(s0);
                    Console.WriteLine(s0);
                }

            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// toxicant initial conditions and partition coefficients
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C44(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string s, strTmp = "";
            int n;
            int InpErr = 0;
            // The header decides the layout: if it names PDIFTOX, rows may carry the extended
            // ten-item form.
            string s0 = strLines[idx];

            if (model.NTOX > 0)
            {
                for (int i = 0; i < model.NTOX; i++)
                {
                    // The raw line is kept in s before being split, one line per toxicant.
                    s = strLines[++idx];  // split out the original line
                    n = InputUtilities.ParseDataLine(s, out strItems, out strTmp);
                    // Rows are not checked against a minimum item count here. Any exception raised
                    // while reading a row is logged with code 2 for that toxicant.
                    try
                    {
                        var tox = model.ToxicModule.Classes[i];
                        // In the extended layout, items 1 to 9 fill ISTOC, VOLTOX, RMOLTX, RKTOXP,
                        // SKTOXP, DIFTOX, DIFTOXS, PDIFTOX and DPDIFTOX. It applies only when the
                        // header names PDIFTOX and the row has ten or more items.
                        if (s0.Contains("PDIFTOX") && n >= 10)
                        {
                            tox.ISTOC = Common.Utilities.ParseInt(strItems[1], tox.ISTOC);
                            tox.VOLTOX = Common.Utilities.ParseDblSafe(strItems[2], tox.VOLTOX);
                            tox.RMOLTX = Common.Utilities.ParseDblSafe(strItems[3], tox.RMOLTX);
                            tox.RKTOXP = Common.Utilities.ParseDblSafe(strItems[4], tox.RKTOXP);
                            tox.SKTOXP = Common.Utilities.ParseDblSafe(strItems[5], tox.SKTOXP);
                            tox.DIFTOX = Common.Utilities.ParseDblSafe(strItems[6], tox.DIFTOX);
                            tox.DIFTOXS = Common.Utilities.ParseDblSafe(strItems[7], tox.DIFTOXS);
                            tox.PDIFTOX = Common.Utilities.ParseDblSafe(strItems[8], tox.PDIFTOX);
                            tox.DPDIFTOX = Common.Utilities.ParseDblSafe(strItems[9], tox.DPDIFTOX);
                        }
                        else
                        {
                            // In the short layout, items 1 to 5 fill ISTOC, DIFTOX, DIFTOXS,
                            // PDIFTOX and DPDIFTOX, and the volume and rate fields keep their
                            // current values.
                            tox.ISTOC = Common.Utilities.ParseInt(strItems[1], tox.ISTOC);
                            tox.DIFTOX = Common.Utilities.ParseDblSafe(strItems[2], tox.DIFTOX);
                            tox.DIFTOXS = Common.Utilities.ParseDblSafe(strItems[3], tox.DIFTOXS);
                            tox.PDIFTOX = Common.Utilities.ParseDblSafe(strItems[4], tox.PDIFTOX);
                            tox.DPDIFTOX = Common.Utilities.ParseDblSafe(strItems[5], tox.DPDIFTOX);
                        }

                    }
                    catch
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 2, diag);
                    }

                }
            }

            if (InpErr == 0) AddToCheckin(CardNo);
        }
        /// <summary>
        /// toxicant initial conditions and diffusion coefficients
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C44_New(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            if (model.NTOX > 0)
            {
                for (int i = 0; i < model.NTOX; i++)
                {

                    // This reader always uses the five-field short layout, whatever the header
                    // says.
                    n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                    try
                    {
                        var tox = model.ToxicModule.Classes[i];
                        // Item 0 is skipped. As on card C44, there is no item-count check, and a
                        // row failure is logged with code 2.
                        tox.ISTOC = Common.Utilities.ParseInt(strItems[1], tox.ISTOC);
                        tox.DIFTOX = Common.Utilities.ParseDblSafe(strItems[2], tox.DIFTOX);
                        tox.DIFTOXS = Common.Utilities.ParseDblSafe(strItems[3], tox.DIFTOXS);
                        tox.PDIFTOX = Common.Utilities.ParseDblSafe(strItems[4], tox.PDIFTOX);
                        tox.DPDIFTOX = Common.Utilities.ParseDblSafe(strItems[5], tox.DPDIFTOX);
                    }
                    catch
                    {
                        InpErr++;
                        AddToErrorLog(CardNo, i + 1, 2, diag);
                    }
                }
            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }
        /// <summary>
        /// read spatially and temporally varying toxic volatilization coefficients
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C44A(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            // The single data row is read only for GVC-style input with toxicants. Otherwise idx
            // stays on the header, no line is consumed, and the card is checked in.
            if (model.IsEFDC_GVC && model.NTOX > 0)
            {
                n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                try
                {
                    // Items 0 to 3 set the module-wide flags IADTOXDP, IADTOXCOR, ISTOXALL and
                    // NSTOXALL.
                    model.ToxicModule.IADTOXDP = Common.Utilities.ParseInt(strItems[0], model.ToxicModule.IADTOXDP);
                    model.ToxicModule.IADTOXCOR = Common.Utilities.ParseInt(strItems[1], model.ToxicModule.IADTOXCOR);
                    model.ToxicModule.ISTOXALL = Common.Utilities.ParseInt(strItems[2], model.ToxicModule.ISTOXALL);
                    model.ToxicModule.NSTOXALL = Common.Utilities.ParseInt(strItems[3], model.ToxicModule.NSTOXALL);
                }
                catch
                {
                    InpErr++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// read of sediment-contaminant parameters, Card 45
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C45(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int n;
            int InpErr = 0;
            string s0 = strLines[idx];
            // j is the index into each toxicant's per-sediment arrays: cohesive classes first,
            // then sand classes.
            int j = 0;
            // Nothing is read when either NTOX or NSXD is zero, because the product is then zero.
            if (model.NTOX * model.NSXD > 0)
            {
                // The arrays are resized before the loops write NSEDN, ITXPARW, TOXPARW and the
                // other per-class arrays by index.
                model.ToxicModule.ResizeArrays();                
                // Rows are grouped by toxicant: NSED cohesive rows, then NSND sand rows. For
                // example, NTOX = 2, NSED = 1 and NSND = 2 consume six lines, three for each
                // toxicant.
                for (int i = 0; i < model.NTOX; i++) //i = toxic counter
                {
                    var tox = model.ToxicModule.Classes[i];
                    if (model.NSED > 0)
                    {  //cohesive
                        for (int k = 0; k < model.NSED; k++)
                        {
                            j = k;
                            n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                            try
                            {
                                // An eight-item row fills every field from items 1 to 7. A
                                // six-item row uses a different order: CONPARW comes before
                                // TOXPARW, item 5 goes to TOXPARB, and ITXPARB and CONPARB are
                                // left untouched.
                                if (n >= 8)
                                {
                                    tox.NSEDN[j] = Common.Utilities.ParseInt(strItems[1], tox.NSEDN[j]);
                                    tox.ITXPARW[j] = Common.Utilities.ParseInt(strItems[2], tox.ITXPARW[j]);
                                    tox.TOXPARW[j] = Common.Utilities.ParseFltSafe(strItems[3], tox.TOXPARW[j]); // KDTOXCW
                                    tox.CONPARW[j] = Common.Utilities.ParseFltSafe(strItems[4], tox.CONPARW[j]); //NKDTOXW
                                    // int.TryParse writes straight into the array element and
                                    // stores 0 there when the item is not an integer. Its result
                                    // is discarded, so a bad value is not logged.
                                    _ = int.TryParse(strItems[5], out tox.ITXPARB[j]);
                                    tox.TOXPARB[j] = Common.Utilities.ParseFltSafe(strItems[6], tox.TOXPARB[j]);
                                    tox.CONPARB[j] = Common.Utilities.ParseFltSafe(strItems[7], tox.CONPARB[j]);
                                }
                                else if (n >= 6)
                                {
                                    tox.NSEDN[j] = Common.Utilities.ParseInt(strItems[1], tox.NSEDN[j]);
                                    tox.ITXPARW[j] = Common.Utilities.ParseInt(strItems[2], tox.ITXPARW[j]);
                                    tox.CONPARW[j] = Common.Utilities.ParseFltSafe(strItems[3], tox.CONPARW[j]);
                                    tox.TOXPARW[j] = Common.Utilities.ParseFltSafe(strItems[4], tox.TOXPARW[j]);
                                    tox.TOXPARB[j] = Common.Utilities.ParseFltSafe(strItems[5], tox.TOXPARB[j]); //NKDTOXW
                                }
                                else
                                {
                                    InpErr++;
                                    // On this card a short row is logged with code 2 and a thrown
                                    // exception with code 1, both against toxicant i + 1.
                                    AddToErrorLog(CardNo, i + 1, 2, diag);
                                }
                            }
                            catch
                            {
                                InpErr++;
                                AddToErrorLog(CardNo, i + 1, 1, diag);
                            }
                        }
                    }
                    //noncohesive

                    if (model.NSND > 0)
                    {
                        for (int k = 0; k < model.NSND; k++)
                        {
                            // Sand rows land after the cohesive entries. With NSED = 2, the first
                            // sand row fills index 2 of each per-class array.
                            j = k + model.NSED;
                            n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                            try
                            {
                                if (n >= 8)
                                {
                                    tox.NSEDN[j] = Common.Utilities.ParseInt(strItems[1], tox.NSEDN[j]);
                                    tox.ITXPARW[j] = Common.Utilities.ParseInt(strItems[2], tox.ITXPARW[j]);
                                    tox.TOXPARW[j] = Common.Utilities.ParseFltSafe(strItems[3], tox.TOXPARW[j]);
                                    tox.CONPARW[j] = Common.Utilities.ParseFltSafe(strItems[4], tox.CONPARW[j]);
                                    // As in the cohesive loop, a non-integer item becomes 0 in
                                    // ITXPARB without being logged.
                                    _ = int.TryParse(strItems[5], out tox.ITXPARB[j]);
                                    tox.TOXPARB[j] = Common.Utilities.ParseFltSafe(strItems[6], tox.TOXPARB[j]);
                                    tox.CONPARB[j] = Common.Utilities.ParseFltSafe(strItems[7], tox.CONPARB[j]);
                                }
                                else if (n >= 6)
                                {
                                    tox.NSEDN[j] = Common.Utilities.ParseInt(strItems[1], tox.NSEDN[j]);
                                    tox.ITXPARW[j] = Common.Utilities.ParseInt(strItems[2], tox.ITXPARW[j]);
                                    tox.CONPARW[j] = Common.Utilities.ParseFltSafe(strItems[3], tox.CONPARW[j]);
                                    tox.TOXPARW[j] = Common.Utilities.ParseFltSafe(strItems[4], tox.TOXPARW[j]);
                                    tox.TOXPARB[j] = Common.Utilities.ParseFltSafe(strItems[5], tox.TOXPARB[j]); //NKDTOXW
                                }
                                else
                                {
                                    InpErr++;
                                    AddToErrorLog(CardNo, i + 1, 2, diag);
                                }
                            }
                            catch
                            {
                                InpErr++;
                                AddToErrorLog(CardNo, i + 1, 1, diag);
                            }
                        }
                    }
                }


                // Once every row is read, and only when toxics are on, the module rechecks across
                // all NSXD sediment classes whether bed and water-column partitioning vary. The
                // results are stored in IsVarParB and IsVarParW.
                if (model.IsToxicsOn)
                {
                    model.ToxicModule.IsVarParB = model.ToxicModule.CheckVariableBedPartitioning(true, model.NSXD);
                    model.ToxicModule.IsVarParW = model.ToxicModule.CheckVariableWCPartitioning(true, model.NSXD);
                }

            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }
        /// <summary>
        /// read options for computing sediment partition on DOC and POC
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idx"></param>
        /// <param name="strLines"></param>
        /// <param name="CardNo"></param>
        /// <param name="diag"></param>
        public static void ReadCard_C45A(ref EFDC.Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strItems;
            string strTmp = "";
            int InpErr = 0;
            int n;
            string s0 = strLines[idx];

            if (model.NTOX > 0)
            {

                // A single row holds the DOC and POC options for the whole toxic module, and it is
                // read only when there are toxicants.
                n = InputUtilities.ParseDataLine(strLines[++idx], out strItems, out strTmp);
                // Eight items are required. Items 0 to 3 are the integer switches for water-column
                // and bed DOC and POC, and items 4 to 7 are the matching double-valued
                // coefficients STDOCWC, STPOCWC, STDOCBC and STPOCBC.
                if (n >= 8)
                {
                    try
                    {
                        model.ToxicModule.ISTDOCW = Common.Utilities.ParseInt(strItems[0], model.ToxicModule.ISTDOCW);
                        model.ToxicModule.ISTPOCW = Common.Utilities.ParseInt(strItems[1], model.ToxicModule.ISTPOCW);
                        model.ToxicModule.ISTDOCB = Common.Utilities.ParseInt(strItems[2], model.ToxicModule.ISTDOCB);
                        model.ToxicModule.ISTPOCB = Common.Utilities.ParseInt(strItems[3], model.ToxicModule.ISTPOCB);
                        model.ToxicModule.STDOCWC = Common.Utilities.ParseDblSafe(strItems[4], model.ToxicModule.STDOCWC);
                        model.ToxicModule.STPOCWC = Common.Utilities.ParseDblSafe(strItems[5], model.ToxicModule.STPOCWC);
                        model.ToxicModule.STDOCBC = Common.Utilities.ParseDblSafe(strItems[6], model.ToxicModule.STDOCBC);
                        model.ToxicModule.STPOCBC = Common.Utilities.ParseDblSafe(strItems[7], model.ToxicModule.STPOCBC);
                        AddToCheckin(CardNo);
                    }
                    catch
                    {
                        InpErr++;
                        // Errors on this card are always reported as row 1: code 2 for a failed
                        // item and code 1 for a row that is too short.
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    InpErr++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
            }
            if (InpErr == 0) AddToCheckin(CardNo);
        }
    }
}
