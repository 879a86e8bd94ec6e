/*
 * Manages the chemical fate classes of a model: their partition coefficient arrays, the organic
 * carbon grids held in the control data, per-cell access to bed and water column initial
 * conditions, and the reading and writing of the module's input files. The constructor stores the
 * model, subscribes to class removal and sizes its arrays from the model's cell count (LC), water
 * layers (KC), bed layers (KB) and sediment class count (NSXD); later grid or class changes go
 * back through the same resize methods. ReadFromFiles sizes the arrays, reads txser.inp, then
 * toxb.inp followed at once by an in-place conversion of the bed initial conditions to mass per
 * area, then the remaining files, and finally class names from EFDC.EE. WriteToFiles passes the
 * output folder to each file object when the model's chemical fate module is enabled. The
 * partition arrays, the organic carbon grids and the class list are state shared by resizing,
 * reading and mediator registration.
 */
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    public class ChemFateModule : Modules.BaseBedWaterModule<ChemFateClass, ChemicalFate>
    {
        public int IADTOXDP;
        public int IADTOXCOR;
        public int ISTOXALL;
        public int NSTOXALL;
        public int intype; //output folder and file structure
        public int nKB; // KB of MAX in EE.INP

        // Switched on and off through the control data's IsActive, the flag the input files keep (as
        // the sediment and tracer modules do), so the module switched on is saved switched on.
        public override bool Enabled
        {
            get => ControlData?.IsActive ?? false;
            // Setting the flag does nothing while ControlData is null, so Enabled reads false
            // until control data exists, whatever was assigned.
            set { if (ControlData != null) ControlData.IsActive = value; }
        }

        List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries> TXSER;
        List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries> TXDRY;
        List<EVRALIX.EFDC.BoundaryConditions.ConcentrationDataSeries> TXWET;

        #region VARIABLE BED PARTITIONING
        public SedimentBed SedimentBed;
        /// <summary>
        /// Water column partition coefficients indexed [class][cell][sediment class], sized m_NC x
        /// LC x NSXD by ResizeArrays(int) and seeded from each class's WcCoefficient list only when
        /// first allocated.
        /// </summary>
        public float[][][] TOXPARW;
        /// <summary>
        /// Bed partition coefficients with the same [class][cell][sediment class] layout as
        /// TOXPARW, seeded from each class's BedCoefficient list on first allocation.
        /// </summary>
        public float[][][] TOXPARB;
        public bool IsVarParB;
        public bool IsVarParW;
        #endregion

        protected SedimentBed m_bed;
        protected OutputWC m_output;


        // ReSharper disable once InconsistentNaming
        public bool CheckVariableBedPartitioning(bool istoxOn, int NSXD)
        {
            // Checking only proceeds when toxics are on, at least one class exists and at least
            // one sediment class exists; otherwise the method returns false without looking at any
            // coefficient.
            var doCheck = istoxOn && m_NC > 0 && NSXD > 0;

            if (doCheck)
            {
                // Reset so the return value says whether a negative coefficient was found, not
                // merely that the check ran.
                doCheck = false;

                for (var mc = 0; mc < m_NC; mc++)
                {

                    // Classes with no bed coefficient list are skipped.
                    if (Classes[mc].Partitioning.SedimentBased.BedCoefficient != null)
                        for (var j = 0; j < Classes[mc].Partitioning.SedimentBased.BedCoefficient.Count; j++)
                        {
                            // Only ISTOC values of 0 or above 1 are examined; a class with ISTOC
                            // equal to 1 keeps its coefficients as they are, negative ones
                            // included.
                            if (Classes[mc].Partitioning.ISTOC == 0 || Classes[mc].Partitioning.ISTOC > 1)
                            {
                                // record that a negative coefficient was found and convert it to a positive number
                                if (Classes[mc].Partitioning.SedimentBased.BedCoefficient[j] < 0.0 )
                                {
                                    doCheck = true;
                                    // The class data is changed in place. Example: a coefficient
                                    // of -0.5 becomes 0.5 and the method returns true; a second
                                    // call then finds no negative value and returns false.
                                    Classes[mc].Partitioning.SedimentBased.BedCoefficient[j] = Math.Abs(Classes[mc].Partitioning.SedimentBased.BedCoefficient[j]);
                                }
                            }
                        }
                }
            }

            // True only when at least one negative coefficient was found and made positive.
            return (doCheck);
        } // function CheckVariableBedPartitioning ends


        // ReSharper disable once InconsistentNaming
        public bool CheckVariableWCPartitioning(bool istoxOn, int NSXD) 
        {
            // Same gate as the bed check: toxics on, at least one class, at least one sediment
            // class.
            var doCheck = istoxOn && m_NC > 0 && NSXD > 0;

            if (doCheck) 
            {
                // Reset so the result reports whether any water column coefficient was negative.
                doCheck = false;

                for (var mc = 0; mc < m_NC; mc++) 
                {
                    if (Classes[mc].Partitioning.SedimentBased.WcCoefficient != null)
                        for (var j = 0; j < Classes[mc].Partitioning.SedimentBased.WcCoefficient.Count; j++) 
                        {
                            // ISTOC equal to 1 leaves the class's water column coefficients
                            // unchanged.
                            if (Classes[mc].Partitioning.ISTOC == 0 || Classes[mc].Partitioning.ISTOC > 1) 
                            {
                                if (Classes[mc].Partitioning.SedimentBased.WcCoefficient[j] < 0.0)
                                {
                                    doCheck = true;
                                    // Negative values are flipped in place, so a later call on the
                                    // same data returns false.
                                    Classes[mc].Partitioning.SedimentBased.WcCoefficient[j] = Math.Abs(Classes[mc].Partitioning.SedimentBased.WcCoefficient[j]);
                                }
                            }
                        }
                }
            }

            return (doCheck);
        } // function CheckVariableWCPartitioning ends

        // The model the base module holds, under the name this module reads it by.
        private Model pl { get => model; set => model = value; }

        // Temporary function to get model instance. Model object should be passed into functions.
        public Model GetModel()
        {
            return pl;
        }

        // _files is populated once per module instance on first access of the Files property.
        private List<EVRALIX.EFDC.Modules.IO.IModuleFile> _files;

        /// <summary>
        /// Reading and writing go through this list, so the same file objects are used by every
        /// read and write of this module instance.
        /// </summary>
        public override IReadOnlyList<EVRALIX.EFDC.Modules.IO.IModuleFile> Files =>
            _files ?? (_files = CreateFiles());

        /// <summary>
        /// List order is the write order, and also the read order for every file other than
        /// txser.inp and toxb.inp, which ReadFromFiles takes first. Each file object receives both
        /// this module and the model.
        /// </summary>
        private List<EVRALIX.EFDC.Modules.IO.IModuleFile> CreateFiles() => new()
        {
            new EVRALIX.EFDC.Modules.IO.ChemFate.TxSerFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.ToxBedICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.ToxWaterICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.DocWaterICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.DocBedICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.PocWaterICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.PocBedICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.FpocWaterICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.FpocBedICFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.PartitionBedFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.PartitionWaterFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.TxDryFile(this, pl),
            new EVRALIX.EFDC.Modules.IO.ChemFate.TxWetFile(this, pl)
        };

        /// <summary>
        /// Keyed by input file name; InitializeHeaderArray fills it with empty header text for each
        /// toxic input file.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public string ErrorMessage = "";   // holder for error message
        #region Constructor
        public ChemFateModule(Model model)
        {
            // The model has to be stored before ResizeArrays runs, because every resize reads grid
            // and layer counts from it.
            pl = model;
            Mediator = pl.Mediator;
            SedimentModule sm = pl.SedimentModule;
            SedimentBed bm = pl.SedimentBed;
            // Removing a class triggers ResizeClassArrays, so the boundary series class counts and
            // per-class arrays follow the remaining classes.
            Classes.EntityRemoved += OnRemoveCallback;
            
            // With an empty grid (LC, KC or KB equal to zero) the layer resizes return early,
            // while class and partition arrays are still sized.
            ResizeArrays();
            // Clears and refills the header dictionary, so constructing the module always starts
            // with the fixed set of file name keys.
            InitializeHeaderArray();
        } // end of constructor

        #endregion

        /// <summary>
        /// Hook both the module and the organic carbon grids into the mediator.
        /// The organic carbon options may be null if the model hasn't been initialized yet,
        /// so bail out early in that case.
        /// </summary>
        public override void RegisterWithMediator(EVRALIX.Data.Components.GridMediator mediator)
        {
            // The base module registers first; the organic carbon grids are added only when a
            // mediator exists and the control data carries organic carbon options.
            base.RegisterWithMediator(mediator);
            if (Mediator is null) return;

            var oc = ControlData?.OrganicCarbonOptions;
            if (oc is null) return;

            // Water column DOC, POC and spatial fractional POC grids are registered as ordinary
            // components.
            Mediator.RegisterComponent(oc.DocWater?.Data);
            Mediator.RegisterComponent(oc.PocWater?.Data);
            Mediator.RegisterComponent(oc.SpatialFractionalPOCWater?.Data);
            // Each per-sediment-class fraction grid is registered separately, so each one is known
            // to the mediator on its own.
            if (oc.SpatialFractionalPOCWater?.Fraction is not null)
                foreach (var f in oc.SpatialFractionalPOCWater.Fraction)
                    Mediator.RegisterComponent(f);

            // Bed grids use RegisterBedComponent, and each is registered only when its data object
            // exists.
            if (oc.DocBed?.Data is not null)            Mediator.RegisterBedComponent(oc.DocBed.Data);
            if (oc.PocBed?.Data is not null)            Mediator.RegisterBedComponent(oc.PocBed.Data);
            if (oc.SpatialFractionalPOCBed?.Data is not null) Mediator.RegisterBedComponent(oc.SpatialFractionalPOCBed.Data);
            if (oc.SpatialFractionalPOCBed?.Fraction is not null)
                foreach (var f in oc.SpatialFractionalPOCBed.Fraction)
                    Mediator.RegisterBedComponent(f);

            // One notification after all grids are registered, so listeners see the complete set
            // at once.
            Mediator.Notify("GridSizeUpdated");
        }
        public void InitializeHeaderArray()
        {
            // Clearing first matters because Dictionary.Add throws on a key that is already
            // present, so a second call without it would fail on "txser.inp".
            header.Clear();
            // these are toxicity files that can be constant throught the run. So their 
            // headers are not written out.
            header.Add("txser.inp", "");
            header.Add("toxb.inp", "");
            header.Add("toxw.inp", "");
            header.Add("docb.inp", "");
            header.Add("docw.inp", "");
            header.Add("focb.inp", "");
            header.Add("fpocb.inp", "");
            header.Add("fpocw.inp", "");
            header.Add("pocb.inp", "");
            header.Add("pocw.inp", "");
            header.Add("pseudo_focb.inp", "");
            header.Add("txdry.inp", "");
            header.Add("txwet.inp", "");
        }


        #region Resize Events
        void OnRemoveCallback(object sender, Common.Repositories.EntityEventArgs<ChemFateClass> e)
        {
            // Any class removal leads to the same class-array resize, whichever class was removed.
            ResizeClassArrays();
        }
        void ResizeClassArrays()
        {
            // Each concentration series in the model's TXSER, TXDRY and TXWET lists is told the
            // current class count, so its per-class columns match the class list.
            foreach (var item in pl.TXSER)
                item.ClassCnt = pl.ChemFate.ClassCount;

            foreach (var item in pl.TXDRY)
                item.ClassCnt = pl.ChemFate.ClassCount;

            foreach (var item in pl.TXWET)
                item.ClassCnt = pl.ChemFate.ClassCount;

            // Each class sizes its own arrays with ResizeKind.Copy to the model's NSED and NSND
            // sediment counts.
            foreach (var item in Classes)
                item.Resize(ResizeKind.Copy, pl.NSED, pl.NSND);
        }

        public void ResizeArrays(int nTox)
        {
            // Sizes come from the model at call time: cell count from the grid and sediment class
            // count from NSXD.
            var l = pl.Grid.LC;
            var k = pl.Grid.KC;
            var kb = pl.KB;
            var ns = pl.NSXD;
            // remember that this function resize versus initialize, so values are preserved that exists before resize

            // b is the bed, w is the water column

            bool reallocated = TOXPARB is null;

            // these are arrays that hold the results of converting the user partition matrices into the
            // SSEDPART arrays using IDIFFDATA and the appropriate diameter values
            ArrayResize.Resize3D(ref TOXPARB, m_NC, l, ns);
            // Both partition arrays are sized to m_NC classes by LC cells by NSXD sediment
            // classes.
            ArrayResize.Resize3D(ref TOXPARW, m_NC, l, ns);

            // resize the POC layers in case the dimensions have changed
            ControlData.OrganicCarbonOptions.PocWater.Resize(ns);
            // The POC water and bed options are resized to the sediment class count, since they
            // hold one entry per sediment class.
            ControlData.OrganicCarbonOptions.PocBed.Resize(ns);

            // Seeding happens only when TOXPARB was null before this call, so later resizes keep
            // per-cell values already in the arrays instead of overwriting them with class
            // constants.
            if (reallocated)
            {
                // Bounded by both m_NC and the class list count, so a mismatch between the two
                // cannot index past the list; classes without sediment-based partitioning are
                // skipped.
                for (var mc = 0; mc < m_NC && mc < Classes.Count; mc++)
                {
                    var part = Classes[mc].Partitioning?.SedimentBased;
                    if (part is null) continue;
                    for (int i = 0; i < l; i++)
                        for (int sc = 0; sc < ns; sc++)
                        {
                            // Each cell gets the same class coefficient per sediment class.
                            // Example: BedCoefficient [0.2, 0.4] with NSXD 3 and LC 100 puts 0.2
                            // and 0.4 in slots 0 and 1 of all 100 cells and leaves slot 2 as
                            // allocated.
                            if (part.BedCoefficient is not null && sc < part.BedCoefficient.Count)
                                TOXPARB[mc][i][sc] = part.BedCoefficient[sc];
                            if (part.WcCoefficient is not null && sc < part.WcCoefficient.Count)
                                TOXPARW[mc][i][sc] = part.WcCoefficient[sc];
                        }
                }
            }


        }

        /// <summary>
        /// Resize arrays to current grid sizes (BaseModule signature).
        /// </summary>
        public override void ResizeArrays()
        {
            // Order: water column grids, bed grids, per-class arrays, partition arrays, then base
            // mediator registration; the partition step uses m_NC and the sizes just applied.
            ResizeWCLayers();
            ResizeBedLayers();
            ResizeClassArrays();
            ResizeArrays(m_NC);
            // Only the base registration runs here, so the DOC and POC data grids are not
            // registered again, while the fraction grids are registered inside the two layer
            // resizes.
            base.RegisterWithMediator(Mediator);
        }


        public void ResizeWCLayers()
        {
            var LCM = pl.Grid.LC;
            var KC = pl.Grid.KC;
            // An empty grid leaves the water column grids at their current size.
            if (LCM == 0 || KC == 0) { return; }

            // setup the arrays
            ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.Resize(pl.NSXD, LCM, KC);
            // DOC and POC water grids are sized LC cells by KC layers; the fraction grids get one
            // LC x KC grid per sediment class.
            ControlData.OrganicCarbonOptions.DocWater.Data.Resize(LCM, KC);
            ControlData.OrganicCarbonOptions.PocWater.Data.Resize(LCM, KC);
            // With no mediator yet, the resized fraction grids are not registered here.
            if (Mediator is not null)
            {
                // register fraction components with the mediator
                if (ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater?.Fraction is not null)
                {
                    foreach (var p in ControlData.OrganicCarbonOptions.SpatialFractionalPOCWater.Fraction)
                    {
                        // Each water column fraction grid is registered as a component, matching
                        // RegisterWithMediator.
                        Mediator.RegisterComponent(p);
                    }
                }
            }

        }

        public void ResizeBedLayers()
        {
            var LC = pl.Grid.LC;
            var KB = pl.KB;
            // No cells or no bed layers leaves the bed grids at their current size.
            if (LC == 0 || KB == 0) { return; }

            // setup the arrays
            ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.Resize(pl.NSXD, LC, KB);
            // DOC and POC bed grids are sized LC cells by KB bed layers.
            ControlData.OrganicCarbonOptions.DocBed.Data.Resize(LC, KB);
            ControlData.OrganicCarbonOptions.PocBed.Data.Resize(LC, KB);
            if (Mediator is not null)
            {
                // register fraction components with the mediator
                if (ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed?.Fraction is not null)
                {
                    foreach (var p in ControlData.OrganicCarbonOptions.SpatialFractionalPOCBed.Fraction)
                    {
                        // Bed fraction grids go through the bed registration path, as in
                        // RegisterWithMediator.
                        Mediator.RegisterBedComponent(p);
                    }
                }
            }

        }
        #endregion



        #region IC Grid Data Accessors
        /// <summary>
        /// WC IC values for a single cell by toxic class. Returns [NumClasses][Kc].
        /// </summary>
        public float[][] ToxWCByCell(int cellIdx)
        {
            float[][] result = null;
            var LC = pl.Grid.LC;
            var nlay = pl.Grid.KC;
            // Cell indices at or past LC give null; otherwise the result is m_NC rows of KC layer
            // values copied from ICWater.
            if (cellIdx >= LC) return null;
            // A fresh array is built each call, so callers can change the result without touching
            // ICWater.
            ArrayResize.Resize2D(ref result, m_NC, nlay);
            for (var c = 0; c < m_NC; c++)
                for (var k = 0; k < nlay; k++)
                    result[c][k] = ICWater[c][cellIdx][k];
            return result;
        }

        /// <summary>
        /// Bed IC values for a single cell by toxic class. Returns [NumClasses][Kb].
        /// </summary>
        public float[][] ToxBedByCell(int cellIdx)
        {
            var Kb = pl.KB;
            // Null for a negative or too-large cell index, or when the model has no bed layers.
            if (cellIdx < 0 || cellIdx >= pl.Grid.LC || Kb < 1) return null;

            float[][] result = null;
            ArrayResize.Resize2D(ref result, m_NC, Kb);

            // Rows for classes past the class list, or whose bed data is missing or unallocated,
            // are left as Resize2D created them.
            for (var c = 0; c < m_NC && c < Classes.Count; c++)
            {
                var data = Classes[c].InitialConditionsBed?.Data;
                if (data is not null && data.IsAllocated && cellIdx < data.Values.Length)
                {
                    // Copies as many layers as both KB and the stored row allow. Example: KB 3
                    // with two stored layers fills result[c][0] and result[c][1] and leaves
                    // result[c][2] untouched.
                    for (var k = 0; k < Kb && k < data.Values[cellIdx].Length; k++)
                        result[c][k] = data.Values[cellIdx][k];
                }
            }

            return result;
        }

        /// <summary>
        /// Effective WC IC value delegated to the class since the WC branch
        /// is already mass/volume and needs no unit conversion.
        /// </summary>
        public float EffectiveWaterIC(int clsIdx, int cell, int layer) =>
            Classes is not null && clsIdx >= 0 && clsIdx < Classes.Count
                ? Classes[clsIdx].InitialConditionsWater.ValueAt(cell, layer)
                : 0f;

        /// <summary>
        /// Effective bed IC value incorporating the flag/constant pattern. Flagged cells
        /// return the per-cell grid value directly. Constant-mode values are converted
        /// into the module's internal representation (mass per area) at this cell/layer.
        /// </summary>
        public float EffectiveBedIC(int clsIdx, int cell, int layer)
        {
            // An invalid class index gives 0 instead of throwing.
            if (Classes is null || clsIdx < 0 || clsIdx >= Classes.Count) return 0f;
            var ic = Classes[clsIdx].InitialConditionsBed;

            if (ic.Icflag != 0)
                return ic.ValueAt(cell, layer);

            // Constant-mode: convert to mass/area by multiplying by total sediment per
            // unit area at THIS cell/layer (thickness for bulk-input, mass-sum for mass-input).
            return BedConstantToMassPerArea(ic.IcConstant, cell, layer);
        }

        /// <summary>
        /// Convert a constant-mode bed IC value into the legacy mass-per-area form.
        /// Uses the sediment module's per-cell thickness or total bed mass, matching
        /// the same mechanism used by <see cref="ConvertSLayTox"/> for grid-mode.
        /// </summary>
        private float BedConstantToMassPerArea(float value, int cell, int layer)
        {
            // Zero when the model has no sediment module or the cell or layer index is negative.
            var sm = pl?.SedimentModule;
            if (sm is null || cell < 0 || layer < 0) return 0f;

            // Hard-bottom cells carry no sediment; IC doesn't apply there.
            var bed = pl.SedimentBed;
            // With a hard-bottom option set, a cell whose BedMap entry is 0 or below holds no
            // sediment and gets 0.
            if (sm.ControlData.HardBottomOption != 0)
            {
                if (bed?.BedMap is not null && cell < bed.BedMap.Length && bed.BedMap[cell] <= 0)
                    return 0f;
            }

            // BedInputUnits decides how the constant becomes mass per area, the same rule
            // ConvertSLayTox applies to grid values.
            switch (ControlData.BedInputUnits)
            {
                case 0: // bulk concentration -> multiply by layer thickness
                {
                    var thicknessIC = sm.ThicknessIC;
                    if (thicknessIC is null || cell >= thicknessIC.Length || layer >= thicknessIC[cell].Length)
                        return 0f;
                    // Example: a constant of 2.0 in a layer with initial thickness 0.1 gives 0.2.
                    return value * thicknessIC[cell][layer];
                }
                case 1: // mass-per-volume -> multiply by total mass per class at this cell/layer
                {
                    var massIC = sm.MassIC;
                    if (massIC is null) return 0f;
                    float total = 0f;
                    // Sums the initial sediment mass of every sediment class at this cell and
                    // layer, skipping classes whose arrays are missing or too short.
                    for (var sc = 0; sc < pl.NSXD && sc < massIC.Length; sc++)
                    {
                        if (massIC[sc] is null) continue;
                        if (cell >= massIC[sc].Length || layer >= massIC[sc][cell].Length) continue;
                        total += massIC[sc][cell][layer];
                    }
                    // Example: a constant of 5 with class masses 300 and 200 gives 5 * 500 / 1000
                    // = 2.5.
                    return value * total / 1000f;
                }
                default:
                    // Any other unit code, such as 2 where mass per area is given directly,
                    // returns the constant unchanged.
                    return value;
            }
        }
        #endregion

        #region IO


        /// <summary>
        /// Opens the INI file and reads the "Name" entries for toxics.
        /// </summary>
        /// <param name="strWorkPath">Directory containing EFDC.EE</param>
        /// <param name="fileName">File name INI file</param>
        public void Read_EE_File(string strWorkPath, string fileName)
        {
            // A null or empty folder leaves all class names as they are.
            if (string.IsNullOrEmpty(strWorkPath))
                return;

            string strEEPath = Path.Combine(strWorkPath, fileName);
            // A missing file or an unset model also leaves names unchanged.
            if (!File.Exists(strEEPath) || pl == null) return;

            using (IniFile ini = new IniFile(strEEPath))
            {
                string strName = "";
                for (int i = 0; i < m_NC; i++)
                {
                    strName = "Name_" + (i + 1).ToString();
                    // Only classes without a name are filled, so names already read from other
                    // files win. Class index 0 reads key Name_1 from section Toxics and falls back
                    // to "Contaminant 1".
                    if (string.IsNullOrWhiteSpace(Classes[i].Name))
                    {
                        Classes[i].Name = ini.ReadString("Toxics", strName, "Contaminant " + (i + 1).ToString());
                    }
                }
            }
        }

        public void ReadFromFiles(Model  model, string strPath)
        {
            // Arrays are sized to the current grid first, so the readers have room for every cell,
            // layer and class.
            ResizeArrays();

            // txser.inp and toxb.inp must be read first and in this order.
            foreach (var f in Files) if (f.FileName == "txser.inp" && f.ShouldRead) f.Read(strPath);
            // The bed initial conditions are converted to mass per area right after toxb.inp is
            // read, using the sediment module's initial thickness or mass. The conversion
            // multiplies in place, so running it twice on the same data would scale the values
            // twice.
            foreach (var f in Files) if (f.FileName == "toxb.inp" && f.ShouldRead) { f.Read(strPath); ConvertSLayTox(null, -1, -1); }
            // Every other file that wants reading is read in Files list order.
            foreach (var f in Files)
                if (f.FileName != "txser.inp" && f.FileName != "toxb.inp" && f.ShouldRead) f.Read(strPath);

            // Names from EFDC.EE come last and only fill classes still unnamed after the input
            // files.
            Read_EE_File(strPath, "EFDC.EE");
        }

        /// <summary>
        /// This is needed to calculate the toxic mass in the bed at the end of the run
        /// </summary>
        /// <param name="cellIdx"></param>
        /// <param name="itox"></param>
        /// <param name="ilay"></param>
        /// <param name="data">[class][cell][layer] values to convert (an editor's own); null converts the classes' bed IC</param>
        public void ConvertSLayTox(List<int> cellIdx, int itox, int ilay, float[][][] data = null)
        {
            int tranStart, tranEnd;
            // A negative class index means every class: as many as the data array holds when one
            // is given, otherwise the model's class count.
            if (itox < 0)
            {
                tranStart = 0;
                tranEnd = data?.Length ?? pl.ChemFate.ClassCount;
            }
            else
            {
                tranStart = itox;
                tranEnd = itox + 1;
            }
            int klayStart, klayEnd;
            // A negative layer index means every bed layer from 0 to KB.
            if (ilay < 0)
            {
                klayStart = 0;
                klayEnd = pl.KB;
            }
            else
            {
                klayStart = ilay;
                klayEnd = ilay + 1;
            }
            // A null cell list means every cell from 0 to LC; otherwise only the listed cell
            // indices are changed.
            if (cellIdx == null)
            {
                for (int itx = tranStart; itx < tranEnd; itx++)
                {
                    for (int l = 0; l < pl.Grid.LC; l++)
                    {
                        // Cells are converted when there is no hard-bottom option or the cell's
                        // BedMap entry is positive; every other cell is zeroed.
                        if ( pl.SedimentModule.ControlData.HardBottomOption == 0 || pl.SedimentBed.BedMap[l] > 0)
                        {
                            // Layer index is bed layer (sedi converted to 0-based and not initialized at bed layer 0)
                            for (int kk = klayStart; kk < klayEnd; kk++)
                            {
                                // The target is data[itx] when given; if data is null or that row
                                // is null, the class's own bed initial conditions are changed.
                                // Unit 0 multiplies by initial layer thickness, for example 3.0
                                // times 0.2 gives 0.6.
                                if (ControlData.BedInputUnits == 0)
                                    (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[l][kk] *= pl.SedimentModule.ThicknessIC[l][kk];
                                else if (ControlData.BedInputUnits == 1)
                                {
                                    // Unit 1 multiplies by total sediment mass over all NSXD
                                    // classes divided by 1000. Example: 4.0 with masses 100 and
                                    // 150 gives 4 * 250 / 1000 = 1.0.
                                    float sediment = 0;
                                    for (int i = 0; i < pl.NSXD; i++)
                                        sediment = sediment + pl.SedimentModule.MassIC[i][l][kk]; // get sediment mass
                                    (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[l][kk] *= sediment / 1000f;
                                }
                                else if (ControlData.BedInputUnits == 2)
                                { } //  mass of toxic compound per areas are read in - nothing is to be done
                            }
                        }
                        else
                        {
                            // Hard-bottom cells are zeroed over all KB layers, not only the layer
                            // range selected by ilay.
                            for (int kk = 0; kk < pl.KB; kk++)
                                (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[l][kk] = (float)0.0;
                        }
                    }
                }
            }

            else
            {
                // an index list of cells is being updated
                for (int itx = tranStart; itx < tranEnd; itx++)
                {
                    // Same conversion as the all-cells branch, applied only to the listed cells;
                    // list entries are cell indices and are used directly as L.
                    for (int l = 0; l < cellIdx.Count; l++)
                    {
                        int L = cellIdx[l];
                        // The same hard-bottom test as above, here on the listed cell.
                        if ( pl.SedimentModule.ControlData.HardBottomOption == 0 || pl.SedimentBed.BedMap[L] > 0)
                        {
                            // Layer index is bed layer (sedi converted to 0-based and not initialized at bed layer 0)
                            for (int kk = klayStart; kk < klayEnd; kk++)
                            {
                                // Unit 0 uses the listed cell's initial layer thickness.
                                if (ControlData.BedInputUnits == 0)
                                    (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[L][kk] *= pl.SedimentModule.ThicknessIC[L][kk];
                                else if (ControlData.BedInputUnits == 1)
                                {
                                    // Unit 1 sums the listed cell's sediment mass over every
                                    // sediment class before scaling by 1/1000.
                                    float sediment = 0;
                                    for (int i = 0; i < pl.NSXD; i++)
                                        sediment = sediment + pl.SedimentModule.MassIC[i][L][kk]; // get sediment mass
                                    (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[L][kk] *= sediment / 1000f;
                                }
                                else if (ControlData.BedInputUnits == 2)
                                { } //  mass of toxic compound per areas are read in - nothing is to be done
                            }
                        }
                        else
                        {
                            // A hard-bottom cell in the list is zeroed over every bed layer.
                            for (int kk = 0; kk < pl.KB; kk++)
                                (data?[itx] ?? Classes[itx].InitialConditionsBed.Data.Values)[L][kk] = (float)0.0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header text for the given chemical fate input file.
        /// </summary>
        public string FileHeader(Model model, string fileName,  InputFormat fileFormat = InputFormat.EEMS10)
        {
            // The header is built in memory; a file name not listed below returns an empty string.
            using var writer = new StringWriter();

            if (fileName == "toxw.inp")
            {
                // Each header records the file name and the EFDC_Data version, then the project
                // title and the layout codes a reader expects.
                writer.WriteLine("C ** {0} - Water column toxic IC data file - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C ** ");
                writer.WriteLine("C ** ISALTYP: 0 - TOX(L,1:KC,1:NTOX)");
                writer.WriteLine("C **          1 - L, I, J, TOX(L,1:KC,1:NTOX)");
                writer.WriteLine("C ** ITOXWU:  Not Used");
                writer.WriteLine("C **");
                writer.WriteLine("C ** ISALTYP ITOXWU ");
            }
            else if (fileName == "toxb.inp")
            {
                writer.WriteLine("C ** {0} - Toxic bed IC data file - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C **");
                writer.WriteLine("C ** ISALTYP:  0 - TOXB(L,K,1:KBINPUT)");
                writer.WriteLine("C **           1 - L, I, J, TOXB(L,K,1:KBINPUT)");
                writer.WriteLine("C ** ITOXBU:   Not Used");
                writer.WriteLine("C ** KBINPUT:  Number of bed layers to be read");
                writer.WriteLine("C **");
                writer.WriteLine("C ISALTYP ITOXBU KBINPUT");
            }
            else if (fileName == "fpocw.inp")
            {
                writer.WriteLine("C ** {0} - Particulate foc for each sediment class in water column - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C **");
                writer.WriteLine("C **  ISALTYP 0 - STFPOCW(L,1:KC,1:NX)");
                writer.WriteLine("C **          1 - L, I, J, STFPOCW(L,1:KC,1:NX)");
                writer.WriteLine("C **");
            }
            else if (fileName == "fpocb.inp")
            {
                writer.WriteLine("C ** {0}, Particulate foc for each sediment class in bed", fileName);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C **");
                writer.WriteLine("C ** ISALTYP: 0 - Read STFPOCB in L array oder");
                writer.WriteLine("C **          1 - Read L, I, J and STFPOCB");
                writer.WriteLine("C ** IREAD:   0 - All bed layers will get the same STFPOCB value)");
                writer.WriteLine("C **          1 - Read STFPOCB from 1 to KB    (Every layer specified)");
                writer.WriteLine("C **          2 - Read STFPOCB from 1 to KBINPUT");
                writer.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                writer.WriteLine("C **");
                writer.WriteLine("C ISALTYP  IREAD KBINPUT");

            }
            else if (fileName == "focb.inp" || fileName == "pseudo_focb.inp")
            {
                // Both focb.inp and pseudo_focb.inp get this header, which names focb.inp and
                // takes the project title from the model argument.
                writer.WriteLine("C ** {0}, {1} Particulate organic carbon in bed", model.ProjectTitle, "focb.inp");
                writer.WriteLine("C **");
                writer.WriteLine("C ** ISALTYP: 0 - Read FPOCB in L array oder");
                writer.WriteLine("C **          1 - Read L, I, J and FPOCB");
                writer.WriteLine("C ** IREAD:   Not Used");
                writer.WriteLine("C ** KBINPUT:     Layer number used.  All layers below KBINPUT get assigned the same value as KBINPUT");
                writer.WriteLine("C **");
                writer.WriteLine("C ISALTYP  IREAD KBINPUT");
            }
            else if (fileName == "docw.inp" || fileName == "pocw.inp")
            {
                // docw.inp and pocw.inp share one template that differs only in the carbon kind
                // and the array name.
                var name = "";
                var fileType = "";

                if (fileName == "docw.inp")
                {
                    name = "Dissolved";
                    fileType = "STDOCW";
                }
                else
                {
                    name = "Particulate";
                    fileType = "STPOCW";
                }
                // Placeholder {0} takes the file name, {1} the version and {2} the carbon kind, so
                // the kind appears before the version in the text.
                writer.WriteLine("C ** {0} - {2} organic carbon IC file for water column - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version, name);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C ** ");
                writer.WriteLine("C ** ISALTYP: 0 - {0}(L,1:KC)", fileType);
                writer.WriteLine("C **          1 - L, I, J, {0}(L,1:KC)", fileType);
                writer.WriteLine("C ** ");
                writer.WriteLine("C ISALTYP");
                writer.WriteLine("C *******************************************************************************");
            }
            else if (fileName == "docb.inp" || fileName == "pocb.inp")
            {
                // docb.inp and pocb.inp share the bed template, differing only in the carbon kind
                // and array name.
                var name = "";
                var fileType = "";
                if (fileName == "docb.inp")
                {
                    name = "Dissolved";
                    fileType = "STDOCB";
                }
                else
                {
                    name = "Particulate";
                    fileType = "STPOCB";
                }
                writer.WriteLine("C ** {0} - {2} organic carbon IC file for the sediment bed - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version, name);
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C **");
                writer.WriteLine("C ** ISALTYP: 0 - Read {0} in L array order", fileType);
                writer.WriteLine("C **          1 - Read L, I, J and {0}", fileType);
                writer.WriteLine("C ** IREAD:   0 - All bed layers will get the same {0} value)", fileType);
                writer.WriteLine("C **          1 - Read {0} from 1 to KB    (Every layer specified)", fileType);
                writer.WriteLine("C **          2 - Read {0} from 1 to KBINPUT", fileType);
                writer.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                writer.WriteLine("C **");
                writer.WriteLine("C ISALTYP  IREAD KBINPUT");
            }
            else if (fileName == "partitionb.inp" || fileName == "partitionw.inp")
            {
                // Partition files return their own header; anything already written to this writer
                // is discarded.
                return FileHeaderPartion(model, fileName, fileFormat);
            }

            return writer.ToString();
        }
        public string FileHeaderPartion(Model model, string fileName, InputFormat fileFormat = InputFormat.EEMS10)
        {
            using var writer = new StringWriter();

            // Only the two partition file names produce text; any other name gives an empty
            // string.
            if (fileName == "partitionb.inp" || fileName == "partitionw.inp")
            {
                var name = "Partition coefficients";
                var type = "";
                if (fileName == "partitionb.inp")
                {
                    // The array name chosen here goes into the column layout line written below.
                    type = "TOXPARB";
                    writer.WriteLine("C ** {0} - {2} spatially varying file for Bed - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version, name);
                }
                else
                {
                    type = "TOXPARW";
                    writer.WriteLine("C ** {0} - {2} spatially varying file for water column - Version: {1}", fileName, EVRALIX.EFDC.BoundaryConditions.EFDC_Data.Version, name);
                }
                writer.WriteLine("C ** Project: " + pl.ProjectTitle);
                writer.WriteLine("C ** ");
                writer.WriteLine("C **  One line per cell and partitioning coefficient for each sediment classes in the columns");
                writer.WriteLine("C **  NSCM is the total of all cohesive and non-cohesive sediment classes");
                writer.WriteLine("C **  Units of L/mg");
                writer.WriteLine("C ** ");
                writer.WriteLine("C **  L, I, J, {0}(L,1:NSCM)", type);
                writer.WriteLine("C ** ");
                writer.WriteLine("C ** ");
            }

            return writer.ToString();
        }

        public void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            // Nothing is written when the model's chemical fate module is disabled, so no stale
            // toxic files are produced for it.
            if (!pl.ChemFate.Enabled) return;
            foreach (var f in Files)
            {
                // Each file object decides for itself whether it writes, and files are written in
                // Files list order.
                if (f.ShouldWrite) f.Write(strPath, fileFormat);
            }
        }


        /// <summary>
        /// this is called every time the grid is changed so that the POC classes are not fixed to specific cells
        /// </summary>
        public void UpdateCellIndices()
        {
            // Requires the organic carbon options and all their grids and fraction lists to be
            // present; a null one throws.
            var ocO = ControlData.OrganicCarbonOptions;

            // Each water and bed DOC and POC grid is updated with UpdateValues(0), and every
            // fraction grid after them.
            ocO.DocWater.Data.UpdateValues(0);
            ocO.PocWater.Data.UpdateValues(0);
            ocO.DocBed.Data.UpdateValues(0);
            ocO.PocBed.Data.UpdateValues(0);
            foreach (var p in ocO.SpatialFractionalPOCWater.Fraction)
            {
                p.UpdateValues(0);
            }
            foreach (var p in ocO.SpatialFractionalPOCBed.Fraction)
            {
                p.UpdateValues(0);
            }
        }
        #endregion IO

        public void ReadInputToxics(string folder, string msg, Model model)
        {
            // Marks the start of the chemical fate section in the diagnostics output before any
            // file is read.
            IODiagnostic.Instance.SetText("Chemical Fate and Transport Section", true);
            // send the model to the ReadFromFiles function
            ReadFromFiles(model, folder);
            // progress
            model.MoveForward("txser.inp", "toxb.inp", "txdry.inp", "txwet.inp");
            // The end marker is set only after all files are read and progress is reported for
            // txser.inp, toxb.inp, txdry.inp and txwet.inp.
            IODiagnostic.Instance.SetText("End Chemical Fate and Transport Section", true);
        }
    }
}
