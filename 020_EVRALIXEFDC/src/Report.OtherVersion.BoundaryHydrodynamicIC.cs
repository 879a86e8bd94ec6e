/*
 * Builds HTML report sections that describe an EFDC model's boundary groups, hydrodynamic settings
 * and initial conditions, and returns each section as a string. Methods that use a StringWriter
 * write a header, a table and then either the shared footer or an <hr>, depending on isSeparated.
 * Methods that use ReportTable add rows and return its Content. HydrodynamicReport calls several
 * of these section builders with isSeparated false and nests their output as sub-tables. The
 * initial-condition builders call Grid.GridStatistics before reading Grid.Stats, where column 0 is
 * the mean, 1 the minimum and 2 the maximum.
 */
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static EVRALIX.EFDC.Model;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Renders boundary groups as an HTML table. idx is 1-based: idx 2 reports only items[1],
        /// while idx 0 or below reports the whole list under a heading taken from the first group's
        /// type. An idx above items.Count throws from the list indexer, and an empty list with idx
        /// &lt;= 0 returns an empty string.
        /// </summary>
        public static string BCGroupReport(Model model, List<BoundaryConditions.BoundaryGroup> items, int idx, bool isSeparated=true)
        {
            StringWriter sw = new StringWriter();

            if (idx > 0)
            {
                BoundaryConditions.BoundaryGroup item = items[idx - 1];
                // A single-group report uses the group's own name as its heading.
                WriteReportHeader(sw, item.Name, isSeparated);
                sw.WriteLine("<table>");
                // The last argument is false here and true in the list branch below, so BCGroup is
                // told whether it renders a lone group or one of many.
                EFDC.Report.BCGroup(sw, model, item, false);
                sw.WriteLine("</table>");

                // A standalone report closes with the shared footer. An embedded one ends with a
                // horizontal rule so the next section can follow.
                if (isSeparated)
                {
                    WriteReportFooter(sw);
                }
                else
                {
                    sw.WriteLine("<hr>");
                }
            }
            else if (items.Count > 0)
            {
                // Only the first group's type picks the heading, so the list is expected to hold
                // groups of one kind. The four edge types share the Water Level heading. A type
                // that matches none of these branches gets no heading, but the table is still
                // written.
                if (items[0].Type == BoundaryConditions.BoundaryType.East ||
                    items[0].Type == BoundaryConditions.BoundaryType.South || 
                    items[0].Type == BoundaryConditions.BoundaryType.North ||
                    items[0].Type == BoundaryConditions.BoundaryType.West)
                {
                    WriteReportHeader(sw, "Water Level", isSeparated);
                }
                else if (items[0].Type == BoundaryConditions.BoundaryType.Flow)
                {
                    WriteReportHeader(sw, "Flow", isSeparated);
                }
                else if (items[0].Type == BoundaryConditions.BoundaryType.WR)
                {
                    WriteReportHeader(sw, "Withdrawal/Return", isSeparated);
                }
                else if (items[0].Type == BoundaryConditions.BoundaryType.Struct)
                {
                    WriteReportHeader(sw, "Structure", isSeparated);
                }
                else if (items[0].Type == BoundaryConditions.BoundaryType.JetPlume)
                {
                    WriteReportHeader(sw, "Jet/Plume", isSeparated);
                }
                sw.WriteLine("<table>");
                // Every group in the list is rendered in order inside one table.
                foreach (BoundaryConditions.BoundaryGroup item in items)
                {
                    EFDC.Report.BCGroup(sw, model, item, true);
                }
                sw.WriteLine("</table>");

                if (isSeparated)
                {
                    WriteReportFooter(sw);
                }
                else
                {
                    sw.WriteLine("<hr>");
                }
            }

            return sw.ToString();
        }
        /// <summary>
        /// Summarises how many boundary groups and input series the model holds. Each count row is
        /// written only when its collection is not null, and Count &gt; 0 is passed as the last
        /// argument. An empty collection that exists still gets a row, with that flag false.
        /// </summary>
        public static string BoundaryReport(Model model, bool isSeparated=true)
        {
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Boundary Conditions", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Number of Boundary Groups");
            if (model.BcGroupLevel != null)
            {
                WriteTableRow(sw, "Open Boundaries", model.BcGroupLevel.Count.ToString(), model.BcGroupLevel.Count > 0);
            }
            if (model.BcGroupFlow != null)
            {
                WriteTableRow(sw, "Flow Boundaries", model.BcGroupFlow.Count.ToString(), model.BcGroupFlow.Count > 0);
            }
            if (model.BcGroupStruct != null)
            {
                WriteTableRow(sw, "Hydraulic Structures", model.BcGroupStruct.Count.ToString(), model.BcGroupStruct.Count > 0);
            }
            if (model.BcGroupWR != null)
            {
                WriteTableRow(sw, "Withdrawal/Return Structures", model.BcGroupWR.Count.ToString(), model.BcGroupWR.Count > 0);
            }
            if (model.BcGroupJet != null)
            {
                WriteTableRow(sw, "Jet/Plume Structures", model.BcGroupJet.Count.ToString(), model.BcGroupJet.Count > 0);
            }

            // The series counts follow in a second category of the same table.
            WriteTableCategoryRow(sw, "Number of Input Tables and Series");
            if (model.QSER != null)
            {
                WriteTableRow(sw, "Flow Data Series", model.QSER.Count.ToString(), model.QSER.Count > 0);
            }
            if (model.PSER != null)
            {
                WriteTableRow(sw, "Water level Data Series", model.PSER.Count.ToString(), model.PSER.Count > 0);
            }
            if (model.FLOWTABLE != null)
            {
                WriteTableRow(sw, "Hydraulic Structure Stage/Flow Tables", model.FLOWTABLE.Count.ToString(), model.FLOWTABLE.Count > 0);
            }
            if (model.QCTLSER != null)
            {
                WriteTableRow(sw, "Hydraulic Structure Gate Postion Series", model.QCTLSER.Count.ToString(), model.QCTLSER.Count > 0);
            }
            if (model.QWRSR != null)
            {
                WriteTableRow(sw, "Withdrawal/Return Data Series", model.QWRSR.Count.ToString(), model.QWRSR.Count > 0);
            }
            if (model.SSER != null)
            {
                WriteTableRow(sw, "Salinity Data Series", model.SSER.Count.ToString(), model.SSER.Count > 0);
            }
            if (model.TSER != null)
            {
                WriteTableRow(sw, "Temperature Data Series", model.TSER.Count.ToString(), model.TSER.Count > 0);
            }
            if (model.DSER != null)
            {
                WriteTableRow(sw, "Dye Data Series", model.DSER.Count.ToString(), model.DSER.Count > 0);
            }
            // Sediment series appear only when the sediment module exists. With IsSedZLJ set,
            // SDSER is labelled suspended sediment and SNSER is not reported. Otherwise SDSER is
            // labelled cohesive and SNSER non-cohesive.
            if (model.SedimentModule != null)
            {
                if (model.SedimentModule.IsSedZLJ)
                {
                    if (model.SDSER != null)
                    {
                        WriteTableRow(sw, "Suspended Sediment Data Series", model.SDSER.Count.ToString(), model.SDSER.Count > 0);
                    }
                }
                else
                {
                    if (model.SDSER != null)
                    {
                        WriteTableRow(sw, "Cohesive Sediment Data Series", model.SDSER.Count.ToString(), model.SDSER.Count > 0);
                    }
                    if (model.SNSER != null)
                    {
                        WriteTableRow(sw, "Non-cohesive Sediment Data Series", model.SNSER.Count.ToString(), model.SNSER.Count > 0);
                    }
                }
            }
            // Contaminant series are listed only when the toxic module exists, even if the series
            // lists themselves are present.
            if (model.ToxicModule != null)
            {
                if (model.TXSER != null)
                {
                    WriteTableRow(sw, "Contaminant Data Series", model.TXSER.Count.ToString(), model.TXSER.Count > 0);
                }
                if (model.TXDRY != null)
                {
                    WriteTableRow(sw, "Contaminant Dry Series", model.TXDRY.Count.ToString(), model.TXDRY.Count > 0);
                }
                if (model.TXWET != null)
                {
                    WriteTableRow(sw, "Contaminant Wet Series", model.TXWET.Count.ToString(), model.TXWET.Count > 0);
                }
            }
            // The water-quality and atmospheric rows need both the module and its list to be
            // non-null. The wind row checks only WSER.
            if (model.WQModule != null && model.WQModule.CWQSR != null)
            {
                WriteTableRow(sw, "Water Quality Data Series", model.WQModule.CWQSR.Count.ToString(), model.WQModule.CWQSR.Count > 0);
            }
            if (model.WindModule.WSER != null)
            {
                WriteTableRow(sw, "Wind Data Series", model.WindModule.WSER.Count.ToString(), model.WindModule.WSER.Count > 0);
            }
            if (model.AtmModule != null && model.AtmModule.ASER != null)
            {
                WriteTableRow(sw, "Atmospheric Data Series", model.AtmModule.ASER.Count.ToString(), model.AtmModule.ASER.Count > 0);
            }

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }
        /// <summary>
        /// Assembles the full hydrodynamics report by calling each section builder with isSeparated
        /// false and nesting the result as a sub-table of one ReportTable. The vegetation and
        /// Coriolis sections are built early but inserted last. The output order is therefore
        /// numerical options, vertical turbulence, bottom roughness, wetting and drying, density,
        /// wind, wave turbulence, vegetation, Coriolis.
        /// </summary>
        public static string HydrodynamicReport(Model model, bool isSeparated=true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Hydrodynamics", true);
            string s;

            s = HydrodynamicReport_NumericalOptions(model, false);
            report.InsertSubTable(s);

            s = HydrodynamicReport_VTurbulence(model, false);
            report.InsertSubTable(s);

            // Bottom roughness comes from the initial-conditions builder. It returns an empty
            // string when the model has no grid, and that empty string is still inserted.
            s = ICReport_Roughness(model, false);
            report.InsertSubTable(s);

            s = HydrodynamicReport_WettingDrying(model, false);
            report.InsertSubTable(s);

            string sVegetation = HydrodynamicReport_Vegetation(model, false);
            string sCoriolis = HydrodynamicReport_Coriolis(model, false);

            s = HydrodynamicReport_DensityEffects(model, false);
            report.InsertSubTable(s);

            s = HydrodynamicReport_Wind(model, false);
            report.InsertSubTable(s);

            s = HydrodynamicReport_WaveTurbulence(model, false);
            report.InsertSubTable(s);

            report.InsertSubTable(sVegetation);
            report.InsertSubTable(sCoriolis);
            
            return report.Content;
        }
        /// <summary>
        /// Describes the wetting and drying settings. When separated, the table is titled Shallow
        /// Water Options and gets a Wetting and Drying category row. When embedded, the table title
        /// itself names the section, so no category row is written.
        /// </summary>
        public static string HydrodynamicReport_WettingDrying(Model model, bool isSeparated=true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable(isSeparated ? "Shallow Water Options" : "Wetting and Drying Options", isSeparated);

            if (isSeparated)
            {
                report.WriteTableCategoryRow("Wetting and Drying Options");
            }
            // An ISDRY of 0 disables wetting and drying. Any other value prints the flag, its
            // description and the dry-depth parameters.
            if (hydro.ISDRY != 0)
            {
                report.WriteTableRow("Flag", hydro.ISDRY.ToString(), true);
                // Negative and positive codes are distinct options: -11 and -99 share one
                // description, and 11 and 99 differ only by face masking. An unlisted code still
                // gets a Description row, with empty text.
                switch (hydro.ISDRY)
                {
                    case 1:
                        report.WriteTableRow("Description", "Constant wetting depth", true);
                        break;
                    case 2:
                        report.WriteTableRow("Description", "Variable wetting depth", true);
                        break;

                    case -11:
                        report.WriteTableRow("Description", "Constant wetting depth, but with cell masking and without nonlinear iteration", true);
                        break;
                    case -99:
                        report.WriteTableRow("Description", "Constant wetting depth, but with cell masking and without nonlinear iteration", true);
                        break;
                    case 11:
                        report.WriteTableRow("Description", "Use wetting/drying with non-linear iterations", true);
                        break;
                    case 99:
                        report.WriteTableRow("Description", "Use wetting/drying with non-linear iterations and face masking", true);
                        break;
                    default:
                        report.WriteTableRow("Description", "", true);
                        break;
                }
                // The dry depth, the moving-inflow depth and NDRYSTP are shown only while wetting
                // and drying is on.
                report.WriteTableRow("Dry Depth (m)", hydro.HDRY.ToString(), true);
                report.WriteTableRow("Minimum Depth to Trigger Moving QSER Inflows (m)", hydro.HDRYMove.ToString(), true);
                report.WriteTableRow("Isolated Cell Dry Step", model.Timing.NDRYSTP.ToString(), true);
                // The SUB/SVB reset row is written only when IsEFDC_GVC is false. It reads Only
                // When Required when ITERHPM is 1 and ISDRY is positive. For example, ITERHPM 1
                // with ISDRY -11 still reads Always.
                if (!model.IsEFDC_GVC)
                {
                    // Only if dry flag is positive.  Only nonzero if dry flag active
                    if (model.HydroModule.ITERHPM == 1 && model.HydroModule.ISDRY > 0)
                    {
                        // The only time the UV velocities are critical with dry or wet cells is
                        // when called in ITERHPM  in subroutine SSTARH.  We simply need
                        // to make sure the velocities surrounding dry cells are zero.
                        // Every other call to UV does not require this.
                        report.WriteTableRow("Iteration SUB/SVB Reset", "Only When Required", true);
                    }
                    else
                    {                    
                        report.WriteTableRow("Iteration SUB/SVB Reset", "Always (Default)", true);
                    }
                }
            }
            else
            {
                report.WriteTableRow("Flag", "Do not allow cells to wet/dry", true);
            }

            // The wet depth row is written for every ISDRY, including 0.
            report.WriteTableCategoryRow("Withdrawal Depth Limit");
            report.WriteTableRow("Wet Depth (m)", hydro.HWET.ToString(), true);

            return report.Content;
        }
        /// <summary>
        /// Describes the vertical turbulence closure. When Grid.KC is 1 or less, the
        /// depth-integrated option is shown. Otherwise a positive IGOTM selects GOTM, and failing
        /// that AVCON 0 or 1 picks the constant or Mellor-Yamada scheme. Any other AVCON leaves the
        /// type empty.
        /// </summary>
        public static string HydrodynamicReport_VTurbulence(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Vertical Turbulence Options", isSeparated);
            string sType = "";

            if (model.Grid.KC > 1)
            {
                if (hydro.IGOTM > 0)
                {
                    sType = "General Ocean Turbulence (GOTM)";
                }
                else if (hydro.AVCON == 0.0)
                {
                    sType = "Constant Eddy Viscosity/Diffusivity";
                }
                else if (hydro.AVCON == 1.0)
                {
                    sType = "EFDC+ Original (Mellor-Yamada)";
                }
            }
            else
            {
                sType = "Disable (Depth-Integrated Only)";
            }

            report.WriteTableRow("Turbulence Module", sType, true);

            // GOTM details follow only when Grid.KC exceeds 1 and IGOTM is positive.
            if (model.Grid.KC > 1 && hydro.IGOTM > 0)
            {
                switch (hydro.IGOTM)
                {
                    case 1:
                        sType = "Mellor - Yamada";
                        break;
                    case 2:
                        sType = "k - epsilon";
                        break;
                    case 3:
                        sType = "k - omega";
                        break;
                    case 4:
                        sType = "Generic";
                        break;
                }
                // IGOTM is a 1-based index into this list, so 1 gives Mellor - Yamada and 4 gives
                // Generic. A value above 4 throws ArgumentOutOfRangeException.
                List<String> presetLst = new List<String>() { "Mellor - Yamada", "k - epsilon", "k - omega", "Generic" };
                // The condition holds exactly when CUSTOM equals 1. The preset is then followed by
                // the custom GOTM choices, each of which is also a 1-based index into its own
                // list.
                if (!(hydro.CUSTOM != 1))
                {
                    sType = "Customize GOTM Model";
                    report.WriteTableRow("Closure Model Presets", presetLst[hydro.IGOTM - 1], true);
                    
                    // A turb_method of 2 is shown as First-Order. Every other value, including 0,
                    // is shown as Second-Order.
                    sType = hydro.GOTM.turb_method == 2 ? "First-Order" : "Second-Order";
                    report.WriteTableRow("Turbulence Closure", sType, true);
                    sType = hydro.GOTM.turb_method == 2 ? "First-Order" : "Second-Order";

                    List<String> turbLst = new() {
                        "Algebraic Length Scale Equation",
                        "Differential Equation for TKE(k - epsilon style)", 
                        "Differential Equation for q ^ 2 / 2(Mellor - Yamada style)"
                    };
                    
                    // tke_method must be 1 to 3. For example, 2 prints the k-epsilon style
                    // differential equation.
                    report.WriteTableRow("TKE Equaltion", turbLst[hydro.GOTM.tke_method - 1], true);

              
                    List<String> lenScaleLst = new List<String>() { "Parabolic", "Triangular", "Xing and Davies(1995)", "Robert and Ouellet(1987)", "Blackadar(two boundaries)(1962)", 
                        "Bougeault and Andre(1986)", "Eifler and Schrimpf(ISPRAMIX)(1992)", "Dynamic dissipation rate equation", "Dynamic Mellor-Yamada q ^ 2 l - equation", "Generic length scale(GLS)" };
                    // len_scale_method ranges from 1 to 10, and 10 selects the generic length
                    // scale entry.
                    report.WriteTableRow("Length Scale Method", lenScaleLst[hydro.GOTM.len_scale_method - 1], true);
                    
                    List<String> presetList = new List<String>() { "Constant", "Munk and Anderson(1954)", "Schumann and Gerz(1995)", "Eifler and Schrimpf(1992)" };
                    // stab_method ranges from 1 to 4, and 1 prints Constant.
                    report.WriteTableRow("Stability Method", presetList[hydro.GOTM.stab_method - 1], true);
                }
                else
                { 
                    report.WriteTableRow("Closure Model Presets", presetLst[hydro.IGOTM - 1], true);
                }
            }

            return report.Content;
        }
        /// <summary>
        /// Describes horizontal momentum diffusion. An ISHDMF of 0 reports it as disabled and
        /// writes nothing else. Any other value builds a label from AHD and ISHDMF and then reports
        /// the filter, the coefficients and the cell subset.
        /// </summary>
        public static string HydrodynamicReport_HTurbulence(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Horizontal Turbulence Options", isSeparated);
            string sType = "";

            if (hydro.ISHDMF == 0)
            {
                report.WriteTableRow("Horizontal Viscosity", "Disabled", true);
            }
            else
            {
                // Any nonzero AHD, negative values included, is labelled Smagorinsky. Only an AHD
                // of exactly 0 reads Computed.
                if (hydro.AHD != 0.0)
                {
                    sType = "Smagorinsky";
                }
                else
                {
                    sType = "Computed";
                }

                // ISHDMF 2, 3 and 4 append a suffix, while 1 and other values keep the bare label.
                // For example, ISHDMF 3, AHD 0.2 and ZBRWALL 0.02 give "Smagorinsky with Wall Drag
                // (Wall Z0 = 0.02)".
                if (hydro.ISHDMF != 1)
                {
                    if (hydro.ISHDMF == 2)
                    {
                        sType += " with Water Column Diffusion";
                    }
                    else if (hydro.ISHDMF == 3)
                    {
                        sType += " with Wall Drag (Wall Z0 = " + hydro.ZBRWALL.ToString("G4") + ")";
                    }
                    else if (hydro.ISHDMF == 4)
                    {
                        sType += " with Wall Drag and WC Diffusion (Wall Z0 = " + hydro.ZBRWALL.ToString("G4") + ")";
                    }
                }

                report.WriteTableRow("Horizontal Viscosity", sType, true);
                if (hydro.ISHDMFFilter == 0)
                {
                    report.WriteTableRow("Time Advance Filter", "Not Used", true);
                }
                else
                {
                    report.WriteTableRow("Time Advance Filter", "Apply a time advance filter to each HMD term", true);
                }

                //aho
                if (hydro.AHD < 0.0)
                {
                    // A negative AHD takes precedence: both coefficients are reported as spatially
                    // varying, whatever AHO holds.
                    sType = "AHO and AHD are spatially varying";
                    report.WriteTableRow("Coefficients", sType, true);
                }
                else if (hydro.AHD > 0.0 && hydro.AHO < 0.0)
                {
                    // With a positive AHD and a negative AHO, the magnitude of AHO is shown as the
                    // multiplier; for example, AHO -1.5 prints 1.5. All remaining cases, including
                    // AHD 0, print both values directly.
                    sType = "AHO is spatially varying using the multiplier: " + Math.Abs(hydro.AHO).ToString("G4");
                    report.WriteTableRow("Background", sType, true);
                    report.WriteTableRow("Smagorinsky Coefficient", hydro.AHD.ToString("G4"), true);
                }
                else
                {
                    report.WriteTableRow("Background Diffusivity", hydro.AHO.ToString("G5"), true);
                    report.WriteTableRow("Smagorinsky Coefficient", hydro.AHD.ToString("G4"), true);
                }

                // A positive ISEVER reports a subset of cells. Zero or a negative value reports
                // all cells.
                if (hydro.ISEVER > 0)
                {
                    sType = "A subset of cells will be used for HMD";
                }
                else
                {
                    sType = "All the model cells will be used for HMD";
                }
                report.WriteTableRow("HMD Cells", sType, true);
            }

            return report.Content;
        }
        /// <summary>
        /// Describes the solver, buoyancy, time-stepping and momentum options. Only an IRVEC of 9
        /// is recognised, and every other value is reported as an invalid solver.
        /// </summary>
        public static string HydrodynamicReport_NumericalOptions(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Numerical Options", isSeparated);
            string sType;

            if (model.HydroModule.IRVEC == 9)
            {
                sType = "Congugate Gradient Solver";
            }
            else
            {
                sType = "Invalid Solver";
            }

            report.WriteTableRow("Array Solver", sType, true);
            report.WriteTableRow("Residual", hydro.RSQM.ToString(), true);

            sType = "";
            // An IINTPG outside 0 to 2 leaves the Buoyancy Forcing value empty. The same holds for
            // ISCDMA below.
            switch (hydro.IINTPG)
            {
                case 0:
                    sType = "Internal Pressure Gradient Formulation";
                    break;
                case 1:
                    sType = "Jacobian Formulation";
                    break;
                case 2:
                    sType = "Finite Volume Formulation";
                    break;
            }
            report.WriteTableRow("Buoyancy Forcing", sType, true);

            // The trapezoidal correction timing row is written only for the 3 time level scheme,
            // when IS2TIM is 0. Any nonzero IS2TIM reports 2 time level.
            if (hydro.IS2TIM == 0)
            {
                report.WriteTableRow("Solution", "3 Time Level", true);
                report.WriteTableRow("Trapezoidal Correction Timing", model.Timing.NTSTBC.ToString(), true);
            }
            else
            {
                report.WriteTableRow("Solution", "2 Time Level", true);
            }

            sType = "";
            switch (hydro.ISCDMA)
            {
                case 0:
                    sType = "Upwind Difference";
                    break;
                case 1:
                    sType = "Central Difference";
                    break;
                case 2:
                    sType = "Experimental Upwind Difference";
                    break;
            }
            report.WriteTableRow("Momentum Option", sType, true);

            return report.Content;
        }
        /// <summary>
        /// Lists the vegetation flags. ISVEGL is shown as 1 only when it equals 1, and as 0 for any
        /// other value.
        /// </summary>
        public static string HydrodynamicReport_Vegetation(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Vegetation Options", isSeparated);

            report.WriteTableRow("Vegetation Flag", hydro.ISVEG.ToString(), true);
            report.WriteTableRow("Number of Classes", hydro.VegClasses.Count.ToString(), true);
            report.WriteTableRow("Laminar Flag", hydro.ISVEGL == 1 ? "1" : "0", true);
            report.WriteTableRow("Time and Space Varying Vegetation Field", model.VegetationFlag > 0 ? "Enabled" : "Disabled", true);
            
            return report.Content;
        }
        /// <summary>
        /// Describes wave-induced turbulence from ISWAVE. Zero, negative values and positive values
        /// outside 1 to 4 all report Off, since sType keeps its initial value.
        /// </summary>
        public static string HydrodynamicReport_WaveTurbulence(Model model, bool isSeparated = true)
        {
            string sType = "Off";

            if (model.ISWAVE > 0)
            {
                switch(model.ISWAVE)
                {
                    case 1:
                        sType = "Boundary Only [Linked]";
                        break;
                    case 2:
                        sType = "Boundary && Current [Linked]";
                        break;
                    case 3:
                        sType = "Boundary Only [Internal]";
                        break;
                    case 4:
                        sType = "Boundary && Current [Internal]";
                        break;
                }               
            }

            
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Wave-induced Turbulence", isSeparated);
            
            report.WriteTableRow("Wave-induced Turbulence", sType, true);

            return report.Content;
        }
        /// <summary>
        /// Reports BSC to three decimals; for example, 1 prints 1.000.
        /// </summary>
        public static string HydrodynamicReport_DensityEffects(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Density Effects", isSeparated);
            report.WriteTableRow("Buoyancy Factor (dimensionless)", model.BSC.ToString("F3"), true);

            return report.Content;
        }
        /// <summary>
        /// Recovers the latitude that the Coriolis parameter corresponds to. It inverts f = 2Ω
        /// sin(latitude), with 7.291E-05 rad/s as Earth's rotation rate, and converts the result
        /// from radians to degrees.
        /// </summary>
        public static string HydrodynamicReport_Coriolis(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro = model.HydroModule;
            ReportTable report = new ReportTable("Coriolis Effect", isSeparated);

            // For example, f = 1.0E-04 gives 1.0E-04 / 2 / 7.291E-05 ≈ 0.686, whose arcsine is
            // about 43.3 degrees. A negative f gives a negative latitude, and a magnitude above 2Ω
            // makes Math.Asin return NaN.
            double dLat = Math.Asin(hydro.Coriolis / 2.0 / 7.291E-05) * 180 / Math.PI;
            report.WriteTableRow("Effective Latitude", string.Format("{0:F3} degrees", dLat), true);
            // E6 formatting keeps six mantissa decimals, e.g. 1.000000E-004.
            report.WriteTableRow("Coriolis Factor", string.Format("{0:E6}", hydro.Coriolis), true);

            return report.Content;
        }
        /// <summary>
        /// Describes wind forcing in three categories: the drag approach from IWDRAG, the wind data
        /// and cyclone model, and the sheltering statistics. IWDRAG and CycloneModel values outside
        /// their listed cases report Undefined.
        /// </summary>
        public static string HydrodynamicReport_Wind(Model model, bool isSeparated = true)
        {
            // Code for wind drag approach used
            ReportTable report = new ReportTable("Wind Forcing", isSeparated);
            
            report.WriteTableCategoryRow("Surface Drag Approach");
            string sType;

            switch (model.HydroModule.IWDRAG)
            {
                case 0:
                    sType = "Orginal EFDC+ wind drag approach";
                    break;
                case 1:
                    sType = "Orginal EFDC+ wind drag approach with relative water velocities";
                    break;
                case 2:
                    sType = "Hersbach 2011 (ECMWF) with relative water velocities";
                    break;
                case 3:
                    sType = "Simplified COARE3.6 with relative water velocities";
                    break;
                case 4:
                    sType = "User defined wind drag relationship";
                    break;
                default:
                    sType = "Undefined";
                    break;
            }
            report.WriteTableRow("Option Used", sType, true);
            report.WriteTableCategoryRow("Wind Data");
            report.WriteTableRow("Number of Time Series", model.NWSER.ToString(), true);
            report.WriteTableRow("Time and Space Varying Wind Field", model.WindFlag > 0 ? "Enabled" : "Disabled", true);

            sType = "Not activated";
            // A null Cyclone leaves the default text, the same result as CycloneModel 0.
            if (model.Cyclone != null)
            {
                switch (model.Cyclone.CycloneModel)
                {
                    case 0:
                        sType = "Not activated";
                        break;
                    case 1:
                        sType = "Holland (1980)";
                        break;
                    case 2:
                        sType = "Hubbert et al. (1991)";
                        break;
                    case 3:
                        sType = "McConochie et al. (2004)";
                        break;
                    case 4:
                        sType = "Willoughby et al. (2006)";
                        break;
                    default:
                        sType = "Undefined";
                        break;
                }
            }
            report.WriteTableRow("Tropical Cyclone", sType, true);

            report.WriteTableCategoryRow("Wind Sheltering");
            // The sheltering statistics are written as raw HTML rows with the lbl and val classes,
            // and they are skipped when the array is null. Average, Min and Max throw on an empty
            // array, so a non-null array must hold at least one value.
            float[] fs = model.WindModule.Sheltering;
            if (fs != null)
            {
                // Each value is formatted to two decimals. For example, factors 0.5, 0.8 and 1.0
                // show Average 0.77, Min 0.50 and Max 1.00.
                report.Append($"<tr><td class=\"lbl\">Average:</td><td class=\"val\"><b>{fs.Average():F2}</b></td></tr><tr><td class=\"lbl\">Min:</td><td class=\"val\"><b>{fs.Min():F2}</b></td></tr><tr><td class=\"lbl\">Max:</td><td class=\"val\"><b>{fs.Max():F2}</b></td></tr>");
            }
            // The shelter field flag row is written even when the sheltering array is null.
            report.WriteTableRow("Time and Space Varying Wind Shelter Field", model.WindShelterFlag > 0 ? "Enabled" : "Disabled", true);


            return report.Content;
        }
        /// <summary>
        /// Summarises initial conditions in a Parameter/Mean/Min/Max table and returns an empty
        /// string when there is no grid. GridStatistics must run before Grid.Stats is read. Row 2
        /// of Stats holds bathymetry and row 4 the water surface elevation.
        /// </summary>
        public static string InitialConditionsReport(Model model, bool isSeparated = true)
        {
            if (model == null || model.Grid == null)
            {
                return string.Empty;
            }

            model.Grid.GridStatistics();

            // Placeholders 0 and 1 are the parameter name and unit abbreviation. Placeholders 2 to
            // 4 are the mean, minimum and maximum at three decimals, so a mean of 12.3456 prints
            // 12.346.
            string sRow = "<tr><td>{0} ({1})</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td><td class=\"lbl\">{4:F3}</td></tr>";
            UnitLength UDepth;
            UnitTemperature UTemperature;

            // English units show feet and Fahrenheit, and any other unit system shows meters and
            // Celsius. Lengths are converted from the stored base values with FromBase.
            if (model.Units == UnitSystem.English)
            {
                UDepth = new UnitLengthFoot();
                UTemperature = new UnitTemperatureFahrenheit();
            }
            else
            {
                UDepth = new UnitLengthMeter();
                UTemperature = new UnitTemperatureCelsius();
            }

            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions", isSeparated);
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Mean</th><th>Min.</th><th>Max.</th></tr>");
            sw.WriteLine(sRow, "Bathymetry", UDepth.Abbr, UDepth.FromBase(model.Grid.Stats[2, 0]), UDepth.FromBase(model.Grid.Stats[2, 1]), UDepth.FromBase(model.Grid.Stats[2, 2]));
            sw.WriteLine(sRow, "Water Surface Elevation", UDepth.Abbr, UDepth.FromBase(model.Grid.Stats[4, 0]), UDepth.FromBase(model.Grid.Stats[4, 1]), UDepth.FromBase(model.Grid.Stats[4, 2]));
            // The salinity and temperature rows are produced by their own statistics helpers.
            sw.WriteLine(SalinityICStatistics(model, true, true), false);
            sw.WriteLine(TemperatureICStatistics(model, true, true), false);
            // Dye reports N/A when there is no dye module. Otherwise the row holds its class
            // statistics summary.
            string sType = (model.DyeModule == null) ? "N/A" : ClassICStatistics<DyeClass>(model.DyeModule, "Dye", "mg/L", model.DyeModule.ICStats, model.DyeModule.Classes, model.IsDyeOn, false);
            WriteTableRow(sw, "Dye (mg/L)", sType, false);
            // Each module row shows Yes or N/A and passes the module's on flag as the last
            // argument.
            WriteTableRow(sw, "Shellfish", model.IsShellfishOn ? "Yes" : "N/A", model.IsShellfishOn);
            WriteTableRow(sw, "Cohesive Sediments", model.IsCohesiveOn ? "Yes" : "N/A", model.IsCohesiveOn);
            WriteTableRow(sw, "Non-cohesive Sediments", model.IsNoncohesiveOn ? "Yes" : "N/A", model.IsNoncohesiveOn);
            WriteTableRow(sw, "Chemical Fate and Transport", model.IsToxicsOn ? "Yes" : "N/A", model.IsToxicsOn);
            WriteTableRow(sw, "Water Quality", model.IsWaterQualityOn ? "Yes" : "N/A", model.IsWaterQualityOn);
            WriteTableRow(sw, "Waves", model.IsWaveOn ? "Yes" : "N/A", model.IsWaveOn);
            WriteTableRow(sw, "Lagrangrian Particle Tracking", model.IsLPTOn ? "Yes" : "N/A", model.IsLPTOn);
            WriteTableRow(sw, "Ice", model.IsIceOn ? "Yes" : "N/A", model.IsIceOn);
            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }
            
            return sw.ToString();
        }

        /// <summary>
        /// Reports the bathymetry statistics from Stats row 2, in feet or meters, after recomputing
        /// the grid statistics.
        /// </summary>
        public static string ICReport_Bathymetry(Model model, bool isSeparated = true)
        {
            if (model == null || model.Grid == null)
            {
                return string.Empty;
            }
            model.Grid.GridStatistics();

            UnitLength UDepth;
            
            if (model.Units == UnitSystem.English) { UDepth = new UnitLengthFoot(); }
            else { UDepth = new UnitLengthMeter(); }

            #region Setup the statistics

            // A NaN mean, a minimum still at Double.MaxValue or a maximum still at Double.MinValue
            // is replaced by 0 before printing, so the table shows 0.000 instead of NaN or an
            // extreme value. These writes go into the grid's Stats array itself.
            if (Double.IsNaN(model.Grid.Stats[2, 0])) { model.Grid.Stats[2, 0] = 0.0; }
            if (model.Grid.Stats[2, 1] == Double.MaxValue) { model.Grid.Stats[2, 1] = 0.0; }
            if (model.Grid.Stats[2, 2] == Double.MinValue) { model.Grid.Stats[2, 2] = 0.0; }

            #endregion

            StringWriter sw = new StringWriter();

            #region Bathymetry
            WriteReportHeader(sw, "Initial Conditions - Bathymetry", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Mean Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[2, 0]).ToString("F3"), true);
            WriteTableRow(sw, "Min. Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[2, 1]).ToString("F3"), true);
            WriteTableRow(sw, "Max. Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[2, 2]).ToString("F3"), true);

            WriteTableRow(sw, "Time and Space Varying Bathymetry Field", model.TopoFlag > 0 ? "Enabled" : "Disabled", true);

            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            #endregion

            return sw.ToString();
        }

        /// <summary>
        /// Reports the water surface elevation from Stats row 4 and the depth from Stats row 3,
        /// each as mean, minimum and maximum in the model's length unit. Unlike the bathymetry
        /// report, it replaces no NaN or extreme values.
        /// </summary>
        public static string ICReport_WaterDepth(Model model, bool isSeparated = true)
        {
            if (model == null || model.Grid == null)
            {
                return string.Empty;
            }
            model.Grid.GridStatistics();

            UnitLength UDepth;

            if (model.Units == UnitSystem.English)
            {
                UDepth = new UnitLengthFoot();
            }
            else
            {
                UDepth = new UnitLengthMeter();
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Water Surface Elevations and Depths", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Mean Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[4, 0]).ToString("F3"), true);
            WriteTableRow(sw, "Min. Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[4, 1]).ToString("F3"), true);
            WriteTableRow(sw, "Max. Elevation (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[4, 2]).ToString("F3"), true);

            WriteTableRow(sw, "Mean Depth (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[3, 0]).ToString("F3"), true);
            WriteTableRow(sw, "Min. Depth (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[3, 1]).ToString("F3"), true);
            WriteTableRow(sw, "Max. Depth (" + UDepth.Abbr + ")", UDepth.FromBase(model.Grid.Stats[3, 2]).ToString("F3"), true);
            sw.WriteLine("</table>");

            if (isSeparated)
            {
                WriteReportFooter(sw);
            }
            else
            {
                sw.WriteLine("<hr>");
            }

            return sw.ToString();
        }
        /// <summary>
        /// Reports bottom roughness: the drag coefficient approach from ICALTB, and the mean,
        /// minimum and maximum of Stats row 5 labelled in meters, with no unit conversion.
        /// </summary>
        public static string ICReport_Roughness(Model model, bool isSeparated = true)
        {
            if (model == null || model.Grid == null)
            {
                return string.Empty;
            }

            model.Grid.GridStatistics();

            // The array is sized by Grid.LC and filled with each cell's Rough value in Grid.Cells
            // order. More cells than Grid.LC would throw IndexOutOfRangeException.
            float[] WaveHeight = new float[model.Grid.LC];
            
            int c = 0;
            
            foreach (Cell cell in model.Grid.Cells)
            {
                WaveHeight[c] = cell.Rough;
                c++;
            }
            float[] sediBedTau = model.Grid.ComputeArealAverage(WaveHeight, -1, null, null);
            ReportTable report = new ReportTable("Bottom Roughness", isSeparated);
            string sMethod = "";

            // An ICALTB outside 0 to 2 leaves the approach blank.
            switch (model.HydroModule.ICALTB)
            {
                case 0:
                    sMethod = "EFDC+ 10.0 and Later";
                    break;
                case 1:
                    sMethod = "EFDC+ 8.X";
                    break;
                case 2:
                    sMethod = "Legacy EFDC+ Versions";
                    break;
            }
            report.WriteTableRow("Drag Coefficient Approach", sMethod, true);
            // Values are rounded to six decimals before default formatting; for example,
            // 0.0123456789 prints 0.012346.
            report.WriteTableRow("Average (m)", Math.Round(model.Grid.Stats[5, 0], 6).ToString(), true);
            report.WriteTableRow("Minimum (m)", Math.Round(model.Grid.Stats[5, 1], 6).ToString(), true);
            report.WriteTableRow("Maximum (m)", Math.Round(model.Grid.Stats[5, 2], 6).ToString(), true);
            report.WriteTableRow("Time and Space Varying Roughness Field", model.RoughnessFlag > 0 ? "Enabled" : "Disabled", true);

            return report.Content;
        }
    }
}
