/*
 * Builds the HTML fragments for three groups of model settings: rooted-plant options, ice options
 * and groundwater options, each returned as a string. Each method writes into its own
 * StringWriter. It starts with WriteReportHeader, then fills one table with label/value rows from
 * WriteTableRow and WriteTableCategoryRow, reading only the Model passed in. They share no state
 * and can be called in any order. In WQRPEMReport and IceReport, isSeparated also picks the
 * ending: WriteReportFooter when true, a horizontal rule when false. GroundwaterReport returns as
 * soon as its table closes.
 */
using EVRALIX.Data.InputDataModels.Temperature;
using System;
using System.IO;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Returns the rooted-plant settings section. The three linkage rows appear only when
        /// ISRPEM is above zero, so an ISRPEM of 0 yields a table with a single row.
        /// </summary>
        public static string WQRPEMReport(Model m_model, bool isSeparated = true)
        {
            StringWriter swHtml = new StringWriter();
            WaterQualityModule wqModule = m_model.WQModule;

            WriteReportHeader(swHtml, "RPEM", isSeparated);

            swHtml.WriteLine("<table>");
            // Any nonzero ISRPEM, negative included, gets the "Simulate" wording here, while the
            // detail rows below need a strictly positive value.
            WriteTableRow(swHtml, "Rooted Plant Sub-Model", wqModule.ISRPEM == 0 ? "Do Not Simulate Rooted Plants or Epiphytes" : "Simulate Rooted Plants with Optional Epiphytes");

            if (wqModule.ISRPEM > 0)
            {
                // IRPEMWC and IRPEMSD compare against 1 for the disabled wording, so 0 or any
                // value other than 1 reports the interaction as used; IRPEME instead compares
                // against 0.
                WriteTableRow(swHtml, "RPEM - Water Column Linkage",
                    wqModule.SubModules.RPEM.IRPEMWC == 1 ? "Disable RPEM - Water Column Nutrient Interaction" : "Use RPEM - Water Column Nutrient Interaction");

                WriteTableRow(swHtml, "Epiphyte Algae Sub-Model",
                    wqModule.SubModules.RPEM.IRPEME == 0 ? "Epiphytes Not Simulated" : "Epiphytes Growing on Rooted Plants");

                WriteTableRow(swHtml, "RPEM - Sediment Diagenesis Linkage",
                    wqModule.SubModules.RPEM.IRPEMSD == 1 ? "Disable RPEM - Sediment Diagenesis Interaction" : "Use RPEM - Sediment Diagenesis Interaction");
            }

            swHtml.WriteLine("</table>");

            // With isSeparated true the fragment is closed as a standalone report; otherwise a
            // rule separates it from whatever section follows in a combined document.
            if (isSeparated)
                WriteReportFooter(swHtml);
            else
                swHtml.WriteLine("<hr>");

            return swHtml.ToString();
        }

        /// <summary>
        /// Returns the ice section. Detail rows need both the IsIceOn flag and non-null ice
        /// options, then layer by IceOption: 1 and 2 add their own blocks, 3 and 4 share the
        /// heat-coupled block, and 4 alone adds frazil transport.
        /// </summary>
        public static string IceReport(Model model, bool isSeparated = true)
        {
            StringWriter swHtml = new StringWriter();

            WriteReportHeader(swHtml, "Ice", isSeparated);

            swHtml.WriteLine("<table>");

            // Null-conditional access turns a missing temperature module or control data into a
            // null ice, which the next line treats as ice off even when IsIceOn is true.
            IceOptions ice = model.TempModule?.ControlData?.Ice;
            bool iceEnabled = model.IsIceOn && ice != null;

            WriteTableCategoryRow(swHtml, "General");
            WriteTableRow(swHtml, "Ice Model", iceEnabled ? "Active" : "Inactive", iceEnabled);

            if (iceEnabled)
            {
                // An IceOption outside 1 to 4, such as 0, still gets the shared parameter rows
                // below and is labelled "Unknown (0)".
                string iceOption = ice.IceOption switch
                {
                    1 => "External Ice Time Series (ISER & ICEMAP)",
                    2 => "Specified ON/OFF Ice Cover",
                    3 => "Heat Coupled Ice Model",
                    4 => "Heat Coupled Ice Model with Frazil Transport",
                    _ => $"Unknown ({ice.IceOption})"
                };
                WriteTableRow(swHtml, "Approach", iceOption);

                // General Ice Parameters
                WriteTableCategoryRow(swHtml, "Ice Parameters");
                // G4 keeps at most four significant digits and switches to exponent form for large
                // values, so 2.5 prints as 2.5 and 123456 as 1.235E+05.
                WriteTableRow(swHtml, "Water-Ice Interface Temperature (°C)", ice.TempIce.ToString("G4"), true);
                WriteTableRow(swHtml, "Ice/Water Drag Coefficient", ice.CdIce.ToString("G4"), true);
                WriteTableRow(swHtml, "Maximum Ice Thickness (m)", ice.IceThmx.ToString("G4"), true);
                WriteTableRow(swHtml, "Minimum Ice Thickness (m)", ice.IceThmn.ToString("G4"), true);

                // Option 1: External Ice Time Series
                if (ice.IceOption == 1 && model.IceModule != null)
                {
                    // The option 1 and option 2 blocks are skipped silently when IceModule is
                    // null; here a null ISER list counts as 0.
                    WriteTableCategoryRow(swHtml, "Time Series Data");
                    WriteTableRow(swHtml, "Number of Ice Time Series", (model.IceModule.ISER?.Count ?? 0).ToString());
                }

                // Option 2: Specified ON/OFF Ice Cover
                if (ice.IceOption == 2 && model.IceModule != null)
                {
                    // ISICECOV is switched on directly, while ISICETHK and ICETHKFUN are rounded
                    // first with Math.Round's round-half-to-even rule. A stored 0.6 becomes 1
                    // (Read from File), and 2.5 becomes 2. Values with no matching case print in
                    // their raw, unrounded form.
                    IceModule iceMod = model.IceModule;
                    WriteTableCategoryRow(swHtml, "Ice Cover / Thickness Settings");

                    // Ice cover method (ISICECOV)
                    string icecovStr = iceMod.ISICECOV switch
                    {
                        0 => "Start/Stop Julian Days",
                        1 => "Read from File (ISER.INP)",
                        2 => "Simple Calculation Using Air Temperature",
                        3 => "Complex Calculation",
                        _ => iceMod.ISICECOV.ToString()
                    };
                    WriteTableRow(swHtml, "Ice Cover Method", icecovStr);

                    // Ice thickness method (ISICETHK)
                    int icethkOpt = (int)Math.Round(iceMod.ISICETHK);
                    string icethkStr = icethkOpt switch
                    {
                        0 => "Start/Stop Julian Days with Max Ice Thickness",
                        1 => "Read from File (ISER.INP)",
                        2 => "Simple Calculation Using Air Temperature",
                        3 => "Complex Calculation",
                        _ => iceMod.ISICETHK.ToString()
                    };
                    WriteTableRow(swHtml, "Ice Thickness Method", icethkStr);

                    // Thickness function (ICETHKFUN)
                    int ificethkun = (int)Math.Round(iceMod.ICETHKFUN);
                    string ificethkunStr = ificethkun switch
                    {
                        0 => "Constant",
                        1 => "Linear",
                        2 => "Half Cosine Wave",
                        _ => iceMod.ICETHKFUN.ToString()
                    };
                    WriteTableRow(swHtml, "Thickness Profile", ificethkunStr);

                    // Ice thickness constant
                    WriteTableRow(swHtml, "Ice Thickness (m)", ice.Ricethk0.ToString("G4"));

                    // Julian day date ranges
                    WriteTableRow(swHtml, "Day Ice Cover Begins", iceMod.DYICEBEG.ToString("G4"));
                    // The begin, end and decay-day rows print for every cover and thickness
                    // method, not only for the Julian-day methods.
                    WriteTableRow(swHtml, "Day Ice Cover Ends", iceMod.DYICEEND.ToString("G4"));
                    WriteTableRow(swHtml, "Day Maximum Ice Thickness Reached", iceMod.DYICEM1.ToString("G4"));
                    WriteTableRow(swHtml, "Day Maximum Ice Thickness Starts to Decay", iceMod.DYICEM2.ToString("G4"));
                }

                // Option 3 & 4: Heat Coupled Ice Model
                if (ice.IceOption >= 3)
                {
                    // IceOption 4 passes this test too, so it gets these rows plus the frazil
                    // block, and any value above 4 also lands here.
                    WriteTableCategoryRow(swHtml, "Heat Coupled Parameters");
                    WriteTableRow(swHtml, "Water-to-Ice Heat Exchange Coefficient", ice.Hwi.ToString("G4"));
                    WriteTableRow(swHtml, "Ice Thermal Conductivity (W/m/°C)", ice.IceK.ToString("G4"));
                    WriteTableRow(swHtml, "Solar Albedo", ice.Albedo.ToString("G4"));
                    // BETAI comes from IceModule rather than the ice options, so only its row
                    // drops out when that module is null.
                    if (model.IceModule != null)
                        WriteTableRow(swHtml, "Fraction of Shortwave Absorbed at Ice Surface", model.IceModule.BETAI.ToString("G4"));
                    WriteTableRow(swHtml, "Light Extinction for Ice Cover (1/m)", ice.GammaI.ToString("G4"));
                    WriteTableRow(swHtml, "Ice Density (kg/m³)", ice.Rhoi.ToString("G4"));
                    WriteTableRow(swHtml, "Ice Melt Factor", ice.MeltFactor.ToString("G4"));

                    // Wind function on ice
                    string windFunc = ice.IsrHevap switch
                    {
                        0 => "Ryan-Harleman",
                        1 => "User Defined",
                        _ => $"Option {ice.IsrHevap}"
                    };
                    WriteTableRow(swHtml, "Wind Function over Ice", windFunc);

                    // User-defined wind coefficients (AFWI, BFWI, CFWI)
                    if (ice.IsrHevap == 1)
                    {
                        // The A, B and C coefficients are listed only for IsrHevap 1; the
                        // Ryan-Harleman choice and any other value leave them out.
                        WriteTableRow(swHtml, "Wind Function Coefficient A", ice.Afwi.ToString("G4"));
                        WriteTableRow(swHtml, "Wind Function Coefficient B", ice.Bfwi.ToString("G4"));
                        WriteTableRow(swHtml, "Wind Function Coefficient C", ice.Cfwi.ToString("G4"));
                    }
                }

                // Frazil Ice Transport (IceOption 4 only)
                if (ice.IceOption == 4)
                {
                    WriteTableCategoryRow(swHtml, "Frazil Ice Transport");
                    WriteTableRow(swHtml, "Frazil Ice Rise Velocity (m/s)", ice.RiseVel.ToString("G4"));
                }
            }

            swHtml.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(swHtml);
            else
                swHtml.WriteLine("<hr>");

            return swHtml.ToString();
        }

        /// <summary>
        /// Returns the groundwater section. The option label comes from the JSON boundary-condition
        /// input, the numeric rows come from GroundwaterModule and the wetting/drying control data,
        /// and the count rows appear only for an option above 0.
        /// </summary>
        public static string GroundwaterReport(Model model, bool isSeparated = true)
        {
            StringWriter swHtml = new StringWriter();

            WriteReportHeader(swHtml, "Groundwater", isSeparated);

            swHtml.WriteLine("<table>");

            WriteTableCategoryRow(swHtml, "GroundWater Information");

            // An option outside 0 to 3 leaves this empty, so the Option row still prints but with
            // a blank value.
            string optionGroundWater = "";
            if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 0)
                optionGroundWater = "Disable";
            else if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 1)
                optionGroundWater = "Soil Wetting / Drying";
            else if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 2)
                optionGroundWater = "Groundwater Interaction";
            else if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option == 3)
                optionGroundWater = "Zoned Constant Seepage";

            WriteTableRow(swHtml, "Option", optionGroundWater);
            // Plain ToString formats with the current culture and full precision, unlike the G4
            // formatting used by the other sections.
            WriteTableRow(swHtml, "Groundwater Elevation (ISGWIE)", model.GroundwaterModule.ISGWIE.ToString());
            WriteTableRow(swHtml, "Depth Active Groundwater (m)", model.GroundwaterModule.DAGWZ.ToString());
            WriteTableRow(swHtml, "Effective Porosity", model.GroundwaterModule.RNPOR.ToString());
            WriteTableRow(swHtml, "Maximum Infiltration Rate (m/s)", model.GroundwaterModule.RIFTRM.ToString());
            WriteTableRow(swHtml, "Use Percolate or Eliminate Excess Water in Dry Cells", model.HydroModule.ControlData.WettingDrying.Percolation.ToString());
            if (model.JsonInputData.boundary_conditions.TwoDBoundaries.Groundwater.Option > 0)
            {
                // A null GWSER is shown as 0 rather than omitted.
                WriteTableRow(swHtml, "Groundwater Time Series", model.GWSER != null ? model.GWSER.Count.ToString() : "0");
                // The seepage-class row is written only when at least one class exists, so zero
                // classes leave no row at all.
                if (model.GroundwaterModule.Classes.Count > 0)
                    WriteTableRow(swHtml, "# Seepage Classes", model.GroundwaterModule != null ? model.GroundwaterModule.Classes.Count.ToString() : "0");
            }

            swHtml.WriteLine("</table>");
            
            // No footer or separator is written here, whatever isSeparated holds; the caller gets
            // the closed table as is.
            return swHtml.ToString();
        }
    }
}
