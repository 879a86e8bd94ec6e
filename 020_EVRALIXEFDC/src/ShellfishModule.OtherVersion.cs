/*
 * Holds the SFL constituent's settings and reads and writes them as card-based text or as JSON:
 * per-species parameters in Classes, plus farm zones, farm cells and harvest data. ReadFromFiles
 * always reads the species file before the farm file, because the text farm reader sizes EA and
 * AQHR by m_NC and m_NHR, which the species text card C01 sets. The counts m_NC, m_NFC and m_NHR
 * are shared by ResizeArrays, the text readers and the text writers. The NSF, NsfZones, NSFCELLS
 * and NHR properties resize the lists directly instead. WriteToFiles writes only the two JSON
 * files, and SpeciesTable turns a species list into a parameter-by-species grid.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using EVRALIX.Constants;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Class ShellfishModel.
	/// </summary>
	public class ShellfishModule : WCTransportModule<ShellfishClass>
	{
		#region Fields

		/// <summary>
		/// Number of harvests
		/// </summary>
		protected int m_NHR;

		/// <summary>
		/// Maps a grid cell's zero-based position (its ID minus one) to the index of its farm
		/// record. It is null until a farm reader runs. ReadFarmFile fills it with -1 for grid
		/// cells that have no farm record, and ReadFarmJSON rebuilds it from the deserialized
		/// cells.
		/// </summary>
		public int[] CellMap = null;

		/// <summary>
		/// Farm zones. This may be null, in which case NsfZones reads 0 and its setter does
		/// nothing. Text card C12 and ReadFarmJSON replace the whole list.
		/// </summary>
		public List<ShellfishFarm> Zones;
		/// <summary>
		/// Farm cells, each sized by the species count and a harvest count. NSFCELLS reports and
		/// sets its length, and AddCell appends to it.
		/// </summary>
		public List<ShellfishCell> Cells;
		/// <summary>
		/// Harvest schedule object. The NHR property reads its Count and resizes it, separately
		/// from the m_NHR field that the text readers, text writers and ResizeArrays use.
		/// </summary>
		public ShellfishHarvest Harvest;

		/// <summary>
		/// Number of cells containing waterc column shellfish
		/// </summary>
		protected int m_NFC;

		/// <summary>
		/// Row, column, layer indeces of cells
		/// </summary>
		public int[] CELLINDEX;

		/// <summary>
		/// Shellfish farm tag
		/// </summary>
		public int[] FARMGR;

		/// <summary>
		/// Fraction of water column die-off mortalities left as dead biomass
		/// </summary>
		public float[][] EA;

		/// <summary>
		/// Mid-harvest times of the i-th harvest
		/// </summary>
		public float[] HarvestTimes;

		/// <summary>
		/// Shellfish harvest rate of the i-th class and the j-th harvest time
		/// </summary>
		public float[,] HarvestWeight;

		/// <summary>
		/// Density of oysters installed in cell k.
		/// </summary>
		public float[,,] AQHR;


		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="model">.</param>
		public ShellfishModule(Model model)
			: base(model, EVRALIX.EFDC.BoundaryConditions.ConstituentType.SFL, 1)
		{
			// Sets the base module's initial-condition and time-series file names. The readers in
			// this class open shellfish.* and shffarm.* names of their own.
			FileIC = "sfl.inp";
			FileBC = "sfser.inp";
			m_prec = 5;
			// Starts with no species. Setting NSF or reading a file sets the count, and
			// ResizeClasses brings Classes to that length.
			m_NC = 0;

			Classes = new List<ShellfishClass>();
			Cells = new List<ShellfishCell>();
			// Zones is left null here, so NsfZones stays 0 until a reader or a caller creates the
			// list.
			Harvest = new ShellfishHarvest();

		}


		/// <summary>
		/// Number of shellfish species.
		/// </summary>
		public int NSF
		{
			get { return m_NC; }
			set
			{
				// Grows or trims Classes and pushes the new count to every SFL concentration
				// series. The getter simply returns the stored m_NC.
				ResizeClasses(value);
				// ICStats is reset to null on every set, even when the value equals the current
				// count.
				ICStats = null;
			}
		}

		/// <summary>
		/// Number of shellfish zones
		/// </summary>
		public int NsfZones
		{
			// Returns zero when no list exists, so callers can read the count without a null
			// check.
			get { return (Zones != null) ? Zones.Count : 0; }
			set
			{
				// Add
				while (Zones != null && (Zones.Count < value))
				{
					// New zones are sized for the current species count. For example, with
					// Zones.Count 1 and value 3, two zones are appended.
					Zones.Add(new ShellfishFarm(m_NC));
				}
				// Remove
				while (Zones != null && (Zones.Count > value && Zones.Count > 0))
				{
					// Trims from the end, so the remaining zones keep their index and data. A zero
					// or negative value empties the list.
					Zones.RemoveAt(Zones.Count - 1);
				}
			}
		}

		/// <summary>
		/// Number of shellfish cells
		/// </summary>
		public int NSFCELLS
		{
			get
			{
				return (Cells != null) ? Cells.Count : 0;
			}
			set
			{
				// New cells take the current Harvest.Count as their harvest dimension, not m_NHR.
				int NHR = Harvest.Count;
				if (Cells != null)
				{
					while (Cells.Count < value)
					{
						// Cells are appended until the count matches. When Cells is null the
						// setter does nothing.
						Cells.Add(new ShellfishCell(m_NC, NHR));
					}
					// Remove
					while (Cells.Count > value)
					{
						// Removal is from the end, so the cells that stay keep their positions.
						Cells.RemoveAt(Cells.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// Number of harvests.
		/// </summary>
		public int NHR
		{
			// Harvest must be non-null here. The setter resizes it with the current species count,
			// and a later ReadFarmJSON may replace the object entirely.
			get { return Harvest.Count; }
			set
			{
				Harvest.Resize(m_NC, value);
			}
		}

		/// <summary>
		/// Gets or sets the TempB a public field.
		/// </summary>
		public float TempB = 20.0f;
		/// <summary>
		/// Gets or sets the ISHFMDL a public field.
		/// </summary>
		public int ISHFMDL = 1;
		/// <summary>
		/// Flag for the interaction between shellfish and water quality.
		/// </summary>
		public int ISHFWQ = 1;
		/// <summary>
		/// Gets or sets the DepthAQ a public field.
		/// </summary>
		public float DepthAQ = 6.5f;


		/// <summary>
		/// Resize the class arrays.
		/// </summary>
		/// <param name="NC">.</param>
		public override void ResizeClasses(int NC)
		{
			// Stores the new count first, so the zone, cell and harvest resizing done afterwards
			// sees it.
			m_NC = NC;
			// Creates the list if needed, then trims or pads it at the end. With four classes and
			// NC 2, the last two are removed. With NC 5, a class numbered 5 is added, built with
			// zero algae.
			Classes = Classes ?? new List<ShellfishClass>();
			while (Classes.Count > m_NC) Classes.RemoveAt(Classes.Count - 1);
			while (Classes.Count < m_NC) Classes.Add(new ShellfishClass(Classes.Count + 1, 0));

			// Every SFL concentration series in the model gets the same class count, so its
			// per-class data width matches Classes.
			foreach (ConcentrationDataSeries ds in m_model.SFLSR)
			{
				ds.ClassCnt = m_NC;
			}
		}

		/// <summary>
		/// Resize the arrays.
		/// </summary>
		public override void ResizeArrays()
		{
			// Re-applies the stored species count first, which also refreshes the series class
			// counts.
			ResizeClasses(m_NC);

			if (Harvest == null)
			{
				Harvest = new ShellfishHarvest();
			}
			// Harvest is sized from m_NC and the m_NHR field, not from the NHR property.
			Harvest.Resize(m_NC, m_NHR);

			// Per-farm-cell arrays follow m_NFC, the farm-cell count taken from C01 or from the
			// farm file header.
			ArrayResize.Resize1D(ref CELLINDEX, m_NFC);
			ArrayResize.Resize1D(ref FARMGR, m_NFC);

			ArrayResize.Resize2D(ref EA, m_NFC, m_NC);
			// AQHR is sized by NSFCELLS (Cells.Count), with one slot per species and per harvest.
			ArrayResize.Resize3D(ref AQHR, NSFCELLS, m_NC, m_NHR);
			ArrayResize.Resize1D(ref HarvestTimes, m_NHR);
			// HarvestWeight is indexed [species, harvest], the same order card C13 writes and
			// reads.
			ArrayResize.Resize2D(ref HarvestWeight, m_NC, m_NHR);
			if (Zones != null)
			{
				foreach (ShellfishFarm zone in Zones)
				{
					// Each zone's per-species arrays, such as death_rate, are resized to the
					// species count.
					zone.Resize(m_NC);
				}
			}
			if (Cells == null)
			{
				Cells = new List<ShellfishCell>();
			}
			foreach (ShellfishCell cell in Cells)
			{
				// Each existing cell is resized to the current species and harvest counts.
				cell.Resize(m_NC, m_NHR);
			}
		}

		/// <summary>
		/// Passes the algae count to every current species so their per-algae arrays match. It does
		/// not add or remove species.
		/// </summary>
		public void ResizeArraysAlgaes(int nalgae)
		{
			foreach (ShellfishClass sc in Classes)
			{
				sc.ResizeArraysAlgaes(nalgae);
			}
		}

		public ShellfishCell AddCell(Cell cell)
		{
			ShellfishCell sc = new ShellfishCell(m_NC, m_NHR);
			sc.address.I = cell.Col;
			sc.address.J = cell.Row;
			sc.address.L = cell.ID + 1;
			Cells.Add(sc);
			return sc;
		}

		/// <summary>
		/// Initializes the header array.
		/// </summary>
		public override void InitializeHeaderArray()
		{
			// Resets the header map to a single sfl.inp entry with empty text.
			header.Clear();
			header.Add("sfl.inp", "");
		}


		#region File IO

		/// <summary>
		/// Reads from files.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="strPath">.</param>
		/// <param name="diag">.</param>
		public override void ReadFromFiles(Model model, string strPath, IODiagnostic diag)
		{
			// A null or empty path reads nothing and leaves the current data unchanged.
			if (string.IsNullOrEmpty(strPath)) return;

			// The species file is searched in this order: shellfish.jnp, then shellfish.json, then
			// shellfish.inp read as text.
			string fileName = System.IO.Path.Combine(strPath, "shellfish.jnp");

			if (!File.Exists(fileName))
			{
				fileName = Path.ChangeExtension(fileName, ".json");
			}
			if (File.Exists(fileName))
			{
				this.ReadShellfishJSON(model, fileName);
			}
			else
			{
				if (!File.Exists(fileName))
				{
					fileName = Path.ChangeExtension(fileName, ".inp");
				}
				// The text path is reached when neither JSON name exists. If the .inp file is also
				// missing, ReadShellfishFile only reports it, depending on diag.CheckFileExist.
				this.ReadShellfishFile(model, fileName, diag);
			}

			// The farm file is read second, following the same .jnp, .json, .inp search.
			// ReadFarmFile sizes its arrays with the m_NC and m_NHR values that the species text
			// read has set.
			fileName = System.IO.Path.Combine(strPath, "shffarm.jnp");
			if (!File.Exists(fileName))
			{
				fileName = Path.ChangeExtension(fileName, ".json");
			}
			if (File.Exists(fileName))
			{
				this.ReadFarmJSON(model, fileName);
			}
			else
			{
				if (!File.Exists(fileName))
				{
					fileName = Path.ChangeExtension(fileName, ".inp");
				}
				this.ReadFarmFile(model, fileName, diag);
			}
		}

		/// <summary>
		/// Writes to files.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="strPath">.</param>
		/// <param name="diag">.</param>
		/// <param name="fileFormat">.</param>
		public override void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			// Output is always JSON under .jnp names, whatever fileFormat is. The text writers are
			// not called from here.
			string fileName = System.IO.Path.Combine(strPath, "shellfish.jnp");
			WriteShellfishJSON(model, fileName);

			fileName = System.IO.Path.Combine(strPath, "shffarm.jnp");
			WriteFarmJSON(model, fileName);
		}
		#region fio


		/// <summary>
		/// Inputs the cards.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="fileFormat">.</param>
		/// <returns>.</returns>
		public static List<InputCard> InputCards(Model model, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			// Defines thirteen cards, C01 to C13, in a fixed order. WriteShellfishFile emits them
			// in this order and uses each card's function to produce its header text.
			List<InputCard> cards = new List<InputCard>();
			InputCard.AddCard(cards, "C01", CardHeader_C1);
			InputCard.AddCard(cards, "C02", CardHeader_C2);
			InputCard.AddCard(cards, "C03", CardHeader_C3);
			InputCard.AddCard(cards, "C04", CardHeader_C4);
			InputCard.AddCard(cards, "C05", CardHeader_C5);
			InputCard.AddCard(cards, "C06", CardHeader_C6);
			InputCard.AddCard(cards, "C07", CardHeader_C7);
			InputCard.AddCard(cards, "C08", CardHeader_C8);
			InputCard.AddCard(cards, "C09", CardHeader_C9);
			InputCard.AddCard(cards, "C10", CardHeader_C10);
			InputCard.AddCard(cards, "C11", CardHeader_C11);
			InputCard.AddCard(cards, "C12", CardHeader_C12);
			InputCard.AddCard(cards, "C13", CardHeader_C13);
			return cards;
		}

		/// <summary>
		/// Cards the header c1.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="header">.</param>
		/// <param name="fileFormat">.</param>
		public static void CardHeader_C1(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			// Builds the comment block for C01. Its last line labels the columns of the single
			// data row that WriteShellfishFile writes after it.
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strAsterisks);
			sw.WriteLine("C01 SHELLFISH MODEL");
			sw.WriteLine("*");
			sw.WriteLine("*         NSF:  Number of shellfish species");
			sw.WriteLine("*    NSFCELLS:  Number of shellfish cells");
			sw.WriteLine("*    NSFZONES:  Number of shellfish zones");
			sw.WriteLine("*    NSFHARVS:  Number of harvests");
			sw.WriteLine("*     ISHFMDL:  Option for shellfish model (not used)");
			sw.WriteLine("*      ISHFWQ:  Flag indicates interaction between shellfish and water quality");
			sw.WriteLine("*       TEMPB:  Base temperature");
			sw.WriteLine("*");
			sw.WriteLine("C01    NSF  NSFCELLS  NSFZONES  NSFHARVS   ISHFMDL    ISHFWQ     TEMPB");
			header = sw.ToString();
		}

		public static void CardHeader_C2(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			// Every card after C01 starts with the separator line instead of the asterisk line.
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C02 SHELLFISH CHARACTERISTICS");
			sw.WriteLine("*");
			sw.WriteLine("*          IC:  Initial carbon per unit of shellfish (g/ind.)");
			sw.WriteLine("*      DRATIO:  Density ratio of shellfish");
			sw.WriteLine("*       WQACF:  Fraction of carbon in dry meat weight");
			sw.WriteLine("*       WQANC:  N/C ratio of shellfish (g N/g C)");
			sw.WriteLine("*     SHF_CAL:  Caloric content of shellfish (cal/g dry weight)");
			sw.WriteLine("*       CWLEN:  Factor for length-weight relationship");
			sw.WriteLine("*       PWLEN:  Exponent for length-weight relationship");
			sw.WriteLine("*");
			// The trailing "! NAME" marks the species name that ends each data row, which the
			// reader takes as the class name.
			sw.WriteLine("C02         IC    DRATIO     WQACF     WQANC   SHF_CAL     CWLEN     PWLEN ! NAME");
			header = sw.ToString();
		}

		public static void CardHeader_C3(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C03 SHELLFISH FILTRATION");
			sw.WriteLine("*");
			sw.WriteLine("*       IFILT:  Max. filtration rate");
			sw.WriteLine("*               IFILT = 0: Cerco and Noel (2007)");
			sw.WriteLine("*               IFILT = 1: Kobayashi et al. (1997) (Default)");
			sw.WriteLine("*               IFILT = 2: Doering and Oviatt (1986)");
			sw.WriteLine("*               IFILT = 3: Cloern (1982)");
			sw.WriteLine("*               IFILT = 4: Coughlan & Ansell (1964)");
			sw.WriteLine("*      IFTEMP:  Option for temperature effect on filtration");
			sw.WriteLine("*               IFTEMP = 0: No temperature effect");
			sw.WriteLine("*               IFTEMP = 1: Kobayashi et al. (1997)");
			sw.WriteLine("*               IFTEMP = 2: Cerco and Noel (2007)");
			sw.WriteLine("*      IFSALT:  Option for salinity effect on filtration");
			sw.WriteLine("*               IFSALT = 0: No salinity effect");
			sw.WriteLine("*               IFSALT = 1: Buzzelli et al. (2015)");
			sw.WriteLine("*               IFSALT = 2: Fulford (2007)");
			sw.WriteLine("*               IFSALT = 3: Cerco and Noel (2005)");
			sw.WriteLine("*               IFSALT = 4: Quayle (1988) and Mann et al. (1991)");
			sw.WriteLine("*               IFSALT = 5: Loosanoff (1958)");
			sw.WriteLine("*       IFTSS:  Option for TSS effect on filtration");
			sw.WriteLine("*               IFTSS = 0: No TSS effect");
			sw.WriteLine("*               IFTSS = 1: Fulford (2007)");
			sw.WriteLine("*               IFTSS = 2: Cerco and Noel (2005)");
			sw.WriteLine("*               IFTSS = 3: Hofmann et al. (1992)");
			sw.WriteLine("*        IFDO:  Option for dissolved oxygen effect on filtration");
			sw.WriteLine("*               IFDO = 0: No DO effect");
			sw.WriteLine("*               IFDO = 1: Cerco and Noel (2005)");
			sw.WriteLine("*       FRMAX:  Maximum filtration rate (m3/g C/day) (for IFILT = 0)");
			sw.WriteLine("*        TOPT:  Temperature for optimal filtration (deg. C) (for IFTEMP = 2)");
			sw.WriteLine("*         KTG:  Effect of temperature on filtration (for IFTEMP = 2)");
			sw.WriteLine("*       KHSOY:  Salinity at which filtration rate is halved (for IFSALT = 3)");
			sw.WriteLine("*        DOHX:  DO at which filtration rate is one-half (g/m^3) (for IFDO = 1)");
			sw.WriteLine("*        DOQX:  DO at which filtration rate is one-fourth (g/m^3) (for IFDO = 1)");
			sw.WriteLine("*");
			// The columns here match, in order, the eleven values WriteShellfishFile writes for
			// C03 after the species number.
			sw.WriteLine("C03      IFILT    IFTEMP    IFSALT     IFTSS      IFDO     FRMAX      TOPT       KTG     KHSOY      DOHX      DOQX ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C4(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C04 SHELLFISH RESPIRATION");
			sw.WriteLine("*");
			sw.WriteLine("*        IRES:  Option for respiration model");
			sw.WriteLine("*               IRES = 0: Kobayashi et al. (1997)");
			sw.WriteLine("*               IRES = 1: NIFS (2020)");
			sw.WriteLine("*               IRES = 2: Cerco and Noel (2007");
			sw.WriteLine("*      IRTEMP:  Option for temperature effect on respiration (only for IRES = 0)");
			sw.WriteLine("*               IRTEMP = 0: No temperature effect");
			sw.WriteLine("*               IRTEMP = 1: Shumway and Koehn (1982)");
			sw.WriteLine("*      IRSALT:  Option for salinity effect on respiration (only for IRES = 0)");
			sw.WriteLine("*               IRSALT = 0: No salinity effect");
			sw.WriteLine("*               IRSALT = 1: Shumway and Koehn (1982)");
			sw.WriteLine("*               IRSALT = 2: Hoffman et al. (1992)");
			sw.WriteLine("*       IRTSS:  Option for sediment effect on respiration (not used)");
			sw.WriteLine("*        IRDO:  Option for dissolved oxygen effect on respiration (not used)");
			sw.WriteLine("*     K_RESPI:  Basal metabolic rate (1/day)");
			sw.WriteLine("* THETA_RESPI:  Temperature coefficient for respiration (-)");
			sw.WriteLine("*      RESCAL:  Energy consumption by respiration (cal/mL O2)");
			sw.WriteLine("*");
			// Eight values follow the species number in each C04 row: five option flags, then
			// three rates.
			sw.WriteLine("C04       IRES    IRTEMP    IRSALT     IRTSS      IRDO    KRESPI    TRESPI    RESCAL ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C5(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C05 SHELLFISH GROWTH");
			sw.WriteLine("*");
			sw.WriteLine("*     K_GROEF:  Growth efficiency (-)");
			sw.WriteLine("*     K_ASSIM:  Assimilation efficiency (-)");
			sw.WriteLine("*       KACHC:  Assimilation of cyanobacteria");
			sw.WriteLine("*       KACHD:  Assimilation of diatom algae");
			sw.WriteLine("*       KACHG:  Assimilation of green algae");
			sw.WriteLine("*       KAPOC:  Assimilation of POC  ");
			sw.WriteLine("*");
			// The three algae columns are written from assimilation_of_algaes entries 0, 1 and 2.
			sw.WriteLine("C05    K_GROEF    KASSIM     KACHC     KACHD     KACHG     KAPOC ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C6(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C06 SHELLFISH MORTALITY");
			sw.WriteLine("*");
			sw.WriteLine("*     ITDEATH:  Temperature dependent mortality flag");
			sw.WriteLine("*     T_DEATH:  Temperature coefficient for shellfish mortality (-)");
			sw.WriteLine("*     K_DEATH:  Specific mortality rate (1/day)");
			sw.WriteLine("*");
			sw.WriteLine("C06    ITDEATH   T_DEATH   K_DEATH   ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C7(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C07 SHELLFISH SPAWNING");
			sw.WriteLine("*");
			sw.WriteLine("*      ISPAWN:  Option for spawning");
			sw.WriteLine("*               ISPAWN = 0: No spawning is accounted for");
			sw.WriteLine("*               ISPAWN = 1: Spawning is accounted for");
			sw.WriteLine("*       SPNWD:  Min. dry weight for spawning (g C)");
			sw.WriteLine("*      SPNTEM:  Min. temperature for spawning (deg C)");
			sw.WriteLine("*      SPNRAT:  Fraction of cumulative reproductive biomass for spawing");
			sw.WriteLine("*");
			sw.WriteLine("C07     ISPAWN     SPNWD    SPNTEM    SPNRAT ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C8(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C08 SHELLFISH EGGS");
			sw.WriteLine("*");
			sw.WriteLine("*       EGGWD: Egg dry weight (g)   ");
			sw.WriteLine("*      EGGCAL: Caloric content of egg (cal/g dry weight)   ");
			sw.WriteLine("*     EGGTEM1: Min. temprature for spawned eggs to survive (deg. C) ");
			sw.WriteLine("*     EGGTEM2: Max. temprature for spawned eggs to survive (deg. C)");
			sw.WriteLine("*     EGGSAL1: Min. salinity for spawned eggs to survive (ppt) ");
			sw.WriteLine("*     EGGSAL2: Max. salinity for spawned eggs to survive (ppt) ");
			sw.WriteLine("*");
			sw.WriteLine("C08      EGGWD    EGGCAL   EGGTEM1   EGGTEM2   EGGSAL1   EGGSAL2 ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C9(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C09 SHELLFISH LARVAE");
			sw.WriteLine("*");
			sw.WriteLine("*      EEGHAT: Fraction of egg hatched to larvae  ");
			sw.WriteLine("*      LVSRVL: Fraction of larvae to spat survival (-)");
			sw.WriteLine("*      LVRECR: Fraction of larvae recruited per spawn (-)");
			sw.WriteLine("*      LVSPAN: Larvae life span (days)");
			sw.WriteLine("*");
			sw.WriteLine("C09     EEGHAT    LVSRVL    LVRECR    LVSPAN ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C10(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C10 SHELLFISH KINETICS");
			sw.WriteLine("*");
			sw.WriteLine("*       DFROC:  Fraction of RPOC from dead shellfish");
			sw.WriteLine("*       DFLOC:  Fraction of LPOC from dead shellfish");
			sw.WriteLine("*       DFDOC:  Fraction of DOC from dead shellfish");
			sw.WriteLine("*       FFROC:  Fraction of RPOC in feces");
			sw.WriteLine("*       FFLOC:  Fraction of LPOC in feces");
			sw.WriteLine("*       FFDOC:  Fraction of DOC in feces");
			sw.WriteLine("*       FFSUU:  Fraction of SUU in feces");
			sw.WriteLine("*");
			sw.WriteLine("C10      DFROC     DFLOC     DFDOC     FFROC     FFLOC     FFDOC     FFSUU ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C11(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C11 SHELLFISH EXCRETION");
			sw.WriteLine("*");
			sw.WriteLine("*       UFROP:  Fraction of ROP in urine");
			sw.WriteLine("*       UFLOP:  Fraction of LOP in urine");
			sw.WriteLine("*       UFDOP:  Fraction of DOP in urine");
			sw.WriteLine("*       UFP4D:  Fraction of P4D in urine");
			sw.WriteLine("*       UFRON:  Fraction of RON in urine");
			sw.WriteLine("*       UFLON:  Fraction of LON in urine");
			sw.WriteLine("*       UFDON:  Fraction of DON in urine");
			sw.WriteLine("*       UFNHX:  Fraction of NHX in urine");
			sw.WriteLine("*");
			sw.WriteLine("C11      UFROP     UFLOP     UFDOP     UFP4D     UFRON     UFLON     UFDON     UFNHX ! NAME");

			header = sw.ToString();
		}

		public static void CardHeader_C12(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C12 SHELLFISH ZONES");
			sw.WriteLine("*");
			sw.WriteLine("*       ITYPE:  Type of farm cultivation (not used)");
			sw.WriteLine("*      AQ_DEP:  Depth of aquaculture farm (m)");
			sw.WriteLine("*      KDEATH:  Specific mortality rate (1/day)");
			sw.WriteLine("*");
			// Each C12 data row carries one death rate per species after the depth, not a single
			// KDEATH value.
			sw.WriteLine("C12      ITYPE    AQ_DEP    KDEATH");
			header = sw.ToString();
		}

		public static void CardHeader_C13(Model model, out string header, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(MasterCards.strSeparator);
			sw.WriteLine("C13 SHELLFISH HARVEST");
			sw.WriteLine("*");
			sw.WriteLine("*         DAY:  Julian day of mid-harvest");
			sw.WriteLine("*        HRMW:  Min. weight for harvesting");
			sw.WriteLine("*");
			// Each C13 row is written as harvest number, day, then one weight per species.
			sw.WriteLine("C13        DAY      HRMW");
			header = sw.ToString();
		}

		/// <summary>
		/// Writes the shellfish file.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="fileName">.</param>
		/// <param name="diag">.</param>
		/// <param name="fileFormat">.</param>
		public void WriteShellfishFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			try
			{
				// The output name is lower-cased before the file is created. Any failure inside
				// the block is reported through ShowReadWriteFileError rather than thrown.
				using (var writer = new StreamWriter(fileName.ToLower()))
				{
					string cardName, header;
					var cards = InputCards(model, fileFormat);

					foreach (var card in cards)
					{
						cardName = card.Name;
						header = "";
						if (card.Function != null)
						{
							// Header text comes from the card's function. A card without a
							// function writes no header.
							card.Function(model, out header, fileFormat);
						}

						writer.Write(header);

						if (cardName == "C01")
						{
							// The C01 row holds the species count, m_NFC, the zone count, m_NHR,
							// the two model flags, and TempB with two decimals (for example 2, 10,
							// 1, 3, 1, 1, 20.00). ReadShellfishFile reads these back in the same
							// positions.
							writer.WriteLine(" {0,9} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9:F2}", m_NC, m_NFC, NsfZones, m_NHR, ISHFMDL, ISHFWQ, TempB);
						}
						else if (cardName == "C02")
						{
							// Writes one row per species: its 1-based number, the values, then the
							// name after '!'. Classes must hold at least m_NC entries.
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} ! {8}", (nc + 1), c6sc.IC_Constant,
									c6sc.density_ratio, c6sc.dry_meat_carbon, c6sc.stoichiometry.nitrogen_to_carbon_ratio, c6sc.dry_meat_caloric,
									c6sc.length_weight_factor, c6sc.length_weight_exponent, c6sc.Name);
							}
						}
						else if (cardName == "C03")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} {9,9} {10,9} {11,9} ! {12}", (nc + 1),
									c6sc.filtration.max_filtration_opt, c6sc.filtration.temperature_opt, c6sc.filtration.salinity_opt, c6sc.filtration.sediment_opt,
									c6sc.filtration.dissolved_oxygen_opt, c6sc.filtration.max_filtration_rate, c6sc.filtration.temperature_optimal,
									c6sc.filtration.temperature_effect, c6sc.filtration.halved_rate_salinity, c6sc.filtration.one_half_rate_DO,
									c6sc.filtration.one_fourth_rate_DO, c6sc.Name);
							}
						}
						else if (cardName == "C04")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} ! {9}", (nc + 1),
									c6sc.respiration.respiration_opt, c6sc.respiration.temperature_opt, c6sc.respiration.salinity_opt,
									c6sc.respiration.sediment_opt, c6sc.respiration.dissolved_oxygen_opt,
									c6sc.respiration.basal_metabolic_rate, c6sc.respiration.temperature_coeff, c6sc.respiration.energy_consumption, c6sc.Name);
							}
						}
						else if (cardName == "C05")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								// Three algae values are written, so each assimilation_of_algaes
								// list needs at least three entries.
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} ! {7}", (nc + 1),
									c6sc.growth.growth_efficiency, c6sc.growth.assimilation_efficiency,
									c6sc.growth.assimilation_of_algaes[0], c6sc.growth.assimilation_of_algaes[1],
									c6sc.growth.assimilation_of_algaes[2], c6sc.growth.assimilation_of_POC, c6sc.Name);
							}
						}
						else if (cardName == "C06")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} ! {4}", (nc + 1),
									c6sc.mortality.temperature_dependent_flag, c6sc.mortality.temperature_coeff,
									c6sc.mortality.specific_rate, c6sc.Name);
							}
						}
						else if (cardName == "C07")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} ! {5}", (nc + 1), c6sc.spawning.spawning_flag,
									c6sc.spawning.min_dry_weight, c6sc.spawning.min_temperature, c6sc.spawning.min_cumulative_reproductive_biomass, c6sc.Name);
							}
						}
						else if (cardName == "C08")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} ! {7}", (nc + 1), c6sc.eggs.dry_weight,
									c6sc.eggs.caloric_content, c6sc.eggs.min_temp_to_survive, c6sc.eggs.max_temp_to_survive,
									c6sc.eggs.min_salt_to_survive, c6sc.eggs.max_salt_to_survive, c6sc.Name);
							}
						}
						else if (cardName == "C09")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} ! {5}", (nc + 1), c6sc.larvae.fraction_hatched,
									c6sc.larvae.fraction_to_spat_survival, c6sc.larvae.fraction_recruited_per_spawn, c6sc.larvae.life_span, c6sc.Name);
							}
						}
						else if (cardName == "C10")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								// C10 combines the dead-shellfish fractions and the feces
								// fractions in one row, in the same order the reader assigns them.
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} ! {8}", (nc + 1),
									c6sc.mortality.dead_shellfish.RPOC, c6sc.mortality.dead_shellfish.LPOC, c6sc.mortality.dead_shellfish.DOC,
									c6sc.excretion.fraction_of_carbon.RPOC, c6sc.excretion.fraction_of_carbon.LPOC, c6sc.excretion.fraction_of_carbon.DOC,
									c6sc.excretion.fraction_of_silica.SU, c6sc.Name);
							}
						}
						else if (cardName == "C11")
						{
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass c6sc = Classes[nc];
								writer.WriteLine("{0,4} {1,9} {2,9} {3,9} {4,9} {5,9} {6,9} {7,9} {8,9} ! {9}", (nc + 1),
									c6sc.excretion.fraction_of_phosphorus.RPOP, c6sc.excretion.fraction_of_phosphorus.LPOP, c6sc.excretion.fraction_of_phosphorus.DOP,
									c6sc.excretion.fraction_of_phosphorus.PO4, c6sc.excretion.fraction_of_nitrogen.RPON, c6sc.excretion.fraction_of_nitrogen.LPON,
									c6sc.excretion.fraction_of_nitrogen.DON, c6sc.excretion.fraction_of_nitrogen.NH4, c6sc.Name);
							}
						}
						else if (cardName == "C12")
						{
							// Zone rows are skipped when the list is null or empty, so only the
							// header is written.
							if (NsfZones > 0 && Zones != null)
							{
								for (int nc = 0; nc < NsfZones; nc++)
								{
									writer.Write("{0,4} {1,9} {2,9}", (nc + 1), Zones[nc].Type, Zones[nc].installed_depth);
									for (int ns = 0; ns < m_NC; ns++)
									{
										// Writes one death rate per species, so each zone's
										// death_rate needs m_NC entries.
										writer.Write(" {0,9}", Zones[nc].death_rate[ns]);
									}
									writer.WriteLine(" ! {0}", Zones[nc].Name);
								}
							}
						}
						else if (cardName == "C13")
						{
							// Harvest rows are written only when HarvestTimes exists.
							// HarvestWeight is read as [species, harvest].
							if (m_NHR > 0 && HarvestTimes != null)
							{
								for (int nh = 0; nh < m_NHR; nh++)
								{
									writer.Write("{0,4} {1,9}", nh + 1, HarvestTimes[nh]);
									for (int nc = 0; nc < m_NC; nc++)
									{
										writer.Write(" {0,9}", HarvestWeight[nc, nh]);
									}
									// Each harvest row ends with a bare '!', since harvests carry
									// no name.
									writer.WriteLine(" !");
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Reads the shellfish file.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="fileName">.</param>
		/// <param name="diag">.</param>
		/// <param name="fileFormat">.</param>
		public void ReadShellfishFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			// msg is the shared message for a short data line, filled with the 1-based class
			// number and the card name.
			string code, s, msg = "Error: Invalid data format for class {0} in card {1}!";
			if (!File.Exists(fileName))
			{
				if (diag.CheckFileExist) Console.WriteLine("Error: File not <{0}> found.", fileName);
				return;
			}
			// Progress text is set only when a diagnostic object is supplied.
			if (diag != null) diag.Text = "Reading " + fileName + "...";
			string[] arrLine;
			try
			{
				// The file is opened with FileShare.ReadWrite, so it can be read while another
				// handle has it open for writing.
				using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					while (!reader.EndOfStream)
					{
						s = reader.ReadLine().Trim();
						// The first blank line ends parsing, so any cards after a blank line are
						// never read.
						if (String.IsNullOrEmpty(s)) break;
						if (s.Length >= 2 && s.Substring(0, 2) == "--")
						{
							// Skip temporal data lines
							if (!reader.EndOfStream)
							{
								// A line starting with "--" also discards the line that follows
								// it.
								s = reader.ReadLine();
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C01")
						{
							// C01 - Shellfish model
							int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
							// C01 needs at least seven fields; a shorter line leaves every count
							// unchanged. A field that fails to parse sets its target to 0, because
							// TryParse assigns the default value on failure.
							if (cnt > 6)
							{
								int.TryParse(arrLine[0], out m_NC);
								int.TryParse(arrLine[1], out m_NFC);
								int tmp = 0;
								int.TryParse(arrLine[2], out tmp);
								// This goes through the NsfZones setter so the Zones list grows or
								// shrinks to match. An empty list is created first if Zones is
								// null, and C12 later rebuilds the list.
								if (Zones == null) Zones = new List<ShellfishFarm>();
								this.NsfZones = tmp;
								int.TryParse(arrLine[3], out m_NHR);
								int.TryParse(arrLine[4], out ISHFMDL);
								int.TryParse(arrLine[5], out ISHFWQ);
								float.TryParse(arrLine[6], out TempB);
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C02")
						{
							// C02 - Shellfish characteristics
							Classes.Clear();
							// C02 clears Classes and builds m_NC new classes sized by the model's
							// algae count. C02 must therefore appear before C03 to C11, which
							// index Classes[nc] directly.
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = new ShellfishClass(nc + 1, model.NALGAE);
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 7)
								{
									// The class name comes from the code part of the data line,
									// and each later card overwrites it again.
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.IC_Constant);
									float.TryParse(arrLine[2], out sfsc.density_ratio);
									float.TryParse(arrLine[3], out sfsc.dry_meat_carbon);
									float.TryParse(arrLine[4], out sfsc.stoichiometry.nitrogen_to_carbon_ratio);
									float.TryParse(arrLine[5], out sfsc.dry_meat_caloric);
									float.TryParse(arrLine[6], out sfsc.length_weight_factor);
									float.TryParse(arrLine[7], out sfsc.length_weight_exponent);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C02");
								}
								// A class is added even when its line is short, so Classes keeps
								// m_NC entries, with default values for the short lines.
								Classes.Add(sfsc);
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C03")
						{
							// C03 - Shellfish filtration
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								// The five option flags need at least six fields. The six rates
								// are read only when the line has at least twelve fields;
								// otherwise the previous rates are kept.
								if (cnt > 5)
								{
									sfsc.Name = code;
									int.TryParse(arrLine[1], out sfsc.filtration.max_filtration_opt);
									int.TryParse(arrLine[2], out sfsc.filtration.temperature_opt);
									int.TryParse(arrLine[3], out sfsc.filtration.salinity_opt);
									int.TryParse(arrLine[4], out sfsc.filtration.sediment_opt);
									int.TryParse(arrLine[5], out sfsc.filtration.dissolved_oxygen_opt);
									if (cnt > 11)
									{
										float.TryParse(arrLine[6], out sfsc.filtration.max_filtration_rate);
										float.TryParse(arrLine[7], out sfsc.filtration.temperature_optimal);
										float.TryParse(arrLine[8], out sfsc.filtration.temperature_effect);
										float.TryParse(arrLine[9], out sfsc.filtration.halved_rate_salinity);
										float.TryParse(arrLine[10], out sfsc.filtration.one_half_rate_DO);
										float.TryParse(arrLine[11], out sfsc.filtration.one_fourth_rate_DO);
									}
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C03");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C04")
						{
							// C04 - Shellfish respiration
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 8)
								{
									sfsc.Name = code;
									int.TryParse(arrLine[1], out sfsc.respiration.respiration_opt);
									int.TryParse(arrLine[2], out sfsc.respiration.temperature_opt);
									int.TryParse(arrLine[3], out sfsc.respiration.salinity_opt);
									int.TryParse(arrLine[4], out sfsc.respiration.sediment_opt);
									int.TryParse(arrLine[5], out sfsc.respiration.dissolved_oxygen_opt);
									float.TryParse(arrLine[6], out sfsc.respiration.basal_metabolic_rate);
									float.TryParse(arrLine[7], out sfsc.respiration.temperature_coeff);
									float.TryParse(arrLine[8], out sfsc.respiration.energy_consumption);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C04");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C05")
						{
							// C05 - Shellfish growth
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 6)
								{
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.growth.growth_efficiency);
									float.TryParse(arrLine[2], out sfsc.growth.assimilation_efficiency);
									float[] vals = new float[3];
									float.TryParse(arrLine[3], out vals[0]);
									float.TryParse(arrLine[4], out vals[1]);
									float.TryParse(arrLine[5], out vals[2]);
									float.TryParse(arrLine[6], out sfsc.growth.assimilation_of_POC);
									// The three parsed algae values replace the whole list, so its
									// length becomes three whatever model.NALGAE was.
									sfsc.growth.assimilation_of_algaes.Clear();
									sfsc.growth.assimilation_of_algaes.AddRange(vals);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C05");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C06")
						{
							// C06 - Shellfish mortality
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 3)
								{
									sfsc.Name = code;
									int.TryParse(arrLine[1], out sfsc.mortality.temperature_dependent_flag);
									float.TryParse(arrLine[2], out sfsc.mortality.temperature_coeff);
									float.TryParse(arrLine[3], out sfsc.mortality.specific_rate);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C06");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C07")
						{
							// C07 - Shellfish spawning
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 4)
								{
									sfsc.Name = code;
									int.TryParse(arrLine[1], out sfsc.spawning.spawning_flag);
									float.TryParse(arrLine[2], out sfsc.spawning.min_dry_weight);
									float.TryParse(arrLine[3], out sfsc.spawning.min_temperature);
									float.TryParse(arrLine[4], out sfsc.spawning.min_cumulative_reproductive_biomass);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C07");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C08")
						{
							// C08 - Shellfish eggs
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 6)
								{
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.eggs.dry_weight);
									float.TryParse(arrLine[2], out sfsc.eggs.caloric_content);
									float.TryParse(arrLine[3], out sfsc.eggs.min_temp_to_survive);
									float.TryParse(arrLine[4], out sfsc.eggs.max_temp_to_survive);
									float.TryParse(arrLine[5], out sfsc.eggs.min_salt_to_survive);
									float.TryParse(arrLine[6], out sfsc.eggs.max_salt_to_survive);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C08");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C09")
						{
							// C09 - Shellfish larvae
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 4)
								{
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.larvae.fraction_hatched);
									float.TryParse(arrLine[2], out sfsc.larvae.fraction_to_spat_survival);
									float.TryParse(arrLine[3], out sfsc.larvae.fraction_recruited_per_spawn);
									float.TryParse(arrLine[4], out sfsc.larvae.life_span);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C09");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C10")
						{
							// C10 - Shellfish kinetics
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 7)
								{
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.mortality.dead_shellfish.RPOC);
									float.TryParse(arrLine[2], out sfsc.mortality.dead_shellfish.LPOC);
									float.TryParse(arrLine[3], out sfsc.mortality.dead_shellfish.DOC);
									float.TryParse(arrLine[4], out sfsc.excretion.fraction_of_carbon.RPOC);
									float.TryParse(arrLine[5], out sfsc.excretion.fraction_of_carbon.LPOC);
									float.TryParse(arrLine[6], out sfsc.excretion.fraction_of_carbon.DOC);
									float.TryParse(arrLine[7], out sfsc.excretion.fraction_of_silica.SU);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C10");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C11")
						{
							// C11 - Shellfish excretion
							for (int nc = 0; nc < m_NC; nc++)
							{
								ShellfishClass sfsc = Classes[nc];
								int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
								if (cnt > 8)
								{
									sfsc.Name = code;
									float.TryParse(arrLine[1], out sfsc.excretion.fraction_of_phosphorus.RPOP);
									float.TryParse(arrLine[2], out sfsc.excretion.fraction_of_phosphorus.LPOP);
									float.TryParse(arrLine[3], out sfsc.excretion.fraction_of_phosphorus.DOP);
									float.TryParse(arrLine[4], out sfsc.excretion.fraction_of_phosphorus.PO4);
									float.TryParse(arrLine[5], out sfsc.excretion.fraction_of_nitrogen.RPON);
									float.TryParse(arrLine[6], out sfsc.excretion.fraction_of_nitrogen.LPON);
									float.TryParse(arrLine[7], out sfsc.excretion.fraction_of_nitrogen.DON);
									float.TryParse(arrLine[8], out sfsc.excretion.fraction_of_nitrogen.NH4);
								}
								else
								{
									Console.WriteLine(msg, (nc + 1), "C11");
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C12")
						{
							// C12 - Shellfish zones
							if (NsfZones > 0)
							{
								int c1nf = 0;
								float c1af, c1kd = 0.0034f;
								// The zone count comes from C01 through NsfZones. It is saved
								// before the list is replaced, because the property reads the
								// list's own count.
								int nZones = NsfZones;
								Zones = new List<ShellfishFarm>();
								for (int sf = 0; sf < nZones; sf++)
								{
									int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
									// A zone line needs at least four fields. The death rates are
									// taken from fields 3 onward, one per species, so with two
									// species fields 3 and 4 are read. A line shorter than m_NC +
									// 3 fields throws, and the catch below ends the read.
									if (cnt > 3)
									{
										int.TryParse(arrLine[1], out c1nf);
										float.TryParse(arrLine[2], out c1af);
										float.TryParse(arrLine[3], out c1kd);

										ShellfishFarm sfsc = new ShellfishFarm(m_NC);
										sfsc = new ShellfishFarm(m_NC);
										sfsc.Name = code;
										sfsc.Type = c1nf;
										sfsc.installed_depth = c1af;
										for (int sc = 0; sc < m_NC; sc++)
										{
											float.TryParse(arrLine[sc + 3], out sfsc.death_rate[sc]);
										}
										Zones.Add(sfsc);
									}
									else if (arrLine != null)
									{
										Console.WriteLine("Error: Invalid data format for shellfish zone {0}!", sf + 1);
									}
								}
							}
						}
						else if (s.Length >= 3 && s.Substring(0, 3) == "C13")
						{
							// C13 - Shellfish harvest
							if (m_NHR > 0)
							{
								// The harvest arrays are reallocated from m_NC and m_NHR, so C01
								// must come before C13.
								HarvestTimes = new float[m_NHR];
								HarvestWeight = new float[m_NC, m_NHR];
								for (int nh = 0; nh < m_NHR; nh++)
								{
									int cnt = InputUtilities.ReadDataLine(reader, out arrLine, out code);
									if (cnt > 2)
									{
										float.TryParse(arrLine[1], out HarvestTimes[nh]);
										// The loop also stops at the line's own length. For a
										// four-field line with two species, nc stays below 2, so
										// fields 2 and 3 fill HarvestWeight[0, nh] and
										// HarvestWeight[1, nh].
										for (int nc = 0; nc < m_NC && nc < arrLine.Length - 2; ++nc)
										{
											float.TryParse(arrLine[nc + 2], out HarvestWeight[nc, nh]);
										}
									}
									else if (arrLine != null)
									{
										Console.WriteLine("Error: Invalid data format for harvest {0}!", nh + 1);
									}

								}
							}
						}
						else if (Utilities.Comments.Contains(s[0]))
						{
							// Skip comments
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception stops the read and is reported. Values parsed before the exception
				// stay in place.
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}


		/// <summary>
		/// Writes the farm file.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="fileName">.</param>
		/// <param name="diag">.</param>
		/// <param name="fileFormat">.</param>
		public void WriteFarmFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			try
			{
				// The file name is lower-cased before writing, as in the species writer.
				using (var writer = new StreamWriter(fileName.ToLower()))
				{
					// The banner line names the file as shffarm.jnp and records EFDC_Data.Version
					// and the project title.
					writer.WriteLine("*  {0} - SHELLFISH FARM POSITION - Version: {1}", "shffarm.jnp", EFDC_Data.Version);
					writer.WriteLine("*  Project: " + model.ProjectTitle);
					writer.WriteLine("* ");
					writer.WriteLine("*  ISTYPE: 0 - VALUES");
					writer.WriteLine("*          1 - L, I, J, VALUES");
					writer.WriteLine("* ");
					writer.WriteLine("*  VALUES:    (FARMCELL(M), FARMGR(M),");
					writer.WriteLine("*             (EA(M,N), (AQHR(M,N,K))))");
					writer.WriteLine("* ");
					// The header row is 1, m_NFC, 1, 0. ReadFarmFile reads it back as IEE, count,
					// multiplier and offset, so EA values round-trip unchanged: v * 1 + 0 = v.
					writer.WriteLine(" {0,7} {1,7} {2,7} {3,7}", 1, m_NFC, 1, 0);

					int ary_index, ns, k;
					for (int nc = 0; nc < m_NFC; nc++)
					{
						// Only entries holding a 1-based cell ID within the grid are written.
						// Entries outside that range, and their harvest lines, are left out.
						if (CELLINDEX[nc] > 0 && CELLINDEX[nc] <= m_model.Grid.LC)
						{
							ary_index = CELLINDEX[nc] - 1;
							Cell c3com = m_model.Grid.Cell(ary_index);
							// Column and row go in fields 2 and 3. ReadFarmFile uses them in
							// preference to the ID when both are positive.
							writer.Write(" {0,7} {1,7} {2,7} {3,7}", CELLINDEX[nc], c3com.Col, c3com.Row, FARMGR[nc]);
							for (ns = 0; ns < m_NC; ns++)
							{
								writer.Write(" {0,7:F3}", EA[nc][ns]); //EA(M,N)
							}
							writer.WriteLine();
							// Each cell line is followed by one line per species holding that
							// cell's m_NHR harvest densities, led by a blank field.
							for (ns = 0; ns < m_NC; ns++)
							{
								writer.Write(" {0,7}", " ");
								for (k = 0; k < m_NHR; k++)
								{
									writer.Write(" {0,7:F4}", AQHR[nc, ns, k]); //(AQHR(M,N,K)
								}
								writer.WriteLine();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		/// <summary>
		/// Reads the farm file.
		/// </summary>
		/// <param name="model">.</param>
		/// <param name="fileName">.</param>
		/// <param name="diag">.</param>
		/// <param name="fileFormat">.</param>
		public void ReadFarmFile(Model model, string fileName, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Enums.InputFormat.EEMS10)
		{
			if (!File.Exists(fileName))
			{
				if (diag.CheckFileExist) Console.WriteLine("Error: File not <{0}> found.", fileName);
				return;
			}
			string s;
			string[] arr;
			int ary_index, col, row, vals, n;
			int IEE = 1;
			float FMLT = 1.0f;
			float ASCALE = 0.0f;
			// CellMap is rebuilt at grid size, with -1 meaning the grid cell has no farm record.
			CellMap = new int[m_model.Grid.LC];
			for (ary_index = 0; ary_index < m_model.Grid.LC; ary_index++)
			{
				CellMap[ary_index] = -1;
			}
			try
			{
				using (StreamReader reader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				{
					// Skips blank and comment lines to reach the header. If the file ends first,
					// the last line read is used as the header.
					do
					{
						s = reader.ReadLine().Trim();
					} while (!reader.EndOfStream && (String.IsNullOrEmpty(s) || Utilities.Comments.Contains(s[0])));

					// Fields are split on runs of whitespace and commas.
					arr = System.Text.RegularExpressions.Regex.Split(s, @"[\s,]+");

					// The header needs four fields. Otherwise IEE, FMLT and ASCALE keep 1, 1 and
					// 0, and m_NFC keeps its earlier value.
					if (arr.Length > 3)
					{
						int.TryParse(arr[0], out IEE);
						int.TryParse(arr[1], out m_NFC);
						float.TryParse(arr[2], out FMLT);
						float.TryParse(arr[3], out ASCALE);
					}

					// The arrays are sized by m_NFC and by the existing m_NC and m_NHR, so the
					// species data must already be loaded.
					CELLINDEX = new int[m_NFC];
					FARMGR = new int[m_NFC];
					EA = new float[m_NFC][];
					for (n = 0; n < m_NFC; n++)
					{
						EA[n] = new float[m_NC];
					}
					AQHR = new float[m_NFC, m_NC, m_NHR];

					// Reads at most m_NFC cell records and stops early at end of file.
					for (int i = 0; i < m_NFC && !reader.EndOfStream; i++)
					{
						s = reader.ReadLine().Trim();
						arr = System.Text.RegularExpressions.Regex.Split(s, @"[\s,]+");
						vals = arr.Length;

						// A record needs more than four fields: ID, column, row, farm group and at
						// least one EA value.
						if (vals > 4)
						{
							ary_index = Utilities.ParseInt(arr[0], 0, "");
							col = Utilities.ParseInt(arr[1], 0, "");
							row = Utilities.ParseInt(arr[2], 0, "");

							// Column and row are used when both are positive; otherwise the first
							// field is used as the lookup index.
							Cell cell = col > 0 && row > 0 ? m_model.Grid.Cell(col, row) : m_model.Grid.Cell(ary_index);
							if (cell != null)
							{
								ary_index = cell.ID;
								// CellMap is indexed by the found cell's ID minus one and stores
								// the record number i, so a grid cell points back to its farm
								// record.
								CellMap[ary_index - 1] = i;
								CELLINDEX[i] = ary_index;
								FARMGR[i] = Utilities.ParseInt(arr[3], FARMGR[i], "");
								for (n = 0; n < m_NC && n < vals - 4; n++)
								{
									// EA values are scaled by the header factors. With FMLT 2 and
									// ASCALE 0.1, a stored 0.5 becomes 0.5 * 2 + 0.1 = 1.1.
									// Species beyond the line's length are not touched and stay 0.
									EA[i][n] = Utilities.ParseFltSafe(arr[n + 4], EA[i][n], "") * FMLT + ASCALE;
								}
							}

							// The m_NC harvest-density lines are read whether or not the cell was
							// found, so the reader stays aligned with the next record.
							if (m_NHR > 0)
							{
								for (n = 0; n < m_NC; n++)
								{
									s = reader.ReadLine().Trim();
									arr = System.Text.RegularExpressions.Regex.Split(s, @"[\s,]+");
									// Each line fills up to m_NHR densities, and a short line
									// leaves the rest at 0.
									for (int j = 0; j < m_NHR && j < arr.Length; j++)
									{
										AQHR[i, n, j] = Utilities.ParseFltSafe(arr[j], AQHR[i, n, j], "");
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}


		private void ReadShellfishJSON(Model model, string fileName)
		{
			if (!File.Exists(fileName)) return;

			string text = File.ReadAllText(fileName);
			try
			{
				// The whole file is deserialized before anything changes, so a parse error is
				// shown in a dialog and leaves Classes as they were.
				ShellfishData data = JsonConvert.DeserializeObject<ShellfishData>(text);
				if (data != null)
				{
					this.Classes.Clear();
					for (int i = 0; i < data.species.Count; i++)
					{
						// Each species entry becomes a class numbered from 1 in list order.
						ShellfishClass c = new ShellfishClass(i + 1, data.species[i]);
						this.Classes.Add(c);
					}
					// Setting NSF to the new count stores m_NC, refreshes the series class counts
					// and clears ICStats. The list already has the right length, so no classes are
					// added or removed.
					NSF  = this.Classes.Count;
					ISHFWQ = data.wq_interact_flag;
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message);
			}
		}

		public void WriteShellfishJSON(Model model, string fileName)
		{
			var data = new ShellfishData(model);

			try
			{
				string output = JsonConvert.SerializeObject(data, Formatting.Indented);
				// The file name is lower-cased before writing. Any exception is reported through
				// the file error dialog.
				File.WriteAllText(fileName.ToLower(), output);

			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		private void ReadFarmJSON(Model model, string fileName)
		{
			if (!File.Exists(fileName)) return;

			string text = File.ReadAllText(fileName);
			try
			{
				ShellfishFarmJSON data = JsonConvert.DeserializeObject<ShellfishFarmJSON>(text);
				if (data != null)
				{
					// NHR and NSFCELLS first resize the current Harvest and Cells. Both are then
					// replaced by the deserialized objects, so the final counts come from the
					// file's lists.
					this.NHR = data.number_of_harvests;
					this.NSFCELLS = data.number_of_cells;
					this.Cells = data.cells;
					this.Harvest = data.shellfish_harvest;
					this.Zones = data.zones;

					// cell map
					CellMap = new int[m_model.Grid.LC];
					for (int i = 0; i < data.cells.Count; i++)
					{
						ShellfishCell cell = data.cells[i];
						Cell cellObj = cell.address.I > 0 && cell.address.J > 0 ? m_model.Grid.Cell(cell.address.I, cell.address.J) : m_model.Grid.Cell(cell.address.L - 1);
						if (cellObj != null)
						{
							int ary_index = cellObj.ID;
							CellMap[ary_index - 1] = i;
						}

						// Every cell writes its initial weights into the class IC values, so the
						// last cell's weights remain. Each cell needs at least NSF weights.
						for (int j = 0; j < NSF; j++)
						{
							Classes[j].IC_Constant = cell.initial_conditions.weights[j];
						}
						// Each cell's harvest_rates array is resized, through model.SFLModule, to
						// species count by harvest count.
						ArrayResize.Resize2D(ref model.SFLModule.Cells[i].harvest_rates, model.SFLModule.Classes.Count, model.SFLModule.NHR);
					}
				}
				
			}
			catch (Exception ex)
			{
				// Errors while parsing or applying the file are shown in a dialog. Changes made
				// before the error are kept.
				DialogService.Show(ex.Message);
			}
		}

		public void WriteFarmJSON(Model model, string fileName)
		{
			// ShellfishFarmJSON gathers the farm data from the model. Only serializing and writing
			// are inside the try block.
			var data = new ShellfishFarmJSON(model);
			
			try
			{
				string output = JsonConvert.SerializeObject(data, Formatting.Indented);
				// Same as the species file: the name is lower-cased, and write errors are
				// reported.
				File.WriteAllText(fileName.ToLower(), output);

			}
			catch (Exception ex)
			{
				CommonLib.ShowReadWriteFileError(fileName, ex, true);
			}
		}

		#endregion fio
		#endregion File IO

		#region Views/Graphing

		public DataTable SpeciesTable(List<ShellfishClass> species)
		{
			// Column 0 holds the parameter labels and column i + 1 holds species i, so an empty
			// list gives a one-column table.
			DataTable dtbl = new DataTable("species");
			dtbl.Columns.Add("Parameter");
			for (int i = 0; i < species.Count; ++i)
			{
				dtbl.Columns.Add($"Species {i + 1}");
			}
			DataRow row = null;
			// Creates exactly 53 rows, numbered 0 to 52, one for each label set below. Adding a
			// parameter needs both another row and another label.
			for (int i = 0; i < 53; ++i)
			{
				row = dtbl.NewRow();
				dtbl.Rows.Add(row);
			}

			dtbl.Rows[0][0] = "Name";
			dtbl.Rows[1][0] = "Initial Shellfish Weight (g C/#)";
			dtbl.Rows[2][0] = "Carbon Content in Dry Meat Weight";
			dtbl.Rows[3][0] = "N/C Ratio of Shellfish (g N/g C)";
			dtbl.Rows[4][0] = "Caloric content of shellfish (cal/g dry weight)";
			dtbl.Rows[5][0] = "Factor for the length-weight relationship";
			dtbl.Rows[6][0] = "Exponent for the length-weight relationship";
			dtbl.Rows[7][0] = "Option for filtration model";
			dtbl.Rows[8][0] = "Maximum filtration rate (m³/g C/day)";
			dtbl.Rows[9][0] = "Option for temperature effect on filtration";
			dtbl.Rows[10][0] = "Temperature for optimal filtration (deg.C)";
			dtbl.Rows[11][0] = "Coefficient for effect of temperature on filtration";
			dtbl.Rows[12][0] = "Option for salinity effect on filtration";
			dtbl.Rows[13][0] = "Salinity at which filtration rate is halved (ppt)";
			dtbl.Rows[14][0] = "Option for sediment effect on filtration";
			dtbl.Rows[15][0] = "Option for dissolved oxygen effect on filtration";
			dtbl.Rows[16][0] = "DO at which filtration rate is one-half (g/m³)";
			dtbl.Rows[17][0] = "DO at which filtration rate is one-fourth (g/m³)";
			dtbl.Rows[18][0] = "Is LPOC or RPOC assimilated?";
			dtbl.Rows[19][0] = "Assimilation efficiency";
			dtbl.Rows[20][0] = "Growth efficiency";
			dtbl.Rows[21][0] = "Option for respiration model";
			dtbl.Rows[22][0] = "Basal Metabolic Rate (1/day)";
			dtbl.Rows[23][0] = "Option for temperature effect on respiration";
			dtbl.Rows[24][0] = "Reference temperature for respiration (deg. C)";
			dtbl.Rows[25][0] = "Temperature coefficient for respiration";
			dtbl.Rows[26][0] = "Option for salinity effect on respiration";
			dtbl.Rows[27][0] = "Energy comsumption by respiration (cal/mL O2)";
			dtbl.Rows[28][0] = "Specific mortality rate (1/day)";
			dtbl.Rows[29][0] = "Is temperature dependent mortality";
			dtbl.Rows[30][0] = "Reference temperature for mortality (deg. C)";
			dtbl.Rows[31][0] = "Temperature coefficient for mortality";
			dtbl.Rows[32][0] = "Option for spawning";
			dtbl.Rows[33][0] = "Min. temprature for spawing (deg. C)";
			dtbl.Rows[34][0] = "Min. dry weight for spawning (g C)";
			dtbl.Rows[35][0] = "Fraction of cumulative reproductive biomass for spawing";
			dtbl.Rows[36][0] = "Egg dry weight (g C)";
			dtbl.Rows[37][0] = "Caloric content of egg (cal/g C)";
			dtbl.Rows[38][0] = "Fraction of RPOC from Dead Shellfish";
			dtbl.Rows[39][0] = "Fraction of LPOC from Dead Shellfish";
			dtbl.Rows[40][0] = "Fraction of DOC from Dead Shellfish";
			dtbl.Rows[41][0] = "Fraction of RPOC in Feces";
			dtbl.Rows[42][0] = "Fraction of LPOC in Feces";
			dtbl.Rows[43][0] = "Fraction of DOC in Feces";
			dtbl.Rows[44][0] = "Fraction of SUU in Feces";
			dtbl.Rows[45][0] = "Fraction of ROP in Urine";
			dtbl.Rows[46][0] = "Fraction of LOP in Urine";
			dtbl.Rows[47][0] = "Fraction of DOP in Urine";
			dtbl.Rows[48][0] = "Fraction of P4D in Urine";
			dtbl.Rows[49][0] = "Fraction of RON in Urine";
			dtbl.Rows[50][0] = "Fraction of LON in Urine";
			dtbl.Rows[51][0] = "Fraction of DON in Urine";
			dtbl.Rows[52][0] = "Fraction of NHX in Urine";

			// Values are stored as strings from ToString, so number formatting follows the current
			// culture.
			for (int i = 0; i < species.Count; ++i)
			{
				ShellfishClass sp = species[i];

				dtbl.Rows[0][i + 1] = sp.Name;
				dtbl.Rows[1][i + 1] = sp.IC_Constant.ToString();
				dtbl.Rows[2][i + 1] = sp.dry_meat_carbon.ToString();
				dtbl.Rows[3][i + 1] = sp.stoichiometry.nitrogen_to_carbon_ratio.ToString();
				dtbl.Rows[4][i + 1] = sp.dry_meat_caloric.ToString();
				dtbl.Rows[5][i + 1] = sp.length_weight_factor.ToString();
				dtbl.Rows[6][i + 1] = sp.length_weight_exponent.ToString();
				dtbl.Rows[7][i + 1] = sp.filtration.max_filtration_opt.ToString();
				dtbl.Rows[8][i + 1] = sp.filtration.max_filtration_rate.ToString();
				dtbl.Rows[9][i + 1] = sp.filtration.temperature_opt.ToString();
				dtbl.Rows[10][i + 1] = sp.filtration.temperature_optimal.ToString();
				dtbl.Rows[11][i + 1] = sp.filtration.temperature_effect.ToString();
				dtbl.Rows[12][i + 1] = sp.filtration.salinity_opt.ToString();
				dtbl.Rows[13][i + 1] = sp.filtration.halved_rate_salinity.ToString();
				dtbl.Rows[14][i + 1] = sp.filtration.sediment_opt.ToString();
				dtbl.Rows[15][i + 1] = sp.filtration.dissolved_oxygen_opt.ToString();
				dtbl.Rows[16][i + 1] = sp.filtration.one_half_rate_DO.ToString();
				dtbl.Rows[17][i + 1] = sp.filtration.one_fourth_rate_DO.ToString();
				dtbl.Rows[18][i + 1] = sp.growth.assimilation_of_POC.ToString();
				dtbl.Rows[19][i + 1] = sp.growth.assimilation_efficiency.ToString();
				dtbl.Rows[20][i + 1] = sp.growth.growth_efficiency.ToString();
				dtbl.Rows[21][i + 1] = sp.respiration.respiration_opt.ToString();
				dtbl.Rows[22][i + 1] = sp.respiration.basal_metabolic_rate.ToString();
				dtbl.Rows[23][i + 1] = sp.respiration.temperature_opt.ToString();
				dtbl.Rows[24][i + 1] = sp.respiration.ref_temperature.ToString();
				dtbl.Rows[25][i + 1] = sp.respiration.temperature_coeff.ToString();
				dtbl.Rows[26][i + 1] = sp.respiration.salinity_opt.ToString();
				dtbl.Rows[27][i + 1] = sp.respiration.energy_consumption.ToString();
				dtbl.Rows[28][i + 1] = sp.mortality.specific_rate.ToString();
				dtbl.Rows[29][i + 1] = sp.mortality.temperature_dependent_flag.ToString();
				dtbl.Rows[30][i + 1] = sp.mortality.ref_temperature.ToString();
				dtbl.Rows[31][i + 1] = sp.mortality.temperature_coeff.ToString();
				dtbl.Rows[32][i + 1] = sp.spawning.spawning_flag.ToString();
				dtbl.Rows[33][i + 1] = sp.spawning.min_temperature.ToString();
				dtbl.Rows[34][i + 1] = sp.spawning.min_dry_weight.ToString();
				dtbl.Rows[35][i + 1] = sp.spawning.min_cumulative_reproductive_biomass.ToString();
				dtbl.Rows[36][i + 1] = sp.eggs.dry_weight.ToString();
				dtbl.Rows[37][i + 1] = sp.eggs.caloric_content.ToString();
				dtbl.Rows[38][i + 1] = sp.mortality.dead_shellfish.RPOC.ToString();
				dtbl.Rows[39][i + 1] = sp.mortality.dead_shellfish.LPOC.ToString();
				dtbl.Rows[40][i + 1] = sp.mortality.dead_shellfish.DOC.ToString();
				dtbl.Rows[41][i + 1] = sp.excretion.fraction_of_carbon.RPOC.ToString();
				dtbl.Rows[42][i + 1] = sp.excretion.fraction_of_carbon.LPOC.ToString();
				dtbl.Rows[43][i + 1] = sp.excretion.fraction_of_carbon.DOC.ToString();
				dtbl.Rows[44][i + 1] = sp.excretion.fraction_of_silica.SU.ToString();
				dtbl.Rows[45][i + 1] = sp.excretion.fraction_of_phosphorus.RPOP.ToString();
				dtbl.Rows[46][i + 1] = sp.excretion.fraction_of_phosphorus.LPOP.ToString();
				dtbl.Rows[47][i + 1] = sp.excretion.fraction_of_phosphorus.DOP.ToString();
				dtbl.Rows[48][i + 1] = sp.excretion.fraction_of_phosphorus.PO4.ToString();
				dtbl.Rows[49][i + 1] = sp.excretion.fraction_of_nitrogen.RPON.ToString();
				dtbl.Rows[50][i + 1] = sp.excretion.fraction_of_nitrogen.LPON.ToString();
				dtbl.Rows[51][i + 1] = sp.excretion.fraction_of_nitrogen.DON.ToString();
				dtbl.Rows[52][i + 1] = sp.excretion.fraction_of_nitrogen.NH4.ToString();
			}
			return dtbl;
		}


		#endregion

	}
}
