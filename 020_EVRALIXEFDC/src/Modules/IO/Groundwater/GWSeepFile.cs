/*
 * Reads and writes gwseep.inp, the list of groundwater seepage classes held in the module's
 * Classes list, for groundwater option 3. Reading stores the leading comment block as the module's
 * header text, takes a class count from the first data line and builds one GWSeepage per following
 * line. Writing emits a comment block, the count and one numbered row per class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.Modules.IO.Groundwater
{
    public class GWSeepFile : ModuleFileBase
    {
        private readonly GroundwaterModule _module;
        private readonly Model _model;

        public override string FileName => "gwseep.inp";
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3;
        public override bool ShouldWrite => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3 && _module.Classes.Count > 0;

        public GWSeepFile(GroundwaterModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            List<string> lineData = new List<string>();
            _module.header["gwseep.inp"] = string.Empty;

            int ntSeep = 0;
            string[] fields;

            string strAll = "";

            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Stops at the first line that is non-blank and does not start with a character in
                // Parse.Comments, or at end of stream. That data line is added to lineData and
                // removed again after the read.
                do
                {
                    var ln = sr.ReadLine();
                    strAll = ln.Trim();
                    lineData.Add(ln);
                }
                while (!sr.EndOfStream && (string.IsNullOrEmpty(strAll) || Parse.Comments.Contains(strAll[0])));

                fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                // A non-numeric count leaves Classes unchanged. Otherwise exactly ntSeep lines are
                // read, and each becomes a class numbered from 0 by its position j; the leading
                // index column is ignored.
                if (int.TryParse(fields[0], out ntSeep))
                {
                    for (int j = 0; j < ntSeep; j++)
                    {
                        strAll = sr.ReadLine();
                        fields = strAll.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        GWSeepage seep = new GWSeepage(j);
                        // A blank line still adds a class, which keeps its default Seepage.
                        if (fields.Length != 0)
                        {
                            seep.Seepage = Parse.ParseFltSafe(fields[1], seep.Seepage);
                        }

                        // Classes is appended to, not cleared, so reading into a module that
                        // already holds classes adds to them.
                        _module.Classes.Add(seep);
                    }
                }
            }

            lineData.RemoveAt(lineData.Count - 1);
            _module.header["gwseep.inp"] = string.Join(Environment.NewLine, lineData.ToArray());
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine("C  {0} - GROUNDWATER SEEPAGE DATA - Version: {1}", "gwseep.inp", EFDC_Data.Version);
                sw.WriteLine("C  Project: " + _model.ProjectTitle);
                sw.WriteLine("C");
                sw.WriteLine("C  NGWCLASS:  NUMBER OF SEEPAGE CLASSES");
                sw.WriteLine("C  ICOUNT   SEEPAGE(m/s)");

                sw.WriteLine(" {0,8:D}", _module.Classes.Count);
                for (int j = 0; j < _module.Classes.Count; j++)
                {
                    // Rows are numbered from 1 here, while the reader ignores this column and
                    // numbers classes by position from 0.
                    sw.WriteLine(" {0,8:D} {1}", j + 1, _module.Classes[j].Seepage);
                }
            }
        }
    }
}
