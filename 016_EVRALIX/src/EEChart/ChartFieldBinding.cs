using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;

namespace EVRALIX.EEChart
{
    /// <summary>
    /// One displayable parameter/field in a horizontal or vertical chart view: the bound model(s), the
    /// <see cref="Request"/> that selects the field, and the chart's display styling, with the INI round trip
    /// for all of it.
    /// </summary>
    public sealed class ChartFieldBinding
    {
        // ------------------------------------------------------------ inputs

        /// <summary>Default <c>ComposeType</c> value read for charts that carry no such key.</summary>
        private const int LegacyComposeTypeDefault = 2;

        // Chart legacy INI keys.
        private const string KeyName = "Name";
        /// <summary>
        /// These strings are the persisted key names, and changing one stops existing sections from
        /// being read back.
        /// </summary>
        private const string KeyType = "Type";
        private const string KeyVisible = "Visible";
        private const string KeyLegend = "Legend";
        private const string KeyPrecision = "Precision";
        private const string KeyColorRampPrefix = "ColorRamp.";
        private const string KeyOpacity = "Opacity";
        private const string KeyLayerUnits = "LayerUnits";
        private const string KeyDisplayUnitAbbr = "DisplayUnitAbbr";
        private const string KeyLine = "Line";
        private const string KeyMaskLine = "MaskLine";
        private const string KeyMaskBlockLine = "MaskBlockLine";
        private const string KeyBasePath = "BasePath";
        private const string KeySecondPath = "SecondPath";
        private const string KeyComposeType = "ComposeType";
        private const string KeyModelId = "ModelID";
        private const string KeyModelPath = "ModelPath";
        private const string KeyId = "ID";
        private const string KeyLabelFormat = "LabelFormat";
        private const string KeySelectable = "Selectable";
        private const string KeyEditable = "Editable";
        private const string KeyFixedTime = "FixedTime";
        private const string KeyTime = "Time";
        private const string KeyTimeId = "TimeId";
        private const string KeyUseTolerance = "UseTolerance";
        /// <summary>
        /// The spelling is part of the stored format, and sections already saved use it.
        /// </summary>
        private const string KeyToleranceWidth = "ToleraceWid";
        private const string KeyDataFile = "DataFile";
        private const string KeyLevel = "Level";
        private const string KeyFixedLayerWrite = "FixedLayer";
        private const string KeyFixedLayerRead = "FixedLayer "; // legacy files wrote a stray trailing space

        /// <summary>Layout key under which the model path of the chart's owning layout is stored.</summary>
        public const string LayoutModelPathKey = "LayoutModelPath";

        // ------------------------------------------------------------ data
        /// <summary>The (base/primary) model whose cells and parameter dataset this field reads.</summary>
        public Model Model { get; set; }

        /// <summary>The (optional) comparison model of a two-model composite; null for every other kind.</summary>
        public Model CompareModel { get; set; }

        /// <summary>True for the two-model case: a comparison model is bound.</summary>
        public bool IsComparison => CompareModel != null;

        /// <summary>
        /// True for a composite still waiting for its second model: no <see cref="CompareModel"/> is bound, but
        /// the binding has a legacy composite <see cref="LegacyLayerType"/> or a stored second-model path.
        /// </summary>
        public bool IsComparisonPending =>
            CompareModel == null &&
            (LegacyLayerType == LayerType.CompositeBase ||
             LegacyLayerType == LayerType.Comparison ||
             !string.IsNullOrEmpty(CompareModelPath));

        /// <summary>True for the vector-field parameter (Currents).</summary>
        public bool IsVectorField => Request.ParameterId == Parameters.Currents;

        /// <summary>The bound base parameter, resolved from <see cref="Model"/>.</summary>
        public Parameter Parameter => Model?.GetParameter(Request.ParameterId);

        /// <summary>The bound comparison-model parameter, resolved from <see cref="CompareModel"/>;
        /// null when no comparison model is bound.</summary>
        public Parameter CompareParameter => CompareModel?.GetParameter(Request.ParameterId);

        /// <summary>The bound parameter's group, or null with no parameter bound.</summary>
        public EVRALIX.Common.Enums.Group? Group => Parameter?.Group;

        /// <summary>The chart kind: a confirmed or pending composite is <see cref="ChartFieldKind.Comparison"/>;
        /// otherwise the block mask, particle tracking and oil-spill parameters have their own kinds, and
        /// everything else is <see cref="ChartFieldKind.Scalar"/>.</summary>
        public ChartFieldKind Kind
        {
            get
            {
                // Comparison is tested first, so a composite whose parameter is Block, particle
                // tracking or oil spill still reports Comparison and never takes the mask or
                // carrier paths.
                if (IsComparison || IsComparisonPending) return ChartFieldKind.Comparison;
                if (Request.ParameterId == Parameters.Block) return ChartFieldKind.Mask;
                if (Request.ParameterId == Parameters.ParticleTracking) return ChartFieldKind.ParticleTracking;
                if (Parameter?.Group == EVRALIX.Common.Enums.Group.OilSpill) return ChartFieldKind.OilSpill;
                return ChartFieldKind.Scalar;
            }
        }

