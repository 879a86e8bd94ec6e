/*
 * Reads and writes externally specified ice cover series, and is active only when the ice option
 * is 1. ReadCore loads iser.inp, or icecover.inp when that is missing, into the module's ISER
 * list. When more than one series exists, it then reads icemap.inp into an EFDC_Weight built over
 * the grid, timing and series. While reading, times are converted to days and values are scaled
 * and capped at 1. Each series' scale fields are then reset to 86400, 0 and 1, so WriteToFile
 * emits the converted numbers. The comment lines read before the data are kept in Header for reuse
 * on write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.Ice;

public class ISerFile : DataFileBase
{
    private readonly IceModule _module;
    private readonly Model _model;

    /// <summary>
    /// Raw lines from the top of the last read file. The first data line is also added by the
    /// header loop and is removed again at the end of ReadFromFile.
    /// </summary>
    public List<String> Header { get; } = new List<String>();
    public override string FileName => "iser.inp";
    public override bool ShouldRead => _model.TempModule.ControlData.Ice.IceOption == 1;
    public override bool ShouldWrite => _model.TempModule.ControlData.Ice.IceOption == 1;

    public ISerFile(IceModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    /// <summary>
    /// Returns a fixed block of '*' comment lines describing the layout of the series header and
    /// data lines. The format argument is not used here.
    /// </summary>
    public override string BuildHeader(Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
    {
        using (var writer = new StringWriter())
        {
            writer.WriteLine($"*  {FileName} - EXTERNALLY SPECIFIED ICE COVER - Version: {13f}");
            writer.WriteLine(@"*  Project: " + _model.ProjectTitle);
            writer.WriteLine(@"*  Control and time series data repeating NISER times.");
            writer.WriteLine(@"* ");
            writer.WriteLine(@"*  Header:  MISER(NISER), TCISER(NISER),TAISER(NISER),RMULADJT");
            writer.WriteLine(@"*       MISER    = Number of data");
            writer.WriteLine(@"*       TCISER   = Time conversion to sec,");
            writer.WriteLine(@"*       TAISER   = Additive Time Adj");
            writer.WriteLine(@"*       RMULADJT = Multipler to convert to fraction of cover");
            writer.WriteLine(@"* ");
            writer.WriteLine(@"*  Data lines: TISER(M,NISER), ICECOVER(M,NISER)");
            writer.WriteLine(@"*       TISER     = Time    [DAYS]");
            writer.WriteLine(@"*       ICECOVER  = Fraction of ice coverage for cells");
            writer.WriteLine(@"* ");
            writer.WriteLine(@"*  MISER(NISER), TCISER(NISER), TAISER(NISER), RMULADJT");
            writer.WriteLine(@"*  TISER(M,NISER), ICECOVER(M,NISER)");
            writer.WriteLine(@"* ");

            return writer.ToString();
        }
    }

    protected override void ReadCore(string filePath)
    {
        var folder = Path.GetDirectoryName(filePath);
        ReadFromFile(_module.ISER, folder);

        // The control count is taken from the list after the read, so a series whose header line
        // parsed with too few fields is not counted.
        _model.TempModule.ControlData.Ice.NumberOfTimeSeries = _module.ISER.Count;

        // With two or more series, the map file from the same folder is read, then ReadFromEFDC_EE
        // is called with the "ISER_" prefix. ComputeMap runs only when the map read succeeded and
        // the map reports version 80.
        if (_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 1)
        {
            _module.IceMap = new EFDC_Weight(_model.Grid, _model.Timing, _model.TempModule.ControlData.Ice.NumberOfTimeSeries, _module.ISER);
            var mapFilename = "icemap.inp";
            LimitedLogger.Log($"Reading {mapFilename}");
            _module.isDataRead = _module.IceMap.ReadFromFile(_model, _model.TempModule.ControlData.Ice.NumberOfTimeSeries, Path.Combine(folder, mapFilename));
            _module.IceMap.ReadFromEFDC_EE(folder, _model, _module.ISER, @"ISER_");

            if (_module.isDataRead && _module.IceMap.Version == 80)
            {
                _module.IceMap.ComputeMap(_model, _module.ISER);
            }
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        var folder = Path.GetDirectoryName(filePath);

        // The map is written first, and only in the case in which it is read: more than one series
        // and a map already built.
        if (_module.IceMap != null && _module.ISER.Count > 1)
        {
            _module.IceMap.WriteToFiles(_model, _module.ISER, 3, folder, "icemap.inp");
        }

        WriteToFile(_model, _module.ISER, filePath, format);
    }

    public void ReadFromFile(List<EVRALIX.EFDC.BoundaryConditions.IceDataSeries> data, string filePath)
    {
        int index;
        bool isLegacy = false;
        int count;
        int seriesCount = 0;
        var defaultErrorFormat = @"Error: File {0} does not exist!  Checking for Legacy Ice Files.";
        // iser.inp is tried first. When it is missing, the error text changes and icecover.inp is
        // tried. When that is also missing, the method returns with the list untouched.
        var filename = CheckFilePath(filePath, "iser.inp");
        if (File.Exists(filename) == false)
        {
            defaultErrorFormat = @"Error: File {0} does not exist!  Disabling Ice!";
            filename = CheckFilePath(filePath, "icecover.inp", defaultErrorFormat);
            if (File.Exists(filename) == false) return;
            isLegacy = true;
        }

        double time = 0;
        EVRALIX.EFDC.BoundaryConditions.IceDataSeries series;
        float value;
        string[] parts;
        string[] types = null;
        string names;
        var line = "";
        try
        {
            using (StreamReader reader = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                this.Header.Clear();
                // Lines are read until the first non-empty line that does not start with a comment
                // character. That line stays in line as the first series header. Only the first
                // line read is passed to GetFormat to set the column formats.
                do
                {
                    var rawLine = reader.ReadLine();
                    line = rawLine.Trim();
                    this.Header.Add(rawLine);
                    if (types == null)
                    {
                        types = EFDC_Data.GetFormat(line);
                    }
                }
                while (reader.EndOfStream == false && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));

                // The list is cleared only once a file was found, so a failed lookup keeps the
                // previous series.
                data.Clear();
                while (!reader.EndOfStream)
                {
                    seriesCount++;
                    // line holds a series header: row count, time scale, time offset and value
                    // scale. Headers whose returned index is 3 or less are skipped, but
                    // seriesCount still advances, so default names keep their position in the
                    // file.
                    index = InputUtilities.ParseDataLine(line, out parts, out names, true);
                    if (index > 3)
                    {
                        series = new EVRALIX.EFDC.BoundaryConditions.IceDataSeries(seriesCount)
                        {
                            Columns = new[] { @"Ice Thickness" },
                            Units = new[] { "m" },
                            Formats = new[] { "F3" }
                        };
                        series.SetFormats(types);

                        series.RowCnt = Parse.ParseInt(parts[0], series.RowCnt);
                        series.TimeScale = Parse.ParseDblSafe(parts[1], series.TimeScale);
                        series.TimeOffset = Parse.ParseDblSafe(parts[2], series.TimeOffset);
                        series.ValueScale = Parse.ParseFltSafe(parts[3], series.ValueScale);

                        // A zero time scale becomes 86400 (time given in days), and a zero value
                        // scale becomes 1 (no scaling).
                        series.TimeScale = (series.TimeScale == 0) ? 86400 : series.TimeScale;
                        series.ValueScale = (series.ValueScale == 0) ? 1 : series.ValueScale;

                        // The name starts as ISER_n, is replaced by any name text the parser
                        // returned, and then by the text after a '!' that is not the first
                        // character.
                        series.Name = $"ISER_{seriesCount}";
                        if (!string.IsNullOrWhiteSpace(names))
                        {
                            series.Name = names;
                        }
                        if (line.IndexOf(@"!") > 0)
                        {
                            series.Name = line.Substring(line.IndexOf(@"!") + 1).Trim();
                        }
                        if (line.IndexOf("'") > 0)
                        {
                            series.Name = line.Substring(names.IndexOf(@"!") + 1 + 4);
                        }

                        // Reading stops early at end of stream. A row with a returned index of 1
                        // or less is skipped but still uses up its slot. The previous row's time
                        // is the fallback when a time fails to parse.
                        for (count = 0; count < series.RowCnt; count++)
                        {
                            if (reader.EndOfStream) break;
                            line = reader.ReadLine();
                            index = InputUtilities.ParseDataLine(line, out parts, out names, true);
                            if (index > 1)
                            {
                                time = Parse.ParseDblSafe(parts[0], time);
                                // Example: time 2, offset 0.5 and scale 3600 give (2 + 0.5) × 3600
                                // / 86400 ≈ 0.104 days. A value of 80 with scale 0.01 becomes 0.8,
                                // while 150 × 0.01 = 1.5 is capped to 1.
                                series.Times[count] = (time + series.TimeOffset) * series.TimeScale / 86400.0;
                                value = Parse.ParseFltSafe(parts[1], 0);
                                series.Values[count, 0] = value * series.ValueScale;
                                series.Values[count, 0] = (series.Values[count, 0] > 1) ? 1 : series.Values[count, 0];
                            }
                        }
                        // The scales are reset because times and values now hold converted
                        // numbers. Writing the original factors would apply them a second time on
                        // the next read.
                        series.TimeScale = 86400.0;
                        series.TimeOffset = 0;
                        series.ValueScale = 1;
                        data.Add(series);
                    }
                    // Reads the next series header. At end of stream the loop ends with line still
                    // holding the last data row.
                    if (!reader.EndOfStream)
                        line = reader.ReadLine();
                }
            }
        }
        catch (Exception e)
        {
            // The error names iser.inp even when icecover.inp was being read.
            CommonLib.ShowReadWriteFileError("iser.inp", e, true);
        }

        // Drops the last header entry, which is the first data line read by the header loop.
        if (this.Header.Count > 0)
        {
            this.Header.RemoveAt(this.Header.Count - 1);
        }
    }

    public void WriteToFile(Model model, List<EVRALIX.EFDC.BoundaryConditions.IceDataSeries> data, string filePath, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
    {
        // An empty list writes nothing, so no file is created or replaced.
        if (data.Count == 0) return;

        var timeFormat = EFDC_Data.TimeFormat();
        filePath = CheckFilePath(filePath, "iser.inp");

        try
        {
            using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                // A stored header whose first line is longer than 15 characters is passed to
                // printOriginalHeader. Otherwise the generated FileHeader is written to the file.
                if (this.Header.Count > 0 && this.Header[0].Length > 15) SystemHelpers.StringHelpers.printOriginalHeader(this.Header);
                else
                {
                    writer.Write(this.FileHeader(fileFormat).TrimCRLF());
                    writer.WriteLine();
                }

                // Format lines come from the first series only.
                data[0].WriteSeriesFormats(writer);
                foreach (EVRALIX.EFDC.BoundaryConditions.IceDataSeries series in data)
                {
                    // The field order must match the reader: row count, time scale, offset and
                    // value scale, then the name after '!'. After a read these are RowCnt, 86400, 0 and 1.
                    writer.WriteLine("{0,14} {1,9} {2,9} {3,9} ! {4}", series.RowCnt, series.TimeScale, series.TimeOffset, series.ValueScale, series.Name);
                    for (var index = 0; index < series.RowCnt; index++)
                    {
                        // A series' own time format replaces the default, and that replacement
                        // stays in effect for later series that have none.
                        if (!string.IsNullOrEmpty(series.TimeFormat))
                            timeFormat = @"{0,14:" + series.TimeFormat + @"}";
                        writer.Write(timeFormat, series.Times[index]);
                        writer.WriteLine(" {0,9}", series.Values[index, 0]);
                    }
                }
            }
        }
        catch (Exception e)
        {
            CommonLib.ShowReadWriteFileError(filePath, e, true);
        }
    }
}
