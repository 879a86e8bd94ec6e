/*
 * Holds the toxic-contaminant inputs of a model run: per-class settings in Classes, plus spatial
 * arrays for water-column and bed concentrations, organic carbon and partition coefficients. The
 * arrays are sized from m_model's grid LC and KC, its bed layer count KB and its sediment class
 * count NSXD. ReadFromFiles resizes first, then loads each input file only when the matching
 * selector or a class ISTOC value asks for it, and converts bed concentrations in place with
 * ConvertSLayTox. WriteToFiles applies the same tests and undoes the bed conversion on output.
 * Comment lines met while reading are kept in the header dictionary, which FileHeader echoes for
 * the EEMS85 format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Each ToxicClass in Classes carries one contaminant's scalar settings, while this type owns
    /// the cell-by-layer arrays built from them and the file formats that carry them.
    /// </summary>
    public class ToxicModule : WCTransportModule<ToxicClass>
    {
        /// <summary>
        /// Water-column toxic step, set by InitializeToxic to TREF / NTSPTC; TOXSTEPB receives the
        /// same value there.
        /// </summary>
        public float TOXSTEPW;
        public float TOXSTEPB;
        public int IADTOXDP;
        public int IADTOXCOR;
        public int ISTOXALL;
        public int NSTOXALL;
        /// <summary>
        /// Selector for docw.inp: ReadDOCIC reads that file only when this is 1 and some class has
        /// ISTOC 1 or 2, and WriteToFiles writes it under the same test.
        /// </summary>
        public int ISTDOCW;
        /// <summary>
        /// Water-column carbon selector: 1 uses pocw.inp when a class has ISTOC 1, and 3 uses
        /// fpocw.inp. ReadFPOCIC sets it back to 0 when fpocw.inp is absent, which then stops
        /// WriteToFiles from writing that file.
        /// </summary>
        public int ISTPOCW;
        /// <summary>
        /// Bed counterpart of ISTDOCW, gating docb.inp on read and write in the same way.
        /// </summary>
        public int ISTDOCB;
        /// <summary>
        /// Bed carbon selector: 1 uses pocb.inp, 3 uses fpocb.inp, and 4 reads focb.inp and
        /// pseudo_focb.inp into FOCB. A missing fpocb.inp resets it to 0.
        /// </summary>
        public int ISTPOCB;
        /// <summary>
        /// Constants that ReadDOCIC writes into every cell and layer of DOCW, POCW, DOCB and POCB
        /// (in that pairing) before any file is opened, so they stand wherever no file value
        /// replaces them; for docb.inp they are swapped for 0 once the file is going to be read.
        /// </summary>
        public double STDOCWC;
        public double STPOCWC;
        public double STDOCBC;
        public double STPOCBC;
        /// <summary>
        /// Row layout of the file read most recently, overwritten by each reader. A value of 1
        /// means every data row starts with L, I, J, so values begin at column 3.
        /// </summary>
        public int intype;
        /// <summary>
        /// Layer count taken from a header: ReadDOCIC stores its own layer count here, and a
        /// three-token bed FPOC header sets the count used when IREAD is 1.
        /// </summary>
        public int nKB;

        /// <summary>
        /// These lists reference the appropriate Module's entry 
        /// </summary>
        private List<ConcentrationDataSeries> TXSER;
        private List<ConcentrationDataSeries> TXDRY;
        private List<ConcentrationDataSeries> TXWET;
        public SedimentBed SedimentBed;

        /// <summary>
        /// These are module specific and are not referenced in other modules
        /// </summary>
        public float[][] DOCW;
        /// <summary>
        /// Together with DOCW above, these are cell-major arrays: the water ones are [LC][KC], and
        /// DOCB and POCB are [LC][KB].
        /// </summary>
        public float[][] POCW;
        public float[][] DOCB;
        public float[][] POCB;

        /// <summary>
        /// Fraction of organic carbon indexed [sediment class NSXD][cell][layer], with KC layers
        /// for FPOCW and KB layers for FPOCB.
        /// </summary>
        public float[][][] FPOCW;
        public float[][][] FPOCB;
        /// <summary>
        /// Spatial partition coefficients [toxic][cell][sediment class NSXD]. They are first seeded
        /// from each class's scalar TOXPARW/TOXPARB and replaced by partitionw.inp/partitionb.inp
        /// when IsVarParW/IsVarParB are set.
        /// </summary>
        public float[][][] TOXPARW;
        public float[][][] TOXPARB;
        /// <summary>
        /// Two bed planes [2][LC][KB]: plane 0 is written to focb.inp and plane 1 to
        /// pseudo_focb.inp when ISTPOCB is 4.
        /// </summary>
        public float[][][] FOCB;

        /// <summary>
        /// These switch reading and writing of partitionb.inp and partitionw.inp on; while false,
        /// the partition arrays keep the per-class values.
        /// </summary>
        public bool IsVarParB = false;
        public bool IsVarParW = false;

        /// <summary>
        /// Use ToxWC for IC
        /// </summary>
        public float[][][] ToxWC { get { return IC; } set { IC = value; } }

        /// <summary>
        /// Connected to QSER
        /// </summary>
        public int NTOX
        {
            get { return m_NC; }
            // Assigning runs ResizeArrays(int), which also grows or trims Classes and every
            // toxic-indexed array, so setting NTOX alone changes the number of contaminants.
            set
            {
                m_NC = value;
                ResizeArrays(m_NC);
            }
        }

        protected SedimentBed m_bed;
        protected SedimentModule m_sed;
        protected OutputWC m_output;

        /// <summary>
        /// Bed concentrations [toxic][cell][bed layer]. After ReadFromFiles they hold file values
        /// multiplied by ConvertSLayTox, and WriteTOXB_IC divides them back to file units.
        /// </summary>
        public float[][][] BedToxicIC;  // ToxicSystems

        #region Pre-Run Checks

        /// <summary>
        /// Check on the variable bed adsorption coefficients (QWNCHK.FOR).
        /// TOX_PARB is not changed for variable particle diameter, this is a partioning 
        /// coefficient that it is independent of particle size.
        /// </summary>
        /// <param name="istoxOn">use model.IsToxicsOn</param>
        /// <param name="NSXD">model.NSXD = sed.NBCSED + sed.NSCM</param>
        /// <returns></returns>
        public bool CheckVariableBedPartitioning(bool istoxOn, int NSXD)
        {
            // anyChanges first holds the precondition (toxics on, at least one contaminant and one
            // sediment class) and is then reused as the result. The method therefore returns true
            // only when some coefficient was negative and got flipped.
            bool anyChanges = istoxOn && NTOX > 0 && NSXD > 0;
            if (anyChanges)
            {
                anyChanges = false;
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].TOXPARB != null)
                    {
                        // toxic is not marked as one with decay on the particulate with a custom decay coefficient. 
                        for (int s = 0; s < Classes[nt].TOXPARB.Length; s++)
                        {
                            // Only classes with ISTOC 0 or above 1 are touched, so ISTOC 1 keeps
                            // its negative entries. Example: ISTOC 0 with TOXPARB {-2.5, 3.0}
                            // becomes {2.5, 3.0}, and the call returns true.
                            if (Classes[nt].ISTOC == 0 || Classes[nt].ISTOC > 1)
                            {
                                if (Classes[nt].TOXPARB[s] < 0)
                                {
                                    anyChanges = true;
                                    Classes[nt].TOXPARB[s] = (float)Math.Abs(Classes[nt].TOXPARB[s]);
                                }
                            }
                        }
                    }
                }
            }
            return anyChanges;
        }

        /// <summary>
        /// Check on the variable water column adsorption coefficients (QWNCHW.FOR)
        /// TOX_PARW is not changed for variable particle diameter, this is a partioning 
        /// coefficient that it is independent of particle size.
        /// </summary>
        /// <param name="istoxOn">use model.IsToxicsOn</param>
        /// <param name="NSXD">model.NSXD = sed.NBCSED + sed.NSCM</param>
        /// <returns></returns>
        public bool CheckVariableWCPartitioning(bool istoxOn, int NSXD)
        {
            // Same scheme as the bed check, applied to TOXPARW: a negative entry for a class whose
            // ISTOC is not 1 becomes its absolute value, and the return value tells whether any
            // did.
            bool anyChanges = istoxOn && NTOX > 0 && NSXD > 0;
            if (anyChanges)
            {
                anyChanges = false;
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].TOXPARW != null)
                    {
                        // toxic is not marked as one with decay on the particulate with a custom decay coefficient. 
                        for (int s = 0; s < Classes[nt].TOXPARW.Length; s++)
                        {
                            if (Classes[nt].ISTOC == 0 || Classes[nt].ISTOC > 1)
                            {
                                if (Classes[nt].TOXPARW[s] < 0)
                                {
                                    anyChanges = true;
                                    Classes[nt].TOXPARW[s] = (float)Math.Abs(Classes[nt].TOXPARW[s]);
                                }
                            }
                        }
                    }
                }

            }
            return anyChanges;
        }
        #endregion

        public String ErrorMessage = "";

        #region CTORs
        /// <summary>
        /// Sizes every array from the model's counts and then registers empty headers, so a fresh
        /// module can be read into or written out straight away.
        /// </summary>
        public ToxicModule(Model model)
           : base(model, ConstituentType.Toxic, model.NTOX)
        {
            SedimentModule sed = m_model.SedimentModule; // init
            SedimentBed bed = m_model.SedimentBed; // init

            m_prec = 4;

            ResizeArrays();
            InitializeHeaderArray();
        }

        /// <summary>
        /// Use to initialize headers
        /// </summary>
        public override void InitializeHeaderArray()
        {
            // Clear comes first because Dictionary.Add throws on an existing key, so the method
            // can be called again. Each entry stays empty until a reader stores the comment lines
            // it skipped; FileHeader compares that stored text against HeaderLengthCheck.
            header.Clear();
            header.Add("txser.inp", ""); //txser.inp
            header.Add("toxb.inp", ""); // toxb.inp
            header.Add("toxw.inp", ""); //toxw.inp
            header.Add("docb.inp", ""); //docb.inp
            header.Add("docw.inp", ""); //docw.inp
            header.Add("focb.inp", ""); //focb.inp
            header.Add("fpocb.inp", ""); //fpocb.inp
            header.Add("fpocw.inp", ""); //fpocw.inp
            header.Add("pocb.inp", ""); //pocb.inp
            header.Add("pocw.inp", ""); //pocw.inp
            header.Add("pseudo_focb.inp", ""); //pseudo_focb.inp
            header.Add("txdry.inp", ""); //txdry.inp
            header.Add("txwet.inp", ""); //txwet.inp

        }
        #endregion

        #region Methods
        /// <summary>
        /// Existing classes are kept and only the tail is trimmed or extended, so surviving classes
        /// keep their settings across a count change. New classes are numbered Count + 1, which
        /// gives 1-based numbers.
        /// </summary>
        public override void ResizeClasses(int NTOX)
        {
            m_NC = NTOX;
            // Classes is created on first use so the trimming and growing loops can run before any
            // class exists.
            if (Classes == null)
                Classes = new List<ToxicClass>();

            while (Classes.Count > m_NC)
            {
                Classes.RemoveAt(Classes.Count - 1);
            }

            while (Classes.Count < m_NC)
            {
                Classes.Add(new ToxicClass(Classes.Count + 1));
            }

            // Class counts on the model's series lists come from m_model.NTOX, not from the
            // argument, so the model count should already agree when this runs.
            foreach (ConcentrationDataSeries cds in m_model.TXSER) cds.ClassCnt = m_model.NTOX;
            foreach (ConcentrationDataSeries cds in m_model.TXDRY) cds.ClassCnt = m_model.NTOX;
            foreach (ConcentrationDataSeries cds in m_model.TXWET) cds.ClassCnt = m_model.NTOX;

            // Each class sizes its own per-sediment arrays from NSED and NSND; ResizeArrays(int)
            // reads their TOXPARB/TOXPARW entries right after this.
            foreach (ToxicClass tc in Classes)
            {
                tc.ResizeArrays(m_model.NSED, m_model.NSND);
            }

        }

        /// <summary>
        /// Resize the various arrays based on the size and KB.
        /// </summary>
        public void ResizeArrays(int nTox)
        {
            m_NC = nTox;
            // Dimensions are read from m_model at call time, so a grid, bed or sediment change
            // only reaches these arrays through a later resize.
            int LC = m_model.Grid.LC; // m_model.LA
            int KC = m_model.Grid.KC;
            int KB = m_model.KB;
            int NXD = m_model.NSXD;

            // exists is true when TOXPARB has not been allocated yet, that is on the first sizing.
            // Only then are the spatial partition arrays seeded from class values, so later
            // resizes keep any per-cell values already loaded.
            bool exists = TOXPARB == null;

            // IC and BedToxicIC are toxic-major, [class][cell][layer], while the partition arrays
            // put the sediment class last.
            ArrayResize.Resize3D<float>(ref IC, m_NC, LC, KC);
            ArrayResize.Resize3D<float>(ref BedToxicIC, m_NC, LC, KB);
            ArrayResize.Resize3D<float>(ref TOXPARB, m_NC, LC, NXD);
            ArrayResize.Resize3D<float>(ref TOXPARW, m_NC, LC, NXD);

            // Classes has to be sized before the seeding loop below reads Classes[nt].TOXPARB and
            // TOXPARW.
            ResizeClasses(m_NC);

            // if does not exists, init with parameters.
            if (exists)
            {
                // Every cell receives the class's scalar coefficient for each sediment class.
                // Example: with LC 3 and class 0 TOXPARB {1.2, 0.8}, TOXPARB[0][0], [0][1] and
                // [0][2] each become {1.2, 0.8}. The nt < Classes.Count test also bounds the loop
                // by the list.
                for (int nt = 0; nt < m_NC && nt < Classes.Count; nt++)
                {
                    for (int i = 0; i < LC; i++)
                    {
                        for (int s = 0; s < NXD; s++)
                        {
                            TOXPARB[nt][i][s] = Classes[nt].TOXPARB[s];
                            TOXPARW[nt][i][s] = Classes[nt].TOXPARW[s];
                        }
                    }
                }
            }
        }

        public void ResizeArrays()
        {
            // The count is taken from the model; water and bed layer arrays are sized with it
            // before ResizeArrays(int) handles the toxic-indexed arrays and Classes.
            m_NC = m_model.NTOX;
            ResizeWCLayers();
            ResizeBedLayers();
            ResizeArrays(m_NC);
        }

        public void ResizeWCLayers()
        {
            int LC = m_model.Grid.LC; // m_model.LA
            int KC = m_model.Grid.KC;

            ArrayResize.Resize3D<float>(ref IC, m_NC, LC, KC);

            // FPOCW is indexed by sediment class (NSXD), not by toxic as IC is.
            ArrayResize.Resize3D<float>(ref FPOCW, m_model.NSXD, LC, KC);

            ArrayResize.Resize2D<float>(ref DOCW, LC, KC);
            ArrayResize.Resize2D<float>(ref POCW, LC, KC);
        }

        public void ResizeBedLayers()
        {
            int LC = m_model.Grid.LC; // m_model.LA
            int KB = m_model.KB;

            // BedToxicIC uses the current m_NC, so m_NC must be set before this runs, as
            // ResizeArrays() does.
            ArrayResize.Resize3D<float>(ref BedToxicIC, m_NC, LC, KB);

            ArrayResize.Resize3D<float>(ref FPOCB, m_model.NSXD, LC, KB);
            // FOCB always has two planes, one per focb file, whatever NTOX is.
            ArrayResize.Resize3D<float>(ref FOCB, 2, LC, KB);
            ArrayResize.Resize2D<float>(ref DOCB, LC, KB);
            ArrayResize.Resize2D<float>(ref POCB, LC, KB);
        }

        /// <summary>
        /// Copies classes into new, renumbered class objects.
        /// </summary>
        /// <param name="inClasses"></param>
        /// <returns></returns>
        public List<ToxicClass> CopyToxClasses(List<ToxicClass> inClasses)
        {
            // New classes are numbered from 0 in list order, because i++ hands out the value
            // before incrementing, and UpdateClass then copies each source's settings. The
            // returned list holds new ToxicClass objects, not the inputs.
            List<ToxicClass> outClasses = new List<ToxicClass>();
            int i = 0;
            foreach (ToxicClass tc in inClasses)
            {
                ToxicClass toxin = new ToxicClass(i++);
                toxin.UpdateClass(tc);
                outClasses.Add(toxin);
            }

            return outClasses;
        }

        /// <summary>
        /// Copies one cell's profile into a new [NTOX][KC] array, so edits to the result do not
        /// reach ToxWC; an index at or beyond LC returns null.
        /// </summary>
        public float[][] ToxWCByCell(int cellIdx)
        {
            float[][] ToxIC = null;
            int lc = m_model.Grid.LC;
            int kc = m_model.Grid.KC;

            if (cellIdx >= lc)
                return null;

            ArrayResize.Resize2D(ref ToxIC, m_NC, kc);
            for (int nt = 0; nt < m_NC; nt++)
            {
                for (int k = 0; k < kc; k++)
                {
                    ToxIC[nt][k] = this.ToxWC[nt][cellIdx][k];
                }
            }
            return ToxIC;
        }

        public void Read_EE_File(string strWorkPath, string fileName)
        {
            // Does nothing when the folder is empty, the file is missing or no model is attached.
            if (string.IsNullOrEmpty(strWorkPath))
                return;

            string file_path = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(file_path) || m_model == null)
                return;

            using (var ini = new IniFile(file_path))
            {

                var prefix = "";

                // Only blank names are filled, from key Name_n (1-based) in section Toxics, with
                // Contaminant n as fallback. Example: an unnamed second class reads Name_2 and
                // defaults to Contaminant 2, while names already set are kept.
                for (int nt = 0; nt < NTOX; nt++)
                {
                    prefix = "Name_" + (nt + 1).ToString();
                    if (string.IsNullOrWhiteSpace(Classes[nt].Name))
                        Classes[nt].Name = ini.ReadString("Toxics", prefix, "Contaminant " + (nt + 1).ToString());

                }

            }
        }

        /// <summary>
        /// Load attached files into the current model object.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strPath"></param>
        /// <param name="diag"></param>
        public override void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {

            // Resize for input size
            ResizeArrays();

            // The series count stored in NCSER[5] decides whether TXSER is read, with KC layers
            // and NTOX classes per series.
            if (model.NCSER[5] > 0)
                // Read Time Series Data
                BCSeriesData.ReadFromFile(m_model.TXSER, DataSeriesType.Toxics, model.Grid.KC, NTOX, strPath, diag, model.NCSER[5]);
            // Afterwards the stored count is made to agree with TXSER. For example, an entered 3
            // with only 2 series loaded becomes 2, with a console warning.
            if (model.NCSER[5] != model.TXSER.Count)
            {
                model.NCSER[5] = model.TXSER.Count;
                Console.WriteLine("Warning!  NCSER5 entered on Card 22 does not match number of series in TXSER.  Resetting to TXSER: {0}", model.NCSER[5]);
            }

            // Bed ICs are read only when bed layers exist. ConvertSLayTox gets no cell list and -1
            // for class and layer, so every class, cell and layer is converted in place. It must
            // follow the read directly, since a second call would multiply the values again.
            if (m_model.KB > 0)
            {
                ReadFromFileBedIC(strPath, "toxb.inp", ref BedToxicIC, diag);
                ConvertSLayTox(null, -1, -1, Classes, ref BedToxicIC);
            }

            // Water-column toxic ICs go into IC over KC layers for all NTOX classes, starting at
            // class 0.
            ReadFromFileIC(strPath, "toxw.inp", ref IC, model.Grid.KC, 0, NTOX, diag);

            // Each call first fills its array with the matching constant and reads the file only
            // when its flags allow, so all four arrays hold values even without files.
            ReadDOCIC(strPath, "docw.inp", ref DOCW, diag);
            ReadDOCIC(strPath, "pocw.inp", ref POCW, diag);
            ReadDOCIC(strPath, "docb.inp", ref DOCB, diag);
            ReadDOCIC(strPath, "pocb.inp", ref POCB, diag);

            // Selector value 3 reads one FPOC block per sediment class (NSND + NSED); ReadFPOCIC
            // may set these selectors to 0 when the file is absent.
            if (this.ISTPOCW == 3)
                ReadFPOCIC(strPath, "fpocw.inp", m_model.NSND + m_model.NSED, ref FPOCW);
            if (this.ISTPOCB == 3)
                ReadFPOCIC(strPath, "fpocb.inp", m_model.NSND + m_model.NSED, ref FPOCB);
            // Spatial partition files replace the class-seeded values for all NTOX classes and
            // NSND + NSED sediment columns.
            if (this.IsVarParB)
                ReadTOXPARIC(strPath, "partitionb.inp", ref TOXPARB, m_model.NSND + m_model.NSED, 0, NTOX, diag);
            if (this.IsVarParW)
                ReadTOXPARIC(strPath, "partitionw.inp", ref TOXPARW, m_model.NSND + m_model.NSED, 0, NTOX, diag);
            // Mode 4 reads focb.inp with nsed 1 and pseudo_focb.inp with nsed 2. Inside ReadFPOCIC
            // that means one block into FOCB[0] for the first file, and two blocks, FOCB[0] then
            // FOCB[1], for the second.
            if (this.ISTPOCB == 4)
            {
                ReadFPOCIC(strPath, "focb.inp", 1, ref FOCB);
                ReadFPOCIC(strPath, "pseudo_focb.inp", 2, ref FOCB);
            }

            // txdry.inp is read only if at least one class has ITXDRY above 0; the same count is
            // then redone for ITXWET and txwet.inp.
            int tCount = 0;
            for (int i = 0; i < model.NTOX; i++)
                if (model.ToxicModule.Classes[i].ITXDRY > 0)
                    tCount++;
            if (tCount > 0)
            {
                diag.Text = "Reading txdry.inp";
                BCSeriesData.ReadFromFile(m_model.TXDRY, DataSeriesType.ToxDry, 1, NTOX, strPath, diag, -1);
            }

            tCount = 0;
            for (int i = 0; i < model.NTOX; i++)
                if (model.ToxicModule.Classes[i].ITXWET > 0)
                    tCount++;
            if (tCount > 0)
            {
                diag.Text = "Reading txwet.inp";
                BCSeriesData.ReadFromFile(m_model.TXWET, DataSeriesType.ToxWet, 1, NTOX, strPath, diag, -1);
            }

            // Names are read last, so the EE file only fills classes whose Name is still blank at
            // this point.
            Read_EE_File(strPath, "EFDC.EE");
        }

        /// <summary>
        /// Sediment Bed Initial Condition File
        /// </summary>
        /// <param name="strWorkPath"></param>
        /// <param name="fileName"></param>
        /// <param name="diag"></param>
        public void ReadFromFileBedIC(string strWorkPath, string fileName, ref float[][][] IC, IODiagnostic diag)
        {
            int l, j;
            int cellIDX = -1;
            int KB = 0;
            bool cv = false;
            var outLines = new List<string>();

            // The file is used only if some class has ICFLAG 2 or 3. Otherwise each class's
            // TOXINTB is handed to SetConstantIC with the model KB count.
            for (int nt = 0; nt < NTOX; nt++)
            {
                if (Classes[nt].ICFLAG == 2 || Classes[nt].ICFLAG == 3)
                {
                    cv = true;
                    break;
                }
            }

            if (cv)  // read from File
            {
                var file_path = Path.Combine(strWorkPath, fileName);
                if (!File.Exists(file_path))
                {
                    Console.WriteLine("Error: File {0} does not exist!", fileName);
                    return;
                }
                diag.Text = "Reading " + fileName;

                String[] tmpStrings;
                String tmpString = "";

                try
                {
                    // FileShare.ReadWrite lets the file be opened even while another process has
                    // it open for writing.
                    using (StreamReader sr = new StreamReader(new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        // The file holds one block per class, in class order: comment or blank
                        // lines, a header record, then LC data rows. A shorter file ends the loop
                        // at end of stream, leaving later classes as they were.
                        for (int nt = 0; nt < NTOX; nt++)
                        {
                            if (sr.EndOfStream) break;

                            // skip initial comments for first class, last header will be used with writing files
                            do
                            {
                                // Lines are collected while their trimmed text is blank or starts
                                // with a character in Utilities.Comments; the first other line is
                                // the header record, and it is added to outLines as well.
                                var line = sr.ReadLine();
                                tmpString = line.Trim();
                                outLines.Add(line);
                            }
                            while (!sr.EndOfStream && (string.IsNullOrEmpty(tmpString) || (Utilities.Comments.Contains(tmpString[0]))));
                            if (tmpString != null)
                            {

                                tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                                // ISTYP Record
                                if (tmpStrings.Length >= 1)
                                {
                                    // ISTYP Record
                                    intype = Utilities.ParseInt(tmpStrings[0], intype);
                                }
                                else
                                    intype = 0;

                                // Token 2 is the number of layers given per row, capped at
                                // m_model.KB; with fewer than three tokens, all KB layers are
                                // expected. Token 0 set intype above, keeping its previous value
                                // if unparsable, or 0 for an empty record.
                                if (tmpStrings.Length > 2)
                                {
                                    // KBINPUT
                                    KB = Utilities.ParseInt(tmpStrings[2], 0);
                                    if (KB > m_model.KB)
                                        KB = m_model.KB;
                                }
                                else
                                    KB = m_model.KB;

                                int lookupIndex;

                                // Exactly LC rows are read per block, whether or not this class
                                // uses the file, so blocks for classes with other ICFLAG values
                                // must still be present to keep later blocks aligned.
                                for (l = 0; l < m_model.Grid.LC; l++)
                                {
                                    lookupIndex = (int)l;
                                    cellIDX = 0;
                                    tmpString = sr.ReadLine();
                                    tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                    // With intype 1, a row is L, I, J, then values. The target
                                    // cell comes from the I, J lookup; if no cell matches, the
                                    // row's position l is used instead.
                                    if (intype == 1)
                                    {
                                        var tCell = m_model.Grid.Cell(Utilities.ParseInt(tmpStrings[1]), Utilities.ParseInt(tmpStrings[2]));
                                        if (tCell != null)
                                            lookupIndex = tCell.ID - 1; // 1 -> 0, etc.
                                        cellIDX = 3; // Column start: first data point in SSInput
                                    }

                                    if (Classes[nt].ICFLAG == 2 || Classes[nt].ICFLAG == 3)
                                    {
                                        // Missing columns leave existing values, and layers below
                                        // KB repeat the deepest layer read. Example: model KB 4,
                                        // file KB 2 and values 5.0 3.0 give 5.0, 3.0, 3.0, 3.0.
                                        for (j = 0; j < KB; j++)
                                        {
                                            if (j + cellIDX < tmpStrings.Length)
                                                IC[nt][lookupIndex][j] = Utilities.ParseFltSafe(tmpStrings[j + cellIDX], 0f);
                                        }
                                        for (j = KB; j < m_model.KB; j++)
                                        {
                                            IC[nt][lookupIndex][j] = IC[nt][lookupIndex][KB - 1];
                                        }

                                    }  // end skip if we have not spefified time series
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any I/O or parse failure is reported through ShowReadWriteFileError, and
                    // values read before it stay in place.
                    CommonLib.ShowReadWriteFileError(fileName, ex);
                }

                // Remove last line...should be empty
                outLines.RemoveAt(outLines.Count - 1);
                // The collected comment lines become this file's header only if the key was
                // registered by InitializeHeaderArray.
                if (header.ContainsKey(fileName))
                    header[fileName] = string.Join(System.Environment.NewLine, outLines.ToArray());

            }
            else  // set from Class data
            {

                // With no file, the constant of each class fills all model KB layers.
                KB = m_model.KB;
                for (int i = 0; i < NTOX; i++)
                    SetConstantIC(ref IC[i], KB, (float)Classes[i].TOXINTB);

            }

        }
        /// <summary>
        /// Converts bed toxic values in place from file units to per-layer amounts. itox and ilay
        /// select one class or one layer, or all of them when negative; cellIdx selects cells, or
        /// all LC cells when null.
        /// </summary>
        public void ConvertSLayTox(List<int> cellIdx, int itox, int ilay, List<ToxicClass> classes, ref float[][][] data)
        {
            int ntToa, ntToe; // start/end counter
            if (itox < 0)
            {
                ntToa = 0;
                ntToe = m_model.NTOX;
            }
            else
            {
                ntToa = itox;
                ntToe = itox + 1;
            }
            int kBa, kBe; // start/end counter
            if (ilay < 0)
            {
                kBa = 0;
                kBe = m_model.KB;
            }
            else
            {
                kBa = ilay;
                kBe = ilay + 1;
            }

            if (cellIdx == null) // calc all (initial conditions)
            {
                for (int nt = ntToa; nt < ntToe; nt++)
                {
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        // Cells outside the bed map (ISBEDMAP set and BedMap not positive) get
                        // every layer set to 0, not just the selected layer range.
                        if (m_model.SedimentBed.ISBEDMAP == 0 || m_model.SedimentBed.BedMap[i] > 0)
                        {
                            for (int k = kBa; k < kBe; k++)
                            {
                                // ITXBDUT 0 multiplies by layer thickness: 2.0 with ThicknessIC
                                // 0.1 gives 0.2. ITXBDUT 1 multiplies by the summed mass of all
                                // NSXD classes divided by 1000: 50 with masses 1200 and 800 gives
                                // 50 × 2000 / 1000 = 100. Other ITXBDUT values stay unchanged.
                                // WriteTOXB_IC applies the inverse.
                                if (classes[nt].ITXBDUT == 0) // in g[tox]/m3 cell volume
                                {
                                    data[nt][i][k] *= m_model.SedimentModule.ThicknessIC[i][k]; // VDRBED(L, K);
                                }
                                else if (classes[nt].ITXBDUT == 1) // in ug[tox]/g[sed]
                                {
                                    var sedSum = 0f; // in g[sed]
                                    for (int s = 0; s < m_model.NSXD; s++)
                                        sedSum += m_model.SedimentModule.MassIC[s][i][k]; // SSED(L, K, S);
                                    data[nt][i][k] *= sedSum / 1000f;
                                }
                            } // k
                        }
                        else
                        {
                            for (int k = 0; k < m_model.KB; k++)
                            {
                                data[nt][i][k] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                // Same conversion as above, restricted to the listed cell indices.
                for (int nt = ntToa; nt < ntToe; nt++)
                {
                    for (int l = 0; l < cellIdx.Count; l++)
                    {
                        int i = cellIdx[l];
                        if (m_model.SedimentBed.ISBEDMAP == 0 || m_model.SedimentBed.BedMap[i] > 0)
                        {
                            for (int k = kBa; k < kBe; k++)
                            {
                                if (classes[nt].ITXBDUT == 0) // in g[tox]/m3 cell volume
                                {
                                    data[nt][i][k] *= m_model.SedimentModule.ThicknessIC[i][k]; // VDRBED(L, K);
                                }
                                else if (classes[nt].ITXBDUT == 1) // in ug[tox]/g[sed]
                                {
                                    var sedSum = 0f; // in g[sed]
                                    for (int s = 0; s < m_model.NSXD; s++)
                                        sedSum += m_model.SedimentModule.MassIC[s][i][k]; // SSED(L, K, S);
                                    data[nt][i][k] *= sedSum / 1000f;
                                }
                            }
                        }
                        else
                        {
                            for (int k = 0; k < m_model.KB; k++)
                            {
                                data[nt][i][k] = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initial conditions for dissolved or sorbed organic carbon (DOC or POC) in 
        /// the water column (DOCW or POCW) or in the sediment bed (DOCB or POCB)
        /// </summary>
        /// <param name="strWorkPath"></param>
        /// <param name="fileName"></param>
        /// <param name="IC"></param>
        /// <param name="diag"></param>
        public void ReadDOCIC(string strWorkPath, string fileName, ref float[][] IC, IODiagnostic diag)
        {
            int l, k;
            int cellIDX = -1;
            int KB = 0; // 	=KC, for water column, KB for bed
            bool cv;
            var outLines = new List<string>();

            float kbDefault = 0.0f;
            bool flagOC = false;

            // Each file name picks its default constant, its layer count (KC for water, KB for
            // bed) and whether the file is read. docw/docb need a class with ISTOC 1 or 2 and
            // ISTDOCW/ISTDOCB equal to 1. Any other name leaves KB at 0 and flagOC false, so
            // nothing is filled or read.
            if (fileName == "docw.inp") // Dissolved
            {
                kbDefault = (float)this.STDOCWC;
                KB = m_model.Grid.KC;

                cv = false; // Can be eliminated as a readable file.
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].ISTOC == 1 || Classes[nt].ISTOC == 2)
                    {
                        cv = true;
                        break;
                    }
                }
                flagOC = cv;
                if (this.ISTDOCW != 1)
                    flagOC = false;
            }
            else if (fileName == "docb.inp") // Dissolved
            {
                kbDefault = (float)this.STDOCBC;
                KB = m_model.KB;

                cv = false; // Can be eliminated as a readable file.
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].ISTOC == 1 || Classes[nt].ISTOC == 2)
                    {
                        cv = true;
                        break;
                    }
                }
                flagOC = cv;
                if (this.ISTDOCB != 1)
                    flagOC = false;
            }


            // Particulate files need a class with ISTOC exactly 1 and ISTPOCW/ISTPOCB equal to 1.
            if (fileName == "pocw.inp") // Paticulate
            {
                kbDefault = (float)this.STPOCWC;
                KB = m_model.Grid.KC;

                cv = false; // Can be eliminated as a readable file.
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].ISTOC == 1)
                    {
                        cv = true;
                        break;
                    }
                }
                flagOC = cv;
                if (this.ISTPOCW != 1)
                    flagOC = false;
            }
            else if (fileName == "pocb.inp") // Paticulate
            {
                kbDefault = (float)this.STPOCBC;
                KB = m_model.KB;

                cv = false; // Can be eliminated as a readable file.
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].ISTOC == 1)
                    {
                        cv = true;
                        break;
                    }
                }
                flagOC = cv;
                if (this.ISTPOCB != 1)
                    flagOC = false;
            }

            // Set Constant, in case this is not a readable file.
            for (l = 0; l < m_model.Grid.LC; l++)
            {
                // The constant is written before the flag test, so the array holds defined values
                // even when the file is skipped.
                for (k = 0; k < KB; k++)
                {
                    IC[l][k] = kbDefault;
                }
            }

            if (!flagOC) return;


            var file_path = Path.Combine(strWorkPath, fileName);
            // A missing file is reported on the console, and the constants stay in place.
            if (!File.Exists(file_path))
            {
                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);

            // Bed data has 0.0 set as the default
            if (fileName == "docb.inp")
            {
                // For docb.inp the constants give way to 0, so cells or layers the file does not
                // cover end up 0; the other three files keep their constants under unread entries.
                for (l = 0; l < m_model.Grid.LC; l++)
                {
                    for (k = 0; k < KB; k++)
                    {
                        IC[l][k] = 0f; // default
                    }
                }
            }

            String[] tmpStrings;
            String tmpString = "";

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // skip initial comments for first class, last header will be used with writing files
                    do
                    {
                        var line = sr.ReadLine();
                        tmpString = line.Trim();
                        outLines.Add(line);
                    }
                    while (!sr.EndOfStream && (string.IsNullOrEmpty(tmpString) || (Utilities.Comments.Contains(tmpString[0]))));

                    // A single header record precedes the rows. Only its first token is used, as
                    // intype, and nKB is set to this file's layer count.
                    tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                    // ISTYP Record
                    if (tmpStrings.Length >= 1)
                    {
                        // ISTYP Record
                        this.intype = Utilities.ParseInt(tmpStrings[0], 0);
                        this.nKB = KB;
                    }

                    int lookupIndex;
                    for (l = 0; l < m_model.Grid.LC; l++)
                    {
                        lookupIndex = (int)l;
                        cellIDX = 0;
                        tmpString = sr.ReadLine();
                        tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        if (intype == 1)
                        {
                            lookupIndex = -999;
                            int i = 0;
                            int j = 0;
                            int.TryParse(tmpStrings[1], out i);
                            int.TryParse(tmpStrings[2], out j);

                            var tCell = m_model.Grid.Cell(i, j);
                            if (tCell != null)
                                lookupIndex = tCell.ID - 1; // 1 -> 0, etc.
                            cellIDX = 3; // Column start: first data point in StrIC
                        }

                        // lookupIndex = -999 if grid cell is not found
                        if (lookupIndex != -999)
                        {
                            // Values start at column 0, or at column 3 with intype 1. Short rows
                            // leave trailing layers unchanged, and unparsable numbers fall back to
                            // the current value.
                            for (k = 0; k < KB; k++)
                            {
                                if ((k + cellIDX) < tmpStrings.Length)
                                {
                                    IC[lookupIndex][k] = Utilities.ParseFltSafe(tmpStrings[k + cellIDX], IC[lookupIndex][k]);
                                }
                            }
                        }

                    }
                }
                // Add header
                outLines.RemoveAt(outLines.Count - 1);
                // The skipped comment lines, minus the last one, become the stored header; the
                // indexer adds the key if it was not registered.
                header[fileName] = string.Join(System.Environment.NewLine, outLines.ToArray());
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }


        /// <summary>
        /// Initial conditions for fraction particulate organic carbon (FPOC) in water column (FPOCW) or in the
        /// sediment bed (FPOCB)
        /// </summary>
        /// <param name="strWorkPath"></param>
        /// <param name="fileName"></param>
        /// <param name="nsed"></param>
        /// <param name="IC"></param>
        public void ReadFPOCIC(string strWorkPath, string fileName, int nsed, ref float[][][] IC)
        {
            int l, k, s;
            int cellIDX = -1;
            int KB; // 	=KC, for water column, KB for bed
            bool fv;
            var outLines = new List<string>();


            // fpocw.inp and fpocb.inp need some class with ISTOC 2 or 3 or nothing happens;
            // focb.inp and pseudo_focb.inp skip this test.
            if (fileName == "fpocw.inp" || fileName == "fpocb.inp")
            {
                fv = false;
                for (int nt = 0; nt < NTOX; nt++)
                {
                    if (Classes[nt].ISTOC == 2 | Classes[nt].ISTOC == 3)
                    {
                        fv = true;
                        break;
                    }
                }
                if (fv == false)
                    return;
            }


            var file_path = Path.Combine(strWorkPath, fileName);
            if (!File.Exists(file_path))
            {
                // A missing FPOC file turns its selector off, so WriteToFiles, which writes
                // fpocw.inp or fpocb.inp only for selector 3, skips it later.
                if (fileName == "fpocw.inp")
                {
                    ISTPOCW = 0;
                }
                else if (fileName == "fpocb.inp")
                {
                    ISTPOCB = 0; // can't read it.
                }

                Console.WriteLine("Error: File {0} does not exist!", fileName);
                return;
            }
            Console.WriteLine("Reading " + fileName);

            String[] tmpStrings;
            String tmpString = "";

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(file_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {

                    // Default
                    KB = m_model.KB;
                    // Defaults cover KC layers for the water file and KB layers for the bed files.
                    if (fileName == "fpocw.inp")
                        KB = m_model.Grid.KC;

                    // Default
                    if (fileName == "focb.inp" || fileName == "pseudo_focb.inp")
                        cellIDX = nsed - 1;
                    else
                        cellIDX = 0;

                    // Default
                    for (s = cellIDX; s < nsed; s++)
                    {
                        // Each sediment class s gets the mean over NTOX of the classes' FPOCWC[s]
                        // (water) or FPOCSB[s] (bed) in every cell and layer. Example: NTOX 2 with
                        // 0.02 and 0.04 gives 0.03. For focb files this loop starts at nsed - 1,
                        // so only the last plane is defaulted.
                        double fpoc = 0;
                        for (k = 0; k < NTOX; k++)
                        {
                            if (fileName == "fpocw.inp")
                                fpoc += Classes[k].FPOCWC[s];
                            else
                                fpoc += Classes[k].FPOCSB[s];
                        }
                        fpoc /= NTOX;

                        for (l = 0; l < m_model.Grid.LC; l++)
                        {
                            for (k = 0; k < KB; k++)
                            {
                                IC[s][l][k] = (float)fpoc;
                            }
                        }
                    }


                    // One block per sediment class follows, each with its own comment lines.
                    // outLines is reset per block, so the stored header comes from the last block.
                    for (s = 0; s < nsed; s++)
                    {
                        // skip initial comments for first class, last header will be used with writing files
                        outLines = new List<string>();
                        do
                        {
                            var line = sr.ReadLine();
                            tmpString = line.Trim();
                            outLines.Add(line);
                        }
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(tmpString) || (Utilities.Comments.Contains(tmpString[0]))));
                        if (tmpString == null)
                            return;

                        tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        // ISTYP Record
                        if (fileName == "fpocw.inp")
                        {
                            // ISTYP
                            this.intype = Utilities.ParseInt(tmpStrings[0]);
                            // The water header carries intype alone, and its rows always give KC
                            // values.
                            KB = m_model.Grid.KC;
                        }
                        else if (fileName == "fpocb.inp" || fileName == "focb.inp" || fileName == "pseudo_focb.inp")
                        {
                            // ISTYP IREAD  KBINPUT 
                            // assumes these two are always lower than KB
                            this.intype = Utilities.ParseInt(tmpStrings[0]);

                            // ISTYP
                            var iread = 0;
                            // Bed headers read IREAD and the layer count only when exactly three
                            // tokens are present; otherwise IREAD stays 0. IREAD 0 gives 1 layer
                            // per row, 1 uses nKB, 2 uses all model KB layers, and other values
                            // keep the previous count.
                            if (tmpStrings.Length == 3)
                            {
                                iread = Utilities.ParseInt(tmpStrings[1], iread);
                                this.nKB = Utilities.ParseInt(tmpStrings[2], nKB);
                            }
                            if (iread == 0)
                                KB = 1;
                            else if (iread == 1)
                                KB = this.nKB;
                            else if (iread == 2)
                                KB = m_model.KB;

                        }

                        int lookupIndex;
                        for (l = 0; l < m_model.Grid.LC; l++)
                        {
                            lookupIndex = (int)l;
                            cellIDX = 0;
                            tmpString = sr.ReadLine();
                            tmpStrings = tmpString.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                            // intype 1 rows give L, I, J first, with values from column 3 and the
                            // cell found by its I, J.
                            if (intype == 1)
                            {
                                var tCell = m_model.Grid.Cell(Utilities.ParseInt(tmpStrings[1]), Utilities.ParseInt(tmpStrings[2]));
                                lookupIndex = tCell.ID - 1; // 1 -> 0, etc.
                                cellIDX = 3; // Column start: first data point
                            }


                            // Values fill layers 0 to KB - 1; bed files then copy each layer down
                            // to the model KB. Example: IREAD 0, value 0.05 and model KB 3 give
                            // 0.05 in all three layers.
                            for (k = 0; k < KB; k++)
                            {
                                IC[s][lookupIndex][k] = Utilities.ParseFltSafe(tmpStrings[k + cellIDX]);
                            }
                            if (fileName != "fpocw.inp")
                            {
                                for (k = KB; k < m_model.KB; k++)
                                {
                                    IC[s][lookupIndex][k] = IC[s][lookupIndex][k - 1];
                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }

            // Remove last line...should be empty
            outLines.RemoveAt(outLines.Count - 1);
            // One more removal, to eliminate the new Header.Add code
            if (fileName == "fpocb.inp")
                outLines.RemoveAt(outLines.Count - 1);
            header[fileName] = string.Join(System.Environment.NewLine, outLines.ToArray());
        }
        #endregion

        #region Write


        /// <summary>
        /// Builds the comment header for one input file. For EEMS85, text stored while reading is
        /// echoed when it is longer than Constants.HeaderLengthCheck; otherwise fixed text is
        /// generated, except that toxb.inp then gets nothing. Other formats get the generated text,
        /// partition files go to FileHeaderPartion, and unlisted names return an empty string.
        /// </summary>
        public string FileHeader(Model model, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
             if (fileName == "toxw.inp")
             {
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                     else
                     {
                         sw.WriteLine("C ** {0} - Water column toxic IC data file - Version: {1}", fileName, EFDC_Data.Version);
                         sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                         sw.WriteLine("C ** ");
                         sw.WriteLine("C **  ISTYP 0 - TOX(L,1,1:NTOX)");
                         sw.WriteLine("C **        1 - L, I, J, TOX(L,1,1:NTOX)");
                         sw.WriteLine("C **");
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0} - Water column toxic IC data file - Version: {1}", fileName, EFDC_Data.Version);
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C ** ");
                     sw.WriteLine("C ** ISALTYP: 0 - TOX(L,1:KC,1:NTOX)");
                     sw.WriteLine("C **          1 - L, I, J, TOX(L,1:KC,1:NTOX)");
                     sw.WriteLine("C ** ITOXWU:  Not Used");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP ITOXWU ");

                 }
             }
             else if (fileName == "toxb.inp")
             {
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0} - Toxic bed IC data file - Version: {1}", fileName, EFDC_Data.Version);
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP:  0 - TOXB(L,K,1:KBINPUT)");
                     sw.WriteLine("C **           1 - L, I, J, TOXB(L,K,1:KBINPUT)");
                     sw.WriteLine("C ** ITOXBU:   Not Used");
                     sw.WriteLine("C ** KBINPUT:  Number of bed layers to be read");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ISALTYP ITOXBU KBINPUT");
                 }
             }
             else if (fileName == "fpocw.inp")
             {
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                     else
                     {

                         sw.WriteLine("C ** {0} - Particulate foc for each sediment class in water column - Version: {1}", fileName, EFDC_Data.Version);
                         sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                         sw.WriteLine("C **");
                         sw.WriteLine("C **  ISALTYP 0 - STFPOCW(L,1:KC,1:NX)");
                         sw.WriteLine("C **          1 - L, I, J, STFPOCW(L,1:KC,1:NX)");
                         sw.WriteLine("C **");
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0} - Particulate foc for each sediment class in water column - Version: {1}", fileName, EFDC_Data.Version);
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C **");
                     sw.WriteLine("C **  ISALTYP 0 - STFPOCW(L,1:KC,1:NX)");
                     sw.WriteLine("C **          1 - L, I, J, STFPOCW(L,1:KC,1:NX)");
                     sw.WriteLine("C **");
                 }
             }
             else if (fileName == "fpocb.inp")
             {
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                     else
                     {
                         sw.WriteLine("C ** {0}, {1} BED PARTICULATE fOC FOR EACH SEDIMENT CLASS IN BED", model.ProjectTitle, "fpocb.inp");
                         sw.WriteLine("C ** InType  = 1 to read L,I,J, STFPOCB(L,K,NS) K=1,KBInput     1 >= KBInput <= KB");
                         sw.WriteLine("C **           0 to read        STFPOCB(L,K,NS) K=1,KBInput");
                         sw.WriteLine("C ** IREAD   = 0 -> All bed layers will get the same fPOC as K=1");
                         sw.WriteLine("C **           1 -> Every layer specified");
                         sw.WriteLine("C ** KBINPUT     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0}, Particulate foc for each sediment class in bed", "fpocb.inp");
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP: 0 - Read STFPOCB in L array oder");
                     sw.WriteLine("C **          1 - Read L, I, J and STFPOCB");
                     sw.WriteLine("C ** IREAD:   0 - All bed layers will get the same STFPOCB value)");
                     sw.WriteLine("C **          1 - Read STFPOCB from 1 to KB    (Every layer specified)");
                     sw.WriteLine("C **          2 - Read STFPOCB from 1 to KBINPUT");
                     sw.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ISALTYP  IREAD KBINPUT");
                 }
             }
             else if (fileName == "focb.inp" || fileName == "pseudo_focb.inp")
             {
                 // focb.inp and pseudo_focb.inp get the same generated text in both formats; the
                 // stored header is not consulted.
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     sw.WriteLine("C ** {0}, {1} Particulate organic carbon in bed", model.ProjectTitle, "focb.inp");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP: 0 - Read FPOCB in L array oder");
                     sw.WriteLine("C **          1 - Read L, I, J and FPOCB");
                     sw.WriteLine("C ** IREAD:   Not Used");
                     sw.WriteLine("C ** KBINPUT:     Layer number used.  All layers below KBINPUT get assigned the same value as KBINPUT");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ISALTYP  IREAD KBINPUT");

                 }
                 else
                 {
                     sw.WriteLine("C ** {0}, {1} Particulate organic carbon in bed", model.ProjectTitle, "focb.inp");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP: 0 - Read FPOCB in L array oder");
                     sw.WriteLine("C **          1 - Read L, I, J and FPOCB");
                     sw.WriteLine("C ** IREAD:   Not Used");
                     sw.WriteLine("C ** KBINPUT:     Layer number used.  All layers below KBINPUT get assigned the same value as KBINPUT");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ISALTYP  IREAD KBINPUT");
                 }
             }
             else if (fileName == "docw.inp" || fileName == "pocw.inp")
             {
                 // docOrPOC and idLetter only change the wording, so docw.inp and pocw.inp share
                 // one template.
                 string docOrPOC, idLetter;
                 if (fileName == "docw.inp")
                 {
                     docOrPOC = "Dissolved";
                     idLetter = "STDOCW";
                 }
                 else
                 {
                     docOrPOC = "Particulate";
                     idLetter = "STPOCW";
                 }
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                     else
                     {
                         sw.WriteLine("C  {0}, {1} IC FILE", model.ProjectTitle, fileName.ToLower());
                         sw.WriteLine("C ** ");
                         sw.WriteLine("C ** ISTYP 0 - {0}(L, KC)", idLetter);
                         sw.WriteLine("C **       1 - L, I, J, {0}(L, KC)", idLetter);
                         sw.WriteLine("C ** ");
                         sw.WriteLine("C ** ");
                         sw.WriteLine("C ** ");
                         sw.WriteLine("C *******************************************************************************");
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0} - {2} organic carbon IC file for water column - Version: {1}", fileName, EFDC_Data.Version, docOrPOC);
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C ** ");
                     sw.WriteLine("C ** ISALTYP: 0 - {0}(L,1:KC)", idLetter);
                     sw.WriteLine("C **          1 - L, I, J, {0}(L,1:KC)", idLetter);
                     sw.WriteLine("C ** ");
                     sw.WriteLine("C ISALTYP");
                     sw.WriteLine("C *******************************************************************************");
                 }
             }
             else if (fileName == "docb.inp" || fileName == "pocb.inp")
             {
                 string docOrPOC, idLetter;
                 if (fileName == "docb.inp")
                 {
                     docOrPOC = "Dissolved";
                     idLetter = "STDOCB";
                 }
                 else
                 {
                     docOrPOC = "Particulate";
                     idLetter = "STPOCB";
                 }
                 if (fileFormat == Constants.Enums.InputFormat.EEMS85)
                 {
                     if (header[fileName].Length > Constants.HeaderLengthCheck)
                     {
                         sw.WriteLine(header[fileName]);
                     }
                     else
                     {
                         sw.WriteLine("C ** {0} - {2} organic carbon IC file for the sediment bed - Version: {1}", fileName, EFDC_Data.Version, docOrPOC);
                         sw.WriteLine("C ** InType  = 1 to read L,I,J, {0}(L,K,NS) K=1,KBInput     1 >= KBInput <= KB", idLetter);
                         sw.WriteLine("C **           0 to read        {0}(L,K,NS) K=1,KBInput", idLetter);
                         sw.WriteLine("C ** IREAD   = 0 -> All bed layers will get the same fOC as K=1");
                         sw.WriteLine("C **           1 -> Every layer specified");
                         sw.WriteLine("C ** KBINPUT     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                         sw.WriteLine("C **");
                         sw.WriteLine("C ISALTYP  IREAD KBINPUT");
                     }
                 }
                 else
                 {
                     sw.WriteLine("C ** {0} - {2} organic carbon IC file for the sediment bed - Version: {1}", fileName, EFDC_Data.Version, docOrPOC);
                     sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                     sw.WriteLine("C **");
                     sw.WriteLine("C ** ISALTYP: 0 - Read {0} in L array order", idLetter);
                     sw.WriteLine("C **          1 - Read L, I, J and {0}", idLetter);
                     sw.WriteLine("C ** IREAD:   0 - All bed layers will get the same {0} value)", idLetter);
                     sw.WriteLine("C **          1 - Read {0} from 1 to KB    (Every layer specified)", idLetter);
                     sw.WriteLine("C **          2 - Read {0} from 1 to KBINPUT", idLetter);
                     sw.WriteLine("C ** KBINPUT:     Layer number used when IREAD = 2.  All layers below KBINPUT get assigned the same value as KBINPUT");
                     sw.WriteLine("C **");
                     sw.WriteLine("C ISALTYP  IREAD KBINPUT");
                 }
             }
             else if (fileName == "partitionb.inp" || fileName == "partitionw.inp")
             {
                 return FileHeaderPartion(model, fileName, fileFormat);
             }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Partition headers differ only in the bed or water wording and the TOXPARB/TOXPARW label;
        /// any other name returns an empty string.
        /// </summary>
        public string FileHeaderPartion(Model model, string fileName, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            using (StringWriter sw = new StringWriter())
            {
                if (fileName == "partitionb.inp" || fileName == "partitionw.inp")
                {
                    string waterOrBed;
                    string idLetter;
                    if (fileName == "partitionb.inp")
                    {
                        waterOrBed = "Partition coefficients";
                        idLetter = "TOXPARB";
                        sw.WriteLine("C ** {0} - {2} spatially varying file for Bed - Version: {1}", fileName, EFDC_Data.Version, waterOrBed);
                    }
                    else
                    {
                        waterOrBed = "Partition coefficients";
                        idLetter = "TOXPARW";
                        sw.WriteLine("C ** {0} - {2} spatially varying file for water column - Version: {1}", fileName, EFDC_Data.Version, waterOrBed);
                    }
                    sw.WriteLine("C ** Project: " + m_model.ProjectTitle);
                    sw.WriteLine("C ** ");
                    sw.WriteLine("C **  One line per cell and partitioning coefficient for each sediment classes in the columns");
                    sw.WriteLine("C **  NSCM is the total of all cohesive and non-cohesive sediment classes");
                    sw.WriteLine("C **  Units of L/mg");
                    sw.WriteLine("C ** ");
                    sw.WriteLine("C **  L, I, J, {0}(L,1:NSCM)", idLetter);
                    sw.WriteLine("C ** ");
                    sw.WriteLine("C ** ");
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes nClasses blocks of per-cell values over nK layers. It is used for toxw.inp with
        /// one block per toxic, and for fpocw.inp with one block per sediment class.
        /// </summary>
        public void Write_TOX_IC(string strPath, string fileName, int nClasses, int nK, float[][][] IC, int prec, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int l, i, k;
            int start = 0;
            SedimentModule sed = new SedimentModule(m_model);
            // prec sets the mantissa digits: prec 5 yields " {0:0.00000E+00}", so 0.123 is written
            // as 1.23000E-01.
            var formatString = new string('0', prec) + "E+00";
            var textFormat = " {0:0." + formatString + "}";
            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(strPath, fileName)))
                {
                    // Water Column
                    for (i = start; i < nClasses; i++)
                    {
                        if (fileName == "toxw.inp")
                        {
                            // EEMS85 repeats the header before every block; other formats write it
                            // once, before the first block.
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85 || i == start)
                            {
                                sw.Write(FileHeader(m_model, fileName, fileFormat));
                            }
                            sw.WriteLine("C ****************************************************************************");
                            sw.WriteLine("{0,12:D} {1,6:D}   ! ** {2}", 1, 0, m_model.ToxicModule.Classes[i].Name);
                        }
                        else if (fileName == "fpocw.inp")
                        {
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85 || i == start)
                            {
                                sw.Write(FileHeader(m_model, fileName, fileFormat));
                            }

                            sw.WriteLine("C *****************************************************************************");
                            // The record 1 makes ReadFPOCIC take intype 1 on re-read, so values
                            // are expected after L, I, J.
                            sw.WriteLine("{0,12:D}   ! ** Fraction OC for Sed Class: {1}", 1, i + 1);
                        }
                        for (l = 0; l < m_model.Grid.LC; l++)
                        {
                            // Cells are looked up by l + 1, and only active ones are written; each
                            // row starts with ID + 1, Col and Row.
                            var cell = m_model.Grid.Cell(l + 1);
                            if (cell.IsActive)
                            {
                                sw.Write("{0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                                for (k = 0; k < nK; k++)
                                {
                                    // The focb names write a fixed plane index, 0 or 1, for every
                                    // layer instead of k.
                                    if (fileName == "focb.inp")
                                    {
                                        sw.Write(textFormat, IC[i][l][0]);
                                    }
                                    else if (fileName == "pseudo_focb.inp")
                                    {
                                        sw.Write(textFormat, IC[i][l][1]);
                                    }
                                    else
                                    {
                                        sw.Write(textFormat, IC[i][l][k]);
                                    }
                                }
                                sw.WriteLine();
                            }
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
        /// Writes one block per toxic, each introduced by its 1-based number and name. The header
        /// is written once whatever the format, and a row of nscm coefficients goes out for every
        /// non-null entry in Grid.Cells, active or not.
        /// </summary>
        public void Write_TOXPAR_IC(string strPath, string fileName, int nClasses, int nscm, float[][][] IC, int prec, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int l, i, k;
            int start = 0;
            SedimentModule sed = new SedimentModule(m_model);
            var formatString = new string('0', prec) + "E+00";
            var textFormat = " {0:0." + formatString + "}";
            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(strPath, fileName)))
                {
                    for (i = start; i < nClasses; i++)
                    {
                        if (i == start)
                        {
                            sw.Write(FileHeader(this.m_model, fileName, fileFormat));
                        }
                        sw.WriteLine("{0}  ! *** {1}", (i + 1), this.m_model.ToxicModule.Classes[i].Name);

                        for (l = 0; l < m_model.Grid.LC; l++)
                        {

                            var cell = m_model.Grid.Cells[l];
                            if (cell != null)
                            {
                                sw.Write("{0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                                for (k = 0; k < nscm; k++)
                                {

                                    sw.Write(textFormat, IC[i][l][k]);
                                }
                                sw.WriteLine();
                            }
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
        /// Writes one header, one record line and then one row per active cell, each row with L, I,
        /// J and up to nK values.
        /// </summary>
        public void Write_DOC_POC_IC(string strPath, string fileName, int nK, float[][] IC, int prec, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int l, k;
            SedimentModule sed = new SedimentModule(m_model);

            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(strPath, fileName)))
                {

                    sw.Write(FileHeader(m_model, fileName, fileFormat)); // is water columne or Bed

                    var formatString = new string('0', prec) + "E+00";
                    var textFormat = " {0:0." + formatString + "}";

                    // Water Column
                    if (fileName == "docw.inp" || fileName == "pocw.inp")
                    {
                        // Water files get just intype 1. docb.inp gets 1 1 and model KB, and the
                        // other bed-style names get 1 1 and nK, in the ISTYP IREAD KBINPUT order
                        // that ReadFPOCIC parses.
                        sw.WriteLine("{0,9:D}", 1);
                    }
                    // Bed
                    else if (fileName == "docb.inp")
                    {
                        sw.WriteLine("{0,9:D} {1,6:D} {2,7:D}", 1, 1, m_model.KB);
                    }
                    else
                    {
                        sw.WriteLine("{0,9:D} {1,6:D} {2,7:D}", 1, 1, nK);
                    }

                    for (l = 0; l < m_model.Grid.LC; l++)
                    {
                        var cell = m_model.Grid.Cell(l + 1);
                        if (cell.IsActive)
                        {
                            sw.Write(" {0,7:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                            // The k < IC[l].Length bound means a row never yields more values than
                            // it holds, even when nK is larger.
                            for (k = 0; k < nK && k < IC[l].Length; k++)
                            {
                                sw.Write(textFormat, IC[l][k]);
                            }
                            sw.WriteLine();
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
        /// Writes toxb.inp or fpocb.inp: a header (before every block for EEMS85, otherwise once),
        /// then per class a record 1 0 nK for toxb or 1 1 nK for fpocb, and rows for active cells.
        /// </summary>
        public void WriteTOXB_IC(string strPath, string fileName, int nClasses, int nK, float[][][] IC, int prec, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int l, i, k;

            var formatString = new string('0', prec) + "E+00";
            var textFormat = " {0:0." + formatString + "}";

            try
            {
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(strPath, fileName)))
                {

                    for (i = 0; i < nClasses; i++)
                    {
                        if (fileName == "toxb.inp")
                        {
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85 || i == 0)
                            {
                                sw.Write(FileHeader(m_model, fileName, fileFormat));
                            }
                            sw.WriteLine("C ****************************************************************************");
                            // The record 1 0 nK makes ReadFromFileBedIC take intype 1 and nK
                            // layers per row on re-read, with the class name after the ! marker.
                            sw.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! ** {3}", 1, 0, nK, m_model.ToxicModule.Classes[i].Name);
                        }
                        else if (fileName == "fpocb.inp")
                        {
                            if (fileFormat == Constants.Enums.InputFormat.EEMS85 || i == 0)
                            {
                                sw.Write(FileHeader(m_model, fileName, fileFormat));
                            }
                            sw.WriteLine("C ****************************************************************************");
                            sw.WriteLine(" {0,8:D} {1,6:D} {2,7:D}   ! ** Fraction OC for Sed Class: {3}", 1, 1, nK, i + 1);
                        }
                        for (l = 0; l < m_model.Grid.LC; l++)
                        {
                            var cell = m_model.Grid.Cell(l + 1);
                            // Missing or inactive cells produce no row.
                            if (cell == null || !cell.IsActive) continue;

                            sw.Write(" {0,6:D} {1,5:D} {2,5:D}", cell.ID + 1, cell.Col, cell.Row);
                            for (k = 0; k < nK; k++)
                            {
                                if (fileName == "toxb.inp")
                                {
                                    var dt = 0f;
                                    if (this.Classes[i].ITXBDUT == 0)   // g[tox] / m3 from sediment class k in layer k under cell i
                                    {
                                        // Bed toxic values go back to file units, inverting
                                        // ConvertSLayTox. ITXBDUT 0 divides by thickness only when
                                        // it is above 0.0001 and writes 0 otherwise: 0.2 over 0.1
                                        // gives 2.0.
                                        if (this.m_model.SedimentModule.ThicknessIC[l][k] > 0.0001)
                                        {
                                            dt = IC[i][l][k] / m_model.SedimentModule.ThicknessIC[l][k];
                                        }
                                    }
                                    else if (this.Classes[i].ITXBDUT == 1) // ug[tox] / g[sed] from sediment class k in layer k under cell i
                                    {
                                        // ITXBDUT 1 divides by the summed sediment mass and scales
                                        // by 1000: 100 with 2000 total gives 50, and no sediment
                                        // writes 0. ITXBDUT 2 is written as stored, and any other
                                        // value writes 0.
                                        var sedSum = 0f; // in g[sed]
                                        for (int s = 0; s < m_model.NSXD; s++)
                                            sedSum += m_model.SedimentModule.MassIC[s][l][k]; // SSED(L, K, S);
                                        if (sedSum > 0)
                                            dt = IC[i][l][k] / sedSum * 1000f;  //mgTox / gSed
                                    }
                                    else if (this.Classes[i].ITXBDUT == 2) // g[tox] / m3 total sediment mixture in layer k under cell i
                                    {
                                        dt = IC[i][l][k];
                                    }

                                    sw.Write(textFormat, dt);
                                }
                                else if (fileName == "fpocb.inp")
                                {
                                    sw.Write(textFormat, IC[i][l][k]);
                                }
                            }
                            sw.WriteLine();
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
        /// Mirrors the read conditions: mode 1 (DOC files) wants a class with ISTOC 1 or 2, mode 2
        /// (POC files) ISTOC 1, and mode 3 (FPOC files) ISTOC 2 or 3. Other modes, or no classes,
        /// return false.
        /// </summary>
        protected bool checkISTOC(int ipoc)
        {
            for (int i = 0; i < this.NTOX; i++)
            {
                if (ipoc == 1)
                {
                    if (Classes[i].ISTOC == 1 || Classes[i].ISTOC == 2)
                        return true;
                }
                else if (ipoc == 2)
                {
                    if (Classes[i].ISTOC == 1)
                        return true;
                }
                else if (ipoc == 3)
                {
                    if (Classes[i].ISTOC == 2 || Classes[i].ISTOC == 3)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Writes nothing while toxics are off. Bed files need sediment on and at least one bed
        /// layer, and each optional file uses the same selector and ISTOC tests as its reader;
        /// precision is fixed at 5 here.
        /// </summary>
        public override void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            int prec = 5; // default
            if (!m_model.IsToxicsOn)
                return;

            if (m_model.IsSedimentOn && this.m_model.KB > 0)
            {
                // Once the bed branch is entered, toxb.inp is written with every class and all
                // model KB layers.
                WriteTOXB_IC(strPath, "toxb.inp", this.NTOX, m_model.KB, this.BedToxicIC, prec, fileFormat);

                if (this.ISTDOCB == 1 && this.checkISTOC(1))
                    Write_DOC_POC_IC(strPath, "docb.inp", m_model.KB, this.DOCB, prec, fileFormat);
                if (this.ISTPOCB == 1 && this.checkISTOC(2))
                    Write_DOC_POC_IC(strPath, "pocb.inp", m_model.KB, this.POCB, prec, fileFormat);
                if (this.ISTPOCB == 3 && this.checkISTOC(3))
                    WriteTOXB_IC(strPath, "fpocb.inp", this.m_model.NSND + this.m_model.NSED, m_model.KB, this.FPOCB, prec, fileFormat);
                if (this.ISTPOCB == 4)
                {
                    Write_DOC_POC_IC(strPath, "focb.inp", m_model.KB, FOCB[0], prec, fileFormat);
                    // pseudo_focb.inp is written with the default format and KC as layer count,
                    // and Write_DOC_POC_IC caps each row at its stored length.
                    Write_DOC_POC_IC(strPath, "pseudo_focb.inp", m_model.Grid.KC, FOCB[1], prec);
                }
            }

            // Partition files depend only on IsVarParB/IsVarParW, not on sediment being on.
            if (this.IsVarParB)
                Write_TOXPAR_IC(strPath, "partitionb.inp", NTOX, m_model.NSND + m_model.NSED, this.TOXPARB, prec, fileFormat);
            if (this.IsVarParW)
                Write_TOXPAR_IC(strPath, "partitionw.inp", NTOX, m_model.NSND + m_model.NSED, this.TOXPARW, prec, fileFormat);


            // toxw.inp is written whenever toxics are on, with no further condition.
            Write_TOX_IC(strPath, "toxw.inp", this.NTOX, m_model.Grid.KC, this.ToxWC, prec, fileFormat);

            if (this.ISTDOCW == 1 && this.checkISTOC(1))
                Write_DOC_POC_IC(strPath, "docw.inp", m_model.Grid.KC, this.DOCW, prec, fileFormat);
            if (this.ISTPOCW == 1 && this.checkISTOC(2))
                Write_DOC_POC_IC(strPath, "pocw.inp", m_model.Grid.KC, this.POCW, prec, fileFormat);
            if (this.ISTPOCW == 3 && this.checkISTOC(3))
                Write_TOX_IC(strPath, "fpocw.inp", m_model.NSND + m_model.NSED, m_model.Grid.KC, this.FPOCW, prec, fileFormat);
        }

        /// <summary>
        /// Passes each cell-indexed array of the module, water column and bed, to
        /// Grid.UpdateCellArray with 0 as fill value.
        /// </summary>
        public void UpdateCellIndices()
        {
            // Water column
            m_model.Grid.UpdateCellArray(ref IC, 0.0f);
            m_model.Grid.UpdateCellArray(ref DOCW, 0.0f);
            m_model.Grid.UpdateCellArray(ref POCW, 0.0f);
            m_model.Grid.UpdateCellArray(ref FPOCW, 0.0f);

            // Bed
            m_model.Grid.UpdateCellArray(ref BedToxicIC, 0.0f); // ToxicSystems
            m_model.Grid.UpdateCellArray(ref DOCB, 0.0f);
            m_model.Grid.UpdateCellArray(ref POCB, 0.0f);
            m_model.Grid.UpdateCellArray(ref FPOCB, 0.0f);
            m_model.Grid.UpdateCellArray(ref FOCB, 0.0f);
        }
        #endregion

        /// <summary>
        /// Tox_Read.f90
        /// </summary>
        /// <param name="model"></param>
        public static void InitializeToxic(Model model)
        {
            // Seeds each class's reaction parameters from its inputs: bulk rates from
            // RKTOXW/RKTOXB, fixed biodegradation defaults, and the volatilisation molecular
            // weight from RMOLTX.
            foreach (ToxicClass inClass in model.ToxicModule.Classes)
            {
                inClass.BLK_KW = (float)inClass.RKTOXW;
                inClass.BLK_KB = (float)inClass.RKTOXB;
                inClass.BLK_MXD = 100.0f;
                inClass.BIO_KW = 0.0f;
                inClass.BIO_KB = 0.0f;
                inClass.BIO_MXD = 1.0f;
                inClass.BIO_Q10W = 1.5f;
                inClass.BIO_Q10B = 1.5f;
                inClass.BIO_TW = (float)inClass.TKTOXW;
                // Reference temperatures of 5 or below are replaced by 20: TKTOXW 0 gives BIO_TW
                // 20, while 25 stays 25; TRTOXB is treated the same way for BIO_TB.
                if (inClass.BIO_TW <= 5.0f)
                    inClass.BIO_TW = 20.0f;
                inClass.BIO_TB = (float)inClass.TRTOXB;
                if (inClass.BIO_TB <= 5.0f)
                    inClass.BIO_TB = 20.0f;
                inClass.vol.MW = (float)inClass.RMOLTX;
                inClass.vol.TCOEFF = 1.069f;
                inClass.vol.Mult = 1.0f;
            }
            // The step is TREF / NTSPTC computed in double and stored as float, so TREF 3600 with
            // NTSPTC 360 gives 10; the bed step takes the same value.
            model.ToxicModule.TOXSTEPW = (float)(model.Timing.TREF / model.Timing.NTSPTC);
            model.ToxicModule.TOXSTEPB = model.ToxicModule.TOXSTEPW;
        }
    }
}