        // ------------------------------------------------------------ settings
        /// <summary>Legend colour for dry cells: the colour ramp's missing-value colour.</summary>
        public System.Drawing.Color DryCellColor => ColorRamp.MissingColor;

        /// <summary>The block-line pen of a mask chart. For the mask kind an unset pen is created on first
        /// read as a thick black dashed pen; for every other kind the stored value is returned as is.</summary>
        public Pen BlockLine
        {
            get
            {
                // The kind is checked on every read. A pen created while the binding was a mask
                // stays in the field and is still returned after the kind changes.
                if (Kind != ChartFieldKind.Mask) return m_blockLine;
                // The default pen is created once and kept, so later reads return the same Pen
                // instance.
                return m_blockLine ??= new Pen(System.Drawing.Color.Black, 5f)
                {
                    DashStyle = System.Drawing.Drawing2D.DashStyle.Dash,
                };
            }
            set => m_blockLine = value;
        }
        private Pen m_blockLine;

        /// <summary>Persisted chart "level" setting; when set, the persisted request's vertical mode is
        /// written with level 1.</summary>
        public bool ShowElevationGuides { get; set; }

        /// <summary>Output display units. Null = fall back to the DO option or the bound parameter's
        /// display units.</summary>
        public EVRALIX.Common.UnitConversion.Units DisplayUnits { get; set; }

        /// <summary>INI round-trip layer-type code (<c>Type</c> key).</summary>
        public LayerType LegacyLayerType { get; set; } = LayerType.Contour;

        /// <summary>Whether the chart is pinned to a fixed time.</summary>
        public bool FixedTime { get; set; }

        /// <summary>Whether the chart is pinned to a fixed layer.</summary>
        public bool FixedLayer { get; set; }

        /// <summary>The pinned time.</summary>
        public double Time { get; set; }

        /// <summary>The pinned time index.</summary>
        public int TimeIdx { get; set; }

        /// <summary>Particle/oil tolerance opt-in, passed on to the request when <see cref="ToleranceWidth"/> is positive.</summary>
        public bool UseTolerance { get; set; }

        /// <summary>Tolerance width; only used when <see cref="UseTolerance"/> is true.</summary>
        public float ToleranceWidth { get; set; }

        // ------------------------- round-trip metadata
        /// <summary>The originating layer's id (<c>ID</c> key), preserved for round trips.</summary>
        public int LayerId { get; set; }

        /// <summary>The originating layer's <c>Selectable</c> flag, preserved for round trips.</summary>
        public bool IsSelectable { get; set; }

        /// <summary>The originating layer's <c>Editable</c> flag, preserved for round trips.</summary>
        public bool IsEditable { get; set; }

        /// <summary>The originating layer's <c>UserChanged</c> flag; set to true for charts read from an INI
        /// section.</summary>
        public bool IsUserChanged { get; set; }

        /// <summary>True when this chart carries its own display-unit abbreviation.</summary>
        public bool HasDisplayUnitOverride => !string.IsNullOrEmpty(DisplayUnitAbbr);

        /// <summary>The display units to format values in: a chart-level abbreviation override wins (falling
        /// back to the bound parameter's display units when the abbreviation is unknown), else this chart's own
        /// <see cref="DisplayUnits"/>, else the DO option's units, else the bound parameter's display units.</summary>
        public EVRALIX.Common.UnitConversion.Units GetEffectiveDisplayUnits()
        {
            if (HasDisplayUnitOverride)
            {
                var override_ = EVRALIX.Common.UnitConversion.Units.GetUnits(DisplayUnitAbbr);
                // An abbreviation absent from the unit tables degrades to the bound parameter's own selection.
                return override_ ?? Parameter?.DisplayUnits;
            }
            return DisplayUnits ?? DoOptionUnits() ?? Parameter?.DisplayUnits;
        }

        /// <summary>
        /// Units picked by the DO option from the request's WQOption and DOCutoff. Every other
        /// parameter gets null, and so does a null parameter.
        /// </summary>
        private Units DoOptionUnits()
        {
            if (Parameter?.ID != Parameters.DischargedOxygen)
            {
                return null;
            }
            Units[] doUnits = null;
            EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen.GetDoOpt(Request.WQOption, Request.DOCutoff, out doUnits);
            // A null or empty unit array yields null, so callers fall through to their next unit
            // source.
            return (doUnits?.Length ?? 0) > 0 ? doUnits[0] : null;
        }

        /// <summary>The units the fetched values are in: a selected tracer class's own unit, else the DO
        /// option's units, else the bound parameter's model units.</summary>
        public Units GetModelUnits()
        {
            var parameter = Parameter;
            // ClassOption is 1-based. 0 means no class is selected, and 2 reads Classes[1]. A
            // value above ClassCount, a disabled module, or a class without a unit falls back to
            // the DO option or the model units.
            if (parameter?.ID == Parameters.SimulatedTracers && Request.ClassOption > 0 &&
                Model?.TracerModule is { Enabled: true } tracerModule &&
                Request.ClassOption <= tracerModule.ClassCount &&
                tracerModule.Classes[Request.ClassOption - 1].Unit is Units unit)
            {
                return unit;
            }
            return DoOptionUnits() ?? parameter?.ModelUnits;
        }

