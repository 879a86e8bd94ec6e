/*
 * Pairs a 3D model file path with display settings and a visibility flag, used for the MHK turbine
 * and support drawings.
 */
using EVRALIX.Common.OpenGL;

namespace EVRALIX.EFDC
{
    // Class represents VEG(MHK) object
    public class MHKObject
    {
        public string FileName = null;
        public Object3D Settings = new(0);
        public bool IsShow = true;
        public MHKObject(string fileName, bool isShow = true)
        {
            this.FileName = fileName;
            this.IsShow = isShow;
        }

    }
}
