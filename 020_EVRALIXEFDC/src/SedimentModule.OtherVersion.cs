/*
 * Keeps the sediment settings for the hydrodynamic model: the sediment class list, per-class size
 * limits and specific gravity, and initial conditions for the water column and the sediment bed.
 * The constructor and ReadFromFiles both run SetCurrentModel, which resizes the arrays and
 * rebuilds the class list so that cohesive classes come first and non-cohesive classes follow from
 * index NSED. The water-column array IC is indexed [class][cell][layer], and the same class order
 * is used to read and write the sedw/sndw and sedb/sndb files. CheckSedimentTransport fills in
 * missing class parameters, using SedParams and ShieldsCritical for non-cohesive classes, before a
 * run. When writing, isWriteSED decides which initial-condition files to produce.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants.Enums;

#endregion

namespace EVRALIX.EFDC
{
    public class SedimentModule : WCTransportModule<SedimentClass>
    {
        /// <summary>
        /// sediment: BED SEDIMENT INITIAL MORPH LAYER THICKNESS (m) 
        /// </summary>
        public float MorphD;

        /// <summary>
        /// Bed initial conditions. UpdateCellIndices passes each of these arrays to
        /// Grid.UpdateCellArray, so any new per-cell array of this kind needs a matching call
        /// there.
        /// </summary>
        public float[][] ThicknessIC;
        public float[][] WetDensityIC;
        public float[][] VoidRatioIC;
        public float[][] PorosityIC;
        /// <summary>
        /// Indexed [class][cell][bed layer]. WriteSedIC_Bed writes KB values per active cell for
        /// each class, and the SELF_MADE SedZLJ branch of ReadFromFiles reads the cohesive part
        /// from sedb.inp.
        /// </summary>
        public float[][][] FractionIC; //!sedb.inp
        public float[][][] MassIC;
        public float[][] MassLayerIC;
        public int[] TopLayerIC;


        /// <summary>
        /// The constructor sets an entry of 2.65 for each class. CheckSedimentTransport works with
        /// the SSG stored on each SedimentClass, not with this array.
        /// </summary>
        public double[] SSG;
        /// <summary>
        /// Upper size limit per class. It is loaded from the MaxSize_n ini keys with a default of
        /// 8.0 and then adjusted by CheckClassMax.
        /// </summary>
        public float[] ClassMax;
        /// <summary>
        /// Saved and loaded under the ini key File_7.
        /// </summary>
        public string CorePath;
        protected List<SedimentClass> m_FastSettlingClasses;

        /// <summary>
        /// Get the classes used by this module. Returns the Fast Settling classes if they are available.
        /// </summary>
        public List<SedimentClass> FastSettlingClasses
        {
            get
            {
                // Fast-settling classes exist only when NSED2 exceeds NSED. Otherwise the regular
                // class list is returned, so callers always get a list to iterate. In that case
                // m_FastSettlingClasses is filled only by the setter.
                if (m_model.NSED2 > m_model.NSED)
                    return m_FastSettlingClasses;
                return Classes;
            }
            // The assigned value is ignored. Any assignment rebuilds the fast-settling list from
            // the current Classes, so it must happen after Classes is final.
            set
            {
                if (m_model.NSED2 > m_model.NSED)
                {
                    // The regular classes are cloned rather than shared, so later edits to one
                    // list do not reach the other.
                    m_FastSettlingClasses = DeepCopyByExpressionTrees.DeepClone(Classes);
                    // Adds classes numbered NSED+1 to NSED2. For example, NSED 2 and NSED2 4
                    // append "(Fast Settling) Class 3" and "Class 4" after the two clones.
                    for (int i = m_model.NSED; i < m_model.NSED2; i++)
                    {
                        var sedClass = new SedimentClass(i + 1);
                        sedClass.Name = string.Format("(Fast Settling) Class {0} ", i + 1);
                        m_FastSettlingClasses.Add(sedClass);
                    }
                }
            }
        }

        public bool IsSedZLJ
        {
            // True only when a bed object exists and its NSEDFLUME flag is positive. Many branches
            // below switch between the SedZLJ path and the original bed path on this value.
            get { return m_model.SedimentBed != null && m_model.SedimentBed.NSEDFLUME > 0; }
        }

        public bool IsBedload
        {
            get
            {
                // Bedload needs non-cohesive sediment to be switched on. With it off, the class
                // flags are not looked at.
                if (!m_model.IsNoncohesiveOn)
                    return false;
                var result = false;
                SedimentModule sedMod = m_model.SedimentModule;
                // Scans only the non-cohesive range, from index NSED to NSXD-1, of the model's
                // registered module. A single class with IBEDLD above zero makes the result true.
                for (int ns = m_model.NSED; ns < m_model.NSXD; ns++)
                    if (sedMod.Classes[ns].IBEDLD > 0)
                        result = true;
                return result;
            }
        }

        public SedimentModule(Model model)
            : base(model, ConstituentType.Sediment, model.NSXD)
        {
            // A null model leaves the module without sized arrays. SetCurrentModel and the SSG
            // fill need a model.
            if (model == null)
                return;
            // Sizing runs before the SSG fill, because ResizeArrays creates the SSG array that the
            // loop writes into.
            SetCurrentModel(model);
            InitializeHeaderArray();
            // Gives every class a specific gravity of 2.65 to start with. CheckSedimentTransport
            // later restores this value on a class whose SSG is 1 or less.
            for (int ns = 0; ns < model.NSXD; ns++)
                SSG[ns] = 2.65f;
        }

        public virtual void UpdateCellIndices()
        {
            // Hands each initial-condition array to the grid with a fill value of zero. IC is also
            // handled here, next to the bed arrays.
            m_model.Grid.UpdateCellArray(ref IC, 0f);
            m_model.Grid.UpdateCellArray(ref ThicknessIC, 0f);
            m_model.Grid.UpdateCellArray(ref WetDensityIC, 0f);
            m_model.Grid.UpdateCellArray(ref VoidRatioIC, 0f);
            m_model.Grid.UpdateCellArray(ref PorosityIC, 0f);
            m_model.Grid.UpdateCellArray(ref FractionIC, 0f);
            m_model.Grid.UpdateCellArray(ref MassIC, 0f);
            m_model.Grid.UpdateCellArray(ref MassLayerIC, 0f);
            m_model.Grid.UpdateCellArray(ref TopLayerIC, 0);
        }

        private void SetCurrentModel(Model model)
        {
            // The model reference is stored first, because ResizeArrays and the methods it calls
            // read m_model.
            m_model = model;
            int LC = m_model.Grid.LC;
            int KB = m_model.KB;
            m_prec = 5;
            // The existing module on the model decides the path. With SedZLJ, the bedload cutoff
            // sorts classes by D50. The value -1 selects the path that splits classes by their
            // current cohesive flag.
            if (m_model.SedimentModule != null && m_model.SedimentModule.IsSedZLJ)
                ResizeArrays(LC, KB, model.NSED, m_model.NSND, model.SedZLJ.Bedload_Cutoff);
            else
                ResizeArrays(LC, KB, model.NSED, m_model.NSND, -1f);

            // The bed and SedZLJ arrays are resized here too, so they keep the same layer and
            // class counts as this module.
            if (m_model.SedimentBed != null)
                m_model.SedimentBed.ResizeArrays(LC, KB, m_model.NSXD);
            if (m_model.SedZLJ != null)
                m_model.SedZLJ.ResizeArray();
        }

        public override void InitializeHeaderArray()
        {
            // Clearing first lets this run again without adding the same keys twice.
            header.Clear();
            header.Add("sedw.inp", "");
            header.Add("sndw.inp", "");
            header.Add("sedb.inp", "");
            header.Add("sndb.inp", "");                          
        }

        public void ResizeArrays(int LC, int KB, int NSED, int NSND, float blcoff)
        {
            // The total class count is cohesive plus non-cohesive. It becomes m_NC and the first
            // dimension of IC.
            int newSize = NSED + NSND;
            int KC = m_model.Grid.KC;
            m_NC = newSize;
            // Water-column layers are resized before the class list. IC is resized again at the
            // end with the class count from m_NC.
            ResizeWCLayers(KC, NSED, NSND);
            ResizeClasses(m_model, ref Classes, NSED, NSND, blcoff);
            ArrayResize.Resize1D(ref ClassMax, newSize);
            ArrayResize.Resize1D(ref SSG, newSize);
            ResizeClasses(m_NC);
            ArrayResize.Resize3D(ref IC, m_NC, LC, KC);
        }

        /// <summary>
        /// Rebuilds the class list in place and sets ClassCnt on every cohesive and non-cohesive
        /// time series. A positive blcoff sorts classes by D50. Otherwise each class keeps its
        /// existing cohesive flag.
        /// </summary>
        public static void ResizeClasses(Model model, ref List<SedimentClass> classes, int nsed, int nsnd, float blcoff)
        {
            int newSize = nsed + nsnd;
            // A null list is replaced by an empty one, and the padding loops below then fill it.
            if (classes == null)
                classes = new List<SedimentClass>();
            int nonCohesiveCnt = 0;
            // In cutoff mode the list is trimmed from the end or padded to nsed+nsnd entries, and
            // then each class is labelled by comparing its D50 with blcoff. For example, with
            // blcoff 200, a class with D50 50 becomes "(SED)" cohesive and one with D50 300
            // becomes "(SND)" non-cohesive. One counter numbers both kinds.
            if (blcoff > 0)
            {
                while (classes.Count > newSize)
                    classes.RemoveAt(classes.Count - 1);
                while (classes.Count < newSize)
                {
                    var cls = new SedimentClass(classes.Count + 1);
                    classes.Add(cls);
                }
                foreach (var cls in classes)
                {
                    if (cls.D50 < blcoff)
                    {
                        cls.Name = string.Format("(SED) Class {0}", ++nonCohesiveCnt);
                        cls.IsNonCohesive = false;
                    }
                    else
                    {
                        cls.Name = string.Format("(SND) Class {0}", ++nonCohesiveCnt);
                        cls.IsNonCohesive = true;
                    }
                }
            }
            else
            {
                // Partition mode. The classes are split by flag, keeping their order within each
                // group.
                var tempCohesive = new List<SedimentClass>();
                var tempNonCohesive = new List<SedimentClass>();

                foreach (var cls in classes)
                {
                    if (!cls.IsNonCohesive)
                        tempCohesive.Add(cls);
                    else
                        tempNonCohesive.Add(cls);
                }

                // Surplus classes are dropped from the end of each group, so the earliest classes
                // of each kind survive.
                while (tempCohesive.Count > nsed)
                    tempCohesive.RemoveAt(tempCohesive.Count - 1);
                while (tempNonCohesive.Count > nsnd)
                    tempNonCohesive.RemoveAt(tempNonCohesive.Count - 1);
                // New classes are numbered within their group. For example, an existing list
                // [cohesive, non-cohesive, cohesive] with nsed 1 and nsnd 2 keeps the first
                // cohesive class and the one non-cohesive class, then adds "Non-Cohesive Class 2".
                while (tempCohesive.Count < nsed)
                {
                    var cls = new SedimentClass(tempCohesive.Count + 1);
                    cls.Name = string.Format("Cohesive Class {0}", tempCohesive.Count + 1);
                    cls.IsNonCohesive = false;
                    tempCohesive.Add(cls);
                }

                while (tempNonCohesive.Count < nsnd)
                {
                    
                    var cls = new SedimentClass(tempNonCohesive.Count + 1);
                    cls.Name = string.Format("Non-Cohesive Class {0} ", tempNonCohesive.Count + 1);
                    cls.IsNonCohesive = true;
                    tempNonCohesive.Add(cls);
                }

                // The list is rebuilt with cohesive classes first. Every index range of the form
                // 0..NSED-1 and NSED..NSXD-1 in this module depends on this order.
                classes.Clear();
                classes.AddRange(tempCohesive);
                classes.AddRange(tempNonCohesive);
            }

            // Boundary time series carry one value set per class of their kind, so their counts
            // follow nsed and nsnd.
            foreach (var timeSeries in model.SDSER)
                timeSeries.ClassCnt = nsed;
            foreach (var timeSeries in model.SNSER)
                timeSeries.ClassCnt = nsnd;
        }

        public void ResizeWCLayers(int KC, int NSED, int NSND)
        {
            // Time series are resized to KC layers, and IC to [NSED+NSND][LC][KC]. IC is replaced
            // by the resized array, so callers must not keep an older reference to it.
            int LC = m_model.Grid.LC;
            int newSize = NSED + NSND;

            foreach (var timeSeries in m_model.SDSER)
                timeSeries.ResizeWCLayers(KC);
            foreach (var timeSeries in m_model.SNSER)
                timeSeries.ResizeWCLayers(KC);

            ArrayResize.Resize3D(ref IC, newSize, LC, KC);
        }

        /// <summary>
        /// Checks the setup before a run and fills in defaults. It returns false when sediment is
        /// off, when SedZLJ is in use, or when a required value is missing, after showing a dialog
        /// in the last case. Non-fatal problems are corrected in place, and the method then returns
        /// true.
        /// </summary>
        public bool CheckSedimentTransport(List<SedimentClass> classes = null)
        {
            if (!m_model.IsCohesiveOn && !m_model.IsNoncohesiveOn)
                return false;
            // SedZLJ runs its own bed model, so none of the checks below apply to it.
            if (m_model.SedimentModule.IsSedZLJ)
                return false;

            SedOrigModule sedORG = m_model.SedORG;
            // Without an argument it works on the module's own class list. Any list given is
            // changed in place.
            if (classes == null) classes = Classes;
            // This loop guards against a short list. The cohesive and non-cohesive loops below
            // index without that guard, so the list must already hold NSED+NSND classes.
            for (int m = 0; m < m_model.NSXD; m++)
            {
                if (m < classes.Count)
                {
                    // SDEN is the reciprocal of SSG times 1,000,000. For SSG 2.65 that is about
                    // 3.77e-7.
                    if (classes[m].SSG <= 1) classes[m].SSG = 2.65f;
                    if (classes[m].SDEN <= 0.000000000001) classes[m].SDEN = 1 / (classes[m].SSG * 1000000);
                }
            }

            // With ISEDBINT at 0, the bed mechanics flag is forced to 0 before the range check
            // near the end.
            if (sedORG.ISEDBINT == 0) sedORG.IBMECH = 0;
            //cohesive
            if (m_model.IsCohesiveOn)
            {
                // Bed-stress options 1 and 2 need both mud-flow factors to be positive. A product
                // of zero or less stops the check.
                if (sedORG.ISBEDSTR == 1 || sedORG.ISBEDSTR == 2)
                {
                    if (sedORG.COEFTSBL * sedORG.VISMUDST <= 0)
                    {
                        DialogService.Show("You have bad Mud Flow parametes [VISMUDST and COEFTSBL].  Go to sediment input form and correct.", "Model Setup QC");
                        return false;
                    }
                }

                //check critical stress and exponent
                for (int m = 0; m < m_model.NSED; m++)
                {
                    // Classes with IWRSP other than 0 skip the critical-stress checks. A missing
                    // exponent does not fail; it defaults to 1.0.
                    if (classes[m].IWRSP == 0) //only when sediment is being calculated.
                    {
                        if (classes[m].TAUR < 0.000000000000001)
                        {
                            DialogService.Show("Setup Incomplete: The Tau Critical-Erosion value for Cohesive(" + (m + 1) + ") has not been set. Please go to the Cohesives input form and enter the required value.", "Model Setup QC");
                            return false;
                        }
                        if (classes[m].TAUD < 0.000000000000001)
                        {
                            DialogService.Show("Setup Incomplete: The Tau Critical-Deposition value for Cohesive(" + (m + 1) + ") has not been set. Please go to the Cohesives input form and enter the required value.", "Model Setup QC");
                            return false;
                        }
                        if (classes[m].TEXP <= 0)
                        {
                            classes[m].TEXP = 1.0;
                        }
                    }
                }
            }

            //noncohesive
            if (m_model.IsNoncohesiveOn)
            {
                double dStar = 0;
                double uStar = 0;
                double velSettling = 0;

                //if TAUR == 0, update TAUR and TCSHIELDS
                for (int m = 0; m < m_model.NSND; m++)
                {
                    // Non-cohesive classes sit after the cohesive ones, so class m of this kind is
                    // at list index NSED+m.
                    SedimentClass cls = classes[m_model.NSED + m];
                    // A diameter below 1 counts as not set. For example, SEDDIA 200 passes and
                    // becomes d = 0.0002 in the call below.
                    if (cls.SEDDIA < 1)
                    {

                        DialogService.Show("Setup Incomplete: The Median Diameter (SEDDIA) value for Non-Cohesive(" + (m + 1) + ") has not been set. Please go to the Non-Cohesives input form and enter the required value.", "Model Setup QC");
                        return false;
                    }

                    // Only a missing critical stress is derived. SedParams then overwrites TAUR,
                    // TCSHIELDS and WSEDO on the class through ref, and dStar and uStar are
                    // discarded.
                    if (cls.TAUR < 0.000000000000001)
                    {
                        SedParams((double)cls.SEDDIA / 1000000, cls.SSG, ref cls.TAUR, ref cls.TCSHIELDS, ref dStar, ref uStar, ref cls.WSEDO);
                        cls.SDEN = 1d / (cls.SSG * 1000000);
                    }
                    // TAUN always mirrors TAUR after this point, whether TAUR was entered or
                    // derived.
                    cls.TAUN = cls.TAUR;
                    // Any transport-equation choice outside 0 to 5 is reset to option 3 without a
                    // message.
                    if (cls.ISNDEQ < 0 || cls.ISNDEQ > 5)
                        cls.ISNDEQ = 3;
                }
            }
            //general
            if (sedORG.IBMECH < 0 || sedORG.IBMECH > 1)
            {
                DialogService.Show("Bed mechanics option is invalid.  Setting to spatially/temporally varying", "Model Setup QC");
                sedORG.IBMECH = 1;
            }
            // A positive consolidation factor up to 0.0001 is treated as zero. Exactly zero or
            // values above the threshold are kept.
            if (sedORG.SEDVRDT > 0 && sedORG.SEDVRDT <= 0.0001)
            {
                DialogService.Show("SEDVRDT consolidation factor if <=0.0001.  Setting SEDVRDT to 0.0.", "Model Setup QC");
                sedORG.SEDVRDT = 0;
            }

            return true;
        }

        /// <summary>
        /// Recomputes the class size limits only when some limit is below its class diameter. The
        /// new limits are geometric midpoints between neighbouring diameters in sorted order. Each
        /// SEDDIA must be positive for its log to be finite, and both arrays need at least nsxd
        /// entries.
        /// </summary>
        public static void CheckClassMax(ref float[] classMax, List<SedimentClass> classes, int nsxd)
        {
            bool resort = false;
            for (int m = 0; m < nsxd; m++)
            {
                if (classMax[m] < classes[m].SEDDIA)
                    resort = true;
            }
            // When every limit already covers its diameter, the array is left as it is.
            if (resort)
            {
                if (nsxd > 1)
                {
                    //copy over and resort.
                    float[] locVal = new float[nsxd];
                    int[] locIndex = new int[nsxd];

                    // Worked example with diameters 100, 400 and 1600 (logs 4.605, 5.991 and
                    // 7.378): after the sort, the limits become exp of 5.298, 6.685 and 8.071,
                    // which are 200, 800 and 3200.
                    for (int m = 0; m < nsxd; m++)
                    {
                        // The sort runs on log values. locIndex records the original class order,
                        // and the limits are mapped back through it.
                        locVal[m] = (float)Math.Log(classes[m].SEDDIA);
                        locIndex[m] = m;
                    }
                    float temp;
                    int locTemp;

                    // A simple exchange sort is used. Each swap moves the original class index
                    // together with its value, so every limit is written back to its own class.
                    for (int i = 0; i < nsxd - 1; i++)
                    {
                        for (int j = i + 1; j < nsxd; j++)
                        {
                            if (locVal[j] < locVal[i])
                            {
                                temp = locVal[i];
                                locVal[i] = locVal[j];
                                locVal[j] = temp;
                                locTemp = locIndex[i];
                                locIndex[i] = locIndex[j];
                                locIndex[j] = locTemp;
                            }
                        }
                    }

                    //now update based on interpolation.
                    for (int m = nsxd - 1; m >= 0; m--)
                    {
                        locTemp = locIndex[m];

                        if (m < nsxd - 1)
                        {
                            // The midpoint of two logs, exponentiated below, is the geometric
                            // mean. For example, the root of 400 × 1600 is 800.
                            classMax[locTemp] = (locVal[m] + locVal[m + 1]) / 2;
                            // When two classes have equal diameters, the midpoint equals the lower
                            // value. That class then takes the next class's limit so the two do
                            // not share a zero-width bin. This works only because the loop runs
                            // from the top down, so the next class's limit is already set.
                            if ((float)Math.Abs(classMax[locTemp] - locVal[m]) < 0.000000001)
                                classMax[locTemp] = classMax[locIndex[m + 1]];
                        }
                        else
                        {
                            // The largest class extends half a log-step past its own diameter. In
                            // the example, 7.378 + 0.693 gives a limit of 3200.
                            classMax[locTemp] = locVal[m] + (locVal[m] - locVal[m - 1]) / 2;
                        }
                    }

                    //exponentiate again to give max limit.
                    for (int m = 0; m < nsxd; m++)
                        classMax[m] = (float)Math.Exp(classMax[m]);
                }
                else if (nsxd > 0)
                {
                    // With one class there is no neighbour to interpolate with. The limit becomes
                    // exp(2·ln d), which is the diameter squared.
                    classMax[0] = (float)Math.Exp(2 * Math.Log(classes[0].SEDDIA));
                }
            }
        }

        #region IFile interface implementation

        public void ReadIniFile(IniFile fi, string section)
        {
            // Keys run from MaxSize_1 to MaxSize_NSXD, matching what WriteIniFile emits, and a
            // missing key gives 8.0.
            string sstr = "MaxSize_";
            for (int i = 0; i < m_model.NSXD; i++)
                ClassMax[i] = (float)fi.ReadDouble(section, sstr + (i + 1), 8.0);

            // The limits are validated right after loading, so values smaller than their class
            // diameters are replaced before use.
            SedimentModule.CheckClassMax(ref ClassMax, Classes, m_model.NSXD);

            sstr = "File_7";
            CorePath = fi.ReadString(section, sstr, "");
            sstr = "MinWaterDepth";
            // This needs SedimentBed to exist on the model.
            m_model.SedimentBed.MinDepthApply = (float)fi.ReadDouble(section, sstr, 0);
        }

        /// <summary>
        /// Reads all sediment input. SetCurrentModel first resizes everything, then bed data is
        /// read through SedZLJ or SedIO, and then the boundary series and water-column initial
        /// conditions follow. The classes and bed arrays touched here belong to
        /// m_model.SedimentModule, which need not be this instance.
        /// </summary>
        public override void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            int i = 0;


            SetCurrentModel(model);
            SedZLJModule SedZLJμ = m_model.SedZLJ ;
            SedOrigModule SedORG = m_model.SedORG;
            SedimentBedIO SedIO = m_model.SedIO;
            SedimentModule SedimentModule = m_model.SedimentModule;
            // SedZLJ arrays are sized from the model counts before its files are read, so the
            // reader has NSXD and KB slots to fill.
            if (IsSedZLJ)
            {
                //SedZLJ model in use

                SedZLJμ = SedZLJμ ?? new SedZLJModule(model);

                SedZLJμ.NSXD = model.NSXD;
                SedZLJμ.KB = model.KB;
                SedZLJμ.ResizeArray();

                SedZLJμ.ReadFromFiles(model, strPath, diag);

                var SedBed = m_model.SedimentBed;

                // Flume type 3 builds the bed from ordinary input files. Every class gets a
                // density, and the cohesive fractions, layer thicknesses and porosities are read
                // before GenerateBeds combines them.
                if (SedBed.NSEDFLUME == 3) //SELF_MADE
                {
                    m_model.SedORG.ISEDBINT = 1;
                    for (i = 0; i < SedZLJμ.NSXD; i++)
                    {
                        if (SedimentModule.Classes[i].SSG <= 0) SedimentModule.Classes[i].SSG = 2.65;
                        SedimentModule.Classes[i].SDEN = 1 / (SedimentModule.Classes[i].SSG * 1000000);
                    }

                    SedIO.ReadFromFileBedClassIC(strPath, "sedb.inp", ref SedimentModule.FractionIC, 0, model.NSED);
                    SedIO.ReadFromFileBedIC(strPath, "bedlay.inp", ref SedimentModule.ThicknessIC);
                    SedIO.ReadFromFileBedIC(strPath, "bedddn.inp", ref SedimentModule.PorosityIC);

                    SedBed.GenerateBeds(m_model);
                }
                else //EE bed data
                {
                    // For other flume types the bed comes from SedZLJ's own data, and then the top
                    // layer is set.
                    SedZLJμ.SetSEDZLJ_EE_Bed(-1, false);
                    SedBed.SetTopLayer(null);
                }
                // After reading, classes are sorted into cohesive and non-cohesive by the SedZLJ
                // bedload cutoff, because D50 values are now known.
                ResizeClasses(model, ref model.SedimentModule.Classes, model.NSED, model.NSND, SedZLJμ.Bedload_Cutoff);

                m_model.SedZLJ = SedZLJμ;


                // The bed map is initialized before it is read, so the reader fills an array of
                // the right size.
                if (SedBed.ISBEDMAP > 0)
                {
                    SedBed.Initialize_BedMap();
                    SedIO.ReadFromFileBedMap(strPath, "bedmap.inp", ref SedBed.BedMap);
                }

            }
            else
            {
                //SedZLJ not in use.
                SedIO.ReadFromFiles(model, strPath, diag);
            }


            // The initial-condition flag is set when either water-column file exists in the
            // folder, even if it is not read later.
            if (!string.IsNullOrEmpty(strPath) && (File.Exists(Path.Combine(strPath, "sedw.inp")) || File.Exists(Path.Combine(strPath, "sndw.inp"))))
            {
                SetICFlag(1);
            }

            // IC is sized to NSXD classes here, because the reads below write into class ranges
            // starting at 0 and at NSED.
            ArrayResize.Resize3D(ref IC, m_model.NSXD, m_model.Grid.LC, m_model.Grid.KC);

            // The series count from the input is only an expected number. Afterwards it is
            // replaced by the number of series actually loaded, and a console warning is printed
            // when the two differ.
            if (m_model.NCSER[6] > 0)
                BCSeriesData.ReadFromFile(m_model.SDSER, DataSeriesType.Cohesive, m_model.Grid.KC, m_model.NSED, strPath, diag, model.NCSER[6]);

            if (m_model.NCSER[6] != m_model.SDSER.Count)
            {
                m_model.NCSER[6] = m_model.SDSER.Count;
                Console.WriteLine(@"Warning!  NCSER6 entered on Card 22 does not match number of series in SDSER.  Resetting to SDSER: {0}", m_model.NCSER[6]);
            }
            // Cohesive concentrations fill classes 0 to NSED-1. The non-cohesive read below starts
            // at offset NSED.
            if (m_model.IsCohesiveOn)
                ReadFromFileIC(strPath, "sedw.inp", ref IC, m_model.Grid.KC, 0, m_model.NSED, diag);

            if (m_model.NCSER[7] > 0)
                BCSeriesData.ReadFromFile(m_model.SNSER, DataSeriesType.NonCohesive, m_model.Grid.KC, m_model.NSND, strPath, diag, model.NCSER[7]);

            if (m_model.NCSER[7] != m_model.SNSER.Count)
            {
                m_model.NCSER[7] = m_model.SNSER.Count;
                Console.WriteLine(@"Warning!  NCSER7 entered on Card 22 does not match number of series in SNSER.  Resetting to SNSER: {0}", m_model.NCSER[7]);
            }
            if (m_model.IsNoncohesiveOn)
                ReadFromFileIC(strPath, "sndw.inp", ref IC, m_model.Grid.KC, m_model.NSED, m_model.NSND, diag);


            // Regenerate uniform sediment WC if ISEDINT is 0 or 2.
            if (model.SedORG.ISEDINT == 0 || model.SedORG.ISEDINT == 2)
            {
                // Uniform water-column values are generated after the files are read, with Open
                // and Close around the call.
                model.SedSUS.Open();
                model.SedSUS.Generate_Uniform_WC();
                model.SedSUS.Close();
            }
        }

        public void WriteIniFile(StreamWriter fo)
        {
            // Writes the same keys that ReadIniFile reads, so both must change together.
            string sstr = "MaxSize_";
            for (int i = 0; i < m_model.NSXD; i++)
                fo.WriteLine(sstr + (i + 1) + "={0}", ClassMax[i]);
            sstr = "File_7";
            fo.WriteLine(sstr + "={0}", CorePath);
            fo.WriteLine("MinWaterDepth={0}", m_model.SedimentBed.MinDepthApply);
        }

        /// <summary>
        /// Writes one line per cell of each water-level boundary group of the given type: I, J, two
        /// zeros and the direction code. EEMS85 uses 8-character columns and other formats use 5.
        /// </summary>
        public void WriteLevelBcGroup(StreamWriter fo, BoundaryType type, int iSW,InputFormat fileFormat = InputFormat.EEMS10)
        {
            foreach (var group in m_model.BcGroupLevel)
                if (group.Type == type)
                    foreach (var cell in group.Cells)
                    {                                                 
                        if (fileFormat == InputFormat.EEMS85)
                        {
                            fo.WriteLine(@" {0,8:D} {1,8:D} {2,8:D} {3,8:D} {4,8:D}", cell.IBBC, cell.JBBC, 0, 0, iSW);
                        }
                        else
                        {
                            fo.WriteLine(@" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4,5:D}", cell.IBBC, cell.JBBC, 0, 0, iSW);
                        }
                    }
        }

        /// <summary>
        /// Writes the sedblbc.inp file located in given path.
        /// </summary>
        /// <param name="strPath"></param>
        public void Write_SEDBLBC_File(string strPath, string fileName, int prec, EFDC.Constants.Enums.InputFormat fileFormat = EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            // The direction code is 1 for east-west and 2 for north-south exiting flow. It is set
            // for each structure cell and then fixed for each open boundary side.
            var iSW = 0;
            try
            {
                using (var fo = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                  
                    // Both headers end with the same count: flow-control structures plus
                    // open-boundary cells on all four sides.
                    if (fileFormat == EFDC.Constants.Enums.InputFormat.EEMS85)
                    {
                        fo.WriteLine(@"* SEDBLBC.INP FILE, IN FREE FORMAT ACROSS LINE");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*    IDIR:  1 - EAST/WEST EXITING FLOW");
                        fo.WriteLine(@"*           2 - NORTH/SOUTH EXITING FLOW");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"*  IQCTLU   JQCTLU   JQCTLD   JQCTLD   IDIR");
                        fo.WriteLine(@"*");
                        fo.WriteLine(@"{0,2:D}", m_model.NQCTL + m_model.NPBS + m_model.NPBE + m_model.NPBW + m_model.NPBN);
                    }
                    else
                    {
                        fo.WriteLine(@"*  {0} - SEDIMENT DATA - Version: {1}", "sedblbc.inp", EFDC_Data.Version);
                        fo.WriteLine(@"*  Project: " + m_model.ProjectTitle);
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"*  FREE FORMAT ACROSS LINE");
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"*     IDIR:  1 - EAST/WEST EXITING FLOW");
                        fo.WriteLine(@"*            2 - NORTH/SOUTH EXITING FLOW");
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"*  IQCTLU   JQCTLU   JQCTLD   JQCTLD   IDIR");
                        fo.WriteLine(@"* ");
                        fo.WriteLine(@"{0,6:D}", m_model.NQCTL + m_model.NPBS + m_model.NPBE + m_model.NPBW + m_model.NPBN);
                    }


                    // With no flow sources and nothing counted, only the header and count are written.
                    if (m_model.NQSIJ < 1 && m_model.NQCTL + m_model.NPBS + m_model.NPBE + m_model.NPBW + m_model.NPBN < 1)
                        return;

                    // Structures
                    foreach (var group in m_model.BcGroupStruct)
                    {
                        // Loop over cells in boundary group
                        foreach (var sCell in group.Cells)
                        {
                            var uCell = m_model.Grid.Cell(sCell.IQCTLU, sCell.JQCTLU); // U cell
                            // Structure cells whose upstream cell is missing or inactive are
                            // skipped, and no line is written for them.
                            if (uCell == (Cell) null || !uCell.IsActive)
                                continue;

                            // Affected cells
                            Cell eastCell = uCell.East, westCell = uCell.West, northCell = uCell.North, southCell = uCell.South;

                            // Eliminate neighbors cells that are part of the group
                            foreach (var sCellOther in group.Cells)
                            {
                                // Neighbours that are themselves upstream cells of the same
                                // structure group are removed, so a multi-cell structure is not
                                // seen as open across its own width.
                                if (sCellOther.ID == sCell.ID)
                                    continue;

                                if (eastCell != (Cell) null && eastCell.ID == m_model.Grid.Cell(sCellOther.IQCTLU, sCellOther.JQCTLU).ID)
                                    eastCell = null;
                                if (westCell != (Cell) null && westCell.ID == m_model.Grid.Cell(sCellOther.IQCTLU, sCellOther.JQCTLU).ID)
                                    westCell = null;
                                if (northCell != (Cell) null && northCell.ID == m_model.Grid.Cell(sCellOther.IQCTLU, sCellOther.JQCTLU).ID)
                                    northCell = null;
                                if (southCell != (Cell) null && southCell.ID == m_model.Grid.Cell(sCellOther.IQCTLU, sCellOther.JQCTLU).ID)
                                    southCell = null;
                            }

                            // Refine for masked cells
                            if (uCell.Masks == 1) westCell = null;
                            // Mask value 1 removes the west neighbour of a cell and mask value 2
                            // its south neighbour. That is why the east and north neighbours are
                            // checked through their own masks.
                            if (uCell.Masks == 2) southCell = null;
                            if (eastCell != (Cell) null && eastCell.Masks == 1) eastCell = null;
                            if (westCell != (Cell) null && westCell.Masks == 1) westCell = null;
                            if (northCell != (Cell) null && northCell.Masks == 2) northCell = null;
                            if (southCell != (Cell) null && southCell.Masks == 2) southCell = null;

                            // East-west is chosen only when an east or west neighbour remains and
                            // both north and south are gone. For example, a structure cell between
                            // land to the north and south gives 1. Any remaining north or south
                            // neighbour gives 2.
                            if ((eastCell != (Cell) null || westCell != (Cell) null) && southCell == (Cell) null &&
                                northCell == (Cell) null)
                                iSW = 1; // E-W
                            else
                                iSW = 2; // N-S

                            // Write line
                           fo.WriteLine(@" {0,7:D} {1,7:D} {2,7:D} {3,7:D} {4,7:D}", sCell.IQCTLU, sCell.JQCTLU, sCell.IQCTLD, sCell.JQCTLD, iSW);
                        }
                    }

                    // Write out open boundaries
                    iSW = 2;
                    // South and north boundaries are written with code 2 and east and west with
                    // code 1, in the same order as the counts are summed in the header.
                    if (m_model.NPBS > 0)
                        WriteLevelBcGroup(fo, BoundaryType.South, iSW, fileFormat);
                    if (m_model.NPBN > 0)
                        WriteLevelBcGroup(fo, BoundaryType.North, iSW, fileFormat);
                    iSW = 1;

                    if (m_model.NPBE > 0)
                        WriteLevelBcGroup(fo, BoundaryType.East, iSW, fileFormat);
                    if (m_model.NPBW > 0)
                        WriteLevelBcGroup(fo, BoundaryType.West, iSW, fileFormat);
                }
            }
            catch (Exception ex)
            {
                // Write errors are reported through the shared error dialog instead of being
                // thrown.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        public void WriteSedIC_WC(string strPath, string fileName, float[][][] IC, int n0, int n1, int prec, EFDC.Constants.Enums.InputFormat fileFormat = EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            // prec sets the number of mantissa digits. With prec 5 the format is "
            // {0:0.00000E+00}", so 0.0123 is written as " 1.23000E-02".
            var ePCnt = new string('0', prec) + "E+00";
            var formatString = " {0:0." + ePCnt + "}";
            WriteToFileIC(strPath, IC, n0, n1, fileName, formatString, fileFormat);
        }

        /// <summary>
        /// Writes the SEDB and SNDB files to the given path.
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="n1">Start class</param>
        /// <param name="n2">End class</param>
        public void WriteSedIC_Bed(string strPath, string fileName, float[][][] IC, int n1, int n2, int prec, EFDC.Constants.Enums.InputFormat fileFormat = EFDC.Constants.Enums.InputFormat.EEMS10)
        {
            // Writes one block per class from n1 to n2-1 with KB layer values for each active
            // cell. IC is read as [class][cell][layer], so its first dimension must reach n2.
            int i; int j, nsc;
            var LC = m_model.Grid.LC;
            var KB = m_model.KB;
            try
            {
                var typeName = "";
                var coh = "";
                // Only the exact name "sedb.inp" gets cohesive labels. Any other name is labelled
                // as SNDB and Non-Cohesive.
                if (fileName == "sedb.inp")
                {
                    typeName = "SEDB";
                    coh = "Cohesive";
                }
                else
                {
                    typeName = "SNDB";
                    coh = "Non-Cohesive";
                }

                using (var fo = new StreamWriter(Path.Combine(strPath, fileName.ToLower())))
                {
                    var ePCnt = new string('0', prec) + "E+00";
                    var formatString = " {0:0." + ePCnt + "}";

                    for (nsc = n1; nsc < n2; nsc++)// For each sediment class, output in separate block to file.
                    {
                        // EEMS85 repeats the full header before each class. Other formats write
                        // the header once and a separator line with the class number for each
                        // block.
                        if (fileFormat == EFDC.Constants.Enums.InputFormat.EEMS85)
                        {
                            fo.WriteLine("C* {0} - IC DATA FILE - Version: {1}", fileName, EFDC_Data.Version);
                            fo.WriteLine("C* Project: " + m_model.ProjectTitle);
                            fo.WriteLine("C* ISTYP 0 - ParamVal(L, KC)");
                            fo.WriteLine("C*       1 - L, I, J, ParamVal(L, KC)");
                            fo.WriteLine("C* ISEDBU   0 - {0} is in g/m2 per layer, {0} is in mass fraction per layer", typeName);
                            fo.WriteLine("C* KBINPUT  Number of bed layers to be read");
                            fo.WriteLine("C*");
                            fo.WriteLine("C ISALTYP ISEDBU KBINPUT");
                            fo.WriteLine(" {0,8:D} {1,6:D} {2,7:D}", 1, 1, KB);
                        }
                        else
                        {
                            if (nsc == n1)
                            {
                                fo.WriteLine("C ** {0} - Sediment bed IC data file - Version: {1}", fileName, EFDC_Data.Version);
                                fo.WriteLine("C ** Project: " + m_model.ProjectTitle);
                                fo.WriteLine("C **");
                                fo.WriteLine("C ** ISALTYP:  0 - {0}(L,K,NS)", typeName);
                                fo.WriteLine("C **           1 - L, I, J, {0}(L,K,NS)", typeName);
                                fo.WriteLine("C ** ISEDBU:   0 - {0} is in g/m2 per layer", typeName);
                                fo.WriteLine("C **           1 - {0} is in mass fraction per layer", typeName);
                                fo.WriteLine("C ** KBINPUT:  Number of bed layers to be read");
                                fo.WriteLine("C **");
                                fo.WriteLine("C ISALTYP ISEDBU KBINPUT");
                            }

                            fo.WriteLine("C ****************************************************************************");
                            // ISALTYP and ISEDBU are always written as 1, so each block lists cell
                            // positions and mass fractions.
                            fo.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! {4} Class: {3}", 1, 1, KB, nsc + 1, coh);
                        }

                        // Inactive cells are left out, so the row count per block equals the
                        // number of active cells.
                        for (i = 0; i < LC; i++)
                        {
                            var cell = m_model.Grid.Cell(i + 1);
                            if (!cell.IsActive) continue;

                            fo.Write(@" {0,7:D} {1,5:D} {2,5:D}", i + 2, cell.Col, cell.Row);

                            for (j = 0; j < KB; j++)
                                fo.Write(formatString, IC[nsc][i][j]);
                            fo.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, false);
            }
        }

        /// <summary>
        /// Decides whether an initial-condition file should be written. isBed picks the bed or
        /// water-column rule for ISEDINT, and type picks the restart ISCI entry. It returns true
        /// only when the data is needed and ISEDINT asks for that part.
        /// </summary>
        private bool isWriteSED(Model model, bool isBed, int ISEDINT, int type)
        {
            SedimentBed SedBed = model.SedimentBed;
            SedOrigModule sOrg = model.SedORG;
            SedZLJModule zlj = m_model.SedZLJ;
            bool result = false;
            int noValue = 0;
            int noData = 0;

            if (!isBed) //WC
            { //1: end, 2, bed&wc
                // For the water column, ISEDINT 1 or 3 marks the values as wanted. For the bed,
                // ISEDINT 2 or 3 does.
                noValue = ISEDINT == 1 ? 1 : (ISEDINT == 3 ? 1 : 0);
            }
            else //bed is 2 is both else 3 is both bed&wc
            {
                noValue = ISEDINT == 2 ? 1 : (ISEDINT == 3 ? 1 : 0);
            }
            // Without SedZLJ, the files are needed unless a restart supplies this constituent or
            // ISLTMT is positive.
            if (SedBed.NSEDFLUME == 0) //not sedZLJ
            {
                noData = 1;
                if (model.Restart.ISRESTI >= 1 && model.Restart.ISCI[type] > 0 ||
                    model.HydroModule.ISLTMT > 0)
                {
                    noData = 0;
                }
            }
            else if (SedBed.NSEDFLUME == 3
                && zlj.IHTSTRT == 0 /*not hot start*/)
            {
                // A self-made SedZLJ bed without a hot start always needs the files, whatever
                // ISEDINT says. This branch needs SedZLJ to exist.
                noData = 1;
                noValue = 1;
            }
            else
            {
                noData = 0;
            }
            // For example, with NSEDFLUME 0, no restart and ISEDINT 1, the water-column result is
            // true and the bed result is false.
            result = noData == 1 && noValue >= 1;
            return result;
        }

        public override void WriteToFiles(Model model, string strPath, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS10)
        {
            var sedBed = m_model.SedimentBed;
            var zlj = m_model.SedZLJ;
            var sedBedIO = m_model.SedIO;
            var sOrg = model.SedORG;
            string filename = "";
            bool bvalue = false;

            // The bed decision for cohesive data, type 6, is made once. It is reused for sedb.inp
            // in both branches.
            bvalue = isWriteSED(model, true, sOrg.ISEDINT, 6);
            if (IsSedZLJ)
            {
                zlj.WriteToFiles(strPath);
                // Under SedZLJ, only a self-made bed writes bed files and cohesive fractions.
                // Non-cohesive bed fractions are not written on this path.
                if (sedBed.NSEDFLUME == 3)
                {//self-made bed
                    m_model.SedORG.ISEDBINT = 1;
                    sedBedIO.WriteToFiles(m_model, strPath, diag, fileFormat);

                    if (m_model.IsCohesiveOn && bvalue)
                        WriteSedIC_Bed(strPath, "sedb.inp", FractionIC, 0, m_model.NSED, m_prec, fileFormat);
                }
            }
            else
            {
                sedBedIO.WriteToFiles(m_model, strPath, diag, fileFormat);
                if ((m_model.NSED > 0 && m_model.IsCohesiveOn) && bvalue)
                    WriteSedIC_Bed(strPath, "sedb.inp", FractionIC, 0, m_model.NSED, m_prec, fileFormat);

                // The non-cohesive bed decision uses restart entry 7. sndb.inp takes classes NSED
                // to NSXD-1 from the same FractionIC array.
                bvalue = isWriteSED(model, true, sOrg.ISEDINT, 7);

                if ((m_model.NSND > 0 && m_model.IsNoncohesiveOn) && bvalue)
                    WriteSedIC_Bed(strPath, "sndb.inp", FractionIC, m_model.NSED, m_model.NSXD, m_prec, fileFormat);
            }

            // Water-column files are decided separately for cohesive and non-cohesive data, and
            // both take their class ranges from IC.
            bvalue = isWriteSED(model, false, sOrg.ISEDINT, 6);
            if (bvalue && m_model.IsCohesiveOn)
                WriteSedIC_WC(strPath, "sedw.inp", IC, 0, m_model.NSED, m_prec, fileFormat);

            bvalue = isWriteSED(model, false, sOrg.ISEDINT, 7);

            if (bvalue && m_model.IsNoncohesiveOn)
                WriteSedIC_WC(strPath, "sndw.inp", IC, m_model.NSED, m_model.NSXD, m_prec, fileFormat);

            filename = "sedblbc.inp";
            // The bedload boundary file is written either when sediment is on with NSEDFLUME 1 and
            // NCALC_BL above 1, or when NSEDFLUME is not 1 and NCALC_BL equals 1. Both cases read
            // SedZLJ fields.
            if ((m_model.IsSedimentOn && m_model.SedimentBed.NSEDFLUME == 1 && zlj.NCALC_BL > 1) || (m_model.SedimentBed.NSEDFLUME != 1 && zlj.NCALC_BL == 1))
            {
                Write_SEDBLBC_File(strPath, filename, m_prec, fileFormat);
            }
            if (sedBed.ISBEDMAP > 0)
            {
                // The bed map path is lower-cased before it is written.
                var fn = Path.Combine(strPath, "bedmap.inp".ToLower());
                sedBedIO.WriteToFileBedMap(fn.ToLower());
            }
        }

        #endregion

        /// <summary>
        /// Computes, for a grain of diameter d in metres, the dimensionless diameter, the critical
        /// Shields value, the critical stress as (s-1)·g·d·Shields, its square root as critical
        /// shear velocity, and a settling velocity. Example: d 0.0002 and ssg 2.65 give dStar about
        /// 5.06, Shields about 0.0496, stress about 1.6e-4 and uStar about 0.0127.
        /// </summary>
        public void SedParams(double d, double ssg, ref double critialStress, ref double criticalShields, ref double dStar, ref double uStar, ref double velSettling, double waterVisc = 0)
        {
            if (waterVisc <= 0)
                waterVisc = 0.000001;    // viscosity of water at 20 deg C.
            // h1 is the submerged gravity (s-1)·g, which is about 16.18 for quartz with s 2.65.
            double h1 = (ssg - 1) * 9.8071;
            double h2 = h1 / (waterVisc * waterVisc);
            // dStar is d·((s-1)g/ν²)^(1/3). The exponent 0.333333 is slightly below one third.
            dStar = d * Math.Pow(h2, 0.333333);
            double h3 = h1 * d;
            double h4 = Math.Sqrt(h3);
            // re is the grain Reynolds number sqrt((s-1)g·d)·d/ν. Its square equals dStar cubed,
            // which the middle settling branch relies on.
            double re = h4 * d / waterVisc;

            // With dStar zero, for example when d is 0, criticalShields keeps the value the caller
            // passed in.
            if (dStar != 0) criticalShields = ShieldsCritical(dStar);
            critialStress = h3 * criticalShields;
            uStar = Math.Sqrt(critialStress);

            // Below 0.1 mm, h4·re/18 reduces to (s-1)g·d²/(18ν), Stokes settling. From 0.1 mm to 1
            // mm the formula is 10ν/d·(sqrt(1+0.01·dStar³)-1), which gives about 0.0257 m/s for
            // the 0.2 mm example. Larger grains use 1.1·sqrt((s-1)g·d).
            if (d < 0.0001)
                velSettling = h4 * re / 18.0;
            else if (d >= 0.0001 && d < 0.001)
            {
                h2 = Math.Sqrt(1 + (0.01 * re * re)) - 1;
                velSettling = 10.0 * h4 * h2 / re;
            }
            else
                velSettling = 1.1 * h4;
        }

        /// <summary>
        /// Piecewise critical Shields value by dimensionless diameter. For example, dStar 5.06
        /// falls in the second band, giving 0.14 × 5.06^-0.64 ≈ 0.0496. A dStar of zero or less
        /// goes to the first band and divides by it.
        /// </summary>
        public static double ShieldsCritical(double DStar)
        {
            // Non-linear least square fit using equation from Julien.
            if (DStar <= 4.0)
                return 0.24 / DStar;
            if (DStar <= 10.0)
                return 0.14 * Math.Pow(DStar, -0.64);
            if (DStar <= 20.0)
                return 0.04 * Math.Pow(DStar, -0.1);
            if (DStar <= 150.0)
                return 0.013 * Math.Pow(DStar, 0.29);

            // Grains with dStar above 150 use a constant Shields value of 0.055.
            return 0.055;
        }

    }
}
