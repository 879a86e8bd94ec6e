/*
 * Manages the phytoplankton (algae) groups of a water-quality model. It builds default groups from
 * the water-quality settings and keeps the group list `Classes` and its count `m_NC` in step. It
 * reads and writes the group parameters as JSON, the initial conditions as phyto.inp, and one
 * concentration time-series file per group. It also converts an older layout, where three algae
 * occupied the first water-quality slots, into one where the algae follow 19 other constituents.
 * `ReadFromFiles` must load the JSON before phyto.inp, because the JSON read rebuilds `Classes`
 * and sets the count that the initial-condition read uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Constants;
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.CommonGUI;
using EVRALIX.CommonGUI.Dialogs;
using EVRALIX.EFDC.BoundaryConditions;
using ArrayResize = EVRALIX.Common.SystemHelpers.ArrayResize;
using InputFormat = Constants.Enums.InputFormat;
using Path = System.IO.Path;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Holds the algae groups in `Classes`, with `m_NC` as their count; `IC`, `header`, `m_NC`,
	/// `m_model` and the IC file helpers come from the base class.
	/// </summary>
	public class PhytoplanktonModule : WCTransportModule<PhytoplanktonClass>
	{
		/// <summary>
		/// Copied to and from the JSON data in `ReadPhytoplanktonJSON` and `GetDataFrom`.
		/// </summary>
		public int initial_flag;
		public int growth_kinetic_flag;
		
		/// <summary>
		/// Boundary cells for this module; `GetDataFrom` replaces them with a deep clone of the
		/// source's list.
		/// </summary>
		public List<WQ_Boundary> bcCells = new List<WQ_Boundary>();

		#region Properties
        /// <summary>
        /// The setter goes through `ResizeClasses`, so the list is trimmed or padded to the new
        /// count, and it also discards the cached initial-condition statistics.
        /// </summary>
        public int NALGAE { get { return m_NC; } set { ResizeClasses(value);  ICStats = null; } }
        #endregion

		#region Constructors
		/// <summary>
		/// With no water-quality module there is one default group; with an IsWQ102 module there
		/// are four fixed groups; otherwise `Classes` starts empty. `m_prec` of 5 sets the number
		/// width used when writing phyto.inp (5 + 9 = 14 characters).
		/// </summary>
		public PhytoplanktonModule(Model model) : base(model, EVRALIX.EFDC.BoundaryConditions.ConstituentType.Zooplankton, 1)
		{
            FileIC = "phyto.inp";
            FileBC = "physer.inp";
			m_prec = 5;
			m_NC = 0;
			Classes = new List<PhytoplanktonClass>();
			PhytoplanktonClass phyto = null;

            WaterQualityModule wq = model.WQModule;
			if (wq == null)
			{
                phyto = new PhytoplanktonClass(1, 0);
                phyto.Name = "Algae 1";
                phyto.Units = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                phyto.UnitLabel = "mg C/L";
                Classes.Add(phyto);
			}
			else if (wq.IsWQ102)
			{
                // cyanobacteria
                phyto = new PhytoplanktonClass(0, wq.NWQZ); 
                phyto.Name = "Cyanobacteria";
                phyto.group_index = 1;
                phyto.Units = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                phyto.UnitLabel = "mg C/L"; 
                // Each of the first three groups is active when the matching water-quality class
                // has `ISTRWQ` above zero, so `wq.Classes` must hold at least three entries here.
                phyto.IsActive = wq.Classes[0].ISTRWQ > 0;
                Classes.Add(phyto);

                // diatoms
                phyto = new PhytoplanktonClass(1, wq.NWQZ); 
                phyto.group_index = 2;
                phyto.Name = "Diatoms";
                phyto.Units = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
				phyto.UnitLabel = "mg C/L";
                phyto.IsActive = wq.Classes[1].ISTRWQ > 0;
				Classes.Add(phyto);

                // green algae
                phyto = new PhytoplanktonClass(2, wq.NWQZ); 
                phyto.group_index = 3;
                phyto.Name = "Green Algae";
                phyto.Units = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                phyto.UnitLabel = "mg C/L"; 
                phyto.IsActive = wq.Classes[2].ISTRWQ > 0;
                Classes.Add(phyto);

                // macrophytes
                phyto = new PhytoplanktonClass(3, wq.NWQZ); 
                phyto.group_index = 4;
                phyto.Name = "Macrophytes";
                phyto.Units = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter(); 
                phyto.UnitLabel = "mg C/L"; 
                // Macrophytes have no matching water-quality class entry; their active state comes
                // from `IDNOTRVA` instead.
                phyto.IsActive = wq.IDNOTRVA > 0;
                Classes.Add(phyto);
			}
			// `m_NC` is assigned directly rather than through `NALGAE`, so `ResizeClasses` is not
			// run on the list just built.
			m_NC = Classes.Count;
		}

        /// <summary>
        /// Copies the flags, boundary cells and groups from another module; a null source leaves
        /// this module unchanged.
        /// </summary>
        public void GetDataFrom(PhytoplanktonModule phyto)
        {
            if (phyto == null)
            {
                return;
            }
            initial_flag = phyto.initial_flag;
            growth_kinetic_flag = phyto.growth_kinetic_flag;
            bcCells = phyto.bcCells.DeepClone();
            Classes = phyto.Classes.DeepClone();
            // Runs after `Classes` is replaced, so `m_NC` takes the source's count. When the
            // source's list length already equals its `NALGAE`, no groups are added or removed and
            // only the cached statistics are cleared.
            NALGAE = phyto.NALGAE;
        }
		#endregion

		#region Methods

		/// <summary>
		/// Trims groups from the end of the list, or appends new ones numbered `Count + 1`. For
		/// example, 4 groups resized to 2 drops the last two, and 4 resized to 6 appends groups
		/// numbered 5 and 6. New groups are sized to the water-quality zone count.
		/// </summary>
		public override void ResizeClasses(int NC)
		{
            // override base classes
            m_NC = NC;
            
            // A null list is replaced with an empty one, so the padding loop below can build the
            // whole list.
            Classes = Classes ?? new List<PhytoplanktonClass>();

            while (Classes.Count > m_NC)
            {
                Classes.RemoveAt(Classes.Count - 1);
            }
            
            int nwqz = 0;
            // The zone count stays 0 when there is no model or water-quality module, so new groups
            // get zero-length zone arrays.
            if (m_model != null && m_model.WQModule != null)
            {
                nwqz = m_model.WQModule.NWQZ;
            }
            while (Classes.Count < m_NC)
            {
                Classes.Add(new PhytoplanktonClass(Classes.Count + 1, nwqz));
            }
         
        }

        /// <summary>
        /// Re-applies the current count, which reconciles the list length with `m_NC` without
        /// changing it.
        /// </summary>
        public override void ResizeArrays()
        {
            ResizeClasses(m_NC);
        }

        /// <summary>
        /// Resizes every group's per-zone arrays to `nwqz` zones; call this when the water-quality
        /// zone count changes.
        /// </summary>
        public void ResizeArraysNWQZ(int nwqz)
        {
            foreach (PhytoplanktonClass phyto in Classes)
            {
                phyto.ResizeArrays(nwqz);
            }
        }


        /// <summary>
        /// Resets the header table to a single phyto.inp entry with empty text.
        /// </summary>
        public override void InitializeHeaderArray()
		{
			header.Clear();
			header.Add("phyto.inp", "");
		}

        /// <summary>
        /// Counts the groups whose `mobility_flag` equals the argument exactly; the default of 0
        /// counts fixed groups, according to the labels in `SpeciesTable`.
        /// </summary>
        public int CountMobility(int mobility_flag = 0)
        {
            int count = 0;
            for(int i = 0; i < Classes.Count; i ++)
            {
                if(Classes[i].mobility_flag == mobility_flag)
                {
                    count ++;
                }
            }
            return count;
        }
        #endregion

        #region File IO
        /// <summary>
        /// A JSON file is looked for first as wq_biota.jnp, then as WQ_ALGAE.JNP. Its read must
        /// come before the phyto.inp read, because it rebuilds `Classes` and sets `m_NC`, which
        /// bounds the classes read from phyto.inp.
        /// </summary>
        public void ReadFromFiles(Model model, string strPath, IODiagnostic diag, string fileName = "allfiles")
        {
            string filePath = Path.Combine(strPath, "wq_biota.jnp");
            if (!File.Exists(filePath))
            {
                filePath = Path.Combine(strPath, "WQ_ALGAE.JNP");
            }
            if (File.Exists(filePath))
            {
                ReadPhytoplanktonJSON(model, filePath);
            }

            int nLayers = model.Grid.KC;

            filePath = Path.Combine(strPath, "phyto.inp");
            if (File.Exists(filePath))
            {
                // Reads initial conditions for classes 0 up to `m_NC` over `KC` layers; a missing
                // phyto.inp leaves `IC` as it was.
                ReadFromFileIC(strPath, "phyto.inp", ref IC, nLayers, 0, m_NC, diag);
            }
        }

        /// <summary>
        /// Reads one wqalgsrNN.inp file per algae group, and only when `fileName` is "allfiles".
        /// Each group's series flag sits at `NWQCSR[19 + i]`; for example, group 0 checks
        /// `NWQCSR[19]` and reads wqalgsr01.inp. With `import` set, every group's file is read
        /// whatever its flag.
        /// </summary>
        public void ReadTimeSeries(Model model, List<WaterQualityDataSeries> data, string strPath, IODiagnostic diag, string fileName = "allfiles", bool import = false)
        {
            string cwqSrFile = "";  

            int nLayers = model.Grid.KC;

            WaterQualityModule wqModule = model.WQModule;
            PhytoplanktonModule phytoplankton = model.PhytoModule;
            ZooplanktonModule zooplankton = model.ZoopModule;

            // The group count comes from the model's phytoplankton module, not necessarily from
            // this instance.
            int nphyto = phytoplankton != null ? phytoplankton.NALGAE : 0;
            int nzoop = zooplankton != null ? zooplankton.NZOOP : 0;
		
            int baseiwqz = 3 + 16;  // index where the algae class come
            int maxiwqz = baseiwqz + nphyto + nzoop;  
            
            if (fileName.Equals("allfiles"))
            {
                // The loop also stops once the flag index would run past the end of `NWQCSR`.
                for (int i = 0; i < nphyto && (i + baseiwqz) < wqModule.NWQCSR.Length; i++)
                {
                    // This is equivalent to `import` or a positive series flag.
                    if ((import) || (!import && wqModule.NWQCSR[(i + baseiwqz)] > 0))
                    {
                        // The D2 format pads the number to two digits: group index 0 gives
                        // "wqalgsr01.inp", and index 11 gives "wqalgsr12.inp".
                        cwqSrFile = "wqalgsr" + $"{(i + 1):D2}" + ".inp";
                        EVRALIX.EFDC.BoundaryConditions.WaterQualityData.ReadFromCWQSRFile(
                            model,
                            data,
                            DataSeriesType.WaterQuality,
                            nLayers,
                            wqModule.NWQV,
                            strPath, 
                            diag,
                            cwqSrFile);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the group parameters as JSON only for the JSON format. It always writes
        /// phyto.inp. When water-quality series exist, it then writes one series file per active
        /// group.
        /// </summary>
        public override void WriteToFiles(Model model, string strPath, IODiagnostic diag, InputFormat fileFormat = InputFormat.EEMS10)
        {
            string fileName; 
            if (fileFormat == InputFormat.JSON)
            {
                fileName = Path.Combine(strPath, "wq_biota.jnp".ToLower());
                Console.WriteLine("Writing " + fileName);
                WritePhytoplanktonJSON(model, fileName);
            }
            
            // With `m_prec` 5 this becomes " {0,14:0.0000000e-0}": values right-aligned in 14
            // characters, in scientific notation with seven decimals.
            string fmt1 = " {0," + (m_prec + 9).ToString() + ":0.0000000e-0}";   
            string fmt = "{0,14:" + Settings.TimeFormat + "}";

            Console.WriteLine("Writing phyto.inp");
            WriteToFileIC(strPath, IC, 0, m_NC, "phyto.inp", fmt1, fileFormat);

            WaterQualityModule wqModule = model.WQModule;
            PhytoplanktonModule phyto = model.PhytoModule;
            // 22 - 3 = 19, the same first algae row used by `ReadTimeSeries`; group `i` reads row
            // `i + 19` of each series' `Values`.
            int baseiwqz = 22-3;  // index where the algae class come
           
            // `nphyto` stays 0, so files are numbered by `counter`, which counts active groups
            // only. If groups 0 and 2 are active, they are written as wqalgsr01.inp and
            // wqalgsr02.inp, but their data come from rows 19 and 21.
            int nphyto = 0;  

            int counter = 0;
            if (wqModule.CWQSR.Count > 0)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    if (phyto.Classes[i].IsActive)
                    {
                        fileName = Path.Combine(strPath, "wqalgsr" + $"{(nphyto + counter + 1):D2}" + ".inp");
                        var filePath = Path.Combine(strPath, fileName);

                        try
                        {
                            // The whole path is lowercased before the file is created.
                            using (var s = new StreamWriter(filePath.ToLower()))
                            {
                                Console.WriteLine("Writing " + fileName);
                                // The header is always written in the EEMS103 layout, whatever
                                // `fileFormat` is.
                                WaterQualityData.WriteALGAESRFileHeader(
                                    model,
                                    s,
                                    "wqalgsr" + $"{(nphyto + counter + 1):D2}" + ".inp",
                                    phyto.Classes[i].NameWithUnits(),
                                    InputFormat.EEMS103);

                                // The line of series formats is omitted for EEMS85 output, and is
                                // taken from the first series.
                                if (fileFormat != InputFormat.EEMS85)
                                {
                                    EFDC_Data.WriteSeriesFormats(s, wqModule.CWQSR[0]);
                                }

                                for (int j = 0; j < wqModule.CWQSR.Count; j++)
                                {
                                    var dseries = wqModule.CWQSR[j];
                                    // A series is skipped when it is null, unnamed, or has no row
                                    // for this group's constituent index.
                                    if (dseries == null || (i + baseiwqz) >= dseries.Values.GetLength(0) || dseries.Name == "")
                                    {
                                        continue;
                                    }

                                    dseries.CheckWeighting(false, (i + baseiwqz), 0.0001);
										
                                    // write the series header
                                    EFDC_Data.WriteSeriesHeader(s, dseries);

                                    for (int n = 0; n < dseries.RowCnt; n++)
                                    {
                                        // A series' own time format replaces `fmt` and stays in
                                        // place for later series that have none.
                                        if (!string.IsNullOrEmpty(dseries.TimeFormat))
                                        {
                                            fmt = "{0,14" + ":" + dseries.TimeFormat + "}";
                                        }
                                        s.Write(fmt, dseries.Times[n]);
                                        // With weighting on, one value is written per time row,
                                        // using only columns whose weight magnitude exceeds 1e-9.
                                        // Without weighting, each column is written with its own
                                        // format.
                                        if (dseries.IsWeighting)
                                        {
                                            double avg = 0.0;
                                            double divisor = 0.0;
                                            double cnt = 0;
                                            for (int c = 0; c < dseries.ColCnt; c++)
                                            {
                                                if (Math.Abs(dseries.Weights[c]) > 1e-09)
                                                {
                                                    avg += dseries.Values[(i  + baseiwqz), n, c] / dseries.Weights[c];
                                                    divisor += (dseries.Weights[c]);
                                                    cnt += 1;
                                                }
                                            }
                                            s.Write(" {0,9" + ":" + dseries.Formats[0] + "}", avg / cnt);
                                        }
                                        else
                                        {
                                            for (int c = 0; c < dseries.ColCnt; c++)
                                            {
                                                s.Write(" {0,9" + ":" + dseries.Formats[c] + "}", dseries.Values[(i + baseiwqz), n, c]);
                                            }
                                        }
                                        s.WriteLine();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is reported without being thrown, so the remaining groups
                            // are still written.
                            CommonLib.ShowReadWriteFileError(filePath, ex, false);
                        }
                        // Advances even after a failed write, so the next active group still takes
                        // the next file number.
                        counter++;
                    }
                }
            }
        }
		#endregion

        #region JSON
        /// <summary>
        /// Serializes a `PhytoplanktonData` snapshot built from the model as indented JSON; a write
        /// failure is reported instead of thrown.
        /// </summary>
        public void WritePhytoplanktonJSON(Model model, string fileName)
        {
            PhytoplanktonData data = new PhytoplanktonData(model);

            try
            {
                // Serialize the data to JSON
                string json = JsonConvert.SerializeObject(data, Formatting.Indented);

                // Write the JSON to a file
                File.WriteAllText(fileName, json);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, false);
            }
        }


        /// <summary>
        /// Takes `factor_to_modify_phosphorus_to_carbon_ratio` from each group's "stoichiometry"
        /// object in the raw JSON and stores it in `factor_to_modify_C_to_P_ratio`. Groups are
        /// matched by position, and only when the JSON group count equals `phyto.groups.Count`.
        /// </summary>
        private void Getstoichiometry(JObject js, PhytoplanktonData phyto)
        {
            try
            {
                if (js.ContainsKey("groups"))
                {
                    JArray groups = JArray.Parse(js["groups"].ToString());
                    float factor = 0;
                    if (groups != null && groups.Count == phyto.groups.Count)
                    {
                        for (int i = 0; i < phyto.groups.Count; i++)
                        {
                            var group = JObject.Parse(groups[i].ToString());
                            if (group.ContainsKey("stoichiometry"))
                            {
                                var stoichiometry = JObject.Parse(group["stoichiometry"].ToString());
                                if (stoichiometry.ContainsKey("factor_to_modify_phosphorus_to_carbon_ratio"))
                                {
                                    EVRALIX.Common.FileFormats.JSON.ToFlt(stoichiometry, "factor_to_modify_phosphorus_to_carbon_ratio", ref factor);
                                    phyto.groups[i].stoichiometry.factor_to_modify_C_to_P_ratio = factor;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse error is shown in a dialog and the remaining groups are not processed.
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds `Classes` from the JSON groups and carries over each old group's active flag
        /// and constant initial value by position. For example, with 4 old groups and 5 JSON
        /// groups, the first four keep their old values and the fifth keeps what its constructor
        /// gave it. A missing file leaves everything unchanged.
        /// </summary>
        private void ReadPhytoplanktonJSON(Model model, string fileName)
        { 
            if(!File.Exists(fileName))
            {
                return;
            }

            // Read the JSON string from the file
            string json = File.ReadAllText(fileName);

            try
            {
                // Deserialize the JSON string to PhytoplanktonData object
                PhytoplanktonData data = JsonConvert.DeserializeObject<PhytoplanktonData>(json);

                if (data != null)
                {
                    // These are saved before `Classes.Clear()`, which would otherwise discard
                    // them.
                    List<bool> is_active = new List<bool>();
                    List<float> ic = new List<float>();
                    foreach (PhytoplanktonClass p in Classes)
                    {
                        is_active.Add(p.IsActive);
                        ic.Add(p.IC_Constant);
                    }
                    Classes.Clear();

                    JObject jsonObject = JObject.Parse(json);
                    // Runs before the groups are turned into classes, so the stoichiometry factor
                    // is already in `data.groups` when each class is built.
                    Getstoichiometry(jsonObject, data);
                    for (int i = 0; i < data.groups.Count; i++)
                    {
                        var phyto = new PhytoplanktonClass(i + 1, data.groups[i]);
                        if (model.WQModule != null)
                        {
                            // New groups are sized to the current zone count; without a
                            // water-quality module they keep their constructed sizes.
                            phyto.ResizeArrays(model.WQModule.NWQZ);
                        }
                        // Characters that are invalid in file names are replaced with '_' in each
                        // group's name.
                        phyto.Name = Utilities.SanitizeFileName(phyto.Name, '_');

                        if (i < is_active.Count)
                        {
                            phyto.IsActive = is_active[i];
                        }

                        if (i < ic.Count)
                        {
                            phyto.IC_Constant = ic[i];
                        }
                        Classes.Add(phyto);
                    }
                    // Setting the count through `NALGAE` makes `m_NC` match the rebuilt list and
                    // clears the cached statistics.
                    NALGAE = Classes.Count;
                    initial_flag = data.initial_flag;
                    growth_kinetic_flag = data.growth_kinetic_flag;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a 55-row parameter table: column 0 holds the labels, and each following column
        /// holds one group. The row order in the label block and the value block must stay matched.
        /// </summary>
        public DataTable SpeciesTable(List<PhytoplanktonClass> group)
        {
            DataTable table = new DataTable("group");

            table.Columns.Add("Parameter");
            for (int j = 0; j < group.Count; j++)
            {
                table.Columns.Add(string.Format("Group {0}", j + 1));
            }

            DataRow row = null;
            int nrow = 0;
            {
                // 55 rows, numbered 0 to 54, one for each labeled parameter below.
                nrow = 55;
               
                for (int j = 0; j < nrow; j++)
                {
                    row = table.NewRow();
                    table.Rows.Add(row);
                }
            }

            table.Rows[0][0] = "Name";
            table.Rows[1][0] = "Group (0=unknown, 1=cyanos, 2=diatoms, 3=greens, 4=macros)";
            table.Rows[2][0] = "Mobility flag (0=fixed, 1=floating)"; 
            table.Rows[3][0] = "Settling velocity (m/day)"; 
            table.Rows[4][0] = "C:chlorophyll ratio for algae (mg C/μg Chl)"; 
            table.Rows[5][0] = "Nitrogen to Carbon ratio (gN/gC)"; 
            table.Rows[6][0] = "Silica to Carbon ratio (gSi/gC)"; 
            table.Rows[7][0] = "Max. growth rate (1/day)"; 
            table.Rows[8][0] = "Optimal depth for algae growth (m)"; 
            table.Rows[9][0] = "Lower optimal temperature for growth (deg. C)"; 
            table.Rows[10][0] = "Upper optimal temperature for growth (deg. C)"; 
            table.Rows[11][0] = "Effect of temperature below optimal on growth"; 
            table.Rows[12][0] = "Effect of temperature above optimal on growth"; 
            table.Rows[13][0] = "Photosynthesis oxygen-to-carbon ratio"; 
            table.Rows[14][0] = "Phosphorus half-saturation for algae (mg/L)"; 
            table.Rows[15][0] = "Nitrogen half-saturation for algae (mg/L)"; 
            table.Rows[16][0] = "Silica half-saturation for algae diatoms (mg/L)"; 
            table.Rows[17][0] = "Salinity at which microsystis growth is halved for cyanobacteria"; 
            table.Rows[18][0] = "Basal metabolism rate (1/day)"; 
            table.Rows[19][0] = "Macroalgae respiration oxygen-to-carbon ratio"; 
            table.Rows[20][0] = "half-sat. constant for algae DOC excretion (gO2/m^3)"; 
            table.Rows[21][0] = "Fraction of basal metabolism carbon produced as DOC"; 
            table.Rows[22][0] = "Fraction of basal metabolism phosphorus produced as RPOP"; 
            table.Rows[23][0] = "Fraction of basal metabolism phosphorus produced as LPOP"; 
            table.Rows[24][0] = "Fraction of basal metabolism phosphorus produced as DOP"; 
            table.Rows[25][0] = "Fraction of basal metabolism phosphorus produced as PO4"; 
            table.Rows[26][0] = "Fraction of basal metabolism nitrogen produced as RPON"; 
            table.Rows[27][0] = "Fraction of basal metabolism nitrogen produced as LPON"; 
            table.Rows[28][0] = "Fraction of basal metabolism nitrogen produced as DON"; 
            table.Rows[29][0] = "Fraction of basal metabolism nitrogen produced as NH4"; 
            table.Rows[30][0] = "Fraction of basal metabolism silica produced as SU"; 
            table.Rows[31][0] = "Fraction of basal metabolism silica produced as SA"; 
            table.Rows[32][0] = "Predation rate (1/day)"; 
            table.Rows[33][0] = "Fraction of predated carbon produced as RPOC"; 
            table.Rows[34][0] = "Fraction of predated carbon produced as LPOC"; 
            table.Rows[35][0] = "Fraction of predated carbon produced as DOC"; 
            table.Rows[36][0] = "Fraction of predated phosphorus produced as RPOP"; 
            table.Rows[37][0] = "Fraction of predated phosphorus produced as LPOP"; 
            table.Rows[38][0] = "Fraction of predated phosphorus produced as DOP"; 
            table.Rows[39][0] = "Fraction of predated phosphorus produced as PO4";
            table.Rows[40][0] = "Fraction of predated nitrogen produced as RPON"; 
            table.Rows[41][0] = "Fraction of predated nitrogen produced as LPON"; 
            table.Rows[42][0] = "Fraction of predated nitrogen produced as DON"; 
            table.Rows[43][0] = "Fraction of predated nitrogen produced as NH4"; 
            table.Rows[44][0] = "Fraction of predated silica produced as SU"; 
            table.Rows[45][0] = "Fraction of predated silica produced as SA"; 
            table.Rows[46][0] = "Fraction of PON routed to G1 class"; 
            table.Rows[47][0] = "Fraction of PON routed to G2 class"; 
            table.Rows[48][0] = "Fraction of PON routed to G3 class"; 
            table.Rows[49][0] = "Fraction of POP routed to G1 class"; 
            table.Rows[50][0] = "Fraction of POP routed to G2 class"; 
            table.Rows[51][0] = "Fraction of POP routed to G3 class"; 
            table.Rows[52][0] = "Fraction of POC routed to G1 class"; 
            table.Rows[53][0] = "Fraction of POC routed to G2 class"; 
            table.Rows[54][0] = "Fraction of POC routed to G3 class";


            for (int j = 0; j < group.Count; j++)
            {
                // Rows 0 to 3 store the raw values; every later row stores the value's string
                // form.
                table.Rows[0][j + 1] = group[j].Name; 
                table.Rows[1][j + 1] = group[j].group_index; 
                table.Rows[2][j + 1] = group[j].mobility_flag; 
                table.Rows[3][j + 1] = group[j].settling_velocity; 
                table.Rows[4][j + 1] = group[j].carbon_to_chla_ratio.ToString(); 
                table.Rows[5][j + 1] = group[j].stoichiometry.nitrogen_to_carbon_ratio.ToString(); 
                table.Rows[6][j + 1] = group[j].stoichiometry.silica_to_carbon_ratio.ToString(); 
                table.Rows[7][j + 1] = group[j].growth.max_growth_rate.ToString(); 
                table.Rows[8][j + 1] = group[j].growth.optimal_depth.ToString(); 
                table.Rows[9][j + 1] = group[j].growth.optimal_growth.lower_temperature.ToString(); 
                table.Rows[10][j + 1] = group[j].growth.optimal_growth.upper_temperature.ToString(); 
                table.Rows[11][j + 1] = group[j].growth.optimal_growth.lower_coefficient.ToString(); 
                table.Rows[12][j + 1] = group[j].growth.optimal_growth.upper_coefficient.ToString(); 
                table.Rows[13][j + 1] = group[j].growth.photosynthesis_O2_to_C_ratio.ToString(); 
                table.Rows[14][j + 1] = group[j].growth.phosphorus_half_saturation.ToString(); 
                table.Rows[15][j + 1] = group[j].growth.nitrogen_half_saturation.ToString(); 
                table.Rows[16][j + 1] = group[j].growth.silica_half_saturation.ToString(); 
                table.Rows[17][j + 1] = group[j].growth.halved_microsystis_growth_salinity.ToString(); 
                table.Rows[18][j + 1] = group[j].metabolism.reference_rate.ToString(); 
                table.Rows[19][j + 1] = group[j].metabolism.respiration_O2_to_C_ratio.ToString(); 
                table.Rows[20][j + 1] = group[j].metabolism.half_sat_DOC_excretion.ToString(); 
                table.Rows[21][j + 1] = group[j].metabolism.fraction_of_carbon.DOC.ToString();
                table.Rows[22][j + 1] = group[j].metabolism.fraction_of_phosphorus.RPOP.ToString(); 
                table.Rows[23][j + 1] = group[j].metabolism.fraction_of_phosphorus.LPOP.ToString(); 
                table.Rows[24][j + 1] = group[j].metabolism.fraction_of_phosphorus.DOP.ToString(); 
                table.Rows[25][j + 1] = group[j].metabolism.fraction_of_phosphorus.PO4.ToString(); 
                table.Rows[26][j + 1] = group[j].metabolism.fraction_of_nitrogen.RPON.ToString(); 
                table.Rows[27][j + 1] = group[j].metabolism.fraction_of_nitrogen.LPON.ToString(); 
                table.Rows[28][j + 1] = group[j].metabolism.fraction_of_nitrogen.DON.ToString(); 
                table.Rows[29][j + 1] = group[j].metabolism.fraction_of_nitrogen.NH4.ToString(); 
                table.Rows[30][j + 1] = group[j].metabolism.fraction_of_silica.SU.ToString(); 
                table.Rows[31][j + 1] = group[j].metabolism.fraction_of_silica.SA.ToString(); 
                table.Rows[32][j + 1] = group[j].predation.predation_rate.ToString(); 
                table.Rows[33][j + 1] = group[j].predation.fraction_of_carbon.RPOC.ToString(); 
                table.Rows[34][j + 1] = group[j].predation.fraction_of_carbon.LPOC.ToString();
                table.Rows[35][j + 1] = group[j].predation.fraction_of_carbon.DOC.ToString();
                table.Rows[36][j + 1] = group[j].predation.fraction_of_phosphorus.RPOP.ToString(); 
                table.Rows[37][j + 1] = group[j].predation.fraction_of_phosphorus.LPOP.ToString(); 
                table.Rows[38][j + 1] = group[j].predation.fraction_of_phosphorus.DOP.ToString(); 
                table.Rows[39][j + 1] = group[j].predation.fraction_of_phosphorus.PO4.ToString();
                table.Rows[40][j + 1] = group[j].predation.fraction_of_nitrogen.RPON.ToString();
                table.Rows[41][j + 1] = group[j].predation.fraction_of_nitrogen.LPON.ToString();
                table.Rows[42][j + 1] = group[j].predation.fraction_of_nitrogen.DON.ToString();
                table.Rows[43][j + 1] = group[j].predation.fraction_of_nitrogen.NH4.ToString();
                table.Rows[44][j + 1] = group[j].predation.fraction_of_silica.SU.ToString(); 
                table.Rows[45][j + 1] = group[j].predation.fraction_of_silica.SA.ToString();
                // Each group's PON, POP and POC sediment fractions must hold at least three
                // entries.
                table.Rows[46][j + 1] = group[j].death.fraction_to_sediment_diagenesis.PON[0].ToString(); 
                table.Rows[47][j + 1] = group[j].death.fraction_to_sediment_diagenesis.PON[1].ToString(); 
                table.Rows[48][j + 1] = group[j].death.fraction_to_sediment_diagenesis.PON[2].ToString(); 
                table.Rows[49][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POP[0].ToString(); 
                table.Rows[50][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POP[1].ToString(); 
                table.Rows[51][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POP[2].ToString(); 
                table.Rows[52][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POC[0].ToString(); 
                table.Rows[53][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POC[1].ToString(); 
                table.Rows[54][j + 1] = group[j].death.fraction_to_sediment_diagenesis.POC[2].ToString();
            }
            return table;
        }

        /// <summary>
        /// Resizes each group to the zone count, then copies zone-based parameters from the
        /// water-quality module. A target group is used only for each of water-quality classes 0 to
        /// 2 with `ISTRWQ` above zero, and for class 3 only when `IDNOTRVA` is also above zero. For
        /// example, classes 0 and 2 active with class 1 inactive fill `Classes[0]` and
        /// `Classes[1]`.
        /// </summary>
        public void UpdateALGAG(Model model)
        {
            WaterQualityModule wqModule = model.WQModule;
            foreach (PhytoplanktonClass phyto in Classes)
            {
                phyto.ResizeArrays(wqModule.NWQZ);
            }
            for (int w = 0; w < wqModule.NWQZ; w++)
            {
                int a = 0;
                // `wqModule.Classes` must hold at least four entries for this loop.
                for (int i = 0; i < 4; i++)
                {
                    if (wqModule.Classes[i].ISTRWQ > 0 && a < Classes.Count)
                    {
                        if ((i == 3 && wqModule.IDNOTRVA > 0) || i < 3)
                        {
                            // The values depend only on zone `w`, so every group filled in this
                            // zone receives the same numbers.
                            Classes[a].plant_density_zone[w] = wqModule.KineticZones[7, w];
                            Classes[a].KDCalgm_zone[w] = wqModule.KineticZones[7, w];
                            Classes[a].KHRa_zone[w] = wqModule.KineticZones[8, w];

                            Classes[a].velocity_limitation_zone[0, w] = wqModule.WQALGMP[0, 0];
                            Classes[a].velocity_limitation_zone[1, w] = wqModule.WQALGMP[1, 0];
                            Classes[a].velocity_limitation_zone[2, w] = wqModule.WQALGMP[3, 0];
                            Classes[a].velocity_limitation_zone[3, w] = wqModule.WQALGMP[4, 0];
                            Classes[a].velocity_limitation_zone[4, w] = wqModule.WQALGMP[5, 0];
                            Classes[a].velocity_limitation_zone[5, w] = wqModule.WQALGMP[6, 0];
                            Classes[a].velocity_limitation_zone[6, w] = wqModule.WQALGMP[7, 0];
                            // `a` only advances on a filled group; the `a < Classes.Count` test
                            // stops filling once every group has been used.
                            a++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the old water-quality layout, with algae in slots 0 to 2 and the macrophyte
        /// initial value at 21, to one with 19 other constituents in slots 0 to 18 followed by
        /// `NALGAE` algae slots. For example, with `NALGAE` 4 the arrays grow to 23; old slots 3 to
        /// 21 move to 0 to 18, old slots 0 to 2 move to 19 to 21, and the macrophyte's old
        /// `IC0[21]` goes to slot 22.
        /// </summary>
        public void UpdateALGAG102(Model model)
        {
            // Update ICs for WQ_Module
            // Updates:    IC0, IC, XDSL, WQATM, and XPSL
            WaterQualityModule wqModule = model.WQModule;
            if (wqModule == null)
            {
                return;
            }

            // 19 constituents precede the algae in the new layout, the same offset used by the
            // time-series read and write.
            int nwq_csr = 19;
            int new_maxBC = nwq_csr + model.NALGAE;

            float[] alg_ic0_old = new float[model.NALGAE];
            // Clones are taken before the arrays are resized below, so all the copying reads
            // untouched old values.
            float[] ic0 = wqModule.IC0.DeepClone();
            int[] alg_nwqcsr_old = new int[model.NALGAE]; 
            int[] nwqcsr = wqModule.NWQCSR.DeepClone();
            float[] alg_xdsl_old = new float[model.NALGAE]; 
            float[] xdsl = wqModule.XDSL.DeepClone();
            float[] alg_wqatm_old = new float[model.NALGAE];
            float[] wqatm = wqModule.WQATM.DeepClone();
            float[][][] alg_ic_old = null;

            int psC_len = wqModule.psCells != null ? wqModule.psCells.Count : 0;
            float[][] xpsl = null;
            float[][] xpsl_old = new float[psC_len][];
            // Holds, per point source, the old algae loads compacted to the active classes.
            ArrayResize.Resize2D(ref xpsl, psC_len, model.NALGAE);

            ArrayResize.Resize3D(ref alg_ic_old, model.NALGAE, m_model.Grid.LC, m_model.Grid.KC);
            float[][][] ic = wqModule.IC.DeepClone();

            ArrayResize.Resize1D(ref wqModule.NWQCSR, new_maxBC);
            ArrayResize.Resize1D(ref wqModule.IC0, new_maxBC);
            ArrayResize.Resize1D(ref wqModule.XDSL, new_maxBC);
            ArrayResize.Resize1D(ref wqModule.WQATM, new_maxBC);
            ArrayResize.Resize3D(ref wqModule.IC, new_maxBC, m_model.Grid.LC, m_model.Grid.KC);
        
            int itmp = 0;
            // record point sources before resize
            int counter = 0;
            // Only old slots 0 to 2 whose class has `ISTRWQ` above zero are kept. With classes 0
            // and 2 active, new index 0 gets old slot 0 and new index 1 gets old slot 2.
            foreach (WQ_PointSource ps in wqModule.psCells)
            {
                xpsl_old[counter] = ps.XPSL;
                itmp = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (wqModule.Classes[i].ISTRWQ > 0)
                    {
                        xpsl[counter][itmp] = xpsl_old[counter][i];
                        itmp++;
                    }
                }
                counter++;
            }

            itmp = 0;

            //Save old chlorophyll-a distribution
            for (int i = 0; i < 3; i++)
            {
                alg_nwqcsr_old[itmp] = nwqcsr[i];
                alg_ic0_old[itmp] = ic0[i];
                alg_xdsl_old[itmp] = xdsl[i];
                alg_wqatm_old[itmp] = wqatm[i];

                alg_ic_old[itmp] = ic[i];
                itmp++;
            }

            // old macrophyte
            if (wqModule.IDNOTRVA > 0)
            {
                // Only the initial value is carried for the macrophyte; its series flag, `XDSL`
                // and `WQATM` entries stay 0.
                if(ic0.Length > 21)
                {
                    alg_ic0_old[itmp] = ic0[21];
                    itmp++;
                }
            }
        
            itmp = 0;
            // Shifts old slots 3 to 21 down to 0 to 18. The loop stops early if the old `IC0` is
            // shorter.
            for (int i = 0; i < nwq_csr && (i + 3) < ic0.Length; i++)
            {
                // `NWQCSR` has its own bound check because it may be shorter than `IC0`.
                if (i + 3 < nwqcsr.Length)
                {
                    wqModule.NWQCSR[itmp] = nwqcsr[i + 3];
                }
                wqModule.IC0[itmp] = ic0[i + 3];
                wqModule.XDSL[itmp] = xdsl[i + 3];
                wqModule.WQATM[itmp] = wqatm[i + 3];
                wqModule.IC[itmp] = ic[i + 3];
                itmp++;
            }
            // The shift placed the old macrophyte value from slot 21 into slot 18; it was already
            // saved for the algae block, so slot 18 is zeroed.
            wqModule.IC0[18] = 0.0f;

            // Appends the saved algae after the 19 shifted constituents, starting at index 19.
            for (int i = 0; i < model.NALGAE; i++)
            {
                wqModule.NWQCSR[itmp] = alg_nwqcsr_old[i];
                wqModule.IC0[itmp] = alg_ic0_old[i];
                wqModule.XDSL[itmp] = alg_xdsl_old[i];
                wqModule.WQATM[itmp] = alg_wqatm_old[i];
                wqModule.IC[itmp] = alg_ic_old[i];
                itmp++;
            }
   
            // now resize point source runoff
            counter = 0;
            foreach (WQ_PointSource ps in wqModule.psCells)
            {
                // Each point source gets a fresh array of the new length: old slots 3 to 21 come
                // first, then the compacted algae loads.
                ps.XPSL = new float[new_maxBC];
                itmp = 0;
                for (int i = 0; i < nwq_csr && (i + 3) < (xpsl_old[counter]).Length; i++)
                {
                    ps.XPSL[i] = xpsl_old[counter][i + 3];
                    itmp++;
                }
                // set chlorophyll-a
                for (int i = 0; i < model.NALGAE; i++)
                {
                    ps.XPSL[itmp] = xpsl[counter][i];
                    itmp++;
                }
                counter++;
            }

            //Remove stored ranks for cyanobacteria, diatoms, and greens
            wqModule.Classes.RemoveRange(0, 3);

            wqModule.IsWQ102 = false;
            // For example, 4 algae and 2 zooplankton give 19 + 4 + 2 = 25 constituents.
            model.WQModule.NWQV = 19 + model.NALGAE + model.NZOOP;
            model.ResizeBoundaryArrays(model.NDYE, model.NSED, model.NSND, model.NTOX);
            
            // The group-specific sediment fractions are copied last, after the conversion is
            // complete.
            UpdateSD2Biota(model, wqModule);
        }

        /// <summary>
        /// Copies the three-way PON, POP and POC splits from the sediment diagenesis module into
        /// each group's death fractions. The sediment set is chosen by `group_index`: 1, 2 or 3.
        /// Groups with any other index keep their values. A null `wq` falls back to the model's
        /// module, and the method returns when that is also null.
        /// </summary>
        public void UpdateSD2Biota(Model model, WaterQualityModule wq = null)
        {
            if(wq == null)
            {
                wq = model.WQModule;
            }

            if(wq == null)
            {
                return;
            }
            SedimentDiagenesisModule sd = wq.SD;

            foreach(PhytoplanktonClass p in Classes)
            {
                if(p.group_index == 1)
                {
					p.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBc1;
					p.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBc2;
					p.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBc3;
					p.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBc1;
					p.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBc2;
					p.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBc3;
					p.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBc1;
					p.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBc2;
					p.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBc3;
				}
				if(p.group_index == 2)
				{
                    p.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBd1;
					p.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBd2;
					p.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBd3;
					p.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBd1;
					p.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBd2;
					p.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBd3;
					p.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBd1;
					p.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBd2;
					p.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBd3;
				}
				if (p.group_index == 3)
				{
					p.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBg1;
					p.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBg2;
					p.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBg3;
					p.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBg1;
					p.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBg2;
					p.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBg3;
					p.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBg1;
					p.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBg2;
					p.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBg3;
				}
			}
        }

        #endregion
    }
}
