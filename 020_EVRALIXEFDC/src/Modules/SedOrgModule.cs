using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.EFDC.BoundaryConditions;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common.SystemHelpers;
using FluentValidation;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.Components;
using EVRALIX.Common.Repositories;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Sediment;

namespace EVRALIX.EFDC.Modules
{
    /// <summary>
    /// Sediment organizational module. Implements <see cref="ISedimentStrategy"/> for
    /// polymorphic delegation via <c>SedimentModule.Strategy</c>.
    ///
    /// EFDCWASM decomposition: holds IC arrays as direct fields (pattern 2.2)
    /// and child modules for Cohesive/NonCohesive. Also holds consolidation arrays
    /// as direct fields (pattern 2.1). Then delegates to Cohesive/NonCohesive sub-modules.
    /// </summary>
    public class SedOrgModule : ControlDataContainer<SedOrg>, IEfdcModule, ISedimentStrategy
    {
        private readonly SedimentModule _parent;

        // === Sub-modules (pattern 1.4: recognition > abstraction)
        private CohesiveSubModule _cohesiveModule;
        private NonCohesiveSubModule _nonCohesiveModule;
        protected Model m_model;

        // === IC Fields (absorbed from SedimentBase) ===
        private float[][][] _ic;
        private float[][] _thicknessIC;
        private float[][] _wetDensityIC;
        private float[][] _voidRatioIC;
        private float[][] _porosityIC;
        private float[][][] _fractionIC;
        private float[][][] _massIC;
        private float[][] _massLayerIC;
        private int[] _topLayerIC;

        // === ISedimentStrategy implementation ===

        public int ISDTXBUG;
        public int ISEDWC;
        public double RSKSDD50;
        public int IGRAINSND;
        public int ISEDAL;
        public int IBMECHK;
        public double BMECH1;
        public double BMECH2;
        public double BMECH3;
        public double BMECH4;
        public double BMECH5;
        public double BMECH6;

        /// <summary>
        /// Consolidation map — direct field (pattern 2.1).
        /// </summary>
        public float[] ConsolMap;

        /// <summary>
        /// Initial condition sediment bed data — direct field (pattern 2.2).
        /// 3D array: [sedClass][layer][cell].
        /// </summary>
        public float[][][] IC
        {
            get { return _ic; }
            set { _ic = value; }
        }

        /// <summary>
        /// Total thickness in layer (m) — [LC][KB] staggered 2D.
        /// </summary>
        public float[][] ThicknessIC
        {
            get { return _thicknessIC; }
            set { _thicknessIC = value; }
        }

        /// <summary>
        /// Wet density (g/cc) — [LC][KB] staggered 2D.
        /// </summary>
        public float[][] WetDensityIC
        {
            get { return _wetDensityIC; }
            set { _wetDensityIC = value; }
        }

        /// <summary>
        /// Void ratio — [LC][KB] staggered 2D.
        /// </summary>
        public float[][] VoidRatioIC
        {
            get { return _voidRatioIC; }
            set { _voidRatioIC = value; }
        }

        /// <summary>
        /// Porosity — [LC][KB] staggered 2D.
        /// </summary>
        public float[][] PorosityIC
        {
            get { return _porosityIC; }
            set { _porosityIC = value; }
        }

        /// <summary>
        /// Volume multiplier by class in bed — [NSXD][LC][KB] staggered 3D.
        /// </summary>
        public float[][][] FractionIC
        {
            get { return _fractionIC; }
            set { _fractionIC = value; }
        }

        /// <summary>
        /// Mass of sediment in layer — [NSXD][LC][KB] staggered 3D.
        /// </summary>
        public float[][][] MassIC
        {
            get { return _massIC; }
            set { _massIC = value; }
        }

        /// <summary>
        /// Total bed mass in layer — [LC][KB] staggered 2D.
        /// </summary>
        public float[][] MassLayerIC
        {
            get { return _massLayerIC; }
            set { _massLayerIC = value; }
        }

        /// <summary>
        /// Bed IC top active layer; -1 is top, 0 is no sediments — [LC].
        /// </summary>
        public int[] TopLayerIC
        {
            get { return _topLayerIC; }
            set { _topLayerIC = value; }
        }

