/*
 * Track point carrying Pc, Vmax, Rmw, the translation velocity Vx/Vy, and B, which defaults to
 * 2.5. The other values default to -999 and are treated as unset. Vfm and Vfa derive speed and
 * heading from Vx and Vy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    public class CycloneTrackPoint : TrackPoint
    {
		[Category("Properties"), Description("Pc")]
		[JsonProperty("pc")]
		public float Pc { get; set; } = -999f;
		[Category("Properties"), Description("Vmax")]
		[JsonProperty("vmax")]
		public float Vmax { get; set; } = -999f;
		[Category("Properties"), Description("Rmw")]
		[JsonProperty("rmw")]
		public float Rmw { get; set; } = -999f;
		[Category("Properties"), Description("Vx")]
		[JsonProperty("vx")]
		public float Vx { get; set; } = -999f;
		[Category("Properties"), Description("Vy")]
		[JsonProperty("vy")]
		public float Vy { get; set; } = -999f;
        [Category("Properties"), Description("B")]
        [JsonProperty("b")]
        public float B { get; set; } = 2.5f;

        [JsonIgnore]
        public double Vfm 
        { 
            get 
            {
                if ((Vx > -999f) && (Vy > -999f))
                    return Math.Sqrt(Vx * Vx + Vy * Vy);
                else 
                    return double.NaN; 
            }
        }
        [JsonIgnore]
        public double Vfa
        {
            get
            {
                // Heading in degrees from +Y toward +X, wrapped to 0..360. Vx 0 with Vy 5 gives 0,
                // and Vx 5 with Vy 0 gives 90. Either component at -999 gives NaN.
                if ((Vx > -999f) && (Vy > -999f))
                    return (90.0 - Math.Atan2(Vy, Vx) * 180.0 / Math.PI + 360.0) % 360.0;
                else 
					return double.NaN;
			}
        }
    }
}
