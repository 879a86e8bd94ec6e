/*
 * Models one tracer (dye) constituent class for editing and JSON storage, with UI metadata on its
 * editable properties and several setters that raise PropertyChanged only when the value actually
 * changes. Links to other classes are stored as ID strings and resolved through the Classes
 * repository, so that repository must be attached before the linked-class getters can return
 * anything. ApplyFilter decides which fields the UI shows from Type, SettlingVelocity and the WC
 * link. ReadInitialConditionInp loads this class's initial-condition rows from a text input file,
 * and GetValidator hands validation to TracerClassValidator.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.DataView;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.WaterColumn;
using Newtonsoft.Json;
using System.Linq;
using System;
using System.Collections.Generic;
using FluentValidation;
using MathNet.Numerics.Statistics;

namespace EVRALIX.Data.InputDataModels.Tracers
{
    [Serializable]
    public partial class TracerClass : BaseConstituentClass, IClassRepository<TracerClass>, IDataViewContainer, INotifyPropertyChanged, IConstituentInitialConditions, ICloneable, IHasUnitSelection<DyeType>
    {
        [JsonIgnore] public IDataViewHost DataView { get; set; }
        [JsonIgnore] public List<IControlFilter> ControlFilters { get; set; }
        /// <summary>
        /// Repository of sibling classes exposed as Classes. The linked-class properties look their
        /// IDs up in it and return null while it is unset.
        /// </summary>
        private EntityRepository<TracerClass> _entityRepository;
        #region Name

        private string _name;
        [Description("Press Enter or leave the textbox to refresh the list item name.")]
        [UiElement("Name:", ControlType.TextBox, 220, 30)]
        [Newtonsoft.Json.JsonProperty("name")]
        public override string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public EntityRepository<TracerClass> Classes
        {
            get { return _entityRepository; }
            set { _entityRepository = value; }
        }
        #endregion
        #region Property Changed
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region UI Filter
        /// <summary>
        /// Returns whether a UI field is shown for this class, and the first check that applies
        /// wins. The benthic link is hidden while SettlingVelocity is 0 or below, and
        /// StoichiometricRatio is shown whenever a WC class is linked. Fields with no filter groups
        /// are always shown, and the rest only if the name of the current Type is among their
        /// groups. For example, a field grouped only under "Benthic" is hidden for any other Type.
        /// </summary>
        public bool ApplyFilter(UiElementAttribute attr, MemberInfo prop)
        {
            if (prop.Name == "LinkedBenthicClass" && this.SettlingVelocity <= 0)
                return false;
            if (prop.Name == "StoichiometricRatio" && LinkedWcClass != null)
                return true;
            if (attr.FilterGroups == null)
                return true;

            var selection = Type.ToString();
            return attr.FilterGroups.Contains(selection);
        }
        #endregion
        #region Comparable
        public int CompareTo(TracerClass other)
        {
            // Ordinal, case-insensitive comparison by Name, so "dye a" and "Dye A" compare equal.
            return string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        #region INPFILE OPERATIONS

        /// <summary>
        /// Reads rows of initial-condition values for this class from a text file and handles two
        /// layouts. If any line is a "C ** ISALTYP" class marker, rows are taken under the marker
        /// that matches this class, trying ID first, then Name, then position. Otherwise the file
        /// is split into groups by lines holding one integer, and the rows of the group numbered by
        /// index are taken. Each returned row is one data line parsed as floats in invariant
        /// culture.
        /// </summary>
        public float[][] ReadInitialConditionInp(string path, int index = 0)
        {
            // An index below 1 is treated as 1, so the default 0 selects the first marker or
            // group.
            int targetClassMarker = index < 1 ? 1 : index;

            string[] lines = File.ReadAllLines(path);
            // A single marker line anywhere switches the whole file to marker-based selection.
            bool inspFormat = lines.Any(line => TryGetClassMarker(line, out _, out _)); // file format is "C ** ISALTYP Num: [Num]: Class ID: [ID]: Class Name: [name]"
            // The priority is fixed once for the whole file. A marker carrying this ID wins. Only
            // if none carries it is a marker with this Name used, and if neither matches, markers
            // are picked by position.
            bool selectByClassId = inspFormat && lines.Any(line => TryGetClassMarker(line, out var classId, out _) && classId == this.ID);
            bool selectByClassName = !selectByClassId && lines.Any(line => TryGetClassMarker(line, out _, out var className) && className == this.Name);

            List<float[]> ics = new List<float[]>();
            bool collectInitialConditions = false;
            int classMarkerCount = 0;
            int dataGroupCount = 0;
            // Holds the value of the latest single-integer line. Starting at 1 means rows before
            // any such line are treated as under value 1 and lose their first three cells.
            int initialConditionClassCount = 1;

            foreach (string line in lines)
            {
                string t = line.Trim();
                if (t.Length == 0)
                    continue;

                // Lines starting with C (either case) or * are comments. The only ones that matter
                // are class markers, which turn collection on or off for the data lines after
                // them.
                if (t.StartsWith("C", StringComparison.OrdinalIgnoreCase) || t.StartsWith("*"))
                {
                    if (inspFormat && TryGetClassMarker(line, out string classId, out string className))
                    {
                        classMarkerCount++;
                        // By position, a marker is chosen if its ID text equals the index or if it
                        // is the index-th marker; with index 2, either "Class ID: 2" or the second
                        // marker qualifies.
                        if (selectByClassId)
                            collectInitialConditions = classId == ID;
                        else if (selectByClassName)
                            collectInitialConditions = className == Name;
                        else
                            collectInitialConditions = classId == targetClassMarker.ToString() || classMarkerCount == targetClassMarker;
                    }
                }
                else
                {
                    // Splits on runs of whitespace and commas, so "1, 2  3" gives three cells.
                    string[] cells = Regex.Split(t, @"[\s,]+");

                    // A line of one integer starts a new data group and sets how the rows after it
                    // are trimmed.
                    if (cells.Length == 1 && int.TryParse(cells[0], out int markerVal))
                    {
                        initialConditionClassCount = markerVal;
                        dataGroupCount++;
                    }
                    else
                    {
                        bool selectedGroup = inspFormat ? collectInitialConditions : dataGroupCount == targetClassMarker;
                        if (!selectedGroup)
                        {
                            // In the plain layout groups are numbered in file order, so once past
                            // the target group nothing later can match and reading stops.
                            if (!inspFormat && dataGroupCount > targetClassMarker)
                                break;
                            continue;
                        }

                        // Under a group value of 1, rows longer than three cells drop their first
                        // three cells; "4 5 1 20.0 21.5" gives [20.0, 21.5]. Rows of three cells
                        // or fewer, and rows under any other value, are kept whole.
                        string[] icStrs = initialConditionClassCount == 1 && cells.Length > 3
                            ? cells.Skip(3).ToArray()
                            : cells;
                        // float.Parse throws a FormatException on any cell that is not a number,
                        // which ends the whole read.
                        ics.Add(Array.ConvertAll(icStrs, v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)));
                    }
                }
            }

            // The result is an empty array when no data line was selected.
            return ics.ToArray();
        }

        /// <summary>
        /// Recognises a class marker. The trimmed line must begin with "C ** ISALTYP"
        /// (case-sensitive) and contain a "Class ID:" or "Class:" label. The id is the token after
        /// that label, cut back to a word boundary, so "Class ID: 7: Class Name: Dye A" gives id
        /// "7" and name "Dye A". A missing name leaves the name empty but still returns true, while
        /// a missing id returns false.
        /// </summary>
        private static bool TryGetClassMarker(string line, out string id, out string name)
        {
            id = string.Empty;
            name = string.Empty;

            if (!line.Trim().StartsWith("C ** ISALTYP", StringComparison.Ordinal))
                return false;

            Match idMatch = Regex.Match(line, @"Class(?:\sID)?:\s*(?<id>[^\s]+)\b");
            if (!idMatch.Success)
                return false;

            id = idMatch.Groups["id"].Value;

            Match nameMatch = Regex.Match(line, @"Class\s+Name:\s*(?<name>.+?)\s*$");
            if (nameMatch.Success)
                name = nameMatch.Groups["name"].Value;

            return true;
        }

        #endregion
        #region Validation
        protected override IValidator GetValidator()
        {
            return new TracerClassValidator();
        }
        #endregion
        #region Statistics 
        [JsonIgnore]
        public override DescriptiveStatistics Statistics
        {
            get
            {
                // Returns the cached statistics when present and otherwise computes them over all
                // initial-condition values on each read. With no InitialConditions it reports
                // statistics of two zeros.
                if (InitialConditions != null)
                    return (_cachedStatistics != null) ? _cachedStatistics : InitialConditions.Data.Statistics.GetStatisticsForAllValues();
                else
                {
                    double[] empty = { 0.0, 0.0 };
                    return new DescriptiveStatistics(empty);
                }
            }
        }
        #endregion
        #region Legacy
        public virtual string NameWithUnits()
        {
            // With no Unit set, UnitLabel is null and the result ends in " ()".
            return Name + " (" + this.UnitLabel + ")";
        }
        public virtual string NameWithIDandUnits()
        {
            return $"[{ID}] {Name} ({UnitLabel})";
        }
        #endregion
        #region Units
        [JsonIgnore]
        public List<IUnits> AvailableUnits => DyeUnits.UnitsByType[_type];

        private IUnits _unit;
        [Newtonsoft.Json.JsonProperty("unit"), JsonConverter(typeof(UnitJsonConverter<DyeUnits>))]
        [TypeConverter(typeof(UnitTypeConverter<DyeType>))]
        [UiElement("Unit:", ControlType.ComboBox, 220, 30)]
        public IUnits Unit
        {
            get { return _unit; }
            set
            {
                // Compares by reference, so assigning a different instance that equals the current
                // one still notifies.
                if (!ReferenceEquals(_unit, value))
                {
                    _unit = value; OnPropertyChanged(nameof(Unit));
                }
            }
        }
        public string UnitLabel
        {
            get { return Unit?.Abbr; }
        }
        #endregion
        #region Type
        private DyeType _type;
        [Newtonsoft.Json.JsonProperty("type"), JsonConverter(typeof(IntEnumConverter<DyeType>))] // serialized as integer code.
        [UiElement("Type:", ControlType.ComboBox, 220, 30, typeof(DyeType))]
        public DyeType Type
        {
            get => _type;
            set
            {
                if (_type != value)
                {
                    // keep unit valid for the new type
                    var units = DyeUnits.UnitsByType[value];
                    // The old unit is kept only if the new Type lists it; otherwise the first
                    // listed unit is taken. Particulate then always gets GramPerSqrMeter. Only
                    // Type is announced, so listeners see the Unit change only when they read it
                    // again.
                    var currentUnit = _unit;
                    _type = value;
                    if (!units.Contains(currentUnit))
                        _unit = units.First();
                    if (value == DyeType.Particulate)
                        _unit = DefaultDensityUnitGroup.GramPerSqrMeter;
                    OnPropertyChanged(nameof(Type));
                }
            }
        }
        #endregion
        #region Phase
        // Whether the constituent is treated as in the dissolved or suspended particulate phase
        private Phase _phase;
        [Newtonsoft.Json.JsonProperty("phase"), JsonConverter(typeof(EVRALIX.Data.Converters.IntEnumConverter<Phase>))] // serialized as integer code.
        [UiElement("Phase:", ControlType.ComboBox, 220, 30, typeof(Phase))]
        public Phase Phase
        {
            get => _phase;
            set
            {
                if (_phase != value)
                {
                    _phase = value;
                    OnPropertyChanged(nameof(Phase));
                }
            }
        }
        #endregion
        #region Zero Order Decay Rate
        [Description("Unit: 1/day")]
        [Newtonsoft.Json.JsonProperty("zero_order_decay_rate")]
        [UiElement("Zero Order Decay Rate:", ControlType.TextBox, 220, 30, new[] { "NonConservative", "Benthic" }, false, null, "(1/day)")]
        public float ZeroOrderDecayRate { get; set; }
        #endregion
        #region First Order Decay Rate
        [Description("Unit: 1/day")]
        [Newtonsoft.Json.JsonProperty("first_order_decay_rate")]
        [UiElement("First Order Decay Rate:", ControlType.TextBox, 220, 30, new[] { "NonConservative", "Benthic" }, false, null, "(1/day)")]
        public float FirstOrderDecayRate { get; set; }
        #endregion
        #region Temperature Adjustment Coefficient
        [Description("Unit: N/A")]
        [Newtonsoft.Json.JsonProperty("temperature_adjustment_coefficient")]
        [UiElement("Temperature Adjustment Coefficient:", ControlType.TextBox, 220, 30, new[] { "NonConservative", "Benthic" })]
        public float TemperatureAdjustmentCoefficient { get; set; }
        #endregion
        #region Reference Temperature
        [Description("Unit: Degrees Celsius")]
        [Newtonsoft.Json.JsonProperty("reference_temperature")]
        [UiElement("Reference Temperature:", ControlType.TextBox, 220, 30, new[] { "NonConservative", "Benthic" }, false, null, "(°C)")]
        public float ReferenceTemperature { get; set; }
        #endregion
        #region Burial Rate
        [Description("Unit: 1/day")]
        [Newtonsoft.Json.JsonProperty("burial_rate")]
        [UiElement("Burial Rate:", ControlType.TextBox, 220, 30, new[] { "Benthic" }, false, null, "(1/day)")]
        public float BurialRate { get; set; }
        #endregion
        #region Settling Velocity
        private float _SettlingVelocity;
        [Category("Benthic Linkage"), Description("Unit: m/day")]
        [Newtonsoft.Json.JsonProperty("settling_velocity")]
        [UiElement("Settling Velocity:", ControlType.TextBox, 220, 30, new[] { "NonConservative" }, false, null, "(m/day)")]
        public float SettlingVelocity
        {
            get { return _SettlingVelocity; }
            // Raises no change notification, although ApplyFilter reads this value to show or hide
            // LinkedBenthicClass.
            set
            {
                if (_SettlingVelocity != value)
                {
                    _SettlingVelocity = value;
                }
            }
        }
        #endregion
        #region LinkedBenthicClass
        [Newtonsoft.Json.JsonIgnore]
        [Category("Benthic Linkage")]
        [Description("Settling Velocity must be greater than 0.0 m/day in order to enable benthic linkage.")]
        [TypeConverter(typeof(LinkedObjectConverter<TracerClass, TracerClass>))]
        [UiElement("Linked Benthic Class:", ControlType.ComboBox, 220, 30, new[] { "NonConservative", "Benthic" }, true)]
        public TracerClass LinkedBenthicClass
        {
            get
            {
                // Resolved from the stored ID through Classes on every read rather than from the
                // cached instance, so it returns null while Classes is unset.
                if (string.IsNullOrEmpty(_linkedBenthicClassId)) return null;
                return Classes?.GetById<TracerClass>(_linkedBenthicClassId);
            }
            set
            {
                // Only reassigning the same non-null instance is ignored. Setting null always
                // clears the ID to an empty string and raises the change.
                if (Equals(value, _linkedBenthicClass) && value != null)
                    return;
                _linkedBenthicClass = value;
                _linkedBenthicClassId = value?.ID.ToString() ?? string.Empty;
                OnPropertyChanged(nameof(LinkedBenthicClass));
            }
        }
        private TracerClass _linkedBenthicClass; // runtime instance
        private string _linkedBenthicClassId; // serialized

        // facade
        [Newtonsoft.Json.JsonProperty("linked_benthic_class")]
        public string LinkedBenthicClassId
        {
            get => _linkedBenthicClassId;
            set
            {
                // Null is normalised to empty to match the object setter. The cached instance is
                // looked up again and stays null if Classes is not attached yet. Only the ID
                // property name is raised.
                if (value == null) value = string.Empty;
                if (value == _linkedBenthicClassId) return;
                _linkedBenthicClassId = value;
                // refresh runtime ref
                _linkedBenthicClass = Classes?.GetById<TracerClass>(value);
                OnPropertyChanged(nameof(LinkedBenthicClassId));
            }
        }
        #endregion
        #region LinkedWcClass
        [Newtonsoft.Json.JsonIgnore]
        [Category("WC Transformations")]
        [TypeConverter(typeof(LinkedObjectConverter<TracerClass, TracerClass>))]
        [UiElement("Linked WC Class:", ControlType.ComboBox, 220, 30, new[] { "NonConservative", "Benthic" }, true)]
        public TracerClass LinkedWcClass
        {
            get
            {
                // Works like LinkedBenthicClass: it is resolved by ID through Classes on each
                // read, and a non-null link makes ApplyFilter show StoichiometricRatio.
                if (string.IsNullOrEmpty(_linkedWcClassId)) return null;
                return Classes?.GetById<TracerClass>(_linkedWcClassId);
            }
            set
            {
                if (Equals(value, _linkedWcClass) && value != null)
                    return;
                _linkedWcClass = value;
                _linkedWcClassId = value?.ID.ToString() ?? string.Empty;
                OnPropertyChanged(nameof(LinkedWcClass));
            }
        }
        private TracerClass _linkedWcClass; // runtime instance
        private string _linkedWcClassId; // serialized
        [Newtonsoft.Json.JsonProperty("linked_wc_class")]
        public string LinkedWcClassId
        {
            get => _linkedWcClassId;
            set
            {
                // Mirrors LinkedBenthicClassId: null becomes empty, the cached instance is
                // refreshed, and only the ID name is raised.
                if (value == null) value = string.Empty;
                if (value == _linkedWcClassId) return;
                _linkedWcClassId = value;
                // refresh runtime ref
                _linkedWcClass = Classes?.GetById<TracerClass>(value);
                OnPropertyChanged(nameof(LinkedWcClassId));
            }
        }
        #endregion
        #region Stoichiometric Ratio
        [Category("WC Transformations")]
        [Newtonsoft.Json.JsonProperty("stoichiometric_ratio")]
        [Description("There must be a linked WC class to enable this property.")]
        [UiElement("Stoichiometric Ratio:", ControlType.TextBox, 220, 30, new[] { "NonConservative, Benthic" })]
        public float StoichiometricRatio { get; set; }

        #endregion

        private int _idyeint;
        [JsonIgnore]
        public int IDYEINT
        {
            get => _idyeint;
            set
            {
                if (_idyeint != value)
                {
                    _idyeint = value;
                    OnPropertyChanged(nameof(IDYEINT));
                    // Also raises a change for Volatil, so anything bound to the volatilization
                    // group reads it again.
                    OnPropertyChanged(nameof(Volatil));
                }
            }
        }

        #region InitialConditions
        [UiElement("Initial Conditions", ControlType.GroupBox, 320, 300)]
        [Newtonsoft.Json.JsonProperty("initial_conditions")]
        public InitialConditionsBase InitialConditions { get; set; } = new();
        #endregion

        /// <summary>
        /// Starts as a new instance so that Volatil is not null on a fresh class.
        /// </summary>
        protected Volatilization _volatil = new();
        [Newtonsoft.Json.JsonProperty("volatilization")]
        [UiElement("Volatilization", ControlType.GroupBox,320, 100, new[] { "NonConservative" }, true)]
        public Volatilization Volatil
        {
            get => _volatil;
            set
            {
                if (!ReferenceEquals(_volatil, value))
                {
                    _volatil = value;
                    OnPropertyChanged(nameof(Volatil));
                }
            }
        }

        /// <summary>
        /// TracerClassValidator keeps this value between 0 and 1.
        /// </summary>
        [JsonProperty("transport_limit")]
        public float WCLimit { get; set; } 

    }
}
