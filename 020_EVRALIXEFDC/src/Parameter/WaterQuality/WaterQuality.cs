/*
 * Exposes the eutrophication state variables as a plottable parameter, taking initial conditions
 * from the module's IC and IC0 arrays, later snapshots from the WQ output, and point series from
 * the high-frequency files. Values are shaped [class][cell][layer]. GetValues chooses between
 * output and initial conditions by time index. GetLayeredValues, GetVerticallyAggregatedValues and
 * the time-series methods then reduce classes with GetClassValues and layers with
 * VerticalAggregation. Algae rows start at IC index 19, with zooplankton after them, and
 * GetWQIC10300, SetIC1030 and UpdateCellLayerIC1030 all address them that way. The class and layer
 * options of the latest request are kept in m_clsOpt and m_lyrOpt.
 */
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC.FieldData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// One instance serves one parameter ID. EutAll covers every variable, EutAlgae and
    /// EutZooplankton cover class groups, and WQ3DPhytoBenthic covers non-mobile algae. Other IDs
    /// whose offset from WQV1 is not negative address the single IC row at that offset.
    /// </summary>
    public class WaterQuality : Parameter
    {
        /// <summary>
        /// Saved
        /// </summary>
        protected int[] savewq;
        /// <summary>
        /// WaterQuality
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        public WaterQuality(Model model, EVRALIX.Common.Enums.Parameters parId) : base(model, parId)
        {
            Name = "Eutrophication";
            Desc = "Eutrophication";
            Abbr = "WQ";
            Group = EVRALIX.Common.Enums.Group.WaterQualityAll;
            // The class count is the module's NWQV variables and the layer count is the grid's KC;
            // together these bound every [class][cell][layer] array built below.
            m_NC = model.WQModule.NWQV;
            m_NK = model.Grid.KC;
            // Both unit slots are mg/L.
            m_units = new Units[2];
            m_units[0] = new UnitDensityMilligramPerLiter();
            m_units[1] = new UnitDensityMilligramPerLiter();

            // Binds the WQ output reader; IsVer103 falls back to the module flag when this is
            // null.
            m_out = model.Results.OutputWQ;

            // Prefix of this parameter's high-frequency output file names.
            m_prefixNameHF = "HFRE_WQ_";
            // Concentrations below zero fall outside the valid range.
            m_ValidMin = 0.0f;

            m_3D = View3DType.VolumeWC;
            // ViewOpt is a bit mask in which each VIEW_ flag enables one plot type; the zone
            // subclass sets a smaller mask.
            ViewOpt =  Parameter.VIEW_TS |   // 0: Time Series
                            Parameter.VIEW_VP  |// 1:Vertical Profile
                            Parameter.VIEW_LP | // 2: Longitudinal Profile
                            Parameter.VIEW_2DV |// 3: 2D Vertical
                            Parameter.VIEW_2DH |  // 4: 2D Horizontal
                            Parameter.VIEW_3D;      // 5: 3D
        }
        /// <summary>
        /// WaterQuality
        /// </summary>
        /// <param name="model"></param>
        public WaterQuality(Model model) : this(model, EVRALIX.Common.Enums.Parameters.EutAll) { }
        /// <summary>
        /// GetIC
        /// </summary>
        /// <param name="cellList"></param>
        /// <returns></returns>
        public override float[][][] GetIC(int[] cellList = null)
        {
            // Reads with this instance's own ID; a null cellList means every grid cell.
            return GetWQIC(ID, cellList);
        }
        /// <summary>
        /// IsVer103
        /// </summary>
        /// <returns></returns>
        public bool IsVer103()
        {
            // The version stored in the WQ output decides when an output is bound, and 10300 or
            // later counts as the newer layout.
            if (m_out != null)
            {
                return m_out.Version >= 10300;
            }

            // Without output, the module's IsWQ102 flag decides instead.
            return !this.m_model.WQModule.IsWQ102;
        }
        /// <summary>
        /// GetWQIC
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="cellList"></param>
        /// <returns></returns>
        public float[][][] GetWQIC(EVRALIX.Common.Enums.Parameters parId, int[] cellList = null)
        {
            {
                // Every call goes to the 10300 layout reader.
                return GetWQIC10300(parId, cellList);
            }
        }
        /// <summary>
        /// GetWQIC
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="cellList"></param>
        /// <returns></returns>
        public float[][][] GetWQIC10300(EVRALIX.Common.Enums.Parameters parId, int[] cellList = null)
        {
            float[][][] values = null;

            // A null or empty cellList sizes the result for all LC cells; otherwise there is one
            // row per listed cell.
            int nCells = cellList == null || cellList.Length == 0 ? m_model.Grid.LC : cellList.Length;

            WaterQualityModule wqModule = m_model.WQModule;

            // The offset from WQV1 gives a single variable's IC row. A negative offset marks an
            // aggregate ID, which is handled by the final else branch.
            int ii = (int)parId - (int)EVRALIX.Common.Enums.Parameters.WQV1;
            // Algae classes start at IC row 19 and zooplankton rows follow them; with NALGAE = 3,
            // zooplankton start at row 22.
            int ID_ALGAE_START = 19;
            int ID_ZOOP_START = ID_ALGAE_START + m_model.NALGAE;
            // Row count for the benthic view, taken from the phytoplankton sub-module; the packing
            // below must not go past it.
            int nMobility = m_model.WQModule.SubModules.Phyto.CountMobility(0);

            if (ii >= 0)
            {
                // The first dimension is the number of classes returned: all algae, all
                // zooplankton, the benthic count, or one.
                if (parId == EVRALIX.Common.Enums.Parameters.EutAlgae)
                {
                    ArrayResize.Resize3D(ref values, m_model.NALGAE, nCells, m_NK);
                }
                else if (parId == EVRALIX.Common.Enums.Parameters.EutZooplankton)
                {
                    ArrayResize.Resize3D(ref values, m_model.NZOOP, nCells, m_NK);
                }
                else if (parId == EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic)
                {
                    ArrayResize.Resize3D(ref values, nMobility, nCells, m_NK);
                }
                else
                {
                    ArrayResize.Resize3D(ref values, 1, nCells, m_NK);
                }

                // IWQICI > 0 means per-cell initial conditions are held in IC[var][cell][layer].
                // Each selected cell's layer array is placed in the result by reference, so the
                // result shares storage with IC.
                if (wqModule.IWQICI > 0)
                {
                    for (int k = 0; k < nCells; k++)
                    {
                        int k1 = cellList == null ? k : cellList[k];

                        if (parId == EVRALIX.Common.Enums.Parameters.EutAlgae)
                        {
                            for (int j = 0; j < m_model.NALGAE; j++)
                            {
                                values[j][k] = wqModule.IC[ID_ALGAE_START + j][k1];
                            }
                        }
                        else if (parId == EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic)
                        { // Benthic Algae
                            // c packs classes with mobility_flag 0 into consecutive rows; with
                            // flags {1, 0, 0}, class 1 goes to row 0 and class 2 to row 1.
                            int c = 0;
                            for (int j = 0; j < m_model.NALGAE; j++)
                            {
                                if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0)
                                {
                                    values[c][k] = wqModule.IC[ID_ALGAE_START + j][k1];
                                    ++c;
                                }
                            }
                        }
                        else if (parId == EVRALIX.Common.Enums.Parameters.EutZooplankton)
                        {
                            for (int j = 0; j < m_model.NZOOP; j++)
                            {
                                values[j][k] = wqModule.IC[ID_ZOOP_START + j][k1];
                            }
                        }
                        else
                        {
                            values[0][k] = wqModule.IC[ii][k1];
                        }
                    }
                }// main iff
                else
                {

                    // Otherwise IC0 holds one uniform value per variable. It is written into each
                    // active layer, from the bottom active layer KL-1 up to the top; layers below
                    // KL-1 are not written.
                    for (int k = 0; k < nCells; k++)
                    {
                        int k1 = cellList == null ? k : cellList[k];

                        for (int kl = m_model.Grid.Cells[k1].KL - 1; kl < m_NK; kl++)
                        {
                            if (parId == EVRALIX.Common.Enums.Parameters.EutAlgae)
                            {
                                for (int j = 0; j < m_model.NALGAE; j++)
                                {
                                    // Non-mobile algae get their value only in the bottom active
                                    // layer, while mobile classes fill every active layer.
                                    if ((m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0) && (kl == m_model.Grid.Cells[k1].KL - 1))
                                    {
                                        values[j][k][kl] = wqModule.IC0[ID_ALGAE_START + j];
                                    }
                                    else if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag != 0)
                                    {
                                        values[j][k][kl] = wqModule.IC0[ID_ALGAE_START + j];
                                    }
                                }
                            }
                            else if (parId == EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic)
                            { // Benthic Algae
                                int c = 0;
                                for (int j = 0; j < m_model.NALGAE; j++)
                                {
                                    if (m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0)
                                    {
                                        // Here non-mobile classes are written in every active
                                        // layer, not just the bottom one as in the EutAlgae
                                        // branch.
                                        values[c][k][kl] = wqModule.IC0[ID_ALGAE_START + j];
                                        ++c;
                                    }
                                }
                            }
                            else if (parId == EVRALIX.Common.Enums.Parameters.EutZooplankton)
                            {
                                for (int j = 0; j < m_model.NZOOP; j++)
                                {
                                    values[j][k][kl] = wqModule.IC0[ID_ZOOP_START + j];
                                }
                            }
                            else
                            {
                                values[0][k][kl] = wqModule.IC0[ii];
                            }
                        }
                    }
                }
            }// nonAll parameters
            else // case ALL
            {
                if (wqModule.IWQICI > 0)
                {
                    // For EutAll the row count runs through the last zooplankton row, e.g. 19 + 3
                    // algae + 2 zooplankton = 24 rows; other aggregate IDs take all m_NC
                    // variables.
                    int using_nn = parId == EVRALIX.Common.Enums.Parameters.EutAll ? ID_ZOOP_START + m_model.NZOOP : m_NC;
                    ArrayResize.Resize3D(ref values, using_nn, nCells, m_NK);
                    for (int j = 0; j < using_nn; j++)
                    {
                        for (int k = 0; k < nCells; k++)
                        {
                            int k1 = cellList == null ? k : cellList[k];
                            // Each cell's layer array is shared with IC, as in the single-variable
                            // branch.
                            values[j][k] = wqModule.IC[j][k1];
                        }
                    }
                }
                else
                {
                    int using_nn = parId == EVRALIX.Common.Enums.Parameters.EutAll ? ID_ZOOP_START + m_model.NZOOP : m_NC;
                    ArrayResize.Resize3D(ref values, using_nn, nCells, m_NK);
                    for (int j = 0; j < using_nn; j++)
                    {
                        for (int k = 0; k < nCells; k++)
                        {
                            int k1 = cellList == null ? k : cellList[k];
                            // Each variable's uniform IC0 value fills the active layers of every
                            // selected cell.
                            for (int kl = m_model.Grid.Cells[k1].KL - 1; kl < m_NK; kl++)
                            {
                                values[j][k][kl] = wqModule.IC0[j];
                            }
                        }
                    }
                }
            }
            return values;
        }
        /// <summary>
        /// SetIC
        /// </summary>
        /// <param name="values"></param>
        public override void SetIC(float[][][] values)
        {
            // Routes to the 10300 layout writer.
            SetIC1030(values);
        }
        /// <summary>
        /// SetIC1030
        /// </summary>
        /// <param name="values"></param>
        public void SetIC1030(float[][][] values)
        {
            // Uses the same row layout as GetWQIC10300, so arrays it returned can be written back
            // unchanged.
            int ii = (int)ID - (int)EVRALIX.Common.Enums.Parameters.WQV1;
            int ID_ALGAE_START = 19;
            int ID_ZOOP_START = ID_ALGAE_START + m_model.NALGAE;

            if (ID == EVRALIX.Common.Enums.Parameters.EutAll)
            {
                // EutAll replaces the whole IC array, so the caller's array becomes the module's
                // IC.
                m_model.WQModule.IC = values;
            }
            else if (ID == EVRALIX.Common.Enums.Parameters.EutZooplankton)
            {
                for (int j = 0; j < m_model.NZOOP; j++)
                {
                    // Each group row goes back to the IC row it was read from.
                    m_model.WQModule.IC[ID_ZOOP_START + j] = values[j];
                }
            }
            else if (ID == EVRALIX.Common.Enums.Parameters.EutAlgae)
            {
                for (int j = 0; j < m_model.NALGAE; j++)
                {
                    m_model.WQModule.IC[ID_ALGAE_START + j] = values[j];
                }
            }
            else
            {
                // A single variable is stored only when per-cell IC is active; with uniform IC0
                // the call leaves the module unchanged.
                if (m_model.WQModule.IWQICI > 0)
                {
                    m_model.WQModule.IC[ii] = values[0];
                }
            }
        }
        /// <summary>
        /// SetIC85
        /// </summary>
        /// <param name="values"></param>
        public void SetIC85(float[][][] values)
        {
            // Here the row is the parameter's offset after EutAll minus one, rather than the
            // offset from WQV1 used by SetIC1030. Per-cell IC must be active for anything to
            // change.
            int ii = (int)ID - (int)EVRALIX.Common.Enums.Parameters.EutAll - 1;
            if (m_model.WQModule.IWQICI > 0)
            {
                m_model.WQModule.IC[ii] = values[0];
            }
        }
        /// <summary>
        /// UpdateCellLayerIC
        /// </summary>
        /// <param name="value"></param>
        /// <param name="clsIdx"></param>
        /// <param name="cell_ID"></param>
        /// <param name="lyrIdx"></param>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cell_ID, int lyrIdx)
        {
            // Routes to the 10300 layout cell editor.
            UpdateCellLayerIC1030(value, clsIdx, cell_ID, lyrIdx);
        }
        /// <summary>
        /// UpdateCellLayerIC1030
        /// </summary>
        /// <param name="value"></param>
        /// <param name="clsIdx"></param>
        /// <param name="cell_ID"></param>
        /// <param name="lyrIdx"></param>
        public void UpdateCellLayerIC1030(float value, int clsIdx, int cell_ID, int lyrIdx)
        {
            // Writes one value into one cell and layer of each IC row the parameter covers.
            // cell_ID and lyrIdx are zero-based indices into IC[var][cell][layer].
            int ii = (int)ID - (int)EVRALIX.Common.Enums.Parameters.WQV1;
            int ID_ALGAE_START = 19;
            int ID_ZOOP_START = ID_ALGAE_START + m_model.NALGAE;

            if (ID == EVRALIX.Common.Enums.Parameters.EutAll)
            {
                // EutAll covers rows 0 to ID_ZOOP_START - 1, which leaves the zooplankton rows
                // untouched.
                for (int j = 0; j < ID_ZOOP_START; j++)
                {
                    m_model.WQModule.IC[j][cell_ID][lyrIdx] = value;
                }
            }
            else if (ID == EVRALIX.Common.Enums.Parameters.EutZooplankton)
            {
                for (int j = 0; j < m_model.NZOOP; j++)
                {
                    m_model.WQModule.IC[ID_ZOOP_START + j][cell_ID][lyrIdx] = value;
                }
            }
            else if (ID == EVRALIX.Common.Enums.Parameters.EutAlgae)
            {
                for (int j = 0; j < m_model.NALGAE; j++)
                {
                    m_model.WQModule.IC[ID_ALGAE_START + j][cell_ID][lyrIdx] = value;
                }
            }
            else
            {
                // A single variable changes only with per-cell IC, matching SetIC1030.
                if (m_model.WQModule.IWQICI > 0)
                {
                    m_model.WQModule.IC[ii][cell_ID][lyrIdx] = value;
                }
            }
        }
        /// <summary>
        /// WQSaved
        /// </summary>
        /// <param name="timeIdx"></param>
        /// <returns></returns>
        public int[] WQSaved(int timeIdx)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            int[] saved = null;

            // For a saved time step with WQ output ready, returns the output's list of saved
            // variable indices. Otherwise it returns the identity list 0 to NWQV-1, since initial
            // conditions hold every variable.
            if (timeIdx > 0 && m_model.Results.IsOutputWQReady && m_model.Results.OutputWQ != null)
            {
                saved = m_model.Results.OutputWQ.iWQSaved;
            }
            else
            {
                saved = new int[wqModule.NWQV];
                for (int i = 0; i < wqModule.NWQV; i++)
                {
                    saved[i] = i;
                }
            }
            return saved;
        }
        /// <summary>
        /// IndexWQSaved
        /// </summary>
        /// <param name="timeIdx"></param>
        /// <returns></returns>
        public int[] IndexWQSaved(int timeIdx)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            int n = wqModule.NWQV;
            int[] saved;
            int[] saved2 = null;

            // Builds the inverse of the saved list: entry v gives the slot where variable v is
            // stored, or -1 when v is not saved. With n = 6 and saved {0, 3, 5}, the result is {0,
            // -1, -1, 1, -1, 2}.
            if (timeIdx > 0 && m_model.Results.IsOutputWQReady && m_out != null)
            {
                saved = (m_out as OutputWQ)?.iWQSaved;
                saved2 = new int[n];
                for (int i = 0; i < n; i++)
                {
                    saved2[i] = -1;
                }
                for (int i = 0; i < saved.Length; i++)
                {
                    // Entries outside 0 to n-1 are skipped rather than used as indices.
                    if (saved[i] >= 0 && saved[i] < n)
                    {
                        saved2[saved[i]] = i;
                    }
                }
            }
            else
            {
                // Without output, every variable sits in its own slot, so the identity list serves
                // as both mapping and inverse.
                saved = new int[n];
                for (int i = 0; i < n; i++)
                {
                    saved[i] = i;
                }
                saved2 = saved;
            }
            return saved2;
        }
        /// <summary>
        /// GetCDGM
        /// </summary>
        /// <param name="clsOpt"></param>
        /// <returns></returns>
        public EVRALIX.Common.Enums.Parameters GetCDGM(int clsOpt)
        {
            WaterQualityModule wqModule = m_model.WQModule;
            List<EVRALIX.Common.Enums.Parameters> cdgml = new List<EVRALIX.Common.Enums.Parameters>();

            // Only EutAlgae, and only when IsVer103 is false, is remapped. The one-based class
            // option selects a phytoplankton class whose CDGM code picks a standing-crop
            // parameter: 0 green, 1 diatom, 2 cyanophyte, 3 benthic.
            if (ID == EVRALIX.Common.Enums.Parameters.EutAlgae && !IsVer103())
            {
                // A class option of 0 or less, or one beyond the class count, keeps this ID.
                if (clsOpt > 0 && m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null && m_model.WQModule.SubModules.Phyto.Classes.Count() >= clsOpt)
                {
                    switch (m_model.WQModule.SubModules.Phyto.Classes[clsOpt - 1].CDGM)
                    {
                        case 0:
                            return EVRALIX.Common.Enums.Parameters.GreenStandingCrop;
                        case 1:
                            return EVRALIX.Common.Enums.Parameters.DiatomStandingCrop;
                        case 2:
                            return EVRALIX.Common.Enums.Parameters.CyanophyteStandingCrop;
                        case 3:
                            return EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic;
                        default:
                            return ID;
                    }
                }

            }

            return ID;
        }
        /// <summary>
        /// Gets the values.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            // EutAll bypasses class mapping and reads every variable.
            if (ID == EVRALIX.Common.Enums.Parameters.EutAll)
            {
                return GetValuesAllClasses(time, timeIdx, cellList);
            }

            // A non-negative time outside the output's covered range yields null. A negative time
            // skips this check, so callers can read by index alone.
            if (time >= 0 && m_out != null &&
                !m_out.CoversTime(time)) return null;

            float[][][] values = null;
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            timeIdx = GetTimeIdx(time, timeIdx);

            EVRALIX.Common.Enums.Parameters id = GetCDGM(ClassOpt);
            // Time index 0 and below come from initial conditions; higher indices are read from
            // the WQ output under the mapped ID.
            if (timeIdx > 0)
            {
                values = m_out.ReadData(id, timeIdx, cellList);
            }
            else
            {
                values = GetIC(cellList);
            }
            return values;
        }
        /// <summary>
        /// Gets the values HF.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            string fileName = GetFileNameHF(isub);
            // Returns null when the subset's HF file does not exist.
            if (!System.IO.File.Exists(fileName))
            {
                return null;
            }

            // The reader is opened only if the caller has not opened it, and closed only in that
            // case, so a caller looping over snapshots can keep it open.
            bool alreadyOpened = outputHF.IsOpened;
            if (!alreadyOpened)
            {
                outputHF.Open(fileName, true);
            }

            // A negative time index skips the read and yields null.
            float[][] values = timeIdx < 0 ? null : outputHF.ReadDataHF(ID, timeIdx, nPts, iPt, cell);

            if (!alreadyOpened)
            {
                outputHF.Close();
            }

            return values;
        }
        /// <summary>
        /// GetValuesAllClasses
        /// </summary>
        public float[][][] GetValuesAllClasses(double time, int timeIdx, int[] cellList = null)
        {
            if (time >= 0 && m_out != null &&
                !m_out.CoversTime(time)) return null;

            float[][][] values = null;
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            timeIdx = GetTimeIdx(time, timeIdx);

            WaterQualityModule wqModule = m_model.WQModule;

            // Unlike GetValues, this also requires the WQ output to be ready before reading a
            // snapshot; otherwise every variable comes from initial conditions.
            if (timeIdx > 0 && m_model.Results.IsOutputWQReady)
            {
                values = m_out.ReadData(EVRALIX.Common.Enums.Parameters.EutAll, timeIdx, cellList);
            }
            else
            {
                values = GetWQIC(EVRALIX.Common.Enums.Parameters.EutAll, cellList);
            }
            return values;
        }
        /// <summary>
        /// Describe Water Quality constituent.
        /// </summary>
        /// <param name="lyrIdx">Vertical layer: -1 for the surface, 0 bottom, NL: whole column average</param>
        /// <param name="level">The level.</param>
        /// <param name="DOOpt">The do option.</param>
        /// <param name="DOCutOff">The do cut off.</param>
        /// <param name="is3D">if set to <c>true</c> [is3 d].</param>
        /// <returns>FieldDescription.</returns>
        protected FieldDescription DescribeWQ(int lyrIdx, object level, int DOOpt, float DOCutOff,  bool is3D)
        {
            bool bottomOnly = (ID == EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic || (int)ID == 1756); // Benthic Algae only in EFDC 10.30xx
            // The label comes from the layer option; 3D views replace it with the plain name.
            string name = VerticalAggregation.LayerName(this, m_model.Grid.KC, lyrIdx, level, -1, bottomOnly);
            if (is3D)
                name = Name;
            // Four decimals unless a case below changes it.
            string format = "F4";

            switch (ID)
            {
                case EVRALIX.Common.Enums.Parameters.EutAnoxicVol:
                    // DOOpt picks the label. 0 gives the parameter name and 1 gives DO saturation,
                    // each with a layer suffix outside 3D. 2 gives the anoxic volume with its DO
                    // cutoff and no layer suffix.
                    if (DOOpt == 0)
                        name = !is3D ? Name + VerticalAggregation.LayerName(lyrIdx, m_model.Grid.KC, level) : Name;
                    else if (DOOpt == 1)
                        name = !is3D ? "DO Saturation (%)" + VerticalAggregation.LayerName(lyrIdx, m_model.Grid.KC, level) : "DO Saturation (%)";
                    else if (DOOpt == 2)
                        name = string.Format("Anoxic Volume(%), Do Cutoff: {0} (mg/L)", DOCutOff);
                    break;
                case (EVRALIX.Common.Enums.Parameters.WQ3DPhytoBenthic):
                    // Benthic algae are labelled as bottom-layer values.
                    name = VerticalAggregation.LayerName(this, m_model.Grid.KC, lyrIdx, level, -1, true) + " Bottom Layer";
                    break;
                case EVRALIX.Common.Enums.Parameters.EutWaterQualityZonation:
                    // Zone numbers display without decimals.
                    format = "F0";
                    break;
            }
            return new FieldDescription
            {
                Name = name,
                Format = format
            };
        }
        /// <summary>
        /// Describe
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override FieldDescription Describe(FieldRequest request)
        {
            // Only Name and Format come from DescribeWQ; the record copy made from base.Describe
            // keeps every other field. is3D is false, so the name carries the layer label.
            var fd = DescribeWQ(request.LegacyLayerOption(), request.LegacyLevel(), request.WQOption, request.DOCutoff, false);

            var riv = base.Describe(request);
            return riv with
            {
                Name = fd.Name,
                Format = fd.Format
            };
        }
        /// <summary>
        /// Gets the vertically aggregated values.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="lyrOpts">The layer options.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][].</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            try
            {
                // Depth is read for each selected cell, and bottom elevation only for layer option
                // -3.
                var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                float[] BELV = null;
                if (lyrOpts.LegacyLayerOption() == -3)
                    BELV = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                // The time index is resolved before GetValues reads the snapshot.
                timeIdx = GetTimeIdx(time, timeIdx);

                var values = GetValues(time, timeIdx, cellList);
                if (values == null) return null;

                int c;
                int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
                // values1 is [class][cell], holding one aggregated value per class and cell.
                float[][] values1 = new float[m_NC][];
                for (int ii = 0; ii < m_NC; ii++)
                {
                    values1[ii] = new float[nCells];
                    for (int jj = 0; jj < nCells; jj++)
                    {
                        c = cellList == null ? jj : cellList[jj];                     //CELL_ID
                        var cell = m_model.Grid.Cells[c];
                        // Falls back to the grid cell's depth and bottom elevation when the
                        // results give none.
                        float d = depth != null ? depth[jj] : cell.Depth;
                        float BELV_ = BELV != null ? BELV[jj] : cell.BELV;
                        // With one layer, or with WQOption 6, layer 0 is taken directly; otherwise
                        // AggregationWCbyCell reduces the column and its first element is kept.
                        // Cells at or below HOFF depth become NaN, but only when depth was read.
                        if (m_NK == 1 || lyrOpts.WQOption == 6)
                        {
                            values1[ii][jj] = depth != null && depth[jj] <= m_model.HOFF ? float.NaN : values[ii][jj][0];
                        }
                        else
                        {
                            values1[ii][jj] = depth != null && depth[jj] <= m_model.HOFF ? float.NaN : VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), values[ii][jj],
                                                                                   d, BELV_, lyrOpts.LegacyLevel())[0];
                        }
                    }
                }
                // Classes are then reduced according to the class option. Any exception anywhere
                // in this path returns null.
                return GetClassValues(values1, lyrOpts.ClassOption, cellList);
            }
            catch { return null; }
        }
        /// <summary>
        /// GetClassValues
        /// </summary>
        /// <param name="values"></param>
        /// <param name="clsOpt"></param>
        /// <param name="cellList"></param>
        /// <returns></returns>
        public virtual float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
        {
            // clsOpt ranges from -1 to values.Length. A positive value returns that one-based
            // class row itself (the array is shared, not copied), 0 sums all classes, and -1
            // averages them.
            if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;
            int n;
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            int nc = values.Length;
            float[][] values1 = ArrayResize.New<float>(1, nCells);
            if (clsOpt > 0)
            {
                values1[0] = values[clsOpt - 1];
            }
            else
            {
                for (int jj = 0; jj < nCells; jj++)
                {
                    values1[0][jj] = 0;
                    n = 0;
                    for (int ii = 0; ii < nc; ii++)
                    {
                        // A NaN class sets the total to NaN, and later additions keep it NaN, so
                        // any NaN class makes the cell NaN: {1, NaN, 3} gives NaN.
                        if (!float.IsNaN(values[ii][jj]))
                        {
                            values1[0][jj] += values[ii][jj];
                            n++;
                        }
                        else
                        {
                            values1[0][jj] = float.NaN;
                        }
                    }
                    if (clsOpt == -1)
                    {
                        // Averaging divides by the count of non-NaN classes; with clsOpt -1, {2,
                        // 4, 6} gives 4.
                        values1[0][jj] /= n;
                    }
                }
            }
            return values1;
        }
        /// <summary>
        /// Gets the time series values.
        /// </summary>
        /// <param name="timeIdxBegin">The time index begin.</param>
        /// <param name="timeIdxEnd">The time index end.</param>
        /// <param name="lyrOpts">The layer options.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][][].</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellList)
        {
            float[][][] values = null;
            double[] times = m_model.GetTimes(ID, false);

            // Clamps timeIdxEnd to the last available time. It is passed by ref, so the caller
            // learns where loading stopped.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            // Both ends are counted: indices 5 to 9 give 5 steps.
            int timeCount = timeIdxEnd - timeIdxBegin + 1;
            // cellList must be non-null here, since its length sets the cell count.
            int nCells = cellList.Length;
            int i, jj;
            float[][][] DATA = new float[1][][];
            float[] DEPTH = null;
            float[] BELV = null;
            float h, belv;
            // The result is [cell][time][3]; each step's row is replaced by the array the
            // aggregation returns.
            ArrayResize.Resize3D(ref values, nCells, timeCount, 3);
            // Each reader is opened only when closed, and these flags record which ones this
            // method must close afterwards.
            bool alreadyOpened = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !alreadyOpened)
            {
                m_out.Open();
            }

            OutputWS outputWS = m_model.Results.OutputWS;
            bool alreadyOpened2 = outputWS != null && outputWS.IsOpened;

            if (outputWS != null && !alreadyOpened2)
            {
                outputWS.Open();
            }

            OutputWC outputWC = null;
            bool alreadyOpened3 = false;
            m_clsOpt = lyrOpts.ClassOption;
            m_lyrOpt = lyrOpts.LegacyLayerOption();

            bool is3DSurfacePlot = false;
            // These three parameters use the water column output whenever it is ready; others use
            // it only for layer option -3.
            if (ID == EVRALIX.Common.Enums.Parameters.WQZooplankton || ID == EVRALIX.Common.Enums.Parameters.WQAlgae1 || ID == EVRALIX.Common.Enums.Parameters.WQDOM)
            {
                is3DSurfacePlot = m_model.Results.IsOutputWCReady;
            }
            else
            {
                is3DSurfacePlot = lyrOpts.LegacyLayerOption() == -3 && m_model.Results.IsOutputWCReady;
            }

            if (is3DSurfacePlot) //2: WC, 3: Surf 3D
            {
                outputWC = m_model.Results.OutputWC;
                if (!outputWC.IsOpened)
                {
                    outputWC.Open();
                }
            }

            // Clears any earlier escape request and resets progress to this run's step count.
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(timeCount);
            if (times != null)
                timeIdxEnd = (timeIdxEnd >= times.Length) ? times.Length - 1 : timeIdxEnd;

            double time = 0;
            // Without a time list, every step uses the start time and progress runs to the run's
            // end time.
            double FinalTime = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];

            for (int ii = 0; ii < timeCount; ii++)
            {
                jj = timeIdxBegin + ii;

                // On escape, timeCount and timeIdxEnd shrink to the steps already loaded, while
                // the array keeps its full size.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    timeCount = ii; timeIdxEnd = jj - 1; break;
                }

                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[jj];
                DEPTH = m_model.Results.GetWaterDepth(time, jj, cellList);
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    BELV = m_model.Results.GetBottomElevation(time, jj, cellList);
                }

                // Layer option -4 stores one withdrawal value, computed from the boundary group's
                // cells, in slot 0 of every cell. Dry cells still turn NaN.
                if (lyrOpts.LegacyLayerOption() == -4)
                {
                    int[] BCCells = BCGroup.GetBCCells(m_model);
                    // Time -1 skips the coverage check in GetValues, so the step is read by index
                    // jj alone.
                    float[][] WD = GetLayeredValues(-1, jj, lyrOpts, BCCells);
                    float WITHDRAWAL = GetValue_Withdrawal(m_model, time, BCGroup, jj, WD);
                    // Missing data ends the series at the previous step.
                    if (WD == null)
                    { timeCount = ii; timeIdxEnd = jj - 1; break; }
                    for (i = 0; i < nCells; i++)
                    {
                        int c = cellList == null ? i : cellList[i];
                        Cell cell = m_model.Grid.Cells[c];
                        h = DEPTH != null ? DEPTH[i] : cell.Depth;
                        values[i][ii][0] = WITHDRAWAL;
                        for (int k = 0; k < values[i][ii].Length; k++)
                            if (h <= m_model.HOFF) values[i][ii][k] = float.NaN;
                    }
                }
                else
                {
                    // Otherwise each cell's full column is read and then reduced by the layer
                    // option.
                    DATA[0] = GetLayeredValues(-1, jj, lyrOpts, cellList);    //Whole column data
                    if (DATA[0] == null)
                    { timeCount = ii; timeIdxEnd = jj - 1; break; }
                    for (i = 0; i < nCells; i++)
                    {
                        int c = cellList == null ? i : cellList[i];
                        Cell cell = m_model.Grid.Cells[c];
                        h = DEPTH != null ? DEPTH[i] : cell.Depth;
                        belv = BELV != null ? BELV[i] : cell.BELV;
                        values[i][ii] = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), DATA[0][i], h, belv, lyrOpts.LegacyLevel());
                        // Dry cells, with depth at or below HOFF, get NaN in every slot.
                        for (int k = 0; k < values[i][ii].Length; k++)
                            if (h <= m_model.HOFF) values[i][ii][k] = float.NaN;
                    }
                }
                IODiagnostic.Instance.UpdateProgress(timeCount, ii, time, FinalTime, true);
            }
            // m_out and outputWS are closed only if they were opened here; the water column reader
            // is closed whenever it was used.
            if (m_out != null && !alreadyOpened)
            {
                m_out.Close();
            }

            if (outputWC != null && !alreadyOpened3)
            {
                outputWC.Close();
            }
            if (outputWS != null && !alreadyOpened2)
            {
                outputWS.Close();
            }
            return values;
        }
        /// <summary>
        /// GetLayerdValuesHF
        /// </summary>
        /// <param name="values"></param>
        /// <param name="clsOpt"></param>
        /// <returns></returns>
        public virtual float[] GetClassLayerdValuesHF(float[][] values, int clsOpt)
        {
            try
            {
                // Applies the same class reduction as the two-dimensional GetClassValues, but over
                // the KC layers of one point: values is [class][layer].
                if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;
                int nc = values.Length;
                int KC = m_model.Grid.KC;
                int n;
                float[] values1 = ArrayResize.New<float>(KC);

                if (clsOpt > 0)
                {
                    // A positive clsOpt returns that class's row itself.
                    values1 = values[clsOpt - 1];
                }
                else
                {
                    for (int jj = 0; jj < KC; jj++)
                    {
                        values1[jj] = 0;
                        n = 0;
                        for (int ii = 0; ii < nc; ii++)
                        {
                            if (!float.IsNaN(values[ii][jj]))
                            {
                                values1[jj] += values[ii][jj];
                                n++;
                            }
                            else
                            {
                                // As in GetClassValues, a NaN class makes the layer NaN for the
                                // rest of the sum.
                                values1[jj] = float.NaN;
                            }
                        }
                        if (clsOpt == -1)
                        {
                            // -1 divides by the count of non-NaN classes.
                            values1[jj] /= n;
                        }
                    }
                }
                return values1;
            }
            catch (Exception)
            { return null; }
        }
        /// <summary>
        /// GetLayerdValuesHF
        /// </summary>
        /// <param name="time"></param>
        /// <param name="timeIdx"></param>
        /// <param name="clsOpt"></param>
        /// <param name="isub"></param>
        /// <param name="nPts"></param>
        /// <param name="iPt"></param>
        /// <param name="outputHF"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public virtual float[] GetLayeredValuesHF(double time, int timeIdx, int clsOpt, int isub, int nPts, int iPt,Output outputHF,
            Cell cell = null)
        {
            var values = GetValuesHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            if (values == null) return null;

            // Single-class parameters skip the reduction and return row 0.
            if (m_NC == 1)
            {
                return values[0];
            }

            return GetClassLayerdValuesHF(values, clsOpt);
        }
        /// <summary>
        /// Gets the time series values HF.
        /// </summary>
        /// <param name="timeBegin">The time begin.</param>
        /// <param name="timeEnd">The time end.</param>
        /// <param name="times">The times.</param>
        /// <param name="lyrOpts">The layer options.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="outputHF">The output hf.</param>
        /// <param name="outputHydHF">The output hydhf.</param>
        /// <returns>System.Single[][].</returns>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null)
        {
            float[][] values = null;
            // GetLocationHF gives the point index within subset id_hf; int.MinValue means the cell
            // is in no subset, and null is returned.
            int id_hf, ipt = GetLocationHF(cell, m_model, out id_hf);

            if (ipt == int.MinValue) return values;

            // The number of points in the subset, used to locate the cell's record in the HF file.
            int nPts = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[id_hf].Cells.Names.Count;

            string fileName = GetFileNameHF(id_hf);
            if (!System.IO.File.Exists(fileName)) return values;

            if (outputHF == null)
            {
                // Creates a WQ HF reader when the caller passes none.
                outputHF = new OutputHF_WQ(m_model, fileName);
            }

            bool alreadyOpened = outputHF.IsOpened;
            if (!alreadyOpened)
            {
                outputHF.Open(fileName, true);
            }

            m_clsOpt = lyrOpts.ClassOption;
            m_lyrOpt = lyrOpts.LegacyLayerOption();

            // Rows are sized for every snapshot and later replaced by aggregation arrays.
            int printStepCount = outputHF.SnapShots;
            outputHF.ReadTimes(false);

            ArrayResize.Resize2D<float>(ref values, printStepCount, 3);
            float[][] DATA = new float[printStepCount][];

            #region Read HF Hydrodynamic
            // We need average layer over hydrodynamic
            string fileNameHYD = System.IO.Path.Combine(m_model.WorkPath, "#output\\" + "HFRE_HYD_" + (id_hf + 1).ToString("000") + ".OUT");
            // The HYD file name uses the one-based subset number in three digits, so id_hf 0 gives
            // HFRE_HYD_001.OUT. Without that file, the WQ reader is closed and null is returned.
            if (!System.IO.File.Exists(fileNameHYD))
            {
                if (outputHF.IsOpened)
                {
                    outputHF.Close();
                }
                return null;
            }

            // Requires a non-null outputHydHF.
            bool alreadyOpenedHYD = outputHydHF.IsOpened;
            if (!alreadyOpenedHYD)
            {
                outputHydHF.Open(fileNameHYD, true);
            }
            // Allocates times when the HYD reader has none; only the first entry is set here, to
            // the run start time.
            if (outputHydHF.Times == null)
            {
                outputHydHF.Times = new double[outputHydHF.SnapShots];
            }

            outputHydHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            #endregion

            IODiagnostic.Instance.Reset(printStepCount);
            float[][] DEPTH = null;
            Utilities.isEscape = false;
            int cnt = 0;
            int last = -1;

            for (int ii = 0; ii < printStepCount; ii++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    printStepCount = ii; break;
                }

                // Only snapshots inside the window, as IsBetween judges it, are filled; cnt and
                // last track them. Rows outside keep their allocated contents.
                if (MathHelpers.IsBetween(outputHF.Times[ii], timeBegin, timeEnd))
                {
                    DATA[0] = GetLayeredValuesHF(outputHF.Times[ii], ii, lyrOpts.ClassOption, id_hf, nPts, ipt, outputHF, cell);
                    // Missing data stops the loop.
                    if (DATA[0] == null)
                    {
                        printStepCount = ii;
                        break;
                    }
                    // Layer options -2 and -3 need the water depth at this snapshot, and -3 also
                    // needs the bottom elevation. Both are read from the HYD file with the cell's
                    // own values as fallback; other options pass zeros.
                    if (lyrOpts.LegacyLayerOption() == -2 || lyrOpts.LegacyLayerOption() == -3)
                    {
                        DEPTH = outputHydHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.WqWaterDepth, ii, nPts, ipt, cell);
                        float depth = DEPTH != null ? DEPTH[0][0] : cell.Depth;
                        float belv = 0;
                        if (lyrOpts.LegacyLayerOption() == -3)
                        {
                            DEPTH = outputHydHF.ReadDataHF(EVRALIX.Common.Enums.Parameters.BottomElevation, ii, nPts, ipt, cell);
                            belv = DEPTH != null ? DEPTH[0][0] : cell.BELV;
                        }
                        values[ii] = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), DATA[0], depth, belv, lyrOpts.LegacyLevel());
                    }
                    else
                    {
                        values[ii] = VerticalAggregation.AggregationWCbyCell(m_model, cell, lyrOpts.LegacyLayerOption(), DATA[0], 0f, 0f, lyrOpts.LegacyLevel());
                    }
                    cnt += 1;
                    last = ii;
                }
                if (ii < outputHF.Times.Length)
                {
                    // Progress is reported against the run's end time.
                    IODiagnostic.Instance.UpdateProgress(printStepCount, ii, outputHF.Times[ii], m_model.JsonInputData.RunControl.Timing.EndTime, true);
                }
            }

            // The caller receives every snapshot time, not only those in the window, and rows line
            // up with these times.
            times = outputHF.Times;

            // Both readers are closed if open, including ones the caller opened.
            if (outputHF.IsOpened)
            {
                outputHF.Close();
            }

            if (outputHydHF.IsOpened)
            {
                outputHydHF.Close();
            }

            // Rows are indexed by snapshot, so trimming keeps snapshots 0 to the last one inside
            // the window.
            printStepCount = cnt < 1 ? 0 : last + 1;
            ArrayResize.Resize2D<float>(ref values, printStepCount, 3);
            return values;
        }
        /// <summary>
        /// Gets the layered values.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="timeIdx">Index of the time.</param>
        /// <param name="lyrOpts">The layer options.</param>
        /// <param name="cellList">The cell list.</param>
        /// <returns>System.Single[][].</returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, EVRALIX.EFDC.FieldData.FieldRequest lyrOpts, int[] cellList = null)
        {
            // Records the class option, then returns [cell][layer] for one class, or the class
            // reduction.
            m_clsOpt = lyrOpts.ClassOption;

            var values = GetValues(time, timeIdx, cellList);
            if (values == null) return null;

            if (m_NC == 1)
            {
                return values[0];
            }

            // Here the class option must be 0 to m_NC, so -1 (average) returns null, unlike
            // GetClassValues.
            if (values == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC) return null;

            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
        }
        /// <summary>
        /// Gets the class values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="clsOpt">The class option.</param>
        /// <param name="cellList"></param>
        /// <returns>System.Single[][].</returns>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
        {
            // Reduces [class][cell][layer] to one class row over each cell's active layers, KL-1
            // to m_NK-1; inactive layers are not written.
            if (values == null || clsOpt < -1 || clsOpt > m_NC) return null;
            m_clsOpt = clsOpt;
            int n;
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] values1 = ArrayResize.New<float>(1, nCells, m_NK);
            Cell cell = null;
            int c = 0;
            for (int ii = 0; ii < nCells; ii++)
            {
                c = cellList == null ? ii : cellList[ii];
                cell = m_model.Grid.Cells[c];
                for (int kk = cell.KL - 1; kk < m_NK; kk++)
                {
                    values1[0][ii][kk] = 0;
                    if (clsOpt > 0)
                    {
                        values1[0][ii][kk] = values[clsOpt - 1][ii][kk];
                    }
                    else
                    {
                        n = 0;
                        for (int jj = 0; jj < m_NC; jj++)
                        {
                            // Unlike the two-dimensional overload, NaN classes are skipped rather
                            // than turning the sum NaN, and rows beyond values.Length are ignored:
                            // {2, NaN, 4} sums to 6 and averages to 3.
                            if (jj < values.Length && !float.IsNaN(values[jj][ii][kk]))
                            {
                                values1[0][ii][kk] += values[jj][ii][kk];
                                n++;
                            }
                        }
                        if (clsOpt == -1)
                        {
                            values1[0][ii][kk] /= n;
                        }
                    }
                }
            }
            return values1;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // With Abbr WQ and Name Eutrophication this gives "WQ - Eutrophication"; an empty Abbr
            // leaves just the name.
            if (string.IsNullOrEmpty(Abbr)) return Name;
            return string.Format("{0} - {1}", Abbr, Name);
        }
    }
}
