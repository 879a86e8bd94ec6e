namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Carries a vertical profile over to another number of layers.
    /// </summary>
    public static class VerticalInterpolator<T> where T : IConvertible, IFormattable
    {
        /// <summary>
        /// Each new layer takes the value of the old profile at the height of its centre, read
        /// linearly between old layer centres (held constant beyond the first and last centre).
        /// A profile of one layer is copied to every new layer.
        /// </summary>
        public static T[] RedistributeValues(T[] oldValues, int oldLayers, int newLayers)
        {
            var result = new T[newLayers];
            int n = Math.Min(oldLayers, oldValues.Length);
            if (n <= 0)
                return result;
            for (int k = 0; k < newLayers; k++)
            {
                // Centre of new layer k in old-layer units, with old centres at 0 … n-1.
                double z = (k + 0.5) * n / newLayers - 0.5;
                int k0 = (int)Math.Floor(z);
                double value;
                if (k0 < 0)
                    value = oldValues[0].ToDouble(null);
                else if (k0 >= n - 1)
                    value = oldValues[n - 1].ToDouble(null);
                else
                {
                    double w = z - k0;
                    value = oldValues[k0].ToDouble(null) * (1 - w) + oldValues[k0 + 1].ToDouble(null) * w;
                }
                result[k] = (T)Convert.ChangeType(value, typeof(T));
            }
            return result;
        }
    }
}
