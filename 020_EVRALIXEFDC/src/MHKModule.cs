/*
 * Tracks marine hydrokinetic devices for a model: device types come from ControlData, and the
 * device cell list is rebuilt by CheckQA, which marks a grid cell as a device when its Veg value
 * is above 90 and takes Veg minus 90 as the 1-based device type. ResetVeg undoes that marking and
 * sets the model's MHK flag off. Reading and writing go through the lazily built file list, which
 * holds one MHKFile bound to this module and the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.MarineHydrokinetic;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.MHK;
using MHKDevice = EVRALIX.Data.InputDataModels.MarineHydrokinetic.MarineHydrokinetic;

namespace EVRALIX.EFDC
{
    public class MHKModule : ControlDataContainer<MHKDevice>
    {
        private Model m_model;

        //calculated values
        public bool IsUse;
        public string FileName;
        public bool UseDeviceSettings;
        private List<IModuleFile> _files;

        /// <summary>
        /// Number of device types; CheckQA drops cells whose type index is above this count.
        /// </summary>
        public int MHKCount { get { return ControlData.DeviceTypes.Count; } }

        public int MHKCells { get { return Cells.Count; } }

        /// <summary>
        /// Serializes and deserializes MHK Files
        /// </summary>
        public IReadOnlyList<IModuleFile> Files => _files ??= CreateFiles();

        /// <summary>
        /// Runs on first access to Files, which captures m_model; the constructor has already set
        /// it by then.
        /// </summary>
        private List<IModuleFile> CreateFiles() =>
        [
            new MHKFile(this, m_model),
        ];

        //calculated values
        public List<MHKCell> Cells = new List<MHKCell>();
        /// <summary>
        /// Mesh paths resolve beside the executable, whatever the working folder is; the support
        /// mesh starts hidden.
        /// </summary>
        public MHKObject Turbine = new MHKObject(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "turbine.dae"));
        public MHKObject Support = new MHKObject(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "turbine_support.dae"),false);

        public MHKModule(Model model)
        {
            m_model = model;
        }

        public void AddCell(Cell gc, int type)
        {
            MHKCell cell = new MHKCell()
            {
                I = (int)gc.Col,
                J = (int)gc.Row,
                L = (int)gc.ID,
                X = gc.Xc,
                Y = gc.Yc,
                Z = gc.BELV,
                Type = type
            };
            Cells.Add(cell);
        }

        public void CheckQA()
        {


            // With no model, Cells keeps whatever it held before.
            if (m_model == null)
            {
                return;
            }
            // Cleared first so repeated calls rebuild the list instead of appending duplicates.
            Cells.Clear();

            int mhkCellCount = 0;

            foreach (Cell gc in m_model.Grid.Cells)
            {
  
                
                // Veg exactly 90 is not a device; for example Veg 93 gives type 3, which is kept
                // only when at least three device types exist.
                if (gc.Veg > 90) // Turbines stored as grid cells with veg value of 90 + Turbine.Type
                {
                    int turbineType = gc.Veg - 90;
                    
                    // Check if turbine type is valid
                    if (turbineType > MHKCount)
                    {
                        // Placeholder {2} is the type, so the message shows the type before the
                        // column and row.
                        LimitedLogger.Log("Error: Invalid MHK device type index {2} in grid cell ({0}, {1})", gc.Col, gc.Row, turbineType);
                        continue; // Skip invalid turbine types
                    }
                    
                    AddCell(gc, turbineType);
                    mhkCellCount++;
                }

            }
        }

        public void ResetVeg()
        {
            foreach (Cell gc in m_model.Grid.Cells)
            {
                if (gc.Veg > 90)
                {
                    // The cell's Veg is set to 0, not restored to an earlier value; cells at 90 or
                    // below are left alone.
                    gc.Veg = 0; 
                }
            }

            m_model.IsMHKOn = false;
        }

        public void ReadFromFiles(string directory)
        {
            foreach (IModuleFile file in Files)
            { 
                if (file.ShouldRead)
                    file.Read(directory);
            }
        }
        
        /// <summary>
        /// Fills in missing device names from model files
        /// </summary>
        public void FillMissingNames(string directory)
        {
            var deviceTypes = ControlData.DeviceTypes;
            
            // Only proceed if there are devices with missing names
            if (deviceTypes.TrueForAll(t => !string.IsNullOrWhiteSpace(t.Name)))
            {
                return;
            }
            
            // Create a temporary module to read name files
            var tempModule = new MHKModule(m_model);
            tempModule.ReadFromFiles(directory);
            
            var modelDeviceTypes = tempModule.ControlData.DeviceTypes;
            
            // Fill in missing names
            for (int i = 0; i < deviceTypes.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(deviceTypes[i].Name))
                {
                    // Try to get name from model file
                    string modelName = i < modelDeviceTypes.Count ? modelDeviceTypes[i].Name : null;
                    
                    // Use model name if available, otherwise generate default name
                    deviceTypes[i].Name = string.IsNullOrWhiteSpace(modelName) 
                        ? $"Device {i + 1}" 
                        : modelName;
                }
            }
        }

        public void WriteToFiles(string directory, Constants.Enums.InputFormat format = Constants.Enums.InputFormat.EEMS10)
        {
            foreach (IModuleFile file in Files)
            { 
                if (file.ShouldWrite)
                    file.Write(directory, format);
            }
            
        }
    }
}
