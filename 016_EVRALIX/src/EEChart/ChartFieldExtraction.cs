using System.Collections.Generic;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EEChart
{
    /// <summary>
    /// Chart-side convenience wrappers over the EFDC field-data providers
    /// (<see cref="FieldProviders.BuildTS"/>/<see cref="FieldProviders.BuildVP"/>).
    /// This file only (a) derives a parameter's vertical domain,
    /// (b) constructs the request from caller arguments, (c) returns the provider's
    /// values to the chart.
    /// </summary>
    public static class ChartFieldExtraction
    {
        /// <summary>
        /// The vertical domain of a parameter. Thin wrapper over
        /// <see cref="VerticalMode.DomainFor"/>, kept so the chart layer's call
        /// sites read in chart vocabulary.
        /// </summary>
        public static VerticalDomain DomainOf(Parameter par) => VerticalMode.DomainFor(par);

        /// <summary>
        /// The <see cref="FieldRequest"/> for one chart series. Thin wrapper over
        /// <see cref="FieldRequest.FromLayer"/>.
        /// </summary>
        /// <param name="layer">The series' layer (parameter, selected class, level, label state).</param>
        /// <param name="parameterId">The chart's parameter ID.</param>
        /// <param name="domain">The parameter's domain (<see cref="DomainOf"/>).</param>
        public static FieldRequest RequestFor(EFDC_Layer layer, Parameters parameterId, VerticalDomain domain)
            => FieldRequest.FromLayer(layer, parameterId, domain);

        // ================================================================
        // Time series
        // ================================================================

        /// <summary>
        /// Builds the per-cell time-series array for the requested cells.
        /// </summary>
        /// <param name="model">The EFDC model (holds parameter data and time steps).</param>
        /// <param name="layer">The chart layer selecting the parameter, species/sediment class, and level.</param>
        /// <param name="parameterId">The parameter to extract.</param>
        /// <param name="cells">Requested cells.</param>
        /// <param name="times">Time step values in days (index 0 = time zero).</param>
        /// <param name="beginIndex">Start time index.</param>
        /// <param name="endIndex">
        /// Inclusive end time index. Updated to the end index reported by the provider.
        /// </param>
        /// <returns>[cell][source][period] value array, or null if no data assigned.</returns>
        public static float[][][] BuildTimeSeries(Model model, EFDC_Layer layer, Parameters parameterId,
            List<Cell> cells, double[] times, int beginIndex, ref int endIndex)
        {
            // Each null return leaves endIndex at the caller's value; it is overwritten only after
            // the provider returns a set.
            if (model == null) return null;
            Parameter param = model.GetParameter(parameterId);
            if (param == null) return null;
            // The domain comes from the model's Parameter object, so it is only derived once the
            // parameter ID has resolved.
            FieldRequest request = RequestFor(layer, parameterId, DomainOf(param));
            // A layer without a level cannot serve a parameter whose domain needs one, so there is
            // nothing to extract. A null layer skips this check and goes to the provider as is.
            if (layer != null && layer.Level == null && request.Vertical.RequiresLevel) return null;
            TimeSeriesSet ts = FieldProviders.BuildTS(model, request, cells,
                new TimeRange { Times = times, BeginIndex = beginIndex, EndIndex = endIndex });
            if (ts == null) return null;
            // The provider may report a different inclusive end than requested, so the caller's
            // index is synced to it.
            endIndex = ts.EndIndex;
            // The layer is renamed only once data was actually built, so a failed request keeps
            // the old caption.
            UpdateLayerName(layer, param, request);
            return ts.Values;
        }

        /// <summary>
        /// Builds the per-cell time-series array for a chart field binding; the
        /// binding's request selects the parameter, class and level.
        /// </summary>
        public static float[][][] BuildTimeSeries(ChartFieldBinding binding, Model model,
            List<Cell> cells, double[] times, int beginIndex, ref int endIndex)
        {
            if (binding == null || model == null) return null;
            Parameter param = model.GetParameter(binding.Request.ParameterId);
            if (param == null) return null;
            // Unlike the layer overload, there is no missing-level check here; the binding's
            // request goes to the provider unchanged.
            TimeSeriesSet ts = FieldProviders.BuildTS(model, binding.Request, cells,
                new TimeRange { Times = times, BeginIndex = beginIndex, EndIndex = endIndex });
            if (ts == null) return null;
            endIndex = ts.EndIndex;
            // Only sediment diagenesis parameters get a class-and-layer name; every other binding
            // keeps its name.
            if (param.Group == Group.SedimentDiagenesis && param is SedimentDiagenesis sd)
                binding.Name = sd.NameWithLayer(binding.Request.ClassOption, binding.Request.LegacyLayerOption());
            return ts.Values;
        }

        /// <summary>
        /// A null layer or any other parameter group leaves the name untouched.
        /// </summary>
        private static void UpdateLayerName(EFDC_Layer layer, Parameter par, FieldRequest request)
        {
            // The sediment diagenesis chart labels with the class and layer.
            if (layer != null && par.Group == Group.SedimentDiagenesis)
            {
                if (par is SedimentDiagenesis sd)
                    layer.Name = sd.NameWithLayer(request.ClassOption, request.LegacyLayerOption());
            }
        }

        /// <summary>Vertical profile for the requested cells at one time.</summary>
        public static float[][] BuildVerticalProfile(Model model, EFDC_Layer layer, Parameters parameterId,
            List<Cell> cells, double time, int timeIdx, bool isInitialCondition)
        {
            if (model == null) return null;
            Parameter param = model.GetParameter(parameterId);
            if (param == null) return null;
            FieldRequest request = RequestFor(layer, parameterId, DomainOf(param));
            // Neither profile overload checks for a missing level before calling the provider.
            VerticalProfileSet vp = FieldProviders.BuildVP(model, request, cells,
                new TimeRef(time, timeIdx, isInitialCondition));
            return vp?.Values;
        }

        /// <summary>Vertical profile for a chart field binding at one time.</summary>
        public static float[][] BuildVerticalProfile(ChartFieldBinding binding, Model model,
            List<Cell> cells, double time, int timeIdx, bool isInitialCondition)
        {
            if (binding == null || model == null) return null;
            // The parameter is looked up only to reject unknown IDs; the request itself comes from
            // the binding.
            if (model.GetParameter(binding.Request.ParameterId) == null) return null;
            VerticalProfileSet vp = FieldProviders.BuildVP(model, binding.Request, cells,
                new TimeRef(time, timeIdx, isInitialCondition));
            return vp?.Values;
        }
    }
}
