/*
 * Builds the right-click menus for the module and calibration nodes of the model tree and handles
 * the clicks on their items. Each Menu method clears the shared m_menu, adds items whose Tag holds
 * a MainMenuItems value, and shows the menu at the click point over trvMenu. Each click handler
 * reads that Tag back from the sending ToolStripMenuItem and switches on it to open the matching
 * editor or plot for m_model. Afterwards the handler refreshes the tree, either by rebuilding it
 * with UpdateMenu or by refreshing one branch, and may show a report. When the parent is a
 * frmMain, the handler also updates its model info. Calibration tags carry two values: the
 * category is the tag minus its remainder modulo 10000, and the remainder selects a station.
 */
#region

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EE.Modules;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

#endregion

namespace EVRALIX.EE
{
    public partial class frmModelControl
    {
        #region Methods

        /// <summary>
        /// Builds the module menu. The Tag given to every item is the caller's tag, so all three
        /// handlers receive the same module. Zooplankton gets only Settings, ShellfishFarm gets
        /// Settings and Initial Conditions, and every other module gets all three items.
        /// </summary>
        public void MenuModules(MainMenuItems tag, Point pos)
        {
            // The menu object is reused for every node, so the items from the previous right-click
            // must be removed first.
            m_menu.Items.Clear();
            AddContextMenuItem("Settings", tag, EditModuleSettingsClick);
            if (tag != MainMenuItems.Zooplankton)
            {
                AddContextMenuItem("Initial Conditions", tag, EditModuleICsClick);
            }

            if (tag != MainMenuItems.Zooplankton && tag != MainMenuItems.ShellfishFarm)
            {
                AddContextMenuItem("Time Series", tag, EditModuleTSClick);
            }

            m_menu.Show(trvMenu, pos);

            return;
        }

        /// <summary>
        /// Water quality menu. The first two items carry the fixed tags WQOptions and Kinetics
        /// instead of the caller's tag, so EditModuleSettingsClick routes them to their own forms.
        /// The Initial Conditions and Time Series items keep the node's tag.
        /// </summary>
        public void MenuWQModules(MainMenuItems tag, Point pos)
        {
            m_menu.Items.Clear();
            AddContextMenuItem("General Options", MainMenuItems.WQOptions, EditModuleSettingsClick);
            AddContextMenuItem("Kinetics Options", MainMenuItems.Kinetics, EditModuleSettingsClick);
            AddContextMenuItem("Initial Conditions", tag, EditModuleICsClick);
            AddContextMenuItem("Time Series", tag, EditModuleTSClick);

            m_menu.Show(trvMenu, pos);

            return;
        }

        /// <summary>
        /// Sediment menu. It splits initial conditions into a water-column item, handled by
        /// EditModuleICsClick, and a bed item, handled by EditSedimentBedICClick.
        /// </summary>
        public void MenuSedimentModules(MainMenuItems tag, Point pos)
        {
            m_menu.Items.Clear();
            AddContextMenuItem("Settings", tag, EditModuleSettingsClick);
            AddContextMenuItem("Water Column Initial Conditions", tag, EditModuleICsClick);
            AddContextMenuItem("Bed Initial Conditions", tag, EditSedimentBedICClick);
            AddContextMenuItem("Time Series", tag, EditModuleTSClick);

            m_menu.Show(trvMenu, pos);

            return;
        }

        #endregion Methods

        #region Actions

