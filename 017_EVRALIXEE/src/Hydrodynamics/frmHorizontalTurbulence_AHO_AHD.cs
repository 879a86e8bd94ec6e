/*
 * Provides a dialog that edits the horizontal turbulence settings held on the model's HydroModule:
 * background eddy viscosity AHO, Smagorinsky coefficient AHD, the ISHDMF option flags, a time
 * filter flag, wall roughness, a cell aspect-ratio limit and a polygon-selected subset of cells.
 * On Load, SetControls copies module values into the controls and into three per-cell working
 * arrays sized to the grid cell count LC. The Assign button edits those working arrays through an
 * interpolation dialog. Only the OK button's GetControls writes controls and arrays back to the
 * module. The sign of AHO marks cell-area multiplier mode and the sign of AHD marks spatially
 * varying maps, so the text boxes always show absolute values.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE.Hydrodynamics
{
    public class frmHorizontalTurbulence_AHO_AHD : frmBase
    {
        /// <summary>
        /// Model whose Grid and HydroModule the form reads and writes; only the Model constructor
        /// sets it.
        /// </summary>
        private Model m_model; 
        private int nHMDCells;
        private HydrodynamicModule m_hyd;
        private int m_TurbOpt;

        int top = 50;

        /// <summary>
        /// Working copy of the per-cell multiplicative factor, indexed 0..LC-1 like the grid cells;
        /// it reaches the module only when OK is pressed with spatial mode on.
        /// </summary>
        public  float[] m_AHOMF;
        /// <summary>
        /// Working per-cell AHO map; the spatial-mode text box shows its average, and Assign
        /// replaces it.
        /// </summary>
        public float[] m_MapAHO;
        /// <summary>
        /// Working per-cell AHD map, handled the same way as the AHO map.
        /// </summary>
        public float[] m_MapAHD;

        /// <summary>
        /// Parameterless constructor only builds the controls; m_model and m_hyd stay unset.
        /// </summary>
        public frmHorizontalTurbulence_AHO_AHD()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist, then caches the model's
        /// HydroModule for every later read and write.
        /// </summary>
        public frmHorizontalTurbulence_AHO_AHD(Model model) : this()
        {
            m_model = model;
            m_hyd = m_model.HydroModule;
        }

        #region "Control Loading"
        /// <summary>
        /// Loads module values into the controls. The aspect-ratio and wall-roughness rows are
        /// hidden first and reappear only when their checkbox handlers run after Checked is set to
        /// true.
        /// </summary>
        private void SetControlHorizontal()
        {
            lblXYRATIO.Visible = false;
            txtXYRATIO.Visible = false;
            lblWallRoughness.Visible = false;
            txtZBRWALL.Visible = false;

            // Text is filled even while the box is hidden, so the stored value shows once its
            // checkbox reveals it.
            txtZBRWALL.Text = m_hyd.ZBRWALL.ToString();
            txtXYRATIO.Text = m_hyd.XYRATIO.ToString();

            // Absolute values are shown because the sign only encodes a mode;
            // chkCellAreaMultiplier and chkSpatial carry that meaning instead.
            txtAHO.Text = Math.Abs(m_hyd.AHO).ToString();
            txtAHD.Text = Math.Abs(m_hyd.AHD).ToString();

            // ISHDMF table: 1 is Smagorinsky only, 2 adds constituent diffusion, 3 adds wall drag
            // and 4 adds both. Any other value, such as 0, turns Smagorinsky off.
            // GetControlHorizontal applies the same table in reverse.
            if (m_hyd.ISHDMF == 1)
            {
                chkSmagorinsky.Checked = true;
                chkConstituentDiffusion.Checked = false;
                chkVerticalWallDrag.Checked = false;
            }
            else if (m_hyd.ISHDMF == 2)
            {
                chkConstituentDiffusion.Checked = true;
                chkSmagorinsky.Checked = true;
                chkVerticalWallDrag.Checked = false;
            }
            else if (m_hyd.ISHDMF == 3)
            {
                chkConstituentDiffusion.Checked = false;
                chkSmagorinsky.Checked = true;
                chkVerticalWallDrag.Checked = true;
            }
            else if (m_hyd.ISHDMF == 4)
            {
                chkVerticalWallDrag.Checked = true;
                chkConstituentDiffusion.Checked = true;
                chkSmagorinsky.Checked = true;
            }
            else
            {
                chkSmagorinsky.Checked = false;
                // Called directly because CheckedChanged fires only when the value changes; if the
                // box is already unchecked, the AHD controls would otherwise stay visible.
                chkSmagorinsky_CheckedChanged(null, null);
            }

            // Runs after the ISHDMF block because chkSmagorinsky_CheckedChanged forces chkFilter
            // to match Smagorinsky; setting it here lets the stored flag win.
            if (m_hyd.ISHDMFFilter == 1)
            {
                chkFilter.Checked = true;
            }
            else
            {
                chkFilter.Checked = false;
            }

            // Only ever checks the box; an XYRATIO of 0 or less leaves the designer's unchecked
            // state.
            if (m_hyd.XYRATIO > 0)
            {
                chkLargeCellAspectRatio.Checked = true;
            }

            if (m_hyd.AHO < 0)
            {
                chkCellAreaMultiplier.Checked = true;
            }

            txtFile.Text = m_hyd.HMDSubSetFile;

            // Missing module arrays are created zero-filled with length LC, so the copies below
            // and the writes in GetControlHorizontal have room for every cell.
            int LC = m_model.Grid.LC;
            if (m_hyd.AHOMF == null)
                m_hyd.AHOMF = new float[LC];
            if (m_hyd.MapAHO == null)
                m_hyd.MapAHO = new float[LC];
            if (m_hyd.MapAHD == null)
                m_hyd.MapAHD = new float[LC];

            // New arrays keep dialog edits away from the module until OK; Cancel leaves the module
            // untouched.
            m_AHOMF = new float[LC];
            m_MapAHO = new float[LC];
            m_MapAHD = new float[LC];

            Array.Copy(m_hyd.AHOMF, m_AHOMF, LC);
            Array.Copy(m_hyd.MapAHO, m_MapAHO, LC);
            Array.Copy(m_hyd.MapAHD, m_MapAHD, LC);
        }

        /// <summary>
        /// A null model leaves the controls at their designer defaults.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null)
                return;
            SetControlHorizontal();
        }
        #endregion

        #region "Control to Module"
        /// <summary>
        /// Public entry for writing the dialog back to the module; btnOK_Click calls it.
        /// </summary>
        public void GetControls()
        {
            GetControlHorizontal();
        }

        /// <summary>
        /// Writes in a fixed order: the file path and parsed AHO and AHD, then the per-cell arrays,
        /// then the AHD sign, then the ISHDMF and filter flags, then the remaining scalars.
        /// Unparseable text becomes 0.
        /// </summary>
        private void GetControlHorizontal()
        {
            m_hyd.HMDSubSetFile = txtFile.Text;

            m_hyd.AHO = double.TryParse(txtAHO.Text, out double parsedAHO) ? parsedAHO : 0;
            m_hyd.AHD = double.TryParse(txtAHD.Text, out double parsedAHD) ? parsedAHD : 0;

            // Spatial mode copies the working arrays element by element into module arrays that
            // SetControlHorizontal already sized to LC. AHO keeps the average parsed from the
            // disabled text box.
            if (chkSpatial.Checked)
            {
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    m_hyd.AHOMF[i] = m_AHOMF[i];
                    m_hyd.MapAHO[i] = m_MapAHO[i];
                    m_hyd.MapAHD[i] = m_MapAHD[i];
                }
            }
            else
            {
                //  Make these negative.  -1 * curVal
                if (chkCellAreaMultiplier.Checked)
                {
                    double aho;
                    float ahomf;
                    Cell c;

                    aho = Math.Abs(m_hyd.AHO);

                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        c = m_model.Grid.Cells[i];
                        ahomf = (float)aho;

                        m_hyd.AHOMF[i] = ahomf;
                        m_hyd.MapAHO[i] = ahomf * c.DX * c.DY;

                        m_hyd.MapAHO[i] = m_hyd.isHMD(i) ? m_hyd.MapAHO[i] : float.NaN;
                    }

                    // A negative AHO is what the load handler reads back to re-check the
                    // multiplier box.
                    m_hyd.AHO = -1 * Math.Abs(m_hyd.AHO);
                }
                else
                {

                    // In constant mode every cell gets MapAHO = AHO, and the factor is derived
                    // back by dividing by the area; for example, AHO 1 on a 100 by 50 cell gives
                    // AHOMF 0.0002.
                    m_hyd.AHO = Math.Abs(m_hyd.AHO);

                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        var c = m_model.Grid.Cells[i];
                        m_hyd.MapAHO[i] = (float)m_hyd.AHO;
                        m_hyd.AHOMF[i] = m_hyd.MapAHO[i] / (c.DX * c.DY);

                        m_hyd.MapAHO[i] = m_hyd.isHMD(i) ? m_hyd.MapAHO[i] : float.NaN;
                    }
                }

                // Fills the form's working AHD map with the constant value and reapplies the
                // subset mask, NaN outside subset cells, to the module's AHO map.
                m_hyd.AHD = Math.Abs(m_hyd.AHD);
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    m_MapAHD[i] = (float)m_hyd.AHD;
                    m_hyd.MapAHO[i] = m_hyd.isHMD(i) ? m_hyd.MapAHO[i] : float.NaN;
                }
            }

            // The AHD sign records spatial mode; the load handler checks chkSpatial when AHD is
            // below zero.
            if (chkSpatial.Checked)
            {
                m_hyd.AHD = -1 * Math.Abs(m_hyd.AHD);
            }
            else
            {
                m_hyd.AHD = Math.Abs(m_hyd.AHD);
            }

            // With Smagorinsky on, the four branches cover every checkbox combination, so ISHDMF
            // is always 1 to 4. The filter flag is kept only in that case.
            if (chkSmagorinsky.Checked)
            {
                if (!chkConstituentDiffusion.Checked && !chkVerticalWallDrag.Checked)
                {
                    m_hyd.ISHDMF = 1;
                }
                else if (chkConstituentDiffusion.Checked && !chkVerticalWallDrag.Checked)
                {
                    m_hyd.ISHDMF = 2;
                }
                else if (!chkConstituentDiffusion.Checked && chkVerticalWallDrag.Checked)
                {
                    m_hyd.ISHDMF = 3;
                }
                else if (chkConstituentDiffusion.Checked && chkVerticalWallDrag.Checked)
                {
                    m_hyd.ISHDMF = 4;
                }

                if (chkFilter.Checked)
                {
                    m_hyd.ISHDMFFilter = 1;
                }
                else
                {
                    m_hyd.ISHDMFFilter = 0;
                }
            }
            else
            {
                m_hyd.ISHDMF = 0;
                m_hyd.ISHDMFFilter = 0;
            }

            // 1 or 0 here; the load handler treats any value above 0 as subset mode.
            m_hyd.ISEVER = chkSubsetCells.Checked ? 1 : 0;
            m_hyd.ZBRWALL = double.TryParse(txtZBRWALL.Text, out double zbrwall) ? zbrwall : 0;
            m_hyd.XYRATIO = float.TryParse(txtXYRATIO.Text, out float xyratio) ? xyratio : 0;
        }
        #endregion

        #region "Control Changes"

        /// <summary>
        /// Shows the roughness row only with wall drag on. Unchecking resets the text to a tiny
        /// roughness, which is what GetControlHorizontal then saves.
        /// </summary>
        private void chkVerticalWallDrag_CheckedChanged(object sender, EventArgs e)
        {
            lblWallRoughness.Visible = chkVerticalWallDrag.Checked;
            txtZBRWALL.Visible = chkVerticalWallDrag.Checked;
            if (chkVerticalWallDrag.Checked == false)
            {
                txtZBRWALL.Text = "2.0E-6"; //  (m) no or nearly no wall drag   
            }
        }


        /// <summary>
        /// Unchecking writes 0, which saves XYRATIO as 0; SetControlHorizontal then leaves this box
        /// unchecked on the next load.
        /// </summary>
        private void chkLargeCellAspectRatio_CheckedChanged(object sender, EventArgs e)
        {
            lblXYRATIO.Visible = chkLargeCellAspectRatio.Checked;
            txtXYRATIO.Visible = chkLargeCellAspectRatio.Checked;
            if (chkLargeCellAspectRatio.Checked == false)
            {
                txtXYRATIO.Text = "0";
            }

        }

        private void chkCellAreaMultiplier_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLabels();
        }

        /// <summary>
        /// Spatial mode takes precedence because it disables the multiplier box, and the text boxes
        /// then show averages. Otherwise the AHO label follows the multiplier box.
        /// </summary>
        private void UpdateLabels()
        {
            string aho_mf_label = "Multiplicative Factor for AHO (AHO = MF * Cell Area):";
            string aho_label = "Background Horizontal Eddy Viscosity (AHO, m²/s):";
            string ahd_label = "Smagorinsky Coefficient (AHD, dimensionless):";

            if (chkSpatial.Checked)
            {
                lblAHO.Text = "Average " + aho_label;
                lblAHD.Text = "Average " + ahd_label;
            }
            else
            {
                if (chkCellAreaMultiplier.Checked)
                {
                    lblAHO.Text = "Constant " + aho_mf_label;
                }
                else
                {
                    lblAHO.Text = "Constant " + aho_label;
                }

                lblAHD.Text = "Constant " + ahd_label;
            }
        }

        /// <summary>
        /// Shows the Assign controls and locks the constant inputs while spatial mode is on. The
        /// multiplier box is cleared first, then re-checked if any working AHO value is negative;
        /// each change runs UpdateLabels.
        /// </summary>
        private void chkSpatial_CheckedChanged(object sender, EventArgs e)
        {
            lblCoefficient.Visible = chkSpatial.Checked;
            cbxCoefficient.Visible = chkSpatial.Checked;
            btnAssign.Visible = chkSpatial.Checked;

            txtAHO.Enabled = chkSpatial.Checked == false;
            txtAHD.Enabled = chkSpatial.Checked == false;
            chkCellAreaMultiplier.Enabled = chkSpatial.Checked == false;

            if (chkSpatial.Checked)
            {
                chkCellAreaMultiplier.Checked = false;

                // Averages come from GetAHxAverage, so an empty map shows NaN.
                txtAHO.Text = GetAHxAverage(m_MapAHO).ToString("F4");
                txtAHD.Text = GetAHxAverage(m_MapAHD).ToString("F4");

                chkCellAreaMultiplier.Checked = m_MapAHO.Any(v => v < 0);
            }
            else
            {
                // Leaving spatial mode discards the shown averages and restores the module's
                // stored absolute values.
                txtAHO.Text = Math.Abs(m_model.HydroModule.AHO).ToString();
                txtAHD.Text = Math.Abs(m_model.HydroModule.AHD).ToString();
            }

            UpdateLabels();
        }

        /// <summary>
        /// Shows the browse controls and refreshes the cell count from the current mask.
        /// </summary>
        private void chkSubsetCells_CheckedChanged(object sender, EventArgs e)
        {
            btnBrowseSubset.Visible = chkSubsetCells.Checked;
            txtFile.Visible = chkSubsetCells.Checked;
            HMDCellProcessing();
        }

        /// <summary>
        /// Loads a polygon file and rebuilds the module's HMDCells mask. A cell is marked when its
        /// centre (Xc, Yc) passes the crossings test for any Polyline3D in the file. The mask is
        /// indexed by ID - 1, so cell IDs are treated as starting at 1.
        /// </summary>
        private void btnBrowseSubset_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Select a File";
            dialog.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*|All Files (*.*)|*.*";
            dialog.InitialDirectory = FolderSettings.GetWorkingFolder("");

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                OverlayLayer overlay = new OverlayLayer();
                overlay.LoadFromFileP2D(dialog.FileName);

                // build a list of polygons.
                List<Polyline3D> HMDPolygons = new List<Polyline3D>();
                foreach (object obj in overlay.Objects)
                {
                    if (obj is Polyline3D)
                    {
                        HMDPolygons.Add(obj as Polyline3D);
                    }
                }
                List<Cell> HMCells = new List<Cell>();

                // The mask is replaced and nHMDCells is zeroed before scanning, so a new file
                // fully replaces the earlier selection.
                m_hyd.HMDCells = new bool[m_model.Grid.LC];
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    m_hyd.HMDCells[i] = false;
                }
                m_hyd.nHMDCells = 0;


                foreach (var polygon in HMDPolygons)
                {
                    foreach (Cell c in m_model.Grid.Cells)
                    {
                        // The HMCells list stops a cell inside two overlapping polygons from being
                        // counted twice in nHMDCells.
                        if (!HMCells.Contains(c))
                        {
                            if (PointInPolygon.CrossingsTest(new Point3D(c.Xc, c.Yc, 0), polygon.Points, false) == true)
                            {
                                m_hyd.HMDCells[c.ID - 1] = true;
                                HMCells.Add(c);
                                m_hyd.nHMDCells++;
                            }
                        }
                    }
                }

                // Refreshes the count box before the message box reports the same count.
                HMDCellProcessing();

                DialogService.Show(string.Format("Found {0} EFDC+ cells inside {1} polygons contained in the cell selection file", m_hyd.nHMDCells, HMDPolygons.Count), EE_Config.ApplicationName(), MessageBoxButtons.OK);
                FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dialog.FileName));
                txtFile.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Counts true mask entries for cells whose ID - 1 falls within the mask, giving 0 when
        /// there is no mask. Without subset mode it shows LC, meaning every cell.
        /// </summary>
        private void HMDCellProcessing()
        {
            txtHMDCells.Text = "0";

            if (chkSubsetCells.Checked)
            {
                int numHMD = 0;
                foreach (Cell c in m_model.Grid.Cells)
                {
                    if (m_hyd.HMDCells != null && (c.ID - 1) < m_hyd.HMDCells.Length && m_hyd.HMDCells[c.ID - 1])
                    {
                        numHMD++;
                    }
                }
                txtHMDCells.Text = numHMD.ToString();
            }
            else
            {
                txtHMDCells.Text = m_model.Grid.LC.ToString();
            }
        }

        /// <summary>
        /// Index 0 edits the AHO map and index 1 edits the AHD map. Each opens the interpolation
        /// dialog seeded with the current working array and replaces it with Results on OK.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            if (cbxCoefficient.SelectedIndex == 0)
            {
                if (m_MapAHO == null)
                {
                    m_MapAHO = new float[m_model.Grid.LC];
                }
                frmInterp2D frm = new frmInterp2D(m_model.Grid, m_MapAHO);
                frm.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "AHO");
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    m_MapAHO = frm.Results;
                    int LC = m_model.Grid.LC;
                    // Negative interpolated AHO values are read as multiplicative factors: -0.001
                    // on a 100 by 50 cell gives AHOMF 0.001 and MapAHO 5. Positive values stay as
                    // viscosities, and the factor is derived by dividing by the area.
                    for (int id = 0; id < LC; id++)
                    {
                        if (m_MapAHO[id] < 0)
                        {
                            m_AHOMF[id] = Math.Abs(m_MapAHO[id]);
                            m_MapAHO[id] = m_AHOMF[id] * m_model.Grid.Cells[id].DX * m_model.Grid.Cells[id].DY;
                        }
                        else
                        {
                            m_AHOMF[id] = m_MapAHO[id] / (m_model.Grid.Cells[id].DX * m_model.Grid.Cells[id].DY);
                        }
                    }

                    txtAHO.Text = GetAHxAverage(m_MapAHO).ToString("F4");

                    chkCellAreaMultiplier.Checked = m_MapAHO.Any(v => v < 0);
                }
            }
            if (cbxCoefficient.SelectedIndex == 1)
            {
                if (m_MapAHD == null)
                {
                    m_MapAHD = new float[m_model.Grid.LC];
                }
                frmInterp2D frm = new frmInterp2D(m_model.Grid, m_MapAHD);
                frm.Text = string.Format("{0}: {1}", Constants.InterpolationFormTitle, "AHD");
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    m_MapAHD = frm.Results;
                    txtAHD.Text = GetAHxAverage(m_MapAHD).ToString("F4");
                }
            }
        }

        private void cbxCoefficient_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns [average, min, max] over the first LC entries, skipping NaN. When all values are
        /// equal, min is returned exactly. A null or all-NaN array gives [0, 0, 0]; for example,
        /// [1, NaN, 3] gives [2, 1, 3].
        /// </summary>
        public float[] GetAverage(float[] data)
        {
            float avg = 0;
            float sum = 0, min = float.MaxValue, max = float.MinValue;
            int count = 0;
            if (data != null)
            {
                for (int i = 0; i < m_model.Grid.LC; i++)
                {
                    if (!float.IsNaN(data[i]))
                    {
                        sum += data[i];
                        if (min > data[i]) min = data[i];
                        if (max < data[i]) max = data[i];
                        count++;
                    }
                }
            }
            if (count > 0)
            {
                avg = (min == max) ? min : sum / count;
                return [avg, min, max];
            }
            else
            {
                return [avg, 0, 0];
            }
        }

        /// <summary>
        /// Runs the array through the module's GetAHxMap, then averages the non-NaN results;
        /// returns NaN when none remain.
        /// </summary>
        public float GetAHxAverage(float[] data)
        {
            var mappedData = m_hyd.GetAHxMap(data).Where(v => !float.IsNaN(v));
            if (!mappedData.Any())
            {
                return float.NaN;
            }
            else
            {
                return mappedData.Average();
            }
        }
        #endregion

        #region "From Events"
        private void frmHydroHorizontalTurb_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Marking the event handled keeps it from reaching parent controls after help is shown.
        /// </summary>
        private void frmHydroHorizontalTurb_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var x = sender as Control;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Order matters: SetControls must fill the working arrays before checking chkSpatial
        /// triggers averaging over them. The multiplier box is set from the AHO sign before the
        /// spatial handler may override it.
        /// </summary>
        private void frmHydroHorizontalTurb_Load(object sender, EventArgs e)
        {
            SetControls(m_model);

            chkCellAreaMultiplier.Checked = (m_hyd.AHO < 0d);
            chkSpatial.Checked = (m_hyd.AHD < 0d);
            cbxCoefficient.SelectedIndex = 0;

            chkSubsetCells.Checked = m_hyd.ISEVER > 0;
            HMDCellProcessing();
        }

        /// <summary>
        /// btnOK's DialogResult closes the form after this write-back; Cancel never calls
        /// GetControls.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();
        }

        /// <summary>
        /// Hides the AHD inputs and the spatial option when Smagorinsky is off and forces spatial
        /// mode off, which restores the constant values. The filter box is enabled and checked to
        /// match.
        /// </summary>
        private void chkSmagorinsky_CheckedChanged(object sender, EventArgs e)
        {
            var use = chkSmagorinsky.Checked;
            lblAHD.Visible = use;
            txtAHD.Visible = use;
            chkSpatial.Visible = use;
            if (use == false)
            {
                chkSpatial.Checked = use;
            }
            chkFilter.Enabled = use;
            chkFilter.Checked = use;
        }

        #endregion

        #region "Windows Form Designer generated code"
        private IContainer components;
        private Panel pnlOK;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkSmagorinsky;
        private GroupBox grbMAPHMD;
        private TextBox txtXYRATIO;
        private Label lblXYRATIO;
        private TextBox txtZBRWALL;
        private Label lblWallRoughness;
        private GroupBox grpHEVD;
        private TextBox txtFile;
        private ComboBox cbxCoefficient;
        private Label lblCoefficient;
        private TextBox txtHMDCells;
        private Label label27;
        private CheckBox chkSubsetCells;
        private CheckBox chkSpatial;
        private Button btnBrowseSubset;
        private Button btnAssign;
        private CheckBox chkCellAreaMultiplier;
        private TextBox txtAHO;
        private Label lblAHO;
        private CheckBox chkVerticalWallDrag;
        private TextBox txtAHD;
        private Label lblAHD;
        private CheckBox chkConstituentDiffusion;
        private ToolTip toolTip1;
        private GroupBox grbAdvancedOpts;
        private CheckBox chkLargeCellAspectRatio;
        private CheckBox chkFilter;

        /// <summary>
        /// Disposing the components container also releases the tooltip created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; its CheckedChanged, Click and Load hookups make the handlers above run,
        /// including when code sets Checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pnlOK = new Panel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.chkSmagorinsky = new CheckBox();
            this.grbMAPHMD = new GroupBox();
            this.txtHMDCells = new TextBox();
            this.btnBrowseSubset = new Button();
            this.chkSubsetCells = new CheckBox();
            this.label27 = new Label();
            this.txtFile = new TextBox();
            this.txtXYRATIO = new TextBox();
            this.lblXYRATIO = new Label();
            this.txtZBRWALL = new TextBox();
            this.lblWallRoughness = new Label();
            this.grpHEVD = new GroupBox();
            this.cbxCoefficient = new ComboBox();
            this.lblCoefficient = new Label();
            this.chkSpatial = new CheckBox();
            this.btnAssign = new Button();
            this.txtAHO = new TextBox();
            this.chkCellAreaMultiplier = new CheckBox();
            this.lblAHO = new Label();
            this.txtAHD = new TextBox();
            this.lblAHD = new Label();
            this.chkVerticalWallDrag = new CheckBox();
            this.chkConstituentDiffusion = new CheckBox();
            this.toolTip1 = new ToolTip(this.components);
            this.chkLargeCellAspectRatio = new CheckBox();
            this.chkFilter = new CheckBox();
            this.grbAdvancedOpts = new GroupBox();
            this.pnlOK.SuspendLayout();
            this.grbMAPHMD.SuspendLayout();
            this.grpHEVD.SuspendLayout();
            this.grbAdvancedOpts.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOK
            // 
            this.pnlOK.Controls.Add(this.btnCancel);
            this.pnlOK.Controls.Add(this.btnOK);
            this.pnlOK.Dock = DockStyle.Bottom;
            this.pnlOK.Location = new Point(0, 454);
            this.pnlOK.Margin = new Padding(4, 3, 4, 3);
            this.pnlOK.Name = "pnlOK";
            this.pnlOK.Size = new Size(770, 51);
            this.pnlOK.TabIndex = 95;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(654, 13);
            this.btnCancel.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 27);
            this.btnCancel.TabIndex = 91;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(542, 13);
            this.btnOK.Margin = new Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(88, 27);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // chkSmagorinsky
            // 
            this.chkSmagorinsky.AutoSize = true;
            this.chkSmagorinsky.CheckAlign = ContentAlignment.TopLeft;
            this.chkSmagorinsky.Location = new Point(22, 13);
            this.chkSmagorinsky.Margin = new Padding(4, 3, 4, 3);
            this.chkSmagorinsky.Name = "chkSmagorinsky";
            this.chkSmagorinsky.Size = new Size(290, 19);
            this.chkSmagorinsky.TabIndex = 98;
            this.chkSmagorinsky.Text = "Use Smagorinsky Subgrid Turbulence Formulation";
            this.chkSmagorinsky.UseVisualStyleBackColor = true;
            this.chkSmagorinsky.CheckedChanged += new EventHandler(this.chkSmagorinsky_CheckedChanged);
            // 
            // grbMAPHMD
            // 
            this.grbMAPHMD.Controls.Add(this.txtHMDCells);
            this.grbMAPHMD.Controls.Add(this.btnBrowseSubset);
            this.grbMAPHMD.Controls.Add(this.chkSubsetCells);
            this.grbMAPHMD.Controls.Add(this.label27);
            this.grbMAPHMD.Controls.Add(this.txtFile);
            this.grbMAPHMD.Location = new Point(14, 346);
            this.grbMAPHMD.Margin = new Padding(4, 3, 4, 3);
            this.grbMAPHMD.Name = "grbMAPHMD";
            this.grbMAPHMD.Padding = new Padding(4, 3, 4, 3);
            this.grbMAPHMD.Size = new Size(740, 88);
            this.grbMAPHMD.TabIndex = 96;
            this.grbMAPHMD.TabStop = false;
            this.grbMAPHMD.Text = "Subset Cells to Apply Horizontal Eddy Viscosity and Diffusivity";
            // 
            // txtHMDCells
            // 
            this.txtHMDCells.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtHMDCells.Location = new Point(640, 23);
            this.txtHMDCells.Margin = new Padding(4, 3, 4, 3);
            this.txtHMDCells.Name = "txtHMDCells";
            this.txtHMDCells.ReadOnly = true;
            this.txtHMDCells.Size = new Size(87, 20);
            this.txtHMDCells.TabIndex = 96;
            // 
            // btnBrowseSubset
            // 
            this.btnBrowseSubset.Location = new Point(640, 51);
            this.btnBrowseSubset.Margin = new Padding(4, 3, 4, 3);
            this.btnBrowseSubset.Name = "btnBrowseSubset";
            this.btnBrowseSubset.Size = new Size(88, 27);
            this.btnBrowseSubset.TabIndex = 92;
            this.btnBrowseSubset.Text = "Browse";
            this.btnBrowseSubset.UseVisualStyleBackColor = true;
            this.btnBrowseSubset.Visible = false;
            this.btnBrowseSubset.Click += new EventHandler(this.btnBrowseSubset_Click);
            // 
            // chkSubsetCells
            // 
            this.chkSubsetCells.AutoSize = true;
            this.chkSubsetCells.Location = new Point(16, 25);
            this.chkSubsetCells.Margin = new Padding(4, 3, 4, 3);
            this.chkSubsetCells.Name = "chkSubsetCells";
            this.chkSubsetCells.Size = new Size(330, 19);
            this.chkSubsetCells.TabIndex = 89;
            this.chkSubsetCells.Text = "Subset Cells to Apply Horizontal Turbulence Formulations";
            this.toolTip1.SetToolTip(this.chkSubsetCells, "Use subset of cells for Horizontal Momentum Diffusion.  You can use a polyfile to create the MAPHMD.INP file.");
            this.chkSubsetCells.UseVisualStyleBackColor = true;
            this.chkSubsetCells.CheckedChanged += new EventHandler(this.chkSubsetCells_CheckedChanged);
            // 
            // label27
            // 
            this.label27.Location = new Point(458, 23);
            this.label27.Margin = new Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new Size(175, 23);
            this.label27.TabIndex = 95;
            this.label27.Text = "Number of HMD Cells:";
            this.label27.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtFile
            // 
            this.txtFile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtFile.Location = new Point(16, 54);
            this.txtFile.Margin = new Padding(4, 3, 4, 3);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new Size(616, 20);
            this.txtFile.TabIndex = 99;
            this.toolTip1.SetToolTip(this.txtFile, "Polygon/Polyline file to defined Horizontal Momentum Diffusion. Used to define the cells listed in the MAPHMD.INP file.");
            this.txtFile.Visible = false;
            // 
            // txtXYRATIO
            // 
            this.txtXYRATIO.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtXYRATIO.Location = new Point(474, 100);
            this.txtXYRATIO.Margin = new Padding(4, 3, 4, 3);
            this.txtXYRATIO.Name = "txtXYRATIO";
            this.txtXYRATIO.Size = new Size(116, 20);
            this.txtXYRATIO.TabIndex = 25;
            this.txtXYRATIO.Text = "1.0e-6";
            this.txtXYRATIO.TextAlign = HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtXYRATIO, "If > 1 then EFDC+ will zero the XY terms for horizontal momentum diffusion.");
            // 
            // lblXYRATIO
            // 
            this.lblXYRATIO.Location = new Point(282, 99);
            this.lblXYRATIO.Margin = new Padding(4, 0, 4, 0);
            this.lblXYRATIO.Name = "lblXYRATIO";
            this.lblXYRATIO.Size = new Size(190, 23);
            this.lblXYRATIO.TabIndex = 24;
            this.lblXYRATIO.Text = "Large Cell Aspect Ratio (m/m):";
            this.lblXYRATIO.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtZBRWALL
            // 
            this.txtZBRWALL.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtZBRWALL.Location = new Point(474, 74);
            this.txtZBRWALL.Margin = new Padding(4, 3, 4, 3);
            this.txtZBRWALL.Name = "txtZBRWALL";
            this.txtZBRWALL.Size = new Size(116, 20);
            this.txtZBRWALL.TabIndex = 25;
            this.txtZBRWALL.Text = "1.0e-6";
            this.txtZBRWALL.TextAlign = HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtZBRWALL, "Only used if computing wall drag effects on HMD.");
            // 
            // lblWallRoughness
            // 
            this.lblWallRoughness.Location = new Point(287, 73);
            this.lblWallRoughness.Margin = new Padding(4, 0, 4, 0);
            this.lblWallRoughness.Name = "lblWallRoughness";
            this.lblWallRoughness.Size = new Size(186, 23);
            this.lblWallRoughness.TabIndex = 24;
            this.lblWallRoughness.Text = "Wall Roughness (m):";
            this.lblWallRoughness.TextAlign = ContentAlignment.MiddleRight;
            // 
            // grpHEVD
            // 
            this.grpHEVD.Controls.Add(this.cbxCoefficient);
            this.grpHEVD.Controls.Add(this.lblCoefficient);
            this.grpHEVD.Controls.Add(this.chkSpatial);
            this.grpHEVD.Controls.Add(this.btnAssign);
            this.grpHEVD.Controls.Add(this.txtAHO);
            this.grpHEVD.Controls.Add(this.chkCellAreaMultiplier);
            this.grpHEVD.Controls.Add(this.lblAHO);
            this.grpHEVD.Controls.Add(this.txtAHD);
            this.grpHEVD.Controls.Add(this.lblAHD);
            this.grpHEVD.Location = new Point(14, 42);
            this.grpHEVD.Margin = new Padding(4, 3, 4, 3);
            this.grpHEVD.Name = "grpHEVD";
            this.grpHEVD.Padding = new Padding(4, 3, 4, 3);
            this.grpHEVD.Size = new Size(740, 144);
            this.grpHEVD.TabIndex = 97;
            this.grpHEVD.TabStop = false;
            this.grpHEVD.Text = "Horizontal Kinematic Eddy Viscosity && Diffusivity Coefficients";
            // 
            // cbxCoefficient
            // 
            this.cbxCoefficient.FormattingEnabled = true;
            this.cbxCoefficient.Items.AddRange(new object[] {
            "AHO",
            "AHD"});
            this.cbxCoefficient.Location = new Point(474, 109);
            this.cbxCoefficient.Margin = new Padding(4, 3, 4, 3);
            this.cbxCoefficient.Name = "cbxCoefficient";
            this.cbxCoefficient.Size = new Size(116, 23);
            this.cbxCoefficient.TabIndex = 98;
            this.cbxCoefficient.Visible = false;
            this.cbxCoefficient.SelectedIndexChanged += new EventHandler(this.cbxCoefficient_SelectedIndexChanged);
            // 
            // lblCoefficient
            // 
            this.lblCoefficient.Location = new Point(351, 109);
            this.lblCoefficient.Margin = new Padding(4, 0, 4, 0);
            this.lblCoefficient.Name = "lblCoefficient";
            this.lblCoefficient.Size = new Size(121, 23);
            this.lblCoefficient.TabIndex = 97;
            this.lblCoefficient.Text = "Coefficient:";
            this.lblCoefficient.TextAlign = ContentAlignment.MiddleRight;
            this.lblCoefficient.Visible = false;
            // 
            // chkSpatial
            // 
            this.chkSpatial.Anchor = AnchorStyles.Right;
            this.chkSpatial.AutoSize = true;
            this.chkSpatial.CheckAlign = ContentAlignment.MiddleRight;
            this.chkSpatial.Location = new Point(195, 23);
            this.chkSpatial.Margin = new Padding(4, 3, 4, 3);
            this.chkSpatial.Name = "chkSpatial";
            this.chkSpatial.Size = new Size(395, 19);
            this.chkSpatial.TabIndex = 90;
            this.chkSpatial.Text = "Spatially Vary Background Eddy Viscosity and Smagorinsky Coefficient";
            this.chkSpatial.TextAlign = ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkSpatial, "Use spatially varying AHD and AHO.  Requires AHMAP.INP.");
            this.chkSpatial.UseVisualStyleBackColor = true;
            this.chkSpatial.CheckedChanged += new EventHandler(this.chkSpatial_CheckedChanged);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new Point(604, 107);
            this.btnAssign.Margin = new Padding(4, 3, 4, 3);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new Size(88, 27);
            this.btnAssign.TabIndex = 93;
            this.btnAssign.Text = "Assign";
            this.toolTip1.SetToolTip(this.btnAssign, "Assign spatially varying AHD and AHO.");
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Visible = false;
            this.btnAssign.Click += new EventHandler(this.btnAssign_Click);
            // 
            // txtAHO
            // 
            this.txtAHO.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtAHO.Location = new Point(474, 50);
            this.txtAHO.Margin = new Padding(4, 3, 4, 3);
            this.txtAHO.Name = "txtAHO";
            this.txtAHO.Size = new Size(116, 20);
            this.txtAHO.TabIndex = 27;
            this.txtAHO.Text = "1.0e-8";
            this.txtAHO.TextAlign = HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtAHO, "AHO, Background/Constant or Multiplicative factor (AHO*Cell Area) if Use Multiplier.");
            // 
            // chkCellAreaMultiplier
            // 
            this.chkCellAreaMultiplier.AutoSize = true;
            this.chkCellAreaMultiplier.CheckAlign = ContentAlignment.TopLeft;
            this.chkCellAreaMultiplier.Location = new Point(604, 51);
            this.chkCellAreaMultiplier.Margin = new Padding(4, 3, 4, 3);
            this.chkCellAreaMultiplier.Name = "chkCellAreaMultiplier";
            this.chkCellAreaMultiplier.Size = new Size(113, 19);
            this.chkCellAreaMultiplier.TabIndex = 88;
            this.chkCellAreaMultiplier.Text = "Use as Multiplier";
            this.toolTip1.SetToolTip(this.chkCellAreaMultiplier, "Use AHO to compute spatially varying AHO based on cell size:  AHO = MF * Cell Area.");
            this.chkCellAreaMultiplier.UseVisualStyleBackColor = true;
            this.chkCellAreaMultiplier.CheckedChanged += new EventHandler(this.chkCellAreaMultiplier_CheckedChanged);
            // 
            // lblAHO
            // 
            this.lblAHO.Location = new Point(56, 49);
            this.lblAHO.Margin = new Padding(4, 0, 4, 0);
            this.lblAHO.Name = "lblAHO";
            this.lblAHO.Size = new Size(416, 23);
            this.lblAHO.TabIndex = 26;
            this.lblAHO.Text = "Background/Constant Horizontal Eddy Viscosity (AHO, m²/s):";
            this.lblAHO.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtAHD
            // 
            this.txtAHD.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.txtAHD.Location = new Point(474, 78);
            this.txtAHD.Margin = new Padding(4, 3, 4, 3);
            this.txtAHD.Name = "txtAHD";
            this.txtAHD.Size = new Size(116, 20);
            this.txtAHD.TabIndex = 25;
            this.txtAHD.Text = "1.0e-6";
            this.txtAHD.TextAlign = HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtAHD, "AHD, Smagorinsky's Coefficient.");
            // 
            // lblAHD
            // 
            this.lblAHD.Location = new Point(56, 77);
            this.lblAHD.Margin = new Padding(4, 0, 4, 0);
            this.lblAHD.Name = "lblAHD";
            this.lblAHD.Size = new Size(416, 23);
            this.lblAHD.TabIndex = 24;
            this.lblAHD.Text = "Horizontal Momentum Diffusivity (AHD, dimensionless):";
            this.lblAHD.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkVerticalWallDrag
            // 
            this.chkVerticalWallDrag.Anchor = AnchorStyles.Left;
            this.chkVerticalWallDrag.Location = new Point(16, 74);
            this.chkVerticalWallDrag.Margin = new Padding(4, 3, 4, 3);
            this.chkVerticalWallDrag.Name = "chkVerticalWallDrag";
            this.chkVerticalWallDrag.Size = new Size(233, 21);
            this.chkVerticalWallDrag.TabIndex = 88;
            this.chkVerticalWallDrag.Text = "Use Wall Drag";
            this.chkVerticalWallDrag.UseVisualStyleBackColor = true;
            this.chkVerticalWallDrag.CheckedChanged += new EventHandler(this.chkVerticalWallDrag_CheckedChanged);
            // 
            // chkConstituentDiffusion
            // 
            this.chkConstituentDiffusion.Anchor = AnchorStyles.Left;
            this.chkConstituentDiffusion.Location = new Point(16, 22);
            this.chkConstituentDiffusion.Margin = new Padding(4, 3, 4, 3);
            this.chkConstituentDiffusion.Name = "chkConstituentDiffusion";
            this.chkConstituentDiffusion.Size = new Size(274, 21);
            this.chkConstituentDiffusion.TabIndex = 88;
            this.chkConstituentDiffusion.Text = "Use Water Column Constituent Diffusion";
            this.chkConstituentDiffusion.UseVisualStyleBackColor = true;
            // 
            // chkLargeCellAspectRatio
            // 
            this.chkLargeCellAspectRatio.Anchor = AnchorStyles.Left;
            this.chkLargeCellAspectRatio.Location = new Point(16, 100);
            this.chkLargeCellAspectRatio.Margin = new Padding(4, 3, 4, 3);
            this.chkLargeCellAspectRatio.Name = "chkLargeCellAspectRatio";
            this.chkLargeCellAspectRatio.Size = new Size(259, 21);
            this.chkLargeCellAspectRatio.TabIndex = 89;
            this.chkLargeCellAspectRatio.Text = "Use Large Cell Aspect Ratio";
            this.toolTip1.SetToolTip(this.chkLargeCellAspectRatio, "If used will zero the XY cross compoents of HMD for cells with aspect ratios > limit");
            this.chkLargeCellAspectRatio.UseVisualStyleBackColor = true;
            this.chkLargeCellAspectRatio.CheckedChanged += new EventHandler(this.chkLargeCellAspectRatio_CheckedChanged);
            // 
            // chkFilter
            // 
            this.chkFilter.Anchor = AnchorStyles.Left;
            this.chkFilter.Location = new Point(16, 48);
            this.chkFilter.Margin = new Padding(4, 3, 4, 3);
            this.chkFilter.Name = "chkFilter";
            this.chkFilter.Size = new Size(274, 21);
            this.chkFilter.TabIndex = 90;
            this.chkFilter.Text = "Use Time Advance Filter";
            this.toolTip1.SetToolTip(this.chkFilter, "Apply a rate of change filter for each of the HMD components.");
            this.chkFilter.UseVisualStyleBackColor = true;
            // 
            // grbAdvancedOpts
            // 
            this.grbAdvancedOpts.Controls.Add(this.chkFilter);
            this.grbAdvancedOpts.Controls.Add(this.chkLargeCellAspectRatio);
            this.grbAdvancedOpts.Controls.Add(this.txtXYRATIO);
            this.grbAdvancedOpts.Controls.Add(this.lblWallRoughness);
            this.grbAdvancedOpts.Controls.Add(this.chkConstituentDiffusion);
            this.grbAdvancedOpts.Controls.Add(this.lblXYRATIO);
            this.grbAdvancedOpts.Controls.Add(this.chkVerticalWallDrag);
            this.grbAdvancedOpts.Controls.Add(this.txtZBRWALL);
            this.grbAdvancedOpts.Location = new Point(14, 198);
            this.grbAdvancedOpts.Margin = new Padding(4, 3, 4, 3);
            this.grbAdvancedOpts.Name = "grbAdvancedOpts";
            this.grbAdvancedOpts.Padding = new Padding(4, 3, 4, 3);
            this.grbAdvancedOpts.Size = new Size(740, 134);
            this.grbAdvancedOpts.TabIndex = 100;
            this.grbAdvancedOpts.TabStop = false;
            this.grbAdvancedOpts.Text = "Advanced Options";
            // 
            // frmHorizontalTurbulence_AHO_AHD
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(770, 505);
            this.Controls.Add(this.grbAdvancedOpts);
            this.Controls.Add(this.chkSmagorinsky);
            this.Controls.Add(this.grbMAPHMD);
            this.Controls.Add(this.grpHEVD);
            this.Controls.Add(this.pnlOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.Name = "frmHorizontalTurbulence_AHO_AHD";
            this.Tag = "240288479";
            this.Text = "Horizontal Turbulence";
            this.HelpButtonClicked += new CancelEventHandler(this.frmHydroHorizontalTurb_HelpButtonClicked);
            this.Load += new EventHandler(this.frmHydroHorizontalTurb_Load);
            this.HelpRequested += new HelpEventHandler(this.frmHydroHorizontalTurb_HelpRequested);
            this.pnlOK.ResumeLayout(false);
            this.grbMAPHMD.ResumeLayout(false);
            this.grbMAPHMD.PerformLayout();
            this.grpHEVD.ResumeLayout(false);
            this.grpHEVD.PerformLayout();
            this.grbAdvancedOpts.ResumeLayout(false);
            this.grbAdvancedOpts.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
