/*
 * Reads one consolidation value per grid cell into a new ConsolMap array of length LC on the
 * sediment organization data. It is read only for bed mechanics option 9 and is never written. A
 * header line sets the layout flag, followed by one line per cell, either in grid order or
 * carrying the cell location.
 */
using System;
using System.IO;
using System.Linq;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Sediment;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    /// <summary>
    /// Represents the consolidation map file (consolmap.inp).
    /// </summary>
    public class ConsolMapFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;
        private readonly Model _model;

        public override string FileName => "consolmap.inp";
        // Only read when IBMech == 9
        public override bool ShouldRead => _sedModule.ControlData.SedOrg.BedConsolidation.IBMech == 9;
        public override bool ShouldWrite => false;

        public ConsolMapFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int l;
            int index = 0;
            int iConsol = 0;
            int lineNo = 0;
            string[] splitLine;
            string buffLine = "";

            using (StreamReader inUnit = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // read until data is found
                do
                {
                    buffLine = inUnit.ReadLine().Trim();
                    // lineNo counts every line consumed, comments included, so the logged number
                    // is the physical line in the file.
                    lineNo++;
                } while (!inUnit.EndOfStream && (string.IsNullOrEmpty(buffLine) || Parse.Comments.Contains(buffLine[0])));

                splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (splitLine.Length > 0)
                {
                    iConsol = Parse.ParseInt(splitLine[0], 0);
                }
                else
                {
                    iConsol = 0;
                }

                int k;
                int I=0, J=0, KTXT=0;
                // The array is replaced, so any cell not filled below reads as 0.
                _model.SedimentModule.SedOrg.ConsolMap = new float[_model.Grid.LC];
                for (l = 0; l < _model.Grid.LC; l++)
                {
                    k = l;
                    lineNo++;
                    buffLine = inUnit.ReadLine();
                    splitLine = buffLine.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // With index -1 the value comes from field 0. The location layout sets index
                    // 2, so the value comes from field 3, after the leading field and the two
                    // location fields.
                    index = -1;
                    if (iConsol == 1)
                    {
                        int.TryParse(splitLine[1], out J);
                        int.TryParse(splitLine[2], out I);
                        // The second and third fields are passed to Grid.Cell in that order. If no
                        // cell matches, the line number is logged and the value goes to row
                        // position l instead.
                        var c = _model.Grid.Cell(J, I);
                        if (c != null)
                        {
                            k = c.ID - 1;
                        }
                        else
                        {
                            LimitedLogger.Log("Error reading line {0} in file {1}!", lineNo, FileName);
                        }
                        index = 2;
                    }

                    // ParseFltSafe with default 0 stores 0 for an unparsable field.
                    _model.SedimentModule.SedOrg.ConsolMap[k] = Parse.ParseFltSafe(splitLine[index + 1], 0);
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
        }
    }
}
