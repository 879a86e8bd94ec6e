/*
 * Reads and writes the C40 card, one line per cohesive class of erosion parameters. Some of these
 * values are shared by all cohesive classes and others belong to each class. Read tells three
 * column layouts apart by searching the line at ctx.Index for IWRSPB or COSEDHID, and parses each
 * class line into ControlData.SedOrg.Cohesives. It also gives every class an effective diameter
 * based on its position. After the loop, it may turn on a SEDFLUME mode and resize the sediment
 * arrays when erate.sdf is present. GetHeader and Write both produce the IWRSPB layout, adding a
 * WCLIMIT column only for EFDC_EVRALIX models.
 */
using System;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Sediment;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

#region Sediment Optional-> Sediment (Sediment Consitiuent)-> CardC40: C40 COHESIVE SEDIMENT PARAMETER SET 2 REPEAT DATA LINE NSED TIMES
public class CardC40 : EfdcCard
{
    public override string CardId => "C40";

    /// <summary>
    /// The WCLIMIT description and column appear only when model.IsEFDC_EVRALIX, the same test
    /// Write uses to append that field.
    /// </summary>
    public override string GetHeader(Model model, Enums.InputFormat fileFormat)
    {
        StringWriter stringWriter = new StringWriter();
        stringWriter.WriteLine(strSeparator);
        stringWriter.WriteLine("C40 COHESIVE SEDIMENT PARAMETER SET 2 REPEAT DATA LINE NSED TIMES");
        stringWriter.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
        stringWriter.WriteLine("*");
        stringWriter.WriteLine("*  IWRSP: 0 USE RESUSPENSION RATE AND CRITICAL STRESS BASED ON PARAMETERS");
        stringWriter.WriteLine("*           ON THIS DATA LINE");
        stringWriter.WriteLine("*        >0 USE BED PROPERTIES DEPENDEDNT RESUSPENSION RATE AND CRITICAL");
        stringWriter.WriteLine("*           STRESS GIVEN BY EFDC+ FUNCTIONS CSEDRESS,CSEDTAUS,CSEDTAUB");
        stringWriter.WriteLine("*           FUNCTION ARGUMENTS ARE (BDENBED,IWRSP)");
        stringWriter.WriteLine("*         1 HWANG AND MEHTA - LAKE OKEECHOBEE");
        stringWriter.WriteLine("*         2 HAMRICK'S MODIFICATION OF SANFORD AND MAA");
        stringWriter.WriteLine("*         3 SAME AS 2 EXCEPT VOID RATIO OF COHESIVE SEDIMENT FRACTION IS USED");
        stringWriter.WriteLine("*         4 SEDFLUME WITHOUT CRITICAL STRESS");
        stringWriter.WriteLine("*         5 SEDFLUME WITH CRITICAL STRESS");
        stringWriter.WriteLine("*     >= 99 SITE SPECIFIC");
        stringWriter.WriteLine("*  IWRSPB:  NOT USED");
        stringWriter.WriteLine("*  WRSPO:   REF SURFACE EROSION  RATE IN FORMULA");
        stringWriter.WriteLine("*           WRSP=WRSP0*( ((TAU-TAUR)/TAUN)**TEXP ) (gm/M^2/sec)");
        stringWriter.WriteLine("*  TAUR:    BOUNDARY STRESS ABOVE WHICH SURFACE EROSION OCCURS (m/s)**2");
        stringWriter.WriteLine("*  TAUN:    (NOT USED, TAUN=TAUR SET IN CODE)");
        stringWriter.WriteLine("*  TEXP:    EXPONENT OF   WRSP=WRSP0*( ((TAU-TAUR)/TAUN)**TEXP )");
        stringWriter.WriteLine("*  VDRRSPO: REFERENCE VOID RATIO FOR CRITICAL STRESS AND RESUSPENSION RATE");
        stringWriter.WriteLine("*            IWRSP=2,3");
        stringWriter.WriteLine("* COSEDHID: COHESIVE SEDIMENT RESUSPENSION HIDING FACTOR TO REDUCE COHESIVE");
        stringWriter.WriteLine("*           RESUSPENSION BY FACTOR = (COHESIVE FRACTION OF SEDIMENT)**COSEDHID");
        if (model.IsEFDC_EVRALIX)
        {
            stringWriter.WriteLine("*  WCLIMIT  MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
            stringWriter.WriteLine("*");
            stringWriter.WriteLine("C40   IWRSP  IWRSPB   WRSPO    TAUR    TAUN    TEXP VDRRSPO COSEDHID WCLIMIT");
        }
        else
        {
            stringWriter.WriteLine("*");
            stringWriter.WriteLine("C40   IWRSP  IWRSPB   WRSPO    TAUR    TAUN    TEXP VDRRSPO COSEDHID");
        }
        return stringWriter.ToString();
    }

    public override void Read(CardReadContext ctx)
    {
        Model mModel = ctx.Model;
        string[] tokens;
        string strErrMsg = "";
        int fieldCount;

        int errorCount = 0;
        string headerLine = ctx.Lines[ctx.Index];

        if (mModel.NSED > 0)
        {
            var cohesives = mModel.SedimentModule.ControlData.SedOrg.Cohesives;
            // The loop stops at the smaller of NSED and the existing class count. If there are
            // fewer classes than NSED, the remaining data lines are not consumed, and ctx.Index
            // stays on the last line read.
            for (int i = 0; i < mModel.NSED && i < cohesives.Classes.Count; i++)
            {
                // fieldCount is not checked, so a short or empty line makes a token index throw
                // and is handled by the catch.
                fieldCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out strErrMsg);
                var cohesiveClass = cohesives.Classes[i];

                try
                {
                    // IWRSPB is tested before COSEDHID because the current column line contains
                    // both names; testing COSEDHID first would read every field one column off.
                    if (headerLine.Contains("IWRSPB"))
                    {
                        // Option, BulkErosionOption, ReferenceRate, ReferenceVoidRatio and
                        // HidingFactorExp belong to the shared Erosion object, so every class line
                        // overwrites them and the last line read decides their values. Column 4
                        // (TAUN) is skipped.
                        cohesives.Erosion.Option = tokens[0].ParseInt(cohesives.Erosion.Option);
                        cohesives.Erosion.BulkErosionOption = tokens[1].ParseInt(cohesives.Erosion.BulkErosionOption);
                        cohesives.Erosion.ReferenceRate = tokens[2].ParseDblSafe(cohesives.Erosion.ReferenceRate);

                        cohesiveClass.ClassErosion.CriticalShear = tokens[3].ParseDblSafe(cohesiveClass.ClassErosion.CriticalShear);
                        cohesiveClass.ClassErosion.Texp = tokens[5].ParseDblSafe(cohesiveClass.ClassErosion.Texp);
                        cohesives.Erosion.ReferenceVoidRatio = tokens[6].ParseDblSafe(cohesives.Erosion.ReferenceVoidRatio);
                        cohesives.Erosion.HidingFactorExp = tokens[7].ParseDblSafe(cohesives.Erosion.HidingFactorExp);
                        // WCLIMIT is optional and is read only when a ninth field is present.
                        if (tokens.Count() > 8)
                        {
                            cohesiveClass.WCLimit = tokens[8].ParseFltSafe(cohesiveClass.WCLimit);
                        }
                    }
                    else if (headerLine.Contains("COSEDHID"))
                    {
                        // This layout has no IWRSPB column, so each field sits one position to the
                        // left of the first layout, and column 3 (TAUN) is skipped.
                        cohesives.Erosion.Option = tokens[0].ParseInt(cohesives.Erosion.Option);
                        cohesives.Erosion.ReferenceRate = tokens[1].ParseDblSafe(cohesives.Erosion.ReferenceRate);

                        cohesiveClass.ClassErosion.CriticalShear = tokens[2].ParseDblSafe(cohesiveClass.ClassErosion.CriticalShear);

                        cohesiveClass.ClassErosion.Texp = tokens[4].ParseDblSafe(cohesiveClass.ClassErosion.Texp);
                        cohesives.Erosion.ReferenceVoidRatio = tokens[5].ParseDblSafe(cohesives.Erosion.ReferenceVoidRatio);
                        cohesives.Erosion.HidingFactorExp = tokens[6].ParseDblSafe(cohesives.Erosion.HidingFactorExp);
                    }
                    else
                    {
                        // In this oldest layout, only the option, reference rate, critical shear
                        // and exponent are read; the void ratio and hiding factor keep their
                        // current values.
                        cohesives.Erosion.Option = tokens[0].ParseInt(cohesives.Erosion.Option);
                        cohesives.Erosion.ReferenceRate = tokens[1].ParseDblSafe(cohesives.Erosion.ReferenceRate);

                        cohesiveClass.ClassErosion.CriticalShear = tokens[2].ParseDblSafe(cohesiveClass.ClassErosion.CriticalShear);

                        cohesiveClass.ClassErosion.Texp = tokens[4].ParseDblSafe(cohesiveClass.ClassErosion.Texp);
                    }
                    // The diameter depends only on position and NSED: 10^(i+1) / NSED. With NSED =
                    // 2, class 0 gets 5 and class 1 gets 50. It is set only when the line parsed
                    // without throwing.
                    cohesiveClass.EffectiveDiameter = (float)Math.Pow(10.0, i + 1) / mModel.NSED;
                }
                catch
                {
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2);
                }
            }

            // SEDFLUME erosion is considered only if NSEDFLUME is still 0 and the cohesives in
            // SedimentModule.SedOrg are enabled.
            if (mModel.SedimentBed.NSEDFLUME == 0 && mModel.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                // Skipped only when GenEVRALIX is 3 and bSEDFLUME is set at the same time.
                if (mModel.GenEVRALIX != 3 || !mModel.SedimentBed.bSEDFLUME)
                {
                    // GVC models never take this path. NSED > 0 already holds inside the enclosing
                    // block.
                    if (!mModel.IsEFDC_GVC && mModel.NSED > 0)
                    {
                        string path = Path.Combine(mModel.WorkPath, "erate.sdf");
                        // erate.sdf must exist in WorkPath, and the erosion option read above must
                        // be 98, 99 or 100. Option 100 sets NSEDFLUME to 2, and 98 or 99 set it to
                        // 1.
                        if (File.Exists(path) && (cohesives.Erosion.Option == 98 || cohesives.Erosion.Option == 99 || cohesives.Erosion.Option == 100))
                        {
                            int newSedCount = mModel.NSED;
                            int newSandCount = mModel.NSND;
                            mModel.SedimentBed.NSEDFLUME = ((cohesives.Erosion.Option == 100) ? 2 : 1);
                            // After NSEDFLUME changes, the arrays are resized with the unchanged
                            // NSED and NSND counts, along with LC, KB and the bedload size cutoff.
                            mModel.SedimentModule.ResizeArrays(mModel.Grid.LC, mModel.KB, newSedCount, newSandCount, mModel.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                        }
                    }
                }
            }
        }
        // Check-in needs every class line to have parsed without an exception.
        if (errorCount == 0)
        {
            InputMaster.AddToCheckin(ctx.CardId);
        }
    }

