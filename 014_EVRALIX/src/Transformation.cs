using System;

namespace EVRALIX
{
    /// <summary>
    /// Maps axis values onto a pixel line and back. Linear and DateTime axes (days from the
    /// chart's DateBase) map values in proportion; logarithmic axes map their base-10 logarithm.
    /// Min maps to Begin and Max to End, so a reversed or vertical axis passes its ends swapped.
    /// </summary>
    [Serializable]
    public class Transformation
    {
        public TransformationType Type { get; set; }
        public double Min { get; private set; }
        public double Max { get; private set; }
        public double Begin { get; private set; }
        public double End { get; private set; }

        public Transformation() : this(TransformationType.Linear, 0, 1, 0, 1)
        {
        }

        public Transformation(TransformationType type, double min, double max, double begin, double end)
        {
            Type = type;
            Min = min;
            Max = max;
            Begin = begin;
            End = end;
        }

        private double Scale(double value)
        {
            return Type == TransformationType.Logarithmic ? Math.Log10(value) : value;
        }

        private double Unscale(double value)
        {
            return Type == TransformationType.Logarithmic ? Math.Pow(10, value) : value;
        }

        /// <summary>
        /// Value to pixel. A zero span puts every value at Begin.
        /// </summary>
        public float Forward(double value)
        {
            double span = Scale(Max) - Scale(Min);
            if (span == 0) return (float)Begin;
            return (float)(Begin + (Scale(value) - Scale(Min)) * (End - Begin) / span);
        }

        /// <summary>
        /// Pixel to value. A zero pixel span gives Min.
        /// </summary>
        public double Backward(double pixel)
        {
            if (End == Begin) return Min;
            return Unscale(Scale(Min) + (pixel - Begin) * (Scale(Max) - Scale(Min)) / (End - Begin));
        }

        public override string ToString()
        {
            return string.Format("{0}: [{1}:{2}] -> [{3}:{4}]", Type, Min, Max, Begin, End);
        }
    }
}
