/*
 * Reads and writes the C41 card, one line of non-cohesive sediment parameters for each of NSND
 * classes. Read rejects lines with fewer than ten fields and multiplies the diameter by 1e6. It
 * then stores the values either in SedZLJ classes, placed after the NSED cohesive classes in
 * ControlData.SedZlj, or in SedOrg.NonCohesives. Afterwards it raises KB to 1 when sediment is on
 * and any class exists. Write emits one line per non-cohesive class in ControlData, divides the
 * diameter back, and adds WCLIMIT for EFDC_EVRALIX models.
 */
using System;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Sediment;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

#region Sediment Optional-> Sediment (Sediment Consitiuent)->CardC41: C41 NON-COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSND TIMES
public class CardC41 : EfdcCard
{
    public override string CardId => "C41";

    /// <summary>
    /// The column line follows the token positions Read uses: SNDO 0, SNDBO 1, SSG 3, SNDDIA 4,
    /// WSNDO 5, ISNDSCOR 9 and WCLIMIT 10.
    /// </summary>
    public override string GetHeader(Model model, Enums.InputFormat fileFormat)
    {
        StringWriter stringWriter = new StringWriter();
        stringWriter.WriteLine(strSeparator);
        stringWriter.WriteLine("C41 NON-COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSND TIMES");
        stringWriter.WriteLine("*    DATA REQUIRED IF NSND>0, EVEN IF ISTRAN(7) = 0");
        stringWriter.WriteLine("*");
        stringWriter.WriteLine("*  SNDO:     CONSTANT INITIAL NON-COHESIVE SEDIMENT CONC IN WATER COLUMN");
        stringWriter.WriteLine("*             (MG/LITER=GM/M^3)");
        stringWriter.WriteLine("*  SNDBO:    CONSTANT INITIAL NON-COHESIVE SEDIMENT IN BED PER UNIT AREA");
        stringWriter.WriteLine("*             (GM/SQ METER)  IE 1CM THICKNESS BED WITH SSG=2.5 AND");
        stringWriter.WriteLine("*             N=.6,.5 GIVES SNDBO 1.E4, 1.25E4");
        stringWriter.WriteLine("*  SDEN:     SEDIMENT SPEC VOLUME (IE 1/2.65E6 M^3/GM)");
        stringWriter.WriteLine("*  SSG:      SEDIMENT SPECIFIC GRAVITY");
        stringWriter.WriteLine("*  SNDDIA:   REPRESENTATIVE DIAMETER OF SEDIMENT CLASS (m)");
        stringWriter.WriteLine("*  WSNDO:    CONSTANT OR REFERENCE SEDIMENT SETTLING VELOCITY");
        stringWriter.WriteLine("*            WSNDO < 0, SETTLING VELOCITY INTERNALLY COMPUTED");
        stringWriter.WriteLine("*  SNDN:     (NOT USED)");
        stringWriter.WriteLine("*  SEXP:     (NOT USED)");
        stringWriter.WriteLine("*  TAUD:     (NOT USED)");
        stringWriter.WriteLine("*  ISNDSCOR: (NOT USED)");
        if (model.IsEFDC_EVRALIX)
        {
            stringWriter.WriteLine("*  WCLIMIT  MAXIMUM WATER COLUMN CONCENTRATION ALLOWED TO BYPASS TRANSPORT CALCULATIONS.  0.0 TO DISABLE");
            stringWriter.WriteLine("*");
            stringWriter.WriteLine("C41    SNDO   SNDBO    SDEN         SSG  SNDDIA   WSNDO    SNDN    SEXP    TAUD ISNDSCOR WCLIMIT");
        }
        else
        {
            stringWriter.WriteLine("*");
            stringWriter.WriteLine("C41    SNDO   SNDBO    SDEN         SSG  SNDDIA   WSNDO    SNDN    SEXP    TAUD ISNDSCOR");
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

        if (mModel.NSND > 0)
        {
            for (int i = 0; i < mModel.NSND; i++)
            {
                fieldCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out strErrMsg);
                // A line with fewer than ten fields is logged with code 1, whereas exceptions use
                // 2. The line has already been consumed, so the class keeps its old values and
                // reading moves on.
                if (fieldCount < 10)
                {
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, i + 1, 1);
                    continue;
                }
                try
                {
                    if (mModel.SedimentModule.IsSedZLJ)
                    {
                        // SDEN in column 2 and columns 6 to 8 are not read. If the text in column
                        // 9 is not an integer, int.TryParse stores 0.
                        SedZLJClass sedZLJClass = mModel.SedimentModule.SedZLJ.Classes[i];
                        sedZLJClass.Name = $"(SND) Class {i + 1}";
                        sedZLJClass.InitialConditionsWater.IcConstant = tokens[0].ParseFltSafe(sedZLJClass.InitialConditionsWater.IcConstant);
                        sedZLJClass.InitialConditionsBed.IcConstant = tokens[1].ParseFltSafe(sedZLJClass.InitialConditionsBed.IcConstant);
                        sedZLJClass.SpecificGravity = tokens[3].ParseDblSafe(sedZLJClass.SpecificGravity);

                        sedZLJClass.EffectiveDiameter = tokens[4].ParseDblSafe(sedZLJClass.EffectiveDiameter);
                        sedZLJClass.SettlingSpeed = tokens[5].ParseDblSafe(sedZLJClass.SettlingSpeed);
                        int.TryParse(tokens[9], out sedZLJClass.ISEDSCOR);
                        if (tokens.Count() > 10)
                        {
                            sedZLJClass.WCLimit = tokens[10].ParseFltSafe(sedZLJClass.WCLimit);
                        }
                        // The diameter is multiplied by 1e6 after parsing, so a card value of
                        // 0.0002 becomes 200.
                        sedZLJClass.EffectiveDiameter *= 1000000.0;
                        // Non-cohesive classes follow the NSED cohesive classes that C39 copies
                        // into ControlData.SedZlj. With NSED = 2, class 0 goes to slot 2, and a
                        // slot at or past NumberOfClasses is not written.
                        if (mModel.NSED + i < mModel.SedimentModule.ControlData.SedZlj.NumberOfClasses)
                        {
                            mModel.SedimentModule.ControlData.SedZlj.Classes[mModel.NSED + i] = sedZLJClass;
                        }
                    }
                    else
                    {
                        // Without SedZLJ, the same positions and scaling fill
                        // SedOrg.NonCohesives.Classes[i], and nothing is copied into ControlData
                        // here.
                        NonCohesiveClass nonCohesiveClass = mModel.SedimentModule.SedOrg.NonCohesives.Classes[i];
                        nonCohesiveClass.Name = $"Non-Cohesive Class {i + 1}";

                        nonCohesiveClass.InitialConditionsWater.IcConstant = tokens[0].ParseFltSafe(nonCohesiveClass.InitialConditionsWater.IcConstant);
                        nonCohesiveClass.InitialConditionsBed.IcConstant = tokens[1].ParseFltSafe(nonCohesiveClass.InitialConditionsBed.IcConstant);
                        nonCohesiveClass.SpecificGravity = tokens[3].ParseDblSafe(nonCohesiveClass.SpecificGravity);
                        nonCohesiveClass.EffectiveDiameter = tokens[4].ParseDblSafe(nonCohesiveClass.EffectiveDiameter);
                        nonCohesiveClass.SettlingSpeed = tokens[5].ParseDblSafe(nonCohesiveClass.SettlingSpeed);
                        int.TryParse(tokens[9], out nonCohesiveClass.ISEDSCOR);
                        if (tokens.Count() > 10)
                        {
                            nonCohesiveClass.WCLimit = tokens[10].ParseFltSafe(nonCohesiveClass.WCLimit);
                        }
                        nonCohesiveClass.EffectiveDiameter *= 1000000.0;
                    }
                }
                catch
                {
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2);
                }
            }
        }

        // This check runs even when NSND is 0: with sediment on and KB below 1, KB becomes 1 if
        // any cohesive or non-cohesive class exists.
        if (mModel.IsSedimentOn && mModel.KB < 1)
        {
            if (mModel.NSED > 0 || mModel.NSND > 0)
            {
                mModel.KB = 1;
            }
        }

        if (errorCount == 0)
        {
            InputMaster.AddToCheckin(ctx.CardId);
        }
    }

    /// <summary>
    /// Writes one line for every non-cohesive class in ControlData; the loop is not bounded by
    /// NSND. SNDN, SEXP and TAUD are written as 0, and SDEN comes from SpecificVolume, which Read
    /// does not set.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        StreamWriter writer = ctx.Writer;
        Model mModel = ctx.Model;
        SedimentModule sedimentModule = mModel.SedimentModule;
        int arraySize = 7;
        string format = MasterWrite.FormatInt(arraySize);
        string expFormat = MasterWrite.FormatExpG(arraySize);

        for (int i = 0; i < sedimentModule.ControlData.SedOrg.NonCohesives.Classes.Count; i++)
        {
            NonCohesiveClass nonCohesiveClass = sedimentModule.ControlData.SedOrg.NonCohesives.Classes[i];
            writer.Write(MasterWrite.formatIndent + expFormat, nonCohesiveClass.InitialConditionsWater.IcConstant);
            writer.Write(expFormat, nonCohesiveClass.InitialConditionsBed.IcConstant);
            writer.Write(expFormat, nonCohesiveClass.SpecificVolume);
            writer.Write(expFormat, nonCohesiveClass.SpecificGravity);

            // Dividing by 1e6 reverses Read's scaling, so a stored 200 is written as 0.0002.
            writer.Write(expFormat, nonCohesiveClass.EffectiveDiameter / 1000000.0);
            writer.Write(expFormat, nonCohesiveClass.SettlingSpeed);
            writer.Write(expFormat, 0);
            writer.Write(expFormat, 0);
            writer.Write(expFormat, 0);
            writer.Write(format, nonCohesiveClass.ISEDSCOR);
            // Uses the same test as GetHeader, so WCLIMIT is written only when the column line
            // names it.
            if (mModel.IsEFDC_EVRALIX)
            {
                writer.Write(expFormat, nonCohesiveClass.WCLimit);
            }
            writer.WriteLine();
        }
    }
}
#endregion
