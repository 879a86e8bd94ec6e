/*
 * Reads and writes gwater.inp for groundwater option 1. The file holds the switch ISGWIE and, when
 * it is on, the active groundwater depth DAGWZ, effective porosity RNPOR and maximum infiltration
 * rate RIFTRM, all stored on the groundwater module. Reading skips comment and blank lines, takes
 * ISGWIE from the first data line and reads the three parameters from the next line. Writing
 * always emits both lines.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.Modules.IO.Groundwater
{
    public class GWaterFile : ModuleFileBase
    {
        private readonly GroundwaterModule _module;
        private readonly Model _model;

        public override string FileName => "gwater.inp";
        public override bool ShouldRead => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 1;
        public override bool ShouldWrite => _model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 1;

        public GWaterFile(GroundwaterModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            string[] fields;
            string strAll = "";

            using (var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                do
                {
                    strAll = sr.ReadLine().Trim();
                }
                while (!sr.EndOfStream && (string.IsNullOrEmpty(strAll) || Parse.Comments.Contains(strAll[0])));

                // Splits on runs of whitespace or commas; the line is already trimmed, so no empty
                // leading token appears. An unparseable first token keeps the current ISGWIE.
                fields = Regex.Split(strAll, "[\\s,]+");
                if (fields != null && fields.Length != 0)
                {
                    _module.ISGWIE = Parse.ParseInt(fields[0], _module.ISGWIE);
                }

                // Any value of 1 or more counts as on. Below that, the following line is not read
                // and the three parameters get fixed values, with RNPOR set to 1E-12 rather than
                // 0.
                if (_module.ISGWIE >= 1)
                {
                    strAll = sr.ReadLine().Trim();
                    fields = Regex.Split(strAll, "[\\s,]+");
                    // All three values must be present; a line with two or fewer tokens leaves the
                    // current values.
                    if (fields.Length > 2)
                    {
                        _module.DAGWZ = Parse.ParseFltSafe(fields[0], _module.DAGWZ);
                        _module.RNPOR = Parse.ParseFltSafe(fields[1], _module.RNPOR);
                        _module.RIFTRM = Parse.ParseFltSafe(fields[2], _module.RIFTRM);
                    }
                }
                else
                {
                    _module.DAGWZ = 0;
                    _module.RNPOR = 1E-12f;
                    _module.RIFTRM = 0;
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            using (var sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
            {
                sw.WriteLine("C  {0} - GROUNDWATER DATA - Version: {1}", "gwater.inp", EFDC_Data.Version);
                sw.WriteLine("C  Project: " + _model.ProjectTitle);
                sw.WriteLine("C");
                sw.WriteLine("C  ISGWIE");
                sw.WriteLine("C  gt.1 for on");
                sw.WriteLine("C  DAGWZ :   Depth Active Groundwater");
                sw.WriteLine("C  RNPOR :   Effective Porosity");
                sw.WriteLine("C  RIFTRM :   Max infilt rate");
                sw.WriteLine("C");
                sw.WriteLine("C  DAGWZ   RNPOR    RIFTRM");
                // The parameter line is written even when ISGWIE is below 1, and the reader then
                // leaves it unread.
                sw.WriteLine(" {0,7:d}", _module.ISGWIE);
                sw.WriteLine(" {0,7:G} {1,7:G} {2,9:G}", _module.DAGWZ, _module.RNPOR, _module.RIFTRM);
            }
        }
    }
}
