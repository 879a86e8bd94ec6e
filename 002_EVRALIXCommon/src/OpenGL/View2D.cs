namespace EVRALIX.Common.OpenGL
{
    /// <summary>
    /// The viewer of the plan (2D) views.
    /// </summary>
    public class View2D : Viewer
    {
    }
}
