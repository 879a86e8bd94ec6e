/*
 * Reads and writes gwmap.inp, which gives each horizontal cell a groundwater series number and a
 * flow multiplier, held in the module's GWSeries and GWFactor arrays. Both directions run only
 * when the groundwater option exceeds 1. Reading keeps the leading comment lines as text in the
 * module's header dictionary under the file name, then fills both arrays by cell ID. Writing emits
 * a fixed comment block and then one I, J, series, factor row per cell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Groundwater
{
    public class GWMapFile : ModuleFileBase
    {
        private readonly GroundwaterModule _module;
        private readonly Model _model;

        public override string FileName => "gwmap.inp";
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 1;
        public override bool ShouldWrite => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 1;

        public GWMapFile(GroundwaterModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            List<string> lineData = new List<string>();
            _module.header["gwmap.inp"] = string.Empty;

            string[] fields;
            string strAll = "";
            int i;

            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Skips lines that are blank or start with C after trimming. Every line read goes
                // into lineData, including the first data line that ends the loop.
                do
                {
                    var ln = sr.ReadLine();
                    strAll = ln.Trim();
                    lineData.Add(ln);
                } while (strAll.StartsWith("C") || strAll.Length == 0);

                int.TryParse(strAll.Trim(), out int ncell);
                // Both arrays are sized to the grid's LC and indexed by cell ID minus 1, so cells
                // absent from the file keep series 0 and factor 0.
                _module.GWSeries = new int[_model.Grid.LC];
                _module.GWFactor = new float[_model.Grid.LC];

                // Each pass handles the current line and then reads the next; the first pass sees
                // the same line that ended the header loop. Once ReadLine returns null at end of
                // file, the remaining passes do nothing. Rows with fewer than four tokens, or with
                // an I,J that matches no cell, are skipped.
                for (i = 0; i < _model.Grid.LC; i++)
                {
                    if (strAll != null)
                    {
                        fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (fields.Length > 3)
                        {
                            Cell cell = _model.Grid.Cell(Parse.ParseInt(fields[0], 0), Parse.ParseInt(fields[1], 0));
                            if (cell != null)
                            {
                                _module.GWSeries[cell.ID - 1] = Parse.ParseInt(fields[2], 0);
                                _module.GWFactor[cell.ID - 1] = Parse.ParseFltSafe(fields[3], 0);
                            }
                        }
                        strAll = sr.ReadLine();
                    }
                }
            }

            // Drops the first data line so that only the comment block is stored as the header.
            lineData.RemoveAt(lineData.Count - 1);
            _module.header["gwmap.inp"] = string.Join(Environment.NewLine, lineData.ToArray());
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine("C  {0} - GROUNDWATER DATA - Version: {1}", "gwmap.inp", EFDC_Data.Version);
                sw.WriteLine("C  Project: " + _model.ProjectTitle);
                sw.WriteLine("C");
                sw.WriteLine("C  READ I,J,NGWSL(I,J),GWFAC(I,J) for each active horizontal cell");
                sw.WriteLine("C");
                sw.WriteLine("C NGWSL(I,J) - GWSER number for flow into cell");
                sw.WriteLine("C");
                sw.WriteLine("C GWFAC(I,J) - multipler adjustment factor for flow");
                sw.WriteLine("C");
                sw.WriteLine("C     I    J      NGWSL(I,J)    GWFAC(I,J)");

                foreach (Cell c in _model.Grid.Cells)
                {
                    if (c != null)
                        sw.WriteLine(" {0,6:D} {1,4:D} {2,14:D} {3,14:G4}", c.Col, c.Row, _module.GWSeries[c.ID - 1], _module.GWFactor[c.ID - 1]);
                }
            }
        }


    }
}
