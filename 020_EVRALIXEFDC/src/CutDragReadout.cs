/*
 * Holds a cut drag's two sides, unclaimed count, orientation and anchor point, joined into one
 * readout line.
 */
#nullable disable
namespace EVRALIX.EFDC;

public sealed record CutDragReadout(
    CutDragSide Low,
    CutDragSide High,
    int Unclaimed,
    EVRALIX.Data.InputDataModels.Decomposition.FaceOrientation Orientation,
    double AnchorX,
    double AnchorY)
{
    /// <summary>
    /// N0 shows 12345 as 12,345 under an English culture.
    /// </summary>
    public string Text => $"{Low.Text} · {High.Text} · unclaimed {Unclaimed:N0}";
}
