/*
 * Exposes the inherited initial-condition constant as an int under the JSON name constant: the
 * getter casts the base value to int and the setter stores the int back.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class CoreFieldConditions : InitialConditionsBase
    {
        [JsonProperty("constant", Order = 2)]
        [JsonConverter(typeof(Converters.LenientIntConverter))]
        public new int IcConstant
        {
            get => (int)base.IcConstant;
            set => base.IcConstant = value;
        }

        protected override InitialConditionsBase CreateInstance() => new CoreFieldConditions();
    }
}
