/*
 * Reads and writes card C42A, the bed-load formula parameters for non-cohesive sediment. Read
 * accepts either one data line per class or a single line shared by all classes, and the model
 * flags decide which. The alpha, beta, gamma and phi values go to each class's Bedload. The
 * bed-load option, face-flux option and adverse slope are held once, either on the model's
 * ControlData or on the shared NonCohesives.Bedload. Write always emits the per-class layout,
 * repeating the shared values on every line. Errors are logged per line, and the card is checked
 * in only when none occurred.
 */
using System;
using System.Windows;

using EVRALIX.EFDC.Input;
using EVRALIX.Common;
using FluentValidation;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Data.InputDataModels.Sediment;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

public class CardC42A : EfdcCard
{
    public override string CardId => "C42A";

    /// <summary>
    /// Produces only the comment block and the column title row. Neither argument affects the text.
    /// </summary>
    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
        var header = new System.IO.StringWriter();
        header.WriteLine(strSeparator);
        header.WriteLine(@"C42A NON-COHESIVE SEDIMENT PARAMETER SET 3 (BED LOAD FORMULA PARAMETERS)");
        header.WriteLine(@"*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
        header.WriteLine(@"*");
        header.WriteLine(@"*     IBEDLD:  0 DISABLE BEDLOAD");
        header.WriteLine(@"*              1 ACTIVATE BEDLOAD. ALLOW EXIT AND MOVE ACROSS STRUCTURES USING BEDBLBC.INP");
        header.WriteLine(@"*              2 ACTIVATE BEDLOAD. RESTRICT EXIT AND MOVE ACROSS STRUCTURES");
        header.WriteLine(@"*     SBDLDA:    ALPHA EXPONENTIAL FOR BED LOAD FORMULA");
        header.WriteLine(@"*     SBDLDB:    BETA EXPONENTIAL FOR BED LOAD FORMULA");
        header.WriteLine(@"*    SBDLDG1:    GAMMA1 CONSTANT FOR BED LOAD FORMULA");
        header.WriteLine(@"*    SBDLDG2:    GAMMA2 CONSTANT FOR BED LOAD FORMULA");
        header.WriteLine(@"*    SBDLDG3:    GAMMA3 CONSTANT FOR BED LOAD FORMULA");
        header.WriteLine(@"*    SBDLDG4:    GAMMA4 CONSTANT FOR BED LOAD FORMULA");
        header.WriteLine(@"*     SBDLDP:    CONSTANT PHI FOR BED LOAD FORMULA");
        header.WriteLine(@"*    ISBLFUC:    BED LOAD FACE FLUX , 0 FOR DOWN WIND PROJECTION,1 FOR DOWN WIND");
        header.WriteLine(@"*                WITH CORNER CORRECTION,2 FOR CENTERED AVERAGING");
        header.WriteLine(@"*     BLBSNT:    ADVERSE BED SLOPE (POSITIVE VALUE) ACROSS A CELL FACE ABOVE");
        header.WriteLine(@"*                WHICH NO BED LOAD TRANSPORT CAN OCCUR.  NOT ACTIVE FOR BLBSNT=0.0");

        header.WriteLine(@"*");
        header.WriteLine(@"C42A  IBEDLD  SBDLDA  SBDLDB SBDLDG1 SBDLDG2 SBDLDG3 SBDLDG4  SBDLDP ISBLFUC  BLBSNT");
        return header.ToString();
    }

