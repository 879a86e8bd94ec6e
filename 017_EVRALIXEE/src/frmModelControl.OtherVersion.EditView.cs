/*
 * Routes a selection from the model-control menu tree to the matching editor dialog or context
 * menu, based on the numeric value of its MainMenuItems tag. ShowEditForm splits the tag into a
 * root group, which is the value rounded down to a multiple of Utilities.MILLION, and then matches
 * the full value. Most matches open a dialog on the shared m_model and, on OK, refresh the report,
 * the tree menu or the main window. Other groups hand off to context-menu builders. MenuEditBC
 * clears m_menu, fills it for a boundary entry and shows it at the click point, while GetMenuItem
 * appends plot entries for data-series tags using the value split at 10000. AddContextMenuItem
 * stores the tag on each entry, so every entry carries the item it was built for.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIXChart;
using EVRALIX.EFDC;
using EVRALIX.Chart2D;
using EVRALIX.Common;
using System.Drawing.Drawing2D;
using EVRALIX.UserControls;
using EVRALIX.EE.Hydrodynamics;

namespace EVRALIX.EE
{
    /// <summary>
    /// This form provides an interface to control the EFDC Explorer Environment
    /// </summary>
    public partial class frmModelControl : Form
    {
        #region Methods

        #region Menu Events
        /// <summary>
        /// The selected item's tag picks the action, and pos is the click point in trvMenu. Dialog
        /// branches ignore pos. It is passed on only to the context-menu builders: MenuModules,
        /// MenuSedimentModules, MenuWQModules, MenuEditBCForcingData, MenuEditBC and
        /// MenuCalibration. A tag with no matching group or item case does nothing here, but the
        /// main window's model info is still refreshed at the end.
        /// </summary>
        public void ShowEditForm(MainMenuItems selectedItem, Point pos)
        {
            int iSelectedItem = (int)selectedItem;

            // Integer division drops the remainder, leaving the multiple of Utilities.MILLION at
            // or below the value. For example, with a divisor D, a tag of 7·D + 20003 gives 7·D.
            // An item is handled only under the group whose value it rounds down to.
            int rootTag = iSelectedItem - iSelectedItem % Utilities.MILLION;

            int mainTag = iSelectedItem % 10000;

            MainMenuItems main_tag = (MainMenuItems)rootTag;

            // The outer switch picks the group, and each inner switch matches the exact item
            // value. An item is reached only when both its group and its exact value have a case.
            switch (main_tag)
            {
                case MainMenuItems.General:
                    switch ((MainMenuItems)iSelectedItem)
                    {
                        case MainMenuItems.Description:
                            {
                                // ShowForm gets the model and the selected item along with the
                                // form, and its DialogResult is ignored here.
                                ShowForm(new frmDesc(m_model), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.ChangeLogs:
                            {
                                EVRALIX.Controls.frmHTMLEditor frm = new EVRALIX.Controls.frmHTMLEditor(m_model.Run_Log, true); //changelogs can be edited

                                this.SetControlCenter(frm);

                                // Nothing is written back unless the dialog returns OK. Strings
                                // are immutable, so cancelling leaves m_model.Run_Log as it was.
                                if (frm.ShowDialog() == DialogResult.OK)
                                {
                                    // Turns the two paragraph separators, an explicit <br> or a
                                    // newline between paragraphs, into adjacent </p><p>. For
                                    // example, "<p>a</p><br><p>b</p>" becomes "<p>a</p><p>b</p>".
                                    // Any other placement of <br> or whitespace is kept as is.
                                    string updatedHTML = frm.HTMLContent.Replace("</p><br><p>", "</p><p>");
                                    updatedHTML = updatedHTML.Replace("</p>\n<p>", "</p><p>");

                                    // Run_Log is assigned before the config object is built and
                                    // before the file write, so both see the normalized text.
                                    m_model.Run_Log = updatedHTML;
                                    // The log file is written only when the model has a work path.
                                    // Without one, the edit stays in memory on the model.
                                    if (m_model.WorkPath != null)
                                    {
                                        EE_Config Config = new EE_Config(m_model);
                                        Config.WriteEFDC_Log(m_model.WorkPath);
                                    }
                                    // The report for ChangeLogs is refreshed only after a
                                    // confirmed edit, once the file write has happened.
                                    this.ShowReport(m_model, selectedItem);
                                }
                                break;
                            }

                    }
                    break;

                case MainMenuItems.Domain:
                    switch ((MainMenuItems)iSelectedItem)
                    {
                        case MainMenuItems.Grid:
                            {
                                // frmGrid receives the OnRefreshInput callback and m_diag. The
                                // Grid and Layers cases build it with identical arguments apart
                                // from selectedItem.
                                frmGrid form = new frmGrid(m_model, this.OnRefreshInput, selectedItem, m_diag);

                                ShowForm(form, m_model, selectedItem);

                                // IsKCUpdated is read after ShowForm returns, whatever the dialog
                                // result. When it is set, the main window's model info is
                                // refreshed at once. This call needs m_parent to be a frmMain.
                                if (form.IsKCUpdated)
                                {
                                    (this.m_parent as frmMain).UpdateActiveModelInfo();
                                }
                            }
                            break;

                        case MainMenuItems.Layers:
                            {
                                frmGrid form = new frmGrid(m_model, this.OnRefreshInput, selectedItem, m_diag);

                                ShowForm(form, m_model, selectedItem);
                            }
                            break;
                    }
                    break;

                case MainMenuItems.Modules:

                    switch ((MainMenuItems)iSelectedItem)
                    {
                        case MainMenuItems.Modules:
                            {
                                // After the module switches are edited, only the third root node
                                // of trvMenu (index 2) is rebuilt through EE_Menu, not the whole
                                // tree. That node must stay in third place for the refresh to
                                // reach it.
                                ShowForm(new frmModules(m_model), m_model,selectedItem);
                                EE_Menu.UpdateTreeMenuNode(trvMenu,m_model, m_culture_info,this.trvMenu.Nodes[2]);
                            }
                            break;
                        case MainMenuItems.HydrodynamicModule:
                            {
                                // The hydrodynamic root entry opens no dialog; it only shows the
                                // report for that item.
                                ShowReport(m_model,selectedItem);
                            }
                            break;
                        case MainMenuItems.HydWind:
                            {
                                frmHydroWind frm = new frmHydroWind(m_model);
                                // SetControlCenter places the dialog against m_parent, and
                                // ShowDialog(m_parent) makes the same window its owner. Most
                                // dialog cases below repeat this pairing.
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);

                                    // The change flag is checked only inside the OK branch, so a
                                    // cancelled wind dialog never triggers UpdateMenu.
                                    if (frm.isDataSeriesChanged)
                                    {
                                        UpdateMenu();
                                    }
                                }
                                break;
                            }

                        case MainMenuItems.WetDry:
                            {
                                // Wet/dry, vertical turbulence, numerical options, Coriolis and
                                // density cases share one shape: show the dialog and, on OK,
                                // refresh only the report for the item.
                                frmShallowWater frm = new frmShallowWater(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.VTurbulence:
                            {
                                frmHydroVerticalTurb frm = new frmHydroVerticalTurb(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {                                  
                                    this.ShowReport(m_model, selectedItem);
                                }
                                break;
                            }

                        case MainMenuItems.HTurbulence:
                            {
                                frmHorizontalTurbulence_AHO_AHD frm = new frmHorizontalTurbulence_AHO_AHD(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    // Unlike its neighbours, this case also hands the edited form
                                    // to the main window through UpdateModelInput, with a null
                                    // second argument. A type check on m_parent guards the call.
                                    if (m_parent != null && m_parent is frmMain)
                                        (this.m_parent as frmMain).UpdateModelInput(frm, null);
                                }
                                break;
                            }

                        case MainMenuItems.NumericalOptions:
                            {
                                frmNumericalOptions frm = new frmNumericalOptions(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                                break;
                            }

                        case MainMenuItems.Vegetation:
                            {
                                // frmVegetation also receives OnRefreshInput. On OK the menu is
                                // rebuilt every time, not just when a change flag is set.
                                frmVegetation frm = new frmVegetation(m_model,OnRefreshInput);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                                break;
                            }
                        case MainMenuItems.CoriolisEffect:
                            {
                                frmCoriolis frm = new frmCoriolis(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                                break;
                            }
                        case MainMenuItems.DensityFactor:
                            {
                                frmDensityEffects frm = new frmDensityEffects(m_model);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                                break;
                            }
                        case MainMenuItems.SalinityModule:
                            {
                                // Module entries that open a context menu act only when the module
                                // is switched on in the model. When it is off, the selection does
                                // nothing here except the final model-info refresh.
                                if (m_model.IsSalinityOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureModule:
                            {
                                if (m_model.IsTemperatureOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;

                        case MainMenuItems.TemperatureGeneral:
                            {
                                // frmTemperature serves the general, initial-condition, BC,
                                // surface-heat-exchange and ice entries of this group.
                                // selectedItem is the only argument that differs between these
                                // cases.
                                frmTemperature frm = new frmTemperature(this.m_parent, this.OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                { 
                                    // Here the menu update runs before the report refresh, while
                                    // the BC, heat-exchange and ice cases refresh the report
                                    // first.
                                    if(frm.IsDataSeriesChangedOrIceEnabled)
                                    { 
                                        UpdateMenu(); 
                                    }
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureInitialConditions:
                            {
                                // This case uses ShowForm, whose result is not checked, so
                                // IsDataSeriesChangedOrIceEnabled is read whether or not the
                                // dialog was confirmed. The whole case is skipped when temperature
                                // is off.
                                if (m_model.IsTemperatureOn)
                                {
                                    frmTemperature frm = new frmTemperature(this.m_parent, this.OnRefreshInput, m_model, selectedItem);

                                    ShowForm(frm, m_model, selectedItem);

                                    if (frm.IsDataSeriesChangedOrIceEnabled)
                                    {
                                        UpdateMenu();
                                    }
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureBC:
                            {
                                frmTemperature frm = new frmTemperature(this.m_parent, this.OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    if (frm.IsDataSeriesChangedOrIceEnabled)
                                    {
                                        UpdateMenu();
                                    }
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureSurfaceHeatExchange:
                            {
                                frmTemperature frm = new frmTemperature(this.m_parent, this.OnRefreshInput,m_model,selectedItem);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    if (frm.IsDataSeriesChangedOrIceEnabled)
                                    {
                                        UpdateMenu();
                                    }
                                }
                            }
                            break;
                        case MainMenuItems.IceModule:
                            {
                                frmTemperature frm = new frmTemperature(this.m_parent, this.OnRefreshInput,m_model,selectedItem);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    if (frm.IsDataSeriesChangedOrIceEnabled)
                                    {
                                        UpdateMenu();
                                    }
                                }
                                break;
                            }
                        case MainMenuItems.DyeModule:
                            {
                                if (m_model.IsDyeOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;
                        case MainMenuItems.ToxicModule:
                            {
                                if (m_model.IsToxicsOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;
                        case MainMenuItems.SedimentModule:
                            {
                                // Sediment and water quality use their own context-menu builders
                                // instead of MenuModules, behind the same on/off guard.
                                if (m_model.IsSedimentOn)//sediment module
                                {
                                    MenuSedimentModules(selectedItem, pos);
                                }
                            }
                            break;
                        case MainMenuItems.WaterQualityModule:
                            {
                                if (m_model.IsWaterQualityOn)
                                {
                                    MenuWQModules(selectedItem, pos);
                                }
                            }
                            break;
                        case MainMenuItems.Biota:
                            {
                                // frmAlgalGroup is given the WQ, phytoplankton and zooplankton
                                // module objects directly rather than the whole model.
                                frmAlgalGroup frm = new frmAlgalGroup(m_model.WQModule, m_model.PhytoModule, m_model.ZoopModule);
                                this.SetControlCenter(m_parent,frm);
                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.Kinetics:
                            {
                                // Kinetics always rebuilds the menu on OK. Nutrients and WQ
                                // options only refresh the report.
                                frmKinetics frm = new frmKinetics(m_model, OnRefreshInput);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;
                        case MainMenuItems.Nutrients:
                            {
                                frmNutrients frm = new frmNutrients(m_model, OnRefreshInput);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.WQOptions:
                            {
                                frmWQOptions frm = new frmWQOptions(m_model, OnRefreshInput);

                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.SedimentFluxes:
                            {

                                // PhytoModule is passed by ref, so the dialog can replace the
                                // model's PhytoModule object itself, not just its contents.
                                // WQModule.SD is read before the call, so WQModule must be set
                                // here.
                                frmWQDiagenesisInput frm = new frmWQDiagenesisInput(m_model, m_model.WQModule.SD, m_model.WQModule, ref m_model.PhytoModule);

                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.RPEM:
                            {
                                // The RPEM editor works on the WQModule.RPEM object taken from the
                                // model at the moment of the click.
                                frmWQRPEM frm = new frmWQRPEM(m_model, m_model.WQModule.RPEM,OnRefreshInput);

                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    this.ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.ShellfishFarm:
                            {
                                if (m_model.IsShellfishFarmOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmModelSetting:
                            {
                                // All six shellfish-farm entries of this group open
                                // frmShellfishFarm with the same arguments apart from
                                // selectedItem. Each one refreshes the report and rebuilds the
                                // menu on OK.
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent, frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                                break;
                            }

                        case MainMenuItems.ShellfishFarmSpecices:
                            {
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model,selectedItem);
                                this.SetControlCenter(m_parent, frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmSettings:
                            {                                
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent, frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmIC:
                            {
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent, frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmHarvesting:
                            {
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent, frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmPosition:
                            {
                                frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                this.SetControlCenter(m_parent,frm);

                                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;

                        case MainMenuItems.Zooplankton:
                            {
                                // Zooplankton follows the module pattern: the context menu appears
                                // only when IsZooplanktonOn is true.
                                if (m_model.IsZooplanktonOn)
                                {
                                    MenuModules(selectedItem, pos);
                                }
                            }
                            break;

                        case MainMenuItems.WaveModule:
                            {
                                if (m_model.IsWaveOn)
                                {
                                    // The waves form goes through ShowForm, and the tree is then
                                    // updated for the selected item through EE_Menu.UpdateTreeMenu
                                    // regardless of the dialog result.
                                    ShowForm(new frmWaves(m_model, OnRefreshInput), m_model, selectedItem);

                                    EE_Menu.UpdateTreeMenu(this.trvMenu, m_model, m_culture_info, selectedItem);
                                }
                            }
                            break;

                        case MainMenuItems.LPTModule:
                            {
                                // The LPT entry is gated on the LPTModule object existing rather
                                // than on an on/off flag, so a null module skips both the form and
                                // the tree update.
                                if (m_model.LPTModule != null)
                                {
                                    ShowForm(new frmLPTInputSetting(m_model, OnRefreshInput), m_model, selectedItem);
                                    EE_Menu.UpdateTreeMenu(this.trvMenu, m_model, m_culture_info,selectedItem);
                                }
                            }
                            break;

                        case MainMenuItems.MHK:
                            {                               
                                // MHK has no module guard, so its form opens and the tree is
                                // updated whenever the item is chosen.
                                ShowForm(new frmMHK(m_model, OnRefreshInput), m_model, selectedItem);
                                EE_Menu.UpdateTreeMenu(this.trvMenu, m_model, m_culture_info,selectedItem);
                            }
                            break;

                        case MainMenuItems.PropWash:
                            {
                                // Here ShowForm's result is used: only OK makes the main window
                                // redraw its plots, called with null sender and event arguments.
                                DialogResult result = ShowForm(new frmPropWash(m_model, OnRefreshInput), m_model, selectedItem);
                                if (result == DialogResult.OK)
                                {
                                    ((frmMain)m_parent).UpdatePlots(null,null);
                                }
                            }
                            break;

                        case MainMenuItems.GVC:
                            {
                                // GVC opens only for a model with IsEFDC_GVC set, and the menu is
                                // rebuilt after ShowForm whatever its result.
                                if (m_model.IsEFDC_GVC)
                                {
                                    ShowForm(new frmGVC(this.m_model), m_model, selectedItem);
                                    UpdateMenu();
                                }
                            }
                            break;
                    }
                    break;

                case MainMenuItems.TimingLinkage:

                    switch ((MainMenuItems)iSelectedItem)
                    {
                        case MainMenuItems.Timing:
                            {
                                // On OK the model info is refreshed here. When m_parent is a
                                // frmMain, the call after the outer switch refreshes it again, so
                                // it runs twice.
                                if (ShowForm(new frmTime(m_parent,m_model),m_model,selectedItem) == DialogResult.OK)
                                { (this.m_parent as frmMain).UpdateActiveModelInfo(); }
                            }
                            break;
                        case MainMenuItems.Linkages:
                            {
                                ShowForm(new frmLinkage(m_model), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.RestartOptions:
                            {
                                // The restart options form is the only timing-group editor that
                                // also receives m_diag.
                                ShowForm(new frmLinkageRestart(m_model, m_diag), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.RampUpOptions:
                            {
                                ShowForm(new frmRampUp(m_model), m_model, selectedItem);
                            }
                            break;
                    }
                    break;

                case MainMenuItems.InitialCondition:

                    switch ((MainMenuItems)iSelectedItem)
                    {
                        case MainMenuItems.Bathymetry:
                            {
                                // Bathymetry, water depth and roughness initial conditions open
                                // without a module guard. The entries below first check the
                                // matching module flag.
                                ShowForm(new frmIC_Bathy(m_model, OnRefreshInput), m_model, selectedItem);
                            }
                            break;

                        case MainMenuItems.WaterDepth:
                            {
                                ShowForm(new frmIC_Depth(m_model, OnRefreshInput), m_model,selectedItem);
                            }
                            break;
                        case MainMenuItems.Roughness:
                            {
                                ShowForm(new frmHydroRoughness(m_model, OnRefreshInput), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.SalinityIC:
                            {
                                if (m_model.IsSalinityOn)
                                {
                                    ShowForm(new frmICSalinity(m_model, OnRefreshInput), m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureIC:
                            {
                                if (m_model.IsTemperatureOn)
                                {
                                    // Temperature IC is opened through ShowForm with m_parent and
                                    // OnRefreshInput. It does not use the explicit dialog handling
                                    // of the Modules group, so no menu or report update follows
                                    // here.
                                    ShowForm(new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.DyeIC:
                            {
                                if (m_model.IsDyeOn)
                                {
                                    ShowForm(new frmIC_Dye(m_model, OnRefreshInput), m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.SedimentWCIC:
                            {
                                if (m_model.IsSedimentOn)
                                {
                                    ShowForm(new frmIC_SedWC(m_model, OnRefreshInput),m_model, selectedItem);
                                }
                            }
                            break;

                        case MainMenuItems.SedimentBedIC:
                            {
                                // The bed editor is built from m_model.KB, NSED, NSND and
                                // SedimentModule.ClassMax as they stand at the click, so
                                // SedimentModule must be set whenever sediment is on.
                                if (m_model.IsSedimentOn)
                                {
                                    ShowForm(new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.ClassMax, OnRefreshInput), m_model, selectedItem);
                                }
                            }
                            break;

                        case MainMenuItems.ToxicWCIC:
                            {
                                // The water-column and bed toxic entries share frmIC_Toxic, and
                                // selectedItem is what sets them apart.
                                if (m_model.IsToxicsOn)
                                {
                                    ShowForm(new frmIC_Toxic(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.ToxicBedIC:
                            {
                                if (m_model.IsToxicsOn)
                                {
                                    ShowForm(new frmIC_Toxic(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.WaterQualityIC:
                            {
                                if (m_model.IsWaterQualityOn)
                                {
                                    // MainMenuItems.WaterQualityIC is passed explicitly for both
                                    // the item and the form; it equals selectedItem in this case.
                                    ShowForm(new frmIC_WQ(m_parent, OnRefreshInput, m_model, MainMenuItems.WaterQualityIC), m_model,MainMenuItems.WaterQualityIC);
                                }
                            }
                            break;

                        case MainMenuItems.ShellfishFarmInitialCondition:
                            {
                                // Shellfish IC here is gated on IsShellfishFarmOn. Unlike the
                                // shellfish entries of the Modules group, it does not rebuild the
                                // menu on OK.
                                if (m_model.IsShellfishFarmOn)
                                {
                                    frmShellfishFarm frm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                    this.SetControlCenter(m_parent,frm);

                                    if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                    {
                                        this.ShowReport(m_model, selectedItem);
                                    }
                                }
                            }
                            break;

                        case MainMenuItems.IceIC:
                            {
                                if (m_model.IsIceOn)
                                {
                                    // The ice IC entry opens frmTemperature on the
                                    // TemperatureInitialConditions item, but the report is
                                    // refreshed for IceIC itself. It requires IsIceOn.
                                    frmTemperature frm = new frmTemperature(this.m_parent, OnRefreshInput,m_model,MainMenuItems.TemperatureInitialConditions);
                                    this.SetControlCenter(m_parent,frm);
                                    if (frm.ShowDialog(m_parent) == DialogResult.OK)
                                    {
                                        this.ShowReport(m_model, selectedItem);
                                    }
                                }
                                break;
                            }

                    }
                    break;

                case MainMenuItems.ExternalForcings:
                    {
                        // Every forcing-data item, root or sub-item, is handed to
                        // MenuEditBCForcingData with the click position, and no inner switch
                        // applies.
                        MenuEditBCForcingData(selectedItem, pos);
                    }

                    break;

                case MainMenuItems.Boundaries:
                    {
                        // Boundary items go to MenuEditBC, which either edits a root boundary type
                        // directly or pops a context menu for a specific group.
                        MenuEditBC(selectedItem, pos);
                    }
                    break;

                case MainMenuItems.Output:
                    {
                        // Both habitat-related items share frmHabitat. It is shown with no owner
                        // and no SetControlCenter call, unlike the dialogs above.
                        if (selectedItem == MainMenuItems.HabitatSuitabilityAnalysis || selectedItem == MainMenuItems.CriticalLimitsTimeSeries)
                        {
                            frmHabitat frm = new frmHabitat(m_model, selectedItem);

                            if (frm.ShowDialog() == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                        }
                        else if (selectedItem == MainMenuItems.HabitatAnalysis)
                        {
                            // This break leaves the outer switch, so HabitatAnalysis opens nothing
                            // but still gets the closing model-info refresh.
                            break;
                        }
                        else
                        {
                            // Every other Output item is passed to MenuCalibration with the click
                            // position.
                            MenuCalibration(selectedItem, pos);
                        }
                    }
                    break;
            }           

            // Runs after every branch, including cancelled dialogs and tags with no case, as long
            // as m_parent is a frmMain. Any other parent skips it.
            if (m_parent != null && m_parent is frmMain)
                (this.m_parent as frmMain).UpdateActiveModelInfo();
            
        }

        //append menu item
        private void AddContextMenuItem(string text, MainMenuItems tag, EventHandler onclick)
        {
            // The null image leaves the entry without an icon, and onclick is attached as its
            // Click handler.
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, onclick);
            // The Tag keeps the enum value, so each entry carries the item it was built for.
            // Several entries built for one tree item all share the same tag.
            item.Tag = tag;
            // Entries are appended, not replaced, so clearing m_menu is up to the caller.
            m_menu.Items.Add(item);
        }

        //sub menu
        public void GetMenuItem(MainMenuItems tag)
        {
            int lowtag, hightag;
            // Splits the tag at 10000: lowtag is the last four decimal digits and hightag the
            // rest. For example, 6141234 gives lowtag 1234 and hightag 6140000.
            lowtag = (int)tag % 10000;
            hightag = (int)tag - lowtag;

            // Two subgroups share the 6140000 block, so the thousands digit chooses between them.
            // lowtag 1234 maps to 6141000 and 2500 to 6142000. A lowtag outside those ranges, as
            // judged by Utilities.IsBetween, leaves hightag at 6140000.
            if (hightag == 6140000) //dyematrix and dyeMCChemSeries
            {
                if (Utilities.IsBetween(lowtag, 1000, 1999))
                    hightag = 6141000;
                else if (Utilities.IsBetween(lowtag, 2000, 3000))
                    hightag = 6142000;
            }

            // Only the listed group values add entries. Any other hightag leaves m_menu and
            // m_isViewTS untouched. Each listed case sets m_isViewTS to true, and nothing here
            // sets it back to false.
            switch ((MainMenuItems)hightag)
            {
                case MainMenuItems.WindData:
                case MainMenuItems.AtmosphericData:
                case MainMenuItems.LevelData:
                case MainMenuItems.WithdrawalReturnData:
                case MainMenuItems.RatingCurveData:
                case MainMenuItems.ControlData:
                    AddContextMenuItem("View Data Series Plots", tag, new EventHandler(ViewDataSeriesClick));

                    m_isViewTS = true;

                    // Only the group whose value is exactly 6010000 gets the extra rose-plot entry
                    // after the series plot entry.
                    if (hightag == 6010000)
                    {
                        AddContextMenuItem("View Rose Plot", tag, new EventHandler(ViewRosePlotClick));
                    }
                    break;
                case MainMenuItems.HarmonicData:
                    AddContextMenuItem("View Data Series Plots", tag, new EventHandler(ViewDataSeriesClick));
                    this.m_isViewTS = true;

                    break;

                case MainMenuItems.FlowData:
                    {
                        // Flow data gets three entries with separate handlers. "Plot All Layers"
                        // reuses ViewDataSeriesClick, while totals and specific data have their
                        // own.
                        AddContextMenuItem("Plot All Layers", tag, new EventHandler(ViewDataSeriesClick));

                        AddContextMenuItem("Plot Total Values", tag, new EventHandler(ViewTotalDataSeriesClick));

                        AddContextMenuItem("Plot Specific Data", tag, new EventHandler(ViewOptionDataSeriesClick));

                        m_isViewTS = true;
                    }
                    break;
                case MainMenuItems.SalinityData:
                case MainMenuItems.TemperatureData:
                case MainMenuItems.DyeData:
                case MainMenuItems.CohesiveData:
                case MainMenuItems.NoncohesiveData:
                case MainMenuItems.ToxicData:
                case MainMenuItems.WaterQualityData:
                case MainMenuItems.WaterQualityDataML:
                    // These concentration and load groups get a single series view entry, which
                    // shares ViewDataSeriesClick with most other groups.
                    AddContextMenuItem("View Data Series", tag, new EventHandler(ViewDataSeriesClick));
                    m_isViewTS = true;
                    break;
                case MainMenuItems.WaterQualityDataConc:
                case MainMenuItems.ZooplanktonData:
                    // Only these two groups offer the depth-averaged plot, and it is listed first,
                    // ahead of the all-layer and specific-data entries.
                    AddContextMenuItem("Plot Depth Averaged Values", tag, new EventHandler(ViewAVGDataSeriesClick));
                    AddContextMenuItem("Plot All Layers", tag, new EventHandler(ViewDataSeriesClick));

                    AddContextMenuItem("Plot Specific Data", tag, new EventHandler(ViewOptionDataSeriesClick));

                    m_isViewTS = true;
                    break;
                case MainMenuItems.ToxicDry:
                case MainMenuItems.ToxicWet:
                    // Dry and wet toxic deposition offer the series plot plus the specific-data
                    // choice, but no depth-averaged or total plot.
                    AddContextMenuItem("View Data Series Plots", tag, new EventHandler(ViewDataSeriesClick));
                    AddContextMenuItem("Plot Specific Data", tag, new EventHandler(ViewOptionDataSeriesClick));

                    m_isViewTS = true;
                    break;

                case MainMenuItems.IceData:
                case MainMenuItems.GroundWaterData:
                    AddContextMenuItem("View Data Series Plots", tag, new EventHandler(ViewDataSeriesClick));
                    this.m_isViewTS = true;
                    break;
            }
        }       

        //select and boundary tss
        public void MenuEditBC(MainMenuItems tag, Point pos)
        {
            // Starts from an empty menu, so entries from an earlier click do not remain.
            m_menu.Items.Clear();

            // A non-zero remainder below 10000 marks a specific boundary group. A tag that is an
            // exact multiple of 10000 takes the root path below.
            if (((int)tag % 10000) != 0)
            {
                //sub menu
                AddContextMenuItem("Edit Boundary Group", tag, new EventHandler(EditBoundaryClick));
                AddContextMenuItem("Delete Boundary Group", tag, new EventHandler(DeleteBoundaryClick));

                int lowtag = (int)tag % 10000;
                int hightag = (int)tag - lowtag;

                // For example, 7020003 gives lowtag 3 and hightag 7020000, which adds the
                // uniform-layer-flow entry. 7030005 gets neither that entry nor View Group TSS.
                if (hightag == 7020000)
                {
                    AddContextMenuItem("Set Uniform Layer Flows", tag, new EventHandler(SetUniformLayerFlowClick));
                }

                // Both delete variants stay on the menu for every boundary type. They differ only
                // in which series the handlers are given to remove along with the groups.
                AddContextMenuItem("Delete BC Groups and their flows/pressure/WR series", tag, new EventHandler(DeleleFlowWRPressureClick));
                AddContextMenuItem("Delete BC Groups and ALL their associated series", tag, new EventHandler(DeleteAllSeriesClick));
                AddContextMenuItem("View Group", tag, new EventHandler(ViewGroupClick));

                // The TSS view is left out only for the 7030000 and 7040000 boundary types.
                if (hightag != 7040000
                    && hightag != 7030000)
                {
                    AddContextMenuItem("View Group TSS", tag, new EventHandler(ViewGroupTSSClick));
                }
            }
            else //root handers
            {
                // A root tag opens the boundary editor directly instead of building entries, so
                // m_menu stays empty on this path.
                this.EditBoundary(this.m_model, tag);
            }

            // Show is called on both paths. On the root path it runs after EditBoundary returns,
            // with the menu just cleared and nothing added.
            this.m_menu.Show(this.trvMenu,pos);
        }

        #endregion Menu Events
        #endregion
    }
}
