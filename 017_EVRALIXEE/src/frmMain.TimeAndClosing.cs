/*
 * Builds the edit-input-files menu from stored settings, pushes unit, time and redraw changes out
 * to the open MDI child windows, and handles shutdown and the closing of one model's windows. Each
 * broadcast method walks MdiChildren, skips the model-control window and dispatches on the
 * concrete form type, so a new child type has to be added to each chain separately. The menu
 * builder lists only files found in the active model's WorkPath. On exit the user confirms, the
 * heartbeat and timers stop and every loaded model is disposed, and settings are saved only once
 * the form has actually closed.
 */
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

        /// <summary>
        /// The clicked item's Tag holds the module key, which is also the settings key whose value
        /// is a comma-separated list of file names; the submenu is rebuilt from that list on every
        /// click.
        /// </summary>
        private void editEFDCModuleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String moduleKey = Convert.ToString((sender as ToolStripMenuItem).Tag);
            String InputFiles = CommonLib.GetSetting(moduleKey, "");
            ShowEditInputFilesMenu(InputFiles, moduleKey);
        }

        /// <summary>
        /// The new parent item is not added to the menu here; ShowEditInputFilesMenu attaches it
        /// only when at least one listed file exists on disk, so a module whose files are all
        /// missing never shows up.
        /// </summary>
        private void AddModuleInputFilesMenu(String Value, string MenuKey)
        {
            ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();
            item.Name = String.Format("editToolStripMenuModuleItem{0}", MenuKey);
            item.Size = new System.Drawing.Size(178, 22);
            item.Tag = MenuKey;
            item.Text = MenuKey;

            LoadIcon(110, item);

            ShowEditInputFilesMenu(Value, MenuKey, item);
        }

        /// <summary>
        /// With an empty ModuleKey the entries go straight under the top-level Edit Input Files
        /// menu; otherwise they go under the top-level item whose Tag equals the key. Nothing is
        /// built when no model is active.
        /// </summary>
        private void ShowEditInputFilesMenu(string InpFiles, String ModuleKey = "", ToolStripMenuItem ParentMenuItem = null)
        {

            EVRALIX.EFDC.Model tempModel = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (tempModel == null)
            {
                return;
            }
            
            String name = "";
            ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();

            // Finds the existing top-level entry tagged with ModuleKey; if none matches, the fresh
            // item created above is the one cleared and filled below.
            foreach (ToolStripMenuItem i in this.editInputFilesToolStripMenuItem.DropDownItems)
            {
                if (i.Tag != null && i.Tag.ToString() == ModuleKey)
                {
                    item = i;
                    break;
                }
            }

            // The list is split on commas, and the spaces written around each entry in the
            // setting are trimmed.
            string[] InpFileSplit = Array.ConvertAll(InpFiles.Split(','), s => s.Trim());
           

            // String.Split always returns at least one element, so an empty setting reaches the
            // loop as a single empty entry, and the name test below rejects it.
            if (InpFileSplit != null && InpFileSplit.Length > 0)
            {
                // Clearing first keeps repeated clicks from stacking duplicate entries under the
                // module item.
                item.DropDownItems.Clear();
                
                foreach (string inp in InpFileSplit)
                {
                    // This is a case-insensitive substring test anywhere in the name, not an
                    // extension check: "model.inp.bak" and "sdfdata.txt" both pass.
                    if (inp.ToLower().Contains("inp") ||
                        inp.ToLower().Contains("jnp") || inp.ToLower().Contains("sdf"))
                    {
                        // Relative names are resolved against the active model's WorkPath, and a
                        // listed file that is not on disk produces no entry.
                        if (File.Exists(System.IO.Path.Combine(tempModel.WorkPath, inp)))
                        {
                            // The parent item is attached lazily, and the Contains guard adds it
                            // only once even when several files qualify.
                            if (ParentMenuItem != null && !this.editInputFilesToolStripMenuItem.DropDownItems.Contains(ParentMenuItem))
                                this.editInputFilesToolStripMenuItem.DropDownItems.Add(ParentMenuItem);

                            // For example, "efdc.inp" gives the name editToolStripMenuItemefdc and
                            // the text "Edit EFDC.INP", while the Tag keeps the name as listed,
                            // extension included.
                            name = String.Format("editToolStripMenuItem{0}", Path.GetFileNameWithoutExtension(inp));
                            ToolStripMenuItem menu = new System.Windows.Forms.ToolStripMenuItem();

                            menu.Name = name;
                            menu.Size = new System.Drawing.Size(178, 22);
                            menu.Tag = inp;
                            menu.Text = String.Format("Edit {0}", inp.ToUpper());
                            menu.Click += new System.EventHandler(editEFDCINPToolStripMenuItem_Click);

                            LoadIconEditInputFileMenus(menu, inp);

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

        /// <summary>
        /// The early return skips all the work when the unit system is unchanged. The manager is
        /// converted first, and then each open view and plot of a listed type is told; windows of
        /// other types are left alone.
        /// </summary>
        public void ChangeUnitSystem(EVRALIX.Common.UnitConversion.UnitSystem unit_system)
        {
            if (m_unit == unit_system) return;

            m_unit = unit_system;

            if (m_manager != null)
            {
                m_manager.ChangeUnitSystem(unit_system);
            }

            foreach (Form child in this.MdiChildren)
            {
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

        /// <summary>
        /// The console line prints days since the model's base date to six decimals, so noon two
        /// days after DateBase prints 2.500000. The 2D and 3D views receive the control's whole
        /// time array, the profile, vertical and 2D-vertical plots receive only the selected time,
        /// and calibration and other windows are skipped.
        /// </summary>
        public void ChangeTimeOptions(object sender, EventArgs e)
        {
            EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (model == null)
            {
                return;
            }

            DateTime time = this.timeControl1.Value;
            Console.WriteLine("Time: {0:F6}", time.Subtract(model.Timing.DateBase).TotalDays);

            foreach (Form child in this.MdiChildren)
            {
                if (child is frmModelControl) continue;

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

        /// <summary>
        /// m_lasttime records only times set through this method; OnGoTime moves the control
        /// without updating it.
        /// </summary>
        public void SetTime(DateTime timevalue)
        {
            timeControl1.SetTime(timevalue);
            m_lasttime = timevalue;
        }

        /// <summary>
        /// The target time arrives boxed as the sender itself, and any other sender is ignored.
        /// </summary>
        public void OnGoTime(System.Object sender, EventArgs e)
        {
            if (sender is DateTime)
            {
                DateTime gototime = (DateTime)sender;
                timeControl1.SetTime(gototime);
            }
        }

        /// <summary>
        /// The escape flag is reset first so an earlier cancel does not stop this pass. The check
        /// runs before each window, so a cancel partway through leaves the remaining windows at
        /// their old time. 2D views also refresh through ControlsIC with the manager's current time
        /// index. Only the 2D and 3D views follow the play state; the plots are passed false.
        /// </summary>
        public void UpdateTime(DateTime time)
        {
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

        /// <summary>
        /// Redraws every known view and plot type in place, without changing their time or units.
        /// </summary>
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

        private void frm_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            // During a Windows shutdown the confirmation, the heartbeat and timer stops and the
            // model disposal are all skipped so the session can end without a prompt.
            if (e.CloseReason != CloseReason.WindowsShutDown)
            {
                // Without a licence the close is the licence check's refusal and is not asked. An
                // exit made from the check's own dialogs is left to frm_Main_Load, which ends the
                // program right after the check (Mono loses the quit of a main window closed from a
                // dialog's message loop).
                if (!PelriRio.LicInfo.IsActivated && m_licChecking && e.CloseReason == CloseReason.ApplicationExitCall)
                {
                    e.Cancel = true;
                    return;
                }
                // Without activation the exit counts as confirmed and no prompt is shown.
                DialogResult dResult = !PelriRio.LicInfo.IsActivated ? DialogResult.Yes : DialogService.Show("Are you sure you want to exit EFDC+ Explorer?", 
                                                         this.Text, MessageBoxButtons.YesNo);
                if (dResult == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                // Confirmed: Work Logs and the model-control windows cancel their own close (they
                // only hide), which must not keep the main window open.
                e.Cancel = false;

                m_lic?.StopHeartbeatService();
                if (timer1.Enabled)
                    timer1.Stop();
                if(isAutoCalib)
                {
                    timerAutoGen.Stop();
                    isAutoCalib = false;
                }

                // Every loaded model is disposed, not only the active one, and this happens before
                // FormClosed saves the settings.
                for(int i = 0; i < m_manager.Models.Count; i++)
                {
                    ((Model)m_manager.Models[i]).Dispose();
                }
            }
        }

        /// <summary>
        /// This runs only when the close was not cancelled, so a declined exit saves nothing. It
        /// also runs on a Windows shutdown, when model disposal was skipped.
        /// </summary>
        private void frm_Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveEESettings();
        }

        /// <summary>
        /// Acts only on children bound to this exact model instance. Model-control windows are
        /// closed and disposed unless keepModelControl is set, the 2D, 3D and cell-map windows are
        /// detached through CloseModel instead of being closed, and chart and calibration-profile
        /// windows are closed. MdiChildren returns an array, so closing children inside the loop
        /// does not disturb the iteration.
        /// </summary>
        private void CloseForms(EVRALIX.EFDC.Model model, bool keepModelControl = false)
        {
            foreach (Form child in this.MdiChildren)
            {
                if (!keepModelControl)
                {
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

        /// <summary>
        /// With isSet false only the toolbar is refreshed for the current model; with true the
        /// model is also made active and its form is shown. With no active model the selection and
        /// info boxes are cleared and the close button is disabled.
        /// </summary>
        public void ShowActiveModel(bool isSet = true)
        {
            EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (model != null)
            {
                if (isSet)
                {
                  SetActiveModel(model);
                }

                this.cbxActiveModel.SelectedItem = model;
                UpdateActiveModelInfo();
                btnCloseActiveModel.Enabled = true;

                if (isSet)
                {
                    // The model is read again from the manager here, after SetActiveModel, rather
                    // than reusing the local variable.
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
