/*
 * Reads the biological settings card. The first three fields go into the shellfish module, which
 * is created here if it does not exist yet. The zooplankton flag goes into the water quality
 * module, but only when the row is long enough to hold it. Field position decides every value; no
 * header text is checked.
 */
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC22B : EfdcCard
    {

        public override string CardId => "C22B";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C22B BIOLOGICAL MODEL SETTINGS");
            writer.WriteLine("*");
            writer.WriteLine("*  NSF:      NUMBER OF SHELLFISH SPECIES");
            writer.WriteLine("*  ISFFARM:  FLAG TO SIMULATE SHELLFISH FARM (1=ON, 0=OFF, DEFAULT = 0)");
            writer.WriteLine("*  NSFCELLS: NUMBER OF MODEL GRID CELLS FOR AQUA-FARMING");
            writer.WriteLine("*  NALG:     NUMBER OF ALGAE GROUPS");
            writer.WriteLine("*  IZOOP:    FLAG TO SIMULATE ZOOPLANKTON (1=ON, 0=OFF, DEFAULT = 0)");
            writer.WriteLine("*  NZOOP:    NUMBER OF ZOOPLANKTON GROUPS");
            writer.WriteLine("*");
            writer.WriteLine("C22B    NSF ISFFARM NSFCELLS   NALG   NZOOP    IZOOP");

            return writer.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model efdc = ctx.Model;

            string cardTypeObject = "";
            string[] data;
            string line = ctx.Lines[ctx.Index];
            int dim = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out cardTypeObject);

            int countErrors = 0;
            // At least three fields are required, for NSF, ISFFARM and NSFCELLS. NALG and NZOOP,
            // at data[3] and data[4], are not read.
            if (dim > 2)
            {
                try
                {
                    int loadSnl = EVRALIX.Common.Parse.ParseInt(data[0], 0, "");
                    int algrOn = EVRALIX.Common.Parse.ParseInt(data[1], 0, "");
                    int loadNsfc = EVRALIX.Common.Parse.ParseInt(data[2], 0, "");

                    if (efdc.SFLModule == null)
                        efdc.SFLModule = new ShellfishModule(efdc);

                    // Any ISFFARM value above 0 enables the farm. For example, 1 gives true, while
                    // 0 or a negative value gives false.
                    efdc.SFLModule.FarmEnabled = algrOn > 0;
                    efdc.SFLModule.NSF = loadSnl;
                    efdc.SFLModule.NSFCELLS = loadNsfc;
                    // IZOOP is the sixth column, data[5], so it is read only when the row has six
                    // or more fields.
                    if (dim > 5)
                    {
                        int izoop = EVRALIX.Common.Parse.ParseInt(data[5], 0, "");
                        efdc.WQModule.SubModules.Zoop.Enabled = izoop > 0;
                    }
                }
                catch
                {
                    countErrors++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }

                // Check-in is recorded once the field count passed, even if parsing threw.
                InputMaster.AddToCheckin(ctx.CardId);
            }
            else
            {
                countErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
        }

        public override void Write(CardWriteContext ctx)
        {
        }
    }
}
