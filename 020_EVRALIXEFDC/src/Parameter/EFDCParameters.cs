/*
 * Defines the parameter classes that turn model output, grid data and module settings into
 * per-cell value arrays for the viewers: a wind field, a generic array parameter that picks one
 * variable out of the output-array file, groundwater quantities, and derived 2D fields such as
 * density, roughness, Coriolis and eddy viscosity. Every reader works on either all active cells
 * (Grid.LC) or the positions listed in cellIdx, and returns one row holding one value per
 * requested cell. The time-series readers call the per-step read once per index, open the output
 * file only when it was closed, and stop early on escape or missing data by shortening timeIdxEnd.
 * EFDCArrays keeps the chosen variable in shared state, so ApplyRequest or GetTimeSeriesValues
 * must run before its other readers return data.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using System;

namespace EVRALIX.EFDC.Parameter
{
    // EFDC+ Parameters

    /// <summary>
    /// Wind Field
    /// </summary>
    public class CycloneWind : WindVector
    {
        /// <summary>
        /// Sets only the display labels and the wind-field group; the vector data handling comes
        /// from the WindVector base.
        /// </summary>
        public CycloneWind(Model model) : base(model)
        {
            Name = "Wind Field";
            Desc = "Wind Field";
            Group = Group.WindField;
        }

        /// <summary>
        /// Draws this field as a surface layer in the 2D horizontal view.
        /// </summary>
        public override ViewLayerKind LayerKind2DH => ViewLayerKind.Surface;
    }

    /// <summary>
    /// EFDC+ Arrays
    /// </summary>
    public class EFDCArrays : Parameter
    {
        /// <summary>
        /// Entry of OutputArray.ListArray chosen by the request's class option; it is cleared and
        /// reselected by ApplyRequest and GetTimeSeriesValues and stays null when the option is out
        /// of range. Describe and GetLyrName read its ID without a null check, so a variable must
        /// be selected before they are called.
        /// </summary>
        private EFDCArray m_variable;

        public EFDCArrays(Model model) : base(model, Parameters.EFDCArrays)
        {
            Name = "EFDC+ Arrays";
            Desc = "EFDC+ Arrays";
            Abbr = "";
            Group = Group.EFDCArrays;

            // Starts as one component and one layer; m_NK is replaced by the chosen variable's
            // layer count once a variable is selected.
            m_NC = 1;
            m_NK = 1;
            m_out = m_model.Results.OutputArray;
            m_3D = View3DType.VolumeWC;
            // The view options are bit flags OR-ed together; this parameter enables time series,
            // vertical and longitudinal profiles, 2D vertical, 2D horizontal and 3D views.
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// m_NK decides whether GetVerticallyAggregatedValues reads a single layer directly or
        /// aggregates, and sets how many layer values GetLayeredValues returns per cell.
        /// </summary>
        private void SetArrayLayers(int layers)
        {
            m_NK = layers;
        }

        /// <summary>
        /// Runs the base request handling first, then clears the selection so that an invalid class
        /// option leaves no variable chosen rather than an old one.
        /// </summary>
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            var result = base.ApplyRequest(request);
            m_variable = null;
            var outputArray = m_model.Results.OutputArray;
            var listArray = outputArray?.ListArray;
            // Valid options run from 0 to Count-1; a null list counts as 0 entries, so the upper
            // bound becomes -1 and every option is rejected. With 3 entries, options 0, 1 and 2
            // pass and 3 returns early.
            if ( request.ClassOption < 0 || request.ClassOption > (listArray?.Count ?? 0) -1 )
                return result;

            // The variable is kept even when it has no VarItems entry, but then layers, format and
            // 3D view stay as they were before this call.
            m_variable = listArray[request.ClassOption];
            if (m_variable != null && outputArray.VarItems != null && outputArray.VarItems.TryGetValue(m_variable.ID, out var item))
            {
                SetArrayLayers(item.Layers);
                Format = "0.000e-0";
                // Multi-layer variables get a volume view, Type 3 drawn against the bed and any
                // other type against the water column; a single-layer variable gets a surface
                // gradient.
                if(m_NK > 1)
                {
                    this.m_3D = (m_variable.Type == 3) ? View3DType.VolumeBed : View3DType.VolumeWC;
                }
                else
                {
                    this.m_3D = View3DType.SurfaceGradient;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Returns one row with a value per requested cell for the selected variable at timeIdx, or
        /// null when no variable is selected, it has no VarItems entry, or no data comes back.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var outputArray = m_model.Results.OutputArray;
            if (outputArray?.ListArray == null || m_variable == null)
                return null;

            if (outputArray.VarItems == null || !outputArray.VarItems.ContainsKey(m_variable.ID))
                return null;

            // read water depth
            var d = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            // read bottom elevation
            float[] bedZ = null;
            // Bottom elevation is read only for the elevation layer option; otherwise each cell's
            // BELV is used below.
            if (lyrOpts.LegacyLayerOption() == (int)LegacyWCV.Elevation)
                bedZ = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);

            if (m_out != null && m_variable != null)
            {
                float[][][] dd = null;
                // The result is read by the code as [component][cell position][layer]; only
                // component 0 is used.
                dd = ((OutputArray)m_out).GetData7300(m_variable.ID, timeIdx, cellIdx);

                if(dd?.Length > 0)
                {
                    int idx = 0;
                    // Depth and elevation arrays are indexed by position l, while grid cells are
                    // looked up by the real cell index idx taken from cellIdx.
                    int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                    // klyr stays 0, so the output holds exactly one row.
                    int klyr = 0;
                    float[][] vr = new float[klyr + 1][];
                    vr[0] = new float[nactive];

                    if (dd[0] == null)
                        return null;

                    for (int l = 0; l < nactive; l++)
                    {
                        idx = cellIdx == null ? l : cellIdx[l];
                        var c = m_model.Grid.Cells[idx];
                        // With no water-depth result, the cell's own Depth is used for
                        // aggregation, and no cell is masked as dry.
                        var depth = (d != null) ? d[l] : c.Depth;
                        var belv = (bedZ != null) ? bedZ[l] : c.BELV;

                        if (m_NK == 1)
                        {
                            // Single-layer variables take layer 0 directly. A cell with depth at
                            // or below HOFF is shown as NaN; for example with HOFF 0.05, a depth
                            // of 0.03 gives NaN.
                            vr[klyr][l] = (d != null) && (d[l] <= m_model.HOFF) ? float.NaN : dd[klyr][l][0];
                        }
                        else
                        {
                            // Multi-layer variables pass every layer value of the cell, with
                            // depth, bed elevation, layer option and level, to the water-column
                            // aggregation and keep its first result.
                            vr[klyr][l] = (d != null) && (d[l] <= m_model.HOFF) ? float.NaN : VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), dd[klyr][l], depth, belv, lyrOpts.LegacyLevel())[0];
                        }
                    }
                    return vr;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a [cell][time][1] array over timeIdxBegin..timeIdxEnd for the variable chosen by
        /// lyrOpts.ClassOption; it selects the variable itself and sets m_NK, but leaves format and
        /// 3D view unchanged.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            bool valid = false;

            var outItem = m_model.Results.OutputArray;
            valid = outItem.ListArray != null;
            m_variable = null;

            // Find EFDC+ Variable by Class Option       
            if (outItem.ListArray == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > outItem.ListArray.Count -1)
                return null;

            if (outItem.ListArray[lyrOpts.ClassOption] == null)
                valid = false;

            m_variable = outItem.ListArray[lyrOpts.ClassOption];
            if (m_variable != null && outItem.VarItems != null && outItem.VarItems.ContainsKey(m_variable.ID))
                valid = true;

            if (valid)
            {
                this.SetArrayLayers(outItem.VarItems[m_variable.ID].Layers);

                float[][][] result = null;
                // set aggregated results:
                double[] times = m_model.GetTimes(ID, false);
                // Clamps the end index to the last available time; with 10 times and a requested
                // end of 50, timeIdxEnd becomes 9 and is passed back to the caller.
                timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

                // set time-series data storage
                int nTS = timeIdxEnd - timeIdxBegin + 1;
                // Despite the name, this is the number of requested cells and becomes the first
                // dimension of the result.
                int nLayers = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
                int timeIdx;
                float[][] data = null;
                // Allocates the result before any data is read; steps skipped by an early stop are
                // not filled here.
                ArrayResize.Resize3D<float>(ref result, nLayers, nTS, 1);

                bool isOpen = false;
                // Records whether the output file was already open so only a file opened here is
                // closed afterwards.
                isOpen = m_out != null && m_out.IsOpened;
                if (m_out != null && !isOpen)
                    m_out.Open(false);

                double timeVal;
                double simEndTime = m_model.JsonInputData.RunControl.Timing.EndTime;
                // Resets progress reporting and clears any earlier escape request so that it
                // cannot stop this load.
                IODiagnostic.Instance.Reset(nTS);
                Common.Utilities.isEscape = false;
                for (int t = 0; t < nTS; t++)
                {
                    timeIdx = timeIdxBegin + t;
                    // The time value feeds only the progress report; without a time list the run
                    // start time is used.
                    timeVal = (times != null) ? times[timeIdx] : m_model.JsonInputData.RunControl.Timing.StartTime;

                    // escape
                    if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                    {
                        // On escape, timeIdxEnd is moved back to the last step loaded; for example
                        // with begin 5 and escape at t = 3, steps 5 to 7 are kept and timeIdxEnd
                        // becomes 7.
                        nTS = t;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }

                    // Passes -1 as the time; the array data itself is read by timeIdx.
                    data = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                    if (data == null)
                    {
                        // A step that yields no data ends the load the same way as escape, keeping
                        // only the steps read so far.
                        nTS = t;
                        timeIdxEnd = timeIdx - 1;
                        break;
                    }

                    // Moves the single row for this step into the per-cell series at position t.
                    for (int L = 0; L < nLayers; L++)
                        result[L][t][0] = data[0][L];
                    IODiagnostic.Instance.UpdateProgress(nTS, t, timeVal, simEndTime);
                }

                // Leaves the file in the same open or closed state it had on entry.
                if (m_out != null && !isOpen)
                    m_out.Close();

                return result;
            }
            return null;
        }

        /// <summary>
        /// Returns an array indexed [cell][layer] with m_NK values per cell from component 0 of the
        /// selected variable; NaN inputs are skipped and keep the new array's default of 0.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (m_out != null && m_variable != null)
            {
                float[][][] dd = null;
                dd = ((OutputArray)m_out).GetData7300(m_variable.ID, timeIdx, cellIdx);
                if (dd?.Length > 0)
                {
                    int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                    float[][] vr = new float[nactive][];
                    vr[0] = new float[nactive];
                    for (int l = 0; l < nactive; l++)
                    {
                        vr[l] = new float[m_NK];
                        for (int k = 0; k < m_NK; k++)
                        {
                            if (!Single.IsNaN(dd[0][l][k]))
                                vr[l][k] = dd[0][l][k];
                        }
                    }
                    return vr;
                }
            }

            return null;
        }

        /// <summary>
        /// Labels the field with the variable ID plus the layer suffix for the request, and marks
        /// it time-invariant when the variable's TimeVar is 0.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            string name = m_variable.ID;
            name += VerticalAggregation.LayerSuffix(this, request.LegacyLayerOption(), request.LegacyLevel(), false);

            return base.Describe(request) with
            {
                Name = name,
                IsTimeInvariant = m_variable.TimeVar == 0,
            };
        }

        /// <summary>
        /// Returns per-layer values for a vertical profile, or null when there is no list, the
        /// profile view is disabled, no variable is selected or its ID has no VarItems entry; any
        /// exception is logged and also gives null.
        /// </summary>
        protected internal override float[][] GetProfileValues(double time, int timeIdx, FieldRequest request,
            int[] cellIdx)
        {
            try
            {
                var outputArray = m_model.Results.OutputArray;
                if (outputArray.ListArray == null)
                    return null;

                if ((this.ViewOpt & VIEW_VP) == 0)
                    return null;

                if (this.m_variable == null)
                    return null;

                // Sets the component count to the number of variable entries before reading.
                m_NC = outputArray.VarItems.Count;
                if (outputArray.VarItems.ContainsKey(m_variable.ID))
                {
                    return GetLayeredValues(time, timeIdx, request, cellIdx);
                }
            }
            catch (Exception e)
            {
                LimitedLogger.Log("Error: {0}", e.Message);
            }
            return null;
        }

        /// <summary>
        /// Reports the layer count of the list entry at idx without changing the current selection;
        /// any failed lookup gives 0.
        /// </summary>
        public int VariableLayerCount(int idx)
        {
            var outputArray = m_model.Results.OutputArray;
            if (outputArray != null && outputArray.VarItems != null)
            {
                var listArray = outputArray.ListArray;
                if (listArray != null && MathHelpers.IsBetween(idx, 0, listArray.Count - 1))
                {
                    var ea = listArray[idx];
                    if (outputArray.VarItems.ContainsKey(ea.ID))
                    {
                        var eo = outputArray.VarItems[ea.ID];
                        if (eo != null)
                            return eo.Layers;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Builds the variable ID plus layer suffix like Describe, but passes the negation of
        /// uselyr as the suffix flag, so the default call differs from Describe's, which passes
        /// false.
        /// </summary>
        public string GetLyrName(Model model, FieldRequest lyrOpts, bool uselyr = false)
        {
            string variableName = m_variable.ID;

            variableName += VerticalAggregation.LayerSuffix(this, lyrOpts.LegacyLayerOption(), lyrOpts.LegacyLevel(), !uselyr);

            return variableName;
        }
    }

    // EFDC+ Parameters

    public class Groundwater : Parameter
    {
        /// <summary>
        /// Shared base for groundwater parameters; the subclass supplies the parameter id, which
        /// selects what is read from the water-column output.
        /// </summary>
        public Groundwater(Model model, Parameters id) : base(model, id)
        {
            Name = "Groundwater";
            Desc = "Groundwater";
            Abbr = "";
            Group = Group.Groundwater;
            // Reads from the water-column output; a subclass may rebind this to another output, as
            // GroundwaterFluxes does.
            m_out = model.Results.OutputWC;

            m_NC = 1;
            m_NK = 1;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Resolves the step from time and timeIdx, reads this parameter's water-column values, and
        /// keeps element [0][position][0] for each requested cell; dry cells are not masked.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);

            // Get data
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var bv = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
            if (bv == null)
                return null;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
                d[j] = bv[0][j][0];

            return new float[][] { d };
        }

        /// <summary>
        /// Same stepping and stop rules as the array time series, but uses the results' global time
        /// list and reads the water column directly at each step.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] result = null;

            // set aggregated results:
            double[] times = m_model.Results.Times;
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            // set time-series data storage
            int nTS = timeIdxEnd - timeIdxBegin + 1;
            int nLayers = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            int timeIdx;
            float[][][] data = null;
            ArrayResize.Resize3D<float>(ref result, nLayers, nTS, 1);

            // With no output bound, returns null after the result has been allocated, without
            // touching any file.
            if (m_out == null)
                return null;

            // Open out only if needed
            bool isOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isOpen)
                m_out.Open(false);

            double timeVal;
            double simEndTime = m_model.JsonInputData.RunControl.Timing.EndTime;
            IODiagnostic.Instance.Reset(nTS);
            Common.Utilities.isEscape = false;
            for (int t = 0; t < nTS; t++)
            {
                timeIdx = timeIdxBegin + t;
                timeVal = (times != null) ? times[timeIdx] : m_model.JsonInputData.RunControl.Timing.StartTime;

                // escape
                if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                {
                    nTS = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                // Reads the water column for this parameter ID by step index and keeps the first
                // layer of component 0.
                data = m_model.Results.ReadWaterColumn(ID, timeIdx, cellIdx);
                if (data == null)
                {
                    nTS = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                for (int L = 0; L < nLayers; L++)
                    result[L][t][0] = data[0][L][0];
                IODiagnostic.Instance.UpdateProgress(nTS, t, timeVal, simEndTime);
            }

            // Close out only if the file was originally closed and we opened it.
            if (m_out != null && !isOpen)
                m_out.Close();

            return result;
        }
    }

    /// <summary>
    /// Parameter for groundwater flow.
    /// </summary>
    public class GroundwaterFlow : Groundwater
    {
        /// <summary>
        /// Uses the groundwater id for flow and offers cubic meters and cubic feet per second as
        /// its two units, with a minimum valid value of 0.
        /// </summary>
        public GroundwaterFlow(Model model) : base(model, Parameters.GroundwaterFlow)
        {
            Name = "Groundwater Flow";
            Desc = "Groundwater Flow";
            Abbr = "QGW";

            m_units = new Units[] {new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()};
            m_ValidMin = 0;
        }
    }

    /// <summary>
    /// Parameter for HYD_OUT or GW_ELV file.
    /// </summary>
    public class GroundwaterElevation : Groundwater
    {
        /// <summary>
        /// Elevation uses meters and feet, with the same minimum valid value of 0 as the other
        /// groundwater quantities.
        /// </summary>
        public GroundwaterElevation(Model model) : base(model, Parameters.GroundwaterElevation)
        {
            Name = "Groundwater Elevation";
            Desc = "Groundwater Elevation";
            Abbr = "AGWELV";

            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_ValidMin = 0;
        }
    }

    /// <summary>
    /// Parameter for HYD_OUT or GW_TR file.
    /// </summary>
    public class GroundwaterTranspirationRate : Groundwater
    {
        /// <summary>
        /// Transpiration rate is reported in cubic meters and cubic feet per second.
        /// </summary>
        public GroundwaterTranspirationRate(Model model) : base(model, Parameters.GroundwaterTranspirationRate)
        {
            Name = "Transpiration Rate";
            Desc = "Groundwater Transpiration Rate";
            Abbr = "EVAPSW";

            m_units = new Units[] {new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond()};
            m_ValidMin = 0;
        }
    }

    /// <summary>
    /// Parameter for HYD_OUT or GW_EV file.
    /// </summary>
    public class GroundwaterEvaporationRate : Groundwater
    {
        /// <summary>
        /// Evaporation rate uses the same flow unit pair as groundwater flow and transpiration.
        /// </summary>
        public GroundwaterEvaporationRate(Model model) : base(model, Parameters.GroundwaterEvaporationRate)
        {
            Name = "Evaporation Rate";
            Desc = "Groundwater Evaporation Rate";
            Abbr = "EVAPGW";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_ValidMin = 0;
        }
    }

    /// <summary>
    /// Parameter for HYD_OUT or GW_ZONE
    /// </summary>
    public class GroundwaterZone : Groundwater
    {
        /// <summary>
        /// The zone is a dimensionless field offered only in the 2D horizontal and 3D views, so no
        /// time series is offered.
        /// </summary>
        public GroundwaterZone(Model model) : base(model, Parameters.GroundwaterZone)
        {
            Name = "Groundwater Zone";
            Desc = "Groundwater Zone";
            Abbr = "";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_ValidMin = 0;

            ViewOpt = VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Ignores time and returns the module's GWSeries value for each requested cell; for
        /// cellIdx {4, 9} the row is {GWSeries[4], GWSeries[9]}.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var bv = this.m_model.GroundwaterModule.GWSeries;

            int i;
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                i = cellIdx == null ? j : cellIdx[j];
                d[j] = bv[i];
            }

            return new float[][] {d};
        }
    }

    /// <summary>
    /// Mirrors GroundwaterZone but reads the module's GWFactor values and adds the longitudinal
    /// profile view.
    /// </summary>
    public class GroundwaterFactor : Groundwater
    {
        public GroundwaterFactor(Model model) : base(model, Parameters.GroundwaterFactor)
        {
            Name = "Groundwater Factor";
            Desc = "Groundwater Factor";
            Abbr = "";
            
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_ValidMin = 0;

            ViewOpt = VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Ignores time and copies GWFactor at each real cell index into one row.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            var bv = this.m_model.GroundwaterModule.GWFactor;

            int i;
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                i = cellIdx == null ? j : cellIdx[j];
                d[j] = bv[i];
            }

            return new float[][] { d };
        }
    }

    /// <summary>
    /// Parameter for BC_OUT
    /// </summary>
    public class GroundwaterFluxes : Groundwater
    {
        /// <summary>
        /// Rebinds the output to the boundary-condition output set up in the base constructor, so
        /// file open and close in the time series apply to that file.
        /// </summary>
        public GroundwaterFluxes(Model model) : base(model, Parameters.GroundwaterFluxes)
        {
            Name = "Groundwater Fluxes";
            Desc = "Groundwater Fluxes";
            Abbr = "";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_out = m_model.Results.OutputBC;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Logs and returns null when the boundary-condition output is missing; otherwise reads
        /// this parameter's values at the resolved step and keeps [0][position][0] for each cell.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (m_model.Results.OutputBC == null)
            {
                LimitedLogger.Log("Could not find BC output.");
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);

            // Get data
            int i;
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var bv = m_model.Results.OutputBC.ReadBCs(ID, timeIdx, cellIdx);
            if (bv == null)
                return null;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                i = cellIdx == null ? j : cellIdx[j];
                d[j] = bv[0][j][0];
            }

            return new float[][] {d};
        }

        /// <summary>
        /// Same stepping, escape and truncation rules as the base time series, reading
        /// boundary-condition values at each step; progress is reported with -1 for the current and
        /// end times.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            if (m_out == null)
                return null;

            if (m_model.Results.OutputBC == null)
            {
                LimitedLogger.Log("Could not find BC output.");
                return null;
            }

            float[][][] result = null;

            // set aggregated results:
            double[] times = m_model.GetTimes(ID, false);
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;

            // set time-series data storage
            int nTS = timeIdxEnd - timeIdxBegin + 1;
            int nLayers = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;

            int timeIdx;
            float[][][] data = null;
            ArrayResize.Resize3D<float>(ref result, nLayers, nTS, 1);

            // Open out only if needed
            bool isOpen = m_out.IsOpened;
            if (!isOpen)
                m_out.Open(false);

            IODiagnostic.Instance.Reset(nTS);
            Common.Utilities.isEscape = false;
            for (int t = 0; t < nTS; t++)
            {
                timeIdx = timeIdxBegin + t;

                // escape
                if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                {
                    nTS = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                data = m_model.Results.OutputBC.ReadBCs(ID, timeIdx, cellIdx);
                if (data == null)
                {
                    nTS = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }

                for (int L = 0; L < nLayers; L++)
                    result[L][t][0] = data[0][L][0];
                IODiagnostic.Instance.UpdateProgress(nTS, t, -1, -1);
            }

            // Close out only if the file was originally closed and we opened it.
            if (!isOpen)
                m_out.Close();

            return result;
        }
    }

    /// <summary>
    /// 2D Param. Water Density (kg/m3) DENS - HLW241
    /// </summary>
    public class WaterDensity : Parameter
    {
        /// <summary>
        /// A derived single-layer density with no output file of its own; it is computed from other
        /// parameters at read time.
        /// </summary>
        public WaterDensity(Model model) : base(model, Parameters.Density)
        {
            Name = "Water Density";
            Desc = "Water Density (kg/m3)";
            Abbr = "WD";
            Group = Group.Derived;

            m_NC = 1;
            m_NK = 1;

            m_units = new Units[] { new UnitDensityKilogramPerCubicMeter(), new UnitDensityKilogramPerCubicMeter() };
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Builds density per cell from salinity, temperature and suspended sediment, each read
        /// only when its module is on, through the same request so all inputs share one vertical
        /// aggregation; inputs whose module is off are passed as null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);

            float[] sal = null, temp = null, ssc = null;
            if (m_model.IsSalinityOn)
            {
                Parameter param = m_model.GetParameter(Parameters.Salinity);
                // Takes the first row of the salinity result as the per-cell array.
                sal = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter param = m_model.GetParameter(Parameters.Temperature);
                temp = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }

            if (this.m_model.IsSedimentOn)
            {
                Parameter param = m_model.GetParameter(Parameters.SSC);
                ssc = param.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx)[0];
            }

            // Water depth is required; without it the whole field is null.
            var depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
                return null;

            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                // Cells at or below HOFF depth are NaN; others are computed from position j in
                // each input array.
                d[j] = (depth[j] <= m_model.HOFF) ? Single.NaN : GetWaterDensity(j, sal, temp, ssc);
            }

            return new float[][] { d };
        }

        /// <summary>
        /// Ignores cell indices outside the active range before passing the value on to the base
        /// handling.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            base.UpdateCellIC(value, clsOpt, cellIdx, lyrOpt);
        }
    }

    /// <summary>
    /// 2D Param. Bottom Roughness (m) RSD - HLW106 - Hydrodynamics; z0b
    /// </summary>
    public class Roughness : Parameter
    {
        /// <summary>
        /// Editable roughness with no output file; values come from the bottom-drag settings and
        /// grid cells, in meters or inches.
        /// </summary>
        public Roughness(Model model) : base(model, Parameters.Roughness)
        {
            Name = "Roughness";
            Desc = "Bottom Roughness";
            Abbr = "Z0";
            Group = Group.Derived;

            m_editable = true;
            m_NC = 1;
            m_NK = 1;

            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthInch() };
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Returns [cell][m_NK] with only index 0 filled: each cell's own Rough when the bottom
        /// drag varies in space, otherwise the single constant for all cells; time is ignored.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int idx;
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][] d = null;
            ArrayResize.Resize2D<float>(ref d, nactive, m_NK);

            BottomDrag bottomDrag = m_model.HydroModule.ControlData.BottomDrag;
            for (int l = 0; l < nactive; l++)
            {
                idx = cellIdx == null ? l : cellIdx[l];
                d[l][0] = (bottomDrag.SpatiallyVary) ? m_model.Grid.Cells[idx].Rough : bottomDrag.Constant;
            }

            return new float[][][] { d };
        }

        /// <summary>
        /// Flattens the first column of GetValues into one row for the requested cells.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var cv = GetValues(time, timeIdx, cellIdx);
            var d = new float[nactive];
            if (d == null)
                return null;

            for (int j = 0; j < nactive; j++)
                d[j] = cv[0][j][0];

            return new float[][] { d };
        }

        /// <summary>
        /// Writes the value straight into the cell's Rough, ignoring class and layer options; these
        /// edits show in GetValues only while bottom drag is set to vary in space.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if (cellIdx < 0 || cellIdx >= m_model.Grid.LC)
                return;

            Cell cell = m_model.Grid.Cells[cellIdx];
            cell.Rough = value;
        }
    }

    /// <summary>
    /// Parameter. Coriolis Parameter, f = 2*Omega*sin(latitude) (1/s)FCORC - HLWV75
    /// </summary>
    public class CoriolisEffect : Parameter
    {
        /// <summary>
        /// Coriolis values come from control data or grid cells, not output files, and are shown in
        /// scientific format.
        /// </summary>
        public CoriolisEffect(Model model) : base(model, Parameters.CoriolisEffect)
        {
            Name = "Coriolis Coefficient";
            Desc = "Coriolis Parameter, f = 2*Omega*sin(latitude) (1/s)";
            Abbr = "FCORC";
            Group = Group.Derived;

            m_format = "0.00e0";
            m_NC = 1;
            m_NK = 1;

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Uses each cell's FCORC when SpatiallyVarying is above 0, otherwise the constant cast to
        /// float for every cell; time is ignored.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int idx;
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][] d = null;
            ArrayResize.Resize2D<float>(ref d, nactive, m_NK);
            Coriolis coriolis = m_model.HydroModule.ControlData.Coriolis;
            for (int l = 0; l < nactive; l++)
            {
                idx = cellIdx == null ? l : cellIdx[l];
                d[l][0] = (coriolis.SpatiallyVarying > 0) ? m_model.Grid.Cells[idx].FCORC : (float)coriolis.Constant;
            }

            return new float[][][] { d };
        }

        /// <summary>
        /// Returns null only if GetValues does; otherwise copies the first column into one row.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var cv = GetValues(time, timeIdx, cellIdx);
            if (cv == null)
                return null;

            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
                d[j] = cv[0][j][0];

            return new float[][] { d };
        }
    }

    /// <summary>
    /// 2D Param. Smagorinsky's coefficient (AHD).  Horizontal Eddy Viscosity for 2D Computations (m2/sec) - AH-HLWV81.<p/>
    /// This parameter displays the actual non-dimensional value used in the Hydrodynamic computaions. The value is derived from
    /// a combination of 4 values in the HydroModule: SMAG, CDS, DXYP, TVAR1S. In Horizontal resolution the importan value SMAG 
    /// can be modified / displayed.
    /// </summary>
    public class SmagorinskyCoefficient : Parameter
    {
        /// <summary>
        /// Editable, dimensionless and non-negative; the values are read from the hydrodynamic
        /// module's coefficient map rather than an output file.
        /// </summary>
        public SmagorinskyCoefficient(Model model) : base(model, Parameters.SmagorinskyCoefficient)
        {
            Name = "Smagorinsky's Coefficient (AHD)";
            Desc = "Smagorinsky's Coefficient for Velocity Shear";
            Abbr = "AHD";
            Group = Group.Derived;

            m_format = "0.00e0";
            m_editable = true;
            m_NC = 1;
            m_NK = 1;

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Reads the map for AHD from the hydrodynamic module, indexed by real cell index; cells
        /// that fail isHMD become NaN, and time and request are ignored.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Read the internal map product, applied to active cells only. 
            var ahx = this.m_model.HydroModule.GetAHxMap(m_model.HydroModule.MapAHD);
            if (ahx == null)
                return null;

            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                int realIdx = cellIdx == null ? j : cellIdx[j];
                d[j] = m_model.HydroModule.isHMD(realIdx) ? ahx[realIdx] : Single.NaN;
            }

            return new float[][] { d };
        }

        /// <summary>
        /// Wraps the single aggregated row with a default request, so both read paths give the same
        /// values.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            var lyrOpts = new FieldRequest();
            var d = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);

            return new float[][][] { d };
        }

        /// <summary>
        /// Overrides the displayed format to four fixed decimals; 0.2 shows as 0.2000, unlike the
        /// scientific format set in the constructor.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            return base.Describe(request) with
            {
                Format = "F4",
            };
        }
    }

    /// <summary>
    /// 2D Param. Background Horizontal Eddy Viscosity for 2D Computations (m2/sec) - AH-HLWV82
    /// </summary>
    public class BackgroundHorizontalEddyViscosity : Parameter
    {
        /// <summary>
        /// Editable background viscosity in square meters per second, read from the same kind of
        /// module map as the Smagorinsky coefficient.
        /// </summary>
        public BackgroundHorizontalEddyViscosity(Model model) : base(model, Parameters.BackgroundEddyViscosity)
        {
            Name = "Background Eddy Viscosity (AHO)";
            Desc = "Background Horizontal Eddy Viscosity";
            Abbr = "AHO";
            Group = Group.Derived;

            m_editable = true;
            m_NC = 1;
            m_NK = 1;

            m_units = new Units[] { new UnitViscositySqMeterPerSecond(), new UnitViscositySqMeterPerSecond() };
            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Reads the AHO map and applies the same isHMD mask, giving NaN where it fails.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Read the internal map product, applied to active cells only
            var ahx = this.m_model.HydroModule.GetAHxMap(m_model.HydroModule.MapAHO);
            if (ahx == null)
                return null;

            int nactive = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var d = new float[nactive];
            for (int j = 0; j < nactive; j++)
            {
                int realIdx = cellIdx == null ? j : cellIdx[j];
                d[j] = m_model.HydroModule.isHMD(realIdx) ? ahx[realIdx] : Single.NaN;
            }

            return new float[][] { d };
        }

        /// <summary>
        /// Returns the aggregated row wrapped in the three-level array with a default request.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            var lyrOpts = new FieldRequest();
            var d = GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);

            return new float[][][] { d };
        }

        /// <summary>
        /// Shows values with four fixed decimals in the description.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            return base.Describe(request) with
            {
                Format = "F4"
            };
        }
    }
}
