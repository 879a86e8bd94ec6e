/*
 * Defines the base class every input card derives from, plus the context objects that carry state
 * into writing and pre-scanning. A card names itself with CardId, produces its header text with
 * GetHeader, and overrides Read and Write, which do nothing by default; ShouldWrite, ShouldRead
 * and ShouldWriteHeader let it opt out, each returning true unless overridden. PreScan lets a card
 * inspect the raw lines ahead of Read and set flags on a PreScanContext, which ApplyToModel then
 * turns into one GenEVRALIX value on the model. Protected helpers build the shared header text:
 * the open-boundary ones put a separator, a title and a starred legend above a column line whose
 * labels are generated from the model's tracer, toxic and sediment counts.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Input.Cards;

/// <summary>
/// All three properties are required and init-only, so a context can't be built without them or
/// re-pointed later; the open-boundary cards read Model and send their text to Writer.
/// </summary>
public class CardWriteContext
{
    public required Model Model { get; init; }
    public required StreamWriter Writer { get; init; }
    public required InputFormat FileFormat { get; init; }
}

public abstract class EfdcCard
{
    /// <summary>
    /// Serves as the registry key, matched without regard to case, so two cards differing only in
    /// letter case collide there.
    /// </summary>
    public abstract string CardId { get; }
    /// <summary>
    /// Returns the text placed before the card's data; leaving out the format means EEMS10.
    /// </summary>
    public abstract string GetHeader(Model model, InputFormat fileFormat = InputFormat.EEMS10);

    /// <summary>
    /// Written as the first line of every open-boundary header block.
    /// </summary>
    protected const string strSeparator = "------------------------------------------------------------------------------";
    protected const string strAsterisks = "******************************************************************************";
    protected const string strCompLine = "*";
    protected const string strEfdcInp = "efdc.inp";

    /// <summary>
    /// Builds one column-label line with no trailing newline: card number left-aligned in 3
    /// characters, then 9-wide right-aligned labels SAL, TEM, DYE1..DYEn, SFL, TOX1..TOXm and the
    /// GRPID trailer; for example 2 tracer classes and 1 toxic class give C48, SAL, TEM, DYE1,
    /// DYE2, SFL, TOX1.
    /// </summary>
    protected static string TransportHeader(Model model, string cardNo, InputFormat fileFormat = InputFormat.EEMS10)
    {
        using StringWriter writer = new();
        string strSAL = "SAL";
        writer.Write("{0,-3} {1,9} {2,9}", cardNo, strSAL, "TEM");

        // Math.Max keeps at least one dye column, so a ClassCount of 0 or less still writes DYE1.
        int NTDYE = Math.Max(1, model.TracerModule.ClassCount);
        for (int iDYE = 1; iDYE <= NTDYE; iDYE++)
        {
            writer.Write(" {0,9}", "DYE" + iDYE);
        }

        writer.Write(" {0,9}", "SFL");

        // With no toxic classes the TOX columns are omitted entirely, unlike the dye columns
        // above.
        if (model.ChemFate.ClassCount > 0)
        {
            for (int n = 1; n <= model.ChemFate.ClassCount; n++)
            {
                writer.Write(" {0,9}", "TOX" + n);
            }
        }

        writer.Write("     GRPID ! ID");
        return writer.ToString();
    }

    /// <summary>
    /// Builds the sediment column-label line: SED1..SEDn for the NSED cohesive classes, then
    /// SND1..SNDn for the NSND non-cohesive ones, then a trailer reporting the counts; NSED 2 and
    /// NSND 1 with water quality off write SED1, SED2, SND1 and end with (2 SEDS + 1 SNDS).
    /// </summary>
    protected static string SedimentHeader(Model model, string cardNo, InputFormat fileFormat = InputFormat.EEMS10)
    {
        using StringWriter writer = new();
        writer.Write("{0,-3}", cardNo);

        for (int i = 1; i <= model.NSED; i++)
        {
            writer.Write(" {0,9}", "SED" + i);
        }
        for (int i = 1; i <= model.NSND; i++)
        {
            writer.Write(" {0,9}", "SND" + i);
        }

        // Only the exact, case-sensitive id C31 with water quality on and IWQPSL 2 adds extra
        // labels, so sediment cards such as C49, C51 and C54 never get them; FixedParams then has
        // to hold at least 19 entries or the indexing throws.
        if (cardNo == "C31" && model.IsWaterQualityOn && model.WQModule.IWQPSL == 2)
        {
            for (int i = 0; i < 19; i++)
                writer.Write(" {0,9}", model.WQModule.FixedParams[i]);
            // The "0#" format pads to two digits, so algae class 1 becomes BIO01 and class 12
            // becomes BIO12.
            for (int i = 0; i < model.NALGAE; i++)
                writer.Write(" {0,9}", "BIO" + (i + 1).ToString("0#"));
        }

        // The NWQV count appears in the trailer only when water quality is on.
        if (model.IsWaterQualityOn)
            writer.Write("      GRPID ! ID ({0} SEDS + {1} SNDS + {2} NWQV)", model.NSED, model.NSND, model.WQModule.NWQV);
        else
            writer.Write("      GRPID ! ID ({0} SEDS + {1} SNDS)", model.NSED, model.NSND);

        return writer.ToString();
    }

    /// <summary>
    /// Builds a column line of the card number, an NT label, one FPOCSED label per cohesive class
    /// and one FPOCSND label per non-cohesive class, then the two counts.
    /// </summary>
    protected static string ToxicHeader(Model model, string cardNo, InputFormat fileFormat = InputFormat.EEMS10)
    {
        using StringWriter writer = new();
        writer.Write("{0,-3} {1,8}", cardNo, "   NT");

        for (int i = 1; i <= model.NSED; i++)
            writer.Write(" {0,9}", "FPOCSED" + i);
        for (int i = 1; i <= model.NSND; i++)
            writer.Write(" {0,9}", "FPOCSND" + i);

        writer.Write(" ! ID ({0} SEDS + {1} SNDS)", model.NSED, model.NSND);
        return writer.ToString();
    }

    /// <summary>
    /// Returns a multi-line block that ends in a newline; dirWord goes into the title and legend,
    /// while dirLetter is appended to every field name, so C47 with S yields IBBS, JBBS and so on
    /// through NSNSERS.
    /// </summary>
    protected static string OpenBcLocationHeader(string cardNo, string dirWord, string dirLetter)
    {
        StringWriter writer = new();
        writer.WriteLine(strSeparator);
        writer.WriteLine("{0} LOCATION OF CONC BC'S ON {1} BOUNDARIES AND SERIES IDENTIFIERS", cardNo, dirWord);
        writer.WriteLine("*");
        writer.WriteLine("*  ICB{0}:    I CELL INDEX", dirLetter);
        writer.WriteLine("*  JCB{0}:    J CELL INDEX", dirLetter);
        writer.WriteLine("*  NTSCR{0}:  NUMBER OF TIME STEPS TO RECOVER SPECIFIED VALUES ON CHANGE", dirLetter);
        writer.WriteLine("*           TO INFLOW FROM OUTFLOW");
        writer.WriteLine("*  NSSER{0}:  {1} BOUNDARY CELL SALINITY TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*  NTSER{0}:  {1} BOUNDARY CELL TEMPERATURE TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*  NDSER{0}:  {1} BOUNDARY CELL DYE CONC TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*  NSFSER{0}: {1} BOUNDARY CELL SHELLFISH LARVAE TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*  NTXSER{0}: {1} BOUNDARY CELL TOXIC CONTAMINANT CONC TIME SERIES ID NUM.", dirLetter, dirWord);
        writer.WriteLine("*  NSDSER{0}: {1} BOUNDARY CELL COHESIVE SED CONC TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*  NSNSER{0}: {1} BOUNDARY CELL NON-COHESIVE SED CONC TIME SERIES ID NUMBER", dirLetter, dirWord);
        writer.WriteLine("*    GRPID: ID NUMBER OF BOUNDARY GROUP");
        writer.WriteLine("*");
        writer.WriteLine("{0}    IBB{1}    JBB{1}  NTSCR{1}  NSSER{1}  NTSER{1}  NDSER{1} NSFSER{1} NTXSER{1} NSDSER{1} NSNSER{1}      GRPID ! ID", cardNo, dirLetter);
        return writer.ToString();
    }

    /// <summary>
    /// Placeholders {1} and {2} put dirWord and layerWord into the title, so C50 with SOUTH and
    /// SURFACE reads C50 TIME CONSTANT SURFACE CONC ON SOUTH CONC BOUNDARIES; the column line comes
    /// from TransportHeader.
    /// </summary>
    protected static string OpenBcTransportHeader(Model model, string cardNo, string dirWord, string layerWord)
    {
        StringWriter writer = new();
        writer.WriteLine(strSeparator);
        writer.WriteLine("{0} TIME CONSTANT {2} CONC ON {1} CONC BOUNDARIES", cardNo, dirWord, layerWord);
        writer.WriteLine("*");
        writer.WriteLine("*    SAL: ULTIMATE INFLOWING {0} LAYER SALINITY", layerWord);
        writer.WriteLine("*    TEM: ULTIMATE INFLOWING {0} LAYER TEMPERATURE", layerWord);
        writer.WriteLine("*    DYE: ULTIMATE INFLOWING {0} LAYER DYE CONCENTRATION", layerWord);
        writer.WriteLine("*    SFL: ULTIMATE INFLOWING {0} LAYER SHELLFISH LARVAE CONCENTRATION", layerWord);
        writer.WriteLine("*    TOX: NTOX ULTIMATE INFLOWING {0} LAYER TOXIC CONTAMINANT", layerWord);
        writer.WriteLine("*         CONCENTRATIONS NTOX VALUES TOX(N), N=1,NTOX");
        writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
        writer.WriteLine("*");
        // TransportHeader runs with its default format and ends without a newline, so WriteLine
        // supplies the block's final line break.
        writer.WriteLine(TransportHeader(model, cardNo));
        return writer.ToString();
    }

    /// <summary>
    /// Same layout as OpenBcTransportHeader, but the legend covers only SED and SND and the column
    /// line comes from SedimentHeader.
    /// </summary>
    protected static string OpenBcSedimentHeader(Model model, string cardNo, string dirWord, string layerWord)
    {
        StringWriter writer = new();
        writer.WriteLine(strSeparator);
        writer.WriteLine("{0} TIME CONSTANT {2} CONC ON {1} CONC BOUNDARIES", cardNo, dirWord, layerWord);
        writer.WriteLine("*");
        writer.WriteLine("*    SED: NSED ULTIMATE INFLOWING {0} LAYER COHESIVE SEDIMENT", layerWord);
        writer.WriteLine("*         CONCENTRATIONS  FIRST NSED VALUES SED(N), N=1,NSND");
        writer.WriteLine("*    SND: NSND ULTIMATE INFLOWING {0} LAYER NON-COHESIVE SEDIMENT", layerWord);
        writer.WriteLine("*         CONCENTRATIONS LAST NSND VALUES SND(N), N=1,NSND");
        writer.WriteLine("*  GRPID: ID NUMBER OF BOUNDARY GROUP");
        writer.WriteLine("*");
        writer.WriteLine(SedimentHeader(model, cardNo));
        return writer.ToString();
    }

    /// <summary>
    /// The default Read leaves ctx.Index where it was, so a card that has lines in the input must
    /// override it to move past them; the default Write emits nothing.
    /// </summary>
    public virtual void Read(CardReadContext ctx) { }
    public virtual void Write(CardWriteContext ctx) { }

    /// <summary>
    /// Returns false when the card should be skipped based on the loaded model state.
    /// </summary>
    public virtual bool ShouldWrite(Model model, InputFormat fileFormat) => true;
    /// <summary>
    /// Read-side counterpart of ShouldWrite; by default every card is read.
    /// </summary>
    public virtual bool ShouldRead(CardReadContext ctx) => true;

    /// <summary>
    /// Pre-scans the model to derive factory flags before Read. Default implementation
    /// does nothing.
    /// </summary>
    public virtual void PreScan(string headerLine, PreScanContext ctx) { }

    /// <summary>
    /// Returns false when the card's header line should be suppressed at write time.
    /// </summary>
    public virtual bool ShouldWriteHeader(Model model, InputFormat fileFormat) => ShouldWrite(model, fileFormat);

}

/// <summary>
/// Pre-scan context passed to <see cref="EfdcCard.PreScan"/> before Read runs.
/// Provides lookahead access to the full input line array plus a mutable
/// <see cref="CurrentIndex"/>.
/// </summary>
public class PreScanContext
{
    public required Model Model { get; init; }
    /// <summary>
    /// Holds the whole input, so PreScan can look at lines beyond CurrentIndex.
    /// </summary>
    public required string[] Lines { get; init; }
    /// <summary>
    /// Starts at 0 unless set, and PreScan may move it.
    /// </summary>
    public int CurrentIndex { get; set; }

    // Card factory flags derived from pre-scan
    public bool IsNewEFDC_EVRALIX { get; set; }
    public bool IsNewEFDC_TT { get; set; }
    public bool IsNewEFDC_GVC { get; set; }
    /// <summary>
    /// All four flags start false, so if no PreScan sets any of them, ApplyToModel sets GenEVRALIX
    /// to 1.
    /// </summary>
    public bool IsVisMud { get; set; }

    /// <summary>
    /// Applies the accumulated factory flags to the Model's GenEVRALIX property.
    /// </summary>
    public void ApplyToModel()
    {
        // EVRALIX takes precedence over VisMud: the result is 3 if IsNewEFDC_EVRALIX, else 2 if
        // IsVisMud, else 1. The TT and GVC flags do not affect it.
        Model.GenEVRALIX = IsNewEFDC_EVRALIX ? 3 : (IsVisMud ? 2 : 1);
    }
}
