using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.GenCon
{
    public class GenConICFile : ModuleFileBase
    {
        TracerModule _module;
        Model _model;

        public override string FileName => "dye.inp";

        public GenConICFile(TracerModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            for (int i = 0; i < _module.Classes.Count; i++)
            {
                TracerClass tc = _module.Classes[i];
                tc.InitialConditions.Provider.FilePath = filePath;
                try
                {
                    // The argument is the class's 1-based position in Classes, i + 1, not its ID.
                    tc.InitialConditions.InitializeInitialConditions(i + 1);
                }
                catch (Exception exc)
                {
                    EVRALIX.Common.SystemHelpers.LimitedLogger.Log($"Warning: {FileName} - initial conditions for class {tc.Name} were not loaded. {exc.Message}");
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // Skip if no classes or no class has IC data
            if (_module.Classes == null || !_module.Classes.Any() ||
                _module.Classes.All(c => c.InitialConditions == null || c.InitialConditions.Data.MaxCells == 0))
            {
                // Returning before the writer opens leaves any existing file at filePath
                // untouched.
                return;
            }

            // Because isaltyp is fixed at 1, every row below starts with L, I, J.
            int isaltyp = 1; // L,I,J,DYE format
            using (StreamWriter writer = new StreamWriter(filePath))
            {
                string fmt = "DYE(L,1:KC,NC)";
                writer.WriteLine($"C **  {FileName} - IC data file for the water column - Version: {EFDC_Data.Version}");
                writer.WriteLine("C ** Project: " + _model.ProjectTitle);
                writer.WriteLine("C **");
                writer.WriteLine("C **  ISALTYP 0 - " + fmt);
                writer.WriteLine("C **          1 - L, I, J, " + fmt);
                writer.WriteLine("C **");

                for (int t = 0; t < _module.Classes.Count; t++)
                {
                    var icData = _module.Classes[t].InitialConditions;
                    // Classes with Icflag 0 get no block at all, so once a class is skipped, block
                    // order and class position no longer line up.
                    if (icData.Icflag == 0) continue;
                    writer.WriteLine("C *****************************************************************************");
                    writer.WriteLine("C ** ISALTYP     Class ID: {0}     Class Name: {1}", _module.Classes[t].ID, _module.Classes[t].Name);
                    writer.WriteLine("{0,12}", isaltyp);

                    if (icData.Data.Values.Length > 0)
                    {
                        // n is incremented before each row is written, so the first row's L is 2,
                        // the second's is 3, and so on.
                        int n = 1;
                        for (int i = 0; i < icData.Data.MaxCells; i++)
                        {
                            n++;
                            if (isaltyp == 1)
                            {
                                writer.Write(" {0,8:D} {1,5:D} {2,5:D} ", n, ((Cell)icData.Data.CellData[i]).Col, ((Cell)icData.Data.CellData[i]).Row);
                            }

                            float[] values = icData.Data.Values[i];
                            if (values == null || values.Length == 0)
                            {
                                // A cell with no values still gets a row, holding 0.0000 for each layer,
                                // so the file has one row per cell up to MaxCells.
                                int layers = icData.Data.Values.FirstOrDefault(v => v != null && v.Length > 0)?.Length ?? 1;
                                writer.Write(string.Join("\t", Enumerable.Repeat(0.ToString("F4"), layers)));
                            }
                            else
                            {
                                // Values are tab-separated with four decimals; for example, 1.5
                                // and 0.25 give 1.5000 and 0.2500.
                                var strValues = values.Select(f => f.ToString("F4"));
                                writer.Write(string.Join("\t", strValues));
                            }
                            writer.WriteLine();
                        }
                    }
                }
            }
        }
    }
}
