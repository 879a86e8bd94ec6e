/*
 * Holds the SEDZLJ sediment-bed settings for a model and turns them into per-cell bed initial
 * conditions. Control data is shared with a parent sediment module, so setting it rebinds
 * collection-change handlers that keep each core's layer, size-distribution and erosion-rate lists
 * sized to the current layer, class and shear-category counts. Reading goes through lazily built
 * module files (bed, core field, erosion rate, restart). After those are read, SetSEDZLJ_EE_Bed
 * either copies core profiles into the parent's thickness, density, porosity and fraction arrays,
 * or only derives top layers, class masses and void ratios from arrays a restart has filled.
 * Writing sends the module files out and then asks the parent for its bed property and
 * initial-condition files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.SedZLJ;
using EVRALIX.EFDC.Modules.IO.Sediment;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Sediment;
using SedzljActiveDeposited = EVRALIX.Data.InputDataModels.Sediment.SedzljActiveDeposited;

namespace EVRALIX.EFDC
{
    public class SedZLJModule : Modules.BaseBedWaterModule<SedZLJClass, SedZLJControl>, Modules.ISedimentStrategy
    {
        protected string ErrorMessage = "";
        public float m_Units = 1.0f;
        protected internal Model m_model;

        //EFDC Classes
        protected internal SedimentBed m_bed;
        public Dictionary<string, string> header = new();

        /// <summary>
        /// Both are sized 1 by cell count by bed-layer count in ResizeArray and are remapped with
        /// the grid in UpdateCellIndices.
        /// </summary>
        public float[][][] SLayer, TSED; //3D

        public int NM_SED;
        public float SedDens;
        public int ISEDDT;
        public int NEQUIL;
        public long ISEDTIME;
        public long ICONSOL;
        public int IHTSTRT;
        public int NCOHSED;
        public float[] DISTAR; // 1D
        /// <summary>
        /// One entry per cell holding a 1-based core number; zero or less means no core is
        /// assigned, and SetSEDZLJ_EE_Bed then logs a bad-core message for that cell when cores
        /// exist.
        /// </summary>
        public int[] LCORENO; // 1D
        public int CoreFieldFormat;
        public int ErateFormat;

        public float[,] PCONTEMP; // 2D

        public int SNL_DefaultCore;
        public string SNL_CoreICFile;
        public int SNL_CoreAssignment;
        public bool AQEALinkage;

        // Sed_IC fields (SED_ZLJ)     
        private float[][][] _ic; //3D
        private float[][] _thicknessIC; //2D
        private float[][] _wetDensityIC; //2D
        private float[][] _voidRatioIC; //2D
        private float[][] _porosityIC; //2D
        private float[][][] _fractionIC; //3D
        private float[][][] _massIC; //3D
        private float[][] _massLayerIC; //2D
        private int[] _topLayerIC; //1D
        /// <summary>
        /// Owner whose ControlData.SedZlj, when present, takes precedence over this module's own
        /// control data.
        /// </summary>
        private readonly SedimentModule _parent;

        /// <summary>
        /// The control object whose ActiveDeposited.Classes and Cores collections currently carry
        /// this module's handlers, kept so they can be detached when the control object is
        /// replaced.
        /// </summary>
        private SedZLJControl _watched;

        // Fields for compatibility with ISedimentStrategy - SedZLJ uses different inheritance
        private List<IModuleFile> _files;

        public EntityRepository<SedZLJClass> Repository => ControlData?.Classes;

        public float[][][] IC
        {
            get => _ic;
            set => _ic = value;
        }

        public float[][] ThicknessIC
        {
            get => _thicknessIC;
            set => _thicknessIC = value;
        }

        public float[][] WetDensityIC
        {
            get => _wetDensityIC;
            set => _wetDensityIC = value;
        }

        public float[][] VoidRatioIC
        {
            get => _voidRatioIC;
            set => _voidRatioIC = value;
        }

        public float[][] PorosityIC
        {
            get => _porosityIC;
            set => _porosityIC = value;
        }

        public float[][][] FractionIC
        {
            get => _fractionIC;
            set => _fractionIC = value;
        }

        public float[][][] MassIC
        {
            get => _massIC;
            set => _massIC = value;
        }

        public float[][] MassLayerIC
        {
            get => _massLayerIC;
            set => _massLayerIC = value;
        }

        public int[] TopLayerIC
        {
            get => _topLayerIC;
            set => _topLayerIC = value;
        }

        #region wrapper

        /// <summary>
        /// Cell-by-layer arrays are indexed [cell][layer], while mass and fraction arrays take the
        /// class as their outer index ([class][cell][layer]), which is the order SetSEDZLJ_EE_Bed
        /// reads them in.
        /// </summary>
        public void ResizeBedICArrays(int LC, int KB, int NSXD)
        {
            ArrayResize.Resize2D(ref _thicknessIC, LC, KB);
            ArrayResize.Resize2D(ref _wetDensityIC, LC, KB);
            ArrayResize.Resize2D(ref _porosityIC, LC, KB);
            ArrayResize.Resize2D(ref _voidRatioIC, LC, KB);
            ArrayResize.Resize3DBedLay(ref _massIC, NSXD, LC, KB);
            ArrayResize.Resize3DBedLay(ref _fractionIC, NSXD, LC, KB);
            ArrayResize.Resize2D(ref _massLayerIC, LC, KB);
            ArrayResize.Resize1D(ref _topLayerIC, LC);
        }

        public void ResizeWCICArrays(int NSXD, int LC, int KC)
        {
            // The water-column array is indexed [class][cell][water layer].
            ArrayResize.Resize3D(ref _ic, NSXD, LC, KC);
        }

        /// <summary>
        /// Every initial-condition array is passed through the grid's cell remapping, with zero
        /// supplied for numeric arrays, so they stay aligned with the grid's cell numbering after
        /// cells change.
        /// </summary>
        public void UpdateICCellIndices(Grid grid)
        {
            grid.UpdateCellArray(ref _ic, 0f);
            grid.UpdateCellArray(ref _thicknessIC, 0f);
            grid.UpdateCellArray(ref _wetDensityIC, 0f);
            grid.UpdateCellArray(ref _voidRatioIC, 0f);
            grid.UpdateCellArray(ref _porosityIC, 0f);
            grid.UpdateCellArray(ref _fractionIC, 0f);
            grid.UpdateCellArray(ref _massIC, 0f);
            grid.UpdateCellArray(ref _massLayerIC, 0f);
            grid.UpdateCellArray(ref _topLayerIC, 0);
        }

        #endregion

        public override SedZLJControl ControlData
        {
            get
            {
                // The parent's SEDZLJ block wins; the base value is used only when there is no
                // parent or the parent has no such block.
                return _parent?.ControlData?.SedZlj ?? base.ControlData;
            }
            set
            {
                if (_parent != null)
                {
                    // Writing through the parent keeps the parent and this module looking at the
                    // same control object.
                    _parent.ControlData.SedZlj = value;
                }
                else
                {
                    base.ControlData = value;
                }
                // The new control object brings new class and core collections, so classes and
                // change handlers must be re-attached to it.
                RebindToParent();
            }
        }

        public SedZLJModule(Model model, SedimentModule parent)
        {
            m_model = model;
            _parent = parent;
            m_bed = m_model.SedimentBed;
            ClassCount = parent.NSXD;
            ResizeArray();
            // Runs after ResizeArray so the base callbacks are in place before WatchControlData
            // attaches the collection handlers.
            WireUpCallbacks();
            WatchControlData();
        }

        internal void RebindToParent()
        {
            RebindClasses();
            WatchControlData();
        }

        /// <summary>
        /// Moves the Classes and Cores handlers from the previously watched control object to the
        /// current one. When the reference is unchanged it returns at once, so repeated calls never
        /// attach a handler twice.
        /// </summary>
        private void WatchControlData()
        {
            var current = ControlData;
            if (ReferenceEquals(current, _watched))
            {
                return;
            }

            if (_watched != null)
            {
                UnsubscribeFromActiveDeposited(_watched.ActiveDeposited);
                UnsubscribeFromCores(_watched);
            }

            _watched = current;
            SubscribeToActiveDeposited(current?.ActiveDeposited);
            SubscribeToCores(current);
        }

        // Implement ISedimentStrategy.Files for compatibility
        public override IReadOnlyList<IModuleFile> Files {
            get
            {
                // The file list is built once, and only after a model exists, because each file
                // object is constructed with the model. Until then an empty list is returned
                // rather than null.
                if (_files == null && m_model != null)
                {
                    _files = CreateFiles();
                }
                return (IReadOnlyList<IModuleFile>)_files ?? Array.Empty<IModuleFile>();
            }
        }

        private List<IModuleFile> CreateFiles()
        {
            // The order here is the order WriteToFiles writes them in.
            return new List<IModuleFile>
            {
                new SedZLJBedFile(this, m_model),
                new SedZLJCoreFieldFile(this, m_model),
                new SedZLJErateFile(this, m_model),
                new SedZLJBedHotFile(this, m_model),
            };
        }

        //Utility Functions
        public virtual void UpdateCellIndices()
        {
            m_model.Grid.UpdateCellArray(ref SLayer, 0f);
            m_model.Grid.UpdateCellArray(ref TSED, 0f);
            m_model.Grid.UpdateCellArray(ref LCORENO, 0);
        }

        //Based on the Seds.INCORE
        public int INCORE
        {
            get => ControlData.NumberOfCores;
            set
            {
                ControlData.NumberOfCores = value;
                // Changing the core count adds or trims cores at the end, then pads or cuts every
                // core's layers to the model's bed-layer count and its lists to the current class
                // and shear-category counts.
                ResizeDataCores(ControlData.Cores, ControlData.NumberOfCores, m_model.KB, ClassCount,
                    ControlData.NumberShearCategories);
            }
        }

        public int ITBM
        {
            get => ControlData.NumberShearCategories;
            set
            {
                ControlData.NumberShearCategories = value;
                // A new shear-category count reshapes each active-deposited class's erosion rates
                // and each core layer's erosion-rate list.
                ResizeErosionRatesAndCores();
            }
        }

        //Based on Sed.NSICM
        public int NSICM
        {
            get => ControlData.ActiveDeposited.NumberOfClasses;
            set => ControlData.ActiveDeposited.NumberOfClasses = value;
        }

        protected override void OnClassAdded(object sender, EntityEventArgs<SedZLJClass> e)
        {
            base.OnClassAdded(sender, e);
            UpdateModelSeries();
        }

        protected override void OnClassRemoved(object sender, EntityEventArgs<SedZLJClass> e)
        {
            base.OnClassRemoved(sender, e);
            UpdateModelSeries();
        }

        /// <summary>
        /// Keeps the class count of every concentration series in both of the model's series lists
        /// equal to this module's ClassCount after a class is added or removed.
        /// </summary>
        private void UpdateModelSeries()
        {
            // Update concentration data series to match new class count
            if (m_model?.SDSER != null)
            {
                foreach (ConcentrationDataSeries series in m_model.SDSER)
                {
                    series.ClassCnt = ClassCount;
                }
            }
            if (m_model?.SNSER != null)
            {
                foreach (ConcentrationDataSeries series in m_model.SNSER)
                {
                    series.ClassCnt = ClassCount;
                }
            }
        }

        #region Resize

        /// <summary>
        /// Removes classes from the end until the count matches nsxd, then appends active classes
        /// numbered Count + 1. Only unnamed classes are named: with a cutoff of 100, an unnamed
        /// first class of diameter 50 becomes "(SED) Class 1", and one of diameter 150 becomes
        /// "(SND) Class 1". Existing names are kept.
        /// </summary>
        public static void ResizeClasses(Model model, EntityRepository<SedZLJClass> Classes, int nsxd, float blcoff)
        {
            //Resize Master
            while (Classes.Count > nsxd)
                Classes.RemoveAt(Classes.Count - 1);
            while (Classes.Count < nsxd)
            {
                var sc = new SedZLJClass(Classes.Count + 1);
                sc.IsActive = true;
                Classes.Add(sc);
            }
            //rename the classes
            var i = 0;
            foreach (var sc in Classes)
            {
                i += 1;
                if (string.IsNullOrEmpty(sc.Name))
                    sc.Name = sc.EffectiveDiameter < blcoff ? $"(SED) Class {i}" : $"(SND) Class {i}";
            }
        }
        /// <summary>
        /// Grows the list with cores whose IDs run on from the current count ("Core_3" when two
        /// exist), trims surplus cores from the end, and then reshapes every core's layers.
        /// </summary>
        public static void ResizeDataCores(IList<SedzljCore> cores, int numofcores, int kb, int classCount, int nshear)
        {
            if (cores == null)
                return;
            while (cores.Count < numofcores)
            {
                cores.Add(new SedzljCore { ID = "Core_" + (cores.Count + 1) });
            }
            while (cores.Count > numofcores)
            {
                cores.RemoveAt(cores.Count - 1);
            }
            ResizeCoreInnerArrays(cores, kb, classCount, nshear);
        }

        public void ResizeArray()
        {
            // Without a grid the arrays get a single cell so later per-layer code still has
            // something to index.
            if (m_model.Grid != null)
            {
                ArrayResize.Resize3D(ref this.SLayer, 1, m_model.Grid.LC, m_model.KB);
                ArrayResize.Resize3D(ref this.TSED, 1, m_model.Grid.LC, m_model.KB);
            }
            else
            {
                // Fallback if grid not available
                ArrayResize.Resize3D(ref this.SLayer, 1, 1, m_model.KB);
                ArrayResize.Resize3D(ref this.TSED, 1, 1, m_model.KB);
            }
        }

        /// <summary>
        /// Acts only when there is at least one active-deposited class. With NSEDFLUME equal to 1,
        /// erosion rates follow the configured shear-category count, and nothing changes while that
        /// count is zero. With any other NSEDFLUME, core layers keep a single erosion-rate entry.
        /// </summary>
        public void ResizeErosionRatesAndCores()
        {
            if (m_bed == null)
            {
                // The bed may not have existed when the constructor ran, so it is looked up again
                // here before NSEDFLUME is read.
                if (m_model?.SedimentBed != null) m_bed = this.m_model.SedimentBed;
            }

            if (NSICM > 0)
            {
                if (m_bed?.NSEDFLUME == 1)
                {
                    if (ControlData.NumberShearCategories > 0)
                    {
                        foreach (var sc in ControlData.ActiveDeposited.Classes)
                        {
                            sc.ResizeErosionRates(ControlData.NumberShearCategories);
                        }
                        ResizeCoreInnerArrays(ControlData.Cores, m_model.KB, ClassCount, ControlData.NumberShearCategories);
                    }
                }
                else
                {
                    ResizeCoreInnerArrays(ControlData.Cores, m_model.KB, ClassCount, 1);
                }
            }
        }

        // called by ActiveDeposited.Classes.CollectionChanged so active-deposited
        // class count changes automatically resize the erosion rates and core layers.
        private void OnActiveDepositedClassesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ResizeErosionRatesAndCores();
        }

        private void OnCoresChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A core added to or removed from the collection may have layer lists of the wrong
            // shape, so all cores are reshaped to the current layer, class and shear counts.
            ResizeCoreInnerArrays(ControlData.Cores, m_model.KB, ClassCount, ControlData.NumberShearCategories);
        }

        /// <summary>
        /// New layers are appended with zero-filled lists, and surplus layers are cut from the
        /// bottom of the list. Existing lists of the wrong length are rebuilt, keeping their
        /// leading values: a size distribution [30, 70] becomes [30, 70, 0] for three classes and
        /// [30] for one class.
        /// </summary>
        public static void ResizeCoreInnerArrays(IList<SedzljCore> cores, int kb, int classCount, int nshear)
        {
            if (cores == null)
                return;
            foreach (var core in cores)
            {
                if (core.Layers == null)
                    core.Layers = new List<SedzljCoreLayer>();
                while (core.Layers.Count < kb)
                {
                    var layers = new SedzljCoreLayer();
                    layers.SizeDistribution = Enumerable.Repeat(0.0, classCount).ToList();
                    layers.ErosionRates = new SedzljCoreErosion { ErosionRate = Enumerable.Repeat(0.0, nshear).ToList() };
                    core.Layers.Add(layers);
                }
                while (core.Layers.Count > kb)
                {
                    core.Layers.RemoveAt(core.Layers.Count - 1);
                }
                for (int i = 0; i < kb; i++)
                {
                    var layer = core.Layers[i];
                    if (layer.SizeDistribution == null)
                    {
                        layer.SizeDistribution = Enumerable.Repeat(0.0, classCount).ToList();
                    }
                    else if (layer.SizeDistribution.Count != classCount)
                    {
                        var resized = Enumerable.Repeat(0.0, classCount).ToList();
                        for (int j = 0; j < Math.Min(resized.Count, layer.SizeDistribution.Count); j++)
                        {
                            resized[j] = layer.SizeDistribution[j];
                        }
                        layer.SizeDistribution = resized;
                    }

                    // Covers three cases: a missing erosion object, an object without a rate list,
                    // and a list of the wrong length. Each one ends with exactly nshear rates.
                    if (layer.ErosionRates == null)
                    {
                        layer.ErosionRates = new SedzljCoreErosion { ErosionRate = Enumerable.Repeat(0.0, nshear).ToList() };
                    }
                    else if (layer.ErosionRates.ErosionRate == null)
                    {
                        layer.ErosionRates.ErosionRate = Enumerable.Repeat(0.0, nshear).ToList();
                    }
                    else if (layer.ErosionRates.ErosionRate.Count != nshear)
                    {
                        var resized = Enumerable.Repeat(0.0, nshear).ToList();
                        for (int j = 0; j < Math.Min(resized.Count, layer.ErosionRates.ErosionRate.Count); j++)
                        {
                            resized[j] = layer.ErosionRates.ErosionRate[j];
                        }
                        layer.ErosionRates.ErosionRate = resized;
                    }
                }
            }
        }

        #endregion

        private void SubscribeToActiveDeposited(SedzljActiveDeposited activeDeposited)
        {
            if (activeDeposited?.Classes != null)
            {
                activeDeposited.Classes.CollectionChanged += OnActiveDepositedClassesChanged;
            }
        }

        private void UnsubscribeFromActiveDeposited(SedzljActiveDeposited activeDeposited)
        {
            if (activeDeposited?.Classes != null)
            {
                activeDeposited.Classes.CollectionChanged -= OnActiveDepositedClassesChanged;
            }
        }

        private void SubscribeToCores(SedZLJControl controlData)
        {
            if (controlData?.Cores != null)
            {
                controlData.Cores.CollectionChanged += OnCoresChanged;
            }
        }

        private void UnsubscribeFromCores(SedZLJControl controlData)
        {
            if (controlData?.Cores != null)
            {
                controlData.Cores.CollectionChanged -= OnCoresChanged;
            }
        }


        /// <summary>
        ///  Read the Bed files into the Module
        /// </summary>
        /// <param name="model">EFDC_Explorer file</param>
        /// <param name="path"></param>
        public void ReadFromFiles(Model model, string path)
        {
            m_model = model;
            m_bed = m_model.SedimentBed;

            // The bed file is read before the core-field and erosion-rate files, and all three are
            // read before the restart file can change the results.
            Files.Read<SedZLJBedFile>(path);
            Files.Read<SedZLJCoreFieldFile>(path);
            Files.Read<SedZLJErateFile>(path);

            //read the restart file
            var restart = Files.OfType<SedZLJBedHotFile>().FirstOrDefault();
            if (restart != null && restart.ShouldRead)
            {
                restart.Read(path);
                // iPos 0 skips seeding from cores, so the restart state is kept; only top layers,
                // class masses and void ratios are recomputed from the current arrays.
                SetSEDZLJ_EE_Bed(0, false);
            }
        }

        /// <summary>
        /// Fills the parent sediment module's IC arrays (not this module's own) for every cell and
        /// bed layer. iPos -1 first copies core profiles into thickness, density, porosity and size
        /// fractions. Any other value starts straight from the existing arrays. isErr starts as
        /// false so that at most one bad-core message is logged per call.
        /// </summary>
        public void SetSEDZLJ_EE_Bed(int iPos, bool isErr)
        {
            var sediment = m_model.SedimentModule;
            var sedOrganic = m_model.SedimentModule.SedOrg;
            var bed = m_model.SedimentBed;
            var sedControl = m_model.SedimentModule.ControlData;
            var control = sedControl.SedOrg;

            // Seed a missing void ratio from the sediment bed porosity when available.
            if (control.BedConsolidation.VoidRatio < 0 && sedControl.BedPorosity > 0)
            {
                // Void ratio from porosity: e = n / (1 - n), so a bed porosity of 0.4 gives about
                // 0.667.
                control.BedConsolidation.VoidRatio =
                    sedControl.BedPorosity / (1.0 - sedControl.BedPorosity);
            }

            if (iPos == -1)
            {
                if (INCORE > 0 && ControlData.Cores != null && ControlData.Cores.Count > 0)
                {
                    foreach (var c in ControlData.Cores)
                    {
                        // A core density left at exactly 1.0 is replaced by the control's water
                        // density. The control's density then takes the first core's value.
                        if (c.WaterDens == 1.0f)
                        {
                            c.WaterDens = ControlData.DensityWater;
                        }
                    }
                    ControlData.DensityWater = (float)ControlData.Cores[0].WaterDens;
                    SedDens = (float)ControlData.Cores[0].AvgGrainDensity;
                }
                else
                {
                    // Without cores, the grain density falls back to 2.65 and the water density to
                    // 1.0.
                    SedDens = 2.65f;
                    ControlData.DensityWater = 1.0f;
                }

                SedzljCore compute = null;

                for (var i = 0; i < m_model.Grid.LC; i++)
                {
                    // A single core applies to every cell whatever LCORENO holds. Otherwise
                    // LCORENO is 1-based, so core number 2 means Cores[1].
                    if ((LCORENO != null && LCORENO[i] > 0) || INCORE == 1)
                    {
                        if (INCORE == 1)
                        {
                            compute = ControlData.Cores[0];
                        }
                        else
                        {
                            compute = ControlData.Cores[LCORENO[i] - 1];
                        }

                        for (var j = 0; j < m_model.KB; j++)
                        {
                            var l = compute.Layers[j];
                            // Worked values for a layer: thickness 10 gives 0.1, dry density 1.5
                            // with thickness 10 gives a layer mass of 150000, and with a grain
                            // density of 2.65 the porosity is 1 - 1.5 / 2.65, about 0.434.
                            sediment.ThicknessIC[i][j] = (float)l.Thickness * 0.01f;
                            sediment.WetDensityIC[i][j] = (float)l.WetDensity * 1000;

                            sediment.MassLayerIC[i][j] = (float)(l.DryDensity * l.Thickness * 10000);
                            float volume = 1 - ((float)(l.DryDensity / SedDens));
                            sediment.PorosityIC[i][j] = volume;

                            for (var k = 0; k < ClassCount; k++)
                            {
                                // Core size distributions are percentages, so 40 becomes a
                                // fraction of 0.4.
                                sediment.FractionIC[k][i][j] = 0.01f * (float)l.SizeDistribution[k];
                            }
                        }
                    }
                    else
                    {
                        if (INCORE > 0 && !isErr)
                        {
                            LimitedLogger.Log("Bad core number for Cell I,J ={0},{1}", m_model.Grid.Cells[i].Col,
                                m_model.Grid.Cells[i].Row);
                            isErr = true;
                        }
                    }
                }

                // This only changes the local value; it marks that core seeding is finished before
                // the shared derivation below.
                iPos = 0;
            }

            for (var i = 0; i < m_model.Grid.LC; i++)
            {
                for (var j = 0; j < m_model.KB; j++)
                {
                    // The top layer is the first layer index thicker than 1e-7. If no layer
                    // qualifies, the cell keeps its previous value, and the clamp below then
                    // limits it to the last layer index.
                    if (sediment.ThicknessIC[i][j] >= 0.0000001)
                    {
                        sediment.TopLayerIC[i] = j;
                        break;
                    }
                }

                if (sediment.TopLayerIC[i] > m_model.KB - 1)
                {
                    sediment.TopLayerIC[i] = m_model.KB - 1;
                }

                for (var j = 0; j < m_model.KB; j++)
                {
                    // Layers with mass get class masses as fraction times layer mass (0.4 × 150000
                    // = 60000). Their void ratio is n / (1 - n), so 0.434 gives about 0.767.
                    if (sediment.MassLayerIC[i][j] >= 0.000000001)
                    {
                        for (var SC = 0; SC < ClassCount; SC++)
                        {
                            sediment.MassIC[SC][i][j] = sediment.FractionIC[SC][i][j] * sediment.MassLayerIC[i][j];
                        }

                        if (sediment.PorosityIC[i][j] != 1)
                        {
                            sediment.VoidRatioIC[i][j] = sediment.PorosityIC[i][j] / (1 - sediment.PorosityIC[i][j]);
                        }
                        else
                        {
                            // A porosity of exactly 1 would divide by zero, so 9999 is stored in
                            // its place.
                            sediment.VoidRatioIC[i][j] = 9999;
                        }
                    }
                    else
                    {
                        for (var SC = 0; SC < ClassCount; SC++)
                        {
                            sediment.FractionIC[SC][i][j] = 0;
                            sediment.MassIC[SC][i][j] = 0;
                        }

                        // Massless layers are emptied of all classes and take the bed-wide
                        // porosity and consolidation void ratio.
                        sediment.PorosityIC[i][j] = (float)sedControl.BedPorosity;
                        sediment.VoidRatioIC[i][j] = (float)control.BedConsolidation.VoidRatio;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null at end of stream and an empty array for lines starting with "*". Otherwise
        /// it returns the line's tokens, split on the shared separators with empty tokens dropped,
        /// so callers must handle both null and an empty array.
        /// </summary>
        internal string[] ReadLine(StreamReader fi)
        {
            var linebuf = fi.ReadLine();
            if (linebuf != null)
            {
                if (linebuf.StartsWith("*")) //Skip Comment Lines
                    return new string[] { };
                var wordArray = linebuf.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                return wordArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Write the input files to the <paramref name="filePath"/>
        /// </summary>
        /// <param name="filePath">Output Path of the files</param>
        public void WriteToFiles(string filePath)
        {
            // Module files are always written in the EEMS10 format, whatever format the caller of
            // WriteBedFiles passes.
            foreach (var file in Files.Where(f => f.ShouldWrite))
                file.Write(filePath, EVRALIX.EFDC.Constants.Enums.InputFormat.EEMS10);
        }

        /// <summary>
        /// Returns a list of Classes, from BaseSedClasses
        /// </summary>
        public List<SedimentBase> GetClasses(SedimentModule sed)
        {
            return sed.ControlData?.SedZlj?.Classes?.Cast<SedimentBase>().ToList() ?? new List<SedimentBase>();
        }

        /// <summary>
        /// Filters Classes and returns a list of the cohesive sediment classes.
        /// </summary>
        public List<SedimentBase> GetCohesiveClasses(SedimentModule sed)
        {
            // A diameter of 62.9 counts as cohesive and 63 does not. This fixed 63 split is
            // separate from the bedload cutoff used when naming classes.
            return GetClasses(sed).Where(c => c.EffectiveDiameter < 63).ToList();
        }

        /// <summary>
        /// Filters Classes and returns a list of the non-cohesive (sand) sediment classes.
        /// </summary>
        public List<SedimentBase> GetNonCohesiveClasses(SedimentModule sed)
        {
            return GetClasses(sed).Where(c => c.EffectiveDiameter >= 63).ToList();
        }

        /// <summary>
        /// Uses a threshold value to determine which sediment classes are bedload.
        /// </summary>
        public float GetBedloadSizeCutoff()
        {
            return ControlData.Bedload.SizeCutoff;
        }

        /// <summary>
        /// This function reads the sediment bed files
        /// </summary>
        /// <param name="model"></param>
        /// <param name="sed"></param>
        /// <param name="path"></param>
        public void ReadBedFiles(Model model, SedimentModule sed, string path)
        {
            //Read Bed files (SEDINP->COHESIVE_BED)
            ClassCount = model.NSXD;
            ResizeArray();
            ReadFromFiles(model, path);
            var bed = model.SedimentBed;
            if (sed.ControlData.LegacyIsedint >= 0)
            {
                // Only legacy settings 1 and 3 switch on the water-column initial condition for
                // every class; 0 and 2 switch it off, and negative values leave the flags
                // unchanged.
                int icvalue = sed.ControlData.LegacyIsedint switch
                {
                    1 or 3 => 1,
                    _ => 0
                };
                foreach (var sc in sed.Classes)
                {
                    sc.InitialConditionsWater.Icflag = icvalue;
                }
            }

            // NSEDFLUME 3 takes the bed from the general sediment IC, layer and density files.
            // Here every class gets a bed IC flag, and any class without a positive specific
            // gravity defaults to 2.65 before beds are generated.
            if (bed.NSEDFLUME == 3)
            {
                sed.ControlData.BedInputUnits = 1;
                for (int i = 0; i < ClassCount; i++)
                {
                    if (sed.Classes[i].SpecificGravity <= 0)
                        sed.Classes[i].SpecificGravity = 2.65;
                    sed.Classes[i].InitialConditionsBed.Icflag = 1;
                }
                sed.Files.Read<SedBedICFile>(path);
                sed.Files.Read<BedLayFile>(path);
                sed.Files.Read<BedBdnFile>(path);
                sed.Files.Read<BedDdnFile>(path);
                bed.GenerateBeds(model);
            }
            else
            {
                var restart = Files.OfType<SedZLJBedHotFile>().FirstOrDefault();
                // Cores seed the bed only when no restart was read, so a restart loaded by
                // ReadFromFiles is not overwritten.
                if (restart == null || !restart.ShouldRead)
                    SetSEDZLJ_EE_Bed(-1, false);
                bed.SetTopLayer(null);
            }

            if (sed.ControlData.HardBottomOption > 0)
            {
                // The bed map is initialized before its file is read so the read has arrays to
                // fill.
                bed.Initialize_BedMap();
                sed.Files.Read<BedMapFile>(path);
            }
        }

        /// <summary>
        /// This function writes the sediment bed files
        /// </summary>
        /// <param name="model"></param>
        /// <param name="sed"></param>
        /// <param name="path"></param>
        /// <param name="format"></param>
        public void WriteBedFiles(Model model, SedimentModule sed, string path, EVRALIX.EFDC.Constants.Enums.InputFormat format)
        {
            // Module files go first in EEMS10; the parent's property and IC files follow in the
            // requested format.
            WriteToFiles(path);
            sed.WriteBedPropertyFiles(path, format);
            sed.Files.WriteIfNeeded<SedBedICFile>(path, format);
        }

        /// <summary>
        /// Fill in any layers in the cohesive sediment IC arrays that are absent.
        /// </summary>
        public int FillMissingLayerValues(SedimentModule sed, Model model)
        {
            int missingcnt = 0;
            for (int J = 1; J <= model.Grid.JC; J++)
            {
                for (int I = 1; I <= model.Grid.IC; I++)
                {
                    Cell c = model.Grid.Cell(I, J);
                    if (c != null && c.IsActive)
                    {
                        // Cell IDs are 1-based while the IC arrays are 0-based.
                        int iIJ = c.ID - 1;
                        for (int K = model.KB - 2; K >= 0; K--)
                        {
                            if (sed.ThicknessIC[iIJ][K] <= 0)
                            {
                                sed.ThicknessIC[iIJ][K] = (float)0.0;
                                if (K < model.KB - 1)
                                {
                                    bool esedfound = false;
                                    for (int KK = K; KK >= 0; KK--)
                                    {
                                        if (sed.WetDensityIC[iIJ][KK] != sed.WetDensityIC[iIJ][K + 1]
                                            || sed.PorosityIC[iIJ][KK] != sed.PorosityIC[iIJ][K + 1])
                                        {
                                            esedfound = true;
                                        }
                                        sed.WetDensityIC[iIJ][KK] = sed.WetDensityIC[iIJ][K + 1];
                                        sed.PorosityIC[iIJ][KK] = sed.PorosityIC[iIJ][K + 1];
                                    }

                                    if (!esedfound)
                                    {
                                        break;
                                    }

                                    missingcnt++;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return missingcnt;
        }

        /// <summary>
        /// Check the QAQC for validity.
        /// </summary>
        public bool CheckSedimentTransport(Model model, SedimentModule sed, List<CohesiveClass> cohesiveClasses, List<NonCohesiveClass> noncohesiveClasses) => false;

        /// <summary>
        /// Read the optional sediment water column initial condition file.
        /// </summary>
        public void ReadWaterColumnFiles(Model model, SedimentModule sed, string path)
        {
            // The water IC file is read only when at least one class requests a water-column
            // initial condition.
            if (sed.Classes.Any(c => c.InitialConditionsWater.Icflag > 0))
            {
                sed.Files.Read<SedWaterICFile>(path);
            }
        }

        /// <summary>
        /// This function overrides the BaseModule.PostJsonReadHook and exists to individually
        /// manipulate the json objects before converting them over to the EFDC Library.
        /// </summary>
        /// <param name="model"></param>
        public void PostReadHook(Model model, string folder)
        {
            if (model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate > 0)
            {
                // The erosion-rate field is created once, under the work folder, when the JSON
                // input gives it a positive value. An existing field is kept.
                var path = Path.Combine(model.WorkPath, "sedzljfld");
                model.SedZLJ_ERate = model.SedZLJ_ERate ?? new EfdcField(model, FieldDataType.SedZLJ,
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate, path);
            }
        }

        /// <summary>
        /// Returns 0 when the parent has no control data or no SEDZLJ block.
        /// </summary>
        public int GetCohesiveClassCount(SedimentModule sed) => sed.ControlData?.SedZlj?.NumberOfClasses ?? 0;

        public void ResizeCohesiveClasses(Model model, SedimentModule sed, int count)
        {
            // Rebinding first makes sure the class list being resized is the one the current
            // control data holds, with handlers attached to it.
            RebindToParent();
            ResizeClasses(model, sed.ControlData.SedZlj.Classes, count, sed.ControlData.SedZlj.Bedload.SizeCutoff);
        }

        public void ResizeAllClasses(Model model, SedimentModule sed, int nsed, int nsnd)
        {
            RebindToParent();
            // Cohesive and non-cohesive counts share one class list, so they are resized together
            // as a single total.
            ResizeClasses(model, sed.ControlData.SedZlj.Classes, nsed + nsnd, sed.ControlData.SedZlj.Bedload.SizeCutoff);
        }

        public void SetClassesIcFlag(SedimentModule sed, int value)
        {
            // The value packs two flags: 1 sets only the water-column flag, 2 only the bed flag, 3
            // both, and any other value clears both.
            int iflagwcu = value switch
            {
                1 or 3 => 1,
                _ => 0
            };
            int iflagbcu = value switch
            {
                2 or 3 => 1,
                _ => 0
            };
            foreach (var sc in sed.ControlData.SedZlj.Classes)
            {
                sc.InitialConditionsWater.Icflag = iflagwcu;
                sc.InitialConditionsBed.Icflag = iflagbcu;
            }
        }
    }
}
