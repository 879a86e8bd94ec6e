/*
 * Reads card C43, which sets each toxic contaminant class's initial conditions and first-order
 * decay, and builds the card's comment header. Read takes one data line per class. It reuses an
 * existing ChemFateClass at that index, or creates a new one and appends it. ShouldRead and
 * ShouldWrite limit when the card is handled, by project version and the IsEFDC_GVC flag.
 */
using System;
using System.Windows;

using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using FluentValidation;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Data.InputDataModels.ChemFate;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

public class CardC43 : EfdcCard
{
    public override string CardId => "C43";

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
        var header = new System.IO.StringWriter();
        header.WriteLine(strSeparator);
        header.WriteLine(@"C43 TOXIC CONTAMINANT INITIAL CONDITIONS AND PARAMETERS");
        header.WriteLine(@"*  USER MAY CHANGE UNITS OF WATER AND SED PHASE TOX CONCENTRATION");
        header.WriteLine(@"*  AND PARTITION COEFFICIENT ON C44 & C45 BUT CONSISTENT UNITS MUST");
        header.WriteLine(@"*  MUST BE USED FOR MEANINGFUL RESULTS");
        header.WriteLine(@"*  DATA REQUIRED EVEN IT ISTRAN(5) IS 0");
        header.WriteLine(@"*");
        header.WriteLine(@"*       NT: TOXIC CONTAMINANT NUMBER ID (1 LINE OF DATA BY DEFAULT)");
        header.WriteLine(@"*   ITXINT: 0 FOR SPATIALLY CONSTANT WATER COL AND BED INITIAL CONDITIONS");
        header.WriteLine(@"*           1 FOR SPATIALLY VARIABLE WATER COLUMN INITIAL CONDITIONS");
        header.WriteLine(@"*           2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
        header.WriteLine(@"*           3 FOR SPATIALLY VARIABLE WATER COL AND BED INITIAL CONDITION");
        header.WriteLine(@"*  ITXBDUT: 0 FOR INITIAL BED GIVEN BY TOTAL TOX (mg/m^3)");
        header.WriteLine(@"*           1 FOR INITIAL BED GIVEN BY TOTAL MASS TOX/MASS SED (mg/kg)");
        // The mg/m2 option and the UNITS column appear only in the IsEFDC_EVRALIX header.
        if (model.IsEFDC_EVRALIX)
            header.WriteLine(@"*           2 FOR INITIAL BED GIVEN BY TOTAL MASS TOX/MASS SED (mg/m2)");
        header.WriteLine(@"*  TOXINTW: INIT WATER COLUMN TOT TOXIC VARIABLE CONCENTRATION (ug/L)");
        header.WriteLine(@"*  TOXINTB: INIT SED BED TOXIC CONC SEE ITXBDUT");
        header.WriteLine(@"*");
        header.WriteLine(@"*   RKTOXW: FIRST ORDER WATER COL DECAY RATE FOR TOX VARIABLE IN 1/sec");
        header.WriteLine(@"*   TKTOXW: REF TEMP FOR 1ST ORDER WATER COL DECAY DEG C");
        header.WriteLine(@"*   RKTOXB: FIRST ORDER SED BED DECAY RATE FOR TOX VARIABLE IN 1/sec");
        header.WriteLine(@"*   TKTOXB: REF TEMP FOR 1ST ORDER SED BED DECAY DEG C");
        if (model.IsEFDC_EVRALIX)
        {
            header.WriteLine(@"*   UNITS : UNITS OF TOXIC CLASS (text)");
        }
        header.WriteLine(@"*");
        if (model.IsEFDC_EVRALIX)
        {
            header.WriteLine(@"C43        NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB    RKTOXW    TKTOXW    RKTOXB    TRTOXB      UNITS COMMENTS");
        }
        else
        {
            header.WriteLine(@"C43        NT    ITXINT   ITXBDUT   TOXINTW   TOXINTB    RKTOXW    TKTOXW    RKTOXB    TRTOXB    COMMENTS");
        }
        return header.ToString();
    }

