/*
 * Lets the user set the model's initial water condition either as a water surface elevation per
 * cell or as a water depth per cell, and writes the chosen one back into the grid cell depths on
 * OK. SetControls copies the grid's surface elevations and cell depths into two working arrays.
 * The assign buttons, the download handler and the boundary-series interpolation each replace one
 * of those arrays and set isAssignElevation to record which one GetControls should apply.
 * Elevation edits are followed by Elevation_QAQCCheck, which can reset the time step and switches
 * off restart reading when the average level has moved from its load value. After GetControls, OK
 * raises the refresh handler given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Data.InputDataModels.Hydrodynamics;
using EVRALIX.EE;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmIC_Depth : frmBase
    {
        /// <summary>
        /// Stays null until SetControls receives a model; every button handler dereferences it.
        /// </summary>
        private Model m_model = null;
        /// <summary>
        /// Working per-cell water surface elevations in Grid.Cells order; replaced wholesale by
        /// interpolation and download results.
        /// </summary>
        private float[] m_values_elev;
        /// <summary>
        /// Working per-cell depths in Grid.Cells order, also used by AVGArrays as its wet/dry mask,
        /// so it must be filled before any average is taken.
        /// </summary>
        private float[] m_values_depth;

        /// <summary>
        /// Raised by OK after the values are applied to the grid; null when the parameterless
        /// constructor is used.
        /// </summary>
        private EventHandler OnRefreshData;

        /// <summary>
        /// Chooses which working array GetControls writes back: true for elevations, false for
        /// depths. It starts true, so OK without edits recomputes depths from the loaded
        /// elevations.
        /// </summary>
        bool isAssignElevation = true;
        /// <summary>
        /// Wet-cell average of the elevations at load time; it is not updated afterwards, so the
        /// restart check compares every later edit against this load value.
        /// </summary>
        private float OriginalAvgLevel;

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public frmIC_Depth()
        {
            InitializeComponent();

            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before SetControls writes
        /// to them.
        /// </summary>
        public frmIC_Depth(Model model, EventHandler OnRefreshEventHandler) : this()
        {
            SetControls(model);

            OnRefreshData = OnRefreshEventHandler;
        }
        #endregion

        #region Methods
        public void SetControls(Model model)
        {
            if (model == null)
                return;

            m_model = model;

            // The box shows the wetting/drying HMin to three decimals; GetControls clamps to HMin
            // itself, not to this text.
            txtMinDepth.Text = m_model.HydroModule.ControlData.WettingDrying.HMin.ToString("F3");

            this.m_values_elev = m_model.Grid.SurfaceElevation;

            // Depths are copied into a new array of length LC, so edits here do not touch the
            // cells until GetControls.
            m_values_depth = new float[m_model.Grid.LC];
            for (int n = 0; n < m_values_depth.Length; n++)
                m_values_depth[n] = m_model.Grid.Cells[n].Depth;

            // Must follow the depth copy because AVGArrays filters by m_values_depth.
            OriginalAvgLevel = AVGArrays(m_values_elev);

            this.txtAvgLevel.Text = String.Format("{0:F3}", OriginalAvgLevel);
        }

        public void GetControls()
        {
            if (m_model != null)
            {
                var cells = m_values_elev.Length;
                float new_wsl, minH = m_model.HydroModule.ControlData.WettingDrying.HMin;

                // Depth is elevation minus bed elevation BELV, floored at HMin. With HMin 0.001,
                // an elevation of 10.5 over BELV 10.2 gives 0.3, while 10.0 over BELV 10.2 gives
                // -0.2 and is raised to 0.001.
                if (isAssignElevation)
                {
                    for (int n = 0; n < cells; n++)
                    {
                        var v = m_model.Grid.Cells[n];

                        new_wsl = m_values_elev[n] - v.BELV;

                        if (new_wsl < minH)
                            new_wsl = minH;

                        v.Depth = new_wsl;
                    }


                }
                else
                {
                    // Depth branch: each interpolated depth is floored at HMin and written
                    // straight to its cell, so -0.05 becomes HMin.
                    var nLayerD = m_values_depth.Length;
                    var sumWSE = 0F;

                    for (int n = 0; n < nLayerD; n++)
                    {
                        new_wsl = m_values_depth[n];

                        if (new_wsl < minH)
                            new_wsl = minH;

                        m_model.Grid.Cells[n].Depth = new_wsl;
                        sumWSE = sumWSE + m_model.Grid.Cells[n].SurfaceElevation;
                    }
                }
            }
        }

        /// <summary>
        /// Averages only entries whose cell depth exceeds HOFF, so dry cells do not pull the mean;
        /// m_values_depth is indexed with the same n. Values 5, 6, 7 with depths 1.0, 0.0, 2.0 and
        /// HOFF 0.05 give (5+7)/2 = 6.
        /// </summary>
        private float AVGArrays(float[] value)
        {
            double val = 0;
            var count = 0;
            for (int n = 0; n < value.Length; n++)
            {
                if (m_values_depth[n] > m_model.HOFF)
                {
                    val = val + value[n];
                    count += 1;
                }
            }

            // val is cast to float before dividing; when no cell is wet, count is 0 and the result
            // is NaN for a zero sum or infinity otherwise.
            return (float)val / count;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {


            // Applies the working array chosen by isAssignElevation before notifying the owner;
            // the button's DialogResult then closes the form.
            GetControls();

            if (OnRefreshData != null)
                OnRefreshData(sender, null);
        }

        private void btnAssignElevation_Click(object sender, EventArgs e)
        {
            // The interpolation dialog starts from the current elevations; on Cancel nothing
            // changes.
            var frmInterp = new frmInterp2D(m_model.Grid, m_values_elev);

            frmInterp.Text = String.Format("{0}: {1}", Constants.InterpolationFormTitle, "Water Surface Elevations");
            Common.Utilities.SetControlCenter(this, frmInterp);
            DialogResult res = frmInterp.ShowDialog(this);

            if (res == DialogResult.OK)
            {
                m_values_elev = frmInterp.Results;

                // The wet-cell average is both shown and passed to the check, which compares it
                // with OriginalAvgLevel.
                var avg = this.AVGArrays(m_values_elev);

                txtAvgLevel.Text = String.Format("{0:F3}", avg);

                isAssignElevation = true;

                this.Elevation_QAQCCheck(avg);
            }
        }

        private void btnAssignDepth_Click(object sender, EventArgs e)
        {
            var frmInterp = new frmInterp2D(m_model.Grid, m_values_depth);

            frmInterp.Text = String.Format("{0}: {1}", Constants.InterpolationFormTitle, "Water Depth");
            Common.Utilities.SetControlCenter(this, frmInterp);
            DialogResult res = frmInterp.ShowDialog(this);

            if (res == DialogResult.OK)
            {
                // Switching to depth mode means OK will ignore the elevation array.
                this.isAssignElevation = false;

                m_values_depth = frmInterp.Results;

                var cellNumber = m_values_depth.Length;

                var MinH = 0.001F;
                float.TryParse(txtMinDepth.Text, out MinH);

                // Unlike AVGArrays, this averages every cell, wet or dry, and shows the mean depth
                // in the level box; depths 0, 1 and 2 show 1.000. No restart check runs after a
                // depth edit.
                var sumD = 0F;
                for (int n = 0; n < cellNumber; n++)
                {
                    sumD = sumD + m_values_depth[n];
                }

                txtAvgLevel.Text = String.Format("{0:F3}", (sumD / cellNumber));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="AvgLevel"></param>
        private void Elevation_QAQCCheck(float AvgLevel)
        {
            // Only when NTSPTC lies in the narrow band 86.3999 to 86.4001 is it replaced by the
            // grid's CFL_Min truncated to an integer; UpdateTimeStep then applies it and the new
            // value is reported.
            if (m_model.JsonInputData.RunControl.Timing.NTSPTC >= 86.3999 && m_model.JsonInputData.RunControl.Timing.NTSPTC <= 86.4001)
            {
                m_model.JsonInputData.RunControl.Timing.NTSPTC = (int)m_model.Grid.CFL_Min;
                m_model.UpdateTimeStep();

                DialogService.Show(String.Format("Initial Estimate of Delta T = {0}", m_model.JsonInputData.RunControl.Timing.NTSPTC), EE_Config.ApplicationName());
            }

            // A change of more than 0.0001 from the load-time average while restart reading is on
            // turns off restart reading, bathymetry overwrite and continuation together.
            if (m_model.JsonInputData.RunControl.RestartOptions.Read == true && Math.Abs(OriginalAvgLevel - AvgLevel) > 0.0001)
            {
                DialogService.Show("You have changed the water surface elevation but the model uses a restart file. Disabling Restart", EE_Config.ApplicationName());

                m_model.JsonInputData.RunControl.RestartOptions.Read = false;
                m_model.JsonInputData.RunControl.RestartOptions.BathyOverwrite = false;
                m_model.JsonInputData.RunControl.RestartOptions.Continuation = false;
            }
        }


        #endregion

        #region Events
        private void frmIC_Depth_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        private void frmIC_Depth_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the request from bubbling to a parent after help is
            // shown.
            hlpevent.Handled = true;
        }

        #endregion

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // DownloadData takes a jagged array by ref, so the elevations are copied into its
            // single row and that row is read back only when it reports success.
            var arrayValues = new float[1][];
            arrayValues[0] = new float[m_values_elev.Length];

            // copy elevation values
            Array.Copy(m_values_elev, arrayValues[0], m_values_elev.Length);
            var start = m_model.JsonInputData.RunControl.Timing.DateBegin;
            //
            var output = GetOnlineData.DownloadData(this, m_model, ref arrayValues, FileNames.WaterLevel, TimeOption.Start, start, start, null);
            if (output == true)
            {
                m_values_elev = arrayValues[0];
                isAssignElevation = true;

                // The displayed value is the plain mean of all cells, while the check below gets
                // the wet-cell mean from AVGArrays, so the two can differ.
                var avg = m_values_elev.Average();
                // update label
                txtAvgLevel.Text = String.Format("{0:F3}", avg);

                LimitedLogger.Log("Complete downloading water surface elevation!");

                this.Elevation_QAQCCheck(this.AVGArrays(m_values_elev));
            }
        }

        private void btnFromBCs_Click(object sender, EventArgs e)
        {
            var startTime = m_model.JsonInputData.RunControl.Timing.StartTime;

            var lay = m_model.Grid.KC;

            #region Hydro boundary conditions

            var xInterp = new List<double>();
            var yInterp = new List<double>();
            var hInterp = new List<float>();

            // Builds scattered points from the level boundary cells: each cell whose grid location
            // exists and whose PrimaryId names a series contributes its centre and that series'
            // first value at the start time.
            List<OpenBcGroup> lstOpenBCSources = m_model.BoundaryConditionRepository.BcGroupLevel;

            foreach (var bndCell in lstOpenBCSources)
            {
                foreach (var item in bndCell.Cells)
                {
                    var optn = item.Options;

                    var bnd_cell = m_model.Grid.Cell(optn.column_idx, optn.row_idx);
                    if (bnd_cell == null)
                        continue;

                    var seriesId = item.Options.PrimaryId;

                    // PrimaryId is one-based, so PrimaryId 3 reads PSER[2]; 0, negatives and
                    // anything past PSER.Count are skipped.
                    if (seriesId > 0 && seriesId <= m_model.PSER.Count)
                    { // the series index starts with zero
                        var value = m_model.PSER[seriesId - 1].Interpolate(startTime, 0);

                        xInterp.Add(bnd_cell.Xc);
                        yInterp.Add(bnd_cell.Yc);
                        hInterp.Add((float)value[0]);
                    }
                }
            }

            #endregion

            #region Prepare map points (x, y, height)

            var rowNumber = xInterp.Count;

            #endregion

            // The dialog is told how many points were found; its answers choose interpolation,
            // saving, or both.
            var frmBCs = new frmInterpIC("Interpolate Water Surface Elevation", rowNumber);

            if (frmBCs.ShowDialog() == DialogResult.OK)
            {
                var xs = xInterp.ToArray();
                var ys = yInterp.ToArray();
                var hs = hInterp.ToArray();

                var message = "";
                if (frmBCs.ToInterp == true)
                {
                    var power = frmBCs.Power;
                    var neighbours = frmBCs.Neighbours;

                    for (int index = 0; index < m_model.Grid.Cells.Count; index++)
                    {
                        var cell = m_model.Grid.Cells[index];
                        // Each cell's current elevation is passed to Interpolate_XYZ along with
                        // the points, power and neighbour count.
                        var old = m_values_elev != null ? m_values_elev[index] : 0;

                        m_values_elev[index] = Interpolation2D.Interpolate_XYZ(cell.Xc, cell.Yc, xs, ys, hs, old, power, neighbours);
                    }

                    isAssignElevation = true;

                    txtAvgLevel.Text = String.Format("{0:F3}", m_values_elev.Average());

                    LimitedLogger.Log("Complete interpolating IC for water surface elevation!");

                    this.Elevation_QAQCCheck(this.AVGArrays(m_values_elev));

                    message += "interpolated sucessfully from boundary data series\n";
                }

                // Writes one "x y h" line per boundary point with three decimals, such as
                // "1000.000 2500.000 3.125".
                if (frmBCs.ToSave == true && !String.IsNullOrEmpty(frmBCs.FileName))
                {
                    using (StreamWriter sw = new StreamWriter(frmBCs.FileName))
                    {
                        for (int n = 0; n < rowNumber; n++)
                        {
                            sw.WriteLine("{0:f3} {1:f3} {2:f3}", xs[n], ys[n], hs[n]);
                        }
                    }

                    // Joins the parts so both actions read as one sentence; if neither ran, the
                    // message stays empty and no dialog is shown.
                    message += (frmBCs.ToInterp == true ? "and " : "") + "saved to file \n" + frmBCs.FileName;
                }

                if (!String.IsNullOrEmpty(message))
                    DialogService.Show("Initial Condition of Water Surface Elevation has been\n" + message);

            }
        }
    }
}
