/*
 * Represents a general quality constituent built on WaterColumnClass. It re-declares Unit so that
 * the whole unit is read and written through unit_label with UnitsAbbrConverter. It hides the
 * inherited UnitLabel from JSON so that the key is not produced twice. Clone builds a new instance
 * property by property instead of using the base memberwise copy.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using FluentValidation;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// General quality constituent.
    /// </summary>
    /// <seealso cref="WaterColumnClass" />
    public class WaterQualityClass : WaterColumnClass, ICloneable
    {
        [JsonProperty("unit_label", Order = 3),
            JsonConverter(typeof(UnitsAbbrConverter)), Browsable(false)]
        public new Units Unit { get => base.Unit; set => base.Unit = value; }
        [JsonIgnore]
        public new string UnitLabel => base.UnitLabel;
        /// <summary>
        /// Abbr is a separate field and is not kept in step with Unit.Abbr.
        /// </summary>
        [JsonIgnore]
        public string Abbr = "";

        [JsonIgnore]
        public int ISTRWQ;
        [JsonIgnore]
        public int WQBENN;

        #region ctor

        public WaterQualityClass(int id) : base(id)
        {
        }
        public WaterQualityClass() : base()
        {
        }
        #endregion
        public override object Clone()
        {
            // The parameterless constructor leaves Name as "class" until it is overwritten below.
            // The unit is copied through UnitCopy.Of, while ParID is shared with the source.
            var clone = new WaterQualityClass
            {
                ID = this.ID,
                ISTRWQ = this.ISTRWQ,
                WQBENN = this.WQBENN,
                Abbr = this.Abbr,
                InitialConditions = this.InitialConditions != null ? (InitialConditionsBase) this.InitialConditions.Clone() : null,
                Unit = UnitCopy.Of(this.Unit),
                Name = this.Name,
                IsActive = this.IsActive,
                ParID = this.ParID,
                Index = this.Index,
                WCLimit = this.WCLimit
            };

            return clone;
        }
        protected override IValidator GetValidator()
        {
            return new WaterQualityClassValidator();
        }
    }

    /// <summary>
    /// WaterQualityClassValidator.
    /// </summary>
    /// <seealso cref="AbstractValidator<WaterQualityClass>" />
    public class WaterQualityClassValidator : AbstractValidator<WaterQualityClass>
    {
        /// <summary>
        /// Applies the same name and threshold rules as WaterColumnClassValidator.
        /// </summary>
        public WaterQualityClassValidator()
        {
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100).WithMessage("Name must be 100 characters or less.");
            RuleFor(x => x.WCLimit).InclusiveBetween(0, 1);
        }
    }

}