    public override bool ShouldRead(CardReadContext ctx)
    {
        // Reading is skipped only when ProjEEVer is at least 8.3 and ProjVersion is at least
        // V20170914. An IsEFDC_GVC model reads the card whatever its version.
        var cheater = ctx.Model.ProjEEVer >= 8.3
            && ctx.Model.ProjVersion >= Versions.V20170914;
        return !cheater || ctx.Model.IsEFDC_GVC;
    }

    public override void Read(CardReadContext ctx)
    {
        Model m = ctx.Model;
        string[] values;
        string comment = "";
        int n;
        int errorCount = 0;
        string cardLine = ctx.Lines[ctx.Index];

        // When ClassCount is zero, no line is consumed and the card is checked in.
        if (m.ChemFate.ClassCount > 0)
        {
            // Reads exactly ClassCount lines, advancing ctx.Index before each one.
            for (int k = 0; k < m.ChemFate.ClassCount; ++k)
            {
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out values, out comment);

                // Nine fields are needed. The first column, NT, is never parsed, and any column
                // after the ninth is ignored.
                if (n >= 9)
                {
                    try
                    {
                        // An existing non-null entry at index k is updated in place. Otherwise a
                        // new class numbered k + 1 is built, and it is added to the list only
                        // after every field parses.
                        var td = m.ChemFate.Classes.Count > k && m.ChemFate.Classes[k] != null ? m.ChemFate.Classes[k] : new ChemFateClass((k + 1));
                        // The data line's trailing comment becomes the name. A blank comment gives
                        // "Contaminant 3" when k = 2.
                        td.Name = !string.IsNullOrWhiteSpace(comment) ? comment : $"Contaminant {(k + 1)}";
                        // NTOXN follows line order as k + 1, not the NT field.
                        td.NTOXN = (k + 1);
                        // ITXINT is split into two flags: 1 sets the water flag, 2 sets the bed
                        // flag, and 3 sets both. Zero or any other value clears both. The default
                        // passed here is 0, not the current setting.
                        int itxint = Parse.ParseInt(values[1], 0);
                        td.InitialConditionsWater.Icflag = (itxint == 1 || itxint == 3 ? 1 : 0);
                        td.InitialConditionsBed.Icflag = (itxint == 2 || itxint == 3 ? 1 : 0);
                        // BedInputUnits is shared by all classes, so the last line read sets it.
                        m.ChemFate.ControlData.BedInputUnits = Parse.ParseInt(values[2], m.ChemFate.ControlData.BedInputUnits);
                        // The initial concentrations are stored as float, so the parsed double
                        // values are narrowed.
                        td.InitialConditionsWater.IcConstant = (float)Parse.ParseDblSafe(values[3], td.InitialConditionsWater.IcConstant);
                        td.InitialConditionsBed.IcConstant = (float)Parse.ParseDblSafe(values[4], td.InitialConditionsBed.IcConstant);
                        td.DegradationWater.BulkRate = Parse.ParseDblSafe(values[5], td.DegradationWater.BulkRate);
                        td.DegradationWater.BioReferenceTemp = Parse.ParseDblSafe(values[6], td.DegradationWater.BioReferenceTemp);
                        td.DegradationBed.BulkRate = Parse.ParseDblSafe(values[7], td.DegradationBed.BulkRate);
                        td.DegradationBed.BioReferenceTemp = Parse.ParseDblSafe(values[8], td.DegradationBed.BioReferenceTemp);
                        // Contains stops a reused object from being added twice. A newly built
                        // class goes to the end of the list, which matches index k only when the
                        // list held exactly k entries.
                        if(!m.ChemFate.Classes.Contains(td))
                        {
                            m.ChemFate.Classes.Add(td);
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

        if (errorCount == 0)
            InputMaster.AddToCheckin(ctx.CardId);
    }

    /// <summary>
    /// The card is written only for IsEFDC_GVC models.
    /// </summary>
    public override bool ShouldWrite(Model model, Constants.Enums.InputFormat fileFormat)
        => model.IsEFDC_GVC;

    public override void Write(CardWriteContext ctx)
    {
    }
}
