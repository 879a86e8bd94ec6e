/*
 * Reads and writes the C71B food chain output control card, one data line of four values stored on
 * the food chain linkage settings. ShouldRead limits reading to certain model variants. Read and
 * Write handle the values in header order: two integers followed by two doubles.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    public class CardC71B : EfdcCard
    {
        public override string CardId { get => "C71B"; }
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C71B FOOD CHAIN MODEL OUTPUT CONTROL");
            sw.WriteLine("*");
            sw.WriteLine("*     ISFDCH: 1 TO WRITE OUTPUT FOR HOUSATONIC RIVER FOOD CHAIN MODEL");
            sw.WriteLine("*     NFDCHZ:   NUMBER OF SPATIAL ZONES");
            sw.WriteLine("*     HBFDCH:   AVERAGING DEPTH FOR TOP PORTION OF BED (METERS)");
            sw.WriteLine("*     TFCAVG:   TIME AVERAGING INTERVAL FOR FOOD CHAIN OUTPUT (SECONDS)");
            sw.WriteLine("*");
            sw.WriteLine("C71B ISFDCH  NFDCHZ  HBFDCH  TFCAVG");
            return sw.ToString();
        }

        /// <summary>
        /// Only IsEFDC_GVC models, or GenEVRALIX 3, read this card. Otherwise FoodChain keeps its
        /// prior values. Write has no matching check in this class.
        /// </summary>
        public override bool ShouldRead(CardReadContext ctx)
        {
            return ctx.Model.IsEFDC_GVC || ctx.Model.GenEVRALIX == 3;
        }

        /// <summary>
        /// Requires at least four values (n &gt; 3); a shorter line logs code 1, assigns nothing
        /// and records no check-in.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            string line = ctx.Lines[ctx.Index];
            int error = 0;
            ctx.Index++;
            int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);
            if (n > 3)
            {
                try
                {
                    // Option and NumberOfZones are integers; TopBedThickness (metres, per the
                    // header) and Interval (seconds) are doubles.
                    model.JsonInputData.Linkages.FoodChain.Option = Parse.ParseInt(data[0], model.JsonInputData.Linkages.FoodChain.Option);
                    model.JsonInputData.Linkages.FoodChain.NumberOfZones = Parse.ParseInt(data[1], model.JsonInputData.Linkages.FoodChain.NumberOfZones);
                    model.JsonInputData.Linkages.FoodChain.TopBedThickness = Parse.ParseDblSafe(data[2], model.JsonInputData.Linkages.FoodChain.TopBedThickness);
                    model.JsonInputData.Linkages.FoodChain.Interval = Parse.ParseDblSafe(data[3], model.JsonInputData.Linkages.FoodChain.Interval);
                }
                catch
                {
                    // Values assigned before the failing one stay updated.
                    error++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                }
            }
            else
            {
                error++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
            }

            if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            int numSp = 7;
            string fs = MasterWrite.FormatInt(numSp);
            // The two double fields use FormatExpG at the same seven-character width as the
            // integer columns.
            string fe = MasterWrite.FormatExpG(numSp);

            // Output order matches the header: ISFDCH, NFDCHZ, HBFDCH, TFCAVG.
            sw.Write(MasterWrite.formatIndent + fs, model.JsonInputData.Linkages.FoodChain.Option);
            sw.Write(fs, model.JsonInputData.Linkages.FoodChain.NumberOfZones);
            sw.Write(fe, model.JsonInputData.Linkages.FoodChain.TopBedThickness);
            sw.Write(fe, model.JsonInputData.Linkages.FoodChain.Interval);
            sw.WriteLine();
        }
    }
}