        /// <summary>Converts a model-unit magnitude to the effective display units (no-op when either unit is
        /// missing).</summary>
        public double ToDisplay(double modelValue)
        {
            var display = GetEffectiveDisplayUnits();
            var model = GetModelUnits();
            return display == null || model == null
                ? modelValue
                : Units.Convert(modelValue, model, display);
        }

        /// <summary>
        /// Combines two fetched line matrices cell by cell with <see cref="CompareOp"/>, over the smaller of the
        /// two shapes. Either input null or empty returns null.
        /// </summary>
        public float[][] Combine(float[][] baseData, float[][] compareData)
        {
            if (baseData == null || baseData.Length < 1)
            {
                return null;
            }
            if (compareData == null || compareData.Length < 1)
            {
                return null;
            }
            // Rows and columns come from the shorter input, and columns only from row 0 of each,
            // so every row of both inputs must be at least cols long or indexing throws.
            int rows = Math.Min(baseData.Length, compareData.Length);
            int cols = Math.Min(baseData[0].Length, compareData[0].Length);
            // The result keeps the base row count: with base 5×4 and compare 3×6, rows 0–2 hold 4
            // combined values each and rows 3–4 stay all zero.
            var combined = new float[baseData.Length][];
            for (int r = 0; r < combined.Length; r++)
            {
                combined[r] = new float[cols];
            }
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    combined[r][c] = Apply(CompareOp, baseData[r][c], compareData[r][c]);
                }
            }
            return combined;
        }

        /// <summary>
        /// Three-dimensional twin of <see cref="Combine(float[][],float[][])"/>. The result keeps the base
        /// raster's shape; cells without a counterpart in the compare raster stay zero.
        /// </summary>
        public float[][][] Combine(float[][][] baseData, float[][][] compareData)
        {
            if (baseData == null || baseData.Length < 1 || compareData == null || compareData.Length < 1)
            {
                return null;
            }

            // Keep the base model's time/layer shape and index the compare raster only where both have data.
            int times = baseData.Length;
            var combined = new float[times][][];
            for (int time = 0; time < times; time++)
            {
                // A null base slice becomes an empty array, so nulls in the base raster never
                // throw.
                int layers = baseData[time]?.Length ?? 0;
                combined[time] = new float[layers][];
                for (int layer = 0; layer < layers; layer++)
                {
                    int cells = baseData[time][layer]?.Length ?? 0;
                    combined[time][layer] = new float[cells];
                    // A time or layer the compare raster lacks, or a null compare slice, leaves
                    // these cells at zero rather than at the base value.
                    if (time >= compareData.Length || compareData[time] == null ||
                        layer >= compareData[time].Length)
                    {
                        continue;
                    }

                    var compare = compareData[time][layer];
                    if (compare == null)
                    {
                        continue;
                    }
                    // Cells past the compare row's end stay zero: with 10 base cells and 7 compare
                    // cells, cells 7–9 are zero.
                    int usable = Math.Min(cells, compare.Length);
                    for (int cell = 0; cell < usable; cell++)
                    {
                        combined[time][layer][cell] =
                            Apply(CompareOp, baseData[time][layer][cell], compare[cell]);
                    }
                }
            }
            return combined;
        }

        /// <summary>
        /// Minuend is base minus compare and Subtrahend is compare minus base, so base 2 and
        /// compare 5 give -3 and 3. Division follows float rules: a zero divisor yields infinity or
        /// NaN and does not throw. Hypot squares in float, so 3 and 4 give 5, but a magnitude above
        /// about 1.8e19 becomes infinity before the square root. Any operator outside the listed
        /// ones yields 0.
        /// </summary>
        private static float Apply(ChartCompareOp op, float baseValue, float compareValue) => op switch
        {
            ChartCompareOp.Addition => baseValue + compareValue,
            ChartCompareOp.Minuend => baseValue - compareValue,
            ChartCompareOp.Subtrahend => compareValue - baseValue,
            ChartCompareOp.Multiplication => baseValue * compareValue,
            ChartCompareOp.Dividend => baseValue / compareValue,
            ChartCompareOp.Divisor => compareValue / baseValue,
            ChartCompareOp.Hypot => (float) Math.Sqrt(compareValue * compareValue + baseValue * baseValue),
            _ => 0f,
        };


        // ----------------------------------------------------- carrier path

        /// <summary>True for the two special kinds the carrier drawables serve — Particle Tracking and
        /// Oil Spill.</summary>
        public bool RendersThroughCarrier =>
            Kind == ChartFieldKind.ParticleTracking || Kind == ChartFieldKind.OilSpill;

        /// <summary>
        /// Fetches the field through <see cref="ViewLayerBinding.BindProfile"/>, reusing (or building) the
        /// chart's cached carrier layer. Particle tracking returns one single-count row per cell from the
        /// particle layer's data; every other kind returns the values of the fetched vertical profile set.
        /// </summary>
        /// <param name="model">The model to fetch from.</param>
        /// <param name="carrier">The chart's cached carrier handle — built on first use, reused afterwards.</param>
        /// <param name="time">The time to fetch at.</param>
        /// <param name="cells">The cell set to fetch for.</param>
        /// <param name="extractLine">The cut-line geometry, passed on as the request's tolerance line.</param>
        public float[][] BuildCarrier(Model model, ref EFDC_Layer carrier,
            TimeRef time, IReadOnlyList<Cell> cells, IReadOnlyList<Point3D> extractLine)
        {
            if (model == null)
            {
                return null;
            }

            var parameter = model.GetParameter(Request.ParameterId);
            if (parameter == null)
            {
                return null;
            }

            // A carrier of the wrong kind is dropped and rebuilt.
            if (Kind == ChartFieldKind.ParticleTracking && carrier is not LPTLayer)
            {
                carrier = null;
            }
            if (Kind == ChartFieldKind.OilSpill && carrier is not EE_Surface_Oil)
            {
                carrier = null;
            }

            // The with-expression builds a copy, so the stored Request never gains the tolerance
            // or line. UseTimeRelease is read from the carrier before binding, so it is false when
            // the carrier was just dropped or not yet built. Tolerance is sent only with the
            // opt-in set and a positive width, so a width of 0 sends none.
            var request = Request with
            {
                UseTimeRelease = carrier is LPTLayer lpt && lpt.UseTimeRelease,
                Tolerance = UseTolerance && ToleranceWidth > 0f ? ToleranceWidth : (float?)null,
                ToleranceLine = extractLine,
            };

            // The returned layer replaces the caller's cached carrier through the ref parameter,
            // so the next call reuses it.
            carrier = ViewLayerBinding.BindProfile(model, request, time, cells, carrier, out var product, 0);

            // The oil-spill and scalar kinds both read the profile set, and a product of any other
            // type yields null.
            return Kind switch
            {
                ChartFieldKind.ParticleTracking => (carrier as LPTLayer)?.Data is { } rawCounts
                    // The particle layer's data is one count per cell; promote each to its own one-element row.
                    ? rawCounts.Select(count => new[] { count }).ToArray()
                    : null,
                _ => (product as VerticalProfileSet)?.Values,
            };
        }


        /// <summary>Copy for history/undo (the <see cref="Request"/> is shared; pens and ramp are cloned).</summary>
        public ChartFieldBinding Copy() => new()
        {
            Model = Model,
            CompareModel = CompareModel,
            CompareOp = CompareOp,
            CompareSameGrid = CompareSameGrid,
            BaseModelPath = BaseModelPath,
            CompareModelPath = CompareModelPath,
            ModelPath = ModelPath,
            Request = Request,
            Name = Name,
            IsVisible = IsVisible,
            IsLegendOn = IsLegendOn,
            Format = Format,
            ColorRamp = CopyRamp(ColorRamp),
            LineStyle = ClonePen(LineStyle) ?? new Pen(System.Drawing.Color.Black, 1f),
            LineStemStyle = ClonePen(LineStemStyle) ?? new Pen(System.Drawing.Color.Green, 1.5f),
            LineLeavesStyle = ClonePen(LineLeavesStyle) ?? new Pen(System.Drawing.Color.Green, 2f),
            BlockLine = ClonePen(BlockLine),
            LayerUnits = LayerUnits,
            DataFile = DataFile,
            ShowElevationGuides = ShowElevationGuides,
            DisplayUnitAbbr = DisplayUnitAbbr,
            DisplayUnits = DisplayUnits,
            LegacyLayerType = LegacyLayerType,
            FixedTime = FixedTime,
            FixedLayer = FixedLayer,
            Time = Time,
            TimeIdx = TimeIdx,
            UseTolerance = UseTolerance,
            ToleranceWidth = ToleranceWidth,
            LayerId = LayerId,
            LabelFormat = LabelFormat,
            IsSelectable = IsSelectable,
            IsEditable = IsEditable,
            IsUserChanged = IsUserChanged,
        };

        /// <summary>
        /// Only colour, width and dash style carry over; every other pen setting reverts to the Pen
        /// default. Copy replaces a null line, stem or leaves pen with its default pen, while a
        /// null BlockLine stays null unless the binding is a mask.
        /// </summary>
        private static Pen ClonePen(Pen pen) =>
            pen is null ? null : new Pen(pen.Color, pen.Width) { DashStyle = pen.DashStyle };
        /// <summary>Copies a <see cref="ColorRamp"/> (settings, colours and the blend arrays).</summary>
        private static ColorRamp CopyRamp(ColorRamp source)
        {
            // A null source still yields a fresh ramp, so a copied binding never has a null
            // ColorRamp.
            var copy = new ColorRamp();
            if (source == null)
            {
                return copy;
            }
            copy.UpdateSetting(source);
            copy.Type = source.Type;
            copy.MissingColor = source.MissingColor;
            copy.UnderColor = source.UnderColor;
            copy.OverColor = source.OverColor;
            ColorBlend blend = source.ColorBlend;
            // The blend arrays are cloned so that editing the copy's gradient leaves the source's
            // untouched. A blend missing either array keeps the new ramp's own blend.
            if (blend?.Colors != null && blend.Positions != null)
            {
                copy.ColorBlend = new ColorBlend(blend.Colors.Length)
                {
                    Colors = (System.Drawing.Color[]) blend.Colors.Clone(),
                    Positions = (float[]) blend.Positions.Clone(),
                };
            }
            return copy;
        }

        // -------------------------------------------------------------- INI
        /// <summary>
        /// Reads one chart field back from an INI section. With a model, the section must name a
        /// <c>ParameterID</c> the model knows, otherwise null is returned; the request itself is read through
        /// <see cref="FieldRequestIni"/>, bounded by that parameter's class and layer counts.
        /// </summary>
        public static ChartFieldBinding ReadIniFile(IniFile fi, string section,
            Model model, VerticalDomain domain)
        {
            Parameter parameter = null;
            // Without a model no ParameterID is required, and int.MaxValue leaves the request's
            // class and layer counts unbounded.
            var classes = int.MaxValue;
            var layers = int.MaxValue;
            if (model != null)
            {
                // A missing ParameterID key reads as 0 and rejects the section.
                var parameterId = (Parameters) fi.ReadInteger(section, "ParameterID", 0);
                if (parameterId == 0)
                {
                    return null;
                }
                parameter = model.GetParameter(parameterId);
                if (parameter == null)
                {
                    return null;
                }
                classes = parameter.Classes;
                layers = parameter.Layers;
            }
            
            var request = FieldRequestIni.Read(fi, section, domain, classes, layers);
            if (request == null)
            {
                return null;
            }

            var binding = new ChartFieldBinding
            {
                Model = model,
                Request = request,
                Name = fi.ReadString(section, KeyName, ""),
                LegacyLayerType = (LayerType) fi.ReadInteger(section, KeyType, 0),
                IsLegendOn = fi.ReadBoolean(section, KeyLegend, false),
                IsVisible = fi.ReadBoolean(section, KeyVisible, false),
                Format = fi.ReadString(section, KeyPrecision, ""),
                LayerUnits = fi.ReadString(section, KeyLayerUnits, ""),
                DataFile = fi.ReadString(section, KeyDataFile, ""),
                DisplayUnitAbbr = fi.ReadString(section, KeyDisplayUnitAbbr, ""),
                ShowElevationGuides = Convert.ToInt32(fi.ReadDouble(section, KeyLevel, 0.0)) == 1,
                LineStyle = fi.ReadPen(section, KeyLine), // null when absent
                LayerId = fi.ReadInteger(section, KeyId, 0),
                IsEditable = fi.ReadBoolean(section, KeyEditable, false),
                IsSelectable = fi.ReadBoolean(section, KeySelectable, false),
                LabelFormat = fi.ReadString(section, KeyLabelFormat, "F3"),
                FixedTime = fi.ReadBoolean(section, KeyFixedTime, false),
                FixedLayer = fi.ReadBoolean(section, KeyFixedLayerRead, false),
                IsUserChanged = true,
            };
            // The cast keeps only the low byte in an unchecked context, so a stored 300 becomes
            // 44.
            binding.ColorRamp.Opacity = (byte) fi.ReadInteger(section, KeyOpacity, 255);
            binding.ColorRamp.ReadIniFile(fi, section, KeyColorRampPrefix);
            binding.BaseModelPath = fi.ReadString(section, KeyBasePath, "");
            // The composite paths must be read before the Kind tests below, because a non-empty
            // SecondPath makes the chart a Comparison and then its mask and tolerance keys are not
            // read.
            binding.CompareModelPath = fi.ReadString(section, KeySecondPath, "");
            // A section without ComposeType gets LegacyComposeTypeDefault, not the Subtrahend
            // default of the property.
            binding.CompareOp = (ChartCompareOp) fi.ReadInteger(section, KeyComposeType, LegacyComposeTypeDefault);
            binding.ModelPath = fi.ReadString(section, KeyModelPath, "");

            // Kind-conditional keys: only a Mask chart carries mask-line styling, and only a tracking or
            // oil-spill chart carries a tolerance.
            if (binding.Kind == ChartFieldKind.Mask)
            {
                // For a mask chart this replaces the Line pen read above, and an absent MaskLine
                // key leaves LineStyle null.
                binding.LineStyle = fi.ReadPen(section, KeyMaskLine);
                // A null read here does not last. On a mask binding, BlockLine recreates the
                // default dashed pen the next time it is read.
                binding.BlockLine = fi.ReadPen(section, KeyMaskBlockLine);
            }
            // Without a model, Parameter is null, so an oil-spill section reads as Scalar and
            // skips its tolerance keys. Particle tracking is recognised from the request id alone
            // and still reads them.
            if (binding.Kind == ChartFieldKind.ParticleTracking)
            {
                binding.UseTolerance = fi.ReadBoolean(section, KeyUseTolerance, false);
                // Particle tracking reads the width as an integer with tolerance off by default.
                // Oil spill reads it as a double with tolerance on by default.
                binding.ToleranceWidth = fi.ReadInteger(section, KeyToleranceWidth, 0);
            }
            else if (binding.Kind == ChartFieldKind.OilSpill)
            {
                binding.UseTolerance = fi.ReadBoolean(section, KeyUseTolerance, true);
                binding.ToleranceWidth = (float) fi.ReadDouble(section, KeyToleranceWidth, 0.0);
            }

            return binding;
        }

        /// <summary>
        /// Resolves the bound models from the stored paths. A comparison binds both stored models only when
        /// both folders exist and both share <paramref name="active"/>'s grid. Any other kind uses
        /// <paramref name="active"/>, unless a layout model path is given and the stored <see cref="ModelPath"/>
        /// resolves to a different model than the layout's one that shares the active grid.
        /// </summary>
        public void ResolveModels(ModelManager manager, Model active, string layoutModelPath)
        {
            // A comparison keeps its current Model and CompareModel when either folder is missing
            // or either grid differs from active's, and it never falls back to active.
            if (Kind == ChartFieldKind.Comparison)
            {
                if (Directory.Exists(BaseModelPath) && Directory.Exists(CompareModelPath))
                {
                    var baseModel = manager.FindModel(BaseModelPath);
                    var compareModel = manager.FindModel(CompareModelPath);
                    if (active.HasSameGrid(baseModel) && active.HasSameGrid(compareModel))
                    {
                        Model = baseModel;
                        CompareModel = compareModel;
                    }
                }
                return;
            }

            // Without a layout model path the stored ModelPath is ignored.
            if (string.IsNullOrWhiteSpace(layoutModelPath))
            {
                Model = active;
                return;
            }
            var resolved = string.IsNullOrWhiteSpace(ModelPath) ? null : manager.FindModel(ModelPath);
            // A stored path that resolves to the layout's own model is treated as if there were
            // none, and falls back to active.
            bool isLayoutModel = resolved != null && ReferenceEquals(resolved, manager.FindModel(layoutModelPath));
            // active is dereferenced whenever the stored path resolves, so it must be non-null
            // then.
            Model = resolved != null && !isLayoutModel && active.HasSameGrid(resolved) ? resolved : active;
        }

        /// <summary>Writes this binding as an INI section: the persisted request through
        /// <see cref="FieldRequestIni"/>, the chart's display styling, the kind-conditional mask keys, the
        /// composite paths for a comparison, and the bound model's id and path.</summary>
        public void WriteIniFile(IniFile fi, string section)
        {
            FieldRequestIni.Write(fi, section, PersistedRequest());
            
            fi.WriteString(section, KeyName, Name);
            fi.WriteString(section, KeyDataFile, DataFile);
            fi.WriteInteger(section, KeyType, (int) LegacyLayerType);
            fi.WriteBoolean(section, KeyVisible, IsVisible);
            fi.WriteBoolean(section, KeyLegend, IsLegendOn);
            fi.WriteString(section, KeyPrecision, Format);
            fi.WriteString(section, KeyLayerUnits, LayerUnits);
            fi.WriteString(section, KeyDisplayUnitAbbr, DisplayUnitAbbr);
            fi.WriteInteger(section, KeyOpacity, ColorRamp?.Opacity ?? 255);
            ColorRamp?.WriteIniFile(fi, section, KeyColorRampPrefix);
            if (LineStyle != null)
            {
                fi.WritePen(section, KeyLine, LineStyle);
            }

            if (Kind == ChartFieldKind.Mask)
            {
                if (LineStyle != null)
                {
                    // A mask writes its line pen under both Line and MaskLine, and reading a mask
                    // section takes MaskLine last.
                    fi.WritePen(section, KeyMaskLine, LineStyle);
                }
                if (BlockLine != null)
                {
                    fi.WritePen(section, KeyMaskBlockLine, BlockLine);
                }
            }

            if (Kind == ChartFieldKind.Comparison)
            {
                // A bound model records its WorkPath here, while ModelPath below records
                // originalFolder. ResolveModels checks these composite paths with Directory.Exists
                // before using them.
                fi.WriteString(section, KeyBasePath, BasePathToWrite());
                fi.WriteString(section, KeySecondPath, ComparePathToWrite());
                fi.WriteInteger(section, KeyComposeType, (int) CompareOp);
            }

            // With no bound model no ModelPath key is written, so a later ResolveModels gets an
            // empty path and binds the active model.
            if (Model != null)
            {
                fi.WriteString(section, KeyModelId, Model.RunID);
                fi.WriteString(section, KeyModelPath, Model.originalFolder);
            }
        }

        /// <summary>Writes this binding as a view-layer style INI section: layer identity and display keys,
        /// then (with a bound parameter) the persisted request, the bound model, the time settings, display
        /// styling and the kind-conditional keys.</summary>
        public void WriteIniFile(StreamWriter fo, string section)
        {
            // Identity + view-layer keys; some are fixed values kept for round-trip fidelity with the legacy
            // chart format.
            fo.WriteLine("[{0}]", section);
            fo.WriteLine("{0}={1}", KeyId, LayerId);
            fo.WriteLine("{0}={1}", KeyName, Name);
            // ReadIniFile in this class reads none of these fixed keys back.
            fo.WriteLine("Shading={0}", 0);
            fo.WriteLine("{0}={1}", KeyType, (int) LegacyLayerType);
            fo.WriteLine("Active={0}", true);
            fo.WriteLine("{0}={1}", KeyEditable, IsEditable);
            fo.WriteLine("Labeled={0}", false);
            fo.WriteLine("{0}={1}", KeyLegend, IsLegendOn);
            fo.WriteLine("Marker={0}", false);
            fo.WriteLine("ShowLine={0}", false);
            fo.WriteLine("{0}={1}", KeySelectable, IsSelectable);
            fo.WriteLine("Selected={0}", false);
            fo.WriteLine("Smooth={0}", false);
            fo.WriteLine("{0}={1}", KeyVisible, IsVisible);
            fo.WriteLine("FileName={0}", "");
            fo.WriteLine("Size={0}", 3);
            fo.WriteLine("{0}={1}", KeyLabelFormat, LabelFormat);
            ColorRamp?.WriteIniFile(fo, "ColorRamp");
            if (LineStyle != null)
            {
                IniWriter.WritePen(fo, KeyLine, LineStyle);
            }

            // Without a bound parameter the section ends here, with no request, model, time,
            // tolerance or composite keys.
            if (Parameter == null)
            {
                return;
            }

            FieldRequestIni.Write(fo, PersistedRequest());

            if (Model != null)
            {
                fo.WriteLine("{0}={1}", KeyModelId, Model.RunID);
                fo.WriteLine("{0}={1}", KeyModelPath, Model.originalFolder);
            }

            fo.WriteLine("{0}={1}", KeyFixedTime, FixedTime);
            fo.WriteLine("{0}={1}", KeyTime, Time);
            fo.WriteLine("{0}={1}", KeyTimeId, TimeIdx);
            fo.WriteLine("{0}={1}", KeyFixedLayerWrite, FixedLayer);
            fo.WriteLine("{0}={1}", KeyPrecision, Format);
            fo.WriteLine("{0}={1}", KeyLayerUnits, LayerUnits);
            fo.WriteLine("{0}={1}", KeyDataFile, DataFile);
            fo.WriteLine("{0}={1}", KeyDisplayUnitAbbr, DisplayUnitAbbr);
            fo.WriteLine("{0}={1}", KeyOpacity, ColorRamp?.Opacity ?? 255);
            if (LineStyle != null)
            {
                IniWriter.WritePen(fo, KeyLine, LineStyle);
            }

            if (Kind == ChartFieldKind.Mask)
            {
                if (LineStyle != null)
                {
                    IniWriter.WritePen(fo, KeyMaskLine, LineStyle);
                }
                if (BlockLine != null)
                {
                    IniWriter.WritePen(fo, KeyMaskBlockLine, BlockLine);
                }
            }

            if (Kind == ChartFieldKind.ParticleTracking || Kind == ChartFieldKind.OilSpill)
            {
                fo.WriteLine("{0}={1}", KeyToleranceWidth, ToleranceWidth);
                fo.WriteLine("{0}={1}", KeyUseTolerance, UseTolerance);
            }

            if (Kind == ChartFieldKind.Comparison)
            {
                fo.WriteLine("{0}={1}", KeyBasePath, BasePathToWrite());
                fo.WriteLine("{0}={1}", KeySecondPath, ComparePathToWrite());
                fo.WriteLine("{0}={1}", KeyComposeType, (int) CompareOp);
            }
        }

        /// <summary>
        /// The request a chart section persists: <see cref="Request"/> as is, or — when
        /// <see cref="ShowElevationGuides"/> is set and the vertical mode does not already require a level —
        /// with its vertical mode's level set to 1.
        /// </summary>
        private FieldRequest PersistedRequest() =>
            ShowElevationGuides && Request.Vertical != null && !Request.Vertical.RequiresLevel
                ? Request with
                {
                    Vertical = Request.Vertical with { Level = 1f },
                }
                : Request;

        // ---------------------------------------------------------- bridge
        /// <summary>
        /// Builds the chart binding that represents one of a model's view layers: the request is derived from
        /// the layer and its parameter, the display settings and time settings are copied, the colour ramp and
        /// line pen are cloned, and a composite layer also carries its comparison model, operator and paths.
        /// </summary>
        public static ChartFieldBinding FromLayer(EFDC_Layer layer, Model model = null)
        {
            var parameter = layer.Parameter;
            // An explicit model overrides the layer's own, and for a composite the base layer's
            // model overrides both.
            var resolvingModel = model ?? layer.Model;
            var binding = new ChartFieldBinding
            {
                Model = resolvingModel,
                Request = FieldRequest.FromLayer(layer, parameter?.ID ?? 0, VerticalMode.DomainFor(parameter)),
                Name = layer.Name,
                IsVisible = layer.IsVisible,
                IsLegendOn = layer.IsLegendOn,
                Format = layer.Format,
                LayerUnits = layer.LayerUnits,
                DataFile = layer.DataFile,
                DisplayUnitAbbr = layer.DisplayUnitAbbr,
                LegacyLayerType = layer.Type,
                LayerId = layer.ID,
                LabelFormat = layer.LabelFormat,
                IsSelectable = layer.IsSelectable,
                IsEditable = layer.IsEditable,
                IsUserChanged = layer.IsUserChanged,
                FixedTime = layer.FixedTime,
                FixedLayer = layer.FixedLayer,
                Time = layer.Time,
                TimeIdx = layer.TimeIdx,
            };
            if (layer.ColorRamp != null)
            {
                binding.ColorRamp = CopyRamp(layer.ColorRamp);
            }
            if (layer.LineStyle != null)
            {
                // Only colour, width and dash style are carried into the binding's pen.
                binding.LineStyle = new Pen(layer.LineStyle.Color, layer.LineStyle.Width)
                {
                    DashStyle = layer.LineStyle.DashStyle,
                };
            }

            if (layer is CompositeLayer composite)
            {
                // A missing secondary layer leaves CompareModel null. The binding then counts as a
                // pending comparison only through the stored SecondPath or the layer type.
                binding.CompareModel = composite.SecondaryLayer?.Model;
                binding.CompareOp = (ChartCompareOp)composite.Kind;
                binding.CompareSameGrid = composite.SameGrid;
                binding.BaseModelPath = composite.BasePath;
                binding.CompareModelPath = composite.SecondPath;
                
                // The composite's base layer model, when present, is the primary model.
                if (composite.BaseLayer?.Model != null)
                {
                    binding.Model = composite.BaseLayer.Model;
                }
            }

            return binding;
        }

        /// <summary>
        /// The composite's base/primary path to record: the bound <see cref="Model"/>'s work path when
        /// present, else the raw <see cref="BaseModelPath"/>.
        /// </summary>
        private string BasePathToWrite() => Model != null ? Model.WorkPath : BaseModelPath;

        /// <summary>The composite's compared path to record: the bound <see cref="CompareModel"/>'s work path
        /// when present, else the raw <see cref="CompareModelPath"/>.</summary>
        private string ComparePathToWrite() => CompareModel != null ? CompareModel.WorkPath : CompareModelPath;

        /// <summary>The chart name, or the parameter id when no name is set.</summary>
        public override string ToString() =>
            !string.IsNullOrEmpty(Name) ? Name : Request.ParameterId.ToString();

        // ------------------------------------------------------------- props
        /// <summary>The combining operator of a two-model composite.</summary>
        public ChartCompareOp CompareOp { get; set; } = ChartCompareOp.Subtrahend;

        /// <summary>Whether the two models of a composite chart share one grid geometry.</summary>
        public bool CompareSameGrid { get; set; } = true;

        /// <summary>The composite's stored base model path.</summary>
        public string BaseModelPath { get; set; } = "";

        /// <summary>The composite's stored compared (second) model path.</summary>
        public string CompareModelPath { get; set; } = "";

        /// <summary>This binding's stored model path (<c>ModelPath</c> key), used by
        /// <see cref="ResolveModels(ModelManager, Model, string)"/> for non-composite kinds.</summary>
        public string ModelPath { get; set; } = "";

        /// <summary>The bound field (parameter + constant axes). Drives the whole draw.</summary>
        public FieldRequest Request { get; set; } = new();

        /// <summary>Chart axis title.</summary>
        public string Name { get; set; } = "";
        /// <summary>Whether this chart's line is drawn.</summary>
        public bool IsVisible { get; set; } = true;
        /// <summary>Legend on/off.</summary>
        public bool IsLegendOn { get; set; } = true;
        /// <summary>Value format pattern (e.g. "F3").</summary>
        public string Format { get; set; } = "F3";
        /// <summary>Colour ramp used to colour the line.</summary>
        public ColorRamp ColorRamp { get; set; } = new();
        /// <summary>Line pen — colour + width.</summary>
        public Pen LineStyle { get; set; } = new(System.Drawing.Color.Black, 1f);
        /// <summary>Stem pen.</summary>
        public Pen LineStemStyle { get; set; } = new(System.Drawing.Color.Green, 1.5f);
        /// <summary>Leaves pen.</summary>
        public Pen LineLeavesStyle { get; set; } = new(System.Drawing.Color.Green, 2f);
        /// <summary>Layer-units string.</summary>
        public string LayerUnits { get; set; } = "";
        /// <summary>Source file for file-backed chart options.</summary>
        public string DataFile { get; set; } = "";
        /// <summary>Per-chart display-unit abbreviation overriding <see cref="DisplayUnits"/>; empty = no
        /// override — see <see cref="HasDisplayUnitOverride"/> / <see cref="GetEffectiveDisplayUnits"/>.</summary>
        public string DisplayUnitAbbr { get; set; } = "";
        /// <summary>Label format setting.</summary>
        public string LabelFormat { get; set; } = "F3";
    }

}
