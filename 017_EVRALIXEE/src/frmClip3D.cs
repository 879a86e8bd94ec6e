using EVRALIX;

namespace EVRALIX.EE
{
    /// <summary>
    /// Clipping/blanking of a 3D layer: the blanking option, the I, J (and for a volume K) index
    /// ranges shown, and the value range clipped to.
    /// </summary>
    public class frmClip3D : frmFieldEditor
    {
        public frmClip3D(EFDC_Layer layer, bool isVolume)
            : base("Clipping/Blanking: " + layer.Name, null, null)
        {
            if (isVolume)
                AddFields("Layer", layer, false, "Blanking", "I1", "I2", "J1", "J2", "K1", "K2", "LowerClipValue", "UpperClipValue");
            else
                AddFields("Layer", layer, false, "Blanking", "I1", "I2", "J1", "J2", "LowerClipValue", "UpperClipValue");
        }
    }
}
