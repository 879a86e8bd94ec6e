/*
 * Holds one display part of a device: its mesh file path, whether it is shown, and its Object3D
 * settings.
 */
using EVRALIX.Common.OpenGL;

namespace EVRALIX.EFDC
{
    public class MHKObject
    {
        public string FileName;
        public bool IsShow = true;
        public Object3D Settings = new Object3D();

        public MHKObject(string fileName, bool isShow = true)
        {
                FileName=fileName;
                IsShow = isShow;
        }

    }

}
