/*
 * Reads and writes flow boundary time series in the qser.inp layout. FlowData.ReadFromFile stores
 * the leading comment lines in the shared static header. For each series line it builds a
 * FlowDataSeries, parses its settings and any layer weights with ReadSeriesConfig, and then lets
 * the series read its own data rows. WriteToFile writes the text from FileHeader, adds a format
 * line for non-EEMS85 output, and asks each FlowDataSeries to write itself. With weighting on, a
 * series is written as one total per time plus a set of layer fractions; otherwise every layer
 * value is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static System.Math;
using static System.String;
using db = System.Diagnostics.Debug;

using static EVRALIX.EFDC.Constants.Enums;
using static EVRALIX.EFDC.Constants.Enums.DataSeriesType;

/* Associated files: QSER.INP
 * 1. A series line may contain:  [ NAMED <Series Name> ]
 *      If the series name is present then it is used as the name of the series.
 * 2. Layer weighting - we have two options
 *    a) InType <= 0 no layer weighting
 *    b) InType  > 0 layer weighting then contains column weights and is followed by the values
 *      
 *  Format of file isn't really clear - but we just start assuming that weights are in line with formatted values
 *
 */

namespace EVRALIX.EFDC.BoundaryConditions
{
  public class FlowData : EFDC_Data
  {
    /// <summary>
    /// Raw lines read before the first series, shared by every caller and cleared on each read;
    /// ReadFromFile removes the last entry because that one is the first series line.
    /// </summary>
    public static List<string> header = new List<string>(); 
    public static string FileHeader(Model model, InputFormat fileFormat = InputFormat.EEMS10)
    {
      StringWriter s = new StringWriter();

      // EEMS85 output uses "C **" comment lines and no version. Every other format starts its
      // lines with "*" and also lists the conversion formulas and the ICHGQS choices.
      if (fileFormat == InputFormat.EEMS85)
      {
        if (model != null) { s.WriteLine("*  Project: " + model.ProjectTitle); }
        else { s.WriteLine("*  {0} - FLOW TIME SERIES DATA  Project: ", "qser.inp"); }
        s.WriteLine("C **");
        s.WriteLine("C **  InType MQSER(NS) TCQSER(NS) TAQSER(NS) RMULADJ(NS) ADDADJ(NS) ICHGQS");
        s.WriteLine("C **");
        s.WriteLine("C **  IF InType = 1 READ DEPTH WEIGHTS AND TOTAL VALUE OF QSER");
        s.WriteLine("C **     ELSE       READ A SEPERATE VALUE OF QSER FOR EACH LAYER");
        s.WriteLine("C **  ");
        s.WriteLine("C **  InType=1 Structure");
        s.WriteLine("C **    WKQ(K),K=1,KC                        ! FLOW SPLITS FOR EACH LAYER");
        s.WriteLine("C **    TQSER(M,NS)    QSER(M,1,NS)          ! MQSER(NS) PAIRS FOR NS=1,NQSER SERIES");
        s.WriteLine("C **");
        s.WriteLine("C **  InType=0 Structure");
        s.WriteLine("C **    TQSER(M,NS)    (QSER(M,K,NS),K=1,KC) !(MQSER(NS) PAIRS)");
        s.WriteLine("C **");
      }
      else
      {

        s.WriteLine("*  {0} - FLOW TIME SERIES DATA - Version: {1}", "qser.inp", Version);
        if (model != null) { s.WriteLine("*  Project: " + model.ProjectTitle); }
        s.WriteLine("*");
        s.WriteLine("*  INTYPE = 1                             ! INPUT TOTAL FLOW AND SPLIT FOR EACH LAYER");
        s.WriteLine("*    WKQ(K),K=1,KC                        ! FLOW SPLITS FOR EACH LAYER");
        s.WriteLine("*    TQSER(M,NS)    QSERT(M,NS)           ! TOTAL FLOW FOR CURRENT TIME");
        s.WriteLine("*");
        s.WriteLine("*  INTYPE = 0                             ! INPUT FLOWS FOR EACH LAYER");
        s.WriteLine("*    TQSER(M,NS)    (QSER(M,K,NS),K=1,KC) ! ");
        s.WriteLine("*");
        s.WriteLine("*   MQSER:    NUMBER OF DATA POINTS IN SERIES ");
        s.WriteLine("*   TCQSER:   TIME CONVERSION TO SECONDS - MULTIPLIER   TQSER = (TQSER + TAQSER)*TCQSER");
        s.WriteLine("*   TAQSER:   TIME CONVERSION TO SECONDS - OFFSET       TQSER = (TQSER + TAQSER)*TCQSER");
        s.WriteLine("*   RMULADJ:  FLOW CONVERSION TO M^3/S - MULTIPLIER     QSER = (QSER + ADDADJ)*RMULADJ");
        s.WriteLine("*   ADDADJ:   FLOW CONVERSION TO M^3/S - OFFSET         QSER = (QSER + ADDADJ)*RMULADJ");
        s.WriteLine("*   ICHGQS:   0 - USE FLOWS AS INPUT (DEFAULT),         1 - MAX(QSER,0), -1 - MIN(QSER,0)  ");
        s.WriteLine("*");
        s.WriteLine("*");
        s.WriteLine("* REPEAT FOR EACH SERIES");
        s.WriteLine("* InType     MQSER    TCQSER    TAQSER   RMULADJ    ADDADJ    ICHGQS   ! ID");
        s.WriteLine("*");
      }
      return s.ToString();
    } // FileHeader

