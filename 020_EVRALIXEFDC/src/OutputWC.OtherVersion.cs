using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Water column, sediments, and toxics (EE_WC)
	/// </summary>
	public class OutputWC : Output
	{
		#region Fields
		// Model Header
		protected double m_TEMBO;
		protected bool m_BedLoad;
		protected int m_IsWave;
		protected int m_IsBedStr;
		protected int m_IsBdldBc;
		protected int m_LSedZLJ;
		protected int m_IEVAP;
		protected int m_IsGWIE;
		protected int m_IsICE;

		// Time History
		protected int[] m_TopLayer;

		#endregion

		#region Properties

		public int IEVAP => m_IEVAP;
		public int IsBdldBc => m_IsBdldBc;

		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="model"> The model object.</param>
		/// <param name="fileName"> The output file name.</param>
		public OutputWC(Model model, string fileName = "") : base(model, fileName)
		{
			m_verMax = 11700;

			m_model = model;
			m_HeaderSize = 80;
			m_TimeOffset = 0;
			m_FieldOffset = 8;

			if (string.IsNullOrEmpty(fileName))
			{
				m_FileName = System.IO.Path.Combine(model.WorkPath, "#output\\EE_WC.OUT");
			}

			ComputedSGZ = true;
		}
		#endregion Constructors

		#region Methods
		public override void Open(string fileName, bool isScan = false)
		{
			if (!System.IO.File.Exists(m_FileName))
			{
				// In case we are reading from a client server.
				m_FileName = System.IO.Path.Combine(m_model.WorkPath, "#output\\Bed_Top.Out");
			}

			if (!System.IO.File.Exists(fileName)) return;

			base.Open(fileName, false);

			if (!m_IsOpened || !isScan || m_IsScanned)
			{
				return;
			}

			m_items.Clear();

			// Branches run from newest version to oldest, so each file goes to the first reader
			// whose threshold it meets. For 8300 and later, the header reader must run before the
			// scan because the scan sizes every field from the counts and flags it sets.
			if (m_ver >= 11300)
			{
				m_IsScanned = Header_v11_3(); // Sets Dimensions and Parameters
				m_IsScanned = ScanDataWC_v11_3_0();
			}
			else if (m_ver >= 10300)
			{
				m_IsScanned = Header_v10_3(); // Sets Dimensions and Parameters
				m_IsScanned = ScanDataWC_v10_3_0();
			}
			else if (m_ver >= 8500)
			{
				m_IsScanned = Header_v10_0(); // Sets Dimensions and Parameters
				m_IsScanned = ScanDataWC_v08_4_0();
			}
			else if (m_ver >= 8400)
			{
				m_IsScanned = Header_v8_4_0(); // Sets Dimensions and Parameters
				m_IsScanned = ScanDataWC_v08_4_0();
			}
			else if (m_ver >= 8300)
			{
				// For 8300-format files the choice depends on the model's grid type, not the file.
				// A zero IGRIDV falls back to the 0.109 layout.
				m_IsScanned = m_model.Grid.IGRIDV > 0 ? ScanDataWC_v08_3_0() : ScanDataWC_v0109();// Sets Dimensions and Parameters
			}
			else if (m_ver == 110)
			{
				// Version 110 is matched exactly, before the general ">= 109" branch, because its
				// per-cell layout differs.
				m_IsScanned = ScanDataWC_v0110();
			}
			else if (m_ver >= 109)
			{
				m_IsScanned = ScanDataWC_v0109();// Sets Dimensions and Parameters
			}
			else if (m_ver >= 100)
			{
				m_IsScanned = ScanDataWC_v0100();// Sets Dimensions and Parameters
			}
			else
			{
				// Versions below 100 are refused and the file is closed, so nothing is registered
				// for them.
				Console.WriteLine("Can't use pointers with old ASCII formatted files!  Aborting");
				Close();
			}

			// With LSedZLJ set to 100 the model's flume flag is forced on. The file's class
			// diameters then replace the model's, copying only as many classes as both the file
			// and the model hold.
			if (m_LSedZLJ == 100 && m_model.IsSedimentOn)
			{
				m_model.SedimentBed.NSEDFLUME = 1;
				if (m_SedDia!=null)
				{
					for (int i = 0; i < m_NSED + m_NSND && i < m_model.SedimentModule.Classes.Count; i++)
					{
						m_model.SedimentModule.Classes[i].SEDDIA = m_SedDia[i];
					}
				}
			}

			// Ensure Correct Format
			if (m_ver > 8300 && m_model != null && m_KC != m_model.Grid.KC)
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				Close();
				m_IsScanned = false;
			}

			// The scan may have redirected m_FileName to a fallback path. From here on the name
			// passed in is the one recorded.
			m_FileName = fileName;

			// Existing top-layer data is kept. An array sized by LC is created only when none
			// exists yet.
			m_TopLayer = m_TopLayer ?? new int[m_LC];
		}
		//******************************************************************************
		// Version 11.3
		//******************************************************************************
		public bool Header_v11_3()
		{
			m_HeaderSize = m_Reader.ReadInt32();                              // EE_ WC header size in bytes
			m_BlockSize = m_Reader.ReadInt32();                               // Bytes per output interval
			m_IGRIDV = m_Reader.ReadInt32();                               // Horizontal grid type: 0=CARTESIAN, 1=CURVILINEAR-ORTHOGONAL, 2=SPHERICAL
			m_Cell3D = m_Reader.ReadInt32();                               // 1 = Hydro variables sent as 3D to EE_WC.out 2 = Hydro variables sent as 2D to EE_WC.out
			m_IC = m_Reader.ReadInt32();                               // Horizontal Grid size, x - direction (staggered)
			m_JC = m_Reader.ReadInt32();                               // Horizontal Grid size, y - direction (staggered)
			m_KC = m_Reader.ReadInt32();                               // Number of vertical layers
			m_KB = m_Reader.ReadInt32();                               // Number bed model layers
			m_LC = m_Reader.ReadInt32();                               // Number of horizontal computational cells

			// The seven flags are read in the fixed order salinity, temperature, dye, shellfish,
			// toxics, sediment transport and sediment mass. The Has* properties depend on this
			// order.
			for (int n = 0; n < 7; n++)
				m_IsTran[n] = m_Reader.ReadInt32();     // 0/1 flags for Salinity,Temperature,Dye,SHELL_FISH,TOXICS,SEDTOX and SEDMNT modules

			m_NDYE = m_Reader.ReadInt32();                               // Number of dyes
			m_NSED = m_Reader.ReadInt32();                               // Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();                               // Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();                               // Number of toxicants
			// Only the 11.3 header carries NSED2. It is the only header that differs from the 10.3
			// one.
			m_NSED2 = m_Reader.ReadInt32();                               // Number of Advective cohesive classes
			m_IsWave = m_Reader.ReadInt32();                               // Wave flag
			m_IsBedStr = m_Reader.ReadInt32();                               // Flag for bed shear stress computation:
			//    SAV model - valid when SEDNEW = 0
			//    SSSIY     - valid when SEDNEW = 1
			m_LSedZLJ = m_Reader.ReadInt32();                               // Set = 100 if AQMMIN = 1
			// One integer is always read here, whatever the flag, so the fields that follow stay
			// aligned. With LSedZLJ at 100 the value is dropped and m_IsBdldBc keeps its previous
			// value.
			if (m_LSedZLJ == 100)
			{
				m_Reader.ReadInt32();                               // IBDLD is not set outside of NSND loop.  Get it from model when needed.
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();                               // Bedload flat: 0 - no bed load, 1 - bed load w/o BC, 2 - bed load w/ BC
			}
			m_TEMBO = m_Reader.ReadSingle();                             // TEMBO - The deep earth bed heat flux
			m_IEVAP = m_Reader.ReadInt32();
			m_IsGWIE = m_Reader.ReadInt32();                               // Ground Water Flag
			m_IsICE = m_Reader.ReadInt32();
			int numSize = NSED + NSND;
			m_SedDia = new float[numSize];
			for (int n = 0; n < numSize; n++)
			{
				m_SedDia[n] = m_Reader.ReadSingle();                     // SEDDIA - Diameter of sediment.
				// Cohesive diameters are already stored in micrometres. Only noncohesive classes
				// (index NSED and up) are scaled, for example 0.0002 m becomes 200 um.
				if (n >= NSED)
					m_SedDia[n] = 1e6f * m_SedDia[n];                    // Convert from m to um
			}
			return true;
		}
		//******************************************************************************
		// Version 10.3
		//******************************************************************************
		public bool Header_v10_3()
		{
			m_HeaderSize = m_Reader.ReadInt32();                              // EE_ WC header size in bytes
			m_BlockSize = m_Reader.ReadInt32();                               // Bytes per output interval
			m_IGRIDV = m_Reader.ReadInt32();                               // Horizontal grid type: 0=CARTESIAN, 1=CURVILINEAR-ORTHOGONAL, 2=SPHERICAL
			m_Cell3D = m_Reader.ReadInt32();                               // 1 = Hydro variables sent as 3D to EE_WC.out 2 = Hydro variables sent as 2D to EE_WC.out
			m_IC = m_Reader.ReadInt32();                               // Horizontal Grid size, x - direction (staggered)
			m_JC = m_Reader.ReadInt32();                               // Horizontal Grid size, y - direction (staggered)
			m_KC = m_Reader.ReadInt32();                               // Number of vertical layers
			m_KB = m_Reader.ReadInt32();                               // Number bed model layers
			m_LC = m_Reader.ReadInt32();                               // Number of horizontal computational cells

			for (int n = 0; n < 7; n++)
				m_IsTran[n] = m_Reader.ReadInt32();     // 0/1 flags for Salinity,Temperature,Dye,SHELL_FISH,TOXICS,SEDTOX and SEDMNT modules

			m_NDYE = m_Reader.ReadInt32();                               // Number of dyes
			m_NSED = m_Reader.ReadInt32();                               // Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();                               // Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();                               // Number of toxicants
			m_IsWave = m_Reader.ReadInt32();                               // Wave flag
			m_IsBedStr = m_Reader.ReadInt32();                               // Flag for bed shear stress computation:
			//    SAV model - valid when SEDNEW = 0
			//    SSSIY     - valid when SEDNEW = 1
			m_LSedZLJ = m_Reader.ReadInt32();                               // Set = 100 if AQMMIN = 1
			// One integer is always read here, whatever the flag, so the fields that follow stay
			// aligned.
			if (m_LSedZLJ == 100)
			{
				m_Reader.ReadInt32();                               // IBDLD is not set outside of NSND loop.  Get it from model when needed.
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();                               // Bedload flat: 0 - no bed load, 1 - bed load w/o BC, 2 - bed load w/ BC
			}
			m_TEMBO = m_Reader.ReadSingle();                             // TEMBO - The deep earth bed heat flux
			m_IEVAP = m_Reader.ReadInt32();
			m_IsGWIE = m_Reader.ReadInt32();                               // Ground Water Flag
			m_IsICE = m_Reader.ReadInt32();
			int numSize = NSED + NSND;
			m_SedDia = new float[numSize];
			for (int n = 0; n < numSize; n++)
			{
				m_SedDia[n] = m_Reader.ReadSingle();                     // SEDDIA - Diameter of sediment.
				if (n >= NSED)
					m_SedDia[n] = 1e6f * m_SedDia[n];                    // Convert from m to um
			}
			return true;
		}
		//******************************************************************************
		// Version 10.0
		//******************************************************************************
		public bool Header_v10_0()
		{
			m_HeaderSize = m_Reader.ReadInt32();                              // EE_ WC header size in bytes
			m_BlockSize = m_Reader.ReadInt32();                               // Bytes per output interval
			m_IGRIDV = m_Reader.ReadInt32();                               // Horizontal grid type: 0=CARTESIAN, 1=CURVILINEAR-ORTHOGONAL, 2=SPHERICAL
			m_Cell3D = m_Reader.ReadInt32();                               // 1 = Hydro variables sent as 3D to EE_WC.out 2 = Hydro variables sent as 2D to EE_WC.out
			m_IC = m_Reader.ReadInt32();                               // Horizontal Grid size, x - direction (staggered)
			m_JC = m_Reader.ReadInt32();                               // Horizontal Grid size, y - direction (staggered)
			m_KC = m_Reader.ReadInt32();                               // Number of vertical layers
			m_KB = m_Reader.ReadInt32();                               // Number bed model layers
			m_LC = m_Reader.ReadInt32();                               // Number of horizontal computational cells

			for (int n = 0; n < 7; n++)
				m_IsTran[n] = m_Reader.ReadInt32();     // 0/1 flags for Salinity,Temperature,Dye,SHELL_FISH,TOXICS,SEDTOX and SEDMNT modules

			m_NDYE = m_Reader.ReadInt32();                               // Number of dyes
			m_NSED = m_Reader.ReadInt32();                               // Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();                               // Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();                               // Number of toxicants
			m_IsWave = m_Reader.ReadInt32();                               // Wave flag
			m_IsBedStr = m_Reader.ReadInt32();                               // Flag for bed shear stress computation:
			//    SAV model - valid when SEDNEW = 0
			//    SSSIY     - valid when SEDNEW = 1

			m_LSedZLJ = m_Reader.ReadInt32();                               // Set = 100 if AQMMIN = 1
			// One integer is always read here, whatever the flag, so the fields that follow stay
			// aligned.
			if (m_LSedZLJ == 100)
			{
				m_Reader.ReadInt32();                               // IBDLD is not set outside of NSND loop.  Get it from model when needed.
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();                               // Bedload flat: 0 - no bed load, 1 - bed load w/o BC, 2 - bed load w/ BC
			}
			m_TEMBO = m_Reader.ReadSingle();                             // TEMBO - The deep earth bed heat flux
			m_IEVAP = m_Reader.ReadInt32();
			m_IsGWIE = m_Reader.ReadInt32();                               // Ground Water Flag
			m_IsICE = m_Reader.ReadInt32();

			int numSize = NSED + NSND;
			m_SedDia = new float[numSize];
			for (int n = 0; n < numSize; n++)
			{
				m_SedDia[n] = m_Reader.ReadSingle();                     // SEDDIA - Diameter of sediment.
				if (n >= NSED)
					m_SedDia[n] = 1e6f * m_SedDia[n];                    // Convert from m to um
			}
			return true;
		}
		//******************************************************************************
		// Version 8.4
		//******************************************************************************
		public bool Header_v8_4_0()
		{
			m_HeaderSize = m_Reader.ReadInt32();                              // EE_ WC header size in bytes
			m_BlockSize = m_Reader.ReadInt32();                               // Bytes per output interval
			m_IGRIDV = m_Reader.ReadInt32();                               // Horizontal grid type: 0=CARTESIAN, 1=CURVILINEAR-ORTHOGONAL, 2=SPHERICAL
			m_Cell3D = m_Reader.ReadInt32();                               // 1 = Hydro variables sent as 3D to EE_WC.out 2 = Hydro variables sent as 2D to EE_WC.out
			m_IC = m_Reader.ReadInt32();                               // Horizontal Grid size, x - direction (staggered)
			m_JC = m_Reader.ReadInt32();                               // Horizontal Grid size, y - direction (staggered)
			m_KC = m_Reader.ReadInt32();                               // Number of vertical layers
			m_KB = m_Reader.ReadInt32();                               // Number bed model layers
			m_LC = m_Reader.ReadInt32();                               // Number of horizontal computational cells

			for (int n = 0; n < 7; n++)
				m_IsTran[n] = m_Reader.ReadInt32();     // 0/1 flags for Salinity,Temperature,Dye,SHELL_FISH,TOXICS,SEDTOX and SEDMNT modules

			// The 8.4 header has no dye count, unlike 10.0 and later, so NDYE keeps whatever value
			// it already had.
			m_NSED = m_Reader.ReadInt32();                               // Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();                               // Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();                               // Number of toxicants
			m_IsWave = m_Reader.ReadInt32();                               // Wave flag
			m_IsBedStr = m_Reader.ReadInt32();                               // Flag for bed shear stress computation:
			//    SAV model - valid when SEDNEW = 0
			//    SSSIY     - valid when SEDNEW = 1

			m_LSedZLJ = m_Reader.ReadInt32();                               // Set = 100 if AQMMIN = 1
			// One integer is always read here, whatever the flag, so the fields that follow stay
			// aligned.
			if (m_LSedZLJ == 100)
			{
				m_Reader.ReadInt32();                               // IBDLD is not set outside of NSND loop.  Get it from model when needed.
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();                               // Bedload flat: 0 - no bed load, 1 - bed load w/o BC, 2 - bed load w/ BC
			}
			m_TEMBO = m_Reader.ReadSingle();                             // TEMBO - The deep earth bed heat flux
			m_IEVAP = m_Reader.ReadInt32();
			m_IsGWIE = m_Reader.ReadInt32();                               // Ground Water Flag
			m_IsICE = m_Reader.ReadInt32();

			int numSize = NSED + NSND;
			m_SedDia = new float[numSize];
			for (int n = 0; n < numSize; n++)
			{
				m_SedDia[n] = m_Reader.ReadSingle();                     // SEDDIA - Diameter of sediment.
				if (n >= NSED)
					m_SedDia[n] = 1e6f * m_SedDia[n];                    // Convert from m to um
			}
			return true;
		}
		//******************************************************************************
		// Version 10.3
		//******************************************************************************
		public bool ScanDataWC_v10_3_0()
		{
			// From here on, every record starts with an 8-byte double time. Field data begins
			// right after it.
			m_TimeIsDouble = true;
			m_TimeOffset = 0;
			m_FieldOffset = 8;

			int numSize = NSND + NSED;

			int size = 0;
			// Each AddParam returns the running byte offset. The order of the calls must match the
			// order in which the writer stores the fields, or every later field is read from the
			// wrong place.
			if (HasSediment)
			{
				// Bed_Top - TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), m_LC, size);
			}

			// Shear Stress
			if (HasSediment && m_IsBedStr >= 1)
			{
				// Under the SedZLJ bed model only the current-driven stress is stored, so the
				// sand/mud pair is not registered.
				if (m_model.SedimentModule.IsSedZLJ)
				{
					// TAUR - Shear Stress from currents
					size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), m_LC, size);
				}
				else
				{
					// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
					size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), m_LC, size);
					if (m_IsBedStr == 1)
					{
						//   BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
						size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
				}
			}
			else
			{
				// BST - Bottom shear stress in Water Column.
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			//Wave Model
			if (m_IsWave > 0)
			{
				// BSW - SHEAR STRESS FROM WAVE 
				size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), m_LC, size);
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS   
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave >= 3)
			{
				// WVHU - SIGNIFICANT WAVE HEIGHT
				size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), m_LC, size);
				// WVPER - SIGNIFICANT WAVE PERIOD
				size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), m_LC, size);
				// THETAW - WAVE DIRECTION
				size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave == 4)
			{
				//WVTE - TOTAL DISSIPATION RATE
				size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSXX - XX RADIATION STRESS IN NONORTH GRID
				size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSYY - YY RADIATION STRESS
				size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSXY - XY RADIATION STRESS
				size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			// Salinity
			if (HasSalinity)
			{
				// Water-column fields are counted with m_Cell3D values, not m_LC. This is the
				// total number of stored cell-layers, so sigma-zone cells with fewer layers still
				// add up correctly.
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Temperature&Heat
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);

				// TEMBO - mass flux of bed heat K.cal/m2 or J/m2
				if (m_model.NASER > 0)
				{
					if (m_TEMBO > 0)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
					if (m_IEVAP > 1)
					{
						// HEVAP - Rate of evaporation from the water surface m3/s
						size = AddParam(Parameters.Evaporation, 1, 1, 1, 0, typeof(float), m_LC, size);
						// PRCP - Rainfall rate per area in m/s
						size = AddParam(Parameters.Rainfall, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
				}
			}

			// Dye
			if (HasDye)
			{
				//SAVE CDYE
				size = AddParam(Parameters.Dye, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, size);
			}

			// Shellfish - Static load, can't change or add dyes after first output.
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Toxics
			if (HasToxics)
			{
				// CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX * m_LC, size);

				// CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_Cell3D, size);
			}

			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), m_LC, size);

				//BEDDOWVHUY
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDPORBED - PORE WATER
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// SEDALL & SHARE & BULKDENS
				AddParam(Parameters.Bed_Mass, numSize, 1, 1, 0, typeof(float), numSize * m_LC, size);

				// SEDMTUPVHU - // SAVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATIONS
				if (HasCohesive)
				{
					size = AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NSED * m_LC, size);
				}
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
				}

				// SEDALLFRAC
				size = AddParam(Parameters.Bed_Frac, m_NSED + m_NSND, 1, 1, 0, typeof(float), (m_NSED + m_NSND) * m_LC, size);

				// SED
				if (HasCohesive)
				{
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_Cell3D, size);
				}
				// SND
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_Cell3D, size);

					if (m_IsBdldBc > 0 && m_NSND > 0)
					{
						// QSBDLDU & QSBDLDV - BED LOAD X & Y
						size = AddParam(Parameters.Bed_LoadX, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
						size = AddParam(Parameters.Bed_LoadY, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
					}
				}
			}
			else if (m_model.TopoFlag > 0)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (m_IsGWIE > 0)
			{
				size = AddParam(Parameters.EVAPSW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.QGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.AGWELV, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (HasTemperature && m_IsICE >= 3)
			{
				size = AddParam(Parameters.IceThickness, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.IceTemp, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			// The block size is all field bytes plus 8 bytes for the time. For example, 4000 field
			// bytes make a 4008-byte record.
			m_BlockSize = size + 8;
			m_FieldSize = m_BlockSize - m_FieldOffset;
			return true;
		}
		//******************************************************************************
		// Version 11.3
		//******************************************************************************
		public bool ScanDataWC_v11_3_0()
		{
			m_TimeIsDouble = true;
			m_TimeOffset = 0;
			m_FieldOffset = 8;

			int numSize = NSND + NSED;

			int size = 0;
			if (HasSediment)
			{
				// Bed_Top - TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), m_LC, size);
			}

			// Shear Stress
			if (HasSediment && m_IsBedStr >= 1)
			{
				if (m_model.SedimentModule.IsSedZLJ)
				{
					// TAUR - Shear Stress from currents
					size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), m_LC, size);
				}
				else
				{
					// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
					size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), m_LC, size);
					if (m_IsBedStr == 1)
					{
						//   BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
						size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
				}
			}
			else
			{
				// BST - Bottom shear stress in Water Column.
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			//Wave Model
			if (m_IsWave > 0)
			{
				// BSW - SHEAR STRESS FROM WAVE 
				size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), m_LC, size);
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS   
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave >= 3)
			{
				// WVHU - SIGNIFICANT WAVE HEIGHT
				size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), m_LC, size);
				// WVPER - SIGNIFICANT WAVE PERIOD
				size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), m_LC, size);
				// THETAW - WAVE DIRECTION
				size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave == 4)
			{
				//WVTE - TOTAL DISSIPATION RATE
				size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSXX - XX RADIATION STRESS IN NONORTH GRID
				size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSYY - YY RADIATION STRESS
				size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), m_LC, size);
				//RSXY - XY RADIATION STRESS
				size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			// Salinity
			if (HasSalinity)
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Temperature&Heat
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);

				// TEMBO - mass flux of bed heat K.cal/m2 or J/m2
				if (m_model.NASER > 0)
				{
					if (m_TEMBO > 0)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
					if (m_IEVAP > 1)
					{
						// HEVAP - Rate of evaporation from the water surface m3/s
						size = AddParam(Parameters.Evaporation, 1, 1, 1, 0, typeof(float), m_LC, size);
						// PRCP - Rainfall rate per area in m/s
						size = AddParam(Parameters.Rainfall, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
				}
			}

			// Dye
			if (HasDye)
			{
				//SAVE CDYE
				size = AddParam(Parameters.Dye, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, size);
			}

			// Shellfish - Static load, can't change or add dyes after first output.
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Toxics
			if (HasToxics)
			{
				// CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX * m_LC, size);

				// CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_Cell3D, size);
			}

			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), m_LC, size);

				//BEDDOWVHUY
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDPORBED - PORE WATER
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// SEDALL & SHARE & BULKDENS
				AddParam(Parameters.Bed_Mass, numSize, 1, 1, 0, typeof(float), numSize * m_LC, size);

				// SEDMTUPVHU - // SAVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATIONS
				if (HasCohesive)
				{
					size = AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NSED * m_LC, size);
				}
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
				}

				// SEDALLFRAC
				size = AddParam(Parameters.Bed_Frac, m_NSED + m_NSND, 1, 1, 0, typeof(float), (m_NSED + m_NSND) * m_LC, size);

				// SED
				if (HasCohesive)
				{
					// In 11.3 the suspended cohesive field uses NSED2 classes. The bed-mass and
					// fraction fields still use NSED.
					size = AddParam(Parameters.SED, m_NSED2, m_KC, 1, 0, typeof(float), m_NSED2 * m_Cell3D, size);
				}
				// SND
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_Cell3D, size);

					if (m_IsBdldBc > 0 && m_NSND > 0)
					{
						// QSBDLDU & QSBDLDV - BED LOAD X & Y
						size = AddParam(Parameters.Bed_LoadX, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
						size = AddParam(Parameters.Bed_LoadY, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
					}
				}
			}
			else if (m_model.TopoFlag > 0)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (m_IsGWIE > 0)
			{
				size = AddParam(Parameters.EVAPSW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.QGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.AGWELV, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (HasTemperature && m_IsICE >= 3)
			{
				size = AddParam(Parameters.IceThickness, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.IceTemp, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			m_BlockSize = size + 8;
			m_FieldSize = m_BlockSize - m_FieldOffset;
			return true;
		}
		//******************************************************************************
		// Version 8.4
		//******************************************************************************
		public bool ScanDataWC_v08_4_0()
		{
			m_TimeIsDouble = true;
			m_TimeOffset = 0;
			m_FieldOffset = 8;

			int numSize = NSND + NSED;

			int size = 0;
			if (HasSediment)
			{
				// Bed_Top - TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), m_LC, size);
			}

			// Shear Stress
			if (HasSediment && m_IsBedStr >= 1)
			{
				// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), m_LC, size);
				if (m_IsBedStr == 1)
				{
					//   BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
					size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), m_LC, size);
				}
			}
			else
			{
				// BST - Bottom shear stress in Water Column.
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			//Wave Model
			if (m_IsWave > 0)
			{
				// BSW - SHEAR STRESS FROM WAVE 
				size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), m_LC, size);
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS   
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave >= 3)
			{
				// WVHU - SIGNIFICANT WAVE HEIGHT
				size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), m_LC, size);
				// WVPER - SIGNIFICANT WAVE PERIOD
				size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), m_LC, size);
				// THETAW - WAVE DIRECTION
				size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			if (m_IsWave == 4)
			{
				//WVTE - TOTAL DISSIPATION RATE
				size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), m_LC, size);

				//RSXX - XX RADIATION STRESS IN NONORTH GRID
				size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), m_LC, size);

				//RSYY - YY RADIATION STRESS
				size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), m_LC, size);

				//RSXY - XY RADIATION STRESS
				size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			// Salinity
			if (HasSalinity)
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Temperature&Heat
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);

				// TEMBO - mass flux of bed heat K.cal/m2 or J/m2
				if (m_model.NASER > 0)
				{
					if (m_TEMBO > 0)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
					if (m_IEVAP > 1)
					{
						// HEVAP - Rate of evaporation from the water surface m3/s
						size = AddParam(Parameters.Evaporation, 1, 1, 1, 0, typeof(float), m_LC, size);
						// PRCP - Rainfall rate per area in m/s
						size = AddParam(Parameters.Rainfall, 1, 1, 1, 0, typeof(float), m_LC, size);
					}
				}
			}

			// Dye
			if (HasDye)
			{
				//SAVE CDYE
				size = AddParam(Parameters.Dye, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, size);
			}

			// Shellfish - Static load, can't change or add dyes after first output.
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, size);
			}

			// Toxics
			if (HasToxics)
			{
				// CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX * m_LC, size);

				// CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_Cell3D, size);
			}

			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), m_LC, size);

				//BEDDOWVHUY
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// BEDPORBED - PORE WATER
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), m_LC, size);

				// SEDALL & SHARE
				AddParam(Parameters.Bed_Mass, numSize, 1, 1, 0, typeof(float), numSize * m_LC, size);

				// SEDMTUPVHU - // SAVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATIONS
				if (HasCohesive)
				{
					size = AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NSED * m_LC, size);
				}
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
				}

				// SEDALLFRAC
				size = AddParam(Parameters.Bed_Frac, m_NSED + m_NSND, 1, 1, 0, typeof(float), (m_NSED + m_NSND) * m_LC, size);

				// SED
				if (HasCohesive)
				{
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_Cell3D, size);
				}
				// SND
				if (HasNoncohesive)
				{
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_Cell3D, size);

					if (m_IsBdldBc > 0 && m_NSND > 0)
					{
						// QSBDLDU & QSBDLDV - BED LOAD X & Y
						size = AddParam(Parameters.Bed_LoadX, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
						size = AddParam(Parameters.Bed_LoadY, m_NSND, 1, 1, 0, typeof(float), m_NSND * m_LC, size);
					}
				}
			}
			else if (m_model.TopoFlag > 0)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (m_IsGWIE > 0)
			{
				size = AddParam(Parameters.EVAPSW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.QGW, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.AGWELV, 1, 1, 1, 0, typeof(float), m_LC, size);
			}

			if (HasTemperature && m_IsICE >= 3)
			{
				size = AddParam(Parameters.IceThickness, 1, 1, 1, 0, typeof(float), m_LC, size);
				size = AddParam(Parameters.IceTemp, 1, 1, 1, 0, typeof(float), m_LC, size);
			}
			// Here the block size comes from the header value, not from the summed fields. The
			// field size is that block minus the 8-byte time.
			m_FieldSize = m_BlockSize - m_FieldOffset;
			return true;
		}
		//******************************************************************************
		// Version 08.3
		//******************************************************************************
		public bool ScanDataWC_v08_3_0()
		{
			long headerSize = m_Reader.ReadInt32();						// EEWC header size in bytes
			m_KC = m_Reader.ReadInt32();								// Number of vertical layers
			// Older files are checked against the model while the header is read, and the file is
			// closed at the first mismatch.
			if (m_model != null && m_KC != m_model.Grid.KC)				// Check this for the correct number of layers!!!!
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				Close();
				return false;
			}
			m_KB = m_Reader.ReadInt32();								// Number bed model layers
			m_LC = m_Reader.ReadInt32();								// Number of horizontal computational cells

			// 0/1 flags for Salinity, Temperature, Dye, Shellfish, Toxics, 
			// Sediment Transport, Sediment Mass Model

			for (int i = 0; i < 7; i++)
			{
				this.m_IsTran[i] = m_Reader.ReadInt32();
				// The model's ISTRAN is indexed from 1, so file flag i is compared with model
				// entry i+1.
				if (m_model != null && m_model.ISTRAN[i + 1] != m_IsTran[i])
				{
					Console.WriteLine("Invalid EE_WC file!  Parameter " + (i).ToString() +
						" activated do not match!");
					Close();
					return false;
				}
			}
			m_NSED = m_Reader.ReadInt32();								// Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();								// Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();								// Number of toxicants
			m_IsWave = m_Reader.ReadInt32();							// Flag for running wave model (see wave.fcm)
			m_IsBedStr = m_Reader.ReadInt32();							// Flag for running in bed structure in mud/sand model when ISBDLD = 0 (default so sediment is calculated 
			//   with curr/wave mix).

			long LSedZLJ = m_Reader.ReadInt32();
			int numSize = NSED + NSND;
			if (LSedZLJ == 100)  //AQ MIN
			{
				m_Reader.ReadInt32();							// Bedload flag for sediment model
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();								// Bedload flag for sediment model
			}
			m_TEMBO = m_Reader.ReadSingle();							// mass flux of bed heat K.cal/m2
			m_SedDia = new float[m_NSED + m_NSND];
			// Cohesive diameters arrive in micrometres and noncohesive ones in metres. Only the
			// latter are scaled, by 1e6.
			for (int i = 0; i < m_NSED; i++)
				m_SedDia[i] = m_Reader.ReadSingle();						// diameter of cohesive class (in um)
			for (int i = 0; i < m_NSND; i++)
			{
				m_SedDia[i + NSED] = m_Reader.ReadSingle();						// diameter of noncohesive class (in m)
				m_SedDia[i + NSED] = m_SedDia[i + NSED] * 1e6f;
			}
            m_HeaderSize = headerSize;
			m_FieldOffset = 8;
			m_TimeIsDouble = true;

			// The top-layer integers for all cells come right after the header in this layout, so
			// they are read here, outside the per-time records.
			if (HasSediment)
			{
				// TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				m_TopLayer = new int[m_LC];
				for (int l = 0; l < m_LC; l++)
				{
					m_TopLayer[l] = m_Reader.ReadInt32();						// int
				}
			}

			int cnt = TotalCells3D(this.LC);
			int size = 0;
			// In the 8300 layout, sizes are counted per cell (count 1) and in bytes, and not
			// multiplied by LC.
			if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && HasSediment)
			{
				// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), 1, size);
				// BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), 1, size);
			}
			else
			{
				// BST - Bottom shear stress in Water Column.
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), 1, size);
			}
			if (m_IsWave >= 1)
			{
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), 1, size);
				// BSW - SHEARSTRESS  FROM WAVE
				size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), 1, size);
				if (m_IsWave >= 3)
				{
					// WVHU - SIGNIFICANT WAVE HEIGHT
					size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), 1, size);
					// WVPER - SIGNIFICANT WAVE PERIOD
					size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), 1, size);
					// THETAW - WAVE DIRECTION    
					size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), 1, size);
					if (m_IsWave == 4)
					{
						// WVTE - TOTAL DISSIPATION RATE IN  WAVE
						size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), 1, size);
						// RSXX - XX RADIATION STRESS FOR WAVE
						size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), 1, size);
						// RSYY - YY RADIATION STRESS
						size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), 1, size);
						// RSXY - XY RADIATION STRESS
						size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), 1, size);
					}
				}
			}
			if (HasSalinity)
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_KC, size);
				if (m_TEMBO > 0.0)
				{
					size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), 1, size);
				}
			}
			if (HasDye)
			{
				size = AddParam(Parameters.Dye, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasToxics)
			{
				//CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX, size);
				//CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_KC, size);
			}
			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDDW
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDPOR
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), 1, size);
				if (HasCohesive)
				{
					// SAVE COHESIVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSed, m_NSED, 1, 2, 0, typeof(float), m_NTOX, size);
					AddParam(Parameters.Bed_FracSed, m_NSED, 1, 2, 1, typeof(float), m_NTOX, size);
					size += 2 * m_NSED * 4;
					//	 SSG - SUSPENDED SEDIMENT MASS CONCENTRATION
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_KC, size);
				}

				if (HasNoncohesive)
				{
					//  SAVE SAND SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 2, 0, typeof(float), m_NSND, size);
					AddParam(Parameters.Bed_FracSnd, m_NSND, 1, 2, 1, typeof(float), m_NSND, size);
					size += 2 * m_NSND * 4;
					//	 SNDG - SUSPENDED BEDLOAD MASS CONCENTRATION
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_KC, size);
					//  QSBDLDU & QSBDLDV - BED LOAD X & Y
					if (m_IsBdldBc > 0)
					{
						AddParam(Parameters.Bed_LoadX, m_NSND, 1, 2, 0, typeof(float), m_NSND, size);
						AddParam(Parameters.Bed_LoadY, m_NSND, 1, 2, 1, typeof(float), m_NSND, size);
						// X and Y bed loads are interleaved per class. The combined Bed_Load entry
						// covers both and moves the offset past 2·NSND floats.
						size = AddParam(Parameters.Bed_Load, m_NSND, 2, 1, 0, typeof(float), 2 * m_NSND, size);
					}
				}

				// BEDALL - TOTAL BED MASS
				AddParam(Parameters.Bed_Mass, numSize, 1, 1, 0, typeof(float), numSize, size);
				// SNAPALL - TOTAL SEDIMENT FRACTION
				AddParam(Parameters.Bed_Frac, numSize, 1, 1, 0, typeof(float), numSize, size);
				//	SALL - TOTAL SEDIMENT CONCENTRATION 
				AddParam(Parameters.TSS, numSize, 1, 1, 0, typeof(float), numSize, size);
				// BEDDIA50 - 50TH PERCENTILE DIAMETER
				AddParam(Parameters.Bed_D50, numSize, 1, 1, 0, typeof(float), numSize, size);
			}
			// BEDLOAD IN/OUT FLAG
			m_BedLoad = m_model.SedimentModule.IsBedload;

			if (m_model.GroundwaterModule != null && m_model.GroundwaterModule.ISGWIE > 0)
			{
				// HGW OR HPCGW TRANSPIRATION RATE M3/S
				size = AddParam(Parameters.EVAPSW, 1, 1, 1, 0, typeof(float), 1, size);
				//HGW OR HPCGW TRANSPIRATION RATE M3/S
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), 1, size);
				// QGW - SOURCE OR SINK RATE OF GW TO OR FROM SURFACE WATER IN CELL (M3/S)
				size = AddParam(Parameters.QGW, 1, 1, 1, 0, typeof(float), 1, size);
				//EVAPGW - EVAPORATION RATE FROM GW TO WC
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), 1, size);
			}
			if (m_ver >= 7300)
			{
				if (m_model.ISICE >= 3)
				{
					size = AddParam(Parameters.IceThickness, 1, 1, 1, 0, typeof(float), 1, size);
					size = AddParam(Parameters.IceTemp, 1, 1, 1, 0, typeof(float), 1, size);
				}
			}

			m_CellSize = size;
			// With sediment on, each cell has one extra 4-byte top-layer integer. For example,
			// with LC=100 and 40 bytes per cell, the field is 4400 bytes.
			m_FieldSize = (HasSediment ? m_LC * (m_CellSize + 4) : m_LC * m_CellSize);
			m_BlockSize = GetBlockSizeWC(false, m_TEMBO);
			return true;
		}
		/// <summary>
		/// Rebuilds the per-record byte count of the old layouts from the model flags and the file
		/// version. forceFormat and bedTemp pass through to the sigma-zone test and the bed-heat
		/// test.
		/// </summary>
		public long GetBlockSizeWC(bool forceFormat, double bedTemp)
		{
			long Size = 0;

			if (HasSediment)
			{
				if (m_model.SedORG.ISBEDSTR == 1 && m_model.SedimentBed.NSEDFLUME == 0)
				{
					Size = 8 + (m_LC * 8);  // BST and BSNDST for each cell
				}
				else
				{
					Size = 8 + (m_LC * 4);  // BST for each cell
				}
			}
			else
			{
				// Version 110 files without sediment carry an 8-byte timer, one float for BST and
				// an 8-byte BSNDST slot per cell.
				if (m_ver == 110)
				{
					Size = 8; // timer field
					Size += m_LC * 4;  //BST
					Size += m_LC * 8;  //BSNDST
				}
				else
				{
					Size = 8 + (m_LC * 4);  // BST for each cell
				}
			}

			// From 7202 the 4-byte timer is no longer stored. From 7300 a 4-byte column label is
			// added, so the two adjustments cancel for later files.
			if (m_ver >= 7202)
				Size -= 4;	// Remove the timer field

			if (m_ver >= 7300)
				Size += 4;		// Adjust for Column Label between 'time' and 'block size

			// Wave stresses exist only after 105. BSW and the four wave-4 fields exist only after
			// 107.
			if (m_model.ISWAVE > 0 && m_ver > 105)
			{
				Size += m_LC * 4;		// BCW
				if (m_ver > 107)
					Size += m_LC * 4;		// BSW
											// Start adding Wave output if ISWAVE I's 3 or 4

				if (m_model.ISWAVE >= 3)
				{
					Size += m_LC * 4 * 3;		// Wave Height, Wave Period and Direction 
					if (m_ver > 107 && m_model.ISWAVE == 4)
						Size += m_LC * 4 * 4;		// Wave Disipation, Wave Sxx, Wave Syy, Wave Sxy
				}
			}

			//
			// Salinity
			//
			if (HasSalinity)
			{
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						// In sigma-zone grids a cell stores only layers KL through KC. For
						// example, KC=10 and KL=4 gives 7 layers, which is 28 bytes.
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 1);
					}
				}
				else
				{
					Size += m_LC * 4 * KC;
				}
			}
			//
			// Temperature
			//
			if (HasTemperature)
			{
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 1);
					}
				}
				else
				{
					Size += m_LC * 4 * KC;
				}
			}

			// Heat
			if (m_model.NASER > 0)
			{
				if (bedTemp > 0.0 && m_ver > 104)
					Size += m_LC * 4;
				else if (bedTemp < 0.0 && m_ver == 104)  // Will clear this problem.  The flag was out of sequence for a version of the model and if negative kcal was used, the 'if' fails.
					Size += m_LC * 4;
				if (m_ver >= 7300)
				{
					if (m_model.AtmModule.IEvap > 1)
					{
						Size += m_LC * 4 * 2;       // HEVAP & PRCP
					}
				}
			}

			//
			// Dye
			//
			if (HasDye)
			{
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 1);
					}
				}
				else
				{
					Size += m_LC * 4 * KC;
				}
			}

			//
			// Shellfish
			// 
			if (HasShellfish)
			{
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 1);
					}
				}
				else
				{
					Size += m_LC * 4 * KC;
				}
			}

			//
			// Toxics
			//
			if (HasToxics)
			{
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						// 2*NUMBER OF KC+1 LAYERS*NUMBER OF TOXICS
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 2) * NTOX;
					}
				}
				else
				{
					// 2*NUMBER OF KC+1 LAYERS*NUMBER OF TOXICS
					Size = Size + m_LC * 4 * (KC + 1) * NTOX;
				}
			}

			//
			// Sediment
			//
			if (HasCohesive)
			{
				// SSG - SUSPENDED FINE SEDIMENT
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						// Each cohesive class has two values besides the layers, for bed mass and
						// bed fraction.
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 3) * NSED;
					}
				}
				else
				{
					Size += m_LC * 4 * (KC + 2) * NSED;
				}
			}

			if (HasSediment)
			{
				if (m_ver == 110)
				{
					// The fixed bed block after the sediments is 4 floats per cell for version 110
					// and 5 for the others.
					Size += m_LC * 4 * 4;     // 4 is the Stuff after sediment
				}
				else
				{
					Size += m_LC * 4 * 5;     // 5 is the Stuff after sediment
				}
			}

			//Sands
			if (HasNoncohesive)
			{
				// SNDG - SUSPENDED SEDIMENT COLUMN SAND
				if (IsSGZ(forceFormat))
				{
					for (int l = 0; l < m_LC; l++)
					{
						Size += 4 * (KC - m_model.Grid.Cells[l].KL + 3) * NSND;
					}
				}
				else
				{
					Size += m_LC * 4 * (KC + 2) * NSND;
				}

				/////  BEDLOAD
				if (m_BedLoad)
				{
					Size += (m_LC * NSND * 2 * 4);
				}
			}

			if (m_model.GroundwaterModule != null && m_model.GroundwaterModule.ISGWIE > 0)
			{
				Size += m_LC * 4 * 4;
			}

			if (m_ver >= 7300)
			{
				if (m_model.ISICE >= 3)
				{
					Size += m_LC * 4 * 2;
				}
			}
			return Size;
		}
		/// <summary>
		/// Counts 4-byte values per cell, not bytes, starting from 1 for the bed-top integer. In
		/// sigma-zone mode the layer count is KC-KL+1 for the given cell.
		/// </summary>
		public int GetBuffer(bool forceFormat, double bedTemp, Cell cell)
		{
			int layerInt = 0;
			int layerCnt = 0;

			if (IsSGZ(forceFormat))
			{
				layerInt = KC - cell.KL + 1;
			}
			else
			{
				layerInt = KC;
			}
			// 4 bytes for bed top
			layerCnt = 1;

			if (m_ver > 102 && HasSediment)
			{
				if (m_model.SedORG.ISBEDSTR == 1 && m_model.SedimentBed.NSEDFLUME == 0)
				{
					layerCnt += 1;		// 2 I tems called in structure (BST and BSNDST) form each layer
				}
			}

			if (m_IsWave > 0)
			{
				layerCnt += 1;	// BCW
				if (m_ver > 107)
					layerCnt += 1;   // BSW
				if (m_IsWave >= 3)
				{
					layerCnt += 3;	// 3 is Wave Height, Wave Period and Direction 
					// Start adding Wave output if ISWAVE I's 3 or 4     
					if (m_ver > 107 && m_IsWave == 4)
					{
						layerCnt += 4;		// 4 is Wave Disipation, Wave Sxx, Wave Syy, Wave Sxy
					}
				}
			}

			//
			// Salinity
			//
			if (HasSalinity)
			{
				layerCnt += layerInt;
			}

			//
			// Temperature
			//
			if (HasTemperature)
			{
				layerCnt += layerInt;

				if (m_model.NASER > 0)
				{
					if (bedTemp > 0.0 && m_ver > 104)
						layerCnt += 1;		// 1 is for bed heat
					else if (bedTemp < 0.0 && m_ver == 104)
						layerCnt += 1;		// 1 is for bed heat

					if (m_ver >= 7300)
					{
						if (m_model.AtmModule.IEvap > 1)
						{
							layerCnt += 2;		// 2 is for evap and rainfall
						}
					}
				}
			}

			//
			// Dye
			//
			if (HasDye)
			{
				layerCnt += layerInt;
			}

			//
			// Shellfish
			// 
			if (HasShellfish)
			{
				layerCnt += layerInt;
			}

			//
			// Toxics
			//
			if (HasToxics)
			{
				layerCnt += NTOX;
				// Each toxic contributes one bed value and one value per layer.
				layerCnt += NTOX * layerInt;
			}

			// SSG - SUSPENDED FINE SEDIMENT
			if (HasCohesive)
			{
				layerCnt += NSED * (layerInt + 2);
			}

			if (HasSediment)
			{
				layerCnt += 5;	// 5 is all after this step.
			}

			//Sands
			if (HasNoncohesive)
			{
				// SNDG - SUSPENDED SEDIMENT COLUMN SAND
				layerCnt += NSND * (layerInt + 2);

				// ////  BEDLOAD
				if (m_BedLoad)
				{
					layerCnt += NSND * 2;
				}
			}

			if (m_ver >= 7300)
			{
				if (m_model.ISICE >= 3)
				{
					layerCnt += 2;
				}
			}

			if (m_model.GroundwaterModule.ISGWIE > 0)
			{
				layerCnt += 4;
			}

			return layerCnt;
		}
		//******************************************************************************
		// Version 0.109
		//******************************************************************************
		public bool ScanDataWC_v0109()
		{
			long headerSize = m_Reader.ReadInt32();						// EEWC header size in bytes
			m_KC = m_Reader.ReadInt32();								// Number of vertical layers
			if (m_model != null && m_KC != m_model.Grid.KC)				// Check this for the correct number of layers!!!!
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				Close();
				return false;
			}
			m_KB = m_Reader.ReadInt32();								// Number bed model layers
			m_LC = m_Reader.ReadInt32();								// Number of horizontal computational cells
			// 0/1 flags for Salinity, Temperature, Dye, Shellfish, Toxics, 
			// Sediment Transport, Sediment Mass Model

			for (int i = 0; i < 7; i++)
			{
				m_IsTran[i] = m_Reader.ReadInt32();
			}
			m_NSED = m_Reader.ReadInt32();								// Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();								// Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();								// Number of toxicants
			m_IsWave = m_Reader.ReadInt32();							// Flag for running wave model (see wave.fcm)
			m_IsBedStr = m_Reader.ReadInt32();							// Flag for running in bed structure in mud/sand model when ISBDLD = 0 (default so sediment is calculated 
			m_LSedZLJ = m_Reader.ReadInt32();								// with curr/wave mix).

			for (int i = 0; i < 7; i++)
			{
				// When LSedZLJ is 100 the model's flags replace the file's. Only the sediment-mass
				// flag (i==6) is compared, and only when LSedZLJ is not 100.
				if (m_LSedZLJ == 100) // AQ MIN
				{
					m_IsTran[i] = m_model.ISTRAN[i + 1];
				}
				if (m_model != null && m_model.ISTRAN[i + 1] != m_IsTran[i] && m_LSedZLJ != 100 && i == 6)
				{
					Console.WriteLine("Invalid EE_WC file!  Parameter " + (i).ToString() +
						" activated do not match!");
					Close();
					return false;
				}
			}
			if (m_LSedZLJ == 100)							// This is to account for the fact that the AQ MIN ADE model stuffs all of the producted rates into the sand classes
			{										//     regardless of whether they were assigned to sand classes or not
				// In this mode all produced classes are stored as sand, so they are folded into
				// the cohesive count and the sand count is set to zero. Class checks and diameters
				// that follow use the folded counts.
				m_NSED = m_NSED + m_NSND;
				m_NSND = 0;
			}
			if (m_model != null && m_model.IsCohesiveOn && m_model.NSED != m_NSED)
			{
				Console.WriteLine("Invalid EE_WC file: NSED does not match!");
				Close();
				return false;
			}
			if (m_model != null && m_model.IsNoncohesiveOn && m_model.NSND != m_NSND)
			{
				Console.WriteLine("Invalid EE_WC file: NSND does not match!");
				Close();
				return false;
			}
			if (m_LSedZLJ == 100) // AQ MIN
			{								// Added for 109 files for now.             
				// The integer is read only to keep the following fields aligned.
				int ibdld = m_Reader.ReadInt32();
			}
			else
			{
				m_IsBdldBc = m_Reader.ReadInt32();								// Bedload flag for sediment model
			}
			m_TEMBO = m_Reader.ReadSingle();							// mass flux of bed heat K.cal/m2

			int numSize = NSED + NSND; // NSED HAS BEEN CHANGED TO TOTAL NUMBER OF SEDIMENT CLASSES AND NSND = 0 WHEN LSEDZLJ == 100

			this.m_SedDia = new float[numSize];
			for (int i = 0; i < numSize; i++)
			{
				m_SedDia[i] = m_Reader.ReadSingle();						// diameter of cohesive class (in um)
				if (i >= NSED && m_ver != 110)
					m_SedDia[i] = 1e6f * m_SedDia[i];						// convert from m to um
			}

			// Headers before 109 do not store their size. It is 52 bytes plus 4 per class, for
			// example 3 classes give 64.
			if (m_ver >= 109)
				m_HeaderSize = headerSize;
			else
				m_HeaderSize = 52 + (numSize * 4);

			if (m_ver >= 7202)
				m_FieldOffset = m_FieldOffset - 4;	// Remove the timer field

			if (m_ver >= 7300)
			{
				m_FieldOffset = m_FieldOffset + 4;		// Adjust for Column Label between 'time' and 'block size
				m_TimeIsDouble = true;
			}

			int size = 0;
			if (HasSediment)
			{
				// TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), this.LC, size);
			}

			// The offset is reset after Bed_Top, because the top-layer block lies outside the
			// per-cell record that follows.
			size = 0;
			if (m_IsBedStr == 0)
			{
				// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), 1, size);
			}
			else
			{
				// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), 1, size);
			}
			if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && HasSediment)
			{
				// BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), 1, size);
			}
			else if (m_ver == 110)
			{
				// BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
				size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), 1, size);
			}

			if (m_IsWave >= 1)
			{
				// BSW - SHEARSTRESS  FROM WAVE
				size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), 1, size);
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), 1, size);
				if (m_IsWave >= 3)
				{
					// WVHU - SIGNIFICANT WAVE HEIGHT
					size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), 1, size);
					// WVPER - SIGNIFICANT WAVE PERIOD
					size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), 1, size);
					// THETAW - WAVE DIRECTION    
					size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), 1, size);
					if (m_IsWave == 4)
					{
						// WVTE - TOTAL DISSIPATION RATE IN  WAVE
						size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), 1, size);
						// RSXX - XX RADIATION STRESS FOR WAVE
						size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), 1, size);
						// RSYY - YY RADIATION STRESS
						size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), 1, size);
						// RSXY - XY RADIATION STRESS
						size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), 1, size);
					}
				}
			}

			if (HasSalinity)
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_KC, size);

				if (m_model.NASER > 0)
				{
					if (m_TEMBO > 0.0)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), 1, size);
					}

					if (m_ver >= 7300)
					{
						if (m_model.AtmModule.IEvap > 1)
						{
							size = AddParam(Parameters.Evaporation, 1, 1, 1, 0, typeof(float), 1, size);
							size = AddParam(Parameters.Rainfall, 1, 1, 1, 0, typeof(float), 1, size);
						}
					}

				}
			}
			if (HasDye)
			{
				size = AddParam(Parameters.Dye, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasToxics)
			{
				//CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX, size);
				//CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_KC, size);
			}
			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), 1, size);

				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDDW
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDPOR
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), 1, size);

				if (HasCohesive)
				{
					// SAVE COHESIVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NSED, size);
					AddParam(Parameters.Bed_FracSed, m_NSED, 1, 1, 1, typeof(float), m_NSED, size);
					size += 2 * m_NSED * 4;
					// SSG - SUSPENDED SEDIMENT MASS CONCENTRATION
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_KC, size);
				}

				if (HasNoncohesive)
				{
					//  SAVE SAND SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND, size);
					AddParam(Parameters.Bed_FracSnd, m_NSND, 1, 1, 1, typeof(float), m_NSND, size);
					size += 2 * m_NSND * 4;
					// SNDG - SUSPENDED BEDLOAD MASS CONCENTRATION
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_KC, size);
					///  QSBDLDU & QSBDLDV - BED LOAD X & Y
					if (m_IsBdldBc > 0)
					{
						AddParam(Parameters.Bed_LoadX, m_NSND, 1, 1, 0, typeof(float), m_NSND, size);
						AddParam(Parameters.Bed_LoadY, m_NSND, 1, 1, 1, typeof(float), m_NSND, size);
						size = AddParam(Parameters.Bed_Load, m_NSND, 2, 1, 0, typeof(float), 2 * m_NSND, size);
					}
				}
			}

			if (m_model.GroundwaterModule.ISGWIE > 0)
			{
				// HGW OR HPCGW TRANSPIRATION RATE M3/S
				size = AddParam(Parameters.EVAPSW, 1, 1, 1, 0, typeof(float), 1, size);
				// HGW OR HPCGW TRANSPIRATION RATE M3/S
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), 1, size);
				// QGW - SOURCE OR SINK RATE OF GW TO OR FROM SURFACE WATER IN CELL (M3/S)
				size = AddParam(Parameters.QGW, 1, 1, 1, 0, typeof(float), 1, size);
				// EVAPGW - EVAPORATION RATE FROM GW TO WC
				size = AddParam(Parameters.EVAPGW, 1, 1, 1, 0, typeof(float), 1, size);
			}
			if (m_ver >= 7300)
			{
				if (m_model.ISICE >= 3)
				{
					size = AddParam(Parameters.IceThickness, 1, 1, 1, 0, typeof(float), 1, size);
					size = AddParam(Parameters.IceTemp, 1, 1, 1, 0, typeof(float), 1, size);
				}
			}

			m_CellSize = size;
			m_FieldSize = (HasSediment ? m_LC * (m_CellSize + 4) : m_LC * m_CellSize);
			m_BlockSize = m_FieldOffset + m_FieldSize;
			// Leaves the stream at the end of the first record.
			long pos = m_HeaderSize + m_TimeOffset;
			m_Stream.Position = pos + m_BlockSize;

			return true;
		}
		//******************************************************************************
		// Version 0.110
		//******************************************************************************
		public bool ScanDataWC_v0110()
		{
			// ISLTMT of 1 together with AQ output makes salinity and temperature present even when
			// their flags are off.
			bool ispd = m_model.HydroModule.ISLTMT == 1;

			long headerSize = m_Reader.ReadInt32();						// EEWC header size in bytes
			m_KC = m_Reader.ReadInt32();								// Number of vertical layers

			if (m_model != null && m_KC != m_model.Grid.KC)				// Check this for the correct number of layers!!!!
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				Close();
				return false;
			}
			m_KB = m_Reader.ReadInt32();								// Number bed model layers
			m_LC = m_Reader.ReadInt32();								// Number of horizontal computational cells
																		// 0/1 flags for Salinity, Temperature, Dye, Shellfish, Toxics, 
																		// Sediment Transport, Sediment Mass Model

			for (int i = 0; i < 7; i++)
			{
				m_IsTran[i] = m_Reader.ReadInt32();
			}
			m_NSED = m_Reader.ReadInt32();								// Number of cohesive sediment classes
			m_NSND = m_Reader.ReadInt32();								// Number of noncohesive sediment classes
			m_NTOX = m_Reader.ReadInt32();								// Number of toxicants
			m_IsWave = m_Reader.ReadInt32();							// Flag for running wave model (see wave.fcm)
			m_IsBedStr = m_Reader.ReadInt32();							// Flag for running in bed structure in mud/sand model when ISBDLD = 0 (default so sediment is calculated 
			m_LSedZLJ = m_Reader.ReadInt32();								// with curr/wave mix).
			// Version 110 output is read only for this AQ combination, meaning bed-stress flag 0
			// and LSedZLJ 100. Anything else is closed and reported as unsupported.
			m_model.isAQModel = m_IsBedStr == 0 && m_LSedZLJ == 100;

			if (m_IsBedStr != 0 || m_LSedZLJ != 100)
			{
				Console.WriteLine("Warning: This output is not supported!");
				Close();
				return false;
			}

			m_NSED2 = m_NSED;
			// The integer is read only to keep TEMBO and the diameters aligned.
			int ibdld = m_Reader.ReadInt32();
			m_TEMBO = m_Reader.ReadSingle();							// mass flux of bed heat K.cal/m2

			int numSize = NSED + NSND; // NSED HAS BEEN CHANGED TO TOTAL NUMBER OF SEDIMENT CLASSES AND NSND = 0 WHEN LSEDZLJ == 100

			this.m_SedDia = new float[numSize];
			for (int i = 0; i < numSize; i++)
			{
				m_SedDia[i] = m_Reader.ReadSingle();						// diameter of cohesive class (in um)
				if (i >= NSED && m_ver != 110)
					m_SedDia[i] = 1e6f * m_SedDia[i];						// convert from m to um
			}

			m_HeaderSize = headerSize;
			m_FieldOffset = 8;

			int size = 0;
			if (HasSediment)
			{
				// TOP LAYER NUMBER IN BED FOR RECORD KOUNT
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), this.LC, size);
			}

			size = 0;
			size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), 1, size);
			// BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
			size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), 1, size);

			if (HasSalinity || (ispd && m_model.isAQModel))
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasTemperature || (ispd && m_model.isAQModel))
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_KC, size);

				if (m_TEMBO > 0.0)
				{
					size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), 1, size);
				}
			}
			if (HasDye)
			{
				size = AddParam(Parameters.Dye, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasToxics)
			{
				//CMASBN - TOXIC MASS IN BED LAYER NT
				// AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX, size);
				//CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_KC, size);
			}
			if (HasSediment)
			{
				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), 1, size);

				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDDW
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDPOR
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), 1, size);

				if (HasCohesive)
				{
					// SAVE COHESIVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NSED, size);
					AddParam(Parameters.Bed_FracSed, m_NSED, 1, 1, 1, typeof(float), m_NSED, size);
					size += 2 * m_NSED * 4;
					// SSG - SUSPENDED SEDIMENT MASS CONCENTRATION
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_KC, size);
				}

				if (HasNoncohesive)
				{
					//  SAVE SAND SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND, size);
					AddParam(Parameters.Bed_FracSnd, m_NSND, 1, 1, 1, typeof(float), m_NSND, size);
					size += 2 * m_NSND * 4;
					// SNDG - SUSPENDED BEDLOAD MASS CONCENTRATION
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_KC, size);
				}
			}
			m_CellSize = size;
			m_FieldSize = (HasSediment ? m_LC * (m_CellSize + 4) : m_LC * m_CellSize);
			m_BlockSize = m_FieldOffset + m_FieldSize;

			return true;
		}
		//******************************************************************************
		// Version 0.100
		//******************************************************************************
		public bool ScanDataWC_v0100()
		{
			for (int i = 0; i < 7; i++)
			{
				m_IsTran[i] = m_Reader.ReadInt32();
			}

			// This oldest layout has no header size, KC comes after the class counts, and LC is
			// taken from the model rather than the file.
			m_NSED = this.m_Reader.ReadInt32();                        // NUMBER OF INERODABLE CLASS
			m_NSND = this.m_Reader.ReadInt32();                        // NUMBER OF ERODABLE CLASSES
			m_KB = this.m_Reader.ReadInt32();                          // NUMBER OF LAYERS IN THE uint SEDIMENT BED MODEL
			m_KC = this.m_Reader.ReadInt32();                          // USER SPECIFIED NUMBER OF VERTICAL LAYERS
			m_NTOX = this.m_Reader.ReadInt32();                        // NUMBER OF TOXIC CHEMICALS

			// SEDIMENT FLOCK DIAMETERS
			int numSize = NSED + NSND;
			m_SedDia = new float[numSize];
			for (int i = 0; i < numSize; i++)
			{
				m_SedDia[i] = this.m_Reader.ReadSingle();                // DIAMETER OF INERODABLE  CLASSES (UM

				if (i >= NSED && m_ver != 110)
					m_SedDia[i] = 1e6f * m_SedDia[i];					// USER SPECIFIED DIAMETER OF ERODABLE CLASSES  (CONVERT M TO UM)
			}

			if (m_model != null)
			{
				m_LC = m_model.Grid.LC;
			}
			// The header is 13 four-byte values followed by one diameter per class.
			m_HeaderSize = 13 * 4 + (numSize * 4);

			m_FieldOffset = 8;
			// Bed-stress, wave, TEMBO and bedload settings are not stored in this layout, so they
			// are taken from the model.
			m_IsBedStr = m_model.SedORG.ISBEDSTR;
			int size = 0;

			size = 0;
			if (m_ver == 100)
			{
				// Version 100 records hold an 8-byte timer ahead of the top layer inside each
				// cell. Later versions place Bed_Top with the sediment fields instead.
				size += 8; // timerfield
				size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), 1, size);
			}
			if (m_ver > 102 && m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && (HasCohesive || HasNoncohesive))
			{
				size = AddParam(Parameters.ShearSed, 1, 1, 1, 0, typeof(float), 1, size);
				size = AddParam(Parameters.ShearSnd, 1, 1, 1, 0, typeof(float), 1, size);
			}
			else
			{
				size = AddParam(Parameters.ShearTot, 1, 1, 1, 0, typeof(float), 1, size);
			}

			m_IsWave = m_model.ISWAVE;
			if (m_IsWave > 0 && m_ver > 105)
			{
				// BCW - WAVE-CURRENT MAXIMUM BOTTOM STRESS
				size = AddParam(Parameters.ShearCurr, 1, 1, 1, 0, typeof(float), 1, size);

				// BSW - SHEARSTRESS  FROM WAVE
				if (m_ver > 107)
					size = AddParam(Parameters.ShearWave, 1, 1, 1, 0, typeof(float), 1, size);

				if (m_IsWave >= 3)
				{
					size = AddParam(Parameters.WaveHeight, 1, 1, 1, 0, typeof(float), 1, size);
					size = AddParam(Parameters.WavePeriod, 1, 1, 1, 0, typeof(float), 1, size);
					size = AddParam(Parameters.WaveDirection, 1, 1, 1, 0, typeof(float), 1, size);

					if (m_IsWave == 4 && m_ver > 107)
					{
						size = AddParam(Parameters.WaveDiss, 1, 1, 1, 0, typeof(float), 1, size);
						size = AddParam(Parameters.WaveSxx, 1, 1, 1, 0, typeof(float), 1, size);
						size = AddParam(Parameters.WaveSyy, 1, 1, 1, 0, typeof(float), 1, size);
						size = AddParam(Parameters.WaveSxy, 1, 1, 1, 0, typeof(float), 1, size);
					}
				}
			}

			if (HasSalinity)
			{
				size = AddParam(Parameters.Salinity, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}
			if (HasTemperature)
			{
				size = AddParam(Parameters.Temperature, 1, m_KC, 1, 0, typeof(float), m_KC, size);

				if (m_model.NASER > 0)
				{
					m_TEMBO = m_model.AtmModule.TEMBO;
					if (m_TEMBO > 0.0 && m_ver > 104)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), 1, size);
					}
					else if (m_TEMBO < 0.0 && m_ver == 104)
					{
						size = AddParam(Parameters.BedHeat, 1, 1, 1, 0, typeof(float), 1, size);
					}

					if (m_ver >= 7300)
					{
						if (m_model.AtmModule.IEvap > 1)
						{
							size = AddParam(Parameters.Evaporation, 1, 1, 1, 0, typeof(float), 1, size);
							size = AddParam(Parameters.Rainfall, 1, 1, 1, 0, typeof(float), 1, size);
						}
					}

				}
			}
			if (HasDye)
			{
				size = AddParam(Parameters.Dye, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}

			if (HasShellfish)
			{
				size = AddParam(Parameters.SFL, 1, m_KC, 1, 0, typeof(float), m_KC, size);
			}

			if (HasToxics)
			{
				//CMASBN - TOXIC MASS IN BED LAYER NT
				//AVAILBN - STATUS ARRAY
				size = AddParam(Parameters.Bed_Toxics, m_NTOX, 1, 1, 0, typeof(float), m_NTOX, size);
				//CTXIJK - FPLUME TOXIC CONCENTRATION BY LCSED FOR EACH WATER COLUMN CELL
				size = AddParam(Parameters.Toxics, m_NTOX, m_KC, 1, 0, typeof(float), m_NTOX * m_KC, size);
			}

			if (HasSediment)
			{
				if (m_ver > 100)
					size = AddParam(Parameters.Bed_Top, 1, 1, 1, 0, typeof(int), 1, size);

				// BELV - BOTTOM ELEV
				size = AddParam(Parameters.Bottom_Elevation, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDTHICK
				size = AddParam(Parameters.Bed_Thick, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDDW
				size = AddParam(Parameters.Bed_WetDensity, 1, 1, 1, 0, typeof(float), 1, size);
				// BEDPOR
				size = AddParam(Parameters.Bed_Porosity, 1, 1, 1, 0, typeof(float), 1, size);

				if (HasCohesive)
				{
					// SAVE COHESIVE SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSed, m_NSED, 1, 1, 0, typeof(float), m_NTOX, size);
					AddParam(Parameters.Bed_FracSed, m_NSED, 1, 1, 1, typeof(float), m_NTOX, size);
					size += 2 * m_NSED * 4;
					// SSG - SUSPENDED SEDIMENT MASS CONCENTRATION
					size = AddParam(Parameters.SED, m_NSED, m_KC, 1, 0, typeof(float), m_NSED * m_KC, size);
				}

				if (HasNoncohesive)
				{
					//  SAVE SAND SEDIMENT AND BED MASSES AND SEDIMENT CONCENTRATION
					AddParam(Parameters.Bed_MassSnd, m_NSND, 1, 1, 0, typeof(float), m_NSND, size);
					AddParam(Parameters.Bed_FracSnd, m_NSND, 1, 1, 1, typeof(float), m_NSND, size);
					size += 2 * m_NSND * 4;
					// SNDG - SUSPENDED BEDLOAD MASS CONCENTRATION
					size = AddParam(Parameters.SND, m_NSND, m_KC, 1, 0, typeof(float), m_NSND * m_KC, size);

					// ////  BEDLOAD
					m_IsBdldBc = m_model.SedimentModule.Classes[m_NSED].IBEDLD;
					if (m_IsBdldBc > 0)
					{
						AddParam(Parameters.Bed_LoadX, m_NSND, 1, 1, 0, typeof(float), m_NSND, size);
						AddParam(Parameters.Bed_LoadY, m_NSND, 1, 1, 1, typeof(float), m_NSND, size);
						size = AddParam(Parameters.Bed_Load, m_NSND, 2, 1, 0, typeof(float), 2 * m_NSND, size);
					}
				}

				AddParam(Parameters.Bed_Mass, numSize, 1, 1, 0, typeof(float), numSize, size);		// BEDALL - TOTAL BED MASS
				AddParam(Parameters.Bed_Frac, numSize, 1, 1, 0, typeof(float), numSize, size);		// SNAPALL - TOTAL SEDIMENT FRACTION
				AddParam(Parameters.TSS, numSize, 1, 1, 0, typeof(float), numSize, size);			// SALL - TOTAL SEDIMENT CONCENTRATION
				AddParam(Parameters.Bed_D50, numSize, 1, 1, 0, typeof(float), numSize, size);		// BEDDIA50 - 50TH PERCENTILE DIAMETER
			}

			m_CellSize = size;
			m_FieldSize = m_LC * m_CellSize;
			m_BlockSize = m_FieldOffset + m_FieldSize;

			return true;
		}
		public override float[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
			if (timeIdx >= SnapShots)
				return null;

			// Cell Based Reads
			if (cellIdx != null)
			{
				return ReadCellData(parId, timeIdx, cellIdx);
			}

			// Full Volume Reads
			float[][][] Val = null;

			// If the file was closed on entry, it is opened only for this read and closed again,
			// so the caller's open state is unchanged.
			bool isOpened = IsOpened;
			if (!isOpened)
				Open(false);

			// Ensure Correct KC
			if (m_model != null && m_KC != m_model.Grid.KC)
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				return null;
			}

			// Files from 8400 on are read through the registered items. Older ones are walked
			// field by field through their fixed per-cell order.
			if (m_ver >= 8400)
			{
				Val = ReadDataWC_ByPar(parId, timeIdx, true);
			}
			else if (m_ver == 110)
			{
				Val = ReadDataWC_v0110(parId, timeIdx);
			}
			else
			{
				Val = ReadDataWC_v08_3_0(parId, timeIdx);
			}

			if (!isOpened)
				Close();

			return Val;
		}
		/// <summary>
		/// Sums every class and every entry for each cell into one total. For example, classes
		/// holding 2 and 6 give 8. The result is null when the input or its first cell is null.
		/// </summary>
		public float[] TotalMass(float[][][] mass, int[] cellIdx = null)
		{
			if (mass == null)
				return null;

			if (mass[0] == null)
				return null;

			if (mass[0][0] == null)
				return null;


			int i, nCells, l;
			long cell;
			int numSize = mass[0][0].Length;

			// The array length follows the model grid when no cells are given, so the mass passed
			// in must cover at least that many cells.
			if (cellIdx == null)
				nCells = m_model.Grid.LC;
			else
				nCells = cellIdx.Length;

			int sedCnt = m_model.NSED + m_model.NSND;

			float[] res = new float[nCells];

			for (cell = 0; cell < nCells; cell++)
			{
				for (i = 0; i < numSize; i++)
				{
					// The loop is bounded by the model's class count and by the number of classes
					// present, so it never reads past either.
					for (l = 0; l < sedCnt; l++)
					{
						if (l < mass.Length)
							res[cell] += mass[l][cell][i];
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Merges cohesive and noncohesive bed masses into one array, with sand classes placed
		/// after the NSED cohesive ones. It returns null if both reads fail or an exception is
		/// thrown.
		/// </summary>
		public float[][][] GetBedMass(int timeIdx, int[] cellIdx = null)
		{
			try
			{
				float[][][] res = null;
				float[][][] resSed = null;
				float[][][] resSnd = null;

				if (HasCohesive)
				{
					resSed = ReadData(Parameters.Bed_MassSed, timeIdx, cellIdx);
				}
				if (HasNoncohesive)
				{
					resSnd = ReadData(Parameters.Bed_MassSnd, timeIdx, cellIdx);
				}
				if (resSed == null && resSnd == null)
					return null;

				int nCells = cellIdx == null ? LC : cellIdx.Length;

				// Combine the cohesive and noncohesive masses
				EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref res, NSED + NSND, nCells, 1);

				long cell, trueCell;
				for (cell = 0; cell < nCells; cell++)
				{
					// When cells are given, the source arrays and the result are both packed in
					// request order.
					trueCell = cell;
					if (resSed != null)
					{
						for (int i = 0; i < NSED; i++)
						{
							res[i][cell][0] = resSed[i][trueCell][0];
						}
					}
					if (resSnd != null)
					{
						for (int i = 0; i < NSND; i++)
						{
							res[i + NSED][cell][0] = resSnd[i][trueCell][0];
						}
					}
				}
				return res;
			}
			catch (Exception e)
			{
				Console.WriteLine($"{Constants.ErrorPrefix}Failed to BedMass. " + e.Message);
			}
			return null;
		}
		/// <summary>
		/// Read the Bed Frations.
		/// </summary>
		/// <returns></returns>
		public float[][][] GetBedFrac(int timeIdx, int[] cellIdx = null)
		{
			try
			{
				long cell, trueCell;
				float[][][] res = null;
				int nCells = cellIdx == null ? LC : cellIdx.Length;

				// Compute the Frac from the Sed and Fra;
				if (Version < 107)
				{
					float[][][] resSed = ReadData(Parameters.Bed_FracSed, timeIdx, cellIdx);
					float[][][] resSnd = ReadData(Parameters.Bed_FracSnd, timeIdx, cellIdx);
					if (resSed == null && resSnd == null)
						return null;

					EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref res, NSED + NSND, nCells, 1);
					for (cell = 0; cell < nCells; cell++)
					{
						trueCell = cell;
						if (resSed != null)
						{
							for (int i = 0; i < NSED; i++)
							{
								res[i][cell][0] = resSed[i][trueCell][0];
							}
						}
						if (resSnd != null)
						{
							for (int i = 0; i < NSND; i++)
							{
								res[i + NSED][cell][0] = resSnd[i][trueCell][0];
							}
						}
					}
				}
				else
				{
					float[][][] mass = GetBedMass(timeIdx, cellIdx);
					if (mass == null)
						return null;

					float[] total = TotalMass(mass, cellIdx);

					EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref res, NSED + NSND, nCells, 1);
					// Compute the Frac from the mass and the total mass
					float val = 0;

					for (cell = 0; cell < nCells; cell++)
					{
						val = 0;
						trueCell = cellIdx == null ? cell : cellIdx[cell];
						for (int i = 0; i < NSED + NSND; i++)
						{
							val = val + mass[i][cell][0];
							// A fraction is mass divided by the cell total, for example 2 and 6
							// give 0.25 and 0.75. Totals at or below EPSILON6 give 0, not a
							// division by a near-zero value.
							res[i][cell][0] = total[cell] > Constants.EPSILON6 ? mass[i][cell][0] / total[cell] : 0;
						}
						if (val != total[cell])   // Convenient to scuttle MassBedFrac funtion by setting it to 0;
							val = 0;
					}
				}

				return res;
			}
			catch (Exception e)
			{
				Console.WriteLine($"{Constants.ErrorPrefix}Failed to BedFrac. " + e.Message);
			}
			return null;
		}
		/// <summary>
		/// Bed_Top also refreshes the cached top layers. Bed mass and fraction are built from the
		/// stored class fields.
		/// </summary>
		public float[][][] ReadBedOut(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
			float[][][] Val = null;
			switch (parId)
			{
				case Parameters.Bed_Top:
					Val = ReadData(parId, timeIdx, cellIdx);
					if (Val == null)
						break;

					m_TopLayer = m_TopLayer ?? new int[m_LC];
					// Val holds the requested cells in request order, and each is stored at its grid cell.
					for (int c = 0; c < (cellIdx == null ? m_LC : cellIdx.Length); c++)
					{
						// These values are for 1 based on the arrays that were created.  Probably not the correct thing to do thought!!!
						m_TopLayer[cellIdx == null ? c : cellIdx[c]] = (int)Val[0][c][0];
					}
					break;
				case Parameters.Bed_Mass:
					Val = GetBedMass(timeIdx, cellIdx);
					break;
				case Parameters.Bed_Frac:
					Val = GetBedFrac(timeIdx, cellIdx);
					break;
				case Parameters.Bed_Thick:
					Val = ReadData(parId, timeIdx, cellIdx);
					break;
				default:
					Val = ReadData(parId, timeIdx, cellIdx);
					break;
			}
			return Val;
		}
		/// <summary>
		/// Read the data from the files.
		/// </summary>
		/// <returns>THe WC Paramater values</returns>
		public float[][][] ReadDataWC_v0110(Parameters parId, int timeIdx)
		{
			float[][][] Val = null;
			bool ispd = m_model.HydroModule.ISLTMT == 1;
			try
			{
				ReadBuffer(timeIdx);
				long writeOffset = 0;

				int bufIndex = 0;
				// After version 106 the top-layer integers for all cells come as one block before
				// the per-cell data. If they are not wanted, the block is skipped so the offsets
				// stay aligned.
				if (HasSediment && m_ver > 106)
				{
					// Bed_Top
					if (parId == Parameters.Bed_Top)
					{
						for (int l = 0; l < m_LC; l++)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Top);
						}
					}
					else
					{
						bufIndex = bufIndex + m_LC * 4;
						writeOffset = writeOffset + m_LC * 4;
					}
				}
				for (int l = 0; l < m_LC; l++)
				{
					// kStart is zero-based. In sigma-zone grids it skips the layers below the
					// cell's bottom layer KL.
					int kStart = IsSGZ(false) ? m_model.Grid.Cells[l].KL - 1 : 0;

					// ShearTot
					writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearTot);

					// ShearSnd
					writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearSnd);

					// Salinity
					if (HasSalinity || (ispd && m_model.isAQModel))
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Salinity, true);
					}

					// Temperature&Heat
					if (HasTemperature || (ispd && m_model.isAQModel))
					{
						// Temperature
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Temperature, true);

						if (m_TEMBO > 0.0)
						{
							// BedHeat
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.BedHeat);
						}
					}

					// Dye
					if (HasDye)
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Dye, true);
					}

					// Shellfish
					if (HasShellfish)
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SFL, true);
					}

					// Toxics
					if (HasToxics)
					{
						writeOffset = GetData(writeOffset, 0, 1, m_NTOX, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Toxics, true);
						writeOffset = GetData(writeOffset, kStart, m_KC, m_NTOX, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Toxics, true);
					}

					// Sediments
					if (HasSediment)
					{
						// Bottom_Elevation
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bottom_Elevation);

						// Bed_Thick
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Thick);

						// Bed_WetDensity
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_WetDensity);

						// Bed_Porosity
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Porosity);

						if (HasCohesive)
						{
							// Bed_MassSed
							writeOffset = GetData(writeOffset, 0, 1, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_MassSed, true);

							// Bed_FracSed
							writeOffset = GetData(writeOffset, 0, 1, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_FracSed, true);

							// SED
							writeOffset = GetData(writeOffset, kStart, m_KC, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SED, true);
						}

						if (HasNoncohesive)
						{
							// Bed_MassSnd
							writeOffset = GetData(writeOffset, 0, 1, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_MassSnd, true);

							// Bed_FracSnd
							writeOffset = GetData(writeOffset, 0, 1, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_FracSnd, true);

							// SND
							writeOffset = GetData(writeOffset, kStart, m_KC, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SND, true);
						}
					}
				}
			}
			catch
			{
			}

			return Val;
		}
		/// <summary>
		/// Read the data from the files.
		/// </summary>
		/// <returns>THe WC Paramater values</returns>
		public float[][][] ReadDataWC_v08_3_0(Parameters parId, int timeIdx)
		{
			float[][][] Val = null;

			try
			{
				ReadBuffer(timeIdx);

				long writeOffset = 0;

				int bufIndex = 0;
				if (HasSediment && m_ver > 106)
				{
					// Bed_Top
					if (parId == Parameters.Bed_Top)
					{
						for (int l = 0; l < m_LC; l++)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Top);
						}
					}
					else
					{
						bufIndex = bufIndex + m_LC * 4;
						writeOffset = writeOffset + m_LC * 4;
					}
				}

				for (int l = 0; l < m_LC; l++)
				{
					int kStart = IsSGZ(false) ? m_model.Grid.Cells[l].KL - 1 : 0;
					// Version 100 cells start with an 8-byte timer and then their own top layer.
					if (m_ver == 100)
					{
						writeOffset += 8;
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Top);
					}
					// Bottom shear stress in Water Column. ShearTot

					if (m_IsBedStr == 0)
					{
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearTot);
					}
					else
					{
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearSed);
					}

					// BST - COMBINED BOTTOM STRESS FOR SAND/MUD MODEL
					if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && (HasCohesive || HasNoncohesive))
					{
						// ShearSnd
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearSnd);
					}
					else if (m_ver == 110)
					{
						// BSNDST - BOTTOM STRESS FROM SAND FOR SAND/MUD MODEL
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearSnd);
					}

					if (m_IsWave >= 1)
					{
						// ShearWave
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearWave);
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.ShearCurr);

						if (m_IsWave >= 3)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveHeight);
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WavePeriod);
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveDirection);

							if (m_IsWave == 4)
							{
								writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveDiss);
								writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveSxx);
								writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveSyy);
								writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.WaveSxy);
							}
						}
					}

					// Salinity
					if (HasSalinity)
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Salinity, true);
					}

					// Temperature&Heat
					if (HasTemperature)
					{
						// Temperature
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Temperature, true);
						if (m_TEMBO > 0.0)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.BedHeat);
						}
						// HEVAP & PRCP
						if (m_model.AtmModule.IEvap > 1 && m_ver >= 7300)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Evaporation);
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Rainfall);
						}

					}

					// Dye
					if (HasDye)
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Dye, true);
					}

					// Shellfish
					if (HasShellfish)
					{
						writeOffset = GetData(writeOffset, kStart, m_KC, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SFL, true);
					}

					// Toxics
					if (HasToxics)
					{
						writeOffset = GetData(writeOffset, 0, 1, m_NTOX, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Toxics, true);
						writeOffset = GetData(writeOffset, kStart, m_KC, m_NTOX, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Toxics, true);
					}

					// Sediments
					if (HasSediment)
					{
						// Bottom_Elevation
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bottom_Elevation);

						// Bed_Thick
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Thick);

						// Bed_WetDensity
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_WetDensity);

						// Bed_Porosity
						writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_Porosity);

						if (HasCohesive)
						{
							// Bed_MassSed
							writeOffset = GetData(writeOffset, 0, 1, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_MassSed, true);

							// Bed_FracSed
							writeOffset = GetData(writeOffset, 0, 1, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_FracSed, true);

							// SED
							writeOffset = GetData(writeOffset, kStart, m_KC, m_NSED, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SED, true);
						}

						if (HasNoncohesive)
						{
							// Bed_MassSnd
							writeOffset = GetData(writeOffset, 0, 1, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_MassSnd, true);

							// Bed_FracSnd
							writeOffset = GetData(writeOffset, 0, 1, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_FracSnd, true);

							// SND
							writeOffset = GetData(writeOffset, kStart, m_KC, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.SND, true);

							if (m_IsBdldBc > 0)
							{
								writeOffset = GetData(writeOffset, 0, 2, m_NSND, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.Bed_LoadX || parId == Parameters.Bed_LoadY, true);
							}
						}

						// Groundwater values are skipped by moving the offset. They are never
						// extracted here.
						if (m_model.GroundwaterModule != null && m_model.GroundwaterModule.ISGWIE > 0)
						{
							// HGW OR HPCGW TRANSPIRATION RATE M3/S   EVAPSW
							writeOffset += 4;
							// HGW OR HPCGW TRANSPIRATION RATE M3/S     EVAPGW
							writeOffset += 4;
							// QGW - SOURCE OR SINK RATE OF GW TO OR FROM SURFACE WATER IN CELL (M3/S)    QGW
							writeOffset += 4;
							// EVAPGW - EVAPORATION RATE FROM GW TO WC  AGWELV
							writeOffset += 4;
							bufIndex += 16;
						}
					}

					if (m_ver >= 7300)
					{
						// ICETHICK
						if (m_model.ISICE >= 3)
						{
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.IceThickness);
							// ICETEMP - ICE SURFACE TEMPERATURE
							writeOffset = GetData(writeOffset, 0, 1, 1, l, m_Buffer, ref bufIndex, ref Val, parId == Parameters.IceTemp);
						}
					}
				}
			}
			catch
			{
			}
			return Val;
		}
		/// <summary>
		/// Per-cell record size in bytes for sigma-zone files, using the given layer count. The
		/// leading 1 is the bed-top slot, and everything is multiplied by 4 at the end.
		/// </summary>
		public long GetCellSizeSGZ(int cellIdx, int layercnt)
		{
			int size = 1;

			if (m_ver > 102 && m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && HasSediment)
				size++;	// 2 I tems called in structure (BST and BSNDST) form each layer
			if (m_IsWave > 0)
			{
				size++;	// BCW

				if (m_ver > 107)
					size++;		// BSW

				if (m_IsWave >= 3)
				{
					size += 3;	// 3 is Wave Height, Wave Period and Direction 
								// Start adding Wave output if ISWAVE I's 3 or 4
					if (m_ver > 107 && m_IsWave == 4)
						size += 4;		// 4 is Wave Disipation, Wave Sxx, Wave Syy, Wave Sxy
				}
			}

			if (HasSalinity)
			{
				size += layercnt;
			}
			if (HasTemperature)
			{
				size = size + layercnt;
				if (m_model.NASER > 0)
				{
					if (m_TEMBO > 0.0)
						size++;		// 1 is for bed heat

					if (m_ver >= 7300)
					{
						if (m_model.AtmModule.IEvap > 1)
						{
							size += 2;		// 2 is for evap and rainfall
						}
					}
				}
			}
			if (HasDye)
			{
				size += layercnt;
			}
			if (HasShellfish)
			{
				size += layercnt;
			}
			if (HasToxics)
			{
				size += m_NTOX;
				size += m_NTOX * layercnt;
			}

			if (HasSediment)
			{
				size += 4;     // 4 is for the bed items after this step.
				if (HasCohesive)
				{
					size = size + NSED * (layercnt + 2);
				}

				if (HasNoncohesive)
				{
					size = size + NSND * (layercnt + 2);
					if (m_BedLoad)
						size = size + (NSND * 2);
				}
			}

			if (m_IsGWIE > 0)
			{
				size += 4;
			}

			if (m_ver >= 7300)
			{
				// ICETHICK
				if (m_model.ISICE >= 3)
				{
					size += 2;
				}
			}
			return size * 4;

		}
		/// <summary>
		/// Offsets are cached per cell, and 0 means not yet computed. Cell 0 always recomputes to
		/// 0, which gives the same result.
		/// </summary>
		public override long GetCellPositionSGZ(int cellIdx)
		{
			long rec = m_CellOffset[cellIdx];
			if (rec <= 0)
			{
				int j;
				for (int i = 0; i < m_LC; i++)
				{
					if (i == cellIdx) break;
					// Each earlier cell adds its own layer count times 4 bytes. For example, two
					// cells with KC=10 and KL 3 and 5 place the third cell at 32+24=56.
					j = m_KC - m_model.Grid.Cells[i].KL + 1;
					rec = rec + j * 4;
				}
                m_CellOffset[cellIdx] = rec;
			}
			return rec;
		}
		/// <summary>
		/// Counts values, not bytes, for one cell of a 0.83 sigma-zone record with lyrcnt layers.
		/// GetCellPositionSGZ083 multiplies the result by 4.
		/// </summary>
		public long Getbuffer(int lyrcnt)
		{
			int size = 1;

			if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0)
			{
				if (HasCohesive || HasNoncohesive)
					size++;
			}
			if (m_ver == 110)
			{
				size++;     // 2 is stuff on this line after shwaves.
			}

			if (m_IsWave >= 1)
			{
				size++;
				if (m_ver >= 107)
					size++;

				if (m_IsWave >= 3)
				{
					size += 3;			// 6 is Wave Height, Wave Period and Direction and Wave Dissipation, Wave Sxx, Wave Syy, Wave Sxy
					if (m_ver > 107 && m_IsWave == 4)
						size += 4;
				}
			}
			if (HasSalinity)
			{
				size += lyrcnt;
			}
			if (HasTemperature)
			{
				size += lyrcnt;

				if (m_TEMBO > 0.0)
				{
					size++;     // 1 is for bed heat
				}

				if (m_model.AtmModule.IEvap > 1 && m_ver >= 7300)
				{
					size += 2;          // 2 is for evap and rainfall
				}
			}

			if (HasDye)
			{
				size += lyrcnt;
			}
			if (HasShellfish)
			{
				size += lyrcnt;
			}
			if (HasToxics)
			{
				size += m_NTOX;
				size += (m_NTOX * lyrcnt);
			}

			if (HasSediment)
			{
				size += 4;           // 4 is for the bed items after this step.
				if (HasCohesive)
				{
					size += (NSED * (lyrcnt + 2));
				}

				if (HasNoncohesive)
				{
					size += (NSND * (lyrcnt + 2));
					// ////  BEDLOAD
					if (m_IsBdldBc > 0)
					{
						size += (NSND * 2);
					}

				}
				if (m_IsGWIE > 0)
				{
					size += 4;
				}

			}
			if (m_ver >= 7300)
			{
				// ICETHICK
				if (m_model.ISICE >= 3)
				{
					size += 2;
				}
			}
			return size;
		}
		public long GetCellPositionSGZ083(int cellIdx)
		{

			long rec = m_CellOffset[cellIdx];
			if (rec == 0)
			{
				int j;
				for (int i = 0; i < m_LC; i++)
				{
					if (i == cellIdx) break;
					j = m_KC - m_model.Grid.Cells[i].KL + 1;
					// Each earlier cell adds its full record size, which depends on how many
					// layers it has.
					rec += (this.Getbuffer(j) * 4);
				}
                m_CellOffset[cellIdx] = rec;
			}
			return rec;
		}
		public float[][][] ReadDataWC_v08_3_0_SGZCell(Parameters parId, int timeIdx, int[] cellIdx)
		{
			int kStart;
			int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

			float[][][] Val = null;
			EVRALIX.EFDC.Parameter.Parameter par = m_model.GetParameter(parId);
			// Val is sized from the model's parameter definition, not from the file items.
			EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Val, par.Classes, nCells, par.Layers);

			long writeOffset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			long ScanOffset = writeOffset;
			bool isOpened = m_IsOpened;
			bool ispd = m_model.HydroModule.ISLTMT == 1;
			if (!isOpened)
				Open(false);

			m_Stream.Position = writeOffset;

			if (HasSediment)
			{
				for (int l = 0; l < nCells; l++)
				{
					int index = cellIdx == null ? l : cellIdx[l];
					Cell cell = m_model.Grid.Cells[index];

					if (cell != null)
					{
						// Top-layer integers form one block at the start of the record, indexed by
						// grid cell. The per-cell data starts after that block.
						writeOffset = ScanOffset + index * 4;
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Top);
					}
				}

				ScanOffset += m_LC * 4;
			}
            
            for (int l = 0; l < nCells; l++)
			{
				// The user can cancel a long read. Cells already loaded stay in Val and the rest
				// stay zero.
				if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
				{
					break;
				}
				
				int index = cellIdx == null ? l : cellIdx[l];
				Cell cell = m_model.Grid.Cells[index];
				if (cell != null)
				{
					// KL is one-based in the grid, so subtracting 1 gives the zero-based start
					// layer.
					kStart = cell.KL-1;
					writeOffset = ScanOffset + GetCellPositionSGZ083(index);

					if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0)
					{
						if (HasCohesive || HasNoncohesive)
						{
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearSed);
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearSnd);
						}
						else
						{
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearTot);
						}
					}
					else
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearTot);
					}

					if (m_IsWave >= 1)
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearWave);
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearCurr);

						if (m_IsWave >= 3)
						{
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveHeight);
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WavePeriod);
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveDirection);

							if (m_IsWave == 4)
							{
								GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveDiss);
								GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSxx);
								GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSyy);
								GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSxy);
							}
						}
					}

					// Salinity
					if (HasSalinity || (ispd && m_model.isAQModel))
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Salinity);
					}

					// Temperature&Heat
					if (HasTemperature || (ispd && m_model.isAQModel))
					{
						// Temperature
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Temperature);
						if (m_TEMBO > 0.0)
						{
							// BedHeat
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.BedHeat);
						}

						// HEVAP & PRCP
						if (m_model.AtmModule.IEvap > 1 && m_ver >= 7300)
						{
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Evaporation);
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Rainfall);
						}
					}

					// Dye
					if (HasDye)
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Dye);
					}

					// Shellfish
					if (HasShellfish)
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.SFL);
					}

					// Toxics
					if (HasToxics)
					{
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, m_NTOX, nCells, l, ref Val, parId == Parameters.Bed_Toxics);
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NTOX, nCells, l, ref Val, parId == Parameters.Toxics);
					}

					// Sediments
					if (HasSediment)
					{
						// Bottom_Elevation
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bottom_Elevation);

						// Bed_Thick
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Thick);

						// Bed_WetDensity
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_WetDensity);

						// Bed_Porosity
						GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Porosity);

						if (HasCohesive)
						{
							// Bed_MassSed
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, m_NSED, nCells, l, ref Val, parId == Parameters.Bed_MassSed);

							// Bed_FracSed
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, m_NSED, nCells, l, ref Val, parId == Parameters.Bed_FracSed);

							// SED
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NSED, nCells, l, ref Val, parId == Parameters.SED);
						}

						if (HasNoncohesive)
						{
							// Bed_MassSnd
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_MassSnd);

							// Bed_FracSnd
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_FracSnd);

							// SND
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NSND, nCells, l, ref Val, parId == Parameters.SND);

							if (this.m_IsBdldBc > 0)
							{
								GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 2, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_LoadX || parId == Parameters.Bed_LoadY);
							}
						}

						if (m_IsGWIE > 0)
						{
							// HGW OR HPCGW TRANSPIRATION RATE M3/S
							writeOffset += 4;
							// HGW OR HPCGW TRANSPIRATION RATE M3/S
							writeOffset += 4;
							// QGW - SOURCE OR SINK RATE OF GW TO OR FROM SURFACE WATER IN CELL (M3/S)
							writeOffset += 4;
							// EVAPGW - EVAPORATION RATE FROM GW TO WC
							writeOffset += 4;
						}
					}

					if (m_ver >= 7300)
					{
						if (m_model.ISICE >= 3)
						{
							// ICETHICK
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.IceThickness);

							// ICETEMP - ICE SURFACE TEMPERATURE
							GetCellData_083(ref writeOffset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.IceTemp);
						}
					}
				}
			}
			if (!isOpened)
				Close();

			return Val;
		}
		public float[][][] ReadDataWC_v08_3_0_Cell(Parameters parId, int timeIdx, int[] cellIdx)
		{
			int kStart;

			int nCells = cellIdx == null ? m_LC : cellIdx.Length;

			float[][][] Val = null;

			if (!m_items.ContainsKey(parId))
				return null;

			OutputItem item = m_items[parId];
			EVRALIX.EFDC.Parameter.Parameter par = m_model.GetParameter(parId);
			if (par != null)
				EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Val, item.Classes, nCells, item.Layers);

			long offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset;
			long sedOffset = 0;

			// After version 106, Bed_Top is one contiguous block, so it is read directly and
			// returned without walking the cells.
			if (HasSediment && parId == Parameters.Bed_Top && m_ver > 106)
			{
				GetCellData(offset, ref m_Stream, ref m_Reader, 0, 1, 1, cellIdx, ref Val, parId == Parameters.Bed_Top);
				return Val;
			}

			// For other fields, the top-layer block (4 bytes per cell) is stepped over first.
			sedOffset = (HasSediment && m_ver > 106 ? m_LC * 4 : 0);

			for (int l = 0; l < nCells; l++)
			{
				if (EVRALIX.Common.Utilities.AskToESC("Loading Data") || EVRALIX.Common.Utilities.isEscape)
				{
					break;
				}
				
				int index = cellIdx == null ? l : cellIdx[l];
				// Grid.Cell takes a one-based index, while the Cells list is zero-based.
				Cell cell = m_model.Grid.Cell(index + 1);

                if (cell != null)
				{
					if (!IsSGZ(false))
					{
						// In fixed-layer files a cell's field starts at the record start plus
						// index times the cell size plus the item offset. For example, cell 5 with
						// a 40-byte cell and a 12-byte item offset starts 212 bytes in, plus
						// sedOffset.
						offset = m_HeaderSize + timeIdx * m_BlockSize + m_FieldOffset + index * m_CellSize + item.Offset + sedOffset;
					}

					kStart = IsSGZ(false) ? m_model.Grid.Cells[l].KL - 1 : 0;
					switch(parId)
					{
						case Parameters.ShearSed:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearSed);
							break;
						case Parameters.ShearSnd:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearSnd);
							break;
						case Parameters.ShearTot:
							// Bottom shear stress in Water Column. ShearTot
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearTot);
							break;
						case Parameters.ShearWave:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearWave);
							break;
						case Parameters.ShearCurr:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.ShearCurr);
							break;
						case Parameters.WaveHeight:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveHeight);
							break;
						case Parameters.WavePeriod:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WavePeriod);
							break;
						case Parameters.WaveDirection:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveDirection);
							break;
						case Parameters.WaveDiss:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveDiss);
							break;
						case Parameters.WaveSxx:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSxx);
							break;
						case Parameters.WaveSyy:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSyy);
							break;
						case Parameters.WaveSxy:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.WaveSxy);
							break;
						case Parameters.Salinity:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Salinity);
							break;
						case Parameters.Temperature:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Temperature);                            
							break;
						case Parameters.BedHeat:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.BedHeat);
							break;
						case Parameters.Evaporation:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Evaporation);
							break;
						case Parameters.Rainfall:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Rainfall);
							break;
						case Parameters.Dye:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.Dye);
							break;
						case Parameters.SFL:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, 1, nCells, l, ref Val, parId == Parameters.SFL);
							break;
						case Parameters.Bed_Toxics:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, m_NTOX, nCells, l, ref Val, parId == Parameters.Bed_Toxics);
							break;
						case Parameters.Toxics:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NTOX, nCells, l, ref Val, parId == Parameters.Toxics);
							break;
						case Parameters.Bed_Top:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Top);
							break;
						case Parameters.Bottom_Elevation:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bottom_Elevation);
							break;
						case Parameters.Bed_Thick:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Thick);
							break;
						case Parameters.Bed_WetDensity:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_WetDensity);
							break;
						case Parameters.Bed_Porosity:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.Bed_Porosity);
							break;
						case Parameters.Bed_MassSed:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, m_NSED, nCells, l, ref Val, parId == Parameters.Bed_MassSed);
							break;
						case Parameters.Bed_FracSed:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, m_NSED, nCells, l, ref Val, parId == Parameters.Bed_FracSed);
							break;
						case Parameters.SED:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NSED, nCells, l, ref Val, parId == Parameters.SED);
							break;
						case Parameters.Bed_MassSnd:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_MassSnd);
							break;
						case Parameters.Bed_FracSnd:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_FracSnd);
							break;
						case Parameters.SND:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, kStart, m_KC, m_NSND, nCells, l, ref Val, parId == Parameters.SND);
							break;
						case Parameters.Bed_LoadX:
						case Parameters.Bed_LoadY:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 2, m_NSND, nCells, l, ref Val, parId == Parameters.Bed_LoadX || parId == Parameters.Bed_LoadY);
                            break;
						case Parameters.IceThickness: // ICETHICK
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.IceThickness);
							break;
						case Parameters.IceTemp:
							GetCellData_083(ref offset, ref m_Stream, ref m_Reader, 0, 1, 1, nCells, l, ref Val, parId == Parameters.IceTemp);
							break;
					}
				}
			}
			return Val;
		}
		public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
		{
			float[][][] Val = null;

			bool isOpened = IsOpened;
			if (!isOpened)
				Open(false);

			// Ensure Correct KC
			if (m_model != null && m_KC != m_model.Grid.KC)
			{
				Console.WriteLine("Warning: Invalid EE_WC file: KC does not match!");
				return null;
			}

			// Files from 8400 on use item-based reads. Older sigma-zone files need a cumulative
			// per-cell walk, because their cells vary in size.
			if (m_ver >= 8400)
			{
				Val = ReadCell_084(parId, timeIdx, cellIdx, true);
			}
			else if (IsSGZ(false))
			{
				Val = ReadDataWC_v08_3_0_SGZCell(parId, timeIdx, cellIdx);
			}
			else
			{
				Val = ReadDataWC_v08_3_0_Cell(parId, timeIdx, cellIdx);
			}

			if (!isOpened)
				Close();

			return Val;
		}
		/// <summary>
		/// Get the Top layers.
		/// </summary>
		/// <param name="timeIdx"></param>
		/// <returns></returns>
		public int[] ReadBedTop(int timeIdx, int[] cellIdx = null)
		{
			int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

			float[][][] Val = ReadData(Parameters.Bed_Top, timeIdx, cellIdx);
			if (Val == null)
				return null;

			// The cached top layers are replaced by an array sized to this request, so later uses
			// see only these cells.
			m_TopLayer = new int[nCells];
			for (int c = 0; c < nCells; c++)
			{
				// These values are for 1 based on the arrays that were created.  Probably not the correct thing to do thought!!!
				m_TopLayer[c] = (int)Val[0][c][0];
			}
			return m_TopLayer;
		}
		#endregion
	}
}
