using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using System;

namespace EVRALIX.EFDC.BoundaryConditions.WaterQuality
{
    /// <summary>
    /// Water-quality open-boundary cell with its face, per-constituent series IDs and
    /// concentrations.
    /// </summary>
    [Serializable]
    public class WQ_OBC
    {
        public int IWQCB;
        public int JWQCB;
        public FaceType Face = FaceType.West;
        public int[] IWQOB;
        public float[][] WQOBC;
        public int ind;
        public int L;

        public void SetCellIndices(int col, int row)
        {
            IWQCB = col;
            JWQCB = row;
        }

        /// <summary>
        /// Copies into this existing instance instead of returning a new one. Arrays are
        /// deep-cloned so both objects can be edited independently.
        /// </summary>
        public void Clone(WQ_OBC bc)
        {
            //We need to make sure to copy these into the model because of the inputcontrol fast forms save to the model
            this.Face = bc.Face;
            this.IWQCB = bc.IWQCB;
            this.JWQCB = bc.JWQCB;
            this.IWQOB = DeepCopyByExpressionTrees.DeepClone<int[]>(bc.IWQOB);
            this.WQOBC = DeepCopyByExpressionTrees.DeepClone<float[][]>(bc.WQOBC);
            this.ind = bc.ind;
            this.L = bc.L;
        }
    }
}
