/*
 * Holds a model's sediment settings and passes most requests to one of two submodules, SedOrg or
 * SedZLJ, chosen by SedZljOption. A positive option makes SedZLJ the active strategy; otherwise
 * SedOrg is active. Class lists, initial-condition arrays, class counts and resizing all go
 * through ActiveStrategy, so changing the option changes which data these properties expose. The
 * constructor builds both submodules, sizes the class, water column and bed arrays from the grid,
 * and then sets each class's specific gravity to 2.65. Reading goes bed files, then series files,
 * then water column files; writing does bed files first and the other files only where needed.
 */
namespace EVRALIX.EFDC;

using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Sediment;

public class SedimentModule : ControlDataContainer<Sediments> {
    /// <summary>
    /// Both submodules are always built together in the constructor, so switching SedZljOption
    /// never has to create one.
    /// </summary>
    private EVRALIX.EFDC.Modules.SedOrgModule _sedOrg;
    private SedZLJModule _sedZLJ;

    /// <summary>
    /// Every IC property below forwards to ActiveStrategy, so the arrays returned change whenever
    /// SedZljOption moves between zero and positive. GetIC indexes this one as
    /// [class][cell][layer].
    /// </summary>
    public float[][][] IC {
        get { return ActiveStrategy.IC; }
        set { ActiveStrategy.IC = value; }
    }

    public float[][] ThicknessIC {
        get { return ActiveStrategy.ThicknessIC; }
        set { ActiveStrategy.ThicknessIC = value; }
    }

    public float[][] WetDensityIC {
        get { return ActiveStrategy.WetDensityIC; }
        set { ActiveStrategy.WetDensityIC = value; }
    }

    public float[][] VoidRatioIC {
        get { return ActiveStrategy.VoidRatioIC; }
        set { ActiveStrategy.VoidRatioIC = value; }
    }

    public float[][] PorosityIC {
        get { return ActiveStrategy.PorosityIC; }
        set { ActiveStrategy.PorosityIC = value; }
    }

    public float[][][] FractionIC {
        get { return ActiveStrategy.FractionIC; }
        set { ActiveStrategy.FractionIC = value; }
    }

    public float[][][] MassIC {
        get { return ActiveStrategy.MassIC; }
        set { ActiveStrategy.MassIC = value; }
    }

    public float[][] MassLayerIC {
        get { return ActiveStrategy.MassLayerIC; }
        set { ActiveStrategy.MassLayerIC = value; }
    }

    public int[] TopLayerIC {
        get { return ActiveStrategy.TopLayerIC; }
        set { ActiveStrategy.TopLayerIC = value; }
    }

    public EVRALIX.EFDC.Modules.SedOrgModule SedOrg { get => _sedOrg; private set => _sedOrg = value; }
    public SedZLJModule SedZLJ { get => _sedZLJ; private set => _sedZLJ = value; }

    /// <summary>
    /// The getter reads 0 when the control data or its SedZlj block is missing. A positive value
    /// enables SedZLJ and disables SedOrg's non-cohesives (SedZLJ's classes are the cohesive ones,
    /// ISTRAN(6)). Zero disables SedZLJ but leaves SedOrg's Enabled flag as it was.
    /// </summary>
    public int SedZljOption {
        get => ControlData?.SedZlj?.Option ?? 0;
        set {
            // When ControlData or its SedZlj block is null the option is not stored and the getter
            // keeps returning 0, but the submodule flags below are still changed.
            if (ControlData?.SedZlj is not null) {
                ControlData.SedZlj.Option = value;
            }
            if (value > 0) {
                if (_sedZLJ is not null) { _sedZLJ.Enabled = true; }
                if (_sedOrg is not null) { _sedOrg.NonCohesives.Enabled = false; }
            }
            else {
                if (_sedZLJ is not null) { _sedZLJ.Enabled = false; }
            }
        }
    }

