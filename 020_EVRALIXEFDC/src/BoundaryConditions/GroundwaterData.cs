/*
 * Reads and writes groundwater time series in the gwser.inp layout, where each series has a config
 * line followed by rows of flow and constituent columns. GroundwaterData.ReadFromFile keeps the
 * leading comment lines in the static header and skips the series-count line. For each series,
 * GroundwaterDataSeries.ReadSeriesConfig parses the settings before the base class reads the rows.
 * WriteToFile writes the header text, a format line outside EEMS85, the series count and then each
 * series. Column labels come from the constructor or from ResizeArrays, using the model's dye,
 * toxic, sediment and sand counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static System.String;

using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.EFDC.Constants.Enums.DataSeriesType;

/* Associated files: GWSER.INP
 */

namespace EVRALIX.EFDC.BoundaryConditions
{
  public class GroundwaterData : EFDC_Data
  {
    /// <summary>
    /// Lines read before the first series, shared by all callers. FileHeader writes them back for
    /// EEMS85 output when the first line is longer than HeaderLengthCheck.
    /// </summary>
    public static List<string> header = new List<string>(); 

    /// <summary>
    /// Sets the m_filename shared with the other data classes, so messages name gwser.inp only
    /// after this runs.
    /// </summary>
    public static void GetFileName() { m_filename = "gwser.inp"; }

    public static string FileHeader(Model model, InputFormat fileFormat = InputFormat.EEMS10)
    {
      StringWriter s = new StringWriter();
      // For EEMS85, a header stored by an earlier read is written back unchanged. Otherwise model
      // must be non-null, because IsEFDC_GVC selects the shorter text that has no ITYPE line. The
      // non-EEMS85 text is the same as the EEMS85 non-GVC text.
      if (fileFormat == InputFormat.EEMS85)
      {
        if (header.Count > 0)
        {
          if (header[0].Length > HeaderLengthCheck) { return CommonLib.printOriginalHeader(header); }
        }
        if (model.IsEFDC_GVC)
        {
          s.WriteLine("C ** GWSER.INP FILE, IN FREE FORMAT ACROSS LINE, REPEATS NGWSER TIMES");
          s.WriteLine("C **    NGWSER: NUMBER OF GROUNDWATER INTERACTION TIME SERIES");
          s.WriteLine("C **    MGWSER: NUMBER OF DATA POINTS IN THE SERIES");
          s.WriteLine("C **    TCGWSER & TAGWSER: TIME MULTIPLIER AND OFFSET, RESPECTIVELY");
          s.WriteLine("C **    RMULADJ & ADDADJ:  FLOW MULTIPLIER AND OFFSET, RESPECTIVELY");
          s.WriteLine("C **");
          s.WriteLine("C ** MGWSER(NS)   TCGWSER(NS)  TAGWSER(NS)  RMULADJ(NS)  ADDADJ(NS)  ITYPE ");
          s.WriteLine("C **  FOLLOWED BY MGSWER POINTS WITH FLOW,SAL,TEM,DYE,SFL,ETC.");
        }
        else
        {
          s.WriteLine("C ** GWSER.INP FILE, IN FREE FORMAT ACROSS LINE, REPEATS NGWSER TIMES");
          s.WriteLine("C **");
          s.WriteLine("C **");
          s.WriteLine("C **    NGWSER: NUMBER OF GROUNDWATER INTERACTION TIME SERIES");
          s.WriteLine("C **    MGWSER: NUMBER OF DATA POINTS IN THE SERIES");
          s.WriteLine("C **    TCGWSER & TAGWSER: TIME MULTIPLIER AND OFFSET, RESPECTIVELY");
          s.WriteLine("C **    RMULADJ & ADDADJ:  FLOW MULTIPLIER AND OFFSET, RESPECTIVELY");
          s.WriteLine("C **    ITYPE:  0 - FLOWS ARE IN M^3/S, 1 - FLOWS ARE IN M/S AND USE DX*DY TO CONVERT TO M^3/S");
          s.WriteLine("C **");
          s.WriteLine("C **");
          s.WriteLine("C ** MGWSER(NS)   TCGWSER(NS)  TAGWSER(NS)  RMULADJ(NS)  ADDADJ(NS)  ITYPE ");
          s.WriteLine("C **");
          s.WriteLine("C **  FOLLOWED BY MGSWER POINTS WITH TIME,FLOW,SAL,TEM,DYE,SFL,ETC.");
          s.WriteLine("C **");               
        }
      }
      else
      {
        s.WriteLine("C ** GWSER.INP FILE, IN FREE FORMAT ACROSS LINE, REPEATS NGWSER TIMES");
        s.WriteLine("C **");
        s.WriteLine("C **");
        s.WriteLine("C **    NGWSER: NUMBER OF GROUNDWATER INTERACTION TIME SERIES");
        s.WriteLine("C **    MGWSER: NUMBER OF DATA POINTS IN THE SERIES");
        s.WriteLine("C **    TCGWSER & TAGWSER: TIME MULTIPLIER AND OFFSET, RESPECTIVELY");
        s.WriteLine("C **    RMULADJ & ADDADJ:  FLOW MULTIPLIER AND OFFSET, RESPECTIVELY");
        s.WriteLine("C **    ITYPE:  0 - FLOWS ARE IN M^3/S, 1 - FLOWS ARE IN M/S AND USE DX*DY TO CONVERT TO M^3/S");
        s.WriteLine("C **");
        s.WriteLine("C **");
        s.WriteLine("C ** MGWSER(NS)   TCGWSER(NS)  TAGWSER(NS)  RMULADJ(NS)  ADDADJ(NS)  ITYPE ");
        s.WriteLine("C **");
        s.WriteLine("C **  FOLLOWED BY MGSWER POINTS WITH TIME,FLOW,SAL,TEM,DYE,SFL,ETC.");
        s.WriteLine("C **");
      }
      return s.ToString();
    } // FileHeader

