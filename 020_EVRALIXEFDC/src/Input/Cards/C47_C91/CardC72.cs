/*
 * Reads and writes the C72 Explorer linkage card, holding its values on model.Linkage. Read picks
 * a four-value or three-value layout, maps ISPPH = 100 to the high-frequency domain flag, and then
 * clamps ISPPH into the range 1 to 5. The clamp can in turn switch on shellfish larvae contour
 * output, which C71 later writes. Write restores 100 from the flag, so that input value survives a
 * read and write even though the stored ISPPH was clamped.
 */
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    public class CardC72 : EfdcCard
    {
        public override string CardId { get => "C72"; }
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C72 CONTROLS FOR EFDC+ EXPLORER LINKAGE");
            sw.WriteLine("*");
            sw.WriteLine("*  ISPPH:  >0  TO WRITE FILE FOR EFDC+ EXPLORER LINKAGE (EE_WS.OUT, EE_VEL.OUT, EE_WC.OUT)");
            sw.WriteLine("*         100  TO ACTIVATE THE HIGH FREQUENCY DOMAIN OUTPUT READING SNAPSHOT.INP");
            sw.WriteLine("*  NPPPH:      NUMBER OF WRITES PER REFERENCE TIME PERIOD");
            sw.WriteLine("*  ISBEXP:  0  DO NOT WRITE SEDIMENT BED RESULTS TO EE_BED.OUT");
            sw.WriteLine("*          >0  WRITE TO EE_BED EVERY ISBEXP EE LINKAGE SNAPSHOTS");
            sw.WriteLine("*");
            sw.WriteLine("C72   ISPPH   NPPPH  ISBEXP NRPEMEE");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            string line = ctx.Lines[ctx.Index];
            int error = 0;
            ctx.Index++;
            int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);

            try
            {
                // Four values are read for the listed model variants or when the header text
                // contains IPPHXY; otherwise three are read and IPPHXY keeps its previous value.
                if (model.IsEFDC_TT || model.IsEFDC_GVC || model.GenEVRALIX == 3 || line.Contains("IPPHXY"))
                {
                    model.Linkage.ISPPH = Parse.ParseInt(data[0], model.Linkage.ISPPH);
                    // NPPPH goes through GetNPPPH and SetNPPPH rather than a field, with the
                    // current value passed as the second argument.
                    int npppeh = Parse.ParseInt(data[1], model.Linkage.GetNPPPH());
                    model.Linkage.SetNPPPH(npppeh);
                    model.Linkage.ISRPPH = Parse.ParseInt(data[2], model.Linkage.ISRPPH);
                    model.Linkage.IPPHXY = Parse.ParseInt(data[3], model.Linkage.IPPHXY);
                }
                else
                {
                    model.Linkage.ISPPH = Parse.ParseInt(data[0], model.Linkage.ISPPH);
                    int npppeh = Parse.ParseInt(data[1], model.Linkage.GetNPPPH());
                    model.Linkage.SetNPPPH(npppeh);
                    model.Linkage.ISRPPH = Parse.ParseInt(data[2], model.Linkage.ISRPPH);
                }

                // This test must come before the clamp below, which turns 100 into 1.
                if (model.Linkage.ISPPH == 100) model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable = true;

                // Values above 5, including 100, become 1 without a warning.
                if (model.Linkage.ISPPH > 5)
                {
                    model.Linkage.ISPPH = 1;
                }

                // Zero or a negative value becomes 1, and a warning is logged.
                if (model.Linkage.ISPPH < 1)
                {
                    model.Linkage.ISPPH = 1;
                    LimitedLogger.Log($"Warning: ISPPH in C72 card is updated from 0 to 1.");
                }

                // After the clamps, ISPPH is 1 whenever the input was 0 or below, exactly 1, or
                // above 5; index 3 is the SFL row in C71, so this sets that row's flag and its
                // format to 3.
                if (model.Linkage.ISPPH == 1 || model.Linkage.IPPHXY == 3)
                {
                    model.JsonInputData.Linkages.ResidualTransport.ScalarContours.ShellfishLarvae.Format = 3;
                    model.Dummy.ISSPH[3] = 1;
                }
            }
            catch
            {
                error++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }

            if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            int numSp = 7;
            string fs = MasterWrite.FormatInt(numSp);
            // As in C71's Write, ISPPH is set back to 100 in the model when the high-frequency
            // domain is enabled.
            if (model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable) model.Linkage.ISPPH = 100;

            sw.Write(MasterWrite.formatIndent + fs, model.Linkage.ISPPH);
            sw.Write(fs, model.Linkage.GetNPPPH());
            sw.Write(fs, model.Linkage.ISRPPH);
            // Four values are always written, so an input read in the three-value layout is
            // written back in the four-value layout.
            sw.WriteLine(fs, model.Linkage.IPPHXY);
        }
    }
}
