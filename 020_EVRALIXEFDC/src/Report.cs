/*
 * Builds the HTML-style report sections that describe a hydrodynamic model's settings and initial
 * conditions. Each public method reads values from the Model, turns numeric option codes into
 * readable labels, and writes label/value rows. Rows go either into a ReportTable, which receives
 * isSeparated, or straight into a StringWriter framed by WriteReportHeader and then
 * WriteReportFooter or an "<hr>". HydrodynamicReport builds the individual hydrodynamic sections
 * with isSeparated false and inserts each result into one table in a fixed order.
 * Initial-condition methods call model.Grid.GridStatistics() before reading model.Grid.Stats.
 * Private helpers turn maps into averages and option indices into text without throwing on
 * unexpected values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.ChemFate;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Utility class for generating reports
    /// </summary>
    public static partial class Report
    {
        /// <summary>
        /// Shared by both branches of HydrodynamicReport_HTurbulence, so the spatially varying row
        /// and the constant row always carry the same label.
        /// </summary>
        private const string AhoLabel = "Background Horizontal Eddy Viscosity (AHO, m²/s)";
        /// <summary>
        /// Shared in the same way as AhoLabel so both horizontal-turbulence branches label the
        /// Smagorinsky row identically.
        /// </summary>
        private const string AhdLabel = "Smagorinsky Coefficient (AHD, dimensionless)";

        /// <summary>
        /// Generates a hydrodynamic report based on the provided model.
        /// </summary>
        /// <param name="model">The model containing hydrodynamic data.</param>
        /// <param name="isSeparated">Indicates whether the report should be separated. Default is true.</param>
        /// <returns>The generated hydrodynamic report as a string.</returns>
        public static string HydrodynamicReport(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            // The outer table wraps all sections; every section below is built on its own with
            // isSeparated false so it comes back as an embedded fragment that can be inserted
            // here.
            ReportTable report = new ReportTable("Hydrodynamics", true);

            //Numerical Solver Options
            string sub_report = HydrodynamicReport_NumericalOptions(model, false);

            //Turbulence Options
            string turbulent_sub_report = HydrodynamicReport_VTurbulence(model, false);

            //Roughness
            string roughness_sub_report = Report.ICReport_Roughness(model, false);

            //Wetting and Drying
            string wetting_drying_sub_report = HydrodynamicReport_WettingDrying(model, false);

            //Vegetation
            string vegetation_sub_report = HydrodynamicReport_Vegetation(model, false);

            //Coriolis
            string coriolis_sub_report = HydrodynamicReport_Coriolis(model, false);

            //Density/Buoyancy
            string density_sub_report = HydrodynamicReport_DensityEffects(model, false);

            //Wind
            string wind_sub_report = HydrodynamicReport_Wind(model, false);

            //Wave-induced Currents
            string wave_turbulence_sub_report = HydrodynamicReport_WaveTurbulence(model, false);

            // The insertion order alone sets the order in the output, and it differs from the
            // build order above: vegetation and Coriolis are built early but placed last.
            report.InsertSubTable(sub_report);
            report.InsertSubTable(turbulent_sub_report);
            // ICReport_Roughness returns string.Empty when model or model.Grid is null, and that
            // empty string is still passed to InsertSubTable.
            report.InsertSubTable(roughness_sub_report);
            report.InsertSubTable(wetting_drying_sub_report);
            report.InsertSubTable(density_sub_report);
            report.InsertSubTable(wind_sub_report);
            report.InsertSubTable(wave_turbulence_sub_report);
            report.InsertSubTable(vegetation_sub_report);
            report.InsertSubTable(coriolis_sub_report);

            // Content carries the outer table together with every inserted section.
            return report.Content;
        }

        /// <summary>
        /// Generates a wetting and drying report based on the given model and settings.
        /// </summary>
        /// <param name="model">The model containing hydrodynamic data.</param>
        /// <param name="isSeparated">Indicates whether the report should be separated or not.</param>
        /// <returns>The generated wetting and drying report as a string.</returns>
        public static string HydrodynamicReport_WettingDrying(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            // When standalone the table gets the broader title "Shallow Water Options" and
            // wetting/drying becomes a category row inside it; when embedded the table title
            // itself names the section.
            ReportTable report = new ReportTable(isSeparated ? "Shallow Water Options" : "Wetting and Drying Options", isSeparated);
            if (isSeparated)
            {
                report.WriteTableCategoryRow("Wetting and Drying Options");
            }

            // Option 0 means cells never wet or dry, so only the Flag row is written; the
            // Withdrawal Depth Limit section further down is written in both cases.
            if (hydro_module.ControlData.WettingDrying.Option != 0)
            {
                report.WriteTableRow("Flag", hydro_module.ControlData.WettingDrying.Option.ToString(), true);

                // Only codes 11 and 99 have descriptions; any other nonzero code still gets a
                // Description row, left empty, so the row layout does not change.
                switch (hydro_module.ControlData.WettingDrying.Option)
                {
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

                // Depths use the default double ToString, so they follow the current culture and
                // carry no fixed number of decimals, unlike the "G4"/"F3" formatting used
                // elsewhere.
                report.WriteTableRow("Dry Depth (m)", hydro_module.ControlData.WettingDrying.DryDepth.ToString(), true);
                report.WriteTableRow("Minimum Depth to Trigger Moving QSER Inflows (m)", hydro_module.ControlData.WettingDrying.MoveDepth.ToString(), true);

                report.WriteTableRow("Isolated Cell Dry Step", model.HydroModule.ControlData.WettingDrying.QdWasteCount.ToString(), true);

                // Option is already nonzero in this block, so the extra Option > 0 test only
                // matters for negative codes: ResetFaces 1 with Option 11 gives "Only When
                // Required", while ResetFaces 1 with Option -1 gives "Always (Default)".
                if (model.HydroModule.ControlData.WettingDrying.ResetFaces == 1 && model.HydroModule.ControlData.WettingDrying.Option > 0)
                {
                    report.WriteTableRow("Iteration SUB/SVB Reset", "Only When Required", true);
                }
                else
                {
                    report.WriteTableRow("Iteration SUB/SVB Reset", "Always (Default)", true);
                }
            }
            else
            {
                report.WriteTableRow("Flag", "Do not allow cells to wet/dry", true);
            }

            // Written whether or not wetting/drying is enabled, because WetDepth is reported as a
            // withdrawal limit in its own right.
            report.WriteTableCategoryRow("Withdrawal Depth Limit");
            report.WriteTableRow("Wet Depth (m)", hydro_module.ControlData.WettingDrying.WetDepth.ToString(), true);

            return report.Content;
        }

        /// <summary>
        /// Generates a vertical turbulence report for the given hydrodynamic model.
        /// </summary>
        /// <param name="model">The hydrodynamic model.</param>
        /// <param name="isSeparated">Indicates whether the report should be separated.</param>
        /// <returns>The vertical turbulence report as a string.</returns>
        public static string HydrodynamicReport_VTurbulence(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Vertical Turbulence Options", isSeparated);

            // turb_model is reused several times: first for the module name, later for the closure
            // text in the GOTM branch.
            string turb_model = "";
            bool is_mellor_yamada = false;
            // When model.Grid.KC is 1 or less, the module row reads as disabled and every closure
            // row further down is skipped.
            if (model.Grid.KC > 1)
            {
                // A positive closure option selects GOTM no matter what ConstantAV holds.
                if (hydro_module.ControlData.Turbulence.Vertical.Closure.Option > 0)
                {
                    turb_model = "General Ocean Turbulence (GOTM)";
                }
                else
                {
                    // ConstantAV is compared exactly with 0 and 1; any other value leaves
                    // turb_model empty, so the Turbulence Module row is blank and no Mellor-Yamada
                    // rows follow.
                    if (hydro_module.ControlData.Turbulence.Vertical.ConstantAV == 0d)
                    {
                        turb_model = "Constant Eddy Viscosity/Diffusivity";
                    }
                    else if (hydro_module.ControlData.Turbulence.Vertical.ConstantAV == 1d)
                    {
                        turb_model = "EFDC+ Original (Mellor-Yamada)";
                        is_mellor_yamada = true;
                    }
                }
            }
            else
            {
                turb_model = "Disable (Depth-Integrated Only)";
            }
            report.WriteTableRow("Turbulence Module", turb_model, true);
            // The Mellor-Yamada rows go directly under the module row and only in the ConstantAV
            // == 1 case, before any GOTM rows could be written.
            if (is_mellor_yamada) { MellorYamadaOptions(report, hydro_module); }

            if (model.Grid.KC > 1)
            {
                if (hydro_module.ControlData.Turbulence.Vertical.Closure.Option > 0)
                {
                    switch (hydro_module.ControlData.Turbulence.Vertical.Closure.Option)
                    {
                        case 1:
                            turb_model = "Mellor - Yamada";
                            break;
                        case 2:
                            turb_model = "k - epsilon";
                            break;
                        case 3:
                            turb_model = "k - omega";
                            break;
                        case 4:
                            turb_model = "Generic";
                            break;
                    }

                    //Turbulence Closure
                    List<string> closure_options = new List<string>() {
                    "Mellor - Yamada",
                    "k - epsilon",
                    "k - omega",
                    "Generic"
                };
                    // Custom == 1 lists every GOTM sub-setting; otherwise only the preset name is
                    // written.
                    if (hydro_module.ControlData.Turbulence.Vertical.Closure.GOTM.Custom == 1)
                    {
                        turb_model = "Customize GOTM Model";

                        // Closure options are one-based against a zero-based list: Option 2 gives
                        // index 1, "k - epsilon". Values above 4 are outside the list and the
                        // indexer throws ArgumentOutOfRangeException.
                        report.WriteTableRow("Closure Model Presets", closure_options[hydro_module.ControlData.Turbulence.Vertical.Closure.Option - 1], true);

                        // turb_method 2 shows "First-Order"; every other value shows
                        // "Second-Order".
                        turb_model = hydro_module.GOTM.turb_method == 2 ? "First-Order" : "Second-Order";
                        report.WriteTableRow("Turbulence Closure", turb_model, true);


                        turb_model = hydro_module.GOTM.turb_method == 2 ? "First-Order" : "Second-Order";
                        // closure_options is reassigned to each GOTM lookup table in turn, and
                        // each lookup subtracts 1: tke_method 1 gives "Algebraic Length Scale
                        // Equation".
                        closure_options = new List<string>() {
                        "Algebraic Length Scale Equation",
                        "Differential Equation for TKE(k - epsilon style)",
                        "Differential Equation for q ^ 2 / 2(Mellor - Yamada style)"
                    };
                        report.WriteTableRow("TKE Equaltion", closure_options[hydro_module.GOTM.tke_method - 1], true);


                        closure_options = new List<string>() {
                        "Parabolic",
                        "Triangular",
                        "Xing and Davies(1995)",
                        "Robert and Ouellet(1987)",
                        "Blackadar(two boundaries)(1962)",
                        "Bougeault and Andre(1986)",
                        "Eifler and Schrimpf(ISPRAMIX)(1992)",
                        "Dynamic dissipation rate equation",
                        "Dynamic Mellor-Yamada q ^ 2 l - equation",
                        "Generic length scale(GLS)"
                    };
                        // len_scale_method runs 1 to 10 over this list; for example 10 gives
                        // "Generic length scale(GLS)".
                        report.WriteTableRow("Length Scale Method", closure_options[hydro_module.GOTM.len_scale_method - 1], true);

                        closure_options = new List<string>() {
                        "Constant",
                        "Munk and Anderson(1954)",
                        "Schumann and Gerz(1995)",
                        "Eifler and Schrimpf(1992)"
                    };
                        // stab_method is one-based over four entries, so 1 gives "Constant" and 4
                        // gives "Eifler and Schrimpf(1992)".
                        report.WriteTableRow("Stability Method", closure_options[hydro_module.GOTM.stab_method - 1], true);
                    }
                    else
                    {
                        // Same one-based preset lookup as the custom branch, with the same range
                        // of 1 to 4.
                        report.WriteTableRow("Closure Model Presets", closure_options[hydro_module.ControlData.Turbulence.Vertical.Closure.Option - 1], true);
                    }
                }
            }

            return report.Content;
        }

        /// <summary>
        /// Appends rows to the caller's table instead of creating its own, so these rows, including
        /// the "Turbulence Closure Options" category row, sit between the module row and any later
        /// rows of the vertical report.
        /// </summary>
        private static void MellorYamadaOptions(ReportTable report, HydrodynamicModule hyd)
        {
            TurbulenceVertical vertical = hyd.ControlData.Turbulence.Vertical;
            MellorYamadaOptions options = vertical.Closure.MellorYamada;

            string value;
            // With SpatiallyVary == 1 the background row shows map averages, appended only when
            // both the AVO and ABO maps yield an average; for example averages 0.001 and 1E-08
            // give "Spatially Varying, Average: 0.001 , 1E-08".
            if (vertical.Background.SpatiallyVary == 1)
            {
                value = "Spatially Varying";
                double? viscosityAverage = MapAverage(hyd.MapAVO);
                double? diffusivityAverage = MapAverage(hyd.MapABO);
                if (viscosityAverage.HasValue && diffusivityAverage.HasValue)
                {
                    value += ", Average: " + viscosityAverage.Value.ToString("G4") + " , " + diffusivityAverage.Value.ToString("G4");
                }
            }
            else
            {
                value = "Constant: " + vertical.Background.ConstantViscosity.ToString("G4") + " , " + vertical.Background.ConstantDiffusivity.ToString("G4");
            }
            report.WriteTableRow("Background Eddy Viscosity, Diffusivity (AVO, ABO, m²/s)", value, true);

            // When MaxValue is disabled the row reads "Not Used" and the stored maxima are not
            // printed.
            value = vertical.MaxValue.Enabled
                ? vertical.MaxValue.Viscosity.ToString("G4") + " , " + vertical.MaxValue.Diffusivity.ToString("G4")
                : "Not Used";
            report.WriteTableRow("Maximum Eddy Viscosity, Diffusivity (AVMX, ABMX, m²/s)", value, true);

            // Option codes here are zero-based through TurbulenceOptionText: FilterAvoAvb 1 gives
            // the averaging filter, and 3 gives "Undefined (3)" instead of throwing.
            List<string> filterOptions = new List<string>() { "No Filter", "Average: T = ([t-1] + t)/2", "Square root: T = √([t-1] * t)" };
            report.WriteTableRow("Eddy Viscosity Time Advance Filter", TurbulenceOptionText(filterOptions, options.FilterAvoAvb), true);

            report.WriteTableCategoryRow("Turbulence Closure Options");

            // StabilityFunction 0 to 4 maps onto these five entries in order.
            List<string> stabilityOptions = new List<string>() { "Galperin et al. (in CALAVBOLD)", "Galperin et al.", "Kantha and Clayson (1994)", "Kantha (2003)", "Vincon-Leite et al. (2014)" };
            report.WriteTableRow("Nonequilibrium Stability Function", TurbulenceOptionText(stabilityOptions, options.StabilityFunction), true);

            // Only StabilityFunction 3 or 4, the fourth and fifth entries above, adds the QQ/QQL
            // stability row.
            if (options.StabilityFunction == 3
             || options.StabilityFunction == 4)
            {
                // QqStability 1 shows "Constants"; every other value shows the proportional form.
                string stabilityFunctions = options.QqStability == 1
                    ? "Constants"
                    : "Proportional to the momentum stability functions";
                report.WriteTableRow("QQ and QQL Stability Functions", stabilityFunctions, true);
            }

            List<string> wallProximityOptions = new List<string>() { "Disabled", "Parabolic Over Depth", "Open Channel", "Symmetric Linear", "Infinitely Deep Basin" };
            report.WriteTableRow("Wall Proximity Function", TurbulenceOptionText(wallProximityOptions, options.WallProximity), true);

            List<string> limitOptions = new List<string>() { "No length scale or RIQMAX limit", "Limit RIQMAX in the stability function", "Limit the length scale and RIQMAX in the stability function" };
            report.WriteTableRow("Turbulent Limiting Options", TurbulenceOptionText(limitOptions, options.LengthScaleLimit), true);

            // VKC is printed with up to six significant digits.
            report.WriteTableRow("Von Karman Constant (VKC)", options.Constants.VKC.ToString("G6"), true);
        }

        // Keeps a useful label instead of surfacing a runtime exception for unexpected legacy/custom values.
        private static string TurbulenceOptionText(List<string> options, int option)
        {
            // Any index inside the list returns its entry; anything else, negative included,
            // returns a label such as "Undefined (7)" instead of throwing.
            return option >= 0 && option < options.Count ? options[option] : "Undefined (" + option.ToString() + ")";
        }

        /// <summary>
        /// Returns null for a null map and for a map whose values are all NaN or that is empty, so
        /// callers print the label without an average; NaN cells are dropped first, so {1, NaN, 3}
        /// averages to 2.
        /// </summary>
        private static double? MapAverage(float[] map)
        {
            if (map == null)
            {
                return null;
            }

            List<float> validValues = map.Where(value => !float.IsNaN(value)).ToList();
            return validValues.Count == 0 ? null : validValues.Average();
        }

        /// <summary>
        /// Used by the horizontal report so a missing average falls back to the bare "Spatially
        /// Varying" text.
        /// </summary>
        private static string SpatialAverageText(double? average, string format)
        {
            return average.HasValue
                ? "Spatially Varying, Average: " + average.Value.ToString(format)
                : "Spatially Varying";
        }

        /// <summary>
        /// Generates a horizontal turbulence report based on the provided model.
        /// </summary>
        /// <param name="model">The model containing the horizontal turbulence data.</param>
        /// <param name="isSeparated">
        /// Specifies whether the report should be separated.
        /// Default value is true.
        /// </param>
        /// <returns>The generated horizontal turbulence report as a string.</returns>
        public static string HydrodynamicReport_HTurbulence(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Horizontal Turbulence Options", isSeparated);

            string turb_model = "";
            // Option 0 writes a single "Disabled" row and skips every other horizontal row.
            if (hydro_module.ControlData.Turbulence.Horizontal.Option == 0)
            {
                report.WriteTableRow("Horizontal Viscosity", "Disabled", true);
            }
            else
            {
                //Turbulence Model
                if (hydro_module.ControlData.Turbulence.Horizontal.Smagorinsky.Constant != 0)
                {
                    turb_model = "Smagorinsky";
                }
                else
                {
                    turb_model = "Computed";
                }
                if (hydro_module.ControlData.Turbulence.Horizontal.Option != 1)
                {
                    if (hydro_module.ControlData.Turbulence.Horizontal.Option == 2)
                    {
                        turb_model += " with Water Column Diffusion";
                    }
                    else if (hydro_module.ControlData.Turbulence.Horizontal.Option == 3)
                    {
                        turb_model += " with Wall Drag";
                    }
                    else if (hydro_module.ControlData.Turbulence.Horizontal.Option == 4)
                    {
                        turb_model += " with Wall Drag and WC Diffusion";
                    }
                }
                report.WriteTableRow("Horizontal Viscosity", turb_model, true);

                //Turbulence Filter
                if (hydro_module.ControlData.Turbulence.Horizontal.Filter == 0)
                {
                    report.WriteTableRow("Time Advance Filter", "Not Used", true);
                }
                else
                {
                    report.WriteTableRow("Time Advance Filter", "Apply a time advance filter to each HMD term", true);
                }

                //Turbulence Wall Boundary Condition
                if (hydro_module.ControlData.Turbulence.Horizontal.Option == 3 || hydro_module.ControlData.Turbulence.Horizontal.Option == 4)
                {
                    turb_model = "Partial Slip - wall drag (Wall Z0 = " + hydro_module.ControlData.Turbulence.Horizontal.WallRoughness.ToString("G4") + ")";
                }
                else
                {
                    if (hydro_module.ControlData.Turbulence.Horizontal.NoSlip > 0)
                    {
                        turb_model = "No Slip - zero velocity at the wall";
                    }
                    else
                    {
                        turb_model = "Free Slip - no wall shear";
                    }
                }
                report.WriteTableRow("Wall Boundary Condition", turb_model, true);

                TurbulenceBackground background = hydro_module.ControlData.Turbulence.Horizontal.Background;
                SmagorinskyOptions smagorinsky = hydro_module.ControlData.Turbulence.Horizontal.Smagorinsky;
                // Spatially varying coefficients are summarised from the AHO and AHD maps, with
                // AHO shown to five significant digits and AHD to four.
                if (smagorinsky.SpatiallyVary == 1)
                {
                    report.WriteTableRow(AhoLabel, SpatialAverageText(MapAverage(hydro_module.MapAHO), "G5"), true);
                    report.WriteTableRow(AhdLabel, SpatialAverageText(MapAverage(hydro_module.MapAHD), "G4"), true);
                }
                else
                {
                    // A positive multiplier makes AHO scale with cell area, so the row shows the
                    // multiplier and, when MapAHO yields one, its average; otherwise the single
                    // constant is shown.
                    if (background.Multiplier > 0)
                    {
                        turb_model = "Cell area multiplier: " + background.Multiplier.ToString("G4");
                        double? average = MapAverage(hydro_module.MapAHO);
                        if (average.HasValue) { turb_model += ", Average: " + average.Value.ToString("G5"); }
                    }
                    else
                    {
                        turb_model = "Constant: " + background.Constant.ToString("G5");
                    }
                    report.WriteTableRow(AhoLabel, turb_model, true);
                    // This row always shows the Smagorinsky constant, so when the label above was
                    // "Computed" because the constant is 0 it reads "Constant: 0".
                    report.WriteTableRow(AhdLabel, "Constant: " + smagorinsky.Constant.ToString("G4"), true);
                }

                //Turbulence HMD Cells
                if (hydro_module.ControlData.Turbulence.Horizontal.Subset > 0)
                {
                    turb_model = "A subset of cells will be used for HMD";
                }
                else
                {
                    turb_model = "All the model cells will be used for HMD";
                }
                report.WriteTableRow("HMD Cells", turb_model, true);
            }

            return report.Content;
        }

        /// <summary>
        /// Generates the numerical options report for the hydrodynamic model.
        /// </summary>
        /// <param name="model">The model containing the hydrodynamic data.</param>
        /// <param name="isSeparated">
        /// Specifies whether the report should be generated as a standalone report (true) 
        /// or embedded within another report (false).
        /// </param>
        /// <returns>
        /// The generated numerical options report as a string.
        /// </returns>
        public static string HydrodynamicReport_NumericalOptions(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Numerical Options", isSeparated);

            string value;
            //Array Solver
            if (model.HydroModule.ControlData.SolutionMethod.ExternalMode.Solver == 9)
            {
                value = "Congugate Gradient Solver";
            }
            else
            {
                value = "Invalid Solver";
            }
            report.WriteTableRow("Array Solver", value.ToString(), true);

            //Array Solver ~ Residual
            report.WriteTableRow("Residual", hydro_module.ControlData.SolutionMethod.ExternalMode.Residual.ToString(), true);

            //Pressure Gradient Formulation
            value = "Internal Pressure Gradient Formulation";
            // This row is fixed text and is not read from the model.
            report.WriteTableRow("Buoyancy Forcing", value, true);

            //Time Integration Scheme
            if (hydro_module.ControlData.SolutionMethod.Option == 0)
            {
                report.WriteTableRow("Solution", "3 Time Level", true);
                report.WriteTableRow("Trapezoidal Correction Timing", model.HydroModule.ControlData.SolutionMethod.ThreeTimeLevel.TrapezoidalCorrection.ToString(), true);
            }
            else
            {
                report.WriteTableRow("Solution", "2 Time Level", true);
            }

            //Spatial differencing scheme for the momentum advection
            value = "";
            int option = hydro_module.ControlData.SolutionMethod.ThreeTimeLevel.MomentumAdvection;
            switch (option)
            {
                case 0:
                    value = "Upwind Difference";
                    break;
                case 1:
                    value = "Central Difference";
                    break;
                case 2:
                    value = "Experimental Upwind Difference";
                    break;
            }
            report.WriteTableRow("Momentum Option", value, true);

            //Turbulent transport scheme
            switch (hydro_module.ControlData.SolutionMethod.TurbTransport)
            {
                case 0:
                    value = "Upwind Difference";
                    break;
                case 1:
                    value = "Ultimate-Quickest";
                    break;
                default:
                    value = "Undefined";
                    break;
            }

            report.WriteTableRow("Turbulence Transport", value, true);
            return report.Content;
        }

        /// <summary>
        /// Generates a report for vegetation options based on the given model.
        /// </summary>
        /// <param name="model">The model containing the vegetation data.</param>
        /// <param name="isSeparated">True if the vegetation options should be separated, false otherwise.</param>
        /// <returns>The generated vegetation options report as a string.</returns>
        public static string HydrodynamicReport_Vegetation(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Vegetation Options", isSeparated);

            report.WriteTableRow("Vegetation Flag", hydro_module.ControlData.Vegetation.Option.ToString(), true);
            // Reports how many entries the Classes collection holds, not a separately stored
            // count.
            report.WriteTableRow("Number of Classes", hydro_module.ControlData.Vegetation.Classes.Count.ToString(), true);
            // LaminarFlow 1 prints "1"; every other value prints "0".
            report.WriteTableRow("Laminar Flag", hydro_module.ControlData.Vegetation.LaminarFlow == 1 ? "1" : "0", true);

            // Any positive Vegetation value in the time-varying fields counts as enabled.
            report.WriteTableRow("Time and Space Varying Vegetation Field", model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation > 0 ? "Enabled" : "Disabled", true);

            return report.Content;
        }

        /// <summary>
        /// Generates a report for the wave-induced turbulence options used in the hydrodynamic model.
        /// </summary>
        /// <param name="model">The hydrodynamic model.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated or not.</param>
        /// <returns>The generated wave-induced turbulence report as a string.</returns>
        public static string HydrodynamicReport_WaveTurbulence(Model model, bool isSeparated = true)
        {
            // "Off" stays for options of zero or below and for codes above 4, because the switch
            // has no default branch.
            string wave_induce = "Off";
            if (model.HydroModule.ControlData.Waves.Option > 0)
            {
                switch (model.HydroModule.ControlData.Waves.Option)
                {
                    case 1:
                        wave_induce = "Boundary Only [Linked]";
                        break;
                    case 2:
                        wave_induce = "Boundary && Current [Linked]";
                        break;
                    case 3:
                        wave_induce = "Boundary Only [Internal]";
                        break;
                    case 4:
                        wave_induce = "Boundary && Current [Internal]";
                        break;
                }
            }


            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Wave-induced Turbulence", isSeparated);

            report.WriteTableRow("Wave-induced Turbulence", wave_induce, true);

            return report.Content;
        }

        /// <summary>
        /// Generates a report for the density effects of the hydrodynamic model.
        /// </summary>
        /// <param name="model">The model containing the hydrodynamic data.</param>
        /// <param name="isSeparated">Indicates whether the report should be separated.</param>
        /// <returns>The density effects report as a string.</returns>
        public static string HydrodynamicReport_DensityEffects(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Density Effects", isSeparated);

            // "F3" always prints three decimals, so 0.5 shows as "0.500".
            report.WriteTableRow("Buoyancy Factor (dimensionless)", hydro_module.ControlData.Buoyancy.Coefficient.ToString("F3"), true);
            // Only 0 disables the gradient in 2-cell wide channels; any other value is reported as
            // enabled everywhere.
            report.WriteTableRow("Cross-Channel External Density Gradient", hydro_module.ControlData.Buoyancy.ZeroExtDensGrad2Cells == 0 ? "Disabled in 2-cell wide channels" : "Enabled everywhere (legacy)", true);

            return report.Content;
        }

        /// <summary>
        /// Generates a report for the Coriolis effect in the hydrodynamic model.
        /// </summary>
        /// <param name="model">The hydrodynamic model.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated or not.</param>
        /// <returns>The Coriolis effect report as a string.</returns>
        public static string HydrodynamicReport_Coriolis(Model model, bool isSeparated = true)
        {
            HydrodynamicModule hydro_module = model.HydroModule;

            ReportTable report = new ReportTable("Coriolis Effect", isSeparated);

            double circle_rotation = 7.291E-5; //angular velocity of the earth, omega (sec-1)
            // Inverts f = 2Ωsin(latitude): latitude = asin(f / 2 / Ω) in degrees. For f = 1.0E-4,
            // f/2/Ω = 5E-5 / 7.291E-5 ≈ 0.6858, giving about 43.30 degrees; if |f/2Ω| exceeds 1,
            // Math.Asin returns NaN and the row prints NaN.
            double latitude = Math.Asin((hydro_module.ControlData.Coriolis.Constant / 2) / circle_rotation) * 180 / Math.PI;

            report.WriteTableRow("Effective Latitude", $"{latitude:F3} degrees", true);
            // "E6" prints scientific notation with six decimals, so 1.0E-4 shows as
            // "1.000000E-004".
            report.WriteTableRow("Coriolis Factor", $"{hydro_module.ControlData.Coriolis.Constant:E6}", true);
            // Any positive SpatiallyVarying value is reported as "Yes".
            report.WriteTableRow("Spatially Varying (LXLY.INP)", hydro_module.ControlData.Coriolis.SpatiallyVarying > 0 ? "Yes" : "No", true);

            return report.Content;
        }

        /// <summary>
        /// Generates a report for wind forcing based on the provided model.
        /// </summary>
        /// <param name="model">The model containing the wind forcing data.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated.</param>
        /// <returns>The generated wind forcing report as a string.</returns>
        public static string HydrodynamicReport_Wind(Model model, bool isSeparated = true)
        {
            ReportTable report = new ReportTable("Wind Forcing", isSeparated);

            //Wind Drag Approach
            report.WriteTableCategoryRow("Surface Drag Approach");
            string value;
            // Codes 0 to 4 name a drag formulation; anything else prints "Undefined".
            int option = model.HydroModule.ControlData.WindDrag.Option;
            switch (option)
            {
                case 0:
                    value = "Orginal EFDC+ wind drag approach";
                    break;
                case 1:
                    value = "Orginal EFDC+ wind drag approach with relative water velocities";
                    break;
                case 2:
                    value = "Hersbach 2011 (ECMWF) with relative water velocities";
                    break;
                case 3:
                    value = "Simplified COARE3.6 with relative water velocities";
                    break;
                case 4:
                    value = "User defined wind drag relationship";
                    break;
                default:
                    value = "Undefined";
                    break;
            }
            report.WriteTableRow("Option Used", value, true);

            //Wind Data
            report.WriteTableCategoryRow("Wind Data");
            // Prints model.WindModule.NWSER as stored.
            report.WriteTableRow("Number of Time Series", model.WindModule.NWSER.ToString(), true);

            report.WriteTableRow("Time and Space Varying Wind Field", model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind > 0 ? "Enabled" : "Disabled", true);

            value = "Not activated";
            if (model.HydroModule != null)
            {
                // Codes 0 to 4 map to a cyclone model or "Not activated"; any other code prints
                // "Undefined".
                switch (model.HydroModule.ControlData.WindDrag.TropicalCyclone.Option)
                {
                    case 0:
                        value = "Not activated";
                        break;
                    case 1:
                        value = "Holland (1980)";
                        break;
                    case 2:
                        value = "Hubbert et al. (1991)";
                        break;
                    case 3:
                        value = "McConochie et al. (2004)";
                        break;
                    case 4:
                        value = "Willoughby et al. (2006)";
                        break;
                    default:
                        value = "Undefined";
                        break;
                }
            }
            report.WriteTableRow("Tropical Cyclone", value, true);

            //Wind Shelter
            report.WriteTableCategoryRow("Wind Sheltering");
            // A null sheltering array skips the statistics but keeps the category and time-varying
            // rows. The three statistic rows are appended as raw HTML with two decimals, and a
            // non-null empty array would make Average throw InvalidOperationException.
            float[] sheltering = model.WindModule.Sheltering;
            if (sheltering != null)
            {
                report.Append($"<tr><td class=\"lbl\">Average:</td><td class=\"val\"><b>{sheltering.Average():F2}</b></td></tr><tr><td class=\"lbl\">Min:</td><td class=\"val\"><b>{sheltering.Min():F2}</b></td></tr><tr><td class=\"lbl\">Max:</td><td class=\"val\"><b>{sheltering.Max():F2}</b></td></tr>");
            }
            report.WriteTableRow("Time and Space Varying Wind Shelter Field", model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter > 0 ? "Enabled" : "Disabled", true);

            return report.Content;
        }


        /// <summary>
        /// Generates a report for the initial conditions of a model.
        /// </summary>
        /// <param name="model">The model for which to generate the report.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated.</param>
        /// <returns>The generated report as a string.</returns>
        public static string InitialConditionsReport(Model model, bool isSeparated = true)
        {
            // Returns an empty string, with no header or table, when there is no model or grid.
            if (model == null) return string.Empty;
            if (model.Grid == null) return string.Empty;

            // Refreshes model.Grid.Stats, which every row below reads by GridStatsRow and
            // GridStatsColumn index.
            model.Grid.GridStatistics();

            // Placeholders are name, unit abbreviation, then mean, min and max, each printed with
            // three decimals.
            string html_fmt = @"<tr><td>{0} ({1})</td><td class=""lbl"">{2:F3}</td><td class=""lbl"">{3:F3}</td><td class=""lbl"">{4:F3}</td></tr>";

            UnitLength units_length;
            UnitTemperature units_temp;
            // UnitSystem.US selects feet; every other unit system falls back to metres.
            if (model.Units == UnitSystem.US)
            {
                units_length = new UnitLengthFoot();
                units_temp = new UnitTemperatureFahrenheit();
            }
            else
            {
                units_length = new UnitLengthMeter();
                units_temp = new Common.UnitConversion.UnitTemperatureCelsius();
            }

            StringWriter report = new StringWriter();
            Report.WriteReportHeader(report, "Initial Conditions", isSeparated);
            report.WriteLine("<table>");
            report.WriteLine(@"<tr><th style=""text-align:center"">Parameter</th><th style=""text-align:center"">Mean</th><th style=""text-align:center"">Min.</th><th style=""text-align:center"">Max.</th></tr>");
            // FromBase converts each stored statistic into the chosen length unit before
            // formatting.
            report.WriteLine(html_fmt, "Bathymetry", units_length.Abbr, units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Mean]), units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Min]), units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Max]));
            // The "Water Surface Elevation" row reads the WaterDepth statistics row.
            report.WriteLine(html_fmt, "Water Surface Elevation", units_length.Abbr, units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Mean]), units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Min]), units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Max]));
            report.WriteLine(Report.SalinityICStatistics(model), false);
            report.WriteLine(Report.TemperatureICStatistics(model), false);
            // The tracer row is fixed at "N/A" and is not read from the model.
            string value = "N/A";
            Report.WriteTableRow(report, "Tracer (mg/L)", value, false);
            // For each module row the last argument is the same flag that chose "Yes" or "N/A".
            Report.WriteTableRow(report, "Shellfish", model.IsShellfishOn ? "Yes" : "N/A", model.IsShellfishOn);
            // The value shows "Yes" when either SedZLJ or the SedOrg cohesives are enabled, while
            // the last argument uses only the SedOrg cohesive flag.
            Report.WriteTableRow(report, "Cohesive Sediments", (model.SedimentModule.SedZLJ.Enabled || model.SedimentModule.SedOrg.Cohesives.Enabled) ? "Yes" : "N/A", model.SedimentModule.SedOrg.Cohesives.Enabled);
            Report.WriteTableRow(report, "Non-Cohesive Sediments", model.SedimentModule.SedOrg.NonCohesives.Enabled ? "Yes" : "N/A", model.SedimentModule.SedOrg.NonCohesives.Enabled);
            Report.WriteTableRow(report, "Chemical Fate and Transport", model.ChemFate.Enabled ? "Yes" : "N/A", model.ChemFate.Enabled);
            Report.WriteTableRow(report, "Eutrophication", model.IsWaterQualityOn ? "Yes" : "N/A", model.IsWaterQualityOn);
            Report.WriteTableRow(report, "Waves", model.IsWaveOn ? "Yes" : "N/A", model.IsWaveOn);
            Report.WriteTableRow(report, "Lagrangrian Particle Tracking", model.IsLPTOn ? "Yes" : "N/A", model.IsLPTOn);
            Report.WriteTableRow(report, "Ice", model.IsIceOn ? "Yes" : "N/A", model.IsIceOn);
            report.WriteLine("</table>");
            // A standalone report is closed with the footer; an embedded one ends with "<hr>" so
            // it is visually separated from the next section.
            if (isSeparated)
            {
                Report.WriteReportFooter(report);
            }
            else
            {
                report.WriteLine("<hr>");
            }
            return report.ToString();
        }

        /// <summary>
        /// Generates a report for the initial conditions of a model.
        /// </summary>
        /// <param name="model">The model for which to generate the report.</param>
        /// <param name="isSeparated">Specifies whether to separate the report.</param>
        /// <returns>The initial conditions report as a string.</returns>
        public static string ICReport_Bathymetry(Model model, bool isSeparated = true)
        {
            if (model == null) return string.Empty;
            if (model.Grid == null) return string.Empty;

            model.Grid.GridStatistics();

            UnitLength units_length;
            if (model.Units == UnitSystem.US)
            {
                units_length = new UnitLengthFoot();
            }
            else
            {
                units_length = new UnitLengthMeter();
            }

            // Replaces NaN mean, a Min still at double.MaxValue, and a Max still at
            // double.MinValue with 0 so those cases print 0.000; the writes change
            // model.Grid.Stats itself.
            if (double.IsNaN(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Mean])) { model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Mean] = 0; }
            if (model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Min] == double.MaxValue) { model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Min] = 0; }
            if (model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Max] == double.MinValue) { model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Max] = 0; }

            StringWriter report = new StringWriter();
            Report.WriteReportHeader(report, "Initial Conditions - Bathymetry", isSeparated);
            report.WriteLine("<table>");
            Report.WriteTableRow(report, "Mean Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Mean]).ToString("F3"), true);
            Report.WriteTableRow(report, "Min. Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Min]).ToString("F3"), true);
            Report.WriteTableRow(report, "Max. Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Bathymetry, (int)GridStatsColumn.Max]).ToString("F3"), true);
            // Any positive Bathymetric value counts as enabled.
            Report.WriteTableRow(report, "Time and Space Varying Bathymetry Field", model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric > 0 ? "Enabled" : "Disabled", true);
            report.WriteLine("</table>");
            if (isSeparated)
            {
                Report.WriteReportFooter(report);
            }
            else
            {
                report.WriteLine("<hr>");
            }
            return report.ToString();
        }

        /// <summary>
        /// Generates a report on the initial water depth conditions of a model.
        /// </summary>
        /// <param name="model">The model for which to generate the report.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated.</param>
        /// <returns>The initial water depth report as a string.</returns>
        public static string ICReport_WaterDepth(Model model, bool isSeparated = true)
        {
            if (model == null) return string.Empty;
            if (model.Grid == null) return string.Empty;
            // Unlike the bathymetry report, no sentinel values are replaced here, so the
            // statistics print exactly as GridStatistics left them.
            model.Grid.GridStatistics();

            UnitLength units_length;
            if (model.Units == UnitSystem.US)
            {
                units_length = new UnitLengthFoot();
            }
            else
            {
                units_length = new UnitLengthMeter();
            }

            StringWriter report = new StringWriter();
            Report.WriteReportHeader(report, "Initial Conditions - Water Surface Elevations and Depths", isSeparated);
            report.WriteLine("<table>");
            // Elevation rows read the WaterDepth statistics row, and the depth rows below read the
            // Depth row.
            Report.WriteTableRow(report, "Mean Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Mean]).ToString("F3"), true);
            Report.WriteTableRow(report, "Min. Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Min]).ToString("F3"), true);
            Report.WriteTableRow(report, "Max. Elevation (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.WaterDepth, (int)GridStatsColumn.Max]).ToString("F3"), true);
            Report.WriteTableRow(report, "Mean Depth (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Depth, (int)GridStatsColumn.Mean]).ToString("F3"), true);
            Report.WriteTableRow(report, "Min. Depth (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Depth, (int)GridStatsColumn.Min]).ToString("F3"), true);
            Report.WriteTableRow(report, "Max. Depth (" + units_length.Abbr + ")", units_length.FromBase(model.Grid.Stats[(int)GridStatsRow.Depth, (int)GridStatsColumn.Max]).ToString("F3"), true);
            report.WriteLine("</table>");
            if (isSeparated)
            {
                Report.WriteReportFooter(report);
            }
            else
            {
                report.WriteLine("<hr>");
            }
            return report.ToString();
        }

        /// <summary>
        /// Generates a report on the initial bottom roughness conditions of a model.
        /// </summary>
        /// <param name="model">The model for which to generate the report.</param>
        /// <param name="isSeparated">Specifies whether the report should be separated.</param>
        /// <returns>The initial bottom roughness report as a string.</returns>
        public static string ICReport_Roughness(Model model, bool isSeparated = true)
        {
            if (model == null) return string.Empty;
            if (model.Grid == null) return string.Empty;
            // GridStatistics must run first because the spatially varying branch reads the
            // Roughness statistics row.
            model.Grid.GridStatistics();

            BottomDrag br = model.HydroModule.ControlData.BottomDrag;

            ReportTable report = new ReportTable("Bottom Roughness", isSeparated);

            string drag_approach = "";
            // Codes 0 to 2 name an approach; any other code leaves the row empty.
            switch (br.Option)
            {
                case 0:
                    drag_approach = "EFDC+ 10.0 and Later";
                    break;
                case 1:
                    drag_approach = "EFDC+ 8.X";
                    break;
                case 2:
                    drag_approach = "Legacy EFDC+ Versions";
                    break;
            }
            report.WriteTableRow("Drag Coefficient Approach", drag_approach, true);
            report.WriteTableRow("Roughness Specification", br.SpatiallyVary ? "Spatially varying" : "Spatially constant", true);

            // SpatiallyVary is a bool here. True shows grid statistics and false shows the single
            // constant, both rounded to six decimals with Math.Round's default to-even midpoint
            // rule, so 0.0012345678 prints as 0.001235.
            if (br.SpatiallyVary)
            {
                report.WriteTableRow("Average (m)", Math.Round(model.Grid.Stats[(int)GridStatsRow.Roughness, (int)GridStatsColumn.Mean], 6).ToString(), true);
                report.WriteTableRow("Minimum (m)", Math.Round(model.Grid.Stats[(int)GridStatsRow.Roughness, (int)GridStatsColumn.Min], 6).ToString(), true);
                report.WriteTableRow("Maximum (m)", Math.Round(model.Grid.Stats[(int)GridStatsRow.Roughness, (int)GridStatsColumn.Max], 6).ToString(), true);
            }
            else
            {
                report.WriteTableRow("Constant (m)", Math.Round(br.Constant, 6).ToString(), true);
            }

            // Any positive BottomRoughness value in the time-varying fields counts as enabled.
            report.WriteTableRow("Time and Space Varying Roughness Field", model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness > 0 ? "Enabled" : "Disabled", true);
            return report.Content;
        }
    }
}
