/*
 * Handles the map list's context menu, the help events, the coordinate settings and the saving and
 * loading of grid parameters. The export handlers collect every Polyline3D held by the
 * OverlayLayer items in lstMap into one new OverlayLayer and write it to a file, using the
 * coordinate system built from UtmZone. Zone and geographic-coordinate changes push their values
 * into m_grd_imp and m_view2d, then recompute the extent and redraw. Saving first calls the
 * Get*GridParameters methods and then writes each grid object that exists. Loading writes the
 * stored values back into the text boxes as plain strings.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX {
    public partial class frm_GridGen : System.Windows.Forms.Form {

        /// <summary>
        /// Builds a temporary layer from every list item that is an OverlayLayer. Other list items,
        /// and objects inside a layer that are not Polyline3D, are skipped. Each layer's Objects is
        /// read through a cast to List&lt;object&gt;.
        /// </summary>
        private void MapExportAllToolStripMenuItem_Click(object sender, EventArgs e) {
            OverlayLayer overlay = new();
            foreach (object obj in lstMap.Items) {
                if (obj is OverlayLayer ol) {
                    foreach (object pl in (List<object>)ol.Objects) {
                        if (pl is Polyline3D line) {
                            overlay.Add(line);
                        }
                    }
                }
            }
            // When no polylines were found, nothing is shown: no dialog opens and no message
            // appears.
            if (overlay.Count > 0) {
                string path = string.Empty;
                try {
                    SaveFileDialog save = new();
                    save.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                    if (save.ShowDialog(this) == DialogResult.OK) {
                        path = save.FileName;
                        // The coordinate system comes from the current UtmZone field, so the
                        // exported file follows whatever zone was last entered or accepted.
                        ProjNet.CoordinateSystems.CoordinateSystem coordSys = Cartography.GetCoordSys(UtmZone, false);
                        // The success message appears only when ExportToFile returns true. A false
                        // result closes silently.
                        bool done = overlay.ExportToFile(path, coordSys);
                        if (done) {
                            DialogService.Show("All lines have been exported successfully to\n" + path);
                        }
                    }
                } catch (System.Exception ex) {
                    // Exceptions raised by the save dialog, the coordinate system lookup or the
                    // export are caught here and shown as an error box.
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Works the same as exporting all lines, but reads only lstMap.SelectedItems, so
        /// unselected layers are left out.
        /// </summary>
        private void MapExportSelectedToolStripMenuItem_Click(object sender, EventArgs e) {
            OverlayLayer overlay = new();
            foreach (object obj in lstMap.SelectedItems) {
                if (obj is OverlayLayer ol) {
                    foreach (object pl in (List<object>)ol.Objects) {
                        if (pl is Polyline3D line) {
                            overlay.Add(line);
                        }
                    }
                }
            }
            if (overlay.Count > 0) {
                string path = string.Empty;
                try {
                    SaveFileDialog save = new();
                    save.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                    if (save.ShowDialog(this) == DialogResult.OK) {
                        path = save.FileName;
                        ProjNet.CoordinateSystems.CoordinateSystem coordSys = Cartography.GetCoordSys(UtmZone, false);
                        bool done = overlay.ExportToFile(path, coordSys);
                        if (done) {
                            DialogService.Show("Selected lines have been exported successfully to\n" + path);
                        }
                    }
                } catch (System.Exception ex) {
                    DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void MapRemovedSelectedToolStripMenuItem_Click(object sender, EventArgs e) {
            // Runs from the last selected index down to the first. Removing a higher index leaves
            // the lower indices unchanged. For example, with items 1 and 3 selected, item 3 is
            // removed first and item 1 is still at index 1. Going forward, removing item 1 first
            // would shift item 3 down to index 2.
            for (int i = lstMap.SelectedIndices.Count - 1; i >= 0; i--) {
                lstMap.Items.RemoveAt(lstMap.SelectedIndices[i]);
            }
            // Redraws so that removed layers stop appearing in the view.
            ReDraw();
        }

        private void MapClearAllToolStripMenuItem_Click(object sender, EventArgs e) {
            // Removes every item, working from the end of the list.
            for (int i = lstMap.Items.Count - 1; i >= 0; i--) {
                lstMap.Items.RemoveAt(i);
            }
            ReDraw();
        }
        /// <summary>
        /// Only a right click opens the menu, and the click does not change the selection. Each
        /// item's Enabled state is set from the current list just before the menu is shown.
        /// </summary>
        private void lstMap_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                var lst = (ListBox)sender;
                int itemsCount = lst.Items.Count;
                // A SelectedIndex of 0 or more means at least one item is selected, which is all
                // the selection-based commands need.
                MapToggleSelectedOnOffToolStripMenuItem.Enabled = lst.SelectedIndex >= 0;
                MapExportSelectedToolStripMenuItem.Enabled = lst.SelectedIndex >= 0;
                // Export All needs more than one item, while Clear All needs only one. With a
                // single layer in the list, Export All is disabled but Clear All stays enabled.
                MapExportAllToolStripMenuItem.Enabled = itemsCount > 1;
                MapRemovedSelectedToolStripMenuItem.Enabled = lst.SelectedIndex >= 0;
                MapClearAllToolStripMenuItem.Enabled = itemsCount > 0;
                MapContextMenuStrip.Show(lst, e.Location);
            }
        }

        private void frm_GridGen_HelpButtonClicked(object sender, CancelEventArgs e) {
            CommonLib.ShowHelp(this);
        }

        private void frm_GridGen_HelpRequested(object sender, HelpEventArgs hlpevent) {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from passing on to parent controls
            // after help has been shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Acts only when the text parses as an integer. Non-numeric or partial input leaves the
        /// previous zone and every dependent setting unchanged.
        /// </summary>
        private void txtZone_TextChanged(object sender, EventArgs e) {
            int val = 0;
            if (int.TryParse(txtZone.Text, out val)) {
                // A zone of 0 disables the geographic-coordinate checkbox but does not clear its
                // checked state.
                chkGeoCoords.Enabled = val != 0;
                UtmZone = val;
                m_grd_imp.UTMZone = val;
                m_view2d.UTMZone = val;
                // A positive zone forces ISWGS84 to 0. A negative zone leaves ISWGS84 as it was.
                // For example, "33" sets zone 33 and ISWGS84 0, while "-33" sets zone -33 and
                // keeps the earlier flag.
                if (val > 0) { 
                    m_grd_imp.ISWGS84 = 0; 
                }
                ComputeExtent();
                ReDraw();
            }
        }

        private void chkGeoCoords_CheckedChanged(object sender, EventArgs e) {
            // The import grid stores the flag as an integer, 1 when checked and 0 otherwise, while
            // the view stores a bool.
            m_grd_imp.ISWGS84 = chkGeoCoords.Checked ? 1 : 0;
            m_view2d.isGeoCoordinate = chkGeoCoords.Checked;
            // The extent is recomputed before the redraw, so the view uses bounds that match the
            // new coordinate mode.
            ComputeExtent();
            ReDraw();
        }

        private void btnDefine_Click(object sender, EventArgs e) {
            // The dialog starts from the current coordinate system, zone and type, so cancelling
            // it leaves all three untouched.
            frmProjection frm = new frmProjection(CoordSys, UtmZone, CoordSysType);
            frm.StartPosition = FormStartPosition.CenterParent;
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK) {
                // New settings are accepted only when the import grid's bounds are valid
                // coordinates under the chosen system and zone.
                if (Cartography.IsCoordinatesValid(m_grd_imp.Bounds.Min.X, m_grd_imp.Bounds.Min.Y, 
                                                   m_grd_imp.Bounds.Max.X, m_grd_imp.Bounds.Max.Y, frm.CoordSys, frm.UtmZone)) {
                    CoordSys = frm.CoordSys;
                    CoordSysType = frm.Type;
                    UtmZone = frm.UtmZone;
                }
                else {
                    DialogService.Show("Grid coordinate system does not match with projection setting!", "Error projection setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After a rejected choice, the import grid's own coordinate system is also
                    // checked. If the bounds are not valid there either, the form falls back to no
                    // coordinate system and type 3.
                    if (!Cartography.IsCoordinatesValid(m_grd_imp.Bounds.Min.X, m_grd_imp.Bounds.Min.Y, m_grd_imp.Bounds.Max.X, m_grd_imp.Bounds.Max.Y, m_grd_imp.CoordSys, m_grd_imp.UTMZone)) {
                        CoordSys = null;
                        CoordSysType = 3;
                        SetCoordSys(CoordSys);
                    }
                }
                // Runs after either branch, so the displayed text always matches the values that
                // were kept or reset.
                txbUtmZone.Text = Cartography.GetCoordSysType(CoordSysType, UtmZone, CoordSys); 
            }
            // Runs even when the dialog is cancelled. Import stays disabled while CoordSys is
            // null, including right after the fallback above.
            btnImportGrids.Enabled = rdbImportGrid.Checked && CoordSys != null;
        }

        /// <summary>Saves the grid settings to file</summary>
        /// <param name="filePath">The file path.</param>
        public void SaveGridSettings(string filePath) {
            // Writes grid types under General with the codes 2 for expanding, 1 for polar and 0
            // otherwise. LoadGridSettings maps the same codes back.
            using (IniFile configFile = new(filePath)) {
                string section = "General";
                if (rdbExpanding.Checked) {
                    configFile.WriteInteger(section, "Type", 2);
                }
                else if (rdbPolar.Checked) {
                    configFile.WriteInteger(section, "Type", 1);
                }
                else {
                    configFile.WriteInteger(section, "Type", 0);
                }
                configFile.WriteInteger(section, "UTMZone", UtmZone);
                // Each grid section is written only when its grid object exists, so a file may
                // hold any mix of the three sections.
                if (m_grd_rec != null) {
                    // Called before m_grd_rec is read, so the written values are the ones present
                    // after this call.
                    GetUniformGridParameters();
                    // A missing corner is replaced by the origin, so it is saved as 0,0 rather
                    // than failing on a null reference.
                    if (m_grd_rec.LL == null)
                        m_grd_rec.LL = new Point3D(0, 0, 0);
                    if (m_grd_rec.UR == null)
                        m_grd_rec.UR = new Point3D(0, 0, 0);
                    section = "UniformGrid";
                    configFile.WriteDouble(section, "LL.X", m_grd_rec.LL.X);
                    configFile.WriteDouble(section, "LL.Y", m_grd_rec.LL.Y);
                    configFile.WriteDouble(section, "UR.X", m_grd_rec.UR.X);
                    configFile.WriteDouble(section, "UR.Y", m_grd_rec.UR.Y);
                    configFile.WriteInteger(section, "NX", m_grd_rec.NX);
                    configFile.WriteInteger(section, "NY", m_grd_rec.NY);
                    configFile.WriteDouble(section, "DX", m_grd_rec.DX);
                    configFile.WriteDouble(section, "DY", m_grd_rec.DY);
                    configFile.WriteDouble(section, "Rotation", m_grd_rec.Rotation);
                }
                if (m_grd_pol != null) {
                    GetPolarGridParameters();
                    section = "RadialGrid";
                    // The centre is stored under FP keys, R1 and R2 as RMin and RMax, and A1 and
                    // A2 as AMin and AMax. The keys must match those read in LoadGridSettings.
                    configFile.WriteDouble(section, "FP.X", m_grd_pol.Center.X);
                    configFile.WriteDouble(section, "FP.Y", m_grd_pol.Center.Y);
                    configFile.WriteDouble(section, "RMin", m_grd_pol.R1);
                    configFile.WriteDouble(section, "RMax", m_grd_pol.R2);
                    configFile.WriteDouble(section, "AMin", m_grd_pol.A1);
                    configFile.WriteDouble(section, "AMax", m_grd_pol.A2);
                    configFile.WriteDouble(section, "AInc", m_grd_pol.dA);
                    configFile.WriteDouble(section, "Aspect", m_grd_pol.Aspect);
                    // NX and NY are integers but are written as doubles under PNA and PNR.
                    configFile.WriteDouble(section, "PNA", (double)m_grd_pol.NX);
                    configFile.WriteDouble(section, "PNR", (double)m_grd_pol.NY);
                }
                if (m_grd_ext != null) {
                    GetExpandingGridParameters();
                    // The expanding grid is stored under the TelescopingGrid section name, which
                    // LoadGridSettings reads back.
                    section = "TelescopingGrid";
                    configFile.WriteDouble(section, "LL.X", m_grd_ext.LL.X);
                    configFile.WriteDouble(section, "LL.Y", m_grd_ext.LL.Y);
                    configFile.WriteDouble(section, "UR.X", m_grd_ext.UR.X);
                    configFile.WriteDouble(section, "UR.Y", m_grd_ext.UR.Y);
                    configFile.WriteDouble(section, "FP.X", m_grd_ext.Center.X);
                    configFile.WriteDouble(section, "FP.Y", m_grd_ext.Center.Y);
                    configFile.WriteInteger(section, "NX", m_grd_ext.NX);
                    configFile.WriteInteger(section, "NY", m_grd_ext.NY);
                    configFile.WriteDouble(section, "DxMin", m_grd_ext.MinDX);
                    configFile.WriteDouble(section, "DxMax", m_grd_ext.MaxDX);
                    configFile.WriteDouble(section, "DxFac", m_grd_ext.FactorX);
                    configFile.WriteDouble(section, "DyMin", m_grd_ext.MinDY);
                    configFile.WriteDouble(section, "DyMax", m_grd_ext.MaxDY);
                    configFile.WriteDouble(section, "DyFac", m_grd_ext.FactorY);
                    configFile.WriteDouble(section, "Rotation", m_grd_ext.Rotation);
                }
            }
        }

        /// <summary>
        /// Any exception from the dialog or from writing the file is shown as an error box instead
        /// of propagating.
        /// </summary>
        private void btnSaveParam_Click(object sender, EventArgs e) {
            try {
                SaveFileDialog save = new();
                save.Filter = "Grid Settings|*.gridsettings|All Files (*.*)|*.*";
                if (save.ShowDialog(this) == DialogResult.OK) {
                    SaveGridSettings(save.FileName);
                }
            }
            catch (System.Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Loads the grid parameters from file</summary>
        /// <param name="filePath">The file path.</param>
        public void LoadGridSettings(string filePath) {
            using (IniFile configFile = new(filePath)) {
                string section = "General";
                // A missing Type key defaults to 0, so old or partial files load as a uniform
                // grid.
                int type = configFile.ReadInteger(section, "Type", 0);
                if (type == 2) {
                    // All three radio buttons are set explicitly in every branch, so exactly one
                    // ends up checked.
                    rdbPolar.Checked = false;
                    rdbUniform.Checked = false;
                    rdbExpanding.Checked = true;
                }
                else if (type == 1) {
                    rdbUniform.Checked = false;
                    rdbExpanding.Checked = false;
                    rdbPolar.Checked = true;
                }
                else {
                    rdbPolar.Checked = false;
                    rdbExpanding.Checked = false;
                    rdbUniform.Checked = true;
                }
                // Assigning a different text raises txtZone_TextChanged, which applies the zone,
                // recomputes the extent and redraws.
                txtZone.Text = configFile.ReadString(section, "UTMZone", "0");
                // Values are copied as raw strings, with "0" for any missing key, and nothing is
                // parsed or validated here. This method does not update m_grd_rec, m_grd_pol or
                // m_grd_ext directly.
                section = "UniformGrid";
                txtUX1.Text = configFile.ReadString(section, "LL.X", "0");
                txtUY1.Text = configFile.ReadString(section, "LL.Y", "0");
                txtUX2.Text = configFile.ReadString(section, "UR.X", "0");
                txtUY2.Text = configFile.ReadString(section, "UR.Y", "0");
                txtUNX.Text = configFile.ReadString(section, "NX", "0");
                txtUNY.Text = configFile.ReadString(section, "NY", "0");
                txtUDX.Text = configFile.ReadString(section, "DX", "0");
                txtUDY.Text = configFile.ReadString(section, "DY", "0");
                txtURA.Text = configFile.ReadString(section, "Rotation", "0");
                section = "RadialGrid";
                txtPX0.Text = configFile.ReadString(section, "FP.X", "0");
                txtPY0.Text = configFile.ReadString(section, "FP.Y", "0");
                txtPMinR.Text = configFile.ReadString(section, "RMin", "0");
                txtPMaxR.Text = configFile.ReadString(section, "RMax", "0");
                txtPSA.Text = configFile.ReadString(section, "AMin", "0");
                txtPEA.Text = configFile.ReadString(section, "AMax", "0");
                txtPDA.Text = configFile.ReadString(section, "AInc", "0");
                txtPAR.Text = configFile.ReadString(section, "Aspect", "0");
                // PNA and PNR were saved as doubles, so the grid-count boxes receive whatever text
                // WriteDouble produced for them.
                txtPNA.Text = configFile.ReadString(section, "PNA", "0");
                txtPNR.Text = configFile.ReadString(section, "PNR", "0");
                section = "TelescopingGrid";
                txtEX1.Text = configFile.ReadString(section, "LL.X", "0");
                txtEY1.Text = configFile.ReadString(section, "LL.Y", "0");
                txtEX2.Text = configFile.ReadString(section, "UR.X", "0");
                txtEY2.Text = configFile.ReadString(section, "UR.Y", "0");
                txtEX0.Text = configFile.ReadString(section, "FP.X", "0");
                txtEY0.Text = configFile.ReadString(section, "FP.Y", "0");
                txtENX.Text = configFile.ReadString(section, "NX", "0");
                txtENY.Text = configFile.ReadString(section, "NY", "0");
                txtEMinDX.Text = configFile.ReadString(section, "DxMin", "0");
                txtEMaxDX.Text = configFile.ReadString(section, "DxMax", "0");
                txtEXG.Text = configFile.ReadString(section, "DxFac", "0");
                txtEMinDY.Text = configFile.ReadString(section, "DyMin", "0");
                txtEMaxDY.Text = configFile.ReadString(section, "DyMax", "0");
                txtEYG.Text = configFile.ReadString(section, "DyFac", "0");
                txtERA.Text = configFile.ReadString(section, "Rotation", "0");
            }
        }

        /// <summary>
        /// Any exception from the dialog or from reading the file is shown as an error box.
        /// </summary>
        private void btnLoadParam_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog load = new();
                load.Filter = "Grid Settings|*.gridsettings|All Files (*.*)|*.*";
                if (load.ShowDialog(this) == DialogResult.OK) {
                    LoadGridSettings(load.FileName);
                }
            }
            catch (System.Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not during
            // finalization, while the base class is always called.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
