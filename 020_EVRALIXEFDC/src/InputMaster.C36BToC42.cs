/*
 * Reads the sediment cards C36B through C42 of an EFDC input file into the Model, filling
 * SedOrigModule, SedimentBed and the per-class SedimentClass entries of SedimentModule. Each
 * reader gets the whole file as lines and an index passed by reference that points at the card's
 * header line. It checks that header text for keywords to pick a column layout, then advances idx
 * once for each data line it consumes, so on return idx rests on the last line read. Length guards
 * keep a field's earlier value when its trailing token is missing. C39 and C41 store the cohesive
 * and non-cohesive classes, and C40 and C42 then update those stored entries in place. Failures go
 * to AddToErrorLog, and a card with no counted errors is recorded by AddToCheckin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Partial class for processing EFDC Input files
    /// </summary>
    public partial class InputMaster : IDisposable
    {
        #region Cards
/// <summary>
/// Reads the single data line after the C36B header into SedORG, but only when NSXD is positive;
/// otherwise idx stays on the header. Every layout branch below reads the same eight columns. A
/// model that matches neither the GVC/GenEVRALIX 3 case nor the EVRALIX/TT case parses nothing, yet
/// still gets the fallback values at the end.
/// </summary>
public static void ReadCard_C36B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
{
    string[] strTokens; string strComment = ""; int intRead;
    int errorCount = 0;
    // The header line at idx is kept so its text can select a layout; idx itself moves only when a
    // data line is read.
    string key_card_string = strLines[idx];

    if (model.NSXD > 0)
    {
        // The next line is read before any flavour test, so idx moves past the data line even when
        // no branch parses it.
        intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);
        {
            try
            {
                // SedORG is changed in place through this local reference.
                SedOrigModule sedORG = model.SedORG;
                if(model.IsEFDC_GVC)
                {
                    // For GVC input ISNDAL is zeroed before parsing, so a line with fewer than two
                    // tokens leaves it at 0 rather than its earlier value.
                    sedORG.ISNDAL = 0;
                }
                if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
                {
                    // Column order is ISEDAL, ISNDAL, IALTYP, IALSTUP and ISEDEFF as integers,
                    // then HBEDAL, COEHEFF and COEHEFF2 as doubles; a short line keeps the earlier
                    // values of the missing trailing fields.
                    if (strTokens.Length > 0) sedORG.ISEDAL = Utilities.ParseInt(strTokens[0], sedORG.ISEDAL);
                    if (strTokens.Length > 1) sedORG.ISNDAL = Utilities.ParseInt(strTokens[1], sedORG.ISNDAL);
                    if (strTokens.Length > 2) sedORG.IALTYP = Utilities.ParseInt(strTokens[2], sedORG.IALTYP);
                    if (strTokens.Length > 3) sedORG.IALSTUP = Utilities.ParseInt(strTokens[3], sedORG.IALSTUP);

                    if (strTokens.Length > 4) sedORG.ISEDEFF = Utilities.ParseInt(strTokens[4], sedORG.ISEDEFF);
                    if (strTokens.Length > 5) sedORG.HBEDAL = Utilities.ParseDblSafe(strTokens[5], sedORG.HBEDAL);
                    if (strTokens.Length > 6) sedORG.COEHEFF = Utilities.ParseDblSafe(strTokens[6], sedORG.COEHEFF);
                    if (strTokens.Length > 7) sedORG.COEHEFF2 = Utilities.ParseDblSafe(strTokens[7], sedORG.COEHEFF2);
                }
                else if (model.IsEFDC_EVRALIX || (model.IsEFDC_TT && isNew))
                {
                    // Header keywords are tested in order, so a header containing both RSKSDD50
                    // and HBEDAL takes this first branch.
                    if (key_card_string.Contains("RSKSDD50"))
                    {
                        if (strTokens.Length > 0) sedORG.ISEDAL = Utilities.ParseInt(strTokens[0], sedORG.ISEDAL);
                        if (strTokens.Length > 1) sedORG.ISNDAL = Utilities.ParseInt(strTokens[1], sedORG.ISNDAL);
                        if (strTokens.Length > 2) sedORG.IALTYP = Utilities.ParseInt(strTokens[2], sedORG.IALTYP);
                        if (strTokens.Length > 3) sedORG.IALSTUP = Utilities.ParseInt(strTokens[3], sedORG.IALSTUP);
                        if (strTokens.Length > 4) sedORG.ISEDEFF = Utilities.ParseInt(strTokens[4], sedORG.ISEDEFF);
                        if (strTokens.Length > 5) sedORG.HBEDAL = Utilities.ParseDblSafe(strTokens[5], sedORG.HBEDAL);
                        if (strTokens.Length > 6) sedORG.COEHEFF = Utilities.ParseDblSafe(strTokens[6], sedORG.COEHEFF);
                        if (strTokens.Length > 7) sedORG.COEHEFF2 = Utilities.ParseDblSafe(strTokens[7], sedORG.COEHEFF2);
                    }
                    else if (key_card_string.Contains("HBEDAL"))
                    {
                        if (strTokens.Length > 0) sedORG.ISEDAL = Utilities.ParseInt(strTokens[0], sedORG.ISEDAL);
                        if (strTokens.Length > 1) sedORG.ISNDAL = Utilities.ParseInt(strTokens[1], sedORG.ISNDAL);
                        if (strTokens.Length > 2) sedORG.IALTYP = Utilities.ParseInt(strTokens[2], sedORG.IALTYP);
                        if (strTokens.Length > 3) sedORG.IALSTUP = Utilities.ParseInt(strTokens[3], sedORG.IALSTUP);
                        if (strTokens.Length > 4) sedORG.ISEDEFF = Utilities.ParseInt(strTokens[4], sedORG.ISEDEFF);
                        if (strTokens.Length > 5) sedORG.HBEDAL = Utilities.ParseDblSafe(strTokens[5], sedORG.HBEDAL);
                        if (strTokens.Length > 6) sedORG.COEHEFF = Utilities.ParseDblSafe(strTokens[6], sedORG.COEHEFF);
                        if (strTokens.Length > 7) sedORG.COEHEFF2 = Utilities.ParseDblSafe(strTokens[7], sedORG.COEHEFF2);
                    }
                    else
                    {
                        if (strTokens.Length > 0) sedORG.ISEDAL = Utilities.ParseInt(strTokens[0], sedORG.ISEDAL);
                        if (strTokens.Length > 1) sedORG.ISNDAL = Utilities.ParseInt(strTokens[1], sedORG.ISNDAL);
                        if (strTokens.Length > 2) sedORG.IALTYP = Utilities.ParseInt(strTokens[2], sedORG.IALTYP);
                        if (strTokens.Length > 3) sedORG.IALSTUP = Utilities.ParseInt(strTokens[3], sedORG.IALSTUP);
                        if (strTokens.Length > 4) sedORG.ISEDEFF = Utilities.ParseInt(strTokens[4], sedORG.ISEDEFF);
                        if (strTokens.Length > 5) sedORG.HBEDAL = Utilities.ParseDblSafe(strTokens[5], sedORG.HBEDAL);
                        if (strTokens.Length > 6) sedORG.COEHEFF = Utilities.ParseDblSafe(strTokens[6], sedORG.COEHEFF);
                        if (strTokens.Length > 7) sedORG.COEHEFF2 = Utilities.ParseDblSafe(strTokens[7], sedORG.COEHEFF2);
                    }
                }

                // Non-positive COEFTSBL and VISMUDST get fallback values after parsing; this card
                // does not read either, so the check applies to whatever earlier steps left in
                // them.
                if (sedORG.COEFTSBL <= 0) sedORG.COEFTSBL = 4.0f;
                if (sedORG.VISMUDST <= 0) sedORG.VISMUDST = Constants.EPSILON6;
            }
            catch
            {
                // Any exception while parsing is counted and logged with code 2 against row 1, and
                // the count blocks the check-in below.
                errorCount++; AddToErrorLog(CardNo, 1, 2, diag);
            }

            if (errorCount == 0) AddToCheckin(CardNo);
        }
    }
}
        /// <summary>
        /// Reads the Card C37 from EFDC InputFile
        /// </summary>
        public static void ReadCard_C37(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strTokens; string strComment = ""; int intRead;
            int errorCount = 0;

            string key_card_string = strLines[idx];
            // Nothing is read, and idx is not advanced, unless NSXD is positive.
            if (model.NSXD > 0)
            {
                SedOrigModule sedORG = model.SedORG;
                SedimentBed sedBed = model.SedimentBed;
                // The same fallbacks as on C36B are applied before this card's data is parsed.
                if (sedORG.COEFTSBL <= 0) sedORG.COEFTSBL = 4.0f;
                if (sedORG.VISMUDST <= 0) sedORG.VISMUDST = 1E-06;
                // On a restart (ISRESTI above 0), IALSTUP, which C36B reads, is forced to 0; this
                // card never parses IALSTUP, so nothing below restores it.
                if (model.Restart.ISRESTI > 0)
                    sedORG.IALSTUP = 0;

                #region Branch thru Input Flavours
                {
                    ++idx; // move past the old card string name
                    intRead = InputUtilities.ParseDataLine(strLines[idx], out strTokens, out strComment, true);
                }
                #endregion
                {
                    try
                    {
                        // Three layouts are accepted. A SEDSTART header carries SEDSTEP and
                        // SEDSTART before the shared fields, an ISEDDT header carries only ISEDDT,
                        // and any other header starts directly at IBMECH. The shared fields move
                        // left one column for each missing leading column.
                        if (key_card_string.Contains("SEDSTART"))
                        {
                            if (strTokens.Length > 0) sedBed.SEDSTEP = Utilities.ParseDblSafe(strTokens[0], sedBed.SEDSTEP);
                            if (strTokens.Length > 1) sedBed.SEDSTART = Utilities.ParseDblSafe(strTokens[1], sedBed.SEDSTART);
                            if (strTokens.Length > 2) sedORG.IBMECH = Utilities.ParseInt(strTokens[2], sedORG.IBMECH);
                            if (strTokens.Length > 3) sedBed.IMORPH = Utilities.ParseInt(strTokens[3], sedBed.IMORPH);
                            if (strTokens.Length > 4) sedORG.HBEDMAX = Utilities.ParseDblSafe(strTokens[4], sedORG.HBEDMAX);
                            if (strTokens.Length > 5) sedBed.BEDPORC = Utilities.ParseDblSafe(strTokens[5], sedBed.BEDPORC);
                            if (strTokens.Length > 6) sedORG.SEDMDMX = Utilities.ParseDblSafe(strTokens[6], sedORG.SEDMDMX);
                            if (strTokens.Length > 7) sedORG.SEDMDMN = Utilities.ParseDblSafe(strTokens[7], sedORG.SEDMDMN);
                            if (strTokens.Length > 8) sedORG.SEDVDRD = Utilities.ParseDblSafe(strTokens[8], sedORG.SEDVDRD);
                            if (strTokens.Length > 9) sedORG.SEDVDRM = Utilities.ParseDblSafe(strTokens[9], sedORG.SEDVDRM);
                            if (strTokens.Length > 10) sedORG.SEDVRDT = Utilities.ParseDblSafe(strTokens[10], sedORG.SEDVRDT);

                            // ISEDDT is SEDSTEP divided by the interval TREF/NTSPTC, and the cast
                            // truncates it. For example, TREF 86400 and NTSPTC 8640 give an
                            // interval of 10, so a SEDSTEP of 35 gives 3.5, which becomes 3.
                            sedBed.ISEDDT = (int)(sedBed.SEDSTEP / (model.Timing.TREF / model.Timing.NTSPTC));
                        }
                        else if (key_card_string.Contains("ISEDDT"))
                        {
                            if (strTokens.Length > 0) sedBed.ISEDDT = Utilities.ParseInt(strTokens[0], sedBed.ISEDDT);
                            if (strTokens.Length > 1) sedORG.IBMECH = Utilities.ParseInt(strTokens[1], sedORG.IBMECH);
                            if (strTokens.Length > 2) sedBed.IMORPH = Utilities.ParseInt(strTokens[2], sedBed.IMORPH);
                            if (strTokens.Length > 3) sedORG.HBEDMAX = Utilities.ParseDblSafe(strTokens[3], sedORG.HBEDMAX);
                            if (strTokens.Length > 4) sedBed.BEDPORC = Utilities.ParseDblSafe(strTokens[4], sedBed.BEDPORC);
                            if (strTokens.Length > 5) sedORG.SEDMDMX = Utilities.ParseDblSafe(strTokens[5], sedORG.SEDMDMX);
                            if (strTokens.Length > 6) sedORG.SEDMDMN = Utilities.ParseDblSafe(strTokens[6], sedORG.SEDMDMN);
                            if (strTokens.Length > 7) sedORG.SEDVDRD = Utilities.ParseDblSafe(strTokens[7], sedORG.SEDVDRD);
                            if (strTokens.Length > 8) sedORG.SEDVDRM = Utilities.ParseDblSafe(strTokens[8], sedORG.SEDVDRM);
                            if (strTokens.Length > 9) sedORG.SEDVRDT = Utilities.ParseDblSafe(strTokens[9], sedORG.SEDVRDT);

                            // This layout has no start time, so SEDSTART takes TBEGIN and SEDSTEP
                            // is derived back from ISEDDT; for example, ISEDDT 4 with an interval
                            // of 10 gives SEDSTEP 40.
                            sedBed.SEDSTART = model.Timing.TBEGIN;
                            sedBed.SEDSTEP = sedBed.ISEDDT * (model.Timing.TREF / model.Timing.NTSPTC);
                        }
                        else
                        {
                            if (strTokens.Length > 0) sedORG.IBMECH = Utilities.ParseInt(strTokens[0], sedORG.IBMECH);
                            if (strTokens.Length > 1) sedBed.IMORPH = Utilities.ParseInt(strTokens[1], sedBed.IMORPH);
                            if (strTokens.Length > 2) sedORG.HBEDMAX = Utilities.ParseDblSafe(strTokens[2], sedORG.HBEDMAX);
                            if (strTokens.Length > 3) sedBed.BEDPORC = Utilities.ParseDblSafe(strTokens[3], sedBed.BEDPORC);
                            if (strTokens.Length > 4) sedORG.SEDMDMX = Utilities.ParseDblSafe(strTokens[4], sedORG.SEDMDMX);
                            if (strTokens.Length > 5) sedORG.SEDMDMN = Utilities.ParseDblSafe(strTokens[5], sedORG.SEDMDMN);
                            if (strTokens.Length > 6) sedORG.SEDVDRD = Utilities.ParseDblSafe(strTokens[6], sedORG.SEDVDRD);
                            if (strTokens.Length > 7) sedORG.SEDVDRM = Utilities.ParseDblSafe(strTokens[7], sedORG.SEDVDRM);
                            if (strTokens.Length > 8) sedORG.SEDVRDT = Utilities.ParseDblSafe(strTokens[8], sedORG.SEDVRDT);

                            // This layout carries no interval, so ISEDDT is fixed at 1 and SEDSTEP
                            // equals one TREF/NTSPTC interval.
                            sedBed.ISEDDT = 1;
                            sedBed.SEDSTART = model.Timing.TBEGIN;
                            sedBed.SEDSTEP = sedBed.ISEDDT * (model.Timing.TREF / model.Timing.NTSPTC);
                        }

                        // The clamp keeps ISEDDT at least 1. For example, a SEDSTEP of 5 against
                        // an interval of 10 truncates to 0 and becomes 1. Only ISEDDT changes
                        // here; SEDSTEP keeps its value.
                        if (sedBed.ISEDDT < 1) sedBed.ISEDDT = 1;

                    }
                    catch
                    {
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
            }

            if (errorCount == 0) AddToCheckin(CardNo);
        }

        /// <summary>
        /// Reads the Card C38 from EFDC InputFile
        /// </summary>
        public static void ReadCard_C38(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
        {
            string[] strTokens; string strComment = ""; int intRead;
            int errorCount = 0;

            string key_card_string = strLines[idx];
            if (model.NSXD > 0)
            {
                // The single data line holds IBMECHK followed by BMECH1 to BMECH6.
                intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);
                // When intRead is below 7, the whole line is rejected and logged with code 1, and
                // no field is parsed.
                if (intRead >= 7)
                {
                    try
                    {
                        SedOrigModule sedORG = model.SedORG;

                        if (strTokens.Length > 0) sedORG.IBMECHK = Utilities.ParseInt(strTokens[0], sedORG.IBMECHK);
                        if (strTokens.Length > 1) sedORG.BMECH1 = Utilities.ParseDblSafe(strTokens[1], sedORG.BMECH1);
                        if (strTokens.Length > 2) sedORG.BMECH2 = Utilities.ParseDblSafe(strTokens[2], sedORG.BMECH2);
                        if (strTokens.Length > 3) sedORG.BMECH3 = Utilities.ParseDblSafe(strTokens[3], sedORG.BMECH3);
                        if (strTokens.Length > 4) sedORG.BMECH4 = Utilities.ParseDblSafe(strTokens[4], sedORG.BMECH4);
                        if (strTokens.Length > 5) sedORG.BMECH5 = Utilities.ParseDblSafe(strTokens[5], sedORG.BMECH5);
                        if (strTokens.Length > 6) sedORG.BMECH6 = Utilities.ParseDblSafe(strTokens[6], sedORG.BMECH6);
                    }
                    catch
                    {
                        AddToErrorLog(CardNo, 1, 2, diag);
                    }
                }
                else { AddToErrorLog(CardNo, 1, 1, diag); }
            }

            if (errorCount == 0) AddToCheckin(CardNo);
        }

/// <summary>
/// Reads one line per cohesive class, NSED lines in all, and builds a fresh SedimentClass for each
/// to store at index i of SedimentModule.Classes. Because the object is new, every field not on the
/// line takes the constructor's default rather than any earlier value.
/// </summary>
public static void ReadCard_C39(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
{
    string[] strTokens; string strComment = ""; int intRead;
    int errorCount = 0;
    string key_card_string = strLines[idx];

    if (model.NSED > 0)
    {
        for (int i = 0; i < model.NSED; ++i)
        {
            intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);
            // A line yielding no values is skipped; idx still moves past it, and the class already
            // at that index is kept.
            if (intRead > 0 && strTokens != null)
            {
                // The constructor argument and the ID are both i + 1, so cohesive classes are
                // numbered from 1.
                SedimentClass sc = new SedimentClass(i + 1);
                sc.ID = i + 1;
                // The display name depends on IsSedZLJ; for example, the second class becomes
                // "(SED) Class 2" or "Cohesive Class 2".
                sc.Name = model.SedimentModule.IsSedZLJ ? string.Format("(SED) Class {0}", i + 1) : string.Format("Cohesive Class {0}", i + 1);
                try
                {
                    sc.IsNonCohesive = false;
                    if (strTokens.Length > 0) sc.SEDO = Utilities.ParseDblSafe(strTokens[0], sc.SEDO);
                    if (strTokens.Length > 1) sc.SEDBO = Utilities.ParseDblSafe(strTokens[1], sc.SEDBO);
                    if (strTokens.Length > 2) sc.SDEN = Utilities.ParseDblSafe(strTokens[2], sc.SDEN);
                    if (strTokens.Length > 3) sc.SSG = Utilities.ParseDblSafe(strTokens[3], sc.SSG);
                    if (strTokens.Length > 4) sc.WSEDO = Utilities.ParseDblSafe(strTokens[4], sc.WSEDO);
                    // Column 5 is skipped here and read below only in the layouts that define it.
                    if (strTokens.Length > 6) sc.SEXP = Utilities.ParseDblSafe(strTokens[6], sc.SEXP);
                    if (strTokens.Length > 7) sc.TAUD = Utilities.ParseDblSafe(strTokens[7], sc.TAUD);
                    int.TryParse(strTokens[8], out sc.ISEDSCOR);

                    // SEDSN (column 5) and ISPROBDEP (column 9) are read only for GVC input,
                    // GenEVRALIX 3, or a header naming ISPROBDEP; other input reads WSEDO from
                    // column 4 again, the same value set above.
                    if (model.IsEFDC_GVC || model.GenEVRALIX == 3 || key_card_string.Contains("ISPROBDEP"))
                    {
                        if (strTokens.Length > 5) sc.SEDSN = Utilities.ParseDblSafe(strTokens[5], sc.SEDSN);
                        if (strTokens.Length > 9) sc.ISPROBDEP = Utilities.ParseInt(strTokens[9], sc.ISPROBDEP);
                    }
                    else
                    {
                        if (strTokens.Length > 4) sc.WSEDO = Utilities.ParseDblSafe(strTokens[4], sc.WSEDO);
                    }
                }
                catch { errorCount++; AddToErrorLog(CardNo, i + 1, 2, diag); }

                // This runs outside the try, so when sediment is on, SEDSN becomes MorphD whatever
                // the line held, even after a parse error.
                if (model.IsSedimentOn)
                {
                    sc.SEDSN = model.SedimentModule.MorphD;
                }

                // The class is stored only if Classes already has a slot at i, so a list that is
                // too short drops it. A class whose parsing failed is still stored, partly filled.
                if (model.SedimentModule != null && i < model.SedimentModule.Classes.Count)
                {
                    model.SedimentModule.Classes[i] = sc;
                }
            }
        }
    }

    // Check-in needs every class line to parse without an exception; skipped empty lines do not
    // count as errors.
    if (errorCount == 0) AddToCheckin(CardNo);
}
 

/// <summary>
/// Updates the existing cohesive classes in place with erosion settings, one line per class, then
/// decides whether sediment-flume erosion data applies. The header keyword picks the layout: IWRSPB
/// adds IWRSPB in column 1 and an optional WCLimit in column 8, COSEDHID adds VDRRSPO and COSEDHID,
/// and the plain layout stops at TEXP.
/// </summary>
public static void ReadCard_C40(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
{
    string[] strTokens; string strComment = ""; int intRead;
    int errorCount = 0;
    string key_card_string = strLines[idx];

    if (model.NSED > 0)
    {
        SedimentModule sedimentModule = model.SedimentModule;
        for (int i = 0; i < model.NSED; ++i)
        {
            // The check comes before ++idx, so once Classes runs short the rest of this card's
            // data lines are not stepped over by idx.
            if (i >= sedimentModule.Classes.Count)
                break;
                
            intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);

            SedimentClass sc = sedimentModule.Classes[i];
            try
            {
                // simple but safe
                if (key_card_string.Contains("IWRSPB"))
                {
                    // Tokens are indexed directly, so a line shorter than its layout throws, and
                    // the catch counts that as an error for the class's row with code 2.
                    sc.IWRSP = Utilities.ParseInt(strTokens[0], sc.IWRSP);
                    sc.IWRSPB = Utilities.ParseInt(strTokens[1], sc.IWRSPB);
                    sc.WRSPO = Utilities.ParseDblSafe(strTokens[2], sc.WRSPO);
                    sc.TAUR = Utilities.ParseDblSafe(strTokens[3], sc.TAUR);
                    sc.TAUN = Utilities.ParseDblSafe(strTokens[4], sc.TAUN);
                    sc.TEXP = Utilities.ParseDblSafe(strTokens[5], sc.TEXP);
                    sc.VDRRSPO = Utilities.ParseDblSafe(strTokens[6], sc.VDRRSPO);
                    sc.COSEDHID = Utilities.ParseDblSafe(strTokens[7], sc.COSEDHID);
                    if (strTokens.Count() > 8)
                        sc.WCLimit = Utilities.ParseFltSafe(strTokens[8], sc.WCLimit);
                }
                else if (key_card_string.Contains("COSEDHID"))
                {
                    sc.IWRSP = Utilities.ParseInt(strTokens[0], sc.IWRSP);
                    sc.WRSPO = Utilities.ParseDblSafe(strTokens[1], sc.WRSPO);
                    sc.TAUR = Utilities.ParseDblSafe(strTokens[2], sc.TAUR);
                    sc.TAUN = Utilities.ParseDblSafe(strTokens[3], sc.TAUN);
                    sc.TEXP = Utilities.ParseDblSafe(strTokens[4], sc.TEXP);
                    sc.VDRRSPO = Utilities.ParseDblSafe(strTokens[5], sc.VDRRSPO);
                    sc.COSEDHID = Utilities.ParseDblSafe(strTokens[6], sc.COSEDHID);
                }
                else
                {
                    sc.IWRSP = Utilities.ParseInt(strTokens[0], sc.IWRSP);
                    sc.WRSPO = Utilities.ParseDblSafe(strTokens[1], sc.WRSPO);
                    sc.TAUR = Utilities.ParseDblSafe(strTokens[2], sc.TAUR);
                    sc.TAUN = Utilities.ParseDblSafe(strTokens[3], sc.TAUN);
                    sc.TEXP = Utilities.ParseDblSafe(strTokens[4], sc.TEXP);
                }

                // Cohesive diameters are not read from the file but set to 10^(i+1)/NSED; with
                // NSED 2, the first class gets 5 and the second gets 50. Because this sits inside
                // the try, a parse error leaves SEDDIA unchanged.
                sc.SEDDIA = (float)Math.Pow(10, (i + 1)) / model.NSED;
            }
            catch { errorCount++; AddToErrorLog(CardNo, i + 1, 2, diag); }
        }

        // A flume mode is chosen only when none is set yet and cohesive transport is on; for
        // GenEVRALIX 3 it is also chosen only when bSEDFLUME is false.
        if (model.SedimentBed.NSEDFLUME == 0 && model.IsCohesiveOn)
        {
            if (model.GenEVRALIX != 3 || !model.SedimentBed.bSEDFLUME)
            {
                // EFDC modules reads sediment flume erosion rate values
                if (!model.IsEFDC_GVC && model.NSED > 0)
                {
                    // The mode depends on erate.sdf existing in WorkPath and on the first class's
                    // IWRSP: 98 or 99 gives 1, 100 gives 2, and any other value leaves 0.
                    string ffile = Path.Combine(model.WorkPath, "erate.sdf");
                    if (File.Exists(ffile))
                    {
                        if (sedimentModule.Classes[0].IWRSP == 98 || sedimentModule.Classes[0].IWRSP == 99)
                            model.SedimentBed.NSEDFLUME = 1;
                        else if (sedimentModule.Classes[0].IWRSP == 100)
                            model.SedimentBed.NSEDFLUME = 2;
                        // NSEDFLUME_Org copies the chosen mode whenever the file exists, even when
                        // the mode stays 0.
                        model.SedimentBed.NSEDFLUME_Org = model.SedimentBed.NSEDFLUME;
                    }
                }
            }
        }
    }

    if (errorCount == 0) AddToCheckin(CardNo);
}

 
/// <summary>
/// Reads one line per non-cohesive class, NSND lines in all, creating each class and storing it
/// after the cohesive ones at index NSED + i. The constructor gets NSED + i + 1 while ID restarts
/// at i + 1; with NSED 2, the first sand class is built with 3 but carries ID 1.
/// </summary>
public static void ReadCard_C41(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
{
    string[] strTokens; string strComment = ""; int intRead;
    int errorCount = 0;

    string key_card_string = strLines[idx];
    if (model.NSND > 0)
    {
        for (int i = 0; i < model.NSND; ++i)
        {
            intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);
            // When intRead is below 10, the line is logged with code 1 and the existing class
            // stays in place; column 10, WCLimit, is optional.
            if (intRead >= 10)
            {
                try
                {
                    SedimentClass sc = new SedimentClass(model.NSED + i + 1);
                    sc.ID = i + 1;
                    sc.Name = model.SedimentModule.IsSedZLJ ? string.Format("(SND) Class {0}", i + 1) : string.Format("Non-Cohesive Class {0}", i + 1);
                    sc.IsNonCohesive = true;
                    sc.SEDO = Utilities.ParseDblSafe(strTokens[0], sc.SEDO);
                    sc.SEDBO = Utilities.ParseDblSafe(strTokens[1], sc.SEDBO);
                    sc.SDEN = Utilities.ParseDblSafe(strTokens[2], sc.SDEN);
                    sc.SSG = Utilities.ParseDblSafe(strTokens[3], sc.SSG);
                    sc.SEDDIA = Utilities.ParseDblSafe(strTokens[4], sc.SEDDIA);
                    sc.WSEDO = Utilities.ParseDblSafe(strTokens[5], sc.WSEDO);
                    sc.SEDSN = Utilities.ParseDblSafe(strTokens[6], sc.SEDSN);
                    sc.SEXP = Utilities.ParseDblSafe(strTokens[7], sc.SEXP);
                    sc.TAUD = Utilities.ParseDblSafe(strTokens[8], sc.TAUD);
                    int.TryParse(strTokens[9], out sc.ISEDSCOR);
                    if (strTokens.Count() > 10)
                        sc.WCLimit = Utilities.ParseFltSafe(strTokens[10], sc.WCLimit);

                    // The diameter is scaled by 1e6 after parsing, so 0.0002 becomes 200; cohesive
                    // classes get their diameter from C40 instead.
                    sc.SEDDIA = sc.SEDDIA * 1e6;

                    // The class is stored only when a slot exists. Unlike C39, an exception before
                    // this point stores nothing.
                    if (model.NSED + i < model.SedimentModule.Classes.Count)
                    {
                        model.SedimentModule.Classes[model.NSED + i] = sc;
                    }
                }
                catch { errorCount++; AddToErrorLog(CardNo, i + 1, 2, diag); }
            }
            else
            { errorCount++; AddToErrorLog(CardNo, i + 1, 1, diag); continue; }
        }
    }

    // This runs even when NSND is 0. With sediment on, at least one sediment class, and ISEDINT
    // below 2, a KB under 1 is raised to 1.
    if (model.IsSedimentOn && model.KB < 1)
    {
        if ((model.NSED > 0 || model.NSND > 0)&&  model.SedORG.ISEDINT < 2)
        {
            model.KB = 1;
        }
    }

    if (errorCount == 0) AddToCheckin(CardNo);
}

 
/// <summary>
/// Updates the non-cohesive classes stored by C41 at indices NSED + i with transport options,
/// reading one line of eleven values per class.
/// </summary>
public static void ReadCard_C42(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
{
    #region Variable Declaration
    string[] strTokens; string strComment = "";

    int errorCount = 0;

    int intRead;
    #endregion

    #region Read Card
    string key_card_string = strLines[idx];
    if (model.NSND > 0)
    {
        for (int i = 0; i < model.NSND; ++i)
        {
            // The loop stops once no class exists at NSED + i, before idx moves, as in C40.
            if (model.NSED + i >= model.SedimentModule.Classes.Count)
                break;

            intRead = InputUtilities.ParseDataLine(strLines[++idx], out strTokens, out strComment, true);
            // When intRead is below 11, the line is logged with code 1 and the class keeps its
            // earlier settings; otherwise all eleven columns are indexed directly.
            if (intRead >= 11)
            {
                SedimentClass sc = model.SedimentModule.Classes[model.NSED + i];
                try
                {
                    // simple but safe
                    sc.ISNDEQ = Utilities.ParseInt(strTokens[0], sc.ISNDEQ);
                    sc.ISBDLD = Utilities.ParseInt(strTokens[1], sc.ISBDLD);
                    sc.TAUR = Utilities.ParseDblSafe(strTokens[2], sc.TAUR);
                    sc.TAUN = Utilities.ParseDblSafe(strTokens[3], sc.TAUN);
                    sc.TCSHIELDS = Utilities.ParseDblSafe(strTokens[4], sc.TCSHIELDS);
                    sc.ISLTAUC = Utilities.ParseInt(strTokens[5], sc.ISLTAUC);
                    sc.IBLTAUC = Utilities.ParseInt(strTokens[6], sc.IBLTAUC);
                    sc.IROUSE = Utilities.ParseInt(strTokens[7], sc.IROUSE);
                    sc.ISNDM1 = Utilities.ParseInt(strTokens[8], sc.ISNDM1);
                    sc.ISNDM2 = Utilities.ParseInt(strTokens[9], sc.ISNDM2);
                    sc.RSNDM = Utilities.ParseDblSafe(strTokens[10], sc.RSNDM);

                    // Without IROUSE in the header, the values read from columns 7 and 10 are
                    // replaced: IROUSE becomes 0 and RSNDM becomes 2.
                    if (!(key_card_string.Contains("IROUSE")))
                    {
                        sc.IROUSE = 0;
                        sc.RSNDM = 2;
                    }
                }
                catch { errorCount++; AddToErrorLog(CardNo, i + 1, 2, diag); }
            }
            else
            { errorCount++; AddToErrorLog(CardNo, i + 1, 1, diag); continue; }
        }
    }
    #endregion

    // Check-in needs every sand line to reach the value count and parse without an exception.
    if (errorCount == 0) AddToCheckin(CardNo);
}
        #endregion
    }
}