        /// <summary>
        /// The IEfdcModule hook: the IC arrays take the bed and class sizes, so SedimentBed and
        /// SedimentModule size them through ResizeBedICArrays and ResizeWCICArrays.
        /// </summary>
        public void ResizeArrays()
        {
        }

        /// <summary>
        /// Resize bed IC arrays (absorbed from SedimentBase).
        /// </summary>
        public void ResizeBedICArrays(int LC, int KB, int NSXD)
        {
            // Bed arrays are [LC][KB], mass and fraction are [NSXD][LC][KB], and the top layer is
            // [LC]. The argument order here (LC, KB, NSXD) differs from ResizeWCICArrays (NSXD,
            // LC, KC).
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref _thicknessIC, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref _wetDensityIC, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref _porosityIC, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref _voidRatioIC, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3DBedLay(ref _massIC, NSXD, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3DBedLay(ref _fractionIC, NSXD, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref _massLayerIC, LC, KB);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref _topLayerIC, LC);
        }

        /// <summary>
        /// Resize WC IC arrays (absorbed from SedimentBase).
        /// </summary>
        public void ResizeWCICArrays(int NSXD, int LC, int KC)
        {
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref _ic, NSXD, LC, KC);
        }

        /// <summary>
        /// Update IC arrays when index maps are regenerated.
        /// Pattern 2.2: UpdateICCellIndices without branch.
        /// </summary>
        public void UpdateICCellIndices(Grid grid)
        {
            // The IC arrays are passed 0, while ConsolMap is passed 1 in UpdateCellIndices.
            grid.UpdateCellArray(ref _ic, 0f);                    // [NSED][LC][KC]
            grid.UpdateCellArray(ref _thicknessIC, 0f);             // [LC][KB]
            grid.UpdateCellArray(ref _wetDensityIC, 0f);
            grid.UpdateCellArray(ref _voidRatioIC, 0f);
            grid.UpdateCellArray(ref _porosityIC, 0f);
            grid.UpdateCellArray(ref _fractionIC, 0f);              // [NSED][LC][KB]
            grid.UpdateCellArray(ref _massIC, 0f);                  // [NSED][LC][KB]
            grid.UpdateCellArray(ref _massLayerIC, 0f);
            grid.UpdateCellArray(ref _topLayerIC, 0);
        }

        internal Model Model => this.m_model;

        public GridMediator Mediator { get; set; }

