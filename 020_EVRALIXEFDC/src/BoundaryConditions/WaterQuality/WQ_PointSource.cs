/*
 * Holds one water-quality point source: its name, cell indices, constant flow and concentrations,
 * and series indices. The copy constructor copies each field except SetWQseriesID, which stays
 * false, and deep-clones ConWQ so the copy has its own array.
 */
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.BoundaryConditions.WaterQuality
{
    public class WQ_PointSource
    {
        public string Name;
        public int IPS;
        public int JPS;
        public int KPS;
        public int ICSER8;
        public float ConQ;
        public float[] ConWQ;
        public int QSeries;
        public int CSeries;
        public int MLSeries;
        public int iQSIJ;
        public int iGroup;

        public float QConst;
        public bool SetWQseriesID = false;

        public WQ_PointSource()
        {

        }

        public WQ_PointSource(WQ_PointSource ps)
        {
            Name = ps.Name;
            IPS = ps.IPS;
            JPS = ps.JPS;
            KPS = ps.KPS;
            ICSER8 = ps.ICSER8;
            ConQ = ps.ConQ;
            ConWQ = DeepCopyByExpressionTrees.DeepClone<float[]>(ps.ConWQ);
            QSeries = ps.QSeries;
            CSeries = ps.CSeries;
            MLSeries = ps.MLSeries;
            iQSIJ = ps.iQSIJ;
            iGroup = ps.iGroup;
            QConst = ps.QConst;
        }

        /// <summary>
        /// Only the column and row are set; KPS is left as it was.
        /// </summary>
        public void SetCellIndices(int col, int row)
        {
            IPS = col;
            JPS = row;
        }
    }
}
