/*
 * Builds HTML report fragments for a model's initial conditions (salinity, water-quality classes,
 * temperature, dye, contaminants in water and bed, sediments in water and bed) and for habitat
 * analysis settings. It also holds the shared helpers for page header, footer, table rows and
 * stylesheet loading. Each report method checks its module, runs the module's Statistics on its IC
 * data where needed, then writes into a StringWriter that starts with WriteReportHeader and ends
 * with either WriteReportFooter or an "<hr>" separator. With isSeparated true the header opens a
 * full html page with CSS inlined by ReadCss, and the footer, when enabled, closes it; with false
 * the text is a fragment meant to be joined with other reports. The bed reports walk every grid
 * cell for every bed layer, build area-weighted sums and divide them by the area of the cells that
 * hold solids.
 */
using EVRALIX.Common.UnitConversion;
using Microsoft.Win32;
using System;
using System.IO;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Returns an empty string when the model or its salt module is absent. If ISTOPT[1] is not
        /// positive or IC is null, the three values keep the zeros of the fresh array and every row
        /// shows 0.000.
        /// </summary>
        public static string ICReport_Salinity(Model model, bool isSeparated = true)
        {
            if (model is null || model.SaltModule is null)
                return string.Empty;

            // Three zeros by default, so the table still has average, minimum and maximum when the
            // salinity branch is skipped.
            var data = new float[3];
            var m = model.SaltModule;

            if (model.ISTOPT[1] > 0 && m.IC != null)
            {
                // Statistics runs on IC before WCAverage. The array returned by WCAverage replaces
                // the default one, and its elements 0, 1 and 2 are printed as average, minimum and
                // maximum.
                m.Statistics(m.IC);
                data = m.WCAverage(m.IC[0], -1, null, null, false);
            }

            // Three decimals, e.g. 12.34567 prints as 12.346.
            var s = "F3";

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions - Salinity", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Average (ppt)", data[0].ToString(s), true);
            WriteTableRow(sw, "Minimum (ppt)", data[1].ToString(s), true);
            WriteTableRow(sw, "Maximum (ppt)", data[2].ToString(s), true);
            sw.WriteLine("</table>");

            // A standalone page gets the footer; a fragment gets a horizontal rule that divides it
            // from the next report.
            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        /// <summary>
        /// Lists each water-quality class, then each phytoplankton and zooplankton class, numbered
        /// in one sequence. IWQICI of zero selects one constant value per class; any other value
        /// selects mean, minimum and maximum taken from ICStats.
        /// </summary>
        public static string ICReport_WQ(Model model, bool isSeparated = true)
        {
            if (model is null || model.WQModule is null)
                return string.Empty;

            var m = model.WQModule;
            var s = "F3";

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions - Eutrophication Constituents", isSeparated);
            sw.WriteLine("<table>");

            // Only zero counts as spatially constant; every other IWQICI value takes the varying
            // layout.
            var IsSpatallyConstant = model.WQModule.IWQICI == 0;

            if (IsSpatallyConstant)
            {
                WriteTableCategoryRow(sw, "Spatially Constant Initial Conditions");
            }
            else
            {
                WriteTableCategoryRow(sw, "Spatially Varying Initial Conditions");
            }

            // Statistics fills ICStats, which only the varying branch reads; it still runs in
            // constant mode.
            m.Statistics(m.IC);
            var data = "";

            if (IsSpatallyConstant)
            {
                // s is reused here as a row template rather than a number format, with three
                // placeholders for class number, description and constant value.
                s = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>";
                // The inner table is built up as a string in data and written only after all three
                // class lists are done. Format with no arguments just returns the text.
                data = string.Format("<table><tr><th>Class</th><th>Description</th><th> Initial Conditions </th></tr>", Array.Empty<object>());
            }
            else
            {
                // Five placeholders: class number, description, then ICStats columns 0, 1 and 2 as
                // mean, minimum and maximum.
                s = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>";
                data = string.Format("<table><tr><th>Class</th><th>Description</th><th> Mean </th><th>Minimum</th><th>Maximum</th></tr>", Array.Empty<object>());
            }

            // ClassNum keeps counting across the water-quality, phytoplankton and zooplankton
            // lists, so the printed number and the ICStats row share one index. With 3
            // water-quality classes and 2 phytoplankton classes, the phytoplankton rows are
            // numbered 4 and 5 and read ICStats[3] and ICStats[4].
            int ClassNum = 0;
            for (int n = 0; n < m.Classes.Count; n++)
            {
                if (IsSpatallyConstant)
                {
                    data += string.Format(s, n + 1, m.Classes[n].ToString(), m.Classes[n].IC_Constant);
                }
                else
                {
                    // In varying mode a class with no matching ICStats row is left out of the
                    // table but is still counted by ClassNum.
                    if (n < m.ICStats.Length)
                    {
                        data += string.Format(s, new object[] { n + 1, m.Classes[n].ToString(), m.ICStats[n][0], m.ICStats[n][1], m.ICStats[n][2] });
                    }
                }
                ClassNum++;
            }

            if (model.PhytoModule != null && model.PhytoModule.Classes != null)
            {
                var phytoList = model.PhytoModule.Classes;
                for (int n = 0; n < phytoList.Count; n++)
                {
                    // The cast requires every item in the list to be a PhytoplanktonClass; any
                    // other type throws InvalidCastException.
                    var c = (PhytoplanktonClass)phytoList[n];
                    if (IsSpatallyConstant)
                    {
                        data += string.Format(s, ClassNum + 1, c.NameWithUnits(), c.IC_Constant);
                    }
                    else
                    {
                        // ClassNum, not n, is the ICStats index, because the plankton rows follow
                        // the water-quality rows.
                        if (ClassNum < m.ICStats.Length)
                        {
                            data += string.Format(s, new object[] { ClassNum + 1, c.NameWithUnits(), m.ICStats[ClassNum][0], m.ICStats[ClassNum][1], m.ICStats[ClassNum][2] });
                        }
                    }
                    ClassNum++;
                }
            }


            if (model.ZoopModule != null && model.ZoopModule.Classes != null)
            {
                var zoopList = model.ZoopModule.Classes;
                for (int n = 0; n < zoopList.Count; n++)
                {
                    // The same cast rule holds here: every item must be a ZooplanktonClass.
                    var c = (ZooplanktonClass)zoopList[n];
                    if (IsSpatallyConstant)
                    {
                        data += string.Format(s, ClassNum + 1, c.NameWithUnits(), c.IC_Constant);
                    }
                    else
                    {
                        if (ClassNum < m.ICStats.Length)
                        {
                            data += string.Format(s, new object[] { ClassNum + 1, c.NameWithUnits(), m.ICStats[ClassNum][0], m.ICStats[ClassNum][1], m.ICStats[ClassNum][2] });
                        }
                    }
                    ClassNum++;
                }
            }

            // Closes the inner table from data; the later write closes the outer table opened
            // before the category row.
            data += "</table>";

            sw.WriteLine(data);

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// Returns an empty string when the temperature module is absent. ICStats[0] holds average,
        /// minimum and maximum in the base unit. FromBase converts them to Fahrenheit for English
        /// units and to Celsius for any other unit system.
        /// </summary>
        public static string ICReport_Temperature(Model model, bool isSeparated = true)
        {
            if (model is null || model.TempModule is null)
                return string.Empty;

            model.TempModule.Statistics(model.TempModule.IC);

            UnitTemperature u;
            if (model.Units == UnitSystem.English)
            {
                u = new UnitTemperatureFahrenheit();
            }
            else
            {
                u = new UnitTemperatureCelsius();
            }

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions - Temperature", isSeparated);
            sw.WriteLine("<table>");
            // Two decimals, and the unit abbreviation goes into each caption.
            WriteTableRow(sw, "Average (" + u.Abbr + ")", u.FromBase(model.TempModule.ICStats[0][0]).ToString("F2"), true);
            WriteTableRow(sw, "Minimum (" + u.Abbr + ")", u.FromBase(model.TempModule.ICStats[0][1]).ToString("F2"), true);
            WriteTableRow(sw, "Maximum (" + u.Abbr + ")", u.FromBase(model.TempModule.ICStats[0][2]).ToString("F2"), true);
            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// Statistics must run before ClassICStatistics so that ICStats reflects the current IC.
        /// The helper gets the label "Dye", the unit mg/L, the classes and the IsDyeOn flag, and
        /// returns the table markup.
        /// </summary>
        public static string ICReport_Dye(Model model, bool isSeparated = true)
        {
            if (model is null || model.DyeModule is null)
                return string.Empty;
            model.DyeModule.Statistics(model.DyeModule.IC);

            var table = model.DyeModule == null ?
                        "N/A" :
                        ClassICStatistics<DyeClass>(model.DyeModule, "Dye", "mg/L", model.DyeModule.ICStats, model.DyeModule.Classes, model.IsDyeOn, true);

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Dye", isSeparated);

            sw.WriteLine(table);

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        /// <summary>
        /// Same flow as the dye report, applied to the contaminant classes with IsToxicsOn.
        /// </summary>
        public static string ICReport_ToxicWC(Model model, bool isSeparated = true)
        {
            if (model is null || model.ToxicModule is null)
                return string.Empty;

            model.ToxicModule.Statistics(model.ToxicModule.IC);


            var table = model.ToxicModule == null ?
                        "N/A" :
                        ClassICStatistics<ToxicClass>(model.ToxicModule, "Contaminant", "mg/L", model.ToxicModule.ICStats, model.ToxicModule.Classes, model.IsToxicsOn, true);

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions - Chemical Fate and Transport - Water", isSeparated);

            sw.WriteLine(table);

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        /// <summary>
        /// For each bed layer this writes the area-weighted thickness, the contaminant mass per bed
        /// area and the contaminant mass per solids mass.
        /// </summary>
        public static string ICReport_ToxicBed(Model model, bool isSeparated = true)
        {
            // An empty report is returned when SedimentModule is absent.
            if (model is null || model.ToxicModule is null || model.SedimentModule is null || model.SedimentModule.MassIC == null)
                return string.Empty;
            var s = model.SedimentModule;
            var bd = model.SedimentBed;
            var tx = model.ToxicModule;
            // The first pass totals the area of active cells for the settings list. TotalArea is
            // then reset and reused for each layer.
            double TotalArea = 0;
            double CellArea = 0;
            double CellMass;
            bool IsActive;

            for (int ic4 = 0; ic4 < model.Grid.LC; ic4++)
            {
                // make sure cell is activated
                IsActive = true;
                // When ISBEDMAP is positive, only cells with a positive BedMap entry count;
                // otherwise every cell counts.
                if (bd.ISBEDMAP > 0)
                {
                    IsActive = false;
                    if (bd.BedMap[ic4] > 0) IsActive = true;
                }
                if (IsActive)
                    TotalArea += model.Grid.Cells[ic4].Area;
            }

            var sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Chemical Fate and Transport - Bed", isSeparated);

            sw.WriteLine("<h3><b>Bed Layer Settings</b></h3>");
            sw.WriteLine("<ul>");
            sw.WriteLine("<li>Number of Bed Layers: <b>{0}</b></li>", model.KB);
            // Areas over 10000 m² are shown in hectares, e.g. 25000 m² prints as 2.5 ha.
            if (TotalArea > 10000)
                sw.WriteLine("<li>Bed Area (ha): <b>{0:F1}</b></li>", TotalArea / 10000d);
            else
                sw.WriteLine("<li>Bed Area (m²): <b>{0:F1}</b></li>", TotalArea);
            sw.WriteLine("</ul><hr/>");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th rowspan='2'>Layer</th><th rowspan='2'>Thickness<br/>(m)</th>");
            // Two column groups, each NTOX wide, so the class-name header row lists every
            // contaminant twice.
            sw.WriteLine("<th colspan=\"{0}\">Contaminants  (mg/m<sup>2</sup>)</th>", model.NTOX);
            sw.WriteLine("<th colspan=\"{0}\">Contaminants  (mg/kg)</th>", model.NTOX);
            sw.WriteLine("</tr>");
            sw.WriteLine("<tr>");
            for (int i = 0; i < model.NTOX; i++)
                sw.WriteLine("<th>[{0}] {1}</th>", i + 1, model.ToxicModule.Classes[i].Name);
            for (int i = 0; i < model.NTOX; i++)
                sw.WriteLine("<th>[{0}] {1}</th>", i + 1, model.ToxicModule.Classes[i].Name);
            sw.WriteLine("</tr>");

            double MassVolumeSolidsFraction;
            double MasSoldisFraction;
            double thicknessXArea;
            double thicknessAve = 0;
            double[] ContaminantsToxArea = new double[model.NTOX];
            double[] ContaminantsToxkg = new double[model.NTOX];
            int idxBedLayer = 0;
            for (int kb = 0; kb < model.KB; kb++)
            {

                // Every accumulator is reset per layer, so a layer without solids prints zeros.
                MassVolumeSolidsFraction = 0;
                MasSoldisFraction = 0;
                TotalArea = 0;
                thicknessXArea = 0;
                thicknessAve = 0;
                for (int i = 0; i < model.NTOX; i++)
                {
                    ContaminantsToxArea[i] = 0;
                }
                for (int i = 0; i < model.NTOX; i++)
                {
                    ContaminantsToxkg[i] = 0;
                }
                // When NSEDFLUME is not positive, layers are visited from index KB-1 down to 0;
                // otherwise in index order. With KB = 3 the rows come out as Layer3, Layer2,
                // Layer1.
                if (model.SedimentBed.NSEDFLUME <= 0)
                {
                    idxBedLayer = model.KB - kb - 1;
                }
                else
                {
                    idxBedLayer = kb;
                }


                // Set once per layer. With ISBEDMAP positive it is reassigned for every cell;
                // otherwise it stays true.
                IsActive = true;

                //ic4 is the local cell index
                for (int ic4 = 0; ic4 < model.Grid.LC; ic4++)
                {
                    // make sure cell is activated
                    if (bd.ISBEDMAP > 0)
                    {
                        IsActive = false;
                        if (bd.BedMap[ic4] > 0) IsActive = true;
                    }
                    CellMass = 0;
                    if (IsActive)
                    {
                        CellArea = model.Grid.Cells[ic4].Area;
                        for (int np = 0; np < model.NSXD; np++)
                        {
                            // Each cell's MassIC over all NSXD classes is multiplied by cell area
                            // and 0.001. CellMass holds the cell total, and
                            // MassVolumeSolidsFraction holds the running total for the whole
                            // layer.
                            CellMass += s.MassIC[np][ic4][idxBedLayer] * CellArea * 0.001d;
                            MassVolumeSolidsFraction += s.MassIC[np][ic4][idxBedLayer] * CellArea * 0.001d;
                        }
                        // Only cells with positive solids mass add their area, thickness and
                        // contaminant to the layer sums.
                        if (CellMass > 0)
                        {
                            TotalArea += CellArea;
                            // Thickness times area is summed, so dividing by TotalArea gives the
                            // area-weighted thickness. Cells of 100 and 300 m² with 0.1 and 0.2 m
                            // thickness give (10 + 60) / 400 = 0.175 m.
                            thicknessXArea = s.ThicknessIC[ic4][idxBedLayer] * CellArea;
                            thicknessAve += thicknessXArea;

                            for (int i = 0; i < model.NTOX; i++)
                            {
                                ContaminantsToxArea[i] += tx.BedToxicIC[i][ic4][idxBedLayer] * CellArea;
                            }
                        }
                    }
                }
                // With no solids or no contributing area, the division is skipped and the zeros
                // from the reset are printed.
                if ((MassVolumeSolidsFraction > 0) && (TotalArea > 0))
                {
                    MasSoldisFraction = thicknessAve / TotalArea;
                    for (int i = 0; i < model.NTOX; i++)
                    {
                        // The per-mass value divides the raw contaminant-times-area sum, so it
                        // must be computed before the next loop turns ContaminantsToxArea into a
                        // per-area value.
                        ContaminantsToxkg[i] = ContaminantsToxArea[i] / MassVolumeSolidsFraction;
                    }
                    for (int i = 0; i < model.NTOX; i++)
                    {
                        ContaminantsToxArea[i] = ContaminantsToxArea[i] / TotalArea;
                    }
                }

                // The row label is the bed index plus one, not the loop counter, so it follows the
                // visiting order chosen above.
                sw.WriteLine("<tr><td>Layer{0}</td>", idxBedLayer + 1);
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", MasSoldisFraction); // BedThick
                for (int i = 0; i < model.NTOX; i++)
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", ContaminantsToxArea[i]); // BedMass
                for (int i = 0; i < model.NTOX; i++)
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", ContaminantsToxkg[i]); // BedMass
                sw.WriteLine("</tr>");


            }

            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");

            return sw.ToString();
        }
        /// <summary>
        /// Returns an empty string without a sediment module. Otherwise it runs Statistics, then
        /// has ClassICStatistics build the sediment-class table in mg/L, with IsSedimentOn passed
        /// along.
        /// </summary>
        public static string ICReport_SedimentWC(Model model, bool isSeparated = true)
        {
            if (model is null || model.SedimentModule is null)
                return string.Empty;
            var m = model.SedimentModule;
            m.Statistics(m.IC);

            var table = model.SedimentModule == null ?
                        "N/A" :
                        ClassICStatistics<SedimentClass>(model.SedimentModule, "Sediment Water Column", "mg/L", m.ICStats, m.Classes, model.IsSedimentOn, true);

            var sw = new StringWriter();

            WriteReportHeader(sw, "Initial Conditions - Sediments - Water", isSeparated);

            sw.WriteLine(table);

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// For each bed layer this writes the area-weighted thickness, wet density, a dry-density
        /// column, porosity and the mass fraction of each sediment class. It uses the same
        /// active-cell and layer-order rules as the contaminant bed report.
        /// </summary>
        public static string ICReport_SedimentBed(Model model, bool isSeparated = true, int idx = 0)
        {
            var kc = model.Grid.KC;
            var s = model.SedimentModule;
            var bd = model.SedimentBed;
            double CellArea;
            double TotalArea = 0;
            double MassVolumeSolids;
            double MassSolidsFraction;
            double MassVolumeSolidsFraction;
            double MVPorosity;
            double WetDensityFraction;
            double WetDensityAverageFraction;
            double wetDensity;
            double wetDensityAve;
            double thicknessXArea;
            double thickness2Ave;
            double thickness2AveXArea;
            double[] ClassFractionAve = new double[model.NSXD];
            bool IsActive;
            double WetDensityFractionXArea;
            double MVPorosityFractionXArea;
            double wetDensityXArea;
            int idxBedLayer = 0;

            // The first pass totals the active-cell area for the settings list only. The per-layer
            // loop later resets TotalArea.
            for (int ic4 = 0; ic4 < model.Grid.LC; ic4++)
            {
                // make sure cell is activated
                IsActive = true;
                if (bd.ISBEDMAP > 0)
                {
                    IsActive = false;
                    if (bd.BedMap[ic4] > 0) IsActive = true;
                }
                if (IsActive)
                    TotalArea += model.Grid.Cells[ic4].Area;
            }

            var sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Sediments - Spatially Variable Bed", isSeparated);

            sw.WriteLine("<h3><b>Bed Layer Settings</b></h3>");
            sw.WriteLine("<ul>");
            sw.WriteLine("<li>Number of Bed Layers: <b>{0}</b></li>", model.KB);
            if (TotalArea > 10000)
                sw.WriteLine("<li>Bed Area (ha): <b>{0:F1}</b></li>", TotalArea / 10000d);
            else
                sw.WriteLine("<li>Bed Area (m²): <b>{0:F1}</b></li>", TotalArea);
            sw.WriteLine("</ul><hr/>");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th rowspan=\"2\">Layer</th><th rowspan=\"2\">Thickness<br/>(m)</th><th colspan=\"2\">Density (kg/m<sup>3</sup>)</th><th rowspan=\"2\">Porosity</th>");
            sw.WriteLine("<th colspan=\"{0}\">Fraction</th></tr>", model.NSXD);
            sw.WriteLine("<tr><th>Bulk/Wet<br/>(kg/m<sup>3</sup>)</th><th>Dry<br/>(kg/m<sup>3</sup>)</th>");

            // With NSEDFLUME zero, NSED cohesive headers are followed by NSND non-cohesive
            // headers. Otherwise each of the NSED classes is labelled by comparing its D50 with
            // Bedload_Cutoff: a smaller D50 is cohesive, anything else non-cohesive.
            if (model.SedimentBed.NSEDFLUME == 0)
            {
                for (int np = 0; np < model.NSED; np++)
                    sw.WriteLine("<th>Cohesive<br/>Class {0}</th>", np + 1);

                for (int np = 0; np < model.NSND; np++)
                    sw.WriteLine("<th>Non-Cohesive<br/>Class {0}</th>", np + 1);
            }
            else
            {
                for (int np = 0; np < model.NSED; np++)
                {
                    if (s.Classes[np].D50 < model.SedZLJ.Bedload_Cutoff)
                        sw.WriteLine("<th>Cohesive<br/>Class {0}</th>", np + 1);
                    else
                        sw.WriteLine("<th>Non-Cohesive<br/>Class {0}</th>", np + 1);
                }

            }
            sw.WriteLine("</tr>");

            for (int i = 0; i < model.NSXD; i++)
                ClassFractionAve[i] = 0;
            idxBedLayer = 0;
            for (int kb = 0; kb < model.KB; kb++)
            {
                WetDensityAverageFraction = 0;
                WetDensityFraction = 0;
                MassVolumeSolidsFraction = 0;
                MassSolidsFraction = 0;
                TotalArea = 0;
                thicknessXArea = 0;
                thickness2AveXArea = 0;
                thickness2Ave = 0;
                wetDensityAve = 0;
                WetDensityFractionXArea = 0;
                MVPorosityFractionXArea = 0;
                wetDensityXArea = 0;
                MVPorosity = 0;
                wetDensity = 0;

                for (int i = 0; i < model.NSXD; i++)
                    ClassFractionAve[i] = 0;

                // Same order rule as the contaminant bed report: reversed bed index when NSEDFLUME
                // is not positive.
                if (model.SedimentBed.NSEDFLUME <= 0)
                {
                    idxBedLayer = model.KB - kb - 1;
                }
                else
                {
                    idxBedLayer = kb;
                }

                IsActive = true;

                //ic4 is the local cell index
                for (int ic4 = 0; ic4 < model.Grid.LC; ic4++)
                {
                    // make sure cell is activated
                    if (bd.ISBEDMAP > 0)
                    {
                        IsActive = false;

                        if (bd.BedMap[ic4] > 0) IsActive = true;
                    }
                    MassVolumeSolids = 0;
                    if (IsActive)
                    {
                        for (int np = 0; np < model.NSXD; np++)
                        {
                            // If MassIC is null, the cell mass stays zero and the cell adds
                            // nothing to the layer.
                            if (s.MassIC != null)
                            {
                                MassVolumeSolids += s.MassIC[np][ic4][idxBedLayer];
                                // MassSolidsFraction is a running sum over the whole layer. It is
                                // only tested for being positive before the averages are taken.
                                MassSolidsFraction += s.MassIC[np][ic4][idxBedLayer];
                            }
                        }

                        // This value stands only for cells without solids. For cells with solids
                        // it is recomputed from the class fractions below.
                        wetDensity = 2.65f;

                        if (MassVolumeSolids > 0)
                        {
                            CellArea = model.Grid.Cells[ic4].Area;
                            wetDensity = 0;
                            for (int np = 0; np < model.NSXD; np++)
                            {
                                // Class masses of 30 and 70 in a cell give fractions 0.3 and 0.7.
                                // Each fraction is weighted by cell area, so after dividing by
                                // TotalArea the column shows the area-weighted fraction.
                                MassVolumeSolidsFraction = s.MassIC[np][ic4][idxBedLayer] / MassVolumeSolids;
                                ClassFractionAve[np] += MassVolumeSolidsFraction * CellArea;
                                // Each class's SSG is weighted by its mass fraction in the cell.
                                wetDensity += s.SSG[np] * MassVolumeSolidsFraction;
                            }
                            TotalArea += CellArea;
                            WetDensityAverageFraction += wetDensity * CellArea;
                            thicknessXArea = s.ThicknessIC[ic4][idxBedLayer] * CellArea;
                            thickness2AveXArea += thicknessXArea;
                            WetDensityFractionXArea += s.WetDensityIC[ic4][idxBedLayer] * CellArea;
                            MVPorosityFractionXArea += s.PorosityIC[ic4][idxBedLayer] * CellArea;
                            // The cell's wet density minus 1000 times its porosity is
                            // area-weighted and printed in the Dry column. Wet density 1800 with
                            // porosity 0.5 gives 1300.
                            MVPorosity = s.WetDensityIC[ic4][idxBedLayer] - 1000 * s.PorosityIC[ic4][idxBedLayer];
                            wetDensityXArea += MVPorosity * CellArea;
                        }
                    }
                }
                // Every area-weighted sum is divided by the total area of the cells that held
                // solids in this layer.
                if (MassSolidsFraction > 0 && TotalArea > 0)
                {
                    wetDensity = WetDensityAverageFraction / TotalArea;
                    thickness2Ave = thickness2AveXArea / TotalArea;
                    wetDensityAve = WetDensityFractionXArea / TotalArea;
                    MVPorosity = MVPorosityFractionXArea / TotalArea;
                    WetDensityFraction = wetDensityXArea / TotalArea;
                    for (int i = 0; i < model.NSXD; i++)
                        ClassFractionAve[i] = ClassFractionAve[i] / TotalArea;
                }
                sw.WriteLine("<tr><td>Layer{0}</td>", idxBedLayer + 1);
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", thickness2Ave); // BedThick
                // Densities are rounded to whole numbers; thickness, porosity and fractions keep
                // three decimals.
                sw.WriteLine("<td class=\"lbl\">{0:F0}</td>", wetDensityAve); // Wet Density
                sw.WriteLine("<td class=\"lbl\">{0:F0}</td>", WetDensityFraction); // Dry Density
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", MVPorosity); // porosity
                for (int i = 0; i < model.NSXD; i++)
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", ClassFractionAve[i]); // Layers

                sw.WriteLine("</tr>");

            }

            sw.WriteLine("</table>");




            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// Picks a size from Constants.FontHeight: 13 or less gives 10px, above 13 and below 23
        /// gives 14px, anything else 16px. The returned text carries its own double quotes, so
        /// WriteReportHeader can append it directly as the html style attribute value.
        /// </summary>
        public static string FontSizeStyle()
        {
            var Style = "";
            if (Constants.FontHeight <= 13)
            {
                Style = "\"font-size=10px !important;\"";
            }
            else if (Constants.FontHeight > 13 && Constants.FontHeight < 23)
            {
                Style = "\"font-size=14px !important;\"";
            }
            else
            {
                Style = "\"font-size=16px !important;\"";
            }

            return Style;
        }
        /// <summary>
        /// Looks for the file next to the running process first, then in the application base
        /// directory, and returns the text of the first match. Exceptions from a candidate are
        /// swallowed. If nothing is found the result is empty and the page's style element stays
        /// empty.
        /// </summary>
        public static string ReadCss(string fileName)
        {
            var candidates = new[]
            {
                Path.GetDirectoryName(Environment.ProcessPath),
                AppDomain.CurrentDomain.BaseDirectory
            };

            foreach (var dir in candidates)
            {
                try
                {
                    // ProcessPath can be null, and GetDirectoryName then returns null, so that
                    // candidate is skipped.
                    if (string.IsNullOrEmpty(dir))
                        continue;

                    var path = Path.Combine(dir, fileName);

                    if (File.Exists(path))
                        return File.ReadAllText(path);
                }
                catch
                {
                    /* ignore and try next candidate */
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Opens the current user's Internet Explorer page setup key for writing and blanks its
        /// header and footer values. If the key does not exist, nothing changes; the using
        /// declaration disposes the key.
        /// </summary>
        public static void SettingUpWebBrowserPrintOption()
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\PageSetup", true);
            if (key != null)
            {
                key.SetValue("footer", string.Empty);
                key.SetValue("header", string.Empty);
            }
        }
        /// <summary>
        /// Only separated reports get the html opening, the viewport and charset meta elements and
        /// the inlined stylesheet. Both modes get the h1 title and a rule.
        /// </summary>
        public static void WriteReportHeader(StringWriter sw, string title, bool isSeparated = false)
        {
            if (isSeparated)
            {
                sw.WriteLine("<html style=" + FontSizeStyle() + ">");
                sw.WriteLine("<header>");
                sw.WriteLine("<meta name =\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
                sw.WriteLine("<title>{0}</title>", title);
                sw.WriteLine("<meta charset=\"utf-8\">");
                string style = "";
                // The exact title "Change Log" selects runlog.css; every other title uses
                // EFDC_Explorer.css.
                if (title == "Change Log")
                {
                    style = ReadCss("runlog.css");
                    sw.WriteLine("<style>{0}</style>", style);
                }
                else
                {
                    style = ReadCss("EFDC_Explorer.css");
                    sw.WriteLine("<style>{0}</style>", style);
                }
                sw.WriteLine("</header>");
                sw.WriteLine("<body>");
            }
            sw.WriteLine("<h1>{0}</h1>", title);
            sw.WriteLine("<hr/>");
        }
        /// <summary>
        /// Writes nothing when CommonLib.ShowReportFooter is false, so no closing body or html tags
        /// are written either. Otherwise it writes a footer table with a logo link, the ProdRelease
        /// text and the generation time, then closes the page.
        /// </summary>
        public static void WriteReportFooter(StringWriter sw)
        {
            if (!EVRALIX.Common.CommonLib.ShowReportFooter) return;

            // use forward slashes so browsers parse it correctly
            var root = AppDomain.CurrentDomain.BaseDirectory.Replace("\\", "/");

            sw.WriteLine("<hr/>");
            sw.WriteLine("<table width=\"100%\" class=\"footer\">");
            sw.WriteLine("<tr>");
            sw.WriteLine("<td align=\"left\" width=\"36\"><a href=\"http://www.modeling-vendor.example/\" target=\"http://www.modeling-vendor.example/\"><img src=\"https://product-site.example/wp-content/uploads/vendor-logo-40.svg\"></a></td>", root);
            sw.WriteLine("<td align=\"left\">");
            sw.WriteLine("<a href=\"https://product-site.example\" target=\"https://product-site.example\"><b>"+ProdRelease+"</b></a><br>");
            sw.WriteLine("</td>");
            sw.WriteLine("<td align=\"right\"style=\"padding-right:20px;\">");
            // Local time, e.g. printed as year-month-day followed by 24-hour time.
            sw.WriteLine("Report generated at<br> {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
            sw.WriteLine("</td>");
            sw.WriteLine("</tr>");
            sw.WriteLine("</table>");
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
        }
        /// <summary>
        /// Returns the row instead of writing it. When bold is true, placeholders 2 and 3 wrap the
        /// value in b tags, e.g. ("Run", "A", true) gives a value cell of &lt;b&gt;A&lt;/b&gt;.
        /// </summary>
        public static string TableRow(string caption, string value, bool bold = false)
        {
            var s = string.Format(@"<tr><td class=""lbl"">{0}:</td><td class=""val"">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
            return s;
        }
        /// <summary>
        /// The colon follows the caption only when the value is non-empty, so a row with an empty
        /// value shows the caption alone.
        /// </summary>
        public static void WriteTableRow(StringWriter sw, string caption, string value, bool bold = false)
        {
            if (!string.IsNullOrEmpty(value))
                sw.WriteLine(@"<tr><td class=""lbl"">{0}:</td><td class=""val"">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
            else
                sw.WriteLine(@"<tr><td class=""lbl"">{0}</td><td class=""val"">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
        }
        /// <summary>
        /// A single cell that spans two columns, so it fits the two-column caption/value tables.
        /// </summary>
        public static void WriteTableCategoryRow(StringWriter sw, string caption)
        {
            sw.WriteLine("<tr><td colspan=2><h2><b>{0}</b></h2></td></tr>", caption);
        }
        /// <summary>
        /// Wraps the message in a ReportTable titled "Error" and returns its Content.
        /// </summary>
        public static string ErrorReport(string message)
        {
            ReportTable table = new ReportTable("Error", true);
            table.Append(message);
            return table.Content;
        }
        /// <summary>
        /// Writes the run settings, then the critical-limits table and the suitability-criteria
        /// table, with one row per index below nHab. Run ID and period show "NA" when nHab is zero.
        /// HabStart and HabEnd are also shown as dates by adding them as days to Timing.DateBase.
        /// </summary>
        public static string HabitatReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            var h = model.HabitatModule;
            WriteReportHeader(sw, "Habitat Analysis", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Run ID", h.nHab != 0 ? h.HabitatRun : "NA", true);
            WriteTableRow(sw, "Simulation Period", h.nHab != 0 ? string.Format("Julian dates from <b>{0:G7}</b> to <b>{1:G7}</b><br/> (from <b>{2:yyyy-MM-dd HH:mm:ss}</b> to <b>{3:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>", h.HabStart, h.HabEnd, model.Timing.DateBase.AddDays(h.HabStart), model.Timing.DateBase.AddDays(h.HabEnd)) : "NA", true);
            WriteTableRow(sw, "HSC Index File", string.IsNullOrEmpty(h.HSCIndexFile) ? "NA" : h.HSCIndexFile, true);
            WriteTableRow(sw, "Sub-Set", string.IsNullOrEmpty(h.HabitatSubDomainFile) ? "NA" : h.HabitatSubDomainFile, true);

            sw.WriteLine("</table>");

            WriteTableCategoryRow(sw, "Critical Limits Series");
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Min.</th><th>Max.</th><th>Layer</th></tr>");
            // A row is written only when the index is below both nHab and the length of
            // HabitatCriteria.
            for (int i = 0; i < h.nHab; i++)
            {
                if ((h.HabitatCriteria != null) && (i < h.HabitatCriteria.Length))
                {
                    var c = h.HabitatCriteria[i];
                    // Layer is cast to double so the F0 format prints it as a whole number.
                    sw.WriteLine($@"<tr><td>{c.Par.Name} ({c.Par.DisplayUnits.Abbr})</td><td  class=""lbl"">{c.vMin:F2}</td><td class=""lbl"">{c.vMax:F2}</td><td class=""lbl"">{(double)c.Layer:F0}</td></tr>");
                }
            }
            sw.WriteLine("</table>");

            WriteTableCategoryRow(sw, "Habitat Suitability Criteria");
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Suitability Curve</th><th>Layer</th></tr>");
            for (int i = 0; i < h.nHab; i++)
            {
                // HabHSC is not null-checked here, unlike HabitatCriteria above; each row prints
                // the result of h.Curve for the entry's HSC with two decimals.
                if (i < h.HabHSC.Length)
                {
                    var c = h.HabHSC[i];
                    sw.WriteLine($@"<tr><td>{c.Par.Name} ({c.Par.DisplayUnits.Abbr})</td><td  class=""lbl"">{h.Curve(c.HSC):F2}</td><td class=""lbl"">{(double)c.Layer:F0}</td></tr>");
                }
            }
            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// For each suitability entry this writes a category row with its description and layer,
        /// plus an image tag. The image points to a PNG named from Desc in the #reports folder
        /// under WorkPath; the report only links to the file and does not create it.
        /// </summary>
        public static string HabitatSCReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            var h = model.HabitatModule;
            WriteReportHeader(sw, "Habitat Suitability Criteria", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Run ID", h.nHab != 0 ? h.HabitatRun : "NA", true);
            WriteTableRow(sw, "Simulation Period", h.nHab != 0 ? string.Format("Julian dates from <b>{0:G7}</b> to <b>{1:G7}</b><br/> (from <b>{2:yyyy-MM-dd HH:mm:ss}</b> to <b>{3:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>", h.HabStart, h.HabEnd, model.Timing.DateBase.AddDays(h.HabStart), model.Timing.DateBase.AddDays(h.HabEnd)) : "NA", true);
            WriteTableRow(sw, "Chanel Index", string.IsNullOrEmpty(h.HSCIndexFile) ? "NA" : h.HSCIndexFile, true);
            WriteTableRow(sw, "Sub-Set", string.IsNullOrEmpty(h.HabitatSubDomainFile) ? "NA" : h.HabitatSubDomainFile, true);

            for (int i = 0; i < h.nHab; i++)
            {
                if ((h.HabHSC != null) && (i < h.HabHSC.Length))
                {
                    var c = h.HabHSC[i];
                    WriteTableCategoryRow(sw, c.Desc);
                    WriteTableRow(sw, "Layer", c.Layer.ToString(), true);
                    var imageFileName = String.Format("HabitatSuitability_curve_{0}.png", c.Desc);
                    var wwwPath = Path.Combine(model.WorkPath, @"#reports\", imageFileName).ToString();
                    sw.WriteLine($@"<tr><td  class=""lbl"">Suitability:</td><td class=""val""><img src=""file://{wwwPath}""></td></tr>");
                }
            }
            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
        /// <summary>
        /// Same settings rows as HabitatReport, without the index file, followed by the
        /// critical-limits table only. Here the layer is printed with two decimals.
        /// </summary>
        public static string HabitatCLReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            var h = model.HabitatModule;
            WriteReportHeader(sw, "Habitat Critical Limits Series", isSeparated);
            sw.WriteLine("<table>");
            WriteTableRow(sw, "Run ID", h.nHab != 0 ? h.HabitatRun : "NA", true);
            WriteTableRow(sw, "Simulation Period", h.nHab != 0 ? string.Format("Julian dates from <b>{0:G7}</b> to <b>{1:G7}</b><br/> (from <b>{2:yyyy-MM-dd HH:mm:ss}</b> to <b>{3:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>", h.HabStart, h.HabEnd, model.Timing.DateBase.AddDays(h.HabStart), model.Timing.DateBase.AddDays(h.HabEnd)) : "NA", true);
            WriteTableRow(sw, "Sub-Set", string.IsNullOrEmpty(h.HabitatSubDomainFile) ? "NA" : h.HabitatSubDomainFile, true);

            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Min.</th><th>Max.</th><th>Layer</th></tr>");
            // As in HabitatReport, rows stop at whichever is shorter, nHab or HabitatCriteria.
            for (int i = 0; i < h.nHab; i++)
            {
                if ((h.HabitatCriteria != null) && (i < h.HabitatCriteria.Length))
                {
                    var c = h.HabitatCriteria[i];
                    sw.WriteLine($@"<tr><td>{c.Par.Name} ({c.Par.DisplayUnits.Abbr})</td><td class=""lbl"">{c.vMin:F2}</td><td class=""lbl"">{c.vMax:F2}</td><td class=""lbl"">{(double)c.Layer:F2}</td></tr>");
                }
            }
            sw.WriteLine("</table>");

            if (isSeparated)
                WriteReportFooter(sw);
            else
                sw.WriteLine("<hr>");
            return sw.ToString();
        }
    }
}
