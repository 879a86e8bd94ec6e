/*
 * Reads and writes the parametric tropical cyclone line. It holds the model selector, air density,
 * ambient pressure and maximum wind angle, followed by four columns whose meaning depends on
 * WindDrag.Option. With option 4, those columns are the user wind-drag speed limits and
 * coefficients on WindDrag. Otherwise they are the Km, Kf, Cswp and Nramps factors of
 * model.Cyclone. GetHeader, Read and Write each test WindDrag.Option, so the value it holds at
 * each call decides the column names and which fields are read or written.
 */
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    #region C14D - TROPICAL CYCLONE TIME & SPACE VARYING FORCING
    /// <summary>
    /// Card ID: C14D - Tropical Cyclone Time & Space Varying Forcing (ICYCLONE=0/1/2/3/4) Required
    /// </summary>
    public class CardC14D : EfdcCard
    {
        public override string CardId => "C14D";

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C14D PARAMETRIC CYCLONE TIME & SPACE VARYING FORCING");
            sw.WriteLine("*");
            sw.WriteLine("* ICYCLONE:  INTEGER FLAGS");
            sw.WriteLine("*        0:  DO NOT SIMULATE CYCLONES");
            sw.WriteLine("*        1:  Holland (1980) PARAMETRIC MODEL");
            sw.WriteLine("*        2:  Hubbert et al. (1991) PARAMETRIC MODEL");
            sw.WriteLine("*        3:  McConochie et al. (2004) PARAMETRIC MODEL");
            sw.WriteLine("*        4:  Willoughby et al. (2006) PARAMETRIC MODEL");
            sw.WriteLine("*     RHOA:  AIR DENSITY (KG/M^3)");
            sw.WriteLine("*     PINF:  AMBIENT ATMOSPHERIC PRESSURE (hPa)");
            sw.WriteLine("*   THETAM:  MAX. ANGLE OF MAX. WIND SPEED W.R.T MOVING DIRECTION (DEG.)");

            // The same option-4 switch as in Read and Write; here it only swaps the last four
            // column names.
            if (model.HydroModule.ControlData.WindDrag.Option == 4)
            {
                sw.WriteLine("*   WDRAG1:  LOWER WINDSPEED LIMIT (M/S) OF THE USER DEFINED WIND DRAG RELATIONSHIP");
                sw.WriteLine("*   WDRAG2:  UPPER WINDSPEED LIMIT (M/S) OF THE USER DEFINED WIND DRAG RELATIONSHIP");
                sw.WriteLine("*   CDRAG1:  LOWER DRAG COEFFICIENT OF THE USER DEFINED WIND DRAG RELATIONSHIP");
                sw.WriteLine("*   CDRAG2:  UPPER DRAG COEFFICIENT OF THE USER DEFINED WIND DRAG RELATIONSHIP");
                sw.WriteLine("*");

                sw.WriteLine("C14D ICYCLONE  RHOA    PINF   THETAM  WDRAG1  WDRAG2  CDRAG1  CDRAG2");

            }
            else
            {
                sw.WriteLine("*    CYCKM:  FACTOR TO CONVERT WIND SPEED FROM GRADIENT WIND LEVEL TO 10-m SURFACE");
                sw.WriteLine("*    CYCKF:  PROPORTION OF THE FORWARD SPEED CONTRIBUTED TO WIND SPEED");
                sw.WriteLine("*    CYCSW:  FACTOR TO CONVERT SUSTAINED WIND SPEED FROM 1-MIN. TO 10-MIN.");
                sw.WriteLine("*   NRAMPS:  RAMP UP FACTOR");
                sw.WriteLine("*");

                sw.WriteLine("C14D ICYCLONE  RHOA    PINF   THETAM  CYCKM   CYCKF    CYCSW  NRAMPS");
            }

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var listOfValues = new string[] { };
            var comment = "";
            var cardLine = ctx.Lines[ctx.Index];
            var numOfValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out listOfValues, out comment);
            var errorCount = 0;

            // Only the selector is required; an empty data line logs code 1.
            if (numOfValues >= 1)
            {
                try
                {
                    // Unlike the other fields, the selector is parsed with 0 rather than a stored
                    // value as its second argument.
                    var icyclone = Parse.ParseInt(listOfValues[0], 0);
                    // A module is created only for a positive selector; an existing module is kept
                    // and reused.
                    if (icyclone > 0 && model.Cyclone == null)
                    {
                        model.Cyclone = new CycloneModule(model);
                    }

                    if (model.Cyclone != null)
                    {
                        var cp = model.HydroModule.ControlData.WindDrag.TropicalCyclone;
                        cp.Option = icyclone;
                        // Option is stored on cp before ActiveParameters is called, and the values
                        // parsed below are assigned after that call.
                        model.Cyclone.ActiveParameters();

                        if (numOfValues > 1)
                        {
                            cp.AirDensity = Parse.ParseFltSafe(listOfValues[1], cp.AirDensity);
                            cp.AtmosphericPressure = Parse.ParseFltSafe(listOfValues[2], cp.AtmosphericPressure);
                            // MaxAngle goes through the integer parser and is then made
                            // non-negative, so -45 is stored as 45.
                            cp.MaxAngle = Parse.ParseInt(listOfValues[3], (int)cp.MaxAngle);
                            cp.MaxAngle = Math.Abs(cp.MaxAngle);

                            // The last four columns are read only when at least seven values
                            // exist; the eighth (CDRAG2 or Nramps) is optional.
                            if (numOfValues >= 7)
                            {
                                // The target of columns 5 to 8 is chosen by WindDrag.Option at
                                // read time: option 4 fills the wind-drag limits, any other value
                                // fills the cyclone factors.
                                if (model.HydroModule.ControlData.WindDrag.Option == 4)
                                {
                                    model.HydroModule.ControlData.WindDrag.WDRAG1 = Parse.ParseDblSafe(listOfValues[4], model.HydroModule.ControlData.WindDrag.WDRAG1);
                                    model.HydroModule.ControlData.WindDrag.WDRAG2 = Parse.ParseDblSafe(listOfValues[5], model.HydroModule.ControlData.WindDrag.WDRAG2);
                                    model.HydroModule.ControlData.WindDrag.CDRAG1 = Parse.ParseDblSafe(listOfValues[6], model.HydroModule.ControlData.WindDrag.CDRAG1);
                                    if (numOfValues > 7)
                                        model.HydroModule.ControlData.WindDrag.CDRAG2 = Parse.ParseDblSafe(listOfValues[7], model.HydroModule.ControlData.WindDrag.CDRAG2);
                                }
                                else
                                {
                                    model.Cyclone.Km = Parse.ParseFltSafe(listOfValues[4], model.Cyclone.Km);
                                    model.Cyclone.Kf = Parse.ParseFltSafe(listOfValues[5], model.Cyclone.Kf);
                                    model.Cyclone.Cswp = Parse.ParseFltSafe(listOfValues[6], model.Cyclone.Cswp);
                                    if (numOfValues > 7)
                                        model.Cyclone.Nramps = Parse.ParseFltSafe(listOfValues[7], model.Cyclone.Nramps);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Earlier assignments stay in place, including a newly created module and its
                    // option, and the failure is logged with code 2.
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

        /// <summary>
        /// All eight columns are always written. When WindDrag.Option is not 4 this reads
        /// model.Cyclone, or the defaults of a new module when none exists.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var model = ctx.Model;

            const int rowLength = 7;
            var strIntWidth = MasterWrite.FormatInt(rowLength);
            var strExpWidth = MasterWrite.FormatExpG(rowLength);

            var cp = model.HydroModule.ControlData.WindDrag.TropicalCyclone;
            // The selector is written as an integer column. Air density, pressure and MaxAngle use
            // the seven-wide exponent format.
            writer.Write(MasterWrite.formatIndent + strIntWidth, cp.Option);
            writer.Write(strExpWidth, cp.AirDensity);
            writer.Write(strExpWidth, cp.AtmosphericPressure);
            writer.Write(strExpWidth, cp.MaxAngle);
            if (model.HydroModule.ControlData.WindDrag.Option == 4)
            {
                writer.Write(strExpWidth, model.HydroModule.ControlData.WindDrag.WDRAG1);
                writer.Write(strExpWidth, model.HydroModule.ControlData.WindDrag.WDRAG2);
                writer.Write(strExpWidth, model.HydroModule.ControlData.WindDrag.CDRAG1);
                writer.Write(strExpWidth, model.HydroModule.ControlData.WindDrag.CDRAG2);
            }
            else
            {
                // The fallback module only supplies values here; this expression does not assign
                // it to model.Cyclone.
                var cyclone = model.Cyclone ?? new CycloneModule(model);
                writer.Write(strExpWidth, cyclone.Km);
                writer.Write(strExpWidth, cyclone.Kf);
                writer.Write(strExpWidth, cyclone.Cswp);
                writer.Write(strExpWidth, cyclone.Nramps);
            }
            writer.WriteLine();
        }
    }
    #endregion
}
