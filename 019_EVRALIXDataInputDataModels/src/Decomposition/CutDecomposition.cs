using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Linq;
using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// User-authored subdomain decomposition, schema 2 ("cut-and-tag").
///
/// The user cuts the mesh along cell faces and tags the resulting regions.
/// A cut is a set of faces; subdomains are given by their seed cells.
/// </summary>
public class CutDecomposition
{
    /// <summary>
    /// A file without this key reads as schema 2.
    /// </summary>
    [JsonProperty("schema_version")]
    public int SchemaVersion { get; set; } = 2;

    [JsonProperty("options")]
    public CutOptions Options { get; set; } = new();

    /// <summary>
    /// User-drawn cut lines.
    /// </summary>
    [JsonProperty("cut_lines")]
    public List<CutLine> CutLines { get; set; } = new();

    [JsonProperty("subdomains")]
    public List<CutSubDomain> Subdomains { get; set; } = new();

    /// <summary>
    /// Mirrors the decomposition along the I axis for a mesh of <paramref name="ic"/> columns.
    /// Face lines of I-face segments map to ic + 2 - I, all other I indices to ic + 1 - I.
    /// </summary>
    public void FlipI(int ic)
    {
        // Null lists are treated as empty, so a partly filled decomposition can be flipped without
        // throwing.
        foreach (var line in CutLines ?? new List<CutLine>())
        {
            foreach (var segment in line.Segments ?? new List<CutSegment>())
            {
                bool onFaceLine = segment.Orientation == FaceOrientation.IFace;
                segment.Start.I = onFaceLine ? ic + 2 - segment.Start.I : ic + 1 - segment.Start.I;
                segment.End.I = onFaceLine ? ic + 2 - segment.End.I : ic + 1 - segment.End.I;
            }
        }

        // Separates holds subdomain Ids, not positions, so it is left unchanged.
        foreach (var sub in Subdomains ?? new List<CutSubDomain>())
        {
            foreach (var cell in sub.SeedCells ?? new List<IJ>())
            {
                // Seed cells are cells, never face lines, so they always use ic + 1 - I.
                cell.I = ic + 1 - cell.I;
            }

            // This runs for every subdomain, even one with no seed cells, since the whole mesh has
            // been reoriented.
            ClearDerived(sub);
        }
    }

    /// <summary>
    /// Mirrors the decomposition along the J axis for a mesh of <paramref name="jc"/> rows.
    /// Face lines of J-face segments map to jc + 2 - J, all other J indices to jc + 1 - J.
    /// </summary>
    public void FlipJ(int jc)
    {
        foreach (var line in CutLines ?? new List<CutLine>())
        {
            foreach (var segment in line.Segments ?? new List<CutSegment>())
            {
                bool onFaceLine = segment.Orientation == FaceOrientation.JFace;
                segment.Start.J = onFaceLine ? jc + 2 - segment.Start.J : jc + 1 - segment.Start.J;
                segment.End.J = onFaceLine ? jc + 2 - segment.End.J : jc + 1 - segment.End.J;
            }
        }

        foreach (var sub in Subdomains ?? new List<CutSubDomain>())
        {
            foreach (var cell in sub.SeedCells ?? new List<IJ>())
            {
                cell.J = jc + 1 - cell.J;
            }

            ClearDerived(sub);
        }
    }

    /// <summary>
    /// Transposes the decomposition: every pair (i, j) becomes (j, i), both on each
    /// subdomain's seed cells and on the corners of each cut segment, and each segment's
    /// orientation switches between I face and J face.
    ///
    /// The transform is involutive: applying it twice gives back the original decomposition.
    /// </summary>
    public void Transpose()
    {
        foreach (var line in CutLines ?? new List<CutLine>())
        {
            foreach (var segment in line.Segments ?? new List<CutSegment>())
            {
                (segment.Start.I, segment.Start.J) = (segment.Start.J, segment.Start.I);
                (segment.End.I, segment.End.J) = (segment.End.J, segment.End.I);
                // Any orientation other than IFace becomes IFace.
                segment.Orientation = segment.Orientation == FaceOrientation.IFace
                    ? FaceOrientation.JFace
                    : FaceOrientation.IFace;
            }
        }

        foreach (var sub in Subdomains ?? new List<CutSubDomain>())
        {
            foreach (var cell in sub.SeedCells ?? new List<IJ>())
            {
                (cell.I, cell.J) = (cell.J, cell.I);
            }

            ClearDerived(sub);
        }
    }

    /// <summary>
    /// Resets CellCount to 0 and BoundingBox to null.
    /// </summary>
    private static void ClearDerived(CutSubDomain sub)
    {
        // Neither field survives a reorientation, so both are cleared.
        sub.CellCount = 0;
        sub.BoundingBox = null;
    }
}

public class CutOptions
{
    [JsonProperty("balance_metric")]
    public BalanceMetric BalanceMetric { get; set; }

    /// <summary>
    /// What happens to cells that no subdomain claims.
    /// </summary>
    [JsonProperty("orphan_policy")]
    public OrphanPolicy OrphanPolicy { get; set; } = OrphanPolicy.AssignNearest;

    [JsonProperty("orphan_min_cells")]
    public int OrphanMinCells { get; set; } = 10;

    /// <summary>
    /// Obsolete: contiguity is an invariant of the decomposer, not an option.
    /// The key is still read and written for older files.
    /// </summary>
    [Obsolete("Contiguity is an invariant of the decomposer, not an option; the key is read and written for older files until the engine reader is confirmed not to want it.")]
    [JsonProperty("require_contiguous_subdomains")]
    public bool RequireContiguousSubdomains { get; set; } = true;
}

/// <summary>
/// A straight run of faces, given by its two corner points.
/// </summary>
public class CutSegment
{
    [JsonProperty("orientation")]
    public FaceOrientation Orientation { get; set; }

    [JsonProperty("start")]
    public IJ Start { get; set; } = new();

    [JsonProperty("end")]
    public IJ End { get; set; } = new();

    /// <summary>
    /// True when both corners sit on the same line — the same I line for an
    /// <see cref="FaceOrientation.IFace"/> segment, the same J line for a
    /// <see cref="FaceOrientation.JFace"/> segment.
    /// </summary>
    [JsonIgnore]
    public bool IsAligned => Orientation == FaceOrientation.IFace
        ? Start.I == End.I
        : Start.J == End.J;
}

public class CutLine
{
    [JsonProperty("id")]
    public int Id { get; set; }

    /// <summary>
    /// Human-readable name for the line.
    /// </summary>
    [JsonProperty("name")]
    public string Name { get; set; } = "";

    /// <summary>
    /// A null description is left out of the file.
    /// </summary>
    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }

    /// <summary>
    /// The subdomains this line borders, by subdomain Id. Omitted when not set.
    /// </summary>
    [JsonProperty("separates", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(InlineArrayJsonConverter))]
    public int[] Separates { get; set; }
    [JsonProperty("segments")]
    public List<CutSegment> Segments { get; set; } = new();

    /// <summary>
    /// False switches the line off without deleting it. Defaults to true and is omitted
    /// from the file while it is.
    /// </summary>
    [JsonProperty("active", DefaultValueHandling = DefaultValueHandling.Ignore)]
    [DefaultValue(true)]
    public bool Active { get; set; } = true;
}
