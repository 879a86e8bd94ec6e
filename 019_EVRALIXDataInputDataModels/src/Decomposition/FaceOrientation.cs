namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// The cell faces a cut segment runs along: a line of constant I or of constant J.
/// </summary>
public enum FaceOrientation
{
    IFace = 0,
    JFace = 1,

    I = IFace,
    J = JFace,
    Row = JFace,
    Vertical = JFace,
    Horizontal = IFace
}
