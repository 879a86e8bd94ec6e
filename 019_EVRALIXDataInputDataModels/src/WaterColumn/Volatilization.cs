/*
 * Holds a water column's volatilization settings: a kinetic option, an on/off flag tied to it, and
 * the physical coefficients. The IsActive and KL_Opt setters keep each other consistent. Switching
 * off selects IgnoreVolatilization, switching on from that selects OConnor, and choosing any other
 * option switches on. The JSON "enabled" value is derived from KL_Opt, not stored. The
 * ICustomTypeDescriptor members hand off to TypeDescriptor, except GetProperties, which makes the
 * coefficient properties read-only while volatilization is ignored. Validate prints each failure
 * to the console and returns the overall result.
 */
using EVRALIX.Common;
using EVRALIX.Common.ComponentModelHelpers;
using EVRALIX.Common.DataView;
using EVRALIX.Data.Converters;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace EVRALIX.Data.InputDataModels.WaterColumn
{
    [JsonConverter(typeof(InlineObjectJsonConverter)), JsonObject]
    public class Volatilization : INotifyPropertyChanged, ICustomTypeDescriptor, IDataViewContainer
    {
        private bool _isActive;

        [JsonIgnore]
        public IDataViewHost DataView { get; private set; }
        [JsonIgnore]
        public List<IControlFilter> ControlFilters { get; private set; }

        /// <summary>
        /// Get-only, so it is written from KL_Opt. On reading, IsActive follows from the kl_opt
        /// value through the KL_Opt setter.
        /// </summary>
        [JsonProperty("enabled")]
        private bool EnabledJson => KL_Opt != KineticOptions.IgnoreVolatilization;
        [JsonIgnore]
        [UiElement("Enabled", "checkbox", 220, 30)] 
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Stored before KL_Opt is touched, so the KL_Opt setter sees a matching flag and
                // does not call back into this setter.
                _isActive = value;
                if (!value && KL_Opt != KineticOptions.IgnoreVolatilization)
                {
                    KL_Opt = KineticOptions.IgnoreVolatilization;
                }

                // Turning on from IgnoreVolatilization picks OConnor; turning on while another
                // option is already set keeps that option.
                if (value && KL_Opt == KineticOptions.IgnoreVolatilization)
                {
                    KL_Opt = KineticOptions.OConnor;
                }

                OnPropertyChanged(nameof(IsActive));
            }
        }
        
        private KineticOptions _klOpt;
        
        [DisplayName("Liquid Film Coefficient Option")]
        [JsonProperty("kl_opt")]
        [JsonConverter(typeof(IntEnumConverter<KineticOptions>))]
        [UiElement("Kinetic Options:", "ComboBox", 220, 30, typeof(KineticOptions))]
        public KineticOptions KL_Opt
        {
           get => _klOpt;
            set
            {
                // Stored first for the same reason as in IsActive. For example, setting a
                // non-ignore option while inactive calls IsActive = true; that setter leaves the
                // option alone, and both change events fire.
                _klOpt = value;
                if (value == KineticOptions.IgnoreVolatilization && IsActive)
                {
                    IsActive = false;
                }

                if (value != KineticOptions.IgnoreVolatilization && !IsActive)
                {
                    IsActive = true;
                }
                OnPropertyChanged(nameof(KL_Opt));
            } 
        }
        [Description("Atmospheric Concentration (μg/L)")]
        [JsonProperty("air_con")]
        [UiElement("Atmospheric Concentration (μg/L):", "TextBox", 220, 30)] 
        public float AtmosphericCon { get; set; } 
        [Description("Molecular Weight (g/mole)")]
        [JsonProperty("mw")]
        [UiElement("Molecular Weight (g/mole):", "TextBox", 220, 30)] 
        public float MolecularWeight { get; set; }
        [Description("Henry's Constant (atm*m^3/mole)")]
        [JsonProperty("he")]
        [UiElement("Henry's Constant (atm*m^3/mole):", "TextBox", 220, 30)] 
        public float HenrysConstant { get; set; } 
        [DisplayName("Temperature Coefficient")]
        [JsonProperty("tcoeff")]
        [UiElement("Temperature Coefficient:", "TextBox", 220, 30)] 
        public float TempCoeff { get; set; } 
        /// <summary>
        /// Unlike the other coefficients, Multiplier has no UiElement attribute, but
        /// ShouldBeReadOnly still covers it.
        /// </summary>
        [DisplayName("Multiplier")]
        [JsonProperty("mult")]
        public float Multiplier { get; set; } 

        #region ICustomTypeDescriptor Implementation

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object? GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[]? attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Every descriptor resolves to this instance as its owner.
        /// </summary>
        public object? GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// The attribute filter is ignored; this returns the same collection as the overload
        /// without arguments.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[]? attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // A new wrapper is built on each call, so the read-only state reflects KL_Opt at the
            // moment properties are requested.
            return new DynamicReadOnlyTypeDescriptor(TypeDescriptor.GetProvider(this).GetTypeDescriptor(this), prop => ShouldBeReadOnly(prop)).GetProperties();
        }

        /// <summary>
        /// IsActive is always shown; every other property passes only while volatilization is
        /// active. The attribute argument is not used.
        /// </summary>
        public bool ApplyFilter(UiElementAttribute attribute, MemberInfo prop)
        {
            if (prop.Name == nameof(IsActive))
            {
                return true;
            }

            return IsActive;
        }

        private bool ShouldBeReadOnly(PropertyDescriptor prop)
        {
            // Only while the option is IgnoreVolatilization do the five coefficients become
            // read-only; KL_Opt and IsActive stay editable so the user can switch it back on.
            if (KL_Opt == KineticOptions.IgnoreVolatilization)
            {
                if (prop.Name == nameof(AtmosphericCon) || prop.Name == nameof(MolecularWeight) ||
                    prop.Name == nameof(HenrysConstant) || prop.Name == nameof(TempCoeff) ||
                    prop.Name == nameof(Multiplier))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler? PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Methods
        /// <summary>
        /// Setting IsActive first may briefly switch KL_Opt to OConnor, but the next assignment
        /// restores the source option. The clone starts with no PropertyChanged subscribers and no
        /// DataView or ControlFilters.
        /// </summary>
        public Volatilization Clone()
        {
            var clone = new Volatilization
            {
                IsActive = this.IsActive,
                KL_Opt = this.KL_Opt,
                AtmosphericCon = this.AtmosphericCon,
                MolecularWeight = this.MolecularWeight,
                HenrysConstant = this.HenrysConstant,
                TempCoeff = this.TempCoeff,
                Multiplier = this.Multiplier
            };
            return clone;
        }
        /// <summary>
        /// Callers get only the boolean; failure messages go to the console and nowhere else.
        /// </summary>
        public bool Validate()
        {
            var validator = new VolatilizationValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Volatilization)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
        #endregion
    }

    public class VolatilizationValidator : AbstractValidator<Volatilization>
    {
        public VolatilizationValidator()
        { 
            
        }
    }
}
