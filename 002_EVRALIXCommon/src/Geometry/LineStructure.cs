/*
 * Bundles public fields for one line's endpoints, slope, intercepts, vertical flag, angle values
 * and genA, genB, genC; it has no logic, so whoever fills it keeps them consistent.
 */
namespace EVRALIX.Common.Geometry
{
    public class LineStructure
    {
        public string ID;
        public double Slope;
        public double Intercept;
        public double InterceptX;
        public bool Vertical = false;
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        public double Hypotenuse;
        public double Angle;
        public float CosA;
        public float SinA;
        public float genA;
        public float genB;
        public double genC;

        public LineStructure()
        {
        }
    }
}
