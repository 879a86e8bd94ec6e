/*
 * Describes vegetation settings serialized with Newtonsoft.Json. A Vegetation holds flags, counts
 * and a list of VegetationClass entries, and each class owns a VegetationStem. DeepClone copies
 * that tree so that edits to the copy's list, classes or stems do not reach the original.
 */
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using FluentValidation;


namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record Vegetation
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("laminar_flow")]
    public int LaminarFlow { get; set; }

    [JsonProperty("number_of_classes")]
    public int NumberOfClasses { get; set; }

    [JsonProperty("open_water_class")]
    public int OpenWaterClass { get; set; }

    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }

    [JsonProperty("max_velocity")]
    public float MaxVelocity { get; set; }

    [JsonProperty("classes")]
    public List<VegetationClass> Classes { get; set; } = new List<VegetationClass>();

    /// <summary>
    /// A with-expression alone copies Classes by reference, so the list, each class and each stem
    /// are rebuilt here. Classes must not be null, because Select is called on it.
    /// </summary>
    public Vegetation DeepClone() => this with
    {
        Classes = Classes.Select(c => c with
        {
            Stem = c.Stem with { }
        }).ToList()
    };
}


public record VegetationStem
{
    [JsonProperty("density")]
    public float Density { get; set; }

    [JsonProperty("diameter")]
    public float Diameter { get; set; }

    [JsonProperty("height")]
    public float Height { get; set; }
}


public record VegetationClass
{
    /// <summary>
    /// M and Desc are marked JsonIgnore, so JSON never reads or writes them and only code can set
    /// them.
    /// </summary>
    [JsonIgnore]
    public int M { get; set; }

    [JsonProperty("label")]
    public string Label { get; set; } = "";

    [JsonProperty("series_id")]
    public int SeriesId { get; set; }

    [JsonProperty("stem")]
    public VegetationStem Stem { get; set; } = new VegetationStem();

    [JsonProperty("form_factor")]
    public float FormFactor { get; set; }

    [JsonProperty("drag_coeff")]
    public float DragCoeff { get; set; }

    [JsonIgnore]
    public string Desc { get; set; } = "";


    public VegetationClass()
    {
    }

    /// <summary>
    /// For id 3, this sets M to 3 and Label to "Class 3".
    /// </summary>
    public VegetationClass(int id)
    {
        M = id;
        Label = $"Class {id}";
    }

    public override string ToString()
    {
        // Returns only Label, so an object made with id 3 prints as "Class 3".
        return Label;
    }
}