    /// <summary> Reads Flow Data Series information </summary>
    /// <param name="fi">             source file</param>
    /// <param name="strData">        Source data line to read from. Recursively shifts through line (value origin) </param>
    /// <param name="sername">        Series name</param>
    /// <param name="series">         Series Instance being read </param>
    /// <param name="forcelyr">       When columns and lyrs are inconsistent, will automatically force = false</param>
    public static void ReadSeriesConfig(StreamReader fi, string strData, string sername, FlowDataSeries series, bool forcelyr = false)
    {
      string[] values;
      string line;

      // ParseDataLine splits the series line into tokens in values and returns how many there are;
      // line receives the text it separates from the tokens, and that text is preferred as the
      // series name.
      int cnt = InputUtilities.ParseDataLine(strData, out values, out line);
      int nCols = series.ColCnt;

      series.Name = sername;
      // The passed-in sername is only the fallback; any non-empty line replaces it.
      if (!IsNullOrWhiteSpace(line) || !IsNullOrEmpty(line)) { series.Name = line; }

      // With no separate text, tokens past the seven numeric fields are joined with spaces to form
      // the name, e.g. tokens 'Upper' and 'Inlet' at indexes 7 and 8 give 'Upper Inlet'.
      if (line == "" && null != values && values.Length > 7)
      {
        for (int ii = 7; ii < values.Length; ii++) { line += values[ii] + " "; }
        series.Name = line.Trim();
      }

      int inType = 0;
      int rowCount = 0;

      // Each field is read only when enough tokens exist. A missing or unparsable value keeps the
      // series' current setting; a failed TryParse leaves InType and RowCnt unchanged.
      if (cnt > 0 && int.TryParse(values[0], out inType)) { series.InType = inType; }           // InType
      if (cnt > 1 && int.TryParse(values[1], out rowCount)) { series.RowCnt = rowCount; }           // MQSER - RowCnt
      if (cnt > 2)                                        { series.TimeScale = Common.Utilities.ParseDbl(values[2], series.TimeScale); }   // TCQSER - TimeScale
      if (cnt > 3)                                        { series.TimeOffset = Common.Utilities.ParseDbl(values[3], series.TimeOffset); }   // TAQSER - TimeOffset
      if (cnt > 4)                                        { series.ValueScale = Common.Utilities.ParseFlt(values[4], series.ValueScale); }   // RMULADJ - ValueScale
      if (cnt > 5)                                        { series.ValueOffset = Common.Utilities.ParseFlt(values[5], series.ValueOffset); }   // ADDADJ - ValueOffset
      if (cnt > 6)
      {
        // ICHGQS is tried as a double first. If that parse throws, the token is read as a float,
        // with 0 as its default, and truncated toward zero by the int cast.
        try { series.ICHGQS = Common.Utilities.ParseDbl(values[6], series.ICHGQS); }
        catch
        {
          float f = Common.Utilities.ParseFlt(values[6], 0f);
          series.ICHGQS = (int)f;
        }
      }
      // With more than seven tokens and a name text present, tokens from index 7 up to nCols - 1
      // are appended to the name. A space follows each position below nCols - 2, so this adds
      // something only when the series has more than seven columns.
      if (cnt > 7)                                        // name of first column
      {
        if (!string.IsNullOrWhiteSpace(line) || !string.IsNullOrEmpty(line))
        {
          for (int col = 7; col < nCols; col++)
          {
            if (col < cnt)  { line += values[col]; }
            line += col < nCols - 2 ? " " : "";
          }
          series.Name = line;
        }
      }

      // Any positive InType turns weighting on. Weights always starts as an even split, e.g. 4
      // layers give 0.25 each, so unweighted series and rejected weight lines still have usable
      // fractions.
      series.IsWeighting = (series.InType > 0);
      series.Weights = new double[nCols];

      if (series.ValueScale == 0f) { Console.WriteLine("Warning value scale is zero for {0} series '{1}'", series.Type.GetDescription(), series.Name); }
      for (int i = 0; i < nCols; i++) { series.Weights[i] = 1.0 / nCols; }

      // A weighted series has one extra line, holding the layer fractions, right after its config
      // line. It is read here, before the series reads its data rows, so the order of reads
      // matters.
      if (series.IsWeighting)
      {
        cnt = InputUtilities.ReadDataLine(fi, out values, out line);
        if ((cnt >= 1 && values[0] == "") || values == null) { return; }
        // With forcelyr, the column count is taken from the number of tokens on the weight line,
        // and Weights is resized and reset to an even split.
        if (forcelyr) { series.ColCnt = nCols = cnt; }
        // Fewer tokens than layers keeps the even split and only prints an error; tokens past
        // nCols are ignored.
        if (values.Length >= nCols)
        {
          if (forcelyr)
          {
            ArrayResize.Resize1D(ref series.Weights, nCols);
            for (int i = 0; i < nCols; i++) { series.Weights[i] = 1.0 / nCols; }
          }

          if (series.Weights == null) { return; }

          double pcsum = 0.0;
          for (int lyr = 0; lyr < nCols; lyr++)
          {
            // An unparsable entry keeps the even-split default for that layer.
            series.Weights[lyr] = Common.Utilities.ParseDblSafe(values[lyr], series.Weights[lyr]);
            pcsum += series.Weights[lyr];
          }

          // A sum outside 0.9 to 1.01 is rejected, and the even split is restored.
          if (pcsum < 0.9 || pcsum > 1.01)
          {
            Console.WriteLine("Weighting factors are incorrect for series {0}", series.Name);
            for (int i = 0; i < nCols; i++) { series.Weights[i] = 1.0 / nCols; }
          }
          else
          {
            // Inside that band each weight is multiplied by (1 + (1 - sum)). For a sum of 0.95
            // every weight grows by 5%, so the new sum is 0.9975: closer to 1, but not exactly 1.
            double adj = 1 - pcsum;
            for (int lyr = 0; lyr < nCols; lyr++) { series.Weights[lyr] += series.Weights[lyr] * adj; }
          }
        }
        else { Console.WriteLine("Error parsing weighting factors for series {0}", series.Name); }
      }
    }  // ReadSeriesConfig

