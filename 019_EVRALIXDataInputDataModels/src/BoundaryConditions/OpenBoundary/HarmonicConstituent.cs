/*
 * Describes one harmonic constituent of an open boundary: an integer ID, a name, a period, a speed
 * and three HarmonicForcing sets, with cycle lengths derived from Speed. Identity rests on ID
 * alone, because Equals, GetHashCode and CompareTo all use only it, so two constituents with
 * different names but the same ID are equal and sort together. Clone builds a new instance and
 * clones each forcing set, so no lists are shared. Validate runs HarmonicConstituentValidator,
 * prints each failure to the console and returns whether every rule passed.
 */
using System;
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class HarmonicConstituent : IComparable<HarmonicConstituent>, ICloneable
    {
        [JsonProperty("id")]
        public int ID { get; set; }

        [JsonProperty("symbol")]
        public string Name { get; set; } = string.Empty;

        [JsonProperty("period")]
        public double Period { get; set; }

        /// <summary>
        /// Excluded from JSON, so a deserialized constituent keeps Speed at 0 until something sets
        /// it, and the four derived lengths then divide by zero and give infinity.
        /// </summary>
        [JsonIgnore]
        public double Speed { get; set; }

        /// <summary>
        /// Hours treats Speed as degrees per hour, 360 / Speed, and Days divides that by 24, which
        /// is 15 / Speed. For example, Speed 30 gives 12 hours, 0.5 days, 720 minutes and 43200
        /// seconds.
        /// </summary>
        [JsonIgnore]
        public double Days => 15.0 / Speed;

        [JsonIgnore]
        public double Hours => 360.0 / Speed;

        [JsonIgnore]
        public double Minutes => 360.0 / Speed * 60.0;

        [JsonIgnore]
        public double Seconds => 360.0 / Speed * 3600.0;

        [JsonProperty("harmonic_forcing0")]
        public HarmonicForcing HarmonicForcing0 { get; set; } = new HarmonicForcing();

        [JsonProperty("harmonic_forcing1"), JsonIgnore]
        public HarmonicForcing HarmonicForcing1 { get; set; } = new HarmonicForcing();

        [JsonProperty("harmonic_forcing2"), JsonIgnore]
        public HarmonicForcing HarmonicForcing2 { get; set; } = new HarmonicForcing();

        public HarmonicConstituent()
        {
            // Only the parameterless constructor sets this flag. The (id, name) constructor leaves
            // it false on HarmonicForcing2.
            HarmonicForcing2.SetShouldSerializePfxs(true);
        }
                
        public HarmonicConstituent(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public void ClearHarmonicForcing()
        {
            HarmonicForcing0.Clear();
            HarmonicForcing1.Clear();
            HarmonicForcing2.Clear();
        }

        /// <summary>
        /// Orders by ID only. obj must be non-null because its ID is read directly.
        /// </summary>
        public int CompareTo(HarmonicConstituent obj)
        {
            return ID.CompareTo(obj.ID);
        }

        public override bool Equals(object obj)
        {
            if (obj is HarmonicConstituent)
            {
               return ID.Equals((obj as HarmonicConstituent).ID);                
            }
            return false;
        }
        
        public override int GetHashCode()
        {            
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        public object Clone()
        {
            // The copy starts from the parameterless constructor, and HarmonicForcing2 is then
            // replaced by a clone. So the copy's Pfxs flag matches the source's flag, not the
            // constructor default.
            return new HarmonicConstituent()
            {
                ID = this.ID,
                Name = this.Name,
                Period = this.Period,
                Speed = this.Speed,
                HarmonicForcing0 = this.HarmonicForcing0.Clone(),
                HarmonicForcing1 = this.HarmonicForcing1.Clone(),
                HarmonicForcing2 = this.HarmonicForcing2.Clone(),
            };               
        }

        public bool Validate()
        {
            var validator = new HarmonicConstituentValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(HarmonicConstituent)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    public class HarmonicConstituentValidator : AbstractValidator<HarmonicConstituent>
    {
        public HarmonicConstituentValidator()
        {
            // Null or empty names fail NotEmpty, and Length(0, 100) then caps the name at 100
            // characters.
            RuleFor(x => x.Name).NotEmpty()
                .WithMessage("Name is required.")
                .Length(0, 100)
                .WithMessage("Name must be 100 characters or less.");
        }
    }
}
