/*
 * Module file for the shellfish farm input, "shffarm.jnp". Both ShouldRead and ShouldWrite are
 * false, so the inherited Read and Write return before reaching ReadCore or WriteCore. ReadCore
 * reads the first non-comment line. WriteCore writes only a commented header built from the file
 * name, EFDC_Data.Version and the project title.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.EFDC.Modules.IO.Zooplankton
{
    public class ZooplanktonFarmFile : ModuleFileBase
    {
        private readonly ZooplanktonModule _module;
        private readonly Model _model;

        public override string FileName => "shffarm.jnp";
        public override bool ShouldRead => false;
        public override bool ShouldWrite => false;

        public ZooplanktonFarmFile(ZooplanktonModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int farmcell = 1;
            float numFarms = 1.0f;
            float aqharv = 0.0f;

            using (var reader = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string line;
                do
                {
                    // Skips blank and comment lines, but stops at end of stream, so the last line
                    // is used even if it is a comment. On an empty file ReadLine returns null and
                    // Trim throws.
                    line = reader.ReadLine().Trim();
                } while (!reader.EndOfStream && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));

                {
                    // Splits on runs of spaces and commas and needs at least four fields. Fields
                    // 0, 2 and 3 are used and field 1 is skipped. For example, "5, 1, 2.0, 0.3"
                    // gives 5, 2 and 0.3. A failed TryParse sets its value to 0, not to the
                    // default above.
                    var parts = Regex.Split(line, @"[\s,]+");
                    if (parts.Length > 3)
                    {
                        int.TryParse(parts[0], out farmcell);
                        float.TryParse(parts[2], out numFarms);
                        float.TryParse(parts[3], out aqharv);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the commented header block, with no data lines. The file name is lower-cased.
        /// </summary>
        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            {
                using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileName(filePath).ToLower())))
                {
                    // The version shown is EFDC_Data.Version, not the Version constant of
                    // DataFileBase.
                    writer.WriteLine("*  {0} - SHELLFISH FARM POSITION - Version: {1}", FileName, EFDC_Data.Version);
                    writer.WriteLine("*  Project: " + _model.ProjectTitle);
                    writer.WriteLine("* ");
                    writer.WriteLine("*  ISTYPE: 0 - VALUES");
                    writer.WriteLine("*          1 - L, I, J, VALUES");
                    writer.WriteLine("* ");
                    writer.WriteLine("*  VALUES:    (FARMCELL(M), FARMGR(M),");
                    writer.WriteLine("*             (EA(M,N), (AQHR(M,N,K))))");
                    writer.WriteLine("* ");
                }
            }
        }
    }
}
