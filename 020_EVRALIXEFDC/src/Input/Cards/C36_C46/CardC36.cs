/*
 * Reads, writes and labels the C36 sediment-option line of efdc.inp. PreScan looks at the data
 * line early only to set the bed layer count KB. When NSXD is positive, Read parses the whole
 * line. It picks a field layout from the model's input format and from keywords in the header,
 * splits the ISEDINT code into per-class water and bed initial-condition flags, and normalizes
 * NSEDFLUME. It then resizes the sediment, bed and SEDZLJ arrays to the new KB, and the
 * chemical-fate arrays when that module is enabled. Write rebuilds ISEDINT from the first sediment
 * class's flags and emits the nine-field layout that GetHeader names.
 */
using System;
using System.IO;
using EVRALIX.Data;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC.Input.Cards.C36_C46;

public class CardC36 : EfdcCard
{
    public override string CardId => "C36";

    /// <summary>
    /// Builds the comment block placed above the data line. Its last line lists the nine column
    /// names in the order Write emits them. The model and format arguments are not used.
    /// </summary>
    public override string GetHeader(Model model, Enums.InputFormat fileFormat)
    {
        var sw = new StringWriter();
        sw.WriteLine(strSeparator);
        sw.WriteLine("C36 SEDIMENT INITIALIZATION AND WATER COLUMN/BED REPRESENTATION OPTIONS");
        sw.WriteLine("*   DATA REQUIRED IF ISTRAN(6) OR ISTRAN(7) <> 0");
        sw.WriteLine("*");
        sw.WriteLine("*   ISEDINT: 0 FOR CONSTANT INITIAL CONDITIONS");
        sw.WriteLine("*            1 FOR SPATIALLY VARIABLE WATER COLUMN INITIAL CONDITIONS");
        sw.WriteLine("*              FROM SEDW.INP AND SNDW.INP");
        sw.WriteLine("*            2 FOR SPATIALLY VARIABLE BED INITIAL CONDITIONS");
        sw.WriteLine("*              FROM SEDB.INP AND SNDB.INP");
        sw.WriteLine("*            3 FOR SPATIALLY VARIABLE WATER COL AND BED INITIAL CONDITIONS");
        sw.WriteLine("*  ISEDBINT: 0 FOR SPATIALLY VARYING BED INITIAL CONDITIONS IN MASS/AREA");
        sw.WriteLine("*            1 FOR SPATIALLY VARYING BED INITIAL CONDITIONS IN MASS FRACTION");
        sw.WriteLine("*              OF TOTAL SEDIMENT MASS (REQUIRES BED LAYER THICKNESS");
        sw.WriteLine("*              FILE BEDLAY.INP)");
        sw.WriteLine("* NSEDFLUME: 0 USE THE SEDIMENT TRANSPORT FUNCTIONS IN EFDC+ MAIN CODE");
        sw.WriteLine("*            1 USE SEDZLJ SUB-MODEL WITH EE8.X/SNL EROSION RATE LOOKUP TABLES   AND BED PROPERTIES BY COREID");
        sw.WriteLine("*            2 USE SEDZLJ SUB-MODEL WITH COMPUTED EROSION RATES  E = A*TAU**N   AND BED PROPERTIES BY COREID");
        sw.WriteLine("*            3 USE SEDZLJ SUB-MODEL WITH COMPUTED EROSION RATES  E = A*TAU**N   AND FULL BED PROPERTY");
        sw.WriteLine("*              SPECIFICATION USING SEDB, BEDLAY, BEDBDN AND BEDDDN");
        sw.WriteLine("*");
        sw.WriteLine("*     ISMUD: 1 INCLUDE COHESIVE FLUID MUD VISCOUS EFFECTS USING EFDC");
        sw.WriteLine("*              FUNCTION CSEDVIS(SEDT)");
        sw.WriteLine("*  ISBEDMAP: 0 DO NOT USE USE BEDMAP.INP, ALL CELLS COMPUTED");
        sw.WriteLine("*            1 USE BEDMAP.INP TO SPECIFIED HARD BOTTOM");
        sw.WriteLine("*");
        sw.WriteLine("*    ISEDVW: 0 FOR CONSTANT OR SIMPLE CONCENTRATION DEPENDENT");
        sw.WriteLine("*              COHESIVE SEDIMENT SETTLING VELOCITY");
        sw.WriteLine("*           >1 CONCENTRATION AND/OR SHEAR/TURBULENCE DEPENDENT COHESIVE");
        sw.WriteLine("*              SEDIMENT SETTLING VELOCITY. VALUE INDICATES OPTION TO BE USED");
        sw.WriteLine("*              IN EFDC+ FUNCTION CSEDSET(SED,SHEAR,ISEDVWC)");
        sw.WriteLine("*            1 HUANG AND MEHTA - LAKE OKEECHOBEE");
        sw.WriteLine("*            2 SHRESTHA AND ORLOB - FOR KRONES SAN FRANCISCO BAY DATA");
        sw.WriteLine("*            3 ZIEGLER AND NESBIT  - FRESH WATER");
        sw.WriteLine("*            4 SHEAR STRESS-BASED CALCULATION");
        sw.WriteLine("*            5 HOUSATONIC RIVER DATA");
        sw.WriteLine("*            6 SHEAR STRESS-BASED CALCULATION 2");
        sw.WriteLine("*            7 SHEAR STRESS-BASED CALCULATION 3");
        sw.WriteLine("*            8 MODIFIED SHRESTHA AND ORLOB");
        sw.WriteLine("*           98 LICK FLOCCULATION");
        sw.WriteLine("*           99 LICK FLOCCULATION WITH FLOC DIAMETER ADVECTION");
        sw.WriteLine("*    ISNDVW: 0 USE CONSTANT SPECIFIED NON-COHESIVE SED SETTLING VELOCITIES");
        sw.WriteLine("*              OR CALCULATE FOR CLASS DIAMETER IF SPECIFIED VALUE IS NEG");
        sw.WriteLine("*           >1 FOLLOW OPTION 0 PROCEDURE BUT APPLY HINDERED SETTLING");
        sw.WriteLine("*              CORRECTION. VALUE INDICATES OPTION TO BE USED WITH EFDC");
        sw.WriteLine("*              FUNCTION CSNDSET(SND,SDEN,ISNDVW) VALUE OF ISNDVW INDICATES");
        sw.WriteLine("*              EXPONENTIAL IN CORRECT (1-SDEN(NS)*SND(NS)**ISNDVW");
        sw.WriteLine("*        KB:   MAXIMUM NUMBER OF BED LAYERS (EXCLUDING ACTIVE LAYER)");
        sw.WriteLine("*  ISDTXBUG: 1 TO ACTIVATE SEDIMENT AND TOXICS DIAGNOSTICS");
        sw.WriteLine("*");
        sw.WriteLine("C36 ISEDINT ISEDBINT NSEDFLUME ISMUD ISBEDMAP ISEDVW ISNDVW      KB ISDTXBUG");
        return sw.ToString();
    }

