/*
 * Holds the shellfish model's input and moves it between memory and disk: species parameters, farm
 * zones, farm cells, harvest schedules, and per-farm-cell arrays. ReadFromFiles reads species data
 * first, because the farm reader needs the species count, then farm data. Each is taken from a
 * JSON .jnp or .json file if one exists, or else from a fixed-column card .inp file. It ends by
 * resizing the initial-condition arrays to the class list. WriteToFiles always writes JSON. The
 * card writer pairs each header from InputCards with rows built from the same counts the card
 * reader uses. The count properties grow or shrink their lists at the tail. ResizeArrays
 * re-dimensions every per-farm array from m_NFC, m_NC and m_NHR, so those counts must be set
 * before it runs. SpeciesTable flattens the species parameters into a grid for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.Interfaces;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Shellfish;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.EFDC.BoundaryConditions;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;

namespace EVRALIX.EFDC
{
    using Enums = Constants.Enums;

    /// <summary>
    /// Species come from the base class's Classes list and class count m_NC. This class adds farms,
    /// cells, harvests and farm-cell arrays on top of them. Through IResizable, an algae count can
    /// be pushed into every species.
    /// </summary>
    public class ShellfishModule : WCTransportModule<ShellfishClass, Shellfish>, IResizable
    {
        /// <summary>
        /// Harvest count. ResizeArrays uses it to size Harvest, HarvestTimes, HarvestWeight and
        /// AQHR, and card C01 field 3 sets it. The NHR property reads Harvest.Count instead, so the
        /// two agree only after Harvest has been resized with this value.
        /// </summary>
        protected int m_NHR;
        /// <summary>
        /// One entry per grid cell, indexed by grid cell ID minus one, holding the position of the
        /// farm cell that sits there. ReadFarmFile sets every entry to -1 before filling in the
        /// farm cells it finds.
        /// </summary>
        public int[] CellMap;
        /// <summary>
        /// Farm zones. Card C12 or the farm JSON replaces the whole list, and NsfZones reports its
        /// size.
        /// </summary>
        public List<ShellfishFarm> Zones;
        /// <summary>
        /// Farm cells used by the JSON path and by AddCell. Their count is NSFCELLS, which is
        /// separate from m_NFC used by the text farm arrays.
        /// </summary>
        public List<ShellfishCell> Cells;
        public ShellfishHarvest Harvest;
        /// <summary>
        /// Number of farm cells in the fixed-format farm data. Card C01 field 1 or the shffarm
        /// header line sets it, and it is the first dimension of CELLINDEX, FARMGR, EA and AQHR in
        /// ReadFarmFile.
        /// </summary>
        protected int m_NFC; 
        /// <summary>
        /// Grid cell ID of each farm cell. WriteFarmFile writes only entries in the range 1 to
        /// Grid.LC, so a zero entry produces no row.
        /// </summary>
        public int[] CELLINDEX;
        /// <summary>
        /// Integer column 3 of each farm-cell row, kept as read and written back unchanged.
        /// </summary>
        public int[] FARMGR;
        /// <summary>
        /// Jagged array, one row per farm cell and one column per species. On read each value
        /// becomes parsed * scale + offset.
        /// </summary>
        public float[][] EA;
        /// <summary>
        /// Harvest day per harvest, from column 1 of card C13.
        /// </summary>
        public float[] HarvestTimes;
        /// <summary>
        /// Minimum harvest weight, indexed [species, harvest]. Card C13 rows hold one value per
        /// species after the day.
        /// </summary>
        public float[,] HarvestWeight;
        /// <summary>
        /// Harvest values indexed [farm cell, species, harvest]. ReadFarmFile sizes the first
        /// dimension with m_NFC, while ResizeArrays uses NSFCELLS.
        /// </summary>
        public float[,,] AQHR;

        /// <summary>
        /// number of species (ISTRAN(6))
        /// NOTE: Some code here for the Shellfish model is very awkward.  Setting the number of species (classes) effects many other variables
        /// </summary>
        public int NSF         // V8.6 - 13 OCT 2020
        {
            // Returns m_NC from the base class. The setter edits only the Classes list.
            get => m_NC;
            set
            {
                ICStats = null;   // force re-calc
                // Grows by appending classes or shrinks by removing from the end, so existing
                // species keep their indices. For example, with 2 classes, a value of 4 appends
                // two classes and a value of 1 removes the last one. Each appended class is built
                // with the m_NC current at that moment and an algae count of 0.
                if (value > Classes.Count)
                    while (Classes.Count < value)
                        Classes.Add(new ShellfishClass(m_NC, 0));
                else if (value < Classes.Count)
                    while (Classes.Count > value)
                        Classes.RemoveAt(Classes.Count - 1);
            }
        }

        /// <summary>
        /// number of shellfish zone
        /// </summary>
        public int NsfZones
        {
            get
            {
                // A null list counts as zero zones, so callers can read the count before any farm
                // data is loaded.
                if (Zones == null) return 0;
                else return Zones.Count;
            }
            set
            {
                // Appends new farms sized for m_NC species. Both loops do nothing while Zones is
                // null, so setting a count leaves the getter at 0 until a list exists.
                while (Zones != null && Zones.Count < value)
                    Zones.Add(new ShellfishFarm(m_NC));
                while (Zones != null && Zones.Count > value && Cells.Count > 0)
                    Zones.RemoveAt(Zones.Count - 1);
            }
        }

        /// <summary>
        /// number of shellfish cells
        /// </summary>
        public int NSFCELLS
        {
            get
            {
                // A null list counts as zero cells.
                if (Cells == null) return 0;
                else return Cells.Count;
            }
            set
            {
                // Harvest must already exist here; the constructor creates it. Its count sizes the
                // harvest data of every cell appended below.
                int count = Harvest.Count;
                if (Cells != null)
                {
                    // Only the tail changes. For example, with 3 cells and a value of 5, two cells
                    // built with (m_NC, Harvest.Count) are appended. With a value of 1, the last
                    // two are removed. A null Cells list makes the setter do nothing.
                    while (Cells.Count < value)
                        Cells.Add(new ShellfishCell(m_NC, count));
                    while (Cells.Count > value)
                        Cells.RemoveAt(Cells.Count - 1);
                }
            }
        }

        /// <summary>
        /// number of harvest
        /// </summary>
        public int NHR
        {
            get => Harvest.Count;
            // Resizes Harvest for the current species count. m_NHR is left as it was, so call
            // ResizeArrays afterwards only if m_NHR already holds the same value.
            set => Harvest.Resize(m_NC, value);
        }

        /// <summary>
        /// Written as the last C01 column with two decimals and read back from C01 field 6. For
        /// example, the default 20 is written as "    20.00".
        /// </summary>
        public float TempB = 20;                    // C01    TEMPB   (real: ambient temperature for computing carbon filtration rate)  V8.6 - 13 OCT 2020
        public int ISHFMDL = 1;                     // C01    ISHFMDL (integer: Option for shellfish model (not USED))  V8.6 - 13 OCT 2020
        public int ISHFWQ = 1;                      // C01    ISHFWQ  (integer: Flag indicates interaction between shellfish and water quality)  V8.6 - 13 OCT 2020
        public float DepthAQ = 6.5f;                // C12    DEPAQ   (real: Water depth in aquaculture zone (m)) V8.6 - 13 OCT 2020

        /// <summary>
        /// Registers the module as the SFL constituent. It sets the initial-condition and boundary
        /// file names and turns on restart input and output by default.
        /// </summary>
        public ShellfishModule(Model model)
            :base(model, ConstituentType.SFL)
        {
            FileIC = "sfl.inp";
            FileBC = "sfser.inp";
            // Precision setting handed to the base class; its meaning is defined there.
            m_prec = 5;

            // Cells and Harvest are created up front because the NSFCELLS setter and the NHR
            // getter dereference them before any data has been read.
            Cells = new List<ShellfishCell>();
            Harvest = new ShellfishHarvest();

            // Restart input and output start on. Disabling the module turns both off, and enabling
            // it again does not turn them back on.
            ControlData.Restart.InFlag = 1;
            ControlData.Restart.OutFlag = 1;
        }

        public bool FarmEnabled { get; set; }

        /// <summary>
        /// Runs the base handling for a new species first, then keeps the initial-condition arrays
        /// in step with the new class count.
        /// </summary>
        protected override void OnClassAdded(object sender, Common.Repositories.EntityEventArgs<ShellfishClass> e)
        {
            base.OnClassAdded(sender, e);
            SyncIcToClasses();
        }

        /// <summary>
        /// After a species is removed, the initial-condition arrays shrink. Every shellfish
        /// concentration series on the model then gets the new class count, so its columns match
        /// m_NC.
        /// </summary>
        protected override void OnClassRemoved(object sender, Common.Repositories.EntityEventArgs<ShellfishClass> e)
        {
            base.OnClassRemoved(sender, e);
            SyncIcToClasses();

            if (m_model?.SFLSR != null)
            {
                foreach (ConcentrationDataSeries series in m_model.SFLSR)
                {
                    series.ClassCnt = m_NC;
                }
            }
        }

        /// <summary>
        /// Resizes the initial-condition arrays only when the model has a grid. Without a grid this
        /// call does nothing. ReadFromFiles therefore calls it again after loading, once the grid
        /// should exist.
        /// </summary>
        private void SyncIcToClasses()
        {
            if (m_model?.Grid == null) return;
            ResizeIcArrays();
        }

        /// <summary>
        /// Use module
        /// </summary>
        public override bool Enabled
        {
            get => base.Enabled;
            // Enabling re-dimensions all farm arrays to the current counts. Disabling switches
            // restart input and output off but keeps the data.
            set
            {
                base.Enabled = value;
                if (value)
                    ResizeArrays();
                else
                {
                    ControlData.Restart.InFlag = 0;
                    ControlData.Restart.OutFlag = 0;
                }
            }
        }

        /// <summary>
        /// Brings every count-dependent structure to the current m_NC, m_NFC, m_NHR and NSFCELLS.
        /// Set all four counts before calling it; any array sized from an old count stays that way
        /// until the next call.
        /// </summary>
        public void ResizeArrays()
        {
            // Harvest may have been replaced by a JSON load, so it is recreated if missing before
            // being resized.
            if (Harvest == null) Harvest = new ShellfishHarvest();
            Harvest.Resize(m_NC, m_NHR);
            // Per-farm-cell arrays follow m_NFC. AQHR below follows NSFCELLS instead, so its first
            // dimension matches only when the two counts agree.
            ArrayResize.Resize1D<int>(ref CELLINDEX, m_NFC);
            ArrayResize.Resize1D<int>(ref FARMGR, m_NFC);
            ArrayResize.Resize2D<float>(ref EA, m_NFC, m_NC);
            ArrayResize.Resize3D<float>(ref AQHR, NSFCELLS, m_NC, m_NHR);
            ArrayResize.Resize1D<float>(ref HarvestTimes, m_NHR);
            ArrayResize.Resize2D<float>(ref HarvestWeight, m_NC, m_NHR);

            // Each zone keeps one death rate per species, so zones are resized to the species
            // count.
            if (Zones != null)
                foreach (ShellfishFarm farm in Zones)
                    farm.Resize(m_NC);
            // Cells may have been replaced by a deserialized list; the null case is covered before
            // each cell is resized to (species, harvests).
            if (Cells == null) Cells = new List<ShellfishCell>();
            foreach (ShellfishCell cell in Cells)
                cell.Resize(m_NC, m_NHR);
        }

        /// <summary>
        /// Implements IResizable. The size passed in is an algae count, not a species count.
        /// </summary>
        public void Resize(int size)
        {
            ResizeArraysAlgaes(size);
        }

        /// <summary>
        /// Forwards the algae count to every species so each can resize its own algae-dependent
        /// data.
        /// </summary>
        public void ResizeArraysAlgaes(int nalgae)
        {
            foreach (ShellfishClass @class in Classes)
                @class.Resize(nalgae);

        }

        /// <summary>
        /// Registers a grid cell as a shellfish cell sized for the current species and harvest
        /// counts, and returns it so the caller can fill in its values.
        /// </summary>
        public ShellfishCell AddCell(Cell cell)
        {
            ShellfishCell shellfishCell = new ShellfishCell(m_NC, m_NHR);

            shellfishCell.address.I = cell.Col;
            shellfishCell.address.J = cell.Row;
            shellfishCell.address.L = cell.ID + 1;

            Cells.Add(shellfishCell);
            return shellfishCell;
        }

        #region Overrides of FileGenerator

        /// <summary>
        /// Resets the header table to a single entry for the initial-condition file, with no header
        /// text.
        /// </summary>
        public override void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("sfl.inp", "");
        }

        /// <summary>
        /// An empty path reads nothing. Otherwise species data is read first and farm data second,
        /// and the arrays are synced at the end. Each name is tried as .jnp, then .json, then .inp.
        /// For example, if shellfish.jnp is absent and shellfish.json exists, the JSON reader runs.
        /// If neither exists, shellfish.inp goes to the card reader, which logs and returns when
        /// that file is also missing.
        /// </summary>
        public override void ReadFromFiles(Model model, string strPath)
        {
            if (string.IsNullOrEmpty(strPath)) return;

            string filename = Path.Combine(strPath, "shellfish.jnp");
            if (!File.Exists(filename))
                filename = Path.ChangeExtension(filename, ".json");
            if (File.Exists(filename))
            {
                ReadShellfishJSON(model, filename);
            }
            else
            {
                // Falls back to the fixed-column card format when neither JSON name exists.
                if (!File.Exists(filename))
                    filename = Path.ChangeExtension(filename, ".inp");
                ReadShellfishFile(model, filename);
            }

            // Farm data is read after species data because the farm readers size arrays by m_NC
            // and copy initial weights into Classes.
            filename = Path.Combine(strPath, "shffarm.jnp");
            if (!File.Exists(filename))
                filename = Path.ChangeExtension(filename, ".json");
            if (File.Exists(filename))
            {
                ReadFarmJSON(model, filename);
            }
            else
            {
                if (!File.Exists(filename))
                    filename = Path.ChangeExtension(filename, ".inp");
                ReadFarmFile(model, filename);
            }

            // Reading can replace the class list without firing resize logic against a grid, so
            // the initial-condition arrays are synced here once.
            SyncIcToClasses();
        }

        /// <summary>
        /// Writes only the two JSON .jnp files. The fileFormat argument is not used here, and the
        /// card-format writers are separate methods.
        /// </summary>
        public override void WriteToFiles(Model model, string strPath, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            WriteShellfishJSON(model, Path.Combine(strPath, "shellfish.jnp"));
            WriteFarmJSON(model, Path.Combine(strPath, "shffarm.jnp"));
        }

        #endregion 

        #region Input File Functions

        /// <summary>
        /// Builds the card list in write order C01 to C13. Each card pairs its code with the static
        /// method that produces its header text, and WriteShellfishFile writes the data rows after
        /// each header.
        /// </summary>
        public static List<InputCard> InputCards(Model model, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            List<InputCard> icList = new List<InputCard>();

            InputCard.AddCard(icList, "C01", CardHeader_C1);
            InputCard.AddCard(icList, "C02", CardHeader_C2);
            InputCard.AddCard(icList, "C03", CardHeader_C3);
            InputCard.AddCard(icList, "C04", CardHeader_C4);
            InputCard.AddCard(icList, "C05", CardHeader_C5);
            InputCard.AddCard(icList, "C06", CardHeader_C6);
            InputCard.AddCard(icList, "C07", CardHeader_C7);
            InputCard.AddCard(icList, "C08", CardHeader_C8);
            InputCard.AddCard(icList, "C09", CardHeader_C9);
            InputCard.AddCard(icList, "C10", CardHeader_C10);
            InputCard.AddCard(icList, "C11", CardHeader_C11);
            InputCard.AddCard(icList, "C12", CardHeader_C12);
            InputCard.AddCard(icList, "C13", CardHeader_C13);

            return icList;
        }

        /// <summary>
        /// Heading for the model-wide card. Its data row holds, in order, the species count,
        /// farm-cell count, zone count, harvest count, ISHFMDL, ISHFWQ and TEMPB. The reader takes
        /// fields 1 to 6 of that row and does not parse field 0.
        /// </summary>
        public static void CardHeader_C1(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("******************************************************************************");
            strOut.WriteLine("C01 SHELLFISH MODEL");
            strOut.WriteLine("*");
            strOut.WriteLine("*         NSF:  Number of shellfish species");
            strOut.WriteLine("*    NSFCELLS:  Number of shellfish cells");
            strOut.WriteLine("*    NSFZONES:  Number of shellfish zones");
            strOut.WriteLine("*    NSFHARVS:  Number of harvests");
            strOut.WriteLine("*     ISHFMDL:  Option for shellfish model (not used)");
            strOut.WriteLine("*      ISHFWQ:  Flag indicates interaction between shellfish and water quality");
            strOut.WriteLine("*       TEMPB:  Base temperature");
            strOut.WriteLine("*");
            strOut.WriteLine("C01    NSF  NSFCELLS  NSFZONES  NSFHARVS   ISHFMDL    ISHFWQ     TEMPB");
            header = strOut.ToString();
        }
        /// <summary>
        /// Per-species row: index, IC (InitialConditions.IcConstant), density ratio, dry-meat
        /// carbon, N/C ratio, caloric content, length-weight factor and exponent, then the name
        /// after '!'.
        /// </summary>
        public static void CardHeader_C2(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C02 SHELLFISH CHARACTERISTICS");
            strOut.WriteLine("*");
            strOut.WriteLine("*          IC:  Initial carbon per unit of shellfish (g/ind.)");
            strOut.WriteLine("*      DRATIO:  Density ratio of shellfish");
            strOut.WriteLine("*       WQACF:  Fraction of carbon in dry meat weight");
            strOut.WriteLine("*       WQANC:  N/C ratio of shellfish (g N/g C)");
            strOut.WriteLine("*     SHF_CAL:  Caloric content of shellfish (cal/g dry weight)");
            strOut.WriteLine("*       CWLEN:  Factor for length-weight relationship");
            strOut.WriteLine("*       PWLEN:  Exponent for length-weight relationship");
            strOut.WriteLine("*");
            strOut.WriteLine("C02         IC    DRATIO     WQACF     WQANC   SHF_CAL     CWLEN     PWLEN ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// Five integer options are followed by six rates. The reader takes the options once a row
        /// has more than five fields, and the rates only when it has more than eleven. A short row
        /// keeps the options and leaves the rates as they were.
        /// </summary>
        public static void CardHeader_C3(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C03 SHELLFISH FILTRATION");
            strOut.WriteLine("*");
            strOut.WriteLine("*       IFILT:  Max. filtration rate");
            strOut.WriteLine("*               IFILT = 0: Cerco and Noel (2007)");
            strOut.WriteLine("*               IFILT = 1: Kobayashi et al. (1997) (Default)");
            strOut.WriteLine("*               IFILT = 2: Doering and Oviatt (1986)");
            strOut.WriteLine("*               IFILT = 3: Cloern (1982)");
            strOut.WriteLine("*               IFILT = 4: Coughlan & Ansell (1964)");
            strOut.WriteLine("*      IFTEMP:  Option for temperature effect on filtration");
            strOut.WriteLine("*               IFTEMP = 0: No temperature effect");
            strOut.WriteLine("*               IFTEMP = 1: Kobayashi et al. (1997)");
            strOut.WriteLine("*               IFTEMP = 2: Cerco and Noel (2007)");
            strOut.WriteLine("*      IFSALT:  Option for salinity effect on filtration");
            strOut.WriteLine("*               IFSALT = 0: No salinity effect");
            strOut.WriteLine("*               IFSALT = 1: Buzzelli et al. (2015)");
            strOut.WriteLine("*               IFSALT = 2: Fulford (2007)");
            strOut.WriteLine("*               IFSALT = 3: Cerco and Noel (2005)");
            strOut.WriteLine("*               IFSALT = 4: Quayle (1988) and Mann et al. (1991)");
            strOut.WriteLine("*               IFSALT = 5: Loosanoff (1958)");
            strOut.WriteLine("*       IFTSS:  Option for TSS effect on filtration");
            strOut.WriteLine("*               IFTSS = 0: No TSS effect");
            strOut.WriteLine("*               IFTSS = 1: Fulford (2007)");
            strOut.WriteLine("*               IFTSS = 2: Cerco and Noel (2005)");
            strOut.WriteLine("*               IFTSS = 3: Hofmann et al. (1992)");
            strOut.WriteLine("*        IFDO:  Option for dissolved oxygen effect on filtration");
            strOut.WriteLine("*               IFDO = 0: No DO effect");
            strOut.WriteLine("*               IFDO = 1: Cerco and Noel (2005)");
            strOut.WriteLine("*       FRMAX:  Maximum filtration rate (m3/g C/day) (for IFILT = 0)");
            strOut.WriteLine("*        TOPT:  Temperature for optimal filtration (deg. C) (for IFTEMP = 2)");
            strOut.WriteLine("*         KTG:  Effect of temperature on filtration (for IFTEMP = 2)");
            strOut.WriteLine("*       KHSOY:  Salinity at which filtration rate is halved (for IFSALT = 3)");
            strOut.WriteLine("*        DOHX:  DO at which filtration rate is one-half (g/m^3) (for IFDO = 1)");
            strOut.WriteLine("*        DOQX:  DO at which filtration rate is one-fourth (g/m^3) (for IFDO = 1)");
            strOut.WriteLine("*");
            strOut.WriteLine("C03      IFILT    IFTEMP    IFSALT     IFTSS      IFDO     FRMAX      TOPT       KTG     KHSOY      DOHX      DOQX ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// The five integer options map to the respiration options. KRESPI, TRESPI and RESCAL map
        /// to the basal metabolic rate, temperature coefficient and energy consumption.
        /// </summary>
        public static void CardHeader_C4(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C04 SHELLFISH RESPIRATION");
            strOut.WriteLine("*");
            strOut.WriteLine("*        IRES:  Option for respiration model");
            strOut.WriteLine("*               IRES = 0: Kobayashi et al. (1997)");
            strOut.WriteLine("*               IRES = 1: NIFS (2020)");
            strOut.WriteLine("*               IRES = 2: Cerco and Noel (2007");
            strOut.WriteLine("*      IRTEMP:  Option for temperature effect on respiration (only for IRES = 0)");
            strOut.WriteLine("*               IRTEMP = 0: No temperature effect");
            strOut.WriteLine("*               IRTEMP = 1: Shumway and Koehn (1982)");
            strOut.WriteLine("*      IRSALT:  Option for salinity effect on respiration (only for IRES = 0)");
            strOut.WriteLine("*               IRSALT = 0: No salinity effect");
            strOut.WriteLine("*               IRSALT = 1: Shumway and Koehn (1982)");
            strOut.WriteLine("*               IRSALT = 2: Hoffman et al. (1992)");
            strOut.WriteLine("*       IRTSS:  Option for sediment effect on respiration (not used)");
            strOut.WriteLine("*        IRDO:  Option for dissolved oxygen effect on respiration (not used)");
            strOut.WriteLine("*     K_RESPI:  Basal metabolic rate (1/day)");
            strOut.WriteLine("* THETA_RESPI:  Temperature coefficient for respiration (-)");
            strOut.WriteLine("*      RESCAL:  Energy consumption by respiration (cal/mL O2)");
            strOut.WriteLine("*");
            strOut.WriteLine("C04       IRES    IRTEMP    IRSALT     IRTSS      IRDO    KRESPI    TRESPI    RESCAL ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// KACHC, KACHD and KACHG fill assimilation_of_algaes positions 0, 1 and 2. KAPOC fills
        /// assimilation_of_POC.
        /// </summary>
        public static void CardHeader_C5(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C05 SHELLFISH GROWTH");
            strOut.WriteLine("*");
            strOut.WriteLine("*     K_GROEF:  Growth efficiency (-)");
            strOut.WriteLine("*     K_ASSIM:  Assimilation efficiency (-)");
            strOut.WriteLine("*       KACHC:  Assimilation of cyanobacteria");
            strOut.WriteLine("*       KACHD:  Assimilation of diatom algae");
            strOut.WriteLine("*       KACHG:  Assimilation of green algae");
            strOut.WriteLine("*       KAPOC:  Assimilation of POC  ");
            strOut.WriteLine("*");
            strOut.WriteLine("C05    K_GROEF    KASSIM     KACHC     KACHD     KACHG     KAPOC ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// ITDEATH is read as an integer flag; the coefficient and rate are read as floats.
        /// </summary>
        public static void CardHeader_C6(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C06 SHELLFISH MORTALITY");
            strOut.WriteLine("*");
            strOut.WriteLine("*     ITDEATH:  Temperature dependent mortality flag");
            strOut.WriteLine("*     T_DEATH:  Temperature coefficient for shellfish mortality (-)");
            strOut.WriteLine("*     K_DEATH:  Specific mortality rate (1/day)");
            strOut.WriteLine("*");
            strOut.WriteLine("C06    ITDEATH   T_DEATH   K_DEATH   ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// ISPAWN is an integer flag followed by three float thresholds.
        /// </summary>
        public static void CardHeader_C7(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C07 SHELLFISH SPAWNING");
            strOut.WriteLine("*");
            strOut.WriteLine("*      ISPAWN:  Option for spawning");
            strOut.WriteLine("*               ISPAWN = 0: No spawning is accounted for");
            strOut.WriteLine("*               ISPAWN = 1: Spawning is accounted for");
            strOut.WriteLine("*       SPNWD:  Min. dry weight for spawning (g C)");
            strOut.WriteLine("*      SPNTEM:  Min. temperature for spawning (deg C)");
            strOut.WriteLine("*      SPNRAT:  Fraction of cumulative reproductive biomass for spawing");
            strOut.WriteLine("*");
            strOut.WriteLine("C07     ISPAWN     SPNWD    SPNTEM    SPNRAT ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// Six floats per species, mapped to the egg dry weight, caloric content, and survival
        /// temperature and salinity limits in column order.
        /// </summary>
        public static void CardHeader_C8(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C08 SHELLFISH EGGS");
            strOut.WriteLine("*");
            strOut.WriteLine("*       EGGWD: Egg dry weight (g)   ");
            strOut.WriteLine("*      EGGCAL: Caloric content of egg (cal/g dry weight)   ");
            strOut.WriteLine("*     EGGTEM1: Min. temprature for spawned eggs to survive (deg. C) ");
            strOut.WriteLine("*     EGGTEM2: Max. temprature for spawned eggs to survive (deg. C)");
            strOut.WriteLine("*     EGGSAL1: Min. salinity for spawned eggs to survive (ppt) ");
            strOut.WriteLine("*     EGGSAL2: Max. salinity for spawned eggs to survive (ppt) ");
            strOut.WriteLine("*");
            strOut.WriteLine("C08      EGGWD    EGGCAL   EGGTEM1   EGGTEM2   EGGSAL1   EGGSAL2 ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// Four larvae floats per species: fraction hatched, spat survival, recruitment per spawn,
        /// and life span.
        /// </summary>
        public static void CardHeader_C9(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C09 SHELLFISH LARVAE");
            strOut.WriteLine("*");
            strOut.WriteLine("*      EEGHAT: Fraction of egg hatched to larvae  ");
            strOut.WriteLine("*      LVSRVL: Fraction of larvae to spat survival (-)");
            strOut.WriteLine("*      LVRECR: Fraction of larvae recruited per spawn (-)");
            strOut.WriteLine("*      LVSPAN: Larvae life span (days)");
            strOut.WriteLine("*");
            strOut.WriteLine("C09     EEGHAT    LVSRVL    LVRECR    LVSPAN ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// The DF columns fill mortality.dead_shellfish (RPOC, LPOC, DOC). The FF columns fill
        /// excretion.fraction_of_carbon and fraction_of_silica.SU.
        /// </summary>
        public static void CardHeader_C10(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C10 SHELLFISH KINETICS");
            strOut.WriteLine("*");
            strOut.WriteLine("*       DFROC:  Fraction of RPOC from dead shellfish");
            strOut.WriteLine("*       DFLOC:  Fraction of LPOC from dead shellfish");
            strOut.WriteLine("*       DFDOC:  Fraction of DOC from dead shellfish");
            strOut.WriteLine("*       FFROC:  Fraction of RPOC in feces");
            strOut.WriteLine("*       FFLOC:  Fraction of LPOC in feces");
            strOut.WriteLine("*       FFDOC:  Fraction of DOC in feces");
            strOut.WriteLine("*       FFSUU:  Fraction of SUU in feces");
            strOut.WriteLine("*");
            strOut.WriteLine("C10      DFROC     DFLOC     DFDOC     FFROC     FFLOC     FFDOC     FFSUU ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// The first four UF columns fill fraction_of_phosphorus (RPOP, LPOP, DOP, PO4); the last
        /// four fill fraction_of_nitrogen (RPON, LPON, DON, NH4).
        /// </summary>
        public static void CardHeader_C11(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C11 SHELLFISH EXCRETION");
            strOut.WriteLine("*");
            strOut.WriteLine("*       UFROP:  Fraction of ROP in urine");
            strOut.WriteLine("*       UFLOP:  Fraction of LOP in urine");
            strOut.WriteLine("*       UFDOP:  Fraction of DOP in urine");
            strOut.WriteLine("*       UFP4D:  Fraction of P4D in urine");
            strOut.WriteLine("*       UFRON:  Fraction of RON in urine");
            strOut.WriteLine("*       UFLON:  Fraction of LON in urine");
            strOut.WriteLine("*       UFDON:  Fraction of DON in urine");
            strOut.WriteLine("*       UFNHX:  Fraction of NHX in urine");
            strOut.WriteLine("*");
            strOut.WriteLine("C11      UFROP     UFLOP     UFDOP     UFP4D     UFRON     UFLON     UFDON     UFNHX ! NAME");
            header = strOut.ToString();
        }
        /// <summary>
        /// The heading names three columns, but each zone row the writer produces carries one death
        /// rate per species after the depth.
        /// </summary>
        public static void CardHeader_C12(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C12 SHELLFISH ZONES");
            strOut.WriteLine("*");
            strOut.WriteLine("*       ITYPE:  Type of farm cultivation (not used)");
            strOut.WriteLine("*      AQ_DEP:  Depth of aquaculture farm (m)");
            strOut.WriteLine("*      KDEATH:  Specific mortality rate (1/day)");
            strOut.WriteLine("*");
            strOut.WriteLine("C12      ITYPE    AQ_DEP    KDEATH");
            header = strOut.ToString();
        }
        /// <summary>
        /// Each harvest row the writer produces carries the day followed by one minimum weight per
        /// species.
        /// </summary>
        public static void CardHeader_C13(Model model, out string header, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            StringWriter strOut = new StringWriter();
            strOut.WriteLine("------------------------------------------------------------------------------");
            strOut.WriteLine("C13 SHELLFISH HARVEST");
            strOut.WriteLine("*");
            strOut.WriteLine("*         DAY:  Julian day of mid-harvest");
            strOut.WriteLine("*        HRMW:  Min. weight for harvesting");
            strOut.WriteLine("*");
            strOut.WriteLine("C13        DAY      HRMW");
            header = strOut.ToString();
        }

        #endregion

        #region FileIO

        /// <summary>
        /// Write EFDC input file: shellfish.inp
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteShellfishFile(Model model, string fileName, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // Any exception while opening or writing is reported through the shared read/write
            // error dialog instead of reaching the caller.
            try
            {
                string header, cardName;
                // Keeps the directory and lowercases only the file name part.
                using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
                {
                    List<InputCard> icList = InputCards(model, fileFormat);
                    foreach (InputCard inputCard in icList)
                    {
                        cardName = inputCard.Name;
                        header = "";

                        // A card with no header function writes an empty header and only its data
                        // rows.
                        if (inputCard.Function != null)
                        {
                            inputCard.Function(model, out header, fileFormat);
                        }
                        sw.Write(header);
                        // Card code strings pick the row layout. A new card in InputCards needs a
                        // matching branch here, or only its header is written.
                        if (cardName == "C01")
                        {
                            // Fields are right-aligned to width 9. The first column is m_NC, which
                            // the reader skips, so a class-count change has to reach the module
                            // another way before C02 is read.
                            sw.WriteLine(" {0,9} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9:F2}", m_NC, m_NFC, NsfZones, m_NHR, ISHFMDL, ISHFWQ, TempB);
                        }
                        else if (cardName == "C02")
                        {
                            // One row per species in class order, numbered from 1. The card reader
                            // consumes exactly m_NC rows per card, so these counts must match on
                            // read.
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} ! {8}",
                                    m + 1, shellfish.InitialConditions.IcConstant, shellfish.density_ratio, shellfish.dry_meat_carbon,
                                    shellfish.stoichiometry.nitrogen_to_carbon_ratio, shellfish.dry_meat_caloric, shellfish.length_weight_factor,
                                    shellfish.length_weight_exponent, shellfish.Name);
                            }
                        }
                        else if (cardName == "C03")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} {9,9} {10,9} {11,9} ! {12}",
                                    m + 1, shellfish.filtration.max_filtration_opt, shellfish.filtration.temperature_opt, 
                                    shellfish.filtration.salinity_opt, shellfish.filtration.sediment_opt, shellfish.filtration.dissolved_oxygen_opt,
                                    shellfish.filtration.max_filtration_rate, shellfish.filtration.temperature_optimal, 
                                    shellfish.filtration.temperature_effect, shellfish.filtration.halved_rate_salinity,
                                    shellfish.filtration.one_half_rate_DO, shellfish.filtration.one_fourth_rate_DO, shellfish.Name);
                            }
                        }
                        else if (cardName == "C04")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} ! {9}",
                                    m + 1, shellfish.respiration.respiration_opt, shellfish.respiration.temperature_opt, 
                                    shellfish.respiration.salinity_opt, shellfish.respiration.sediment_opt, shellfish.respiration.dissolved_oxygen_opt,
                                    shellfish.respiration.basal_metabolic_rate, shellfish.respiration.temperature_coeff, shellfish.respiration.energy_consumption, shellfish.Name);
                            }
                        }
                        else if (cardName == "C05")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                // Three algae assimilation values are read by fixed position, so
                                // assimilation_of_algaes must hold at least three entries or this
                                // line throws.
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} ! {7}",
                                    m + 1, shellfish.growth.growth_efficiency, shellfish.growth.assimilation_efficiency,
                                    shellfish.growth.assimilation_of_algaes[0], shellfish.growth.assimilation_of_algaes[1], shellfish.growth.assimilation_of_algaes[2],
                                    shellfish.growth.assimilation_of_POC, shellfish.Name);
                            }
                        }
                        else if (cardName == "C06")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} ! {4}",
                                    m + 1, shellfish.mortality.temperature_dependent_flag, shellfish.mortality.temperature_coeff,
                                    shellfish.mortality.specific_rate, shellfish.Name);
                            }
                        }
                        else if (cardName == "C07")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} ! {5}",
                                    m + 1, shellfish.spawning.spawning_flag, shellfish.spawning.min_dry_weight, shellfish.spawning.min_temperature,
                                    shellfish.spawning.min_cumulative_reproductive_biomass, shellfish.Name);
                            }
                        }
                        else if (cardName == "C08")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} ! {7}",
                                    m + 1, shellfish.eggs.dry_weight, shellfish.eggs.caloric_content, shellfish.eggs.min_temp_to_survive, shellfish.eggs.max_temp_to_survive,
                                    shellfish.eggs.min_salt_to_survive, shellfish.eggs.max_salt_to_survive, shellfish.Name);
                            }
                        }
                        else if (cardName == "C09")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} ! {5}",
                                    m + 1, shellfish.larvae.fraction_hatched, shellfish.larvae.fraction_to_spat_survival, shellfish.larvae.fraction_recruited_per_spawn,
                                    shellfish.larvae.life_span, shellfish.Name);
                            }
                        }
                        else if (cardName == "C10")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                // Combines mortality and excretion carbon and silica fractions
                                // into one row in the heading's column order.
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} ! {8}",
                                    m + 1, shellfish.mortality.dead_shellfish.RPOC, shellfish.mortality.dead_shellfish.LPOC, shellfish.mortality.dead_shellfish.DOC,
                                    shellfish.excretion.fraction_of_carbon.RPOC, shellfish.excretion.fraction_of_carbon.LPOC, shellfish.excretion.fraction_of_carbon.DOC, shellfish.excretion.fraction_of_silica.SU, shellfish.Name);
                            }
                        }
                        else if (cardName == "C11")
                        {
                            for (int m = 0; m < m_NC; m++)
                            {
                                ShellfishClass shellfish = Classes[m];
                                // Phosphorus fractions come first, then nitrogen fractions,
                                // matching the C11 heading.
                                sw.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} ! {9}",
                                    m + 1, shellfish.excretion.fraction_of_phosphorus.RPOP, shellfish.excretion.fraction_of_phosphorus.LPOP, shellfish.excretion.fraction_of_phosphorus.DOP,
                                    shellfish.excretion.fraction_of_phosphorus.PO4, shellfish.excretion.fraction_of_nitrogen.RPON, shellfish.excretion.fraction_of_nitrogen.LPON,
                                    shellfish.excretion.fraction_of_nitrogen.DON, shellfish.excretion.fraction_of_nitrogen.NH4, shellfish.Name);
                            }
                        }
                        else if (cardName == "C12")
                        {
                            // Zones are written only when there are some and the list exists;
                            // otherwise the card has just its header.
                            if (NsfZones > 0 && Zones != null)
                            {
                                for (int m = 0; m < NsfZones; m++)
                                {
                                    // Write rather than WriteLine keeps the per-species death
                                    // rates on the same row.
                                    sw.Write("{0,4} {1,9} {2,9}", m + 1, Zones[m].Type, Zones[m].installed_depth);
                                    for (int n = 0; n < m_NC; n++)
                                    {
                                        sw.Write(" {0,9}", Zones[m].death_rate[n]);
                                    }
                                    sw.WriteLine(" ! {0}", Zones[m].Name);
                                }
                            }
                        }
                        else if (cardName == "C13")
                        {
                            // Both the count and the array must be present. An empty HarvestTimes
                            // gives a header with no rows.
                            if (m_NHR > 0 && HarvestTimes != null)
                            {
                                for (int m = 0; m < m_NHR; m++)
                                {
                                    sw.Write("{0,4} {1,9}", m + 1, HarvestTimes[m]);
                                    for (int n = 0; n < m_NC; n++)
                                    {
                                        // HarvestWeight is indexed [species, harvest], so the
                                        // inner loop walks species for a fixed harvest.
                                        sw.Write(" {0,9}", HarvestWeight[n, m]);
                                    }
                                    // Harvest rows end with a bare '!', with no name.
                                    sw.WriteLine(" !");
                                }
                            }
                        }
                    }
                }   // end using StreamWriter
            }
            catch (Exception ex)
            {
                // Write failures are reported and swallowed; the caller gets no exception.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Read EFDC input file: shellfish.inp
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadShellfishFile(Model model, string fileName, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // A missing file is logged and leaves all current values unchanged.
            if (!(File.Exists(fileName))) { LimitedLogger.Log("Error: File not <{0}> found.", fileName); return; }
            string text, line;
            string[] items;
            string errorMsg = "Error: Invalid data format for class {0} in card {1}!";
            int n;
            IODiagnostic.Instance.SetText("Reading " + fileName + "...");

            try
            {
                // FileShare.ReadWrite lets the file be read while another handle still has it open
                // for writing.
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // The loop scans line by line for card codes. Each card branch then pulls its
                    // own data rows through ReadDataLine, so the stream position moves past the
                    // data before scanning resumes.
                    while (!sr.EndOfStream)
                    {
                        // A blank line stops the scan, so any cards after it are not read.
                        text = sr.ReadLine().Trim();
                        if (String.IsNullOrEmpty(text))
                            break;
                        // A dashed separator is followed by the card's title line, which also
                        // starts with the card code. Consuming that title here stops it from
                        // opening the card, which then opens on the column-heading line.
                        if ((text.Length >= 2) && (text.Substring(0, 2) == "--"))
                        {
                            if (!sr.EndOfStream)
                                text = sr.ReadLine();
                        }
                        else
                        {
                            // Cards are matched by their first three characters. For example, "C01
                            // NSF  NSFCELLS ..." opens card C01.
                            if ((text.Length >= 3) && (text.Substring(0, 3) == "C01"))
                            {
                                // ReadDataLine returns the field count and fields of the next data
                                // row, plus the row text used later as a name.
                                n = InputUtilities.ReadDataLine(sr, out items, out line);
                                // Seven or more fields are needed because field 6 is the last one
                                // read. A shorter row leaves every C01 value as it was.
                                if (n > 6)
                                {
                                    // TryParse writes 0 on failure, so a non-numeric field sets
                                    // these counts to zero instead of keeping the old value.
                                    int.TryParse(items[1], out m_NFC);
                                    int temp = 0;
                                    // The zone count goes through the NsfZones setter, which only
                                    // changes a list that already exists.
                                    int.TryParse(items[2], out temp);
                                    NsfZones = temp;
                                    int.TryParse(items[3], out m_NHR);
                                    int.TryParse(items[4], out ISHFMDL);
                                    int.TryParse(items[5], out ISHFWQ);
                                    float.TryParse(items[6], out TempB);
                                    
                                }
                            }   // end C01
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C02"))
                            {
                                // Card C02 rebuilds the species list. Each class is created with
                                // its 1-based index and the model's algae count, and the
                                // class-added and class-removed handlers run during the clear and
                                // the adds.
                                Classes.Clear();
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = new ShellfishClass(m + 1, model.NALGAE);
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    // A short row still adds a species with default values after
                                    // logging, so the list keeps one entry per expected row.
                                    if (n > 7)
                                    {
                                        // Each card overwrites Name with its own row's text, so
                                        // the value from the last card read for a species is the
                                        // one kept.
                                        shellfish.Name = line;
                                        float temp;
                                        // The initial value is parsed into a local and assigned to
                                        // InitialConditions.IcConstant only after the other
                                        // fields.
                                        float.TryParse(items[1], out temp);
                                        float.TryParse(items[2], out shellfish.density_ratio);
                                        float.TryParse(items[3], out shellfish.dry_meat_carbon);
                                        // ParseTo returns 0 when the text does not parse.
                                        shellfish.stoichiometry.nitrogen_to_carbon_ratio = items[4].ParseTo<float>(0);
                                        float.TryParse(items[5], out shellfish.dry_meat_caloric);
                                        float.TryParse(items[6], out shellfish.length_weight_factor);
                                        float.TryParse(items[7], out shellfish.length_weight_exponent);
                                        shellfish.InitialConditions.IcConstant = temp;
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C02");
                                    }
                                    Classes.Add(shellfish);
                                }
                            }   // end C02
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C03"))
                            {
                                // Cards C03 to C11 update the species created by C02 in place, so
                                // C02 must come before them.
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    if (n > 5)
                                    {
                                        shellfish.Name = line;
                                        int.TryParse(items[1], out shellfish.filtration.max_filtration_opt);
                                        int.TryParse(items[2], out shellfish.filtration.temperature_opt);
                                        int.TryParse(items[3], out shellfish.filtration.salinity_opt);
                                        int.TryParse(items[4], out shellfish.filtration.sediment_opt);
                                        int.TryParse(items[5], out shellfish.filtration.dissolved_oxygen_opt);
                                        // The six rates are read only from rows with at least
                                        // twelve fields. With fewer fields, the option flags are
                                        // set and the rates keep their previous values.
                                        if (n > 11)
                                        {
                                            float.TryParse(items[6], out shellfish.filtration.max_filtration_rate);
                                            float.TryParse(items[7], out shellfish.filtration.temperature_optimal);
                                            float.TryParse(items[8], out shellfish.filtration.temperature_effect);
                                            float.TryParse(items[9], out shellfish.filtration.halved_rate_salinity);
                                            float.TryParse(items[10], out shellfish.filtration.one_half_rate_DO);
                                            float.TryParse(items[11], out shellfish.filtration.one_fourth_rate_DO);
                                        }
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C03");
                                    }
                                }
                            }   // end C03
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C04"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    if (n > 8)
                                    {
                                        shellfish.Name = line;
                                        int.TryParse(items[1], out shellfish.respiration.respiration_opt);
                                        int.TryParse(items[2], out shellfish.respiration.temperature_opt);
                                        int.TryParse(items[3], out shellfish.respiration.salinity_opt);
                                        int.TryParse(items[4], out shellfish.respiration.sediment_opt);
                                        int.TryParse(items[5], out shellfish.respiration.dissolved_oxygen_opt);
                                        float.TryParse(items[6], out shellfish.respiration.basal_metabolic_rate);
                                        float.TryParse(items[7], out shellfish.respiration.temperature_coeff);
                                        float.TryParse(items[8], out shellfish.respiration.energy_consumption);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C04");
                                    }
                                }
                            }   // end C04
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C05"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    if (n > 6)
                                    {
                                        shellfish.Name = line;
                                        float.TryParse(items[1], out shellfish.growth.growth_efficiency);
                                        float.TryParse(items[2], out shellfish.growth.assimilation_efficiency);
                                        // The three values are collected into a new array and then
                                        // replace the whole list. For example, "1 0.5 0.8 0.7 0.6
                                        // 0.9 0.4 ! A" gives [0.7, 0.6, 0.9] and POC 0.4.
                                        float[] assimilation_of_algaes = new float[3];
                                        float.TryParse(items[3], out assimilation_of_algaes[0]);
                                        float.TryParse(items[4], out assimilation_of_algaes[1]);
                                        float.TryParse(items[5], out assimilation_of_algaes[2]);
                                        float.TryParse(items[6], out shellfish.growth.assimilation_of_POC);
                                        shellfish.growth.assimilation_of_algaes.Clear();
                                        shellfish.growth.assimilation_of_algaes.AddRange(assimilation_of_algaes);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C05");
                                    }
                                }
                            }   // end C05
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C06"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    // Three values follow the index, so at least four fields are
                                    // needed.
                                    if (n > 3)
                                    {
                                        shellfish.Name = line;
                                        int.TryParse(items[1], out shellfish.mortality.temperature_dependent_flag);
                                        float.TryParse(items[2], out shellfish.mortality.temperature_coeff);
                                        float.TryParse(items[3], out shellfish.mortality.specific_rate);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C06");
                                    }
                                }
                            }   // end C06
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C07"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    if (n > 4)
                                    {
                                        shellfish.Name = line;
                                        int.TryParse(items[1], out shellfish.spawning.spawning_flag);
                                        float.TryParse(items[2], out shellfish.spawning.min_dry_weight);
                                        float.TryParse(items[3], out shellfish.spawning.min_temperature);
                                        float.TryParse(items[4], out shellfish.spawning.min_cumulative_reproductive_biomass);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C07");
                                    }
                                }
                            }   // end C07
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C08"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    if (n > 6)
                                    {
                                        shellfish.Name = line;
                                        float.TryParse(items[1], out shellfish.eggs.dry_weight);
                                        float.TryParse(items[2], out shellfish.eggs.caloric_content);
                                        float.TryParse(items[3], out shellfish.eggs.min_temp_to_survive);
                                        float.TryParse(items[4], out shellfish.eggs.max_temp_to_survive);
                                        float.TryParse(items[5], out shellfish.eggs.min_salt_to_survive);
                                        float.TryParse(items[6], out shellfish.eggs.max_salt_to_survive);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C08");
                                    }
                                }
                            }   // end C08
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C09"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    // The index plus four larvae values requires at least five
                                    // fields.
                                    if (n   > 4)
                                    {
                                        shellfish.Name = line;
                                        float.TryParse(items[1], out shellfish.larvae.fraction_hatched);
                                        float.TryParse(items[2], out shellfish.larvae.fraction_to_spat_survival);
                                        float.TryParse(items[3], out shellfish.larvae.fraction_recruited_per_spawn);
                                        float.TryParse(items[4], out shellfish.larvae.life_span);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C09");
                                    }
                                }
                            }   // end C09
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C10"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    // Seven fractions follow the index, so at least eight fields
                                    // are needed. Each unparsable field becomes 0 through ParseTo.
                                    if (n > 7)
                                    {
                                        shellfish.Name = line;
                                        shellfish.mortality.dead_shellfish.RPOC = items[1].ParseTo<float>(0);
                                        shellfish.mortality.dead_shellfish.LPOC = items[2].ParseTo<float>(0);
                                        shellfish.mortality.dead_shellfish.DOC = items[3].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_carbon.RPOC = items[4].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_carbon.LPOC = items[5].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_carbon.DOC = items[6].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_silica.SU = items[7].ParseTo<float>(0);
                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C10");

                                    }
                                }
                            }   // end C10
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C11"))
                            {
                                for (int m = 0; m < m_NC; m++)
                                {
                                    ShellfishClass shellfish = Classes[m];
                                    n = InputUtilities.ReadDataLine(sr, out items, out line);
                                    // Eight fractions follow the index, so at least nine fields
                                    // are needed.
                                    if (n > 8)
                                    {
                                        shellfish.Name = line;
                                        shellfish.excretion.fraction_of_phosphorus.RPOP = items[1].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_phosphorus.LPOP = items[2].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_phosphorus.DOP = items[3].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_phosphorus.PO4 = items[4].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_nitrogen.RPON = items[5].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_nitrogen.LPON = items[6].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_nitrogen.DON = items[7].ParseTo<float>(0);
                                        shellfish.excretion.fraction_of_nitrogen.NH4 = items[8].ParseTo<float>(0);

                                    }
                                    else
                                    {
                                        LimitedLogger.Log(errorMsg, m + 1, "C11");
                                    }
                                }
                            }   // end C11
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C12"))
                            {
                                // Zone rows are read only when the zone count set through C01 is
                                // above zero; otherwise card C12 contributes nothing.
                                if (NsfZones > 0)
                                {
                                    int itemp = 0;
                                    float ftmp, ftmp2;
                                    ftmp2 = 0.0034f;
                                    // Any earlier zone list is replaced with an empty one before
                                    // rows are added.
                                    Zones = new List<ShellfishFarm>();
                                    for (int m = 0; m < NsfZones; m++)
                                    {
                                        n = InputUtilities.ReadDataLine(sr, out items, out line);
                                        if (n > 3)
                                        {
                                            int.TryParse(items[1], out itemp);
                                            float.TryParse(items[2], out ftmp);
                                            float.TryParse(items[3], out ftmp2);
                                            ShellfishFarm farm = new ShellfishFarm(m_NC);
                                            farm = new ShellfishFarm(m_NC);
                                            farm.Name = line;
                                            farm.Type = itemp;
                                            farm.installed_depth = ftmp;
                                            for (int j = 0; j < m_NC; j++)
                                            {
                                                float.TryParse(items[j + 3], out farm.death_rate[j]);
                                            }
                                            Zones.Add(farm);
                                        }
                                        else if(items != null)
                                        {
                                            LimitedLogger.Log("Error: Invalid data format for shellfish zone {0}!", m + 1);
                                        }
                                    }
                                }
                            }   // end C12
                            else if ((text.Length >= 3) && (text.Substring(0, 3) == "C13"))
                            {
                                // Harvest arrays are reallocated from scratch with m_NHR from C01,
                                // so earlier harvest values are discarded.
                                if (m_NHR > 0)
                                {
                                    HarvestTimes = new float[m_NHR];
                                    HarvestWeight = new float[m_NC, m_NHR];
                                    for (int m = 0; m < m_NHR; m++)
                                    {
                                        n = InputUtilities.ReadDataLine(sr, out items, out line);
                                        // A row needs its index and a day. Weights after that are
                                        // optional.
                                        if (n > 2)
                                        {
                                            float.TryParse(items[1], out HarvestTimes[m]);
                                            // The bound on the field count leaves missing weights
                                            // at zero. For example, with m_NC = 3, the row "1
                                            // 120.5 2.0 2.5" sets weights for species 0 and 1, and
                                            // species 2 stays 0.
                                            for (int j = 0; j < m_NC && j < items.Length - 2; j++)
                                            {
                                                float.TryParse(items[j + 2], out HarvestWeight[j, m]);
                                            }
                                        }
                                        else if (items != null)
                                        {
                                            // An invalid row is logged only when ReadDataLine
                                            // returned fields; a null result passes silently.
                                            LimitedLogger.Log("Error: Invalid data format for harvest {0}!", m + 1);
                                        }
                                    }
                                }
                            }   // end C13
                        }
                    }      // loop end sr.eof
                }   // end using StreamReader
            }
            catch (Exception ex)
            {
                // Parse or IO errors are reported and swallowed; values read before the failure
                // are kept.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }   // end Try
        }

        /// <summary>
        /// Write EFDC input file: shffarm.inp
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteFarmFile(Model model, string fileName, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            try
            {
                // Writes the farm-cell layout in the text form ReadFarmFile reads, into the same
                // directory under a lowercased name.
                using (StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower())))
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

                    // Header row: skip flag 1, farm-cell count, scale 1 and offset 0. ReadFarmFile
                    // multiplies by the scale and adds the offset, so these choices give back the
                    // same EA values.
                    sw.WriteLine(" {0,7} {1,7} {2,7} {3,7}", 1, m_NFC, 1, 0);  //L fmt2190
                    for (int m = 0; m < m_NFC; m++)
                    {
                        // Only farm cells whose index falls inside the grid's cell count are
                        // written. The others are skipped, and so are their harvest lines.
                        if ((CELLINDEX[m] > 0) && (CELLINDEX[m] <= m_model.Grid.LC))
                        {
                            // The stored index is one above the grid lookup value used here.
                            int ln = CELLINDEX[m] - 1;
                            Cell gridCell = m_model.Grid.Cell(ln);
                            // Row layout: cell index, column, row, FARMGR, then one EA value per
                            // species with three decimals.
                            sw.Write(" {0,7} {1,7} {2,7} {3,7}", CELLINDEX[m], gridCell.Col, gridCell.Row, FARMGR[m]);
                            for (int n = 0; n < m_NC; n++)
                            {
                                sw.Write(" {0,7:F3}", EA[m][n]);
                            }
                            sw.WriteLine();
                            // One extra line per species follows each farm-cell row, listing its
                            // AQHR value for every harvest with four decimals.
                            for (int n = 0; n < m_NC; n++)
                            {
                                // Leading blank padding aligns the harvest values. The reader
                                // trims it away before splitting.
                                sw.Write(" {0,7}", " ");
                                for (int j = 0; j < m_NHR; j++)
                                {
                                    sw.Write(" {0,7:F4}", AQHR[m, n, j]);
                                }
                                sw.WriteLine();
                            }
                        }   // end IF
                    }   // end M loop
                }   // end using StreamWriter
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }   // end Try
        }

        /// <summary>
        /// Read EFDC input file : shffarm.inp
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadFarmFile(Model model, string fileName, Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
        {
            // A missing file is logged and leaves the arrays as they were.
            if (!(File.Exists(fileName))) { LimitedLogger.Log("Error: File not <{0}> found.", fileName); return; }
            string line;
            string[] items;
            int ivalue, n, ln;
            // Defaults cover a header line with fewer than four fields: skip flag 1, scale 1 and
            // offset 0. m_NFC then keeps its old value.
            int iskip = 1;
            float value = 1;
            float voffset = 0;
            // Every grid cell starts unmapped (-1); only cells named in the data get a farm-cell
            // index.
            CellMap = new int[m_model.Grid.LC];
            for (ln = 0; ln < m_model.Grid.LC; ln++)
                CellMap[ln] = -1;

            try
            {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    // Skips blank lines and lines whose first character is one of the comment
                    // markers, stopping at the first data line or at end of stream.
                    do
                    {
                        line = sr.ReadLine().Trim();
                    } while (!sr.EndOfStream && (String.IsNullOrEmpty(line) || Parse.Comments.Contains(line[0])));

                    // Fields may be separated by whitespace or commas, in any run length.
                    items = Regex.Split(line, "[\\s,]+");
                    if (items.Length > 3)
                    {
                        int.TryParse(items[0], out iskip);
                        int.TryParse(items[1], out m_NFC);
                        float.TryParse(items[2], out value);
                        float.TryParse(items[3], out voffset);
                    }
                    // All farm arrays are reallocated at the new sizes, so values from a previous
                    // read are dropped.
                    CELLINDEX = new int[m_NFC];
                    FARMGR = new int[m_NFC];
                    EA = new float[m_NFC][];
                    for (n = 0; n < m_NFC; n++) EA[n] = new float[m_NC];
                    // Sized with m_NHR from the species card, so the species data must be read
                    // first for the harvest dimension to be right.
                    AQHR = new float[m_NFC, m_NC, m_NHR];
                    // Stops early at end of stream, leaving later farm cells zeroed.
                    for (int m = 0; m < m_NFC && !sr.EndOfStream; m++)
                    {
                        line = sr.ReadLine().Trim();
                        items = Regex.Split(line, "[\\s,]+");
                        int ilen = items.Length;
                        // A row needs L, I, J, FARMGR and at least one EA value. A shorter row is
                        // skipped without reading any harvest lines for it.
                        if (ilen > 4)
                        {
                            ln = items[0].ParseInt(0);
                            n = items[1].ParseInt(0);
                            ivalue = items[2].ParseInt(0);
                            // Looks the cell up by column and row when both are positive, and
                            // otherwise by the L column. For example, "12 0 0 3 1.5" is looked up
                            // by L alone.
                            Cell gridCell = (n > 0) && (ivalue > 0) ? m_model.Grid.Cell(n, ivalue) : m_model.Grid.Cell(ln);
                            if (gridCell != null)
                            {
                                ln = gridCell.ID;
                                // Records which farm cell occupies this grid cell; the index is
                                // the grid ID minus one.
                                CellMap[ln - 1] = m;
                                CELLINDEX[m] = ln;
                                // The current value is the fallback, so an unparsable FARMGR keeps
                                // what the fresh array holds, which is 0.
                                FARMGR[m] = items[3].ParseInt(FARMGR[m]);
                                for (int j = 0; j < m_NC && j < ilen - 4; j++)
                                {
                                    // Applies the header scale and offset to each EA value. For
                                    // example, with scale 2 and offset 0.5, a field of 3 becomes
                                    // 6.5. Missing trailing values stay at 0.
                                    EA[m][j] = (items[4 + j].ParseFltSafe(EA[m][j]) * value) + voffset;
                                }
                            }
                            // Harvest lines are read whether or not the cell was found, which
                            // keeps the stream in step with the next farm-cell row.
                            if (m_NHR > 0)
                            {
                                for (int j = 0; j < m_NC; j++)
                                {
                                    // One line per species. Its fields are taken by position as
                                    // the harvest values, up to m_NHR of them.
                                    line = sr.ReadLine().Trim();
                                    items = Regex.Split(line, "[\\s,]+");
                                    for (int k = 0; k < m_NHR && k < items.Length; k++)
                                    {
                                        // An unparsable value keeps the existing entry, which is 0
                                        // in the new array.
                                        AQHR[m, j, k] = items[k].ParseFltSafe(AQHR[m, j, k]);
                                    }
                                }
                            }

                        }   // end IF
                    }   // end M LOOP
                }   // end using StreamReader
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; arrays keep whatever was filled before the
                // failure.
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Read EFDC input file : shellfish.jnp
        /// </summary>
        /// <param name="fileName"></param>
        private void ReadShellfishJSON(Model model, string fileName)
        {
            // With no file nothing changes. The read below sits outside the try block, so IO
            // errors there reach the caller.
            if (!(File.Exists(fileName))) return;
            string json = File.ReadAllText(fileName);
            try
            {
                // Deserializes the whole species set. A null result leaves the current classes in
                // place.
                ShellfishData shellfishData = JsonConvert.DeserializeObject<ShellfishData>(json);
                if (shellfishData != null)
                {
                    // Replaces all species with the deserialized ones, numbered from 1 in list
                    // order.
                    Classes.Clear();
                    for (int m = 0; m < shellfishData.species.Count; m++)
                    {
                        ShellfishClass species = new ShellfishClass(m + 1, shellfishData.species[m]);
                        Classes.Add(species);
                    }
                    // Runs the NSF setter so its side effects, such as clearing ICStats, happen
                    // after the class list has changed.
                    NSF = Classes.Count;
                    // The water-quality interaction flag is the only module-level setting taken
                    // from this JSON.
                    ISHFWQ = shellfishData.wq_interact_flag;
                }
            }
            catch (Exception ex)
            {
                // Deserialization errors are shown to the user; the classes may be partly rebuilt.
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Write EFDC input file : shellfish.jnp
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteShellfishJSON(Model model, string fileName)
        {
            // Builds the serializable form from the model and writes it as indented JSON under a
            // lowercased name. Any exception is caught and dropped, so the caller gets no failure
            // signal.
            ShellfishData shellfishData = new ShellfishData(model);
            try
            {
                string json = JsonConvert.SerializeObject(shellfishData, Formatting.Indented);
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()), json);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Read EFDC input file : shffarm.jnp
        /// </summary>
        /// <param name="fileName"></param>
        private void ReadFarmJSON(Model model, string fileName)
        {
            // With no file nothing changes. Errors from reading the file reach the caller; errors
            // from deserializing are shown.
            if (!(File.Exists(fileName))) return;
            string json = File.ReadAllText(fileName);
            try
            {
                // Deserializes harvests, cells and zones together. A null result changes nothing.
                ShellfishFarmJSON farm = JsonConvert.DeserializeObject<ShellfishFarmJSON>(json);
                if (farm != null)
                {
                    // NHR is set before NSFCELLS because the NSFCELLS setter sizes each new cell
                    // from Harvest.Count.
                    NHR = farm.number_of_harvests;
                    NSFCELLS = farm.number_of_cells;
                    // The deserialized lists then replace Cells, Harvest and Zones outright.
                    Cells = farm.cells;
                    Harvest = farm.shellfish_harvest;
                    Zones = farm.zones;
                    // A fresh map, one entry per grid cell; entries for farm cells are set in the
                    // loop below.
                    CellMap = new int[m_model.Grid.LC];
                    for (int i = 0; i < farm.cells.Count; i++)
                    {
                        ShellfishCell cell = farm.cells[i];
                        // Uses column and row when both are positive. Otherwise it uses L minus
                        // one, the inverse of how AddCell stores L.
                        Cell gridCell = (cell.address.I > 0) && (cell.address.J > 0) ? m_model.Grid.Cell(cell.address.I, cell.address.J) : m_model.Grid.Cell(cell.address.L - 1);
                        if (gridCell != null)
                        {
                            int ln = gridCell.ID;
                            CellMap[ln - 1] = i;
                        }
                        // Copies this cell's initial weight for each species into that species'
                        // initial condition. The cell's weights list needs at least NSF entries.
                        for (int j = 0; j < NSF; j++)
                            Classes[j].InitialConditions.IcConstant = cell.initial_conditions.weights[j];
                        // Re-dimensions each cell's harvest-rate array to [species, harvests] on
                        // the model's shellfish module, so later code can index it by the current
                        // counts.
                        ArrayResize.Resize2D<float>(ref model.SFLModule.Cells[i].harvest_rates, model.SFLModule.Classes.Count, model.SFLModule.NHR);
                    }

                }
            }
            catch (Exception ex)
            {
                // Deserialization or lookup errors are shown to the user, and the state is left
                // partly loaded.
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Write EFDC input file : shffarm.jnp
        /// </summary>
        /// <param name="fileName"></param>
        public void WriteFarmJSON(Model model, string fileName)
        {
            // Writes farm data as indented JSON under a lowercased name. Exceptions are caught and
            // dropped.
            ShellfishFarmJSON shellfishFarm = new ShellfishFarmJSON(model);
            try
            {
                string json = JsonConvert.SerializeObject(shellfishFarm, Formatting.Indented);
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileName(fileName).ToLower()), json);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds a display table with one row per parameter and one column per species, labelled
        /// "Species 1", "Species 2", and so on. For example, with two species the columns are
        /// Parameter, Species 1 and Species 2. Every value is stored as text.
        /// </summary>
        public DataTable SpeciesTable(EVRALIX.Common.Repositories.EntityRepository<ShellfishClass> species)
        {
            DataTable table = new DataTable("species");
            table.Columns.Add("Parameter");
            for (int i = 0; i < species.Count; i++)
            {
                table.Columns.Add($"Species {i+1}");
            }
            DataRow row;
            // The 53 rows are created empty first so the labels and values below can be set by
            // fixed row index. A new parameter needs a higher row count, a label and a value line.
            for (int i = 0; i < 53; i++)
            {
                row = table.NewRow();
                table.Rows.Add(row);
            }
            // Column 0 holds the labels. The row order here does not follow the card order used in
            // the text format.
            table.Rows[0][0] = "Name";
            table.Rows[1][0] = "Initial Shellfish Weight (g C/#)";
            table.Rows[2][0] = "Carbon Content in Dry Meat Weight";
            table.Rows[3][0] = "N/C Ratio of Shellfish (g N/g C)";
            table.Rows[4][0] = "Caloric content of shellfish (cal/g dry weight)";
            table.Rows[5][0] = "Factor for the length-weight relationship";
            table.Rows[6][0] = "Exponent for the length-weight relationship";
            table.Rows[7][0] = "Option for filtration model";
            table.Rows[8][0] = "Maximum filtration rate (m³/g C/day)";
            table.Rows[9][0] = "Option for temperature effect on filtration";
            table.Rows[10][0] = "Temperature for optimal filtration (deg.C)";
            table.Rows[11][0] = "Coefficient for effect of temperature on filtration";
            table.Rows[12][0] = "Option for salinity effect on filtration";
            table.Rows[13][0] = "Salinity at which filtration rate is halved (ppt)";
            table.Rows[14][0] = "Option for sediment effect on filtration";
            table.Rows[15][0] = "Option for dissolved oxygen effect on filtration";
            table.Rows[16][0] = "DO at which filtration rate is one-half (g/m³)";
            table.Rows[17][0] = "DO at which filtration rate is one-fourth (g/m³)";
            table.Rows[18][0] = "Is LPOC or RPOC assimilated?";
            table.Rows[19][0] = "Assimilation efficiency";
            table.Rows[20][0] = "Growth efficiency";
            table.Rows[21][0] = "Option for respiration model";
            table.Rows[22][0] = "Basal Metabolic Rate (1/day)";
            table.Rows[23][0] = "Option for temperature effect on respiration";
            table.Rows[24][0] = "Reference temperature for respiration (deg. C)";
            table.Rows[25][0] = "Temperature coefficient for respiration";
            table.Rows[26][0] = "Option for salinity effect on respiration";
            table.Rows[27][0] = "Energy comsumption by respiration (cal/mL O2)";
            table.Rows[28][0] = "Specific mortality rate (1/day)";
            table.Rows[29][0] = "Is temperature dependent mortality";
            table.Rows[30][0] = "Temperature coefficient for mortality";
            table.Rows[31][0] = "Temperature coefficient for mortality";
            table.Rows[32][0] = "Option for spawning";
            table.Rows[33][0] = "Min. temprature for spawing (deg. C)";
            table.Rows[34][0] = "Min. dry weight for spawning (g C)";
            table.Rows[35][0] = "Fraction of cumulative reproductive biomass for spawing";
            table.Rows[36][0] = "Egg dry weight (g C)";
            table.Rows[37][0] = "Caloric content of egg (cal/g C)";
            table.Rows[38][0] = "Fraction of RPOC from Dead Shellfish";
            table.Rows[39][0] = "Fraction of LPOC from Dead Shellfish";
            table.Rows[40][0] = "Fraction of DOC from Dead Shellfish";
            table.Rows[41][0] = "Fraction of RPOC in Feces";
            table.Rows[42][0] = "Fraction of LPOC in Feces";
            table.Rows[43][0] = "Fraction of DOC in Feces";
            table.Rows[44][0] = "Fraction of SUU in Feces";
            table.Rows[45][0] = "Fraction of ROP in Urine";
            table.Rows[46][0] = "Fraction of LOP in Urine";
            table.Rows[47][0] = "Fraction of DOP in Urine";
            table.Rows[48][0] = "Fraction of P4D in Urine";
            table.Rows[49][0] = "Fraction of RON in Urine";
            table.Rows[50][0] = "Fraction of LON in Urine";
            table.Rows[51][0] = "Fraction of DON in Urine";
            table.Rows[52][0] = "Fraction of NHX in Urine";
            // Column i+1 belongs to species i. Values are turned into text with ToString, so
            // number formatting follows the current culture.
            for (int i = 0; i < species.Count; i++)
            {
                table.Rows[0][i+1] = species[i].Name;
                table.Rows[1][i+1] = species[i].InitialConditions.IcConstant.ToString();
                table.Rows[2][i+1] = species[i].dry_meat_carbon.ToString();
                table.Rows[3][i+1] = species[i].stoichiometry.nitrogen_to_carbon_ratio.ToString();
                table.Rows[4][i+1] = species[i].dry_meat_caloric.ToString();
                table.Rows[5][i+1] = species[i].length_weight_factor.ToString();
                table.Rows[6][i+1] = species[i].length_weight_exponent.ToString();
                table.Rows[7][i+1] = species[i].filtration.max_filtration_opt.ToString();
                table.Rows[8][i + 1] = species[i].filtration.max_filtration_rate.ToString();
                table.Rows[9][i + 1] = species[i].filtration.temperature_opt.ToString();
                table.Rows[10][i + 1] = species[i].filtration.temperature_optimal.ToString();
                table.Rows[11][i + 1] = species[i].filtration.temperature_effect.ToString();
                table.Rows[12][i + 1] = species[i].filtration.salinity_opt.ToString();
                table.Rows[13][i + 1] = species[i].filtration.halved_rate_salinity.ToString();
                table.Rows[14][i + 1] = species[i].filtration.sediment_opt.ToString();
                table.Rows[15][i + 1] = species[i].filtration.dissolved_oxygen_opt.ToString();
                table.Rows[16][i + 1] = species[i].filtration.one_half_rate_DO.ToString();
                table.Rows[17][i + 1] = species[i].filtration.one_fourth_rate_DO.ToString();
                table.Rows[18][i + 1] = species[i].growth.assimilation_of_POC.ToString();
                table.Rows[19][i + 1] = species[i].growth.assimilation_efficiency.ToString();
                table.Rows[20][i + 1] = species[i].growth.growth_efficiency.ToString();
                table.Rows[21][i + 1] = species[i].respiration.respiration_opt.ToString();
                table.Rows[22][i + 1] = species[i].respiration.basal_metabolic_rate.ToString();
                table.Rows[23][i + 1] = species[i].respiration.temperature_opt.ToString();
                table.Rows[24][i + 1] = species[i].respiration.ref_temperature.ToString();
                table.Rows[25][i + 1] = species[i].respiration.temperature_coeff.ToString();
                table.Rows[26][i + 1] = species[i].respiration.salinity_opt.ToString();
                table.Rows[27][i + 1] = species[i].respiration.energy_consumption.ToString();
                table.Rows[28][i + 1] = species[i].mortality.specific_rate.ToString();
                table.Rows[29][i + 1] = species[i].mortality.temperature_dependent_flag.ToString();
                table.Rows[30][i + 1] = species[i].mortality.ref_temperature.ToString();
                table.Rows[31][i + 1] = species[i].mortality.temperature_coeff.ToString();
                table.Rows[32][i + 1] = species[i].spawning.spawning_flag.ToString();
                table.Rows[33][i + 1] = species[i].spawning.min_temperature.ToString();
                table.Rows[34][i + 1] = species[i].spawning.min_dry_weight.ToString();
                table.Rows[35][i + 1] = species[i].spawning.min_cumulative_reproductive_biomass.ToString();
                table.Rows[36][i + 1] = species[i].eggs.dry_weight.ToString();
                table.Rows[37][i + 1] = species[i].eggs.caloric_content.ToString();
                table.Rows[38][i + 1] = species[i].mortality.dead_shellfish.RPOC.ToString();
                table.Rows[39][i + 1] = species[i].mortality.dead_shellfish.LPOC.ToString();
                table.Rows[40][i + 1] = species[i].mortality.dead_shellfish.DOC.ToString();
                table.Rows[41][i + 1] = species[i].excretion.fraction_of_carbon.RPOC.ToString();
                table.Rows[42][i + 1] = species[i].excretion.fraction_of_carbon.LPOC.ToString();
                table.Rows[43][i + 1] = species[i].excretion.fraction_of_carbon.DOC.ToString();
                table.Rows[44][i + 1] = species[i].excretion.fraction_of_silica.SU.ToString();
                table.Rows[45][i + 1] = species[i].excretion.fraction_of_phosphorus.RPOP.ToString();
                table.Rows[46][i + 1] = species[i].excretion.fraction_of_phosphorus.LPOP.ToString();
                table.Rows[47][i + 1] = species[i].excretion.fraction_of_phosphorus.DOP.ToString();
                table.Rows[48][i + 1] = species[i].excretion.fraction_of_phosphorus.PO4.ToString();
                table.Rows[49][i + 1] = species[i].excretion.fraction_of_nitrogen.RPON.ToString();
                table.Rows[50][i + 1] = species[i].excretion.fraction_of_nitrogen.LPON.ToString();
                table.Rows[51][i + 1] = species[i].excretion.fraction_of_nitrogen.DON.ToString();
                table.Rows[52][i + 1] = species[i].excretion.fraction_of_nitrogen.NH4.ToString();
            }
            return table;
        }
        #endregion

        /// <summary>
        /// Loads shellfish input into the model's module rather than this instance, creating the
        /// module first if the model has none. The progress text and the step marker both use the
        /// initial-condition file name.
        /// </summary>
        public void ReadInputShellfish(string folder, string msg, Model model)
        {
            IODiagnostic.Instance.SetText(msg + "sfl.inp");
            if (model.SFLModule == null) model.SFLModule = new ShellfishModule(model);
            // Format choice and read order are handled by ReadFromFiles; an empty folder reads
            // nothing.
            model.SFLModule.ReadFromFiles(model, folder);
            // Advances the model's loading progress once reading is done.
            model.MoveForward("sfl.inp");
        }
    }
}
