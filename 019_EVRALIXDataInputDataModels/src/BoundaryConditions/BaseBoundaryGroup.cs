/*
 * Generic base for a named group of boundary cells that Newtonsoft.Json reads and writes with an
 * id, a name, a cell list and a map from series key to series index. Once deserialization
 * finishes, the OnDeserialized hook calls Validate with listing turned on, so an invalid group is
 * reported on the console as soon as it is read. Subclasses copy the shared fields through
 * CloneBaseTo, which gives the target its own dictionary and its own concentration object.
 */
using EVRALIX.Common.Enums;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Interfaces;
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public class BaseBoundaryGroup<TCell> : IBaseBoundaryGroup where TCell : class
{
    private string _id;

    [JsonProperty("id", Order = 1)]
    public virtual string ID
    {
        // A missing or empty id is made on first read by hashing a new GUID string and writing the
        // hash in hex. It is stored in the field, so later reads return the same value.
        get
        {
            if (string.IsNullOrEmpty(_id))
                _id = Guid.NewGuid().ToString().GetHashCode().ToString("x");
            return _id;
        }
        set => _id = value;
    }

    [JsonProperty("name", Order = 2)]
    public virtual string Name { get; set; } = "group";

    public virtual int FlowMultiplier { get; set; }

    /// <summary>
    /// Gives 0 when the cell list is null, for example when JSON sets it to null.
    /// </summary>
    [JsonIgnore]
    public int CellCount => GroupCells?.Count ?? 0;

    public virtual TimeConstantConcentrations ConstantConcentration { get; set; }

    [JsonProperty("cells", Order = 100)]
    public virtual List<TCell> GroupCells { get; set; } = new List<TCell>();

    /// <summary>
    /// The default maps every SeriesKey value to 0. BoundaryGroupValidator reads eight keys through
    /// the indexer, so those keys are expected to be present.
    /// </summary>
    [JsonProperty("series_ids", Order = 18)]
    [JsonConverter(typeof(EVRALIX.Data.Converters.EnumKeyDictionaryConverter<SeriesKey>), new object[] { new[] { "toxic:chemfate" } })]
    public virtual Dictionary<SeriesKey, int> SeriesIndices { get; set; } = Enum.GetValues(typeof(SeriesKey)).Cast<SeriesKey>().ToDictionary(k => k, k => 0);

    public BaseBoundaryGroup()
    {
        Name = "group";
        ConstantConcentration = new TimeConstantConcentrations();
    }
    /// <summary>
    /// Orders groups by name using ordinal comparison that ignores case; other is dereferenced, so
    /// it must not be null.
    /// </summary>
    public int CompareTo(IBaseBoundaryGroup other)
    {
        return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
    }

    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
        Validate(true);
    }

    protected void CloneBaseTo(BaseBoundaryGroup<TCell> target)
    {
        target.ID = ID;
        target.Name = Name;
        target.FlowMultiplier = FlowMultiplier;
        // A new dictionary, so edits to the target's indices leave this group unchanged; the cell
        // list is not copied by this method.
        target.SeriesIndices = new Dictionary<SeriesKey, int>(SeriesIndices);
        target.ConstantConcentration = ConstantConcentration.Clone();
    }

    public bool Validate(bool listErrors)
    {
        var validator = new BoundaryGroupValidator();
        var result = validator.Validate(this);
        // The colour is saved before any change so it can be restored after the failures are
        // printed in red.
        var consoleColor = Console.ForegroundColor;
        if (!result.IsValid && listErrors)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            foreach (ValidationFailure error in result.Errors)
            {
                Console.WriteLine($"{Name} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
            Console.ForegroundColor = consoleColor;
        }
        return result.IsValid;
    }
}
