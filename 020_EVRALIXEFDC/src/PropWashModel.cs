/*
 * Holds a model's propeller-wash setup: the mesh, the modelling parameters, the ship list and the
 * ship track data, along with helpers that load, filter and save them. LoadFromFile picks the CSV
 * or the JSON import by file extension. ImportJSON reads three sibling .jnp files, matches ships
 * to tracks by mmsi and fills missing ship values through SetupShip, and SaveToFiles writes those
 * same three files back. GetMeshTimes reads output times from each ship's binary mesh file in the
 * work path's #output folder, and GetAlltimes merges them into one cached array. The two static
 * CheckCriteria overloads test a track point against polygon layers or against point properties,
 * and both use the same integer option codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using EVRALIX.Common.Enums;


// ReSharper disable once CheckNamespace
namespace EVRALIX.EFDC
{
    using System.Windows.Forms;
    using Sentry;
    using EVRALIX.Common;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.ViewLayers;

    using EFDC.Parameter;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using OpenTK.Graphics.ES11;
    /// <summary>
    /// Most members read the owning model through m_model, so they need an instance built with a
    /// non-null model. Several members also go through m_model.PropWash instead of this instance,
    /// so they expect this object to be the model's PropWash.
    /// </summary>
    public class PropWashModel
    {
        /// <summary>
        /// The owning model. It supplies the base date, the UTM zone, the work path, the result
        /// times and the parameter registry.
        /// </summary>
        protected Model m_model;

        #region Non-persistence members

        /// <summary>
        /// Gets or sets local Base Date
        /// </summary>
        public DateTime BaseDate = DateTime.Now;

        /// <summary>
        /// Gets or sets local UTM Zone
        /// </summary>
        public int UtmZone = 10;

        #endregion

        #region Persistence Members
        /// <summary>
        /// Gets/sets the mesh values
        /// </summary>
        public PropWashMesh mesh;

        /// <summary>
        /// Gets/sets the modeling parameters values
        /// </summary>
        public PropWashParameters parms;

        /// <summary>
        /// Gets/sets the list of ships
        /// </summary>
        public List<ShipInfo> Ships;

        /// <summary>
        /// Gets/sets the Json track data
        /// </summary>
        public ShipTrackFile Data;
        #endregion

        /// <summary>
        /// Gets/sets the combined mesh output times of all active ships
        /// </summary>
        public double[] MeshTimes;

        /// <summary>
        /// If the data was Json formatted.
        /// </summary>
        public bool isJson = true;

        /// <summary>
        /// With a null model, mesh, parms, Ships and Data stay null, BaseDate keeps the current
        /// time and UtmZone stays 10. Any later call that reads those members then needs them to be
        /// set some other way first.
        /// </summary>
        public PropWashModel(Model model)
        {
            m_model = model;

            if (m_model != null)
            {
                BaseDate = m_model.Timing.DateBase;
                UtmZone = m_model.UTMZ;
                mesh = new PropWashMesh(m_model);
                mesh.IsInterp = true;  // default to true
                parms = new PropWashParameters();
                Ships = new List<ShipInfo>();
                // The track file is built with the same base date and zone taken from the model
                // just above, so both must be set before this line runs.
                Data = new ShipTrackFile(BaseDate, UtmZone);
            }
        }

        /// <summary>
        /// Builds the union of output times across all active ships only on the first call and
        /// caches it in MeshTimes. Later calls return the cached array until MeshTimes is set back
        /// to null.
        /// </summary>
        public double[] GetAlltimes()
        {
            if (MeshTimes == null)
            {
                // Filters and orders through the model's PropWash instance, not this object's
                // Ships list.
                var ships = (m_model.PropWash.Ships.Where(s => (s.active_flag > 0)).OrderBy(s => s.ToString())).ToList();
                double[] times = null;
                List<double> tempTimes = new List<double>();
                foreach (var ship in ships)
                {
                    // The array is reset and reload is passed as true, so every ship's times are
                    // read fresh from its own mesh file. Otherwise a previous ship's array would
                    // be returned unchanged.
                    times = null;
                    times = m_model.PropWash.GetMeshTimes(ship, times, true);
                    if (times != null)
                    {
                        tempTimes.AddRange(times);
                    }
                }
                // Sorting before Distinct gives an ascending array with duplicates removed. For
                // example, {2,1} and {2,3} give {1,2,3}.
                tempTimes.Sort();
                MeshTimes = tempTimes.Distinct().ToArray();
            }


            return MeshTimes;
        }

        
        /// <summary>
        /// Add parameters to enable
        /// </summary>
        public void ActiveParameters()
        {
            // For each of the four prop-wash parameters, the parameter is switched on or off to
            // match the model's prop-wash flag. When ActivateQuantity returns false, a new
            // parameter object of the matching type is registered under that key.
            bool act = m_model.IsPropWashOn;
            if (!m_model.Parameters.ActivateQuantity(Parameters.Ship_Track, act))
            {
                m_model.Parameters.AddParameter(Parameters.Ship_Track, new PropWash_ShipTrack(m_model));

            }
            if (!m_model.Parameters.ActivateQuantity(Parameters.PropWashMesh, act))
            {
                m_model.Parameters.AddParameter(Parameters.PropWashMesh, new PropWash_Mesh(m_model));
            }

            if (!m_model.Parameters.ActivateQuantity(Parameters.TrackDataSummary, act))
            {
                m_model.Parameters.AddParameter(Parameters.TrackDataSummary, new PropWash_TrackDataSummary(m_model));
            }

            if (!m_model.Parameters.ActivateQuantity(Parameters.ShipCount, act))
            {
                m_model.Parameters.AddParameter(Parameters.ShipCount, new PropWash_ShipCount(m_model));
            }
        }

        /// <summary>
        /// Compares one value with a threshold using the integer operator code that the
        /// CheckCriteria overloads pass on. Codes outside 0 to 5 return false.
        /// </summary>
        private static bool CheckValue(float data, float value, int opt)
        {
            switch (opt)
            {
                case 0://ALL,
                    return data == value;
                case 1://LT,
                    return data < value;
                case 2://GE,
                    return data > value;
                case 3://LTE,
                    return data <= value;
                case 4://GTE,
                    return data >= value;
                // Code 5 ignores the threshold and reports whether the value is NaN or the -999
                // sentinel that marks a missing value elsewhere in this class.
                case 5://Invalid
                    return float.IsNaN(data) || data == -999;
            };
            return false;
        }
        /// <summary>
        /// function to check criteria for before and after ship track points
        /// </summary>
        /// <param name="pt">current ship track point</param>
        /// <param name="layer">Polygon layer to compare track to</param>
        /// <param name="opt">operator type</param>
        /// <returns>true/false based on checks</returns>
        public static bool CheckCriteria(ShipTrackPoint pt, OverlayLayer layer, int opt)
        {
            // Codes -1 and 0 accept every point. Code 1 accepts a point inside any Polyline3D of
            // the layer, and code 2 rejects a point inside any of them. Layer objects that are not
            // Polyline3D are skipped. With no polylines, code 1 gives false and code 2 gives true.
            // Any other code gives false.
            switch (opt)
            {
                case -1://OFF,
                case 0://ALL,
                    return true;
                case 1://INCLUDED,
                    foreach (var ol in layer.Objects)
                    {
                        if (ol is Polyline3D pl)
                        {
                            // Only the point's x and y are tested, so the containment test works
                            // in plan view.
                            var inPoly = PointInPolygon.CrossingsTest(new Point3D(pt.x, pt.y), pl.Points, false);
                            if (inPoly)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                case 2://EXCLUDED
                    bool retval = true;
                    foreach (var ol in layer.Objects)
                    {
                        if (ol is Polyline3D pl)
                        {
                            var inPoly = PointInPolygon.CrossingsTest(new Point3D(pt.x, pt.y), pl.Points, false);
                            if (inPoly)
                            {
                                return false;
                            }
                        }
                    }
                    return retval;
            };
            return false;
        }
        /// <summary>
        /// function to check criteria for before and after ship track points for various properties
        /// </summary>
        /// <param name="pt">current ship track point</param>
        /// <param name="idx">property index for compare</param>
        /// <param name="value">constant value to compare property to</param>
        /// <param name="opt">operator type</param>
        /// <returns>true/false based on checks</returns>
        public static bool CheckCriteria(ShipTrackPoint pt, ShipTrackPoint nextPt, int idx, float value, int opt)
        {
            // Picks the property to test by idx, with the same codes for -1 and 0 meaning "accept
            // all". The cases that compare consecutive points return false when there is no next
            // point, so the last point of a track never passes them.
            float dx = 0;
            switch (idx)
            {
                case -1:
                case 0:
                    return true;
                case 1://SPEED
                    return CheckValue(pt.s, value, opt);
                case 2://ACCELERATION
                    if (nextPt == null) return false;
                    // The acceleration here is the raw change in speed between the two points,
                    // without dividing by elapsed time.
                    return CheckValue(nextPt.s - pt.s, value, opt);
                case 3://ACCEL PCT
                    if (nextPt == null) return false;
                    // Times t are in days, as the factor of 86400 seconds per day elsewhere in
                    // this class shows. The speed change per day divided by 1440 gives the change
                    // per minute, which is then taken as a percentage of the current speed.
                    // Example: speed 5 to 6 over one minute (1/1440 day) gives tdx 1 and dx 20.
                    dx = 0f;
                    if (pt.s > 0)
                    {
                        double tdx = nextPt.s - pt.s;
                        tdx = tdx / (nextPt.t - pt.t) / 1440;
                        dx = (100 * (float)tdx / pt.s);
                    }
                    else
                    {
                        // From a standstill no percentage can be formed, so any increase counts as
                        // 100 percent and no increase counts as 0.
                        dx = nextPt.s > 0 ? 100 : 0;
                    }
                    return CheckValue(dx, value, opt);
                case 4://DRAFT
                    return CheckValue(pt.d, value, opt);
                case 5://HEADING
                    return CheckValue(pt.h, value, opt);
                case 6://HEADING CHANGE
                    if (nextPt == null) return false;
                    // Takes the smaller angle between the two headings so that it wraps around
                    // north. Example: 350 and 10 give 340, which becomes 20.
                    dx = Math.Abs(pt.h - nextPt.h);
                    if (dx > 180)
                    {
                        dx = Math.Abs(360 - dx);
                    }
                    return CheckValue(dx, value, opt);
                case 7://COURSE
                    return CheckValue(pt.c, value, opt);
                case 8://COURSE CHANGE
                    if (nextPt == null) return false;
                    // Uses the same wrap-around rule as the heading change, applied to course
                    // values.
                    dx = Math.Abs(pt.c - nextPt.c);
                    if (dx > 180)
                    {
                        dx = Math.Abs(360 - dx);
                    }
                    return CheckValue(dx, value, opt);
                case 9://OUTPUT FREQ
                    return CheckValue(pt.o, value, opt);
                case 10://PROP POWER
                    return CheckValue(pt.p, value, opt);
                case 11://ACCELERATION RATE
                    if (nextPt == null) return false;
                    // Divides the speed change by the elapsed seconds (days times 86400) to give a
                    // rate per second. Example: 5 to 6 over one minute gives 1/60, about 0.0167.
                    dx = 0f;
                    if (pt.s > 0)
                    {
                        double tdx = nextPt.s - pt.s;
                        tdx = tdx / (86400 * (nextPt.t - pt.t));
                        dx = (float)tdx;
                    }
                    else
                    {
                        // From a standstill, the next point's speed itself is used as the rate.
                        dx = nextPt.s > 0 ? nextPt.s : 0;
                    }
                    return CheckValue(dx, value, opt);
            };
            return false;
        }

        /// <summary>
        /// store the list of ships
        /// </summary>
        /// <param name="ships"></param>
        public void UpdateShips(List<ShipInfo> ships)
        {
            // Replaces the ship list and rebuilds the track file's list with one entry per ship,
            // keyed by mmsi and holding that ship's Tracks.
            Ships = ships;
            Data.all_ship_tracks.Clear();
            foreach (var shp in ships)
            {
                ShipTrackData ship_track = new ShipTrackData()
                {
                    mmsi = shp.mmsi,
                    Ship = shp,
                    ship_tracks = shp.Tracks
                };
                Data.all_ship_tracks.Add(ship_track);
            }
        }

        #region Ship Utilities

        /// <summary>
        /// Gets the specified ship track from the ships list
        /// </summary>
        /// <param name="clsOpt">index of the ship to get</param>
        /// <param name="isMesh">option to filter ships with mesh data</param>
        public List<ShipInfo> GetShip(int clsOpt, bool isMesh = false)
        {
            // With isMesh set, only ships that have a mesh output file on disk are candidates.
            // Otherwise all active ships are candidates. Both lists are ordered by their string
            // form.
            List<ShipInfo> ships = null;
            List<ShipInfo> rs_ships = null;
            if (!isMesh)
            {
                ships = (m_model.PropWash.Ships.Where(s => (s.active_flag > 0)).OrderBy(s => s.ToString())).ToList();
            }
            else
            {
                ships = GetShipsWithOutputMesh();
            }
            // -1 returns the whole candidate list. Any other value returns a one-item list holding
            // the ship at that position in the ordered list, or null when the index is out of
            // range. Example: clsOpt 2 with five candidates returns the third ship alone.
            if (clsOpt == -1)
            {
                return ships;
            }
            else
            {
                rs_ships = new List<ShipInfo>();
                int n = 0;
                foreach (var shp in ships)
                {
                    if ((clsOpt >= 0 && clsOpt <= (ships.Count - 1)) && (n == clsOpt))
                    {
                        rs_ships.Add(shp);
                        return rs_ships;
                    }
                    n++;
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether any point on any of the ship's tracks asks for output, meaning its o
        /// value is positive. SetupShip uses this to set isMeshOut.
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
        /// Keeps active ships that either have mesh output flagged or have a positive freq_out, and
        /// whose mesh file exists under the work path's #output folder. The result is ordered by
        /// string form, the same order GetShip uses.
        /// </summary>
        public List<ShipInfo> GetShipsWithOutputMesh()
        {
            string filename;
            List<ShipInfo> ships = new List<ShipInfo>();
            foreach (var shp in Ships)
            {
                if (shp.active_flag > 0)
                {
                    if ((!shp.isMeshOut) && (!(shp.freq_out > 0)))
                    {
                        continue;
                    }
                    filename = Path.Combine(m_model.WorkPath, "#output\\", shp.MeshFileName());
                    if (File.Exists(filename))
                    {
                        ships.Add(shp);
                    }
                }
            }
            ships = (ships.OrderBy(s => s.ToString())).ToList(); ;
            return ships;
        }

        /// <summary>
        /// read the BMAP output file for total time steps
        /// </summary>
        /// <param name="ship">ship info object</param>
        /// <param name="MeshTimes">return array double</param>
        /// <param name="reload">force reload of times</param>
        public double[] GetMeshTimes(ShipInfo ship, double[] MeshTimes = null, bool reload = false)
        {
            // reload throws away the array the caller passed in, so the times are read from disk
            // again.
            if (reload)
            {
                MeshTimes = null;
            }
            
            // With no ship, the caller's array is returned if it was given, otherwise the model's
            // result times.
            if (ship == null)
            {
                if (MeshTimes == null)
                {
                    return m_model.Results.Times;
                }
                else
                {
                    return MeshTimes;
                }
            }
            string fileName = Path.Combine(m_model.WorkPath, "#output\\", ship.MeshFileName());
            
            // The file is opened with ReadWrite sharing, so it can be read while it is still open
            // for writing elsewhere.
            if (MeshTimes == null && File.Exists(fileName))
            {
                FileInfo info = new FileInfo(fileName);
                long length = info.Length;
                if (length > 0)
                {
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        BinaryReader reader = new BinaryReader(stream);
                        // The header is three 32-bit integers: a leading value that is not used
                        // further, the byte offset of the first time record, and the stride
                        // between records. The record count is the remaining length divided by the
                        // stride. Example: length 1012, offset 12 and stride 100 give 10 records.
                        int m_FileHeader = reader.ReadInt32();
                        int m_PosTimes = reader.ReadInt32();
                        int m_SizeTimes = reader.ReadInt32();
                        int total = (int)((length - m_PosTimes) / m_SizeTimes);
                        if (total > 0)
                        {
                            MeshTimes = new double[total];
                            long seek = m_PosTimes;
                            for (int n = 0; n < total; n++)
                            {
                                stream.Position = seek;
                                MeshTimes[n] = reader.ReadDouble();
                                // Reading stops at the first time that is lower than the one
                                // before it, and the array is cut to the times read before that
                                // point. A file being rewritten therefore yields only its
                                // ascending leading part.
                                if (n > 0 && MeshTimes[n] < MeshTimes[n - 1])
                                {
                                    ArrayResize.Resize1D(ref MeshTimes, n);
                                    break;
                                }
                                seek += m_SizeTimes;
                            }
                        }
                    }
                }
            }
            // When no file times were read, the model's result times are used, so the return value
            // is null only if those are null too.
            if (MeshTimes == null && m_model.Results.Times != null)
            {
                if (m_model.Results.Times != null)
                {
                    MeshTimes = m_model.Results.Times;
                }
            }
            return MeshTimes;
        }
        #endregion

        #region Import Data

        /// <summary>
        /// Import a CSV file into the ship tracklines
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="fileName"></param>
        public void ImportCSV(string layerName, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return;
            }

            // Every CSV import replaces the ship list completely. Rows for the same MMSI are
            // merged into that ship's first track.
            Ships = new List<ShipInfo>();
            float fx;
            int n;
            DateTime dx;
            using (StreamReader reader = new StreamReader(fileName))
            {
                long idx = 0;
                long num = reader.BaseStream.Length;

                // The first line must be a header row. Column names are matched in upper case and
                // by prefix, so a name such as "SPEED (KNOTS X10)" still selects the speed column.
                string line = reader.ReadLine();
                idx += line.Length;

                //Get the header line:
                string[] header = line.ToUpper().Split(',');
                float factorSpeed = 1;
                // Drafts are always multiplied by 0.3048, which converts feet to metres.
                float factorDraft = 0.3048f; //foot;
                for (int n1 = 0; n1 < header.Length; n1++)
                {
                    if (header[n1].StartsWith("SPEED"))
                    {
                        if (header[n1].Contains("KNOT"))
                        {
                            // 0.5144445 converts knots to metres per second. An "X10" header marks
                            // speeds stored at ten times their value, so the factor is also
                            // multiplied by 0.1.
                            factorSpeed = 0.5144445f; //knot;
                        }
                        if (header[n1].Contains("X10"))
                        {
                            factorSpeed *= 0.1f;
                        }
                    }
                }
                //Then, keep all data not currently in Ships:
                while (!reader.EndOfStream)
                {
                    line = reader.ReadLine();
                    idx += line.Length;
                    // Fields are split on plain commas, so a quoted field that contains a comma
                    // shifts the columns after it.
                    string[] args = line.Split(',');

                    //Ship and track information
                    ShipInfo shp = null;
                    ShipTrack trk = new ShipTrack();
                    ShipTrackPoint pt = new ShipTrackPoint();
                    // Columns are handled in header order. The MMSI column must exist and must
                    // come before IMO, SHIPNAME and VESSEL TYPE, because those and the steps after
                    // the loop all write to the ship it selects.
                    for (int n1 = 0; n1 < header.Length && n1 < args.Length; n1++)
                    {
                        if (header[n1].StartsWith("MMSI"))
                        {
                            long m;
                            // A value that cannot be parsed leaves m at 0, so all such rows gather
                            // under MMSI 0.
                            long.TryParse(args[n1], out m);
                            foreach (var ship in Ships)
                            {
                                if (ship.mmsi == m)
                                {
                                    shp = ship;
                                    trk = ship.Tracks[0];
                                    break;
                                }
                            }
                            if (shp == null)
                            {
                                shp = new ShipInfo(m_model);
                                shp.mmsi = m;
                                shp.Tracks.Add(trk);
                                Ships.Add(shp);
                            }
                        }
                        else if (header[n1].StartsWith("IMO"))
                        {
                            // For IMO, name and type, the longest value seen for a ship is kept,
                            // so a blank field in a later row does not overwrite a filled one.
                            if (string.IsNullOrEmpty(shp.IMO) || shp.IMO.Length < args[n1].Length)
                            {
                                shp.IMO = args[n1];
                            }
                        }
                        else if (header[n1].StartsWith("SHIPNAME"))
                        {
                            if (string.IsNullOrEmpty(shp.name) || shp.name.Length < args[n1].Length)
                            {
                                shp.name = args[n1];
                            }
                        }
                        else if (header[n1].StartsWith("VESSEL TYPE"))
                        {
                            if (string.IsNullOrEmpty(shp.type) || shp.type.Length < args[n1].Length)
                            {
                                shp.type = args[n1];
                            }
                        }
                        else if (header[n1].StartsWith("STATUS"))
                        {
                            if (int.TryParse(args[n1], out n))
                            {
                                pt.n = n;
                            }
                        }
                        else if (header[n1].StartsWith("SPEED"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.s = factorSpeed * fx;
                            }

                        }
                        else if (header[n1].StartsWith("LON"))
                        {

                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.Lng = fx;
                            }
                        }
                        else if (header[n1].StartsWith("LAT"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.Lat = fx;
                            }

                        }
                        else if (header[n1].StartsWith("COURSE"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.c = fx;
                            }
                        }
                        else if (header[n1].StartsWith("HEADING"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.h = fx;
                            }

                        }
                        else if (header[n1].StartsWith("TIME"))
                        {
                            if (DateTime.TryParse(args[n1], out dx))
                            {
                                pt.UTC = dx;
                            }

                        }
                        else if (header[n1].StartsWith("GT"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.GT = fx;
                            }

                        }
                        else if (header[n1].StartsWith("DRAUGHT") || header[n1].StartsWith("DRAFT"))
                        {
                            if (float.TryParse(args[n1], out fx))
                            {
                                pt.d = factorDraft * fx;
                            }

                        }
                    }
                    // Each row becomes one point appended in file order, and the ship's times are
                    // recomputed after every row.
                    trk.track.Add(pt);
                    shp.GetShipTime();
                }
            }
        }

        /// <summary>
        /// Import a JSON file into the ship tracklines
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="fileName"></param>
        public void ImportJSON(string layerName, string fileName)
        {
            // Reads propwash_config.jnp, propwash_ships.jnp and propwash_tracks.jnp from the
            // folder of the chosen file, not the chosen file itself. Each missing file or key
            // writes a console message and returns early. Anything already replaced by then, such
            // as mesh or parms, stays replaced.
            List<ShipInfo> tempShips = null;
            try
            {

                string text;
                string configFile = Path.Combine(Path.GetDirectoryName(fileName), "propwash_config.jnp");
                if (!File.Exists(configFile))
                {
                    Console.WriteLine("Missing propwash configuration file!");
                    return;
                }
                text = File.ReadAllText(configFile);
                JObject topObject = JObject.Parse(text);
                if (topObject.ContainsKey("mesh"))
                {
                    mesh = JsonConvert.DeserializeObject<PropWashMesh>(topObject["mesh"].ToString());
                }
                else
                {
                    Console.WriteLine("Poorly configured propwash configuration file!  Missing 'mesh'.");
                    return;
                }
                if (topObject.ContainsKey("parms"))
                {
                    parms = JsonConvert.DeserializeObject<PropWashParameters>(topObject["parms"].ToString());
                }
                else
                {
                    Console.WriteLine("Poorly configured propwash configuration file!  Missing 'params'.");
                    return;
                }
                // NSED2 is copied from NSED here and again at the end, so the copy is made on
                // every path that leaves the try block, including the failure paths.
                m_model.NSED2 = m_model.NSED;
                // The model's own PropWash receives this freshly read mesh, which keeps the two in
                // step when they are different objects.
                m_model.PropWash.mesh = this.mesh;

                string shipsFile = Path.Combine(Path.GetDirectoryName(fileName), "propwash_ships.jnp");
                if (!File.Exists(shipsFile))
                {
                    Console.WriteLine("Missing propwash ships database file!");
                    return;
                }
                text = File.ReadAllText(shipsFile);
                topObject = JObject.Parse(text);
                if (topObject.ContainsKey("all_ships"))
                {
                    text = topObject["all_ships"].ToString();
                    tempShips = JsonConvert.DeserializeObject<List<ShipInfo>>(text);
                }
                else
                {
                    Console.WriteLine("Poorly configured propwash ship database file!  Missing 'all_ships'.");
                    return;
                }
                if (tempShips == null)
                {
                    Console.WriteLine("No ships found in the propwash ship database file!");
                    return;
                }
                string tracksFile = Path.Combine(Path.GetDirectoryName(fileName), "propwash_tracks.jnp");
                if (!File.Exists(tracksFile))
                {
                    Console.WriteLine("Missing propwash ship track database file!");
                    return;
                }
                text = File.ReadAllText(tracksFile);
                ShipTrackFile trackFile = JsonConvert.DeserializeObject<ShipTrackFile>(text);
                if (trackFile == null)
                {
                    Console.WriteLine("No ship tracks found in the propwash track file!");
                    return;
                }
                // The ship list is rebuilt from the tracks. A ship is kept only if some track
                // entry has its mmsi, and a track whose mmsi matches no ship is dropped. Data
                // still holds the full track file.
                Ships = new List<ShipInfo>();
                foreach (ShipTrackData trk in trackFile.all_ship_tracks)
                {
                    ShipInfo ship = (tempShips == null) ? null : (from sh in tempShips
                                                                  where sh.mmsi == trk.mmsi
                                                                  select sh).FirstOrDefault();
                    if (ship != null)
                    {
                        ship.Tracks = trk.ship_tracks;
                        SetupShip(ref ship);
                        // When the power source is unset, it is inferred from the signs of the
                        // point powers. A value in [-1, 0) is made positive and marks source 1. A
                        // value below -1 is divided by 100 and marks source 0. The last such point
                        // decides, and the default is 0.
                        if (ship.power_source == -999)
                        {
                            for (int n = 1; n <= ship.Tracks.Count; n++)
                            {
                                var track = ship.Tracks[n - 1];
                                var total = track.track.Count;
                                if (total > 0)
                                {
                                    for (int i = 0; i < total; i++)
                                    {
                                        if (track.track[i].p < 0 && track.track[i].p >= -1)
                                        {
                                            track.track[i].p = Math.Abs(track.track[i].p);
                                            ship.power_source = 1;
                                        }
                                        else if (track.track[i].p < -1)
                                        {
                                            track.track[i].p /= 100;
                                            ship.power_source = 0;
                                        }
                                    }
                                }
                            }

                            if (ship.power_source == -999)
                            {
                                ship.power_source = 0;
                            }
                        }
                        Ships.Add(ship);
                    }
                }
                Data = trackFile;
            }
            catch (Exception ex)
            {
                // Any exception shows a general error box and then a second box with the exception
                // message. It is not rethrown.
                DialogService.Show("File loading error!", "Error loading propwash data files", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogService.Show(ex.Message);

            }
            m_model.NSED2 = m_model.NSED;
        }


        /// <summary>
        /// Fills every ship value still at the -999 sentinel with a fixed default: length 30, AIS
        /// offset at half the length, one propeller, max draft 100, and so on. It then fills
        /// missing heading, course and speed values along each track.
        /// </summary>
        private void SetupShip(ref ShipInfo ship)
        {
            if (ship.length == -999)
            {
                ship.length = 30f;
            }
            if (ship.ais_to_stern == -999)
            {
                ship.ais_to_stern = ship.length / 2;
            }
            if (ship.dist_from_stern == -999)
            {
                ship.dist_from_stern = 0f;
            }
            if (ship.prop_offset == -999)
            {
                ship.prop_offset = 0f;
            }
            if (ship.min_draft == -999)
            {
                ship.min_draft = 0f;
            }
            if (ship.max_draft == -999)
            {
                ship.max_draft = 100f;
            }
            if (ship.num_props == -999)
            {
                ship.num_props = 1;
            }
            // The hub diameter defaults to 10 percent of the propeller diameter, and only when the
            // diameter itself is known.
            if (ship.prop_hub_diam == -999 && ship.prop_diam != -999)
            {
                ship.prop_hub_diam = 0.1f * ship.prop_diam;
            }
            if (ship.max_rps == -999)
            {
                ship.max_rps = 1;
            }
            if (ship.ducted == -999)
            {
                // A ship with max power above 1000 is treated as ducted when the ducted flag is
                // missing.
                if (ship.max_power > 1000)
                {
                    ship.ducted = 1;
                }
                else
                {
                    ship.ducted = 0;
                }
            }
            if (ship.num_props > 1 && ship.dist_between_props == -999)
            {
                // The spacing between propellers defaults to two propeller diameters, and only for
                // ships with more than one propeller.
                ship.dist_between_props = 2 * ship.prop_diam;
            }
            ship.isMeshOut = GetFreqOutTrack(ship) || ship.freq_out > 0;

            double dx, dy, dt;
            int n;
            for (int shpTrk = 0; shpTrk < ship.Tracks.Count; shpTrk++)
            {
                ShipTrack track = ship.Tracks[shpTrk];
                // Only interior points are visited, from 1 to Count-2, each one compared with the
                // point before it. The first point copies its values from point 1, and the last
                // point is not filled here.
                for (n = 1; n < track.track.Count - 1; n++)
                {
                    if (track.track[n].h == -999)
                    {
                        ShipTrackPoint pt1 = track.track[n - 1];
                        ShipTrackPoint pt2 = track.track[n];
                        if (pt1.IsInvalid() == false && pt2.IsInvalid() == false)
                        {
                            dx = pt2.x - pt1.x;
                            dy = pt2.y - pt1.y;
                            // atan2(dx, dy) measures the angle from the +y axis toward +x, and
                            // 57.29577951308232 is 180/π, so the result is a compass-style bearing
                            // in degrees. Example: dx 1 and dy 0 give 90.
                            track.track[n].h = (float)(57.29577951308232 * Math.Atan2(dx, dy));
                        }
                    }
                    if (n == 1 && track.track[0].h == -999)
                    {
                        track.track[0].h = track.track[n].h;
                    }
                    if (track.track[n].c == -999)
                    {
                        // A missing course falls back to the heading filled just above, so it
                        // takes the same bearing when both were missing.
                        track.track[n].c = track.track[n].h;
                    }
                    if (n == 1 && track.track[0].c == -999)
                    {
                        track.track[0].c = track.track[n].c;
                    }

                    if (track.track[n].s == -999)
                    {
                        ShipTrackPoint pt1 = track.track[n - 1];
                        ShipTrackPoint pt2 = track.track[n];
                        if (pt1.IsInvalid() == false && pt2.IsInvalid() == false)
                        {
                            // t is in days, so the time step is converted to seconds. The added
                            // 1E-06 keeps the division finite when two points share a time.
                            dt = (pt2.t - pt1.t) * 86400; //seconds
                            dx = pt2.x - pt1.x;
                            dy = pt2.y - pt1.y;
                            dx = Math.Sqrt(dx * dx + dy * dy);
                            track.track[n].s = (float)(dx / (dt + 1E-06));
                            // Speeds computed from positions are capped at 20 (metres per second
                            // when x and y are metres), so a position jump does not produce an
                            // extreme speed.
                            track.track[n].s = Math.Min(track.track[n].s, 20f);
                        }
                    }
                    if (n == 1 && track.track[0].s == -999)
                    {
                        track.track[0].s = track.track[n].s;
                    }
                }
            }
            // Ship timing is recomputed after the tracks are filled, so it uses the completed
            // points.
            ship.GetShipTime();
        }




        /// <summary>
        /// Load a file from disk, determine if it is a CSV or JNP/JSON,. and read in the shipping lanes.
        /// </summary>
        /// <param name="fileName">File to read from</param>
        /// <param name="options">Options for reading</param>
        public void LoadFromFile(string fileName, object options = null)
        {
            // The extension is compared in lower case. Extensions other than .csv, .json and .jnp
            // import nothing, but ConvertTracks still runs.
            string layerName = Path.GetFileNameWithoutExtension(fileName);
            string ext = Path.GetExtension(fileName).ToLower();
            if (@ext == ".csv")
            {
                // isJson records which reader loaded the current data.
                isJson = false;
                ImportCSV(layerName, fileName);
            }
            else if (@ext == ".json" || @ext == ".jnp")
            {
                isJson = true;
                ImportJSON(layerName, fileName);
            }


            ConvertTracks();

        }

        /// <summary>
        /// Reads the model's UTM zone and discards the value, leaving every track unchanged.
        /// </summary>
        private void ConvertTracks()
        {
            _ = m_model.UTMZ;
        }


        /// <summary>
        /// Saves the json data to files in a selected working directory
        /// </summary>
        /// <param name="workPath">The folder to save the data to.</param>
        public void SaveToFiles(string workPath)
        {
            // The config file is built as one JSON object with "mesh" and "parms" keys, which are
            // the keys ImportJSON looks for.
            var jsonConfig = JsonConvert.SerializeObject(this.mesh, Newtonsoft.Json.Formatting.Indented);
            string files = "\"mesh\":" + jsonConfig;
            jsonConfig = JsonConvert.SerializeObject(this.parms, Newtonsoft.Json.Formatting.Indented);
            files = files + ",\"parms\":" + jsonConfig;
            var config = Path.Combine(workPath, "propwash_config.jnp");
            var data = "{" + files + "}";
            File.WriteAllText(config, data);

            config = Path.Combine(workPath, "propwash_ships.jnp");
            jsonConfig = JsonConvert.SerializeObject(this.Ships, Newtonsoft.Json.Formatting.Indented);
            // Ships are wrapped under "all_ships" to match the reader. The track data is written
            // bare because ImportJSON deserializes that file directly as a ShipTrackFile. All
            // three files are overwritten.
            data = "{\"all_ships\":" + jsonConfig + "}";
            File.WriteAllText(config, data);
            config = Path.Combine(workPath, "propwash_tracks.jnp");
            jsonConfig = JsonConvert.SerializeObject(this.Data, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(config, jsonConfig);

        }

        #endregion
    }
}
