using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIXChart;
using PelriRio;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PostHog;
using Sentry;

namespace EVRALIX.EE
{
	public partial class frmMain : Form
	{
        public void ShowPropeties(object sender, EventArgs e)
        {
            if (!(sender is frmPlotTS))
                return;

            EFDC.Model model = m_manager.ActiveModel as EFDC.Model;
            this.Cursor = Cursors.WaitCursor;

            frmPlot2DVView frm2DVView = sender as frmPlot2DVView;
            // iProfile counts from 1. Values below 1 fall back to the first profile, and iProfile
            // 3 selects index 2.
            var pinx = frm2DVView.EFDC_Chart.iProfile < 1 ? 0 : frm2DVView.EFDC_Chart.iProfile - 1;
            var profile = frm2DVView.EFDC_Chart.Profiles[pinx];
            var binding = profile.Binding;
            if (binding.Kind == ChartFieldKind.Raster)
                ChartProfileSettingsDialogs.ShowMaskOptions(profile, frm2DVView);
            else if (binding.Parameter.ID == EVRALIX.Common.Enums.Parameters.VELOCITY)
                ChartProfileSettingsDialogs.ShowVectorOptions(profile, frm2DVView);
            else if (binding.Parameter.ID == EVRALIX.Common.Enums.Parameters.GRID)
            {
                var gridDialog = new frmGridOptions_2DV(profile);
                Utilities.SetControlCenter(frm2DVView, gridDialog);
                if (gridDialog.ShowDialog() == DialogResult.OK)
                {
                }
            }
            else if (binding.Parameter.ID == EVRALIX.Common.Enums.Parameters.LPT_SEDIMENT)
            {
                if (ChartProfileSettingsDialogs.ShowLptOptions(profile, true, frm2DVView, out bool showGrid))
                    profile.ShowGrid = showGrid;
            }
            else
            {
                var pForm = new frm2DVViewPropeties(profile);
                bool isLptParam = binding.Parameter.Group == ParameterGroup.LPT_SEDIMENT || binding.Parameter.ID == Parameters.SEDLAYER;
                if (isLptParam)
                    pForm.SetnudSedLayer(model.KB, binding.Request.LegacyLayerOption());
                Utilities.SetControlCenter(this, pForm);
                if (pForm.ShowDialog(this) == DialogResult.OK)
                {
                    // The sediment layer picked in the dialog becomes a vertical mode in the
                    // sediment domain. The current level is kept.
                    if (isLptParam)
                        binding.Request = binding.Request with
                        {
                            Vertical = FieldData.VerticalMode.FromLegacyLayerOption(
                                pForm.GetnudSedLayer(),
                                EFDC.FieldData.VerticalDomain.Sediment,
                                binding.Request.Vertical.Level)
                        };
                    
                    // For a fixed (non-auto) ramp the current limits are applied again. The under
                    // and over colours are saved first and restored after SetOutOfRangeColors, so
                    // the user's choices survive it.
                    if (!profile.ColorRamp.IsAuto)
                    {
                        var underClr = profile.ColorRamp.UnderColor; var overClr = profile.ColorRamp.OverColor;
                        profile.ColorRamp.SetLimits(profile.ColorRamp.MinValue, profile.ColorRamp.MaxValue);
                        profile.ColorRamp.SetOutOfRangeColors();
                        profile.ColorRamp.UnderColor = underClr; profile.ColorRamp.OverColor = overClr;
                    }
                    frm2DVView.SyncContourMenu();
                }
            }
            frm2DVView.Redraw();
            frm2DVView.Activate();
            this.Cursor = Cursors.Default;
        }

