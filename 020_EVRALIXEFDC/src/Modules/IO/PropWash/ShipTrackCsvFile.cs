/*
 * Builds the propwash module's ship list from a comma-separated track file that starts with a
 * header row. Each data row becomes one track point. Its MMSI column picks the ship, which is
 * either matched against ships already read or newly created, and the point joins that ship's last
 * track. Column meaning comes from header prefixes, with speed converted to metres per second and
 * draught converted from feet to metres. The existing list is replaced only when the file exists.
 */
using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.Propwash;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace EVRALIX.EFDC.Modules.IO.PropWash
{
    public class ShipTrackCsvFile
    {
        private readonly PropWashModule _module;
        private readonly Model _model;

        #region Construction
        public ShipTrackCsvFile(PropWashModule module, Model model)
        {
            _module = module;
            _model = model;
        }
        #endregion

        #region Methods
        public void Read(string filePath)
        {
            if (!File.Exists(filePath)) return;

            // Ships is replaced rather than appended to, so a re-read starts fresh.
            _module.Ships = new List<ShipInfo>();
            float val;
            int intVal;
            DateTime date;
            
            using (StreamReader reader = new StreamReader(filePath))
            {
                string headerLine = reader.ReadLine();

                // Headers are upper-cased so that prefix matching ignores case; fields are split
                // on commas only.
                var header = headerLine.ToUpper().Split(',');


                // Speed defaults to metres per second. A SPEED header containing KNOT sets the
                // factor to 0.5144445, and X10 scales it by 0.1, so under SPEED_KNOTS_X10 a value
                // of 125 becomes 125 × 0.05144445 ≈ 6.43 m/s. Draught is always taken as feet, so
                // 30 becomes 9.144 m.
                float fKnotsToMetersPerSecond = 1f;
                float fFeetToMeters = 0.3048f;
                for (int i = 0; i < header.Length; i++)
                    if (header[i].StartsWith("SPEED"))
                    {
                        if (header[i].Contains("KNOT")) 
                            fKnotsToMetersPerSecond = 0.5144445f;
                        if (header[i].Contains("X10"))
                            fKnotsToMetersPerSecond *= 0.1f;
                    }

                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    var vals = line.Split(',');

                    ShipInfo ship = null;
                    // Track and point start fresh for each row. When no MMSI column is read for a
                    // row, ship stays null and the second pass is skipped, so this track is never
                    // stored and its point is dropped.
                    ShipTrack track = new ShipTrack();
                    ShipTrackPoint point = new ShipTrackPoint();

                    // Only columns present in both header and row are used. MMSI columns are
                    // read first, since IMO, SHIPNAME and VESSEL TYPE dereference ship. The first
                    // matching prefix wins.
                    for (int pass = 0; pass < 2 && (pass == 0 || ship != null); pass++)
                    for (int i = 0; i < header.Length && i < vals.Length; i++)
                    {
                        // Pass 0 keeps only MMSI columns, and pass 1 keeps only the others.
                        if ((pass == 0) != header[i].StartsWith("MMSI")) continue;
                        if (header[i].StartsWith("MMSI") == true) 
                        {
                            long mmsi = 0;
                            // An MMSI that fails to parse stays 0, so all such rows share one ship
                            // whose MMSI is 0.
                            long.TryParse(vals[i], out mmsi);
                            // A linear search finds the first ship with this MMSI, and that ship's
                            // newest track receives the point, so rows for one vessel accumulate
                            // in a single track.
                            foreach (var s in _module.Ships) if (s.ShipInfoData.mmsi == mmsi) { ship = s; track = s.Tracks[s.Tracks.Count - 1]; break; }
                            if (ship == null)
                            {
                                ship = new ShipInfo(_model);
                                ship.ShipInfoData.mmsi = mmsi;
                                ship.Tracks.Add(track);
                                _module.Ships.Add(ship);
                            }
                        }
                        else if (header[i].StartsWith("IMO") == true) 
                        {
                            // The normalized IMO replaces the stored one only when the stored
                            // value is empty or shorter. Name and type below follow the same
                            // longest-wins rule, so a blank later row can't erase an earlier
                            // value.
                            var imo = ShipParticulars.NormalizeImo(vals[i]);
                            if (string.IsNullOrEmpty(ship.ShipInfoData.IMO) || ship.ShipInfoData.IMO.Length < imo.Length) ship.ShipInfoData.IMO = imo;
                        }
                        else if (header[i].StartsWith("SHIPNAME") == true) 
                        {
                            if (string.IsNullOrEmpty(ship.ShipInfoData.name) || ship.ShipInfoData.name.Length < vals[i].Length) ship.ShipInfoData.name = vals[i];
                        }
                        else if (header[i].StartsWith("VESSEL TYPE") == true) 
                        {
                            if (string.IsNullOrEmpty(ship.ShipInfoData.type) || ship.ShipInfoData.type.Length < vals[i].Length) ship.ShipInfoData.type = vals[i];
                        }
                        else if (header[i].StartsWith("STATUS") == true) 
                        {
                            // A field that fails to parse leaves the point's default in place,
                            // here and in every numeric or time column below.
                            if (int.TryParse(vals[i], out intVal)) point.n = intVal;
                        }
                        else if (header[i].StartsWith("SPEED") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.s = fKnotsToMetersPerSecond * val;
                        }
                        else if (header[i].StartsWith("LON") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.Lng = val;
                        }
                        else if (header[i].StartsWith("LAT") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.Lat = val;
                        }
                        else if (header[i].StartsWith("COURSE") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.c = val;
                        }
                        else if (header[i].StartsWith("HEADING") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.h = val;
                        }
                        else if (header[i].StartsWith("TIME") == true)
                        {
                            // DateTime.TryParse uses the current culture's formats; numbers use
                            // the invariant culture.
                            if (DateTime.TryParse(vals[i], out date)) point.UTC = date;
                        }
                        else if (header[i].StartsWith("GT") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.GT = val;
                        }
                        else if (header[i].StartsWith("DRAUGHT") == true || header[i].StartsWith("DRAFT") == true)
                        {
                            if (float.TryParse(vals[i], NumberStyles.Float, CultureInfo.InvariantCulture, out val)) point.d = fFeetToMeters * val;
                        }
                    }
                    // The point is appended even when every one of its fields failed to parse.
                    track.track.Add(point);
                    if (ship == null) continue;
                    // GetShipTime runs after every row that has a ship, once the point is already
                    // in its track.
                    ship.GetShipTime();
                }
            }
        }
        #endregion
    }
}