    /// <summary> Reads Groundwater Data Series information </summary>
    /// <param name="model">          Model instance </param>
    /// <param name="Data">           List of DataSeries instances </param>
    /// <param name="LayerCount">     Column count </param>
    /// <param name="filePath">       File path to gwser.inp </param>
    /// <param name="diag">           IODiagnostic for console output of error  </param>
    public static void ReadFromFile(Model model, List<GroundwaterDataSeries> Data, int LayerCount, string filePath, IODiagnostic diag)
    {
      GetFileName(); // m_filename = "gwser.inp";
      filePath = CheckFilePath(filePath, m_filename);

      // A missing file returns silently before Data.Clear, leaving the caller's list unchanged.
      if (!File.Exists(filePath)) { return; }

      string lstr = "";
      string[] fmt = null;
      try
      {
        using (StreamReader fi = new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          header.Clear();

          // Collects lines until one is non-empty and does not start with a comment character; a
          // FORMAT: line sets the formats for every series. That stopping line is the series count
          // written by WriteToFile.
          do
          {
            var tmp = fi.ReadLine();
            lstr = tmp.Trim();
            header.Add(tmp);
            var index = lstr.ToUpper().IndexOf("FORMAT:");
            if (-1 < index) { fmt = EFDC_Data.GetFormat(lstr); }
         } while (!fi.EndOfStream && (IsNullOrEmpty(lstr) || Common.Utilities.Comments.Contains(lstr[0])));

          int idx = 0;
          Data.Clear();

          // Begins by reading a fresh line, so the count line left in lstr is skipped rather than
          // parsed as a series. The loop ends at a blank line or the end of the stream, so the
          // number of series comes from the lines, not from the count.
          for (lstr = fi.ReadLine(); !fi.EndOfStream && !IsNullOrWhiteSpace(lstr); lstr = fi.ReadLine())
          {
            GroundwaterDataSeries series = new GroundwaterDataSeries(model, LayerCount, idx++);
            SetFormats(series, fmt);
            // The config line is parsed first so RowCnt is known before the base class reads that
            // many rows. Series with no rows are dropped, and none of their rows are read. An
            // exception in one series ends the whole read through the outer catch.
            series.ReadSeriesConfig(fi, lstr);
             
            if (series.RowCnt > 0)
            {
              series.ReadFromFile(fi);
              Data.Add(series);
            }
          }
        }
      }
      catch (Exception e) { CommonLib.ShowReadWriteFileError(m_filename, e); }
      // Removes the count line, which the header loop stored as its last entry.
      if (header.Count > 0) { header.RemoveAt(header.Count-1); }
    } // ReadFromFile

    /// <summary> Writes the GroundwaterData to specified path </summary>
    /// <param name="model">          Model instance </param>
    /// <param name="data">           List of DataSeries instances </param>
    /// <param name="filePath">       File path to gwser.inp </param>
    /// <param name="diag">           IODiagnostic for console output of error  </param>
    public static void WriteToFile(Model model, List<GroundwaterDataSeries> data, string filePath, IODiagnostic diag, InputFormat format = InputFormat.EEMS10)
    {
      // Nothing is written for a null or empty list.
      if (data == null || data.Count ==0) { return; }
      GetFileName(); // m_filename = "gwser.inp";
      filePath = CheckFilePath(filePath, m_filename);
      try
      {
        using (StreamWriter fo = new StreamWriter(filePath.ToLower()))
        {
          string header = Common.Utilities.TrimCRLF(FileHeader(model, format));
          fo.WriteLine(header);

          if (format != InputFormat.EEMS85) { WriteSeriesFormats(fo, data[0]); }

          // The series-count line sits between the header and the first series; ReadFromFile skips
          // it.
          fo.WriteLine(" {0,7:D}", data.Count);
          foreach (GroundwaterDataSeries ceser in data) { ceser.WriteToFile(fo); }
        }
      }
      catch (Exception e) { CommonLib.ShowReadWriteFileError(filePath, e); }
    } // WriteToFile
  } // GroundwaterData

