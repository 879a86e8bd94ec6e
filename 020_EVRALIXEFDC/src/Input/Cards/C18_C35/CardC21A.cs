/*
 * Reads and describes the C21A card, which holds the counts for water-surface-elevation and
 * velocity data assimilation. PreScan inspects the header line first and may switch the model to
 * the EFDC_GVC dialect; Read does nothing unless that flag is set. Read parses one data line into
 * LegacyData. Its NLWSEDA value later sizes the C21B arrays, so C21A has to be read before C21B.
 */
using System;
using System.IO;

using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// C21A card — water surface elevation and velocity data assimilation.
    /// Only read under the EFDC_GVC dialect.
    /// </summary>
    public class CardC21A : EfdcCard
    {
        public override string CardId => "C21A";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C21A WATER SURFACE ELEVATION AND VELOCITY DATA ASSIMILATION");
            sw.WriteLine("*");
            sw.WriteLine("*      ISWSEDA:  1 FOR WATER SURFACE ELEVATION DATA ASSIMILATION");
            sw.WriteLine("*      NLWSEDA:    NUMBER OF LOCATIONS FOR WATER SURFACE ELEVATION ASSIMILATION");
            sw.WriteLine("*      ISUVDA:   1 FOR BAROTROPIC VELOCITY DATA ASSIMILATION");
            sw.WriteLine("*                2 FOR LAYERED VELOCITY DATA ASSIMILATION");
            sw.WriteLine("*      NLUVDA:     NUMBER OF LOCATIONS FOR VELOCITY DATA ASSIMILATION");
            sw.WriteLine("*      NUVSER:     NUMBER OF HORIZONTAL VELOCITY VECTOR TIME SERIES");
            sw.WriteLine("*");
            sw.WriteLine("C21A ISWSEDA  NLWSEDA  ISUVDA  NLUVDA  NUVSER");
            return sw.ToString();
        }

        /// <summary>
        /// Runs on the header line before the card is read. Both ISWSEDA and ISUVDA must appear
        /// after the first character, so a line that starts with either name does not match. A
        /// match marks the file as the EFDC_GVC dialect and clears the EVRALIX flags.
        /// </summary>
        public override void PreScan(string headerLine, PreScanContext ctx)
        {
            if (headerLine.IndexOf("ISWSEDA") > 0 && headerLine.IndexOf("ISUVDA") > 0)
            {
                ctx.Model.IsEFDC_GVC = true;
                ctx.Model.IsEFDC_EVRALIX = false;
                ctx.Model.GenEVRALIX = -1;
            }
        }

        public override void Read(CardReadContext ctx)
        {
            Model mdl = ctx.Model;
            // Outside the EFDC_GVC dialect the card is skipped entirely, and ctx.Index is left on
            // the header line.
            if (!mdl.IsEFDC_GVC)
                return;

            string comments;
            string s = ctx.Lines[ctx.Index];
            string[] items;
            // The pre-increment moves the shared index from the header to the data line and leaves
            // it there, so the next card starts after this line.
            int n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out items, out comments, true);
            int ccnt = 0;
            if (n >= 5)
            {
                try
                {
                    // Fields 1 through 4 are parsed, and each call gets the current LegacyData
                    // value as its second argument.
                    mdl.LegacyData.NLWSEDA = Common.Parse.ParseInt(items[1], mdl.LegacyData.NLWSEDA);
                    mdl.LegacyData.ISUVDA = Common.Parse.ParseInt(items[2], mdl.LegacyData.ISUVDA);
                    mdl.LegacyData.NLUVDA = Common.Parse.ParseInt(items[3], mdl.LegacyData.NLUVDA);
                    mdl.LegacyData.NUVSER = Common.Parse.ParseInt(items[4], mdl.LegacyData.NUVSER);
                    // Negative location counts are clamped to 0. C21B allocates arrays of length
                    // NLWSEDA, and a negative length would throw there.
                    if (mdl.LegacyData.NLWSEDA < 0)
                        mdl.LegacyData.NLWSEDA = 0;
                    if (mdl.LegacyData.NLUVDA < 0)
                        mdl.LegacyData.NLUVDA = 0;
                }
                catch
                {
                    ccnt++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                }
            }
            else
            {
                ccnt++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
            }
            // The card is checked in only when neither error path has run.
            if (ccnt == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
    }
}
