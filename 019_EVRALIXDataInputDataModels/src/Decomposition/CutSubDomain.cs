using System.Collections.Generic;
using EVRALIX.Data.Converters;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// Represents a subdomain in the decomposition process.
/// </summary>
/// <remarks>
/// Echoes the actual <c>CUTSUBDOMAINS</c> JSON schema:
/// <code>
/// { "id", "mpi_rank", "seed_cells": [[i,j], ...], "cell_count",
///   "bounding_box": { "i_min", "i_max", "j_min", "j_max" },
///   "name", "active" }
/// </code>
/// </remarks>
public class CutSubDomain
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("mpi_rank")]
    public int MpiRank { get; set; }

    /// <summary>
    /// Subdomain seed cells (inline-serialized [[i,j],...]).
    /// Normalized to never be null.
    /// </summary>
    [JsonProperty("seed_cells")]
    [JsonConverter(typeof(InlineArrayJsonConverter))]
    public List<IJ> SeedCells
    {
        get => m_seedCells;
        // A null assignment, e.g. "seed_cells": null in the JSON, is stored as an empty list, so
        // readers never need a null check.
        set => m_seedCells = value ?? new List<IJ>();
    }

    /// <summary>
    /// Legacy single i, j seed cell. Accepted on read so documents written
    /// by the old backend still deserialize; never written back.
    /// </summary>
    [JsonProperty("seed_cell")]
    public IJ LegacySeedCell
    {
        set
        {
            // Read-only as a fallback: it is applied only while no seed cells exist. If
            // "seed_cell" is read first, a later "seed_cells" value replaces it.
            if (value != null && SeedCells.Count == 0)
                SeedCells = new List<IJ> { value };
        }
    }

    [JsonProperty("cell_count")]
    public int CellCount { get; set; }

    /// <summary>
    /// A null box is left out of the written JSON rather than written as null.
    /// </summary>
    [JsonProperty("bounding_box", NullValueHandling = NullValueHandling.Ignore)]
    public BoundingBox BoundingBox { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; } = string.Empty;

    [JsonProperty("active")]
    public bool Active { get; set; } = true;

    /// <summary>
    /// Initialized here so the getter returns a list even when the setter is never called.
    /// </summary>
    private List<IJ> m_seedCells = new List<IJ>();
}

/// <summary>An (i, j) cell coordinate, inline-serialized as [i, j].</summary>
[JsonConverter(typeof(InlineObjectJsonConverter))]
public class IJ
{
    [JsonProperty("i")]
    public int I { get; set; }

    [JsonProperty("j")]
    public int J { get; set; }

    public IJ() { }

    public IJ(int i, int j)
    {
        I = i;
        J = j;
    }
}

/// <summary>Cell bounds, inline-serialized as {"i_min","i_max","j_min","j_max"}.</summary>
[JsonConverter(typeof(InlineObjectJsonConverter))]
public class BoundingBox
{
    [JsonProperty("i_min")]
    public int IMin { get; set; }

    [JsonProperty("i_max")]
    public int IMax { get; set; }

    [JsonProperty("j_min")]
    public int JMin { get; set; }

    [JsonProperty("j_max")]
    public int JMax { get; set; }
}