        public void PlotLProfiles(object sender, System.EventArgs e)
		{
			if (!(sender is frmPlotTS))
				return;

			EFDC.Model model = m_manager.ActiveModel as EFDC.Model;
			this.Cursor = Cursors.WaitCursor;

			frmPlotLP plotProfilesWindow = sender as frmPlotLP;
			if (plotProfilesWindow.showLPOpt)
			{
				plotProfilesWindow.EFDC_Chart.Profiles = GetProfiles(model, LProfiles, false);
				var frm = new frmLProfile(model, m_manager, timeControl1.Index, plotProfilesWindow, false, plotProfilesWindow.ListCells)
				{
					Text = "Data Extraction for Longitudinal Profile",
					Drapefile = model.DrapeFile,
					LPOpt = model.LPOpt,
					IJin = model.IJin
				};
				this.Cursor = Cursors.WaitCursor;
				// Cleared before the dialog so the extraction dialog opens only once per request.
				plotProfilesWindow.showLPOpt = false;
				Utilities.SetControlCenter(this, frm);
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					// Slice settings, cells and profiles are kept only when the dialog is
					// confirmed.
					model.LPOpt = frm.LPOpt;
					model.IJin = frm.IJin;
					plotProfilesWindow.ListCells = frm.ListCells;
					LProfiles = frm.Profiles;
				}
			}
			this.Cursor = Cursors.Default;
		}

		private void btnFluxTool_Click(object sender, EventArgs e)
		{
			// Does nothing when no EFDC model is active.
			var model = m_manager.ActiveModel as EFDC.Model;
			if (model != null)
			{
				var frm = new frmFluxTools(this, model);
				Utilities.SetControlCenter(this, frm);
				frm.ShowDialog(this);
				this.Cursor = Cursors.Default;
			}
		}

		#region Menu Events

		#region Server Menu Events

