/*
 * Builds HTML report sections that summarise a model's settings for temperature and heat exchange,
 * dye/age, sediments, chemical fate, water quality, biota, nutrients, water-quality options and
 * kinetics. Each method opens a StringWriter and writes a header through WriteReportHeader. It
 * then writes one or more tables from category and value rows added by WriteTableCategoryRow and
 * WriteTableRow, and returns the text. When isSeparated is true the section closes with
 * WriteReportFooter as a standalone page; otherwise it ends with an hr so it can be joined to
 * other sections. The methods share no state of their own. WaterQualityReport and WQKineticsReport
 * do write back to the model, resetting each water-quality class's ISTRWQ flag to 0 or 1 while
 * they count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using OpenTK.Mathematics;
using EVRALIX.Streams;
using EVRALIX.Common;
using EVRALIX.Extensions;
using System.Linq;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using EVRALIX.Images;
using NetTopologySuite.Geometries;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Builds the surface heat exchange section. Which rows appear depends on ISTOPT[2] and
        /// IASWRAD together. The standalone header is titled "Temperature", while the embedded one
        /// carries the full section name so it can be told apart inside a combined report.
        /// </summary>
        public static string TemperatureSHExchangeReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();

            if (isSeparated)
                WriteReportHeader(writer, "Temperature", isSeparated);
            else
                WriteReportHeader(writer, "Temperature - Surface Heat Exchange", isSeparated);

            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Heat/Temperature");
            // ISTOPT[2] is cast to the HeatExchange enum, and the description text of that member
            // is shown as the submodel name.
            WriteTableRow(writer, "Surface Heat Exchange Submodel", Common.Utilities.GetDescription((HeatExchange)model.ISTOPT[2]), true);

            // Because && binds tighter than ||, this reads (ISTOPT[2] == 1 && IASWRAD == 2) ||
            // (ISTOPT[2] == 1 && IASWRAD == 3). The evaporative and convective rows therefore
            // appear only for submodel 1 combined with IASWRAD 2 or 3.
            bool useFormulation = model.ISTOPT[2] == 1 && model.AtmModule.IASWRAD == 2 || model.ISTOPT[2] == 1 && model.AtmModule.IASWRAD == 3;
            if (useFormulation) {
                // The sign of REVC0 selects the label, and only its magnitude is printed. For
                // example, REVC0 = -1.5 gives the row "Evaporative Heat Transfer (Vary with Wind
                // Speed)" with the value 1.5, while REVC0 = 1.5 gives the plain label with the
                // same value.
                if (model.AtmModule.REVC0 < 0)
                    WriteTableRow(writer, "Evaporative Heat Transfer (Vary with Wind Speed)", Math.Abs(model.AtmModule.REVC0).ToString(), true);
                else
                    WriteTableRow(writer, "Evaporative Heat Transfer", Math.Abs(model.AtmModule.REVC0).ToString(), true);

                // RCHC0 follows the same sign convention as REVC0: a negative value marks the
                // wind-speed-dependent label and Math.Abs strips the sign for display.
                if (model.AtmModule.RCHC0 < 0)
                    WriteTableRow(writer, "Convective Heat Transfer (Vary with Wind Speed)", Math.Abs(model.AtmModule.RCHC0).ToString(), true);
                else
                    WriteTableRow(writer, "Convective Heat Transfer", Math.Abs(model.AtmModule.RCHC0).ToString(), true);
            }

            // The minimum surface-layer absorption fraction is listed only for submodel 4 combined
            // with IASWRAD 3. Every other combination omits this category entirely.
            if (model.ISTOPT[2] == 4 && model.AtmModule.IASWRAD == 3) {
                WriteTableCategoryRow(writer, "Solar Radiation Absorbed in the Surface Layer");
                WriteTableRow(writer, "Minimum Fraction Absorbed in the Top Layer", model.AtmModule.FSWRATF.ToString(), true);
            }

            // The extinction-coefficient block is used when IASWRAD is 3 and ISTOPT[2] is either 1
            // or 4. Any other combination falls through to the GVC check below, or writes nothing
            // for light extinction.
            bool useLightExtinction = model.ISTOPT[2] == 4 && model.AtmModule.IASWRAD == 3 || model.ISTOPT[2] == 1 && model.AtmModule.IASWRAD == 3;
            if (useLightExtinction) {
                // In this block SWRATNF is labelled as the background coefficient, whereas the GVC
                // branch below shows the same field as the fast coefficient.
                WriteTableCategoryRow(writer, "Light Extinction Coefficients in Units of  1/m per g/m\u00b3  Unless Otherwise Specified  (EFDC+)");

                WriteTableRow(writer, "Background", model.AtmModule.SWRATNF.ToString(), true);

                // The TSS extinction row is added only when the sediment model is on, so a model
                // without sediment skips it even though KeTSS still has a value.
                if (model.IsSedimentOn)
                    WriteTableRow(writer, "Light Extinction for TSS", model.AtmModule.KeTSS.ToString(), true);

                // Inside this block useLightExtinction is already true, so whether the
                // water-quality extinction factors are written is decided by IsWaterQualityOn
                // alone.
                if (model.IsWaterQualityOn && useLightExtinction) {
                    WaterQualityModule wqModule = model.WQModule;
                    WriteTableCategoryRow(writer, "Water Quality Related Light Extinction Factors");
                    WriteTableRow(writer, "Coefficient for DOM", wqModule.KeDOC.ToString(), true);
                    WriteTableRow(writer, "Coefficient for Chl-a", wqModule.KeChl.ToString(), true);
                    WriteTableRow(writer, "Coefficient for POC", wqModule.KePOC.ToString(), true);
                    WriteTableRow(writer, "Chl-a Exponent", wqModule.KeChle.ToString(), true);
                }
            }
            else if (model.ISTOPT[2] == 1 || model.AtmModule.IASWRAD == 2) {
                // This branch is reached only when useLightExtinction is false and either
                // ISTOPT[2] is 1 or IASWRAD is 2. For example, submodel 1 with IASWRAD 2 lands
                // here, and so does submodel 4 with IASWRAD 2, because the second test alone
                // satisfies the condition.
                WriteTableCategoryRow(writer, "Light Extinction Options (Original GVC)");
                WriteTableRow(writer, "Fast Coefficient", model.AtmModule.SWRATNF.ToString(), true);
                WriteTableRow(writer, "Slow Coefficient", model.AtmModule.SWRATNS.ToString(), true);
                // FSWRATF is shown here as the fast-attenuated fraction, while the submodel 4
                // branch above labels the same field as the minimum fraction absorbed in the top
                // layer.
                WriteTableRow(writer, "Fraction Attenuated Fast", model.AtmModule.FSWRATF.ToString(), true);
            }

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Writes a fixed two-row solar radiation table. Unlike the surface heat exchange section,
        /// it prints KeTSS and FSWRATF without checking ISTOPT, IASWRAD or whether sediment is on.
        /// </summary>
        public static string TemperatureHeatExchangeReport(Model model, bool isSeparated = true)
        {
            AtmosphericModule mod = model.AtmModule;
            StringWriter writer = new StringWriter();

            if (isSeparated)
                WriteReportHeader(writer, "Temperature", isSeparated);
            else
                WriteReportHeader(writer, "Temperature - Heat Exchange", isSeparated);

            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Solar Radiation");
            WriteTableRow(writer, "Light Extinction for TSS (1/m per g/m\u00b3)", model.AtmModule.KeTSS.ToString(), true);
            WriteTableRow(writer, "Min. Fraction of Solar Radiation Absorbed in the Top Layer", model.AtmModule.FSWRATF.ToString(), true);

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Wraps the temperature initial-condition statistics in a single table under an "Initial
        /// Conditions" category.
        /// </summary>
        public static string TemperatureICReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();

            if (isSeparated)
                WriteReportHeader(writer, "Temperature", isSeparated);
            else
                WriteReportHeader(writer, "Temperature - IC", isSeparated);

            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Initial Conditions");
            // includeTableTags is false because this method already writes the surrounding table
            // tags, so the statistics rows are placed inside that table.
            writer.WriteLine(TemperatureICStatistics(model, includeTableTags: false, isVerbose: true));
            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Summarises the temperature boundary data: the atmospheric series count, the temperature
        /// series count when a temperature module exists, and the ice options.
        /// </summary>
        public static string TemperatureBCReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();

            if (isSeparated)
                WriteReportHeader(writer, "Temperature", isSeparated);
            else
                WriteReportHeader(writer, "Temperature - BC", isSeparated);

            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Atmospheric");
            WriteTableRow(writer, "Atmospheric", model.NASER.ToString(), true);

            if (model.TempModule != null) {
                WriteTableCategoryRow(writer, "Temperature");
                // A null TSER collection is reported as "0" rather than failing on Count.
                WriteTableRow(writer, "Temperature", model.TSER is null ? "0" : model.TSER.Count.ToString(), true);
            }

            WriteTableCategoryRow(writer, "Ice Options");
            // iceString stays empty when ice is off, or when ISICE is outside 0 to 4. In those
            // cases the "Ice Computational Option" row is still written, but with an empty value.
            string iceString = "";
            if (model.IsIceOn) {
                switch (model.ISICE) {
                    case 0: iceString = "Disable Ice Model"; break;
                    case 1: iceString = "External Ice Time Series (ISER & ICERMAP)"; break;
                    case 2: iceString = "Specified ON/OFF Ice Cover"; break;
                    case 3: iceString = "Heat Couple Ice Model"; break;
                    case 4: iceString = "Heat Coupled Ice Model with Frazil Transport"; break;
                }
            }

            WriteTableRow(writer, "Ice Computational Option", iceString, true);
            // The ice time series count is written whether or not the ice model is on.
            WriteTableRow(writer, "Ice Time Series", model.NISER.ToString(), true);

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Builds the dye/age section. A null model or a null dye module returns an empty string,
        /// so the caller receives no header, table or footer at all.
        /// </summary>
        public static string DyeReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.DyeModule == null) {
                return string.Empty;
            }

            // Statistics is run on the IC data before ICStats is read on the next statement, so
            // these two calls must stay in this order.
            model.DyeModule.Statistics(model.DyeModule.IC);

            // The initial-condition statistics HTML is built before the writer exists and is
            // written later, just after the "Initial Condition" category row.
            string icStatistics = model.DyeModule == null ? "N/A" : ClassICStatistics(model.DyeModule, "Dye", "mg/L", model.DyeModule.ICStats, model.DyeModule.Classes,
                                                                                      model.IsDyeOn, true);

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Dye/Age", isSeparated);
            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "General Information");
            WriteTableRow(writer, "Number of dye classes", model.DyeModule.Classes.Count.ToString(), true);

            int dyeTypeClassCount = 0;
            int ageTypeClassCount = 0;
            // Classes whose ITYPE is 0 or 1 count as dye, and any other value counts as age. For
            // example, ITYPE values 0, 1 and 2 give two dye classes and one age class.
            foreach (var dyeClass in model.DyeModule.Classes) {
                if (dyeClass.ITYPE == 0 || dyeClass.ITYPE == 1)
                    dyeTypeClassCount++;
                else
                    ageTypeClassCount++;
            }
            // Each type row is omitted when its count is zero, so a model with only dye classes
            // shows no age row.
            if (dyeTypeClassCount > 0)
                WriteTableRow(writer, "Dye (Conservative or Non-Conservative)", dyeTypeClassCount.ToString(), true);
            if (ageTypeClassCount > 0)
                WriteTableRow(writer, "Age (Use the Dye Constituent for Age of Water)", ageTypeClassCount.ToString(), true);

            WriteTableCategoryRow(writer, "Initial Condition");
            writer.WriteLine(icStatistics);

            WriteTableCategoryRow(writer, "Boundary Time Series Data");
            // A missing DSER collection is shown as "0".
            WriteTableRow(writer, "Number of Dye Series", model.DyeModule != null && model.DSER != null ? model.DSER.Count.ToString() : "0", true);

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");

            return writer.ToString();
        }

        /// <summary>
        /// Builds the sediment section. It first chooses a text for each option according to
        /// whether sediment is on and whether NSEDFLUME selects the original approach (zero or
        /// less) or SEDZLJ (positive). It then writes the rows, with several of them appearing only
        /// for one approach.
        /// </summary>
        public static string SedimentReport(Model model, bool isSeparated = true)
        {
            SedimentModule mod = model.SedimentModule;

            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Sediments", isSeparated);
            writer.WriteLine("<table>");

            // Every option starts as "Not Active", so when sediment is off each of these rows
            // keeps that text.
            string transportOption = "Not Active", armorOption = "Not Active", bedLoadOption = "Not Active", morphologyOption = "Not Active", consolidationOption = "Not Active";

            if (model.IsSedimentOn) {
                // NSEDFLUME of zero or less selects the original approach. A positive value
                // selects SEDZLJ, and that value is printed in brackets after the approach name.
                if (model.SedimentBed.NSEDFLUME <= 0) {
                    transportOption = "Original Sediment Transport Approach";

                    // Bed load settings are read from the class at index NSED; for example, with
                    // NSED = 2 this is the third class. They are read only when NSND is positive
                    // and that class has IBEDLD above zero.
                    if (model.NSND > 0 && mod.Classes != null && mod.Classes[model.NSED].IBEDLD > 0) {
                        var ss = mod.Classes[model.NSED];
                        // An ISBDLD outside 0 to 3 leaves bedLoadOption at "Not Active".
                        if (ss.ISBDLD == 0)
                            bedLoadOption = "Constant Phi";
                        else if (ss.ISBDLD == 1)
                            bedLoadOption = "van Rijn";
                        else if (ss.ISBDLD == 2)
                            bedLoadOption = "Modified Engelund and Hansen";
                        else if (ss.ISBDLD == 3)
                            bedLoadOption = "Wu Wang Jia";
                    }

                    // An ISNDAL outside 0 to 2 leaves armorOption at "Not Active".
                    switch (model.SedORG.ISNDAL) {
                        case 0:
                            armorOption = "No Armoring";
                            break;
                        case 1:
                            armorOption = "Garcia and Parker";
                            break;
                        case 2:
                            armorOption = "Active - Parent";
                            break;
                    }

                    morphologyOption = model.IsMorphologyOn ? "Active Bed" : "Constant Bed";
                    // Any IBMECH above zero is reported as active consolidation; zero or below
                    // means constant porosity.
                    consolidationOption = model.SedORG.IBMECH > 0 ? "Active" : "Constant Porosity";
                }
                else {
                    transportOption = "SEDZLJ Sediment Transport Approach [" + model.SedimentBed.NSEDFLUME.ToString() + "]";
                    // Each SEDZLJ option checks SedZLJ for null first, so a missing SEDZLJ object
                    // reports bed load and morphology as "Not Active".
                    bedLoadOption = model.SedZLJ != null && model.SedZLJ.NCALC_BL > 0 ? "Active" : "Not Active";
                    morphologyOption = model.SedZLJ != null && model.SedZLJ.IMORPH > 0 ? "Active" : "Not Active";
                    // In the SEDZLJ path armorOption holds the core-field description, which is
                    // written later under the "SEDZLJ Core Field" label instead of "Bed Armoring".
                    armorOption = model.SedZLJ != null && model.SedZLJ.VAR_BED > 0 ? "Spatially Varying" : "Single Core";
                }
            }

            // The erosion cell map text is computed even when sediment is off, so that row always
            // reflects ISBEDMAP.
            string erosionCellsOption = model.SedimentBed.ISBEDMAP > 0 ? "User Defined Bed Map" : "All Cells Active";

            WriteTableCategoryRow(writer, "Sediment Transport Options");
            WriteTableRow(writer, "Sediment Module", transportOption, true);

            // The start time is formatted with three decimals; for example, 1.5 days prints as
            // "1.500".
            WriteTableRow(writer, "Time to Start Sediment Transport (days)", model.SedimentBed.SEDSTART.ToString("F3"), true);

            WriteTableRow(writer, "Erosion/Deposition Time Step (seconds)", model.SedimentBed.SEDSTEP.ToString(), true);

            WriteTableRow(writer, "Active Erosion/Deposition Cell Map", erosionCellsOption, true);

            // For SEDZLJ, classes 0 to NSXD-1 are split by grain size instead of using NSED and
            // NSND. A class whose D50 is below Bedload_Cutoff counts as cohesive, and the rest as
            // non-cohesive. For example, with D50 values of 10, 200 and 500 and a cutoff of 100,
            // this gives 1 cohesive and 2 non-cohesive classes.
            if (model.SedimentBed.NSEDFLUME > 0) {
                int numBedloads = 0;
                int numCohesives = 0;

                for (int n = 0; n < model.NSXD; n++) {
                    if (mod.Classes[n].D50 < model.SedZLJ.Bedload_Cutoff) { numCohesives++; }
                }

                WriteTableRow(writer, "Number of Cohesives", model.IsCohesiveOn ? numCohesives.ToString() : "N/A", true);
                WriteTableRow(writer, "Number of Non-Cohesives", model.IsCohesiveOn ? (model.NSXD - numCohesives).ToString() : "N/A", true);
            }
            else {
                // In the original approach the counts come directly from NSED and NSND, each shown
                // only when its own flag is on and "N/A" otherwise.
                WriteTableRow(writer, "Number of Cohesives", model.IsCohesiveOn ? model.NSED.ToString() : "N/A", true);
                WriteTableRow(writer, "Number of Non-Cohesives", model.IsNoncohesiveOn ? model.NSND.ToString() : "N/A", true);
            }

            WriteTableRow(writer, "Number of Sediment Bed Layers", model.KB.ToString(), true);

            // An NSEDFLUME of 1 or 2 initialises the bed from cores, and 3 from the listed input
            // files. Any other value, including the original approach, writes no initialisation
            // row.
            if (model.SedimentBed.NSEDFLUME == 1 || model.SedimentBed.NSEDFLUME == 2)
                WriteTableRow(writer, "Sediment Bed Initialization Approach", "Defined by Cores and Core Field", true);
            else if (model.SedimentBed.NSEDFLUME == 3)
                WriteTableRow(writer, "Sediment Bed Initialization Approach", "Defined by SEDB, BEDLAY, BEDBDN AND BEDDDN", true);

            // An NSEDFLUME of 1 uses the lookup-table erosion rate, while 2 or 3 use the computed
            // power-law rate. Other values omit the row.
            if (model.SedimentBed.NSEDFLUME == 1)
                WriteTableRow(writer, "Erosion Rate Approach", "Lookup Table (SNL/EE8.x)", true);
            else if (model.SedimentBed.NSEDFLUME == 2 || model.SedimentBed.NSEDFLUME == 3)
                WriteTableRow(writer, "Erosion Rate Approach", "Computed erosion rates  E = A*Tau**n", true);

            WriteTableRow(writer, "Bed Morphology", morphologyOption, true);
            WriteTableRow(writer, "Bedload", bedLoadOption, true);

            // The original approach lists armoring and consolidation. SEDZLJ lists the core field
            // and, when SedZLJ exists, the minimum depth for tau updates; the shear category count
            // is added only when NSEDFLUME is 1.
            if (model.SedimentBed.NSEDFLUME <= 0) {
                WriteTableRow(writer, "Bed Armoring", armorOption, true);
                WriteTableRow(writer, "Bed Consolidation", consolidationOption, true);
            }
            else {
                WriteTableRow(writer, "SEDZLJ Core Field", armorOption, true);

                if (model.SedZLJ != null) {
                    WriteTableRow(writer, "Minimum Water Depth for Tau Updates (meters)", model.SedZLJ.HPMIN.ToString(), true);

                    if (model.SedimentBed.NSEDFLUME == 1)
                        WriteTableRow(writer, "Number of Shear Catagories", model.SedZLJ.ITBM.ToString(), true);
                }
            }

            WriteTableCategoryRow(writer, "Time Series Data");

            // SEDZLJ reports one sediment series count from SDSER, whereas the original approach
            // reports SDSER as cohesive and SNSER as non-cohesive series.
            if (model.SedimentBed.NSEDFLUME > 0)
                WriteTableRow(writer, "Number of Sediment Series", model.SDSER.Count.ToString(), true);
            else {
                WriteTableRow(writer, "Number Cohesive Series", model.SDSER.Count.ToString(), true);
                WriteTableRow(writer, "Number Non-cohesive Series", model.SNSER.Count.ToString(), true);
            }

            writer.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");

            return writer.ToString();
        }

        /// <summary>
        /// Builds the chemical fate section from the toxic module: the contaminant count, the
        /// kinetic and bed time steps, the series count, and four yes/no rows for atmospheric
        /// deposition.
        /// </summary>
        public static string ToxicReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Chemical Fate and Transport", isSeparated);
            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Contaminant Options");
            WriteTableRow(writer, "Number of Chemical Fate and Transport Contaminants", model.ToxicModule.NTOX.ToString(), true);
            WriteTableRow(writer, "Kinetic Time Step (seconds)", model.ToxicModule.TOXSTEPW.ToString(), true);
            WriteTableRow(writer, "Bed Processes Time Step (seconds)", model.ToxicModule.TOXSTEPB.ToString(), true);

            WriteTableCategoryRow(writer, "Time Series Data");
            WriteTableRow(writer, "Number of Contaminant Series", model.TXSER.Count.ToString(), true);

            WriteTableCategoryRow(writer, "Atmospheric Deposition");
            // The same counter is reset to zero before each of the four passes over the first NTOX
            // classes. Each deposition row only reports whether any class met its test.
            int dryCount = 0;
            for (int n = 0; n < model.NTOX; n++) {
                // A class counts as using constant dry deposition when ITXDRY is not 1 and TXDRY
                // is positive. For example, ITXDRY = 2 with TXDRY = 0.2 counts here and also in
                // the time-varying pass below, so both rows can read "Yes".
                if (model.ToxicModule.Classes[n].ITXDRY != 1 && model.ToxicModule.Classes[n].TXDRY > 0.0) { dryCount++; }
            }
            WriteTableRow(writer, "Constant Dry Deposition Flux Used", dryCount > 0 ? "Yes" : "No", true);
            dryCount = 0;
            for (int n = 0; n < model.NTOX; n++) {
                // Any positive ITXDRY counts as time-varying dry deposition, whatever the value of
                // TXDRY.
                if (model.ToxicModule.Classes[n].ITXDRY > 0) { dryCount++; }
            }
            WriteTableRow(writer, "Time Varying Dry Deposition Fluxes Used", dryCount > 0 ? "Yes" : "No", true);
            dryCount = 0;
            for (int n = 0; n < model.NTOX; n++) {
                // Wet deposition uses the same rule as dry: the constant case needs ITXWET other
                // than 1 together with a positive TXWET.
                if (model.ToxicModule.Classes[n].ITXWET != 1 && model.ToxicModule.Classes[n].TXWET > 0.0) { dryCount++; }
            }
            WriteTableRow(writer, "Constant Wet Deposition Concentrations Used", dryCount > 0 ? "Yes" : "No", true);
            dryCount = 0;
            for (int n = 0; n < model.NTOX; n++) {
                if (model.ToxicModule.Classes[n].ITXWET > 0) { dryCount++; }
            }
            WriteTableRow(writer, "Time Varying Wet Deposition Concentrations Used", dryCount > 0 ? "Yes" : "No", true);

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");

            return writer.ToString();
        }

        /// <summary>
        /// Builds the water-quality summary. It counts the simulated parameters and biota, then
        /// lists the kinetic zone, rooted plant, benthic flux, initial-condition and boundary
        /// options.
        /// </summary>
        public static string WaterQualityReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Water Quality", isSeparated);
            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Kinetics");
            WriteTableRow(writer, "Option", Common.Utilities.GetDescription((WQKineticOption)model.WQModule.IWQLVL), true);


            // Count the nutrient, biota, and zooplankton classes turned on
            int count = 0;
            // count accumulates the active water-quality classes, the active phytoplankton classes
            // and all zooplankton classes. countNutrients gathers only the phytoplankton and
            // zooplankton, and it feeds the biota row.
            int countNutrients = 0;
            for(int i = 0; i < model.WQModule.Classes.Count; i++) { 
                if (model.WQModule.Classes != null) {
                    // Any positive ISTRWQ is counted and rewritten to 1, and any other value is
                    // rewritten to 0. For example, 2 becomes 1 and -1 becomes 0, so running this
                    // report changes the model's flags.
                    if (model.WQModule.Classes[i].ISTRWQ > 0) {
                        count++;
                        model.WQModule.Classes[i].ISTRWQ = 1;
                    }
                    else
                        model.WQModule.Classes[i].ISTRWQ = 0;
               }
            }

            if (model.PhytoModule.Classes != null) {
                foreach (PhytoplanktonClass cl in model.PhytoModule.Classes) {
                    count += cl.IsActive ? 1 : 0;
                    countNutrients += cl.IsActive ? 1 : 0; 
                }
            }
            // Every zooplankton class is counted, regardless of its IsActive flag.
            if (model.ZoopModule != null) {
                count += model.ZoopModule.Classes.Count;
                countNutrients += model.ZoopModule.Classes.Count; 
            }

            WriteTableRow(writer, "Total Number Parameters Simulated", count.ToString(), true);
            WriteTableRow(writer, "Kinetic Time Step (seconds)", model.WQModule.WQKDPT.ToString(), true);
            if (model.WQModule.IWQZONES == 0) {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Not Active (default zone = 1)", true);
            }
            else {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Active", true);
            }

            WriteTableCategoryRow(writer, "Biota");               
            WriteTableRow(writer, "Total Number Biota Classes Simulated", countNutrients.ToString(), true);

            WriteTableCategoryRow(writer, "Rooted Plants and Epiphytes");
            WriteTableRow(writer, "RPEM Simulated", model.WQModule.ISRPEM == 0 ? "No" : "Yes", true);

            WriteTableCategoryRow(writer, "Sediment Nutrient Fluxes");
            // IWQBEN values 0, 1 and 2 each write one method row; any other value leaves the
            // category without a row.
            if (model.WQModule.IWQBEN == 0) {
                WriteTableRow(writer, "Computational Method", "Spatially & Temporally Constant", true);
            }
            else if (model.WQModule.IWQBEN == 1) {
                WriteTableRow(writer, "Computational Method", "Full Diagenesis Model", true);
            }

            if (model.WQModule.IWQBEN == 2) {
                WriteTableRow(writer, "Computational Method", "Specified Spatially/Temporally Varying Fluxes", true);
            }

            WriteTableCategoryRow(writer, "Initial Conditions");
            // Any IWQICI other than 0 or 1 is reported as horizontally and vertically varying.
            if (model.WQModule.IWQICI == 0) {
                WriteTableRow(writer, "Initialization Approach", "Spatially Constant", true);
            }
            else if (model.WQModule.IWQICI == 1) {
                WriteTableRow(writer, "Initialization Approach", "Horizontally Varying, Depth Averaged", true);
            }
            else {
                WriteTableRow(writer, "Initialization Approach", "Horizontally and Vertically Varying", true);
            }

            WriteTableCategoryRow(writer, "Boundary Conditions");
            WriteTableRow(writer, "Number of Time Series", model.WQModule.CWQSR.Count.ToString(), true);

            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Builds the biota section. A summary table of class counts comes first, followed by a
        /// separate detail table for each group that has classes.
        /// </summary>
        public static string BiotaReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Biota", isSeparated);


            // Algae are counted by the IsActive flag, while zooplankton and shellfish count every
            // class, and a null module counts as zero. For example, 3 active algae, 2 zooplankton
            // and no shellfish module give a total of 5 classes.
            int algaeCount = model.PhytoModule.Classes.Where(p => p.IsActive).Count();
            int zoopCount = model.ZoopModule == null ? 0 : model.ZoopModule.Classes.Count;
            int shellfishCount = model.SFLModule == null ? 0 : model.SFLModule.Classes.Count;
            int totalCount = algaeCount + zoopCount + shellfishCount;

            writer.WriteLine("<table>");
            WriteTableRow(writer, "Total Biota Species", $"{totalCount} classes", true);
            WriteTableRow(writer, "Algae and Macrophytes", algaeCount > 0 ? $"{algaeCount} classes" : "Not simulated", true);
            WriteTableRow(writer, "Zooplankton", zoopCount > 0 ? $"{zoopCount} classes" : "Not simulated", true);
            WriteTableRow(writer, "Shellfish", shellfishCount > 0 ? $"{shellfishCount} classes" : "Not simulated", true);
            WriteTableRow(writer, "Rooted Plants and Epiphytes", model.WQModule.ISRPEM == 0 ? "Not simulated" : "Simulated", true);
            writer.WriteLine("</table>");

            // This four-column header is shared by the zooplankton and shellfish tables. The algae
            // table writes its own five-column header that adds a Mobile column.
            string table1HtmlTemplate = @"<tr><th>Class</th><th>Name</th><th>Units</th><th>Active</th></tr>";

            if (model.PhytoModule.Classes != null && algaeCount > 0) {
                writer.WriteLine("<hr/><h2><b>Algae and Macrophytes</b></h2>");
                writer.WriteLine("<table>");
                writer.WriteLine("<tr><th>Class</th><th>Name</th><th>Units</th><th>Mobile</th><th>Active</th></tr>");
                // Inactive algae are skipped, but n + 1 keeps each class's 1-based position, so
                // the numbers shown can have gaps. For example, if only the first and third
                // classes are active, the rows show 1 and 3. Every row written here shows "Yes" in
                // the Active column.
                for (int n = 0; n < model.PhytoModule.Classes.Count; n++) {
                    var cls = model.PhytoModule.Classes[n];
                    if (!cls.IsActive) continue;
                    // A mobility_flag of 0 is shown as "No", and any other value as "Yes".
                    writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>", n + 1, cls.Name, cls.Units.Abbr, cls.mobility_flag == 0 ? "No" : "Yes", cls.IsActive ? "Yes" : "No");
                }
                writer.WriteLine("</table>");
            }

            if (model.ZoopModule != null && zoopCount > 0) {
                writer.WriteLine("<hr/><h2><b>Zooplankton</b></h2>");
                writer.WriteLine("<table>");
                writer.WriteLine(table1HtmlTemplate);
                // Every zooplankton class is listed, active or not, and its state appears in the
                // Active column.
                for (int n = 0; n < zoopCount; n++) {
                    var cls = model.ZoopModule.Classes[n];
                    writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", n + 1, cls.Name, cls.Units.Abbr, cls.IsActive ? "Yes" : "No");
                }
                writer.WriteLine("</table>");
            }

            if (model.SFLModule != null && shellfishCount > 0) {
                writer.WriteLine("<hr/><h2><b>Shellfish</b></h2>");
                writer.WriteLine("<table>");
                writer.WriteLine(table1HtmlTemplate);
                // Shellfish rows follow the zooplankton pattern, listing all classes with their
                // active state.
                for (int n = 0; n < shellfishCount; n++) {
                    var cls = model.SFLModule.Classes[n];
                    writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", n + 1, cls.Name, cls.Units.Abbr, cls.IsActive ? "Yes" : "No");
                }
                writer.WriteLine("</table>");
            }

            if (isSeparated) {
                WriteReportFooter(writer);
            }
            else {
                writer.WriteLine("<hr>");
            }

            return writer.ToString();
        }

        /// <summary>
        /// Writes the nutrient options: the phosphate sorption approach, then the elevation
        /// adjustment approach for dissolved oxygen.
        /// </summary>
        public static string WQNutrientReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "Water Quality Nutrients", isSeparated);

            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Sorption Option");
            // An IWQSRP outside 0 to 2 writes no sorption row.
            if (model.WQModule.IWQSRP == 0) {
                WriteTableRow(writer, "Options", "None", true);
            }
            else if (model.WQModule.IWQSRP == 1) {
                WriteTableRow(writer, "Options", "Total Active Metal (TAM) Based", true);
            }
            else if (model.WQModule.IWQSRP == 2) {
                WriteTableRow(writer, "Options", "Cohesive Sediment Based", true);
            }

            // IDOSELE 0, 1 or 2 each write a named approach row, and any other value writes none.
            if (model.WQModule.IDOSELE == 0) { 
                WriteTableRow(writer, "Elevation Adjusment Approach", "Not used", true);
            }
            else if (model.WQModule.IDOSELE == 1) { 
                WriteTableRow(writer, "Elevation Adjusment Approach", "Chapra et al. (1997)", true);
            }
            else if (model.WQModule.IDOSELE == 2) { 
                WriteTableRow(writer, "Elevation Adjusment Approach", "Zison et al. (1978)", true);
            }
            // A second row under the same label always follows and shows the DOELEV value, so with
            // IDOSELE between 0 and 2 the label appears twice.
            WriteTableRow(writer, "Elevation Adjusment Approach", model.WQModule.DOELEV.ToString(), true);
            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Writes the general water-quality options: point source loading, the boundary series
        /// count, reaeration and dissolved oxygen saturation.
        /// </summary>
        public static string WQOptionsReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WriteReportHeader(writer, "General Options", isSeparated);

            writer.WriteLine("<table>");
            WaterQualityModule wqModule = model.WQModule;

            WriteTableCategoryRow(writer, "Water Quality Point Source Loading");
            // An IWQPSL outside 0 to 2 writes no point source row.
            if (wqModule.IWQPSL == 0) {
                WriteTableRow(writer, "Options", "Use CONSTANT Point Source Loads", true);
            }
            else if (wqModule.IWQPSL == 1) {
                WriteTableRow(writer, "Options", "Use Time Variable Point Source MASS Loadings", true);
            }
            else if (wqModule.IWQPSL == 2) {
                WriteTableRow(writer, "Options", "Use Time Variable Point Source CONCENTRATIONS", true);
            }

            WriteTableCategoryRow(writer, "Boundary Conditions");
            WriteTableRow(writer, "Number of Time Series", model.WQModule.CWQSR.Count.ToString(), true);

            WriteTableCategoryRow(writer, "Reaeration Options");
            string reaOption;
            // Unlike the if chains in this section, this switch has a default case, so an IWQKA
            // outside 0 to 5 still writes a row reading "Unknown".
            switch (wqModule.IWQKA) {
                case 0: reaOption = "Constant reaeration (WQKRO), no wind reaeration"; break;
                case 1: reaOption = "Constant reaeration (WQKRO) plus wind reaeration"; break;
                case 2: reaOption = "O'Connor-Dobbins (1958) formula"; break;
                case 3: reaOption = "Owens & Gibbs (1964) formula"; break;
                case 4: reaOption = "Owens & Gibbs Modifed formula (see code)"; break;
                case 5: reaOption = "3.7 * WaterSpeed / LayerThickness "; break;
                default: reaOption = "Unknown"; break;
            }
            WriteTableRow(writer, "Reaeration Option", reaOption, true);
            // The reaeration constant is read from KineticZones at [1, 0].
            WriteTableRow(writer, "Reaeration Constant", wqModule.KineticZones[1, 0].ToString(), true);
            WriteTableRow(writer, "Reaeration Adjustment Factor", wqModule.ReaAdj.ToString(), true);

            WriteTableCategoryRow(writer, "DO Saturation Options");
            // An IDOSFRM outside 0 to 2 writes no saturation row.
            if (wqModule.IDOSFRM == 0) {
                WriteTableRow(writer, "Staturation Formulation", "Garcia and Gordon(1992)", true);
            }
            else if (wqModule.IDOSFRM == 1) {
                WriteTableRow(writer, "Staturation Formulation", "Chapra et al. (1997)", true);
            }
            else if (wqModule.IDOSFRM == 2) {
                WriteTableRow(writer, "Staturation Formulation", "Genet et al. (1974)", true);
            }
            writer.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(writer);
            else
                writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Writes the kinetics section: class counts by kind, water column options, phosphate
        /// sorption, and the solar radiation source used for photosynthesis.
        /// </summary>
        public static string WQKineticsReport(Model model, bool isSeparated = true)
        {
            StringWriter writer = new StringWriter();
            WaterQualityModule wqModule = model.WQModule;

            WriteReportHeader(writer, "Kinetics", isSeparated);

            writer.WriteLine("<table>");

            WriteTableCategoryRow(writer, "Global Kinetic Options");

            //Count the nutrient, biota, and zooplankton classes turned on
            int count = 0;
            int countNutrients = 0;
            // This loop uses the same counting and 0/1 rewrite of ISTRWQ as WaterQualityReport, so
            // the COD check further down reads a flag that has already been normalised.
            for (int i = 0; i < wqModule.Classes.Count; i++) {
                if (wqModule.Classes != null) {
                    if (wqModule.Classes[i].ISTRWQ > 0) {
                        count++;
                        wqModule.Classes[i].ISTRWQ = 1;
                    }
                    else
                        wqModule.Classes[i].ISTRWQ = 0;
                }
            }
            // Count the number of nutrient and biota classes active
            WriteTableRow(writer, "Number Nutrients Simulated", count.ToString(), true);
            

            // count is reused for several tallies. Here it counts active phytoplankton with a
            // non-zero mobility_flag, and the result is kept in mobileCount to decide whether the
            // PAR row appears.
            count = 0;
            if (model.PhytoModule.Classes != null) {
                foreach (PhytoplanktonClass cl in model.PhytoModule.Classes) {
                    if (cl.IsActive && cl.mobility_flag != 0) {
                        count++;
                    }
                }
            }
            WriteTableRow(writer, "Number of Mobile Biota Classes", count.ToString(), true);
            int mobileCount = count;

            // Attached biota are the active phytoplankton whose mobility_flag is 0, so together
            // with the mobile count this covers every active class.
            count = 0;
            if (model.PhytoModule.Classes != null) {
                foreach (PhytoplanktonClass cl in model.PhytoModule.Classes) {
                    if (cl.IsActive && cl.mobility_flag == 0) {
                        count++;
                    }
                }
            }
            WriteTableRow(writer, "Number of Attached Biota Classes", count.ToString(), true);

            count = 0;
            if (model.ZoopModule != null) {
                // All zooplankton classes are counted, as in the other reports.
                count += model.ZoopModule.Classes.Count;
            }
            WriteTableRow(writer, "Number of Zooplankton Classes", count.ToString(), true);

            // Water column kinetics
            WriteTableCategoryRow(writer, "Water Column Kinetics");
            WriteTableRow(writer, "Option", Common.Utilities.GetDescription((WQKineticOption)wqModule.IWQLVL), true);
            WriteTableRow(writer, "Kinetic Time Step (seconds)", wqModule.WQKDPT.ToString(), true);
            if (wqModule.IWQZONES == 0) {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Not Active (default zone = 1)", true);
            }
            else {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Active", true);
                // The number of kinetic zones is listed only when zones are active.
                WriteTableRow(writer, "Number of Water Column Kinetic Zones", wqModule.NWQZ.ToString(), true);
            }           

            // The flag of the class at index 15 decides whether the COD decay row is written, so
            // the class list must hold at least 16 entries.
            if (wqModule.Classes[15].ISTRWQ > 0) {
                WriteTableRow(writer, "COD Decay Rate (1/Day)", wqModule.KineticZones[5, 0].ToString(), true);
            }
            // The PAR fraction is shown here only when at least one mobile class is active. It is
            // written again unconditionally under the solar radiation category, so it can appear
            // twice.
            if (mobileCount > 0) {
                WriteTableRow(writer, "Photosynthetically Active Fraction of Solar Radiation (PAR)", model.WQModule.PARadj.ToString(), true);
            }

            // These are three separate checks rather than an else chain, so at most one matches,
            // and an IWQSRP outside 0 to 2 writes no sorption row.
            if (wqModule.IWQSRP == 0) { 
                WriteTableRow(writer, "Phosphate Sorption Option", "None", true);
            }
            if (wqModule.IWQSRP == 1) {
                WriteTableRow(writer, "Phosphate Sorption Option", "Total Active Metal", true);
            }
            if (wqModule.IWQSRP == 2) {
                WriteTableRow(writer, "Phosphate Sorption Option", "Suspended Sediment Based", true);
            }

            WriteTableCategoryRow(writer, "Solar Radiation Option for Photosynthesis");
            // An IWQSUN outside 0 to 3 writes no source row, but the daily average and PAR rows
            // below are still written.
            if (wqModule.IWQSUN == 0) {
                WriteTableRow(writer, "Source", "Constant", true);
            }
            else if (wqModule.IWQSUN == 1) {
                WriteTableRow(writer, "Source", "Read Daily Avg (SUNDAY.INP)", true);
            }
            else if (wqModule.IWQSUN == 2) {
                WriteTableRow(writer, "Source", "Use Solar Rad. in ASER.INP", true);
            }
            else if (wqModule.IWQSUN == 3) {
                WriteTableRow(writer, "Source", "Compute Daily Avg From ASER.INP", true);
            }

            WriteTableRow(writer, "Daily average (Langley/day)", model.WQModule.I0.ToString(), true);
            WriteTableRow(writer, "Fraction of solar radiation used (PAR)", model.WQModule.PARadj.ToString(), true);

            writer.WriteLine("</table>");

            if (isSeparated) {
                WriteReportFooter(writer);
            }
            else {
                writer.WriteLine("<hr>");
            }
            return writer.ToString();
        }



    }

}
