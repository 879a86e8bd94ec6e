/*
 * Reads and writes the C39 card, which holds one line of cohesive sediment parameters for each of
 * NSED classes. GetHeader builds the comment block and column line that go ahead of the data. Read
 * saves the line at ctx.Index as headerLine, then advances ctx.Index once per data line. Depending
 * on IsSedZLJ, it stores each line's fields either in SedZLJ classes, which are then copied into
 * ControlData, or in the SedOrg cohesive classes. Write emits one line per cohesive class from
 * ControlData, in the column order that the header names.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Sediment;
using static EVRALIX.EFDC.Constants;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

#region Sediment Optional-> Sediment (Sediment Consitiuent)->CardC39: C39 COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSED TIMES
public class CardC39 : EfdcCard
{
    public override string CardId => "C39";

    /// <summary>
    /// Builds the separator, one description per field and a column line from SEDO to ISPROBDEP.
    /// The positions in that column line are the token positions Read indexes and the order Write
    /// produces.
    /// </summary>
    public override string GetHeader(Model model, Enums.InputFormat fileFormat)
    {
        StringWriter stringWriter = new StringWriter();
        stringWriter.WriteLine(strSeparator);
        stringWriter.WriteLine("C39 COHESIVE SEDIMENT PARAMETER SET 1 REPEAT DATA LINE NSED TIMES");
        stringWriter.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
        stringWriter.WriteLine("*");
        stringWriter.WriteLine("*  SEDO:   CONSTANT INITIAL COHESIVE SEDIMENT CONC IN WATER COLUMN");
        stringWriter.WriteLine("*           (MG/LITER=GM/M^3)");
        stringWriter.WriteLine("*  SEDBO:  CONSTANT INITIAL COHESIVE SEDIMENT IN BED PER UNIT AREA");
        stringWriter.WriteLine("*           (GM/SQ METER)  IE 1CM THICKNESS BED WITH SSG=2.5 AND");
        stringWriter.WriteLine("*           N=.6,.5 GIVES SEDBO 1.E4, 1.25E4");
        stringWriter.WriteLine("*  SDEN:   SEDIMENT SPEC VOLUME (IE 1/2.25E6 M^3/GM)");
        stringWriter.WriteLine("*  SSG:    SEDIMENT SPECIFIC GRAVITY");
        stringWriter.WriteLine("*  WSEDO:  CONSTANT OR REFERENCE SEDIMENT SETTLING VELOCITY");
        stringWriter.WriteLine("*            IN FORMULA WSED=WSEDO*( (SED/SEDSN)^SEXP )");
        stringWriter.WriteLine("*  SEDSN:  (NOT USED)");
        stringWriter.WriteLine("*  SEXP:   (NOT USED)");
        stringWriter.WriteLine("*  TAUD:   BOUNDARY STRESS BELOW WHICH DEPOSITION TAKES PLACE ACCORDING");
        stringWriter.WriteLine("*           TO (TAUD-TAU)/TAUD");
        stringWriter.WriteLine("*  ISEDSCOR:  1 TO CORRECT BOTTOM LAYER CONCENTRATION TO NEAR BED CONCENTRATION");
        stringWriter.WriteLine("*  ISPROBDEP: 0 KRONE PROBABILITY OF DEPOSITION USING COHESIVE GRAIN STRESS");
        stringWriter.WriteLine("*             1 KRONE PROBABILITY OF DEPOSITION USING TOTAL BED STRESS");
        stringWriter.WriteLine("*             2 PARTHENIADES PROBABILITY OF DEPOSITION USING COHESIVE GRAIN STRESS");
        stringWriter.WriteLine("*             3 PARTHENIADES PROBABILITY OF DEPOSITION USING TOTAL BED STRESS");
        stringWriter.WriteLine("*");
        stringWriter.WriteLine("C39    SEDO   SEDBO        SDEN     SSG   WSEDO   SEDSN    SEXP    TAUD ISEDSCOR ISPROBDEP");
        return stringWriter.ToString();
    }

    public override void Read(CardReadContext ctx)
    {
        Model mModel = ctx.Model;
        string[] tokens;
        string strErrMsg = "";
        int fieldCount;

        int errorCount = 0;
        // This line is captured before any data line is consumed. Its text later decides whether
        // the ISPROBDEP column is parsed. Because ctx.Index is pre-incremented for each data line,
        // on return it points at the last line read; with NSED of 0 no line is consumed.
        string headerLine = ctx.Lines[ctx.Index];

        if (mModel.NSED > 0)
        {
            for (int i = 0; i < mModel.NSED; i++)
            {
                fieldCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out tokens, out strErrMsg);
                // A line that yields no fields is skipped without counting an error. It has still
                // been consumed, so class i keeps the values it already had.
                if (fieldCount <= 0 || tokens == null)
                {
                    continue;
                }

                try
                {
                    // In this branch, values go into SedZLJ.Classes[i] and are then copied into
                    // ControlData.SedZlj; the cohesive classes in the else branch are not touched.
                    if (mModel.SedimentModule.IsSedZLJ)
                    {
                        SedZLJClass sedZLJClass = mModel.SedimentModule.SedZLJ.Classes[i];
                        sedZLJClass.Name = $"(SED) Class {i + 1}";
                        // Fields are taken by fixed position: 0 is water concentration, 1 is bed
                        // mass, 3 is specific gravity and 4 is settling speed. Column 2 (SDEN) is
                        // not read here. Each parse is passed the class's current value.
                        if (tokens.Length != 0)
                        {
                            sedZLJClass.InitialConditionsWater.IcConstant = tokens[0].ParseFltSafe(sedZLJClass.InitialConditionsWater.IcConstant);
                        }

                        if (tokens.Length > 1)
                        {
                            sedZLJClass.InitialConditionsBed.IcConstant = tokens[1].ParseFltSafe(sedZLJClass.InitialConditionsBed.IcConstant);
                        }

                        if (tokens.Length > 3)
                        {
                            sedZLJClass.SpecificGravity = tokens[3].ParseDblSafe(sedZLJClass.SpecificGravity);
                        }

                        if (tokens.Length > 4)
                        {
                            sedZLJClass.SettlingSpeed = tokens[4].ParseDblSafe(sedZLJClass.SettlingSpeed);
                        }

                        // tokens[8] is indexed without a length check, so a line with fewer than
                        // nine fields throws here and goes to the catch, after the earlier fields
                        // have already been stored. If the text is not an integer, int.TryParse
                        // writes 0 into ISEDSCOR.
                        int.TryParse(tokens[8], out sedZLJClass.ISEDSCOR);

                        if (!mModel.IsEFDC_GVC && mModel.GenEVRALIX != 3 && !headerLine.Contains("ISPROBDEP"))
                        {
                            if (tokens.Length > 4)
                            {
                                sedZLJClass.SettlingSpeed = tokens[4].ParseDblSafe(sedZLJClass.SettlingSpeed);
                            }
                        }

                        if (mModel.SedimentModule != null)
                        {
                            // The copy into ControlData is bounded by NumberOfClasses, so a class
                            // index at or past that count stays only in SedZLJ.Classes.
                            if (i < mModel.SedimentModule.ControlData.SedZlj.NumberOfClasses)
                            {
                                mModel.SedimentModule.ControlData.SedZlj.Classes[i] = sedZLJClass;
                            }
                        }
                    }
                    else
                    {
                        // This branch uses the same positions to fill SedOrg.Cohesives.Classes[i],
                        // and also reads column 7 as the deposition shear stress (TAUD).
                        CohesiveClass cohesiveClass = mModel.SedimentModule.SedOrg.Cohesives.Classes[i];
                        cohesiveClass.Name = $"Cohesive Class {i + 1}";
                        if (tokens.Length != 0)
                        {
                            cohesiveClass.InitialConditionsWater.IcConstant = tokens[0].ParseFltSafe(cohesiveClass.InitialConditionsWater.IcConstant);
                        }

                        if (tokens.Length > 1)
                        {
                            cohesiveClass.InitialConditionsBed.IcConstant = tokens[1].ParseFltSafe(cohesiveClass.InitialConditionsBed.IcConstant);
                        }

                        if (tokens.Length > 3)
                        {
                            cohesiveClass.SpecificGravity = tokens[3].ParseDblSafe(cohesiveClass.SpecificGravity);
                        }

                        if (tokens.Length > 4)
                        {
                            cohesiveClass.SettlingSpeed = tokens[4].ParseDblSafe(cohesiveClass.SettlingSpeed);
                        }

                        if (tokens.Length > 7)
                        {
                            cohesiveClass.Deposition.ShearDeposition = tokens[7].ParseDblSafe(cohesiveClass.Deposition.ShearDeposition);
                        }

                        int.TryParse(tokens[8], out cohesiveClass.ISEDSCOR);

                        // ISPROBDEP in column 9 is read only for a GVC model, for GenEVRALIX 3, or
                        // when the column line names ISPROBDEP. A line with nine fields leaves
                        // IsProbDep unchanged.
                        if (mModel.IsEFDC_GVC || mModel.GenEVRALIX == 3 || headerLine.Contains("ISPROBDEP"))
                        {
                            if (tokens.Length > 9)
                            {
                                cohesiveClass.Deposition.IsProbDep = tokens[9].ParseInt(cohesiveClass.Deposition.IsProbDep);
                            }
                        }
                        else if (tokens.Length > 4)
                        {
                            cohesiveClass.SettlingSpeed = tokens[4].ParseDblSafe(cohesiveClass.SettlingSpeed);
                        }
                    }
                }
                catch
                {
                    // Any exception, such as an index past the end of tokens or past the class
                    // collection, counts one error against data line i + 1, and reading continues
                    // with the next line.
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, i + 1, 2);
                }
            }
        }

        // The card is checked in only when no line threw; lines skipped for having no fields do
        // not block the check-in.
        if (errorCount == 0)
        {
            InputMaster.AddToCheckin(ctx.CardId);
        }
    }

    /// <summary>
    /// Writes min(NSED, class count) lines from ControlData.SedOrg.Cohesives in 7-character fields,
    /// using exponent format for reals and integer format for ISEDSCOR and ISPROBDEP. SEDSN and
    /// SEXP are written as 0. SDEN comes from SpecificVolume, which this card's Read does not set.
    /// SedZLJ classes are not written here.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        StreamWriter writer = ctx.Writer;
        Model mModel = ctx.Model;
        SedimentModule sedimentModule = mModel.SedimentModule;
        int arraySize = 7;
        string format = MasterWrite.FormatInt(arraySize);
        string expFormat = MasterWrite.FormatExpG(arraySize);

        for (int i = 0; i < mModel.NSED && i < sedimentModule.ControlData.SedOrg.Cohesives.Classes.Count; i++)
        {
            CohesiveClass cohesiveClass = sedimentModule.ControlData.SedOrg.Cohesives.Classes[i];
            writer.Write(MasterWrite.formatIndent + expFormat, cohesiveClass.InitialConditionsWater.IcConstant);
            writer.Write(expFormat, cohesiveClass.InitialConditionsBed.IcConstant);
            writer.Write(expFormat, cohesiveClass.SpecificVolume);
            writer.Write(expFormat, cohesiveClass.SpecificGravity);
            writer.Write(expFormat, cohesiveClass.SettlingSpeed);
            writer.Write(expFormat, 0);
            writer.Write(expFormat, 0);
            writer.Write(expFormat, cohesiveClass.Deposition.ShearDeposition);
            writer.Write(format, cohesiveClass.ISEDSCOR);
            writer.Write(format, cohesiveClass.Deposition.IsProbDep);
            writer.WriteLine();
        }
    }
}
#endregion
