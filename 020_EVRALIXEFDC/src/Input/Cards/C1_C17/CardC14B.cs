/*
 * Reads and writes the wind wave parameter line of efdc.inp when the wave option is positive and
 * not 3. GetHeader and Read test Waves.Option directly. Write instead tests IsWaveOn, Option not 3
 * and a non-null WaveModule. Read parses nine required values and an optional tenth into
 * Waves.Parameters, and records whether the header line above the data carries the ISWRSR column
 * name. Write emits all ten values in the same column order.
 */
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    #region C14B - WIND WAVE PARAMETERS
    /// <summary>
    /// Card ID: C14B - Wind Wave Parameters (ISWAVE=1/2/4)
    /// </summary>
    public class CardC14B : EfdcCard
    {
        public override string CardId => "C14B";

        /// <summary>
        /// Returns an empty string when the wave test fails, so this card then contributes no
        /// separator, description or column line.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            if (model.HydroModule.ControlData.Waves.Option > 0 && model.HydroModule.ControlData.Waves.Option != 3)
            {
                sw.WriteLine(strSeparator);
                sw.WriteLine("C14B WIND WAVE PARAMETERS (ISWAVE=1/2/4)");
                sw.WriteLine("*");
                sw.WriteLine("*  ISWRSR    = 1 Activates inclusion of Rotational component of rad stress");
                sw.WriteLine("*  ISWRSI    = 1 Activates inclusion of Irrotational component of rad stress");
                sw.WriteLine("*  WVDISV    = Fraction of Wave Dissipation as source in vertical TKE closure");
                sw.WriteLine("*  WVLSH     = Weight for depth as the horiz SSG eddy viscosity length scale");
                sw.WriteLine("*  WVLSX     = Weight for SQRT(dxdy) as the horiz SSG eddy vis length scale");
                sw.WriteLine("*  ISWVSD    = 1 Include Wave Stokes Drift in mass transport");
                sw.WriteLine("*  WVLCAL    = 1 Calculate wave length; 0: No calculation (ISWAVE=1 and Legacy ISWAVE=2)");
                sw.WriteLine("*  NTSWV     = Number of time steps for gradual introduction of wave forcing (ISWAVE=2/4)");
                sw.WriteLine("*  ISWCBL    = 2 taking moving bed effect; 0 No effect (ISWAVE=2/4)");
                sw.WriteLine("*  ISDZBR    = Write diagnostics for variable of effective waves(ISWAVE=1)");
                sw.WriteLine("*");

                // This column line fixes the order that Read and Write use: two integer flags,
                // three real factors, then five integer settings.
                sw.WriteLine("C14B ISWRSR  ISWRSI  WVDISV   WVLSH   WVLSX  ISWVSD  WVLCAL  NTSWV  ISWCBL  ISDZBR");
            }

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            // When this test fails, Read neither advances ctx.Index nor checks the card in.
            if (model.HydroModule.ControlData.Waves.Option > 0 && model.HydroModule.ControlData.Waves.Option != 3)
            {
                var listOfValues = new string[] { };
                var comment = "";
                // cardLine is taken before the index moves. The pre-increment below parses the
                // following line and leaves ctx.Index on that data line.
                var cardLine = ctx.Lines[ctx.Index];
                var numOfValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out listOfValues, out comment);
                var errorCount = 0;

                // Fewer than nine values logs code 1 and leaves every parameter unchanged; ISDZBR
                // is the only optional column.
                if (numOfValues >= 9)
                {
                    try
                    {
                        var cp = model.HydroModule.ControlData.Waves.Parameters;

                        // Each parse receives the parameter's current value as its second
                        // argument. Values are positional, so a missing middle column shifts every
                        // later field.
                        cp.RadiationStresses.Rotational = Parse.ParseInt(listOfValues[0], cp.RadiationStresses.Rotational);
                        cp.RadiationStresses.Irrotational = Parse.ParseInt(listOfValues[1], cp.RadiationStresses.Irrotational);
                        cp.TkeDissipationFrac = Parse.ParseDblSafe(listOfValues[2], cp.TkeDissipationFrac);
                        cp.SsgWeightingFactors.DepthFactor = Parse.ParseDblSafe(listOfValues[3], cp.SsgWeightingFactors.DepthFactor);
                        cp.SsgWeightingFactors.SqrtDxDyFactor = Parse.ParseDblSafe(listOfValues[4], cp.SsgWeightingFactors.SqrtDxDyFactor);
                        cp.StokesDrift = Parse.ParseInt(listOfValues[5], cp.StokesDrift);
                        cp.LengthCalc = Parse.ParseInt(listOfValues[6], cp.LengthCalc);
                        cp.TimeRampup = Parse.ParseInt(listOfValues[7], cp.TimeRampup);
                        cp.MovingBed = Parse.ParseInt(listOfValues[8], cp.MovingBed);
                        // A tenth value sets Diagnostics only when present; otherwise Diagnostics
                        // keeps its prior value.
                        if (numOfValues > 9)
                            cp.Diagnostics = Parse.ParseInt(listOfValues[9], cp.Diagnostics);
                        // bWaveNewF is true only when cardLine contains the ISWRSR column name, as
                        // the column line from GetHeader does.
                        model.WaveModule.bWaveNewF = cardLine.Contains("ISWRSR");
                    }
                    catch
                    {
                        // Fields assigned before the exception keep their new values, bWaveNewF is
                        // not set, and the failure is logged with code 2.
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                    }
                }
                else
                {
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
                }

                if (errorCount == 0)
                    InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var model = ctx.Model;

            // This test differs from the Option check in GetHeader and Read: it needs IsWaveOn and
            // a WaveModule as well.
            if (model.IsWaveOn && model.HydroModule.ControlData.Waves.Option != 3 && model.WaveModule != null)
            {
                // Every column is seven characters wide; integers use FormatInt, reals use
                // FormatExpG, and only the first column carries the indent.
                const int rowLength = 7;
                var strIntWidth = MasterWrite.FormatInt(rowLength);
                var strExpWidth = MasterWrite.FormatExpG(rowLength);

                var p = model.HydroModule.ControlData.Waves.Parameters;
                writer.Write(MasterWrite.formatIndent + strIntWidth, p.RadiationStresses.Rotational);
                writer.Write(strIntWidth, p.RadiationStresses.Irrotational);
                writer.Write(strExpWidth, p.TkeDissipationFrac);
                writer.Write(strExpWidth, p.SsgWeightingFactors.DepthFactor);
                writer.Write(strExpWidth, p.SsgWeightingFactors.SqrtDxDyFactor);
                writer.Write(strIntWidth, p.StokesDrift);
                writer.Write(strIntWidth, p.LengthCalc);
                writer.Write(strIntWidth, p.TimeRampup);
                writer.Write(strIntWidth, p.MovingBed);
                // Diagnostics is written even when the input line had only nine values, so the
                // output line always has ten.
                writer.Write(strIntWidth, p.Diagnostics);
                writer.WriteLine();
            }
        }
    }
    #endregion
}
