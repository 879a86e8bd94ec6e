/*
 * Fills a surface layer's cell values by IDW interpolation from the points of the checked scatter
 * and overlay layers, and passes each new value to the model parameter's UpdateCellIC. The
 * constructor stores the target surface and selection, calls BindLayers to put surfaces in the
 * combo box and point sources in the grid, and sets the radio buttons by whether a selection
 * exists. On OK, btnOK_Click gathers points from the checked rows into X/Y/Z arrays and calls
 * InterpolateCell for either the selected cells or every grid cell, widening a shared min/max that
 * then becomes the colour ramp's limits. m_neighbor and m_power, edited through btnOptions_Click,
 * feed every interpolation call.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public partial class frmInterpData : Form
    {
        #region Members
        /// <summary>
        /// Surface whose Data array receives the interpolated values. btnOK_Click replaces it with
        /// whatever surface is selected in the combo box, so the layer passed to the constructor
        /// only decides the initial selection.
        /// </summary>
        private EE_Surface m_layer = null;
        /// <summary>
        /// Number of neighbour points passed to Interpolate_XYZ; starts at 3 and changes only
        /// through the options dialog.
        /// </summary>
        private int m_neighbor = 3;
        /// <summary>
        /// IDW order passed to Interpolate_XYZ; starts at 3.0 and changes only through the options
        /// dialog.
        /// </summary>
        private double m_power = 3.0;
        /// <summary>
        /// May be null; only the Cell objects it contains are interpolated.
        /// </summary>
        private EE_Selection m_selection = null;
        #endregion

        #region Constructors
        /// <summary>
        /// The selection is optional; without one, interpolation always covers every grid cell.
        /// </summary>
        public frmInterpData(EE_Surface layer, Common.ViewLayers.LayerManager layers, EE_Selection selection = null)
        {
            // Must run before BindLayers, which fills cbxLayer and dgvData and enables or disables
            // btnOK.
            InitializeComponent();

            //-----------------------------------------------------
            // Set up the layer
            //-----------------------------------------------------
            m_layer = layer;

            //-----------------------------------------------------
            // Set up the selection
            //-----------------------------------------------------
            m_selection = selection;
            
            //-----------------------------------------------------
            // Set up the available layers for interpolation
            //-----------------------------------------------------
            BindLayers(layer, layers);

            //-----------------------------------------------------
            // Set up the availablity of selections
            //-----------------------------------------------------
            if (m_selection != null && m_selection.Count > 0)
            {
                // With a non-empty selection both choices stay available, and "Selected Cells" is
                // the default.
                rdbSelected.Checked = true;
                rdbAllCells.Checked = false;
                rdbSelected.Enabled = true;
                rdbAllCells.Enabled = true;
            }
            else
            {
                // Without a selection both radio buttons are locked, leaving "All Grid Cells"
                // checked, so btnOK_Click never takes the selection branch.
                rdbSelected.Checked = false;
                rdbAllCells.Checked = true;
                rdbSelected.Enabled = false;
                rdbAllCells.Enabled = false;
            }
        }
        #endregion

        #region Form Methods
        /// <summary>
        /// Set up the combo box and data grid view with valid data layers for interpolation
        /// </summary>
        /// <param name="layers">List of data layers</param>
        public void BindLayers(EE_Surface layer, Common.ViewLayers.LayerManager layers)
        {
            //-----------------------------------------------------
            // Variables
            //-----------------------------------------------------
            int nCount = 0;
            

            //-----------------------------------------------------
            // Clear
            //-----------------------------------------------------
            cbxLayer.Items.Clear();


            //-----------------------------------------------------
            // Add Surface, Scatter and Overlay data to their 
            // appriopriate grids to be interpolate
            //-----------------------------------------------------
            layers.RenumberLayers();
            // Holds scatter and overlay layers in the manager's enumeration order; entry i becomes
            // grid row i.
            List<object> listTmp = new List<object>();
            foreach (var it in layers)
            {
                // Surfaces become interpolation targets. If the passed layer is not among them,
                // nothing is selected, and btnOK_Click then returns at its type test.
                if (it is EE_Surface)
                {
                    // Add returns the new item's index, which is used to preselect the surface the
                    // dialog was opened for.
                    int idx = cbxLayer.Items.Add(it);
                    if (layer == it) cbxLayer.SelectedIndex = idx;
                }
                else if (it is Common.ViewLayers.ScatterLayer)
                {
                    listTmp.Add(it);
                }
                else if (it is Common.ViewLayers.OverlayLayer)
                {
                    listTmp.Add(it);
                }
            }


            //-----------------------------------------------------
            // Enable the OK button if we have a data
            //-----------------------------------------------------
            nCount = listTmp.Count;
            // OK is enabled only when at least one scatter or overlay layer exists; surfaces alone
            // do not count.
            btnOK.Enabled = nCount > 0;

            if (nCount > 0)
            {
                // AllowUserToAddRows is false, so setting RowCount creates exactly nCount rows and
                // Rows[i] lines up with listTmp[i].
                dgvData.RowCount = nCount;
                for (int i = 0; i < nCount; i++)
                {
                    DataGridViewRow row = dgvData.Rows[i];
                    // Column 0 holds the layer object itself, not its name, because btnOK_Click
                    // reads it back with type tests.
                    row.Cells[0].Value = listTmp[i];
                    // Every data set starts checked.
                    row.Cells[1].Value = true;
                }
            }
            else
            {
                // The dialog still opens after this message, with OK disabled.
                Common.SystemHelpers.DialogService.Show("There is no data to interpolate!");
            }
        }
        
        /// <summary>
        /// btnOK has DialogResult OK, so the modal dialog closes once this handler returns,
        /// including after the early return when no surface is selected.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            //-----------------------------------------------------
            // Variables
            //-----------------------------------------------------
            if (!(cbxLayer.SelectedItem is EE_Surface)) return;

            // The chosen surface becomes m_layer, so InterpolateCell and the Update helpers work
            // on it.
            m_layer = (EE_Surface)cbxLayer.SelectedItem;
            Cursor = Cursors.WaitCursor;

            //-----------------------------------------------------
            // Collect the points of the checked data sets
            //-----------------------------------------------------
            List<Point3D> arrPoints = new List<Point3D>();
            // Only rows whose Use box is true contribute points; a cell whose value was never set
            // (null) is skipped.
            foreach (DataGridViewRow it1 in dgvData.Rows)
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)it1.Cells[1];
                if (cell.Value != null && (bool)cell.Value)
                {
                    if (it1.Cells[0].Value is Common.ViewLayers.ScatterLayer)
                    {
                        Common.ViewLayers.ScatterLayer data = (Common.ViewLayers.ScatterLayer)it1.Cells[0].Value;
                        // Every object of a scatter layer is taken as a point.
                        foreach (Point3D it in data.Objects)
                        {
                            arrPoints.Add(it);
                        }
                    }
                    else if (it1.Cells[0].Value is Common.ViewLayers.OverlayLayer)
                    {
                        Common.ViewLayers.OverlayLayer data = (Common.ViewLayers.OverlayLayer)it1.Cells[0].Value;
                        // From an overlay, polylines contribute every vertex, single points
                        // contribute themselves, and other objects are ignored.
                        foreach (var it in data.Objects)
                        {
                            if (it is Polyline3D)
                            {
                                Polyline3D tmp = it as Polyline3D;
                                foreach (Point3D it2 in tmp.Points)
                                {
                                    arrPoints.Add(it2);
                                }
                            }
                            else if (it is Point3D)
                            {
                                arrPoints.Add(it as Point3D);
                            }
                        }
                    }
                }
            }

            //-----------------------------------------------------
            // Do the interpolation
            //-----------------------------------------------------
            bool check = true;
            // With no points, no cell changes and no message appears; only the cursor reset and
            // the refresh key follow.
            if (arrPoints.Count > 0)
            {                
                //-----------------------------------------------------
                // Save to array
                //-----------------------------------------------------
                double[] X = new double[arrPoints.Count], Y = new double[arrPoints.Count];
                // Z holds floats, matching the float layer data and the float min/max range.
                float[] Z = new float[arrPoints.Count];
                for (int i = 0; i < arrPoints.Count; i++)
                {
                    X[i] = arrPoints[i].X;
                    Y[i] = arrPoints[i].Y;
                    Z[i] = (float)arrPoints[i].Z;
                }

                //-----------------------------------------------------
                // Interpolate the data
                //-----------------------------------------------------
                float min = m_layer.ColorRamp.MinValue;
                // min and max start at the ramp's current limits and are only widened. For
                // example, a ramp of 0..10 with new values 2..12 ends as 0..12.
                float max = m_layer.ColorRamp.MaxValue;
                // Counts only cells that succeeded; the failing cell that stops a loop is not
                // counted.
                int count = 0;
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // rdbSelected can only be checked when the selection was non-empty at
                // construction.
                if (rdbSelected.Checked && m_selection != null)
                {
                    //-----------------------------------------------------
                    // Interpolate the data
                    //-----------------------------------------------------
                    foreach (var it in m_selection.Objects)
                    {
                        if (it is Cell)
                        {
                            //-----------------------------------------------------
                            // Traverse list of selected cells
                            //-----------------------------------------------------
                            Cell cell = it as Cell;
                            // Cell IDs are treated as 1-based: ID 1 maps to Data index 0. The
                            // all-cells branch below uses the list position instead.
                            int cIdx = cell.ID - 1;
                            // X, Y and Z are passed by reference, but InterpolateCell only reads
                            // them.
                            check = InterpolateCell(m_layer.Model, cell, cIdx, ref X, ref Y, ref Z, ref min, ref max);
                            // The loop stops at the first failure. Cells already written to
                            // m_layer.Data and pushed to the parameter keep their new values.
                            if (!check) break;
                            count++;
                        }
                    }
                }
                else
                {
                    //-----------------------------------------------------
                    // Interpolate the data
                    //-----------------------------------------------------
                    Model model = m_layer.Model;
                    Grid grid = model.Grid;
                    // Walks the grid's cells in list order; cIdx serves as both the list index and
                    // the data index.
                    for (int cIdx = 0; cIdx < grid.Cells.Count; cIdx++)
                    {
                        Cell cell = grid.Cells[cIdx];
                        check = InterpolateCell(model, cell, cIdx, ref X, ref Y, ref Z, ref min, ref max);
                        if (!check) break;
                        count++;
                    }
                }
                // The elapsed time covers only the interpolation loops, not the point gathering.
                stopwatch.Stop();
                
                //-----------------------------------------------------
                // Post
                //-----------------------------------------------------
                if (check)
                {
                    // The ramp limits change only when every cell call succeeded.
                    m_layer.ColorRamp.SetLimits((double)min, (double)max);
                    // The escaped format prints the TimeSpan as
                    // hours:minutes:seconds.milliseconds, e.g. 00:00:01.250.
                    Common.SystemHelpers.DialogService.Show (string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", count, stopwatch.Elapsed));
                }
                else
                {
                    // Shown after InterpolateCell has already shown its own message for the
                    // failing cell.
                    Common.SystemHelpers.DialogService.Show("Not yet implemented!");
                }
            }

            //-----------------------------------------------------
            // Update the screen
            //-----------------------------------------------------
            Cursor = Cursors.Default;
            // SendKeys queues an F5 keystroke for whichever window is active when it is processed.
            // The screen refresh therefore relies on that window handling F5.
            SendKeys.Send("{F5}");
        }
        /// <summary>
        /// Writes one interpolated value into m_layer.Data and passes it on to the model parameter.
        /// Returns false, after showing a message, when the time is not at index 0 or the parameter
        /// is missing.
        /// </summary>
        private bool InterpolateCell(Model model, Cell cell, int cellIdx, 
            ref double[] X, ref double[] Y, ref float[] Z, 
            ref float min, ref float max)
        {
            //-----------------------------------------------------
            // Variable
            //-----------------------------------------------------
            if (m_layer.TimeIdx != 0)
            {
                // This check runs for every cell. If the time index is not 0, the first call fails
                // before any value changes.
                Common.SystemHelpers.DialogService.Show("You should move the time to the begin to update the initial conditions!");
                return false;
            }

            // The class and layer options come from the surface and are passed unchanged to
            // UpdateCellIC.
            int clsOption = m_layer.ClassOption;
            int lyrOption = m_layer.LayerOption;

            //-----------------------------------------------------
            // Set the value
            //-----------------------------------------------------
            m_layer.Data[cellIdx] = Interpolation2D.Interpolate_XYZ(cell.Xc, cell.Yc,
                X, Y, Z, m_layer.Data[cellIdx], m_power, m_neighbor);

            // Temperature values never widen min/max, so for temperature the ramp keeps its old
            // limits.
            if (m_layer.Parameter.ID != Common.Enums.Parameters.Temperature)
            {
                if (min > m_layer.Data[cellIdx]) min = m_layer.Data[cellIdx];
                if (max < m_layer.Data[cellIdx]) max = m_layer.Data[cellIdx];
            }

            //-----------------------------------------------------
            // Update it right away
            //-----------------------------------------------------
            EVRALIX.EFDC.Parameter.Parameter p = model.GetParameter(m_layer.Parameter.ID);
            // The parameter is looked up by the surface's parameter ID on each call; a null result
            // ends the run.
            if (p != null)
            {
                // Each value is pushed as soon as it is computed, so a later failure does not undo
                // earlier cells.
                p.UpdateCellIC(m_layer.Data[cellIdx], clsOption, cellIdx, lyrOption);
                return true;
            }
            else
            {
                Common.SystemHelpers.DialogService.Show ("Cannot update the initial conditions for the selected parameter!");
                return false;
            }
        }
        /// <summary>
        /// Clamps the cell value in m_layer.Data up to minVal (default 0), then writes it into
        /// class clsOpt (1-based) of IC. A positive lyrOpt up to NK picks one layer, e.g. NK=5 and
        /// lyrOpt=2 writes index 1. Otherwise the surface's own LayerOption decides: -3 writes
        /// every layer, -2 writes index NK-1, and any other value only shows a message.
        /// </summary>
        private void UpdateModuleClass_Sed(ref float[][][] IC, int clsOpt, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
        {
            //-----------------------------------------------------
            // Cutoff
            //-----------------------------------------------------
            if (m_layer.Data[cellIdx] < minVal) m_layer.Data[cellIdx] = minVal;

            //-----------------------------------------------------
            // Update
            //-----------------------------------------------------
            if (lyrOpt > 0 && lyrOpt <= NK)
            {
                //-----------------------------------------------------
                // Save at one layer - lyrOpt should be none zero
                //-----------------------------------------------------
                IC[clsOpt - 1][cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == -3)
            {
                //-----------------------------------------------------
                // save at every layer
                //-----------------------------------------------------
                for (int k = 0; k < NK; k++) IC[clsOpt - 1][cellIdx][k] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == -2)
            {
                //-----------------------------------------------------
                // save at the bottom layer
                //-----------------------------------------------------
                IC[clsOpt - 1][cellIdx][NK - 1] = m_layer.Data[cellIdx];
            }
            else
            {
                Common.SystemHelpers.DialogService.Show("Could not interpolate data for this layer option!");
            }
        }
        /// <summary>
        /// Same clamp and class indexing as the sediment variant, with different fallback codes
        /// read from m_layer.LayerOption: 0 writes all NK layers, and -7 writes index 0, labelled
        /// the surface layer. Any other value only shows a message, and IC is left unchanged.
        /// </summary>
        private void UpdateModuleClass_WC(ref float[][][] IC, int clsOpt, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
        {
            //-----------------------------------------------------
            // Cutoff
            //-----------------------------------------------------
            if (m_layer.Data[cellIdx] < minVal) m_layer.Data[cellIdx] = minVal;

            //-----------------------------------------------------
            // Update
            //-----------------------------------------------------
            if (lyrOpt > 0 && lyrOpt <= NK)
            {
                //-----------------------------------------------------
                // Save at one layer - lyrOpt should be none zero
                //-----------------------------------------------------
                IC[clsOpt - 1][cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == 0)
            {
                //-----------------------------------------------------
                // save at every layer
                //-----------------------------------------------------
                for (int k = 0; k < NK; k++) IC[clsOpt - 1][cellIdx][k] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == -7)
            {
                //-----------------------------------------------------
                // save at the surface layer
                //-----------------------------------------------------
                IC[clsOpt - 1][cellIdx][0] = m_layer.Data[cellIdx];
            }
            else
            {
                Common.SystemHelpers.DialogService.Show("Could not interpolate data for this layer option!");
            }
        }
        /// <summary>
        /// Same as the class variants but with a two-level array and no class index. A LayerOption
        /// of 0 fills all NK layers, and -3 writes index NK-1.
        /// </summary>
        private void UpdateModuleNoClass(ref float[][] IC, int cellIdx, int lyrOpt, int NK, float minVal = 0.0f)
        {
            //-----------------------------------------------------
            // Cutoff
            //-----------------------------------------------------
            if (m_layer.Data[cellIdx] < minVal) m_layer.Data[cellIdx] = minVal;

            //-----------------------------------------------------
            // Update
            //-----------------------------------------------------
            if (lyrOpt > 0 && lyrOpt <= NK)
            {
                //-----------------------------------------------------
                // Save at one layer - lyrOpt should be none zero
                //-----------------------------------------------------
                IC[cellIdx][lyrOpt - 1] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == 0)
            {
                //-----------------------------------------------------
                // save at every layer
                //-----------------------------------------------------
                for (int k = 0; k < NK; k++) IC[cellIdx][k] = m_layer.Data[cellIdx];
            }
            else if (m_layer.LayerOption == -3)
            {
                //-----------------------------------------------------
                // save at the last layer
                //-----------------------------------------------------
                IC[cellIdx][NK - 1] = m_layer.Data[cellIdx];
            }
            else
            {
                Common.SystemHelpers.DialogService.Show("Could not interpolate data for this layer option!");
            }
        }
        /// <summary>
        /// Clamps the value up to minVal and stores it as the cell's single value.
        /// </summary>
        private void UpdateModuleNoClassNoLayer(ref float[] IC, int cellIdx, float minVal = 0.0f)
        {
            //-----------------------------------------------------
            // Cutoff
            //-----------------------------------------------------
            if (m_layer.Data[cellIdx] < minVal) m_layer.Data[cellIdx] = minVal;

            //-----------------------------------------------------
            // Update
            //-----------------------------------------------------
            IC[cellIdx] = m_layer.Data[cellIdx];
        }

        /// <summary>
        /// Fills the shared EE_General.GenOpts with two prompts and their current values, shows
        /// frmOptionView, and reads both entries back only if the user confirms.
        /// </summary>
        private void btnOptions_Click(object sender, EventArgs e)
        {
            //--------------------------------
            // Variables
            //--------------------------------
            int N = 2;

            // GenOpts is static and shared, so the caption, count and all arrays are reset here
            // before the dialog reads them.
            EE_General.GenOpts.Caption = "Interpolation Options";
            EE_General.GenOpts.nOpts = N;
            EE_General.GenOpts.Prompt = new string[N];
            EE_General.GenOpts.Def = new string[N];
            EE_General.GenOpts.DefToolTips = new string[N];

            //--------------------------------
            // Prompts
            //--------------------------------
            EE_General.GenOpts.Prompt[0] = "Number of Neighbour Points";
            EE_General.GenOpts.Def[0] = m_neighbor.ToString();

            EE_General.GenOpts.Prompt[1] = "Order of IDW Interpolation";
            // ToString and TryParse both use the current culture, so the default text round-trips
            // unchanged.
            EE_General.GenOpts.Def[1] = m_power.ToString();

            //--------------------------------
            // Show the form
            //--------------------------------
            frmOptionView frmOption = new frmOptionView(null, false);
            // On Cancel, m_neighbor and m_power keep their values.
            if (frmOption.ShowDialog() == DialogResult.OK)
            {
                // TryParse sets its out value to 0 when parsing fails, so text that does not parse
                // sets the neighbour count, or in the next line the order, to 0 instead of keeping
                // the old value.
                int.TryParse(EE_General.GenOpts.Def[0], out m_neighbor);
                double.TryParse(EE_General.GenOpts.Def[1], out m_power);
            }
        }
        #endregion
    }
}
