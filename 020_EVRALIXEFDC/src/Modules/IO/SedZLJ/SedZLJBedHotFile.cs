/*
 * Loads the SEDZLJ bed state from sedbed_hot.sdf on a continuation restart and never writes it.
 * ReadCore first pulls every whitespace-separated token of the file into one flat array. It then
 * walks a single running index through that array, section by section, with cells outermost,
 * layers inside them and classes innermost. Along the way it fills the sediment module's initial
 * wet density, layer mass and class fraction arrays. Each section's order and size must match the
 * file exactly, because one miscount shifts every later value.
 */
using System;
using System.IO;
using EVRALIX.Common.Extensions;

namespace EVRALIX.EFDC.Modules.IO.SedZLJ
{
    public class SedZLJBedHotFile : ModuleFileBase
    {
        private readonly SedZLJModule _module;
        private readonly Model _model;
        public override string FileName => "sedbed_hot.sdf";
        /// <summary>
        /// Reading needs both a positive IHTSTRT and a run set up as a continuation restart.
        /// </summary>
        public override bool ShouldRead => _module.IHTSTRT > 0 && _model.JsonInputData.RunControl.RestartOptions.Continuation;
        public override bool ShouldWrite => false;

        public SedZLJBedHotFile(SedZLJModule module, Model model)
        {
            _module = module;
            _model = model;
        }

        protected override void ReadCore(string filePath)
        {
            string[] lines;
            string rdLine = "";

            float tmpFloat;
            int LC = _model.Grid.LC;
            // RowLength sizes the token buffer at six values per cell, plus three per layer and
            // one per layer and class; for example, LC = 10, KB = 3 and ClassCount = 2 give 10 *
            // (6 + 9 + 6) = 210.
            int RowLength = LC * (6 + 3 * _model.KB + _model.KB * _module.ClassCount);

            if (_model.SedimentModule.ControlData.BedloadOption > 0)
            {
                // Bedload adds one value per cell and sediment class, and chemical fate adds one
                // per cell and chem class; with one chem class the example grows to 210 + 20 + 10
                // = 240.
                RowLength = RowLength + LC * _module.ClassCount;
                if (_model.ChemFate.Enabled)
                {
                    RowLength = RowLength + LC * _model.ChemFate.ClassCount;
                }
            }

            string[] aRecord = new string[RowLength];
            int tmpIC = 0;
            int tmpIW = 0;
            // Count starts at -1 because it is incremented before each use, so the first token
            // lands at index 0.
            int Count = -1;
            SedimentBed bed = _model.SedimentBed;
            var sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            try
            {
                while (!sr.EndOfStream)
                {
                    rdLine = sr.ReadLine();
                    lines = rdLine.Split(EVRALIX.Common.SystemHelpers.StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    for (int n = 0; n < lines.Length; n++)
                    {
                        // Tokens are appended in file order whatever the line breaks, so only the
                        // token count fixes the layout; a file with more tokens than RowLength
                        // throws here.
                        Count++;
                        aRecord[Count] = lines[n];
                    }
                }
            }
            finally
            {
                sr?.Dispose();
            }

            // Reset so the section loops re-walk aRecord from its first token.
            Count = -1;
            for (int L = 0; L < _model.Grid.LC; L++)//A 
            {
                for (int K = 0; K < _model.KB; K++)
                {
                    Count++;
                    tmpIC = aRecord[Count].ParseTo(0);
                }
            }
            for (int L = 0; L < _model.Grid.LC; L++)//B 
            {
                Count++;
                tmpIW = aRecord[Count].ParseTo(0);
            }
            for (int L = 0; L < _model.Grid.LC; L++)//D 
            {
                Count++;
                tmpFloat = aRecord[Count].ParseTo(0.0f);
            }
            for (int L = 0; L < _model.Grid.LC; L++)//E
            {
                for (int K = 0; K < _model.KB; K++)
                {
                    Count++;
                    // Each cell lists its KB layers in turn, so the token for cell L and layer K
                    // sits at offset L * KB + K within the section.
                    _model.SedimentModule.WetDensityIC[L][K] = aRecord[Count].ParseTo(0.0f);
                }
            }
            for (int L = 0; L < _model.Grid.LC; L++)//F 
            {
                for (int K = 0; K < _model.KB; K++)
                {
                    Count++;
                    _model.SedimentModule.MassLayerIC[L][K] = aRecord[Count].ParseTo(0.0f);
                }
            }
            for (int L = 0; L < _model.Grid.LC; L++)//G H 
            {
                for (int K = 0; K < _model.KB; K++)
                {
                    for (int NX = 0; NX < _module.ClassCount; NX++)
                    {
                        Count++;
                        // The array is indexed class first, [NX][L][K], while the file keeps the
                        // class innermost.
                        _model.SedimentModule.FractionIC[NX][L][K] = aRecord[Count].ParseTo(0.0f);
                    }
                }
            }
            if (_model.SedimentModule.ControlData.BedloadOption > 0)
            {
                for (int L = 0; L < _model.Grid.LC; L++)//I 
                {
                    for (int NX = 0; NX < _module.ClassCount; NX++)
                    {
                        Count++;
                    }
                }

                if (_model.ChemFate.Enabled)
                {
                    for (int L = 0; L < _model.Grid.LC; L++)//J 
                    {
                        for (int NTOX = 0; NTOX < _model.ChemFate.ClassCount; NTOX++)
                        {
                            Count++;
                        }
                    }
                }
            }
        }

        protected override void WriteCore(string filePath, Constants.Enums.InputFormat format)
        {
        }
    }
}
