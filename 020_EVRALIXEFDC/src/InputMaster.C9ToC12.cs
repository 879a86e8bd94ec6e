/*
 * Reads cards C9 through C12 of a line-based hydrodynamic input file into the shared model,
 * storing grid size and layering in model.Grid and the other values in model.HydroModule. Each
 * reader starts with idx on the card's header line and moves it to the data lines it consumes. It
 * splits the line with InputUtilities.ParseDataLine and passes each field to a Utilities parser
 * with the current value as the fallback. Too few fields is logged to diag as error code 1 and an
 * exception while assigning as code 2; AddToCheckin records the card only when neither happened.
 * C9 tells C9A through bFlag whether KC still needs reading, and C10 fills the per-layer DZC array
 * sized by those two.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using OpenTK.Mathematics;
using Vec3 = OpenTK.Mathematics.Vector3;

namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        #region C9 Card methods

        /// <summary>
        /// Reads the grid-size card, with the field layout chosen by the header text. A header
        /// containing " KC" means KC is the first of 14 fields, so no separate layering card
        /// follows. Any other header means the line starts at IC and has an optional NBLOCKED
        /// field. The chosen layout is reported through bFlag, which ReadCard_C9A reads next.
        /// </summary>
        public static void ReadCard_C9(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag, ref bool bFlag)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            // strLines[idx] is the header that picks the layout. The pre-increment moves idx onto
            // the data line, so the caller's index ends on the last line this card used.
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;

            // With fewer than 13 fields nothing is assigned, the grid keeps its earlier values,
            // and error code 1 is logged.
            if (nRet >= 13)
            {
                try
                {
                    int iAdj = 0;
                    // The leading space means KC must begin a word in the header, not just appear
                    // inside a longer one.
                    if (strLine.IndexOf(" KC") >= 0)
                    {
                        model.Grid.KC = Utilities.ParseInt(strFla[0], model.Grid.KC);
                        // DZC is resized to KC uniform layers as soon as KC is known, so that
                        // ReadCard_C10 can write DZC[i] for every layer index below KC.
                        model.Grid.SetUniformDZC(model.Grid.KC);
                        model.Grid.IC = Utilities.ParseInt(strFla[1], model.Grid.IC);
                        model.Grid.JC = Utilities.ParseInt(strFla[2], model.Grid.JC);
                        model.Grid.LC = Utilities.ParseInt(strFla[3], model.Grid.LC);
                        model.Grid.LVC = Utilities.ParseInt(strFla[4], model.Grid.LVC);
                        model.Grid.ISCO = Utilities.ParseInt(strFla[5], model.Grid.ISCO);
                        model.Grid.NDM = Utilities.ParseInt(strFla[6], model.Grid.NDM);
                        model.Grid.LDM = Utilities.ParseInt(strFla[7], model.Grid.LDM);
                        model.Grid.ISMASK = Utilities.ParseInt(strFla[8], model.Grid.ISMASK);
                        model.Grid.ISPGNS = Utilities.ParseInt(strFla[9], model.Grid.ISPGNS);
                        model.HydroModule.NSHMAX = Utilities.ParseInt(strFla[10], model.HydroModule.NSHMAX);
                        model.HydroModule.NSBMAX = Utilities.ParseInt(strFla[11], model.HydroModule.NSBMAX);
                        model.HydroModule.WSMH = Utilities.ParseDblSafe(strFla[12], model.HydroModule.WSMH);
                        model.HydroModule.WSMB = Utilities.ParseDblSafe(strFla[13], model.HydroModule.WSMB);
                        // In this layout all layers are sigma layers, so KSIG equals KC. bFlag =
                        // false tells ReadCard_C9A to skip its data line and only validate KC.
                        model.HydroModule.KSIG = model.Grid.KC;
                        bFlag = false;
                    }
                    else
                    {
                        model.Grid.IC = Utilities.ParseInt(strFla[0], model.Grid.IC);
                        model.Grid.JC = Utilities.ParseInt(strFla[1], model.Grid.JC);
                        model.Grid.LC = Utilities.ParseInt(strFla[2], model.Grid.LC);
                        model.Grid.LVC = Utilities.ParseInt(strFla[3], model.Grid.LVC);
                        model.Grid.ISCO = Utilities.ParseInt(strFla[4], model.Grid.ISCO);
                        model.Grid.NDM = Utilities.ParseInt(strFla[5], model.Grid.NDM);
                        model.Grid.LDM = Utilities.ParseInt(strFla[6], model.Grid.LDM);
                        model.Grid.ISMASK = Utilities.ParseInt(strFla[7], model.Grid.ISMASK);

                        // Both header spellings are accepted. If either is found, field 8 holds
                        // NBLOCKED and every later field shifts one place right.
                        if (strLine.IndexOf("NBLOCKED") >= 0 || strLine.IndexOf("NBLCKED") >= 0)
                        {
                            model.Grid.NBLOCKED = Utilities.ParseInt(strFla[8], model.Grid.IC);
                            // iAdj is the index of the last field before ISPGNS. With NBLOCKED
                            // present, ISPGNS is at 8 + 1 = 9 and WSMB at 13. Without it, ISPGNS
                            // is at 7 + 1 = 8 and WSMB at 12.
                            iAdj = 8;
                        }
                        else
                        {
                            iAdj = 7;
                        }

                        model.Grid.ISPGNS = Utilities.ParseInt(strFla[iAdj + 1], model.Grid.IC);
                        model.HydroModule.NSHMAX = Utilities.ParseInt(strFla[iAdj + 2], model.HydroModule.NSHMAX);
                        model.HydroModule.NSBMAX = Utilities.ParseInt(strFla[iAdj + 3], model.HydroModule.NSBMAX);
                        model.HydroModule.WSMH = Utilities.ParseDblSafe(strFla[iAdj + 4], model.HydroModule.WSMH);
                        model.HydroModule.WSMB = Utilities.ParseDblSafe(strFla[iAdj + 5], model.HydroModule.WSMB);
                        // KC was not on this card, so bFlag = true makes ReadCard_C9A read the
                        // layering line.
                        bFlag = true;
                    }
                }
                catch
                {
                    // Any index or parse exception counts as one error of code 2. Fields assigned
                    // before the throw keep their new values.
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }
            // Only a card read without any error is recorded as checked in.
            if (errCnt == 0) { AddToCheckin(CardNo); }
        }

        /// <summary>
        /// Sets the vertical layering. If bFlag is true (KC was not on C9), it reads KC, KSIG, the
        /// vertical-grid switches and the reference elevations from the next line. Otherwise it
        /// reads no line and takes KC from C9. Both paths then check the KC range and derive the
        /// domain counters.
        /// </summary>
        public static void ReadCard_C9A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag, ref bool bFlag)
        {
            if (bFlag)
            {
                string[] strFla;
                string strComment = "";
                string strLine = strLines[idx];
                int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
                int errCnt = 0;

                if (nRet >= 6)
                {
                    try
                    {
                        model.Grid.KC = Utilities.ParseInt(strFla[0], model.Grid.KC);
                        // As in C9, DZC is resized now so that ReadCard_C10 can fill KC entries.
                        model.Grid.SetUniformDZC(model.Grid.KC);
                        model.HydroModule.KSIG = Utilities.ParseInt(strFla[1], model.HydroModule.KSIG);
                        model.HydroModule.ISETGVC = Utilities.ParseInt(strFla[2], model.HydroModule.ISETGVC);
                        model.HydroModule.SELVREF = Utilities.ParseDblSafe(strFla[3], model.HydroModule.SELVREF);
                        model.HydroModule.BELVREF = Utilities.ParseDblSafe(strFla[4], model.HydroModule.BELVREF);
                        model.HydroModule.ISGVCCK = Utilities.ParseInt(strFla[5], model.HydroModule.ISGVCCK);
                        // KSIG is kept in 1..KC, and any value outside becomes KC. For example,
                        // with KC = 5 a KSIG of 0 or 7 becomes 5, while 3 is kept.
                        if (model.HydroModule.KSIG < 1 | model.HydroModule.KSIG > model.Grid.KC)
                        {
                            model.HydroModule.KSIG = model.Grid.KC;
                        }
                    }
                    catch
                    {
                        errCnt++;
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
                if (errCnt == 0) { AddToCheckin(CardNo); }
            }
            else
            {
                // A KC of -2 from C9 becomes a 2-layer model, and KSIG follows KC, so every layer
                // counts as sigma on this path.
                if (model.Grid.KC == -2)//fixed layered
                {
                    model.Grid.KC = 2;// Convert to 2-Layer 3D model
                }
                model.HydroModule.KSIG = model.Grid.KC;
            }
            // KC outside 1..400 only prints a message and sets FuncCancel. No exception is raised
            // and the assignments below still run.
            if (model.Grid.KC < 1)
            {
                Console.WriteLine("Bad # of Water Layers (KC)!");
                FuncCancel = true;
            }

            else if (model.Grid.KC > 400)
            {
                Console.WriteLine("Bad # of Water Layers (KC)!  EE can only handle KC<= 400.");
                FuncCancel = true;
            }

            // LCM2T is the cell count minus two. For example, LC = 1002 gives LCM2T = 1000. With
            // NDM forced to 1, that single domain covers LDM = 1000 cells.
            model.HydroModule.LCM2T = model.Grid.LC - 2;
            model.HydroModule.NDM = 1;
            model.HydroModule.LDM = model.HydroModule.LCM2T;
            // ISITB is zeroed whenever there are two or more layers and is left as it was for one
            // layer.
            if (model.Grid.KC >= 2) { model.HydroModule.ISITB = 0; }
        }

        #endregion

        #region C10 Card methods

        /// <summary>
        /// Reads layer thicknesses, one data line per layer, into Grid.DZC. The number of lines
        /// read is the KC set by C9/C9A. A header test picks one of two vocabularies from the
        /// format flags (IsEFDC_GVC or GenEVRALIX &gt; 1).
        /// </summary>
        public static void ReadCard_C10(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strFla;
            string strComment = "";
            int i;
            int k = 0;
            int errCnt = 0;

            string strLine = strLines[idx];

            if (model.IsEFDC_GVC || model.GenEVRALIX > 1) //efdc/t
            {
                // When this test holds, the method sets FuncCancel and returns before consuming
                // any layer line, leaving idx on the header.
                if (strLine.IndexOf("K") == 0 && strLine.IndexOf("DZC") == 0 && strLine.IndexOf("LAYER") == 0 && strLine.IndexOf("THICKNESS") == 0)
                {
                    Console.WriteLine(@"Can't find the Layering information (DZC)!  Looking for headings 'K' and 'DZC' on the line just before the data.");
                    FuncCancel = true;
                    return;
                }
            }
            else
            {
                if (strLine.IndexOf("DIMENSIONLESS") == 0 && strLine.IndexOf("THICKNESS") == 0 && strLine.IndexOf("DIMESIONLESS") == 0 && strLine.IndexOf("THICKNESS") == 0)
                {
                    Console.WriteLine(@"Can't find the KC data");
                    FuncCancel = true;
                    return;
                }
            }
            // idx moves forward once per layer even when a line fails, so the card always consumes
            // exactly KC lines. For example, KC = 3 moves idx from the header to the third data
            // line.
            for (i = 0; i < model.Grid.KC; i++)
            {
                int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
                if (nRet > 1)
                {
                    try
                    {
                        // The layer number in field 0 is parsed into k but not used to place the
                        // value. DZC is filled by line order, so the first data line goes to
                        // DZC[0].
                        k = Utilities.ParseInt(strFla[0], k);
                        // The thickness is parsed as a double and narrowed to float. A bad value
                        // falls back to the uniform thickness that SetUniformDZC stored.
                        model.Grid.DZC[i] = (float)Utilities.ParseFltSafe(strFla[1], model.Grid.DZC[i]);
                    }
                    catch
                    {
                        errCnt++;
                        // Errors are logged with a 1-based row number (i + 1), so the first layer
                        // line is reported as row 1.
                        AddToErrorLog(CardNo, i + 1, 2, diag);
                    }
                }
                else
                {
                    errCnt++;
                    AddToErrorLog(CardNo, i + 1, 1, diag);
                }
            }
            if (errCnt == 0) { AddToCheckin(CardNo); }
        }

        #endregion

        #region C11 Card methods

        /// <summary>
        /// Reads horizontal cell size, depth and bed-elevation adjustments with their conversion
        /// factors, and the wet/dry depth thresholds. Afterwards it replaces non-positive factors
        /// and tiny cell sizes with 1. At least 13 fields are required, and a 14th is read as
        /// HDRYMove when present.
        /// </summary>
        public static void ReadCard_C11(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;

            if (nRet >= 13)
            {
                try
                {
                    model.HydroModule.DX = Utilities.ParseDblSafe(strFla[0], model.HydroModule.DX);
                    model.HydroModule.DY = Utilities.ParseDblSafe(strFla[1], model.HydroModule.DY);
                    model.HydroModule.DXYCVT = Utilities.ParseDblSafe(strFla[2], model.HydroModule.DXYCVT);
                    model.HydroModule.IMD = Utilities.ParseInt(strFla[3], model.HydroModule.IMD);
                    model.HydroModule.ZBRADJ = Utilities.ParseDbl(strFla[4], model.HydroModule.ZBRADJ);
                    model.HydroModule.ZBRCVRT = Utilities.ParseDbl(strFla[5], model.HydroModule.ZBRCVRT);
                    model.HydroModule.HMIN = Utilities.ParseDbl(strFla[6], model.HydroModule.HMIN);
                    model.HydroModule.HADJ = Utilities.ParseDbl(strFla[7], model.HydroModule.HADJ);
                    model.HydroModule.HCVRT = Utilities.ParseDbl(strFla[8], model.HydroModule.HCVRT);
                    model.HydroModule.HDRY = Utilities.ParseFlt(strFla[9], model.HydroModule.HDRY);
                    model.HydroModule.HWET = Utilities.ParseFlt(strFla[10], model.HydroModule.HWET);
                    model.HydroModule.BELADJ = Utilities.ParseDbl(strFla[11], model.HydroModule.BELADJ);
                    model.HydroModule.BELCVRT = Utilities.ParseDbl(strFla[12], model.HydroModule.BELCVRT);
                    // HDRYMove is optional. When the line has only 13 fields, the previous
                    // HDRYMove is kept, although the ISDRY rule below may still zero it.
                    if (nRet > 13) { model.HydroModule.HDRYMove = Utilities.ParseFlt(strFla[13], model.HydroModule.HDRYMove); }

                    // A conversion factor of zero or less becomes 1, so multiplying by it leaves
                    // the input unscaled. For example, ZBRCVRT = 0 is read as 1 rather than
                    // zeroing every roughness value.
                    if (model.HydroModule.ZBRCVRT <= 0) { model.HydroModule.ZBRCVRT = 1; }
                    if (model.HydroModule.DXYCVT <= 0) { model.HydroModule.DXYCVT = 1; }
                    if (model.HydroModule.HCVRT <= 0) { model.HydroModule.HCVRT = 1; }
                    if (model.HydroModule.BELCVRT <= 0) { model.HydroModule.BELCVRT = 1; }

                    // Cell sizes below 0.01 become 1. For example, DX = 0.005 is replaced by 1,
                    // while DX = 0.01 is kept.
                    if (model.HydroModule.DX < 0.01) { model.HydroModule.DX = 1; }
                    if (model.HydroModule.DY < 0.01) { model.HydroModule.DY = 1; }

                    // ISDRY is not read by this card. Its current value decides whether HDRYMove
                    // is kept, and a value of 0 zeroes it.
                    if (model.HydroModule.ISDRY == 0) { model.HydroModule.HDRYMove = 0; }

                    // ICK2COR is reset here, so it stays 0 unless ReadCard_C11A later reads a
                    // value for it.
                    model.HydroModule.ICK2COR = 0;
                }
                catch
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (errCnt == 0) { AddToCheckin(CardNo); }
        }
        /// <summary>
        /// Reads the two-layer momentum correction switch and its eight coefficients from one line
        /// of at least nine fields.
        /// </summary>
        public static void ReadCard_C11A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;

            if (nRet >= 9)
            {
                try
                {
                    model.HydroModule.ICK2COR = Utilities.ParseInt(strFla[0], model.HydroModule.ICK2COR);
                    model.HydroModule.CK2UUM = Utilities.ParseDblSafe(strFla[1], model.HydroModule.CK2UUM);
                    model.HydroModule.CK2VVM = Utilities.ParseDblSafe(strFla[2], model.HydroModule.CK2VVM);
                    model.HydroModule.CK2UVM = Utilities.ParseDblSafe(strFla[3], model.HydroModule.CK2UVM);
                    model.HydroModule.CK2UUC = Utilities.ParseDblSafe(strFla[4], model.HydroModule.CK2UUC);
                    model.HydroModule.CK2VVC = Utilities.ParseDblSafe(strFla[5], model.HydroModule.CK2VVC);
                    model.HydroModule.CK2UVC = Utilities.ParseDblSafe(strFla[6], model.HydroModule.CK2UVC);
                    model.HydroModule.CK2FCX = Utilities.ParseDblSafe(strFla[7], model.HydroModule.CK2FCX);
                    model.HydroModule.CK2FCY = Utilities.ParseDblSafe(strFla[8], model.HydroModule.CK2FCY);

                    // The correction flag is kept only for exactly two layers. With any other KC
                    // it is forced back to 0, but the coefficients read above are kept.
                    if (model.Grid.KC != 2) { model.HydroModule.ICK2COR = 0; }
                }
                catch
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (errCnt == 0) { AddToCheckin(CardNo); }

        }
        /// <summary>
        /// Reads the ISCORTBC, ISCORTBCD and FSCORTBC settings, which start at zero on every call.
        /// </summary>
        public static void ReadCard_C11B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;

            // Zeroing first means the three values end at zero whenever the line is too short or
            // the header does not name them.
            model.HydroModule.ISCORTBC = 0;
            model.HydroModule.ISCORTBCD = 0;
            model.HydroModule.FSCORTBC = 0;

            if (nRet >= 3)
            {
                try
                {
                    // The values are taken only when the header names both ISCORTBC and FSCORTBC.
                    // A line with three fields under a different header leaves them at zero, yet
                    // the card is still checked in.
                    if (strLine.Contains("ISCORTBC") && strLine.Contains("FSCORTBC"))
                    {
                        model.HydroModule.ISCORTBC = Utilities.ParseInt(strFla[0], model.HydroModule.ISCORTBC);
                        model.HydroModule.ISCORTBCD = Utilities.ParseInt(strFla[1], model.HydroModule.ISCORTBCD);
                        model.HydroModule.FSCORTBC = Utilities.ParseDblSafe(strFla[2], model.HydroModule.FSCORTBC);
                    }
                }
                catch
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }
            if (errCnt == 0) { AddToCheckin(CardNo); }
        }

        #endregion

        #region C12 Card methods

        /// <summary>
        /// Reads horizontal and vertical mixing settings. The field layout depends on the format
        /// flags and on bNew/bVisMud. Afterwards it keeps BC_EDGEFACTOR in range and maps ISHDMF by
        /// project version, giving ZBRWALL a default of 0.002 for the modes that need it.
        /// </summary>
        public static void ReadCard_C12(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag, bool bNew, bool bVisMud)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;
            if (nRet >= 9)
            {
                try
                {
                    // In this format, ISAVBMN, ISFAVB and ISINWV are not on this line.
                    // ReadCard_C12A reads them together with the stability switches.
                    if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
                    {
                        model.HydroModule.AHO = Utilities.ParseDblSafe(strFla[0], model.HydroModule.AHO);
                        model.HydroModule.AHD = Utilities.ParseDblSafe(strFla[1], model.HydroModule.AHD);
                        model.HydroModule.AVO = Utilities.ParseDblSafe(strFla[2], model.HydroModule.AVO);
                        model.HydroModule.ABO = Utilities.ParseDblSafe(strFla[3], model.HydroModule.ABO);
                        model.HydroModule.AVMX = Utilities.ParseDblSafe(strFla[4], model.HydroModule.AVMX);
                        model.HydroModule.ABMX = Utilities.ParseDblSafe(strFla[5], model.HydroModule.ABMX);
                        model.HydroModule.VISMUD = Utilities.ParseDblSafe(strFla[6], model.HydroModule.VISMUD);
                        model.HydroModule.AVCON = Utilities.ParseDblSafe(strFla[7], model.HydroModule.AVCON);
                        model.HydroModule.ZBRWALL = Utilities.ParseDblSafe(strFla[8], model.HydroModule.ZBRWALL);
                    }
                    else
                    {
                        // In the other formats, VISMUD, ISSQL and ISLLIM get fixed values first.
                        // Only the bNew/bVisMud layout below reads VISMUD back from the line.
                        model.HydroModule.VISMUD = 0;
                        model.HydroModule.ISSQL = 0;
                        model.HydroModule.ISLLIM = 2;

                        // This layout has VISMUD at field 6, which puts AVCON at 7, ZBRWALL at 8
                        // and the three integer switches at 9 to 11.
                        if (bNew | bVisMud)
                        {
                            model.HydroModule.AHO = Utilities.ParseDblSafe(strFla[0], model.HydroModule.AHO);
                            model.HydroModule.AHD = Utilities.ParseDblSafe(strFla[1], model.HydroModule.AHD);
                            model.HydroModule.AVO = Utilities.ParseDblSafe(strFla[2], model.HydroModule.AVO);
                            model.HydroModule.ABO = Utilities.ParseDblSafe(strFla[3], model.HydroModule.ABO);
                            model.HydroModule.AVMX = Utilities.ParseDblSafe(strFla[4], model.HydroModule.AVMX);
                            model.HydroModule.ABMX = Utilities.ParseDblSafe(strFla[5], model.HydroModule.ABMX);
                            model.HydroModule.VISMUD = Utilities.ParseDblSafe(strFla[6], model.HydroModule.VISMUD);
                            model.HydroModule.AVCON = Utilities.ParseDblSafe(strFla[7], model.HydroModule.AVCON);
                            model.HydroModule.ZBRWALL = Utilities.ParseDblSafe(strFla[8], model.HydroModule.ZBRWALL);

                            model.HydroModule.ISAVBMN = Utilities.ParseInt(strFla[9], model.HydroModule.ISAVBMN);
                            model.HydroModule.ISFAVB = Utilities.ParseInt(strFla[10], model.HydroModule.ISFAVB);
                            model.HydroModule.ISINWV = Utilities.ParseInt(strFla[11], model.HydroModule.ISINWV);
                        }
                        else
                        {
                            // This layout has no VISMUD field, so every later value is one
                            // position earlier: AVCON at 6, ZBRWALL at 7, ISAVBMN at 8 and ISFAVB
                            // at 9.
                            model.HydroModule.AHO = Utilities.ParseDblSafe(strFla[0], model.HydroModule.AHO);
                            model.HydroModule.AHD = Utilities.ParseDblSafe(strFla[1], model.HydroModule.AHD);
                            model.HydroModule.AVO = Utilities.ParseDblSafe(strFla[2], model.HydroModule.AVO);
                            model.HydroModule.ABO = Utilities.ParseDblSafe(strFla[3], model.HydroModule.ABO);
                            model.HydroModule.AVMX = Utilities.ParseDblSafe(strFla[4], model.HydroModule.AVMX);
                            model.HydroModule.ABMX = Utilities.ParseDblSafe(strFla[5], model.HydroModule.ABMX);
                            model.HydroModule.AVCON = Utilities.ParseDblSafe(strFla[6], model.HydroModule.AVCON);
                            model.HydroModule.ZBRWALL = Utilities.ParseDblSafe(strFla[7], model.HydroModule.ZBRWALL);
                            model.HydroModule.ISAVBMN = Utilities.ParseInt(strFla[8], model.HydroModule.ISAVBMN);
                            model.HydroModule.ISFAVB = Utilities.ParseInt(strFla[9], model.HydroModule.ISFAVB);

                            // A blank eleventh field means the line has one value fewer and no
                            // ZBRWALL. Each value read into ZBRWALL, ISAVBMN and ISFAVB then
                            // belongs one slot later. For example, with fields 7..9 as 1, 0, 2:
                            // ISINWV = 2, ISFAVB = 0, ISAVBMN = 1, and ZBRWALL takes the default
                            // 0.002.
                            if (strFla[10].Trim() == "")
                            {
                                model.HydroModule.ISINWV = model.HydroModule.ISFAVB;
                                model.HydroModule.ISFAVB = model.HydroModule.ISAVBMN;
                                model.HydroModule.ISAVBMN = (int)model.HydroModule.ZBRWALL;
                                model.HydroModule.ZBRWALL = 0.002;
                            }
                            else
                            {
                                model.HydroModule.ISINWV = Utilities.ParseInt(strFla[10], model.HydroModule.ISINWV);
                            }
                        }
                    }
                    // An edge factor outside 0..1 becomes 1. For example, 1.5 or -0.2 is replaced
                    // by 1, while 0.5 is kept.
                    if ((model.HydroModule.BC_EDGEFACTOR < 0) || (model.HydroModule.BC_EDGEFACTOR > 1)) { model.HydroModule.BC_EDGEFACTOR = 1; }
                    // For this format, or for projects older than V20190611, ISHDMF 2 becomes 4
                    // (with ZBRWALL defaulted to 0.002 if it is not positive). Any other non-zero
                    // value becomes 1, so 3 gives 1, and 0 stays 0.
                    if (model.IsEFDC_GVC || model.ProjVersion < Versions.V20190611)
                    {
                        if (model.HydroModule.ISHDMF == 2)
                        {
                            if (model.HydroModule.ZBRWALL <= 0) { model.HydroModule.ZBRWALL = 0.002; }
                            model.HydroModule.ISHDMF = 4;
                        }
                        else if (model.HydroModule.ISHDMF != 0)
                        {
                            model.HydroModule.ISHDMF = 1;
                        }
                    }
                    else
                    {
                        // For newer projects ISHDMF must be 0..4, and any other value becomes 0.
                        // Modes 3 and 4 need a positive ZBRWALL and default it to 0.002.
                        if ((model.HydroModule.ISHDMF < 0) || (model.HydroModule.ISHDMF > 4))
                        {
                            model.HydroModule.ISHDMF = 0;
                        }
                        else if (model.HydroModule.ISHDMF > 2)
                        {
                            if (model.HydroModule.ZBRWALL <= 0) { model.HydroModule.ZBRWALL = 0.002; }
                        }
                    }
                }
                catch
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else  // bad # of args
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }

            if (errCnt == 0) { AddToCheckin(CardNo); }
        }

        /// <summary>
        /// Reads stability, limiter and boundary-edge switches, but only for this format
        /// (IsEFDC_GVC or GenEVRALIX 3). For other formats it reads nothing, leaves idx on the
        /// header and does not check the card in.
        /// </summary>
        public static void ReadCard_C12A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            if (model.IsEFDC_GVC || model.GenEVRALIX == 3) //efdc/t
            {
                string[] strFla;
                string strComment = "";
                string strLine = strLines[idx];
                int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
                int errCnt = 0;

                if (nRet >= 9)
                {
                    try
                    {
                        if (model.IsEFDC_GVC || model.GenEVRALIX == 3) //efdc/t
                        {
                            model.HydroModule.ISSTAB = Utilities.ParseInt(strFla[0], model.HydroModule.ISSTAB);
                            model.HydroModule.ISSQL = Utilities.ParseInt(strFla[1], model.HydroModule.ISSQL);
                            model.HydroModule.ISAVBMN = Utilities.ParseInt(strFla[2], model.HydroModule.ISAVBMN);
                            model.HydroModule.ISFAVB = Utilities.ParseInt(strFla[3], model.HydroModule.ISFAVB);
                            model.HydroModule.ISINWV = Utilities.ParseInt(strFla[4], model.HydroModule.ISINWV);
                            model.HydroModule.ISLLIM = Utilities.ParseInt(strFla[5], model.HydroModule.ISLLIM);
                            model.HydroModule.IFPROX = Utilities.ParseInt(strFla[6], model.HydroModule.IFPROX);
                            // XYRATIO is read only when the header names it. Otherwise it is set
                            // to 0 regardless of field 7.
                            model.HydroModule.XYRATIO = strLine.Contains("XYRATIO") ? (float)Utilities.ParseFlt(strFla[7], model.HydroModule.XYRATIO) : (float)0;
                            // BC_EDGEFACTOR is stored as read. The 0..1 range rule for it is
                            // applied in ReadCard_C12.
                            model.HydroModule.BC_EDGEFACTOR = Utilities.ParseDbl(strFla[8], model.HydroModule.BC_EDGEFACTOR);
                            // The first entry of the model's ISTOPT array is kept equal to ISSTAB.
                            model.ISTOPT[0] = model.HydroModule.ISSTAB;
                        }
                    }
                    catch
                    {
                        errCnt++;
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 1, diag);
                }
                if (errCnt == 0) { AddToCheckin(CardNo); }
            }
        }

        /// <summary>
        /// Reads six integer turbulence and friction switches and then builds a new GOTM object
        /// from the IGOTM value.
        /// </summary>
        public static void ReadCard_C12B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strFla;
            string strComment = "";
            string strLine = strLines[idx];
            int nRet = InputUtilities.ParseDataLine(strLines[++idx], out strFla, out strComment, true);
            int errCnt = 0;

            if (nRet >= 6)
            {
                try
                {
                    model.HydroModule.IGOTM = Utilities.ParseInt(strFla[0], model.HydroModule.IGOTM);
                    model.HydroModule.IFRICTION = Utilities.ParseInt(strFla[1], model.HydroModule.IFRICTION);
                    model.HydroModule.ICALNN = Utilities.ParseInt(strFla[2], model.HydroModule.ICALNN);
                    model.HydroModule.ICALSS = Utilities.ParseInt(strFla[3], model.HydroModule.ICALSS);
                    model.HydroModule.CHARNOCK = Utilities.ParseInt(strFla[4], model.HydroModule.CHARNOCK);
                    model.HydroModule.CUSTOM = Utilities.ParseInt(strFla[5], model.HydroModule.CUSTOM);
                    // GOTM is rebuilt only after all six fields parse. If any earlier assignment
                    // throws, the previous GOTM object stays and error code 2 is logged.
                    model.HydroModule.GOTM = new GOTM(model.HydroModule.IGOTM);
                }
                catch
                {
                    errCnt++;
                    AddToErrorLog(CardNo, 1, 2, diag);
                }
            }
            else
            {
                errCnt++;
                AddToErrorLog(CardNo, 1, 1, diag);
            }
            if (errCnt == 0) { AddToCheckin(CardNo); }
        }

        #endregion



    }
}
