/*
 * Routes the boundary-condition menu commands of the model-control form to series editors, viewers
 * and group dialogs. A MainMenuItems value carries two parts. Its remainder modulo 10000 picks a
 * series or group inside a category, and the value minus that remainder is the category base the
 * switches match. Series edits call EE_BoundaryDataEdit with the matching list on m_model;
 * afterwards the tree menu is rebuilt only if something changed, and the report is always
 * refreshed. Group commands add, view, edit or duplicate groups held in the model's
 * BoundaryConditionRepository, and adding one group ends by selecting its node in trvMenu.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    /// <summary>Summary description for frmModelControl.</summary>
    public partial class frmModelControl : Form
    {
        #region Edit BC Menu Command.

        /// <summary>Edit the BC forcing data.</summary>
        /// <param name="model">The model to edit.</param>
        /// <param name="selectedItem">The BC item to edit.</param>
        public void EditBCForcingData(EVRALIX.EFDC.Model model, MainMenuItems selectedItem)
        {
            // Stays false for branches that only show a message or match nothing, so the tree menu
            // is rebuilt only when an editor reports a change.
            bool dataChanged = false;

            // STEP 1: Determine selected item.
            MainMenuItems selectedMenuItem = selectedItem;
            // A value such as 1232003 splits into iselect 2003 (remainder modulo 10000), bcIndex 3
            // (iselect modulo 1000) and bcMenu 1230000. Most branches pass the whole iselect; only
            // water quality uses bcIndex.
            int iselect = ((int)selectedMenuItem % 10000);

            int bcIndex = iselect % 1000;
            int bcMenu = (int)selectedMenuItem - iselect;

            // The model parameter is read only by the dye branch and the water-quality range
            // check; every other branch works on the lists of the m_model field, mostly passed by
            // ref so an editor may replace the list itself.
            switch ((MainMenuItems)bcMenu)
            {
                case MainMenuItems.WindData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.WindModule.WSER, DataSeriesType.Wind, iselect, out dataChanged);
                    // Only the wind and atmospheric branches make this follow-up call after their
                    // edit; no other series type does.
                    ForcingSeriesSwitch.OfferToSwitchOn(m_model, DataSeriesType.Wind);
                    break;

                case MainMenuItems.AtmosphericData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.AtmModule.ASER, DataSeriesType.Atmospheric, iselect, out dataChanged);
                    ForcingSeriesSwitch.OfferToSwitchOn(m_model, DataSeriesType.Atmospheric);
                    break;

                case MainMenuItems.LevelData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.PSER, DataSeriesType.Level, iselect, out dataChanged);
                    break;

                case MainMenuItems.HarmonicData:
                    // Harmonic series are passed without ref, so this editor cannot swap the list
                    // that m_model holds, only work with the instance it is given.
                    EE_BoundaryDataEdit.EditBoundaryHarmonicDataSeries(m_parent, m_model, m_model.HARSER, iselect, out dataChanged);
                    break;

                case MainMenuItems.FlowData:
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.QSER, DataSeriesType.Flow, iselect, out dataChanged);
                    break;

                case MainMenuItems.GroundWaterData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.GWSER, DataSeriesType.Groundwater, iselect, out dataChanged);
                    break;

                case MainMenuItems.WithdrawalReturnData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.QWRSR, DataSeriesType.WithdrawReturn, iselect, out dataChanged);
                    break;

                case MainMenuItems.RatingCurveData:
                    // The graphic call takes the zero-based position iselect - 1, so iselect
                    // counts series from 1 here; iselect 1 refers to the first rating curve, at
                    // index 0.
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesHydraulicStructure(m_parent, m_model, ref m_model.FLOWTABLE, iselect, out dataChanged);
                    GetGraphic_RatingCurveDataSeries(iselect - 1, true);
                    break;

                case MainMenuItems.StructureData:
                    // Structure equations are edited without a series list; the editor gets only
                    // the model and iselect.
                    EE_BoundaryDataEdit.EditHSEquation(m_parent, m_model, iselect, out dataChanged);
                    break;

                case MainMenuItems.SalinityData:
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.SSER, DataSeriesType.Salinity, iselect, out dataChanged);
                    break;

                case MainMenuItems.TemperatureData:
                    EE_BoundaryDataEdit.EditBoundaryLayerDataSeries(m_parent, m_model, ref m_model.TSER, DataSeriesType.Temperature, iselect, out dataChanged);
                    break;

                case MainMenuItems.DyeData:
                    {
                        // The list is copied into a local so it can be passed by ref; if the
                        // editor hands back a different list instance, the comparison below writes
                        // that instance back to the tracer module.
                        List<ConcentrationDataSeries> dyeData = model.TracerModule.DataSeries;

                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref dyeData, DataSeriesType.Dye, iselect, out dataChanged, -1);
                        if (model.TracerModule.DataSeries != dyeData)
                            model.TracerModule.DataSeries = dyeData;

                        break;
                    }

                case MainMenuItems.CohesiveData:
                    // Sediment and toxic series need a class count above zero first; with a zero
                    // count only a message is shown and dataChanged stays false.
                    if (m_model.NSED > 0)
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.SDSER, DataSeriesType.Cohesive, iselect, out dataChanged, -1);
                    else
                        DialogService.Show("You must first define the number of cohesive sediments before you can define/edit a series!", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    break;

                case MainMenuItems.NoncohesiveData:
                    if (m_model.NSND > 0)
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.SNSER, DataSeriesType.NonCohesive, iselect, out dataChanged, -1);
                    else
                        DialogService.Show("You must first define the number of non-cohesive sediments before you can define/edit a series!", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    break;

                case MainMenuItems.ToxicData:
                    if (m_model.ChemFate.ClassCount > 0)
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.TXSER, DataSeriesType.Toxics, iselect, out dataChanged, -1);
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    break;

                case MainMenuItems.ToxicDry:
                    if (m_model.ChemFate.ClassCount > 0)
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.TXDRY, DataSeriesType.ToxDry, iselect, out dataChanged, -1);
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    break;

                case MainMenuItems.ToxicWet:
                    if (m_model.ChemFate.ClassCount > 0)
                        EE_BoundaryDataEdit.EditBoundaryClassDataSeries(m_parent, m_model, ref m_model.TXWET, DataSeriesType.ToxWet, iselect, out dataChanged, -1);
                    else
                        DialogService.Show("You must first define the number of contaminants before you can define/edit a series!", EE_Config.ApplicationName(), MessageBoxButtons.OK);
                    break;

                case MainMenuItems.WaterQualityData:
                    // Water quality is addressed by bcIndex (iselect modulo 1000), and the editor
                    // is skipped when bcIndex is negative or greater than the list count.
                    if ((bcIndex < 0) || (bcIndex > model.WQModule.CWQSR.Count))
                    { break; }
                    EE_BoundaryDataEdit.EditBoundaryClassWQDataSeries(m_parent, m_model, ref m_model.WQModule.CWQSR, DataSeriesType.WaterQuality, bcIndex, out dataChanged, -1);
                    break;


                case MainMenuItems.IceData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle(m_parent, m_model, ref m_model.IceModule.ISER, DataSeriesType.Ice, iselect, out dataChanged);
                    break;

                case MainMenuItems.ControlRules:
                    {
                        // The rules dialog receives the zero-based position iselect - 1.
                        frmBcStrCtrlRules frmref = new frmBcStrCtrlRules(this, m_model, iselect - 1);
                        Utilities.SetControlCenter(m_parent, frmref);

                        // The deep copy is taken before the dialog opens so that any result other
                        // than OK can put m_model.QCTRULES back to this copy.
                        List<ControlRules> backupRules = DeepCopyByExpressionTrees.DeepClone(m_model.QCTRULES, null);

                        if (frmref.ShowDialog(m_parent) != DialogResult.OK)
                            m_model.QCTRULES = backupRules;
                        else
                            dataChanged = true;

                        break;
                    }

                case MainMenuItems.ControlData:
                    EE_BoundaryDataEdit.EditBoundaryDataSeriesCTL(m_parent, m_model, ref m_model.QCTLSER, DataSeriesType.Control, iselect, out dataChanged);
                    break;

                // Unmatched categories leave dataChanged false, so only the report refresh below
                // runs.
                default:
                    break;
            }


            // Update the menu items that are effected by edits
            if (dataChanged)
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);

            // Update the basic -model info report to include boundary condition data.
            ShowReport(m_model, selectedItem);
        }

        /// <summary>Gets the number of series defined for the selected BC item.</summary>
        /// <param name="model">The model to edit.</param>
        /// <param name="selectedItem">The BC item to edit.</param>
        public int GetNumberofSeries(EVRALIX.EFDC.Model model, MainMenuItems selectedItem)
        {
            // STEP 1: Determine selected item.
            MainMenuItems selectedMenuItem = selectedItem;
            // Same split as EditBCForcingData, but only the category base matters; the series
            // number is ignored and the whole list is counted.
            int iselect = ((int)selectedMenuItem % 10000);

            int bcMenu = (int)selectedMenuItem - iselect;
            // Zero is returned for structure equations, control rules and unmatched categories. It
            // is also returned for sediment or toxic categories whose class count is zero, even
            // when their lists hold entries.
            int numberOfSeries = 0;

            switch ((MainMenuItems)bcMenu)
            {
                case MainMenuItems.WindData:
                    numberOfSeries = m_model.WindModule.WSER.Count;
                    break;

                case MainMenuItems.AtmosphericData:
                    numberOfSeries = m_model.AtmModule.ASER.Count;

                    break;

                case MainMenuItems.LevelData:
                    numberOfSeries = m_model.PSER.Count;
                    break;

                case MainMenuItems.HarmonicData:
                    numberOfSeries = m_model.HARSER.Count;
                    break;

                case MainMenuItems.FlowData:
                    numberOfSeries = m_model.QSER.Count;
                    break;

                case MainMenuItems.GroundWaterData:
                    numberOfSeries = m_model.GWSER.Count;
                    break;

                case MainMenuItems.WithdrawalReturnData:
                    numberOfSeries = m_model.QWRSR.Count;
                    break;

                case MainMenuItems.RatingCurveData:
                    numberOfSeries = m_model.FLOWTABLE.Count;
                    break;

                case MainMenuItems.SalinityData:
                    numberOfSeries = m_model.SSER.Count;
                    break;

                case MainMenuItems.TemperatureData:
                    numberOfSeries = m_model.TSER.Count;
                    break;

                case MainMenuItems.DyeData:
                    numberOfSeries = m_model.TracerModule.DataSeries.Count;
                    break;

                case MainMenuItems.CohesiveData:
                    if (m_model.NSED > 0)
                        numberOfSeries = m_model.SDSER.Count;
                    break;

                case MainMenuItems.NoncohesiveData:
                    if (m_model.NSND > 0)
                        numberOfSeries = m_model.SNSER.Count;
                    break;

                case MainMenuItems.ToxicData:
                    if (m_model.ChemFate.ClassCount > 0)
                        numberOfSeries = m_model.TXSER.Count;
                    break;

                case MainMenuItems.ToxicDry:
                    if (m_model.ChemFate.ClassCount > 0)
                        numberOfSeries = m_model.TXDRY.Count;
                    break;

                case MainMenuItems.ToxicWet:
                    if (m_model.ChemFate.ClassCount > 0)
                        numberOfSeries = m_model.TXWET.Count;
                    break;

                case MainMenuItems.WaterQualityData:
                    numberOfSeries = m_model.WQModule.CWQSR.Count;
                    break;

                case MainMenuItems.IceData:
                    numberOfSeries = m_model.IceModule.ISER.Count;
                    break;

                case MainMenuItems.ControlData:
                    numberOfSeries = m_model.QCTLSER.Count;
                    break;

                case MainMenuItems.StructureData:
                    break;

                case MainMenuItems.ControlRules:
                    break;

                default:
                    break;
            }

            return numberOfSeries;
        }

        /// <summary>View/Plot the BC forcing data.</summary>
        /// <param name="model">The model to edit.</param>
        /// <param name="selectedItem">The BC item to view.</param>
        /// <param name="request">The plot request.</param>
        public void ViewBCForcingData(EVRALIX.EFDC.Model model, MainMenuItems selectedItem, BcSeriesPlotRequest request)
        {
            // STEP 1: Determine selected item.
            MainMenuItems selectedMenuItem = selectedItem;
            // Split as in EditBCForcingData; lists here are passed without ref, so the viewers
            // cannot replace them.
            int iselect = ((int)selectedMenuItem % 10000);

            int bcIndex = iselect % 1000;
            int bcMenu = (int)selectedMenuItem - iselect;

            switch ((MainMenuItems)bcMenu)
            {
                case MainMenuItems.WindData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.WindModule.WSER, DataSeriesType.Wind, iselect, request);
                    break;

                case MainMenuItems.ControlData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.QCTLSER, DataSeriesType.Control, iselect, request);
                    break;

                case MainMenuItems.AtmosphericData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.AtmModule.ASER, DataSeriesType.Atmospheric, iselect, request);
                    break;

                case MainMenuItems.LevelData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.PSER, DataSeriesType.Level, iselect, request);
                    break;

                case MainMenuItems.HarmonicData:
                    EE_BoundaryDataEdit.ViewBoundaryHarmonicDataSeries(m_parent, m_model, m_model.HARSER, iselect, request);
                    break;

                case MainMenuItems.FlowData:
                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries(m_parent, m_model, m_model.QSER, DataSeriesType.Flow, iselect, request);
                    break;

                case MainMenuItems.WithdrawalReturnData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.QWRSR, DataSeriesType.WithdrawReturn, iselect, request);
                    break;

                case MainMenuItems.RatingCurveData:
                    // Rating curves go to a lookup-table viewer, and this call does not receive
                    // the plot request.
                    EE_BoundaryDataEdit.ViewBoundaryLookupTableDataSeries(m_parent, m_model, m_model.FLOWTABLE, iselect);
                    break;

                case MainMenuItems.SalinityData:
                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries(m_parent, m_model, m_model.SSER, DataSeriesType.Salinity, iselect, request);
                    break;

                case MainMenuItems.TemperatureData:
                    EE_BoundaryDataEdit.ViewBoundaryLayerDataSeries(m_parent, m_model, m_model.TSER, DataSeriesType.Temperature, iselect, request);
                    break;

                case MainMenuItems.DyeData:
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.TracerModule.DataSeries, DataSeriesType.Dye, iselect, request);
                    break;

                case MainMenuItems.CohesiveData:
                    // Unlike the edit path, no sediment or contaminant class count is checked
                    // before these viewers are called.
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.SDSER, DataSeriesType.Cohesive, iselect, request);
                    break;

                case MainMenuItems.NoncohesiveData:
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.SNSER, DataSeriesType.NonCohesive, iselect, request);
                    break;

                case MainMenuItems.ToxicData:
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.TXSER, DataSeriesType.Toxics, iselect, request);
                    break;

                case MainMenuItems.ToxicDry:
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.TXDRY, DataSeriesType.ToxDry, iselect, request);
                    break;

                case MainMenuItems.ToxicWet:
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.TXWET, DataSeriesType.ToxWet, iselect, request);
                    break;

                case MainMenuItems.WaterQualityData:
                    // Water quality uses bcIndex rather than iselect, the same choice as the edit
                    // path.
                    EE_BoundaryDataEdit.ViewBoundaryClassDataSeries(m_parent, m_model, m_model.WQModule.CWQSR, DataSeriesType.WaterQuality, bcIndex, request);
                    break;

                case MainMenuItems.IceData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.IceModule.ISER, DataSeriesType.Ice, iselect, request);
                    break;

                case MainMenuItems.GroundWaterData:
                    EE_BoundaryDataEdit.ViewBoundaryDataSeriesSingle(m_parent, m_model, m_model.GWSER, DataSeriesType.Groundwater, iselect, request);
                    break;

                // Categories without a case here, such as structure equations and control rules,
                // open no viewer.
                default:
                    break;
            }
        }

        #endregion


        /// <summary>
        /// Opens the cyclone dialog for the series number held in the currently selected tree
        /// node's tag.
        /// </summary>
        private void EditCycloneTracksClick(object sender, EventArgs e)
        {
            // The selected node's Tag must hold a MainMenuItems value. C# remainder keeps the sign
            // of the dividend, so a negative tag gives a negative series number and the method
            // returns without opening the dialog.
            int seriesNumber = (int)(MainMenuItems)trvMenu.SelectedNode.Tag % 10000;

            if (seriesNumber < 0)
            {
                return;
            }

            // With no cyclone data on the model the dialog starts with option 0; otherwise it
            // starts from HydroModule.ControlData.WindDrag.TropicalCyclone.Option.
            var currentTropicalCycloneOption = m_model.Cyclone != null ? m_model.HydroModule.ControlData.WindDrag.TropicalCyclone.Option : 0;
            // The dialog is shown without an owner, and its result is not checked.
            new frmCyclone(m_model, currentTropicalCycloneOption, seriesNumber).ShowDialog();
        }

        /// <summary>
        /// Opens the batch-add dialog for the boundary type in the clicked item's Tag; the menu is
        /// rebuilt only when the dialog closes with OK.
        /// </summary>
        private void AddMultipleBoundariesClick(object sender, EventArgs e)
        {
            var item = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            var frmref = new frmBcAddBatchGroup(m_model, item);
            if (frmref.ShowDialog() == DialogResult.OK)
            {
                UpdateMenu();
            }
        }

        /// <summary>
        /// Adds one boundary group of the tagged type, rebuilds the menu, then selects the new
        /// group's node.
        /// </summary>
        private void AddBoundaryClick(object sender, EventArgs e)
        {
            var item = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            // The count taken before and after the add shows whether a group was created. A
            // cancelled dialog leaves the count unchanged, so the current tree selection is kept.
            int priorCount = GetBcGroupCount(item);
            AddNewBcGroup(this, m_model, item);
            // SelectLastBcGroupNode searches trvMenu, so the menu is rebuilt before the count is
            // compared and the node selected.
            UpdateMenu();

            if (GetBcGroupCount(item) > priorCount)
                SelectLastBcGroupNode(item);
        }
        /// <summary>
        /// Maps each of the five group types to its list in the repository; a null model or
        /// repository, or any other item, gives 0.
        /// </summary>
        private int GetBcGroupCount(MainMenuItems item)
        {
            // Returns the count of BC groups for the given boundary type
            var repo = m_model?.BoundaryConditionRepository;
            // The null-conditional read makes a null m_model and a null repository both land here.
            if (repo == null) return 0;

            return item switch
            {
                MainMenuItems.PointSourceBC => repo.BcGroupPointSource.Count,
                MainMenuItems.StructureBC => repo.BcGroupStruct.Count,
                MainMenuItems.LevelBC => repo.BcGroupLevel.Count,
                MainMenuItems.WithdrawalReturnBC => repo.BcGroupWR.Count,
                MainMenuItems.JetPlumeBC => repo.BcGroupJet.Count,
                _ => 0
            };
        }


        /// <summary>
        /// Walks from the top-level node to the node of the given boundary type, expands it and
        /// selects its last child node.
        /// </summary>
        private void SelectLastBcGroupNode(MainMenuItems bcType)
        {
            // The `is int` pattern matches only tags boxed as int; a tag boxed as a MainMenuItems
            // value does not match, and the method then returns without changing the selection.
            var rootNode = trvMenu.Nodes.Cast<TreeNode>()
                .FirstOrDefault(n => n.Tag is int v && v == 7000000);
            if (rootNode == null) return;

            var groupNode = rootNode.Nodes.Cast<TreeNode>()
                .FirstOrDefault(n => n.Tag is int v && v == (int)bcType);
            // Nothing is selected when the type node is missing or has no children, which avoids
            // indexing an empty node list.
            if (groupNode == null || groupNode.Nodes.Count == 0) return;

            groupNode.Expand();
            trvMenu.SelectedNode = groupNode.Nodes[groupNode.Nodes.Count - 1];
            // EnsureVisible scrolls and expands the tree as needed so the selected node is on
            // screen.
            trvMenu.SelectedNode.EnsureVisible();
        }
        /// <summary>
        /// Shows the add-group dialog and, on OK, opens the full editor for the newly created group
        /// of the type chosen in that dialog.
        /// </summary>
        public void AddNewBcGroup(Form parent, EFDC.Model model, MainMenuItems selectedItem)
        {
            Form frmref;

            frmref = new frmBcAddGroup(model, selectedItem);
            Utilities.SetControlCenter(parent, frmref);

            // Any result other than OK ends here, so no type-specific editor is opened.
            if (frmref.ShowDialog(parent) != DialogResult.OK)
                return;

            // The switch reads the Type reported by the dialog, not selectedItem, so the editor
            // follows the type chosen in the dialog.
            switch ((((frmBcAddGroup)frmref).Type))
            {
                case BoundaryType.PointSource:
                    // The new group is taken to be the last entry of the matching repository list,
                    // so after OK that list must be non-empty and end with the group just added;
                    // an empty list would give index -1.
                    PointSourceBcGroup bcPointSource = model.BoundaryConditionRepository.BcGroupPointSource[model.BoundaryConditionRepository.BcGroupPointSource.Count - 1];
                    frmref = new frmBC_PointSource(parent, model, bcPointSource, null, true);
                    Utilities.SetControlCenter(parent, frmref);
                    // The editor's result is ignored here; this method does not remove the group
                    // whatever the user does in the editor.
                    frmref.ShowDialog(parent);
                    break;

                case BoundaryType.Structure:
                    StructureBcGroup bcStructure = model.BoundaryConditionRepository.BcGroupStruct[model.BoundaryConditionRepository.BcGroupStruct.Count - 1];
                    frmref = new frmBcStructure(parent, model, bcStructure, (BcStructCell)null, true);
                    Utilities.SetControlCenter(parent, frmref);
                    frmref.ShowDialog(parent);
                    break;

                case BoundaryType.Level:
                    OpenBcGroup bcLevel = model.BoundaryConditionRepository.BcGroupLevel[model.BoundaryConditionRepository.BcGroupLevel.Count - 1];
                    // The cast of frmref to frmBcAddGroup is evaluated as an argument before
                    // frmref is reassigned to the new frmBcOpen, so it still reads the add
                    // dialog's Type.
                    frmref = new frmBcOpen(parent, model, bcLevel, ((frmBcAddGroup)frmref).Type, true, (BcLevelCell)null, true);
                    Utilities.SetControlCenter(parent, frmref);
                    frmref.ShowDialog(parent);
                    break;

                case BoundaryType.WithdrawalReturn:
                    WithdrawalReturnBcGroup bcWR = model.BoundaryConditionRepository.BcGroupWR[model.BoundaryConditionRepository.BcGroupWR.Count - 1];
                    frmref = new frmBcWR(parent, model, bcWR, null, true);
                    Utilities.SetControlCenter(parent, frmref);
                    frmref.ShowDialog(parent);
                    break;

                case BoundaryType.JetPlume:
                    JetPlumeBcGroup bcJet = model.BoundaryConditionRepository.BcGroupJet[model.BoundaryConditionRepository.BcGroupJet.Count - 1];
                    frmref = new frmBcJetPlume(parent, model, bcJet, null, true);
                    Utilities.SetControlCenter(parent, frmref);
                    frmref.ShowDialog(parent);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// This handler and the next two read the MainMenuItems value from the clicked
        /// ToolStripMenuItem's Tag and pass it on with m_model; a sender of any other type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private void EditBoundaryClick(object sender, EventArgs e)
        {
            var item = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            EditBoundary(m_model, item);
        }

        private void DuplicateBoundaryClick(object sender, EventArgs e)
        {
            var item = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            DuplicateBoundary(m_model, item);
        }

        private void SetUniformLayerFlowClick(object sender, EventArgs e)
        {
            var item = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            SetUniformLayerFlow(m_model, item);
        }

        /// <summary>
        /// Shows the boundary group chosen from the context menu, using the group number in the
        /// tag's remainder modulo 10000.
        /// </summary>
        private void ViewGroupClick(object sender, EventArgs e)
        {
            MainMenuItems mmi = (MainMenuItems)((ToolStripMenuItem)sender).Tag;
            // As we are clicking on a menu, we don't have an index number associated with it (it's not
            // stored as a Tag).  Therefore, that leaves us getting our position directly from the menu we
            // have opened.  Our numbering is one ahead of where it should be as we need to have it
            // starting at 0.

            int bcIndex = (int)mmi % 10000;
            int bcMenu = (int)mmi - bcIndex;

            EFDCChart chart = new();
            // The watermark painter is attached to the chart's PostPaint only when the parent form
            // is a frmMain.
            if (m_parent is frmMain)
            {
                chart.PostPaint += DemoWatermark.DrawWaterMark;
            }

            chart.BottomAxis.Title.Text = "Time";

            switch ((MainMenuItems)bcMenu)
            {
                case MainMenuItems.LevelBC:
                    // Group numbers run from 1 to Count, so a remainder of 3 picks list element 2.
                    // Numbers out of range, including 0, open nothing.
                    if (bcIndex < 1 || bcIndex > m_model.BoundaryConditionRepository.BcGroupLevel.Count)
                        break;
                    OpenBcGroup level = m_model.BoundaryConditionRepository.BcGroupLevel[bcIndex - 1];
                    // Every group type is passed to the same View_BCGroups call with false as the
                    // last argument; only the group's type differs.
                    EE_Boundary.View_BCGroups(m_parent, m_model, level, false);
                    break;

                case MainMenuItems.PointSourceBC:
                    if (bcIndex < 1 || bcIndex > m_model.BoundaryConditionRepository.BcGroupPointSource.Count)
                        break;
                    PointSourceBcGroup pointSource = m_model.BoundaryConditionRepository.BcGroupPointSource[bcIndex - 1];
                    EE_Boundary.View_BCGroups(m_parent, m_model, pointSource, false);
                    break;

                case MainMenuItems.WithdrawalReturnBC:
                    if (bcIndex < 1 || bcIndex > m_model.BoundaryConditionRepository.BcGroupWR.Count)
                        break;
                    WithdrawalReturnBcGroup WR = m_model.BoundaryConditionRepository.BcGroupWR[bcIndex - 1];
                    EE_Boundary.View_BCGroups(m_parent, m_model, WR, false);
                    break;

                case MainMenuItems.StructureBC:
                    if (bcIndex < 1 || bcIndex > m_model.BoundaryConditionRepository.BcGroupStruct.Count)
                        break;
                    StructureBcGroup structureGroup = m_model.BoundaryConditionRepository.BcGroupStruct[bcIndex - 1];
                    EE_Boundary.View_BCGroups(m_parent, m_model, structureGroup, false);
                    break;

                case MainMenuItems.JetPlumeBC:
                    if (bcIndex < 1 || bcIndex > m_model.BoundaryConditionRepository.BcGroupJet.Count)
                        break;
                    JetPlumeBcGroup jetGroup = m_model.BoundaryConditionRepository.BcGroupJet[bcIndex - 1];
                    EE_Boundary.View_BCGroups(m_parent, m_model, jetGroup, false);
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Does the same as ViewGroupClick but hands the list and number to TryViewGroup. A sender
        /// that is not a ToolStripMenuItem, or a Tag that is not a MainMenuItems value, is ignored
        /// instead of throwing.
        /// </summary>
        private void ViewGroupTSSClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem item
                && item.Tag is MainMenuItems mmi)
            {
                var bcIndex = (int)mmi % 10000;
                // Subtracting the int remainder from the enum yields a MainMenuItems category
                // base; a tag of base plus 4 gives bcIndex 4 and switches on the base. Values
                // outside the five group types match no case and do nothing.
                switch (mmi - bcIndex)
                {
                    case MainMenuItems.LevelBC:
                        // bcIndex is passed unchanged; ViewGroupClick treats the same number as
                        // one-based.
                        TryViewGroup(m_model.BoundaryConditionRepository.BcGroupLevel, bcIndex);
                        break;

                    case MainMenuItems.PointSourceBC:
                        TryViewGroup(m_model.BoundaryConditionRepository.BcGroupPointSource, bcIndex);
                        break;

                    case MainMenuItems.WithdrawalReturnBC:
                        TryViewGroup(m_model.BoundaryConditionRepository.BcGroupWR, bcIndex);
                        break;

                    case MainMenuItems.StructureBC:
                        TryViewGroup(m_model.BoundaryConditionRepository.BcGroupStruct, bcIndex);
                        break;

                    case MainMenuItems.JetPlumeBC:
                        TryViewGroup(m_model.BoundaryConditionRepository.BcGroupJet, bcIndex);
                        break;
                }
            }
        }
    }
}
