/*
 * Plain settings holder with defaulted public fields: an index range, direction and cycling flags,
 * a delay, output-format flags, layers and video settings; it has no behaviour of its own.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime;

namespace EVRALIX.EE
{
    public class AnimateBlankingOptions
    {

        public int Index = 0;
        public int FromIndex = 0;
        public int ToIndex = 0;
        public bool Reverse = false;
        public bool Cyclic = false;

        public bool ToAVI = false;
        public bool ToMP4 = false;
        public int Delay = 333;


        /// <summary>
        /// Starts as an empty list rather than null, so layers can be added without first creating
        /// it.
        /// </summary>
        public List<EFDC_Layer> Layers = new List<EFDC_Layer>();
        public Common.Graphics.Settings.VideoSetting VideoOptions = new Common.Graphics.Settings.VideoSetting();
    }
}
