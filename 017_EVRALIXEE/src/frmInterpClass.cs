/*
 * Edits a float array indexed by class, cell and layer for a model grid through a dialog, and
 * hands back either the input or an edited working array. The constructors record grid counts, and
 * PopulateArrays caches cell centroids, keeps the caller's array in m_Z_origin and puts a working
 * array from ArrayHelpers.CopyArray in m_Z. Each apply in btnInterp_Click reduces the working data
 * to one value per cell: a chosen layer, the bottom layer, or a mean over layers and/or classes.
 * It changes that field with a constant, scatter-file interpolation or vertical-profile
 * interpolation, limited to cells inside polygons when asked, and writes the result back to the
 * chosen classes and layers. OK makes Results return the working array, while Cancel leaves
 * Results on the input. For group 5 with a chemical module, the bed-mass unit choice is also
 * stored and the data converted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.EFDC;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Geometry;

namespace EVRALIX.EE
{
    public class frmInterpClass<T> : frmBase
    {
        /// <summary>
        /// Cell centroid coordinates indexed by zero-based cell position, filled by PopulateArrays
        /// and read by the constant, polygon and profile steps.
        /// </summary>
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Working array edited by every apply; the loops index it as m_Z[class][cell][layer].
        /// </summary>
        protected float[][][] m_Z; //d[c][p][l]
        /// <summary>
        /// Holds the caller's array until OK assigns m_Z here; Results returns whichever array this
        /// field holds at that moment.
        /// </summary>
        protected float[][][] m_Z_origin; //d[c][p][l]
        protected float[] m_depth;

        /// <summary>
        /// Mode code 0, 1 or 2 taken from the Tag of the checked Replacement, Maximum or Minimum
        /// radio button; it starts at 0, matching the Replacement button that the designer checks.
        /// </summary>
        protected int m_method;
        protected EVRALIX.EFDC.Grid m_grid;
        /// <summary>
        /// Cell count from grid.LC bounds every per-cell loop; the layer count is grid.KC, except
        /// in the sediment constructor, which sets it to nscm.
        /// </summary>
        protected int m_celcnt, m_lyrcnt;
        protected int m_clscnt; //number of classes
        protected int m_clsId; // id of selected class, -1 mean all
        /// <summary>
        /// Set from iGrp, forced to 5 by the bottom-class constructor and left at 0 by the sediment
        /// constructor. Value 2 keeps negative profile results, and 5 enables bed-unit handling
        /// only when a module is present.
        /// </summary>
        protected int m_type;
        /// <summary>
        /// Indexed with the same position as the combo box entries, both in the unit sync and
        /// before ConvertSLayTox.
        /// </summary>
        protected EntityRepository<ChemFateClass> m_Classes; //list of selected toxic objects

        /// <summary>
        /// Stays null when the general constructor is used; every use is guarded by a null check.
        /// </summary>
        private ChemFateModule m_toxmod;
        private System.ComponentModel.IContainer components;

        #region UI variables

        private System.Windows.Forms.GroupBox grpInterpolation;
        private System.Windows.Forms.RadioButton rdbMin;
        private System.Windows.Forms.RadioButton rdbMax;
        private System.Windows.Forms.RadioButton rdbReplace;
        private System.Windows.Forms.GroupBox grpValue2Set;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.RadioButton rdbXYZ;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.RadioButton rdbOneClass;
        private System.Windows.Forms.RadioButton rdbAllClasses;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayer;
        private System.Windows.Forms.RadioButton rdbProfile;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnMore;

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListBox lstPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelPoint;
        private System.Windows.Forms.Button btnAddPoint;
        private System.Windows.Forms.GroupBox grpToxicMass;
        private System.Windows.Forms.RadioButton rdbUnitArea;
        private System.Windows.Forms.RadioButton rdbMassToxSed;
        private System.Windows.Forms.RadioButton rdbUnitVolume;
        private System.Windows.Forms.RadioButton rdbBottomLayer;

        /// <summary>
        /// Holds file path strings in profile mode and OverlayLayer objects otherwise;
        /// InterpolateProfile reads only the string entries.
        /// </summary>
        protected List<object> m_data = new List<object>(); //data for profile-based interpolation
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>(); //polygons for grid limitation
        /// <summary>
        /// Gets a FileItem only for non-profile files, so it can be shorter than m_data;
        /// Interpolations.Interpolate reads these items, not the OverlayLayer objects.
        /// </summary>
        protected List<FileItem> m_files = new List<FileItem>(); // files for profile-based interpolation
        /// <summary>
        /// Interpolation settings edited through btnMore: the quadrant count goes only to scatter
        /// interpolation, while the neighbour count and power are also used by profile
        /// interpolation.
        /// </summary>
        protected int m_quads = 8;
        protected int m_neighbours = 3;
        protected double m_power = 3.0;

        #endregion UI variables

        #region Quick UI functions

        /// <summary>
        /// The setter also raises the layer spinner's maximum, so the one-based spinner cannot
        /// select a layer beyond the new count.
        /// </summary>
        public int LyrCnt
        {
            get { return m_lyrcnt; }
            set
            {
                m_lyrcnt = value;
                nudLayer.Maximum = m_lyrcnt;
            }
        }
        /// <summary>
        /// Width padding added whenever the form is resized to show or hide the bed-mass group.
        /// </summary>
        protected int gap = 16;

        #endregion Quick UI functions


        #region Constructor(s)

        /// <summary>
        /// Initialization
        /// </summary>
        /// <returns></returns>
        public frmInterpClass()
        {
            // Every other constructor chains here, so the controls exist before any field or data
            // binding touches them.
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            SetToolTips();
        }

        /// <summary>
        /// iGrp becomes m_type. Type 2 keeps negative profile values. Type 5 turns on the
        /// bed-mass unit handling only with the module the contaminant constructor gives.
        /// </summary>
        public frmInterpClass(EVRALIX.EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, int iGrp, bool DefaultAllClasses = false, bool AllowChangeClass = true)
            : this()
        {
            // These counts must be set before PopulateArrays and before any apply, because the
            // loops run to m_celcnt, m_clscnt and m_lyrcnt.
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = grid.KC;
            m_clsId = clsId; //id of selected class, -1 mean all
            m_grid = grid;
            // m_type is assigned before DataSource because binding the list raises
            // cbxClass_SelectedIndexChanged; with no module here, that handler's guard skips the
            // unit sync.
            m_type = iGrp;
            nudLayer.Maximum = m_lyrcnt;
            grpInterpolation.Visible = true;
            grpToxicMass.Visible = false;
            cbxClass.Enabled = AllowChangeClass;

            // Narrows the form to exclude the hidden bed-mass group; with the designer widths this
            // gives 862 − 287 + 16 = 591.
            Width = groupBox1.Width - grpToxicMass.Width + gap;
            cbxClass.DataSource = list;
            // An out-of-range clsId such as -1 leaves the selection that data binding chose.
            if ((clsId >= 0) && (clsId < list.Count))
                cbxClass.SelectedIndex = clsId;
            PopulateArrays(grid, Z);
            // Checking this radio also disables the combo box through
            // rdbAllClasses_CheckedChanged.
            if (DefaultAllClasses)
            {
                rdbAllClasses.Checked = true;
            }
        }

        /// <summary>
        ///  for bottom classes
        /// </summary>
        public frmInterpClass(EVRALIX.EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, ChemFateModule toxmod, EntityRepository<ChemFateClass> tmpclasses)
            : this()
        {
            // The module and the class repository are stored before the list is bound, because
            // binding raises cbxClass_SelectedIndexChanged, which reads both when m_type is 5.
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            m_lyrcnt = grid.KC;
            m_clsId = clsId; //id of selected class, -1 mean all
            m_grid = grid;
            m_toxmod = toxmod;
            m_Classes = tmpclasses;
            m_type = 5;

            cbxClass.DataSource = list;
            if (clsId >= 0)
                cbxClass.SelectedIndex = clsId;
            nudLayer.Maximum = m_lyrcnt;
            // Shows the bed-mass group, widens the form and preselects the unit radio from the
            // module.
            SetToxicsControls();

            //for other items
            grpInterpolation.Visible = true;

            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// for sediment classes(sediment concentration)
        /// </summary>
        public frmInterpClass(EVRALIX.EFDC.Grid grid, float[][][] Z, List<T> list, int clsId, ChemFateModule toxmod, EntityRepository<ChemFateClass> tmpclasses, int nscm)
            : this()
        {
            m_celcnt = grid.LC;
            m_clscnt = list.Count;
            // Here the third array index runs over sediment classes (nscm), so the layer group and
            // its radio buttons are relabelled, and the layer spinner's maximum follows nscm.
            m_lyrcnt = nscm;
            groupBox7.Text = "Sediment Classes";
            rdbAllLayer.Text = "For All Classes";
            rdbOneLayer.Text = "A Specific Classes:";
            m_clsId = clsId; //id of selected class, -1 mean all
            m_grid = grid;
            m_toxmod = toxmod;
            m_Classes = tmpclasses;

            cbxClass.DataSource = list;
            if (clsId >= 0)
                cbxClass.SelectedIndex = clsId;

            nudLayer.Maximum = m_lyrcnt;

            //bottom class related components
            grpToxicMass.Visible = false;
            // Same narrowing as in the general constructor, because the bed-mass group stays
            // hidden; m_type stays 0, so no unit conversion runs and negative profile values are
            // clamped to 0.
            Width = groupBox1.Width - grpToxicMass.Width + gap;

            //for other items
            grpInterpolation.Visible = true;

            PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Shows the bed-mass group and widens the form to groupBox1.Width + gap, which is 862 + 16
        /// = 878 with the designer widths.
        /// </summary>
        private void SetToxicsControls()
        {
            grpToxicMass.Visible = true;
            Width = groupBox1.Width + gap;

            //bottom class related components
            if ((cbxClass.Items.Count > 0) && (cbxClass.SelectedIndex > 0) && (cbxClass.SelectedIndex < cbxClass.Items.Count))
            {
                ChemFateClass cls = m_Classes[cbxClass.SelectedIndex];
                // BedInputUnits 0, 1 and 2 map to unit volume, mass per sediment and unit area;
                // any other value leaves the designer default, Mass Tox/Sed, checked.
                if (m_toxmod.ControlData.BedInputUnits == 0)
                    rdbUnitVolume.Checked = true;
                if (m_toxmod.ControlData.BedInputUnits == 1)
                    rdbMassToxSed.Checked = true;
                if (m_toxmod.ControlData.BedInputUnits == 2)
                    rdbUnitArea.Checked = true;
            }
        }

        #endregion Constructor(s)

        #region Public Access Functions

        /// <summary>
        /// Returns the input array unless OK has been pressed after an apply, in which case it
        /// returns the working array.
        /// </summary>
        public float[][][] Results
        {
            get { return m_Z_origin; }
        }

        /// <summary>
        /// A null grid or null Z returns at once and leaves all cached arrays unchanged, so a later
        /// apply hits the null check in btnInterp_Click.
        /// </summary>
        public void PopulateArrays(EVRALIX.EFDC.Grid grid, float[][][] Z)
        {
            if (grid == null || Z == null)
                return;

            m_X = new double[grid.LC];
            m_Y = new double[grid.LC];
            m_depth = new float[grid.LC];
            // Only the reference is kept, so Results returns the caller's own array if the dialog
            // is cancelled.
            m_Z_origin = Z;

            for (int c = 0; c < grid.LC; c++)
            {
                m_X[c] = grid.Cells[c].Xc;
                m_Y[c] = grid.Cells[c].Yc;
                m_depth[c] = grid.Cells[c].Depth;
            }

            // Later edits go to m_Z, not to the caller's array, until OK swaps m_Z into
            // m_Z_origin.
            m_Z = ArrayHelpers.CopyArray(Z);
        }

        #endregion Public Access Functions

        #region UI functions

        /// <summary>
        /// Shared by the all-cells and in-polygons radio buttons; the polygon file list is usable
        /// only while the in-polygons option is checked.
        /// </summary>
        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            groupBox5.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Shared by the Constant, Scatter and Profile radio buttons; the data file list is usable
        /// only for the two file-based sources.
        /// </summary>
        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            groupBox6.Enabled = rdbXYZ.Checked || rdbProfile.Checked;

            // Profile interpolation fills every layer of each cell, so the layer choice is locked
            // to all layers while it is checked.
            if (rdbProfile.Checked) // modified for selecting all layers if profile is modified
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

        private void rdbReplace_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the three method radio buttons; the Tag strings "0", "1" and "2" become
            // m_method.
            m_method = Convert.ToInt32(((System.Windows.Forms.RadioButton)sender).Tag);
        }

        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                var odFile = new OpenFileDialog();
                odFile.Title = "Open Data File";
                odFile.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                odFile.FilterIndex = 1;
                odFile.Multiselect = true;
                odFile.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (odFile.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string str in odFile.FileNames)
                    {
                        // In profile mode only the path is kept, and the file is read later by
                        // InterpolateProfile; otherwise the file is parsed now, and a read error
                        // stops the loop with earlier files already added.
                        if (rdbProfile.Checked)
                        {
                            m_data.Add(str);
                        }
                        else
                        {
                            OverlayLayer shapes = new OverlayLayer();
                            shapes.ReadFromFile(str, true);
                            m_data.Add(shapes);
                            m_files.Add(new FileItem(str));
                        }
                    }
                    // The list instance does not change, so the binding is cleared and set again
                    // to make the list box show the new entries.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_data;

                    // FileName is the first of the selected files, so the next dialog opens in
                    // that file's folder.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(odFile.FileName));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or a file read ends up here as a message box;
                // entries added before the failure stay in the lists.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                var odFile = new OpenFileDialog();
                odFile.Title = "Open Polygon File";
                odFile.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                odFile.FilterIndex = 1;
                odFile.Multiselect = true;
                odFile.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (odFile.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string str in odFile.FileNames)
                    {
                        // Each polygon file is parsed as it is added; GetCells later tests cells
                        // only against its Polyline3D objects.
                        OverlayLayer shapes = new OverlayLayer();
                        shapes.ReadFromFile(str, true);
                        m_polygons.Add(shapes);
                    }
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(odFile.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelPoint_Click(object sender, EventArgs e)
        {
            // Removal runs from the last selected index to the first, so removing one entry does
            // not shift the indices still to be removed; for example, with entries 0 and 2
            // selected, 2 goes first and then 0.
            for (int c = lstPoint.SelectedIndices.Count - 1; c >= 0; c--)
            {
                int iId = lstPoint.SelectedIndices[c];
                // Both lists are bounds-checked separately because m_files has no entry for
                // profile paths and can be shorter than m_data.
                if (iId >= 0 && iId < m_data.Count)
                    m_data.RemoveAt(iId);
                if (iId >= 0 && iId < m_files.Count)
                    m_files.RemoveAt(iId);
            }

            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            for (int c = lstLine.SelectedIndices.Count - 1; c >= 0; c--)
            {
                // Same reverse order as btnDelPoint_Click, so earlier removals leave the remaining
                // selected indices valid.
                int iId = lstLine.SelectedIndices[c];
                m_polygons.RemoveAt(iId);
            }

            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // The designer gives this button DialogResult.OK, so the form closes after Results
            // starts returning the working array.
            m_Z_origin = m_Z;
        }

        private void btnInterp_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // Stops when the working array is missing or holds fewer class entries than the combo
            // list, because the loops below index up to m_clscnt.
            if (m_Z == null || m_Z.Length < m_clscnt)
            {
                Cursor = Cursors.Default;
                EVRALIX.Common.SystemHelpers.DialogService.Show("The data for this parameter has not been allocated for the current grid, so it cannot be interpolated.", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int cSrc = m_Z.Length;
            List<int> cellList = null;

            // -1 means all classes or all layers; the layer spinner is one-based, so layer 3
            // becomes index 2. lid is also set this way when Bottom Layer is checked, although the
            // bottom-layer paths use KL instead.
            m_clsId = (rdbAllClasses.Checked) ? -1 : cbxClass.SelectedIndex;
            int lid = (rdbAllLayer.Checked) ? -1 : (int)nudLayer.Value - 1;

            //get value
            float value = 0;
            // A value that does not parse leaves value at 0, because TryParse writes its out value
            // even on failure.
            float.TryParse(txtLevel.Text, out value);

            Stopwatch ti = new Stopwatch();
            // One starting value per cell; the Maximum and Minimum modes compare the new data
            // against this field.
            float[] Z = new float[m_celcnt];
            if (m_clsId >= 0) //single class
            {
                if (rdbOneLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        Z[c] = m_Z[m_clsId][c][lid];
                    }
                }
                else if (rdbBottomLayer.Checked)
                {
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        // Cell takes the one-based cell number c + 1, and KL - 1 turns that cell's
                        // KL into the zero-based layer index of its bottom layer.
                        Z[c] = m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1];
                    }
                }
                else if (rdbAllLayer.Checked)
                {
                    // Mean over the layers of the selected class; layers holding 2, 4 and 6 give
                    // 4.
                    for (int c = 0; c < m_celcnt; c++)
                    {
                        Z[c] = 0;
                        for (int l = 0; l < m_lyrcnt; l++)
                        {
                            Z[c] += m_Z[m_clsId][c][l];
                        }
                        Z[c] /= m_lyrcnt;
                    }
                }
            }
            else if (rdbOneLayer.Checked) //average class
            {
                // All classes on one layer: the field is the mean over classes at index lid.
                for (int c = 0; c < m_celcnt; c++)
                {
                    Z[c] = 0;
                    for (int k = 0; k < m_clscnt; k++)
                    {
                        Z[c] += m_Z[k][c][lid];
                    }
                    Z[c] /= m_clscnt;
                }
            }
            else if (rdbBottomLayer.Checked)
            {
                for (int c = 0; c < m_celcnt; c++)
                {
                    Z[c] = 0;
                    for (int k = 0; k < m_clscnt; k++)
                    {
                        Z[c] += m_Z[k][c][m_grid.Cell(c + 1).KL - 1];
                    }
                    Z[c] /= m_clscnt;
                }
            }
            else if (rdbAllLayer.Checked)
            {
                // Mean over every class and layer of the cell; with 2 classes and 3 layers, the
                // sum is divided by 6.
                for (int c = 0; c < m_celcnt; c++)
                {
                    Z[c] = 0;
                    for (int k = 0; k < m_clscnt; k++)
                    {
                        for (int l = 0; l < m_lyrcnt; l++)
                        {
                            Z[c] += m_Z[k][c][l];
                        }
                    }
                    Z[c] /= (m_clscnt * m_lyrcnt);
                }
            }

            //simulation
            if (rdbConst.Checked)
            {
                ti.Start();
                // SetValues reports its own count; the returned list holds the cells it changed,
                // and null means the write-back below covers all cells.
                cellList = SetValues(lid, value, ref Z);
                progressBar1.Value = progressBar1.Maximum;
                ti.Stop();
            }
            else if (rdbXYZ.Checked)
            {
                ti.Start();
                cellList = InterpolateXYZ(lid, value, ref Z);
                progressBar1.Value = progressBar1.Maximum;
                ti.Stop();

                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", Z.Length, ti.Elapsed), EE_Config.ApplicationName());
            }
            else if (m_grid != null)
            {
                ti.Start();
                InterpolateProfile(ref Z);
                progressBar1.Value = progressBar1.Maximum;
                ti.Stop();

                EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", Z.Length, ti.Elapsed), EE_Config.ApplicationName());
            }

            //update data
            if (!rdbProfile.Checked)
            {
                if (m_clsId >= 0) //single class
                {
                    if (rdbOneLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                m_Z[m_clsId][c][lid] = Z[c];
                            }
                        }
                        else
                        {
                            for (int k = 0; k < cellList.Count; k++)
                            {
                                int c = cellList[k];
                                m_Z[m_clsId][c][lid] = Z[c];
                            }
                        }
                    }
                    else if (rdbBottomLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1] = Z[c];
                            }
                        }
                        else
                        {
                            for (int k = 0; k < cellList.Count; k++)
                            {
                                int c = cellList[k];
                                m_Z[m_clsId][c][m_grid.Cell(c + 1).KL - 1] = Z[c];
                            }
                        }
                    }
                    else if (rdbAllLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int l = 0; l < m_lyrcnt; l++)
                                {
                                    m_Z[m_clsId][c][l] = Z[c];
                                }
                            }
                        }
                        else
                        {
                            for (int k = 0; k < cellList.Count; k++)
                            {
                                int c = cellList[k];
                                float val = Z[c];
                                for (int l = 0; l < m_lyrcnt; l++)
                                {
                                    m_Z[m_clsId][c][l] = Z[c];
                                }
                            }
                        }
                    }
                }
                else // all classes
                {
                    if (rdbOneLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][lid] = Z[c];
                                }
                            }
                        }
                        else
                        {
                            for (int z = 0; z < cellList.Count; z++)
                            {
                                int c = cellList[z];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][lid] = Z[c];
                                }
                            }
                        }
                    }
                    else if (rdbBottomLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][m_grid.Cell(c + 1).KL - 1] = Z[c];
                                }
                            }
                        }
                        else
                        {
                            for (int z = 0; z < cellList.Count; z++)
                            {
                                int c = cellList[z];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    m_Z[k][c][m_grid.Cell(c + 1).KL - 1] = Z[c];
                                }
                            }
                        }
                    }
                    else if (rdbAllLayer.Checked)
                    {
                        if (cellList == null)
                        {
                            for (int c = 0; c < m_celcnt; c++)
                            {
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    for (int l = 0; l < m_lyrcnt; l++)
                                    {
                                        m_Z[k][c][l] = Z[c];
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int z = 0; z < cellList.Count; z++)
                            {
                                int c = cellList[z];
                                for (int k = 0; k < m_clscnt; k++)
                                {
                                    for (int l = m_lyrcnt - 1; l >= 0; l--)
                                    {
                                        m_Z[k][c][l] = Z[c];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // BedInputUnits sits on the module's ControlData, not on a class, so both branches set
            // the same field from the checked radio. ConvertSLayTox then gets the cell list (null
            // for all cells), the class id (-1 for all), lid and this dialog's own data (m_Z), which
            // holds the values typed and any class made with Add New. The general constructor's
            // group 5 has no module, so nothing is converted.
            if (m_type == 5 && m_toxmod != null)
            {
                if (m_clsId < 0)
                {
                    foreach (ChemFateClass cls in m_Classes)
                    {
                        if (rdbUnitVolume.Checked)
                            m_toxmod.ControlData.BedInputUnits = 0;
                        if (rdbMassToxSed.Checked)
                            m_toxmod.ControlData.BedInputUnits = 1;
                        if (rdbUnitArea.Checked)
                            m_toxmod.ControlData.BedInputUnits = 2;
                    }
                }
                else
                {
                    ChemFateClass cls = m_Classes[m_clsId];
                    if (rdbUnitVolume.Checked)
                        m_toxmod.ControlData.BedInputUnits = 0;
                    if (rdbMassToxSed.Checked)
                        m_toxmod.ControlData.BedInputUnits = 1;
                    if (rdbUnitArea.Checked)
                        m_toxmod.ControlData.BedInputUnits = 2;
                }
                // Runs after the write-back, so the conversion sees the working data as this apply
                // left it.
                m_toxmod.ConvertSLayTox(cellList, m_clsId, lid, m_Z);
            }


            // OK stays disabled until at least one apply has run, so Results can only switch to a
            // working array that has been processed.
            btnSave.Enabled = true;
            Cursor = Cursors.Default;
        }

        public List<int> SetValues(int layerId, float level, ref float[] Z)
        {
            // A null polygon list makes the whole grid eligible; the polygon files count only
            // while the in-polygons option is checked.
            List<OverlayLayer> polygons = (rdbRegions.Checked) ? m_polygons : null;
            List<int> iSel = null;
            // Each m_method value passes its own mode code to Interpolation2D.SetValue, which
            // updates Z in place and returns the cells it changed.
            switch (m_method)
            {
                case 0://v[d] = ld; replace
                    iSel = EVRALIX.Common.Numerics.Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 0);
                    break;
                case 1://if (ld > v[d]), max 
                    iSel = EVRALIX.Common.Numerics.Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 2);
                    break;
                case 2://if (ld < v[d]), min
                    iSel = EVRALIX.Common.Numerics.Interpolation2D.SetValue(m_X, m_Y, ref Z, polygons, progressBar1, level, 1);
                    break;
            }

            // A null selection means every cell was processed, so the message then reports
            // Z.Length.
            int count = (iSel == null) ? Z.Length : iSel.Count;
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format("Modified {0} cells!", count), EE_Config.ApplicationName());
            return iSel;
        }

        public List<int> InterpolateXYZ(int layerId, float level, ref float[] Z)
        {
            List<int> iSel = null;
            List<OverlayLayer> polygons = (rdbRegions.Checked) ? m_polygons : null;
            // Replacement reads the scatter files. Maximum and Minimum interpolate them into a copy
            // and keep the higher or the lower value of each cell.
            switch (m_method)
            {
                case 0://v[d] = ld; replace
                    iSel = global::Interpolations.Interpolate(m_grid, ref Z, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                    break;
                case 1://if (ld > v[d]), max 
                    {
                        // Interpolating into a clone leaves Z holding the old values to compare
                        // against; with an old value of 5.0 and an interpolated 7.0, the cell
                        // keeps 7.0 under Maximum and 5.0 under Minimum.
                        float[] dMax = (float[])Z.Clone();
                        iSel = global::Interpolations.Interpolate(m_grid, ref dMax, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; i++) Z[i] = Math.Max(Z[i], dMax[i]);
                    }
                    break;
                case 2://if (ld < v[d]), min
                    {
                        float[] dMin = (float[])Z.Clone();
                        iSel = global::Interpolations.Interpolate(m_grid, ref dMin, m_files, polygons, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; i++) Z[i] = Math.Min(Z[i], dMin[i]);
                    }
                    break;
            }

            return iSel;
        }

        /// <summary>
        /// Returns one flag per grid cell telling whether its centroid lies inside any Polyline3D
        /// of the given layers, using a crossings point-in-polygon test. When no Polyline3D is
        /// found (null list, empty list, or other object types only), every cell is flagged as
        /// inside.
        /// </summary>
        private bool[] GetCells(List<OverlayLayer> polygons)
        {
            bool[] inside = new bool[m_grid.Cells.Count];
            inside = Enumerable.Repeat(false, m_grid.Cells.Count).ToArray();

            bool bChecked = false;
            if (polygons != null)
                foreach (var polygon in polygons)
                {
                    foreach (object layer3d in polygon.Objects)
                    {
                        if (layer3d is Polyline3D)
                        {
                            if (!bChecked) bChecked = true;
                            var line3d = layer3d as Polyline3D;
                            for (int c = 0; c < m_grid.Cells.Count; c++)
                            {
                                if (PointInPolygon.CrossingsTest(new Point3D(m_X[c], m_Y[c], 0), line3d.Points, false)) inside[c] = true;
                            }
                        }
                    }
                } //end for

            // Falling back to all cells means an empty polygon selection never blocks the
            // interpolation.
            if (!bChecked) inside = Enumerable.Repeat(true, m_grid.Cells.Count).ToArray();

            return inside;
        }

        /// <summary>
        /// Reads every profile path into one VerticalProfileData, links profiles to grid cells,
        /// then fills every layer of each flagged cell and writes the values straight into m_Z for
        /// the chosen class or for all classes. Z ends up holding the last layer's values, and
        /// unflagged cells keep their earlier values.
        /// </summary>
        public void InterpolateProfile(ref float[] Z)
        {
            VerticalProfileData data = new VerticalProfileData();

            //read all files
            foreach (string file in m_data.OfType<string>())
            {
                data.ReadFromFile(file);
            }
            List<OverlayLayer> polygons = (rdbRegions.Checked) ? m_polygons : null;
            bool[] inside = GetCells(polygons);

            //get all closest profile, the record is added from top to bottom in grid layer
            int c = 0;
            data.ClearUses();
            foreach (EVRALIX.EFDC.Cell cell in m_grid.Cells)
            {
                foreach (VerticalProfile p in data.Profiles)
                {
                    // A flagged cell always takes the first profile in the list; an unflagged cell
                    // takes the first profile whose point lies inside the cell. The break links at
                    // most one profile to each cell.
                    if (inside[c] || (!inside[c] && cell.Contains(p.X, p.Y, false)))
                    {
                        // Vertical grid option 0 passes the zero-based cell index and the cell
                        // depth; other options pass the cell itself and the layer count KC.
                        if (m_grid.ControlData.GridVertical.Option == 0)
                        {
                            data.AddUses(p, m_grid, cell.ID - 1, cell.Depth);
                        }
                        else
                        {
                            data.AddUses(p, m_grid, cell, m_grid.KC);
                        }
                        break;
                    }
                }
                c++;
            }
            // Must run after all links are added and before any Interpolate call.
            data.PrepareUses();

            //interpolate one by one
            for (int l = 0; l < m_lyrcnt; l++)
            {
                for (int c2 = 0; c2 < m_celcnt; c2++)
                {
                    if (!inside[c2]) continue;   // only the cells inside the chosen regions are filled
                    Z[c2] = data.Interpolate(m_X[c2], m_Y[c2], l, m_power, m_neighbours);
                    // Negative results are clamped to 0 for every m_type except 2; for example,
                    // -0.3 becomes 0.
                    if (m_type != 2 && Z[c2] < 0) Z[c2] = 0;
                    if (m_clsId >= 0)
                        m_Z[m_clsId][c2][l] = Z[c2];
                    else
                        for (int k = 0; k < m_clscnt; k++)
                            m_Z[k][c2][l] = Z[c2];
                }
            }
        }

        #endregion UI functions

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.grpInterpolation = new System.Windows.Forms.GroupBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.rdbMin = new System.Windows.Forms.RadioButton();
            this.rdbMax = new System.Windows.Forms.RadioButton();
            this.rdbReplace = new System.Windows.Forms.RadioButton();
            this.grpValue2Set = new System.Windows.Forms.GroupBox();
            this.rdbProfile = new System.Windows.Forms.RadioButton();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.rdbXYZ = new System.Windows.Forms.RadioButton();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.rdbOneClass = new System.Windows.Forms.RadioButton();
            this.rdbAllClasses = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayer = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.grpToxicMass = new System.Windows.Forms.GroupBox();
            this.rdbUnitArea = new System.Windows.Forms.RadioButton();
            this.rdbMassToxSed = new System.Windows.Forms.RadioButton();
            this.rdbUnitVolume = new System.Windows.Forms.RadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lstPoint = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelPoint = new System.Windows.Forms.Button();
            this.btnAddPoint = new System.Windows.Forms.Button();
            this.rdbBottomLayer = new System.Windows.Forms.RadioButton();
            this.grpInterpolation.SuspendLayout();
            this.grpValue2Set.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.panel3.SuspendLayout();
            this.grpToxicMass.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpInterpolation
            // 
            this.grpInterpolation.Controls.Add(this.btnMore);
            this.grpInterpolation.Controls.Add(this.rdbMin);
            this.grpInterpolation.Controls.Add(this.rdbMax);
            this.grpInterpolation.Controls.Add(this.rdbReplace);
            this.grpInterpolation.Location = new System.Drawing.Point(270, 90);
            this.grpInterpolation.Margin = new System.Windows.Forms.Padding(4);
            this.grpInterpolation.Name = "grpInterpolation";
            this.grpInterpolation.Padding = new System.Windows.Forms.Padding(4);
            this.grpInterpolation.Size = new System.Drawing.Size(290, 101);
            this.grpInterpolation.TabIndex = 4;
            this.grpInterpolation.TabStop = false;
            this.grpInterpolation.Text = "Interpolation Options";
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(199, 19);
            this.btnMore.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(74, 25);
            this.btnMore.TabIndex = 4;
            this.btnMore.Text = "More ...";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // rdbMin
            // 
            this.rdbMin.AutoSize = true;
            this.rdbMin.Location = new System.Drawing.Point(11, 75);
            this.rdbMin.Margin = new System.Windows.Forms.Padding(4);
            this.rdbMin.Name = "rdbMin";
            this.rdbMin.Size = new System.Drawing.Size(109, 19);
            this.rdbMin.TabIndex = 2;
            this.rdbMin.Tag = "2";
            this.rdbMin.Text = "Minimum Value";
            this.rdbMin.UseVisualStyleBackColor = true;
            this.rdbMin.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbMax
            // 
            this.rdbMax.AutoSize = true;
            this.rdbMax.Location = new System.Drawing.Point(11, 49);
            this.rdbMax.Margin = new System.Windows.Forms.Padding(4);
            this.rdbMax.Name = "rdbMax";
            this.rdbMax.Size = new System.Drawing.Size(111, 19);
            this.rdbMax.TabIndex = 1;
            this.rdbMax.Tag = "1";
            this.rdbMax.Text = "Maximum Value";
            this.rdbMax.UseVisualStyleBackColor = true;
            this.rdbMax.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbReplace
            // 
            this.rdbReplace.AutoSize = true;
            this.rdbReplace.Checked = true;
            this.rdbReplace.Location = new System.Drawing.Point(11, 22);
            this.rdbReplace.Margin = new System.Windows.Forms.Padding(4);
            this.rdbReplace.Name = "rdbReplace";
            this.rdbReplace.Size = new System.Drawing.Size(94, 19);
            this.rdbReplace.TabIndex = 0;
            this.rdbReplace.TabStop = true;
            this.rdbReplace.Tag = "0";
            this.rdbReplace.Text = "Replacement";
            this.rdbReplace.UseVisualStyleBackColor = true;
            this.rdbReplace.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // grpValue2Set
            // 
            this.grpValue2Set.Controls.Add(this.rdbProfile);
            this.grpValue2Set.Controls.Add(this.txtLevel);
            this.grpValue2Set.Controls.Add(this.rdbXYZ);
            this.grpValue2Set.Controls.Add(this.rdbConst);
            this.grpValue2Set.Location = new System.Drawing.Point(4, 90);
            this.grpValue2Set.Margin = new System.Windows.Forms.Padding(4);
            this.grpValue2Set.Name = "grpValue2Set";
            this.grpValue2Set.Padding = new System.Windows.Forms.Padding(4);
            this.grpValue2Set.Size = new System.Drawing.Size(260, 101);
            this.grpValue2Set.TabIndex = 3;
            this.grpValue2Set.TabStop = false;
            this.grpValue2Set.Text = "Values to Set";
            // 
            // rdbProfile
            // 
            this.rdbProfile.AutoSize = true;
            this.rdbProfile.Location = new System.Drawing.Point(11, 75);
            this.rdbProfile.Margin = new System.Windows.Forms.Padding(4);
            this.rdbProfile.Name = "rdbProfile";
            this.rdbProfile.Size = new System.Drawing.Size(117, 19);
            this.rdbProfile.TabIndex = 4;
            this.rdbProfile.Tag = "3";
            this.rdbProfile.Text = "From Profile Data";
            this.rdbProfile.UseVisualStyleBackColor = true;
            this.rdbProfile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // txtLevel
            // 
            this.txtLevel.Location = new System.Drawing.Point(164, 22);
            this.txtLevel.Margin = new System.Windows.Forms.Padding(4);
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.Size = new System.Drawing.Size(81, 23);
            this.txtLevel.TabIndex = 4;
            this.txtLevel.Text = "0";
            this.txtLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // rdbXYZ
            // 
            this.rdbXYZ.AutoSize = true;
            this.rdbXYZ.Location = new System.Drawing.Point(11, 49);
            this.rdbXYZ.Margin = new System.Windows.Forms.Padding(4);
            this.rdbXYZ.Name = "rdbXYZ";
            this.rdbXYZ.Size = new System.Drawing.Size(151, 19);
            this.rdbXYZ.TabIndex = 1;
            this.rdbXYZ.Tag = "1";
            this.rdbXYZ.Text = "From Scatter (XYZ) Data";
            this.rdbXYZ.UseVisualStyleBackColor = true;
            this.rdbXYZ.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Checked = true;
            this.rdbConst.Location = new System.Drawing.Point(11, 22);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(4);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(73, 19);
            this.rdbConst.TabIndex = 0;
            this.rdbConst.TabStop = true;
            this.rdbConst.Tag = "0";
            this.rdbConst.Text = "Constant";
            this.rdbConst.UseVisualStyleBackColor = true;
            this.rdbConst.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbMesh);
            this.groupBox2.Location = new System.Drawing.Point(4, 4);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(260, 80);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(11, 49);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(189, 19);
            this.rdbRegions.TabIndex = 3;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only Grid Cells Inside Polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbMesh
            // 
            this.rdbMesh.AutoSize = true;
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(11, 22);
            this.rdbMesh.Margin = new System.Windows.Forms.Padding(4);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Size = new System.Drawing.Size(92, 19);
            this.rdbMesh.TabIndex = 2;
            this.rdbMesh.TabStop = true;
            this.rdbMesh.Tag = "0";
            this.rdbMesh.Text = "All Grid Cells";
            this.rdbMesh.UseVisualStyleBackColor = true;
            this.rdbMesh.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxClass);
            this.groupBox1.Controls.Add(this.rdbOneClass);
            this.groupBox1.Controls.Add(this.rdbAllClasses);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox1.Location = new System.Drawing.Point(0, 201);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(862, 52);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Class Options";
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(311, 22);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(249, 23);
            this.cbxClass.TabIndex = 3;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // rdbOneClass
            // 
            this.rdbOneClass.Checked = true;
            this.rdbOneClass.Location = new System.Drawing.Point(150, 22);
            this.rdbOneClass.Margin = new System.Windows.Forms.Padding(4);
            this.rdbOneClass.Name = "rdbOneClass";
            this.rdbOneClass.Size = new System.Drawing.Size(158, 23);
            this.rdbOneClass.TabIndex = 2;
            this.rdbOneClass.TabStop = true;
            this.rdbOneClass.Tag = "0";
            this.rdbOneClass.Text = "A Specific Class:";
            this.rdbOneClass.UseVisualStyleBackColor = true;
            this.rdbOneClass.CheckedChanged += new System.EventHandler(this.rdbOneClass_CheckedChanged);
            // 
            // rdbAllClasses
            // 
            this.rdbAllClasses.Location = new System.Drawing.Point(11, 22);
            this.rdbAllClasses.Margin = new System.Windows.Forms.Padding(4);
            this.rdbAllClasses.Name = "rdbAllClasses";
            this.rdbAllClasses.Size = new System.Drawing.Size(132, 23);
            this.rdbAllClasses.TabIndex = 1;
            this.rdbAllClasses.Tag = "0";
            this.rdbAllClasses.Text = "For All Classes";
            this.rdbAllClasses.UseVisualStyleBackColor = true;
            this.rdbAllClasses.CheckedChanged += new System.EventHandler(this.rdbAllClasses_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(440, 7);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 26);
            this.btnClose.TabIndex = 52;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(323, 7);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 26);
            this.btnSave.TabIndex = 51;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(32, 7);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(190, 26);
            this.btnInterp.TabIndex = 50;
            this.btnInterp.Text = "Apply Defined Conditions";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox5.Size = new System.Drawing.Size(862, 142);
            this.groupBox5.TabIndex = 48;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon Files";
            // 
            // lstLine
            // 
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 20);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(854, 84);
            this.lstLine.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 104);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(854, 34);
            this.panel1.TabIndex = 6;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(130, 4);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 26);
            this.btnDelLine.TabIndex = 6;
            this.btnDelLine.Text = "Remove File";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(28, 4);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 26);
            this.btnAddLine.TabIndex = 0;
            this.btnAddLine.Text = "Add File";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.rdbBottomLayer);
            this.groupBox7.Controls.Add(this.nudLayer);
            this.groupBox7.Controls.Add(this.rdbOneLayer);
            this.groupBox7.Controls.Add(this.rdbAllLayer);
            this.groupBox7.Location = new System.Drawing.Point(270, 4);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox7.Size = new System.Drawing.Size(290, 80);
            this.groupBox7.TabIndex = 2;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Layer Options";
            // 
            // nudLayer
            // 
            this.nudLayer.Enabled = false;
            this.nudLayer.Location = new System.Drawing.Point(203, 50);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4);
            this.nudLayer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(70, 23);
            this.nudLayer.TabIndex = 3;
            this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.AutoSize = true;
            this.rdbOneLayer.Location = new System.Drawing.Point(11, 49);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(4);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(111, 19);
            this.rdbOneLayer.TabIndex = 2;
            this.rdbOneLayer.Tag = "0";
            this.rdbOneLayer.Text = "A Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayer
            // 
            this.rdbAllLayer.AutoSize = true;
            this.rdbAllLayer.Checked = true;
            this.rdbAllLayer.Location = new System.Drawing.Point(11, 22);
            this.rdbAllLayer.Margin = new System.Windows.Forms.Padding(4);
            this.rdbAllLayer.Name = "rdbAllLayer";
            this.rdbAllLayer.Size = new System.Drawing.Size(95, 19);
            this.rdbAllLayer.TabIndex = 1;
            this.rdbAllLayer.TabStop = true;
            this.rdbAllLayer.Tag = "0";
            this.rdbAllLayer.Text = "For All Layers";
            this.rdbAllLayer.UseVisualStyleBackColor = true;
            this.rdbAllLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.grpToxicMass);
            this.panel3.Controls.Add(this.grpValue2Set);
            this.panel3.Controls.Add(this.grpInterpolation);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Controls.Add(this.groupBox7);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(862, 253);
            this.panel3.TabIndex = 0;
            // 
            // grpToxicMass
            // 
            this.grpToxicMass.Controls.Add(this.rdbUnitArea);
            this.grpToxicMass.Controls.Add(this.rdbMassToxSed);
            this.grpToxicMass.Controls.Add(this.rdbUnitVolume);
            this.grpToxicMass.Location = new System.Drawing.Point(567, 92);
            this.grpToxicMass.Margin = new System.Windows.Forms.Padding(4);
            this.grpToxicMass.Name = "grpToxicMass";
            this.grpToxicMass.Padding = new System.Windows.Forms.Padding(4);
            this.grpToxicMass.Size = new System.Drawing.Size(287, 101);
            this.grpToxicMass.TabIndex = 3;
            this.grpToxicMass.TabStop = false;
            this.grpToxicMass.Text = "Bed Mass Specification";
            this.grpToxicMass.Visible = false;
            // 
            // rdbUnitArea
            // 
            this.rdbUnitArea.AutoSize = true;
            this.rdbUnitArea.Location = new System.Drawing.Point(14, 49);
            this.rdbUnitArea.Margin = new System.Windows.Forms.Padding(4);
            this.rdbUnitArea.Name = "rdbUnitArea";
            this.rdbUnitArea.Size = new System.Drawing.Size(228, 19);
            this.rdbUnitArea.TabIndex = 17;
            this.rdbUnitArea.Tag = "1";
            this.rdbUnitArea.Text = "Unit Area Contaminant Mass (mg/m2)";
            this.rdbUnitArea.UseVisualStyleBackColor = true;
            // 
            // rdbMassToxSed
            // 
            this.rdbMassToxSed.AutoSize = true;
            this.rdbMassToxSed.Checked = true;
            this.rdbMassToxSed.Location = new System.Drawing.Point(14, 75);
            this.rdbMassToxSed.Margin = new System.Windows.Forms.Padding(4);
            this.rdbMassToxSed.Name = "rdbMassToxSed";
            this.rdbMassToxSed.Size = new System.Drawing.Size(144, 19);
            this.rdbMassToxSed.TabIndex = 16;
            this.rdbMassToxSed.TabStop = true;
            this.rdbMassToxSed.Tag = "1";
            this.rdbMassToxSed.Text = "Mass Tox/Sed (mg/kg)";
            this.rdbMassToxSed.UseVisualStyleBackColor = true;
            // 
            // rdbUnitVolume
            // 
            this.rdbUnitVolume.AutoSize = true;
            this.rdbUnitVolume.Location = new System.Drawing.Point(14, 22);
            this.rdbUnitVolume.Margin = new System.Windows.Forms.Padding(4);
            this.rdbUnitVolume.Name = "rdbUnitVolume";
            this.rdbUnitVolume.Size = new System.Drawing.Size(244, 19);
            this.rdbUnitVolume.TabIndex = 15;
            this.rdbUnitVolume.Tag = "0";
            this.rdbUnitVolume.Text = "Unit Volume Contaminant Mass (mg/m3)";
            this.rdbUnitVolume.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.groupBox5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 253);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(862, 142);
            this.panel4.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnSave);
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 605);
            this.panel6.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(862, 40);
            this.panel6.TabIndex = 9;
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 20);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(854, 19);
            this.progressBar1.TabIndex = 0;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.progressBar1);
            this.groupBox8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox8.Location = new System.Drawing.Point(0, 562);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox8.Size = new System.Drawing.Size(862, 43);
            this.groupBox8.TabIndex = 5;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Progress";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lstPoint);
            this.groupBox6.Controls.Add(this.panel2);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Enabled = false;
            this.groupBox6.Location = new System.Drawing.Point(0, 395);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox6.Size = new System.Drawing.Size(862, 167);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data Files";
            // 
            // lstPoint
            // 
            this.lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoint.FormattingEnabled = true;
            this.lstPoint.ItemHeight = 15;
            this.lstPoint.Location = new System.Drawing.Point(4, 20);
            this.lstPoint.Margin = new System.Windows.Forms.Padding(4);
            this.lstPoint.Name = "lstPoint";
            this.lstPoint.Size = new System.Drawing.Size(854, 109);
            this.lstPoint.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDelPoint);
            this.panel2.Controls.Add(this.btnAddPoint);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 129);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(854, 34);
            this.panel2.TabIndex = 9;
            // 
            // btnDelPoint
            // 
            this.btnDelPoint.Location = new System.Drawing.Point(130, 4);
            this.btnDelPoint.Margin = new System.Windows.Forms.Padding(4);
            this.btnDelPoint.Name = "btnDelPoint";
            this.btnDelPoint.Size = new System.Drawing.Size(88, 26);
            this.btnDelPoint.TabIndex = 6;
            this.btnDelPoint.Text = "Remove File";
            this.btnDelPoint.UseVisualStyleBackColor = true;
            this.btnDelPoint.Click += new System.EventHandler(this.btnDelPoint_Click);
            // 
            // btnAddPoint
            // 
            this.btnAddPoint.Location = new System.Drawing.Point(28, 4);
            this.btnAddPoint.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new System.Drawing.Size(88, 26);
            this.btnAddPoint.TabIndex = 0;
            this.btnAddPoint.Text = "Add File";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new System.EventHandler(this.btnAddPoint_Click);
            // 
            // rdbBottomLayer
            // 
            this.rdbBottomLayer.Location = new System.Drawing.Point(170, 20);
            this.rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomLayer.Name = "rdbBottomLayer";
            this.rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            this.rdbBottomLayer.TabIndex = 6;
            this.rdbBottomLayer.Tag = "0";
            this.rdbBottomLayer.Text = "Bottom Layer";
            this.rdbBottomLayer.UseVisualStyleBackColor = true;
            this.rdbBottomLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // frmInterpClass
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(862, 645);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterpClass";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Interpolate Classed Data";
            this.grpInterpolation.ResumeLayout(false);
            this.grpInterpolation.PerformLayout();
            this.grpValue2Set.ResumeLayout(false);
            this.grpValue2Set.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.panel3.ResumeLayout(false);
            this.grpToxicMass.ResumeLayout(false);
            this.grpToxicMass.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Designer

        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the all-layer, one-layer and bottom-layer radio buttons; the spinner is
            // editable only while A Specific Layer is checked.
            nudLayer.Enabled = rdbOneLayer.Checked;
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            // The prompt order sets the indices read back below: 0 power, 1 neighbour count, 2
            // quadrant count.
            int nopts = 3;
            int iv = 0;
            EVRALIX.EE_General.GenOpts.Caption = "Interpolation Options";
            EVRALIX.EE_General.GenOpts.nOpts = nopts;
            EVRALIX.EE_General.GenOpts.Prompt = new System.String[nopts];
            EVRALIX.EE_General.GenOpts.Def = new System.String[nopts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new System.String[nopts];

            EVRALIX.EE_General.GenOpts.Prompt[iv] = "Order of IDW Interpolation";
            EVRALIX.EE_General.GenOpts.Def[iv++] = m_power.ToString();

            EVRALIX.EE_General.GenOpts.Prompt[iv] = "Number of Neighbour Points";
            EVRALIX.EE_General.GenOpts.Def[iv++] = m_neighbours.ToString();

            EVRALIX.EE_General.GenOpts.Prompt[iv] = "Number of Quadrants";
            EVRALIX.EE_General.GenOpts.Def[iv++] = m_quads.ToString();

            // frmOptionView works on the shared GenOpts arrays filled above, and the values are
            // read back from Def only when it returns OK.
            EVRALIX.frmOptionView frmOpts = new EVRALIX.frmOptionView(null, false);
            if (frmOpts.ShowDialog(this) == DialogResult.OK)
            {
                // An entry that does not parse sets its field to 0, because TryParse writes its
                // out value even on failure.
                var temp0 = Double.TryParse(EVRALIX.EE_General.GenOpts.Def[0], out m_power);
                var temp1 = Int32.TryParse(EVRALIX.EE_General.GenOpts.Def[1], out m_neighbours);
                var temp2 = Int32.TryParse(EVRALIX.EE_General.GenOpts.Def[2], out m_quads);
            }
        }

        private void SetToolTips()
        {
            // A single ToolTip instance serves every control on the form.
            var toolTip = new ToolTip();
            toolTip.SetToolTip(this.rdbMesh, "All grid cells will be modified");
            toolTip.SetToolTip(this.rdbRegions, "Only grid cells inside polygons will be modified");
            toolTip.SetToolTip(this.rdbConst, "Modify with a constant value");
            toolTip.SetToolTip(this.txtLevel, "Value to set grid cells");
            toolTip.SetToolTip(this.rdbAllClasses, "All classes will be modified");
            toolTip.SetToolTip(this.rdbOneClass, "Only specified class will be modified");
            toolTip.SetToolTip(this.cbxClass, "Select the class to update");
            toolTip.SetToolTip(this.rdbAllLayer, "All layers will be modified");
            toolTip.SetToolTip(this.rdbBottomLayer, "Bottom layer will be modified");
            toolTip.SetToolTip(this.rdbOneLayer, "Only specified layer will be modified");
            toolTip.SetToolTip(this.rdbProfile, "Modify with profile data from files");
            toolTip.SetToolTip(this.rdbXYZ, "Modify with data points from files");
            toolTip.SetToolTip(this.rdbReplace, "Update grid cells with interpolated values from data");
            toolTip.SetToolTip(this.rdbMax, "Update a grid cell only if the data is higher its value");
            toolTip.SetToolTip(this.rdbMin, "Update a grid cell only if the data is lower its value");
            toolTip.SetToolTip(this.lstLine, "List of polygon files for cell checking");
            toolTip.SetToolTip(this.btnAddLine, "Add a polygon file");
            toolTip.SetToolTip(this.btnDelLine, "Remove the selected polygon file");
            toolTip.SetToolTip(this.lstPoint, "List of data files will be used");
            toolTip.SetToolTip(this.btnAddPoint, "Add a XYZ scatter data file");
            toolTip.SetToolTip(this.btnDelPoint, "Remove the selected XYZ scatter data file");
            toolTip.SetToolTip(this.btnInterp, "Start processing for grid cells");
            toolTip.SetToolTip(this.btnSave, "Apply the changes to grid cells and return");
            toolTip.SetToolTip(this.btnClose, "Close this form without changing grid cells");
            toolTip.SetToolTip(this.btnMore, "Interpolation options");
        }

        /// <summary>
        /// Runs on data binding and on user selection; the radio buttons reflect the module-wide
        /// BedInputUnits value, so the result is the same whichever class is selected.
        /// </summary>
        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The general constructor's group 5 has no module to sync from.
            if (m_type == 5 && m_toxmod != null)
            {
                ChemFateClass cls = m_Classes[cbxClass.SelectedIndex];
                if (m_toxmod.ControlData.BedInputUnits == 0)
                    rdbUnitVolume.Checked = true;
                if (m_toxmod.ControlData.BedInputUnits == 1)
                    rdbMassToxSed.Checked = true;
                if (m_toxmod.ControlData.BedInputUnits == 2)
                    rdbUnitArea.Checked = true;
            }
        }

        private void rdbAllClasses_CheckedChanged(object sender, EventArgs e)
        {
            // Only the checked transition acts here, and it disables the combo box;
            // rdbOneClass_CheckedChanged enables it again when the other option is chosen.
            if (rdbAllClasses.Checked)
                cbxClass.Enabled = !rdbAllClasses.Checked;
        }

        private void rdbOneClass_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the combo box again when a single class is chosen, including when
            // AllowChangeClass had disabled it in the constructor.
            if (rdbOneClass.Checked)
                cbxClass.Enabled = rdbOneClass.Checked;
        }
    }
}