    /// <summary>
    /// Runs before the full read so that KB is known early. Only a header containing KB somewhere
    /// after its first character causes the next line to be parsed.
    /// </summary>
    public override void PreScan(string headerLine, PreScanContext ctx)
    {
        // C36 also scans KB from the data line
        if (headerLine.IndexOf("KB") > 0)
        {
            var line = ctx.Lines[ctx.CurrentIndex + 1];
            var ndatatype = InputUtilities.ParseDataLine(line, out var data, out _);
            if (ndatatype >= 9)
            {
                // The eighth field becomes KB. int.TryParse leaves ikb at 0 for unparseable text,
                // so a bad field sets KB to 0 rather than keeping its old value.
                int.TryParse(data[7], out var ikb);
                ctx.Model.KB = ikb;
            }
        }
    }

    /// <summary>
    /// Reads the header line at ctx.Index, then advances ctx.Index to the data line in both the
    /// NSXD branches.
    /// </summary>
    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        string[] data;
        string comment = "";
        int ndatatype;
        int ierr = 0;
        // The header text, not the data, decides which layout the data line uses, through keyword
        // tests for ISNDAL and NSEDFLUME.
        string current = ctx.Lines[ctx.Index];

        int nsed = model.NSED;
        int nsnd = model.NSND;
        // Raw ISEDINT code. It stays 0 if the parse fails before the first field is assigned.
        int irea = 0;

