/*
 * Reads phytoplankton (biota) concentrations from saved water-quality output, or from initial
 * conditions at the first time index, and converts them to the unit option chosen in a request.
 * Reading goes through GetValues or GetCellValues. These choose a per-class layout (GetData103,
 * using each class's own ratios) or a fixed-group layout (GetData102, using module-wide
 * carbon-to-chlorophyll ratios), depending on IsVer103. GetClassValues then keeps one class, or
 * sums classes with mobility_flag 1 or 0, and vertical aggregation reduces layers where requested.
 * The HF methods do the same for one cell read from a high-frequency file. The UnitOption field is
 * shared state: a request-taking method must set it before values are read, or conversion uses
 * whatever option was last stored.
 */
using System;
using System.IO;
using System.Linq;


using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class Biota : WaterQuality
    {
        /// <summary>
        /// Read only by ConvertByUnitOption. It is written from request.WQOption by ApplyRequest,
        /// GetVerticallyAggregatedValues, GetLayeredValues and both time-series methods; GetValues
        /// and GetCellValues do not set it themselves.
        /// </summary>
        protected WQBioUnitOptions UnitOption;

        /// <summary>
        /// Leaves name, units and class count to the base class, so a caller using this constructor
        /// must set them.
        /// </summary>
        public Biota(Model model, Parameters parId): base (model, parId)
        {

        }
        /// <summary>
        /// Default units are carbon mass per litre, with both entries of the pair the same.
        /// </summary>
        public Biota(Model model): base(model, Parameters.Biota)
        {
            Name = "Concentration";
            Desc = "Concentration";
            Abbr = "Biota";
            m_editable = true;
            m_units = new Units[] { new UnitCarbonMilligramPerLiter(), new UnitCarbonMilligramPerLiter() };
            // m_NC sizes and bounds every per-class loop below; it is 0 when the model has no
            // phytoplankton submodule or class list.
            m_NC = m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null ? m_model.WQModule.SubModules.Phyto.Classes.Count : 0;
        }

        /// <summary>
        /// Converts one stored value using UnitOption. Per-litre chlorophyll divides by the
        /// carbon-to-chlorophyll ratio: 2.0 with ratio 50 gives 0.04. The per-area options multiply
        /// by the layer thickness: g C per m2 with 2.0 and thickness 1.5 gives 3.0. Biomass per
        /// area also multiplies by carbonToBiomass: 2.0 × 0.5 × 1.5 gives 1.5. Option 0 and any
        /// unlisted value return the input unchanged.
        /// </summary>
        protected float ConvertByUnitOption(float value, float thickness, float carbonToChla= 1.0f, float carbonToBiomass = 1.0f)
        {
            switch (UnitOption)
            {
                case WQBioUnitOptions.ug_Chla_Per_L:
                    // A zero ratio would divide by zero, so the per-litre case returns the value
                    // unconverted.
                    if (carbonToChla == 0.0f) return value;
                    return value / carbonToChla;
                case WQBioUnitOptions.mg_Chla_Per_m2:
                    // A zero ratio makes the per-area chlorophyll case return 0 rather than the
                    // unconverted value.
                    if (carbonToChla == 0.0f) return 0.0f;
                    return value / carbonToChla * thickness;
                case WQBioUnitOptions.g_C_Per_m2:
                    return value * thickness;
                case WQBioUnitOptions.g_Biomass_Per_m2:
                    return value * carbonToBiomass* thickness;
                default: return value;
            }
        }
        /// <summary>
        /// The base request handling runs first; UnitOption is then taken from the request so later
        /// reads convert with it.
        /// </summary>
        internal protected override FieldRequest ApplyRequest(FieldRequest request)
        {
            var fieldOpts = base.ApplyRequest(request);
            UnitOption = (WQBioUnitOptions)request.WQOption;
            return fieldOpts;
        }
        /// <summary>
        /// The name carries the class label and layer suffix, and the units abbreviation comes from
        /// the first entry of the pair. The null check covers the default branch of GetUnits, which
        /// leaves units null.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            GetUnits((WQBioUnitOptions)request.WQOption, out var units);
            var description = base.Describe(request) with
            {
                Name = GetLyrName(m_model, request, false, true),
                Units = units != null ? units[0].Abbr : null
            };
            return description;
        }
        /// <summary>
        /// Joins the layer name from GetLyrName (with its layer suffix) to the unit prefix of the
        /// first unit. The prefix stays empty if GetUnits yields nothing.
        /// </summary>
        public static string NameWithUnit(WQBioUnitOptions unitOpt, Model model, FieldRequest lyrOpts, bool isLegend = false)
        {
            string unitPrefix = "";
            Units[] u = null;
            GetUnits(unitOpt, out u);
            if (u != null)
            {
                unitPrefix = u[0].AsPrefix();
            }
            string rtnStr =$"{GetLyrName(model, lyrOpts, isLegend, true)}{unitPrefix}";
            return rtnStr;
        }
        /// <summary>
        /// Returns only the unit prefix for the option. The model and class arguments do not affect
        /// the result.
        /// </summary>
        public static string GetUnitAsPrefix(WQBioUnitOptions unitOpt, Model model, int clsOpt)
        {
            string unitPrefix = "";
            Units[] u = null;
            GetUnits(unitOpt, out u);
            if (u != null)
            {
                unitPrefix = u[0].AsPrefix();
            }
            return unitPrefix;
        }
        /// <summary>
        /// Produces one value per cell for each class by reducing each cell's layer profile. Dry
        /// cells, whose depth is at or below HOFF, become NaN. A positive ClassOption gives a
        /// single-row result for that class. Any other option aggregates every class and then
        /// combines them through GetClassValues. Any exception makes the method return null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            try
            {
                var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellList, false, false);
                // Set before GetValues so that the conversion inside it uses this request's unit
                // option.
                UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
                float[] elevation = null;
                // Only layer option -3 reads this time step's bottom elevation; every other option
                // falls back to the cell's stored BELV below.
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    elevation = m_model.Results.GetBottomElevation(time, timeIdx, cellList);
                }
                // The depth above was fetched with the index as passed in; only the value read
                // uses the normalised index.
                timeIdx = GetTimeIdx(time, timeIdx);
                var values = GetValues(time, timeIdx, cellList);
                if (values == null) return null;
                int nPt;
                int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
                float sum = 0.0F;
                float[][] results = new float[m_NC][];
                if (lyrOpts.ClassOption > 0)
                {
                    // ClassOption counts classes from one, so option 2 reads values[1].
                    var j = lyrOpts.ClassOption - 1;
                    var phyto = m_model.WQModule.SubModules.Phyto;
                    var cl = phyto.Classes[j];
                    results = new float[1][];
                    results[0] = new float[nC];
                    for (int n = 0; n < nC; n++)
                    {
                        nPt = cellList == null ? n : cellList[n];
                        var c = m_model.Grid.Cells[nPt];
                        var dpth = (depth != null) ? depth[n] : c.Depth;
                        var lLayer = (elevation != null) ? elevation[n] : c.BELV;
                        sum = 0;
                        // With one layer the stored value is used directly. With more layers,
                        // AggregationWCbyCell reduces the profile and the first element of its
                        // result is kept.
                        if (m_NK == 1)
                        {
                            // The NaN test applies only when a depth array exists; with no depth,
                            // the cell's stored Depth is used and no dry check is made.
                            results[0][n] = (depth != null && depth[n] <= m_model.HOFF) ? float.NaN : values[j][n][0];
                        }
                        else
                        {
                            results[0][n] = (depth != null && depth[n] <= m_model.HOFF) ? float.NaN:VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), values[j][n], dpth, lLayer, lyrOpts.LegacyLevel())[0];
                        }
                    }
                    return results;
                }
                else
                {
                    results = new float[m_NC][];
                    for (int j = 0; j < m_NC; j++)
                    {
                        results[j] = new float[nC];
                        var phyto = m_model.WQModule.SubModules.Phyto;
                        var cl = phyto.Classes[j];
                        for (int n = 0; n < nC; n++)
                        {
                            nPt = cellList == null ? n : cellList[n];
                            var c = m_model.Grid.Cells[nPt];
                            var dpth = (depth != null) ? depth[n] : c.Depth;
                            var lLayer = (elevation != null) ? elevation[n] : c.BELV;
                            sum = 0;
                            if (m_NK == 1)
                            {
                                results[j][n] = (depth != null && depth[n] <= m_model.HOFF) ? float.NaN : values[j][n][0];
                            }
                            else
                            {
                                results[j][n] = (depth != null && depth[n] <= m_model.HOFF) ? float.NaN : VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), values[j][n], dpth, lLayer, lyrOpts.LegacyLevel())[0];
                            }
                        }
                    }
                    // ClassOption 0 sums mobile classes and -1 sums attached ones; the result is a
                    // single row per cell.
                    return GetClassValues(results, lyrOpts.ClassOption, cellList);
                }
            }
            catch (Exception)
            {
                return null;
            }        
        }
        /// <summary>
        /// Builds a label from the class option: 0 is total phytoplankton, -1 is total attached,
        /// and a positive option names that class (option 3 gives Classes[2].Name). The "Biota:
        /// Concentration: " prefix is dropped for legends. The layer name is appended only when
        /// uselyr is true. Options below -1, or beyond the class count, give just the layer suffix.
        /// </summary>
        public static string GetLyrName(Model model, FieldRequest lyrOpts, bool isLegend = false, bool uselyr =false)
        {
            string rs = "", name = isLegend ? "" : "Biota: Concentration: ", lyrname = null;

            if (uselyr)
                lyrname = VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), model.Grid.KC, lyrOpts.LegacyLevel());
            else
                lyrname = "";
            // Converts the one-based option to a list index; non-positive options map to 0 but are
            // handled by their own branches.
            int c = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
            if (lyrOpts.ClassOption == 0)
            {
                rs = $"{name}Total Phytoplankton";
            }
            else if (lyrOpts.ClassOption == -1)
            {
                rs = $"{name}Total Attached";
            }
            else if (c < model.WQModule.SubModules.Phyto.Classes.Count)
            {
                rs = $"{name}";
                rs += model.WQModule.SubModules.Phyto.Classes[c].Name;
            }
            return rs + lyrname;
        }
        /// <summary>
        /// Returns a two-entry unit array for the option, with both entries the same. An option
        /// outside the range checked by IsBetween is reset to 0, which selects carbon mass per
        /// litre.
        /// </summary>
        public static void GetUnits(WQBioUnitOptions UnitOption, out Units[] units)
        {
            units = null;
            if (!MathHelpers.IsBetween((int)UnitOption, 0, 4))
            {
                UnitOption = 0;
            }
            switch (UnitOption)
            {

                case 0:
                    units = new Units[] {  new UnitCarbonMilligramPerLiter(), new UnitCarbonMilligramPerLiter() };
                    break;
                case WQBioUnitOptions.ug_Chla_Per_L:
                    units = new Units[] { new UnitMicrogramChlaPerLiter(), new UnitMicrogramChlaPerLiter() };
                    break;
                case WQBioUnitOptions.mg_Chla_Per_m2:
                    units = new Units[] { new UnitMilligramChlaPerSquareMeter(), new UnitMilligramChlaPerSquareMeter() };
                    break;
                case WQBioUnitOptions.g_C_Per_m2:
                    units = new Units[] { new GramCarbonPerSquareMeter(), new GramCarbonPerSquareMeter() };
                    break;
                case WQBioUnitOptions.g_Biomass_Per_m2:
                    units = new Units[] { new GramBiomassPerSquareMeter(), new GramBiomassPerSquareMeter() };
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The depth array feeds the layer thickness used by the per-area conversions. The version
        /// check chooses how the raw arrays are laid out by class.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] results =null;
            float[][][] data = null;
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellList, false, false);
            if (IsVer103())
            {
                data = GetValuesOutput(time, timeIdx, cellList);
                results = GetData103(data, depth, cellList);
            }
            else
            {
                data = GetValuesOutput(time, timeIdx, cellList);
                results = GetData102(data, depth, cellList);
            }
            return results;
        }
        /// <summary>
        /// Converts the fixed layout: four groups, indexed [group][cell][layer], each using its own
        /// module ratio (CChlc, CChld, CChlg, CChlm). The biomass factor is 1, so biomass per area
        /// equals carbon per area here. Groups missing from data stay zero. Thickness is depth
        /// times the layer fraction: depth 4 with DZC 0.25 gives 1.
        /// </summary>
        public virtual float[][][] GetData102(float[][][] data, float[] depth, int[] cellList = null)
        {
            if (data == null) return null;
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] results = ArrayResize.New<float>(4, nC, m_NK);
            for (int n = 0; n < nC; n++)
            {
                var nPt = cellList == null ? n : cellList[n];
                // Starts at the cell's bottom active layer, KL counted from one. Layers below it
                // keep the zero from allocation.
                for (int k = m_model.Grid.Cells[nPt].KL - 1; k < m_NK; k++)
                {
                    var thickness = depth[n] * m_model.Grid.Cells[nPt].DZC[k];
                    if (data.Length>0 && data[0] != null) results[0][n][k] = ConvertByUnitOption(data[0][n][k], thickness, carbonToChla: wq.CChlc, carbonToBiomass: 1.0f);
                    if (data.Length>1 && data[1] != null) results[1][n][k] = ConvertByUnitOption(data[1][n][k], thickness, carbonToChla: wq.CChld, carbonToBiomass: 1.0f);
                    if (data.Length>2 && data[2] != null) results[2][n][k] = ConvertByUnitOption(data[2][n][k], thickness, carbonToChla: wq.CChlg, carbonToBiomass: 1.0f);
                    if (data.Length>3 && data[3] != null) results[3][n][k] = ConvertByUnitOption(data[3][n][k], thickness, carbonToChla: wq.CChlm, carbonToBiomass: 1.0f);
                }
            }
            return results;
        }
        /// <summary>
        /// Converts the per-class layout for NALGAE classes, using each class's own
        /// carbon-to-chlorophyll and carbon-to-biomass ratios. This requires data and the class
        /// list to hold at least NALGAE entries.
        /// </summary>
        public virtual float[][][] GetData103(float[][][] data, float[] depth, int[] cellList = null)
        {
            if (data == null) return null;
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] results = ArrayResize.New<float>(m_model.NALGAE, nC, m_NK);
            for (int n = 0; n < nC; n++)
            {
                var nPt = cellList == null ? n : cellList[n];
                for (int k = m_model.Grid.Cells[nPt].KL - 1; k < m_NK; k++)
                {
                    var thickness = depth[n] * m_model.Grid.Cells[nPt].DZC[k];
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        var cl = m_model.WQModule.SubModules.Phyto.Classes[i];
                        results[i][n][k] = ConvertByUnitOption(data[i][n][k], thickness, carbonToChla: cl.carbon_to_chla_ratio, carbonToBiomass: cl.carbon_to_biomass_ratio);
                    }

                }
            }
            return results;
        }
        /// <summary>
        /// Returns raw, unconverted arrays. A positive normalised time index reads saved output;
        /// index 0 or below reads the water-quality initial conditions.
        /// </summary>
        public float[][][] GetValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] results = null;
            float[][][] data = null;

            timeIdx = GetTimeIdx(time, timeIdx);

            // Refreshes the shared savewq field as a side effect; later reads in the base class
            // may depend on it.
            savewq=IndexWQSaved(timeIdx != 0 ? 1:0);

            if (timeIdx > 0)
            {
                data = m_out.ReadData(Parameters.Biota, timeIdx, cellList);
            }
            else
            {
                data = GetWQIC(Parameters.Biota, cellList);
            }
            return data;
        }
        /// <summary>
        /// Reads a single cell from the high-frequency file for sub-output isub and returns null
        /// when that file does not exist. Cell IDs count from one, so the list index is ID - 1. A
        /// reader is created here only when none was passed and the prefix is the water-quality
        /// one.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] results = null;
            float[][] data = null;

            int[] cellList = new int[1];
            cellList[0] = cell.ID -1;

            var filePath = GetFileNameHF(isub);
            if (File.Exists(filePath) == false)
            {
                return null;
            }
            if (outputHF == null && m_prefixNameHF == "HFRE_WQ_")
            {
                outputHF = new OutputHF_WQ(m_model, filePath);
            }
            // The file is closed at the end only if this call opened it, so a caller's open reader
            // stays open.
            bool openedHF = outputHF.IsOpened;
            if (!openedHF)
            {
                outputHF.Open(filePath, true);
            }
            var depth = m_model.Results.GetWaterDepthHF(time, timeIdx, isub, nPts, iPt, outputHF, cell);
            if (IsVer103())
            {
                data = GetValuesHFOutput(time, timeIdx, nPts, iPt, outputHF, cell);
                results = GetDataHF103(data, depth, cell);
            }
            else
            {
                data = GetValuesHFOutput(time, timeIdx, nPts, iPt, outputHF, cell);
                // The fixed-layout converter expects an array of depths, so the single depth is
                // wrapped.
                results = GetDataHF102(data, new float[] { depth }, cellList);
            }
            if (!openedHF)
            {
                outputHF.Close();
            }
            return results;
        }
        /// <summary>
        /// Single-cell form of the fixed layout: three groups by layer, converted with CChlc, CChld
        /// and CChlg. Index n stays 0 because only one depth is supplied.
        /// </summary>
        public virtual float[][] GetDataHF102(float[][] data, float[] depth, int[] cellList = null)
        {
            if (data == null) return null;
            WaterQualityModule wq = m_model.WQModule;
            float[][] results = ArrayResize.New<float>(3, m_NK);
            int n = 0;
            int nPt = cellList == null ? 0 : cellList[0];
            for (int k = m_model.Grid.Cells[nPt].KL - 1; k < m_NK; k++)
            {
                var thickness = depth[n] * m_model.Grid.Cells[nPt].DZC[k];
                if (data.Length >0 && data[0] != null) results[0][k] = ConvertByUnitOption(data[0][k], thickness, carbonToChla: wq.CChlc, carbonToBiomass: 1.0f);
                if (data.Length > 1 && data[1] != null) results[1][k] = ConvertByUnitOption(data[1][k], thickness, carbonToChla: wq.CChld, carbonToBiomass: 1.0f);
                if (data.Length > 2 && data[2] != null) results[2][k] = ConvertByUnitOption(data[2][k], thickness, carbonToChla: wq.CChlg, carbonToBiomass: 1.0f);
            }
            return results;
        }
        /// <summary>
        /// Single-cell per-class conversion. If data holds fewer than NALGAE arrays, every layer is
        /// skipped and the results stay zero.
        /// </summary>
        public virtual float[][] GetDataHF103(float[][] data, float depth, Cell cell)
        {
            if (data == null) return null;
            WaterQualityModule wq = m_model.WQModule;
            float[][] results = ArrayResize.New<float>(m_model.NALGAE, m_NK);
            for (int k = cell.KL - 1; k < m_NK; k++)
            {
                if (data.Length >= m_model.NALGAE)
                {
                    var thickness = depth * cell.DZC[k];
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        var cl = m_model.WQModule.SubModules.Phyto.Classes[i];
                        results[i][k] = ConvertByUnitOption(data[i][k], thickness, carbonToChla: cl.carbon_to_chla_ratio, carbonToBiomass: cl.carbon_to_biomass_ratio);
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Returns raw single-cell profiles by class. Unlike GetValuesOutput, the time index is not
        /// normalised here.
        /// </summary>
        public float[][] GetValuesHFOutput(double time, int timeIdx, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule wq = m_model.WQModule;
            float[][] results = null;
            float[][][] data = null;
            float[][] static_data = null;

            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);

            int[] cellList = new int[1];
            cellList[0] = cell.ID - 1;

            // Index 0 still reads the HF file when the time is after the run start; for example,
            // time equal to StartTime with index 0 falls through to initial conditions.
            if (timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                results = outputHF.ReadDataHF(Parameters.Biota, timeIdx, nPts, iPt, cell);
            }
            else
            {
                data = GetWQIC(Parameters.Biota, cellList);
                if (data != null && data.Length > 0)
                {
                    // Initial conditions come as [class][cell][layer]; only the one requested
                    // cell's profile is kept per class. A class with an empty array is left null.
                    results = new float[data.Length][];
                    for (int i = 0; i < data.Length; i++)
                    {
                        if (data[i].Length > 0)
                        {
                            results[i] = data[i][0];
                        }
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Same flow as GetValues, but the raw read uses GetCellValuesOutput.
        /// </summary>
        public override float[][][] GetCellValues(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] results = null;
            float[][][] data = null;

            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellList, false, false);
            if (IsVer103())
            {
                data = GetCellValuesOutput(time, timeIdx, cellList);
                results = GetData103(data, depth, cellList);
            }
            else
            {
                data = GetCellValuesOutput(time, timeIdx, cellList);
                results = GetData102(data, depth, cellList);
            }
            return results;
        }
        /// <summary>
        /// Same as GetValuesOutput, except the time index is used as passed, without GetTimeIdx.
        /// </summary>
        public float[][][] GetCellValuesOutput(double time, int timeIdx, int[] cellList = null)
        {
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule wq = m_model.WQModule;
            float[][][] results = null;
            float[][][] data = null;

            savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);

            if (timeIdx > 0)
            {
                data = m_out.ReadData(Parameters.Biota, timeIdx, cellList);
            }
            else
            {
                data = GetWQIC(Parameters.Biota, cellList);
            }
            return data;
        }

        /// <summary>
        /// Returns a [cell][layer] array for the requested class option, after setting UnitOption.
        /// A cell subset goes through GetCellValues and the full grid through GetValues.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            var nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float sum = 0.0F;
            float[][][] values = null;
            UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
            if (cellList != null)
            {
                values = GetCellValues(time, timeIdx, cellList);
            }
            else
            {

                values = GetValues(time, timeIdx, cellList);
            }
            if (values == null) return null;
            // With a single class its profile is returned as is, whatever ClassOption says.
            if (m_NC == 1) return values[0];
            if (values == null || lyrOpts.ClassOption < -1 || lyrOpts.ClassOption > m_NC) return null;
            // The three-dimensional overload returns one row of [cell][layer]; that row is the
            // result.
            return GetClassValues(values, lyrOpts.ClassOption, cellList)[0];
            
        }

        /// <summary>
        /// Combines per-class cell values ([class][cell]) into one row. A positive option shares
        /// that class's array, not a copy. Option 0 sums classes with mobility_flag 1 and -1 sums
        /// those with 0. A NaN in any counted class makes the cell NaN, since later additions keep
        /// NaN: 1.0, NaN and 2.0 give NaN.
        /// </summary>
        public override float[][] GetClassValues(float[][] values, int clsOpt, int[] cellList = null)
        {
            
            if (values == null || clsOpt < -1 || clsOpt > values.Length) return null;
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            int nK = values.Length;
            int n;
            float[][] results = ArrayResize.New<float>(1, nC);
            if (clsOpt > 0)
            {
                results[0] = values[clsOpt - 1];
            }
            else if (clsOpt == 0)
            {
                for (n = 0; n < nC; n++)
                {
                    results[0][n] = 0.0F;
                    int vcount = 0;
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null && 
                            values != null && j < values.Length && 
                            j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                            m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1)
                        {
                            if (!float.IsNaN(values[j][n]))
                            {
                                results[0][n] += values[j][n];
                                vcount++;
                            }
                            else
                                results[0][n] = float.NaN;

                        }
                    }
                }
            }
            else if (clsOpt == -1)
            {
                for (n = 0; n < nC; n++)
                {
                    results[0][n] = 0.0F;
                    int vcount = 0;
                    for (int j = 0; j < m_NC; j++)
                    {
                        if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                            values != null && j < values.Length && 
                            j < m_model.WQModule.SubModules.Phyto.Classes.Count &&
                            m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0)
                        {
                            if (!float.IsNaN(values[j][n]))
                            {
                                results[0][n] += values[j][n];
                                vcount++;
                            }
                            else
                                results[0][n] = float.NaN;
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Layered form: stores clsOpt in m_clsOpt and returns [1][cell][layer]. Unlike the
        /// two-dimensional overload, NaN entries are skipped, so 1.0, NaN and 2.0 give 3.0. An
        /// accepted option that no branch matches, such as -2, leaves zeros.
        /// </summary>
        public override float[][][] GetClassValues(float[][][] values, int clsOpt, int[] cellList = null)
        {
            if (values == null || clsOpt < -2 || clsOpt > this.m_NC) return null;
            m_clsOpt = clsOpt;
            int nC = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] results = ArrayResize.New<float>(1, nC, m_NK);

            var nPt = 0;
            Cell c = null;
            int nLayer;
            for (int n = 0; n < nC; n++)
            {
                nPt = cellList == null ? n : cellList[n];
                c = m_model.Grid.Cells[nPt];
                // A single-layer model always fills layer 0. Otherwise filling starts at the
                // bottom active layer and lower layers stay zero.
                if (m_NK == 1)
                {
                    nLayer = 0;
                }
                else
                {
                    nLayer = c.KL - 1;
                }
                for (int k = nLayer; k < m_NK; k++)
                {
                    results[0][n][k] = 0.0f;
                    if (clsOpt > 0 && clsOpt <= values.Length)
                    {
                        results[0][n][k] = values[clsOpt - 1][n][k];
                    }
                    else if (clsOpt == 0)
                    {
                        int vCount = 0;
                        for (int j = 0; j < this.m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && 
                                j < m_model.WQModule.SubModules.Phyto.Classes.Count && 
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 1 &&
                                !float.IsNaN(values[j][n][k]))
                            {
                                results[0][n][k] += values[j][n][k];
                                vCount++;
                            }

                        }
                    }
                    else if (clsOpt == -1)
                    {
                        int vCount = 0;
                        for (int j = 0; j < this.m_NC; j++)
                        {
                            if (m_model.WQModule.SubModules.Phyto != null && m_model.WQModule.SubModules.Phyto.Classes != null &&
                                values != null && j < values.Length && 
                                j < m_model.WQModule.SubModules.Phyto.Classes.Count && 
                                m_model.WQModule.SubModules.Phyto.Classes[j].mobility_flag == 0 &&
                                !float.IsNaN(values[j][n][k]))
                            {
                                results[0][n][k] += values[j][n][k];
                                vCount++;
                            }

                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Builds [cell][time][layer] for time indices timeIdxBegin to timeIdxEnd. Output files are
        /// opened if closed, and only those opened here are closed at the end. An escape request or
        /// a null read stops the loop and lowers timeIdxEnd through the ref to the last index
        /// loaded. Rows after the stop keep their allocated contents.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellList)
        {
            float[][][] results = null;
            UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
            double[] times = m_model.GetTimes(this.ID, false);
            // Clamps the end to the stored times: begin 5, end 20 and 11 times give end 10, so nT
            // is 6.
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            int nT = timeIdxEnd - timeIdxBegin + 1;
            int nC = cellList.Length,
            iPt, timeIdx;
            float[][][] fValues = new float[1][][];
            float[] depth = null;
            float[] elevation = null;
            ArrayResize.Resize3D(ref results, nC, nT, 3);
            float dpth,llayer;
            bool openedSTwQ = (m_out != null) ? m_out.IsOpened : false;
            if (m_out != null && !openedSTwQ) m_out.Open(false);
            OutputWS ws = m_model.Results.OutputWS;
            bool openedWS = ws != null && ws.IsOpened;
            if (ws != null && !openedWS) ws.Open(false);

            // Clears any earlier escape request and sizes the progress display before loading
            // starts.
            Utilities.isEscape = false;
            IODiagnostic.Instance.Reset(nT);
            double timeBegin, timeEnd;
            if (times != null)
            {
                timeIdxEnd = (timeIdxEnd >= times.Length) ? times.Length - 1 : timeIdxEnd;
            }
            timeBegin = 0;
            timeEnd = (times == null)? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            bool savewqIdx = false;
            for (int n = 0; n < nT; n++)
            {
                timeIdx = timeIdxBegin + n;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nT = n;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                timeBegin = (times == null)? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                // IndexWQSaved is queried only while savewq is still null, and no longer once a
                // query has been made at a positive index.
                if (savewq == null && !savewqIdx)
                {
                    savewq = IndexWQSaved(timeIdx != 0 ? 1 : 0);
                    savewqIdx = timeIdx > 0;
                }
                depth = m_model.Results.GetWaterDepth(timeBegin, timeIdx, cellList, false);
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    elevation = m_model.Results.GetBottomElevation(timeBegin, timeIdx, cellList);
                }
                // For the withdrawal average, layered values are read for the boundary-group
                // cells, reduced to one number, and written to layer 0 of every requested cell.
                if (lyrOpts.LegacyLayerOption() == -4) // Withdrew Avg
                {
                    var cells = BCGroup.GetBCCells(m_model);
                    var vals = GetLayeredValues(timeBegin, timeIdx, lyrOpts, cells);
                    float withdrewAve = this.GetValue_Withdrawal(m_model, timeBegin, this.BCGroup, timeIdx, vals);
                    if (vals == null)
                    {
                        nT = n;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }
                    for (int i = 0; i < nC; i++)
                    {
                        iPt = cellList == null ? i : cellList[i];
                        Cell c = m_model.Grid.Cells[iPt];
                        dpth = (depth != null) ? depth[i] : c.Depth;
                        results[i][n][0] = withdrewAve;
                        for (int k = 0; k < results[i][n].Length; k++)
                        {
                            if (dpth <= m_model.HOFF)
                            {
                                results[i][n][k] = float.NaN;
                            }

                        }
                    }
                }
                else
                {
                    fValues[0] = GetLayeredValues(timeBegin, timeIdx, lyrOpts, cellList);
                    if (fValues[0] == null)
                    {
                        nT = n;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }
                    for (int i = 0; i < nC; i++)
                    {
                        iPt = cellList == null ? i : cellList[i];
                        Cell c = m_model.Grid.Cells[iPt];
                        dpth = (depth != null) ? depth[i] : c.Depth;
                        // For salinity the first layer is used without aggregation. Otherwise each
                        // cell's profile is reduced using the layer option, depth and bottom
                        // level.
                        if (ID == Parameters.Salinity)
                        {
                            results[i][n][0] = fValues[0][i][0];
                        }
                        else
                        {
                            llayer = (elevation != null) ? elevation[i] : c.BELV;
                            results[i][n] = VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), fValues[0][i], dpth, llayer, lyrOpts.LegacyLevel());
                        }
                        // Reset evaporation cell values to NaN
                        for (int k = 0; k < results[i][n].Length; k++)
                        {
                            if (dpth <= m_model.HOFF)
                            {
                                results[i][n][k] = float.NaN;
                            }

                        }
                    }
                }
                // Reports progress with the current step's time against the last time being
                // loaded.
                IODiagnostic.Instance.UpdateProgress(nT, n, timeBegin, timeEnd, true);
            }

            // Closes only the readers this call opened, leaving ones already open for the caller.
            if (m_out != null && !openedSTwQ) m_out.Close();
            if (ws != null && !openedWS) ws.Close();
            return results;
        }
        /// <summary>
        /// Sets UnitOption before delegating, so conversions made through this class during the
        /// base call use the requested unit option.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts,
            Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            UnitOption = (WQBioUnitOptions)lyrOpts.WQOption;
            return base.GetTimeSeriesValuesHF(timeBegin, timeEnd, ref times, Tolerance, lyrOpts, cell, outputHF, outputHydHF);
        }
    }

}
