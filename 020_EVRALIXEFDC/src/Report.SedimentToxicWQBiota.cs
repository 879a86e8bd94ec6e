/*
 * Builds HTML fragments that summarize a model's sediment, chemical fate, eutrophication and biota
 * settings, with one static method per topic. Each method writes into its own StringWriter in the
 * same order: a header from WriteReportHeader, then one or more `<table>` blocks of category rows
 * and label/value rows, then either WriteReportFooter when isSeparated is true or a bare `<hr>`.
 * The `<hr>` ending lets several sections be joined into one page. The methods read the Model,
 * except WaterQualityReport, which also rewrites each water-quality class's ISTRWQ flag.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC;
using System;
using System.Linq;
using System.IO;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// NSEDFLUME splits the report into the original approach (zero or less) and SEDZLJ (above
        /// zero), and the same split later decides which rows are written.
        /// </summary>
        public static string SedimentReport(Model model, bool isSeparated = true)
        {
            var writer = new StringWriter();

            WriteReportHeader(writer, "Sediments", isSeparated);

            writer.WriteLine("<table>");

            // These defaults stay in place when IsSedimentOn is false, and the rows are still
            // written with them.
            var sedimentTransport = "Not Active";
            var armoring = "Not Active";
            var bedLoad = "Not Active";
            var morphology = "Not Active";
            var consolidation = "Not Active";

            var sediment = model.SedimentModule;

            if (model.IsSedimentOn)
            {
                if (model.SedimentBed.NSEDFLUME <= 0)
                {
                    sedimentTransport = "Original Sediment Transport Approach";
                    var nonCohesiveClasses = model.SedimentModule.ControlData.SedOrg.NonCohesives.Classes;
                    // The bedload label comes only from the first non-cohesive class. It is set
                    // only when NSND is positive, the class list exists and BedloadOption is
                    // positive. A PhiOption outside 0 to 3 leaves "Not Active".
                    if (model.NSND > 0 && nonCohesiveClasses != null && model.SedimentModule.ControlData.BedloadOption > 0)
                    {
                        var firstClass = nonCohesiveClasses[0];
                        if (firstClass.Bedload.PhiOption == 0)
                        {
                            bedLoad = "Constant Phi";
                        }
                        else if (firstClass.Bedload.PhiOption == 1)
                        {
                            bedLoad = "van Rijn";
                        }
                        else if (firstClass.Bedload.PhiOption == 2)
                        {
                            bedLoad = "Modified Engelund and Hansen";
                        }
                        else if (firstClass.Bedload.PhiOption == 3)
                        {
                            bedLoad = "Wu Wang Jia";
                        }
                    }

                    // An IsNdAl value other than 0, 1 or 2 leaves the label at "Not Active".
                    switch (model.SedimentModule.ControlData.SedOrg.Armoring.IsNdAl)
                    {
                        case 0:
                            armoring = "No Armoring";
                            break;
                        case 1:
                            armoring = "Garcia and Parker";
                            break;
                        case 2:
                            armoring = "Active - Parent";
                            break;
                    }

                    morphology = model.IsMorphologyOn ? "Active Bed" : "Constant Bed";
                    // Any IBMech above zero reports "Active"; zero or less reports "Constant
                    // Porosity".
                    consolidation = model.SedimentModule.ControlData.SedOrg.BedConsolidation.IBMech > 0 ? "Active" : "Constant Porosity";
                }
                else
                {
                    // The flume option is put into the label, so NSEDFLUME 2 gives "SEDZLJ
                    // Sediment Transport Approach [2]".
                    sedimentTransport = "SEDZLJ Sediment Transport Approach [" + model.SedimentBed.NSEDFLUME + "]";

                    // In SEDZLJ mode bedload is only on or off. It also needs a SedZLJ object,
                    // because a null one gives "Not Active" even when BedloadOption is set.
                    bedLoad = model.SedimentModule.SedZLJ != null && (model.SedimentModule.ControlData.BedloadOption > 0) ? "Active" : "Not Active";
                    morphology = model.IsMorphologyOn ? "Active" : "Not Active";
                    // The armoring variable holds the core-field label in this branch, and it is
                    // later written under "SEDZLJ Core Field" rather than "Bed Armoring".
                    armoring = (model.SedimentModule.SedZLJ != null) && (model.SedimentModule.SedZLJ.ControlData.CoreField.Icflag > 0) ? "Spatially Varying" : "Single Core";
                    


                }

            }

            var aae = model.SedimentModule.ControlData.HardBottomOption > 0 ? "User Defined Bed Map" : "All Cells Active";

            WriteTableCategoryRow(writer, "Sediment Transport Options");
            WriteTableRow(writer, "Sediment Module", sedimentTransport);
            // The start time is formatted with three decimals, so 1.5 days shows as "1.500".
            WriteTableRow(writer, "Time to Start Sediment Transport (days)", model.SedimentModule.ControlData.SedtranStart.ToString("F3"));
            WriteTableRow(writer, "Erosion/Deposition Time Step (seconds)", model.SedimentModule.ControlData.BedInteractionTimestep.ToString());
            WriteTableRow(writer, "Active Erosion/Deposition Cell Map", aae);
            // Number of sediment groups NON-COHESIVE
            // Number of sediment groups COHESIVE
            if (model.SedimentBed.NSEDFLUME > 0)
            {
                // In SEDZLJ mode each of the NSXD classes is sorted by effective diameter against
                // SizeCutoff. A diameter strictly below the cutoff counts as cohesive; a diameter
                // equal to or above it counts as non-cohesive. For example, with a cutoff of
                // 0.0001, diameters 0.00002 and 0.0002 give one of each. This block reads
                // SedZLJ.ControlData without a null check.
                var cohesiveCount = 0;
                var nonCohesiveCount = 0;
                for (int i = 0; i < model.NSXD; i++)
                {
                    if (sediment.Classes[i].EffectiveDiameter < model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff)
                        cohesiveCount++;
                    else
                        nonCohesiveCount++;
                }

                WriteTableRow(writer, "Number of Cohesives", cohesiveCount.ToString());
                WriteTableRow(writer, "Number of Non-Cohesives", nonCohesiveCount.ToString());
            }
            else
            {
                // In original mode the counts come from NSED and NSND, and each shows "N/A" when
                // its group is disabled. The cohesive row also counts as enabled when a SedZLJ
                // object exists and is enabled.
                WriteTableRow(writer, "Number of Cohesives", ((model.SedimentModule.SedZLJ != null && model.SedimentModule.SedZLJ.Enabled) || model.SedimentModule.SedOrg.Cohesives.Enabled) ? model.NSED.ToString() : "N/A");
                WriteTableRow(writer, "Number of Non-Cohesives", model.SedimentModule.SedOrg.NonCohesives.Enabled ? model.NSND.ToString() : "N/A");
            }
            WriteTableRow(writer, "Number of Sediment Bed Layers", model.KB.ToString());

            // Sediment Transport Initialization Approach
            if (model.SedimentBed.NSEDFLUME == 1 || model.SedimentBed.NSEDFLUME == 2)
            {
                // This row is written only for NSEDFLUME 1 or 2. The value 3 takes the next
                // branch, and any other value, including the original approach, writes no
                // initialization row.
                WriteTableRow(writer, "Sediment Bed Initialization Approach", "Defined by Cores and Core Field");
            }
            else if (model.SedimentBed.NSEDFLUME == 3)
            {
                WriteTableRow(writer, "Sediment Bed Initialization Approach", "Defined by SEDB, BEDLAY, BEDBDN AND BEDDDN");
            }

            // Erosion Rate Approach

            if (model.SedimentBed.NSEDFLUME == 1)
            {
                // NSEDFLUME 1 reports the lookup table, and 2 or 3 report the power-law form. Any
                // other value writes no erosion row.
                WriteTableRow(writer, "Erosion Rate Approach", "Lookup Table (SNL/EE8.x)");
            }
            else if (model.SedimentBed.NSEDFLUME == 2 || model.SedimentBed.NSEDFLUME == 3)
            {
                WriteTableRow(writer, "Erosion Rate Approach", "Computed erosion rates  E = A*Tau**n");
            }

            WriteTableRow(writer, "Bed Morphology", morphology);
            WriteTableRow(writer, "Bedload", bedLoad);

            // This is the same NSEDFLUME split as above, so the armoring and consolidation labels
            // are only shown for the original approach.
            if (model.SedimentBed.NSEDFLUME <= 0)
            {
                WriteTableRow(writer, "Bed Armoring", armoring);
                WriteTableRow(writer, "Bed Consolidation", consolidation);
            }
            else
            {
                WriteTableRow(writer, "SEDZLJ Core Field", armoring);
                if (model.SedimentModule.SedZLJ != null)
                {
                    WriteTableRow(writer, "Minimum Water Depth for Tau Updates (meters)", model.SedimentModule.SedZLJ.ControlData.MinShearDepth.ToString());
                    if (model.SedimentBed.NSEDFLUME == 1)
                    {
                        // The shear category count applies only to the lookup-table erosion mode,
                        // NSEDFLUME 1.
                        WriteTableRow(writer, "Number of Shear Catagories", model.SedimentModule.SedZLJ.ITBM.ToString());
                    }
                }
                

                
            }
            WriteTableCategoryRow(writer, "Time Series Data");
            if (model.SedimentBed.NSEDFLUME > 0)
            {
                // SEDZLJ mode reports one combined series count from SDSER, while original mode
                // reports SDSER as cohesive and SNSER as non-cohesive. Because of the
                // null-conditional, a null list passes a null value to WriteTableRow.
                WriteTableRow(writer, "Number of Sediment Series", model.SDSER?.Count.ToString());
            }
            else
            {
                WriteTableRow(writer, "Number Cohesive Series", model.SDSER?.Count.ToString());
                WriteTableRow(writer, "Number Non-Cohesive Series", model.SNSER?.Count.ToString());
            }
            writer.WriteLine("</table>");
            // Without separation, the fragment ends with a rule so the next section can follow
            // directly on the same page.
            if (isSeparated) WriteReportFooter(writer);
            else writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// Each deposition row is a yes/no flag, set by one pass over ClassCount classes that asks
        /// whether any class matches that row's rule.
        /// </summary>
        public static string ToxicReport(Model model, bool isSeparated = true)
        {
            var writer = new StringWriter();
            WriteReportHeader(writer, "Chemical Fate and Transport", isSeparated);
            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Contaminant Options");
            WriteTableRow(writer, "Number of Chemical Fate and Transport Contaminants", model.ChemFate.Classes.Count.ToString());
            WriteTableRow(writer, "Kinetic Time Step (seconds)", model.ChemFate.ControlData.KineticTimeStep.ToString());
            WriteTableRow(writer, "Bed Processes Time Step (seconds)", model.ChemFate.ControlData.DiffusiveTimeStep.ToString());
            WriteTableCategoryRow(writer, "Time Series Data");
            WriteTableRow(writer, "Number of Contaminant Series", model.TXSER.Count.ToString());
            WriteTableCategoryRow(writer, "Atmospheric Deposition");

            int s;

            // A class counts as a constant dry flux when its DryDepositionOption is not 1 and its
            // DryConstant is positive. Option 1 with DryConstant 0.5 counts only as time varying.
            // Option 2 with DryConstant 0.5 counts as both, so both rows can say "Yes".
            int count = 0;
            for (s = 0; s < model.ChemFate.ClassCount; s++)
            {
                if (model.ChemFate.Classes[s].AtmosphericDeposition.DryDepositionOption != 1)
                {
                    var constant = model.ChemFate.Classes[s].AtmosphericDeposition.DryConstant;
                    if (constant > 0d) count++;
                }
            }

            WriteTableRow(writer, "Constant Dry Deposition Flux Used", count > 0 ? "Yes" : "No");
            // The counter is reset so the time-varying pass starts from zero.
            count = 0;
            for (s = 0; s < model.ChemFate.ClassCount; s++)
            {
                // Any positive option counts as time varying, and that includes option 2, which
                // may also have counted as constant above.
                if (model.ChemFate.Classes[s].AtmosphericDeposition.DryDepositionOption > 0) // time varying
                {
                    count++;
                }
            }

            WriteTableRow(writer, "Time Varying Dry Deposition Fluxes Used", count > 0 ? "Yes" : "No");

            // Wet deposition uses the same rule as dry, with WetDepositionOption and WetConstant.
            var constantCount = 0;
            for (s = 0; s < model.ChemFate.ClassCount; s++)
            {
                var klass = model.ChemFate.Classes[s];
                if (klass.AtmosphericDeposition.WetDepositionOption != 1)
                {
                    var constant = klass.AtmosphericDeposition.WetConstant;
                    if (constant > 0d)
                    {
                        constantCount++;
                    }
                }
            }

            WriteTableRow(writer, "Constant Wet Deposition Concentrations Used", constantCount > 0 ? "Yes" : "No");

            // As with the dry pass, any positive WetDepositionOption makes the time-varying wet
            // row "Yes".
            var timeVarCount = 0;
            for (s = 0; s < model.ChemFate.ClassCount; s++)
            {
                var klass = model.ChemFate.Classes[s];
                if (klass.AtmosphericDeposition.WetDepositionOption > 0)
                {
                    timeVarCount++;
                }
            }

            WriteTableRow(writer, "Time Varying Wet Deposition Concentrations Used", timeVarCount > 0 ? "Yes" : "No");
            writer.WriteLine("</table>");
            if (isSeparated) WriteReportFooter(writer);
            else writer.WriteLine("<hr>");
            return writer.ToString();
        }


        public static string WaterQualityReport(Model model, bool isSeparated = true)
        {
            var writer = new StringWriter();
            WriteReportHeader(writer, "Eutrophication", isSeparated);
            writer.WriteLine("<table>");
            WriteTableCategoryRow(writer, "Kinetics");
            // The integer IWQLVL is cast to WQKineticOption, and the enum's description text is
            // shown.
            WriteTableRow(writer, "Option", EnumUtils<WQKineticOption>.GetDescription((WQKineticOption)model.WQModule.IWQLVL));

            // "models" sums three things: active water-quality classes, active phytoplankton and
            // all zooplankton classes. "biota" sums only active phytoplankton and all zooplankton
            // classes. Take ISTRWQ values 1, 0 and 2, with one of two phytoplankton classes active
            // and two zooplankton classes. That gives models = 2 + 1 + 2 = 5 and biota = 3.
            var models = 0;
            var biota = 0;
            for (int fIdx = 0; fIdx < model.WQModule.Classes.Count; fIdx++)
            {
                if (model.WQModule.Classes != null)
                {
                    if (model.WQModule.Classes[fIdx].ISTRWQ > 0)
                    {
                        models++;
                        // Positive flags are rewritten as 1 and everything else as 0, so building
                        // this report changes the model's class settings.
                        model.WQModule.Classes[fIdx].ISTRWQ = 1;
                    }
                    else
                    {
                        model.WQModule.Classes[fIdx].ISTRWQ = 0;
                    }
                }
            }

            if (model.WQModule.SubModules.Phyto.Classes != null)
            {
                foreach (PhytoplanktonClass klass in model.WQModule.SubModules.Phyto.Classes)
                {
                    biota += klass.IsActive ? 1 : 0;
                    models += klass.IsActive ? 1 : 0;
                }
            }

            if (model.WQModule.SubModules.Zoop != null)
            {
                // Zooplankton classes are counted without checking IsActive, and only when the
                // Zoop submodule exists.
                biota += model.WQModule.SubModules.Zoop.Classes.Count;
                models += model.WQModule.SubModules.Zoop.Classes.Count;
            }

            WriteTableRow(writer, "Total Number Parameters Simulated", models.ToString());
            WriteTableRow(writer, "Kinetic Time Step (seconds)", model.WQModule.WQKDPT.ToString());
            if (model.WQModule.IWQZONES == 0) // SPATIALLY VARYING WQ KIENTIC ZONES NO
            {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Not Active (default zone = 1)");
            }
            else
            {
                WriteTableRow(writer, "Water Column Kinetic Zones", "Active");
            }

            WriteTableCategoryRow(writer, "Biota");
            WriteTableRow(writer, "Total Number Biota Classes Simulated", biota.ToString());
            WriteTableCategoryRow(writer, "Rooted Plants and Epiphytes");
            WriteTableRow(writer, "RPEM Simulated", model.WQModule.ISRPEM == 0 ? "No" : "Yes");

            WriteTableCategoryRow(writer, "Sediment Nutrient Fluxes");
            // IWQBEN values 0, 1 and 2 each write one method row, and any other value writes none.
            if (model.WQModule.IWQBEN == 0)
            {
                WriteTableRow(writer, "Computational Method", "Spatially & Temporally Constant");
            }
            else if (model.WQModule.IWQBEN == 1)
            {
                WriteTableRow(writer, "Computational Method", "Full Diagenesis Model");
            }

            if (model.WQModule.IWQBEN == 2)
            {
                WriteTableRow(writer, "Computational Method", "Specified Spatially/Temporally Varying Fluxes");
            }

            WriteTableCategoryRow(writer, "Initial Conditions");
            // IWQICI 0 means constant initial conditions; any other value reports spatially
            // varying ones.
            if (model.WQModule.IWQICI == 0) // water quality initial conditions are spatially varying?
            {
                WriteTableRow(writer, "Initialization Approach", "Spatially Constant Initial Conditions");
            }
            else
            {
                WriteTableRow(writer, "Initialization Approach", "Spatially Varying Initial Conditions");
            }

            WriteTableCategoryRow(writer, "Boundary Conditions");
            WriteTableRow(writer, "Number of Time Series", model.WQModule.CWQSR.Count.ToString());
            writer.WriteLine("</table>");
            if (isSeparated) WriteReportFooter(writer);
            else writer.WriteLine("<hr>");
            return writer.ToString();
        }

        /// <summary>
        /// A summary table of counts comes first. Then each group with records, and with its switch
        /// on where one exists, gets its own detail table.
        /// </summary>
        public static string BiotaReport(Model model, bool isSeparated = true)
        {
            var writer = new StringWriter();
            WriteReportHeader(writer, "Biota", isSeparated);

            // Only active phytoplankton are counted. Zooplankton and shellfish count every class
            // regardless of IsActive, and count 0 when their module is null.
            var phRecords = model.WQModule.SubModules.Phyto.Classes.Where(p => p.IsActive).Count();
            var zRecords = model.WQModule.SubModules.Zoop == null ? 0 : model.WQModule.SubModules.Zoop.Classes.Count;
            var sRecords = model.SFLModule == null ? 0 : model.SFLModule.Classes.Count;
            // The total ignores the zooplankton and shellfish switches. With two active
            // phytoplankton classes and three zooplankton classes while zooplankton is off, it
            // shows "5 classes" while the zooplankton row says "Not simulated".
            var count = phRecords + zRecords + sRecords;

            writer.WriteLine("<table>");

            WriteTableRow(writer, "Total Biota Species", $"{count} classes");
            WriteTableRow(writer, "Algae and Macrophytes", (phRecords > 0) ? $"{phRecords} classes" : "Not simulated");
            WriteTableRow(writer, "Zooplankton", (model.IsZooplanktonOn && zRecords > 0) ? $"{zRecords} classes" : "Not simulated");
            WriteTableRow(writer, "Shellfish", (model.IsShellfishFarmOn && sRecords > 0) ? $"{sRecords} classes" : "Not simulated");
            WriteTableRow(writer, "Rooted Plants and Epiphytes", model.WQModule.ISRPEM == 0 ? "Not simulated" : "Simulated");

            writer.WriteLine("</table>");

            // The zooplankton and shellfish tables share this header. The algae table uses its own
            // header with an extra Mobile column.
            string headerRowPhZSRecord = "<tr><th>Class</th><th>Name</th><th>Units</th><th>Active</th></tr>";

            if (model.WQModule.SubModules.Phyto.Classes != null)
            {
                if (phRecords > 0)
                {
                    writer.WriteLine("<hr/><h2><b>Algae and Macrophytes</b></h2>");
                    writer.WriteLine("<table>");
                    writer.WriteLine("<tr><th>Class</th><th>Name</th><th>Units</th><th>Mobile</th><th>Active</th></tr>");
                    // The class number is the position in the full list, so skipped inactive
                    // classes leave gaps. If only the first and third classes are active, the rows
                    // are numbered 1 and 3, and every Active cell reads "Yes".
                    for (var index = 0; index < model.WQModule.SubModules.Phyto.Classes.Count(); index++)
                    {
                        var record = model.WQModule.SubModules.Phyto.Classes[index];
                        if (!record.IsActive) continue;
                        writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td><td>{4}</td></tr>",
                            index + 1, record.Name, record.Unit.Abbr, record.mobility_flag == 0 ? "No" : "Yes",
                            record.IsActive ? "Yes" : "No");
                    }

                    writer.WriteLine("</table>");
                }
            }

            if (model.WQModule.SubModules.Zoop != null)
            {
                if (model.IsZooplanktonOn)
                {
                    if (zRecords > 0)
                    {
                        writer.WriteLine("<hr/><h2><b>Zooplankton</b></h2>");
                        writer.WriteLine("<table>");
                        writer.WriteLine(headerRowPhZSRecord);
                        // Unlike the algae table, every zooplankton class is listed, and its
                        // IsActive flag is shown in the last column.
                        for (var index = 0; index < zRecords; index++)
                        {
                            var record = model.WQModule.SubModules.Zoop.Classes[index];
                            writer.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
                                index + 1, record.Name, record.Unit.Abbr, record.IsActive ? "Yes" : "No");
                        }

                        writer.WriteLine("</table>");
                    }
                }
            }

            // A shellfish table needs all three conditions: the switch on, a module present and at
            // least one class.
            if (model.IsShellfishFarmOn)
            {
                if (model.SFLModule != null)
                {
                    if (sRecords > 0)
                    {
                        writer.WriteLine("<hr/><h2><b>Shellfish</b></h2>");
                        writer.WriteLine("<table>");
                        writer.WriteLine(headerRowPhZSRecord);
                        for (var index = 0; index < sRecords; index++)
                        {
                            var record = model.SFLModule.Classes[index];
                            writer.WriteLine($"<tr><td>{index + 1}</td><td>{record.Name}</td><td>{record.Unit.Abbr}</td><td>{(record.IsActive ? "Yes" : "No")}</td></tr>");
                        }

                        writer.WriteLine("</table>");
                    }
                }
            }
            // This ending matches the other sections so the fragments can be joined the same way.
            if (isSeparated) WriteReportFooter(writer);
            else writer.WriteLine("<hr>");
            return writer.ToString();
        }
    }
}
