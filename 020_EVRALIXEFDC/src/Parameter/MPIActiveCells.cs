/*
 * Reports, for each cell, the entry from the grid's decomposition counts that matches the MPI
 * subdomain the cell belongs to. It returns null when the decomposition, the subdomain map or the
 * counts are unavailable.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class MPIActiveCells : Parameter
    {
        public MPIActiveCells ( Model model ) : base( model, Parameters.MPIActiveCells )
        {
            Name  = "MPI Active Cells" ;
            Desc  = "MPI Subdomain Active Cells" ;
            Abbr  = "" ;
            Group = Group.Grid ;
            m_format = "G" ;
            m_NC = 1 ;
            m_NK = 1 ;
            m_units = new[] { new UnitConversion.UnitDimensionless(), new UnitConversion.UnitDimensionless(), } ;
            m_ValidMin = 0.0f ;
            m_3D       = View3DType.SurfaceShade ;
            ViewOpt    = VIEW_2DH | VIEW_3D ;
        }

        public override float[][] GetVerticallyAggregatedValues ( double time , int timeIdx , LayerOptions lyrOpts , int[] cellIdx = null )
        {
            // -----------------------------------------------
            // Cell L counting is always on internal cells
            var nc = cellIdx == null ? m_model.Grid.LC : cellIdx.Length ;

            var decomp = m_model.Grid.Decomp ;
            var mpiSubDomain = m_model.Grid.MPI_SubDomain() ;

            // The subdomain map must cover at least nc entries, and the count array must have at
            // least two entries, or no values are produced.
            if (decomp == null || mpiSubDomain == null || mpiSubDomain.Length < nc)
                return null ;
            
            // UpdateCellDomainIndex runs on every request, so the counts follow the current
            // decomposition.
            var cellCount = m_model.Grid.UpdateCellDomainIndex(decomp) ;

            if (cellCount == null || cellCount.Length < 2)
                return null ;

            var countMPIActiveCell = new float[nc] ;

            for (int i = 0; i < nc; i++)
            {
                // Subdomain numbers are 1-based: a cell in subdomain 3 reads cellCount[2].
                var cellDomainIndex = (int)(mpiSubDomain[cellIdx == null ? i : cellIdx[i]] - 1) ;
                countMPIActiveCell[i] = cellCount[cellDomainIndex] ;
            }

            return new[] { countMPIActiveCell, } ;
        }
    }
}