    /// <summary> Reads Flow Data Series information </summary>
    /// <param name="Data">           List of DataSeries instances</param>
    /// <param name="LayerCount">     Column count</param>
    /// <param name="filePath">       File path to qser.inp </param>
    /// <param name="diag">           IODiagnostic for console output of error  </param>
    /// <param name="nser">           [-1 (default)] Finite number of DataSeries to parse and save. 'nser' <= -1 indicates 'ALL' available will be read </param>
    public static void ReadFromFile(List<FlowDataSeries> Data, int LayerCount, string filePath, IODiagnostic diag, int nser = -1)
    {
      // Normalises the path for qser.inp and sets the shared m_filename used in messages. A
      // missing file returns before Data.Clear, so the caller's list keeps its old contents.
      filePath = CheckFilePath(filePath, "qser.inp");
      m_filename = "qser.inp";
      if (!File.Exists(filePath))
      {
        Console.WriteLine("Error: File {0} does not exist!", m_filename);
        return;
      }

      int n = 0;
      string lstr = "";
      string sername = "";
      string[] fmt = null;

      try
      {
        using (StreamReader fi = new StreamReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          header.Clear();
          // Reads lines until one is neither empty nor starts with a comment character. Any line
          // containing FORMAT: sets the column formats applied to every series. The loop exits
          // with the first series line in lstr, and that line is also stored in header.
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
          // Only nser == -1 reads every series. A positive nser stops once that many series have
          // been kept, and any other value reads none. Reading stops at a blank line or at the end
          // of the stream, and lstr moves to the next series line after each series has read its
          // own rows.
          for (; !fi.EndOfStream && !IsNullOrWhiteSpace(lstr) && (nser == -1 || nser > 0 && Data.Count < nser); lstr = fi.ReadLine())
          {
            try
            {
              // idx counts every series attempted, so IDs can skip values when a series is
              // dropped; n counts attempts for the error message.
              FlowDataSeries series = new FlowDataSeries(LayerCount, idx++);
              n++;
              EFDC_Data.SetFormats(series, fmt);

              if (LayerCount > 0) { series.ColCnt = LayerCount; }

              // The text after "NAMED" plus one separator character becomes the fallback name.
              // sername keeps that value for later series that lack the keyword.
              if (lstr.ToUpper().Contains("NAMED"))
              {
                var index = lstr.ToUpper().IndexOf("NAMED") + 6;
                sername = lstr.Substring(index, lstr.Length - index);
              }

              ReadSeriesConfig(fi, lstr, sername, series);

              // A series with no rows is not added, and none of its data lines are read. An
              // exception inside one series is swallowed, and the loop moves on to the next line.
              if (series.RowCnt > 0)
              {
                series.ReadFromFile(fi);
                Data.Add(series);
              }
            }
            catch (Exception) { }
          }
        }
      }
      catch (Exception) { Console.WriteLine("Error: Reading {0} for Series {1}", EFDC_Data.m_filename, n); }
      // Drops the last header entry, which is the first series line captured by the header loop
      // rather than a comment.
      if (header.Count > 0) { header.RemoveAt(header.Count-1); }
    }  // ReadFromFile