        /// <summary>
        /// Opens the settings editor for the module named by the item's Tag. After most forms
        /// close, a form flag decides the refresh: a reported change rebuilds the whole tree
        /// through UpdateMenu, and otherwise only the branch for tag is refreshed. A report for tag
        /// is shown at the end for every case.
        /// </summary>
        private void EditModuleSettingsClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            switch (tag)
            {
                case MainMenuItems.SalinityModule:
                    frmSalinity fmSalinity = new frmSalinity(m_parent, OnRefreshInput, m_model);
                    ShowForm(fmSalinity, m_model, tag);
                    // The temperature case below checks a combined flag, so enabling ice also
                    // forces a full rebuild.
                    if (fmSalinity.IsDataSeriesChanged)
                        UpdateMenu();
                    else
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    break;
                case MainMenuItems.TemperatureModule:
                    frmTemperature fmTemperature = new frmTemperature(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(fmTemperature, m_model, tag);
                    if (fmTemperature.IsDataSeriesChangedOrIceEnabled)
                        UpdateMenu();
                    else
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    break;
                case MainMenuItems.DyeModule:
                    frmDyeSettings frmDyeSettings =
                        new frmDyeSettings(m_parent, OnRefreshInput, m_model, m_model.TracerModule);
                    ShowForm(frmDyeSettings, m_model, tag);
                    if (frmDyeSettings.IsDataSeriesChanged)
                        UpdateMenu();
                    else
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    break;
                case MainMenuItems.ToxicModule:
                    frmToxicInput frmToxicInput = new frmToxicInput(this, OnRefreshInput, m_model);
                    ShowForm(frmToxicInput, m_model, tag);
                    if (frmToxicInput.IsDataSeriesChanged)
                        UpdateMenu();
                    else
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    break;
                // Sediment settings use one of two editors, chosen by the module's IsSedZLJ flag.
                // Only the non-ZLJ editor triggers the initialization steps that follow.
                case MainMenuItems.SedimentModule:
                    if (m_model.SedimentModule.IsSedZLJ)
                    {
                        frmSEDZLJInput frmSedimentZLJInput = new frmSEDZLJInput(m_parent, m_model);
                        Utilities.SetControlCenter(this, frmSedimentZLJInput);
                        if (frmSedimentZLJInput.ShowDialog(this) == DialogResult.OK)
                        {
                        }
                    }
                    else
                    {
                        frmSedORGInput frmSedimentORGInput = new frmSedORGInput(m_model, OnRefreshInput);
                        Utilities.SetControlCenter(this, frmSedimentORGInput);
                        if (frmSedimentORGInput.ShowDialog(this) == DialogResult.OK)
                        {
                            // A class counts as using file data when its bed Icflag, or its
                            // water-column Icflag, is above zero. If no class meets the test, the
                            // flag stays false and a uniform field is generated below.
                            bool usebinary = m_model.SedimentModule.Classes.Any(c =>
                                c.InitialConditionsBed.Icflag > 0);
                            bool usewest = m_model.SedimentModule.Classes.Any(c =>
                                c.InitialConditionsWater.Icflag > 0);

                            // The Yes/No prompt is asked only when at least one class takes its
                            // initial conditions from files. If the user answers No, existing data
                            // is kept and the uniform generation below still runs.
                            if ((usebinary || usewest) &&
                                DialogService.Show(
                                    "Sediment parameters have changed.  Initialize using existing data files (i.e. SEDB,SEDW,etc)",
                                    "Sediment", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                try
                                {
                                    var dlg = new OpenFileDialog
                                    {
                                        Title = "To Initialize, Point to any one of the Sediment Files",
                                        Filter = "EFDC+ Input (*.inp)|*.inp|All Files (*.*)|*.*",
                                        InitialDirectory = FolderSettings.GetWorkingFolder("")
                                    };
                                    if (dlg.ShowDialog(this) == DialogResult.OK)
                                    {
                                        // Any file the user picks serves only to locate the
                                        // folder. ReadFromFiles receives that folder as its root,
                                        // and the folder is then saved as the working folder for
                                        // the next dialog.
                                        string sRoot = System.IO.Path.GetDirectoryName(dlg.FileName);
                                        m_model.SedimentModule.ReadFromFiles(m_model, sRoot);
                                        FolderSettings.SetWorkingFolder(sRoot);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure while reading the files is shown in a message box
                                    // and does not stop the handler. The uniform generation steps
                                    // below still run.
                                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                }
                            }

                            // These steps run after an OK whatever the user chose in the prompt. A
                            // bed or water-column field is replaced with a uniform one only when
                            // no class flagged it for file input.
                            if (!usebinary) m_model.SedimentBed.GenerateUniformBed(m_model);
                            if (!usewest) m_model.SedimentModule.Generate_Uniform_WC();
                        }
                    }

                    // The sediment case always refreshes only its own branch and never calls
                    // UpdateMenu.
                    EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    break;

                case MainMenuItems.WaterQualityModule:
                    frmWQ frmWq = new frmWQ(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmWq, m_model, tag);
                    if (frmWq.refreshMainMenu)
                    {
                        UpdateMenu();
                    }
                    else
                    {
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    }

                    break;
                case MainMenuItems.WQOptions:
                    frmWQOptions frmWQOptions = new frmWQOptions(m_model, OnRefreshInput);
                    ShowForm(frmWQOptions, m_model, tag);
                    if (frmWQOptions.refreshMainMenu)
                    {
                        // After a reported change, UpdateNCSER is called first. Then only the node
                        // with code 6140000, searched under root node index 5, is refreshed
                        // instead of the whole tree.
                        m_model.UpdateNCSER();
                        TreeNode tn = EE_Menu.GetNode(6140000, trvMenu.Nodes[5]);
                        EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, tn);
                    }
                    else
                        EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
                    ShowReport(m_model, tag);
                    break;
                case MainMenuItems.Kinetics:
                    frmKinetics frmKinetics = new frmKinetics(m_model, OnRefreshInput);
                    ShowForm(frmKinetics, m_model, tag);
                    break;
                case MainMenuItems.ShellfishFarm:
                    frmShellfishFarm frmShellfishFarm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmShellfishFarm, m_model, tag);
                    break;
                case MainMenuItems.Zooplankton:
                    // The zooplankton form gets the WQ module, its zooplankton submodule and the
                    // current count of phytoplankton classes. The count is read when the form
                    // opens.
                    frmZooplanktonGroup frmZooplanktonGroup = new frmZooplanktonGroup(m_model.WQModule,
                        m_model.WQModule.SubModules.Zoop, m_model.WQModule.SubModules.Phyto.Classes.Count);
                    Utilities.SetControlCenter(this, frmZooplanktonGroup);
                    frmZooplanktonGroup.ShowDialog();
                    break;
            }

            ShowReport(m_model, tag);

            if (m_parent != null)
            {
                // Each handler in this file ends with this step when its parent is a frmMain.
                // Parents of any other type skip it.
                if (m_parent is frmMain) (m_parent as frmMain).UpdateActiveModelInfo();
            }
        }