  [Serializable]
  public class GroundwaterDataSeries : EFDC_DataSeries
  {
    /// <summary>
    /// 0 means flows in m³/s; per the header, 1 means m/s converted with DX*DY. ReadSeriesConfig
    /// turns any other value into 0.
    /// </summary>
    public int iType;
 
    /// <summary>
    /// The arrays are sized by LayerCount, which must be at least 4 plus NDYE, NTOX, NSED and NSND,
    /// or the indexed writes below fail. iType is still 0 here, so Flow starts in m³/s. Columns
    /// after the fixed four are added in this order: dyes, toxics, sediments, sands.
    /// </summary>
    public GroundwaterDataSeries(Model model, int LayerCount, int idx) : base(idx)
    {
      ID = idx;
      Type = DataSeriesType.GroundWater;
      ColCnt = LayerCount;

      Columns = new string[LayerCount];
      Units = new string[LayerCount];
      Formats = new string[LayerCount];

      Columns[0] = "Flow";
      Units[0] = iType == 1 ? "m/s" : "m³/s";
      Formats[0] = "0.000000e-0";

      Columns[1] = "Salt";
      Units[1] = "ppt";
      Formats[1] = "F3";

      Columns[2] = "Temp";
      Units[2] = "°C";
      Formats[2] = "F3";

      Columns[3] = "Sfl";
      Units[3] = "#/L";
      Formats[3] = "F3";

      int cnt = 3;
      for (int icol = 1; icol <= model.NDYE; icol++)
      {
        cnt++;
        Formats[cnt] = "0.000000e-0";
        Columns[cnt] = string.Format("Dye{0}", icol);
        Units[cnt] = "mg/L";
      }

      for (int icol = 1; icol <= model.NTOX; icol++)
      {
        cnt++;
        Formats[cnt] = "0.000000e-0";
        Columns[cnt] = string.Format("Tox{0}", icol);
        Units[cnt] = "μg/L";
      }

      for (int icol = 1; icol <= model.NSED; icol++)
      {
        cnt++;
        Formats[cnt] = "F3";
        Columns[cnt] = string.Format("Sed{0}", icol);
        Units[cnt] = "mg/L";
      }

      for (int icol = 1; icol <= model.NSND; icol++)
      {
        cnt++;
        Formats[cnt] = "F3";
        Columns[cnt] = string.Format("Snd{0}", icol);
        Units[cnt] = "mg/L";
      }
    }

    /// <summary>
    /// Copies the base series data, then iType.
    /// </summary>
    public void CloneGroundwaterDataSeries(GroundwaterDataSeries serIn)
    {
      this.CloneSeries(serIn);
      iType = serIn.iType;
    }