    /// <summary> Writes the FlowData to specified path </summary>
    /// <param name="model">          Model instance</param>
    /// <param name="data">           List of DataSeries instances</param>
    /// <param name="filePath">       File path to qser.inp </param>
    /// <param name="diag">           IODiagnostic for console output of error  </param>
    public static void WriteToFile(Model model, List<FlowDataSeries> data, string filePath, IODiagnostic diag, InputFormat format = InputFormat.EEMS10)
    {
      // Nothing is written, and no file is created, for a null or empty list. The path is
      // lower-cased before the file is opened.
      if (data == null || data.Count ==0) { return; }
      filePath = CheckFilePath(filePath, "qser.inp");
      try
      {
        using (StreamWriter fo = new StreamWriter(filePath.ToLower()))
        {
          string header = Common.Utilities.TrimCRLF(FileHeader(model, format));
          fo.WriteLine(header);

          // The format line describes the first series' column formats and is left out for EEMS85.
          // Write errors are reported instead of thrown.
          if (format != InputFormat.EEMS85) { WriteSeriesFormats(fo, data[0]); }
          foreach (FlowDataSeries ceser in data) { ceser.WriteToFile(fo); }
        }
      }
      catch (Exception e) { CommonLib.ShowReadWriteFileError(filePath, e); }
    } // WriteToFile
  } // FlowData

  [Serializable]
  public class FlowDataSeries : EFDC_DataSeries
  {
    /// <summary>
    /// Written as the seventh field of the config line. Per the file header, 0 uses flows as given,
    /// 1 keeps only positive values and -1 keeps only negative ones.
    /// </summary>
    public double ICHGQS;
    /// <summary>
    /// Factor, Volume and Inflow are copied by CloneFlowDataSeries but are not read from or written
    /// to the file here.
    /// </summary>
    public float Factor;
    public float Volume;
    public float Inflow;

