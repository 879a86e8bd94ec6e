/*
 * Pairs a vessel's mmsi value with its list of tracks; the linked ShipInfo is left out of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class ShipTrackData
    {
        [JsonIgnore]
        public ShipInfo Ship { get; set; }
        public long mmsi { get; set; }
        public List<ShipTrack> ship_tracks { get; set; }
        public ShipTrackData() { ship_tracks = new List<ShipTrack>(); }
    }
}
