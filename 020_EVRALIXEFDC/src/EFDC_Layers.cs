/*
 * Creates, refreshes and fills the display layers of an EFDC model, and pulls out the data behind
 * time series, profile and layer plots. Each Build method takes the layer by ref, creates the
 * concrete layer type when it is null, and then sets its group, fixed layer and time flags, legend
 * and view mode. The default name is written only if the user has not renamed the layer.
 * ChangeViewOptions and ChangeViewOptions3D copy a LayerOptions onto the layer and turn its layer
 * option into a level object. They store option values on the parameter object itself and then
 * bind through ViewLayerBinding. GetDataTS and GetDataVP follow the same setup, but hand a
 * FieldRequest built by Request to the parameter's time series or profile reader instead of
 * binding a layer.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.EFDC.FieldData;
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class EFDC_Layers
    {
        /// <summary>
        /// Stamps parameter, group, level, layer option and time onto an existing surface layer. It
        /// does nothing when the layer is null or model.GetParameter finds no parameter for parId.
        /// The name is replaced only by a non-empty title, and the color ramp only by a non-null
        /// scheme, so passing empty values keeps what the layer already has.
        /// </summary>
        public static void UpdateSurfaceLayer(int id, Model model, Parameters parId, double time, int timeIdx, int lyrIdx, object fixedLevel, ColorRamp scheme, string title, ref EE_Surface layer)
        {
            Parameter.Parameter par = model.GetParameter(parId);
            if (layer == null || par == null)
                return;
            Group parGrp = par.Group;

            layer.Level = fixedLevel;
            layer.Parameter = par;
            layer.Group = parGrp;
            layer.LayerOption = lyrIdx;
            layer.TimeIdx = timeIdx;
            layer.Time = time;
            if (!String.IsNullOrEmpty(title))
                layer.Name = title;
            if (scheme != null)
                layer.ColorRamp = scheme;

        }

        /// <summary>
        /// Whenever the parameter is found, the ref layer is replaced by a new EE_CellIndices built
        /// on model.Grid, even when one was passed in. The display settings given here are the only
        /// ones the new object carries, and the name check reads the IsUserChanged of that new
        /// object.
        /// </summary>
        public static void UpdateIndicesLayer(int id, Model model, Parameters parId, ref EE_CellIndices layer, CellIndices displayMode, int skipI, int skipJ, bool showEast, bool showSouth)
        {
            Parameter.Parameter par = model.GetParameter(parId);
            if (par == null)
                return;
            layer = new EE_CellIndices(id, model.Grid, par) ;         
            layer.DisplayMode = displayMode;
            layer.SkipI = skipI;
            layer.SkipJ = skipJ;
            layer.ShowEast = showEast;
            layer.ShowSouth = showSouth;
            if(!layer.IsUserChanged)
                layer.Name = "Cell Indices";
        }

        /// <summary>
        /// Builds the legend name for a sediment layer from the class index and parameter. For
        /// example, SED with clsIdx 2 gives "Class 2 (Coh-Sed)". SND with clsIdx 0 gives "Total
        /// (NonCoh-Sed)". TSS with clsIdx 0 gives a fixed total string. Any parameter other than
        /// TSS, SED or SND uses defaulName as the base.
        /// </summary>
        public static string GetBedCohesiveLayerName(int KC, int lyrIdx, object level, int clsIdx, Parameters parId, string defaulName, bool noLayer = false)
        {
            string s = "";
            if (parId == Parameters.TSS)
                s = "Sediment";
            else if (parId == Parameters.SED)
                s = "Coh-Sed";
            else if (parId == Parameters.SND)
                s = "NonCoh-Sed";
            else
                s = defaulName;

            // A positive class index names a single class; zero or a negative index names the
            // total over classes.
            if (clsIdx > 0)
                s = String.Format("Class {0} ({1})", clsIdx, s);
            else
            {
                if (parId == Parameters.TSS)
                    s = String.Format("Total Suspended Sedimends");
                else
                    s = String.Format("Total ({0})", s);
            }
            // Unless noLayer is set, VerticalAggregation.LayerName appends the vertical selection,
            // built from the layer index, KC and level.
            if(!noLayer)
                s += VerticalAggregation.LayerName(lyrIdx, KC, level);
            return s;
        }


		/// <summary>
		/// Build layer with surface spatial data only (2D*)
		/// </summary>
		public static void BuildLayerSurface(int id, Model model, Parameters parId, double time, int timeIdx, int lyrIdx,
            float[] data, object fixedLevel, ref EFDC_Layer layer, ColorRamp scheme, string title, bool isInterp, bool isView3D = false)
        {
            // A passed-in layer has to be an EE_Surface, because the update branch calls Update2DH
            // on the result of this cast.
            EE_Surface eeLayer = layer as EE_Surface;

            // A reused layer supplies its own parameter, which is later used for the units label;
            // a new layer looks up parId in the model.
            Parameter.Parameter par = layer != null ? layer.Parameter : model.GetParameter(parId);
            if (layer == null)
            {
                // For a new surface, the color ramp limits are set from the min and max that the
                // constructor derives from data.
                eeLayer = new EE_Surface(id, model, par, data, isInterp, View3DType.None, null);
                if (scheme != null)
                    scheme.SetLimits(eeLayer.Min, eeLayer.Max);
            }
            else
            {
                // For an existing surface the data is swapped in place, and the ramp limits are
                // reset to the new min and max only when the ramp is not in automatic mode.
                eeLayer.Update2DH(data);
                if (scheme != null && !scheme.IsAuto)
					scheme.SetLimits(eeLayer.Min, eeLayer.Max);
			}
            // Applies time, level, layer option, title and scheme; that call returns early without
            // changes if parId has no parameter.
            UpdateSurfaceLayer(id, model, parId, time, timeIdx, lyrIdx, fixedLevel, scheme, title, ref eeLayer);
            // Writes the new or updated surface back through the ref argument, so the caller sees
            // the instance that was built here.
            layer = eeLayer;
            // The units label falls back to "no dim" when the parameter has no display units.
            if(par.DisplayUnits != null)
				layer.UnitsLabel = par.DisplayUnits.Abbr;
            else
                layer.UnitsLabel = "no dim";
            layer.IsView3D = isView3D;
		}

        /// <summary>
        /// Sets up a station layer for the wind, atmospheric or ice station parameter. The group
        /// follows the parameter ID; any other ID leaves the group as it was. The layer is fixed in
        /// layer and time at index 0, with the legend shown.
        /// </summary>
        public static void BuildLayerWeightingStation(int id, Model model, Parameter.Parameter par, ref EFDC_Layer layer, bool isView3D = false)
        {
            if (layer == null)
                layer = new StationLayer(id, model);
            layer.Parameter = par;

            if (par.ID == Parameters.WindStation)
                layer.Group = Group.Wind;
            else if (par.ID == Parameters.AtmStation)
                layer.Group = Group.Atmospheric;
            else if (par.ID == Parameters.IceStation)
                layer.Group = Group.Thermal;

            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = Common.Utilities.GetDescription(par.ID);
            layer.LayerOption = 0;
            layer.FixedTime = true;
            layer.TimeIdx = 0;
            layer.IsLegendOn = true;
            layer.IsView3D = isView3D;
        }

		/// <summary>
		/// Names a calibration station layer from ClassOption: 1 is time series, 4 is high
		/// frequency and 3 is vertical profile. Other values keep the current name. Unlike the
		/// other builders, the name here is set even if the user changed it.
		/// </summary>
		public static void BuildLayerCalStation(int id, Model model, Parameter.Parameter par, ref EFDC_Layer layer, bool isView3D = false)
		{
			if (layer == null)
				layer = new StationLayer(id, model);
			layer.Parameter = par;
            if (layer.ClassOption == 1)
				layer.Name = "Calibration Time Series";
            else if (layer.ClassOption == 4)
                layer.Name = "Calibration Hight Frequency";
            else if (layer.ClassOption == 3)
				layer.Name = "Calibration Vertical Profile";
			            
            layer.FixedLayer = true;
			layer.LayerOption = 0;
			layer.FixedTime = true;
			layer.TimeIdx = 0;
			layer.IsLegendOn = true;
            layer.IsView3D = isView3D;
		}

		/// <summary>
		/// The grid layer carries no parameter. It is created with the 3D flag only when new; for a
		/// reused layer, isView3D only updates the IsView3D property.
		/// </summary>
		public static void BuildLayerModelGrid(int id, Model model, ref EFDC_Layer layer, bool isView3D = false)
        {
            if(layer == null)
                layer = new GridLayer(id, model, isView3D);

            layer.Parameter = null;
			layer.Group = Group.Grid;
			layer.FixedLayer = true;
            if(!layer.IsUserChanged)
			    layer.Name = "Model Grid";
			layer.LayerOption = 0;
            layer.FixedTime = true;
			layer.TimeIdx = 0;
            layer.IsView3D = isView3D;
        }

        /// <summary>
        /// MHK layer setup. The viewer is attached, and in 3D the turbine or object geometry is
        /// loaded. A passed-in layer must be an MHKLayer for those casts to work.
        /// </summary>
        public static void BuildLayerMHK(Viewer view, int id, Model model, ref EFDC_Layer layer, bool isView3D = false)
        {
            if (layer == null)
                layer = new MHKLayer(id, model);

            layer.Parameter = model.GetParameter(Parameters.MHK);
            layer.Group = Group.Hydrodynamics;
            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = "MHK";
            layer.LayerOption = 0;
            layer.FixedTime = true;
            layer.TimeIdx = 0;
            layer.IsLegendOn = false;
            layer.IsView3D = isView3D;
            layer.Viewer = view;
            if (isView3D)
            {
                // model.MHK.UseDeviceSettings picks between loading turbines and loading plain
                // objects.
                if(model.MHK.UseDeviceSettings)
                    (layer as MHKLayer).LoadTurbines();
                else
				    (layer as MHKLayer).LoadObjects();
			}

        }

        /// <summary>
        /// Boundary layer: no parameter, no legend, fixed at layer and time index 0.
        /// </summary>
        public static void BuildLayerModelBoundaries(int id, Model model, ref EFDC_Layer layer, bool isView3D = false)
        {
            if (layer == null)
                layer = new BoundaryLayer(id, model);

            layer.Parameter = null;
            layer.Group = Group.Boundaries;
            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = "Model Boundaries";
            layer.LayerOption = 0;
            layer.FixedTime = true;
            layer.TimeIdx = 0; 
            layer.IsLegendOn = false;
            layer.IsView3D = isView3D;
        }

        /// <summary>
        /// Connection layer in the grid group; labels and legend are both switched off.
        /// </summary>
        public static void BuildLayerCellConnection(int id, Model model, ref EFDC_Layer layer, bool isView3D = false)
        {
            if (layer == null)
                layer = new ConnectionLayer(id, model);

            layer.Parameter = null;
            layer.Group = Group.Grid;
            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = "Grid Connections";
            layer.LayerOption = 0;
            layer.FixedTime = true;
            layer.TimeIdx = 0;
            layer.IsLabeled = false;
            layer.IsLegendOn = false;
            layer.IsView3D = isView3D;
        }

        /// <summary>
        /// Mask layer in the grid group, with no parameter or legend and fixed at layer and time
        /// index 0.
        /// </summary>
        public static void BuildLayerCellMask(int id, Model model, ref EFDC_Layer layer, bool isView3D = false)
        {
            if (layer == null)
                layer = new MaskLayer(id, model);

            layer.Parameter = null;
            layer.Group = Group.Grid;
            layer.FixedLayer = true;
            if (!layer.IsUserChanged)
                layer.Name = "Grid Masks";
            layer.LayerOption = 0;
            layer.IsLegendOn = false;
            layer.FixedTime = true;
            layer.TimeIdx = 0;
            layer.IsView3D = isView3D;
        }

        /// <summary>
        /// Applies layer options to a 3D layer and rebinds it. Options come from lyrOpts, or are
        /// read back from the layer when none are given. The level object is derived from the layer
        /// option, and option values are pushed onto the parameter. Most parameters end in one
        /// ViewLayerBinding.Bind3D call restricted to cellList, whose result replaces the ref
        /// layer.
        /// </summary>
        public static void ChangeViewOptions3D(View3D viewer, int id, Model model, Parameters parId, double time, int timeIdx, ref EFDC_Layer layer, 
            LayerOptions lyrOpts = null, IODiagnostic diag = null, bool checkLayer = false, bool isAnimate = false, int[] cellList = null)
        {
            if (lyrOpts == null)
                lyrOpts = new LayerOptions(layer);

            // Copying the options and cell subset onto the layer keeps the layer's stored state
            // matching what is about to be bound.
            if (layer != null)
            {
                layer.ClassOption = lyrOpts.ClassOption;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.WQOption = lyrOpts.WQOption;
                layer.DOCutoff = lyrOpts.DOCutoff;
                layer.TimeOption = lyrOpts.TimeOption;
                layer.TimeLen = lyrOpts.TimeLen;
                layer.StationId = lyrOpts.StationId;
                layer.BlockTimeId = lyrOpts.BlockTimeId;
                layer.ToxicOption = lyrOpts.ToxicOption;
                layer.Level = lyrOpts.Level;
                layer.CellIdxs = cellList;
            }

            object zLevel = null;

            // A non-negative layer option is a layer index, and the level is just 0.0f. Elevation
            // or depth modes need lyrOpts.Level and leave without any binding when it is null. Any
            // other negative option leaves zLevel null.
            if (lyrOpts.LayerOption >= 0) //Layer by index
                zLevel = 0.0f;
            else if (lyrOpts.LayerOption == VerticalAggregation.BY_ELEVATION || lyrOpts.LayerOption == VerticalAggregation.BY_DEPTH)
            {
                if (lyrOpts.Level == null)
                    return;
                zLevel = lyrOpts.Level;
            }
            else if (lyrOpts.LayerOption == VerticalAggregation.AVG_LAYER)
            {
                // Averaging weights every layer equally: with KC = 4, each entry is 1/4 = 0.25,
                // and the weights sum to 1.
                float[] avgLayer = new float[model.Grid.KC];
                for (int k = 0; k < model.Grid.KC; k++)
                    avgLayer[k] = 1.0f / model.Grid.KC;
                zLevel = avgLayer;

            }

            double[] times = null;
            Parameter.Parameter par = model.GetParameter(parId);
            if (par == null)
                return;
            // Vector and field parameters bind at once and return. MHK builds its own layer.
            // Options for water quality, weighting and toxic parameters are stored on the
            // parameter object so the final Bind3D reads them.
            switch (parId)
            {
                case Parameters.VelVec:
					layer = ViewLayerBinding.Bind3D(model, Request(par, lyrOpts, zLevel) with { CellSubset = cellList }, new TimeRef(time, timeIdx), layer, viewer, id, false);
                    return;
                //Grid attribute 
                case Parameters.WindVector:
                case Parameters.Bed_LoadVector:
                case Parameters.WaveVector:
                case Parameters.WindField:
					layer = ViewLayerBinding.Bind3D(model, Request(par, lyrOpts, zLevel) with { CellSubset = cellList }, new TimeRef(time, timeIdx), layer, viewer, id, false);
                    return;

                // MHK never reaches Bind3D; BuildLayerMHK loads its geometry in 3D mode instead.
                case Parameters.MHK:
                    BuildLayerMHK(viewer, id, model, ref layer, true);
                    return;
                case Parameters.WQ_DOX:
                    (par as DissolvedOxygen).DOOpt = lyrOpts.WQOption;
                    (par as DissolvedOxygen).DOCutOff = lyrOpts.DOCutoff;
                    break;
                //Special parameter
                case Parameters.WindWeight:
                    (par as WindWeight).StationId = lyrOpts.StationId;
                    (par as WindWeight).BlockTimeIdex = lyrOpts.BlockTimeId;
                    break;
                case Parameters.AtmWeight:
					(par as AtmosphericWeight).StationId = lyrOpts.StationId;
					(par as AtmosphericWeight).BlockTimeIdex = lyrOpts.BlockTimeId;
					break;
                case Parameters.Toxics:
                    (par as ToxicWC).ToxOpt = lyrOpts.ToxicOption;
                    break;
                case Parameters.Bed_Toxics:
                    (par as ToxicBed).ToxOpt = lyrOpts.ToxicOption;
					break;
                // The grid layer is rebuilt with water depth and bottom elevation for the selected
                // cells and is no longer fixed in time. It then still goes through the common
                // Bind3D below.
                case Parameters.Grid:
                    BuildLayerModelGrid(id, model, ref layer, true);
                    var wsel = model.Results.GetWaterDepth(time, timeIdx, cellList, false, false);
                    var bot = model.Results.GetBottomElevation(time, timeIdx, cellList, false);
                    layer.Parameter = model.GetParameter(Parameters.Grid);
                    layer.FixedTime = false;
                    (layer as GridLayer).SetData3D(viewer, wsel, bot, cellList);
                    break;
                //Times
                default:
                    // For velocity, sediment diagenesis and RPEM parameters, the caller's timeIdx
                    // is replaced by the index FindTime finds for this time in the parameter's own
                    // time array, within the manager's tolerance.
                    switch (par.Group)
                    {
                        case Group.Velocities:
                        case Group.SedimentDiagenesis:
                        case Group.RPEM:
                            times = model.GetTimes(parId);
                            timeIdx = model.Results.FindTime(times, time, model.Manager.TimeArray.Tolerance);
                            break;
                    }
					break;

            }
            // Common bind for every case that breaks out of the switch; the returned layer
            // replaces the ref argument.
            if(par != null)
				layer = ViewLayerBinding.Bind3D(model, Request(par, lyrOpts, zLevel) with { CellSubset = cellList }, new TimeRef(time, timeIdx), layer, viewer, id, false);
            // The particle count is reported only for the LPT count parameter and not during
            // animation; the bound layer has to be an LPTLayer for the cast.
            if (diag != null && par.ID == Parameters.LPT_Count && !isAnimate)
				diag.SetText(String.Format("Time {0:F6}: {1} particles", time, (layer as LPTLayer).ParticleCount), false);
		}

		/// <summary>
		/// 2D form of ChangeViewOptions3D, binding through Bind2DH with no cell subset. It also
		/// copies UseIce and OrthorPositive. Any negative layer option passes lyrOpts.Level
		/// straight through, with no null check or averaging weights here. Station and calibration
		/// parameters return without binding.
		/// </summary>
		public static void ChangeViewOptions(int id, Model model, Parameters parId, double time, int timeIdx, ref EFDC_Layer layer, LayerOptions lyrOpts = null, IODiagnostic diag = null, bool checkLayer = false, bool isAnimate = false)
		{
            object zLevel = null;
            if (lyrOpts == null)
                lyrOpts = new LayerOptions(layer);

            if (layer != null)
            {
                layer.ClassOption = lyrOpts.ClassOption;
                layer.LayerOption = lyrOpts.LayerOption;
                layer.WQOption = lyrOpts.WQOption;
                layer.DOCutoff = lyrOpts.DOCutoff;
                layer.TimeOption = lyrOpts.TimeOption;
                layer.TimeLen = lyrOpts.TimeLen;
                layer.StationId = lyrOpts.StationId;
                layer.BlockTimeId = lyrOpts.BlockTimeId;
                layer.ToxicOption = lyrOpts.ToxicOption;
                layer.Level = lyrOpts.Level;
                layer.UseIce = lyrOpts.UseIce;
                layer.OrthorPositive = lyrOpts.OrthorPositive;
            }
            // Index mode uses 0.0f; every aggregate mode hands Level over unchanged, so for
            // averaging, Level must already hold what the request expects.
            if (lyrOpts.LayerOption >= 0) //Layer by index
				zLevel = 0.0f;
			else
				zLevel = lyrOpts.Level;

			double[] times = null;
            Parameter.Parameter par = model.GetParameter(parId);
            if (par == null)
                return;
            switch (parId)
            {
                //Grid attribute 
                case Parameters.WindVector:
                case Parameters.VelVec:
                case Parameters.Bed_LoadVector:
                case Parameters.WaveVector:
                case Parameters.WindField:
					layer = ViewLayerBinding.Bind2DH(model, Request(par, lyrOpts, zLevel), new TimeRef(time, timeIdx), layer, id, false);
					return;

                // MHK is built in 2D with no viewer, and returns before binding.
                case Parameters.MHK:
                    BuildLayerMHK(null, id, model, ref layer);
                    return;
                //Special parameter
                case Parameters.WQ_DOX:
                    (par as DissolvedOxygen).DOOpt = lyrOpts.WQOption;
                    (par as DissolvedOxygen).DOCutOff = lyrOpts.DOCutoff;
                    break;
                case Parameters.WindWeight:
                    (par as WindWeight).StationId = lyrOpts.StationId;
                    (par as WindWeight).BlockTimeIdex = lyrOpts.BlockTimeId;
                    break;
                case Parameters.AtmWeight:
                    (par as AtmosphericWeight).StationId = lyrOpts.StationId;
                    (par as AtmosphericWeight).BlockTimeIdex = lyrOpts.BlockTimeId;
                    break;
                case Parameters.Toxics:
                    (par as ToxicWC).ToxOpt = lyrOpts.ToxicOption;
                    break;
                case Parameters.Bed_Toxics:
                    (par as ToxicBed).ToxOpt = lyrOpts.ToxicOption;
					break;
                // Station parameters are handled by BuildLayerWeightingStation and are not bound
                // to field data.
                case Parameters.AtmStation:
                case Parameters.WindStation:
				case Parameters.IceStation:
					BuildLayerWeightingStation(id, model, par, ref layer);
					return;
                //Calibration Data
                case Parameters.CalibTS:
                case Parameters.CalibCR:
                case Parameters.CalibHF:
                case Parameters.CalibVP:
                case Parameters.CalibXS:
                case Parameters.CalibTracks:
                    if (layer == null)
                        layer = new CalibrationLayer(id, model, par);
                    return;


                //Times
                default:
                    switch (par.Group)
                    {
                        case Group.Velocities:
                        case Group.SedimentDiagenesis:
                        case Group.RPEM:
                            times = model.GetTimes(parId);
                            timeIdx = model.Results.FindTime(times, time, model.Manager.TimeArray.Tolerance);
                            break;
                    }
                    break;
            }
            // Common 2D bind; the particle message below also checks that a layer came back.
            layer = ViewLayerBinding.Bind2DH(model, Request(par, lyrOpts, zLevel), new TimeRef(time, timeIdx), layer, id, false);
			if (diag != null && layer != null && par.ID == Parameters.LPT_Count && !isAnimate)
				diag.SetText(String.Format("Time {0:F6}: {1} particles", time, (layer as LPTLayer).ParticleCount), false);
		}

		/// <summary>
		/// Packs the separate option values into a LayerOptions; OrthorPositive defaults to true.
		/// </summary>
		public static LayerOptions GetLayerOpts(int ClassOption, int LayerOption, int WQOption, float DOCutoff, int TimeOption, float TimeLen,
			int StationId, int BlockTimeId, int ToxicOption, object Level, bool UseIce, bool OrthorPositive = true)
		{
            var ret = new LayerOptions();
            ret.ClassOption = ClassOption;
            ret.LayerOption = LayerOption;
            ret.WQOption=WQOption;
            ret.DOCutoff= DOCutoff;
            ret.TimeOption= TimeOption;
            ret.TimeLen = TimeLen;
            ret.StationId= StationId;
            ret.BlockTimeId= BlockTimeId;
            ret.ToxicOption= ToxicOption;
            ret.Level= Level;
            ret.UseIce= UseIce;
            ret.OrthorPositive = OrthorPositive;
			return ret;
		}


		/// <summary>
		/// Reads time series for the given cells between timeIdxBegin and timeIdxEnd. timeIdxEnd
		/// goes by ref to GetTimeSeriesValues, which may adjust it. Returns null when the model or
		/// parameter is missing, or when a level-based mode has no level.
		/// </summary>
		public static float[][][] GetDataTS(List<Cell> cells, Model model, Parameters parId, double[] times, int timeIdxBegin, ref int timeIdxEnd, EFDC_Layer layer, LayerOptions lyrOpts, IODiagnostic diag = null)
		{
            if (model == null)
                return null;
			object zLevel = 0.0f;
            float[][][] data = null;
            Parameter.Parameter par = model.GetParameter(parId);
            if (par == null)
                return null;

			if (lyrOpts == null)
				lyrOpts = new LayerOptions(layer);

			if (layer != null)
			{
				layer.ClassOption = lyrOpts.ClassOption;
				layer.LayerOption = lyrOpts.LayerOption;
				layer.WQOption = lyrOpts.WQOption;
				layer.DOCutoff = lyrOpts.DOCutoff;
				layer.TimeOption = lyrOpts.TimeOption;
				layer.TimeLen = lyrOpts.TimeLen;
				layer.StationId = lyrOpts.StationId;
				layer.BlockTimeId = lyrOpts.BlockTimeId;
				layer.ToxicOption = lyrOpts.ToxicOption;
				layer.Level = lyrOpts.Level;
				layer.UseIce = lyrOpts.UseIce;
				layer.OrthorPositive = lyrOpts.OrthorPositive;
			}
			// Besides elevation and depth, both thickness modes here also need lyrOpts.Level
			// before a request can be built.
			if (lyrOpts.LayerOption >= 0) //Layer by index
				zLevel = 0.0f;
			else if (lyrOpts.LayerOption == VerticalAggregation.BY_ELEVATION || lyrOpts.LayerOption == VerticalAggregation.BY_DEPTH || lyrOpts.LayerOption == VerticalAggregation.BY_THICKNESS_PER || lyrOpts.LayerOption == VerticalAggregation.BY_THICKNESS_FROMTOP)
			{
                if (lyrOpts.Level == null)
                    return null;
				zLevel = lyrOpts.Level;
			}
			else if (lyrOpts.LayerOption == VerticalAggregation.AVG_LAYER)
			{
				float[] avgLayer = new float[model.Grid.KC];
				for (int k = 0; k < model.Grid.KC; k++)
					avgLayer[k] = 1.0f / model.Grid.KC;
				zLevel = avgLayer;

			}

            bool isWriteLog = false;
            if (diag != null)
            {
                isWriteLog = true;
                if(isWriteLog)
                    diag.SetText(diag.Prefix + "Extracting data...", false);
            }

            // With null cells, the list holds one entry of 0, so cell index 0 is requested.
            int nTS = 1;
            if(cells != null)
                nTS = cells.Count;
            
            long nt = timeIdxEnd - timeIdxBegin + 1;

            int[] cellList = new int[nTS];
            if (cells != null)
            {
                int i = 0;
                // Cell IDs are 1-based and become 0-based indices: IDs 5 and 12 give {4, 11}. A
                // null entry keeps its slot at 0, so positions still line up with the input list.
                foreach (var cell in cells)
                {
                    if (cell != null)
                        cellList[i] = cell.ID - 1;
                    i++;
                }
            }

            if (par != null)
            {
                switch (parId)
                {
                    //Special parameter
                    case Parameters.WQ_DOX:
                        (par as DissolvedOxygen).DOOpt = lyrOpts.WQOption;
                        (par as DissolvedOxygen).DOCutOff = lyrOpts.DOCutoff;
                        break;
                    // Only StationId is set for weighting parameters here; the block time index is
                    // not passed on.
                    case Parameters.WindWeight:
                        (par as WindWeight).StationId = lyrOpts.StationId;
                        break;
                    case Parameters.AtmWeight:
                        (par as AtmosphericWeight).StationId = lyrOpts.StationId;
                        break;
                    //WC
                    case Parameters.Toxics:
                        (par as ToxicWC).ToxOpt = lyrOpts.ToxicOption;
                        break;
                    //Bed
                    case Parameters.Bed_Toxics:
                        (par as ToxicBed).ToxOpt = lyrOpts.ToxicOption;
                        break;

                }
                data = par.GetTimeSeriesValues(timeIdxBegin, ref timeIdxEnd, Request(par, lyrOpts, zLevel), cellList);
                // A sediment diagenesis layer is renamed from the class and layer options it was
                // read with.
                if (par.Group == Group.SedimentDiagenesis && layer != null)
                    layer.Name = (par as SedimentDiagenesis).NameWithLayer(lyrOpts.ClassOption, lyrOpts.LayerOption);
            }

            if (diag != null & isWriteLog)
            {
                diag.SetText(diag.Prefix + "Ready", false);
            }
            return data;
		}

        /// <summary>
        /// Forwards to Parameter.GetLocationHF, returning its result and its iSub out value.
        /// </summary>
        static int GetLocation(Cell cell, Model model, out int iSub)
        {
            return Parameter.Parameter.GetLocationHF(cell, model, out iSub);
        }

        /// <summary>
        /// The field request the parameters read, made from the layer options; the level (a depth,
        /// an elevation, a thickness or layer weights) goes with the layer option.
        /// </summary>
        static FieldRequest Request(Parameter.Parameter par, LayerOptions lyrOpts, object level) => new FieldRequest
        {
            ParameterId = par.ID,
            Vertical = VerticalMode.FromLegacyLayerOption(lyrOpts.LayerOption, VerticalMode.DomainFor(par), level),
            ClassOption = lyrOpts.ClassOption,
            WQOption = lyrOpts.WQOption,
            DOCutoff = lyrOpts.DOCutoff,
            ToxicOption = lyrOpts.ToxicOption,
            TimeOption = lyrOpts.TimeOption,
            TimeLen = lyrOpts.TimeLen,
            StationId = lyrOpts.StationId,
            BlockTimeId = lyrOpts.BlockTimeId,
            UseIce = lyrOpts.UseIce,
            OrthogonalityPositive = lyrOpts.OrthorPositive,
        };

        /// <summary>
        /// Sets up high-frequency time series extraction for one cell. iB and iE start at 0 and
        /// TimeLen - 1. The parameter's Diag is set to diag, and the level object is chosen only
        /// for water column parameters. The option arguments are stored on the parameter when it
        /// supports time series views.
        /// </summary>
        public static float[][] GetDataTS_HF(Cell cell, Model model, Parameters parId, ref double[] times, int TimeLen, float Tolerence, 
            double timeBegin, double timeEnd, out int iB, out int iE,
            int lyrIdx, object fixedDepth, EFDC_Layer layer, int clsIdx, int stnIdx = 0, int blockIdx = 0, int toxOpt = 0, int DOOpt = 0, float DOCutOff = 0.0f, IODiagnostic diag = null)
        {
            iB = 0; iE = TimeLen - 1;
            if (model == null) return null;
            object lyrVal = 0.0f;
            var par = model.GetParameter(parId);
            par.Diag = diag;
            // Only water column parameters derive a level; the others keep the 0.0f default. For
            // averaging, each of the KC weights is 1/KC.
            if (par.Group == Group.WaterColumn)
            {
                if (lyrIdx >= 0) //Layer by index
                    lyrVal = 0.0f;
                else if (lyrIdx == VerticalAggregation.BY_ELEVATION || lyrIdx == VerticalAggregation.BY_DEPTH)
                {
					if (fixedDepth == null) return null;
					lyrVal = fixedDepth;
                }
                else if (lyrIdx == VerticalAggregation.AVG_LAYER)
                {
					float[] ly = new float[model.Grid.KC];
					for (int k = 0; k < model.Grid.KC; k++)
						ly[k] = 1.0f / model.Grid.KC;
					lyrVal = ly;
				}
            }

            bool isWriteLog = false;
            if (diag != null)
            {
                isWriteLog = true;
                diag.SetText(diag.Prefix + "Extracting data...", false);
            }
            float[][] data = new float[TimeLen][];

            float[][] value=null;

			// The ViewOpt bit test limits the option writes to parameters that offer a time series
			// view.
			if (par != null && (par.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)
            {
                switch(parId)
                {
					//Special parameter
					case Parameters.WQ_DOX:
						(par as DissolvedOxygen).DOOpt = DOOpt;
						(par as DissolvedOxygen).DOCutOff = DOCutOff;
						break;
					case Parameters.WindWeight:
						(par as WindWeight).StationId = stnIdx;
						break;
					case Parameters.AtmWeight:
						(par as AtmosphericWeight).StationId = stnIdx;
						break;
					case Parameters.Toxics:
						(par as ToxicWC).ToxOpt = toxOpt;
						break;
					case Parameters.Bed_Toxics:
						(par as ToxicBed).ToxOpt = toxOpt;
						break;
				}
				
            }
		    if (diag != null & isWriteLog)
            {
                diag.SetText(diag.Prefix + "Ready", false);
            }
			return value; 
		}

		/// <summary>
		/// Reads vertical profiles at one time for the selected cells, or for all LC cells when
		/// SelCells is null. The out argument data is set to null, and the profile values come back
		/// as the return value. The level goes to the request straight from lyrOpts.Level.
		/// </summary>
		public static float[][] GetDataVP(List<Cell> SelCells, out float[][][] data, Model model, Parameters parId, double time, int timeIdx, bool isIC, ref EFDC_Layer layer, LayerOptions lyrOpts = null, IODiagnostic diag = null)
        {
            data = null;
            if (model == null)
                return null;

            // Returns null before any extraction when Common.Utilities.AskToESC reports true.
            if (Common.Utilities.AskToESC("Loading Data"))
                return null;

			if (diag != null)
			{
                diag.SetText(diag.Prefix + string.Format("Extracting data at {0}...", time), false);
			}

            int n = 0;
            // Without a selection, indices run 0..LC-1; selected cells are converted from 1-based
            // ID to 0-based index.
            int numCells = SelCells == null ? model.Grid.LC : SelCells.Count;
            int[] indxs = new int[numCells];
            int KC = model.Grid.KC;
            object zLevel = 0;
            float[][] ret = null;
            if (SelCells != null)
            {
                foreach (var cell in SelCells)
                {
                    indxs[n] = cell.ID - 1;
                    n++;
                }
            }
            else
            {
                for (n = 0; n < numCells; n++)
                    indxs[n] = n;
            }
            Parameter.Parameter par = model.GetParameter(parId);
            if (par != null)
            {
                // Options come from the argument, else from the layer, else from a default
                // LayerOptions.
                if (lyrOpts == null && layer != null)
                    lyrOpts = new LayerOptions(layer);
                else if (lyrOpts == null)
                    lyrOpts = new LayerOptions();

                switch (parId)
                {
                    //Special parameter
                    case Parameters.WQ_DOX:
                        (par as DissolvedOxygen).DOOpt = lyrOpts.WQOption;
                        (par as DissolvedOxygen).DOCutOff = lyrOpts.DOCutoff;
                        break;
                    case Parameters.WindWeight:
                        (par as WindWeight).StationId = lyrOpts.StationId;
                        break;
                    case Parameters.AtmWeight:
                        (par as AtmosphericWeight).StationId = lyrOpts.StationId;
                        break;
                    //WC
                    case Parameters.Toxics:
                        (par as ToxicWC).ToxOpt = lyrOpts.ToxicOption;
                        break;
                    //Bed
                    case Parameters.Bed_Toxics:
                        (par as ToxicBed).ToxOpt = lyrOpts.ToxicOption;
                        break;

                }
                // GetProfileValues receives the parameter's option state set above, together with
                // the request and cell indices.
                ret = par.GetProfileValues(time, timeIdx, Request(par, lyrOpts, lyrOpts.Level), indxs);
            }

            bool isWriteLog = false;
            if (diag != null)
            {
                isWriteLog = true;
                diag.SetText(diag.Prefix + "Ready", false);
            }
            if (diag != null && par.ID == Parameters.LPT_Count && isWriteLog)
                diag.SetText(String.Format("Time {0:F6}: {1} particles", time, (layer as LPTLayer).ParticleCount), false);

            return ret;
        }


        /// <summary>
        /// Vertical profiles are offered for the velocity, water column and water quality groups
        /// only.
        /// </summary>
        public static bool isPlottingVP(Model model, Parameters parId)
		{
			if (model == null)
                return false;

			var par = model.GetParameter(parId);
			var parGrp = par.Group;
            switch(parGrp)
            {
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.WaterQuality:
                    return true;
            }
            return false;
		}

		/// <summary>
		/// Layer plots are offered for five groups, plus water elevation, water depth, density, ice
		/// thickness and bottom elevation from any group.
		/// </summary>
		public static bool isPlottingLP(Model model, Parameters parId)
		{
			if (model == null)
				return false;

			var par = model.GetParameter(parId);
			switch (par.Group)
			{
				case Group.Velocities:
				case Group.WaterColumn:
				case Group.SedimentBed:
                case Group.WaterQuality:
                case Group.Toxics:
					return true;
                default:
                    switch(parId)
                    {
                        case Parameters.WaterElevation:
                        case Parameters.WaterDepth:
                        case Parameters.Density:
                        case Parameters.IceThickness:
                        case Parameters.Bottom_Elevation:
                            return true;

                    }
                    break;
			}
			return false;
		}

		/// <summary>
		/// Time series plots depend only on the VIEW_TS bit of the parameter's ViewOpt; a missing
		/// model or parameter gives false.
		/// </summary>
		public static bool isPlottingTS(Model model, Parameters parId)
        {
            if (model == null)
                return false;

            var par = model.GetParameter(parId);
            if (par == null)
                return false;
            return (par.ViewOpt & Parameter.Parameter.VIEW_TS) != 0;
        }
    }
}
