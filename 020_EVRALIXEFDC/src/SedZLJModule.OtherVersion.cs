/*
 * Reads, holds and writes SEDZLJ sediment-bed input: general settings from bed.sdf, a per-cell
 * core map from core_field.sdf, and per-core layer properties and erosion data from erate.sdf. It
 * also turns that core data into the sediment module's initial-condition arrays. ReadFromFiles
 * loads the files in a fixed order: bed.sdf sets KB, ITBM and NSICM and sizes arrays,
 * core_field.sdf sets the core count (which builds Cores) and LCORENO, and erate.sdf fills each
 * core before an optional hot start. CF_Format is shared state: core-field detection sets it,
 * erate reading borrows it and restores it, and the core-field writer picks its layout from it.
 * The KB, INCORE, ITBM and NSICM setters resize dependent arrays as a side effect.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace EVRALIX.EFDC {
    /// <summary>
    /// Keeps one model's SEDZLJ bed settings, the per-cell core map and the list of cores, and
    /// moves them between the three .sdf files and the sediment module's initial-condition arrays.
    /// </summary>
    public class SedZLJModule {
        /// <summary>
        /// Model references captured by the constructor and refreshed by ReadFromFiles; m_sed is
        /// taken only in the constructor, so the IC-filling methods rely on it having run with a
        /// sediment module present.
        /// </summary>
        protected Model m_model;
        protected SedimentModule m_sed;
        protected SedimentBed m_bed;
        protected List<SedimentClass> m_class;

        /// <summary>
        /// Backing fields for the sizing properties; the readers often assign these directly to
        /// skip the resizing setters, and ResizeArray or ResizeCores later sizes arrays from them.
        /// </summary>
        protected int m_NSXD;
        protected int m_KB;
        protected int m_NSICM;
        protected int m_ITBM;
        protected int m_CORE;

        /// <summary>
        /// Both jagged arrays are sized through Resize3D with an outer length of 1, then LC cells,
        /// then KB layers, so the outer index is 0 wherever they are sized here.
        /// </summary>
        public float[][][] SLayer;//[LC][KB]
        public float[][][] TSED;//[LC][KB]
        public float D50;
        public float DWS;
        public float TCRE;
        public float TCRSUS;
        public float KPART;
        public float DIFFCOFF;
        public bool AQEALinkage;

        public int NM_SED;
        public float ZBSKIN;
        public float TAUCONST;
        public float TACTM;
        public float WaterDens;
        public float SedDens;
        public int ISEDDT;

        public int VAR_BED;
        public int NCALC_BL;
        public int NEQUIL;
        /// <summary>
        /// Count of time steps before sediment starts; the bed.sdf layouts that carry it turn it
        /// into SedimentBed.SEDSTART.
        /// </summary>
        public long ISEDTIME;
        public long ICONSOL;
        public int IHTSTRT;
        public int IMORPH;
        public int NCOHSED;
        public int IFWAVE;
        public int ISSLOPE;
        /// <summary>
        /// Reset to 0.25 each time a VAR_BED header is met, before any value from the same record.
        /// </summary>
        public float HPMIN;
        /// <summary>
        /// Per-class value derived from D50 while reading the D50 record and used to compute each
        /// class's DWS; entries stay 0 for classes whose D50 is not above 0.
        /// </summary>
        public float[] DISTAR;

        /// <summary>
        /// Defaults to 64 whenever a ZBSKIN record is read; a value below 10 from the file is
        /// replaced by 64.
        /// </summary>
        public float Bedload_Cutoff;
        /// <summary>
        /// Read from erate.sdf in formats 0, 1 and 2, set to 1 in format 3, and written back as the
        /// first value of erate.sdf.
        /// </summary>
        public float LayerMultiplier;

        /// <summary>
        /// Arrays sized to NSICM by ResizeArray; bed.sdf records can fill them only after the ITBM
        /// record has set NSICM and sized them.
        /// </summary>
        public float[] SCND;
        public float[] TAUCRITE;
        /// <summary>
        /// Indexed [shear level, bed size class]; allocated only when NSEDFLUME is 1 and ITBM is
        /// positive.
        /// </summary>
        public float[,] ERATEND;
        /// <summary>
        /// Erosion multiplier, exponent and maximum rate per bed size class, used when NSEDFLUME is
        /// above 1; the maximum defaults to 10000 when a row omits it.
        /// </summary>
        public float[] ActDepA;
        public float[] ActDepN;
        public float[] ActDepMax;

        // field for I_Core_Id by I_Cell_Id
        // Array size is Grid.LC
        public int[] LCORENO;

        /// <summary>
        /// Shared layout code: GetFormatCoreFieldSdf sets 0 to 5 for core_field.sdf,
        /// ReadFileErateSdf borrows it for erate.sdf detection and restores the saved value, and
        /// WriteFileCoreFieldSdf writes the digit-grid layout only when it is 2.
        /// </summary>
        public int CF_Format;
        /// <summary>
        /// Indexed [KB, NSXD]; every layer receives the same row of values from bed.sdf.
        /// </summary>
        public float[,] PCONTEMP;
        public int SNL_DefaultCore;
        public string SNL_CoreICFile;
        public int SNL_CoreAssignment;
        /// <summary>
        /// Per-cell arrays handed to the grid together with the other per-cell arrays in
        /// UpdateCellIndices.
        /// </summary>
        public float[][] VoidRatio; //[LC][KB]
        public float[][] Porosity; //[LC][KB]
        /// <summary>
        /// Rebuilt by ResizeCores whenever INCORE, ITBM or NSICM changes; each entry holds one
        /// core's layer thickness, densities, size fractions and erosion data.
        /// </summary>
        public SedZLJCore[] Cores;

        public int NSXD {
            get { return m_NSXD; }
            set { m_NSXD = value; }
        }
        /// <summary>
        /// Setting KB resizes SLayer and TSED to the new value, whereas ResizeArray sizes them from
        /// the model's KB instead.
        /// </summary>
        public int KB {
            get { return m_KB; }
            set {
                m_KB = value;
                ArrayResize.Resize3D(ref SLayer, 1, m_model.Grid.LC, m_KB);
                ArrayResize.Resize3D(ref TSED, 1, m_model.Grid.LC, m_KB);
            }
        }

        protected string ErrorMessage = "";
        /// <summary>
        /// Reset to 1 whenever a VAR_BED record is read, before any value from that record.
        /// </summary>
        public float MAXDEPLIMIT = 1f;
        public float m_Units = 1f;

        /// <summary>
        /// INCORE shares m_CORE; setting it rebuilds Cores with the current m_KB, m_NSXD and
        /// m_ITBM, so those must already hold their final values, which is why bed.sdf has to be
        /// read before core_field.sdf.
        /// </summary>
        public int INCORE {
            get { return m_CORE; }
            set {
                m_CORE = value;
                ResizeCores(ref Cores, m_CORE, m_KB, m_NSXD, m_ITBM);
            }
        }
        /// <summary>
        /// Setting ITBM or NSICM runs ResizeArray, which can also rebuild Cores.
        /// </summary>
        public int ITBM {
            get { return m_ITBM; }
            set {
                m_ITBM = value;
                ResizeArray();
            }
        }
        public int NSICM {
            get { return m_NSICM; }
            set {
                m_NSICM = value;
                ResizeArray();
            }
        }

        /// <summary>
        /// Builds a new array of m_CORE cores: entries below the old length are resized in place
        /// and kept, later ones are created with IDs Core_n counted from 1, and any surplus is
        /// dropped. For example, two existing cores and m_CORE = 4 keep both and add Core_3 and
        /// Core_4, while m_CORE = 1 keeps only the first. A negative count leaves the array as it
        /// was, and zero gives an empty array.
        /// </summary>
        public static void ResizeCores(ref SedZLJCore[] Cores, int m_CORE, int m_KB, int m_NSXD, int m_ITBM) {
            int core = (Cores == null) ? 0 : Cores.Length;
            List<SedZLJCore> cores = new List<SedZLJCore>();
            if (m_CORE >= 0) {
                for (int c = 0; c < m_CORE; c++) {
                    // The new-core branch is taken only for positions past the old length, so the
                    // else branch indexes only entries that already exist.
                    if (m_CORE > core && c >= core) {
                        SedZLJCore cr = new SedZLJCore(m_KB, m_NSXD, m_ITBM);
                        cr.ID = "Core_" + (c + 1).ToString();
                        cores.Add(cr);
                    }
                    else {
                        Cores[c].ResizeArray(m_KB, m_NSXD, m_ITBM);
                        cores.Add(Cores[c]);
                    }
                }
                Cores = cores.ToArray();
            }
        }

        /// <summary>
        /// Sizes SLayer and TSED from the model's KB, then, only when NSICM is positive, the
        /// per-size-class arrays. In NSEDFLUME mode 1 with ITBM positive it sizes ERATEND and gives
        /// each core ITBM rate columns; in every other mode the cores get a single column. It reads
        /// m_bed, so the model's SedimentBed must be captured first.
        /// </summary>
        public void ResizeArray() {
            ArrayResize.Resize3D(ref SLayer, 1, m_model.Grid.LC, m_model.KB);
            ArrayResize.Resize3D(ref TSED, 1, m_model.Grid.LC, m_model.KB);
            if (m_NSICM > 0) {
                ArrayResize.Resize1D(ref TAUCRITE, m_NSICM);
                ArrayResize.Resize1D(ref SCND, m_NSICM);
                ArrayResize.Resize1D(ref ActDepA, m_NSICM);
                ArrayResize.Resize1D(ref ActDepN, m_NSICM);
                ArrayResize.Resize1D(ref ActDepMax, m_NSICM);
                if (m_bed.NSEDFLUME == 1) {
                    if (m_ITBM > 0) {
                        ArrayResize.Resize2D(ref ERATEND, m_ITBM, m_NSICM);
                        ResizeCores(ref Cores, m_CORE, m_KB, m_NSXD, m_ITBM);
                    }
                }
                else {
                    ResizeCores(ref Cores, m_CORE, m_KB, m_NSXD, 1);
                }
            }
        }

        private void ResizeIC(int[] cellIdx = null) {
            int LC =cellIdx==null? m_model.Grid.LC : cellIdx.Length;
        }

        /// <summary>
        /// Without a sediment module it only stores the model and returns, leaving m_sed, m_bed and
        /// all arrays unset; otherwise it copies KB and NSXD from the model and sizes arrays
        /// through ResizeArray.
        /// </summary>
        public SedZLJModule(Model model) {
            m_model = model;
            if (m_model.SedimentModule == null) { return; }
            m_sed = m_model.SedimentModule;
            m_bed = m_model.SedimentBed;
            m_class = m_model.SedimentModule.Classes;
            m_KB = model.KB;
            m_NSXD = model.NSXD;
            ResizeArray();
        }

        /// <summary>
        /// Hands every per-cell array to the grid's UpdateCellArray with zero as the fill value, so
        /// all of them are treated the same way.
        /// </summary>
        public virtual void UpdateCellIndices() {
            m_model.Grid.UpdateCellArray(ref SLayer, 0f);
            m_model.Grid.UpdateCellArray(ref TSED, 0f);

            m_model.Grid.UpdateCellArray(ref LCORENO,0);
            m_model.Grid.UpdateCellArray(ref VoidRatio, 0f);
            m_model.Grid.UpdateCellArray(ref Porosity, 0f);

        }

        /// <summary>
        /// Fills the sediment module's IC arrays from each cell's core: thickness in cm times 0.01,
        /// porosity from dry and sediment density, and class masses from thickness times dry
        /// density times 10000, split by the core's percent fractions. With cellIdx given, IC rows
        /// follow the position in that list while LCORENO is read at the listed cell. Any
        /// exception, including a cell whose core number is 0 and so indexes Cores at -1, is
        /// printed and gives false.
        /// </summary>
        private bool LoadSEDZLJ_IC(int[] cellIdx = null) {
            if (this == null || Cores == null) { return false; }
            try {
                // The shared densities come from the first core when cores exist, and otherwise
                // take the defaults 2.65 and 1.
                if (INCORE > 0 && Cores != null) {
                    WaterDens = (float)Cores[0].WaterDens;
                    SedDens = (float)Cores[0].SedDens;
                }
                else {
                    SedDens = 2.65f;
                    WaterDens = 1f;
                }
                float poros, drydensitiy;
                // before read in IC values, need to resize all arrays to [NSEDS][imx(L)][KB]
                int ncell = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                ResizeIC(cellIdx);
                for (int i = 0; i < ncell; i++) {
                    int L = cellIdx == null ? i : cellIdx[i];
                    int c = LCORENO[L] - 1;
                    // Example: LayerThick 5, DryDens 1.2 and SedDens 2.65 give ThicknessIC 0.05,
                    // porosity (2.65 − 1.2) / 2.65 ≈ 0.547, TSED0L 5 × 1.2 × 10000 = 60000, and a
                    // class at 30 percent gets fraction 0.3 and mass 18000.
                    for (int k = 0; k < m_model.KB; k++) {
                        m_sed.ThicknessIC[i][k] = 0.01f * Cores[c].LayerThick[k];
                        drydensitiy = Cores[c].DryDens[k];
                        // poros holds the core's sediment density here, not a porosity; the
                        // porosity is computed on the next line.
                        poros = Cores[c].SedDens;
                        m_sed.PorosityIC[i][k] = (poros - drydensitiy) / poros;
                        m_sed.WetDensityIC[i][k] = drydensitiy + (m_sed.PorosityIC[i][k] * Cores[c].WaterDens * 1000);
                        float TSED0L = Cores[c].LayerThick[k] * drydensitiy * 10000f;
                        for (int n = 0; n < m_model.NSXD; n++) {
                            m_sed.FractionIC[n][i][k] = Cores[c].MassFrac[k, n] / 100f;
                            m_sed.MassIC[n][i][k] = TSED0L * m_sed.FractionIC[n][i][k];
                        }
                    }
                }
                return true;
            }
            catch (Exception e) {
                System.Console.WriteLine($"{Constants.ErrorPrefix}Failed to load SEDZLJ_IC. {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Reads in a required order: bed.sdf sets KB, ITBM and NSICM and sizes arrays;
        /// core_field.sdf sets the core count, which builds Cores, and fills LCORENO; erate.sdf
        /// then fills those cores. ReadFileBedSdf clears IHTSTRT whenever the model's ISRESTI is 0,
        /// so the hot-start branch runs only when ISRESTI is nonzero and ICONTINUE is 0, and it
        /// relies on the constructor having set m_sed.
        /// </summary>
        public void ReadFromFiles(Model model, string filePath, IODiagnostic diag) {
            m_model = model;
            m_bed = m_model.SedimentBed;
            m_class = m_model.SedimentModule.Classes;
            m_KB = model.KB;
            m_NSXD = model.NSXD;

            diag.Text = "Reading bed.sdf";
            ReadFileBedSdf(filePath);
            diag.Text = "Reading core_field.sdf";
            ReadFileCoreFieldSdf(filePath);
            diag.Text = "Reading erate.sdf";
            ReadFileErateSdf(filePath);
            if (IHTSTRT > 0 && m_model.Restart.ICONTINUE == 0) {
                diag.Text = "Reading sedbed_hot.sdf";
                ReadFileSedbed_hotSdf(filePath);
                // iPos 0 skips filling from cores and only derives top layers, masses and void
                // ratios from the hot-start values just read.
                SetSEDZLJ_EE_Bed(0, false);
            }
        }

        /// <summary>
        /// Scans bed.sdf line by line for keyword headers; each matched header consumes the
        /// following line, or lines, as its values through ReadLine. A missing file returns
        /// silently, and any exception is reported through ShowReadWriteFileError. The header
        /// groups are separate if statements, so a line matching keywords from two groups reads a
        /// value line for each.
        /// </summary>
        public void ReadFileBedSdf(string filePath) {
            string fileName = Path.Combine(filePath, "bed.sdf");
            if (!File.Exists(fileName)) { return; }
            string line;
            string err = "Error: Invalid file format bed.sdf. Line #{0} {1}";
            try {
                string[] words;
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    // The KB found in the file is never kept: after each VAR_BED record m_KB is
                    // put back to this entry value.
                    int KBPrevious = m_KB;
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine();
                        // Only headers starting with # are upper-cased, so keywords on other lines
                        // match only when they are already in capitals.
                        if (line.StartsWith("#")) {
                            line = line.ToUpper();
                        }
                        // The four VAR_BED layouts are told apart by further keywords in the
                        // header, tested from the most specific; NEQUIL, MAXDEPLIMIT, IHTSTRT and
                        // HPMIN get defaults first, so a layout lacking a field leaves its
                        // default.
                        if (line.Contains("VAR_BED")) {
                            NEQUIL = 0;
                            MAXDEPLIMIT = 1f;
                            IHTSTRT = 0;
                            HPMIN = 0.25f;
                            if (line.Contains("SEDSTART") && line.Contains("HPMIN")) {
                                words = ReadLine(sr);
                                // "VAR_BED  LAYMAX BEDLOAD SEDSTEP SEDSTART ISTART IMORPH MAXDEPLIM IHPMIN : [written by EVRALIX's EE8.2 or higher]"
                                if (words.Length > 9) {
                                    // TryParse writes 0 into its target when a field cannot be
                                    // parsed, so a bad field zeroes the setting rather than
                                    // keeping its earlier value.
                                    int.TryParse(words[0], out VAR_BED);
                                    int.TryParse(words[1], out m_KB);
                                    int.TryParse(words[2], out NCALC_BL);
                                    double.TryParse(words[3], out m_model.SedimentBed.SEDSTEP);
                                    double.TryParse(words[4], out m_model.SedimentBed.SEDSTART);
                                    int.TryParse(words[5], out IHTSTRT);
                                    int.TryParse(words[6], out IMORPH);
                                    int.TryParse(words[7], out IFWAVE);
                                    float.TryParse(words[8], out MAXDEPLIMIT);
                                    float.TryParse(words[9], out HPMIN);
                                } else {
                                    Console.WriteLine(err, 2, "");
                                }
                            }else if (line.Contains("MAXDEPLIM") && line.Contains("HPMIN")) {
                                words = ReadLine(sr);
                                // "VAR_BED  LAYMAX BEDLOAD ICALC ISEDEQ ISTART IMORPH MAXDEPLIM IHPMIN : [written by EVRALIX's EE7.912 or higher]"
                                if (words.Length > 9) {
                                    int.TryParse(words[0], out VAR_BED);
                                    int.TryParse(words[1], out m_KB);
                                    int.TryParse(words[2], out NCALC_BL);
                                    int.TryParse(words[3], out ISEDDT);
                                    long.TryParse(words[4], out ISEDTIME);
                                    int.TryParse(words[5], out IHTSTRT);
                                    int.TryParse(words[6], out IMORPH);
                                    int.TryParse(words[7], out IFWAVE);
                                    float.TryParse(words[8], out MAXDEPLIMIT);
                                    float.TryParse(words[9], out HPMIN);
                                } else {
                                    Console.WriteLine(err, 2, "");
                                }
                                // These layouts store a start step count instead of times: the
                                // ISEDDT read above is overwritten with 1, SEDSTART becomes TBEGIN
                                // plus ISEDTIME steps of TREF / NTSPTC seconds divided by 86400,
                                // and SEDSTEP becomes one such step. With TREF 86400 and NTSPTC
                                // 8640 a step is 10, so ISEDTIME 360 spans 3600 seconds before
                                // that division.
                                ISEDDT = 1;
                                m_model.SedimentBed.SEDSTART = m_model.Timing.TBEGIN + (ISEDTIME * (m_model.Timing.TREF / m_model.Timing.NTSPTC)) / 86400;
                                m_model.SedimentBed.SEDSTEP = ISEDDT * (m_model.Timing.TREF / m_model.Timing.NTSPTC);
                            } else if (line.Contains("MAXDEPLIM")) {
                                words = ReadLine(sr);
                                // "VAR_BED LAYMAX   BEDLOAD      NEQUIL    MAXDEPLIM   HSTART    :  [written by EVRALIX's EE ver 1.62N or higher]"
                                if (words.Length > 7) {
                                    // The columns here run in a different order from the other
                                    // layouts: bedload flag second, NEQUIL third, KB fourth and
                                    // ISEDTIME fifth.
                                    int.TryParse(words[0], out VAR_BED);
                                    int.TryParse(words[1], out NCALC_BL);
                                    int.TryParse(words[2], out NEQUIL);
                                    int.TryParse(words[3], out m_KB);
                                    long.TryParse(words[4], out ISEDTIME);
                                    int.TryParse(words[5], out IMORPH);
                                    int.TryParse(words[6], out IFWAVE);
                                    float.TryParse(words[7], out MAXDEPLIMIT);
                                } else {
                                    Console.WriteLine(err, 2, "");
                                }
                                ISEDDT = 1;
                                m_model.SedimentBed.SEDSTART = m_model.Timing.TBEGIN + (ISEDTIME * (m_model.Timing.TREF / m_model.Timing.NTSPTC)) / 86400;
                                m_model.SedimentBed.SEDSTEP = ISEDDT * (m_model.Timing.TREF / m_model.Timing.NTSPTC);
                            } else if (line.Contains("ICONSOL")) {
                                words = ReadLine(sr);
                                // "VAR_BED  ISEDDT1  LAYMAX   ICALC    ISTART   KBT              ICONSOL IMORPH IFWAVE      ICONSOL"
                                if (words.Length > 9) {
                                    // In the ICONSOL layout ISEDDT comes second, IHTSTRT fourth
                                    // and KB fifth, and the tenth field fills ICONSOL.
                                    int.TryParse(words[0], out VAR_BED);
                                    int.TryParse(words[1], out ISEDDT);
                                    int.TryParse(words[2], out NCALC_BL);
                                    int.TryParse(words[3], out IHTSTRT);
                                    int.TryParse(words[4], out m_KB);
                                    long.TryParse(words[5], out ISEDTIME);
                                    int.TryParse(words[6], out NCOHSED);
                                    int.TryParse(words[7], out IMORPH);
                                    int.TryParse(words[8], out IFWAVE);
                                    long.TryParse(words[9], out ICONSOL);
                                } else {
                                    Console.WriteLine(err, 2, "");
                                }
                                ISEDDT = 1;
                                m_model.SedimentBed.SEDSTART = m_model.Timing.TBEGIN + (ISEDTIME * (m_model.Timing.TREF / m_model.Timing.NTSPTC)) / 86400;
                                m_model.SedimentBed.SEDSTEP = ISEDDT * (m_model.Timing.TREF / m_model.Timing.NTSPTC);
                            }
                            // KB must not be bigger than KC, i.e. Number of Grid Layers
                            if (m_KB != KBPrevious) { m_KB = KBPrevious; }
                            // IMORPH is copied into SedimentBed after every VAR_BED record,
                            // whichever layout supplied it.
                            m_model.SedimentBed.IMORPH = IMORPH;
                        }

                        // The NM_SED variant reads ITBM, NM_SED and an optional NSICM; the plain
                        // variant reads ITBM and NSICM. Both write the backing fields directly, so
                        // sizing happens in the ResizeArray call below.
                        if (line.Contains("ITBM")) {
                            if (line.Contains("NM_SED")) {
                                words = ReadLine(sr);
                                if (words.Length >= 2) {
                                    int.TryParse(words[0], out m_ITBM);
                                    int.TryParse(words[1], out NM_SED);
                                    if (words.Length > 2) { int.TryParse(words[2], out m_NSICM); }
                                    // Assigning through the property resizes at once; NSICM falls
                                    // back to NM_SED when the file gave 0 or left it out.
                                    if (NSICM == 0) { NSICM = NM_SED; }
                                }
                            } else {
                                words = ReadLine(sr);
                                if (words.Length > 1) {
                                    int.TryParse(words[0], out m_ITBM);
                                    int.TryParse(words[1], out m_NSICM);
                                }
                            }
                            // With no bed size classes and NSEDFLUME below 2, SEDZLJ is switched
                            // off and the rest of bed.sdf is not read.
                            if (m_model.SedimentBed.NSEDFLUME < 2 && NSICM < 1) {
                                Console.WriteLine("No SEDFlume data loaded.  Check BED.SDF file Format.  Deactivating SEDZLJ");
                                m_model.SedimentBed.NSEDFLUME = 0;
                                return;
                            }
                            ResizeArray();
                        } else if (line.Contains("ZBSKIN")) {
                            // Example: a BEDLOAD record with cutoff 5 ends as 64, and the
                            // three-value record always leaves 64.
                            Bedload_Cutoff = 64;
                            if (line.Contains("BEDLOAD")) {
                                words = ReadLine(sr);
                                if (words.Length > 3) {
                                    float.TryParse(words[0], out ZBSKIN);
                                    float.TryParse(words[1], out TAUCONST);
                                    int.TryParse(words[2], out ISSLOPE);
                                    float.TryParse(words[3], out Bedload_Cutoff);
                                }
                                if (Bedload_Cutoff < 10) Bedload_Cutoff = 64;
                            }else {
                                words = ReadLine(sr);
                                if (words.Length > 2) {
                                    float.TryParse(words[0], out ZBSKIN);
                                    float.TryParse(words[1], out TAUCONST);
                                    int.TryParse(words[2], out ISSLOPE);
                                }
                            }
                        }
                        else if (line.Contains("D50")) {
                            words = ReadLine(sr);
                            // At least NSXD values are required; extra values are ignored, and a
                            // shorter row leaves every class unchanged and prints a message.
                            if (words.Length >= m_NSXD) {
                                for (int i = 0; i < m_NSXD; i++) {
                                    // SEDDIA is kept equal to D50 for every class read.
                                    float.TryParse(words[i], out m_class[i].D50); m_class[i].SEDDIA = m_class[i].D50;
                                }
                                // Densities are reset to 2.65 and 1 for the settling computation;
                                // erate.sdf may replace them later.
                                SedDens = 2.65f;
                                WaterDens = 1f;
                                DISTAR = new float[m_NSXD];
                                for (int i = 0; i < m_NSXD; i++) {
                                    if (m_class[i].D50 > 0) {
                                        // DISTAR scales D50 divided by 10000 by a cube root of the
                                        // density terms, and DWS follows from it, rounded to four
                                        // places. Example: D50 100 gives DISTAR ≈ 2.53, so DWS = 1
                                        // × (√(25 + 1.2 × 6.39) − 5)^1.5 ≈ 0.716^1.5 ≈ 0.606.
                                        DISTAR[i] = (float)(m_class[i].D50 / 10000 * Math.Pow((SedDens / WaterDens - 1) * 980 / Math.Pow(0.01, 2), 1f / 3));
                                        double val = 0.01 / (m_class[i].D50 * 0.0001) * Math.Pow(Math.Sqrt(25 + 1.2 * Math.Pow(DISTAR[i], 2)) - 5, 1.5);
                                        m_class[i].DWS = (float)Math.Round(val, 4);
                                    }
                                }
                            } else {
                                Console.WriteLine(err, 8, "Missing D50 of sediment classes.");
                            }
                        }
                        else if (line.Contains("TCRE") || line.Contains("TAUCRS")) {
                            words = ReadLine(sr);
                            if (words.Length >= m_NSXD) {
                                for (int i = 0; i < m_NSXD; i++) { float.TryParse(words[i], out m_class[i].TCRE); }
                            } else {
                                Console.WriteLine(err, 10, "Missing Critical Shear for Erosion.");
                            }
                        }
                        else if (line.Contains("TCRSUS") || line.Contains("TCRDPS")) {
                            words = ReadLine(sr);
                            if (words.Length >= m_NSXD) {
                                for (int i = 0; i < m_NSXD; i++) { float.TryParse(words[i], out m_class[i].TCRSUS); }
                            } else {
                                Console.WriteLine(err, 12, "Missing Critical Shear for Suspension.");
                            }
                        }
                        else if (line.Contains("SPECIFIC GRAVITY")) {
                            words = ReadLine(sr);
                            if (words.Length >= m_NSXD) {
                                for (int i = 0; i < m_NSXD; i++) { double.TryParse(words[i], out m_class[i].SSG); }
                            } else {
                                Console.WriteLine(err, 14, "Missing Specific gravity.");
                            }
                        }
                        else if (line.Contains("DWS") || line.Contains("SETTLING")) {
                            words = ReadLine(sr);
                            // Unlike the other per-class records, a short settling row is accepted
                            // and fills only the classes it covers; when it follows the D50
                            // record, it overrides the DWS computed there.
                            int imx = Math.Min(words.Length, m_NSXD);
                            for (int i = 0; i < imx; i++) { float.TryParse(words[i], out m_class[i].DWS); }
                            // Convert DWS settling velocity to cm/s if values are in mm/s
                            if (line.Contains("MM/S")) {
                                for (int i = 0; i < imx; i++) { m_class[i].DWS = m_class[i].DWS / 10; }
                            }
                        }
                        // These records are read only in NSEDFLUME mode 2; the KPART and DIFFCOFF
                        // rows are consumed so they are not scanned as headers.
                        if (m_model.SedimentBed.NSEDFLUME == 2) { 
                            if (line.Contains("KPART")) {
                                words = ReadLine(sr);
                                if (words.Length >= m_NSXD) { 
                                    for (int i = 0; i < m_NSXD; i++) { 
                                    }
                                }
                            }
                            if (line.Contains("DIFFCOFF")) {
                                words = ReadLine(sr);
                                if (words.Length >= m_NSXD){
                                    for (int i = 0; i < m_NSXD; i++) { 
                                    }
                                }
                            }
                            if (line.Contains("PCONTEMP")) {
                                words = ReadLine(sr);
                                if (words.Length >= m_NSXD){
                                    // A single row fills every layer: with KB 3 and NSXD 2, the
                                    // values a b give PCONTEMP rows [a b], [a b], [a b]. KB here
                                    // is the value restored after the VAR_BED record.
                                    PCONTEMP = new float[m_KB, m_NSXD];
                                    for (int k = 0; k < m_KB; k++) {
                                        for (int i = 0; i < m_NSXD; i++) { float.TryParse(words[i], out PCONTEMP[k, i]); }
                                    }
                                }
                            }
                        }
                        // Sediment Beds are Defined Layer by Layer instead of all together
                        if (line.Contains("SCND") || line.Contains("SEDIMENT BED SIZE")) {
                            // Needs the ITBM record earlier in the file, so that SCND and TAUCRITE
                            // are already sized to NSICM.
                            words = ReadLine(sr);
                            if (words.Length >= m_NSICM) {
                                for (int i = 0; i < m_NSICM; i++) { float.TryParse(words[i], out SCND[i]); }
                            } else {
                                Console.WriteLine(err, 16, "Missing Sediment Bed Size.");
                            }
                        } else if (line.Contains("TAUCRITE") || ((line.Contains("CRITICAL SHEAR")) && line.Contains("BED SURFACE"))) {
                            words = ReadLine(sr);
                            if (words.Length >= m_NSICM) { 
                                for (int i = 0; i < m_NSICM; i++) { float.TryParse(words[i], out TAUCRITE[i]); }
                            } else {
                                Console.WriteLine(err, 14, "Missing Critical Shear for Erosion of Bed Surface.");
                            }
                        } else if (line.Contains("ERATEND") || line.Contains("EROSION RATES")) {
                            // Mode 1 reads NSICM rows of ITBM rates, with column k going to
                            // ERATEND[k, i]. Higher modes read NSICM rows of A, N and an optional
                            // maximum, which is read only when the row has more than three tokens
                            // and the third is not !: 0.001 2 50 ! 100 gives 50, while 0.001 2 !
                            // 100 keeps 10000.
                            if (m_bed.NSEDFLUME == 1) {
                                for (int i = 0; i < m_NSICM; i++) {
                                    words = ReadLine(sr);
                                    if (words.Length >= m_ITBM) {
                                        for (int k = 0; k < m_ITBM; k++) { float.TryParse(words[k], out ERATEND[k, i]); }
                                    } else {
                                        Console.WriteLine(err, 16 + i, "Missing Erosion rates for active and deposited Layers.");
                                    }
                                }
                            } else if (m_bed.NSEDFLUME > 1) {
                                for (int i = 0; i < m_NSICM; i++) {
                                    words = ReadLine(sr);
                                    if (words.Length >= 2) {
                                        float.TryParse(words[0], out ActDepA[i]);
                                        float.TryParse(words[1], out ActDepN[i]);
                                        ActDepMax[i] = 10000f;
                                        if (words.Length > 3 && words[2] != "!") {
                                            float.TryParse(words[2], out ActDepMax[i]);
                                        }
                                    } else {
                                        Console.WriteLine(err, 16 + i, "Missing Erosion rates for active and deposited Layers.");
                                    }
                                }
                            }
                        } else if (line.Contains("DTHICK")) {
                            words = ReadLine(sr);
                        } else if (line.Contains("DBINF")) {
                            words = ReadLine(sr);
                        } else if (line.Contains("DCONR")) {
                            words = ReadLine(sr);
                        } else if (line.Contains("TAUSURF")) {
                            words = ReadLine(sr);
                        }
                        // Runs after every line, so IHTSTRT is cleared whenever the model's
                        // ISRESTI is 0, whatever the file said.
                        if (m_model.Restart.ISRESTI==0) {
                            m_model.SedZLJ.IHTSTRT=0;
                        }
                    }
                }
            } catch (Exception ee) {
                CommonLib.ShowReadWriteFileError(fileName, ee, true);
            }
        }

        /// <summary>
        /// Only the first line decides the path, since every branch returns after it. A comment
        /// first line naming EVRALIX gives format 3 and takes the core count from the fourth line.
        /// Otherwise the first token is the core count and up to 20 further lines are sampled: a
        /// comment followed by a line of three or more tokens gives 2, and 20 lines of three or
        /// more tokens with no comment give 5. Exceptions, including an empty first line, go to
        /// ShowReadWriteFileError.
        /// </summary>
        public void GetFormatCoreFieldSdf(string fileName) {
            try {
                string line;
                string[] words;
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine();
                        words = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        if (line.StartsWith("C") || line.StartsWith("#") || line.StartsWith("*")) { // Comment line
                            if (line.ToUpper().Contains("EVRALIX")) {
                                CF_Format = 3; // core_field.sdf file
                                line = sr.ReadLine();
                                line = sr.ReadLine();
                                words = ReadLine(sr);
                                int.TryParse(words[0], out m_CORE);
                                // Setting INCORE here rebuilds Cores for the new count.
                                INCORE = m_CORE;
                                return;
                            }
                        }
                        // File starts with the number of cores
                        int.TryParse(words[0], out m_CORE);
                        // Setting INCORE rebuilds Cores here as well, before the layout is known.
                        INCORE = m_CORE;
                        CF_Format = 0;
                        int ncount = 0;
                        // Read the next X lines to determine the file format.
                        for (int i = 0; i < 20; i++) {
                            if (sr.EndOfStream) break;
                            line = sr.ReadLine();
                            words = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                            if (line.StartsWith("C") || line.StartsWith("#") || line.StartsWith("*")) {
                                CF_Format = 1;
                                // Skip the comment lines
                                continue;
                            }
                            // within the first 20 lines, means a matrix made of 20 X1 core ID lines.
                            if (words.Length >= 3) ncount++;
                            // we found the first line the contains Core ID (the last entity on the line is the CoreID)
                            if (words.Length > 2 && CF_Format == 1) {
                                CF_Format = 2;// SNL format. 
                                break;// stop scanning 
                            }
                            // Not reachable since SNL has 2 columns 
                            if (CF_Format == 1 && words[words.Length - 1].Length < 10) {
                                if (words.Length == 3 || (words.Length == 4 && Utilities.ParseInt(words[words.Length - 1], 0) >= 1 && Utilities.ParseInt(words[words.Length - 1], 0) <= INCORE)) {
                                    CF_Format = words.Length == 3 ? 3 : 4;
                                    break;
                                }
                            }
                        }
                        // If all 20 lines contains 3 col then is EVRALIX format
                        if (CF_Format == 0 && ncount == 20) { CF_Format = 5; }
                        return;
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Builds LCORENO, one 1-based core number per cell, from core_field.sdf when VAR_BED is 1,
        /// or gives every cell core 1 otherwise. The detected layout picks the parser. Afterwards,
        /// any number outside 1 to INCORE is printed and replaced by 0.
        /// </summary>
        public void ReadFileCoreFieldSdf(string filePath) {
            string line;
            string fileName = Path.Combine(filePath, "core_field.sdf");
            LCORENO = new int[m_model.Grid.LC];
            // Define cores in each cell
            if (VAR_BED == 1) {
                GetFormatCoreFieldSdf(fileName);
                if (!File.Exists(fileName)) { m_model.SedimentBed.NSEDFLUME = 0; return; }
                try {
                    string[] words;
                    using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                        // A core count below 1 switches SEDZLJ off.
                        if (m_CORE < 1) {
                            m_model.SedimentBed.NSEDFLUME = 0;
                            return;
                        }
                        // CORENO(L) values > 0, No commment lines, Number of columns = IMX, Number of rows = NX
                        if (CF_Format == 0) {
                            words = ReadLine(sr);
                            // Number of Sedflume Cores
                            INCORE = Utilities.ParseInt(words[0]);
                            // The IMx is number of column
                            int index = 0;
                            for (int j = m_model.Grid.JC; j > 0; j--) {
                                index = 0;
                                do {
                                    words = ReadLine(sr);
                                    if (words != null) {
                                        for (int i = 0; i < words.Length; i++) {
                                            index++;
                                            Cell C=m_model.Grid.Cell(index,j);
                                            if (C!=null) LCORENO[C.ID-1] = Utilities.ParseInt(words[i]);
                                        }
                                    }
                                }
                                while (!sr.EndOfStream && index < m_model.Grid.IC && words != null);
                            }
                        }
                        // Line coorspond to each row, all comobined in one row
                        else if (CF_Format == 1) {
                            // Format 1 rows begin with the row number followed by a string of
                            // digits, one character per column, so each core number is a single
                            // digit. Example: 5 1121 sets columns 1 to 4 of row 5 to cores 1, 1,
                            // 2, 1. On continuation lines the digits start at the first token.
                            words = ReadLine(sr);
                            // Number of Sedflume Cores
                            INCORE = Utilities.ParseInt(words[0], INCORE);
                            int nl;
                            int j = 0;
                            int l = 0;
                            int n1 = 1;
                            // the first line is number of cores.
                            while (!sr.EndOfStream) {
                                words = ReadLine(sr);
                                int.TryParse(words[0], out nl);
                                if (nl > 1 && nl < m_model.Grid.JC) {
                                    j++;
                                    l = 0;
                                    n1 = 1;
                                    do {
                                        l = 0;
                                        for (int i = 0; i < words[n1].Length; i++) {
                                            l++;
                                            if (l > m_model.Grid.IC)
                                                break;
                                            Cell C = m_model.Grid.Cell(l, nl);
                                            if (C != null) {
                                                LCORENO[C.ID - 1] = Utilities.ParseInt(words[n1].Substring(l - 1, 1), LCORENO[C.ID - 1]);
                                            }
                                        }
                                        if (l >= m_model.Grid.IC) {
                                            break;
                                        }
                                        words = ReadLine(sr);
                                        n1 = 0;
                                    } while (!sr.EndOfStream);
                                }
                                if (j > m_model.Grid.JC || sr.EndOfStream) {
                                    break;
                                }
                            }
                        } 
                        // Each line contains the IC, JC and CORENO
                        else if (CF_Format == 3 || CF_Format == 4 || CF_Format == 5) {
                            // 0 if file format does not have i and j index (SNL format)
                            int iOffset = CF_Format == 4 ? 1 : 0;
                            // Formats 3 and 4 skip the six header lines the EVRALIX writer
                            // produces, and format 5 skips only the count line. Each later line
                            // gives I, J and a core number; positions outside 1 to IC and 1 to JC
                            // are ignored.
                            if (CF_Format != 5) { for (int l = 0; l < 6; l++) { line = sr.ReadLine(); } } else words = ReadLine(sr);
                            while (!sr.EndOfStream) {
                                words = ReadLine(sr);
                                int nl, n1;
                                int.TryParse(words[iOffset], out nl);
                                int.TryParse(words[iOffset + 1], out n1);
                                if (nl >= 1 && nl <= m_model.Grid.IC && n1 >= 1 && n1 <= m_model.Grid.JC) {
                                    Cell C = m_model.Grid.Cell(nl, n1);
                                    if (C != null) {
                                        LCORENO[C.ID-1]= Utilities.ParseInt(words[iOffset + 2], LCORENO[C.ID-1]);
                                    }
                                }
                            }
                        }
                    }
                } catch (Exception e) {
                    CommonLib.ShowReadWriteFileError(fileName, e, true);
                }
            } else {
                // Without VAR_BED 1, a single core serves the whole grid.
                INCORE = 1;
                foreach(Cell C in m_model.Grid.Cells) {
                    if (C != null) {
                        LCORENO[C.ID-1] = 1;
                    }
                }
            }
            foreach (Cell C in m_model.Grid.Cells) {
                if ((C != null) && ((LCORENO[C.ID - 1] < 1) || (LCORENO[C.ID - 1] > INCORE))) {
                    Console.WriteLine("SEDZLJ: Bad core number [" + LCORENO[C.ID - 1].ToString() + "] for L = " + C.ID.ToString());
                    LCORENO[C.ID - 1] = 0;
                }

            }
        }

        public void GetFormatErateSdf(StreamReader fi, ref bool isDry) {
            CF_Format = 1;
            isDry = false;
            string line = fi.ReadLine();
            if (String.IsNullOrEmpty(line)) { return; }
            line = line.ToUpper();
            //   Is in EVRALIX formats?
            if (line.Contains("MULTIPLIER") && line.Contains("EVRALIX'S EE")) {
                CF_Format = 0;
            } else if (line.Contains("THICKNESS")) {
                line = fi.ReadLine();
                line = fi.ReadLine();
                line = line.ToUpper();
                if (line.Contains("MULTIPLIER") || line.Contains("MULTIPLY")) {
                    CF_Format = 1;
                } else {
                    CF_Format = 2;
                }
            } else {
                int layer = 1;
                int nline = 0;
                while (!fi.EndOfStream) {
                    nline++;
                    line = fi.ReadLine().ToUpper();
                    if (line.Contains("LAYER THICKNESS")) {
                        layer = nline;
                    }
                }
                if (layer > (nline - (2 * INCORE))) CF_Format = 3;
            }
            if (m_model.SedimentBed.NSEDFLUME < 2 && CF_Format == -1) {
                Console.WriteLine("ERATE.SDF file format is Unknown!  Deactivating SEDZLJ");
                m_model.SedimentBed.NSEDFLUME = 0;
                return;
            }
        }

        /// <summary>
        /// Reads a hot-start bed: every token in the file is flattened, in order, into one array
        /// sized for the expected count, then consumed in fixed blocks. Per cell these are one
        /// integer per layer and two single values that are parsed and dropped, then wet density
        /// and layer mass per layer, then size fractions per layer and class. Bedload and toxic
        /// blocks are only counted past. A missing file clears IHTSTRT.
        /// </summary>
        public void ReadFileSedbed_hotSdf(string filePath) {
            string fileName = Path.Combine(filePath, "sedbed_hot.sdf");
            if (!File.Exists(fileName)) { Console.WriteLine("Missing SEDBED_HOT File!  Turning off IHTSTRT"); IHTSTRT = 0; return; }
            float val;
            int LC = m_model.Grid.LC;
            // Example: LC 100, KB 5 and NSXD 3 give 100 × (6 + 15 + 15) = 3600 tokens, plus LC ×
            // NSXD with bedload on and LC × NTOX more with toxics on. Slots the file does not fill
            // stay null, and TryParse on them yields 0.
            int narray = LC * (6 + 3 * m_KB + m_KB * m_NSXD);
            if (m_model.SedZLJ.NCALC_BL > 0) {
                narray += LC * m_NSXD;
                if (m_model.IsToxicsOn) {
                    narray += LC*m_model.NTOX;
                }
            }
            string[] words = new string[narray];
            int ik = 0;
            int iv = 0;
            int j = -1;
            string line;
            string[] set;
            SedimentBed D = m_model.SedimentBed;
            try {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    while (!sr.EndOfStream) {
                        line = sr.ReadLine();
                        set = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < set.Length; i++) {
                            j = j + 1;
                            words[j] = set[i];
                        }
                    }
                } 
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
            // The index restarts so the blocks are read in the order they were stored; IC rows are
            // indexed by cell position, and fractions as [class][cell][layer].
            j = -1;
            for (int i = 0; i < m_model.Grid.LC; i++) { for(int k = 0; k < m_KB; k++) { j += 1;int.TryParse(words[j], out ik); } }
            for (int i=0; i< m_model.Grid.LC; i++) { j += 1; int.TryParse(words[j], out iv); }
            for (int i=0; i < m_model.Grid.LC; i++) { j += 1; float.TryParse(words[j], out val); }
            for (int i=0; i < m_model.Grid.LC; i++) { for (int k=0; k < m_KB; k++) { j += 1; float.TryParse(words[j], out m_sed.WetDensityIC[i][k]); } }
            for (int i=0; i < m_model.Grid.LC; i++) { for (int k=0; k < m_KB; k++) { j += 1; float.TryParse(words[j], out m_sed.MassLayerIC[i][k]); } }
            for (int i = 0; i < m_model.Grid.LC; i++) {
                for (int k = 0; k < m_KB; k++) { 
                    for (int N = 0; N < m_NSXD; N++) { j += 1; float.TryParse(words[j], out m_sed.FractionIC[N][i][k]); } 
                }
            }
            if (m_model.SedZLJ.NCALC_BL > 0) { 
                for (int i=0; i<m_model.Grid.LC; i++) { 
                    for (int N=0; N< m_NSXD; N++) { j += 1; }
                } 
                if (m_model.IsToxicsOn) { 
                    for(int i=0; i< m_model.Grid.LC; i++) { 
                        for(int k=0; k<m_model.NTOX; k++) { j += 1; } 
                    }
                }
            }

        }

        /// <summary>
        /// Builds the IC bed. With iPos -1, each cell is first filled from its core (every cell
        /// from the first core when INCORE is 1), and cells without a core are reported once. Then,
        /// for any iPos, each cell's top layer is the first with a thickness of at least 1e-7,
        /// capped at KB − 1. Layers with a mass of at least 1e-9 get class masses and a void ratio
        /// from porosity; lighter layers are emptied and given the bed-wide porosity and void
        /// ratio.
        /// </summary>
        public void SetSEDZLJ_EE_Bed(int iPos, bool isErr) {
            SedimentModule S = m_model.SedimentModule;
            SedOrigModule S2 = m_model.SedORG;
            SedimentBed S3 = m_model.SedimentBed;
            // A negative SEDVDRD is replaced by the void ratio of BEDPORC: porosity 0.4 gives 0.4
            // / 0.6 ≈ 0.667.
            if (S2.SEDVDRD < 0 && S3.BEDPORC > 0) S2.SEDVDRD = S3.BEDPORC / (1 - S3.BEDPORC);

            if (iPos == -1) {
                if (INCORE > 0) {
                    WaterDens = (float)Cores[0].WaterDens;
                    SedDens = (float)Cores[0].SedDens;
                } else {
                    SedDens = 2.65f;
                    WaterDens = 1f;
                }
                SedZLJCore C = null;
                for (int L = 1; L <= m_model.Grid.LC; L++) {
                    if ((LCORENO != null && LCORENO[L - 1] > 0) || INCORE == 1) {
                        C = INCORE == 1 ? Cores[0] : Cores[LCORENO[L - 1] - 1];
                        // Example: LayerThick 2, DryDens 1.3 and SedDens 2.6 give thickness 0.02,
                        // mass 1.3 × 2 × 10000 = 26000 and porosity 0.5, so the later pass sets a
                        // void ratio of 1.
                        for (int k = 0; k < m_KB; k++) {
                            S.ThicknessIC[L - 1][k] = 0.01f * C.LayerThick[k];
                            S.WetDensityIC[L - 1][k] = (float)C.WetDens[k] * 1000;
                            S.MassLayerIC[L - 1][k] = C.DryDens[k] * C.LayerThick[k] * 10000f;
                            float poros = 1f - C.DryDens[k] / C.SedDens;
                            S.PorosityIC[L - 1][k] = poros;
                            for (int n = 0; n < m_NSXD; n++) {
                                S.FractionIC[n][L - 1][k] = 0.01f * C.MassFrac[k, n];
                            }
                        }
                    } else if (INCORE > 0 && isErr == false) {
                        Console.WriteLine("Bad core number for Cell I,J ={0},{1}", m_model.Grid.Cells[L - 1].Col, m_model.Grid.Cells[L - 1].Row);
                        isErr = true;
                    }
                }
                iPos = 0;
            }
            for (int L = 0; L < m_model.Grid.LC; L++) {
                for (int k = 0; k < m_KB; k++) {
                    // When no layer reaches the threshold, TopLayerIC keeps its earlier value and
                    // is only capped.
                    if (S.ThicknessIC[L][k] >= 1e-7) {
                        S.TopLayerIC[L] = k;
                        break;
                    }
                }
                if (S.TopLayerIC[L] > (m_KB - 1))
                    S.TopLayerIC[L] = m_KB - 1;
                for (int k = 0; k < m_KB; k++) {
                    if (S.MassLayerIC[L][k] >= 1e-9) {
                        for (int n = 0; n < m_NSXD; n++) S.MassIC[n][L][k] = S.FractionIC[n][L][k] * S.MassLayerIC[L][k];
                        // A porosity of exactly 1 would divide by zero, so the void ratio is set
                        // to 9999 instead.
                        if (S.PorosityIC[L][k] != 1) {
                            S.VoidRatioIC[L][k] = S.PorosityIC[L][k] / (1 - S.PorosityIC[L][k]);
                        }
                        else {
                            S.VoidRatioIC[L][k] = 9999f;
                        }
                    } else {
                        for (int n = 0; n < m_NSXD; n++) {
                            S.FractionIC[n][L][k] = 0.0f;
                            S.MassIC[n][L][k] = 0.0f;
                        }
                        S.PorosityIC[L][k] = ((float)S3.BEDPORC);
                        S.VoidRatioIC[L][k] = ((float)S2.SEDVDRD);
                    }
                }
            }
        }

        /// <summary>
        /// Reads erate.sdf in two passes: the first only detects the layout into CF_Format, and the
        /// second parses per-core blocks into Cores, which must already hold m_CORE entries from
        /// the core-field read. The finally block restores the core-field code saved at entry, so
        /// the core_field.sdf writer still sees it. Format 0 has the multiplier first and a
        /// thickness row per core; formats 1 and 2 share one thickness row before the multiplier;
        /// format 3 shares one after the last core.
        /// </summary>
        public void ReadFileErateSdf(string filePath) {
            string fileName = Path.Combine(filePath, "erate.sdf");
            if (!File.Exists(fileName)) { return; }
            string line;
            string err = "Error: Invalid {1} for core #{0} in erate.sdf";
            string[] words;
            // Get Variable number of Layers
            float tsed0l = 0;
            bool isDry=false;
            int coreFieldFormat = CF_Format;
            try {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    GetFormatErateSdf(sr, ref isDry);
                }
            } catch (Exception e) {
                Console.WriteLine("Error: File reading {0}: {1}", Path.GetFileName(fileName), e.Message);
                DialogService.Show(e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            try {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    if (CF_Format == 0) {
                        line = sr.ReadLine();
                        words = ReadLine(sr);
                        LayerMultiplier = Utilities.ParseFltSafe(words[0], LayerMultiplier, "");
                    } else if (CF_Format == 1 || CF_Format == 2) {
                        line = sr.ReadLine();
                        // Format 2 has one extra line per core before the shared thickness row.
                        if (CF_Format == 2) for (int L = 0; L < m_CORE; L++) line = sr.ReadLine();
                        words = ReadLine(sr);
                        if (words.Length >= m_KB) {
                            for (int k = 0; k < m_KB; k++) {
                                float.TryParse(words[k], out tsed0l);
                                for (int c = 0; c < m_CORE; c++) { Cores[c].LayerThick[k] = tsed0l; }
                            }
                        } else {
                            Console.WriteLine(err, 2, "Layer Thicknesses");
                        }
                        line = sr.ReadLine();
                        words = ReadLine(sr);
                        LayerMultiplier = Utilities.ParseFltSafe(words[0], LayerMultiplier, "");
                    } else {
                        LayerMultiplier = 1f;
                    }

                    // Each core block holds a title, critical shear per layer, thickness in format
                    // 0, a density header and row, an optional water and sediment density pair,
                    // size percentages for each layer, then erosion data.
                    for (int c = 0; c < m_CORE; c++) {
                        line = sr.ReadLine();
                        if (String.IsNullOrEmpty(line)) {
                            Console.WriteLine(String.Format("UnKnown Format file: {0}", "erate.sdf"));
                            sr.Close();
                            return;
                        }
                        // The core ID is the text between the first and second dashes of the
                        // title, so # Core 1 - A1 - Critical gives A1; a title without a dash but
                        // containing ### becomes the ID with all # removed.
                        var keys = System.Text.RegularExpressions.Regex.Split(line, "-");
                        if (keys.Length > 1) { Cores[c].ID = keys[1].Trim(); }
                        else if (line.Contains("###")) { Cores[c].ID = System.Text.RegularExpressions.Regex.Replace(line, "#", ""); }
                        words = ReadLine(sr);
                        if (words.Length >= m_KB) {
                            for (int k = 0; k < m_KB; k++) { float.TryParse(words[k], out Cores[c].TauC[k]); }
                        } else {
                            Console.WriteLine(err, c + 1, "Missing Critical Shear Stress for core: {0}", Cores[c].ID);
                        }
                        if (CF_Format == 0) {
                            line = sr.ReadLine();
                            words = ReadLine(sr);
                            if (words.Length >= m_KB) {
                                for (int k = 0; k < m_KB; k++) { float.TryParse(words[k], out Cores[c].LayerThick[k]); }
                            } else {
                                Console.WriteLine(err, c + 1, "Layer Thicknesses");
                            }
                        }
                        line = sr.ReadLine().ToUpper();
                        // A header naming DRY BULK DENSITY marks the row as dry density; otherwise
                        // the values are converted after the whole read.
                        if (line.Contains("DRY BULK DENSITY")) {
                            isDry=true;
                        }
                        words = ReadLine(sr);
                        if (words.Length >= m_KB) {
                            for (int k = 0; k < m_KB; k++) { float.TryParse(words[k], out Cores[c].DryDens[k]); }
                        }
                        else {
                            Console.WriteLine(err, c + 1, "Missing Bulk Density for core: {0}", Cores[c].ID);
                        }
                        line = sr.ReadLine().ToUpper();
                        if (CF_Format == 3) { 
                            SedDens = 2.65f;
                            WaterDens = 1f;
                        }
                        else if (line.Contains("WATER")&&line.Contains(" SED")) {
                            words = ReadLine(sr);
                            WaterDens = Utilities.ParseFltSafe(words[0], WaterDens, "");
                            SedDens =Utilities.ParseFltSafe(words[1], SedDens, "");
                            if (SedDens > 4 || SedDens < 1) SedDens = 2.65f;
                            if (WaterDens > 1.4 || WaterDens < 0.6) WaterDens = 1;
                            line = sr.ReadLine();
                        } else {
                            SedDens = 2.65f;
                            WaterDens = 1f;
                        }

                        // Cores keep the densities as read, and only the shared fields are
                        // multiplied by 1000 afterwards.
                        Cores[c].SedDens = SedDens;
                        Cores[c].WaterDens = WaterDens;
                        WaterDens *= 1000;
                        SedDens *= 1000;
                        for (int k = 0; k < m_KB; k++) {
                            float poros = 1f - Cores[c].DryDens[k] / Cores[c].SedDens;
                            Cores[c].WetDens[k] = Cores[c].DryDens[k] + poros;
                        }
                        for (int k = 0; k < m_KB; k++) {
                            words = ReadLine(sr);
                            if (words == null) { Console.WriteLine(String.Format("UnKnown Format file: {0}", "erate.sdf")); sr.Close(); return; }
                            // Each size row is read up to NSXD values; a missing line ends the
                            // read with a message.
                            for (int j = 0; j < m_NSXD && j < words.Length; j++) { float.TryParse(words[j], out Cores[c].MassFrac[k, j]); }
                        }
                        line = sr.ReadLine();
                        // Mode 1 reads ITBM pairs of lines: a shear value, then one rate per layer
                        // stored in reverse, so with KB 3 the row r0 r1 r2 fills ERate rows 2, 1,
                        // 0. Higher modes read A, N and an optional maximum per layer, following
                        // the same ! rule as bed.sdf.
                        if (m_bed.NSEDFLUME == 1) {
                            for (int i = 0; i < m_ITBM; i++) {
                                words = ReadLine(sr);
                                if (words == null) { Console.WriteLine(String.Format("UnKnown Format file: {0}", "erate.sdf")); sr.Close(); return; }
                                if (words.Length != 0) { 
                                    float.TryParse(words[0], out Cores[c].Tau[i]);
                                } else {
                                    Console.WriteLine(err, c + 1, " Shear Stress #" + (i + 1).ToString());
                                }
                                words = ReadLine(sr);
                                if (words.Length >= m_KB) {
                                    for (int k = 0; k < m_KB; k++) { float.TryParse(words[k], out Cores[c].ERate[m_KB - k - 1, i]); }
                                } else {
                                    Console.WriteLine(err, c + 1, "Initial Bed Erosion Rates at Shear #" + (i + 1).ToString());
                                }
                            }
                        } else if (m_bed.NSEDFLUME >= 2) {
                            for (int k = 0; k < m_KB; k++) {
                                words = ReadLine(sr);
                                if (words.Length > 1) {
                                    float.TryParse(words[0], out Cores[c].EA[k]);
                                    float.TryParse(words[1], out Cores[c].EN[k]);
                                    Cores[c].MaxRate[k] = 10000f;
                                    if (words.Length > 3 && words[2] != "!") { float.TryParse(words[2], out Cores[c].MaxRate[k]); }
                                }
                            }
                        }
                    }
                    // Format 3 keeps its shared thickness row after the last core block and copies
                    // it to every core.
                    if (CF_Format == 3) {
                        line = sr.ReadLine();
                        words = ReadLine(sr);
                        if (words.Length >= m_KB) {
                            for (int k = 0; k < m_KB; k++) { float.TryParse(words[k], out tsed0l); for (int c = 0; c < m_CORE; c++) { Cores[c].LayerThick[k] = tsed0l; } }
                        } else {
                            Console.WriteLine(err, 2, "Layer Thicknesses");
                        }
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            } finally {
                CF_Format = coreFieldFormat;
            }
            // Without the dry marker, the density row is taken as bulk density: it moves to
            // WetDens, and dry density is derived from it. Example: bulk 1.8 and SedDens 2.65 give
            // (1.8 − 2.65) / (1 − 2.65) ≈ 0.515, so dry density ≈ 0.485 × 2.65 ≈ 1.285.
            if(!isDry) {
                for (int c = 0; c < m_CORE; c++) {
                    for (int k = 0; k < m_KB; k++) {
                        float densityValue = (Cores[c].DryDens[k] - Cores[c].SedDens) / (1f - Cores[c].SedDens);
                        Cores[c].WetDens[k] = Cores[c].DryDens[k];
                        Cores[c].DryDens[k] = (1f - densityValue) * Cores[c].SedDens;
                    }
                }
            }
        }

        // Read Line with no blank
        private string[] ReadLine(StreamReader fi) {
            // Lines starting with * give an empty array, which fails the callers' length checks,
            // and end of file gives null; lines starting with # are split like data.
            string line = fi.ReadLine();
            if (line != null) {
                if (line.StartsWith("*")) {
                    return new string[0];
                }
                string[] words;
                words = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                return words;
            }
            return null;
        }

        /// <summary>
        /// Writes the three files in the same order they are read.
        /// </summary>
        public void WriteToFiles(string filePath) {
            WriteFileBedSdf(filePath);
            WriteFileCoreFieldSdf(filePath);
            WriteFileErateSdf(filePath);
        }

        public Dictionary<string, string> header = new Dictionary<string, string>();
        /// <summary>
        /// Writes bed.sdf in the layout whose VAR_BED header carries SEDSTART and HPMIN, so
        /// ReadFileBedSdf reads back all ten values. Each header line carries the keyword the
        /// reader searches for and is followed by its value row. KB and NSXD are refreshed from the
        /// model first.
        /// </summary>
        public void WriteFileBedSdf(string filePath) {
            m_KB = m_model.KB;
            m_NSXD = m_model.NSXD;
            if (m_class == null || m_class.Count == 0) { m_class = m_model.SedimentModule.Classes; }
            string fileName = Path.Combine(filePath, "bed.sdf");
            try {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower())) {
                    sw.WriteLine("#  VAR_BED  LAYMAX BEDLOAD SEDSTEP SEDSTART IHTSTRT  IMORPH ISWNWAVE MAXDEPLIM   HPMIN  [Written by EVRALIX's EE8.2 or higher] #");
                    sw.WriteLine("   {0,7:D} {1,7:D} {2,7:D} {3,7:G4} {4,8:G6} {5,7:D} {6,7:D} {7,8:D} {8,9:G4} {9,7:G4}",
                        VAR_BED, m_KB, NCALC_BL, m_model.SedimentBed.SEDSTEP, m_model.SedimentBed.SEDSTART, IHTSTRT, m_model.SedimentBed.IMORPH, IFWAVE, MAXDEPLIMIT, HPMIN);
                    sw.WriteLine("#      ITBM     NSICM   Array Parameters  #");
                    // The header lacks NM_SED, so the reader takes its two-value ITBM branch.
                    sw.WriteLine(" {0,10:D} {1,9:D}", ITBM, NSICM);
                    sw.WriteLine("#    ZBSKIN (>0 sets Zo in [um]) TAUCONST [dynes/cm^2] (> 0 to set constant)  ISSLOPE  BEDLOAD_CUTOFF  #");
                    // The header mentions BEDLOAD_CUTOFF, which sends the reader to its four-value
                    // branch.
                    sw.WriteLine(" {0,10} {1,30} {2,40} {3,10}", ZBSKIN, TAUCONST, ISSLOPE, Bedload_Cutoff);
                    sw.WriteLine("# D50 of Each Size Class D50(NSEDS) [um]                    #");
                    for (int i = 0; i < m_NSXD; i++) { sw.Write(" {0,9:G}", m_class[i].D50); }
                    sw.WriteLine();
                    sw.WriteLine("# Critical Shear for Erosion TCRE(NSEDS) [dynes/cm^2]       #");
                    for (int i = 0; i < m_NSXD; i++) { sw.Write(" {0,9:G}", m_class[i].TCRE); }
                    sw.WriteLine();
                    sw.WriteLine("# Critical Shear for Suspension TCRSUS(NSEDS) [dynes/cm^2]  #");
                    for (int i = 0; i < m_NSXD; i++) { sw.Write(" {0,9:G}", m_class[i].TCRSUS); }
                    sw.WriteLine();
                    sw.WriteLine("# Settling Velocities DWS(NSEDS) [cm/s] or Option if < 0    #");
                    for (int i = 0; i < m_NSXD; i++) { sw.Write(" {0,9:G}", m_class[i].DWS); }
                    sw.WriteLine();
                    sw.WriteLine("# Sediment Bed Size SCND [um]                                      #");
                    for (int i = 0; i < m_NSICM; i++) { sw.Write(" {0,9:G}", SCND[i]); }
                    sw.WriteLine();
                    sw.WriteLine("# Critical Shear for Erosion of Bed Surface TAUCRITE  [dynes/cm^2] #");
                    for (int i = 0; i < m_NSICM; i++) { sw.Write(" {0,9:G}", TAUCRITE[i]); }
                    sw.WriteLine();
                    // The erosion block follows NSEDFLUME, and each row ends with ! and the bed
                    // size. Mode 1 reading takes only the first ITBM values, and higher modes read
                    // the third number because the fourth token is !.
                    if (m_bed.NSEDFLUME == 1) {
                        sw.WriteLine("# Erosion Rates for Active and Deposited Layers ERATEND [cm/s]     #");
                        for (int i = 0; i < m_NSICM; i++) {
                            for (int k = 0; k < m_ITBM; k++) { sw.Write(" {0,9:E2}", ERATEND[k, i]); }
                            sw.WriteLine(" ! {0,5}   microns", SCND[i]);
                        }
                    } else if (m_bed.NSEDFLUME > 1) {
                        sw.WriteLine("# Erosion Rates Multiplier (A), Exponent (N) and Maximum Erosion Rate for Active and Deposited Layers    #");
                        for (int i = 0; i < m_NSICM; i++) {
                            sw.Write(" {0,14:0.000e-0} {1,14:0.000e-0} {2,14:0.000e-0}", ActDepA[i], ActDepN[i], ActDepMax[i]);
                            sw.WriteLine(" ! {0,5}   microns", SCND[i]);
                        }
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// The layout follows CF_Format as left by reading: 2 gives the digit grid, and any other
        /// value gives the I J core list.
        /// </summary>
        public void WriteFileCoreFieldSdf(string filePath) {
            string fileName = Path.Combine(filePath, "core_field.sdf");
            if (CF_Format == 2) {
                //Writing SEDFLUME core assignment file. For artificial channel model.
                WriteFileCoreFieldSdfSNL(fileName);
            } else {
                // Writing file in a X Y Core Text format.
                WriteFileCoreFieldSdfEVRALIX(fileName);
            }
        }

        /// <summary>
        /// The six header lines, with EVRALIX in the first, let GetFormatCoreFieldSdf detect format
        /// 3 and let ReadFileCoreFieldSdf skip exactly those lines. Only active cells are listed,
        /// with columns in the outer loop and rows in the inner loop.
        /// </summary>
        private void WriteFileCoreFieldSdfEVRALIX(string fileName) {
            if (LCORENO == null) return;
            try {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower())) {
                    sw.WriteLine("* SEDZLJ CORE_FIELD.SDF File    [Written by EVRALIX's EE8.2 or higher]");
                    sw.WriteLine("* ");
                    sw.WriteLine("* Number of Sedflume Cores");
                    sw.WriteLine("{0,10}", INCORE);
                    sw.WriteLine("* ");
                    sw.WriteLine("*    I     J     CORE #");
                    for (int i = 1; i <= m_model.Grid.IC; i++) {
                        for (int j = 1; j <= m_model.Grid.JC; j++) {
                            if (m_model.Grid.Cell(i, j) != null && m_model.Grid.Cell(i, j).IsActive) {
                                int L = m_model.Grid.Cell(i, j).ID - 1;
                                sw.WriteLine(" {0,5} {1,5} {2,5}", i, j, LCORENO[L]);
                            }
                        }
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// With one digit per cell there is no room for core numbers above 9, so any active cell
        /// with such a core stops the write before the file is created.
        /// </summary>
        private void WriteFileCoreFieldSdfSNL(string fileName) {
            if (LCORENO == null) return;
            try {
                    // Validation
                    for (int i = 1; i <= m_model.Grid.IC; i++) {
                        for (int j = 1; j <= m_model.Grid.JC; j++) {
                            if (m_model.Grid.Cell(i, j) != null && m_model.Grid.Cell(i, j).IsActive) {
                                int L = m_model.Grid.Cell(i, j).ID - 1;
                                if (LCORENO != null && LCORENO[L] > 9) {
                                    Console.WriteLine("Warning: One or more SEDFlume core IDs are > 9.  SNL format cannot be used.");
                                    return;
                                }
                            }
                        }
                    }
                using (StreamWriter sw = new StreamWriter(fileName.ToLower())) {
                    sw.WriteLine("{0,10}   ! Number of SEDFlume Cores", INCORE);
                    // Rows go from JC down to 1, with inactive or missing cells written as 0, and
                    // a line break follows each 120th column.
                    for (int j = m_model.Grid.JC; j > 0; j--) {
                        int i = 0;
                        while(i<m_model.Grid.IC) {
                            i++;
                            if (m_model.Grid.Cell(i, j) != null && m_model.Grid.Cell(i, j).IsActive) {
                                int L = m_model.Grid.Cell(i,j).ID;
                                int core = L==0 ? 0 : LCORENO[L - 1];
                                sw.Write(" {0}", core);
                            } else {
                                sw.Write(" {0}", 0);
                            }
                            if (i % 120 == 0) sw.WriteLine();
                        }
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Writes erate.sdf in format 0: the first header names MULTIPLIER and EVRALIX'S EE, so
        /// detection picks 0. Each core block repeats the order the reader expects: a title holding
        /// the ID between dashes, a DRY BULK DENSITY header so no bulk conversion happens on
        /// reading, and a water and sediment header that triggers reading the density pair.
        /// </summary>
        public void WriteFileErateSdf(string filePath) {
            string fileName = Path.Combine(filePath, "erate.sdf");
            
            try {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower())) {
                    sw.WriteLine("# Active Layer Thickness Multiplier  TACTM    [Written by EVRALIX's EE8.2.1 or higher] #");
                    sw.WriteLine("{0,10}", LayerMultiplier);
                    m_KB = m_model.KB;
                    m_NSXD = m_model.NSXD;

                    for (int c = 0; c < m_CORE; c++) {
                        sw.WriteLine("# Core {0,2:D} - {1} - Critical Shear Stress TAUTEMP(KB) [dynes/cm^2]  #", c + 1, Cores[c].ID);
                        for (int k = 0; k < m_KB; k++) { sw.Write(" {0,9}", Cores[c].TauC[k]); }
                        sw.WriteLine();
                        // Mode 3 changes only the header text; the values are written in every
                        // mode.
                        if (m_bed.NSEDFLUME == 3) {
                            sw.WriteLine("# Layer Thicknesses  TSED0S[KB] [cm]   NSEDFLUME=3 So Not Used #");
                        }
                        else {
                            sw.WriteLine("# Layer Thicknesses  TSED0S[KB] [cm]              #");
                        }
                        for (int k = 0; k < m_KB; k++) { sw.Write(" {0,9}", Cores[c].LayerThick[k]); }
                        sw.WriteLine();
                        if (m_bed.NSEDFLUME == 3) {
                            sw.WriteLine("# Dry Bulk Density  BDEN(KB) [g/cm^3]   NSEDFLUME=3 So Not Used #");
                        }
                        else {
                            sw.WriteLine("# Dry Bulk Density  BDEN(KB) [g/cm^3]                 #");
                        }
                        for (int k = 0; k < m_KB; k++) { sw.Write(" {0,9}", Cores[c].DryDens[k]); }
                        sw.WriteLine();
                        sw.WriteLine("# Water and Sediment Density  [g/cm^3]            #");
                        sw.WriteLine(" {0,9} {1,9}", Cores[c].WaterDens, Cores[c].SedDens);
                        if (m_bed.NSEDFLUME == 3) {
                            sw.WriteLine("# Particle Size Distribution  PNEW [percent]   NSEDFLUME=3 So Not Used #");
                        }
                        else {
                            sw.WriteLine("# Particle Size Distribution  PNEW [percent]      #");
                        }
                        for (int k = 0; k < m_KB; k++) { for (int i = 0; i < m_NSXD; i++) {sw.Write(" {0,9}", Cores[c].MassFrac[k,i]);  } sw.WriteLine(); }
                        if (m_bed.NSEDFLUME == 1) {
                            sw.WriteLine("# Initial Bed Erosion Rates  ERATETEMP(KB,ITBM) by TAULOC(ITBM)  #");
                            for (int i = 0; i < m_ITBM; i++) {
                                sw.WriteLine("{0,10}", Cores[c].Tau[i]);
                                // Rates are written in reverse layer order, matching the reversed
                                // storage used when reading.
                                for (int k = 0; k < m_KB; k++) { sw.Write(" {0,12:0.0000e-0}", Cores[c].ERate[m_KB - k - 1, i]); }
                                sw.WriteLine("  !{0,6} dynes/cm2", Cores[c].Tau[i]);
                            }
                        }
                        else {
                            sw.WriteLine("# Initial Bed Erosion Rates A and N for  E=A*tau^N  and Maximum Rate #");
                            for (int k = 0; k < m_KB; k++) {
                                sw.Write(" {0,14:0.000e-0} {1,14:0.000e-0} {2,14:0.000e-0}", Cores[c].EA[k], Cores[c].EN[k], Cores[c].MaxRate[k]);
                                sw.WriteLine(" ! Bed Layer {0,2}", k + 1);
                            }
                        }
                    }
                }
            } catch (Exception e) {
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

    }
}
