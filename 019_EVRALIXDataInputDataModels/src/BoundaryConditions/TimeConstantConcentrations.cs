/*
 * Holds one set of constant concentrations for a boundary: three scalar values (salinity,
 * temperature, shellfish larvae) and five float lists (tracers, chemfate, cohesive and
 * non-cohesive sediment, eutrophication), written to JSON in a fixed order. The constructor calls
 * Init so all five lists start empty rather than null, and ResizeArrays then pads or trims each
 * list to the counts the caller supplies. Clone builds a fresh instance and copies the values and
 * list contents into it, so at that moment the copy shares no list with its source. Validate runs
 * the companion FluentValidation validator and prints each failure to the console.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using EVRALIX.Data.Converters;
using FluentValidation;
using FluentValidation.Results;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions
{
    public class TimeConstantConcentrations
    {
        /// <summary>
        /// Init runs here so the five lists exist from construction on; ResizeArrays dereferences
        /// them without a null check.
        /// </summary>
        public TimeConstantConcentrations()
        {
            Init();
        }
        #region loadSave

        [JsonIgnore]
        private float _salinity = 0;

        [JsonIgnore]
        private float _temperature = 0;

        [JsonIgnore]
        private List<float> _tracers;

        [JsonIgnore]
        private float _shellfishLarvae = 0;

        [JsonIgnore]
        private List<float> _chemfate;

        [JsonIgnore]
        private List<float> _cohesiveSediment;

        [JsonIgnore]
        private List<float> _nonCohesiveSediment;

        [JsonIgnore]
        private List<float> _eutrophication;

        /// <summary>
        /// Order values 1 to 8 fix where each property appears in the written JSON, with salinity
        /// first and eutrophication last.
        /// </summary>
        [JsonProperty("salinity", Order = 1)]
        public float Salinity
        {
            get { return _salinity; }
            set { _salinity = value; }
        }

        [JsonProperty("temperature", Order = 2)]
        public float Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        /// <summary>
        /// The list properties hand out the stored list itself, so a caller who edits the returned
        /// list edits this object, and a setter given null leaves the field null.
        /// </summary>
        [JsonProperty("tracers", Order = 3)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<float> Tracers
        {
            get { return _tracers; }
            set { _tracers = value; }
        }

        [JsonProperty("shellfish_larvae", Order = 4)]
        public float ShellfishLarvae
        {
            get { return _shellfishLarvae; }
            set { _shellfishLarvae = value; }
        }

        [JsonProperty("chemfate", Order = 5)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<float> Chemfate
        {
            get { return _chemfate; }
            set { _chemfate = value; }
        }

        [JsonProperty("cohesive_sediment", Order = 6)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<float> CohesiveSediment
        {
            get { return _cohesiveSediment; }
            set { _cohesiveSediment = value; }
        }

        [JsonProperty("noncohesive_sediment", Order = 7)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<float> NonCohesiveSediment
        {
            get { return _nonCohesiveSediment; }
            set { _nonCohesiveSediment = value; }
        }

        [JsonProperty("eutrophication", Order = 8)]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<float> Eutrophication
        {
            get { return _eutrophication; }
            set { _eutrophication = value; }
        }

        #endregion loadSave

        /// <summary>
        /// Initializes built-in lists
        /// </summary>
        public void Init()
        {
            // Calling Init again discards the current list contents and puts a new empty list in
            // each of the five list fields; salinity, temperature and shellfish larvae keep their
            // values.
            this._tracers = new List<float>();
            this._cohesiveSediment = new List<float>();
            this._nonCohesiveSediment = new List<float>();
            this._chemfate = new List<float>();
            this._eutrophication = new List<float>();
        }

        /// <summary>
        /// Changes the sizes of the built-in arrays to match the passed-in sizes
        /// </summary>
        /// <param name="ndye"></param>
        /// <param name="nsed"></param>
        /// <param name="nsnd"></param>
        /// <param name="ntox"></param>
        /// <param name="nwq"></param>
        public void ResizeArrays(int ndye, int nsed, int nsnd, int ntox, int nwq)
        {
            // Each list is resized on its own, so ResizeArrays(2, 0, 0, 1, 0) leaves two tracers
            // and one chemfate entry and empties the other three lists.
            ResizeList(_tracers, ndye);
            ResizeList(_cohesiveSediment, nsed);
            ResizeList(_nonCohesiveSediment, nsnd);
            ResizeList(_chemfate, ntox);
            ResizeList(_eutrophication, nwq);
        }

        /// <summary>
        /// Resizes a List to the specified size
        /// Extra elements are removed from the end, new elements will initialize to 0
        /// </summary>
        /// <param name="list"></param>
        /// <param name="newSize"></param>
        private void ResizeList(List<float> list, int newSize)
        {
            // Trims from the end: [1, 2, 3] resized to 1 keeps [1]. A negative newSize always
            // enters this branch and passes a negative index to RemoveRange, which throws
            // ArgumentOutOfRangeException.
            if (list.Count > newSize)
            {
                list.RemoveRange(newSize, list.Count - newSize); // Remove extra elements
            }
            // Pads with zeros: [1, 2, 3] resized to 5 becomes [1, 2, 3, 0, 0]; a list already at
            // newSize skips both branches.
            while (list.Count < newSize)
            {
                list.Add(0); // Add elements until correct size
            }
        }

        /// <summary>
        /// Overwrites every value on this instance from the source, copying each list into a new
        /// List so later edits to one object's lists don't reach the other. If any list property on
        /// the source is null, the List constructor throws ArgumentNullException.
        /// </summary>
        public void Clone(TimeConstantConcentrations constant)
        {
            this.Salinity = constant.Salinity;
            this.Temperature = constant.Temperature;
            this.Tracers = new List<float>(constant.Tracers);
            this.ShellfishLarvae = constant.ShellfishLarvae;
            this.Chemfate = new List<float>(constant.Chemfate);
            this.CohesiveSediment = new List<float>(constant.CohesiveSediment);
            this.NonCohesiveSediment = new List<float>(constant.NonCohesiveSediment);
            this.Eutrophication = new List<float>(constant.Eutrophication);
        }

        public TimeConstantConcentrations Clone()
        {
            var clone = new TimeConstantConcentrations();
            // The empty lists made by the constructor's Init are replaced here by the copies built
            // in Clone(constant).
            clone.Clone(this);
            return clone;
        }

        /// Perform some basic data validation
        /// Return true or false
        public bool Validate()
        {
            // Each failure is printed as the class name, property name and message; the caller
            // receives only the IsValid boolean.
            var validator = new TimeConstantConcentrationsValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TimeConstantConcentrations)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;

        }
    }

    public class TimeConstantConcentrationsValidator : AbstractValidator<TimeConstantConcentrations>
    {
        public TimeConstantConcentrationsValidator()
        {
        }
    }
}
