/*
 * Holds two 3D points (x1 to z2) with an integer L, a visited flag, a two-slot Pos array and
 * BCType text.
 */
namespace EVRALIX.EFDC
{  
    public class OutLineCell
    {
        public double x1, y1, z1, x2, y2, z2;
        public int L;
        public bool Visited;
        public int[] Pos = new int[2];
        public string BCType = "";
        public OutLineCell()
        { 
        }
    }
}
