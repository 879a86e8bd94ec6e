/*
 * Reads and writes the C5 card of efdc.inp, a single row of integer switches for momentum
 * advection, horizontal diffusion, dispersion, WASP linkage, wetting and drying, bottom drag,
 * rigid lid, vegetation, implicit resistance, HMD subset, density gradient and time filter.
 * GetHeader builds the comment block and column titles. Read parses the data line after the card
 * line into the model's hydrodynamic control data, and Write emits the same fields in the same
 * column order. The wetting and drying option is normalized both after reading and before writing.
 * Read records a check-in only when neither of its two error paths was taken.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.Common.Parse;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using System;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC5 : EfdcCard
    {
        #region Overrides

        public override string CardId => "C5";
        /// <summary>
        /// The last header line lists thirteen column titles, in the same order that Read takes
        /// values and Write emits them.
        /// </summary>
        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            StringWriter sb = new();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C5 MOMENTUM ADVEC AND HORIZ DIFF SWITCHES AND MISC SWITCHES");
            sb.WriteLine("*");

            sb.WriteLine("*  ISCDMA:  1 FOR CENTRAL DIFFERENCE MOMENTUM ADVECTION (USED FOR 3TL ONLY)");
            sb.WriteLine("*           0 FOR UPWIND DIFFERENCE MOMENTUM ADVECTION  (USED FOR 3TL ONLY)");
            sb.WriteLine("*           2 FOR EXPERIMENTAL UPWIND DIFF MOM ADV (FOR RESEARCH PURPOSES)");

            sb.WriteLine("*  ISHDMF:  1 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION");
            sb.WriteLine("*           2 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WATER COLUMN DIFFUSION");
            sb.WriteLine("*           3 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WALL DRAG");
            sb.WriteLine("*           4 TO ACTIVE HORIZONTAL MOMENTUM DIFFUSION WITH WALL DRAG AND WATER COLUMN DIFFUSION");

            sb.WriteLine("*  ISDISP:  1 CALCULATE MEAN HORIZONTAL SHEAR DISPERSION TENSOR OVER LAST MEAN MASS TRANSPORT AVERAGING PERIOD");
            sb.WriteLine("*  ISWASP:  4 OR 5 TO WRITE FILES FOR WASP4 OR WASP5 MODEL LINKAGE, 17-WASP8HYDRO, 99 - CE-QUAL-ICM");

            sb.WriteLine("*  ISDRY:   0 NO WETTING & DRYING OF CELLS ALLOWED");
            sb.WriteLine("*          11 CONSTANT DRYING DEPTH SPECIFIED BY HDRY ON CARD 11");
            sb.WriteLine("*             WITH NONLINEAR ITERATIONS");
            sb.WriteLine("*          99 VARIABLE WETTING & DRYING DEPTHS USING CELL FACE MASKING");
            sb.WriteLine("*             AND NONLINEAR ITERATIONS, USING HDRY AS THE NOMINAL DRY DEPTH");
            sb.WriteLine("*  ICALTB:    BOTTOM DRAG COEFFICIENT COMPUTATION APPROACH");
            sb.WriteLine("*           0 EFDC+ 10.0 AND LATER");
            sb.WriteLine("*           1 EFDC+  8.X CALTBXY APPROACH");
            sb.WriteLine("*           2 LEGACY EFDC+ VERSION CALTBXY APPROACH");
            sb.WriteLine("*  ISRLID:  1 TO RUN IN RIGID LID MODE (NO FREE SURFACE)");

            sb.WriteLine("*  ISVEG:   1 TO IMPLEMENT VEGETATION RESISTANCE WITH IMPLICIT MOMENTUM ADJUSTMENT");
            sb.WriteLine("*           2 TO IMPLEMENT VEGETATION RESISTANCE WITH EXPLICIT MOMENTUM SINK TERMS");
            sb.WriteLine("*  ISVEGL:  1 TO INCLUDE LAMINAR FLOW OPTION IN VEGETATION RESISTANCE");

            sb.WriteLine("*  ISITB:   1 FOR IMPLICIT BOTTOM & VEGETATION RESISTANCE IN EXTERNAL MODE");
            sb.WriteLine("*");
            sb.WriteLine("*  IHMDSUB: 1 TO USE A SUBSET OF CELLS FOR HMD CALCULATIONS, MAPHMD.INP");

            sb.WriteLine("*  IINTPG:  0 Enable External Density Gradient Flags for 2-Cell Channels");

            sb.WriteLine("*  ISFILT:  0 DO NOT USE TIME ADVANCE FILTER");
            sb.WriteLine("*           1 USE TIME ADVANCE FILTER FOR HORIZONTAL MOMENTUM DIFFUSION");
            sb.WriteLine("*");

            sb.WriteLine("C5   ISCDMA  ISHDMF  ISDISP  ISWASP   ISDRY  ICALTB  ISRLID   ISVEG  ISVEGL   ISITB  IHMDSUB IINTPG  ISFILT");

            return sb.ToString();
        }
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var line = ctx.Lines[ctx.Index];


            // The pre-increment moves ctx.Index from the card line to the data line and leaves it
            // there. The return value is the number of tokens found in that line.
            int vCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out _, true);
            int inputErrCnt = 0;
            // Indices 0 to 11 are mandatory and ISFILT at index 12 is optional, so a row of 11
            // tokens is rejected with error code (1,1). In that case no field is assigned, and the
            // model keeps its prior values.
            if (vCount < 12)
            {
                inputErrCnt++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
            else
            {
                try
                {
                    // Values are mapped by position: index 0 is ISCDMA, 1 ISHDMF, 2 ISDISP, 3
                    // ISWASP, 4 ISDRY, 5 ICALTB, 6 ISRLID, 7 ISVEG, 8 ISVEGL, 9 ISITB, 10 IHMDSUB
                    // and 11 IINTPG. Each call also receives the field's current value.
                    model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.MomentumAdvection =
                        Parse.ParseInt(values[0], model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel
                            .MomentumAdvection);
                    model.HydroModule.ControlData.Turbulence.Horizontal.Option =
                        Parse.ParseInt(values[1], model.HydroModule.ControlData.Turbulence.Horizontal.Option);
                    model.HydroModule.ISDISP = Parse.ParseInt(values[2], model.HydroModule.ISDISP);
                    model.JsonInputData.Linkages.Wasp.Option =
                        Parse.ParseInt(values[3], model.JsonInputData.Linkages.Wasp.Option);
                    model.HydroModule.ControlData.WettingDrying.Option =
                        Parse.ParseInt(values[4], model.HydroModule.ControlData.WettingDrying.Option);
                    model.HydroModule.ControlData.BottomDrag.Option =
                        Parse.ParseInt(values[5], model.HydroModule.ControlData.BottomDrag.Option);
                    model.HydroModule.ControlData.Miscellaneous.RigidLid =
                        Parse.ParseInt(values[6], model.HydroModule.ControlData.Miscellaneous.RigidLid);
                    model.HydroModule.ControlData.Vegetation.Option =
                        Parse.ParseInt(values[7], model.HydroModule.ControlData.Vegetation.Option);
                    model.HydroModule.ControlData.Vegetation.LaminarFlow =
                        Parse.ParseInt(values[8], model.HydroModule.ControlData.Vegetation.LaminarFlow);
                    model.HydroModule.ControlData.BottomDrag.ImplicitResistance =
                        Parse.ParseInt(values[9], model.HydroModule.ControlData.BottomDrag.ImplicitResistance);
                    // values[10] - IHMDSUB
                    model.HydroModule.ControlData.Turbulence.Horizontal.Subset =
                        Parse.ParseInt(values[10], model.HydroModule.ControlData.Turbulence.Horizontal.Subset);
                    model.HydroModule.ControlData.Buoyancy.ZeroExtDensGrad2Cells =
                        Parse.ParseInt(values[11], model.HydroModule.ControlData.Buoyancy.ZeroExtDensGrad2Cells);
                    // ISFILT is read only for non-GVC models, and only when a thirteenth token
                    // exists. Otherwise Filter keeps its existing value, and Write still outputs
                    // that value as the last column.
                    if (!model.IsEFDC_GVC && values.Count() > 12)
                        model.HydroModule.ControlData.Turbulence.Horizontal.Filter =
                            Parse.ParseInt(values[12], model.HydroModule.ControlData.Turbulence.Horizontal.Filter);

                    var wd = model.HydroModule.ControlData.WettingDrying;
                    // A zero ISDRY is left as is and skips normalization entirely.
                    if (wd.Option != 0)
                    {
                        // The raw value is kept so it can be compared with the result of
                        // normalization.
                        int oldISDRY = wd.Option;
                        wd.NormalizeOption();
                        // The comparison uses the absolute value of the old option, so a result
                        // that differs only in sign raises no warning. For example, if
                        // normalization turned -99 into 99, then |−99| = 99 and nothing is logged.
                        if (wd.Option != Math.Abs(oldISDRY))
                        {
                            LimitedLogger.Log($"Warning: EFDC.INP C5 ISDRY {oldISDRY} has been read as {wd.Option}.");
                            // The dialog appears on every read in which ISDRY is changed,
                            // alongside the log entry.
                            DialogService.Show($"Note that changes have been made to the EFDC+ Input files. See the log file for details.", "EFDC+ Explorer");
                        }
                    }
                }
                catch
                {
                    // Any exception while parsing or normalizing lands here as error code (1,2).
                    // Assignments made before the failing index stay in the model, so the card can
                    // end up partly updated.
                    inputErrCnt++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }

            // The card is checked in only when neither the short-row path nor the exception path
            // was taken.
            if (inputErrCnt == 0)
                InputMaster.AddToCheckin(ctx.CardId);

        }
        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var model = ctx.Model;
            var hydInp = model.HydroModule;
            // All thirteen values share one integer format of width 7. Changing the width changes
            // the column layout of every field on the written row.
            var fieldWidth = 7;
            var ff = MasterWrite.FormatInt(fieldWidth);

            // Only the first value carries formatIndent in front of the shared format.
            writer.Write(MasterWrite.formatIndent + ff, hydInp.ControlData.SolutionMethod.ThreeTimeLevel.MomentumAdvection);
            writer.Write(ff, hydInp.ControlData.Turbulence.Horizontal.Option);
            writer.Write(ff, hydInp.ISDISP);
            writer.Write(ff, model.JsonInputData.Linkages.Wasp.Option);
            // Normalization runs on the model object itself, so writing the file can change the
            // in-memory ISDRY before it is output.
            hydInp.ControlData.WettingDrying.NormalizeOption();
            writer.Write(ff, hydInp.ControlData.WettingDrying.Option);
            writer.Write(ff, hydInp.ControlData.BottomDrag.Option);
            writer.Write(ff, hydInp.ControlData.Miscellaneous.RigidLid);
            writer.Write(ff, hydInp.ControlData.Vegetation.Option);
            writer.Write(ff, hydInp.ControlData.Vegetation.LaminarFlow);
            writer.Write(ff, hydInp.ControlData.BottomDrag.ImplicitResistance);
            writer.Write(ff, hydInp.ControlData.Turbulence.Horizontal.Subset);
            writer.Write(ff, hydInp.ControlData.Buoyancy.ZeroExtDensGrad2Cells);
            // WriteLine ends the row after the thirteenth value, Filter. Write always emits
            // thirteen columns, even though Read accepts a row of twelve.
            writer.WriteLine(ff, hydInp.ControlData.Turbulence.Horizontal.Filter);
        }

        #endregion
    }
}
