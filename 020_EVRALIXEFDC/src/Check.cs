using System.Collections.Generic;

namespace EVRALIX.EFDC;


/// <summary>
/// A finding of a decomposition check.
/// </summary>
public sealed record DecompCheck( CheckSeverity Severity, string Text );

/// <summary>
/// One layer bound of a cut, and how it stands against the head submodel's live cells. Leak counts the
/// reach the finest layout leaks on, so Needs brackets how many layers would seal it, with 0 used the
/// two ends may not meet, null they meet as is or no longer overlie.
/// </summary>
public sealed record CutEndSeal(int Segment, CutSide Side, int Leak, int Slack, int? Needs);

/// <summary>
/// How one cut wall's non water borders stand against the layout. Seals tells whether the wall seals as
/// laid out; Separates holds what the wall separates once a state solve is offered, null where it does not.
/// </summary>
public sealed record CutSealDiagnostic(int CutId, string Name, bool Seals, IReadOnlyList<CutEndSeal> Ends, int[] Separates)
{
  /// <summary>
  /// Whether the findings hold the cut shut once a state solve is offered, sealing without one at need.
  /// </summary>
  public bool Holds => Seals || Separates != null;

  /// <summary>
  ///  the open faces the layout leaks on, across both ends.
  /// </summary>
  public int OpenFaces
  {
	// Sums Leak over every end record, so a wall whose Ends list is empty reports 0 open faces.
	get {
	  int open = 0;
	  foreach (CutEndSeal end in Ends)
		open += end.Leak;
	  return open;
	}
  }

  /// <summary>
  ///  how far the two ends may move without crossing, across both ends.
  /// </summary>
  public int Slack
  {
	// Adds each end's Slack, so ends with slack 2 and 3 give 5, and an empty Ends list gives 0.
	get {
	  int slack = 0;
	  foreach (CutEndSeal end in Ends)
		slack += end.Slack;
	  return slack;
	}
  }
}
