/*
 * Reads and writes the card that sets class counts (dye, toxic, cohesive and non-cohesive
 * sediment) and the number of concentration time series for each constituent. Read detects an NDYE
 * column from the header text and advances a running column index, so one parse sequence serves
 * both layouts. It then stores the series counts on each module, makes sure the sediment objects
 * exist and resizes module arrays through ResizeModuleArrays. After that it zeroes series counts
 * that have no matching classes. Write emits the column order that GetHeader shows for the same
 * model.
 */
using System;
using System.IO;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{

    public class CardC22 : EfdcCard
    {

        public override string CardId => "C22";

        #region Overrides of Card

        /// <summary>
        /// The header depends on the model. EVRALIX adds an NDYE line and column and marks ISSBAL
        /// deprecated; other models get a column row without NDYE.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var writer = new StringWriter();

            writer.WriteLine(strSeparator);
            writer.WriteLine(
                "C22 SPECIFY NUM OF SEDIMENT AND TOXICS AND NUM OF CONCENTRATION TIME SERIES");
            writer.WriteLine("*");
            if (model.IsEFDC_EVRALIX)
                writer.WriteLine("*  NDYE:   NUMBER OF DYE CLASSES (DEFAULT = 1)");
            writer.WriteLine("*  NTOX:   NUMBER OF TOXIC CONTAMINANTS (DEFAULT = 1)");
            writer.WriteLine("*  NSED:   NUMBER OF COHESIVE SEDIMENT SIZE CLASSES (DEFAULT = 1)");
            writer.WriteLine("*  NSND:   NUMBER OF NON-COHESIVE SEDIMENT SIZE CLASSES (DEFAULT = 1)");
            writer.WriteLine("*  NCSER1: NUMBER OF SALINITY TIME SERIES");
            writer.WriteLine("*  NCSER2: NUMBER OF TEMPERATURE TIME SERIES");
            writer.WriteLine("*  NCSER3: NUMBER OF DYE CONCENTRATION TIME SERIES");
            writer.WriteLine("*  NCSER4: NUMBER OF SHELLFISH LARVAE CONCENTRATION TIME SERIES");
            writer.WriteLine("*  NCSER5: NUMBER OF TOXIC CONTAMINANT CONCENTRATION TIME SERIES");
            writer.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NTOX TOXICANTS");
            writer.WriteLine("*  NCSER6: NUMBER OF COHESIVE SEDIMENT CONCENTRATION TIME SERIES");
            writer.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NSED COHESIVE SEDIMENTS");
            writer.WriteLine("*  NCSER7: NUMBER OF NON-COHESIVE SEDIMENT CONCENTRATION TIME SERIES");
            writer.WriteLine("*          EACH TIME SERIES MUST HAVE DATA FOR NSND NON-COHESIVE SEDIMENTS");
            if (model.IsEFDC_EVRALIX)
            {
                writer.WriteLine("*  ISSBAL: SEDIMENT MASS BALANCE  -  DEPRECATED");
                writer.WriteLine("*");
                writer.WriteLine(
                    "C22    NDYE    NTOX    NSED    NSND  NCSER1  NCSER2  NCSER3  NCSER4  NCSER5  NCSER6  NCSER7  ISSBAL");
            }
            else
            {
                writer.WriteLine("*");
                writer.WriteLine("*  ISSBAL: SET TO 1 FOR SEDIMENT MASS BALANCE");
                writer.WriteLine(
                    "C22    NTOX    NSED    NSND  NCSER1  NCSER2  NCSER3  NCSER4  NCSER5  NCSER6  NCSER7  ISSBAL");
            }

            return writer.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model efdc = ctx.Model;

            string cardTypeObject = "";
            string[] data;
            // This is the header line at the current index. It is kept so the NDYE test can be
            // made after the index moves to the data line.
            string line = ctx.Lines[ctx.Index];
            // The pre-increment consumes exactly one data line for this card.
            int dim = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out data, out cardTypeObject);

            int countErrors = 0;

            // Eleven fields is the full row without NDYE. With NDYE the last index read is 10
            // (NCSER7), without it 9, so ISSBAL is not parsed in either layout.
            if (dim >= 11)
            {
                try
                {
                    // i is a running column index. With NDYE present, NTOX comes from data[1];
                    // without it, NTOX comes from data[0].
                    int i = 0;

                    int numDyes;
                    if (line.Contains("NDYE"))
                    {
                        numDyes = EVRALIX.Common.Parse.ParseInt(data[i++], 1, "");
                    }
                    else
                    {
                        // With no NDYE column, one dye class is assumed.
                        numDyes = 1;
                    }
                    int loadToxics = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    int loadSed = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    int loadSnd = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.SaltModule.ControlData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.TempModule.ControlData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.TracerModule.ControlData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.SFLModule.ControlData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.ChemFate.ControlData.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = EVRALIX.Common.Parse.ParseInt(data[i++], 0, "");
                    // SedZlj takes the cohesive series count, and the resets below keep the two
                    // equal.
                    efdc.SedimentModule.ControlData.SedZlj.NumberOfTimeSeries = efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries;

                    efdc.ChemFate.ClassCount = loadToxics;
                    // If the tracer is enabled but the class count is zero or negative, for
                    // example NDYE = 0, one class is created.
                    efdc.TracerModule.ClassCount = numDyes;
                    if (efdc.TracerModule.Enabled && efdc.TracerModule.ClassCount <= 0)
                    {
                        efdc.TracerModule.Classes.CreateClass(); // Tracer needs at least one dye class loaded.
                    }

                    if (efdc.IsSedimentOn || efdc.NSXD > 0)
                    {
                        // This should fix the issue of getting the "Add Sediments" Error message in eeMod
                        //since step C23 might be processed before step C22, which has the legacy sediment flags.
                        //if NSXD is greater than 0 it means there is salinity time series specified (C23 data). If sediment
                        //module is very first option on the menu it will bomb when attempting to open the sediment form because
                        //the sediment module instance does not exist, this is why we need this check here.
                        if (efdc.SedimentModule == null)
                            efdc.SedimentModule = new SedimentModule(efdc);
                        // The sediment bed is created alongside the module, so both exist whenever
                        // sediment is on or NSXD > 0.
                        if (efdc.SedimentBed == null)
                            efdc.SedimentBed = new SedimentBed(efdc);
                    }
                    else if (loadSed + loadSnd < 1
                             && efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries +
                             efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries > 0)
                    {
                        // With sediment off and no sediment classes given, the series counts read
                        // above are discarded. For example, NSED = 0, NSND = 0 and NCSER6 = 2
                        // leave all three sediment series counts at 0.
                        efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = 0;
                        efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = 0;
                        efdc.SedimentModule.ControlData.SedZlj.NumberOfTimeSeries = 0;
                    }

                    if (efdc.ChemFate.Enabled || efdc.ChemFate.ClassCount > 0)
                    {
                        if (efdc.ChemFate == null)
                            efdc.ChemFate = new ChemFateModule(efdc);
                    }

                    //Reallocate site-specific toxic data in toxicity state-variable kinetics
                    efdc.ResizeModuleArrays(numDyes, loadSed, loadSnd, loadToxics, efdc.WQModule.NWQV);
                    // These checks run after the resize and for every sediment state. For example,
                    // NTOX = 0 with NCSER5 = 3 logs a warning and sets the toxic series count to
                    // 0.
                    if (efdc.ChemFate.ControlData.NumberOfTimeSeries > 0 && loadToxics <= 0)
                    {
                        EVRALIX.Common.SystemHelpers.LimitedLogger.Log(
                            "Warning: Number of Toxics Series > 0 but Number of Toxic Classes = 0. Resetting.");
                        efdc.ChemFate.ControlData.NumberOfTimeSeries = 0;
                    }

                    // The cohesive reset also clears SedZlj so that it keeps matching the cohesive
                    // count.
                    if (efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries > 0 && loadSed <= 0)
                    {
                        EVRALIX.Common.SystemHelpers.LimitedLogger.Log(
                            "Number of Cohesive Sediment Series > 0 but Number of Cohesive Sediment Classes = 0. Resetting");
                       efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = 0;
                        efdc.SedimentModule.ControlData.SedZlj.NumberOfTimeSeries = 0;
                    }

                    if (efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries > 0 && loadSnd <= 0)
                    {
                        EVRALIX.Common.SystemHelpers.LimitedLogger.Log(
                            "Warning: Number of Non-Cohesive Sediment Series > 0 but Number of Non-Cohesive Sediment Classes = 0. Resetting");
                        efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = 0;
                    }

                    // NSED2 takes NSED as it stands after ResizeModuleArrays. NSED is not read
                    // directly from the data line in this method.
                    efdc.NSED2 = efdc.NSED;
                }
                catch
                {
                    // Any exception logs code 2 on row 1, and every field assigned before the
                    // failure stays set.
                    countErrors++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }

                // Check-in is recorded whenever the field count passed, even if parsing threw
                // above. It is not recorded when the row was too short.
                InputMaster.AddToCheckin(ctx.CardId);
            }
            else
            {
                countErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }
        }

        /// <summary>
        /// Writes 7-wide fields that match GetHeader for the same model, so a EVRALIX file is read
        /// back with the NDYE layout.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            StreamWriter fout = ctx.Writer;
            Model efdc = ctx.Model; 
            // A width of 7 makes fixed 7-character integer fields, with formatIndent placed before
            // the first field.
            int card_layout_size = 7;
            string format = MasterWrite.FormatInt(card_layout_size);

            // Only the EVRALIX model writes a leading NDYE value. Other models start with NTOX
            // after the indent, which matches their header.
            if (efdc.IsEFDC_EVRALIX) //Exclude output only for the old EFDC+
                fout.Write(MasterWrite.formatIndent + format, efdc.TracerModule.ClassCount);
            else
                fout.Write(MasterWrite.formatIndent);

            fout.Write(format, efdc.ChemFate.ClassCount);
            // The sediment class counts come from NSED and NSND on the model, not from the values
            // Read parsed.
            fout.Write(format, efdc.NSED);
            fout.Write(format, efdc.NSND);
            fout.Write(format, efdc.SaltModule.ControlData.NumberOfTimeSeries);
            fout.Write(format, efdc.TempModule.ControlData.NumberOfTimeSeries);
            fout.Write(format, efdc.TracerModule.ControlData.NumberOfTimeSeries);
            fout.Write(format, efdc.SFLModule.ControlData.NumberOfTimeSeries);
            fout.Write(format, efdc.ChemFate.ControlData.NumberOfTimeSeries);
            fout.Write(format, efdc.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries);
            fout.Write(format, efdc.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries);
            // The closing field, under the ISSBAL column, is always written as 0.
            fout.WriteLine(format, 0);
        }

        #endregion
    }
}
