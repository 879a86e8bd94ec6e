/*
 * Holds one grid cell of a hydraulic structure boundary as a column, row and head offset, written
 * to JSON in that order. Each setter stores its value and then raises OnChanged with the cell,
 * even when the value has not changed, so an owner that assigns the delegate hears about every
 * edit. Clone makes a detached copy. Validate prints each validation error to the console before
 * returning the result.
 */
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSCell
    {
        private int _column;

        /// <summary>
        /// X axis grid index
        /// </summary>
        [JsonProperty("column", Order = 1)]
        public int Column
        {
            get => _column;
            set
            {
                _column = value;
                OnChanged?.Invoke(this);
            }
        }

        private int _row;

        /// <summary>
        /// Y axis grid index
        /// </summary>
        [JsonProperty("row", Order = 2)]
        public int Row
        {
            get => _row;
            set
            {
                _row = value;
                OnChanged?.Invoke(this);
            }
        }

        private float _offsetHead;

        /// <summary>
        /// Head elevation DATUM offset (metres)
        /// </summary>
        [JsonProperty("offset_head", Order = 3)]
        public float OffsetHead
        {
            get => _offsetHead;
            set
            {
                _offsetHead = value;
                OnChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// Left out of JSON, and only code in this assembly can assign it.
        /// </summary>
        [JsonIgnore]
        internal Action<HSCell> OnChanged;

        /// <summary>
        /// The object initialiser runs the setters on a fresh instance whose OnChanged is null, so
        /// copying raises nothing and the copy starts with no subscriber.
        /// </summary>
        public HSCell Clone()
        {
            return new HSCell
            {
                Column = Column,
                Row = Row,
                OffsetHead = OffsetHead
            };
        }

        public bool Validate()
        {
            HSCellValidator validator = new HSCellValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(HSCell)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
