/*
 * Builds HTML summary sections that describe a model's module settings, run timing, analysis
 * output and ship propeller wash, plus a helper that turns a display parameter and its layer
 * options into a readable class label. Most report methods follow one pattern: they write a header
 * through WriteReportHeader into a StringWriter, open a table, add rows with the shared
 * WriteTableRow and WriteTableCategoryRow helpers, close the table, and return the text. The
 * isSeparated flag chooses the ending: a footer when the section stands alone, or an <hr> rule
 * when sections are joined into one page. The methods mostly read the Model passed in, turning
 * integer option codes into labels or counts. ModelAnalysisReport also calls ReadTIMELOG on the
 * model before using its run title and CPU figures.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using EVRALIX.Common.Enums;


namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Reports how benthic fluxes are computed and how many diagenesis zones are defined, using
        /// the water quality module reached through model.WQModule.
        /// </summary>
        public static string WQBenthicFluxReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WaterQualityModule wqmodule = model.WQModule;

            // Stays empty when IWQBEN is not 0, 1 or 2, so the Computational Method row then shows
            // a blank value.
            String type = String.Empty;

            WriteReportHeader(sw, "Benthic Flux", isSeparated);
            sw.WriteLine("<table>");
            if (wqmodule.IWQBEN == 0)
            {
                type = "Spatially & Temporally Constant";
            }
            else if (wqmodule.IWQBEN == 1)
            {
                type = "Full Diagenesis Model";
            }
            else if (wqmodule.IWQBEN == 2)
            {
                type = "Specified Spatially Varying Fluxes";
            }

            WriteTableRow(sw, "Computational Method", type);
            WriteTableRow(sw, "Number of Diagenesis Zones", model.WQModule.NSMZ.ToString());

            sw.WriteLine("</table>");
            // A standalone section gets the shared footer; a section joined into a larger report
            // gets only a horizontal rule, so the next section can follow directly.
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
        /// Describes the rooted plant and epiphyte sub-model. Only the on/off row is written when
        /// ISRPEM is 0 or below; the three linkage rows appear only when it is positive.
        /// </summary>
        public static string WQRPEMReport(Model m_model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            WaterQualityModule m_wqmodule = m_model.WQModule;
            WriteReportHeader(sw, "RPEM", isSeparated);
            sw.WriteLine("<table>");

            WriteTableRow(sw, "Rooted Plant Sub-Model", (m_wqmodule.ISRPEM == 0) ? "Do Not Simulate Rooted Plants or Epiphytes" : "Simulate Rooted Plants with Optional Epiphytes");

            if (m_wqmodule.ISRPEM > 0)
            {
                // For both linkage flags the value 1 means the interaction is disabled; any other
                // value, including 0, is reported as in use.
                WriteTableRow(sw, "RPEM - Water Column Linkage", (m_wqmodule.RPEM.IRPEMWC == 1) ? "Disable RPEM - Water Column Nutrient Interaction" : "Use RPEM - Water Column Nutrient Interaction");
                // The epiphyte flag works the other way round from the linkage flags: 0 means not
                // simulated and any other value means simulated.
                WriteTableRow(sw, "Epiphyte Algae Sub-Model", (m_wqmodule.RPEM.IRPEME == 0) ? "Epiphytes Not Simulated" : "Epiphytes Growing on Rooted Plants");
                WriteTableRow(sw, "RPEM - Sediment Diagenesis Linkage", (m_wqmodule.RPEM.IRPEMSD == 1) ? "Disable RPEM - Sediment Diagenesis Interaction" : "Use RPEM - Sediment Diagenesis Interaction");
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
        /// Gives the number of ice series. When IceModule is null the table is left empty, and a
        /// null series list is reported as 0.
        /// </summary>
        public static string IceReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Ice", isSeparated);
            sw.WriteLine("<table>");

            if (model.IceModule != null)
            {
                WriteTableRow(sw, "Number of Ice Series", (model.IceModule.ISER != null) ? model.IceModule.ISER.Count.ToString() : "0", false);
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
        /// Reports groundwater settings. It writes its header, one category and a closing table
        /// tag, and returns without a footer or &lt;hr&gt;.
        /// </summary>
        public static string GroundwaterReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Groundwater", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "GroundWater Information");

            // ISGWIT values 0 to 3 each map to one label; any other value leaves the Option cell
            // empty.
            string option = "";
            if (model.ISGWIT == 0)
            {
                option = "Disable";
            }
            else if (model.ISGWIT == 1)
            {
                option = "Soil Wetting / Drying";
            }
            else if (model.ISGWIT == 2)
            {
                option = "Groundwater Interaction";
            }
            else if (model.ISGWIT == 3)
            {
                option = "Zoned Constant Seepage";
            }

            WriteTableRow(sw, "Option", option);
            // These five rows are written whatever the ISGWIT value, so they show the stored
            // values even when groundwater is disabled.
            WriteTableRow(sw, "Groundwater Elevation (ISGWIE)", model.GroundwaterModule.ISGWIE.ToString());
            WriteTableRow(sw, "Depth Active Groundwater (m)", model.GroundwaterModule.DAGWZ.ToString());
            WriteTableRow(sw, "Effective Porosity", model.GroundwaterModule.RNPOR.ToString());
            WriteTableRow(sw, "Maximum Infiltration Rate (m/s)", model.GroundwaterModule.RIFTRM.ToString());
            WriteTableRow(sw, "Use Percolate or Eliminate Excess Water in Dry Cells", model.ISPERC.ToString());

            // The time series and seepage class counts are added only when some groundwater option
            // is active (ISGWIT above 0).
            if (model.ISGWIT > 0)
            {
                WriteTableRow(sw, "Groundwater Time Series", (model.GWSER != null) ? model.GWSER.Count.ToString() : "0");
                if (model.GroundwaterModule.Classes.Count > 0)
                {
                    WriteTableRow(sw, "# Seepage Classes", (model.GroundwaterModule != null) ? model.GroundwaterModule.Classes.Count.ToString() : "0");
                }
            }

            sw.WriteLine("</table>");
            return sw.ToString();
        }

        /// <summary>
        /// Reports wave settings. ISWAVE decides three things: whether the wave field is external
        /// (1 or 2) or internal, whether radiation stresses are included (not for 1 or 3), and
        /// which parameter rows are listed.
        /// </summary>
        public static string WaveReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Wave", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Wave Model");
            // Case by case: 1 gives External and No, 2 gives External and Yes, 3 gives Internal
            // and No, and 4 or any other value gives Internal and Yes.
            WriteTableRow(sw, "Wave Model", (model.ISWAVE == 1) || (model.ISWAVE == 2) ? "External Wave Model" : "Internal Wave Model");
            WriteTableRow(sw, "Include Radiation Stresses", (model.ISWAVE == 1) || (model.ISWAVE == 3) ? "No" : "Yes");
            if ((model.ISWAVE == 1) || (model.ISWAVE == 2))
            {
                WriteTableCategoryRow(sw, "External Linkage Options");
                // Any positive IFWAVE is reported as SWAN input; 0 or below is reported as the
                // WAVE.INP file.
                if (model.WaveModule.IFWAVE > 0)
                {
                    WriteTableRow(sw, "Use", "SWAN Model Input");
                }
                else
                {
                    WriteTableRow(sw, "Use", "Use WAVE.INP File");
                }
            }

            WriteTableCategoryRow(sw, "Wave Parameters and Options");
            WriteTableRow(sw, "Ks, Nikuradse Sand Roughness (m)", model.WaveModule.KS_Rough.ToString());
            // The full parameter list is written only for codes 2 and 4, which are the codes where
            // radiation stresses are included.
            if ((model.ISWAVE == 2) || (model.ISWAVE == 4))
            {
                WriteTableRow(sw, "Wave Period (seconds)", model.WaveModule.WVPRD.ToString());
                WriteTableRow(sw, "Rotational Radial Stress", model.WaveModule.ISWRSR.ToString());
                WriteTableRow(sw, "Irrotational Radial Stress", model.WaveModule.ISWRSI.ToString());
                WriteTableRow(sw, "Wave Length Calculation", model.WaveModule.NTSWV.ToString());
                WriteTableRow(sw, "Fraction of Dissipation in Vertical TKE Closure", model.WaveModule.WVDISV.ToString());
                WriteTableRow(sw, "Fraction of Dissipation in Horiz. SSG Closure", model.WaveModule.ISWCBL.ToString());
                WriteTableRow(sw, "Weight for Depth as Eddy Viscous Length Scale", model.WaveModule.WVLSH.ToString());
                WriteTableRow(sw, "Sqrt(Dxdy) Weight as Eddy Viscous Length Scale", model.WaveModule.WVLSX.ToString());
                WriteTableRow(sw, "Include Wave Stokes Drift in Mass Transport", model.WaveModule.ISWVSD == 0 ? "No" : "Yes");
            }
            else if ((model.ISWAVE == 1) || (model.ISWAVE == 3))
            {
                // With code 1 the dissipation row shows ISDZBR; with code 3 it shows WVDISV, the
                // same field the full list uses.
                WriteTableRow(sw, "Fraction of Dissipation in Vertical TKE Closure", (model.ISWAVE == 1) ? model.WaveModule.ISDZBR.ToString() : model.WaveModule.WVDISV.ToString());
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
        /// Summarises Lagrangian particle tracking. The on/off label depends on ISPD being
        /// positive, but the counts and the start and stop values are written in either case.
        /// </summary>
        public static string LPTReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Lagrangian Particle Tracking", isSeparated);
            sw.WriteLine("<table>");

            if (model.LPTModule.ISPD > 0)
            {
                WriteTableRow(sw, "Particles", "Computed");
            }
            else
            {
                WriteTableRow(sw, "Particles", "Not Used");
            }

            WriteTableRow(sw, "Number of Particles", model.LPTModule.Drifters.Count.ToString());
            WriteTableRow(sw, "Number of Groups", model.LPTModule.DrifterGroup.Count.ToString());
            WriteTableRow(sw, "Start Particle Tracking", model.LPTModule.DrifterBeg.ToString());
            WriteTableRow(sw, "Stop Particle Tracking", model.LPTModule.DrifterEnd.ToString());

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
        /// Lists how many marine hydrokinetic device types and device cells the model holds.
        /// </summary>
        public static string MHKReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Marine Hydrokinetic Devices", isSeparated);

            sw.WriteLine("<table>");

            WriteTableRow(sw, "Number of MHK Device Types", model.MHK.Devices.Count.ToString());
            WriteTableRow(sw, "Number of MHK Cells", model.MHK.Cells.Count.ToString());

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
        /// Summarises propeller wash. First come general, sub-grid and jet zone settings in one
        /// table, then a second table with one row per ship that gives its properties and
        /// statistics taken from its track points.
        /// </summary>
        public static string PropWashReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();
            PropWashModel propwash = model.PropWash;

            WriteReportHeader(sw, "Propeller Wash", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "General");

            WriteTableRow(sw, "Number of Ships", propwash.Ships.Count.ToString());
            // Counts every track of every ship, including tracks that have no points. The per-ship
            // column below counts only tracks that contain points.
            int num_tracks = 0;
            foreach (ShipInfo shp in propwash.Ships)
            {
                num_tracks += shp.Tracks.Count;
            }
            WriteTableRow(sw, "Number of Tracks", num_tracks.ToString());
            // ISPROPWASH equal to 2 is the only value reported as using the momentum effect, and
            // only then is the effect factor shown.
            if (model.ISPROPWASH == 2)
            {
                WriteTableRow(sw, "Propeller Momentum Effect", "Used");
                WriteTableRow(sw, "Momentum Effect Factor", propwash.parms.efflux_mag_mult.ToString("f3"));
            }
            else
            {
                WriteTableRow(sw, "Propeller Momentum Effect", "Ignored");
            }
            WriteTableRow(sw, "Fraction of Mass Erosion", propwash.parms.fraction_fast.ToString("f3"));
            WriteTableRow(sw, "Velocity Multiplier for Fast Settling Class", propwash.parms.fast_multiplier.ToString("f1"));

            WriteTableCategoryRow(sw, "Sub-Grid");
            WriteTableRow(sw, "Number of Axial Elements", propwash.mesh.num_axial_elems.ToString());
            WriteTableRow(sw, "Number of Radial Elements", propwash.mesh.num_radial_elems.ToString());
            WriteTableRow(sw, "Sub-Grid Length Multiplier", propwash.mesh.mesh_length.ToString());
            WriteTableRow(sw, "Sub-Grid Width Multiplier", propwash.mesh.mesh_width.ToString());

            WriteTableCategoryRow(sw, "Jet Velocity Zones");
            WriteTableRow(sw, "Efflux Zone", propwash.parms.efflux_zone_mult.ToString());
            WriteTableRow(sw, "Zone of Flow Establishment", propwash.parms.flow_est_zone1_mult.ToString());

            // The category heading stays in the first table. The first table is then closed and a
            // second table opens, with the header row for the per-ship columns.
            WriteTableCategoryRow(sw, "Ship Information");

            sw.WriteLine("</table>");
            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Name</th><th align='center'>MMSI</th><th>Gross Tonnage</th><th align='center'>Maximum<br>Horsepower</th><th align='center'>Maximum<br>RPM</th><th align='center'>Number of<br>Propellers</th><th align='center'>Propeller<br>Diameter (m)</th><th align='center'>Number of Tracks</th><th align='center'>Track<br>Start</th><th align='center'>Track<br>End</th><th  style='text-align:center'>Speed Avg.<br>(m/s)</th><th  style='text-align:center'>Speed Min.<br>(m/s)</th><th style='text-align:center'>Speed Max.<br>(m/s)</th></tr>");

            // Each ship is turned into a new ShipInfo filled by GetProperties from the model's
            // entry. The resulting list is sorted by name, so rows appear in name order and the
            // model's own Ships list is not reordered here.
            List<ShipInfo> shipinfo = new List<ShipInfo>();
            foreach (ShipInfo shp in propwash.Ships)
            {
                ShipInfo tmpship = new ShipInfo(model);
                tmpship.GetProperties(shp);
                shipinfo.Add(tmpship);
            }
            shipinfo = shipinfo.OrderBy<ShipInfo, string>(s => s.name).ToList<ShipInfo>();
            foreach (ShipInfo shp in shipinfo)
            {
                int num_actual_tracks = 0;
                // These seeds lie outside any real time or speed, so the first value compared
                // always replaces them.
                double start_time = 1e32;
                double end_time = -1e32;
                double ave_speed = 0.0;
                double min_speed = double.MaxValue;
                double max_speed = double.MinValue;
                double speed_total = 0.0;
                double track_points = 0.0;
                foreach (ShipTrack trk in shp.Tracks)
                {
                    // The first track with points sets the start and end from its first and last
                    // points. Later tracks only widen that span; for example, tracks covering
                    // 10–20 and 5–15 give start 5 and end 20.
                    if (trk.track.Count > 0)
                    {
                        if (num_actual_tracks == 0)
                        {
                            start_time = trk.track[0].t;
                            end_time = trk.track[trk.track.Count - 1].t;
                        }
                        else
                        {
                            if (trk.track[0].t < start_time)
                                start_time = trk.track[0].t;
                            if (trk.track[trk.track.Count - 1].t > end_time)
                                end_time = trk.track[trk.track.Count - 1].t;
                        }
                        num_actual_tracks++;
                    }
                    // Speed statistics cover every point of every track of the ship, so long
                    // tracks weigh more in the average.
                    foreach (var pt in trk.track)
                    {
                        if (min_speed > pt.s)
                            min_speed = pt.s;
                        if (max_speed < pt.s)
                            max_speed = pt.s;
                        speed_total += pt.s;
                    }
                    track_points += trk.track.Count;
                }
                // The average is taken over all points, not per track. For example, speeds 2 and 4
                // in one track and 6 in another give 12 / 3 = 4.
                ave_speed = speed_total / track_points;
                // A stored rate of -999 passes through unchanged. Any other value is converted
                // from per second to per minute, so 2.5 becomes 150.
                float? max_rpm = (shp.max_rps == -999f) ? -999f : shp.max_rps * 60.0f;
                // Numeric format specifiers set the precision of each column: the propeller count
                // has no decimals, the diameter two, the track times three, and the speeds two.
                sw.WriteLine("<tr><td align='left'>{0}</td><td align='right'>{1}</td><td align='right'>{2}</td><td align='right'>{3}</td><td align='right'>{4}</td><td align='right'>{5:f0}</td><td align='right'>{6:f2}</td><td align='center'>{7}</td><td align='right'>{8:f3}</td><td align='right'>{9:f3}</td><td align='right'>{10:f2}</td><td align='right'>{11:f2}</td><td align='right'>{12:f2}</td></tr>",
                    shp.name, shp.mmsi, shp.gross_tonnage, shp.max_power, max_rpm, shp.num_props, shp.prop_diam, num_actual_tracks, start_time, end_time, ave_speed, min_speed, max_speed);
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
        /// Concatenates the timing and linkage sections, passing the same isSeparated flag to both
        /// so they end in the same way.
        /// </summary>
        public static string TimingLinkageReport(Model model, bool isSeparated = true)
        {
            string content = TimingReport(model, isSeparated);
            content += LinkageReport(model, isSeparated);
            return content;
        }

        /// <summary>
        /// Reports hot start and restart output options. The overwrite and continuation rows can
        /// show Yes only when restart initialisation (ISRESTI) is on, whatever their own flags
        /// hold.
        /// </summary>
        public static string ModelRestartReport(Model model, bool isSeparated = true)
        {
            string value;
            bool isRestart = false;
            bool isOutput = false;

            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Model Restart Options", isSeparated);
            sw.WriteLine("<table>");
            WriteTableCategoryRow(sw, "Hot Start Options");

            isRestart = model.Restart.ISRESTI != 0;
            value = isRestart ? "Yes" : "No";
            WriteTableRow(sw, "Use Restart Files for Initialization", value);

            value = (isRestart && model.Restart.ISRESTIOPT != 0) ? "Yes" : "No";
            WriteTableRow(sw, "Use Bathymetry Overwrite", value);

            // Dye overwrite is read from slot 3 of the model's ISTOPT array rather than from the
            // Restart settings.
            value = (isRestart && model.ISTOPT[3] != 0) ? "Yes" : "No";
            WriteTableRow(sw, "Use Dye Overwrite", value);

            value = (isRestart && model.Restart.ICONTINUE != 0) ? "Yes" : "No";
            WriteTableRow(sw, "Model is a Continuation Run", value);

            WriteTableCategoryRow(sw, "Restart File Generation Options");

            isOutput = model.Restart.ISRESTO != 0;

            value = isOutput ? "Yes" : "No";
            WriteTableRow(sw, "EFDC+ Will Generate Restart Files", value);

            // The sign of ISRESTO carries meaning: its absolute value is the write interval, and a
            // negative value also asks for a write at the end of the run. For example, -5 is shown
            // as "5   (and at End of Run)".
            if (model.Restart.ISRESTO != 0)
            {
                value = Math.Abs(model.Restart.ISRESTO).ToString();
                if (model.Restart.ISRESTO < 0)
                {
                    value += "   (and at End of Run)";
                }

                WriteTableRow(sw, "Number of Reference Periods Between Writes", value);
                value = (model.Restart.ISGREGOR != 0) ? "Yes" : "No";

                WriteTableRow(sw, "Restart Files Will Use Date Stamp", value);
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
        /// Builds its section with a ReportTable object instead of a StringWriter and returns that
        /// object's Content.
        /// </summary>
        public static string RampUpOptionsReport(Model model, bool isSeparated = true)
        {
            EVRALIX.EFDC.HydrodynamicModule hydrodynamicmodule = model.HydroModule;
            var table = new ReportTable("Ramp Up Options", isSeparated);

            // When all three reference period counts are zero, a single N/A row replaces the three
            // count rows.
            if ((model.Timing.NTCVB == 0) && (model.Timing.NLTC == 0) && (model.Timing.NTTC == 0))
            {
                table.WriteTableRow("Timing", "N/A", false);
            }
            else
            {
                table.WriteTableRow("Buoyancy Influence Reference Periods", model.Timing.NTCVB.ToString());
                table.WriteTableRow("Linearized Solution Reference Periods", model.Timing.NLTC.ToString());
                table.WriteTableRow("Non-Linearized Solution Reference Periods", model.Timing.NTTC.ToString());
            }

            return table.Content;
        }

        /// <summary>
        /// Collects calibration comparison counts, a summary of loaded output snapshots, model run
        /// CPU times taken from the run's TIME.LOG, and habitat analysis settings with their
        /// criteria tables.
        /// </summary>
        public static string ModelAnalysisReport(Model model, bool isSeparated = true)
        {
            StringWriter sw = new StringWriter();

            WriteReportHeader(sw, "Model Analysis",isSeparated);

            sw.WriteLine("<table>");

            WriteTableCategoryRow(sw, "Model Calibration");
            // Each calibration list is filtered by its own comparison type, so a station kept in a
            // list but tagged with a different type is not counted.
            WriteTableRow(sw, "Number of Time Series Comparisons", model.CalTS.Where<Station>((x) => x.Type == ComparisonType.TS).Count().ToString());
            WriteTableRow(sw, "Number of Correlation Plots", model.CalCP.Where<Station>((x) => x.Type == ComparisonType.CP).Count().ToString());
            WriteTableRow(sw, "Number of Vertical Profile Comparisons", model.CalVP.Where<Station>((x) => x.Type == ComparisonType.VP).Count().ToString());
            WriteTableRow(sw, "Number of High Frequency Time Series", model.CalHF.Where<Station>((x) => x.Type == ComparisonType.HF).Count().ToString());
            WriteTableRow(sw, "Number of Flux Comparisons", model.CalFlux.Where<Station>((x) => x.Type == ComparisonType.FX).Count().ToString());
            WriteTableRow(sw, "Number of Cruise Track Comparisons", model.CalTrack.Where<Station>((x) => x.Type == ComparisonType.CR).Count().ToString());

            WriteTableCategoryRow(sw, "Saved Plots");
            // The saved plot counts are written as fixed zeros; no model data is read for them.
            WriteTableRow(sw, "Number of Plan View Plots", "0");
            WriteTableRow(sw, "Number of 3D Plots", "0");

            WriteTableCategoryRow(sw, "Output File Summary");

            if (model.Linkage != null)
            {
                // A snapshot summary needs more than one result time; a single snapshot takes the
                // else branch and is shown as 0 with NA bounds.
                if ((model.Results != null) && (model.Results.Times != null) && (model.Results.Times.Length > 1))
                {
                    WriteTableRow(sw, "Number of Loaded Snapshots", model.Results.Times.Length.ToString());
                    WriteTableRow(sw, "Start", model.Results.Times[0].ToString("F3"));
                    WriteTableRow(sw, "End", model.Results.Times[model.Results.Times.Length - 1].ToString("F3"));

                    // Reads the log from the #output folder under WorkPath. The call comes before
                    // RunTitle and the CPU arrays are read below.
                    model.ReadTIMELOG(Path.Combine(model.WorkPath, "#output\\TIME.LOG"), null);
                    WriteTableCategoryRow(sw, "Model Run Times");
                    WriteTableRow(sw, "Run Title", model.RunTitle);
                    if ((model.CPUDesc != null) && (model.CPUTime != null))
                    {
                        // Entry 0 of the CPU arrays goes in its own labelled row. The remaining
                        // entries fill a nested table whose header pairs components on the left
                        // and right of a | divider.
                        WriteTableRow(sw, model.CPUDesc[0], model.CPUTime[0]);

                        sw.WriteLine("<table>");

                        sw.WriteLine("<tr><th>Component</th><th>CPU Hours</th><th>|</th><th>Component</th><th>CPU Hours</th><th>TOX CPU Hours</th></tr>");

                        string row = "<tr>";

                        // Entries 1–3 form the first row: description and time for 1, the divider,
                        // description and time for 2, then only the time of entry 3 under the TOX
                        // column. After that, entries go in pairs, (4,5), (6,7) and so on, with
                        // the divider after each even entry and the row closed after each odd one.
                        for (int i = 1; i < model.CPUDesc.Length; i++)
                        {
                            if (i == 3)
                            {
                                row += "<td><b>" + model.CPUTime[i] + "</b></td>";
                            }
                            else
                            {
                                row += "<td>" + model.CPUDesc[i] + "</td>" + "<td><b>" + model.CPUTime[i] + "</b></td>";
                            }

                            // The divider follows entry 1 and every even entry from 4 upward, so
                            // it sits between the left and right component of each row.
                            if (i == 1 || ((((i - 2) % 2) == 0) && (i > 2)))
                            {
                                row += "<td> | </td>";
                            }

                            // Because && binds tighter than ||, this reads as i == 3 or (odd i
                            // above 4). Those are the last cells of the first row and of each
                            // later pair.
                            if (i == 3 || (((i - 3) % 2) == 0) && (i > 4))
                            {
                                row += "</tr>";
                                sw.WriteLine(row);
                                row = "<tr>";
                            }
                        }

                        sw.WriteLine("</table>");
                    }
                }
                else
                {
                    WriteTableRow(sw, "Number of Loaded Snapshots", "0");
                    WriteTableRow(sw, "Start", "NA");
                    WriteTableRow(sw, "End", "NA");
                }

            }
            else
            {
                // Without linkage data the snapshot values are shown as NA rather than 0, which
                // separates this case from linked results that have fewer than two times.
                WriteTableRow(sw, "Number of Loaded Snapshots", "NA");
                WriteTableRow(sw, "Start", "NA");
                WriteTableRow(sw, "End", "NA");
            }

            HabitatModule habitatmodule = model.HabitatModule;

            WriteTableCategoryRow(sw, "Habitat Analysis");

            sw.WriteLine("<table>");
            // An nHab of 0 means no habitat run, so the run ID and the period are shown as NA.
            WriteTableRow(sw, "Run ID", (habitatmodule.nHab != 0) ? habitatmodule.HabitatRun : "NA");
            // Habitat start and end are day offsets that are added to the model's base date to
            // give calendar times. For example, a start of 1.5 shows as base date plus one day and
            // twelve hours.
            WriteTableRow(sw, "Simulation Period", (habitatmodule.nHab != 0) ? string.Format("Julian dates from <b>{0:G7}</b> to <b>{1:G7}</b><br/> (from <b>{2:yyyy-MM-dd HH:mm:ss}</b> to <b>{3:yyyy-MM-dd HH:mm:ss}</b>)</td></tr>", (object)habitatmodule.HabStart, (object)habitatmodule.HabEnd, (object)model.Timing.DateBase.AddDays(habitatmodule.HabStart), (object)model.Timing.DateBase.AddDays(habitatmodule.HabEnd)) : "NA");
            WriteTableRow(sw, "Chanel Index", string.IsNullOrEmpty(habitatmodule.HSCIndexFile) ? "NA" : habitatmodule.HSCIndexFile);
            WriteTableRow(sw, "Sub-Set", string.IsNullOrEmpty(habitatmodule.HabitatSubDomainFile) ? "NA" : habitatmodule.HabitatSubDomainFile);

            sw.WriteLine("</table>");

            WriteTableCategoryRow(sw, "Critical Limits Series");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Min.</th><th>Max.</th><th>Layer</th></tr>");

            // Loops over nHab, but only indexes that exist in HabitatCriteria produce a row, so a
            // shorter or null array yields fewer rows rather than an exception.
            for (int index = 0; index < habitatmodule.nHab; ++index)
            {
                if ((habitatmodule.HabitatCriteria != null) && (index < habitatmodule.HabitatCriteria.Length))
                {
                    HabitatType habitatType = habitatmodule.HabitatCriteria[index];
                    sw.WriteLine(string.Format("<tr><td>{0} ({1})</td><td  class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F2}</td><td class=\"lbl\">{4:F0}</td></tr>", (object)habitatType.Par.Name, (object)habitatType.Par.DisplayUnits.Abbr, (object)habitatType.vMin, (object)habitatType.vMax, (object)habitatType.Layer));
                }
            }
            sw.WriteLine("</table>");

            WriteTableCategoryRow(sw, "Habitat Suitability Criteria");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Parameter</th><th>Suitability Curve</th><th>Layer</th></tr>");

            // Rows are limited both by nHab and by the length of HabHSC. Each curve cell shows the
            // value that habitatmodule.Curve returns for the entry's HSC field.
            for (int index = 0; index < habitatmodule.nHab; ++index)
            {
                if (index < habitatmodule.HabHSC.Length)
                {
                    EVRALIX.EFDC.HSCType hscType = habitatmodule.HabHSC[index];
                    sw.WriteLine(string.Format("<tr><td>{0} ({1})</td><td  class=\"lbl\">{2:F2}</td><td class=\"lbl\">{3:F0}</td></tr>", (object)hscType.Par.Name, (object)hscType.Par.DisplayUnits.Abbr, (object)habitatmodule.Curve(hscType.HSC), (object)hscType.Layer));
                }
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
        /// Returns the display name of the class selected for a parameter. ClassOption 0 usually
        /// means the total over all classes, and a positive value is a 1-based index into the
        /// matching module's class list. A null parameter returns an empty string.
        /// </summary>
        public static string GetClassName(Model m_model, EVRALIX.EFDC.Parameter.Parameter par, LayerOptions lyrOpts = null, bool isLegend = false)
        {
            if (par == null)
            {
                return "";
            }

            string result = "";
            string label = "";
            string lyrName = "";
            switch (par.ID)
            {
                // For the three suspended sediment parameters, any nonzero ClassOption picks a
                // sediment class by 1-based index; for example, 2 returns the name of Classes[1].
                case Parameters.TSS:
                    if (lyrOpts.ClassOption != 0)
                    {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    return "Total Suspended Sediments";
                case Parameters.SED:
                    if (lyrOpts.ClassOption != 0)
                    {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    return "Total Cohesives";
                case Parameters.SND:
                    if (lyrOpts.ClassOption != 0)
                    {
                        return m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    return "Total Non-Cohesives";
                case Parameters.Toxics:
                case Parameters.Bed_Toxics:
                    // A negative ClassOption matches neither branch, leaves the switch through
                    // break, and returns the empty label.
                    if (lyrOpts.ClassOption == 0)
                    {
                        return "Total Contaminant";
                    }
                    else if (lyrOpts.ClassOption > 0)
                    {
                        return "Contaminant #" + lyrOpts.ClassOption + ": " + m_model.ToxicModule.Classes[lyrOpts.ClassOption - 1].Name;
                    }
                    break;
                case Parameters.WQ_Bio:
                    return EVRALIX.EFDC.Parameter.Biota.GetLyrName(m_model, lyrOpts, isLegend, false);
                case Parameters.WQ_Bio_Density:
                    return EVRALIX.EFDC.Parameter.BiotaDensity.GetLyrName(m_model, lyrOpts.ClassOption, isLegend);
                case Parameters.WQ_Growth_Factor:
                    return EVRALIX.EFDC.Parameter.BiotaGrowthFactor.GetLyrName(m_model, lyrOpts, isLegend, false, false);
                case Parameters.WQ_Zoo:
                    // The layer suffix comes from VerticalAggregation.LayerName, using the layer
                    // option, the grid's layer count KC and the chosen level, and is appended only
                    // to single-class names.
                    lyrName = VerticalAggregation.LayerName(lyrOpts.LayerOption, m_model.Grid.KC, lyrOpts.Level);

                    // ClassOption 0 (or below) means the total of all classes. Any positive value
                    // is a 1-based index into the zooplankton classes.
                    int zoopClass = lyrOpts.ClassOption;
                    if (zoopClass <= 0)
                    {
                        label = "Total Zooplankton";
                    }
                    else
                    {
                        label = "";
                        // The "Zooplankton: " prefix is added unless the class name already
                        // contains "zoopl" in any letter case. For example, "Copepods" becomes
                        // "Zooplankton: Copepods" followed by the layer suffix.
                        if (m_model.ZoopModule.Classes[zoopClass - 1].Name.ToLower().IndexOf("zoopl") == -1)
                        {
                            label = "Zooplankton: ";
                        }
                        label = label + m_model.ZoopModule.Classes[zoopClass - 1].Name + lyrName;
                    }
                    return label;
                default:
                    // The default branch handles parameters without a case of their own, choosing
                    // by group; sediment bed classes get a numbered name such as "#2: " followed
                    // by the class name.
                    if (par.Group == Group.SedimentBed)
                    {
                        if (lyrOpts.ClassOption == 0)
                        {
                            return "Total Sediments";
                        }
                        else if (lyrOpts.ClassOption > 0)
                        {
                            return "#" + lyrOpts.ClassOption + ": " + m_model.SedimentModule.Classes[lyrOpts.ClassOption - 1].Name;
                        }
                    }
                    else if ((par.Group == Group.WaterColumn) || (par.Group == Group.WaterQuality) || (par.Group == Group.Velocities))
                    {
                        // A dye with ClassOption 0 or below returns nothing inside this branch and
                        // falls through to the final return of the empty label.
                        if (par.ID == Parameters.Dye)
                        {
                            if (lyrOpts.ClassOption > 0)
                            {
                                return m_model.DyeModule.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                        }
                        else if (par.ID == Parameters.WQ_Bio)
                        {
                            if (lyrOpts.ClassOption == 0)
                            {
                                label = "Total Algae";
                            }
                            else if (lyrOpts.ClassOption > 0)
                            {
                                label = m_model.PhytoModule.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                            return label;
                        }
                        else if (par.ID == Parameters.WQ_Zoo)
                        {
                            if (lyrOpts.ClassOption == 0)
                            {
                                label = "Total Zooplankton";
                            }
                            else if (lyrOpts.ClassOption > 0)
                            {
                                label = m_model.ZoopModule.Classes[lyrOpts.ClassOption - 1].Name;
                            }
                            return label;
                        }
                        else if (par.ID == Parameters.WQ_MAC_density)
                        {
                            if (lyrOpts.ClassOption == 0)
                            {
                                label = "Total Macroalgae Biomass";
                            }
                            else if (lyrOpts.ClassOption > 0)
                            {
                                // Only classes whose mobility_flag is 0 are counted, and
                                // ClassOption indexes that filtered list. For example, with flags
                                // [1, 0, 0], option 2 selects the third class.
                                label = m_model.PhytoModule.Classes.Where(s => s.mobility_flag == 0).ToList<PhytoplanktonClass>()[lyrOpts.ClassOption - 1].Name;
                            }
                        }
                        else
                        {
                            return label;
                        }
                    }
                    else
                    {
                        return label;
                    }
                    break;
            }
            // Reached through break or fall-through; returns whatever label was set, which is an
            // empty string when no branch assigned one.
            return label;
        }
    }
}
