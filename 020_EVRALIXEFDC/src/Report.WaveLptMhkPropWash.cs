/*
 * Builds HTML report sections for the wave, particle-tracking, marine hydrokinetic and
 * propeller-wash settings of a model, and one that joins the timing and linkage sections. Each
 * builder writes into its own StringWriter: a header, one or more tables of label/value rows made
 * by the shared row helpers, then either the footer or an "<hr>" divider, chosen by isSeparated.
 * The wave section decides which rows appear from the wave option code. The propeller-wash section
 * also works out per-ship statistics from each ship's track points.
 */
using System.IO;
using System.Linq;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.Data.InputDataModels.Propwash;

namespace EVRALIX.EFDC
{
    public static partial class Report
    {
        /// <summary>
        /// Returns the wave report page as an HTML body segment
        /// </summary>
        public static string WaveReport( Model model, bool isSeparated = true )
        {
            // The writer is disposed when the method returns, after ToString has already copied
            // out the text.
            using var sw = new StringWriter();
            WriteReportHeader( sw, "Wave", isSeparated );

            sw.WriteLine( "<table>" );
            WriteTableCategoryRow( sw, "Wave Model" );
            // Only the ExternalTransfer and ExternalOverWrite options count as external; every
            // other option value is reported as the internal model.
            WriteTableRow( sw, "Wave Model", model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalTransfer || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalOverWrite ? "External Wave Model" : "Internal Wave Model", true );
            // Radiation stresses are reported as excluded for ExternalTransfer and
            // ExternalForcesCurrents, and as included for every other option, internal ones among
            // them.
            WriteTableRow( sw, "Include Radiation Stresses", model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalTransfer || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalForcesCurrents ? "No" : "Yes", true );

            // The linkage block appears only for the two external options named in the model row
            // above, so the two sections always agree.
            if ( model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalTransfer || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalOverWrite )
            {
                WriteTableCategoryRow( sw, "External Linkage Options" );
                // A positive WaveInputs count selects SWAN input; zero or a negative value falls
                // back to the WAVE.INP file.
                if ( model.HydroModule.ControlData.Waves.Parameters.WaveInputs > 0 )
                    WriteTableRow( sw, "Use", "SWAN Model Input", true );
                else
                    WriteTableRow( sw, "Use", "Use WAVE.INP File", true );
            }

            WriteTableCategoryRow( sw, "Wave Parameters and Options" );
            WriteTableRow( sw, "Ks, Nikuradse Sand Roughness (m)", model.HydroModule.ControlData.Waves.Parameters.NikuradseRoughness.ToString(), true );

            var p = model.HydroModule.ControlData.Waves.Parameters;
            // With ExternalOverWrite or Both the full parameter set is listed. Transfer and
            // ForcesCurrents get one row, and any other option value adds nothing after the
            // roughness row.
            if ( model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalOverWrite || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.Both )
            {
                WriteTableRow( sw, "Wave Period (seconds)", model.WaveModule.WVPRD.ToString(), true );
                WriteTableRow( sw, "Rotational Radial Stress", p.RadiationStresses.Rotational.ToString(), true );
                WriteTableRow( sw, "Irrotational Radial Stress", p.RadiationStresses.Irrotational.ToString(), true );
                WriteTableRow( sw, "Wave Length Calculation", p.TimeRampup.ToString(), true );
                WriteTableRow( sw, "Fraction of Dissipation in Vertical TKE Closure", p.TkeDissipationFrac.ToString(), true );
                WriteTableRow( sw, "Fraction of Dissipation in Horiz. SSG Closure", p.MovingBed.ToString(), true );
                WriteTableRow( sw, "Weight for Depth as Eddy Viscous Length Scale", p.SsgWeightingFactors.DepthFactor.ToString(), true );
                WriteTableRow( sw, "Sqrt(Dxdy) Weight as Eddy Viscous Length Scale", p.SsgWeightingFactors.SqrtDxDyFactor.ToString(), true );
                // Any StokesDrift value other than MovTransOption.None is shown as "Yes".
                WriteTableRow( sw, "Include Wave Stokes Drift in Mass Transport", p.StokesDrift == (int)MovTransOption.None ? "No" : "Yes", true );
            }
            else if ( model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalTransfer || model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalForcesCurrents )
            {
                // The same label draws on a different field by option: ExternalTransfer reports
                // p.Diagnostics and ExternalForcesCurrents reports p.TkeDissipationFrac.
                WriteTableRow( sw, "Fraction of Dissipation in Vertical TKE Closure", model.HydroModule.ControlData.Waves.Option == (int)WaveOption.ExternalTransfer ? p.Diagnostics.ToString() : p.TkeDissipationFrac.ToString(), true );
            }

            sw.WriteLine( "</table>" );
            // The same flag goes to the header. A separated page ends with the footer, while an
            // inline section ends with a horizontal rule so the next section appears below it.
            if ( isSeparated )
                WriteReportFooter( sw );
            else
                sw.WriteLine( "<hr>" );

            return sw.ToString();
        }

