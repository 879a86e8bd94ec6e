/*
 * Handles card C9A of efdc.inp, which holds the number of vertical layers KC and five related
 * fields. PreScan can mark the model as GVC format based on the header text. Read either parses
 * the data line or, when the context flag is off, derives KC and KSIG without reading a line. In
 * both cases KC is then checked to lie between 1 and 400. Write puts KC into both the KC and KSIG
 * columns and writes zeros in the remaining columns.
 */
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants;


namespace EVRALIX.EFDC.Input.Cards.C1_C17;

/// <summary>
///     EFDC&#174;+ INPUT CARD C9a.
/// </summary>
/// <remarks>
///     VERTICAL SPACE-RELATED PARAMETERS
/// </remarks>
public class CardC9A : EfdcCard
{
    public override string CardId => "C9A";

    public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
    {
        StringWriter writer = new StringWriter();
        writer.WriteLine(strSeparator);
        writer.WriteLine("C9A  VERTICAL SPACE-RELATED PARAMETERS");
        writer.WriteLine("*      KC:      NUMBER OF VERTICAL LAYERS");
        writer.WriteLine("*");
        writer.WriteLine("*    KSIG:      NOT USED");
        writer.WriteLine("* ISETGVC:      NOT USED");
        writer.WriteLine("*");
        writer.WriteLine("*");
        writer.WriteLine("* SELVREF:     NOT USED");
        writer.WriteLine("* BELVREF:     NOT USED");
        writer.WriteLine("* ISGVCCK:     NOT USED");
        writer.WriteLine("*");
        writer.WriteLine("*");
        writer.WriteLine("C9A  KC  KSIG  ISETGVC  SELVREF  BELVREF  ISGVCCK");
        return writer.ToString();
    }

    public override void PreScan(string headerLine, PreScanContext ctx)
    {
        // A header naming ISETGVC marks the file as GVC format, unless the model is already
        // flagged as EVRALIX format. IndexOf > 0 means a match at position 0 does not count.
        if (!ctx.Model.IsEFDC_EVRALIX && headerLine.IndexOf("ISETGVC") > 0)
        {
            ctx.Model.IsEFDC_GVC = true;
            ctx.Model.IsEFDC_EVRALIX = false;
            ctx.Model.GenEVRALIX = -1;
        }
    }

    public override void Read(CardReadContext ctx)
    {
        Model              model            = ctx.Model;
        Grid               gridControl      = model.Grid;
        HydrodynamicModule hydrodynamics    = model.HydroModule;
        string        cardId     = ctx.CardId;
        bool          kcFromC9A  = ctx.Flag;
        if (kcFromC9A)
        {
            string oldLine = ctx.Lines[ctx.Index];
            // The pre-increment moves the shared line index onto the data line, and the context
            // keeps that position after Read returns.
            int    fieldCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] fields, out _, true);
            int    nErrors    = 0;
            // Six fields are required. Too few fields are logged with error code 1 and a parse
            // exception with code 2, and either case keeps the card out of the check-in list.
            if (fieldCount >= 6)
            {
                try
                {
                    gridControl.KC = Parse.ParseInt(fields[0], gridControl.KC);
                    // Layer thicknesses are reset to a uniform split of the new KC before any
                    // other field is read.
                    gridControl.SetUniformDZC(gridControl.KC);
                    hydrodynamics.KSIG     = Parse.ParseInt(fields[1], hydrodynamics.KSIG);
                    hydrodynamics.ISETGVC  = Parse.ParseInt(fields[2], hydrodynamics.ISETGVC);
                    hydrodynamics.SELVREF  = Parse.ParseDblSafe(fields[3], hydrodynamics.SELVREF);
                    hydrodynamics.BELVREF  = Parse.ParseDblSafe(fields[4], hydrodynamics.BELVREF);
                    hydrodynamics.ISGVCCK  = Parse.ParseInt(fields[5], hydrodynamics.ISGVCCK);
                    // A KSIG outside 1..KC falls back to KC; for example, KC = 5 with KSIG = 0
                    // gives KSIG = 5.
                    if (hydrodynamics.KSIG < 1 || hydrodynamics.KSIG > gridControl.KC) { hydrodynamics.KSIG = gridControl.KC; }
                }
                catch
                {
                    nErrors++;
                    InputMaster.AddToErrorLog(cardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                nErrors++;
                InputMaster.AddToErrorLog(cardId, 1, 1, "efdc.inp");
            }

            if (nErrors == 0) { InputMaster.AddToCheckin(cardId); }
        }
        else
        {
            // Without a C9A data line, a KC of -2 becomes 2 layers, and KSIG is set equal to KC.
            if (gridControl.KC == -2) { gridControl.KC = 2; }
            hydrodynamics.KSIG = gridControl.KC;
        }

        if (gridControl.KC < 1)
        {
            LimitedLogger.Log("Bad # of Water Layers (KC)!");
            // An out-of-range KC cancels input through FuncCancel, but Read still runs to its end.
            InputMaster.FuncCancel = true;
        }
        else if (gridControl.KC > 400)
        {
            LimitedLogger.Log("Bad # of Water Layers (KC)!  EE can only handle KC<= 400.");
            InputMaster.FuncCancel = true;
        }

        // With two or more layers, implicit bottom resistance is turned off.
        if (gridControl.KC >= 2) { hydrodynamics.ControlData.BottomDrag.ImplicitResistance = 0; }
    }

    public override void Write(CardWriteContext ctx)
    {
        StreamWriter writer = ctx.Writer;
        Grid      grid   = ctx.Model.Grid;
        int          width  = 5;
        string       fmtInt = MasterWrite.FormatInt(width);
        string       fmtIdx = $"  {{0,{width}:D}}";
        // The first value fills the KC column and the second fills the KSIG column with KC, so
        // reading the card back gives KSIG = KC.
        writer.Write(fmtIdx, grid.KC);
        writer.Write(fmtInt, grid.KC);
        width = 8;
        fmtInt = MasterWrite.FormatInt(width);
        string fmtExp = MasterWrite.FormatExpG(width);
        // ISETGVC, SELVREF, BELVREF and ISGVCCK are always written as zero, whatever values Read
        // stored.
        writer.Write(fmtInt, 0);
        writer.Write(fmtExp, 0.0);
        writer.Write(fmtExp, 0.0);
        writer.Write(fmtInt, 0);
        writer.WriteLine();
    }
}
