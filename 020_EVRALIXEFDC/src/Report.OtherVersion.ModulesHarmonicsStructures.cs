/*
 * Builds HTML report fragments for a hydrodynamic model: active modules, groups of data series,
 * harmonic tides and series, hydraulic-structure equations, rating curves, control rules and
 * per-column data series statistics. Each public method writes into a new StringWriter, opens with
 * WriteReportHeader, builds headings and tables straight from the Model or the object passed in,
 * and returns the text. The isSeparated flag goes to the header and, at the end, chooses between
 * WriteReportFooter and a plain <hr>. The methods share no state. GetHydStructureType is the one
 * helper, used by both EquationGroup and EquationStatistic to map a structure's numeric TYPE onto
 * an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Properties;
using EVRALIX.EFDC.ShellFish;

namespace EVRALIX.EFDC;

public static partial class Report
{
    /// <summary>
    /// Reports the advection scheme and which constituent and physics modules are on, as two
    /// tables. Each WriteTableRow call also gets a flag; for most rows it is the same condition
    /// that makes the value read "Yes", and it is true for the grid and model rows that always
    /// apply.
    /// </summary>
    public static string ActiveModuleReport(Model model, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, "Active Modules", isSeparated);

        // Any ISQUICK above zero selects the ULTIMATE-QUICKEST label; zero or below reports
        // Upwind.
        bool isQuickEst = (model.HydroModule.ISQUICK > 0);
        int isADAC = 0;
        int isFCT = 0;
        // The anti-diffusion and flux-corrector flags come from the first active constituent in
        // the order salinity, temperature, dye, toxics, sediment, water quality, read from
        // ISADAC/ISFCT at index 1, 2, 3, 5, 6 or 8. For example, with both temperature and dye on,
        // index 2 is read and the dye setting is ignored. With none of these on, both stay 0 and
        // report "No".
        if (model.IsSalinityOn)
        {
            isADAC = model.ISADAC[1];
            isFCT = model.ISFCT[1];
        }
        else if (model.IsTemperatureOn)
        {
            isADAC = model.ISADAC[2];
            isFCT = model.ISFCT[2];
        }
        else if (model.IsDyeOn)
        {
            isADAC = model.ISADAC[3];
            isFCT = model.ISFCT[3];
        }
        else if (model.IsToxicsOn)
        {
            isADAC = model.ISADAC[5];
            isFCT = model.ISFCT[5];
        }
        else if (model.IsSedimentOn)
        {
            isADAC = model.ISADAC[6];
            isFCT = model.ISFCT[6];
        }
        else if (model.IsWaterQualityOn)
        {
            isADAC = model.ISADAC[8];
            isFCT = model.ISFCT[8];
        }

        str.WriteLine("<h2>Advective Transport Scheme</h2>");
        str.WriteLine("<table>");
        WriteTableRow(str, "Scheme", (isQuickEst ? "ULTIMATE-QUICKEST" : "Upwind"), true);
        // Under ULTIMATE-QUICKEST these two options show N/A whatever their flags hold.
        WriteTableRow(str, "Anti-Diffusion Correction", (isQuickEst ? "N/A" : (isADAC > 0 ? "Yes" : "No")), (isADAC > 0 && !isQuickEst));
        WriteTableRow(str, "Flux Corrector", (isQuickEst ? "N/A" : (isFCT > 0 ? "Yes" : "No")), (isFCT > 0 && !isQuickEst));
        str.WriteLine("</table>");


        str.WriteLine("<h2>Constituent Modules</h2>");
        str.WriteLine("<table>");
        WriteTableRow(str, "Salinity", (model.IsSalinityOn ? "Yes" : "No"), model.IsSalinityOn);
        WriteTableRow(str, "Temperature", (model.IsTemperatureOn ? "Yes" : "No"), model.IsTemperatureOn);
        WriteTableRow(str, "Ice", (model.IsIceOn ? "Yes" : "No"), model.IsIceOn);
        WriteTableRow(str, "Dye",
            (model.IsDyeOn ? "Yes (Classes: " + model.NDYE.ToString() + ")" : "No"),
            (model.IsDyeOn));
        WriteTableRow(str, "Shellfish Farm", (model.ISSFFARM > 0 ? "Yes" : "No"), (model.ISSFFARM > 0));
        WriteTableRow(str, "Shellfish Larvae Transport", (model.IsShellfishOn ? "Yes" : "No"), model.IsShellfishOn);
        // NSEDFLUME above zero labels the sediment row as SEDZLJ; otherwise the original sediment
        // row is written, so only one of the two appears.
        if (model.SedimentBed.NSEDFLUME > 0)
        {
            WriteTableRow(str, "SEDZLJ Sediments",
                (model.IsCohesiveOn ? "Yes (Classes: " + model.NSXD.ToString() + ")" : "No"),
                model.IsSedimentOn);
        }
        else
        {
            WriteTableRow(str, "Original Sediments",
                (model.IsSedimentOn ? "Yes (Classes: " + model.NSXD.ToString() + ")" : "No"),
                model.IsSedimentOn);
        }
        WriteTableRow(str, "Chemical Fate and Transport",
            (model.IsToxicsOn ? "Yes (Classes: " + model.NTOX.ToString() + ")" : "No"),
            model.IsToxicsOn);

        /// Count active water quality modules
        int classCnt = 0;
        // Water-quality classes count only when active and ISTRWQ is positive, while the
        // phytoplankton loop below counts every active class. For example, 3 qualifying
        // water-quality classes plus 2 active phytoplankton classes show "Classes: 5" in the Water
        // Quality row.
        if (model.WQModule.Classes != null)
        {
            for (int i = 0; i < model.WQModule.Classes.Count; i++)
            {
                if (model.WQModule.Classes[i].IsActive && model.WQModule.Classes[i].ISTRWQ > 0) { classCnt++; }
            }
        }
        // A null PhytoModule or class list leaves the count at the water-quality classes alone.
        if (model.PhytoModule != null && model.PhytoModule.Classes != null)
        {
            for (int i = 0; i < model.PhytoModule.Classes.Count; i++)
            {
                if (model.PhytoModule.Classes[i].IsActive) { classCnt++; }
            }
        }
        WriteTableRow(str, "Water Quality", (model.IsWaterQualityOn ? "Yes (Classes: " + classCnt.ToString() + ")" : "No"), model.IsWaterQualityOn);
        WriteTableRow(str, "Rooted Plants and Epiphytes", (model.WQModule.ISRPEM > 0 ? "Yes" : "No"), (model.WQModule.ISRPEM > 0));

        WriteTableRow(str, "Zooplankton", (model.IsZooplanktonOn ? "Yes" : "No"), model.IsZooplanktonOn);
        WriteTableRow(str, "Waves", (model.IsWaveOn ? "Yes" : "No"), model.IsWaveOn);
        WriteTableRow(str, "Lagrangrian Particle Tracking", (model.IsLPTOn ? "Yes" : "No"), model.IsLPTOn);

        // IGRIDV of 0 gives the sigma-stretch label; any other value reports Sigma-ZED.
        WriteTableRow(str, "Vertical Grid", (model.Grid.IGRIDV == 0 ? "Sigma Stretch" : "Sigma-ZED (SGZ)"), true);
        WriteTableRow(str, "EFDC+ Model", (model.IsEFDC_GVC ? "EPA GVC" : "EFDC+"), true);

        str.WriteLine("</table>");

        // The hints list is written only in the stand-alone form.
        if (isSeparated)
        {
            str.WriteLine("Hints:<ul>");
            str.WriteLine("<li>Right click on the <b>Modules</b> section to turn on/off modules.</li>");
            str.WriteLine("<li>Right click on each individual module for the module settings.</li>");
            str.WriteLine("</ul>");
        }

        // Stand-alone reports close with the footer; otherwise the fragment just ends with a
        // horizontal rule. The same choice closes every report below.
        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Summarises a list of data series, one table row per series. The layout depends on an exact,
    /// case-sensitive match on name. "Rating Curves" lists only name and record count. "Flow Data
    /// Series" adds the day range and a LayerTotal value under a unit-labelled Average header. The
    /// wind, atmospheric and water-quality names add only the day range. Any other name adds the
    /// day range and LayerAverage.
    /// </summary>
    public static string DataSeriesGroup<T>(Model model, List<T> series, string name, string notes = "", Boolean isSeparated = true) where T : EFDC_DataSeries
    {
        string unit = "";
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, name, isSeparated);
        // A null list prints an empty count, because the null-conditional yields null, and the
        // table is skipped, just as it is for an empty list.
        str.WriteLine("Number of Data Series: <b>{0}</b>", series?.Count);

        if (series?.Count > 0)
        {
            str.WriteLine("<table>");
            if (name.Equals("Rating Curves"))
            {
                str.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Num. of Records</th></tr>");
            }
            else if (name.Equals("Flow Data Series"))
            {
                // The header unit comes from the first series only; a null or empty Units array
                // leaves it blank.
                unit = ((series[0].Units == null || series[0].Units.Length == 0) ? "" : series[0].Units[0]);
                str.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Num. of Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th><th>Average<br>({0})</th></tr>", unit);
            }
            else if (name.Equals("Wind Data Series") || name.Equals("Atmospheric Data Series") || name.Equals("Water Quality Data Series"))
            {
                str.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Num. of Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th></tr>");
            }
            else
            {
                str.WriteLine("<tr><th>Series No.</th><th>Series Name</th><th>Num. of Records</th><th>From Day<br>(Julian)</th><th>To Day<br>(Julian)</th><th>Average</th></tr>");
            }

            // idx advances only when a row is written, so null entries in the non-rating branches
            // are skipped without leaving gaps in the numbering.
            int idx = 0;
            foreach (T item in series)
            {
                if (name.Equals("Rating Curves"))
                {
                    str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>", ++idx, item.Name, item.RowCnt);
                }
                else if (name.Equals("Flow Data Series"))
                {
                    if (item != null)
                    {
                        // The RowCnt checks keep Times[RowCnt - 1] within the array. A RowCnt of 0
                        // takes the branch with blank days.
                        if ((item.Times != null) && (item.Times.Length > 0) && (item.RowCnt > 0) && (item.RowCnt - 1 < item.Times.Length))
                        {
                            // LayerTotal is called with the widest possible double bounds and
                            // printed with six decimals.
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            item.Times[0],
                            item.Times[item.RowCnt - 1],
                            item.LayerTotal(Double.MinValue, Double.MaxValue).ToString("F6"));
                        }
                        else
                        {
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            "", "");
                        }
                    }
                }
                else if (name.Equals("Wind Data Series") || name.Equals("Atmospheric Data Series") || name.Equals("Water Quality Data Series"))
                {
                    if (item != null)
                    {
                        // Same bound check as above: with 10 times and RowCnt 10 the last day is
                        // Times[9]; with RowCnt 12, 11 < 10 fails and the row gets blank days.
                        if ((item.Times != null) && (item.Times.Length > 0) && (item.RowCnt > 0) && (item.RowCnt - 1 < item.Times.Length))
                        {
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            item.Times[0],
                            item.Times[item.RowCnt - 1]);
                        }
                        else
                        {
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            "", "");
                        }
                    }
                }
                else
                {
                    if (item != null)
                    {
                        if ((item.Times != null) && (item.Times.Length > 0) && (item.RowCnt > 0) && (item.RowCnt - 1 < item.Times.Length))
                        {
                            // LayerAverage takes the place of LayerTotal here, with the same
                            // widest bounds and six decimals.
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            item.Times[0],
                            item.Times[item.RowCnt - 1],
                            item.LayerAverage(Double.MinValue, Double.MaxValue).ToString("F6"));
                        }
                        else
                        {
                            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                            ++idx, item.Name, item.RowCnt,
                            "", "");
                        }
                    }
                }
            }
            str.WriteLine("</table>");
        }

        // Non-empty notes are appended after the table exactly as given.
        if (!string.IsNullOrEmpty(notes))
        {
            str.WriteLine("<p><i>Notes</i>: {0}</p>", notes);
        }

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Prints the counts of tidal constituents and harmonic series, then lists each constituent
    /// with a 1-based ID, symbol, speed and period in days. With no constituents the table is left
    /// out, and the "Station Specific Parameters:" line has nothing after it.
    /// </summary>
    public static string HarmonicTides(Model m_model, string name, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, name, isSeparated);

        // Both counts are printed even when zero.
        str.WriteLine("Number of Tidal Constituents: <b>{0}</b><br>", m_model.Tides.Count.ToString());
        str.WriteLine("Number of Harmonic Series: <b>{0}</b><br>", m_model.HARSER.Count.ToString());

        str.WriteLine("Station Specific Parameters:");
        if (m_model.Tides.Count > 0)
        {
            str.WriteLine("<table>");
            str.WriteLine("<tr><th>ID</th><th>Name</th><th>Speed</th><th>Period (days)</th></tr>");

            int idx = 0;
            foreach (Harmonics item in m_model.Tides)
            {
                str.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td></tr>",
                       ++idx, item.SYMBOL, item.Speed, item.Days);
            }

            str.WriteLine("</table>");
        }

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }


    /// <summary>
    /// Lists the three amplitude and phase pairs and the PFX of each constituent in the given
    /// series. The model's Tides count decides whether the table is written, but the rows
    /// themselves come from series.Tides.
    /// </summary>
    public static string HarmonicSeries(Model m_model, HarmonicDataSeries series, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, "Harmonic Series", isSeparated);

        if (m_model.Tides.Count > 0)
        {
            str.WriteLine("<table>");
            str.WriteLine("<tr><th>ID</th><th>Name</th><th>Speed (Deg/hr)</th><th>Amp1 (m)</th><th>Pha1 (sec.)</th><th>Amp2 (m)</th><th>Pha2 (sec.)</th><th>Amp3 (m)</th><th>Pha3 (sec.)</th><th>PFX</th></tr>");

            int idx = 0;
            foreach (Harmonics item in series.Tides)
            {
                str.WriteLine("<tr><td>{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td><td class=\"lbl\">{7}</td><td class=\"lbl\">{8}</td><td class=\"lbl\">{9}</td></tr>",
            ++idx, item.SYMBOL, item.Speed, item.AMP1, item.PHA1, item.AMP2, item.PHA2, item.AMP3, item.PHA3, item.PFX);
            }

            str.WriteLine("</table>");
        }

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }

        return str.ToString();
    }

    /// <summary>
    /// Writes one row per hydraulic structure in HYDSTR, numbered from 1, with its name and the
    /// description of the type found by GetHydStructureType. Unlike the data-series group, the
    /// table is written even when the list is empty, leaving only the header row.
    /// </summary>
    public static string EquationGroup(Model model, string name, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, name, isSeparated);
        str.WriteLine("Number of Equations: <b>{0}</b>", model.HYDSTR.Count);
        str.WriteLine("<table>");
        str.WriteLine("<tr><th>Equation No.</th><th>Equation Name</th><th>Structure Type</th></tr>");

        int idx = 0;
        foreach (HydraulicStructure hs in model.HYDSTR)
        {
            HydStrStructureType structureType = GetHydStructureType(hs);
            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>",
            ++idx, hs.Name, structureType.GetDescription());
        }
        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Maps the numeric TYPE onto a structure kind: 5 culvert, 6 sluice gate, 8 orifice, and 7 a
    /// weir split by XSTYPE (8 broad-crested, anything else sharp-crested). Every other TYPE also
    /// falls back to broad-crested, so each structure gets some kind.
    /// </summary>
    private static HydStrStructureType GetHydStructureType(HydraulicStructure m_str)
    {
        switch (m_str.TYPE)
        {
            case 5:
                return HydStrStructureType.Culvert;
            case 8:
                return HydStrStructureType.Orifice;
            case 6:
                return HydStrStructureType.SluiceGate;
            case 7:
                if (m_str.XSTYPE == 8)
                    return HydStrStructureType.BroadCrestedWeir;
                else
                    return HydStrStructureType.SharpCrestedWeir;
            default:
                return HydStrStructureType.BroadCrestedWeir;
        }
    }

    /// <summary>
    /// Writes one structure's parameters, choosing columns by its derived type, then an image row.
    /// Broad-crested weirs have no case in the switch, so for them the table holds only the image
    /// row.
    /// </summary>
    public static string EquationStatistic(Model model, HydraulicStructure structure, Boolean isSeparated = true)
    {
        HydStrStructureType structureType = GetHydStructureType(structure);

        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, structure.Name, isSeparated);

        str.WriteLine("Structure Type: <b>{0}</b>", structureType.GetDescription());
        str.WriteLine("<table>");
        switch (structureType)
        {
            case HydStrStructureType.Culvert:
                str.WriteLine("<tr><th>U.S. Elev. (m)</th><th>D.S. Elev. (m)</th><th>Length (m)</th><th>Manning's n</th></tr>");
                str.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td></tr>",
                   structure.USELEV.ToString("F3"), structure.DSELEV.ToString("F3"), structure.LENGTH.ToString("F2"), structure.MANN.ToString("F5"));
                break;
            // For orifices USELEV is shown as the sill elevation, Coeff2 as the orifice
            // coefficient and Coeff1 as the weir coefficient.
            case HydStrStructureType.Orifice:
                str.WriteLine("<tr><th>Sill Elev. (m)</th><th>Orifice Discharge Coefficient.</th><th>Weir Discharge Coefficient.</th></tr>");
                str.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td></tr>",
                   structure.USELEV.ToString("F3"), structure.Coeff2.ToString("F4"), structure.Coeff1.ToString("F4"));
                break;
            // The coefficients are listed in the order Coeff2, Coeff1, Coeff3, Coeff4 to match the
            // sub-critical, super-critical, free-flow and submerged headers.
            case HydStrStructureType.SluiceGate:
                str.WriteLine("<tr><th>Sill Elev. (m)</th><th>Sub-Critical<br>Discharge Coefficient.</th><th>Super-Critical<br>Discharge Coefficient.</th><th>Free Flow<br>Coefficient.</th><th>Submerged<br>Discharge Coefficient.</th></tr>");
                str.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td></tr>",
                    structure.USELEV.ToString("F3"), structure.Coeff2.ToString("F3"), structure.Coeff1.ToString("F3"), structure.Coeff3.ToString("F3"), structure.Coeff4.ToString("F3"));
                break;
            // The crest elevation is USELEV and the single coefficient is Coeff2, shown to four
            // decimals.
            case HydStrStructureType.SharpCrestedWeir:
                str.WriteLine("<tr><th>Crest Elev. (m)</th><th>Discharge Coefficient.</th></tr>");
                str.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td></tr>",
                   structure.USELEV.ToString("F3"), structure.Coeff2.ToString("F4"));
                break;
        }
        // The type's description also serves as the image file name, with ".png" added, under an
        // images folder in the application base directory. Changing a description therefore
        // changes which image is loaded.
        str.WriteLine("<tr><td><img src=\"file://{0}/images/{1}.png\"></td></tr>", AppDomain.CurrentDomain.BaseDirectory, structureType.GetDescription());
        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Shows a rating curve's option and an image the caller has already placed at fileName. InType
    /// below 2 reads "U.S. Only"; 2 or more reads "U.S. and D.S.".
    /// </summary>
    public static string RatingCurveStatistic(Model model, LookupTableDataSeries series, string fileName, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, series.Name, isSeparated);

        str.WriteLine("<table>");
        str.WriteLine("<tr><td>Rating Curve Option: <b>{0}</b></td></tr>", series.InType < 2 ? "U.S. Only" : "U.S. and D.S.");
        str.WriteLine("<tr><td><img src=\"file://{0}\"></td></tr>", fileName);
        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// One row per control rule in QCTRULES with its trigger count. As in EquationGroup, the header
    /// row is written even when there are no rules.
    /// </summary>
    public static string ControlRuleGroup(Model model, string name, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, name, isSeparated);
        str.WriteLine("Number of Control Rules: <b>{0}</b>", model.QCTRULES.Count);
        str.WriteLine("<table>");
        str.WriteLine("<tr><th>Control Rule No.</th><th>Name</th><th>Number of triggers</th></tr>");

        int idx = 0;
        foreach (ControlRules cr in model.QCTRULES)
        {
            str.WriteLine("<tr><td>{0}</td><td>{1}</td><td class=\"lbl\">{2}</td></tr>",
            ++idx, cr.Name, cr.Trigger.Count);
        }
        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Lists each trigger of one control rule: its Threshold as the control value, then state,
    /// height, width, sill, rate and curve ID, each in its default string form.
    /// </summary>
    public static string ControlRuleStatistic(Model model, ControlRules controlRule, Boolean isSeparated = true)
    {
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, controlRule.Name, isSeparated);

        str.WriteLine("Number of Triggers: <b>{0}</b>", controlRule.Trigger.Count);
        str.WriteLine("<table>");
        str.WriteLine("<tr><th>Control Value (m)</th><th>State</th><th>Height (m)</th><th>Width (m)</th><th>Sill (m)</th><th>Rate (m/min.)</th><th>Curve ()</th></tr>");

        foreach (OperationData trigger in controlRule.Trigger)
        {
            str.WriteLine("<tr><td class=\"lbl\">{0}</td><td class=\"lbl\">{1}</td><td class=\"lbl\">{2}</td><td class=\"lbl\">{3}</td><td class=\"lbl\">{4}</td><td class=\"lbl\">{5}</td><td class=\"lbl\">{6}</td></tr>",
               trigger.Threshold, trigger.State, trigger.Height, trigger.Width, trigger.Sill, trigger.Rate, trigger.CurveID);
        }
        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }
        return str.ToString();
    }

    /// <summary>
    /// Builds a per-column statistics table for one data series, plus an optional bold summary row.
    /// series.Statistics returns an array indexed by class, column and statistic. Entries 0 to 4
    /// are read as valid count, invalid count, a sum that is divided by the count for the average,
    /// minimum and maximum.
    /// </summary>
    public static string DataSeriesStatistics(Model model, EFDC_DataSeries series, int aggr = 1, bool modelTime = false, Boolean isSeparated = true)
    {
        int rCount = series.ClassCnt;
        int cCount = series.ColCnt;

        // Without modelTime the bounds are the widest doubles; with it, statistics use the model's
        // TBEGIN to TEND window. The From/To days printed below always come from the first and
        // last Times entries, whatever the window.
        double tmStart = Double.MinValue, tmEnd = Double.MaxValue;
        if (modelTime)
        {
            tmStart = model.Timing.TBEGIN;
            tmEnd = model.Timing.TEND;
        }

        double[][][] sm = series.Statistics(tmStart, tmEnd);
        string f = "F3";
        System.IO.StringWriter str = new System.IO.StringWriter();
        WriteReportHeader(str, series.Name, isSeparated);

        if ((series.Times != null) && (series.Times.Length > 0))
        {
            str.WriteLine("<table>");
            str.WriteLine("<tr><td>From Julian Day:</td><td>{0}</td></tr>", series.Times[0]);
            str.WriteLine("<tr><td>To Julian Day:</td><td>{0}</td></tr>", series.Times[series.Times.Length - 1]);
            str.WriteLine("</table>");
            str.WriteLine("<hr/>");
        }

        str.WriteLine("<table>");
        str.WriteLine("<tr><th>Column</th><th>Valid</th><th>Invalid</th><th>Average</th><th>Min.</th><th>Max.</th></tr>");

        // rIdx stays 0, so only the first class in the statistics array is reported.
        int rIdx = 0;
        // Entries 0 to 2 are running totals of valid count, invalid count and sum over the
        // columns; entries 3 and 4 hold the overall minimum and maximum.
        double[] hCount = new double[5];    // Overall summary
        double cnt = 0.0, nInv = 0.0;
        double sm2, minVal, maxVal, avg;
        double avgSum = 0.0, minSum = 0.0, maxSum = 0.0;

        for (int cIdx = 0; cIdx < cCount; cIdx++)
        {
            cnt = sm[rIdx][cIdx][0];
            nInv = sm[rIdx][cIdx][1];
            sm2 = sm[rIdx][cIdx][2];
            minVal = sm[rIdx][cIdx][3];
            maxVal = sm[rIdx][cIdx][4];
            // A column with no valid values gets an average of 0 rather than a division by zero.
            avg = (cnt > 0.0) ? (sm2 / cnt) : 0.0;
            avgSum += avg;
            // Each column uses its own entry in Formats. After the loop f holds the last column's
            // format, which the summary row uses for all three value cells.
            f = series.Formats[cIdx];

            // Control series leave columns 3 and 4 out of the table, but their values still go
            // into the totals after the branch.
            if (series.Type == DataSeriesType.Control)
            {
                if ((cIdx != 3) && (cIdx != 4))
                    str.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                       series.Columns[cIdx], series.Units[cIdx], cnt, nInv, avg.ToString(f), minVal.ToString(f), maxVal.ToString(f));
            }
            else if (series.Type == DataSeriesType.GroundWater)
            {
                str.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                   series.Columns[cIdx], series.Units[cIdx], cnt, nInv, avg.ToString(f), minVal.ToString(f), maxVal.ToString(f));
            }
            else
            {
                str.WriteLine("<tr><td>{0} ({1})</td><td class=\"lblExternalForcing\">{2:F0}</td><td class=\"lblExternalForcing\">{3:F0}</td><td class=\"lblExternalForcing\">{4}</td><td class=\"lblExternalForcing\">{5}</td><td class=\"lblExternalForcing\">{6}</td></tr>",
                   series.Columns[cIdx], series.Units[cIdx], cnt, nInv, avg.ToString(f), minVal.ToString(f), maxVal.ToString(f));
            }

            for (int j = 0; j < 3; j++)
                hCount[j] = hCount[j] + sm[rIdx][cIdx][j];

            // The first column seeds the overall min and max, and later columns replace them only
            // when more extreme. For example, column minima 2, -1, 5 leave hCount[3] at -1.
            if ((cIdx < 1) || (hCount[3] > minVal)) hCount[3] = minVal;
            if ((cIdx < 1) || (hCount[4] < maxVal)) hCount[4] = maxVal;
            if (aggr == 1)
            {
                minSum += hCount[3];
                maxSum += hCount[4];
            }
        }

        // Overall Statistic
        if (cCount > 1)
        {
            // f is spliced into the format items, so with "F3" the value cells become {3:F3},
            // {4:F3} and {5:F3}.
            string fmt = "<tr><td><b>{0}</b></td><td class=\"lblExternalForcing\"><b>{1:F0}</b></td><td class=\"lblExternalForcing\"><b>{2:F0}</b></td><td class=\"lblExternalForcing\"><b>{3:" + f + "}</b></td><td class=\"lblExternalForcing\"><b>{4:" + f + "}</b></td><td class=\"lblExternalForcing\"><b>{5:" + f + "}</b></td></tr>";
            // The summary appears only for more than one column and never for control or
            // withdraw-return series.
            if ((series.Type != DataSeriesType.Control) && (series.Type != DataSeriesType.WithdrawReturn))
            {
                // With aggr 0 the row shows the mean valid and invalid counts per column and a
                // pooled average of total sum over total count. For example, columns with 4 values
                // summing 20 and 6 values summing 60 give 80/10 = 8. With aggr 1 it keeps the mean
                // valid count but shows the total invalid count and the sum of column averages, 5
                // + 10 = 15 in that example. Any other aggr writes no summary.
                if (aggr == 0) str.WriteLine(fmt,
                    "Summary", hCount[0] / cCount, hCount[1] / cCount, (hCount[0] > 0.0) ? (hCount[2] / hCount[0]) : 0.0, hCount[3], hCount[4]);
                else if (aggr == 1) str.WriteLine(fmt,
                    "Summary", hCount[0] / cCount, hCount[1], avgSum, hCount[3], hCount[4]);
            }
        }

        str.WriteLine("</table>");

        if (isSeparated) { WriteReportFooter(str); } else { str.WriteLine("<hr>"); }

        return str.ToString();
    }
}
