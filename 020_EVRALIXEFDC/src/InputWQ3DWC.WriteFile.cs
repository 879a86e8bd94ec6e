/*
 * Writes the water quality input file by walking the card list from WaterQualityCards in order;
 * for each card it first writes any text the card's Function produces, then the card's own data
 * lines chosen by card name. All output goes through one StreamWriter, which is also handed to
 * WriteOpenBoundary and WriteConstantBoundary for the per-face boundary cards. Writing is not
 * read-only: it edits wq.Title and overwrites wq.LDMWQ on the model. ReadCard_C02_NWQV does the
 * reverse for one value: it skips comment lines and parses NWQV from the C02 data line.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Input file object representing <see cref="FilePathConstants.WQ3DTXT">info_wq3dwc.inp</see>.
    /// </summary>
    public partial class InputWQ3DWC : IDisposable
    {
        
        #region Writing file...
        /// <summary>
        ///     Writes the contents of the model's water quality module input data to the info_wq3dwc.inp file.
        /// </summary>
        /// <param name="model">The currently loaded model.</param>
        /// <param name="strPath">The full path to the output info_wq3dwc.inp.</param>
        public static void WriteToFile(Model model, string strPath)
        {
            // Both are reused on every pass; spreadsheetData is reset to "" for each card so that
            // a card with no Function writes nothing before its values.
            string name;
            string spreadsheetData;

            WaterQualityModule wq = model.WQModule;
            // Phytoplankton classes are optional: most branches below check this for null and fall
            // back to zeros so the column count stays fixed.
            PhytoplanktonModule phytoplankton = model.WQModule.SubModules.Phyto;
            SedimentDiagenesisModule sd = wq.SubModules.SD;

            // The order of this list sets the order of sections in the file. The if-chain below
            // only matches names, so a card whose name has no branch contributes only its Function
            // text.
            List<InputCard> mainCards = WaterQualityCards();
            // Only the file name is lowercased and the directory is kept as given, e.g.
            // "Run/WQ3D.INP" becomes "Run/wq3d.inp".
            StreamWriter fo = new StreamWriter(Path.Combine(Path.GetDirectoryName(strPath), Path.GetFileName(strPath).ToLower()));

            foreach (InputCard card in mainCards)
            {
                name = card.Name;
                spreadsheetData = "";

                // When a card has a Function, it fills spreadsheetData in the EEMS10 format, and
                // that text is written ahead of the card's values.
                if (card.Function != null)
                {
                    card.Function(model, out spreadsheetData, Constants.Enums.InputFormat.EEMS10);
                }

                fo.Write(spreadsheetData);

                // The title fix-ups run only when Title has at least three entries, and they
                // change the model itself. With ProjectTitle "Bay" and Title[0] "Run A", the first
                // line becomes "Bay, Run A"; a second write leaves it as is, because it now starts
                // with "Bay".
                if (name == "C01") // model.Title
                {

                    if ((wq.Title != null) && (wq.Title.Length > 2))
                    {
                        if ((!string.IsNullOrEmpty(wq.Title[0])) && (!wq.Title[0].StartsWith(model.ProjectTitle)))
                        {
                            wq.Title[0] = model.ProjectTitle + ", " + wq.Title[0];
                        }
                        else if (string.IsNullOrEmpty(wq.Title[0]))
                        {
                            wq.Title[0] = model.ProjectTitle;
                        }

                        // A blank or null third title line gets a default text, so the file never
                        // carries an empty third line when Title has three entries.
                        if ((wq.Title[2] == null) || (wq.Title[2] == ""))
                        {
                            wq.Title[2] = "Input for Sediment Diagenesis parameters opened and used only when IWQBEN=1";
                        }
                    }

                    // Exactly three quoted title lines are always written, and null entries become
                    // ''. Missing entries are also written as '' when the fix-ups above were skipped.
                    for (int i = 0; i < 3; i++)
                    {
                        fo.WriteLine("'{0}'", ((wq.Title != null) && (i < wq.Title.Length) && (wq.Title[i] != null)) ? wq.Title[i] : "");
                    }

                }
                else if (name == "C02")
                {

                    // NWQV goes out as the second field, which is the field ReadCard_C02_NWQV
                    // reads back as Fields[1].
                    int numWQ = wq.NWQV;

                    // The first field is padded to 10 columns and the rest to 7. Alignment only
                    // pads, so a value wider than its field widens the line and is never cut.
                    fo.Write(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D} {8,7:D} {9,7:D} {10,7:D} {11,7:G}",
                        wq.IWQLVL, numWQ, wq.NWQZ, wq.NWQPS, wq.NWQTD, wq.NWQTS, wq.NTSWQV, wq.NSMG, wq.NSMZ, wq.NTSSMV,
                        wq.NSMTS, wq.WQKDPT);

                    // ISRPEM is the thirteenth field on the same line; the reader needs only
                    // twelve, so it accepts a line with or without this value.
                    fo.WriteLine(" {0,10:D}", wq.ISRPEM);

                }
                else if (name == "C02A") // phyto
                {
                    // The whole line is skipped when wq.Classes is null. Otherwise it holds up to
                    // three phytoplankton active flags, padded with 0, followed by ISTRWQ for at
                    // most 18 classes. For example, two classes, one active and one inactive, give
                    // "  1  0  0". With no phytoplankton module, only the ISTRWQ values are
                    // written.
                    if (wq.Classes != null)
                    {
                        if ((phytoplankton != null) && (phytoplankton.Classes != null))
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                if (i < phytoplankton.Classes.Count)
                                {
                                    fo.Write("  {0}", phytoplankton.Classes[i].IsActive ? "1" : "0");
                                }
                                else
                                {
                                    fo.Write("  {0}", 0);
                                }
                            }
                        }

                        for (int i = 0; (i < 18) && (i < wq.Classes.Count); i++)
                        {
                            fo.Write("  {0}", wq.Classes[i].ISTRWQ);
                        }

                        fo.WriteLine();
                    }
                }
                else if (name == "C03")  
                {
                    
                    // Index 17 requires wq.Classes to hold at least 18 entries at this point;
                    // unlike C02A, this card reads the class list without a count check.
                    fo.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D} {8,7:D}", wq.IWQDT,
                        wq.IWQM, wq.IWQBEN, wq.IWQSI, wq.Classes[17].ISTRWQ, wq.IWQSRP, wq.IWQSTOX, wq.IWQKA,
                        wq.IWQVLIM);
                }
                else if (name == "C04")
                {
                    // LDMWQ is recomputed from the grid on every write and stored back in the
                    // model, e.g. LC 501 gives 500.
                    wq.LDMWQ = model.Grid.LC - 1;
                    fo.Write(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D}",
                        wq.NWQZ, wq.IWQNC, wq.IWQRST, wq.NDMWQ, wq.LDMWQ);
                    // WQHRAVG uses fixed-point F with the format provider's default number of
                    // decimals, while the fields around it are integers.
                    fo.Write(" {0,7:F}", wq.WQHRAVG);
                    fo.WriteLine(" {0,7:D} {1,8:D}", wq.NDLTAVG, wq.IDNOTRVA);
                }
                else if (name == "C05")
                {
                    fo.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D} {8,7:D}", wq.IWQICI,
                        wq.IWQAGR, wq.IWQSTL, wq.IWQSUN, wq.IWQPSL, wq.IWQNPL, wq.ISDIURDO, wq.WQDIUDT, wq.IWQZONES);
                }
                else if (name == "C06")
                {
                    // G4 keeps four significant digits, so a begin time of 123.456 is written as
                    // "123.5".
                    fo.WriteLine(" {0,10:D} {1,7:G4} {2,7:G4} {3,7:D} {4,7:D} {5,7:D} {6,7:D} {7,7:D}", wq.IWQTS,
                        wq.TWQTSB, wq.TWQTSE, wq.WQTSDT, wq.isWQAVG, wq.isWQMIN, wq.isWQMAX, wq.isCOMP);
                }
                else if (name == "C07")
                {
                    // The header names WQ22 up to WQ{NWQV}, and the line ends only when i reaches
                    // NWQV. If NWQV is below 22, neither the header nor its line break is written.
                    // For example, NWQV 23 gives " WQ22 WQ23".
                    for (int i = 22; i <= wq.NWQV; i++)
                    {
                        fo.Write(" WQ{0}", i);
                        if (i == wq.NWQV)
                        {
                            fo.WriteLine();
                        }
                    }

                    // One block is written for each time-series cell, so WQTS_Cells and WQTS_Ind
                    // must have at least IWQTS rows.
                    for (int k = 0; k < wq.IWQTS; k++)
                    {
                        fo.Write(" {0,5:D} {1,5:D}", wq.WQTS_Cells[k].Col, wq.WQTS_Cells[k].Row);

                        // The first 13 indices share a line with column and row. The continuation
                        // line is indented 12 spaces, which matches " {0,5} {1,5}" (1+5+1+5), so
                        // the indices line up under one another.
                        for (int i = 0; i < 13; i++)
                        {
                            fo.Write(" {0,5:D}", wq.WQTS_Ind[k,i]);
                        }
                        fo.WriteLine();
                        fo.Write("{0,12}", "");

                        // Indices 13 through NTSWQV-1 go on the continuation line. If NTSWQV is 13
                        // or less, the line holds only the trailing value below.
                        for (int i = 13; i < wq.NTSWQV; i++)
                        {
                            fo.Write(" {0,5:D}", wq.WQTS_Ind[k, i]);
                        }

                        // One extra trailing column is chosen by IDNOTRVA: a value from 1 to
                        // NTSWQV+1 selects WQTS_Ind[k, IDNOTRVA-1] (IDNOTRVA 5 gives column 4),
                        // and any other value writes 0.
                        if ((wq.IDNOTRVA > 0) && (wq.IDNOTRVA <= wq.NTSWQV + 1))
                        {
                            fo.Write(" {0,5:D}", wq.WQTS_Ind[k, wq.IDNOTRVA - 1]);
                        }
                        else
                        {
                            fo.Write(" {0,5:D}", 0);
                        }
                        fo.WriteLine();
                    }
                }
                else if (name == "C08")
                {
                    // The fixed significant-digit formats round the values, e.g. 0.0123 under G2
                    // becomes "0.012".
                    fo.Write(" {0,10:G2} {1,7:G2} {2,7:G2} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G4} {8,7:G3}",
                        wq.KHNc, wq.KHNd, wq.KHNg, wq.KHNm, wq.KHPc, wq.KHPd, wq.KHPg, wq.KHPm, wq.KHS);
                    // STOX uses G1, so only one significant digit is kept, e.g. 2.7 is written as
                    // "3".
                    fo.WriteLine(" {0,7:G1} {1,7:G4} {2,7:G4} {3,7:G4} {4,7:G4}", wq.STOX, wq.WQKHCO2C, wq.KHCO2D, wq.KHCO2G,
                        wq.KHCO2M);
                }
                else if (name == "C09")
                {
                    // The first value comes from the sediment module's control data rather than
                    // the water quality module, so model.SedimentModule and its ControlData must
                    // be loaded.
                    fo.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G3} {8,7:G} {9,7:G} {10,7:G} {11,7:G} {12,7:G}", 
                        model.SedimentModule.ControlData.KeTss, wq.KeChl, wq.KeChle, wq.KePOC, wq.KeDOC, wq.CChlc, wq.CChld, wq.CChlg, wq.CChlm, 
                        wq.DOPTc, wq.DOPTd, wq.DOPTg, wq.DOPTm);
                }
                else if (name == "C10")
                {
                    // G without a precision sets no fixed digit count, so the 7 and 10 column
                    // widths are minimums only; a long value pushes the rest of the line right.
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G2} {9,7:G}", wq.I0,
                        wq.IsMIN, wq.FD, wq.CIa, wq.CIb, wq.CIc, wq.CIm, wq.ReaAdj, wq.PARadj, wq.SIceAdj);
                }
                else if (name == "C11")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}",
                        wq.TMc1, wq.TMc2, wq.TMd1, wq.TMd2, wq.TMg1, wq.TMg2, wq.TMm1, wq.TMm2, wq.TMp1, wq.TMp2);
                }
                else if (name == "C12")
                {
                    fo.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G3} {3,7:G3} {4,7:G3} {5,7:G3} {6,7:G3} {7,7:G3} {8,7:G4} {9,7:G4}", wq.KTG1c,
                        wq.KTG2c, wq.KTG1d, wq.KTG2d, wq.KTG1g, wq.KTG2g, wq.KTG1m, wq.KTG2m, wq.KTG1p, wq.KTG2p);
                }
                else if (name == "C13")
                {
                    // The first four values use plain G, and the last four are rounded to three or
                    // four significant digits.
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G3} {5,7:G3} {6,7:G4} {7,7:G3}", wq.TRc, wq.TRd, wq.TRg,
                        wq.TRm, wq.KTBc, wq.KTBd, wq.KTBg, wq.KTBm);
                }
                else if (name == "C14")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}", wq.FCRP,
                        wq.FCLP, wq.FCDP, wq.FCDc, wq.FCDd, wq.FCDg, wq.KHRc, wq.KHRd, wq.KHRg);
                }
                else if (name == "C15")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G}", wq.FCRPM, wq.FCLPM, wq.FCDPM, wq.FCDM, wq.KHRm);
                }
                else if (name == "C16")
                {
                    // The mixed formats round only KRC, KLC, KDC and KDCalg; the other three
                    // values keep G's full output.
                    fo.WriteLine(" {0,10:G3} {1,7:G3} {2,7:G3} {3,7:G} {4,7:G} {5,7:G3} {6,7:G}", wq.KRC, wq.KLC, wq.KDC,
                        wq.KRCalg, wq.KLCalg, wq.KDCalg, wq.KDCalgm);
                }
                else if (name == "C17")
                {
                    // KTHDR and KTMNL are rounded to three significant digits, and the other five
                    // values use plain G.
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G3} {3,7:G3} {4,7:G} {5,7:G} {6,7:G}", wq.TRHDR, wq.TRMNL, wq.KTHDR,
                        wq.KTMNL, wq.KHORDO, wq.KHDNN, wq.AANOX);
                }
                else if (name == "C18")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}", wq.FPRP,
                        wq.FPLP, wq.FPDP, wq.FPIP, wq.FPRc, wq.FPRd, wq.FPRg, wq.FPLc, wq.FPLd, wq.FPLg);
                }
                else if (name == "C19")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G}", wq.FPRPM, wq.FPLPM, wq.FPDPM,
                        wq.FPIPM, wq.FPRm, wq.FPLm, wq.APCM);
                }
                else if (name == "C20")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}", wq.FPDc, wq.FPDd,
                        wq.FPDg, wq.FPDm, wq.FPIc, wq.FPId, wq.FPIg, wq.FPIm, wq.KPO4p);
                }
                else if (name == "C21")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}", wq.KRP, wq.KLP,
                        wq.KDP, wq.KRPalg, wq.KLPalg, wq.KDPalg, wq.CPprm1, wq.CPprm2, wq.CPprm3);
                }
                else if (name == "C22")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G}",
                        wq.FNRP, wq.FNLP, wq.FNDP, wq.FNIP, wq.FNRc, wq.FNRd, wq.FNRg, wq.FNLc, wq.FNLd, wq.FNLg);
                }
                else if (name == "C23")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", wq.FNRPM, wq.FNLPM, wq.FNDPM, wq.FNIPM, wq.FNRm,
                        wq.FNLm);
                }
                else if (name == "C24")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G} {10,7:G} {11,7:G}", 
                        wq.FNDc, wq.FNDd, wq.FNDg, wq.FNDm, wq.FNIc, wq.FNId, wq.FNIg, wq.FNIm, wq.ANCc, wq.ANCd, wq.ANCg, wq.ANCm);
                }
                else if (name == "C25")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G}", wq.ANDC, wq.rNitM, wq.KHNitDO,
                        wq.KHNitN, wq.TNit, wq.KNit1, wq.Knit2);
                }
                else if (name == "C26")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G}", wq.KRN, wq.KLN, wq.KDN, wq.KRNalg, wq.KLNalg,
                        wq.KDNalg);
                }
                else if (name == "C27")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G}", wq.FSPP, wq.FSIP,
                        wq.FSPd, wq.FSId, wq.ASCd, wq.KSAp, wq.KSU, wq.TRSUA, wq.KTSUA);
                }
                else if (name == "C28")
                {
                    // KTCOD alone is rounded (G3); the remaining nine values on this line use
                    // plain G.
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G3} {8,7:G} {9,7:G}", wq.AOCR,
                        wq.AONT, wq.KRO, wq.KTR, wq.KHCOD, wq.KCD, wq.TRCOD, wq.KTCOD, wq.AOCRpm, wq.AOCRrm);
                }
                else if (name == "C29")
                {
                    fo.WriteLine(" {0,10:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G}", wq.KHbmf, wq.BFTAM, wq.Ttam,
                        wq.Ktam, wq.TAMdmx, wq.Kdotam, wq.KFCB, wq.TFCB);
                }
                else if (name == "C30")
                {
                    // Each value takes three columns with no separator of its own, e.g. 5 becomes
                    // "  5". The phytoplankton counts come first from NWQCSR[18..20], and 0 is
                    // written when there are fewer classes. For example, two classes give
                    // NWQCSR[18], NWQCSR[19], 0. Then NWQCSR[0..17] follow, bounded by the class
                    // count.
                    if (wq.Classes != null)
                    {
                        fo.Write(" ");
                    
                        if ((phytoplankton != null) && (phytoplankton.Classes != null))
                        {
                            for (int i = 19; i < 22; i++)
                            {
                                if (i - 19 < phytoplankton.Classes.Count)
                                {
                                    fo.Write("{0,3:D}", wq.NWQCSR[i - 1]);
                                }
                                else
                                {
                                    fo.Write("{0,3:D}", 0);
                                }
                            }

                        }
                        for (int i = 0; (i < 18) && (i < wq.Classes.Count); i++)
                        {
                            fo.Write("{0,3:D}", wq.NWQCSR[i]);
                        }
                        fo.WriteLine();
                    }
                }
                else if (name == "C31")
                {
                    // These four counts are written before the twelve per-face cards that follow,
                    // which go in the order west, east, north, south.
                    fo.WriteLine(" {0,10:D} {1,7:D} {2,7:D} {3,7:D}", wq.NWQOBS, wq.NWQOBW, wq.NWQOBE, wq.NWQOBN);
                }
                else if (name == "C32")
                {
                    // Each face gets three cards in a fixed order: the open boundary card, then
                    // two WriteConstantBoundary cards with the selector 0 and then 1.
                    WriteOpenBoundary(model, fo, "C32", FaceType.WEST);
                }
                else if (name == "C33")
                {
                    WriteConstantBoundary(model, fo, "C33", 0, FaceType.WEST);
                }
                else if (name == "C34")
                {
                    WriteConstantBoundary(model, fo, "C34", 1, FaceType.WEST);
                }
                else if (name == "C35")
                {
                    WriteOpenBoundary(model, fo, "C35", FaceType.EAST);
                }
                else if (name == "C36")
                {
                    WriteConstantBoundary(model, fo, "C36", 0, FaceType.EAST);
                }
                else if (name == "C37")
                {
                    WriteConstantBoundary(model, fo, "C37", 1, FaceType.EAST);
                }
                else if (name == "C38")
                {
                    WriteOpenBoundary(model, fo, "C38", FaceType.NORTH);
                }
                else if (name == "C39")
                {
                    WriteConstantBoundary(model, fo, "C39", 0, FaceType.NORTH);
                }
                else if (name == "C40")
                {
                    WriteConstantBoundary(model, fo, "C40", 1, FaceType.NORTH);
                }
                else if (name == "C41")
                {
                    WriteOpenBoundary(model, fo, "C41", FaceType.SOUTH);
                }
                else if (name == "C42")
                {
                    WriteConstantBoundary(model, fo, "C42", 0, FaceType.SOUTH);
                }
                else if (name == "C43")
                {
                    WriteConstantBoundary(model, fo, "C43", 1, FaceType.SOUTH);
                }
                else if (name == "C44")
                {
                    // For each group_index from 1 to 4, tmp takes IcConstant from the first active
                    // class in list order; a group with no active class stays 0. Groups 1 to 3
                    // lead the line, and group 4 is written after the 18 IC0 values.
                    if (wq.IC0 != null)
                    {

                        int startIndex = 19;
                        float[] tmp = new float[4];
                        int classNum = 0;
                        
                        if ((phytoplankton != null) && (phytoplankton.Classes != null))
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                classNum = 0;
                                foreach(PhytoplanktonClass p in phytoplankton.Classes)
                                {
                                    if (p.IsActive && (p.group_index == i))
                                    {
                                        tmp[i-1] = p.InitialConditions.IcConstant;
                                        break;
                                    }
                                    classNum++;
                                }
                            }
                        }

                        classNum = 0;
                        for (; classNum < 3; classNum++)
                        {
                            fo.Write(" {0,7:G}", tmp[classNum]);
                        }

                        // Breaking after indices 2 and 9 gives three lines: 3 group values plus
                        // IC0[0..2], then IC0[3..9], then IC0[10..17] with tmp[3] and Bmin. If IC0
                        // has fewer than 18 entries, the last line is shorter and the breaks may
                        // be missing.
                        for (int i = 0; (i < 18) && (i < wq.IC0.Length); i++)
                        {
                            fo.Write(" {0,7:G}", wq.IC0[i]);

                            if ((i == 2) || (i==9))
                            {
                                fo.WriteLine();
                            }
                        }
                        fo.Write(" {0,7:G}", tmp[3]);
                        fo.Write(" {0,7:G}", wq.Bmin);
                        fo.WriteLine();
                    }
                }
                else if (name == "C45")
                {
                    // This card pads its first field to 7 columns rather than the 10 used by most
                    // cards, and writes all 13 values on one line.
                    fo.WriteLine(" {0,7:G} {1,7:G} {2,7:G} {3,7:G} {4,7:G} {5,7:G} {6,7:G} {7,7:G} {8,7:G} {9,7:G} {10,7:G} {11,7:G} {12,7:G}", wq.PMc, wq.PMd, wq.PMg, wq.PMm, wq.BMRc, wq.BMRd, wq.BMRg, wq.BMRm, wq.PRRc, wq.PRRd, wq.PRRg, wq.PRRm, wq.Keb);
                }
                else if (name == "C46")
                {
                    // The 8 slots mix two sources. Settling velocities of classes 0, 1, 2 and 3
                    // fill slots 0, 1, 2 and 6, but only when there are more than three classes;
                    // otherwise those slots stay 0. Slots 3, 4, 5 and 7 come from rows 8, 9, 10
                    // and 3 of the first kinetic zone column.
                    float[] tmpval1 = new float[8];

                    if ((phytoplankton != null) && (phytoplankton.Classes != null) && (phytoplankton.Classes.Count > 3))
                    {
                        tmpval1[0] = phytoplankton.Classes[0].settling_velocity;
                        tmpval1[1] = phytoplankton.Classes[1].settling_velocity;
                        tmpval1[2] = phytoplankton.Classes[2].settling_velocity;
                        tmpval1[6] = phytoplankton.Classes[3].settling_velocity;
                    }

                    tmpval1[3] = wq.KineticZones[8, 0];
                    tmpval1[4] = wq.KineticZones[9, 0];
                    tmpval1[5] = wq.KineticZones[10, 0];
                    tmpval1[7] = wq.KineticZones[3, 0];

                    for (int i = 0; i < 8; i++)
                    {
                        fo.Write(" {0,8:G}", tmpval1[i]);
                    }
                    fo.WriteLine();

                }
                else if (name == "C47")
                {
                    // This card and C46 pad each field to 8 columns.
                    fo.WriteLine(" {0,8:G} {1,8:G} {2,8:G} {3,8:G} {4,8:G} {5,8:G} {6,8:G}", wq.FPO4, wq.FNH4, wq.FNO3, wq.FSAD, wq.FCOD, wq.SOD, wq.STEMFAC);
                }
                else if (name == "C48")
                {
                    // The three header lines start with "C", the same prefix the reader's skip
                    // loop treats as a comment, so they are not parsed as data.
                    fo.WriteLine(" {0,10:D} {1,7:D}", wq.NWQPS, wq.NPSTMSR);
                    fo.WriteLine("C    I    J    K    N     PSQ     CHC     CHD     CHG     ROC     LOC     DOC");
                    fo.WriteLine("C                   S     ROP     LOP     DOP     P4D     RON     LON     DON");
                    fo.WriteLine("C                   R     NHX     NOX     SUU     SAA     COD     DOX     TAM     FCB");

                    foreach (WQ_PointSource ps in wq.psCells)
                    {

                        // Cells with IPS 0 are skipped, so fewer rows than psCells entries can
                        // follow; the NWQPS count written above is not adjusted for them.
                        if (ps.IPS != 0)
                        {
                            fo.Write("  {0,4:D} {1,4:D} {2,4:D} {3,4:D} {4,7:G}", ps.IPS, ps.JPS, ps.KPS, ps.ICSER8, ps.QConst);

                            int startIndex = 19;
                            float[] tmp = new float[3];
                            int classNum = 0;

                            // For groups 1 to 3, classNum is the position in the class list of the
                            // first active class in that group, counting every class passed over,
                            // active or not. Its value is read from ConWQ[19 + classNum], or left
                            // at 0 when that index is out of range. For example, classes [A group
                            // 1 inactive, B group 1 active, C group 2 active] read ConWQ[20] for
                            // group 1, ConWQ[21] for group 2 and 0 for group 3.
                            if ((phytoplankton != null) && (phytoplankton.Classes != null))
                            {
                                for (int i = 1; i < 4; i++)
                                {
                                    classNum = 0;
                                    foreach (PhytoplanktonClass p in phytoplankton.Classes)
                                    {
                                        if ((p.IsActive) && (p.group_index == i) && (classNum + startIndex < ps.ConWQ.Length))
                                        {
                                            tmp[i - 1] = ps.ConWQ[classNum + startIndex];
                                            break;
                                        }
                                        classNum++;
                                    }
                                }
                            }

                            for (int i = 0; i < 3; i++)
                            {
                                fo.Write(" {0,7:G}", tmp[i]);
                            }

                            // The 21 spaces before indices 3 and 10 match the width of "  {0,4}
                            // {1,4} {2,4} {3,4}" (2+4+1+4+1+4+1+4), so the continuation lines line
                            // up under the concentrations. The breaks after indices 2 and 9 give
                            // 6, 7 and 8 values per line.
                            for (int i = 0; (i < 18) && (i < ps.ConWQ.Length); i++)
                            {
                                if ((i == 3) || (i == 10))
                                {
                                    fo.Write("                     ");
                                }
                                fo.Write(" {0,7:G}", ps.ConWQ[i]);

                                if ((i == 2) || (i == 9))
                                {
                                    fo.WriteLine();
                                }
                            }
                            // The point source name ends the last line as a trailing "!" comment,
                            // after the last concentration.
                            fo.WriteLine(" ! {0}", ps.Name);
                        }
                    }
                }
                else if (name == "C49")
                {
                    // This uses the same group lookup as C48, against XDSL. XDSQ leads, so the
                    // first line holds 7 values: XDSQ, three group values and XDSL[0..2]. The next
                    // lines hold XDSL[3..9] and XDSL[10..17].
                    if ((wq.XDSL != null) && (wq.Classes != null))
                    {
                        int startIndex = 19;
                        float[] tmp = new float[3];
                        bool tmpb = false;
                        int classNum = 0;

                        if ((phytoplankton != null) && (phytoplankton.Classes != null))
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                classNum = 0;
                                foreach (PhytoplanktonClass p in phytoplankton.Classes)
                                {
                                    if ((p.IsActive) && (p.group_index == i) && (classNum + startIndex < wq.XDSL.Length))
                                    {
                                        tmp[i - 1] = wq.XDSL[classNum + startIndex];
                                        break;
                                    }
                                    classNum++;
                                }
                            }
                        }

                        fo.Write(" {0,7:G}", wq.XDSQ);
                        for (int i = 0; i < 3; i++)
                        {
                            fo.Write(" {0,7:G}", tmp[i]);
                        }
                        for (int i = 0; (i < 18) && (i < wq.XDSL.Length); i++)
                        {
                            fo.Write(" {0,7:G}", wq.XDSL[i]);

                            if ((i == 2) || (i == 9))
                            {
                                fo.WriteLine();
                            }
                        }
                        fo.WriteLine();
                    }
                }
                else if (name == "C50")
                {
                    // This uses the same group lookup and line breaks as C49, against WQATM, but
                    // with no leading scalar, so the first line holds 6 values.
                    if ((wq.WQATM != null) && (wq.Classes != null))
                    {

                        int startIndex = 19;
                        float[] tmp = new float[3];
                        int classNum = 0;

                        if ((phytoplankton != null) && (phytoplankton.Classes != null))
                        {
                            for (int i = 1; i < 4; i++)
                            {
                                classNum = 0;
                                foreach (PhytoplanktonClass p in phytoplankton.Classes)
                                {
                                    if ((p.IsActive) && (p.group_index == i) && (classNum + startIndex < wq.WQATM.Length))
                                    {
                                        tmp[i - 1] = wq.WQATM[classNum + startIndex];
                                        break;
                                    }
                                    classNum++;
                                }
                            }
                        }

                        for (int i = 0; i < 3; i++)
                        {
                            fo.Write(" {0,7:G}", tmp[i]);
                        }
                        for (int i = 0; (i < 18) && (i < wq.WQATM.Length); i++)
                        {
                            fo.Write(" {0,7:G}", wq.WQATM[i]);

                            if ((i == 2) || (i == 9))
                            {
                                fo.WriteLine();
                            }
                        }
                        fo.WriteLine();
                    }
                }
                else if (name == "C51")
                {

                }
            }

            // Closing flushes the buffered text to the file and releases it.
            fo.Close();
        }
        #endregion

        #region Reading file...
        /// <summary>
        /// "C02" / 'NWQV'
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fi"></param>
        /// <param name="cardNo"></param>
        /// <returns></returns>
        public static int ReadCard_C02_NWQV(ref Model model, StreamReader fi, string cardNo)
        {
            // Only the model's C02 line is read here, and the value is returned rather than
            // stored; model is passed by ref but never reassigned.
            WaterQualityModule wq = model.WQModule;
            string[] Fields = null;
            string Comment;
            string str = "";
            int err = 0;

            int var = 0;

            // This skips blank lines and lines starting with C, E, !, * , $ or #, checked
            // case-sensitively. It stops at the first data line or at end of stream, so a comment
            // that is the last line gets parsed.
            do
            {
                str = fi.ReadLine();
            } while ((fi.EndOfStream == false) && ((str.Trim() == "") || str.StartsWith("C") ||
                                               str.StartsWith("E") || str.StartsWith("!") || str.StartsWith("*") || str.StartsWith("$") || str.StartsWith("#")));
            int numFields = InputUtilities.ParseDataLine(str, out Fields, out Comment, true);

            // Twelve fields are required. WriteToFile emits thirteen, so the trailing ISRPEM field
            // is optional when reading.
            if (numFields >= 12)
            {
                try
                {
                    // Fields[1] is the second field, where WriteToFile puts NWQV. The current
                    // value of var (0) is passed as ParseInt's fallback.
                    var = EVRALIX.Common.Parse.ParseInt(Fields[1], var, "");
                }
                catch (Exception E)
                {
                    string msg = E.Message;
                    err++;

                    // Error code 2 marks a failed parse, and code 1 in the branch below marks a
                    // line with too few fields; both are logged against "efdc.inp".
                    InputMaster.AddToErrorLog(cardNo, 1, 2, "efdc.inp");
                }
            }
            else
            {
                err++;
                InputMaster.AddToErrorLog(cardNo, 1, 1, "efdc.inp");
            }

            if (err == 0)
            {
                // The card is checked in only when the line had enough fields and parsed without
                // throwing.
                InputMaster.AddToCheckin(cardNo);
            }


            // The result is 0 when the line was too short or the parse threw.
            return var;
        }

        #endregion

    }
}
