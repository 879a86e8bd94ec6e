/*
 * Takes a new animation step into the 3D view. It stores the viewer, time and step index,
 * refreshes the transformations, then bumps the data version so SyncSceneShapes rebakes the
 * particle shapes.
 */
using OpenTK.Mathematics;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.EFDC
{
    public partial class LPTLayer
    {
        #region 3D rendering

        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cells = null)
        {
            m_viewer = viewer;

            Time = time;
            TimeIdx = timeIdx;

            UpdateTransformations(viewer);

            // Bump the data version so the scene shapes are rebaked.
            m_sceneDataVersion++;
            SyncSceneShapes();
        }
        #endregion
    }
}
