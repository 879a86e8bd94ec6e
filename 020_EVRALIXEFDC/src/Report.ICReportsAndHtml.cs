/*
 * Builds HTML reports of a model's initial conditions for salinity, eutrophication constituents,
 * temperature, tracers, contaminants in water and bed, and sediments in water and bed. Each
 * ICReport_ method writes into a StringWriter in a fixed order: WriteReportHeader, then the body
 * tables, then WriteReportFooter when isSeparated is true (a standalone page) or an <hr> divider
 * so several reports can be joined into one page. Water-column tables list layers from the top
 * layer (KC-1) down to 0 with minimum, mean and maximum. Per-class tables go through
 * WriteClassLayerTable, which shows a constant or volume-weighted LayerStats results. Bed reports
 * area-weight layer values over the cells kept by the hard-bottom BedMap filter, and the remaining
 * helpers write shared rows, sections, notes and print settings.
 */
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Data.InputDataModels.Zooplankton;
using Microsoft.Win32;
using System;

using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Returns an empty string when the model or its salt module is null. Otherwise it writes
        /// one row per layer, top layer first, from the first IC snapshot. The row prints stats[1]
        /// as minimum, stats[0] as mean and stats[2] as maximum, so WCAverage's result is read in
        /// the order mean, min, max.
        /// </summary>
        public static string ICReport_Salinity(Model model, bool isSeparated = true)
        {
            if (model == null || model.SaltModule == null) { return string.Empty; };
            var salt = model.SaltModule;
            System.IO.StringWriter sw = new System.IO.StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Salinity", isSeparated);
            sw.WriteLine("<table>");
            // A layer table is only written when transport is switched on (TransportOption > 0)
            // and IC exists; otherwise the table holds a single "N/A" row.
            if (model.SaltModule.ControlData.TransportOption > 0 && salt.IC != null)
            {

                int kc = model.Grid.KC;
                // The first class's unit label heads the columns, falling back to "ppt" when the
                // module has no classes.
                var unitLabel = salt.Classes.Count > 0 ? salt.Classes[0].UnitLabel : "ppt";

                sw.WriteLine("<tr><th style=\"text-align:center\">Layer</th><th style=\"text-align:center\">Minimum<br>({0})</th><th style=\"text-align:center\">Mean<br>({0})</th><th style=\"text-align:center\">Maximum<br>({0})</th></tr>", unitLabel);
                for (int idx = kc - 1; idx >= 0; idx--)
                {
                    // A fresh mask per layer with only that layer set limits WCAverage to one
                    // layer, e.g. kc = 3 and idx = 2 gives {false, false, true, false}.
                    var k = new bool[kc + 1];
                    k[idx] = true;
                    var stats = salt.WCAverage(salt.IC[0], -1, null, k);
                    sw.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F3}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td></tr>", LayerLabel($"Layer {idx + 1}", idx, kc), stats[1], stats[0], stats[2]);
                }
            }
            else
            {
                WriteTableRow(sw, "Salinity", "N/A");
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
        /// Returns an empty string when the model or WQ module is null. Rows are written for the
        /// water-column classes, then phytoplankton, then zooplankton, numbered by one running
        /// counter so the Class column keeps counting across the three groups. IWQICI == 0 selects
        /// constant mode, where each row shows the class's IcConstant. Any other value selects
        /// varying mode, where Statistics fills ICStats and each row shows its mean, minimum and
        /// maximum.
        /// </summary>
        public static string ICReport_WQ(Model model, bool isSeparated = true)
        {
            if (model == null || model.WQModule == null) return string.Empty;
            var wq = model.WQModule;
            var format = "F3";
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Eutrophication Constituents", isSeparated);
            sw.WriteLine("<table>");
            bool isConstant = model.WQModule.IWQICI == 0;
            if (isConstant)
            {
                WriteTableCategoryRow(sw, "Spatially Constant Initial Conditions");
            }
            else
            {
                WriteTableCategoryRow(sw, "Spatially Varying Initial Conditions");
            }
            // Statistics runs in both modes, but ICStats is only read in varying mode.
            wq.Statistics(wq.IC);
            string html;
            if (isConstant)
            {
                // format is reused as the row template here: three cells for constant mode, five
                // for varying mode, matching the header built alongside it.
                format = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>";
                html = string.Format("<table><tr><th style=\"text-align:center\">Class</th><th style=\"text-align:center\">Description</th><th style=\"text-align:center\"> Initial Conditions </th></tr>");
            }
            else
            {
                format = "<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>";
                html = string.Format("<table><tr><th style=\"text-align:center\">Class</th><th style=\"text-align:center\">Description</th><th style=\"text-align:center\"> Mean </th><th style=\"text-align:center\">Minimum</th><th style=\"text-align:center\">Maximum</th></tr>");
            }
            // rowIdx advances for every class in all three groups, including varying-mode rows
            // that are skipped, so row numbers and ICStats positions stay aligned with the class
            // order.
            int rowIdx = 0;

            // Water Quality WC Classes
            for (int idx = 0; idx < wq.Classes.Count; idx++)
            {
                if (isConstant)
                {
                    // The class object itself fills the Description cell through its string
                    // conversion.
                    html += string.Format(format, idx + 1, wq.Classes[idx], ((WaterColumnClass)wq.Classes[idx]).InitialConditions.IcConstant);
                }
                else if (idx < wq.ICStats.Length)
                {
                    html += string.Format(format, idx + 1, wq.Classes[idx], wq.ICStats[idx][0], wq.ICStats[idx][1], wq.ICStats[idx][2]);
                }
                rowIdx++;
            }

            // Phytoplankton
            if (model.WQModule.SubModules.Phyto != null &&
                model.WQModule.SubModules.Phyto.Classes != null)
            {
                for (int idx = 0; idx < model.WQModule.SubModules.Phyto.Classes.Count; idx++)
                {
                    // Each entry is cast to PhytoplanktonClass and then viewed as WaterColumnClass
                    // to reach NameWithUnits and InitialConditions.
                    PhytoplanktonClass phyto = (PhytoplanktonClass)model.WQModule.SubModules.Phyto.Classes[idx];
                    if (isConstant)
                    {
                        html += string.Format(format, rowIdx + 1, ((WaterColumnClass)phyto).NameWithUnits(), ((WaterColumnClass)phyto).InitialConditions.IcConstant);
                    }
                    else if (idx < wq.ICStats.Length)
                    {
                        // ICStats is read at the running rowIdx, not at idx. With 21 water-column
                        // classes, the first phytoplankton row reads ICStats[21] and is numbered
                        // 22.
                        html += string.Format(format, rowIdx + 1, ((WaterColumnClass)phyto).NameWithUnits(), wq.ICStats[rowIdx][0], wq.ICStats[rowIdx][1], wq.ICStats[rowIdx][2]);
                    }
                    rowIdx++;
                }
            }
            if (model.WQModule.SubModules.Zoop != null &&
                model.WQModule.SubModules.Zoop.Classes != null)
            {
                for (int idx = 0; idx < model.WQModule.SubModules.Zoop.Classes.Count; idx++)
                {
                    // Zooplankton rows continue the same numbering and ICStats positions after the
                    // phytoplankton rows.
                    ZooplanktonClass zoop = (ZooplanktonClass)model.WQModule.SubModules.Zoop.Classes[idx];
                    if (isConstant)
                    {
                        html += string.Format(format, rowIdx + 1, ((WaterColumnClass)zoop).NameWithUnits(), ((WaterColumnClass)zoop).InitialConditions.IcConstant);
                    }
                    else if (idx < wq.ICStats.Length)
                    {
                        html += string.Format(format, rowIdx + 1, ((WaterColumnClass)zoop).NameWithUnits(), wq.ICStats[rowIdx][0], wq.ICStats[rowIdx][1], wq.ICStats[rowIdx][2]);
                    }
                    rowIdx++;
                }
            }
            // This closes the table opened in the header string; the following WriteLine closes
            // the outer table opened before the category row.
            html += "</table>";
            sw.WriteLine(html);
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
        /// Returns an empty string when the model or temperature module is null. Unlike the
        /// salinity report, only a missing IC leads to the "N/A" row. Values from WCAverage are
        /// converted from the base unit to Fahrenheit for English units or Celsius otherwise, and
        /// are printed with two decimals.
        /// </summary>
        public static string ICReport_Temperature(Model model, bool isSeparated = true)
        {
            if (model == null || model.TempModule == null) return string.Empty;

            UnitTemperature uT;
            if (model.Units == UnitSystem.English)
            {
                uT = new UnitTemperatureFahrenheit();
            }
            else
            {
                uT = new UnitTemperatureCelsius();
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Temperature", isSeparated);
            sw.WriteLine("<table>");

            if (model.TempModule.IC != null)
            {
                int kc = model.Grid.KC;
                sw.WriteLine("<tr><th style=\"text-align:center\">Layer</th><th style=\"text-align:center\">Minimum<br>({0})</th><th style=\"text-align:center\">Mean<br>({0})</th><th style=\"text-align:center\">Maximum<br>({0})</th></tr>", uT.Abbr);
                // Layers run from the top (kc-1) down to 0. Each pass builds a one-layer mask the
                // same way as the salinity report.
                for (int kk = kc - 1; kk >= 0; kk--)
                {
                    bool[] k = new bool[kc + 1];
                    k[kk] = true;
                    float[] wC = model.TempModule.WCAverage(model.TempModule.IC[0], -1, null, k);
                    // As in the salinity report, wC[1], wC[0] and wC[2] fill the minimum, mean and
                    // maximum columns, each passed through uT.FromBase.
                    sw.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F2}</td><td class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F2}</td></tr>", LayerLabel($"Layer {kk + 1}", kk, kc), uT.FromBase(wC[1]), uT.FromBase(wC[0]), uT.FromBase(wC[2]));
                }
            }
            else
            {
                WriteTableRow(sw, "Temperature", "N/A");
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
        /// Writes one per-layer table for each tracer class from its InitialConditions. With no
        /// tracer classes, the output holds only the header and the footer or divider.
        /// </summary>
        public static string ICReport_Dye(Model model, bool isSeparated = true)
        {
            if (model == null || model.TracerModule == null) return string.Empty;
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Tracers", isSeparated);

            EntityRepository<TracerClass> D = model.TracerModule.Classes;
            for (int jj = 0; jj < D.Count; jj++)
            {
                TracerClass c = D[jj];
                WriteClassLayerTable(sw, model, c.NameWithUnits(), c.UnitLabel, c.InitialConditions);
            }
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
        /// Writes one per-layer table for each chemical class from its water initial conditions,
        /// using the same constant-or-statistics rules as the tracer report.
        /// </summary>
        public static string ICReport_ToxicWC(Model model, bool isSeparated = true)
        {
            if (model == null || model.ChemFate == null) return string.Empty;
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Chemical Fate and Transport - Water", isSeparated);
            EntityRepository<ChemFateClass> D = model.ChemFate.Classes;
            for (int jj = 0; jj < D.Count; jj++)
            {
                ChemFateClass constitunet = D[jj];
                WriteClassLayerTable(sw, model, constitunet.NameWithUnits(), constitunet.UnitLabel, constitunet.InitialConditionsWater);
            }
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
        /// Reports contaminant bed initial conditions per bed layer, both as mass per bed area and
        /// as mass per sediment mass. An empty report is returned when SedimentModule is absent.
        /// </summary>
        public static string ICReport_ToxicBed(Model model, bool isSeparated = true)
        {
            // Besides ChemFate and SedimentModule, the sediment initial masses are needed, because
            // the mg/kg column divides by sediment mass.
            if (model == null || model.ChemFate == null || model.SedimentModule == null || model.SedimentModule.MassIC == null) return string.Empty;

            SedimentModule sediment = model.SedimentModule;
            SedimentBed seder = model.SedimentBed;
            ChemFateModule toxic = model.ChemFate;
            // areaBed first holds the total bed area shown in the settings list. It is later
            // reused as the per-layer area of cells that hold sediment.
            double areaBed = 0, areaLayer = 0;
            bool process = true;
            for (int L = 0; L < model.Grid.LC; L++)
            {
                // With HardBottomOption > 0, only cells with BedMap[L] > 0 are counted. Otherwise
                // process keeps its initial true value and every cell counts.
                if (model.SedimentModule.ControlData.HardBottomOption > 0)
                {
                    process = false;
                    if (seder.BedMap[L] > 0) process = true;
                }
                if (process) areaBed += model.Grid.Cells[L].Area;
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Chemical Fate and Transport - Bed", isSeparated);
            sw.WriteLine("<h3><b>Bed Layer Settings</b></h3>");
            sw.WriteLine("<ul>");
            sw.WriteLine("<li>Number of Bed Layers: <b>{0}</b></li>", model.KB);
            // Areas above 10000 m² are shown in hectares, e.g. 25000 m² prints as 2.5 ha.
            if (areaBed > 10000)
            {
                sw.WriteLine("<li>Bed Area (ha): <b>{0:F1}</b></li>", areaBed / 10000);
            }
            else
            {
                sw.WriteLine("<li>Bed Area (m²): <b>{0:F1}</b></li>", areaBed);
            }
            sw.WriteLine("</ul><hr/>");
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th style=\"text-align:center\" rowspan='2'>Layer</th><th style=\"text-align:center\" rowspan='2'>Thickness<br/>(m)</th>");
            // Two column groups, each ClassCount wide, follow: per bed area first, then per
            // sediment mass. For that reason the class-name header loop runs twice.
            sw.WriteLine("<th style=\"text-align:center\" colspan=\"{0}\">Contaminants  (mg/m<sup>2</sup>)</th>", model.ChemFate.ClassCount);
            sw.WriteLine("<th style=\"text-align:center\" colspan=\"{0}\">Contaminants  (mg/kg)</th>", model.ChemFate.ClassCount);
            sw.WriteLine("</tr>");
            sw.WriteLine("<tr>");

            for (int kk = 0; kk < model.ChemFate.ClassCount; kk++)
            {
                sw.WriteLine("<th style=\"text-align:center\">[{0}] {1}</th>", kk + 1, model.ChemFate.Classes[kk].Name);
            }
            for (int kk = 0; kk < model.ChemFate.ClassCount; kk++)
            {
                sw.WriteLine("<th style=\"text-align:center\">[{0}] {1}</th>", kk + 1, model.ChemFate.Classes[kk].Name);
            }

            sw.WriteLine("</tr>");
            // Q collects area-weighted contaminant per class and Q2 the per-mass value. Both are
            // zeroed at the start of each layer.
            double[] Q = new double[model.ChemFate.ClassCount];
            double[] Q2 = new double[model.ChemFate.ClassCount];
            int idK = 0;
            for (int K = 0; K < model.KB; K++)
            {
                double mass, mat, massLayerTotal;
                double thicknessSum = 0, thicknessAvg = 0;
                for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                {
                    Q[XX] = 0;
                }
                for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                {
                    Q2[XX] = 0;
                }
                mass = 0; thicknessSum = 0; areaBed = 0; thicknessAvg = 0;
                // When NSEDFLUME <= 0 the layer index is reversed, so with KB = 3 the rows read
                // layers 2, 1, 0. Otherwise they run 0, 1, 2, and the row label uses idK + 1
                // either way.
                if (model.SedimentBed.NSEDFLUME <= 0)
                    idK = model.KB - K - 1;
                else
                    idK = K;
                // process is reset per layer and recomputed per cell inside the loop when hard
                // bottom is enabled.
                process = true;
                for (int L = 0; L < model.Grid.LC; L++)
                {
                    if (model.SedimentModule.ControlData.HardBottomOption > 0)
                    {
                        process = false;
                        if (seder.BedMap[L] > 0) process = true;
                    }


                    // massLayerTotal decides whether this one cell contributes. mass accumulates
                    // over all cells of the layer and becomes the divisor for the per-mass values.
                    massLayerTotal = 0;
                    if (process)
                    {
                        areaLayer = model.Grid.Cells[L].Area;
                        for (int jj = 0; jj < model.NSXD; jj++)
                        {
                            // Sediment mass is MassIC[class][cell][layer] times cell area, scaled
                            // by 0.001, summed over all NSXD classes.
                            massLayerTotal += sediment.MassIC[jj][L][idK] * areaLayer * 0.001;
                            mass += sediment.MassIC[jj][L][idK] * areaLayer * 0.001;
                        }
                        // Only cells with positive sediment mass in this layer add to the area,
                        // thickness and contaminant totals.
                        if (massLayerTotal > 0)
                        {
                            areaBed += areaLayer;
                            mat = sediment.ThicknessIC[L][idK] * areaLayer;
                            thicknessSum += mat;
                            for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                            {
                                Q[XX] += toxic.EffectiveBedIC(XX, L, idK) * areaLayer;
                            }
                        }
                    }
                }
                // If no cell contributed, the row prints zeros for thickness and for both
                // contaminant groups.
                if (mass > 0 && areaBed > 0)
                {
                    // The thickness is area-weighted, e.g. 100 m² at 0.1 m and 300 m² at 0.2 m
                    // give (10 + 60) / 400 = 0.175 m.
                    thicknessAvg = thicknessSum / areaBed;
                    for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                    {
                        // Q2 must be computed from the raw Q before the next loop overwrites Q
                        // with its per-area average; swapping the two loops would divide an
                        // already averaged value by mass.
                        Q2[XX] = Q[XX] / mass;
                    }
                    for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                    {
                        Q[XX] = Q[XX] / areaBed;
                    }
                }

                sw.WriteLine("<tr><td>Layer{0}</td>", idK + 1);
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", thicknessAvg);
                for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                {
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", Q[XX]);
                }
                for (int XX = 0; XX < model.ChemFate.ClassCount; XX++)
                {
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", Q2[XX]);
                }

                sw.WriteLine("</tr>");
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
        /// Returns an empty string when the model or sediment module is null. Writes one per-layer
        /// table per sediment class from IC[ii]. A null class gets the label "Class n (mg/L)". A
        /// class without matching IC data gets null, which LayerStats turns into zero rows.
        /// </summary>
        public static string ICReport_SedimentWC(Model model, bool isSeparated = true)
        {
            if (model == null || model.SedimentModule == null) return string.Empty;
            SedimentModule sediment = model.SedimentModule;
            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Sediments - Water", isSeparated);
            float[][][] icData = sediment.IC;
            for (int ii = 0; ii < sediment.Classes.Count; ii++)
            {
                BedWaterColumnClass c = sediment.Classes[ii];
                var label = c?.NameWithUnits() ?? $"Class {ii + 1} (mg/L)";
                var unit = c?.UnitLabel ?? "mg/L";
                WriteClassLayerTable(sw, model, label, unit,
                    icData != null && ii < icData.Length ? icData[ii] : null);
            }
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
        /// The model, its Grid, SedimentModule and SedimentBed are dereferenced directly, so all
        /// must be non-null. For each bed layer it reports area-weighted thickness, wet and dry
        /// density, porosity and the mass fraction of each sediment class.
        /// </summary>
        public static string ICReport_SedimentBed(Model model, bool isSeparated = true, int idx = 0)
        {
            int kc = model.Grid.KC;
            SedimentModule sediment = model.SedimentModule;
            SedimentBed seder = model.SedimentBed;
            double area = 0, areaTotal = 0;
            bool process = true;
            for (int L = 0; L < model.Grid.LC; L++)
            {
                if (model.SedimentModule.ControlData.HardBottomOption > 0)
                {
                    process = false;
                    if (seder.BedMap[L] > 0) process = true;
                }
                if (process) areaTotal += model.Grid.Cells[L].Area;
            }

            StringWriter sw = new StringWriter();
            WriteReportHeader(sw, "Initial Conditions - Sediments - Spatially Variable Bed", isSeparated);
            sw.WriteLine("<h3><b>Bed Layer Settings</b></h3>");
            sw.WriteLine("<ul>");
            sw.WriteLine("<li>Number of Bed Layers: <b>{0}</b></li>", model.KB);
            if (areaTotal > 10000)
            {
                sw.WriteLine("<li>Bed Area (ha): <b>{0:F1}</b></li>", areaTotal / 10000);
            }
            else
            {
                sw.WriteLine("<li>Bed Area (m²): <b>{0:F1}</b></li>", areaTotal);
            }
            sw.WriteLine("</ul><hr/>");
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th style=\"text-align:center\" rowspan=\"2\">Layer</th><th style=\"text-align:center\" rowspan=\"2\">Thickness<br/>(m)</th><th style=\"text-align:center\" colspan=\"2\">Density (kg/m<sup>3</sup>)</th><th style=\"text-align:center\" rowspan=\"2\">Porosity</th>");
            sw.WriteLine("<th style=\"text-align:center\" colspan=\"{0}\">Fraction</th></tr>", model.NSXD);
            sw.WriteLine("<tr><th style=\"text-align:center\">Bulk/Wet<br/>(kg/m<sup>3</sup>)</th><th style=\"text-align:center\">Dry<br/>(kg/m<sup>3</sup>)</th>");
            // With NSEDFLUME == 0 the fraction headers are NSED cohesive classes followed by NSND
            // non-cohesive ones. Otherwise each NSED class is labelled cohesive when its
            // EffectiveDiameter is below the bedload SizeCutoff.
            if (model.SedimentBed.NSEDFLUME == 0)
            {
                for (int jj = 0; jj < model.NSED; jj++)
                {
                    sw.WriteLine("<th style=\"text-align:center\">Cohesive<br/>Class {0}</th>", jj + 1);
                }
                for (int jj = 0; jj < model.NSND; jj++)
                {
                    sw.WriteLine("<th style=\"text-align:center\">Non-Cohesive<br/>Class {0}</th>", jj + 1);
                }
            }
            else
            {
                for (int jj = 0; jj < model.NSED; jj++)
                {
                    if (sediment.Classes[jj].EffectiveDiameter < model.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff)
                        sw.WriteLine("<th style=\"text-align:center\">Cohesive<br/>Class {0}</th>", jj + 1);
                    else
                        sw.WriteLine("<th style=\"text-align:center\">Non-Cohesive<br/>Class {0}</th>", jj + 1);
                }
            }
            sw.WriteLine("</tr>");
            double[] Q = new double[model.NSXD];
            int idK = 0;
            for (int K = 0; K < model.KB; K++)
            {
                double Mtot, Q9, DEN;
                double thxY = 0;
                double thicknessSum, thicknessAvg, wetDensitySum, wetDensityAvg, porositySum, porosityAvg, dryDensitySum, dryDensity;
                for (int XX = 0; XX < model.NSXD; XX++)
                {
                    Q[XX] = 0;
                }
                // Every accumulator, including areaTotal, is reset per layer so each row averages
                // only its own layer.
                Q9 = 0; thxY = 0; Mtot = 0; areaTotal = 0;
                thicknessSum = 0; thicknessAvg = 0; wetDensitySum = 0; wetDensityAvg = 0;
                porositySum = 0; porosityAvg = 0; dryDensitySum = 0; dryDensity = 0;
                // The layer order follows the same NSEDFLUME rule as the contaminant bed report.
                if (model.SedimentBed.NSEDFLUME <= 0)
                    idK = model.KB - K - 1;
                else
                    idK = K;
                process = true;
                for (int L = 0; L < model.Grid.LC; L++)
                {
                    if (model.SedimentModule.ControlData.HardBottomOption > 0)
                    {
                        process = false;
                        if (seder.BedMap[L] > 0) process = true;
                    }

                    // AREAmtot is this cell's total sediment mass in the layer. With MassIC null
                    // it stays 0 and the cell is skipped.
                    double AREAmtot = 0;
                    if (process)
                    {
                        for (int jj = 0; jj < model.NSXD; jj++)
                        {
                            if (sediment.MassIC != null)
                            {
                                AREAmtot += sediment.MassIC[jj][L][idK];
                                Mtot += sediment.MassIC[jj][L][idK];
                            }
                        }

                        // DEN starts at 2.65 per cell and, for cells with mass, becomes the
                        // mass-fraction-weighted SSG.
                        DEN = 2.65f;
                        if (AREAmtot > 0)
                        {
                            area = model.Grid.Cells[L].Area;
                            DEN = 0;
                            for (int II = 0; II < model.NSXD; II++)
                            {
                                // thxY is a class's share of the cell's mass, e.g. masses 30 and
                                // 70 give 0.3 and 0.7. Q adds that share times cell area.
                                thxY = sediment.MassIC[II][L][idK] / AREAmtot;
                                Q[II] += thxY * area;
                                DEN += sediment.SSG[II] * thxY;
                            }
                            areaTotal += area;
                            Q9 += DEN * area;
                            thicknessSum += sediment.ThicknessIC[L][idK] * area;
                            wetDensitySum += sediment.WetDensityIC[L][idK] * area;
                            porositySum += sediment.PorosityIC[L][idK] * area;
                            // Dry density is wet density minus 1000 times porosity, e.g. 1800 −
                            // 1000 × 0.5 = 1300 kg/m³.
                            dryDensity = sediment.WetDensityIC[L][idK] - 1000f * sediment.PorosityIC[L][idK];
                            dryDensitySum += dryDensity * area;
                        }
                    }
                }
                // Dividing by areaTotal turns the sums into area-weighted means. The fractions in
                // each contributing cell add to 1, so the averaged fractions do too.
                if (Mtot > 0 && areaTotal > 0)
                {
                    DEN = Q9 / areaTotal;
                    thicknessAvg = thicknessSum / areaTotal;
                    wetDensityAvg = wetDensitySum / areaTotal;
                    // During the loop dryDensity holds the last cell's value; here it is replaced
                    // by the area average. It stays 0 when nothing contributed because it is reset
                    // per layer.
                    dryDensity = dryDensitySum / areaTotal;
                    porosityAvg = porositySum / areaTotal;
                    for (int II = 0; II < model.NSXD; II++)
                    {
                        Q[II] = Q[II] / areaTotal;
                    }
                }

                sw.WriteLine("<tr><td>Layer{0}</td>", idK + 1);
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", thicknessAvg);
                sw.WriteLine("<td class=\"lbl\">{0:F0}</td>", wetDensityAvg);
                sw.WriteLine("<td class=\"lbl\">{0:F0}</td>", dryDensity);
                sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", porosityAvg);
                for (int XX = 0; XX < model.NSXD; XX++)
                {
                    sw.WriteLine("<td class=\"lbl\">{0:F3}</td>", Q[XX]);
                }

                sw.WriteLine("</tr>");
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
        /// Returns {mean, min, max} for one layer. Cells are skipped when they are at or below HOFF
        /// depth, when the layer is below their KL-1, when the layer is past their data, or when
        /// the volume is NaN or ≤ 0 or the value is NaN. The mean is volume-weighted, e.g. values 2
        /// and 4 with volumes 1 and 3 give 14 / 4 = 3.5, with min 2 and max 4.
        /// </summary>
        private static float[] LayerStats(Model model, float[][] data, int layer)
        {
            if (data == null || data.Length == 0) return new float[] { 0f, 0f, 0f };
            float min = float.MaxValue, max = float.MinValue;
            float sum = 0f;
            float volSum = 0f;
            // The loop stops at the shorter of the grid cell count and the data length.
            for (int c = 0; c < model.Grid.LC && c < data.Length; c++)
            {
                var cell = model.Grid.Cells[c];
                if (cell.Depth <= model.HOFF) continue;
                if (layer < cell.KL - 1) continue;
                if (layer >= data[c].Length) continue;
                var vol = model.Grid.CellLayerVolume(c, layer);
                var value = data[c][layer];
                if (float.IsNaN(vol) || vol <= 0f || float.IsNaN(value)) continue;
                sum += vol * value;
                volSum += vol;
                if (value < min) min = value;
                if (value > max) max = value;
            }
            // When no cell contributed, all three results are zero instead of the float sentinels
            // left in min and max.
            if (volSum <= 0f) return new float[] { 0f, 0f, 0f };
            // A uniform layer returns min itself rather than sum / volSum, so float rounding does
            // not shift the mean away from the common value.
            var mean = min == max ? min : sum / volSum;
            return new float[] { mean, min, max };
        }

        /// <summary>
        /// Writes a titled table from raw per-cell, per-layer data, top layer first, with
        /// LayerStats supplying each row.
        /// </summary>
        private static void WriteClassLayerTable(StringWriter sw, Model model, string label, string unit,
            float[][] data)
        {
            int kc = model.Grid.KC;
            sw.WriteLine("<h3><b>{0}</b></h3>", label);
            sw.WriteLine("<table><tr><th style=\"text-align:center\">Layer</th><th style=\"text-align:center\">Minimum<br>({0})</th><th style=\"text-align:center\">Mean<br>({0})</th><th style=\"text-align:center\">Maximum<br>({0})</th></tr>", unit);
            for (int kk = kc - 1; kk >= 0; kk--)
            {
                var stats = LayerStats(model, data, kk);
                sw.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F3}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td></tr>", LayerLabel($"Layer {kk + 1}", kk, kc), stats[1], stats[0], stats[2]);
            }
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// For a constant provider, every layer shows IcConstant as minimum, mean and maximum.
        /// Otherwise non-empty Data.Values goes through LayerStats. A null ic or missing data gives
        /// rows of zeros.
        /// </summary>
        private static void WriteClassLayerTable(StringWriter sw, Model model, string label, string unit,
            InitialConditionsBase ic)
        {
            int kc = model.Grid.KC;
            sw.WriteLine("<h3><b>{0}</b></h3>", label);
            sw.WriteLine("<table><tr><th style=\"text-align:center\">Layer</th><th style=\"text-align:center\">Minimum<br>({0})</th><th style=\"text-align:center\">Mean<br>({0})</th><th style=\"text-align:center\">Maximum<br>({0})</th></tr>", unit);
            // A null ic, provider or method makes the comparison false, which sends the method to
            // the data or zero branches.
            bool isConstant = ic?.Provider?.Method == DataSource.Constant;
            float[][] data = isConstant ? null : (ic?.Data?.Values?.Length > 0 ? ic.Data.Values : null);
            for (int kk = kc - 1; kk >= 0; kk--)
            {
                float mean, min, max;
                if (isConstant)
                {
                    var v = ic.IcConstant;
                    mean = min = max = v;
                }
                else if (data != null)
                {
                    var stats = LayerStats(model, data, kk);
                    mean = stats[0]; min = stats[1]; max = stats[2];
                }
                else
                {
                    mean = min = max = 0f;
                }
                sw.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1:F3}</td><td class=\"lbl\">{2:F3}</td><td class=\"lbl\">{3:F3}</td></tr>", LayerLabel($"Layer {kk + 1}", kk, kc), min, mean, max);
            }
            sw.WriteLine("</table>");
        }



        /// <summary>
        /// Maps Constants.FontHeight to a font size: 13 or less gives 10px, above 13 and below 23
        /// gives 14px, anything else gives 16px. The returned text carries its own quote characters
        /// because it is concatenated directly after style=.
        /// </summary>
        public static string FontSizeStyle()
        {
            if (Constants.FontHeight <= 13)
            {
                return "\"font-size=10px !important;\"";
            }
            else if (Constants.FontHeight > 13 && Constants.FontHeight < 23)
            {
                return "\"font-size=14px !important;\"";
            }
            return "\"font-size=16px !important;\"";
        }

        /// <summary>
        /// Opens the current user's browser PageSetup registry key for writing and blanks its
        /// header and footer values. Nothing happens when the key does not exist.
        /// </summary>
        public static void SettingUpWebBrowserPrintOption()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\PageSetup", true))
            {
                if (key != null)
                {
                    key.SetValue("footer", string.Empty);
                    key.SetValue("header", string.Empty);
                }
            }
        }

        /// <summary>
        /// For a standalone page it opens html, the head section and body, and inlines a
        /// stylesheet. Every call writes the h1 title and a rule, so joined reports each keep their
        /// own heading.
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
                // The title "Change Log" selects runlog.css; every other title selects the default
                // stylesheet, both read from the application base directory.
                var cssName = title == "Change Log" ? "runlog.css" : "EFDC_Explorer.css";
                var cssPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cssName);
                // A missing stylesheet leaves an empty style block rather than failing.
                if (File.Exists(cssPath)) style = File.ReadAllText(cssPath);
                sw.WriteLine("<style>{0}</style>", style);
                sw.WriteLine("</header>");
                sw.WriteLine("<body>");
            }
            sw.WriteLine("<h1>{0}</h1>", title);
            sw.WriteLine("<hr/>");
        }
        /// <summary>
        /// Writes nothing when CommonLib.ShowReportFooter is false, including the closing body and
        /// html tags. Otherwise it writes a footer table with the product release name and a local
        /// timestamp.
        /// </summary>
        public static void WriteReportFooter(StringWriter sw)
        {
            if (!CommonLib.ShowReportFooter) return;
            var logo = AppDomain.CurrentDomain.BaseDirectory.Replace(@"\", "/");
            sw.WriteLine("<hr/>");
            sw.WriteLine("<table width=\"100%\" class=\"footer\">");
            sw.WriteLine("<tr>");
            sw.WriteLine("<td align=\"left\" width=\"36\"><a href=\"http://www.vendor.example/\" target=\"http://www.vendor.example/\"><img src=\"https://www.modelsuite.example/images/logo-32.png\"></a></td>", logo);
            sw.WriteLine("<td align=\"left\">");
            sw.WriteLine("<a href=\"https://www.modelsuite.example\" target=\"https://www.modelsuite.example\"><b>" + ProdRelease + "</b></a><br>");
            sw.WriteLine("</td>");
            sw.WriteLine("<td align=\"right\"style=\"padding-right:20px;\">");
            // Uses the local clock, formatted as year-month-day and 24-hour time.
            sw.WriteLine("Report generated at<br> {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
            sw.WriteLine("</td>");
            sw.WriteLine("</tr>");
            sw.WriteLine("</table>");
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
        }
        /// <summary>
        /// Returns the row as a string instead of writing it. The caption gets a colon, and bold
        /// wraps the value in &lt;b&gt;.
        /// </summary>
        public static string TableRow(string caption, string value, bool bold = false)
        {
            return string.Format("<tr><td class=\"lbl\">{0}:</td><td class=\"val\">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
        }
        /// <summary>
        /// The colon after the caption is only written when the value is non-empty, e.g. ("Notes",
        /// "") gives "Notes" beside an empty value cell.
        /// </summary>
        public static void WriteTableRow(StringWriter sw, string caption, string value, bool bold = false)
        {
            if (!string.IsNullOrEmpty(value))
                sw.WriteLine("<tr><td class=\"lbl\">{0}:</td><td class=\"val\">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
            else
                sw.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"val\">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
        }
        /// <summary>
        /// The heading spans two columns to fit tables made of caption and value rows.
        /// </summary>
        public static void WriteTableCategoryRow(StringWriter sw, string caption)
        {
            sw.WriteLine("<tr><td colspan=2><h2><b>{0}</b></h2></td></tr>", caption);
        }
        public static void WriteMaskSection(StringWriter sw, Model model)
        {
            sw.WriteLine("<h2>Masks</h2>");
            sw.WriteLine("<table>");
            WriteMaskRow(sw, "Full Face Masks", model.Grid.ControlData.ThinMasksEnabled, model.Grid.MaskCount);
            WriteMaskRow(sw, "Partial Face Masks", model.Grid.ControlData.PartialMasksEnabled, model.Grid.BlockCount);
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Enabled with count 5 gives a bold "Enabled (Count: 5)"; disabled with count 0 gives a
        /// plain "Disabled".
        /// </summary>
        private static void WriteMaskRow(StringWriter sw, string caption, bool enabled, int count)
        {
            var display = enabled ? "Enabled" : "Disabled";
            WriteTableRow(sw, caption, count > 0 ? $"{display} (Count: {count})" : display, enabled);
        }

        /// <summary>
        /// Writes the north-south and east-west connection counts as bold caption rows in their own
        /// table.
        /// </summary>
        public static void WriteConnectorSection(StringWriter sw, Model model)
        {
            sw.WriteLine("<h2>Connectors</h2>");
            sw.WriteLine("<table>");
            WriteTableRow(sw, "North-South Connections", model.Grid.MapNSCount.ToString(), true);
            WriteTableRow(sw, "East-West Connections", model.Grid.MapEWCount.ToString(), true);
            sw.WriteLine("</table>");
        }

        /// <summary>
        /// Writes the message in a bordered, tinted paragraph prefixed with a bold "Note:".
        /// </summary>
        public static void WriteWarning(StringWriter sw, string message)
        {
            sw.WriteLine("<p style=\"border-left:4px solid #c77405;background:#fdf4e3;color:#5c4108;padding:8px 12px;margin:8px 0;\"><b>Note:</b> {0}</p>", message);
        }

        /// <summary>
        /// Wraps the message in a ReportTable titled "Error" and returns the content it built.
        /// </summary>
        public static string ErrorReport(string message)
        {
            ReportTable table = new ReportTable("Error", true);
            table.Append(message);
            return table.Content;
        }
    }
}
