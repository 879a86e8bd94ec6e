/*
 * Reads and writes the C46A ice card of efdc.inp. PreScan inspects the card's header line and sets
 * flags that name the ice input layout, and Read depends on those flags being set first. With no
 * flag set, ice is switched off. Otherwise an IceModule is created if missing, and the data line
 * is parsed in the order chosen by the flag and, for the EVRALIX flag, by further header tokens.
 * Write always emits the six-column layout whose title GetHeader prints, and that title leads back
 * to the EVRALIX short branch on reading.
 */
using System.IO;

using EVRALIX.Common;
using EVRALIX.Data;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    public class CardC46A : EfdcCard
    {
        public override string CardId => @"C46A";
        /// <summary>
        /// PreScan uses the ISICE and TEMPICE tokens in this title line to recognise the layout
        /// when the file is read back.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var output = new StringWriter();

            output.WriteLine(strSeparator);
            output.WriteLine(@"C46A  ICE EFFECTS");
            output.WriteLine(@"C");
            output.WriteLine(@"      ISICE:       0 ICE IMPACTS NOT SIMULATED.  AUTOMATICALLY LIMITS ASER.INP DRY BULB TO > 0.0");
            output.WriteLine(@"                   1 READ ICE THICKNESS FROM FILE ISER.INP (LEGACY ICECOVER.INP)");
            output.WriteLine(@"                   2 SPECIFIED ON/OFF DATES FOR ICE (ENTIRE MODEL)");
            output.WriteLine(@"                   3 CALCULATION COUPLED WITH HEAT MODEL");
            output.WriteLine(@"                   4 CALCULATION COUPLED WITH HEAT MODEL AND FRAZIL TRANSPORT");
            output.WriteLine(@"      NISER:         NUMBER OF ICE TIME SERIES FOR ISICE=1");
            output.WriteLine(@"      TEMPICE:       WATER TEMPERATURE AT WATER ICE INTERFACE FOR ISICE <= 2");
            output.WriteLine(@"      CDICE:         DRAG COEFFICIENT BETWEEN ICE/WATER (DEFAULT = 0.001)");
            output.WriteLine(@"      ICETHMX:       MAXIMUM ICE COVER THICKNESS FOR ISICE>2,  METERS");
            output.WriteLine(@"      RICETHK0:      ICE THICKNESS FOR ISICE=2 (CONSTANT, METERS)");
            output.WriteLine(@"C");
            output.WriteLine(@"C46A  ISICE   NISER TEMPICE   CDICE ICETHMX RICETHK0");

            return output.ToString();
        }

        /// <summary>
        /// Each call sets at most one flag, tested in order: ISICETHK marks the GVC layout, IS_THK
        /// marks the TT layout and TEMPICE marks the EVRALIX layout, each also requiring ISICE.
        /// IndexOf &gt; 0 ignores a token at the very start of the line. A flag that is already set
        /// makes its own test false and lets the next test run.
        /// </summary>
        public override void PreScan(string headerLine, PreScanContext ctx)
        {
            if (!ctx.Model.HasIceGVC && headerLine.IndexOf(@"ISICE") > 0 && headerLine.IndexOf(@"ISICETHK") > 0)
            {
                ctx.Model.HasIceGVC = true;
            }
            else if (!ctx.Model.HasIceTT && headerLine.IndexOf(@"ISICE") > 0 && headerLine.IndexOf(@"IS_THK") > 0)
            {
                ctx.Model.HasIceTT = true;
            }
            else if (!ctx.Model.HasIceEVRALIX && headerLine.IndexOf(@"ISICE") > 0 && headerLine.IndexOf(@"TEMPICE") > 0)
            {
                ctx.Model.HasIceEVRALIX = true;
            }
        }

        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            int numEntries;
            var linePart = @"";
            var packParms = new string[15];
            var numErrors = 0;
            var tempICE = 0;
            // In the EVRALIX case, the header line at ctx.Index decides the column order. The data
            // line is the next one.
            var line1 = ctx.Lines[ctx.Index];

            try
            {
                numEntries = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out packParms, out linePart, true);
                // If none of the PreScan flags is set, the card is treated as having no ice and
                // IceOption is forced to 0.
                if (m.HasIceGVC || m.HasIceTT || m.HasIceEVRALIX)
                {
                    // The module is created only when absent, so an existing IceModule keeps its
                    // values as fallbacks for the columns parsed below.
                    m.IceModule ??= new IceModule(m);
                    if (m.HasIceGVC || m.HasIceTT)
                    {
                        // The GVC and TT layouts need at least eleven columns in a fixed order. A
                        // shorter line is logged with code 1,1, and nothing is read.
                        if (numEntries >= 11)
                        {
                            // A negative first column leaves ice disabled and skips all remaining
                            // columns without an error.
                            if (EVRALIX.Common.Parse.ParseInt(packParms[0], 0, "") >= 0)
                            {
                                m.IceModule.Enabled = true;
                                m.TempModule.ControlData.Ice.IceOption = EVRALIX.Common.Parse.ParseInt(packParms[0], m.TempModule.ControlData.Ice.IceOption, "");
                                m.IceModule.ISICECOV = EVRALIX.Common.Parse.ParseInt(packParms[1], m.IceModule.ISICECOV, "");
                                m.IceModule.ISICETHK = EVRALIX.Common.Parse.ParseFltSafe(packParms[2], m.IceModule.ISICETHK, "");
                                // int.TryParse leaves NumberOfTimeSeries unchanged when the column
                                // is not a plain integer. For example, 2.0 is ignored rather than
                                // converted.
                                if (int.TryParse(packParms[3], out tempICE))
                                {
                                    m.TempModule.ControlData.Ice.NumberOfTimeSeries = tempICE;
                                }
                                m.IceModule.ICETHKFUN = EVRALIX.Common.Parse.ParseFltSafe(packParms[4], m.IceModule.ICETHKFUN, "");
                                m.IceModule.DYICEBEG = EVRALIX.Common.Parse.ParseDblSafe(packParms[5], m.IceModule.DYICEBEG, "");
                                m.IceModule.DYICEEND = EVRALIX.Common.Parse.ParseDblSafe(packParms[6], m.IceModule.DYICEEND, "");
                                m.IceModule.DYICEM1 = EVRALIX.Common.Parse.ParseDblSafe(packParms[7], m.IceModule.DYICEM1, "");
                                m.IceModule.DYICEM2 = EVRALIX.Common.Parse.ParseDblSafe(packParms[8], m.IceModule.DYICEM2, "");
                                m.TempModule.ControlData.Ice.IceThmx = EVRALIX.Common.Parse.ParseDblSafe(packParms[9], m.TempModule.ControlData.Ice.IceThmx, "");
                                m.TempModule.ControlData.Ice.TempIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[10], m.TempModule.ControlData.Ice.TempIce, "");
                            }
                        }
                        else
                        {
                            numErrors++;
                            InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                        }
                    }
                    else if (m.HasIceEVRALIX)
                    {
                        // EVRALIX header tokens pick the order. RICETHKMAX takes the GVC order
                        // with CdIce appended at column 11. ICETHKFUN takes twelve columns
                        // starting with option, series count, TempIce, CdIce and IceThmx. Any
                        // other header takes the six-column layout. RICETHKMAX is tested first, so
                        // a header holding both tokens uses its order.
                        if (line1.IndexOf(@"RICETHKMAX") > 0)
                        {
                            if (numEntries >= 12)
                            {
                                if (EVRALIX.Common.Parse.ParseInt(packParms[0], 0, "") >= 0)
                                {
                                    m.IceModule.Enabled = true;
                                    m.TempModule.ControlData.Ice.IceOption = EVRALIX.Common.Parse.ParseInt(packParms[0], m.TempModule.ControlData.Ice.IceOption, "");
                                    m.IceModule.ISICECOV = EVRALIX.Common.Parse.ParseInt(packParms[1], m.IceModule.ISICECOV, "");
                                    m.IceModule.ISICETHK = EVRALIX.Common.Parse.ParseFltSafe(packParms[2], m.IceModule.ISICETHK, "");
                                    m.TempModule.ControlData.Ice.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(packParms[3], m.TempModule.ControlData.Ice.NumberOfTimeSeries, "");
                                    m.IceModule.ICETHKFUN = EVRALIX.Common.Parse.ParseFltSafe(packParms[4], m.IceModule.ICETHKFUN, "");
                                    m.IceModule.DYICEBEG = EVRALIX.Common.Parse.ParseDblSafe(packParms[5], m.IceModule.DYICEBEG, "");
                                    m.IceModule.DYICEEND = EVRALIX.Common.Parse.ParseDblSafe(packParms[6], m.IceModule.DYICEEND, "");
                                    m.IceModule.DYICEM1 = EVRALIX.Common.Parse.ParseDblSafe(packParms[7], m.IceModule.DYICEM1, "");
                                    m.IceModule.DYICEM2 = EVRALIX.Common.Parse.ParseDblSafe(packParms[8], m.IceModule.DYICEM2, "");
                                    m.TempModule.ControlData.Ice.IceThmx = EVRALIX.Common.Parse.ParseDblSafe(packParms[9], m.TempModule.ControlData.Ice.IceThmx, "");
                                    m.TempModule.ControlData.Ice.TempIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[10], m.TempModule.ControlData.Ice.TempIce, "");
                                    m.TempModule.ControlData.Ice.CdIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[11], m.TempModule.ControlData.Ice.CdIce, "");
                                }
                            }
                            else
                            {
                                numErrors++;
                                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                            }
                        }
                        else if (line1.IndexOf(@"ICETHKFUN") > 0)
                        {
                            if (numEntries >= 12)
                            {
                                if (EVRALIX.Common.Parse.ParseInt(packParms[0], 0, "") >= 0)
                                {
                                    m.IceModule.Enabled = true;
                                    m.TempModule.ControlData.Ice.IceOption = EVRALIX.Common.Parse.ParseInt(packParms[0], m.TempModule.ControlData.Ice.IceOption, "");
                                    m.TempModule.ControlData.Ice.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(packParms[1], m.TempModule.ControlData.Ice.NumberOfTimeSeries, "");
                                    m.TempModule.ControlData.Ice.TempIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[2], m.TempModule.ControlData.Ice.TempIce, "");
                                    m.TempModule.ControlData.Ice.CdIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[3], m.TempModule.ControlData.Ice.CdIce, "");
                                    m.TempModule.ControlData.Ice.IceThmx = EVRALIX.Common.Parse.ParseDblSafe(packParms[4], m.TempModule.ControlData.Ice.IceThmx, "");
                                    m.IceModule.ISICECOV = EVRALIX.Common.Parse.ParseInt(packParms[5], m.IceModule.ISICECOV, "");
                                    m.TempModule.ControlData.Ice.Ricethk0 = EVRALIX.Common.Parse.ParseDblSafe(packParms[6], m.TempModule.ControlData.Ice.Ricethk0, "");
                                    m.IceModule.ICETHKFUN = EVRALIX.Common.Parse.ParseFltSafe(packParms[7], m.IceModule.ICETHKFUN, "");
                                    m.IceModule.DYICEBEG = EVRALIX.Common.Parse.ParseDblSafe(packParms[8], m.IceModule.DYICEBEG, "");
                                    m.IceModule.DYICEEND = EVRALIX.Common.Parse.ParseDblSafe(packParms[9], m.IceModule.DYICEEND, "");
                                    m.IceModule.DYICEM1 = EVRALIX.Common.Parse.ParseDblSafe(packParms[10], m.IceModule.DYICEM1, "");
                                    m.IceModule.DYICEM2 = EVRALIX.Common.Parse.ParseDblSafe(packParms[11], m.IceModule.DYICEM2, "");
                                }
                            }
                            else
                            {
                                numErrors++;
                                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                            }


                        }
                        else
                        {
                            // Six columns are enough for this layout, and unlike the longer
                            // layouts it sets Enabled whatever the sign of the option.
                            if (numEntries >= 6)
                            {
                                m.IceModule.Enabled = true;
                                m.TempModule.ControlData.Ice.IceOption = EVRALIX.Common.Parse.ParseInt(packParms[0], m.TempModule.ControlData.Ice.IceOption, "");
                                m.TempModule.ControlData.Ice.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(packParms[1], m.TempModule.ControlData.Ice.IceOption, "");
                                m.TempModule.ControlData.Ice.TempIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[2], m.TempModule.ControlData.Ice.TempIce, "");
                                m.TempModule.ControlData.Ice.CdIce = EVRALIX.Common.Parse.ParseDblSafe(packParms[3], m.TempModule.ControlData.Ice.CdIce, "");
                                m.TempModule.ControlData.Ice.IceThmx = EVRALIX.Common.Parse.ParseDblSafe(packParms[4], m.TempModule.ControlData.Ice.IceThmx, "");
                                m.TempModule.ControlData.Ice.Ricethk0 = EVRALIX.Common.Parse.ParseDblSafe(packParms[5], m.TempModule.ControlData.Ice.Ricethk0, "");
                            }
                            else
                            {
                                numErrors++;
                                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                            }

                        }
                        // These limits run after every EVRALIX layout, including one that logged a
                        // short line, but not after GVC or TT. The option becomes 0 when
                        // IsTemperatureOn is false. A drag coefficient of 0 or less becomes 0.001,
                        // and an option of 6 is capped at 4, the highest choice the header lists.
                        if (!m.IsTemperatureOn) m.TempModule.ControlData.Ice.IceOption = 0;
                        if (m.TempModule.ControlData.Ice.CdIce <= 0) m.TempModule.ControlData.Ice.CdIce = 0.001;
                        if (m.TempModule.ControlData.Ice.IceOption > 4) m.TempModule.ControlData.Ice.IceOption = 4;
                    }
                }
                else
                {
                    m.TempModule.ControlData.Ice.IceOption = 0;
                }
            }
            catch
            {
                // An exception during parsing is logged with code 1,2. Check-in happens only when
                // neither this error nor a short-line error occurred.
                numErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
            }


            if (numErrors == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
        /// <summary>
        /// Always writes the six columns that GetHeader titles. The two integers come straight from
        /// the temperature control data. The four reals fall back to 0, 0.001, 0 and 1 when no
        /// IceModule exists, so the drag coefficient written is one Read keeps without adjustment.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var m = ctx.Model;
            var sw = ctx.Writer;
            int width = 7;
            // itmp and rtmp are composite format strings for seven-wide integer and real fields.
            // formatIndent is prefixed only to the first field, so the line is indented once.
            var itmp = MasterWrite.FormatInt(width);
            var rtmp = MasterWrite.FormatExpG(width);

            sw.Write(MasterWrite.formatIndent + itmp, m.TempModule.ControlData.Ice.IceOption);
            sw.Write(itmp, m.TempModule.ControlData.Ice.NumberOfTimeSeries);
            sw.Write(rtmp, (m.IceModule != null) ? m.TempModule.ControlData.Ice.TempIce : 0);
            sw.Write(rtmp, (m.IceModule != null) ? m.TempModule.ControlData.Ice.CdIce : 0.001);
            sw.Write(rtmp, (m.IceModule != null) ? m.TempModule.ControlData.Ice.IceThmx : 0);
            sw.Write(rtmp, (m.IceModule != null) ? m.TempModule.ControlData.Ice.Ricethk0 : 1);
            sw.WriteLine();
        }
    }
}
