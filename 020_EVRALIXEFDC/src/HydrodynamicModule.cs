/*
 * Holds a model's hydrodynamic turbulence settings and the per-cell maps derived from them. These
 * are the horizontal background viscosity (MapAHO, with its per-unit-area multiplier AHOMF), the
 * Smagorinsky constant (MapAHD), vertical viscosity and diffusivity (MapAVO, MapABO) and the
 * horizontal subset flags (HMDCells). Several properties read and write the typed ControlData
 * under EFDC.INP card names, so edits made through them and the map rebuilds share state.
 * UpdateCellIndices and the Rebuild methods refit the maps to the grid's cell count, and the two
 * Set methods keep MapAHO and AHOMF consistent per cell. It also computes water density per cell
 * and layer and checks the GOTM closure parameters for zeros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules.IO.Hydrodynamic;
using System.Text.Json.Serialization;
using EVRALIX.EFDC.Modules.IO;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Hydrodynamic module class
    /// </summary>
    [Serializable]
    public class HydrodynamicModule : ControlDataContainer<Hydrodynamics>
    {
        #region #region HD Control Structure Data

        /// <summary>
        /// The grid of this model sizes every cell map; the constructor tolerates null, but the map
        /// and AHO methods dereference it.
        /// </summary>
        protected Model m_model;

        [JsonInclude] public int ISLTMT;

        public int ISDISP = 0;
        public int ISCCA;
        public int ISCFLM = 0;
        public int ISETGVC;
        public double SELVREF = 0.0;
        public double BELVREF = 0.0;

        public int ISGVCCK;
        public double HADJ;
        public double BELADJ = 0.0;

        // 3.6.2 Horizontal Turbulence

        public bool[] HMDCells;
        /// <summary>
        /// Background horizontal viscosity per unit cell area; after the Set and Rebuild methods,
        /// MapAHO[j] equals AHOMF[j] × DX × DY for each cell.
        /// </summary>
        public float[] AHOMF;
        public float[] MapAHO;
        public float[] MapAHD;
        public float[] MapAVO;
        public float[] MapABO;


        public long nHMDCells;
        public string HMDSubSetFile;

        // The horizontal turbulence settings under their EFDC.INP names (cards C12/C12A), as the
        // turbulence dialog edits them: a negative AHO is the background's cell-area multiplier
        // and a negative AHD a spatially varying Smagorinsky constant (CardC12's legacy mapping).
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public double AHO
        {
            // For example, Multiplier 2.5 reads back as -2.5, and a zero Multiplier reads back as
            // the plain Constant.
            get { var b = ControlData.Turbulence.Horizontal.Background; return b.Multiplier > 0.0f ? -b.Multiplier : b.Constant; }
            // Setting -2.5 stores Multiplier 2.5 and leaves Constant unchanged; setting 1.0 clears
            // Multiplier to 0 and stores Constant 1.0.
            set { var b = ControlData.Turbulence.Horizontal.Background; b.Multiplier = value < 0.0 ? (float)-value : 0.0f; if (value >= 0.0) b.Constant = (float)value; }
        }

        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public double AHD
        {
            // SpatiallyVary 1 with Constant 0.2 reads back as -0.2; otherwise the constant is
            // returned as stored.
            get { var s = ControlData.Turbulence.Horizontal.Smagorinsky; return s.SpatiallyVary == 1 ? -s.Constant : s.Constant; }
            // The sign picks the mode and the magnitude is stored, so -0.2 gives SpatiallyVary 1
            // and Constant 0.2.
            set { var s = ControlData.Turbulence.Horizontal.Smagorinsky; s.SpatiallyVary = value < 0.0 ? 1 : 0; s.Constant = (float)Math.Abs(value); }
        }

        /// <summary>
        /// These five properties hold no value of their own; each forwards to a field of
        /// ControlData.Turbulence.Horizontal, so edits through them change the control data
        /// directly.
        /// </summary>
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public int ISHDMF { get => ControlData.Turbulence.Horizontal.Option; set => ControlData.Turbulence.Horizontal.Option = value; }
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public int ISHDMFFilter { get => ControlData.Turbulence.Horizontal.Filter; set => ControlData.Turbulence.Horizontal.Filter = value; }
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public int ISEVER { get => ControlData.Turbulence.Horizontal.Subset; set => ControlData.Turbulence.Horizontal.Subset = value; }
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public double ZBRWALL { get => ControlData.Turbulence.Horizontal.WallRoughness; set => ControlData.Turbulence.Horizontal.WallRoughness = value; }
        [JsonIgnore, Newtonsoft.Json.JsonIgnore]
        public float XYRATIO { get => ControlData.Turbulence.Horizontal.XyRatio; set => ControlData.Turbulence.Horizontal.XyRatio = value; }


        #endregion

        #region File Handling

        public GOTM GOTM;

        private List<IModuleFile> _files;
        /// <summary>
        /// Created on first access and then reused, so the file objects keep the m_model reference
        /// that was held at that moment.
        /// </summary>
        public IReadOnlyList<IModuleFile> Files => _files ??= CreateFiles();

        private List<IModuleFile> CreateFiles()
        {
            return
            [
                new AhMapFile(this, m_model),
                new AvMapFile(this, m_model),
                new MapHmdFile(this, m_model),
                new VegeFile(this, m_model),
                new Wasp8File(this, m_model),
                new GotmTurbulenceFile(this, m_model),
            ];
        }

        #endregion

        public double DXYCVT = 1.0;
        public double HCVRT = 1.0;
        public double BELCVRT = 1.0;
        public int KSIG = 1;
        public List<VegDataSeries> VEGSER = new List<VegDataSeries>();

        /// <summary>
        /// HMDCells starts with one false flag per grid cell. GOTM is built only when the model
        /// already has a HydroModule, from that module's vertical closure option; otherwise it
        /// stays null.
        /// </summary>
        public HydrodynamicModule(Model model) : base()
        {
            m_model = model;
            if (m_model != null)
            {
                HMDCells = new bool[m_model.Grid.LC];
                for (int j = 0; j < m_model.Grid.LC; ++j)
                    HMDCells[j] = false;

                if (model.HydroModule != null) 
                    GOTM = new GOTM(model.HydroModule.ControlData.Turbulence.Vertical.Closure.Option);
            }
        }


        public virtual void UpdateCellIndices()
        {
            // Horizontal settings come from the model's HydroModule, whereas the vertical maps
            // below use this instance's own ControlData.
            var modHyd = m_model.HydroModule;
            var hbackground = modHyd.ControlData.Turbulence.Horizontal.Background;
            var smagorinsk = modHyd.ControlData.Turbulence.Horizontal.Smagorinsky;

            // With a spatially varying Smagorinsky constant, the horizontal background and
            // Smagorinsky maps are left as they are.
            if (smagorinsk.SpatiallyVary == 0)
            {
                // update cell arrays for specified background
                RemapCellArray(ref MapAHO, (float) (hbackground.Constant));
                // AHOMF is only resized here, with 0 for new cells; both branches below then
                // overwrite each entry up to LC.
                RemapCellArray(ref AHOMF, 0.0f);
                // Multiplier mode: for example, multiplier 0.5 on a 100 × 200 cell gives AHOMF 0.5
                // and MapAHO 10000.
                if (hbackground.Multiplier > 0.0f)
                {
                    var multiplier = (float) (hbackground.Multiplier);
                    for (int j = 0; j < m_model.Grid.LC; ++j)
                    {
                        var cell = m_model.Grid.Cells[j];
                        var area = cell.DX * cell.DY;
                        AHOMF[j] = multiplier;
                        MapAHO[j] = multiplier * area;
                    }
                }
                else
                {
                    for (int j = 0; j < m_model.Grid.LC; ++j)
                    {
                        var cell = m_model.Grid.Cells[j];
                        var area = cell.DX * cell.DY;
                        // Constant mode back-derives the multiplier from the map, and a zero-area
                        // cell gets 0 rather than an infinite or NaN ratio.
                        AHOMF[j] = (area > 0.0) ? (MapAHO[j] / area) : 0.0f;
                    }
                }

                // update cell arrays for resetting smagorinsky constant
                m_model.Grid.UpdateCellArray(ref MapAHD, (float) (smagorinsk.Constant));
            }

            // update cell arrays for for 3D horizontal turbulence
            m_model.Grid.UpdateCellArray(ref HMDCells, false);

            // always spatial vary in the vertical
            m_model.Grid.UpdateCellArray(ref MapAVO, (float) (ControlData.Turbulence.Vertical.Background.ConstantViscosity));
            m_model.Grid.UpdateCellArray(ref MapABO, (float) (ControlData.Turbulence.Vertical.Background.ConstantDiffusivity));
        }

        /// <summary>
        /// Guarantees that data ends with length LC: surviving entries are kept by position and any
        /// new tail is filled with value. For example, 3 entries with LC 5 and value 7 give [a, b,
        /// c, 7, 7], and a null array becomes LC copies of value.
        /// </summary>
        private void RemapCellArray(ref float[] data, 
            float value)
        {
            // Do a fast in-place update of the cell array if it's the right size
            if (data != null && data.Length != 0)
                m_model.Grid.UpdateCellArray(ref data, value);

            // Validate if cell array is correct; if so, we're good
            int LC = m_model.Grid.LC;
            if (data != null && data.Length == LC)
                return;

            // Not managing in-place update; react to array data size
            var newData = new float[LC];
            int size = Math.Min(data?.Length ?? 0, LC);
            for (int j = 0; j < size; ++j)
                newData[j] = data[j];
            for (int j = size; j < LC; ++j)
                newData[j] = value;
            data = newData;
        }


        /// <summary>
        /// True for every cell unless the horizontal subset option is 1, in which case the cell's
        /// HMDCells flag decides; idx is a zero-based cell index.
        /// </summary>
        public bool isHMD(int idx)
        {
            return ControlData.Turbulence.Horizontal.Subset != 1
                   || (ControlData.Turbulence.Horizontal.Subset == 1 && HMDCells[idx]);
        }

        /// <summary>
        /// Falls back to 20 °C, zero salinity and zero sediment for any process that is off or
        /// whose array is null. Only the first entry of salt and temp is read, at [0][cellIdx][k].
        /// </summary>
        public static float Get_Water_Density(Model model, int cellIdx, float[][][] salt, float[][][] temp, int k,
            float[][][] sedWC)
        {
            var sedSum = 0.0f;
            var tempWat = 20.0f;
            var salWat = 0.0f;
            var isFresh = true;
            if (model.IsSalinityOn && salt != null)
            {
                salWat = salt[0][cellIdx][k];
                // Salinity above 2 ppt marks the water as not fresh; for example, 35 ppt gives
                // isFresh false and 35000 passed on.
                isFresh = !(salWat > 2.0f);
                salWat *= 1000.0f; // Converting from ppt to g/m^3
            }

            if (model.IsTemperatureOn && temp != null)
                tempWat = temp[0][cellIdx][k];

            if (model.IsSedimentOn && sedWC != null)
            {
                // Sums all NSED + NSND sediment classes at this cell and layer, so sedWC must hold
                // at least that many class arrays.
                for (var idx = 0; idx < (model.NSED + model.NSND); idx++) sedSum = (sedSum + sedWC[idx][cellIdx][k]);
            }

            return WaterScience.WaterDensity(tempWat, salWat, sedSum, isFresh);
        }

        /// <summary>
        /// Returns null when model or map is null. Without cellIdx it copies the first LC values;
        /// with it, the result follows cellIdx order, so {4, 1} gives {map[4], map[1]}.
        /// </summary>
        public static float[] GetMap(Model model, float[] map, int[] cellIdx = null)
        {
            if (model == null || map == null) return null;
            var grid = model.Grid;
            var size = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            var result = new float[size];

            for (int j = 0; j < size; ++j)
            {
                var idx = cellIdx == null ? j : cellIdx[j];
                result[j] = map[idx];
            }

            return result;
        }

        public float[] GetAHxMap(float[] AHx)
        {
            // Returns null when AHx is null or shorter than the grid's LC; otherwise returns a new
            // array holding the first LC values.
            if (AHx == null || AHx.Length < m_model.Grid.LC) return null;
            var res = new float[m_model.Grid.LC];
            for (var i = 0; i < m_model.Grid.LC; i++)
                res[i] = float.IsNaN(AHx[i]) ? float.NaN : AHx[i];
            return res;
        }

        /// <summary>
        /// Store AHO Multiplier and recompute AHO fields
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="factor"></param>
        public void SetAHOMultiplier(Cell cell, float factor)
        {
            if (cell == null || AHOMF == null || MapAHO == null)
                return;

            // Cell IDs are one-based, so the arrays are indexed by ID - 1.
            int cellId = cell.ID - 1;
            AHOMF[cellId] = factor;
            MapAHO[cellId] = factor * cell.DX * cell.DY;
        }

        /// <summary>
        /// Store AHO Value and recompute AHO fields
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="aho"></param>
        public void SetAHO(Cell cell, float aho)
        {
            if (cell == null || AHOMF == null || MapAHO == null)
                return;

            var cell_id = cell.ID - 1;
            var area = cell.DX * cell.DY;
            MapAHO[cell_id] = aho;
            // Inverse of SetAHOMultiplier: for example, aho 500 on a cell of area 250 stores
            // multiplier 2, and a zero-area cell stores 0.
            AHOMF[cell_id] = (area > 0.0f) ? (aho / area) : 0.0f;
        }

        public void RebuildBackgroundAHOMaps()
        {
            TurbulenceBackground hb = ControlData.Turbulence.Horizontal.Background;
            // Size comes from the Cells collection, and each cell then writes its own slot at ID -
            // 1, so IDs must run from 1 to Count.
            int LC = m_model.Grid.Cells.Count;
            // Arrays are allocated when null or when their size does not match the cell count.
            if (AHOMF == null || AHOMF.Length != LC)
                AHOMF = new float[LC];
            if (MapAHO == null || MapAHO.Length != LC)
                MapAHO = new float[LC];

            for (int ic = 0; ic < LC; ++ic)
            {
                Cell cell = m_model.Grid.Cells[ic];
                // A positive multiplier wins; otherwise every cell gets the constant plus a
                // multiplier derived from its own area.
                if (hb.Multiplier > 0.0f)
                    SetAHOMultiplier(cell, hb.Multiplier);
                else
                    SetAHO(cell, hb.Constant);
            }
        }

        /// <summary>
        /// Fills both vertical maps uniformly with the constant viscosity and diffusivity,
        /// overwriting any per-cell values.
        /// </summary>
        public void RebuildBackgroundAVOABOMaps()
        {
            TurbulenceVerticalBackground vb = ControlData.Turbulence.Vertical.Background;
            int LC = m_model.Grid.Cells.Count;
            if (MapAVO == null || MapAVO.Length != LC)
                MapAVO = new float[LC];
            if (MapABO == null || MapABO.Length != LC)
                MapABO = new float[LC];
            for (int ic = 0; ic < LC; ++ic)
            {
                MapAVO[ic] = vb.ConstantViscosity;
                MapABO[ic] = vb.ConstantDiffusivity;
            }
        }


        /*  GOTM params verification
        */
        public ModelValidator.CheckEFDCDataResult CheckGOTMOptions()
        {
            // Checks run only when the vertical closure option is above 0, and GOTM must then be
            // set. Every parameter is checked even after one fails, so each zero value is logged,
            // and any failure turns the overall result into ERROR.
            ModelValidator.CheckEFDCDataResult checkresult = ModelValidator.CheckEFDCDataResult.OK;
            if (ControlData.Turbulence.Vertical.Closure.Option > 0)
            {

                ModelValidator.CheckEFDCDataResult Result = ModelValidator.CheckEFDCDataResult.OK;


                Result = QAGOTMParams(GOTM.Prandtl0_fix, "Turbulent Prandtl-number");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

                Result = QAGOTMParams(GOTM.k_min, "Minimum turbulent kinetic energy");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

                Result = QAGOTMParams(GOTM.eps_min, "Minimum dissipation rate");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

                Result = QAGOTMParams(GOTM.kb_min, "Minimum buoyancy variance");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

                Result = QAGOTMParams(GOTM.epsb_min, "Minimum buoyancy variance destruction rate");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

                Result = QAGOTMParams(GOTM.minimum_surface_roughness, "Minimum surface roughness");
                if (Result != ModelValidator.CheckEFDCDataResult.OK)
                    checkresult = ModelValidator.CheckEFDCDataResult.ERROR;

            }

            return (checkresult);
        }

        /*  Check GOTM params for equal 0
        */
        public ModelValidator.CheckEFDCDataResult QAGOTMParams(double value, string ParName)
        {
            // Only an exact zero fails; negative or very small values pass.
            if (value == 0.0d)
            {
                LimitedLogger.Log(string.Format("Error: Bad {0}. The value should not be zero!", ParName));
                return ModelValidator.CheckEFDCDataResult.ERROR;
            }

            return ModelValidator.CheckEFDCDataResult.OK;
        }
    }
}
