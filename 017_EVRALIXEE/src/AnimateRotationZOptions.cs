using EVRALIX.Common.Graphics.Settings;

namespace EVRALIX.EE
{
    /// <summary>
    /// Settings of the 3D view's rotation about the vertical axis: each timer tick (Delay, in
    /// milliseconds) turns the view Step degrees further until Total degrees are done, or without
    /// end when Cyclic. Angle is the turn from the starting view, in degrees, as the view's Rotate
    /// takes it.
    /// </summary>
    public class AnimateRotationZOptions
    {
        public VideoSetting VideoOptions = new VideoSetting();
        public int Delay = 100;
        public float Step = 2.0f;
        public float Total = 360.0f;
        public bool Cyclic;
        public bool ToAVI, ToMP4;
        public float Angle;
        /// <summary>Starts a new rotation.</summary>
        public void Reset()
        {
            Angle = 0f;
        }

        /// <summary>Advances one step; false when the rotation is complete.</summary>
        public bool Rotate()
        {
            if (!Cyclic && Angle + Step > Total + 1e-4f)
                return false;
            Angle = Cyclic ? (Angle + Step) % 360f : Angle + Step;
            return true;
        }
    }
}
