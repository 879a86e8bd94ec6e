/*
 * Reads and describes the C21B card, which lists one water-surface-elevation assimilation location
 * per row. Read runs only in the EFDC_GVC dialect and relies on the NLWSEDA value set by C21A. It
 * allocates four parallel arrays of that length and fills slot k from the k-th row after the
 * header, advancing the shared line index once per row.
 */
using System;
using System.IO;

using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// C21B card — water surface elevation data assimilation.
    /// Only read under the EFDC_GVC dialect.
    /// </summary>
    public class CardC21B : EfdcCard
    {
        public override string CardId => "C21B";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C21B WATER SURFACE ELEVATION DATA ASSIMILATION  (NO DATA IS ISWESDA=0)");
            sw.WriteLine("*");
            sw.WriteLine("*      IWSEDA:     I CELL INDEX FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
            sw.WriteLine("*      JWSEDA:     J CELL INDEX FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
            sw.WriteLine("*      NWSESERA:     TIME SERIES ID FOR WATER SURFACE ELEVATION ASSIMILATION");
            sw.WriteLine("*      TSWSEA:       WEIGHTING FACTOR, 0. -1., 1. = FULL ASSIMILATION");
            sw.WriteLine("*");
            sw.WriteLine("C21B ICWSEDA   JCWSEDA  NWSESERA  TSWSEDA");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            string comments;
            string s = ctx.Lines[ctx.Index];
            string[] items;
            int n;
            int ccnt = 0;

            Model mdl = ctx.Model;

            // Only applicable under EFDC_GVC dialect.
            if (!mdl.IsEFDC_GVC)
                return;

            // The arrays are replaced on each read, so earlier values are dropped. With NLWSEDA =
            // 0 the arrays are empty and no lines are consumed.
            mdl.LegacyData.IWSEDA = new int[mdl.LegacyData.NLWSEDA];
            mdl.LegacyData.JWSEDA = new int[mdl.LegacyData.NLWSEDA];
            mdl.LegacyData.NWSESERA = new int[mdl.LegacyData.NLWSEDA];
            mdl.LegacyData.TSWSEA = new double[mdl.LegacyData.NLWSEDA];
            if (mdl.LegacyData.NLWSEDA > 0)
                for (int k = 0; k < mdl.LegacyData.NLWSEDA; k++)
                {
                    // Each pre-increment moves ctx.Index to the next row, so after the loop it
                    // rests on the last row read. For example, NLWSEDA = 2 moves it from the
                    // header to the second data row.
                    n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out items, out comments, true);
                    // A row needs four fields: I, J, series ID and weight. A shorter row logs code
                    // 1 and leaves that slot at its zero default.
                    if (n >= 4)
                    {
                        try
                        {
                            // Freshly allocated arrays hold 0 and 0.0, and those are the values
                            // passed as the second arguments here.
                            mdl.LegacyData.IWSEDA[k] = Common.Parse.ParseInt(items[0].ToString(), mdl.LegacyData.IWSEDA[k]);
                            mdl.LegacyData.JWSEDA[k] = Common.Parse.ParseInt(items[1].ToString(), mdl.LegacyData.JWSEDA[k]);
                            mdl.LegacyData.NWSESERA[k] = Common.Parse.ParseInt(items[2].ToString(), mdl.LegacyData.NWSESERA[k]);
                            mdl.LegacyData.TSWSEA[k] = Common.Parse.ParseDblSafe(items[3].ToString(), mdl.LegacyData.TSWSEA[k]);
                        }
                        catch
                        {
                            // A parse exception logs code 2 with k + 1, the 1-based row number,
                            // and the loop continues with the next row.
                            ccnt++;
                            InputMaster.AddToErrorLog(ctx.CardId, k + 1, 2);
                        }
                    }
                    else
                    {
                        ccnt++;
                        InputMaster.AddToErrorLog(ctx.CardId, k + 1, 1);
                    }
                }
        }
    }
}