    /// <summary>
    /// Writes the IWRSPB layout for min(NSED, class count) classes, repeating the shared Erosion
    /// values on every line, with TAUN written as 0. Because the GetHeader column line names
    /// IWRSPB, reading this output back takes the first branch of Read.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        StreamWriter writer = ctx.Writer;
        Model mModel = ctx.Model;
        SedimentModule sedimentModule = mModel.SedimentModule;
        int arraySize = 7;
        string format = MasterWrite.FormatInt(arraySize);
        string expFormat = MasterWrite.FormatExpG(arraySize);
        CohesiveErosion erosion = sedimentModule.ControlData.SedOrg.Cohesives.Erosion;

        for (int i = 0; i < mModel.NSED && i < sedimentModule.ControlData.SedOrg.Cohesives.Classes.Count; i++)
        {
            CohesiveClass cohesiveClass = sedimentModule.ControlData.SedOrg.Cohesives.Classes[i];
            writer.Write(MasterWrite.formatIndent + format, erosion.Option);
            writer.Write(format, erosion.BulkErosionOption);
            writer.Write(expFormat, erosion.ReferenceRate);

            writer.Write(expFormat, cohesiveClass.ClassErosion.CriticalShear);
            writer.Write(expFormat, 0);
            writer.Write(expFormat, cohesiveClass.ClassErosion.Texp);
            writer.Write(expFormat, erosion.ReferenceVoidRatio);
            writer.Write(expFormat, erosion.HidingFactorExp);
            // Uses the same test as GetHeader, so the WCLIMIT field appears exactly when the
            // column line lists it.
            if (mModel.IsEFDC_EVRALIX)
            {
                writer.Write(expFormat, cohesiveClass.WCLimit);
            }
            writer.WriteLine();
        }
    }
}
#endregion
