using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.EFDC;
using PelriRio;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmMain : Form
    {
        private void EnableMenuItems()
        {
            // A model counts as open only when the manager exists and holds at least one model.
            // Every command that works on a model follows this single flag.
            bool isopened = (m_manager != null && m_manager.Models != null && m_manager.Models.Count > 0);

            this.mnuModelClose.Enabled = isopened;
            this.mnuCloseAllModels.Enabled = isopened;
            this.mnuModelSave.Enabled = isopened;
            this.mnuModelSaveAs.Enabled = isopened;
            this.mnuModelShowActive.Enabled = isopened;
            this.mnuModelCellMap.Enabled = isopened;
            this.mnuModelReScanOutput.Enabled = isopened;
            this.mnuModelCreateWarmStart.Enabled = isopened;
            this.mnuModelNesting.Enabled = isopened;
            this.mnuModelGenerateReport.Enabled = isopened;
            this.mnuSaveProject.Enabled = isopened;

            this.view2DHToolStripMenuItem.Enabled = isopened;
            this.dVViewToolStripMenuItem.Enabled = isopened;
            this.View3DToolStripMenuItem.Enabled = isopened;
            this.mnuTS.Enabled = isopened;
            this.mnuVP.Enabled = isopened;
            this.mnuLP.Enabled = isopened;
            this.fluxExtractionToolStripMenuItem.Enabled = isopened;
            this.dataExtractionToolStripMenuItem.Enabled = isopened;

            this.mnuModelMassBalance.Enabled = isopened;
            this.mnuWaterBalance.Enabled = isopened;
            this.mnuMassLoading.Enabled = isopened;
            this.mnuToolTimeStep.Enabled = isopened;
            this.mnuTimeStepStatistics.Enabled = isopened;
            this.mnuCVLGrid.Enabled = isopened;
            this.verticalProfilesToolStripMenuItem.Enabled = isopened;
            this.exportToolStripMenuItem.Enabled = isopened;

            this.windowsMenu.Enabled = isopened;

            this.saveToolStripButton.Enabled = isopened;
            this.printToolStripButton.Enabled = isopened;
            this.printPreviewToolStripButton.Enabled = isopened;
            this.btnEFDCRun.Enabled = isopened;
            this.btnCellMap.Enabled = isopened;
            this.btn2DHNewView.Enabled = isopened;
            this.btn2DVNewView.Enabled = isopened;
            this.btn3DNewView.Enabled = isopened;
            this.btn2DHExtractTS.Enabled = isopened;
            this.btnLProfiles.Enabled = isopened;
            this.btn2DHExtractVP.Enabled = isopened;
            this.btnFlux.Enabled = isopened;
            this.btnSetting.Enabled = isopened;
            this.btnRefresh.Enabled = isopened;
            this.timeControl1.Enabled = isopened;
                
            this.mnuExportNetCDF.Enabled = isopened;
            this.mnuTecplot.Enabled = isopened;
            
            this.editInputFilesToolStripMenuItem.Enabled = isopened;
            this.mnuProjectSettings.Enabled = isopened;
            // The input-file menu is rebuilt on every enable pass so it follows the active model
            // selection.
            UpdateEditInputFilesMenu();
        }

        public void UpdateEditInputFilesMenu()
        {
            // The drop-down is rebuilt from scratch every time. The default files come first, then
            // the "other" item, the module submenus, a separator and the editor setting item last.
            this.editInputFilesToolStripMenuItem.DropDownItems.Clear();
            string moduleKey = "";
            String InitialInputfiles = "";
            String InputFiles = "";

            // With no active model selected, the edit menu is left empty after the clear above.
            if(this.cbxActiveModel.ComboBox.SelectedItem != null)
            {
                EVRALIX.EFDC.Model _model = (EVRALIX.EFDC.Model)this.cbxActiveModel.ComboBox.SelectedItem;
                InitialInputfiles = EVRALIX.Common.CommonLib.GetSetting("DefaultInputFileSetting", "efdc.inp, dxdy.inp, lxly.inp, cell.inp, aser.inp, wser.inp");
                ShowEditInputFilesMenu(InitialInputfiles);
                
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(this.editOtherINPToolStripMenuItem);

                String flag = CommonLib.GetSetting("ShowCustomInputFileSetting");
                // Per-module submenus are built only when the ShowCustomInputFileSetting value is
                // exactly "1". Any other value, including a missing setting, shows only the
                // default files.
                if (flag == "1")
                {
                    if (_model.IsSalinityOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.SAL);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsTemperatureOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.TMP);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsDyeOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.DYE);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsSedimentOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.SED);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    // This is checked separately from IsSedimentOn and guards against a null
                    // SedimentModule before reading IsSedZLJ.
                    if (_model.SedimentModule != null && _model.SedimentModule.IsSedZLJ )
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.SED_New);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsToxicsOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.TOX);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsWaterQualityOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.WQ);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsWaveOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.WAV);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsLPTOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.LPT);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsPropWashOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.PWO);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsMHKOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.MHK);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsShellfishFarmOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.MSF);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                    if (_model.IsZooplanktonOn)
                    {
                        moduleKey = Utilities.GetDescription(EFDCModule.ZOO);
                        InputFiles = CommonLib.GetSetting(moduleKey);
                        AddModuleInputFilesMenu(InputFiles, moduleKey);
                        ShowEditInputFilesMenu(InputFiles, moduleKey);
                    }
                }
                ToolStripSeparator toolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(this.settingShowINPEditorToolStripMenuItem);
            }
        }

        private void editEFDCModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu Tag holds the module key that was set in AddModuleInputFilesMenu.
            String moduleKey = Convert.ToString((sender as ToolStripMenuItem).Tag);
            String InputFiles = CommonLib.GetSetting(moduleKey);
            ShowEditInputFilesMenu(InputFiles, moduleKey);
        }

        private void AddModuleInputFilesMenu(String Value, string MenuKey)
        {
            ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();
            item.Name = String.Format("editToolStripMenuModuleItem{0}", MenuKey);
            item.Size = new System.Drawing.Size(178, 22);
            item.Tag = MenuKey;
            item.Text = MenuKey;

            LoadIcon(110, item);

            // Passing the new item as the parent defers attaching it until ShowEditInputFilesMenu
            // finds at least one existing file for the module.
            ShowEditInputFilesMenu(Value, MenuKey, item);
        }

        private void ShowEditInputFilesMenu(string InpFiles, String ModuleKey = "", ToolStripMenuItem ParentMenuItem = null)
        {

            // Nothing is added without an active model, because file existence is checked against
            // its work path.
            EVRALIX.EFDC.Model tempModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (tempModel == null)
            {
                return;
            }
            
            String name = "";
            ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();

            // Finds the module submenu that an earlier AddModuleInputFilesMenu call attached, by
            // matching its Tag to ModuleKey. If there is no match, the detached item created above
            // is used, so its children are never shown.
            foreach (ToolStripMenuItem i in this.editInputFilesToolStripMenuItem.DropDownItems)
            {
                if (i.Tag != null && i.Tag.ToString() == ModuleKey)
                {
                    item = i;
                    break;
                }
            }

            // The list is split on commas only, so each entry keeps any spaces written around it
            // in the setting.
            string[] InpFileSplit = InpFiles.Split(',');
           

            if (InpFileSplit != null && InpFileSplit.Length > 0)
            {
                // Clearing before refilling keeps the entries from doubling when the same module's
                // submenu is rebuilt. This happens right away, because every module is passed
                // through AddModuleInputFilesMenu and then ShowEditInputFilesMenu.
                item.DropDownItems.Clear();
                
                foreach (string inp in InpFileSplit)
                {
                    // Only entries whose lowercase text contains "inp", "jnp" or "sdf" anywhere
                    // become menu items. The match is on a substring, not on the extension.
                    if (inp.ToLower().Contains("inp") ||
                        inp.ToLower().Contains("jnp") || inp.ToLower().Contains("sdf"))
                    {
                        if (File.Exists(System.IO.Path.Combine(tempModel.WorkPath, inp)))
                        {
                            // The module parent item is attached only once a listed file exists in
                            // the work path. A module with none of its files on disk gets no
                            // submenu entry.
                            if (ParentMenuItem != null && !this.editInputFilesToolStripMenuItem.DropDownItems.Contains(ParentMenuItem))
                                this.editInputFilesToolStripMenuItem.DropDownItems.Add(ParentMenuItem);

                            name = String.Format("editToolStripMenuItem{0}", Path.GetFileNameWithoutExtension(inp));
                            ToolStripMenuItem menu = new System.Windows.Forms.ToolStripMenuItem();

                            menu.Name = name;
                            menu.Size = new System.Drawing.Size(178, 22);
                            menu.Tag = inp;
                            menu.Text = String.Format("Edit {0}", inp.ToUpper());
                            menu.Click += new System.EventHandler(editEFDCINPToolStripMenuItem_Click);

                            LoadIconEditInputFileMenus(menu, inp);

                            // With no module key, the file entries go directly under the top-level
                            // edit menu instead of into a module submenu.
                            if (ModuleKey == "")
                                this.editInputFilesToolStripMenuItem.DropDownItems.Add(menu);
                            else
                            {
                                item.DropDownItems.Add(menu);
                            }
                                
                        }
                    }
                }
            }
        }

        private void LoadIconEditInputFileMenus(ToolStripMenuItem item, string filename)
        {
            switch(filename.ToLower())
            {
                case "efdc.inp":
                    LoadIcon(168, item);
                    break;
                case "dxdy.inp":
                    LoadIcon(169, item);
                    break;
                case "lxly.inp":
                    LoadIcon(170, item);
                    break;
                case "cell.inp":
                    LoadIcon(171, item);
                    break;
                case "aser.inp":
                    LoadIcon(173, item);
                    break;
                case "wq3dwc.inp":
                    LoadIcon(172, item);
                    break;
                case "wq3dsd.inp":
                    LoadIcon(174, item);
                    break;
                default:
                    LoadIcon(146, item);
                    break;
            }
        }

        private void GetFormTitle()
        {
            this.Text = Act_Program.ProdName + Act_License.ForUser;
            // Only in this branch does the status text also show the license release date as
            // yyMMdd; for example, March 5, 2024 becomes "R240305".
            if (Act_License.PMCBypass)
            {
                tslLicenseInfo.Text = String.Format("EE {0} {1} - R{2}",
                    Act_Program.ProdVersion, m_lic.LicenseTitle(), m_lic.ReleaseDate.ToString("yyMMdd"));
            }
            else
                tslLicenseInfo.Text = String.Format("EE {0} {1}", Act_Program.ProdVersion,
                    m_lic.LicenseTitle());
        }

        public void ShowProgress(bool value)
        {
            this.toolStripProgressBar1.Visible = value;
            // DoEvents lets the progress bar's visibility change paint right away while the caller
            // keeps the UI thread busy.
            Application.DoEvents();
        }

        public void ChangeUnitSystem(UnitConversion.UnitSystem unit_system)
        {
            // Setting the same unit system again does nothing, so the views are not converted
            // twice.
            if (m_unit == unit_system) return;

            m_unit = unit_system;

            if (m_manager != null)
            {
                m_manager.ChangeUnitSystem(unit_system);
            }

            foreach (Form child in this.MdiChildren)
            {
                // Model control forms do not take part in unit changes, time stepping or redraws.
                if (child is frmModelControl) continue;

                if (child is frmView2D)
                    (child as frmView2D).ChangeUnitSystem(unit_system);
                else if (child is frmView3D)
                    (child as frmView3D).ChangeUnitSystem(unit_system);
                else if (child is frmPlotCalibTS)
                    (child as frmPlotCalibTS).ChangeUnitSystem(unit_system);
                else if (child is frmPlotLP)
                    (child as frmPlotLP).ChangeUnitSystem(unit_system);
                else if (child is frmPlotVP)
                    (child as frmPlotVP).ChangeUnitSystem(unit_system);
                else if (child is frmPlot2DVView)
                    (child as frmPlot2DVView).ChangeUnitSystem(unit_system);
                else if (child is frmPlotTS)
                    (child as frmPlotTS).ChangeUnitSystem(unit_system);
            }
        }

        public void ChangeTimeOptions(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (model == null)
            {
                return;
            }

            DateTime time = this.timeControl1.Value;
            // This writes elapsed days since the model base date to six decimals. For example, 36
            // hours after DateBase prints "Time: 1.500000".
            Console.WriteLine("Time: {0:F6}", time.Subtract(model.Timing.DateBase).TotalDays);

            foreach (Form child in this.MdiChildren)
            {
                if (child is frmModelControl) continue;

                // The 2D and 3D views receive the whole time array, while the profile and 2DV
                // plots receive only the single selected time. Calibration time-series plots are
                // left untouched.
                if (child is frmView2D)
                    (child as frmView2D).UpdateTimeControl(timeControl1.TimeArray);
                else if (child is frmView3D)
                    (child as frmView3D).UpdateTimeControl(timeControl1.TimeArray);
                else if (child is frmPlotCalibTS)
                    continue;
                else if (child is frmPlotLP)
                    (child as frmPlotLP).OnChangeTime(time);
                else if (child is frmPlotVP)
                    (child as frmPlotVP).OnChangeTime(time);
                else if (child is frmPlot2DVView)
                    (child as frmPlot2DVView).OnChangeTime(time);
                else { continue; }
            }
            
        }

        public void timeControl1_TimeSelelectedLayer(object sender, EventArgs e)
        {
            // The wave-solution times are captured once from the manager's time array. They are
            // cloned so that later SetTimes calls on the shared array cannot overwrite this copy.
            if (this.m_TimesWS == null)  //record original times for WS quantity.
            {
                if (m_manager == null || m_manager.TimeArray == null || m_manager.TimeArray.Times == null)
                    return;
                m_TimesWS = (DateTime[])m_manager.TimeArray.Times.Clone();
            }

            // A wave-solution time array always gets the recorded times back and skips the
            // per-layer lookup below.
            if (timeControl1.TimeArray.IsTimeWS)
            {
                timeControl1.TimeArray.SetTimes(m_TimesWS);
                return;
            }

            if (this.ActiveMdiChild is frmView2D)
            {
                double[] times = null;
                Model model = (Model)m_manager.ActiveModel;
                object layer = ( this.ActiveMdiChild as frmView2D ).SelectedLayer;
                if (layer == null) return;

                if (layer is EFDC_Layer)
                {
                    times = model.GetTimes((layer as EFDC_Layer).Parameter.ID, false, diag, (layer as EFDC_Layer).ClassOption);
                }

                // If the selected layer is not an EFDC_Layer, times stays null and is still handed
                // to SetTimes.
                timeControl1.TimeArray.SetTimes(times, model.Timing.DateBase);
            }
            else if (this.ActiveMdiChild is frmView3D)
            {
                double[] times = null;
                Model model = (Model)m_manager.ActiveModel;
                object layer = (this.ActiveMdiChild as frmView3D).SelectedLayer;
                if (layer == null) return;

                if (layer is EFDC_Layer)
                {
                    times = model.GetTimes(((layer as EFDC_Layer).Parameter.ID), false, diag, (layer as EFDC_Layer).ClassOption);
                }

                timeControl1.TimeArray.SetTimes(times, model.Timing.DateBase);
            }
        }

        public void timeControl1_TimeScroll(object sender, EventArgs e)
        {
            DateTime time = this.timeControl1.Value; 
            // Repeated scroll events at the same time are ignored, so views are not reloaded for a
            // value they already show.
            if (this.m_lasttime == time) return;

            m_lasttime = time;

            UpdateTime(time);

            foreach (Form child in this.MdiChildren)
            {
                if (child is frmView2D)
                    ((frmView2D)child).ControlsIC();
            }
        }

        public void SetTime(DateTime timevalue)
        {
            timeControl1.SetTime(timevalue);
            // The last time is recorded here so that the next scroll event to this time is treated
            // as a repeat and skipped.
            m_lasttime = timevalue;
        }

        public void OnGoTime(System.Object sender, EventArgs e)
        {
            if (sender is DateTime)
            {
                DateTime gototime = (DateTime)sender;
                // Only a DateTime passed as the sender moves the time control; any other sender is
                // ignored.
                timeControl1.SetTime(gototime);
            }
        }

        public void UpdateTimeControl(TimeArray timeArray)
        {
            timeControl1.UpdateTimeArray(timeArray);
        }

        public void ToggleJulianDates(bool isJulian)
        {
            foreach (Form form in this.MdiChildren)
            {
                if (form is frmView2D)
                    (form as frmView2D).ToggleJulianDates(isJulian);
                else if (form is frmView3D)
                    (form as frmView3D).ToggleJulianDates(isJulian);
                else if (form is EVRALIX.frmPlotEEChart)
                    (form as EVRALIX.frmPlotEEChart).ToggleJulianDates(isJulian);
            }
        }

        public void UpdateTime(DateTime time)
        {
            // The escape flag is reset first so that an escape from an earlier load does not stop
            // this update. Pressing escape mid-loop leaves the remaining views at their old time.
            Utilities.isEscape = false;
            foreach (Form form in this.MdiChildren)
            {
                if (Utilities.AskToESC("Loading Data")||Utilities.isEscape)
                {
                    break;
                }
                if (form is frmModelControl) continue;

                if (form is frmView2D)
                {
                    (form as frmView2D).UpdateTime(true, time, timeControl1.Play);
                    (form as frmView2D).ControlsIC(m_manager.TimeIndex, null);
                }
                else if (form is frmView3D)
                    (form as frmView3D).UpdateTime(true, time, timeControl1.Play);
                else if (form is frmPlotLP)
                    (form as frmPlotLP).UpdateTime(true, time, false, this.diag);
                else if (form is frmPlotVP)
                    (form as frmPlotVP).UpdateTime(true, time, false);
                else if (form is frmPlot2DVView)
                    (form as frmPlot2DVView).UpdateTime(true, time, false, null);
            }

        }

        public void UpdatePlots(object sender, EventArgs e)
        {
            foreach (Form child in this.MdiChildren)
            {
                if (child is frmModelControl) continue;

                if (child is frmView2D)
                    (child as frmView2D).ReDraw();
                else if (child is frmView3D)
                    (child as frmView3D).ReDraw(false);
                else if (child is frmPlotCalibTS)
                    (child as frmPlotCalibTS).Redraw();
                else if (child is frmPlotLP)
                    (child as frmPlotLP).Redraw();
                else if (child is frmPlotVP)
                    (child as frmPlotVP).Redraw();
                else if(child is frmPlot2DVView)
                    (child as frmPlot2DVView).Redraw();
                else if (child is EVRALIX.frmPlotTS)
                    (child as EVRALIX.frmPlotTS).Redraw();
            }
        }


        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frm_Main_Resize(object sender, EventArgs e)
        {
            if (Settings.DockModelAndLogForms)
            {
                // The model form is re-anchored at the top-left only when it exists. The log form
                // is assumed to exist whenever docking is on.
                if (modelForm != null)
                {
                    modelForm.Location = new Point(0, 0);
                    modelForm.Position = modelForm.Location;
                    modelForm.ShowForm();
                }
                // The log window is pinned to the bottom-left of the client area and kept topLog
                // pixels above the bottom edge.
                frmLogs.Location = new Point(this.ClientRectangle.Left, this.ClientRectangle.Height - frmLogs.Height - topLog);
                frmLogs.Position = frmLogs.Location;
            }
        }

        private void frm_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // During a Windows shutdown the confirmation, the timer stops and the model disposal
            // are all skipped so the session can end without a prompt.
            if (e.CloseReason != CloseReason.WindowsShutDown)
            {
                DialogResult dResult = DialogService.Show("Are you sure you want to exit EFDC+ Explorer?", 
                                                         this.Text, MessageBoxButtons.YesNo);
                if (dResult == DialogResult.No)
                {
                    // A "No" answer cancels the close before anything is stopped or disposed, so
                    // the application keeps running unchanged.
                    e.Cancel = true;
                    return;
                }

                if (timer1.Enabled)
                    timer1.Stop();
                if(isAutoCalib)
                {
                    timerAutoGen.Stop();
                    isAutoCalib = false;
                }

                // The models are disposed only after the user has confirmed the exit.
                for(int i = 0; i < m_manager.Models.Count; i++)
                {
                    m_manager.Models[i].Dispose();
                }
            }
        }

        private void frm_Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Settings are saved after the form has closed, which includes closes caused by a
            // Windows shutdown.
            SaveEESettings();
        }

        private void CloseForms(EVRALIX.EFDC.Model model, bool keepModelControl = false)
        {
            foreach (Form child in this.MdiChildren)
            {
                // With keepModelControl set, the model's control form stays open and only the
                // views and plots of that model are closed.
                if (!keepModelControl)
                {
                    // Only forms bound to the given model are closed; forms of other models stay
                    // open.
                    if (child is frmModelControl && model == ((frmModelControl)child).Model)
                    {
                        ((frmModelControl)child).Close();
                        child.Dispose();
                    }
                }
                if (child is frmView2D && model == ((frmView2D)child).Model)
                {
                    ((frmView2D)child).CloseModel(model);
                }
                if (child is frmView3D && model == ((frmView3D)child).Model)
                {
                    ((frmView3D)child).CloseModel(model);
                }
                if (child is frmCellMap && model == ((frmCellMap)child).Model)
                {
                    ((frmCellMap)child).CloseModel(model);
                }
                if (child is EVRALIX.frmPlotEEChart && model == ((EVRALIX.frmPlotEEChart)child).Model)
                {
                    ((EVRALIX.frmPlotEEChart)child).Close();
                }
                if (child is EVRALIX.frmPlotCalibVP && model == ((EVRALIX.frmPlotCalibVP)child).Model)
                {
                    ((EVRALIX.frmPlotCalibVP)child).Close();
                }
            }
        }

        public void UpdateActiveModelInfo()
        {
            EVRALIX.EFDC.Model oModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (oModel != null)
            {
                // The active cell count is taken with argument 1.
                this.txtActiveCells.TextBox.Text = oModel.Grid.NumberOfActiveCells(1).ToString();
                this.txtActiveKC.TextBox.Text = oModel.Grid.KC.ToString();
                this.txtActiveKB.TextBox.Text = oModel.KB.ToString();
                this.txtActiveFrom.TextBox.Text = oModel.Timing.TBEGIN.ToString();
                this.txtActiveTo.TextBox.Text = oModel.Timing.TEND.ToString();

                UpdateModelWorkPath(oModel.WorkPath);
            }
        }

        public void SetActiveModel(EVRALIX.EFDC.Model model)
        {
            // The current time is read before the switch because SetTimeArray replaces the
            // control's times. It is then restored so the new active model opens at the same
            // moment when that time exists.
            DateTime curTime = this.timeControl1.Value;
            m_manager.SetActiveModel(model, this.timeControl1);
            this.timeControl1.SetTimeArray(model, this.m_manager.TimeArray, -1);
            this.timeControl1.SetTime(curTime);
        }

        public void ShowActiveModel(bool isSet = true)
        {
            EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (model != null)
            {
                // With isSet false, only the display is refreshed. The time control and the model
                // form are not reset.
                if (isSet)
                {
                  SetActiveModel(model);
                }

                this.cbxActiveModel.SelectedItem = model;
                UpdateActiveModelInfo();
                btnCloseActiveModel.Enabled = true;

                if (isSet)
                {
                    ShowModelForm((EVRALIX.EFDC.Model)m_manager.ActiveModel);
                }

                DemoVersionChecking(model, false);
            }
            else
            {
                this.cbxActiveModel.SelectedItem = model;
                this.txtActiveCells.TextBox.Text = String.Empty;
                this.txtActiveKC.TextBox.Text = String.Empty;
                this.txtActiveKB.TextBox.Text = String.Empty;
                this.txtActiveFrom.TextBox.Text = String.Empty;
                this.txtActiveTo.TextBox.Text = String.Empty;
                this.txtActiveFolder.TextBox.Text = String.Empty;
                btnCloseActiveModel.Enabled = false;
            }
        }
    }
}
