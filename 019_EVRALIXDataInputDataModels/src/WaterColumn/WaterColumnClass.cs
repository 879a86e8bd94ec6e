/*
 * Describes a water column constituent class on top of BaseConstituentClass. It adds a display
 * name, a unit that defaults to milligrams per litre and is written to JSON only as its
 * abbreviation, initial conditions, and a transport threshold. Clone makes a memberwise copy,
 * deep-copies the initial conditions and drops the cached statistics. Statistics come from the
 * initial condition data and feed the HTML report row. The validator requires a name of 1 to 100
 * characters and a threshold between 0 and 1.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVRALIX.Common;
using EVRALIX.Common.DataView;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.WaterQuality;
using FluentValidation;
using MathNet.Numerics.Statistics;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.WaterColumn
{
    /// <summary>
    /// Water column attribute class.
    /// </summary>
    /// <seealso cref="BaseConstituentClass" />
    public class WaterColumnClass : BaseConstituentClass, IConstituentInitialConditions, ICloneable
    {
       #region Properties
       [JsonProperty("name", Order = 0), Display(Order = 0)]
        public override string Name { get; set; } = "class";

        [JsonIgnore, Browsable(false)]
        public Units Unit { get; set; } = new UnitDensityMilligramPerLiter();
        [JsonProperty("unit_label", Order = 3), DisplayName("Unit Label"), Display(Order = 4)]
        public string UnitLabel => Unit.Abbr;

        [JsonIgnore, Browsable(false)]
        public override Parameters ParID { get; set; }
        [JsonProperty("enabled", Order = 2), DisplayName("Enabled"), Display(Order = 3), Browsable(false)]
        public override bool IsActive { get; set; }

        [UiElement("Initial Conditions", "GroupBox", 320, 300)]
        [JsonProperty("initial_conditions")]
        public InitialConditionsBase InitialConditions { get; set; } = new ();

        /// <summary>
        /// Json.NET calls this by naming convention before writing InitialConditions; it never opts
        /// out.
        /// </summary>
        public bool ShouldSerializeInitialConditions() {
            return true;
        }


        [DisplayName("Transport Threshold"), JsonProperty("transport_limit")]
        public virtual float WCLimit { get; set; }
        #endregion
        #region ctor
        public WaterColumnClass(int id) : base()
        {
            // Renames only while Name still holds its default, so id 3 gives "Class 3".
            if (this.Name == "class")
            {
                this.Name = string.Format("Class {0}", id);
            }
        }
        public WaterColumnClass() : base()
        {
        }
        #endregion
        public string NameWithUnits()
        {
            return string.Format("{0} ({1})", Name, UnitLabel);
        }

        public string NameWithID()
        {
            return string.Format("[{0}] {1} ({2})", ID, Name, UnitLabel);
        }

        protected override IValidator GetValidator()
        {
            return new WaterColumnClassValidator();
        }

        public override string ToString()
        {
            return Name;
        }

        public virtual object Clone()
        {
            // The memberwise copy shares Unit and ParID with the source; only InitialConditions is
            // deep-copied below.
            var clone = (WaterColumnClass) MemberwiseClone();
            clone.InitialConditions = (InitialConditionsBase) InitialConditions?.Clone();
            // Cleared so that the clone's statistics come from its own initial conditions.
            clone._statistics = null;
            return clone;
        }
        private DescriptiveStatistics _statistics;

        [JsonIgnore, Browsable(false)]
        public DescriptiveStatistics Statistics
        {
            get
            {
                if (InitialConditions != null)
                {
                    // The getter never stores its result, so each read recomputes it; HtmlReport
                    // reads it three times.
                    return _statistics ?? (InitialConditions.Data.Statistics.GetStatisticsForAllValues());
                }
                // Without initial conditions, a two-value sample of zeros gives a mean, minimum
                // and maximum of 0.
                return new DescriptiveStatistics(new []{0.0,0.0}, false);
            }
        }

        [JsonIgnore, Browsable(false)] public string HtmlReport => $"<tr><td>{ID}</td><td>{NameWithUnits()}</td>" +
                                                                   $"<td class=\"lbl\">{Statistics.Mean}</td>"+
                                                                   $"<td class=\"lbl\">{Statistics.Minimum}</td>"+
                                                                   $"<td class=\"lbl\">{Statistics.Maximum}</td></tr>";
    }

    /// <summary>
    /// program validator class
    /// </summary>
    /// <seealso cref="AbstractValidator<WaterColumnClass>" />
    public class WaterColumnClassValidator : AbstractValidator<WaterColumnClass>
    {
        public WaterColumnClassValidator()
        {
            // NotEmpty together with Length(0, 100) makes the allowed length 1 to 100.
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100).WithMessage("Name must be 100 characters or less.");
            // Both ends are allowed: 1.0 passes and 1.01 fails.
            RuleFor(x => x.WCLimit).InclusiveBetween(0, 1);
        }
    }

}
