/*
 * Reads and writes card C42, the second set of non-cohesive sediment parameters, with one data
 * line per non-cohesive class. GetHeader builds the comment block written above the data and picks
 * the wording for TAUR, TAUN, TCSHIELDS and ISLTAUC from the erosion option of the first class.
 * Read moves forward through ctx.Lines from the card line and fills each class's Erosion and
 * Bedload settings in column order. It logs an error for each bad line, and the card is checked in
 * only when no line failed. Write emits the same eleven columns per class, in the order Read takes
 * them.
 */
using System;
using System.Windows.Forms;

using EVRALIX.EFDC.Input;
using EVRALIX.Common;
using FluentValidation;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Data.InputDataModels.Sediment;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

public class CardC42 : EfdcCard
{
    public override string CardId => "C42";

    /// <summary>
    /// Returns the text block only and writes nothing itself. The model is used only to choose the
    /// TAUR wording.
    /// </summary>
    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
        var header = new System.IO.StringWriter();
        header.WriteLine(strSeparator);
        header.WriteLine(@"C42 NON-COHESIVE SEDIMENT PARAMETER SET 2 REPEAT DATA LINE NSND TIMES");
        header.WriteLine(@"*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
        header.WriteLine(@"*");
        header.WriteLine(@"*    ISNDEQ:  0 USER SPECIFIED SPATIALLY AND TEMPORALLY CONSTANT EQUILIBRIUM CONCENTRATION");
        header.WriteLine(@"*    ISNDEQ: >1 CALCULATE ABOVE BED REFERENCE NON-COHESIVE SEDIMENT");
        header.WriteLine(@"*               EQUILIBRIUM CONCENTRATION USING EFDC+ FUNCTION");
        header.WriteLine(@"*               CSNDEQC(SNDDIA,SSG,WS,TAUR,TAUB,SIGPHI,SNDDMX,IOTP)");
        header.WriteLine(@"*               WHICH IMPLEMENT FORMULATIONS OF");
        header.WriteLine(@"*             1 GARCIA AND PARKER");
        header.WriteLine(@"*             2 SMITH AND MCLEAN");
        header.WriteLine(@"*             3 VAN RIJN");
        header.WriteLine(@"*             4 SEDFLUME WITHOUT CRITICAL STRESS");
        header.WriteLine(@"*             5 SEDFLUME WITH CRITICAL STRESS");
        header.WriteLine(@"*    ISBDLD:  0 BED LOAD PHI FUNCTION IS CONSTANT, SBDLDP");
        header.WriteLine(@"*             1 VAN RIJN PHI FUNCTION");
        header.WriteLine(@"*             2 MODIFIED ENGULAND-HANSEN");
        header.WriteLine(@"*             3 WU, WANG, AND JIA");
        header.WriteLine(@"*             4 (NOT USED)");
        header.WriteLine(@"*             5 (NOT USED)");

        bool isEquil = false;
        // Only the first class is checked. If NonCohesives is null, or it has no classes, or that
        // class's EquilConcOpt is 0, TAUR is described as a constant equilibrium concentration and
        // the next three columns as not used. Any nonzero option prints the critical-stress
        // wording instead.
        NonCohesiveControl nonCohesives = model.SedimentModule.ControlData.SedOrg.NonCohesives;
        if (nonCohesives != null && nonCohesives.Classes.Count > 0 && nonCohesives.Classes[0].Erosion.EquilConcOpt != 0)
        {
            isEquil = true;
        }

        if (!isEquil)
        {
            header.WriteLine(@"*      TAUR:  EQUILIBRIUM CONCENTRATION (g/m**3)");
            header.WriteLine(@"*      TAUN:  Not Used");
            header.WriteLine(@"* TCSHIELDS:  Not Used");
            header.WriteLine(@"*   ISLTAUC:  Not Used");
        }
        else
        {
            header.WriteLine(@"*      TAUR:  CRITICAL STRESS IN (m/s)**2");
            header.WriteLine(@"*             NOTE: IF TAUR < 0, THEN TAUR AND TAUN ARE INTERNALLY");
            header.WriteLine(@"*             COMPUTED USING VAN RIJN'S FORMULAS");
            header.WriteLine(@"*      TAUN:  EQUAL TO TAUR FOR NON-COHESIVE SED TRANS");
            header.WriteLine(@"* TCSHIELDS:  CRITICAL SHIELDS STRESS (DIMENSIONLESS)");
            header.WriteLine(@"*   ISLTAUC:  1 TO IMPLEMENT SUSPENDED LOAD ONLY WHEN STRESS EXCEEDS TAUC FOR EACH GRAINSIZE");
            header.WriteLine(@"*             2 TO IMPLEMENT SUSPENDED LOAD ONLY WHEN STRESS EXCEEDS TAUCD50");
            header.WriteLine(@"*             3 TO USE TAUC FOR NONUNIFORM BEDS FOR SUSPENDED LOAD,");
            header.WriteLine(@"*               THESE APPLY ONLY FOR GARCIA-PARKER APPROACH ONLY");
        }

        header.WriteLine(@"*   IBLTAUC:  1 TO IMPLEMENT BEDLOAD ONLY WHEN STRESS EXCEEDS TAUC FOR EACH GRAINSIZE");
        header.WriteLine(@"*             2 TO IMPLEMENT BEDLOAD ONLY WHEN STRESS EXCEEDS TAUCD50");
        header.WriteLine(@"*             3 TO USE TAUC FOR NONUNIFORM BEDS FOR BEDLOAD");
        header.WriteLine(@"*               THESE APPLY ONLY FOR ENGELUND-HANSEN APPROACH ONLY");
        header.WriteLine(@"*    IROUSE:  0 USE TOTAL STRESS FOR CALCULATING ROUSE NUMBER");
        header.WriteLine(@"*             1 USE GRAIN STRESS FOR ROUSE NUMBER");
        header.WriteLine(@"*    ISNDM1:  0 SET BOTH BEDLOAD AND SUSPENDED LOAD FRACTIONS TO 1.0");
        header.WriteLine(@"*             1 SET BEDLOAD FRACTION TO 1. USE BINARY RELATIONSHIP FOR SUSPENDED");
        header.WriteLine(@"*             2 SET BEDLOAD FRACTION TO 1, USE LINEAR RELATIONSHIP FOR SUSPENDED");
        header.WriteLine(@"*             3 USE BINARY RELATIONSHIP FOR BEDLOAD AND SUSPENDED LOAD");
        header.WriteLine(@"*             4 USE LINEAR RELATIONSHIP FOR BEDLOAD AND SUSPENDED LOAD");
        header.WriteLine(@"*    ISNDM2:  0 USE TOTAL SHEAR VELOCITY IN USTAR/WSET RATIO");
        header.WriteLine(@"*             1 USE GRAIN SHEAR VELOCITY IN USTAR/WSET RATIO");
        header.WriteLine(@"*     RSNDM:    VALUE OF USTAR/WSET FOR BINARY SWITCH BETWEEN BEDLOAD AND SUSPENDED LOAD");
        header.WriteLine(@"*");
        header.WriteLine(@"C42  ISNDEQ  ISBDLD      TAUR      TAUN TCSHIELDS ISLTAUC IBLTAUC IROUSE  ISNDM1  ISNDM2   RSNDM");
        return header.ToString();
    }

