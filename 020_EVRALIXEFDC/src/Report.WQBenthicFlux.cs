/*
 * Builds the HTML section for the sediment nutrient flux settings, branching on the water quality
 * module's IWQBEN value. Values 0 and 2 list user-specified fluxes from the three-dimensional
 * WQC47 array, indexed by constituent, time and zone. Value 1 lists the SedimentDiagenesisModule
 * parameters, from general settings through per-zone tables and G-class routing fractions. All
 * output goes into one StringWriter opened by WriteReportHeader, and isSeparated chooses between
 * WriteReportFooter and a horizontal rule at the end. Numeric cells use the G4 format, at most
 * four significant digits.
 */
using System;
using System.IO;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Generate a comprehensive Sediment Nutrient Fluxes report showing all configurable values.
        /// </summary>
        public static string WQBenthicFluxReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            WaterQualityModule wq = model.WQModule;
            // The null-conditional chain lets sed be null; the flux and diagenesis sections below
            // test for that before reading any sediment field.
            SedimentDiagenesisModule sed = wq?.SubModules?.SD;

            WriteReportHeader(sw, "Sediment Nutrient Fluxes", isSeparated);

            // ===== SECTION 1: Basic Configuration =====
            sw.WriteLine("<table>");

            // Only 0, 1 and 2 have labels. Any other IWQBEN prints Unknown, and since neither
            // later section matches it, the report then holds just the option and zone-count rows.
            string fluxOption;
            if (wq.IWQBEN == 0)
                fluxOption = "User-Specified, Spatially &amp; Temporally Constant";
            else if (wq.IWQBEN == 1)
                fluxOption = "Full Sediment Diagenesis Model";
            else if (wq.IWQBEN == 2)
                fluxOption = "User-Specified, Spatially/Temporally Varying";
            else
                fluxOption = "Unknown";

            WriteTableRow(sw, "Option", fluxOption);
            // The zone tables below size themselves from array lengths, not from this NSMZ count,
            // so the two can show different numbers.
            WriteTableRow(sw, "Number of Benthic Zones", wq.NSMZ.ToString());

            sw.WriteLine("</table>");

            // ===== SECTION 2: Flux Parameters - User-Specified =====
            if (wq.IWQBEN == 0 || wq.IWQBEN == 2)
            {
                // Both user-specified options need WQC47. When it or sed is null the whole block
                // is skipped, including the STEMFAC row, which comes from wq and not from sed.
                if (sed?.WQC47 != null)
                {
                    WriteTableCategoryRow(sw, "Flux Parameters");
                    WriteTableRow(sw, "SOD Temperature Correction Factor (STEMFAC)", wq.STEMFAC.ToString("G4"));

                    if (wq.IWQBEN == 0)
                    {
                        // Spatially/Temporally constant: WQC47[constituent, time, zone]
                        sw.WriteLine("<table>");
                        // Dimension 2 of WQC47 is the zone; the constant option reads only time
                        // index 0 along dimension 1.
                        int nZones = sed.WQC47.GetLength(2);

                        // Write header row for zones if more than one
                        if (nZones > 1)
                        {
                            // &#8324; and &#8323; are numeric character references for subscript
                            // four and three, and &#178; for superscript two. The headings
                            // therefore render PO4, NH4, NO3 and g/m2/d with proper sub- and
                            // superscripts.
                            sw.WriteLine("<tr><th>Zone</th><th>PO&#8324; Flux<br>(g/m&#178;/d)</th><th>NH&#8324; Flux<br>(g/m&#178;/d)</th><th>NO&#8323; Flux<br>(g/m&#178;/d)</th><th>Silica Flux<br>(g/m&#178;/d)</th><th>COD Flux<br>(g/m&#178;/d)</th><th>SOD Flux<br>(g/m&#178;/d)</th></tr>");

                            // Zones are shown one-based, so array index 0 appears as Zone 1. Each
                            // row reads constituents 0 through 5 in the same order as the header
                            // columns: PO4, NH4, NO3, silica, COD, SOD.
                            for (int z = 0; z < nZones; z++)
                            {
                                sw.WriteLine("<tr><td align='center'>{0}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td></tr>",
                                    z + 1,
                                    sed.WQC47[0, 0, z],   // PO4 flux
                                    sed.WQC47[1, 0, z],   // NH4 flux
                                    sed.WQC47[2, 0, z],   // NO3 flux
                                    sed.WQC47[3, 0, z],   // Silica flux
                                    sed.WQC47[4, 0, z],   // COD flux
                                    sed.WQC47[5, 0, z]);  // SOD flux
                            }
                        }
                        else
                        {
                            // Single zone - just show one row
                            sw.WriteLine("<tr><th>PO&#8324; Flux<br>(g/m&#178;/d)</th><th>NH&#8324; Flux<br>(g/m&#178;/d)</th><th>NO&#8323; Flux<br>(g/m&#178;/d)</th><th>Silica Flux<br>(g/m&#178;/d)</th><th>COD Flux<br>(g/m&#178;/d)</th><th>SOD Flux<br>(g/m&#178;/d)</th></tr>");
                            // This branch is taken whenever nZones is not above 1. It drops the
                            // zone column and reads zone 0 at time 0 directly.
                            sw.WriteLine("<tr><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td></tr>",
                                sed.WQC47[0, 0, 0],
                                sed.WQC47[1, 0, 0],
                                sed.WQC47[2, 0, 0],
                                sed.WQC47[3, 0, 0],
                                sed.WQC47[4, 0, 0],
                                sed.WQC47[5, 0, 0]);
                        }

                        sw.WriteLine("</table>");
                    }
                    else
                    {
                        // Spatially/Temporally varying: WQC47[constituent, time, zone]
                        sw.WriteLine("<table>");
                        // nBenTimes is printed as stored; the table below takes its sizes from
                        // WQC47 itself.
                        WriteTableRow(sw, "Number of Time Steps", sed.nBenTimes.ToString());
                        sw.WriteLine("</table>");

                        // Show time steps table
                        int nZones = sed.WQC47.GetLength(2);
                        // Dimension 1 is time. A WQC47 sized 6 by 12 by 3 gives nTimes 12 and
                        // nZones 3, yet only time index 0 is listed, one row per zone.
                        int nTimes = sed.WQC47.GetLength(1);

                        // BenTimes supplies no values to the table and only gates it, so a null
                        // BenTimes hides the zone fluxes even when WQC47 is filled.
                        if (nTimes > 0 && nZones > 0 && sed.BenTimes != null)
                        {
                            WriteTableCategoryRow(sw, "Zone Fluxes at First Time Step (g/m&#178;/d)");
                            sw.WriteLine("<table>");
                            sw.WriteLine("<tr><th>Zone</th><th>PO&#8324;</th><th>NH&#8324;</th><th>NO&#8323;</th><th>Silica</th><th>COD</th><th>SOD</th></tr>");

                            for (int z = 0; z < nZones; z++)
                            {
                                // Same column layout as the constant multi-zone table, except that
                                // the units sit in the category row instead of each heading.
                                sw.WriteLine("<tr><td align='center'>{0}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td></tr>",
                                    z + 1,
                                    sed.WQC47[0, 0, z],
                                    sed.WQC47[1, 0, z],
                                    sed.WQC47[2, 0, z],
                                    sed.WQC47[3, 0, z],
                                    sed.WQC47[4, 0, z],
                                    sed.WQC47[5, 0, z]);
                            }

                            sw.WriteLine("</table>");
                        }
                    }
                }
            }

            // ===== SECTION 3: Full Sediment Diagenesis Model =====
            if (wq.IWQBEN == 1 && sed != null)
            {
                // General Options
                WriteTableCategoryRow(sw, "General Settings");
                sw.WriteLine("<table>");

                // iICI maps 0, 1 and 2 to the three initial-condition sources; any other value
                // shows as its bare number.
                string icOption = sed.iICI == 0 ? "Spatially Constant (Cards C17/C18)" :
                                  sed.iICI == 1 ? "Spatially Varying (WQSDICI.INP)" :
                                  sed.iICI == 2 ? "Restart File (WQSDRST.INP)" :
                                  sed.iICI.ToString();

                WriteTableRow(sw, "Initial Conditions", icOption);
                // iRST and iHyst count as on only when exactly 1, so a stored 2 prints No or
                // Inactive.
                WriteTableRow(sw, "Write Restart File", sed.iRST == 1 ? "Yes" : "No");
                WriteTableRow(sw, "Benthic Mixing Hysteresis", sed.iHyst == 1 ? "Active" : "Inactive");
                WriteTableRow(sw, "Sediment Temperature Diffusion Coefficient (m&#178;/s)", sed.DifT.ToString("G4"));
                WriteTableRow(sw, "Solid Concentration Layer 1 (kg/L)", sed.rM1.ToString("G4"));
                WriteTableRow(sw, "Solid Concentration Layer 2 (kg/L)", sed.rM2.ToString("G4"));
                WriteTableRow(sw, "Particle Mixing Ref. Conc. (gC/m&#179;)", sed.GPOCr.ToString("G4"));
                WriteTableRow(sw, "Particle Mixing O&#8322; Half-Saturation (mg/L)", sed.KMDp.ToString("G4"));
                WriteTableRow(sw, "Bio-Irrigation to Bioturbation Ratio", sed.RBIBT.ToString("G4"));
                WriteTableRow(sw, "Benthic Stress Decay Rate (1/day)", sed.KST.ToString("G4"));
                WriteTableRow(sw, "Min. Particle Mixing Diffusion Coeff. (m&#178;/d)", sed.DpMIN.ToString("G4"));
                WriteTableRow(sw, "Temp. Adjustment Factor (Dd)", sed.ThDd.ToString("G4"));
                WriteTableRow(sw, "Temp. Adjustment Factor (Dp)", sed.ThDp.ToString("G4"));

                sw.WriteLine("</table>");

                // Hysteresis Parameters (visible when iHyst == 1)
                if (sed.iHyst == 1)
                {
                    // These three stress rows accompany the Active label above, since both depend
                    // on iHyst equal to 1.
                    WriteTableCategoryRow(sw, "Benthic Stress/Hysteresis");
                    sw.WriteLine("<table>");
                    WriteTableRow(sw, "Critical Overlying O&#8322; for Hysteresis (mg/L)", sed.O2BSc.ToString("G4"));
                    WriteTableRow(sw, "Max/Min Stress Retention Duration (days)", sed.TDMBS.ToString("G4"));
                    WriteTableRow(sw, "Critical Hypoxia Duration (days)", sed.TCMBS.ToString("G4"));
                    sw.WriteLine("</table>");
                }

                // PON/POP/POC Decay Rates and Temp Adjustment
                WriteTableCategoryRow(sw, "PON/POP/POC Decay Rates at 20&deg;C (1/day)");
                sw.WriteLine("<table>");
                // The columns are the three G-classes. Each following row takes one constituent's
                // fields with suffixes 1, 2 and 3, in that order, for either the 20 °C decay rate
                // or the temperature adjustment.
                sw.WriteLine("<tr><th>Constituent</th><th>G-Class 1</th><th>G-Class 2</th><th>G-Class 3</th></tr>");
                sw.WriteLine("<tr><td>PON Decay Rate</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.KPON1, sed.KPON2, sed.KPON3);
                sw.WriteLine("<tr><td>POP Decay Rate</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.KPOP1, sed.KPOP2, sed.KPOP3);
                sw.WriteLine("<tr><td>POC Decay Rate</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.KPOC1, sed.KPOC2, sed.KPOC3);
                sw.WriteLine("<tr><td>PON Temp. Adj.</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.ThKN1, sed.ThKN2, sed.ThKN3);
                sw.WriteLine("<tr><td>POP Temp. Adj.</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.ThKP1, sed.ThKP2, sed.ThKP3);
                sw.WriteLine("<tr><td>POC Temp. Adj.</td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td></tr>",
                    sed.ThKC1, sed.ThKC2, sed.ThKC3);
                sw.WriteLine("</table>");

                // Nitrogen Kinetics
                WriteTableCategoryRow(sw, "Nitrogen Kinetics");
                sw.WriteLine("<table>");
                // Layer 1 and layer 2 values come from separate scalar fields, not from per-zone
                // arrays, so they apply to the whole sediment bed.
                WriteTableRow(sw, "NH&#8324; Partition Coeff. Layer 1 (L/kg)", sed.P1NH4.ToString("G4"));
                WriteTableRow(sw, "NH&#8324; Partition Coeff. Layer 2 (L/kg)", sed.P2NH4.ToString("G4"));
                WriteTableRow(sw, "Nitrification Half-Sat. NH&#8324; (gN/m&#179;)", sed.KMNH4.ToString("G4"));
                WriteTableRow(sw, "Nitrification Half-Sat. O&#8322; (gO&#8322;/m&#179;)", sed.KMNH4O2.ToString("G4"));
                WriteTableRow(sw, "Nitrification Temp. Adj.", sed.ThNH4.ToString("G4"));
                WriteTableRow(sw, "Denitrification Temp. Adj.", sed.ThNO3.ToString("G4"));
                sw.WriteLine("</table>");

                // Phosphorus Kinetics
                WriteTableCategoryRow(sw, "Phosphorus Kinetics");
                sw.WriteLine("<table>");
                WriteTableRow(sw, "PO&#8324; Partition Coeff. Layer 2 (L/kg)", sed.P2PO4.ToString("G4"));
                WriteTableRow(sw, "Critical O&#8322; for PO&#8324; Sorption (mg/L)", sed.DOcPO4.ToString("G4"));
                sw.WriteLine("</table>");

                // Sulfide / Methane
                WriteTableCategoryRow(sw, "Sulfide/Methane Kinetics");
                sw.WriteLine("<table>");
                WriteTableRow(sw, "H&#8322;S Partition Coeff. Layer 1 (L/kg)", sed.P1H2S.ToString("G4"));
                WriteTableRow(sw, "H&#8322;S Partition Coeff. Layer 2 (L/kg)", sed.P2H2S.ToString("G4"));
                WriteTableRow(sw, "Dissolved Sulfide Oxidation Velocity Layer 1 at 20&deg;C (m/day)", sed.KH2Sd1.ToString("G4"));
                WriteTableRow(sw, "Particulate Sulfide Oxidation Velocity Layer 1 at 20&deg;C (m/day)", sed.KH2Sp1.ToString("G4"));
                WriteTableRow(sw, "Sulfide Oxidation Temp. Adj.", sed.ThH2S.ToString("G4"));
                WriteTableRow(sw, "Sulfide Normalization O&#8322; Constant (mgO&#8322;/L)", sed.KMH2S.ToString("G4"));
                WriteTableRow(sw, "CH&#8324; Oxidation Velocity Layer 1 at 20&deg;C (m/day)", sed.KCH4.ToString("G4"));
                WriteTableRow(sw, "CH&#8324; Oxidation Temp. Adj.", sed.ThCH4.ToString("G4"));
                WriteTableRow(sw, "Critical Salinity for CH&#8324;/H&#8322;S Production (g/L)", sed.cSHSCH.ToString("G4"));
                sw.WriteLine("</table>");

                // Stoichiometry
                WriteTableCategoryRow(sw, "Oxygen Stoichiometry");
                sw.WriteLine("<table>");
                WriteTableRow(sw, "O&#8322;/C for H&#8322;S Oxidation (gO&#8322;/gC)", sed.aO2C.ToString("G4"));
                WriteTableRow(sw, "O&#8322;/N for Denitrification (gO&#8322;/gN)", sed.aO2NO3.ToString("G4"));
                WriteTableRow(sw, "O&#8322;/N for Nitrification (gO&#8322;/gN)", sed.aO2NH4.ToString("G4"));
                sw.WriteLine("</table>");

                // Silica Kinetics
                WriteTableCategoryRow(sw, "Silica Kinetics");
                sw.WriteLine("<table>");
                WriteTableRow(sw, "Biogenic Si Dissolution Rate at 20&deg;C (1/day)", sed.KSi.ToString("G4"));
                WriteTableRow(sw, "Silica Dissolution Temp. Adj.", sed.ThSi.ToString("G4"));
                WriteTableRow(sw, "Biogenic Si Dissolution Half-Sat. (gSi/m&#179;)", sed.KMPSi.ToString("G4"));
                WriteTableRow(sw, "Pore Water Si Saturation Conc. (gSi/m&#179;)", sed.SiSat.ToString("G4"));
                WriteTableRow(sw, "Si Partition Coeff. Layer 2 (L/kg)", sed.P2Si.ToString("G4"));
                WriteTableRow(sw, "Si Sorption Enhancement Layer 1", sed.DP1Si.ToString("G4"));
                WriteTableRow(sw, "Critical O&#8322; for Si Sorption Layer 1 (mg/L)", sed.DOcSi.ToString("G4"));
                WriteTableRow(sw, "Detrital Biogenic Si Flux (gSi/m&#178;/d)", sed.DetFPSi.ToString("G4"));
                sw.WriteLine("</table>");

                // Per-Zone Sediment Properties
                if (sed.Hsed != null && sed.Hsed.Length > 0)
                {
                    // Hsed's length sets the zone count here. W2, Dd, Dp, KNH4, KNO31 and KNO32
                    // are read with the same index and no length check, so each must hold at least
                    // as many entries as Hsed.
                    WriteTableCategoryRow(sw, "Per-Zone Sediment Properties");
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><th>Zone</th><th>Thickness<br>(m)</th><th>Burial Rate<br>(cm/yr)</th><th>Pore Water Diff.<br>(m&#178;/d)</th><th>Particle Mixing Diff.<br>(m&#178;/d)</th><th>Nitrif. Velocity<br>(m/d)</th><th>Denit. Vel. L1<br>(m/d)</th><th>Denit. Vel. L2<br>(m/d)</th><th>PO&#8324; Sorption<br>Enhancement</th><th>SOD<br>Multiplier</th></tr>");

                    for (int z = 0; z < sed.Hsed.Length; z++)
                    {
                        // DP1PO4 and SODmult are optional per zone: a null or shorter array yields
                        // 0 for sorption enhancement and 1.0 for the SOD multiplier. With Hsed of
                        // length 3 and SODmult of length 2, zone 3's multiplier cell prints 1.
                        sw.WriteLine("<tr><td align='center'>{0}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td><td class=\"lbl\">{7:G4}</td><td class=\"lbl\">{8:G4}</td><td class=\"lbl\">{9:G4}</td></tr>",
                            z + 1,
                            sed.Hsed[z],
                            sed.W2[z],
                            sed.Dd[z],
                            sed.Dp[z],
                            sed.KNH4[z],
                            sed.KNO31[z],
                            sed.KNO32[z],
                            sed.DP1PO4 != null && z < sed.DP1PO4.Length ? sed.DP1PO4[z] : 0f,
                            sed.SODmult != null && z < sed.SODmult.Length ? sed.SODmult[z] : 1.0f);
                    }

                    sw.WriteLine("</table>");
                }

                // Refractory Routing to G-Classes
                if (sed.FNRP1 != null && sed.FNRP1.Length > 0)
                {
                    // FNRP1's length sets the row count, and the other eight routing arrays are
                    // read at the same index, so they need at least that many entries.
                    WriteTableCategoryRow(sw, "Water Column Refractory POM Routing to G-Classes (per zone)");
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><th>Zone</th><th>PON G1</th><th>PON G2</th><th>PON G3</th><th>POP G1</th><th>POP G2</th><th>POP G3</th><th>POC G1</th><th>POC G2</th><th>POC G3</th></tr>");

                    for (int z = 0; z < sed.FNRP1.Length; z++)
                    {
                        // Each row groups three G-class fractions for nitrogen, then phosphorus,
                        // then carbon, matching the header order.
                        sw.WriteLine("<tr><td align='center'>{0}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td><td class=\"lbl\">{7:G4}</td><td class=\"lbl\">{8:G4}</td><td class=\"lbl\">{9:G4}</td></tr>",
                            z + 1,
                            sed.FNRP1[z], sed.FNRP2[z], sed.FNRP3[z],
                            sed.FPRP1[z], sed.FPRP2[z], sed.FPRP3[z],
                            sed.FCRP1[z], sed.FCRP2[z], sed.FCRP3[z]);
                    }

                    sw.WriteLine("</table>");
                }

                // Global constituent routing (Cyanobacteria, Diatoms, Greens)
                WriteTableCategoryRow(sw, "Algae POM Routing to G-Classes");
                // The algae routing fractions are single fields on sed rather than per-zone
                // arrays, so this table has exactly three rows whenever the diagenesis section
                // runs, and the Const. column stays empty.
                sw.WriteLine("<table>");
                sw.WriteLine("<tr><th>Algae Group</th><th>Const.</th><th>PON G1</th><th>PON G2</th><th>PON G3</th><th>POP G1</th><th>POP G2</th><th>POP G3</th><th>POC G1</th><th>POC G2</th><th>POC G3</th></tr>");
                // Each row pairs its label with the field set carrying the matching letter: c for
                // the cyanobacteria row, d for diatoms, g for green algae.
                sw.WriteLine("<tr><td>Cyanobacteria</td><td></td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td><td class=\"lbl\">{7:G4}</td><td class=\"lbl\">{8:G4}</td></tr>",
                    sed.FNBc1, sed.FNBc2, sed.FNBc3, sed.FPBc1, sed.FPBc2, sed.FPBc3, sed.FCBc1, sed.FCBc2, sed.FCBc3);
                sw.WriteLine("<tr><td>Diatoms</td><td></td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td><td class=\"lbl\">{7:G4}</td><td class=\"lbl\">{8:G4}</td></tr>",
                    sed.FNBd1, sed.FNBd2, sed.FNBd3, sed.FPBd1, sed.FPBd2, sed.FPBd3, sed.FCBd1, sed.FCBd2, sed.FCBd3);
                sw.WriteLine("<tr><td>Green Algae</td><td></td><td class=\"lbl\">{0:G4}</td><td class=\"lbl\">{1:G4}</td><td class=\"lbl\">{2:G4}</td><td class=\"lbl\">{3:G4}</td><td class=\"lbl\">{4:G4}</td><td class=\"lbl\">{5:G4}</td><td class=\"lbl\">{6:G4}</td><td class=\"lbl\">{7:G4}</td><td class=\"lbl\">{8:G4}</td></tr>",
                    sed.FNBg1, sed.FNBg2, sed.FNBg3, sed.FPBg1, sed.FPBg2, sed.FPBg3, sed.FCBg1, sed.FCBg2, sed.FCBg3);
                sw.WriteLine("</table>");
            }

            // This ending is written for every IWQBEN value, including the Unknown case, so the
            // fragment is always closed the same way.
            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
    }
}
