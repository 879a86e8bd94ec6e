/*
 * Defines the event names, property keys and value labels used with Telemetry.Capture, and builds
 * property dictionaries from a loaded model. Every value is reduced to an enum name, a fixed
 * label, a count bucket, a layer count or a boolean before it leaves this class. ModelProperties
 * reads grid settings, module flags and hydrodynamic settings in two independent guarded blocks
 * and returns whatever it gathered, so a model with missing parts still yields a partial
 * dictionary. FileReadProperties wraps the tokens drained from FileReadLog in a single list
 * property, or returns null when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Hydrodynamics;

namespace EVRALIX.EE
{
    /// <summary>
    /// Event names, property keys, and value helpers for usage telemetry.
    ///
    /// Anonymity rules (see Telemetry.cs for the full contract):
    ///   * No file names, paths, layer names, or any user text ever becomes an event property.
    ///   * No scenario or run names, only enumerations, counts, and buckets.
    /// </summary>
    public static class TelemetryEvents
    {
        // Event names
        public const string AppStart                = "app_start";
        public const string AppExit                 = "app_exit";
        public const string ModelOpened             = "model_opened";
        public const string ViewOpened              = "view_opened";
        public const string ViewParameterChanged    = "view_parameter_changed";
        public const string ModelRunLaunched        = "model_run_launched";
        public const string FileRead                = "file_read";
        public const string ImportRun               = "import_run";
        public const string ExportRun               = "export_run";

        // Property keys shared by several events
        public const string PropAppVersion          = "app_version";
        public const string PropOsVersion           = "os_version";
        public const string PropDotnetVersion       = "dotnet_version";
        public const string PropCulture             = "culture";
        public const string PropDpiScale            = "dpi_scale";
        public const string PropDurationSeconds     = "duration_seconds";
        public const string PropModules             = "modules";
        public const string PropCellCountBucket     = "cell_count_bucket";
        public const string PropLayerCount          = "layer_count";
        public const string PropVerticalGrid        = "vertical_grid";
        public const string PropCoordinateSystem    = "coordinate_system";
        public const string PropTurbulenceOption    = "turbulence_option";
        public const string PropWetDryEnabled       = "wet_dry_enabled";
        public const string PropTimeIntegration     = "time_integration";
        public const string PropDynamicTimeStep     = "dynamic_time_step";
        public const string PropMomentumDiffusionEnabled = "momentum_diffusion_enabled";
        public const string PropBuoyancyEnabled     = "buoyancy_enabled";
        public const string PropView                = "view";
        public const string PropParameter           = "parameter";
        public const string PropFormat              = "format";
        /// <summary>
        /// Key for the token list from FileReadLog.Drain; only FileReadProperties sets it.
        /// </summary>
        public const string PropFiles               = "files";

        /// <summary>Anonymous layer-format label, taken from the layer type.</summary>
        public static string LayerFormat(EVRALIX.Common.ViewLayers.LayerType type)
        {
            // Lowercases the enum member name, so a mixed-case member arrives in all lowercase;
            // ParameterName, by contrast, keeps the enum's own casing.
            return type.ToString().ToLowerInvariant();
        }

        /// <summary>Parameter name, already a stable enumeration.</summary>
        public static string ParameterName(Parameters parameter) { return parameter.ToString(); }

        /// <summary>Bucket a cell count so exact grid sizes never leave the machine.</summary>
        public static string CountBucket(int count)
        {
            // Zero and negative inputs both give "0". Upper bounds are exclusive: 999 gives
            // "1-1k", 1000 gives "1k-10k", 99999 gives "10k-100k" and 100000 gives "100k+".
            if (count <= 0) return "0";
            if (count < 1000) return "1-1k";
            if (count < 10000) return "1k-10k";
            if (count < 100000) return "10k-100k";
            return "100k+";
        }

        /// <summary>
        /// Build the anonymous file-read summary. Returns null when nothing notable was read, so
        /// callers can pass it straight to Telemetry.Capture(...).
        /// </summary>
        public static Dictionary<string, object> FileReadProperties()
        {
            List<string> tokens = FileReadLog.Drain();
            // Null rather than an empty dictionary; Capture turns a null argument into a
            // dictionary holding only its reserved keys.
            if (tokens.Count == 0) return null;
            // The list returned by Drain is stored as is, not copied.
            return new Dictionary<string, object> { [PropFiles] = tokens };
        }

        /// <summary>
        /// Model-setup properties: which physics modules are active plus grid/physics choices.
        /// </summary>
        public static Dictionary<string, object> ModelProperties(Model model)
        {
            var modules = new List<string>();
            // The modules list is placed in the dictionary before it is filled, so ids added below
            // appear in the result even if a later read throws.
            var props = new Dictionary<string, object> { [PropModules] = modules };
            // A null model yields only an empty modules list.
            if (model == null) return props;

            try
            {
                // model.Grid.LC goes through CountBucket, while model.Grid.KC is sent as an exact
                // number.
                props[PropCellCountBucket] = CountBucket(model.Grid.LC);
                props[PropLayerCount] = model.Grid.KC;
                props[PropVerticalGrid] = VerticalGrid(model.Grid.ControlData.GridVertical.Option);
                // The horizontal coordinate-system option's enum name, lowercased.
                props[PropCoordinateSystem] = model.JsonInputData.CoordinateSystems.Horizontal.Option
                    .ToString().ToLowerInvariant();

                // An exception from any read in this block ends it; properties and module ids
                // already added stay, and the hydrodynamics block below still runs.
                AddIf(modules, model.IsSalinityOn, TelemetryEvents.ModuleIds.Salinity);
                AddIf(modules, model.IsTemperatureOn, TelemetryEvents.ModuleIds.Temperature);
                AddIf(modules, model.TracerModule != null && model.TracerModule.Enabled, TelemetryEvents.ModuleIds.Dye);
                AddIf(modules, model.IsSedimentOn, TelemetryEvents.ModuleIds.Sediment);
                // SedimentModule is consulted only when sediment is on, because && stops at a
                // false left side.
                AddIf(modules, model.IsSedimentOn && model.SedimentModule.IsSedZLJ, TelemetryEvents.ModuleIds.SedZlj);
                AddIf(modules, model.ChemFate != null && model.ChemFate.Enabled, TelemetryEvents.ModuleIds.Toxics);
                AddIf(modules, model.IsWaterQualityOn, TelemetryEvents.ModuleIds.WaterQuality);
                AddIf(modules, model.IsDiagenesisOn, TelemetryEvents.ModuleIds.Diagenesis);
                // Phytoplankton is reported only when water quality is on and at least one class
                // is active.
                AddIf(modules, model.IsWaterQualityOn && HasActivePhytoplankton(model), TelemetryEvents.ModuleIds.Phytoplankton);
                AddIf(modules, model.IsWaterQualityOn && model.IsZooplanktonOn, TelemetryEvents.ModuleIds.Zooplankton);
                AddIf(modules, model.IsShellfishFarmOn, TelemetryEvents.ModuleIds.ShellfishFarm);
                AddIf(modules, model.IsWaveOn, TelemetryEvents.ModuleIds.Waves);
                AddIf(modules, model.IsLPTOn, TelemetryEvents.ModuleIds.Lpt);
                AddIf(modules, model.IsPropWashOn, TelemetryEvents.ModuleIds.PropWash);
                AddIf(modules, model.IsIceOn, TelemetryEvents.ModuleIds.Ice);
                AddIf(modules, model.IsVegetationOn, TelemetryEvents.ModuleIds.Vegetation);
                AddIf(modules, model.IsCycloneOn, TelemetryEvents.ModuleIds.Cyclone);
            }
            catch { }

            try
            {
                // Separate try block, so a failure here leaves the grid and module properties
                // intact and a failure above does not skip these; model.Grid.KC is read again for
                // the turbulence label.
                var hydro = model.HydroModule.ControlData;
                props[PropTurbulenceOption] = TurbulenceOption(
                    hydro.Turbulence.Vertical.Closure.Option,
                    hydro.Turbulence.Vertical.ConstantAV,
                    model.Grid.KC);
                props[PropWetDryEnabled] = hydro.WettingDrying.Option != HydrodynamicsOptions.WettingDryingOptions.Off;
                // Any option other than ThreeTimeLevelIMEX is reported as "two_time_level".
                props[PropTimeIntegration] = hydro.SolutionMethod.Option == HydrodynamicsOptions.TimeIntegrationOptions.ThreeTimeLevelIMEX
                    ? "three_time_level"
                    : "two_time_level";
                // Read from the two-time-level settings whichever time integration is selected.
                props[PropDynamicTimeStep] = hydro.SolutionMethod.TwoTimeLevel.DynamicStepping.Enabled;
                // An option value above zero counts as enabled; zero or negative counts as
                // disabled.
                props[PropMomentumDiffusionEnabled] = hydro.Turbulence.Horizontal.Option > 0;
                // True only for a strictly positive buoyancy coefficient.
                props[PropBuoyancyEnabled] = hydro.Buoyancy.Coefficient > 0;
            }
            catch { }

            return props;
        }

        /// <summary>
        /// Fixed labels intended for the format property.
        /// </summary>
        public static class Formats
        {
            public const string NetCdf      = "netcdf";
            public const string TimeSeries  = "time_series";
            public const string Image       = "image";
            public const string Animation   = "animation";
        }

        /// <summary>Stable module identifiers for the modules array property.</summary>
        public static class ModuleIds
        {
            /// <summary>
            /// ModelProperties calls AddIf once per id, so each id enters the modules list at most
            /// once.
            /// </summary>
            public const string Salinity        = "salinity";
            public const string Temperature     = "temperature";
            public const string Dye             = "dye";
            public const string Sediment        = "sediment";
            public const string SedZlj          = "sedzlj";
            public const string Toxics          = "toxics";
            public const string WaterQuality    = "water_quality";
            public const string Diagenesis      = "diagenesis";
            public const string Phytoplankton   = "phytoplankton";
            public const string Zooplankton     = "zooplankton";
            public const string ShellfishFarm   = "shellfish_farm";
            public const string Waves           = "waves";
            public const string Lpt             = "lpt";
            public const string PropWash        = "propwash";
            public const string Ice             = "ice";
            public const string Vegetation      = "vegetation";
            public const string Cyclone         = "cyclone";
        }

        private static void AddIf(List<string> modules, bool active, string id)
        {
            if (active) modules.Add(id);
        }

        /// <summary>True when any phyto class is defined and active, a broader signal than the module flag alone.</summary>
        private static bool HasActivePhytoplankton(Model model)
        {
            // Null-conditional chain: a missing WQ module, sub-module block or phyto block yields
            // null here instead of throwing.
            var phyto = model.WQModule?.SubModules?.Phyto;
            // A null or empty class list gives false, as does a list with no active class.
            return phyto?.Classes != null && phyto.Classes.Any(cls => cls.IsActive);
        }

        private static string VerticalGrid(EVRALIX.Data.InputDataModels.Grid.VerticalGridOption gridVerticalOption)
        {
            // The four known vertical grid options map to fixed labels; any other value gives
            // "other".
            switch (gridVerticalOption)
            {
                case EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Sigma: return "sigma";
                case EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedUserLayers: return "sgz_variable_layers";
                case EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedEqualThickness: return "sgz_uniform_thickness";
                case EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.SigmaZedUserThicknesses: return "sgz_specified_thickness";
                default: return "other";
            }
        }

        /// <summary>Which vertical-mixing scheme a run uses.</summary>
        private static string TurbulenceOption(int closureOption, double constantAv, int layerCount)
        {
            // One layer or fewer, including zero, reports "depth_integrated" whatever the closure:
            // closure 2 with 10 layers gives "gotm_k_epsilon", but with 1 layer
            // "depth_integrated".
            if (layerCount <= 1) return "depth_integrated";
            switch (closureOption)
            {
                // With closure 0 the label depends on constantAv: any non-zero value, positive or
                // negative, gives "efdc_original", while exactly zero gives "constant".
                case 0: return constantAv != 0 ? "efdc_original" : "constant";
                case 1: return "gotm_mellor_yamada";
                case 2: return "gotm_k_epsilon";
                case 3: return "gotm_k_omega";
                case 4: return "gotm_generic";
                // Closure values outside 0 to 4 map to "other".
                default: return "other";
            }
        }
    }
}
