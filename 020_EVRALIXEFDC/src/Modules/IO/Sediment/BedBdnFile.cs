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

    public class BedBdnFile : ModuleFileBase
    {
        private readonly SedimentModule _sedModule;

        private readonly Model _model;

        public override string FileName { get => "bedbdn.inp"; }

        public override bool ShouldWrite => _sedModule.Classes.Any(c => c.InitialConditionsBed.Icflag > 0);

        public BedBdnFile(SedimentModule sedModule, Model model)
        {
            _sedModule = sedModule;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            int k, lstart = 0, sfile = 0;
            string[] tokens;
            float wet = 0;
            float file = 0;
            int dkb;
            string line = "";
            using StreamReader fi = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            // Skips blank lines and lines starting with a comment character, so the line left in
            // hand is the header.
            do
            {
                line = fi.ReadLine();
                line = line.Trim();
            }
            while (!fi.EndOfStream && (string.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));
            tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
            dkb = _model.KB;
            // The header holds the units, the row type and an optional layer count capped at KB.
            // With fewer than two tokens, units 0, row type 0 and all KB layers apply.
            if (tokens.Length >= 2)
            {
                file = Parse.ParseFltSafe(tokens[0], file);
                sfile = Parse.ParseInt(tokens[1], 0);
                dkb = tokens.Length > 2 ? Parse.ParseInt(tokens[2], 0) : _model.KB;
                if (dkb > _model.KB)
                {
                    dkb = _model.KB;
                }
            }

            // One row is attempted per cell, up to LC. A missing line skips that index, and rows
            // map to cells by their order unless the row type is 1.
            for (int l = 0; l < _model.Grid.LC; l++)
            {
                int lw = l;
                line = fi.ReadLine();
                if (line == null)
                {
                    continue;
                }

                tokens = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                lstart = 0;
                if (sfile == 1)
                {
                    Cell cell = _model.Grid.Cell(Parse.ParseInt(tokens[1], 0), Parse.ParseInt(tokens[2], 0));
                    if (cell == null)
                    {
                        continue;
                    } // It's on land.

                    lw = cell.ID - 1;
                    lstart = 3; // Skip the i & j.
                }

                // Only as many layers as both the layer count and the row provide are set, and an
                // unparsable value is stored as 0.
                for (k = 0; k < Math.Min(dkb, tokens.Length - lstart); k++)
                {
                    wet = 0;
                    float.TryParse(tokens[k + lstart], out wet);

                    // Units 2 are g/cm³ and are scaled to kg/m³, so 1.8 becomes 1800; any other
                    // units are stored as read.
                    if (file == 2f)
                    {
                        _sedModule.WetDensityIC[lw][k] = wet * 1000;
                    }
                    else
                    {
                        _sedModule.WetDensityIC[lw][k] = wet;
                    }
                }
            }
        }

        /// <summary>
        /// Writes units 1 and row type 1 with every layer, so values stay in kg/m³ and read back
        /// without scaling. Inactive cells are left out, and three decimals are kept.
        /// </summary>
        protected override void WriteCore(string filePath, Enums.InputFormat format)
        {
            // bedbdn.inp write lines
            int max = _model.KB;
            int bedden_wr = 3;
            using StreamWriter sw = new StreamWriter(filePath);
            sw.WriteLine("C  {0} - Bed wet density IC data - Version: {1}", FileName, EFDC_Data.Version);
            sw.WriteLine("C **  Project: " + _model.ProjectTitle);
            sw.WriteLine("C ** ");
            sw.WriteLine("C **  IBEDBDNU:  0 no relevant information, data ignored");
            sw.WriteLine("C **             1 units kg/m**3 ");
            sw.WriteLine("C **             2 units gm/cm**3");
            sw.WriteLine("C **  ISTYPE:    Layer wet density will be read in for each cell in the following format:");
            sw.WriteLine("C **             0 - BEDBINIT(L,K=1,KB) Only,   1 - L,I,J, BEDBINIT(L,K=1,KB)");
            sw.WriteLine("C **  KBINPUT:   Number of bed layers to read");
            sw.WriteLine("C **");
            sw.WriteLine("C IBEDBDNU ISTYPE KBINPUT");
            sw.WriteLine("{0,10:D} {1,6:D} {2,7:D}", 1, 1, max);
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
                    sw.Write(" {0,11:F" + bedden_wr + "}", _sedModule.WetDensityIC[g][k]);
                }

                sw.WriteLine();
            }
        }
    }
}
