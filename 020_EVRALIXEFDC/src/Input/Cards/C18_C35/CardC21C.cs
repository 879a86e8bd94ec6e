/*
 * Reads the velocity data assimilation card, and only for a model flagged as the GVC variant. It
 * sizes eight per-location arrays on the legacy data to NLUVDA, then fills them one row at a time
 * from the lines after the header, eight fields per row in a fixed order. A row that is too short
 * or fails to parse is logged with its 1-based row number, and reading moves on to the next row.
 * GetHeader builds the comment block and the column title written above those rows.
 */
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    public class CardC21C : EfdcCard
    {

        public override string CardId => "C21C";

        #region Overrides of Card

        /// <summary>
        /// The text is built in a StringWriter and returned. The model and format arguments are not
        /// consulted, so every model gets the same header.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine("C21C VELOCITY DATA ASSIMILATION  (NO DATA IF ISUVDA=0)");
            writer.WriteLine("*");
            writer.WriteLine("*      IUVDA:    I CELL INDEX FOR VELOCITY DATA ASSIMILATION");
            writer.WriteLine("*      JUVDA:    J CELL INDEX FOR VELOCITY DATA ASSIMILATION");
            writer.WriteLine("*      NUVSERA:    TIME SERIES ID FOR VELOCITY DATA ASSIMILATION");
            writer.WriteLine("*      TSUVDA:     WEIGHTING FACTOR, 0.- 1., 1. = FULL ASSIMILATION");
            writer.WriteLine("*      FSUVDA:     IMPLICITNESS FACTOR, 0 EXPLICIT, 1 IMPLICIT");
            writer.WriteLine("*      IWUVDA:     0 NO ZONAL, 1 INVERSE ZONE, 2 INVERSE SQUARE ZONE");
            writer.WriteLine("*      IRUVDA:     I,J ZONE RADIUS OF INFLUENCE");
            writer.WriteLine("*      RRUVDA:     DX,DY ZONE RADIUS OF INFLUENCE (NONE ZERO TO USE)");
            writer.WriteLine("*");
            writer.WriteLine("C21C ICUVDA  JCUVDA  NUVSERA  TSUVDA  FSUVDA  IWUVDA  IRUVDA  RRUVDA");

            return writer.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            int dim, countErrors = 0;
            string[] data;
            string cardTypeObject = "";
            string line = ctx.Lines[ctx.Index];
            Model m = ctx.Model;
            // A model not flagged as GVC skips everything, and ctx.Index is not advanced, so no
            // data lines are consumed for this card.
            if (m.IsEFDC_GVC)
            {
                // The arrays are reallocated even when NLUVDA is zero. That leaves empty arrays
                // rather than keeping earlier contents.
                m.LegacyData.IUVDA = new int[m.LegacyData.NLUVDA];
                m.LegacyData.JUVDA = new int[m.LegacyData.NLUVDA];
                m.LegacyData.NUVSERA = new int[m.LegacyData.NLUVDA];
                m.LegacyData.TSUVDA = new double[m.LegacyData.NLUVDA];
                m.LegacyData.FSUVDA = new double[m.LegacyData.NLUVDA];
                m.LegacyData.IWUVDA = new int[m.LegacyData.NLUVDA];
                m.LegacyData.IRUVDA = new int[m.LegacyData.NLUVDA];
                m.LegacyData.RRUVDA = new double[m.LegacyData.NLUVDA];

                if (m.LegacyData.NLUVDA > 0)
                {
                    for (int i = 0; i < m.LegacyData.NLUVDA; i++)
                    {
                        // The pre-increment moves ctx.Index onto the next line before it is read,
                        // so after the loop the index points at the last row consumed; with NLUVDA
                        // = 3, the three lines after the header are read.
                        dim = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out cardTypeObject);

                        //do some error checking
                        if (dim >= 8)
                        {
                            try
                            {
                                // Each call passes the current element as its second argument, and
                                // in the freshly allocated arrays that element is 0 or 0.0.
                                m.LegacyData.IUVDA[i] = EVRALIX.Common.Parse.ParseInt(data[0].ToString(), m.LegacyData.IUVDA[i], "");
                                m.LegacyData.JUVDA[i] = EVRALIX.Common.Parse.ParseInt(data[1].ToString(), m.LegacyData.JUVDA[i], "");
                                m.LegacyData.NUVSERA[i] = EVRALIX.Common.Parse.ParseInt(data[2].ToString(), m.LegacyData.NUVSERA[i], "");
                                m.LegacyData.TSUVDA[i] = EVRALIX.Common.Parse.ParseDblSafe(data[3].ToString(), m.LegacyData.TSUVDA[i], "");
                                m.LegacyData.FSUVDA[i] = EVRALIX.Common.Parse.ParseDblSafe(data[4].ToString(), m.LegacyData.FSUVDA[i], "");
                                m.LegacyData.IWUVDA[i] = EVRALIX.Common.Parse.ParseInt(data[5].ToString(), m.LegacyData.IWUVDA[i], "");
                                m.LegacyData.IRUVDA[i] = EVRALIX.Common.Parse.ParseInt(data[6].ToString(), m.LegacyData.IRUVDA[i], "");
                                m.LegacyData.RRUVDA[i] = EVRALIX.Common.Parse.ParseDblSafe(data[7].ToString(), m.LegacyData.RRUVDA[i], "");
                            }
                            catch
                            {
                                // Code 2 is logged for an exception while parsing row i + 1.
                                // Fields of that row already stored before the failure keep their
                                // values.
                                countErrors++;
                                InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2, "efdc.inp");
                            }
                        }
                        else
                        {
                            countErrors++;
                            // Code 1 is logged for a row with fewer than eight fields, and that
                            // row's elements stay at zero.
                            InputMaster.AddToErrorLog(ctx.CardId, i + 1, 1, "efdc.inp");
                        }
                    }
                }
            }
        }

        #endregion
    }
}
