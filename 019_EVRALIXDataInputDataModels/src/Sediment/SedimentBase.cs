/*
 * Describes one sediment class on top of the shared bed and water-column fields. It adds an
 * effective diameter, read through MicrometersToMetersConverter, a settling speed and a specific
 * gravity that falls back to 2.65. It also exposes a specific volume derived from that gravity.
 * Clone goes through the virtual CreateInstance, so a subclass that overrides it gets a copy of
 * its own type.
 */
using Newtonsoft.Json;
using EVRALIX.Data.Converters;
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class SedimentBase : BedWaterColumnClass
    {
        [JsonConverter(typeof(MicrometersToMetersConverter))]
        [JsonProperty("effective_diameter", Order = 1)]
        public double EffectiveDiameter { get; set; }

        /// <summary>
        /// The value is read-only and recomputed on each read. For example, a gravity of 2.65 gives
        /// 1 / 2.65e6, about 3.77e-7.
        /// </summary>
        [JsonProperty("specific_volume", Order = 2)]
        public double SpecificVolume { get { return 1.0 / (SpecificGravity * 1e+6); } }

        private double _specificGravity = 2.65;

        [JsonProperty("specific_gravity", Order = 3)]
        public double SpecificGravity 
        { 
            get {return _specificGravity;}
            set {
                // Any value at or below 1.0, including zero and negatives, is replaced with 2.65.
                if (value <= 1.0)
                {
                    value = 2.65f;
                }
                _specificGravity = value;
            }
        }

        [JsonProperty("settling_speed", Order = 5)]
        public double SettlingSpeed { get; set; }

        /// <summary>
        /// The value is skipped by JSON but still carried over by Clone.
        /// </summary>
        [JsonIgnore]
        public int ISEDSCOR;

        public SedimentBase() { }

        public SedimentBase(int id) : base(id) { }

        protected virtual SedimentBase CreateInstance()
        {
            return new SedimentBase();
        }

        /// <summary>
        /// The copy holds its own copies of the initial conditions, and a null one stays null. The
        /// backing field is copied directly, so the setter's fallback is not applied a second time.
        /// </summary>
        public override object Clone()
        {
            var clone = CreateInstance();
            clone.ID = this.ID;
            clone.Name = this.Name;
            clone.IsActive = this.IsActive;
            clone.Index = this.Index;
            clone.ParID = this.ParID;
            clone.Unit = this.Unit;
            clone.WCLimit = this.WCLimit;
            clone.InitialConditionsWater = (InitialConditionsBase?)this.InitialConditionsWater?.Clone();
            clone.InitialConditionsBed = (InitialConditionsBase?)this.InitialConditionsBed?.Clone();

            clone.EffectiveDiameter = this.EffectiveDiameter;
            clone.SettlingSpeed = this.SettlingSpeed;
            clone.ISEDSCOR = this.ISEDSCOR;
            clone._specificGravity = this._specificGravity;

            return clone;
        }
    }

    public class SedimentBaseValidator : AbstractValidator<SedimentBase>
    {        
        public SedimentBaseValidator() 
        {
            // Length(0, 100) only caps the length, because NotEmpty already rejects an empty name.
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");            
        }
    }
    
}
