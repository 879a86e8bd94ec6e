/*
 * Event handlers for the Tecplot export form that keep its layer, time, ice, output-file and
 * overlay controls in step with the user's choices. The layer-option handler shows the layer
 * spinner or the shared depth/elevation/thickness text box, depending on the selected group and
 * the option value. The time handlers turn day offsets into calendar dates from the model's base
 * date. The output path comes from a save dialog, and switching between binary and ASCII format
 * rewrites a non-empty path with a default name for the plot type. Overlay files are read into
 * m_polygons, which is rebound to the line list box after each add or delete.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    public partial class frmTecplot : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shows at most one value control for the chosen layer option. Options or groups not
        /// matched below leave the label, spinner and text box all hidden.
        /// </summary>
        private void cbxLayerOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            Group selectedGroup = this.GetSelectedGroup();

            // All three controls are hidden first, so a control from a previously chosen option
            // never stays visible next to the new one.
            this.nudLayer.Visible = false;
            this.lblLayer.Visible = false;
            this.txtFixedDepth.Visible = false;

            switch (selectedGroup)
            {
                case Group.SedimentBed:
                    // The pattern check skips the block when SelectedValue is null or of another
                    // type, so the cast below cannot throw.
                    if (this.cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption selectedOption = (BedOption)this.cbxLayerOpt.SelectedValue;

                        if (selectedOption == BedOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (selectedOption == BedOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            // txtFixedDepth holds depth, elevation and thickness values alike;
                            // only the label text tells the user which one is meant.
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (selectedOption == BedOption.MassThickness || selectedOption == BedOption.FractionThickness)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    break;
                case Group.Hydrodynamics:
                case Group.Velocities:
                case Group.WaterColumn:
                case Group.Thermal:
                case Group.WaterQuality:
                case Group.Toxics:
                case Group.EFDCArrays:
                    // Water-column groups accept either option type; bed options are handled
                    // exactly as in the SedimentBed case.
                    if (this.cbxLayerOpt.SelectedValue is WCOption)
                    {
                        WCOption selectedOption = (WCOption)this.cbxLayerOpt.SelectedValue;

                        if (selectedOption == WCOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (selectedOption == WCOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (selectedOption == WCOption.FixedElevation)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Elevation (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }
                    else if (this.cbxLayerOpt.SelectedValue is BedOption)
                    {
                        BedOption selectedOption = (BedOption)this.cbxLayerOpt.SelectedValue;

                        if (selectedOption == BedOption.SpecificLayer)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Layer:";
                            nudLayer.Visible = true;
                        }
                        else if (selectedOption == BedOption.FixedDepth)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Depth (m):";
                            txtFixedDepth.Visible = true;
                        }
                        else if (selectedOption == BedOption.MassThickness || selectedOption == BedOption.FractionThickness)
                        {
                            lblLayer.Visible = true;
                            lblLayer.Text = "Thickness (m):";
                            txtFixedDepth.Visible = true;
                        }
                    }

                    break;
            }
        }

        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            // Start time is a day offset from the model's DateBase. For example, 1.5 shows the
            // date 36 hours after the base. Non-numeric text, or a model without timing, leaves
            // the date box unchanged.
            if (double.TryParse(this.tbxTimeStart.Text, out double time))
            {
                if (this.m_model?.Timing != null)
                {
                    this.tbxStartDate.Text = this.m_model.Timing.DateBase.AddDays(time).ToString(StringConstants.FormatDateTime);
                }
            }
        }

        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            // Same conversion as the start time, applied to the stop date box.
            if (double.TryParse(this.tbxTimeStop.Text, out double time))
            {
                if (this.m_model?.Timing != null)
                {
                    this.tbxStopDate.Text = this.m_model.Timing.DateBase.AddDays(time).ToString(StringConstants.FormatDateTime);
                }
            }
        }

        private void SetHelpTag()
        {
            // Picks one of two help topic tags depending on isVPPlot; it is set just before each
            // help request so the current plot kind decides the topic.
            this.Tag = isVPPlot ? "246579942" : "222986288";
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: managed components are released only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void frmExtractTS_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this); 
        }

        private void frmExtractTS_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            SetHelpTag();
            CommonLib.ShowHelp(this);
            // Marking the request handled stops WinForms from passing the same F1 request on to
            // parent controls.
            hlpevent.Handled = true;
        }

        private void chkTotalClasses_CheckedChanged(object sender, EventArgs e)
        {
            // When the total across classes is chosen, the single-class selector is disabled
            // because it does not apply.
            this.cbxClass.Enabled = !chkTotalClasses.Checked;
        }

        private bool InclueIceInWS()
        {
            bool includeIce = false;
            // Because && binds tighter than ||, this reads as (ice on and vertical-profile plot)
            // or (not a vertical-profile plot and the parameter is water elevation or depth). In
            // the second case the checkbox counts even when IsIceOn is false; in every other case
            // ice is excluded.
            if (m_model?.IsIceOn == true && isVPPlot || (!this.isVPPlot && (this.m_par?.ID == Parameters.WaterElevation || this.m_par?.ID == Parameters.WaterDepth)))
            {
                includeIce = chkIncludeIce.Checked;
            }
            return includeIce;
        }

        /// <summary>
        /// Loads the layer's UseIce setting into the checkbox under the same condition as above;
        /// otherwise the checkbox keeps its current state. The layer must be non-null whenever the
        /// condition holds.
        /// </summary>
        private void InclueIceInWS(EFDC_Layer layer)
        {
            if (m_model?.IsIceOn == true && this.isVPPlot || (!this.isVPPlot && (this.m_par?.ID == Parameters.WaterElevation || this.m_par?.ID == Parameters.WaterDepth)))
            {
                this.chkIncludeIce.Checked = layer.UseIce;
            }
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            this.txtFileName.Text = this.GetFileName("Tecplot Files (*.plt;*.szplt)|*.plt;*.szplt|All Files (*.*)|*.*");
        }

        /// <summary>
        /// Keeps the folder of a non-empty path and replaces the file name with a default for the
        /// plot type and format. For example, "out\run.plt" with binary chosen and plot type index
        /// 1 becomes "out\2D_export.szplt". A missing folder is created first, and an empty path is
        /// left untouched.
        /// </summary>
        private void GetFileName()
        {
            if (!string.IsNullOrEmpty(this.txtFileName.Text))
            {
                string folder = Path.GetDirectoryName(this.txtFileName.Text);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                string ext = this.rdBinaryFormat.Checked ? "szplt" : "plt";
                string defaultName = (this.cbxPlotType.SelectedIndex == 0) 
                    ? "3D_export." + ext 
                    : "2D_export." + ext;
                this.txtFileName.Text = Path.Combine(folder ?? string.Empty, defaultName);
            }
        }
        private string GetFileName(string filter)
        {
            // This value is returned unchanged when the dialog is cancelled or an error occurs.
            string result = this.txtFileName.Text?.Trim() ?? string.Empty;

            try
            {
                // Normalize initial directory: may be file path or folder
                string initialDirectory = null;
                // Path.GetDirectoryName can throw on malformed text, so a bad path only drops the
                // directory hint instead of aborting the dialog.
                try
                {
                    var dirFromText = !string.IsNullOrEmpty(result) ? Path.GetDirectoryName(result) : null;
                    if (!string.IsNullOrEmpty(dirFromText) && Directory.Exists(dirFromText))
                    {
                        initialDirectory = dirFromText;
                    }
                }
                catch
                {
                    // ignore invalid path
                }

                // Fallback order for the starting folder is the model's analysis path, then the
                // saved working folder.
                if (initialDirectory == null)
                {
                    if (!string.IsNullOrEmpty(this.m_model?.AnalysisPath) && Directory.Exists(this.m_model.AnalysisPath))
                    {
                        initialDirectory = this.m_model.AnalysisPath;
                    }
                    else
                    {
                        initialDirectory = FolderSettings.GetWorkingFolder();
                    }
                }

                // Determine extension and default filename
                string ext = this.rdBinaryFormat.Checked ? "szplt" : "plt";
                // An existing file name is offered again; otherwise the default name for the plot
                // type and format is used.
                string fileName = !string.IsNullOrEmpty(result)
                    ? Path.GetFileName(result)
                    : (this.cbxPlotType.SelectedIndex == 0 ? "3D_export." + ext : "2D_export." + ext);

                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Title = "Export Tecplot File";
                    sfd.Filter = string.IsNullOrEmpty(filter)
                        ? "Tecplot Files (*.plt;*.szplt)|*.plt;*.szplt|All Files (*.*)|*.*"
                        : filter;
                    // FilterIndex is 1-based, so this selects the first filter entry.
                    sfd.FilterIndex = 1;
                    sfd.InitialDirectory = initialDirectory;
                    sfd.FileName = fileName;
                    sfd.AddExtension = true;
                    sfd.DefaultExt = "." + ext;
                    sfd.OverwritePrompt = true;

                    if (sfd.ShowDialog(this) == DialogResult.OK)
                    {
                        string selected = sfd.FileName;
                        string selectedDir = Path.GetDirectoryName(selected);
                        if (!string.IsNullOrEmpty(selectedDir) && !Directory.Exists(selectedDir))
                        {
                            Directory.CreateDirectory(selectedDir);
                        }
                        // Remembers the chosen folder as the working folder for later file
                        // dialogs.
                        FolderSettings.SetWorkingFolder(selectedDir ?? FolderSettings.GetWorkingFolder());

                        // Forces the extension of the selected format onto the name. For example,
                        // "data.txt" becomes "data.txt.plt", and with binary chosen "run.plt"
                        // becomes "run.plt.szplt".
                        if (!selected.EndsWith("." + ext, StringComparison.OrdinalIgnoreCase))
                        {
                            selected = selected + "." + ext;
                        }

                        return selected;
                    }
                }
            }
            catch (Exception ex)
            {
                // After the error message, control falls through and returns the original path
                // text.
                DialogService.Show("Failed to select file: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }

        private void cbxPlotType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Groups are rebound for the new plot type; plot type index 0 also hides the layer
            // group.
            this.BindGroups();

            if (this.cbxPlotType.SelectedIndex == 0)
            {
                if (this.grpLayer.Visible)
                {
                    this.grpLayer.Visible = false;
                }
            }
        }

        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                // Several overlay files may be chosen at once. Each is read into its own
                // OverlayLayer and appended to m_polygons, so earlier overlays are kept.
                using (OpenFileDialog dlg = new OpenFileDialog
                {
                    Title = "Open Polygon File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    FilterIndex = 1,
                    Multiselect = true,
                    InitialDirectory = FolderSettings.GetWorkingFolder()
                })
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        foreach (string file in dlg.FileNames)
                        {
                            EVRALIX.Common.ViewLayers.OverlayLayer overlay = new EVRALIX.Common.ViewLayers.OverlayLayer();
                            overlay.ReadFromFile(file, true);
                            this.m_polygons.Add(overlay);
                        }
                        // Resetting DataSource to null before assigning the same list instance
                        // makes the list box re-read the items, including those just added.
                        this.lstLine.DataSource = null; //clear datasource
                        this.lstLine.DataSource = this.m_polygons;

                        // The working folder is taken from the first selected file.
                        var folder = Path.GetDirectoryName(dlg.FileNames.FirstOrDefault());
                        FolderSettings.SetWorkingFolder(folder ?? FolderSettings.GetWorkingFolder());
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            // Removing from the end of the selection backwards keeps the remaining selected
            // indices pointing at the same items, since the collection lists them in ascending
            // order.
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int selectedIndex = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(selectedIndex);
            }

            // Rebinding the same list instance refreshes the displayed items after the removals.
            this.lstLine.DataSource = null; //clear datasource
            this.lstLine.DataSource = this.m_polygons;
            this.lstLine.Refresh();
        }

        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers apply one rule: the polygon group is enabled only while regions
            // are selected.
            this.grpPolys.Enabled = rdbRegions.Checked;
        }

        private void rdbRegions_CheckedChanged(object sender, EventArgs e)
        {
            this.grpPolys.Enabled = rdbRegions.Checked;
        }

        private void frmTecplot_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void rdBinaryFormat_CheckedChanged(object sender, EventArgs e)
        {
            // A format change rewrites the path so its extension matches the newly chosen format.
            GetFileName();
        }

        private void rdAsciiFormat_CheckedChanged(object sender, EventArgs e)
        {
            GetFileName();
        }
    }
}
