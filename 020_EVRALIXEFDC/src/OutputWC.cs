/*
 * Reads the EE_WC.OUT snapshot file and exposes its fields per snapshot, cell, class and layer.
 * Open chooses a header reader and a layout scanner from the file's version number. The scanner
 * registers each field with AddParam at a byte offset and settles the per-snapshot block size. For
 * 8400 and later, each field is one span over all cells. Older layouts keep every field of one
 * cell together, so ReadData and ReadCellData dispatch on m_ver to a matching reader; scanners,
 * size helpers and readers must all walk the fields in the same order. Bed mass, bed fraction and
 * top-layer helpers build on ReadData and refresh the shared m_TopLayer array.
 */
using System;
using System.IO;
using System.Data;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using EVRALIX.Common;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    public class OutputWC : Output
	{
		#region Fields

		/// <summary>
		/// Read as a float from the header, or taken from the temperature module's TEMBOCompat in
		/// ScanDataWC_v0100. A positive value adds the TATMT field after TEM; at version 104 only a
		/// negative value does.
		/// </summary>
		protected Double m_TEMBO = 0;
		/// <summary>
		/// Set only by ScanDataWC_v08_3_0 from SedimentModule.IsBedload. When true, GetBlockSizeWC,
		/// GetBuffer and GetCellSizeSGZ add two values per noncohesive class to each cell.
		/// </summary>
		protected bool m_BedLoad = false;
		/// <summary>
		/// Wave flag from the header, or from the hydro module's wave option in ScanDataWC_v0100.
		/// Above 0 adds two wave fields, 3 or more adds three more, and exactly 4 adds another
		/// four.
		/// </summary>
		protected int m_IsWave = 0;
		/// <summary>
		/// Starts at -1 so that, until a header sets it, both the == 0 and the &gt;= 1 tests fail.
		/// With sediment, 1 or more selects BEDELEV over ZBRADJ, and exactly 1 also adds ELBED.
		/// </summary>
		protected int m_IsBedStr = -1;
		/// <summary>
		/// Nonzero adds the BDBHTASM and BDBLTASM fields after SND. Headers leave it unchanged when
		/// m_LSedZLJ is 100, because its slot is then read and dropped.
		/// </summary>
		protected int m_IsBdldBc = 0;
		/// <summary>
		/// A value of 100 has three effects: headers drop the IsBdldBc slot, ScanDataWC_v0109 folds
		/// NSND into NSED, and Open sets NSEDFLUME and copies the grain diameters into the model.
		/// </summary>
		protected int m_LSedZLJ = 0;
		/// <summary>
		/// Above 1 adds EVAPSWELT and EVAPSWEL right after TEM in the newer scanners, through
		/// AddTemperatureExtras.
		/// </summary>
		protected int m_IEVAP = 0;
		/// <summary>
		/// Above 0 adds four LC-wide float fields near the end of each snapshot: WTGWL, WTGWDP,
		/// TGWDP and TGWLD. HasSedimentFreeBedElevation subtracts them as 16 bytes per cell.
		/// </summary>
		protected int m_IsGWIE = 0;
		/// <summary>
		/// A value of 3 or more, together with HasTemperature, adds FRAZ and FRACAS as the last
		/// fields of the newer layouts.
		/// </summary>
		protected int m_IsICE = 0;
		/// <summary>
		/// Holds one int per cell taken from ITNWCSED. ScanDataWC_v08_3_0 fills it from the header,
		/// Open allocates m_LC entries if it is still null, and ReadBedOut and ReadBedTop refresh
		/// it from snapshot data.
		/// </summary>
		protected int[] m_TopLayer;
		#endregion

		#region Constructors
		/// <summary>
		/// Sets defaults that the header readers and scanners later overwrite: an 80-byte header,
		/// the time at offset 0 and fields starting 8 bytes into each snapshot.
		/// </summary>
		public OutputWC(Model model, string fileName = "") : base(model, fileName)
		{
			m_verMax = 11700;
            this.m_model = model;
			this.m_HeaderSize = 80L;
			this.m_TimeOffset = 0;
			this.m_FieldOffset = 8;
			// With no name given, the reader points at EE_WC.OUT in the model's work path; Open
			// tests this stored path before it opens anything.
			if (string.IsNullOrEmpty(fileName))
			{
                this.m_FileName = Path.Combine(this.m_model.WorkPath, "#output\\EE_WC.OUT");
			}

            this.ComputedSGZ = true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Returns the header's IEVAP value. It stays 0 until a header reader that reads it has
		/// run; ScanDataWC_v0100 never sets it.
		/// </summary>
		public int IEVAP
		{
			get
			{
				return this.m_IEVAP;
			}
		}

		/// <summary>
		/// Returns the bedload flag. It stays unchanged when m_LSedZLJ is 100, and ScanDataWC_v0100
		/// copies it from the sediment module's BedloadOption instead of the file.
		/// </summary>
		public int IsBdldBc
		{
		  get
		  {
			return this.m_IsBdldBc;
		  }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the file and, on the first call with isScan true, reads the header and builds the
		/// field table for the version the base class put in m_ver. Later calls after a successful
		/// scan only open the file. Afterwards, a KC or header mismatch with the model grid clears
		/// m_IsScanned.
		/// </summary>
		public override void Open(string fileName, bool isScan = false)
		{
			// If the stored default path is missing, the stored name switches to Bed_Top.Out in
			// the same folder. The open below still uses the fileName argument, and m_FileName is
			// overwritten with it once scanning is done.
			if (!File.Exists(this.m_FileName)) //try this easier file if the other doesn't exist
			{
                this.m_FileName = Path.Combine(this.m_model.WorkPath, @"#output\Bed_Top.Out"); ;
			}
            // A missing file returns here with nothing opened or scanned and no log entry.
            if (!File.Exists(fileName))
            {
                return;
            }
			base.Open(fileName, false);
			// Scanning happens at most once per reader. A failed open, a plain open without
			// isScan, or an earlier successful scan all stop here.
			if (!this.m_IsOpened || !isScan || this.m_IsScanned)
            {
                return;
            }
            // Clears registrations from any earlier scan so that AddParam builds the table from
            // empty.
            this.m_items.Clear();
			// The tests run from the newest threshold down, so each branch covers a range: 11300
			// and up, 10300-11299, 8500-10299 (10.0 header with the 8.4 layout), 8400-8499 and
			// 8300-8399. Version 110 is tested before the >= 109 branch, so 109 and 111-8299 reach
			// ScanDataWC_v0109; m_ver 7300, for example, lands there.
			if (this.m_ver >= 11300)
			{
				// The header reader must run first because it moves the reader past the header and
				// sets the counts and flags the scanner tests. Its result is overwritten, so
				// m_IsScanned reflects the scanner alone.
				this.m_IsScanned = this.Header_v11_3();
				this.m_IsScanned = this.ScanDataWC_v11_3_0(); 
			}
			else if (this.m_ver >= 10300)
			{
				this.m_IsScanned = this.Header_v10_3();
				this.m_IsScanned = this.ScanDataWC_v10_3_0();
			}
			else if (this.m_ver >= 8500)
			{
				this.m_IsScanned = this.Header_v10_0();
				this.m_IsScanned = this.ScanDataWC_v08_4_0();
			}
            else if (this.m_ver >= 8400)
            {
                this.m_IsScanned = this.Header_v8_4_0();
                this.m_IsScanned = this.ScanDataWC_v08_4_0();
            }
            else if (this.m_ver >= 8300)
			{
				// For 8300-8399 the vertical grid option picks the layout: any non-Standard option
				// uses ScanDataWC_v08_3_0, and Standard uses the 1.09 scanner.
				if (this.m_model.Grid.ControlData.GridVertical.Option != EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard)
				{
					this.m_IsScanned = this.ScanDataWC_v08_3_0();
				}
				else
				{
					this.m_IsScanned = this.ScanDataWC_v0109();
				}
			}
			else if (this.m_ver == 110)
			{
				this.m_IsScanned = this.ScanDataWC_v0110();
			}
			else if (this.m_ver >= 109)
			{
				this.m_IsScanned = this.ScanDataWC_v0109();
			}
			else if (this.m_ver >= 100)
			{
				this.m_IsScanned = this.ScanDataWC_v0100();
			}
			else
			{
				// Below version 100 no scanner applies, so the file is closed and m_IsScanned
				// keeps its earlier value.
				LimitedLogger.Log("Can't use pointers with old ASCII formatted files!  Aborting");
				this.Close();
			}
			// With m_LSedZLJ 100 and sediment on in the model, the model is set to NSEDFLUME = 1
			// and each class takes its effective diameter from the header. The loop stops at the
			// smaller of NSED + NSND and the model's class count. For example, NSED 2 and NSND 3
			// with 4 model classes copy four diameters.
			if (this.m_LSedZLJ == 100 && this.m_model.IsSedimentOn)
            {
                this.m_model.SedimentBed.NSEDFLUME = 1;

				if(this.m_SedDia != null)
				{
					for (int i = 0; i < this.m_NSED + this.m_NSND && i < this.m_model.SedimentModule.Classes.Count; i++)
					{
						this.m_model.SedimentModule.Classes[i].EffectiveDiameter = (double)this.m_SedDia[i];
					}
				}
            }

          // Header readers for 8400 and later do not compare KC with the grid, so the check is
          // made here. A mismatch closes the stream and marks the file unscanned; the older
          // scanners make this check while reading.
          if (this.m_ver > 8300 && this.m_model  != null && this.m_KC != this.m_model.Grid.KC)
          {
            LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
            base.Close();
            this.m_IsScanned = false;
          }

          // From here on m_FileName follows the argument, replacing the default or the Bed_Top.Out
          // name chosen above.
          this.m_FileName = fileName;
          // The file name is passed to HeaderMatchesGrid as a label. A mismatch leaves the stream
          // open but sets m_IsScanned to false.
          if (this.m_IsScanned && !this.HeaderMatchesGrid("EE_WC.OUT"))
           {
             this.m_IsScanned = false;
           }

          // Ensures m_TopLayer exists with m_LC entries when no scanner filled it, so ReadBedOut
          // can index it; if m_LC is still 0 the array is empty.
          this.m_TopLayer = this.m_TopLayer ?? new int[this.m_LC];
		}

		/// <summary>
		/// Reads the 11.3 header in fixed order, each value a 4-byte int unless noted. The order
		/// must match the file exactly, since one skipped read shifts every later value. It differs
		/// from Header_v10_3 only by an NSED2 value after NTOX, which ScanDataWC_v11_3_0 uses to
		/// size SED. It returns true when it completes; a short file makes the reader throw
		/// instead.
		/// </summary>
		public bool Header_v11_3()
		{
			//////////////////////////////////////////////////////////////////////
			// 11.3 Level Sed and Toxics 

			this.m_HeaderSize = this.m_Reader.ReadInt32();
			// The byte size of one snapshot as stored in the file; CheckBlockSize later compares
			// it with the fields the scanner recognises.
			this.m_BlockSize = this.m_Reader.ReadInt32();
			this.m_IGRIDV = this.m_Reader.ReadInt32();

			this.m_Cell3D = this.m_Reader.ReadInt32();
			this.m_IC = this.m_Reader.ReadInt32();
			this.m_JC = this.m_Reader.ReadInt32();
			this.m_KC = this.m_Reader.ReadInt32();
			this.m_KB = this.m_Reader.ReadInt32();
			this.m_LC = this.m_Reader.ReadInt32();
			// Seven transport flags, one int each, stored in m_IsTran in file order.
			for (int i = 0; i < 7; i++)
			{
				this.m_IsTran[i] = this.m_Reader.ReadInt32();
			}
			this.m_NDYE = this.m_Reader.ReadInt32();

			this.m_NSED = this.m_Reader.ReadInt32();
			this.m_NSND = this.m_Reader.ReadInt32();
			this.m_NTOX = this.m_Reader.ReadInt32();
			this.m_NSED2 = this.m_Reader.ReadInt32();
            
			this.m_IsWave = this.m_Reader.ReadInt32();
			this.m_IsBedStr = this.m_Reader.ReadInt32();
			this.m_LSedZLJ = this.m_Reader.ReadInt32();
			// The slot after LSedZLJ is always read so that later values stay aligned. With
			// LSedZLJ 100 its value is dropped and m_IsBdldBc keeps what it held.
			if (this.m_LSedZLJ == 100)
			{
				this.m_Reader.ReadInt32();
			}
			else
			{
				this.m_IsBdldBc = this.m_Reader.ReadInt32();
			}
			// Stored as a 4-byte float and widened to double.
			this.m_TEMBO = (double)this.m_Reader.ReadSingle();
            this.m_IEVAP = this.m_Reader.ReadInt32();
            this.m_IsGWIE = this.m_Reader.ReadInt32();
            this.m_IsICE = this.m_Reader.ReadInt32();

			// One float diameter per class, cohesive classes first. Entries at index NSED and
			// above are multiplied by 1,000,000: with NSED 2 and NSND 1, only the third value is
			// scaled, so 0.0002 becomes 200.
			int numSeds = this.m_NSED + this.m_NSND;
			m_SedDia = new float[numSeds];

			for (int i = 0; i < numSeds; i++)
			{
				m_SedDia[i] = this.m_Reader.ReadSingle();
				if (i >= this.m_NSED)
				{
					m_SedDia[i] = m_SedDia[i] * 1000000;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the same sequence as Header_v11_3 but without the NSED2 value, so SED in the 10.3
		/// layout is sized by NSED.
		/// </summary>
		public bool Header_v10_3()
		{
			//////////////////////////////////////////////////////////////////////
			// 10.3 Level Sed and Toxics 

			this.m_HeaderSize = this.m_Reader.ReadInt32();
			this.m_BlockSize = this.m_Reader.ReadInt32();
			this.m_IGRIDV = this.m_Reader.ReadInt32();

			this.m_Cell3D = this.m_Reader.ReadInt32();
			this.m_IC = this.m_Reader.ReadInt32();
			this.m_JC = this.m_Reader.ReadInt32();
			this.m_KC = this.m_Reader.ReadInt32();
			this.m_KB = this.m_Reader.ReadInt32();
			this.m_LC = this.m_Reader.ReadInt32();
			for (int i = 0; i < 7; i++)
			{
				this.m_IsTran[i] = this.m_Reader.ReadInt32();
			}

			// NDYE is the class count that ScanDataWC_v10_3_0 multiplies by m_Cell3D to size the
			// DYE span.
			this.m_NDYE = this.m_Reader.ReadInt32();

			this.m_NSED = this.m_Reader.ReadInt32();
			this.m_NSND = this.m_Reader.ReadInt32();
			this.m_NTOX = this.m_Reader.ReadInt32();

			this.m_IsWave = this.m_Reader.ReadInt32();
			this.m_IsBedStr = this.m_Reader.ReadInt32();
			this.m_LSedZLJ = this.m_Reader.ReadInt32();
			if (this.m_LSedZLJ == 100)
			{
				this.m_Reader.ReadInt32();
			}
			else
			{
				this.m_IsBdldBc = this.m_Reader.ReadInt32();
			}
			this.m_TEMBO = (double)this.m_Reader.ReadSingle();
			this.m_IEVAP = this.m_Reader.ReadInt32();
			this.m_IsGWIE = this.m_Reader.ReadInt32();
			this.m_IsICE = this.m_Reader.ReadInt32();

			// Diameters are scaled as in the 11.3 header: only the tail from index NSED onward is
			// multiplied by 1,000,000.
			int numSeds = this.m_NSED + this.m_NSND;
			m_SedDia = new float[numSeds];

			for (int i = 0; i < numSeds; i++)
			{
				m_SedDia[i] = this.m_Reader.ReadSingle();
				if (i >= this.m_NSED)
				{
					m_SedDia[i] = m_SedDia[i] * 1000000;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the same sequence as Header_v10_3. Open uses it for versions 8500-10299, whose
		/// snapshot layout is then scanned by ScanDataWC_v08_4_0.
		/// </summary>
		public bool Header_v10_0()
		{
			//////////////////////////////////////////////////////////////////////
			// 10.0 Level Sed and Toxics 

			this.m_HeaderSize = this.m_Reader.ReadInt32();
			this.m_BlockSize = this.m_Reader.ReadInt32();
			this.m_IGRIDV = this.m_Reader.ReadInt32();

			this.m_Cell3D = this.m_Reader.ReadInt32();
			this.m_IC = this.m_Reader.ReadInt32();
			this.m_JC = this.m_Reader.ReadInt32();
			this.m_KC = this.m_Reader.ReadInt32();
			this.m_KB = this.m_Reader.ReadInt32();
			this.m_LC = this.m_Reader.ReadInt32();
			for (int i = 0; i < 7; i++)
			{
				this.m_IsTran[i] = this.m_Reader.ReadInt32();
			}
			this.m_NDYE = this.m_Reader.ReadInt32();

			this.m_NSED = this.m_Reader.ReadInt32();
			this.m_NSND = this.m_Reader.ReadInt32();
			this.m_NTOX = this.m_Reader.ReadInt32();

			this.m_IsWave = this.m_Reader.ReadInt32();
			this.m_IsBedStr = this.m_Reader.ReadInt32();
			this.m_LSedZLJ = this.m_Reader.ReadInt32();
			if (this.m_LSedZLJ == 100)
			{
				this.m_Reader.ReadInt32();
			}
			else
			{
				this.m_IsBdldBc = this.m_Reader.ReadInt32();
			}
			this.m_TEMBO = (double)this.m_Reader.ReadSingle();
			this.m_IEVAP = this.m_Reader.ReadInt32();
			this.m_IsGWIE = this.m_Reader.ReadInt32();
			this.m_IsICE = this.m_Reader.ReadInt32();

			int numSeds = this.m_NSED + this.m_NSND;
			m_SedDia = new float[numSeds];

			for (int i = 0; i < numSeds; i++)
			{
				m_SedDia[i] = this.m_Reader.ReadSingle();
				if (i >= this.m_NSED)
				{
					m_SedDia[i] = m_SedDia[i] * 1000000;
				}
			}
			return true;
		}

        /// <summary>
        /// Reads the 8.4 header, the same as the 10.x headers except that no NDYE value follows the
        /// transport flags. m_NDYE therefore keeps whatever value it already had.
        /// </summary>
        public bool Header_v8_4_0()
        {
            //////////////////////////////////////////////////////////////////////
            // 8.4 SGZ wc Header

            this.m_HeaderSize = this.m_Reader.ReadInt32();
            this.m_BlockSize = this.m_Reader.ReadInt32();
            this.m_IGRIDV = this.m_Reader.ReadInt32();

            this.m_Cell3D = this.m_Reader.ReadInt32();
            this.m_IC = this.m_Reader.ReadInt32();
            this.m_JC = this.m_Reader.ReadInt32();
            this.m_KC = this.m_Reader.ReadInt32();
            this.m_KB = this.m_Reader.ReadInt32();
            this.m_LC = this.m_Reader.ReadInt32();
            for (int i = 0; i < 7; i++)
            {
                this.m_IsTran[i] = this.m_Reader.ReadInt32();
            }

            // NSED follows the transport flags directly here; reading an NDYE slot would shift
            // every later value by four bytes.
            this.m_NSED = this.m_Reader.ReadInt32();
            this.m_NSND = this.m_Reader.ReadInt32();
            this.m_NTOX = this.m_Reader.ReadInt32();

            this.m_IsWave = this.m_Reader.ReadInt32();
            this.m_IsBedStr = this.m_Reader.ReadInt32();
            this.m_LSedZLJ = this.m_Reader.ReadInt32();
            if (this.m_LSedZLJ == 100)
            {
                this.m_Reader.ReadInt32();
            }
            else
            {
                this.m_IsBdldBc = this.m_Reader.ReadInt32();
            }
            this.m_TEMBO = (double)this.m_Reader.ReadSingle();
            this.m_IEVAP = this.m_Reader.ReadInt32();
            this.m_IsGWIE = this.m_Reader.ReadInt32();
            this.m_IsICE = this.m_Reader.ReadInt32();

            int numSeds = this.m_NSED + this.m_NSND;
            m_SedDia = new float[numSeds];

            for (int i = 0; i < numSeds; i++)
            {
                m_SedDia[i] = this.m_Reader.ReadSingle();
                if (i >= this.m_NSED)
                {
                    m_SedDia[i] = m_SedDia[i] * 1000000;
                }
            }
            return true;
        }

		/// <summary>
		/// Builds the field table for the 10.3 layout, in which each field is one contiguous span
		/// over all cells. LC-wide fields hold m_LC values, layered fields hold m_Cell3D values,
		/// and class fields repeat that span per class. pos is the running byte offset inside a
		/// snapshot's field area: each AddParam registers a field there and returns the offset
		/// after it. Registration order must match the file's order, and CheckBlockSize reports any
		/// disagreement with the header's block size.
		/// </summary>
		public bool ScanDataWC_v10_3_0()
		{
			// Each snapshot begins with an 8-byte double time, so field offsets start after it.
			this.m_TimeIsDouble = true;
			this.m_TimeOffset = 0;
			this.m_FieldOffset = 8;

		  int numSeds = this.m_NSED + this.m_NSND;
		  int pos = 0;

		  // ITNWCSED comes first and holds one 4-byte int per cell.
		  if (this.HasSediment)
		  {
			pos = AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), m_LC, pos);
		  }

		  // Picks the bed level field or fields. With sediment and IsBedStr >= 1, a nonzero
		  // LSedZLJ gives ZBRADJ; otherwise BEDELEV is used, plus ELBED when IsBedStr is exactly
		  // 1. Without sediment, or with IsBedStr below 1, the file holds ZBRADJ.
		  if (HasSediment && m_IsBedStr >= 1)
		  {
			if (this.m_LSedZLJ != 0)
			{
				pos = AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), m_LC, pos);  
			}
			else
			{
				pos = AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), m_LC, pos);
			 
				if (this.m_IsBedStr == 1)
				{
					pos = AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				}
			}
		  }
		  else
		  {
			 pos = AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), m_LC, pos);
		  }

		  if (m_IsWave > 0)
		  {
			pos = AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
			if (m_IsWave >= 3)
			{
			  pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), m_LC, pos);
			  pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), m_LC, pos);
			  pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), m_LC, pos);
			  if (m_IsWave == 4)
			  {
				pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), m_LC, pos);
			  }
			}
		  }

		  if (HasSalinity)
		  {
			 // Layered spans are sized by m_Cell3D from the header rather than by m_LC times m_KC.
			 pos = AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
		  }

		  if (this.HasTemperature)
		  {
			pos = AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
			pos = AddTemperatureExtras(pos);
		  }

		  if (HasDye)
		  {
			// DYE holds m_NDYE classes, each a span of m_Cell3D floats.
			pos = AddParam(Parameters.DYE, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, pos);
		  }

		  if (HasShellfish)
		  {
			pos = AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
		  }

		  if (HasToxics)
		  {
			// TOXB holds one LC-wide span per toxic, and TOX one m_Cell3D span per toxic.
			pos = AddParam(Parameters.TOXB, NTOX, 1, 1, 0, typeof(float), NTOX * m_LC, pos);
			pos = AddParam(Parameters.TOX, NTOX, m_KC, 1, 0, typeof(float), NTOX * m_Cell3D, pos);
		  }

		  if (HasSediment)
		  {
			pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
			// MBOT's return value is not assigned, so pos does not move and MBOT is registered at
			// the same offset as the next field (SEDB, SNDB or FRTBED).
			AddParam(Parameters.MBOT, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

			if (HasCohesive)
			{
			   pos = AddParam(Parameters.SEDB, NSED, 1, 1, 0, typeof(float), NSED * m_LC, pos);
			}
			if (HasNoncohesive)
			{
			   pos = AddParam(Parameters.SNDB, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
			}

			// FRTBED spans every class, NSED + NSND spans of m_LC floats.
			pos = AddParam(Parameters.FRTBED, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

			if (HasCohesive)
			{
				pos = AddParam(Parameters.SED, NSED, m_KC, 1, 0, typeof(float), NSED * m_Cell3D, pos);
			}
			if (HasNoncohesive)
			{
				pos = AddParam(Parameters.SND, NSND, m_KC, 1, 0, typeof(float), NSND * m_Cell3D, pos);
				// The bedload pair appears only when both the IsBdldBc flag and NSND are positive.
				if (this.m_IsBdldBc > 0 && NSND > 0)
				{
				  pos = AddParam(Parameters.BDBHTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
				  pos = AddParam(Parameters.BDBLTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
				}
			}
		  }
		  else
		  {
			// Without sediment the file may still hold one HBED span; HasSedimentFreeBedElevation
			// decides from the bytes left over in the block.
			if (HasSedimentFreeBedElevation(pos))
			{
				pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}
		  }

		  // Groundwater and then ice come last. HasSedimentFreeBedElevation relies on this order
		  // because it subtracts their sizes from the end of the block.
		  if (m_IsGWIE > 0)
		  {
			pos = AddParam(Parameters.WTGWL, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.TGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
			pos = AddParam(Parameters.TGWLD, 1, 1, 1, 0, typeof(float), m_LC, pos);
		  }

		  if (this.HasTemperature && this.m_IsICE >= 3)
		  {
			pos  = AddParam(Parameters.FRAZ, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
			pos  = AddParam(Parameters.FRACAS, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
		  }

		  // Reconciles the recognised size with the header's block size before m_FieldSize is
		  // derived from m_BlockSize.
		  CheckBlockSize(pos);
		  // The field area is the block minus the time prefix; for example, a 4008-byte block
		  // gives 4000 bytes of fields.
		  m_FieldSize = m_BlockSize - m_FieldOffset;

		  return true;
		}

		/// <summary>
		/// Registers the optional fields that follow TEM in the newer layouts and returns the
		/// advanced offset, so callers must call it right after TEM. Example: TEMBO 1.5 and IEVAP 2
		/// with m_LC 100 add TATMT, EVAPSWELT and EVAPSWEL, moving pos by 3 * 100 * 4 = 1200 bytes.
		/// </summary>
		private int AddTemperatureExtras(int pos)
		{
			if (m_TEMBO > 0)
			{
				pos = AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			if (m_IEVAP > 1)
			{
				pos = AddParam(Parameters.EVAPSWELT, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.EVAPSWEL, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			return pos;
		}

		/// <summary>
		/// Decides whether a file without sediment carries an HBED span, and is called where HBED
		/// would start. From the header's block size it subtracts the time prefix, everything
		/// registered so far, and the trailing groundwater (four LC-wide floats) and ice (two)
		/// fields. Exactly one LC-wide float span left means HBED is present and nothing left means
		/// it is absent. Any other remainder defers to the model's TimeVaryingFields.Bathymetric
		/// setting.
		/// </summary>
		private bool HasSedimentFreeBedElevation(int pos)
		{
			// Example: m_LC 100, block 6008, offset 8, pos 4000 and groundwater on give 6008 - 8 -
			// 4000 - 1600 = 400, which equals 100 * 4, so the method returns true. The 4L keeps
			// the arithmetic in long.
			long bedLayerSize = m_LC * 4L;
			long extraLayerSize = (m_IsGWIE > 0 ? bedLayerSize * 4 : 0) +
				(this.HasTemperature && this.m_IsICE >= 3 ? bedLayerSize * 2 : 0);
			long unreadBytes = m_BlockSize - m_FieldOffset - pos - extraLayerSize;
			if (unreadBytes == bedLayerSize)
			{
				return true;
			}

			if (unreadBytes == 0)
			{
				return false;
			}

			return this.m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric > 0;
		}

		/// <summary>
		/// Compares the byte total implied by the registered fields with the header's block size. A
		/// header value of 0 or less is replaced by the recognised size, and later offsets use it.
		/// A mismatch is only logged and kept in ErrorMessage; m_BlockSize keeps the header value,
		/// so snapshots are still located by the file's own size. Example: offset 8 and pos 4000
		/// against a 4008-byte header block pass without a message.
		/// </summary>
		private void CheckBlockSize(int pos)
		{
			long recognisedSize = m_FieldOffset + pos;
			if (m_BlockSize <= 0)
			{
				m_BlockSize = recognisedSize;
				return;
			}

			if (recognisedSize != m_BlockSize)
			{
				ErrorMessage = String.Format(
					"Warning: EE_WC.OUT ({0}) holds {1} bytes per snapshot but the fields recognised from its header account for {2}; values after the first unrecognised field may be wrong.",
					m_FileName, m_BlockSize, recognisedSize);
				LimitedLogger.Log(ErrorMessage);
			}
		}

		// 11.3 Sed and WC
		public bool ScanDataWC_v11_3_0()
		{
			// Uses the same span layout and branch order as ScanDataWC_v10_3_0. The one difference
			// is that SED is sized by NSED2 from the 11.3 header, so its class count can differ
			// from the NSED used by SEDB and the NSED + NSND used by FRTBED.
			this.m_TimeIsDouble = true;
			this.m_TimeOffset = 0;
			this.m_FieldOffset = 8;

			int numSeds = this.m_NSED + this.m_NSND;
			int pos = 0;

			if (this.HasSediment)
			{
				pos = AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), m_LC, pos);
			}

			if (this.HasSediment && this.m_IsBedStr >= 1)
			{
				if (this.m_LSedZLJ != 0)
				{
					pos = AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), m_LC, pos);
				}
				else
				{
					pos = AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), m_LC, pos);

					if (this.m_IsBedStr == 1)
					{
						pos = AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
					}
				}
			}
			else
			{
				pos = AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			if (m_IsWave > 0)
			{
				pos = AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
				if (m_IsWave >= 3)
				{
					pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), m_LC, pos);
					pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), m_LC, pos);
					pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), m_LC, pos);
					if (m_IsWave == 4)
					{
						pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), m_LC, pos);
					}
				}
			}

			if (this.HasSalinity)
			{
				pos = AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
			}

			if (this.HasTemperature)
			{
				pos = AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
				pos = AddTemperatureExtras(pos);
			}

			if (this.HasDye)
			{
				pos = AddParam(Parameters.DYE, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, pos);
			}

			if (this.HasShellfish)
			{
				pos = AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
			}

			if (this.HasToxics)
			{
				pos = AddParam(Parameters.TOXB, NTOX, 1, 1, 0, typeof(float), NTOX * m_LC, pos);
				pos = AddParam(Parameters.TOX, NTOX, m_KC, 1, 0, typeof(float), NTOX * m_Cell3D, pos);
			}

			if (this.HasSediment)
			{
				pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				// As in the 10.3 layout, MBOT does not advance pos and shares its offset with the
				// next field registered.
				AddParam(Parameters.MBOT, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

				if (this.HasCohesive)
				{
					pos = AddParam(Parameters.SEDB, NSED, 1, 1, 0, typeof(float), NSED * m_LC, pos);
				}
				if (this.HasNoncohesive)
				{
					pos = AddParam(Parameters.SNDB, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
				}

				pos = AddParam(Parameters.FRTBED, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

				if (this.HasCohesive)
				{
					// NSED2 sets both the class count and the span length; for example, NSED2 2
					// with m_Cell3D 500 registers 1000 floats.
					pos = AddParam(Parameters.SED, NSED2, m_KC, 1, 0, typeof(float), NSED2 * m_Cell3D, pos);
				}
				if (this.HasNoncohesive)
				{
					pos = AddParam(Parameters.SND, NSND, m_KC, 1, 0, typeof(float), NSND * m_Cell3D, pos);
					if (this.m_IsBdldBc > 0 && NSND > 0)
					{
						pos = AddParam(Parameters.BDBHTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
						pos = AddParam(Parameters.BDBLTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
					}
				}
			}
			else
			{
				// Uses the same leftover-byte test as the 10.3 layout, so the groundwater and ice
				// fields below must stay last.
				if (HasSedimentFreeBedElevation(pos))
				{
					pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				}
			}

			if (this.m_IsGWIE > 0)
			{
				pos = AddParam(Parameters.WTGWL, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.TGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.TGWLD, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			if (this.HasTemperature && this.m_IsICE >= 3)
			{
				pos = AddParam(Parameters.FRAZ, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
				pos = AddParam(Parameters.FRACAS, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
			}

			CheckBlockSize(pos);
			m_FieldSize = m_BlockSize - m_FieldOffset;
			return true;
		}

		/// <summary>
		/// Builds the field table for versions 8400-10299, used after both the 8.4 and the 10.0
		/// header. It matches the 10.3 layout except for the bed level choice, described at that
		/// branch.
		/// </summary>
		public bool ScanDataWC_v08_4_0()
		{
			this.m_TimeIsDouble = true;
			this.m_TimeOffset = 0;
			this.m_FieldOffset = 8;

			int numSeds = this.m_NSED + this.m_NSND;
			int pos = 0;

			if (this.HasSediment)
			{
				pos = AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), m_LC, pos);
			}

			// With sediment and IsBedStr >= 1 this layout always registers BEDELEV (plus ELBED
			// when IsBedStr is 1); there is no LSedZLJ test switching to ZBRADJ.
			if (this.HasSediment && this.m_IsBedStr >= 1)
			{
				pos = AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), m_LC, pos);

				if (this.m_IsBedStr == 1)
				{
					pos = AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				}
			}
			else
			{
				pos = AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			if (m_IsWave > 0)
			{
				pos = AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), m_LC, pos);
				if (m_IsWave >= 3)
				{
					pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), m_LC, pos);
					pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), m_LC, pos);
					pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), m_LC, pos);
					if (m_IsWave == 4)
					{
						pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), m_LC, pos);
						pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), m_LC, pos);
					}
				}
			}

			if (this.HasSalinity)
			{
				pos = AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
			}

			if (this.HasTemperature)
			{
				pos = AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
				pos = AddTemperatureExtras(pos);
			}

			if (this.HasDye)
			{
				// For 8.4 files m_NDYE is not read by the header, so this span is sized by the
				// value m_NDYE already held.
				pos = AddParam(Parameters.DYE, m_NDYE, m_KC, 1, 0, typeof(float), m_NDYE * m_Cell3D, pos);
			}

			if (this.HasShellfish)
			{
				pos = AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), m_Cell3D, pos);
			}

			if (this.HasToxics)
			{
				pos = AddParam(Parameters.TOXB, NTOX, 1, 1, 0, typeof(float), NTOX * m_LC, pos);
				pos = AddParam(Parameters.TOX, NTOX, m_KC, 1, 0, typeof(float), NTOX * m_Cell3D, pos);
			}

			if (this.HasSediment)
			{
				pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				AddParam(Parameters.MBOT, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

				if (this.HasCohesive)
				{
					pos = AddParam(Parameters.SEDB, NSED, 1, 1, 0, typeof(float), NSED * m_LC, pos);
				}
				if (this.HasNoncohesive)
				{
					pos = AddParam(Parameters.SNDB, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
				}

				pos = AddParam(Parameters.FRTBED, numSeds, 1, 1, 0, typeof(float), numSeds * m_LC, pos);

				if (this.HasCohesive)
				{
					pos = AddParam(Parameters.SED, NSED, m_KC, 1, 0, typeof(float), NSED * m_Cell3D, pos);
				}
				if (this.HasNoncohesive)
				{
					pos = AddParam(Parameters.SND, NSND, m_KC, 1, 0, typeof(float), NSND * m_Cell3D, pos);
					
					if (this.m_IsBdldBc > 0 && NSND > 0)
					{
						pos = AddParam(Parameters.BDBHTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
						pos = AddParam(Parameters.BDBLTASM, NSND, 1, 1, 0, typeof(float), NSND * m_LC, pos);
					}
				}
			}
			else
			{
				if (HasSedimentFreeBedElevation(pos))
				{
					pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), m_LC, pos);
				}
			}

			if (this.m_IsGWIE > 0)
			{
				pos = AddParam(Parameters.WTGWL, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.TGWDP, 1, 1, 1, 0, typeof(float), m_LC, pos);
				pos = AddParam(Parameters.TGWLD, 1, 1, 1, 0, typeof(float), m_LC, pos);
			}

			if (this.HasTemperature && this.m_IsICE >= 3)
			{
				pos = AddParam(Parameters.FRAZ, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
				pos = AddParam(Parameters.FRACAS, 1, 1, 1, 0, typeof(float), this.m_LC, pos);
			}

			CheckBlockSize(pos);
			m_FieldSize = m_BlockSize - m_FieldOffset;
			return true;
		}

        /// <summary>
        /// Reads the 8.3 header itself and builds a cell-major layout, in which each cell's record
        /// holds all its fields in order. Counts here are per cell: 1 for single-value fields and
        /// m_KC for layered ones, so pos ends as the byte size of one record. The header is checked
        /// against the model grid and constituent switches while it is read; any mismatch closes
        /// the stream and returns false. The snapshot size then comes from model settings through
        /// GetBlockSizeWC.
        /// </summary>
        public bool ScanDataWC_v08_3_0()
		{
			// The first int is the header's byte length; it becomes m_HeaderSize after the rest is
			// read, so snapshot data starts right after it.
			long nextOffset = this.m_Reader.ReadInt32(); //Size
			this.m_KC = this.m_Reader.ReadInt32();
			if (this.m_model != null && this.m_KC != this.m_model.Grid.KC)
			{
				LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
				base.Close();
				return false;
			}
			this.m_KB = this.m_Reader.ReadInt32();
			this.m_LC = this.m_Reader.ReadInt32();
			// Each transport flag must equal the matching constituent's IsActive as 1 or 0.
			// Constituents are looked up from 1, so flag i is paired with GetConstituentControl(i
			// + 1).
			for (int i = 0; i < 7; i++)
			{
				this.m_IsTran[i] = this.m_Reader.ReadInt32();
				dynamic constituentControl = m_model.GetConstituentControl(i + 1);
				if (m_model != null && constituentControl != null && (constituentControl.IsActive ? 1 : 0) != m_IsTran[i])
				{
					LimitedLogger.Log("Invalid EE_WC file!  Parameter " + i.ToString() + " activated do not match!");
					base.Close();
					return false;
				}
			}
			this.m_NSED = this.m_Reader.ReadInt32();
			this.m_NSND = this.m_Reader.ReadInt32();
			this.m_NTOX = this.m_Reader.ReadInt32();
			this.m_IsWave = this.m_Reader.ReadInt32();
			this.m_IsBedStr = this.m_Reader.ReadInt32();
			// LSedZLJ is kept in a local variable here; this scanner does not update m_LSedZLJ.
			long LSEDZLJ = this.m_Reader.ReadInt32();
			int numSeds = this.m_NSED + this.m_NSND;
			if (LSEDZLJ == 100L)
			{
				this.m_Reader.ReadInt32();
			}
			else
			{
				this.m_IsBdldBc = this.m_Reader.ReadInt32();
			}
			this.m_TEMBO = (double)this.m_Reader.ReadSingle();
			// Cohesive diameters are stored as read, and noncohesive ones are scaled by 1,000,000.
			this.m_SedDia = new float[this.NSED + this.NSND];
			for (int i = 0; i < this.NSED; i++)
			{
				this.m_SedDia[i] = this.m_Reader.ReadSingle();
			}
			for (int i = 0; i < this.NSND; i++)
			{
				this.m_SedDia[i + this.NSED] = this.m_Reader.ReadSingle();
				this.m_SedDia[i + this.NSED] = this.m_SedDia[i + this.NSED] * 1000000f;
			}
			// Fields sit 8 bytes into each snapshot, after a double time.
			this.m_HeaderSize = nextOffset;
			this.m_FieldOffset = 8;
			this.m_TimeIsDouble = true;
			// With sediment the header ends with one int per cell for m_TopLayer; reading them
			// also moves the reader to the end of the header.
			if (this.HasSediment)
			{
				SedimentModule module = this.m_model.SedimentModule;
				this.m_TopLayer = new int[this.m_LC];
				for (int i = 0; i < this.m_LC; i++)
				{
					this.m_TopLayer[i] = this.m_Reader.ReadInt32();
				}
			}
			int pos2, pos = 0;


			 pos2 = this.TotalCells3D(LC);

			pos = 0;
			// BEDELEV and ELBED are registered only with IsBedStr 1, NSEDFLUME 0 in the model, and
			// sediment on. In every other case the record starts with a single ZBRADJ value.
			if (m_IsBedStr == 1 && m_model.SedimentBed.NSEDFLUME == 0 && HasSediment)
			{
				pos = this.AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = this.AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), 1, pos);
			}
			else
			{
				pos = this.AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), 1, pos);  //ZB/HBED
			}

			if (this.m_IsWave >= 1)
			{
				pos = this.AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = this.AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), 1, pos);
				if(this.m_IsWave >= 3)
				{
					pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), 1, pos);
					pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), 1, pos);
					pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), 1, pos);
					if (m_IsWave == 4)
                    {
						pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), 1, pos);
						pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), 1, pos);
						pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), 1, pos);
						pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), 1, pos);
					}
				}
			}

			if (this.HasSalinity)
			{
				// Layered fields hold m_KC floats per cell in this layout, so SAL adds m_KC * 4
				// bytes to the record size.
				pos = AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos);
			}

			if (this.HasTemperature)
			{
				pos = AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos);
				if (m_TEMBO > 0)
				{                                                       
					pos = AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), 1, pos);
				}
			}

			if (this.HasDye)
			{
				pos = this.AddParam(Parameters.DYE,1, m_KC, 1, 0, typeof(float), this.m_KC, pos);
			}

			if (this.HasShellfish)
			{
				pos = this.AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos);
			}

			if (HasToxics)
			{
				pos = AddParam(Parameters.TOXB, NTOX, 1, 1, 0, typeof(float), NTOX, pos); 
				pos = AddParam(Parameters.TOX, NTOX, m_KC, 1, 0, typeof(float), NTOX * m_KC, pos); 
			}

			if (this.HasSediment)
			{
				pos = AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), 1, pos); 
				pos = AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), 1, pos);

				// SEDB and EFRSEDB are registered at the same pos with arguments 2 and 0 or 1. pos
				// is then advanced by hand over both, 2 * NSED * 4 bytes, which is 16 bytes for
				// NSED 2.
				if (HasCohesive)
				{
					this.AddParam(Parameters.SEDB, this.m_NSED, 1, 2, 0, typeof(float), this.m_NTOX, pos);
					this.AddParam(Parameters.EFRSEDB, this.m_NSED, 1, 2, 1, typeof(float), this.m_NTOX, pos);
					pos = pos + 2 * this.m_NSED * 4;

					pos = AddParam(Parameters.SED, NSED, m_KC, 1, 0, typeof(float), NSED * m_KC, pos); 
				}

				if (HasNoncohesive)
				{
					this.AddParam(Parameters.SNDB, this.m_NSND, 1, 2, 0, typeof(float), this.m_NSND, pos);
					this.AddParam(Parameters.EFRSNDB, this.m_NSND, 1, 2, 1, typeof(float), this.m_NSND, pos);
					pos = pos + 2 * this.m_NSND * 4;
				
					pos = AddParam(Parameters.SND, NSND, m_KC, 1, 0, typeof(float), NSND * m_KC, pos); 
                    if (this.m_IsBdldBc > 0)
                    {
                        this.AddParam(Parameters.BDBHTASM, this.m_NSND, 1, 2, 0, typeof(float), this.m_NSND, pos);
                        this.AddParam(Parameters.BDBLTASM, this.m_NSND, 1, 2, 1, typeof(float), this.m_NSND, pos);
                        pos = AddParam(Parameters.BDBDKTHAV, NSND, 2, 1, 0, typeof(float), NSND * 2, pos);
                    }
                }

				// The four class fields MBOT to PORBED are registered at the final pos without
				// advancing it, so they share one offset and add nothing to m_CellSize.
				this.AddParam(Parameters.MBOT, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
				this.AddParam(Parameters.FRTBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
				this.AddParam(Parameters.FRSBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
				this.AddParam(Parameters.PORBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
            }

            // m_BedLoad is refreshed from the model here, before GetBlockSizeWC reads it below.
            this.m_BedLoad = this.m_model.SedimentModule.IsBedload;

            // Groundwater and ice follow the model's modules rather than header values, and ice
            // also needs version 7300 or later.
            if(this.m_model.GroundwaterModule != null && this.m_model.GroundwaterModule.ISGWIE > 0)
            {
                pos = AddParam(Parameters.WTGWL, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = AddParam(Parameters.TGWDP, 1, 1, 1, 0, typeof(float), 1, pos);
				pos = AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), 1, pos);
            }
            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                pos = this.AddParam(Parameters.FRAZ, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.FRACAS, 1, 1, 1, 0, typeof(float), 1, pos);
            }

            // pos is now the byte size of one cell record.
            this.m_CellSize = pos;

            // With sediment, each cell also counts 4 bytes for the LC-wide ITNWCSED block that
            // ReadDataWC_v08_3_0 reads before the records. For example, 100 cells of 60 bytes give
            // 100 * 64 = 6400.
            this.m_FieldSize = (this.HasSediment ? (m_LC * (this.m_CellSize + 4)):(m_LC * this.m_CellSize));
            // The block size is computed from model settings and already includes the 8 bytes
            // GetBlockSizeWC starts from.
            this.m_BlockSize = GetBlockSizeWC(false, this.m_TEMBO);

            return true;
		}

		/// <summary>
		/// Computes the byte size of one snapshot from module settings, the file version and the
		/// header's counts, adding each optional field group in file order. With IsSGZ true,
		/// layered groups are summed per cell as KC - KL + 1 floats instead of KC. bedTemp takes
		/// TEMBO's place for the TATMT test. Example: m_LC 10, KC 3, version 7300, only salinity,
		/// no SGZ, no sediment, waves or other fields: 8 + 40 = 48, unchanged by -4 and +4, plus 10
		/// * 4 * 3 = 120, giving 168 bytes.
		/// </summary>
		public long GetBlockSizeWC(bool forceFormat, double bedTemp)
        {
            Int64 blockSize = 0;
			// Starts from 8 bytes plus one float per cell, or two floats per cell when sediment
			// runs with IsBedStr 1 and NSEDFLUME 0. Version 110 without sediment reserves 12 bytes
			// per cell.
			if (HasSediment)
			{
				if(this.m_model.SedimentModule.ControlData.SedOrg.IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0)
				{
					blockSize = 8 + (m_LC * 8);
				}
				else
				{
					blockSize = 8 + (m_LC * 4);
				}
			}
			else
			{
                if (m_ver == 110)
                {
                    blockSize = 8;
                    blockSize += (m_LC * 4);
                    blockSize += (m_LC * 8);
                }
                else
                {
                    blockSize = 8 + (m_LC * 4);
                }
			}

            // From 7202 the prefix shrinks by 4 and from 7300 it grows back, so 7202-7299 are 4
            // bytes smaller and 7300 on nets zero.
            if (m_ver >= 7202)
            {
                blockSize = blockSize - 4;
            }
            if (m_ver >= 7300)
            {
                blockSize = blockSize + 4;
            }

            // Waves count only above version 105. TWAVE needs above 107, the next three fields
            // need option 3 or more, and the last four need option 4 with version above 107.
            if (this.m_model.HydroModule.ControlData.Waves.Option > 0 && this.m_ver > 105)
            {
                blockSize = blockSize + (m_LC * 4); //HWAVE
                if (m_ver > 107)
                {
                    blockSize = blockSize + (m_LC * 4);//TWAVE
                }
				if (m_model.HydroModule.ControlData.Waves.Option >= 3)
				{
					blockSize += (m_LC * 4 * 3);
					if (m_ver > 107 && m_model.HydroModule.ControlData.Waves.Option == 4)
					{
						blockSize += (m_LC * 4 * 4);
					}
				}
            }

            if (this.HasSalinity)
            {
                // Each cell adds (KC - KL + 1) * 4 bytes; for example, KC 5 and KL 3 give 12
                // bytes.
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
					   blockSize += (this.KC - this.m_model.Grid.Cells[i].KL + 1) * 4;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * this.KC);
                }
            }

            if (this.HasTemperature)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize += (this.KC - this.m_model.Grid.Cells[i].KL + 1) * 4;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * this.KC);
                }
            }

            // All of this needs AtmModule enabled. TATMT counts when bedTemp is positive above
            // version 104, or negative at exactly 104. The evaporation pair needs 7300 or later
            // and an option above 1.
            if (this.m_model.AtmModule.Enabled)
            {
                if (bedTemp > 0 && m_ver > 104)
                {
                    blockSize += (this.m_LC * 4); //TATMT
                }
                else if (bedTemp < 0 && m_ver == 104)
                {
                    blockSize += (this.m_LC * 4); //TATMT
                }

                if (m_ver >= 7300 && this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                {
                    blockSize += (this.m_LC * 4) * 2; //EVAPSWELT & EVAPSWEL
                }
            }

            if (this.HasDye)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize += (this.KC - this.m_model.Grid.Cells[i].KL + 1) * 4;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * this.KC);
                }
            }

            if (this.HasShellfish)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize += (this.KC - this.m_model.Grid.Cells[i].KL + 1) * 4;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * this.KC);
                }
            }

            // Each toxic adds one TOXB float plus its layered TOX floats per cell, which gives KC
            // + 1, or KC - KL + 2 with SGZ, times NTOX.
            if (this.HasToxics)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize += (this.KC - this.m_model.Grid.Cells[i].KL + 2) * 4 * this.NTOX; //TOX
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * (this.KC + 1) * this.NTOX);
                }
            }

            // Each cohesive class takes its layered floats plus two more per cell, hence KC + 2.
            if (this.HasCohesive)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize = blockSize + (this.KC - this.m_model.Grid.Cells[i].KL + 3) * 4 * this.NSED;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * (this.KC + 2) * this.NSED);
                }
            }

            // Sediment adds five floats per cell, or four in version 110.
            if (this.HasSediment)
            {
				if (m_ver == 110)
				{
					blockSize += (this.m_LC * 4 * 4);
				}
				else
				{
					blockSize += (this.m_LC * 4 * 5);
				}
			}

            if (this.HasNoncohesive)
            {
                if (this.IsSGZ(forceFormat))
                {
                    for (int i = 0; i < this.m_LC; i++)
                    {
                        blockSize = blockSize + (this.KC - this.m_model.Grid.Cells[i].KL + 3) * 4 * this.NSND;
                    }
                }
                else
                {
                    blockSize = blockSize + (this.m_LC * 4 * (this.KC + 2) * this.NSND);
                }

                // With bedload, each noncohesive class adds two more floats per cell.
                if (this.m_BedLoad)
                {
                    blockSize = blockSize + (this.m_LC * this.NSND * 2 * 4); //BDBLTAS
                }
            }

            // Groundwater adds four floats per cell and ice adds two, and both are added last to
            // match their place in the layout.
            if (this.m_model.GroundwaterModule != null && this.m_model.GroundwaterModule.ISGWIE > 0)
            {
                blockSize = blockSize + (this.m_LC * 4 * 4);
            }

            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                blockSize = blockSize + (this.m_LC * 4 * 2); //frazil and fracas
            }

            return blockSize;
        }

		/// <summary>
		/// Counts the values, not bytes, in one cell's record, using the same groups as
		/// GetBlockSizeWC. With IsSGZ true, layered groups use KC - KL + 1 for the given cell;
		/// otherwise they use m_KC. The first value is the bed level field. Example: m_KC 4,
		/// salinity and temperature on, AtmModule, waves, sediment, groundwater and ice off: 1 + 4
		/// + 4 = 9.
		/// </summary>
		public int GetBuffer(bool forceFormat, double bedTemp, Cell cell)
        {
            int pos = 0;
            int layercnt = 0;

            if (this.IsSGZ(forceFormat))
            {
                layercnt = this.m_KC - cell.KL + 1;
            }
            else
            {
                layercnt = this.m_KC;
            }
            pos = 1;
            // A second bed level value counts only above version 102, with sediment, IsBedStr 1
            // and NSEDFLUME 0.
            if (this.m_ver > 102 && this.HasSediment)
            {
                if (this.m_model.SedimentModule.ControlData.SedOrg.IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0)
                {
                    pos = pos + 1;
                }
            }

            if (this.m_IsWave > 0)
            {
                pos = pos + 1; //TWAVE            
                if (this.m_ver > 107)
                {
                    pos = pos + 1;//HWAVE
                }
				if (this.m_IsWave >= 3)
				{
					pos = pos + 3;
					if (this.m_ver > 107 && this.m_IsWave == 4)
					{
						pos = pos + 4;
					}
				}
            }

            if (this.HasSalinity)
            {
                pos = pos + layercnt;     //SAL
            }
            if (this.HasTemperature)
            {
                pos = pos + layercnt;    //TEM

                if (this.m_model.AtmModule.Enabled)
                {
                    if (bedTemp > 0 && m_ver > 104)
                    {
                        pos = pos + 1; //TATMT    
                    }
                    else if (bedTemp < 0 && m_ver == 104)
                    {
                        pos = pos + 1; //TATMT
                    }

                    if (m_ver >= 7300 && this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                    {
                        pos = pos + 2; //EVAPSWELT & EVAPSWEL
                    }
                }
            }

            if (this.HasDye)
            {
                pos = pos + layercnt; //DYE
            }

            if (this.HasShellfish)
            {
                pos = pos + layercnt;
            }

            if (this.HasToxics)
            {
                pos = pos + this.m_NTOX;  //TOXB
                pos = pos + this.m_NTOX * layercnt;
            }

            // Each cohesive class adds layercnt + 2 values; for example, NSED 2 with layercnt 3
            // adds 10.
            if (this.HasCohesive)
            {
                pos = pos + (layercnt + 2) * this.NSED;
            }

            if (this.HasSediment)
            {
                pos = pos + 5;
            }

            if (this.HasNoncohesive)
            {
                pos = pos + (layercnt + 2) * this.NSND;
                if (m_BedLoad)
                {
                    pos = pos + this.NSND * 2;  //BDBLTAS
                }
            }

            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                pos = pos + 2;   //frazil and frac      
            }

            if (this.m_model.GroundwaterModule.ISGWIE > 0)
            {
                pos = pos + 4;  
            }

            return pos;
        }

        /// <summary>
        /// Handles versions 109 to 8299 and Standard-grid 8300 files. It reads the cell-major
        /// header, checks it against the model, then registers one cell record's fields in order.
        /// With LSedZLJ 100 the transport flags come from the model and all sediment classes are
        /// treated as cohesive. It ends by setting m_CellSize, m_FieldSize and m_BlockSize and
        /// moving the stream to the end of the first snapshot.
        /// </summary>
        public bool ScanDataWC_v0109()
        {
            long nextOffset = this.m_Reader.ReadInt32(); //Size
            this.m_KC = this.m_Reader.ReadInt32();
            if (this.m_model != null && this.m_KC != this.m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
                base.Close();
                return false;
            }
            this.m_KB = this.m_Reader.ReadInt32();
            this.m_LC = this.m_Reader.ReadInt32();
            for (int i = 0; i < 7; i++)
            {
                this.m_IsTran[i] = this.m_Reader.ReadInt32();
            }
            this.m_NSED = this.m_Reader.ReadInt32();
            this.m_NSND = this.m_Reader.ReadInt32();
            this.m_NTOX = this.m_Reader.ReadInt32();
            this.m_IsWave = this.m_Reader.ReadInt32();
            this.m_IsBedStr = this.m_Reader.ReadInt32();
            this.m_LSedZLJ = this.m_Reader.ReadInt32();

            // With LSedZLJ 100 each flag is replaced by the model's IsActive. Otherwise only the
            // flag at index 6 is compared, and a mismatch there closes the file.
            for (int i = 0; i < 7; i++)
            {
                dynamic constituentControl = this.m_model.GetConstituentControl(i + 1);
				if (m_LSedZLJ == 100)
				{
					if (constituentControl != null)
					{
						this.m_IsTran[i] = constituentControl.IsActive ? 1 : 0;
					}
				}
                if (this.m_model != null && constituentControl != null && (constituentControl.IsActive ? 1 : 0) != this.m_IsTran[i] && m_LSedZLJ != 100 && i == 6)
                {
                    LimitedLogger.Log("Invalid EE_WC file!  Parameter " + i.ToString() + " activated do not match!");
                    base.Close();
                    return false;
                }
            }

            // LSedZLJ 100 merges the classes before the model counts are checked: NSED 2 and NSND
            // 1 become 3 and 0.
            if (this.m_LSedZLJ == 100)
            {
                this.m_NSED = this.m_NSED + this.NSND;
                this.m_NSND = 0;
            }

            // NSED must equal the model's count when SedZLJ or cohesives are enabled, and NSND
            // when noncohesives are; a mismatch closes the file.
            if (this.m_model != null && (this.m_model.SedimentModule.SedZLJ.Enabled || this.m_model.SedimentModule.SedOrg.Cohesives.Enabled) && this.m_model.NSED != this.m_NSED)
            {
                LimitedLogger.Log("Invalid EE_WC file: NSED does not match!");
                base.Close();
                return false;
            }

            if (this.m_model != null &&  this.m_model.SedimentModule.SedOrg.NonCohesives.Enabled && this.m_model.NSND != this.m_NSND)
            {
                LimitedLogger.Log("Invalid EE_WC file: NSND does not match!");
                base.Close();
                return false;
            }

            // With LSedZLJ 100 the slot is read and dropped to keep later reads aligned.
            if (this.m_LSedZLJ == 100)
            {
                
                int SNET = this.m_Reader.ReadInt32();
            }
            else
            {
                this.m_IsBdldBc = this.m_Reader.ReadInt32();
            }

            this.m_TEMBO = (double)this.m_Reader.ReadSingle();
            int numSeds = this.m_NSED + this.m_NSND;
            this.m_SedDia = new float[numSeds];
            // After the merge above, LSedZLJ 100 leaves no noncohesive entries, so nothing is
            // scaled in that case.
            for (int i = 0; i < numSeds; i++)
            {
                this.m_SedDia[i] = this.m_Reader.ReadSingle();

                if (i >= this.m_NSED)
                {
                    if(this.m_ver != 110)
                    {
                        this.m_SedDia[i] = this.m_SedDia[i] * 1000000f;
                    }
                }
            }

            // From 109 on, the leading int gives the header length; otherwise the length is
            // rebuilt as 13 ints plus one float per class.
            if (m_ver >= 109)
            {
                this.m_HeaderSize = nextOffset;
            }
            else
            {
                this.m_HeaderSize = 13 * 4 + numSeds * 4;
            }

            // m_FieldOffset is adjusted from its current value, which the constructor sets to 8.
            // Versions 7202-7299 end at 4; 7300 and later end at 8 and read the time as a double.
            if (this.m_ver >= 7202)
            {
                this.m_FieldOffset = this.m_FieldOffset - 4;
            }
            if (this.m_ver >= 7300)
            {
                this.m_FieldOffset = m_FieldOffset + 4;
                this.m_TimeIsDouble = true;
            }

            int pos = 0;

            // ITNWCSED is registered as its own LC-wide block of ints at offset 0. pos is then
            // reset so the record is counted from zero; the block is covered by the extra 4 bytes
            // per cell in m_FieldSize.
            if(this.HasSediment)
            {
                pos = AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), this.LC, pos);
            }

            pos = 0;
            // IsBedStr 0 gives ZBRADJ and any other value gives BEDELEV. ELBED follows with
            // sediment, IsBedStr 1 and NSEDFLUME 0, and is also registered in version 110.
            if (this.m_IsBedStr == 0)
            {
                pos = (this.AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), 1, pos));  //ZB/HBED
            }
            else
            {
                pos = (this.AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), 1, pos)); //HBED/Z0B
            }
            if (this.m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0 && HasSediment)
            {
                pos = (this.AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), 1, pos));  //ELBED
            }
            else if (m_ver == 110)
            {
                pos = this.AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), 1, pos);  //ZBRADJ/ELBED
            }

            if (this.m_IsWave >= 1)
            {
                pos = (this.AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), 1, pos));
                pos = (this.AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), 1, pos));
                if (this.m_IsWave >= 3)
                {
                    pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), 1, pos);
                    pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), 1, pos);
                    pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), 1, pos);
                    if (this.m_IsWave == 4)
                    {
                        pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), 1, pos);
                    }
                }
            }

            if (this.HasSalinity)
            {
                pos = (this.AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos));   //SAL
            }

            if (this.HasTemperature)
            {
                pos = (this.AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos)); //TEM

                // TATMT and the evaporation pair are registered only when AtmModule is enabled, in
                // addition to their own TEMBO and option tests.
                if (this.m_model.AtmModule.Enabled)
                {
                    if (this.m_TEMBO > 0)
                    {
                        pos = (this.AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), 1, pos)); //  Atmospheric Temperature
                    }

                    if (m_ver >= 7300 && this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                    {
                        pos = this.AddParam(Parameters.EVAPSWELT, 1, 1, 1, 0, typeof(float), 1, pos);  //EVAPSWELT
                        pos = this.AddParam(Parameters.EVAPSWEL, 1, 1, 1, 0, typeof(float), 1, pos);  //EVAPSWEL
                    }
                }
            }

            if (this.HasDye)
            {
                pos = (this.AddParam(Parameters.DYE, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos)); //DYE
            }

            if (this.HasShellfish)
            {
                pos = this.AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos); 
            }

            if (this.HasToxics)
            {
                pos = this.AddParam(Parameters.TOXB, this.m_NTOX, 1, 1, 0, typeof(float), this.m_NTOX, pos);
                pos = this.AddParam(Parameters.TOX, this.m_NTOX, m_KC, 1, 0, typeof(float), this.m_NTOX * m_KC, pos);
            }

            if (this.HasSediment)
            {
                pos = this.AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), 1, pos);

                // SEDB and EFRSEDB share one offset, and pos is advanced by hand over 2 * NSED
                // floats.
                if (HasCohesive)
                {
                    this.AddParam(Parameters.SEDB, this.m_NSED, 1, 1, 0, typeof(float), this.m_NSED, pos);
                    this.AddParam(Parameters.EFRSEDB, this.m_NSED, 1, 1, 1, typeof(float), this.m_NSED, pos);
                    pos = pos + 2 * this.m_NSED * 4;

                    pos = this.AddParam(Parameters.SED, this.m_NSED, m_KC, 1, 0, typeof(float), this.m_NSED * m_KC, pos);
                }

                if (this.HasNoncohesive)
                {
                    this.AddParam(Parameters.SNDB, m_NSND, 1, 1, 0, typeof(float), m_NSND, pos);
                    this.AddParam(Parameters.EFRSNDB, m_NSND, 1, 1, 1, typeof(float), m_NSND, pos);
                    pos = pos + 2 * this.m_NSND * 4;

                    pos = this.AddParam(Parameters.SND, this.m_NSND, m_KC, 1, 0, typeof(float), this.m_NSND * m_KC, pos);
                    // BDBHTASM and BDBLTASM share an offset. The BDBDKTHAV registration then moves
                    // pos over both as a two-layer field of NSND classes.
                    if (this.m_IsBdldBc > 0)
                    {
                        this.AddParam(Parameters.BDBHTASM, this.m_NSND, 1, 1, 0, typeof(float), this.m_NSND, pos);
                        this.AddParam(Parameters.BDBLTASM, this.m_NSND, 1, 1, 1, typeof(float), this.m_NSND, pos);
                        pos = this.AddParam(Parameters.BDBDKTHAV, this.m_NSND, 2, 1, 0, typeof(float), 2 * this.m_NSND, pos);
                    }
                }

            }

            // Groundwater presence comes from the model's GroundwaterModule here, not from a
            // header flag.
            if (this.m_model.GroundwaterModule.ISGWIE > 0)
            {
                pos = (this.AddParam(Parameters.WTGWL, 1, 1, 1, 0, typeof(float), 1, pos));
                pos = (this.AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), 1, pos));
                pos = (this.AddParam(Parameters.TGWDP, 1, 1, 1, 0, typeof(float), 1, pos));
                pos = (this.AddParam(Parameters.WTGWDP, 1, 1, 1, 0, typeof(float), 1, pos));
            }

            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                pos = this.AddParam(Parameters.FRAZ, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.FRACAS, 1, 1, 1, 0, typeof(float), 1, pos);
            }

            this.m_CellSize = pos;
            this.m_FieldSize = (this.HasSediment ? (this.m_LC * (this.m_CellSize + 4)) : (this.m_LC * this.m_CellSize));
            // Example: m_FieldOffset 8 and 100 cells of 40 bytes with sediment give a field size
            // of 100 * 44 = 4400 and a block of 4408.
            this.m_BlockSize = this.m_FieldOffset + this.m_FieldSize;
            // Leaves the stream at m_HeaderSize + m_TimeOffset + m_BlockSize, the end of the first
            // snapshot.
            long nextBlockStart = this.m_HeaderSize + this.m_TimeOffset;
            this.m_Stream.Position = nextBlockStart + this.m_BlockSize;
            return true;
        }

        /// <summary>
        /// Handles version 110, which is accepted only with IsBedStr 0 and LSedZLJ 100; any other
        /// combination is logged and closes the file. The header sets the model's isAQModel flag.
        /// When ISLTMT is 1 for such a model, SAL and TEM are registered even if HasSalinity or
        /// HasTemperature is false. Each record starts with ZBRADJ and ELBED and has no wave,
        /// groundwater or ice fields.
        /// </summary>
        public bool ScanDataWC_v0110()
        {
	        // Read before the header because it decides below whether SAL and TEM are present.
	        bool bLTMT = m_model.HydroModule.ISLTMT == 1;

            long nextOffset = this.m_Reader.ReadInt32(); //Size
            this.m_KC = this.m_Reader.ReadInt32();
            if (this.m_model != null && this.m_KC != this.m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
                base.Close();
                return false;
            }
            this.m_KB = this.m_Reader.ReadInt32();
            this.m_LC = this.m_Reader.ReadInt32();
            for (int i = 0; i < 7; i++)
            {
                this.m_IsTran[i] = this.m_Reader.ReadInt32();
            }
            this.m_NSED = this.m_Reader.ReadInt32();
            this.m_NSND = this.m_Reader.ReadInt32();
            this.m_NTOX = this.m_Reader.ReadInt32();
            this.m_IsWave = this.m_Reader.ReadInt32();
            this.m_IsBedStr = this.m_Reader.ReadInt32();
            this.m_LSedZLJ = this.m_Reader.ReadInt32();
            // Written into the model before the support check, so a rejected file still leaves
            // isAQModel set, to false.
            m_model.isAQModel = (m_IsBedStr == 0 && m_LSedZLJ == 100);

            if (!(m_IsBedStr == 0 && m_LSedZLJ == 100))
            {
				LimitedLogger.Log("Warning: This output is not supported!");
				base.Close();
				return false;
			}
			// NSED2 mirrors NSED for this version.
			m_NSED2 = m_NSED;
			// This int is read and dropped so that the float after it is read from the right
			// place.
			int YAWITS = this.m_Reader.ReadInt32();
            this.m_TEMBO = (double)this.m_Reader.ReadSingle();
            int numSeds = this.m_NSED + this.m_NSND;
            this.m_SedDia = new float[numSeds];
            // m_ver is 110 here, so the scaling branch never runs and diameters stay as stored.
            for (int i = 0; i < numSeds; i++)
            {
                this.m_SedDia[i] = this.m_Reader.ReadSingle();

                if (i >= this.m_NSED)
                {
                    if(this.m_ver != 110)
                    {
                        this.m_SedDia[i] = this.m_SedDia[i] * 1000000f;
                    }
                }
            }
            
            this.m_HeaderSize = nextOffset;

            this.m_FieldOffset = 8;
            int pos = 0;

            if(this.HasSediment)
            {
                pos = AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), this.LC, pos);
            }
			
            pos = 0;
            pos = (this.AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), 1, pos));  //ZBRADJ
            pos = (this.AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), 1, pos));  //ELBED

            if (this.HasSalinity || (bLTMT && m_model.isAQModel))
            {
                pos = (this.AddParam(Parameters.SAL, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos));   //SAL
            }

            if (this.HasTemperature || (bLTMT && m_model.isAQModel))
            {
                pos = (this.AddParam(Parameters.TEM, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos)); //TEM
                if (this.m_TEMBO > 0)
                {
                    pos = (this.AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), 1, pos)); //  Atmospheric Temperature
                }
            }

            if (this.HasDye)
            {
                pos = (this.AddParam(Parameters.DYE, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos)); //DYE
            }

            if (this.HasShellfish)
            {
                pos = this.AddParam(Parameters.SHELLFISH, 1, m_KC, 1, 0, typeof(float), this.m_KC, pos); 
            }

            if (this.HasToxics)
            {
                pos = this.AddParam(Parameters.TOXB, this.m_NTOX, 1, 1, 0, typeof(float), this.m_NTOX, pos);
                pos = this.AddParam(Parameters.TOX, this.m_NTOX, m_KC, 1, 0, typeof(float), this.m_NTOX * m_KC, pos);
            }

            if (this.HasSediment)
            {
                pos = this.AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), 1, pos);

                if (HasCohesive)
                {
                    this.AddParam(Parameters.SEDB, this.m_NSED, 1, 1, 0, typeof(float),this.m_NSED, pos);
                    this.AddParam(Parameters.EFRSEDB, this.m_NSED, 1, 1, 1, typeof(float), this.m_NSED, pos);
                    pos = pos + 2 * this.m_NSED * 4;

                    pos = this.AddParam(Parameters.SED, this.m_NSED, m_KC, 1, 0, typeof(float), this.m_NSED * m_KC, pos);
                }

			    if (this.HasNoncohesive)
			    {
					this.AddParam(Parameters.SNDB, m_NSND, 1, 1, 0, typeof(float), m_NSND, pos);
					this.AddParam(Parameters.EFRSNDB, m_NSND, 1, 1, 1, typeof(float), m_NSND, pos);
					pos = pos + 2 * this.m_NSND * 4;
			
					pos = this.AddParam(Parameters.SND, this.m_NSND, m_KC, 1, 0, typeof(float), this.m_NSND * m_KC, pos);
				}

            }
          
            this.m_CellSize = pos;
            // Sized as in ScanDataWC_v0109 but with a fixed 8-byte offset; the stream position is
            // left where the header reading ended.
            this.m_FieldSize = (this.HasSediment ? (this.m_LC * (this.m_CellSize + 4)) : (this.m_LC * this.m_CellSize));
            this.m_BlockSize = this.m_FieldOffset + this.m_FieldSize;
            return true;
        }

        /// <summary>
        /// Handles the oldest layout, versions 100-108. The header holds only transport flags,
        /// class counts, KB, KC, NTOX and diameters. LC, IsBedStr, the wave option, TEMBO and the
        /// bedload flag are therefore taken from the model. Many fields depend on version
        /// thresholds.
        /// </summary>
        public bool ScanDataWC_v0100()
        {
            for (int i = 0; i < 7; i++)
            {
                this.m_IsTran[i] = this.m_Reader.ReadInt32();
            }
            // NSED and NSND come before KB and KC in this header, the reverse of later versions.
            this.m_NSED = this.m_Reader.ReadInt32();
            this.m_NSND = this.m_Reader.ReadInt32();
            this.m_KB = this.m_Reader.ReadInt32();
            this.m_KC = this.m_Reader.ReadInt32();
            this.m_NTOX = this.m_Reader.ReadInt32();

            int numSeds = this.m_NSED + this.m_NSND;
            this.m_SedDia = new float[numSeds];

            for (int i = 0; i < numSeds; i++)
            {
                this.m_SedDia[i] = this.m_Reader.ReadSingle();

                if (i >= this.m_NSED)
                {
                    if(this.m_ver != 110)
                    {
                        this.m_SedDia[i] = this.m_SedDia[i] * 1000000f;
                    }
                }
            }

            // LC is not in this header; without a model, m_LC keeps its earlier value.
            if (this.m_model != null)
            {
                this.m_LC = this.m_model.Grid.LC;
            }

            // Example: NSED 2 and NSND 1 give (13 + 3) * 4 = 64 header bytes.
            this.m_HeaderSize = (13 + numSeds) * 4;

            this.m_FieldOffset = 8;
            int pos = 0;

            this.m_IsBedStr = this.m_model.SedimentModule.ControlData.SedOrg.IsBedStr;

            pos = 0;

            // Version 100 records start with 8 bytes and then ITNWCSED. Later versions register
            // ITNWCSED with the sediment fields instead.
            if (this.m_ver == 100)
            {
                pos += 8;
                pos = this.AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), 1, pos);
            }

            if (this.m_ver > 102 && m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0 && (HasCohesive || HasNoncohesive))
            {
                pos = this.AddParam(Parameters.BEDELEV, 1, 1, 1, 0, typeof(float), 1, pos); //HBED/Z0B
                pos = this.AddParam(Parameters.ELBED, 1, 1, 1, 0, typeof(float), 1, pos);  //ELBED
            }
            else
            {
                pos = this.AddParam(Parameters.ZBRADJ, 1, 1, 1, 0, typeof(float), 1, pos);  //ZB/HBED
            }

            this.m_IsWave = this.m_model.HydroModule.ControlData.Waves.Option;
            // HWAVE needs a version above 105 and TWAVE above 107, registered in that order; the
            // last four wave fields also need above 107.
            if (this.m_IsWave > 0 && this.m_ver > 105)
            {
                pos = this.AddParam(Parameters.HWAVE, 1, 1, 1, 0, typeof(float), 1, pos);
                if (this.m_ver > 107)
                {
                    pos = this.AddParam(Parameters.TWAVE, 1, 1, 1, 0, typeof(float), 1, pos);
                }
                if (this.m_IsWave >= 3)
                {
                    pos = AddParam(Parameters.WACCWE, 1, 1, 1, 0, typeof(float), 1, pos);
                    pos = AddParam(Parameters.WACCSN, 1, 1, 1, 0, typeof(float), 1, pos);
                    pos = AddParam(Parameters.WPERBL, 1, 1, 1, 0, typeof(float), 1, pos);
                    if (this.m_IsWave == 4 && this.m_ver > 107)
                    {
                        pos = AddParam(Parameters.HRMS, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.WPER, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.WKAREF, 1, 1, 1, 0, typeof(float), 1, pos);
                        pos = AddParam(Parameters.DISLIT, 1, 1, 1, 0, typeof(float), 1, pos);
                    }
                }
            }

            if (this.HasSalinity)
            {
                pos = this.AddParam(Parameters.SAL, 1, this.m_KC, 1, 0, typeof(float), this.m_KC, pos);   //SAL
            }

            if (this.HasTemperature)
            {
                pos = this.AddParam(Parameters.TEM, 1, this.m_KC, 1, 0, typeof(float), this.m_KC, pos); //TEM

                if (this.m_model.AtmModule.Enabled)
                {
                    // TEMBO is taken from the temperature module because this header has no slot
                    // for it.
                    this.m_TEMBO = this.m_model.TempModule.ControlData.BedHeat.TEMBOCompat;
                    if (this.m_TEMBO > 0 && this.m_ver > 104)
                    {
                        pos = this.AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), 1, pos); //  Atmospheric Temperature
                    }
                    else if (this.m_TEMBO < 0 && this.m_ver == 104)
                    {
                        pos = this.AddParam(Parameters.TATMT, 1, 1, 1, 0, typeof(float), 1, pos); //  Atmospheric Temperature
                    }

                    if (m_ver >= 7300 && this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                    {
                        pos = this.AddParam(Parameters.EVAPSWELT, 1, 1, 1, 0, typeof(float), 1, pos);  //EVAPSWELT
                        pos = this.AddParam(Parameters.EVAPSWEL, 1, 1, 1, 0, typeof(float), 1, pos);  //EVAPSWEL
                    }
                }
            }

            if (this.HasDye)
            {
                pos = this.AddParam(Parameters.DYE, 1, this.m_KC, 1, 0, typeof(float), this.m_KC, pos); //DYE
            }

            if (this.HasShellfish)
            {
                pos = this.AddParam(Parameters.SHELLFISH, 1, this.m_KC, 1, 0, typeof(float), this.m_KC, pos); 
            }

            if (this.HasToxics)
            {
                pos = this.AddParam(Parameters.TOXB, this.m_NTOX, 1, 1, 0, typeof(float), this.m_NTOX, pos);
                pos = this.AddParam(Parameters.TOX, this.m_NTOX, this.m_KC, 1, 0, typeof(float), this.m_NTOX * this.m_KC, pos);
            }

            if (this.HasSediment)
            {
                if (this.m_ver > 100)
                {
                    pos = this.AddParam(Parameters.ITNWCSED, 1, 1, 1, 0, typeof(int), 1, pos);
                }
                pos = this.AddParam(Parameters.HBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.SNDDP, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.HBRBED, 1, 1, 1, 0, typeof(float), 1, pos);
                pos = this.AddParam(Parameters.BARDP, 1, 1, 1, 0, typeof(float), 1, pos);

                if (this.HasCohesive)
                {
                    this.AddParam(Parameters.SEDB, this.m_NSED, 1, 1, 0, typeof(float), this.m_NTOX, pos);
                    this.AddParam(Parameters.EFRSEDB, this.m_NSED, 1, 1, 1, typeof(float), this.m_NTOX, pos);
                    pos = pos + 2 * this.m_NSED * 4;

                    pos = this.AddParam(Parameters.SED, this.m_NSED, this.m_KC, 1, 0, typeof(float), this.m_NSED * this.m_KC, pos);
                }

                if (this.HasNoncohesive)
                {
                    this.AddParam(Parameters.SNDB, this.m_NSND, 1, 1, 0, typeof(float), this.m_NSND, pos);
                    this.AddParam(Parameters.EFRSNDB, this.m_NSND, 1, 1, 1, typeof(float), this.m_NSND, pos);
                    pos = pos + 2 * this.m_NSND * 4;

                    pos = this.AddParam(Parameters.SND, this.m_NSND, this.m_KC, 1, 0, typeof(float), this.m_NSND * this.m_KC, pos);

                    // The bedload flag also comes from the model and is set only when noncohesives
                    // are present.
                    this.m_IsBdldBc = this.m_model.SedimentModule.ControlData.BedloadOption;
                    if (this.m_IsBdldBc > 0)
                    {
                        this.AddParam(Parameters.BDBHTASM, this.m_NSND, 1, 1, 0, typeof(float), this.m_NSND, pos);
                        this.AddParam(Parameters.BDBLTASM, this.m_NSND, 1, 1, 1, typeof(float), this.m_NSND, pos);
                        pos = this.AddParam(Parameters.BDBDKTHAV, this.m_NSND, 2, 1, 0, typeof(float), 2 * this.m_NSND, pos);
                    }
                }

                // As in the 8.3 scanner, these four class fields share the final offset and do not
                // grow the record.
                this.AddParam(Parameters.MBOT, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
                this.AddParam(Parameters.FRTBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
                this.AddParam(Parameters.FRSBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
                this.AddParam(Parameters.PORBED, numSeds, 1, 1, 0, typeof(float), numSeds, pos);
            }

            this.m_CellSize = pos;
            // No extra 4 bytes per cell here: in version 100 ITNWCSED is counted inside the
            // record, and later versions count it in the sediment group.
            this.m_FieldSize = this.m_LC * this.m_CellSize;
            this.m_BlockSize = this.m_FieldOffset + this.m_FieldSize;
            return true;
        }
        /// <summary>
        /// Returns one parameter for one snapshot as [class][cell][layer] floats. It returns null
        /// past the last snapshot, on a KC mismatch, or when the layout reader yields nothing. A
        /// cell list goes to ReadCellData; otherwise the whole grid is read by the reader for
        /// m_ver. A closed reader is opened for the call and closed before a normal return.
        /// </summary>
        public override Single[][][] ReadData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx >= this.SnapShots) 
            {
               return null; 
            }

            if (cellIdx != null)
            {
               return this.ReadCellData(parId, timeIdx, cellIdx);
            }

            string renderDetail = null;
            // The detail string is built only while RenderTiming is enabled, so no formatting
            // happens otherwise.
            if (RenderTiming.Enabled)
            {
                renderDetail = $"par={parId} LC={m_LC} timeIdx={timeIdx}";
            }
            using (RenderTiming.Scope timing = RenderTiming.Begin("Output.ReadData", renderDetail))
            {
            float[][][] output = null;
            bool isOpen = this.IsOpened;
            if (!isOpen)
            {
                this.Open(false);
            }

            if (this.m_model != null && this.m_KC != this.m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
                return null;
            }

            // Versions 8400 and later use the base field-major reader, version 110 has its own
            // reader, and everything else goes through the cell-major 8.3 reader.
            if (this.m_ver >= 8400)
            {
                output = this.ReadDataWC_ByPar(parId, timeIdx, true);
            }
            else if (this.m_ver == 110)
            {
                output = this.ReadDataWC_v0110(parId, timeIdx);
            }
            else
            {

                output = this.ReadDataWC_v08_3_0(parId, timeIdx);
            }

            if (!isOpen)
            {
                this.Close();
            }

            return output;
            }
        }

        /// <summary>
        /// Adds up, per cell, every class and layer of a [class][cell][layer] array; two classes
        /// holding 3 and 5 in one cell give 8. It returns null when the array, its first class or
        /// that class's first cell is null. The result has one entry per requested cell, or per
        /// grid cell when cellIdx is null, and mass must cover that many cells.
        /// </summary>
        public float[] TotalMass(float[][][] mass, int[] cellIdx = null)
        {
            if (mass == null)
            {
                return null;
            }

            if (mass[0] == null)
            {
                return null;
            }

            if (mass[0][0] == null)
            {
                return null;
            }

            // The layer count comes from the first class's first cell and is applied to every
            // class and cell.
            int layerCount = mass[0][0].Length;
            int layerRangeCount = (cellIdx == null)? m_model.Grid.LC : cellIdx.Length;
            float[] total = new float[layerRangeCount];
            for (long c = 0; c < layerRangeCount; c++)
            {
                for (int l = 0; l < layerCount; l++)
                {
                    for (int i = 0; i < mass.Length; i++)
                    {
                        total[c] += mass[i][c][l];
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Builds one bed mass array with NSED + NSND classes and one layer per cell: cohesive
        /// classes from SEDB first, then noncohesive classes from SNDB. It returns null when
        /// neither field is available or when reading throws, and the error is logged.
        /// </summary>
        public float[][][] GetBedMass(int timeIdx, int[] cellIdx = null)
        {
            try
            {
                float[][][] output = null;
                float[][][] cmass = null;
                float[][][] tmass = null;

                if (HasCohesive)
                {
                    cmass = ReadData(Parameters.SEDB, timeIdx, cellIdx);
                }

                if (HasNoncohesive)
                {
                    tmass = ReadData(Parameters.SNDB, timeIdx, cellIdx);
                }

                // If only one group was read, the other group's slots keep whatever
                // ArrayResize.Resize3D gave them.
                if (cmass == null && tmass == null)
                {
                    return null;
                }

                int iCnt = (cellIdx == null) ? LC : cellIdx.Length;
                ArrayResize.Resize3D(ref output, NSED + NSND, iCnt, 1);
                for (long c = 0; c < iCnt; c++)
                {
                    if (cmass != null)
                    {
                        for (int s = 0; s < NSED; s++)
                        {
                            output[s][c][0] = cmass[s][c][0];
                        }
                    }

                    if (tmass != null)
                    {
                        for (int s = 0; s < NSND; s++)
                        {
                            output[s + NSED][c][0] = tmass[s][c][0];
                        }
                    }
                }
                return output;
            }
            catch (Exception err)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to BedMass. " + err.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns per-class bed fractions per cell, one layer each. Below version 107 it copies
        /// the file's EFRSEDB and EFRSNDB values; from 107 on it derives fractions from GetBedMass.
        /// Any exception is logged and yields null.
        /// </summary>
        public float[][][] GetBedFrac(int timeIdx, int[] cellIdx = null)
        {
            try
            {
                float[][][] output = null;

                int iCnt = (cellIdx == null) ? LC : cellIdx.Length;

                long cell;
                if (Version < 107)
                {
                    float[][][] effela = ReadData(Parameters.EFRSEDB, timeIdx, cellIdx);
                    float[][][] effnla = ReadData(Parameters.EFRSNDB, timeIdx, cellIdx);
                    if (effela == null && effnla == null)
                    {
                        return null;
                    }

                    ArrayResize.Resize3D(ref output, NSED + NSND, iCnt, 1);
                    for (cell = 0; cell < iCnt; cell++)
                    {
                        if (effela != null)
                        {
                            for (int sed = 0; sed < NSED; sed++)
                            {
                                output[sed][cell][0] = effela[sed][cell][0];
                            }
                        }
                        if (effnla != null)
                        {
                            for (int sed = 0; sed < NSND; sed++)
                            {
                                output[sed + NSED][cell][0] = effnla[sed][cell][0];
                            }
                        }
                    }
                }
                else
                {
                    // Each class's mass is divided by the cell's total, and a total at or below
                    // EPSILON6 gives 0 for every class. For example, masses 3 and 1 give 0.75 and
                    // 0.25.
                    float[][][] mass = GetBedMass(timeIdx, cellIdx);
                    if (mass == null)
                    {
                        return null;
                    }

                    float[] total = TotalMass(mass, cellIdx);

                    ArrayResize.Resize3D(ref output, NSED + NSND, iCnt, 1);

                    float tsum = 0;
                    for (cell = 0; cell < iCnt; cell++)
                    {
                        tsum = 0;

						long c = (cellIdx == null) ? cell : cellIdx[cell];
						for (int sed = 0; sed < (NSED + NSND); sed++)
						{
							tsum += mass[sed][cell][0];
							output[sed][cell][0] = (total[cell] > Constants.EPSILON6) ? mass[sed][cell][0] / total[cell] : 0;
						}
                        if (tsum != total[cell])
                        {
                            tsum = 0;
                        }
                    }
                }
                return output;
            }
            catch (Exception err)
            {
                LimitedLogger.Log(Constants.ErrorPrefix + "Failed to BedFrac. " + err.Message);
                return null;
            }
        }

        /// <summary>
        /// Routes a bed parameter to its reader. MBOT and FRTBED are derived by GetBedMass and
        /// GetBedFrac, ITNWCSED is read and also copied into m_TopLayer, and anything else is a
        /// plain ReadData call.
        /// </summary>
        public float[][][] ReadBedOut(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            //!***  Sediment Bed Properties (3D fulid mud layers)
            //!***  Sediment Bed Properties (2D bed layers)
            //
            float[][][] output = null;
            SedimentModule sedModule = m_model.SedimentModule;

            switch (parId)
            {
                case Parameters.ITNWCSED: //Layer   
                    output = ReadData(parId, timeIdx, cellIdx);
                    if (output == null)
                    {
                        return null;
                    }
                    this.m_TopLayer = this.m_TopLayer ?? new int[this.m_LC];
					// Values are stored by grid cell index, so a partial read updates only the
					// listed cells; indices beyond m_TopLayer are skipped.
					for (int pos = 0; pos < output[0].Length; pos++)
					{
						int cell = (cellIdx == null) ? pos : cellIdx[pos];
						if (cell < this.m_TopLayer.Length)
						{
							this.m_TopLayer[cell] = (int)output[0][pos][0];
						}
					}
                    return output;
                case Parameters.MBOT:
                    return GetBedMass(timeIdx, cellIdx);
                case Parameters.FRTBED:
                    return GetBedFrac(timeIdx, cellIdx);
                case Parameters.SNDDP:
                    output = ReadData(parId, timeIdx, cellIdx);
                    break;
                default:
                    output = ReadData(parId, timeIdx, cellIdx);
                    break;
            }
            return output;
        }
        /// <summary>
        /// Reads one parameter for a whole snapshot in the version 110 layout by walking every
        /// cell's record in file order. ReadBuffer loads the snapshot into m_Buffer. Every field is
        /// passed to GetData in order with a flag marking the requested one, and the returned
        /// fieldStart and the ref byteOffset carry the position to the next call, so the branches
        /// must match ScanDataWC_v0110. Any exception is caught, and output is returned as far as
        /// it was filled, possibly null.
        /// </summary>
        public float[][][] ReadDataWC_v0110(Parameters parId, int timeIdx)
        {
            float[][][] output = null;
			
	        bool bLTMT = m_model.HydroModule.ISLTMT == 1;

			int j;
            try
            {
                this.ReadBuffer(timeIdx);
                long fieldStart = 0;
                int byteOffset = 0;

                // With sediment, the records are preceded by an LC-wide int block. It is read for
                // ITNWCSED and otherwise skipped by m_LC * 4 in both position counters.
                if (this.HasSediment && this.m_ver > 106)
                {
                    if (parId == Parameters.ITNWCSED)
                    {
                        for (int c = 0; c < this.m_LC; c++)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ITNWCSED, false);
                        }
                    }
                    else
                    {
                        byteOffset = byteOffset + (this.m_LC * 4);
                        fieldStart = fieldStart + (this.m_LC * 4);
                    }
                }

                for (int c = 0; c < this.m_LC; c++)
                {
	                // Layered reads begin at the cell's KL minus 1 when IsSGZ is true, and at 0
	                // otherwise.
	                int kStart = 0;

                    if (this.IsSGZ(false))
                    {
						kStart = this.m_model.Grid.Cells[c].KL - 1;
                    }

                    fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ZBRADJ, false);
                    fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ELBED, false);

               
                    // The same ISLTMT and isAQModel rule as in the scanner decides whether SAL and
                    // TEM are present.
                    if (this.HasSalinity || (bLTMT && m_model.isAQModel))
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SAL, true);
                    }

                    if (this.HasTemperature || (bLTMT && m_model.isAQModel))
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TEM, true);

                        if (this.m_TEMBO > 0)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TATMT, false);
                        }
                    }
                    if (this.HasDye)
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.DYE, true);
                    }
                    if (this.HasShellfish)
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SHELLFISH, true);
                    }

                    if (this.HasToxics)
                    {

                        fieldStart = this.GetData(fieldStart, 0, 1, m_NTOX, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TOXB, true);
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NTOX, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TOX, true);
                    }

                    if (this.HasSediment)
                    {

                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HBED, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SNDDP, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HBRBED, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.BARDP, false);

                        if (this.HasCohesive)
                        {

                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SEDB, true);
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EFRSEDB, true);
                            fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SED, true);
                        }

                        if (this.HasNoncohesive)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SNDB, true);
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EFRSNDB, true);
                            fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SND, true);
                        }
                    }
                }
            }
            catch
            { 
                j = 0;
            }
            return output;
        }

        /// <summary>
        /// Whole-grid reader for the cell-major layouts, that is everything below 8400 except 110.
        /// It walks each cell's record in registration order and copies only the requested field.
        /// Its branch conditions mix header values and model settings, and they must stay in step
        /// with the scanner that set m_BlockSize. Exceptions are caught and the partial output is
        /// returned.
        /// </summary>
        public float[][][] ReadDataWC_v08_3_0(Parameters parId, int timeIdx)
        {
            float[][][] output = null;
  
            int j;

            try
            {
                this.ReadBuffer(timeIdx);
                long fieldStart = 0;
                int byteOffset = 0;

                if (this.HasSediment && this.m_ver > 106)
                {
                    if (parId == Parameters.ITNWCSED)
                    {
                        for (int c = 0; c < this.m_LC; c++)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ITNWCSED, false);
                        }
                    }
                    else
                    {
                        byteOffset = byteOffset + (this.m_LC * 4);
                        fieldStart = fieldStart + (this.m_LC * 4);
                    }
                }

                for (int c = 0; c < this.m_LC; c++)
                {

                    int kStart = 0;

                    if (this.IsSGZ(false))
                    {
                        kStart = this.m_model.Grid.Cells[c].KL - 1;
                    }
                    
                    // Version 100 records begin with 8 bytes before ITNWCSED.
                    if (this.m_ver == 100)
                    {
                        fieldStart = fieldStart + 8;
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ITNWCSED, false);
                    }

                    // IsBedStr 0 means ZBRADJ and anything else means BEDELEV; the optional ELBED
                    // follows under the same rule as in ScanDataWC_v0109.
                    if (this.m_IsBedStr == 0)
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ZBRADJ, false);
                    }
                    else
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.BEDELEV, false);
                    }

                    if (this.m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0 && (this.HasCohesive || this.HasNoncohesive))
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ELBED, false);
                    }
                    else if (m_ver == 110)
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.ELBED, false);
                    }

                    if (this.m_IsWave >= 1)
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TWAVE, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HWAVE, false);
                        if (this.m_IsWave >= 3)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.WACCWE, false);
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.WACCSN, false);
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.WPERBL, false);
                            if (this.m_IsWave == 4)
                            {
                                fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HRMS, false);
                                fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.WPER, false);
                                fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.WKAREF, false);
                                fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.DISLIT, false);
                            }
                        }
                    }

                    if (this.HasSalinity)
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SAL, true);
                    }

                    if (this.HasTemperature)
                    {
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TEM, true);

                        if (this.m_TEMBO > 0)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TATMT, false);
                        }

                        // The evaporation pair is read with version 7300 or later and an
                        // evaporative option above 1.
                        if (this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1 && m_ver >= 7300)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EVAPSWELT, false);
                            fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EVAPSWEL, false);
                        }
                    }
                    if (this.HasDye)
                    {
                        
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.DYE, true);
                    }
                    if (this.HasShellfish)
                    {

                        fieldStart = this.GetData(fieldStart, kStart, m_KC, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SHELLFISH, true);
                    }

                    if (this.HasToxics)
                    {
     
                        fieldStart = this.GetData(fieldStart, 0, 1, m_NTOX, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TOXB, true);
                        fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NTOX, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.TOX, true);
                    }

                    
                    if (this.HasSediment)
                    {

                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HBED, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SNDDP, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.HBRBED, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.BARDP, false);

                        if (this.HasCohesive)
                        {
                            
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SEDB, true);
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EFRSEDB, true);
                            fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NSED, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SED, true);
                        }

                        if (this.HasNoncohesive)
                        {
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SNDB, true);
                            fieldStart = this.GetData(fieldStart, 0, 1, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.EFRSNDB, true);
                            fieldStart = this.GetData(fieldStart, kStart, m_KC, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.SND, true);
                            if (this.m_IsBdldBc > 0)
                            {
                                // BDBHTASM and BDBLTASM are read together as one two-layer field
                                // of NSND classes, and either name selects this read.
                                fieldStart = this.GetData(fieldStart, 0, 2, m_NSND, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.BDBHTASM || parId == Parameters.BDBLTASM, true);
                            }
                        }

                        // Groundwater values are skipped here, 16 bytes per cell, inside the
                        // sediment branch.
                        if (this.m_model.GroundwaterModule != null && this.m_model.GroundwaterModule.ISGWIE > 0)
                        {
                            fieldStart += 16;
                            byteOffset += 16;
                        }
                    }

                    if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
                    {
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.FRAZ, false);
                        fieldStart = this.GetData(fieldStart, 0, 1, 1, c, this.m_Buffer, ref byteOffset, ref output, parId == Parameters.FRACAS, false);
                    }
                }
            }
            catch
            {
                j = 0;
            }
            return output;
        }

        /// <summary>
        /// Returns the byte size of one cell record when layered fields hold layercnt values. It
        /// counts the same groups as GetBuffer but tests m_IsGWIE for groundwater. Example:
        /// salinity only, no waves or sediment, layercnt 3: (1 + 3) * 4 = 16 bytes.
        /// </summary>
        public long GetCellSizeSGZ(int cellIdx, int layercnt)
        {
            int pos = 1;
            if (this.m_ver > 102 && this.m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0 && this.HasSediment)
            {
                pos = pos + 1;
            }
            if (this.m_IsWave > 0)
            {
                pos = pos + 1; //TWAVE            
                if (this.m_ver > 107)
                {
                    pos = pos + 1;//HWAVE
                }
                if (this.m_IsWave >= 3)
                {
                    pos = pos + 3;
                    if (this.m_ver > 107 && this.m_IsWave == 4)
                    {
                        pos = pos + 4;
                    }
                }
            }

            if (this.HasSalinity)
            {
                pos += layercnt;     //SAL
            }
            if (this.HasTemperature)
            {
                pos += layercnt;    //TEM

                if (this.m_model.AtmModule.Enabled)
                {
                    if (m_TEMBO > 0)
                    {
                        pos = pos + 1; //TATMT                            
                    }
                    if (m_ver >= 7300 && this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1)
                    {
                        pos = pos + 2; //EVAPSWELT & EVAPSWEL        
                    }
                }
            }

            if (this.HasDye)
            {
                pos += layercnt; //DYE
            }

            if (this.HasShellfish)
            {
                pos = pos + layercnt;
            }

            if (this.HasToxics)
            {
                pos = pos + this.m_NTOX;  //TOXB
                pos = pos + this.m_NTOX * layercnt;
            }

            if (this.HasSediment)
            {
                pos = pos + 4;
                if (this.HasCohesive)
                {
                    pos = pos + this.NSED * (layercnt + 2);
                }

                if (this.HasNoncohesive)
                {
                    pos = pos + this.NSND * (layercnt + 2);
                    if (m_BedLoad)
                    {
                        pos = pos + this.NSND * 2;  //BDBLTAS
                    }
                }
            }

            if (this.m_IsGWIE > 0)
            {
                pos = pos + 4;
            }

            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                pos = pos + 2;   //frazil and frac   
            }

            return pos * 4;
        }

        /// <summary>
        /// Returns the byte offset of a cell's layered values when each earlier cell holds KC - KL
        /// + 1 floats, caching the result in m_CellOffset. A stored value of 0 or less counts as
        /// not cached, so cell 0 is recomputed to 0 on each call. Example: m_KC 5 with cells 0 and
        /// 1 at KL 3 and 1 gives 12 + 20 = 32 bytes for cell 2.
        /// </summary>
        public override long GetCellPositionSGZ(int cellIdx)
        {
            long position = this.m_CellOffset[cellIdx];
            if (position <= 0L)
            {
                for (int c = 0; c < this.m_LC; c++)
                {
                    if (c == cellIdx)
                    {
                        break;
                    }
                    int lyrcnt = this.m_KC - this.m_model.Grid.Cells[c].KL + 1;

                    position = position + (lyrcnt * 4);
                }
                this.m_CellOffset[cellIdx] = position;
            }
            return position;
        }

        /// <summary>
        /// Counts the values in one 8.3 SGZ cell record when its layered fields hold lyrcnt values;
        /// GetCellPositionSGZ083 multiplies the count by 4. The groups follow the read order of
        /// ReadDataWC_v08_3_0_SGZCell, including groundwater counted only inside the sediment
        /// group. Example: salinity only, no waves or sediment, version not 110, lyrcnt 3: 1 + 3 =
        /// 4 values.
        /// </summary>
        public long Getbuffer(int lyrcnt)
        {
            int pos = 1;
            if(this.m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0)
            {
                if (this.HasCohesive || this.HasNoncohesive)
                {
                    pos++;
                }
            }

            // Version 110 counts one more bed value.
            if(this.m_ver == 110)
            {
                pos++;
            }

            if(this.m_IsWave >= 1)
            {
                pos++;
                // TWAVE counts from version 107, while the last four wave values need a version
                // above 107.
                if(this.m_ver >= 107)
                {
                    pos++;
                }
				if (m_IsWave >= 3)
				{
					pos = pos + 3;
					if (m_ver > 107)
					{
						pos = pos + 4;   //hrms, wper, wkaref, dislit
					}
				}
			}

            if (this.HasSalinity)
            {
                pos += lyrcnt;     //SAL
            }
            if (this.HasTemperature)
            {
                pos += lyrcnt;    //TEM

                if(m_TEMBO > 0)
                {
					pos++;
                }

                if(this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1 && this.m_ver >= 7300)
                {
					pos = pos + 2;
                }
            }

			if (this.HasDye)
            {
                pos += lyrcnt; //DYE
            }

            if (this.HasShellfish)
            {
                pos = pos + lyrcnt;
            }

            if (this.HasToxics)
            {
                pos = pos + this.m_NTOX;  //TOXB
                pos = pos + this.m_NTOX * lyrcnt;
            }

            if (this.HasSediment)
            {
                pos = pos + 4;
                if (this.HasCohesive)
                {
                    pos = pos + this.NSED * (lyrcnt + 2);
                }

                if (this.HasNoncohesive)
                {
                    pos = pos + this.NSND * (lyrcnt + 2);
                    if(this.m_IsBdldBc > 0)
                    {
                        pos = pos + this.NSND * 2;  //BDBLTAS
                    }
                }

                if (m_IsGWIE > 0)
                {
                    pos = pos + 4;
                }
            }

            if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
            {
                pos = pos + 2;   //frazil and frac   
            }

            return pos;
        }

        /// <summary>
        /// Returns the byte offset of a cell's record in the SGZ record area: the sum of
        /// Getbuffer(KC - KL + 1) * 4 over every earlier cell. Two earlier cells of 4 and 6 values
        /// put the third at 40 bytes. The result is cached in m_CellOffset, with 0 meaning not yet
        /// computed. GetCellPositionSGZ uses the same array, so whichever method fills an entry
        /// first decides what the other returns.
        /// </summary>
        public long GetCellPositionSGZ083(int cellIdx)
        {
            long position = this.m_CellOffset[cellIdx];
            if (position == 0)
            {
                for (int c = 0; c < this.m_LC; c++)
                {
                    if (c == cellIdx)
                    {
                        break;
                    }
                    int lyrcnt = this.m_KC - this.m_model.Grid.Cells[c].KL + 1;

                    position = position + (this.Getbuffer(lyrcnt) * 4);

                }
                this.m_CellOffset[cellIdx] = position;
            }
            return position;
        }

        /// <summary>
        /// Reads one parameter for chosen cells straight from the stream in the 8.3 SGZ layout,
        /// without loading the whole snapshot. GetCellPositionSGZ083 locates each cell's record,
        /// which is then walked field by field. GetCellData_083 moves fieldStart through its ref
        /// argument, so the call order must match Getbuffer's counts. The loop stops as soon as
        /// Utilities.AskToESC or Utilities.isEscape reports true, leaving later cells unfilled.
        /// </summary>
        public float[][][] ReadDataWC_v08_3_0_SGZCell(Parameters parId, int timeIdx, int[] cellIdx)
        {
	        bool bLTMT = m_model.HydroModule.ISLTMT == 1;
            int itemCnt, k = 0;
            int cells = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] output = null;
            EFDC.Parameter.Parameter param = m_model.GetParameter(parId);
            // The output has the model parameter's classes and layers and one slot per requested
            // cell.
            ArrayResize.Resize3D(ref output, param.Classes, cells, param.Layers);

            // The snapshot start skips the header, timeIdx earlier blocks and the time prefix;
            // header 120, block 2000, timeIdx 3 and offset 8 give 6128.
            long nextBlockStart = this.m_HeaderSize + timeIdx * this.m_BlockSize + this.m_FieldOffset;
            long fieldStart = nextBlockStart;
            bool isOpen = this.IsOpened;
            if (!isOpen)
            {
                this.Open(false);
            }
            this.m_Stream.Position = nextBlockStart;


            // With sediment, the LC-wide int block comes first. Each cell's ITNWCSED sits at c * 4
            // within it, and the record area starts after the block.
            if (this.HasSediment)
            {
                for (int i = 0; i < cells; i++)
                {
                    int c = (cellIdx == null) ? i : cellIdx[i];
                    Cell cell = this.m_model.Grid.Cells[c];
                    if (cell != null)
                    {
                        fieldStart = nextBlockStart + (c * 4);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ITNWCSED, false);
                    }
                }
                nextBlockStart = nextBlockStart + (m_LC * 4);
            }


            for (int i = 0; i < cells; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    break;
                }

                int c = (cellIdx == null) ? i : cellIdx[i];
                Cell cell = this.m_model.Grid.Cells[c];
                if (cell != null)
                {
                    k = cell.KL - 1;
                    fieldStart = nextBlockStart + this.GetCellPositionSGZ083(c);

                    if (this.m_IsBedStr == 1 && this.m_model.SedimentBed.NSEDFLUME == 0 && (this.HasCohesive || this.HasNoncohesive))
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.BEDELEV, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ELBED, false);
                    }
                    else
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ZBRADJ, false);  //ZB/HBED
                    }

                    if (this.m_IsWave >= 1)
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.TWAVE, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HWAVE, false);
						if (this.m_IsWave >= 3)
						{
							this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WACCWE, false);
							this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WACCSN, false);
							this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WPERBL, false);
							if (this.m_IsWave == 4)
							{
								this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HRMS, false);
								this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WPER, false);
								this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WKAREF, false);
								this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.DISLIT, false);
							}
						}
					}

                    if (this.HasSalinity || (bLTMT && m_model.isAQModel))
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.SAL, true);
                    }

                    if (this.HasTemperature || (bLTMT && m_model.isAQModel))
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.TEM, true);
                        if (m_TEMBO > 0)
                        {
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.TATMT, false);
                        }

                        if (this.m_model.TempModule.ControlData.EvaporativeLosses.Option > 1 && m_ver >= 7300)
                        {
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.EVAPSWELT, false);
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.EVAPSWEL, false);
                        }
                    }
                    if (this.HasDye)
                    {
 
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.DYE, true);
                    }
                    if (this.HasShellfish)
                    {

                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.SHELLFISH, true);
                    }

                    if (this.HasToxics)
                    {

                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NTOX, cells, i, ref output, parId == Parameters.TOXB, true);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NTOX, cells, i, ref output, parId == Parameters.TOX, true);
                    }

                    if (this.HasSediment)
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HBED, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.SNDDP, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HBRBED, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.BARDP, false);

                        if (this.HasCohesive)
                        {

                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSED, cells, i, ref output, parId == Parameters.SEDB, true);
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSED, cells, i, ref output, parId == Parameters.EFRSEDB, true);
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NSED, cells, i, ref output, parId == Parameters.SED, true);
                        }

                        if (this.HasNoncohesive)
                        {
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSND, cells, i, ref output, parId == Parameters.SNDB, true);
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSND, cells, i, ref output, parId == Parameters.EFRSNDB, true);
                            this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NSND, cells, i, ref output, parId == Parameters.SND, true);
                            if (this.m_IsBdldBc > 0)
                            {
                                this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 2, m_NSND, cells, i, ref output, parId == Parameters.BDBHTASM || parId == Parameters.BDBLTASM, true);
                            }
                        }

                        // Groundwater values are skipped in place, 16 bytes, inside the sediment
                        // branch, as Getbuffer counts them.
                        if (this.m_IsGWIE > 0)
                        {
                            fieldStart = fieldStart + 16;
                        }
                    }

                    if (this.m_ver >= 7300 && this.m_model.TempModule.ControlData.Ice.IceOption >= 3)
                    {
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.FRAZ, false);
                        this.GetCellData_083(ref fieldStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.FRACAS, false);
                    }
                }
            }
            if (!isOpen)
            {
                this.Close();
            }
            return output;
        }

        /// <summary>
        /// Reads one parameter for chosen cells in the non-SGZ cell-major layout by seeking
        /// straight to it. Every record is m_CellSize bytes, and the field's offset inside it comes
        /// from the table the scanner built. Only the requested field is read, through the switch
        /// below. It returns null when the file has no such field, and parameters without a case
        /// leave the output unfilled.
        /// </summary>
        public float[][][] ReadDataWC_v08_3_0_Cell(Parameters parId, int timeIdx, int[] cellIdx)
        {
            int k = 0;
            int c;
            int cells = (cellIdx == null) ? m_LC : cellIdx.Length;
            float[][][] output = null;

            if (!this.m_items.ContainsKey(parId))
            {
                return null;
            }

            OutputItem item = this.m_items[parId];

            EFDC.Parameter.Parameter param = m_model.GetParameter(parId);
            if(param != null)
            {
                // Classes and layers come from the registered item; the model's parameter lookup
                // only decides whether output is sized.
                ArrayResize.Resize3D(ref output, item.Classes, cells, item.Layers);
            }

            long nextBlockStart = this.m_HeaderSize + timeIdx * this.m_BlockSize + this.m_FieldOffset;
            long fieldStart = 0;

            // ITNWCSED lives in the LC-wide block ahead of the records, so all requested cells are
            // read from there in one call.
            if (HasSediment && parId == Parameters.ITNWCSED && m_ver > 106)
            {
                GetCellData(nextBlockStart, ref m_Stream, ref m_Reader, 0, 1, 1, cellIdx, ref output, parId == Parameters.ITNWCSED, false);
                return output;
            }

            // fieldStart here is the size of that leading block, which every record offset must
            // skip.
            fieldStart = (this.HasSediment && this.m_ver > 106) ? m_LC * 4 : 0;

            for (int i = 0; i < cells; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    break;
                }

                c = (cellIdx == null) ? i : cellIdx[i];
                Cell cell = this.m_model.Grid.Cell(c + 1);
                if (cell != null)
                {
                    if(!IsSGZ(false))
                    {
                        // Example: header 100, block 1000, timeIdx 2, offset 8, cell 3 with
                        // 40-byte records, item offset 12 and a 10-cell leading block: 100 + 2000
                        // + 8 + 120 + 12 + 40 = 2280.
                        nextBlockStart = m_HeaderSize + timeIdx * this.m_BlockSize + m_FieldOffset + (c * m_CellSize) + item.Offset + fieldStart;
                    }

                    // k stays 0 unless IsSGZ is true.
                    k = (this.IsSGZ(false)) ? this.m_model.Grid.Cells[i].KL - 1 : 0;

                    switch (parId)
                    {
                        case Parameters.BEDELEV:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.BEDELEV, false);
                            break;
                        case Parameters.ELBED:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ELBED, false);
                            break;
                        case Parameters.ZBRADJ:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ZBRADJ, false);
                            break;
                        case Parameters.TWAVE:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.TWAVE, false);
                            break;
                        case Parameters.HWAVE:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HWAVE, false);
                            break;
						case Parameters.WACCWE:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WACCWE, false);
							break;
						case Parameters.WACCSN:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WACCSN, false);
							break;
						case Parameters.WPERBL:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WPERBL, false);
							break;
						case Parameters.HRMS:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HRMS, false);
							break;
						case Parameters.WPER:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WPER, false);
							break;
						case Parameters.WKAREF:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.WKAREF, false);
							break;
						case Parameters.DISLIT:
							this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.DISLIT, false);
							break;
						case Parameters.SAL:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.SAL, true);
                            break;
                        case Parameters.TEM:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.TEM, true);
                            break;
                        case Parameters.TATMT:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.TATMT, false);
                            break;
                        case Parameters.EVAPSWELT:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.EVAPSWELT, false);
                            break;
                        case Parameters.EVAPSWEL:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.EVAPSWEL, false);
                            break;
                        case Parameters.DYE:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.DYE, true);
                            break;
                        case Parameters.SHELLFISH:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, 1, cells, i, ref output, parId == Parameters.SHELLFISH, true);
                            break;
                        case Parameters.TOXB:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NTOX, cells, i, ref output, parId == Parameters.TOXB, true);
                            break;
                        case Parameters.TOX:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NTOX, cells, i, ref output, parId == Parameters.TOX, true);
                            break;
                        case Parameters.ITNWCSED:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.ITNWCSED, false);
                            break;
                        case Parameters.HBED:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HBED, false);
                            break;
                        case Parameters.SNDDP:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.SNDDP, false);
                            break;
                        case Parameters.HBRBED:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.HBRBED, false);
                            break;
                        case Parameters.BARDP:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.BARDP, false);
                            break;
                        case Parameters.SEDB:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSED, cells, i, ref output, parId == Parameters.SEDB, true);
                            break;
                        case Parameters.EFRSEDB:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSED, cells, i, ref output, parId == Parameters.EFRSEDB, true);
                            break;
                        case Parameters.SED:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NSED, cells, i, ref output, parId == Parameters.SED, true);
                            break;
                        case Parameters.SNDB:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSND, cells, i, ref output, parId == Parameters.SNDB, true);
                            break;
                        case Parameters.EFRSNDB:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, m_NSND, cells, i, ref output, parId == Parameters.EFRSNDB, true);
                            break;
                        case Parameters.SND:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, k, m_KC, m_NSND, cells, i, ref output, parId == Parameters.SND, true);
                            break;
                        // Either bedload name reads the same two-layer field.
                        case Parameters.BDBHTASM:
                        case Parameters.BDBLTASM:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 2, m_NSND, cells, i, ref output, parId == Parameters.BDBHTASM || parId == Parameters.BDBLTASM, true);
                            break;
                        case Parameters.FRAZ:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.FRAZ, false);
                            break;
                        case Parameters.FRACAS:
                            this.GetCellData_083(ref nextBlockStart, ref this.m_Stream, ref this.m_Reader, 0, 1, 1, cells, i, ref output, parId == Parameters.FRACAS, false);
                            break;

                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Reads all data from the output file for the specified type of data and time index
        /// </summary>
        /// <param name="parId">Which parameter are we interested in</param>
        /// <param name="timeIdx">The time index in the ouput that we are intersted in</param>
        /// <returns>An array of float values that corresponed to the layer,cell,class requested</returns>
        public override float[][][] ReadCellData(Parameters parId, int timeIdx, int[] cellIdx = null)
        {
            // Opens a closed reader for the call and closes it before a normal return. Versions
            // 8400 and later use the base per-cell reader; older files go to the SGZ or the plain
            // cell-major reader according to IsSGZ(false).
            float[][][] output = null;
            bool isOpen = this.IsOpened;
            if (!isOpen)
            {
                this.Open(false);
            }

            if(this.m_model != null && this.m_KC != this.m_model.Grid.KC)
            {
                LimitedLogger.Log("Warning: Invalid EE_WC file: KC does not match!");
                return null;
            }

            if (this.m_ver >= 8400)
            {
                output = this.ReadCell_084(parId, timeIdx, cellIdx, true);
            }
            else
            {
                if (this.IsSGZ(false))
                {
                    output = this.ReadDataWC_v08_3_0_SGZCell(parId, timeIdx, cellIdx);
                }
                else
                {
                    output = this.ReadDataWC_v08_3_0_Cell(parId, timeIdx, cellIdx);
                }
            }

            if (!isOpen)
            {
                this.Close();
            }

            return output;
        }

        /// <summary>
        /// Reads ITNWCSED for a snapshot and returns it as ints, replacing m_TopLayer with a new
        /// array indexed by position in the request, or by grid order when cellIdx is null.
        /// ReadBedOut instead indexes by cell, whereas a partial request here shrinks m_TopLayer to
        /// the requested cells. When the read returns null, m_TopLayer is left unchanged.
        /// </summary>
        public Int32[] ReadBedTop(int timeIdx, int[] cellIdx = null)
        {
            int layerRangeCount = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            float[][][] output = this.ReadData(Parameters.ITNWCSED, timeIdx, cellIdx);
            SedimentModule sedModule = m_model.SedimentModule;
            if (output == null)
            {
                return null;
            }
            // The float values are truncated to int by the cast.
            m_TopLayer = new int[layerRangeCount];
            for (int i = 0; i < layerRangeCount; i++)
            {
                m_TopLayer[i] = (Int32)output[0][i][0];
            }

            return this.m_TopLayer;
        }
		#endregion
	}
}
