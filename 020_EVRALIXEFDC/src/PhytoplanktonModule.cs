using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Common.Interfaces;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Phytoplankton;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.WaterColumn;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Represents the phytoplankton module within the EFDC (Environmental Fluid Dynamics Code) model.
    /// This module handles the simulation of phytoplankton growth, mortality, and interactions with other
    /// components of the water column.
    /// </summary>
    public class PhytoplanktonModule : WCTransportModule<PhytoplanktonClass, EVRALIX.Data.InputDataModels.Phytoplankton.Phytoplankton>, IResizable
    {
        public int initial_flag;
        public int growth_kinetic_flag;
        public List<WQ_OBC> bcCells = new List<WQ_OBC>();
        /// <summary>
        /// Cached result of the biota defaults file. Once set, it is returned for every later load,
        /// whatever path is passed.
        /// </summary>
        List<PhytoplanktonClass> defaulPhytoplanktons;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhytoplanktonModule"/> class with the specified <see cref="Model"/> instance.
        /// </summary>
        /// <param name="model">
        /// The <see cref="Model"/> instance that the <see cref="PhytoplanktonModule"/> is associated with.
        /// </param>
        /// <remarks>
        /// This constructor sets up the phytoplankton module by initializing the necessary
        /// file names for initial conditions (`FileIC`) and boundary conditions (`FileBC`).
        /// It then configures the phytoplankton classes based on the model's water quality settings:
        ///
        /// 1. **No Water Quality Module**: A single phytoplankton class is created and added to the
        /// module's collection of classes.
        ///
        /// 2. **WQ-102 Mode Handling**: If the WQ-102 mode is on, four phytoplankton classes are created and added to the
        /// module's collection of classes, activated based on the active water quality state variables.
        /// </remarks>
        public PhytoplanktonModule(Model model)
                : base(model, EVRALIX.EFDC.BoundaryConditions.ConstituentType.Zooplankton) // Zooplankton has same configuration as Phytoplankton
        {
            FileIC = "phyto.inp";
            FileBC = "physer.inp";

            
            m_prec = 5; // output precision
            PhytoplanktonClass phyto = null;
            WaterQualityModule wq = model.WQModule;

            // When a water quality module exists but IsWQ102 is false, this constructor adds no
            // classes.
            if (wq == null)
            {
                // Create a single phytoplankton class when there is no water quality module
                // Note. algae can only be implicit for this old algae module
                phyto = new PhytoplanktonClass(1, 0); 
                phyto.Name = $"Algae {1}";
                phyto.Unit = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                Classes.Add(phyto);
            }
            else
            {
                // Check if WQ-102 mode is on
                if (wq.IsWQ102)
                {
                    // WQ-102 builds four classes in fixed order with group_index 1 to 4. The first
                    // three take their active state from wq.Classes[0..2].ISTRWQ, so wq.Classes
                    // needs at least three entries. Macrophytes follow IDNOTRVA instead.
                    phyto = new PhytoplanktonClass(0, wq.NWQZ);
                    phyto.Name = $"Cyanobacteria";
                    phyto.group_index = 1;
                    phyto.Unit = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                    phyto.IsActive = (wq.Classes[0].ISTRWQ > 0);
                    Classes.Add(phyto);

                    phyto = new PhytoplanktonClass(1, wq.NWQZ);
                    phyto.group_index = 2;
                    phyto.Name = $"Diatoms";
                    phyto.Unit = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                    phyto.IsActive = (wq.Classes[1].ISTRWQ > 0);
                    Classes.Add(phyto);

                    phyto = new PhytoplanktonClass(2, wq.NWQZ);
                    phyto.group_index = 3;
                    phyto.Name = $"Green Algae";
                    phyto.Unit = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                    phyto.IsActive = (wq.Classes[2].ISTRWQ > 0);
                    Classes.Add(phyto);

                    phyto = new PhytoplanktonClass(3, wq.NWQZ);
                    phyto.group_index = 4;
                    phyto.Name = $"Macrophytes";
                    phyto.Unit = new EVRALIX.Common.UnitConversion.UnitCarbonMilligramPerLiter();
                    phyto.IsActive = (wq.IDNOTRVA > 0);
                    Classes.Add(phyto);
                }
            }
        }

        /// <summary>
        /// Copies data from the specified <paramref name="phyto"/> object into this instance of the PhytoplanktonModule class.
        /// </summary>
        /// <param name="phyto">
        /// The source <see cref="PhytoplanktonModule"/> object from which data will be copied. Nothing is copied if it is null.
        /// </param>
        public void GetDataFrom(PhytoplanktonModule phyto)
        {
            if (phyto == null)  { return; }
            initial_flag = phyto.initial_flag;
            growth_kinetic_flag = phyto.growth_kinetic_flag;

            //copy cells
            bcCells = phyto.bcCells.DeepClone(); // copies whole list - must explicitly set list here

            //copy classes
            Classes = phyto.Classes.Clone();
        }

        /// <summary>
        /// IResizable entry point; size is taken as the number of water quality zones.
        /// </summary>
        public void Resize(int size)
        {
            ResizeZoneArrays(size);
        }

        /// <summary>
        /// Resizes the water quality zone arrays for each phytoplankton group in the module.
        /// </summary>
        /// <param name="nwqz">
        /// The new number of water quality zones. This defines the size to which each array in the phytoplankton classes should be resized.
        /// </param>
        /// <remarks>
        /// This method iterates over all phytoplankton classes in the module and calls their `Resize` method to adjust their internal array sizes
        /// based on the updated number of water quality zones. This ensures that the phytoplankton groups accommodate the correct number of zones
        /// in their calculations and data structures after any changes to the model's water quality configuration.
        /// </remarks>
        public void ResizeZoneArrays(int nwqz)
        {
            foreach (PhytoplanktonClass phyto in Classes) // look at each phyto (algae group) and resize the array based on algae active in the module
            {
                phyto.Resize(nwqz);
            }
        }

        /// <summary>
        /// Initializes the header dictionary with the relevant header information for the current instance.
        /// </summary>
        public override void InitializeHeaderArray()
        {
            //set headers of output
            header.Clear();
            header.Add("phyto.inp", "");
        }

        /// <summary>
        /// Counts the number of classes (or modules within the same mobility flag) that match the specified mobility flag.
        /// </summary>
        /// <param name="mobility_flag">
        /// The mobility flag to count matches for. Defaults to 0 if not specified.
        /// </param>
        /// <returns>
        /// The number of classes whose <see cref="EVRALIX.Data.InputDataModels.Phytoplankton"/> matches the given mobility flag.
        /// </returns>
        public int CountMobility(int mobility_flag = 0)
        {
            int matchingCount = 0;

            for (int i = 0; i < Classes.Count; i++)
            {
                if (Classes[i].mobility_flag == mobility_flag)
                {
                    matchingCount++;
                }
            }

            return matchingCount;
        }

        /// <summary>
        /// WriteToFiles writes in this order: the JSON group data first, then initial conditions.
        /// </summary>
        protected override List<IModuleFile> CreateFiles() =>
        [
            new PhytoplanktonJsonFile(this, m_model),
            new PhytoplanktonICFile(this, m_model),
        ];

        /// <summary>
        /// Reads the data from file and updates the Phytoplankton Module instance.
        /// </summary>
        /// <param name="model">The model context for which the module is being updated.</param>
        //  Note: This routines assumes that the Phytoplankton Module is already initialized and has 1 or more instances of phytolankton as described in the .JSON.
        public void ReadFromFiles(Model model, string path, string fileName = "allfiles")
        {
            Files.Read<PhytoplanktonJsonFile>(path);
            Files.Read<PhytoplanktonICFile>(path);
        }

        /// <summary>
        /// Reads the algae source time series files (wqalgsrXX.inp) into the given list of data series.
        /// </summary>
        /// <param name="fileName">
        /// Files are only read when this is "allfiles".
        /// </param>
        public void ReadTimeSeries(Model model, List<ConcentrationDataSeries> data, string strPath, string fileName="allfiles", bool import=false)
        {   //not applicable- this is a multi-file module
            //reads the wqalgsrXX.inp files as data sources
            string strFile = "";
            int nLC = model.Grid.KC;
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
            // With no phytoplankton submodule the count is zero, and the loop below reads nothing.
            int nPhyto = (phyto is not null) ? phyto.Classes.Count : 0;
            int nZoop = model.WQModule.SubModules.Zoop?.Classes.Count ?? 0;

            // New NWQS for NWQSR indexing; Cyantobacteria: 1, Diatom: 2, Green Algae: 3, Meta-Phyton 4, Zooplankton 5 
            int algaePos = 19 + nPhyto + nZoop;  // starting position
            if (fileName.Equals("allfiles")) 
            {
                for (int n = 0; n < nPhyto; n++)
                {
                    // Group n is keyed by NWQCSR[19 + n]. When the array is too short, the file is
                    // read without checking a flag. For example, with length 20, group 0 follows
                    // NWQCSR[19], and group 1 and later are always read.
                    bool importAll = (n + 19 >= wq.NWQCSR.Length); // if true, import all files
                    if (import || importAll || wq.NWQCSR[n + 19] > 0)
                    {
                        // File numbers are 1-based on the group position: group 0 reads
                        // wqalgsr01.inp, group 1 reads wqalgsr02.inp.
                        strFile = $"wqalgsr{(n + 1):D2}.inp";
                        new CwqsrFile(model).ReadFromCWQSRFile(data, EVRALIX.Common.Enums.DataSeriesType.CWQSR, nLC, wq.NWQV, strPath, strFile);
                    }
                }
            }
        }

        /// <summary>
        /// Writes phytoplankton data to multiple files, including general initial conditions and individual algae source files.
        /// </summary>
        /// <param name="model">
        /// The model instance containing the context needed for phytoplankton data writing.
        /// </param>
        /// <param name="strPath">
        /// The base path directory where the files should be written.
        /// </param>
        /// <param name="fileFormat">
        /// The format in which the data should be written. Defaults to EEMS10.
        /// </param>
        /// <remarks>
        /// This method handles the serialization and writing of phytoplankton-related information to specific text files:
        /// - General phytoplankton data is written by the module's files.
        /// - Each active phytoplankton group has its own file in the format 'wqalgsrXX.inp', where XX represents the index number of the algae.
        /// </remarks>
        public override void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            foreach (IModuleFile file in Files)
            {
                if (file.ShouldWrite)
                    file.Write(strPath, fileFormat);
            }

            // number format for module lines with variable precision.
            string format = " {0," + (m_prec + 9).ToString() + ":0.0000000e-0}";
            
            string fileNameWithPath;
            // Width-14 time column using the global time format. Once a series has its own
            // TimeFormat, that format replaces this one and stays in force for all later series
            // and files.
            string temperatureFmt = "{0,14:" + Settings.TimeFormat + "}";
            WaterQualityModule wq = model.WQModule;
            PhytoplanktonModule phyto= model.WQModule.SubModules.Phyto;

            // Each source series stores algae rows starting at constituent index 19, so group i
            // reads row 19 + i.
            int algaePos = 19;    // starting position
            // m counts active groups only, so files are numbered without gaps. With only the first
            // and third groups active, they go to wqalgsr01 and wqalgsr02.
            int m = 0;
            
            // Nothing is written when there are no source series. CWQSR[0] below depends on this
            // check.
            if (wq.CWQSR.Count > 0) // write algae sources if they exist
            {
                for (int i = 0; i < phyto.Classes.Count; i++) // Number of algae groups
                {
                    if (phyto.Classes[i].IsActive) // Check if the algae group is active
                    {
                        string fileName = $"wqalgsr{m + 1:D2}.inp";
                        fileNameWithPath = Path.Combine(strPath, fileName);   // can throw exception is strPath is invalid
                        // The file is created under a lowercased name. An error on one file is
                        // reported and writing moves on to the next group. m still advances, so
                        // later file numbers do not shift.
                        try
                        {
                            using StreamWriter fs = new StreamWriter(Path.Combine(Path.GetDirectoryName(fileNameWithPath), Path.GetFileName(fileNameWithPath).ToLower()));
                            LimitedLogger.Log("Writing " + fileName);

                            // Write individual algae .inp files
                            CwqsrFile.WriteALGAESRFileHeader(model, fs, $"wqalgsr{m + 1:D2}.inp", phyto.Classes[i].NameWithUnits(), InputFormat.EEMS103); // defaults to EEMS103 format
                            // Column formats from the first series apply to the whole file header.
                            // Each series then writes its own header in fileFormat.
                            wq.CWQSR[0].WriteSeriesFormats(fs);

                            // Write the algae sources
                            for (int k = 0; k < wq.CWQSR.Count; k++) // loop over number of cell source files.
                            {
                                // Series that are null, unnamed, or have no row for this group are
                                // skipped, so a file can hold only its header.
                                ConcentrationDataSeries cds = wq.CWQSR[k];

                                // skip missing data for algae that are not active
                                if ((cds != null) && ((i + algaePos) < cds.Values.GetLength(0)) && (cds.Name != ""))
                                {
                                    cds.CheckWeighting(false, i + algaePos, 1e-6);
                                    cds.WriteSeriesHeader(fs, fileFormat);

                                    // now, write the data
                                    for (int j = 0; j < cds.RowCnt; j++)
                                    {
                                        // reset the formatting string if the files are of a different type
                                        if (!string.IsNullOrEmpty(cds.TimeFormat)) { temperatureFmt = "{0,14:" + cds.TimeFormat + "}"; }

                                        fs.Write(temperatureFmt, cds.Times[j]);
                                        if (cds.IsWeighting)
                                        {
                                            //Write interpolated data based on weights (Write a single value)
                                            //write the weighted value
                                            double WValue = 0;
                                            double sumW = 0;
                                            double count = 0;
                                            for (int c = 0; c < cds.ColCnt; c++)
                                            {
                                                if (Math.Abs(cds.Weights[c]) > 1e-9) // distance could be sufficiently small to reach 0, avoid /0, but this probably represents data too close
                                                {
                                                    WValue += cds.Values[i + algaePos, j, c] / cds.Weights[c];
                                                    sumW += cds.Weights[c];
                                                    count += 1;
                                                }
                                            }
                                            fs.Write(" {0,9:" + cds.Formats[0] + "}", WValue / count);
                                        }
                                        else
                                        {
                                            // Without weighting, every column value follows the
                                            // time on the same line.
                                            for (int c = 0; c < cds.ColCnt; c++)
                                            {
                                                // prints as scientific notation, prec min digits on the right.
                                                fs.Write(" {0,9:" + cds.Formats[c] + "}", cds.Values[i + algaePos, j, c]);
                                            }
                                        }
                                        fs.WriteLine();
                                    }
                                }
                            }

                        }
                        catch (Exception e) { CommonLib.ShowReadWriteFileError(fileNameWithPath, e, false); }
                        m++; // Increment the counter for active algae groups
                    }
                }
            }
        }

        /// <summary>
        /// Throws when the file is missing. Returns null when no group has this group_index or when
        /// loading failed. The match is cloned so callers can edit it without changing the cached
        /// defaults.
        /// </summary>
        public PhytoplanktonClass LoadBiotaDefaultsFromJson(
                int group_index,
                string jsonPath = "Data\\biota_defaults.jnp"
        )
        {
            jsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, jsonPath); // the Data folder beside the program, whatever the working folder
            // Check to see if JSON file exists and throw if not.
            if (!File.Exists(jsonPath))
            {
                throw new FileNotFoundException($"JSON file not found: {jsonPath}");
            }

            // Load in phyto and modify the fractions to sediment by moving them into a Fractions element
            List<PhytoplanktonClass> loadedPhytoplanktons = LoadBiotaDefaults(jsonPath);

            PhytoplanktonClass? biota = loadedPhytoplanktons?.FirstOrDefault(g => g.group_index == group_index);
            return biota != null ? (PhytoplanktonClass) biota.Clone() : null;
        }

        /// <summary>
        /// Never returns null: a missing or unreadable file gives an empty list. Groups with
        /// group_index 0 or less are left out.
        /// </summary>
        public List<PhytoplanktonClass> LoadBiotaDefaultGroups(string jsonPath = "Data\\biota_defaults.jnp") // provide a way to avoid throw
        {
            List<PhytoplanktonClass> loadedPhytoplanktons = LoadBiotaDefaults(jsonPath);
            return loadedPhytoplanktons?.Where(g => g.group_index > 0).ToList() ?? new List<PhytoplanktonClass>();
        }

        private List<PhytoplanktonClass> LoadBiotaDefaults(string jsonPath)
        {
            // A failed load stores nothing, so the next call tries again. A successful one is
            // reused for any later path.
            if (defaulPhytoplanktons != null) { return defaulPhytoplanktons; }  // Only load a new copy if one doesn't exist
            jsonPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, jsonPath);

            // Check to see if JSON file exists and return null if not.
            try
            {
                if (!File.Exists(jsonPath))
                {
                    return null;
                }

                string json = File.ReadAllText(jsonPath);
                JArray biotaGroups = JArray.Parse(json);

                // Move the old fractions in SD into a Fractions element
                foreach (JToken biotaGroup in biotaGroups)
                {
                    // Older files keep fraction values directly under PON, POP and POC. These are
                    // moved into a nested "Fractions" object, so {"PON":{"a":[...]}} becomes
                    // {"PON":{"Fractions":{"a":[...]}}}.
                    var fractionContainer = biotaGroup["fraction_to_sediment_diagenesis"];

                    if (fractionContainer != null)
                    {
                        foreach (var fractionName in new[] { "PON", "POP", "POC" })
                        {
                            // Entries that already contain "Fractions" are left as they are, so
                            // converted files pass through unchanged. The property list is copied
                            // with ToList first, so removing properties does not disturb the loop
                            // over them.
                            if (fractionContainer[fractionName] is JObject fractions && !fractions.ContainsKey("Fractions"))
                            {
                                // Create a new Fractions object
                                var newFractions = new JObject();

                                // Move all properties into the new object
                                foreach (var prop in fractions.Properties().ToList())
                                {
                                    newFractions[prop.Name] = prop.Value; // Assign the value directly to preserve arrays
                                    prop.Remove(); // Remove the property from the original object
                                }
                                // Add the new Fractions objects back to the original
                                fractions["Fractions"] = newFractions;
                            }
                        }
                    }
                }

                // Convert to and back from JSON to ensure proper formatting
                string modifiedJson = biotaGroups.ToString(); // Serialize JArray with modifications
                defaulPhytoplanktons = JsonConvert.DeserializeObject<List<PhytoplanktonClass>>(modifiedJson); // Deserialize into the extended model
                return defaulPhytoplanktons;
            }
            catch (JsonException p)
            {
                // Parse and conversion errors are only logged, and the caller gets null.
                LimitedLogger.Log("JSON error: " + p.Message);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log("Error deserializing JSON: " + ex.Message, ex);
            }
            return null;
        }

        /// <summary>
        /// Updates the ALGAG102 data within the WaterQualityModule by copying and resizing necessary arrays.
        /// </summary>
        /// <param name="model">
        /// The Model instance containing the WQModule, used for accessing model data such as the number of algae and active state variables.
        /// </param>
        /// <remarks>
        /// This method performs the following steps:
        /// 1. Deep copies existing arrays from the WaterQualityModule for initial conditions and other parameters.
        /// 2. Moves constituent data into smaller arrays based on specific active state variables (NALGAE).
        /// 3. Resizes the original arrays to accommodate new data structures necessary for the ALGAG102 configuration.
        /// 4. Copies the temporary arrays back into the resized original arrays.
        /// 5. Sets a flag to indicate that ALGAG102 data has been updated.
        /// 6. Adjusts boundary condition repository settings based on updated array sizes.
        /// </remarks>
        public void UpdateALGAG102(Model model)
        {
            WaterQualityModule wq = model.WQModule;
            if (wq == null) { return; }

            // set how many constituents will be needed post-conversion
            int lossCount = 19; // From/To zoop
            // New layout: 19 non-algae constituents first, then NALGAE algae. For example, NALGAE
            // 4 gives 23 slots.
            int maximumNumberOfClassesInNewConfiguration = lossCount + model.NALGAE;

            //Moves constituent data into smaller arrays using the old NALGAE and NWQV numbers
            float[] IC0X = new float[model.NALGAE];
            // Old arrays are cloned before the resizes below, so the source values survive the
            // reshuffle into the same arrays.
            float[] IC0 = wq.IC0.DeepClone();

            int[] NWQCSRX = new int[model.NALGAE];
            int[] NWQCSR = wq.NWQCSR.DeepClone();

            float[] XDSLX = new float[model.NALGAE];
            float[] XDSL = wq.XDSL.DeepClone();

            float[] WQATMX = new float[model.NALGAE];
            float[] WQATM = wq.WQATM.DeepClone();

            float[][][] ICX = null;
            int pointSourcesCellCount = wq.psCells?.Count ?? 0;
            float[][] ConPSX = null; // ConPSX contains the current values of all 19 + NALGAE constituents to avoid calling UI changes
            float[][] ConPSFull = new float[pointSourcesCellCount][];
            // One row per point source and one column per algae group, filled from the old
            // concentrations below.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D(ref ConPSX, pointSourcesCellCount, model.NALGAE);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref ICX, model.NALGAE, m_model.Grid.LC, m_model.Grid.KC);

        
            float[][][] IC = wq.IC.DeepClone();

            // Resize constituent data to maximum possible allocation
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref wq.NWQCSR, maximumNumberOfClassesInNewConfiguration);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref wq.IC0, maximumNumberOfClassesInNewConfiguration);
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref wq.XDSL, maximumNumberOfClassesInNewConfiguration); //sets TBED interpolation
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref wq.WQATM, maximumNumberOfClassesInNewConfiguration); //sets add concentration
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref wq.IC, maximumNumberOfClassesInNewConfiguration, m_model.Grid.LC, m_model.Grid.KC);

            int j = 0;
            int pointSourceIndex = 0;
            foreach (WQ_PointSource ps in wq.psCells)
            {
                // This is the same array as ps.ConWQ, not a copy. The later in-place shift still
                // works because each read index (i + 3) is ahead of the write index j.
                ConPSFull[pointSourceIndex] = ps.ConWQ;
                j = 0;
                // Only active algae among the first three are kept, packed to the front. With only
                // the second group active, old index 1 moves to column 0.
                for (int i = 0; i < 3; i++) //look at original 102 constituents from CYN-DSM
                {
                    if (wq.Classes[i].ISTRWQ > 0) // these constituents have orders in NWQCSR starting at 1
                    {
                        ConPSX[pointSourceIndex][j] = ConPSFull[pointSourceIndex][i];
                        j++;
                    }
                }
                pointSourceIndex++;
            }

            //copies Original CYN, DSM into smaller arrays.    Index 0 is NPO4, but WQ27 doesn't have NPO4 so all of the indices shift by one, etc.
            j = 0;

            // All three old algae slots are copied in order regardless of ISTRWQ, unlike the point
            // sources above.
            for (int i = 0; i < 3; i++) //copy from CYN-DSM
            {
               NWQCSRX[j] = NWQCSR[i];
               IC0X[j] = IC0[i];
               XDSLX[j] = XDSL[i];
               WQATMX[j] = WQATM[i];
               ICX[j] = IC[i];
               j++;
            }

            //Include macrophyte constituent here
            if (wq.IDNOTRVA > 0 && IC0.Length > 21)
            {
               // The macrophyte value comes from old index 21 and goes only to IC0, in the slot
               // after the three algae.
               IC0X[j] = IC0[21];
               j++;
            }

            // Set indices of constituents into WQ27
            j = 0;
            // Old indices 3 to 21 move down to 0 to 18. Only NWQCSR is bounds-checked here, so the
            // old IC0, XDSL, WQATM and IC need at least 22 entries.
            for (int i = 0; i < lossCount; i++)
            {
                if (i + 3 < NWQCSR.Length)
                {
                   wq.NWQCSR[j] = NWQCSR[i + 3];
                }
               wq.IC0[j] = IC0[i + 3];
               wq.XDSL[j] = XDSL[i + 3];
               wq.WQATM[j] = WQATM[i + 3];
               wq.IC[j] = IC[i + 3];
               j++;
           }
            wq.IC0[18] = 0; // record set to 0 for longer-3 character 1 algae.


            //Copy from ALGAE array to smaller array; j maintains index for reduced dimension arrays
            for (int i = 0; i < model.NALGAE; i++)
            {
                // j is 19 here, so the algae land at indices 19 to 18 + NALGAE.
                wq.NWQCSR[j] = NWQCSRX[i];
                wq.IC0[j] = IC0X[i];
                wq.XDSL[j] = XDSLX[i];
                wq.WQATM[j] = WQATMX[i];
                wq.IC[j] = ICX[i];
                j++;
            }

            pointSourceIndex = 0;
            foreach (WQ_PointSource ps in wq.psCells)
            {
                j = 0;
                for (int i = 0; i < lossCount; i++)
                {
                    // Shifts non-algae values down by three and stops at the end of the old array.
                    // The algae from ConPSX are then appended at the next index.
                    if (i + 3 < ConPSFull[pointSourceIndex].Length)
                    {
                        ps.ConWQ[j] = ConPSFull[pointSourceIndex][i + 3];
                        j++;
                    }
                }

                for (int i = 0; i < model.NALGAE; i++) //copies algae
                {
                    ps.ConWQ[j] = ConPSX[pointSourceIndex][i];
                    j++;
                }
                pointSourceIndex++;
            }

            // This method does not test IsWQ102 on entry, so it runs the shift every time it is
            // called.
            wq.IsWQ102 = false;

            // update data structures
            model.BoundaryConditionRepository.ResizeBoundaryArrays(m_model.TracerModule.ClassCount,
                model.NSED, model.NSND,
                model.ChemFate.ClassCount,
            model.WQModule.NWQV);
            // Runs after the layout change so the biota groups carry the sediment diagenesis
            // fractions.
            UpdateSD2Biota(model, wq);
        }

        /// <summary>
        /// Copies SD fractions into each group. Group 1 takes the FxBc values, group 2 the FxBd
        /// values and group 3 the FxBg values. Other groups, such as group 4, keep their current
        /// fractions. PON, POP and POC each receive three entries, so they need at least three
        /// elements.
        /// </summary>
        public void UpdateSD2Biota(Model model, WaterQualityModule wq = null)
        {
            wq ??= model.WQModule;
            if (wq == null) { return; }
            SedimentDiagenesisModule sdm = wq.SubModules.SD;

            // Set SD2Biota required variables from an instance of SD Module
            foreach (var cls in Classes)
            {
                if (cls.group_index == 1)
                {
                    cls.fraction_to_sediment_diagenesis.PON[0] = (float)sdm.FNBc1;
                    cls.fraction_to_sediment_diagenesis.PON[1] = (float)sdm.FNBc2;
                    cls.fraction_to_sediment_diagenesis.PON[2] = (float)sdm.FNBc3;

                    cls.fraction_to_sediment_diagenesis.POP[0] = (float)sdm.FPBc1;
                    cls.fraction_to_sediment_diagenesis.POP[1] = (float)sdm.FPBc2;
                    cls.fraction_to_sediment_diagenesis.POP[2] = (float)sdm.FPBc3;

                    cls.fraction_to_sediment_diagenesis.POC[0] = (float)sdm.FCBc1;
                    cls.fraction_to_sediment_diagenesis.POC[1] = (float)sdm.FCBc2;
                    cls.fraction_to_sediment_diagenesis.POC[2] = (float)sdm.FCBc3;
                }
                else if (cls.group_index == 2)
                {
                    cls.fraction_to_sediment_diagenesis.PON[0] = (float)sdm.FNBd1;
                    cls.fraction_to_sediment_diagenesis.PON[1] = (float)sdm.FNBd2;
                    cls.fraction_to_sediment_diagenesis.PON[2] = (float)sdm.FNBd3;

                    cls.fraction_to_sediment_diagenesis.POP[0] = (float)sdm.FPBd1;
                    cls.fraction_to_sediment_diagenesis.POP[1] = (float)sdm.FPBd2;
                    cls.fraction_to_sediment_diagenesis.POP[2] = (float)sdm.FPBd3;

                    cls.fraction_to_sediment_diagenesis.POC[0] = (float)sdm.FCBd1;
                    cls.fraction_to_sediment_diagenesis.POC[1] = (float)sdm.FCBd2;
                    cls.fraction_to_sediment_diagenesis.POC[2] = (float)sdm.FCBd3;
                }
                else if (cls.group_index == 3)
                {
                    cls.fraction_to_sediment_diagenesis.PON[0] = (float)sdm.FNBg1; ;
                    cls.fraction_to_sediment_diagenesis.PON[1] = (float)sdm.FNBg2; ;
                    cls.fraction_to_sediment_diagenesis.PON[2] = (float)sdm.FNBg3; ;

                    cls.fraction_to_sediment_diagenesis.POP[0] = (float)sdm.FPBg1; ;
                    cls.fraction_to_sediment_diagenesis.POP[1] = (float)sdm.FPBg2; ;
                    cls.fraction_to_sediment_diagenesis.POP[2] = (float)sdm.FPBg3; ;

                    cls.fraction_to_sediment_diagenesis.POC[0] = (float)sdm.FCBg1; ;
                    cls.fraction_to_sediment_diagenesis.POC[1] = (float)sdm.FCBg2; ;
                    cls.fraction_to_sediment_diagenesis.POC[2] = (float)sdm.FCBg3; ;

                }
            }
        }
    }
}
