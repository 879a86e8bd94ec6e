/*
 * Loads a model grid from its input files and sets the vertical layering of each cell.
 * ReadFromFiles builds the cells and their neighbour links from cell.inp. It then reads geometry
 * from dxdy.inp and lxly.inp, and takes corners from corners.inp or builds them by averaging the
 * rectangle corners that cells share. ReadGridComponents works on those cells: it reads
 * connection, mask and blocking files and assigns layering by IGRIDV, using uniform sigma, one of
 * three sigma-zed schemes, sgzlayer.inp, or GVC reference elevations. Layering lives on each cell
 * as KL (the 1-based bottom active layer), a DZC array of per-layer fractions, and ZScale factors,
 * which the volume and thickness helpers read back. Separate corner-cell checks classify and
 * recode triangular cells by which adjacent neighbours are missing.
 */
using EVRALIX.Common;
using EVRALIX.Common.Forms;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public partial class Grid
    {
        /// <summary>
        /// Classifies a cell list by its corner cells: cells missing exactly two adjacent
        /// neighbours (south+west, west+north, north+east or east+south) while the other two exist.
        /// It returns -1 when no such cell is found, and 0 when these cells mix CONNECTEDNODE with
        /// other codes. Otherwise it returns the Unconnected or Connected value of TriangularTypes.
        /// Cells missing two opposite neighbours, or three, are not counted as corners.
        /// </summary>
        public int TriangularType(List<Cell> cells)
        {
            bool isTriangularCells = false;
            bool hasUnConnectedNodeCells = false;
            bool hasConnectedNodeCells = false;

            foreach(Cell cell in cells)
            {
                // The four branches test the four corner orientations. A cell matches at most one,
                // since each needs its two missing sides to be adjacent and the other two present.
                if (cell.South == null && cell.West == null && cell.North != null && cell.East != null)
                {
                    isTriangularCells = true;
                    if (cell.Code == (int)CODEData.CONNECTEDNODE)
                    {
                        hasConnectedNodeCells = true;
                    }
                    if (cell.Code != (int)CODEData.CONNECTEDNODE)
                    {
                        hasUnConnectedNodeCells = true;
                    }
                }
                else if (cell.West == null && cell.North == null && cell.East != null && cell.South != null)
                {
                    isTriangularCells = true;
                    if (cell.Code == (int)CODEData.CONNECTEDNODE)
                    {
                        hasConnectedNodeCells = true;
                    }
                    if (cell.Code != (int)CODEData.CONNECTEDNODE)
                    {
                        hasUnConnectedNodeCells = true;
                    }
                }
                else if (cell.North == null && cell.East == null && cell.South != null && cell.West != null)
                {
                    isTriangularCells = true;
                    if (cell.Code == (int)CODEData.CONNECTEDNODE)
                    {
                        hasConnectedNodeCells = true;
                    }
                    if (cell.Code != (int)CODEData.CONNECTEDNODE)
                    {
                        hasUnConnectedNodeCells = true;
                    }
                }
                else if (cell.East == null && cell.South == null && cell.West != null && cell.North != null)
                {
                    isTriangularCells = true;
                    if (cell.Code == (int)CODEData.CONNECTEDNODE)
                    {
                        hasConnectedNodeCells = true;
                    }
                    if (cell.Code != (int)CODEData.CONNECTEDNODE)
                    {
                        hasUnConnectedNodeCells = true;
                    }
                }
            }

            // Example: one corner with CONNECTEDNODE and one with another code set both flags and
            // return 0. A list with no corner cells skips this block and returns -1.
            if (isTriangularCells)
            {
                if (hasConnectedNodeCells && hasUnConnectedNodeCells)
                {
                    return 0; // mix type
                }
                else if (hasUnConnectedNodeCells)
                {
                    return (int)TriangularTypes.Unconnected;
                }
                else if (hasConnectedNodeCells)
                {
                    return (int)TriangularTypes.Connected;
                }
            }            

            return -1; // not triangular
        }

        /// <summary>
        /// With toCellQD set, every cell whose code is 1 to 4 becomes CONNECTEDNODE, whatever its
        /// neighbours. Otherwise each corner cell, found by the same four patterns TriangularType
        /// uses, gets the unconnected code for its orientation: S+W missing gives c, W+N gives d,
        /// N+E gives a, E+S gives b. This branch ignores the old code, and cells that are not
        /// corners keep theirs.
        /// </summary>
        public void UpdateTriangularCells(List<Cell> cells, bool toCellQD)
        {
            Cell c;
            if (toCellQD)
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    c = cells[i];
                    if (c.Code > 0 && c.Code < 5)
                    {
                        c.Code = (int)CODEData.CONNECTEDNODE;
                    }
                }
            }
            else
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    c = cells[i];
                    if (c.South == null && c.West == null && c.North != null && c.East != null)
                    {
                        c.Code = (int)CODEData.TriUNCONNECTEDc;
                    }
                    else if (c.West == null && c.North == null && c.East != null && c.South != null)
                    {
                        c.Code = (int)CODEData.TriUNCONNECTEDd;
                    }
                    else if (c.North == null && c.East == null && c.South != null && c.West != null)
                    {
                        c.Code = (int)CODEData.TriUNCONNECTEDa;
                    }
                    else if (c.East == null && c.South == null && c.West != null && c.North != null)
                    {
                        c.Code = (int)CODEData.TriUNCONNECTEDb;
                    }
                }
            }
        }

        /// <summary>
        /// Compute the cell volume (in m³) at layer L, vertical index k,
        /// using the cell's DZC[k] fraction and a given or current depth.
        /// If `depth` is NaN → use Cell.Depth (cumulative HP, in m).
        /// </summary>
        public float CellLayerVolume(int L, int k, float depth = float.NaN)
        {
            // Bounds check
            if (L < 0 || L >= this.LC)
                return float.NaN;

            Cell cell = this.m_Cells[L];
            // KL is the 1-based bottom active layer, so any k below Top is an inactive layer and
            // gives NaN, as does k at or above KC.
            int Top = cell.KL - 1; // 0-based index of top layer
            if (k < Top || k >= this.KC)
                return float.NaN;

            // Horizontal area (m²) ≈ DX * DY
            float area = cell.DX * cell.DY;
            
            float d = float.IsNaN(depth) ? cell.Depth : depth;
            // Vertical fraction of the layer
            float dzck = this.DZCK(L, k, 1f);
            // DZCK with depth 1 returns the cell's own DZC[k] fraction, not the grid-wide value
            // from GetDZC, so the result is DX*DY*depth*fraction. For DX 100, DY 50, depth 4 and
            // DZC[k] 0.25 this is 5000 m³. A NaN from DZCK, such as for a cell without a DZC
            // array, passes through.
            return area * d * dzck;
        }


        /// <summary>
        /// Gets the vertical layer thickness (DZC) with scaling applied when IGRIDV = 3.
        /// </summary>
        /// <param name="k">Zero-based layer index.</param>
        /// <returns>Scaled DZC value if IGRIDV = 3, otherwise raw DZC.</returns>
        public float GetDZC(int k)
        {
            // Reads the grid-wide DZC array, not a cell's own array. An index outside it throws
            // instead of returning NaN as the per-cell methods do.
            if (k < 0 || k >= this.DZC.Length)
                throw new System.ArgumentOutOfRangeException(nameof(k), $"Invalid layer index {k} (must be 0–{this.DZC.Length - 1}).");

            if (this.IGRIDV == 3)
            {
                // Compute total sum of DZC[]
                float sumDZC = this.DZC.Sum();
                // With IGRIDV 3 the stored values are divided by their total, e.g. DZC {2, 3, 5}
                // gives 0.3 for k = 1. A zero or negative total throws.
                if (sumDZC <= 0)
                    throw new System.InvalidOperationException("Total DZC sum must be positive when IGRIDV = 3.");

                // Normalize using the sum
                return this.DZC[k] / sumDZC;
            }
            else
            {
                return this.DZC[k]; // no normalization for other modes
            }
        }

        /// <summary>
        /// Computes the vertical cell thickness for grid cell (L, k).
        /// </summary>
        /// <param name="L">Grid cell index (0-based).</param>
        /// <param name="k">Layer index (0-based).</param>
        /// <param name="depth">Optional local depth. If not provided, uses 1.0f.</param>
        /// <returns>Vertical thickness DZC(L,k).</returns>
        public float DZCK(int L, int k, float depth = 1f)
        {
            if (L < 0 || L >= this.LC)
                return float.NaN;

            Cell cell = this.m_Cells[L];
            // A KL of 0 is treated like bottom layer 1, so kTop never goes below 0.
            int kTop = (cell.KL > 0) ? cell.KL - 1 : 0;
            if (k < kTop || k >= this.KC || cell.DZC == null)
                return float.NaN;

            // depth scales the fraction into a thickness; with the default 1 the raw fraction
            // comes back.
            return cell.DZC[k] * depth;
        }

        /// <summary>
        /// Computes the vertical cell thickness for grid cell (L, k) based on DZCTV mode.
        /// </summary>
        /// <param name="L">Grid cell index (0-based).</param>
        /// <param name="kTop">Top layer index (0-based).</param>
        /// <param name="depth">Optional local depth. If not provided, uses 1.0f.</param>
        /// <returns>Vertical thickness DZC(L,k).</returns>
        public float DZCKTop(int L, int kTop, float depth = 1f)
        {
            float sumDzc = 0f;

            if (L < 0 || L >= this.LC)
                return float.NaN;

            Cell cell = this.m_Cells[L];
            if (kTop < cell.KL - 1 || kTop > this.KC)
                return float.NaN;

            // Basic DZC value = DZC[k]
            // For IGRIDV>1, DZCTV computed differently depending on DZCTV mode
            if (this.IGRIDV > 1)            
            {                
                // For IGRIDV above 1 the bottom active layer contributes its own DZC value, and
                // each further layer below kTop adds ZScale2. Example: KL 3 and kTop 5 give DZC[2]
                // plus two ZScale2 terms, for k = 3 and 4. kTop may equal KC to cover every layer.
                sumDzc = cell.DZC[cell.KL - 1];
                for (int k = cell.KL; k < kTop; k++)
                {
                    sumDzc += cell.ZScale2;
                }
            }
            // Basic DZC value = Sigma Layered.
            else
            {
                // Sigma layering adds one ZScale2 per layer from KL-1 to kTop-1, so KL 1, kTop 4
                // and ZScale2 1 give 4.
                for (int k = cell.KL - 1; k < kTop; k++)
                {
                    sumDzc+= cell.ZScale2;
                }
            }

            return sumDzc;
        }

        /// <summary>
        /// Turns every cell into a plain sigma column with bottom layer 1, scales of 1 and the
        /// given DZC array. The depth scan only guards against uninitialised depths: if no cell is
        /// deeper than Model.HOFF, a dialog is shown and nothing changes. The return value is 0 on
        /// both paths.
        /// </summary>
        public int SetSigma ( bool RedistributeBCs, float[] DZC )
        {
            int TMP = 0;

            float maxDepth = 0;
            float[] depth = new float[m_CelCnt];
            for ( int i=0; i<m_CelCnt; i++ )
            {
                depth[i] = m_Cells[i].Depth;
                if ( maxDepth < depth[i] ) maxDepth = depth[i];
            }

            if ( maxDepth <= Model.HOFF )
            {
                DialogService.Show( "Bad Depths. Depth may not be initialized. \nMake sure bottom elevations and water surface elevations are defined before setting Sigma layering." );
                return TMP;
            }

            for ( int i=0; i<m_CelCnt; i++ )
            {
                Cell c = m_Cells[i];

                // Standard 
                c.KL = 1;
                // All cells receive the same array reference, so an in-place change to one cell's
                // DZC is seen by every cell.
                c.DZC = DZC;
                c.ZScale = 1;
                c.ZScale2 = 1;
            }

            return TMP;
        }

        /// <summary>
        /// Raises the bottom layer of any cell whose KL lies below the lowest KL of all its
        /// existing neighbours (capped at lKC), so no cell keeps active layers beneath all of its
        /// neighbours. Does nothing when lIGRIDV is 0 or less.
        /// </summary>
        public void FixIsolatedCells( int lIGRIDV, int lKC )
        {
            if ( lIGRIDV <= 0 ) return;
            bool done;
            int iter = 0;
            int iterMax = 10;
            // Repeats because raising one cell's KL can leave a neighbour newly isolated. It stops
            // after a pass with no change or after 10 passes.
            do
            {
                done = true;
                iter++;
                //	adjust vertical mapping for any isolated cell
                for ( int i=0; i<m_CelCnt; i++ )
                {
                    Cell c = m_Cells[i];
                    // A cell with no neighbours keeps kk = lKC.
                    int kk = lKC;
                    if ( c.North != null && c.North.KL < kk ) kk = c.North.KL;
                    if ( c.South != null && c.South.KL < kk ) kk = c.South.KL;
                    if ( c.East != null && c.East.KL < kk ) kk = c.East.KL;
                    if ( c.West != null && c.West.KL < kk ) kk = c.West.KL;
                    if ( c.KL < kk )
                    {
                        // Layers below the new bottom are folded into it: their fractions are
                        // added to index kk-1 and then cleared, so the column total is kept.
                        // Example: KL 1 with neighbour KLs 3, 4, 5 and 3 gives kk 3, DZC[2] +=
                        // DZC[1] + DZC[0], and KL becomes 3.
                        int km1 = kk - 1;
                        for ( int k=km1-1; k>=0; k-- )
                        {
                            c.DZC[km1] += c.DZC[k];
                            c.DZC[k] = 0;
                        }
                        c.KL = kk;
                        done = false;
                    }
                }
            } while ( !done && iter < iterMax );
        }

        /// <summary>
        /// Single-pass form of the same folding, limited to the cells listed in cellIdx (all LC
        /// cells when null) and capped by KC.
        /// </summary>
        public void RemoveHoleCells_bak( int IGRIDV, int[] cellIdx )
        {
            if ( IGRIDV > 0 )
            {
                int lCells = ( cellIdx == null ) ? LC : cellIdx.Length;
                int i = 0;
                for ( int ii=0; ii<lCells; ii++ )
                {
                    i = ( cellIdx == null ) ? ii : cellIdx[ii];
                    Cell c = Cells[i];

                    int lKC = KC;
                    if ( c.North != null && c.North.KL < lKC ) lKC = c.North.KL;
                    if ( c.South != null && c.South.KL < lKC ) lKC = c.South.KL;
                    if ( c.East != null && c.East.KL < lKC ) lKC = c.East.KL;
                    if ( c.West != null && c.West.KL < lKC ) lKC = c.West.KL;
                    if ( c.KL < lKC )
                    {
                        // lKC is lowered by one to become the 0-based index of the new bottom
                        // layer, which is why KL is later set to lKC + 1.
                        lKC -= 1;
                        for ( int k=lKC - 1; k>=0; k-- )
                        {
                            c.DZC[lKC] += c.DZC[k];
                            c.DZC[k] = 0;
                        }
                        c.KL = lKC + 1;
                    }
                }
            }
        }

        /// <summary>
        /// With ISETGVC equal to SetNewLayer, each cell's bottom layer depends on its mapping type.
        /// Sigma cells use the top KSIG layers. New cells get a layer count proportional to their
        /// depth below SRef, relative to the span SRef - BRef. KMin and KMax return the smallest
        /// and largest KL found. Any other ISETGVC makes every cell sigma with all KC layers.
        /// </summary>
        public void SetGVCLayer( double SRef, double BRef, int KSIG, int ISETGVC, ref int KMin, ref int KMax )
        {
            double SB, DSB, dKL;
            int KK;
            int numCellNoGVC = 0;

            if ( ISETGVC == (int)SETGVC.SetNewLayer )
            {
                // Set to last layer for old cells
                SB = SRef - BRef;
                // A reference span under 0.01 stops the method before any cell is touched.
                if ( SB < 0.01 ) { DialogService.Show( "Bad Surface and/or Bottom Reference Elevations!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error ); return; }
                // Sentinels, replaced by the first cell's KL.
                KMin = 1000;
                KMax = - 1;
                foreach ( Cell c in m_Cells )
                {
                    if ( c.iGVC == (int)LCTV_GVC.LCTV_Sigma )
                    {
                        // Sigma cells use the top KSIG layers, stretched by ZScale; e.g. KC 10 and
                        // KSIG 5 give KL 6 and ZScale 2.
                        c.KL = KC - KSIG + 1;
                        c.ZScale = (float)KC / (float)KSIG;
                    }
                    else if ( c.iGVC == (int)LCTV_GVC.LCTV_New )
                    {
                        DSB = SRef - c.BELV;
                        dKL = DSB / SB;
                        dKL *= KC;
                        // Rounded layer count: KC 10, SRef 5 and BRef -15 (SB 20) with BELV -5
                        // give dKL 5, KK 5, KL 6 and ZScale 2.
                        KK = (int)( dKL + 0.5 );
                        if ( KK < 1 ) KK = 1;
                        c.KL = KC - KK + 1;
                        // KK is kept at 1 or more, so cells near or above SRef still get one layer.
                        c.ZScale = (float)KC / (float)KK;
                    }
                    else numCellNoGVC++;

                    // Cells of any other type are counted for the warning, but they still enter
                    // KMin/KMax with their current KL and receive the grid DZC.
                    KMin = Math.Min( KMin, c.KL );
                    KMax = Math.Max( KMax, c.KL );
                    //	reset cell vertical layering
                    c.DZC = DZC;
                }
            }
            else
            {
                // SetAllOldCells
                foreach ( Cell c in m_Cells )
                {
                    c.iGVC = (int)LCTV_GVC.LCTV_Sigma;
                    c.KL = 1;
                    c.ZScale = 1;
                    c.DZC = DZC;
                }
            }

            // A single warning covers all cells with an unknown mapping type.
            if ( numCellNoGVC > 0 ) {
                DialogService.Show( 
                    string.Format( "Found {0} cells that do not have a valid vertical cell mapping type (LCTV).", numCellNoGVC ) );
            }
        }

        /// <summary>
        /// Builds per-cell sigma-zed layering from depths (Depthdxdy plus SGZHPDelta) and the
        /// largest of them. IGRIDV 1 uses SigmaZ_SpecifiedBottomLayer, IGRIDV 2 or ForceSGZ2 uses
        /// SigmaZ_UniformLayerThickness, and IGRIDV 3 uses SigmaZ_SpecifiedLayerThickness. Each
        /// cell then takes its own KL and DZC row from the result. Other IGRIDV values without
        /// ForceSGZ2 leave the cells unchanged.
        /// </summary>
        public int SetSGZ( bool RedistributeBCs, float[] DZC, bool ForceSGZ2 = false )
        {
            int TMP = 0;

            float maxDepth = 0;
            float[] depth = new float[m_CelCnt];
            for ( int i=0; i<m_CelCnt; i++ )
            {
                depth[i] = m_Cells[i].Depthdxdy + (float)SGZHPDelta;
                if ( maxDepth < depth[i] ) maxDepth = depth[i];
            }
            // Same guard as SetSigma: if no cell is deeper than Model.HOFF the depths are not set,
            // so nothing changes and 0 is returned.
            if ( maxDepth <= Model.HOFF )
            {
                DialogService.Show( "Bad Depths. Probably uninitialized. \nMake sure bottom elevations and water surface elevations are defined before setting SGZ layering." );
                return TMP;
            }

            int[] KL;
            float[][] SGZ;
            
            // Cell KL and DZC mapping specified by "SpecifiedBottomLayer" mode
            if ( IGRIDV == 1 && !ForceSGZ2 )
            {
                // Only this mode returns its count of active cell-layers; the other two modes
                // return 0.
                TMP = SigmaZ_SpecifiedBottomLayer( m_LyrCnt, DZC, SGZMin, maxDepth, depth, out KL, out SGZ );
                for ( int i=0; i<m_CelCnt; i++ )
                {
                    Cell c = m_Cells[i];
                    c.KL = KL[i];
                    c.DZC = SGZ[i];
                    c.ZScale = 1;
                    c.ZScale2 = 1;
                }
            }

            // Cell KL and DZC mapping specified by "UniformLayerThickness" mode
            else if ( IGRIDV == 2 | ForceSGZ2 )
            {
                // ForceSGZ2 always lands here because the non-short-circuit | makes the test true,
                // so the IGRIDV 3 branch runs only when not forced. Model.HOFF is passed as HDRY,
                // and MINKV records SGZMin.
                SigmaZ_UniformLayerThickness( m_LyrCnt, DZC, SGZMin, maxDepth, depth, (float)(Model.HOFF), out KL, out SGZ );
                MINKV = SGZMin;
                for ( int i=0; i<m_CelCnt; i++ )
                {
                    Cell c = m_Cells[i];
                    c.KL = KL[i];
                    c.DZC = SGZ[i];
                    c.ZScale = 1;
                    c.ZScale2 = 1;
                }
            }

            // Cell KL and DZC mapping specified by "SpecifiedLayerThickness" mode
            else if ( IGRIDV == 3 | ForceSGZ2 )
            {
                SigmaZ_SpecifiedLayerThickness( m_LyrCnt, DZC, SGZMin, maxDepth, depth, (float)(Model.HOFF), out KL, out SGZ );
                MINKV = SGZMin;
                for ( int i=0; i<m_CelCnt; i++ )
                {
                    Cell c = m_Cells[i];
                    c.KL = KL[i];
                    c.DZC = SGZ[i];
                    c.ZScale = 1;
                    c.ZScale2 = 1;
                }
            }
            return TMP;
        }

        /// <param name="KC">Number of layers in water column (in EFDC, KC must be greater than 2)</param>
        /// <param name="DZC">Sigma layering distribution which is a percentage of overall depth (between 0 and 1)</param>
        /// <param name="SGZMin">Minimum number of layers in a cell</param>
        /// <param name="depth">Total water column depth "HP" (HSGZ in EFDC)</param>
        /// <param name="KL">Bottom layer of the cell (ZLBS in EFDC)</param>
        /// <param name="SGZ">EFDC SGZ[k] = the layer fraction of the water column for cell (L,k)</param>
        public int SigmaZ_SpecifiedBottomLayer( int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, out int[] KL, out float[][] SGZ, int[] cellIdx = null )
        {
            int TMP;
            int lCells = ( cellIdx == null ) ? LC : cellIdx.Length;
            KL = new int[lCells];
            SGZ = new float[lCells][];
            float[] tmpZ = new float[KC];

            int Ncells = 0;
           
            // N4ML is the highest bottom layer that still leaves SGZMin layers. If it is 0 or
            // less, the method returns 0 with KL and SGZ allocated but their rows unset.
            int N4ML = KC - SGZMin + 1;
            if ( N4ML <= 0 )
                return 0 ;
            
            TMP = KC - 1;

            // tmpZ[k] is the thickness from the surface to the bottom of layer k at maxDepth: with
            // KC 4, DZC 0.25 each and maxDepth 8, tmpZ = {8, 6, 4, 2}.
            for ( int k=TMP; k>=0; k-- )
            {
                tmpZ[k] = ( ( k == KC - 1 ) ? 0 : tmpZ[k+1] ) + (float)( DZC[k] * maxDepth );
            }
            
            float minDepth = maxDepth / KC;

            // depth, KL and SGZ are indexed by position in cellIdx (or in cell order when it is
            // null), not by cell number.
            for ( int ii=0; ii<lCells; ii++ )
            {
                KL[ii] = (int)Math.Floor( (double)(KC - depth[ii] / minDepth) ) + 1;
                SGZ[ii] = new float[KC];
                for ( int k=0; k<KC; k++ ) SGZ[ii][k] = 0f;

                // Scans from the top layer down and stops at the first k whose cumulative
                // thickness covers the cell depth. Depth 5 in the example stops at k 1, giving KL
                // 2. If no k covers it, TMP ends at -1 and KL becomes 0, which the next check
                // raises to 1.
                for ( TMP=KC - 1; TMP>=0; TMP-- )
                {
                    if ( depth[ii] <= tmpZ[TMP] ) break;
                }
                KL[ii] = TMP + 1;

                if ( KL[ii] < 1 ) KL[ii] = 1;
                // Shallow cells are pushed down to N4ML so that at least SGZMin layers stay
                // active.
                if ( KL[ii] > N4ML ) KL[ii] = N4ML;

                // The active layers' DZC values are renormalised to sum to 1. In the example KL 2
                // gives 1/3 to each of layers 1 to 3, and zeros below.
                double lastMid = 0;
                for ( TMP=KL[ii]-1; TMP<KC; TMP++ ) 
                {
                    lastMid += DZC[TMP];
                }
                for ( TMP=KL[ii]-1; TMP<KC; TMP++ )
                {
                    SGZ[ii][TMP] = (float)( DZC[TMP] / lastMid );
                }
                // The return value sums the active layers over all cells.
                Ncells += KC - KL[ii] + 1;
            }
                return Ncells;
        }

        /// <summary>
        /// Keeps each layer at its full thickness DZC[k]*maxDepth, counted from the surface
        /// downward, so shallower cells have fewer active layers and the bottom active layer takes
        /// whatever depth remains.
        /// </summary>
        public int SigmaZ_UniformLayerThickness( int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, float HDRY, out int[] KL, out float[][] SGZ, int[] cellIdx = null )
		{
            int lCells = ( cellIdx == null ) ? LC : cellIdx.Length;
            KL = new int[lCells];
            SGZ = new float[lCells][];
			double[] tmpZ = new double[KC];

			int Ncells = 0;
			
			float mLA = maxDepth / KC;

			// N4ML is the bottom layer that leaves SGZMin layers. SGZMin is then raised to at
			// least 2 for the stop depth and the start layer of deep cells.
			int N4ML = KC - SGZMin + 1;
			if ( SGZMin < 2 ) SGZMin = 2;
            float stopDepth = 0;
            // stopDepth is the thickness of the top SGZMin layers at maxDepth, and tmpZ[k] is the
            // thickness of layer k. With KC 4, DZC 0.25 each, maxDepth 8 and SGZMin 2, every tmpZ
            // is 2 and stopDepth is 4.
            for ( int k=KC - 1; k>=0; k-- )
            {
                if ( k > KC - SGZMin - 1 ) stopDepth += (float)( DZC[k] * (double)maxDepth );
                tmpZ[k] = (float)( DZC[k] * (double)maxDepth );
            }

            for ( int ii=0; ii<lCells; ii++ )
            {
                SGZ[ii] = new float[KC];
                for ( int k=0; k<KC; k++ ) SGZ[ii][k] = 0;

                KL[ii] = 1;
                // A cell shallower than stopDepth cannot hold SGZMin full layers. It gets N4ML as
                // its bottom layer, with the top DZC fractions renormalised as in the
                // specified-bottom mode.
                if ( depth[ii] < stopDepth )
                {
                    KL[ii] = N4ML;
                    if ( KL[ii] < 1 ) KL[ii] = 1;

                    double midCellSum = 0;
                    for ( int kk=KL[ii] - 1; kk<KC; kk++ )
                    {
                        midCellSum += DZC[kk];
                    }
                    for ( int kk=KL[ii] - 1; kk<KC; kk++ )
                    {
                        SGZ[ii][kk] = (float)( DZC[kk] / midCellSum );
                    }
                }
                else 
                {
                    double levels = 0;
                    double sumSGZ = 0;
                    // Deep cells start with KL at the SGZMin-layer bottom. KL is lowered while
                    // full layers still fit, and because the loop bound reads KL on each pass,
                    // this extends the walk downward.
                    KL[ii] = KC - SGZMin + 1;

                    for ( int k=KC - 1; k>=KL[ii] - 1; k-- )
                    {
                        levels += tmpZ[k];
                        // Once the stack passes the cell depth, the last layer is undone and layer
                        // k keeps the remainder. Depth 5 in the example fills layers 3 and 2 with
                        // 0.4 each, then layer 1 gets (5 - 4) / 5 = 0.2 and KL becomes 2.
                        if ( levels > depth[ii] + Constants.EPSILON5 )
                        {
                            levels -= tmpZ[k];
                            SGZ[ii][k] = (float)( ( depth[ii] - levels ) / depth[ii] );
                            KL[ii] = k + 1;
                            // A remainder under a fifth of DZC[k], or thinner than HDRY, is merged
                            // into the layer above, and KL moves up by one.
                            if ( SGZ[ii][k] < 0.2 * DZC[k] || SGZ[ii][k] * depth[ii] < HDRY )
                            {
                                SGZ[ii][k + 1] += SGZ[ii][k];
                                KL[ii]++;
                                SGZ[ii][k] = 0;
                            }
                            break;
                        }
                        else
                        {
                            SGZ[ii][k] = (float)( tmpZ[k] / depth[ii] );
                            sumSGZ += SGZ[ii][k];
                            if ( k == KL[ii] - 1 && Math.Abs( 1 - sumSGZ ) > Constants.EPSILON6 )
                                KL[ii]--;
                        }
                    }
                }
                double sumDZC = 0;
                for ( int kk=KL[ii] - 1; kk<KC; kk++ )
                {
                    sumDZC += SGZ[ii][kk] / DZC[kk];
                }
                Ncells += KC - KL[ii] + 1;

                // A column that does not sum to 1 within EPSILON6 is logged, and its active layers
                // are rescaled by the sum.
                float tmpSGZ = SGZ[ii].Sum();
                if ( Math.Abs( 1 - tmpSGZ ) > Constants.EPSILON6 )
                {
                    Console.WriteLine( "Bad DZC for cell {0}, sum(DZC) = {1}!", ii + 2, tmpSGZ );
                    for ( int k=KL[ii] - 1; k<KC; k++ )
                    {
                        SGZ[ii][k] = SGZ[ii][k] / tmpSGZ;
                    }
                }
            }
            return Ncells;
		}

		/// <summary>
		/// Here DZC holds layer thicknesses in metres, not fractions. Layers are stacked from the
		/// surface, each taking DZC[k]/depth, until the cell depth is reached.
		/// </summary>
		public int SigmaZ_SpecifiedLayerThickness( int KC, float[] DZC, int SGZMin, float maxDepth, float[] depth, float HDRY, out int[] KL, out float[][] SGZ, int[] cellIdx = null )
		{
			int lCells = ( cellIdx == null ) ? LC : cellIdx.Length;
            KL = new int[lCells];
            SGZ = new float[lCells][];

			float[] tmpZ = new float[KC];

			int Ncells = 0;
			
			// N4ML is the bottom layer that leaves SGZMin layers; a negative value becomes 1.
			int N4ML = KC - SGZMin + 1;

            if ( N4ML < 0 )
				N4ML = 1;
			// h2NL is the total thickness of the layers above N4ML, since the scaling by 0.1 and
			// back cancels. It is used only in the closing message.
			double lastZ = 0;
			double h2NL = 0;
			for ( int k=KC - 1; k>N4ML - 1; k-- )
			{
                lastZ += DZC[k] * 0.1;
			}
			h2NL = lastZ / 0.1;
            double sumC = 0;
            for ( int k = KC - 1; k >= 0; k-- )
            {
                sumC += DZC[k];
            }
            bool isAdjusted = false;
			for ( int ii=0; ii<lCells; ii++ )
			{
				float levels = 0, relLevels = 0;
				int KR = 0;
				SGZ[ii] = new float[KC];
				for ( int k=KC - 1; k>=0; k-- )
				{
					SGZ[ii][k] = 0;
					KR++;
					float Z1 = DZC[k] / depth[ii];
                    levels += DZC[k];
                    relLevels = levels / depth[ii];

                    // A cell shallower than the stack, while k is still within the top SGZMin
                    // layers, gets exactly those layers with equal shares of 1/(KC - N4ML + 1).
                    // Example: KC 5, SGZMin 3, every DZC 1 m and depth 2.5. At k 2 the stack is 3
                    // m, so KL is 3 and layers 2 to 4 each get 1/3.
                    if(k >= N4ML - 1 && depth[ii] < levels)
					{
						KL[ii] = N4ML;
						for ( int kk=KC - 1; kk>N4ML - 2; kk-- )
						{
							SGZ[ii][kk] = 1.0f / (KC - N4ML + 1);
						}
						break;
					}
					// The bed falls inside layer k, and topLevel is the part of layer k above it.
					// With depth 3.5 in the example, k 1 reaches 4 m, so topLevel is 0.5 m. That
					// is not below 0.2 times the layer above (0.2 m), giving KL 2 and SGZ[1] =
					// 0.5/3.5.
					if ( relLevels > 1 )
					{
						float dist2Bottom = levels - depth[ii];
						float topLevel = DZC[k] - dist2Bottom;
						
						// Taking top cell into consideration
						int kTop = k;
						if ( k + 1 < KC ) kTop = k + 1;
						lastZ = 0.2 * DZC[kTop];
						// This branch is only reached for k below N4ML-1, so layer k+1 always
						// exists for the merge.
						if ( topLevel < lastZ )
						{
							KL[ii] = k + 2; // start at second-to-the-top layer, since top layer is too thin
							SGZ[ii][k+1] = (DZC[k+1] + topLevel) / depth[ii];
						}
						else
						{
							KL[ii] = k + 1;
							SGZ[ii][k] = topLevel / depth[ii];
						}
						break;
					}
					else if ( k == 0 && relLevels < 1 )
					{
						KL[ii] = 1;
						SGZ[ii][k] = (float)(depth[ii] - levels + DZC[k]) / (float)depth[ii];
						break;
					}
					else
					{
						SGZ[ii][k] = Z1;
						// An exact fit ends the column at layer k.
						if ( relLevels == 1 )
						{
							KL[ii] = k + 1;
							break;
						}
					}
				}
				Ncells += KC - KL[ii] + 1;
                float sumSGZ = SGZ[ii].Sum();
				// isAdjusted notes any cell left with its bottom above N4ML, that is, with fewer
				// than SGZMin layers, so that one message is shown after the loop rather than one
				// per cell.
				if( KL[ii] > N4ML && !isAdjusted ) 
                {
                    isAdjusted = true;
                }

				// As in the uniform mode, a column off 1 by more than EPSILON6 is logged and
				// rescaled over its active layers.
				if ( Math.Abs( 1 - sumSGZ ) > Constants.EPSILON6 )
				{
					Console.WriteLine( "Bad DZC for cell {0}, sum(DZC) = {1}!", ii + 2, sumSGZ );
					for ( int k=KL[ii] - 1; k<KC; k++ )
					{
						SGZ[ii][k] = SGZ[ii][k] / (float)sumSGZ;
					}
				}
            }
            if ( isAdjusted ) DialogService.Show( string.Format( "Noted: Based on the setting layer height, cells with depth(HP) < {0:F2}(m) will have number of layers < {1}", h2NL, SGZMin ) );
            return Ncells;
		}

		/// <summary>
		/// ReadGridComponents - Reads the "optional" grid component files that determine grid properties such as masking, nesting, and layers
		/// </summary>
		public void ReadGridComponents( string strPath, IODiagnostic diag )
		{
            // Works on the cells ReadCellMap created. The order is: neighbour connections, then
            // NS/EW connection maps chosen by ISPGNS (1 NS, 2 EW, 3 both), then vertical layering,
            // masks and layer blocking. Statistics and block detection come last so that they see
            // the final layering and masks.
            diag.Text = "Checking Cell Connections";
            CheckNeighbourConnections();

            if ( ISPGNS == 1 || ISPGNS == 3 )
			{
                diag.Text = "Reading mappgns.inp";
                ReadNSConnections( System.IO.Path.Combine( strPath, "mappgns.inp" ), diag );
			}
			if ( ISPGNS == 2 || ISPGNS == 3 )
			{
                diag.Text = "Reading mappgew.inp";
                ReadEWConnections( System.IO.Path.Combine( strPath, "mappgew.inp" ), diag );
			}
				// IGRIDV 0 starts from uniform sigma. Without GVC, projects with ProjEEVer below
				// 12.1 and IGRIDV 2 rebuild SGZ layering in uniform-thickness mode, any other
				// IGRIDV above 0 reads sgzlayer.inp, and sigma grids reassign the grid DZC. With
				// GVC only IGRIDV 1 is handled, after Model.InitializeGVC, using the hydrodynamic
				// module's reference elevations, KSIG and ISETGVC; KMin and KMax are discarded.
				if (IGRIDV == 0)//Sigma
                    SetSigma(false, DZC);
                if (!Model.IsEFDC_GVC)
                {
                    if (Model.ProjEEVer < 12.1 && IGRIDV == 2) //it applies to versions up to EEMS12.0
                        SetSGZ(false, DZC, true);
                    else if (IGRIDV > 0)
                    {
					    diag.Text = "Reading sgzlayer.inp";
					    ReadSgzLayer( System.IO.Path.Combine( strPath, "sgzlayer.inp" ), diag );
                    }
                    else //Sigma
                    {
                        foreach (Cell c in Cells)
                        {
                            //        	reset cell vertical layering
                            c.DZC = DZC;
                        }
                    }
                }
                else if (IGRIDV == 1)
                {
                    int KMin = 0, KMax = 0;
                    //read GVC layer
                    Model.InitializeGVC();
                    SetGVCLayer(Model.HydroModule.SELVREF, Model.HydroModule.BELVREF, Model.HydroModule.KSIG, Model.HydroModule.ISETGVC, ref KMin, ref KMax);

                }

            if ( ISMASK > 0 )
			{
                diag.Text = "Reading mask.inp";
                ReadMasks( System.IO.Path.Combine( strPath, "mask.inp" ), diag );
                // ISMASK is switched off when the file yields no masks.
                if ( m_MskCnt == 0 ) ISMASK = 0;
			}

			if ( NBLOCKED > 0 )
			{
                diag.Text = "Reading layermask.inp";
                ReadBlocking( System.IO.Path.Combine( strPath, "layermask.inp" ), diag );
			}

            diag.Text = "Calculating Grid Statistics";
            GridStatistics();

            diag.Text = "Detecting Grid Blocks";
            DetectGridBlocks();
        }

        public void ReadFromFiles( string strPath, IODiagnostic diag )
        {
            // IsReady stays false while the grid is rebuilt. Order matters: cell.inp creates the
            // cells, wind sheltering is initialised once they exist, and then come dxdy.inp with
            // the map check, lxly.inp, corners, projection and the optional decomposition.
            IsReady = false;
            diag.Text = "Reading MODEL GRID...";
            diag.Text = "Reading cell.inp";
            ReadCellMap( System.IO.Path.Combine( strPath, "cell.inp" ), diag );
            if(Model != null && Model.WindModule !=null)                
                Model.WindModule.InitWindSheltering();

            diag.Text = "Reading dxdy.inp";
            ReadDxDy(Model, System.IO.Path.Combine( strPath, "dxdy.inp" ), diag );
            CheckCellMap();

            diag.Text = "Reading lxly.inp";
            ReadLXLY( System.IO.Path.Combine( strPath, "lxly.inp" ), Model.Grid.ConvCentroid, diag );

            // corners was always second to last to read, after dxdy, lxly, and map
            diag.Text = "Reading corners.inp";
            // corners.inp is used only when it exists and ConvCentroid is 1. Otherwise, including
            // when the file exists but ConvCentroid differs, the dialog is shown and corners are
            // built from DX, DY and the centroids, with IsReady set before CheckCellCorners runs.
            if ( System.IO.File.Exists( System.IO.Path.Combine( strPath, "corners.inp" ) ) && Model.Grid.ConvCentroid == 1)
            {
                ReadCorners( System.IO.Path.Combine( strPath, "corners.inp" ), diag );
            }
            else
            {
                DialogService.Show( "Missing the corners.inp.  Creating corners from DXDY and LXLY.", "EEMS 10" );
                diag.Text = "Computing Cell Corners";
                GenerateCornerNodes(); // using DX,DY
                IsReady = ( m_CelCnt > 0 );

                diag.Text = "Checking Cell Corners";
                CheckCellCorners(false); // required for dxdy and lxly grids, else there will be problems with v1 boundaries
            }

			// Read projection.xml
            ReadProjection(strPath);

			// Load decomp
			if ( System.IO.File.Exists( System.IO.Path.Combine( strPath , "decomp.jnp" ) ) ) {
				// decomp.jnp is optional; when present its JSON is loaded and applied to the grid.
				var decomp = EFDC.DecompInput.LoadDecompJSON( System.IO.Path.Combine( strPath , "decomp.jnp" ) ) ;
				this.UpdateDecomp( decomp ) ;
			}

			// The grid is ready only if cell.inp produced at least one cell.
			IsReady = ( m_CelCnt > 0 );
        }

        /// <summary>
        /// Builds the cell corner nodes from DX, DY and the centroids, averaging each
        /// corner with the matching nodes of the adjacent cells.
        /// </summary>
        public void GenerateCornerNodes()
        {
            (double, double)[][] corners = new (double, double)[Model.Grid.LC][];

            // Rectangular corners of each cell
            for ( int i=0; i<m_CelCnt; i++ )
            {
                // Cell numbers are 1-based, hence i + 1. rect holds x values in rect[0] and y
                // values in rect[1]. Nodes are set now so that the averaging pass can read the
                // neighbours' rectangular corners.
                Cell c = this.Cell( i + 1 );
                if ( c == null ) continue;
                double[][] rect = c.CellCornersRect( ISWGS84 == 1 );
                corners[i] = new (double, double)[4];
                for ( int n=0; n<4; n++ )
                {
                    corners[i][n] = ( rect[0][n], rect[1][n] );
                    c.Nodes[n] = corners[i][n];
                }
            }

            // Average with the shared nodes of the neighbouring cells
            for ( int i=0; i<m_CelCnt; i++ )
            {
                // The neighbour offsets fix the node order. Node 0 shares its corner with the
                // west, south-west and south cells; node 1 with west, north-west and north; node 2
                // with east, north-east and north; node 3 with east, south-east and south.
                // Averages go into corners, not Nodes, so each average uses unaveraged neighbour
                // corners.
                Cell c = this.Cell( i + 1 );
                if ( c == null ) continue;
                int col = c.Col;
                int row = c.Row;
                corners[i][0] = AverageCorner( corners[i][0], ( col - 1, row, 3 ), ( col - 1, row - 1, 2 ), ( col, row - 1, 1 ) );
                corners[i][1] = AverageCorner( corners[i][1], ( col - 1, row, 2 ), ( col - 1, row + 1, 3 ), ( col, row + 1, 0 ) );
                corners[i][2] = AverageCorner( corners[i][2], ( col + 1, row, 1 ), ( col + 1, row + 1, 0 ), ( col, row + 1, 3 ) );
                corners[i][3] = AverageCorner( corners[i][3], ( col + 1, row, 0 ), ( col + 1, row - 1, 1 ), ( col, row - 1, 2 ) );
            }

            // The bounding box starts from ±1e9 sentinels and is widened over every final node.
            Xmin = 1e9;
            Ymin = Xmin;
            Xmax = -Xmin;
            Ymax = -Ymin;
            for ( int i=0; i<m_CelCnt; i++ )
            {
                Cell c = this.Cell( i + 1 );
                if ( c == null ) continue;
                for ( int n=0; n<4; n++ )
                {
                    c.Nodes[n] = corners[i][n];
                    if ( Xmin > c.Nodes[n].Item1 ) Xmin = c.Nodes[n].Item1;
                    if ( Xmax < c.Nodes[n].Item1 ) Xmax = c.Nodes[n].Item1;
                    if ( Ymin > c.Nodes[n].Item2 ) Ymin = c.Nodes[n].Item2;
                    if ( Ymax < c.Nodes[n].Item2 ) Ymax = c.Nodes[n].Item2;
                }
            }
        }

        /// <summary>
        /// Returns the mean of the node and the matching node of each neighbour that exists;
        /// missing neighbours are left out of the count. Example: node (0, 0) with existing
        /// neighbours at (2, 0) and (1, 3) gives (1, 1).
        /// </summary>
        private (double, double) AverageCorner( (double, double) node, params (int Col, int Row, int Node)[] neighbours )
        {
            double x = node.Item1;
            double y = node.Item2;
            float count = 1f;
            foreach ( var n in neighbours )
            {
                Cell adj = Model.Grid.Cell( n.Col, n.Row );
                if ( adj != null )
                {
                    x += adj.Nodes[n.Node].Item1;
                    y += adj.Nodes[n.Node].Item2;
                    count++;
                }
            }
            return ( x / count, y / count );
        }

        /// <summary>
        /// Reads the cell type map (cell.inp) and builds the cells and their neighbour links
        /// </summary>
        private bool ReadCellMap( string fileName, IODiagnostic diag )
        {
            // Returns false only when the file is missing. A read error is reported, and the map
            // is then built from the rows read so far.
            diag.WorkingFile = "cell.inp";
            if ( !System.IO.File.Exists( fileName ) )
            {
                string msg = "Error reading model grid! File not found: " + fileName;
                diag.AddError( msg );
                Console.WriteLine( msg );
                return false;
            }

            string line = "";
            int row = 0, maxRow = 0, maxCol = 0;
            List<string> rows = new List<string>();
            try
            {
                using ( StreamReader sr = new StreamReader( new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) ) )
                {
                    while ( !sr.EndOfStream )
                    {
                        line = sr.ReadLine();
                        // Skips blank lines, lines starting with a comment character, and lines
                        // with fewer than two tokens. The first token is the row number and the
                        // second holds the cell codes, one character per column.
                        if ( string.IsNullOrEmpty( line ) || Utilities.Comments.Contains( line[0] ) ) continue;

                        string[] parts = line.Split( StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries );
                        if ( parts.Length <= 1 ) continue;

                        row = Utilities.ParseInt( parts[0], row, "" );
                        if ( maxRow < row ) maxRow = row;
                        // Rows are stored by their distance below the highest row seen, so a file
                        // listing rows 3, 2, 1 fills indices 0, 1, 2. A row number seen again has
                        // its codes appended, which joins column blocks of a wide grid.
                        int idx = maxRow - row;
                        if ( idx < rows.Count ) rows[idx] += parts[1].Trim();
                        else rows.Add( parts[1].Trim() );
                        if ( maxCol < rows[idx].Length ) maxCol = rows[idx].Length;
                    }
                }
            }
            catch ( Exception ex )
            {
                CommonLib.ShowReadWriteFileError( fileName, ex, true );
            }

            // The row count is the highest row number, and the column count is the longest code
            // string.
            m_RowCnt = maxRow;
            m_ColCnt = maxCol;
            m_CellMap = new int[m_ColCnt, m_RowCnt];
            m_Cells.Clear();
            m_CelCnt = 0;
            IsTriangularCells = false;
            for ( int j=0; j<m_RowCnt; j++ )
            {
                // j is the 0-based row counted from the bottom, so row j + 1 sits at index maxRow
                // - j - 1.
                line = rows[maxRow - j - 1];
                for ( int i=0; i<m_ColCnt; i++ )
                {
                    int code = Utilities.ParseInt( line.Substring( i, 1 ), 0, "" );
                    // Codes 1 to 8 become active cells, numbered from 1 left to right and then
                    // bottom-up; codes 1 to 4 also flag triangular cells. Other codes are stored
                    // in the map as their negative, so a map value above 0 is always a cell
                    // number.
                    if ( code > 0 && code < 9 )
                    {
                        m_CelCnt++;
                        Cell c = new Cell( this, m_CelCnt, i + 1, j + 1, code );
                        if ( code > 0 && code < 5 ) IsTriangularCells = true;
                        m_Cells.Add( c );
                        m_CellMap[i, j] = m_CelCnt;
                    }
                    else
                    {
                        m_CellMap[i, j] = -code;
                    }
                }
            }

            // Neighbour links
            for ( int i=0; i<m_CelCnt; i++ )
            {
                Cell c = m_Cells[i];
                // Links come from map lookups by column and row, made only after every cell
                // exists.
                c.North = this.Cell( c.Col, c.Row + 1 );
                c.South = this.Cell( c.Col, c.Row - 1 );
                c.East = this.Cell( c.Col + 1, c.Row );
                c.West = this.Cell( c.Col - 1, c.Row );
            }
            return true;
        }
    }
}