    /// <summary>
    /// Precondition: ctx.Index points at the card's own line. Each data line is reached by
    /// pre-incrementing ctx.Index, so afterwards the index rests on the last data line consumed.
    /// </summary>
    public override void Read(CardReadContext ctx)
    {
        Model m = ctx.Model;
        string[] values;
        string comment = "";
        int n;
        int errorCount = 0;
        string cardLine = ctx.Lines[ctx.Index];

        // When NSND is zero or below, no line is consumed and the card is still checked in.
        if (m.NSND > 0)
        {
            // Two limits apply: at most NSND lines, and only while NSED + k stays below the total
            // class count. For example, NSND = 3, NSED = 2 and four classes give k = 0 and 1 only,
            // since 2 + 2 is not below 4, so a third data line is never read.
            for (int k = 0; k < m.NSND && m.NSED + k < m.SedimentModule.Classes.Count; k++)
            {
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out values, out comment);

                // Eleven fields are needed. A shorter line is logged with code 1 and class number
                // k + 1, and the loop goes on to the next line.
                if (n >= 11)
                {
                    try
                    {
                        // Class k is taken straight from NonCohesives.Classes, not offset by NSED.
                        // Any exception here or in the parsing below is caught and logged with
                        // code 2, and fields set before the failure keep their new values.
                        var nsndc = m.SedimentModule.ControlData.SedOrg.NonCohesives.Classes[k];
                        // Each Parse call gets the field's current value as its second argument.
                        nsndc.Erosion.EquilConcOpt = Parse.ParseInt(values[0], nsndc.Erosion.EquilConcOpt);
                        nsndc.Bedload.PhiOption = Parse.ParseInt(values[1], nsndc.Bedload.PhiOption);
                        nsndc.Erosion.ShearCritical = Parse.ParseDblSafe(values[2], nsndc.Erosion.ShearCritical);
                        // values[3], the TAUN column, is skipped and never stored. Write puts a
                        // literal zero in its place.
                        nsndc.Erosion.CriticalShields = Parse.ParseDblSafe(values[4], nsndc.Erosion.CriticalShields);
                        nsndc.Erosion.LimitorOpt = Parse.ParseInt(values[5], nsndc.Erosion.LimitorOpt);
                        nsndc.Bedload.LimiterOption = Parse.ParseInt(values[6], nsndc.Bedload.LimiterOption);
                        nsndc.Erosion.RouseNumber = Parse.ParseInt(values[7], nsndc.Erosion.RouseNumber);
                        nsndc.Erosion.IsndM1 = Parse.ParseInt(values[8], nsndc.Erosion.IsndM1);
                        nsndc.Erosion.IsndM2 = Parse.ParseInt(values[9], nsndc.Erosion.IsndM2);
                        nsndc.Erosion.RsndM = Parse.ParseDblSafe(values[10], nsndc.Erosion.RsndM);
                        // When the card line lacks the text IROUSE, the values just parsed from
                        // the eighth and eleventh columns are overridden: RouseNumber becomes 0
                        // and RsndM becomes 2.
                        if(!cardLine.Contains("IROUSE"))
                        {
                            nsndc.Erosion.RouseNumber = 0;
                            nsndc.Erosion.RsndM = 2;
                        }
                    }
                    catch
                    {
                        ++errorCount;
                        InputMaster.AddToErrorLog(ctx.CardId, (k + 1), 2, "efdc.inp");
                    }
                }
                else
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(ctx.CardId, (k + 1), 1, "efdc.inp");
                }
            }
        }

        // A single bad line keeps the card from being checked in, although values from the good
        // lines stay applied.
        if (errorCount == 0)
            InputMaster.AddToCheckin(ctx.CardId);
    }

    /// <summary>
    /// Writes one line for each entry in NonCohesives.Classes, whatever NSND is, so the number of
    /// lines written can differ from the number Read consumed.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        System.IO.StreamWriter sw = ctx.Writer;
        Model model = ctx.Model;
        SedimentModule module = model.SedimentModule;

        // Width 7 is passed to the MasterWrite integer and exponent format builders. TAUR, TAUN
        // and TCSHIELDS use fixed nine-character fields instead.
        int n = 7;
        string formatString = MasterWrite.FormatInt(n);
        string exponentString = MasterWrite.FormatExpG(n);

        for (int k = 0; k < module.ControlData.SedOrg.NonCohesives.Classes.Count; k++)
        {
            NonCohesiveClass gr = module.ControlData.SedOrg.NonCohesives.Classes[k];
            sw.Write(String.Format(MasterWrite.formatIndent + formatString, gr.Erosion.EquilConcOpt));
            sw.Write(String.Format(formatString, gr.Bedload.PhiOption));
            // The custom format right-aligns a four-decimal mantissa in nine characters, with an
            // exponent sign shown only when negative. For example, 0.25 prints as "2.5000e-1".
            sw.Write(String.Format(" {0,9:0.0000e-0}", gr.Erosion.ShearCritical));
            // Formatting the integer zero with the same pattern gives "0.0000e0", padded to nine
            // characters.
            sw.Write(String.Format(" {0,9:0.0000e-0}", 0));
            // F4 gives four decimals, so 0.05 prints as "   0.0500".
            sw.Write(String.Format(" {0,9:F4}", gr.Erosion.CriticalShields));
            sw.Write(String.Format(formatString, gr.Erosion.LimitorOpt));
            sw.Write(String.Format(formatString, gr.Bedload.LimiterOption));
            sw.Write(String.Format(formatString, gr.Erosion.RouseNumber));
            sw.Write(String.Format(formatString, gr.Erosion.IsndM1));
            sw.Write(String.Format(formatString, gr.Erosion.IsndM2));
            sw.Write(String.Format(exponentString, gr.Erosion.RsndM));
            sw.WriteLine();
        }
    }
}
