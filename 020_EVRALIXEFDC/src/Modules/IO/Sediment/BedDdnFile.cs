namespace EVRALIX.EFDC.Modules.IO.Sediment
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using EVRALIX.Common;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Data.InputDataModels;
    using EVRALIX.EFDC.BoundaryConditions;

    using static EVRALIX.EFDC.Constants;

    public class BedDdnFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;

        private readonly Model _model;

        public override string FileName { get => "bedddn.inp"; }

        public override bool ShouldWrite => true;

        public BedDdnFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int k, lstart = 0, sfile = 0;
            string[] line;
            float dat;
            float file = 0;
            int dkb;
            string trimmed = "";
            using (StreamReader fi = new StreamReader(new FileStream(filePath,
                FileMode.Open,
                FileAccess.Read,
                FileShare.ReadWrite)))
            {
                string s;
                do
                {
                    s = fi.ReadLine();
                    trimmed = s.Trim();
                }
                while (!fi.EndOfStream && (string.IsNullOrEmpty(trimmed) || Parse.Comments.Contains(trimmed[0])));

                line = trimmed.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                dkb = _model.KB;
                if (line.Length >= 2)
                {
                    file = Parse.ParseFltSafe(line[0], file);
                    // Units above 3 end the read with a log entry and set nothing; the using block
                    // still closes the file.
                    if (file > 3.0f)
                    {
                        LimitedLogger.Log("Bad units definition in the Dry Density file!  Aborting.");
                        return;
                    }
                    sfile = Parse.ParseInt(line[1], 0);
                    // The layer count falls back to KB when it is absent and is capped at KB.
                    dkb = line.Length > 2 ? Parse.ParseInt(line[2], 0) : dkb;
                    if (dkb > _model.KB)
                    {
                        dkb = _model.KB;
                    }
                }

                // One row is tried per cell up to LC, and a missing line leaves that index
                // untouched.
                for (int l = 0; l < _model.Grid.LC; l++)
                {
                    int lw = l;
                    s = fi.ReadLine();
                    if (s != null)
                    {
                        line = s.Split(StringConstants.Separators,
                            StringSplitOptions.RemoveEmptyEntries);
                        lstart = 0;
                        if (sfile == 1)
                        {
                            Cell cell = _model.Grid.Cell(Parse.ParseInt(line[1], 0), Parse.ParseInt(line[2], 0));
                            if (cell == null)
                            {
                                continue;
                            } // It's on land.

                            lw = cell.ID - 1;
                            lstart = 3; // Skip the i & j.
                        }

                        // Only as many layers as both the layer count and the row provide are set,
                        // and an unparsable value counts as 0.
                        for (k = 0; k < Math.Min(dkb, line.Length - lstart); k++)
                        {
                            dat = 0;
                            float.TryParse(line[k + lstart], out dat);

                            // Units 1 values are not converted; both arrays are set to 0 for each
                            // layer present in the row.
                            if (file == 1f)
                            {
                                _sedModule.VoidRatioIC[lw][k] = 0f;
                                _sedModule.PorosityIC[lw][k] = 0f;
                            }
                            else if (file == 2.0f)
                            {
                                // Units 2 give porosity n, and the void ratio is n/(1-n), so 0.4
                                // gives 0.6667. A porosity of exactly 1 gives float infinity
                                // rather than an exception.
                                _sedModule.VoidRatioIC[lw][k] = dat / (1.0f - dat);
                                _sedModule.PorosityIC[lw][k] = dat;
                            }
                            else
                            {
                                // Units 3, and any other value up to 3 such as 0, are taken as
                                // void ratio e, with porosity e/(1+e); 0.6667 gives 0.4.
                                _sedModule.VoidRatioIC[lw][k] = dat;
                                _sedModule.PorosityIC[lw][k] = dat / (1.0f + dat);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes units 2 with every layer, so ReadCore treats the values as porosity and derives
        /// the void ratio again. Five decimals are kept, and inactive cells are skipped.
        /// </summary>
        protected override void WriteCore(string filePath, Enums.InputFormat format)
        {
            // bedddn.inp
            int max = _model.KB;
            int bedden_wr = 5;
            using StreamWriter sw = new StreamWriter(filePath);
            sw.WriteLine("C  {0} - Bed porosity IC data - Version: {1}", FileName,
                EFDC_Data.Version);

            sw.WriteLine("C **  Project: " + _model.ProjectTitle);
            sw.WriteLine("C ** ");
            sw.WriteLine("C **  IBEDDDNU:  0 no relevant information, data ignored");
            sw.WriteLine("C **             1 dry density");
            sw.WriteLine("C **             2 porosity");
            sw.WriteLine("C **             3 void ratio");
            sw.WriteLine(
                "C **  ISTYPE:    Layer porosity will be read in for each cell in the following format:");
            sw.WriteLine("C **             0 - BEDDINIT(L,K=1,KB) Only,   1 - L,I,J, BEDDINIT(L,K=1,KB)");
            sw.WriteLine("C **  KBINPUT:   Number of bed layers to read");
            sw.WriteLine("C **");
            sw.WriteLine("C IBEDDDNU ISTYPE KBINPUT");
            sw.WriteLine("{0,10:D} {1,6:D} {2,7:D}", 2, 1, max);
            for (int g = 0; g < _model.Grid.LC; g++)
            {
                Cell c = _model.Grid.Cell(g + 1);
                if (c.IsActive == false)
                {
                    continue;
                }

                int gid = c.ID + 1;
                sw.Write(" {0,4:D} {1,4:D} {2,4:D}", gid, c.Col, c.Row);
                for (int k = 0; k < max; k++)
                {
                    sw.Write(" {0,11:F" + bedden_wr + "}", _sedModule.PorosityIC[g][k]);
                }

                sw.WriteLine();
            }
        }
    }
}
