namespace EVRALIX.EE
{
    using EVRALIX.Data.InputDataModels.Decomposition;


    /// <summary>
    /// One end of a cut segment.
    /// </summary>
    public readonly record struct CutGrip(CutSegment Segment, CutEnd End);
}