        /// <summary>
        /// Whether this module is enabled.
        /// </summary>
        public bool Enabled
        {
            // Reports enabled when either type is enabled; setting applies the same value to both.
            get { return (this.Cohesives?.Enabled ?? false) || (this.NonCohesives?.Enabled ?? false); }
            set
            {
                if (Cohesives != null) Cohesives.Enabled = value;
                if (NonCohesives != null) NonCohesives.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of data series for this module.
        /// This collection includes tabular data sets for this module.
        /// </summary>
        public List<ConcentrationDataSeries> DataSeries
        {
            get
            {
                // A new list is built on each read, so adding to it does not reach the
                // sub-modules.
                var result = new List<ConcentrationDataSeries>();

                if (_cohesiveModule?.DataSeries != null)
                    result.AddRange(_cohesiveModule.DataSeries);

                if (_nonCohesiveModule?.DataSeries != null)
                    result.AddRange(_nonCohesiveModule.DataSeries);

                return result;
            }
            // Assigned values are discarded; the getter always rebuilds from the sub-modules.
            set { }
        }

        // ---- ControlData with Sediments-based wiring ----
        public override SedOrg ControlData
        {
            // With a parent, the parent's SedOrg wins and the local base value is used only if
            // that is null. Without a parent only the base value is used.
            get { return _parent?.ControlData?.SedOrg ?? base.ControlData; }
            set
            {
                if (_parent != null)
                    _parent.ControlData.SedOrg = value;
                else
                    base.ControlData = value;

                // Runs after every assignment so the sub-modules drop references to the replaced
                // SedOrg.
                RebindSubModules();
            }
        }

        // === Child Module Accessors ===
        // NOTE: Sub-modules must have ControlData rebound when the parent's
        // controlData changes (e.g., after Load()). Without this, sub-modules
        // retain stale references to the old object and property changes to the
        // new object are invisible to them.

        internal void RebindSubModules()
        {
            _cohesiveModule?.RebindClasses();
            _nonCohesiveModule?.RebindClasses();
        }

        /// <summary>
        /// Release all repository bindings so detached sediment classes can be
        /// discarded when the underlying domain object is replaced.
        /// </summary>
        public void ReleaseFromMediator()
        {
            // The sub-modules release their bindings before the mediator reference is cleared.
            _cohesiveModule?.ReleaseFromMediator();
            _nonCohesiveModule?.ReleaseFromMediator();
            Mediator = null;
        }

        /// <summary>
        /// Cohesive sediment class module.
        /// </summary>
        public CohesiveSubModule Cohesives
        {
            get { return _cohesiveModule; }
            private set { _cohesiveModule = value; }
        }

        /// <summary>
        /// Non-cohesive sediment class module.
        /// </summary>
        public NonCohesiveSubModule NonCohesives
        {
            get { return _nonCohesiveModule; }
            private set { _nonCohesiveModule = value; }
        }

        /// <summary>
        /// Empty; bed and IC files are read and written through the parent's Files.
        /// </summary>
        public IReadOnlyList<IModuleFile> Files { get; } = Array.Empty<IModuleFile>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SedOrgModule"/> class.
        /// Legacy constructor — binds the module to a parent sediment module.
        /// </summary>
        public SedOrgModule(Model model, SedimentModule parent)
        {
            _parent = parent;
            m_model = model;

            // ConsolMap is filled only for IBMech 9. The array is resized only when missing or
            // shorter than LC; any entries beyond LC keep their values.
            if (ControlData?.BedConsolidation?.IBMech == 9)
            {
                if (ConsolMap == null || ConsolMap.Length < m_model.Grid.LC)
                    EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref ConsolMap, m_model.Grid.LC);

                for (int i = 0; i < m_model.Grid.LC; i++)
                    ConsolMap[i] = 1f;
            }

            // Mediator has not been assigned in this constructor, so the sub-modules are created
            // with a null mediator until RegisterWithMediator supplies one.
            InitializeSubModules();
        }

        /// <summary>
        /// Update consolidation arrays when index maps are regenerated.
        /// </summary>
        /// <remarks>
        /// Pattern 2.1: Always call UpdateCellArray — Index maps are always
        /// available, so there is no null guard or if/else branch.
        /// </remarks>
        public virtual void UpdateCellIndices()
        {
            // Passes 1, the same value the constructor writes for IBMech 9.
            m_model.Grid.UpdateCellArray(ref ConsolMap, 1f);
        }

        /// <summary>
        /// Resize consolidation arrays.
        /// </summary>
        public void ResizeArrays(int newLC, int newKB, int NSXD)
        {
            // Only ConsolMap is sized here; the bed IC arrays are sized by ResizeBedICArrays.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref ConsolMap, newLC);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SedOrgModule"/> class
        /// using a <see cref="GridMediator"/> and optional explicit <see cref="SedOrg"/>.
        /// </summary>
        public SedOrgModule(GridMediator mediator, SedOrg controlData = null)
        {
            _parent = null; // Standalone module — no parent
            Mediator = mediator;
            // Assigned through base so the override's rebind is skipped; the sub-modules do not
            // exist yet and are created on the next line.
            base.ControlData = controlData ?? new SedOrg();
            InitializeSubModules();
        }

        /// <summary>
        /// Create child sub-module instances.
        /// </summary>
        private void InitializeSubModules()
        {
            _cohesiveModule = new CohesiveSubModule(this, Mediator);
            _nonCohesiveModule = new NonCohesiveSubModule(this, Mediator);
        }

        /// <summary>
        /// Register this module with a mediator, updating the mediator reference.
        /// Called by Model.SetMediator() when swapping mediators on a loaded module.
        /// </summary>
        public void RegisterWithMediator(GridMediator mediator)
        {
            Mediator = mediator;
            // Rebinds before registering so the sub-modules register against the current control
            // data. The recursive variant below does not rebind.
            RebindSubModules();
            _cohesiveModule?.RegisterWithMediator(mediator);
            _nonCohesiveModule?.RegisterWithMediator(mediator);
        }

        /// <summary>
        /// Recursively registers this module and all children.
        /// </summary>
        public void RegisterWithMediatorRecursive(GridMediator mediator)
        {
            Mediator = mediator;
            _cohesiveModule?.RegisterWithMediatorRecursive(mediator);
            _nonCohesiveModule?.RegisterWithMediatorRecursive(mediator);
        }

        /// <summary>
        /// Resize the cohesive class repository to match the target count using the
        /// standard Add/RemoveAt pattern. New entries get sequential keys and default names.
        /// </summary>
        public static void ResizeClasses(EntityRepository<CohesiveClass> repo, int nsed)
        {
            // Removes from the end so the remaining classes keep their keys. Adds use Count + 1
            // before the add: growing from 2 to 4 creates keys 3 and 4 named "Cohesive Class 3"
            // and "Cohesive Class 4". A target of 0 or less empties the repository.
            while (repo.Count > nsed)
                repo.RemoveAt(repo.Count - 1);
            while (repo.Count < nsed)
                repo.Add(new CohesiveClass(repo.Count + 1) { Name = $"Cohesive Class {repo.Count + 1}", IsActive = true });
        }

        /// <inheritdoc cref="ResizeClasses(EntityRepository{CohesiveClass}, int)"/>
        public static void ResizeClasses(EntityRepository<NonCohesiveClass> repo, int nsnd)
        {
            while (repo.Count > nsnd)
                repo.RemoveAt(repo.Count - 1);
            while (repo.Count < nsnd)
                repo.Add(new NonCohesiveClass(repo.Count + 1) { Name = $"Non-Cohesive Class {repo.Count + 1}", IsActive = true });
        }

        /// <summary>
        /// Validates the state of this module.
        /// </summary>
        public void Validate()
        {
            Cohesives?.Validate();
            NonCohesives?.Validate();
        }

        // === Orchestration helpers ===

        /// <summary>
        /// Get total class count (cohesive + non-cohesive).
        /// </summary>
        public int TotalClassCount => (_cohesiveModule?.ClassCount ?? 0) + (_nonCohesiveModule?.ClassCount ?? 0);

        /// <summary>
        /// Get cohesive class count.
        /// </summary>
        public int CohesiveClassCount => _cohesiveModule?.ClassCount ?? 0;

        /// <summary>
        /// Get non-cohesive class count.
        /// </summary>
        public int NonCohesiveClassCount => _nonCohesiveModule?.ClassCount ?? 0;

        // === ISedimentStrategy: ClassManagement ===

        /// <summary>
        /// Returns a flat list of all sediment classes (cohesive + non-cohesive).
        /// </summary>
        public List<SedimentBase> GetClasses(SedimentModule sed)
        {
            // Reads from the sed argument, not this module's ControlData. Cohesive classes come
            // first, so non-cohesive class i sits at index cohesiveCount + i. Missing parts add
            // nothing.
            IEnumerable<SedimentBase> cohesive = sed.ControlData?.SedOrg?.Cohesives?.Classes?.Cast<SedimentBase>()
                                                 ?? Enumerable.Empty<SedimentBase>();
            IEnumerable<SedimentBase> nonCohesive = sed.ControlData?.SedOrg?.NonCohesives?.Classes?.Cast<SedimentBase>()
                                                    ?? Enumerable.Empty<SedimentBase>();

            return cohesive.Concat(nonCohesive).ToList();
        }

        /// <summary>
        /// Returns cohesive sediment classes.
        /// </summary>
        public List<SedimentBase> GetCohesiveClasses(SedimentModule sed)
        {
            return sed.ControlData?.SedOrg?.Cohesives?.Classes?.Cast<SedimentBase>().ToList()
                   ?? new List<SedimentBase>();
        }

        /// <summary>
        /// Returns non-cohesive sediment classes.
        /// </summary>
        public List<SedimentBase> GetNonCohesiveClasses(SedimentModule sed)
        {
            return sed.ControlData?.SedOrg?.NonCohesives?.Classes?.Cast<SedimentBase>().ToList()
                   ?? new List<SedimentBase>();
        }

        /// <summary>
        /// Returns the bedload size cutoff in m.
        /// This module does not use a cutoff and always returns -1.
        /// </summary>
        public float GetBedloadSizeCutoff()
        {
            // -1 means no size cutoff.
            return -1f; // Cohesive module type (0/2) doesn't do bedload
        }

        // === ISedimentStrategy: FileIO ===

        /// <summary>
        /// Read bed property files (BDLAYINPUT.INP) and IC initialization files
        /// for cohesive and non-cohesive modules.
        /// </summary>
        public void ReadBedFiles(Model model, SedimentModule sed, string path)
        {
            var setup = model.SedimentBed;
            var orgdata = sed.ControlData.SedOrg;

            // Nothing is read when NSEDFLUME is non-zero or there are no bed layers.
            if (setup.NSEDFLUME == 0 && model.KB > 0)
            {
                // Check if any module has IC written by Sediment Wizard
                bool anyIC = sed.Classes.Any(c => c.InitialConditionsBed.Icflag > 0);
                if (anyIC)
                {
                    // Read BDLAYINPUT.INP
                    sed.Files.Read<BedLayFile>(path);
                    sed.Files.Read<BedBdnFile>(path);
                    sed.Files.Read<BedDdnFile>(path);

                    if (model.NSED > 0 && this.Cohesives.Enabled)
                    {
                        sed.Files.Read<SedBedICFile>(path);
                    }

                    if (model.NSND > 0 && this.NonCohesives.Enabled)
                    {
                        sed.Files.Read<SndBedICFile>(path);
                    }

                    // Runs after all reads so the generated beds use the loaded layer and IC data.
                    setup.GenerateBeds(model);
                }
                else
                {
                    setup.GenerateUniformBed(model);
                }

                if (sed.ControlData.HardBottomOption > 0)
                {
                    // The bed map is initialized before it is read, so cells missing from the file
                    // keep the initialized values.
                    setup.Initialize_BedMap();
                    sed.Files.Read<BedMapFile>(path);
                }

                if (orgdata.BedConsolidation.IBMech == 9)
                {
                    // The consolidation map file applies only to IBMech 9, matching the
                    // constructor's fill.
                    sed.Files.Read<ConsolMapFile>(path);
                }

                if (orgdata.IsBkEro > 0)
                {
                    sed.Files.Read<BedMapFile>(path);
                }
            }
        }

        /// <summary>
        /// Write bed property files (BDLAYINPUT.INP) and IC initialization files.
        /// </summary>
        public void WriteBedFiles(Model model, SedimentModule sed, string path, InputFormat format)
        {
            sed.WriteBedPropertyFiles(path, format);

            sed.Files.WriteIfNeeded<SedBedICFile>(path, format);
            sed.Files.WriteIfNeeded<SndBedICFile>(path, format);
        }

        /// <summary>
        /// Fill in any uninitialized thickness values with values from above layer.
        /// </summary>
        public int FillMissingLayerValues(SedimentModule sed, Model model)
        {
            int errors = 0;
            for (int j = 1; j <= model.Grid.JC; j++)
            {
                for (int i = 1; i <= model.Grid.IC; i++)
                {
                    Cell c = model.Grid.Cell(i, j);
                    if (c != null && c.IsActive)
                    {
                        // Grid indices are 1-based and cell IDs start at 1, so l is the zero-based
                        // row into the [LC][KB] arrays.
                        int l = c.ID - 1;
                        // Starts at 1 because each layer is compared with layer k-1. Layer 0 is
                        // never checked or changed.
                        for (int k = 1; k < model.KB; k++)
                        {
                            // A non-positive thickness is clamped to 0. The layer is filled only
                            // when layer k-1 still has thickness, so a run of empty layers is
                            // filled once from the last non-empty one.
                            if (sed.ThicknessIC[l][k] <= 0)
                            {
                                sed.ThicknessIC[l][k] = 0f;

                                // Check for empty layer but active layer above
                                if (sed.ThicknessIC[l][k - 1] > 0)
                                {
                                    bool noMatch = false;

                                    // Set all layers to layer formed above
                                    for (int kk = k; kk < model.KB; kk++)
                                    {
                                        // Copies wet density and porosity from layer k-1 into
                                        // layers k through KB-1 whether or not they differ. For
                                        // example, with KB = 4 and thicknesses [0.2, 0, 0, 0],
                                        // layers 1-3 take layer 0's values.
                                        if (sed.WetDensityIC[l][kk] != sed.WetDensityIC[l][k - 1] ||
                                            sed.PorosityIC[l][kk] != sed.PorosityIC[l][k - 1])
                                        {
                                            noMatch = true;
                                        }

                                        sed.WetDensityIC[l][kk] = sed.WetDensityIC[l][k - 1];
                                        sed.PorosityIC[l][kk] = sed.PorosityIC[l][k - 1];
                                    }

                                    // Both branches stop at the first filled layer, so a cell
                                    // counts at most one error. The count is the number of cells
                                    // whose existing values were overwritten with different ones.
                                    if (!noMatch)
                                    {
                                        //break out of the k loop and continue at the next cell
                                        break;
                                    }
                                    else
                                    {
                                        // We have a conflict between the density and void ratio for layers
                                        errors++;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// QC and update sediment transport module settings before run.
        /// </summary>
        public bool CheckSedimentTransport(Model model, SedimentModule sed, List<CohesiveClass> cohesiveClasses, List<NonCohesiveClass> noncohesiveClasses)
        {
            // Nullable check — prevents NRE during parallel model runs where
            // the module may exist but cohesive data was never loaded (hydro-only run).
            if (cohesiveClasses == null) return false;
            // Also returns false when only the class lists are present but neither type is
            // enabled. A null cohesive list above returns false even if non-cohesive classes are
            // enabled.
            if (!Cohesives.Enabled && !NonCohesives.Enabled) return false;

            //Validate settings from the IDE
            var orgdata = sed.ControlData.SedOrg;
            // IBMech is forced to 0 before validation so the validator sees the corrected value.
            if (sed.ControlData.BedInputUnits == 0)
            {
                orgdata.BedConsolidation.IBMech = 0;
            }

            // On failure the method returns before any class values are adjusted or consolidation
            // is auto-corrected.
            var result = orgdata.Validate();
            if (!result.IsValid)
            {
                // Distinct drops identical lines, so one message failed by several rules shows
                // once. Lines for different classes stay separate because their class numbers
                // differ.
                var messages = result.Errors.Select(DescribeFailure).Distinct();
                DialogService.Show(string.Join(Environment.NewLine + Environment.NewLine, messages),
                                   "Model Setup QC");
                return false;
            }

            //Update classes if advanced erosion setting isn't true
            if (Cohesives.Enabled && orgdata.Cohesives.Erosion.Option == 0)
            {
                // Texp at or below 0 is raised to 1, and only when the basic erosion option 0 is
                // chosen. Classes under other options keep their values.
                foreach (var c in cohesiveClasses)
                {
                    if (c.ClassErosion.Texp <= 0)
                        c.ClassErosion.Texp = 1;
                }
            }

            //Derive settling and erosion settings for each non-cohesive class
            if (NonCohesives.Enabled && noncohesiveClasses != null)
            {
                foreach (var c in noncohesiveClasses)
                {
                    c.DeriveTransportParameters();
                }
            }

            //Set bed consolidation in case it changed during validation
            AutoCorrectBedConsolidation(orgdata);

            // Auto-corrections only show a dialog; the run still proceeds with the corrected
            // values.
            return true;
        }

        private static string DescribeFailure(FluentValidation.Results.ValidationFailure failure)
        {
            // Indexed property paths identify a class — surface the class number
            // in the popup instead of the raw property path.
            string propertyPath = failure.PropertyName ?? string.Empty;
            int bracket = propertyPath.IndexOf('[');
            // When there is no '[', end stays -1 and the test below fails. A '[' with no ']' also
            // gives -1 and the raw message is used.
            int end = bracket >= 0 ? propertyPath.IndexOf(']', bracket) : -1;
            // For "Cohesives.Classes[2].Ws" the text between the brackets is "2", so the popup
            // reads "Cohesive class 3: ...". A non-numeric index falls back to the raw message.
            if (end > bracket &&
                int.TryParse(propertyPath.Substring(bracket + 1, end - bracket - 1), out int classIndex))
            {
                // Any indexed path not starting with "NonCohesives" is labelled Cohesive.
                string typeLabel = propertyPath.StartsWith("NonCohesives") ? "Non-Cohesive" : "Cohesive";
                return $"{typeLabel} class {classIndex + 1}: {failure.ErrorMessage}";
            }
            return failure.ErrorMessage;
        }

        /// <summary>
        /// AutoCorrect bed consolidation parameters.
        /// Validates IBMECH range (0-1, or 9) and SEDVRDT range.
        /// </summary>
        private static void AutoCorrectBedConsolidation(SedOrg orgdata)
        {
            // Only 0, 1 and 9 (used for the consolidation map) pass this check. Any other value
            // is replaced by 1 and the user is told.
            if ((orgdata.BedConsolidation.IBMech < 0 || orgdata.BedConsolidation.IBMech > 1) &&
                orgdata.BedConsolidation.IBMech != 9)
            {
                DialogService.Show("Bed mechanics option is invalid. Setting to spatially/temporally varying.", "Model Setup QC");
                orgdata.BedConsolidation.IBMech = 1;
            }

            // Only positive values up to 0.0001 are zeroed. For example, 0.00005 becomes 0, while
            // 0.0002 and negative values are kept.
            if (orgdata.BedConsolidation.SedVrdt > 0 &&
                orgdata.BedConsolidation.SedVrdt <= 0.0001)
            {
                DialogService.Show("SEDVRDT consolidation factor is <=0.0001. Setting SEDVRDT to 0.0.", "Model Setup QC");
                orgdata.BedConsolidation.SedVrdt = 0;
            }
        }

        /// <summary>
        /// Post-Read hook called after all module files have been read from disk.
        /// Used to resolve cross-module dependencies that couldn't be resolved
        /// during individual file reads.
        /// </summary>
        /// <remarks>
        /// SedOrgModule does not require post-read resolution —
        /// its data depends on the sediment class configuration which is read
        /// from the control file. This method is a no-op.
        /// </remarks>
        public void PostReadHook(Model model, string folder)
        {
            // No post-read resolution needed for sediment org module
        }

        // === ISedimentStrategy: WaterColumn ===

        /// <summary>
        /// Read water column IC files for cohesive and non-cohesive classes.
        /// Generate uniform water column concentrations.
        /// </summary>
        public void ReadWaterColumnFiles(Model model, SedimentModule sed, string path)
        {
            if (Cohesives.Enabled)
            {
                sed.Files.Read<SedWaterICFile>(path);
            }

            if (NonCohesives.Enabled)
            {
                sed.Files.Read<SndWaterICFile>(path);
            }

            // Runs even when neither type is enabled, after any IC files have been read.
            sed.Generate_Uniform_WC();
        }

        // === ISedimentStrategy: ResizeArrays ===

        /// <summary>
        /// Get the cohesive class count from the module's control data.
        /// </summary>
        public int GetCohesiveClassCount(SedimentModule sed)
        {
            // Reads the configured NumberOfClasses, which can differ from the repository count
            // until the classes are resized.
            return sed.ControlData?.SedOrg?.Cohesives?.NumberOfClasses ?? 0;
        }

        /// <summary>
        /// Resize only the cohesive class arrays.
        /// </summary>
        public void ResizeCohesiveClasses(Model model, SedimentModule sed, int count)
        {
            RebindSubModules();
            // Rebinding first keeps the sub-modules on the SedOrg whose repositories are resized
            // here. The count comes from the argument, not from NumberOfClasses.
            ResizeClasses(sed.ControlData.SedOrg.Cohesives.Classes, count);
        }

        /// <summary>
        /// Resize both cohesive and non-cohesive class arrays.
        /// </summary>
        public void ResizeAllClasses(Model model, SedimentModule sed, int nsed, int nsnd)
        {
            RebindSubModules();
            ResizeClasses(sed.ControlData.SedOrg.Cohesives.Classes, nsed);
            ResizeClasses(sed.ControlData.SedOrg.NonCohesives.Classes, nsnd);
        }

        // === ISedimentStrategy: ExportSetup ===

        /// <summary>
        /// Set all sediment classes' ICFLAG based on the mode.
        /// </summary>
        public void SetClassesIcFlag(SedimentModule sed, int value)
        {
            // Maps the mode to the two flags: 1 sets water only, 2 sets bed only, 3 sets both, and
            // any other value clears both. For example, 3 gives waterFlag = 1 and bedFlag = 1 for
            // every cohesive and non-cohesive class.
            int waterFlag = (value == 1 || value == 3) ? 1 : 0;
            int bedFlag = (value == 2 || value == 3) ? 1 : 0;

            foreach (var c in sed.ControlData.SedOrg.Cohesives.Classes)
            {
                c.InitialConditionsWater.Icflag = waterFlag;
                c.InitialConditionsBed.Icflag = bedFlag;
            }

            foreach (var c in sed.ControlData.SedOrg.NonCohesives.Classes)
            {
                c.InitialConditionsWater.Icflag = waterFlag;
                c.InitialConditionsBed.Icflag = bedFlag;
            }
        }
    }
}
