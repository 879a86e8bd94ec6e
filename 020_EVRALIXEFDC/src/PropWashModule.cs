/*
 * Manages propeller-wash input for a model: it holds the ship list, the combined track data and
 * the propwash control settings, and moves them between JSON files, CSV and memory. ImportJSON and
 * ReadFromFiles load the config, ships, vessel groups and tracks through one lazily built set of
 * module files. They join ships to tracks by MMSI, fill in unknown values in SetupShip and, when
 * projecting, convert geographic track points to UTM before that. WriteToFiles writes the same set
 * back. The static CheckCriteria overloads filter single track points by polygon or by a measured
 * quantity, while GetShip, GetShipsWithOutputMesh and GetMeshTimes find ships and the sub-grid
 * output times in the model's #output folder.
 */
using System.Linq;

namespace EVRALIX.EFDC;
/// <summary>
/// Event payload carrying a single time value, fixed at construction.
/// </summary>
public class GotoShipTimeEventArgs : System.EventArgs
{
    public double Time { get; }
    public GotoShipTimeEventArgs(double time)
    {
        this.Time = time;
    }
}

/// <summary>
/// ImportJSON replaces Ships and Data as a whole, GetAlltimes caches into MeshTimes, and
/// projectOnImport is true only while ReadFromFiles runs its import.
/// </summary>
public class PropWashModule : EVRALIX.Data.Components.ControlDataContainer<EVRALIX.Data.InputDataModels.Propwash.Propwash>
{
    protected Model m_model;
    /// <summary>
    /// BaseDate and UtmZone keep these defaults only when no model is given; otherwise the
    /// constructor copies them from the model's JSON input.
    /// </summary>
    public System.DateTime BaseDate = System.DateTime.Now;
    public int UtmZone = 10;
    public System.Collections.Generic.List<ShipInfo> Ships;
    /// <summary>
    /// ImportJSON replaces this with the tracks file's data, and UpdateShips rebuilds its track
    /// list from the ships passed in.
    /// </summary>
    public EVRALIX.Data.InputDataModels.Propwash.ShipTrackFile Data;
    /// <summary>
    /// Cache filled by GetAlltimes; it is rebuilt only after being set back to null.
    /// </summary>
    public double[] MeshTimes;
    /// <summary>
    /// Records which importer ran last: ImportCSV clears it and ImportJSON sets it.
    /// </summary>
    public bool isJson = true;
    /// <summary>
    /// Set by ReadFromFiles for the duration of ImportJSON, so that geographic points are converted
    /// before SetupShip derives heading and speed.
    /// </summary>
    private bool projectOnImport;

    /// <summary>
    /// With a null model, Ships and Data stay null; the Enabled setter and UpdateShips create them
    /// when needed.
    /// </summary>
    public PropWashModule(Model model)
    {
        m_model = model;
        if (m_model != null)
        {
            BaseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            UtmZone = m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;
            Ships = new System.Collections.Generic.List<ShipInfo>();
            Data = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackFile(BaseDate, UtmZone);
        }
    }

    // JSON IO: the propwash config, ships database, tracks database and vessel
    // group files are the set's members.
    private System.Collections.Generic.List<EVRALIX.EFDC.Modules.IO.IModuleFile> _files;

    [Newtonsoft.Json.JsonIgnore]
    public System.Collections.Generic.IReadOnlyList<EVRALIX.EFDC.Modules.IO.IModuleFile> Files => _files ??= CreateFiles();

    private System.Collections.Generic.List<EVRALIX.EFDC.Modules.IO.IModuleFile> CreateFiles() =>
    [
        new EVRALIX.EFDC.Modules.IO.PropWash.PropWashConfigFile(this),
        new EVRALIX.EFDC.Modules.IO.PropWash.PropWashShipsFile(this),
        new EVRALIX.EFDC.Modules.IO.PropWash.PropWashTracksFile(this),
        new EVRALIX.EFDC.Modules.IO.PropWash.PropWashVesselGroupsFile(this),
    ];

