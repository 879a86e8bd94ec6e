/*
 * Supplies water-quality constituent values, shaped [class][cell][layer], for maps, profiles and
 * time series. GetValues reads a snapshot from the water-quality output file when the resolved
 * time index is positive, and otherwise builds initial conditions from the model's water-quality
 * module, whose class layout puts 19 fixed slots first, then algae, then zooplankton.
 * GetClassValues and GetLayeredValues collapse the class dimension to one selected class, a sum or
 * a mean, and the vertical-aggregation methods collapse layers for 2D maps and time series.
 * High-frequency readers open per-subset output files when needed and read one location per
 * snapshot. The build methods store the class and layer options in m_clsOpt and m_lyrOpt before
 * reading values, and the layer-update methods then set format, colour ramp, units and name per
 * constituent.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.NETLIB;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.Algorithm;
using EVRALIX.Common.DisplayManager;
using EVRALIX.Common.Serialization;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ColorRamping;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class WaterQuality : EVRALIX.EFDC.Parameter.Parameter
    {
        #region Properties
        protected int[] savewq;

        /// <summary>
        /// Compared with lyrOpts.WQOption in GetVerticallyAggregatedValues: when they match, each
        /// cell takes its layer-0 value instead of an aggregate over depth.
        /// </summary>
        private const int WQOPTION_NO_VERTICAL_AGGREGATION = 6;
        #endregion

        #region Constructors
        /// <summary>
        /// The class count m_NC comes from the module's NWQV and the layer count from the grid's
        /// KC, so class loops in this class span every water-quality variable even when parId names
        /// a single constituent or group. Both unit slots start as mg/L; the dissolved-oxygen layer
        /// options replace them later.
        /// </summary>
        public WaterQuality(Model model, Parameters parId) : base(model, parId)
        {
            this.Name = "Water Quality";
            this.Desc = "Water Quality";
            this.Abbr = "WQ";
            this.Group = Group.WaterQuality;
            this.m_NC = model.WQModule.NWQV;
            this.m_NK = model.Grid.KC;
            this.m_units = new Units[2];
            this.m_units[0] = new UnitDensityMilligramPerLiter();  // default units;
            this.m_units[1] = new UnitDensityMilligramPerLiter();
            // m_out may be null when no water-quality output is loaded; IsVer103 and the
            // time-series reader check for that, while GetValues reads from it whenever the
            // resolved time index is positive.
            this.m_out = model.Results.OutputWQ;
            
            this.m_prefixNameHF = "HFRE_WQ_";

            this.m_ValidMin = 0;
            this.m_3D = View3DType.VolumeWC;
            this.ViewOpt = (VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D);
        }

        /// <summary>
        /// Used for the all-classes parameter, which GetValues, GetWQIC10300 and SetIC1030 handle
        /// through their own branches.
        /// </summary>
        public WaterQuality(Model model) : this(model, Parameters.WaterQuality)
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Always takes the 10300 layout through GetWQIC, using this parameter's own ID.
        /// </summary>
        public override float[][][] GetIC(int[] cellList = null)
        {
            return this.GetWQIC(this.ID, cellList);
        }

        /// <summary>
        /// Decides the class layout: with output loaded, a file version of 10300 or higher counts;
        /// without it, any module not flagged as 102 counts. GetCDGM returns WQ_Bio unchanged when
        /// this is true.
        /// </summary>
        public bool IsVer103()
        {
            if (m_out != null)
            {
                return (m_out.Version >= 10300);
            }
            return (!m_model.WQModule.IsWQ102);
        }

        /// <summary>
        /// Every caller of this method gets the 10300 layout; GetWQIC85 serves the older layout
        /// with a one-slot offset and no algae or zooplankton grouping.
        /// </summary>
        public float[][][] GetWQIC(Parameters parId, int[] cellList = null)
        {
            return this.GetWQIC10300(parId, cellList);
        }

        /// <summary>
        /// Builds initial conditions as [class][cell][layer]. When IWQICI is positive the module
        /// holds per-cell layer arrays in IC; otherwise it holds one constant per class in IC0,
        /// spread over the active layers of each cell. Group IDs (WQ_Bio, WQ_Zoo, WQ_MAC) gather
        /// several classes, other constituent IDs give one class, and IDs with a negative offset
        /// take the branch that returns all classes.
        /// </summary>
        public float[][][] GetWQIC10300(Parameters parId, int[] cellList = null)    // wq110
        {
            float[][][] values = null;

            // A null list means all LC grid cells, row i being cell i; otherwise row i belongs to
            // cell cellList[i].
            int count = (cellList == null || cellList.Length == 0) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqm = m_model.WQModule;

            // search the constituent from wq list
            int C = (int)parId - (int)Parameters.WQ - 4;

            // Algae classes start at index 19 of IC and IC0, and zooplankton follow them at
            // clsEnd; with NALGAE = 3 algae use 19 to 21 and zooplankton start at 22.
            int clsBeg = 19;
            int clsEnd = clsBeg + m_model.NALGAE;
            // Sizes the WQ_MAC result. The MAC loops below fill one slot per algae class whose
            // mobility_flag is 0, so this count is expected to equal the number of such classes.
            int iAlgaeMAC = m_model.PhytoModule.CountMobility(0);
            // C is the parameter's offset four places past Parameters.WQ and indexes IC or IC0 for
            // a single constituent; a parameter whose enum value is WQ + 4 gives C = 0. A negative
            // C takes the all-classes branch further down.
            if (C >= 0)
            {
                // The first dimension is the number of classes the group gathers: NALGAE for
                // WQ_Bio, NZOOP for WQ_Zoo, the fixed-class count for WQ_MAC and 1 otherwise.
                if (parId == Parameters.WQ_Bio)
                {
                    ArrayResize.Resize3D<float>(ref values, m_model.NALGAE, count, m_NK);
                }
                else if (parId == Parameters.WQ_Zoo)
                {
                    ArrayResize.Resize3D<float>(ref values, m_model.NZOOP, count, m_NK);
                }
                else if (parId == Parameters.WQ_MAC)
                {
                    ArrayResize.Resize3D<float>(ref values, iAlgaeMAC, count, m_NK);
                }
                else
                {
                    ArrayResize.Resize3D<float>(ref values, 1, count, m_NK);  
                }
                // Spatially varying initial conditions: IC[class][cell] already holds a layer
                // array per cell.
                if (wqm.IWQICI > 0)
                {
                    for (int i=0; i<count; i++)
                    {
                        int cell_ID = (cellList == null) ? i : cellList[i];

                        // consituent varying by layer
                        if (parId == Parameters.WQ_Bio)
                        {

                            for (int j = 0; j < m_model.NALGAE; j++)
                            {
                                // The cell's layer array from IC is placed in the result by
                                // reference, so the result shares storage with IC and writing into
                                // it changes the initial conditions.
                                values[j][i] = wqm.IC[clsBeg + j][cell_ID];
                            }
                        }
                        else if (parId == Parameters.WQ_MAC)
                        {
                            // k counts only the algae classes with mobility_flag 0, packing them
                            // into consecutive result slots; with classes flagged 1, 0, 0 the
                            // second and third land in slots 0 and 1.
                            int k = 0;
                            for (int j = 0; j < m_model.NALGAE; j++)
                            {
                                if (m_model.PhytoModule.Classes[j].mobility_flag == 0)
                                {
                                    values[k][i] = wqm.IC[clsBeg + j][cell_ID];
                                    k++;
                                }
                            }
                        }
                        else if (parId == Parameters.WQ_Zoo)
                        {
                            for (int j = 0; j < m_model.NZOOP; j++)
                            {
                                // Zooplankton slots sit after the algae, at clsEnd + j.
                                values[j][i] = wqm.IC[clsEnd + j][cell_ID];
                            }
                        }
                        else
                        {
                            values[0][i] = wqm.IC[C][cell_ID];
                        }
                    }
                }
                else
                {
                    // Constant initial conditions: each class value from IC0 is written into every
                    // layer from the cell's bottom active layer KL-1 up to m_NK-1; layers below
                    // KL-1 are left as allocated.
                    for (int i = 0; i < count; i++)
                    {
                        int cell_ID = (cellList == null) ? i : cellList[i];
                        for (int k = m_model.Grid.Cells[cell_ID].KL - 1; k < m_NK; k++)
                        {
                            // consituent varying by layer
                            if (parId == Parameters.WQ_Bio)
                            {
                                for (int j = 0; j < m_model.NALGAE; j++)
                                {
                                    // Classes with mobility_flag 0 receive the initial value only
                                    // in the bottom active layer; with KL = 2 and five layers that
                                    // is k = 1, and layers 2 to 4 stay as allocated for that
                                    // class.
                                    if (m_model.PhytoModule.Classes[j].mobility_flag == 0 && (k == m_model.Grid.Cells[cell_ID].KL - 1))
                                    {   // bottom
                                        values[j][i][k] = wqm.IC0[clsBeg + j];
                                    }
                                    else if (m_model.PhytoModule.Classes[j].mobility_flag != 0) 
                                    {   // vertically-mobile
                                        // Vertically mobile classes get the same value in every
                                        // active layer.
                                        values[j][i][k] = wqm.IC0[clsBeg + j];
                                    }
                                }
                                
                            }
                            else if (parId == Parameters.WQ_MAC)
                            {
                                // Unlike the WQ_Bio case, the fixed classes here are written into
                                // every active layer, packed by m as in the varying branch.
                                int m = 0;
                                for (int j = 0; j < m_model.NALGAE; j++)
                                {
                                    if (m_model.PhytoModule.Classes[j].mobility_flag == 0)
                                    {
                                        values[m][i][k] = wqm.IC0[clsBeg + j];
                                        m++;
                                    }
                                }
                            }
                            else if (parId == Parameters.WQ_Zoo)
                            {
                                for (int j = 0; j < m_model.NZOOP; j++)
                                {
                                    values[j][i][k] = wqm.IC0[clsEnd + j];
                                }
                            }
                            else
                            {
                                // Single constituent: one constant from IC0[C] in each active
                                // layer.
                                values[0][i][k] = wqm.IC0[C];
                            }
                        }
                    }
                }
            }
            else
            {
                // static EFDC_Param EPARM(150|NWQV) WQ Parameters
                if (wqm.IWQICI > 0)
                {
                    // For the all-classes ID the count is the 19 fixed slots plus algae and
                    // zooplankton, e.g. 19 + 3 + 2 = 24; any other ID with a negative C uses m_NC.
                    int NC = (parId == Parameters.WaterQuality) ? 19 + m_model.NALGAE + m_model.NZOOP: m_NC;
                    ArrayResize.Resize3D<float>(ref values, NC, count, m_NK);

                    for (int j = 0; j < NC; j++)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            int cell_ID = (cellList == null) ? i : cellList[i];
                            // Each class row again references the module's per-cell layer arrays
                            // rather than copying them.
                            values[j][i] = wqm.IC[j][cell_ID];
                        }
                    }
                }
                else
                {
                    int NC = (parId == Parameters.WaterQuality) ? 19 + m_model.NALGAE + m_model.NZOOP : m_NC;
                   
                    ArrayResize.Resize3D<float>(ref values, NC, count, m_NK);

                    for (int j = 0; j < NC; j++)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            int cell_ID = (cellList == null) ? i : cellList[i];
                            for (int k = m_model.Grid.Cells[cell_ID].KL -1; k < m_NK; k++)
                            {
                                values[j][i][k] = wqm.IC0[j];   
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Builds initial conditions for the older layout, where a constituent's slot is its offset
        /// one place past Parameters.WQ and no group IDs exist, so each constituent ID yields one
        /// class. Negative offsets return NWQV classes for the all-classes ID and m_NC otherwise,
        /// from IC when IWQICI is positive or from IC0 spread over the active layers.
        /// </summary>
        public float[][][] GetWQIC85(Parameters parId, int[] cellList = null)
        {
            float[][][] values = null; 

            int count = (cellList == null || cellList.Length == 0) ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wqm = m_model.WQModule;

            // Offset of one instead of four: a parameter whose enum value is WQ + 3 gives C = 2
            // here.
            int C = (int)parId - (int)Parameters.WQ - 1;
            if (C >= 0)
            {
                ArrayResize.Resize3D<float>(ref values, 1, count, m_NK);
                
                if (wqm.IWQICI > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        int cell_ID = (cellList == null) ? i : cellList[i];
                        // As in the 10300 layout, the cell's layer array is referenced, not
                        // copied.
                        values[0][i] = wqm.IC[C][cell_ID];
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        int cell_ID = (cellList == null) ? i : cellList[i];
                        for (int k = m_model.Grid.Cells[cell_ID].KL - 1; k < m_NK; k++)
                        {
                            values[0][i][k] = wqm.IC0[C];
                        }
                    }
                }
            }
            else
            {
                // static EFDC_Param EPARM(150|NWQV) WQ Parameters
                if (wqm.IWQICI > 0)
                {
                    int NC = (parId == Parameters.WaterQuality) ? m_model.WQModule.NWQV : m_NC;
                    ArrayResize.Resize3D<float>(ref values, NC, count, m_NK);

                    for (int j = 0; j < NC; j++)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            int cell_ID = (cellList == null) ? i : cellList[i];
                            values[j][i] = wqm.IC[j][cell_ID];
                        }
                    }
                }
                else
                {
                    int NC = (parId == Parameters.WaterQuality) ? m_model.WQModule.NWQV : m_NC;
                   
                    ArrayResize.Resize3D<float>(ref values, NC, count, m_NK);

                    for (int j = 0; j < NC; j++)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            int cell_ID = (cellList == null) ? i : cellList[i];
                            for (int k = m_model.Grid.Cells[cell_ID].KL - 1; k < m_NK; k++)
                            {
                                values[j][i][k] = wqm.IC0[j];
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Always writes back in the 10300 layout.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            this.SetIC1030(values);
        }

        /// <summary>
        /// Stores edited initial conditions back into the module, using the same class offsets as
        /// GetWQIC10300. The all-classes ID replaces the whole IC array, the group IDs replace
        /// their slots with rows of values, and a single constituent replaces IC[C] only when
        /// IWQICI is positive, so with constant IC0 nothing is stored for it. WQ_MAC has no branch
        /// of its own and is handled as a single constituent with its own C.
        /// </summary>
        public void SetIC1030(float[][][] values)
        {
            int C = (int)this.ID - (int)Parameters.WQ - 4;
            int clsBeg = 19;
            int clsEnd = clsBeg + m_model.NALGAE;
            if (this.ID == Parameters.WaterQuality)
            {
                // The array passed in becomes the module's IC itself, so later edits to values
                // show up in the model.
                m_model.WQModule.IC = values;
            }
            else if (this.ID == Parameters.WQ_Zoo)
            {
                // Row i of values replaces zooplankton slot clsEnd + i, so values needs at least
                // NZOOP rows.
                for (int i = 0; i < m_model.NZOOP; i++)
                {
                    m_model.WQModule.IC[clsEnd + i] = values[i];
                }
            }
            else if (this.ID == Parameters.WQ_Bio)
            {
                for (int i = 0; i < m_model.NALGAE; i++)
                {
                    m_model.WQModule.IC[clsBeg + i] = values[i];
                }
            }
            else if (m_model.WQModule.IWQICI > 0)
            {
                m_model.WQModule.IC[C] = values[0];
            }
        }

        /// <summary>
        /// Older-layout write-back: only spatially varying IC is changed, at the offset one past
        /// Parameters.WQ.
        /// </summary>
        public void SetIC85(float[][][] values)
        {
            int C = (int)this.ID - (int)Parameters.WQ - 1;

            if (m_model.WQModule.IWQICI > 0)
            {
                m_model.WQModule.IC[C] = values[0];
            }
        }

        /// <summary>
        /// Always uses the 10300 layout; the target slots come from this parameter's ID.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cell_ID, int lyrIdx)
        {
            this.UpdateCellLayerIC1030(value, clsIdx, cell_ID, lyrIdx);
        }

        /// <summary>
        /// Sets one layer of one cell to value in IC, choosing slots from the parameter's ID as
        /// SetIC1030 does. IC must hold per-cell layer arrays for the touched slots; only the
        /// single-constituent branch checks IWQICI.
        /// </summary>
        public void UpdateCellLayerIC1030(float value, int clsIdx, int cell_ID, int lyrIdx)
        {
            int C = (int)this.ID - (int)Parameters.WQ - 4;
            int clsBeg = 19;
            int clsEnd = clsBeg + m_model.NALGAE;
            if (this.ID == Parameters.WaterQuality)
            {
                // For the all-classes ID, j runs below clsEnd: the 19 fixed slots and the algae;
                // the zooplankton slots are changed only through WQ_Zoo.
                for (int j = 0; j < clsEnd; j++)
                {
                    m_model.WQModule.IC[j][cell_ID][lyrIdx] = value;
                }
            }
            else if (this.ID == Parameters.WQ_Zoo)
            {
                for (int i = 0; i < m_model.NZOOP; i++)
                {
                    m_model.WQModule.IC[clsEnd + i][cell_ID][lyrIdx] = value;
                }
            }
            else if (this.ID == Parameters.WQ_Bio)
            {
                for (int i = 0; i < m_model.NALGAE; i++)
                {
                    m_model.WQModule.IC[clsBeg + i][cell_ID][lyrIdx] = value;
                }
            }
            else if (m_model.WQModule.IWQICI > 0) 
            {
                  m_model.WQModule.IC[C][cell_ID][lyrIdx] = value;
            }
        }
        
        /// <summary>
        /// Returns the indices of the water-quality variables stored in the output file, in file
        /// order. At time index 0 or below, or when output is not ready, every variable counts as
        /// saved, e.g. NWQV = 3 gives {0, 1, 2}.
        /// </summary>
        public int[] WQSaved(int timeIdx)
        {
            WaterQualityModule wqm = m_model.WQModule;
            int[] iwqd = null;
            if ((timeIdx > 0) && m_model.Results.IsOutputWQReady && (m_model.Results.OutputWQ != null))
            {
                // The output's own array is returned, not a copy.
                iwqd = m_model.Results.OutputWQ.iWQSaved;
            }
            else
            {
                iwqd = new int [wqm.NWQV]; 
                for (int iwq = 0; iwq < wqm.NWQV; iwq++)
                {
                    iwqd[iwq] = iwq;
                }
            }
            return iwqd;
        }

        /// <summary>
        /// Inverts the saved list: entry v is the position of variable v in the output file, or -1
        /// when v was not saved. With NWQV = 6 and iWQSaved = {0, 3, 5} the result is {0, -1, -1,
        /// 1, -1, 2}.
        /// </summary>
        public int [] IndexWQSaved(int timeIdx)
        {
            WaterQualityModule wqm = m_model.WQModule;
            int iC = wqm.NWQV;  
            int[] iwqd = null;

            int[] iArray_c = null;
             int[] indWQ_c = null;

            // Unlike WQSaved this reads m_out cast to OutputWQ, so m_out must be an OutputWQ on
            // this path.
            if ((timeIdx > 0) && m_model.Results.IsOutputWQReady && m_out != null )
            { 
                iwqd = ((OutputWQ)m_out).iWQSaved;

                indWQ_c = new int[iC]; // Just in case all water quality variables have not been saved to the output file. wq110
                for (int j = 0; j < iC; j++)
                    indWQ_c[j] = -1;

                for (int j = 0; j < iwqd.Length; j++)
                {
                    // Out-of-range indices are skipped; if a variable appears twice, its later
                    // position wins.
                    if (iwqd[j] >= 0 && iwqd[j] < iC)
                        indWQ_c[iwqd[j]] = j;
                }
            }
            else
            {
                // Without output every variable maps to itself.
                iArray_c = new int[iC];
                for (int j = 0; j < iC; j++)
                    iArray_c[j] = j;

                indWQ_c = iArray_c;
            }

            return indWQ_c;
        }

        /// <summary>
        /// Maps WQ_Bio plus a 1-based class option to the parameter ID of that class's group, read
        /// from the class's CDGM code: 0 to WQ_CHC, 1 to WQ_CHD, 2 to WQ_CHG, 3 to WQ_MAC. With
        /// clsOpt = 2, Classes[1].CDGM decides. Every other case returns this ID: non-Bio
        /// parameters, the 10300 layout, class options of 0 or below or beyond the class count,
        /// missing classes and unknown codes.
        /// </summary>
        public Parameters GetCDGM(int clsOpt)
        {
            WaterQualityModule wqm = m_model.WQModule;
            List<Parameters> cdgmList = new List<Parameters>();

            if (ID == Parameters.WQ_Bio)
            {
                if (IsVer103())
                {
                    return ID;
                }

                if ((clsOpt > 0) && (m_model.PhytoModule != null) && (m_model.PhytoModule.Classes != null) && (m_model.PhytoModule.Classes.Count() >= clsOpt))
                {
                    switch (m_model.PhytoModule.Classes[clsOpt-1].CDGM)
                    {
                        case 0:
                            {
                                return Parameters.WQ_CHC;
                            }
                        case 1:
                            {
                                return Parameters.WQ_CHD;
                            }
                        case 2:
                            {
                                return Parameters.WQ_CHG;
                            }
                        case 3:
                            {
                                return Parameters.WQ_MAC;
                            }
                        default:
                            {
                                return this.ID;
                            }

                    }
                }
                else
                {
                    return ID;
                }
            }
            else
            {
                return this.ID; 
            }
        }

        /// <summary>
        /// For a single constituent or group, resolves the time index, then reads the output
        /// snapshot under the ID mapped by GetCDGM; at index 0 or below it falls back to GetIC,
        /// which uses this ID and not the mapped one. The all-classes ID goes through
        /// GetValuesAllClasses instead.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            if (ID == Parameters.WaterQuality)
            {
                return GetValuesAllClasses(time, timeIdx, cellList);
            }
            float[][][] values = null;

            int count = (cellList == null) ? m_model.Grid.LC : cellList.Length;

            timeIdx = GetTimeIdx(time, timeIdx);
            // The class option read from ClassOpt picks the group ID for WQ_Bio in the older
            // layout.
            Parameters ID_cdgm = this.GetCDGM(this.ClassOpt);
            if (timeIdx > 0)
            {
                values = m_out.ReadData(ID_cdgm, timeIdx, cellList);
            }
            else
            {
                values = this.GetIC(cellList);
            }
            return values;
        }

        /// <summary>
        /// Reads one high-frequency snapshot for location iPt of subset isub; a missing file gives
        /// null. The reader is opened only if it was closed and closed again only in that case, so
        /// a caller that keeps it open across snapshots avoids reopening it on each call. A
        /// negative time index gives null after the open and close.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileName = this.GetFileNameHF(isub);
            if (!File.Exists(fileName))
            {
                return null;
            }
            bool opened = outputHF.IsOpened;
            if (!opened)
            {
                outputHF.Open(fileName, true);
            }
            float[][] values = (timeIdx < 0) ? null : outputHF.ReadDataHF(this.ID, timeIdx, nPts, iPt, cell);
            if (!opened)
            {
                outputHF.Close();
            }
            return values;
        }

        /// <summary>
        /// Unlike GetValues, output is read only when IsOutputWQReady is also true; otherwise the
        /// initial conditions for the all-classes ID come back.
        /// </summary>
        public float[][][] GetValuesAllClasses(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] values = null;

            int count = (cellList == null) ? m_model.Grid.LC : cellList.Length;

            timeIdx = GetTimeIdx(time, timeIdx);
            WaterQualityModule wqm = m_model.WQModule;

            // search output water quality
            if (timeIdx > 0 && m_model.Results.IsOutputWQReady)
            {
                values = m_out.ReadData(Parameters.WaterQuality, timeIdx, cellList);
            }
            else
            {
                values = this.GetWQIC(Parameters.WaterQuality, cellList);
            }
            return values;
        }

        /// <summary>
        /// Returns all water-quality variables for one high-frequency location as
        /// [variable][1][layer]. Snapshots after index 0 come from the HF reader; at index 0 or
        /// below the cell's initial conditions are used, which requires cell to be non-null.
        /// </summary>
        public float[][][] ReadWaterQualityHF(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][][] values = null;

            timeIdx = GetTimeIdx(time, timeIdx);
            WaterQualityModule wqm = m_model.WQModule;

            // This array is replaced wholesale by GetWQIC's result in the initial-condition
            // branch.
            values = new float[wqm.NWQV][][];
            float[][] values1 = null;

            if (timeIdx > 0)
            {
                values1 = outputHF.ReadDataHF(Parameters.WaterQuality, timeIdx, nPts, iPt, cell);
                for (int iwq = 0; iwq < wqm.NWQV; iwq++)
                {
                    values[iwq] = new float[1][];
                    // Each variable's layer array from the reader becomes the only cell row;
                    // values1 must hold at least NWQV rows.
                    values[iwq][0] = values1[iwq];
                }
            }
            else
            {
                int[] cellList = new int[1];
                // cell.ID - 1 is used as the 0-based grid index that GetWQIC looks up in
                // Grid.Cells.
                cellList[0] = cell.ID - 1;
                values = this.GetWQIC(Parameters.WaterQuality, cellList);

            }
            return values;
        }
        
        /// <summary>
        /// Sets display details on a 2D horizontal layer after it is built; layers the user has
        /// changed are left untouched. Format defaults to four decimals and the name comes from
        /// VerticalAggregation.LayerName, then constituent cases override format, colour ramp
        /// limits, units and name; the name is assigned last.
        /// </summary>
        protected void UpdateLayer2DH(int lyrIdx, object level, int DOOpt, float DOCutOff, ref EFDC_Layer layer, bool is3D = false)
        {
            if (layer is null) return;
            // Returning here keeps the user's own format, ramp and name.
            if (layer.IsUserChanged) return;

            bool isMac = (this.ID == Parameters.WQ_MAC) || (this.ID == Parameters.WQ_MAC_density);
            string layerName = EVRALIX.EFDC.VerticalAggregation.LayerName(this, m_model.Grid.KC, lyrIdx, level, -1, isMac);
            if (is3D) layerName = Name; // used for Profiling

            layer.Format = "F4";
            layer.WQOption = DOOpt;
            layer.DOCutoff = DOCutOff;

            switch (this.ID)
            {
                // Zone values are shown without decimals.
                case Parameters.WQ_Zone:
                        layer.Format = "F0";
                        break;
                // Limitation factors get a fixed 0 to 1 ramp with automatic limits off and both
                // ramp and legend reversed.
                case Parameters.WQ_LimP_Alg:
                case Parameters.WQ_LimN_Alg:
                case Parameters.WQ_LimNP_Alg:
                case Parameters.WQ_LimL_Alg:
                case Parameters.WQ_LimT_Alg:
                case Parameters.WQ_LimA_Alg:
                    layer.ColorRamp.IsAuto = false;
                    layer.ColorRamp.IsReverse = true;
                    layer.ColorRamp.IsReverseLegend = true;
                    layer.ColorRamp.SetLimits(0, 1);
                    break;
               case Parameters.WQ_DOX: // has three different display options
                    // Each DO option replaces both unit slots, so DisplayUnits read at the end of
                    // this case reflects the chosen option: mg/L for concentration, percent for
                    // saturation and anoxic volume.
                    if (DOOpt == (int)DOOption.ConcentrationMgPerLiter)
                    {
                        this.m_units = new Units[2];
                        this.m_units[0] = new UnitDensityMilligramPerLiter();  // default units;
                        this.m_units[1] = new UnitDensityMilligramPerLiter();
                        if (!is3D)
                        {
                            layerName = this.Name + VerticalAggregation.LayerName(lyrIdx, m_model.Grid.KC, level);
                        }
                        layer.ColorRamp.IsReverse = true;
                        layer.ColorRamp.IsReverseLegend = true;
                    }
                    else if (DOOpt == (int)DOOption.Saturation)
                    {
                        this.m_units = new Units[2];
                        this.m_units[0] = new UnitPercent();  // default units;
                        this.m_units[1] = new UnitPercent();
                        // 2D names get the vertical-aggregation suffix; in 3D the saturation name
                        // is the plain text without it.
                        if (!is3D)
                        {
                            layerName = "DO Saturation (%)" + VerticalAggregation.LayerName(lyrIdx, m_model.Grid.KC, level);
                        }
                        else
                        {
                            layerName = "DO Saturation (%)";
                        }
                        layer.ColorRamp.IsReverse = true;
                        layer.ColorRamp.IsReverseLegend = true;
                    }
                    else if (DOOpt == (int)DOOption.Anoxia) // DO
                    {
                        this.m_units = new Units[2];
                        this.m_units[0] = new UnitPercent();  // default units;
                        this.m_units[1] = new UnitPercent();
                        // The cutoff value is embedded in the name, e.g. a cutoff of 2 gives
                        // "Anoxic Volume(%), Do Cutoff: 2 (mg/L)"; the name is the same in 2D and
                        // 3D.
                        layerName = String.Format("Anoxic Volume(%), Do Cutoff: {0} (mg/L)", DOCutOff); 
                        // Anoxic volume uses the ramp unreversed, unlike the other two options.
                        layer.ColorRamp.IsReverse = false;
                        layer.ColorRamp.IsReverseLegend = false;
                    }
                    // Any DO option other than the three listed leaves m_units as they were before
                    // this units text is read.
                    layer.LayerUnits = this.DisplayUnits?.Abbr ?? "";
                    break;
                case Parameters.WQ_MAC:
                    // This runs after the is3D override, so WQ_MAC gets this name in 3D as well.
                    layerName = EVRALIX.EFDC.VerticalAggregation.LayerName(this, m_model.Grid.KC, lyrIdx, level, -1, true) + " Bottom Layer";
                    break;
                // These IDs keep the defaults set above.
                case Parameters.WQ_LimNPC:
                case Parameters.WQ_LimNPD:
                case Parameters.WQ_LimNPG:
                    break;  
            }

            layer.Name = layerName;
        }

        /// <summary>
        /// Stores the class and layer options before the base build and then updates the built
        /// layer. The layer's own WQOption and DOCutoff are passed in, so UpdateLayer2DH keeps them
        /// and the DO branch follows whatever option the layer already carries.
        /// </summary>
        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            this.m_clsOpt = lyrOpts.ClassOption;
            this.m_lyrOpt = lyrOpts.LayerOption;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            if (!(layer is null))
            {
                this.UpdateLayer2DH(lyrOpts.LayerOption, lyrOpts.Level, layer.WQOption, layer.DOCutoff, ref layer);
            }
        }

        /// <summary>
        /// Collapses layers to one value per cell for every class, then reduces classes with
        /// GetClassValues. Depth and, for the bottom-elevation option, bottom elevation come from
        /// the snapshot, falling back to the cell's static depth or BELV when unavailable. Cells
        /// with snapshot depth at or below HOFF become NaN. Any exception yields null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            try
            {
                // snapshot water depth and snapshot bottom elevation are used
                // when aggregation layer options = mid depth or bottom depth
                float[] dep = this.m_model.Results.GetWaterDepth(time, timeIdx, cellList, false, lyrOpts.UseIce);
                // Bottom elevation is read only when the layer option aggregates by bottom
                // elevation; otherwise the cell's BELV is passed.
                float[] bottomEL = null;
                if (lyrOpts.LayerOption == (int)VerticalAggregationOption.BottomElevation)
                {
                    bottomEL = this.m_model.Results.GetBottomElevation(time, timeIdx, cellList, false);
                }

                timeIdx = GetTimeIdx(time, timeIdx);
                float[][][] values = this.GetValues(time, timeIdx, cellList);   // [NC][LC][KC]
                if (values == null) return null;

                int count = (cellList == null) ? m_model.Grid.LC : cellList.Length;
                // values needs at least m_NC class rows for this loop; a shorter array raises an
                // index error that the catch turns into null.
                float[][] values_vagg = new float[m_NC][];


                for (int iwq = 0; iwq < m_NC; iwq++)
                {
                    values_vagg[iwq] = new float[count];

                    int icell;
                    for (int ic = 0; ic < count; ic++)
                    {
                        icell = (cellList == null) ? ic : cellList[ic];
                        Cell cell = m_model.Grid.Cells[icell];
                        float depth = (dep != null) ? dep[ic] : cell.Depth;
                        float belv = (bottomEL != null) ? bottomEL[ic] : cell.BELV;

                        if (m_NK == 1 || lyrOpts.WQOption == WQOPTION_NO_VERTICAL_AGGREGATION)
                        {
                            // Layer index 0 is taken directly, and dry cells become NaN.
                            values_vagg[iwq][ic] = ((dep != null) && (dep[ic] <= m_model.HOFF)) ? Single.NaN : values[iwq][ic][0];
                        }
                        else
                        {
                            // Only the first element of the aggregation result is kept.
                            values_vagg[iwq][ic] = ((dep != null) && (dep[ic] <= m_model.HOFF)) ? Single.NaN :
                                VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, values[iwq][ic], depth, belv, lyrOpts.Level)[0];
                        }
                    }
                }
                // The class option picks one class, the sum or the mean across classes.
                return this.GetClassValues(values_vagg, lyrOpts.ClassOption, cellList);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reduces [class][cell] values to a single row. clsOpt above 0 selects class clsOpt-1 and
        /// returns that row itself, not a copy; 0 sums across classes and -1 averages them. A NaN
        /// in any class makes the cell NaN, since adding later classes to NaN stays NaN: 2, NaN, 4
        /// gives NaN, while 2, 4, 6 averages to 4. Options below -1 or above the class count return
        /// null.
        /// </summary>
        public virtual float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;
            int n;

            int count = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            int nc = values.Length;

            float[][] values_aggC = ArrayResize.New<float>(1, count);
            
            if (clsOpt > 0)
            {
                values_aggC[0] = values[clsOpt-1];
            }
            else
            {
                for (int ic = 0; ic < count; ic++)
                {
                    values_aggC[0][ic] = 0f;
                    n = 0;
                    for (int iwq = 0; iwq < nc; iwq++)
                    {
                        if (!Single.IsNaN(values[iwq][ic]))
                        {
                            values_aggC[0][ic] += values[iwq][ic];
                            n ++;
                        }
                        else
                        {
                            values_aggC[0][ic] = Single.NaN;
                        }
                    }
                    if (clsOpt == -1)
                    {
                        // n counts the non-NaN classes; with no classes at all the mean is 0/0,
                        // which is NaN.
                        values_aggC[0][ic] /= n;
                    }
                }
            }
            return values_aggC;
        }

        /// <summary>
        /// Stores only the class option before the base build; unlike the 2D horizontal path,
        /// m_lyrOpt is not set here.
        /// </summary>
        public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList)
        {
            this.m_clsOpt = lyrOpts.ClassOption;
            float[][] values = base.BuildLayer2DV(ref layer, time, timeIdx, lyrOpts, cellList);
            // The layer is only updated when the base build returned one.
            if (!(layer is null)) this.UpdateLayer2DV(lyrOpts.ClassOption, lyrOpts.Level, layer.WQOption, layer.DOCutoff, ref layer);
            return values;
        }

        /// <summary>
        /// Vertical-section counterpart of UpdateLayer2DH: same early returns, defaults and DO
        /// cutoff handling, but limitation factors use the per-group IDs and the layer name is not
        /// changed.
        /// </summary>
        protected void UpdateLayer2DV(int clsOpt, object level, int DOOpt, float DOCutOff, ref EFDC_Layer layer, bool is3D = false)
        {
            if (layer is null) return;
            if (layer.IsUserChanged) return;

            layer.Format = "F4";
            layer.WQOption = DOOpt;
            layer.DOCutoff = DOCutOff;

            Parameters par = this.ID;

            switch (par)
            {
                case Parameters.WQ_Zone:
                    layer.Format = "F0";
                    break;
                // Per-group limitation factors get a fixed, reversed 0 to 1 ramp.
                case Parameters.WQ_LimPC:
                case Parameters.WQ_LimPD:
                case Parameters.WQ_LimPG:
                case Parameters.WQ_LimNC:
                case Parameters.WQ_LimND:
                case Parameters.WQ_LimNG:
                case Parameters.WQ_LimLC:
                case Parameters.WQ_LimLD:
                case Parameters.WQ_LimLG:
                case Parameters.WQ_LimTC:
                case Parameters.WQ_LimTD:
                case Parameters.WQ_LimTG:
                case Parameters.WQ_LimAC:
                case Parameters.WQ_LimAD:
                case Parameters.WQ_LimAG:
                    layer.ColorRamp.IsAuto = false;
                    layer.ColorRamp.IsReverse = true;
                    layer.ColorRamp.IsReverseLegend = true;
                    layer.ColorRamp.SetLimits(0, 1);
                    break;
                case Parameters.WQ_DOX: // has three different display options
                        // The mg/L option changes only the ramp and leaves m_units as they stand;
                        // saturation and anoxia switch both slots to percent.
                        if (DOOpt == (int)DOOption.ConcentrationMgPerLiter)
                        {
                            layer.ColorRamp.IsReverse = true;
                            layer.ColorRamp.IsReverseLegend = true;
                        }
                        else if (DOOpt == (int)DOOption.Saturation)
                        {
                            this.m_units = new Units[2];
                            this.m_units[0] = new UnitPercent();  // default units;
                            this.m_units[1] = new UnitPercent();
                            layer.ColorRamp.IsReverse = true;
                            layer.ColorRamp.IsReverseLegend = true;
                        }
                        else if (DOOpt == (int)DOOption.Anoxia) // DO
                        {
                            this.m_units = new Units[2];
                            this.m_units[0] = new UnitPercent();  // default units;
                            this.m_units[1] = new UnitPercent();
                            layer.ColorRamp.IsReverse = false;
                            layer.ColorRamp.IsReverseLegend = false;
                        }
                        break;
            }
        }

        /// <summary>
        /// Builds a time series per cell as [cell][step][value] from snapshot timeIdxBegin to
        /// timeIdxEnd; cellList must not be null. The output, water-surface and, when needed,
        /// water-column files are opened if closed, and only those are closed at the end. Each step
        /// reads layered values and collapses them per cell with the layer option; dry cells become
        /// NaN. On escape or a missing snapshot the loop stops and timeIdxEnd is moved back to the
        /// last completed step; later rows stay as allocated.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin,
                                                        ref int timeIdxEnd,
                                                        LayerOptions lyrOpts,
                                                        int[] cellList,
                                                        IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            
            double[] times = this.m_model.GetTimes(this.ID, false, null, -1);
            // The end index is clamped to the last available time; with six times and a request
            // for 2 to 10, timeIdxEnd becomes 5 and nt = 4.
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int nt = timeIdxEnd - timeIdxBegin + 1;
            int cellcount = cellList.Length;

            int iCell;
            int ti;
            float[][][] valueLayer = new float[1][][];
            float[] deps = null;
            float[] belv = null;

            // Three values per step and cell are allocated; the aggregation result may replace a
            // row with an array of another length.
            ArrayResize.Resize3D<float>(ref values, cellcount, nt, 3);

            float depth, BELV;

            // Each reader records whether it was already open, so only the ones opened here are
            // closed at the end.
            bool opened = (m_out != null) ? m_out.IsOpened : false;
            if (m_out != null && !opened)
            {
                m_out.Open(false);
            }

            OutputWS wsOut = m_model.Results.OutputWS; // used to get water surface layer
            bool isWSOut_opened = (wsOut != null) ? wsOut.IsOpened : false;
            if (wsOut != null && !isWSOut_opened)
            {
                wsOut.Open(false); // false =  don't write version
            }

            // also used to get water surface layer elevations
            OutputWC WCOut = null;
            bool isWCOut_opened = false;

            this.m_clsOpt = lyrOpts.ClassOption;
            this.m_lyrOpt = lyrOpts.LayerOption;

            bool WCOutExit;
            // The water-column output is opened for WQ_TSS_io whenever it is ready, and for other
            // IDs only with layer option -3.
            if (ID == Parameters.WQ_TSS_io)
            {
                WCOutExit = m_model.Results.IsOutputWCReady;
            }
            else
            {
                WCOutExit = lyrOpts.LayerOption == -3 && m_model.Results.IsOutputWCReady;
            }

            if (WCOutExit)
            {
                WCOut = m_model.Results.OutputWC;
                isWCOut_opened = WCOut.IsOpened;

                if (!isWCOut_opened)
                {
                    WCOut.Open(false); // false =  don't write version
                }
            }

            // Clears the escape flag so a previous cancel does not stop this load at once.
            Utilities.isEscape = false;
            if (m_diag != null)
            {
                m_diag.Reset(nt);
            }

            if (times != null)
            {
                timeIdxEnd = timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;
            }

            double time = 0;
            // Without a time list the diagnostic end time is TEND and every step uses TBEGIN as
            // its time.
            double t_end = (times == null) ? m_model.Timing.TEND : times[timeIdxEnd];
            for (int t = 0; t < nt; t++)
            {
                ti = timeIdxBegin + t;
                // Cancelling keeps the t steps already filled: nt and timeIdxEnd are cut back to
                // them.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nt = t;
                    timeIdxEnd = ti - 1;
                    break;
                }
                time = (times == null) ? m_model.Timing.TBEGIN : times[ti];

                deps = m_model.Results.GetWaterDepth(time, ti, cellList, false, false);

                // Bottom elevation is read only for layer option -3; other options pass the cell's
                // BELV.
                if (lyrOpts.LayerOption == -3)
                {
                    belv = m_model.Results.GetBottomElevation(time, ti, cellList, false);
                }

                // Withdrawal option: values come from the cells of this parameter's
                // boundary-condition group and reduce to one withdrawal value per step, which
                // every cell in cellList receives in slot 0; slots 1 and 2 are left as allocated
                // unless the cell is dry.
                if (lyrOpts.LayerOption == (int)VerticalAggregationOption.Withdrawal)
                {
                    int[] cellLists = GetBCCells(m_model, this.BCGroup);
                    float[][] layerValues = GetLayeredValues(-1, ti, lyrOpts, cellLists);
                    float wVal = GetValue_Withdrawal(m_model, time, this.BCGroup, ti, layerValues);
                    if (layerValues == null)
                    {
                        // A missing snapshot ends the series at the previous step.
                        nt = t;
                        timeIdxEnd = ti - 1;
                        break;
                    }

                    for (int ic = 0; ic < cellcount; ic++)
                    {
                        iCell = (cellList == null) ? ic : cellList[ic];
                        Cell cell = m_model.Grid.Cells[iCell];
                        depth = (deps != null) ? deps[ic] : cell.Depth;
                        {
                            values[ic][t][0] = wVal;

                            for (int d = 0; d < values[ic][t].Length; d++)
                            {
                                if (depth <= m_model.HOFF)
                                {
                                    values[ic][t][d] = Single.NaN;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Class reduction happens inside GetLayeredValues with the class option in
                    // lyrOpts, giving one layer array per cell.
                    valueLayer[0] = GetLayeredValues(-1, ti, lyrOpts, cellList);

                    if (valueLayer[0] == null)
                    {
                        nt = t;
                        timeIdxEnd = ti - 1;
                        break;
                    }

                    for (int ic = 0; ic < cellcount; ic++)
                    {
                        iCell = (cellList == null) ? ic : cellList[ic];
                        Cell cell = m_model.Grid.Cells[iCell];
                        depth = (deps != null) ? deps[ic] : cell.Depth;
                        BELV = (belv != null) ? belv[ic] : (float)cell.BELV;

                        // The aggregation output replaces the whole row for this cell and step.
                        values[ic][t] = VerticalAggregation.ComputeVerticalAggregationByCell(this.m_model, cell, lyrOpts.LayerOption, valueLayer[0][ic], depth, BELV, lyrOpts.Level);

                        // Dry cells, with depth at or below HOFF, are NaN in every slot.
                        for (int d = 0; d < values[ic][t].Length; d++)
                        {
                            if (depth <= m_model.HOFF)
                            {
                                values[ic][t][d] = Single.NaN;
                            }
                        }
                    }
                }
                if (m_diag != null)
                {
                    m_diag.UpdateText(nt, t, time, t_end, false);
                }
            }

            if (m_out != null && !opened)
            {
                m_out.Close();
            }

            if (WCOut != null && !isWCOut_opened)
            {
                WCOut.Close();
            }

            if (wsOut != null && !isWSOut_opened)
            {
                wsOut.Close();
            }

            return values;
        }

        /// <summary>
        /// HF counterpart of the 2D GetClassValues for one location: values is [class][layer] and
        /// the result is one layer array. clsOpt above 0 returns that class's row itself; 0 sums
        /// and -1 averages per layer, and a NaN class makes the layer NaN as in the 2D version.
        /// Out-of-range options or any exception return null.
        /// </summary>
        public virtual float[] GetClassLayerdValuesHF(float[][] values, int clsOpt)
        {
            try
            {
                if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;

                int nc = values.Length;
                int nk = m_model.Grid.KC;
                int n;

                float[] values_aggC = ArrayResize.New<float>(nk);

                if (clsOpt > 0)
                {
                    values_aggC = values[clsOpt - 1];
                }
                else
                {
                    // nk is the grid's KC, so each class row needs KC entries.
                    for (int k = 0; k < nk; k++)
                    {
                        values_aggC[k] = 0f;
                        n = 0;
                        for (int iwq = 0; iwq < nc; iwq++)
                        {
                            if (!Single.IsNaN(values[iwq][k]))
                            {
                                values_aggC[k] += values[iwq][k];
                                n++;
                            }
                            else
                            {
                                values_aggC[k] = Single.NaN;
                            }
                        }
                        if (clsOpt == -1)
                        {
                            values_aggC[k] /= n;
                        }
                    }
                }
                return values_aggC;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads one HF snapshot and reduces classes; a single-class parameter returns its only row
        /// without looking at clsOpt.
        /// </summary>
        public virtual float[] GetLayeredValuesHF(double time, int timeIdx, int clsOpt, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] values = this.GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            if (values == null)
            {
                return null;
            }
            if (m_NC == 1)
            {
                return values[0];
            }
            return this.GetClassLayerdValuesHF(values, clsOpt);
        }

        /// <summary>
        /// Reads a high-frequency time series for one cell as [snapshot][value]. The cell's subset
        /// and location index come from GetLocationHF; the water-quality HF file and the matching
        /// hydrodynamic HF file must both exist, otherwise null. Only snapshots inside [timeBegin,
        /// timeEnd] according to IsBetween are filled; the rest stay as allocated. Both readers are
        /// closed at the end whenever they are open, even if the caller opened them. outputHydHF
        /// must be non-null.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null, IODiagnostic m_diag = null)
        {
            float[][] values = null;
            int subIdx;

            int index = Parameter.GetLocationHF(cell, m_model, out subIdx);
            if (index == int.MinValue)
            {
                return null;
            }

            // nPts is the subset's location count, passed to every HF read.
            int nPts = m_model.Linkage.Subsets[subIdx].Locations.Count;

            string fileName = this.GetFileNameHF(subIdx);
            if (!File.Exists(fileName))
            {
                return null;
            }
            // A reader is created for this file when none is given; either way it is opened only
            // if closed.
            if (outputHF == null) outputHF = new OutputHF_WQ(m_model, fileName);
            bool opened = outputHF.IsOpened;
            if (!opened)
            {
                outputHF.Open(fileName, true);
            }
            m_clsOpt = lyrOpts.ClassOption;
            m_lyrOpt = lyrOpts.LayerOption;
            int ts_count = outputHF.SnapShots;
            // Times are read once up front; outputHF.Times then drives the window test and is
            // returned through times.
            outputHF.ReadTimes(false, m_diag);
            ArrayResize.Resize2D<float>(ref values, ts_count, 3);
            float[][] valueLayer = new float[ts_count][];
            float[][] WSTemp = null;
            float[][] BotEL = null;
            // The hydrodynamic file for the same subset is named with a three-digit 1-based subset
            // number under #output, e.g. subIdx 0 gives HFRE_HYD_001.OUT.
            string fileNameHydHF = Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (subIdx + 1).ToString("000")));

            if (!File.Exists(fileNameHydHF))
            {
                if (outputHF.IsOpened) outputHF.Close();
                return null;
            }
            bool opened2 = outputHydHF.IsOpened;
            if (!opened2)
            {
                outputHydHF.Open(fileNameHydHF, true);
            }
            if (outputHydHF.Times == null)
            {
                outputHydHF.Times = new double[outputHydHF.SnapShots];
            }
            // The first hydrodynamic time is set to TBEGIN; a Times array is allocated from
            // SnapShots when absent.
            outputHydHF.Times[0] = this.m_model.Timing.TBEGIN;
            if (m_diag != null)
            {
                m_diag.Reset(ts_count);
            }
            Utilities.isEscape = false;
            int count = 0;
            int last = -1;
            for (int n = 0; n < ts_count; n++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    ts_count = n;
                    break;
                }
                // n indexes the water-quality file's snapshots and is used for the hydrodynamic
                // reads too, so both files are taken to share snapshot numbering.
                if (Utilities.IsBetween(outputHF.Times[n], timeBegin, timeEnd))
                {
                    valueLayer[0] = this.GetLayeredValuesHF(outputHF.Times[n], n, lyrOpts.ClassOption, subIdx, nPts, index, outputHF, cell);
                    if (valueLayer[0] == null)
                    {
                        // A missing snapshot stops the loop; the final row count comes from the
                        // last filled snapshot, not from ts_count.
                        ts_count = n;
                        break;
                    }

                    // Only depth-below-surface and bottom-elevation options need snapshot depth,
                    // read from the hydrodynamic file with the cell's static depth as fallback;
                    // bottom elevation is read only for the latter. Other options pass zeros.
                    if (lyrOpts.LayerOption == (int)VerticalAggregationOption.DepthBelowWaterSurface || lyrOpts.LayerOption == (int)VerticalAggregationOption.BottomElevation)
                    {
                        // depth hydrof output in case depth not saved
                        WSTemp = outputHydHF.ReadDataHF(Parameters.WaterDepth, n, nPts, index, cell);
                        float depth = (WSTemp != null) ? WSTemp[0][0] : cell.Depth;

                        float belv = 0.0f;

                        if (lyrOpts.LayerOption == (int)VerticalAggregationOption.BottomElevation)
                        {
                            BotEL = outputHydHF.ReadDataHF(Parameters.Bottom_Elevation, n, nPts, index, cell);
                            belv = (BotEL != null) ? BotEL[0][0] : cell.BELV;
                        }
                        // The aggregation output replaces row n, which may change its length from
                        // the three allocated.
                        values[n] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, valueLayer[0], depth, belv, lyrOpts.Level);

                    }
                    else
                    {
                        values[n] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, valueLayer[0], 0f, 0f, lyrOpts.Level);
                    }
                    count++;
                    last = n;
                }
                if (m_diag != null && n < outputHF.Times.Length)
                {
                    m_diag.UpdateText(ts_count, n, outputHF.Times[n], this.m_model.Timing.TEND, true);
                }
            }

            // times receives the file's full snapshot list, not only the in-window entries.
            times = outputHF.Times;
            if (outputHF.IsOpened) outputHF.Close();
            if (outputHydHF.IsOpened) outputHydHF.Close();

            // Rows run from snapshot 0 to the last in-window one.
            ts_count = (count < 1) ? 0 : last + 1;
            // With 10 snapshots and a window covering snapshots 3 to 6 this keeps 7 rows, rows 0
            // to 2 left as allocated; no in-window snapshot gives zero rows.
            ArrayResize.Resize2D<float>(ref values, ts_count, 3);

            return values;
        }

        /// <summary>
        /// Reads values at a time and reduces them to [cell][layer] for the class option.
        /// Single-class parameters return their only class. Class options below 0, including the -1
        /// mean, and above m_NC return null here, though GetClassValues accepts -1.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            this.m_clsOpt = lyrOpts.ClassOption;
            float[][][] values = this.GetValues(time, timeIdx, cellList);
            if (values == null)
            {
                return null;
            }
            if (m_NC == 1)
            {
                return values[0];
            }
            if (lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
            {
                return null;
            }
            // Only the single row of the reduced result is returned.
            return this.GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }

        /// <summary>
        /// Reduces [class][cell][layer] to one class row per cell and active layer. clsOpt above 0
        /// copies class clsOpt-1; 0 sums and -1 averages. NaN entries and classes beyond the
        /// array's length are skipped, not propagated, so per layer 2, NaN, 4 gives a sum of 6 and
        /// a mean of 3. Layers below the cell's KL-1 stay as allocated.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return null;  

            // The chosen option is stored as the current class option.
            this.m_clsOpt = clsOpt;

            int n;

            int count = (cellList == null) ? m_model.Grid.LC : cellList.Length;
            float[][][] values_aggC = ArrayResize.New<float>(1, count, m_NK);

            Cell cell = null;
            int icell = 0;
            for (int ic = 0; ic < count; ic++)
            {
                icell = (cellList == null) ? ic : cellList[ic];
                cell = m_model.Grid.Cells[icell];
                for (int k = cell.KL - 1; k < m_NK; k++)
                {
                    values_aggC[0][ic][k] = 0f;
                    if (clsOpt > 0)
                    {
                        values_aggC[0][ic][k] = values[clsOpt - 1][ic][k];
                    }
                    else
                    {
                        n = 0;
                        for (int iwq = 0; iwq < m_NC; iwq++)
                        {
                            // to fix the error when m_NC, iWQ<NWQV
                            if (iwq < values.Length && !Single.IsNaN(values[iwq][ic][k]))
                            {
                                values_aggC[0][ic][k] += values[iwq][ic][k];
                                n++;
                            }
                        }
                        // If every class is NaN or missing, n is 0 and the mean is 0/0, which is
                        // NaN, while the sum stays 0.
                        if (clsOpt == -1) values_aggC[0][ic][k] /= n;
                    }
                }
            }
            return values_aggC;
        }

        /// <summary>
        /// Gives "Abbr - Name", e.g. "WQ - Water Quality" with the defaults, or just Name when
        /// there is no abbreviation.
        /// </summary>
        public override string ToString()
        {
            if (String.IsNullOrEmpty(this.Abbr))
            {
                return (this.Name);
            }
            else
            {
                return (string.Format("{0} - {1}", this.Abbr, this.Name));
            }
        }
        #endregion
    }
}
