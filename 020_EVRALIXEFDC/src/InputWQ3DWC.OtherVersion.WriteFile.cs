/*
 * Writes the water quality input file: each card in the list from WaterQualityCards is visited in
 * order, its own Function text is written first, and then a branch picked by the card's name
 * writes that card's data lines. The data comes from the model's water quality module and its
 * phytoplankton module. Cards C32 to C43 hand the same open stream to WriteOpenBoundary and
 * WriteConstantBoundary. Several cards change their field count or format when model.IsEFDC_GVC is
 * set. Writing C01 and C04 also changes wq.Title and wq.LDMWQ on the model, so those changes stay
 * after the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Spatial;
using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.EFDC.Constants.Constants;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// strPath is lowercased before the file is opened, so the file is created under the
        /// lowercased path. diag is used only by the boundary writers.
        /// </summary>
        public static void WriteToFile(Model model, string strPath, string strFileMDB, IODiagnostic diag)
        {
            string strLine, strParamName;
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phytoplanktonModule = model.PhytoModule;
            SedimentDiagenesisModule sd = wq.SD;
            // The list decides which cards appear and in what order. A card whose name matches no
            // branch below gets only its Function text.
            List<InputCard> cards = WaterQualityCards();
            // This StreamWriter constructor creates the file or overwrites an existing one, and
            // writes UTF-8 text.
            StreamWriter outStream = new StreamWriter(strPath.ToLower());
            foreach (InputCard card in cards)
            {
                strParamName = card.Name;
                strLine = "";
                // If the card has no Function, strLine stays "" and nothing is written before the
                // card's data. The text is written with Write, so any line breaks must come from
                // the function itself.
                card.Function?.Invoke(model, out strLine, InputFormat.EEMS10);
                outStream.Write(strLine);
                if (strParamName == "C01")
                {
                    // The title is changed only when it has more than two entries. The loop below
                    // writes an empty line for any of Title[0] to Title[2] that is missing.
                    if (wq.Title != null && wq.Title.Length > 2)
                    {
                        // Example: with ProjectTitle "Bay" and Title[0] "Run A", Title[0] becomes
                        // "Bay, Run A". A title that already starts with "Bay" is left as it is,
                        // so repeated saves do not add the prefix again.
                        if (!String.IsNullOrEmpty(wq.Title[0]) && !wq.Title[0].StartsWith(model.ProjectTitle))
                        {
                            wq.Title[0] = model.ProjectTitle + ", " + wq.Title[0];
                        }
                        else if (String.IsNullOrEmpty(wq.Title[0]))
                        {
                            wq.Title[0] = model.ProjectTitle;
                        }
                        if (String.IsNullOrEmpty(wq.Title[2]))
                        {
                            wq.Title[2] = "Input for Sediment Diagenesis parameters opened and used only when IWQBEN=1";
                        }
                    }
                    // Each of the three title lines is written inside single quotes, so an empty
                    // or null entry comes out as ''.
                    for (int i = 0; i < 3; i++)
                    {
                        outStream.WriteLine("'{0}'", (wq.Title != null && i < wq.Title.Length ? wq.Title[i] : null) ?? "");
                    }
                }
                else if (strParamName == "C02")
                {
                    int numWQV = wq.NWQV;
                    if (model.IsEFDC_GVC)
                    {
                        // In GVC mode the count written is capped at 21. For example, NWQV 23 is
                        // written as 21 and NWQV 18 stays 18. The wq.NWQV value itself is not
                        // changed.
                        numWQV = numWQV > 21 ? 21 : numWQV;
                    }
                    // Eleven integer fields use the D format. WQKDPT is written with G because it
                    // is not an integer field. The line is left open so that the next branch can
                    // finish it.
                    outStream.Write(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} " +
                        "{6,7:D} {7,7:D} {8,7:D} {9,7:D} {10,7:D} {11,7:G}",
                        wq.IWQLVL, numWQV, wq.NWQZ, wq.NWQPS, wq.NWQTD, wq.NWQTS, wq.NTSWQV,
                        wq.NSMG, wq.NSMZ, wq.NTSSMV, wq.NSMTS, wq.WQKDPT);
                    // Only the non-GVC layout has ISRPEM as a thirteenth field. In GVC mode the
                    // line ends right after WQKDPT.
                    if (!model.IsEFDC_GVC)
                    {
                        outStream.WriteLine(" {0,10:D}", wq.ISRPEM);
                    }
                    else
                    {
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C02A")
                {
                    // When wq.Classes is null the card writes nothing at all, not even an empty
                    // line.
                    if (wq.Classes != null)
                    {
                        if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                        {
                            // Exactly three switch flags are written when the phytoplankton
                            // classes exist, and list positions past the end are padded with 0.
                            // Example: two classes, the first active and the second not, give "  1
                            // 0  0". If the phytoplankton module or its class list is null, the
                            // three flags are left out entirely.
                            for (int i = 0; i < 3; i++)
                            {
                                if (i < phytoplanktonModule.Classes.Count)
                                {
                                    outStream.Write("  {0}", phytoplanktonModule.Classes[i].IsActive ? "1" : "0");
                                }
                                else
                                {
                                    outStream.Write("  {0}", 0);
                                }
                            }
                        }
                        // At most 18 water quality class switches follow the phytoplankton flags
                        // on the same line.
                        for (int i = 0; i < 18 && (i < wq.Classes.Count); i++)
                        {
                            outStream.Write("  {0}", wq.Classes[i].ISTRWQ);
                        }
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C03")
                {
                    // Classes[17] is read without a count check, so this card assumes wq.Classes
                    // has at least 18 entries.
                    outStream.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D} {8,7:D}",
                        wq.IWQDT, wq.IWQM, wq.IWQBEN, wq.IWQSI, wq.Classes[17].ISTRWQ, wq.IWQSRP, wq.IWQSTOX, wq.IWQKA, wq.IWQVLIM);
                }
                else if (strParamName == "C04")
                {
                    // LDMWQ is set to the grid's LC minus one before C04 is written, so the file
                    // gets the current value.
                    wq.LDMWQ = model.Grid.LC - 1;
                    // The restart flag ISRESTO comes from model.Restart, not from the water
                    // quality module.
                    outStream.Write(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D}", wq.NWQZ, wq.IWQNC, model.Restart.ISRESTO, wq.NDMWQ, wq.LDMWQ);
                    // WQHRAVG is cast to int in GVC mode, and the cast truncates toward zero, so
                    // 1.9 is written as 1. Otherwise it uses F, which gives two decimals, so 1.5
                    // is written as "   1.50".
                    if (model.IsEFDC_GVC)
                    {
                        outStream.Write(" {0,7:D}", (int)wq.WQHRAVG);
                    }
                    else
                    {
                        outStream.Write(" {0,7:F}", wq.WQHRAVG);
                    }
                    // IDNOTRVA gets width 8, one wider than the other fields on this line.
                    outStream.WriteLine(" {0,7:D} {1,8:D}", wq.NDLTAVG, wq.IDNOTRVA);
                }
                else if (strParamName == "C05")
                {
                    outStream.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D} {8,7:D}", wq.IWQICI, wq.IWQAGR, wq.IWQSTL, wq.IWQSUN,
                        wq.IWQPSL, wq.IWQNPL, wq.ISDIURDO, wq.WQDIUDT, wq.IWQZONES);
                }
                else if (strParamName == "C06")
                {
                    // The start and end times TWQTSB and TWQTSE are rounded to four significant
                    // digits. The other fields are integers.
                    outStream.WriteLine(" {0,10:D} {1,7:G4} {2,7:G4} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D}",
                        wq.IWQTS, wq.TWQTSB, wq.TWQTSE, wq.WQTSDT, wq.isWQAVG, wq.isWQMIN, wq.isWQMAX, wq.isCOMP);
                }
                else if (strParamName == "C07")
                {
                    // Non-GVC files get a header listing WQ22 through WQNWQV on one line, ended
                    // after the last name. If NWQV is below 22 the loop does not run and no header
                    // line is written.
                    if (!model.IsEFDC_GVC)
                    {
                        for (int i = 22; i <= wq.NWQV; i++)
                        {
                            outStream.Write(" WQ{0}", i);
                            if (i == wq.NWQV) outStream.WriteLine();
                        }
                    }
                    // Each time-series cell takes two lines. The first has the column, the row and
                    // indices 0 to 12. The second is indented 12 spaces and holds indices 13 up to
                    // NTSWQV-1, plus one extra index.
                    for (int n = 0; n < wq.IWQTS; n++)
                    {
                        outStream.Write(" {0,5:D} {1,5:D}", wq.WQTS_Cells[n].Col, wq.WQTS_Cells[n].Row);
                        for (int i = 0; i < 13; i++)
                        {
                            outStream.Write(" {0,5:D}", wq.WQTS_Ind[n, i]);
                        }
                        outStream.WriteLine();
                        outStream.Write("{0,12}", "");
                        for (int i = 13; i < wq.NTSWQV; i++)
                        {
                            outStream.Write(" {0,5:D}", wq.WQTS_Ind[n, i]);
                        }
                        // IDNOTRVA is 1-based here, so IDNOTRVA 22 writes WQTS_Ind[n, 21]. A value
                        // of 0 or less writes 0 instead.
                        if (wq.IDNOTRVA > 0)
                        {
                            outStream.Write(" {0,5:D}", wq.WQTS_Ind[n, wq.IDNOTRVA - 1]);
                        }
                        else
                        {
                            outStream.Write(" {0,5:D}", 0);
                        }
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C08")
                {
                    // The nine half-saturation values are rounded to 2 to 4 significant digits per
                    // field, and the line stays open for STOX.
                    outStream.Write(" {0,10:G2} {1,7:G2} {2,7:G2} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G4} {8,7:G3}",
                        wq.KHNc, wq.KHNd, wq.KHNg, wq.KHNm, wq.KHPc, wq.KHPd, wq.KHPg, wq.KHPm, wq.KHS);
                    // The four CO2 fields are added only outside GVC mode and only when at least
                    // 21 variables are active. Otherwise STOX ends the line alone, padded to width
                    // 7 with no leading space.
                    if (!model.IsEFDC_GVC && wq.NWQV >= 21)
                    {
                        outStream.WriteLine(" {0,7:G1} {1,7:G4} {2,7:G4} {3,7:G4} {4,7:G4}", wq.STOX, wq.WQKHCO2C, wq.KHCO2D, wq.KHCO2G, wq.KHCO2M);
                    }
                    else
                    {
                        outStream.WriteLine("{0,7:G1}", wq.STOX);
                    }
                }
                else if (strParamName == "C09")
                {
                    // The GVC layout has 11 fields, with KePOC last and no KeChle or KeDOC. The
                    // other layout has 13 fields, with KeChle, KePOC and KeDOC right after KeChl.
                    // Both start with KeTSS, which is read from the atmospheric module rather than
                    // the water quality module.
                    if (model.IsEFDC_GVC)
                    {
                        outStream.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G3} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G3} {8,7:G} {9,7:G} {10,7:G}",
                            model.AtmModule.KeTSS, wq.KeChl, wq.CChlc, wq.CChld, wq.CChlg, wq.CChlm, wq.DOPTc, wq.DOPTd, wq.DOPTg, wq.DOPTm,
                            wq.KePOC);
                    }
                    else
                    {
                        outStream.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G3} {8,7:G} {9,7:G} {10,7:G} {11,7:G} {12,7:G}",
                            model.AtmModule.KeTSS, wq.KeChl, wq.KeChle, wq.KePOC, wq.KeDOC, wq.CChlc, wq.CChld, wq.CChlg, wq.CChlm, wq.DOPTc, wq.DOPTd, wq.DOPTg,
                            wq.DOPTm);
                    }
                }
                else if (strParamName == "C10")
                {
                    // Cards C10 to C29 each write a single line: the first field has width 10 and
                    // the rest width 7, all right-aligned and separated by one space. G with no
                    // precision uses the type's default general format.
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G2} {9,7:G}",
                        wq.I0, wq.IsMIN, wq.FD, wq.CIa, wq.CIb, wq.CIc, wq.CIm, wq.ReaAdj, wq.PARadj, wq.SIceAdj);
                }
                else if (strParamName == "C11")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}",
                        wq.TMc1, wq.TMc2, wq.TMd1, wq.TMd2, wq.TMg1, wq.TMg2, wq.TMm1, wq.TMm2, wq.TMp1, wq.TMp2);
                }
                else if (strParamName == "C12")
                {
                    // G3 and G4 round to that many significant digits. For example, 0.012345
                    // written with G3 becomes 0.0123.
                    outStream.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G3} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G3} {8,7:G4} {9,7:G4}",
                        wq.KTG1c, wq.KTG2c, wq.KTG1d, wq.KTG2d, wq.KTG1g, wq.KTG2g, wq.KTG1m, wq.KTG2m, wq.KTG1p, wq.KTG2p);
                }
                else if (strParamName == "C13")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G3} {5,7:G3} {6,7:G4} {7,7:G3}",
                        wq.TRc, wq.TRd, wq.TRg, wq.TRm, wq.KTBc, wq.KTBd, wq.KTBg, wq.KTBm);
                }
                else if (strParamName == "C14")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}",
                        wq.FCRP, wq.FCLP, wq.FCDP, wq.FCDc, wq.FCDd, wq.FCDg, wq.KHRc, wq.KHRd, wq.KHRg);
                }
                else if (strParamName == "C15")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G}",
                        wq.FCRPM, wq.FCLPM, wq.FCDPM, wq.FCDM, wq.KHRm);
                }
                else if (strParamName == "C16")
                {
                    // The precision changes per field on this line. KRCalg, KLCalg and KDCalgm use
                    // plain G, and the others are rounded to three digits.
                    outStream.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G3} {3,7:G} {4,7:G} {5,7:G3} {6,7:G}",
                        wq.KRC, wq.KLC, wq.KDC, wq.KRCalg, wq.KLCalg, wq.KDCalg, wq.KDCalgm);
                }
                else if (strParamName == "C17")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G} {5,7:G} {6,7:G}",
                        wq.TRHDR, wq.TRMNL, wq.KTHDR, wq.KTMNL, wq.KHORDO, wq.KHDNN, wq.AANOX);
                }
                else if (strParamName == "C18")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}",
                        wq.FPRP, wq.FPLP, wq.FPDP, wq.FPIP, wq.FPRc, wq.FPRd, wq.FPRg, wq.FPLc, wq.FPLd, wq.FPLg);
                }
                else if (strParamName == "C19")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G}",
                        wq.FPRPM, wq.FPLPM, wq.FPDPM, wq.FPIPM, wq.FPRm, wq.FPLm, wq.APCM);
                }
                else if (strParamName == "C20")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}",
                        wq.FPDc, wq.FPDd, wq.FPDg, wq.FPDm, wq.FPIc, wq.FPId, wq.FPIg, wq.FPIm, wq.KPO4p);
                }
                else if (strParamName == "C21")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}",
                        wq.KRP, wq.KLP, wq.KDP, wq.KRPalg, wq.KLPalg, wq.KDPalg, wq.CPprm1, wq.CPprm2, wq.CPprm3);
                }
                else if (strParamName == "C22")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}",
                        wq.FNRP, wq.FNLP, wq.FNDP, wq.FNIP, wq.FNRc, wq.FNRd, wq.FNRg, wq.FNLc, wq.FNLd, wq.FNLg);
                }
                else if (strParamName == "C23")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                        wq.FNRPM, wq.FNLPM, wq.FNDPM, wq.FNIPM, wq.FNRm, wq.FNLm);
                }
                else if (strParamName == "C24")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G} {10,7:G} {11,7:G}",
                        wq.FNDc, wq.FNDd, wq.FNDg, wq.FNDm, wq.FNIc, wq.FNId, wq.FNIg, wq.FNIm, wq.ANCc, wq.ANCd, wq.ANCg, wq.ANCm);
                }
                else if (strParamName == "C25")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G}",
                        wq.ANDC, wq.rNitM, wq.KHNitDO, wq.KHNitN, wq.TNit, wq.KNit1, wq.Knit2);
                }
                else if (strParamName == "C26")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}",
                        wq.KRN, wq.KLN, wq.KDN, wq.KRNalg, wq.KLNalg, wq.KDNalg);
                }
                else if (strParamName == "C27")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}",
                        wq.FSPP, wq.FSIP, wq.FSPd, wq.FSId, wq.ASCd, wq.KSAp, wq.KSU, wq.TRSUA, wq.KTSUA);
                }
                else if (strParamName == "C28")
                {
                    // Only KTCOD is rounded, to three significant digits. The rest of this line
                    // uses plain G.
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G3} {8,7:G} {9,7:G}",
                        wq.AOCR, wq.AONT, wq.KRO, wq.KTR, wq.KHCOD, wq.KCD, wq.TRCOD, wq.KTCOD, wq.AOCRpm, wq.AOCRrm);
                }
                else if (strParamName == "C29")
                {
                    outStream.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}",
                        wq.KHbmf, wq.BFTAM, wq.Ttam, wq.Ktam, wq.TAMdmx, wq.Kdotam, wq.KFCB, wq.TFCB);
                }
                else if (strParamName == "C30")
                {
                    // The layout matches C02A: three phytoplankton entries, then at most 18 class
                    // entries. Each value has width 3 with no separator, all after one leading
                    // space. Nothing is written when wq.Classes is null.
                    if (wq.Classes != null)
                    {
                        outStream.Write(" ");
                        if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                        {
                            // Loop values 19 to 21 read NWQCSR[18] to NWQCSR[20]. A slot is used
                            // only if a phytoplankton class exists at the matching list position.
                            // Example: with two classes the output is NWQCSR[18], NWQCSR[19], 0.
                            for (int i = 19; i < 22; i++)
                            {
                                if (i - 19 < phytoplanktonModule.Classes.Count)
                                {
                                    outStream.Write("{0,3:D}", wq.NWQCSR[i - 1]);
                                }
                                else
                                {
                                    outStream.Write("{0,3:D}", 0);
                                }
                            }
                        }
                        for (int i = 0; (i < 18) && (i < wq.Classes.Count); i++)
                        {
                            outStream.Write("{0,3:D}", wq.NWQCSR[i]);
                        }
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C31")
                {
                    outStream.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D}", wq.NWQOBS, wq.NWQOBW, wq.NWQOBE, wq.NWQOBN);
                }
                else if (strParamName == "C32")
                {
                    // Each side takes three cards in the order South, West, East, North: one
                    // open-boundary card, then two constant cards, called with 0 and then 1. Every
                    // call writes to the same stream and reports through diag.
                    WriteOpenBoundary(model, outStream, "C32", BoundaryConditions.BoundaryType.South, diag);
                }
                else if (strParamName == "C33")
                {
                    WriteConstantBoundary(model, outStream, "C33", 0, BoundaryConditions.BoundaryType.South, diag);
                }
                else if (strParamName == "C34")
                {
                    WriteConstantBoundary(model, outStream, "C34", 1, BoundaryConditions.BoundaryType.South, diag);
                }
                else if (strParamName == "C35")
                {
                    WriteOpenBoundary(model, outStream, "C35", BoundaryConditions.BoundaryType.West, diag);
                }
                else if (strParamName == "C36")
                {
                    WriteConstantBoundary(model, outStream, "C36", 0, BoundaryConditions.BoundaryType.West, diag);
                }
                else if (strParamName == "C37")
                {
                    WriteConstantBoundary(model, outStream, "C37", 1, BoundaryConditions.BoundaryType.West, diag);
                }
                else if (strParamName == "C38")
                {
                    WriteOpenBoundary(model, outStream, "C38", BoundaryConditions.BoundaryType.East, diag);
                }
                else if (strParamName == "C39")
                {
                    WriteConstantBoundary(model, outStream, "C39", 0, BoundaryConditions.BoundaryType.East, diag);
                }
                else if (strParamName == "C40")
                {
                    WriteConstantBoundary(model, outStream, "C40", 1, BoundaryConditions.BoundaryType.East, diag);
                }
                else if (strParamName == "C41")
                {
                    WriteOpenBoundary(model, outStream, "C41", BoundaryConditions.BoundaryType.North, diag);
                }
                else if (strParamName == "C42")
                {
                    WriteConstantBoundary(model, outStream, "C42", 0, BoundaryConditions.BoundaryType.North, diag);
                }
                else if (strParamName == "C43")
                {
                    WriteConstantBoundary(model, outStream, "C43", 1, BoundaryConditions.BoundaryType.North, diag);
                }
                else if (strParamName == "C44")
                {
                    // Nothing is written for this card when IC0 is null.
                    if (wq.IC0 != null)
                    {
                        float[] pc = new float[4];
                        int j = 0;
                        if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                        {
                            // pc[i-1] gets the IC_Constant of the first active class whose
                            // group_index is i, for groups 1 to 4. A group with no active class
                            // keeps 0.
                            for (int i = 1; i <= 4; i++)
                            {
                                j = 0;
                                foreach (PhytoplanktonClass pc1 in phytoplanktonModule.Classes)
                                {
                                    if (pc1.IsActive && pc1.group_index == i)
                                    {
                                        pc[i - 1] = pc1.IC_Constant;
                                        break;
                                    }
                                    j++;
                                }
                            }
                        }
                        j = 0;
                        for (; j < 3; j++)
                        {
                            outStream.Write(" {0,7:G}", pc[j]);
                        }
                        // The result is three lines. The first has pc[0..2] and IC0[0..2]. The
                        // second has IC0[3..9]. The third has IC0[10..17], then pc[3] and Bmin,
                        // since the breaks come after indices 2 and 9. If IC0 has fewer entries,
                        // the later lines get shorter.
                        for (int i = 0; i < 18 && i < wq.IC0.Length; i++)
                        {
                            outStream.Write(" {0,7:G}", wq.IC0[i]);
                            if ((i == 2) || (i == 9)) outStream.WriteLine();
                        }
                        outStream.Write(" {0,7:G}", pc[3]);
                        outStream.Write(" {0,7:G}", wq.Bmin);
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C45")
                {
                    outStream.WriteLine(" {0,7:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G} {10,7:G} {11,7:G} {12,7:G}",
                        wq.PMc, wq.PMd, wq.PMg, wq.PMm, wq.BMRc, wq.BMRd, wq.BMRg, wq.BMRm, wq.PRRc, wq.PRRd, wq.PRRg, wq.PRRm, wq.Keb);
                }
                else if (strParamName == "C46")
                {
                    // The eight fields have width 8. Slots 3, 4, 5 and 7 are always taken from the
                    // first column of KineticZones, rows 8, 9, 10 and 3.
                    float[] a = new float[8];
                    // Phytoplankton settling velocities are used only when there are more than
                    // three classes; otherwise those slots stay 0. A missing phytoplankton
                    // module also leaves those slots 0, as on the other cards.
                    if (phytoplanktonModule != null && phytoplanktonModule.Classes.Count > 3)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // Classes are taken by list position here, not by group_index as on
                            // the other phytoplankton cards. Slots 0 to 2 come from classes 0 to
                            // 2, and slot 6 from class 3.
                            a[i] = phytoplanktonModule.Classes[i].settling_velocity;
                        }
                        a[6] = phytoplanktonModule.Classes[3].settling_velocity;
                    }
                    a[3] = wq.KineticZones[8, 0];
                    a[4] = wq.KineticZones[9, 0];
                    a[5] = wq.KineticZones[10, 0];
                    a[7] = wq.KineticZones[3, 0];
                    for (int i = 0; i < 8; i++)
                    {
                        outStream.Write(" {0,8:G}", a[i]);
                    }
                    outStream.WriteLine();
                }
                else if (strParamName == "C47")
                {
                    // Each of the seven fields is width 8.
                    outStream.WriteLine(" {0,8:G} {1,8:G} {2,8:G} {3,8:G} {4,8:G} {5,8:G} {6,8:G}", wq.FPO4, wq.FNH4, wq.FNO3, wq.FSAD, wq.FCOD, wq.SOD, wq.STEMFAC);
                }
                else if (strParamName == "C48")
                {
                    if (model.IsEFDC_GVC)
                    {
                        // numPS is the largest N over all point-source cells. It starts at 0, so
                        // an empty cell list gives 0.
                        int numPS = 0;
                        foreach (WQ_PointSource ps in wq.psCells)
                        {
                            numPS = Math.Max(numPS, ps.N);
                        }
                        if (numPS < 0) numPS = 0;
                        // Example: N values 2 and 5 with PSLSR.Count 3 give numPS 5, which fails
                        // the range check and becomes 3. An NPSTMSR of 7 is then outside 0 to 3,
                        // so 3 is written in its place.
                        if (!Utilities.IsBetween(numPS, 0, wq.PSLSR.Count))
                        {
                            numPS = wq.PSLSR.Count;
                        }
                        if (!Utilities.IsBetween(wq.NPSTMSR, 0, numPS))
                        {
                            outStream.WriteLine(" {0,10:D} {1,7:D}", wq.NWQPS, numPS);
                        }
                        else
                        {
                            outStream.WriteLine(" {0,10:D} {1,7:D}", wq.NWQPS, wq.NPSTMSR);
                        }
                    }
                    else
                    {
                        outStream.WriteLine(" {0,10:D} {1,7:D}", wq.NWQPS, wq.NPSTMSR);
                    }
                    // These three lines start with C and name the columns of the three lines that
                    // follow for each point source. They are written even when no cells follow.
                    outStream.WriteLine("C    I    J    K    N     PSQ     CHC     CHD     CHG     ROC     LOC     DOC");
                    outStream.WriteLine("C                   S     ROP     LOP     DOP     P4D     RON     LON     DON");
                    outStream.WriteLine("C                   R     NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");
                    foreach (WQ_PointSource ps in wq.psCells)
                    {
                        if (ps.I != 0)
                        {
                            outStream.Write("  {0,4:D} {1,4:D} {2,4:D} {3,4:D} {4,7:G}", ps.I, ps.J, ps.K, ps.N, ps.QConst);
                            int idx = 19;
                            float[] pc = new float[3];
                            int j = 0;
                            // For groups 1 to 3, j is the list position of the first active class
                            // in the group, and its value is read from XPSL[j + 19]. Example:
                            // classes [group 1 inactive, group 1 active, group 2 active] give
                            // XPSL[20], XPSL[21], then 0. A position past the end of XPSL leaves
                            // 0.
                            if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                            {
                                for (int i = 1; i < 4; i++)
                                {
                                    j = 0;
                                    foreach (PhytoplanktonClass pc1 in phytoplanktonModule.Classes)
                                    {
                                        if ((pc1.IsActive) && (pc1.group_index == i) && ((j + idx) < ps.XPSL.Length))
                                        {
                                            pc[i - 1] = ps.XPSL[j + idx];
                                            break;
                                        }
                                        j++;
                                    }
                                }
                            }
                            j = 0;
                            for (; j < 3; j++)
                            {
                                outStream.Write(" {0,7:G}", pc[j]);
                            }
                            // Continuation lines start with 21 spaces before indices 3 and 10.
                            // That equals the width of the leading "  I J K N " fields, so the
                            // values line up under QConst. The point source's name goes after " !
                            // " at the end of the last line.
                            for (int i = 0; i < 18 && i < ps.XPSL.Length; i++)
                            {
                                if ((i == 3) || (i == 10)) outStream.Write("                     ");
                                outStream.Write(" {0,7:G}", ps.XPSL[i]);
                                if ((i == 2) || (i == 9)) outStream.WriteLine();
                            }
                            outStream.WriteLine(" ! {0}", ps.Name);
                        }
                    }
                }
                else if (strParamName == "C49")
                {
                    // The card is written only when both XDSL and wq.Classes are present. It uses
                    // the same j + 19 lookup as C48, but against XDSL.
                    if ((wq.XDSL != null) && (wq.Classes != null))
                    {
                        int idx = 19;
                        //Creates and fills array with 3 phyto values.
                        float[] pc = new float[3];
                        int j = 0;
                        if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                j = 0;
                                foreach (PhytoplanktonClass pc1 in phytoplanktonModule.Classes)
                                {
                                    if ((pc1.IsActive) && (pc1.group_index == i) && ((j + idx) < wq.XDSL.Length))
                                    {
                                        pc[i - 1] = wq.XDSL[j + idx];
                                        break;
                                    }
                                    j++;
                                }
                            }
                        }
                        // XDSQ comes first, then the three phytoplankton values, then XDSL[0..17]
                        // with breaks after indices 2 and 9. Unlike C48, the continuation lines
                        // are not indented.
                        outStream.Write(" {0,7:G}", wq.XDSQ);
                        for (int i = 0; i < 3; i++)
                        {
                            outStream.Write(" {0,7:G}", pc[i]);
                        }
                        for (int i = 0; i < 18 && i < wq.XDSL.Length; i++)
                        {
                            outStream.Write(" {0,7:G}", wq.XDSL[i]);
                            if ((i == 2) || (i == 9)) outStream.WriteLine();
                        }
                        outStream.WriteLine();
                    }
                }
                else if (strParamName == "C50")
                {
                    // This card matches C49, with WQATM read for both the phytoplankton slots and
                    // the main values, and with no leading flow value.
                    if ((wq.WQATM != null) && (wq.Classes != null))
                    {
                        int idx = 19;
                        //Shorten array to just fill with 3 phyto.
                        float[] pc = new float[3];
                        int j = 0;
                        if (phytoplanktonModule != null && phytoplanktonModule.Classes != null)
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                j = 0;
                                foreach (PhytoplanktonClass pc1 in phytoplanktonModule.Classes)
                                {
                                    if ((pc1.IsActive) && (pc1.group_index == i) && ((j + idx) < wq.WQATM.Length))
                                    {
                                        pc[i - 1] = wq.WQATM[j + idx];
                                        break;
                                    }
                                    j++;
                                }
                            }
                        }
                        for (int i = 0; i < 3; i++)
                        {
                            outStream.Write(" {0,7:G}", pc[i]);
                        }
                        for (int i = 0; i < 18 && i < wq.WQATM.Length; i++)
                        {
                            outStream.Write(" {0,7:G}", wq.WQATM[i]);
                            if ((i == 2) || (i == 9)) outStream.WriteLine();
                        }
                        outStream.WriteLine();
                    }
                }
            }
            // Close flushes any buffered text and releases the file. Lines written earlier may not
            // be on disk until this runs.
            outStream.Close();
        }
    }
}
