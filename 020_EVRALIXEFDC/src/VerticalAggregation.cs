/*
 * Turns layered model results into one value per cell, and builds the display suffixes that say
 * how each result was reduced. Water-column results hold layers from a cell's KL−1 at the bottom
 * up to KC−1 at the top. They go through AggregationWC, which calls AggregationWCbyCell for each
 * cell. That method picks one layer, takes a depth average through ComputeCellResult, or
 * interpolates at a depth or elevation between layer midpoints placed by ZZMid. Bed results arrive
 * as [class][cell][layer] arrays and go through the AggregationBed family, which sums,
 * thickness-averages, takes a top or given layer, or calls GetBedFixedDepth, GetFractionThickness
 * or GetMassThickness; those helpers reorder layers through GetThickness first. AggregationByClass
 * then folds the class dimension into a single class, a sum or a mean. The class keeps no state,
 * and the same negative layer option means different things on the water-column and bed paths.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC;

public static class VerticalAggregation
{
    // The negative layer options that take a level or weights, as VerticalMode.FromLegacyLayerOption
    // reads them: -2 depth and -3 elevation (water column), -4 flow weighted with layer weights,
    // -7 fraction and -8 mass over a thickness from the bed surface.
    public const int BY_DEPTH = -2, BY_ELEVATION = -3, AVG_LAYER = -4, BY_THICKNESS_PER = -7, BY_THICKNESS_FROMTOP = -8;

    #region Suffix

    /// <summary>
    /// Builds the water-column suffix from the layer option alone. With KC of 1, a positive or zero
    /// option gets no suffix, and so does an option above KC. Options −2, −3 and −8 parse level
    /// into the label. A null level makes ToString throw, and the catch turns that into an empty
    /// suffix. Options not listed fall through to the empty suffix at the end.
    /// </summary>
    public static string LayerName(int lyrOpt, int KC, object level)
    {
        try
        {
            if (KC != 1 && lyrOpt > 0 && lyrOpt <= KC)
            {
                return $" (Layer {lyrOpt})";
            }

            if (KC != 1 && (lyrOpt == 0))
            {
                return " (Depth Avg.)";
            }

            if (lyrOpt == -2)
            {
                // Example: option −2 with level "1.5" gives " (Depth 1.5 m)".
                return $" (Depth {Parse.ParseFltSafe(level.ToString(), 0f, "")} m)";
            }

            if (lyrOpt == -3)
            {
                return $" (Elev. {Parse.ParseFltSafe(level.ToString(), 0f, "")} m)";
            }

            if (lyrOpt == -4)
            {
                return " (Flow Weighted)";
            }

            if (lyrOpt == -7)
            {
                return " (Bottom Layer)";
            }

            if (lyrOpt == -8)
            {
                return $" (Depth {Parse.ParseFltSafe(level.ToString(), 0f, "")} m)";
            }
        }
        catch
        {
            return "";
        }
        
        return "";
    }

    /// <summary>
    /// Boundary-flux labels. A valid layer on a multi-layer grid gets its number. Every other
    /// option, including any option on a single-layer grid, is labelled as the total.
    /// </summary>
    public static string BCFluxLayerName(int lyrOpt, int KC)
    {
        if (KC != 1 && lyrOpt > 0 && lyrOpt <= KC)
        {
            return $" (Layer {lyrOpt})";
        }
        return " (Total)";
    }

    /// <summary>
    /// Chooses the suffix by the parameter's vertical kind and uses par.Layers as the layer count.
    /// Suppress, a null parameter, COLS and the Static, WC_SBC and WC_SSC kinds all give an empty
    /// suffix.
    /// </summary>
    public static string LayerSuffix(Parameter.Parameter par, int lyrOpt, object level, bool suppress = false)
    {
        if (par == null || suppress)
        {
            return "";
        }

        if (par.ID == Parameters.COLS) return "";

        switch (par.Vertical)
        {
            case VerticalKind.Static:
            case VerticalKind.WC_SBC:
            case VerticalKind.WC_SSC:
                return "";
            case VerticalKind.BC_Flux:
                // Deposition and scour read as totals unless a specific layer is chosen. Other
                // flux parameters call option 0 on a multi-layer parameter a total, and otherwise
                // use the water-column labels.
                if (par.ID == Parameters.SDeposition ||
                    par.ID == Parameters.SScour)
                    return BCFluxLayerName(lyrOpt, par.Layers);
                else
                {
                    if (lyrOpt == 0 && par.Layers >1) return " (Total)";
                    return LayerName(lyrOpt, par.Layers, level);
                }

            default:
                return LayerName(lyrOpt, par.Layers, level);
        }
    }

    /// <summary>
    /// Builds a full display name: an optional "[class] " prefix, then the suffix from LayerSuffix,
    /// then " (All Classes)" when every class of a multi-class parameter is shown. Example: name
    /// "Temp", clsOpt 2 and lyrOpt 3 on a five-layer parameter whose vertical kind reaches the
    /// default branch give "[2] Temp (Layer 3)".
    /// </summary>
    public static string LayerName(Parameter.Parameter par, int KC, int lyrOpt, object level, int clsOpt = -1, bool noLayer = false)
    {
        string parName = par.Name;

        // COLS keeps its plain name even when a class is chosen, just as LayerSuffix gives it no
        // suffix.
        if (clsOpt > 0)
        {
            if (par.ID == Parameters.COLS)
            {
                parName = par.Name;
            }
            else
            {
                parName = $"[{clsOpt}] " + par.Name;
            }
        }

        parName += LayerSuffix(par, lyrOpt, level, noLayer);

        // clsOpt 0 stands for all classes. Sediments never gets the tag.
        if (clsOpt == 0 && par.Classes > 1 && par.ID != Parameters.Sediments)
        {
            parName += " (All Classes)";
        }

        return parName;
    }

    #endregion Suffix

    #region Interpolate

    /// <summary>
    /// Returns the value at a height above the bed by interpolating linearly between layer
    /// midpoints, walking up from the bottom active layer KL−1. Each layer's thickness is its DZCK
    /// value (with cell.ID minus one passed as the index) times depth. A height at or below the
    /// bottom midpoint takes the bottom value, a non-positive height gives NaN. Example: depth 10,
    /// two layers of 0.5 and KL 1 put the midpoints at 2.5 and 7.5, so height 5 gives data[0] + 0.5
    /// × (data[1] − data[0]).
    /// </summary>
    public static float InterpolateVerticalProfile(Grid grid, Cell cell, float[] data, float depth, float height)
    {
        if (height <= 0f)
            return float.NaN;
        int k = cell.KL - 1;

        // Determine between which level nodes and interpolate

        float ieluk = 0;
        float szcubtopk;
        float szzubtopk = grid.DZCK(cell.ID - 1, k, 1f);
        // szzubt starts at the bottom active layer's midpoint height, which is half that layer's
        // thickness above the bed.
        float szzubt = (float)(ieluk + .5 * szzubtopk * depth);
        if (height <= szzubt)
        {
            ieluk = height / (szzubt - ieluk);
            return data[k];
        }

        while (k < grid.KC - 1)
        {
            ieluk = szzubt;
            szzubtopk = grid.DZCK(cell.ID - 1, k, 1f);
            szcubtopk = grid.DZCK(cell.ID - 1, k + 1, 1f);
            // Moving from layer k's midpoint up to layer k+1's midpoint adds half of each layer's
            // thickness.
            szzubt = (float)(ieluk + .5 * (szzubtopk + szcubtopk) * depth);
            if (height >= ieluk && height <= szzubt)
            {
                ieluk = (height - ieluk) / (szzubt - ieluk);
                return (float)(data[k] + ieluk * (float)(data[k + 1] - data[k]));
            }

            k++;
        }

        // Above the top layer's midpoint the top value is held, not extrapolated.
        return data[grid.KC - 1];
        
    }

    /// <summary>
    /// Applies AggregationWC to each entry of the first dimension, so data is [entry][cell][layer]
    /// and the result is [entry][cell]. Every entry shares the same depth, bottom and cellIdx
    /// arrays.
    /// </summary>
    public static float[][] WaterColumnAggregationField(Model model, int lyrOpt, float[][][] data, float[] depth, float[] bottom, object level, int[] cellIdx = null)
    {
        if (data == null) return null;

        int deCount = data.Length;
        var result = new float[deCount][];
        for (int de = 0; de < deCount; de++)
        {
            result[de] = AggregationWC(model, lyrOpt, data[de], depth, bottom, level, cellIdx);
        }

        return result;
    }

    /// <summary>
    /// Reduces each cell's layers to one number through AggregationWCbyCell and keeps only its
    /// first slot. data, depth and botElev are read at output position l, while the Cell comes from
    /// cellIdx[l] when a subset is given. Those arrays must therefore already be in subset order.
    /// </summary>
    public static float[] AggregationWC(Model model, int lyrOpt, float[][] data, float[] depth, float[] botElev,
                                        object level, int[] cellIdx = null)
    {
        if (data == null) return null;

        int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;
        int kc = model.Grid.KC;
        var result = new float[LC];

        //Assign()
        var cellValue = new float[kc];
        for (int l = 0; l < LC; l++)
        {
            int LL = cellIdx == null ? l : cellIdx[l];
            // A fresh buffer for each cell leaves the layers below KL−1 at zero instead of holding
            // the previous cell's values.
            cellValue = new float[kc];
            Cell c = model.Grid.Cells[LL];

            // A null depth array gives NaN, which fails the HOFF test below, so the cell is still
            // aggregated; the depth and elevation options then return NaN.
            float depthCell = depth == null ? float.NaN : depth[l];

            // A cell whose depth is at or below model.HOFF gets NaN.
            if (depthCell <= model.HOFF)
            {
                result[l] = float.NaN;
            }
            else
            {
                var botElevCell = botElev == null ? float.NaN : botElev[l];
                int kl = model.Grid.Cells[LL].KL - 1;
                for (int k = kl; k < kc; k++)
                {
                    cellValue[k] = data[l][k];
                }
                result[l] = AggregationWCbyCell(model, c, lyrOpt, cellValue, depthCell, botElevCell, level)[0];
            }
        }

        return result;
    }

    /// <summary>
    /// Interpolates at a distance measured down from the water surface. Layer k's midpoint lies
    /// depth × (1 − ZZMid) below the surface, so DZC is read as fractions of depth. Heights outside
    /// 0..depth give NaN. Above the top midpoint the top value is returned, below the bottom
    /// midpoint the bottom value. Example: depth 10, KL 1 and DZC 0.5, 0.5 put the midpoints 2.5
    /// and 7.5 below the surface, so height 5 gives data[1] + 0.5 × (data[0] − data[1]).
    /// </summary>
    public static float InterpolateDatabyDepth(Grid grid, Cell cell, float[] data, float depth, float height)
    {
        if (height < 0 || height > depth)
            return float.NaN;
        int KC = grid.KC;
        int KL = cell.KL;
        float smallest = depth * (1 - ZZMid(cell, KC - 1, KC));
        if (height <= smallest)
            return data[KC - 1];

        float bottomest = depth * (1 - ZZMid(cell, KL - 1, KC));
        if (height >= bottomest)
            return data[KL - 1];

        // Determine between which
        for (int i = KC - 1; i > KL - 1; i--)
        {
            float upper = depth * (1 - ZZMid(cell, i, KC));
            float lower = depth * (1 - ZZMid(cell, i - 1, KC));

            if (height >= upper && height <= lower)
            {
                float distance = (height - upper) / (lower - upper);
                return data[i] + distance * (data[i - 1] - data[i]);
            }
        }

        return data[KC - 1];
    }

    /// <summary>
    /// Interpolates at an absolute elevation, with layer midpoints at botElev + depth × ZZMid. The
    /// first loop stops at the lowest active layer whose midpoint lies above height, and the three
    /// branches then choose which pair of layers to blend. A height above the surface (botElev +
    /// depth) or below botElev gives NaN.
    /// </summary>
    public static float InterpolateDatabyElevation(Grid grid, Cell cell, float[] data, float botElev, float depth,
                                                   float height)
    {
        float eleCur = 0;
        float eleUpper, eleLower = 0;
        float fraction = 0;
        int i = 0;
        int lower, upper;
        int kc = grid.KC;
        i = cell.KL - 1;
        for (; i < kc; i++)
        {
            eleCur = botElev + depth * ZZMid(cell, i, kc);
            if (height < eleCur)
                break;
        }

        // No midpoint lies above height, so the top two layers are blended with a fraction of 1 or
        // more, extending their line up toward the surface.
        if (i >= kc)
        {
            if (height > botElev + depth)
            {
                return float.NaN;
            }
            else
            {
                lower = kc - 2;
                upper = kc - 1;
                eleLower = botElev + depth * ZZMid(cell, lower, kc);
                eleUpper = botElev + depth * ZZMid(cell, upper, kc);

                if (eleUpper - eleLower != 0) fraction = (height - eleLower) / (eleUpper - eleLower);
                else fraction = 1;
            }
        }
        else if (i == cell.KL - 1)
        {
            // Here height is below the bottom active midpoint. With more than one layer, the
            // bottom two active layers are blended. The fraction is negative, and Math.Min only
            // limits it from above, so the line is extended down toward the bed.
            if (height < botElev)
            {
                return float.NaN;
            }
            else
            {
                if (kc > 1)
                {
                    lower = cell.KL - 1;
                    upper = cell.KL;
                    eleLower = botElev + depth * ZZMid(cell, lower, kc);
                    eleUpper = botElev + depth * ZZMid(cell, upper, kc);

                    if (eleUpper - eleLower != 0)
                    {
                        fraction = (height - eleLower) / (eleUpper - eleLower);
                        fraction = Math.Min(fraction, 1f);
                    }
                    else
                    {
                        fraction = 1;
                    }
                }
                else
                {
                    // A single-layer grid returns that layer's value.
                    lower = cell.KL - 1;
                    upper = cell.KL - 1;
                    eleLower = botElev + depth;
                    eleUpper = botElev + depth;
                    fraction = 1;
                }
            }
        }
        else
        {
            if (kc == 1)
            {
                lower = 0;
                upper = 0;
                eleLower = botElev + depth;
                eleUpper = botElev + depth;
                fraction = 1;
            }
            else
            {
                // Usual case: height lies between the midpoints of layers i−1 and i, so the
                // fraction falls in 0..1.
                lower = i - 1;
                upper = i;
                eleLower = botElev + depth * ZZMid(cell, lower, kc);
                eleUpper = botElev + depth * ZZMid(cell, upper, kc);

                if (eleUpper - eleLower != 0) fraction = (height - eleLower) / (eleUpper - eleLower);
                else fraction = 1;
            }
        }

        // If no column value return NaN
        if (upper < data.Length)
        {
            return data[lower] + fraction * (float)(data[upper] - data[lower]);
        }

        if (lower < data.Length)
        {
            return data[lower];
        }

        return float.NaN;
    }

    #region InterpolateDatabyElevation - Historic Support

    /// <summary>
    /// Returns the height of layer k's midpoint above the bed as a sum of DZC thicknesses: each
    /// active layer below k in full plus half of layer k. Example: KL 1, DZC 0.2, 0.3, 0.5 and k 2
    /// give 0.2 + 0.3 + 0.25 = 0.75. A k at or above kc gives the full active thickness, and a k
    /// below KL−1 gives only half of DZC[k].
    /// </summary>
    public static float ZZMid(Cell cell, int k, int kc)
    {
        float elev = 0;
        float thickness = 0;
        for (int i = cell.KL - 1; i < k; i++)
        {
            if (i >= kc) continue;

            thickness = cell.DZC[i];
            elev += thickness;
        }

        if (k < kc)
        {
            thickness = cell.DZC[k] / 2f;
            elev += thickness;
        }

        return elev;
    }

    /// <summary>
    /// Reduces one cell's layers according to lyrOpt into three slots: value, minimum and maximum.
    /// Only the depth-average options fill the last two, and unfilled slots stay NaN. Option −5
    /// instead returns the values array itself, so its length is the layer count. A one-value input
    /// is always read as layer 1. dist must be non-null for −2 and −3 because its text is parsed.
    /// </summary>
    public static float[] AggregationWCbyCell(Model model, Cell cell, int lyrOpt, float[] values, float depth, float botElev,
                                              object dist)
    {
        var result = new[] {float.NaN, float.NaN, float.NaN};

        int valueCnt = values.Length;
        int kl = cell.KL - 1;

        if (valueCnt == 1)
        {
            lyrOpt = 1;
        }

        //Specific Layer
        if (lyrOpt > 0 && lyrOpt <= valueCnt)
        {
            //Specific Layer, cell is dry we use NaN
            result[0] = lyrOpt < cell.KL ? float.NaN : values[lyrOpt - 1];
        }
        //Depth Average
        else if (lyrOpt == 0 || lyrOpt == -6)
        {
            // kl is the zero-based bottom active layer and valueCnt the upper bound, so
            // ComputeCellResult averages layers kl..valueCnt−1.
            ComputeCellResult(model, cell.ID, values, kl, valueCnt, result);
        }
        //Specific Depth From Surface
        else if (lyrOpt == -2)
        {
            float height = Parse.ParseFlt(dist.ToString(), 0f);
            if (float.IsNaN(depth))
                return result;
            // The depth is measured down from the surface, so depth − height ≤ 0 means it reaches
            // or passes the bed, and the result stays NaN.
            float level = depth - height;
            if (level <= 0)
            {
                return result;
            }

            // Locate which two levels in the water column the height in between
            result[0] = InterpolateDatabyDepth(model.Grid, cell, values, depth, height);
        }
        // Specific Elevation
        else if (lyrOpt == -3)
        {
            float height = Parse.ParseFlt(dist.ToString(), 0f);
            if (float.IsNaN(depth))
                return result;
            // The elevation must lie above botElev; at or below it the result stays NaN.
            float heightActual = height - botElev;
            if (heightActual <= 0)
            {
                return result;
            }

            // Locate which two levels in the water column the height in between
            result[0] = InterpolateDatabyElevation(model.Grid, cell, values, botElev, depth, height);
        }
        // Flow Weighted Average
        else if (lyrOpt == -4)
        {
            // Flow weighted average not needed
        }
        // Bottom
        else if (lyrOpt == -7)
        {
            // Option −7 takes the bottom active layer kl.
            result[0] = values[kl];
        }
        // All layers
        else if (lyrOpt == -5)
        {
            // Hands back the caller's array itself, not a copy and not three slots.
            return values;
        }

        return result;
    }

    /// <summary>
    /// Computes the depth average over layers KL..KC−1 (zero-based), using DZCK as fractional
    /// thicknesses. Each layer below the top adds thickness × value. The top layer takes whatever
    /// remains of 1, clamped at 0, and the sum is never divided afterwards. NaN layers are skipped,
    /// so their share passes to the top layer. Example: thicknesses 0.3 and 0.3 below the top layer
    /// with values 10, 20, 30 give 3 + 6 + 0.4 × 30 = 21, min 10, max 30.
    /// </summary>
    private static void ComputeCellResult(Model model, int cellId, float[] values, int KL, int KC, float[] result)
    {
        // With no active layers, all three slots are NaN.
        if (KC <= KL)
        {
            result[0] = result[1] = result[2] = float.NaN;
            return;
        }

        double sumThickness = 0;
        double sumValueThick = 0;

        float min = float.MaxValue;
        float max = float.MinValue;
        int idx;

        //Loop Layers From KL
        for (int k = KL; k < KC - 1; k++)
        {
            if (!float.IsNaN(values[k]))
            {
                double thickness = model.Grid.DZCK(cellId - 1, k, 1f);

                sumThickness += thickness;
                sumValueThick += thickness * values[k];

                if (values[k] < min)
                    min = values[k];
                if (values[k] > max)
                    max = values[k];
            }
        }

        //Top layer:
        idx = KC - 1;
        if (!float.IsNaN(values[idx]))
        {
            double floatThickness = Math.Max(0D, 1D - sumThickness);
            sumValueThick += floatThickness * values[idx];
            if (values[idx] < min)
                min = values[idx];
            if (values[idx] > max)
                max = values[idx];
        }

        // When every layer is NaN, the average is 0 and min and max keep their starting values,
        // float.MaxValue and float.MinValue.
        result[0] = (float) sumValueThick;
        result[1] = min;
        result[2] = max;
    }

    #endregion InterpolateDatabyElevation - Historic Support

    #endregion Interpolate

    #region Bed Suffix

    /// <summary>
    /// Bed suffix for a bed layer option. Options −6 and −8 print dist as given and need it
    /// non-null. Any other option, including a layer above KB, gets no suffix.
    /// </summary>
    public static string LayerBedName(int KB, int lyrOpt, object dist)
    {
        if (lyrOpt > 0 && lyrOpt <= KB)
            return $" (Layer {lyrOpt})";
        if (lyrOpt == -3)
            return " (All Layers)";
        if (lyrOpt == 0)
            return " (Averaged)";
        if (lyrOpt == -2)
            return " (Top Layer)";
        if (lyrOpt == -4)
            return " (Bottom Layer)";
        if (lyrOpt == -6 && dist != null)
            return $" (Depth {dist} m)";
        if (lyrOpt == -8 && dist != null)
            return $" (Thickness {dist} m)";
        return "";
    }

    /// <summary>
    /// Names a sediment-bed parameter and its class. Parameters without a class dimension force
    /// clsIdx to −1 so no class text is added, and SedimentType and BedStress also drop the layer
    /// suffix. clsIdx 0 names the total. A positive index looks up the class list, or the
    /// fast-settling list for the two cohesive parameters. A clsIdx of −1, whether forced or passed
    /// in, is handed back through ref as 0. The suffix uses model.KB.
    /// </summary>
    public static string SedimentLayerName(Model model, Parameter.Parameter par, int kb, int lyrOpt, ref int clsIdx,
                                           object dist, bool noLayer = false)
    {
        string parName = par.Name;
        switch (par.ID)
        {
            case Parameters.SedimentType:
            case Parameters.BedStress:
                {
                    clsIdx = -1;
                    noLayer = true;
                    break;
                }
            case Parameters.BedElevation:
            case Parameters.BedPorosity:
            case Parameters.SedDensity:
            case Parameters.BedPorewaterDensity:
                {
                    clsIdx = -1;
                    break;
                }
            default:
                break;
        }

        if (clsIdx == 0)
        {
            parName = par.Name + ", Total Sediments";
        }
        else if (par.ID == Parameters.CohesiveDrying || par.ID == Parameters.CohesiveBulkDensity)
        {
            // An index that IsBetween rejects leaves the bare parameter name.
            if (Common.Numerics.MathHelpers.IsBetween(clsIdx, 1, model.SedimentModule.AllClassesWithFastSettling.Count))
            {
                parName = par.Name + " #" + clsIdx + " - " +
                          model.SedimentModule.AllClassesWithFastSettling[clsIdx - 1].Name;
            }
        }
        else
        {
            if (Common.Numerics.MathHelpers.IsBetween(clsIdx, 1, model.SedimentModule.Classes.Count))
            {
                parName = par.Name + " #" + clsIdx + " - " + model.SedimentModule.Classes[clsIdx - 1].Name;
            }
        }

        if (clsIdx == -1)
        {
            clsIdx = 0;
        }

        parName += noLayer ? "" : LayerBedName(model.KB, lyrOpt, dist);

        return parName;
    }
        
    /// <summary>
    /// Labels a chemical-fate result by toxOpt and sets units through ref; a toxOpt outside 0..5
    /// leaves units untouched and the label empty. clsIdx 0 appends the total. A positive clsIdx
    /// appends "T", the number and the class name from model.ChemFate.Classes, and a negative one
    /// appends nothing. Example: toxOpt 1 with clsIdx 2 gives "Dissolved, T2 - " plus the second
    /// class's name, in µg/L.
    /// </summary>
    public static string ToxicsLayerName(Model model, int toxOpt, int lyrOpt, int clsIdx, ref string units, object dist, bool noLayer = false)
    {
        string s = "";
        if (toxOpt == 0)
        {
            s = "Chemical Fate and Transport";
            units = "mg/kg";
        }
        else if (toxOpt == 1)
        {
            s = "Dissolved";
            units = "µg/L";
        }
        else if (toxOpt == 2)
        {
            s = "DOC Complexed";
            units = "µg/L";
        }
        else if (toxOpt == 3)
        {
            s = "POC/SED Bound";
            units = "mg/kg";
        }
        else if (toxOpt == 4)
        {
            s = "DOC";
            units = "mg/L";
        }
        else if (toxOpt == 5)
        {
            s = "POC";
            units = "mg/L";
        }

        if (clsIdx == 0)
        {
            s += ", Total Chemical Fate and Transport";
        }
        else if (clsIdx > 0)
        {
            s = s + ", T" + clsIdx + " - " + model.ChemFate.Classes[clsIdx - 1].Name;
        }

        s += noLayer ? "" : LayerBedName(model.KB, lyrOpt, dist);
        return s;
    }

    /// <summary>
    /// NSEDFLUME values are negative when layer number increases from bottom to top.
    /// <para></para>
    /// In our code, thickness arrays should always start from surface.
    /// </summary>
    /// <param name="NSEDFLUME">NSEDFLUME</param>
    /// <param name="thickness"></param>
    /// <param name="values"></param>
    /// <returns>thickness with first element corresponds to the surface layer always</returns>
    public static float[] GetThickness(int NSEDFLUME, float[] thickness, ref float[] values)
    {
        // The thickness copy leaves the caller's array in its order. values, however, is reversed
        // in place, so the caller's array flips too, and a second call flips it back.
        float[] tk = new float[thickness.Length];
        Array.Copy(thickness, tk, thickness.Length);

        if (NSEDFLUME <= 0)
        {
            Array.Reverse(tk);
            if (values != null)
            {
                Array.Reverse(values);
            }
        }

        return tk;
    }

    /// <summary>
    /// Returns a copy of the array, reversed when NSEDFLUME is zero or negative; no companion array
    /// is reordered.
    /// </summary>
    public static float[] GetBedValue(int NSEDFLUME, float[] thickness)
    {
        float[] tk = new float[thickness.Length];
        Array.Copy(thickness, tk, thickness.Length);

        if (NSEDFLUME <= 0)
        {
            Array.Reverse(tk);
        }

        return tk;
    }

    #endregion


    /// <summary>
    /// Return a float array of values for selected LayerOption
    /// Per Cell
    /// 1 array value for each input array cell
    /// </summary>
    /// <param name="model"></param>
    /// <param name="lyrOpt"></param>
    /// <param name="level"></param>
    /// <param name="topLayer"></param>
    /// <param name="thickness"></param>
    /// <param name="data">[CLS][LC][KB]</param>
    /// <param name="cellIdx"></param>
    /// <returns>[CLS][LC]</returns>
    public static float[][] AggregationBed(Model model, int lyrOpt, object level, int[] topLayer, float[][] thickness,
                                           float[][][] data, int[] cellIdx = null)
    {
        try
        {
            if (data == null) return null;

            int clsCnt = data.Length;
            int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;

            if (LC <= 0 || clsCnt <= 0) return null;

            // KB comes from the first class's first cell, so every [class][cell] row must hold at
            // least that many layers.
            int KB = data[0][0].Length;

            //Assign()
            float[] cellValue = new float[KB];
            float QQ;

            float[][] result = new float[clsCnt][];
            bool bblank = true;

            // data, thickness and topLayer are read at output position l, not at cellIdx[l];
            // cellIdx only sets the count.
            for (int c = 0; c < clsCnt; c++)
            {
                result[c] = new float[LC];

                for (int l = 0; l < LC; l++)
                {
                    // cellValue is one buffer reused for every cell. The bed helpers may reverse
                    // it in place through GetThickness, which does no harm because it is refilled
                    // here for the next cell.
                    for (int kl = 0; kl < KB; kl++)
                    {
                        cellValue[kl] = data[c][l][kl];
                    }

                    bblank = true;

                    switch (lyrOpt)
                    {
                        //SUM between min and max
                        case -3:
                            // Sums the non-NaN layers, giving NaN when every layer is NaN.
                            result[c][l] = 0;
                            for (int k = 0; k < KB; k++)
                            {
                                if (!float.IsNaN(cellValue[k]))
                                {
                                    result[c][l] += cellValue[k];
                                    bblank = false;
                                }
                            }

                            result[c][l] = bblank ? float.NaN : result[c][l];
                            break;
                        //AVG by thickness between min and max
                        case 0:
                            // Takes the thickness-weighted mean over non-NaN layers, adding onto
                            // the slot's starting 0. A zero total thickness gives 0 and an all-NaN
                            // column gives NaN. Example: thicknesses 0.1, 0.3 with values 4, 8
                            // give (0.4 + 2.4) / 0.4 = 7.
                            QQ = 0.0F;
                            for (int k = 0; k < KB; k++)
                            {
                                if (!float.IsNaN(cellValue[k]))
                                {
                                    QQ += thickness[l][k];
                                    result[c][l] += (cellValue[k] * thickness[l][k]);
                                    bblank = false;
                                }
                            }

                            if (QQ > 0)
                            {
                                result[c][l] /= QQ;
                            }
                            else
                            {
                                result[c][l] = 0.0F;
                            }

                            result[c][l] = bblank ? float.NaN : result[c][l];
                            break;
                        //Top Layer
                        case -2:
                        {
                            //specific layer
                            if (topLayer[l] - 1 >= KB || float.IsNaN(cellValue[topLayer[l] - 1]))
                                continue;

                            // topLayer is one-based. A top layer past KB, or one holding NaN, has
                            // already moved on to the next cell and left this result at 0.
                            result[c][l] = cellValue[topLayer[l] - 1];
                        }
                            break;

                        //Specific depth
                        case -6:
                            // Options −6, −7 and −8 pass level and this cell's thickness row.
                            // NSEDFLUME tells the helpers whether to reverse the layers first.
                            result[c][l] = GetBedFixedDepth(model.SedimentBed.NSEDFLUME, KB, thickness[l], cellValue, level);
                            break;

                        //Fraction
                        case -7:
                            result[c][l] = GetFractionThickness(model.SedimentBed.NSEDFLUME, KB, thickness[l], cellValue, level);
                            break;

                        //Mass
                        case -8:
                            result[c][l] = GetMassThickness(model.SedimentBed.NSEDFLUME, KB, thickness[l], cellValue, level);
                            break;

                        default:
                            // A positive option picks that one-based layer; any other unlisted
                            // option leaves 0.
                            if (lyrOpt > 0 && lyrOpt <= KB)
                            {
                                //specific layer
                                result[c][l] = cellValue[lyrOpt - 1];
                            }

                            break;
                    }
                }
            }

            return result;
        }
        catch (Exception ex)
        {
            // Any exception is passed to the error handler and to Sentry, and the method returns
            // null.
            ErrorHelpers.Instance.GenericErrorHandler(ex);
            Sentry.SentrySdk.CaptureException(ex);
        }

        return null;
    }

    /// <summary>
    /// Sums the values of every layer lying fully within the top `level` metres of bed, plus a
    /// linear share of the layer that straddles it. Example: thicknesses 0.1, 0.2, 0.3 (surface
    /// first), values 5, 6, 7 and level 0.2 give 5 + 0.5*6 = 8. A level thinner than the surface
    /// layer gives its share of that layer. A level deeper than the bed sums all layers.
    /// </summary>
    private static float GetMassThickness(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
    {
        try
        {
            if (level == null || thickness == null || values == null) return float.NaN;

            float mass = Parse.ParseFltSafe(level.ToString(), 0F, "");
            if (mass <= 0) return float.NaN;

            float[] cumulativeThickness = new float[kb];
            float currentThickness = 0;

            // After GetThickness both arrays are in the same order, and a NaN thickness leaves
            // that layer's cumulative entry at 0.
            float[] tickness = GetThickness(NSEDFLUME, thickness, ref values);
            for (int L = 0; L < kb; L++)
            {
                if (!float.IsNaN(tickness[L]))
                {
                    currentThickness += tickness[L];
                    cumulativeThickness[L] = currentThickness;
                }
            }

            if (mass <= cumulativeThickness[0])
            {
                return mass / cumulativeThickness[0] * values[0];
            }

            float value = 0;
            for (int l = 0; l < kb; l++)
            {
                if (mass > cumulativeThickness[l])
                {
                    value += values[l];
                    continue;
                }

                // l is at least 1 here, because a level inside the first layer has already
                // returned.
                float ssf = (mass - cumulativeThickness[l - 1]) / (cumulativeThickness[l] - cumulativeThickness[l - 1]);
                value += ssf * values[l];
                break;
            }

            return value;
        }
        catch
        {
            return float.NaN;
        }
    }

    /// <summary>
    /// Returns the thickness-weighted mean of the values over the top frac metres, comparing frac
    /// directly with cumulative thickness. Leading layers with no thickness are skipped. A level
    /// inside the first layer that has thickness returns that layer's value, and a level past the
    /// bed bottom averages the whole bed. Example, surface first: thicknesses 0.1, 0.2, 0.3, values
    /// 5, 6, 7 and level 0.2 give (0.5 + 6 × 0.1) / 0.2 = 5.5.
    /// </summary>
    public static float GetFractionThickness(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
    {
        try
        {
            if (level == null || thickness == null || values == null) return float.NaN;

            float frac = Parse.ParseFltSafe(level.ToString(), 0F, "");
            if (frac <= 0) return float.NaN;

            float[] cumulativeThickness = new float[kb];
            float currentThickness = 0;

            float[] tickness = GetThickness(NSEDFLUME, thickness, ref values);
            for (int L = 0; L < kb; L++)
            {
                if (!float.IsNaN(tickness[L]))
                {
                    currentThickness += tickness[L];
                    cumulativeThickness[L] = currentThickness;
                }
            }

            // fullThicknessIdx is the first layer with positive cumulative thickness, or kb − 1
            // when no layer has any.
            int fullThicknessIdx = 0;
            for (int L = 0; L < kb; L++)
            {
                fullThicknessIdx = L;
                if (cumulativeThickness[L] > 0) break;
            }

            if (frac <= cumulativeThickness[fullThicknessIdx])
                return values[fullThicknessIdx];

            float sum = 0;
            for (int l = fullThicknessIdx; l < kb; l++)
            {
                if (cumulativeThickness[l] <= frac)
                {
                    sum += values[l] * tickness[l];
                }
                else
                {
                    // Only the layer that straddles frac is taken in part. When frac lies past the
                    // bed bottom, no layer straddles it and every layer was added whole.
                    if (frac <= cumulativeThickness[kb - 1])
                    {
                        sum += values[l] * (frac - cumulativeThickness[l - 1]);
                        break;
                    }
                }
            }

            // Divides by frac, or by the full bed thickness when frac is larger.
            sum /= frac <= cumulativeThickness[kb - 1] ? frac : cumulativeThickness[kb - 1];

            return sum;
        }
        catch
        {
            return float.NaN;
        }
    }

    /// <summary>
    /// Returns the value bedLevel metres below the bed surface, interpolating between layer
    /// midpoints. Past the bed bottom it gives NaN. Between the bottom midpoint and the bed bottom,
    /// or above the first midpoint, the nearest layer's value is held. Example, surface first:
    /// thicknesses 0.1, 0.2, 0.3 put the midpoints at 0.05, 0.2 and 0.45, so bedLevel 0.1 with
    /// values 5, 6, 7 gives 5 + (0.05 / 0.15) × 1 ≈ 5.33.
    /// </summary>
    private static float GetBedFixedDepth(int NSEDFLUME, int kb, float[] thickness, float[] values, object level)
    {
        try
        {
            if (level == null || thickness == null || values == null) return float.NaN;

            float bedLevel = Parse.ParseFltSafe(level.ToString(), 0F, "");
            if (bedLevel <= 0) return float.NaN;

            float[] tk = GetThickness(NSEDFLUME, thickness, ref values);
            float[] cumulativeThickness = new float[kb];
            float[] midThickness = new float[kb];
            float currentThickness = 0;

            for (int L = 0; L < kb; L++)
            {
                if (!float.IsNaN(tk[L]))
                {
                    currentThickness += tk[L];
                    cumulativeThickness[L] = currentThickness;
                    midThickness[L] = ((L == 0) ? cumulativeThickness[L] / 2 : (cumulativeThickness[L] + cumulativeThickness[L - 1]) / 2);
                }
            }

            if (bedLevel > cumulativeThickness[kb - 1])
            {
                return float.NaN;
            }

            if (bedLevel >= midThickness[kb - 1] && bedLevel <= cumulativeThickness[kb - 1])
            {
                return values[kb - 1];
            }

            for (int l = 0; l < kb; l++)
            {
                if (bedLevel >= midThickness[l])
                    continue;

                if (l == 0)
                {
                    return values[0];
                }

                // A previous layer with a zero midpoint, as a NaN thickness leaves it, is not
                // blended, and the current layer's value is used.
                if (midThickness[l - 1] == 0)
                {
                    return values[l];
                }

                float sff = (bedLevel - midThickness[l - 1]) / (midThickness[l] - midThickness[l - 1]);
                return values[l - 1] + sff * (values[l] - values[l - 1]);
            }

            return float.NaN;
        }
        catch (Exception e)
        {
            // Errors are written to the console and give NaN.
            Console.Write(e);
            return float.NaN;
        }
    }

    /// <summary>
    /// Per Cell
    /// </summary>
    /// <param name="model"></param>
    /// <param name="lyrOpt"></param>
    /// <param name="level"></param>
    /// <param name="topLayer"></param>
    /// <param name="data">[CLS][LC][KB]</param>
    /// <param name="thickness"></param>
    /// <param name="cellIdx"></param>
    /// <returns></returns>
    public static float[][][] AggregationBedByLayer(Model model, int lyrOpt, object level, int[] topLayer,
                                                    float[][][] data, float[][] thickness, int[] cellIdx = null)
    {
        if (data == null) return null;

        //Assign()

        int clsCnt = data.Length;
        int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;

        if (LC <= 0 || clsCnt <= 0) return null;

        int KB = data[0][0].Length;
        float[] cellValue = new float[KB];

        float[][][] result = null;
        // The result is [class][cell][3]. Slot 0 holds the aggregate, and for the averaging
        // options slots 1 and 2 hold the minimum and maximum.
        ArrayResize.Resize3D(ref result, clsCnt, LC, 3);

        for (int c = 0; c < clsCnt; c++)
        {
            // As in AggregationBed, data, thickness and topLayer are read at output position l;
            // cellIdx only sets the count.
            for (int l = 0; l < LC; l++)
            {
                for (int kl = 0; kl < KB; kl++)
                {
                    cellValue[kl] = data[c][l][kl];
                }

                switch (lyrOpt)
                {
                    //SUM between min and max
                    case -3:
                        // Adds the non-NaN layers into slot 0. Here an all-NaN column gives 0, and
                        // slots 1 and 2 are not set.
                        result[c][l][0] = 0;
                        for (int k = 0; k < KB; k++)
                        {
                            if (!float.IsNaN(cellValue[k]))
                            {
                                result[c][l][0] += cellValue[k];
                            }
                        }

                        break;
                    //AVG by thickness between min and max
                    case -5:
                    case 0:
                        float QQ = 0.0F;
                        // Min and max start as NaN so the first usable layer sets both. A layer
                        // counts only when both its value and its thickness are non-NaN. Slot 0
                        // accumulates onto whatever Resize3D left there, and a zero thickness
                        // total sets it to 0.
                        result[c][l][1] = result[c][l][2] = float.NaN;
                        for (int k = 0; k < KB; k++)
                        {
                            if (float.IsNaN(cellValue[k]) || float.IsNaN(thickness[l][k]))
                                continue;

                            QQ += thickness[l][k];
                            result[c][l][0] += cellValue[k] * thickness[l][k];
                            if (float.IsNaN(result[c][l][1]) || result[c][l][1] > cellValue[k])
                                result[c][l][1] = cellValue[k];

                            if (float.IsNaN(result[c][l][2]) || result[c][l][2] < cellValue[k])
                                result[c][l][2] = cellValue[k];
                        }

                        if (QQ > 0)
                        {
                            result[c][l][0] /= QQ;
                        }
                        else
                        {
                            result[c][l][0] = 0.0F;
                        }

                        break;
                    //Specific depth
                    case -6:
                        result[c][l][0] = GetBedFixedDepth(model.SedimentBed.NSEDFLUME, KB, thickness[l], cellValue, level);
                        break;

                    //Mass
                    case -8:
                        result[c][l][0] = GetMassThickness(model.SedimentBed.NSEDFLUME, KB, thickness[l], cellValue, level);
                        break;

                    //Top Layer
                    case -2:
                        {
                            // topLayer[l] must be a one-based layer within KB.
                            result[c][l][0] = cellValue[topLayer[l] - 1];
                            break;
                        }

                    default:
                        // A positive option picks that layer; other options, −7 among them, leave
                        // the slot unchanged.
                        if (lyrOpt > 0 && lyrOpt <= KB)
                        {
                            //specific layer
                            result[c][l][0] = cellValue[lyrOpt - 1];
                        }

                        break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// </summary>
    /// <param name="model"></param>
    /// <param name="l"></param>
    /// <param name="cls1"></param>
    /// <param name="cls2"></param>
    /// <param name="lyrOpt"></param>
    /// <param name="topLayer"></param>
    /// <param name="kb"></param>
    /// <param name="thickness"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static float AggregationBedCell(Model model, int l, int cls1, int cls2, int lyrOpt, int[] topLayer, int kb,
                                           float[][] thickness, float[][][] data)
    {
        // −999 marks null data.
        if (data == null) return -999;

        int clsCnt = data.Length;

        //Assign()
        var cellValue = new float[kb];

        float avg = 0;
        float sumThick = 0;

        // Adds up cell l across the one-based, inclusive classes cls1..cls2. Each class
        // contributes its chosen layer, its layer sum, its thickness-weighted mean or its top
        // layer, so the result is a sum over classes, and an unlisted option gives 0. Example: two
        // classes with thicknesses 1, 1 and values 2, 4 and 6, 8 give 3 + 7 = 10 under option 0.
        for (int c = cls1; c <= cls2; c++)
        {
            int cls = c - 1;
            for (int kl = 0; kl < kb; kl++)
            {
                cellValue[kl] = data[cls][l][kl];
            }

            //specific layer
            if (lyrOpt > 0 && lyrOpt <= kb)
            {
                avg += cellValue[lyrOpt - 1];
            }
            else if (lyrOpt == -3)
            {
                // Sum keeps NaN layers, so one NaN makes the class's sum NaN.
                avg += cellValue.Sum();
            }
            else if (lyrOpt == 0)
            {
                float clsSum = 0;
                // sumThick is reset for each class, so each class is averaged over its own
                // thickness total before it is added.
                sumThick = 0;
                for (int k = 0; k < kb; k++)
                {
                    sumThick += thickness[l][k];
                    clsSum += cellValue[k] * thickness[l][k];
                }

                if (sumThick > 0)
                {
                    avg += clsSum / sumThick;
                }
                else
                {
                    avg += 0.0F;
                }
            }
            else if (lyrOpt == -2)
            {
                // topLayer[l] must be a one-based layer within kb.
                avg += cellValue[topLayer[l] - 1];
            }
        }

        return avg;
    }

    /// <summary>
    /// Single-class form: data is [cell][layer], and cell l is reduced by the same options, with
    /// one thickness-weighted mean over all layers. NaN values are not skipped, so a NaN layer
    /// makes the sum or mean NaN. Null data gives −999 and an unlisted option 0.
    /// </summary>
    public static float AggregationBedCell(int l, int lyrOpt, int[] topLayer, int kb, float[][] thick, float[][] data)
    {
        if (data == null) return -999;

        int clsCnt = data.Length;

        //Assign()
        var cellValue = new float[kb];

        float avg = 0;
        float sumThick = 0;

        for (int kl = 0; kl < kb; kl++)
        {
            cellValue[kl] = data[l][kl];
        }

        //specific layer
        if (lyrOpt > 0 && lyrOpt <= kb)
        {
            avg += cellValue[lyrOpt - 1];
        }
        else if (lyrOpt == -3)
        {
            avg += cellValue.Sum();
        }
        else if (lyrOpt == 0)
        {
            for (int k = 0; k < kb; k++)
            {
                sumThick += thick[l][k];
                avg += cellValue[k] * thick[l][k];
            }

            if (sumThick > 0)
            {
                avg /= sumThick;
            }
            else
            {
                avg = 0.0F;
            }
        }
        else if (lyrOpt == -2)
        {
            avg += cellValue[topLayer[l] - 1];
        }

        return avg;
    }

    /// <summary>
    /// Return a float array of values for selected LayerOption
    /// Per Cells, Per layers
    /// </summary>
    /// <param name="model"></param>
    /// <param name="lyrOpt">LayerOption</param>
    /// <param name="topLayer"></param>
    /// <param name="thickness"></param>
    /// <param name="data">[LC][KB]</param>
    /// <param name="cellIdx"></param>
    /// <returns></returns>
    public static float[] AggregationBed(Model model, int lyrOpt, int[] topLayer, float[][] thickness,
                                         float[][] data, int[] cellIdx = null)
    {
        if (data == null) return null;

        // KB comes from model.KB, not from data, so each row of data and thickness needs at least
        // that many layers.
        int LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;
        int KB = model.KB;

        //Assign()
        var cellValue = new float[KB];
        var result = new float[LC];

        for (int l = 0; l < LC; l++)
        {
            // data and topLayer are read at grid index LL, while thickness and the result use
            // output position l.
            int LL = cellIdx == null ? l : cellIdx[l];
            for (int kl = 0; kl < KB; kl++)
            {
                cellValue[kl] = data[LL][kl];
            }

            //specific layer
            if (lyrOpt > 0 && lyrOpt <= KB)
            {
                result[l] = cellValue[lyrOpt - 1];
            }
            else if (lyrOpt == -3) //All
            {
                // Sum keeps NaN layers, so one NaN gives NaN.
                result[l] = cellValue.Sum();
            }
            else if (lyrOpt == 0) //Avg.
            {
                float sumThickness = 0;
                for (int k = 0; k < KB; k++)
                {
                    sumThickness += thickness[l][k];
                    // result[l] starts at 0 from the new array, and a zero thickness total gives
                    // 0.
                    result[l] += cellValue[k] * thickness[l][k];
                }

                if (sumThickness > 0)
                {
                    result[l] /= sumThickness;
                }
                else
                {
                    result[l] = 0.0F;
                }
            }
            else if (lyrOpt == -2) //Top
            {
                // topLayer is one-based; options not listed above leave 0.
                result[l] = cellValue[topLayer[LL] - 1];
            }
        }

        return result;
    }

    /// <summary>
    /// Return a float array of values for selected LayerOption
    /// Per Cells, Per layers
    /// </summary>
    /// <param name="model"></param>
    /// <param name="data">[CLS][LC]</param>
    /// <param name="clsIdx"></param>
    /// <param name="ratio"></param>
    /// <param name="cellIdx"></param>
    /// <returns></returns>
    public static float[][] AggregationByClass(Model model, float[][][] data, int clsIdx, float ratio = 1,
                                               int[] cellIdx = null)
    {
        // A zero ratio returns null rather than being used as a divisor.
        if (data == null || ratio == 0) return null;

        //Assign()
        int clsCnt = data.Length;
        if (data[0] == null) return null;

        var LC = cellIdx == null ? model.Grid.LC : cellIdx.Length;
        float[][] result = null;
        // data is read as [class][cell][slot] with three slots, and the result is [cell][3].
        ArrayResize.Resize2D(ref result, LC, 3);

        // A clsIdx above 0 selects that one-based class. Zero or less spans all classes and sums
        // them, and −1 then divides by the class count. Example: classes holding 2 and 4 give 3
        // for −1 and 6 for 0; a ratio of 2 halves either.
        int idxBegin = clsIdx > 0 ? clsIdx - 1 : 0;
        int idxEnd = clsIdx > 0 ? clsIdx - 1 : clsCnt - 1;

        for (int lc = 0; lc < LC; lc++)
        {
            int LL = cellIdx == null ? lc : cellIdx[lc];
            for (int i = 0; i < 3; i++)
            {
                // data is read at position lc. A NaN in the first class's first slot marks every
                // slot of the cell NaN.
                if (float.IsNaN(data[0][lc][0]))
                {
                    result[lc][i] = float.NaN;
                    continue;
                }

                for (int cls = idxBegin; cls <= idxEnd; cls++)
                {
                    result[lc][i] += data[cls][lc][i];
                }

                if (clsIdx == -1)
                {
                    result[lc][i] /= (idxEnd - idxBegin + 1);
                }

                // This overload divides by ratio.
                result[lc][i] /= ratio;
            }
        }

        return result;
    }

    /// <summary>
    /// Return a float array of values for selected LayerOption
    /// Per Cells, Per layers
    /// </summary>
    /// <param name="data">[CLS][LC]</param>
    /// <param name="clsIdx"></param>
    /// <param name="ratio"></param>
    /// <returns></returns>
    public static float[] AggregationByClass(float[][] data, int clsIdx, float ratio = 1)
    {
        if (data == null) return null;

        //Assign()
        int clsCnt = data.Length;

        if (data[0] == null) return null;
        // The cell count comes from the first class's length.
        int LC = data[0].Length;

        var result = new float[LC];

        // Class selection works as in the [class][cell][slot] overload: one class, a sum, or a
        // mean for −1.
        int idxBegin = clsIdx > 0 ? clsIdx - 1 : 0;
        int idxEnd = clsIdx > 0 ? clsIdx - 1 : clsCnt - 1;

        for (int lc = 0; lc < LC; lc++)
        {
            // A NaN in the first class marks the cell NaN without looking at the other classes.
            if (float.IsNaN(data[0][lc]))
            {
                result[lc] = float.NaN;
                continue;
            }

            for (int cls = idxBegin; cls <= idxEnd; cls++)
            {
                result[lc] += data[cls][lc];
            }

            if (clsIdx == -1)
            {
                result[lc] /= (idxEnd - idxBegin + 1);
            }

            // This overload multiplies by ratio, and a zero ratio is not rejected.
            result[lc] *= ratio;
        }

        return result;
    }

    /// <summary>
    /// Aggregates one water-column cell for each selected class through AggregationWCbyCell, with
    /// layerIdx as its layer option, and adds the first three returned slots. A NaN from any class
    /// therefore carries into the total. Class selection and the −1 mean follow AggregationByClass,
    /// and the result is then divided by ratio.
    /// </summary>
    public static float[] AggregationByClass_HF(Model m_model, Cell cell, int layerIdx, float[][] data, float depth,
                                                float bottom, object level, int clsIdx, int ratio = 1)
    {
        if (data == null) return null;

        //Assign()
        int clsCnt = data.Length;

        if (data[0] == null) return null;
        float[] result = new float[3];

        int idxBegin = clsIdx > 0 ? clsIdx - 1 : 0;
        int idxEnd = clsIdx > 0 ? clsIdx - 1 : clsCnt - 1;

        for (int cls = idxBegin; cls <= idxEnd; cls++)
        {
            var temp = AggregationWCbyCell(m_model, cell, layerIdx, data[cls], depth, bottom, level);

            // The temp.Length check matters because option −5 returns the layer array, whose
            // length need not be three.
            for (int i = 0; i < 3 && i < temp.Length; i++)
            {
                result[i] += temp[i];
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (clsIdx == -1)
            {
                result[i] /= (idxEnd - idxBegin + 1);
            }

            result[i] /= ratio;
        }

        return result;
    }
}
