/*
 * Holds settings for a blanking animation as public mutable fields, with defaults set in their
 * initializers.
 */
using System.Collections.Generic;
using EVRALIX.Common.Graphics.Settings;

namespace EVRALIX.EE
{
    public class AnimateBlankingOptions
    {
        public List<EFDC_Layer> Layers = new List<EFDC_Layer>();
        public VideoSetting VideoOptions = new VideoSetting();
        public int Delay = 333;
        public float Step = 1.0f;
        /// <summary>
        /// These indices and the flags below start at zero or false, because the constructor
        /// assigns nothing.
        /// </summary>
        public int Index, FromIndex, ToIndex;
        public bool Reverse, Cyclic;
        public bool ToAVI, ToMP4;

        public AnimateBlankingOptions()
        {
        }
    }
}