    public int PreviousSedZljOption { get; set; }
    /// <summary>
    /// The setter keeps an existing positive option and otherwise forces 1. For example, option 2
    /// stays 2 when SedZLJ is chosen, and 0 becomes 1.
    /// </summary>
    public SedimentSubModuleType ActiveSubModule {
        get => SedZljOption > 0 ? SedimentSubModuleType.SedZLJ : SedimentSubModuleType.SedOrg;
        set {
            if (value == SedimentSubModuleType.SedZLJ) {
                SedZljOption = Math.Max(1, SedZljOption);
            }
            else {
                SedZljOption = 0;
            }
        }
    }

    /// <summary>
    /// The cast gives both branches of the conditional the same interface type.
    /// </summary>
    public EVRALIX.EFDC.Modules.ISedimentStrategy ActiveStrategy =>
        IsSedZLJ ? (EVRALIX.EFDC.Modules.ISedimentStrategy)_sedZLJ : _sedOrg;

    private void InitializeSubModules(Model model) {
        _sedOrg = new EVRALIX.EFDC.Modules.SedOrgModule(model, this);
        _sedZLJ = new SedZLJModule(model, this);
    }

    /// <summary>
    /// The submodules rebind after the new control data is set so that they stop reading from the
    /// replaced object.
    /// </summary>
    public override Sediments ControlData {
        get => base.ControlData;
        set {
            base.ControlData = value;
            _sedOrg?.RebindSubModules();
            _sedZLJ?.RebindToParent();
        }
    }

    /// <summary>
    /// Wire up GridMediator events after it has been created.
    /// </summary>
    public void RegisterWithMediator(GridMediator mediator) {
        // A null mediator keeps the one already assigned, and both submodules are then registered
        // with that existing mediator.
        if (mediator != null) {
            Mediator = mediator;
        }
        _sedOrg?.RegisterWithMediator(Mediator);
        _sedZLJ?.RegisterWithMediator(Mediator);
    }

    /// <summary>
    /// Fast settling needs prop wash to be present and turned on, with both a positive fast
    /// fraction and a positive multiplier. The PropWash check is null-safe, but ControlData.Parms
    /// is dereferenced directly.
    /// </summary>
    private bool IsFastSettlingOn =>
        m_model?.PropWash != null &&
        m_model.IsPropWashOn &&
        m_model.PropWash.ControlData.Parms.FractionFast > 0 &&
        m_model.PropWash.ControlData.Parms.FastMultiplier > 0;

    /// <summary>
    /// Only the first NSED (cohesive) classes are candidates, and each needs an effective diameter
    /// under 65 and a positive settling speed.
    /// </summary>
    private IEnumerable<SedimentBase> FastSettlingSources =>
        IsFastSettlingOn
            ? Classes
                .Take(NSED)
                .Where(c => c.EffectiveDiameter < 65 && c.SettlingSpeed > 0)
            : Enumerable.Empty<SedimentBase>();

    /// <summary>
    /// Appends one placeholder class per fast-settling source, numbered after the cohesive classes.
    /// For example, with NSED 3 and two sources, classes 4 and 5 are added as "(Fast Settling)
    /// Class 4" and "(Fast Settling) Class 5".
    /// </summary>
    public List<SedimentBase> CohesiveClassesWithFastSettling {
        get {
            var extended = Classes.Take(NSED).ToList();
            var extraCount = FastSettlingSources.Count();
            for (var i = NSED + 1; i <= NSED + extraCount; i++) {
                extended.Add(new SedimentBase(i) { Name = $"(Fast Settling) Class {i}" });
            }
            return extended;
        }
    }

    public List<SedimentBase> AllClassesWithFastSettling {
        get {
            // The list returned is a new one built on each call, so the non-cohesive classes can
            // be appended to it without changing Classes.
            List<SedimentBase> allClasses = CohesiveClassesWithFastSettling;
            allClasses.AddRange(Classes.Skip(NSED));
            return allClasses;
        }
    }

    /// <summary>
    /// Each of these three properties asks the active strategy again on every access rather than
    /// caching the list.
    /// </summary>
    public List<SedimentBase> Classes => ActiveStrategy.GetClasses(this);
    public List<SedimentBase> CohesiveClasses => ActiveStrategy.GetCohesiveClasses(this);
    public List<SedimentBase> NonCohesiveClasses => ActiveStrategy.GetNonCohesiveClasses(this);
    public bool IsSedZLJ => SedZljOption > 0;

