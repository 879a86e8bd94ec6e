/*
 * Reads and writes the C73 residual velocity vector card, one data line of integers stored on
 * model.Dummy. Read chooses a four-value or three-value layout the same way C72 does. It then may
 * clear ISVPH depending on Linkage.ISPPH, so its result depends on whether C72 has already been
 * read.
 */
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    public class CardC73 : EfdcCard
    {
        public override string CardId { get => "C73"; }
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C73  CONTROLS FOR HORIZONTAL PLANE RESIDUAL VELOCITY VECTOR PLOTTING");
            sw.WriteLine("*");
            sw.WriteLine("*  ISVPH:    NOT USED");
            sw.WriteLine("*            NOT USED");
            sw.WriteLine("*  NPVPH:    NOT USED");
            sw.WriteLine("*  ISRVPH: 1 TO WRITE FILE FOR RESIDUAL VELOCITY PLOTTING IN");
            sw.WriteLine("*            HORIZONTAL PLANE");
            sw.WriteLine("*  IVPHXY:   NOT USED");
            sw.WriteLine("*            NOT USED");
            sw.WriteLine("*            NOT USED");
            sw.WriteLine("*            NOT USED");
            sw.WriteLine("*");
            sw.WriteLine("C73   ISVPH   NPVPH  ISRVPH  IVPHXY");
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
                // The fourth value, IVPHXY, is read for the listed variants or when the header
                // contains IVPHXY; otherwise it keeps its previous value.
                if (model.IsEFDC_TT || model.IsEFDC_GVC || model.GenEVRALIX == 3 || line.Contains("IVPHXY"))
                {
                    model.Dummy.ISVPH = Parse.ParseInt(data[0], model.Dummy.ISVPH);
                    model.Dummy.NPVPH = Parse.ParseInt(data[1], model.Dummy.NPVPH);
                    model.Dummy.ISRVPH = Parse.ParseInt(data[2], model.Dummy.ISRVPH);
                    model.Dummy.IVPHXY = Parse.ParseInt(data[3], model.Dummy.IVPHXY);
                }
                else
                {
                    model.Dummy.ISVPH = Parse.ParseInt(data[0], model.Dummy.ISVPH);
                    model.Dummy.NPVPH = Parse.ParseInt(data[1], model.Dummy.NPVPH);
                    model.Dummy.ISRVPH = Parse.ParseInt(data[2], model.Dummy.ISRVPH);
                }

                // ISVPH is zeroed only when ISPPH is 0, ISVPH is positive and IVPHXY is 3; a C72
                // read that reaches its clamps leaves ISPPH at 1 or more, so after such a read
                // this reset does not fire.
                if (model.Linkage.ISPPH == 0 && model.Dummy.ISVPH > 0 && model.Dummy.IVPHXY == 3) model.Dummy.ISVPH = 0;
            }
            catch
            {
                // n is not checked, so an index past the parsed values throws and is logged here
                // as code 2.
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
            // Indent plus the integer format, used only for the first value.
            string indent = MasterWrite.formatIndent + fs;

            sw.Write(indent, model.Dummy.ISVPH);
            sw.Write(fs, model.Dummy.NPVPH);
            sw.Write(fs, model.Dummy.ISRVPH);
            sw.WriteLine(fs, model.Dummy.IVPHXY);
        }
    }
}
