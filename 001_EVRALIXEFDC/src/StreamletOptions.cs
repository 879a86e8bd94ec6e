using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;


namespace EVRALIX.EFDC
{
    // ============================================================
    // StreamletOptions — the config surface for the particle ("streamlet") overlay on
    // a vector layer.
    //
    // Numeric ranges are clamped in the setters so a stale or mistyped settings
    // value can never drive an out-of-range render.
    // ============================================================
    public sealed class StreamletOptions
    {
        public const int ColorByUniform = -1;
        public const int ColorBySpeed = -2;
        public const int MinDensity = 1;
        public const int MaxDensity = 5000;
        public const int MinTrailLength = 2;
        public const int MaxTrailLength = 120;
        public const double MinDensityRatio = 1;
        public const double MaxDensityRatio = 32;
        public const double MinSpeedExponent = 0.2;
        public const double MaxSpeedExponent = 1;
        public const int RampSchemeDefault = -1;

        public StreamletOptions() { }

        // ---- Master enable -----------------------------------------------------

        /// <summary>Whether the streamlet overlay is on for this layer.</summary>
        public bool On { get; set; }

        // ---- Density & rate ----------------------------------------------------

        private int   m_density      = 250;
        /// <summary>
        /// These defaults match the fallbacks in ReadIniFile, so a file with no keys reproduces a
        /// freshly constructed object.
        /// </summary>
        private int   m_trailLength  = 20;
        private double m_lifeSeconds = 6;
        private double m_width       = 1.5;
        private double m_snapshotHold = 1.5;
        private double m_densityRatio = 1;
        private double m_speedExponent = 1;

        // ---- Colour ------------------------------------------------------------
        //
        // UseLayerColor is an explicit flag; ColorArgb is the user's own colour and is
        // kept when UseLayerColor is switched, so flipping back restores what was
        // picked.
        public bool UseLayerColor { get; set; } = true;
        public int  ColorArgb     { get; set; } = -1;

        // ShowStatic keeps the underlying plot visible while the particles animate
        // over it. When false, only the particles are drawn.
        public bool ShowStatic { get; set; } = true;

        // ---- Colour BY a quantity, and the ramp that maps it -------------------
        //
        // ColorBy  : what the colour means; ColorByUniform (-1) uses the single colour
        //            above, ColorBySpeed (-2) colours by speed.
        // RampScheme: the ColorRamp.ID of the ramp to use.
        // RampAutoRange / RampMin / RampMax:
        //            the range the ramp is stretched over, either automatic or typed.
        public int    ColorBy       { get; set; } = -1;
        public int    RampScheme    { get; set; } = -1;   // ColorRamp.ID of the ramp; -1 = the parameter's own
        public bool   RampAutoRange { get; set; } = true;
        public bool   ColorByReverse { get; set; } = false;
        public double RampMin       { get; set; }
        public double RampMax       { get; set; }

        /// <summary>Find the colour ramp with the given ID.</summary>
        ///
        /// <param name="id">The ramp's identifier, as stored in the settings file.</param>
        ///
        /// -1, and any ID that no longer names a ramp, return null.
        /// 
        public static ColorRamp FindRampScheme(int id)
        {
            // -1 returns null without scanning the ramps. RampSchemeDefault has that same value.
            if (id == -1) return null;
            // The ramps are scanned on every call, and the first ramp with a matching ID wins.
            foreach (ColorRamp ramp in ReflectionHelper.GetEnumerableOfType<ColorRamp>())
                if (ramp.ID == id) return ramp;
            return null;
        }

       
        // ---- Density & rate ----------------------------------------------------

        /// <summary>Total number of particles live at once. 1..5000.</summary>
        public int Density
        {
            get => m_density;
            set => m_density = Math.Clamp(value, MinDensity, MaxDensity);
        }

        /// <summary>Density multiplier, 1..32.</summary>
        public double DensityRatio
        {
            get => m_densityRatio;
            set => m_densityRatio = Math.Clamp(value, MinDensityRatio, MaxDensityRatio);
        }

        /// <summary>Particle speed; zero means the speed is not set explicitly.</summary>
        public double Speed { get; set; }

        /// <summary>Speed exponent, clamped to 0.2..1.</summary>
        public double SpeedExponent
        {
            get => m_speedExponent;
            set => m_speedExponent = Math.Clamp(value, MinSpeedExponent, MaxSpeedExponent);
        }

        /// <summary>True when Speed is positive.</summary>
        public bool HasSpeed => Speed > 0;

        /// <summary>Particle lifetime in seconds, at least 0.1.</summary>
        public double LifeSeconds
        {
            get => m_lifeSeconds;
            // The comparison sends zero, negatives and NaN all to 0.1.
            set => m_lifeSeconds = value > 0.1 ? value : 0.1;
        }

        /// <summary>2..120 recent path samples behind each moving particle.</summary>
        public int TrailLength
        {
            get => m_trailLength;
            set => m_trailLength = Math.Clamp(value, MinTrailLength, MaxTrailLength);
        }

        /// <summary>Seconds each saved time-series snapshot occupies in the streamlet sequence before the next one plays.</summary>
        public double SnapshotHoldSeconds
        {
            get => m_snapshotHold;
            // Zero is allowed. Negatives and NaN become 0.
            set => m_snapshotHold = value >= 0 ? value : 0;
        }



