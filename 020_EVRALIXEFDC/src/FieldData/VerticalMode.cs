/*
 * Describes how a field value is reduced vertically, either within the water column or within the
 * sediment bed. Each static factory property builds a fresh record with the matching kind, and
 * sometimes a layer, level or weights. Domain sorts the kinds into the two domains.
 * ToLegacyLayerOption and FromLegacyLayerOption convert to and from integer codes. Because the
 * same code means different kinds in each domain, decoding needs the domain, and codes that match
 * no kind are kept as a RawOption. ToLegacyLevel and ParseLevel carry the accompanying level
 * argument in the other direction.
 */
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Describes how a field product is reduced in the vertical direction.
    /// </summary>
    public sealed record VerticalMode
    {
        /// <summary>
        /// Sentinel code that converts to Unspecified and back in both directions, whatever the
        /// domain.
        /// </summary>
        public const int LegacyUnspecified = -999;

        /// <summary>
        /// A record created with new() and no initializer defaults to depth-averaged, not to
        /// Unspecified.
        /// </summary>
        public VerticalModeKind Kind { get; init; } = VerticalModeKind.DepthAveraged;

        /// <summary>
        /// Holds a layer number for the specific-layer kinds, and the unchanged legacy code for
        /// RawOption.
        /// </summary>
        public int Layer { get; init; }

        /// <summary>
        /// Meaningful only for the kinds listed in RequiresLevel, where it holds a depth, an
        /// elevation or a thickness.
        /// </summary>
        public float Level { get; init; }

        /// <summary>
        /// Used only by FlowWeighted and may be null. Record equality compares this list by
        /// reference, so two modes with equal weights in different lists are not equal.
        /// </summary>
        public IReadOnlyList<float> LayerWeights { get; init; }

        public static VerticalMode Unspecified => new()
        {
            Kind = VerticalModeKind.Unspecified
        };

        /// <summary>
        /// Keeps an undecodable code so that ToLegacyLayerOption returns exactly the same number.
        /// </summary>
        public static VerticalMode RawOption(int legacyLayerOption) => new()
        {
            Kind = VerticalModeKind.RawOption,
            Layer = legacyLayerOption
        };

        /// <summary>
        /// Resolves the vertical domain of a parameter based upon its category.
        /// Bed-layer parameters map to the sediment bed; all others to the water column.
        /// </summary>
        public static VerticalDomain DomainFor(Parameter.Parameter par)
        {
            // A null parameter yields NotApplicable, which makes FromLegacyLayerOption keep the
            // code as a RawOption.
            if (par == null)
            {
                return VerticalDomain.NotApplicable;
            }

            var paramGroup = par.Group;
            
            // Parameters in the sediment-bed group and the SBDLAYER parameter both decode codes
            // with the bed table. Everything else uses the water-column table.
            if (paramGroup == Common.Enums.Group.SedimentBed ||
                par.ID == Common.Enums.Parameters.SBDLAYER)
            {
                return VerticalDomain.SedimentBed;
            }

            return VerticalDomain.WaterColumn;
        }

        public static VerticalMode SpecificLayer(int layer) => new()
        {
            Kind = VerticalModeKind.SpecificLayer,
            Layer = layer
        };

        public static VerticalMode DepthAveraged => new()
        {
            Kind = VerticalModeKind.DepthAveraged
        };

        public static VerticalMode FixedDepth(float depth) => new()
        {
            Kind = VerticalModeKind.FixedDepth,
            Level = depth
        };

        public static VerticalMode FixedElevation(float elevation) => new()
        {
            Kind = VerticalModeKind.FixedElevation,
            Level = elevation
        };

        /// <summary>
        /// Weights default to null, and ToLegacyLevel then returns 0f for this mode.
        /// </summary>
        public static VerticalMode FlowWeighted(IReadOnlyList<float> weights = null) => new()
        {
            Kind = VerticalModeKind.FlowWeighted,
            LayerWeights = weights
        };

        public static VerticalMode AllLayers => new()
        {
            Kind = VerticalModeKind.AllLayers
        };

        public static VerticalMode MinAvgMax => new()
        {
            Kind = VerticalModeKind.MinAvgMax
        };

        public static VerticalMode BottomLayer => new()
        {
            Kind = VerticalModeKind.BottomLayer
        };

        public static VerticalMode BedSpecificLayer(int layer) => new()
        {
            Kind = VerticalModeKind.BedSpecificLayer,
            Layer = layer
        };

        public static VerticalMode BedLayerAveraged => new()
        {
            Kind = VerticalModeKind.BedLayerAveraged
        };

        public static VerticalMode BedTopLayer => new()
        {
            Kind = VerticalModeKind.BedTopLayer
        };

        public static VerticalMode BedAllLayers => new()
        {
            Kind = VerticalModeKind.BedAllLayers
        };

        public static VerticalMode BedBottomLayer => new()
        {
            Kind = VerticalModeKind.BedBottomLayer
        };

        public static VerticalMode BedMinAvgMax => new()
        {
            Kind = VerticalModeKind.BedMinAvgMax
        };

        public static VerticalMode BedFixedDepth(float depth) => new()
        {
            Kind = VerticalModeKind.BedFixedDepth,
            Level = depth
        };

        public static VerticalMode BedFractionThickness(float thickness) => new()
        {
            Kind = VerticalModeKind.BedFractionThickness,
            Level = thickness
        };

        public static VerticalMode BedMassThickness(float thickness) => new()
        {
            Kind = VerticalModeKind.BedMassThickness,
            Level = thickness
        };

        /// <summary>
        /// Represents the domain in which this vertical mode operates.
        /// </summary>
        public VerticalDomain Domain
        {
            get
            {
                // Unspecified and RawOption fall through to the default and report NotApplicable.
                switch (Kind)
                {
                    case VerticalModeKind.SpecificLayer:
                    case VerticalModeKind.DepthAveraged:
                    case VerticalModeKind.FixedDepth:
                    case VerticalModeKind.FixedElevation:
                    case VerticalModeKind.FlowWeighted:
                    case VerticalModeKind.AllLayers:
                    case VerticalModeKind.MinAvgMax:
                    case VerticalModeKind.BottomLayer:
                        return VerticalDomain.WaterColumn;

                    case VerticalModeKind.BedSpecificLayer:
                    case VerticalModeKind.BedLayerAveraged:
                    case VerticalModeKind.BedTopLayer:
                    case VerticalModeKind.BedAllLayers:
                    case VerticalModeKind.BedBottomLayer:
                    case VerticalModeKind.BedMinAvgMax:
                    case VerticalModeKind.BedFixedDepth:
                    case VerticalModeKind.BedFractionThickness:
                    case VerticalModeKind.BedMassThickness:
                        return VerticalDomain.SedimentBed;

                    default:
                        return VerticalDomain.NotApplicable;
                }
            }
        }

        public bool RequiresLevel => Kind == VerticalModeKind.FixedDepth ||
                                        Kind == VerticalModeKind.FixedElevation ||
                                        Kind == VerticalModeKind.BedFixedDepth ||
                                        Kind == VerticalModeKind.BedFractionThickness ||
                                        Kind == VerticalModeKind.BedMassThickness;

        /// <summary>
        /// A layer of 0, which is what code -1 decodes to, is not treated as a specific layer.
        /// </summary>
        public bool IsSpecificLayer => (Kind == VerticalModeKind.SpecificLayer || Kind == VerticalModeKind.BedSpecificLayer) && Layer > 0;

        /// <summary>
        /// Codes overlap between domains. For example, -2 is FixedDepth in the water column but
        /// BedTopLayer in the bed, so the caller must keep the domain to decode the code correctly.
        /// </summary>
        public int ToLegacyLayerOption()
        {
            switch (Kind)
            {
                case VerticalModeKind.Unspecified:
                    return LegacyUnspecified;
                case VerticalModeKind.SpecificLayer:
                    // Any non-positive layer is encoded as -1, so SpecificLayer(0) and
                    // SpecificLayer(-3) both become -1.
                    return Layer > 0 ? Layer : -1;
                case VerticalModeKind.DepthAveraged:
                    return 0;
                case VerticalModeKind.FixedDepth:
                    return -2;
                case VerticalModeKind.FixedElevation:
                    return -3;
                case VerticalModeKind.FlowWeighted:
                    return -4;
                case VerticalModeKind.AllLayers:
                    return -5;
                case VerticalModeKind.MinAvgMax:
                    return -6;
                case VerticalModeKind.BottomLayer:
                    return -7;
                case VerticalModeKind.BedSpecificLayer:
                    return Layer > 0 ? Layer : -1;
                case VerticalModeKind.BedLayerAveraged:
                    return 0;
                case VerticalModeKind.BedTopLayer:
                    return -2;
                case VerticalModeKind.BedAllLayers:
                    return -3;
                case VerticalModeKind.BedBottomLayer:
                    return -4;
                case VerticalModeKind.BedMinAvgMax:
                    return -5;
                case VerticalModeKind.BedFixedDepth:
                    return -6;
                case VerticalModeKind.BedFractionThickness:
                    return -7;
                case VerticalModeKind.BedMassThickness:
                    return -8;
                case VerticalModeKind.RawOption:
                    return Layer;
                default:
                    // Reached only by a kind value not listed in this switch.
                    throw new ArgumentOutOfRangeException(nameof(Kind), Kind, "Unhandled vertical mode.");
            }
        }

        /// <summary>
        /// Checks run in order: sentinel, missing domain, positive layer, -1, then the
        /// domain-specific table. For example, 4 in the bed domain gives BedSpecificLayer(4), and
        /// -8 in the water column matches no entry and ends as RawOption(-8).
        /// </summary>
        public static VerticalMode FromLegacyLayerOption(int layerOption, VerticalDomain domain, object level = null)
        {
            if (layerOption == LegacyUnspecified)
            {
                return Unspecified;
            }

            if (domain == VerticalDomain.NotApplicable)
            {
                return RawOption(layerOption);
            }

            if (layerOption > 0)
            {
                return domain == VerticalDomain.SedimentBed ? BedSpecificLayer(layerOption) : SpecificLayer(layerOption);
            }

            if (layerOption == -1)
            {
                // Maps -1 to layer 0, which ToLegacyLayerOption turns back into -1, so the code
                // round-trips.
                return domain == VerticalDomain.SedimentBed ? BedSpecificLayer(0) : SpecificLayer(0);
            }

            if (domain == VerticalDomain.SedimentBed)
            {
                switch (layerOption)
                {
                    case 0:
                        return BedLayerAveraged;
                    case -2:
                        return BedTopLayer;
                    case -3:
                        return BedAllLayers;
                    case -4:
                        return BedBottomLayer;
                    case -5:
                        return BedMinAvgMax;
                    case -6:
                        // The level argument is only read for these codes. Elsewhere it is
                        // ignored.
                        return BedFixedDepth(ParseLevel(level));
                    case -7:
                        return BedFractionThickness(ParseLevel(level));
                    case -8:
                        return BedMassThickness(ParseLevel(level));
                }
            }
            else
            {
                switch (layerOption)
                {
                    case 0:
                        return DepthAveraged;
                    case -2:
                        return FixedDepth(ParseLevel(level));
                    case -3:
                        return FixedElevation(ParseLevel(level));
                    case -4:
                        // Weights are taken only from a float[] level argument. Any other type
                        // yields null weights.
                        return FlowWeighted(ParseWeights(level));
                    case -5:
                        return AllLayers;
                    case -6:
                        return MinAvgMax;
                    case -7:
                        return BottomLayer;
                }
            }

            // Codes that are absent from the chosen domain's table are kept as they are instead of
            // raising an error.
            return RawOption(layerOption);
        }

        /// <summary>
        /// Provides the legacy "level" argument for this mode.
        /// </summary>
        public object ToLegacyLevel()
        {
            // Returns the level as a boxed float, which ParseLevel reads back directly.
            if (RequiresLevel)
            {
                return Level;
            }

            if (Kind == VerticalModeKind.FlowWeighted && LayerWeights != null)
            {
                // A float[] is returned as the same array. Any other list is copied into a new
                // array.
                return LayerWeights as float[] ?? System.Linq.Enumerable.ToArray(LayerWeights);
            }

            // Modes without a level or weights report 0f, which matches what ParseLevel returns
            // for null.
            return 0f;
        }

        /// <summary>
        /// Accepts null (giving 0), float, double (narrowed to float) and int directly. Any other
        /// object is converted with ToString and parsed, with 0f passed as the fallback.
        /// </summary>
        public static float ParseLevel(object level)
        {
            if (level == null)
            {
                return 0f;
            }

            if (level is float f)
            {
                return f;
            }
            
            if (level is double d)
            {
                return (float)d;
            }
            
            if (level is int i)
            {
                return i;
            }
            
            return Common.Parse.ParseFltSafe(level.ToString(), 0f, "");
        }

        private static IReadOnlyList<float> ParseWeights(object level)
        {
            // The "as" cast returns null for anything that is not a float[], including other float
            // lists.
            return level as float[];
        }
    }
}
