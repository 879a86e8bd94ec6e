/*
 * Lets the user overwrite a classed, layered grid array with a constant, with scatter data
 * interpolated using the IDW settings, or with vertical profile data, optionally limited to cells
 * inside polygons. A constructor takes the grid and a [class][cell][layer] array, and
 * PopulateArrays caches cell centres and depths, keeping the passed array as m_Z_origin and the
 * result of Utilities.CopyArray as the working m_Z. btnInterp_Click reduces the chosen class and
 * layer selection to one value per cell, hands that vector to SetValues, InterpolateXYZ or
 * InterpolateProfile, and writes the result back into m_Z. Only btnSave_Click points Results at
 * m_Z, so cancelling leaves Results as the array that was passed in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE_General;

namespace EVRALIX.EE
{
    public partial class frmInterpClass<T> : frmBase
    {
        /// <summary>
        /// Cell centre coordinates, filled by PopulateArrays in grid cell order; they are the
        /// points that SetValues and GetCells test and that InterpolateProfile evaluates.
        /// </summary>
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Working values indexed [class][cell][layer], as every read and write in btnInterp_Click
        /// and InterpolateProfile uses them; all edits go here until OK is pressed.
        /// </summary>
        protected float[][][] m_Z;
        /// <summary>
        /// Holds the array handed to the constructor, and after btnSave_Click it holds m_Z; Results
        /// returns it.
        /// </summary>
        protected float[][][] m_Z_origin;
        protected float[] m_depth;

        /// <summary>
        /// Tag of the checked Replacement, Maximum or Minimum button (0, 1 or 2); SetValues and
        /// InterpolateXYZ switch on it, and any other value makes them change nothing.
        /// </summary>
        protected int m_method;
        protected EFDC.Grid m_grid;

        /// <summary>
        /// Cell, layer and class counts that bound every loop over m_Z; m_lyrcnt is the grid layer
        /// count in two constructors and the nscm argument in the third.
        /// </summary>
        protected int m_celcnt, m_lyrcnt, m_clscnt;
        protected int m_clsId;
        /// <summary>
        /// Selects extra behaviour: 5 enables the toxic class handling and unit radio buttons, and
        /// any value other than 2 makes InterpolateProfile clamp negative results to zero.
        /// </summary>
        protected int m_type;

        /// <summary>
        /// In profile mode this holds file path strings; otherwise it holds OverlayLayer objects
        /// that line up one for one with m_files.
        /// </summary>
        protected List<Object> m_data = new List<Object>();

        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
        protected List<FileItem> m_files = new List<FileItem>();

        /// <summary>
        /// IDW settings passed to the scatter and profile interpolation; btnMore_Click lets the
        /// user edit them.
        /// </summary>
        protected int m_quads = 8;
        protected int m_neighbours = 3;
        protected double m_power = 3.0;
        /// <summary>
        /// Extra pixels added when the form width is derived from the class options group width.
        /// </summary>
        protected int gap = 16;

        public int LyrCnt
        {
            get => m_lyrcnt;
            // Keeping the spin box maximum equal to the layer count stops the user from choosing a
            // layer past the last one, since layerId is the spin value minus one.
            set
            {
                m_lyrcnt = value;
                nudLayer.Maximum = m_lyrcnt;
            }
        }

        protected List<EFDC.ToxicClass> m_Classes;
        private EFDC.ToxicModule m_toxmod;

        public frmInterpClass()
        {
            InitializeComponent();
            // Uses the running executable's icon as the form icon.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            SetToolTips();
        }

        public frmInterpClass(EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, int iGrp)
            : this()
        {
            // Counts come from the grid and the class list before PopulateArrays runs, because the
            // later loops rely on them matching the dimensions of Z.
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = grid.KC;
            m_clsId = clsId;
            m_grid = grid;
            // The caller's group number decides m_type, so a value of 5 here turns on the toxic
            // class handling even though this constructor sets no toxic module.
            m_type = iGrp;
            nudLayer.Maximum = m_lyrcnt;

            grpInterpolation.Visible = true;
            grpToxicMass.Visible = false;
            // Shrinks the form by the width of the hidden bed mass group so the dialog ends at the
            // other option groups.
            Width = groupBox1.Width - grpToxicMass.Width + gap;

            cbxClass.DataSource = list;
            // A negative class id leaves the combo box on its default selection; otherwise the
            // given class is preselected.
            if (clsId >= 0)
            {
                cbxClass.SelectedIndex = clsId;
            }

            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Toxic variant: m_type is fixed at 5 and the bed mass unit buttons are shown and
        /// initialised from the selected class.
        /// </summary>
        public frmInterpClass(EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, EFDC.ToxicModule toxmod, List<EFDC.ToxicClass> tmpclasses) : this()
        {
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = grid.KC;
            m_clsId = clsId;

            m_grid = grid;
            m_toxmod = toxmod;
            // m_Classes and m_type are set before the combo box is bound, so
            // cbxClass_SelectedIndexChanged can read them if it fires while DataSource is
            // assigned.
            m_Classes = tmpclasses;
            m_type = 5;

            cbxClass.DataSource = list;
            if (clsId >= 0)
            {
                cbxClass.SelectedIndex = clsId;
            }
            nudLayer.Maximum = m_lyrcnt;
            SetToxicsControls();
            grpInterpolation.Visible = true;
            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Sediment class variant: the layer controls are relabelled to pick sediment classes and
        /// nscm becomes the count of entries along the third index of Z, while m_type keeps its
        /// default of 0.
        /// </summary>
        public frmInterpClass(EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, EFDC.ToxicModule toxmod, List<EFDC.ToxicClass> tmpclasses, int nscm) : this()
        {
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = nscm;

            groupBox7.Text = "Sediment Classes";
            rdbAllLayer.Text = "For All Classes";
            rdbOneLayer.Text = "A Specific Classes:";

            m_clsId = clsId;

            m_grid = grid;
            m_toxmod = toxmod;
            m_Classes = tmpclasses;

            cbxClass.DataSource = list;
            if (clsId >= 0)
            {
                cbxClass.SelectedIndex = clsId;
            }
            nudLayer.Maximum = m_lyrcnt;
            grpToxicMass.Visible = false;
            Width = groupBox1.Width - grpToxicMass.Width + gap;

            grpInterpolation.Visible = true;
            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Shows the bed mass group, widens the form to fit it, and sets the unit button that
        /// matches the selected class's ITXBDUT value of 0, 1 or 2.
        /// </summary>
        private void SetToxicsControls()
        {
            grpToxicMass.Visible = true;
            Width = groupBox1.Width + gap;
            // The radio buttons keep their designer defaults unless the selected index is above
            // zero and inside the item count.
            if (cbxClass.Items.Count > 0 && cbxClass.SelectedIndex > 0 && cbxClass.SelectedIndex < cbxClass.Items.Count)
            {
                EFDC.ToxicClass tmpclass = m_Classes[cbxClass.SelectedIndex];
                if (tmpclass.ITXBDUT == 0) rdbUnitVolume.Checked = true;
                if (tmpclass.ITXBDUT == 1) rdbMassToxSed.Checked = true;
                if (tmpclass.ITXBDUT == 2) rdbUnitArea.Checked = true;
            }
        }

        public float[][][] Results => m_Z_origin;

        /// <summary>
        /// Null grid or data leaves m_Z null, and btnInterp_Click then returns without doing
        /// anything.
        /// </summary>
        public void PopulateArrays(EFDC.Grid grid, float[][][] Z)
        {
            if (grid == null || Z == null)
            {
                return;
            }

            m_X = new double[grid.LC];
            m_Y = new double[grid.LC];
            m_depth = new float[grid.LC];
            m_Z_origin = Z;

            // Centres and depths are read through the zero-based Cells list, so index c here is
            // the same c used in m_Z[class][c][layer].
            for (int c = 0; c < grid.LC; c++)
            {
                m_X[c] = grid.Cells[c].Xc;
                m_Y[c] = grid.Cells[c].Yc;
                m_depth[c] = grid.Cells[c].Depth;
            }

            m_Z = Utilities.CopyArray(Z);
        }

        /// <summary>
        /// The polygon file group is usable only when the edit is limited to cells inside polygons.
        /// </summary>
        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            groupBox5.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Profile mode forces "For All Layers" and locks the other layer choices, because
        /// InterpolateProfile fills every layer itself.
        /// </summary>
        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            groupBox6.Enabled = rdbXYZ.Checked || rdbProfile.Checked;
            if (rdbProfile.Checked)
            {
                rdbAllLayer.Checked = true;
                rdbOneLayer.Enabled = false;
                rdbBottomLayer.Enabled = false;
                nudLayer.Enabled = false;
            }
            else
            {
                rdbOneLayer.Enabled = true;
                nudLayer.Enabled = true;
            }
        }

        /// <summary>
        /// Replacement, Maximum and Minimum share this handler, and the sender's Tag becomes
        /// m_method.
        /// </summary>
        private void rdbReplace_CheckedChanged(object sender, EventArgs e)
        {
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        /// <summary>
        /// read in point data file to interpolate from
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                // The user can pick several files at once; each selected file is handled in the
                // loop below.
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = "Open Data File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    FilterIndex = 1,
                    Multiselect = true,
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };

                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // In profile mode only the paths are stored, because InterpolateProfile reads the
                // string entries of m_data. In the other modes m_data and m_files grow
                // together, so one index points to the same file in both lists.
                foreach (var file in openFileDialog.FileNames)
                {
                    if (rdbProfile.Checked)
                    {
                        m_data.Add(file);
                    }
                    else
                    {
                        OverlayLayer tmpFile = new OverlayLayer();
                        tmpFile.ReadFromFile(file, true);

                        m_data.Add(tmpFile);
                        m_files.Add(new FileItem(file));
                    }

                }
                // Clearing DataSource before reassigning it makes the list box re-read the list,
                // because a plain List raises no change events.
                lstPoint.DataSource = null;
                lstPoint.DataSource = m_data;

                // The folder of the first selected file becomes the working folder for the next
                // dialog.
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// read in polygon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Open Polygon File";
                openFileDialog.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                openFileDialog.FilterIndex = 1;
                openFileDialog.Multiselect = true;

                openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var file in openFileDialog.FileNames)
                    {
                        // Each polygon file is read into an OverlayLayer; GetCells later scans its
                        // objects for Polyline3D shapes.
                        OverlayLayer tmpFile = new OverlayLayer();
                        tmpFile.ReadFromFile(file, true);

                        m_polygons.Add(tmpFile);
                    }
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// remove input data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelPoint_Click(object sender, EventArgs e)
        {
            // Removing from the last selected index back to the first keeps the indices still to
            // be removed pointing at the same items.
            for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int j = lstPoint.SelectedIndices[i];
                if (j >= 0 && j < m_data.Count)
                {
                    m_data.RemoveAt(j);
                }
                // m_files is checked separately because profile mode adds paths to m_data without
                // adding to m_files, so the two lists can differ in length.
                if (j >= 0 && j < m_files.Count)
                {
                    m_files.RemoveAt(j);
                }

            }

            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int j = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(j);
            }

            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Points Results at the edited arrays; the button's OK dialog result then closes the
            // form.
            m_Z_origin = m_Z;
        }

        private void btnInterp_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (m_Z == null) return;

            int m = m_Z.Length;

            List<int> indices = null;

            // -1 means every class and -1 means every layer; otherwise the spin value, which
            // starts at 1, becomes a zero-based layer index, so layer 1 becomes index 0.
            m_clsId = rdbAllClasses.Checked ? -1 : cbxClass.SelectedIndex;
            int layerId = rdbAllLayer.Checked ? -1 : (int)nudLayer.Value - 1;

            Single level = 0.0f;
            // Text that does not parse leaves the constant level at 0.
            Single.TryParse(txtLevel.Text, out level);

            Stopwatch stopWatch = new Stopwatch();

            // tmpZ holds one value per cell for the selected class and layer scope, seeding the
            // interpolation so that cells it leaves alone and the Maximum and Minimum comparisons
            // start from current data.
            float[] tmpZ = new float[m_celcnt];
            if (m_clsId >= 0)
            {
                if (rdbOneLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        tmpZ[c] = m_Z[m_clsId][c][layerId];
                    }
                }
                else if (rdbBottomLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        // Cell takes c + 1 while the arrays use c, and KL - 1 turns the cell's KL
                        // value into a zero-based layer index.
                        tmpZ[c] = m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1];
                    }
                }
                else if (rdbAllLayer.Checked)
                {
                    // Across all layers the seed is the layer mean; for example, layers holding 2,
                    // 4 and 6 give 4.
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        tmpZ[c] = 0.0f;
                        for (int l = 0; l < m_lyrcnt; l++)
                        {
                            tmpZ[c] += m_Z[m_clsId][c][l];
                        }
                        tmpZ[c] /= m_lyrcnt;
                    }
                }
            }
            else
            {
                // With all classes selected the seed averages across classes, and for all layers
                // across classes and layers too: two classes by three layers summing to 12 give 12
                // / 6 = 2.
                if (rdbOneLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        tmpZ[c] = 0.0f;
                        for (int k = 0; k < m_clscnt; k++)
                        {
                            tmpZ[c] += m_Z[k][c][layerId];
                        }
                        tmpZ[c] /= m_clscnt;
                    }
                }
                else if (rdbBottomLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        tmpZ[c] = 0.0f;
                        for (int k = 0; k < m_clscnt; k++)
                        {
                            tmpZ[c] += m_Z[k][c][m_grid.Cell(c + 1).KL - 1];
                        }
                        tmpZ[c] /= m_clscnt;
                    }
                }
                else if (rdbAllLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        tmpZ[c] = 0.0f;
                        for (int k = 0; k < m_clscnt; k++)
                        {
                            for (int l = 0; l < m_lyrcnt; l++)
                            {
                                tmpZ[c] += m_Z[k][c][l];
                            }
                        }
                        tmpZ[c] /= m_clscnt * m_lyrcnt;
                    }
                }
            }

            if (rdbConst.Checked)
            {
                stopWatch.Start();

                // The constant path returns the changed cell indices, or null, and the write-back
                // below uses that to choose between touching listed cells and every cell.
                indices = SetValues(level, ref tmpZ);

                progressBar1.Value = progressBar1.Maximum;

                stopWatch.Stop();
            }
            else if (rdbXYZ.Checked)
            {
                stopWatch.Start();
                indices = InterpolateXYZ(layerId, level, ref tmpZ);
                progressBar1.Value = progressBar1.Maximum;
                stopWatch.Stop();
                EVRALIX.Common.SystemHelpers.DialogService.Show(String.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", tmpZ.Length, stopWatch.Elapsed), EE_Config.ApplicationName());
            }
            else if (m_grid != null)
            {
                stopWatch.Start();
                // Profile mode writes its results into m_Z directly layer by layer, so no indices
                // are returned here.
                InterpolateProfile(ref tmpZ);
                progressBar1.Value = progressBar1.Maximum;
                stopWatch.Stop();
                EVRALIX.Common.SystemHelpers.DialogService.Show(String.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", tmpZ.Length, stopWatch.Elapsed), EE_Config.ApplicationName());
            }

            // The write-back is skipped in profile mode because InterpolateProfile has already
            // updated m_Z for every layer.
            if (!rdbProfile.Checked)
            {
                if (m_clsId >= 0)
                {
                    if (rdbOneLayer.Checked)
                    {
                        // A null index list means every cell is written; otherwise only the listed
                        // cells change and the rest keep their values in m_Z.
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                m_Z[m_clsId][c][layerId] = tmpZ[c];
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                m_Z[m_clsId][c][layerId] = tmpZ[c];
                            }
                        }
                    }
                    else if (rdbBottomLayer.Checked)
                    {
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1] = tmpZ[c];
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1] = tmpZ[c];
                            }
                        }
                    }
                    else if (rdbAllLayer.Checked)
                    {
                        // Every layer of a cell gets the same value, so after an all-layer edit
                        // the vertical variation within each changed cell is replaced by one
                        // value.
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int l = 0; l < m_lyrcnt; l++)
                                {
                                    m_Z[m_clsId][c][l] = tmpZ[c];
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                for (int l = 0; l < m_lyrcnt; l++)
                                {
                                    m_Z[m_clsId][c][l] = tmpZ[c];
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With all classes selected, each class receives the same per-cell value in
                    // the chosen layer or layers.
                    if (rdbOneLayer.Checked)
                    {
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][layerId] = tmpZ[c];
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][layerId] = tmpZ[c];
                                }
                            }
                        }
                    }
                    else if (rdbBottomLayer.Checked)
                    {
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][m_grid.Cell(c + 1).KL - 1] = tmpZ[c];
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][m_grid.Cell(c + 1).KL - 1] = tmpZ[c];
                                }
                            }
                        }
                    }
                    else if (rdbAllLayer.Checked)
                    {
                        if (indices == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    for (int l = 0; l < m_lyrcnt; l++)
                                    {
                                        m_Z[k][c][l] = tmpZ[c];
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < indices.Count; i++)
                            {
                                int c = indices[i];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    for (int l = 0; l < m_lyrcnt; l++)
                                    {
                                        m_Z[k][c][l] = tmpZ[c];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // For toxics, the selected bed mass unit is stored as ITXBDUT 0, 1 or 2 on the chosen
            // class or on every class, then ConvertSLayTox receives the changed indices, the class
            // and layer scope, and m_Z by reference.
            if (m_type == 5 && m_toxmod != null)// process toxics (the general constructor's group 5 has no module)
            {
                if (m_clsId < 0)
                {
                    foreach (EFDC.ToxicClass tmpclass in m_Classes)
                    {
                        if (rdbUnitVolume.Checked) tmpclass.ITXBDUT = 0;
                        if (rdbMassToxSed.Checked) tmpclass.ITXBDUT = 1;
                        if (rdbUnitArea.Checked) tmpclass.ITXBDUT = 2;
                    }
                }
                else
                {
                    EFDC.ToxicClass tmpclass = m_Classes[m_clsId];
                    if (rdbUnitVolume.Checked) tmpclass.ITXBDUT = 0;
                    if (rdbMassToxSed.Checked) tmpclass.ITXBDUT = 1;
                    if (rdbUnitArea.Checked) tmpclass.ITXBDUT = 2;
                }
                m_toxmod.ConvertSLayTox(indices, m_clsId, layerId, m_Classes, ref m_Z);
            }
            // OK stays disabled until at least one run has completed, so Results cannot be taken
            // before any change has been made.
            btnSave.Enabled = true;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Applies the constant level to Z, within the polygons when region mode is on, and reports
        /// how many cells changed: the length of the returned index list, or every cell when it is
        /// null.
        /// </summary>
        public List<int> SetValues(Single level, ref Single[] Z)
        {
            List<OverlayLayer> polygons = rdbRegions.Checked ? m_polygons : null;
            List<int> indices = null;


            // The method tag picks the last argument of Interpolation2D.SetValue: tag 0 passes 0,
            // tag 1 passes 2 and tag 2 passes 1.
            switch (m_method)
            {
                case 0:
                    indices = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 0);
                    break;
                case 1:
                    indices = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 2);
                    break;
                case 2:
                    indices = Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 1);
                    break;
                default:
                    break;
            }

            int tmpcount;
            if (indices != null)
            {
                tmpcount = indices.Count;
            }
            else
            {
                tmpcount = Z.Length;
            }
            EVRALIX.Common.SystemHelpers.DialogService.Show(String.Format("Modified {0} cells!", tmpcount), EE_Config.ApplicationName());

            return indices;
        }

        /// <summary>
        /// Replacement uses the scatter files and the IDW settings. Maximum and Minimum interpolate
        /// them into a copy and keep the higher or the lower value of each cell.
        /// </summary>
        public List<int> InterpolateXYZ(int layerId, Single level, ref Single[] Z)
        {
            System.Collections.Generic.List<int> indices = null;
            List<OverlayLayer> polygons = rdbRegions.Checked ? m_polygons : null;
            switch (m_method)
            {
                case 0:
                    indices = global::Interpolations.Interpolate(m_grid,
                        ref Z,
                        m_files,
                        polygons,
                        progressBar1,
                        m_quads,
                        m_neighbours,
                        m_power);
                    break;
                case 1:
                    {
                        // Interpolating into a clone keeps the current values available for the
                        // per-cell comparison; for example a cell at 5 with an interpolated 7
                        // keeps 7 under Maximum and 5 under Minimum.
                        Single[] dMax = (Single[])Z.Clone();
                        indices = global::Interpolations.Interpolate(m_grid, ref dMax, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; i++) Z[i] = Math.Max(Z[i], dMax[i]);
                    }
                    break;
                case 2:
                    {
                        Single[] dMin = (Single[])Z.Clone();
                        indices = global::Interpolations.Interpolate(m_grid, ref dMin, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; i++) Z[i] = Math.Min(Z[i], dMin[i]);
                    }
                    break;
                default:
                    break;
            }

            return indices;
        }

        /// <summary>
        /// Builds a per-cell flag that is true where the cell centre lies inside any Polyline3D of
        /// the given layers, using a crossings test on the X and Y coordinates.
        /// </summary>
        private bool[] GetCells(List<OverlayLayer> polygons)
        {
            bool[] mask = new bool[m_grid.Cells.Count];
            mask = Enumerable.Repeat<bool>(false, m_grid.Cells.Count).ToArray();
            bool hasPolygons = false;
            if (polygons != null)
            {
                foreach (var polygon in polygons)
                {
                    foreach (Object obj in (List<object>)polygon.Objects)
                    {
                        if (obj is Polyline3D)
                        {
                            if (!hasPolygons)
                            {
                                hasPolygons = true;
                            }

                            Polyline3D poly = obj as Polyline3D;

                            for (int c = 0; c < m_grid.Cells.Count; c++)
                            {
                                if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(m_X[c], m_Y[c], 0.0), poly.Points, false))
                                {
                                    mask[c] = true;
                                }
                            }
                        }
                    }
                }
            }

            // With no polygon list, or with layers that contain no Polyline3D, every cell is
            // flagged so that the whole grid is used.
            if (!hasPolygons)
            {
                mask = Enumerable.Repeat<bool>(true, m_grid.Cells.Count).ToArray();
            }
            return mask;

        }

        /// <summary>
        /// Reads every profile file in m_data, registers for each grid cell the first profile that
        /// applies, then interpolates every layer of each flagged cell and writes the result into
        /// m_Z for the chosen class or all classes.
        /// </summary>
        public void InterpolateProfile(ref Single[] Z)
        {
            VerticalProfileData vpd = new VerticalProfileData();
            foreach (object obj in m_data)
            {
                // Entries added outside profile mode are overlay layers, not paths, and are skipped.
                if (obj is string path)
                {
                    vpd.ReadFromFile(path);
                }
            }

            List<OverlayLayer> polygons = rdbRegions.Checked ? m_polygons : null;
            bool[] mask = GetCells(polygons);
            int cell = 0;
            vpd.ClearUses();
            foreach (var grdcell in m_grid.Cells)
            {
                foreach (var prfle in vpd.Profiles)
                {
                    // A flagged cell takes the first profile in the list, while an unflagged cell
                    // registers a profile only when that profile's point lies inside it; the break
                    // stops after one match per cell.
                    if (mask[cell] || (!mask[cell] && grdcell.Contains(prfle.X, prfle.Y, false)))
                    {
                        // The IGRIDV value selects between two AddUses overloads: one given the
                        // zero-based cell id and depth, the other given the cell and the grid
                        // layer count.
                        if (m_grid.IGRIDV == 0)
                        {
                            vpd.AddUses(prfle, m_grid, grdcell.ID - 1, grdcell.Depth);
                        }
                        else
                        {
                            vpd.AddUses(prfle, m_grid, grdcell, m_grid.KC);
                        }
                        break;
                    }
                }
                cell++;
            }

            // All uses must be registered before PrepareUses runs, and it must run before the
            // Interpolate calls below.
            vpd.PrepareUses();

            for (int k = 0; k < m_lyrcnt; k++)
            {
                for (int c = 0; c < m_celcnt; c++)
                {
                    if (!mask[c]) continue;   // only the cells inside the chosen regions are filled
                    // Z is overwritten for each layer in turn, so after the loop it holds the last
                    // layer's values; the per-layer results live only in m_Z.
                    Z[c] = vpd.Interpolate(m_X[c], m_Y[c], k, m_power, m_neighbours);
                    if (m_type != 2 && Z[c] < 0.0) Z[c] = 0.0f;

                    if (m_clsId >= 0)
                    {
                        m_Z[m_clsId][c][k] = Z[c];
                    }
                    else
                    {
                        for (int m = 0; m < m_clscnt; m++)
                        {
                            m_Z[m][c][k] = Z[c];
                        }
                    }
                }
            }
        }

        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            // Fills the shared GenOpts fields with prompts and current values, shows the option
            // dialog, and reads the edited text back after OK.
            int n = 3;

            EE_General.GenOpts.Caption = "Interpolation Options";
            EE_General.GenOpts.nOpts = n;
            EE_General.GenOpts.Prompt = new string[n];
            EE_General.GenOpts.Def = new string[n];
            EE_General.GenOpts.DefToolTips = new string[n];

            EE_General.GenOpts.Prompt[0] = "Order of IDW Interpolation";
            EE_General.GenOpts.Def[0] = m_power.ToString();

            EE_General.GenOpts.Prompt[1] = "Number of Neighbour Points";
            EE_General.GenOpts.Def[1] = m_neighbours.ToString();

            EE_General.GenOpts.Prompt[2] = "Number of Quadrants";
            EE_General.GenOpts.Def[2] = m_quads.ToString();

            frmOptionView frm = new frmOptionView(null, false);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // A value that fails to parse sets the field to 0, because TryParse writes the
                // default to its out argument on failure.
                Double.TryParse(EE_General.GenOpts.Def[0], out m_power);
                Int32.TryParse(EE_General.GenOpts.Def[1], out m_neighbours);
                Int32.TryParse(EE_General.GenOpts.Def[2], out m_quads);
            }
        }

        private void SetToolTips()
        {
            ToolTip tt_c1i_info = new ToolTip();
            tt_c1i_info.SetToolTip(rdbMesh, "All grid cells will be modified");
            tt_c1i_info.SetToolTip(rdbRegions, "Only grid cells inside polygons will be modified");

            tt_c1i_info.SetToolTip(rdbConst, "Modify with a constant value");
            tt_c1i_info.SetToolTip(txtLevel, "Value to set grid cells");

            tt_c1i_info.SetToolTip(rdbAllClasses, "All classes will be modified");
            tt_c1i_info.SetToolTip(rdbOneClass, "Only specified class will be modified");
            tt_c1i_info.SetToolTip(cbxClass, "Select the class to update");

            tt_c1i_info.SetToolTip(rdbAllLayer, "All layers will be modified");
            tt_c1i_info.SetToolTip(rdbBottomLayer, "Bottom layer will be modified");
            tt_c1i_info.SetToolTip(rdbOneLayer, "Only specified layer will be modified");
            tt_c1i_info.SetToolTip(rdbProfile, "Modify with profile data from files");
            tt_c1i_info.SetToolTip(rdbXYZ, "Modify with data points from files");


            tt_c1i_info.SetToolTip(rdbReplace, "Update grid cells with interpolated values from data");
            tt_c1i_info.SetToolTip(rdbMax, "Update a grid cell only if the data is higher its value");
            tt_c1i_info.SetToolTip(rdbMin, "Update a grid cell only if the data is lower its value");

            tt_c1i_info.SetToolTip(lstLine, "List of polygon files for cell checking");
            tt_c1i_info.SetToolTip(btnAddLine, "Add a polygon file");
            tt_c1i_info.SetToolTip(btnDelLine, "Remove the selected polygon file");

            tt_c1i_info.SetToolTip(lstPoint, "List of data files will be used");
            tt_c1i_info.SetToolTip(btnAddPoint, "Add a XYZ scatter data file");
            tt_c1i_info.SetToolTip(btnDelPoint, "Remove the selected XYZ scatter data file");

            tt_c1i_info.SetToolTip(btnInterp, "Start processing for grid cells");
            tt_c1i_info.SetToolTip(btnSave, "Apply the changes to grid cells and return");
            tt_c1i_info.SetToolTip(btnClose, "Close this form without changing grid cells");
            tt_c1i_info.SetToolTip(btnMore, "Interpolation options");
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In toxic mode, picking a class sets the unit button to match that class's stored
            // ITXBDUT value.
            if (m_type == 5 && m_Classes != null)
            {
                EFDC.ToxicClass tmpclass = m_Classes[cbxClass.SelectedIndex];
                if (tmpclass.ITXBDUT == 0) rdbUnitVolume.Checked = true;
                if (tmpclass.ITXBDUT == 1) rdbMassToxSed.Checked = true;
                if (tmpclass.ITXBDUT == 2) rdbUnitArea.Checked = true;
            }
        }

        private void rdbAllClasses_CheckedChanged(object sender, EventArgs e)
        {
            // Both class handlers act only for the button that became checked, disabling the combo
            // box for all classes and enabling it for one class.
            if (rdbAllClasses.Checked) cbxClass.Enabled = !rdbAllClasses.Checked;
        }

        private void rdbOneClass_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbOneClass.Checked) cbxClass.Enabled = rdbOneClass.Checked;
        }
    }
}
