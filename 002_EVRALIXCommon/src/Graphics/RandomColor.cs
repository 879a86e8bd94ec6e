/*
 * Picks a random named colour by reflecting once over Color's public static properties, then
 * choosing one name per call.
 */
using System;
using System.Drawing;
using System.Reflection;

namespace EVRALIX.Common.Graphics
{
    public class RandomColor
    {
        private PropertyInfo[] proInfos;
        private Type colortype = typeof(Color);
        private Random rand = new Random();
        public RandomColor()
        {


            proInfos = colortype.GetProperties(BindingFlags.Public | BindingFlags.Static);

        }

        public Color NextColor()
        {
            // Upper bound is exclusive, so every index is valid.
            return Color.FromName(proInfos[rand.Next(0, proInfos.Length)].Name);
        }
    }
}
