using System.Collections.Generic;
using EVRALIX.Data.InputDataModels.Decomposition;


namespace EVRALIX.EFDC;


/// <summary>
/// One volume model a cut's two sides divide the water between, the measure a changed cut's current split
/// is weighed against. The model's own name, falling back to its number.
/// </summary>
public readonly record struct CutDragSide( int Id, string Name, int Count, int Delta )
{
  /// <summary>
  /// how the side is named, its own name where it has one, the number it is counted under otherwise.
  /// </summary>
  public string Label => string.IsNullOrEmpty( Name ) ? Id.ToString() : Name;

  /// <summary>
  /// the side's label, its cell count and the signed change of that count.
  /// </summary>
  public string Text => $"{Label} {Count:N0} ({Delta:+#,##0;-#,##0;0})";
}


/// <summary>
/// The count of cells a volume model holds, with its rank, bounding box, box fill, load share,
/// pieces, halo cells and idle seeds, for reporting.
/// </summary>
public sealed record CutSubDomainStats(int Id, string Name, int MpiRank, int CellCount, BoundingBox BoundingBox, double BoxFill, double LoadShare, int Pieces, int HaloCells, IReadOnlyList<int> IdleSeeds);