    /// <summary>
    /// There are two layouts. GVC or GenEVRALIX 3 files have one line per class; all others have a
    /// single line that is shared by every class.
    /// </summary>
    public override void Read(CardReadContext ctx)
    {
        Model m = ctx.Model;
        string[] values;
        string comment = "";
        int n;
        int errorCount = 0;
        string cardLine = ctx.Lines[ctx.Index];
        // Only the model flags decide the layout, not the content of the file.
        if (m.IsEFDC_GVC || m.GenEVRALIX == 3)
        {
            // When NSND is zero or below, this layout reads no line.
            if (m.NSND > 0)
            {
                NonCohesiveControl nonCohesive = m.SedimentModule.ControlData.SedOrg.NonCohesives;
                // Uses the same bound as card C42: at most NSND lines, and only while NSED + k is
                // below the total class count.
                for (int k = 0; k < m.NSND && m.NSED + k < m.SedimentModule.Classes.Count; k++)
                {
                    // The index moves onto the next line before the check below; a break hands
                    // that line back, so ctx.Index stays on the last data line.
                    ++ctx.Index;
                    // The loop ends early when this line contains "C43" anywhere but its first
                    // character. This lets the block hold fewer lines than there are classes.
                    if (ctx.Lines[ctx.Index].IndexOf("C43") > 0)
                    {
                        --ctx.Index;
                        break;
                    }
                    n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out values, out comment);
                    // Ten fields are required. A shorter line is logged with code 1 against class
                    // k + 1.
                    if (n >= 10)
                    {
                        try
                        {
                            // An index past the end of Classes, or any parse failure, goes to the
                            // catch and is logged with code 2. Fields already set before the
                            // failure keep their new values.
                            NonCohesiveClass nsndc = nonCohesive.Classes[k];
                            // BedloadOption is a single model-wide value, so each line overwrites
                            // it and the last line read decides it.
                            m.SedimentModule.ControlData.BedloadOption = Parse.ParseInt(values[0], m.SedimentModule.ControlData.BedloadOption);
                            nsndc.Bedload.SbdldA = Parse.ParseDblSafe(values[1], nsndc.Bedload.SbdldA);
                            nsndc.Bedload.SbdldB = Parse.ParseDblSafe(values[2], nsndc.Bedload.SbdldB);
                            nsndc.Bedload.SbdldG1 = Parse.ParseDblSafe(values[3], nsndc.Bedload.SbdldG1);
                            nsndc.Bedload.SbdldG2 = Parse.ParseDblSafe(values[4], nsndc.Bedload.SbdldG2);
                            nsndc.Bedload.SbdldG3 = Parse.ParseDblSafe(values[5], nsndc.Bedload.SbdldG3);
                            nsndc.Bedload.SbdldG4 = Parse.ParseDblSafe(values[6], nsndc.Bedload.SbdldG4);
                            nsndc.Bedload.Phi = Parse.ParseDblSafe(values[7], nsndc.Bedload.Phi);
                            // FaceFluxOpt and AdverseSlope sit on the shared NonCohesives.Bedload,
                            // so they also end up holding the last line's values.
                            nonCohesive.Bedload.FaceFluxOpt = Parse.ParseInt(values[8], nonCohesive.Bedload.FaceFluxOpt);
                            nonCohesive.Bedload.AdverseSlope = Parse.ParseDblSafe(values[9], nonCohesive.Bedload.AdverseSlope);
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
        }
        else if (m.IsSedimentOn && m.SedimentModule.ControlData.SedOrg.NonCohesives.Classes.Count > 0)
        {
            // Single-line layout: the values go to the first class and are then copied to the
            // others. Without a non-cohesive class no data line is read.
            NonCohesiveControl nonCohesive = m.SedimentModule.ControlData.SedOrg.NonCohesives;
            NonCohesiveClass nsndc = nonCohesive.Classes[0];
            // No field count is checked here. A line too short for the chosen layout throws inside
            // the try and is logged.
            n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out values, out comment);
            // The card line decides the column layout. With IBEDLD present, the first field is the
            // bed-load option and ten values are read from column 0. Without it, the option is set
            // to 0 and every other value sits one column further left.
            if (cardLine.Contains("IBEDLD"))
            {
                try
                {
                    m.SedimentModule.ControlData.BedloadOption = Parse.ParseInt(values[0], m.SedimentModule.ControlData.BedloadOption);
                    nsndc.Bedload.SbdldA = Parse.ParseDblSafe(values[1], nsndc.Bedload.SbdldA);
                    nsndc.Bedload.SbdldB = Parse.ParseDblSafe(values[2], nsndc.Bedload.SbdldB);
                    nsndc.Bedload.SbdldG1 = Parse.ParseDblSafe(values[3], nsndc.Bedload.SbdldG1);
                    nsndc.Bedload.SbdldG2 = Parse.ParseDblSafe(values[4], nsndc.Bedload.SbdldG2);
                    nsndc.Bedload.SbdldG3 = Parse.ParseDblSafe(values[5], nsndc.Bedload.SbdldG3);
                    nsndc.Bedload.SbdldG4 = Parse.ParseDblSafe(values[6], nsndc.Bedload.SbdldG4);
                    nsndc.Bedload.Phi = Parse.ParseDblSafe(values[7], nsndc.Bedload.Phi);
                    nonCohesive.Bedload.FaceFluxOpt = Parse.ParseInt(values[8], nonCohesive.Bedload.FaceFluxOpt);
                    nonCohesive.Bedload.AdverseSlope = Parse.ParseDblSafe(values[9], nonCohesive.Bedload.AdverseSlope);
                }
                catch
                {
                    ++errorCount;
                    // Unlike the per-class layout, this passes ctx.Index - 1 as the second
                    // argument instead of a class number.
                    InputMaster.AddToErrorLog(ctx.CardId, ctx.Index - 1, 2, "efdc.inp");
                }
            }
            else
            {
                // This layout has no IBEDLD column, so the option is set to 0, which the header
                // lists as disabling bed load.
                m.SedimentModule.ControlData.BedloadOption = 0;
                try
                {
                    // Here SBDLDA is the first field, so a nine-field line fills every setting.
                    // The same line read with the IBEDLD layout would throw at values[9].
                    nsndc.Bedload.SbdldA = Parse.ParseDblSafe(values[0], nsndc.Bedload.SbdldA);
                    nsndc.Bedload.SbdldB = Parse.ParseDblSafe(values[1], nsndc.Bedload.SbdldB);
                    nsndc.Bedload.SbdldG1 = Parse.ParseDblSafe(values[2], nsndc.Bedload.SbdldG1);
                    nsndc.Bedload.SbdldG2 = Parse.ParseDblSafe(values[3], nsndc.Bedload.SbdldG2);
                    nsndc.Bedload.SbdldG3 = Parse.ParseDblSafe(values[4], nsndc.Bedload.SbdldG3);
                    nsndc.Bedload.SbdldG4 = Parse.ParseDblSafe(values[5], nsndc.Bedload.SbdldG4);
                    nsndc.Bedload.Phi = Parse.ParseDblSafe(values[6], nsndc.Bedload.Phi);
                    nonCohesive.Bedload.FaceFluxOpt = Parse.ParseInt(values[7], nonCohesive.Bedload.FaceFluxOpt);
                    nonCohesive.Bedload.AdverseSlope = Parse.ParseDblSafe(values[8], nonCohesive.Bedload.AdverseSlope);
                }
                catch
                {
                    ++errorCount;
                    InputMaster.AddToErrorLog(ctx.CardId, ctx.Index - 1, 2, "efdc.inp");
                }
            }

            // Only the seven per-class coefficients are copied from class 0, and the loop starts
            // at 0, so class 0 is copied onto itself. With three classes and an SBDLDA of 0.5 on
            // the line, all three classes end with 0.5. FaceFluxOpt and AdverseSlope need no copy
            // because they live on the shared group.
            for (int k = 0; k < nonCohesive.Classes.Count; k++)
            {
                NonCohesiveClass nsndcd = nonCohesive.Classes[k];
                nsndcd.Bedload.SbdldA = nsndc.Bedload.SbdldA;
                nsndcd.Bedload.SbdldB = nsndc.Bedload.SbdldB;
                nsndcd.Bedload.SbdldG1 = nsndc.Bedload.SbdldG1;
                nsndcd.Bedload.SbdldG2 = nsndc.Bedload.SbdldG2;
                nsndcd.Bedload.SbdldG3 = nsndc.Bedload.SbdldG3;
                nsndcd.Bedload.SbdldG4 = nsndc.Bedload.SbdldG4;
                nsndcd.Bedload.Phi = nsndc.Bedload.Phi;
            }
        }
        for(int i=0;i< m.SedimentModule.ControlData.SedOrg.NonCohesives.Classes.Count; i++)
        {
            NonCohesiveClass ec = m.SedimentModule.ControlData.SedOrg.NonCohesives.Classes[i];
            if (m.SedimentModule.ControlData.BedloadOption == 1)
            {
                m.SedimentModule.ControlData.BedloadOption = 1; break;
            }
        }
        // A logged error from either layout blocks check-in.
        if (errorCount == 0)
            InputMaster.AddToCheckin(ctx.CardId);
    }

    /// <summary>
    /// Writes one ten-column line per class in the layout read by the per-class branch of Read. The
    /// first column is IBEDLD, so a single-line reader sees that token's layout only if the header
    /// row carries it.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        System.IO.StreamWriter sw = ctx.Writer;
        Model model = ctx.Model;
        SedimentModule module = model.SedimentModule;

        int n = 7;
        string formatString = MasterWrite.FormatInt(n);
        string exponentString = MasterWrite.FormatExpG(n);
        // The shared options are fetched once before the loop because they are the same for every
        // class.
        NonCohesiveBedLoadOptions nonCohesiveood = model.SedimentModule.ControlData.SedOrg.NonCohesives.Bedload;
        for (int k = 0; k < module.ControlData.SedOrg.NonCohesives.Classes.Count; k++)
        {
            NonCohesiveClass gr = module.ControlData.SedOrg.NonCohesives.Classes[k];
            // The model-wide BedloadOption is repeated at the start of every class line.
            sw.Write(String.Format(MasterWrite.formatIndent + formatString, model.SedimentModule.ControlData.BedloadOption));
            // All real values use the MasterWrite exponent format built for width 7.
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldA));
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldB));
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldG1));
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldG2));
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldG3));
            sw.Write(String.Format(exponentString, gr.Bedload.SbdldG4));
            sw.Write(String.Format(exponentString, gr.Bedload.Phi));
            // FaceFluxOpt and AdverseSlope come from the shared group, so every line carries the
            // same two values.
            sw.Write(String.Format(formatString, nonCohesiveood.FaceFluxOpt));
            sw.Write(String.Format(exponentString, nonCohesiveood.AdverseSlope));
            sw.WriteLine();
        }

    }
}
