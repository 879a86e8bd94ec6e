/*
 * Reads and writes one data assimilation location row for each location counted by CardC66A,
 * filling the per-location arrays that card allocated. Each row holds the assimilation type, the
 * indices of the receiving and providing cells, and seven trailing integers. GVC models add one
 * extra direction column. Read and Write branch on the same IsEFDC_GVC flag, so rows go out with
 * the same 12 columns, or 13 for GVC, that they were read with.
 */
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C66B — data assimilation location definitions.
    /// IDIRCDA is present only for GVC models.
    /// </summary>
    public class CardC66B : EfdcCard
    {
        public override string CardId => "C66B";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C66B CONCENTRATION DATA ASSIMILATION (INTACTIVE)");
            sw.WriteLine("*");
            sw.WriteLine("*  ITPCDA: 0 ASSIMILATED DATA FROM TIME SERIES");
            sw.WriteLine("*          1 ASSIMILATED DATA FROM ANOTHER CELL IN GRID");
            sw.WriteLine("*    ICDA: I INDEX OF CELL ASSIMILATING DATA");
            sw.WriteLine("*    JCDA: J INDEX OF CELL ASSIMILATING DATA");
            sw.WriteLine("*   ICCDA: I INDEX OF CELL PROVIDING DATA, ITPCDA=1");
            sw.WriteLine("*   JCCDA: J INDEX OF CELL PROVIDING DATA, ITPCDA=1");
            sw.WriteLine("*  NCSERA:   ID OF TIME SERIES PROVIDING DATA");
            sw.WriteLine("*");
            sw.WriteLine("C66B ITPCDA    ICDA    JCDA   ICCDA   JCCDA      NS      NT      ND     NSF     NTX     NSD     NSN");
            return sw.ToString();
        }

        public override void Write(CardWriteContext ctx)
        {
            Model model = ctx.Model;
            StreamWriter line = ctx.Writer;
            int strWidth = 7;

            string d5 = MasterWrite.FormatInt(strWidth);
            // Only the first column gets the indent; the rest are plain integer fields 7
            // characters wide.
            string f = MasterWrite.formatIndent + d5;

            // One line is written for each location: the last field uses WriteLine, so the card
            // emits exactly NLCDA lines, and none when NLCDA is 0.
            for (int i = 0; i < model.Dummy.NLCDA; i++)
            {
                line.Write(f, model.Dummy.ITPCDA[i]);
                line.Write(d5, model.Dummy.ICDA[i]);
                line.Write(d5, model.Dummy.JCDA[i]);
                line.Write(d5, model.Dummy.ICCDA[i]);
                line.Write(d5, model.Dummy.JCCDA[i]);
                // The direction column sits between JCCDA and NS, so in GVC files every later
                // column moves one place to the right.
                if (model.IsEFDC_GVC) line.Write(d5, model.Dummy.IDIRCDA[i]);
                line.Write(d5, model.Dummy.NS[i]);
                line.Write(d5, model.Dummy.NT[i]);
                line.Write(d5, model.Dummy.ND[i]);
                line.Write(d5, model.Dummy.NSF[i]);
                line.Write(d5, model.Dummy.NTX[i]);
                line.Write(d5, model.Dummy.NSD[i]);
                line.WriteLine(d5, model.Dummy.NSN[i]);
            }
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string inputLine = ctx.Lines[ctx.Index];
            int failureCount = 0;

            // One data line is read per location. The cursor is pre-incremented on each pass, so
            // after the loop it rests on the last row read.
            for (int n = 0; n < model.Dummy.NLCDA; n++)
            {
                int tokenCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] tokens, out _);
                // At least twelve tokens, the non-GVC row width, must be present. A shorter row is
                // logged with code 1 and that row's entries keep their current values, which are 0
                // straight after C66A allocates.
                if (tokenCount > 11)
                {
                    try
                    {
                        // Each field passes its current array entry as the second argument to
                        // ParseInt.
                        model.Dummy.ITPCDA[n] = Parse.ParseInt(tokens[0], model.Dummy.ITPCDA[n]);
                        model.Dummy.ICDA[n] = Parse.ParseInt(tokens[1], model.Dummy.ICDA[n]);
                        model.Dummy.JCDA[n] = Parse.ParseInt(tokens[2], model.Dummy.JCDA[n]);
                        model.Dummy.ICCDA[n] = Parse.ParseInt(tokens[3], model.Dummy.ICCDA[n]);
                        model.Dummy.JCCDA[n] = Parse.ParseInt(tokens[4], model.Dummy.JCCDA[n]);

                        // GVC rows carry IDIRCDA at token 5, so every later field comes from one
                        // token further right: NSN is tokens[12] here and tokens[11] in the other
                        // branch.
                        if (model.IsEFDC_GVC)
                        {
                            model.Dummy.IDIRCDA[n] = Parse.ParseInt(tokens[5], model.Dummy.IDIRCDA[n]);
                            model.Dummy.NS[n] = Parse.ParseInt(tokens[6], model.Dummy.NS[n]);
                            model.Dummy.NT[n] = Parse.ParseInt(tokens[7], model.Dummy.NT[n]);
                            model.Dummy.ND[n] = Parse.ParseInt(tokens[8], model.Dummy.ND[n]);
                            model.Dummy.NSF[n] = Parse.ParseInt(tokens[9], model.Dummy.NSF[n]);
                            model.Dummy.NTX[n] = Parse.ParseInt(tokens[10], model.Dummy.NTX[n]);
                            model.Dummy.NSD[n] = Parse.ParseInt(tokens[11], model.Dummy.NSD[n]);
                            model.Dummy.NSN[n] = Parse.ParseInt(tokens[12], model.Dummy.NSN[n]);
                        }
                        else
                        {
                            model.Dummy.NS[n] = Parse.ParseInt(tokens[5], model.Dummy.NS[n]);
                            model.Dummy.NT[n] = Parse.ParseInt(tokens[6], model.Dummy.NT[n]);
                            model.Dummy.ND[n] = Parse.ParseInt(tokens[7], model.Dummy.ND[n]);
                            model.Dummy.NSF[n] = Parse.ParseInt(tokens[8], model.Dummy.NSF[n]);
                            model.Dummy.NTX[n] = Parse.ParseInt(tokens[9], model.Dummy.NTX[n]);
                            model.Dummy.NSD[n] = Parse.ParseInt(tokens[10], model.Dummy.NSD[n]);
                            model.Dummy.NSN[n] = Parse.ParseInt(tokens[11], model.Dummy.NSN[n]);
                        }
                    }
                    catch
                    {
                        // A throw partway through a row leaves the fields parsed before it already
                        // updated, and the later rows are still read.
                        failureCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                    }
                }
                else
                {
                    failureCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                }

                // This check sits inside the loop, so a checkin is recorded once per row until the
                // first failure; after that, no later row adds one.
                if (failureCount == 0)
                    InputMaster.AddToCheckin(ctx.CardId);
            }
        }
    }
}
