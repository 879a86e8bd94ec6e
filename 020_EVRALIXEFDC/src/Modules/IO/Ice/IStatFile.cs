/*
 * Reads and writes the ice on/off time series used when the temperature module's ice option is 2.
 * ReadCore and WriteCore pass the module's ISER list to ReadFromFile and WriteToFile. Reading
 * clears that list and builds one IceDataSeries from a header line and its rows, converting times
 * to days. Writing emits the header from BuildHeader, the format lines of the first series, and
 * then each series' count, scale, offset and rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.Ice;

public class IStatFile : DataFileBase
{
    private readonly IceModule _module;
    private readonly Model _model;
    
    public override string FileName => "istat.inp";
    public override bool ShouldRead => _model.TempModule.ControlData.Ice.IceOption == 2;
    public override bool ShouldWrite => _model.TempModule.ControlData.Ice.IceOption == 2;

    public IStatFile(IceModule module, Model model)
    {
        _module = module;
        _model = model;
    }
        
    #region Overrides of DataFile

    /// <summary>
    /// The version field in the first header line is the fixed value 13, not EFDC_Data.Version.
    /// </summary>
    public override string BuildHeader(Enums.InputFormat format = Enums.InputFormat.EEMS10)
    {
        using var file = new StringWriter();
        file.WriteLine("*  {0} - TIME SERIES ON THE STATUS OF ICE ON/OFF VIA ICECOVER - Version: {1}", FileName, 13f);
        file.WriteLine("*  Project: " + _model.ProjectTitle);
        file.WriteLine("C ** ");
        file.WriteLine("C ** TIME SERIES OF ICE COVER FOR ENTIRE DOMAIN.  ICE EITHER ON/OFF VIA ISTAT.INP");
        file.WriteLine("C ** ");
        file.WriteLine("C ** FIRST DATA LINE: NPOINTS  TCONVM  TCONVA ");
        file.WriteLine("C **   NPOINTS = NUMBER OF TIME DATA POINTS");
        file.WriteLine("C **   TCONVM  = DATA TIME UNIT CONVERSION TO SECONDS");
        file.WriteLine("C **   TCONVA  = ADDITIVE ADJUSTMENT OF TIME VALUES SAME UNITS AS INPUT TIMES");
        file.WriteLine("C ** NEXT DATA LINES: TISER(M), ICECOVER(M), M=1:NPOINTS");
        file.WriteLine("C **   TISER     : TIME (days)");
        file.WriteLine("C **   ICESTATUS : 1-ON / 0-OFF");
        file.WriteLine("C ** ");
        file.WriteLine("C **     TISER     ICESTATUS");

        return file.ToString();
    }


    protected override void ReadCore(string filePath)
    {
        // Only the directory is passed on; ReadFromFile rebuilds the file name through
        // CheckFilePath.
        var directory = Path.GetDirectoryName(filePath);
        ReadFromFile(_module.ISER, directory);
    }

    protected override void WriteCore(string filePath, Enums.InputFormat format)
    {
        WriteToFile(_model, _module.ISER, filePath, format);
    }

    #endregion
    
    #region File Input
    public void ReadFromFile(List<IceDataSeries> data, string filePath)
    {
        //file name passed in might be this:  just remove it
        var fname = CheckFilePath(filePath, "istat.inp", "Error: File {0} does not exist!   Disabling Ice.");
        // A missing file makes the read a no-op and leaves the ISER list untouched.
        if (!File.Exists(fname)) { return; }
        
        SystemHelpers.LimitedLogger.Log("Reading istat.inp");
        int linesRead;
        string[] items;
        int id = 0;
        string[] formats = null;
        string line;
        string temp = "";
        double d = 0f;

        try
        {
            using var infile = new StreamReader(new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

            //  FIND NUMBER OF SERIES
            while (true)
            {
                temp = infile.ReadLine().Trim();
                if (formats == null)
                {
                    // Format information is taken from the very first line read, whether or not it
                    // is a comment.
                    formats = EFDC_Data.GetFormat(temp);
                }
                // If the file ends during this skip, the list is still cleared below, but no
                // series is added, because the data loop needs more stream.
                if (infile.EndOfStream) break;
                if (string.IsNullOrEmpty(temp) || Parse.Comments.Contains(temp[0])) continue;

                break;
            }

            // The list is cleared only after the file has opened and the header search is done.
            data.Clear();

            while (!infile.EndOfStream)
            {
                //read the time series data
                id++;
                //  THE FIRST NON-COMMENT LINE MUST HAVE THE NUMBER OF POINTS (PSERIES(1)), TIME SCALE, TIME OFFSET
                linesRead = InputUtilities.ParseDataLine(temp, out items, out line);
                // ParseDataLine must return more than 2 before items[0..2] are read; otherwise the
                // next line is tried as the header.
                if (linesRead > 2)
                {

                    //  FILL OUT THE Series WITH INFO from input
                    var t = new IceDataSeries(id);
                    // Any field that fails to parse keeps the default from the new IceDataSeries.
                    t.RowCnt = Parse.ParseInt(items[0], t.RowCnt);
                    t.TimeScale = Parse.ParseDblSafe(items[1], t.TimeScale);
                    t.TimeOffset = Parse.ParseDblSafe(items[2], t.TimeOffset);
                    t.Columns = ["ISTAT"];
                    t.Units = ["0/1"];
                    t.Formats = ["F0"];

                    //look for a label
                    //RSET - 'octet_1 Ice Time Series'   !TSER1
                    t.Name = "ISER_" + id;
                    //check for a name comment
                    if (temp.IndexOf("!") > 0)
                    {
                        t.Name = temp.Substring(line.IndexOf("!") + 1);
                    }

                    if (temp.IndexOf("'") > 0)
                    {
                        t.Name = temp.Substring(line.IndexOf("!") + 1 + 4);
                    }

                    t.SetFormats(formats);
                    //read the table of ice status values
                    for (var i = 0; i < t.RowCnt; i++)
                    {
                        if (infile.EndOfStream) break;
                        temp = infile.ReadLine();
                        linesRead = InputUtilities.ParseDataLine(temp, out items, out line);
                        // A row with fewer than two fields leaves slot i at its initial values but
                        // still uses up one of the RowCnt rows.
                        if (linesRead <= 1) continue;
                        // An unparsable time falls back to the previous row's raw time in d.
                        d = Parse.ParseDblSafe(items[0], d);
                        // Raw time 2 with offset 0.5 and scale 86400 gives (2 + 0.5) * 86400 /
                        // 86400 = 2.5 days; with scale 3600 it gives 2.5 * 3600 / 86400 ≈ 0.104
                        // days.
                        t.Times[i] = (d + t.TimeOffset) * t.TimeScale / 86400.0; //convert to days
                        t.Values[i, 0] = Parse.ParseFlt(items[1], t.Values[i, 0]);
                        // Values above 1 are clamped to 1, so 5 becomes 1; values of 1 or less are
                        // kept as read.
                        if (t.Values[i, 0] > 1.0f) t.Values[i, 0] = 1;
                    }

                    // The times are already in days, so scale and offset are reset to identity
                    // and a write and reread does not apply them twice.
                    t.TimeScale = 86400.0;
                    t.TimeOffset = 0;
                    data.Add(t);
                    // Only the first series in the file is read; anything after its rows is
                    // ignored.
                    break;
                }

                //do the next line if not at the end of stream
                if (infile.EndOfStream) break;
                // The loop reaches here only when the line was not a valid header, and it moves on
                // to the next line.
                temp = infile.ReadLine();
            }
        }
        catch (Exception e)
        {
            // A failure is reported to the user; by then the list may already be cleared or partly
            // filled.
            CommonLib.ShowReadWriteFileError("istat.inp", e);
        }

    }
    #endregion    
    #region File Output

    public void WriteToFile(Model model, List<IceDataSeries> data, string filePath, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
    {
        // An empty list writes nothing and creates no file.
        if (data.Count == 0) return;
        
        string timeFormat = EFDC_Data.TimeFormat();

        //file name passed in might be this:  just remove it
        filePath = CheckFilePath(filePath, "istat.inp");

        try
        {
            // The file name is lowercased, which matters on case-sensitive file systems.
            using var writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));
            writer.Write(SystemHelpers.StringHelpers.TrimCRLF(FileHeader(fileFormat)));
            writer.WriteLine();
                
            var ds = data[0];
            // Format lines come from the first series only, even when several series are written.
            ds.WriteSeriesFormats(writer);

            foreach (var t in data)
            {
                // After a read, scale is 86400 and offset is 0, so times written in days reread
                // unchanged: (t + 0) * 86400 / 86400 = t.
                writer.WriteLine("{0,14} {1,12} {2,9}", t.RowCnt, t.TimeScale, t.TimeOffset);
                for (var i = 0; i < t.RowCnt; i++)
                {
                    if (!string.IsNullOrEmpty(t.TimeFormat))
                    {
                        // Once a series supplies a time format, it replaces the default for that
                        // series and every later one.
                        timeFormat = "{0,14:" + t.TimeFormat + "}";
                    }

                    writer.Write(timeFormat, t.Times[i]);
                    // F0 prints the ice status as a whole number, 0 or 1 after the read clamp.
                    writer.WriteLine(" {0,12:F0}", t.Values[i, 0]);
                }
            }
        }
        catch (Exception ex)
        {
            CommonLib.ShowReadWriteFileError(filePath, ex);
        }
    }
    #endregion

}
