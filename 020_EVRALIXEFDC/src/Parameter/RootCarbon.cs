/*
 * Shows RPEM plant carbon per cell. RootCarbon handles root carbon, and ShootCarbon,
 * DetritusCarbon and EpiphyteCarbon reuse its time handling and depth masking while overriding
 * GetIC and UpdateCellIC to use their own per-cell array and uniform start value. GetValues reads
 * saved results when the time index is past zero and RPEM output is ready, and otherwise builds
 * values from the initial conditions. GetVerticallyAggregatedValues turns these into one value per
 * cell, blanking cells by water depth, and UpdateCellIC writes edited values back into the RPEM
 * module's arrays.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class RootCarbon : Parameter
    {
        /// <summary>
        /// RPEM module captured at construction; the GetIC overrides read its cell list, per-cell
        /// arrays, uniform values and depth limit from it.
        /// </summary>
        protected RPEMModule? m_RPEM;
        public RootCarbon(Model model, Common.Enums.Parameters parId)
          : base(model, parId)
        {
            Name = "Root";
            Desc = "Root Carbon";
            Abbr = "";
            m_editable = true;
            // One class and one layer, since each cell holds a single carbon value.
            m_NC = 1;
            m_NK = 1;
            Group = Common.Enums.Group.PLANT;
            Output = m_model.Results.OutputRPEM;
            m_RPEM = m_model.WQModule.SubModules.RPEM;
            m_units = [new GramCarbonPerSquareMeter(), new GramCarbonPerSquareMeter()];
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public RootCarbon(Model model)
          : this(model, Common.Enums.Parameters.ROOT)
        {
        }

        /// <summary>
        /// A cell gets a value only if it is listed in IRPEM, its RP_Root entry is not -999,
        /// and its bed depth is no more than HRPEMIC. All others are NaN. With INITRPEM 0 the
        /// uniform RPRO replaces the per-cell value, but the -999 test still reads RP_Root.
        /// Example: RPRO 50 and HRPEMIC 2.0 give 50 at depth 1.2 and NaN at depth 3.0.
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            // Results are stored by position in cellIdx when it is given, else by cell index over
            // all LC cells.
            int nk = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? numArray = null;
            ArrayResize.Resize3D(ref numArray, m_NC, nk, m_NK);
            bool wet = false;
            float depth = 0f;
            for (int k = 0; k < nk; k++)
            {
                numArray![0][k][0] = float.NaN;
                // Linear search of the IRPEM cell list for each cell; the break stops at the first
                // match, so repeated entries do not change the result.
                for (int j = 0; j < m_RPEM.IRPEM.Length; j++)
                {
                    if ((cellIdx == null ? k : cellIdx[k]) == m_RPEM.IRPEM[j])
                    {
                        int cellID = cellIdx == null ? k : cellIdx[k];
                        depth = m_model.Grid.Cells[cellID].Depth;
                        wet = m_RPEM.RP_Root[cellID] != -999f && depth <= m_RPEM.HRPEMIC;
                        float val = m_RPEM.INITRPEM == 0 ? m_RPEM.RPRO : m_RPEM.RP_Root[cellID];
                        numArray![0][k][0] = wet ? val : float.NaN;
                        break;
                    }
                }
            }
            return numArray!;
        }

        public override float[][][]? GetValues(double time, int timeIdx, int[]? cellIdx = null)
        {
            float[][][]? numArray = null;
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // A time index of zero, or RPEM output that is not ready, both fall back to the
            // initial conditions.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0 && m_model.Results.IsOutputRPEMReady)
                numArray = m_out!.ReadData(ID, timeIdx, cellIdx);
            else
                numArray = GetIC(cellIdx);
            return numArray;
        }

        /// <summary>
        /// A cell keeps its value when INITRPEM is nonzero or its current water depth is strictly
        /// below HRPEMIC; otherwise it is NaN. Example with INITRPEM 0 and HRPEMIC 2.0: depth 1.5
        /// keeps the value and depth 2.0 gives NaN. Returns null if the water depth or the values
        /// cannot be read.
        /// </summary>
        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            float[]? rDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (rDepth == null)
            {
                return null;
            }
            float[][][]? arCache = GetValues(time, timeIdx, cellIdx);
            if (arCache == null)
            {
                return null;
            }
            int cid;
            float depth;
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][]? numArray = new float[m_NC][];
            for (int i = 0; i < m_NC; i++)
            {
                numArray[i] = new float[cellNum];
                for (int k = 0; k < cellNum; ++k)
                {
                    cid = cellIdx == null ? k : cellIdx[k];
                    Cell cell = m_model.Grid.Cells[cid];
                    // rDepth[k] is taken by position k, matching the cellIdx order that GetValues
                    // used.
                    numArray[i][k] = (m_model.WQModule!.SubModules.RPEM!.INITRPEM != 0) || (rDepth != null && rDepth[k] < m_model.WQModule.SubModules.RPEM.HRPEMIC) ? arCache[i][k][0] : float.NaN;
                }
            }
            return numArray;
        }

        /// <summary>
        /// Writes RP_Root for one cell, raising values below m_ValidMin to m_ValidMin. Class and
        /// layer options are ignored, and an out-of-range cell or a missing RPEM module changes
        /// nothing. With INITRPEM 0, GetIC shows RPRO rather than this edited value.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if ((m_model.WQModule == null) || (m_model.WQModule.SubModules.RPEM == null) || (cellIdx < 0) || (cellIdx >= m_model.Grid.LC))
            {
                return;
            }
            if (value < m_ValidMin)
            {
                value = m_ValidMin;
            }
            m_model.WQModule.SubModules.RPEM.RP_Root[cellIdx] = value;
        }
    }

    /// <summary>
    /// Shoot carbon, using the same RPEM handling as RootCarbon but reading RP_Shoot and the
    /// uniform RPSO.
    /// </summary>
    public class ShootCarbon : RootCarbon
    {
        public ShootCarbon(Model model)
          : base(model, Common.Enums.Parameters.SHOOT)
        {
            Name = "Shoot";
            Desc = "Shoot Carbon";
            Abbr = "";
        }

        /// <summary>
        /// Same rule as the root version: a listed cell whose RP_Shoot entry is not -999 and whose
        /// bed depth is at most HRPEMIC gets RPSO when INITRPEM is 0, and its RP_Shoot value
        /// otherwise.
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            int nk = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? numArray = null;
            ArrayResize.Resize3D(ref numArray, m_NC, nk, m_NK);
            bool wet = false;
            float depth = 0f;
            for (int k = 0; k < nk; k++)
            {
                numArray![0][k][0] = float.NaN;
                for (int j = 0; j < m_RPEM!.IRPEM.Length; j++)
                {
                    if ((cellIdx == null ? k : cellIdx[k]) == m_RPEM.IRPEM[j])
                    {
                        int cellID = cellIdx == null ? k : cellIdx[k];
                        depth = m_model.Grid.Cells[cellID].Depth;
                        wet = m_RPEM.RP_Shoot[cellID] != -999f && depth <= m_RPEM.HRPEMIC;
                        float val = m_RPEM.INITRPEM == 0 ? m_RPEM.RPSO : m_RPEM.RP_Shoot[cellID];
                        numArray![0][k][0] = wet ? val : float.NaN;
                        break;
                    }
                }
            }
            return numArray!;
        }

        /// <summary>
        /// Stores the edited value, clamped up to m_ValidMin, in RP_Shoot.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if ((m_model.WQModule == null) || (m_model.WQModule.SubModules.RPEM == null) || (cellIdx < 0) || (cellIdx >= m_model.Grid.LC))
            {
                return;
            }
            if (value < m_ValidMin)
            {
                value = m_ValidMin;
            }
            m_model.WQModule.SubModules.RPEM.RP_Shoot[cellIdx] = value;
        }

    }

    /// <summary>
    /// Detritus carbon, using RP_Detritus and the uniform RPDO.
    /// </summary>
    public class DetritusCarbon : RootCarbon
    {
        public DetritusCarbon(Model model)
          : base(model, Common.Enums.Parameters.DETRITUS)
        {
            Name = "Detritus";
            Desc = "Detritus Carbon";
            Abbr = "";
        }

        /// <summary>
        /// Same masking as the other GetIC versions; the -999 test and the per-cell value come from
        /// RP_Detritus, and the uniform value comes from RPDO.
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            int nk = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? numArray = null;
            ArrayResize.Resize3D(ref numArray, m_NC, nk, m_NK);
            bool wet = false;
            float depth = 0f;
            for (int k = 0; k < nk; k++)
            {
                numArray![0][k][0] = float.NaN;
                for (int j = 0; j < m_RPEM!.IRPEM.Length; j++)
                {
                    if ((cellIdx == null ? k : cellIdx[k]) == m_RPEM.IRPEM[j])
                    {
                        int cellID = cellIdx == null ? k : cellIdx[k];
                        depth = m_model.Grid.Cells[cellID].Depth;
                        wet = m_RPEM.RP_Detritus[cellID] != -999f && depth <= m_RPEM.HRPEMIC;
                        float val = m_RPEM.INITRPEM == 0 ? m_RPEM.RPDO : m_RPEM.RP_Detritus[cellID];
                        numArray![0][k][0] = wet ? val : float.NaN;
                        break;
                    }
                }
            }
            return numArray!;
        }

        /// <summary>
        /// Stores the clamped value in RP_Detritus; RPDO is left unchanged.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if ((m_model.WQModule == null) || (m_model.WQModule.SubModules.RPEM == null) || (cellIdx < 0) || (cellIdx >= m_model.Grid.LC))
            {
                return;
            }
            if (value < m_ValidMin)
            {
                value = m_ValidMin;
            }
            m_model.WQModule.SubModules.RPEM.RP_Detritus[cellIdx] = value;
        }
    }

    /// <summary>
    /// Epiphyte carbon, using RP_Epiphyte and the uniform RPEO.
    /// </summary>
    public class EpiphyteCarbon : RootCarbon
    {
        public EpiphyteCarbon(Model model)
          : base(model, Common.Enums.Parameters.EPIPHYTE)
        {
            Name = "Epiphyte";
            Desc = "Epiphyte Carbon";
            Abbr = "";
        }

        /// <summary>
        /// Same masking rule with RP_Epiphyte and RPEO. Example: RPEO 10, INITRPEM 0, entry 7 and
        /// bed depth 0.5 below HRPEMIC give 10.
        /// </summary>
        public override float[][][] GetIC(int[]? cellIdx = null)
        {
            int nk = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? numArray = null;
            ArrayResize.Resize3D(ref numArray, m_NC, nk, m_NK);
            bool wet = false;
            float depth = 0f;
            for (int k = 0; k < nk; k++)
            {
                numArray![0][k][0] = float.NaN;
                for (int j = 0; j < m_RPEM!.IRPEM.Length; j++)
                {
                    if ((cellIdx == null ? k : cellIdx[k]) == m_RPEM.IRPEM[j])
                    {
                        int cellID = cellIdx == null ? k : cellIdx[k];
                        depth = m_model.Grid.Cells[cellID].Depth;
                        wet = m_RPEM.RP_Epiphyte[cellID] != -999f && depth <= m_RPEM.HRPEMIC;
                        float val = m_RPEM.INITRPEM == 0 ? m_RPEM.RPEO : m_RPEM.RP_Epiphyte[cellID];
                        numArray![0][k][0] = wet ? val : float.NaN;
                        break;
                    }
                }
            }
            return numArray!;
        }

        /// <summary>
        /// Stores the clamped value in RP_Epiphyte.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if ((m_model.WQModule == null) || (m_model.WQModule.SubModules.RPEM == null) || (cellIdx < 0) || (cellIdx >= m_model.Grid.LC))
            {
                return;
            }
            if (value < m_ValidMin)
            {
                value = m_ValidMin;
            }
            m_model.WQModule.SubModules.RPEM.RP_Epiphyte[cellIdx] = value;
        }

    }
}
