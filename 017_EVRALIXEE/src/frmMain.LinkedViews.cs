/*
 * These handlers on the main MDI form open dialogs and child windows for the active EFDC model:
 * flux tools, harmonic export, boundary-condition downloads, reopening recent models, jumping to a
 * time, and loading 2DV slice and vertical profile layouts. The form also coordinates linked 2D
 * views. A frmView2D asks it for linked peers that pass CanShareViewWith, and the form forwards a
 * viewport box or a cell selection to each of them, never back to the sender. The layout loaders
 * save timeControl1.Index before building a plot window and write it back afterwards.
 */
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

		private void btnFluxTool_Click(object sender, EventArgs e)
		{
			// The button does nothing unless the active model is an EFDC model; the cursor is
			// reset once the modal dialog closes.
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
		private void mnuDownloadHarmonics_Click(object sender, EventArgs e)
        {
			var model = m_manager.ActiveModel as EFDC.Model;
			// The same list instance goes to the dialog and to the export, so whatever stations it
			// holds after the dialog closes are what gets written.
			var stationsList = new List<EVRALIX.TideStation>();

			frmGetHarmonics frm = new frmGetHarmonics(model, stationsList) { };
			Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				try
                {
					SaveFileDialog saveHarmonics = new SaveFileDialog();
					saveHarmonics.Filter = "Harmonic data|*.*|All files|*.*";
					// The save dialog starts in the model's analysis folder, or in the last
					// working folder when no model is active; the chosen folder is stored as the
					// new working folder.
					if (ActiveModel != null) { saveHarmonics.InitialDirectory = ActiveModel.AnalysisPath; }
					else { saveHarmonics.InitialDirectory = FolderSettings.GetWorkingFolder(""); }
					if (saveHarmonics.ShowDialog(this) == DialogResult.OK)
					{
						TidalAnalysis.ExportTideStationsToFile(model.JsonInputData.VersionId.EemsVersion, stationsList, saveHarmonics.FileName);
						FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveHarmonics.FileName));
					}
				}
                catch (Exception ex)
                {
					// Any failure during export is shown to the user rather than propagated.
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
					// After a successful download, the model's control window rebuilds its menu.
					var modelFrm = (frmModelControl)model.Form;
					if (modelFrm != null)
					{
						modelFrm.UpdateMenu();
					}
				}
			}
        }

		#endregion
		#region Recent Models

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
				UpdateRecentModels();
				return false;
			}

			// Unlike a missing folder, a folder that exists but lacks input stays in the recent
			// list.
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
			// The menu item's text is the model folder; it is checked first, then resolved to a
			// model file that must also hold valid input.
			if (!CheckRecentModel(mi.Text))
				return;

			string modelFile = ResolveFolderPath(mi.Text);
			if (String.IsNullOrEmpty(modelFile) || !HasValidInput(modelFile))
				return;

			// A model that is already open gets its output rescanned instead of being loaded a
			// second time.
			var mdlInstance = m_manager.FindModel(modelFile);
			if (mdlInstance != null)
			{
				RescanOutput(mdlInstance);
				return;
			}

			UpdateModelWorkPath(modelFile);
			// A fresh model instance is built with the licence release date, and the work path is
			// updated before loading.
			LoadModel(new EFDC.Model(m_lic.ReleaseDate), modelFile, false);
		}

		#endregion
		#region Model Settings Menu Events
		/// <summary>
		/// Every MDI child except the sender is notified. 2D and 3D views refresh the layers for
		/// `par` only when bound to this model, cell maps redraw whatever model they show, and the
		/// model's control window then refreshes its info.
		/// </summary>
		public void RefreshParameterData(object sender, EFDC.Model model, EVRALIX.Common.Enums.Parameters par)
		{
			if (model == null) return;

			foreach (Form childForm in MdiChildren)
			{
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
			if (model.Form is frmModelControl frmCtrl)
				frmCtrl.RefreshInfo();
		}

		#endregion
		#region Time Settings Menu Events

		// The linked 2D view windows other than `window`.
		private IEnumerable<frmView2D> LinkedWindowsOtherThan(frmView2D window)
        {
			foreach (Form mdiChild in this.MdiChildren)
            {
				// Disposed or unlinked windows are skipped; the iterator is lazy, so MdiChildren
				// is read only when the caller enumerates.
				if (mdiChild is frmView2D peer && peer != window && !peer.IsDisposed && peer.IsViewLinked)
					yield return peer;
			}
		}

		// The subset the shared viewport can apply an incoming box to (see frmView2D.CanShareViewWith).
		private IEnumerable<frmView2D> LinkedViewPeers(frmView2D window)
		{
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
			// The null-conditional yields null when no peer qualifies.
			return LinkedViewPeers(window).FirstOrDefault()?.LinkedViewBox;
		}

		public void ShareLinkedView(frmView2D source, EVRALIX.Bounds box)
        {
			// The box is applied to each peer that can share the view; the source is excluded by
			// LinkedWindowsOtherThan.
			foreach (var peer in LinkedViewPeers(source))
				peer.ApplyLinkedView(box);
		}

		public void ShareLinkedSelection(frmView2D source, IReadOnlyList<EVRALIX.EFDC.Cell> cells)
        {
			// Same peer set as ShareLinkedView, but it passes the selected cells instead of a view
			// box.
			foreach (var peer in LinkedViewPeers(source))
				peer.ApplyLinkedSelection(cells);
		}

		public void OnGotoTime_Click(object sender, System.EventArgs e)
		{
			// The sender carries the target time rather than a control. A float counts days after
			// the model's base date, so 1.5 gives the base date plus 36 hours; a DateTime is used
			// as is. Any other sender is ignored.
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
			// Setting the time frame reuses the frames button handler.
			btnFrames_Click(sender, e);
		}

		#endregion
		#region Window Menu Events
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
			// The current time step is captured here and restored after event setup and again
			// after the window is shown.
			int ti = timeControl1.Index;
			frmPlot2DVView frm = new frmPlot2DVView(this, model, Manager);

			SetEvent2DV(frm, sender, e);

			timeControl1.Index = ti;
			EFDCChart chart = frm.EFDC_Chart;
			// The dialog starts from the previously used profiles and may replace them while
			// loading the layout.
			chart.Profiles = GetProfiles(model, VSProfiles, true);
			LoadLayoutDialog ld = new LoadLayoutDialog(frm, model, frm.LayoutFilter);
			Utilities.SetControlCenter(this, ld);
			if (ld.ShowDialog(this) == DialogResult.OK)
			{
				// Loading fails when there are no profiles or the first has no cells. VSProfiles
				// is still updated with the failed result, and the message explains the cause.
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
						// Dry cells in the view use the model's wetting and drying depth.
						frm.HDRYView = (float)model.HydroModule.ControlData.WettingDrying.DryDepth;
						frm.showLPOpt = false;
						FolderSettings.SetPlotWorkingFolderByGroup(model.Hash, (int)LayoutType.View2DV, LayoutSettings.LayoutSettingsFile);
						// When a layout file is recorded but does not exist yet, the window's
						// layout folder defaults to that file's folder.
						if (!string.IsNullOrEmpty(LayoutSettings.LayoutSettingsFile) && !LayoutSettings.FileExists)
						{
							frm.LayoutFilePath = Path.GetDirectoryName(LayoutSettings.LayoutSettingsFile);
						}
						SetChildForm(frm);
						frm.Show();
						timeControl1.Index = ti;
						frm.Activate();
						this.Cursor = Cursors.Default;
					}
				}
			}
			else
				frm.Close();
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
			// Unlike the 2DV loader, this dialog is asked to load the profile cells itself.
			LoadLayoutDialog ld = new LoadLayoutDialog(frm, model, frm.LayoutFilter) {LoadProfileCells = true };

			Utilities.SetControlCenter(this, ld);
			if (ld.ShowDialog(this) == DialogResult.OK)
			{
				// For a layout file that does not exist yet, its folder becomes the layout path
				// and also fills any unset data or image export path.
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

			// The time index is restored whether the dialog was accepted or cancelled.
			timeControl1.Index = ti;
		}

		#endregion

		#endregion
	}
}
