/*
 * Exposes the tracer module's classes as one multi-class water-column parameter. Initial
 * conditions are read, replaced and edited per class, and a class whose Icflag is 0 uses one
 * constant everywhere. For results, values from GetValues pass through GetData, which rescales
 * oil-and-grease classes stored in grams per square metre. GetLayeredValues then picks or sums
 * classes per layer, and GetVerticallyAggregatedValues collapses layers per cell. Class options in
 * requests are 1-based, and 0 means all classes, or the first class's name in descriptions.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Tracer class
    /// </summary>
    public class Dye : WaterColumn
    {
        public Dye(Model model) : base(model, EVRALIX.Common.Enums.Parameters.P1003_Dye)
        {
            Name = "Tracer";
            Desc = "Tracer";
            m_editable = true;
            Abbr = "";
            // The class count is captured once here. Layered and aggregated reads loop over m_NC,
            // while the initial-condition methods read ClassCount on every call.
            m_NC = m_model.TracerModule.ClassCount;
        }

        /// <summary>
        /// Builds a class x cell x layer array, where nCells is the whole grid (LC) when no cell
        /// list is given. A class with Icflag 0 gets its IcConstant in every cell and layer.
        /// Otherwise its stored IC table is used: whole for the full grid, or one row per listed
        /// cell. For example, cellIdx {4, 9} gives two rows, taken from grid cells 4 and 9 of that
        /// class.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {

            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var IC = ArrayResize.New<float>(m_model.TracerModule.ClassCount, nCells, m_model.Grid.KC);

            for (var iCls = 0; iCls < m_model.TracerModule.ClassCount; iCls++)
            {
                //For nCells
                if (m_model.TracerModule.Classes[iCls].InitialConditions.Icflag == 0)
                {
                    for (var ci = 0; ci < nCells; ci++)
                    {
                        for (var k = 0; k < m_model.Grid.KC; k++)
                            IC[iCls][ci][k] = m_model.TracerModule.Classes[iCls].InitialConditions.IcConstant;
                    }
                }
                else if (cellIdx == null)
                {
                    // A full-grid request takes the class's stored IC entry as the property
                    // returns it, and no copy is made here.
                    IC[iCls] = m_model.TracerModule.IC[iCls];                    
                }
                else
                {
                    for (var ci = 0; ci < nCells; ci++)
                    {
                        var cellIdx_ = cellIdx == null ? ci : cellIdx[ci];
                        // Rows are picked by grid index, so output row ci matches grid cell
                        // cellIdx[ci].
                        IC[iCls][ci] = m_model.TracerModule.IC[iCls][cellIdx_];
                    }
                }
            }

            return IC;
        }

        /// <summary>
        /// The outer index of values follows class order and must cover ClassCount entries. Only
        /// classes with a non-zero Icflag get new grid data. A constant-valued class ignores its
        /// slice, so it keeps its IcConstant.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            for (int iCls = 0; iCls < m_model.TracerModule.ClassCount; iCls++)
            {
                if (m_model.TracerModule.Classes[iCls].InitialConditions.Icflag != 0)
                    m_model.TracerModule.Classes[iCls].InitialConditions.Data = new GridData<float>(values[iCls]);
            }
        }

        /// <summary>
        /// Writes into the class's stored grid data, so InitialConditions.Data must already exist
        /// for that 0-based clsIdx. SetIC creates it for non-constant classes.
        /// </summary>
        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.TracerModule.Classes[clsIdx].InitialConditions.Data.Values[cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// classOption is 1-based. A value of 0 or below, a missing or disabled tracer module, or a
        /// number above ClassCount each give null. For example, classOption 2 returns the unit of
        /// Classes[1].
        /// </summary>
        public override Units ClassUnits(int classOption)
        {
            if (classOption <= 0|| m_model.TracerModule == null)
                return null;
            if (!m_model.TracerModule.Enabled)
                return null;
            if (classOption > m_model.TracerModule.ClassCount)
                return null;
            return m_model.TracerModule.Classes[classOption - 1].Unit as Units;
        }

        public override FieldData.FieldDescription Describe(FieldData.FieldRequest request)
        {
            var lyrOption = request.LegacyLayerOption();
            var levelPercent = request.LegacyLevel();
            var kl_AugmentedLayerName = VerticalAggregation.LayerName(lyrOption, m_model.Grid.KC, levelPercent);
            // ClassOption 0 (all classes) falls back to the first class's name. ClassUnits(0)
            // returns null, so no units are set in that case.
            var classOption = request.ClassOption > 0 ? request.ClassOption - 1 : 0;
            var units = ClassUnits(request.ClassOption);
            // The base description is copied with the class name plus the layer suffix from
            // VerticalAggregation, and the class's units.
            return base.Describe(request) with
            {
                Name = ((EVRALIX.Data.InputDataModels.BaseConstituentClass)m_model.TracerModule.Classes[classOption]).Name + kl_AugmentedLayerName,
                Units = units?.Abbr,
                DisplayUnits = units,
            };
        }

        public override FieldData.FieldDescription Describe3D(FieldData.FieldRequest request)
        {
            var classOption = request.ClassOption > 0 ? request.ClassOption - 1 : 0;
            // This guards the indexing below: an out-of-range class or a missing module returns
            // the base description unchanged.
            if (m_model.TracerModule == null || classOption >= m_model.TracerModule.ClassCount)
                return base.Describe3D(request); // Fallback
            var units = ClassUnits(request.ClassOption);
            return base.Describe3D(request) with
            {
                Name = ((EVRALIX.Data.InputDataModels.BaseConstituentClass)m_model.TracerModule.Classes[classOption]).Name,
                Units = units?.Abbr,
                DisplayUnits = units,
            };
        }

        /// <summary>
        /// Returns one row of m_NK layers per cell, or null when ClassOption is above the captured
        /// class count. A positive ClassOption copies that class. ClassOption 0 sums all classes
        /// and skips NaN, so two classes holding 1.5 and NaN give 1.5.
        /// </summary>
        public override float[][] GetLayeredValues(Double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC)
                return null;
            var values = GetValues(time, timeIdx, cellIdx);
            // Water depth is passed on to GetData, which needs it for the oil-and-grease mass
            // conversion.
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            values = GetData(lyrOpts, values, depth, cellIdx);
            int iC1;
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] values_ = null;
            Cell c;
            ArrayResize.Resize2D(ref values_, nCells, m_NK);
            if (values != null)
            {
                for (int ci = 0; ci < nCells; ci++)
                {
                    iC1 = cellIdx == null ? ci : cellIdx[ci];
                    c = m_model.Grid.Cells[iC1];
                    values_[ci] = new float[m_NK];
                    // The loop starts at the cell's bottom active layer, KL-1. Layers under it
                    // stay at the zeros of the new row.
                    for (int k = c.KL - 1; k < m_NK; k++)
                    {
                        //AllClasses, sum the value
                        if (lyrOpts.ClassOption > 0)
                            values_[ci][k] += values[lyrOpts.ClassOption - 1][ci][k];
                        else if (m_NC > 0)
                        {
                            values_[ci][k] = 0;
                            for (int iCls = 0; iCls < m_NC; iCls++)
                            {
                                if (float.IsNaN(values[iCls][ci][k]))
                                    continue;
                                values_[ci][k] += values[iCls][ci][k];
                            }
                        }
                        else if (!float.IsNaN(values[0][ci][k]))
                            values_[ci][k] += values[0][ci][k];
                    }
                }
                return values_;
            }
            return null;
        }

        /// <summary>
        /// Copies data into a newly allocated class x cell x m_NK array. An oil-and-grease class in
        /// grams per square metre is multiplied by the water depth times the bottom layer's dzc
        /// fraction, using the value from layer kl for each layer. For example, depth 2, dzc 0.25
        /// and a value of 10 give 5. When data is null, the allocated array is returned unfilled
        /// rather than null.
        /// </summary>
        public float[][][] GetData(FieldRequest lyrOpts, float[][][] data, float[] depth, int[] cellList = null)
        {
            var nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            float[][][] values = null;
            values = ArrayResize.New<float>(m_model.TracerModule.ClassCount, nCells, m_NK);
            for (int icell = 0; icell < nCells; icell++)
            {
                int iC = cellList == null ? icell : cellList[icell];
                var c = m_model.Grid.Cells[iC];
                var kl = c.KL - 1;
                // Cells without their own layer fractions use the grid-wide GlobalDzc set.
                var dzc = c.DZC ?? m_model.Grid.ControlData.GridVertical.GlobalDzc;
                // The depth read from results is used when given; otherwise the cell's stored
                // depth is used.
                var h = depth != null ? depth[icell] : c.Depth;
                var hdzc = h * dzc[kl];
                for (int k = kl; k < m_NK; k++)
                {
                    if (data != null)
                        for (int iCls = 0; iCls < m_model.TracerModule.ClassCount; iCls++)
                        {
                            if ((m_model.TracerModule.Classes[iCls].Type == DyeType.OilandGrease) && (m_model.TracerModule.Classes[iCls].Unit == DefaultDensityUnitGroup.GramPerSqrMeter))
                                values[iCls][icell][k] = (float)(data[iCls][icell][kl] * hdzc); // convert quantity to mass unit 
                            else
                                values[iCls][icell][k] = (float)data[iCls][icell][k];
                        }
                }
            }

            return values;
        }

        /// <summary>
        /// For each class and cell, layers are collapsed to one value with the request's legacy
        /// layer option and level. A cell whose depth is at or below HOFF becomes NaN. A
        /// single-layer grid uses layer 0 directly. The resulting class x cell table is then
        /// reduced by GetClassValues according to ClassOption.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(Double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            float[] BELV = null;
            // Bottom elevation is read from results only for legacy layer option -3. Otherwise
            // each cell's stored BELV is used.
            if (lyrOpts.LegacyLayerOption() == -3)
                BELV = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] values_ = GetValues(time, timeIdx, cellIdx);
            values_ = GetData(lyrOpts, values_, depth, cellIdx);
            if (values_ == null)
                return null;
            int iCell;
            var nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var values = new float[m_NC][];

            for (int parIdx = 0; parIdx < m_NC; parIdx++)
            {
                values[parIdx] = new float[nCells];
                for (int icell = 0; icell < nCells; icell++)
                {
                    iCell = cellIdx == null ? icell : cellIdx[icell];
                    var c = m_model.Grid.Cells[iCell];
                    float depth_ = depth != null ? depth[icell] : c.Depth;
                    float belv_ = BELV != null ? BELV[icell] : c.BELV;
                    if (m_NK == 1)
                        values[parIdx][icell] = (depth != null && depth[icell] <= m_model.HOFF) ? float.NaN : values_[parIdx][icell][0];
                    else
                        values[parIdx][icell] = (depth != null && depth[icell] <= m_model.HOFF) ? float.NaN :
                            VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), values_[parIdx][icell], depth_, belv_, lyrOpts.LegacyLevel())[0];
                }
            }
            return GetClassValues(values, lyrOpts.ClassOption, cellIdx);
        }
    }
}
