/*
 * Reads and writes the C36B sediment line: the armoring switches and the cohesive-effect
 * coefficients. GetHeader returns the comment block and column-name line. Read consumes the one
 * data row after the card's current line and fills the armoring fields in SedimentModule. Write
 * emits the matching row in the same eight-column order. Read also applies fallbacks to two
 * settings this card does not carry, and nothing is read or written unless NSXD > 0.
 */
using System;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary> Card for sediment transport arming parameters </summary>
    public class CardC36B : EfdcCard
    {
        public override string CardId => "C36B";

        /// <summary>
        /// Builds the text placed above the data row. The last line lists the columns in the order
        /// Read and Write use. Because it contains HBEDAL, a row written under this header goes
        /// through the HBEDAL branch of Read for EVRALIX input.
        /// </summary>
        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            var w = new StringWriter();
            w.WriteLine(strSeparator);
            w.WriteLine("C36B SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
            w.WriteLine("*    DATA REQUIRED EVEN IF ISTRAN(6) AND ISTRAN(7) ARE 0");
            w.WriteLine("*");
            w.WriteLine("*   ISEDAL:    NOT USED");
            w.WriteLine("*   ISNDAL:  1 TO ACTIVATE NON-COHESIVE ARMORING EFFECTS (GARCIA & PARKER)");
            w.WriteLine("*            2 SAME AS 1 WITH ACTIVE-PARENT LAYER FORMULATION");
            w.WriteLine("*   IALTYP:  0 CONSTANT THICKNESS ARMORING LAYER");
            w.WriteLine("*            1 CONSTANT TOTAL SEDIMENT MASS ARMORING LAYER");
            w.WriteLine("*   IALSTUP: 1 CREATE ARMORING LAYER FROM INITIAL TOP LAYER AT START UP");
            w.WriteLine("*   ISEDEFF: 1 MODIFY NON-COHESIVE RESUSPENSION TO ACCOUNT FOR COHESIVE EFFECTS");
            w.WriteLine("*              USING MULTIPLICATION FACTOR: EXP(-COEHEFF*FRACTION COHESIVE)");
            w.WriteLine("*            2 MODIFY NON-COHESIVE CRITICAL STRESS TO ACCOUNT FOR COHESIVE EFFECTS");
            w.WriteLine("*              USING MULT FACTOR: 1+(COEHEFF2-1)*(1-EXP(-COEHEFF*FRACTION COHESIVE))");
            w.WriteLine("*   HBEDAL:    ACTIVE ARMORING LAYER THICKNESS");
            w.WriteLine("*   COEHEFF:   COHESIVE EFFECTS COEFFICIENT");
            w.WriteLine("*   COEHEFF2:  COHESIVE EFFECTS COEFFICIENT");
            w.WriteLine("*");
            w.WriteLine("C36B ISEDAL  ISNDAL  IALTYP IALSTUP ISEDEFF  HBEDAL COEHEFF COEHEFF2");
            return w.ToString();
        }


        /// <summary>
        /// Parses one data row into the armoring settings. The header text picks the branch.
        /// Columns are positional, and each is read only if the row has that many tokens, so a
        /// short row leaves the trailing fields at their earlier values.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            string[] sa; var l1 = "";
            int n;
            int nerr = 0;
            // Captured before the index moves, so this is the line above the data row, whose text
            // is tested below.
            var curLine = ctx.Lines[ctx.Index];

            // With NSXD at 0 or below, the index is not advanced, the data row is left unread and
            // the card is not checked in.
            if (m.NSXD > 0)
            {
                // The pre-increment parses the row after the header and leaves ctx.Index on it.
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sa, out l1);

                try
                {
                    var so = m.SedimentModule.SedOrg;
                    var sed = m.SedimentModule.ControlData.SedOrg;

                    // For GVC input IsNdAl is zeroed first, so a row with a single token leaves
                    // non-cohesive armoring at 0 rather than at a prior value.
                    if (m.IsEFDC_GVC)
                        sed.Armoring.IsNdAl = 0;

                    // GVC and generation-3 input read the row without checking the header text. A
                    // model that matches neither this test nor the next one consumes the row but
                    // sets none of the eight fields.
                    if (m.IsEFDC_GVC || m.GenEVRALIX == 3)
                    {
                        if (sa.Length > 0)
                            so.ISEDAL = Parse.ParseInt(sa[0], so.ISEDAL);
                        if (sa.Length > 1)
                            sed.Armoring.IsNdAl = Parse.ParseInt(sa[1], sed.Armoring.IsNdAl);
                        if (sa.Length > 2)
                            sed.Armoring.IAlTyp = Parse.ParseInt(sa[2], sed.Armoring.IAlTyp);
                        if (sa.Length > 3)
                            sed.Armoring.IAlStup = Parse.ParseInt(sa[3], sed.Armoring.IAlStup);
                        if (sa.Length > 4)
                            sed.Armoring.ISedEff = Parse.ParseInt(sa[4], sed.Armoring.ISedEff);
                        if (sa.Length > 5)
                            sed.Armoring.HBedAl = Parse.ParseDblSafe(sa[5], sed.Armoring.HBedAl);
                        if (sa.Length > 6)
                            sed.Armoring.CoehEff = Parse.ParseDblSafe(sa[6], sed.Armoring.CoehEff);
                        if (sa.Length > 7)
                            sed.Armoring.CoehEff2 = Parse.ParseDblSafe(sa[7], sed.Armoring.CoehEff2);
                    }
                    else if (m.IsEFDC_EVRALIX || (m.IsEFDC_TT && CardHelpers.isNew))
                    {
                        // The header is tested for RSKSDD50 first, then HBEDAL, then neither. Each
                        // of the three branches maps the same eight positions to the same fields.
                        if (curLine.Contains("RSKSDD50"))
                        {
                            if (sa.Length > 0)
                                so.ISEDAL = Parse.ParseInt(sa[0], so.ISEDAL);
                            if (sa.Length > 1)
                                sed.Armoring.IsNdAl = Parse.ParseInt(sa[1], sed.Armoring.IsNdAl);
                            if (sa.Length > 2)
                                sed.Armoring.IAlTyp = Parse.ParseInt(sa[2], sed.Armoring.IAlTyp);
                            if (sa.Length > 3)
                                sed.Armoring.IAlStup = Parse.ParseInt(sa[3], sed.Armoring.IAlStup);
                            if (sa.Length > 4)
                                sed.Armoring.ISedEff = Parse.ParseInt(sa[4], sed.Armoring.ISedEff);
                            if (sa.Length > 5)
                                sed.Armoring.HBedAl = Parse.ParseDblSafe(sa[5], sed.Armoring.HBedAl);
                            if (sa.Length > 6)
                                sed.Armoring.CoehEff = Parse.ParseDblSafe(sa[6], sed.Armoring.CoehEff);
                            if (sa.Length > 7)
                                sed.Armoring.CoehEff2 = Parse.ParseDblSafe(sa[7], sed.Armoring.CoehEff2);
                        }
                        else if (curLine.Contains("HBEDAL"))
                        {
                            if (sa.Length > 0)
                                so.ISEDAL = Parse.ParseInt(sa[0], so.ISEDAL);
                            if (sa.Length > 1)
                                sed.Armoring.IsNdAl = Parse.ParseInt(sa[1], sed.Armoring.IsNdAl);
                            if (sa.Length > 2)
                                sed.Armoring.IAlTyp = Parse.ParseInt(sa[2], sed.Armoring.IAlTyp);
                            if (sa.Length > 3)
                                sed.Armoring.IAlStup = Parse.ParseInt(sa[3], sed.Armoring.IAlStup);
                            if (sa.Length > 4)
                                sed.Armoring.ISedEff = Parse.ParseInt(sa[4], sed.Armoring.ISedEff);
                            if (sa.Length > 5)
                                sed.Armoring.HBedAl = Parse.ParseDblSafe(sa[5], sed.Armoring.HBedAl);
                            if (sa.Length > 6)
                                sed.Armoring.CoehEff = Parse.ParseDblSafe(sa[6], sed.Armoring.CoehEff);
                            if (sa.Length > 7)
                                sed.Armoring.CoehEff2 = Parse.ParseDblSafe(sa[7], sed.Armoring.CoehEff2);
                        }
                        else
                        {
                            //C36B		ISEDAL		ISNDAL	IALTYP	IALSTUP	ISEDEFF	HBEDAL	COEHEFF		COEHEFF2
                            //C36B   		0 		0 		0 		0 		0	0.0030	0.0000E+00	0.0000E+00
                            if (sa.Length > 0)
                                so.ISEDAL = Parse.ParseInt(sa[0], so.ISEDAL);
                            if (sa.Length > 1)
                                sed.Armoring.IsNdAl = Parse.ParseInt(sa[1], sed.Armoring.IsNdAl);
                            if (sa.Length > 2)
                                sed.Armoring.IAlTyp = Parse.ParseInt(sa[2], sed.Armoring.IAlTyp);
                            if (sa.Length > 3)
                                sed.Armoring.IAlStup = Parse.ParseInt(sa[3], sed.Armoring.IAlStup);
                            if (sa.Length > 4)
                                sed.Armoring.ISedEff = Parse.ParseInt(sa[4], sed.Armoring.ISedEff);
                            if (sa.Length > 5)
                                sed.Armoring.HBedAl = Parse.ParseDblSafe(sa[5], sed.Armoring.HBedAl);
                            if (sa.Length > 6)
                                sed.Armoring.CoehEff = Parse.ParseDblSafe(sa[6], sed.Armoring.CoehEff);
                            if (sa.Length > 7)
                                sed.Armoring.CoehEff2 = Parse.ParseDblSafe(sa[7], sed.Armoring.CoehEff2);
                        }
                    }

                    // These are fallbacks for two values not on this card: a CoefTsBl of zero or
                    // less becomes 4, and a VisMudSt of zero or less becomes EPSILON6. They run
                    // after whichever branch was taken, including none, and are skipped only when
                    // parsing throws.
                    if (sed.CoefTsBl <= 0)
                        sed.CoefTsBl = 4;

                    if (sed.VisMudSt <= 0)
                        sed.VisMudSt = Constants.EPSILON6;
                }
                catch
                {
                    // Any exception while parsing is logged against efdc.inp with code 1,2 and
                    // blocks the check-in below.
                    nerr++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }

                // Check-in happens only when NSXD > 0 and parsing raised no exception.
                if (nerr == 0)
                    InputMaster.AddToCheckin(ctx.CardId);
            }
        }


        /// <summary>
        /// Writes the data row alone, with no header. The five switches use the integer format and
        /// the three coefficients use the exponential format, both at precision 7, in the column
        /// order Read expects.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var m = ctx.Model;
            var so = m.SedimentModule.SedOrg;
            var sed = m.SedimentModule.ControlData.SedOrg;

            if (m.NSXD > 0)
            {
                var writer = ctx.Writer;
                var prec = 7;
                var fmtI = MasterWrite.FormatInt(prec);
                var fmtG = MasterWrite.FormatExpG(prec);

                // The indent is applied once, before the first value. Later columns rely on the
                // widths of their formats for spacing.
                writer.Write(MasterWrite.formatIndent + fmtI, so.ISEDAL);
                writer.Write(fmtI, sed.Armoring.IsNdAl);
                writer.Write(fmtI, sed.Armoring.IAlTyp);
                writer.Write(fmtI, sed.Armoring.IAlStup);
                writer.Write(fmtI, sed.Armoring.ISedEff);
                writer.Write(fmtG, sed.Armoring.HBedAl);
                writer.Write(fmtG, sed.Armoring.CoehEff);
                writer.Write(fmtG, sed.Armoring.CoehEff2);
                writer.WriteLine();
            }
        }
    }
}
