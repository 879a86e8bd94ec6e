/*
 * Reduces per-layer profiles to one value per cell, for the water column and for the sediment bed,
 * and builds the label suffixes that describe each reduction option. For the water column,
 * WaterColumnAggregationField runs AggregationWC once per time step. AggregationWC skips dry cells
 * and hands each column to ComputeVerticalAggregationByCell, which picks by option code a single
 * layer, the weighted average in ComputeCellResult, or the depth or elevation interpolators that
 * place layer midpoints through ZZMid. For the bed, the AggregationBed overloads and
 * AggregationBedByLayer dispatch to GetBedFixedDepth, GetFractionThickness and GetMassThickness,
 * and each of these first calls GetThickness to put thickness and values in one layer order. The
 * class keeps no fields, so every result depends only on the arguments.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using Sentry;
using System;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public static class VerticalAggregation
    {
        /// <summary>
        /// Maps a water-column option code to a label suffix, or to an empty string for codes it
        /// does not know. The layer and depth-average labels need KC other than 1, so with a single
        /// layer lyrOpt 1 yields "". For example, lyrOpt 3 with KC 5 gives " (Layer 3)". Codes -2
        /// and -8 both print level as a depth, parsed with a default of 0.
        /// </summary>
        public static string LayerName(int lyrOpt, int KC, object level)
        {
            try
            {
                // Any exception raised while building the text, such as level being null for the
                // depth and elevation codes, is caught and turns into an empty suffix.
                if (KC != 1 && lyrOpt > 0 && lyrOpt <= KC) return string.Format(" (Layer {0})", lyrOpt);
                else if (KC != 1 && lyrOpt == 0) return " (Depth Avg.)";
                else if (lyrOpt == -2) return string.Format(" (Depth {0} m)", Utilities.ParseFltSafe(level.ToString(), 0));
                else if (lyrOpt == -3) return string.Format(" (Elev. {0} m)", Utilities.ParseFltSafe(level.ToString(), 0));
                else if (lyrOpt == -4) return " (Flow Weighted)";
                else if (lyrOpt == -7) return " (Bottom Layer)";
                else if (lyrOpt == -8) return string.Format(" (Depth {0} m)", Utilities.ParseFltSafe(level.ToString(), 0));
            }
            catch { return ""; }
            return "";
        }

        /// <summary>
        /// Builds a full display name: an optional class prefix, the layer suffix from the overload
        /// above, and an all-classes tag. For example, clsOpt 2, lyrOpt 0 and KC 10 on a parameter
        /// outside EFDCArrays give "[2] name (Depth Avg.)". Bed_Load never gets a layer suffix, and
        /// noLayer suppresses it for every parameter.
        /// </summary>
        public static string LayerName(EVRALIX.EFDC.Parameter.Parameter par, int KC, int lyrOpt, object level, int clsOpt = -1, bool noLayer = false)
        {
            string varName = par.Name;

            if (clsOpt > 0)
            {
                // Parameters in the EFDCArrays group keep their bare name even when a class is
                // chosen.
                if (par.Group == Group.EFDCArrays) varName = par.Name;
                else varName = string.Format("[{0}] ", clsOpt) + par.Name;
            }

            if (!noLayer && par.ID != EVRALIX.EFDC.Parameters.Bed_Load) varName += LayerName(lyrOpt, KC, level);
            // The all-classes tag is added only when clsOpt is 0, the parameter has more than one
            // class and it is not in the Velocities group.
            if (clsOpt == 0 && par.Classes > 1 && par.Group != Group.Velocities) varName += " (All Classes)";

            return varName;
        }

        /// <summary>
        /// Linear interpolation at a height above the bed. Each band runs from one layer midpoint
        /// to the next, and layer thicknesses come from grid.DZCK multiplied by depth. A
        /// non-positive height gives NaN.
        /// </summary>
        public static float InterpolateVerticalProfile(Grid grid, Cell cell, float[] data, float depth, float height)
        {
            if (height <= 0)
            {
                return float.NaN;
            }
            // cell.KL is one-based, so L is the zero-based index of the lowest active layer.
            int L = cell.KL - 1;
            float bot = 0f;
            float top, newDepth;
            float dzc = grid.DZCK(cell.ID - 1, L, 1.0f);
            // up is the height of the lowest layer's midpoint. For example, depth 4 and a layer
            // fraction of 0.25 give 0.5 m.
            float up = (float)(bot + 0.5 * dzc * depth);
            if (height <= up)
            {
                newDepth = height / (up - bot);
                // Below the first midpoint, the value of data[L] is held, which matches the next
                // band at that midpoint.
                return data[L];
            }
            // Each pass moves the band up one layer, and its height is half the sum of the two
            // adjacent layer thicknesses. With fractions 0.25 and 0.25 and depth 4, the band runs
            // from 0.5 to 1.5. A height of 1.0 gives a ratio of 0.5, which is the mean of data[L]
            // and data[L+1].
            for (; L < grid.KC - 1; L++)
            {
                bot = up;
                dzc = grid.DZCK(cell.ID - 1, L, 1.0f);
                float dzcBot = grid.DZCK(cell.ID - 1, L + 1, 1.0f);
                up = (float)(bot + 0.5 * (dzc + dzcBot) * depth);
                if (height >= bot && height <= up)
                {
                    newDepth = (height - bot) / (up - bot);
                    return data[L] + newDepth * (data[L + 1] - data[L]);
                }
            }
            // Heights above the top midpoint return the top layer's value. The surface is not
            // checked, so heights above it do the same.
            return data[grid.KC - 1];
        }

        /// <summary>
        /// Interpolates at a distance below the water surface, which is how
        /// ComputeVerticalAggregationByCell calls it. A layer midpoint lies depth * (1 - ZZMid)
        /// below the surface. The result comes from two bracketing layers lBot and lTop and a ratio
        /// newDepth.
        /// </summary>
        public static float InterpolateDatabyDepth(Grid grid, Cell cell, float[] data, float depth, float height)
        {
            float topDepth = 0; float botDepth; float newDepth = 0;
            int L = 0;
            int lBot, lTop;
            int KC = grid.KC;

            //find layer with elevations below and above, choose bottom to be equal
            for (L = KC - 1; L >= cell.KL - 1; L--)
            {
                // The search runs from the top layer down and stops at the first layer whose
                // midpoint is at or below the requested depth. If no midpoint is that deep, L ends
                // one below the bottom active layer.
                topDepth = depth * (1 - ZZMid(cell, L, KC));
                if (height <= topDepth) break;
            }

            //Below bottom
            if (height < 0)
            {
                // A negative requested depth gives NaN.
                return float.NaN; //bottom layer.
            }

            //Above top
            if (L < cell.KL - 1)
            {
                // This branch means the target is deeper than the bottom layer's midpoint. Past
                // the full water depth the result is NaN.
                if (height > depth)
                {
                    return float.NaN; //top layer
                }
                else
                {
                    if (KC > 1)
                    {
                        lBot = cell.KL - 1;
                        lTop = cell.KL;
                        // Here topDepth is the deeper bottom midpoint and botDepth the shallower
                        // one above it, so the ratio is negative. Take depth 4 and two half
                        // layers: topDepth is 3 and botDepth is 1, and a target of 3.5 gives
                        // -0.25. The result then continues the trend from the upper layer through
                        // the bottom layer, and Math.Min only caps the ratio at 1.
                        topDepth = depth * (1 - ZZMid(cell, lBot, KC));
                        botDepth = depth * (1 - ZZMid(cell, lTop, KC));
                        if (botDepth - topDepth != 0)
                        {
                            newDepth = (height - topDepth) / (botDepth - topDepth);
                            newDepth = Math.Min(newDepth, 1.0f);
                        }
                        else newDepth = 1;
                    }
                    else
                    {
                        // With a single layer, lBot and lTop are both 0 and the ratio is 1, so the
                        // only layer's value comes back.
                        lBot = 0; lTop = 0;
                        topDepth = depth;
                        botDepth = depth;
                        newDepth = 1.0f;
                    }
                }
            }
            else if (KC == 1)
            {
                // A single layer with the target above its midpoint also returns data[0]
                // unchanged.
                lBot = 0; lTop = 0;
                topDepth = depth;
                botDepth = depth;
                newDepth = 1.0f;
            }
            else
            {
                // Stopping at the top layer means the target lies between the surface and the top
                // midpoint. The last two layers are then used, and the ratio exceeds 1. Take depth
                // 4 and two half layers: 0.5 m below the surface gives (0.5-3)/(1-3) = 1.25.
                if (L == KC - 1)
                {
                    lBot = KC - 2;
                    lTop = KC - 1;
                }
                else
                {
                    // Normal bracket: layer L's midpoint is at or below the target and layer L+1's
                    // is above it. Take depth 8 and four quarter layers, whose midpoints lie 7, 5,
                    // 3 and 1 m deep. A target of 4 stops at L 1, and the ratio is (4-5)/(3-5) =
                    // 0.5.
                    lBot = L;
                    lTop = L + 1;
                }
                topDepth = depth * (1 - ZZMid(cell, lBot, KC));
                botDepth = depth * (1 - ZZMid(cell, lTop, KC));
                // When the two midpoints coincide, the ratio is set to 1 to avoid dividing by
                // zero. If lTop lies past the end of data, the value of lBot alone is returned,
                // and NaN is returned when lBot is past the end too.
                if (botDepth - topDepth != 0) newDepth = (height - topDepth) / (botDepth - topDepth);
                else newDepth = 1;
            }

            //Do the calc.
            if (lTop < data.Length) return data[lBot] + newDepth * (data[lTop] - data[lBot]);
            else if (lBot < data.Length) return data[lBot];
            else return float.NaN;
        }

        /// <summary>
        /// Interpolates at an absolute elevation. A layer midpoint sits at botElev + depth * ZZMid.
        /// The bracketing rules mirror InterpolateDatabyDepth but search upward from the bottom
        /// layer.
        /// </summary>
        public static float InterpolateDatabyElevation(Grid grid, Cell cell, float[] data, float botElev, float depth, float height)
        {
            float topDepth = 0; float botDepth; float newDepth;
            int L = 0;
            int lBot, lTop;
            int KC = grid.KC;

            //find layer with elevations below and above, choose bottom to be equal
            for (L = cell.KL - 1; L < KC; L++)
            {
                // The search stops at the first layer whose midpoint is strictly above the target.
                // It ends with L equal to KC when the target is at or above the top midpoint.
                topDepth = botElev + depth * ZZMid(cell, L, KC);
                if (height < topDepth) break;
            }

            //Above top
            if (L >= KC)
            {
                // When the target is above the top midpoint, NaN is returned above the water
                // surface. Below the surface, the last two layers are used with a ratio of 1 or
                // more, which carries the trend past the top layer.
                if (height > botElev + depth)
                {
                    return float.NaN; //top layer
                }
                else
                {
                    lBot = KC - 2; lTop = KC - 1;
                    topDepth = botElev + depth * ZZMid(cell, lBot, KC);
                    botDepth = botElev + depth * ZZMid(cell, lTop, KC);
                    if (botDepth - topDepth != 0) newDepth = (height - topDepth) / (botDepth - topDepth);
                    else newDepth = 1;
                }
            }
            //Below bottom
            else if (L == cell.KL - 1)
            {
                // Stopping at the bottom layer means the target is below its midpoint. A target
                // below botElev gives NaN.
                if (height < botElev)
                {
                    return float.NaN; //bottom layer.
                }
                else
                {
                    if (KC > 1)
                    {
                        lBot = cell.KL - 1;
                        lTop = cell.KL;
                        // Here the target lies below topDepth, so the ratio is negative and the
                        // value continues the trend downward past the bottom layer; Math.Min caps
                        // it at 1.
                        topDepth = botElev + depth * ZZMid(cell, lBot, KC);
                        botDepth = botElev + depth * ZZMid(cell, lTop, KC);
                        if (botDepth - topDepth != 0)
                        {
                            newDepth = (height - topDepth) / (botDepth - topDepth);
                            newDepth = Math.Min(newDepth, 1.0f);
                        }
                        else newDepth = 1;
                    }
                    else
                    {
                        lBot = cell.KL - 1;
                        lTop = cell.KL - 1;
                        topDepth = botElev + depth;
                        botDepth = botElev + depth;
                        newDepth = 1;
                    }
                }
            }
            else if (KC == 1)
            {
                // For a single layer the target is at or above its midpoint, and data[0] is
                // returned.
                lBot = 0; lTop = 0;
                topDepth = botElev + depth;
                botDepth = botElev + depth;
                newDepth = 1.0f;
            }
            else
            {
                // Normal bracket between layers L-1 and L. Take botElev 10, depth 4, two half
                // layers and KL 1: the midpoints are at 11 and 13, an elevation of 12 stops at L
                // 1, and the ratio is 0.5.
                lBot = L - 1;
                lTop = L;
                topDepth = botElev + depth * ZZMid(cell, lBot, KC);
                botDepth = botElev + depth * ZZMid(cell, lTop, KC);
                if (botDepth - topDepth != 0) newDepth = (height - topDepth) / (botDepth - topDepth);
                else newDepth = 1;
            }

            //Do the calc.
            if (lTop < data.Length) return data[lBot] + newDepth * (data[lTop] - data[lBot]);
            else if (lBot < data.Length) return data[lBot];
            else return float.NaN;
        }

        /// <summary>
        /// Returns layer k's midpoint as a fraction of the column height above the bed. It adds the
        /// full DZC of layers from the bottom active layer up to k-1, then half of layer k. For
        /// example, DZC {0.2, 0.3, 0.5} with KL 1 and k 2 gives 0.75. Layers at or past kc add
        /// nothing, so a k of kc or more returns the sum of all layers.
        /// </summary>
        public static float ZZMid(Cell cell, int k, int kc)
        {
            float val = 0;
            float dz = 0;
            for (int l = cell.KL - 1; l < k; l++)
            {
                if (l < kc)
                {
                    dz = cell.DZC[l];
                    val += dz;
                }
            }
            if (k < kc)
            {
                dz = cell.DZC[k] / 2;
                val += dz;
            }
            return val;
        }

        /// <summary>
        /// Reduces one cell's profile according to lyrOpt and returns {value, min, max}, where
        /// entries that are not filled stay NaN. KC is taken from values.Length. dist is parsed as
        /// a depth or an elevation, depending on the code.
        /// </summary>
        public static float[] ComputeVerticalAggregationByCell(Model model, Cell cell, int lyrOpt, float[] values, float depth, float botElev, object dist)
        {
            var result = new float[] { float.NaN, float.NaN, float.NaN };
            int KC = values.Length; int KL = cell.KL - 1;
            // A single-layer profile is always read as layer 1, whatever option was asked for.
            if (KC == 1) lyrOpt = 1;

            //layer based
            if (lyrOpt > 0 && lyrOpt <= KC) { result[0] = lyrOpt < cell.KL ? float.NaN : values[lyrOpt - 1]; }

            //avg
            else if (lyrOpt == 0 || lyrOpt == -6)
            {
                // Options 0 and -6 both use the weighted average, which is the only path that
                // fills min and max as well.
                ComputeCellResult(model, cell.ID, values, KL, KC, result);
            }

            //depth
            else if (lyrOpt == -2)
            {
                // dep is the distance below the surface. The height check only demands that dep be
                // less than the water depth. dep itself is passed on, not the height.
                float dep = Utilities.ParseFlt(dist.ToString(), 0f);
                if (float.IsNaN(depth)) return result;
                float height = depth - dep;
                if (height <= 0) return result;
                result[0] = InterpolateDatabyDepth(model.Grid, cell, values, depth, dep);
            }

            //elevation
            else if (lyrOpt == -3)
            {
                // The elevation must be above botElev. The water depth only has to be a number
                // here; the surface check happens inside the interpolator.
                float elev = Utilities.ParseFlt(dist.ToString(), 0f);
                if (float.IsNaN(depth)) return result;
                float height = elev - botElev;
                if (height <= 0) return result;
                result[0] = InterpolateDatabyElevation(model.Grid, cell, values, botElev, depth, elev);
            }
            else if (lyrOpt == -4)
            {
                //distancenotset
            }
            else if (lyrOpt == -7)
            {
                // KL is zero-based, so this is the lowest active layer.
                result[0] = values[KL];
            }
            // all layers
            else if (lyrOpt == -5)
            {
                // Returns the caller's own array, of length KC, rather than a three-element
                // result.
                return values;
            }
            return result;
        }

        /// <summary>
        /// Writes {weighted sum, min, max} into result, using the grid.DZCK fractions as weights
        /// over layers KL through KC-2. The last layer gets weight 1 minus the weights already
        /// used, clamped at 0. The sum is not divided by the total weight afterwards.
        /// </summary>
        private static void ComputeCellResult(Model model, int cellId, float[] values, int KL, int KC, float[] result)
        {
            // A column with no layer at or above KL gives NaN in all three entries.
            if (KC <= KL)
            {
                result[0] = result[1] = result[2] = float.NaN;
                return;
            }

            double acc = 0;
            double ssac = 0;
            float minV = float.MaxValue;
            float maxV = float.MinValue;
            for (int L = KL; L < KC - 1; L++)
            {
                // NaN layers add neither weight nor value. Their share of the weight passes to the
                // last layer through the remainder.
                if (!float.IsNaN(values[L]))
                {
                    double dz = model.Grid.DZCK(cellId - 1, L, 1.0f);
                    acc += dz;
                    ssac += dz * values[L];
                    if (values[L] < minV)
                    {
                        minV = values[L];
                    }
                    if (values[L] > maxV)
                    {
                        maxV = values[L];
                    }
                }
            }

            int bottom = KC - 1;
            if (!float.IsNaN(values[bottom]))
            {
                // Take fractions 0.2, 0.3 and 0.5 with values 10, 20 and 30: the sum is 2 + 6 +
                // 0.5*30 = 23. If the middle layer is NaN, it is 2 + 0.8*30 = 26. If every layer
                // is NaN, min stays float.MaxValue and max stays float.MinValue.
                double rem = Math.Max(0, 1 - acc);
                ssac += rem * values[bottom];
                if (values[bottom] < minV)
                {
                    minV = values[bottom];
                }
                if (values[bottom] > maxV)
                {
                    maxV = values[bottom];
                }
            }

            result[0] = (float)ssac;
            result[1] = minV;
            result[2] = maxV;
        }

        /// <summary>
        /// Reduces every cell, or the cells listed in cellIdx, for one time step and keeps only
        /// element 0 of each cell's result. data, depth and botElev are indexed by position in the
        /// list, while Grid.Cells is indexed by the cell's index.
        /// </summary>
        public static float[] AggregationWC(Model model, int lyrOpt, float[][] data, float[] depth, float[] botElev, object level, int[] cellIdx = null)
        {
            if (data == null) return null;
            int LC = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            int KC = model.Grid.KC;
            float[] sat = new float[LC];
            float[] col = new float[KC];
            float dep, bot;
            for (int l = 0; l < LC; l++)
            {
                int idx = (cellIdx == null) ? l : cellIdx[l];
                // A fresh column per cell leaves layers below KL at 0, because only layers from KL
                // upward are copied.
                col = new float[KC];
                Cell c = model.Grid.Cells[idx];
                dep = depth == null ? float.NaN : depth[l];
                // A cell whose depth is at or below HOFF is dry and gets NaN. A null depth array
                // gives NaN depth, which fails this test, so the cell goes on to be reduced with
                // NaN depth.
                if (dep <= model.HOFF) { sat[l] = float.NaN; continue; }
                bot = botElev == null ? float.NaN : botElev[l];
                int KL = model.Grid.Cells[idx].KL - 1;
                for (int k = KL; k < KC; k++) col[k] = data[l][k];
                sat[l] = VerticalAggregation.ComputeVerticalAggregationByCell(model, c, lyrOpt, col, dep, bot, level)[0];
            }

            return sat;
        }

        /// <summary>
        /// Runs AggregationWC for each time slice of data[t]. The same depth and bottom arrays are
        /// used for every slice.
        /// </summary>
        public static float[][] WaterColumnAggregationField(Model model, int lyrOpt, float[][][] data, float[] depth, float[] bottom, object level, int[] cellIdx = null)
        {
            if (data == null) return null;
            int TC = data.Length;
            float[][] sat = new float[TC][];
            for (int t = 0; t < TC; t++)
            {
                sat[t] = VerticalAggregation.AggregationWC(model, lyrOpt, data[t], depth, bottom, level, cellIdx);
            }
            return sat;
        }

        /// <summary>
        /// Label suffix for sediment-bed options. The depth and thickness labels need dist to be
        /// non-null, and any other code gives "".
        /// </summary>
        public static string LayerBedName(int KB, int lyrOpt, object dist)
        {
            if (lyrOpt > 0 && lyrOpt <= KB) return string.Format(" (Layer {0})", lyrOpt);
            else if (lyrOpt == -3) return " (All Layers)";
            else if (lyrOpt == 0) return " (Averaged)";
            else if (lyrOpt == -2) return " (Top Layer)";
            else if (lyrOpt == -4) return " (Bottom Layer)";
            else if (lyrOpt == -6 && dist != null) return string.Format(" (Depth {0} m)", dist.ToString());
            else if (lyrOpt == -8 && dist != null) return string.Format(" (Thickness {0} m)", dist.ToString());
            else return "";
        }

        /// <summary>
        /// Builds a sediment-bed display name and may rewrite clsIdx for the caller. Bulk bed
        /// properties have clsIdx forced to -1 during naming and returned as 0. Bed_Change and
        /// Bed_Top also drop the layer suffix. The other listed IDs leave both values as they were.
        /// </summary>
        public static string SedimentLayerName(Model model, EVRALIX.EFDC.Parameter.Parameter par, int kb, int lyrOpt, ref int clsIdx, object dist, bool noLayer = false)
        {
            string varName = par.Name;
            switch (par.ID)
            {
                case Parameters.Bed_Change:
                case Parameters.Bed_Top:
                    clsIdx = -1; noLayer = true;
                    break;
                case Parameters.Bed_WetDensity:
                case Parameters.Bed_Porosity:
                case Parameters.Bed_D50:
                case Parameters.Bed_Thick:
                    clsIdx = -1;
                    break;
                case Parameters.Bed_Mass:
                case Parameters.Bed_MassSed:
                case Parameters.Bed_MassSnd:
                case Parameters.Bed_Frac:
                case Parameters.Bed_FracSed:
                case Parameters.Bed_FracSnd:
                case Parameters.Bed_Load:
                case Parameters.Bed_LoadVector:
                case Parameters.Bed_LoadX:
                case Parameters.Bed_LoadY:
                case Parameters.Bed_Toxics:
                case Parameters.Bed_Map:
                case Parameters.Bed_NetRate:
                case Parameters.Bed_ErosionRate:
                case Parameters.Bed_DepositionRate:
                case Parameters.Bed_ToxicLoad:
                case Parameters.Bed_TAU:
                case Parameters.Bed_DryDensity:
                case Parameters.Bed_LoadMass:
                case Parameters.Bed_LoadFlux:
                case Parameters.Bed_CoreZone:
                    break;
            }

            // Class 0 means total sediment. A positive class gets its number and name only when
            // IsBetween accepts it against 1 and the class count. Erosion and deposition rates
            // look it up among FastSettlingClasses, and every other parameter among Classes.
            if (clsIdx == 0)
                varName = par.Name + ", Total Sediments";
            else if (par.ID == Parameters.Bed_ErosionRate || par.ID == Parameters.Bed_DepositionRate)
            {
                if (Utilities.IsBetween(clsIdx, 1, model.SedimentModule.FastSettlingClasses.Count))
                    varName = par.Name + " #" + clsIdx.ToString() + " - " + model.SedimentModule.FastSettlingClasses[clsIdx - 1].Name;
            }
            else
            {
                if (Utilities.IsBetween(clsIdx, 1, model.SedimentModule.Classes.Count))
                    varName = par.Name + " #" + clsIdx.ToString() + " - " + model.SedimentModule.Classes[clsIdx - 1].Name;
            }
            // After this, bulk properties such as porosity report class 0 to the caller, whatever
            // class came in.
            if (clsIdx == -1) clsIdx = 0;
            varName += noLayer ? "" : LayerBedName(model.KB, lyrOpt, dist);
            return varName;
        }

        /// <summary>
        /// Builds a toxics display name from a phase code and sets units through the ref parameter.
        /// A toxOpt outside 0 to 5 leaves the name empty and units untouched. Class 0 appends the
        /// total, a positive class appends its name from ToxicModule.Classes, and a negative class
        /// adds nothing.
        /// </summary>
        public static string ToxicsLayerName(Model model, int toxOpt, int lyrOpt, int clsIdx, ref string units, object dist, bool noLayer = false)
        {
            string varName = "";
            if (toxOpt == 0)
            {
                varName = "Chemical Fate and Transport";
                units = "mg/kg";
            }
            else if (toxOpt == 1)
            {
                varName = "Dissolved";
                units = "µg/L";
            }
            else if (toxOpt == 2)
            {
                varName = "DOC Complexed";
                units = "µg/L";
            }
            else if (toxOpt == 3)
            {
                varName = "POC/SED Bound";
                units = "mg/kg";
            }
            else if (toxOpt == 4)
            {
                varName = "DOC";
                units = "mg/L";
            }
            else if (toxOpt == 5)
            {
                varName = "POC";
                units = "mg/L";
            }

            if (clsIdx == 0)
                varName += ", Total Chemical Fate and Transport";
            else if (clsIdx > 0)
                varName += ", T" + clsIdx.ToString() + " - " + model.ToxicModule.Classes[clsIdx - 1].Name;

            varName += noLayer ? "" : LayerBedName(model.KB, lyrOpt, dist);

            return varName;
        }

        //fixing mixed layering ordering
        public static float[] GetThickness(int NSEDFLUME, float[] thickness, ref float[] values)
        {
            // Returns a copy of thickness, so the caller's thickness array is never changed. When
            // NSEDFLUME is 0 or less, both the copy and values are reversed. values is reversed in
            // place, so index k then refers to the same layer in both arrays.
            float[] val = new float[thickness.Length];
            Array.Copy(thickness, val, thickness.Length);

            if (NSEDFLUME <= 0)
            {
                Array.Reverse(val);
                if (values != null)
                    Array.Reverse(values);
            }
            return val;
        }

        public static float[] GetBedValue(int NSEDFLUME, float[] thickness)
        {
            // Same copy and reversal rule as GetThickness, but for a single array, and the input
            // is never changed.
            float[] val = new float[thickness.Length];
            Array.Copy(thickness, val, thickness.Length);

            if (NSEDFLUME <= 0)
            {
                Array.Reverse(val);
            }
            return val;
        }

        /// <summary>
        /// Reduces bed data[t][c][k] to one value per time step and cell. Both data and thickness
        /// are indexed by position c, not by the cellIdx entry. Entries that no case writes stay at
        /// the array's default of 0. Any exception is reported and turns the whole result into
        /// null.
        /// </summary>
        public static float[][] AggregationBed(Model model, int lyrOpt, object level, int[] topLayer, float[][] thickness, float[][][] data, int[] cellIdx = null)
        {
            try
            {
                if (data == null) return null;
                int T = data.Length;
                int C = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
                if (C <= 0 || T <= 0) return null;
                // KB comes from the first cell's layer count, so every cell must have at least
                // that many layers.
                int KB = data[0][0].Length;
                float[] col = new float[KB];
                float[][] result = new float[T][];
                float dtop; bool noData = true;
                for (int t = 0; t < T; t++)
                {
                    result[t] = new float[C];
                    for (int c = 0; c < C; c++)
                    {
                        for (int k = 0; k < KB; k++) col[k] = data[t][c][k];
                        noData = true;
                        switch (lyrOpt)
                        {
                            case -3: //total 
                                result[t][c] = 0;
                                // The total adds every non-NaN layer and gives NaN only when all
                                // layers are NaN.
                                for (int l = 0; l < KB; l++) if (!float.IsNaN(col[l])) { result[t][c] += col[l]; noData = false; }
                                result[t][c] = noData ? float.NaN : result[t][c];
                                break;
                            case 0: //depth avg
                                dtop = 0;
                                // The thickness-weighted mean over non-NaN layers gives 0 when
                                // their thickness adds up to 0 or less, and NaN when every value
                                // is NaN.
                                for (int l = 0; l < KB; l++) if (!float.IsNaN(col[l])) { dtop += thickness[c][l]; result[t][c] += col[l] * thickness[c][l]; noData = false; }
                                if (dtop > 0) result[t][c] /= dtop;
                                else result[t][c] = 0;
                                result[t][c] = noData ? float.NaN : result[t][c];
                                break;
                            case -2: //top
                                // topLayer is one-based. When it points past KB or at a NaN,
                                // continue skips to the next cell and leaves 0 in the result.
                                if (topLayer[c] - 1 >= KB || float.IsNaN(col[topLayer[c] - 1])) continue;
                                result[t][c] = col[topLayer[c] - 1];
                                break;
                            case -6:
                                result[t][c] = GetBedFixedDepth(model.SedimentBed.NSEDFLUME, KB, thickness[c], col, level);
                                break;
                            case -7:
                                result[t][c] = GetFractionThickness(model.SedimentBed.NSEDFLUME, KB, thickness[c], col, level);
                                break;
                            case -8:
                                result[t][c] = GetMassThickness(model.SedimentBed.NSEDFLUME, KB, thickness[c], col, level);
                                break;
                            default:
                                //layer based
                                if (lyrOpt > 0 && lyrOpt <= KB) result[t][c] = col[lyrOpt - 1];
                                // A layer number outside 1 to KB, and any other code, leaves 0 in
                                // the result.
                                break;
                        }
                    }
                }
                return result;
            }
            catch (Exception exc)
            {
                ErrorHelpers.Instance.GenericErrorHandler(exc);
                SentrySdk.CaptureException(exc);
            }
            return null;
            
        }

        /// <summary>
        /// Accumulates layer values over the first dep metres of the reordered column. Layers that
        /// lie wholly inside add their full value, and the layer containing dep adds the share it
        /// covers. Values are not multiplied by thickness. An unparsable level, a non-positive
        /// level, null input or any exception gives NaN.
        /// </summary>
        private static float GetMassThickness(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
        {
            try
            {
                if (level == null) return float.NaN;
                if (thickness == null) return float.NaN;
                if (values == null) return float.NaN;

                float dep = Utilities.ParseFltSafe(level.ToString(), 0);

                if (dep <= 0) return float.NaN;

                float[] prof = new float[kb];
                float dtop = 0;
                var th = GetThickness(NSEDFLUME, thickness, ref values);
                for (int k = 0; k < kb; k++)
                {
                    // A NaN thickness leaves its cumulative depth at 0 and does not advance the
                    // running total.
                    if (float.IsNaN(th[k])) continue;
                    dtop += th[k];
                    prof[k] = dtop;
                }

                // Take thicknesses {0.1, 0.2, 0.3} and values {5, 10, 15}, so the cumulative
                // depths are 0.1, 0.3 and 0.6. A dep of 0.05 gives 0.5*5 = 2.5. A dep of 0.2 gives
                // 5 + 0.5*10 = 10. A dep past 0.6 adds all three layers.
                if (dep <= prof[0]) return dep / prof[0] * values[0];

                float val = 0;
                for (int k = 0; k < kb; k++)
                {
                    if (dep > prof[k])
                    {
                        val += values[k];
                    }
                    else
                    {
                        // This assumes k > 0. That holds because dep <= prof[0] already returned.
                        var f = (dep - prof[k - 1]) / (prof[k] - prof[k - 1]);
                        val += f * values[k];
                        break;
                    }
                }

                return val;
            }
            catch
            {
                return float.NaN;
            }
        }

        /// <summary>
        /// Thickness-weighted mean of values over the first dep metres of the reordered column. A
        /// dep beyond the column is divided by the column's total thickness instead of dep. Bad
        /// input or any exception gives NaN.
        /// </summary>
        public static float GetFractionThickness(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
        {
            try
            {
                if (level == null) return float.NaN;
                if (thickness == null) return float.NaN;
                if (values == null) return float.NaN;

                float dep = Utilities.ParseFltSafe(level.ToString(), 0);

                if (dep <= 0) return float.NaN;

                float[] prof = new float[kb];
                float dtop = 0;
                var th = GetThickness(NSEDFLUME, thickness, ref values);
                for (int k = 0; k < kb; k++)
                {
                    if (float.IsNaN(th[k])) continue;
                    dtop += th[k];
                    prof[k] = dtop;
                }

                int L = 0;
                // L is the first layer with a positive cumulative thickness, which skips leading
                // layers of zero or NaN thickness.
                for (int k = 0; k < kb; k++)
                {
                    L = k;
                    if (prof[k] > 0) break;
                }

                if (dep <= prof[L]) return values[L];

                float val = 0;
                // With the same thicknesses {0.1, 0.2, 0.3} and values {5, 10, 15}, a dep of 0.2
                // gives (0.5 + 10*0.1)/0.2 = 7.5. A dep of 1.0 adds all three layers, (0.5 + 2 +
                // 4.5)/0.6, which is about 11.67.
                for (int k = L; k < kb; k++)
                {
                    if (prof[k] <= dep)
                    {
                        val += values[k] * th[k];
                    }
                    else if (dep <= prof[kb - 1])
                    {
                        val += values[k] * (dep - prof[k - 1]);
                        break;
                    }
                }

                val /= (dep <= prof[kb - 1]) ? dep : prof[kb - 1];

                return val;
            }
            catch
            {
                return float.NaN;
            }
        }

        /// <summary>
        /// Interpolates between layer midpoints at dep metres into the reordered column. Past the
        /// column it gives NaN. Between the last midpoint and the column end it returns the last
        /// layer's value, and above the first midpoint the first layer's. Any exception is written
        /// to the console and gives NaN.
        /// </summary>
        private static float GetBedFixedDepth(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
        {
            try
            {
                if (level == null) return float.NaN;
                if (thickness == null) return float.NaN;
                if (values == null) return float.NaN;

                float dep = Utilities.ParseFltSafe(level.ToString(), 0);

                if (dep <= 0) return float.NaN;

                float[] th = GetThickness(NSEDFLUME, thickness, ref values);

                float[] prof = new float[kb];
                float[] mid = new float[kb];
                float dtop = 0;
                for (int k = 0; k < kb; k++)
                {
                    if (float.IsNaN(th[k])) continue;
                    dtop += th[k];
                    prof[k] = dtop;
                    // Take thicknesses {0.2, 0.2}: the cumulative depths are 0.2 and 0.4 and the
                    // midpoints 0.1 and 0.3. With values {4, 8}, a dep of 0.2 gives a ratio of 0.5
                    // and a result of 6.
                    mid[k] = k == 0 ? prof[k] / 2 : (prof[k] + prof[k - 1]) / 2;
                }

                if (dep > prof[kb - 1]) return float.NaN;
                if (dep >= mid[kb - 1] && dep <= prof[kb - 1]) return values[kb - 1];

                for (int k = 0; k < kb; k++)
                {
                    if (dep < mid[k])
                    {
                        if (k == 0) return values[0];
                        // A zero midpoint below comes from a NaN-thickness layer, so the current
                        // layer's value is used without interpolation.
                        if (mid[k - 1] == 0) return values[k];
                        var f = (dep - mid[k - 1]) / (mid[k] - mid[k - 1]);
                        return values[k - 1] + f * (values[k] - values[k - 1]);
                    }
                }

                return float.NaN;
            }
            catch (Exception exc)
            {
                Console.Write(exc);
                return float.NaN;
            }
        }

        /// <summary>
        /// Like AggregationBed, but each cell gets {value, min, max}. There is no case for -7, and
        /// this version has no NaN result for empty columns. Any code without a case writes nothing
        /// for that cell.
        /// </summary>
        public static float[][][] AggregationBedByLayer(Model model, int lyrOpt, object level, int[] topLayer, float[][][] data, float[][] thickness, int[] cellIdx = null)
        {
            if (data == null) return null;
            int T = data.Length;
            int C = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            if (C <= 0 || T <= 0) return null;
            int KB = data[0][0].Length;
            float[] col = new float[KB];
            float[][][] result = null;
            // Each cell gets {value, min, max}. min and max take the first valid layer's value.
            ArrayResize.Resize3D(ref result, T, C, 3);
            for (int t = 0; t < T; t++)
            {
                for (int c = 0; c < C; c++)
                {
                    for (int k = 0; k < KB; k++) col[k] = data[t][c][k];
                    switch (lyrOpt)
                    {
                        // The total skips NaN layers, so a column of all NaN values sums to 0.
                        case -3: //total 
                            result[t][c][0] = 0;
                            for (int l = 0; l < KB; l++) if (!float.IsNaN(col[l]))
                                {
                                    result[t][c][0] += col[l];
                                }
                            break;
                        case -5:
                        // Code -5 shares the weighted mean. A layer is used only if both its value
                        // and its thickness are numbers. The mean accumulates directly into entry
                        // 0, so that entry must start at zero, and with no usable layer it is set
                        // to 0.
                        case 0: //depth avg
                            float dtop = 0;
                            bool first = true;
                            for (int l = 0; l < KB; l++) if (!float.IsNaN(col[l]) && !float.IsNaN(thickness[c][l]))
                                {
                                    dtop += thickness[c][l];
                                    result[t][c][0] += col[l] * thickness[c][l];
                                    if (first || result[t][c][1] > col[l]) result[t][c][1] = col[l];
                                    if (first || result[t][c][2] < col[l]) result[t][c][2] = col[l];
                                    first = false;
                                }
                            if (dtop > 0)
                            {
                                result[t][c][0] /= dtop;
                            }
                            else result[t][c][0] = 0;
                            break;
                        case -6:
                            result[t][c][0] = GetBedFixedDepth(model.SedimentBed.NSEDFLUME, KB, thickness[c], col, level);
                            break;
                        case -8:
                            result[t][c][0] = GetMassThickness(model.SedimentBed.NSEDFLUME, KB, thickness[c], col, level);
                            break;
                        case -2:
                            // topLayer is one-based and is not checked against KB here.
                            result[t][c][0] = col[topLayer[c] - 1];
                            break;
                        default:
                            //layer based
                            if (lyrOpt > 0 && lyrOpt <= KB) result[t][c][0] = col[lyrOpt - 1];
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For one cell l, sums the chosen reduction over the class range cls1 to cls2 of
        /// data[class][cell][layer]. With code 0, each class's thickness-weighted mean is added,
        /// and a class whose thickness sums to 0 or less adds nothing. Codes without a branch give
        /// 0, and null data gives -999.
        /// </summary>
        public static float AggregationBedCell(Model model, int l, int cls1, int cls2, int lyrOpt, int[] topLayer, int kb, float[][] thickness, float[][][] data)
        {
            if (data == null) return -999;
            int T = data.Length;
            float[] col = new float[kb];
            float result = 0;
            float dtop = 0;
            // cls1 and cls2 are one-based class numbers indexing the first dimension. Option 0
            // adds each class's thickness-weighted average.
            for (int t = cls1; t <= cls2; t++)
            {
                // For example, cls1 1 and cls2 3 read data[0], data[1] and data[2].
                int idx = t - 1;
                for (int k = 0; k < kb; k++) col[k] = data[idx][l][k];
                // Sum() is used for code -3 without filtering, so one NaN layer makes the whole
                // result NaN.
                if (lyrOpt > 0 && lyrOpt <= kb) result += col[lyrOpt - 1];
                else if (lyrOpt == -3) result += col.Sum();
                else if (lyrOpt == 0)
                {
                    float sum = 0;
                    dtop = 0;
                    for (int k = 0; k < kb; k++)
                    {
                        dtop += thickness[l][k];
                        sum += col[k] * thickness[l][k];
                    }
                    if (dtop > 0) result += sum / dtop;
                }
                else if (lyrOpt == -2) result += col[topLayer[l] - 1];
            }
            return result;
        }

        /// <summary>
        /// Single-class form over data[cell][layer]. Code 0 gives the thickness-weighted mean, or 0
        /// when the thickness sums to 0 or less. Codes without a branch give 0, and null data gives
        /// -999.
        /// </summary>
        public static float AggregationBedCell(int l, int lyrOpt, int[] topLayer, int kb, float[][] thick, float[][] data)
        {
            if (data == null) return -999;
            int T = data.Length;
            float[] col = new float[kb];
            float result = 0;
            float dtop = 0;

            for (int k = 0; k < kb; k++) col[k] = data[l][k];
            if (lyrOpt > 0 && lyrOpt <= kb) result += col[lyrOpt - 1];
            else if (lyrOpt == -3) result += col.Sum();
            else if (lyrOpt == 0)
            {
                for (int k = 0; k < kb; k++)
                {
                    dtop += thick[l][k];
                    result += col[k] * thick[l][k];
                }
                if (dtop > 0) result /= dtop;
                else result = 0;
            }
            else if (lyrOpt == -2) result += col[topLayer[l] - 1];

            return result;
        }

        /// <summary>
        /// Per-cell bed reduction for one time step. data and topLayer are indexed by the cell
        /// index cc, while thickness and result are indexed by list position c. KB comes from
        /// model.KB. Codes without a branch leave 0.
        /// </summary>
        public static float[] AggregationBed(Model model, int lyrOpt, int[] topLayer, float[][] thickness, float[][] data, int[] cellIdx = null)
        {
            if (data == null) return null;
            int C = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            int KB = model.KB;
            float[] col = new float[KB];
            float[] result = new float[C];
            int cc = 0;
            for (int c = 0; c < C; c++)
            {
                cc = (cellIdx == null) ? c : cellIdx[c];
                for (int k = 0; k < KB; k++) col[k] = data[cc][k];
                if (lyrOpt > 0 && lyrOpt <= KB) result[c] = col[lyrOpt - 1];
                else if (lyrOpt == -3) result[c] = col.Sum();
                else if (lyrOpt == 0)
                {
                    float dtop = 0;
                    for (int k = 0; k < KB; k++)
                    {
                        dtop += thickness[c][k];
                        // The new result array starts at zero, so it can serve directly as the
                        // accumulator for the weighted mean.
                        result[c] += col[k] * thickness[c][k];
                    }
                    if (dtop > 0) result[c] /= dtop;
                    else result[c] = 0;
                }
                else if (lyrOpt == -2) result[c] = col[topLayer[cc] - 1];
            }
            return result;
        }

        /// <summary>
        /// Combines per-class {value, min, max} for each cell, reading data[class][c][i]. A
        /// positive clsIdx picks one class. Otherwise every class is summed, and only clsIdx -1
        /// divides by the class count, so 0 gives the sum. Every entry is then divided by ratio,
        /// and a ratio of 0 returns null.
        /// </summary>
        public static float[][] AggregationByClass(Model model, float[][][] data, int clsIdx, float ratio = 1, int[] cellIdx = null)
        {
            if (data == null || ratio == 0) return null;
            int T = data.Length;
            if (data[0] == null) return null;
            int C = (cellIdx == null) ? model.Grid.LC : cellIdx.Length;
            float[][] result = null;
            ArrayResize.Resize2D(ref result, C, 3);
            int clsFirst = (clsIdx > 0) ? clsIdx - 1 : 0;
            int clsLast = (clsIdx > 0) ? clsIdx - 1 : T - 1;
            int cc;
            for (int c = 0; c < C; c++)
            {
                cc = (cellIdx == null) ? c : cellIdx[c];
                for (int i = 0; i < 3; i++)
                {
                    // The NaN test checks only the first class's first entry for this cell, and
                    // then marks all three entries NaN.
                    if (float.IsNaN(data[0][c][0]))
                    {
                        result[c][i] = float.NaN;
                        continue;
                    }
                    // For example, with 3 classes and clsIdx -1, the three classes are added and
                    // then divided by 3. With clsIdx 2, only data[1] is used.
                    for (int t = clsFirst; t <= clsLast; t++) result[c][i] += data[t][c][i];
                    if (clsIdx == -1) result[c][i] /= clsLast - clsFirst + 1;
                    result[c][i] /= ratio;
                }
            }
            return result;
        }

        /// <summary>
        /// Same class selection as above for one value per cell, with the cell count taken from
        /// data[0]. This version multiplies by ratio, whereas the three-column overload divides,
        /// and it accepts a ratio of 0.
        /// </summary>
        public static float[] AggregationByClass(float[][] data, int clsIdx, float ratio = 1)
        {
            if (data == null) return null;
            int T = data.Length;
            if (data[0] == null) return null;
            int C = data[0].Length;
            float[] result = new float[C];
            int clsFirst = (clsIdx > 0) ? clsIdx - 1 : 0;
            int clsLast = (clsIdx > 0) ? clsIdx - 1 : T - 1;
            for (int c = 0; c < C; c++)
            {
                if (float.IsNaN(data[0][c]))
                {
                    result[c] = float.NaN;
                    continue;
                }
                for (int t = clsFirst; t <= clsLast; t++) result[c] += data[t][c];
                if (clsIdx == -1) result[c] /= clsLast - clsFirst + 1;
                result[c] *= ratio;
            }
            return result;
        }

        /// <summary>
        /// Runs ComputeVerticalAggregationByCell for each selected class, using layerIdx as its
        /// option code, and adds the first three entries of each result. A NaN from any class makes
        /// the combined entry NaN. clsIdx -1 averages over the classes, and the sum is then divided
        /// by the integer ratio.
        /// </summary>
        public static float[] AggregationByClass_HF(Model m_model, Cell cell, int layerIdx, float[][] data, float depth, float bottom, object level, int clsIdx, int ratio = 1)
        {
            if (data == null) return null;
            int T = data.Length;
            if (data[0] == null) return null;
            float[] result = new float[3];
            int clsFirst = (clsIdx > 0) ? clsIdx - 1 : 0;
            int clsLast = (clsIdx > 0) ? clsIdx - 1 : T - 1;
            for (int t = clsFirst; t <= clsLast; t++)
            {
                // Under code -5 the call returns the whole profile, so only its three lowest
                // layers are added.
                var v = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, layerIdx, data[t], depth, bottom, level);
                for (int i = 0; i < 3; i++)
                    result[i] += v[i];
            }

            for (int i = 0; i < 3; i++)
            {
                if (clsIdx == -1) result[i] /= clsLast - clsFirst + 1;
                result[i] /= ratio;
            }
            return result;
        }
    }
}
