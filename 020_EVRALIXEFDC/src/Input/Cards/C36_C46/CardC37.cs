/*
 * Reads and writes the C37 sediment bed line: the bed interaction timestep and start,
 * consolidation and morphology switches, porosity, fluid mud limits and void ratios. Read accepts
 * three row layouts, told apart by the header line. It converts between the timestep value
 * BedInteractionTimestep and the whole-step count ISEDDT using the model step RefTimePeriod /
 * NTSPTC. Write always emits the eleven-column SEDSTEP/SEDSTART layout that GetHeader describes,
 * so a written file is read back through the first branch. Values land in
 * SedimentModule.ControlData, its SedOrg, and SedimentBed.
 */
using System;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary> Card for sediment transport bed interaction data </summary>
    public class CardC37 : EfdcCard
    {
        public override string CardId => "C37";

        /// <summary>
        /// The column line contains SEDSTART, which is the text Read looks for when it picks the
        /// eleven-column layout.
        /// </summary>
        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            var w = new StringWriter();
            w.WriteLine(strSeparator);
            w.WriteLine("C37 BED MECHANICAL PROPERTIES PARAMETER SET 1");
            w.WriteLine("*   DATA REQUIRED IF NSED>0, EVEN IF ISTRAN(6) = 0");
            w.WriteLine("*");
            w.WriteLine("*  SEDSTEP :   SEDIMENT BED INTERACTION TIME STEP         (SECONDS)");
            w.WriteLine("*  SEDSTART:   START TIME FOR BED/WATER COLUMN INTERACTION   (DAYS)");
            w.WriteLine("*  IBMECH: 0 TIME INVARIANT CONSTANT BED VOID RATIOS(");
            w.WriteLine("*          1 TIME VARYING VOID RATIOS WITH FIRST ORDER CONSOLIDATION");
            w.WriteLine("*  IMORPH: 0 CONSTANT BED MORPHOLOGY");
            w.WriteLine("*          1 ACTIVE BED MORPHOLOGY WITH HYDRODYNAMIC FEEDBACK");
            w.WriteLine("*  HBEDMAX:  TOP BED LAYER THICKNESS (m) AT WHICH NEW LAYER IS ADDED OR IF");
            w.WriteLine("*            KBT(I,J)=KB, NEW LAYER ADDED AND LOWEST TWO LAYERS COMBINED");
            w.WriteLine("*  BEDPORC:  CONSTANT BED POROSITY (IBMECH=0, OR NSED=0)");
            w.WriteLine("*            ALSO USED AS POROSITY OF DEPOSITION NON-COHESIVE SEDIMENT");
            w.WriteLine("*  SEDMDMX:  MAXIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)");
            w.WriteLine("*  SEDMDMN:  MINIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)");
            w.WriteLine("*  SEDVDRD:  VOID RATIO OF DEPOSITING COHESIVE SEDIMENT");
            w.WriteLine("*  SEDVDRM:  MINIMUM COHESIVE SEDIMENT BED VOID RATIO (IBMECH > 0)");
            w.WriteLine("*  SEDVRDT:  BED CONSOLIDATION RATE CONSTANT (sec) (IBMECH = 1), EXP(-DELT/SEDVRDT) ");

            w.WriteLine("*              > 0 CONSOLIDATE OVER TIME TO SEDVDRM");
            w.WriteLine("*              = 0 NO CONSOLIDATION");
            w.WriteLine("*");
            w.WriteLine("C37 SEDSTEP SEDSTART  IBMECH  IMORPH HBEDMAX BEDPORC SEDMDMX SEDMDMN SEDVDRD SEDVDRM SEDVRDT");
            return w.ToString();
        }


        /// <summary>
        /// Parses the data row after the header line. Fallbacks and the restart override are
        /// applied before parsing, so they hold even if the row fails to parse. Each branch ends
        /// with ISEDDT and BedInteractionTimestep derived from one another.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            string[] sa; var l1 = "";
            int n;
            int nerr = 0;
            // This is the header line above the data row, read before the index moves. Its text
            // selects the layout.
            var curLine = ctx.Lines[ctx.Index];

            // Only the parsing depends on NSXD. The check-in at the end of the method does not.
            if (m.NSXD > 0)
            {
                var so = m.SedimentModule.SedOrg;
                var sb = m.SedimentBed;
                var sed = m.SedimentModule.ControlData;
                var sdo = sed.SedOrg;

                // These are the same two fallbacks C36B applies, here set before the row is read.
                // The literal 10e-7 equals 1e-6.
                if (sdo.CoefTsBl <= 0)
                    sdo.CoefTsBl = 4;

                if (sdo.VisMudSt <= 0)
                    sdo.VisMudSt = 10e-7;

                // On a restart read, the IAlStup armoring start-up flag filled by C36B's fourth
                // column is cleared, whatever value it held.
                if (m.JsonInputData.RunControl.RestartOptions.Read)
                    sdo.Armoring.IAlStup = 0;

                // ctx.Index moves onto the data row, which stays the current line for the next
                // card.
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sa, out l1);

                // The layout comes from the header text. SEDSTART gives eleven columns led by
                // SEDSTEP and SEDSTART. Otherwise ISEDDT gives ten columns led by the step count.
                // Otherwise a nine-column form has neither. SEDSTART is tested first, so a header
                // naming both takes the eleven-column path.
                try
                {
                    //sediment control card 37
                    //  SEDSTEP :   SEDIMENT BED INTERACTION TIME STEP         (SECONDS)
                    //  SEDSTART:   START TIME FOR BED/WATER COLUMN INTERACTION   (DAYS)
                    //  IBMECH: 0 TIME INVARIANT CONSTANT BED VOID RATIOS(
                    //    1 TIME VARYING VOID RATIOS WITH FIRST ORDER CONSOLIDATION
                    //  IMORPH: 0 CONSTANT BED MORPHOLOGY
                    //          1 ACTIVE BED MORPHOLOGY WITH HYDRODYNAMIC FEEDBACK
                    //  HBEDMAX:  TOP BED LAYER THICKNESS (m) AT WHICH NEW LAYER IS ADDED OR IF
                    //  KBT(I,J)=KB, NEW LAYER ADDED AND LOWEST TWO LAYERS COMBINED
                    //  BEDPORC:  CONSTANT BED POROSITY (IBMECH=0, OR NSED=0)
                    //    ALSO USED AS POROSITY OF DEPOSITION NON-COHESIVE SEDIMENT
                    //  SEDMDMX:  MAXIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)
                    //  SEDMDMN:  MINIMUM FLUID MUD COHESIVE SEDIMENT CONCENTRATION (MG/L)
                    //  SEDVDRD:  VOID RATIO OF DEPOSITING COHESIVE SEDIMENT
                    //  SEDVDRM:  MINIMUM COHESIVE SEDIMENT BED VOID RATIO (IBMECH > 0)
                    //  SEDVRDT:  BED CONSOLIDATION RATE CONSTANT (sec) (IBMECH = 1), EXP(-DELT/SEDVRDT)
                    //    > 0 CONSOLIDATE OVER TIME TO SEDVDRM
                    //    = 0 NO CONSOLIDATION

                    if (curLine.Contains("SEDSTART"))
                    {
                        //old card
                        //C37		SEDSTEP		SEDSTART	IBMECH	IMORPH	HBEDMAX		BEDPORC		SEDMDMX	SEDMDMN	SEDVDRD	SEDVDRM	SEDVRDT
                        //C37   		0.0000E+00 		0.0000E+00 	0	0 		1.2000	     0.0000		0	        0	   0.6000	0.6000	0
                        //New card
                        //C37		SEDSTEP		SEDSTART	IBMECH	IMORPH	HBEDMAX		BEDPORC		SEDMDMX	SEDMDMN	SEDVDRD	SEDVDRM	SEDVRDT
                        //C37		43200.0		181.0000	0	    0	    1.2000	     0.0000		0	        0	   0.6000	0.6000	0
                        if (sa.Length > 0)
                            sed.BedInteractionTimestep = Parse.ParseDblSafe(sa[0], sed.BedInteractionTimestep);
                        // Each column is read only if the row has that many tokens, so a short row
                        // leaves the remaining fields as they were.
                        if (sa.Length > 1)
                            sed.SedtranStart = Parse.ParseDblSafe(sa[1], sed.SedtranStart);
                        if (sa.Length > 2)
                            sdo.BedConsolidation.IBMech = Parse.ParseInt(sa[2], sdo.BedConsolidation.IBMech);
                        if (sa.Length > 3)
                            sed.Morphology = Parse.ParseInt(sa[3], sed.Morphology);
                        if (sa.Length > 4)
                            sdo.BedConsolidation.HBedMax = Parse.ParseDblSafe(sa[4], sdo.BedConsolidation.HBedMax);
                        if (sa.Length > 5)
                            sed.BedPorosity = Parse.ParseDblSafe(sa[5], sed.BedPorosity);
                        if (sa.Length > 6)
                            sdo.Cohesives.FluidMud.MaxMud = Parse.ParseDblSafe(sa[6], sdo.Cohesives.FluidMud.MaxMud);
                        if (sa.Length > 7)
                            sdo.Cohesives.FluidMud.MinMud = Parse.ParseDblSafe(sa[7], sdo.Cohesives.FluidMud.MinMud);
                        if (sa.Length > 8)
                            sdo.BedConsolidation.VoidRatio = Parse.ParseDblSafe(sa[8], sdo.BedConsolidation.VoidRatio);
                        if (sa.Length > 9)
                            sdo.BedConsolidation.MinimumVoidRatio = Parse.ParseDblSafe(sa[9], sdo.BedConsolidation.MinimumVoidRatio);
                        if (sa.Length > 10)
                            sdo.BedConsolidation.SedVrdt = Parse.ParseDblSafe(sa[10], sdo.BedConsolidation.SedVrdt);

                        // The step count is SEDSTEP divided by the model step, truncated by the
                        // int cast. With RefTimePeriod 86400 and NTSPTC 1440 the step is 60, so
                        // SEDSTEP 43200 gives ISEDDT 720, 90 gives 1 (1.5 truncated) and 0 gives
                        // 0, which the clamp below raises to 1.
                        sb.ISEDDT = (int)(sed.BedInteractionTimestep / (m.JsonInputData.RunControl.Timing.RefTimePeriod / m.JsonInputData.RunControl.Timing.NTSPTC));
                    }
                    else if (curLine.Contains("ISEDDT"))
                    {
                        //new card

                        //C37		ISEDDT  IBMECH	IMORPH	HBEDMAX		BEDPORC		SEDMDMX	SEDMDMN	SEDVDRD	SEDVDRM	SEDVRDT
                        //C37		       1000		0	    0	    1.2000	     0.0000		0	        0	   0.6000	0.6000	0
                        if (sa.Length > 0)
                            sb.ISEDDT = Parse.ParseInt(sa[0], sb.ISEDDT);
                        // In this layout the first column is the step count itself, so every later
                        // column sits one position left of where it is in the eleven-column
                        // layout.
                        if (sa.Length > 1)
                            sdo.BedConsolidation.IBMech = Parse.ParseInt(sa[1], sdo.BedConsolidation.IBMech);
                        if (sa.Length > 2)
                            sed.Morphology = Parse.ParseInt(sa[2], sed.Morphology);
                        if (sa.Length > 3)
                            sdo.BedConsolidation.HBedMax = Parse.ParseDblSafe(sa[3], sdo.BedConsolidation.HBedMax);
                        if (sa.Length > 4)
                            sed.BedPorosity = Parse.ParseDblSafe(sa[4], sed.BedPorosity);
                        if (sa.Length > 5)
                            sdo.Cohesives.FluidMud.MaxMud = Parse.ParseDblSafe(sa[5], sdo.Cohesives.FluidMud.MaxMud);
                        if (sa.Length > 6)
                            sdo.Cohesives.FluidMud.MinMud = Parse.ParseDblSafe(sa[6], sdo.Cohesives.FluidMud.MinMud);
                        if (sa.Length > 7)
                            sdo.BedConsolidation.VoidRatio = Parse.ParseDblSafe(sa[7], sdo.BedConsolidation.VoidRatio);
                        if (sa.Length > 8)
                            sdo.BedConsolidation.MinimumVoidRatio = Parse.ParseDblSafe(sa[8], sdo.BedConsolidation.MinimumVoidRatio);
                        if (sa.Length > 9)
                            sdo.BedConsolidation.SedVrdt = Parse.ParseDblSafe(sa[9], sdo.BedConsolidation.SedVrdt);

                        // This layout has no start column, so SedtranStart takes the run's
                        // StartTime, and the timestep is rebuilt from the count. For example,
                        // ISEDDT 1000 with a model step of 60 gives 60000.
                        sed.SedtranStart = m.JsonInputData.RunControl.Timing.StartTime;
                        sed.BedInteractionTimestep = sb.ISEDDT * (m.JsonInputData.RunControl.Timing.RefTimePeriod / m.JsonInputData.RunControl.Timing.NTSPTC);
                    }
                    else
                    {
                        //old card
                        //C37		IBMECH	IMORPH	HBEDMAX		BEDPORC		SEDMDMX	SEDMDMN	SEDVDRD	SEDVDRM	SEDVRDT
                        //C37   	0		0	    1.2000	     0.0000		0	        0	   0.6000	0.6000	0

                        if (sa.Length > 0)
                            sdo.BedConsolidation.IBMech = Parse.ParseInt(sa[0], sdo.BedConsolidation.IBMech);
                        // In the oldest layout IBMech comes first, and every column sits two
                        // positions left of where it is in the eleven-column form.
                        if (sa.Length > 1)
                            sed.Morphology = Parse.ParseInt(sa[1], sed.Morphology);
                        if (sa.Length > 2)
                            sdo.BedConsolidation.HBedMax = Parse.ParseDblSafe(sa[2], sdo.BedConsolidation.HBedMax);
                        if (sa.Length > 3)
                            sed.BedPorosity = Parse.ParseDblSafe(sa[3], sed.BedPorosity);
                        if (sa.Length > 4)
                            sdo.Cohesives.FluidMud.MaxMud = Parse.ParseDblSafe(sa[4], sdo.Cohesives.FluidMud.MaxMud);
                        if (sa.Length > 5)
                            sdo.Cohesives.FluidMud.MinMud = Parse.ParseDblSafe(sa[5], sdo.Cohesives.FluidMud.MinMud);
                        if (sa.Length > 6)
                            sdo.BedConsolidation.VoidRatio = Parse.ParseDblSafe(sa[6], sdo.BedConsolidation.VoidRatio);
                        if (sa.Length > 7)
                            sdo.BedConsolidation.MinimumVoidRatio = Parse.ParseDblSafe(sa[7], sdo.BedConsolidation.MinimumVoidRatio);
                        if (sa.Length > 8)
                            sdo.BedConsolidation.SedVrdt = Parse.ParseDblSafe(sa[8], sdo.BedConsolidation.SedVrdt);

                        // With no step data, ISEDDT is 1 and the interaction timestep equals one
                        // model step, RefTimePeriod / NTSPTC.
                        sb.ISEDDT = 1;
                        sed.SedtranStart = m.JsonInputData.RunControl.Timing.StartTime;
                        sed.BedInteractionTimestep = sb.ISEDDT * (m.JsonInputData.RunControl.Timing.RefTimePeriod / m.JsonInputData.RunControl.Timing.NTSPTC);
                    }

                    // This lower bound covers all three layouts but changes only ISEDDT. A SEDSTEP
                    // below one model step keeps its parsed BedInteractionTimestep while ISEDDT
                    // becomes 1.
                    if (sb.ISEDDT < 1)
                        sb.ISEDDT = 1;
                }
                catch
                {
                    // A parse exception is logged against efdc.inp with code 1,2.
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }


            // This test sits outside the NSXD block, so the card is checked in even when NSXD is 0
            // or below and no row was consumed.
            if (nerr == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }


        /// <summary>
        /// Writes only the eleven-column SEDSTEP/SEDSTART layout, whichever layout was read. ISEDDT
        /// is not written, so the next read rebuilds it from SEDSTEP.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var m = ctx.Model;
            var sdo = m.SedimentModule.ControlData.SedOrg;

            if (m.NSXD > 0)
            {
                var writer = ctx.Writer;
                var prec = 7;
                var fmtI = MasterWrite.FormatInt(prec);
                var fmtG = MasterWrite.FormatExpG(prec);

                // The timestep uses a general format of width 9 with up to nine significant digits
                // instead of fmtG. The other doubles use the exponential format at precision 7.
                writer.Write(MasterWrite.formatIndent + " {0,9:G9}", m.SedimentModule.ControlData.BedInteractionTimestep);
                writer.Write(fmtG, m.SedimentModule.ControlData.SedtranStart);
                writer.Write(fmtI, sdo.BedConsolidation.IBMech);
                writer.Write(fmtI, m.SedimentModule.ControlData.Morphology);
                writer.Write(fmtG, sdo.BedConsolidation.HBedMax);
                writer.Write(fmtG, m.SedimentModule.ControlData.BedPorosity);
                writer.Write(fmtG, sdo.Cohesives.FluidMud.MaxMud);
                writer.Write(fmtG, sdo.Cohesives.FluidMud.MinMud);
                writer.Write(fmtG, sdo.BedConsolidation.VoidRatio);
                writer.Write(fmtG, sdo.BedConsolidation.MinimumVoidRatio);
                writer.Write(fmtG, sdo.BedConsolidation.SedVrdt);
                writer.WriteLine();
            }
        }
    }
}
