/*
 * Names a structure's sub-structure rating tables as a table count plus label strings.
 * NumberOfTables is stored on its own and is not derived from TableLabels, so a count of 3 beside
 * two labels is serialised unchanged. Because the default list starts empty, Json.NET adds the
 * JSON labels into it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class RatingTablesInfo
    {
        /// <summary>
        /// Number of sub-structure rating tables
        /// </summary>
        [JsonProperty("number_of_tables", Order = 1)]
        public int NumberOfTables { get; set; }

        [JsonProperty("table_labels", Order = 2)]
        public List<string> TableLabels { get; set; } = new List<string>();

        /// <summary>
        /// A null TableLabels becomes an empty list in the copy; otherwise the labels are copied
        /// into a new list.
        /// </summary>
        public RatingTablesInfo Clone()
        {
            return new RatingTablesInfo
            {
                NumberOfTables = NumberOfTables,
                TableLabels = TableLabels != null
                    ? new List<string>(TableLabels)
                    : new List<string>()
            };
        }
        
        public bool Validate()
        {
            RatingTablesInfoValidator validator = new RatingTablesInfoValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(RatingTablesInfo)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