    private List<EVRALIX.EFDC.Modules.IO.IModuleFile> _files;
    public IReadOnlyList<EVRALIX.EFDC.Modules.IO.IModuleFile> Files {
        get {
            // The file list is built once, on first access after a model exists. Until then an
            // empty list is returned and nothing is cached.
            if (_files == null && m_model != null) {
                _files = CreateFiles();
            }
            return _files ?? (IReadOnlyList<EVRALIX.EFDC.Modules.IO.IModuleFile>)Array.Empty<EVRALIX.EFDC.Modules.IO.IModuleFile>();
        }
    }

    private List<EVRALIX.EFDC.Modules.IO.IModuleFile> CreateFiles() {
        return new List<EVRALIX.EFDC.Modules.IO.IModuleFile> {
            new EVRALIX.EFDC.Modules.IO.Sediment.BedLayFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.BedBdnFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.BedDdnFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SedBedICFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SndBedICFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.BedMapFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.ConsolMapFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SdSerFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SnSerFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SedBlbcFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SedWaterICFile(this, m_model),
            new EVRALIX.EFDC.Modules.IO.Sediment.SndWaterICFile(this, m_model)
        };
    }

    /// <summary>
    /// Returns false whenever SedOrg's non-cohesives are enabled, whatever BedloadOption holds.
    /// </summary>
    public bool IsBedload => _sedOrg.NonCohesives.Enabled ? false : ControlData.BedloadOption > 0;
    public GridMediator Mediator { get; set; }

    public int ClassesIcFlag {
        set => ActiveStrategy.SetClassesIcFlag(this, value);
    }

    public bool Enabled {
        get => ActiveStrategy.Enabled;
        set => ActiveStrategy.Enabled = value;
    }

    public int NSED {
        get => ActiveStrategy.GetCohesiveClassCount(this);
        set {
            // The cohesive classes are resized first, and the IC arrays then grow to the new total
            // of NSND plus the new cohesive count.
            ActiveStrategy.ResizeCohesiveClasses(m_model, this, value);
            ResizeIcArrays(NSND + value);
        }
    }

    private int m_NSED2;
    public int NSED2 {
        get => m_NSED2;
        set => m_NSED2 = NSED + FastSettlingSources.Count();
    }

    public int NSND {
        get => ControlData?.SedOrg?.NonCohesives?.NumberOfClasses ?? 0;
        set {
            // Rebinding first makes SedOrg point at the current ControlData before its
            // non-cohesive class list is resized. That list must exist, because
            // ControlData.SedOrg.NonCohesives is dereferenced without null checks.
            _sedOrg?.RebindSubModules();
            EVRALIX.EFDC.Modules.SedOrgModule.ResizeClasses(ControlData.SedOrg.NonCohesives.Classes, value);
            ResizeIcArrays(NSED + value);
        }
    }

    /// <summary>
    /// Total class count, with cohesive classes first and non-cohesive ones after them, as
    /// Take(NSED) and Skip(NSED) elsewhere assume.
    /// </summary>
    public int NSXD => NSED + NSND;

    public double[] SSG;
    public float[] ClassMax;
    public string CorePath;
    public Dictionary<string, string> header = new Dictionary<string, string>();

    protected Model m_model;

    private int m_prec = 5;

    public SedimentModule(EVRALIX.EFDC.Model model) {
        // With a null model the constructor returns at once, leaving the submodules, arrays and
        // mediator unset.
        if (model == null) { return; }
        this.m_model = model;

        // The submodules must exist before SetCurrentModel, because ActiveStrategy is used there
        // to size the classes.
        this.InitializeSubModules(model);
        this.SetCurrentModel(model);
        this.InitializeHeaderArray();

        // SSG has just been sized to NSXD by ResizeArrays, so each entry can be set here.
        for (int i = 0; i < this.NSXD; i++) {
            this.SSG[i] = 2.65f;
        }
    }

