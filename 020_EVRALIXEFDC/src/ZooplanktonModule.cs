/*
 * Holds the parameters of each zooplankton group and moves them between memory and three forms: a
 * JSON file, a fixed-column card file with cards C01 to C12, and a DataTable for display. The
 * shared state is the list Classes and the count m_NC. NZOOP, ResizeClasses and the readers keep
 * the list length equal to m_NC, and every per-group card loop indexes Classes[k] for k below
 * m_NC. ReadFromFiles and WriteToFiles use the JSON path, with ZooplanktonData as the serialized
 * snapshot. The card writer pairs each header builder from InputCards with data lines in the same
 * key order, and the card reader parses that layout back, so C01 must come before C02, and C02
 * before the later cards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Module for zooplankton groups built on WCTransportModule with ZooplanktonClass as the
    /// per-group type. Members used here but not declared here, such as Classes, m_NC, m_model,
    /// header, FileIC, FileBC and ICStats, come from that base.
    /// </summary>
    public class ZooplanktonModule : WCTransportModule<ZooplanktonClass>
    {
        #region Fields (6)

        /// <summary>
        /// Initial condition switch, the second value of card C01; GetDataFrom copies it, and the
        /// card writer puts it back into C01.
        /// </summary>
        public int initial_flag;
        /// <summary>
        /// Predator-prey interaction switch, the third value of card C01. Only the card reader and
        /// card writer touch it; loading JSON leaves it unchanged.
        /// </summary>
        public int zoopl_interact_flag;
        /// <summary>
        /// Declared count of point sources from C12 or the JSON data. It can exceed
        /// point_sources.Count, because the C12 reader drops short lines, so any loop over the
        /// sources must be bounded by both.
        /// </summary>
        public int number_point_sources;
        /// <summary>
        /// Point source load switch. It starts from the water quality module's IWQPSL and is
        /// overwritten by C12 or JSON; a value of 2 makes WriteToFiles also write the zooplankton
        /// time series.
        /// </summary>
        public int source_load_option;
        /// <summary>
        /// Point sources, each with grid indices, a flow and one concentration per group. It stays
        /// null until C12 or JSON sets it; the C12 writer dereferences it only when
        /// number_point_sources is above zero.
        /// </summary>
        public List<PointSource> point_sources;

        /// <summary>
        /// Constant initial concentration per group from card C11, in group order. It is allocated
        /// with m_NC entries only when C11 is read, so its length can lag behind a later change of
        /// NZOOP.
        /// </summary>
        public float[] WQVZ;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Starts with zero groups and an empty class list; FileIC and FileBC name the card file
        /// and the series file.
        /// </summary>
        public ZooplanktonModule(Model model)
            : base(model, BoundaryConditions.ConstituentType.Zooplankton, 1)
        {
            FileIC = "zoop.inp";
            FileBC = "zplser.inp";
            m_prec = 5;
            m_NC = 0;

            // Both checks are needed because the module can be created without a model or before
            // the water quality module exists; in that case source_load_option keeps its default
            // of 0.
            if (model != null && model.WQModule != null)
            {
                source_load_option = model.WQModule.IWQPSL;
            }
            // Classes is non-null from construction, so ResizeClasses and the readers can use it
            // without a null check.
            Classes = new List<ZooplanktonClass>();
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Group count. Reading it returns m_NC. Writing it goes through ResizeClasses, which trims
        /// or pads the list to the new count and updates m_NC, and then sets ICStats to null, even
        /// when the count does not change.
        /// </summary>
        public int NZOOP
        {
            get { return m_NC; }
            set
            {
                ResizeClasses(value);
                ICStats = null;
            }
        }

        #endregion Properties

        #region Methods (28)

        /// <summary>
        /// Copies initial_flag and the groups from another module. The point source data, the other
        /// flags and WQVZ are not copied, and a null source leaves this module unchanged.
        /// </summary>
        public void GetDataFrom(ZooplanktonModule zooph) 
        {
            if (zooph == null) { return; }
            initial_flag = zooph.initial_flag;
            // The copy is assigned before NZOOP is set, so the resize acts on the copy and not on
            // the old list. If the source's list length and count disagree, the copy is brought to
            // the source's count.
            Classes = DeepCopyByExpressionTrees.DeepClone(zooph.Classes);
            NZOOP = zooph.NZOOP;
        }

        /// <summary>
        /// Sets m_NC and makes Classes exactly NC long, keeping the existing groups at the front.
        /// Extra groups are removed from the end, and missing ones are appended as new
        /// ZooplanktonClass objects numbered from the current count plus one. Example: with 2
        /// groups and NC = 4, groups 3 and 4 are appended; with NC = 1, the second group is
        /// removed. A null list is replaced with an empty one first.
        /// </summary>
        public override void ResizeClasses(int NC)
        {
            m_NC = NC;
            Classes = Classes ?? new List<ZooplanktonClass>();
            while (Classes.Count > m_NC)
                Classes.RemoveAt(Classes.Count - 1);
            while (Classes.Count < m_NC)
                Classes.Add(new ZooplanktonClass(Classes.Count + 1, 0, 0));
        }

        /// <summary>
        /// Reapplies the current count, for example after Classes has been replaced, so the list
        /// length again equals m_NC.
        /// </summary>
        public override void ResizeArrays()
        {
            ResizeClasses(m_NC);
        }

        /// <summary>
        /// Passes the water quality variable count to the ResizeArrays of each group present at the
        /// call. Groups added later by ResizeClasses are not reached, so call this again after
        /// changing the group count.
        /// </summary>
        public void ResizeArraysNWQZ(int nwqz)
        {
            foreach (ZooplanktonClass zoop in Classes)
                zoop.ResizeArrays(nwqz);
        }

        /// <summary>
        /// Forwards the algae count to the ResizeArraysGrazing of each existing group. Like
        /// ResizeArraysNWQZ, it reaches only the groups in Classes at the time of the call.
        /// </summary>
        public void ResizeArraysGrazing(int nalgae)
        {
            foreach (ZooplanktonClass zoop in Classes)
                zoop.ResizeArraysGrazing(nalgae);
        }

        /// <summary>
        /// Resets header so it holds a single entry, keyed zoop.inp, with an empty value.
        /// </summary>
        public override void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("zoop.inp", "");
        }

        /// <summary>
        /// Loads the module from JSON in the given folder. wq_zooplankton.jnp is tried first, and
        /// ZOOPLANKTON.JNP only when that file does not exist. An empty path returns before any
        /// file access; a missing file is handled by ReadZooplanktonJSON, which returns without
        /// change.
        /// </summary>
        public override void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            if (string.IsNullOrEmpty(strPath)) return;

            string jsonPath = Path.Combine(strPath, "wq_zooplankton.jnp");
            if (!File.Exists(jsonPath))
            {
                jsonPath = Path.Combine(strPath, "ZOOPLANKTON.JNP");
            }
            ReadZooplanktonJSON(model, jsonPath);
        }

        /// <summary>
        /// Writes the JSON snapshot under wq_zooplankton.jnp in strPath, the name ReadFromFiles
        /// tries first, so a folder written here reads back through that name.
        /// </summary>
        public override void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            WriteZooplanktonJSON(model, Path.Combine(strPath, "wq_zooplankton.jnp".ToLower()));


            // The series file is written only when the load option is 2. The option is read
            // through m_model.ZoopModule, so it is this instance's value only when this module is
            // the one the model holds. The call passes the water quality module's CWQSR, the
            // grid's KC and NWQV, and always uses EEMS10, whatever fileFormat was given.
            if (m_model.ZoopModule.source_load_option == 2)
                EVRALIX.EFDC.BoundaryConditions.ZooPlanktonData.WriteToFile(m_model, m_model.WQModule.CWQSR, EVRALIX.EFDC.BoundaryConditions.DataSeriesType.Zooplankton, m_model.Grid.KC, m_model.WQModule.NWQV, strPath, diag, Constants.Enums.InputFormat.EEMS10);
        }

        /// <summary>
        /// Returns the twelve cards C01 to C12 in file order, each paired with its header builder.
        /// WriteZooplanktonFile writes the cards in this list order and picks each data layout by
        /// card name, so reordering or renaming a card here changes the file layout.
        /// </summary>
        public static List<InputCard> InputCards(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            List<InputCard> lst = new List<InputCard>();
            InputCard.AddCard(lst, "C01", CardHeader_C1);
            InputCard.AddCard(lst, "C02", CardHeader_C2);
            InputCard.AddCard(lst, "C03", CardHeader_C3);
            InputCard.AddCard(lst, "C04", CardHeader_C4);
            InputCard.AddCard(lst, "C05", CardHeader_C5);
            InputCard.AddCard(lst, "C06", CardHeader_C6);
            InputCard.AddCard(lst, "C07", CardHeader_C7);
            InputCard.AddCard(lst, "C08", CardHeader_C8);
            InputCard.AddCard(lst, "C09", CardHeader_C9);
            InputCard.AddCard(lst, "C10", CardHeader_C10);
            InputCard.AddCard(lst, "C11", CardHeader_C11);
            InputCard.AddCard(lst, "C12", CardHeader_C12);
            return lst;
        }

        /// <summary>
        /// Header text for C01. Each CardHeader builder fills the out string with comment lines
        /// starting with '*' and ends with a caption line that names the columns. C01 opens with
        /// the asterisk banner; the others open with the separator line.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strAsterisks);
            sw.WriteLine("C01 ZOOPLANKTON MODEL");
            sw.WriteLine("*");
            sw.WriteLine("*      NZOOPL:  Number of zooplankton groups");
            sw.WriteLine("*      IZPLIC:  Initial condition switch");
            sw.WriteLine("*         = 0:  Spatially constant initial conditions (card C12)");
            sw.WriteLine("*         = 1:  Read initial condition file ICIZPL (none)");
            sw.WriteLine("*      IZPLPP:  Switch to interactions between zooplankton groups (predator-prey)");
            sw.WriteLine("*     NZPLCSR:  Concentration time series data for open boundaries");
            sw.WriteLine("*");
            sw.WriteLine("C01 NZOOPL    IZPLIC    IZPLPP   NZPLCSR");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the stoichiometry lines. Each data line holds the group number, the three
        /// ratios, and the group name after '!'.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C02 ZOOPLANKTON GENERAL PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        ANCZ:  Nitrogen to Carbon ratio in zooplankton (gN/gC)");
            sw.WriteLine("*        APCZ:  Phosphorus to Carbon ratio in zooplankton (gP/gC)");
            sw.WriteLine("*        ASCZ:  Silica to Carbon ratio in zooplankton (gSi/gC)");
            sw.WriteLine("*");
            sw.WriteLine("C02       ANCZ      APCZ      ASCZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the grazing threshold, the half-saturation prey density and the maximum
        /// ration. Unlike most headers, it ends with an extra '*' line before the data.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C03 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*         CTZ:  Carbon threshold for zooplankton grazing (gC/m3)");
            sw.WriteLine("*        KHCZ:  Prey density at which zooplankton grazing is halved (gC/m3)");
            sw.WriteLine("*       RMAXZ:  Maximum ration of zooplankton (g prey C/g zooplankton C/d)");
            sw.WriteLine("*");
            sw.WriteLine("C03        CTZ      KHCZ     RMAXZ ! NAME");
            sw.WriteLine("*");
            header = sw.ToString();
        }
        /// <summary>
        /// The caption shows three algae columns, which matches the writer: it always writes
        /// utilization_of_algae entries 0 to 2.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C04 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*         ULZ:  Utilization of labile particulate organic carbon");
            sw.WriteLine("*         URZ:  Utilization of labile particulate organic carbon");
            sw.WriteLine("*         UBZ:  Utilization of algaes by zooplankton ");
            sw.WriteLine("*");
            sw.WriteLine("C04       ULZ       URZ       UBZ1      UBZ2      UBZ3 ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the four grazing temperature parameters. The order is lower temperature,
        /// upper temperature, lower coefficient, upper coefficient, the same order the writer and
        /// reader use.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C05 ZOOPLANKTON GRAZING PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       TMZG1:  Lower end of optimal temperature for grazing ");
            sw.WriteLine("*       TMZG2:  Upper end of optimal temperature for grazing");
            sw.WriteLine("*       KTGZ1:  Effect of temperature below optimal on grazing");
            sw.WriteLine("*       KTGZ2:  Effect of temperature above optimal on grazing");
            sw.WriteLine("*");
            sw.WriteLine("C05      TMZG1     TMZG2     KTGZ1     KTGZ2 ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// The text states that FPDBZ + FPIBZ and FNDBZ + FNIBZ must each sum to 1; nothing in this
        /// module checks those sums on read or write.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C06 ZOOPLANKTON BASAL METABOLISM PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        TRZB:  Reference temperature for zooplankton metabolism ");
            sw.WriteLine("*        KTBZ:  Effect of temperature on metabolism of zooplankton");
            sw.WriteLine("*        BMRZ:  Metabolic rate of zooplankton at reference temperature (1/day)");
            sw.WriteLine("*       FPDBZ:  Fraction of basal metabolism phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIBZ:  Fraction of basal metabolism phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNDBZ:  Fraction of basal metabolism nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIBZ:  Fraction of basal metabolism nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FPDBZ + FPIBZ = 1");
            sw.WriteLine("*       FNDBZ + FNIBZ = 1");
            sw.WriteLine("*");
            sw.WriteLine("C06       TRZB      KTBZ      BMRZ     FPDBZ     FPIBZ     FNDBZ     FNIBZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the predation reference temperature, temperature effect and reference rate.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C07 ZOOPLANKTON PREDATION PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*        TRZP:  Reference temperature for zooplankton predation");
            sw.WriteLine("*        KTPZ:  Effect of temperature on predation of zooplankton");
            sw.WriteLine("*        PRRZ:  Predation rate of zooplankton at reference temperature (1/day)");
            sw.WriteLine("*");
            sw.WriteLine("C07       TRZP      KTPZ      PRRZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Lists the carbon, phosphorus, nitrogen and silica fractions produced by predation, and
        /// the sums each set must meet. Each data line carries 13 fractions after the group number.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C08 ZOOPLANKTON PREDATION PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       FCLPZ:  Fraction of predated carbon produced by zooplankton as LPOC");
            sw.WriteLine("*       FCRPZ:  Fraction of predated carbon produced by zooplankton as RPOC");
            sw.WriteLine("*       FCDPZ:  Fraction of predated carbon produced by zooplankton as DOC");
            sw.WriteLine("*       FPLPZ:  Fraction of predated phosphorus produced by zooplankton as LPOP");
            sw.WriteLine("*       FPRPZ:  Fraction of predated phosphorus produced by zooplankton as RPOP");
            sw.WriteLine("*       FPDPZ:  Fraction of predated phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIPZ:  Fraction of predated phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNLPZ:  Fraction of predated nitrogen produced by zooplankton as LPON");
            sw.WriteLine("*       FNRPZ:  Fraction of predated nitrogen produced by zooplankton as RPON");
            sw.WriteLine("*       FNDPZ:  Fraction of predated nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIPZ:  Fraction of predated nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*       FSPPZ:  Fraction of predated Silica produced by zooplankton as SU");
            sw.WriteLine("*       FSAPZ:  Fraction of predated Silica produced by zooplankton as SA");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FCDPZ + FCLPZ + FCRPZ = 1");
            sw.WriteLine("*       FPLPZ + FPRPZ + FPDPZ + FPIPZ = 1");
            sw.WriteLine("*       FNLPZ + FNRPZ + FNDPZ + FNIPZ = 1");
            sw.WriteLine("*       FSPPZ + FSAPZ = 1");
            sw.WriteLine("*");
            sw.WriteLine("C08      FCDPZ     FCLPZ     FCRPZ     FPLPZ     FPRPZ     FPDPZ     FPIPZ     FNLPZ     FNRPZ     FNDPZ     FNIPZ     FSPPZ     FSAPZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the two low-oxygen death parameters.
        /// </summary>
        public static void CardHeader_C9(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C09 ZOOPLANKTON DEATH PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*      DOCRIT:  Critical DO concentration below which zooplankton death occurs (g DO/m3)");
            sw.WriteLine("*      DZEROZ:  Zooplankton death at zero DO concentration (1/day)");
            sw.WriteLine("*");
            sw.WriteLine("C09     DOCRIT    DZEROZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Same 13-fraction layout as C08, but for death instead of predation.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C10 ZOOPLANKTON DEATH PARAMETERS");
            sw.WriteLine("*");
            sw.WriteLine("*       FCLDZ:  Fraction of death carbon produced by zooplankton as LPOC");
            sw.WriteLine("*       FCRDZ:  Fraction of death carbon produced by zooplankton as LROC");
            sw.WriteLine("*       FCDDZ:  Fraction of death carbon produced by zooplankton as DOC");
            sw.WriteLine("*       FPLDZ:  Fraction of death phosphorus produced by zooplankton as LPOP");
            sw.WriteLine("*       FPRDZ:  Fraction of death phosphorus produced by zooplankton as RPOP");
            sw.WriteLine("*       FPDDZ:  Fraction of death phosphorus produced by zooplankton as DOP");
            sw.WriteLine("*       FPIDZ:  Fraction of death phosphorus produced by zooplankton as PO4");
            sw.WriteLine("*       FNLDZ:  Fraction of death nitrogen produced by zooplankton as LPON");
            sw.WriteLine("*       FNRDZ:  Fraction of death nitrogen produced by zooplankton as RPON");
            sw.WriteLine("*       FNDDZ:  Fraction of death nitrogen produced by zooplankton as DON");
            sw.WriteLine("*       FNIDZ:  Fraction of death nitrogen produced by zooplankton as NH4");
            sw.WriteLine("*       FSPDZ:  Fraction of death Silica produced by zooplankton as SU");
            sw.WriteLine("*       FSADZ:  Fraction of death Silica produced by zooplankton as SA");
            sw.WriteLine("*");
            sw.WriteLine("* Notes, the following must sum to 1.0:");
            sw.WriteLine("*       FCDDZ + FCLDZ + FCRDZ = 1");
            sw.WriteLine("*       FPLDZ + FPRDZ + FPDDZ + FPIDZ = 1");
            sw.WriteLine("*       FNLDZ + FNRDZ + FNDDZ + FNIDZ = 1");
            sw.WriteLine("*       FSPDZ + FSADZ = 1");
            sw.WriteLine("*");
            sw.WriteLine("C10      FCDDZ     FCLDZ     FCRDZ     FPLDZ     FPRDZ     FPDDZ     FPIDZ     FNLDZ     FNRDZ     FNDDZ     FNIDZ     FSPDZ     FSADZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the constant initial concentration per group. Its data lines hold only the
        /// group number and the WQVZ value, with no name.
        /// </summary>
        public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C11 SPATIALLY/TEMPORALLY CONSTANT INITIAL CONDITION");
            sw.WriteLine("*");
            sw.WriteLine("*       WQVZ:  Zooplankton concentration (gC/m3)");
            sw.WriteLine("*");
            sw.WriteLine("C11       WQVZ ! NAME");
            header = sw.ToString();
        }
        /// <summary>
        /// Caption for the point source block: one line with the load switch and the source count,
        /// then one line per source with I, J, K, NSR, the flow and one concentration per group.
        /// </summary>
        public static void CardHeader_C12(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(MasterCards.strSeparator);
            sw.WriteLine("C12 SPATIALLY/TEMPORALLY BOUNDARY CONDITION");
            sw.WriteLine("*");
            sw.WriteLine("*      IZPPSL: Point source load switch");
            sw.WriteLine("*          = 0 Use constant point source loads");
            sw.WriteLine("*          = 1 Use time-variable point source CONCENTRATIONS from ZPLSER.INP file");
            sw.WriteLine("*      NZPLPS: Number of point sources");
            sw.WriteLine("*");
            sw.WriteLine("* Following the line and the header enter the I J and NSR (series ID).");
            sw.WriteLine("* You must also enter then a mass flow rate(ZPSQ, m^3/s) followed by.");
            sw.WriteLine("*");
            sw.WriteLine("* Constant loadings (Conc, g/m3 as C) for each zooplankton group.");
            sw.WriteLine("*");
            sw.WriteLine("*            I         J         K       NSR      ZPSQ     ZCSL1");
            sw.WriteLine("C12     IZPLPS    NZPLPS");
            header = sw.ToString();
        }

        /// <summary>
        /// Serializes a ZooplanktonData snapshot built from the model. Any exception, for example a
        /// locked file, is reported through CommonLib.
        /// </summary>
        public void WriteZooplanktonJSON(Model model, string fileName)
        {
            // The snapshot is built before the try, so a failure while ZooplanktonData gathers
            // model data is not reported through CommonLib.
            ZooplanktonData data = new ZooplanktonData(model);
            try
            {
                // The whole indented text is built in memory first; File.WriteAllText then
                // replaces any existing file in one call.
                string jsonString = JsonConvert.SerializeObject(data, Formatting.Indented);
                File.WriteAllText(fileName, jsonString);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return;
            }

        }
        /// <summary>
        /// Writes the card file. For each card from InputCards, it writes the header text and then
        /// that card's data lines. Per-group cards write one line per group, from k = 0 to m_NC -
        /// 1, starting with the 1-based group number; C02 to C10 end with '! name'. The file name
        /// is lowercased before opening. Any exception goes to CommonLib, and text written before
        /// the failure stays in the file.
        /// </summary>
        public void WriteZooplanktonFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                List<InputCard> lst = InputCards(model, fileFormat);
                String strKey, str;
                using StreamWriter sw = new StreamWriter(fileName.ToLower());
                foreach (InputCard item in lst)
                {
                    strKey = item.Name;
                    str = string.Empty;
                    // A card without a header function writes no header text but still gets its
                    // data lines below.
                    if (item.Function != null) item.Function(model, out str, fileFormat);
                    sw.Write(str);

                    if (strKey == "C01")
                    {
                        // The fourth C01 value is the count of model.WQModule.CWQSR, not a field
                        // of this module; the reader parses only the first three values.
                        sw.WriteLine(" {0,9} {1,9} {2,9} {3,9}", m_NC, initial_flag, zoopl_interact_flag, model.WQModule.CWQSR.Count);
                    }
                    else if (strKey == "C02")
                    {
                        // Reads Classes[k] for each k below m_NC, so Classes must hold at least
                        // m_NC groups; ResizeClasses and both readers keep it that way.
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} ! {4}", k + 1, zoop.stoichiometry.nitrogen_to_carbon_ratio, zoop.stoichiometry.phosphorus_to_carbon_ratio, zoop.stoichiometry.silica_to_carbon_ratio, zoop.Name);
                        }
                    }
                    else if (strKey == "C03")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} ! {4}", k + 1, zoop.grazing.carbon_threshold, zoop.grazing.halved_grazing_prey_density, zoop.grazing.maximum_ration, zoop.Name);
                        }
                    }
                    else if (strKey == "C04")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            // Exactly three algae values are written, indices 0 to 2, whatever the
                            // algae count. The C04 reader accepts any number of trailing values,
                            // up to NALGAE.
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} ! {6}", k + 1, zoop.grazing.utilization_of_LPOC, zoop.grazing.utilization_of_RPOC,
                                zoop.grazing.utilization_of_algae[0], zoop.grazing.utilization_of_algae[1], zoop.grazing.utilization_of_algae[2], zoop.Name);
                        }
                    }
                    else if (strKey == "C05")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} ! {5}", k + 1, zoop.grazing.optimal_grazing.lower_temperature, zoop.grazing.optimal_grazing.upper_temperature, zoop.grazing.optimal_grazing.lower_coefficient, zoop.grazing.optimal_grazing.upper_coefficient, zoop.Name);
                        }
                    }
                    else if (strKey == "C06")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} ! {8}", k + 1, zoop.metabolism.reference_temperature, zoop.metabolism.effect_of_temperature, zoop.metabolism.reference_rate,
                                zoop.metabolism.fraction_of_phosphorus.DOP, zoop.metabolism.fraction_of_phosphorus.PO4, zoop.metabolism.fraction_of_nitrogen.DON, zoop.metabolism.fraction_of_nitrogen.NH4, zoop.Name);
                        }
                    }
                    else if (strKey == "C07")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} ! {4}", k + 1, zoop.predation.reference_temperature, zoop.predation.effect_of_temperature, zoop.predation.reference_rate, zoop.Name);
                        }
                    }
                    else if (strKey == "C08")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            // Values are written in this order: carbon LPOC, RPOC, DOC; phosphorus
                            // LPOP, RPOP, DOP, PO4; nitrogen LPON, RPON, DON, NH4; silica SU, SA.
                            // The C08 reader takes values 1 to 13 in the same order.
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} {9,9} {10,9} {11,9} {12,9} {13,9} ! {14}", k + 1,
                                zoop.predation.fraction_of_carbon.LPOC, zoop.predation.fraction_of_carbon.RPOC, zoop.predation.fraction_of_carbon.DOC,
                                zoop.predation.fraction_of_phosphorus.LPOP, zoop.predation.fraction_of_phosphorus.RPOP, zoop.predation.fraction_of_phosphorus.DOP, zoop.predation.fraction_of_phosphorus.PO4,
                                zoop.predation.fraction_of_nitrogen.LPON, zoop.predation.fraction_of_nitrogen.RPON, zoop.predation.fraction_of_nitrogen.DON, zoop.predation.fraction_of_nitrogen.NH4,
                                zoop.predation.fraction_of_silica.SU, zoop.predation.fraction_of_silica.SA, zoop.Name);
                        }
                    }
                    else if (strKey == "C09")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            sw.WriteLine("{0,4} {1,9} {2,9} ! {3}", k + 1, zoop.death.critical_DO, zoop.death.zero_DO_rate, zoop.Name);
                        }
                    }
                    else if (strKey == "C10")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            // Same order as C08, drawn from the death fractions; the C10 reader
                            // maps values 1 to 13 back the same way.
                            sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} {9,9} {10,9} {11,9} {12,9} {13,9} ! {14}", k + 1,
                                zoop.death.fraction_of_carbon.LPOC, zoop.death.fraction_of_carbon.RPOC, zoop.death.fraction_of_carbon.DOC,
                                zoop.death.fraction_of_phosphorus.LPOP, zoop.death.fraction_of_phosphorus.RPOP, zoop.death.fraction_of_phosphorus.DOP, zoop.death.fraction_of_phosphorus.PO4,
                                zoop.death.fraction_of_nitrogen.LPON, zoop.death.fraction_of_nitrogen.RPON, zoop.death.fraction_of_nitrogen.DON, zoop.death.fraction_of_nitrogen.NH4,
                                zoop.death.fraction_of_silica.SU, zoop.death.fraction_of_silica.SA, zoop.Name);
                        }
                    }
                    else if (strKey == "C11")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            // Missing WQVZ entries are written as 0. WQVZ is set only by
                            // reading C11, so before that read it is null.
                            sw.WriteLine("{0,4} {1,9}", k + 1, WQVZ != null && k < WQVZ.Length ? WQVZ[k] : 0f);
                        }
                    }
                    else if (strKey == "C12")
                    {
                        // The empty first argument fills the 4-character column where other cards
                        // put the group number. The load switch and the declared source count
                        // follow it.
                        sw.WriteLine("{0,4} {1,9} {2,9}", "", source_load_option, number_point_sources);
                        // Bounded by both the declared count and the list size. When
                        // number_point_sources is 0, the list is never touched, so point_sources
                        // may be null there.
                        for (int n = 0; n < number_point_sources && n < point_sources.Count; n++)
                        {
                            PointSource ps = point_sources[n];
                            sw.Write("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9}", "", ps.I, ps.J, ps.K, ps.NSR, ps.PSQ);
                            // Writes at most m_NC concentrations per source. A source that holds
                            // fewer writes only what it has, and the C12 reader would then drop
                            // that line, because it needs 5 + m_NC values.
                            for (int k = 0; k < m_NC && k < ps.concentrations.Count; k++)
                            {
                                sw.Write(" {0,9}", ps.concentrations[k]);
                            }
                            sw.WriteLine();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Rebuilds Classes from the JSON groups while keeping, by position, each existing group's
        /// IsActive and IC_Constant. Example: with 3 existing groups and 4 groups in the file,
        /// groups 1 to 3 keep their old values and group 4 keeps the values its constructor gives.
        /// A missing file returns at once. Deserialization and rebuild errors are shown through
        /// DialogService, but errors from File.ReadAllText are not caught here.
        /// </summary>
        private void ReadZooplanktonJSON(Model model, string fileName)
        {
            if (!File.Exists(fileName)) return;
            String text = File.ReadAllText(fileName);
            try
            {
                ZooplanktonData data = JsonConvert.DeserializeObject<ZooplanktonData>(text);
                if (data != null)
                {
                    // Captured before Classes.Clear, so that these two per-group settings survive
                    // the rebuild.
                    List<bool> isActiveList = new List<bool>();
                    List<float> icList = new List<float>();
                    foreach (ZooplanktonClass existingClass in Classes)
                    {
                        isActiveList.Add(existingClass.IsActive);
                        icList.Add(existingClass.IC_Constant);
                    }

                    Classes.Clear();
                    for (int i = 0; i < data.groups.Count; i++)
                    {
                        // Each group is built from its JSON entry with the model's NWQZ and
                        // NALGAE, and numbered from 1.
                        ZooplanktonClass phyto = new ZooplanktonClass(i + 1, model.WQModule.NWQZ, data.groups[i], model.NALGAE);
                        if (i < isActiveList.Count) phyto.IsActive = isActiveList[i];
                        if (i < icList.Count) phyto.IC_Constant = icList[i];
                        Classes.Add(phyto);
                    }
                    // Sets both the model's count and this module's count. The NZOOP setter sees a
                    // list that already has Classes.Count entries, so it only updates m_NC and
                    // clears ICStats.
                    this.Model.NZOOP = Classes.Count;
                    NZOOP = Classes.Count;
                    number_point_sources = data.number_point_sources;
                    source_load_option = data.source_load_option;
                    // The list from the file is used as it is, so number_point_sources and
                    // point_sources.Count can differ when the file has them differ.
                    point_sources = data.point_sources;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message);
            }
        }
        /// <summary>
        /// Parses the card file line by line. A line starting with a card key triggers reading that
        /// card's data lines through InputUtilities.ReadDataLine. C01 must come first because it
        /// sets m_NC, and C02 must come before C03 to C11 because it recreates Classes, which those
        /// cards index by position. The group number at the start of each data line is never read.
        /// A number that fails TryParse becomes 0. A missing file returns without change and prints
        /// an error only when diag.CheckFileExist is set.
        /// </summary>
        public void ReadZooplanktonFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!File.Exists(fileName))
            {
                if (diag.CheckFileExist)
                {
                    Console.WriteLine("Error: File not <{0}> found.", fileName);
                }
                return;
            }
            String strKey, str;
            String strError = "Error: Invalid data format for class {0} in card {1}!";
            string[] values;
            int n;
            if (diag != null) diag.Text = "Reading " + fileName + "...";
            try
            {
                using StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine().Trim();
                    // An empty line ends the whole read, not just the current card, so blank lines
                    // must not separate cards.
                    if (string.IsNullOrEmpty(str)) break;
                    // A line starting with '--' also consumes the line after it without parsing
                    // it.
                    if (str.Length >= 2 && str.Substring(0, 2) == "--") { if (!sr.EndOfStream)str = sr.ReadLine(); }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C01")
                    {
                        // values[0] to values[2] become the group count, the initial switch and
                        // the interaction switch. m_NC is set directly rather than through NZOOP,
                        // so Classes is not resized here and ICStats is left as it was; the list
                        // is rebuilt only when C02 is read.
                        n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                        if (n > 2)
                        {
                            int.TryParse(values[0], out m_NC); //number of groups
                            int.TryParse(values[1], out initial_flag); //initial condition switch
                            int.TryParse(values[2], out zoopl_interact_flag); //interaction flag
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C02")
                    {
                        // C02 rebuilds the group list from scratch with m_NC groups, so any
                        // earlier groups and their settings are lost. A group whose line has too
                        // few values is still added with its constructor defaults, and an error is
                        // printed.
                        Classes.Clear();
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = new ZooplanktonClass(k + 1, model.WQModule.NWQZ, m_model.NALGAE);
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 3)
                            {
                                // Every card overwrites the group name with the key of its own
                                // line, so the last card read decides the name.
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.stoichiometry.nitrogen_to_carbon_ratio);
                                float.TryParse(values[2], out zoop.stoichiometry.phosphorus_to_carbon_ratio);
                                float.TryParse(values[3], out zoop.stoichiometry.silica_to_carbon_ratio);
                            }
                            else Console.WriteLine(strError, k + 1, "C02");
                            Classes.Add(zoop);
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C03")
                    {
                        // Updates the groups in place. If C02 has not run and Classes is shorter
                        // than m_NC, the index error ends the read through the catch below.
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 3)
                            {
                                zoop.Name = strKey;

                                float.TryParse(values[1], out zoop.grazing.carbon_threshold);
                                float.TryParse(values[2], out zoop.grazing.halved_grazing_prey_density);
                                float.TryParse(values[3], out zoop.grazing.maximum_ration);
                            }
                            else Console.WriteLine(strError, k + 1, "C03");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C04")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 5)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.grazing.utilization_of_LPOC);
                                float.TryParse(values[2], out zoop.grazing.utilization_of_RPOC);
                                // The algae values start at values[3]. Reading stops at the first
                                // value that fails to parse, or once NALGAE values are stored.
                                // Example: with NALGAE = 2 and values 0.1, 0.2 and 0.3 from index
                                // 3, it stores 0.1 and 0.2 and ignores 0.3. The n > 5 check still
                                // requires at least three algae columns.
                                for (int i = 3; i < values.Length; i++)
                                {
                                    float val = 0f;
                                    if (!float.TryParse(values[i], out val) || i - 3 >= m_model.NALGAE)
                                    {
                                        break;
                                    }
                                    zoop.grazing.utilization_of_algae[i - 3] = val;
                                }
                            }
                            else Console.WriteLine(strError, k + 1, "C04");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C05")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 4)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.grazing.optimal_grazing.lower_temperature);
                                float.TryParse(values[2], out zoop.grazing.optimal_grazing.upper_temperature);
                                float.TryParse(values[3], out zoop.grazing.optimal_grazing.lower_coefficient);
                                float.TryParse(values[4], out zoop.grazing.optimal_grazing.upper_coefficient);
                            }
                            else Console.WriteLine(strError, k + 1, "C05");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C06")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            // Needs eight values: the group number, three metabolism parameters
                            // and four fractions.
                            if (n > 7)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.metabolism.reference_temperature);
                                float.TryParse(values[2], out zoop.metabolism.effect_of_temperature);
                                float.TryParse(values[3], out zoop.metabolism.reference_rate);

                                float.TryParse(values[4], out zoop.metabolism.fraction_of_phosphorus.DOP);
                                float.TryParse(values[5], out zoop.metabolism.fraction_of_phosphorus.PO4);
                                float.TryParse(values[6], out zoop.metabolism.fraction_of_nitrogen.DON);
                                float.TryParse(values[7], out zoop.metabolism.fraction_of_nitrogen.NH4);
                            }
                            else Console.WriteLine(strError, k + 1, "C06");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C07")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 3)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.predation.reference_temperature);
                                float.TryParse(values[2], out zoop.predation.effect_of_temperature);
                                float.TryParse(values[3], out zoop.predation.reference_rate);
                            }
                            else Console.WriteLine(strError, k + 1, "C07");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C08")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            // Needs fourteen values: the group number, then the 13 fractions in
                            // the writer's order.
                            if (n > 13)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.predation.fraction_of_carbon.LPOC);
                                float.TryParse(values[2], out zoop.predation.fraction_of_carbon.RPOC);
                                float.TryParse(values[3], out zoop.predation.fraction_of_carbon.DOC);

                                float.TryParse(values[4], out zoop.predation.fraction_of_phosphorus.LPOP);
                                float.TryParse(values[5], out zoop.predation.fraction_of_phosphorus.RPOP);
                                float.TryParse(values[6], out zoop.predation.fraction_of_phosphorus.DOP);
                                float.TryParse(values[7], out zoop.predation.fraction_of_phosphorus.PO4);

                                float.TryParse(values[8], out zoop.predation.fraction_of_nitrogen.LPON);
                                float.TryParse(values[9], out zoop.predation.fraction_of_nitrogen.RPON);
                                float.TryParse(values[10], out zoop.predation.fraction_of_nitrogen.DON);
                                float.TryParse(values[11], out zoop.predation.fraction_of_nitrogen.NH4);

                                float.TryParse(values[12], out zoop.predation.fraction_of_silica.SU);
                                float.TryParse(values[13], out zoop.predation.fraction_of_silica.SA);
                            }
                            else Console.WriteLine(strError, k + 1, "C08");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C09")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 2)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.death.critical_DO);
                                float.TryParse(values[2], out zoop.death.zero_DO_rate);
                            }
                            else Console.WriteLine(strError, k + 1, "C09");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C10")
                    {
                        for (int k = 0; k < m_NC; k++)
                        {
                            ZooplanktonClass zoop = Classes[k];
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 13)
                            {
                                zoop.Name = strKey;
                                float.TryParse(values[1], out zoop.death.fraction_of_carbon.LPOC);
                                float.TryParse(values[2], out zoop.death.fraction_of_carbon.RPOC);
                                float.TryParse(values[3], out zoop.death.fraction_of_carbon.DOC);

                                float.TryParse(values[4], out zoop.death.fraction_of_phosphorus.LPOP);
                                float.TryParse(values[5], out zoop.death.fraction_of_phosphorus.RPOP);
                                float.TryParse(values[6], out zoop.death.fraction_of_phosphorus.DOP);
                                float.TryParse(values[7], out zoop.death.fraction_of_phosphorus.PO4);

                                float.TryParse(values[8], out zoop.death.fraction_of_nitrogen.LPON);
                                float.TryParse(values[9], out zoop.death.fraction_of_nitrogen.RPON);
                                float.TryParse(values[10], out zoop.death.fraction_of_nitrogen.DON);
                                float.TryParse(values[11], out zoop.death.fraction_of_nitrogen.NH4);

                                float.TryParse(values[12], out zoop.death.fraction_of_silica.SU);
                                float.TryParse(values[13], out zoop.death.fraction_of_silica.SA);
                            }
                            else Console.WriteLine(strError, k + 1, "C10");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C11")
                    {
                        // WQVZ is reallocated to m_NC entries each time C11 is read, so an entry
                        // whose line is too short stays 0.
                        WQVZ = new float[m_NC];
                        for (int k = 0; k < m_NC; k++)
                        {
                            n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                            if (n > 1)
                            {
                                float.TryParse(values[1], out WQVZ[k]);
                            }
                            else Console.WriteLine(strError, k + 1, "C11");
                        }
                    }
                    else if (str.Length >= 3 && str.Substring(0, 3) == "C12")
                    {
                        // The first line holds the load switch and the declared count. Each
                        // following source line is kept only with at least 5 + m_NC values;
                        // shorter lines are dropped without a message, so point_sources can end up
                        // shorter than number_point_sources. Example: with m_NC = 2, a line needs
                        // seven values: I, J, K, NSR, the flow and two concentrations.
                        n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                        if (n > 1)
                        {
                            int.TryParse(values[0], out source_load_option);
                            int.TryParse(values[1], out number_point_sources);
                            point_sources = new List<PointSource>();
                            for (int iNP = 0; iNP < number_point_sources; iNP++)
                            {
                                n = InputUtilities.ReadDataLine(sr, out values, out strKey);
                                if (n >= 5 + m_NC)
                                {
                                    PointSource ps = new PointSource();
                                    int.TryParse(values[0], out ps.I);
                                    int.TryParse(values[1], out ps.J);
                                    int.TryParse(values[2], out ps.K);
                                    int.TryParse(values[3], out ps.NSR);
                                    float.TryParse(values[4], out ps.PSQ);
                                    ps.concentrations = new List<float>();
                                    for (int k = 0; k < m_NC; k++)
                                    {
                                        float val = 0;
                                        // Values beyond the group count are ignored, and a
                                        // concentration that fails to parse is stored as 0.
                                        float.TryParse(values[5 + k], out val);
                                        ps.concentrations.Add(val);
                                    }
                                    point_sources.Add(ps);
                                }
                            }
                        }
                        else Console.WriteLine("Error: Invalid data format in card {0}!", "C12");
                    }
                    else if (Utilities.Comments.Contains(str[0])) { }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception ends the read and is reported through CommonLib, leaving every
                // field set before it in place.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes only the comment header of the shellfish farm file: a title with the jnp name and
        /// EFDC_Data.Version, the project title, and notes on the ISTYPE and VALUES layout. The
        /// path is lowercased before opening, and errors are reported through CommonLib.
        /// </summary>
        public void WriteFarmFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName.ToLower()))
                {
                    sw.WriteLine("*  {0} - SHELLFISH FARM POSITION - Version: {1}", "shffarm.jnp", EFDC_Data.Version);
                    sw.WriteLine("*  Project: " + model.ProjectTitle);
                    sw.WriteLine("* ");
                    sw.WriteLine("*  ISTYPE: 0 - VALUES");
                    sw.WriteLine("*          1 - L, I, J, VALUES");
                    sw.WriteLine("* ");
                    sw.WriteLine("*  VALUES:    (FARMCELL(M), FARMGR(M),");
                    sw.WriteLine("*             (EA(M,N), (AQHR(M,N,K))))");
                    sw.WriteLine("* ");
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }
        /// <summary>
        /// Skips blank lines and comment lines, then splits the first remaining line on whitespace
        /// and commas. With four or more tokens, token 0 is read as the cell count and tokens 2 and
        /// 3 as the farm ratio and depth; token 1 is not read. A token that fails to parse gives 0.
        /// A missing file is handled as in ReadZooplanktonFile.
        /// </summary>
        public void ReadFarmFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            if (!File.Exists(fileName))
            {
                if (diag.CheckFileExist)
                {
                    Console.WriteLine("Error: File not <{0}> found.", fileName);
                }
                return;
            }
            String str;
            string[] strary;
            int totalCell = 1;
            float farmratio = 1;
            float depth = 0;
            try
            {
                using StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                do
                {
                    str = sr.ReadLine().Trim();

                } while (!sr.EndOfStream && (string.IsNullOrEmpty(str) || Utilities.Comments.Contains(str[0])));
                // Runs of spaces, tabs and commas all count as one separator, so "3, 0, 1.5, 2"
                // gives four tokens.
                strary = Regex.Split(str, @"[\s,]+");
                if (strary.Length > 3)
                {
                    int.TryParse(strary[0], out totalCell);
                    float.TryParse(strary[2], out farmratio);
                    float.TryParse(strary[3], out depth);
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }
        /// <summary>
        /// Builds a display table with a Parameter column and one "Group n" column for each entry
        /// of group, with one row per parameter. Labels are taken from the phytoplankton class
        /// count, while values are placed using m_model.NALGAE, so the rows line up only when those
        /// two counts match. The table gets 58 + nalgae rows, five more than are labelled, so the
        /// last five rows stay empty.
        /// </summary>
        public DataTable SpeciesTable(List<ZooplanktonClass> group)
        {
            DataTable table = new DataTable("group");
            int nalgae = m_model.PhytoModule.Classes.Count;
            table.Columns.Add("Parameter");

            for (int n = 0; n < group.Count; n++)
                table.Columns.Add(string.Format("Group {0}", n + 1));
            DataRow row = null;
            // Example: with 3 algae, 61 rows are created and the labels fill rows 0 to 55.
            for (int n = 0; n < (57 + nalgae + 1); n++)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }
            {
                table.Rows[0][0] = "Name";
                table.Rows[1][0] = "Nitrogen to Carbon ratio (gN/gC)";
                table.Rows[2][0] = "Phosphorus to Carbon ratio (gP/gC)";
                table.Rows[3][0] = "Silica to Carbon ratio (gSi/gC)";
                table.Rows[4][0] = "Carbon threshold for grazing (gC/m³)";
                table.Rows[5][0] = "Prey density at which grazing is halved (gC/m³)";
                table.Rows[6][0] = "Critical DO below which death occurs (gDO/m³)";
                table.Rows[7][0] = "Zooplankton death at zero DO concentration";
                table.Rows[8][0] = "Utilization of LPOC";
                table.Rows[9][0] = "Utilization of RPOC";
                table.Rows[10][0] = "Utilization of DOC";
                table.Rows[11][0] = "Utilization of other zooplankton";
                // The algae rows start at row 12. The maximum ration row follows them, and the
                // remaining 40 labels start one row later, at 13 + nalgae.
                int last = 12 + nalgae;
                for (int i = 0; i < nalgae; i++)
                {
                    table.Rows[12 + i][0] = string.Format("Utilization of {0}", m_model.PhytoModule.Classes[i].Name);
                }
                table.Rows[12 + nalgae][0] = "Max. ratio of zooplankton (g prey C/g zooplankton C/d):";
                last++;
                table.Rows[last][0] = "Lower optimal temperature for grazing (deg. C)";
                table.Rows[last + 1][0] = "Upper optimal temperature for grazing (deg. C)";
                table.Rows[last + 2][0] = "Effect of temperature below optimal on grazing";
                table.Rows[last + 3][0] = "Effect of temperature above optimal on grazing";
                table.Rows[last + 4][0] = "Reference temperature metabolism (deg. C)";
                table.Rows[last + 5][0] = "Effect of temperature on metabolism";
                table.Rows[last + 6][0] = "Metabolic rate at reference temperature (1/day)";
                table.Rows[last + 7][0] = "Reference temperature for predation (deg. C)";
                table.Rows[last + 8][0] = "Effect of temperature on predation";
                table.Rows[last + 9][0] = "Predation rate at reference temperature (1/day)";
                table.Rows[last + 10][0] = "Fraction of death carbon produced as DOC";
                table.Rows[last + 11][0] = "Fraction of death carbon produced as LPOC";
                table.Rows[last + 12][0] = "Fraction of death carbon produced as LROC";
                table.Rows[last + 13][0] = "Fraction of predated carbon produced as DOC";
                table.Rows[last + 14][0] = "Fraction of predated carbon produced as LPOC";
                table.Rows[last + 15][0] = "Fraction of predated carbon produced as RPOC";
                table.Rows[last + 16][0] = "Fraction of basal metabolism phosphorus produced as DOP";
                table.Rows[last + 17][0] = "Fraction of basal metabolism phosphorus produced as PO4";
                table.Rows[last + 18][0] = "Fraction of death phosphorus produced as LPOP";
                table.Rows[last + 19][0] = "Fraction of death phosphorus produced as RPOP";
                table.Rows[last + 20][0] = "Fraction of death phosphorus produced as DOP";
                table.Rows[last + 21][0] = "Fraction of death phosphorus produced as PO4";
                table.Rows[last + 22][0] = "Fraction of predated phosphorus produced as LPOP";
                table.Rows[last + 23][0] = "Fraction of predated phosphorus produced as RPOP";
                table.Rows[last + 24][0] = "Fraction of predated phosphorus produced as DOP";
                table.Rows[last + 25][0] = "Fraction of predated phosphorus produced as PO4";
                table.Rows[last + 26][0] = "Fraction of basal metabolism nitrogen produced as DON";
                table.Rows[last + 27][0] = "Fraction of basal metabolism nitrogen produced as NH4";
                table.Rows[last + 28][0] = "Fraction of death nitrogen produced as LPON";
                table.Rows[last + 29][0] = "Fraction of death nitrogen produced as RPON";
                table.Rows[last + 30][0] = "Fraction of death nitrogen produced as DON";
                table.Rows[last + 31][0] = "Fraction of death nitrogen produced as NH4";
                table.Rows[last + 32][0] = "Fraction of predated nitrogen produced as LPON";
                table.Rows[last + 33][0] = "Fraction of predated nitrogen produced as RPON";
                table.Rows[last + 34][0] = "Fraction of predated nitrogen produced as DON";
                table.Rows[last + 35][0] = "Fraction of predated nitrogen produced as NH4";
                table.Rows[last + 36][0] = "Fraction of death silica produced as SU";
                table.Rows[last + 37][0] = "Fraction of death silica produced as SA";
                table.Rows[last + 38][0] = "Fraction of predated silica produced as SU";
                table.Rows[last + 39][0] = "Fraction of predated silica produced as SA";

                // Column 0 holds the labels, and column j + 1 holds group j.
                for (int j = 0; j < group.Count; j++)
                {
                    table.Rows[0][j + 1] = group[j].Name;
                    table.Rows[1][j + 1] = group[j].stoichiometry.nitrogen_to_carbon_ratio.ToString();
                    table.Rows[2][j + 1] = group[j].stoichiometry.phosphorus_to_carbon_ratio.ToString();
                    table.Rows[3][j + 1] = group[j].stoichiometry.silica_to_carbon_ratio.ToString();
                    table.Rows[4][j + 1] = group[j].grazing.carbon_threshold.ToString();
                    table.Rows[5][j + 1] = group[j].grazing.halved_grazing_prey_density.ToString();
                    table.Rows[6][j + 1] = group[j].death.critical_DO.ToString();
                    table.Rows[7][j + 1] = group[j].death.zero_DO_rate.ToString();
                    table.Rows[8][j + 1] = group[j].grazing.utilization_of_LPOC.ToString();
                    table.Rows[9][j + 1] = group[j].grazing.utilization_of_RPOC.ToString();
                    table.Rows[10][j + 1] = group[j].grazing.utilization_of_DOC.ToString();
                    table.Rows[11][j + 1] = group[j].grazing.utilization_of_ZOOPL.ToString();
                    // A cell is filled only when the group has that many algae utilizations;
                    // otherwise it stays empty.
                    for (int i = 0; i < m_model.NALGAE; i++)
                    {
                        if (group[j].grazing.utilization_of_algae.Count > i)
                        {
                            table.Rows[12 + i][j + 1] = group[j].grazing.utilization_of_algae[i].ToString();
                        }
                    }
                    // The rest of the row positions are rebuilt from NALGAE. The maximum ration
                    // goes in row NALGAE + 12; nalgae is then raised by one, so each later offset
                    // matches its label at last + i. Example: with NALGAE = 3, the maximum ration
                    // is in row 15 and the lower grazing temperature in row 16, the first label
                    // row after it.
                    nalgae = m_model.NALGAE;
                    table.Rows[nalgae + 12][j + 1] = group[j].grazing.maximum_ration.ToString();
                    nalgae += 1;
                    table.Rows[nalgae + 12][j + 1] = group[j].grazing.optimal_grazing.lower_temperature.ToString();
                    table.Rows[nalgae + 13][j + 1] = group[j].grazing.optimal_grazing.upper_temperature.ToString();
                    table.Rows[nalgae + 14][j + 1] = group[j].grazing.optimal_grazing.lower_coefficient.ToString();
                    table.Rows[nalgae + 15][j + 1] = group[j].grazing.optimal_grazing.upper_coefficient.ToString();

                    table.Rows[nalgae + 16][j + 1] = group[j].metabolism.reference_temperature.ToString();
                    table.Rows[nalgae + 17][j + 1] = group[j].metabolism.effect_of_temperature.ToString();
                    table.Rows[nalgae + 18][j + 1] = group[j].metabolism.reference_rate.ToString();

                    table.Rows[nalgae + 19][j + 1] = group[j].predation.reference_temperature.ToString();
                    table.Rows[nalgae + 20][j + 1] = group[j].predation.effect_of_temperature.ToString();
                    table.Rows[nalgae + 21][j + 1] = group[j].predation.reference_rate.ToString();

                    // The carbon rows run DOC, LPOC, RPOC, matching the labels; this differs from
                    // the order in the card file.
                    table.Rows[nalgae + 22][j + 1] = group[j].death.fraction_of_carbon.DOC.ToString();
                    table.Rows[nalgae + 23][j + 1] = group[j].death.fraction_of_carbon.LPOC.ToString();
                    table.Rows[nalgae + 24][j + 1] = group[j].death.fraction_of_carbon.RPOC.ToString();

                    table.Rows[nalgae + 25][j + 1] = group[j].predation.fraction_of_carbon.DOC.ToString();
                    table.Rows[nalgae + 26][j + 1] = group[j].predation.fraction_of_carbon.LPOC.ToString();
                    table.Rows[nalgae + 27][j + 1] = group[j].predation.fraction_of_carbon.RPOC.ToString();

                    table.Rows[nalgae + 28][j + 1] = group[j].metabolism.fraction_of_phosphorus.DOP.ToString();
                    table.Rows[nalgae + 29][j + 1] = group[j].metabolism.fraction_of_phosphorus.PO4.ToString();

                    table.Rows[nalgae + 30][j + 1] = group[j].death.fraction_of_phosphorus.LPOP.ToString();
                    table.Rows[nalgae + 31][j + 1] = group[j].death.fraction_of_phosphorus.RPOP.ToString();
                    table.Rows[nalgae + 32][j + 1] = group[j].death.fraction_of_phosphorus.DOP.ToString();
                    table.Rows[nalgae + 33][j + 1] = group[j].death.fraction_of_phosphorus.PO4.ToString();

                    table.Rows[nalgae + 34][j + 1] = group[j].predation.fraction_of_phosphorus.LPOP.ToString();
                    table.Rows[nalgae + 35][j + 1] = group[j].predation.fraction_of_phosphorus.RPOP.ToString();
                    table.Rows[nalgae + 36][j + 1] = group[j].predation.fraction_of_phosphorus.DOP.ToString();
                    table.Rows[nalgae + 37][j + 1] = group[j].predation.fraction_of_phosphorus.PO4.ToString();

                    table.Rows[nalgae + 38][j + 1] = group[j].metabolism.fraction_of_nitrogen.DON.ToString();
                    table.Rows[nalgae + 39][j + 1] = group[j].metabolism.fraction_of_nitrogen.NH4.ToString();

                    table.Rows[nalgae + 40][j + 1] = group[j].death.fraction_of_nitrogen.LPON.ToString();
                    table.Rows[nalgae + 41][j + 1] = group[j].death.fraction_of_nitrogen.RPON.ToString();
                    table.Rows[nalgae + 42][j + 1] = group[j].death.fraction_of_nitrogen.DON.ToString();
                    table.Rows[nalgae + 43][j + 1] = group[j].death.fraction_of_nitrogen.NH4.ToString();

                    table.Rows[nalgae + 44][j + 1] = group[j].predation.fraction_of_nitrogen.LPON.ToString();
                    table.Rows[nalgae + 45][j + 1] = group[j].predation.fraction_of_nitrogen.RPON.ToString();
                    table.Rows[nalgae + 46][j + 1] = group[j].predation.fraction_of_nitrogen.DON.ToString();
                    table.Rows[nalgae + 47][j + 1] = group[j].predation.fraction_of_nitrogen.NH4.ToString();

                    table.Rows[nalgae + 48][j + 1] = group[j].death.fraction_of_silica.SU.ToString();
                    table.Rows[nalgae + 49][j + 1] = group[j].death.fraction_of_silica.SA.ToString();

                    table.Rows[nalgae + 50][j + 1] = group[j].predation.fraction_of_silica.SU.ToString();
                    table.Rows[nalgae + 51][j + 1] = group[j].predation.fraction_of_silica.SA.ToString();
                }
            }
            return table;
        }
        #endregion Methods
    }
}