        /// <summary>Stroke width in screen pixels at the trail head.</summary>
        public double Width
        {
            get => m_width;
            // Any positive width is kept, even one below 0.1. Only zero, negatives and NaN become
            // 0.1.
            set => m_width = value > 0 ? value : 0.1;
        }

        /// <summary>Write the streamlet options as one key=value line per option.</summary>
        public void WriteIniFile(StreamWriter fo)
        {
            // Key names here must match those in the IniFile overload and in ReadIniFile, or the
            // saved values are not read back.
            fo.WriteLine($"Stream={On}");
            fo.WriteLine($"StreamDensity={Density}");
            fo.WriteLine($"StreamDensityRatio={DensityRatio}");
            fo.WriteLine($"StreamTrail={TrailLength}");
            fo.WriteLine($"StreamSpeed={Speed}");
            fo.WriteLine($"StreamExponent={SpeedExponent}");
            fo.WriteLine($"StreamLife={LifeSeconds}");
            fo.WriteLine($"StreamHold={SnapshotHoldSeconds}");
            fo.WriteLine($"StreamWidth={Width}");
            fo.WriteLine($"StreamColor={ColorArgb}");
            fo.WriteLine($"StreamUseLayerColor={UseLayerColor}");
            fo.WriteLine($"StreamStatic={ShowStatic}");
            fo.WriteLine($"StreamColorBy={ColorBy}");
            fo.WriteLine($"StreamColorByReverse={ColorByReverse}");
            fo.WriteLine($"StreamRampScheme={RampScheme}");
            fo.WriteLine($"StreamRampAutoRange={RampAutoRange}");
            fo.WriteLine($"StreamRampMin={RampMin}");
            fo.WriteLine($"StreamRampMax={RampMax}");

        }

        public void WriteIniFile(IniFile fi, string section)
        {
            fi.WriteBoolean(section, "Stream", On);
            fi.WriteInteger(section, "StreamDensity", Density);
            fi.WriteDouble(section, "StreamDensityRatio", DensityRatio);
            fi.WriteInteger(section, "StreamTrail", TrailLength);
            fi.WriteDouble(section, "StreamSpeed", Speed);
            fi.WriteDouble(section, "StreamExponent", SpeedExponent);
            fi.WriteDouble(section, "StreamLife", LifeSeconds);
            fi.WriteDouble(section, "StreamHold", SnapshotHoldSeconds);
            fi.WriteDouble(section, "StreamWidth", Width);
            fi.WriteInteger(section, "StreamColor", ColorArgb);
            fi.WriteBoolean(section, "StreamUseLayerColor", UseLayerColor);
            fi.WriteBoolean(section, "StreamStatic", ShowStatic);
            fi.WriteInteger(section, "StreamColorBy", ColorBy);
            fi.WriteBoolean(section, "StreamColorByReverse", ColorByReverse);
            fi.WriteInteger(section, "StreamRampScheme", RampScheme);
            fi.WriteBoolean(section, "StreamRampAutoRange", RampAutoRange);
            fi.WriteDouble(section, "StreamRampMin", RampMin);
            fi.WriteDouble(section, "StreamRampMax", RampMax);
        }

        public void ReadIniFile(IniFile fi, string section)
        {
            // Values are assigned through the setters, so out-of-range numbers from a file are
            // clamped on load.
            On = fi.ReadBoolean(section, "Stream", false);
            Density = fi.ReadInteger(section, "StreamDensity", 250);
            DensityRatio = fi.ReadDouble(section, "StreamDensityRatio", 1.0);
            TrailLength = fi.ReadInteger(section, "StreamTrail", 20);
            Speed = fi.ReadDouble(section, "StreamSpeed", 0);
            SpeedExponent = fi.ReadDouble(section, "StreamExponent", 1.0);
            LifeSeconds = fi.ReadDouble(section, "StreamLife", 6);
            SnapshotHoldSeconds = fi.ReadDouble(section, "StreamHold", 1.5);
            Width = fi.ReadDouble(section, "StreamWidth", 1.5);
            ColorArgb = fi.ReadInteger(section, "StreamColor", -1);
            // Must follow the ColorArgb read. A file without this key falls back to the layer
            // colour only when the stored colour is -1.
            UseLayerColor = fi.ReadBoolean(section, "StreamUseLayerColor", ColorArgb == -1);
            ShowStatic = fi.ReadBoolean(section, "StreamStatic", true);
            ColorBy = fi.ReadInteger(section, "StreamColorBy", ColorByUniform);
            ColorByReverse = fi.ReadBoolean(section, "StreamColorByReverse", false);
            RampScheme = fi.ReadInteger(section, "StreamRampScheme", RampSchemeDefault);
            RampAutoRange = fi.ReadBoolean(section, "StreamRampAutoRange", true);
            RampMin = fi.ReadDouble(section, "StreamRampMin", 0);
            RampMax = fi.ReadDouble(section, "StreamRampMax", 0);
        }

        //Shallow copy...
        public StreamletOptions Clone() => (StreamletOptions)MemberwiseClone();
    }
}
