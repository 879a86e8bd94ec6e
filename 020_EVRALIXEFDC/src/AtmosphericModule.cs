/*
 * Holds the atmospheric forcing for the model: a list of time series, a weight map that links each
 * series to grid cells, per-cell shading, bed temperature arrays, heat-exchange coefficient
 * arrays, and optional gridded time-varying fields. ReadInputAtmospheric drives loading. It first
 * seeds the coefficient arrays with -999 sentinels, then reads series, map, shading and factor
 * files through the lazily built file list, and then the bed temperatures and gridded fields.
 * GetComponents blends series values per cell at a given time using the map weights. AssignArrays
 * later replaces any sentinels still left with defaults from the temperature module, and
 * UpdateCellIndices remaps the per-cell arrays when the grid changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Temperature;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Atmospheric;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// The inherited ControlData supplies the Enabled flag and the series count that decide whether
    /// series files are read.
    /// </summary>
    public class AtmosphericModule : ControlDataContainer<AtmosphericBoundariesSeries>
    {
        private Model m_model;
        /// <summary>
        /// Position MM in this list is series number MM + 1 when weights are requested from AtmMap.
        /// </summary>
        public List<AtmosphericDataSeries> ASER;
        public EFDC_Weight AtmMap;
        public float[] PShade;
        /// <summary>
        /// Holds two layers indexed by cell ID minus one; SetTEMB allocates both but fills only
        /// layer 0.
        /// </summary>
        public float[][] TBed;
        public float[] TBedThk;
        /// <summary>
        /// REVC and RCHC carry the wind option in their sign: a coefficient of 1.5 is stored as
        /// -1.5 when UseWind is set, and as 1.5 otherwise.
        /// </summary>
        public float[] REVC;
        public float[] RCHC;
        public float[] BACKE;
        public bool HeatFactors;

        #region File I/O
        public bool IsDataRead;

        private List<IModuleFile> _files;
        /// <summary>
        /// Built on first access, passing this module and m_model to each file, so it relies on the
        /// constructor having set m_model.
        /// </summary>
        public IReadOnlyList<IModuleFile> Files => _files ?? (_files = CreateFiles());

        private List<IModuleFile> CreateFiles()
        {
            return new List<IModuleFile>()
            {
                new ASerFile(this, m_model),
                new AtmMapFile(this, m_model),
                new TembFile(this, m_model),
                new PShadeFile(this, m_model),
                new SVHTFactFile(this, m_model)
            };
        }

        public bool Enabled
        {
            get => ControlData.Enabled;
            set => ControlData.Enabled = value;
        }

        public int NASER => ASER.Count;

        public bool ReadsSeries(string folder)
        {
            // When enabled, series are read only if the control data lists at least one; when
            // disabled, the presence of aser.inp in the folder decides.
            return Enabled ? (ControlData.NumberOfSeries > 0) : File.Exists(Path.Combine(folder, "aser.inp"));
        }
        #endregion

        public float[] MiscData = new float[13];
        public float Keb = 0.044f;

        public Dictionary<string, string> header = new Dictionary<string, string>();

        public AtmosphericModule(Model model)
        {
            m_model = model;
            ASER = new List<AtmosphericDataSeries>();

            InitializeHeaderArray();
        }

        public virtual void UpdateCellIndices()
        {
            // The coefficient fills below use the same defaults that AssignArrays gives cells
            // still holding the sentinel.
            m_model.Grid.UpdateCellArray(ref PShade, 1);
            m_model.Grid.UpdateCellArray(ref TBedThk, 1);
            // TBed exists with both layers only after SetTEMB, which runs only when temperature is
            // on, so otherwise it is skipped.
            if (TBed != null && TBed.Length == 2)
            {
                for (var k = 0; k < 2; k++)
                {
                    m_model.Grid.UpdateCellArray(ref TBed[k], 0f);
                }
            }

            var evaporationsOptions = m_model.TempModule.ControlData.SurfaceHeat.Evaporative;
            var convectiveOptions = m_model.TempModule.ControlData.SurfaceHeat.Convective;

            m_model.Grid.UpdateCellArray(ref REVC, evaporationsOptions.UseWind ? -evaporationsOptions.Coefficient : evaporationsOptions.Coefficient);
            m_model.Grid.UpdateCellArray(ref RCHC, convectiveOptions.UseWind ? -convectiveOptions.Coefficient : convectiveOptions.Coefficient);

            m_model.Grid.UpdateCellArray(ref BACKE, m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast);

            // AtmMap stays null until series files are read, hence the null-conditional call.
            AtmMap?.UpdateCellIndices();
        }

        public void InitializeHeaderArray()
        {
            header.Clear();
            // The header table holds one entry, keyed by the shading input file name, with empty
            // text.
            header.Add(ModuleFileNames.PShadeInp, "");
        }

        public void InitArrays()
        {
            REVC = new float[m_model.Grid.LC];
            RCHC = new float[m_model.Grid.LC];
            BACKE = new float[m_model.Grid.LC];
            for (var k = 0; k < m_model.Grid.LC; k++)
            {
                // -999 marks a cell as unset; reads that run between InitArrays and AssignArrays
                // may store real values, and any cell still at -999 takes the global default.
                REVC[k] = -999;
                RCHC[k] = -999;
                BACKE[k] = -999;
            }
        }

        public void AssignArrays()
        {
            if (m_model.AtmModule == null)
            {
                return;
            }

            var atm = m_model.AtmModule;

            for (var k = 0; k < m_model.Grid.LC; k++)
            {
                // Exact float comparison works because -999 is stored exactly and is only ever
                // assigned as that literal.
                if (REVC[k] == -999)
                {
                    var evaporationsOptions = m_model.TempModule.ControlData.SurfaceHeat.Evaporative;
                    REVC[k] = evaporationsOptions.UseWind ? -evaporationsOptions.Coefficient : evaporationsOptions.Coefficient;
                }

                if (RCHC[k] == -999)
                {
                    var convectiveOptions = m_model.TempModule.ControlData.SurfaceHeat.Convective;
                    RCHC[k] = convectiveOptions.UseWind ? -convectiveOptions.Coefficient : convectiveOptions.Coefficient;
                }

                if (BACKE[k] == -999)
                {
                    BACKE[k] = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                }
            }
        }

        public void ResizeArray()
        {
            ArrayResize.Resize1D(ref PShade, m_model.Grid.LC);
            for (var k = 0; k < m_model.Grid.LC; k++)
            {
                // Every cell is reset to full exposure (1) after resizing, overwriting values that
                // were there before.
                PShade[k] = 1;
            }
        }

        public float[] GetComponents(Parameters parId, double timeValue, int[] cellIdx = null)
        {
            // Returns null with no model or no series, so callers must handle a null result.
            if (m_model == null || ASER.Count == 0)
            {
                return null;
            }

            // With cellIdx, output entry k belongs to cell cellIdx[k]; without it, entry k is cell
            // k across all LC cells.
            var LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            var rData = new float[LC];

            // A single series needs no map: every cell gets the same value.
            if (ASER.Count == 1)
            {
                var series = ASER[0];
                var comp = series.GetComponents(parId, timeValue);
                for (var k = 0; k < LC; k++)
                {
                    rData[k] = comp;
                }

                return rData;
            }

            var rWeights = new float[LC];
            Array.Clear(rWeights, 0, LC); // set all vals =0 before summing weighted values from ASER series  

            for (var MM = 0; MM < ASER.Count; MM++)
            {
                var series = ASER[MM];
                var comp = series.GetComponents(parId, timeValue);
                // Weights takes the 1-based series number and returns an array indexed by cell,
                // read at L.
                var LINK = AtmMap.Weights(timeValue, MM + 1);
                for (var k = 0; k < LC; k++)
                {
                    var L = cellIdx == null ? k : cellIdx[k];
                    rData[k] = rData[k] + comp * LINK[L];
                    rWeights[k] = rWeights[k] + LINK[L];
                }
            }

            for (var k = 0; k < LC; k++)
            {
                // The result is a weighted mean per cell; for series values 10 and 20 with weights
                // 1 and 3, (10·1 + 20·3) / 4 = 17.5.
                rData[k] = rData[k] / rWeights[k];
            }

            return rData;
        }

        public bool ReadFromFiles(Model model, string strPath)
        {
            // Returns false if reading the series file leaves ASER null; otherwise the result is
            // IsDataRead as set by the reads.
            Files.Read<ASerFile>(strPath);
            if (ASER == null)
            {
                return false;
            }

            if (AtmMap == null)
            {
                // The map is created once, sized by the current series count, and reused on later
                // reads.
                AtmMap = new EFDC_Weight(model.Grid, model.Timing, model.AtmModule.NASER, ASER);
            }

            Files.Read<AtmMapFile>(strPath);
            AtmMap.ReadFromEFDC_EE(strPath, model, ASER, "ASER_");
            // The map is computed from the series only when data was read and the map file reports
            // version 80.
            if (IsDataRead && AtmMap.Version == 80)
            {
                AtmMap.ComputeMap(model, ASER);
            }

            return IsDataRead;
        }

        public void WriteToFiles(Model model, string strPath, InputFormat fileFormat = InputFormat.EEMS10)
        {
            foreach (var fIter in Files)
            {
                // Bed temperature files are skipped here, so this method never writes them even
                // when ShouldWrite is true.
                if (fIter.FileName != ModuleFileNames.TembInp && fIter.FileName != ModuleFileNames.TempbInp)
                {
                    if (fIter.ShouldWrite)
                    {
                        fIter.Write(strPath, fileFormat);
                    }
                }
            }
        }

        public void SetTEMB(float vtbed)
        {
            float thk;
            var heat = m_model.TempModule.ControlData.BedHeat;
            // A non-positive configured thermal thickness falls back to 10.
            thk = heat.ThermalThickness > 0 ? heat.ThermalThickness : 10.0f;

            TBed = new float[2][];
            for (var k = 0; k < 2; k++)
            {
                TBed[k] = new float[m_model.Grid.Cells.Count];
            }

            TBedThk = new float[m_model.Grid.Cells.Count];

            foreach (var cell in m_model.Grid.Cells)
            {
                // Cell IDs are treated as 1-based, so ID 1 lands at index 0.
                TBed[0][cell.ID - 1] = vtbed;
                TBedThk[cell.ID - 1] = thk;
            }
        }

        public void ReadInputAtmospheric(string folder, string msg, Model model)
        {
            var timeVaryingFields = model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields;
            // The sentinel arrays must exist before any file read that may fill them.
            InitArrays();

            if (ReadsSeries(folder))
            {
                IODiagnostic.Instance.SetText($"{msg}{ModuleFileNames.ASerInp}");
                ReadFromFiles(model, folder);
                // MoveForward is given the names of the files just read, after each group of
                // reads.
                model.MoveForward(new[] { ModuleFileNames.ASerInp, ModuleFileNames.AtmMapInp });

                Files.Read<PShadeFile>(folder);
                model.MoveForward(new[] { ModuleFileNames.PShadeInp });

                Files.Read<SVHTFactFile>(folder);
            }

            // The gridded shading field is read whenever its flag is on, as the other fields below,
            // independent of the series above.
            Read("shadfld", timeVaryingFields.Shading, ref model.AtmShading, FieldDataType.AtmShading);

            // Initial Conditions for Bed Temperatures
            if (model.IsTemperatureOn)
            {
                // The constant initial temperature is set first so that a bed temperature file
                // read afterwards can overwrite it cell by cell.
                SetTEMB(model.TempModule.ControlData.BedHeat.InitialConditions.IcConstant);
                Files.Read<TembFile>(folder);
                model.MoveForward(new[] { ModuleFileNames.TembInp, ModuleFileNames.TempbInp });
            }

            Read("presfld", timeVaryingFields.Pressure, ref model.Pressure, FieldDataType.Pressure);
            Read("rainfld", timeVaryingFields.Rainfall, ref model.Rainfall, FieldDataType.Rainfall);
            Read("evapfld", timeVaryingFields.Evaporation, ref model.Evaporation, FieldDataType.Evaporation);
            Read("shelfld", timeVaryingFields.WindShelter, ref model.WindShelter, FieldDataType.WindShelter);

            void Read(string fileName, int fileType, ref EfdcField field, FieldDataType type)
            {
                // A field type of zero or below means the field is off and nothing is read.
                if (fileType <= 0)
                {
                    return;
                }

                IODiagnostic.Instance.SetText($"{msg}{fileName}");
                if (field == null)
                {
                    // The field is created only once, with its path built from model.WorkPath
                    // rather than the folder argument; later calls re-read the existing field.
                    field = new EfdcField(model, type, fileType, Path.Combine(model.WorkPath, fileName));
                }

                field.ReadFromFile();
            }
        }
    }
}
