/*
 * Describes a ship-track file for JSON output. Every display setting (name, zone, base date, gap,
 * day windows, line styles) is marked JsonIgnore, so only all_ship_tracks is serialized. Both the
 * zone constructor and the layer constructor chain to the parameterless one, so the defaults, line
 * styles and list exist before they are filled. The layer constructor copies the layer's settings
 * and wraps each ship's track list together with its mmsi.
 */
using Newtonsoft.Json;
using static EVRALIX.Common.CustomAttributes;
using EVRALIX.Common.FileFormats;
using System.Collections.Generic;
using EVRALIX.EFDC.ViewLayers;

namespace EVRALIX.EFDC
{
    public class ShipTrackFile
    {
        [JsonIgnore]
        public string name { get; set; }
        [JsonIgnore]
        public int utm_zone { get; set; }
        [JsonIgnore]
        [JsonConverter(typeof(CustomDateTimeConverter))]
        public System.DateTime base_date { get; set; }
        [JsonIgnore]
        public float track_gap { get; set; }
        [JsonIgnore]
        public int show_vessel { get; set; }
        [JsonIgnore]
        public float show_past_days { get; set; }
        [JsonIgnore]
        public float show_future_days { get; set; }
        [JsonIgnore]
        public LineStyle past_line { get; set; }
        [JsonIgnore]
        public LineStyle future_line { get; set; }
        public List<ShipTrackData> all_ship_tracks { get; set; }

        public ShipTrackFile()
        {
            track_gap = 60;
            show_vessel = 0;
            show_past_days = 365;
            show_future_days = 365;
            past_line = new LineStyle();
            future_line = new LineStyle();
            // Of the two line styles, only the future line's style is changed from its default,
            // set here to 1.
            future_line.style = 1;
            all_ship_tracks = new List<ShipTrackData>();
        }

        public ShipTrackFile(System.DateTime baseDate, int utmZone) : this()
        {
            base_date = baseDate;
            utm_zone = utmZone;
        }

        public ShipTrackFile(ShipTrackLayer layer) : this()
        {
            ShipTrackData trk;
            base_date = layer.BaseDate;
            utm_zone = layer.UtmZone;
            name = layer.Name;
            track_gap = layer.Gap;
            // The boolean flag is stored as 1 or 0.
            show_vessel = layer.ShowVessel ? 1 : 0;
            show_past_days = layer.PastDays;
            show_future_days = layer.FutureDays;
            past_line.SetPen(layer.StylePast);
            future_line.SetPen(layer.StyleFuture);
            foreach (ShipInfo ship in layer.Model.PropWash.Ships)
            {
                trk = new ShipTrackData();
                trk.mmsi = ship.mmsi;
                // The ship's list is assigned, not copied, so later changes to ship.Tracks show up
                // here too.
                trk.ship_tracks = ship.Tracks;
                all_ship_tracks.Add(trk);
            }
        }
    }
}
