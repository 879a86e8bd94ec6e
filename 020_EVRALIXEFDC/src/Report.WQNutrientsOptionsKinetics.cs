/*
 * Builds three HTML report fragments that describe the eutrophication water quality setup of a
 * Model. The first covers nutrient state variables and their kinetic constants, the second covers
 * loading, reaeration and saturation options, and the third covers global kinetics counts and
 * options. Each method fills its own StringWriter: first WriteReportHeader, then a single table of
 * category rows and label/value rows, then WriteReportFooter or an <hr> depending on isSeparated,
 * and finally it returns the text. A state variable counts as simulated when the ISTRWQ flag of
 * wq.Classes at a fixed index is positive. WQKineticsReport also rewrites those flags to 0 or 1,
 * so it changes the model it reports on.
 */
using System;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Generates a complete eutrophication nutrient report as an HTML document.
        /// When <paramref name="isSeparated"/> is true, the report is closed with the report footer.
        /// When false, the report table is followed by a horizontal rule for embedding in another page.
        /// </summary>
        public static string WQNutrientReport(Model model, bool isSeparated = true)
        {
            // All HTML is collected in memory and returned as one string at the end; nothing is
            // written to a file here.
            StringWriter sw = new StringWriter();
            WaterQualityModule wq = model.WQModule;

            // The header is written before the module check, so even an inactive module still
            // produces a titled report.
            WriteReportHeader(sw, "Eutrophication Nutrients", isSeparated);

            // The early return happens before any table is opened, so only the message and the
            // same footer-or-rule choice used at the end are written.
            if (!model.IsWaterQualityOn)
            {
                sw.WriteLine("<p>Water Quality (Eutrophication) module is not active.</p>");
                if (isSeparated) WriteReportFooter(sw); else sw.WriteLine("<hr>");
                return sw.ToString();
            }

            sw.WriteLine("<table>");

            // ========== General Options ==========
            WriteTableCategoryRow(sw, "General");

            string levelDesc;
            // Known kinetic levels get a description. Any other value is shown as its raw number,
            // so a level of 7 appears as "7".
            switch (wq.IWQLVL)
            {
                case 1: levelDesc = "Level 1 – WASP5 (single organic C, P, N classes)"; break;
                case 2: levelDesc = "Level 2 – Intermediate (refractory + labile organic C, P, N)"; break;
                case 3: levelDesc = "Level 3 – Same as Level 2"; break;
                case 4: levelDesc = "Level 4 – Extended CE-QUAL-ICM (4 organic C, P, N classes)"; break;
                default: levelDesc = wq.IWQLVL.ToString(); break;
            }
            WriteTableRow(sw, "Kinetic Level", levelDesc);
            // Like the other on/off rows below, this one passes the same on/off state to
            // WriteTableRow as a boolean alongside the display text.
            WriteTableRow(sw, "Silica State Variables",
                wq.IWQSI == 1 ? "Active" : "Not Active", wq.IWQSI == 1);

            // ========== Dissolved Oxygen ==========
            bool isDOOn = wq.Classes != null && wq.Classes.Count > 15 && wq.Classes[15].ISTRWQ > 0;
            // isDOOn needs Classes to be non-null with at least 16 entries so that index 15
            // exists. A shorter or missing list reports "No" instead of throwing, and the whole DO
            // block below is skipped.
            WriteTableCategoryRow(sw, "Dissolved Oxygen (DOX)");
            WriteTableRow(sw, "Simulated", isDOOn ? "Yes" : "No", isDOOn);

            if (isDOOn)
            {
                // Reaeration
                string reaOption;
                // The ampersands are written as &amp; because the text goes into HTML. An
                // unrecognised option shows "Unknown" rather than its number, unlike the level and
                // saturation switches.
                switch (wq.IWQKA)
                {
                    case 0: reaOption = "Constant reaeration (WQKRO), no wind"; break;
                    case 1: reaOption = "Constant reaeration (WQKRO) plus wind"; break;
                    case 2: reaOption = "O'Connor-Dobbins (1958)"; break;
                    case 3: reaOption = "Owens &amp; Gibbs (1964)"; break;
                    case 4: reaOption = "Owens &amp; Gibbs Modified"; break;
                    case 5: reaOption = "3.7 × WaterSpeed / LayerThickness"; break;
                    default: reaOption = "Unknown"; break;
                }
                WriteTableRow(sw, "Reaeration Option", reaOption);
                // G4 formats to four significant digits, so 1.23456 is shown as "1.235". Every
                // numeric parameter in this report uses the same format.
                WriteTableRow(sw, "Reaeration Constant (K<sub>RO</sub>)", wq.KRO.ToString("G4"));
                WriteTableRow(sw, "Temperature Rate Constant for Reaeration (K<sub>TR</sub>)", wq.KTR.ToString("G4"));
                WriteTableRow(sw, "Reaeration Adjustment Factor", wq.ReaAdj.ToString("G4"));
                WriteTableRow(sw, "O<sub>2</sub>/C Ratio – Photosynthesis/Respiration (gO<sub>2</sub>/gC)", wq.AOCR.ToString("G4"));
                WriteTableRow(sw, "O<sub>2</sub>/N Ratio – Nitrification (gO<sub>2</sub>/gN)", wq.AONT.ToString("G4"));

                // DO Saturation
                string dosat;
                // Values 0 to 2 map to named formulations, and any other code is printed as its
                // number.
                switch (wq.IDOSFRM)
                {
                    case 0: dosat = "Garcia and Gordon (1992)"; break;
                    case 1: dosat = "Chapra et al. (1997)"; break;
                    case 2: dosat = "Genet et al. (1974)"; break;
                    default: dosat = wq.IDOSFRM.ToString(); break;
                }
                WriteTableRow(sw, "DO Saturation Formulation", dosat);

                // DO Elevation
                if (wq.IDOSELE > 0)
                {
                    // Value 1 maps to Chapra, 2 maps to Zison, and any other positive value, for
                    // example 3, prints as "3". The elevation offset row is only written in this
                    // branch.
                    string elevMethod = wq.IDOSELE == 1 ? "Chapra et al. (1997)"
                        : wq.IDOSELE == 2 ? "Zison et al. (1978)"
                        : wq.IDOSELE.ToString();
                    WriteTableRow(sw, "DO Elevation Adjustment Method", elevMethod);
                    WriteTableRow(sw, "Elevation Offset (m)", wq.DOELEV.ToString("G4"));
                }
                else
                {
                    // Reached for IDOSELE zero or negative, so no offset value is shown.
                    WriteTableRow(sw, "DO Elevation Adjustment", "Not Used", false);
                }

                // COD (nested under DO when Class 15 is active)
                bool isCODOn = wq.Classes != null && wq.Classes.Count > 14 && wq.Classes[14].ISTRWQ > 0;
                // COD uses index 14 and needs Count > 14. Because this check sits inside the DO
                // block, COD rows never appear when DO is not simulated, even if the COD class
                // itself is on.
                if (isCODOn)
                {
                    WriteTableRow(sw, "COD", "Active");
                    WriteTableRow(sw, "COD Decay Rate (1/day)", wq.KCD.ToString("G4"));
                    WriteTableRow(sw, "O<sub>2</sub> Half-Sat. for COD Decay (mg/L)", wq.KHCOD.ToString("G4"));
                    WriteTableRow(sw, "Reference Temperature for COD Decay (°C)", wq.TRCOD.ToString("G4"));
                    WriteTableRow(sw, "Temperature Rate Constant for COD Decay", wq.KTCOD.ToString("G4"));
                }
            }

            // ========== Carbon Components ==========
            bool isRPOCOn = wq.Classes != null && wq.Classes.Count > 0 && wq.Classes[0].ISTRWQ > 0;
            // Each flag follows the same guard: the list must be non-null and Count must exceed
            // the index, otherwise the variable is treated as off instead of causing an
            // out-of-range access.
            bool isLPOCOn = wq.Classes != null && wq.Classes.Count > 1 && wq.Classes[1].ISTRWQ > 0;
            bool isDOCOn = wq.Classes != null && wq.Classes.Count > 2 && wq.Classes[2].ISTRWQ > 0;
            bool isCO2On = wq.Classes != null && wq.Classes.Count > 18 && wq.Classes[18].ISTRWQ > 0;

            WriteTableCategoryRow(sw, "Carbon Components");
            WriteTableRow(sw, "RPOC (Refractory Particulate Organic C)", isRPOCOn ? "Active" : "Not Active", isRPOCOn);
            WriteTableRow(sw, "LPOC (Labile Particulate Organic C)", isLPOCOn ? "Active" : "Not Active", isLPOCOn);
            WriteTableRow(sw, "DOC (Dissolved Organic C)", isDOCOn ? "Active" : "Not Active", isDOCOn);
            // CO2 gets a row only when it is on. Unlike the three organic carbon rows, there is no
            // "Not Active" line for it.
            if (isCO2On) WriteTableRow(sw, "CO<sub>2</sub> (Carbon Dioxide)", "Active");

            // The shared carbon kinetic constants are listed if at least one of the three organic
            // carbon variables is on. CO2 alone does not bring them in.
            if (isRPOCOn || isLPOCOn || isDOCOn)
            {
                WriteTableRow(sw, "Min. Hydrolysis Rate of RPOC (1/day)", wq.KRC.ToString("G4"));
                WriteTableRow(sw, "Min. Hydrolysis Rate of LPOC (1/day)", wq.KLC.ToString("G4"));
                WriteTableRow(sw, "Min. Mineralization Rate of DOC (1/day)", wq.KDC.ToString("G4"));
                // Each Chl-a related constant is listed only when it is non-zero, so a zero value
                // leaves no row at all.
                if (wq.KRCalg != 0) WriteTableRow(sw, "RPOC Hydrolysis Rate Constant Related to Chl-a", wq.KRCalg.ToString("G4"));
                if (wq.KLCalg != 0) WriteTableRow(sw, "LPOC Hydrolysis Rate Constant Related to Chl-a", wq.KLCalg.ToString("G4"));
                if (wq.KDCalg != 0) WriteTableRow(sw, "DOC Mineralization Rate Constant Related to Chl-a", wq.KDCalg.ToString("G4"));
                WriteTableRow(sw, "O<sub>2</sub> Half-Sat. for Oxic Respiration (gO<sub>2</sub>/m³)", wq.KHORDO.ToString("G4"));
                WriteTableRow(sw, "Reference Temperature for Hydrolysis (°C)", wq.TRHDR.ToString("G4"));
                WriteTableRow(sw, "Reference Temperature for Mineralization (°C)", wq.TRMNL.ToString("G4"));
                WriteTableRow(sw, "Temperature Effect Coefficient – Hydrolysis", wq.KTHDR.ToString("G4"));
                WriteTableRow(sw, "Temperature Effect Coefficient – Mineralization", wq.KTMNL.ToString("G4"));
                // The settling velocities for refractory and labile particulate matter appear only
                // in this carbon block. If all carbon variables are off, they are not reported,
                // even when phosphorus or nitrogen variables are on.
                WriteTableRow(sw, "Settling Velocity RPOM (m/day)", wq.WSrp.ToString("G4"));
                WriteTableRow(sw, "Settling Velocity LPOM (m/day)", wq.WSlp.ToString("G4"));
            }

            // ========== Phosphorus Components ==========
            bool isRPOPOn = wq.Classes != null && wq.Classes.Count > 3 && wq.Classes[3].ISTRWQ > 0;
            bool isLPOPOn = wq.Classes != null && wq.Classes.Count > 4 && wq.Classes[4].ISTRWQ > 0;
            bool isDOPOn = wq.Classes != null && wq.Classes.Count > 5 && wq.Classes[5].ISTRWQ > 0;
            bool isPO4On = wq.Classes != null && wq.Classes.Count > 6 && wq.Classes[6].ISTRWQ > 0;
            // The TAM flag at index 16 is not shown as its own row. It only controls whether the
            // TAM parameter rows further down are written.
            bool isTAMOn = wq.Classes != null && wq.Classes.Count > 16 && wq.Classes[16].ISTRWQ > 0;

            WriteTableCategoryRow(sw, "Phosphorus Components");
            WriteTableRow(sw, "RPOP (Refractory Particulate Organic P)", isRPOPOn ? "Active" : "Not Active", isRPOPOn);
            WriteTableRow(sw, "LPOP (Labile Particulate Organic P)", isLPOPOn ? "Active" : "Not Active", isLPOPOn);
            WriteTableRow(sw, "DOP (Dissolved Organic P)", isDOPOn ? "Active" : "Not Active", isDOPOn);
            WriteTableRow(sw, "PO&#8324; (Dissolved Phosphate)", isPO4On ? "Active" : "Not Active", isPO4On);
            string sorpOption;
            // The sorption option row is written whether or not any phosphorus variable is active.
            // Values outside 0 to 2 print as their number.
            switch (wq.IWQSRP)
            {
                case 0: sorpOption = "None"; break;
                case 1: sorpOption = "Total Active Metal (TAM) Based"; break;
                case 2: sorpOption = "Cohesive Sediment Based"; break;
                default: sorpOption = wq.IWQSRP.ToString(); break;
            }
            WriteTableRow(sw, "PO&#8324; Sorption Option", sorpOption);

            // The phosphorus kinetics, C:P ratio parameters and PO4 partition coefficient appear
            // if any of the four phosphorus variables is on.
            if (isRPOPOn || isLPOPOn || isDOPOn || isPO4On)
            {
                WriteTableRow(sw, "Min. Hydrolysis Rate of RPOP (1/day)", wq.KRP.ToString("G4"));
                WriteTableRow(sw, "Min. Hydrolysis Rate of LPOP (1/day)", wq.KLP.ToString("G4"));
                WriteTableRow(sw, "Min. Mineralization Rate of DOP (1/day)", wq.KDP.ToString("G4"));
                if (wq.KRPalg != 0) WriteTableRow(sw, "RPOP Hydrolysis Rate Constant Related to Algae", wq.KRPalg.ToString("G4"));
                if (wq.KLPalg != 0) WriteTableRow(sw, "LPOP Hydrolysis Rate Constant Related to Algae", wq.KLPalg.ToString("G4"));
                if (wq.KDPalg != 0) WriteTableRow(sw, "DOP Mineralization Rate Constant Related to Algae", wq.KDPalg.ToString("G4"));
                WriteTableRow(sw, "Min. Algae C:P Ratio (gC/gP)", wq.CPprm1.ToString("G4"));
                WriteTableRow(sw, "Difference of Min/Max Algae C:P Ratio (gC/gP)", wq.CPprm2.ToString("G4"));
                WriteTableRow(sw, "Exponent of PO&#8324; Effect on Algae C:P Ratio (m³/gP)", wq.CPprm3.ToString("G4"));
                WriteTableRow(sw, "Partition Coefficient for Sorbed/Dissolved PO&#8324;", wq.KPO4p.ToString("G4"));

                // TAM release parameters need both the TAM-based sorption option (1) and an active
                // TAM class. With option 1 but TAM off, or TAM on under option 2, they are left
                // out.
                if (wq.IWQSRP == 1 && isTAMOn)
                {
                    WriteTableRow(sw, "DO Where TAM Release = ½ Anoxic Rate (mg/L)", wq.KHbmf.ToString("G4"));
                    WriteTableRow(sw, "Anoxic Release Rate of TAM (mol/m²/day)", wq.BFTAM.ToString("G4"));
                    WriteTableRow(sw, "Reference Temperature for TAM Release (°C)", wq.Ttam.ToString("G4"));
                    WriteTableRow(sw, "Temperature Effect Constant for TAM Release", wq.Ktam.ToString("G4"));
                    WriteTableRow(sw, "TAM Solubility at Anoxic Conditions (mol/m³)", wq.TAMdmx.ToString("G4"));
                    WriteTableRow(sw, "Constant Relating TAM Solubility to DO", wq.Kdotam.ToString("G4"));
                    WriteTableRow(sw, "Settling Velocity TAM (m/day)", wq.WSs.ToString("G4"));
                }
            }

            // ========== Nitrogen Components ==========
            bool isRPONOn = wq.Classes != null && wq.Classes.Count > 7 && wq.Classes[7].ISTRWQ > 0;
            bool isLPONOn = wq.Classes != null && wq.Classes.Count > 8 && wq.Classes[8].ISTRWQ > 0;
            bool isDONOn = wq.Classes != null && wq.Classes.Count > 9 && wq.Classes[9].ISTRWQ > 0;
            bool isNH4On = wq.Classes != null && wq.Classes.Count > 10 && wq.Classes[10].ISTRWQ > 0;
            bool isNO3On = wq.Classes != null && wq.Classes.Count > 11 && wq.Classes[11].ISTRWQ > 0;

            WriteTableCategoryRow(sw, "Nitrogen Components");
            WriteTableRow(sw, "RPON (Refractory Particulate Organic N)", isRPONOn ? "Active" : "Not Active", isRPONOn);
            WriteTableRow(sw, "LPON (Labile Particulate Organic N)", isLPONOn ? "Active" : "Not Active", isLPONOn);
            WriteTableRow(sw, "DON (Dissolved Organic N)", isDONOn ? "Active" : "Not Active", isDONOn);
            WriteTableRow(sw, "NH&#8324; (Ammonia Nitrogen)", isNH4On ? "Active" : "Not Active", isNH4On);
            WriteTableRow(sw, "NO&#8323; (Nitrate+Nitrite N)", isNO3On ? "Active" : "Not Active", isNO3On);

            // The organic nitrogen hydrolysis and mineralization rates are written whenever any of
            // the five nitrogen variables is on, including when only inorganic forms are active.
            if (isRPONOn || isLPONOn || isDONOn || isNH4On || isNO3On)
            {
                WriteTableRow(sw, "Min. Hydrolysis Rate of RPON (1/day)", wq.KRN.ToString("G4"));
                WriteTableRow(sw, "Min. Hydrolysis Rate of LPON (1/day)", wq.KLN.ToString("G4"));
                WriteTableRow(sw, "Min. Mineralization Rate of DON (1/day)", wq.KDN.ToString("G4"));
                if (wq.KRNalg != 0) WriteTableRow(sw, "RPON Hydrolysis Rate Constant Related to Algae", wq.KRNalg.ToString("G4"));
                if (wq.KLNalg != 0) WriteTableRow(sw, "LPON Hydrolysis Rate Constant Related to Algae", wq.KLNalg.ToString("G4"));
                if (wq.KDNalg != 0) WriteTableRow(sw, "DON Mineralization Rate Constant Related to Algae", wq.KDNalg.ToString("G4"));

                // The nitrification and denitrification constants need NH4 or NO3. A setup with
                // only organic nitrogen shows hydrolysis rates but none of these rows.
                if (isNH4On || isNO3On)
                {
                    WriteTableRow(sw, "Maximum Nitrification Rate (1/day)", wq.rNitM.ToString("G4"));
                    WriteTableRow(sw, "O<sub>2</sub> Half-Sat. for Nitrification (gO<sub>2</sub>/m³)", wq.KHNitDO.ToString("G4"));
                    WriteTableRow(sw, "NH&#8324; Half-Sat. for Nitrification (gN/m³)", wq.KHNitN.ToString("G4"));
                    WriteTableRow(sw, "NO&#8323; Half-Sat. for Denitrification (gN/m³)", wq.KHDNN.ToString("G4"));
                    WriteTableRow(sw, "Ratio of Denitrification to Oxic DOC Respiration Rate", wq.AANOX.ToString("G4"));
                    WriteTableRow(sw, "Mass NO&#8323; Reduced per DOC Oxidized (gN/gC)", wq.ANDC.ToString("G4"));
                    WriteTableRow(sw, "Reference Temperature for Nitrification (°C)", wq.TNit.ToString("G4"));
                    WriteTableRow(sw, "Suboptimal Temperature Coefficient – Nitrification", wq.KNit1.ToString("G4"));
                    WriteTableRow(sw, "Superoptimal Temperature Coefficient – Nitrification", wq.Knit2.ToString("G4"));
                }

                // The algal nitrogen half-saturation constants sit outside the inorganic check, so
                // they appear with any active nitrogen variable.
                WriteTableRow(sw, "N Half-Sat. for Cyanobacteria (mg/L)", wq.KHNc.ToString("G4"));
                WriteTableRow(sw, "N Half-Sat. for Diatoms (mg/L)", wq.KHNd.ToString("G4"));
                WriteTableRow(sw, "N Half-Sat. for Green Algae (mg/L)", wq.KHNg.ToString("G4"));
                WriteTableRow(sw, "N Half-Sat. for Macroalgae (mg/L)", wq.KHNm.ToString("G4"));
            }

            // ========== Silica Components ==========
            if (wq.IWQSI == 1)
            {
                // The whole silica section, heading included, exists only when IWQSI is exactly 1.
                // The General row above reports "Not Active" for every other value.
                bool isPSiOn = wq.Classes != null && wq.Classes.Count > 12 && wq.Classes[12].ISTRWQ > 0;
                bool isSAOn = wq.Classes != null && wq.Classes.Count > 13 && wq.Classes[13].ISTRWQ > 0;

                WriteTableCategoryRow(sw, "Silica Components");
                WriteTableRow(sw, "PSi (Particulate Biogenic Silica)", isPSiOn ? "Active" : "Not Active", isPSiOn);
                WriteTableRow(sw, "SA (Dissolved Available Silica)", isSAOn ? "Active" : "Not Active", isSAOn);

                if (isPSiOn || isSAOn)
                {
                    // The dissolution, ratio, partition and distribution coefficients are listed
                    // if either silica variable is on.
                    WriteTableRow(sw, "PSi Dissolution Rate at 20°C (1/day)", wq.KSU.ToString("G4"));
                    WriteTableRow(sw, "Reference Temperature for PSi Dissolution (°C)", wq.TRSUA.ToString("G4"));
                    WriteTableRow(sw, "Temperature Effect on PSi Dissolution", wq.KTSUA.ToString("G4"));
                    WriteTableRow(sw, "Silica-to-Carbon Ratio for Diatoms (gSi/gC)", wq.ASCd.ToString("G4"));
                    WriteTableRow(sw, "Si Half-Sat. for Diatoms (mg/L)", wq.KHS.ToString("G4"));
                    WriteTableRow(sw, "Partition Coefficient for Sorbed/Dissolved Silica", wq.KSAp.ToString("G4"));
                    WriteTableRow(sw, "Si Distribution Coef. – Diatom Predation (PSi fraction)", wq.FSPP.ToString("G4"));
                    WriteTableRow(sw, "Si Distribution Coef. – Diatom Predation (SA fraction)", wq.FSIP.ToString("G4"));
                    WriteTableRow(sw, "Si Distribution Coef. – Diatom Metabolism (PSi fraction)", wq.FSPd.ToString("G4"));
                    WriteTableRow(sw, "Si Distribution Coef. – Diatom Metabolism (SA fraction)", wq.FSId.ToString("G4"));
                }
            }

            // The table is closed before the footer or rule, in both cases.
            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        /// <summary>
        /// Writes the point-source loading mode, the boundary time series count, the reaeration
        /// choice and the DO saturation formulation. It uses the same header, table and
        /// footer-or-rule layout as the other reports.
        /// </summary>
        public static string WQOptionsReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "General Options", isSeparated);

            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Eutrophication Point Source Loading");
            // If IWQPSL is outside 0 to 2, none of the branches runs, and the loading heading is
            // followed by no rows.
            WaterQualityModule wq = model.WQModule;
            if (wq.IWQPSL == 0)
            {
                WriteTableRow(sw, "Options", "Use CONSTANT Point Source Loads");
            }
            else if (wq.IWQPSL == 1)
            {
                WriteTableRow(sw, "Options", "Use Time Variable Point Source MASS Loadings");
            }
            else if (wq.IWQPSL == 2)
            {
                WriteTableRow(sw, "Options", "Use Time Variable Point Source CONCENTRATIONS");
            }

            WriteTableCategoryRow(sw, "Boundary Conditions");
            // The count comes from the CWQSR collection on the same module object as wq. It is
            // written without a null check on that collection.
            WriteTableRow(sw, "Number of Time Series", model.WQModule.CWQSR.Count.ToString());
            WriteTableCategoryRow(sw, "Reaeration Options");
            string reae;
            // This uses the same option codes as the nutrient report, with slightly different
            // wording for each label.
            switch (wq.IWQKA)
            {
                case 0:
                    reae = "Constant reaeration (WQKRO), no wind reaeration";
                    break;
                case 1:
                    reae = "Constant reaeration (WQKRO) plus wind reaeration";
                    break;
                case 2:
                    reae = "O'Connor-Dobbins (1958) formula";
                    break;
                case 3:
                    reae = "Owens & Gibbs (1964) formula";
                    break;
                case 4:
                    reae = "Owens & Gibbs Modifed formula (see code)";
                    break;
                case 5:
                    reae = "3.7 * WaterSpeed / LayerThickness ";
                    break;
                default:
                    reae = "Unknown";
                    break;
            }
            WriteTableRow(sw, "Reaeration Option", reae);
            // The reaeration constant is read from KineticZones[1, 0] rather than from KRO. It is
            // printed with default ToString, so it keeps full precision instead of G4.
            WriteTableRow(sw, "Reaeration Constant", wq.KineticZones[1, 0].ToString());
            WriteTableRow(sw, "Reaeration Adjustment Factor", wq.ReaAdj.ToString());
            WriteTableCategoryRow(sw, "DO Saturation Options");
            // Only codes 0 to 2 produce a row. Any other value leaves the saturation heading
            // empty.
            if (wq.IDOSFRM == 0)
            {
                WriteTableRow(sw, "Staturation Formulation", "Garcia and Gordon(1992)");
            }
            else if (wq.IDOSFRM == 1)
            {
                WriteTableRow(sw, "Staturation Formulation", "Chapra et al. (1997)");
            }
            else if (wq.IDOSFRM == 2)
            {
                WriteTableRow(sw, "Staturation Formulation", "Genet et al. (1974)");
            }

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// Writes counts of simulated nutrients and biota classes, followed by water column
        /// kinetic, sorption and solar radiation options.
        /// </summary>
        public static string WQKineticsReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            WaterQualityModule wq = model.WQModule;
            WriteReportHeader(sw, "Kinetics", isSeparated);
            sw.WriteLine("<table>");

            // Global Kinetic Options
            WriteTableCategoryRow(sw, "Global Kinetic Options");

            // Determine number of active nutrient classes
            int active = 0, mobile = 0;
            // The loop counts classes whose ISTRWQ is positive and also normalises every flag: a
            // flag of 3 becomes 1 and a flag of -1 becomes 0. These changes stay on the model
            // after the report is built.
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                if (wq.Classes != null)
                {
                    if (wq.Classes[i].ISTRWQ > 0)
                    {
                        active++;
                        wq.Classes[i].ISTRWQ = 1;
                    }
                    else
                    {
                        wq.Classes[i].ISTRWQ = 0;
                    }
                }
            }
            // This count includes every active entry in Classes, whatever kind of variable it
            // holds.
            WriteTableRow(sw, "Number Nutrients Simulated", active.ToString());

            // Mobile Biota Classes
            active = 0;
            // A mobile class must be active and have a non-zero mobility_flag. A null class list
            // yields a count of 0.
            if (model.WQModule.SubModules.Phyto.Classes != null)
            {
                foreach (var phyto in model.WQModule.SubModules.Phyto.Classes)
                {
                    if (phyto.IsActive)
                    {
                        if (phyto.mobility_flag != 0)
                        {
                            active++;
                        }
                    }
                }
            }
            WriteTableRow(sw, "Number of Mobile Biota Classes", active.ToString());
            // The mobile count is saved because active is reused below for attached classes. The
            // saved value later decides whether the PAR row is written.
            mobile = active;

            // Attached Biota Classes
            active = 0;
            // An attached class is active with a mobility_flag of zero. Inactive classes are
            // counted in neither total.
            if (model.WQModule.SubModules.Phyto.Classes != null)
            {
                foreach (var phyto in model.WQModule.SubModules.Phyto.Classes)
                {
                    if (phyto.IsActive)
                    {
                        if (phyto.mobility_flag == 0)
                        {
                            active++;
                        }
                    }
                }
            }
            WriteTableRow(sw, "Number of Attached Biota Classes", active.ToString());

            // The zooplankton row appears only when the shellfish farm option is on and the Zoop
            // submodule exists. Otherwise nothing about zooplankton is written.
            if (model.IsShellfishFarmOn)
            {
                if (model.WQModule.SubModules.Zoop != null)
                {
                    WriteTableRow(sw, "Number of Zooplankton Classes", model.WQModule.SubModules.Zoop.Classes.Count.ToString());
                }
            }

            // Water Column Kinetics
            WriteTableCategoryRow(sw, "Water Column Kinetics");
            // The numeric level is cast to WQKineticOption, and its description text is looked up
            // through EnumHelper.
            WriteTableRow(sw, "Option", EnumHelper.GetDescription((WQKineticOption)wq.IWQLVL));
            WriteTableRow(sw, "Kinetic Time Step (seconds)", wq.WQKDPT.ToString());
            // IWQZONES of zero is shown as the default single zone. Any non-zero value reports the
            // zone count from NWQZ.
            if (wq.IWQZONES == 0)
            {
                WriteTableRow(sw, "Water Column Kinetic Zones", "Not Active (default zone = 1)");
            }
            else
            {
                WriteTableRow(sw, "Water Column Kinetic Zones", "Active");
                WriteTableRow(sw, "Number of Water Column Kinetic Zones", wq.NWQZ.ToString());
            }

            // The COD decay row depends on the class at index 15 and reads its rate from
            // KineticZones[5, 0], printed without formatting.
            if (wq.Classes[15].ISTRWQ > 0)
            {
                WriteTableRow(sw, "COD Decay Rate (1/Day)", model.WQModule.KineticZones[5, 0].ToString());
            }
            // The PAR fraction appears here only when at least one mobile biota class is active.
            if (mobile > 0)
            {
                WriteTableRow(sw, "Photosynthetically Active Fraction of Solar Radiation (PAR)", model.WQModule.PARadj.ToString());
            }
            // Phosphate Sorption Option
            if (wq.IWQSRP == 0)
            {
                // These are independent ifs over the same code, so at most one matches. A value
                // outside 0 to 2 writes no sorption row.
                WriteTableRow(sw, "Phosphate Sorption Option", "None");
            }

            if (wq.IWQSRP == 1)
            {
                WriteTableRow(sw, "Phosphate Sorption Option", "Total Active Metal");
            }

            if (wq.IWQSRP == 2)
            {
                WriteTableRow(sw, "Phosphate Sorption Option", "Suspended Sediment Based");
            }

            // Solar Radiation Option
            WriteTableCategoryRow(sw, "Solar Radiation Option for Photosynthesis");
            // As with sorption, each source code 0 to 3 has its own check, and any other value
            // leaves the Source row out.
            if (wq.IWQSUN == 0)
            {
                WriteTableRow(sw, "Source", "Constant");
            }

            if (wq.IWQSUN == 1)
            {
                WriteTableRow(sw, "Source", "Read Daily Avg (SUNDAY.INP)");
            }

            if (wq.IWQSUN == 2)
            {
                WriteTableRow(sw, "Source", "Use Solar Rad. in ASER.INP");
            }

            if (wq.IWQSUN == 3)
            {
                WriteTableRow(sw, "Source", "Compute Daily Avg From ASER.INP");
            }

            // The daily average and PAR fraction are written for every source option. When mobile
            // biota are active, PARadj therefore appears twice in this table.
            WriteTableRow(sw, "Daily Average (Langley/day)", model.WQModule.I0.ToString());
            WriteTableRow(sw, "Fraction of Solar Radiation Used (PAR)", model.WQModule.PARadj.ToString());

            // The table is closed first, then the footer or horizontal rule is chosen from
            // isSeparated in the same way as the other two reports.
            sw.WriteLine("</table>");
            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
    }
}
