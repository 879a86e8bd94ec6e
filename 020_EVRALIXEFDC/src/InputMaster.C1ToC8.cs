/*
 * Reads cards C1A through C8 of the EFDC input text into a Model, one reader per card, with a
 * shared error logger and a heat-exchange update for older projects. Each reader takes the card's
 * header line at idx, advances idx to the data line (C6 advances through nine), splits it with
 * InputUtilities.ParseDataLine and checks a minimum field count before parsing. Fields are parsed
 * into the model with the current value as the fallback, and then defaults and model-type
 * overrides for GVC and EVRALIX are applied. Too few fields logs code 1, an exception logs code 2,
 * and only a card with no logged problem reaches AddToCheckin. Several cards read values that
 * other cards set, such as IS2TIM, NTSPTC, ISWASP and RESSTEP.
 */
using EVRALIX.Common; using System.Collections.Generic; using System.Text; using System; using System.Reflection; using System.Linq;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.IO.StructureIO;
using Global = EVRALIX.Common;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable
    {
        #region Fields

        /// <summary>
        /// Static, so it is shared by every Model read in the process. ReadCard_C5 sets it true
        /// when ISCDMA is 10, and nothing here clears it.
        /// </summary>
        public static bool FuncCancel;

        public static bool hasLowerChord;
        public static bool hasNQCMINS;
        public static bool isNew;
        public static bool isMultiDye;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Each reader calls this only after its card was read with no logged problem.
        /// </summary>
        public static void AddToCheckin(string CardNo)
        {
        }

        public static void AddToErrorLog(string CardNo, int line, int code, IODiagnostic diag)
        {
            if (diag == null)
            {    return;   }

            string str;
            switch (code)
            {
                case 1:

                    str = String.Format("Warning: Not enough data in Card {0}, line {1} while reading {2}!", CardNo, line, diag.WorkingFile);
                    Console.WriteLine(str);
                    break;

                case 2:
                    str = String.Format("Error parsing card {0}, line {1} in {2}!", CardNo, line, diag.WorkingFile);
                    diag.AddError(str);
                    Console.WriteLine(str);
                    break;

                case 3:
                    str = String.Format("Warning: Duplicate BC cells in Card {0}, line {1} while reading {2}!", CardNo, line, diag.WorkingFile);
                    Console.WriteLine(str);
                    break;

                // Code 9 treats CardNo as a file name and ignores both line and diag.WorkingFile.
                case 9:
                    str = String.Format("Error parsing JNP file {0}!", CardNo);
                    diag.AddError(str);
                    Console.WriteLine(str);
                    break;

                default:
                    str = String.Format("Error reading card {0}, line {1} in {2}!", CardNo, line, diag.WorkingFile);
                    diag.AddError(str);
                    Console.WriteLine(str);
                    break;
            }
        }
        /// <summary>
        /// Reads the grid and time-scheme card. The header text picks the layout. SGZHPDELTA is
        /// tested first, so a header naming both it and IGRIDH takes that branch. Any other header
        /// keeps only IS2TIM from the fourth field and zeroes the grid flags. On return, idx points
        /// at the data line.
        /// </summary>
        public static void ReadCard_C1A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";

            string name = strLines[idx];
            // ParseDataLine returns the number of fields split into vs. Fewer than four fields is
            // logged as code 1 without reading any field.
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true), errcnt = 0;

            if (count >= 4) {
                try {
                    if (name.Contains("SGZHPDELTA")){
                        model.HydroModule.IS2TIM = Global.Utilities.ParseInt(vs[0], model.HydroModule.IS2TIM);
                        model.Grid.IGRIDH = Global.Utilities.ParseInt(vs[1], model.Grid.IGRIDH);
                        model.Grid.IGRIDV = Global.Utilities.ParseInt(vs[2], model.Grid.IGRIDV);
                        model.Grid.SGZMin = Global.Utilities.ParseInt(vs[3], model.Grid.SGZMin);
                        model.Grid.SGZHPDelta = Global.Utilities.ParseDblSafe(vs[4], model.Grid.SGZHPDelta);
                        // ISWGS84 is optional and keeps its current value when the line has no
                        // sixth field.
                        if (count > 5)    {   model.Grid.ISWGS84 = Global.Utilities.ParseInt(vs[5], model.Grid.ISWGS84);  }
                    }
                    else if (name.Contains("IGRIDH")) {
                        model.Grid.IGRIDH = Global.Utilities.ParseInt(vs[0], model.Grid.IGRIDH);
                        model.Grid.MINKV = Global.Utilities.ParseInt(vs[1], model.Grid.MINKV);
                        model.Grid.IGRIDV = Global.Utilities.ParseInt(vs[2], model.Grid.IGRIDV);
                        model.HydroModule.IS2TIM =Global.Utilities.ParseInt(vs[3], model.HydroModule.IS2TIM);
                        if (count > 4)    {   model.Grid.ISHOUSATONIC = Global.Utilities.ParseInt(vs[4], model.Grid.ISHOUSATONIC);   }
                        // This layout has no SGZMin field, so SGZMin follows MINKV, and ISWGS84 is
                        // turned off.
                        model.Grid.SGZMin = model.Grid.MINKV;
                        model.Grid.ISWGS84 = 0;
                    }
                    else
                    {model.Grid.IGRIDH = 0;  model.Grid.MINKV = 0;  model.Grid.IGRIDV = 0;  model.HydroModule.IS2TIM = Global.Utilities.ParseInt(vs[3], model.HydroModule.IS2TIM);
                        model.Grid.ISHOUSATONIC = 0;  model.Grid.ISWGS84 = 0;  }
                }
                catch {  ++errcnt;   AddToErrorLog(CardNo, 1, 2, diag);  } // bad card parse
            }
            else { ++errcnt; AddToErrorLog(CardNo, 1, 1, diag); } // not enough data 

            if (errcnt == 0)   {    AddToCheckin(CardNo);   }
        }
        /// <summary>
        /// Reads the restart and diagnostic-switch card: ten required integer fields and an
        /// optional eleventh, ISHOW.
        /// </summary>
        public static void ReadCard_C2(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";

            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true), errcnt = 0;

            if (count >= 10){   try{
                    model.Restart.ISRESTI = Global.Utilities.ParseInt(vs[0], model.Restart.ISRESTI);
                    model.Restart.ISRESTO = Global.Utilities.ParseInt(vs[1], model.Restart.ISRESTO);
                    model.Restart.ISRESTR = Global.Utilities.ParseInt(vs[2], model.Restart.ISRESTR);
                    model.Restart.ISGREGOR = Global.Utilities.ParseInt(vs[3], model.Restart.ISGREGOR);
                    model.Restart.ISLOG = Global.Utilities.ParseInt(vs[4], model.Restart.ISLOG);
                    model.Restart.ISDIVEX = Global.Utilities.ParseInt(vs[5], model.Restart.ISDIVEX);
                    model.Restart.ISNEGH = Global.Utilities.ParseInt(vs[6], model.Restart.ISNEGH);
                    model.Restart.ISMMC = Global.Utilities.ParseInt(vs[7], model.Restart.ISMMC);
                    model.Restart.ISBAL = Global.Utilities.ParseInt(vs[8], model.Restart.ISBAL);
                    
                    model.Restart.ICONTINUE = Global.Utilities.ParseInt(vs[9], model.Restart.ICONTINUE);
                    if (count > 10)    {   model.Restart.ISHOW = Global.Utilities.ParseInt(vs[10], model.Restart.ISHOW);   }
                    // These overrides run after parsing, so the ISHOW in the file is replaced for
                    // these model types. EVRALIX always gets 1, and GVC gets 1 for any value
                    // above 2.
                    if (model.IsEFDC_EVRALIX)    {   model.Restart.ISHOW = 1;   } // nudge over to use DSIEFDC
                    if(model.IsEFDC_GVC && model.Restart.ISHOW > 2)    {   model.Restart.ISHOW = 1;   } // nudge over only CSC and Det
                    
                    // ISRESTIOPT is derived, not read. It is 1 exactly when ISRESTI is -1 and 0
                    // otherwise, so an ISRESTI of 1 gives 0.
                    if (model.Restart.ISRESTI == -1)  { model.Restart.ISRESTIOPT = 1;    } 
                    else{  model.Restart.ISRESTIOPT = 0;   }
                }
                catch{  ++errcnt;       AddToErrorLog(CardNo, 1, 2, diag);  } // bad card parse
            }
            else   {    ++errcnt;       AddToErrorLog(CardNo, 1, 1, diag);   } // not enough data 
            
            if (errcnt == 0)   {    AddToCheckin(CardNo);   }
        }
        /// <summary>
        /// Reads the restart file name card. The first field is stored as text in RSTFile without
        /// any parsing.
        /// </summary>
        public static void ReadCard_C2A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";

            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true), errcnt = 0;

            if (count >= 1){   try{
                    model.Restart.RSTFile = vs[0];
                }
                catch{  ++errcnt;    AddToErrorLog(CardNo, 1, 2, diag);  } // bad card parse
            }
            else{  ++errcnt;       AddToErrorLog(CardNo, 1, 1, diag);  } // not enough data 
            
            if (errcnt == 0)   {    AddToCheckin(CardNo);   }
        }
        /// <summary>  Solver and drag parameters
        /// </summary>
        public static void ReadCard_C3(ref Model model, ref int idx, List<string> lines, string cardNo, IODiagnostic diag )
        {
            string[] vs;  string comment = "";
            string name = lines[idx];
            int count = InputUtilities.ParseDataLine(lines[++idx], out vs, out comment, true), errcnt = 0;

            // iused is the index where ITERHPM and the fields after it begin. It stays 7 unless an
            // IWDRAG header lacks DUMMY, which drops it to 6. For example, with iused 6, ITERHPM,
            // IDRYCK, ISDSOLV and FILT3TL come from fields 6 to 9, and the drag coefficients from
            // fields 10 to 13.
            int iused=7;
            // Ten fields are required whichever layout the header picks.
            if (count >= 10)
            {    try
                {
                    model.HydroModule.RP = Global.Utilities.ParseDblSafe(vs[0], model.HydroModule.RP);
                    model.HydroModule.RSQM = Global.Utilities.ParseDblSafe(vs[1], model.HydroModule.RP);
                    model.HydroModule.ITERM = Global.Utilities.ParseInt(vs[2], model.HydroModule.ITERM);
                    model.HydroModule.IRVEC = Global.Utilities.ParseInt(vs[3], model.HydroModule.IRVEC);
                    // The header's column names select the layout. IWDRAG is tested before RPADJ,
                    // so a header naming both takes this branch.
                    if (name.Contains("IWDRAG"))
                    { try { model.HydroModule.IATMP = Global.Utilities.ParseInt(vs[4], model.HydroModule.IATMP); } catch { } 
                        int iwdrag = 0;
                        // When field 5 is not an integer, int.TryParse leaves IWDRAG unchanged and
                        // only a warning is printed.
                        if (int.TryParse(vs[5], out iwdrag)) { model.HydroModule.IWDRAG = iwdrag; }
                        else { System.Console.WriteLine("Warning: IWDRAG is not valid"); }
                        // With DUMMY in the header, DUMMY comes from field 7 and iused stays 7.
                        // Without it, iused drops to 6, so the later fields shift left by one.
                        if (name.Contains("DUMMY")) { model.HydroModule.DUMMY = Global.Utilities.ParseInt(vs[iused], model.HydroModule.DUMMY); } 
                        else { iused = 6; }
                    }
                    else if (name.Contains("RPADJ"))
                    { model.HydroModule.RPADJ = Global.Utilities.ParseDblSafe(vs[4], model.HydroModule.RPADJ);
                        // A failure on IWDRAG is only printed and leaves IWDRAG as it was. RSQMADJ
                        // and DUMMY are read afterwards.
                        try {   model.HydroModule.IWDRAG   = Global.Utilities.ParseInt(vs[5], model.HydroModule.IWDRAG); }
                        catch {  System.Console.WriteLine("Warning: IWDRAG is not valid"); }
                        model.HydroModule.RSQMADJ = Global.Utilities.ParseDblSafe(vs[5], model.HydroModule.RSQMADJ);
                        model.HydroModule.DUMMY = Global.Utilities.ParseInt(vs[6], model.HydroModule.DUMMY);
                    }
                    else
                    {   model.HydroModule.IATMP = Global.Utilities.ParseInt(vs[4], model.HydroModule.IATMP);
                        try {
                            model.HydroModule.IWDRAG = Global.Utilities.ParseInt(vs[5], model.HydroModule.IWDRAG);
                        }
                        catch { System.Console.WriteLine("Warning: IWDRAG is not valid");  }
                        model.HydroModule.RSQMADJ = Global.Utilities.ParseDblSafe(vs[5], model.HydroModule.RSQMADJ);
                        model.HydroModule.DUMMY = Global.Utilities.ParseInt(vs[6], model.HydroModule.DUMMY);
                    }
                    // These four fields always start at iused, whichever layout set it.
                    model.HydroModule.ITERHPM = Global.Utilities.ParseInt(vs[iused], model.HydroModule.ITERHPM);
                    model.HydroModule.IDRYCK = Global.Utilities.ParseInt(vs[iused+1], model.HydroModule.IDRYCK);
                    model.HydroModule.ISDSOLV = Global.Utilities.ParseInt(vs[iused+2], model.HydroModule.ISDSOLV);
                    model.HydroModule.FILT3TL = Global.Utilities.ParseDblSafe(vs[iused+3], model.HydroModule.FILT3TL);
                    // The four drag coefficients are read only when the line is long enough. For
                    // example, with iused 7, at least 14 fields are needed.
                    if (count >= iused + 7)
                    {
                        model.WDRAG1 = Global.Utilities.ParseDblSafe(vs[iused+4], model.WDRAG1);
                        model.WDRAG2 = Global.Utilities.ParseDblSafe(vs[iused+5], model.WDRAG2);
                        model.CDRAG1 = Global.Utilities.ParseDblSafe(vs[iused+6], model.CDRAG1);
                        model.CDRAG2 = Global.Utilities.ParseDblSafe(vs[iused+7], model.CDRAG2);
                    }
                   
                    // IRVEC is normalised after parsing. A GVC model keeps 9 or 99 and any other
                    // value becomes 9, so 2 becomes 9 while 99 stays. Every other model type gets
                    // 9 regardless of the file.
                    if (model.IsEFDC_GVC)
                    {
                        model.HydroModule.IRVEC = (model.HydroModule.IRVEC != 9 && model.HydroModule.IRVEC != 99) ? 9 : model.HydroModule.IRVEC;
                    }
                    else   // Not GVC
                    {
                        model.HydroModule.IRVEC = 9;
                    }

                    // An NRAMPUP below 10 is raised to 100 here as well as in ReadCard_C7, so the
                    // rule holds whichever of the two cards is read last.
                    if (model.Timing.NRAMPUP < 10) {   model.Timing.NRAMPUP = 100;   }
                    // IATMP keeps a parsed value only when the header names it. Otherwise it is
                    // reset to 0, even after the IWDRAG layout has read it.
                    if (!name.Contains("IATMP")) {   model.HydroModule.IATMP = 0;   }
                } catch {  ++errcnt; AddToErrorLog(cardNo, 1, 2, diag);  }
            }
            else  {   ++errcnt; AddToErrorLog(cardNo, 1, 1, diag);  }

            if (errcnt == 0)   {   AddToCheckin(cardNo);   }
        }
        /// <summary>
        /// Reads the solver-option card. ISLTMT and ISSSMMT are always the first two fields, and
        /// the rest depends on the model type.
        /// </summary>
        public static void ReadCard_C4(ref Model model,ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";

            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true), errcnt = 0;
            
            if (count >= 3){  try
                {
                    model.HydroModule.ISLTMT = Global.Utilities.ParseInt(vs[0], model.HydroModule.ISLTMT);
                    model.HydroModule.ISSSMMT = Global.Utilities.ParseInt(vs[1], model.HydroModule.ISSSMMT);
                    
                    // For GVC, each optional field has its own count guard, and field 3 is never
                    // read. For example, ISLTMTS from field 2 needs five or more fields, and RPIA
                    // from field 4 needs six or more.
                    if (model.IsEFDC_GVC )
                    {
                        if (count > 4)  {   model.HydroModule.ISLTMTS = Global.Utilities.ParseInt(vs[2], model.HydroModule.ISLTMTS);     }
                        if (count > 5)  {   model.HydroModule.RPIA = Global.Utilities.ParseDblSafe(vs[4], model.HydroModule.RPIA);     }
                        if (count > 6)  {   model.HydroModule.RSQMIA = Global.Utilities.ParseDblSafe(vs[5], model.HydroModule.RSQMIA);  }
                        if (count > 7)  {   model.HydroModule.ITRMIA = Global.Utilities.ParseInt(vs[6], model.HydroModule.ITRMIA);      }
                        if (count > 8)  {   model.HydroModule.ISAVEC = Global.Utilities.ParseInt(vs[7], model.HydroModule.ISAVEC);       }
                    }
                    else  // not GVC
                    {
                        // Other model types take RESSTEP from field 2. ReadCard_C8 replaces it
                        // when it is 0 or less and ISWASP is positive.
                        model.HydroModule.RESSTEP = Global.Utilities.ParseDblSafe(vs[2], model.HydroModule.RESSTEP);
                    }
                    
                    // ITRMIA is reset to 0 after the GVC branch, so the value parsed from field 6
                    // never survives this method.
                    model.HydroModule.ITRMIA = 0;
                }
                catch  {  ++errcnt; AddToErrorLog(CardNo, 1, 2, diag);  }
            }
            else   {   ++errcnt; AddToErrorLog(CardNo, 1, 1, diag);  }

            if (errcnt == 0)   {    AddToCheckin(CardNo);   }
        }
        /// <summary>  Hydrodynamic options
        /// </summary>
        public static void ReadCard_C5(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";
            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true), errcnt = 0;

            // Twelve integer switches are required. A thirteenth, ISHDMFFilter, is read only for
            // non-GVC models.
            if (count >= 12){  try{
                    model.HydroModule.ISCDMA = Global.Utilities.ParseInt(vs[0],  model.HydroModule.ISCDMA);
                    model.HydroModule.ISHDMF = Global.Utilities.ParseInt(vs[1],  model.HydroModule.ISHDMF);
                    model.HydroModule.ISDISP = Global.Utilities.ParseInt(vs[2],  model.HydroModule.ISDISP);
                    model.HydroModule.ISWASP = Global.Utilities.ParseInt(vs[3],  model.HydroModule.ISWASP);
                    model.HydroModule.ISDRY = Global.Utilities.ParseInt(vs[4],  model.HydroModule.ISDRY);
                    model.HydroModule.ICALTB = Global.Utilities.ParseInt(vs[5],model.HydroModule.ICALTB);
                    model.HydroModule.ISRLID= Global.Utilities.ParseInt(vs[6],model.HydroModule.ISRLID);
                    model.HydroModule.ISVEG= Global.Utilities.ParseInt(vs[7],model.HydroModule.ISVEG);
                    model.HydroModule.ISVEGL= Global.Utilities.ParseInt(vs[8],model.HydroModule.ISVEGL);
                    model.HydroModule.ISITB= Global.Utilities.ParseInt(vs[9],model.HydroModule.ISITB);
                    model.HydroModule.ISEVER= Global.Utilities.ParseInt(vs[10],model.HydroModule.ISEVER);
                    model.HydroModule.IINTPG= Global.Utilities.ParseInt(vs[11],model.HydroModule.IINTPG);
                    
                    if (!model.IsEFDC_GVC)
                    {   // Not GVC 
                        // Checks the array length of vs, and reads the filter option when vs has a
                        // thirteenth entry.
                        if (vs.Count() > 12)  {   model.HydroModule.ISHDMFFilter = Global.Utilities.ParseInt(vs[12], model.HydroModule.ISHDMFFilter);   }
                        // A nonzero ISDRY is made positive. Any value other than 11 or 99 is then
                        // replaced by 99, with a console warning and a dialog. For example, -11
                        // quietly becomes 11, while 5 becomes 99 and shows the dialog.
                        if (model.HydroModule.ISDRY != 0)
                        {   model.HydroModule.ISDRY = Math.Abs(model.HydroModule.ISDRY);
                            if (model.HydroModule.ISDRY != 11 && model.HydroModule.ISDRY != 99)
                            {
                            System.Console.WriteLine("Warning: EFDC.INP C5 has been modified.");      // For C5
                            DialogService.Show("Note that changes have been made to the EFDC+ Input files. See the log file for details.", "EFDC+ Explorer");
                            model.HydroModule.ISDRY = 99;    }
                            // NDRYSTP is made positive here unless the model is EVRALIX.
                            // ReadCard_C7 also makes it positive for every type except GVC.
                            if (!model.IsEFDC_EVRALIX) 
                            { model.Timing.NDRYSTP = Math.Abs(model.Timing.NDRYSTP);  }    }  // For C5
                    }

                    // An ISCDMA of 10 prints a message and sets the static FuncCancel. The card is
                    // still read through and checked in.
                    if (model.HydroModule.ISCDMA == 10)    {   System.Console.WriteLine("Bad # of Water Layers (KC)!"); FuncCancel = true;   }     // For C5

                    // These three options are forced off for every model. ReadCard_C6 may set
                    // ISQUICK back to 1.
                    model.HydroModule.JSWAVE = 0;
                    model.HydroModule.IS1DCHAN = 0;
                    model.HydroModule.ISQUICK = 0;
                } catch  {  ++errcnt; AddToErrorLog(CardNo, 1, 2, diag);  }
            }  else  {++errcnt; AddToErrorLog(CardNo, 1, 1, diag);  }  
            
            if (errcnt == 0)  {AddToCheckin(CardNo);}
        }
        
        /// <summary>  Transport constituent activity; creates the modules of the active constituents
        /// </summary>
        public static void ReadCard_C6(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;     string comment = "";
            int count, errcnt = 0;
            string name = strLines[idx];
            // ISQUICK is reset first, so it ends as 1 only if a row of this card asks for it.
            try
            {   model.HydroModule.ISQUICK  = 0;
                // Nine data lines follow the header, one per constituent index 0 to 8, and idx is
                // left on the last of them. A short row logs code 1 and leaves that index
                // unchanged, but the loop carries on, so later rows are still read.
                for (int i = 0; i <= 8; i++)
                {
                    count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true);
                    if (count >= 10)
                    {    model.ISTRAN[i] = Global.Utilities.ParseInt(vs[0], model.ISTRAN[i]);
                        model.ISTOPT[i] = Global.Utilities.ParseInt(vs[1], model.ISTOPT[i]);
                        model.ISCDCA[i] = Global.Utilities.ParseInt(vs[2], model.ISCDCA[i]);
                        model.ISADAC[i] = Global.Utilities.ParseInt(vs[3], model.ISADAC[i]);
                        model.ISFCT[i] = Global.Utilities.ParseInt(vs[4], model.ISFCT[i]);
                        model.ISPLIT[i] = Global.Utilities.ParseInt(vs[5], model.ISPLIT[i]);
                        model.ISADAH[i] = Global.Utilities.ParseInt(vs[6], model.ISADAH[i]);
                        model.ISADAV[i] = Global.Utilities.ParseInt(vs[7], model.ISADAV[i]);
                        model.Restart.ISCI[i] = Global.Utilities.ParseInt(vs[8], model.Restart.ISCI[i]);
                        model.Restart.ISCO[i] = Global.Utilities.ParseInt(vs[9], model.Restart.ISCO[i]);

                        // When ISRESTO is above 0, ISCO is overwritten with ISTRAN, so the ISCO
                        // column in the file has no effect for that row.
                        if (model.Restart.ISRESTO > 0)    {   model.Restart.ISCO[i] = model.ISTRAN[i];   }    // Backwards compatibility
                        // Any row with ISCDCA above 0 turns on ISQUICK, but only for projects
                        // whose ProjEEVer is 12.4 or later.
                        if (model.ISCDCA[i] > 0 && model.ProjEEVer >= 12.4)    {   model.HydroModule.ISQUICK = 1;   }
                    }else 
                    {   ++errcnt;  AddToErrorLog(CardNo, 1, 1, diag);  }  // not enough data 
                }

                // Modules are created only after all nine rows have been read and CheckQC_C6 has
                // run. Each assignment replaces any module reference already on the model.
                CheckQC_C6(model);
                if (model.IsSalinityOn)  { model.SaltModule = new SalinityModule(model); }
                if (model.IsTemperatureOn )  {  model.TempModule = new TemperatureModule(model); }
                if (model.IsShellfishOn) {  model.SFLModule = new ShellfishModule(model);  }
                if (model.IsWaterQualityOn)
                {    model.WQModule = new WaterQualityModule(model);  }
            } catch   {   ++errcnt;     AddToErrorLog(CardNo, 1, 2, diag);  }

            if (errcnt == 0)   {    AddToCheckin(CardNo);   }
        }
    /// <summary>
    /// Rewrites ISTOPT[2] and the shortwave settings of the atmospheric module. This happens when
    /// ProjEEVer is below 12.1, or when it is 12.1 or more but ProjVersion is older than V20240108.
    /// Otherwise nothing is changed.
    /// </summary>
    private static void UpdateHeatExChange(Model model)
    {
        // Update parameters of older projects to reflect new heat exchange equations
        if (model.ProjEEVer < 12.1 || (model.ProjVersion < Versions.V20240108 && model.ProjEEVer >= 12.1))
        {
            AtmosphericModule atm = model.AtmModule;

            // Each case maps an old ISTOPT[2] code to a new one, so running the method twice does
            // not give the same result. For example, 3 becomes 4 with IASWRAD 0, and a second pass
            // would turn that 4 into 3 with IASWRAD 3.
            switch (model.ISTOPT[2])
            {
                // Code 0 only clears IASWRAD and keeps ISTOPT[2] as it is.
                case 0:
                    atm.IASWRAD = 0;
                    return;
                case 1:
                    // Code 1 keeps an IASWRAD of 1 and turns any other value into 2.
                    if (atm.IASWRAD != 1) { atm.IASWRAD = 2; }
                    break;
                case 2:
                case 3: //modify to some new temp eq params
                    model.ISTOPT[2] = 4;
                    atm.IASWRAD = 0; //modify to use new equation
                    break;

                case 4:
                    // Code 4 becomes 3. MinFracSR takes the old FSWRATF, and SWRATNF takes the old
                    // Keb.
                    model.ISTOPT[2] = 3;
                    atm.IASWRAD = 3;
                    atm.MinFracSR = atm.FSWRATF;
                    atm.SWRATNF = atm.Keb;
                    break;

                case 5:
                    // Code 5 becomes 1 with the same carry-over of Keb into SWRATNF, but MinFracSR
                    // is left as it was.
                    model.ISTOPT[2] = 1;
                    atm.IASWRAD = 3;
                    atm.SWRATNF = atm.Keb;
                    break;
                default:
                    // Any other code leaves all settings untouched.
                    return;
            }
        }

        // else leave existing settings alone
        }
        /// <summary>  Timing
        /// </summary>
        public static void ReadCard_C7(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;         string comment = "";
            int errcnt = 0;
            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true);

            // Eleven timing fields are required. NRAMPUP and NUPSTEP are read from fields 11 and
            // 12 only when there are at least 13 fields and the header names NRAMPUP.
            if (count >= 11){  try{
                    model.Timing.NTC = Global.Utilities.ParseInt(vs[0], model.Timing.NTC);
                    model.Timing.NTSPTC = Global.Utilities.ParseInt(vs[1], model.Timing.NTSPTC);
                    model.Timing.NLTC = Global.Utilities.ParseInt(vs[2], model.Timing.NLTC);
                    model.Timing.NTTC = Global.Utilities.ParseInt(vs[3], model.Timing.NTTC);
                    model.Timing.NTCPP = Global.Utilities.ParseInt(vs[4], model.Timing.NTCPP);
                    model.Timing.NTSTBC = Global.Utilities.ParseInt(vs[5], model.Timing.NTSTBC);
                    model.Timing.NTCNB = Global.Utilities.ParseInt(vs[6], model.Timing.NTCNB);
                    model.Timing.NTCVB = Global.Utilities.ParseInt(vs[7], model.Timing.NTCVB);
                    model.Timing.NTSMMT = Global.Utilities.ParseInt(vs[8], model.Timing.NTSMMT);
                    model.Timing.NFLTMT = Global.Utilities.ParseInt(vs[9], model.Timing.NFLTMT);
                    model.Timing.NDRYSTP = Global.Utilities.ParseInt(vs[10], model.Timing.NDRYSTP);
                    if (count >= 13 && name.Contains("NRAMPUP")){
                        // Int32.TryParse writes 0 when the text is not an integer, so the clamps
                        // below supply the default. For example, a non-numeric NRAMPUP becomes 0
                        // and then 100.
                        Int32.TryParse(vs[11], out model.Timing.NRAMPUP);
                        Int32.TryParse(vs[12], out model.Timing.NUPSTEP);
                    }
                    // These clamps run even when the optional fields were absent. NRAMPUP below 10
                    // becomes 100, NUPSTEP below 1 becomes 2, NTSTBC of 0 or less becomes 4, and
                    // NTSPTC below 1 becomes 1.
                    model.Timing.NRAMPUP = (model.Timing.NRAMPUP < 10) ? 100 : model.Timing.NRAMPUP ;
                    model.Timing.NUPSTEP = (model.Timing.NUPSTEP < 1) ? 2 : model.Timing.NUPSTEP ;
                    model.Timing.NTSTBC = (model.Timing.NTSTBC <= 0) ? 4 : model.Timing.NTSTBC ;
                    if (model.Timing.NTSPTC < 1) {   model.Timing.NTSPTC = 1;   }
                    // Only GVC keeps a negative NDRYSTP. ReadCard_C5 also makes it positive,
                    // except for EVRALIX.
                    if (!model.IsEFDC_GVC)    {   model.Timing.NDRYSTP = Math.Abs(model.Timing.NDRYSTP);   }
                }  catch{  ++errcnt;   AddToErrorLog(CardNo, 1, 2, diag);  }
            }
            else   {   ++errcnt;   AddToErrorLog(CardNo, 1, 1, diag);  }

            if (errcnt == 0)   {   AddToCheckin(CardNo);   }
        }

        /// <summary>  Timing
        /// </summary>
        public static void ReadCard_C8(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] vs;
            string comment = "";
            int errcnt = 0;
            string name = strLines[idx];
            int count = InputUtilities.ParseDataLine(strLines[++idx], out vs, out comment, true);
           
            // Nine fields are required. Field 8 and the optional field 9 depend on IS2TIM, which
            // ReadCard_C1A sets. Above 0 they are DTSSFAC and DTSSDHDT; otherwise they are
            // VARYTHRESH and VARYINC.
            if (count >= 9){ try{
                    model.Timing.TCON = Global.Utilities.ParseDblSafe(vs[0], model.Timing.TCON);
                    model.Timing.TBEGIN = Global.Utilities.ParseDblSafe(vs[1], model.Timing.TBEGIN);
                    model.Timing.TREF = Global.Utilities.ParseDblSafe(vs[2], model.Timing.TREF);
                    model.HydroModule.Coriolis = Global.Utilities.ParseDblSafe(vs[3], model.HydroModule.Coriolis);
                    model.HydroModule.ISCORV = Global.Utilities.ParseInt(vs[4], model.HydroModule.ISCORV);
                    model.HydroModule.ISCCA = Global.Utilities.ParseInt(vs[5], model.HydroModule.ISCCA);
                    model.HydroModule.ISCFL = Global.Utilities.ParseInt(vs[6], model.HydroModule.ISCFL);
                    model.HydroModule.ISCFLM = Global.Utilities.ParseInt(vs[7], model.HydroModule.ISCFLM);
                    
                    if (model.HydroModule.IS2TIM > 0)    {
                        model.Timing.DTSSFAC = Global.Utilities.ParseDbl(vs[8], model.Timing.DTSSFAC);
                        if (count >= 10)  {   model.Timing.DTSSDHDT = Global.Utilities.ParseDbl(vs[9], model.Timing.DTSSDHDT);   } }
                    else
                    {
                        model.Timing.VARYTHRESH = Global.Utilities.ParseDbl(vs[8], model.Timing.VARYTHRESH);
                        if (count >= 10)  {   model.Timing.VARYINC = Global.Utilities.ParseDbl(vs[9], model.Timing.VARYINC);  }   }
                    // DTMAX defaults to 3600 and is replaced by field 10 when present.
                    // double.TryParse writes 0 if that text is not a number.
                    model.Timing.DTMAX = 3600;
                    if (count >= 11)  {   double.TryParse(vs[10], out model.Timing.DTMAX);   }
                    // A TCON of 0 or less becomes 86400. NTSPTC is clamped to at least 1 again, so
                    // the division below is never by zero.
                    if (model.Timing.TCON <= 0) {   model.Timing.TCON = 86400;   }
                    if (model.Timing.NTSPTC <= 0) {    model.Timing.NTSPTC = 1;    }
                    // RESSTEP is recomputed as NTSMMT times TREF divided by NTSPTC. This always
                    // happens for GVC, and otherwise only when ISWASP is positive and RESSTEP is 0
                    // or less. For example, NTSMMT 10, TREF 3600 and NTSPTC 2 give 10 × 1800 =
                    // 18000. NTSMMT and NTSPTC come from ReadCard_C7.
                    if (model.IsEFDC_GVC || (model.HydroModule.ISWASP > 0 && model.HydroModule.RESSTEP <= 0)) {    model.HydroModule.RESSTEP = model.Timing.NTSMMT * (model.Timing.TREF / model.Timing.NTSPTC);    }
                }
                catch {  ++errcnt; AddToErrorLog(CardNo, 1, 2, diag);  }
            }
            else {  ++errcnt;   AddToErrorLog(CardNo, 1, 1, diag);   }
            if (errcnt == 0)   {   AddToCheckin(CardNo);   }

            // The NetCDF times are set even when the card failed, from whatever TBEGIN and TEND
            // the model holds, rounded to five decimals. TEND is not read by this card.
            model.NetCDFBase.TBegin = Math.Round(model.Timing.TBEGIN, 5); 
            model.NetCDFBase.TEnd = Math.Round(model.Timing.TEND, 5);
        }
        
        #endregion Methods
    }
}