		//Tide Stations
		private void mnuDownloadTides_Click(object sender, EventArgs e)
        {
			// Tide data is generated from cells selected in a 2D view, so other windows only get
			// the notice.
			if (ActiveMdiChild is frmView2D frm) 
				frm.GetHarmonicsData(sender, e);
			else
				DialogService.Show("You should bring up a 2DH View and select cells at a model boundary\n" +
					"to be able to generate a water level data series for these cells.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		private void mnuDownloadHarmonics_Click(object sender, EventArgs e)
        {
			var model = m_manager.ActiveModel as EFDC.Model;
			var stationsList = new List<EFDC.BoundaryConditions.Open.TideStation>();

			frmGetHarmonics frm = new frmGetHarmonics(model, stationsList) { };
			Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				try
                {
					SaveFileDialog saveHarmonics = new SaveFileDialog();
					saveHarmonics.Filter = "Harmonic data|*.*|All files|*.*";
					// Saving starts in the active model's analysis folder, or in the working
					// folder when no model is active.
					if (ActiveModel != null) { saveHarmonics.InitialDirectory = ActiveModel.AnalysisPath; }
					else { saveHarmonics.InitialDirectory = FolderSettings.GetWorkingFolder(""); }
					if (saveHarmonics.ShowDialog(this) == DialogResult.OK)
					{
						// Exports the same list instance that was handed to the dialog.
						TidalAnalysis.ExportTideStationsToFile(model.JsonInputData.VersionId.EemsVersion, stationsList, saveHarmonics.FileName);
						// The chosen folder becomes the working folder for later dialogs.
						FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveHarmonics.FileName));
					}
				}
                catch (Exception ex)
                {
					DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
        }
		private void mnuModelBCs_Click(object sender, EventArgs e)
        {
			EFDC.Model model = m_manager.ActiveModel as EFDC.Model;
			if (model != null)
			{
				var frm = new frmDownloadData(model);
				Utilities.SetControlCenter(this, frm);
				if (frm.ShowDialog(this) == DialogResult.OK)
                {
					var modelFrm = (frmModelControl)model.Form;
					// The model's form may be null, so the menu is updated only when it exists.
					if (modelFrm != null)
					{
						modelFrm.UpdateMenu();
					}
				}
			}
        }

		#endregion

		#region Recent Models

		private void menuStrip_ItemAdded(object sender, ToolStripItemEventArgs e)
		{
			// Items with empty text are hidden rather than shown as blank entries.
			if (e.Item.Text == "")
				e.Item.Visible = false;
		}
		public void UpdateRecentModels(string newest = "")
		{
			try
			{
				EE_Settings.AddFile(LayoutType.Proj, newest);
				var listDirs = EE_Settings.GetHistory(LayoutType.Proj);
				mnuRecentModels.DropDownItems.Clear();
				// Walks the history from its last entry to its first, so the last-stored folder
				// heads the menu. Index i - 1 keeps it zero-based.
				for (int i = listDirs.Count; i > 0; i--)
				{
					ToolStripMenuItem item = new ToolStripMenuItem(listDirs[i - 1]);
					item.Click += new System.EventHandler(menuRecentFile_Click);
					item.MouseDown += new MouseEventHandler(menuRecentFile_MouseDown);
					mnuRecentModels.DropDownItems.Add(item);
				}
				mnuRecentModels.Enabled = true;
			}
			catch (Exception ex)
			{
				// Failures are logged and reported but never shown. The menu keeps whatever it
				// held before the failure.
				LimitedLogger.Log(ex.ToString());
				SentrySdk.CaptureException(ex);
			}
		}

		// Returns true when the recent model folder still exists and holds a model input.
		// A folder that no longer exists is removed from the list of recent models.
		private bool CheckRecentModel(string folder)
		{
			if (string.IsNullOrEmpty(folder))
				return false;

			if (!Directory.Exists(folder))
			{
				DialogService.Show(this, $"The model folder no longer exists:{Environment.NewLine}{Environment.NewLine}{folder}{Environment.NewLine}{Environment.NewLine}" +
					"It has been removed from the list of recent models.", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				EE_Settings.RemoveFile(LayoutType.Proj, folder);
				// Rebuilds the menu so the removed folder disappears at once.
				UpdateRecentModels();
				return false;
			}

			if (!HasValidInput(folder))
			{
				DialogService.Show(this, $"This folder no longer holds a model:{Environment.NewLine}{Environment.NewLine}{folder}{Environment.NewLine}{Environment.NewLine}" +
					"Neither EFDC.INP nor the JSON input file was found.", EFDC.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		private void menuRecentFile_Click(object sender, EventArgs e)
		{
			var mi = (ToolStripMenuItem)sender;
			if (!CheckRecentModel(mi.Text))
				return;

			// The folder is resolved and then checked again. The resolved path, not the menu text,
			// is what gets loaded.
			string modelFile = ResolveFolderPath(mi.Text);
			if (String.IsNullOrEmpty(modelFile) || !HasValidInput(modelFile))
				return;

			// A model that is already open is rescanned rather than loaded a second time.
			var mdlInstance = m_manager.FindModel(modelFile);
			if (mdlInstance != null)
			{
				RescanOutput(mdlInstance);
				return;
			}

			UpdateModelWorkPath(modelFile);
			LoadModel(new EFDC.Model(m_lic.ReleaseDate), modelFile, false);
		}

		#endregion

		#region Model Settings Menu Events

		public void UpdateModelInput(object sender, EventArgs e)
		{
			foreach (Form childForm in MdiChildren)
			{
				var model = m_manager.ActiveModel as EFDC.Model;

				var childFormType = childForm.GetType();
				string childFormTypeName = childFormType.Name;
				if (childFormType.GetInterfaces().Contains(typeof(Interfaces.IFormInputUpdater)))
					typeof(Interfaces.IFormInputUpdater).GetMethod("UpdateModelInput")?.Invoke(childForm, new object[] { model });

				if (childFormType.GetInterfaces().Contains(typeof(Interfaces.IFormTimeUpdater)))
				{
					// Skips the child whose type name matches the sender's Name, so the form that
					// changed the timing is not updated with its own change.
					if (!(sender is Form) || (sender is Form && ((Form)sender).Name != childFormTypeName))
						typeof(Interfaces.IFormTimeUpdater).GetMethod("UpdateTimeInput")?.Invoke(childForm, new object[] { model.JsonInputData.RunControl.Timing.DateBegin, timeControl1.Play });
				}

				// Cell maps redraw on every input change, except when a cell map sent it.
				if (childForm is frmCellMap && !(sender is frmCellMap))
					(childForm as frmCellMap).Redraw();
			}
		}

		public void RefreshParameterData(object sender, EFDC.Model model, EVRALIX.Common.Enums.Parameters par)
		{
			if (model == null) return;

			foreach (Form childForm in MdiChildren)
			{
				// The sending view is skipped. The 2D and 3D views refresh only when they show
				// this same model.
				if (childForm != sender)
				{
					if (childForm is frmView2D frm2D)
					{
						if (frm2D.Model != model) continue;
						frm2D.RefreshParameterLayers(par);
					}
					else if (childForm is frmView3D frm3D)
					{
						if (frm3D.Model != model) continue;
						frm3D.RefreshParameterLayers(par);
					}
					else if (childForm is frmCellMap frmCM)
						frmCM.Redraw();
				}
			}
			// The model's control form refreshes even when it was the sender.
			if (model.Form is frmModelControl frmCtrl)
				frmCtrl.RefreshInfo();
		}

		#endregion

		#region Time Settings Menu Events

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			try
			{
				var frm = ActiveMdiChild;
				if (frm is frmModelControl ctrl)
				{
					RescanOutput(ctrl.Model);
					ctrl.ShowReport(ctrl.Model, MainMenuItems.Output);
				}
				else
					RescanOutput(ActiveModel);

				var minTimeStep = ActiveModel.Results.GetMinTimeStep();
				// The tolerance is half the smallest output step times 1440 (minutes per day). A
				// step of 1/24 gives 1440 × 1/48 = 30. When the results yield no step (NaN), it
				// falls back to 1.
				m_manager.TimeArray.Tolerance = (!double.IsNaN(minTimeStep)) ? 1440.0 * (minTimeStep / 2) : 1;

				var model = (EFDC.Model)cbxActiveModel.ComboBox.SelectedItem;
				if (model != null)
				{
					m_manager.SetActiveModel(model, timeControl1);
					ShowActiveModel();
				}
				ChangeTimeOptions(sender, e);
			}
			catch (System.Exception ex)
			{
				// Any failure during the refresh is reported and leaves the window as it is.
				SentrySdk.CaptureException(ex);
			}
		}
		//This opens frm_TimeFrame
		private void btnFrames_Click(object sender, EventArgs e)
		{
			var model = m_manager.ActiveModel as EFDC.Model;
			if (model == null) return;

			EVRALIX.Controls.TimeFrame frame = null;
			// A menu item's Tag carries an existing frame to edit. With no Tag, frame stays null.
			if (sender is ToolStripMenuItem && (sender as ToolStripMenuItem).Tag != null)
				frame = (sender as ToolStripMenuItem).Tag as EVRALIX.Controls.TimeFrame;

				var bd = model.JsonInputData.RunControl.Timing.BaseDate;
			// The current time is read before the dialog opens. Each view rebuilds its frames
			// around this time after OK.
			var curTime = timeControl1.GetTime(bd);
			var frm = this.ActiveMdiChild;
			if (frm is frmView2D)
			{
				var view2D = frm as frmView2D;
				frm_TimeFrame frmTimeFrame = new frm_TimeFrame(view2D, model, view2D.TimeFrames, frame);
				Utilities.SetControlCenter(view2D, frmTimeFrame);
				if (frmTimeFrame.ShowDialog(this) == DialogResult.OK)
					view2D.UpdateTimeFrames(true, curTime);
			}
			else if (frm is frmView3D)
			{
				var view3D = frm as frmView3D;
				frm_TimeFrame frmTimeFrame = new frm_TimeFrame(view3D, model, view3D.TimeFrames, frame);
				Utilities.SetControlCenter(view3D, frmTimeFrame);
				if (frmTimeFrame.ShowDialog(this) == DialogResult.OK)
					view3D.UpdateTimeFrames(true, curTime);
			}
			else if (frm is frmPlotLP)
			{
				var lpt = frm as frmPlotLP;
				frm_TimeFrame frmTimeFrame = new frm_TimeFrame(lpt, model, lpt.TimeFrames, frame);
				Utilities.SetControlCenter(lpt, frmTimeFrame);
				if (frmTimeFrame.ShowDialog(this) == DialogResult.OK)
					lpt.UpdateTimeFrames(true, curTime);
			}
			else if (frm is frmPlotVP)
			{
				var vp = frm as frmPlotVP;
				frm_TimeFrame frmTimeFrame = new frm_TimeFrame(vp, model, vp.TimeFrames, frame);
				Utilities.SetControlCenter(vp, frmTimeFrame);
				if (frmTimeFrame.ShowDialog(this) == DialogResult.OK)
					vp.UpdateTimeFrames(true, curTime);
			}
			else if (frm is frmPlot2DVView)
			{
				var plot2dv = frm as frmPlot2DVView;
				frm_TimeFrame frmTimeFrame = new frm_TimeFrame(plot2dv, model, plot2dv.TimeFrames, frame);
				Utilities.SetControlCenter(plot2dv, frmTimeFrame);
				if (frmTimeFrame.ShowDialog(this) == DialogResult.OK)
					plot2dv.UpdateTimeFrames(true, curTime);
			}
		}

		// The linked 2D view windows other than `window`.
		private IEnumerable<frmView2D> LinkedWindowsOtherThan(frmView2D window)
        {
			foreach (Form mdiChild in this.MdiChildren)
            {
				// Only open, linked 2D views other than the source take part.
				if (mdiChild is frmView2D peer && peer != window && !peer.IsDisposed && peer.IsViewLinked)
					yield return peer;
			}
		}

		// The subset the shared viewport can apply an incoming box to (see frmView2D.CanShareViewWith).
		private IEnumerable<frmView2D> LinkedViewPeers(frmView2D window)
		{
			// Linked peers that CanShareViewWith rejects are left out. They are reported through
			// UnlinkablePeerOf.
			return LinkedWindowsOtherThan(window).Where(window.CanShareViewWith);
		}

		// A linked window the shared viewport cannot drive, or null.
		public frmView2D UnlinkablePeerOf(frmView2D window)
        {
			return LinkedWindowsOtherThan(window).FirstOrDefault(peer => !window.CanShareViewWith(peer));
		}

		// The view box of the first peer that can share its view, or null.
		public EVRALIX.Bounds LinkedViewBoxFor(frmView2D window)
		{
			return LinkedViewPeers(window).FirstOrDefault()?.LinkedViewBox;
		}

		public void ShareLinkedView(frmView2D source, EVRALIX.Bounds box)
        {
			// Pushes the source's box to every peer that can share it. The source itself is never
			// included.
			foreach (var peer in LinkedViewPeers(source))
				peer.ApplyLinkedView(box);
		}

		public void ShareLinkedSelection(frmView2D source, IReadOnlyList<EVRALIX.EFDC.Cell> cells)
        {
			foreach (var peer in LinkedViewPeers(source))
				peer.ApplyLinkedSelection(cells);
		}

		public void OnGotoTime_Click(object sender, System.EventArgs e)
		{
			// A float sender is a day offset from BaseDate, so 1.5 gives BaseDate plus 36 hours. A
			// DateTime sender is used as it is.
			if (sender is float xVal)
			{
				var model = m_manager.ActiveModel as EFDC.Model;
				DateTime time = model.JsonInputData.RunControl.Timing.BaseDate.AddDays(xVal);
				timeControl1.SetTime(time);
				UpdateTime(time);
			}
			else if (sender is System.DateTime)
			{
				DateTime time = (DateTime)sender;
				timeControl1.SetTime(time);
				UpdateTime(time);
			}
		}

		private void OnSettingTimeFrame_Click(object sender, System.EventArgs e)
		{
			btnFrames_Click(sender, e);
		}

		#endregion

		#region Window Menu Events
		// Shows the time series window for the currently active viz window

		private void tspTSeries_Click(object sender, EventArgs e)
		{
			var window = ActiveMdiChild;
			var wnd = window as frmPlotEEChart;
			if (wnd == null)
				return;
			else if (wnd is frmPlotTS)
				wnd.GotoTimeClicked += OnGotoTime_Click;

			if (wnd.Type == ChartType.Profile_2DV)
				Properties2DV(wnd, e);
			else
				wnd.dataSeriesToolStripMenuItem_Click(sender, e);
		}
		// Explains a slice this layout cannot locate, naming the inputs it believes: which slice,
		// which polyline, which dryness threshold. Without those the failure is only guessable.
		private static string SliceLoadFailureMessage(EFDCChart chart)
		{
			if (chart.LPOpt != 0)
				return $"This layout's slice ({(chart.LPOpt == 1 ? "I" : "J")} = {chart.IJin}) covers no model cells.\n\nRedefine the slice to plot it.";
			if (string.IsNullOrWhiteSpace(chart.DrapeFile))
				return "This layout's slice follows a polyline, but the layout does not record which one.\n\nRedefine the slice to plot it.";
			if (!File.Exists(chart.DrapeFile))
				return $"The polyline this layout's slice follows was not found:\n\n{chart.DrapeFile}\n\nIt is not there, beside the layout file, or in the model folder. Restore the file or redefine the slice.";
			return $"The polyline this layout's slice follows crosses no model cells:\n\n{chart.DrapeFile}\n\nCheck that it overlies the grid, or redefine the slice.";
		}

		private void LoadLayout2DV(object sender, System.EventArgs e)
		{
			var model = this.m_manager.ActiveModel as EFDC.Model;
			if (model == null)
				return;
			// The time index is saved here and set again after the window is set up.
			int ti = timeControl1.Index;
			frmPlot2DVView frm = new frmPlot2DVView(this, model, Manager);

			SetEvent2DV(frm, sender, e);

			timeControl1.Index = ti;
			EFDCChart chart = frm.EFDC_Chart;
			// Seeds the window with the last vertical-section profiles before the layout dialog
			// fills them.
			chart.Profiles = GetProfiles(model, VSProfiles, true);
			LoadLayoutDialog ld = new LoadLayoutDialog(frm, model, frm.LayoutFilter);
			Utilities.SetControlCenter(this, ld);
			if (ld.ShowDialog(this) == DialogResult.OK)
			{
				// No profiles, or a first profile with no cells, means the slice located nothing.
				// The profiles are still stored so the next attempt starts from them.
				if (chart.Profiles.Count <= 0 || (chart.Profiles.Count > 0 && chart.Profiles[0].CellProfiles.Count <= 0))
				{
					VSProfiles = chart.Profiles;
					DialogService.Show(SliceLoadFailureMessage(chart));
				}
				else
				{
					if (chart.Profiles != null && chart.Profiles.Count > 0)
					{
						this.Cursor = Cursors.WaitCursor;
						VSProfiles = chart.Profiles;
						// The view uses the model's dry depth as its dryness threshold.
						frm.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;
						frm.showLPOpt = false;
						// Records the layout's folder as the working folder for this model's 2D
						// vertical plots.
						FolderSettings.SetPlotWorkingFolderByGroup(model.Hash, PlotGroup.Vertical_2D, LayoutSettings.LayoutSettingsFile);
						// A layout file that is named but not on disk still gives the window its
						// folder as the layout path.
						if (!string.IsNullOrEmpty(LayoutSettings.LayoutSettingsFile) && !LayoutSettings.FileExists)
						{
							frm.LayoutFilePath = Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
						}
						SetChildForm(frm);
						frm.Show();
						frm.Activate();
						this.Cursor = Cursors.Default;
					}
				}
			}
			else
				frm.Close();
		}

		private void LoadLayoutLP(object sender, System.EventArgs e)
		{
			var model = this.m_manager.ActiveModel as EFDC.Model;
			if (model == null)
				return;
			int ti = timeControl1.Index;
			frmPlotLP frm = new frmPlotLP(this, model, Manager);

			SetEventLP(frm, sender, e);
			var chart = frm.EFDC_Chart;
			frm.Text = frm.ToString();

			chart.Profiles = GetProfiles(model, LProfiles, true);
			LoadLayoutDialog ld = new LoadLayoutDialog(frm, model, frm.LayoutFilter);
			Utilities.SetControlCenter(this, ld);
			if (ld.ShowDialog(this) == DialogResult.OK)
			{
				// The window is shown before the slice check, so it stays open after the failure
				// message.
				frm.Visible = true;
				if (chart.Profiles.Count <= 0 || (chart.Profiles.Count > 0 && chart.Profiles[0].CellProfiles.Count <= 0))
				{
					LProfiles = chart.Profiles;
					DialogService.Show(SliceLoadFailureMessage(chart));
					return;
				}
				else
				{
					if (chart.Profiles != null && chart.Profiles.Count > 0)
					{
						this.Cursor = Cursors.WaitCursor;
						LProfiles = chart.Profiles;
						// PlotLProfiles handles this window's later profile requests.
						frm.OnPlotLProfiles += PlotLProfiles;
						frm.showLPOpt = false;
						this.Cursor = Cursors.Default;
					}
				}
				// With no layout file on disk, the layout, data-export and image-export paths
				// default to the layout's folder. Export paths that are already set are kept.
				if (!LayoutSettings.FileExists)
				{
					frm.LayoutFilePath = System.IO.Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
					if (frm.DataExportPath == null) frm.DataExportPath = frm.LayoutFilePath;
					if (frm.ImageExportPath == null) frm.ImageExportPath = frm.LayoutFilePath;
				}
				frm.Show();
				frm.Activate();
			}
			else
				frm.Close();

			// Restores the time index on every path except the early return after a failed slice.
			timeControl1.Index = ti;
		}

		private void LoadLayoutVP(object sender, System.EventArgs e)
		{
			var model = this.m_manager.ActiveModel as EFDC.Model;
			if (model == null)
				return;
			int ti = timeControl1.Index;
			frmPlotVP frm = new frmPlotVP(this, model, Manager);
			SetEventVP(frm, sender, e);
			var chart = frm.EFDC_Chart;
			frm.Text = frm.ToString();
			// Unlike the other layouts, vertical profiles load their cells through the dialog
			// itself.
			LoadLayoutDialog ld = new LoadLayoutDialog(frm, model, frm.LayoutFilter) {LoadProfileCells = true };

			Utilities.SetControlCenter(this, ld);
			if (ld.ShowDialog(this) == DialogResult.OK)
			{
				if (!LayoutSettings.FileExists)
				{
					frm.LayoutFilePath = System.IO.Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
					if (frm.DataExportPath == null) frm.DataExportPath = frm.LayoutFilePath;
					if (frm.ImageExportPath == null) frm.ImageExportPath = frm.LayoutFilePath;
				}
				frm.Show();
				frm.Activate();
			}
			else
				frm.Close();

			timeControl1.Index = ti;
		}

		#endregion

		#endregion
	}
}