        /// <summary>
        /// Returns the LPT report page as an HTML body segment
        /// </summary>
        public static string LPTReport( Model model, bool isSeparated = true )
        {
            using var sw = new StringWriter();
            WriteReportHeader( sw, "Lagrangian Particle Tracking", isSeparated );

            sw.WriteLine( "<table>" );
            // Any positive ISPD counts as computed. Zero or a negative value is reported as not
            // used, but the counts and start/stop rows below are still written.
            if ( model.LPTModule.ControlData.ISPD > 0 )
                WriteTableRow( sw, "Particles", "Computed", true );
            else
                WriteTableRow( sw, "Particles", "Not Used", true );

            WriteTableRow( sw, "Number of Particles", model.LPTModule.Drifters.Count.ToString(), true );
            WriteTableRow( sw, "Number of Groups", model.LPTModule.DrifterGroup.Count.ToString(), true );
            WriteTableRow( sw, "Start Particle Tracking", model.LPTModule.DrifterBeg.ToString(), true );
            WriteTableRow( sw, "Stop Particle Tracking", model.LPTModule.DrifterEnd.ToString(), true );
            sw.WriteLine( "</table>" );

            if ( isSeparated )
                WriteReportFooter( sw );
            else
                sw.WriteLine( "<hr>" );

            return sw.ToString();
        }

        /// <summary>
        /// Returns the MHK report page as an HTML body segment
        /// </summary>
        public static string MHKReport( Model model, bool isSeparated = true )
        {
            using var sw = new StringWriter();
            WriteReportHeader( sw, "Marine Hydrokinetic Devices", isSeparated );

            sw.WriteLine( "<table>" );
            // Both rows are plain collection counts, so an empty collection shows 0.
            WriteTableRow( sw, "Number of MHK Device Types", model.MHK.ControlData.DeviceTypes.Count.ToString(), true );
            WriteTableRow( sw, "Number of MHK Cells", model.MHK.Cells.Count.ToString(), true );
            sw.WriteLine( "</table>" );

            if ( isSeparated )
                WriteReportFooter( sw );
            else
                sw.WriteLine( "<hr>" );
            return sw.ToString();
        }