    public virtual void UpdateCellIndices() {
        ActiveStrategy.UpdateICCellIndices(m_model.Grid);
    }

    private void SetCurrentModel(Model model) {
        this.m_model = model;
        int lc = this.m_model.Grid.LC;
        int kb = this.m_model.KB;
        this.m_prec = 5;
        // Sizes the water column layers, classes, ClassMax and SSG to the current class counts.
        // The sediment bed and the SedZLJ arrays are then sized to match.
        this.ResizeArrays(lc, kb, this.NSED, this.NSND, ActiveStrategy.GetBedloadSizeCutoff());
        if (this.m_model.SedimentBed != null) {
            this.m_model.SedimentBed.ResizeArrays(lc, kb, this.NSXD);
        }
        this._sedZLJ?.ResizeArray();
    }

    public void InitializeHeaderArray() {
        this.header.Clear();
        this.header.Add("sedw.inp", "");
        this.header.Add("sndw.inp", "");
        this.header.Add("sedb.inp", "");
        this.header.Add("sndb.inp", "");
    }

    public void ResizeArrays(int LC, int KB, int NSED, int NSND, float blcoff) {
        var nsxd = NSED + NSND;
        var KC = this.m_model.Grid.KC;
        this.ResizeWCLayers(KC, NSED, NSND);
        this.ResizeClasses(this.m_model, NSED, NSND, blcoff);

        Array.Resize(ref this.ClassMax, nsxd);
        Array.Resize(ref this.SSG, nsxd);
    }

    public void ResizeClasses(Model model, int NSED, int NSND, float blcoff) {
        ActiveStrategy.ResizeAllClasses(model, this, NSED, NSND);
    }

    public void ResizeWCLayers(int KC, int NSED, int NSND) {
        var LC = this.m_model.Grid.LC;
        // The boundary series in SDSER and SNSER get the new layer count before the IC arrays are
        // sized to the number of classes the strategy currently lists.
        foreach (EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries item in this.m_model.SDSER) {
            item.ResizeWCLayers(KC);
        }
        foreach (EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries item in this.m_model.SNSER) {
            item.ResizeWCLayers(KC);
        }
        ActiveStrategy.ResizeWCICArrays(Classes.Count, LC, KC);
    }

    public bool CheckSedimentTransport(List<EVRALIX.Data.InputDataModels.Sediment.CohesiveClass> cohesiveClasses, List<EVRALIX.Data.InputDataModels.Sediment.NonCohesiveClass> noncohesiveClasses) {
        return ActiveStrategy.CheckSedimentTransport(m_model, this, cohesiveClasses, noncohesiveClasses);
    }

    public static void CheckClassMax(ref float[] classMax, List<SedimentBase> classes, int nsxd) {
        // Class maxima are rebuilt only when some class's diameter exceeds its stored maximum.
        // Both arguments must hold at least nsxd entries.
        bool changed = false;
        for (int i = 0; i < nsxd; i++) {
            if (classMax[i] < classes[i].EffectiveDiameter) {
                changed = true;
            }
        }
        if (changed) {
            if (nsxd > 1) {
                float[] temp1 = new float[nsxd];
                int[] temp2 = new int[nsxd];
                // The natural logs of the diameters are selection-sorted in ascending order, and
                // temp2 carries each class's original index along with its log.
                for (int l = 0; l < nsxd; l++) {
                    temp1[l] = (float)Math.Log(classes[l].EffectiveDiameter);
                    temp2[l] = l;
                }
                for (int l = 0; l < nsxd - 1; l++) {
                    for (int m = l + 1; m < nsxd; m++) {
                        if (temp1[m] < temp1[l]) {
                            float swapLog = temp1[l];
                            temp1[l] = temp1[m];
                            temp1[m] = swapLog;
                            int swapIndex = temp2[l];
                            temp2[l] = temp2[m];
                            temp2[m] = swapIndex;
                        }
                    }
                }
                float[] temp3 = new float[nsxd];
                // Runs from the largest class down so that temp3[l + 1] is already set when
                // equal diameters copy it below.
                for (int l = (nsxd - 1); l >= 0; l--) {
                    if (l < (nsxd - 1)) {
                        // Each boundary is the midpoint of two neighbouring logs, which is the
                        // geometric mean of the two diameters. For example, diameters 10 and 100
                        // give ln midpoint 3.454, so the maximum is about 31.6; the largest class
                        // gets 4.605 + (4.605 - 2.303)/2 = 5.757, about 316.
                        temp3[l] = ((temp1[l] + temp1[l + 1]) / 2.0f);
                        if (Math.Abs((double)(temp3[l] - temp1[l])) < 1e-09) {
                            temp3[l] = temp3[l + 1];
                        }
                    }
                    else {
                        temp3[l] = (temp1[l] + ((temp1[l] - temp1[l - 1]) / 2.0f));
                    }
                }
                for (int j = 0; j < nsxd; j++) {
                    // The boundaries are written back through temp2, so each class keeps its
                    // original position in classMax.
                    classMax[temp2[j]] = (float)Math.Exp(temp3[j]);
                }
            }
            else if (nsxd > 0) {
                // With one class the maximum becomes the diameter squared; a diameter of 10 gives
                // 100.
                classMax[0] = (float)Math.Exp(2 * Math.Log(classes[0].EffectiveDiameter));
            }
        }
    }

