/*
 * Reads and writes the C8 card of efdc.inp, which holds real-valued time settings, Coriolis
 * options, CFL diagnostics and dynamic time stepping limits. The meaning of the last columns
 * depends on whether SolutionMethod.Option is above 0. In that case they carry the safety factor
 * and depth-change factor; otherwise Write fills them with zeros and Read ignores them. Read
 * stores the timing values and calls UpdateTimeStep before parsing the remaining columns, then
 * applies defaults. Afterwards it copies the run's start and end times into the NetCDF output
 * window.
 */
using System;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC.Input;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC8: EfdcCard
    {
        public override string CardId => "C8";

        #region methods

        /// <summary>
        /// Picks one of two label sets for the last three columns by solution option; the data row
        /// has eleven columns either way.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C8 TIME-RELATED REAL PARAMETERS");
            sb.WriteLine(@"*");
            sb.WriteLine(@"*  TCON:     CONVERSION MULTIPLIER TO CHANGE TBEGIN TO SECONDS");
            sb.WriteLine(@"*  TBEGIN:   TIME ORIGIN OF RUN");
            sb.WriteLine(@"*  TREF:     REFERENCE TIME PERIOD IN sec (i.e. 44714.16S OR 86400S)");
            sb.WriteLine(@"*  CORIOLIS: CONSTANT CORIOLIS PARAMETER IN 1/sec =2*7.29E-5*SIN(LAT)");
            sb.WriteLine(@"*  ISCORV:   1 TO READ VARIABLE CORIOLIS COEFFICIENT FROM LXLY.INP FILE");
            sb.WriteLine(@"*  ISCCA:    WRITE DIAGNOSTICS FOR MAX CORIOLIS-CURV ACCEL TO FILEEFDC.LOG");
            sb.WriteLine(@"*  ISCFL:    1 WRITE DIAGNOSTICS OF MAX THEORETICAL TIME STEP TO CFL.OUT");
            sb.WriteLine(@"*            GT 1  TIME STEP ONLY AT INTERVAL ISCFL FOR ENTIRE RUN");
            sb.WriteLine(@"*  ISCFLM:   1  TO MAP LOCATIONS OF MAX TIME STEPS OVER ENTIRE RUN");
            if (model.HydroModule.ControlData.SolutionMethod.Option > 0)
            {
                sb.WriteLine(@"*  DTSSFAC:  DYNAMIC TIME STEPPING SAFETY FACTOR IF > 0.0 OR 0.0 FOR FIXED TIME STEPS");
                sb.WriteLine(@"*  DTSSDHDT: DYNAMIC TIME STEPPING RATE OF DEPTH CHANGE FACTOR (ONLY USED WHEN > 0)");
                sb.WriteLine(@"*  DTMAX:    MAXIMUM TIME STEP FOR DYNAMIC STEPPING (SECONDS)");
                sb.WriteLine(@"*");
                sb.WriteLine(@"C8       TCON    TBEGIN      TREF    CORIOLIS  ISCORV   ISCCA   ISCFL  ISCFLM   DTSSFAC  DTSSDHDT     DTMAX");
            }
            else
            {
                sb.WriteLine(@"* THRESHOLD: NOT USED - 3TL DYNAMIC TIME STEPPING IS SET IN EFDCPLUS.JNP");
                sb.WriteLine(@"*  VARYINC:  NOT USED - 3TL DYNAMIC TIME STEPPING IS SET IN EFDCPLUS.JNP");
                sb.WriteLine(@"*  DTMAX:    NOT USED");
                sb.WriteLine(@"*");
                sb.WriteLine(@"C8       TCON    TBEGIN      TREF    CORIOLIS  ISCORV   ISCCA   ISCFL  ISCFLM THRESHOLD   VARYINC     DTMAX");
            }
            return sb.ToString();
        }
        //================================================================================================
        //*** CARD B2
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            // The header line stays at ctx.Index, and the pre-increment below moves the index onto
            // the data row, which is then tokenized.
            var line = ctx.Lines[ctx.Index];

            var lcnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out var strArr, out var tlcnt);
            int errcnt = 0;

            // Nine tokens, TCON through ISCFLM, are required; the dynamic stepping columns are
            // optional and checked separately.
            if (lcnt >= 9)
            {
                try
                {
                    // Each parse receives the field's current value as its default. An exception
                    // abandons the remaining columns but keeps those already assigned.
                    m.JsonInputData.RunControl.Timing.TimeConversion = strArr[0].ParseDblSafe(m.JsonInputData.RunControl.Timing.TimeConversion);
                    m.JsonInputData.RunControl.Timing.StartTime = strArr[1].ParseDblSafe(m.JsonInputData.RunControl.Timing.StartTime);
                    m.JsonInputData.RunControl.Timing.RefTimePeriod = strArr[2].ParseDblSafe(m.JsonInputData.RunControl.Timing.RefTimePeriod); //sec; 7200.0 sec = 2.0 hr

                    // The time step is recomputed right after TCON, TBEGIN and TREF are stored,
                    // before any later column can fail.
                    m.UpdateTimeStep();

                    m.HydroModule.ControlData.Coriolis.Constant = strArr[3].ParseDblSafe(m.HydroModule.ControlData.Coriolis.Constant);
                    m.HydroModule.ControlData.Coriolis.SpatiallyVarying = strArr[4].ParseInt(m.HydroModule.ControlData.Coriolis.SpatiallyVarying);
                    m.HydroModule.ISCCA = strArr[5].ParseInt(m.HydroModule.ISCCA);
                    m.JsonInputData.RunControl.DebugOptions.CFLDiagnostics = strArr[6].ParseInt(m.JsonInputData.RunControl.DebugOptions.CFLDiagnostics);
                    m.HydroModule.ISCFLM = strArr[7].ParseInt(m.HydroModule.ISCFLM);



                    // Dynamic stepping is enabled exactly when the safety factor is positive, e.g.
                    // 0.8 enables it and 0.0 disables it; the depth-change factor also needs a
                    // tenth token.
                    if (m.HydroModule.ControlData.SolutionMethod.Option > 0)   // advanced uses 2TL threshold implementation
                    {
                        m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor = strArr[8].ParseDbl(m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor);
                        m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.Enabled = m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor > 0;
                        if (lcnt >= 10)
                        {
                            m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.DepthChangeFactor = strArr[9].ParseDbl(m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.DepthChangeFactor);
                        }
                    }

                    // The maximum step is reset to 3600 s on every read and replaced only when an
                    // eleventh token is present, so a ten-column row yields 3600.
                    m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds = 3600;
                    if (lcnt >= 11)
                    {
                        m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds = strArr[10].ParseDbl(m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds);
                    }

                    // A non-positive conversion factor becomes 86400, the number of seconds in a
                    // day.
                    if (m.JsonInputData.RunControl.Timing.TimeConversion <= 0) m.JsonInputData.RunControl.Timing.TimeConversion = 86400.0;

                    // By C# precedence, IsEFDC_GVC alone takes this branch; otherwise a WASP
                    // option above 0 and a non-positive interval are both needed. The interval
                    // becomes NTSMMT steps of TREF/NTSPTC seconds, e.g. 360 * (86400 / 8640) =
                    // 3600 s, which is the reverse of the count C7's Write puts in its NTSMMT
                    // column.
                    if (m.IsEFDC_GVC || m.JsonInputData.Linkages.Wasp.Option > 0 && m.JsonInputData.Linkages.ResidualTransport.Interval <= 0)
                    {
                        m.JsonInputData.Linkages.ResidualTransport.Interval = m.Timing.NTSMMT * (m.JsonInputData.RunControl.Timing.RefTimePeriod / m.JsonInputData.RunControl.Timing.NTSPTC);
                    }
                }
                catch
                {
                    errcnt++;
                    // Parse or index failures inside the block are logged as missing data for this
                    // card.
                    InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingDataErrorsC00, "efdc.inp");
                }
            }
            else
            {
                errcnt++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingLinesErrorsC01, "efdc.inp");
            }


            // Only an error-free read is registered as checked in.
            if (errcnt == 0) InputMaster.AddToCheckin(ctx.CardId);

            // sync netcdf time start/end with model run
            m.JsonInputData.Linkages.NetcdfOut.Begin = Math.Round(m.JsonInputData.RunControl.Timing.StartTime, 5);
            // Start and end times are rounded to five decimals. These lines run even when the card
            // failed, using whatever values the model then holds.
            m.JsonInputData.Linkages.NetcdfOut.End = Math.Round(m.JsonInputData.RunControl.Timing.EndTime, 5);
        }
        //================================================================================================
        //*** CARD 21
        //*** Write Output Value
        //*** INPUT: TCON,TBEGIN,TREF,CORIOS,ISCORV,ISCCA,ISCFL
        //*** INPUT: DTSSFAC,VARYINC,DTMAX
        //C
        //C8       TCON    TBEGIN      TREF    CORIOLIS ISCORV   ISCCA   ISCFL  ISCFLM     DTSSFAC    VARYINC     DTMAX
        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var m = ctx.Model;
            var hyd = m.HydroModule;

            const int fSizeR9 = 9;
            // Real values use a 9-wide exponential-or-general format, the Coriolis constant an
            // 11-wide one, and flags a 7-wide integer format.
            string format0 = MasterWrite.FormatExpG(fSizeR9);
            string format2 = MasterWrite.FormatExpG(11);
            string format3 = MasterWrite.FormatInt(7);

            // Only TCON carries the indent prefix.
            writer.Write(MasterWrite.formatIndent + format0, m.JsonInputData.RunControl.Timing.TimeConversion); //TCON
            writer.Write(format0, m.JsonInputData.RunControl.Timing.StartTime); //TBEGIN
            writer.Write(format0, m.JsonInputData.RunControl.Timing.RefTimePeriod); //TREF
            writer.Write(format2, hyd.ControlData.Coriolis.Constant); //CORIOLIS
            writer.Write(format3, hyd.ControlData.Coriolis.SpatiallyVarying); //ISCORV
            writer.Write(format3, hyd.ISCCA); //ISCCA
            writer.Write(format3, m.JsonInputData.RunControl.DebugOptions.CFLDiagnostics); //ISCFL
            writer.Write(format3, hyd.ISCFLM); //ISCFLM

            // Mirrors Read: with Option 0 or below, both optional columns are written as 0.0 so
            // the row keeps eleven columns.
            if (m.HydroModule.ControlData.SolutionMethod.Option > 0)
            {
                writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.SafetyFactor); //DTSSFAC
                writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.DepthChangeFactor); //DTSSDHDT
            }
            else
            {
                writer.Write(format0, 0.0); //DTSSFAC
                writer.Write(format0, 0.0); //DTSSDHDT
            }

            // DTMAX is written for both options, so Read finds an eleventh token and restores this
            // value instead of 3600.
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.MaxTimeStepSeconds); //DTMAX
            writer.WriteLine();
        }

        #endregion
    }
}