        /// <summary>
        /// Opens the sediment bed initial-condition editor. It passes the layer and class sizes
        /// read from the model at click time (KB, NSED, NSND, ClassMax), the same arguments as the
        /// SedimentBedIC case of EditModuleICsClick.
        /// </summary>
        private void EditSedimentBedICClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            var frm = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.ClassMax,
                OnRefreshInput);

            ShowForm(frm, m_model, tag);

            if (m_parent != null)
            {
                if (m_parent is frmMain) (m_parent as frmMain).UpdateActiveModelInfo();
            }
        }

        /// <summary>
        /// Opens the initial-condition editor for the module in the item's Tag. Unlike the settings
        /// handler, it does not refresh the tree.
        /// </summary>
        private void EditModuleICsClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);

            switch (tag)
            {
                case MainMenuItems.SalinityModule:
                    frmICSalinity fmSal = new frmICSalinity(m_model, OnRefreshInput);
                    ShowForm(fmSal, m_model, tag);
                    break;
                case MainMenuItems.TemperatureModule:
                    // The temperature case reuses frmTemperature and passes
                    // TemperatureInitialConditions instead of the node tag. That value goes both
                    // to the form and to ShowForm, so the form opens in its initial-condition
                    // mode.
                    frmTemperature fmTemp = new frmTemperature(m_parent, OnRefreshInput, m_model,
                        MainMenuItems.TemperatureInitialConditions);
                    ShowForm(fmTemp, m_model, MainMenuItems.TemperatureInitialConditions);
                    break;
                case MainMenuItems.DyeModule:
                    frmIC_Dye2 frmDye = new frmIC_Dye2(m_model, OnRefreshInput);
                    ShowForm(frmDye, m_model, tag);
                    break;
                case MainMenuItems.ToxicModule:
                    frmIC_Toxic frmToxic = new frmIC_Toxic(m_parent, OnRefreshInput, m_model, tag);
                    ShowForm(frmToxic, m_model, tag);
                    break;
                case MainMenuItems.SedimentModule:
                    frmIC_SedWC frmSedWC = new frmIC_SedWC(m_model, OnRefreshInput);
                    ShowForm(frmSedWC, m_model, tag);
                    break;
                case MainMenuItems.SedimentBedIC:
                    var frmSedBed = new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND,
                        m_model.SedimentModule.ClassMax, OnRefreshInput);
                    ShowForm(frmSedBed, m_model, tag);
                    break;
                case MainMenuItems.WaterQualityModule:
                    // Water quality swaps in the WaterQualityIC tag for both the form and
                    // ShowForm, in the same way as the temperature case.
                    frmIC_WQ frmWq = new frmIC_WQ(m_parent, OnRefreshInput, m_model, MainMenuItems.WaterQualityIC);
                    ShowForm(frmWq, m_model, MainMenuItems.WaterQualityIC);
                    break;
                case MainMenuItems.ShellfishFarm:
                    frmShellfishFarm frmShellfishFarm =
                        new frmShellfishFarm(m_parent, OnRefreshInput, m_model, MainMenuItems.ShellfishFarmInitialCondition);
                    // The shellfish form is centred on, and owned by, the parent rather than this
                    // control. Its report is shown only when the dialog returns OK.
                    Utilities.SetControlCenter(m_parent, frmShellfishFarm);
                    if (frmShellfishFarm.ShowDialog(m_parent as Form) == DialogResult.OK)
                        ShowReport(m_model, tag);
                    break;
            }

            if (m_parent != null)
            {
                if (m_parent is frmMain) (m_parent as frmMain).UpdateActiveModelInfo();
            }
        }

        /// <summary>
        /// Opens the boundary time-series editor for the module in the item's Tag. The editor's out
        /// flag cl decides whether the tree is rebuilt afterwards.
        /// </summary>
        private void EditModuleTSClick(object sender, EventArgs e)
        {
            bool cl = false;
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            switch (tag)
            {
                case MainMenuItems.SalinityModule:
                    // The series field is passed by ref, so the editor can replace the model's
                    // list outright.
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.SSER,
                        DataSeriesType.Salinity, 0, out cl);
                    break;
                case MainMenuItems.TemperatureModule:
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.TSER,
                        DataSeriesType.Temperature, 0, out cl);
                    break;
                case MainMenuItems.DyeModule:
                    // The dye series goes through a local variable, and the result is written back
                    // only when the editor returned a different object. This keeps the module's
                    // assignment from running when nothing was replaced.
                    var dyeSeries = m_model.TracerModule.DataSeries;
                    EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref dyeSeries, DataSeriesType.Dye,
                        0, out cl, -1);
                    if (!ReferenceEquals(m_model.TracerModule.DataSeries, dyeSeries)) m_model.TracerModule.DataSeries = dyeSeries;
                    break;
                case MainMenuItems.ToxicModule:
                    EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.TXSER,
                        DataSeriesType.Toxic, 0, out cl, -1);
                    break;
                case MainMenuItems.SedimentModule:
                    EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.SDSER, DataSeriesType.Cohesive,
                        0, out cl, -1);
                    break;
                case MainMenuItems.WaterQualityModule:
                    EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref m_model.WQModule.CWQSR,
                        DataSeriesType.WaterQuality, 0, out cl, -1);
                    break;
                // Zooplankton has no time-series editor, so cl stays false and no rebuild happens.
                case MainMenuItems.Zooplankton:
                    break;
            }

            if (cl) UpdateMenu();
            if (m_parent != null)
            {
                if (m_parent is frmMain) (m_parent as frmMain).UpdateActiveModelInfo();
            }
        }

        /// <summary>
        /// Builds the calibration menu from the tag's two parts. For example, a tag whose remainder
        /// modulo 10000 is 3 marks a single station node, so isCalViewMenu becomes true, and iType
        /// is the tag with that remainder removed.
        /// </summary>
        public void MenuCalibration(MainMenuItems tag, Point pos)
        {
            m_menu.Items.Clear();
            m_model.isCalViewMenu = (int)tag % 10000 != 0;
            int iType = (int)tag - (int)tag % 10000;

            // Tags from 8010000 up to, but not including, 8060000 get only the structure flow plot
            // item, which is handled by ShowStructureOutput.
            if ((int)tag >= 8010000 && (int)tag < 8060000)
            {
                AddContextMenuItem("View Flow Output Plots", tag, ShowStructureOutput);
            }
            else if (tag == MainMenuItems.Output)
            {
                // The Output node shows no menu items. It opens the auto-generate form at once
                // with false as its second argument, and the menu is still shown afterwards with
                // no items.
                var frm = new frmAutoGenerate(m_model, false, iType);
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                }
            }
            else
            {
                int iMax = 0;
                bool bPlot = false;
                // Each recognized category takes its station count from the matching calibration
                // list. An unknown category leaves iMax at 0 and bPlot false.
                if (iType == (int)MainMenuItems.TimeSeriesCalibration)
                {
                    iMax = m_model.CalTS.Count;
                    bPlot = true;
                }
                else if (iType == (int)MainMenuItems.HiFreqCalibration)
                {
                    iMax = m_model.CalHF.Count;
                    bPlot = true;
                }
                else if (iType == (int)MainMenuItems.TransectCalibration)
                {
                    iMax = m_model.CalFlux.Count;
                    bPlot = true;
                }
                else if (iType == (int)MainMenuItems.VProfilePlot)
                {
                    iMax = m_model.CalVP.Count;
                    bPlot = true;
                }
                else if (iType == (int)MainMenuItems.CruiseTracks)
                {
                    iMax = m_model.CalTrack.Count;
                    bPlot = true;
                }

                if (iMax > 0)
                {
                    // Plot items are added only when the category has at least one station.
                    // PlotHandler maps each item's plot code to the handler that draws it.
                    foreach (var (name, code) in CalibPlots.PlotMenuItems((MainMenuItems)iType))
                    {
                        AddContextMenuItem(name, tag, PlotHandler(code));
                    }
                }

                if (bPlot && tag != MainMenuItems.Output)
                {
                    AddContextMenuItem("Calculate Error Statistics", tag, CalculateErrorStatisticsClick);
                    AddContextMenuItem("Define Calibration Series", tag, DefineCalibrationSeriesClick);
                }

                // The auto-generate item is added for every tag that reaches this branch, even
                // when the category has no stations.
                AddContextMenuItem("Auto Generate Data, Plots & Statistics", tag, AutoGenerateCalibClick);
            }

            m_menu.Show(trvMenu, pos);
        }

        /// <summary>
        /// Starts auto-generation for the whole category. isCalViewMenu is cleared first, and the
        /// form's title gets the description of the category value.
        /// </summary>
        private void AutoGenerateCalibClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            int iType = (int)tag - (int)tag % 10000;
            m_model.isCalViewMenu = false;
            var frm = new frmAutoGenerate(m_model, true, iType);
            frm.Text += ": " + EnumHelper.GetDescription((MainMenuItems)iType);

            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog();
        }

        /// <summary>
        /// Computes error statistics and opens a report for the tag's category. iIndex is the tag
        /// remainder minus one, so a remainder of 0 gives -1, which means every station with IsUsed
        /// set. A remainder of 3 gives the single station at list index 2.
        /// </summary>
        private void CalculateErrorStatisticsClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            var cal = m_model.Calibration;
            var iType = (int)tag - (int)tag % 10000;
            int iIndex = (int)tag % 10000 - 1;
            m_model.isCalViewMenu = (iIndex != -1);
            ComparisonType cType = ComparisonType.TS;
            var vList = new System.Collections.Generic.List<Station>();

            try
            {
                // The wait cursor stays on while the statistics are computed. It is reset before
                // the report form opens and also in the catch block, so a failure does not leave
                // it stuck.
                Cursor = Cursors.WaitCursor;
                IODiagnostic.Instance.SetText("Loading Calibration Data", true);
                switch ((MainMenuItems)iType)
                {
                    case MainMenuItems.TimeSeriesCalibration:
                        cType = ComparisonType.TS;
                        if (m_model.isCalViewMenu)
                        {
                            // A single station is marked IsUsed. The flag stays set on the model's
                            // station after the handler returns.
                            vList.Add(m_model.CalTS[iIndex]);
                            vList[0].IsUsed = true;
                        }
                        else
                        {
                            vList = m_model.CalTS.Where(s => s.IsUsed).ToList();
                        }

                        cal.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, vList,
                            ComparisonType.TS, false, iIndex, cal.TBegin, cal.TEnd);
                        break;
                    case MainMenuItems.HiFreqCalibration:
                        cType = ComparisonType.HF;
                        if (m_model.isCalViewMenu)
                        {
                            vList.Add(m_model.CalHF[iIndex]);
                            vList[0].IsUsed = true;
                        }
                        else
                        {
                            vList = m_model.CalHF.Where(s => s.IsUsed).ToList();
                        }

                        cal.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, vList, ComparisonType.HF,
                            false, iIndex, cal.TBegin, cal.TEnd);
                        break;
                    case MainMenuItems.TransectCalibration:
                        cType = ComparisonType.FX;
                        if (m_model.isCalViewMenu)
                        {
                            vList.Add(m_model.CalFlux[iIndex]);
                            vList[0].IsUsed = true;
                        }
                        else
                        {
                            vList = m_model.CalFlux.Where(s => s.IsUsed).ToList();
                        }

                        cal.CalibrationStatistics_FX(ViewLayerFactory.Source, m_model, vList, ComparisonType.FX,
                            false, iIndex, cal.TBegin, cal.TEnd);
                        break;
                    case MainMenuItems.VProfilePlot:
                        cType = ComparisonType.VP;
                        if (m_model.isCalViewMenu)
                        {
                            vList.Add(m_model.CalVP[iIndex]);
                            vList[0].IsUsed = true;
                        }
                        else
                        {
                            vList = m_model.CalVP.Where(s => s.IsUsed).ToList();
                        }

                        cal.CalibrationStatistics_VP(m_model, vList, ComparisonType.VP, false, iIndex,
                            cal.TBegin, cal.TEnd);
                        break;
                    case MainMenuItems.CruiseTracks:
                        cType = ComparisonType.CR;
                        // Cruise statistics need a Cruise object. Its station file is read only
                        // when the path exists; otherwise the cruise keeps whatever its
                        // constructor set up.
                        var cruise = new Cruise(m_model, 1);
                        if (System.IO.File.Exists(m_model.Calibration.CalTrackStationFile))
                        {
                            cruise.GetStation(m_model.Calibration.CalTrackStationFile);
                        }

                        if (m_model.isCalViewMenu)
                        {
                            vList.Add(m_model.CalTrack[iIndex]);
                            vList[0].IsUsed = true;
                        }
                        else
                        {
                            vList = m_model.CalTrack.Where(s => s.IsUsed).ToList();
                        }

                        // Unlike the other categories, the cruise call passes no time window and
                        // gets 0 instead of iIndex.
                        cal.CalibrationCruiseStatistics(m_model, vList, cruise, ComparisonType.CR, false, 0);

                        break;
                    case MainMenuItems.StructureOutput:
                        DialogService.Show("Not yet implemented!");
                        break;
                }

                // The report form is shown without blocking. isCalViewMenu is reset only after it
                // opens, so the flag holds its single-station value while the report form is being
                // built.
                var frm = new frmReportsOpts(m_model, vList, cType, (bool[])null);
                Cursor = Cursors.Default;
                Utilities.SetControlCenter(this, frm);
                frm.Show(this);
                m_model.isCalViewMenu = false;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Opens the calibration series editor for the category taken from the tag. Afterwards the
        /// tree branch and the report for the original tag are refreshed, even for a tag that
        /// matched no case.
        /// </summary>
        private void DefineCalibrationSeriesClick(object sender, EventArgs e)
        {
            MainMenuItems tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            MainMenuItems column = (MainMenuItems)((int)tag - (int)tag % 10000);
            switch (column)
            {
                case MainMenuItems.TimeSeriesCalibration:
                    var frmTS = new frmCalibTS(m_parent, m_model);
                    Utilities.SetControlCenter(m_parent, frmTS);
                    frmTS.ShowDialog(this);
                    break;
                case MainMenuItems.HiFreqCalibration:
                    var frmHF = new frmCalibHF(m_parent, m_model);
                    Utilities.SetControlCenter(m_parent, frmHF);
                    frmHF.ShowDialog(this);
                    break;
                case MainMenuItems.TransectCalibration:
                    var frmFX = new frmCalibFX(m_parent, m_model) { Enabled = true };

                    Utilities.SetControlCenter(m_parent, frmFX);
                    frmFX.ShowDialog(this);

                    break;
                case MainMenuItems.VProfilePlot:
                    var frmVP = new frmCalibVP(m_parent, m_model) { Enabled = true };

                    Utilities.SetControlCenter(m_parent, frmVP);
                    frmVP.ShowDialog(this);
                    break;
                case MainMenuItems.CruiseTracks:
                    var frmTrack = new frmCalibTrack(m_parent, m_model) { Enabled = true };

                    Utilities.SetControlCenter(m_parent, frmTrack);
                    frmTrack.ShowDialog(this);
                    break;
            }

            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, tag);
            ShowReport(m_model, tag);
        }

        private void Calib_TSPlots(ComparisonType Calitype, object sender, EventArgs e)
        {
            // The station index is the tag remainder, passed on without subtracting one. A sender
            // that is not a menu item gives index 0.
            var iIndex = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            CalibPlots.Calib_TSPlots((frmMain)m_parent, m_model, iIndex, Calitype);
        }

        private void PlotColerationSeries(object sender, EventArgs e)
        {
            var iIndex = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            // A correlation plot uses the time-series stations (CalTS) with the CP comparison
            // type.
            EE_Calibration.ShowPlotCalibTS((frmMain)m_parent, m_model, iIndex, true, m_model.Calibration,
                m_model.CalTS, ComparisonType.CP);
        }

        private void PlotCruseProfile(object sender, EventArgs e)
        {
            var iIndex = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            // The cruise profile and cruise line handlers both use CalTrack. They differ in the
            // plot routine called, profile here and time series in the next handler.
            EE_Calibration.ShowPlotCalibProfile((frmMain)m_parent, m_model, iIndex, true, m_model.Calibration,
                m_model.CalTrack, ComparisonType.CR);
        }

        private void PlotCruseLine(object sender, EventArgs e)
        {
            var iIndex = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS((frmMain)m_parent, m_model, iIndex, true, m_model.Calibration,
                m_model.CalTrack, ComparisonType.CR);
        }

        private void PlotCalibrationSeriesClick(object sender, EventArgs e)
        {
            // The menu item itself is passed, so the plotting routine decodes the tag on its own.
            CalibPlots.PlotCalibrationSeries((frmMain)m_parent, m_model, sender as ToolStripMenuItem);
        }

        /// <summary>
        /// Maps a plot code to its click handler. Correlation and the two cruise codes get
        /// dedicated handlers, and any other code falls back to PlotCalibrationSeriesClick.
        /// </summary>
        private EventHandler PlotHandler(CalibMenuPlot plot)
        {
            return plot switch
            {
                CalibMenuPlot.Correlation => new EventHandler(PlotColerationSeries),
                CalibMenuPlot.CruiseLine => new EventHandler(PlotCruseLine),
                CalibMenuPlot.CruiseProfile => new EventHandler(PlotCruseProfile),
                _ => new EventHandler(PlotCalibrationSeriesClick)
            };
        }

        /// <summary>
        /// Forwards the item's tag to the ShowStructureOutput overload that takes the model and the
        /// tag.
        /// </summary>
        private void ShowStructureOutput(object sender, EventArgs e)
        {
            var tag = (MainMenuItems)((sender as ToolStripMenuItem).Tag);
            ShowStructureOutput(m_model, tag);
        }

        #endregion Actions
    }
}
