/*
 * Reads the C38 bed consolidation parameters: the IBMech switch and six BMECH coefficients for the
 * effective-stress and hydraulic-conductivity functions. It is read only for GVC models, and only
 * when NSXD > 0. A row with fewer than seven values is logged and sets nothing.
 */
using System;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary> Card for sediment transport bed interaction data </summary>
    public class CardC38 : EfdcCard
    {
        public override string CardId => "C38";

        /// <summary>
        /// Comment block for the card. The last line names the seven columns Read expects, in
        /// order.
        /// </summary>
        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            var w = new StringWriter();
            w.WriteLine(strSeparator);
            w.WriteLine("C38 BED MECHANICAL PROPERTIES PARAMETER SET 2");
            w.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
            w.WriteLine("*");
            w.WriteLine("*  IBMECHK: 0 FOR HYDRAULIC CONDUCTIVITY, K, FUNCTION K=KO*EXP((E-EO)/EK)");
            w.WriteLine("*           1 FOR HYD COND/(1+VOID RATIO),K', FUNCTION K'=KO'*EXP((E-EO)/EK)");
            w.WriteLine("*   BMECH1:   REFERENCE EFFECTIVE STRESS/WATER SPECIFIC WEIGHT, SEO (m)");
            w.WriteLine("*             IF BMECH1<0 USE INTERNAL FUNCTION, BMECH1,BMECH2,BMECH3 NOT USED");
            w.WriteLine("*   BMECH2:   REFERENCE VOID RATIO FOR EFFECTIVE STRESS FUNCTION, EO");
            w.WriteLine("*   BMECH3:   VOID RATIO RATE TERM ES IN SE=SEO*EXP(-(E-EO)/ES)");
            w.WriteLine("*   BMECH4:   REFERENCE HYDRAULIC CONDUCTIVITY, KO (m/s)");
            w.WriteLine("*             IF BMECH4<0 USE INTERNAL FUNCTION, BMECH1,BMECH2,BMECH3 NOT USED");
            w.WriteLine("*   BMECH5:   REFERENCE VOID RATIO FOR HYDRAULIC CONDUCTIVITY, EO");
            w.WriteLine("*   BMECH6:   VOID RATIO RATE TERM EK IN (K OR K')=(KO OR KO')*EXP((E-EO)/EK)");
            w.WriteLine("*");
            w.WriteLine("C38 IBMECHK  BMECH1  BMECH2  BMECH3  BMECH4  BMECH5  BMECH6");
            return w.ToString();
        }

        /// <summary>
        /// Returns true only for GVC models.
        /// </summary>
        public override bool ShouldRead(CardReadContext ctx) => ctx.Model.IsEFDC_GVC;

        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            string[] sa; var l1 = "";
            int n;
            int nerr = 0;
            var curLine = ctx.Lines[ctx.Index];

            if (m.NSXD > 0)
            {
                // Moves ctx.Index onto the data row and parses it. The count n is then checked
                // against the seven columns.
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sa, out l1);

                // A full row is required before any field is set. A shorter one is logged with
                // code 1,1 and leaves every field unchanged.
                if (n >= 7)
                {
                    try
                    {
                        var so = m.SedimentModule.SedOrg;
                        var sed = m.SedimentModule.ControlData.SedOrg;

                        // The first column fills the same BedConsolidation.IBMech that C37's
                        // IBMECH column sets, so whichever of the two cards is read later
                        // determines its value.
                        if (sa.Length > 0)
                            sed.BedConsolidation.IBMech = Parse.ParseInt(sa[0], sed.BedConsolidation.IBMech);
                        if (sa.Length > 1)
                            so.BMECH1 = Parse.ParseDblSafe(sa[1], so.BMECH1);
                        if (sa.Length > 2)
                            so.BMECH2 = Parse.ParseDblSafe(sa[2], so.BMECH2);
                        if (sa.Length > 3)
                            so.BMECH3 = Parse.ParseDblSafe(sa[3], so.BMECH3);
                        if (sa.Length > 4)
                            so.BMECH4 = Parse.ParseDblSafe(sa[4], so.BMECH4);
                        if (sa.Length > 5)
                            so.BMECH5 = Parse.ParseDblSafe(sa[5], so.BMECH5);
                        if (sa.Length > 6)
                            so.BMECH6 = Parse.ParseDblSafe(sa[6], so.BMECH6);
                    }
                    catch
                    {
                        // Parse exceptions use code 1,2, distinct from the short-row code 1,1
                        // below.
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                    }
                }
                else
                {
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                }
            }

            // This test sits outside the NSXD check, so the card is checked in whenever Read runs,
            // including when NSXD is 0 or below.
            if (nerr == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
    }
}