        public static string PropWashReport( Model model, bool isSeparated = true )
        {
            using var sw = new StringWriter();
            PropWashModule pw = model.PropWash;

            WriteReportHeader( sw, "Propeller Wash", isSeparated );

            sw.WriteLine( "<table>" );

            WriteTableCategoryRow( sw, "General" );
            // This row counts the ship list itself, unsorted and including ships with no
            // ShipInfoData.
            WriteTableRow( sw, "Number of Ships", pw.Ships.Count.ToString( ), true );
            int nTracks = 0;
            // This total counts every track, empty ones included. The per-ship column below counts
            // only tracks that have points, so a ship with track sizes 3, 0 and 2 adds 3 here but
            // shows 2 in its row.
            foreach (ShipInfo shipInfo in pw.Ships)
                nTracks += shipInfo.Tracks.Count;
            WriteTableRow( sw, "Number of Tracks", nTracks.ToString( ), true );
            // The momentum factor row is written only when the momentum effect is used.
            if ( model.PropWash.ControlData.Option == (int)PWOption.PWModel )
            {
                WriteTableRow( sw, "Propeller Momentum Effect", "Used", true );
                WriteTableRow( sw, "Momentum Effect Factor", pw.ControlData.Parms.EffluxMagMult.ToString( "f3" ), true );
            }
            else
                WriteTableRow( sw, "Propeller Momentum Effect", "Ignored", true );
            WriteTableRow( sw, "Fraction of Mass Erosion", pw.ControlData.Parms.FractionFast.ToString( "f3" ), true );
            WriteTableRow( sw, "Velocity Multiplier for Fast Settling Class", pw.ControlData.Parms.FastMultiplier.ToString( "f1" ), true );
            WriteTableRow( sw, "Disable Propwash Jet Subgrid (pw_mesh.*.out)", pw.ControlData.Parms.DisablePwMesh ? "Yes" : "No", true );

            WriteTableCategoryRow( sw, "Sub-Grid" );
            WriteTableRow( sw, "Number of Axial Elements", pw.ControlData.Mesh.NumAxialElems.ToString( ), true );
            WriteTableRow( sw, "Number of Radial Elements", pw.ControlData.Mesh.NumRadialElems.ToString( ), true );
            WriteTableRow( sw, "Sub-Grid Length Multiplier", pw.ControlData.Mesh.Length.ToString( ), true );
            WriteTableRow( sw, "Sub-Grid Width Multiplier", pw.ControlData.Mesh.Width.ToString( ), true );

            WriteTableCategoryRow( sw, "Jet Velocity Zones" );
            WriteTableRow( sw, "Efflux Zone", pw.ControlData.Parms.EffluxZoneMult.ToString( ), true );
            WriteTableRow( sw, "Zone of Flow Establishment", pw.ControlData.Parms.FlowEstZone1Mult.ToString( ), true );

            // The category row closes the settings table, which ends in the next line. The ship
            // data then goes in a separate 13-column table whose header cells match placeholders
            // {0}–{12} of the row format below.
            WriteTableCategoryRow( sw, "Ship Information" );
            sw.WriteLine( "</table>" );
            sw.WriteLine( "<table>" );
            sw.WriteLine( "<tr><th style='width:14%'>Name</th><th align='center'>MMSI</th><th>Gross Tonnage</th><th align='center'>Maximum<br>Horsepower</th><th align='center'>Maximum<br>RPM</th><th align='center'>Number of<br>Propellers</th><th align='center'>Propeller<br>Diameter (m)</th><th align='center'>Number of Tracks</th><th align='center'>Track<br>Start</th><th align='center'>Track<br>End</th><th  style='text-align:center'>Speed Avg.<br>(m/s)</th><th  style='text-align:center'>Speed Min.<br>(m/s)</th><th style='text-align:center'>Speed Max.<br>(m/s)</th></tr>" );
            // Ships are sorted by name. A ship with no ShipInfoData has a null key, and the
            // default string ordering puts nulls first.
            var list = pw.Ships.OrderBy( s => s.ShipInfoData?.name ).ToList( );
            foreach (ShipInfo shipInfo in list)
            {
                int nShipTrack = 0;
                // Despite their names, these two hold times, not speeds: the earliest first-point
                // t and the latest last-point t across the ship's non-empty tracks. They fill the
                // Track Start and Track End columns. The ±1e32 seeds show through if no track has
                // points.
                double ShipSpeedMin = 1e32;
                double ShipSpeedMax = -1e32;
                double ShipSpeedAvg = 0.0;
                // Point speed extremes are seeded with the double limits, so a ship without any
                // points prints those limits.
                double PointSpeedMin = double.MaxValue;
                double PointSpeedMax = double.MinValue;
                double PointCount = 0;
                double SpeedSum = 0;
                foreach (EVRALIX.Data.InputDataModels.Propwash.ShipTrack trk in shipInfo.Tracks)
                {
                    // Only non-empty tracks take part in the start/end times, because indexing [0]
                    // and [Count - 1] needs at least one point.
                    if ( trk.track.Count > 0 )
                    {
                        // The first non-empty track seeds both times. Later tracks widen the
                        // range: tracks spanning 10–50 and 5–40 give start 5 and end 50.
                        if ( nShipTrack == 0 )
                        {
                            ShipSpeedMin = trk.track[0].t;
                            ShipSpeedMax = trk.track[trk.track.Count - 1].t;
                        }
                        else
                        {
                            if ( trk.track[0].t < ShipSpeedMin )
                                ShipSpeedMin = trk.track[0].t;
                            if ( trk.track[trk.track.Count - 1].t > ShipSpeedMax )
                                ShipSpeedMax = trk.track[trk.track.Count - 1].t;
                        }
                        nShipTrack++;
                    }
                    // Speed min, max and sum take in every point of every track, with no weighting
                    // by track.
                    foreach (ShipTrackPoint point in trk.track)
                    {
                        if ( PointSpeedMin > point.s )
                            PointSpeedMin = point.s;
                        if ( PointSpeedMax < point.s )
                            PointSpeedMax = point.s;
                        SpeedSum += point.s;
                    }
                    PointCount += trk.track.Count;
                }
                // The average is taken over all points of the ship, not per track. Speeds 2 and 4
                // in one track and 6 in another give 12 / 3 = 4.00. With no points this is 0 / 0,
                // which yields NaN.
                ShipSpeedAvg = SpeedSum / PointCount;
                // Each ShipInfoData field is read with ?., so a ship without data prints empty
                // cells for those columns, while the computed statistics are still written.
                sw.WriteLine( "<tr><td align='left'>{0}</td><td align='right'>{1}</td><td align='right'>{2}</td><td align='right'>{3}</td><td align='right'>{4}</td><td align='right'>{5:f0}</td><td align='right'>{6:f2}</td><td align='center'>{7}</td><td align='right'>{8:f3}</td><td align='right'>{9:f3}</td><td align='right'>{10:f2}</td><td align='right'>{11:f2}</td><td align='right'>{12:f2}</td></tr>",
                              shipInfo.ShipInfoData?.name,
                              shipInfo.ShipInfoData?.mmsi,
                              shipInfo.ShipInfoData?.gross_tonnage,
                              shipInfo.ShipInfoData?.max_power,
                              shipInfo.ShipInfoData?.max_rps == -999 ? -999 : shipInfo.ShipInfoData?.max_rps * 60,
                              shipInfo.ShipInfoData?.num_props,
                              shipInfo.ShipInfoData?.prop_diam,
                              nShipTrack,
                              ShipSpeedMin,
                              ShipSpeedMax,
                              ShipSpeedAvg,
                              PointSpeedMin,
                              PointSpeedMax
                            );
            }
            sw.WriteLine( "</table>" );

            if ( isSeparated )
                WriteReportFooter( sw );
            else
                sw.WriteLine( "<hr>" );

            return sw.ToString();
        }

        public static string TimingLinkageReport( Model model, bool isSeparated = true )
        {
            // Both parts are built with the same isSeparated flag, so each ends with its own
            // footer or divider.
            var timingReport = TimingReport( model, isSeparated );
            var linkageReport = LinkageReport( model, isSeparated );

            // The timing section always comes first in the joined result.
            return timingReport + linkageReport;
        }
    }
}
