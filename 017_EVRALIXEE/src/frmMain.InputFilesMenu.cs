/*
 * Rebuilds the main form's "edit input files" dropdown for the model selected in the active-model
 * box, and handles time-control events, progress display, docking of the model and log forms, and
 * the active-model summary boxes. UpdateEditInputFilesMenu clears the dropdown and refills it in a
 * fixed order: the required files, then the optional files found in the model work path, then the
 * "Others" item, then per-module entries when a setting allows them, and last a separator and the
 * settings item. Each file item is built by CreateEditInputFileMenuItem, which stores the file
 * name in Tag, wires the shared click handler and picks an icon by name. The time handlers share
 * the cached m_TimesWS array and the m_lasttime value between calls. SetActiveModel keeps the
 * displayed time across a model switch by picking the nearest index in the new time array.
 */
#region Usings
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using static EVRALIX.EFDC.Parameter.WaterQuality.WqParamHelpers;
using EFDCModule = EVRALIX.EFDC.Constants.Enums.EFDCModule;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
#endregion

#pragma warning disable IDE1006 // Naming Styles

namespace EVRALIX.EE
{
    /// <summary>
    /// Main Form Object.
    /// </summary>    
    public partial class frmMain : Form
    {
        /// <summary>
        /// The dropdown is cleared first so repeated calls do not stack duplicate entries. With no
        /// model selected it stays empty: not even the separator or the settings item is added.
        /// </summary>
        public void UpdateEditInputFilesMenu()
        {
            this.editInputFilesToolStripMenuItem.DropDownItems.Clear();
            string Key = "";
            string Value = "";

            if (this.cbxActiveModel.ComboBox.SelectedItem != null)
            {
                Model m = (Model)this.cbxActiveModel.ComboBox.SelectedItem;
                // A ProjEEVer of 13 or more lists efdcplus.jnp as the main control file, and
                // anything lower lists efdc.inp. For example, version 12 gives "efdc.inp".
                string temp = (m.ProjEEVer >= 13 ? "efdcplus.jnp" : "efdc.inp");
                string[] defaultInputFiles = new string[] { temp, "decomp.jnp", "dxdy.inp", "lxly.inp", "cell.inp", "sgzlayer.inp" };
                // These four are only listed when the file exists in the model's work path. The
                // six above are listed whether or not they exist.
                string[] defaultOptionalInputFiles = new string[] { "qser.inp", "pser.inp", "aser.inp", "wser.inp" };

                // Add default EFDC.INP, CELL.INP, DXDY.INP, etc. files menu items
                AddDefaultInputFileMenuItems(m, defaultInputFiles, defaultOptionalInputFiles);

                // Add "Others..." menu item
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(this.editOtherINPToolStripMenuItem);

                // Check if user enabled the show custom input files setting
                Value = CommonLib.GetSetting("ShowCustomInputFileSetting", "");
                // The module entries appear only when the stored setting is exactly "1". A missing
                // setting returns the default "", so nothing is added. Each enabled module repeats
                // the same pattern: its enum description is the settings key, and the key with its
                // stored value goes to AddModuleInputFilesMenu and then to ShowEditInputFilesMenu.
                // The blocks run in this fixed order.
                if (Value == "1")
                {
                    if (m.IsSalinityOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.Salinity);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsTemperatureOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.Temperature);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.TracerModule.Enabled)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.Dye);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsSedimentOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.SedimentTransportEFDC);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    // If the SedZLJ model is enabled add the SEDZLJ menu item
                    if (m.SedimentModule != null && m.SedimentModule.IsSedZLJ)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.SedimentTransportSEDZLJ);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    
                    if (m.ChemFate.Enabled)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.ChemicalFateAndTransport);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsWaterQualityOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.WaterQuality);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsWaveOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.Waves);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsLPTOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.LagrangianParticleTracking);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsPropWashOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.PropellerWash);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsMHKOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.MarineHydrokineticDevices);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.SFLModule.FarmEnabled)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.ShellfishFarm);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                    if (m.IsZooplanktonOn)
                    {
                        Key = EnumHelper.GetDescription(EFDCModule.Zooplankton);
                        Value = CommonLib.GetSetting(Key, "");
                        AddModuleInputFilesMenu(Value, Key);
                        ShowEditInputFilesMenu(Value, Key);
                    }
                }
                
                // Runs after all module blocks, so the separator and the settings item always end
                // the list whenever a model is selected.
                ToolStripSeparator tss = new ToolStripSeparator();
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(tss);
                this.editInputFilesToolStripMenuItem.DropDownItems.Add(this.settingShowINPEditorToolStripMenuItem);

            }
        }

        /// <summary>
        /// Required files are added unconditionally. Optional files are added only if File.Exists
        /// finds them under model.WorkPath. For example, if only qser.inp and wser.inp exist there,
        /// two optional items follow sgzlayer.inp, in array order.
        /// </summary>
        private void AddDefaultInputFileMenuItems(Model model, string[] requiredFiles, string[] optionalFiles)
        {
            // Add menu items for required files
            foreach (string fileName in requiredFiles)
            {
                editInputFilesToolStripMenuItem.DropDownItems.Add(CreateEditInputFileMenuItem(fileName));
            }

            // Add menu items for optional files that exist
            foreach (string fileName in optionalFiles)
            {
                if (System.IO.File.Exists(System.IO.Path.Combine(model.WorkPath, fileName)))
                {
                    editInputFilesToolStripMenuItem.DropDownItems.Add(CreateEditInputFileMenuItem(fileName));
                }
            }
        }

        /// <summary>
        /// The item name is built from the file name without its extension: "dxdy.inp" gives
        /// "editToolStripMenuItemdxdy" and the text "Edit DXDY.INP". Tag keeps the name exactly as
        /// passed, while Text is uppercased. Every file item, required or optional, shares the one
        /// editEFDCINPToolStripMenuItem_Click handler.
        /// </summary>
        private ToolStripMenuItem CreateEditInputFileMenuItem(string fileName)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Name = string.Format("editToolStripMenuItem{0}", Path.GetFileNameWithoutExtension(fileName));
            menuItem.Size = new System.Drawing.Size(178, 22);
            menuItem.Tag = fileName;
            menuItem.Text = string.Format("Edit {0}", fileName.ToUpper());
            menuItem.Click += editEFDCINPToolStripMenuItem_Click;

            LoadIconEditInputFileMenus(menuItem, fileName);

            return menuItem;
        }
        
        /// <summary>
        /// The match is case-insensitive because the name is lowercased first. Names without a
        /// case, such as efdcplus.jnp, decomp.jnp or qser.inp, get the generic "edit-input-file"
        /// icon. Every icon is rendered at menuStrip.ImageScalingSize so it matches the menu's
        /// scaling.
        /// </summary>
        private void LoadIconEditInputFileMenus(ToolStripMenuItem item, string filename)
        {
            switch (filename.ToLower())
            {
                case "efdc.inp":
                    item.Image = Common.Graphics.Icons.Render("efdc-logo", menuStrip.ImageScalingSize);
                    break;
                case "dxdy.inp":
                    item.Image = Common.Graphics.Icons.Render("dxdy-file", menuStrip.ImageScalingSize);
                    break;
                case "lxly.inp":
                    item.Image = Common.Graphics.Icons.Render("lxly-file", menuStrip.ImageScalingSize);
                    break;
                case "cell.inp":
                    item.Image = Common.Graphics.Icons.Render("cell-file", menuStrip.ImageScalingSize);
                    break;
                case "aser.inp":
                    item.Image = Common.Graphics.Icons.Render("aser-file", menuStrip.ImageScalingSize);
                    break;
                // WQ 
                case "wq3dwc.inp":
                    item.Image = Common.Graphics.Icons.Render("chemistry", menuStrip.ImageScalingSize);
                    break;
                case "wq3dsd.inp":
                    item.Image = Common.Graphics.Icons.Render("sediment-diagenesis", menuStrip.ImageScalingSize);
                    break;
                default:
                    item.Image = Common.Graphics.Icons.Render("edit-input-file", menuStrip.ImageScalingSize);
                    break;
            }
        }

        /// <summary>
        /// Get the form title.
        /// </summary>
        private void GetFormTitle()
        {
            // The product name and the license user string are joined directly, with no separator
            // added here.
            this.Text = Act_Program.ProdName + PelriRio.ActLicense.ForUser;
            // When PMCBypass is true, the status text also gets "R" followed by the release date
            // as two-digit year, month and day.
            if (PelriRio.ActLicense.PMCBypass == true)
            {
                tslLicenseInfo.Text = string.Format("EE {0} {1} - R{2}", Act_Program.ProdVersion, m_lic.LicenseTitle(), m_lic.ReleaseDate.ToString("yyMMdd"));
            }
            else
            {
                tslLicenseInfo.Text = string.Format("EE {0} {1}", Act_Program.ProdVersion, m_lic.LicenseTitle());
            }
        }

        public void ShowProgress(bool value)
        {
            this.toolStripProgressBar1.Visible = value;
            // DoEvents pumps pending window messages, so the change in the bar's visibility can
            // paint even if the caller then runs long work on the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// On the first usable call, m_TimesWS caches a shallow clone of the manager's time array,
        /// so later changes to that array do not alter the cache. If the manager, its TimeArray or
        /// its Times is null, the method returns without touching the control.
        /// </summary>
        public void timeControl1_TimeSelelectedLayer(object sender, EventArgs e)
        {
            if (m_TimesWS == null)
            {
                if (m_manager == null || m_manager.TimeArray == null || m_manager.TimeArray.Times == null) { return; }
                
                m_TimesWS = (DateTime[])m_manager.TimeArray.Times.Clone();
            }
            // In IsTimeWS mode the cached times are restored. Otherwise the times come from the
            // layer selected in the active 2D or 3D view; any other active child leaves the
            // control unchanged.
            if (timeControl1.TimeArray.IsTimeWS)
            {
                timeControl1.TimeArray.SetTimes(m_TimesWS);
            }
            else
            {
                // Set the Time Array based on selected 2D, 3D layer. 
                if (this.ActiveMdiChild is frmView2D)
                {
                    double[] times = null;

                    Model Model = (Model)m_manager.ActiveModel;
                    var layer = (this.ActiveMdiChild as frmView2D).SelectedLayer;

                    if (layer == null) { return; }

                    // If the selected layer is not an EFDC_Layer, times stays null and is still
                    // passed to SetTimes with the model's base date.
                    if (layer is EFDC_Layer)
                    {
                        times = Model.GetTimes((layer as EFDC_Layer).Parameter.ID, false, (layer as EFDC_Layer).ClassOption);
                    }
                    timeControl1.TimeArray.SetTimes(times, Model.JsonInputData.RunControl.Timing.BaseDate);
                }
                else if (this.ActiveMdiChild is frmView3D)
                {
                    double[] times = null;
                    Model Model = (Model)m_manager.ActiveModel;
                    var layer = (this.ActiveMdiChild as frmView3D).SelectedLayer;

                    if (layer == null) { return; }

                    if (layer is EFDC_Layer)
                    {
                        times = Model.GetTimes((layer as EFDC_Layer).Parameter.ID, false, (layer as EFDC_Layer).ClassOption);
                    }
                    timeControl1.TimeArray.SetTimes(times, Model.JsonInputData.RunControl.Timing.BaseDate);
                }
            }
        }

        /// <summary>
        /// The method returns early when the control's value equals the last handled time, so
        /// repeated events for the same time skip the update. m_lasttime is set before UpdateTime
        /// runs.
        /// </summary>
        public void timeControl1_TimeScroll(object sender, System.EventArgs e)
        {
            DateTime d = this.timeControl1.Value;
            if (m_lasttime == d) { return; }
            EFDC.Model Model = (Model)m_manager.ActiveModel;
            
            m_lasttime = d;
            this.UpdateTime(d);
            foreach (Form form in this.MdiChildren)
            {
                if (form is frmView2D)
                {
                    // Update any IC/B layers to align with 2D view display channels
                    (form as frmView2D).ControlsIC();
                }
            }
        }

        public void StepTime(int steps)
        {
            // A positive or negative step count is passed straight to the time control's Go.
            timeControl1.Go(steps);
        }

        public void UpdateTimeControl(TimeArray timeArray)
        {
            this.timeControl1.UpdateTimeArray(timeArray);
        }

        #region Other

        /// <summary>
        /// Only 2D views, 3D views and chart forms are switched; other child forms are ignored.
        /// </summary>
        public void ToggleJulianDates(bool isJulian)
        {
            foreach (Form form in this.MdiChildren)
            {
                if (form is frmView2D)
                {
                    (form as frmView2D).ToggleJulianDates(isJulian);
                }
                else if (form is frmView3D)
                {
                    (form as frmView3D).ToggleJulianDates(isJulian);
                }
                else if (form is EVRALIX.frmPlotEEChart)
                {
                    (form as EVRALIX.frmPlotEEChart).ToggleJulianDates(isJulian);
                }
            }
        }

        #endregion
        /// <summary>
        /// Docks the model control and log forms when docking is enabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frm_Main_Resize(object sender, EventArgs e)
        {
            // Docking runs on every resize, but only while the DockModelAndLogForms setting is on.
            if (EVRALIX.EFDC.Settings.DockModelAndLogForms)
            {
                if (modelForm != null)
                {
                    modelForm.Location = new System.Drawing.Point(0, 0);
                    // Position is assigned the same point as Location, so both describe the docked
                    // spot.
                    modelForm.Position = modelForm.Location;
                    modelForm.ShowForm();
                }
                // The log form sits at the left edge, with its top at client height minus its own
                // height minus topLog. For example, a height of 800, a log height of 200 and a
                // topLog of 50 give y = 550.
                this.frmLogs.Location = new System.Drawing.Point(this.ClientRectangle.Left, this.ClientRectangle.Height - this.frmLogs.Height - this.topLog);
                this.frmLogs.Position = this.frmLogs.Location;
            }
        }


        #region Model Management
        /// <summary>
        /// The cell and layer counts and the work path are refreshed only when there is an active
        /// model. The From/To range, however, covers every model in the manager that is a Model.
        /// </summary>
        public void UpdateActiveModelInfo()
        {
            Model modelactive = (Model)m_manager.ActiveModel;
            if (modelactive != null)
            {
                this.txtActiveCells.TextBox.Text = modelactive.Grid.GetCellCnt().ToString();
                this.txtActiveKC.TextBox.Text = modelactive.Grid.KC.ToString();
                this.txtActiveKB.TextBox.Text = modelactive.KB.ToString();

                UpdateModelWorkPath(modelactive.WorkPath);
            }

            //Span from the earliest model start time to the latest model end time
            double StartTime = double.MaxValue;
            // The MaxValue/MinValue sentinels mean the first model always replaces them. Models
            // spanning 0–10 and 5–20 give From 0 and To 20. If no Model is found, the sentinels
            // remain and both boxes are emptied.
            double EndTime = double.MinValue;
            foreach (var m in m_manager.Models)
            {
                var m3 = m as Model;
                if (m3 != null)
                {
                    double startTime = m3.JsonInputData.RunControl.Timing.StartTime;
                    double endTime = m3.JsonInputData.RunControl.Timing.EndTime;
                    if (startTime < StartTime)
                    {
                        StartTime = startTime;
                    } //Find the earliest model start time
                    if (endTime > EndTime)
                    {
                        EndTime = endTime;
                    } //Find the latest model end time
                }
            }
            this.txtActiveFrom.TextBox.Text = StartTime < double.MaxValue ? StartTime.ToString() : string.Empty;
            this.txtActiveTo.TextBox.Text = EndTime > double.MinValue ? EndTime.ToString() : string.Empty;
        }
        public void SetActiveModel(Model model)
        {

            // The displayed time is captured before the switch, because m_manager.SetActiveModel
            // is given the time control and may change it.
            DateTime  d = this.timeControl1.Value;

            m_manager.SetActiveModel(model, this.timeControl1);
            int nTime = 0;

            var _times = m_manager.TimeArray;
            // The scan keeps the index with the smallest absolute difference in days. The strict <
            // keeps the earliest index on a tie. For times on days 1, 2 and 3 and a captured time
            // on day 2.4, it picks index 1. With no times, nTime stays 0.
            if ((_times?.Times?.Length ?? 0) > 0)
            {
                DateTime[] times = _times.Times;
                double diff = double.MaxValue;
                for (int i = 0; i < times.Length; i++)
                {
                    double diffAbs = Math.Abs((times[i] - d).TotalDays);
                    if (diffAbs < diff)
                    {
                        diff = diffAbs;
                        nTime = i;
                    }
                }
            }
            timeControl1.SetTimeArray(model, m_manager.TimeArray, nTime);
            // After the new array is set at the nearest index, SetTime reapplies the captured
            // time.
            timeControl1.SetTime(d);
        }
        #endregion
    }
}