    /// <summary>
    /// Builds one column per layer, labelled Layer 1, Layer 2 and so on, in m³/s with a scientific
    /// format.
    /// </summary>
    public FlowDataSeries(int LayerCount, int idx) : base(idx)
    {
      ID = idx;
      Type = DataSeriesType.Flow;
      ColCnt = LayerCount;
      m_layerType = 1;  // 1 is for layers

      Columns = new string[ColCnt];
      Formats = new string[ColCnt];
      Units = new string[ColCnt];

      for (int ic = 0; ic < ColCnt; ic++)
      {
        Columns[ic] = string.Format("Layer {0}", ic + 1);
        Formats[ic] = "0.00###e-0";
        Units[ic] = @"m³/s";
      }
    }
    /// <summary>
    /// Sets up the columns the same way as the first constructor.
    /// </summary>
    public FlowDataSeries(int LayerCount, int idx, string format) : base(idx)
    {
      ID = idx;
      Type = DataSeriesType.Flow;
      ColCnt = LayerCount;

      Columns = new string[ColCnt];
      Formats = new string[ColCnt];
      Units = new string[ColCnt];
      for (int ic = 0; ic < ColCnt; ic++)
      {
        Columns[ic] = string.Format("Layer {0}", ic + 1);
        Formats[ic] = "0.00###e-0";
        Units[ic] = @"m³/s";
      }
    }
    /// <summary>
    /// Copies the base series data through CloneSeries, then the four flow-specific fields.
    /// </summary>
    public void CloneFlowDataSeries(FlowDataSeries serIn)
    {
      this.CloneSeries(serIn);
      ICHGQS = serIn.ICHGQS;
      Factor = serIn.Factor;
      Volume = serIn.Volume;
      Inflow = serIn.Inflow;
    }

    /// <summary>
    /// Produces a '*' comment header: TIME right-aligned in 13 characters, then LAYER_1 to LAYER_n
    /// in 9-character fields that line up with the data columns.
    /// </summary>
    public override string ColumnHeaders(Model model)
    {
      using (StringWriter s = new StringWriter()) 
      { 
        s.Write("*{0,13}", "TIME");  
        for(int i =1;i <= m_ColCnt;i++) { s.Write(" {0,9}","LAYER_"+i.ToString()); }
        return s.ToString();
      }
    }

    /// <summary>
    /// A scale below EPSILON9 is replaced on the series itself before writing: the time scale
    /// becomes 86400 (days to seconds) and the value scale becomes 1.
    /// </summary>
    public override void WriteToFile(StreamWriter fo)
    {
      if (TimeScale < Constants.EPSILON9) { TimeScale = 86400D; }
      if (ValueScale < Constants.EPSILON9) { ValueScale = 1.0f; }

      string fmt = JulianTimeFormat();

      CheckWeighting(true, -1);

      // The config line mirrors what ReadSeriesConfig parses: InType as 1 or 0, the row count, the
      // four conversion factors, ICHGQS, and the name after '!'.
      fo.WriteLine("{0,8:D} {1,9:D} {2,9:F3} {3,9:G6} {4,9:G6} {5,9:G6} {6,9:G6}   ! {7}",
                    IsWeighting ? 1 : 0, m_RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, ICHGQS, Name);

      // For series under 1000 rows, finds the largest absolute row total. If it is non-zero and at
      // most 0.001, e.g. 0.0004, every column format switches to '0.0####e-0', and that change
      // stays in Formats after writing.
      bool changeformat = false;
      double maxV = -1;
      double tmpV = 0.0;
      if (RowCnt < 1000)
      {
        for (int t = 0; t < RowCnt; t++)
        {
          tmpV = 0.0;
          for (int col = 0; col < ColCnt; col++) { tmpV += Values[t, col]; }
          tmpV = Abs(tmpV);
          if (tmpV > maxV && tmpV != 0) { maxV = tmpV; }
        }

        if (maxV > 0 && maxV <= 0.001) { changeformat = true; }
      }

      if (changeformat) { for (int i = 0; i < m_ColCnt; i++) { Formats[i] = "0.0####e-0"; } }


      // Weighted output writes the layer fractions once. Then, for each time, it writes only the
      // sum across layers in the first column's format, e.g. layer values 2 and 3 are written as
      // 5.
      if (IsWeighting)
      {
        for (int col = 0; col < m_ColCnt; col++) { fo.Write(" {0,9:G6}", Weights[col]); }
        fo.WriteLine("  ! Layer Splits");

        for (int t = 0; t < RowCnt; t++)
        {
          fo.Write(fmt, Times[t]);
          double ssq = 0.0;
          for (int col = 0; col < m_ColCnt; col++) { ssq += Values[t, col]; }
          fo.WriteLine(" {0,9:" + Formats[0] + "}", ssq);
        }
      }
      else
      {
        // Unweighted output writes every layer value in each row, each with its own column format.
        for (int t = 0; t < RowCnt; t++)
        {
          fo.Write(fmt, Times[t]);
          for (int col = 0; col < m_ColCnt; col++) { fo.Write(" {0,9:" + Formats[col] + "}", Values[t, col]); }
          fo.WriteLine();
        }
      }
    }
  } // FlowDataSeries
}
