/*
 * Reads and writes the single C46D data line of solar radiation, surface heat exchange, bed heat
 * and light extinction settings, and spreads its fields over the atmospheric, temperature and
 * sediment modules. Read picks the column layout from the text of the card's header line: whether
 * it names ISVHEAT, WQKEB or FSOLRADMIN decides which field index feeds which property. After the
 * fields are stored, ConvertHTBED2 turns the bed heat coefficient into m/s. Version and transport
 * checks then fill legacy defaults and flip the sign of TEMTHKO for older projects. Write emits
 * the ISVHEAT and FSOLRADMIN layout that GetHeader advertises, so a written file reads back
 * through the ISVHEAT branch.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Data.InputDataModels.Temperature;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary>
    /// Source file EFDC.for ... This subroutine, READINP_C46D, reads in the atmospheric and heat exchange
    /// parameters to compute atmospheric heat fluxes.
    /// <para>If ISHTA=3 reads units (IASWRAD); if ISHTA=5,6,7,8, or 9, the unshaded water surface evaporative heat exchange transfer
    /// coefficient (REVC); if ISHTA=2 reads the constant value for the convective heat transfer coefficient (RCHC) Wm^2/degC;
    /// observed solar solar short wave radiation attenuation coefficient (SWRATNF); solar shortwave radiation attenuation
    /// coefficient for slow attenuation (SWRATNS); fraction of the solar radiation flux attenuated fast in the active heat
    /// exchange model (FSWRATF); bottom heat exchange coefficient convective (HTBED1); bottom heat exchange coefficient
    /// transfer (HTBED2); light extinction coefficient due to suspended sediment (WQKETSS) as a units conversion for TSS to
    /// light extinction from TSS; fraction of solar radiation that is absorbed in the top water layer (FRSHOR); adjustment for the
    /// bed temperature, (BTMADJ); If IASWRAD > 1 -> reads three extinction values (fast, slow, % light absorbed fast)
    /// (used when IASWRAD = 2 or 3). For IASWRAD = 0 or 1 reads bed heat exchange values, sediment light extinction value, and
    /// adjustment to resurface.</para>
    /// </summary>
    public class CardC46D : EfdcCard
    {
        public override string CardId => "C46D";

        /// <summary>
        /// The header is emitted under the same condition that Write uses for the data line, so
        /// header and data appear or vanish together.
        /// </summary>
        public override bool ShouldWriteHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            return model.AtmModule.Enabled || model.JsonInputData.Constituents.Volatilization.TemperatureOption > 0;
        }

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C46D ATMOSPHERIC PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*  IASWRAD    = 0 - IGNORE SOLAR RADIATION");
            sw.WriteLine("*               1 - ABSORB 100 % SOLAR RADIATION IN TOP LAYER");
            sw.WriteLine("*               2 - USE FAST/ SLOW EXTINCTION COEFFICIENTS");
            sw.WriteLine("*               3 - Spatially & temporally varying extinction coefficients");
            sw.WriteLine("*  REVC       = 1000*EVAPORATIVE TRANSFER COEF, REVC<0 USE WIND SPD DEPD DRAG COEF");
            sw.WriteLine("*  RCHC       = 1000*CONVECTIVE HEAT TRANSFER COEF, RCHC<0 USE WIND SPD DEPD DRAG COEF");
            sw.WriteLine("*  ISVHEAT    = FLAG TO INDICATE USE OF SPATIALLY VARYING SURFACE HEAT EXCHANGE COEFFICIENTS REVC & RCHC");
            sw.WriteLine("*                 0 - USE CONSTANTS FROM REVC/RCHC, 1 - USE VARYING FROM SVHTFACT.INP");
            sw.WriteLine("*  SWRATNF    = FAST/BACKGROUND SOLAR SHORTWAVE RADIATION ATTENUATION COEFFICIENT, 1/M");
            sw.WriteLine("*  SWRATNS    = SLOW SOLAR SHORTWAVE RADIATION ATTENUATION COEFFICIENT, 1/M");
            sw.WriteLine("*  FSWRATF    = FRACTION OF SOLSR SW RADIATION ATTENUATED FAST,  0 < FSWRATF < 1, IASWRAD = 2");
            sw.WriteLine("*  TEMTHKO    = THICKNESS OF BED TEMPERATURE LAYER (METERS):");
            sw.WriteLine("                < 0 - SPATIALLY CONSTANT = ABS(TEMTHKO),");
            sw.WriteLine("                > 0 - SPATIALLY VARYING BED TEMPERATURE AND THICKNESS USING TEMB.INP");
            sw.WriteLine("*  TEMBO      = ABS(TEMBO) IS THE INITIAL BED TEMPERATURE.  MODIFIED IF TEMTHKO > 0. (DEG C)");
            sw.WriteLine("                 < 0 - TEMPORALLY CONSTANT BED TEMPERATURES,");
            sw.WriteLine("                 > 0 - ALLOW BED TEM TO CHANGE WITH TIME");
            sw.WriteLine("*  HTBED1     = CONVECTIVE HEAT COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER,  NO DIM");
            sw.WriteLine("*  HTBED2     = HEAT TRANSFER COEFFICIENT BETWEEN BED AND BOTTOM WATER LAYER,    (M/S)");
            sw.WriteLine("*  WQKETSS    = LIGHT EXTINCTION CONVERSION FACTOR FOR TSS,    1/M PER G/M^3");
            sw.WriteLine("*  FSOLRADMIN = MINIMUM FRACTION OF SOLAR RADIATION ABSORBED IN TOP LAYER (IASWRAD = 3)");
            sw.WriteLine("*");
            // This column-name line is what Read later finds at ctx.Lines[ctx.Index]. It names
            // ISVHEAT and FSOLRADMIN but not WQKEB, so a re-read takes the ISVHEAT branch with
            // WQKETSS at field 11 and FSOLRADMIN at field 12.
            sw.WriteLine("C46D IASWRAD   REVC    RCHC ISVHEAT SWRATNF SWRATNS FSWRATF  TEMTHKO  TEMBO  HTBED1    HTBED2 WQKETSS FSOLRADMIN");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var pstr = new string[0];
            string tstr = "";
            var j = 0;
            float t = 0.0F;

            // card is the header line, not the data line. Its column names are searched below to
            // choose field positions, while the data sits on the following line.
            string card = ctx.Lines[ctx.Index];

            var atmmModule = model.AtmModule;
            var bedData = model.TempModule.ControlData.BedHeat;

            try
            {
                // The pre-increment moves ctx.Index onto the data line and leaves it there for the
                // caller; n is the number of fields parsed into pstr.
                var n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pstr, out tstr);

                t = 0.0F; // for check if the value read in is the same (used to be for IASWRAD=0)

                // If the atmospheric module is off or the line has fewer than 10 fields, nothing
                // is stored and j is set to 1, so the card is neither checked in nor logged as an
                // error.
                if ((model.AtmModule.Enabled) && n >= 10)
                {
                    // The first three raw fields (IASWRAD, REVC, RCHC) are also kept in
                    // MiscData[0..2], with each slot's current value passed as the parse fallback.
                    for (var jw = 0; jw < 3; jw++) atmmModule.MiscData[jw] = Parse.ParseFltSafe(pstr[jw], atmmModule.MiscData[jw]);

                    // From project EE version 12.1, IASWRAD is taken as written. For older
                    // projects it is only read when TransportOption is 1, and there a 0 becomes
                    // option 2 (0 → 2, while 3 stays 3). Other older projects keep the existing
                    // option.
                    if (model.ProjEEVer >= 12.1)
                        model.TempModule.ControlData.SolarRadiation.Option = Parse.ParseInt(pstr[0], model.TempModule.ControlData.SolarRadiation.Option);
                    else if (model.TempModule.ControlData.TransportOption == 1)
                    {
                        var optValue = Parse.ParseInt(pstr[0], model.TempModule.ControlData.SolarRadiation.Option);
                        model.TempModule.ControlData.SolarRadiation.Option = optValue == 0 ? 2 : optValue;
                    }

                    model.TempModule.ControlData.SurfaceHeat.Evaporative.CoefficientCompat = pstr[1].ParseTo(0.0F);
                    model.TempModule.ControlData.SurfaceHeat.Convective.CoefficientCompat = pstr[2].ParseTo(0.0F);

                    // A header that names ISVHEAT means field 3 is the spatially varying heat
                    // flag, and every later field sits one position to the right of where the
                    // else-branch layout has it.
                    if (card.ToUpper().Contains("ISVHEAT"))
                    {
                        // Any ISVHEAT value above 0 enables the heat factors, and SpatiallyVary
                        // mirrors that as 1 or 0.
                        atmmModule.HeatFactors = Parse.ParseInt(pstr[3]) > 0;
                        model.TempModule.ControlData.SurfaceHeat.SpatiallyVary = atmmModule.HeatFactors ? 1 : 0;

                        model.TempModule.ControlData.SolarRadiation.ExtinctionFast = Parse.ParseFltSafe(pstr[4], model.TempModule.ControlData.SolarRadiation.ExtinctionFast);
                        model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = Parse.ParseFltSafe(pstr[5], model.TempModule.ControlData.SolarRadiation.ExtinctionSlow);
                        model.TempModule.ControlData.SolarRadiation.FractionFast = Parse.ParseFltSafe(pstr[6], model.TempModule.ControlData.SolarRadiation.FractionFast);
                        bedData.TEMTHKOCompat = Parse.ParseFltSafe(pstr[7], bedData.TEMTHKOCompat);
                        model.TempModule.ControlData.BedHeat.TEMBOCompat = Parse.ParseFltSafe(pstr[8], model.TempModule.ControlData.BedHeat.TEMBOCompat);
                        bedData.HeatExConvective = Parse.ParseFltSafe(pstr[9], bedData.HeatExConvective);
                        bedData.HeatEx = Parse.ParseFltSafe(pstr[10], bedData.HeatEx);

                        // Bed heat exchange counts as enabled only when HTBED1 + HTBED2 is
                        // positive, judged before ConvertHTBED2 rescales HTBED2; for example, 0
                        // and 0.3 enable it.
                        bedData.Enabled = (bedData.HeatExConvective + bedData.HeatEx) > 0;

                        // The conversion comes after the Enabled test and before everything that
                        // reads HeatEx later, including Write.
                        ConvertHTBED2(model);

                        // WQKEB in the header inserts an extra column at field 11, which pushes
                        // the sediment extinction to field 12 and FSOLRADMIN to field 13.
                        if (card.ToUpper().Contains("WQKEB"))
                        {
                            atmmModule.Keb = Parse.ParseFltSafe(pstr[11], atmmModule.Keb);
                            if (n > 12)
                                model.SedimentModule.ControlData.KeTss = Parse.ParseFltSafe(pstr[12], model.SedimentModule.ControlData.KeTss); // time invariant sediment light extinction
                        }
                        else if (n > 11)
                            model.SedimentModule.ControlData.KeTss = Parse.ParseFltSafe(pstr[11], model.SedimentModule.ControlData.KeTss); // time invariant sediment light extinction
                        // FSOLRADMIN follows the sediment extinction, so it is field 13 with WQKEB.
                        var iMinFrac = card.ToUpper().Contains("WQKEB") ? 13 : 12;
                        // FSOLRADMIN is read only when its column is named and the line has a
                        // field at that index; otherwise MinFractionTop keeps its value.
                        if (card.ToUpper().Contains("FSOLRADMIN"))
                            if (n > iMinFrac)
                                model.TempModule.ControlData.SolarRadiation.MinFractionTop = Parse.ParseFltSafe(pstr[iMinFrac], model.TempModule.ControlData.SolarRadiation.MinFractionTop);

                        t = bedData.TEMTHKOCompat;
                    }
                    else
                    {
                        // Without ISVHEAT, fields 3 to 9 are SWRATNF, SWRATNS, FSWRATF, TEMTHKO,
                        // TEMBO, HTBED1 and HTBED2.
                        model.TempModule.ControlData.SolarRadiation.ExtinctionFast = Parse.ParseFltSafe(pstr[3], model.TempModule.ControlData.SolarRadiation.ExtinctionFast);
                        model.TempModule.ControlData.SolarRadiation.ExtinctionSlow = Parse.ParseFltSafe(pstr[4], model.TempModule.ControlData.SolarRadiation.ExtinctionSlow);
                        model.TempModule.ControlData.SolarRadiation.FractionFast = Parse.ParseFltSafe(pstr[5], model.TempModule.ControlData.SolarRadiation.FractionFast);
                        bedData.TEMTHKOCompat = Parse.ParseFltSafe(pstr[6], bedData.TEMTHKOCompat);
                        model.TempModule.ControlData.BedHeat.TEMBOCompat = Parse.ParseFltSafe(pstr[7], model.TempModule.ControlData.BedHeat.TEMBOCompat);
                        bedData.HeatExConvective = Parse.ParseFltSafe(pstr[8], bedData.HeatExConvective);
                        bedData.HeatEx = Parse.ParseFltSafe(pstr[9], bedData.HeatEx);
                        bedData.Enabled = (bedData.HeatExConvective + bedData.HeatEx) > 0;

                        ConvertHTBED2(model);

                        // An eleventh field, when present, replaces the fast extinction just read
                        // from field 3.
                        if (n > 10)
                            model.TempModule.ControlData.SolarRadiation.ExtinctionFast = Parse.ParseFltSafe(pstr[10], model.TempModule.ControlData.SolarRadiation.ExtinctionFast);

                        if (n > 11)
                            model.SedimentModule.ControlData.KeTss = Parse.ParseFltSafe(pstr[11], model.SedimentModule.ControlData.KeTss); // time invariant sediment light extinction

                        // save other value to be sure the w.q. can be run in v13
                        for (var l = 3; l < n; l++)
                            atmmModule.MiscData[l + 1] = Parse.ParseFltSafe(pstr[l], atmmModule.MiscData[l + 1]);
                    }

                    // For TransportOption 4 and above without a WQKEB or ISVHEAT column, the sediment
                    // extinction is taken from the slow coefficient SWRATNS.
                    if (!card.ToUpper().Contains("WQKEB") && !card.ToUpper().Contains("ISVHEAT") && model.TempModule.ControlData.TransportOption >= 4)
                    // Water Quality version 1.0 or greater
                    {
                        // This block runs only for the layout with neither WQKEB nor ISVHEAT.
                        // There the copy loop above has put field l into MiscData[l + 1], so
                        // MiscData[4] and [5] hold SWRATNF and SWRATNS.
                        atmmModule.MiscData[11] = atmmModule.MiscData[4]; // saves m_km3sld
                        // The sediment extinction is taken from SWRATNS and then floored by
                        // defaults: a fast coefficient below 0.01 becomes 0.45, and a KeTss below
                        // 0.001 becomes 0.052 (SWRATNS 0 gives KeTss 0.052).
                        model.SedimentModule.ControlData.KeTss = model.TempModule.ControlData.SolarRadiation.ExtinctionSlow;

                        if (model.TempModule.ControlData.SolarRadiation.ExtinctionFast < 0.01) model.TempModule.ControlData.SolarRadiation.ExtinctionFast = 0.45F;

                        if (model.SedimentModule.ControlData.KeTss < 0.001) model.SedimentModule.ControlData.KeTss = 0.052F;

                        // save values to be compatible with old stuff
                        atmmModule.MiscData[12] = atmmModule.MiscData[5]; // saves m_km3slt, time varying slow light extinction for sediment 

                        // These lines overwrite the raw copies made just above with the same
                        // thresholds applied, so for example a MiscData[4] of 0.005 is stored in
                        // MiscData[11] as 0.45.
                        atmmModule.MiscData[11] = atmmModule.MiscData[4] < 0.01 ? 0.45F : atmmModule.MiscData[4];
                        atmmModule.MiscData[12] = atmmModule.MiscData[5] < 0.001 ? 0.052F : atmmModule.MiscData[5];
                    }

                    // For projects older than V20210601, TEMTHKO is negated after reading (0.5
                    // becomes -0.5); newer projects and Write keep the stored sign.
                    if (model.ProjVersion < Versions.V20210601)
                        bedData.TEMTHKOCompat = -bedData.TEMTHKOCompat;

                    // A bed temperature initial-condition flag of 1 sets ISBEDTEMI to 0 and clears
                    // MiscData[3]; any other flag sets ISBEDTEMI to 1.
                    if (bedData.InitialConditions.Icflag == 1)
                    {
                        model.LegacyData.ISBEDTEMI = 0;
                        atmmModule.MiscData[3] = 0;
                    }
                    else
                        model.LegacyData.ISBEDTEMI = 1;
                }
                else
                    j = 1;
            }
            catch (Exception e)
            {
                // Any exception while parsing, including indexing pstr beyond the fields actually
                // parsed, logs error code (1, 2) and blocks check-in.
                j = 1;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }

            if (j == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var model = ctx.Model;
            var write = ctx.Writer;

            // This is the same condition as ShouldWriteHeader; when it is false, nothing is
            // written, not even an empty line.
            if (model.AtmModule.Enabled || model.JsonInputData.Constituents.Volatilization.TemperatureOption > 0)
            {
                var atmmModule = model.AtmModule;
                var bedData = model.TempModule.ControlData.BedHeat;

                var wa = 7;
                var v1a = MasterWrite.FormatExpG(wa);

                // Fields go out in the ISVHEAT layout that the header names, with the ISVHEAT flag
                // written as 1 or 0 from HeatFactors.
                write.Write(MasterWrite.formatIndent);

                write.Write(v1a, model.TempModule.ControlData.SolarRadiation.Option);
                write.Write(v1a, model.TempModule.ControlData.SurfaceHeat.Evaporative.CoefficientCompat);
                write.Write(v1a, model.TempModule.ControlData.SurfaceHeat.Convective.CoefficientCompat);
                write.Write(v1a, atmmModule.HeatFactors ? 1 : 0);

                write.Write(v1a, model.TempModule.ControlData.SolarRadiation.ExtinctionFast);
                write.Write(v1a, model.TempModule.ControlData.SolarRadiation.ExtinctionSlow);
                write.Write(v1a, model.TempModule.ControlData.SolarRadiation.FractionFast);
                write.Write(v1a, bedData.TEMTHKOCompat);

                write.Write(v1a, model.TempModule.ControlData.BedHeat.TEMBOCompat);
                write.Write(v1a, bedData.HeatExConvective);
                // HTBED2 gets its own 9-wide G6 format. After ConvertHTBED2 it is in m/s, for
                // example 7.179E-08, which on re-read is not above 1.0E-05 and so is left alone
                // outside the TransportOption 4 older-version case.
                write.Write(" {0,9:G6}", bedData.HeatEx);

                // Only KeTss follows HTBED2; no WQKEB value is written, which matches the header
                // that lacks that column.
                write.Write(v1a, model.SedimentModule.ControlData.KeTss);

                write.Write(v1a, model.TempModule.ControlData.SolarRadiation.MinFractionTop);

                write.WriteLine();
            }
        }

        /// <summary>
        /// Rescales HTBED2 by 2.393E-07 to turn W/m²/degC into m/s (0.3 becomes about 7.179E-08)
        /// and posts a diagnostic each time it does so.
        /// </summary>
        private static void ConvertHTBED2(Model model)
        {
            var bedData = model.TempModule.ControlData.BedHeat;

            // TransportOption 4 projects older than V20211012 are converted whatever the size of
            // the stored value.
            if ((model.TempModule.ControlData.TransportOption == 4) & (model.ProjVersion < Versions.V20211012))
            {
                bedData.HeatEx = bedData.HeatEx * 2.393E-07F;
                Common.IODiagnostic.Instance.SetText("The Bottom Heat Exchange Coefficient (HTBED2) is converted from W/m²/degC to m/s.", true);

            }
            else if (bedData.HeatEx > 1.0E-05)
            {
                // Otherwise only a value above 1.0E-05 is taken as still being in W/m²/degC;
                // smaller values, such as one already converted, pass through unchanged.
                bedData.HeatEx = bedData.HeatEx * 2.393E-07F;
                Common.IODiagnostic.Instance.SetText("The Bottom Heat Exchange Coefficient (HTBED2) is converted from W/m²/degC to m/s.", true);
            }
        }
    }
}
