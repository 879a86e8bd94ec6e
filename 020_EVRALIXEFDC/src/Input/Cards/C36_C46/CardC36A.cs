/*
 * Reads and writes the C36A line of sediment bed-stress options in efdc.inp. PreScan only records,
 * in ctx.IsNewEFDC_TT, that a header naming ISBEDSTR was seen. Read acts only when NSXD is
 * positive and picks the field layout from the input format and from keywords in the header line.
 * Each field is assigned only if the line is long enough, so a short line leaves the existing
 * values, such as the defaults CardC36.Read sets. Write emits the six-field layout listed on
 * GetHeader's last line.
 */
using System.IO;
using EVRALIX.Data;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

public class CardC36A : EfdcCard
{
    public override string CardId => "C36A";

    /// <summary>
    /// The header text does not depend on the model or the format, and its last line names the six
    /// fields in Write's order.
    /// </summary>
    public override string GetHeader(Model model, Enums.InputFormat fileFormat)
    {
        var sw = new StringWriter();
        sw.WriteLine(strSeparator);
        sw.WriteLine("C36A SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
        sw.WriteLine("*    DATA REQUIRED EVEN IF ISTRAN(6) AND ISTRAN(7) ARE 0");
        sw.WriteLine("*");
        sw.WriteLine("* ISBEDSTR:  0 USE HYDRODYNAMIC MODEL STRESS FOR SEDIMENT TRANSPORT");
        sw.WriteLine("*            1 SEPARATE GRAIN STRESS FROM TOTAL IN COHESIVE AND NON-COHESIVE COMPONENTS");
        sw.WriteLine("*            2 SEPARATE GRAIN STRESS FROM TOTAL APPLY TO COHESIVE AND NON-COHESIVE SEDS");
        sw.WriteLine("*            3 USE INDEPENDENT LOG LAW ROUGHNESS HEIGHT FOR SEDIMENT TRANSPORT");
        sw.WriteLine("*              READ FROM FILE SEDROUGH.INP");
        sw.WriteLine("*            4 SEPARATE GRAIN STRESS FROM TOTAL USING COHESIVE/NON-COHESIVE WEIGHTED");
        sw.WriteLine("*              ROUGHNESS AND LOG LAW RESISTANCE (IMPLEMENTED 5/31/05)");
        sw.WriteLine("*            5 SEPARATE GRAIN STRESS FROM TOTAL USING COHESIVE/NON-COHESIVE WEIGHTED");
        sw.WriteLine("*              ROUGHNESS AND POWER LAW RESISTANCE (IMPLEMENTED 5/31/05)");
        sw.WriteLine("* ISBSDIAM:  0 USE D50 DIAMETER FOR NON-COHESIVE ROUGHNESS");
        sw.WriteLine("*            1 USE 2*D50 FOR NON-COHESIVE ROUGHNESS");
        sw.WriteLine("*            2 USE D90 FOR NON-COHESIVE ROUGHNESS");
        sw.WriteLine("*            3 USE 2*D90 FOR NON-COHESIVE ROUGHNESS");
        sw.WriteLine("* ISBSDFUF:  1 CORRECT GRAIN STRESS PARTITIONING FOR NON-UNIFORM FLOW EFFECTS");
        sw.WriteLine("*              DO NOT USE FOR ISBEDSTR = 4 AND 5");
        sw.WriteLine("* COEFTSBL:    COEFFICIENT SPECIFYING THE HYDRODYNAMIC SMOOTHNESS OF");
        sw.WriteLine("*              TURBULENT BOUNDARY LAYER OVER COHESIVE BED IN TERMS OF");
        sw.WriteLine("*              EQUIVALENT GRAIN SIZE FOR COHESIVE GRAIN STRESS");
        sw.WriteLine("*              CALCULATION, FULLY SMOOTH = 4, FULLY ROUGH = 100.");
        sw.WriteLine("*              NOT USED FOR ISBEDSTR = 4 AND 5");
        sw.WriteLine("* VISMUDST:    KINEMATIC VISCOSITY TO USE IN DETERMINING COHESIVE GRAIN STRESS");
        sw.WriteLine("* ISBKERO:   1 FOR BANK EROSION SPECIFIED BY EXTERNAL TIME SERIES");
        sw.WriteLine("*            2 FOR BANK EROSION INTERNALLY CALCULATED BY STABILITY ANALYSIS (Not Active)");
        sw.WriteLine("*");
        sw.WriteLine("C36A ISBEDSTR ISBSDIAM ISBSDFUF COEFTSBL VISMUDST ISBKERO");
        return sw.ToString();
    }

    /// <summary>
    /// The flag is only ever set here, never cleared. A header where ISBEDSTR starts at the first
    /// character is not counted.
    /// </summary>
    public override void PreScan(string headerLine, PreScanContext ctx)
    {
        if (!ctx.IsNewEFDC_TT && headerLine.IndexOf("ISBEDSTR") > 0)   // this is a new EFDCTT bedmod
        {
            ctx.IsNewEFDC_TT = true;
        }
    }

    /// <summary>
    /// When NSXD is zero, the data line is not consumed and no check-in is recorded.
    /// </summary>
    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        string[] data;
        string comment = "";
        int ierr = 0;
        string current = ctx.Lines[ctx.Index];

        if (model.NSXD > 0)
        {
            // ndatatype is not checked. Each field's presence is tested through data.Length
            // instead.
            var ndatatype = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out comment);
            try
            {
                var sod = model.SedimentModule.SedOrg;
                var sednnn = model.SedimentModule.ControlData.SedOrg;
                // GVC and GenEVRALIX 3 use the six positional fields that GetHeader documents.
                // Formats matching neither branch consume the data line, assign nothing, and still
                // check in.
                if (model.IsEFDC_GVC || model.GenEVRALIX == 3)
                {
                    // EFDC_GVC or general EVRALIX-model
                    if (data.Length != 0) sednnn.IsBedStr = Parse.ParseInt(data[0], sednnn.IsBedStr);
                    if (data.Length > 1) sednnn.IsBsDiam = Parse.ParseInt(data[1], sednnn.IsBsDiam);
                    if (data.Length > 2) sednnn.IsBsDfuf = Parse.ParseInt(data[2], sednnn.IsBsDfuf);
                    if (data.Length > 3) sednnn.CoefTsBl = Parse.ParseDblSafe(data[3], sednnn.CoefTsBl);
                    if (data.Length > 4) sednnn.VisMudSt = Parse.ParseDblSafe(data[4], sednnn.VisMudSt);
                    if (data.Length > 5) sednnn.IsBkEro = Parse.ParseInt(data[5], sednnn.IsBkEro);
                }
                else if (model.IsEFDC_EVRALIX || (model.IsEFDC_TT && CardHelpers.isNew))
                {
                    // EFDC_EVRALIX or EFDC+ (CardHelpers.isNew), optional lines added for alluvial and non-uniform flow
                    if (current.Contains("RSKSDD50"))
                    {
                        // Header with RSKSDD50: this layout has no ISBSDIAM column, so the stress
                        // options move one place left and the fifth and sixth fields set RSKSDD50
                        // and IGRAINSND.
                        if (data.Length != 0) sednnn.IsBedStr = Parse.ParseInt(data[0], sednnn.IsBedStr);
                        if (data.Length > 1) sednnn.IsBsDfuf = Parse.ParseInt(data[1], sednnn.IsBsDfuf);
                        if (data.Length > 2) sednnn.CoefTsBl = Parse.ParseDblSafe(data[2], sednnn.CoefTsBl);
                        if (data.Length > 3) sednnn.VisMudSt = Parse.ParseDblSafe(data[3], sednnn.VisMudSt);
                        if (data.Length > 4) sod.RSKSDD50 = Parse.ParseDblSafe(data[4], sod.RSKSDD50);
                        if (data.Length > 5) sod.IGRAINSND = Parse.ParseInt(data[5], sod.IGRAINSND);
                    }
                    else if (current.Contains("HBEDAL"))
                    {
                        // Header with HBEDAL: ISEDAL follows IsBedStr, then come the armoring
                        // fields IsNdAl, IAlTyp, IAlStup, ISedEff, HBedAl, CoehEff and CoehEff2.
                        if (data.Length != 0) sednnn.IsBedStr = Parse.ParseInt(data[0], sednnn.IsBedStr);
                        if (data.Length > 1) sod.ISEDAL = Parse.ParseInt(data[1], sod.ISEDAL);
                        if (data.Length > 2) sednnn.Armoring.IsNdAl = Parse.ParseInt(data[2], sednnn.Armoring.IsNdAl);
                        if (data.Length > 3) sednnn.Armoring.IAlTyp = Parse.ParseInt(data[3], sednnn.Armoring.IAlTyp);
                        if (data.Length > 4) sednnn.Armoring.IAlStup = Parse.ParseInt(data[4], sednnn.Armoring.IAlStup);
                        if (data.Length > 5) sednnn.Armoring.ISedEff = Parse.ParseInt(data[5], sednnn.Armoring.ISedEff);
                        if (data.Length > 6) sednnn.Armoring.HBedAl = Parse.ParseDblSafe(data[6], sednnn.Armoring.HBedAl);
                        if (data.Length > 7) sednnn.Armoring.CoehEff = Parse.ParseDblSafe(data[7], sednnn.Armoring.CoehEff);
                        if (data.Length > 8) sednnn.Armoring.CoehEff2 = Parse.ParseDblSafe(data[8], sednnn.Armoring.CoehEff2);
                    }
                    else
                    {
                        // Any other header: the first four fields of the RSKSDD50 order.
                        if (data.Length != 0) sednnn.IsBedStr = Parse.ParseInt(data[0], sednnn.IsBedStr);
                        if (data.Length > 1) sednnn.IsBsDfuf = Parse.ParseInt(data[1], sednnn.IsBsDfuf);
                        if (data.Length > 2) sednnn.CoefTsBl = Parse.ParseDblSafe(data[2], sednnn.CoefTsBl);
                        if (data.Length > 3) sednnn.VisMudSt = Parse.ParseDblSafe(data[3], sednnn.VisMudSt);
                    }
                }
            }
            catch
            {
                // An exception while parsing is counted once and logged as a read failure. Fields
                // assigned before it keep their new values.
                ierr++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, (int)Enums.MsgType.Read, "efdc.inp");
            }

            if (ierr == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
    }

    /// <summary>
    /// Writes only when NSXD is positive, matching Read.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        var model = ctx.Model;
        var sednnn = model.SedimentModule.ControlData.SedOrg;

        if (model.NSXD > 0)
        {
            var sw = ctx.Writer;
            int fw = 8;
            string fi = MasterWrite.FormatInt(fw);
            // Integers and the two real coefficients share a width of 8; the reals go through
            // FormatExpG.
            string fe = MasterWrite.FormatExpG(fw);

            // The order is always the six-field GVC layout, even for a model read with another
            // layout, so RSKSDD50, IGRAINSND and the armoring fields are not written.
            sw.Write(MasterWrite.formatIndent + fi, sednnn.IsBedStr);
            sw.Write(fi, sednnn.IsBsDiam);
            sw.Write(fi, sednnn.IsBsDfuf);
            sw.Write(fe, sednnn.CoefTsBl);
            sw.Write(fe, sednnn.VisMudSt);
            sw.Write(fi, sednnn.IsBkEro);
            sw.WriteLine();
        }
    }
}
