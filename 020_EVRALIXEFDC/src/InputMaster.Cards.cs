/*
 * Reads cards C80 to C91A from a list of input text lines into the shared Model, mostly into its
 * Dummy, Linkage, NetCDFBase, Timing and Restart sections. Each reader is entered with idx on the
 * card's header line, moves idx forward over the data lines it uses, and leaves idx on the last
 * line it touched, so the caller can go on from there. A too-short line is logged through
 * AddToErrorLog with code 1, and an exception while parsing is logged with code 2; the card is
 * passed to AddToCheckin only when no error was counted. Some cards size their arrays from counts
 * read by earlier cards, so the order matters: C82 sets MLLSHA for C83, C84 sets NTSSTSP for C85
 * and C86 and MLTMSR for C87, and C85 fills MTSSTSP for C86.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Text.RegularExpressions;
using System.Windows.Forms;

using EVRALIX.Common;

namespace EVRALIX.EFDC
{
  public partial class InputMaster : IDisposable
  {

    /// <summary>
    /// Reads one data line of twelve fields into the Dummy section: ten integers, then two doubles
    /// into SELVMAX and BELVMIN.
    /// </summary>
    public static void ReadCard_C80(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];
      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);


      // More than 11 fields means indexes 0 to 11 all exist; a shorter line is logged with code 1
      // and nothing is assigned.
      if (count > 11)
      {
        try
        {
          model.Dummy.IS3DO = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Dummy.IS3DO);
          model.Dummy.ISR3DO = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Dummy.IS3DO);
          model.Dummy.NP3DO = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Dummy.IS3DO);
          model.Dummy.KPC = EVRALIX.Common.Utilities.ParseInt(str_Temp[3], model.Dummy.IS3DO);
          model.Dummy.NWGG = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.Dummy.IS3DO);
          model.Dummy.I3DMI = EVRALIX.Common.Utilities.ParseInt(str_Temp[5], model.Dummy.IS3DO);
          model.Dummy.I3DMA = EVRALIX.Common.Utilities.ParseInt(str_Temp[6], model.Dummy.IS3DO);
          model.Dummy.J3DMI = EVRALIX.Common.Utilities.ParseInt(str_Temp[7], model.Dummy.IS3DO);
          model.Dummy.J3DMA = EVRALIX.Common.Utilities.ParseInt(str_Temp[8], model.Dummy.IS3DO);
          model.Dummy.I3DRW = EVRALIX.Common.Utilities.ParseInt(str_Temp[9], model.Dummy.IS3DO);
          model.Dummy.SELVMAX = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[10], model.Dummy.IS3DO);
          model.Dummy.BELVMIN = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[11], model.Dummy.IS3DO);
        }
        catch
        {
          errCnt++;
          AddToErrorLog(CardNo, 1, 2, diag);
        }
        // When the two limits are equal to within 0.0001, BELVMIN is lowered by one so the range
        // is not empty, e.g. 10 and 10 become 10 and 9. This check sits outside the try block, so
        // it also runs after a parse error.
        if (Math.Abs(model.Dummy.SELVMAX - model.Dummy.BELVMIN) <= .0001) model.Dummy.BELVMIN -= 1d;
      }
      else
      {
        errCnt++;
        AddToErrorLog(CardNo, 1, 1, diag);
      }

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    public static void ReadCard_C81(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";
      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
      // When this first line has too few fields, errCnt is raised and idx stays on that line,
      // without any entry in the error log.
      if (count > 3)
      {
        try
        {
          int idc = 1;
          // Values start at field 1. When field 1 holds a single quote anywhere after its first
          // character, they start at field 2 instead.
          if (str_Temp[1].IndexOf("'") > 0) idc++;

          model.Dummy.IS3DUUU = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DUUU);
          model.Dummy.JS3DUUU = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DUUU);
          model.Dummy.UUU3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.UUU3DMA);
          model.Dummy.UUU3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.UUU3DMI);
          // Every later line moves idx forward, whether or not its fields are used, so a skipped
          // line still counts toward the nine.
          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DVVV = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DVVV);
            model.Dummy.JS3DVVV = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DVVV);
            model.Dummy.VVV3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.VVV3DMA);
            model.Dummy.VVV3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.VVV3DMI);
          }

          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DWWW = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DWWW);
            model.Dummy.JS3DWWW = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DVVV);
            model.Dummy.WWW3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.WWW3DMA);
            model.Dummy.WWW3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.WWW3DMI);
          }

          // The salinity line is read only when the W line had more than three fields, and its own
          // count is not tested. If it is too short, indexing past the end throws and lands in the
          // catch. When the W line was short, the salinity line is not read at all, so idx ends
          // one line earlier than usual.
          if (count > 3)
          {
            count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DSAL = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DSAL);
            model.Dummy.JS3DSAL = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DSAL);
            model.Dummy.SAL3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SAL3DMA);
            model.Dummy.SAL3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SAL3DMI);
          }
          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DTEM = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DTEM);
            model.Dummy.JS3DTEM = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DTEM);
            model.Dummy.TEM3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.TEM3DMA);
            model.Dummy.TEM3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.TEM3DMI);
          }

          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DDYE = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DDYE);
            model.Dummy.JS3DDYE = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DDYE);
            model.Dummy.DYE3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.DYE3DMA);
            model.Dummy.DYE3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.DYE3DMI);
          }

          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DSED = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DSED);
            model.Dummy.JS3DSED = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DSED);
            model.Dummy.SED3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SED3DMA);
            model.Dummy.SED3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SED3DMI);
          }
          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, false);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DSND = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DSED);
            model.Dummy.JS3DSND = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DSED);
            model.Dummy.SND3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SND3DMA);
            model.Dummy.SND3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.SND3DMI);
          }
          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
          if (count > 3)
          {
            idc = 1;
            if (str_Temp[1].IndexOf("'") > 0) idc++;

            model.Dummy.IS3DTOX = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.IS3DTOX);
            model.Dummy.JS3DTOX = EVRALIX.Common.Utilities.ParseInt(str_Temp[idc++], model.Dummy.JS3DTOX);
            model.Dummy.TOX3DMA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.TOX3DMA);
            model.Dummy.TOX3DMI = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[idc++], model.Dummy.TOX3DMI);
          }
        }
        catch
        {
          errCnt++;
        }
      }
      else
      {
        errCnt++;
      }

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Reads five integers from one data line: ISLSHA, MLLSHA, NTCLSHA, ISLSTR and ISHTA. MLLSHA is
    /// later the number of rows that C83 reads.
    /// </summary>
    public static void ReadCard_C82(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count > 4)
      {
        try
        {
          model.Dummy.ISLSHA = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Dummy.ISLSHA);
          model.Dummy.MLLSHA = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Dummy.MLLSHA);
          model.Dummy.NTCLSHA = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Dummy.NTCLSHA);
          model.Dummy.ISLSTR = EVRALIX.Common.Utilities.ParseInt(str_Temp[3], model.Dummy.ISLSTR);
          model.Dummy.ISHTA = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.Dummy.ISHTA);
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Reads MLLSHA rows of six integer fields each, plus the retValue returned with each row. On
    /// entry the first row must have at least six fields.
    /// </summary>
    public static void ReadCard_C83(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count >= 6)
      {
        try
        {
          if (str_Temp != null)
          {
            // The arrays are recreated at length MLLSHA, which C82 sets, so any earlier contents
            // are dropped. With MLLSHA of zero they are empty and no rows are read.
            model.Dummy.ILLSHA = new int[model.Dummy.MLLSHA];
            model.Dummy.JLLSHA = new int[model.Dummy.MLLSHA];
            model.Dummy.LSHAP = new int[model.Dummy.MLLSHA];
            model.Dummy.LSHAB = new int[model.Dummy.MLLSHA];
            model.Dummy.LSHAUE = new int[model.Dummy.MLLSHA];
            model.Dummy.LSHAU = new int[model.Dummy.MLLSHA];
            model.Dummy.CLSL = new string[model.Dummy.MLLSHA];

            for (int i = 0; i < model.Dummy.MLLSHA; i++)
            {
              // Once a row has fewer than six fields, the remaining iterations do nothing. idx
              // stops moving, and those array slots stay zero or null.
              if (count >= 6)
              {
                model.Dummy.ILLSHA[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Dummy.ILLSHA[i]);
                model.Dummy.JLLSHA[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Dummy.JLLSHA[i]);
                model.Dummy.LSHAP[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Dummy.LSHAP[i]);
                model.Dummy.LSHAB[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[3], model.Dummy.LSHAB[i]);
                model.Dummy.LSHAUE[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.Dummy.LSHAUE[i]);
                model.Dummy.LSHAU[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[5], model.Dummy.LSHAU[i]);
                model.Dummy.CLSL[i] = retValue;

                // The next line is read after each row is stored, so idx ends one line past the
                // last row. For example, with the header at 10 and MLLSHA = 2, rows 11 and 12 are
                // read and idx ends at 13. If that line does not exist, the indexer throws and the
                // error is logged with code 2.
                count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
              }
            }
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Reads seven values into Linkage from one data line. The field count is not checked: a short
    /// line throws inside the try and is logged with code 2.
    /// </summary>
    public static void ReadCard_C84(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";
      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      {
        try
        {
          model.Linkage.ISTMSR = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Linkage.ISTMSR);
          model.Linkage.MLTMSR = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Linkage.MLTMSR);
          model.Linkage.NBTMSR = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Linkage.NBTMSR);
          model.Linkage.NSTMSR = EVRALIX.Common.Utilities.ParseFltSafe(str_Temp[3], model.Linkage.NSTMSR);
          model.Linkage.NWTMSR = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.Linkage.NWTMSR);
          model.Linkage.NTSSTSP = EVRALIX.Common.Utilities.ParseInt(str_Temp[5], model.Linkage.NTSSTSP);
          model.Linkage.TCTMSR = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[6], model.Linkage.TCTMSR);
          // An NTSSTSP larger than the grid's cell count is reset to zero. C85 and C86 then build
          // empty arrays and read no values.
          if (model.Linkage.NTSSTSP > model.Grid.Cells.Count)
            model.Linkage.NTSSTSP = 0;
        }
        catch (Exception)
        {
          errCnt++;
          AddToErrorLog(CardNo, 1, 2, diag);
        }
      }

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Fills MTSSTSP, an integer array with one entry per NTSSTSP from C84, using field 1 of the
    /// single data line.
    /// </summary>
    public static void ReadCard_C85(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count > 1)
      {
        try
        {
          // The array is rebuilt on each call. When NTSSTSP is zero the loop does not run, and the
          // card is still checked in if the line had at least two fields.
          model.Linkage.MTSSTSP = new int[model.Linkage.NTSSTSP];
          for (int i = 0; i < model.Linkage.NTSSTSP; i++)
          {
            model.Linkage.MTSSTSP[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Linkage.MTSSTSP[i]);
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Builds the jagged arrays TSSTRT and TSSTOP and fills them from fields 2 and 3 of one data
    /// line. The line needs at least four fields.
    /// </summary>
    public static void ReadCard_C86(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count >= 4)
      {
        try
        {
          // The outer length comes from NTSSTSP (C84) and each inner length from MTSSTSP (C85).
          // For example, NTSSTSP = 2 with MTSSTSP = {3, 1} gives rows of length 3 and 1. If
          // MTSSTSP is shorter than NTSSTSP, the indexer throws and the error is logged with code
          // 2.
          model.Linkage.TSSTRT = new double[model.Linkage.NTSSTSP][];
          model.Linkage.TSSTOP = new double[model.Linkage.NTSSTSP][];
          for (int i = 0; i < model.Linkage.NTSSTSP; i++)
          {
            model.Linkage.TSSTRT[i] = new double[model.Linkage.MTSSTSP[i]];
            model.Linkage.TSSTOP[i] = new double[model.Linkage.MTSSTSP[i]];
            for (int j = 0; j < model.Linkage.MTSSTSP[i]; j++)
            {
              model.Linkage.TSSTRT[i][j] = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[2], model.Linkage.TSSTRT[i][j]);
              model.Linkage.TSSTOP[i][j] = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[3], model.Linkage.TSSTOP[i][j]);
            }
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    public static void ReadCard_C87(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {

      string[] str_Temp;
      string retValue = "";
      int errCnt = 0;
      int count = 0;
      string strLine = strLines[idx];

      try
      {
        // All twelve arrays are sized by MLTMSR, which C84 sets. They are allocated before any
        // line is read, so a zero count gives empty arrays and a check-in without any data lines
        // consumed.
        model.Linkage.ILTS = new int[model.Linkage.MLTMSR];
        model.Linkage.JLTS = new int[model.Linkage.MLTMSR];
        model.Linkage.NTSSSS = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSP = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSC = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSA = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSUE = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSUT = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSU = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSQE = new int[model.Linkage.MLTMSR];
        model.Linkage.MTSQ = new int[model.Linkage.MLTMSR];
        model.Linkage.CLTS = new string[model.Linkage.MLTMSR];
        for (int i = 0; i < model.Linkage.MLTMSR; i++)
        {
          count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
          // A row with fewer than eleven fields is logged with code 1, and the loop goes on to the
          // next row. That row's slots stay zero, and the card is not checked in.
          if (count >= 11)
          {
            model.Linkage.ILTS[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Linkage.ILTS[i]);
            model.Linkage.JLTS[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.Linkage.JLTS[i]);
            model.Linkage.NTSSSS[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Linkage.NTSSSS[i]);
            model.Linkage.MTSP[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[3], model.Linkage.MTSP[i]);
            model.Linkage.MTSC[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.Linkage.MTSC[i]);
            model.Linkage.MTSA[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[5], model.Linkage.MTSA[i]);
            model.Linkage.MTSUE[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[6], model.Linkage.MTSUE[i]);
            model.Linkage.MTSUT[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[7], model.Linkage.MTSUT[i]);
            model.Linkage.MTSU[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[8], model.Linkage.MTSU[i]);
            model.Linkage.MTSQE[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[9], model.Linkage.MTSQE[i]);
            model.Linkage.MTSQ[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[10], model.Linkage.MTSQ[i]);
            // Takes the text after the first single quote that is followed by a non-quote
            // character, up to the next quote. For example, 1 2 3 'GAUGE A' gives GAUGE A. Without
            // such a match, CLTS[i] stays null.
            Match zz = Regex.Match(strLines[idx], @"((?<=')[^'].*?(?='))");
            if (zz.Success)

              model.Linkage.CLTS[i] = zz.Value;
          }
          else
          { errCnt++; AddToErrorLog(CardNo, 1, 1, diag); }

        }
      }
      catch
      {
        errCnt++;
        AddToErrorLog(CardNo, 1, 2, diag);
      }

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Reads one data line whose meaning depends on IsEFDC_GVC. Any non-empty line passes the count
    /// check.
    /// </summary>
    public static void ReadCard_C88(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";
      int errCnt = 0;

      string strLine = strLines[idx];

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count > 0)
      {
        try
        {
          // With IsEFDC_GVC set, five values go into model-level fields, so a line with fewer than
          // five fields throws and is logged with code 2. Otherwise only field 0 is used, for
          // Linkage.HFREOUT.
          if (model.IsEFDC_GVC)
          {
            model.ISVSFP = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.ISVSFP);

            model.MDVSFP = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.MDVSFP);

            model.MLVSFP = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.MLVSFP);
            model.TMVSFP = EVRALIX.Common.Utilities.ParseFltSafe(str_Temp[3], model.TMVSFP);
            model.TAVSFP = EVRALIX.Common.Utilities.ParseFltSafe(str_Temp[4], model.TAVSFP);
          }
          else
          {
            model.Linkage.HFREOUT = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.Linkage.HFREOUT);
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Rebuilds DMVSFP at length MMDVSFP and fills every entry from field 1 of one data line, which
    /// needs at least two fields. A zero length leaves the array empty.
    /// </summary>
    public static void ReadCard_C89(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];


      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      if (count > 1)
      {
        try
        {
          model.Dummy.DMVSFP = new double[model.Dummy.MMDVSFP];
          for (int i = 0; i < model.Dummy.MMDVSFP; i++)
          {
            model.Dummy.DMVSFP[i] = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[1], model.Dummy.DMVSFP[i]);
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

    /// <summary>
    /// Reads one data line into the TIMVSFP, IVSFP and JVSFP arrays, each of length MMLVSFP. It
    /// then resets the NetCDF, rotation, restart and base-time settings to fixed defaults.
    /// </summary>
    public static void ReadCard_C90(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];
      // With no line after the header, the method returns at once. In that case the card is not
      // checked in and none of the defaults below are applied.
      if (idx + 1 >= strLines.Count)
        return; // must be last card in the file
      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      // More than three fields are needed, because the loop uses fields 1 to 3.
      if (count > 3)
      {
        try
        {
          model.Dummy.TIMVSFP = new double[model.Dummy.MMLVSFP];
          model.Dummy.IVSFP = new int[model.Dummy.MMLVSFP];
          model.Dummy.JVSFP = new int[model.Dummy.MMLVSFP];
          for (int i = 0; i < model.Dummy.MMLVSFP; i++)
          {
            model.Dummy.TIMVSFP[i] = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[1], model.Dummy.TIMVSFP[i]);
            model.Dummy.IVSFP[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[2], model.Dummy.IVSFP[i]);
            model.Dummy.JVSFP[i] = EVRALIX.Common.Utilities.ParseInt(str_Temp[3], model.Dummy.JVSFP[i]);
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }

      // These defaults are applied whatever the parse result. C91 and C91A assign several of the
      // same fields, so when one of them is read after this card, its values replace these. TBegin
      // and TEnd are rounded to five decimal places, e.g. 0.1234567 becomes 0.12346.
      model.NetCDFBase.Type = 1;
      model.NetCDFBase.TBegin = Math.Round(model.Timing.TBEGIN, 5);
      model.NetCDFBase.TEnd = Math.Round(model.Timing.TEND, 5);
      model.NetCDFBase.INCOUT = 0;
      model.NetCDFBase.DEFLEV = 0;
      model.ROTA = 0d;
      model.NetCDFBase.BLK = -999d;
      model.Restart.HREST = 24d;
      model.Timing.BASETIME = "00:00:00";

    }

    /// <summary>
    /// Reads eight required fields and an optional ninth from one data line. They cover NetCDF
    /// output settings, rotation, the UTM zone, the restart interval, and the base date and time.
    /// </summary>
    public static void ReadCard_C91(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";

      int errCnt = 0;

      string strLine = strLines[idx];

      // NetCDFBase defaults are set from time control variables.
      model.NetCDFBase.TBegin = model.Timing.TBEGIN;
      // These are assigned before the count check, so they take effect even when the line is
      // rejected.
      model.NetCDFBase.TEnd = model.Timing.TEND;

      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);
      // Fields 0 to 7 are required. A ninth field, when present, sets PROJ, and any further fields
      // are ignored.
      if (count >= 8)
      {
        try
        {
          model.NetCDFBase.INCOUT = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.NetCDFBase.INCOUT);
          model.NetCDFBase.DEFLEV = EVRALIX.Common.Utilities.ParseInt(str_Temp[1], model.NetCDFBase.DEFLEV);
          model.ROTA = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[2], model.ROTA);
          model.NetCDFBase.BLK = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[3], model.NetCDFBase.BLK);
          model.UTMZ = EVRALIX.Common.Utilities.ParseInt(str_Temp[4], model.UTMZ);
          model.Restart.HREST = EVRALIX.Common.Utilities.ParseDblSafe(str_Temp[5], model.Restart.HREST);
          // BASEDATE and BASETIME keep the text of fields 6 and 7 as read, with no date or time
          // parsing.
          model.Timing.BASEDATE = str_Temp[6].ToString();
          model.Timing.BASETIME = String.Format("{0:T}", str_Temp[7].ToString());
          if (count > 8)
            model.NetCDFBase.PROJ = str_Temp[8];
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

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }

    }

    /// <summary>
    /// Sets the NetCDF output type, time window and output frequency. Depending on keywords found
    /// across all input lines, it takes them either from one data line or from fixed defaults. idx
    /// always moves forward one line, even when that line's fields are not used.
    /// </summary>
    public static void ReadCard_C91A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag)
    {
      string[] str_Temp;
      string retValue = "";
      int errCnt = 0;
      string strLine = strLines[idx];
      int count = InputUtilities.ParseDataLine(strLines[++idx], out str_Temp, out retValue, true);

      // The whole list of lines is searched, not just this card, so the branch taken depends on
      // the file as a whole.
      if (!CommonLib.containString(strLines, ["NCDFOUT", "DEFLEV"]))
      {
        try
        {
          // The data line is used only when the TYPE and BEGIN search finds nothing and the line
          // has more than three fields. Fields 0 to 3 give Type, TBegin, TEnd and NCFREQ.
          if (!CommonLib.containString(strLines, ["TYPE", "BEGIN"]) && count > 3)
          {
            model.NetCDFBase.Type = EVRALIX.Common.Utilities.ParseInt(str_Temp[0], model.NetCDFBase.Type);
            model.NetCDFBase.TBegin = EVRALIX.Common.Utilities.ParseDbl(str_Temp[1], model.NetCDFBase.TBegin);
            model.NetCDFBase.TEnd = EVRALIX.Common.Utilities.ParseDbl(str_Temp[2], model.NetCDFBase.TEnd);
            model.NetCDFBase.NCFREQ = EVRALIX.Common.Utilities.ParseDbl(str_Temp[3], model.NetCDFBase.NCFREQ);
          }
          else
          {
            // In the fallback, the window is copied from Timing without rounding and NCFREQ is set
            // to 60. For example, with TBEGIN 0 and TEND 365, output covers 0 to 365 every 60.
            model.NetCDFBase.Type = 1;
            model.NetCDFBase.TBegin = model.Timing.TBEGIN;
            model.NetCDFBase.TEnd = model.Timing.TEND;
            model.NetCDFBase.NCFREQ = 60.0;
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
        // When NCDFOUT and DEFLEV are found, no fields are parsed. Every value here is a fixed
        // default, except TBegin and TEnd, which are copied from Timing. The card is checked in,
        // because errCnt stays zero.
        model.NetCDFBase.INCOUT = 0;
        model.NetCDFBase.DEFLEV = 2;
        model.ROTA = 1;  // default for older text files
        model.NetCDFBase.BLK = -999;
        model.Restart.HREST = 24;
        model.NetCDFBase.Type = 1;
        model.NetCDFBase.TBegin = model.Timing.TBEGIN;
        model.NetCDFBase.TEnd = model.Timing.TEND;
        model.NetCDFBase.NCFREQ = 60.0;
      }

      if (errCnt == 0)
      {
        AddToCheckin(CardNo);
      }
    }

  }
}