    /// <summary>
    /// Picks the ships file out of the set; First would throw if the set held none, but CreateFiles
    /// adds one.
    /// </summary>
    private EVRALIX.EFDC.Modules.IO.PropWash.PropWashShipsFile ShipsFile =>
        System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<EVRALIX.EFDC.Modules.IO.PropWash.PropWashShipsFile>(Files));

    private EVRALIX.EFDC.Modules.IO.PropWash.PropWashTracksFile TracksFile =>
        System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<EVRALIX.EFDC.Modules.IO.PropWash.PropWashTracksFile>(Files));

    /// <summary>
    /// Fills in missing mesh and parameter sections, so later code such as the Enabled setter,
    /// which reads Parms.EffluxMagMult, can use them without null checks.
    /// </summary>
    public void EnsureConfig()
    {
        if (ControlData.Mesh == null)
        {
            ControlData.Mesh = new EVRALIX.Data.InputDataModels.Propwash.PropwashMesh();
        }
        if (ControlData.Parms == null)
        {
            ControlData.Parms = new EVRALIX.Data.InputDataModels.Propwash.PropwashParms();
        }
    }

    [Newtonsoft.Json.JsonIgnore]
    public bool Enabled
    {
        // Any positive option counts as enabled, whether 1 or 2.
        get => ControlData.Option > 0;
        set
        {
            // Switching on from 0 picks option 2 when the efflux magnitude multiplier is positive
            // and 1 otherwise; switching on when already enabled keeps the current option. For
            // example, EffluxMagMult 1.5 gives option 2 and 0 gives option 1.
            if (ControlData.Option == 0 && value)
            {
                ControlData.Option = (ControlData.Parms.EffluxMagMult > 0 ? 2 : 1);
            }
            else if (!value)
            {
                ControlData.Option = 0;
            }

            if (value)
            {
                if (Ships == null)
                {
                    Ships = new System.Collections.Generic.List<ShipInfo>();
                }
                if (Data == null)
                {
                    // The track file is created from the model's values here, so enabling needs a
                    // non-null model.
                    Data = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackFile(
                        m_model.JsonInputData.RunControl.Timing.BaseDate,
                        m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
                }
            }
            // Runs on every set, on or off, and takes the on/off state from m_model.IsPropWashOn
            // rather than from value.
            ActiveParameters();
        }
    }

    /// <summary>
    /// Gets the sub-grid output times of all active ships, merged, sorted and
    /// without duplicates.  The result is cached in MeshTimes.
    /// </summary>
    public double[] GetAlltimes()
    {
        // Only the first call does the work; later calls return the cached array until MeshTimes
        // is reset to null.
        if (MeshTimes == null)
        {
            var sortedships = m_model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
            double[] ship_times = null;
            var all_times = new System.Collections.Generic.List<double>();
            foreach (var ship in sortedships)
            {
                ship_times = null;
                // reload true makes GetMeshTimes read the ship's mesh file again; when that read
                // yields nothing, it returns the model's result times, which are merged like any
                // other.
                ship_times = m_model.PropWash.GetMeshTimes(ship, ship_times, true);
                if (ship_times != null)
                {
                    all_times.AddRange(ship_times);
                }
            }
            // Sorting before Distinct keeps the result ascending, since Distinct keeps first
            // occurrences in order. For ships with [0, 1, 2] and [1, 3], the merged list [0, 1, 1,
            // 2, 3] becomes [0, 1, 2, 3].
            all_times.Sort();
            MeshTimes = all_times.Distinct().ToArray();
        }

        return MeshTimes;
    }


    public void ActiveParameters()
    {
        // For each of the four propwash quantities, ActivateQuantity is tried first; when it
        // returns false, the quantity is registered with a new parameter object instead.
        var active = m_model.IsPropWashOn;
        if (!m_model.Parameters.ActivateQuantity(Common.Enums.Parameters.PW_ShipTrack, active))
        {
            m_model.Parameters.AddParameter(Common.Enums.Parameters.PW_ShipTrack, new EVRALIX.EFDC.Parameter.PropWash_ShipTrack(m_model));
        }
        if (!m_model.Parameters.ActivateQuantity(Common.Enums.Parameters.PW_SubGrid, active))
        {
            m_model.Parameters.AddParameter(Common.Enums.Parameters.PW_SubGrid, new EVRALIX.EFDC.Parameter.PropWash_Mesh(m_model));
        }
        if (!m_model.Parameters.ActivateQuantity(Common.Enums.Parameters.PW_Tracks, active))
        {
            m_model.Parameters.AddParameter(Common.Enums.Parameters.PW_Tracks, new EVRALIX.EFDC.Parameter.PropWash_TrackDataSummary(m_model));
        }
        if (!m_model.Parameters.ActivateQuantity(Common.Enums.Parameters.PW_ShipCount, active))
        {
            m_model.Parameters.AddParameter(Common.Enums.Parameters.PW_ShipCount, new EVRALIX.EFDC.Parameter.PropWash_ShipCount(m_model));
        }
    }

    /// <summary>
    /// Sentinel that marks an unknown value in ship and track fields; SetupShip replaces many such
    /// fields with defaults or derived values.
    /// </summary>
    private const float MissingValue = -999f;

    /// <summary>
    /// True when the point's speed is absent, i.e. NaN or the -999 missing marker.
    /// Note that NaN >= x is false, so a test below the missing value alone misses NaN.
    /// </summary>
    private static bool IsSpeedMissing(EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint point) =>
        float.IsNaN(point.s) || point.s == MissingValue;

    /// <summary>
    /// Compares a value with the criteria value:
    /// 0 = Equal To, 1 = Less Than, 2 = Greater Than, 3 = Less Than or Equal To,
    /// 4 = Greater Than or Equal To, 5 = Missing.
    /// </summary>
    private static bool CheckValue(float data, float value, int opt) =>
        opt switch
        {
            0 => data == value,
            1 => data < value,
            2 => data > value,
            3 => data <= value,
            4 => data >= value,
            5 => float.IsNaN(data) || data == MissingValue,
            _ => false
        };

    /// <summary>
    /// Polygon filter: opt -1 and 0 accept every point, 1 accepts a point inside any polyline of
    /// the layer, 2 accepts a point inside none of them, and other options reject. Objects that are
    /// not Polyline3D are ignored, so an empty layer gives false for inside and true for outside.
    /// Only x and y are tested, with z set to 0.
    /// </summary>
    public static bool CheckCriteria(EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt, EVRALIX.Common.ViewLayers.OverlayLayer layer, int opt)
    {
        switch (opt)
        {
            case -1:  // all
            case 0:  // none
                return true;
            case 1:  // inside
                foreach (var obj in layer.Objects)
                {
                    if (obj is EVRALIX.Common.Geometry.Polyline3D)
                    {
                        var p = (EVRALIX.Common.Geometry.Polyline3D)obj;
                        if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new EVRALIX.Common.Geometry.Point3D(pt.x, pt.y, 0), p.Points, false))
                        {
                            return true;
                        }
                    }
                }
                return false;
            case 2:   // outside
                bool isOutside = true;
                foreach (var obj in layer.Objects)
                {
                    if (obj is EVRALIX.Common.Geometry.Polyline3D)
                    {
                        var p = (EVRALIX.Common.Geometry.Polyline3D)obj;
                        if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new EVRALIX.Common.Geometry.Point3D(pt.x, pt.y, 0), p.Points, false))
                        {
                            return false;
                        }
                    }
                }
                return isOutside;
            default:
                return false;
        }
    }

    /// <summary>
    /// Quantity filter: idx selects what is measured and opt selects the comparison passed to
    /// CheckValue. Quantities that need nextPt return false when it is null. When a needed speed is
    /// missing, the tested value becomes NaN, which only the Missing comparison (opt 5) accepts.
    /// </summary>
    public static bool CheckCriteria(EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt, EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint nextPt, int idx, float value, int opt)
    {
        float tst = 0;
        switch (idx)
        {
            case -1:     // all
            case 0:     // occurence
                return true;
            case 1:     // speed
                return CheckValue(pt.s, value, opt);
            case 2:     // acceleration
                if (nextPt == null)
                {
                    return false;
                }
                if (IsSpeedMissing(pt) || IsSpeedMissing(nextPt))
                {
                    tst = float.NaN;
                }
                else
                {
                    // Always the later point's speed minus the earlier one's, whatever order the
                    // points arrive in. For example, pt at t 1 with s 6 and nextPt at t 0 with s 4
                    // give 2.
                    tst = nextPt.t > pt.t ? nextPt.s - pt.s : pt.s - nextPt.s;
                }
                return CheckValue(tst, value, opt);
            case 3:     // acceleration %
                if (nextPt == null)
                {
                    return false;
                }
                // Track times are in days, so 1440 turns the gap into minutes.
                var diff = 1440 * (nextPt.t - pt.t);   // in minutes
                if (diff == 0 || pt.s <= 0 || IsSpeedMissing(pt) || IsSpeedMissing(nextPt))
                {
                    tst = float.NaN;
                }
                else
                {
                    // Percentage change of speed per minute relative to pt's speed: speeds 5 then
                    // 6, one minute apart, give 100 * (1 / 1) / 5 = 20. A zero gap or a
                    // non-positive starting speed gives NaN above instead.
                    tst = (float)(100.0 * ((nextPt.s - pt.s) / diff) / pt.s);
                }
                return CheckValue(tst, value, opt);
            case 4:     // water depth
                return CheckValue(pt.d, value, opt);
            case 5:     // channel depth
                return CheckValue(pt.h, value, opt);
            case 6:     // bank-track angle
                if (nextPt == null)
                {
                    return false;
                }
                // Absolute difference of the two points' h values, folded into 0 to 180 for inputs
                // within 0 to 360: 350 and 10 give 340, which becomes 20.
                tst = System.Math.Abs(pt.h - nextPt.h);
                if (tst > 180)
                {
                    tst = System.Math.Abs(360 - tst);
                }
                return CheckValue(tst, value, opt);
            case 7:     // course angle
                return CheckValue(pt.c, value, opt);
            case 8:     // turn rate
                if (nextPt == null)
                {
                    return false;
                }
                // Same folding for course: 5 and 355 give 350, which becomes 10.
                tst = System.Math.Abs(pt.c - nextPt.c);
                if (tst > 180)
                {
                    tst = System.Math.Abs(360 - tst);
                }
                return CheckValue(tst, value, opt);
            case 9:     // thrust / power (%)
                return CheckValue(pt.o, value, opt);
            case 10:    // propeller RPM
                return CheckValue(pt.p, value, opt);
            case 11:    // engine RPM acceleration
                if (nextPt == null)
                {
                    return false;
                }
                // 60 * 1440 turns the day gap into seconds, so the tested value is the change in s
                // per second between the two points.
                var diff2 = 60 * 1440 * (nextPt.t - pt.t);
                if (diff2 == 0 || IsSpeedMissing(pt) || IsSpeedMissing(nextPt))
                {
                    tst = float.NaN;
                }
                else
                {
                    tst = (float)((nextPt.s - pt.s) / diff2);
                }
                return CheckValue(tst, value, opt);
            default:
                return false;
        }
    }

    public void UpdateShips(System.Collections.Generic.List<ShipInfo> ships)
    {
        // The passed list becomes Ships itself. Data is created on demand, then its track list is
        // emptied and rebuilt with one entry per ship, keyed by the ship's MMSI.
        Ships = ships;
        if (Data == null)
        {
            Data = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackFile(BaseDate, UtmZone);
        }
        Data.all_ship_tracks.Clear();
        foreach (var ship in ships)
        {
            EVRALIX.Data.InputDataModels.Propwash.ShipTrackData trk = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackData()
            {
                mmsi = ship.ShipInfoData.mmsi,
                Ship = ship.ShipInfoData,
                ship_tracks = ship.Tracks
            };
            Data.all_ship_tracks.Add(trk);
        }
    }

    /// <summary>
    /// clsOpt -1 returns the whole list: active ships, or ships with mesh output when isMesh is
    /// set. Any other value returns a one-item list with the ship at that zero-based position in
    /// the ToString order. It returns null when the index fails the IsBetween check against 0 and
    /// Count - 1 or the list is empty. With three ships, 1 returns the second.
    /// </summary>
    public System.Collections.Generic.List<ShipInfo> GetShip(int clsOpt, bool isMesh = false)
    {
        System.Collections.Generic.List<ShipInfo> ships = null;
        System.Collections.Generic.List<ShipInfo> sortedSShips = null;

        if (!isMesh)
        {
            ships = m_model.PropWash.Ships.Where(s => s.ShipInfoData.active_flag > 0).OrderBy(s => s.ToString()).ToList();
        }
        else
        {
            ships = GetShipsWithOutputMesh();
        }

        if (clsOpt == -1)
        {
            return ships;
        }

        sortedSShips = new System.Collections.Generic.List<ShipInfo>();
        int n = 0;
        foreach (var sunit in ships)
        {
            if (EVRALIX.Common.Numerics.MathHelpers.IsBetween(clsOpt, 0, (ships.Count - 1)))
            {
                if (n == clsOpt)
                {
                    sortedSShips.Add(sunit);
                    return sortedSShips;
                }
            }
            else
            {
                return null;
            }
            n++;
        }
        return null;
    }

    /// <summary>
    /// True as soon as any point of any track has a positive o value; SetupShip combines this with
    /// freq_out to set isMeshOut.
    /// </summary>
    private bool GetFreqOutTrack(ShipInfo ship)
    {
        foreach (var trk in ship.Tracks)
        {
            foreach (var pt in trk.track)
            {
                if (pt.o > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps active ships that are flagged for mesh output and whose mesh file exists under the
    /// work path's #output folder, ordered by ToString. Ships must be non-null.
    /// </summary>
    public System.Collections.Generic.List<ShipInfo> GetShipsWithOutputMesh()
    {
        string directoryMesh;
        var ships = new System.Collections.Generic.List<ShipInfo>();

        foreach (var ship in Ships)
        {
            if (ship.ShipInfoData.active_flag > 0 && (ship.isMeshOut || ship.ShipInfoData.freq_out > 0))
            {
                directoryMesh = System.IO.Path.Combine(m_model.WorkPath, "#output\\", ship.MeshFileName());
                if (System.IO.File.Exists(directoryMesh))
                {
                    ships.Add(ship);
                }
            }
        }

        ships = ships.OrderBy(s => s.ToString()).ToList();
        return ships;
    }

    /// <summary>
    /// Describes why no propwash sub-grid data can currently be shown, or null when
    /// shippable output exists.  Legacy EFDC+ builds wrote the sub-grid as ASCII
    /// pw_mesh_*.dat files which can no longer be read; that is reported as an
    /// outdated-output condition rather than the generic "no output" notice.
    /// </summary>
    public string GetMissingMeshOutputMessage()
    {
        // The Ships check comes first because GetShipsWithOutputMesh iterates Ships directly.
        if (Ships != null && GetShipsWithOutputMesh().Count > 0)
        {
            return null;
        }

        string outputDir = System.IO.Path.Combine(m_model.WorkPath, "#output\\");
        // Legacy files are looked for only after no readable mesh file was found; a missing output
        // folder counts as no legacy output.
        bool legacyOnly = System.IO.Directory.Exists(outputDir)
            && System.IO.Directory.EnumerateFiles(outputDir, "pw_mesh_*.dat").Any();
        if (legacyOnly)
        {
            return "The propeller wash sub-grid output of this model is in the legacy ASCII format (pw_mesh_*.dat) "
                 + "written by EFDC+ versions released before September 2020, which is no longer supported.\n\n"
                 + "Re-run the model with the current EFDC+ to view the sub-grid.";
        }
        return "No propeller wash sub-grid output was found (#output\\pw_mesh_<MMSI>.out).\n\n"
             + "Set the mesh output frequency (freq_out > 0) for at least one active ship and run the model.";
    }

    /// <summary>
    /// The parameter named MeshTimes hides the field of the same name, so this method neither reads
    /// nor fills the GetAlltimes cache. A null ship, or a null result from reading the mesh file,
    /// falls back to the model's result times.
    /// </summary>
    public double[] GetMeshTimes(ShipInfo ship, double[] MeshTimes = null, bool reload = false)
    {
        // reload discards any times passed in, forcing a read of the ship's mesh file.
        if (reload)
        {
            MeshTimes = null;
        }
        if (ship == null)
        {
            return MeshTimes ?? m_model.Results.Times;
        }
        if (MeshTimes == null)
        {
            MeshTimes = PropWashMesh.ReadTimes(System.IO.Path.Combine(m_model.WorkPath, "#output\\", ship.MeshFileName()));
        }
        return MeshTimes ?? m_model.Results.Times;
    }

    public void ImportCSV(string fileName)
    {
        // Marks the data as CSV-sourced before the CSV file object reads into this module and the
        // model.
        isJson = false;
        var csvFile = new EVRALIX.EFDC.Modules.IO.PropWash.ShipTrackCsvFile(this, m_model);
        csvFile.Read(fileName);
    }

    public void ImportJSON(string directory)
    {
        isJson = true;
        try
        {
            // The config is read first and may throw; the catch below reports any failure in
            // dialogs.
            EVRALIX.EFDC.Modules.IO.ModuleFileExtensions.Read<EVRALIX.EFDC.Modules.IO.PropWash.PropWashConfigFile>(Files, directory);

            m_model.NSED2 = m_model.NSED;

            var shipsFilePath = System.IO.Path.Combine(directory, "propwash_ships.jnp");
            // A missing ships or tracks file ends the import after logging, leaving Ships and Data
            // as they were.
            if (!System.IO.File.Exists(shipsFilePath))
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Missing propwash ships database file!");
                return;
            }
            var shipsFile = ShipsFile;
            shipsFile.Read(directory);
            var ships = shipsFile.Ships;
            if (ships == null)
            {
                return;
            }

            // Apply the per-MMSI vessel-group ids.
            var vesselGroupsFile = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<EVRALIX.EFDC.Modules.IO.PropWash.PropWashVesselGroupsFile>(Files));
            vesselGroupsFile.Read(directory);
            // A group id found for the ship's MMSI overrides vessel_group; MoveGroupNameOutOfType
            // then runs for every ship, matched or not.
            foreach (var ship in ships)
            {
                if (vesselGroupsFile.Groups.TryGetValue(ship.ShipInfoData.mmsi, out var groupName))
                {
                    ship.ShipInfoData.vessel_group = groupName;
                }
                EVRALIX.Data.InputDataModels.Propwash.VesselGroupResolver.MoveGroupNameOutOfType(ship.ShipInfoData);
            }

            var tracksFilePath = System.IO.Path.Combine(directory, "propwash_tracks.jnp");
            if (!System.IO.File.Exists(tracksFilePath))
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Missing propwash ship track database file!");
                return;
            }
            var tracksFile = TracksFile;
            tracksFile.Read(directory);
            var trackData = tracksFile.Data;
            if (trackData == null)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("No ship tracks found in the propwash track file!");
                return;
            }

            // Ships is rebuilt from the track entries: a ship is kept only if some track entry has
            // its MMSI, and track entries without a matching ship are skipped. An exception inside
            // this loop can leave Ships partly filled.
            Ships = new System.Collections.Generic.List<ShipInfo>();
            foreach (var trk in trackData.all_ship_tracks)
            {
                var ship = ships.Where(sh => sh.ShipInfoData.mmsi == trk.mmsi).FirstOrDefault();
                if (ship != null)
                {
                    ship.Tracks = trk.ship_tracks;
                    // Without projection, defaults and derived heading and speed are filled in
                    // right away; with projection, this waits until ConvertTracks has run below.
                    if (!projectOnImport)
                    {
                        SetupShip(ref ship);
                    }
                    // power_source -999 means unknown, so it is inferred from negative p values. A
                    // value in [-1, 0) is made positive and marks source 1; one below -1 is
                    // divided by 100 and marks source 0. For example, -0.8 becomes 0.8 (source 1)
                    // and -85 becomes -0.85 (source 0). The last such point decides, and with none
                    // the source is 0.
                    if (ship.ShipInfoData.power_source == -999)
                    {
                        for (int t = 1; t <= ship.Tracks.Count; t++)
                        {
                            var trk1 = ship.Tracks[t - 1];
                            var n1 = trk1.track.Count;
                            if (n1 > 0)
                            {
                                for (int n = 0; n < n1; n++)
                                {
                                    if (trk1.track[n].p < 0 && trk1.track[n].p >= -1.0)
                                    {
                                        trk1.track[n].p = System.Math.Abs(trk1.track[n].p);
                                        ship.ShipInfoData.power_source = 1;
                                    }
                                    else if (trk1.track[n].p < -1.0)
                                    {
                                        trk1.track[n].p = trk1.track[n].p / 100f;
                                        ship.ShipInfoData.power_source = 0;
                                    }
                                }
                            }
                        }
                        if (ship.ShipInfoData.power_source == -999)
                        {
                            ship.ShipInfoData.power_source = 0;
                        }
                    }
                    Ships.Add(ship);
                }
            }
            if (projectOnImport)
            {
                ConvertTracks();
                for (int k = 0; k < Ships.Count; k++)
                {
                    var setupShip = Ships[k];
                    SetupShip(ref setupShip);
                }
            }
            // Data is replaced only after every ship has been processed, so a failure above leaves
            // the previous Data in place.
            Data = trackData;
        }
        catch (System.Exception e)
        {
            EVRALIX.Common.SystemHelpers.DialogService.Show("File loading error!", "Error loading propwash data files", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            EVRALIX.Common.SystemHelpers.DialogService.Show(e.Message);
        }
        // Covers the case where reading the config threw before the earlier assignment; early
        // returns skip this line but have already passed that assignment.
        m_model.NSED2 = m_model.NSED;
    }

    /// <summary>
    /// Replaces -999 ship fields with defaults in order: length is defaulted to 30 before
    /// ais_to_stern uses it, giving 15. The hub diameter is derived as 0.1 times prop_diam only
    /// when prop_diam is known.
    /// </summary>
    private void SetupShip(ref ShipInfo ship)
    {
        if (ship.ShipInfoData.length == MissingValue)
        {
            ship.ShipInfoData.length = 30.0f;
        }
        if (ship.ShipInfoData.ais_to_stern == MissingValue)
        {
            ship.ShipInfoData.ais_to_stern = ship.ShipInfoData.length / 2.0f;
        }
        if (ship.ShipInfoData.dist_from_stern == MissingValue)
        {
            ship.ShipInfoData.dist_from_stern = 0f;
        }
        if (ship.ShipInfoData.prop_offset == MissingValue)
        {
            ship.ShipInfoData.prop_offset = 0f;
        }
        if (ship.ShipInfoData.prop_hub_diam == MissingValue && ship.ShipInfoData.prop_diam != MissingValue)
        {
            ship.ShipInfoData.prop_hub_diam = 0.1f * ship.ShipInfoData.prop_diam;
        }
        if (ship.ShipInfoData.max_rps == MissingValue)
        {
            ship.ShipInfoData.max_rps = 1;
        }
        if (ship.ShipInfoData.ducted == MissingValue)
        {
            ship.ShipInfoData.ducted = (float)EVRALIX.Data.InputDataModels.Propwash.ShipFieldEstimator.DefaultDucted(ship.ShipInfoData);
        }
        if (ship.ShipInfoData.num_props > 1 && ship.ShipInfoData.dist_between_props == MissingValue)
        {
            ship.ShipInfoData.dist_between_props = 2 * ship.ShipInfoData.prop_diam;
        }
        // isMeshOut is true when any track point has a positive o or freq_out is positive.
        ship.isMeshOut = ((GetFreqOutTrack(ship) || ship.ShipInfoData.freq_out > 0)) ? true : false;

        for (int t = 0; t < ship.Tracks.Count; t++)
        {
            EVRALIX.Data.InputDataModels.Propwash.ShipTrack trk = ship.Tracks[t];
            // Only interior points 1 to Count - 2 are filled, each from its predecessor. Point 0
            // copies point 1's values, the last point keeps what was read, and tracks with fewer
            // than three points are not changed.
            for (int i = 1; i < trk.track.Count - 1; i++)
            {
                if (trk.track[i].h == MissingValue)
                {
                    EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt1 = trk.track[i - 1];
                    EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt2 = trk.track[i];
                    if (!pt1.IsInvalid() && !pt2.IsInvalid())
                    {
                        var cosx = pt2.x - pt1.x;
                        var cosy = pt2.y - pt1.y;
                        // 57.29577951308232 is 180/π, so heading is in degrees from the +y axis
                        // toward +x, in the range -180 to 180. A step of dx 1, dy 0 gives 90, and
                        // dx 0, dy -1 gives 180.
                        trk.track[i].h = (float)(57.29577951308232 * System.Math.Atan2(cosx, cosy));
                    }
                }
                if (i == 1 && trk.track[0].h == MissingValue)
                {
                    trk.track[0].h = trk.track[i].h;
                }

                // Course falls back to heading, which is why heading is filled first; if no
                // heading could be derived, the course copies -999.
                if (trk.track[i].c == MissingValue)
                {
                    trk.track[i].c = trk.track[i].h;
                }
                if (i == 1 && trk.track[0].c == MissingValue)
                {
                    trk.track[0].c = trk.track[i].c;
                }
                if (trk.track[i].s == MissingValue)
                {
                    EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt1 = trk.track[i - 1];
                    EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint pt2 = trk.track[i];
                    if (!pt1.IsInvalid() && !pt2.IsInvalid())
                    {
                        // Track times are in days, and 86400 converts the gap to seconds.
                        var d = (pt2.t - pt1.t) * 86400.0;
                        var cosx = pt2.x - pt1.x;
                        var cosy = pt2.y - pt1.y;
                        var dist = System.Math.Sqrt(cosx * cosx + cosy * cosy);
                        // The 0.000001 keeps a zero time gap from dividing by zero, and the result
                        // is capped at 20: 100 units over 10 s gives 10, while 500 units over 10 s
                        // gives 50, capped to 20.
                        trk.track[i].s = (float)(dist / (d + 0.000001));
                        trk.track[i].s = System.Math.Min(trk.track[i].s, 20);
                    }
                }
                if (i == 1 && trk.track[0].s == MissingValue)
                {
                    trk.track[0].s = trk.track[i].s;
                }
            }
        }
        ship.GetShipTime();
    }

    /// <summary>
    /// projectOnImport is reset in finally, so later direct ImportJSON calls never see it set. The
    /// ConvertTracks call after the import leaves unchanged any points whose values exceed the
    /// degree limits, as projected ones normally do.
    /// </summary>
    public void ReadFromFiles(string directory)
    {
        projectOnImport = true;
        try
        {
            ImportJSON(directory);
        }
        finally
        {
            projectOnImport = false;
        }
        // Tracks are projected during import before SetupShip fills in heading and speed from x
        // and y, so those values are based on the projected coordinates.
        ConvertTracks();
    }

    private void ConvertTracks()
    {
        // With UTM zone 0 nothing is converted.
        if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0)
        {
            return;
        }
        // The zone's absolute value selects the UTM zone and its sign selects the hemisphere,
        // positive for north, so -18 means zone 18 south. The transform goes from WGS84 geographic
        // to that UTM system.
        var srcCs = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(System.Math.Abs(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone), (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 0 ? true : false));
        var dstCs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
        var csFactory = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
        var transform = csFactory.CreateFromCoordinateSystems(dstCs, srcCs);

        foreach (var ship in Ships)
        {
            foreach (var trk in ship.Tracks)
            {
                foreach (var pt in trk.track)
                {
                    // Only points whose x and y lie within ±90 and ±180 are converted, with y
                    // passed before x; all other points are left unchanged.
                    if (!double.IsNaN(pt.x) && !double.IsNaN(pt.y) && System.Math.Abs(pt.x) <= 90 && System.Math.Abs(pt.y) <= 180)
                    {
                        (pt.x, pt.y) = EVRALIX.Common.Mapping.Cartography.Transform(transform, pt.y, pt.x);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Members are written in the set's fixed order: config, ships, tracks, then vessel groups.
    /// Each gets the same directory and format, EEMS10 by default.
    /// </summary>
    public void WriteToFiles(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
    {
        // Iterate the set, skipping members the session toggles off.
        foreach (EVRALIX.EFDC.Modules.IO.IModuleFile file in Files)
        {
            if (file.ShouldWrite)
            {
                file.Write(directory, format);
            }
        }
    }
}
