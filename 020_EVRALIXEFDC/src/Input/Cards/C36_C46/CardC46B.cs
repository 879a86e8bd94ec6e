/*
 * Reads, writes and labels the C46B ice-parameter card, which is active only when the ice option
 * is 3 or higher. Read looks at the column-label line at ctx.Index to tell which of five layouts
 * the next data line uses. It fills TempModule.ControlData.Ice and IceModule.BETAI from that line,
 * then applies defaults and range fixes. Write always emits the newest 13-column layout in the
 * order of the GetHeader label line, so a file read in an older layout is upgraded when saved.
 * ShouldWriteHeader and Write also require model.IsIceOn, while GetHeader and Read check IceModule
 * instead.
 */
using System;
using System.IO;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    public class CardC46B : EfdcCard
    {
        public override string CardId => "C46B";

        /// <summary>
        /// The header is wanted only when ice is on and IceOption is not below 3, mirroring the
        /// condition Write uses before emitting a data line.
        /// </summary>
        public override bool ShouldWriteHeader(Model model, Enums.InputFormat fileFormat)
        {
            return model.IsIceOn && !(model.TempModule.ControlData.Ice.IceOption < 3);
        }
        /// <summary>
        /// Returns the comment block and column-label line, or an empty string when there is no
        /// IceModule or IceOption is below 3. Read searches the line before the data for the names
        /// ICEK, MELTFACTOR, AFW and RISEVEL, so renaming them here changes how a saved file is
        /// read back.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter swMain = new StringWriter();

            if ((model.IceModule != null) && (model.TempModule.ControlData.Ice.IceOption >= 3))
            {
                swMain.WriteLine(strSeparator);
                swMain.WriteLine("C46B ICE CALCULATION MODULE");
                swMain.WriteLine("*");
                swMain.WriteLine("*  HWI         = COEFFICIENT OF WATER-TO-ICE HEAT EXCHANGE THROUGH THE MELT LAYER (W/M2/degC)");
                swMain.WriteLine("*  ICEK        = ICE THERMAL CONDUCTIVITY, (W/M/DEGC)");
                swMain.WriteLine("*  ALBEDO      = REFLECTION COEFFICIENT OF SUNLIGHT [0.0 - 1.0]");
                swMain.WriteLine("*  UNUSED      = NOT USED");
                swMain.WriteLine("*  GAMMAI      = LIGHT EXTINCTION FOR ICE COVER (1/M)");
                swMain.WriteLine("*  ICETHMN     = MINIMUM ICE THICKNESS (M)");
                swMain.WriteLine("*  RHOI        = ICE DENSITY (KG/M^3)");
                swMain.WriteLine("*  ISRHEVAP    = WIND FUNCTION OVER ICE:");
                swMain.WriteLine("*                0 EDINGER et.al. 1974");
                swMain.WriteLine("*                1 RYAN HARLEMAN WIND FUNCTION");
                swMain.WriteLine("*  RISEVEL     = FRAZIL ICE RISE VELOCITY (M/S)");
                swMain.WriteLine("*  MELTFACTOR  = ICE MELT FACTOR.  < 1.0 SLOWS ICE MELT");
                swMain.WriteLine("   AFWI        = USER DEFINED WIND FUNCTION FOR ICE TEMPERATURE SURFACE HEAT EXCHANGE");
                swMain.WriteLine("   BFWI        =   FW = AFWI + BFWI * WIND2M ** CFWI");
                swMain.WriteLine("   CFWI        =   FW  UNITS W/M2/mb.   (1 mmhg = 1.33322 millibars)");
                swMain.WriteLine("C");
                // Column order here matches both the order Write emits values and the args indexes
                // in Read's ICEK branch; the UNUSED column carries IceModule.BETAI.
                swMain.WriteLine("C46B    HWI    ICEK  ALBEDO  UNUSED  GAMMAI ICETHMN    RHOI ISRHEVAP RISEVEL MELTFACTOR    AFWI    BFWI    CFWI");
            }

            return swMain.ToString();
        }
        /// <summary>
        /// Consumes the data line after ctx.Index only when an IceModule exists and IceOption is 3
        /// or more; otherwise ctx.Index is left unchanged. With ice off the line is still consumed,
        /// but every branch counts it as an error, so no check-in is recorded and nothing is
        /// logged.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;

            string[] args;
            string strComment = "";
            int lineErrors = 0;

            if (model.IceModule == null) return;

            // Label line above the data; its column names decide which layout branch below parses
            // the values.
            string strLine = ctx.Lines[ctx.Index]; // The current line.

            if (model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                try
                {
                    // The pre-increment moves ctx.Index onto the data line before it is parsed.
                    // iValues is then compared against each layout's minimum field count.
                    int iValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out args, out strComment, true);

                    // These defaults are set before parsing, so layouts lacking those columns get
                    // IceK 2.12, MeltFactor 1.0 and RiseVel 0.01. They are also the fallback
                    // passed to ParseDblSafe when those fields are read.
                    model.TempModule.ControlData.Ice.IceK = 2.12;
                    model.TempModule.ControlData.Ice.MeltFactor = 1.0;
                    model.TempModule.ControlData.Ice.RiseVel = 0.01;

                    // HWI is the first column in every layout, so it is read once here before the
                    // layout is known.
                    model.TempModule.ControlData.Ice.Hwi = EVRALIX.Common.Parse.ParseDblSafe(args[0], model.TempModule.ControlData.Ice.Hwi);

                    // Branches are tested from newest layout to oldest, and the order matters
                    // because a full header also contains MELTFACTOR, AFWI and RISEVEL. IndexOf >
                    // 0 ignores a match at position 0 of the line. Each branch needs a minimum
                    // field count and ice on; extra fields are ignored, and a shortfall only adds
                    // a line error.
                    if (strLine.IndexOf("ICEK") > 0)// Full, new C46B card
                    {
                        if (iValues >= 13 && model.IsIceOn)
                        {
                            model.TempModule.ControlData.Ice.IceK = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.TempModule.ControlData.Ice.IceK);
                            model.TempModule.ControlData.Ice.Albedo = EVRALIX.Common.Parse.ParseDblSafe(args[2], model.TempModule.ControlData.Ice.Albedo);
                            model.IceModule.BETAI = EVRALIX.Common.Parse.ParseDblSafe(args[3], model.IceModule.BETAI);
                            model.TempModule.ControlData.Ice.GammaI = EVRALIX.Common.Parse.ParseDblSafe(args[4], model.TempModule.ControlData.Ice.GammaI);
                            model.TempModule.ControlData.Ice.IceThmn = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.Ice.IceThmn);
                            model.TempModule.ControlData.Ice.Rhoi = EVRALIX.Common.Parse.ParseDblSafe(args[6], model.TempModule.ControlData.Ice.Rhoi);
                            model.TempModule.ControlData.Ice.IsrHevap = EVRALIX.Common.Parse.ParseInt(args[7], model.TempModule.ControlData.Ice.IsrHevap);
                            model.TempModule.ControlData.Ice.RiseVel = EVRALIX.Common.Parse.ParseDblSafe(args[8], model.TempModule.ControlData.Ice.RiseVel);
                            model.TempModule.ControlData.Ice.MeltFactor = EVRALIX.Common.Parse.ParseDblSafe(args[9], model.TempModule.ControlData.Ice.MeltFactor);
                            model.TempModule.ControlData.Ice.Afwi = EVRALIX.Common.Parse.ParseDblSafe(args[10], model.TempModule.ControlData.Ice.Afwi);
                            model.TempModule.ControlData.Ice.Bfwi = EVRALIX.Common.Parse.ParseDblSafe(args[11], model.TempModule.ControlData.Ice.Bfwi);
                            model.TempModule.ControlData.Ice.Cfwi = EVRALIX.Common.Parse.ParseDblSafe(args[12], model.TempModule.ControlData.Ice.Cfwi);
                        }
                        else
                        {
                            lineErrors++;
                        }
                    }
                    else if (strLine.IndexOf("MELTFACTOR") > 0)
                    {
                        // Twelve-column layout with MELTFACTOR but no ICEK: every later column
                        // shifts left by one, and IceK keeps the 2.12 set above.
                        if (iValues >= 12 && model.IsIceOn)
                        {
                            model.TempModule.ControlData.Ice.Albedo = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.TempModule.ControlData.Ice.Albedo);
                            model.IceModule.BETAI = EVRALIX.Common.Parse.ParseDblSafe(args[2], model.IceModule.BETAI);
                            model.TempModule.ControlData.Ice.GammaI = EVRALIX.Common.Parse.ParseDblSafe(args[3], model.TempModule.ControlData.Ice.GammaI);
                            model.TempModule.ControlData.Ice.IceThmn = EVRALIX.Common.Parse.ParseDblSafe(args[4], model.TempModule.ControlData.Ice.IceThmn);
                            model.TempModule.ControlData.Ice.Rhoi = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.Ice.Rhoi);
                            model.TempModule.ControlData.Ice.IsrHevap = EVRALIX.Common.Parse.ParseInt(args[6], model.TempModule.ControlData.Ice.IsrHevap);
                            model.TempModule.ControlData.Ice.RiseVel = EVRALIX.Common.Parse.ParseDblSafe(args[7], model.TempModule.ControlData.Ice.RiseVel);
                            model.TempModule.ControlData.Ice.MeltFactor = EVRALIX.Common.Parse.ParseDblSafe(args[8], model.TempModule.ControlData.Ice.MeltFactor);
                            model.TempModule.ControlData.Ice.Afwi = EVRALIX.Common.Parse.ParseDblSafe(args[9], model.TempModule.ControlData.Ice.Afwi);
                            model.TempModule.ControlData.Ice.Bfwi = EVRALIX.Common.Parse.ParseDblSafe(args[10], model.TempModule.ControlData.Ice.Bfwi);
                            model.TempModule.ControlData.Ice.Cfwi = EVRALIX.Common.Parse.ParseDblSafe(args[11], model.TempModule.ControlData.Ice.Cfwi);
                        }
                        else
                        {
                            lineErrors++;
                        }
                    }
                    else if (strLine.IndexOf("AFW") > 0)
                    {
                        // Eleven-column layout with the AFWI/BFWI/CFWI wind terms but neither ICEK
                        // nor MELTFACTOR, so IceK and MeltFactor stay at 2.12 and 1.0. "AFW" is
                        // matched as a prefix of the AFWI label.
                        if (iValues >= 11 && model.IsIceOn)
                        {
                            model.TempModule.ControlData.Ice.Hwi = EVRALIX.Common.Parse.ParseDblSafe(args[0], model.TempModule.ControlData.Ice.Hwi);
                            model.TempModule.ControlData.Ice.Albedo = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.TempModule.ControlData.Ice.Albedo);
                            model.IceModule.BETAI = EVRALIX.Common.Parse.ParseDblSafe(args[2], model.IceModule.BETAI);
                            model.TempModule.ControlData.Ice.GammaI = EVRALIX.Common.Parse.ParseDblSafe(args[3], model.TempModule.ControlData.Ice.GammaI);
                            model.TempModule.ControlData.Ice.IceThmn = EVRALIX.Common.Parse.ParseDblSafe(args[4], model.TempModule.ControlData.Ice.IceThmn);
                            model.TempModule.ControlData.Ice.Rhoi = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.Ice.Rhoi);
                            model.TempModule.ControlData.Ice.IsrHevap = EVRALIX.Common.Parse.ParseInt(args[6], model.TempModule.ControlData.Ice.IsrHevap);
                            model.TempModule.ControlData.Ice.RiseVel = EVRALIX.Common.Parse.ParseDblSafe(args[7], model.TempModule.ControlData.Ice.RiseVel);
                            model.TempModule.ControlData.Ice.Afwi = EVRALIX.Common.Parse.ParseDblSafe(args[8], model.TempModule.ControlData.Ice.Afwi);
                            model.TempModule.ControlData.Ice.Bfwi = EVRALIX.Common.Parse.ParseDblSafe(args[9], model.TempModule.ControlData.Ice.Bfwi);
                            model.TempModule.ControlData.Ice.Cfwi = EVRALIX.Common.Parse.ParseDblSafe(args[10], model.TempModule.ControlData.Ice.Cfwi);
                        }
                        else
                        {
                            lineErrors++;
                        }
                    }
                    else if (strLine.IndexOf("RISEVEL") > 0) // Full, old C46B card
                    {
                        // Eight-column layout ending at RISEVEL; the wind coefficients keep their
                        // current values and then go through the default rules after the branches.
                        if (iValues >= 8 && model.IsIceOn)
                        {
                            model.TempModule.ControlData.Ice.Hwi = EVRALIX.Common.Parse.ParseDblSafe(args[0], model.TempModule.ControlData.Ice.Hwi);
                            model.TempModule.ControlData.Ice.Albedo = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.TempModule.ControlData.Ice.Albedo);
                            model.IceModule.BETAI = EVRALIX.Common.Parse.ParseDblSafe(args[2], model.IceModule.BETAI);
                            model.TempModule.ControlData.Ice.GammaI = EVRALIX.Common.Parse.ParseDblSafe(args[3], model.TempModule.ControlData.Ice.GammaI);
                            model.TempModule.ControlData.Ice.IceThmn = EVRALIX.Common.Parse.ParseDblSafe(args[4], model.TempModule.ControlData.Ice.IceThmn);
                            model.TempModule.ControlData.Ice.Rhoi = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.Ice.Rhoi);
                            model.TempModule.ControlData.Ice.IsrHevap = EVRALIX.Common.Parse.ParseInt(args[6], model.TempModule.ControlData.Ice.IsrHevap);
                            model.TempModule.ControlData.Ice.RiseVel = EVRALIX.Common.Parse.ParseDblSafe(args[7], model.TempModule.ControlData.Ice.RiseVel);
                        }
                        else
                        {
                            lineErrors++;
                        }
                    }
                    else if (iValues >= 7 && model.IsIceOn) // Original C46B card
                    {
                        model.TempModule.ControlData.Ice.Hwi = EVRALIX.Common.Parse.ParseDblSafe(args[0], model.TempModule.ControlData.Ice.Hwi);
                        model.TempModule.ControlData.Ice.Albedo = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.TempModule.ControlData.Ice.Albedo);
                        model.IceModule.BETAI = EVRALIX.Common.Parse.ParseDblSafe(args[2], model.IceModule.BETAI);
                        model.TempModule.ControlData.Ice.GammaI = EVRALIX.Common.Parse.ParseDblSafe(args[3], model.TempModule.ControlData.Ice.GammaI);
                        model.TempModule.ControlData.Ice.IceThmn = EVRALIX.Common.Parse.ParseDblSafe(args[4], model.TempModule.ControlData.Ice.IceThmn);
                        model.TempModule.ControlData.Ice.Rhoi = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.Ice.Rhoi);
                        model.TempModule.ControlData.Ice.IsrHevap = EVRALIX.Common.Parse.ParseInt(args[6], model.TempModule.ControlData.Ice.IsrHevap);
                        model.TempModule.ControlData.Ice.RiseVel = 0.01;
                    }
                    else
                    {
                        lineErrors++;
                    }
                    // A non-positive CFWI is treated as unset, so all three wind coefficients get
                    // 6.9006, 0.34503 and 2.0. This also covers layouts that never read CFWI when
                    // it holds zero or less.
                    if (model.TempModule.ControlData.Ice.Cfwi <= 0) // Apply defaults
                    {
                        model.TempModule.ControlData.Ice.Afwi = 6.9006;
                        model.TempModule.ControlData.Ice.Bfwi = 0.34503;
                        model.TempModule.ControlData.Ice.Cfwi = 2.0;
                    }
                    // An exact 9.2 / 0.46 / 2.0 triple becomes 6.9006 / 0.34503 while CFWI stays
                    // 2.0, e.g. a data line ending 9.2 0.46 2.0 is stored as 6.9006 0.34503 2.0.
                    // Any other triple is kept, because the test is exact double equality.
                    if ((model.TempModule.ControlData.Ice.Afwi == 9.2) && (model.TempModule.ControlData.Ice.Bfwi == 0.46) && (model.TempModule.ControlData.Ice.Cfwi == 2.0)) // Weird old defaults from long ago
                    {
                        model.TempModule.ControlData.Ice.Afwi = 6.9006;
                        model.TempModule.ControlData.Ice.Bfwi = 0.34503;
                    }
                    // Only 0 and 1 are defined by the ISRHEVAP header text; any other integer,
                    // e.g. 5 or -1, becomes 0.
                    if ((model.TempModule.ControlData.Ice.IsrHevap < 0) | (model.TempModule.ControlData.Ice.IsrHevap > 1)) // UNknown option value
                    {
                        model.TempModule.ControlData.Ice.IsrHevap = 0;
                    }
                }
                catch
                {
                    // Any exception while parsing, such as indexing args past its end, is logged
                    // once against efdc.inp and blocks the check-in below.
                    lineErrors++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
                // Check-in is recorded only when no branch reported a field shortfall and no
                // exception occurred.
                if (lineErrors == 0) InputMaster.AddToCheckin(ctx.CardId);
            }
        }
        /// <summary>
        /// Writes one data line only when ice is on and IceOption is above 2, always in the full
        /// 13-value header order, whatever layout was read.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var model = ctx.Model;
            var sw = ctx.Writer;

            if (model.IsIceOn && model.TempModule.ControlData.Ice.IceOption > 2)
            {
                // kz feeds both MasterWrite format helpers, and MeltFactor alone uses kz + 3 = 10.
                // The first value is prefixed with MasterWrite.formatIndent.
                int kz = 7;
                string strInteger = MasterWrite.FormatInt(kz);
                string strDouble = MasterWrite.FormatExpG(kz);
                sw.Write(MasterWrite.formatIndent + strDouble, model.TempModule.ControlData.Ice.Hwi);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.IceK);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.Albedo);
                sw.Write(strDouble, model.IceModule.BETAI);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.GammaI);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.IceThmn);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.Rhoi);
                sw.Write(strInteger, model.TempModule.ControlData.Ice.IsrHevap);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.RiseVel);
                sw.Write(MasterWrite.FormatExpG(kz + 3), model.TempModule.ControlData.Ice.MeltFactor);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.Afwi);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.Bfwi);
                sw.Write(strDouble, model.TempModule.ControlData.Ice.Cfwi);
                sw.WriteLine();
            }
        }
    }
}
