/*
 * Builds the tree-view context menus for the transport, sediment, water-quality and calibration
 * branches, and handles their clicks. Each Menu* method clears the shared m_menu, adds items that
 * carry a MainMenuItems tag, and shows the menu at the clicked point. The click handlers read that
 * tag back from the sender, choose an editor form or action from it, and then bring the tree and
 * the report up to date. A tag either names a module directly or, for calibration, encodes a root
 * branch plus a station index in its last four digits. Handlers after module edits also refresh
 * the active-model info on the parent when it is a frmMain.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        #region Events

        public void MenuModules(MainMenuItems tag, System.Drawing.Point pos)
        {
            // m_menu is shared by every Menu* method, so it must be emptied first or items from
            // the previous right-click would remain.
            m_menu.Items.Clear();

            // Every item is added with the same tag, so one handler per action can serve all
            // modules by switching on the tag it reads back from the clicked item.
            AddContextMenuItem("Settings", tag, new EventHandler(EditModuleSettingsClick));

            // Zooplankton gets only Settings; ShellfishFarm gets Settings and Initial Conditions;
            // every other tag gets all three items.
            if (tag!=MainMenuItems.Zooplankton)
            { AddContextMenuItem("Initial Conditions", tag, new EventHandler(EditModuleICsClick)); }
            
            if (tag!=MainMenuItems.Zooplankton && tag != MainMenuItems.ShellfishFarm) 
                AddContextMenuItem("Time Series", tag, new EventHandler(EditModuleTSClick));

            m_menu.Show(trvMenu, pos);
        }

        public void MenuWQModules(MainMenuItems tag, System.Drawing.Point pos)
        {
            m_menu.Items.Clear();

            // These two items use fixed tags rather than the incoming one, so
            // EditModuleSettingsClick reaches its WQOptions and Kinetics cases instead of the
            // WaterQualityModule case.
            AddContextMenuItem("General Options", MainMenuItems.WQOptions, new EventHandler(EditModuleSettingsClick));
            AddContextMenuItem("Kinetics Options", MainMenuItems.Kinetics, new EventHandler(EditModuleSettingsClick));
            AddContextMenuItem("Initial Conditions", tag, new EventHandler(EditModuleICsClick));
            AddContextMenuItem("Time Series", tag, new EventHandler(EditModuleTSClick));

            m_menu.Show(trvMenu, pos);
        }


        public void MenuSedimentModules(MainMenuItems tag, System.Drawing.Point pos)
        {
            m_menu.Items.Clear();

            AddContextMenuItem("Settings", tag, new EventHandler(EditModuleSettingsClick));
            AddContextMenuItem("Water Column Initial Conditions", tag, new EventHandler(EditModuleICsClick));
            // The bed item goes to its own handler because the water-column item reuses
            // EditModuleICsClick under the SedimentModule tag.
            AddContextMenuItem("Bed Initial Conditions", tag, new EventHandler(EditSedimentBedICClick));
            AddContextMenuItem("Time Series", tag, new EventHandler(EditModuleTSClick));

            m_menu.Show(trvMenu, pos);
        }


        #region Main modules

        /// <summary>
        /// Opens the settings editor chosen by the clicked item's tag, then refreshes the tree, the
        /// report and the active-model info. The tag cast requires sender to be a ToolStripMenuItem
        /// whose Tag holds a MainMenuItems.
        /// </summary>
        private void EditModuleSettingsClick(object sender, System.EventArgs e)
        {

            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            switch (tag)
            {
                case MainMenuItems.SalinityModule:

                    frmSalinity Salinity = new frmSalinity(m_parent, OnRefreshInput, m_model);
                    ShowForm(Salinity, m_model, tag);
                    // A change to the data series lists rebuilds the whole menu through
                    // UpdateMenu; otherwise only the branch for this tag is refreshed, which is
                    // cheaper.
                    if (Salinity.IsDataSeriesChanged) { UpdateMenu(); }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.TemperatureModule:
                    frmTemperature frmTemp = new frmTemperature(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmTemp, m_model, tag);
                    if (frmTemp.IsDataSeriesChangedOrIceEnabled) { UpdateMenu(); }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.DyeModule:
                    frmDye Dye = new frmDye(m_parent, OnRefreshInput, m_model);
                    ShowForm(Dye, m_model, tag);
                    if (Dye.IsDataSeriesChanged) { UpdateMenu(); }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.ToxicModule:

                    frmToxicInput ToxInput = new frmToxicInput(this, OnRefreshInput, m_model);
                    ShowForm(ToxInput, m_model, tag);
                    if (ToxInput.IsDataSeriesChanged) { UpdateMenu(); }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.SedimentModule:

                    // The SEDZLJ editor takes no refresh callback and its dialog result is not
                    // acted on; only the later tree refresh follows it.
                    if (m_model.SedimentModule.IsSedZLJ)
                    {
                        frmSEDZLJInput SedInput = new frmSEDZLJInput(m_parent, m_model);/*No refresh input*/
                        Utilities.SetControlCenter(this, SedInput);
                        if (SedInput.ShowDialog(this) == DialogResult.OK)
                        {
                        }
                    }
                    else
                    {
                        // ISTRAN[6], ISTRAN[7] and ISEDINT are captured before the dialog so that
                        // changes made in it can be detected afterwards.
                        int istrn6 = m_model.ISTRAN[6];
                        int istrn7 = m_model.ISTRAN[7];
                        int SedorgIsedint = m_model.SedORG.ISEDINT;
                        frmSedORGInput SedorgInput = new frmSedORGInput(m_model, OnRefreshInput);
                        Utilities.SetControlCenter(this, SedorgInput);
                        // Created before the dialog opens; it is used only if the user chooses to
                        // initialize from existing files.
                        SedimentBedIO sedBedIO = new SedimentBedIO(m_model);
                        if (SedorgInput.ShowDialog(this) == DialogResult.OK)
                        {
                            // The file prompt appears only when the new ISEDINT is above 1 and
                            // ISEDINT changed or ISTRAN[6] or ISTRAN[7] changed to a positive
                            // value. Example: ISEDINT 1 becomes 2 with ISTRAN unchanged, so the
                            // prompt appears. If ISEDINT is above 1 and nothing changed, neither
                            // branch runs.
                            if (((SedorgIsedint != m_model.SedORG.ISEDINT) ||
                                ((istrn6 != m_model.ISTRAN[6]) && (m_model.ISTRAN[6] > 0)) ||
                                ((istrn7 != m_model.ISTRAN[7]) && (m_model.ISTRAN[7] > 0))) && (m_model.SedORG.ISEDINT > 1))
                            {
                                if (DialogService.Show("Sediment parameters have changed.  Initialize using existing data files (i.e. SEDB,SEDW,etc)", "Sediment", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    try
                                    {
                                        // Any one of the sediment files is enough; ReadFromFiles
                                        // is given that one path and the model.
                                        OpenFileDialog dlg = new OpenFileDialog();
                                        dlg.Title = "To Initialize, Point to any one of the Sediment Files";
                                        dlg.Filter = "EFDC+ Input (*.inp)|*.inp|All Files (*.*)|*.*";
                                        dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                                        if (dlg.ShowDialog(this) == DialogResult.OK)
                                        {
                                            sedBedIO.ReadFromFiles(m_model, dlg.FileName);
                                            // The working folder is updated only after a
                                            // successful read, so a failed or cancelled pick
                                            // leaves it unchanged.
                                            FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                                        }
                                    }

                                    catch (Exception ex)
                                    {
                                        // Read errors are shown to the user rather than thrown, so
                                        // the rest of the OK path, including the water-column step
                                        // below, still runs.
                                        DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                            else if (m_model.SedORG.ISEDINT < 2)
                            {
                                m_model.SedimentBed.GenerateUniformBed(m_model);
                            }

                            // ISEDINT 0 and 2 regenerate a uniform water column, with SedSUS
                            // opened before and closed after the generation; so ISEDINT 2 may both
                            // read bed files and regenerate the water column.
                            if (m_model.SedORG.ISEDINT == 0 || m_model.SedORG.ISEDINT == 2)
                            {
                                m_model.SedSUS.Open();
                                m_model.SedSUS.Generate_Uniform_WC();
                                m_model.SedSUS.Close();
                            }

                        }
                    }
                    EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);

                    break;

                case MainMenuItems.WaterQualityModule:

                    frmWQ frmWaterQ = new frmWQ(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmWaterQ, m_model, tag);
                    if (frmWaterQ.refreshMainMenu) { UpdateMenu(); }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.WQOptions:

                    frmWQOptions frmWQOpts = new frmWQOptions(m_model, OnRefreshInput);
                    ShowForm(frmWQOpts, m_model, tag);
                    if (frmWQOpts.refreshMainMenu)
                    {
                        // When the options form asks for a menu refresh, NCSER is recomputed
                        // before the tree is rebuilt, so the tree reflects the new series counts.
                        m_model.UpdateNCSER();

                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.WaterQualityDataML);
                        // The node with id 6142000 is searched for under the sixth root node of
                        // the tree, and then only that subtree is refreshed.
                        var parent = EE_Menu.GetNode(6142000, this.trvMenu.Nodes[5]);
                        EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, parent);

                        // In this path ShowReport runs here and again after the switch.
                        ShowReport(m_model, tag);
                    }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }
                    break;

                case MainMenuItems.Kinetics:

                    frmKinetics frmKin = new frmKinetics(m_model, OnRefreshInput);
                    ShowForm(frmKin, m_model, tag);
                    // Kinetics and ShellfishFarm settings do not refresh the tree after their
                    // forms close.
                    break;

                case MainMenuItems.ShellfishFarm:

                    frmShellfishFarm frmFarm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmFarm, m_model, tag);
                    break;

                case MainMenuItems.Zooplankton:

                    // The zooplankton group form is given the water-quality module, the
                    // zooplankton module and the algae count, and is shown modally without an
                    // owner.
                    frmZooplanktonGroup frmZoopGroup = new frmZooplanktonGroup(m_model.WQModule, m_model.ZoopModule, m_model.PhytoModule.NALGAE);
                    Utilities.SetControlCenter(this, frmZoopGroup);
                    if (frmZoopGroup.ShowDialog() == DialogResult.OK)
                    {
                        // On OK, the class count becomes NZOOP on both the module and the model,
                        // and NWQV is derived from it. Example: NALGAE 3 and 2 classes give NWQV =
                        // 19 + 3 + 2 = 24, and the arrays are resized to match.
                        m_model.ZoopModule.NZOOP = m_model.ZoopModule.Classes.Count;
                        m_model.NZOOP = m_model.ZoopModule.Classes.Count;
                        m_model.WQModule.NWQV = 19 + (m_model.PhytoModule.NALGAE) + (m_model.ZoopModule.NZOOP);
                        m_model.WQModule.ResizeNWQVArrays(m_model.WQModule.NWQV, m_model.PhytoModule.NALGAE, m_model.ZoopModule.NZOOP);

                    }

                    break;
            }

            // Runs for every tag, including ones with no case above.
            ShowReport(m_model, tag);
            if (m_parent != null && m_parent is frmMain) { (m_parent as frmMain).UpdateActiveModelInfo(); }
        }


        /// <summary>
        /// Edits sediment bed initial conditions, sizing the form from the model's KB, NSED, NSND
        /// and sediment ClassMax; the same form is opened by the SedimentBedIC case of
        /// EditModuleICsClick.
        /// </summary>
        private void EditSedimentBedICClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            frmIC_SedBed frmSedBedICs = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.ClassMax, OnRefreshInput);
            ShowForm(frmSedBedICs, m_model, tag);

            if (m_parent != null && m_parent is frmMain) { (m_parent as frmMain).UpdateActiveModelInfo(); }
        }

        /// <summary>
        /// Opens the initial-condition editor for the clicked module. Tags with no case, such as
        /// Zooplankton, which MenuModules never gives this item, do nothing except refresh the
        /// active-model info.
        /// </summary>
        private void EditModuleICsClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            switch (tag)
            {
                case MainMenuItems.SalinityModule:
                    frmICSalinity frmSalICs = new frmICSalinity(m_model, OnRefreshInput);
                    ShowForm(frmSalICs, m_model, tag);

                    break;
                case MainMenuItems.TemperatureModule:
                    // Temperature and water-quality initial conditions reuse their module forms
                    // but pass the IC-specific tag to both the form and ShowForm, so those calls
                    // work on the IC view.
                    frmTemperature frmTempICs = new frmTemperature(m_parent, OnRefreshInput, m_model, MainMenuItems.TemperatureInitialConditions);
                    ShowForm(frmTempICs, m_model, MainMenuItems.TemperatureInitialConditions);

                    break;
                case MainMenuItems.DyeModule:
                    frmIC_Dye frmDyeICs = new frmIC_Dye(m_model, OnRefreshInput);
                    ShowForm(frmDyeICs, m_model, tag);

                    break;
                case MainMenuItems.ToxicModule:
                    frmIC_Toxic frmToxicICs = new frmIC_Toxic(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmToxicICs, m_model, tag);
                    break;

                case MainMenuItems.SedimentModule:
                    frmIC_SedWC frmSedICs = new frmIC_SedWC(m_model, OnRefreshInput);
                    ShowForm(frmSedICs, m_model, tag);
                    break;

                case MainMenuItems.SedimentBedIC:
                    frmIC_SedBed frmSedBedICs = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.ClassMax, OnRefreshInput);
                    ShowForm(frmSedBedICs, m_model, tag);
                    break;

                case MainMenuItems.WaterQualityModule:
                    frmIC_WQ frmWQICs = new frmIC_WQ(m_parent, OnRefreshInput, m_model, MainMenuItems.WaterQualityIC);
                    ShowForm(frmWQICs, m_model, MainMenuItems.WaterQualityIC);

                    break;

                case MainMenuItems.ShellfishFarm:
                    frmShellfishFarm frmFarm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, MainMenuItems.ShellfishFarmInitialCondition);
                    // The shellfish form is centred on and owned by m_parent rather than this
                    // form, and the report is shown only when it returns OK.
                    Utilities.SetControlCenter(m_parent, frmFarm);
                    if (frmFarm.ShowDialog(m_parent) == DialogResult.OK) ShowReport(m_model, tag);
                    break;
            }

            if (m_parent != null && m_parent is frmMain) { (m_parent as frmMain).UpdateActiveModelInfo(); }
        }

        /// <summary>
        /// Opens the boundary time-series editor for the clicked module and rebuilds the menu only
        /// if the editor reports that the series changed.
        /// </summary>
        private void EditModuleTSClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            // Stays false for Zooplankton and for tags with no case, so those leave the menu
            // untouched.
            bool m_isDataSeriesChanged = false;

            switch (tag)
            {
                case MainMenuItems.SalinityModule:
                    {
                        // Salinity and temperature use the layer editor with TransportDataSeries,
                        // while dye, toxics and sediment use the class editor with
                        // ConcentrationDataSeries; each series list is passed by ref so the editor
                        // can replace the model's list itself.
                        EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, ref m_model.SSER, DataSeriesType.Salinity, 0, out m_isDataSeriesChanged);
                    }
                    break;
                case MainMenuItems.TemperatureModule:
                    {
                        EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<TransportDataSeries>(m_parent, m_model, ref m_model.TSER, DataSeriesType.Temperature, 0, out m_isDataSeriesChanged);
                    }
                    break;
                case MainMenuItems.DyeModule:
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, ref m_model.DSER, DataSeriesType.Dye, 0, out m_isDataSeriesChanged);
                    }
                    break;
                case MainMenuItems.ToxicModule:
                    {
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, ref m_model.TXSER, DataSeriesType.Toxics, 0, out m_isDataSeriesChanged);
                    }
                    break;
                case MainMenuItems.SedimentModule:
                    EE_BoundaryDataEdit.EditBoundaryClassDataSeries<ConcentrationDataSeries>(m_parent, m_model, ref m_model.SDSER, DataSeriesType.Sediment, 0, out m_isDataSeriesChanged);
                    break;
                case MainMenuItems.WaterQualityModule:
                    // Water quality has its own editor working on the WQ module's CWQSR list.
                    EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref m_model.WQModule.CWQSR, DataSeriesType.WaterQuality, 0, out m_isDataSeriesChanged);
                    break;
                case MainMenuItems.Zooplankton:
                    break;
            }

            if (m_isDataSeriesChanged) { UpdateMenu(); }

            if (m_parent != null && m_parent is frmMain) { (m_parent as frmMain).UpdateActiveModelInfo(); }
        }

        #endregion

        #region Calibration

        /// <summary>
        /// Builds the calibration context menu from the tag and sets isCalViewMenu to true. RootID
        /// strips the last four digits: tag 8060003 gives RootID 8060000, and remainder 3 picks the
        /// station.
        /// </summary>
        public void MenuCalibration(MainMenuItems tag, System.Drawing.Point pos)
        {
            m_menu.Items.Clear();
            m_model.isCalViewMenu = true;
            int RootID = (int)tag - (int)tag % 10000;
            // Tags from 8010000 up to 8059999 get only the flow-output plot item.
            if ((int)tag >= 8010000 && (int)tag < 8060000)
            {
                AddContextMenuItem("View Flow Output Plots", tag, new EventHandler(ShowStructureOutput));
            }
            else if (tag == MainMenuItems.Output)
            {
                // The Output tag opens the auto-generate form straight away as a view (second
                // argument false) instead of adding menu items.
                frmAutoGenerate frm = new frmAutoGenerate(m_model, false, RootID);
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                }
            }

            else
            {
                // Each listed root maps to its own station list; nsite is that list's count and
                // bAdd marks roots that support statistics and series definition. Other roots get
                // only the auto-generate item.
                int nsite = 0;
                bool bAdd = false;
                if (RootID == 8060000)
                {
                    nsite = m_model.CalTS.Count;
                    bAdd = true;
                }
                else if (RootID == 8070000)
                {
                    nsite = m_model.CalHF.Count;
                    bAdd = true;
                }
                else if (RootID == 8080000)
                {
                    nsite = m_model.CalFlux.Count;
                    bAdd = true;
                }
                else if (RootID == 8100000)
                {
                    nsite = m_model.CalVP.Count;
                    bAdd = true;
                }
                else if (RootID == 8110000)
                {
                    nsite = m_model.CalTrack.Count;
                    bAdd = true;
                }

                // Plot items appear only when the list has at least one station. Root 8110000 gets
                // line and profile plots, 8060000 gets time-series and correlation plots, and the
                // other listed roots get only time-series plots.
                if (nsite > 0)
                {
                    if (RootID == 8110000)
                    {
                        AddContextMenuItem("View Line Plots", tag, new EventHandler(PlotCruseLine));
                    }
                    else
                    {
                        AddContextMenuItem("View Time-Series Plots", tag, new EventHandler(PlotCalibrationSeriesClick));
                    }

                    if (RootID == 8060000)
                    {
                        AddContextMenuItem("View Correlation Plots", tag, new EventHandler(PlotColerationSeries));
                    }
                    else if (RootID == 8110000)
                    {
                        AddContextMenuItem("View Profile Plots", tag, new EventHandler(PlotCruseProfile));
                    }
                }

                if (bAdd && tag != MainMenuItems.Output)
                {
                    AddContextMenuItem("Calculate Error Statistics", tag, new EventHandler(CalculateErrorStatisticsClick));
                    AddContextMenuItem("Define Calibration Series", tag, new EventHandler(DefineCalibrationSeriesClick));
                }

                AddContextMenuItem("Auto Generate Data, Plots & Statistics", tag, new EventHandler(AutoGenerateCalibClick));
            }

            m_menu.Show(trvMenu, pos);
        }

        /// <summary>
        /// Runs auto-generation for the whole root branch of the clicked tag, with isCalViewMenu
        /// cleared and the root's description added to the form title.
        /// </summary>
        private void AutoGenerateCalibClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            int RootID = (int)tag - (int)tag % 10000;

            m_model.isCalViewMenu = false;
            frmAutoGenerate frm = new frmAutoGenerate(m_model, true, RootID);
            frm.Text += ": " + Utilities.GetDescription((MainMenuItems)RootID);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog();
        }

        /// <summary>
        /// Computes error statistics and opens a modeless report form. DataID is the tag's last
        /// four digits minus one, so a root node (remainder 0) gives -1 and uses every station with
        /// IsUsed set, while tag 8060003 gives DataID 2 and uses only that one station.
        /// </summary>
        private void CalculateErrorStatisticsClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            Calibration Cali = m_model.Calibration;
            int RootID = (int)tag - (int)tag % 10000;
            int DataID = (int)tag % 10000 - 1;
            // isCalViewMenu switches the cases below between the single-station path and the
            // all-used-stations path.
            m_model.isCalViewMenu = DataID == -1 ? false : true;
            EVRALIX.EFDC.ComparisonType comptype = EVRALIX.EFDC.ComparisonType.TimeSeries;

            List<Station> Calis = new List<Station>();

            try
            {
                this.Cursor = Cursors.WaitCursor;
                m_diag.Text = "Loading Calibration Data";

                switch ((MainMenuItems)RootID)
                {
                    case MainMenuItems.TimeSeriesCalibration:
                        comptype = ComparisonType.TimeSeries;
                        // In single-station mode the chosen station's IsUsed is set to true on the
                        // model's own station object, so the flag stays set after the report.
                        if (m_model.isCalViewMenu) { Calis.Add(m_model.CalTS[DataID]); Calis[0].IsUsed = true; }
                        else Calis = m_model.CalTS.Where(s => s.IsUsed == true).ToList();
                        Cali.CalibrationStatistics_TS(m_model, m_diag, Calis, ComparisonType.TimeSeries, false, DataID, Cali.TBegin, Cali.TEnd);
                        break;
                    case MainMenuItems.HiFreqCalibration:
                        comptype = ComparisonType.HighFrequency;
                        if (m_model.isCalViewMenu) { Calis.Add(m_model.CalHF[DataID]); Calis[0].IsUsed = true; }
                        else Calis = m_model.CalHF.Where(s => s.IsUsed == true).ToList();
                        Cali.CalibrationStatistics_TS(m_model, m_diag, Calis, ComparisonType.HighFrequency, false, DataID, Cali.TBegin, Cali.TEnd);
                        break;
                    case MainMenuItems.TransectCalibration:
                        comptype = ComparisonType.Transect;
                        if (m_model.isCalViewMenu) { Calis.Add(m_model.CalFlux[DataID]); Calis[0].IsUsed = true; }
                        else Calis = m_model.CalFlux.Where(s => s.IsUsed == true).ToList();
                        Cali.CalibrationStatistics_FX(m_model, m_diag, Calis, ComparisonType.Transect, false, DataID, Cali.TBegin, Cali.TEnd);
                        break;
                    case MainMenuItems.VProfilePlot:
                        comptype = ComparisonType.VerticalProfile;
                        if (m_model.isCalViewMenu) { Calis.Add(m_model.CalVP[DataID]); Calis[0].IsUsed = true; }
                        else Calis = m_model.CalVP.Where(s => s.IsUsed == true).ToList();
                        Cali.CalibrationStatistics_VP(m_model, m_diag, Calis, ComparisonType.VerticalProfile, false, DataID, Cali.TBegin, Cali.TEnd);
                        break;
                    case MainMenuItems.CruiseTracks:
                        comptype = ComparisonType.Track;
                        // Cruise statistics need a Cruise object built with 1 as its second
                        // argument; its stations are loaded from the track station file only when
                        // that file exists.
                        EVRALIX.EFDC.Cruise emptyCruise = new Cruise(m_model, 1);
                        if (File.Exists(m_model.Calibration.CalTrackStationFile))
                        {
                            emptyCruise.GetStation(m_model.Calibration.CalTrackStationFile);
                        }
                        if (m_model.isCalViewMenu) { Calis.Add(m_model.CalTrack[DataID]); Calis[0].IsUsed = true; }
                        else Calis = m_model.CalTrack.Where(s => s.IsUsed == true).ToList();
                        // Only the cruise case is given diag instead of m_diag and no time window.
                        Cali.CalibrationCruiseStatistics(m_model, diag, Calis, emptyCruise, ComparisonType.Track, false);
                        break;
                    case MainMenuItems.StructureOutput:
                        // This case only shows a message, and the report form below still opens
                        // with an empty station list.
                        DialogService.Show("Not yet implemented!");
                        break;
                }

                // Opened modeless with Show, so this handler returns while the report stays open.
                var frmStats = new frmReportsOpts(m_model, Calis, comptype);
                this.Cursor = Cursors.Default;

                Utilities.SetControlCenter(this, frmStats);
                frmStats.Show(this);

                m_model.isCalViewMenu = false;
            }
            catch (Exception ex)
            {
                // The cursor is restored before the shared error handler runs so the wait cursor
                // does not stay on.
                this.Cursor = Cursors.Default;
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Opens the series-definition dialog for the root branch of the clicked tag, then
        /// refreshes that branch of the tree and the report whatever the dialog returned.
        /// </summary>
        private void DefineCalibrationSeriesClick(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            switch ((MainMenuItems)((int)tag - (int)tag % 10000))
            {
                case MainMenuItems.TimeSeriesCalibration:
                    frmCalibTS frmCalTS = new frmCalibTS(m_parent, m_model);
                    Utilities.SetControlCenter(m_parent, frmCalTS);
                    frmCalTS.ShowDialog(this);
                    break;

                case MainMenuItems.HiFreqCalibration:
                    frmCalibHF frmCalHF = new frmCalibHF(m_parent, m_model);
                    Utilities.SetControlCenter(m_parent, frmCalHF);
                    frmCalHF.ShowDialog(this);
                    break;

                case MainMenuItems.TransectCalibration:
                    frmCalibFX frmCalFX = new frmCalibFX(m_parent, m_model);
                    // The transect, vertical-profile and track forms are explicitly enabled before
                    // being shown; the time-series and high-frequency forms are not.
                    frmCalFX.Enabled = true;
                    Utilities.SetControlCenter(m_parent, frmCalFX);
                    frmCalFX.ShowDialog(this);
                    break;

                case MainMenuItems.VProfilePlot:
                    frmCalibVP frmCalVP = new frmCalibVP(m_parent, m_model);
                    frmCalVP.Enabled = true;
                    Utilities.SetControlCenter(m_parent, frmCalVP);
                    frmCalVP.ShowDialog(this);
                    break;

                case MainMenuItems.CruiseTracks:
                    frmCalibTrack frmCalTrack = new frmCalibTrack(m_parent, m_model);
                    frmCalTrack.Enabled = true;
                    Utilities.SetControlCenter(m_parent, frmCalTrack);
                    frmCalTrack.ShowDialog(this);
                    break;
            }

            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
            ShowReport(m_model, tag);
        }

        private void Calib_TSPlots(ComparisonType Calitype, object sender, System.EventArgs e)
        {
            // Passes the tag's last four digits without subtracting one, unlike DataID, and falls
            // back to 0 when sender is not a menu item. The cast of m_parent to frmMain throws if
            // the parent is some other form.
            int ndata = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;
            CalibPlots.Calib_TSPlots((frmMain)m_parent, m_model, ndata, Calitype, m_diag);
        }

        private void PlotColerationSeries(object sender, System.EventArgs e)
        {
            // Correlation plots use the time-series station list with the WeeklyPlot comparison
            // type.
            int tag = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;

            EE_Calibration.ShowPlotCalibTS((frmMain)m_parent, m_model, tag, true, m_model.Calibration, m_model.CalTS, EVRALIX.EFDC.ComparisonType.WeeklyPlot, diag);
        }

        private void PlotCruseProfile(object sender, System.EventArgs e)
        {
            // Profile and line plots both read the track station list and differ only in which
            // EE_Calibration call draws them.
            int ndata = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibProfile((frmMain)m_parent, m_model, ndata, true, m_model.Calibration, m_model.CalTrack, ComparisonType.Track, diag);
        }

        private void PlotCruseLine(object sender, System.EventArgs e)
        {
            int ndata = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS((frmMain)m_parent, m_model, ndata, true, m_model.Calibration, m_model.CalTrack, ComparisonType.Track, diag);
        }

        private void PlotCalibrationSeriesClick(object sender, System.EventArgs e)
        {
            // The clicked item itself is passed on, so that call reads the tag from it.
            CalibPlots.PlotCalibrationSeries((frmMain)m_parent, m_model, sender as ToolStripMenuItem, m_diag);
        }

        /// <summary>
        /// Unpacks the clicked item's tag and passes it with the model to the ShowStructureOutput
        /// overload that does the work.
        /// </summary>
        private void ShowStructureOutput(object sender, System.EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            ShowStructureOutput(m_model, tag);
        }
        #endregion

        #endregion

    }
}
