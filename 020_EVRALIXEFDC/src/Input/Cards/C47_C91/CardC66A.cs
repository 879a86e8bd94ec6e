/*
 * Reads and writes the control line for concentration data assimilation: a location count, a
 * weighting factor and seven flags, one per class. Read stores the count and then allocates
 * thirteen per-location arrays in model.Dummy at that size. CardC66B fills and writes those arrays
 * row by row, so this card must be read first. Read and Write use the same token order: count,
 * weight, then the seven flags.
 */
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C66A — concentration data assimilation header.
    /// </summary>
    public class CardC66A : EfdcCard
    {
        public override string CardId => "C66A";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C66A CONCENTRATION DATA ASSIMILATION (INTACTIVE)");
            sw.WriteLine("*");
            sw.WriteLine("*  NLCDA: NUMBER OF HORIZONTAL LOCATIONS FOR DATA ASSIMILATION");
            sw.WriteLine("*  TSCDA: WEIGHTING FACTOR, 0 to 1, 1 = FULL ASSIMILATION");
            sw.WriteLine("*  ISCDA: 1 FOR CONCENTRATION DATA ASSIMILATION VALUES (NC=1,7)");
            sw.WriteLine("*");
            sw.WriteLine("C66A  NLCDA   TSCDA   ISCDA");
            return sw.ToString();
        }

        public override void Write(CardWriteContext ctx)
        {
            Model model = ctx.Model;
            StreamWriter line = ctx.Writer;
            // Every field is 7 characters wide, and the first gets the shared indent so the
            // columns line up under the header.
            int strWidth = 7;

            string d5 = MasterWrite.FormatInt(strWidth);
            string e = MasterWrite.FormatExpG(strWidth);

            line.Write(MasterWrite.formatIndent + d5, model.Dummy.NLCDA);
            line.Write(e, model.Dummy.TSCDA);

            // Exactly seven flags are written; on read they come from tokens 2 through 8.
            for (int nc = 0; nc < 7; nc++)
                line.Write(d5, model.Dummy.ISCDA[nc]);

            line.WriteLine();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string inputLine = ctx.Lines[ctx.Index];
            int failureCount = 0;

            // The pre-increment steps from the header line to the data line and leaves the cursor
            // on the line just used.
            int tokenCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] tokens, out _);
            // A line with fewer than three tokens is logged with code 1. Any exception inside the
            // try, from parsing or from indexing tokens, is logged with code 2.
            if (tokenCount >= 3)
            {
                try
                {
                    // The count and the weight pass their current values as the second argument,
                    // while the flags pass 0.
                    model.Dummy.NLCDA = Parse.ParseInt(tokens[0], model.Dummy.NLCDA);
                    model.Dummy.TSCDA = Parse.ParseDblSafe(tokens[1], model.Dummy.TSCDA);
                    for (int nc = 0; nc < 7; nc++)
                        model.Dummy.ISCDA[nc] = Parse.ParseInt(tokens[2 + nc], 0);

                    // The arrays are replaced, not resized, so any earlier C66B values are
                    // dropped. A count of 0 gives empty arrays and C66B then reads no rows; a
                    // negative count throws here and is logged with code 2.
                    model.Dummy.ITPCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.IDIRCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.ICDA = new int[model.Dummy.NLCDA];
                    model.Dummy.JCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.ICCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.JCCDA = new int[model.Dummy.NLCDA];
                    model.Dummy.NS = new int[model.Dummy.NLCDA];
                    model.Dummy.NT = new int[model.Dummy.NLCDA];
                    model.Dummy.ND = new int[model.Dummy.NLCDA];
                    model.Dummy.NSF = new int[model.Dummy.NLCDA];
                    model.Dummy.NTX = new int[model.Dummy.NLCDA];
                    model.Dummy.NSD = new int[model.Dummy.NLCDA];
                    model.Dummy.NSN = new int[model.Dummy.NLCDA];
                }
                catch
                {
                    failureCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                failureCount++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }

            // A checkin is recorded only when neither branch logged a failure.
            if (failureCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
    }
}
