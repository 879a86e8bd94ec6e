/*
 * Reads and writes the layered transport boundary series files for salinity, temperature and dye,
 * and the vegetation parameter series file. TransportData and VegData are static readers and
 * writers that fill or emit lists of TransportDataSeries and VegDataSeries. GetFileName must run
 * first because it sets the shared m_filename that the transport reading and writing use. Reading
 * keeps each transport file's leading comment block in the static header dictionary. Writing emits
 * a header, a format line unless the format is EEMS85, and then each series' own WriteToFile
 * output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;

namespace EVRALIX.EFDC
{
  #region Transport & Vegetation

  public class TransportData : EFDC_Data
  {
    /// <summary>
    /// Holds the leading comment lines of each transport file, keyed by file name; ReadFromFile
    /// replaces the entry for the file it reads.
    /// </summary>
    public static Dictionary<string, string> header = new Dictionary<string, string>();

    /// <summary>
    /// Resets the dictionary to empty header text for the three transport files.
    /// </summary>
    public static void InitializeHeaderArray()
    {
      header.Clear();
      header.Add("sser.inp", "");
      header.Add("tser.inp", "");
      header.Add("dser.inp", "");
    }

    /// <summary>
    /// Sets the shared m_filename for the given series type; any other type, such as SFL, leaves
    /// the previous name in place.
    /// </summary>
    public static void GetFileName(DataSeriesType type)
    {
      switch (type)
      {
        case DataSeriesType.Salinity:
          m_filename = "sser.inp";
          break;
        case DataSeriesType.Temp:
          m_filename = "tser.inp";
          break;
        case DataSeriesType.Dye:
          m_filename = "dser.inp";
          break;
      }
    }

    /// <summary>
    /// Combines the base file header with the column headings of the first series; with no series
    /// only the base header is returned.
    /// </summary>
    public static string FileHeader(Model model, List<TransportDataSeries> data, DataSeriesType type, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
    {

      GetFileName(type);
      using (StringWriter writer = new StringWriter())
      {
        writer.WriteLine(FileHeader(model, type, fileFormat));
        if (data == null || data.Count <= 0) return writer.ToString();

        writer.Write(data[0].ColumnHeaders(model));
        return writer.ToString();
      }
    }

    /// <summary>
    /// Reads series from the file into data, replacing its contents. An nser of -1 reads every
    /// series, a positive nser stops after that many, and 0 reads none.
    /// </summary>
    public static void ReadFromFile(List<TransportDataSeries> data, DataSeriesType type, int LayerCount, string filePath, IODiagnostic diag, int nser = -1)
    {
      GetFileName(type);
      filePath = CheckFilePath(filePath, m_filename, null);

      if (!File.Exists(filePath)) return;

      List<string> commentlist = new List<string>();

      header[m_filename] = "";
      if (diag != null)
        diag.Text = "Reading " + m_filename;

      int numlines = 0;
      string cline = "";
      string[] format = null;
      try
      {
        using (StreamReader fin = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          // Lines are read until the first one that is neither empty nor a comment. Every line
          // read, including that first data line, is stored for the header, and a line containing
          // FORMAT: sets the column formats.
          do
          {
            string rawLine = fin.ReadLine();
            cline = rawLine.Trim();
            commentlist.Add(rawLine);

            int i1 = cline.ToUpper().IndexOf("FORMAT:");
            if (i1 > -1)
            { format = GetFormat(cline); }

          } while ((!fin.EndOfStream) && ((string.IsNullOrEmpty(cline)) || (Utilities.Comments.Contains<char>(cline[0]))));

          int n = 0;
          data.Clear();

          // Each pass treats cline as a series configuration line, reads the rows that follow,
          // then reads the next configuration line. Series with no rows are dropped, but n still
          // advances, so IDs can skip a number.
          while (!fin.EndOfStream && (!string.IsNullOrWhiteSpace(cline)) && (nser == -1 || (nser > 0 && data.Count < nser)))
          {
            TransportDataSeries ser = new TransportDataSeries(type, LayerCount, n++);
            numlines += 1;
            SetFormats(ser, format);
            ReadSeriesConfig(fin, cline, ser);
            if (ser.RowCnt > 0)
            {
              ser.ReadFromFile(fin);
              data.Add(ser);
            }
            cline = fin.ReadLine();
          }
        }
      }
      catch (Exception ex)
      {
        CommonLib.ShowReadWriteFileError(m_filename, ex, true);
      }

      // Drops the last stored line, which after the loop above is the first non-comment line
      // rather than a comment.
      if (commentlist.Count > 0) commentlist.RemoveAt(commentlist.Count - 1);
      header[m_filename] = string.Join(Environment.NewLine, commentlist.ToArray());
    }

    public static void WriteToFile(Model model, List<TransportDataSeries> data, DataSeriesType type, string filePath, IODiagnostic diag, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
    {
      if (data == null || data.Count == 0) return;

      GetFileName(type);
      filePath = CheckFilePath(filePath, m_filename, null);

      StreamWriter fout;
      try
      {
        // The file name is written in lower case.
        using (fout = new StreamWriter(filePath.ToLower()))
        {
          fout.WriteLine(FileHeader(model, data, type, format));
          if (format != Constants.Enums.InputFormat.EEMS85) WriteSeriesFormats(fout, data[0]);

          foreach (TransportDataSeries ser in data)
            ser.WriteToFile(fout);
        }
      }
      catch (Exception ex)
      {
        CommonLib.ShowReadWriteFileError(filePath, ex, true);
      }
    }
  }

  [Serializable]
  public class TransportDataSeries : EFDC_DataSeries
  {

    /// <summary>
    /// Sets up one column per layer, named Layer 1, Layer 2 and so on, with units and number format
    /// chosen by type; types not listed keep mg/L and F3.
    /// </summary>
    public TransportDataSeries(DataSeriesType type, int LayerCount, int idx) : base(idx)
    {
      ID = idx;

      string ustr = "mg/L";
      string dstr = "F3";
      Type = type;

      ColCnt = LayerCount;

      m_layerType = 2;

      switch (type)
      {
        case DataSeriesType.Salinity:
          ustr = "ppt";
          dstr = "F5";
          break;
        case DataSeriesType.Temp:
          ustr = "°C";
          dstr = "F5";
          break;
        case DataSeriesType.Dye:
          ustr = "mg/L";
          dstr = "F4";
          break;
        case DataSeriesType.SFL:
          ustr = "mg/L";
          dstr = "F3";
          break;

      }

      for (int i = 0; i < LayerCount; i++)
      {
        Columns[i] = string.Format("Layer {0}", i + 1);
        Units[i] = ustr;
        Formats[i] = dstr;
      }
    }

    /// <summary>
    /// Produces a comment line that starts with * and TIME, followed by LAYER_1 to LAYER_n in
    /// columns nine characters wide.
    /// </summary>
    public override string ColumnHeaders(Model model)
    {
      using (StringWriter writer = new StringWriter())
      {
        writer.Write("*{0,13}", "TIME");

        for (int i = 1; i <= m_ColCnt; i++)
        {
          writer.Write(" {0,9}", "LAYER_" + i.ToString());
        }
        return writer.ToString();
      }
    }

    /// <summary>
    /// Writes the series header and rows. A TimeScale or ValueScale below EPSILON9 is first
    /// replaced by one day in seconds or by 1.
    /// </summary>
    public override void WriteToFile(StreamWriter fo)
    {
      if (TimeScale < Constants.EPSILON9) TimeScale = 86400;
      if (ValueScale < Constants.EPSILON9) ValueScale = 1.0f;

      string timeformat = JulianTimeFormat();

      if (Type != DataSeriesType.GroundWater)
      {
        CheckWeighting(false, -1, 1e-6);
      }
      // The header holds the weighting flag, the row count, the scales and offsets, and the name
      // after the ! mark.
      fo.WriteLine("{0,4:D} {1,9:D} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} ! {6}",
        IsWeighting ? 1 : 0, RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, Name);

      // Weighted series write one line of weights and then, per row, a single value: the mean of
      // Values divided by Weights over the columns with a nonzero weight. Example: weights {0.5,
      // 0.5} and a row {10, 12} give (20 + 24) / 2 = 22.
      if (IsWeighting)
      {
        fo.Write("{0,14}", " ");
        for (int j = 0; j < ColCnt; j++)
        {
          fo.Write(" {0,9:F6}", Weights[j]);
        }
        fo.WriteLine();

        for (int i = 0; i < RowCnt; i++)
        {
          double st = 0; double sw = 0; double cnt_nz = 0;

          for (int j = 0; j < ColCnt; j++)
          {
            if (Math.Abs(Weights[j]) > 1E-9) //no zero weights
            {
              st += Values[i, j] / Weights[j];
              sw += Weights[j];
              cnt_nz++;
            }
          }

          fo.Write(timeformat, Times[i]);

          fo.WriteLine(" {0,9:" + Formats[0] + "}", (st / cnt_nz));
        }
      }
      else
      {
        // Unweighted series write each row as its time followed by one value per layer, in that
        // layer's format.
        for (int n = 0; n < RowCnt; n++)
        {
          fo.Write(timeformat, Times[n]);

          for (int l = 0; l < ColCnt; l++)
          {
            fo.Write(" {0,9:" + Formats[l] + "}", Values[n, l]);
          }
          fo.WriteLine();
        }
      }
    }

  }

  public class VegData : EFDC_Data
  {
    /// <summary>
    /// Reads vegetation series. Each series has a header line with row count, time scale and time
    /// offset, plus an optional name after the fields, followed by rows of a time and three values.
    /// Times are stored in days as (t + offset) * scale / 86400; for example, t 3600 with scale 1
    /// and offset 0 gives 0.0417.
    /// </summary>
    public static void ReadVegser(List<VegDataSeries> Data, string filePath)
    {
      int nf = 0;
      int i;
      int k = 0;

      filePath = CheckFilePath(filePath, "vegser.inp", null);

      if (!File.Exists(filePath)) return;

      Console.WriteLine("Reading " + m_filename);

      string[] flds;
      string[] format = null;
      string eline;
      string cline = "";
      try
      {

        using (StreamReader fin = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
          // Skips empty and comment lines before the first series, and GetFormat is tried on each
          // line read until it returns a value.
          do
          {
            cline = fin.ReadLine().Trim();
            if (format == null)
            { format = GetFormat(cline); }
          } while (!fin.EndOfStream && ((string.IsNullOrEmpty(cline)) || (Utilities.Comments.Contains<char>(cline[0]))));

          Data.Clear();
          while (!fin.EndOfStream)
          {
            k += 1;

            nf = InputUtilities.ParseDataLine(cline, out flds, out eline, true);
            // A line with fewer than three fields is not treated as a series header and is passed
            // over.
            if (nf >= 3)
            {
              VegDataSeries ser = new VegDataSeries(k);
              SetFormats(ser, format);
              ser.RowCnt = Utilities.ParseInt(flds[0], ser.RowCnt);
              ser.TimeScale = Utilities.ParseDblSafe(flds[1], ser.TimeScale);
              ser.TimeOffset = Utilities.ParseDblSafe(flds[2], ser.TimeOffset);

              if (!string.IsNullOrWhiteSpace(eline) || !string.IsNullOrEmpty(eline)) ser.Name = eline;

              // At end of file the loop stops early, and the remaining rows are not filled from
              // the file.
              for (i = 0; i < ser.RowCnt; i++)
              {
                if (fin.EndOfStream) break;

                cline = fin.ReadLine();
                nf = InputUtilities.ParseDataLine(cline, out flds, out eline, true);

                // Rows need at least four fields because flds[1] to flds[3] are read; a shorter
                // row is skipped.
                if (nf > 3)
                {
                  ser.Times[i] = ((Utilities.ParseDblSafe(flds[0], ser.Times[i])) + ser.TimeOffset) * ser.TimeScale / 86400.0;

                  ser.Values[i, 0] = Utilities.ParseFltSafe(flds[1], ser.Values[i, 0]);
                  ser.Values[i, 1] = Utilities.ParseFltSafe(flds[2], ser.Values[i, 1]);
                  ser.Values[i, 2] = Utilities.ParseFltSafe(flds[3], ser.Values[i, 2]);
                }

              } //end for loop
              Data.Add(ser);
            }
            // The line read here is taken as the next series header.
            if (!fin.EndOfStream)
            {
              cline = fin.ReadLine();
            }
          }
        }
      }
      catch (Exception ex)
      {
        CommonLib.ShowReadWriteFileError(m_filename, ex, true);
      }
    }

    /// <summary>
    /// Writes the fixed vegetation header, then a format line unless the format is EEMS85, then
    /// each series.
    /// </summary>
    public static void WriteVegser(Model model, List<VegDataSeries> data, string filePath, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
    {
      if (data.Count == 0) return;

      filePath = CheckFilePath(filePath, "vegser.inp", null);
      try
      {
        using (StreamWriter fout = new StreamWriter(filePath.ToLower()))
        {
          fout.WriteLine("*  {0} - TIME VARYING VEGETATION PARAMETERS - Version: {1}", "vegser.inp", Version);
          fout.WriteLine("*  Project: " + model.ProjectTitle);
          fout.WriteLine("*");
          fout.WriteLine("*  REPEATS NS = 1, NVEGSER TIMES");
          fout.WriteLine("*           1 LINE HEADER FOR EACH SERIES, MVEGSER(NS) DATA LINES FOR EACH SERIES");
          fout.WriteLine("*  HEADER:  MVEGSER(NS)  TCVEGSER(NS,1)  TAVEGSER(NS,1)");
          fout.WriteLine("*");
          fout.WriteLine("*  TVEGSER(M,NS) VEGSERR(M,NS)  VEGSERB(M,NS) VEGSERH(M,NS)");
          fout.WriteLine("*                   RDLPSQ          BPVEG         HPVEG");
          fout.WriteLine("*     TIME         (NO DIM)          (m)           (m)");

          if (format != Constants.Enums.InputFormat.EEMS85) WriteSeriesFormats(fout, data[0]);

          foreach (VegDataSeries ser in data) ser.WriteToFile(fout);
        }
      }
      catch (Exception ex)
      {
        CommonLib.ShowReadWriteFileError(filePath, ex, true);
      }

    }

  }

  [Serializable]
  public class VegDataSeries : EFDC_DataSeries
  {
    /// <summary>
    /// Vegetation series always have three columns, matching the three values per row that
    /// ReadVegser fills.
    /// </summary>
    public VegDataSeries(int idx) : base(idx)
    {
      ID = idx;
      Type = DataSeriesType.Vegetation;

      ColCnt = 3;
    }

    public override string ColumnHeaders(Model model)
    {
      using (StringWriter writer = new StringWriter())
      {
        writer.Write("*  TIME");

        for (int i = 1; i <= m_ColCnt; i++)
        {
          writer.Write(" {0,9}", "LAYER_" + i.ToString());
        }
        return writer.ToString();
      }
    }

    /// <summary>
    /// Reverses the read conversion so times return to file units, as Times * 86400 / TimeScale -
    /// TimeOffset; for example, 0.5 days with TimeScale 86400 and offset 0 is written as 0.5.
    /// Unlike transport series, no value scale or offset is written.
    /// </summary>
    public override void WriteToFile(StreamWriter fo)
    {
      if (TimeScale < Constants.EPSILON9) TimeScale = 86400;

      string timeformat = JulianTimeFormat();

      fo.WriteLine("{0,14} {1,9:F3} {2,9:F3}", RowCnt, TimeScale, TimeOffset);
      for (int i = 0; i < RowCnt; i++)
      {
        // Writes the time and the three values on one line.
        fo.Write(timeformat, Times[i] * 86400.0 / TimeScale - TimeOffset);

        fo.WriteLine(" {0,9:F3} {1,9:F4} {2,9:F4}", Values[i, 0], Values[i, 1], Values[i, 2]);
      }
    }

  }

  #endregion

}