    public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string section) {
        string key = "MaxSize_";
        for (int i = 0; i < NSXD; i++) {
            // Keys run from MaxSize_1 to MaxSize_NSXD and default to 8 when missing. ClassMax must
            // already be NSXD long.
            ClassMax[i] = (float)fi.ReadDouble(section, key + (i + 1).ToString(), 8);
        }
        CheckClassMax(ref this.ClassMax, Classes, NSXD);

        key = "File_7";
        this.CorePath = fi.ReadString(section, key, "");

        key = "MinWaterDepth";
        // Requires the model's SedimentBed to exist. A missing key leaves the minimum depth at 0.
        this.m_model.SedimentBed.MinDepthApply = (float)fi.ReadDouble(section, key, 0);
    }

    public void ReadFromFiles(EVRALIX.EFDC.Model model, string path) {
        // Arrays are re-sized to the current model before bed files are read. The water column IC
        // arrays are sized again afterwards so they match NSXD after the bed read.
        SetCurrentModel(model);
        ActiveStrategy.ReadBedFiles(model, this, path);
        ActiveStrategy.ResizeWCICArrays(NSXD, m_model.Grid.LC, m_model.Grid.KC);

        foreach (var file in Files) {
            // Of the cached files, only the two concentration series files are read here; the
            // water column IC files are read by the strategy afterwards.
            if ((file is EVRALIX.EFDC.Modules.IO.Sediment.SdSerFile || file is EVRALIX.EFDC.Modules.IO.Sediment.SnSerFile) && file.ShouldRead) {
                file.Read(path);
            }
        }

        ActiveStrategy.ReadWaterColumnFiles(model, this, path);
    }

    public void WriteIniFile(System.IO.StreamWriter fo) {
        for (int i = 0; i < NSXD; i++) {
            fo.WriteLine("MaxSize_" + (i + 1).ToString() + "={0}", ClassMax[i]);
        }
        fo.WriteLine("File_7={0}", CorePath);
        fo.WriteLine("MinWaterDepth={0}", m_model.SedimentBed.MinDepthApply);
    }

    public void WriteToFiles(EVRALIX.EFDC.Model model, string path, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10) {
        // Bed files are written by the strategy. Each file below is written only if it reports
        // that it is needed.
        ActiveStrategy.WriteBedFiles(model, this, path, fileFormat);

        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.SedWaterICFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.SndWaterICFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.SedBlbcFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.BedMapFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.SdSerFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.SnSerFile>(Files, path, fileFormat);
    }

    internal void WriteBedPropertyFiles(string path, Constants.Enums.InputFormat fileFormat) {
        bool isWriteBed = this.isWriteBed(this.m_model);
        if (!isWriteBed) { return; }
        // The layer fill runs only when there is more than one bed layer. Its return value is the
        // number of cells changed, and a warning is logged only when that number is positive.
        if (m_model.KB > 1) {
            var repaired = ActiveStrategy.FillMissingLayerValues(this, m_model);
            if (repaired > 0) {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Warning: Bed property QC changed the wet density and porosity of {0} cell(s) in {1} and {2}. Layers with no thickness were given the values of the nearest layer that has some.", repaired, "bedbdn.inp", "bedddn.inp");
            }
        }
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.BedLayFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.BedBdnFile>(Files, path, fileFormat);
        Modules.IO.ModuleFileExtensions.WriteIfNeeded<Modules.IO.Sediment.BedDdnFile>(Files, path, fileFormat);
    }

    private bool isWriteBed(Model model) {
        // Under SedZLJ only its own flag counts. Under SedOrg, either the cohesive or the
        // non-cohesive group being enabled is enough.
        var enabled = IsSedZLJ ? _sedZLJ.Enabled : (_sedOrg.Cohesives.Enabled || _sedOrg.NonCohesives.Enabled);
        if (!enabled) { return false; }
        // Bed property files are written only for NSEDFLUME 0 or 3, and only when some class has a
        // bed initial condition flag above 0.
        switch (model.SedimentBed.NSEDFLUME) {
            case 0:
            case 3:
                return Classes.Any(c => c.InitialConditionsBed.Icflag > 0);
        }
        return false;
    }

    public void ReadInputSediments(string folder, string msg, Model model) {
        EVRALIX.Common.IODiagnostic.Instance.SetText("Sediment Files Section", true);

        ReadFromFiles(model, folder);
        // The strategy's hook runs after all files are read, so it sees the complete loaded state.
        ActiveStrategy.PostReadHook(model, folder);

        EVRALIX.Common.IODiagnostic.Instance.SetText("End Sediment Files Section", true);
    }

    public float[][] GetIC(int cellIdx) {
        float[][] p = null;
        int ksiz1 = NSXD;
        // Returns null when there are no classes. Otherwise it returns a new NSXD by KC array
        // copied from IC for this one cell.
        if (ksiz1 < 1) { return p; }
        int ksiz2 = m_model.Grid.KC;
        EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref p, ksiz1, ksiz2);
        for (int classIdx = 0; classIdx < ksiz1; classIdx++) {
            for (int layer = 0; layer < ksiz2; layer++) {
                p[classIdx][layer] = IC[classIdx][cellIdx][layer];
            }
        }
        return p;
    }

    /// <summary>
    /// Volume weighted statistics of one class's water column field, as every transport module
    /// gives them (the grid's layer volumes).
    /// </summary>
    public float[] WCAverage(float[][] data, int lyrcnt = -1, bool[] selectedCells = null, bool[] selectedLayers = null, bool isToxPar = false) =>
        m_model.SaltModule.WCAverage(data, lyrcnt, selectedCells, selectedLayers, isToxPar);

    public void ResizeIcArrays(int NSXD) {
        // The IC arrays are sized to the given class count, the grid's cell count and its layer
        // count.
        ActiveStrategy.ResizeWCICArrays(NSXD, m_model.Grid.LC, m_model.Grid.KC);
    }

    public void Generate_Uniform_WC() {
        int lc = m_model.Grid.LC;
        int kc = m_model.Grid.KC;
        for (int nSize = 0; nSize < NSXD; nSize++) {
            var ic = Classes[nSize].InitialConditionsWater;
            // Only classes with flag 0 and a non-zero constant are filled. Classes with a zero
            // constant, or with another flag, keep their current values.
            if ((ic.Icflag == 0) && (ic.IcConstant != 0)) {
                for (int cellIdx = 0; cellIdx < lc; cellIdx++) {
                    EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[cellIdx];
                    // Filling starts at index KL - 1 for each cell and runs to the top layer KC -
                    // 1; entries below that start are left as they are.
                    for (int layer = cell.KL - 1; layer < kc; layer++) {
                        IC[nSize][cellIdx][layer] = (float)ic.IcConstant;
                    }
                }
            }
        }
    }
}
