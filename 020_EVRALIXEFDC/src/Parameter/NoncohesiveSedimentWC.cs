/*
 * Defines display parameters that turn model state, output files, atmospheric arrays and input
 * fields into float arrays shaped [class][cell][layer], or [class][cell] once vertically
 * aggregated. Noncohesive sediment reads either initial conditions or stored output. The Thermal
 * family shares a time-series loop and two helpers that fetch total suspended sediment and the
 * water quality field. The light extinction, Secchi and solar radiation parameters pass those two
 * inputs to WqParamHelpers one cell at a time. Several parameters copy per-cell arrays from the
 * atmospheric module, and bed temperature computes its values when stored output cannot be used.
 * The TimeVaryingField family wraps an EfdcField, matches times against the field's own time list,
 * and must assign the field before calling UpdateUnits.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.FieldData;
using System.Linq;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Total noncohesive Sediment concentration
    /// </summary>
    public class NoncohesiveSedimentWC : SuspendedSediment
    {
        /// <summary>
        /// Builds the noncohesive sediment concentration parameter with one class per noncohesive
        /// grain class, taken from the model's NSND count.
        /// </summary>
        public NoncohesiveSedimentWC(Model model) : base(model, Common.Enums.Parameters.SND)
        {
            Name = "Non-cohesive Sediments";
            Desc = "Non-cohesive Sediment Concentration";
            Abbr = "SND";

            // The class count sizes the first dimension of every array GetValues returns and
            // bounds its copy loops.
            m_NC = m_model.NSND;
        }

        /// <summary>
        /// Returns concentrations as [class][cell][layer]. At the initial time, or when no output
        /// is attached, it uses the sediment initial conditions; otherwise it reads the stored
        /// output. A null cellIdx means every cell; otherwise the array lists the requested cell
        /// indices, and the second dimension follows their order.
        /// </summary>
        override public float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Pre-sizes the result so that classes, cells or layers not filled below stay zero.
            ArrayResize.Resize3D(ref values, m_NC, len, m_NK);
            // Any index of zero or less, including a negative "no match" index, falls back to
            // initial conditions.
            if (timeIdx <= 0 || m_out == null)
            {
                if (cellIdx == null)
                {
                    // In the IC array the NSED cohesive classes come first, so skipping them
                    // leaves only the noncohesive classes; this replaces the pre-sized array with
                    // the initial-condition rows for the whole grid.
                    values = m_model.SedimentModule.IC.Skip(m_model.NSED).ToArray();
                }
                else
                {
                    // For a cell subset, each requested position i receives the initial-condition
                    // row of grid cell L.
                    for (int i = 0; i < len; i++)
                    {
                        int L = cellIdx == null ? i : cellIdx[i];
                        for (int n = 0; n < m_NC; n++)
                        {
                            // Guards against an IC array holding fewer classes than NSED plus
                            // NSND; classes beyond its end keep their zero-filled rows.
                            if (n + m_model.NSED < m_model.SedimentModule.IC.Length)
                            {
                                values[n][i] = m_model.SedimentModule.IC[n + m_model.NSED][L];
                            }
                        }
                    }
                }
            }
            else if (timeIdx > 0)
            {
                float[][][] data = null;

                // Output of version 110 is read through ReadAQModel, which puts the NSED cohesive
                // classes first, so they are skipped; other versions use the generic reader.
                if (m_out.Version == 110)
                {
                    data = ReadAQModel(timeIdx, cellIdx).Skip(m_model.NSED).ToArray();
                }
                else
                {
                    data = m_out.ReadData(Common.Enums.Parameters.SND, timeIdx, cellIdx);
                }

                // A failed read returns null, not a zero-filled array, so callers can tell missing
                // output from zero concentration.
                if (data == null) return null;
                for (int n = 0; n < m_NC; n++)
                {
                    // Classes missing from the read data keep the zeros from the allocation.
                    if (n < data.Length)
                    {
                        for (long i = 0; i < len; i++)
                        {
                            long L = cellIdx == null ? i : cellIdx[i];
                            // Grid.Cell takes a one-based index, hence the +1 on the zero-based L.
                            Cell cell = m_model.Grid.Cell((int)L + 1);
                            // Copying starts at the cell's bottom active layer KL, which is
                            // one-based. For example, with KL = 3 and m_NK = 5, layers 2 to 4 are
                            // copied and layers 0 and 1 stay zero. The read data is indexed by
                            // request position i, not by grid cell L.
                            for (int k = cell.KL - 1; k < m_NK; k++)
                            {
                                values[n][i][k] = data[n][i][k];
                            }
                        }
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Builds the display name from a class prefix and the layer label. For example, class
        /// option 2 gives "NoCo2" followed by the layer name, while class option 0 gives the total
        /// label.
        /// </summary>
        public override FieldDescription Describe(FieldRequest request)
        {
            string lyrName = VerticalAggregation.LayerName(request.LegacyLayerOption(), m_model.Grid.KC, request.LegacyLevel());
            string prefix = request.ClassOption == 0 ? "Total Non-Cohesives" : "NoCo" + request.ClassOption;
            // The base description is copied with a record with-expression, changing only its
            // Name.
            return base.Describe(request) with { Name = prefix + lyrName };
        }
    }

    /// <summary>
    /// Thermal parameters
    /// </summary>
    public class Thermal : WaterColumn
    {
        /// <summary>
        /// Base for single-class water-column thermal and optics parameters; each instance has KC
        /// layers by default and is grouped under water quality.
        /// </summary>
        public Thermal(Model model, Common.Enums.Parameters parId) : base(model, parId)
        {
            Group = Common.Enums.Group.WaterQuality;
            m_NC = 1;
            // Subclasses that produce only one value per cell set m_NK back to 1 after this
            // constructor runs.
            m_NK = model.Grid.KC;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
            m_3D = View3DType.VolumeWC;
        }

        /// <summary>
        /// Builds a time series for each requested cell as [cell][time][1] by calling
        /// GetVerticallyAggregatedValues once per time step. Requested cells at or below the dry
        /// depth HOFF become NaN. On return, timeIdxEnd is lowered to the last step that was
        /// actually filled.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] result = null;
            // Unlike the other readers here, cellIdx is dereferenced directly, so a cell list must
            // be supplied.
            int len = cellIdx.Length;
            int L;

            float[][] cv = null;
            float[] wd = null;

            float depth;

            OutputWS wsModel = m_model.Results.OutputWS;

            double[] times = m_model.GetTimes(ID);
            // Clamps the end index to the last stored time. For example, a begin of 5 and an end
            // of 20, with 12 stored times, gives an end of 11 and 7 steps.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int len_Time = timeIdxEnd - timeIdxBegin + 1;
            ArrayResize.Resize3D(ref result, len, len_Time, 1);
            // The begin and end times feed only the progress report; when the parameter has no
            // time list, the run start and end times stand in.
            double timeBegin = times != null ? times[timeIdxBegin] : m_model.JsonInputData.RunControl.Timing.StartTime;
            double timeEnd = times != null ? times[timeIdxEnd] : m_model.JsonInputData.RunControl.Timing.EndTime;
            bool opened = m_out == null ? false : m_out.IsOpened;
            // Files are opened only if closed here, and the opened flags let the cleanup below
            // close only what this method opened.
            if (m_out != null && !opened) m_out.Open();
            bool wsOpend = wsModel == null ? false : wsModel.IsOpened;
            if (wsModel != null && !wsOpend) wsModel.Open();

            IODiagnostic.Instance.Reset(len_Time);
            Utilities.isEscape = false;
            for (int t = 0; t < len_Time; t++)
            {
                int curIdx = timeIdxBegin + t;
                // A user escape stops the loop and moves timeIdxEnd back to the last completed
                // step. The result array keeps its full allocated length, so the caller must use
                // timeIdxEnd to know how many slots hold data.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    len_Time = t;
                    timeIdxEnd = curIdx - 1;
                    break;
                }

                // Without a time list, every step is requested at the run start time and only the
                // index changes.
                timeBegin = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[curIdx];

                wd = m_model.Results.GetWaterDepth(timeBegin, curIdx, cellIdx, false);
                // A missing depth or aggregated field ends the series at the previous step, in the
                // same way as an escape.
                if (wd == null)
                {
                    len_Time = t;
                    timeIdxEnd = curIdx - 1;
                    break;
                }
                cv = GetVerticallyAggregatedValues(timeBegin, curIdx, lyrOpts, cellIdx);
                if (cv == null)
                {
                    len_Time = t;
                    timeIdxEnd = curIdx - 1;
                    break;
                }
                for (int i = 0; i < len; i++)
                {
                    L = cellIdx == null ? i : cellIdx[i];
                    Cell c = m_model.Grid.Cells[L];
                    depth = wd != null ? wd[i] : 0;
                    // Only class 0 of the aggregated values is stored; the loop below then masks
                    // every slot of a dry cell.
                    result[i][t][0] = cv[0][i];
                    for (int h = 0; h < result[i][t].Length; h++)
                    {
                        if (depth <= m_model.HOFF)
                        {
                            result[i][t][h] = float.NaN;
                        }
                    }
                }

                IODiagnostic.Instance.UpdateProgress(len_Time, t, timeBegin, timeEnd, true);
            }
            // Closes only the files that this method opened, so a file opened earlier by the
            // caller stays open.
            if (m_out != null && !opened) m_out.Close();
            if (wsModel != null && !wsOpend) wsModel.Close();

            return result;
        }

        /// <summary>
        /// Returns total suspended sediment per layer from the CONC parameter, with class option 0
        /// forced (the option that the Describe method above labels as the total). It returns null
        /// when sediment is off or CONC is not registered, and the extinction helpers receive that
        /// null as-is.
        /// </summary>
        protected float[][] GetSuspendedSediment(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx)
        {
            if (!m_model.IsSedimentOn)
            {
                return null;
            }

            Parameter param = m_model.GetParameter(Common.Enums.Parameters.CONC);
            if (param == null) return null;
            return param.GetLayeredValues(time, timeIdx, lyrOpts with { ClassOption = 0 }, cellIdx);
        }

        /// <summary>
        /// Returns the full water quality field and, through iWQS, the saved-variable index map for
        /// the matching water quality time index. Both are null when water quality is off or WQV is
        /// not a WaterQuality.WaterQuality instance.
        /// </summary>
        protected float[][][] GetWaterQualityField(double time, int timeIdx, int[] cellIdx, out int[] iWQS)
        {
            // The out parameter is set first so that every early return leaves it null.
            iWQS = null;
            if (!m_model.IsWaterQualityOn)
            {
                return null;
            }

            Parameter param = m_model.GetParameter(Common.Enums.Parameters.WQV) as WaterQuality.WaterQuality;
            if (param == null) return null;
            iWQS = (param as WaterQuality.WaterQuality).IndexWQSaved((param as WaterQuality.WaterQuality).GetTimeIdx(time, timeIdx));
            return param.GetValues(time, timeIdx, cellIdx);
        }

    }

    /// <summary>
    /// Extinction Coefficient, Ke.
    /// </summary>
    public class ExtinctionCoeff : Thermal
    {
        /// <summary>
        /// Light extinction coefficient, computed from sediment and water quality rather than read
        /// from output, so m_out is null.
        /// </summary>
        public ExtinctionCoeff(Model model) : base(model, Common.Enums.Parameters.Ke)
        {
            Name = "Extinction Coefficient";
            Desc = "Extinction Coefficient";
            Abbr = "Ke";

            m_units = [new Common.UnitConversion.UnitLightExtinctionCoeff(), new Common.UnitConversion.UnitLightExtinctionCoeff()];

            m_out = null;
            m_ValidMin = 0;

            m_3D = View3DType.SurfaceGradient;
        }

        /// <summary>
        /// Returns Ke for one layer, chosen by the request's layer option, as a [1][cell] array,
        /// with NaN for dry cells.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] all = null;
            float[][] param = null;
            int[] iWQS = null;

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int L;
            float[] depth;
            // Depth is fetched with the caller's index; the index is remapped to this parameter's
            // time list only afterwards, for the sediment and water quality lookups.
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
            {
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);

            param = GetSuspendedSediment(time, timeIdx, lyrOpts, cellIdx);

            all = GetWaterQualityField(time, timeIdx, cellIdx, out iWQS);

            float[][] results = ArrayResize.New<float>(1, len);
            for (int i = 0; i < len; i++)
            {
                L = cellIdx == null ? i : cellIdx[i];
                Cell c = m_model.Grid.Cells[L];
                // The legacy layer option is one-based, so option 1 asks the helper for layer
                // index 0.
                results[0][i] = depth != null && depth[i] <= m_model.HOFF ? float.NaN : (float)WaterQuality.WqParamHelpers.GetLightExtinction(m_model, L, i, lyrOpts.LegacyLayerOption() - 1, timeIdx, param, all, iWQS);
            }
            return results;
        }

        /// <summary>
		/// A faster way to compute extinction coeff by computing all layers at once due to shared computation depending on the visibility option.
		/// </summary>
		public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] all = null;
            float[][] param = null;
            int[] iWQS = null;

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int L;
            float[] depth;
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            float[][] res = ArrayResize.New<float>(len, m_NK);
            if (depth == null)
            {
                return null;
            }

            // The sediment and water quality inputs are fetched once and reused for every cell and
            // layer below.
            timeIdx = GetTimeIdx(time, timeIdx);

            param = GetSuspendedSediment(time, timeIdx, lyrOpts, cellIdx);

            all = GetWaterQualityField(time, timeIdx, cellIdx, out iWQS);

            for (int i = 0; i < len; i++)
            {
                L = cellIdx == null ? i : cellIdx[i];
                Cell c = m_model.Grid.Cells[L];
                for (int k = 0; k < m_NK; k++)
                {
                    res[i][k] = depth != null && depth[i] <= m_model.HOFF ? float.NaN : (float)WaterQuality.WqParamHelpers.GetLightExtinction(m_model, L, i, k, timeIdx, param, all, iWQS);
                }
            }
            return res;
        }
    }

    /// <summary>
	/// Background Extinction Coefficient.
	/// </summary>
	public class BackgroundExtinctionCoeff : Thermal
    {
        /// <summary>
        /// Background light extinction, a single value per cell taken from the atmospheric module's
        /// BACKE array.
        /// </summary>
        public BackgroundExtinctionCoeff(Model model) : base(model, Common.Enums.Parameters.BACKE)
        {
            Name = "Background Extinction Coefficient";
            Desc = "Background Extinction Coefficient";
            Abbr = "BACKE";

            m_units = [new Common.UnitConversion.UnitLightExtinctionCoeff(), new Common.UnitConversion.UnitLightExtinctionCoeff()];

            m_out = null;
            m_ValidMin = 0;

            m_3D = View3DType.SurfaceGradient;
            m_NK = 1;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Ignores time and returns BACKE as a [1][cell][1] array; it returns null when the
        /// atmospheric module has no BACKE array.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_model.AtmModule.BACKE == null)
            {
                return null;
            }

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] res = ArrayResize.New<float>(1, len, 1);
            for (int i = 0; i < len; i++)
            {
                // BACKE is indexed by grid cell, so a subset request picks cell cellIdx[i] for
                // position i.
                res[0][i][0] = m_model.AtmModule.BACKE[cellIdx == null ? i : cellIdx[i]];
            }
            return res;
        }
    }

    /// <summary>
    /// Secchi Depth.
    /// </summary>
    public class SecchiDepth : Thermal
    {
        /// <summary>
        /// Secchi depth per cell, computed from the same sediment and water quality inputs used for
        /// extinction, with one value per cell.
        /// </summary>
        public SecchiDepth(Model model) : base(model, Common.Enums.Parameters.SDEPTH)
        {
            Name = "Secchi Depth";
            Desc = "Secchi Depth";
            Abbr = "";

            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];

            m_out = null;
            m_ValidMin = 0;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
            m_3D = View3DType.SurfaceGradient;
        }

        /// <summary>
        /// Returns Secchi depth as [1][cell], passing each cell's water depth to the helper; dry
        /// cells get NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            float[][][] all = null;
            float[][] param = null;
            int[] iWQS = null;

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int L;
            float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null) return null;

            timeIdx = GetTimeIdx(time, timeIdx);

            param = GetSuspendedSediment(time, timeIdx, lyrOpts, cellIdx);

            all = GetWaterQualityField(time, timeIdx, cellIdx, out iWQS);

            float[][] res = ArrayResize.New<float>(1, len);
            for (int i = 0; i < len; i++)
            {
                L = cellIdx == null ? i : cellIdx[i];
                res[0][i] = depth != null && depth[i] <= m_model.HOFF ? float.NaN : (float)WaterQuality.WqParamHelpers.GetSecchiDepth(m_model, L, i, timeIdx, param, all, iWQS, depth[i], false);
            }
            return res;
        }
    }

    /// <summary>
    /// Bed thickness.
    /// </summary>
    public class ThermalThickness : Thermal
    {
        /// <summary>
        /// Bed thermal thickness, one editable value per cell taken from the atmospheric module's
        /// TBedThk array.
        /// </summary>
        public ThermalThickness(Model model) : base(model, Common.Enums.Parameters.TBEDIT)
        {
            Name = "Thermal Thickness";
            Desc = "Bed Thermal Thickness";
            Abbr = "";

            m_editable = true;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];

            m_out = null;
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceGradient;
            m_NK = 1;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns the thickness as [1][cell][1]. At remapped index 0 no depth is fetched, so no
        /// cell is masked as dry; at later indices, cells at or below HOFF become NaN.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            timeIdx = GetTimeIdx(time, timeIdx);

            float[] thk = m_model.AtmModule.TBedThk;
            float[] depth = timeIdx == 0 ? null : m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            float[][][] res = ArrayResize.New<float>(1, len, 1);

            for (int i = 0; i < len; i++)
            {
                res[0][i][0] = depth != null && depth[i] <= m_model.HOFF ? float.NaN : GetThickness(thk, cellIdx == null ? i : cellIdx[i]);
            }
            return res;
        }

        /// <summary>
        /// Returns 0 when the thickness array is missing or L falls outside it, so a short array
        /// never throws.
        /// </summary>
        private static float GetThickness(float[] thk, int L)
        {
            if (thk == null || L < 0 || L >= thk.Length)
            {
                return 0;
            }
            return thk[L];
        }
    }

    /// <summary>
    /// Solar Radiation (%).
    /// </summary>
    public class SolarRadWater : Thermal
    {
        /// <summary>
        /// Percentage of surface solar radiation still present at the model's IrradianceDepth below
        /// the surface, bounded to 0 to 100.
        /// </summary>
        public SolarRadWater(Model model) : base(model, Common.Enums.Parameters.SLRPEN)
        {
            Name = "Solar Radiation (%) Attenuated";
            Desc = "Solar Radiation (%) Attenuated";
            Abbr = "";

            m_units = [new Common.UnitConversion.UnitPercent(), new Common.UnitConversion.UnitPercent()];

            m_out = null;
            m_ValidMin = 0;
            m_ValidMax = 100;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Averages Ke over the layers from the surface down to IrradianceDepth and applies
        /// exp(-IrradianceDepth * avgKe) * 100. Cells shallower than that depth get NaN.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int L;
            float[] depth;
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
            {
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] all = null;
            float[][] tss = null;
            int[] iWQS = null;

            tss = GetSuspendedSediment(time, timeIdx, lyrOpts, cellIdx);
            all = GetWaterQualityField(time, timeIdx, cellIdx, out iWQS);

            float[] res = new float[len];
            for (int i = 0; i < len; i++)
            {
                L = cellIdx == null ? i : cellIdx[i];
                if (depth[i] < m_model.IrradianceDepth)
                {
                    res[i] = float.NaN;
                    continue;
                }

                float dz;
                float dsecL = 0;
                float sum_d = 0;
                float sum_extinctL = 0;
                // Walks downward from the top layer KC-1 to the cell's bottom layer. Each
                // GlobalDzc entry is treated as a fraction of depth, since it is multiplied by
                // depth to give layer thickness.
                for (int k = m_model.Grid.KC - 1; k >= m_model.Grid.Cells[L].KL - 1; k--)
                {
                    dz = m_model.Grid.ControlData.GridVertical.GlobalDzc[k];
                    dsecL += depth[i] * dz;
                    sum_extinctL += (float)WaterQuality.WqParamHelpers.GetLightExtinction(m_model, L, i, k, timeIdx, tss, all, iWQS) * dz;
                    sum_d += dz;
                    // Stops once the summed thickness reaches IrradianceDepth. For example, with a
                    // depth of 4 m, four layers of 0.25 and an IrradianceDepth of 1 m, only the
                    // top layer is used; if its Ke is 0.5, the result is exp(-0.5) * 100, about
                    // 60.65%.
                    if (dsecL >= m_model.IrradianceDepth)
                    {
                        break;
                    }
                }
                // Dividing by the summed fractions gives a thickness-weighted mean Ke over the
                // layers visited.
                sum_extinctL = sum_extinctL / sum_d;
                res[i] = (float)Math.Exp(-m_model.IrradianceDepth * sum_extinctL) * 100;
            }
            return [res];
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            // The name carries the irradiance depth, for example "Solar Radiation (%) Attenuated @
            // 1 m".
            return base.Describe(request) with { Name = string.Format("{0} @ {1} m", Name, m_model.IrradianceDepth) };
        }
    }

    /// <summary>
    /// Solar Radiation (%).
    /// </summary>
    public class SolarRadBed : Thermal
    {
        /// <summary>
        /// Percentage of surface solar radiation that reaches the bed, one value per cell.
        /// </summary>
        public SolarRadBed(Model model) : base(model, Common.Enums.Parameters.SLRBEN)
        {
            Name = "Solar Radiation at the Bed";
            Desc = "Solar Radiation at the Bed";
            Abbr = "";

            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitPercent(), new Common.UnitConversion.UnitPercent()];

            m_out = null;
            m_ValidMin = 0;
            m_ValidMax = 100;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Applies exp(-depth * Ke) * 100 per cell using the water depth at the caller's index. For
        /// example, a depth of 2 m with a Ke of 0.5 gives about 36.79%.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int L;
            float[] depth;
            depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (depth == null)
            {
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);

            if (depth == null)
            {
                return null;
            }

            float[][][] all = null;
            float[][] tss = null;
            int[] iWQS = null;

            tss = GetSuspendedSediment(time, timeIdx, lyrOpts, cellIdx);
            all = GetWaterQualityField(time, timeIdx, cellIdx, out iWQS);

            float[] res = new float[len];
            for (int i = 0; i < len; i++)
            {
                L = cellIdx == null ? i : cellIdx[i];
                // Layer index -1 is passed to the helper here, instead of a specific layer as in
                // the other extinction callers.
                double extinctL = WaterQuality.WqParamHelpers.GetLightExtinction(m_model, L, i, -1, timeIdx, tss, all, iWQS);
                res[i] = (float)Math.Exp((-depth[i] * extinctL)) * 100;
            }
            return [res];
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            // Replaces the name produced by the base description with the parameter's own Name.
            return base.Describe(request) with { Name = Name };
        }
    }

    /// <summary>
    /// Bed temperature.
    /// </summary>
    public class BedTemperature : Thermal
    {
        /// <summary>
        /// Bed temperature, one value per cell, read from the water-column output file when
        /// possible and otherwise computed.
        /// </summary>
        public BedTemperature(Model model) : base(model, Common.Enums.Parameters.TEMB)
        {
            Name = "Bed Temperature";
            Desc = "Bed Temperature";
            Abbr = "TEMB";

            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitTemperatureCelsius(), new Common.UnitConversion.UnitTemperatureFahrenheit()];

            m_out = model.Results.OutputWC;
            m_3D = View3DType.BottomGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Reads stored bed temperature for positive indices. It switches to computed values when
        /// the read returns null, at the initial time, when bed heat is fixed while both
        /// temperature and atmosphere are on, or when NASER is zero or less.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;
            bool isComputingValue = false;

            timeIdx = GetTimeIdx(time, timeIdx);

            if (timeIdx > 0 && m_out != null)
            {
                values = m_out.ReadData(ID, timeIdx, cellIdx);
            }

            isComputingValue = values == null || timeIdx <= 0 ||
                (((m_model.IsTemperatureOn && m_model.AtmModule.Enabled && !m_model.TempModule.ControlData.BedHeat.AllowToVary) || m_model.AtmModule.NASER <= 0));
            if (isComputingValue)
            {
                // compute the values
                var bedHeat = m_model.TempModule.ControlData.BedHeat;
                // The varying bed temperature array TBed[0] is used only when bed heat may vary
                // and TBed holds data; otherwise every cell takes the constant initial condition.
                float[] cv = bedHeat.AllowToVary && m_model.AtmModule.TBed != null && m_model.AtmModule.TBed.Length > 0 ? m_model.AtmModule.TBed[0] : null;

                int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                ArrayResize.Resize3D(ref values, 1, len, 1);
                for (int i = 0; i < len; i++)
                {
                    int L = cellIdx == null ? i : cellIdx[i];
                    // Cells outside the TBed array also fall back to the constant initial
                    // condition.
                    values[0][i][0] = (cv != null && L >= 0 && L < cv.Length) ? cv[L] : (float)bedHeat.InitialConditions.IcConstant;
                }
            }

            return values;
        }
    }

    /// <summary>
    /// Evaporation Coefficient.
    /// </summary>
    public class EvaporativeCoef : Thermal
    {
        /// <summary>
        /// Latent heat exchange coefficient, one value per cell from the atmospheric module's REVC
        /// array.
        /// </summary>
        public EvaporativeCoef(Model model) : base(model, Common.Enums.Parameters.REVC)
        {
            Name = "Evaporative Coefficient";
            Desc = "Latent Heat Exchange Coefficient";
            Abbr = "REVC";

            m_units = [new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless()];
            m_NK = 1;
            m_out = model.Results.OutputWC;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns REVC as [1][cell][1] without using time or the attached output; it returns null
        /// when REVC is missing.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_model.AtmModule.REVC == null)
            {
                return null;
            }

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] res = ArrayResize.New<float>(1, len, 1);
            for (int i = 0; i < len; i++)
            {
                res[0][i][0] = m_model.AtmModule.REVC[cellIdx == null ? i : cellIdx[i]];
            }
            return res;
        }
    }

    /// <summary>
    /// Convective Coefficient.
    /// </summary>
    public class ConvectiveCoef : Thermal
    {
        /// <summary>
        /// Sensible heat exchange coefficient, one value per cell from the atmospheric module's
        /// RCHC array. Units are not set here, so it keeps whatever the base constructors assign.
        /// </summary>
        public ConvectiveCoef(Model model) : base(model, Common.Enums.Parameters.RCHC)
        {
            Name = "Convective Coefficient";
            Desc = "Sensible Heat Exchange Coefficient";
            Abbr = "RCHC";

            m_NK = 1;
            m_out = null;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        /// <summary>
        /// Returns RCHC as [1][cell][1] regardless of time; it returns null when RCHC is missing.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_model.AtmModule.RCHC == null)
            {
                return null;
            }

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][] res = ArrayResize.New<float>(1, len, 1);
            for (int i = 0; i < len; i++)
            {
                res[0][i][0] = m_model.AtmModule.RCHC[cellIdx == null ? i : cellIdx[i]];
            }
            return res;
        }
    }

    /// <summary>
    /// Tidal Amplitude.
    /// </summary>
    public class TidalAmplitude : Parameter
    {
        /// <summary>
        /// Tidal amplitude as a single-class, single-layer parameter shown only in plan view, with
        /// no value override of its own.
        /// </summary>
        public TidalAmplitude(Model model) : base(model, Common.Enums.Parameters.OceanTide)
        {
            Name = "Amplitude";
            Desc = "Tidal Amplitude";
            Abbr = "H";

            Group = Common.Enums.Group.WaterLevel;
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];
            m_ValidMin = 0;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_2DH;
        }
    }

    /// <summary>
    /// Time Varying Field.
    /// </summary>
    public class TimeVaryingField : Parameter
    {
        /// <summary>
        /// The input field behind this parameter; it is null until a subclass assigns it, and every
        /// method returns early while it is null.
        /// </summary>
        protected Fields.EfdcField m_field;
        /// <summary>
        /// Sets defaults for an input field. The UpdateUnits call here returns at once because
        /// subclasses assign m_field only after this base constructor, so each subclass calls
        /// UpdateUnits again.
        /// </summary>
        public TimeVaryingField(Model model, Common.Enums.Parameters id) : base(model, id)
        {
            Name = "Time and Space Varying Field";
            Desc = "Teporally and Spatially Varying Input Data";
            Abbr = "";

            Group = Common.Enums.Group.Fields;
            Format = "G";
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];
            m_out = null;
            m_3D = View3DType.SurfaceGradient;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
            UpdateUnits();
        }
        /// <summary>
        /// Replaces only the first unit entry with the field's own units, when any can be derived,
        /// leaving the second entry as set. Subclasses assign m_units before calling this so that
        /// their assignment does not overwrite the result.
        /// </summary>
        protected void UpdateUnits()
        {
            if (m_field == null) return;
            Common.UnitConversion.Units unit = Fields.EfdcField.GetUnits(m_field.Type, m_field.VScale, m_field.IDIST);
            if (unit != null)
            {
                m_units[0] = unit;
            }
        }

        /// <summary>
        /// Compute the actual time index that is consistent with the time
        /// </summary>
        public override int TimeIndex(double time, int timeIdx)
        {
            // Returns -1 when there is no field or it has no times.
            if (m_field == null || m_field.Times == null || m_field.Times.Length == 0) return -1;

            // Keeps the caller's index when it points at a field time within tolerance of the
            // requested time. For example, with field times 0, 3600 and 7200, time 3600 at index 1
            // returns 1; at index 2 a search is done instead.
            if (timeIdx >= 0 && timeIdx < m_field.Times.Length)
            {
                if (Math.Abs(m_field.Times[timeIdx] - time) <= m_model.Manager.TimeArray.Tolerance)
                {
                    return timeIdx;
                }
            }

            return m_model.Results.FindTime(m_field.Times, time, m_model.Manager.TimeArray.Tolerance);
        }

        /// <summary>
        /// Returns the field data for the requested time over the whole grid; timeIdx and cellIdx
        /// are not used, so callers must index the result by grid cell.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_field == null || m_field.Times == null)
            {
                return null;
            }

            return m_field.GetData(time);
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Because GetValues returns the whole grid, the loops below read value at grid cell rc
            // or L, not at request position.
            float[][][] value = GetValues(time, timeIdx, cellIdx);
            if (value == null) return null;

            int len = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] res = new float[m_NC][];
            int rc;
            float waterDepth = 0;
            float bottomELV = 0;
            // A layer count equal to the grid's KC marks layered input that needs vertical
            // aggregation; any other count is read as surface data from layer 0.
            if (m_NK == m_model.Grid.KC) // layered input data
            {
                float[] depth = null;
                float[] bottomElv = null;
                depth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                // Bottom elevation is fetched only for layer option -3, which is the only option
                // that receives live bed elevations here.
                if (lyrOpts.LegacyLayerOption() == -3)
                {
                    bottomElv = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
                }

                for (int i = 0; i < m_NC; i++)
                {
                    res[i] = new float[len];
                    for (int r = 0; r < len; r++)
                    {
                        rc = cellIdx == null ? r : cellIdx[r];
                        Cell c = m_model.Grid.Cells[rc];
                        // When live depth or elevation is missing, the cell's stored Depth and
                        // BELV are used instead.
                        waterDepth = depth != null ? depth[r] : c.Depth;
                        bottomELV = bottomElv != null ? bottomElv[r] : c.BELV;

                        // The aggregation returns an array per cell; only its first value is kept
                        // for each class.
                        res[i][r] = VerticalAggregation.AggregationWCbyCell(m_model, c, lyrOpts.LegacyLayerOption(), value[i][rc], waterDepth, bottomELV, lyrOpts.LegacyLevel())[0];
                    }
                }
            }
            else // surface input data
            {
                for (int i = 0; i < m_NC; i++)
                {
                    res[i] = new float[len];
                    for (int j = 0; j < len; j++)
                    {
                        var L = cellIdx == null ? j : cellIdx[j];
                        Cell c = m_model.Grid.Cells[L];
                        res[i][j] = value[i][L][0];
                    }
                }
            }

            return res;
        }
    }

    /// <summary>
    /// Topography field.
    /// </summary>
    public class TopographyField : TimeVaryingField
    {
        /// <summary>
        /// Bathymetry read from the model's topography field, shown as a bottom gradient with two
        /// decimals.
        /// </summary>
        public TopographyField(Model model) : base(model, Common.Enums.Parameters.TopographyField)
        {

            Name = "Bathymetry";
            Desc = "Bathymetry Field";
            Abbr = "";

            m_field = m_model.Topo;
            m_format = "F2";
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];
            UpdateUnits();
            m_3D = View3DType.BottomGradient;
        }
    }

    /// <summary>
    /// Roughness field.
    /// </summary>
    public class RoughnessField : TimeVaryingField
    {
        /// <summary>
        /// Bottom roughness read from the model's roughness field, formatted to four decimals.
        /// </summary>
        public RoughnessField(Model model) : base(model, Common.Enums.Parameters.RoughnessField)
        {
            Name = "Roughness";
            Desc = "Bottom Roughness Field";
            Abbr = "";

            m_field = m_model.Roughness;
            m_format = "F4";
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitLengthMeter(), new Common.UnitConversion.UnitLengthFoot()];
            UpdateUnits();
            m_3D = View3DType.BottomGradient;
        }
    }

    /// <summary>
    /// Vegetation field.
    /// </summary>
    public class VegetationField : TimeVaryingField
    {
        /// <summary>
        /// Vegetation read from the model's vegetation field, dimensionless unless UpdateUnits
        /// derives units from the field.
        /// </summary>
        public VegetationField(Model model) : base(model, Common.Enums.Parameters.VegetationField)
        {
            Name = "Vegetation";
            Desc = "Vegetation Field";
            Abbr = "";

            m_field = m_model.Vegetation;
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitDimensionless(), new Common.UnitConversion.UnitDimensionless()];
            UpdateUnits();
            m_3D = View3DType.BottomShade;
        }
    }
    /// <summary>
    /// Groundwater inflow field.
    /// </summary>
    public class GroundwaterField : TimeVaryingField
    {
        /// <summary>
        /// Groundwater seepage read from the model's seepage field, in speed units.
        /// </summary>
        public GroundwaterField(Model model) : base(model, Common.Enums.Parameters.GroundwaterField)
        {
            Name = "Groundwater";
            Desc = "Groundwater Field";
            Abbr = "";

            m_field = m_model.Seepage;
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitSpeedMeterPerSecond(), new Common.UnitConversion.UnitSpeedFootPerSecond()];
            UpdateUnits();
            m_3D = View3DType.BottomGradient;
        }
    }

    /// <summary>
    /// Wind field.
    /// </summary>
    public class WindField : TimeVaryingField
    {
        /// <summary>
        /// Wind read from the model's wind field as two classes, which the plan view draws as
        /// vectors.
        /// </summary>
        public WindField(Model model) : base(model, Common.Enums.Parameters.WindField)
        {
            Name = "Wind Field";
            Desc = "Wind Field";
            Abbr = "";

            m_field = m_model.Wind;
            m_format = "F2";
            m_NC = 2;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitSpeedMeterPerSecond(), new Common.UnitConversion.UnitSpeedFootPerSecond()];
            UpdateUnits();
            m_3D = View3DType.VectorSurface;
        }

        /// <summary>
        /// The two wind classes make the plan-view layer a 2D vector layer instead of a scalar one.
        /// </summary>
        public override ViewLayerKind LayerKind2DH
        {
            get { return ViewLayerKind.Vector2D; }
        }
    }

    /// <summary>
    /// Pressure field.
    /// </summary>
    public class PressureField : TimeVaryingField
    {
        /// <summary>
        /// Atmospheric pressure read from the model's pressure field, in hectopascals for both unit
        /// systems.
        /// </summary>
        public PressureField(Model model) : base(model, Common.Enums.Parameters.PressureField)
        {
            Name = "Pressure";
            Desc = "Wind Field";
            Abbr = "";

            m_field = m_model.Pressure;
            m_format = "F1";
            m_NC = 1;
            m_NK = 1;
            m_units = [new Common.UnitConversion.UnitPressureHectoPascal(), new Common.UnitConversion.UnitPressureHectoPascal()];
            UpdateUnits();
            m_3D = View3DType.SurfaceGradient;
        }
    }
}
