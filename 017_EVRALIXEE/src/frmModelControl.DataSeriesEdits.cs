/*
 * Event handlers on the model control form that replace, delete or add the model's forcing data
 * series, all driven by a MainMenuItems value whose value rounded down to a multiple of 10000
 * selects the series group and whose remainder identifies one series. The replace handler maps the
 * group to an open-file dialog, reloads that group's list into m_model from the chosen file's
 * folder, and copies the new list size into the matching count setting. The delete handler works
 * on the selected tree node, asks for confirmation, removes one entry and adjusts counts. Both
 * finish with m_model.UpdateNCSER() and a rebuild of trvMenu, and the add handler hands its menu
 * item to EditBCForcingData.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO;
using EVRALIX.EFDC.BoundaryConditions.IO.Groundwater;
using EVRALIX.EFDC.BoundaryConditions.IO.HydraulicStructure;
using EVRALIX.EFDC.BoundaryConditions.IO.Open;
using EVRALIX.EFDC.BoundaryConditions.IO.PointSource;
using EVRALIX.EFDC.BoundaryConditions.IO.Transport;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.BoundaryConditions.IO.WithdrawalReturn;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Modules.IO.Atmospheric;
using EVRALIX.EFDC.Modules.IO.Ice;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        /// <summary>
        /// Replaces every series of one type with the series read from a file the user picks; it
        /// expects the sender to be a ToolStripMenuItem whose Tag holds a MainMenuItems value.
        /// </summary>
        private void OverrideDataSeriesClick(object sender, EventArgs e)
        {
            // Any exception from the dialog or the readers is caught at the end and shown as an
            // error message, so a bad file does not close the form.
            try
            {
                var aOpenFileDialog = new OpenFileDialog();

                // The menu item's Tag carries the MainMenuItems value; a non-ToolStripMenuItem
                // sender gives a null reference, which the catch block reports.
                var imenu_type = (MainMenuItems)(sender as ToolStripMenuItem).Tag;
                // Drops the remainder to get the group value, e.g. a tag of 30002 gives 30002 - 2
                // = 30000, so every sub-item of a group selects the same case.
                var index = (int)imenu_type - (int)imenu_type % 10000;
                // Receives the out value from the WQ point source loading reader.
                var aFactor = 0f;
                // Sets the dialog's title and file filter for the group; groups with no case here,
                // and HarmonicData, open the dialog with its default settings.
                switch ((MainMenuItems)index)
                {
                    case MainMenuItems.AtmosphericData:
                        aOpenFileDialog.Title = "Select a ASER.INP File";
                        aOpenFileDialog.Filter = "Atmospheric Time Series (aser.inp)|aser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.WindData:
                        aOpenFileDialog.Title = "Select a WSER.INP File";
                        aOpenFileDialog.Filter = "Wind Time Series (wser.inp)|wser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.LevelData:
                        aOpenFileDialog.Title = "Select a PSER.INP File";
                        aOpenFileDialog.Filter = "Pressure Time Series (pser.inp)|pser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.FlowData:
                        aOpenFileDialog.Title = "Select a QSER.INP File";
                        aOpenFileDialog.Filter = "Flow Time Series (qser.inp)|qser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.SalinityData:
                        aOpenFileDialog.Title = "Select a SSER.INP File";
                        aOpenFileDialog.Filter = "Salinity Time Series (sser.inp)|sser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.TemperatureData:
                        aOpenFileDialog.Title = "|Select a TSER.INP File";
                        aOpenFileDialog.Filter = "Temperature Time Series (tser.inp)|tser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.DyeData:
                        aOpenFileDialog.Title = "|Select a DSER.INP File";
                        aOpenFileDialog.Filter = "Tracer Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.CohesiveData:
                        aOpenFileDialog.Title = "Select a SDSER.INP File";
                        aOpenFileDialog.Filter = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.NoncohesiveData:
                        aOpenFileDialog.Title = "Select a SNSER.INP File";
                        aOpenFileDialog.Filter = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicData:
                        aOpenFileDialog.Title = "Select a TXSER.INP File";
                        aOpenFileDialog.Filter = "Contaminant Time Series (txser.inp)|txser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicDry:
                        aOpenFileDialog.Title = "Select a TXDRY.INP File";
                        aOpenFileDialog.Filter = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ToxicWet:
                        aOpenFileDialog.Title = "Select a TXWET.INP File";
                        aOpenFileDialog.Filter = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.WaterQualityData:
                        // The first filter entry accepts both the wqcsr and cwqsr name patterns,
                        // and the point source loading file is offered as a second entry.
                        aOpenFileDialog.Filter = "WQ Time Series Files (wqcsr*.inp)|wqcsr*.inp;cwqsr*.inp|WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        aOpenFileDialog.Title = "WQ Time Series Files";
                        break;
                    case MainMenuItems.WithdrawalReturnData:
                        aOpenFileDialog.Title = "Select a QWRS.INP File";
                        aOpenFileDialog.Filter = "Widthdrawal/Return Series (qwrs.inp)|qwrs.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.RatingCurveData:
                        aOpenFileDialog.Title = "Select a QCTL.INP File";
                        aOpenFileDialog.Filter = "Hydraulic Structure Parameters (qctl.inp)|qctl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ControlData:
                        aOpenFileDialog.Title = "Select a QCTLSER.INP File";
                        aOpenFileDialog.Filter = "Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.GroundWaterData:
                        aOpenFileDialog.Title = "Select a GWSER.INP File";
                        aOpenFileDialog.Filter = "Groundwater Time Series (gwser.inp)|gwser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.ControlRules:
                        aOpenFileDialog.Title = "Select a QCTRULES.INP File";
                        aOpenFileDialog.Filter = "Control Rules (qctrules.inp)|qctrules.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case MainMenuItems.HarmonicData:
                        break;
                }
                // Starts browsing in the current model's folder.
                aOpenFileDialog.InitialDirectory = FolderSettings.ModelFolder;
                // Nothing in the model changes unless the user confirms a file.
                if (aOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Most readers below take this folder rather than the selected file, so the
                    // file's name only decides the group and the water quality branch.
                    var aFolderName = Path.GetDirectoryName(aOpenFileDialog.FileName);
                    switch ((MainMenuItems)index)
                    {
                        case MainMenuItems.AtmosphericData:
                            // The old list is replaced before reading, so the loaded series take
                            // the place of the existing ones instead of being appended.
                            m_model.AtmModule.ASER = new List<AtmosphericDataSeries>();
                            new ASerFile(m_model.AtmModule, m_model)
                                .ReadFromFile(ref m_model, m_model.AtmModule.ASER, aFolderName);
                            // The station count on the map is kept equal to the number of series
                            // just read; the map may be absent, hence the null check.
                            if (m_model.AtmModule.AtmMap != null)
                            {
                                m_model.AtmModule.AtmMap.StationCount = m_model.AtmModule.NASER;
                            }

                            // Runs after the station count is synced, passing the atmospheric
                            // series type.
                            ForcingSeriesSwitch.OfferToSwitchOn(m_model, DataSeriesType.Atmospheric);
                            break;
                        case MainMenuItems.WindData:
                            m_model.WindModule.WSER = new List<WindDataSeries>();
                            // Wind series are read through the wind module itself after its list
                            // has been replaced.
                            m_model.WindModule.ReadFromFiles(m_model, aFolderName);

                            if (m_model.WindModule.WindMap != null)
                            {
                                m_model.WindModule.WindMap.StationCount = m_model.WindModule.NWSER;
                            }

                            // Same follow-up as for atmospheric data, for the wind series type.
                            ForcingSeriesSwitch.OfferToSwitchOn(m_model, DataSeriesType.Wind);
                            break;
                        case MainMenuItems.LevelData:
                            m_model.PSER = new List<WSELDataSeries>();
                            // Reads pressure series into the fresh list; the JSON count on the
                            // next line is set from the list size so the two cannot differ.
                            new PserFile(m_model).ReadFromFile(m_model.PSER, -1, aFolderName);
                            m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = m_model.PSER.Count;
                            break;
                        case MainMenuItems.ControlData:
                            m_model.QCTLSER = new List<ControlDataSeries>();
                            // The reader fills the model from the folder; the structure
                            // time-series count is then taken from QCTLSER.
                            new QctlSerFile(m_model).Read(aFolderName);
                            m_model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries = m_model.QCTLSER.Count;
                            break;
                        case MainMenuItems.ControlRules:
                            // Control rules are not cleared here first; the rule count is taken
                            // from QCTRULES after the read.
                            new QctRulesFile(m_model).Read(aFolderName);
                            m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules = m_model.QCTRULES.Count;
                            break;
                        case MainMenuItems.FlowData:
                            m_model.QSER = new List<FlowDataSeries>();
                            // Flow series are read with the grid's layer count KC, then the point
                            // source series count is set from the list.
                            new QserFile(m_model).ReadFromFile(m_model.QSER, m_model.Grid.KC, aFolderName);
                            m_model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries = m_model.QSER.Count;
                            break;
                        case MainMenuItems.SalinityData:
                            m_model.SSER = new List<TransportDataSeries>();
                            // Salinity and temperature share one reader class, told apart by the
                            // DataSeriesType passed in.
                            new TransportSerFile(m_model, DataSeriesType.Salinity).ReadFromFile(m_model.SSER, m_model.Grid.KC, aFolderName);
                            m_model.SaltModule.ControlData.NumberOfTimeSeries = m_model.SSER.Count;
                            break;
                        case MainMenuItems.TemperatureData:
                            m_model.TSER = new List<TransportDataSeries>();
                            new TransportSerFile(m_model, DataSeriesType.Temperature).ReadFromFile(m_model.TSER, m_model.Grid.KC, aFolderName);
                            m_model.TempModule.ControlData.NumberOfTimeSeries = m_model.TSER.Count;
                            break;
                        case MainMenuItems.DyeData:
                            // Tracer series are read into a local list and only attached to the
                            // tracer module once the read returns, so a throwing read leaves the
                            // old list in place.
                            var lTracers = new List<ConcentrationDataSeries>();
                            DataFileBase.ReadDataSeriesFile("dser.inp", lTracers, DataSeriesType.Dye, m_model.Grid.KC, m_model.TracerModule.ClassCount, aFolderName);
                            m_model.TracerModule.DataSeries = lTracers;
                            m_model.TracerModule.ControlData.NumberOfTimeSeries = m_model.TracerModule.DataSeries.Count;
                            break;
                        case MainMenuItems.CohesiveData:
                            m_model.SDSER = new List<ConcentrationDataSeries>();
                            // Sediment series are read per sediment class, NSED for cohesive and
                            // NSND for non-cohesive, and each class's count is updated from its
                            // list.
                            DataFileBase.ReadDataSeriesFile("sdser.inp", m_model.SDSER, DataSeriesType.Cohesive, m_model.Grid.KC, m_model.NSED, aFolderName);
                            m_model.SedimentModule.ControlData.SedOrg.Cohesives.NumberOfTimeSeries = m_model.SDSER.Count;
                            break;
                        case MainMenuItems.NoncohesiveData:
                            m_model.SNSER = new List<ConcentrationDataSeries>();
                            DataFileBase.ReadDataSeriesFile("snser.inp", m_model.SNSER, DataSeriesType.NonCohesive, m_model.Grid.KC, m_model.NSND, aFolderName);
                            m_model.SedimentModule.ControlData.SedOrg.NonCohesives.NumberOfTimeSeries = m_model.SNSER.Count;
                            break;
                        case MainMenuItems.ToxicData:
                            m_model.TXSER = new List<ConcentrationDataSeries>();
                            // Contaminant series use the chemical fate class count; the module's
                            // time-series count follows the list size.
                            DataFileBase.ReadDataSeriesFile("txser.inp", m_model.TXSER, DataSeriesType.Toxics, m_model.Grid.KC, m_model.ChemFate.ClassCount, aFolderName);
                            m_model.ChemFate.ControlData.NumberOfTimeSeries = m_model.TXSER.Count;
                            break;
                        case MainMenuItems.ToxicDry:
                            m_model.TXDRY = new List<ConcentrationDataSeries>();
                            // Dry and wet deposition series are read with 1 in place of the grid's
                            // layer count, and no count setting is updated for them.
                            DataFileBase.ReadDataSeriesFile("txdry.inp", m_model.TXDRY, DataSeriesType.ToxDry, 1, m_model.ChemFate.ClassCount, aFolderName);
                            break;
                        case MainMenuItems.ToxicWet:
                            m_model.TXWET = new List<ConcentrationDataSeries>();
                            DataFileBase.ReadDataSeriesFile("txwet.inp", m_model.TXWET, DataSeriesType.ToxWet, 1, m_model.ChemFate.ClassCount, aFolderName);
                            break;
                        case MainMenuItems.WaterQualityData:
                            // The file name is compared in lower case, so WQPSL.INP and wqpsl.inp
                            // both take the point source loading path.
                            if (Path.GetFileName(aOpenFileDialog.FileName).ToLower() == "wqpsl.inp")
                            {
                                // The point source loading reader gets the full file path rather
                                // than the folder, reading into CWQSR.
                                new WqPslFile(m_model).ReadWqPsl(m_model.WQModule.CWQSR, m_model.WQModule, DataSeriesType.WaterQuality, 1, m_model.WQModule.NWQV, aOpenFileDialog.FileName, 1, out aFactor);
                            }
                            else if (Path.GetFileNameWithoutExtension(aOpenFileDialog.FileName).ToLower().Substring(0, 5) == "wqcsr" || (Path.GetFileNameWithoutExtension(aOpenFileDialog.FileName).ToLower().Substring(0, 5) == "cwqsr"))
                            {
                                // Saves the model's flag because it is overwritten for this read
                                // only.
                                var aIsWQ102 = m_model.WQModule.IsWQ102;
                                // The flag is set from the file name prefix, true for cwqsr and
                                // false for wqcsr, so the reader follows the format of the picked
                                // file.
                                m_model.WQModule.IsWQ102 = (Path.GetFileNameWithoutExtension(aOpenFileDialog.FileName).ToLower().Substring(0, 5) == "cwqsr");
                                // Reads every water quality series file into CWQSR, passing NWQV +
                                // 1 as the variable count.
                                new CwqsrFile(m_model).ReadFromFile(m_model.WQModule.CWQSR, DataSeriesType.WaterQuality, m_model.Grid.KC, m_model.WQModule.NWQV + 1, aFolderName, "allfiles", true);

                                // For the wqcsr case, algae and zooplankton series are read as
                                // well, each only when that part of the model is present.
                                if (!m_model.WQModule.IsWQ102)
                                {
                                    if (m_model.NALGAE > 0 && !m_model.WQModule.IsWQ102)
                                    {
                                        // Phytoplankton series are read only when the model has at
                                        // least one algae group (NALGAE > 0).
                                        m_model.WQModule.SubModules.Phyto.ReadTimeSeries(m_model, m_model.WQModule.CWQSR, aFolderName,"allfiles",true);
                                    }
                                    if (m_model.IsZooplanktonOn)
                                    {
                                        // Zooplankton series are read with NWQV as the variable
                                        // count, into the same CWQSR list.
                                        new ZoopSrFile(m_model).ReadFromFile(m_model.WQModule.CWQSR, DataSeriesType.WaterQuality, m_model.Grid.KC, m_model.WQModule.NWQV, aFolderName, true);
                                    }
                                }
                                else
                                {
                                    // For the cwqsr case the algae series are rebuilt from the
                                    // loaded data instead of being read from separate files.
                                    WaterQualityData.UpdateAlgaeDataSeries(m_model);
                                }
                                // Restores the flag saved above, so this read does not change the
                                // model's own setting.
                                m_model.WQModule.IsWQ102 = aIsWQ102;
                            }
                            break;
                        case MainMenuItems.WithdrawalReturnData:
                            m_model.QWRSR = new List<WithdrawlReturnDataSeries>();
                            // Withdrawal/return series are read after the list is replaced, then
                            // adjusted when the model's IsWR102 flag is set.
                            new QwrsFile(m_model).Read(aFolderName);

                            if (m_model.WQModule.IsWR102)
                            {
                                QwrsFile.UpdateDataSeries(m_model);
                            }
                            // The JSON count follows the final list size, after any adjustment
                            // above.
                            m_model.JsonInputData.boundary_conditions.wrbc.NumberOfTimeSeries = m_model.QWRSR.Count;
                            break;
                        case MainMenuItems.RatingCurveData:
                            // Rating tables are read from the folder and their count is taken from
                            // FLOWTABLE.
                            new QctlFile(m_model).Read(aFolderName);
                            m_model.JsonInputData.boundary_conditions.structurebc.RatingTables.NumberOfTables = m_model.FLOWTABLE.Count;
                            break;
                        case MainMenuItems.GroundWaterData:
                            // Groundwater series are read without updating a count setting here.
                            new GwSerFile(m_model).Read(aFolderName);
                            break;

                        case MainMenuItems.IceData:
                            // Ice series are read only when the model has an ice module, and the
                            // map's station count is then taken from the temperature module's ice
                            // series count.
                            if (m_model.IceModule != null)
                            {
                                new ISerFile(m_model.IceModule, m_model).ReadFromFile(m_model.IceModule.ISER, aFolderName);
                                if (m_model.IceModule.IceMap != null)
                                {
                                    m_model.IceModule.IceMap.StationCount = m_model.TempModule.ControlData.Ice.NumberOfTimeSeries;
                                }
                            }
                            break;
                        case MainMenuItems.HarmonicData:
                            break;
                    }

                    // Refreshes the model's series counts after any read, then rebuilds the tree
                    // menu for the menu item that was clicked.
                    m_model.UpdateNCSER();
                    EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, imenu_type);
                }
            }
            catch (Exception anException)
            {
                // If a read throws after its list was replaced, the old series are not restored;
                // only the message is shown.
                DialogService.Show(anException.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Deletes the series selected in the tree after user confirmation, then updates counts,
        /// cell links, the tree and the report.
        /// </summary>
        private void DeleteDataSeriesClick(Object sender, EventArgs e)
        {
            // Uses the selected tree node's Tag, not the sender, so the deleted series is
            // whichever node is selected.
            var imenu_type = (MainMenuItems)trvMenu.SelectedNode.Tag;
            // Splits the tag into group and series number, e.g. 30003 gives index 30000 and gmen1
            // 3, so list position 2 is removed.
            var index = (int)imenu_type - (int)imenu_type % 10000;
            var gmen1 = (int)imenu_type % 10000;
            // Water quality nodes keep only the last three digits, e.g. gmen1 1004 gives wqIndex 4
            // and removes CWQSR position 3.
            var wqIndex = gmen1 % 1000;
            // child stays -1 for groups that do not set it below (atmospheric, wind, ice,
            // groundwater, dry and wet deposition); it and wqMenu are passed to the cell update
            // after the switch.
            var child = -1;
            var wqMenu = 0;
            // C# keeps the sign of the dividend in %, so a negative tag gives a negative gmen1 and
            // the handler returns without asking.
            if (gmen1 < 0)
                return;
            var msg = Constants.SeriesDeleteConfirmation;
            // Control rules get their own confirmation text; every other group uses the shared
            // constant.
            if (index == (int)MainMenuItems.ControlRules)
            {
                msg = "Do you want to delete current control rule ?";
            }
            // Nothing is removed unless the user chooses OK.
            if (DialogService.Show(msg, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                switch ((MainMenuItems)index)
                {
                    case MainMenuItems.AtmosphericData:
                        // After removing an atmospheric or wind series, the matching Parameters
                        // method is called.
                        m_model.AtmModule.ASER.RemoveAt(gmen1 - 1);
                        m_model.Parameters.ActiveAtmospheric();
                        break;
                    case MainMenuItems.WindData:
                        m_model.WindModule.WSER.RemoveAt(gmen1 - 1);
                        m_model.Parameters.ActiveWind();
                        break;
                    case MainMenuItems.IceData:
                        m_model.IceModule.ISER.RemoveAt(gmen1 - 1);
                        // Each count decrement in this switch is guarded by a check for a positive
                        // count, so a count that was already zero never goes negative.
                        if (m_model.TempModule.ControlData.Ice.NumberOfTimeSeries > 0)
                            m_model.TempModule.ControlData.Ice.NumberOfTimeSeries -= 1;
                        break;
                    case MainMenuItems.GroundWaterData:
                        m_model.GWSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.LevelData:
                        child = 11;
                        m_model.PSER.RemoveAt(gmen1 - 1);
                        if (m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries > 0)
                            m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries--;
                        break;
                    case MainMenuItems.FlowData:
                        child = 0;
                        m_model.QSER.RemoveAt(gmen1 - 1);
                        if (m_model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries > 0)
                            m_model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries--;
                        break;
                    case MainMenuItems.SalinityData:
                        child = 1;
                        m_model.SSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.TemperatureData:
                        child = 2;
                        m_model.TSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.DyeData:
                        child = 3;
                        m_model.TracerModule.DataSeries.RemoveAt(gmen1 - 1);
                        break;

                    case MainMenuItems.CohesiveData:
                        child = 6;
                        m_model.SDSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.NoncohesiveData:
                        child = 7;
                        m_model.SNSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.ToxicData:
                        child = 5;
                        m_model.TXSER.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.ToxicDry:
                        m_model.TXDRY.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.ToxicWet:
                        m_model.TXWET.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.WaterQualityData:
                        wqMenu = 1;
                        child = 8;
                        // Water quality series are removed by wqIndex rather than gmen1, and
                        // wqMenu = 1 marks this case for the cell update.
                        m_model.WQModule.CWQSR.RemoveAt(wqIndex - 1);
                        break;
                    case MainMenuItems.HarmonicData:
                        child = 12;
                        // The harmonic series and its boundary forcing are removed at the same
                        // position, and the JSON count is set from the remaining list size instead
                        // of being decremented.
                        m_model.HARSER.RemoveAt(gmen1 - 1);
                        m_model.BoundaryConditionRepository.RemoveHarmonicForcing(gmen1 - 1);
                        m_model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries = m_model.HARSER.Count;
                        break;

                    case MainMenuItems.WithdrawalReturnData:
                        child = 9;
                        m_model.QWRSR.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.RatingCurveData:
                        child = 13;
                        m_model.FLOWTABLE.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.StructureData:
                        child = 14;
                        m_model.HYDSTR.RemoveAt(gmen1 - 1);
                        break;
                    case MainMenuItems.ControlRules:
                        child = 15;
                        m_model.QCTRULES.RemoveAt(gmen1 - 1);
                        if (m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules > 0)
                            m_model.JsonInputData.boundary_conditions.structurebc.NumberOfRules -= 1;
                        break;
                    case MainMenuItems.ControlData:
                        child = 16;
                        m_model.QCTLSER.RemoveAt(gmen1 - 1);
                        if (m_model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries > 0)
                            m_model.JsonInputData.boundary_conditions.structurebc.NumberOfTimeSeries--;
                        break;
                }

                // Refreshes series counts, updates boundary cells for the removed position using
                // the child code, rebuilds the tree and redisplays the group's report, in that
                // order.
                m_model.UpdateNCSER();
                EE_BoundaryDataEdit.UpdateBCCellSER(m_model, child, gmen1 - 1, wqMenu);
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, imenu_type);
                ShowReport(m_model, (MainMenuItems)index);
            }
        }
        /// <summary>
        /// Adding a series needs no file; the menu item's MainMenuItems tag is passed straight to
        /// EditBCForcingData with the current model.
        /// </summary>
        private void AddNewDataSeriesClick(object sender, EventArgs e)
        {
            var imenu_type = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            EditBCForcingData(m_model, imenu_type);
        }
    }
}
