/*
 * Reads and writes the C7 card of efdc.inp, the row of time-related integer settings. GetHeader
 * emits the comment block and column labels. Read takes the header line at ctx.Index plus the data
 * row after it and spreads the values over run timing, ramp-up, trapezoidal correction and
 * wetting-drying settings on the model. Read also replaces out-of-range values with defaults and
 * then calls UpdateTimeStep, so the model's time step reflects this card as soon as it is read.
 * Write emits one fixed-width row in the same column order, but some columns are constants or
 * recomputed rather than echoed.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.EFDC.Input;
using EVRALIX.Data.InputDataModels;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC7: EfdcCard
    {
        public override string CardId => "C7";

        #region Methods

        /// <summary>
        /// Builds the explanatory block that precedes the data row; the final label line fixes the
        /// column order that Read and Write both follow.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sb = new StringWriter();
            sb.WriteLine(strSeparator);
            sb.WriteLine("C7 TIME-RELATED INTEGER PARAMETERS");
            sb.WriteLine(@"*");
            sb.WriteLine(@"*  NTC:     NUMBER OF REFERENCE TIME PERIODS IN RUN");
            sb.WriteLine(@"*  NTSPTC:  NUMBER OF TIME STEPS PER REFERENCE TIME PERIOD");
            sb.WriteLine(@"*  NLTC:    NUMBER OF LINEARIZED REFERENCE TIME PERIODS");
            sb.WriteLine(@"*  NLTC:    NUMBER OF TRANSITION REF TIME PERIODS TO FULLY NONLINEAR");
            sb.WriteLine(@"*  NTCPP:   NUMBER OF REFERENCE TIME PERIODS BETWEEN FULL PRINTED OUTPUT");
            sb.WriteLine(@"*           TO FILE EFDC.OUT");
            sb.WriteLine(@"*  NTSTBC:  NUMBER OF TIME STEPS BETWEEN USING A TWO TIME LEVEL TRAPEZOIDAL");
            sb.WriteLine(@"*           CORRECTION TIME STEP, ** MASS BALANCE PRINT INTERVAL **");
            sb.WriteLine(@" * NTCNB:   NUMBER OF REFERENCE TIME PERIODS WITH NO BUOYANCY FORCING(NOT USED)");
            sb.WriteLine(@"*  NTCVB:   NUMBER OF REF TIME PERIODS WITH VARIABLE BUOYANCY FORCING");
            sb.WriteLine(@"*  NTSMMT:  NUMBER OF NUMBER OF TIME STEPS TO AVERAGE TO COMPUTE MASS BALANCE");
            sb.WriteLine(@"*  NFLTMT:  NOT USED");
            sb.WriteLine(@"*  NDRYSTP: IF > 0 THEN NUMBER OF TIME STEPS BEFORE AN ISOLATED CELL WILL BE FORCED TO GO DRY");
            sb.WriteLine(@"*           EFDC+ WILL TRACK THE 'WASTED' WATER IN QDWASTE");
            sb.WriteLine(@"*  NRAMPUP: NUMBER OF INITIAL LOOPS TO HOLD TIMESTEP CONSTANT FOR DYNAMIC TIME-STEPPING");
            sb.WriteLine(@"*  NUPSTEP: MINIMUM NUMBER OF ITERATIONS FOR EACH TIME STEP WHEN GROWING DTDYN");
            sb.WriteLine(@"*");
            sb.WriteLine(@"C7      NTC  NTSPTC    NLTC    NTTC   NTCPP  NTSTBC   NTCNB   NTCVB  NTSMMT  NFLTMT NDRYSTPP NRAMPUP NUPSTEP");
            return sb.ToString();
        }
        //================================================================================================
        //*** CARD B1
        //*** INPUT: NTC,NTSPTC,NLTC,NTTC,NTCPP,NTSTBC,NCTVB,NTSMMT
        //*** INPUT: NFLTMT,NDRYSTP,NRAMPUP,NUPSTEP
        //************************************************************************
        //C
        //C7      NTC  NTSPTC    NLTC    NTTC   NTCPP  NTSTBC   NTCNB   NTCVB  NTSMMT  NFLTMT NDRYSTPP NRAMPUP NUPSTEP
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            // The current line is the header, and its text is checked below for NRAMPUP. The
            // pre-increment on the next line moves ctx.Index onto the data row, where it stays
            // after Read returns.
            var line = ctx.Lines[ctx.Index];

            // lcnt is the number of tokens on the data row, and strArr holds those tokens in
            // column order.
            var lcnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out var strArr, out var tlcnt);
            int errcnt = 0;

            // Eleven tokens, NTC through NDRYSTP, are required; with fewer, a missing-lines error
            // is logged and no model field is touched.
            if (lcnt >= 11)
            {
                try
                {
                    // Each parse is given the field's present value as its default. An exception
                    // anywhere in this block jumps to the catch, so fields assigned before the
                    // failing column keep their new values.
                    m.JsonInputData.RunControl.Timing.NumberRefPeriods = strArr[0].ParseInt(m.JsonInputData.RunControl.Timing.NumberRefPeriods);
                    m.JsonInputData.RunControl.Timing.NTSPTC = strArr[1].ParseInt(m.JsonInputData.RunControl.Timing.NTSPTC);
                    m.HydroModule.ControlData.SolutionMethod.RampUp.LinearizedPeriods = strArr[2].ParseInt(m.HydroModule.ControlData.SolutionMethod.RampUp.LinearizedPeriods);
                    m.HydroModule.ControlData.SolutionMethod.RampUp.TransitionPeriods = strArr[3].ParseInt(m.HydroModule.ControlData.SolutionMethod.RampUp.TransitionPeriods);
                    m.Timing.NTCPP = strArr[4].ParseInt(m.Timing.NTCPP);
                    m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection = strArr[5].ParseInt(m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection);
                    m.Timing.NTCNB = strArr[6].ParseInt(m.Timing.NTCNB);
                    m.HydroModule.ControlData.SolutionMethod.RampUp.VariableBuoyancyPeriods = strArr[7].ParseInt(m.HydroModule.ControlData.SolutionMethod.RampUp.VariableBuoyancyPeriods);
                    // The ninth column is read into NTSMMT, but Write fills that column with a
                    // count recomputed from the residual transport interval.
                    m.Timing.NTSMMT = strArr[8].ParseInt(m.Timing.NTSMMT);
                    m.Timing.NFLTMT = strArr[9].ParseInt(m.Timing.NFLTMT);
                    m.HydroModule.ControlData.WettingDrying.QdWasteCount = strArr[10].ParseInt(m.HydroModule.ControlData.WettingDrying.QdWasteCount);

                    //*** read ramp-up and minimum iterations, if available
                    if (lcnt >= 13 & line.Contains("NRAMPUP"))
                    {
                        m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations = strArr[11].ParseTo(0);
                        m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations = strArr[12].ParseTo(0);
                    }


                    // Ramp-up counts below 10 become 100, so 0 or 5 both yield 100 while 12 is
                    // kept; the next line turns a minimum growth iteration count below 1 into 2.
                    m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations = m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations < 10 ? 100 : m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations;
                    m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations = m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations < 1 ? 2 : m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations;

                    // Set to default if invalid
                    m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection = (m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection <= 0) ? 4 : m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection;

                    //C TEST FOR OK INPUT DATA. INSURE PROPER USE FOR PARALLEL VECTOR MACHINES.
                    if (m.JsonInputData.RunControl.Timing.NTSPTC < 1) m.JsonInputData.RunControl.Timing.NTSPTC = 1;
                    // A negative NDRYSTP count is made positive, e.g. -5 becomes 5.
                    m.HydroModule.ControlData.WettingDrying.QdWasteCount = Math.Abs(m.HydroModule.ControlData.WettingDrying.QdWasteCount);

                    // Recomputes the model's time step from the timing values just stored; C8's
                    // Read calls it again after storing the reference period.
                    m.UpdateTimeStep();
                }
                catch
                {
                    errcnt++;
                    // Any parse or indexing failure inside the block is logged as missing data for
                    // this card.
                    InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingDataErrorsC00, "efdc.inp");
                }
            }
            else
            {
                errcnt++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, (int)InputCategory.MissingLinesErrorsC01, "efdc.inp");
            }


            // Only a card read without error is registered as checked in.
            if (errcnt == 0) InputMaster.AddToCheckin(ctx.CardId);
        }
        //================================================================================================
        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var m = ctx.Model;
            var tim = m.Timing;

            const int size = 7;
            string format0 = MasterWrite.FormatInt(size);
            // Every value is a 7-wide integer field, and the indent prefix is applied to the first
            // field only.
            string format1 = MasterWrite.formatIndent + format0;

            // Write overwrites NTCPP with 10 and NFLTMT with 1 on the model itself, so these
            // columns are always written as those constants whatever Read loaded.
            tim.NTCPP = 10;
            tim.NFLTMT = 1;

            var fmax = m.JsonInputData.RunControl.Timing;
            // dt is the reference period divided by steps per period, e.g. 86400 s / 8640 = 10 s,
            // and ntstbc is the residual transport interval in steps, e.g. 3600 s / 10 s = 360.
            // Both fall to 0 when NTSPTC or dt is not positive, so no division by zero occurs.
            double dt = fmax.NTSPTC > 0 ? fmax.RefTimePeriod / fmax.NTSPTC : 0;
            int ntstbc = dt > 0 ? (int)Math.Round(m.JsonInputData.Linkages.ResidualTransport.Interval / dt) : 0;


            writer.Write(format1, m.JsonInputData.RunControl.Timing.NumberRefPeriods);
            writer.Write(format0, m.JsonInputData.RunControl.Timing.NTSPTC);
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.RampUp.LinearizedPeriods);
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.RampUp.TransitionPeriods);
            writer.Write(format0, tim.NTCPP);
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection);
            // The NTCNB column is always written as 0.
            writer.Write(format0, 0);
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.RampUp.VariableBuoyancyPeriods);
            // The NTSMMT column receives ntstbc rather than the NTSMMT field; C8's Read rebuilds
            // the interval by multiplying NTSMMT by the step length.
            writer.Write(format0, ntstbc);
            writer.Write(format0, tim.NFLTMT);

            writer.Write(format0, m.HydroModule.ControlData.WettingDrying.QdWasteCount);

            // NRAMPUP and NUPSTEP are always written, so a row produced here has 13 tokens and
            // passes Read's length check for those columns when the header names NRAMPUP.
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.RampupIterations);
            writer.Write(format0, m.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.DynamicStepping.GrowthMinIterations);

            // Ends the single data row.
            writer.WriteLine();
        }
        #endregion
    }
}