    /// <summary>
    /// Sets the column count to 4 plus the dye count (at least 1), NSXD and NTOX, and resizes the
    /// label arrays and Values. It then labels only columns at or beyond the old length, so earlier
    /// labels survive; isInit treats the old length as 0, so every column is relabelled.
    /// </summary>
    public void ResizeArrays(Model model, bool isInit = false)
    {
      int ndye = model.NDYE > 0 ? model.NDYE : 1;
      int nCols = 4 + ndye + model.NSXD + model.NTOX;
      WaterQualityModule wqm = model.WQModule;

      int oldCols = isInit ? 0 : Columns.Length;

      ColCnt = nCols;
      ArrayResize.Resize1D(ref Columns, nCols);
      ArrayResize.Resize1D(ref Units, nCols);
      ArrayResize.Resize1D(ref Formats, nCols);
      ArrayResize.Resize2D(ref Values, m_RowCnt, m_ColCnt);

      int cnt = 0;
      if (oldCols < 1)
      {
        Columns[cnt] = "Flow"; Units[cnt] = iType == 1 ? "m/s" : "m³/s"; Formats[cnt] = "F3";
      }
      cnt++;
      if (oldCols < 2)
      {
        Columns[cnt] = "Salinity"; Units[cnt] = "ppt"; Formats[cnt] = "F3";
      }
      cnt++;
      if (oldCols < 3)
      {
        Columns[cnt] = "Temp."; Units[cnt] = "°C"; Formats[cnt] = "F2";
      }
      cnt++;
      if (oldCols < cnt + 1)
      {
        Columns[cnt] = "SFL."; Units[cnt] = "#/L"; Formats[cnt] = "F3";
      }
      
      // Example: with 5 old columns and NDYE 2, Dye01 at index 4 keeps its label and Dye02 at
      // index 5 is set.
      for (int i = 1; i <= ndye; i++)
      {
        cnt++;
        if (oldCols < cnt + 1)
        {
          Columns[cnt] = "Dye" + string.Format("{0:D2}", i);
          Units[cnt] = "mg/L";
          Formats[cnt] = "0.000000e-0"; 
        }
      }

      for (int i = 1; i <= model.NTOX; i++)
      {
        cnt++;
        // Toxic, sediment and sand labels are also rewritten whenever the old length is above 5,
        // even for columns that already existed.
        if (oldCols < cnt + 1 || oldCols > 5)
        {
          Columns[cnt] = "TOX" + string.Format("{0:D2}", i);
          Units[cnt] = "μg/L";
          Formats[cnt] = "0.000000e-0"; 
        }
      }

      for (int i = 1; i <= model.NSED; i++)
      {
        cnt++;
        if (oldCols < cnt + 1 || oldCols > 5)
        {
          Columns[cnt] = "SED" + string.Format("{0:D2}", i);
          Units[cnt] = "mg/L";
          Formats[cnt] = "F3";
        }
      }

      for (int i = 1; i <= model.NSND; i++)
      {
        cnt++;
        if (oldCols < cnt + 1 || oldCols > 5)
        {
          Columns[cnt] = "SND" + string.Format("{0:D2}", i);
          Units[cnt] = "mg/L";
          Formats[cnt] = "F3";
        }
      }
    }

    /// <summary>
    /// Returns a fixed label line, whatever the model's constituent counts are.
    /// </summary>
    public override string ColumnHeaders(Model model)
    {
      System.Text.StringBuilder _hdrString = new System.Text.StringBuilder();
      _hdrString.Append("*        Flow    Sal    Temp    Dye    SFL");
      return _hdrString.ToString();
    }

    /// <summary>
    /// A scale below EPSILON9 is replaced on the series before writing: 86400 for time and 1 for
    /// values. The config line holds RowCnt, the four factors, iType and the name; each row then
    /// writes all columns with their own formats.
    /// </summary>
    public override void WriteToFile(StreamWriter fo)
    {
      if (TimeScale < EVRALIX.Constants.EPSILON9) { TimeScale = 86400D; }
      if (ValueScale < EVRALIX.Constants.EPSILON9) { ValueScale = 1.0f; }

      string fmt = JulianTimeFormat();
      fo.WriteLine(" {0,9:D} {1,9:F3} {2,9:F4} {3,9:F3} {4,9:F4} {5,9:D} ! {6}", RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, iType, Name);
      for (int t = 0; t < m_RowCnt; t++)
      {
        fo.Write(fmt, Times[t]);
        for (int col = 0; col < m_ColCnt; col++) { fo.Write(" {0,9:" + Formats[col] + "}", Values[t, col]); }
        fo.WriteLine();
      }
    }

    /// <summary>
    /// Needs more than four tokens to update RowCnt and the four factors; with fewer, only the name
    /// can change. An unparsable token keeps the current value. iType resets to 0 and is read from
    /// a sixth token if there is one; any value other than 0 or 1, e.g. 2, becomes 0. The Flow unit
    /// then follows iType.
    /// </summary>
    public void ReadSeriesConfig(StreamReader fi, string strData)
    {
      string[] values = null;
      string line;

      int cnt = 0;
      cnt = InputUtilities.ParseDataLine(strData, out values, out line);
      if (cnt > 4)
      {
        RowCnt = Common.Utilities.ParseInt(values[0], RowCnt);
        TimeScale = Common.Utilities.ParseDblSafe(values[1], TimeScale);
        TimeOffset = Common.Utilities.ParseDblSafe(values[2], TimeOffset);
        ValueScale = Common.Utilities.ParseFltSafe(values[3], ValueScale);
        ValueOffset = Common.Utilities.ParseFltSafe(values[4], ValueOffset);
        iType = 0;
        if (cnt > 5)
        {
          iType = Common.Utilities.ParseInt(values[5], iType);
          if (iType < 0 || iType > 1) { iType = 0; }
        }

        Units[0] = iType == 1 ? "m/s" : "m³/s";
      }
      // Any non-empty text left over from the parse becomes the series name.
      if (!IsNullOrWhiteSpace(line) || !IsNullOrEmpty(line)) { Name = line; }
    }
  } // GroundwaterDataSeries
}
