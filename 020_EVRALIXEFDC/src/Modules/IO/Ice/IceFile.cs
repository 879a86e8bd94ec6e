using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Modules.IO.Ice;

public class IceFile : ModuleFileBase
{
    private readonly IceModule _module;
    private readonly Model _model;

    public override string FileName => "ice.inp";
    public override bool ShouldRead => _model.TempModule.ControlData.Ice.IceOption > 2;
    public override bool ShouldWrite => _model.TempModule.ControlData.Ice.IceOption > 2;

    public IceFile(IceModule module, Model model)
    {
        _module = module;
        _model = model;
    }

    protected override void ReadCore(string filePath)
    {
        var headers = new List<string>();
        var line = "";
        try
        {
            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                do
                {
                    var rawLine = reader.ReadLine();
                    line = rawLine.Trim();
                    headers.Add(rawLine);
                } while (reader.EndOfStream == false && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));

                // New arrays start at zero, so cells absent from the file keep zero thickness. At
                // most one line per cell is read.
                _module.IceTemperature = new float[_model.Grid.Cells.Count];
                _module.IceThickness = new float[_model.Grid.Cells.Count];
                for (var n = 0; n < _model.Grid.Cells.Count; n++)
                {
                    if (reader.EndOfStream) break;

                    if (n > 0) line = reader.ReadLine();
                    var parts = line.Split(SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    if (parts.Length >= 3)
                    {
                        int i = Parse.ParseInt(parts[0]);
                        int j = Parse.ParseInt(parts[1]);
                        var cell = _model.Grid.Cell(i, j);
                        if (cell != null)
                        {
                            // Cell IDs are 1-based, and IDs outside 1 to the cell count are
                            // ignored. A thickness that fails to parse keeps the current array
                            // value.
                            var index = cell.ID;
                            if (index > 0 && index <= _model.Grid.Cells.Count)
                            {
                                _module.IceTemperature[index - 1] = 0.0f;
                                _module.IceThickness[index - 1] = Parse.ParseFltSafe(parts[2], _module.IceThickness[index - 1]);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            CommonLib.ShowReadWriteFileError(filePath, e, true);
        }

        if (headers.Count > 0)
        {
            // Drops the last header entry, which is the first data line.
            headers.RemoveAt(headers.Count - 1);
        }
        // The header text is stored only when the module map already has a key for ice.inp.
        if (_module.header.ContainsKey(FileName))
        {
            _module.header[FileName] = string.Join(Environment.NewLine, headers);
        }
    }

    protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
    {
        using var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower()));

        sw.WriteLine($"*  {FileName} - ICE THICKNESS INITIAL CONDITIONS - Version: {EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version}");
        sw.WriteLine(@"*  Project: " + _model.ProjectTitle);
        sw.WriteLine(@"*  ");
        sw.WriteLine(@"*   I    J    THICKNESS[M]");
        for (var i = 0; i < _model.Grid.IC; i++)
        {
            for (var j = 0; j < _model.Grid.JC; j++)
            {
                var cell = _model.Grid.Cell(i, j);

                if (cell != null && cell.IsActive)
                {
                    int index = cell.ID;
                    // Thickness falls back to 0 when the array is missing, the index is beyond it,
                    // or the value is NaN. Example: I 3, J 4 and thickness 0.25 give "    3    4
                    // 0.250".
                    sw.WriteLine("{0,5}{1,5}{2,10:F3}", i, j, _module.IceThickness != null && index - 1 < _module.IceThickness.Length && float.IsNaN(_module.IceThickness[index - 1]) == false ? _module.IceThickness[index - 1] : 0.0f);
                }
            }
        }
    }
}
