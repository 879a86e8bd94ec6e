/*
 * Builds, repairs and queries the initial-condition sediment bed of a layered grid model.
 * Per-layer thickness, porosity, void ratio and wet density arrays, indexed [cell][layer], and
 * per-class mass and fraction arrays, indexed [class][cell][layer], live on the model's
 * SedimentModule. This class sizes those arrays and fills them from uniform layer templates, from
 * class data or from existing values, deriving each quantity from the others. CreateSedimentBeds,
 * UpdateSedimentBeds, GenerateBeds, GenerateUniformBed and CleanSedimentBeds all finish with
 * SetTopLayer, which stores each cell's 1-based top layer. The query methods read the same arrays
 * to report grain size, thickness change and per-cell mass.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Formats.Asn1;


namespace EVRALIX.EFDC
{
    public class SedimentBed
    {
        /// <summary>
        /// m_model and m_sed are bound in the constructor and rebound by GenerateBeds. m_sed owns
        /// every *IC array this class reads and writes, so each method works on whichever module is
        /// currently bound.
        /// </summary>
        protected Model m_model;
        protected SedimentModule m_sed;
        protected string ErrorMessage = "";
        /// <summary>
        /// m_LC and m_KB are set by ResizeArrays and GenerateBeds. GetAllClassesMass uses them as
        /// its default cell and layer counts, and MassByCell and FracByCell use m_KB as their layer
        /// count.
        /// </summary>
        protected int m_LC; // cell number
        protected int m_KB; // layer number

        public int[] BedMap;         // initial bed form map: 0=noerosion, 1=erodible, 2=bedrock
        public int IMORPH;           // initial bed map setting: -1=constant value for all cells, 0 = No, 1 = from SEDINT.INP input file
        public double MorphD;          // if initial bed map is constant value (IMORPH=-1)
        public int NSEDFLUME;        // number of data points in previous cohesive sed flume input file
        public int NSEDFLUME_Org;    // original number of data points in previous cohesive sed flume input file
        public int ISBEDMAP;         // Custom Bed Map - Grid Scale
        public int NBEPAIR;          // Number of Bed Elevation Change (BELV) changes
        public int NBESER;           // Number of Bed Elevation Change (BELV) series

        // Uniform Sediment Bed Layers
        public int MaxUniformLayers; // maximum number of uniform sediment bed layers
        /// <summary>
        /// Layer templates used by CreateSedimentBeds, each giving a porosity, a thickness and
        /// per-class mass fractions. ResizeUniformLayerArrays keeps the array at KB entries with
        /// NSXD fractions in each.
        /// </summary>
        public BedLayer[] LayerData; // Uniform sediment bed layers

        // Initial Morphology Results of Sediment Model
        public float MinDepthApply; // Morphology Results Only Applied if Depth > MinDepthApply (m)
        public double MinSurfThickness; // Minimum Surface Thickness (m)
        public double MinThickness; // Minimum Layer Thickness (m)

        public int Precision = 5; // Default for rounding
        public int ISEDDT = 1;//set this to 2 to get an extra log file
        public double SEDSTEP = 1;
        public double SEDSTART = 1;

        /// <summary>
        /// Fallback porosity for missing or out-of-range layer porosities. CreateSedimentBeds and
        /// CleanSedimentBeds reset it to 0.4 when it falls outside roughly [0.001, 0.999].
        /// </summary>
        public double BEDPORC = .4;

        public bool bSEDFLUME = true; // For EFDCPlus={true, ZLJ Graved, False, Original}

        // dictionary of header lines - allow compatibility between SEDINT.INP files in FIO and sediment setup
        public Dictionary<string,string> header = new Dictionary<string,string>();

        // maintain for backwards compatibility
        public int NumberOfInitialLayer = 1;

        /// <summary>
        /// m_sed must be assigned before ResizeArrays runs, because ResizeArrays resizes the arrays
        /// held by the sediment module. The model must therefore already have its SedimentModule
        /// and Grid.
        /// </summary>
        public SedimentBed(Model model)
        {
            m_model = model;
            m_sed = m_model.SedimentModule;
            ResizeArrays(m_model.Grid.LC, m_model.KB, m_model.NSXD);
        }

        public virtual void UpdateCellIndices()
        {
            // BedMap is passed by reference, so the grid can replace the array itself and not only
            // its contents.
            m_model.Grid.UpdateCellArray(ref BedMap);
        }

        /// <summary>
        /// Uninitialized BedMap set to all ones
        /// </summary>
        public void Initialize_BedMap()
        {
            // When the model or grid is missing, or the grid has no cells, BedMap is left
            // untouched. Otherwise a new array replaces it and any previous values are lost.
            if (m_model != null && m_model.Grid != null && m_model.Grid.LC > 0)
            {
                BedMap = new int[m_model.Grid.LC];
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    BedMap[i] = 1;
                }
            }
        }

        /// <summary>
        /// Resize the sediment arrays using custom routine
        /// </summary>
        /// <param name="newLC">Number of cells horizontally</param>
        /// <param name="newKB">Number of layers vertically</param>
        /// <param name="NSXD">Number of sediment classes</param>
        public void ResizeArrays(int newLC, int newKB, int NSXD)
        {
            // These counts become the default sizes for GetAllClassesMass and the layer count for
            // MassByCell and FracByCell.
            m_LC = newLC;
            m_KB = newKB;

            ArrayResize.Resize1D(ref BedMap, newLC);
            ArrayResize.Resize2D(ref m_sed.ThicknessIC, newLC, newKB);
            ArrayResize.Resize2D(ref m_sed.WetDensityIC, newLC, newKB);
            ArrayResize.Resize2D(ref m_sed.PorosityIC, newLC, newKB);
            ArrayResize.Resize2D(ref m_sed.VoidRatioIC, newLC, newKB);
            // Mass and fraction arrays are class-first, [NSXD][LC][KB], unlike the [LC][KB]
            // per-layer property arrays above.
            ArrayResize.Resize3DBedLay(ref m_sed.MassIC, NSXD, newLC, newKB);
            ArrayResize.Resize3DBedLay(ref m_sed.FractionIC, NSXD, newLC, newKB);
            ArrayResize.Resize2D(ref m_sed.MassLayerIC, newLC, newKB);
            ArrayResize.Resize1D(ref m_sed.TopLayerIC, newLC);

            // The uniform templates follow the layer count (newKB) and the class count (NSXD), but
            // not the cell count.
            ResizeUniformLayerArrays(ref LayerData, newKB, NSXD);
        }

        /// <summary>
        /// Brings LayerData to newKB layers, each holding NSXD mass fractions, and keeps existing
        /// layers where it can. A null array gets newKB fresh layers.
        /// </summary>
        public static void ResizeUniformLayerArrays(ref BedLayer[] LayerData, int newKB, int NSXD)
        {
            if (LayerData == null)
            {
                LayerData = new BedLayer[newKB];
                for (int i = 0; i < newKB; i++)
                {
                    LayerData[i] = new BedLayer(NSXD);
                }
            }
            else
            {
                // On a length change the first min(old, new) layers are carried over and the rest
                // are created fresh. For example, going from 3 to 5 keeps layers 0–2 and adds 3–4,
                // while going from 5 to 3 drops layers 3 and 4.
                if (LayerData.Length != newKB)
                {
                    int oldKB = LayerData.Length;
                    BedLayer[] oldArray = LayerData;
                    BedLayer[] tmpArray = new BedLayer[newKB];

                    for (int i = 0; i < oldKB && i < newKB; i++)
                    {
                        // Null entries in the old array are replaced rather than copied, so every
                        // carried-over slot holds a BedLayer.
                        tmpArray[i] = oldArray[i] ?? new BedLayer(NSXD);

                        if (tmpArray[i].MassFrac.Length != NSXD)
                        {
                            tmpArray[i].ResizeArrays(NSXD);
                        }
                    }

                    for (int i = oldKB; i < newKB; i++)
                    {
                        tmpArray[i] = new BedLayer(NSXD);
                    }

                    LayerData = tmpArray;
                }
                else
                {
                    // At the same length, only the per-layer fraction arrays are adjusted to the
                    // new class count.
                    foreach (var layer in LayerData)
                    {
                        if (layer.MassFrac.Length != NSXD)
                        {
                            layer.ResizeArrays(NSXD);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each cell, returns the fraction-weighted mean of class diameters, averaged over the
        /// chosen layers with layer thickness as the weight. Errors are logged and turn into a null
        /// result.
        /// </summary>
        public float[] GetBedD50(int[] topLayer, float[][] thickness, float[][][] fraction, int lyrIdx, int[] cellIdx = null)
        {
            int sLyr = 0;
            int eLyr = 0;
            try
            {
                // With cellIdx given, the output has one entry per listed cell. The loop below
                // then reads topLayer, thickness and fraction at the position ic, not at
                // cellIdx[ic], so those inputs must already be ordered by that list.
                int mLC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                float[] d50 = new float[mLC];

                int nSed = m_model.NSED + m_model.NSND;

                // With one class or none there is nothing to mix: every cell gets that class's
                // SEDDIA, or 0. An empty cell set makes d50[0] throw here, and the catch below
                // turns that into null.
                if (nSed <= 1)//impossibe to compute d50
                {
                    d50[0] = nSed == 1 ? (float)m_sed.Classes[0].SEDDIA : 0.0f;
                    for (int i = 1; i < mLC; i++)
                    {
                        d50[i] = d50[0];
                    }
                    return d50;
                }

                double[] sDia = new double[nSed];
                // ZLJ beds use each class's D50 and other beds use SEDDIA. A non-positive value is
                // replaced with 10 and written back to the class, so the change persists after
                // this call.
                if (m_sed.IsSedZLJ)
                {
                    for (int i = 0; i < nSed; i++)
                    {
                        if (m_sed.Classes[i].D50 <= 0)
                        {
                            m_sed.Classes[i].D50 = 10;
                        }
                        sDia[i] = m_sed.Classes[i].D50;
                    }
                }
                else
                {
                    for (int i = 0; i < nSed; i++)
                    {
                        if (m_sed.Classes[i].SEDDIA <= 0)
                        {
                            m_sed.Classes[i].SEDDIA = 10;
                        }
                        sDia[i] = m_sed.Classes[i].SEDDIA;
                    }
                }

                double totalThick;
                double tmpSum;
                double weightedSum;
                // Layer selection: lyrIdx 0 takes every layer, -2 takes the cell's top layer from
                // topLayer (1-based), and a positive value takes that 1-based layer. Any other
                // negative value leaves sLyr and eLyr at 0, so no layer is summed and the cell
                // gets 0.
                for (int ic = 0; ic < mLC; ic++)
                {
                    if (lyrIdx == 0)
                    {
                        sLyr = 0;
                        eLyr = m_model.KB;
                    }
                    else if (lyrIdx == -2)
                    {
                        sLyr = topLayer[ic] - 1;
                        eLyr = sLyr + 1;
                    }
                    else if (lyrIdx > 0)
                    {
                        sLyr = lyrIdx - 1;
                        eLyr = sLyr + 1;
                    }

                    // Worked example with two classes of diameter 0.1 and 0.5. A layer of
                    // thickness 2 with fractions 0.6/0.4 has a mean of 0.26, and a layer of
                    // thickness 1 with fractions 0.2/0.8 has a mean of 0.42. The result is (0.26·2
                    // + 0.42·1)/3 ≈ 0.313.
                    weightedSum = 0.0;
                    tmpSum = 0.0;
                    for (int k = sLyr; k < eLyr; k++)
                    {
                        totalThick = 0.0;
                        for (int i = 0; i < nSed; i++)
                        {
                            totalThick += fraction[i][ic][k] * sDia[i];
                        }
                        tmpSum += thickness[ic][k];
                        weightedSum += totalThick * thickness[ic][k];
                    }

                    // Zero total thickness gives 0, and a negative total (only possible with
                    // negative layer thickness) gives NaN.
                    if (tmpSum > 0.0)
                    {
                        d50[ic] = (float)(weightedSum / tmpSum);
                    }
                    else
                        if (tmpSum == 0.0)
                    {
                        d50[ic] = 0.0f;
                    }
                    else
                    {
                        d50[ic] = float.NaN;
                    }
                }

                return d50;
            }
            catch (Exception e)
            {
                Console.WriteLine(Constants.ErrorPrefix + "Failed to get Bed d50. " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns per-cell bed change. With morphology on, it is the result bottom elevation minus
        /// the grid's initial BELV. Otherwise it is the given aggregated thickness minus the same
        /// aggregation applied to the initial ThicknessIC.
        /// </summary>
        public float[] GetBedDelta(double time, int timeIdx, int[] cellIdx, float[] thick, int[] topLayer)
        {
            int mLC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] delta = new float[mLC];

            if (m_model.IsMorphologyOn)
            {
                // time and timeIdx are only used on this branch. botElev is indexed by position in
                // the output, while the grid cell is looked up through cellIdx.
                float[] botElev = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                for (int i = 0; i < mLC; i++)
                {
                    int ic = cellIdx == null ? i : cellIdx[i];
                    delta[i] = botElev[i] - m_model.Grid.Cells[ic].BELV;
                }
            }
            else
            {
                float[][][] Thick3D = new float[1][][];
                Thick3D[0] = m_sed.ThicknessIC;
                // The initial thickness is passed as both aggregation inputs with the FIXED time
                // type, which yields the initial-condition thickness per cell for comparison with
                // thick.
                float[] thick0 = VerticalAggregation.AggregationBed(
                    m_model,
                    AggregationTimeType.FIXED,
                    topLayer,
                    Thick3D[0],
                    Thick3D[0],
                    cellIdx);
                // If either thickness array is null, delta stays all zeros instead of failing.
                if ((thick) != null & (thick0 != null))
                {
                    for (int i = 0; i < mLC; i++)
                    {
                        delta[i] = thick[i] - thick0[i];
                    }
                }
            }
            return delta;
        }

        /// <summary>
        /// Copies one cell's per-class masses into a [class][layer] array. Only indices at or
        /// beyond LC return null.
        /// </summary>
        public float[][] MassByCell(int cellIdx)
        {
            float[][] Fraction = null;
            if (cellIdx >= m_model.Grid.LC)
            {
                return null;
            }
            int nsxd = m_model.NSXD;
            // The layer dimension is m_KB + 1, one more than is filled below, so the last entry of
            // each class row is not set by this method.
            ArrayResize.Resize2D(ref Fraction, nsxd, m_KB + 1);

            for (int i = 0; i < nsxd; i++)
            {
                for (int k = 0; k < m_KB; k++)
                {
                    Fraction[i][k] = m_sed.MassIC[i][cellIdx][k];
                }
            }
            return Fraction;
        }

        /// <summary>
        /// Same as MassByCell but copies mass fractions and sizes the layer dimension to exactly
        /// m_KB.
        /// </summary>
        public float[][] FracByCell(int cellIdx)
        {
            float[][] Fraction = null;
            if (cellIdx >= m_model.Grid.LC)
            {
                return null;
            }
            int nsxd = m_model.NSXD;
            ArrayResize.Resize2D(ref Fraction, nsxd, m_KB);

            for (int i = 0; i < nsxd; i++)
            {
                for (int k = 0; k < m_KB; k++)
                {
                    Fraction[i][k] = m_sed.FractionIC[i][cellIdx][k];
                }
            }
            return Fraction;
        }

        /// <summary>
        /// Writes TopLayerIC as a 1-based layer number for each listed cell, or for every cell when
        /// cellIdx is null. A layer counts as occupied when its thickness is at least 1e-7.
        /// </summary>
        public void SetTopLayer(int[] cellIdx = null)
        {
            int mLC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            for (int i = 0; i < mLC; i++)
            {
                int ic = cellIdx == null ? i : cellIdx[i];
                // The two bed types stack layers in opposite index directions. ZLJ treats index 0
                // as the surface and scans upward; the other type treats index KB-1 as the surface
                // and scans downward. With KB=4 and thickness [0, 0, 0.2, 0.5], ZLJ gives 3 and
                // the other type gives 4.
                if (m_sed.IsSedZLJ)
                {
                    int k = 0;
                    for (; k < m_model.KB; k++)
                    {
                        if (m_sed.ThicknessIC[ic][k] >= 1.0E-7)
                        {
                            m_sed.TopLayerIC[ic] = (k + 1);
                            break;
                        }
                    }

                    // In SedimentOriginal.f90, this is set only if  "TopLayer[l] < 1"
                    if ((k >= m_model.KB) && (m_model.KB > 0))
                    {
                        // A ZLJ cell with no occupied layer is assigned the deepest layer, KB.
                        m_sed.TopLayerIC[ic] = m_model.KB;
                    }
                }
                else
                {
                    if (m_model.KB > 0)
                    {
                        int k = m_model.KB - 1;

                        // This doesn't work if sediment bed doesn't start in the bottom layer. 
                        for (; k >= 0; k--)
                        {
                            if (m_sed.ThicknessIC[ic][k] >= 1.0E-7)
                            {
                                m_sed.TopLayerIC[ic] = (k + 1);
                                break;
                            }
                        }

                        // When the downward scan finds no occupied layer, k ends at -1 and the
                        // cell is given layer 1. With KB of 0, neither branch assigns anything.
                        if (k < 0)
                        {
                            m_sed.TopLayerIC[ic] = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns each class's mass for cell l and layer k at a given thickness. It uses the same
        /// formula as UpdateSedimentBeds and GenerateBeds: fraction × thickness × (wet density −
        /// 1000 × porosity) × 1000.
        /// </summary>
        public float[] SetBedMass(int idx, int l, int k, float thick)
        {
            int nSxd = m_model.NSXD;
            float[] tmpArr = new float[nSxd];
            
            for (int nS = 0; nS < nSxd; nS++)
            {
                // Example: fraction 0.5, thickness 0.2, wet density 1400 and porosity 0.4 give 0.5
                // × 0.2 × (1400 − 400) × 1000 = 100000.
                tmpArr[nS] = m_sed.FractionIC[nS][l][k] * thick * (m_sed.WetDensityIC[l][k] - m_sed.PorosityIC[l][k] * 1000f) * 1000f;
            }
            return tmpArr;
        }

        /// <summary>
        /// Sums a [class][cell][layer] mass array over classes into [cell][layer]. The class count
        /// comes from Mass.Length, not from the model.
        /// </summary>
        public float[][] GetAllClassesMass(float[][][] Mass, int[] cellIdx = null, int kb=0)
        {
            // Cells are read by position 0..mLC-1, not through cellIdx, so the list only sets how
            // many cells are summed. A kb of 0 means m_KB layers.
            int mLC = cellIdx == null ? m_LC : cellIdx.Length;
            int kbLength = kb == 0 ? m_KB : kb;

            float[][] sumMass = ArrayResize.New<float>(mLC, kbLength);
            int mNSX = Mass.Length;
            for (int i = 0; i < mLC; i++)
            {
                for (int k = 0; k < kbLength; k++)
                {
                    for (int nS = 0; nS < mNSX; nS++)
                    {
                        sumMass[i][k] += Mass[nS][i][k];
                    }
                }
            }
            return sumMass;
        }

        /// <summary>
        /// Set Bed Thickness
        /// </summary>
        public float SetBedThickness(float mass, float WD, float por)
        {
            // Every pass of the loop computes the same value, so the class count only matters in
            // one case: with NSXD of 0 the loop never runs and 0 is returned. Example: mass 2000,
            // WD 1400 and porosity 0.4 give 2000/1000/(1400 − 400) = 0.002.
            int nSxd = m_model.NSXD;
            float thick = 0f;

            // The result equals mass / 1000 / (WD - 1000 * por). When the denominator is zero, the
            // result is 0.
            for (int nS = 0; nS < nSxd; nS++)
            {
                if (WD - 1000.0f * por != 0)
                {
                    thick = mass / 1000.0f / (WD - 1000.0f * por);
                }
            }
            return thick;
        }

        /// <summary>
        /// Update Thickness with Time-variable Bed Data Part 2, 
        /// Sediment Time-Variable Bed Data - loop by layer then sum for all classes.
        /// </summary>
        /// <param name="L">Cell index</param>
        public void UpdateLayerThickness(int L)
        {
            // Rebuilds every layer of cell L from its per-class masses: thickness, total mass,
            // fractions, void ratio and wet density. Other methods call it after editing masses
            // directly.
            float EPOR, TOTM;
            double EVOLM, DENOM;
            for (int K = 0; K < m_model.KB; K++)
            {
                // A non-positive stored porosity is replaced by BEDPORC only for the thickness
                // sum; the stored value is corrected further down, and only for layers that still
                // hold mass.
                EPOR = m_sed.PorosityIC[L][K] > 0.0f ? m_sed.PorosityIC[L][K] : (float)BEDPORC;
                m_sed.ThicknessIC[L][K] = 0.0f;
                TOTM = 0.0f;
                for (int NX = 0; NX < m_model.NSXD; NX++)
                {
                    // Negative masses are treated as absent: they are zeroed together with their
                    // fractions and left out of both thickness and total mass.
                    if (m_sed.MassIC[NX][L][K] >= 0.0f)
                    {
                        EVOLM = 1.0 / (m_sed.Classes[NX].SDEN);
                        DENOM = (1.0f - EPOR) * EVOLM; //Calculate the partial thickness per class
                        // Each class adds mass × SDEN / (1 − EPOR). Example: mass 6, SDEN 2 and
                        // EPOR 0.4 give DENOM = 0.6 × 0.5 = 0.3, which adds 20.
                        m_sed.ThicknessIC[L][K] = (float)(m_sed.ThicknessIC[L][K] + m_sed.MassIC[NX][L][K] / DENOM);
                        TOTM += m_sed.MassIC[NX][L][K];
                    }
                    else
                    {
                        m_sed.MassIC[NX][L][K] = 0.0f;
                        m_sed.FractionIC[NX][L][K] = 0.0f;
                    }
                }
                if (TOTM > 0.0f)
                {
                    // Check and reset sediment porosity
                    if (m_sed.PorosityIC[L][K] <= 0f || m_sed.PorosityIC[L][K] > 1f)
                    {
                        m_sed.PorosityIC[L][K] = (float)BEDPORC;
                    }

                    m_sed.VoidRatioIC[L][K] = m_sed.PorosityIC[L][K] / (1.0f - m_sed.PorosityIC[L][K]);
                    // Wet density is rebuilt from the total mass and the thickness just computed,
                    // which is why this runs after the class loop.
                    m_sed.WetDensityIC[L][K] = m_sed.PorosityIC[L][K] * 1000.0f + TOTM / m_sed.ThicknessIC[L][K] / 1000.0f;
                    for (int NX = 0; NX < m_model.NSXD; NX++)
                    {
                        // Fractions are renormalised so they sum to 1 over the classes with mass.
                        m_sed.FractionIC[NX][L][K] = m_sed.MassIC[NX][L][K] / TOTM;
                    }
                }
                else
                {
                    // A layer without positive total mass is cleared completely, so later steps
                    // can treat zero thickness as an empty layer.
                    m_sed.ThicknessIC[L][K] = 0.0f;
                    for (int NX = 0; NX < m_model.NSXD; NX++)
                    {
                        m_sed.MassIC[NX][L][K] = 0.0f;
                        m_sed.FractionIC[NX][L][K] = 0.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes thickness from mass for every layer with positive porosity: thickness = Σ
        /// mass / (SSG × 1e6), divided by (1 − porosity). Layers with zero or negative porosity
        /// keep their thickness.
        /// </summary>
        public void AdjustThickness()
        {
            double EVOLM = 0f;
            for (int LC = 0; LC < m_model.Grid.LC; LC++)
            {
                for (int K = 0; K < m_model.KB; K++)
                {
                    if (m_sed.PorosityIC[LC][K] > 0f)
                    {
                        EVOLM = 0.0f;
                        for (int N = 0; N < m_model.NSXD; N++)
                        {
                            double eVOL = 1.0 / (m_sed.Classes[N].SSG * 1e6);
                            EVOLM = EVOLM + (m_sed.MassIC[N][LC][K]) * eVOL;
                        }
                        // Example: mass 5.3e6 with SSG 2.65 gives a solids volume of 2, and
                        // porosity 0.5 turns that into thickness 4.
                        m_sed.ThicknessIC[LC][K] = (float)(EVOLM / (1.0f - m_sed.PorosityIC[LC][K]));
                    }
                }
            }
        }

        /// <summary>
        /// Update WetDensityIC after NSD changes
        /// </summary>
        public void UpdateWetDensityIC()
        {
            // Recomputes wet density for every cell and layer as 1000 × porosity plus, for each
            // class with non-zero SDEN, fraction × (1 − porosity) / SDEN / 1000.
            // CreateSedimentBeds uses the same formula.
            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                for (int K = 0; K < m_model.KB; K++)
                {
                    m_sed.WetDensityIC[L][K] = 0.0f;
                    for (int NX = 0; NX < m_model.NSXD; NX++)
                    {
                        if (m_sed.Classes[NX].SDEN != 0)
                        {
                            double eVOL = (1.0f - m_sed.PorosityIC[L][K]) / (m_sed.Classes[NX].SDEN) / 1000;
                            m_sed.WetDensityIC[L][K] += (float)(eVOL * m_sed.FractionIC[NX][L][K]);
                        }
                    }
                    m_sed.WetDensityIC[L][K] += 1000.0f * m_sed.PorosityIC[L][K];
                }
            }
        }

        /// <summary>
        /// Performs Initial Sediment Beds
        /// </summary>
        /// <param name="tKB">Number of uniform layers</param>
        /// <param name="m_cells">Cells to set, all cells if null</param>
        public void CreateSedimentBeds(int tKB, bool[] m_cells = null)
        {
            // Porosity is kept inside [0.001, 0.999], so later steps never divide by 1 − porosity
            // = 0.
            float MIN_POROSITY = 0.001f;
            if (BEDPORC < 0.001 || BEDPORC > (1f - MIN_POROSITY))
            {
                BEDPORC = 0.4f;
            }

            // Out-of-range template porosities are overwritten in LayerData itself, so the
            // correction persists for later calls. tKB must not exceed LayerData's length or KB.
            for (int K = 0; K < tKB; K++)
            {
                if (LayerData[K].Porosity < MIN_POROSITY || LayerData[K].Porosity > (1f - MIN_POROSITY))
                {
                    LayerData[K].Porosity = (float)BEDPORC;
                }
            }

            // When only some cells are built, their indices are collected so that SetTopLayer
            // updates just those cells. m_cells is indexed by cell and must cover all LC cells.
            List<int> useCells = m_cells == null ? null : new List<int>();
            int LC = m_model.Grid.LC;

            int tNSXD = m_model.NSXD;
            for (int L = 0; L < LC; L++)
            {
                if (m_cells == null || m_cells[L] == true)
                {
                    useCells?.Add(L);
                    // Only the first tKB layers are written; layers from tKB onward keep their
                    // previous values.
                    for (int K = 0; K < tKB; K++)
                    {
                        float POR = LayerData[K].Porosity;
                        float KVALUE = LayerData[K].Thickness;

                        m_sed.ThicknessIC[L][K] = KVALUE;
                        m_sed.PorosityIC[L][K] = POR;

                        if (POR != 1.0f)
                        {
                            m_sed.VoidRatioIC[L][K] = POR / (1.0f - POR);
                        }

                        for (int NX = 0; NX < tNSXD; NX++)
                        {
                            m_sed.FractionIC[NX][L][K] = LayerData[K].MassFrac[NX];
                        }

                        // Compute and set sediment wet density for cell L and layer K

                        double EVOLM = 0;
                        // EVOLM sums the solids term fraction × (1 − POR) / SDEN / 1000, skipping
                        // classes with SDEN of 0. Adding 1000 × POR then gives the wet density.
                        for (int NX = 0; NX < tNSXD; NX++)
                        {
                            float FRC = m_sed.FractionIC[NX][L][K];
                            double SEDGRADH = m_sed.Classes[NX].SDEN;
                            if (SEDGRADH != 0) EVOLM += FRC * ((1.0f - POR) / SEDGRADH / 1000.0);
                        }

                        // Set WetDensityIC for cell (LC)
                        m_sed.WetDensityIC[L][K] = (float)EVOLM + 1000.0f * POR;

                        // Compute and set sediment mass for cell LC
                        float WDTMP = m_sed.WetDensityIC[L][K];
                        // WDTMP − 1000 × POR recovers EVOLM, so each class mass is fraction ×
                        // thickness × EVOLM × 1000. This follows the same mass formula as
                        // SetBedMass.
                        for (int NX = 0; NX < tNSXD; NX++)
                        {
                            float FRC = m_sed.FractionIC[NX][L][K];
                            m_sed.MassIC[NX][L][K] = FRC * KVALUE * (WDTMP - 1000.0f * POR) * 1000.0f;
                        }
                    }
                }
            }

            if (useCells != null)
            {
                SetTopLayer(useCells.ToArray());
            }
            else
            {
                SetTopLayer(null);
            }
        }

        /// <summary>
        /// Update Sediment Beds
        /// </summary>
        public void UpdateSedimentBeds()
        {
            // Check for zero thickness cells and reset BIVPOR to avoid dividing by zero
            int k;
            // Re-derives void ratio and per-class mass from the stored thickness, porosity, wet
            // density and fractions for every cell, then recomputes top layers.
            long l;
            bool bSetToSurface = false;
            for (l = 0; l < m_model.Grid.LC; l++)
            {
                for (k = 0; k < m_model.KB; k++)
                {
                    // Layers without thickness get zero mass and fraction and are skipped. A later
                    // layer that copies from such a layer therefore ends up with zero mass.
                    if (m_sed.ThicknessIC[l][k] <= 0f)
                    {
                        for (var nsx = 0; nsx < m_model.NSXD; nsx++)
                        {
                            m_sed.FractionIC[nsx][l][k] = 0f;
                            m_sed.MassIC[nsx][l][k] = 0f;
                        }
                        continue;
                    }

                    // Because layer k-1 is processed first, the copy cascades. Porosities [0.4, 0,
                    // 0] with positive thicknesses become [0.4, 0.4, 0.4], and layer 0 keeps
                    // whatever porosity it had.
                    bSetToSurface = false;
                    // A near-zero porosity below layer 0 inherits porosity, void ratio, wet
                    // density and fractions from layer k-1.
                    if (m_sed.PorosityIC[l][k] <= 0.01f && k > 0)
                    {
                        m_sed.PorosityIC[l][k] = m_sed.PorosityIC[l][k - 1];
                        m_sed.VoidRatioIC[l][k] = m_sed.VoidRatioIC[l][k - 1];
                        m_sed.WetDensityIC[l][k] = m_sed.WetDensityIC[l][k - 1];
                        bSetToSurface = true; // Set to true so FractionIC is also set below
                    }

                    // Void ratio is always recomputed from porosity, replacing any value copied
                    // above.
                    m_sed.VoidRatioIC[l][k] = m_sed.PorosityIC[l][k] / (1.0f - m_sed.PorosityIC[l][k]);
                    for (var nsx = 0; nsx < m_model.NSXD; nsx++)
                    {

                        if (bSetToSurface)
                        {
                            m_sed.FractionIC[nsx][l][k] = m_sed.FractionIC[nsx][l][k - 1];
                        }

                        m_sed.MassIC[nsx][l][k] = m_sed.FractionIC[nsx][l][k] * m_sed.ThicknessIC[l][k] * (m_sed.WetDensityIC[l][k] - 1000.0f * m_sed.PorosityIC[l][k]) * 1000.0f;
                    }
                }
            }

            // Runs over all cells, since every cell's thicknesses may have been revisited.
            SetTopLayer();
        }

        /// <summary>
        /// Clears the cohesive or the non-cohesive classes from the bed and updates the layers
        /// </summary>
        /// <param name="isCohesive"></param>
        public void TurnOffCohesiveOrNonConhesive(bool isCohesive)
        {
            // Cohesive classes occupy indices 0..NSED-1 and the rest occupy NSED..NSXD-1, so one
            // flag picks which range to clear.
            int nSxd = isCohesive ? m_model.NSED : m_model.NSXD;
            int nStart = isCohesive ? 0 : m_model.NSED;

            for (int L = 0; L < m_model.Grid.LC; L++)
            {
                for (int K = 0; K < m_model.KB; K++)
                {
                    for (int nS = nStart; nS < nSxd; nS++)
                    {
                        m_sed.MassIC[nS][L][K] = 0;
                        m_sed.FractionIC[nS][L][K] = 0;
                    }
                }
                // Thickness, fractions and density are rebuilt from the remaining masses before
                // the cleanup, so layers that lost all their mass show zero thickness there.
                UpdateLayerThickness(L);
            }
            // Layers thinner than 0.001, or left with almost no mass, are then cleared and
            // compacted.
            CleanSedimentBeds(.001f);
        }

        /// <summary>
        /// Total mass of one layer, with negative class masses counted as zero.
        /// </summary>
        private float TotalMass(int cellIdx, int k)
        {
            float mass = 0;
            for (int ns = 0; ns < m_model.NSXD; ns++)
            {
                mass += m_sed.MassIC[ns][cellIdx][k] < 0 ? 0 : m_sed.MassIC[ns][cellIdx][k];
            }
            return mass;
        }

        /// <summary>
        /// Removes empty layers and merges layers thinner than minThick
        /// </summary>
        /// <param name="minThick">Minimum layer thickness</param>
        public void CleanSedimentBeds(float minThick)
        {
            // Runs two passes over every cell. The first clears unusable layers and repairs
            // porosity; the second merges thin or empty layers into their lower-index neighbour
            // and shifts the layers above down.
            int k1 = 1;
            int k2;
            int LN;
            int KNEW = 0;
            float thk = 0;
            int nSxd = m_model.NSXD;
            float MASSTOT1 = .0f;
            float poreDefault = 0f;

            // BEDPORC is corrected first because it is the last-resort porosity for the repair
            // below.
            if (BEDPORC < 0.001 || BEDPORC > 0.999)
            {
                BEDPORC = 0.4;
            }

            poreDefault = (float)BEDPORC;

            for (var l = 0; l < m_model.Grid.LC; l++)
            {
                k1 = 0;
                for (; k1 < m_model.KB; k1++)
                {
                    MASSTOT1 = TotalMass(l, k1);

                    // A layer is cleared when it is at or below minThick, holds 0.1 or less total
                    // mass, or is thicker than 1000. Its toxic bed values are cleared with it when
                    // toxics are on.
                    if (m_sed.ThicknessIC[l][k1] <= minThick || MASSTOT1 <= .1 || m_sed.ThicknessIC[l][k1] > 1000f)
                    {
                        m_sed.ThicknessIC[l][k1] = 0.0f;
                        m_sed.WetDensityIC[l][k1] = 0.0f;
                        m_sed.PorosityIC[l][k1] = 0.0f;
                        m_sed.VoidRatioIC[l][k1] = 0.0f;

                        for (int ns = 0; ns < nSxd; ns++)
                        {
                            m_sed.MassIC[ns][l][k1] = 0.0f;
                            m_sed.FractionIC[ns][l][k1] = 0.0f;
                        }

                        if (m_model.IsToxicsOn)
                        {
                            for (int NX = 0; NX < m_model.NTOX; NX++)
                            {
                                m_model.ToxicModule.BedToxicIC[NX][l][k1] = 0.0f;
                            }
                        }
                        continue;
                    }

                    // Check and reset sediment porosity
                    if (m_sed.PorosityIC[l][k1] <= 0.001 || m_sed.PorosityIC[l][k1] > 0.999)
                    {
                        // An out-of-range porosity is taken from layer k1-1 if that is positive.
                        // Otherwise it comes from layer k1+1 if that lies in (0.001, 0.999), and
                        // otherwise from BEDPORC.
                        if (k1 > 0 && m_sed.PorosityIC[l][k1 - 1] > 0.0f)
                        {
                            m_sed.PorosityIC[l][k1] = m_sed.PorosityIC[l][k1 - 1];
                        }
                        else if (k1 < m_model.KB - 1)
                        {
                            m_sed.PorosityIC[l][k1] = k1 < m_model.KB && (m_sed.PorosityIC[l][k1 + 1] > 0.001 && m_sed.PorosityIC[l][k1 + 1] < 0.999) ? m_sed.PorosityIC[l][k1 + 1] : poreDefault;
                        }
                        else
                        {
                            m_sed.PorosityIC[l][k1] = poreDefault;
                        }
                    }

                    m_sed.VoidRatioIC[l][k1] = m_sed.PorosityIC[l][k1] / (1.0f - m_sed.PorosityIC[l][k1]);

                    // Compute and set total mass, sediment thickness, and wet density for cell L and layer ksed
                    UpdateLayerThickness(l);
                    // UpdateLayerThickness has just recomputed this layer's thickness from mass,
                    // and wet density is then set from the mass measured before that call.
                    // Re-running UpdateLayerThickness for the whole cell on each layer also
                    // refreshes the layers not yet visited.
                    m_sed.WetDensityIC[l][k1] = (m_sed.PorosityIC[l][k1] * 1000.0f) + MASSTOT1 / m_sed.ThicknessIC[l][k1] / 1000.0f;
                }
            }

            for (int l = 0; l < m_model.Grid.LC; l++)
            {
                // The merge walk starts at the stored top layer, capped at KB-1, and moves toward
                // index 0 while comparing layer k1 with the layer just below it in index, k2.
                k1 = m_sed.TopLayerIC[l];
                if (k1 >= m_model.KB)
                {
                    k1 = m_model.KB - 1;
                }

                // Every found layer (is not positive) is decreased by 2. 
                // 1 get to have valid KUPPER and the other to do the Swap.
                k2 = k1 - 1;
                // The walk stops once k2 would be below 1, so the pair (1, 0) is never examined
                // from the top of the loop.
                while (true)
                {
                    if (k2 < 1)
                    {
                        break;
                    }

                    // The threshold minThick − 0.001 lies below the first pass's cutoff. It mainly
                    // catches layers that the first pass zeroed, which this loop then removes.
                    if (m_sed.ThicknessIC[l][k2] < (minThick - 1.0E-3))
                    {
                        if ((k1 == 1) && (m_model.KB > 1))
                        {
                            if (m_sed.ThicknessIC[l][1] > 0.0f)
                            {
                                k1 = 1;
                                k2 = 0;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // After the swap, k1 is the lower index and receives the merged layer, and
                        // k2 is the layer being absorbed.
                        Utilities.Swap(ref k1, ref k2);

                        //Fix everything for this layer
                        thk = (m_sed.ThicknessIC[l][k1] + m_sed.ThicknessIC[l][k2]);

                        if (thk > 0.0f)
                        {
                            // These are thickness weights. Merging 0.3 with 0.1 gives weights of
                            // 0.75 and 0.25, and properties are averaged with them. Masses are
                            // summed.
                            double DENOM1 = m_sed.ThicknessIC[l][k1] / thk;
                            double DENOM2 = m_sed.ThicknessIC[l][k2] / thk;

                            // Example with KB=4, thickness [0.2, 0, 0.3, 0.4] and a start at k1=2.
                            // Layer 1 is empty, so it takes layer 2's values with weights 0 and 1
                            // and its masses are summed. After the shift below the thicknesses
                            // read [0.2, 0.3, 0.4, 0].
                            m_sed.ThicknessIC[l][k1] = thk;
                            m_sed.WetDensityIC[l][k1] = (float)(m_sed.WetDensityIC[l][k1] * DENOM1 + m_sed.WetDensityIC[l][k2] * DENOM2);
                            m_sed.PorosityIC[l][k1] = (float)(m_sed.PorosityIC[l][k1] * DENOM1 + m_sed.PorosityIC[l][k2] * DENOM2);
                            m_sed.VoidRatioIC[l][k1] = (float)(m_sed.VoidRatioIC[l][k1] * DENOM1 + m_sed.VoidRatioIC[l][k2] * DENOM2);

                            for (int ik = 0; ik < nSxd; ik++)
                            {
                                m_sed.FractionIC[ik][l][k1] = (float)(m_sed.FractionIC[ik][l][k1] * DENOM1 + m_sed.FractionIC[ik][l][k2] * DENOM2);
                                m_sed.MassIC[ik][l][k1] = m_sed.MassIC[ik][l][k1] + m_sed.MassIC[ik][l][k2];
                            }
                        }
                        else
                        {
                            m_sed.ThicknessIC[l][k1] = 0.0f;
                            m_sed.WetDensityIC[l][k1] = 0.0f;
                            m_sed.PorosityIC[l][k1] = 0.0f;
                            m_sed.VoidRatioIC[l][k1] = 0.0f;
                            for (int ik = 0; ik < nSxd; ik++)
                            {
                                m_sed.MassIC[ik][l][k1] = 0.0f;
                                m_sed.FractionIC[ik][l][k1] = 0.0f;
                            }
                        }

                        // k2 = lyr to adjust values at bottom: move all up by 1
                        k2 = k1 + 1;
                        // Every layer above the absorbed one moves down one index, which fills the
                        // gap it leaves.
                        for (; k2 < m_model.KB - 1; k2++)
                        {
                            m_sed.ThicknessIC[l][k2] = m_sed.ThicknessIC[l][(k2 + 1)];
                            m_sed.WetDensityIC[l][k2] = m_sed.WetDensityIC[l][(k2 + 1)];
                            m_sed.PorosityIC[l][k2] = m_sed.PorosityIC[l][(k2 + 1)];
                            m_sed.VoidRatioIC[l][k2] = m_sed.VoidRatioIC[l][(k2 + 1)];
                            for (int ik = 0; ik < nSxd; ik++)
                            {
                                m_sed.FractionIC[ik][l][k2] = m_sed.FractionIC[ik][l][(k2 + 1)];
                                m_sed.MassIC[ik][l][k2] = m_sed.MassIC[ik][l][(k2 + 1)];
                            }
                        }

                        // After the shift k2 is KB-1, so the highest index is always emptied by a
                        // merge.
                        m_sed.ThicknessIC[l][k2] = 0.0f;
                        m_sed.WetDensityIC[l][k2] = 0.0f;
                        m_sed.PorosityIC[l][k2] = 0.0f;
                        m_sed.VoidRatioIC[l][k2] = 0.0f;
                        for (int ik = 0; ik < nSxd; ik++)
                        {
                            m_sed.FractionIC[ik][l][k2] = 0.0f;
                            m_sed.MassIC[ik][l][k2] = 0.0f;
                        }
                        // The check resumes from the merged layer, so several empty layers below
                        // it can be absorbed one after another.
                        k2 = k1 - 1;
                    }
                    else
                    {
                        k1 = k1 - 1;
                        k2 = k1 - 1;
                    }
                }

                // Records the last consecutive positive layer counted from index 0. SetTopLayer
                // below replaces this value for every cell.
                for (k1 = 0; k1 < m_model.KB; k1++)
                {
                    if (!(m_sed.ThicknessIC[l][k1] > 0.0f))
                    {
                        break;
                    }
                    m_sed.TopLayerIC[l] = k1;
                }
            }
            SetTopLayer();
        }

        /// <summary>
        /// Generate Sediment Beds
        /// </summary>
        public void GenerateBeds(Model model)
        {
            // Rebinds the model, module and cached counts before use, so this can run against a
            // model other than the one passed at construction.
            m_model = model;
            m_sed = m_model.SedimentModule;
            SedOrigModule MODORG = m_model.SedORG;

            m_KB = m_model.KB;
            m_LC = m_model.Grid.LC;
            float wetTotal, massTotal;
            double fractionPore = 0;
            // When the bed was initialised, masses are derived from stored thickness, fractions
            // and density. Otherwise thickness and fractions are derived from stored masses.
            if (MODORG.ISEDBINT > 0) // Sediment bed was initialized
            {
                for (int l = 0; l < m_LC; l++) // Columns
                {
                    for (int k = 0; k < m_KB; k++) // Layers
                    {
                        wetTotal = 0;
                        // Only wet densities of 1 or less are treated as unset and rebuilt from
                        // the fractions and porosity; larger values are kept.
                        if (m_sed.WetDensityIC[l][k] <= 1.0f)
                        {
                            m_sed.WetDensityIC[l][k] = 0.0f; // Zeroing before reset.
                            for (int nS = 0; nS < m_model.NSXD; nS++) // Sediment classes
                            {
                                // Classes are counted only when both the fraction and the layer
                                // thickness are positive, so an empty layer ends with wet density
                                // 1000 × porosity.
                                if (m_sed.FractionIC[nS][l][k] > 0.0f && m_sed.ThicknessIC[l][k] > 0.0f)
                                {
                                    wetTotal += m_sed.FractionIC[nS][l][k];
                                    if (m_sed.PorosityIC[l][k] <= 0f) // Check and reset sediment porosity
                                    {
                                        m_sed.PorosityIC[l][k] = (float)BEDPORC;
                                    }
                                    if (m_sed.Classes[nS].SDEN > 0) // Compute and set sediment wet density for cell l and layer k
                                    {
                                        fractionPore = (1.0f - m_sed.PorosityIC[l][k]) / m_sed.Classes[nS].SDEN / 1000;
                                    }
                                    m_sed.WetDensityIC[l][k] += (float)fractionPore * m_sed.FractionIC[nS][l][k];
                                }
                            }
                            m_sed.WetDensityIC[l][k] += m_sed.PorosityIC[l][k] * 1000.0f; // This is a Total wet density term
                        }
                        m_sed.MassLayerIC[l][k] = 0.0f;
                        for (int nS = 0; nS < m_model.NSXD; nS++) // Sediment classes
                        {
                            // Mass uses the same fraction × thickness × (wet density − 1000 ×
                            // porosity) × 1000 formula as SetBedMass. MassLayerIC accumulates the
                            // layer total.
                            m_sed.MassIC[nS][l][k] = m_sed.FractionIC[nS][l][k] * m_sed.ThicknessIC[l][k] * (m_sed.WetDensityIC[l][k] - (m_sed.PorosityIC[l][k] * 1000f)) * 1000f;
                            m_sed.MassLayerIC[l][k] += m_sed.MassIC[nS][l][k];
                        }
                    }
                }
            }
            else // No initialized bed
            {
                for (int l = 0; l < m_model.Grid.LC; l++) // Columns
                {
                    for (int k = 0; k < m_model.KB; k++) // Layers
                    {
                        massTotal = 0.0f;
                        // Thickness is rebuilt here as Σ mass / (1 − porosity), and classes are
                        // skipped entirely when porosity is exactly 1.
                        m_sed.ThicknessIC[l][k] = 0.0f; // Needs to get zeroed before reset!

                        for (int nS = 0; nS < m_model.NSXD; nS++) // Sediment classes  
                        {
                            if (1.0f - m_sed.PorosityIC[l][k] != 0.0f)
                            {
                                m_sed.ThicknessIC[l][k] += m_sed.MassIC[nS][l][k] / (1.0f - m_sed.PorosityIC[l][k]);
                                massTotal += m_sed.MassIC[nS][l][k];
                            }
                        }

                        m_sed.MassLayerIC[l][k] = massTotal;

                        // Fractions are only rewritten when the layer holds mass; otherwise the
                        // stored fractions stay as they were.
                        if (massTotal > 0.0f)
                        {
                            for (int nS = 0; nS < m_model.NSXD; nS++) // Sediment classes
                            {
                                m_sed.FractionIC[nS][l][k] = m_sed.MassIC[nS][l][k] / massTotal;
                            }
                        }
                    }
                }
            }
            SetTopLayer();
        }

        /// <summary>
        /// Generate Uniform Beds, Initial Condition used for model execution
        /// </summary>
        public void GenerateUniformBed(Model model)
        {
            // Only m_model is rebound here; m_sed keeps the module bound at construction or by
            // GenerateBeds.
            m_model = model;
            SedimentBed bed = model.SedimentBed;
            SedOrigModule MODORG = model.SedORG;

            // Every layer gets the same porosity and void ratio. For example, BEDPORC 0.4 gives a
            // void ratio of 0.4/0.6 ≈ 0.667.
            double porVoid = BEDPORC / (1 - BEDPORC);
            double massTotal = 0.0f;
            double wetDensity = 0f;

            for (int l = 0; l < m_model.Grid.LC; l++) // Columns
            {
                for (int k = 0; k < m_model.KB; k++) // Layers
                {
                    massTotal = 0.0f;
                    m_sed.ThicknessIC[l][k] = 0.0f; // Zeroing before reset.
                    for (int nS = 0; nS < m_model.NSXD; nS++) // Sediment classes
                    {
                        // Each class with positive SDEN places its SEDBO mass in every layer of
                        // every cell and adds SEDBO × SDEN / (1 − BEDPORC) to the thickness.
                        // Example: SEDBO 3, SDEN 2 and BEDPORC 0.4 give sedFrac 0.3 and thickness
                        // 10.
                        if (nS < m_sed.Classes.Count && m_sed.Classes[nS].SDEN > 0)
                        {
                            //Calculate sediment fraction
                            double sedFrac = (1.0 - BEDPORC) / m_sed.Classes[nS].SDEN;

                            //Set Mass and Thickness here
                            double mass = m_sed.Classes[nS].SEDBO;
                            if (sedFrac != 0)
                            {
                                m_sed.ThicknessIC[l][k] += (float)(mass / sedFrac);
                            }

                            m_sed.MassIC[nS][l][k] = (float)mass;
                            massTotal += mass;
                        }
                    }

                    // Additional Alluvial conditions
                    if ((k == m_model.KB - 1) && (MODORG.ISNDAL == 2))
                    {
                        // For the highest layer index with ISNDAL 2 and IALSTUP 1, masses are
                        // reset from SEDBO for every listed class, including those with SDEN 0 or
                        // below.
                        if (MODORG.IALSTUP == 1)
                        {
                            massTotal = 0.0f;
                            wetDensity = 0f;
                            for (int nS = 0; nS < m_model.NSXD; nS++)
                            {
                                if (nS < m_sed.Classes.Count)
                                {
                                    double density = m_sed.Classes[nS].SDEN;
                                    double mass = m_sed.Classes[nS].SEDBO;
                                    wetDensity += (float)(density * 1000 * mass);
                                    m_sed.MassIC[nS][l][k] = (float)mass;
                                    massTotal += mass;
                                }
                            }

                            if (massTotal > 0.0f && m_sed.ThicknessIC[l][k] > 0.0f)
                            {
                                for (int nS = 0; nS < m_model.NSXD; nS++)
                                {
                                    // Masses are scaled by HBEDAL / thickness so the layer ends
                                    // exactly HBEDAL thick. Example: thickness 0.5 and HBEDAL 0.1
                                    // multiply every mass by 0.2.
                                    m_sed.MassIC[nS][l][k] *= (float)MODORG.HBEDAL / m_sed.ThicknessIC[l][k];
                                }
                                m_sed.ThicknessIC[l][k] = (float)MODORG.HBEDAL;
                            }
                            else
                            {
                                // Without mass or thickness this layer is emptied rather than
                                // scaled.
                                for (int nS = 0; nS < m_model.NSXD; nS++)
                                {
                                    m_sed.MassIC[nS][l][k] = 0.0f;
                                }
                                m_sed.ThicknessIC[l][k] = 0.0f;
                            }
                        }
                    }
                    m_sed.PorosityIC[l][k] = (float)BEDPORC;
                    m_sed.VoidRatioIC[l][k] = (float)porVoid;

                    //WetDensityIC[cell][layer]
                    if (m_sed.ThicknessIC[l][k] <= 0.0f)
                    {
                        m_sed.ThicknessIC[l][k] = 0.0f;
                        m_sed.WetDensityIC[l][k] = 0.0f;
                    }
                    else
                    {
                        // Wet density is 1000 × BEDPORC plus total mass per unit thickness; a
                        // layer without thickness gets 0 instead.
                        m_sed.WetDensityIC[l][k] = (float)(1000.0 * BEDPORC + massTotal / m_sed.ThicknessIC[l][k]);
                    }

                    // Fractions are only written for layers with mass, so empty layers keep
                    // whatever fractions they had.
                    if (massTotal > 0.0f)
                    {
                        // Compute SEDT_FRAC(nx,L,K) / Sediment fraction
                        for (int nS = 0; nS < m_model.NSXD; nS++)
                        {
                            m_sed.FractionIC[nS][l][k] = m_sed.MassIC[nS][l][k] / (float)massTotal;
                        }
                    }
                }
            }
            SetTopLayer();
        }
    }
}