        if (model.NSXD > 0)
        {
            var bd = model.SedimentBed;
            var sod = model.SedimentModule.SedOrg;
            var sed = model.SedimentModule.ControlData;
            var sediment = sed.SedOrg;
            // Defaults set before parsing. The nine-field layouts never assign these fields, so
            // with those layouts they keep these values unless another card sets them.
            sediment.IsBedStr = 0;
            sediment.IsBsDfuf = 0;
            sediment.CoefTsBl = 4.0;
            sediment.VisMudSt = 0.000001;
            sediment.Armoring.HBedAl = 0.001;
            model.SedimentBed.NSEDFLUME = 0;
            ndatatype = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out comment);

            // Nine fields is the minimum for every branch. The TT branch reads up to data[11] and
            // the final branch up to data[10], so a nine-field line in those branches throws, and
            // the catch logs it as a read error.
            if (ndatatype >= 9)
            {
                try
                {
                    // The nine-field layout applies to GVC, GenEVRALIX above 1, or any header
                    // without ISNDAL. The third field is NSEDFLUME if the header names it, and
                    // ISEDWC otherwise.
                    if (model.IsEFDC_GVC || model.GenEVRALIX > 1 || !current.Contains("ISNDAL"))
                    {
                        // When the header names NSEDFLUME, the third field goes straight into
                        // bd.NSEDFLUME.
                        if (current.Contains("NSEDFLUME"))
                        {
                            irea = Parse.ParseInt(data[0], 0);
                            sed.BedInputUnits = Parse.ParseInt(data[1], sed.BedInputUnits);
                            bd.NSEDFLUME = Parse.ParseInt(data[2], bd.NSEDFLUME);
                            sediment.Cohesives.FluidMud.Enabled = Parse.ParseInt(data[3], 0) == 1;
                            sed.HardBottomOption = Parse.ParseInt(data[4], sed.HardBottomOption);
                            sediment.Cohesives.SettlingOption = Parse.ParseInt(data[5], sediment.Cohesives.SettlingOption);
                            sediment.NonCohesives.SettlingOptions.HinderedSettling = Parse.ParseInt(data[6], sediment.NonCohesives.SettlingOptions.HinderedSettling);
                            model.KB = Parse.ParseInt(data[7], model.KB);
                            sod.ISDTXBUG = Parse.ParseInt(data[8], sod.ISDTXBUG);
                        }
                        else
                        {
                            irea = Parse.ParseInt(data[0], 0);
                            sed.BedInputUnits = Parse.ParseInt(data[1], sed.BedInputUnits);
                            // Headers without NSEDFLUME carry ISEDWC in the third position. It is
                            // copied into NSEDFLUME as well, and bSEDFLUME is cleared.
                            sod.ISEDWC = Parse.ParseInt(data[2], sod.ISEDWC);
                            bd.NSEDFLUME = sod.ISEDWC;
                            sediment.Cohesives.FluidMud.Enabled = Parse.ParseInt(data[3], 0) == 1;
                            sed.HardBottomOption = Parse.ParseInt(data[4], sed.HardBottomOption);
                            sediment.Cohesives.SettlingOption = Parse.ParseInt(data[5], sediment.Cohesives.SettlingOption);
                            sediment.NonCohesives.SettlingOptions.HinderedSettling = Parse.ParseInt(data[6], sediment.NonCohesives.SettlingOptions.HinderedSettling);
                            model.KB = Parse.ParseInt(data[7], model.KB);
                            sod.ISDTXBUG = Parse.ParseInt(data[8], sod.ISDTXBUG);
                            bd.bSEDFLUME = false;
                        }
                    }
                    else if (model.IsEFDC_TT)
                    {
                        // Twelve-field TT layout: after KB come IsBedStr, ISEDAL, IsNdAl and
                        // finally ISDTXBUG.
                        irea = Parse.ParseInt(data[0], 0);
                        sed.BedInputUnits = Parse.ParseInt(data[1], sed.BedInputUnits, "");
                        bd.NSEDFLUME = Parse.ParseInt(data[2], bd.NSEDFLUME);
                        sediment.Cohesives.FluidMud.Enabled = Parse.ParseInt(data[3], 0) == 1;
                        sed.HardBottomOption = Parse.ParseInt(data[4], sed.HardBottomOption);
                        sediment.Cohesives.SettlingOption = Parse.ParseInt(data[5], sediment.Cohesives.SettlingOption);
                        sediment.NonCohesives.SettlingOptions.HinderedSettling = Parse.ParseInt(data[6], sediment.NonCohesives.SettlingOptions.HinderedSettling);
                        model.KB = Parse.ParseInt(data[7], model.KB);
                        sediment.IsBedStr = Parse.ParseInt(data[8], sediment.IsBedStr);
                        sod.ISEDAL = Parse.ParseInt(data[9], sod.ISEDAL);
                        sediment.Armoring.IsNdAl = Parse.ParseInt(data[10], sediment.Armoring.IsNdAl);
                        sod.ISDTXBUG = Parse.ParseInt(data[11], sod.ISDTXBUG);
                    }
                    else
                    {
                        // EFDC, EFDC_EVRALIX, and any other format
                        irea = Parse.ParseInt(data[0], 0);
                        sed.BedInputUnits = Parse.ParseInt(data[1], sed.BedInputUnits);
                        bd.NSEDFLUME = Parse.ParseInt(data[2], bd.NSEDFLUME);
                        sediment.Cohesives.FluidMud.Enabled = Parse.ParseInt(data[3], 0) == 1;
                        sed.HardBottomOption = Parse.ParseInt(data[4], sed.HardBottomOption);
                        sediment.Cohesives.SettlingOption = Parse.ParseInt(data[5], sediment.Cohesives.SettlingOption);
                        sediment.NonCohesives.SettlingOptions.HinderedSettling = Parse.ParseInt(data[6], sediment.NonCohesives.SettlingOptions.HinderedSettling);
                        model.KB = Parse.ParseInt(data[7], model.KB);
                        sediment.IsBedStr = Parse.ParseInt(data[8], sediment.IsBedStr);
                        sod.ISEDAL = Parse.ParseInt(data[9], sod.ISEDAL);
                        sediment.Armoring.IsNdAl = Parse.ParseInt(data[10], sediment.Armoring.IsNdAl);
                        // This eleven-field layout has no ISDTXBUG column, so the diagnostics flag
                        // is set to 0.
                        sod.ISDTXBUG = 0;
                    }

                    // The raw code is kept as given, before it is split into flags.
                    model.SedimentModule.ControlData.LegacyIsedint = irea;

                    // ISEDINT splits into two flags: 1 or 3 marks a spatially variable water
                    // column, and 2 or 3 marks a spatially variable bed. For example, irea = 3
                    // gives 1 and 1, and irea = 2 gives 0 and 1. Any value other than 0, 1 or 2
                    // gives 1 for both.
                    int ihydroconctype = irea == 0 || irea == 2 ? 0 : 1;
                    int isedbedtype = irea == 0 || irea == 1 ? 0 : 1;

                    var Cs = model.SedimentModule.ControlData.SedOrg.Cohesives.Classes;
                    var NCs = model.SedimentModule.ControlData.SedOrg.NonCohesives.Classes;

                    // Every cohesive and non-cohesive class gets the same pair of flags. Write
                    // later reads them back from the first class only.
                    foreach (var c in Cs)
                        c.InitialConditionsWater.Icflag = ihydroconctype;
                    foreach (var n in NCs)
                        n.InitialConditionsWater.Icflag = ihydroconctype;
                    foreach (var c in Cs)
                        c.InitialConditionsBed.Icflag = isedbedtype;
                    foreach (var n in NCs)
                        n.InitialConditionsBed.Icflag = isedbedtype;

                    // NSEDFLUME is normalized after parsing. GVC and TT formats force 0, and so
                    // does a model with sediment off. Otherwise 98 or 99 become 1 and any other
                    // value above 3 becomes 2. For example 5 becomes 2, while 3 stays 3.
                    if (model.IsEFDC_GVC || model.IsEFDC_TT)
                    {
                        bd.NSEDFLUME = 0;
                    }
                    else if (model.IsSedimentOn)
                    {
                        if (bd.NSEDFLUME == 98 || bd.NSEDFLUME == 99)
                            bd.NSEDFLUME = 1;
                        else if (bd.NSEDFLUME > 3)
                            bd.NSEDFLUME = 2;
                    }
                    else
                    {
                        bd.NSEDFLUME = 0;
                    }

                    // Resizing follows the KB parse so that layer-dimensioned arrays match the new
                    // KB. The SEDZLJ call also passes the bedload size cutoff, and the other call
                    // passes 0.
                    if (model.SedimentModule.IsSedZLJ)
                        model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, nsed, nsnd, 
                            model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff);
                    else
                        model.SedimentModule.ResizeArrays(model.Grid.LC, model.KB, nsed, nsnd, 0f);

                    // The bed arrays are sized with NSXD as well as the cell count and KB.
                    model.SedimentBed?.ResizeArrays(model.Grid.LC, model.KB, model.NSXD);

                    model.SedimentModule.SedZLJ?.ResizeArray();

                    // Chemical-fate arrays are resized only when that module is enabled.
                    if (model.ChemFate.Enabled)
                        model.ChemFate?.ResizeArrays();
                }
                catch
                {
                    // Any exception in the block above counts as one error and is logged as a read
                    // failure. Values assigned before the exception stay in the model.
                    ierr++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, (int)Enums.MsgType.Read, "efdc.inp");
                }
            }
            else
            {
                // A line with fewer than nine fields is logged as a scan error, and only the
                // defaults set above apply.
                ierr++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, (int)Enums.MsgType.ScanData, "efdc.inp");
            }
        }
        else
        {
            // Without sediment classes, only the bed input units and KB are taken from the data
            // line.
            ndatatype = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out comment);
            // A line with fewer than eight fields is neither read nor logged here, so the card
            // still checks in.
            if (ndatatype >= 8)
            {
                try
                {
                    // NSXD = 0, just read bedunit read and kb from efdc data line, cascase
                    var sedcntr = model.SedimentModule.ControlData;
                    sedcntr.BedInputUnits = Parse.ParseInt(data[1], sedcntr.BedInputUnits);
                    model.KB = Parse.ParseInt(data[7], model.KB);
                }
                catch
                {
                    ierr++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, (int)Enums.MsgType.Read, "efdc.inp");
                }
            }
        }

        // The check-in is recorded only when no error was counted in either branch.
        if (ierr == 0)
            InputMaster.AddToCheckin(ctx.CardId);
    }

    /// <summary>
    /// Writes only the data line; GetHeader supplies the labels. All nine fields are integers seven
    /// characters wide, in the NSEDFLUME order, whatever layout the file was read with, so TT-only
    /// fields such as ISEDAL are not written.
    /// </summary>
    public override void Write(CardWriteContext ctx)
    {
        var sw = ctx.Writer;
        var bd = ctx.Model.SedimentBed;
        var sod = ctx.Model.SedimentModule.SedOrg;
        var sednnn = ctx.Model.SedimentModule.ControlData.SedOrg;
        var model = ctx.Model;

        // A positive NSEDFLUME is mirrored into ISEDWC, matching the copy Read makes for headers
        // without NSEDFLUME.
        if (bd.NSEDFLUME > 0)
            sod.ISEDWC = bd.NSEDFLUME;

        int fw = 7;
        string fi = MasterWrite.FormatInt(fw);

        var Cs = sednnn.Cohesives.Classes;
        var NCs = sednnn.NonCohesives.Classes;
        int ihydroconctype = 0, isedbedtype = 0;
        // Flags come from the first cohesive class, or else from the first non-cohesive class.
        // With no classes, both stay 0 and ISEDINT is written as 0.
        if (Cs.Count > 0)
        {
            ihydroconctype = Cs[0].InitialConditionsWater.Icflag;
            isedbedtype = Cs[0].InitialConditionsBed.Icflag;
        }
        else if (NCs.Count > 0)
        {
            ihydroconctype = NCs[0].InitialConditionsWater.Icflag;
            isedbedtype = NCs[0].InitialConditionsBed.Icflag;
        }

        // Inverse of Read's split: the water flag plus twice the bed flag. Water 1 and bed 1 give
        // 3, bed only gives 2, and water only gives 1.
        int nUsr = ihydroconctype + isedbedtype * 2;
        // The first field carries the line indent before its formatted value.
        sw.Write(MasterWrite.formatIndent + fi, nUsr);
        sw.Write(fi, model.SedimentModule.ControlData.BedInputUnits);
        sw.Write(fi, bd.NSEDFLUME);
        sw.Write(fi, sednnn.Cohesives.FluidMud.Enabled ? 1 : 0);
        sw.Write(fi, model.SedimentModule.ControlData.HardBottomOption);
        sw.Write(fi, sednnn.Cohesives.SettlingOption);
        sw.Write(fi, sednnn.NonCohesives.SettlingOptions.HinderedSettling);
        sw.Write(fi, model.KB);
        sw.WriteLine(fi, sod.ISDTXBUG);
    }
}
