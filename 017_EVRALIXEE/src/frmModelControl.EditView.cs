/*
 * Routes a selected item of the model-control tree menu to the dialog or submenu that edits it,
 * and builds the plot entries of the boundary-condition context menu. ShowEditForm splits the
 * item's integer value into a group and then switches on the full value. Most branches open a
 * modal form on m_model and, only when it closes with OK, redraw the report for that item and
 * sometimes rebuild the menu tree. Module branches are gated by the model's enabled flags, so a
 * disabled module opens nothing. PlotTraits, ForcingType and AddPlotItems turn a forcing group and
 * a 1-based series index into menu entries whose clicks reach PlotForcingData.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Controls;
using EVRALIX.EE.Hydrodynamics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
    public partial class frmModelControl: Form
    {
        #region Edit/View

        /// <summary>
        /// Opens the editor or submenu for selectedItem. pos is only handed on to the submenu
        /// builders (MenuModules, MenuSedimentModules, MenuWQModules, MenuEditBCForcingData,
        /// MenuEditBC, MenuCalibration); the forms opened here ignore it. Whatever branch runs,
        /// including one that opens nothing because its module is off, control reaches the final
        /// block that refreshes the main form's active model info.
        /// </summary>
        public void ShowEditForm(MainMenuItems selectedItem, System.Drawing.Point pos)
        {
            // The enum value is treated as a plain integer so that its group and item parts can be
            // separated arithmetically.
            int Item = (int)selectedItem;
            // The group is Item rounded down to a multiple of MathHelpers.MILLION, found by
            // subtracting the remainder; the outer switch matches these group values.
            int Greoup = Item - (Item % MathHelpers.MILLION);
            int subitem = Item % 10000;

            // Cast back to the enum so the outer switch can compare against named group values. A
            // group with no matching case does nothing here and only gets the final model-info
            // refresh.
            MainMenuItems level2 = (MainMenuItems)Greoup;
            
            switch (level2)
            {
                case MainMenuItems.General:
                    {
                        // The inner switches compare the full item value, so an item is only
                        // handled when it appears under its own group.
                        switch ((MainMenuItems)Item)
                        {
                            case MainMenuItems.Description:
                                
                                // The description form takes the model and is shown through
                                // ShowForm like most simple editors.
                                ShowForm(new frmDesc(m_model), m_model, selectedItem);
                                break;
                            case MainMenuItems.ChangeLogs:
                                // The run log is edited as HTML; this dialog is centred on this
                                // form and shown without an owner, unlike the module dialogs,
                                // which use m_parent.
                                frmHTMLEditor frm = new frmHTMLEditor(m_model.Run_Log, true);
                                Utilities.SetControlCenter(this, frm);
                                
                                // Nothing is written back unless the editor closes with OK, so
                                // cancelling leaves m_model.Run_Log unchanged.
                                if (frm.ShowDialog() == DialogResult.OK)
                                {
                                    // Paragraph separators are normalised before storing, e.g.
                                    // "</p><br><p>" becomes "</p><p>".
                                    string content = frm.HTMLContent.Replace("</p><br><p>", "</p><p>");
                                    // A newline between a closing and an opening paragraph tag is
                                    // removed the same way, so "</p>\n<p>" also becomes "</p><p>".
                                    content = content.Replace("</p>" + "\n" + "<p>", "</p><p>");
                                    m_model.Run_Log = content;
                                    // The report is redrawn so the edited log shows at once.
                                    ShowReport(m_model, selectedItem);
                                }
                                    
                                break;
                        }
                        break;
                    }

                case MainMenuItems.Domain:
                    switch ((MainMenuItems)Item)
                    {
                        case MainMenuItems.Grid:
                            // The grid form receives OnRefreshInput and selectedItem, so the same
                            // form class also serves the Layers item below.
                            frmGrid frmG = new frmGrid(m_model, OnRefreshInput, selectedItem);
                            ShowForm(frmG, m_model, selectedItem);
                            // IsKCUpdated is read after ShowForm returns; when it is set, the main
                            // form's model info is refreshed here as well as in the final block.
                            if (frmG.IsKCUpdated)
                            {
                                (m_parent as frmMain).UpdateActiveModelInfo();
                            }
                            break;
                        case MainMenuItems.Layers:
                            // Layers reuses frmGrid; selectedItem is what distinguishes it from
                            // the Grid item.
                            ShowForm(new frmGrid(m_model, OnRefreshInput, selectedItem), m_model, selectedItem);
                            break;
                    }
                    break;

                case MainMenuItems.Modules:
                    switch ((MainMenuItems)Item)
                    {
                        case MainMenuItems.Modules:
                            // Module selection can switch modules on or off, which decides what
                            // the module branches below will open.
                            ShowForm(new frmModules(m_model), m_model, selectedItem);
                            // Rebuilds the tree node at index 2 from m_model after the dialog,
                            // whatever its result, so the module list reflects the current flags.
                            EE_Menu.UpdateTreeMenuNode(trvMenu, m_model,m_culture_info,trvMenu.Nodes[2]);
                            break;
                        case MainMenuItems.HydrodynamicModule:
                            // The hydrodynamic module entry has no dialog; selecting it only shows
                            // its report.
                            ShowReport(m_model, selectedItem);
                            break;
                        case MainMenuItems.HydWind:
                            frmHydroWind frmHW= new frmHydroWind(m_model);

                            // Module dialogs are centred on and owned by m_parent; each follows
                            // the same pattern of refreshing the report only on OK.
                            Utilities.SetControlCenter(m_parent, frmHW);
                            if (frmHW.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                // The menu tree is rebuilt only when the wind dialog reports a
                                // changed data series, since series appear as menu entries.
                                if (frmHW.isDataSeriesChanged)
                                {
                                    UpdateMenu();
                                }
                            }
                            break;
                        case MainMenuItems.WetDry:
                            frmShallowWater frmSW = new frmShallowWater(m_model);
                            Utilities.SetControlCenter(m_parent, frmSW);
                            if (frmSW.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.VTurbulence:
                            frmHydroVerticalTurb frmT = new frmHydroVerticalTurb(m_model);
                            Utilities.SetControlCenter(m_parent, frmT);
                            if (frmT.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                // After vertical turbulence settings change, the main form is told
                                // to update its model input, with the dialog passed as the sender;
                                // the type check skips this when m_parent is not a frmMain.
                                if (m_parent != null && m_parent is frmMain)
                                {
                                    (m_parent as frmMain).UpdateModelInput(frmT, null);
                                }
                                    
                            }
                            break;
                        case MainMenuItems.HTurbulence:
                            frmHorizontalTurbulence_AHO_AHD frmTy = new frmHorizontalTurbulence_AHO_AHD(m_model);
                            Utilities.SetControlCenter(m_parent, frmTy);
                            if (frmTy.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                // Horizontal turbulence follows the same OK, report, model-input
                                // sequence as the vertical case above.
                                if (m_parent != null && m_parent is frmMain)
                                {
                                    (m_parent as frmMain).UpdateModelInput(frmTy, null);
                                }
                            }
                            break;
                        case MainMenuItems.NumericalOptions:
                            frmNumericalOptions frmTI = new frmNumericalOptions(m_model);
                            Utilities.SetControlCenter(m_parent, frmTI);
                            if (frmTI.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.Vegetation:
                            // The vegetation form gets OnRefreshInput, and on OK the menu is
                            // always rebuilt as well as the report.
                            frmVegetation frmV = new frmVegetation(m_model, OnRefreshInput);

                            Utilities.SetControlCenter(m_parent, frmV);
                            if (frmV.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.CoriolisEffect:
                            frmCoriolis frmC = new frmCoriolis(m_model);
                            Utilities.SetControlCenter(m_parent, frmC);
                            if (frmC.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                 ShowReport(m_model, selectedItem);
                                 // The as cast yields null when m_parent is not a frmMain, which
                                 // the following check guards against.
                                 frmMain mainForm = m_parent as frmMain;
                                 if (mainForm != null)
                                 {
                                     // The main form refreshes the Coriolis parameter data from
                                     // the closed dialog and the model.
                                     mainForm.RefreshParameterData(frmC, m_model, Parameters.Coriolis);
                                 }
                            }
                            break;
                        case MainMenuItems.DensityFactor:
                            frmDensityEffects frmD = new frmDensityEffects(m_model);
                            Utilities.SetControlCenter(m_parent, frmD);
                            if (frmD.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;

                            #region Salinity
                        case MainMenuItems.SalinityModule:
                            // With salinity off nothing is shown; with it on, a submenu is built
                            // at pos instead of a dialog.
                            if (m_model.IsSalinityOn == true)
                            {
                                MenuModules(selectedItem, pos);
                            }
                            break;
                            #endregion

                            #region Temperature

                        case MainMenuItems.TemperatureModule:
                            // Temperature uses the same gating: a submenu at pos only when the
                            // module is on.
                            if (m_model.IsTemperatureOn == true)
                            {
                                MenuModules(selectedItem, pos);
                            }
                            break;
                        case MainMenuItems.TemperatureGeneral:
                            // One frmTemperature class serves the general, initial-condition,
                            // boundary, surface heat and ice pages; selectedItem chooses the page.
                            frmTemperature frmTgen = new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmTgen);
                            if (frmTgen.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                // The menu is rebuilt only if the dialog changed a data series or
                                // enabled ice, which both affect the tree's entries.
                                if (frmTgen.IsDataSeriesChangedOrIceEnabled)
                                {
                                    UpdateMenu();
                                }

                                ShowReport(m_model, selectedItem);
                            }

                            break;
                        case MainMenuItems.TemperatureInitialConditions:
                            // Unlike the other temperature pages, this one is shown through
                            // ShowForm and only when temperature is on.
                            if (m_model.IsTemperatureOn == true)
                            {
                                frmTemperature frmTIC = new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem);
                                ShowForm(frmTIC, m_model, selectedItem);
								// The flag is checked whatever ShowForm returned, so the menu may
								// be rebuilt even without OK.
								if (frmTIC.IsDataSeriesChangedOrIceEnabled)
								{
									UpdateMenu();
								}
							}

                            break;
                        case MainMenuItems.TemperatureBC:
                            // The boundary-condition page refreshes the report first and then
                            // rebuilds the menu if needed.
                            frmTemperature frmTBC = new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmTBC);
                            if (frmTBC.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                if (frmTBC.IsDataSeriesChangedOrIceEnabled)
                                {
                                    UpdateMenu();
                                }
                            }
                            break;
                        case MainMenuItems.TemperatureSurfaceHeatExchange:
                            // Surface heat exchange follows the same sequence as the
                            // boundary-condition page.
                            frmTemperature frmTSurface = new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmTSurface);
                            if (frmTSurface.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                if (frmTSurface.IsDataSeriesChangedOrIceEnabled)
                                {
                                    UpdateMenu();
                                }
                            }
                            break;
                        case MainMenuItems.IceModule:
                            // The ice module page is not gated by a flag here, unlike the ice
                            // initial condition further down.
                            frmTemperature frmIModule = new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmIModule);
                            if (frmIModule.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                if (frmIModule.IsDataSeriesChangedOrIceEnabled)
                                {
                                    UpdateMenu();
                                }
                            }
                            break;
                            #endregion

                            #region Tracer
                        case MainMenuItems.DyeModule:
                            // Tracer submenus appear only when the tracer module is enabled.
                            if (m_model.TracerModule.Enabled == true)
                            {
                                MenuModules(selectedItem, pos);
                            }
                            break;
                            #endregion

                            #region Toxics
                        case MainMenuItems.ToxicModule:
                            // Toxic submenus appear only when the chemical fate module is enabled.
                            if (m_model.ChemFate.Enabled == true)
                            {
                                MenuModules(selectedItem, pos);
                            }
                            break;
                            #endregion

                            #region Sediemnt
                        case MainMenuItems.SedimentModule:
                            // Sediment has its own submenu builder rather than MenuModules.
                            if (m_model.IsSedimentOn == true)
                            {
                                MenuSedimentModules(selectedItem, pos);                               
                            }
                            break;
                            #endregion

                            #region WQ
                        case MainMenuItems.WaterQualityModule:
                            // Water quality also has its own submenu builder and is gated by
                            // IsWaterQualityOn.
                            if (m_model.IsWaterQualityOn == true)
                            {
                                MenuWQModules(selectedItem, pos);                                
                            }
                            break;
                        case MainMenuItems.Biota:
                            // The algal group form receives the water quality module and its
                            // phytoplankton and zooplankton sub-modules, not the whole model.
                            frmAlgalGroup frmB = new frmAlgalGroup(m_model.WQModule, m_model.WQModule.SubModules.Phyto, m_model.WQModule.SubModules.Zoop);
                            Utilities.SetControlCenter(m_parent, frmB);
                            if (frmB.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.Kinetics:
                            // Kinetics and the water quality options below rebuild the menu on OK,
                            // while nutrients only refresh the report.
                            frmKinetics frmK = new frmKinetics(m_model, OnRefreshInput);
                            Utilities.SetControlCenter(m_parent, frmK);
                            if (frmK.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.Nutrients:
                            frmNutrients frmN = new frmNutrients(m_model, OnRefreshInput);
                            Utilities.SetControlCenter(m_parent, frmN);
                            if (frmN.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.WQOptions:
                            frmWQOptions frmWQ = new frmWQOptions(m_model, OnRefreshInput);
                            Utilities.SetControlCenter(m_parent, frmWQ);
                            if (frmWQ.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.SedimentFluxes:
                            // The phytoplankton set goes to the diagenesis form by ref through the
                            // local p; a reassignment made by the form lands only in p, which this
                            // method does not write back.
                            var p = m_model.WQModule.SubModules.Phyto;
                            frmWQDiagenesisInput frmWQD = new frmWQDiagenesisInput(m_model, m_model.WQModule.SubModules.SD, m_model.WQModule, ref p);
                            Utilities.SetControlCenter(m_parent, frmWQD);
                            if (frmWQD.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.RPEM:
                            // The RPEM form receives the model, its RPEM sub-module and the
                            // refresh callback.
                            frmWQRPEM frmWQR = new frmWQRPEM(m_model, m_model.WQModule.SubModules.RPEM, OnRefreshInput);
                            Utilities.SetControlCenter(m_parent, frmWQR);
                            if (frmWQR.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                            }
                            break;

                            #endregion

                            #region Shellfish Farm
                        case MainMenuItems.ShellfishFarm:
                            // The shellfish farm submenu is built only when the farm is enabled.
                            if (m_model.SFLModule.FarmEnabled == true)
                            {
                                MenuModules(selectedItem, pos);
                            }

                            break;
                        case MainMenuItems.ShellfishFarmModelSetting:
                            // Every shellfish farm page below uses the same frmShellfishFarm class
                            // with selectedItem choosing the page, and each rebuilds the menu on
                            // OK.
                            frmShellfishFarm frmMSetting = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMSetting);
                            if (frmMSetting.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.ShellfishFarmSpecices:
                            frmShellfishFarm frmMSpecies = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMSpecies);
                            if (frmMSpecies.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.ShellfishFarmSettings:
                            frmShellfishFarm frmMFarm = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMFarm);
                            if (frmMFarm.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.ShellfishFarmIC:
                            frmShellfishFarm frmMIC = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMIC);
                            if (frmMIC.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.ShellfishFarmHarvesting:
                            frmShellfishFarm frmMHarvest = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMHarvest);
                            if (frmMHarvest.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;
                        case MainMenuItems.ShellfishFarmPosition:
                            frmShellfishFarm frmMPosition = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                            Utilities.SetControlCenter(m_parent, frmMPosition);
                            if (frmMPosition.ShowDialog(m_parent) == DialogResult.OK)
                            {
                                ShowReport(m_model, selectedItem);
                                UpdateMenu();
                            }
                            break;

                            #endregion
                        case MainMenuItems.Zooplankton:
                            // Zooplankton has a submenu only when IsZooplanktonOn is set.
                            if (m_model.IsZooplanktonOn)
                            {
                                MenuModules(selectedItem, pos);
                            }

                            break;
                        case MainMenuItems.WaveModule:
                            if (m_model.IsWaveOn == true)
                            {
                                // The wave form is shown through ShowForm, and the tree is then
                                // updated for this item whatever the result.
                                ShowForm(new frmWaves(m_model, OnRefreshInput), m_model, selectedItem);
                                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
                            }
                            break;
                        case MainMenuItems.LPTModule:
                            // The LPT entry is gated by the presence of the LPT module object
                            // rather than a boolean flag.
                            if (m_model.LPTModule != null)
                            {
                                ShowForm(new frmLPTInputSetting(m_model, OnRefreshInput), m_model, selectedItem);
                                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
                            }
                            break;
                        case MainMenuItems.MHK:
                            // MHK has no gate; its form is always shown and the tree updated.
                            ShowForm(new frmMHK(m_model, OnRefreshInput), m_model, selectedItem);
                            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, selectedItem);
                            break;
                        case MainMenuItems.PropWash:
                            // ShowForm returns the dialog result here, and only OK triggers a
                            // redraw of the main form's plots.
                            DialogResult dr = ShowForm(new frmPropWash(m_model, OnRefreshInput), m_model, selectedItem);
                            if (dr == DialogResult.OK)
                            {
                                ((frmMain)m_parent).UpdatePlots(null, null);
                            }

                            break;
                    }
                    break;

                case MainMenuItems.TimingLinkage:
                    switch ((MainMenuItems)Item)
                    {
                        case MainMenuItems.Timing:
                            // When model times are accepted, the main form's model info is
                            // refreshed before the final refresh repeats it.
                            if (ShowForm(new frmModelTimes(m_parent, m_model), m_model, selectedItem) == DialogResult.OK)
                            {
                                (m_parent as frmMain).UpdateActiveModelInfo();
                            }

                            break;
                        case MainMenuItems.Linkages:
                            // Linkage, restart and ramp-up forms take only the model and are shown
                            // without any follow-up.
                            ShowForm(new frmLinkage(m_model), m_model, selectedItem);
                            break;
                        case MainMenuItems.RestartOptions:
                            ShowForm(new frmLinkageRestart(m_model), m_model, selectedItem);
                            break;
                        case MainMenuItems.RampUpOptions:
                            ShowForm(new frmRampUp(m_model), m_model, selectedItem);
                            break;
                    }
                    break;

                case MainMenuItems.InitialCondition:
                    switch ((MainMenuItems)Item)
                    {
                        case MainMenuItems.Bathymetry:
                            // Bathymetry, water depth and roughness initial conditions are always
                            // available and take the refresh callback.
                            ShowForm(new frmIC_Bathy(m_model, OnRefreshInput), m_model, selectedItem);
                            break;
                        case MainMenuItems.WaterDepth:
                            ShowForm(new frmIC_Depth(m_model, OnRefreshInput), m_model, selectedItem);
                            break;
                        case MainMenuItems.Roughness:
                            ShowForm(new frmHydroRoughness(m_model, OnRefreshInput), m_model, selectedItem);
                            break;

                        case MainMenuItems.SalinityIC:
                            // Each remaining initial condition is gated by its module's flag, so a
                            // disabled module opens nothing.
                            if (m_model.IsSalinityOn == true)
                            {
                                ShowForm(new frmICSalinity(m_model, OnRefreshInput), m_model, selectedItem);
                            }
                            break;

                        case MainMenuItems.TemperatureIC:
                            if (m_model.IsTemperatureOn)
                            {
                                ShowForm(new frmTemperature(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.DyeIC:

                            if ((m_model.TracerModule).Enabled == true)
                            {
                                // The dye form receives the tracer classes as well as the model.
                                ShowForm(new frmIC_Dye(m_model.TracerModule.Classes, m_model), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.SedimentWCIC:
                            if (m_model.IsSedimentOn)
                            {
                                ShowForm(new frmIC_SedWC(m_model, OnRefreshInput), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.SedimentBedIC:
                            if (m_model.IsSedimentOn)
                            {
                                // The sediment bed form receives the model's KB, NSED, NSND and
                                // the sediment module's ClassMax alongside the model.
                                ShowForm(new frmIC_SedBed(m_model, m_model.KB, m_model.NSED, m_model.NSND, m_model.SedimentModule.ClassMax, OnRefreshInput), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.ToxicWCIC:
                            if (m_model.ChemFate.Enabled)
                            {
                                // Water column and bed toxic initial conditions share frmIC_Toxic;
                                // selectedItem chooses which is edited.
                                ShowForm(new frmIC_Toxic(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                            }
                            break;
                        case MainMenuItems.ToxicBedIC:
                            if (m_model.ChemFate.Enabled == true)
                            {
                                ShowForm(new frmIC_Toxic(m_parent, OnRefreshInput, m_model, selectedItem), m_model, selectedItem);
                            }
                            break;

                        case MainMenuItems.WaterQualityIC:
                            if (m_model.IsWaterQualityOn)
                            {
                                // In this case selectedItem already equals WaterQualityIC, so
                                // passing the constant gives the same page.
                                ShowForm(new frmIC_WQ(m_parent, OnRefreshInput, m_model, MainMenuItems.WaterQualityIC), m_model, MainMenuItems.WaterQualityIC);
                            }
                            break;
                        case MainMenuItems.ShellfishFarmInitialCondition:
                            if (m_model.SFLModule.FarmEnabled)
                            {
                                // The farm initial condition only refreshes the report on OK and,
                                // unlike the farm pages above, does not rebuild the menu.
                                frmShellfishFarm frmMIC = new frmShellfishFarm(m_parent, OnRefreshInput, m_model, selectedItem);
                                Utilities.SetControlCenter(m_parent, frmMIC);
                                if (frmMIC.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                        case MainMenuItems.IceIC:
                            if (m_model.IsIceOn)
                            {
                                // The ice initial condition opens the temperature form on its
                                // IceIC page, gated by IsIceOn.
                                frmTemperature frmIceIC = new frmTemperature(m_parent,OnRefreshInput, m_model, MainMenuItems.IceIC);
                                Utilities.SetControlCenter(m_parent, frmIceIC);
                                if (frmIceIC.ShowDialog(m_parent) == DialogResult.OK)
                                {
                                    ShowReport(m_model, selectedItem);
                                }
                            }
                            break;
                    }
                    break;
                case MainMenuItems.ExternalForcings:
                    // External forcing items build their submenu at pos through
                    // MenuEditBCForcingData.
                    MenuEditBCForcingData(selectedItem, pos);
                    break;
                case MainMenuItems.Boundaries:
                    // Boundary items build their submenu at pos through MenuEditBC.
                    MenuEditBC(selectedItem, pos);
                    break;
                case MainMenuItems.Output:
                    // The two habitat items open frmHabitat; it is shown without an owner or
                    // centring and refreshes the report only on OK.
                    if (selectedItem == MainMenuItems.HabitatSuitabilityAnalysis || selectedItem == MainMenuItems.CriticalLimitsTimeSeries)
                    {
                        frmHabitat frmHab = new frmHabitat(m_model, selectedItem);
                        if (frmHab.ShowDialog() == DialogResult.OK)
                        {
                            ShowReport(m_model, selectedItem);
                        }
                    }
                    else if (selectedItem != MainMenuItems.HabitatAnalysis)
                    {
                        MenuCalibration(selectedItem, pos);
                    }

                    break;

            }
            // The type check also excludes a null parent, since null is never a frmMain.
            if(m_parent != null && m_parent is frmMain)
            { 
                (m_parent as frmMain).UpdateActiveModelInfo();                
            }

        }

        /// <summary>
        /// Add a MenuItem to the Tree View context menu
        /// </summary>
        private void AddContextMenuItem(string text, MainMenuItems tag, EventHandler onclick)
        {
            // The new item is created with no image and with the given click handler.
            var item = new ToolStripMenuItem(text, null, onclick);
            // The MainMenuItems value is kept in Tag; items are appended at the end of m_menu, so
            // the order of calls sets the menu order.
            item.Tag = tag; m_menu.Items.Add(item);
        }
        #endregion

        /// <summary>
        /// Maps a forcing/boundary-condition menu group to the data-series type used
        /// by the plot traits.
        /// </summary>
        private static DataSeriesType ForcingType(MainMenuItems group)
        {
            // HarmonicData maps to Harmonic here even though PlotTraits has no series list for it;
            // any group not listed gives Notset.
            switch (group)
            {
                case MainMenuItems.WindData:             return DataSeriesType.Wind;
                case MainMenuItems.ControlData:          return DataSeriesType.Control;
                case MainMenuItems.AtmosphericData:      return DataSeriesType.Atmospheric;
                case MainMenuItems.LevelData:            return DataSeriesType.Level;
                case MainMenuItems.HarmonicData:         return DataSeriesType.Harmonic;
                case MainMenuItems.FlowData:             return DataSeriesType.Flow;
                case MainMenuItems.WithdrawalReturnData: return DataSeriesType.WithdrawalReturn;
                case MainMenuItems.RatingCurveData:      return DataSeriesType.RatingCurveData;
                case MainMenuItems.SalinityData:         return DataSeriesType.Salinity;
                case MainMenuItems.TemperatureData:      return DataSeriesType.Temp;
                case MainMenuItems.DyeData:              return DataSeriesType.Dye;
                case MainMenuItems.CohesiveData:         return DataSeriesType.Cohesive;
                case MainMenuItems.NoncohesiveData:      return DataSeriesType.NonCohesive;
                case MainMenuItems.ToxicData:            return DataSeriesType.Toxics;
                case MainMenuItems.ToxicDry:             return DataSeriesType.ToxDry;
                case MainMenuItems.ToxicWet:             return DataSeriesType.ToxWet;
                case MainMenuItems.WaterQualityData:     return DataSeriesType.WaterQuality;
                case MainMenuItems.IceData:              return DataSeriesType.Ice;
                case MainMenuItems.GroundWaterData:      return DataSeriesType.GroundWater;
                default:                                 return DataSeriesType.Notset;
            }
        }

        /// <summary>Gathers the data the plot-type menu needs for one boundary-condition series.</summary>
        private BcSeriesPlotTraits PlotTraits(MainMenuItems group, int index)
        {
            // The list is read-only to this method; it only picks one entry from it.
            IReadOnlyList<DataSeries> series;
            // Each group selects the model's matching series list; groups not listed, including
            // HarmonicData, leave series null.
            switch (group)
            {
                case MainMenuItems.WindData:             series = m_model.WindModule.WSER;    break;
                case MainMenuItems.ControlData:          series = m_model.QCTLSER;            break;
                case MainMenuItems.AtmosphericData:      series = m_model.AtmModule.ASER;     break;
                case MainMenuItems.LevelData:            series = m_model.PSER;               break;
                case MainMenuItems.FlowData:             series = m_model.QSER;               break;
                case MainMenuItems.WithdrawalReturnData: series = m_model.QWRSR;              break;
                case MainMenuItems.RatingCurveData:      series = m_model.FLOWTABLE;          break;
                case MainMenuItems.SalinityData:         series = m_model.SSER;               break;
                case MainMenuItems.TemperatureData:      series = m_model.TSER;               break;
                case MainMenuItems.DyeData:              series = m_model.TracerModule.DataSeries; break;
                case MainMenuItems.CohesiveData:         series = m_model.SDSER;              break;
                case MainMenuItems.NoncohesiveData:      series = m_model.SNSER;              break;
                case MainMenuItems.ToxicData:            series = m_model.TXSER;              break;
                case MainMenuItems.ToxicDry:             series = m_model.TXDRY;              break;
                case MainMenuItems.ToxicWet:             series = m_model.TXWET;              break;
                case MainMenuItems.WaterQualityData:     series = m_model.WQModule.CWQSR;     break;
                case MainMenuItems.IceData:              series = m_model.IceModule.ISER;     break;
                case MainMenuItems.GroundWaterData:      series = m_model.GWSER;              break;
                default:                                 series = null;                       break;
            }

            // index is 1-based: with three series, index 1 selects series[0] and index 3 selects
            // series[2], while 0, 4 or a null list give a null ds.
            DataSeries ds = (series != null && index >= 1 && index <= series.Count) ? series[index - 1] : null;
            // The model, the data-series type and the possibly null series are passed on to build
            // the traits.
            return BcSeriesPlotTraits.For(m_model, ForcingType(group), ds);
        }

        /// <summary>
        /// Adds the plot-type entries (and any grouped submenus) to a context menu.
        /// </summary>
        private void AddPlotItems(ToolStripItemCollection items, MainMenuItems tag, IEnumerable<PlotMenuEntry> entries)
        {
            // Entries are added in the order the sequence yields them.
            foreach (PlotMenuEntry entry in entries)
            {
                // A separator entry adds a divider and nothing else.
                if (entry.IsSeparator)
                {
                    items.Add(new ToolStripSeparator());
                    continue;
                }

                var item = new ToolStripMenuItem(entry.Text);
                // Every item, including a submenu parent, carries the same tag.
                item.Tag = tag;

                if (entry.Request != null)
                {
                    // The request is copied into a local so each click handler keeps the request
                    // of its own entry.
                    BcSeriesPlotRequest request = entry.Request;
                    item.Click += (sender, e) => PlotForcingData(tag, request);
                }
                else
                {
                    // An entry without a request is a group: its children are added recursively
                    // into this item's drop-down, to any depth the entries have.
                    AddPlotItems(item.DropDownItems, tag, entry.Children);
                }

                // The item is added after its children so a group arrives with its drop-down
                // already filled.
                items.Add(item);
            }
        }

        /// <summary>
        /// Dispatches a BC plot: a wind rose is plotted directly, every other plot
        /// goes through the forcing data view.
        /// </summary>
        private void PlotForcingData(MainMenuItems tag, BcSeriesPlotRequest request)
        {
            // Wind rose requests bypass the forcing data view.
            if (request.Action == BcPlotAction.WindRose)
            {
                // The series number is the tag's remainder modulo 10000, e.g. a tag value of
                // 5,000,012 passes 12.
                PlotWindRose((int)tag % 10000);
            }
            else
            {
                // All other plot actions go to the forcing data view with the full tag and the
                // request.
                ViewBCForcingData(m_model, tag, request);
            }
        }
    }
}
