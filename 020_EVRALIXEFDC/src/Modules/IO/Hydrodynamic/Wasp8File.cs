/*
 * Writes efdc.wsp, the control file for the WASP linkage, when the linkage option is 17; it is
 * never read, as ShouldRead is false. The file is mostly fixed text and 999 placeholder fields.
 * Its live values are a dispersion-limit coefficient, a global maximum dispersion, the
 * hydrodynamic file name, the simulation base date, and a per-cell list that gives every grid cell
 * the same maximum dispersion.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.Modules.IO.Hydrodynamic
{
    public class Wasp8File : ModuleFileBase
    {
        private readonly HydrodynamicModule _module;
        private readonly Model _model;

        public override string FileName => "efdc.wsp";
        public override bool ShouldRead => false;
        public override bool ShouldWrite => _model.JsonInputData.Linkages.Wasp.Option == 17;

        public Wasp8File(HydrodynamicModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
            // Both limits are fixed here and not taken from model input. abmax is also the value
            // written for every cell in the last section.
            float adcoeff = 0.9f;
            float abmax = 0.001f;
            DateTime d = _model.JsonInputData.RunControl.Timing.BaseDate;
            
            using (var sw = new StreamWriter(filePath))
            {
                sw.WriteLine("C  {0} - SPATIALLY VARIABLE SMAGORINSKY AND BACKGROUND DIFFUSIVITY - Version: {1}", "ahmap.inp", EFDC_Data.Version);

                sw.WriteLine("C1    Not Used");
                sw.WriteLine("      999    999   999.0  999.0   999.0   999.0   999.0   999.0");

                sw.WriteLine("C2    DIFFUSION AND DISPERSION Limiting PARAMETERS");
                sw.WriteLine("C2    xxxxx xxxxx  xxxxx   xxxx    ADCOEFF     ABMAX");
                // F2 formatting prints adcoeff as 0.90 and abmax 0.001 as 0.00 on this line, while
                // the per-cell list uses F3 and prints 0.001.
                sw.WriteLine("      999   999.0  999.0   999      " + adcoeff.ToString("F2") + "          " + abmax.ToString("F2"));

                sw.WriteLine("C3    Hyd file name and IDAYS PARAMETERS");
                sw.WriteLine("C3    xxxx xxxxxx xxxxxx   xxxxx   Hyd File Name  xxxxxx  xxxx    IDAYS");
                sw.WriteLine("      4   999    999.0   999.0 efdc_evralix_wasp.hyd    999      999     0");

                sw.WriteLine("C4    Not Used ");
                sw.WriteLine("C4    xxxx   xxxxxx    xxxxxx     xxxxx      xxxxxx     xxxxx");
                sw.WriteLine("      999.0   999      999.0      999.0      999.0      999.0");

                sw.WriteLine("C5    Not Used ");
                sw.WriteLine("C5    iyear   imon     iday");
                // Writes the base date as a four-digit year and a zero-padded two-digit month and
                // day, separated by spaces.
                sw.WriteLine("      " + d.ToString("yyyy") + "   " + d.ToString("MM") + "     " + d.ToString("dd"));

                sw.WriteLine("ADCOEFF - coefficient that limit the max dispersion flux to a fraction of the volume divided by the time step");
                sw.WriteLine("ABMAX - global maximum dispersion in m2/s - this set an upper limit on the vertical dispersion ");
                sw.WriteLine("IDAYS - number of reference time periods, usually days, after the simulation starts to start writing to hydfil");

                sw.WriteLine("C5 list of cell specific ABmax; overrides global ABMAX for cells listed; ABMAX for all cells writen out to ABmax.txt file");
                sw.WriteLine("C5  I    J    ABmax");
                foreach (Cell c in _model.Grid.Cells)
                    sw.WriteLine(" {0,9:D} {1,9:D} {2,9:F3}", c.Col, c.Row, abmax);
            }
        }
    }
}
